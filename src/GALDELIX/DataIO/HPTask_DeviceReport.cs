using System;

namespace GALDELIX.DataIO {
	//Задача - чтение информации об устройстве
	internal abstract class HPTask_DeviceReport:HighPriorityTask {
		
		//идентификатор сервера
		//structure of this array:ServerIdValues [rCnt,2] . rCnt -count of properties,[x,0] - name of property, [x,1] - value of prop
		public string [,] ServerIdValues;
		
		
		/// <summary>
		/// Null until a derived task detects a parameter map version.
		/// </summary>
		protected string m_ParamsMapVersionDetected =null;
		
		public HPTask_DeviceReport (SlaveDevice_v3 src,TransactionBeginEventDLG trBeginCallback,TransactionDoneEventDLG trDoneCallback,object tag):base (src,tag,trBeginCallback ,trDoneCallback ){
		}

		/// <summary>
		/// Null when the device has not reported its clock.
		/// </summary>
		protected System.Nullable <DateTime> m_DateTimeByDevice =null;
		/// <summary>
		/// Дата/время установленное в устройстве
		/// </summary>
		public System.Nullable <DateTime> DateTimeByDevice { get{return m_DateTimeByDevice ;} }

		/// <summary>
		/// Tells whether DateTimeByDevice should be read as UTC rather than local time.
		/// </summary>
		public bool DeviceClockSetToUTC;
		
		/// <summary>
		/// Название Устройства
		/// </summary>
		public abstract String DeviceName { get; }
		
		/// <summary>
		/// Серийный номер Устройства			
		/// </summary>
		public abstract String DeviceSerialNum {get;}
		
		/// <summary>
		/// Версия встроенного ПО Устройства, в котором производятся функции счета, обработки и хранения результатов измерений, принимается из контроллера			
		/// </summary>
		public abstract String DeviceMtrFWVer {get;}
		
		/// <summary>
		/// Версия встроенного ПО Устройства, в котором не производятся функции счета, обработки и хранения результатов измерений
		/// </summary>
		public abstract String DeviceNonMtrFWVer{get ;}

		/// <summary>
		/// Zero unless a derived task overrides it.
		/// </summary>
		public virtual uint DeviceInternalNum { get{return 0 ;} }
		
		/// <summary>
		/// Falls back to DeviceName unless a derived task supplies a separate OEM name.
		/// </summary>
		public virtual string DeviceName_OEM { get {return this.DeviceName ;}}
		public virtual string ParamsMapVersionDetected { get { return m_ParamsMapVersionDetected ; } }
	}
}
