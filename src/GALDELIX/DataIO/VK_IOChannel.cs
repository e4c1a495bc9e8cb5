using System.IO.Ports; //для работы с COM-портами
using System.Net.Sockets; //для работы с IP/UDP портами
using System.Net; //для работы с IP/UDP портами
using System.Diagnostics;

namespace GALDELIX.DataIO
{
	using IOChannels;

	/// <summary>
	/// Абстрактный класс IO
	/// </summary>
	internal abstract class VK_IOchannel
	{
		public readonly ISupportWorkingFlags WorkingFlags;

		protected ConnectionStateEnum m_ConnectionState;

		//прототип настроек канала связи
		public readonly LinkChannelSettingsA ChannelSettingsRef;

		//тип текущего канала связи
		public readonly IOChannelType ChannelType;

		//максимальное и минимальное времянки канала связи - определяются типом адаптера и местными условиями
		public readonly int MaxDataTransferDelay_MS;

		public readonly int MinDataTransferDelay_MS;

		//можно возстановить канал автоматически
		public readonly bool CanTryReconnect;

		protected string m_RemoteEndPoint;
		protected string m_LocalEndPoint;
		protected bool m_IsOutConnection = true;

		protected VK_IOchannel(ISupportWorkingFlags _WorkingFlags, LinkChannelSettingsA channelSettings, int _MaxDataTransferDelay_MS, int _MinDataTransferDelay_MS)
		{
			this.WorkingFlags = _WorkingFlags;
			this.ChannelSettingsRef = channelSettings;
			this.ChannelType = channelSettings.ChannelType;
			this.CanTryReconnect = channelSettings.CanRestore;
			this.m_IsOutConnection = channelSettings.IsOut;

			this.MaxDataTransferDelay_MS = _MaxDataTransferDelay_MS;
			this.MinDataTransferDelay_MS = _MinDataTransferDelay_MS;
		}

		#region Методы канала связи

		/// <summary>
		/// Контролируемо подождать подключение
		/// </summary>
		/// <returns></returns>
		public abstract string WaitConnection(Stopwatch watcher);

		/// <summary>
		/// Создать и настроить канал связи
		/// </summary>
		/// <returns>Null or ErrorMessage</returns>
		public abstract string Open(Stopwatch watcher);

		/// <summary>
		/// Проверка работоспособности этого канала штатными методами .Net
		/// В случае исключений его надо пересоздать
		/// </summary>
		/// <returns>Null or ErrorMessage</returns>
		public abstract string Check_ChannelIsReady(Stopwatch watcher);

		/// <summary>
		/// Пытаемся закрыть канал связи и освободить все ресурсы - упорно пытаемся сделать это
		/// </summary>
		/// <param name="watcher"></param>
		/// <returns></returns>
		public abstract string CloseChannelAndDispose(Stopwatch watcher);

		/// <summary>
		/// Очистка входного буфера канала связи
		/// </summary>
		public abstract void ClearRxBuffer();

		/// <summary>
		/// передать массив данных
		/// </summary>
		/// <param name="dataBuf">ссылка на массив - источник посылаемых данных</param>
		/// <param name="offset"></param>
		/// <param name="bytesToWrite"></param>
		/// <returns> отправленное кол-во байт </returns>
		public abstract int Send(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToWrite, int additionalTimeoutMS, out string errorStr);

		/// <summary>
		/// передать массив данных
		/// </summary>
		/// <param name="dataBuf">ссылка на массив - источник посылаемых данных</param>
		/// <param name="offset"></param>
		/// <param name="bytesToWrite"></param>
		/// <returns> отправленное кол-во байт </returns>
		public int Send(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToWrite, out string errorStr)
		{
			// No extra timeout.
			return this.Send(watcher, dataBuf, offset, bytesToWrite, 0, out errorStr);
		}



		/// <summary>
		/// Ожидание ответа
		/// </summary>
		/// <param name="useOnlyThisTime">можно ли использовать только это измерение времени, иначе можно использовать среднее, если оно уже есть</param>
		/// <param name="waitAnswerTimeoutMS"></param>
		/// <returns></returns>
		public abstract int WaitAnswer(Stopwatch watcher, bool useOnlyThisTime, int waitAnswerTimeoutMS, out string errorStr);

