using System;
using System.IO.Ports;
using System.Threading;
using GALDELIX.DataIO;
using System.Diagnostics;

namespace GALDELIX.IOChannels
{
	/// <summary>
	/// Базовый класс последовательного порта
	/// </summary>
	internal class DirectSerialPort_IOChannel : VK_IOchannel
	{
		/// <summary>
		/// DataReceived pulses this object and WaitAnswer waits on it, so a reply wakes the waiting
		/// thread before its 100 ms slice runs out.
		/// </summary>
		readonly Object m_DataReceivedMutex = new Object(); // мьютекс блокировки потоков

		const int C_TransactionDelayMax_MS = 10;

		SerialPort m_SerialPort;
		LinkChannelSettings_SerialPort m_mySettings; // настройки порта
		/// <summary>
		/// базовый класс порта последовательного интерфейса
		/// </summary>
		/// <param name="_WorkingFlags"></param>
		/// <param name="mySettings">Настройки канала</param>
		public DirectSerialPort_IOChannel( ISupportWorkingFlags _WorkingFlags, LinkChannelSettings_SerialPort mySettings )
			: base( _WorkingFlags, mySettings, C_TransactionDelayMax_MS, 1 )
		{
			m_mySettings = mySettings;
		}

		public override string WaitConnection( Stopwatch watcher )
		{
			return "Функция не поддерживается";
		}

		/// <summary>
		/// Открыть порт
		/// </summary>
		/// <returns>Строка с описанием ошибки, либо null</returns>
		public override string Open(Stopwatch watcher)
		{
			string errorStr = null;
			try
			{
				// A new SerialPort is built on every Open, so settings changed since the last Open
				// take effect here.
				m_SerialPort = new SerialPort( m_mySettings.PortName );
				// major settings
				m_SerialPort.WriteTimeout = C_WriteTimeout_MS;
				m_SerialPort.ReadTimeout = 500;
				m_SerialPort.BaudRate = m_mySettings.Baudrate;
				m_SerialPort.Parity = m_mySettings.Parity;
				m_SerialPort.StopBits = m_mySettings.StopBits;

				//handshake & control lines
				if( m_mySettings.ChannelType == IOChannelType.SerialPort_RS232 )
				{ // RS232
					// DTR enable/disable , control line
					if( m_mySettings.DtrEnable != null )
						m_SerialPort.DtrEnable = (bool)m_mySettings.DtrEnable;
					// ALways write handshake - because some devices have default handshake = xOnOff
					m_SerialPort.Handshake = m_mySettings.Handshake;
					// RTS enable/disable , control line. Only if no handshake
					if( m_mySettings.Handshake == Handshake.None && m_mySettings.RtsEnable != null )
						m_SerialPort.RtsEnable = (bool)m_mySettings.RtsEnable;
				}
				else
				{ // default settings for other channel types ( RS485 )
					// Non-RS232 channels (RS485) always get no handshake and DTR/RTS off, whatever
					// the settings say.
					m_SerialPort.Handshake = Handshake.None;
					m_SerialPort.DtrEnable = false;
					m_SerialPort.RtsEnable = false;
				}
				//-----------------
				m_SerialPort.Open();
				// The handler is attached only after Open succeeds; if Open throws, no handler is
				// added and the state becomes Undefined.
				m_SerialPort.DataReceived += m_SerialPort_DataReceived;
				m_ConnectionState = ConnectionStateEnum.Connected;
			}
			catch( Exception ex )
			{
				// Open reports failure only through the returned message; on success it returns
				// null.
				errorStr = ex.Message;
				m_ConnectionState = ConnectionStateEnum.Undefined;
			}
			return errorStr;
		}

		void m_SerialPort_DataReceived( object sender, SerialDataReceivedEventArgs e )
		{
			// Events from any port other than the current one are ignored, so a replaced port
			// cannot wake a waiter.
			if( sender == m_SerialPort )
			{
				lock( m_DataReceivedMutex )
				{
					Monitor.Pulse( m_DataReceivedMutex );
				}
			}
		}
		/// <summary>
		/// Отключиться 
		/// </summary>
		public override string CloseChannelAndDispose(Stopwatch watcher)
		{
			string errorStr = null;
			if( m_SerialPort != null )
			{
				try
				{
					// Close and Dispose are tried separately, so a failing Close still leaves
					// Dispose to run; both messages are joined with ';'.
					if( m_SerialPort.IsOpen )
						m_SerialPort.Close();
				}
				catch( Exception ex )
				{
					errorStr = ex.Message;
				}
				try
				{
					m_SerialPort.Dispose();
				}
				catch( Exception ex )
				{
					if( errorStr == null )
						errorStr = ex.Message;
					else
					{
						errorStr += ";";
						errorStr += ex.Message;
					}
				}
			}
			else
			{
				// With no port and no settings, the message says the channel was never set up, or
				// already closed when RemoteEndPoint is known.
				if( m_mySettings == null )
				{
					errorStr = "Канал не инициализировался";
					if( this.m_RemoteEndPoint != null )
						errorStr = "Канал " + this.m_RemoteEndPoint + " уже закрыт";
				}
			}
			// The port is always dropped here, so a later Open has to build a new one.
			m_SerialPort = null;
			return errorStr;
		}

