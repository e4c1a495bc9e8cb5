/*
 * Reads report data from a connected slave device and shows it as tables on tab pages, which can
 * then be printed or saved. Assigning SlaveDeviceRef works out which report groups the device's
 * archives allow and fills the report combo box. The refresh button starts an identification task;
 * its result then starts the stage-1 archive-info task. The Start button builds the stage-2 task
 * lists and starts only their first task. Each later task is started from
 * m_HisRecord_TransactionDone_AutoInvoke, which also writes every result into the grids and makes
 * totals at the end. The mv_WorkEnabled and mv_InvokeEnabled flags, together with the task lists
 * in fields, are the state shared by all these steps.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using VK_UTSW_Ver8;
using GALDELIX.DataIO;
using Databases;
using MessagingToolkit.QRCode.Codec;
using Globalization = System.Globalization;

namespace GALDELIX.Forms
{
	/// <summary>
	/// Контрол для вывода отчётов
	/// </summary>
	class UserControl_Reports : UserControl, IPrintableForm
	{
		#region МОИ ТИПЫ
		/// <summary>
		/// Структура свойств компонента UserControl
		/// </summary>
		[Serializable]
		internal class UserControlSettingsContainer
		{
			/// <summary>
			/// Имя последнего выбранного типа отчёта
			/// </summary>
			public string LastReportName;
			/// <summary>
			/// Имя последнего выбранного канала
			/// </summary>
			public string LastChannelName;
			/// <summary>
			/// Последний выбранный интервал запрашиваемых записей.
			/// </summary>
			public int RecordsCount = 1;
			/// <summary>
			/// Режим выбора интервала запрашиваемых записей. <see langword="false"/> - "с-по", <see langword="true"/> - "от"
			/// </summary>
			public bool IsNextRowMode;
			/// <summary>
			/// Начальная дата для запроса архивной информации
			/// </summary>
			public DateTime DateTime_First = DateTime.MinValue;
			/// <summary>
			/// Конечная дата для запроса архивной информации
			/// </summary>
			public DateTime DateTime_Last = DateTime.MinValue;
			/// <summary>
			/// Имя последнего устройства, на котором выполняли печать отчёта
			/// </summary>
			public string LastPrinterName;
		}
		/// <summary>
		/// Возможные типы отчётов
		/// </summary>
		enum MyReportsEnum
		{
			/// <summary>
			/// Сводный отчёт за сутки
			/// </summary>
			[Description("Отчёт за сутки")]
			SummaryOfDay = 0,
			/// <summary>
			/// Сводный отчёт за месяц
			/// </summary>
			[Description("Отчёт за месяц")]
			SummaryOfMonth = 1,
			/// <summary>
			/// Почасовые данные
			/// </summary>
			[Description("Данные почасовые")]
			HoursData = 2,
			/// <summary>
			/// Посуточные данные
			/// </summary>
			[Description("Данные посуточные")]
			DaysData = 3,
			/// <summary>
			/// Отчёта о настройках
			/// </summary>
			[Description("Настройки")]
			Settings = 4
		}
		/// <summary>
		/// Варианты отчётов
		/// </summary>
		[FlagsAttribute]
		enum VariantsOfRecordsEnum
		{ 
			/// <summary>
			/// Empty set: no record kind is available. SlaveDeviceRef starts the month and day
			/// group masks from this value and ORs bits into them.
			/// </summary>
			NotSet = 0,
			/// <summary>
			/// Архивные записи о данных измерений
			/// </summary>
			[Description("Архив данных")]
			Archive_Data = 0x01,
			/// <summary>
			/// Архивные записи о данных измерений по обратному потоку среды
			/// </summary>
			[Description("Архив данных (обр.)")]
			Archive_Data_Rev = 0x02,
			/// <summary>
			/// Состояние настроек устройства
			/// </summary>
			[Description("Настройки")]
			Settings = 0x04,
			/// <summary>
			/// Состояние газа
			/// </summary>
			[Description("Состав газа")]
			GasMix = 0x08,
			/// <summary>
			/// Записи о событиях
			/// </summary>
			[Description("Журнал событий")]
			JournalOfEvents = 0x10,
			/// <summary>
			/// Записи об изменениях настроек устройств
			/// </summary>
			[Description("Журнал изменений")]
			JournalOfChanges = 0x20,
			/// <summary>
			/// Combined mask of the archive and journal bits. S_ReportGroups gives it to the
			/// HoursData and DaysData entries.
			/// </summary>
			ArchAndJournals = Archive_Data | Archive_Data_Rev | JournalOfEvents | JournalOfChanges,
			/// <summary>
			/// Every single bit above. S_ReportGroups gives it to both summary reports.
			/// </summary>
			All = ArchAndJournals | Settings | GasMix,
		}
		/// <summary>
		/// Режим готовности частей формы
		/// </summary>
		enum FormStageVariant
		{
			/// <summary>
			/// Ожидание считывания заводского номера
			/// </summary>
			RequestDevID = 0,
			/// <summary>
			/// Готовность формы к считыванию
			/// </summary>
			MakeReport = 1,
		}
		#endregion

		#region OWN DATA
		/// <summary>
		/// Persisted selections. The object is created on first show or by UpdateMySettings,
		/// replaced by SetUserControlSettings, and read by ApplyMySettings and the printer-name
		/// property. While it is null, the printer name reads as null and writes to it are dropped.
		/// </summary>
		[NonSerialized]
		UserControlSettingsContainer m_MySettings = null;

		/// <summary>
		/// Последний созданный список состояний контролов, формируемый перед блокировкой <see cref="EnableDisableControls"/>
		/// </summary>
		[NonSerialized]
		SortedList<long, bool> m_PrevControlEnabledState = new SortedList<long, bool>();
		/// <summary>
		/// Информация о поддержке реверса для текущего канала моста
		/// </summary>
		bool? m_ReverseFlowEnabled = false;
		/// <summary>
		/// Устройство, для которого часть формы работает
		/// </summary>
		GALDELIX.DataIO.SlaveDevice_v3 m_SlaveDeviceRef = null;
		/// <summary>
		/// Отработанное ранее устройство
		/// </summary>
		GALDELIX.DataIO.SlaveDevice_v3 m_SlaveDeviceRef_prev = null;
		/// <summary>
		/// Доступные для устройства группы отчётов
		/// </summary>
		List<KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>> m_MyDeviceReportGroups = null;
		/// <summary>
		/// Ссылка на устройство с возможностью считывания базовых архивов
		/// </summary>
		IHasArchivesAndReports_v3 m_IReadArchives = null;
		/// <summary>
		/// Ссылка на устройство с возможностью измерения состава газа
		/// </summary>
		IHasGasMix_v2 m_IGasMix = null;
		/// <summary>
		/// Доступные поддерживаемые устройством архивы почасовых данных
		/// </summary>
		ArchiveTypeEnum[] m_AvailableArchives_Data = null;
		/// <summary>
		/// Доступные поддерживаемые устройством архивы событий
		/// </summary>
		EventTypeEnum[] m_AvailableArchives_Events = null;
		/// <summary>
		/// Выбранный пользователем тип отчётов
		/// </summary>
		MyReportsEnum m_SelectedReport = MyReportsEnum.Settings;
		/// <summary>
		/// Выбранный пользователем тип архива данных
		/// </summary>
		ArchiveTypeEnum m_selectedArchType = ArchiveTypeEnum.NotSet;
		/// <summary>
		/// Выбранный пользователем тип архива событий
		/// </summary>
		EventTypeEnum m_selectedEventArchType = EventTypeEnum.NotSet;
		/// <summary>
		/// Выбранный пользователем тип архива изменений настроек
		/// </summary>
		public EventTypeEnum m_selectedChangesArchType = EventTypeEnum.NotSet;


		/// <summary>
		/// Имеется ли возможность считывания почасовых данных
		/// </summary>
		bool m_HoursDataAvailable = false;
		/// <summary>
		/// Имеется ли возможность считывания суточных данных
		/// </summary>
		bool m_DaysDataAvailable = false;
		/// <summary>
		/// Имеется ли возможность считывания состава газа
		/// </summary>
		bool m_GasMixAvailable = false;
		/// <summary>
		/// Имеется ли возможность считывания что-либо из настроек
		/// </summary>
		bool m_SettingsAvailable = false;
		/// <summary>
		/// Availability flags that SlaveDeviceRef derives from the device's event archive list:
		/// combined settings-and-alarm journals by day or by month, and separate alarm and change
		/// journals addressed by date/time. comboBox_AvailableReports_SelectedIndexChanged turns
		/// them into the selected event and change archive types.
		/// </summary>
		bool m_EventsAndDataChangesAvailable_ByDay = false;
		bool m_EventsAndDataChangesAvailable_ByMonth = false;
		bool m_EventsAvailable_ByDateTime = false;
		bool m_ChangesAvailable_ByDateTime = false;
		/// <summary>
		/// Информация о канале, выбранном в комбо-боксе <see cref="comboBox_Channel"/>
		/// </summary>
		KeyValuePair<UInt32, string>[] m_ChannelsInfo = null;
		/// <summary>
		/// Начальная дата формирования отчёта
		/// </summary>
		DateTime m_beginDT = new DateTime(0);
		/// <summary>
		/// Конечная дата формирования отчёта
		/// </summary>
		DateTime m_endDT = new DateTime(0);
		/// <summary>
		/// Transaction ticks of the first begun task and the last finished task of a report run.
		/// button_Start_Click resets both. Their difference divided by 1000 gives the seconds
		/// printed in the report header.
		/// </summary>
		Int64 m_FirstTaskTick = 0;
		Int64 m_LastTaskTick = 0;
		/// <summary>
		/// Начало запрашиваемого интервала времени
		/// </summary>
		DateTime m_DateTimeInterval_Begin;
		/// <summary>
		/// Конец запрашиваемого интервала времени
		/// </summary>
		DateTime m_DateTimeInterval_End;

		/// <summary>
		/// <see langword="true"/> - активная работа контрола разрешена
		/// </summary>
		volatile bool mv_InvokeEnabled;
		/// <summary>
		/// <see langword="true"/> - контрол в режиме выполнения работ
		/// </summary>
		volatile bool mv_WorkEnabled;
		/// <summary>
		/// <see langword="true"/> - разрешена работа с каналом моста
		/// </summary>
		bool m_LinkChannelAvailable = false;
		/// <summary>
		/// Разница в часах, устанавливаемая с учётом доступности часов
		/// </summary>
		TimeSpan? m_ClocksDelta = null;
		/// <summary>
		/// Работающая сейчас задача, инициированная из формы
		/// </summary>
		HighPriorityTask m_ActiveTaskRef = null;
		#region ИНФОРМАЦИЯ ДЛЯ ЭТАПАВ ВЫПОЛНЕНИЯ ЗАДАНИЯ
		/// <summary>
		/// Identification task obtained from the device. button_UpdateDevInfo_Click starts it, and
		/// _LoadDeviceReportTask keeps a successful result in groupBox2.Tag for printing.
		/// </summary>
		HPTask_DeviceReport m_TaskOfDeviceReport = null;
		/// <summary>
		/// Информация о доступных архивах
		/// </summary>
		HPTask_ReadDataArchiveInfo_UniReport_v3 m_TaskOfRead_DataArchiveInfo = null;
		/// <summary>
		/// Stage-1 tasks that run after identification; the shown code adds only
		/// m_TaskOfRead_DataArchiveInfo. The done callback sends a task to _Load_TaskOfStage_1 when
		/// it belongs to this list.
		/// </summary>
		List<HighPriorityTask> m_TasksOfStage_1 = null;
		// Архивы данных
		IList<HighPriorityTask> m_TaskList_ReadArchive_Data = null;
		// Архивы событий
		IList<HighPriorityTask> m_TaskList_ReadArchive_Events = null;
		// Состав газа
		IList<HighPriorityTask> m_TaskList_ReadSettings_GasMix = null;
		// Основные настройки
		IList<HighPriorityTask> m_TaskList_ReadSettings_Settings = null;
		// Метрологические настройки
		IList<HighPriorityTask> m_TaskList_ReadSettings_MetroSettings = null;
		/// <summary>
		/// Non-empty stage-2 lists in reading order: archive data, events, gas mix, settings,
		/// metrological settings. The done callback finds a finished task here by list and index to
		/// pick the next one.
		/// </summary>
		List<IList<HighPriorityTask>> m_TasksListsOfStage_2 = null;
		/// <summary>
		/// Task count taken when the lists were built. Zero makes MakeListsOfTasks refuse to start
		/// and keeps the print button disabled at the end of a run.
		/// </summary>
		Int32 m_AllTasksCnt_Stage2 = 0;
		#endregion
		/// <summary>
		/// Таблица для архива данных
		/// </summary>
		DataGridView m_TableArchiveData = null;
		/// <summary>
		/// Таблица для архива данных ввыбранного канала реверса
		/// </summary>
		DataGridView m_TableArchiveData_Rev = null;
		/// <summary>
		/// Таблица для архива событий
		/// </summary>
		DataGridView m_TableArchiveEvents = null;
		/// <summary>
		/// Table for the settings-change journal, filled from event records flagged as settings
		/// changes.
		/// </summary>
		DataGridView m_TableArchiveChanges = null;
		/// <summary>
		/// Таблица со всеми адало-цифровыми настройками
		/// </summary>
		DataGridView m_TableSettingsCommon = null;
		/// <summary>
		/// Таблица для состава смеси
		/// </summary>
		DataGridView m_TableSettingsGasMix = null;
		/// <summary>
		/// Таблица с метрологическими настройками
		/// </summary>
		DataGridView m_TableSettingsMetrologic = null;


		/// <summary>
		/// Cell text written when a read record has no value map. _MakeTotal_ArchiveData skips
		/// cells holding it.
		/// </summary>
		const String C_NOVALUE_STR = "---";
		/// <summary>
		/// These column name and header constants are shared by the gas-mix table, the common
		/// settings table and the change journal header.
		/// </summary>
		const String C_COLUMN_GASMIX_Number = "Column_ParamNum";
		const String C_COLUMN_GASMIX_Parameter = "Параметр";
		const String C_COLUMN_GASMIX_Value = "Значение";
		const String C_COLUMN_GASMIX_MeasUnit = "Ед.изм.";

		/// <summary>
		/// Fixed order of the seven tab pages. CreateTables gives each page a new grid and stores
		/// the grid in the page's Tag.
		/// </summary>
		TabPage[] m_PagesForTabControl = null;
		/// <summary>
		/// Count of archive columns that had at least one empty cell, summed over every table
		/// totalled in the current run; only button_Start_Click resets it. A non-zero value keeps
		/// the total row hidden and puts a warning icon on the archive checkbox.
		/// </summary>
		int cntOfEmptyRows = 0;


		/// <summary>
		/// Host form seen through IRootFormObject, set on Load. While it is null, saving a table to
		/// file is unavailable and VisibleChanged never restarts identification on its own.
		/// </summary>
		[NonSerialized]
		IRootFormObject m_MainForm_Features = null;
		#endregion

		#region IPrintableForm implementation
		/// <summary>
		/// When true, each tab's section goes on its own page with its own header and signature
		/// lines. When false, only the first section gets the header and only the last one gets
		/// signatures.
		/// </summary>
		bool m_PrnNewDataAtNewPage = false;
		/// <summary>
		/// Page margins in millimetres, subtracted from the physical page to get the printable
		/// area.
		/// </summary>
		float PrnAreaLeft_mm = 20F;
		float PrnAreaRight_mm = 20F;
		float PrnAreaTop_mm = 20F;
		float PrnAreaBotton_mm = 20F;
		/// <summary>
		/// Формирование списка задач печати
		/// </summary>
		/// <param name="_pageBounds_mm">Размер физической страницы в миллиметрах</param>
		/// <param name="printableArea_mm">Печатаемая область страницы</param>
		/// <returns></returns>
		IList<APrintableTask_R1> IPrintableForm.GetPrintingTasks_R1(RectangleF _pageBounds_mm, out RectangleF printableArea_mm)
		{
			// Параметры отображения задачи печати
			Font prnFont = this.Font;
			// Times New Roman is preferred. If creating it throws, the control's own font family
			// is kept for all three print fonts.
			try { prnFont = new Font("Times New Roman", 10F); }
			catch { }
			// Vertical gap in millimetres above the two signature lines.
			float signsH = 10;
			String kind_AB = "Абонент ____________";
			String kind_SP = "Поставщик ____________";

			Font fontForPrn_title = new Font(prnFont.FontFamily, 10F);
			Font fontForPrn_data = new Font(prnFont.FontFamily, 8F);
			Font fontForPrn_settings = new Font(prnFont.FontFamily, 10F);

			// Итоговая область при печати
			printableArea_mm = RectangleF.FromLTRB(PrnAreaLeft_mm, PrnAreaTop_mm, _pageBounds_mm.Width - PrnAreaRight_mm, _pageBounds_mm.Height - PrnAreaBotton_mm);
			// The printable area computed above, e.g. a 210 × 297 mm page with 20 mm margins gives
			// a rectangle from (20, 20) to (190, 277), 170 mm wide.
			List<APrintableTask_R1> prnTasks = new List<APrintableTask_R1>();
			String devName = String.Empty;
			String mtrFWVer = null;
			String nonMtrFWVer = null;
			// The header text comes from what the screen shows now: the serial label, plus the
			// device name and firmware strings of the identification task that
			// _LoadDeviceReportTask kept in groupBox2.Tag. That Tag is null when the last
			// identification failed.
			String devSN = label_SerialNumber.Text;
			if (groupBox2.Tag is HPTask_DeviceReport)
			{
				HPTask_DeviceReport dp = (HPTask_DeviceReport)groupBox2.Tag;
				devName = dp.DeviceName_OEM;
				mtrFWVer = dp.DeviceMtrFWVer;
				nonMtrFWVer = dp.DeviceNonMtrFWVer;
			}
			String prnStr_1 = String.Format("Прибор: {0}; зав. номер {1}", devName, devSN);
			// Each optional part is appended only when the identification task supplied it.
			if (mtrFWVer != null) prnStr_1 += "; версия ПО " + mtrFWVer;
			if (nonMtrFWVer != null) prnStr_1 += "; модель " + nonMtrFWVer;
			prnStr_1 += "; разница хода часов " + label_ClockDelta.Text;

			String prnStr_0 = "Отчёт ";
			// The period wording follows which date pickers
			// comboBox_AvailableReports_SelectedIndexChanged left visible. One picker means a
			// single day or month, two mean a range, and with none visible the report is dated by
			// the start of the run.
			if (dateTimePickerFirst.Visible && !dateTimePickerLast.Visible)
				prnStr_0 += "за " + dateTimePickerFirst.Text.Trim();
			if (dateTimePickerFirst.Visible && dateTimePickerLast.Visible)
				prnStr_0 += "c " + dateTimePickerFirst.Text.Trim() + " по " + dateTimePickerLast.Text.Trim();
			if (!dateTimePickerFirst.Visible && !dateTimePickerLast.Visible)
				prnStr_0 += "на " + m_beginDT.ToLongDateString();
			// The generation time is added only after a run has finished, because m_endDT and
			// m_LastTaskTick are set when the last stage-2 task completes. Integer division drops
			// the fraction, e.g. ticks 1000 and 13345 print 12 s.
			if(m_beginDT < m_endDT && m_FirstTaskTick < m_LastTaskTick)
				prnStr_0 += String.Format(", сформирован: {0} за {1} сек", m_endDT.ToString("yyyy.MM.dd HH:mm:ss"), (m_LastTaskTick - m_FirstTaskTick) / 1000);

			// Организуем таблицы данных
			String[] tabSections = new String[tabControl1.TabPages.Count];
			// First pass: a section title for each tab page now shown, chosen by comparing the
			// page object. Archive titles also depend on the selected report and include the
			// contract hour label.
			for (int i = 0; i < tabControl1.TabPages.Count; i++)
			{
				if (tabControl1.TabPages[i] == tabPage_ArchiveChanges) tabSections[i] = "Изменения настроек";
				if (tabControl1.TabPages[i] == tabPage_ArchiveData)
				{
					String pageSect = "Сведения из архива данных";
					if (m_SelectedReport == MyReportsEnum.SummaryOfMonth)
						pageSect = "Посуточные данные за месяц. Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.SummaryOfDay)	
						pageSect = "Почасовые данные за сутки. Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.DaysData)
						pageSect = "Данные по суткам. Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.HoursData)
						pageSect = "Данные по часам. Расчётный час: " + label_ContractHour.Text;
					tabSections[i] = pageSect;
				}
				if (tabControl1.TabPages[i] == tabPage_ArchiveDataReverse)
				{
					String pageSect = "Сведения из архива данных";
					if (m_SelectedReport == MyReportsEnum.SummaryOfMonth)
						pageSect = "Посуточные данные за месяц. Обратное направление. Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.SummaryOfDay)	
						pageSect = "Почасовые данные за сутки. Обратное направление.  Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.DaysData)
						pageSect = "Данные по суткам. Обратное направление. Расчётный час: " + label_ContractHour.Text;
					if (m_SelectedReport == MyReportsEnum.HoursData)
						pageSect = "Данные по часам. Обратное направление. Расчётный час: " + label_ContractHour.Text;
					tabSections[i] = pageSect;
				}

				if (tabControl1.TabPages[i] == tabPage_ArchiveEvents) tabSections[i] = "Список событий";
				if (tabControl1.TabPages[i] == tabPage_Settings_Common) tabSections[i] = "Общие настройки";
				if (tabControl1.TabPages[i] == tabPage_Settings_GasMix) tabSections[i] = "Состав газа";
				if (tabControl1.TabPages[i] == tabPage_Settings_Metrologic) tabSections[i] = "Метрологические настройки";
			}

			// Начинаем заполнять список задач печати
			APrintableTask_R1 lastPrnTask = null;
			// Second pass builds the print tasks. Each task is created with the previous one as
			// its anchor, and its OffsetMode values place it against the printable area or against
			// that anchor, so the order of Add calls is the layout order.
			for (int i = 0; i < tabControl1.TabPages.Count; i++)
			{
				// Начинаем новую страницу
				if (lastPrnTask != null && m_PrnNewDataAtNewPage)
				{
					// In page-per-section mode a page break goes before every section except the
					// first.
					APrintableTask_R1 gotoNextPage = new PrintableTask_GotoNextPage(lastPrnTask);
					prnTasks.Add(gotoNextPage);
					lastPrnTask = gotoNextPage;
				}

				// The QR size and offset stay zero unless the QR image is actually printed, so
				// without it the abonent line and the section title start at the top of the
				// header.
				float qrImgSize_mm = 0F;
				float qrImgOffset_mm = 0F;
				// The header block is printed for the first section, and for every section in
				// page-per-section mode.
				if(m_PrnNewDataAtNewPage || i == 0)
				{
					PrintableTask_TextLine_R1 str_0 = new PrintableTask_TextLine_R1(fontForPrn_title, prnStr_0, 0, 0, float.NaN, float.NaN, lastPrnTask);
					str_0.OffsetMode_H = ObjectOffsetMode.CenterPrnArea;
					prnTasks.Add(str_0);
					PrintableTask_Rectangle_R1 qrImgTask = null;
					// Abonent, addresses and the QR code are looked up only for devices of this
					// UFG type. Other devices get a header with empty fields and underline rules.
					GALDELIX.DataIO.SlaveDevices.UFG.Device_BP20_UFG_Ep ufg_bp20 = SlaveDeviceRef as GALDELIX.DataIO.SlaveDevices.UFG.Device_BP20_UFG_Ep;
					Databases.EntityDB_SettingsDB_SQLite.Devices connectedDeviceDB = null;
					String devAbonentName = String.Empty;
					String devAbonentAddr = String.Empty;
					String devObjAddr = String.Empty;
					if (ufg_bp20 != null)
					{
						// The device's row in the local SQLite database is matched by the serial
						// number on screen and the device type's short name. Its abonent and
						// object rows supply the names and addresses.
						connectedDeviceDB = Databases.MyContext.LocalDB_Context_SQLite.Table_Devices.DefaultIfEmpty(null).FirstOrDefault(x => x.DevVendorNumber == label_SerialNumber.Text && x.DevTypes.DevTypeName == ufg_bp20.DeviceShortName);
						if (connectedDeviceDB != null)
						{
							var devAbonent = Databases.MyContext.LocalDB_Context_SQLite.Table_Abonents.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == connectedDeviceDB.AbonentID);
							var devObj = Databases.MyContext.LocalDB_Context_SQLite.Table_Objects.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == connectedDeviceDB.ObjectID);
							devAbonentName = devAbonent.AbonentName;
							devAbonentAddr = devAbonent.GetAddress();
							devObjAddr = devObj.GetAddress();
							// The placeholder address text is cleared so the line gets an
							// underline for handwriting instead.
							if (devAbonentAddr == "Не указано") devAbonentAddr = string.Empty;
							if (devObjAddr == "Не указано") devObjAddr = string.Empty;
						}

						// The QR host name is read from the settings of the hosting FormMain, so
						// this path needs the control to sit on a FormMain.
						String qrHostName = ((this.FindForm() as FormMain).m_MySettings.HostName_QRCode);
						String qrDevSN = label_SerialNumber.Text;
						HPTask_DeviceReport devRepTask = groupBox2.Tag as HPTask_DeviceReport;
						// The QR code carries the internal number from the stored identification
						// task, or the serial number label when no task is stored.
						if (devRepTask != null) qrDevSN = devRepTask.DeviceInternalNum.ToString();
						int qrCodeSizeDots;
						// The URL is built from the configured host and the device number.
						// MakeOptimizedQRcode encodes it and returns the module count per side.
						Bitmap bitMapQrCode = MakeOptimizedQRcode(String.Format(@"http://{0}/Home/Index?VN={1}", qrHostName, qrDevSN), out qrCodeSizeDots);
						// The QR image is placed only in the first section's header, even in
						// page-per-section mode.
						if (i == 0 && bitMapQrCode != null)
						{
							// Bitmap pixels are converted to millimetres with the print scale. The
							// offset is five times the image size divided by the module count,
							// e.g. a 30 mm image of a 29-module code gives about 5.2 mm.
							qrImgSize_mm = bitMapQrCode.Width * APrintableTask_R1.C_ScaleGptToMmX;
							qrImgOffset_mm = 5.0F * qrImgSize_mm / qrCodeSizeDots;
							qrImgTask = new PrintableTask_Rectangle_R1(0F, qrImgOffset_mm, qrImgSize_mm, qrImgSize_mm, str_0, bitMapQrCode);
							qrImgTask.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
							prnTasks.Add(qrImgTask);
						}
					}
					PrintableTask_TextLine_R1 abonentName = null;
					// When the image exists, the abonent line starts to its right, shifted by the
					// image size plus the offset.
					abonentName = new PrintableTask_TextLine_R1(fontForPrn_title, "Абонент: " + devAbonentName, qrImgSize_mm + qrImgOffset_mm, qrImgOffset_mm, float.NaN, float.NaN, str_0);
					abonentName.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
					prnTasks.Add(abonentName);
					// An empty value gets a 0.3 mm rule under its line so it can be filled in by
					// hand. Both address lines get the same treatment below.
					if (string.IsNullOrWhiteSpace(devAbonentName))
					{
						var unitAbName = new PrintableTask_Line_R1(0, 0, float.NaN, 0F, abonentName);
						unitAbName.LineThickness_mm = 0.3F;
						prnTasks.Add(unitAbName);
					}
					PrintableTask_TextLine_R1 abonentAddr = new PrintableTask_TextLine_R1(fontForPrn_title, "Адрес абонента: " + devAbonentAddr, 0, 0, float.NaN, float.NaN, abonentName);
					abonentAddr.OffsetMode_H = ObjectOffsetMode.PrevObject_Near;
					prnTasks.Add(abonentAddr);
					if (string.IsNullOrWhiteSpace(devAbonentAddr))
					{
						var un = new PrintableTask_Line_R1(0, 0, float.NaN, 0F, abonentAddr);
						un.LineThickness_mm = 0.3F;
						prnTasks.Add(un);
					}
					PrintableTask_TextLine_R1 setupDevName = new PrintableTask_TextLine_R1(fontForPrn_title, prnStr_1, 0, 0, float.NaN, float.NaN, abonentAddr);
					setupDevName.OffsetMode_H = ObjectOffsetMode.PrevObject_Near;
					// Placed below the address line rather than beside it.
					setupDevName.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
					prnTasks.Add(setupDevName);
					PrintableTask_TextLine_R1 setupAddr = new PrintableTask_TextLine_R1(fontForPrn_title, "Адрес установки прибора: " + devObjAddr, 0, 0, float.NaN, float.NaN, setupDevName);
					setupAddr.OffsetMode_H = ObjectOffsetMode.PrevObject_Near;
					prnTasks.Add(setupAddr);
					if (string.IsNullOrWhiteSpace(devObjAddr))
					{
						var un = new PrintableTask_Line_R1(0, 0, float.NaN, 0F, setupAddr);
						un.LineThickness_mm = 0.3F;
						prnTasks.Add(un);
					}
					// The next section title anchors to the QR image when one was printed, since
					// the image may reach lower than the address lines.
					lastPrnTask = qrImgTask != null ? (APrintableTask_R1)qrImgTask : (APrintableTask_R1)setupAddr;
				}
				// In single-flow mode the title is pushed down by the QR offset plus 5 mm to clear
				// the header.
				PrintableTask_TextLine_R1 str_1 = new PrintableTask_TextLine_R1(fontForPrn_title, tabSections[i], 0, m_PrnNewDataAtNewPage ? 0F : qrImgOffset_mm + 5F, float.NaN, float.NaN, lastPrnTask);
				str_1.OffsetMode_H = ObjectOffsetMode.CenterPrnArea;
				prnTasks.Add(str_1);
				// The grid is taken from the page's Tag, where CreateTables stores it. The
				// archive-data table uses the smaller 8 pt font.
				PrintableTask_DataGridView_R1 tmpDataGridTask = new PrintableTask_DataGridView_R1(tabControl1.TabPages[i] == tabPage_ArchiveData ? fontForPrn_data : fontForPrn_settings, null, 
					tabControl1.TabPages[i].Tag as DataGridView, 0, 0, float.NaN, float.NaN, 0.2F, str_1, true);
				tmpDataGridTask.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
				tmpDataGridTask.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
				tmpDataGridTask.ColumnsHeadersFont = new Font(tmpDataGridTask.TextFont, FontStyle.Bold);
				prnTasks.Add(tmpDataGridTask);
				lastPrnTask = tmpDataGridTask;
				// Below the archive-data table, every distinct non-zero code found in the visible
				// flag columns is spelled out bit by bit.
				if (tabControl1.TabPages[i] == tabPage_ArchiveData)
				{
					StringBuilder DecodeBuf = null;
					for (int col_j = 0; col_j < m_TableArchiveData.Columns.Count; col_j++)
					{
						if (m_TableArchiveData.Columns[col_j].Visible && m_TableArchiveData.Columns[col_j].Tag is SlaveVar_Flags)
						{
							SlaveVar_Flags tmpSSFlag = (SlaveVar_Flags)m_TableArchiveData.Columns[col_j].Tag;
							SortedSet<ulong> decodedSSFlags = new SortedSet<ulong>();
							for (int rowcntr = 0; rowcntr < m_TableArchiveData.Rows.Count; rowcntr++)
							{
								String cellValue = m_TableArchiveData[col_j, rowcntr].Value != null ? m_TableArchiveData[col_j, rowcntr].Value.ToString() : null;
								if (!String.IsNullOrEmpty(cellValue))
								{
									Globalization.NumberStyles decValueStyle = Globalization.NumberStyles.Integer;
									// A cell may hold hex text with a 0x prefix or plain decimal.
									// Values that do not parse, and zero values, are skipped. The
									// SortedSet keeps each code once, in ascending order.
									if (cellValue.IndexOf("0x") == 0)
									{
										cellValue = cellValue.Substring(2);
										decValueStyle = Globalization.NumberStyles.HexNumber;
									}
									UInt64 dec_ValueUI64;
									if (UInt64.TryParse(cellValue, decValueStyle, Globalization.NumberFormatInfo.InvariantInfo, out dec_ValueUI64) && dec_ValueUI64 != 0)
										decodedSSFlags.Add(dec_ValueUI64);
								}
							}
							if (decodedSSFlags.Count > 0)
							{
								if (DecodeBuf == null) DecodeBuf = new StringBuilder();
								else DecodeBuf.AppendLine();
								DecodeBuf.AppendLine("    Декодирование значений для '" + tmpSSFlag.ToolTip + "':");

								foreach (UInt64 currCode in decodedSSFlags)
								{
									// Each code is listed with the names of its set bits joined by
									// '; '. For example, code 0x05 prints the names of bits 0 and
									// 2 when both have text.
									DecodeBuf.AppendFormat("Код 0x{0:X8}: ", currCode);
									int decoded = 0;
									for (int i_bit = 0; i_bit < tmpSSFlag.FlagValuesArray.Length; i_bit++)
									{
										// Only bits that have a non-empty name in FlagValuesArray
										// are decoded, so other set bits add nothing to the line.
										if ((currCode & (1UL << i_bit)) != 0 && !string.IsNullOrEmpty(tmpSSFlag.FlagValuesArray[i_bit]))
										{
											bool useThisBit = true;
											// For BP20Uni devices, a bit whose name contains
											// 'Общий бит НС' is left out of the decoding.
											if (SlaveDeviceRef is GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni)
												useThisBit = !tmpSSFlag.FlagValuesArray[i_bit].Contains("Общий бит НС");
											if (useThisBit)
											{
												if (decoded > 0) DecodeBuf.Append("; ");
												DecodeBuf.Append(tmpSSFlag.FlagValuesArray[i_bit]);
												decoded++;
											}
										}
									}
									if (decoded > 0) DecodeBuf.AppendLine();
								}
							}
						}
					}
					if (DecodeBuf != null)
					{
						PrintableTask_TextLine_R1 tmpTsk = new PrintableTask_TextLine_R1(fontForPrn_settings, DecodeBuf.ToString(), 0, 5F, float.NaN, float.NaN, lastPrnTask);
						tmpTsk.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
						tmpTsk.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
						prnTasks.Add(tmpTsk);
						lastPrnTask = tmpTsk;
					}
				}
				// A legend follows for visible archive columns whose variable has both a header
				// text (ToolTip) and a full name. Each line reads 'ToolTip: Name'.
				if (tabControl1.TabPages[i] == tabPage_ArchiveData)
				{
					StringBuilder LegendBuf = null;
					for (int col_j = 0; col_j < m_TableArchiveData.Columns.Count; col_j++)
					{
						if (m_TableArchiveData.Columns[col_j].Visible && m_TableArchiveData.Columns[col_j].Tag is ASlaveVariable)
						{
							ASlaveVariable tmpVar = (ASlaveVariable)m_TableArchiveData.Columns[col_j].Tag;
							if (!String.IsNullOrEmpty(tmpVar.Name) && !String.IsNullOrEmpty(tmpVar.ToolTip))
							{
								if (LegendBuf == null)
								{
									LegendBuf = new StringBuilder();
									LegendBuf.AppendLine("    Перечень условных обозначений:");
								}
								LegendBuf.AppendLine(tmpVar.ToolTip + ": " + tmpVar.Name);
							}
						}
					}
					if (LegendBuf != null)
					{
						PrintableTask_TextLine_R1 tmpTsk = new PrintableTask_TextLine_R1(fontForPrn_settings, LegendBuf.ToString(), 0, 5F, float.NaN, float.NaN, lastPrnTask, true);
						tmpTsk.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
						tmpTsk.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
						prnTasks.Add(tmpTsk);
						lastPrnTask = tmpTsk;
					}
				}
				// First every column is auto-sized to its widest cell on one line. Then
				// non-archive tables get a fixed 10 mm first column, which holds the row number.
				tmpDataGridTask.ModeOfColumnWidth = ModeOfColumnsWidth_ForTable.ColumnsIndividually;
				for (int j = 0; j < tmpDataGridTask.ColumnsWidthInfo.Length; j++)
					tmpDataGridTask.ColumnsWidthInfo[j].Mode = ModeOfColumnWidth.AutoWidth_AllCells_OneLine;

				if (tabControl1.TabPages[i] == tabPage_ArchiveData || tabControl1.TabPages[i] == tabPage_ArchiveDataReverse)
					tmpDataGridTask.ColumnsWidthInfo[0].Mode = ModeOfColumnWidth.AutoWidth_AllCells_OneLine;
				else
				{
					tmpDataGridTask.ColumnsWidthInfo[0].Mode = ModeOfColumnWidth.Fixed;
					tmpDataGridTask.ColumnsWidthInfo[0].FixedWidth_mm = 10F;
				}
				PrintableTask_TextLine_R1 tmpTsk_2 = null;
				PrintableTask_TextLine_R1 tmpTsk_3 = null;
				// Signature lines for abonent and supplier follow each section in page-per-section
				// mode, otherwise only the last section. Each line takes half of the printable
				// width.
				if (m_PrnNewDataAtNewPage || i == tabControl1.TabPages.Count - 1)
				{
					tmpTsk_2 = new PrintableTask_TextLine_R1(new Font(fontForPrn_title, FontStyle.Bold), kind_AB, 
						0, signsH, printableArea_mm.Width * 0.5F, float.NaN, lastPrnTask);
					tmpTsk_2.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
					tmpTsk_2.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
					tmpTsk_2.LineAlignment = StringAlignment.Center;
					tmpTsk_2.Alignment = StringAlignment.Center;
					prnTasks.Add(tmpTsk_2);
					tmpTsk_3 = new PrintableTask_TextLine_R1(new Font(fontForPrn_title, FontStyle.Bold), kind_SP, 
						printableArea_mm.Width * 0.5F, signsH, printableArea_mm.Width * 0.5F, float.NaN, lastPrnTask);
					tmpTsk_3.OffsetMode_H = ObjectOffsetMode.EndPrnArea;
					tmpTsk_3.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
					tmpTsk_3.LineAlignment = StringAlignment.Center;
					tmpTsk_3.Alignment = StringAlignment.Center;
					prnTasks.Add(tmpTsk_3);
					lastPrnTask = tmpTsk_3;
				}

				// The next iteration anchors to whatever task was added last.
				if (prnTasks.Count > 0) lastPrnTask = prnTasks[prnTasks.Count - 1];
			}
			// An empty task list is returned as null, e.g. when no tab page is shown.
			return prnTasks.Count != 0 ? prnTasks : null;
		}
		/// <summary>
		/// Формирует бит'мап с QR-кодом, размер выбирается оптимальным в зависимости от размера url-строки (115 байт для кода 19)
		/// </summary>
		/// <param name="urlToEncode">Строка из которой формируется QR-код</param>
		/// <param name="sideInDots">Размер QR-кода в точках.</param>
		/// <returns></returns>
		private static Bitmap MakeOptimizedQRcode(String urlToEncode, out int sideInDots)
		{
			// The lowest error-correction level keeps the symbol as small as possible for the
			// given text.
			QRCodeEncoder encoder = new QRCodeEncoder();
			encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;
			encoder.QRCodeVersion = 0; // Автовыбор
			Bitmap retBmp = encoder.Encode(urlToEncode, System.Text.Encoding.UTF8);
			// A QR symbol of version v has 21 + 4(v − 1) modules per side, e.g. version 3 gives
			// 29. The version is read back after Encode, and the caller divides the image size by
			// this count.
			sideInDots = 21 + 4 * (encoder.QRCodeVersion - 1);
			return retBmp;
		}
		string IPrintableForm.PrintDocumentName
		{
			get 
			{
				// Name used when no successful identification task is stored.
				String retStr = "PrintDocumentName";
				if (groupBox2.Tag is HPTask_DeviceReport)
				{
					HPTask_DeviceReport dp = (HPTask_DeviceReport)groupBox2.Tag;
					retStr = String.Format("{0}_№{1}", dp.DeviceName_OEM, dp.DeviceSerialNum);

					retStr += " - Отчёт ";
					if (dateTimePickerFirst.Visible && !dateTimePickerLast.Visible)
						retStr += "за " + dateTimePickerFirst.Text.Trim();
					if (dateTimePickerFirst.Visible && dateTimePickerLast.Visible)
						retStr += "c " + dateTimePickerFirst.Text.Trim() + " по " + dateTimePickerLast.Text.Trim();
					if (!dateTimePickerFirst.Visible && !dateTimePickerLast.Visible)
						retStr += "на " + m_beginDT.ToLongDateString();

					// Characters returned by Path.GetInvalidPathChars are removed one at a time,
					// with the search restarting after each removal, until IndexOfAny finds none.
					char[] invalidFileNameChars = Path.GetInvalidPathChars();
					int foundChIdx = 0;
					while ((foundChIdx = retStr.IndexOfAny(invalidFileNameChars)) >= 0)
						retStr = retStr.Remove(foundChIdx, 1);
				}
				return retStr; 
			}
		}
		string IPrintableForm.LastUsedPrinterName
		{
			get
			{
				// Backed by the persisted settings. With no settings object the name reads as null
				// and assignments are dropped.
				return m_MySettings == null ? null : m_MySettings.LastPrinterName;
			}
			set
			{
				if (m_MySettings != null)
					m_MySettings.LastPrinterName = value;
			}
		}
		/// <summary>
		/// These print event handlers are empty. The control contributes to printing only through
		/// GetPrintingTasks_R1 and the two name properties.
		/// </summary>
		void IPrintableForm.printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
		}
		void IPrintableForm.printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
		}
		void IPrintableForm.printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
		}
		void IPrintableForm.printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Обработка события - сохранить таблицу в файл
		/// </summary>
		private void toolStripMenuItem_SaveToFile_Click(object sender, EventArgs e)
		{
			// One menu is shared by every report grid, and SourceControl tells which grid was
			// right-clicked. The row-header column gets a blank header when row headers are shown.
			DataGridView invokedFrom = this.contextMenuStrip_GM.SourceControl as DataGridView;
			if (invokedFrom != null && m_MainForm_Features != null)
				m_MainForm_Features.SaveTableContentToFile_WithDialog(sender, "Задайте файл для сохранения значений",
					invokedFrom, invokedFrom.RowHeadersVisible ? " " : null);
		}

		/// <summary>
		/// Событие открытия контекстного меню.
		/// </summary>
		private void contextMenuStrip_GM_Opening(object sender, CancelEventArgs e)
		{
			DataGridView invokedFrom = (sender as ContextMenuStrip).SourceControl as DataGridView;
			// Saving is offered only for a grid with rows, and only when the host form supports
			// it.
			toolStripMenuItem_SaveToFile.Enabled = m_MainForm_Features != null && invokedFrom != null && invokedFrom.RowCount > 0;
		}

		#region CONSTRUCT & CLEARUP
		/// <summary>
		/// Контроллер отчётов
		/// </summary>
		public UserControl_Reports()
		{
			// Builds only the designer controls. No grids exist until CreateTables runs from
			// button_UpdateDevInfo_Click.
			InitializeComponent();
		}
		/// <summary>
		/// Остановка работы и освобождение ресурсов
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Callbacks are switched off first, so results arriving from task threads during
			// disposal return early. Only then is the running task cancelled.
			mv_InvokeEnabled = false;
			if (m_ActiveTaskRef != null) m_ActiveTaskRef.CancelTask();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region СПИСКИ ДЛЯ ОПРЕДЕЛЕНИЯ ТИПОВ ОТЧЁТОВ
		/// <summary>
		/// Возможные группы отчётов, их состав архивов
		/// </summary>
		static KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>[] S_ReportGroups = new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>[] {
			new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.SummaryOfDay, VariantsOfRecordsEnum.All),
			new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.SummaryOfMonth, VariantsOfRecordsEnum.All),
			new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.HoursData, VariantsOfRecordsEnum.ArchAndJournals),
			new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.DaysData, VariantsOfRecordsEnum.ArchAndJournals),
			new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.Settings, VariantsOfRecordsEnum.Settings | VariantsOfRecordsEnum.GasMix)
		};
		/// <summary>
		/// Список для перевода Enum-строк в outputNames групп событий
		/// </summary>
		static KeyValuePair<MyReportsEnum, String>[] S_ReportEnumDescr = GALDELIX.CVT.EnumDescriptionExtractor<MyReportsEnum>.GetDescriptions();
		/// <summary>
		/// Получить enum-описание для последующей обработки
		/// </summary>
		/// <param name="desc">Описание на экране</param>
		/// <returns></returns>
		static MyReportsEnum S_GetReportEnumByDesciption(String desc)
		{
			// The combo-box text is compared with the Description texts gathered in
			// S_ReportEnumDescr. A text with no match falls back to Settings.
			MyReportsEnum retVal = MyReportsEnum.Settings;
			if(S_ReportEnumDescr != null)
			{
				for (int i = 0; i < S_ReportEnumDescr.Length; i++)
					if (S_ReportEnumDescr[i].Value == desc)
					{ 
						retVal = S_ReportEnumDescr[i].Key; 
						break;
					}
			}
			return retVal;
		}
		/// <summary>
		/// Получить описание для выведения на экран по известному enum-описанию
		/// </summary>
		/// <param name="en"></param>
		/// <returns></returns>
		static String S_GetReportDesciptionByEnum(MyReportsEnum en)
		{
			// Returns null when the value has no description.
			String retVal = null;
			if (S_ReportEnumDescr != null)
			{
				for (int i = 0; i < S_ReportEnumDescr.Length; i++)
					if (S_ReportEnumDescr[i].Key == en)
					{
						retVal = S_ReportEnumDescr[i].Value;
						break;
					}
			}
			return retVal;
		}
		/// <summary>
		/// Получить описание для выведения на экран по известному enum архива
		/// </summary>
		/// <param name="archType">Тип архива</param>
		/// <returns></returns>
		static String S_GetArchDescriptionByEnum(ArchiveTypeEnum archType)
		{
			String retVal = null;
			// Водит в заблуждение тип...
			Type enumType = typeof(ArchiveTypeEnum);
			Type typeOfAttr = typeof(DescriptionAttribute);
			if (Enum.GetValues(enumType) is MyReportsEnum[])
			{
				// Сначала получаем Type члена:
				System.Reflection.FieldInfo tmpFI = enumType.GetField(archType.ToString());
				if (tmpFI != null)
				{
					// Затем получаем все атрибуты этого типа, примененные к нему:
					DescriptionAttribute attr = Attribute.GetCustomAttribute(tmpFI, typeOfAttr) as DescriptionAttribute;
					if (attr != null)
						retVal = attr.Description;
				}
			}
			return retVal;
		}
		#endregion
		/// <summary>
		/// Builds the stage-2 task lists from the checked options and starts the first task. It
		/// returns false after a warning when there is nothing to read. Every later task is started
		/// from m_HisRecord_TransactionDone_AutoInvoke.
		/// </summary>
		private bool MakeListsOfTasks()
		{
			// All lists are reset, so an option unchecked since the last run leaves no tasks
			// behind.
			m_TaskList_ReadArchive_Data = null;
			m_TaskList_ReadArchive_Events = null;
			m_TaskList_ReadSettings_GasMix = null;
			m_TaskList_ReadSettings_Settings = null;
			m_TaskList_ReadSettings_MetroSettings = null;

			// Every task reports through the same two callbacks, which marshal to the UI thread
			// and route each result by task identity.
			TransactionBeginEventDLG TrBeginDLG = new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_AutoInvoke);
			TransactionDoneEventDLG TrDoneDLG = new TransactionDoneEventDLG(m_HisRecord_TransactionDone_AutoInvoke);

			// Устанавливаем запросы к считыванию архивных записей
			if (checkBox_ArchData.Checked || checkBox_ArcEvent.Checked || checkBox_ArchChanges.Checked)
			{
				// Прозапас конвертируем ещё раз
				DateTime dt_1 = dateTimePickerFirst.Value;
				DateTime dt_2 = dateTimePickerLast.Value;

				// The hours are kept before both values are cut to midnight. Each report kind then
				// rebuilds its own bounds.
				int hour_1 = dt_1.Hour;
				int hour_2 = dt_2.Hour;
				dt_1 = dt_1.Date;
				dt_2 = dt_2.Date;
				DateTime dt_2plus1 = dt_2.AddHours(hour_2);

				// Daily summary: 24 hourly records starting at the contract hour. With contract
				// hour 10, dt_1 is the chosen day at 10:00, dt_2 is the next day at 09:00, and the
				// end bound is the next day at 10:00.
				if (m_SelectedReport == MyReportsEnum.SummaryOfDay)
				{
					hour_1 = ContractHour;
					dt_1 = dt_1.AddHours(hour_1);
					dt_2 = dt_1.AddHours(23);
					dt_2plus1 = dt_2.AddHours(1);
				}
				// Monthly summary: every day of the chosen month. For a 30-day month, dt_1 is day
				// 1 at 00:00, dt_2 is day 30, and the end bound is day 1 of the next month.
				if (m_SelectedReport == MyReportsEnum.SummaryOfMonth)
				{
					hour_1 = 0;
					dt_1 = new DateTime(dt_1.Year, dt_1.Month, 1); // Может прийти не 1
					dt_2 = dt_1.AddDays(DateTime.DaysInMonth(dt_1.Year, dt_1.Month) - 1);
					dt_2plus1 = dt_2.AddDays(1);
				}

				// Range reports keep the picked hours. The end bound lies one hour past dt_2.
				if (m_SelectedReport != MyReportsEnum.SummaryOfMonth && m_SelectedReport != MyReportsEnum.SummaryOfDay)
				{
					dt_1 = dt_1.AddHours(hour_1);
					dt_2 = dt_2.AddHours(hour_2);
					dt_2plus1 = dt_2.AddHours(1);
				}

				// _Load_TaskOfStage_2_EventData filters journal records by the half-open interval
				// [begin, end) stored here.
				m_DateTimeInterval_Begin = dt_1;
				m_DateTimeInterval_End = dt_2plus1;

				// Channel 0 is used unless the selected combo text matches a channel name reported
				// by the archive-info task; that channel's key is then used.
				int iSelectedChannel = 0;
				if (m_TaskOfRead_DataArchiveInfo != null && m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo != null && comboBox_Channel.SelectedItem != null)
				{
					var activeChannelsInfo = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo.ActiveChannels;
					if (activeChannelsInfo != null)
					{
						String selIndex = comboBox_Channel.GetItemText(comboBox_Channel.SelectedItem);
						for (int i = 0; i < activeChannelsInfo.Length; i++)
						{
							if (activeChannelsInfo[i].Value.ChannelName == selIndex)
							{
								iSelectedChannel = activeChannelsInfo[i].Key;
								break;
							}
						}
					}
				}

				if (checkBox_ArchData.Checked)
				{
					// 1. Сначала задача для предварительной коррекции времени в журнале вывода отчёта:
					// m_TaskList_ReadArchive_Data будут добавляться все последующие задачи
					HighPriorityTask tmpTaskHead = m_IReadArchives.GetTask_PrepareReadArchive_Data(m_selectedArchType, iSelectedChannel, dt_1, dt_2plus1, TrBeginDLG, TrDoneDLG);

					// 2. Собственно список задач для интервала записей архива
					IList<ASlaveVariable> variables = m_IReadArchives.GetVariablesForArchiveRecord(m_selectedArchType, out object _);
					// Record tasks are requested only when the archive has variables. The
					// preparation task is put in front of them, and it is dropped when there are
					// no record tasks.
					if (variables != null && variables.Count > 0)
					{
						m_TaskList_ReadArchive_Data = m_IReadArchives.GetTasksForReadArchive_Data(m_selectedArchType, iSelectedChannel, null, variables, dt_1, dt_2, null, TrBeginDLG, TrDoneDLG);
						if (tmpTaskHead != null && m_TaskList_ReadArchive_Data != null && m_TaskList_ReadArchive_Data.Count > 0)
						{
							m_TaskList_ReadArchive_Data.Insert(0, tmpTaskHead);
						}
					}

					// An empty list becomes null so it is neither counted nor added to stage 2.
					if (m_TaskList_ReadArchive_Data != null && m_TaskList_ReadArchive_Data.Count == 0) m_TaskList_ReadArchive_Data = null;
				}

				// Если при выводе событий была запрошена коррцеия меток в журнале
				if (m_selectedEventArchType == EventTypeEnum.SettingsAndAlarms_ByMonth ||
					m_selectedEventArchType == EventTypeEnum.SettingsAndAlarms_ByDay)
				{
					// Combined journals need one preparation task for both events and changes. The
					// changes checkbox counts only while it is visible.
					if (checkBox_ArcEvent.Checked || (checkBox_ArchChanges.Visible && checkBox_ArchChanges.Checked))
					{
						HighPriorityTask tmpTaskHead = m_IReadArchives.GetTask_PrepareReadArchive_Event(m_selectedEventArchType, iSelectedChannel, dt_1, dt_2plus1, TrBeginDLG, TrDoneDLG);
						if (tmpTaskHead != null)
						{
							// Preparation tasks are given 5000 ms to answer.
							tmpTaskHead.UserWaitAnswerMS = 5000;
							if (m_TaskList_ReadArchive_Events == null)
								m_TaskList_ReadArchive_Events = new List<HighPriorityTask>();
							m_TaskList_ReadArchive_Events.Add(tmpTaskHead);
						}
					}
				}
				else // Коррекция меток не требуется в журнале. Выводим отдельно события и настройки
				{
					// Separate journals: one preparation task for each checked journal, all in the
					// same events list. After each one finishes, the done callback appends its
					// record tasks.
					if (m_selectedEventArchType != EventTypeEnum.NotSet && checkBox_ArcEvent.Checked)
					{
						HighPriorityTask tmpTaskHead = m_IReadArchives.GetTask_PrepareReadArchive_Event(m_selectedEventArchType, iSelectedChannel, dt_1, dt_2plus1, TrBeginDLG, TrDoneDLG);
						if (tmpTaskHead != null)
						{
							tmpTaskHead.UserWaitAnswerMS = 5000;
							if (m_TaskList_ReadArchive_Events == null)
								m_TaskList_ReadArchive_Events = new List<HighPriorityTask>();
							m_TaskList_ReadArchive_Events.Add(tmpTaskHead);
						}
					}
					if (m_selectedChangesArchType != EventTypeEnum.NotSet && checkBox_ArchChanges.Visible && checkBox_ArchChanges.Checked)
					{
						HighPriorityTask tmpTaskHead = m_IReadArchives.GetTask_PrepareReadArchive_Event(m_selectedChangesArchType, iSelectedChannel, dt_1, dt_2plus1, TrBeginDLG, TrDoneDLG);
						if (tmpTaskHead != null)
						{
							tmpTaskHead.UserWaitAnswerMS = 5000;
							if (m_TaskList_ReadArchive_Events == null)
								m_TaskList_ReadArchive_Events = new List<HighPriorityTask>();
							m_TaskList_ReadArchive_Events.Add(tmpTaskHead);
						}
					}
				}
			}

			// Настраиваем опрашиваемые группы для считывания настроек устройства
			if(checkBox_GasMix.Checked && m_IGasMix != null)
			{
				// Gas mix uses two tasks: index 0 reads the calculation method id and index 1
				// reads the composition. Index 1 is built here for the first available calculator,
				// and _Load_TaskOfStage_2_GasMix replaces it once the real id is known.
				m_TaskList_ReadSettings_GasMix = new List<HighPriorityTask>();
				ASlaveVariable gasMix_CalcIdVar = m_IGasMix.SelectedCalculatorIdVariableRef;
				if (gasMix_CalcIdVar != null)
				{
					// 1. Задача на считывание переменной с методом расчёта.
					HPTask_ReadSingleVariable tmpTask_readCalcId = new HPTask_ReadSingleVariable(m_SlaveDeviceRef, gasMix_CalcIdVar, TrBeginDLG, TrDoneDLG);

					// 2. Получение списка переменных для регистров из настроек состава газа и заполнения его перменными
					KeyValuePair<string, string>[] availGasMixCalcs = m_IGasMix.AvailableCalculators;
					var currVariables = m_IGasMix.GetVariables_ByCalcId(availGasMixCalcs[0].Value);
					if(currVariables != null)
					{
						HPTask_ReadListOfVariables tmpTask_readGasMixIO = new HPTask_ReadListOfVariables(m_SlaveDeviceRef, currVariables, TrBeginDLG, TrDoneDLG, null);
						m_TaskList_ReadSettings_GasMix.Add(tmpTask_readCalcId);
						m_TaskList_ReadSettings_GasMix.Add(tmpTask_readGasMixIO);
					}
				}

				// Without a method variable no gas-mix tasks are queued.
				if (m_TaskList_ReadSettings_GasMix.Count == 0) m_TaskList_ReadSettings_GasMix = null;
			}
			if (checkBox_BaseSettings.Checked)
			{
				m_TaskList_ReadSettings_Settings = new List<HighPriorityTask>();
				List<ASlaveVariable> tmpTable = SlaveDeviceRef.GetRWVariablesList(SpecialApplicableOfSlaveVar.UseInReport_SettingsDBMask | SpecialApplicableOfSlaveVar.UseInReport_Settings);
				if(tmpTable.Count != 0)
				{
					// Settings variables are read five per task, e.g. 12 variables give tasks of
					// 5, 5 and 2.
					const int cMaxVRequested = 5;
					for (int idx = 0; idx < tmpTable.Count;)
					{
						List<ASlaveVariable> tmpList = new List<ASlaveVariable>(cMaxVRequested);
						for (int j = 0; j < cMaxVRequested && j + idx < tmpTable.Count; j++)
							tmpList.Add(tmpTable[j + idx]);
						idx += cMaxVRequested;
						HPTask_ReadListOfVariables tmp = new HPTask_ReadListOfVariables(m_SlaveDeviceRef, tmpList, TrBeginDLG, TrDoneDLG, null);
						m_TaskList_ReadSettings_Settings.Add(tmp);
					}
				}

				if (m_TaskList_ReadSettings_Settings.Count == 0) m_TaskList_ReadSettings_Settings = null;
			}
			if (checkBox_MetroSettings.Checked)
			{
				m_TaskList_ReadSettings_MetroSettings = new List<HighPriorityTask>();
				if (m_TaskList_ReadSettings_MetroSettings.Count == 0) m_TaskList_ReadSettings_MetroSettings = null;
			}

			// Подсчитываем количество задач на 2-м этапе
			m_AllTasksCnt_Stage2 = 0;
			// The list object is reused between runs and cleared rather than replaced.
			if (m_TasksListsOfStage_2 == null) m_TasksListsOfStage_2 = new List<IList<HighPriorityTask>>(5);
			else m_TasksListsOfStage_2.Clear();

			if (m_TaskList_ReadArchive_Data != null) m_AllTasksCnt_Stage2 += m_TaskList_ReadArchive_Data.Count;
			if (m_TaskList_ReadArchive_Events != null) m_AllTasksCnt_Stage2 += m_TaskList_ReadArchive_Events.Count;
			if (m_TaskList_ReadSettings_GasMix != null) m_AllTasksCnt_Stage2 += m_TaskList_ReadSettings_GasMix.Count;
			if (m_TaskList_ReadSettings_Settings != null) m_AllTasksCnt_Stage2 += m_TaskList_ReadSettings_Settings.Count;
			if (m_TaskList_ReadSettings_MetroSettings != null) m_AllTasksCnt_Stage2 += m_TaskList_ReadSettings_MetroSettings.Count;
			// Nothing to read: warn and return before any task starts.
			if (m_AllTasksCnt_Stage2 == 0)
			{
				MessageBox.Show("Задания для выполнения отсутствуют", "Планировщик заданий чтения данных", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// Добавляем список заданий на этап 2
			if (m_TaskList_ReadArchive_Data != null && m_TaskList_ReadArchive_Data.Count > 0) m_TasksListsOfStage_2.Add(m_TaskList_ReadArchive_Data);
			if (m_TaskList_ReadArchive_Events != null && m_TaskList_ReadArchive_Events.Count > 0) m_TasksListsOfStage_2.Add(m_TaskList_ReadArchive_Events);
			if (m_TaskList_ReadSettings_GasMix != null && m_TaskList_ReadSettings_GasMix.Count > 0) m_TasksListsOfStage_2.Add(m_TaskList_ReadSettings_GasMix);
			if (m_TaskList_ReadSettings_Settings != null && m_TaskList_ReadSettings_Settings.Count > 0) m_TasksListsOfStage_2.Add(m_TaskList_ReadSettings_Settings);
			if (m_TaskList_ReadSettings_MetroSettings != null && m_TaskList_ReadSettings_MetroSettings.Count > 0) m_TasksListsOfStage_2.Add(m_TaskList_ReadSettings_MetroSettings);

			// Запускаем первое задание 2-го этапа вручную
			m_TasksListsOfStage_2[0][0].Start();

			return m_AllTasksCnt_Stage2 != 0;
		}
		#endregion

		/// <summary>
		/// Значение настроек контрактного часа записей и архива
		/// </summary>
		int ContractHour
		{
			get
			{
				// Parsed from the label filled by the archive-info task or by a channel change. An
				// empty or non-numeric label gives 0, i.e. midnight.
				int hourRet = 0;
				if (!int.TryParse(label_ContractHour.Text, out hourRet)) hourRet = 0;
				return hourRet;
			}
		}

		/// <summary>
		/// Включение и выключение контролов
		/// </summary>
		/// <param name="opt"></param>
		/// <param name="result">Если <see langword="null"/> - то выключение контролов</param>
		void EnableDisableControls(FormStageVariant opt, bool? result)
		{
			// Identification stage. Null locks everything. False leaves only the refresh button
			// usable. True enables the report controls and reruns the report selection handler.
			if (opt == FormStageVariant.RequestDevID)
			{
				// Работа вообще разрешена?
				button_UpdateDevInfo.Enabled = result != null;
				button_Start.Enabled = result == null ? false : (bool)result;
				comboBox_AvailableReports.Enabled = result == null ? false : (bool)result;
				dateTimePickerFirst.Enabled = result == null ? false : (bool)result;
				dateTimePickerLast.Enabled = result == null ? false : (bool)result;
				button_SelectAllAvailables.Enabled = result == null ? false : (bool)result;
				button_Cancel.Enabled = false;

				// On lock, the channel box and the reverse checkbox are also disabled and cleared.
				// On unlock, the selection handler recomputes them.
				if (result == null)
				{
					// Особо отдельные контролсы
					comboBox_Channel.Enabled = false;
					checkBox_ShowReverseData.Enabled = false;
					checkBox_ShowReverseData.Checked = false;
				}
				else
				{
					// Реверс обновляется только из комбо-бокса MyReports
					comboBox_AvailableReports_SelectedIndexChanged(comboBox_AvailableReports, EventArgs.Empty);
				}
			}
			// Report stage: null starts a run and non-null ends it.
			if (opt == FormStageVariant.MakeReport)
			{
				button_UpdateDevInfo.Enabled = result != null;
				button_Start.Enabled = result != null;
				button_Cancel.Enabled = result == null; // Можно что-либо отследить в обработчике кнопки
				button_PrintReport.Enabled = result != null && m_AllTasksCnt_Stage2 != 0; // Печать возможна только если было что-то считано
				comboBox_AvailableReports.Enabled = result != null;

				if (result != null)
				{
					// The option controls get back the enabled states that the null branch below
					// saved, keyed by window handle. This branch therefore needs an earlier null
					// call with the same handles, or the lookup throws.
					checkBox_ArchData.Enabled = m_PrevControlEnabledState[checkBox_ArchData.Handle.ToInt64()];
					checkBox_MetroSettings.Enabled = m_PrevControlEnabledState[checkBox_MetroSettings.Handle.ToInt64()];
					checkBox_ShowReverseData.Enabled = m_PrevControlEnabledState[checkBox_ShowReverseData.Handle.ToInt64()];
					checkBox_BaseSettings.Enabled = m_PrevControlEnabledState[checkBox_BaseSettings.Handle.ToInt64()];
					checkBox_GasMix.Enabled = m_PrevControlEnabledState[checkBox_GasMix.Handle.ToInt64()];
					checkBox_ArcEvent.Enabled = m_PrevControlEnabledState[checkBox_ArcEvent.Handle.ToInt64()];
					checkBox_ArchChanges.Enabled = m_PrevControlEnabledState[checkBox_ArchChanges.Handle.ToInt64()];
					comboBox_Channel.Enabled = m_PrevControlEnabledState[comboBox_Channel.Handle.ToInt64()];
					button_SelectAllAvailables.Enabled = m_PrevControlEnabledState[button_SelectAllAvailables.Handle.ToInt64()];

					// The cancel text is restored only when the button currently has text; compact
					// mode in the resize handler empties it.
					if (button_Cancel.Text.Length != 0) button_Cancel.Text = "Отмена";
					comboBox_AvailableReports.Enabled = true;
				}
				else
				{
					// The result icon and tooltip from the previous totals are cleared.
					checkBox_ArchData.Image = null;
					toolTip1.SetToolTip(checkBox_ArchData, null);

					// Прогресс выполнения чтения обнуляем
					progressBar1.Value = 0;
					// States are saved before disabling, so the end of the run can restore exactly
					// what the user had.
					m_PrevControlEnabledState[checkBox_ArchData.Handle.ToInt64()] = checkBox_ArchData.Enabled;
					m_PrevControlEnabledState[checkBox_MetroSettings.Handle.ToInt64()] = checkBox_MetroSettings.Enabled;
					m_PrevControlEnabledState[checkBox_ShowReverseData.Handle.ToInt64()] = checkBox_ShowReverseData.Enabled;
					m_PrevControlEnabledState[checkBox_BaseSettings.Handle.ToInt64()] = checkBox_BaseSettings.Enabled;
					m_PrevControlEnabledState[checkBox_GasMix.Handle.ToInt64()] = checkBox_GasMix.Enabled;
					m_PrevControlEnabledState[checkBox_ArcEvent.Handle.ToInt64()] = checkBox_ArcEvent.Enabled;
					m_PrevControlEnabledState[checkBox_ArchChanges.Handle.ToInt64()] = checkBox_ArchChanges.Enabled;
					m_PrevControlEnabledState[comboBox_Channel.Handle.ToInt64()] = comboBox_Channel.Enabled;
					m_PrevControlEnabledState[button_SelectAllAvailables.Handle.ToInt64()] = button_SelectAllAvailables.Enabled;

					checkBox_ArchData.Enabled = false;
					checkBox_MetroSettings.Enabled = false;
					checkBox_ShowReverseData.Enabled = false;
					checkBox_BaseSettings.Enabled = false;
					checkBox_GasMix.Enabled = false;
					checkBox_ArcEvent.Enabled = false;
					checkBox_ArchChanges.Enabled = false;
					comboBox_Channel.Enabled = false;
					button_SelectAllAvailables.Enabled = false;

					// Стираем данные из таблиц
					m_TableArchiveChanges.Rows.Clear();
					m_TableArchiveData.Rows.Clear();
					if (m_TableArchiveData_Rev != null) m_TableArchiveData_Rev.Rows.Clear();
					m_TableArchiveEvents.Rows.Clear();
					m_TableSettingsCommon.Rows.Clear();
					m_TableSettingsGasMix.Rows.Clear();
					m_TableSettingsMetrologic.Rows.Clear();
				}

				// The progress bar is shown only while a run is active.
				progressBar1.Visible = result == null;
			}
		}

		#region ОБРАБОТКА КОМАНД ИЗ ВНЕШН. БЛОКОВ И УСТР-В
		#region КОМАНДЫ ОПРОСА
		#region ОПРОС ДАННЫХ ПО ВКЛАДКАМ
		#region Этап 1: предварительная загрузка данных c устройства:
		/// <summary>
		/// Необходимо считать данные оборудования
		/// </summary>
		private void button_UpdateDevInfo_Click(object sender, EventArgs e)
		{
			// Fresh grids are created on every identification, so any previous report contents are
			// discarded.
			CreateTables();

			// The clock delta is unknown until identification succeeds, and
			// CheckAndQuestion_IfDateTooBig passes every date until then.
			m_ClocksDelta = null;
			mv_WorkEnabled = true;
			// Разделы информации об устройстве
			label_DeviceDateTime.ResetText();
			label_ClockDelta.ResetText();
			label_ContractHour.ResetText();
			label_SerialNumber.ResetText();
			// Блокируем контролы, чтобы некуда руки было! :)
			EnableDisableControls(FormStageVariant.RequestDevID, null);
			checkBox_ShowReverseData.Enabled = false;
			// Identification starts here only while the control is visible. Otherwise
			// VisibleChanged starts it later.
			if (this.Visible && m_TaskOfDeviceReport != null)
				m_TaskOfDeviceReport.Start();
		}
		/// <summary>
		/// Puts a new read-only grid on each of the seven tab pages, stores it in the page's Tag
		/// and in the matching table field, and hooks the double-click handlers.
		/// </summary>
		void CreateTables()
		{
			// Grids from the previous call are first disposed through their fields.
			if (m_TableArchiveData != null)
			{
				m_TableArchiveData.Dispose();
				m_TableArchiveData = null;
			}
			if (m_TableArchiveData_Rev != null)
			{
				m_TableArchiveData_Rev.Dispose();
				m_TableArchiveData_Rev = null;
			}
			if (m_TableArchiveEvents != null)
			{
				m_TableArchiveEvents.Dispose();
				m_TableArchiveEvents = null;
			}
			if(m_TableArchiveChanges != null)
			{
				m_TableArchiveChanges.Dispose();
				m_TableArchiveChanges = null;
			}
			if (m_TableSettingsCommon != null)
			{
				m_TableSettingsCommon.Dispose();
				m_TableSettingsCommon = null;
			}
			if (m_TableSettingsGasMix != null)
			{
				m_TableSettingsGasMix.Dispose();
				m_TableSettingsGasMix = null;
			}
			if (m_TableSettingsMetrologic != null)
			{
				m_TableSettingsMetrologic.Dispose();
				m_TableSettingsMetrologic = null;
			}

			if (m_PagesForTabControl == null)
				m_PagesForTabControl = new TabPage[] { tabPage_ArchiveData, tabPage_ArchiveDataReverse, tabPage_ArchiveChanges, tabPage_ArchiveEvents, tabPage_Settings_Common, tabPage_Settings_GasMix, tabPage_Settings_Metrologic };
			for (int i = 0; i < m_PagesForTabControl.Length; i++)
			{
				 DataGridView common = null;
				 // Any grid still on the page is disposed and common is reset to null, so a new
				 // grid is created for every page on every call.
				 for (int j = 0; j < m_PagesForTabControl[i].Controls.Count; j++)
					 if (m_PagesForTabControl[i].Controls[j] is DataGridView)
					 {
						 common = (DataGridView)m_PagesForTabControl[i].Controls[j];
						 common.Dispose();
						 common = null;
						 break;
					 }
				if (common == null)
				{
					common = new DataGridView();
					m_PagesForTabControl[i].Tag = common;
					common.Dock = DockStyle.Fill;
					common.RowHeadersVisible = false;
					common.AllowUserToAddRows = false;
					common.AllowUserToDeleteRows = false;
					common.ReadOnly = true;
					common.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					common.MultiSelect = false;
					m_PagesForTabControl[i].Controls.Add(common);
					common.Font = this.Font;
				}

				if (m_PagesForTabControl[i] == tabPage_ArchiveData)
				{
					m_TableArchiveData = common;
					// Double-clicking a flags cell in the data archive, or an event row, opens a
					// decoder for the value.
					m_TableArchiveData.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView_ArchData_CellDoubleClick);
				}
				if (m_PagesForTabControl[i] == tabPage_ArchiveDataReverse)
					m_TableArchiveData_Rev = common;
				if (m_PagesForTabControl[i] == tabPage_Settings_Common)
					m_TableSettingsCommon = common;
				if (m_PagesForTabControl[i] == tabPage_ArchiveEvents)
				{
					m_TableArchiveEvents = common;
					m_TableArchiveEvents.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView_AlarmEvents_CellDoubleClick);
				}
				if (m_PagesForTabControl[i] == tabPage_ArchiveChanges)
					m_TableArchiveChanges = common;
				if (m_PagesForTabControl[i] == tabPage_Settings_GasMix) 
					m_TableSettingsGasMix = common;
				if (m_PagesForTabControl[i] == tabPage_Settings_Metrologic) 
					m_TableSettingsMetrologic = common;
				m_PagesForTabControl[i].Invalidate();
				m_PagesForTabControl[i].Update();
			}

		}
		/// <summary>
		/// Случай изменения активного SlaveDevice_v3
		/// </summary>
		public SlaveDevice_v3 SlaveDeviceRef
		{
			get
			{
				return m_SlaveDeviceRef;
			}
			set
			{
				// Every assignment first resets all device-dependent state, so assigning null
				// leaves the control empty and removes all tabs.
				comboBox_AvailableReports.Items.Clear();
				comboBox_AvailableReports.Enabled = false;
				comboBox_Channel.Items.Clear();
				comboBox_Channel.Enabled = false;
				label_SerialNumber.ResetText();
				// Заводим записи об опрашиваемых группах для формы
				checkBox_ArchData.Enabled = false;
				checkBox_ArcEvent.Enabled = false;
				checkBox_BaseSettings.Enabled = false;
				checkBox_GasMix.Enabled = false;
				checkBox_MetroSettings.Enabled = false;
				// The checkboxes were disabled just above, so this unchecks all of them.
				button_SelectAllAvailables_Click(button_SelectAllAvailables, EventArgs.Empty);

				m_TaskOfDeviceReport = null;
				m_ChannelsInfo = null;

				m_SlaveDeviceRef = null;
				m_AvailableArchives_Data = null;
				m_IReadArchives = null;
				m_IGasMix = null;
				m_HoursDataAvailable = m_DaysDataAvailable = m_GasMixAvailable = m_SettingsAvailable = false;
				// The raw value is remembered even when it is not accepted below. VisibleChanged
				// compares it with m_SlaveDeviceRef.
				m_SlaveDeviceRef_prev = value;
				// Only devices that implement IHasArchivesAndReports_v3 are accepted. Settings
				// count as available when the device lists any read/write variable marked for
				// reports.
				if (value != null && value is IHasArchivesAndReports_v3)
				{
					m_SlaveDeviceRef = value;
					m_IReadArchives = (IHasArchivesAndReports_v3)value;
					m_AvailableArchives_Data = m_IReadArchives.DataArchives;
					m_AvailableArchives_Events = m_IReadArchives.EventArchives;
					List<ASlaveVariable> tmpSettings = m_SlaveDeviceRef.GetRWVariablesList(SpecialApplicableOfSlaveVar.UseInReport_SettingsDBMask | SpecialApplicableOfSlaveVar.UseInReport_Settings);
					m_SettingsAvailable = tmpSettings.Count != 0;
				}
				else
				{
					m_SlaveDeviceRef = null;
					if (m_TableArchiveChanges != null) m_TableArchiveChanges.Rows.Clear();
					if (m_TableArchiveData != null) m_TableArchiveData.Rows.Clear();
					if (m_TableArchiveEvents != null) m_TableArchiveEvents.Rows.Clear();
					if (m_TableSettingsCommon != null) m_TableSettingsCommon.Rows.Clear();
					if (m_TableSettingsGasMix != null) m_TableSettingsGasMix.Rows.Clear();
					if (m_TableSettingsMetrologic != null) m_TableSettingsMetrologic.Rows.Clear();
				}

				// Распределение по группам отчётов
				if (m_SlaveDeviceRef != null)
				{
					if (m_MyDeviceReportGroups == null) m_MyDeviceReportGroups = new List<KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>>();
					else m_MyDeviceReportGroups.Clear();


					m_IGasMix = m_SlaveDeviceRef as IHasGasMix_v2;
					// Report groups are built only when the device lists data or event archives.
					// Otherwise the combo box stays empty.
					if (m_AvailableArchives_Data != null || m_AvailableArchives_Events != null)
					{
						// Парсим доступные архивы и устанавливаем цельный список доступных для запроса данных
						m_HoursDataAvailable = m_AvailableArchives_Data == null ? false : (Array.IndexOf(m_AvailableArchives_Data, ArchiveTypeEnum.Hour) < 0) ? false : true;
						m_DaysDataAvailable = m_AvailableArchives_Data == null ? false : (Array.IndexOf(m_AvailableArchives_Data, ArchiveTypeEnum.Day) < 0) ? false : true;
						m_EventsAndDataChangesAvailable_ByDay = m_AvailableArchives_Events == null ? false : (Array.IndexOf(m_AvailableArchives_Events, EventTypeEnum.SettingsAndAlarms_ByDay) < 0) ? false : true;
						m_EventsAndDataChangesAvailable_ByMonth = m_AvailableArchives_Events == null ? false : (Array.IndexOf(m_AvailableArchives_Events, EventTypeEnum.SettingsAndAlarms_ByMonth) < 0) ? false : true;
						m_EventsAvailable_ByDateTime = m_AvailableArchives_Events == null ? false : (Array.IndexOf(m_AvailableArchives_Events, EventTypeEnum.Alarms_ByDateTime) < 0) ? false : true;
						m_ChangesAvailable_ByDateTime = m_AvailableArchives_Events == null ? false : (Array.IndexOf(m_AvailableArchives_Events, EventTypeEnum.Changes_ByDateTime) < 0) ? false : true;

						// Groups are added in this order, which becomes the combo-box order:
						// Settings, monthly summary, daily data, daily summary, hourly data.
						if (m_SettingsAvailable)
						{
							// Просто настройки. Без архивов
							VariantsOfRecordsEnum dsomth = VariantsOfRecordsEnum.Settings;
							if (m_IGasMix != null) dsomth |= VariantsOfRecordsEnum.GasMix;
							m_MyDeviceReportGroups.Add(new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.Settings, dsomth));
						}
						// Monthly summary and daily data come as a pair. Take a device with a day
						// archive and only by-day combined journals. DaysData gets Archive_Data
						// plus both journals. The monthly summary gets only Archive_Data, gas mix
						// and settings, because its journals come only from the by-month combined
						// archive or the date/time journals.
						if (m_DaysDataAvailable || m_ChangesAvailable_ByDateTime || m_EventsAvailable_ByDateTime || m_EventsAndDataChangesAvailable_ByMonth)
						{
							// Отчёт за месяц
							VariantsOfRecordsEnum dsomth = VariantsOfRecordsEnum.NotSet;
							VariantsOfRecordsEnum hd = VariantsOfRecordsEnum.NotSet;
							if (m_DaysDataAvailable) { dsomth |= VariantsOfRecordsEnum.Archive_Data; hd |= VariantsOfRecordsEnum.Archive_Data; }
							if (m_IGasMix != null) dsomth |= VariantsOfRecordsEnum.GasMix;
							if (m_SettingsAvailable) dsomth |= VariantsOfRecordsEnum.Settings;
							if (m_EventsAndDataChangesAvailable_ByDay) hd |= VariantsOfRecordsEnum.JournalOfEvents | VariantsOfRecordsEnum.JournalOfChanges;
							if (m_EventsAndDataChangesAvailable_ByMonth) dsomth |= VariantsOfRecordsEnum.JournalOfEvents | VariantsOfRecordsEnum.JournalOfChanges;
							if (m_EventsAvailable_ByDateTime)
							{
								dsomth |= VariantsOfRecordsEnum.JournalOfEvents;
								hd |= VariantsOfRecordsEnum.JournalOfEvents;
							}
							if (m_ChangesAvailable_ByDateTime)
							{
								dsomth |= VariantsOfRecordsEnum.JournalOfChanges;
								hd |= VariantsOfRecordsEnum.JournalOfChanges;
							}
							m_MyDeviceReportGroups.Add(new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.SummaryOfMonth,dsomth));
							m_MyDeviceReportGroups.Add(new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.DaysData, hd));
						}
						// Daily summary and hourly data also come as a pair. Here the by-day
						// combined journals go to the summary only, while the date/time journals
						// go to both.
						if (m_HoursDataAvailable || m_ChangesAvailable_ByDateTime || m_EventsAvailable_ByDateTime || m_EventsAndDataChangesAvailable_ByDay)
						{
							// Отчёт за сутки, часовой архив
							VariantsOfRecordsEnum dsday = VariantsOfRecordsEnum.NotSet;
							VariantsOfRecordsEnum hd = VariantsOfRecordsEnum.NotSet;
							if (m_HoursDataAvailable) { dsday = VariantsOfRecordsEnum.Archive_Data; hd = VariantsOfRecordsEnum.Archive_Data; }
							if (m_IGasMix != null) dsday |= VariantsOfRecordsEnum.GasMix;
							if (m_SettingsAvailable) dsday |= VariantsOfRecordsEnum.Settings;
							if (m_EventsAndDataChangesAvailable_ByDay) dsday |= VariantsOfRecordsEnum.JournalOfEvents | VariantsOfRecordsEnum.JournalOfChanges;
							if (m_EventsAvailable_ByDateTime)
							{
								dsday |= VariantsOfRecordsEnum.JournalOfEvents;
								hd |= VariantsOfRecordsEnum.JournalOfEvents;
							}
							if (m_ChangesAvailable_ByDateTime)
							{
								dsday |= VariantsOfRecordsEnum.JournalOfChanges;
								hd |= VariantsOfRecordsEnum.JournalOfChanges;
							}
							m_MyDeviceReportGroups.Add(new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.SummaryOfDay, dsday));
							m_MyDeviceReportGroups.Add(new KeyValuePair<MyReportsEnum, VariantsOfRecordsEnum>(MyReportsEnum.HoursData, hd));
						}
					}

					// Заполняем комбик
					for (int i = 0; i < m_MyDeviceReportGroups.Count; i++)
						comboBox_AvailableReports.Items.Add(
							S_GetReportDesciptionByEnum(m_MyDeviceReportGroups[i].Key)
							);
					// Selecting the first item raises
					// comboBox_AvailableReports_SelectedIndexChanged, which needs
					// m_MyDeviceReportGroups to be filled above. The box is enabled only when
					// there is more than one report to choose.
					if (comboBox_AvailableReports.Items.Count > 0) comboBox_AvailableReports.SelectedIndex = 0;
					comboBox_AvailableReports.Enabled = comboBox_AvailableReports.Items.Count > 1;

					// Идентификация
					if(m_TasksOfStage_1 == null) m_TasksOfStage_1 = new List<HighPriorityTask>();
					else m_TasksOfStage_1.Clear();

					// The identification and stage-1 tasks are created here.
					// button_UpdateDevInfo_Click and the identification callback start them.
					m_TaskOfDeviceReport = value.GetDeviceReportTask(new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_AutoInvoke), new TransactionDoneEventDLG(m_HisRecord_TransactionDone_AutoInvoke));
					checkBox_ShowReverseData.Enabled = false;
					if (m_IReadArchives != null)
					{
						// для этой задачи сохраняется ссылка членом класса!!!
						m_TaskOfRead_DataArchiveInfo = m_IReadArchives.GetTaskForRead_DataArchiveInfo(new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_AutoInvoke), 
							new TransactionDoneEventDLG(m_HisRecord_TransactionDone_AutoInvoke));
						// The list entry and the field are the same object, and the done callback
						// checks for both.
						m_TasksOfStage_1.Add(m_TaskOfRead_DataArchiveInfo);
					}
				}
				else
				{
					// Если не работаем с устройством - то и таблички закрываем.
					for (int j = tabControl1.TabPages.Count - 1; j >= 0; j--)
						tabControl1.TabPages.RemoveAt(j);
				}
			}
		}
		#endregion
		#region Этап 2: Выгрузка данных в таблицу:
		/// <summary>
		/// Доступность кнопок для взаимодействия с каналом
		/// </summary>
		public bool LinkChannelAvailable
		{
			get { return m_LinkChannelAvailable; }
			set
			{
				m_LinkChannelAvailable = value;
				// Losing the channel runs the refresh handler. When the channel becomes available,
				// the report controls stay locked and the refresh button is disabled too.
				if (!value)
				{
					button_UpdateDevInfo_Click(button_UpdateDevInfo, EventArgs.Empty);
				}
				else
				{
					EnableDisableControls(FormStageVariant.RequestDevID, false);
					button_UpdateDevInfo.Enabled = false;
				}
			}
		}
		#endregion
		#endregion


		/// <summary>
		/// Получить сохраняемые настройки контрола
		/// </summary>
		public object GetUserControlSettings()
		{
			return m_MySettings;
		}
		/// <summary>
		/// Установить сохранённые настройки контрола
		/// </summary>
		public void SetUserControlSettings(object value)
		{
			// Values of any other type are ignored and the current settings are kept.
			UserControlSettingsContainer newSetting = value as UserControlSettingsContainer;
			if (newSetting != null)
				m_MySettings = newSetting;
		}
		/// <summary>
		/// Попытка восстановить предыдущие параметры запроса, если они совпадали с настоящеми
		/// </summary>
		private void ApplyMySettings()
		{
			if (m_MySettings != null)
			{
				// Saved selections are applied only when a report name and a start date were
				// saved. Names missing from the current lists fall back to the first item.
				if (m_MySettings.LastReportName != null && m_MySettings.DateTime_First != DateTime.MinValue)
				{
					// Применяем параметры активного канала:
					if (comboBox_AvailableReports.Items.Count > 0) comboBox_AvailableReports.SelectedItem = m_MySettings.LastReportName;
					if (comboBox_Channel.Items.Count > 0) comboBox_Channel.SelectedItem = m_MySettings.LastChannelName;

					// Страховка, если не нашли
					if (comboBox_AvailableReports.SelectedIndex < 0 && comboBox_AvailableReports.Items.Count > 0)
						comboBox_AvailableReports.SelectedIndex = 0;
					if (comboBox_Channel.SelectedIndex < 0 && comboBox_Channel.Items.Count > 0) comboBox_Channel.SelectedIndex = 0;
				}
			}
		}
		/// <summary>
		/// Обновляем параметры сохраняемых данных о запросах по всем каналам
		/// </summary>
		private void UpdateMySettings()
		{
			if (m_MySettings == null)
				m_MySettings = new UserControlSettingsContainer();
			// Called when the control is hidden. It stores the displayed texts, which
			// ApplyMySettings later matches against the combo items.
			m_MySettings.LastReportName = comboBox_AvailableReports.SelectedItem == null ? null : comboBox_AvailableReports.SelectedItem.ToString();
			m_MySettings.LastChannelName = comboBox_Channel.SelectedItem == null ? null : comboBox_Channel.SelectedItem.ToString();
		}

		/// <summary>
		/// Настройка таблицы для показа архива данных
		/// </summary>
		/// <param name="dataArchType"></param>
		void _TuneTable_ArchiveData(ArchiveTypeEnum dataArchType)
		{
			// Rebuilds the data table's columns for the given archive type. The reverse table is
			// emptied here and rebuilt by _TuneTable_ArchiveData_Reverse.
			if (m_TableArchiveData == null) return;
			m_TableArchiveData.Rows.Clear();
			m_TableArchiveData.Columns.Clear();
			m_TableArchiveData.ColumnHeadersHeight = 34;
			m_TableArchiveData.RowTemplate.Height = 32;

			if (m_TableArchiveData_Rev != null)
			{
				m_TableArchiveData_Rev.Rows.Clear();
				m_TableArchiveData_Rev.Columns.Clear();
			}

			// A forward-flow variable becomes a column when it carries at least one of these
			// report roles.
			SpecialApplicableOfSlaveVar maskColumnFirstByType = SpecialApplicableOfSlaveVar.UseInReport_HisData | SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration |
				SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean |
				SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR | SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue;
			EntityDB_SettingsDB_SQLite commandsDB_sqlite = MyContext.LocalDB_Context_SQLite;
			EntityDB_SettingsDB_SQLite.ReportSettings myReportSettings = null;
			// The column-visibility mask comes from the device's report settings in the local
			// database. The device row is found by the serial label, and the default report
			// settings id is used when no row matches.
			long rulesMask = 0;
			if (commandsDB_sqlite != null)
			{
				String devVendorNumber = label_SerialNumber.Text;
				long? reportID = commandsDB_sqlite.Table_Devices.Where(x => x.DevVendorNumber == devVendorNumber).
					Select(x => x.ReportSettingsID).DefaultIfEmpty(EntityDB_SettingsDB_SQLite.DefaultReport.Id).SingleOrDefault();
				myReportSettings = commandsDB_sqlite.Table_ReportSettings.Where(x => x.Id == reportID.Value).DefaultIfEmpty(null).SingleOrDefault();
			}

			Object dummyaref = null;
			int colIdx = 0;
			IList<ASlaveVariable> archVariables = m_IReadArchives.GetVariablesForArchiveRecord(dataArchType, out dummyaref);
			if(archVariables != null)
			{
				// At most 64 variables are considered, so each one maps to one bit of the 64-bit
				// mask.
				for(int iVar = 0; iVar < Math.Min(64, archVariables.Count); iVar++)
				{
					// The first variable's slot is used for the timestamp column, not a value
					// column. It also picks the mask for the report kind; the Settings report
					// leaves the mask at zero.
					if (iVar == 0)
					{
						// Добавляем колонку метки времени:
						String firstColToolTip = String.Empty;
						switch (m_SelectedReport)
						{
							case MyReportsEnum.DaysData:
								firstColToolTip = "Дата";
								rulesMask = myReportSettings.Report_Daily;
								break;
							case MyReportsEnum.HoursData:
								firstColToolTip = "Дата/время";
								rulesMask = myReportSettings.Report_Hourly;
								break;
							case MyReportsEnum.SummaryOfDay:
								firstColToolTip = "Час";
								rulesMask = myReportSettings.Report_1Day;
								break;
							case MyReportsEnum.SummaryOfMonth:
								firstColToolTip = "День";
								rulesMask = myReportSettings.Report_1Month;
								break;
							default:
								firstColToolTip = "№";
								break;
						}
						colIdx = m_TableArchiveData.Columns.Add("Column_DateTime", firstColToolTip);
						DataGridViewColumn firstCol = m_TableArchiveData.Columns[colIdx];
						firstCol.MinimumWidth = 30;
						firstCol.Width = 60;
						firstCol.SortMode = DataGridViewColumnSortMode.NotSortable;
						firstCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						firstCol.Frozen = true;
						firstCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
						firstCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
						firstCol.Visible = true;
					}
					else if( (archVariables[iVar].SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow) == 0 &&
						archVariables[iVar].ToolTip != null && (archVariables[iVar].SpecialApplicable & maskColumnFirstByType) != 0)
					{
						// The column name combines the index and the hex address so it stays
						// unique. Tag keeps the variable for value loading, totals and print
						// decoding.
						colIdx = m_TableArchiveData.Columns.Add("Column_" + iVar + archVariables[iVar].LinearBeginAddress.ToString("X8"), archVariables[iVar].ToolTip);
						DataGridViewColumn viewedCol = m_TableArchiveData.Columns[colIdx];
						viewedCol.Tag = archVariables[iVar];
						viewedCol.SortMode = DataGridViewColumnSortMode.NotSortable;
						viewedCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
						viewedCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
						viewedCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
						// A mask of 0 or 1 shows every column. Otherwise bit iVar decides, e.g.
						// mask 10 (binary 1010) shows only the columns of variables 1 and 3.
						viewedCol.Visible = rulesMask <= 1 || ((rulesMask & (1L << iVar)) != 0);
					}
				}

				// Во избежание проблем c перерисовкой "чекнутых" колонок (глюк таблицы):
				m_TableArchiveData.Invalidate();
				m_TableArchiveData.Update();
			}
		}
		/// <summary>
		/// Настройка таблицы для показа архива данных для обратного потока
		/// </summary>
		/// <param name="dataArchType"></param>
		void _TuneTable_ArchiveData_Reverse(ArchiveTypeEnum dataArchType)
		{
			if (m_TableArchiveData_Rev == null) return;
			m_TableArchiveData_Rev.Rows.Clear();
			m_TableArchiveData_Rev.Columns.Clear();
			m_TableArchiveData_Rev.ColumnHeadersHeight = 34;
			m_TableArchiveData_Rev.RowTemplate.Height = 32;

			// Only variables flagged for reverse flow become columns here, the opposite of the
			// forward table's rule.
			SpecialApplicableOfSlaveVar maskColumnFirstByType = SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow;

			Object dummyaref = null;
			int colIdx = 0;
			IList<ASlaveVariable> archVariables = m_IReadArchives.GetVariablesForArchiveRecord(dataArchType, out dummyaref);
			if (archVariables != null)
			{
				String firstColToolTip = String.Empty;
				switch (m_SelectedReport)
				{
					case MyReportsEnum.DaysData:
						firstColToolTip = "Дата";
						break;
					case MyReportsEnum.HoursData:
						firstColToolTip = "Дата/время";
						break;
					case MyReportsEnum.SummaryOfDay:
						firstColToolTip = "Час";
						break;
					case MyReportsEnum.SummaryOfMonth:
						firstColToolTip = "День";
						break;
					default:
						firstColToolTip = "№";
						break;
				}
				colIdx = m_TableArchiveData_Rev.Columns.Add("Column_DateTime", firstColToolTip);
				DataGridViewColumn firstCol = m_TableArchiveData_Rev.Columns[colIdx];
				firstCol.Width = 60;
				firstCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				firstCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				firstCol.Frozen = true;
				firstCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
				firstCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				m_TableArchiveData_Rev.ColumnHeadersHeight = 34;

				// Unlike the forward table, every variable is checked from index 0, and no
				// visibility mask is applied.
				for (int iVar = 0; iVar < archVariables.Count; iVar++)
				{
					if ( (archVariables[iVar].SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow) != 0 &&
						archVariables[iVar].ToolTip != null && (archVariables[iVar].SpecialApplicable & maskColumnFirstByType) != 0)
					{
						colIdx = m_TableArchiveData_Rev.Columns.Add("Column_" + iVar + archVariables[iVar].LinearBeginAddress.ToString("X8"), archVariables[iVar].ToolTip);
						DataGridViewColumn viewedCol = m_TableArchiveData_Rev.Columns[colIdx];
						viewedCol.Tag = archVariables[iVar];
						viewedCol.SortMode = DataGridViewColumnSortMode.NotSortable;
						viewedCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
						viewedCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
						viewedCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					}
				}
			}
		}
		/// <summary>
		/// Настройка таблицы для показа настроек
		/// </summary>
		void _TuneTable_Settings()
		{
			// Four columns: number, parameter, value, unit. _Load_TaskOfStage_2_BasicSettings
			// writes cells by these indices.
			m_TableSettingsCommon.Rows.Clear();
			m_TableSettingsCommon.Columns.Clear();
			m_TableSettingsCommon.ColumnHeadersHeight = 34;
			m_TableSettingsCommon.RowTemplate.Height = 38;

			// Создание колонки с нумерацией пунктов
			int colIdx = m_TableSettingsCommon.Columns.Add(C_COLUMN_GASMIX_Number, "№");
			DataGridViewColumn tmpCol = m_TableSettingsCommon.Columns[colIdx];
			tmpCol.MinimumWidth = 30;
			tmpCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			tmpCol.Width = 50;
			tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

			String[] strsHeaders = new String[] { C_COLUMN_GASMIX_Parameter, C_COLUMN_GASMIX_Value, C_COLUMN_GASMIX_MeasUnit };
			Int32[] colMinWidths = new Int32[] { 200, 100, 100};
			for (int i = 0; i < strsHeaders.Length; i++)
			{
				colIdx = m_TableSettingsCommon.Columns.Add("Column_Settings_" + i, strsHeaders[i]);
				tmpCol = m_TableSettingsCommon.Columns[colIdx];
				tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				switch (i)
				{
					case 0:
						tmpCol.FillWeight = 200;
						tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
						break;
					case 1:
						tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
						break;
					case 2:
						tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						break;
				}
				tmpCol.DefaultCellStyle.WrapMode = i == 2 ? DataGridViewTriState.False : DataGridViewTriState.True;
				tmpCol.DefaultCellStyle.Alignment = i == 0 ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleCenter;
				tmpCol.MinimumWidth = colMinWidths[i];
				// A column that does not auto-size takes its minimum width as its width.
				if (tmpCol.AutoSizeMode == DataGridViewAutoSizeColumnMode.None || tmpCol.AutoSizeMode == DataGridViewAutoSizeColumnMode.NotSet)
					tmpCol.Width = colMinWidths[i];
			}
		}
		/// <summary>
		/// Настройка таблицы для показа состава газа
		/// </summary>
		void _TuneTable_GasMix()
		{
			// Same four-column layout as the settings table; _Load_TaskOfStage_2_GasMix writes to
			// it by index.
			if (m_IGasMix == null || m_TableSettingsGasMix == null) return;
			m_TableSettingsGasMix.Rows.Clear();
			m_TableSettingsGasMix.Columns.Clear();
			m_TableSettingsGasMix.ColumnHeadersHeight = 34;

			// Создание колонки с нумерацией пунктов
			int colIdx = m_TableSettingsGasMix.Columns.Add(C_COLUMN_GASMIX_Number, "№");
			DataGridViewColumn tmpCol = m_TableSettingsGasMix.Columns[colIdx];
			tmpCol.Width = 100;
			tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			tmpCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			String[] strsHeaders = new String[] { C_COLUMN_GASMIX_Parameter, C_COLUMN_GASMIX_Value, C_COLUMN_GASMIX_MeasUnit };
			Int32[] colMinWidths = new Int32[] { 200, 100, 100 };
			for (int i = 0; i < strsHeaders.Length; i++)
			{
				colIdx = m_TableSettingsGasMix.Columns.Add("Column_GasMix_" + i, strsHeaders[i]);
				tmpCol = m_TableSettingsGasMix.Columns[colIdx];
				tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				tmpCol.AutoSizeMode = i == 0 ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.DisplayedCells;
				tmpCol.MinimumWidth = colMinWidths[i];
				tmpCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
				tmpCol.DefaultCellStyle.Alignment = i == 0 ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleCenter;
				if (tmpCol.AutoSizeMode == DataGridViewAutoSizeColumnMode.None || tmpCol.AutoSizeMode == DataGridViewAutoSizeColumnMode.NotSet)
					tmpCol.Width = colMinWidths[i];
			}
		}
		/// <summary>
		/// Настройка таблицы для показа события
		/// </summary>
		void _TuneTable_Events(bool isChangesInfo)
		{
			// One method builds both journals. The changes layout may have a fifth column for the
			// old value, which _Load_TaskOfStage_2_EventData fills only when it exists.
			DataGridView commonTableRef = isChangesInfo ? m_TableArchiveChanges : m_TableArchiveEvents;
			commonTableRef.Rows.Clear();
			commonTableRef.Columns.Clear();
			commonTableRef.ColumnHeadersHeight = 34;
			commonTableRef.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;

			// Создание колонки с нумерацией пунктов
			int colIdx = commonTableRef.Columns.Add("Column_EventNum", "№");
			DataGridViewColumn tmpCol = commonTableRef.Columns[colIdx];
			tmpCol.Width = 50;
			tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			tmpCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			String[] strsHeaders = null;
			Int32[] colMinWidths = null;
			// Widths go by header position; only the four-header changes layout uses all four.
			colMinWidths = new Int32[] { 100, 200, 250, 250 };
			if (isChangesInfo)
			{
				bool haveOldValues = true;
				// For BP20 UFG devices the old-value column is added only when the firmware id is
				// at least 170323400. Other devices always get it.
				if (m_SlaveDeviceRef is GALDELIX.DataIO.SlaveDevices.UFG.Device_BP20_UFG_Ep)
					haveOldValues = m_SlaveDeviceRef.UsedFWVersionId >= 170323400;
				if (haveOldValues)
					strsHeaders = new String[] { "Дата/время", C_COLUMN_GASMIX_Parameter, "Новое значение", "Старое значение" };
				else
					strsHeaders = new String[] { "Дата/время", C_COLUMN_GASMIX_Parameter, "Новое значение" };
			}
			else
				strsHeaders = new String[] { "Дата/время", "Событие", "Сведения" };
			String prefix = isChangesInfo ? "Column_Changes_" : "Column_Events_";
			for (int i = 0; i < strsHeaders.Length; i++)
			{
				colIdx = commonTableRef.Columns.Add(prefix + i, strsHeaders[i]);
				tmpCol = commonTableRef.Columns[colIdx];
				tmpCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				if (i == 1)
				{
					tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					tmpCol.MinimumWidth = 200;
				}
				if (i > 1)
				{
					tmpCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				}
				tmpCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
				tmpCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				// Each header column takes its width from colMinWidths by position; the Fill
				// column at index 1 sizes itself instead.
				tmpCol.Width = colMinWidths[i];
			}
		}

		/// <summary>
		/// Главный метод показа вкладки с таблицами отчётов
		/// </summary>
		void _MakeTabPagesWithTables()
		{
			// Rebuilds the visible tab set from the checkboxes and reconfigures each included
			// table's columns, which also clears its rows.
			bool checkedArchData = checkBox_ArchData.Checked;
			bool checkedArcEvent = checkBox_ArcEvent.Checked;
			bool checkedBaseSettings = checkBox_BaseSettings.Checked;
			bool checkedGasMix = checkBox_GasMix.Checked;
			bool checkedMetroSettings = checkBox_MetroSettings.Checked;
			// While the changes checkbox is hidden, the changes journal follows the events
			// checkbox.
			bool checkedvArchChanges = checkBox_ArchChanges.Visible ? checkBox_ArchChanges.Checked : checkBox_ArcEvent.Checked;

			tabControl1.TabPages.Clear();
			List<TabPage> pagesList = new List<TabPage>();
			// The reverse page is shown only together with the forward data page.
			if(checkedArchData && m_selectedArchType != ArchiveTypeEnum.NotSet)
			{
				_TuneTable_ArchiveData(m_selectedArchType);
				pagesList.Add(tabPage_ArchiveData);
				if (checkBox_ShowReverseData.Checked)
				{
					_TuneTable_ArchiveData_Reverse(m_selectedArchType);
					pagesList.Add(tabPage_ArchiveDataReverse);
				}
			}
			if (checkedArcEvent)
			{
				_TuneTable_Events(false);
				pagesList.Add(tabPage_ArchiveEvents);
			}
			if (checkedvArchChanges)
			{
				_TuneTable_Events(true);
				pagesList.Add(tabPage_ArchiveChanges);
			}
			if (checkedBaseSettings && m_TableSettingsCommon != null) 
			{ 
				_TuneTable_Settings();
				pagesList.Add(tabPage_Settings_Common);
			}
			if (checkedGasMix) 
			{ 
				_TuneTable_GasMix();
				pagesList.Add(tabPage_Settings_GasMix); 
			}
			if (checkedMetroSettings) 
				pagesList.Add(tabPage_Settings_Metrologic);

			// Each grid that is shown gets the shared context menu, assigned only once.
			for (int i = 0; i < pagesList.Count; i++)
			{
				tabControl1.TabPages.Add(pagesList[i]);
				if (pagesList[i].Tag is DataGridView)
				{
					DataGridView commonDataGridView = (DataGridView)pagesList[i].Tag;
					if (commonDataGridView.ContextMenuStrip == null)
						commonDataGridView.ContextMenuStrip = contextMenuStrip_GM;
				}
			}
			tabControl1.Invalidate();
			tabControl1.Update();
		}

		/// <summary>
		/// Обработка определения заводского номера устройства и его разницы в часах
		/// </summary>
		/// <param name="repTask"></param>
		private void _LoadDeviceReportTask(HPTask_DeviceReport repTask)
		{
			#region Отображение данных об устройстве
			bool startNextTasks = false;
			// The task is kept for printing only when it succeeded.
			groupBox2.Tag = (repTask.LastTransactionResult == TransactionResult.Done) ? repTask : null;
			if (repTask.LastTransactionResult == TransactionResult.Done)
			{
				if (repTask.DateTimeByDevice != null)
				{
					DateTime DateTimeByDevice = (DateTime)repTask.DateTimeByDevice;
					DateTime DateTimeOfMomentStart = DateTime.Now;
					label_DeviceDateTime.Text = DateTimeByDevice.ToString("yyyy.MM.dd HH:mm:ss");
					// A positive delta means the PC clock is ahead of the device. From one day up
					// the delta is shown as whole hours, e.g. 30 hours shows as '30 ч.'.
					m_ClocksDelta = DateTimeOfMomentStart - DateTimeByDevice;
					if(m_ClocksDelta.Value.TotalDays >= 1)
						label_ClockDelta.Text = m_ClocksDelta.Value.TotalHours.ToString("N0") + " ч.";
					else label_ClockDelta.Text = m_ClocksDelta.Value.ToString(@"hh\:mm\:ss");
				}
				else label_DeviceDateTime.ResetText();

				if (!String.IsNullOrEmpty(repTask.DeviceSerialNum))
				{
					// The database presence check runs only when the serial number differs from
					// the one already shown.
					if (label_SerialNumber.Text != repTask.DeviceSerialNum)
					{
						label_SerialNumber.Text = repTask.DeviceSerialNum;
						Databases.MyContext.CheckDevicePresenceInDB(repTask);
					}
				}
				else label_SerialNumber.ResetText();
				// The first non-null stage-1 task is started. When there is none, identification
				// alone enables the report controls.
				if(mv_WorkEnabled)
				{
					HighPriorityTask nextTask = null;
					for (int i = 0; nextTask == null && i < m_TasksOfStage_1.Count; i++)
						if (m_TasksOfStage_1[i] != null)
							nextTask = m_TasksOfStage_1[i];
					if (nextTask != null)
						nextTask.Start();
					else startNextTasks = true;
				}
			}
			#endregion
			if (startNextTasks)
			{
				EnableDisableControls(FormStageVariant.RequestDevID, true);
				ApplyMySettings();
			}
		}
		/// <summary>
		/// Обработка команд, выполняемых на 1-ом этапе: опрос информации о наличии архивов
		/// </summary>
		/// <param name="task"></param>
		private void _Load_TaskOfStage_1(HighPriorityTask task)
		{
			// A failed task or a cancelled run leaves only the refresh button usable.
			if (task.LastTransactionResult != TransactionResult.Done || !mv_WorkEnabled)
			{
				EnableDisableControls(FormStageVariant.RequestDevID, false);
				return;
			}

			// Finds the finished task's position and the last non-null task. When the finished
			// task is the last one, the report controls are enabled.
			int lastTaskIdx = -1;
			int currTaskIdx = -1;
			for (int i = 0; i < m_TasksOfStage_1.Count; i++)
				if (m_TasksOfStage_1[i] != null)
				{
					if (currTaskIdx < 0 && task == m_TasksOfStage_1[i]) currTaskIdx = i;
					lastTaskIdx = i;
				}
			if (currTaskIdx == lastTaskIdx) EnableDisableControls(FormStageVariant.RequestDevID, true);

			#region Конец команды - разрешить зеленую подсветку кнопки
			// Загружаем информацию о каналах измерения архивных записей и о реверсе
			if (task == m_TaskOfRead_DataArchiveInfo)
			{
				String availableDeviceTimeDelta = String.Empty;
				comboBox_Channel.Enabled = false;
				comboBox_Channel.Items.Clear();
				DeviceDataArchiveInfo currInfo = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo;
				if (currInfo != null && currInfo.ActiveChannels != null && currInfo.ActiveChannels.Length > 0)
				{
					// The contract hour and reverse-flow support are taken from the first active
					// channel. Choosing another channel later updates the contract hour label.
					availableDeviceTimeDelta = currInfo.ActiveChannels[0].Value.ContractHour.ToString();
					m_ReverseFlowEnabled = currInfo.ActiveChannels[0].Value.ReverseEnabled;
					for (int i = 0; i < currInfo.ActiveChannels.Length; i++)
						comboBox_Channel.Items.Add(currInfo.ActiveChannels[i].Value.ChannelName);
				}
				label_ContractHour.Text = availableDeviceTimeDelta;

				checkBox_ShowReverseData.Checked = false;
				// Selecting index 0 raises comboBox_Channel_SelectedIndexChanged, but that handler
				// acts only while the box is enabled, and it is still disabled here.
				if (comboBox_Channel.SelectedIndex < 0 && comboBox_Channel.Items.Count > 0) comboBox_Channel.SelectedIndex = 0;
				comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;
			}
			// All remaining stage-1 tasks after the finished one are started at once, not one
			// after another.
			if (mv_WorkEnabled && currTaskIdx >= 0 && lastTaskIdx >= 0 && currTaskIdx < lastTaskIdx)
			{
				for (int i = currTaskIdx + 1; currTaskIdx <= lastTaskIdx && i < m_TasksOfStage_1.Count; i++)
				{
					if (m_TasksOfStage_1[i] != null)
						m_TasksOfStage_1[i].Start();
				}
			}
			#endregion
		}
		/// <summary>
		/// Вывод считаных регистров из записи архива
		/// </summary>
		/// <param name="task"></param>
		/// <param name="rowIdx"></param>
		/// <param name="tableRef"></param>
		private void _LoadValuesToTable(HPTask_ReadSingleArchRecord_UniReport_v3 task, int rowIdx, DataGridView tableRef)
		{
			// The row is highlighted yellow when the read failed, when the record's timestamp is
			// unknown (null) or did not match, or when any alarm-duration or alarm-flag cell is
			// non-zero.
			if (task.LastTransactionResult != TransactionResult.Done)
			{
				tableRef.Rows[rowIdx].DefaultCellStyle.BackColor = Color.Yellow;
			}
			else
			{
				if (task.RecordTimeStampIsOK != null)
				{
					if (task.RecordTimeStampIsOK == true)
					{
						bool useSeverity = false;
                        // Column 0 holds the timestamp, so values start at column 1. Each column
                        // is matched to the record by its variable's linear address.
                        for (int i = 1; i < tableRef.ColumnCount; i++)
                        {
                            ASlaveVariable tag = tableRef.Columns[i].Tag as ASlaveVariable;
                            if (tag != null)
                            {
                                if (task.ValuesMapByLinearAddress != null)
                                {
                                    String value;
                                    if (task.ValuesMapByLinearAddress.TryGetValue(tag.LinearBeginAddress, out value))
                                    {
                                        tableRef[i, rowIdx].Value = value;
                                        if ((tag.SpecialApplicable & (SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags)) != 0)
                                        {
                                            long longOut;
                                            bool isRead = false;
                                            // Values may be hex with a 0x prefix, or decimal with
                                            // group separators. '0x0010' parses to 16 and
                                            // highlights the row; '0x0000' does not.
                                            if (value.IndexOf("0x") == 0)
                                            {
                                                value = value.Substring(2);
                                                isRead = Int64.TryParse(value, Globalization.NumberStyles.HexNumber, Globalization.NumberFormatInfo.InvariantInfo, out longOut);
                                            }
                                            else
                                            {
                                                value = value.Replace(Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty);
                                                isRead = Int64.TryParse(value, Globalization.NumberStyles.Integer, Globalization.NumberFormatInfo.InvariantInfo, out longOut);
                                            }
                                            if (!useSeverity && isRead && longOut != 0) useSeverity = true;
                                        }
                                    }
                                }
                                else tableRef[i, rowIdx].Value = C_NOVALUE_STR; // "---";
                            }
                        }
						if (useSeverity)
							tableRef.Rows[rowIdx].DefaultCellStyle.BackColor = Color.Yellow;
					}
					else tableRef.Rows[rowIdx].DefaultCellStyle.BackColor = Color.Yellow;
				}
				else tableRef.Rows[rowIdx].DefaultCellStyle.BackColor = Color.Yellow;
			}
		}
		/// <summary>
		/// Обработка команд, выполняемых на 2-ом этапе: выгрузка данных из устройства из архива записей об изменении данных
		/// </summary>
		/// <param name="task"></param>
		private void _Load_TaskOfStage_2_ArchiveData(HPTask_ReadSingleArchRecord_UniReport_v3 task)
		{
			// A row is added for every record task, whether it failed or not, so the table keeps
			// one row per requested time slot.
			int tableIdx = m_TableArchiveData.Rows.Add();
			int tableIdxForReverse = -1;
			// The reverse table gets a matching row only when it has columns.
			if (checkBox_ShowReverseData.Checked && m_TableArchiveData_Rev != null && m_TableArchiveData_Rev.ColumnCount > 0)
				tableIdxForReverse = m_TableArchiveData_Rev.Rows.Add();
			String firstColValue = null;
			DateTime dt = task.RequestedRecordDateTime;
			if (task.RecordTimeStampIsOK != null)
			{
				// The device's own timestamp replaces the requested one only when it was
				// confirmed.
				if (task.RecordTimeStampIsOK == true)
					dt = task.ReadedRecordDateTime;
			}
			switch (m_SelectedReport)
			{
				case MyReportsEnum.DaysData:
					firstColValue = dt.ToShortDateString();
					break;
				case MyReportsEnum.HoursData:
					firstColValue = String.Format("{0} {1}ч", dt.ToShortDateString(), dt.Hour);
					break;
				case MyReportsEnum.SummaryOfDay:
					// Hour ranges wrap at midnight, e.g. hour 23 gives '23-0'. The Settings report
					// leaves the cell empty.
					firstColValue = String.Format("{0}-{1}", dt.Hour, (dt.Hour + 1) % 24);
					break;
				case MyReportsEnum.SummaryOfMonth:
					firstColValue = String.Format("{0}", dt.Day);
					break;
			}

			m_TableArchiveData[0, tableIdx].Value = firstColValue;
			if (tableIdxForReverse >= 0) m_TableArchiveData_Rev[0, tableIdxForReverse].Value = firstColValue;

			_LoadValuesToTable(task, tableIdx, m_TableArchiveData);
			if(tableIdxForReverse >= 0)
				_LoadValuesToTable(task, tableIdxForReverse, m_TableArchiveData_Rev);

			// The newest row is scrolled into view.
			if (!m_TableArchiveData.Rows[tableIdx].Displayed)
				m_TableArchiveData.FirstDisplayedScrollingRowIndex = tableIdx;
		}
		/// <summary>
		/// Обработка команд, выполняемых на 2-ом этапе: выгрузка данных из устройства из архива событий
		/// </summary>
		/// <param name="hptaskref"></param>
		private Boolean _Load_TaskOfStage_2_EventData(HPTask_ReadEventsArchiveRecord_UniReport_v3 hptaskref)
		{
			#region Процедура вывода информации о событиях в новую ID-строку формы
			// Records at or after the interval end are ignored. Records before the start are
			// counted, and a non-zero count tells the caller to drop the remaining record-reading
			// tasks.
			int anotherPeriodRecsCnt = 0;
			IList<SingleJournalRecord> currRecs = hptaskref.GetRecordsInfo();
			if (currRecs == null) return false;
			for (int u = 0; currRecs != null && u < currRecs.Count; u++)
			{
				if (currRecs[u].EventDateTime != null && ((DateTime)currRecs[u].EventDateTime) < m_DateTimeInterval_End)
				{
					if (((DateTime)currRecs[u].EventDateTime) >= m_DateTimeInterval_Begin)
					{
						if (currRecs[u].IsEventOfChangeSettings)
						{
							if(tabControl1.TabPages.Contains(tabPage_ArchiveChanges) && m_TableArchiveChanges.ColumnCount > 0)
							{ 
								// The row number is Rows.Count + 1, taken before the add, so
								// numbering starts at 1.
								int addCol = m_TableArchiveChanges.Rows.Add(new object[] {
									m_TableArchiveChanges.Rows.Count + 1,
									((DateTime)currRecs[u].EventDateTime).ToString("yyyy.MM.dd HH:mm:ss"),
									currRecs[u].EventText,
									currRecs[u].ParamNewValue});
								// Column 4 exists only in the layout that has old values.
								if (m_TableArchiveChanges.ColumnCount > 4)
									m_TableArchiveChanges[4, addCol].Value = currRecs[u].ParamOldValue;
								if (m_TableArchiveChanges.Rows[addCol].GetState(addCol) != DataGridViewElementStates.Displayed)
									m_TableArchiveChanges.FirstDisplayedScrollingRowIndex = addCol;
							}
						}
						else if (m_TableArchiveEvents.ColumnCount > 0)
						{
							int addCol = m_TableArchiveEvents.Rows.Add(new object[] {
								m_TableArchiveEvents.Rows.Count + 1,
								((DateTime)currRecs[u].EventDateTime).ToString("yyyy.MM.dd HH:mm:ss"),
								currRecs[u].EventName,
								currRecs[u].EventText });
							// The row Tag keeps the record's variable so a double click can decode
							// it.
							m_TableArchiveEvents.Rows[addCol].Tag = currRecs[u].VariableInfoTag;
							
							if (m_TableArchiveEvents.Rows[addCol].GetState(addCol) != DataGridViewElementStates.Displayed)
								m_TableArchiveEvents.FirstDisplayedScrollingRowIndex = addCol;
						}
					}
					else anotherPeriodRecsCnt++;
				}
			}

			// Выполнять ли следующую команду из очереди на считывание событий???
			return anotherPeriodRecsCnt == 0;
			#endregion
		}
		/// <summary>
		/// Подсчитываем итоги по колонкам архива
		/// </summary>
		/// <param name="tableRef"></param>
		private void _MakeTotal_ArchiveData(DataGridView tableRef)
		{
			// Appends a hidden total row and fills it per column according to the report role of
			// the column's variable. The row is shown only when no column had empty cells.
			if (tableRef.Rows.Count <= 0) return;
			double currValue = 0;
			double currSumming = 0;
			UInt64 currValueUI64 = 0;
			int cntToSumm = 0;
			int summaryRowIdx = tableRef.Rows.Add();
			tableRef.Rows[summaryRowIdx].Visible = false;
			Font boldfont = new Font(tableRef.Font, FontStyle.Bold);
			// The row height is the bold font height plus 6 pixels.
			tableRef.Rows[summaryRowIdx].Height = (int)(boldfont.GetHeight() + 6);
			tableRef.Rows[summaryRowIdx].DefaultCellStyle.Font = boldfont;
			tableRef[0, summaryRowIdx].Value = "ИТОГ:";
			for (int i = 1; i < tableRef.ColumnCount; i++)
			{
				String newData2Set = null;
				ASlaveVariable tmpVar = tableRef.Columns[i].Tag as ASlaveVariable;
				if (tmpVar != null)
				{
					// When several roles are set, the later check wins: LastValue over OR, OR over
					// Mean, Mean over Sum.
					cntToSumm = 0;
					// Задание на суммирование - если установлен флаг суммируемости
					if ((tmpVar.SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum) != 0) cntToSumm = 1;
					if ((tmpVar.SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean) != 0) cntToSumm = 2;
					if ((tmpVar.SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_OR) != 0) cntToSumm = 3;
					if ((tmpVar.SpecialApplicable & SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue) != 0) cntToSumm = 4;
					if (cntToSumm == 4) // Последнее значение
					{
						// LastValue copies, as text, the cell of the last data row.
						newData2Set = tableRef[i, summaryRowIdx - 1].Value == null ? null : tableRef[i, summaryRowIdx - 1].Value.ToString();
					}
					else if (cntToSumm != 0)
					{
						String formatString = tmpVar.FormatStr;
						// OR totals of flag variables are printed as hex with two digits per data
						// byte, e.g. a 2-byte variable uses 'X4'.
						if (cntToSumm == 3 && tmpVar is SlaveVar_Flags) formatString = "X" + (tmpVar.DataSize * 2);
						currValue = 0;
						currSumming = 0;
						currValueUI64 = 0;
						int finalDigsAfterDot = 0;
						String tmpStr = null;
						bool parseSuccess = false;
						int currNotEmpty = 0;
						int currTotal = 0;
						for (int j = 0; j < summaryRowIdx; j++)
						{
							currTotal++;
							tmpStr = tableRef[i, j].Value == null ? null : tableRef[i, j].Value.ToString();
							// Empty cells and '---' are skipped for the total but still count
							// toward currTotal, which decides the empty-rows count.
							if (!String.IsNullOrEmpty(tmpStr) && tmpStr != C_NOVALUE_STR) 
							{
								currNotEmpty++;
								parseSuccess = false;
								// Group separators are removed before parsing. For Sum and Mean
								// the culture's decimal separator is also turned into '.'.
								tmpStr = tmpStr.Replace(Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty);
								if (cntToSumm == 3)
								{
									UInt64 tmpValueOut = 0u;
									if (tmpStr.IndexOf("0x") == 0)
									{
										tmpStr = tmpStr.Substring(2);
										parseSuccess = UInt64.TryParse(tmpStr, Globalization.NumberStyles.HexNumber, Globalization.NumberFormatInfo.InvariantInfo, out tmpValueOut);
									}
									else parseSuccess = UInt64.TryParse(tmpStr, Globalization.NumberStyles.Integer, Globalization.NumberFormatInfo.InvariantInfo, out tmpValueOut);
									// OR example: '0x0001' and '0x0004' combine to 5, printed as
									// '0x0005' for a 2-byte variable.
									if (parseSuccess) currValueUI64 |= tmpValueOut;
								}
								if (cntToSumm == 1 || cntToSumm == 2)
								{
									tmpStr = tmpStr.Replace(Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
									double valueSumm;
									parseSuccess = Double.TryParse(tmpStr, Globalization.NumberStyles.Float, Globalization.NumberFormatInfo.InvariantInfo, out valueSumm);
									if (parseSuccess)
									{
										if (String.IsNullOrEmpty(formatString))
										{
											// Попытаемся вычислить кол-во цифр, которые необходимо выводить после запятой...
											int tmpIndex = tmpStr.IndexOf(Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
											// Without a format string, the total gets as many
											// decimals as the longest fraction seen, e.g. '1.5'
											// and '2.25' give two.
											if (tmpIndex >= 0)
											{
												tmpIndex = tmpStr.Length - tmpIndex - 1;
												if (tmpIndex > finalDigsAfterDot) finalDigsAfterDot = tmpIndex;
											}
										}
										if (cntToSumm == 1) currValue += valueSumm;
										// Mean example: cells 1.5 and 2.5 give 4.0 / 2 = 2.0,
										// printed with one decimal as '2.0'.
										if (cntToSumm == 2) { currValue += valueSumm; currSumming += 1; }
									}
								}
								// A cell that cannot be parsed is struck through and left out of
								// the total.
								if(!parseSuccess)
									tableRef[i, j].Style.Font = new Font(tableRef.Font, FontStyle.Strikeout);
							}
						}
						if (cntToSumm == 1 || cntToSumm == 2)
						{
							if (cntToSumm == 2 && currSumming > 0) currValue /= currSumming;
							if (String.IsNullOrEmpty(formatString))
								formatString = "N" + finalDigsAfterDot;
							newData2Set = currValue.ToString(formatString);
						}
						if (cntToSumm == 3) newData2Set = String.IsNullOrEmpty(formatString) ? currValueUI64.ToString() : "0x" + currValueUI64.ToString(formatString);
						// A column with any empty cell adds one to cntOfEmptyRows.
						if (currNotEmpty < currTotal) cntOfEmptyRows++;
					}
				}
				tableRef[i, summaryRowIdx].Value = newData2Set;
			}
			// With no empty cells, the total row is shown and the archive checkbox gets a tick.
			// Otherwise it gets a warning icon, and the scroll target moves back to the last data
			// row.
			if (cntOfEmptyRows == 0)
			{
				toolTip1.SetToolTip(checkBox_ArchData, "Все записи считаны успешно");
				checkBox_ArchData.Image = Properties.Resources.tick_circle_frame;
				tableRef.Rows[summaryRowIdx].Visible = true;
			}
			else
			{
				toolTip1.SetToolTip(checkBox_ArchData, "Считаны не все записи из выбранного диапазона");
				checkBox_ArchData.Image = Properties.Resources.exclamation_16x;
				if(tableRef.Rows.Count > 1)
					summaryRowIdx--;
			}
			// Устанавливаем строчку запроса на устройстве
			if (summaryRowIdx >= 0)
			{
				tableRef.FirstDisplayedScrollingRowIndex = summaryRowIdx;
				for (int i = 0; i < tableRef.ColumnCount; i++)
					if (tableRef.Columns[i].Visible)
						tableRef.UpdateCellValue(i, summaryRowIdx);
			}

			// Установка автоподбора ширины колонок "по содержимому"
			if (tableRef.Columns.Count > 0)
			{
				// Columns that sized to displayed cells now size to all cells, since every row is
				// present.
				for (int i = 1; i < tableRef.Columns.Count; i++)
					if (tableRef.Columns[i].AutoSizeMode == DataGridViewAutoSizeColumnMode.DisplayedCells)
						tableRef.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				tableRef.InvalidateRow(tableRef.Rows.Count - 1);
			}
		}
		/// <summary>
		/// Обработка команд, выполняемых на 2-ом этапе: выгрузка данных из устройства из настроек устройства - состав газа
		/// </summary>
		/// <param name="task"></param>
		/// <param name="taskIdx"></param>
		private Boolean _Load_TaskOfStage_2_GasMix(HighPriorityTask task, int taskIdx)
		{
			// Returns true only after the method id was read, meaning the composition task should
			// still run. Any other outcome makes the caller jump to the end of the gas-mix list.
			bool notDone = false;
			HPTask_ReadSingleVariable readAvailableCalc = task as HPTask_ReadSingleVariable;
			HPTask_ReadListOfVariables readGasComponents = task as HPTask_ReadListOfVariables;

			int addCol = -1;
			// команды:
			if (taskIdx == 0 && readAvailableCalc != null && readAvailableCalc.LastTransactionResult == TransactionResult.Done)
			{
				String id_Str = readAvailableCalc.VariableToRead.GetFormattedValue();
				// add to grid
				if (!String.IsNullOrEmpty(id_Str))
				{
					// The calculator name is the Key of the entry whose Value matches the read id,
					// or null when none matches.
					KeyValuePair<String, String>[] availCalcs = m_IGasMix.AvailableCalculators;
					String availCalcName = null;
					for (int j = 0; j < availCalcs.Length; j++)
					{
						if (availCalcs[j].Value == id_Str)
						{
							availCalcName = availCalcs[j].Key;
							break;
						}
					}
					addCol = m_TableSettingsGasMix.Rows.Add();
					m_TableSettingsGasMix.Rows[addCol].DefaultCellStyle.Font = new Font(m_TableSettingsGasMix.Font, FontStyle.Bold);
					m_TableSettingsGasMix[1, addCol].Value = "Метод расчёта Кcж";
					m_TableSettingsGasMix[2, addCol].Value = availCalcName;

					// добавление команды сюда же, т.к. Id-выбранного метода определяется динамически
					IList<ASlaveVariable> newItems = m_IGasMix.GetVariables_ByCalcId(id_Str);
					if (newItems != null)
					{
						TransactionBeginEventDLG tmpBeginDLG = new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_AutoInvoke);
						TransactionDoneEventDLG tmpDoneDLG = new TransactionDoneEventDLG(m_HisRecord_TransactionDone_AutoInvoke);
						GALDELIX.DataIO.HPTask_ReadListOfVariables tmpTask_newList = new GALDELIX.DataIO.HPTask_ReadListOfVariables(m_SlaveDeviceRef, newItems, tmpBeginDLG, tmpDoneDLG, null);
						// The composition task at index 1 is replaced by one that reads the
						// variables of the method actually set in the device. The list keeps its
						// length, so the done callback's next index still points at this task.
						if (m_TaskList_ReadSettings_GasMix.Count > 1) 
							m_TaskList_ReadSettings_GasMix[1] = tmpTask_newList;
					}
					notDone = true;
				}
			}
			if (taskIdx == 1 && readGasComponents != null && readGasComponents.LastTransactionResult == TransactionResult.Done)
			{
				// add to grid
				readAvailableCalc = m_TaskList_ReadSettings_GasMix[0] as HPTask_ReadSingleVariable;
				// The composition is shown only if the method variable of the first task holds a
				// value.
				if (readAvailableCalc != null && readAvailableCalc.VariableToRead.IsLoaded)
				{
					String selectedMethodQualif = readAvailableCalc.VariableToRead.GetFormattedValue();
					Double sumGasComponentParts = 0;
					String sumFormat = null;
					String sumMeasUnit = null;
					for (int j = 0; j < readGasComponents.SlaveVariablesList.Count; j++)
					{ 
						String varValue = readGasComponents.SlaveVariablesList[j].GetFormattedValue();
						addCol = m_TableSettingsGasMix.Rows.Add();
						m_TableSettingsGasMix[0, addCol].Value = (j + 1).ToString();
						m_TableSettingsGasMix[1, addCol].Value = readGasComponents.SlaveVariablesList[j].Name;
						m_TableSettingsGasMix[2, addCol].Value = varValue;
						m_TableSettingsGasMix[3, addCol].Value = readGasComponents.SlaveVariablesList[j].MeasUnitStr;

						// Объёмная или массовая доля может применяться для суммирования: либо доля в %, либо целочисленное значение
						if(VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentIdByName(readGasComponents.SlaveVariablesList[j].Name) != VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet &&
							m_IGasMix.IsFullParts(selectedMethodQualif))
						{
							// The sum row takes its format and unit from the first recognised
							// component given in percent.
							if (sumFormat == null && readGasComponents.SlaveVariablesList[j].MeasUnitStr != null && readGasComponents.SlaveVariablesList[j].MeasUnitStr.Contains(@"%"))
							{
								sumFormat = readGasComponents.SlaveVariablesList[j].FormatStr;
								sumMeasUnit = readGasComponents.SlaveVariablesList[j].MeasUnitStr;
							}
							
							// Recognised gas components are summed when the method uses full
							// parts. Each value is parsed with '.' after the culture's decimal
							// separator is converted.
							varValue = varValue.Replace(Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
							Double dblOut;
							if (Double.TryParse(varValue, Globalization.NumberStyles.Float, Globalization.NumberFormatInfo.InvariantInfo, out dblOut))
								sumGasComponentParts += dblOut;
						}
					}

					// A bold total row closes the table. 'N3' is used when no percent component
					// supplied a format.
					if (m_IGasMix.IsFullParts(selectedMethodQualif))
					{
						if (String.IsNullOrEmpty(sumFormat))
							sumFormat = "N3";
						addCol = m_TableSettingsGasMix.Rows.Add(null, "Сумма молярных долей", sumGasComponentParts.ToString(sumFormat), sumMeasUnit);
						m_TableSettingsGasMix.Rows[addCol].DefaultCellStyle.Font = new Font(m_TableSettingsGasMix.Font, FontStyle.Bold);
					}
				}
			}
			return notDone;
		}
		/// <summary>
		/// Обработка команд, выполняемых на 2-ом этапе: выгрузка данных из устройства из настроек устройства - основные настройки
		/// </summary>
		/// <param name="task"></param>
		/// <param name="taskIdx"></param>
		private void _Load_TaskOfStage_2_BasicSettings(HighPriorityTask task, int taskIdx)
		{
			// Знаем, что будут регистры только для основных настроек
			if (task.LastTransactionResult == TransactionResult.Done && task is HPTask_ReadListOfVariables)
			{
				#region Процедура вывода базовых настроек в новую ID-строку формы
				HPTask_ReadListOfVariables hptaskref = (HPTask_ReadListOfVariables)task;
				// Numbers follow the row index, so numbering runs on across all batches of five.
				int addCol = 0;
				for (int i = 0; i < hptaskref.SlaveVariablesList.Count; i++)
				{
					addCol = m_TableSettingsCommon.Rows.Add();
					m_TableSettingsCommon[0, addCol].Value = (addCol + 1).ToString();
					m_TableSettingsCommon[1, addCol].Value = hptaskref.SlaveVariablesList[i].Name;
					m_TableSettingsCommon[2, addCol].Value = hptaskref.SlaveVariablesList[i].GetFormattedValue();
					m_TableSettingsCommon[3, addCol].Value = hptaskref.SlaveVariablesList[i].MeasUnitStr;
				}
				// Scrolls to the last row added.
				m_TableSettingsCommon.FirstDisplayedScrollingRowIndex = addCol;
				#endregion
			}
		}
		/// <summary>
		/// Информирование о начале выполнения задачи
		/// </summary>
		private void m_HisRecord_TransactionBegin_AutoInvoke(object sender, TransactionBeginEventArgs args)
		{
			// Events may arrive from task threads. After disposal, or before Load enables
			// callbacks, they are dropped.
			if (Disposing || IsDisposed) return;
			if (this.IsDisposed || !mv_InvokeEnabled) return;
			if (mv_InvokeEnabled)
			{
				// Invoke blocks the calling thread until the UI thread has run the handler.
				if (this.InvokeRequired)
				{
					// По другому - только Invoke... Но он вызывает причудливое сообщение в момент закрытия исходной формы!
					this.Invoke(new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_AutoInvoke), sender, args);
				}
				else
				{
					// The active task is remembered so Dispose can cancel it, and the first task's
					// start tick is kept for the printed duration.
					m_ActiveTaskRef = args.TrObject as HighPriorityTask;
					if (m_FirstTaskTick == 0) m_FirstTaskTick = args.BeginTrTick;
				}
			}
		}
		/// <summary>
		/// Обработка завершённых задач: загрузка данных в таблицы формы и запуск следующих задач
		/// </summary>
		private void m_HisRecord_TransactionDone_AutoInvoke(object sender, TransactionCompletedEventArgs args)
		{
			if (Disposing || IsDisposed) return;
			if (this.IsDisposed || !mv_InvokeEnabled) return;
			if (this.InvokeRequired && mv_InvokeEnabled)
			{
				// По другому - только Invoke... Но он вызывает причудливое сообщение в момент закрытия исходной формы!
				this.Invoke(new TransactionDoneEventDLG(m_HisRecord_TransactionDone_AutoInvoke), sender, args);
			}
			else
			{
				HighPriorityTask task = args.TrObject as HighPriorityTask;
				if (task != null && mv_InvokeEnabled)
				{
					#region Обработка остальных запросов, в том числе от сгенерированных запросов
					// The task has finished, so there is nothing left to cancel.
					m_ActiveTaskRef = null;
					bool makeStatusButtonEnabled = false;
					// Этап 1
					if (args.TrObject is HPTask_DeviceReport)
					{
						_LoadDeviceReportTask((HPTask_DeviceReport)args.TrObject);
						makeStatusButtonEnabled = true;
					}
					// Этап 1.5
					else if (m_TasksOfStage_1.Contains(task))
					{
						_Load_TaskOfStage_1(task);
						makeStatusButtonEnabled = true;
					}
					// Этап 2
					else
					{
						#region Сбор информации требуемой для формы и поиск завершенного задания
						// Нужно понять, что за задание только что было выполнено в отношении индекса в списке и списка
						int allTasksCntr = 0;
						// The finished task is found by reference, and doneTaskIdx is its position
						// counted over the lists scanned. The outer loop stops after the list that
						// holds it.
						int doneTaskIdx = 0;
						IList<HighPriorityTask> doneTasksList = null;
						int i_listIndex = -1;
						int j_taskIdx = -1;
						for (int i = 0; doneTasksList == null && i < m_TasksListsOfStage_2.Count; i++)
							for (int j = 0; j < m_TasksListsOfStage_2[i].Count; j++)
							{
								allTasksCntr++;
								if (doneTasksList == null && task == m_TasksListsOfStage_2[i][j])
								{
									doneTaskIdx = allTasksCntr;
									i_listIndex = i;
									j_taskIdx = j;
									doneTasksList = m_TasksListsOfStage_2[i];
								}
							}
						// The counter covers only the lists up to the finished task's list, e.g.
						// task 3 of 12 counted tasks with maximum 100 puts the bar at 25.
						if (allTasksCntr > 0) progressBar1.Value = (doneTaskIdx * progressBar1.Maximum) / allTasksCntr;
						#endregion

						#region Обработка доступа к таблицам в зависимости от типа команды
						// Архивные данные:
						if (doneTasksList == m_TaskList_ReadArchive_Data)
						{
							#region 2.1 Сбор информации о доступных архивах
							// Each archive record fills one row. After the first record the
							// columns size to displayed cells; after the last one the totals are
							// made and columns size to all cells.
							if (m_TableArchiveData != null && task is HPTask_ReadSingleArchRecord_UniReport_v3)
								_Load_TaskOfStage_2_ArchiveData((HPTask_ReadSingleArchRecord_UniReport_v3)task);

							if (j_taskIdx == 0)
							{
								// Устанавливаем ширину колонок по первой записи:
								if (m_TableArchiveData_Rev != null && m_TableArchiveData_Rev.Rows.Count == 1)
									_SetTableColumns_AutoWidth(m_TableArchiveData_Rev, DataGridViewAutoSizeColumnMode.DisplayedCells);
								if(m_TableArchiveData.Rows.Count == 1)
									_SetTableColumns_AutoWidth(m_TableArchiveData, DataGridViewAutoSizeColumnMode.DisplayedCells);
							}

							if (j_taskIdx == doneTasksList.Count - 1)
							{
								if (m_TableArchiveData_Rev != null && m_TableArchiveData_Rev.Rows.Count != 0)
								{
									_MakeTotal_ArchiveData(m_TableArchiveData_Rev);
									//automatically adjust the width of columns to their contents.
									_SetTableColumns_AutoWidth(m_TableArchiveData_Rev, DataGridViewAutoSizeColumnMode.AllCells);
								}

								_MakeTotal_ArchiveData(m_TableArchiveData);
								//automatically adjust the width of columns to their contents.
								_SetTableColumns_AutoWidth(m_TableArchiveData, DataGridViewAutoSizeColumnMode.AllCells);
							}
							#endregion
						}
						// Архивы событий:
						if (doneTasksList == m_TaskList_ReadArchive_Events)
						{
							#region 2.2 Сбор информации о доступных архивах событий
							if(m_TableArchiveEvents != null || m_TableArchiveChanges != null)
							{ 
								// Если пришел результат с настройками архива событий - тогда добавляем в список заданий
								if (task is HPTask_ReadEventsArchiveInfo_UniReport_v3)
								{
									// A finished event-preparation task yields the record-reading
									// tasks, which are appended to the end of the running events
									// list.
									HPTask_ReadEventsArchiveInfo_UniReport_v3 archSetTaskRef = (HPTask_ReadEventsArchiveInfo_UniReport_v3)task;
									IList<HighPriorityTask> listOfTask = m_IReadArchives.GetTasksForReadArchive_Event(archSetTaskRef);
									if (listOfTask != null)
									{
										for (int i = 0; i < listOfTask.Count; i++)
											m_TaskList_ReadArchive_Events.Add(listOfTask[i]);
									}
								}
								if (task is HPTask_ReadEventsArchiveRecord_UniReport_v3)
								{
									HPTask_ReadEventsArchiveRecord_UniReport_v3 eventRecTaskRef = (HPTask_ReadEventsArchiveRecord_UniReport_v3)task;
									Boolean performNextTask = false;
									performNextTask = _Load_TaskOfStage_2_EventData(eventRecTaskRef);
									// A failed read, or a record older than the interval, removes
									// the record tasks after this one but keeps any preparation
									// tasks still queued.
									if (eventRecTaskRef.LastTransactionResult != TransactionResult.Done || !performNextTask)
									{
										for (int i = m_TaskList_ReadArchive_Events.Count - 1; i > j_taskIdx; i--)
										{
											if (m_TaskList_ReadArchive_Events[i] is HPTask_ReadEventsArchiveRecord_UniReport_v3)
												m_TaskList_ReadArchive_Events.RemoveAt(i);
										}
									}
								}
							}
							#endregion
						}
						// Данные о состоянии газа:
						if (doneTasksList == m_TaskList_ReadSettings_GasMix)
						{
							#region 2.3 Сбор информации о доступных настройках
							// The view switches to the gas-mix tab at its first task.
							if (j_taskIdx == 0 && tabControl1.SelectedTab != tabPage_Settings_GasMix) 
								tabControl1.SelectedTab = tabPage_Settings_GasMix;
							if (!_Load_TaskOfStage_2_GasMix(task, j_taskIdx))
							{
								// Setting the index to the last position makes the next step move
								// on to the following list.
								if (j_taskIdx < doneTasksList.Count - 1) j_taskIdx = doneTasksList.Count - 1;
							}
							#endregion
						}
						// Основные настройки:
						if (m_TaskList_ReadSettings_Settings == doneTasksList)
						{
							if (j_taskIdx == 0 && tabControl1.SelectedTab != tabPage_Settings_Common) 
								tabControl1.SelectedTab = tabPage_Settings_Common;
							_Load_TaskOfStage_2_BasicSettings(task, j_taskIdx);
						}
						#endregion

						HighPriorityTask nextHighPriorityTask = null;
						if (i_listIndex >= 0 && j_taskIdx >= 0)
						{
							// The next task is the following entry in the same list, or the first
							// task of the next non-empty list.
							j_taskIdx += 1;
							// Конец какого-либо списка - переходим к новому
							if (j_taskIdx == doneTasksList.Count)
							{
								// Ищем следующий список активного индекса
								for(int i = i_listIndex + 1; nextHighPriorityTask == null && i < m_TasksListsOfStage_2.Count; i++)
									if (m_TasksListsOfStage_2[i].Count > 0)
										nextHighPriorityTask = m_TasksListsOfStage_2[i][0];
							}
							// В текущем списке индекс элемента
							else nextHighPriorityTask = doneTasksList[j_taskIdx];
						}
						#region Обработка результата работы и вывода остальных запросов, в том числе от сгенерированных запросов
						// Если ошибка взаимодействия с каналом - останавливаем процесс
						if (nextHighPriorityTask != null &&
							mv_WorkEnabled &&
							task.LastTransactionResult != TransactionResult.NoAnswer &&
							task.LastTransactionResult != TransactionResult.ChannelNotReady &&    task.LastTransactionResult != TransactionResult.Cancelled && 
							task.LastTransactionResult != TransactionResult.NotSet
							)
						{
							// Chaining stops on a cancelled, unanswered, channel-not-ready or
							// unset result. A task that ended with another result still lets the
							// next one run.
							nextHighPriorityTask.Start();
						}
						// Если всё корректно считано и НЕТ более задач/следующих задач
						else
						{
							
							// End of the run, whether complete or stopped: the timing for the
							// printed header is recorded.
							m_endDT = DateTime.Now;
							m_LastTaskTick = args.DoneTrTick;

							// ДОБАВЛЯЕМ ИТОГ ПО ЗАДАННОМУ ИНТЕРВАЛУ И ПОВТОРЯЕМ ПОПЫТКУ 
							if (checkBox_ArchData.Checked && m_TableArchiveData != null && m_TableArchiveData.RowCount > 0)
							{
								int lastSummaryRow = m_TableArchiveData.RowCount - 1;
								// A hidden total row is offered to the user. On Yes the reverse
								// total is shown first, then the forward one, and the forward tab
								// is selected.
								if (!m_TableArchiveData.Rows[lastSummaryRow].Visible &&
									cntOfEmptyRows > 0 && MessageBox.Show("Из заданного диапазона считаны не все записи. Сформировать итог?", "ВНИМАНИЕ!!! Считаны не все записи", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
								{
									int showThisRow = -1;
									if (m_TableArchiveData_Rev != null && m_TableArchiveData_Rev.Rows.Count > 0)
									{
										if (tabControl1.SelectedTab != tabPage_ArchiveDataReverse)
											tabControl1.SelectedTab = tabPage_ArchiveDataReverse;
										showThisRow = m_TableArchiveData_Rev.Rows.Count - 1;
										m_TableArchiveData_Rev.Rows[showThisRow].Visible = true;
										for (int i = 0; i < m_TableArchiveData_Rev.ColumnCount; i++)
											if (m_TableArchiveData_Rev.Columns[i].Visible)
												m_TableArchiveData_Rev.UpdateCellValue(i, showThisRow);
									}
									// Отображаем строку
									showThisRow = m_TableArchiveData.Rows.Count - 1;
									m_TableArchiveData.Rows[showThisRow].Visible = true;
									if (tabControl1.SelectedTab != tabPage_ArchiveData)
										tabControl1.SelectedTab = tabPage_ArchiveData;
									// Устанавливаем строчку запроса на устройстве
									for (int i = 0; i < m_TableArchiveData.ColumnCount; i++)
										if (m_TableArchiveData.Columns[i].Visible)
											m_TableArchiveData.UpdateCellValue(i, showThisRow);
								}
							}
							// A bool is passed, so the controls are always unlocked here, even
							// after a cancel.
							EnableDisableControls(FormStageVariant.MakeReport, mv_WorkEnabled);
						}
						#endregion
					}

					// After a cancel, an identification-stage result leaves only the refresh
					// button usable.
					if (!mv_WorkEnabled & makeStatusButtonEnabled)
						EnableDisableControls(FormStageVariant.RequestDevID, false);
					#endregion
				}
			}
		}

		/// <summary>
		/// Switches the auto-sized value columns (not column 0) to newMode and leaves fixed-width
		/// columns alone.
		/// </summary>
		private void _SetTableColumns_AutoWidth(DataGridView tableRef, DataGridViewAutoSizeColumnMode newMode)
		{
			if (tableRef.Columns.Count > 0)
			{
				for (int i = 1; i < tableRef.Columns.Count; i++)
					if (tableRef.Columns[i].AutoSizeMode == DataGridViewAutoSizeColumnMode.DisplayedCells ||
						tableRef.Columns[i].AutoSizeMode == DataGridViewAutoSizeColumnMode.AllCells)
						tableRef.Columns[i].AutoSizeMode = newMode;
				tableRef.InvalidateRow(tableRef.Rows.Count - 1);
			}
		}
		#endregion

		/// <summary>
		/// Проверка конечного и начального временных интервалов на наступление (от имени dt)
		/// </summary>
		/// <param name="dt"></param>
		bool CheckAndQuestion_IfDateTooBig(DateTime dt)
		{
			// Интервала выбираются нажатием кнопки "Сформировать". Проверка выполняется в обработчике события
			bool retVal = true;
			// While the clock delta is unknown, every date passes.
			if (m_ClocksDelta != null)
			{
				DateTime highThisTime = DateTime.Now;
				// The limit is the PC's current time shifted by m_ClocksDelta.
				highThisTime = highThisTime.Add(m_ClocksDelta.Value);
				// Большой = дата/время первая/последняя
				if (checkBox_ArchData.Checked)
				{
					// With the data archive selected, the exact time must lie before the limit.
					// Otherwise the summary reports compare by day or by month, and other reports
					// pass.
					retVal = dt < highThisTime;
				}
				else
				{ // режимам отчётов соответсвует компоновка таблицы
					if (m_SelectedReport == MyReportsEnum.SummaryOfDay)
					{
						retVal = dt.Date <= highThisTime.Date;
					}
					if (m_SelectedReport == MyReportsEnum.SummaryOfMonth)
					{
						int timeInterval = dt.Year * 12 + dt.Month;
						// Months are compared as Year*12+Month, so the last month of one year
						// (12Y+12) comes before the first month of the next (12Y+13).
						retVal = highThisTime.Year * 12 + highThisTime.Month >= timeInterval;
					}
				}
			}
			return retVal;
		}
		#endregion

		#region Обработка событий
		#region От/на родительскую форму
		private void UserControl_Reports_Load(object sender, EventArgs e)
		{
			// Nothing runs in the designer. Tabs are removed until a report is configured, and
			// callbacks are accepted only from this point on.
			if (DesignMode) return;
			m_MainForm_Features = ParentForm as IRootFormObject;
			for (int i = tabControl1.TabPages.Count - 1; i >= 0 ; i--)
				tabControl1.TabPages.RemoveAt(i);
			mv_InvokeEnabled = true;
		}
		#endregion

		#region контролы загрузки таблиц
		private void button_Start_Click(object sender, EventArgs e)
		{
			// Per-run counters and timing are reset before the requests are built.
			cntOfEmptyRows = 0;
			m_beginDT = DateTime.Now;
			m_endDT = m_beginDT;
			m_FirstTaskTick = 0;
			m_LastTaskTick = 0;
			mv_WorkEnabled = true;
			DateTime testBegin = dateTimePickerFirst.Value;
			int testHourBegin = testBegin.Hour;
			testBegin = testBegin.Date.AddHours(testHourBegin);
			DateTime testEnd = dateTimePickerLast.Value;
			int testHourEnd = testEnd.Hour;
			testEnd = testBegin.Date.AddHours(testHourEnd);
			// Summary reports test a whole month or day, starting at the contract hour.
			if(m_SelectedReport == MyReportsEnum.SummaryOfMonth)
			{ 
				testBegin = new DateTime(testBegin.Year, testBegin.Month, 1);
				testEnd = testBegin.AddMonths(1);
			}
			if (m_SelectedReport == MyReportsEnum.SummaryOfDay) 
			{ 
				testBegin = testBegin.Date;
				testEnd = testBegin.AddDays(1);
			}
			if(m_SelectedReport == MyReportsEnum.SummaryOfMonth || m_SelectedReport == MyReportsEnum.SummaryOfDay)
			{ 
				testBegin = testBegin.Date.AddHours(ContractHour);
				testEnd = testEnd.Date.AddHours(ContractHour);
			}
			bool beginPresentInDevice = CheckAndQuestion_IfDateTooBig(testBegin);
			// The end is checked only when the begin passed. If either check fails, the user can
			// still choose to continue.
			bool endPresentInDevice = beginPresentInDevice && CheckAndQuestion_IfDateTooBig(testEnd);
			if(!(beginPresentInDevice && endPresentInDevice))
			{
				DialogResult res = MessageBox.Show((beginPresentInDevice ? @"Текущее время в устройстве меньше, чем конец интервала. " : @"Заданное время в устройстве ещё не наступило.") + @"Продолжить?", 
					"Внимание! Возможно отсутствие части данных в устройстве", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question);
				if (res == DialogResult.No) beginPresentInDevice = false;
				if (res == DialogResult.Yes) beginPresentInDevice = true;
			}
			if (beginPresentInDevice)
			{
				// MakeListsOfTasks returns true once the first task has started, and the form is
				// then locked for the run.
				bool exceptionToStart = MakeListsOfTasks();
				button_Start.Enabled = !exceptionToStart;
				if (exceptionToStart)
					EnableDisableControls(FormStageVariant.MakeReport, null);
			}
		}

		private void button_SelectAllAvailables_Click(object sender, EventArgs e)
		{
			// Checks every enabled option. The metrological and change options are also left
			// unchecked while hidden.
			checkBox_ArchData.Checked = checkBox_ArchData.Enabled;
			checkBox_ArcEvent.Checked = checkBox_ArcEvent.Enabled;
			checkBox_BaseSettings.Checked = checkBox_BaseSettings.Enabled;
			checkBox_GasMix.Checked = checkBox_GasMix.Enabled;
			checkBox_MetroSettings.Checked = checkBox_MetroSettings.Enabled && checkBox_MetroSettings.Visible;
			checkBox_ArchChanges.Checked = checkBox_ArchChanges.Enabled && checkBox_ArchChanges.Visible;
		}

		private void comboBox_AvailableReports_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox reportsComboBox = (ComboBox)sender;
			String selectedReportName = reportsComboBox.SelectedItem != null ? reportsComboBox.SelectedItem.ToString() : null;
			// The archive types are recomputed from scratch for the chosen report group.
			m_selectedArchType = ArchiveTypeEnum.NotSet;
			m_selectedEventArchType = EventTypeEnum.NotSet;
			m_selectedChangesArchType = EventTypeEnum.NotSet;
			if (!String.IsNullOrEmpty(selectedReportName))
			{
				m_SelectedReport = S_GetReportEnumByDesciption(selectedReportName);
				VariantsOfRecordsEnum reportVariants = VariantsOfRecordsEnum.NotSet;
				for (int i = 0; i < m_MyDeviceReportGroups.Count; i++)
				{
					if (m_MyDeviceReportGroups[i].Key == m_SelectedReport)
						reportVariants = m_MyDeviceReportGroups[i].Value;
				}

				// Тип архива данных
				if ((reportVariants & (VariantsOfRecordsEnum.Archive_Data | VariantsOfRecordsEnum.Archive_Data_Rev)) != 0)
				{
					// Hourly reports read the hour archive, and daily reports read the day
					// archive.
					if (m_SelectedReport == MyReportsEnum.HoursData || m_SelectedReport == MyReportsEnum.SummaryOfDay)
						m_selectedArchType = ArchiveTypeEnum.Hour;
					if (m_SelectedReport == MyReportsEnum.DaysData || m_SelectedReport == MyReportsEnum.SummaryOfMonth)
						m_selectedArchType = ArchiveTypeEnum.Day;
					checkBox_ShowReverseData.Enabled = m_ReverseFlowEnabled == true;
					checkBox_ShowReverseData.Checked = checkBox_ShowReverseData.Enabled;
				}
				// Типы журналов событий и изменений
				if ((reportVariants & (VariantsOfRecordsEnum.JournalOfEvents | VariantsOfRecordsEnum.JournalOfChanges)) != 0)
				{
					// For the summary reports, combined journals serve both events and changes.
					// Date/time journals, when present, replace them separately.
					if (m_EventsAndDataChangesAvailable_ByMonth && m_SelectedReport == MyReportsEnum.SummaryOfMonth)
					{
						m_selectedChangesArchType = EventTypeEnum.SettingsAndAlarms_ByMonth;
						m_selectedEventArchType = EventTypeEnum.SettingsAndAlarms_ByMonth;
					}
					if (m_EventsAndDataChangesAvailable_ByDay && m_SelectedReport == MyReportsEnum.SummaryOfDay)
					{
						m_selectedChangesArchType = EventTypeEnum.SettingsAndAlarms_ByDay;
						m_selectedEventArchType = EventTypeEnum.SettingsAndAlarms_ByDay;
					}
					if ((reportVariants & VariantsOfRecordsEnum.JournalOfChanges) != 0 && m_ChangesAvailable_ByDateTime)
						m_selectedChangesArchType = EventTypeEnum.Changes_ByDateTime;
					if ((reportVariants & VariantsOfRecordsEnum.JournalOfEvents) != 0 && m_EventsAvailable_ByDateTime)
						m_selectedEventArchType = EventTypeEnum.Alarms_ByDateTime;
				}

				// Each option is enabled only when a matching archive or group bit exists. The
				// data option is checked whenever it is enabled. The other options keep their
				// state unless disabled, which unchecks them. Metrological settings are always
				// disabled here.
				checkBox_ArchData.Enabled = m_selectedArchType != ArchiveTypeEnum.NotSet;
				checkBox_ArchData.Checked = checkBox_ArchData.Enabled;
				checkBox_ShowReverseData.Enabled = checkBox_ArchData.Enabled && m_ReverseFlowEnabled == true;
				checkBox_ShowReverseData.Checked = checkBox_ArchData.Enabled && m_ReverseFlowEnabled == true;
				checkBox_ArcEvent.Enabled = m_selectedEventArchType == EventTypeEnum.Alarms_ByDateTime || m_selectedEventArchType == EventTypeEnum.SettingsAndAlarms_ByMonth || m_selectedEventArchType == EventTypeEnum.SettingsAndAlarms_ByDay;
				checkBox_ArchChanges.Enabled = m_selectedChangesArchType == EventTypeEnum.Changes_ByDateTime || m_selectedChangesArchType == EventTypeEnum.SettingsAndAlarms_ByDay || m_selectedChangesArchType == EventTypeEnum.SettingsAndAlarms_ByMonth;
				checkBox_BaseSettings.Enabled = (reportVariants & VariantsOfRecordsEnum.Settings) != 0;
				checkBox_GasMix.Enabled = (reportVariants & VariantsOfRecordsEnum.GasMix) != 0;
				checkBox_MetroSettings.Enabled = false;
				if (!checkBox_ArchData.Enabled) checkBox_ArchData.Checked = false;
				if (!checkBox_ArcEvent.Enabled) checkBox_ArcEvent.Checked = false;
				if (!checkBox_BaseSettings.Enabled) checkBox_BaseSettings.Checked = false;
				if (!checkBox_GasMix.Enabled) checkBox_GasMix.Checked = false;
				if (!checkBox_MetroSettings.Enabled) checkBox_MetroSettings.Checked = false;
				if (!checkBox_ArchChanges.Enabled) checkBox_ArchChanges.Checked = false;

				// Настройка выбора дат
				dateTimePickerFirst.Enabled = checkBox_ArchData.Enabled || checkBox_ArcEvent.Enabled || checkBox_ArchChanges.Enabled;
				// Range reports (hourly and daily data) show both pickers; the summaries show one.
				bool isIntervalMode = m_SelectedReport == MyReportsEnum.DaysData || m_SelectedReport == MyReportsEnum.HoursData;
				bool isDateNeeded = m_SelectedReport == MyReportsEnum.DaysData || m_SelectedReport == MyReportsEnum.HoursData ||
					m_SelectedReport == MyReportsEnum.SummaryOfDay || m_SelectedReport == MyReportsEnum.SummaryOfMonth;
				label_First.Text = "Дата";
				dateTimePickerFirst.Enabled = isDateNeeded;
				label_First.Enabled = isDateNeeded;
				// Picker formats: a day, a month name with year, or a date with hour for hourly
				// data.
				String dateFormat = " yyyy.MM.dd";
				if (isDateNeeded)
				{
					if (m_SelectedReport == MyReportsEnum.SummaryOfMonth)
					{
						label_First.Text = "Месяц";
						dateFormat = " MMMM yyyy";
					}
					if (m_SelectedReport == MyReportsEnum.SummaryOfDay || m_SelectedReport == MyReportsEnum.DaysData)
						dateFormat = " yyyy.MM.dd";
					if (m_SelectedReport == MyReportsEnum.HoursData)
						dateFormat = " yyyy.MM.dd HH ч.";
					if (isIntervalMode)
					{
						label_First.Text = "С";
						labelLast.Text = "По";
					}
				}
				dateTimePickerFirst.CustomFormat = dateFormat;
				dateTimePickerLast.CustomFormat = dateFormat;
				dateTimePickerFirst.Format = DateTimePickerFormat.Custom;
				dateTimePickerLast.Format = DateTimePickerFormat.Custom;
				dateTimePickerLast.Visible = isIntervalMode;
				labelLast.Visible = isIntervalMode;

				// Список каналов
				m_ChannelsInfo = null;
				comboBox_Channel.Enabled = false;
				// The channel list is rebuilt, keeping the previously selected channel when it
				// still exists.
				String prevChannelName = comboBox_Channel.SelectedItem == null ? null : comboBox_Channel.GetItemText(comboBox_Channel.SelectedItem);
				comboBox_Channel.Items.Clear();
				if (m_selectedArchType != ArchiveTypeEnum.NotSet && m_TaskOfRead_DataArchiveInfo != null && m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo != null)
				{
					var activeChannelsInfo = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo.ActiveChannels;
					if (activeChannelsInfo != null)
					{
						for (int i = 0; i < activeChannelsInfo.Length; i++)
						{
							int itemIdx = comboBox_Channel.Items.Add(activeChannelsInfo[i].Value.ChannelName);
							if (prevChannelName != null && prevChannelName == activeChannelsInfo[i].Value.ChannelName)
								comboBox_Channel.SelectedIndex = itemIdx;
						}
					}
					if (comboBox_Channel.Items.Count > 0 && comboBox_Channel.SelectedItem == null)
						comboBox_Channel.SelectedIndex = 0;
				}
				else comboBox_Channel.SelectedItem = null;
				comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;

				// The Settings report checks settings and gas mix, and the range reports uncheck
				// them.
				if (m_SelectedReport == MyReportsEnum.Settings)
				{
					checkBox_BaseSettings.Checked = true;
					checkBox_GasMix.Checked = m_IGasMix != null;
					checkBox_MetroSettings.Checked = checkBox_MetroSettings.Visible;
				}
				if (m_SelectedReport == MyReportsEnum.DaysData || m_SelectedReport == MyReportsEnum.HoursData)
					checkBox_BaseSettings.Checked = checkBox_GasMix.Checked = checkBox_MetroSettings.Checked = false;

				// Tabs are rebuilt only when some option is checked.
				if (checkBox_ArchData.Checked || checkBox_ArcEvent.Checked || checkBox_BaseSettings.Checked ||
					checkBox_GasMix.Checked || checkBox_MetroSettings.Checked || checkBox_ArchChanges.Checked)
					_MakeTabPagesWithTables();
			}
		}

		private void checkBox_XData_CheckedChanged(object sender, EventArgs e)
		{
			// Особенности работы
			CheckBox cb = (CheckBox)sender;
			// Shared by every option checkbox, including changes made in code elsewhere. The data
			// checkbox also drives the reverse-flow checkbox and clears its own result icon.
			if (cb == checkBox_ArchData)
			{
				cb.Image = null;
				if (cb.Checked)
				{
					// When reverse support is unknown (null), the reverse option is disabled.
					if (m_ReverseFlowEnabled != null)
					{
						checkBox_ShowReverseData.Enabled = true;
						checkBox_ShowReverseData.Checked = (bool)m_ReverseFlowEnabled;
					}
					else
					{
						checkBox_ShowReverseData.Checked = false;
						checkBox_ShowReverseData.Enabled = false;
					}
				}
				else
				{
					checkBox_ShowReverseData.Enabled = false;
					checkBox_ShowReverseData.Checked = false;
				}
			}
			// Every change rebuilds the tab pages, which reconfigures and empties the affected
			// tables.
			_MakeTabPagesWithTables();
			button_Start.Enabled = label_SerialNumber.Text.Length != 0 && (checkBox_ArchData.Checked || checkBox_ShowReverseData.Checked) ||
				checkBox_ArcEvent.Checked || checkBox_BaseSettings.Checked ||
				checkBox_GasMix.Checked || checkBox_MetroSettings.Checked || checkBox_ArchChanges.Checked;
		}

		private void buttonCancelReadArch_Click(object sender, EventArgs e)
		{
			// Only the flag is cleared. The running task finishes, and the done callback then
			// stops chaining and unlocks the form.
			mv_WorkEnabled = false;
			Button tmpBtn = sender as Button;
			if (tmpBtn.Text.Length != 0) tmpBtn.Text = @"Отмена..";
			tmpBtn.Enabled = false;
			tmpBtn.Invalidate();
			// Repaints now so the disabled state shows at once.
			Update();
		}

		private void dataGridView_ArchData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks give negative indices and are ignored.
			if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
			try
			{
				DataGridView dataGridView = sender as DataGridView;
				if (dataGridView != null && dataGridView.Columns[e.ColumnIndex].Tag is SlaveVar_Flags)
				{
					DataGridViewCell initCell = dataGridView[e.ColumnIndex, e.RowIndex];
					if (initCell.Value != null)
					{
						SlaveVar_Flags tableStorageRef = (SlaveVar_Flags)dataGridView.Columns[e.ColumnIndex].Tag;
						object gotValue;
						// The cell text is parsed back into a flags value. Only a UInt64 result
						// opens the decoding dialog, which uses the column's variable object.
						if (tableStorageRef.TryLoadFormattedValueAndWriteToBuf(initCell.Value.ToString(), null, 0, out gotValue))
						{
							if (gotValue is UInt64)
							{
								tableStorageRef.VariableValue = (UInt64)gotValue;
								tableStorageRef.GetSpecialViewAndEditingControl(true).ShowDialog();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are written to the event log, not shown to the user.
				EventLogger.AddLog(EventLogger.EventTypeEnum.Error,
					"UserControl_Reports.dataGridView_ArchData_CellDoubleClick", ex.Message);
			}
		}
		private void dataGridView_AlarmEvents_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
			try
			{
				DataGridView dataGridView = sender as DataGridView;
                // Here the flags variable comes from the row Tag, set when the event row was
                // added.
                if (dataGridView != null && dataGridView.Rows[e.RowIndex].Tag is SlaveVar_Flags)
                {
                    DataGridViewCell initCell = dataGridView[e.ColumnIndex, e.RowIndex];
                    if (initCell.Value != null)
                    {
                        SlaveVar_Flags tableStorageRef = (SlaveVar_Flags)dataGridView.Rows[e.RowIndex].Tag;
						object gotValue;
						if (tableStorageRef.TryLoadFormattedValueAndWriteToBuf(initCell.Value.ToString(), null, 0, out gotValue))
						{
							if (gotValue is UInt64)
							{
								tableStorageRef.VariableValue = (UInt64)gotValue;
								tableStorageRef.GetSpecialViewAndEditingControl(true).ShowDialog();
							}
						}
                    }
                }
			}
			catch (Exception ex)
			{
				EventLogger.AddLog(EventLogger.EventTypeEnum.Error,
					"UserControl_Reports.dataGridView_AlarmEvents_CellDoubleClick", ex.Message);
			}
		}
		#endregion

		private void UserControl_Reports_Resize(object sender, EventArgs e)
		{
			// Below 550 px the cancel and print buttons become square icon buttons. Their texts
			// are kept in Tag, which also marks compact mode so the change is applied only once.
			if (Height < 550)
			{
				if (button_Cancel.Tag == null)
				{
					button_Cancel.Tag = button_Cancel.Text;
					button_Cancel.Text = String.Empty;
					button_Cancel.Width = button_Cancel.Height;
					button_PrintReport.Tag = button_PrintReport.Text;
					button_PrintReport.Text = String.Empty;
					button_PrintReport.Width = button_PrintReport.Height;
					button_PrintReport.Location = new Point(button_Cancel.Location.X + button_Cancel.Width + 15, button_Cancel.Location.Y);
				}
			}
			else
			{
				// Restores the texts and the fixed layout positions.
				if (button_Cancel.Tag is String)
				{
					button_Cancel.Text = (String)button_Cancel.Tag;
					button_PrintReport.Text = (String)button_PrintReport.Tag;
					button_Cancel.Width = 125;
					button_PrintReport.Location = new Point(6, 505);
					button_PrintReport.Width = button_Start.Width;
					button_Cancel.Tag = null;
					button_PrintReport.Tag = null;
				}
			}
		}

		private void UserControl_Reports_VisibleChanged(object sender, EventArgs e)
		{
			if(this.Visible)
			{
				// Saved selections are applied on every show.
				if (m_MySettings == null) m_MySettings = new UserControlSettingsContainer();
				ApplyMySettings();

				// A restart is considered when the host form is not closing and the last assigned
				// device differs from the accepted one.
				bool restart_procedure = m_MainForm_Features != null && !m_MainForm_Features.FormClosing && !(m_SlaveDeviceRef_prev == m_SlaveDeviceRef);
				if (restart_procedure)
				{
					// Таблицы содержат ранее сформированный отчёт. Спрашиваем - очищать?
					if ((m_TableArchiveChanges != null && m_TableArchiveChanges.RowCount > 0) ||
						(m_TableArchiveData != null && m_TableArchiveData.RowCount > 0) ||
						(m_TableArchiveEvents != null && m_TableArchiveEvents.RowCount > 0) ||
						(m_TableSettingsCommon != null && m_TableSettingsCommon.RowCount > 0) ||
						(m_TableSettingsGasMix != null && m_TableSettingsGasMix.RowCount > 0) ||
						m_TableSettingsMetrologic != null && m_TableSettingsMetrologic.RowCount > 0)
					{
						DialogResult quest = MessageBox.Show("Таблицы данных содержат информацию, сформированную ранее. Очистить таблицы?",
						 "Внимание!!!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
						if (quest == System.Windows.Forms.DialogResult.Yes)
						{
							if (m_TableArchiveChanges != null) m_TableArchiveChanges.Rows.Clear();
							if (m_TableArchiveData != null) m_TableArchiveData.Rows.Clear();
							if (m_TableArchiveEvents != null) m_TableArchiveEvents.Rows.Clear();
							if (m_TableSettingsCommon != null) m_TableSettingsCommon.Rows.Clear();
							if (m_TableSettingsGasMix != null) m_TableSettingsGasMix.Rows.Clear();
							if (m_TableSettingsMetrologic != null) m_TableSettingsMetrologic.Rows.Clear();
						}
						// Declining to clear keeps the tables and skips the restart.
						restart_procedure = quest == System.Windows.Forms.DialogResult.Yes;
					}
				}

				// Identification also runs when a device is set but no serial number is shown yet.
				if (restart_procedure || (label_SerialNumber.Text.Length == 0 && m_SlaveDeviceRef != null))
					button_UpdateDevInfo_Click(button_UpdateDevInfo, EventArgs.Empty);
			}
			else
			{
				// Selections are saved each time the control is hidden.
				UpdateMySettings();
			}
		}

		private void comboBox_Channel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The contract hour label is updated from the chosen channel only while the box is
			// enabled. A channel without a contract hour leaves the label unchanged.
			if (((ComboBox)sender).Enabled && m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo != null && comboBox_Channel.SelectedItem != null)
			{
				var activeChannelsInfo = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo.ActiveChannels;
				if (activeChannelsInfo != null)
				{
					String selIndex = comboBox_Channel.GetItemText(comboBox_Channel.SelectedItem);
					for (int i = 0; i < activeChannelsInfo.Length; i++)
					{
						if (activeChannelsInfo[i].Value.ChannelName == selIndex)
						{
							Int32? tazDelta = activeChannelsInfo[i].Value.ContractHour;
							if (tazDelta == null) break;
							label_ContractHour.Text = tazDelta.Value.ToString();
							break;
						}
					}
				}
			}
		}

		private void button_PrintReport_Click(object sender, EventArgs e)
		{
			// The print dialog reads this control through IPrintableForm.
			Form_PrintAndPreview printForm = new Form_PrintAndPreview(this);
			printForm.ShowDialog();
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Designer fields, created by InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ComboBox comboBox_AvailableReports;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dateTimePickerLast;
		private System.Windows.Forms.Label labelLast;
		private System.Windows.Forms.DateTimePicker dateTimePickerFirst;
		private System.Windows.Forms.Label label_First;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBox_Channel;
		private System.Windows.Forms.CheckBox checkBox_ArcEvent;
		private System.Windows.Forms.CheckBox checkBox_ArchData;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBox_MetroSettings;
		private System.Windows.Forms.CheckBox checkBox_GasMix;
		private System.Windows.Forms.CheckBox checkBox_BaseSettings;
		private System.Windows.Forms.Button button_SelectAllAvailables;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label_DeviceDateTime;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label_SerialNumber;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label_ContractHour;
		private System.Windows.Forms.Label label_ClockDelta;
		private System.Windows.Forms.Button button_UpdateDevInfo;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Button button_Start;
		private System.Windows.Forms.CheckBox checkBox_ShowReverseData;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage_ArchiveData;
		private System.Windows.Forms.TabPage tabPage_ArchiveEvents;
		private System.Windows.Forms.TabPage tabPage_Settings_Common;
		private System.Windows.Forms.TabPage tabPage_Settings_GasMix;
		private System.Windows.Forms.TabPage tabPage_Settings_Metrologic;
		private System.Windows.Forms.Button button_PrintReport;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.TabPage tabPage_ArchiveChanges;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.TabPage tabPage_ArchiveDataReverse;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_GM;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SaveToFile;
		private System.Windows.Forms.CheckBox checkBox_ArchChanges;

		/// <summary>
		/// Designer layout. It also wires the handlers used above: all option checkboxes share
		/// checkBox_XData_CheckedChanged, and the Load, VisibleChanged and Resize handlers are
		/// hooked up here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl_Reports));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.button_PrintReport = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button_UpdateDevInfo = new System.Windows.Forms.Button();
			this.label_SerialNumber = new System.Windows.Forms.Label();
			this.label_ContractHour = new System.Windows.Forms.Label();
			this.label_ClockDelta = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label_DeviceDateTime = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.button_Start = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBox_ArchChanges = new System.Windows.Forms.CheckBox();
			this.checkBox_ShowReverseData = new System.Windows.Forms.CheckBox();
			this.button_SelectAllAvailables = new System.Windows.Forms.Button();
			this.checkBox_MetroSettings = new System.Windows.Forms.CheckBox();
			this.checkBox_GasMix = new System.Windows.Forms.CheckBox();
			this.checkBox_BaseSettings = new System.Windows.Forms.CheckBox();
			this.checkBox_ArcEvent = new System.Windows.Forms.CheckBox();
			this.checkBox_ArchData = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBox_Channel = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.dateTimePickerLast = new System.Windows.Forms.DateTimePicker();
			this.comboBox_AvailableReports = new System.Windows.Forms.ComboBox();
			this.labelLast = new System.Windows.Forms.Label();
			this.dateTimePickerFirst = new System.Windows.Forms.DateTimePicker();
			this.label_First = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage_ArchiveData = new System.Windows.Forms.TabPage();
			this.tabPage_ArchiveDataReverse = new System.Windows.Forms.TabPage();
			this.tabPage_ArchiveEvents = new System.Windows.Forms.TabPage();
			this.tabPage_ArchiveChanges = new System.Windows.Forms.TabPage();
			this.tabPage_Settings_Common = new System.Windows.Forms.TabPage();
			this.tabPage_Settings_GasMix = new System.Windows.Forms.TabPage();
			this.tabPage_Settings_Metrologic = new System.Windows.Forms.TabPage();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.contextMenuStrip_GM = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem_SaveToFile = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.contextMenuStrip_GM.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.progressBar1);
			this.splitContainer1.Panel1.Controls.Add(this.button_PrintReport);
			this.splitContainer1.Panel1.Controls.Add(this.button_Cancel);
			this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
			this.splitContainer1.Panel1.Controls.Add(this.button_Start);
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			this.splitContainer1.Size = new System.Drawing.Size(900, 550);
			this.splitContainer1.SplitterDistance = 305;
			this.splitContainer1.TabIndex = 0;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(6, 505);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(291, 42);
			this.progressBar1.Step = 2;
			this.progressBar1.TabIndex = 37;
			this.progressBar1.Visible = false;
			// 
			// button_PrintReport
			// 
			this.button_PrintReport.Enabled = false;
			this.button_PrintReport.Image = ((System.Drawing.Image)(resources.GetObject("button_PrintReport.Image")));
			this.button_PrintReport.Location = new System.Drawing.Point(6, 505);
			this.button_PrintReport.Name = "button_PrintReport";
			this.button_PrintReport.Size = new System.Drawing.Size(129, 42);
			this.button_PrintReport.TabIndex = 36;
			this.button_PrintReport.Text = "Печать";
			this.button_PrintReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.button_PrintReport.UseVisualStyleBackColor = true;
			this.button_PrintReport.Click += new System.EventHandler(this.button_PrintReport_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.Enabled = false;
			this.button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("button_Cancel.Image")));
			this.button_Cancel.Location = new System.Drawing.Point(172, 457);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(125, 42);
			this.button_Cancel.TabIndex = 35;
			this.button_Cancel.Text = "Отмена";
			this.button_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.buttonCancelReadArch_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.button_UpdateDevInfo);
			this.groupBox2.Controls.Add(this.label_SerialNumber);
			this.groupBox2.Controls.Add(this.label_ContractHour);
			this.groupBox2.Controls.Add(this.label_ClockDelta);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label_DeviceDateTime);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(303, 135);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Об устройстве";
			// 
			// button_UpdateDevInfo
			// 
			this.button_UpdateDevInfo.Image = ((System.Drawing.Image)(resources.GetObject("button_UpdateDevInfo.Image")));
			this.button_UpdateDevInfo.Location = new System.Drawing.Point(264, 75);
			this.button_UpdateDevInfo.Name = "button_UpdateDevInfo";
			this.button_UpdateDevInfo.Size = new System.Drawing.Size(32, 26);
			this.button_UpdateDevInfo.TabIndex = 10;
			this.button_UpdateDevInfo.UseVisualStyleBackColor = true;
			this.button_UpdateDevInfo.Click += new System.EventHandler(this.button_UpdateDevInfo_Click);
			// 
			// label_SerialNumber
			// 
			this.label_SerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_SerialNumber.Location = new System.Drawing.Point(122, 105);
			this.label_SerialNumber.Name = "label_SerialNumber";
			this.label_SerialNumber.Size = new System.Drawing.Size(175, 22);
			this.label_SerialNumber.TabIndex = 9;
			this.label_SerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.label_SerialNumber, "Дата/время по часам устройства");
			// 
			// label_ContractHour
			// 
			this.label_ContractHour.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_ContractHour.Location = new System.Drawing.Point(196, 77);
			this.label_ContractHour.Name = "label_ContractHour";
			this.label_ContractHour.Size = new System.Drawing.Size(53, 22);
			this.label_ContractHour.TabIndex = 8;
			this.label_ContractHour.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.label_ContractHour, "Дата/время по часам устройства");
			// 
			// label_ClockDelta
			// 
			this.label_ClockDelta.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_ClockDelta.Location = new System.Drawing.Point(196, 49);
			this.label_ClockDelta.Name = "label_ClockDelta";
			this.label_ClockDelta.Size = new System.Drawing.Size(100, 22);
			this.label_ClockDelta.TabIndex = 7;
			this.label_ClockDelta.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.label_ClockDelta, "Дата/время по часам устройства");
			// 
			// label9
			// 
			this.label9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label9.ImageIndex = 1;
			this.label9.ImageList = this.imageList1;
			this.label9.Location = new System.Drawing.Point(3, 78);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(20, 20);
			this.label9.TabIndex = 6;
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "chronometer_32.png");
			this.imageList1.Images.SetKeyName(1, "calculator.ico");
			this.imageList1.Images.SetKeyName(2, "information-italic-icon.png");
			this.imageList1.Images.SetKeyName(3, "DeviceInfo.png");
			// 
			// label_DeviceDateTime
			// 
			this.label_DeviceDateTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_DeviceDateTime.Location = new System.Drawing.Point(122, 21);
			this.label_DeviceDateTime.Name = "label_DeviceDateTime";
			this.label_DeviceDateTime.Size = new System.Drawing.Size(175, 22);
			this.label_DeviceDateTime.TabIndex = 2;
			this.label_DeviceDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.label_DeviceDateTime, "Дата/время по часам устройства");
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(25, 80);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(108, 17);
			this.label7.TabIndex = 1;
			this.label7.Text = "Расчётный час";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label10
			// 
			this.label10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label10.ImageIndex = 3;
			this.label10.ImageList = this.imageList1;
			this.label10.Location = new System.Drawing.Point(3, 106);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(20, 20);
			this.label10.TabIndex = 3;
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(25, 108);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 17);
			this.label6.TabIndex = 0;
			this.label6.Text = "Зав. номер";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label12
			// 
			this.label12.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label12.ImageIndex = 0;
			this.label12.ImageList = this.imageList1;
			this.label12.Location = new System.Drawing.Point(3, 22);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(20, 20);
			this.label12.TabIndex = 5;
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 52);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(184, 17);
			this.label5.TabIndex = 0;
			this.label5.Text = "Разница хода часов c ЭВМ";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(25, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(86, 17);
			this.label3.TabIndex = 0;
			this.label3.Text = "Дата/время";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_Start
			// 
			this.button_Start.Enabled = false;
			this.button_Start.Image = ((System.Drawing.Image)(resources.GetObject("button_Start.Image")));
			this.button_Start.Location = new System.Drawing.Point(6, 457);
			this.button_Start.Name = "button_Start";
			this.button_Start.Size = new System.Drawing.Size(150, 42);
			this.button_Start.TabIndex = 35;
			this.button_Start.Text = "Сформировать";
			this.button_Start.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.button_Start.UseVisualStyleBackColor = true;
			this.button_Start.Click += new System.EventHandler(this.button_Start_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBox_ArchChanges);
			this.groupBox1.Controls.Add(this.checkBox_ShowReverseData);
			this.groupBox1.Controls.Add(this.button_SelectAllAvailables);
			this.groupBox1.Controls.Add(this.checkBox_MetroSettings);
			this.groupBox1.Controls.Add(this.checkBox_GasMix);
			this.groupBox1.Controls.Add(this.checkBox_BaseSettings);
			this.groupBox1.Controls.Add(this.checkBox_ArcEvent);
			this.groupBox1.Controls.Add(this.checkBox_ArchData);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.comboBox_Channel);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.dateTimePickerLast);
			this.groupBox1.Controls.Add(this.comboBox_AvailableReports);
			this.groupBox1.Controls.Add(this.labelLast);
			this.groupBox1.Controls.Add(this.dateTimePickerFirst);
			this.groupBox1.Controls.Add(this.label_First);
			this.groupBox1.Location = new System.Drawing.Point(0, 141);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(303, 310);
			this.groupBox1.TabIndex = 26;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Параметры отчёта";
			// 
			// checkBox_ArchChanges
			// 
			this.checkBox_ArchChanges.Enabled = false;
			this.checkBox_ArchChanges.Location = new System.Drawing.Point(150, 276);
			this.checkBox_ArchChanges.Name = "checkBox_ArchChanges";
			this.checkBox_ArchChanges.Size = new System.Drawing.Size(155, 25);
			this.checkBox_ArchChanges.TabIndex = 36;
			this.checkBox_ArchChanges.Text = "Журнал изменений";
			this.checkBox_ArchChanges.UseVisualStyleBackColor = true;
			this.checkBox_ArchChanges.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// checkBox_ShowReverseData
			// 
			this.checkBox_ShowReverseData.Enabled = false;
			this.checkBox_ShowReverseData.Location = new System.Drawing.Point(12, 190);
			this.checkBox_ShowReverseData.Name = "checkBox_ShowReverseData";
			this.checkBox_ShowReverseData.Size = new System.Drawing.Size(253, 25);
			this.checkBox_ShowReverseData.TabIndex = 35;
			this.checkBox_ShowReverseData.Text = "Вкл. данные по обратному потоку";
			this.checkBox_ShowReverseData.UseVisualStyleBackColor = true;
			this.checkBox_ShowReverseData.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// button_SelectAllAvailables
			// 
			this.button_SelectAllAvailables.Enabled = false;
			this.button_SelectAllAvailables.Location = new System.Drawing.Point(185, 217);
			this.button_SelectAllAvailables.Name = "button_SelectAllAvailables";
			this.button_SelectAllAvailables.Size = new System.Drawing.Size(112, 54);
			this.button_SelectAllAvailables.TabIndex = 34;
			this.button_SelectAllAvailables.Text = "Выбрать все";
			this.button_SelectAllAvailables.UseVisualStyleBackColor = true;
			this.button_SelectAllAvailables.Click += new System.EventHandler(this.button_SelectAllAvailables_Click);
			// 
			// checkBox_MetroSettings
			// 
			this.checkBox_MetroSettings.Enabled = false;
			this.checkBox_MetroSettings.Location = new System.Drawing.Point(150, 163);
			this.checkBox_MetroSettings.Name = "checkBox_MetroSettings";
			this.checkBox_MetroSettings.Size = new System.Drawing.Size(154, 25);
			this.checkBox_MetroSettings.TabIndex = 33;
			this.checkBox_MetroSettings.Text = "Метрол. настройки";
			this.checkBox_MetroSettings.UseVisualStyleBackColor = true;
			this.checkBox_MetroSettings.Visible = false;
			this.checkBox_MetroSettings.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// checkBox_GasMix
			// 
			this.checkBox_GasMix.Enabled = false;
			this.checkBox_GasMix.Location = new System.Drawing.Point(4, 248);
			this.checkBox_GasMix.Name = "checkBox_GasMix";
			this.checkBox_GasMix.Size = new System.Drawing.Size(105, 25);
			this.checkBox_GasMix.TabIndex = 32;
			this.checkBox_GasMix.Text = "Состав газа";
			this.checkBox_GasMix.UseVisualStyleBackColor = true;
			this.checkBox_GasMix.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// checkBox_BaseSettings
			// 
			this.checkBox_BaseSettings.Enabled = false;
			this.checkBox_BaseSettings.Location = new System.Drawing.Point(4, 219);
			this.checkBox_BaseSettings.Name = "checkBox_BaseSettings";
			this.checkBox_BaseSettings.Size = new System.Drawing.Size(167, 25);
			this.checkBox_BaseSettings.TabIndex = 31;
			this.checkBox_BaseSettings.Text = "Основные настройки";
			this.checkBox_BaseSettings.UseVisualStyleBackColor = true;
			this.checkBox_BaseSettings.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// checkBox_ArcEvent
			// 
			this.checkBox_ArcEvent.Enabled = false;
			this.checkBox_ArcEvent.Location = new System.Drawing.Point(4, 276);
			this.checkBox_ArcEvent.Name = "checkBox_ArcEvent";
			this.checkBox_ArcEvent.Size = new System.Drawing.Size(227, 25);
			this.checkBox_ArcEvent.TabIndex = 30;
			this.checkBox_ArcEvent.Text = "Журнал событий";
			this.checkBox_ArcEvent.UseVisualStyleBackColor = true;
			this.checkBox_ArcEvent.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// checkBox_ArchData
			// 
			this.checkBox_ArchData.Enabled = false;
			this.checkBox_ArchData.Image = Properties.Resources.exclamation_16x;
			this.checkBox_ArchData.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBox_ArchData.Location = new System.Drawing.Point(4, 163);
			this.checkBox_ArchData.Name = "checkBox_ArchData";
			this.checkBox_ArchData.Size = new System.Drawing.Size(140, 25);
			this.checkBox_ArchData.TabIndex = 29;
			this.checkBox_ArchData.Text = "Архив данных";
			this.checkBox_ArchData.UseVisualStyleBackColor = true;
			this.checkBox_ArchData.CheckedChanged += new System.EventHandler(this.checkBox_XData_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(10, 137);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 17);
			this.label2.TabIndex = 28;
			this.label2.Text = "Сведения для построения отчёта";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 53);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(49, 17);
			this.label4.TabIndex = 27;
			this.label4.Text = "Канал";
			// 
			// comboBox_Channel
			// 
			this.comboBox_Channel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Channel.FormattingEnabled = true;
			this.comboBox_Channel.Location = new System.Drawing.Point(85, 50);
			this.comboBox_Channel.Margin = new System.Windows.Forms.Padding(4);
			this.comboBox_Channel.Name = "comboBox_Channel";
			this.comboBox_Channel.Size = new System.Drawing.Size(211, 24);
			this.comboBox_Channel.TabIndex = 26;
			this.comboBox_Channel.SelectedIndexChanged += new System.EventHandler(this.comboBox_Channel_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Cursor = System.Windows.Forms.Cursors.Default;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Location = new System.Drawing.Point(4, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 20);
			this.label1.TabIndex = 21;
			this.label1.Text = "Отчёт";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dateTimePickerLast
			// 
			this.dateTimePickerLast.Location = new System.Drawing.Point(122, 110);
			this.dateTimePickerLast.MinDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerLast.Name = "dateTimePickerLast";
			this.dateTimePickerLast.Size = new System.Drawing.Size(175, 23);
			this.dateTimePickerLast.TabIndex = 25;
			// 
			// comboBox_AvailableReports
			// 
			this.comboBox_AvailableReports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_AvailableReports.FormattingEnabled = true;
			this.comboBox_AvailableReports.Location = new System.Drawing.Point(85, 20);
			this.comboBox_AvailableReports.Name = "comboBox_AvailableReports";
			this.comboBox_AvailableReports.Size = new System.Drawing.Size(212, 24);
			this.comboBox_AvailableReports.TabIndex = 1;
			this.comboBox_AvailableReports.SelectedIndexChanged += new System.EventHandler(this.comboBox_AvailableReports_SelectedIndexChanged);
			// 
			// labelLast
			// 
			this.labelLast.AutoSize = true;
			this.labelLast.Location = new System.Drawing.Point(21, 113);
			this.labelLast.Name = "labelLast";
			this.labelLast.Size = new System.Drawing.Size(26, 17);
			this.labelLast.TabIndex = 24;
			this.labelLast.Text = "По";
			this.labelLast.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateTimePickerFirst
			// 
			this.dateTimePickerFirst.Location = new System.Drawing.Point(122, 81);
			this.dateTimePickerFirst.MinDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerFirst.Name = "dateTimePickerFirst";
			this.dateTimePickerFirst.Size = new System.Drawing.Size(175, 23);
			this.dateTimePickerFirst.TabIndex = 23;
			// 
			// label_First
			// 
			this.label_First.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label_First.Location = new System.Drawing.Point(22, 82);
			this.label_First.Name = "label_First";
			this.label_First.Size = new System.Drawing.Size(85, 20);
			this.label_First.TabIndex = 22;
			this.label_First.Text = "Д/М";
			this.label_First.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage_ArchiveData);
			this.tabControl1.Controls.Add(this.tabPage_ArchiveDataReverse);
			this.tabControl1.Controls.Add(this.tabPage_ArchiveEvents);
			this.tabControl1.Controls.Add(this.tabPage_ArchiveChanges);
			this.tabControl1.Controls.Add(this.tabPage_Settings_Common);
			this.tabControl1.Controls.Add(this.tabPage_Settings_GasMix);
			this.tabControl1.Controls.Add(this.tabPage_Settings_Metrologic);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.ImageList = this.imageList2;
			this.tabControl1.ItemSize = new System.Drawing.Size(123, 32);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(591, 550);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage_ArchiveData
			// 
			this.tabPage_ArchiveData.ImageIndex = 0;
			this.tabPage_ArchiveData.Location = new System.Drawing.Point(4, 36);
			this.tabPage_ArchiveData.Name = "tabPage_ArchiveData";
			this.tabPage_ArchiveData.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_ArchiveData.Size = new System.Drawing.Size(583, 510);
			this.tabPage_ArchiveData.TabIndex = 0;
			this.tabPage_ArchiveData.Tag = "";
			this.tabPage_ArchiveData.Text = "Архив данных";
			this.tabPage_ArchiveData.UseVisualStyleBackColor = true;
			// 
			// tabPage_ArchiveDataReverse
			// 
			this.tabPage_ArchiveDataReverse.ImageIndex = 7;
			this.tabPage_ArchiveDataReverse.Location = new System.Drawing.Point(4, 36);
			this.tabPage_ArchiveDataReverse.Name = "tabPage_ArchiveDataReverse";
			this.tabPage_ArchiveDataReverse.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_ArchiveDataReverse.Size = new System.Drawing.Size(583, 510);
			this.tabPage_ArchiveDataReverse.TabIndex = 6;
			this.tabPage_ArchiveDataReverse.Text = "Архив данных (реверс)";
			this.tabPage_ArchiveDataReverse.UseVisualStyleBackColor = true;
			// 
			// tabPage_ArchiveEvents
			// 
			this.tabPage_ArchiveEvents.ImageIndex = 1;
			this.tabPage_ArchiveEvents.Location = new System.Drawing.Point(4, 36);
			this.tabPage_ArchiveEvents.Name = "tabPage_ArchiveEvents";
			this.tabPage_ArchiveEvents.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_ArchiveEvents.Size = new System.Drawing.Size(583, 510);
			this.tabPage_ArchiveEvents.TabIndex = 1;
			this.tabPage_ArchiveEvents.Tag = "";
			this.tabPage_ArchiveEvents.Text = "Журнал событий";
			this.tabPage_ArchiveEvents.UseVisualStyleBackColor = true;
			// 
			// tabPage_ArchiveChanges
			// 
			this.tabPage_ArchiveChanges.ImageIndex = 6;
			this.tabPage_ArchiveChanges.Location = new System.Drawing.Point(4, 36);
			this.tabPage_ArchiveChanges.Name = "tabPage_ArchiveChanges";
			this.tabPage_ArchiveChanges.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_ArchiveChanges.Size = new System.Drawing.Size(583, 510);
			this.tabPage_ArchiveChanges.TabIndex = 5;
			this.tabPage_ArchiveChanges.Text = "Журнал изменений";
			this.tabPage_ArchiveChanges.UseVisualStyleBackColor = true;
			// 
			// tabPage_Settings_Common
			// 
			this.tabPage_Settings_Common.ImageIndex = 2;
			this.tabPage_Settings_Common.Location = new System.Drawing.Point(4, 36);
			this.tabPage_Settings_Common.Name = "tabPage_Settings_Common";
			this.tabPage_Settings_Common.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Settings_Common.Size = new System.Drawing.Size(583, 510);
			this.tabPage_Settings_Common.TabIndex = 2;
			this.tabPage_Settings_Common.Tag = "";
			this.tabPage_Settings_Common.Text = "Настройки";
			this.tabPage_Settings_Common.UseVisualStyleBackColor = true;
			// 
			// tabPage_Settings_GasMix
			// 
			this.tabPage_Settings_GasMix.ImageIndex = 5;
			this.tabPage_Settings_GasMix.Location = new System.Drawing.Point(4, 36);
			this.tabPage_Settings_GasMix.Name = "tabPage_Settings_GasMix";
			this.tabPage_Settings_GasMix.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Settings_GasMix.Size = new System.Drawing.Size(583, 510);
			this.tabPage_Settings_GasMix.TabIndex = 3;
			this.tabPage_Settings_GasMix.Text = "Состав газа";
			this.tabPage_Settings_GasMix.UseVisualStyleBackColor = true;
			// 
			// tabPage_Settings_Metrologic
			// 
			this.tabPage_Settings_Metrologic.ImageIndex = 4;
			this.tabPage_Settings_Metrologic.Location = new System.Drawing.Point(4, 36);
			this.tabPage_Settings_Metrologic.Name = "tabPage_Settings_Metrologic";
			this.tabPage_Settings_Metrologic.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Settings_Metrologic.Size = new System.Drawing.Size(583, 510);
			this.tabPage_Settings_Metrologic.TabIndex = 4;
			this.tabPage_Settings_Metrologic.Text = "Метрол. настройки";
			this.tabPage_Settings_Metrologic.UseVisualStyleBackColor = true;
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "Архив1.png");
			this.imageList2.Images.SetKeyName(1, "warning.png");
			this.imageList2.Images.SetKeyName(2, "settings.png");
			this.imageList2.Images.SetKeyName(3, "DevicePar5ams.png");
			this.imageList2.Images.SetKeyName(4, "Параметры48.png");
			this.imageList2.Images.SetKeyName(5, "gas.png");
			this.imageList2.Images.SetKeyName(6, "001_30.png");
			this.imageList2.Images.SetKeyName(7, "refresh1.png");
			// 
			// toolTip1
			// 
			this.toolTip1.ToolTipTitle = "Подсказка";
			// 
			// contextMenuStrip_GM
			// 
			this.contextMenuStrip_GM.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.contextMenuStrip_GM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem_SaveToFile});
			this.contextMenuStrip_GM.Name = "contextMenuStrip_GM";
			this.contextMenuStrip_GM.Size = new System.Drawing.Size(209, 30);
			this.contextMenuStrip_GM.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_GM_Opening);
			// 
			// toolStripMenuItem_SaveToFile
			// 
			this.toolStripMenuItem_SaveToFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_SaveToFile.Image")));
			this.toolStripMenuItem_SaveToFile.Name = "toolStripMenuItem_SaveToFile";
			this.toolStripMenuItem_SaveToFile.Size = new System.Drawing.Size(208, 26);
			this.toolStripMenuItem_SaveToFile.Text = "Сохранить в файл";
			this.toolStripMenuItem_SaveToFile.Click += new System.EventHandler(this.toolStripMenuItem_SaveToFile_Click);
			// 
			// UserControl_Reports
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.splitContainer1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(900, 500);
			this.Name = "UserControl_Reports";
			this.Size = new System.Drawing.Size(900, 550);
			this.Load += new System.EventHandler(this.UserControl_Reports_Load);
			this.VisibleChanged += new System.EventHandler(this.UserControl_Reports_VisibleChanged);
			this.Resize += new System.EventHandler(this.UserControl_Reports_Resize);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.contextMenuStrip_GM.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