		/// <summary>
		/// Прием ответа - в режиме диагностики время ожидания заканчивается при приеме первого фрейма или окончательном таймауте
		/// </summary>
		/// <param name="dataBuf"></param>
		/// <param name="offset"></param>
		/// <param name="bytesToRead"></param>
		/// <returns></returns>
		public abstract int ReceiveNext(Stopwatch watcher, byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr);
		#endregion

		public bool IsOutConnection { get { return this.m_IsOutConnection; } }

		public virtual string RemoteEndPoint { get { return this.m_RemoteEndPoint; } }
		public string LocalEndPoint { get { return this.m_LocalEndPoint; } }

		public ConnectionStateEnum ConnectionState { get { return this.m_ConnectionState; } }
		public bool IsConnected { get { return this.m_ConnectionState == ConnectionStateEnum.Connected; } }

		#region IOChannelCreation
		/// <summary>
		/// Фабричный метод по созданию класса канала IO в соответствии с настройками
		/// </summary>
		/// <param name="_WorkingFlags">Ссылка на контроллер рабочих флагов</param>
		/// <param name="mySettings">Настроки канала связи</param>
		/// <returns></returns>
		public static VK_IOchannel CreateIOChannelBySettings(ISupportWorkingFlags _WorkingFlags, LinkChannelSettingsA mySettings)
		{
			// Returns null for a settings type that has no matching channel class.
			VK_IOchannel res = null;
			if (mySettings is LinkChannelSettings_SerialPort)
				res = new DirectSerialPort_IOChannel(_WorkingFlags, (LinkChannelSettings_SerialPort)mySettings);
			if (mySettings is LinkChannelSettings_INET_TCP)
				res = new TCP_IOChannel(_WorkingFlags, (LinkChannelSettings_INET_TCP)mySettings);
			if (mySettings is LinkChannelSettings_GSMModem)
				res = new IOChannel_ATModem_Small(_WorkingFlags, (LinkChannelSettings_GSMModem)mySettings);
			return res;
		}

		public event IOChannelStateChangedDLG IOChannelStateChanged;
		protected void OnIOChannelStateChanged(IOChannelStateChangedEventArgs args)
		{
			if (IOChannelStateChanged != null)
				IOChannelStateChanged(this, args);
		}

		#endregion

		#region IOChannel Restore
		/// <summary>
		/// Попытка восстановления канала связи
		/// </summary>
		/// <returns>Null OR Error message</returns>
		public virtual string TryRestoreIOChannel(Stopwatch watcher, int delayBeforeConnect_MS)
		{
			string resStr = null;

			//надо закрыть канал, если он есть
			this.CloseChannelAndDispose(watcher);

			if (this.ChannelSettingsRef == null)
			{
				resStr = "Не задан канал связи";
			}
			else
			{
				string connOpenRes = null;

				this.m_ConnectionState = ConnectionStateEnum.ReConnecting;
				// Delays under 10 ms are skipped.
				if (delayBeforeConnect_MS >= 10)
					this.MakeSleep_FineWSHT_ms(delayBeforeConnect_MS);

				// Opening is skipped while global work is disabled, and a message is returned
				// instead.
				if (this.WorkingFlags.DoWork_Global)
					connOpenRes = Open(watcher);
				else
					connOpenRes = "Работа канала запрещена";

				if (!string.IsNullOrEmpty(connOpenRes))
				{
					if (resStr == null)
						resStr = connOpenRes;
					else
						resStr = resStr + ";" + connOpenRes;
				}
			}
			return resStr;
		}

		protected bool MakeSleep_FineWSHT_ms(int time_ms)
		{
			// Sleeps in slices of 200 ms so that clearing DoWork_OperationIO stops the wait within
			// one slice.
			int oneSleepMax = 200;

			int sleepsCnt = time_ms / oneSleepMax;
			int sleepsTail = time_ms % oneSleepMax;

			while (sleepsCnt-- > 0 && this.WorkingFlags.DoWork_OperationIO)
				System.Threading.Thread.Sleep(oneSleepMax);

			//остаточный сон
			if (this.WorkingFlags.DoWork_OperationIO && sleepsTail != 0)
				System.Threading.Thread.Sleep(sleepsTail + (sleepsTail % 10 == 0 ? 0 : 10));

			// Returns false if the wait was cut short.
			return this.WorkingFlags.DoWork_OperationIO;
		}

		#endregion
	}
}
