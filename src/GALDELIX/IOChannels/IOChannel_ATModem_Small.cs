using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Text;

using System.Threading;

namespace GALDELIX.IOChannels
{
	class IOChannel_ATModem_Small : DataIO.VK_IOchannel
	{
		/// <summary>
		/// Sleep step, in ms, for every polling loop here, so a stop request or an arriving byte is
		/// noticed within about 10 ms.
		/// </summary>
		const int C_TransactionDelayMax_MS = 10;
		const int C_AdditionWaitAnswerTimeout_MS = 1000;
		const int C_WriteTimeout_MS = 5000;  // Это обычный таймаут для исходящей команды
		/// <summary>
		/// Gap allowed between bytes while reading data; a silence longer than this ends a data
		/// read.
		/// </summary>
		const int C_ReadCharToCharTimeout_MS = 900;  // Тут максимальная задержка не больше чем +- 800 и С_WriteTimeout_MS 
		/// <summary>
		/// Gap allowed between bytes of a modem reply; command replies arrive in one burst, so 50
		/// ms of silence ends the reply.
		/// </summary>
		const int C_ReadCharToChar_AT_Timeout_MS = 50;

		/// основные параметры связи
		SerialPort m_ModemSP = null;
		DataIO.LinkChannelSettings_GSMModem m_mySettings;

		/// буферы под команды и ответы - переменные области видимости booleanRunAtCommand
		Byte[] m_SndBuf_AT;
		/// <summary>
		/// Both buffers are 128 bytes, which caps one command and one received reply chunk at that
		/// size.
		/// </summary>
		Byte[] m_RcvBuf_AT;

		/////////////////////////////////////////////////////////
		/// команды для модема

		readonly ATCommand_Generic checkModemCmd = new ATCommand_Generic(null, 1);
		readonly ATCommand_Generic cmd_Modem_ATH = new ATCommand_Generic("ATH", 1);
		readonly ATCommand_Generic cmd_Modem_CLIP_ON = new ATCommand_Generic("AT+CLIP=1", 2);

		/// <summary>
		/// The escape sequence back to command mode; the modem only takes it after a silent pause,
		/// so callers sleep first.
		/// </summary>
		readonly ATCommand_Generic cmd_Modem_3ppp = new ATCommand_Generic("+++", 1);

		/////////////////////////////////////////////////////////

		long m_LastCmdDoneTS = 0;  // служит для фиксации времени последней команды

		// признак того, что связь установлена
		bool m_ModemInDataMode = false;

		/////////////////////////////////////////////////////////

		public IOChannel_ATModem_Small(DataIO.ISupportWorkingFlags _WorkingFlags, DataIO.LinkChannelSettings_GSMModem mySettings) :
			base(_WorkingFlags, mySettings, 800, 100)
		{
			// Kept as the typed settings because the base class receives them only as the general
			// settings type.
			m_mySettings = mySettings;

			// буферы под команды и ответы
			m_SndBuf_AT = new Byte[128];
			m_RcvBuf_AT = new Byte[128];

			// это исключительно для ответа от +++
			cmd_Modem_3ppp.AnswerTimeout_MS = 2500;
		}

		/// <summary>
		/// Функция ожидания с постоянной проверкой флагов
		/// </summary>
		protected bool WaitTime_10MS(Stopwatch watcher, int waitAnswerTimeoutMS)
		{
			// Время надзора устанавливается как reference, чтобы можно было циклически вызывать несколько раз с одним значением таймаута
			long deadlineTS = watcher.ElapsedMilliseconds + waitAnswerTimeoutMS;

			while ((deadlineTS > watcher.ElapsedMilliseconds) && WorkingFlags.DoWork_OperationIO)
			{
				System.Threading.Thread.Sleep(C_TransactionDelayMax_MS);
			}
			return (WorkingFlags.DoWork_OperationIO);
		}

