using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Net;

// работа с настройками
using GALDELIX.DataIO;

namespace GALDELIX.IOChannels
{
	/// <summary>
	/// TCP channel; all socket I/O goes through VK_TcpSocket_Common. The listening socket exists
	/// only during WaitConnection.
	/// </summary>
	class TCP_IOChannel : DataIO.VK_IOchannel
	{
		/// <summary>
		/// канал связи, то есть работа с каналом ограничивается действиями в этом клдассе, только на его основем
		/// а он только TPC зато единственный
		/// </summary>
		VK_TcpSocket_Common m_TcpChannel;

		/// <summary>
		/// Сокет для напрваления меняется только в TPC/U
		/// </summary>
		Socket m_SrvSock;
		/// <summary>
		/// Корректная точка назначения - IPV4... надо её формировать в формате 000.000.000.000:0000 -- только потом устанавливать
		/// </summary>
		IPEndPoint m_remoteEP;

		/// <summary>
		/// настройки - тоже не может работать без них
		/// </summary>
		DataIO.LinkChannelSettings_INET_TCP m_mySettings;

		/// <summary>
		/// Base arguments 10 and 1 replace the modem's 800 and 100.
		/// </summary>
		public TCP_IOChannel(DataIO.ISupportWorkingFlags _WorkingFlags, DataIO.LinkChannelSettings_INET_TCP mySettings) :
			base(_WorkingFlags, mySettings, 10, 1)
		{
			m_mySettings = mySettings;
		}