		public override void ClearRxBuffer()
		{
			// Discarding is skipped unless the port is Connected; a failure marks the channel
			// Broken.
			if( m_SerialPort != null && m_ConnectionState == ConnectionStateEnum.Connected )
			{
				try
				{
					m_SerialPort.DiscardInBuffer();
				}
				catch
				{
					// запись в буфер потерь не вносим!
					m_ConnectionState = ConnectionStateEnum.Broken;
				}
			}
		}

        /// <summary>
        /// Таймаут, мс, задержки между транзакциями по записи.
        /// таймаут для любого порта.
        /// </summary>
		const int C_WriteTimeout_MS = 1000;


		/// <summary>
		/// добавка, мс - время, отводимое на работу компонента при опросе.
		/// </summary>
		const int C_AdditionWaitAnswerTimeout_MS = 90;

		/// <summary>
		/// Отправка массива байт
		/// </summary>
		/// <param name="dataBuf">иассив-источник</param>
		/// <param name="offset">относитльная позицие первого байта в массиве</param>
		/// <param name="bytesToWrite">сколько байт отправлять</param>
		/// <returns>Сколько байт УСПЕШНО отправлено</returns>
		public override int Send( Stopwatch watcher, byte[] dataBuf, int offset, int bytesToWrite, int additionalWriteTimeoutMS, out string errorStr )
		{
			errorStr = null;
			int bytesOutBuffer;
			int sentBytes = 0;
			int curSendCnt;
			int totalWaitTimeout = 0;
			//--------
			try
			{
				// тайм-аут вычисляется по чистой скорости порта, без учета битов старт, паритет и стоп.
				// т.е. 1млн бит/с = 100кб/с = 100байт/мс, поэтому чтобы перевести размер пакета с байт на время, нужно сделать 1000/(скорость/11).
				// производится удлинение на 5%, чтобы не получить таймаут исключение при
				// записи пищащих приборов MBus_RS232 с медленными преобразователями (типа MasStar, XE5e)
				// (Именно эти приборы наиболее медленные - и при их скорости в 300 бод по RS232 данный режим начинает вызывать ошибки - нужно избегать его применения)
				float writeTimeout = (float)bytesToWrite * 1.05f * 1000f / ( (float)m_SerialPort.BaudRate / 11f );
				// не может быть очень маленьким - ограничение снизу не меньше 1 сек
				if( writeTimeout < C_WriteTimeout_MS )
					writeTimeout = C_WriteTimeout_MS;
				// 
				m_SerialPort.WriteTimeout = additionalWriteTimeoutMS + (int)writeTimeout;

				do
				{
					// Free room in the driver's write buffer; writing only what fits keeps Write
					// from blocking until its timeout.
					bytesOutBuffer = m_SerialPort.WriteBufferSize - m_SerialPort.BytesToWrite;
					// буфер открывается только чтобы буфер был пуст (иначе таймаут),
					// т.е. предыдущуя транзакция закончена
					if( bytesOutBuffer > 0 )
					{
						// Any progress resets the stall counter, so the limit only applies to a
						// buffer that stays full the whole time.
						totalWaitTimeout = 0;

						curSendCnt = ( bytesToWrite - sentBytes ) > bytesOutBuffer ? bytesOutBuffer : (bytesToWrite - sentBytes);
						m_SerialPort.Write( dataBuf, offset + sentBytes, curSendCnt );

						sentBytes += curSendCnt;
					}
					else
					{
						// With additionalWriteTimeoutMS = 0 the loop gives up after about 1.1 s of
						// a full buffer (11 sleeps of 100 ms).
						if( totalWaitTimeout > ( C_WriteTimeout_MS + additionalWriteTimeoutMS ) )
							break;
						Thread.Sleep( 100 );
						totalWaitTimeout += 100;
					}
				} while( sentBytes < bytesToWrite && WorkingFlags.DoWork_OperationIO );

				// if buffer is full for more than 1 sec - communication is lost
				//  Некоторые счетчики имеют скорость 300 бод - в этом случае отправка одного байта будет занимать 28мс а буфер 64байта - окажется заполненным и сработает таймаут.
				// по идее, данная ошибка должна быть устранена за счет вычисления таймаута из размера данных с учетом скорости порта ...
				if( sentBytes < bytesToWrite )
				{
					if( WorkingFlags.DoWork_OperationIO )
						errorStr = "Превышен таймаут ожидания записи из-за переполнения буфера";
					else
					{
						errorStr = "Компонент завершает работу";
						// -1 tells the caller the component is stopping, unlike a partial count
						// caused by a write timeout.
						sentBytes = -1;
					}
				}

			}
			catch( Exception ex )
			{
				// A TimeoutException leaves errorStr null and the state unchanged; the caller sees
				// only the short byte count.
				if( !( ex is TimeoutException ) )
				{
					errorStr = ex.Message;
					m_ConnectionState = ConnectionStateEnum.Broken;
				}
			}
			return sentBytes;
		}