		/// <summary>
		/// Проверка наличия несущей
		/// </summary>
		public override string Check_ChannelIsReady(Stopwatch watcher)
		{
			string errorStr = null;
			// служит для короткой диагностики, то есть любая связь, прежде чем идти дальше должна пройти через эту короткую проверку 
			try
			{
				if (m_ModemSP != null)
				{
					if (m_ModemSP.IsOpen)
					{
						// если в потоке где-то встречается No carrier, то есть обрыв - то нам об этом сообщат
						// с другой стороны, если буфер просто полный, то мы ничего не считаем, а потом потеряем кучу данных.
						//   пытаясь всё это считать.

						if (this.m_ModemInDataMode && (this.m_ConnectionState == DataIO.ConnectionStateEnum.Connected))
						{
							// проверяем наличие несущей только в том случае, если приходит очень мало данных (меньше 20) - смена состояния...
							if ((m_ModemSP.BytesToRead > 0) && (m_ModemSP.BytesToRead < 20))
							{
								string errorStr_2;
								const Int32 offst = 0;

								Int32 count = ReceiveNext_AT(watcher, m_RcvBuf_AT, offst, m_ModemSP.BytesToRead, 0, out errorStr_2);
								if (count > 0)
								{
									if (ATCommand_Generic.CheckContains_NOCARRIER(m_RcvBuf_AT, offst, count))
									{
										errorStr = "Нет несущей сигнала";

										// After NO CARRIER the modem should be in command mode
										// again; the state is dropped only once it answers the
										// check command.
										RunATCommand(watcher, checkModemCmd);
										if (checkModemCmd.CommandOK)
										{
											m_ModemInDataMode = false;
											m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
										}
									}
								}
							}
							// In data mode the method returns here, so the closing error below
							// only covers a port that is missing, closed, or in command mode.
							return errorStr;
						}
					}
				}

				errorStr = "Канал связи с модемом не задействован";
			}
			catch (Exception e)
			{
				errorStr = e.Message;
			}
			return errorStr;
		}


		/// <summary>
		/// Проверяет наличие модема И готовность работать
		/// -- отправляет команду "AT", `потом принимает ответ на "AT" -- "AT&0K", если модем на связи
		/// </summary>
		protected string RunATCommand(Stopwatch watcher, ATCommand_Generic atcmd)
		{
			string errorStr = null; ;

			try
			{
				const Int32 offset = 0;  // работает с полным буфером

				// Все команды делятся на пары (кроме simplecmd)
				// первая команда, далее ответ - не более одного... просто для порядка. Максимум 8 - ограничивается в инициализации класса.
				// а первая команда каждой пары -- 
				// -- если содержит null: команда - просто буфер из которого берутся данные
				// -- если непустая: команда для отправки и с ней сравнивается ответ ... если в ответе не найдено символов команды, то ошибка

				atcmd.Reset();

				// ждём конца выполнения прошлой команды, даже если расчётное время истекло - нужна...
				
				long currWatchMSTS = watcher.ElapsedMilliseconds;

				// это время, которое прошло уже с момента ПРОШЛОГО ОТВЕТА
				long elapsedWaitingTime = currWatchMSTS - m_LastCmdDoneTS;

				// Example: with the last command done at 1000 ms, now at 1030 ms and a pause of
				// 100 ms, this waits 70 ms more.
				if (elapsedWaitingTime < atcmd.PauseBeforeSendCmd_MS)
				{
					// ждём конца выполнения прошлой команды с надзором по обнаружению работы компонента на завершение
					WaitTime_10MS(watcher, (int)(atcmd.PauseBeforeSendCmd_MS - elapsedWaitingTime));
				}

				int i = atcmd.WriteCommandToSndBuf(m_SndBuf_AT);
				if (i > 0)
				{
					// это выключено только для checkModemCmd.... Всё равно буфер чистится сразу после обнаружения RING-а, чтобы исключить затирание текста ответа ATA
					// т.е. здесь она только для Check_ChannelIsReady

					// перед запусками следующей команды обязательно проверим канал связи на наличие в нём NO CARRIER ... но только одно проверяем
					// потому что тут явных ответов не должно быть вообще: слушаем канал когда вызывается команда Of_Receive....
					// И ОН ЖЕ ПОТЕРЯЕТ NO CARRIER если чистим буфер . . . .
					ClearRxBuffer();

					if (m_ModemSP.BytesToRead > 0)
					{
						Check_ChannelIsReady(watcher);
					}

				// механизм раннего ответа от всех связь... команды отправляет ответ в то же время, что принимает команду...
				// надо быть готовым принимать

					// отправим команду: 
					int k = Send_AT(m_SndBuf_AT, offset, i, 0, out errorStr);
					// A short write (including -1 on shutdown) skips reading, and the pause and
					// timestamp below are not updated.
					if (k == i)
					{
						// получим результат
						for (int q = 0; (q < atcmd.PartsOfAnswer) && WorkingFlags.DoWork_OperationIO; q++)
						{
							// ждём, пока ответ появится в канале
							int m = WaitAnswer(watcher, true, atcmd.AnswerTimeout_MS, out errorStr);
							if (m > 0)
							{
								if (WorkingFlags.DoWork_OperationIO)
								{
									int r = ReceiveNext_AT(watcher, m_RcvBuf_AT, offset, m_RcvBuf_AT.Length, 0, out errorStr);
									//  если есть размер ответа и нет ошибки 
									if (r > 0)
									{
										// Every part is read into offset 0, so each part
										// overwrites the previous one in the receive buffer.
										if (!atcmd.TryLoadAnswer(q, m_SndBuf_AT, i, m_RcvBuf_AT, r))
										{
											errorStr = "Команда не распознана";
										}
									}
									else
									{
										errorStr = "Модем не отвечает";
									}
								}
							}
						}

						if (WorkingFlags.DoWork_OperationIO)
						{
							// вместо четырёх символов (0d0a0d0a), которые оставляет функция Receive_AT, можно ждать.... больше таймаут, выдаём эту команду, что тоже нормально
							WaitTime_10MS(watcher, atcmd.PauseBeforeSendCmd_MS);
						}

						// фиксируем момент завершения выполнения команды...
						m_LastCmdDoneTS = watcher.ElapsedMilliseconds;  // фиксируем время отработки функций


						// если модем возвращает эхо команды AT - выключаем эхо командой ATE0
						if ((WorkingFlags.DoWork_OperationIO) && (atcmd == checkModemCmd) 
																	&& (atcmd.AnswerFromModem.Count > 0) 
																	&& atcmd.AnswerFromModem[0].Contains("AT\r\n"))
						{
							ATCommand_Generic switchEchoCmd = new ATCommand_Generic("ATE0", 1);
							errorStr = RunATCommand(watcher, switchEchoCmd);
						}
					}
					else
					{
						errorStr = "Команда не отправлена";
					}
				}
				else
				{
					errorStr = "Нет данных для отправки команды";
				}
			}
			catch (Exception e)
			{
				errorStr = e.Message;
			}
			if (!string.IsNullOrEmpty(errorStr))
			{
				WorkingFlags.ProgressReport(this, watcher.ElapsedMilliseconds, 0, errorStr);
			}
			return errorStr;
		}