		/// <summary>
		/// Асинхронная функция ожидания входящего соединения в режиме сервера
		/// </summary>
		public override string WaitConnection(Stopwatch watcher)
		{
			string errorStr = null;

			// An empty string, not null, so a later close reports "already closed" and does not
			// report "not initialised".
			m_RemoteEndPoint = String.Empty;
			try
			{
				// перейде в режим ожидания - отражается в канале связи
				m_ConnectionState = DataIO.ConnectionStateEnum.WaitConnection;

				// Создаём сервер
				m_SrvSock = new Socket(m_mySettings.IpAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				m_SrvSock.Bind(new IPEndPoint(m_mySettings.IpAddress, m_mySettings.IpPort));
				// The listener is closed after the first Accept, so the backlog of 10 only matters
				// for clients queued at that moment.
				m_SrvSock.Listen(10);

				do
				{
					// Если приходит входящее соединение
					if (m_SrvSock.Poll(200000, SelectMode.SelectRead))
					{
						// Входящее сообщение  создаётся, как только даётся входящее соединение...
						Socket sock = m_SrvSock.Accept();
						/// это инфо из активного сокета
						if (sock.RemoteEndPoint != null)
						{
							m_RemoteEndPoint = sock.RemoteEndPoint.ToString();
						}
						if (sock.LocalEndPoint != null)
						{
							m_LocalEndPoint = sock.LocalEndPoint.ToString();
						}

						// асинхронная отдача изменения состояния канала связи наверх...
						m_ConnectionState = DataIO.ConnectionStateEnum.Connected;

						// Создаем объект, работающий с каналом TCP
						m_TcpChannel = new VK_TcpSocket_Common(sock, true, (m_mySettings.ChannelType == DataIO.IOChannelType.LAN));

						break;
					}

				} while (WorkingFlags.DoWork_OperationIO);
				// Закрываем сервер
				m_SrvSock.Close();
				// If Bind or Listen throws, the socket skips this close and stays open.
				m_SrvSock = null;
				// WorkingFlags.OperationWorking -- Продолжит надзор по своему циклу! Работа канала всё ещё разрешена
			}
			catch (Exception e)
			{
				errorStr = e.Message;
			}

			// Если есть ошибка - канала нет... если нет... то менять состояние нет смысла...
			if (!string.IsNullOrEmpty(errorStr))
			{
				m_ConnectionState = DataIO.ConnectionStateEnum.NotConnected;
			}

			return errorStr;
		}

		/// <summary>
		/// Синхронная функция открытия TCP-канала (клиентом), проверки и закрытия его после обрыва
		/// </summary>
		public override string Open(Stopwatch watcher)
		{
			if (!(m_mySettings.IsOut))
			{
				return "Функция не поддерживается";
			}

			// Записывает конечную точку... отражается в канале связи 
			/// это инфо из активного сокета
			m_RemoteEndPoint = m_mySettings.ShortInfo;

			// Ошибки создания сокета и открытия соединения с сервером...
			string errorStr = null;
			Socket sock = null;
			try
			{
				// Создаём сокет и соединение, возможно, произойдёт ошибка...
				sock = new Socket(m_mySettings.IpAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				sock.Connect(m_mySettings.IpAddress, m_mySettings.IpPort);

				//подключились
				m_ConnectionState = DataIO.ConnectionStateEnum.Connected;

				m_TcpChannel = new VK_TcpSocket_Common(sock, true, (m_mySettings.ChannelType == DataIO.IOChannelType.LAN));
				// Продолжит надзор завершения работы по своему циклу! Работа канала всё ещё разрешена
			}
			catch (Exception e)
			{
				errorStr = e.Message;
			}

			// Если был exception, соединение не создалось и состояние не получилось изменить
			if (!string.IsNullOrEmpty(errorStr))
			{
				// обрыв любой - самое сложное - любой признак - это проигнорировать - разрыв, обрыв...
				m_ConnectionState = DataIO.ConnectionStateEnum.NotConnected;

				if (sock != null)
				{
					sock.Dispose();
				}
			}
			return errorStr;
		}

		// была попытка закрыть, получилось ли - -мы не знаем
		public override string CloseChannelAndDispose(Stopwatch watcher)
		{
			// канал открыт... надо закрыть
			string errorStr = null;

			// для примера можно и отменять... всё равно  работу ожидания он не отменит...
			// надо запросить PushButton_OnRequest или ...Cancel...
			if (m_TcpChannel != null)
			{
				errorStr = this.m_TcpChannel.CloseChannelAndDispose();
			}
			else if (m_RemoteEndPoint != null)
			{
				errorStr = "Канал " + m_RemoteEndPoint + " уже закрыт";
			}
			else
			{
				errorStr = "Канал не инициализировался";
			}

			m_TcpChannel = null;
			return errorStr;
		}



		/// <summary>
		/// Попытка восстановить TCP сессию в однопоточном режиме
		/// </summary>
		public override string TryRestoreIOChannel(Stopwatch watcher, int delayBeforeConnect_MS)
		{
			string errorStr = CloseChannelAndDispose(watcher);

			// Empty for a server-side channel that never accepted a client, so only channels that
			// connected once, or client channels, are restored.
			if (string.IsNullOrEmpty(this.m_RemoteEndPoint))
			{
				errorStr = "Не задан канал связи";
				return errorStr;
			}

			string tstStr = null;
			m_ConnectionState = DataIO.ConnectionStateEnum.ReConnecting;

			if (delayBeforeConnect_MS  >= 10)
			{
				MakeSleep_FineWSHT_ms(delayBeforeConnect_MS);
			}

			if (WorkingFlags.DoWork_Global)
			{
				tstStr = this.Open(watcher);
			}
			else
			{
				tstStr = "Работа канала запрещена";
			}

			if (!string.IsNullOrEmpty(tstStr))
			{
				errorStr = tstStr;
			}
			else
			{
				errorStr = null;
			}
			return errorStr;
		}


		public override void ClearRxBuffer()
		{
			// Состояние канала тоже обрабатывается. Передача будет прервана... просто это нормальный нумерованный отказ... только это будет катастрофа для приёма... 
			if (this.m_TcpChannel != null)
			{
				if (m_ConnectionState == DataIO.ConnectionStateEnum.Connected)
				{
					try
					{
						string errorStr;
						this.m_TcpChannel.ClearRxBuffer(out errorStr);
					}
					catch
					{
						// канал не принял какую-либо команду...
						m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
					}
				}
			}
		}

		/// <summary>
		/// Returns the value from VK_TcpSocket_Common.SendData, or 0 when the channel is missing or
		/// not ready.
		/// </summary>
		public override int Send(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToWrite, int additionalWriteTimeoutMS, out string errorStr)
		{
			errorStr = null;
			int havenotWrited = 0;

			// передача отдана дальше вниз... в этот момент оиа считает её полностью асинхронной и будет считать её успеной, если ... Сокет не перейдёт в Broken
			if (this.m_TcpChannel != null)
			{
				// На случай принудительного разрыва или смерти компооента - тоже надо понимать
				if (this.m_TcpChannel.ChannelReady)
				{
					havenotWrited = m_TcpChannel.SendData(dataBuf, offset, bytesToWrite, additionalWriteTimeoutMS, out errorStr);
				}
				else
				{
					// канал не отдал какую-либо команду...
					m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
				}
			}
			else
			{
				// канала нет -  ...
				m_ConnectionState = DataIO.ConnectionStateEnum.NotConnected;
			}
			return havenotWrited;
		}

		/// <summary>
		/// Функция явной проверки наличия связи
		/// </summary>
		public override string Check_ChannelIsReady(Stopwatch watcher)
		{
			string errStr = null;
			try
			{
				// Throws when no channel exists; that exception is turned into the error message.
				if (!(this.m_TcpChannel.ChannelReady))
				{
					errStr = "Канал связи не готов";
				}
			}
			catch (Exception e)
			{
				errStr = e.Message;
			}

			return errStr;
		}

		public override int WaitAnswer(Stopwatch watcher, bool useOnlyThisTime, int waitAnswerTimeoutMS, out string errorStr)
		{
			int totalByteCount = 0;
			errorStr = null;

			// передача отдана дальше вниз... в этот момент оиа считает её полностью асинхронной и будет считать её успеной, если ... Сокет не перейдёт в Broken
			if (this.m_TcpChannel != null)
			{
				// На случай принудительного разрыва или смерти компооента - тоже надо понимать
				if (this.m_TcpChannel.ChannelReady)
				{
					totalByteCount = m_TcpChannel.WaitAnswer(useOnlyThisTime, waitAnswerTimeoutMS, out errorStr);

					// тут проверяем случай, когда по таймауту 0 и мы получаем Connected в этом случае... а реально связь потеряна...
					if (totalByteCount == 0)
					{
						if (!this.m_TcpChannel.ChannelReady)
						{
							// канал не отдал какую-либо команду...
							m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
						}
					}
				}
				else
				{
					// канал не отдал какую-либо команду...
					m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
				}
			}
			else
			{
				// канала нет -  ...
				m_ConnectionState = DataIO.ConnectionStateEnum.NotConnected;
			}
			return totalByteCount;
		}

		public override int ReceiveNext(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr)
		{
			errorStr = null;
			// A missing channel returns 0 with no error, the same as an empty read.
			if (this.m_TcpChannel == null)
			{
				return 0;
			}

			return m_TcpChannel.ReceiveData(dataBuf, offset, bytesToRead, additionalTimeoutMS, out errorStr);
		}
	}
}