		const int C_ReadCharToCharTimeout_MS = 250;

		/// <summary>
		/// Ожидание ответа. Считывает хоть один 1 байт в буфер (используется для определения формата)
		/// Метод блокирует работу до появления ответа.
		/// </summary>
		/// <returns></returns>
		public override int WaitAnswer( Stopwatch watcher, bool useOnlyThisTime, int waitAnswerTimeoutMS, out string errorStr )
		{
			errorStr = null;
			int bytesReaded = 0;
			try
			{
				// Example: useOnlyThisTime with waitAnswerTimeoutMS = 300 waits up to 400 ms in
				// 100 ms slices.
				int waitTimeout = (useOnlyThisTime ? 100 : 0) + waitAnswerTimeoutMS;

				m_SerialPort.ReadTimeout = 500;
				// для ускорения, если порт поддерживает событие, то мы его  ждем.
				while( WorkingFlags.DoWork_OperationIO && m_SerialPort.BytesToRead == 0 && waitTimeout>0 )
				{
					lock( m_DataReceivedMutex )
					{
						// A pulse does not reduce the budget, so repeated pulses without readable
						// data can extend the wait.
						if( !Monitor.Wait( m_DataReceivedMutex, 100 ) )
							waitTimeout -= 100;
					}
				}

				// Returns the number of bytes already waiting, not bytes read; 0 means no answer
				// within the time allowed.
				bytesReaded = m_SerialPort.BytesToRead;
			}
			catch( Exception ex )
			{
				if( !( ex is TimeoutException ) )
				{
					errorStr = ex.Message;
					m_ConnectionState = ConnectionStateEnum.Broken;
				}
			}
			return bytesReaded;
		}

		public override string Check_ChannelIsReady( Stopwatch watcher )
		{
			string errorStr = null;
			try
			{
				if( m_SerialPort == null || !m_SerialPort.IsOpen )
					errorStr = "Канал связи не задействован";
			}
			catch( Exception ex )
			{
				errorStr = ex.Message;
			}
			return errorStr;
		}

		/// <summary>
		/// Считывает ответное сообщение как последовательный поток данных.
		/// </summary>
		/// <param name="dataBuf">Буфер-приемник</param>
		/// <param name="bytesToRead">Сколько символов принять</param>
		/// <returns>Сколько принято символов</returns>
		public override int ReceiveNext( Stopwatch watcher, byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr )
		{
			errorStr = null;
			int rCnt = 0;
			try
			{
				// Read returns as soon as any bytes are available, so this 2.5 s limit only
				// applies when the buffer runs dry.
				m_SerialPort.ReadTimeout = 2500;
				int readed;
				int bytesToReadInBuffer = m_SerialPort.BytesToRead;
				

				do
				{
					int rdNow = bytesToRead-rCnt;
					// Reads no more than is already buffered, so Read does not block waiting for
					// later bytes.
					int canReadNow = bytesToReadInBuffer < (rdNow) ? bytesToReadInBuffer : (rdNow);
					readed = m_SerialPort.Read( dataBuf, offset + rCnt, canReadNow );
					rCnt += readed;
					bytesToReadInBuffer = m_SerialPort.BytesToRead;
					if( rCnt < bytesToRead )
					{
						int timeout = C_ReadCharToCharTimeout_MS;
						do
						{
							// About 250 ms total between characters: one 100 ms sleep, then 20 ms
							// steps (100, 20, 20, 20, 20, 20, 20, 20 = 260 ms).
							int waitNow = timeout < 200 ? 20 : 100;
							Thread.Sleep( waitNow );
							timeout -= waitNow;
							bytesToReadInBuffer = m_SerialPort.BytesToRead;
						} while( WorkingFlags.DoWork_OperationIO && bytesToReadInBuffer == 0 && timeout > 0 );
					}
				} while( WorkingFlags.DoWork_OperationIO && bytesToReadInBuffer > 0 && rCnt < bytesToRead );// для больших сообщений открываем по мере поступления символов
			}
			catch( Exception ex )
			{
				if( !( ex is TimeoutException ) )
				{
					errorStr = ex.Message;
					m_ConnectionState = ConnectionStateEnum.Broken;
				}
			}
			return rCnt;
		}



		/// <summary>
		/// Отображаемая строка (название компонент/канала связи) (Для отладки)
		/// Для Serial = порт + физ.параметры
		/// </summary>
		public override string RemoteEndPoint { get { return m_mySettings == null ? null : m_mySettings.ShortInfo; } }

	}
}