		/// <summary>
		/// Функция опроса модема и ожидания вызова по GSM
		/// a) опрашивает модем (ставит в неопределённое состояние канал last)
		/// b) устанавливает CLIP ON (ставит в неопределённое состояние канал last)
		/// c) начинает ожидание вхоодящего вызова
		/// </summary>
		protected string CheckModemAndWaitCall(Stopwatch watcher)
		{
			// а) Опрашивает модем
			ClearRxBuffer();
			WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Опрос модема...");

			string errorStr  = RunATCommand(watcher, checkModemCmd);
			bool lastResetModemDataMode = false;
			// No reply at all is taken to mean the modem is still in data mode from an earlier
			// session, so it is escaped and hung up first.
			if (checkModemCmd.AnswerFromModem.Count == 0)  // При первом запуске или сбое
			{
				// нет ответа на первую команду: модем в режиме данных
				WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Модем в режиме данных? Пробуем переключить в режим команд");
				errorStr = CloseModemIOSession(watcher);
				// CloseModemIOSession также ставит в неопределённое состояние oldChannel .... - -надо проверять потом всегда...
				lastResetModemDataMode = true;
			}

			// b) устанавливает CLIP ON
			if (WorkingFlags.DoWork_OperationIO)
			{
				// This is the default error; it stays unless a later step replaces it.
				errorStr = "Ошибка при подготовке модема";

				if (lastResetModemDataMode)
				{
					// Forced off so a later escape will not send "+++" again to a modem that is
					// already in command mode.
					m_ModemInDataMode = false;
					WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Опрос модема...");
					errorStr = RunATCommand(watcher, checkModemCmd);
				}

				if (checkModemCmd.CommandOK)
				{
					WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Подготовка...");
					errorStr = RunATCommand(watcher, cmd_Modem_CLIP_ON);
					// здесь команда отправлена и получили неопределённый результат RING или... (или нет ответа от модема вообще - вывалились по таймауту)

					// модем и так подготовился...

					if (cmd_Modem_CLIP_ON.CommandOK)
					{
						// модем готов! Переходим в режим ожидания

						m_ConnectionState = DataIO.ConnectionStateEnum.WaitConnection;
						// ожидаем входящих вызовов//


						WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Ожидаю входящий звонок...");
						// Cleared so a number from an earlier call cannot be reported for the next
						// one.
						m_RemoteEndPoint = null;

						// В цикле с ожиданием устанавливаем соединение и т.п....
						while (WorkingFlags.DoWork_OperationIO) // -- not ReceiveFlag . . . и ожидание перебивается работа перебиваем она перебивается 
						{
							// Each 5-second wait with no bytes just loops again, so idle time
							// never ends the wait on its own.
							if (WaitAnswer(watcher, true, C_WriteTimeout_MS, out errorStr) > 0)
							{
								// если RING... принят, то десь будет очень мало данных... буфер в ReceiveNext_AT менять бы...
								int n = ReceiveNext_AT(watcher, m_RcvBuf_AT, 0, m_RcvBuf_AT.Length, 0, out errorStr);

								string recStr = System.Text.Encoding.ASCII.GetString(m_RcvBuf_AT, 0, n);
								// надо заполнить тэг RemoteEndPoint ... и всё готово определили номер только что - получили этим IP адрес вызывающего

								int k = recStr.IndexOf("+CLIP");
								// RING +CLIP: "<номер>",145,,,,0 -- то что получаем от модема

								if (recStr.Contains("RING") && (k > 0))
								// парсим телефонный номер
								{
									// Example: from RING +CLIP: "123",145 the number is taken
									// between the first pair of quotes after +CLIP. If the closing
									// quote is missing, the call is not answered.
									int ind_s = recStr.IndexOf('"', k + "+CLIP".Length);
									int ind_e = -1;
									if (ind_s > k)
									{
										ind_s++;
										ind_e = recStr.IndexOf('"', ind_s);
									}
									if (ind_e > ind_s)
									{
										string remoteID = recStr.Substring(ind_s, ind_e - ind_s);

										// заполняем информацию о вызывающем
										m_RemoteEndPoint = remoteID;
										WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Входящий звонок от " + remoteID);

										// и только после этого трубка снимается
										ATCommand_Generic cmd_Modem_ATA = new ATCommand_AnswerCall();
										errorStr = RunATCommand(watcher, cmd_Modem_ATA);
										if (!cmd_Modem_ATA.CommandOK)
										{
											errorStr = "Ошибка связи: ";
											if (cmd_Modem_ATA.AnswerFromModem.Count > 0)
												errorStr += cmd_Modem_ATA.AnswerFromModem[0];
										}
										else
										{
											// На этом основании мы устанавливаем состояние соединения - положено его увидеть снаружи...

											errorStr = null;
											m_ModemInDataMode = true;
											m_ConnectionState = DataIO.ConnectionStateEnum.Connected;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			if (!WorkingFlags.DoWork_OperationIO && m_ConnectionState != DataIO.ConnectionStateEnum.Connected)
			{
				errorStr = "Ожидание вызова прервано";
			}
			return errorStr;
		}


		/// <summary>
		/// Функция открывает соединение с удаленным модемом по его номеру телефона
		/// </summary>
		protected string CheckModemAndCallRemote(Stopwatch watcher)
		{
			ClearRxBuffer();
			WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Опрос модема...");

			string errorStr = RunATCommand(watcher, checkModemCmd);
			if (checkModemCmd.AnswerFromModem.Count == 0)  // Нет ответа на первую команду, всё ещё осталось "плохо
			{
				if (WorkingFlags.DoWork_OperationIO)
				{
					WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Модем в режиме данных? Пробуем переключить в режим команд");
					// The error from the escape is overwritten; only the second check's result
					// counts.
					errorStr = CloseModemIOSession(watcher);

					errorStr = RunATCommand(watcher, checkModemCmd);
				}
			}

			if (WorkingFlags.DoWork_OperationIO)
			{
				if (checkModemCmd.CommandOK)
				{
					WorkingFlags.ProgressReport(this, watcher.ElapsedTicks, 0, "Модем обнаружен. Вызываю " + m_mySettings.m_TelNum);

					// вызываем абонента. ...
					ATCommand_Generic cmd_Modem_ATD = new ATCommand_Call(m_mySettings.m_TelNum);
					errorStr = RunATCommand(watcher, cmd_Modem_ATD);
					if (!cmd_Modem_ATD.CommandOK)
					{
						errorStr = "Ошибка связи: ";
						if (cmd_Modem_ATD.AnswerFromModem.Count > 0)
							errorStr += cmd_Modem_ATD.AnswerFromModem[0];
					}
					else
					{
						m_ModemInDataMode = true;
					}
				}
				else
				{
					errorStr = "Модем не подключен";
				}
			}
			if (!(WorkingFlags.DoWork_OperationIO))
			{
				// If cancelled at any point the line is hung up, and the cancel message replaces
				// any earlier error.
				CloseModemIOSession(watcher);
				errorStr = "Вызов отменён";
			}
			return errorStr;
		}

		/// <summary>
		/// Процедура закрытия модемной сессии работы...
		/// </summary>
		protected string CloseModemIOSession(Stopwatch watcher)
		{
			string errorStr = null;
			// сохраняем состояние...
			bool oldRunning = WorkingFlags.DoWork_OperationIO;
			if (!oldRunning)
			{
				// RunATCommand and its waits stop at once when DoWork_OperationIO is false, so the
				// flag is raised for the duration of the hang-up and restored after.
				WorkingFlags.DoWork_OperationIO = true;
			}

			// отправили в модем признак отключения, если фоне переключения в командный режим работать не разрешено...
			if (m_ModemInDataMode)
			{
				// The modem only takes "+++" after a silent guard time around it; sending it
				// without a 2-second pause would be passed on as data.
				Thread.Sleep(2000);  // пауза перед "+++"
				errorStr = RunATCommand(watcher, cmd_Modem_3ppp);
				if (!cmd_Modem_3ppp.CommandOK)
				{
					Thread.Sleep(2000);  // пауза перед повторным "+++"
					errorStr = RunATCommand(watcher, cmd_Modem_3ppp);
				}
			}

			errorStr = RunATCommand(watcher, cmd_Modem_ATH);
			if (!cmd_Modem_ATH.CommandOK)
			{
				errorStr = RunATCommand(watcher, cmd_Modem_ATH);
			}

			{
				// если двумя командами, да ещё бы работа глобально была отменена, всё равно попытаемся 
				// перевести связь в неопределённое состояние....
				m_ModemInDataMode = (!cmd_Modem_ATH.CommandOK);
			}

			if (!oldRunning)
			{
				//  Тут можно было бы посмотреть, вдруг канал работы прошлый был выключен... но оставили всё рабочим...
				if (WorkingFlags.DoWork_OperationIO)
				{
					// Restored only if nothing else cleared the flag meanwhile; either way it ends
					// false.
					WorkingFlags.DoWork_OperationIO = oldRunning;
				}
			}
			return errorStr;
		}

		/// <summary>
		/// Отправка команды в модем
		/// </summary>
		/// <returns>Количество отправленных байтов</returns>
		protected int Send_AT(Byte[] dataBuf, int offset, int bytesToWrite, int additionalWriteTimeoutMS, out string errorStr)
		{
			errorStr = null;
			int BufSpace;

			int CompleteBytes = 0;
			int lenToWrite;
			int waitedMS = 0;  // сколько уже ждали освобождения буфера

			try
			{
				// таймаут записи рассчитывается по скорости порта (11 бит на байт с запасом 5%), но не меньше 5 секунд
				float writeTimeoutMS = bytesToWrite * 1.05f * 1000f / (m_ModemSP.BaudRate / 11f);
				if (writeTimeoutMS < 5000f)
				{
					writeTimeoutMS = 5000f;
				}
				m_ModemSP.WriteTimeout = additionalWriteTimeoutMS + (int)writeTimeoutMS;

				do
				{
					// проверяем буфер для передачи
					BufSpace = m_ModemSP.WriteBufferSize - m_ModemSP.BytesToWrite;

					// Если в буфере есть место
					if (BufSpace > 0)
					{
						waitedMS = 0;
						lenToWrite = (bytesToWrite - CompleteBytes) > BufSpace ? BufSpace : (bytesToWrite - CompleteBytes);

						m_ModemSP.Write(dataBuf, offset + CompleteBytes, lenToWrite);

						CompleteBytes += lenToWrite;
					}
					else
					{
						// waitedMS resets whenever space frees up, so this limit applies only to
						// one continuous stall with a full buffer.
						if (waitedMS > (C_WriteTimeout_MS + additionalWriteTimeoutMS))
						{
							break;
						}
						System.Threading.Thread.Sleep(100);
						waitedMS += 100;
					}
				}
				while ((CompleteBytes < bytesToWrite) && (WorkingFlags.DoWork_OperationIO));

				// Если не всё передано
				if (CompleteBytes < bytesToWrite)
				{
					if (WorkingFlags.DoWork_OperationIO)
					{
						errorStr = "Превышен таймаут ожидания записи из-за переполнения буфера";
					}
					else
					{
						errorStr = "Компонент завершает работу";
						CompleteBytes = -1;  // признак прерывания работы с каналом
					}
				}
			}
			catch (Exception e)
			{
				if (!(e is TimeoutException))
				{
					errorStr = e.Message;
					// смена работы
					m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
				}
			}
			return CompleteBytes;
		}


		/// <summary>
		/// Прием ответа в командный буфер
		/// </summary>
		/// <returns>Количество полученных байтов</returns>
		protected int ReceiveNext_AT(Stopwatch watcher, Byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr)
		{
			errorStr = null;

			int TotalBytes = 0;

			try
			{
				// Таймаут для считывания первого байта будет таким:
				m_ModemSP.ReadTimeout = 2500;

				int bytesWasRead;  // только что прочитано

				// доступно байтов прямо сейчас
				int bytesAvailable = m_ModemSP.BytesToRead;

				// When no bytes are available, lenToRead is 0 and the first Read returns 0 right
				// away. The wait below then covers the gap.
				do
				{
					int todoRead = bytesToRead - TotalBytes;  // сколько требуется вставить байтов в буфер
					int lenToRead = bytesAvailable < todoRead ? bytesAvailable : todoRead;

					bytesWasRead = m_ModemSP.Read(dataBuf, offset + TotalBytes, lenToRead);

					TotalBytes += bytesWasRead;
					bytesAvailable = m_ModemSP.BytesToRead;

					// если мы получили 0 байтов, задержка после каждого параметра
					if ((TotalBytes < bytesToRead) && (bytesAvailable == 0))
					{
						// здесь есть надзор за WorkingFlags_OperationIO
						bytesAvailable = this.WaitAnswer(watcher, true, C_ReadCharToChar_AT_Timeout_MS, out errorStr);
					}
				}
				while ((WorkingFlags.DoWork_OperationIO) && (bytesAvailable > 0) && (TotalBytes < bytesToRead));
			}
			catch (Exception e)
			{
				errorStr = e.Message;
				m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
			}
			return TotalBytes;
		}

		///////////////////////////////////////////////////////////
		/// Базовые функции реализующие доступ к модему и API доступа к модему(обёртки по ATCommand)



		public override string WaitConnection(Stopwatch watcher)
		{
			string errorStr = null;

			try
			{
				// для начала создадим новый объект порта
				m_ModemSP = new System.IO.Ports.SerialPort(m_mySettings.ModemConnInfo.SerialPortName);

				m_ModemSP.WriteTimeout = C_WriteTimeout_MS;  // ## min 500 на отдачу команды -- измеряет сам комп...
				m_ModemSP.ReadTimeout = 1150;

				//
				m_ModemSP.BaudRate = this.m_mySettings.ModemConnInfo.BaudRate;
				m_ModemSP.Parity = this.m_mySettings.ModemConnInfo.Parity;
				m_ModemSP.StopBits = this.m_mySettings.ModemConnInfo.StopBits;
				// DTR is kept low; many modems act on DTR changes (hang-up, reset).
				m_ModemSP.DtrEnable = false;  // пока toggled only - не сбрасывать еще не обработано... и нельзя инициализацию
				m_ModemSP.Handshake = this.m_mySettings.ModemConnInfo.Handshake;

				// Without flow control RTS is left low; with RTS handshake the port drives it
				// itself.
				if (m_mySettings.ModemConnInfo.Handshake == Handshake.None)
				{
					m_ModemSP.RtsEnable = false;
				}

				m_ModemSP.Open();
				errorStr = this.CheckModemAndWaitCall(watcher);

				// если всё хорошо -- меняем состояние канала связи полностью - это уже готовый канал... а если нет -- добавляем отдельно инфо
				if (string.IsNullOrEmpty(errorStr))
				{
					m_ConnectionState = DataIO.ConnectionStateEnum.Connected;
				}
				else
				{
					m_ConnectionState = DataIO.ConnectionStateEnum.IOError;
				}
			}
			catch (Exception e)
			{
				errorStr = e.Message;
				m_ConnectionState = DataIO.ConnectionStateEnum.Undefined;
			}
			return errorStr;
		}

		/// <summary>
		/// Same port setup as WaitConnection, then dials instead of waiting.
		/// </summary>
		public override string Open(Stopwatch watcher)
		{
			string errorStr = null;

			try
			{
				// для начала создадим новый объект порта
				m_ModemSP = new System.IO.Ports.SerialPort(m_mySettings.ModemConnInfo.SerialPortName);

				m_ModemSP.WriteTimeout = C_WriteTimeout_MS;  // ## min 500 на отдачу команды -- измеряет сам комп...
				m_ModemSP.ReadTimeout = 1150;

				//
				m_ModemSP.BaudRate = this.m_mySettings.ModemConnInfo.BaudRate;
				m_ModemSP.Parity = this.m_mySettings.ModemConnInfo.Parity;
				m_ModemSP.StopBits = this.m_mySettings.ModemConnInfo.StopBits;
				m_ModemSP.DtrEnable = false;  // пока toggled only - не сбрасывать еще не обработано... и нельзя инициализацию
				m_ModemSP.Handshake = this.m_mySettings.ModemConnInfo.Handshake;

				if (m_mySettings.ModemConnInfo.Handshake == Handshake.None)
				{
					m_ModemSP.RtsEnable = false;
				}

				// ну и открывается поток...
				m_ModemSP.Open();
				// синхронизируем ответ и установим режим работы АД - если модема нет... таймаут будет по WriteTimeout
				errorStr = this.CheckModemAndCallRemote(watcher);
				// если всё хорошо -- меняем состояние канала связи полностью - это уже готовый канал... а если нет -- добавляем отдельно инфо
				if (string.IsNullOrEmpty(errorStr))
				{
					m_ConnectionState = DataIO.ConnectionStateEnum.Connected;
				}
				else
				{
					m_ConnectionState = DataIO.ConnectionStateEnum.IOError;
				}
			}
			catch (Exception e)
			{
				errorStr = e.Message;
				m_ConnectionState = DataIO.ConnectionStateEnum.Undefined;
			}
			return errorStr;
		}

		/// <summary>
		/// Hangs up before closing the port, because a port closed while the modem is off-hook can
		/// leave the line connected. The port object is dropped in every case.
		/// </summary>
		public override string CloseChannelAndDispose(Stopwatch watcher)
		{
			// Закрытие АД и закрытие объекта....порта

			// должна быть выключена проверка входящих соединений для этого порта...
			string errorStr = null;

			if (m_ModemSP != null)
			{
				try
				{
					if (m_ModemSP.IsOpen)
					{
						errorStr = this.CloseModemIOSession(watcher);
						m_ModemSP.Close();

						m_ConnectionState = DataIO.ConnectionStateEnum.NotConnected;
					}
				}
				catch (Exception e)
				{
					errorStr = e.Message;
				}
				try
				{
					m_ModemSP.Dispose();
				}
				catch (Exception e)
				{
					if (errorStr == null)
					{
						errorStr = e.Message;
					}
					else
					{
						errorStr += ";";
						errorStr += e.Message;
					}
				}
			}
			else if (m_mySettings == null)
			{
				errorStr = "Канал не инициализировался";

				if (m_RemoteEndPoint != null)
				{
					errorStr = "Канал " + m_RemoteEndPoint + " уже закрыт";
				}
			}

			m_ModemSP = null;
			return errorStr;
		}

		public override void ClearRxBuffer()
		{
			// Состояние канала тоже обрабатывается. Передача будет прервана... просто это нормальный нумерованный отказ... только это будет катастрофа для приёма... 
			if (m_ModemSP != null)
			{
				// Discards only while Connected, so during the call wait the RING and CLIP text
				// are not thrown away.
				if (m_ConnectionState == DataIO.ConnectionStateEnum.Connected)
				{
					try
					{
						m_ModemSP.DiscardInBuffer();
					}
					catch
					{
						m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
					}
				}
			}
		}

		public override int Send(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToWrite, int additionalWriteTimeoutMS, out string errorStr)
		{
			errorStr = null;

			// channelReady..... здесь тоже проверяем................
			if (m_ModemInDataMode)
			{
				// Gives a pending NO CARRIER the chance to drop data mode before the next check
				// refuses the send.
				Check_ChannelIsReady(watcher);
			}

			if (!m_ModemInDataMode)
			{
				errorStr = "Модем в режиме команд";
				return 0;
			}

			int BufSpace;

			int CompleteBytes = 0;
			int lenToWrite;
			int waitedMS = 0;  // сколько уже ждали освобождения буфера

			try
			{
				// таймаут записи рассчитывается по скорости порта (11 бит на байт с запасом 5%), но не меньше 5 секунд
				float writeTimeoutMS = bytesToWrite * 1.05f * 1000f / (m_ModemSP.BaudRate / 11f);
				if (writeTimeoutMS < 5000f)
				{
					writeTimeoutMS = 5000f;
				}
				m_ModemSP.WriteTimeout = additionalWriteTimeoutMS + (int)writeTimeoutMS;

				do
				{
					// проверяем буфер для передачи
					BufSpace = m_ModemSP.WriteBufferSize - m_ModemSP.BytesToWrite;

					// Если в буфере есть место
					if (BufSpace > 0)
					{
						waitedMS = 0;
						lenToWrite = (bytesToWrite - CompleteBytes) > BufSpace ? BufSpace : (bytesToWrite - CompleteBytes);

						m_ModemSP.Write(dataBuf, offset + CompleteBytes, lenToWrite);

						CompleteBytes += lenToWrite;
					}
					else
					{
						if (waitedMS > (C_WriteTimeout_MS + additionalWriteTimeoutMS))
						{
							break;
						}
						System.Threading.Thread.Sleep(100);
						waitedMS += 100;
					}
				}
				while ((CompleteBytes < bytesToWrite) && (WorkingFlags.DoWork_OperationIO));

				// Если не всё передано
				if (CompleteBytes < bytesToWrite)
				{
					if (WorkingFlags.DoWork_OperationIO)
					{
						errorStr = "Превышен таймаут ожидания записи из-за переполнения буфера";
					}
					else
					{
						errorStr = "Компонент завершает работу";
						CompleteBytes = -1;  // признак прерывания работы с каналом
					}
				}
			}
			catch (Exception e)
			{
				if (!(e is TimeoutException))
				{
					errorStr = e.Message;
					// смена работы
					m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
				}
			}
			return CompleteBytes;
		}

		/// <summary>
		/// Returns the bytes already waiting, after polling up to waitAnswerTimeoutMS. Zero means
		/// timeout or stop. useOnlyThisTime is not used here.
		/// </summary>
		public override int WaitAnswer(Stopwatch watcher, bool useOnlyThisTime, int waitAnswerTimeoutMS, out string errorStr)
		{
			// BytesToRead = Функция ожидания сигнализирует приход байта в канал...
			errorStr = null;
			int haveBytes = 0;

			try
			{
				long deadlineTS = watcher.ElapsedMilliseconds + waitAnswerTimeoutMS;

				while ((m_ModemSP.BytesToRead == 0) && (deadlineTS > watcher.ElapsedMilliseconds) && WorkingFlags.DoWork_OperationIO)
				{
					System.Threading.Thread.Sleep(C_TransactionDelayMax_MS);
				}

				haveBytes = m_ModemSP.BytesToRead;
			}
			catch (Exception e)
			{
				errorStr = e.Message;
				m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
			}
			return haveBytes;
		}

		public override int ReceiveNext(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr)
		{
			errorStr = null;
			if (!m_ModemInDataMode)
			{
				errorStr = "Модем в режиме команд";
				return 0;
			}

			int TotalBytes = 0;

			try
			{
				// Таймаут для считывания первого байта будет таким:
				m_ModemSP.ReadTimeout = 2500;

				int bytesWasRead;  // только что прочитано

				// доступно байтов прямо сейчас
				int bytesAvailable = m_ModemSP.BytesToRead;

				do
				{
					int todoRead = bytesToRead - TotalBytes;  // сколько требуется вставить байтов в буфер
					int lenToRead = bytesAvailable < todoRead ? bytesAvailable : todoRead;

					bytesWasRead = m_ModemSP.Read(dataBuf, offset + TotalBytes, lenToRead);

					TotalBytes += bytesWasRead;
					bytesAvailable = m_ModemSP.BytesToRead;

					// если мы получили 0 байтов, задержка после каждого параметра
					if ((TotalBytes < bytesToRead) && (bytesAvailable == 0))
					{
						// здесь есть надзор за WorkingFlags_OperationIO
						bytesAvailable = this.WaitAnswer(watcher, true, C_ReadCharToCharTimeout_MS, out errorStr);
					}
					// ну и по тайм-аутам - всё равно... -осталось...
				}
				while ((WorkingFlags.DoWork_OperationIO) && (bytesAvailable > 0) && (TotalBytes < bytesToRead));

				if (TotalBytes > 0)
				{
					// The check starts at index 0 and runs to offset + TotalBytes, so with a
					// nonzero offset it also covers bytes that were already in the buffer before
					// this read.
					if (ATCommand_Generic.CheckContains_NOCARRIER(dataBuf, 0, offset + TotalBytes))
					{
						errorStr = "Канал связи разорван (NO CARRIER)";
						m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
						m_ModemInDataMode = false;
					}
				}
			}
			catch (Exception e)
			{
				errorStr = e.Message;
				m_ConnectionState = DataIO.ConnectionStateEnum.Broken;
			}
			return TotalBytes;
		}

		/// <summary>
		/// Reports the settings summary, not the caller number that the call wait stores in
		/// m_RemoteEndPoint.
		/// </summary>
		public override String RemoteEndPoint
		{
			get
			{
				if (m_mySettings != null)
				{
					return m_mySettings.ShortInfo;
				}
				return null;
			}
		}
	}
}
