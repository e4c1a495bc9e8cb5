/*
 * Builds an on-screen diagnostic report for an ultrasonic flowmeter from data held in static
 * members of Diag_Std. On load, the form picks the newest entry in Diag_Std.Report_Info and counts
 * its "■" markers. It also counts alarm and warning suffixes in the SetPointDataList entry at the
 * same index, then writes a summary text from those counts. Next it binds the lists as named data
 * sources, decodes beam waveforms when the reference database is of the extended type, sets report
 * parameters and renders. The Apply button writes the edited note and file name back into Diag_Std
 * and re-renders, so the values carry over to the next time the form opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Drawing.Imaging;

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Report : Form
    {
        /// <summary>Конструктор формы</summary>
        public Diag_Report()
        {
            InitializeComponent();
        }
        /// <summary>Загрузка формы</summary>
        private void Diag_Report_Load(object sender, EventArgs e)
        {
            // The wait cursor stays until the report has been filled and refreshed at the end of
            // this handler.
            this.Cursor = Cursors.WaitCursor;

            #region Заполнинение номера прибора и отчета, дополнительной технической информации,  добавление информации о настройках расходомера
            // Prefills the note box only when a note is stored, so an empty or null note leaves
            // the box as the designer created it.
            if (!String.IsNullOrEmpty(Diag_Std.ReportNote))
            {
                textBox_ReportNote.Text = Diag_Std.ReportNote;
            }

            string Report_Info = "";
            int lastIndex = 0;
            int itemIndex = 0;
            // Report_Info must hold at least one entry, because element 0 seeds the running
            // maximum before the loop compares the others.
            DateTime max_datetime = Convert.ToDateTime(Diag_Std.Report_Info[0].DateTime);

            foreach (report_info item in Diag_Std.Report_Info)
            {
                // The comparison is strict, so on equal timestamps the earliest entry wins. With
                // times 10:00, 12:00 and 12:00, lastIndex ends as 1.
                if (Convert.ToDateTime(item.DateTime) > max_datetime)
                {
                    max_datetime = Convert.ToDateTime(item.DateTime);
                    lastIndex = itemIndex;
                }
                itemIndex++;
            }

            int index_ns = 0;
            // Each "■" string in the newest entry's NS list counts as one active
            // emergency-situation flag for point 1 of the summary.
            foreach (string item in Diag_Std.Report_Info[lastIndex].NS)
            {
                if (item == "■")
                {
                    index_ns++;
                }
            }

            int index_alarm = 0;
            int type_alarm = 0;

            // SetPointDataList is indexed with the position found in Report_Info, so the two lists
            // are taken to run in parallel.
            SetPointData item_tmp = Diag_Std.SetPointDataList[lastIndex];
            // Each of the nine values below is classified by its last three characters: "[X]" adds
            // to the alarm count, "[!]" adds to the warning count, and any other ending adds to
            // neither. For example, "12.5 [X]" raises index_alarm by 1. Each value must be at
            // least three characters long for Substring to succeed.
            switch (item_tmp.ProfileValue.Substring(item_tmp.ProfileValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.SymmetryValue.Substring(item_tmp.SymmetryValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.TurbulenceValue.Substring(item_tmp.TurbulenceValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.SoundValue.Substring(item_tmp.SoundValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.GasValue.Substring(item_tmp.GasValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.VoltageValue.Substring(item_tmp.VoltageValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.BatteryValue.Substring(item_tmp.BatteryValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.SignalNoiseValue.Substring(item_tmp.SignalNoiseValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            switch (item_tmp.TemperatureValue.Substring(item_tmp.TemperatureValue.Length - 3, 3))
            {
                case "[X]":
                    index_alarm++;
                    break;

                case "[!]":
                    type_alarm++;
                    break;
            }

            // The summary is passed to the report as the single "Total" parameter. It states the
            // newest timestamp, the serial number and the three counts.
            Report_Info += "    На " + max_datetime.ToString("dd.MM.yyy HH:mm:ss") + " ультразвуковой расходомер (S/N: " + Diag_Std.Report_Info[lastIndex].ZNumber + ").\n";
            Report_Info += "    1. Состояние по нештатным ситуациям: " + (index_ns).ToString() + ";\n";
            Report_Info += "    2. Выход за нормативные параметры: АВАРИЯ = " + index_alarm.ToString() + " парам., ПРЕДУПРЕЖДЕНИЕ = " + type_alarm.ToString() + " парам.;\n";

            // Exactly one of the four conditions below holds, so the text always gets a single
            // point 3. All counts at zero, for instance, gives the fault-free sentence, while ns=2
            // with alarm=1 gives the last one.
            if (index_ns == 0 && index_alarm == 0 && type_alarm == 0)
            {
                Report_Info += "    3. Расходомер работоспособен и не имеет отклонений.\n\n";
            }
            if (index_ns > 0 && index_alarm == 0 && type_alarm == 0)
            {
                Report_Info += "    3. Расходомер работоспособен, но имеет отклонения по нештатным ситуациям.\n\n";
            }
            if (index_ns == 0)
            {
                if (index_alarm > 0 || type_alarm > 0)
                {
                    Report_Info += "    3. Расходомер работоспособен, но имеет отклонения от нормативных параметров.\n\n";
                }
            }
            if (index_ns > 0)
            {
                if (index_alarm > 0 || type_alarm > 0)
                {
                    Report_Info += "    3. Расходомер работоспособен, но имеет отклонения от нормативных параметров и по нештатным ситуациям.\n\n";
                }
            }

            Report_Info += "Примечание: Для расходомеров без датчика температеры или датчика давления - допустимы нештатные ситуации: T > Tmax, T < Tmin, P > Pmax, P < Pmin, Общий бит НС от ПП, Общий бит НС. ";

            // The names passed to ReportDataSource must match the dataset names inside the
            // embedded RDLC, otherwise the report cannot bind them.
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_ReportInfo", Diag_Std.Report_Info));
            // Таблица с NS, GS, значениями, порогами и флагами аларм 
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_SetPointData", Diag_Std.SetPointDataList));
            #endregion

            #region Заполнение данными из БД

            // These are the text values of the Beam1_Hide…Beam8_Hide parameters. A beam stays
            // hidden ("True") unless its waveform is loaded below.
            string _DebugHide = "True";
            string _DebugHide1 = "True";
            string _DebugHide2 = "True";
            string _DebugHide3 = "True";
            string _DebugHide4 = "True";
            string _DebugHide5 = "True";
            string _DebugHide6 = "True";
            string _DebugHide7 = "True";

            // All eight lists are bound even when empty, because the report expects every beam
            // dataset to exist.
            List<waveform_data> _List_waveform_data_Beam1 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam2 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam3 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam4 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam5 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam6 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam7 = new List<waveform_data>();
            List<waveform_data> _List_waveform_data_Beam8 = new List<waveform_data>();

            // Waveforms are read only for the extended database type. For any other type, every
            // beam list stays empty and every beam stays hidden.
            if (Diag_Std.GetTypeSorE(Diag_Std.ReferenceCurrent[0].GetDBType()) == "Extended")
            {
                // ReferenceCurrent[0] is the record that supplies the beam count, the waveform
                // blobs and, further down, the checksums.
                Int64 Beam_Count = (Int64)Diag_Std.ReferenceCurrent[0].ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                byte[] baArr_Chart_time = (byte[])Diag_Std.ReferenceCurrent[0].ReadValue("Осциллограммы лучей ось времени", DiagDB_Field_Type.Byte);
                // Stored blobs are raw bytes reinterpreted as 4-byte floats in machine byte order.
                // A 400-byte field gives 100 samples, and BlockCopy needs the byte length to be a
                // multiple of four to fit the array.
                float[] float_Chart_time = new float[baArr_Chart_time.Length / 4];
                Buffer.BlockCopy(baArr_Chart_time, 0, float_Chart_time, 0, baArr_Chart_time.Length);

                // The second time-axis sample must be positive before any beam is read. This also
                // requires the axis to hold at least two samples.
                if (float_Chart_time[1] > 0)
                {
                    // For beam i, four curves are read (ПК/ОК, each FWD and BCW) and decoded the
                    // same way as the time axis.
                    for (int i = 0; i < Beam_Count; i++)
                    {
                        baArr_Chart_time = (byte[])Diag_Std.ReferenceCurrent[0].ReadValue(string.Format("Осциллограмма луча {0} ПК FWD", i), DiagDB_Field_Type.Byte);
                        float[] float_Chart_PK_FWD = new float[baArr_Chart_time.Length / 4];
                        Buffer.BlockCopy(baArr_Chart_time, 0, float_Chart_PK_FWD, 0, baArr_Chart_time.Length);

                        baArr_Chart_time = (byte[])Diag_Std.ReferenceCurrent[0].ReadValue(string.Format("Осциллограмма луча {0} ОК FWD", i), DiagDB_Field_Type.Byte);
                        float[] float_Chart_OK_FWD = new float[baArr_Chart_time.Length / 4];
                        Buffer.BlockCopy(baArr_Chart_time, 0, float_Chart_OK_FWD, 0, baArr_Chart_time.Length);

                        baArr_Chart_time = (byte[])Diag_Std.ReferenceCurrent[0].ReadValue(string.Format("Осциллограмма луча {0} ПК BCW", i), DiagDB_Field_Type.Byte);
                        float[] float_Chart_PK_BCW = new float[baArr_Chart_time.Length / 4];
                        Buffer.BlockCopy(baArr_Chart_time, 0, float_Chart_PK_BCW, 0, baArr_Chart_time.Length);

                        baArr_Chart_time = (byte[])Diag_Std.ReferenceCurrent[0].ReadValue(string.Format("Осциллограмма луча {0} ОК BCW", i), DiagDB_Field_Type.Byte);
                        float[] float_Chart_OK_BCW = new float[baArr_Chart_time.Length / 4];
                        Buffer.BlockCopy(baArr_Chart_time, 0, float_Chart_OK_BCW, 0, baArr_Chart_time.Length);

                        // Only beam indices 0–7 have a list and a hide flag. Each case pairs every
                        // time sample with the four curve values at the same index, so every curve
                        // must be at least as long as the time axis.
                        switch (i)
                        {
                            case 0:
                                {
                                    // Beam 1 gets one waveform_data row per time sample, and its
                                    // section is then made visible.
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam1.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide = "False";
                                }
                                break;
                            case 1:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam2.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide1 = "False";
                                }
                                break;
                            case 2:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam3.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide2 = "False";
                                }
                                break;
                            case 3:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam4.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide3 = "False";
                                }
                                break;
                            case 4:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam5.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide4 = "False";
                                }
                                break;
                            case 5:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam6.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide5 = "False";
                                }
                                break;
                            case 6:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam7.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide6 = "False";
                                }
                                break;
                            case 7:
                                {
                                    for (int K = 0; K < float_Chart_time.Length; K++)
                                    {
                                        _List_waveform_data_Beam8.Add(new waveform_data(float_Chart_time[K], float_Chart_PK_FWD[K], float_Chart_OK_FWD[K], float_Chart_PK_BCW[K], float_Chart_OK_BCW[K]));
                                    }
                                    _DebugHide7 = "False";
                                }
                                break;
                        }
                    }
                }
            }

            // Each list is bound under the dataset name that the report's matching beam chart
            // reads from.
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam1", _List_waveform_data_Beam1));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam2", _List_waveform_data_Beam2));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam3", _List_waveform_data_Beam3));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam4", _List_waveform_data_Beam4));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam5", _List_waveform_data_Beam5));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam6", _List_waveform_data_Beam6));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam7", _List_waveform_data_Beam7));
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Beam8", _List_waveform_data_Beam8));

            // Таблица с графиком приёма сигнала в аналоговом виде номер 0
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Chart1", Diag_Std.Chart1));
            // Таблица с графиком приёма сигнала в аналоговом виде номер 1
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Chart2", Diag_Std.Chart2));
            // Таблица с графиком приёма сигнала в аналоговом виде номер 2
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Chart3", Diag_Std.Chart3));
            // Таблица с графиком приёма сигнала в аналоговом виде номер 3
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Chart4", Diag_Std.Chart4));
            // Таблица с графиком приёма сигнала в аналоговом виде номер 4
            reportViewerDiagnostic.LocalReport.DataSources.Add(new ReportDataSource("DataSet_Chart5", Diag_Std.Chart5));
            // Lets the report load images from locations outside the report definition.
            reportViewerDiagnostic.LocalReport.EnableExternalImages = true;

            // Имя отчета
            textBox_ReprtFileName.Text = reportViewerDiagnostic.LocalReport.DisplayName = Diag_Std.ReportFileName;
            // The same file name sets the report display name, the file-name box and the window
            // title in a single chain.
            this.Text = "Отчет - " + textBox_ReprtFileName.Text;

            // Назначение наменований графиков
            ReportParameter parChartName = new ReportParameter("Chart1_Name", Diag_Std.Header_Chart1);
            ReportParameter parChart2Name = new ReportParameter("Chart2_Name", Diag_Std.Header_Chart2);
            ReportParameter parChart3Name = new ReportParameter("Chart3_Name", Diag_Std.Header_Chart3);
            ReportParameter parChart4Name = new ReportParameter("Chart4_Name", Diag_Std.Header_Chart4);
            ReportParameter parChart5Name = new ReportParameter("Chart5_Name", Diag_Std.Header_Chart5);

            // The hide flags travel as the strings "True"/"False", and the report reads them by
            // parameter name.
            ReportParameter parDebugHide = new ReportParameter("Beam1_Hide", _DebugHide);
            ReportParameter parDebugHide1 = new ReportParameter("Beam2_Hide", _DebugHide1);
            ReportParameter parDebugHide2 = new ReportParameter("Beam3_Hide", _DebugHide2);
            ReportParameter parDebugHide3 = new ReportParameter("Beam4_Hide", _DebugHide3);
            ReportParameter parDebugHide4 = new ReportParameter("Beam5_Hide", _DebugHide4);
            ReportParameter parDebugHide5 = new ReportParameter("Beam6_Hide", _DebugHide5);
            ReportParameter parDebugHide6 = new ReportParameter("Beam7_Hide", _DebugHide6);
            ReportParameter parDebugHide7 = new ReportParameter("Beam8_Hide", _DebugHide7);

            // The full summary built earlier is handed to the report as one parameter.
            ReportParameter parDebugValue = new ReportParameter("Total", Report_Info);

            // A comparative report gets CRC_Hide set to "True" and fixed checksum texts, and reads
            // nothing from ReferenceCurrent. Any other report name reads the five checksums from
            // the reference record and shows them.
            if (Diag_Std.Report_Info[0].ReportName == "СРАВНИТЕЛЬНЫЙ ОТЧЕТ")
            {
                ReportParameter ParDebugHide_6 = new ReportParameter("CRC_Hide", "True");
                ReportParameter ParDebugHide_Value1 = new ReportParameter("CRC_1", "0x0000000000000000");
                ReportParameter ParDebugHide_Value2 = new ReportParameter("CRC_2", "0x0000000000000000");
                ReportParameter ParDebugHide_Value3 = new ReportParameter("CRC_3", "0x0000000000000000");
                ReportParameter ParDebugHide_Value4 = new ReportParameter("CRC_4", "0x0000000000000000");
                ReportParameter ParDebugHide_Value5 = new ReportParameter("CRC_5", "0x0000000000000000");
                reportViewerDiagnostic.LocalReport.SetParameters(new ReportParameter[] { parChartName, parChart2Name, parChart3Name,
                    parChart4Name, parChart5Name,parDebugHide, parDebugHide1, parDebugHide2, parDebugHide3, parDebugHide4, parDebugHide5, parDebugHide6, parDebugHide7, parDebugValue,ParDebugHide_6, ParDebugHide_Value1, ParDebugHide_Value2, ParDebugHide_Value3, ParDebugHide_Value4, ParDebugHide_Value5});
            }
            else
            {
                object temps_5;
                ReportParameter ParDebugHide_6 = new ReportParameter("CRC_Hide", "False");
                // Convert.ToString(value, 16) gives lowercase hex without leading zeros, so 255 is
                // shown as "0xff".
                ReportParameter ParDebugHide_Value1 = new ReportParameter("CRC_1", "0x" + Convert.ToString((Int64)Diag_Std.ReferenceCurrent[0].ReadValue("Контрольная сумма Конструктивные", DiagDB_Field_Type.Long), 16));
                ReportParameter ParDebugHide_Value2 = new ReportParameter("CRC_2", "0x" + Convert.ToString((Int64)Diag_Std.ReferenceCurrent[0].ReadValue("Контрольная сумма Коэфф. сухой калибровки", DiagDB_Field_Type.Long), 16));
                temps_5 = Diag_Std.ReferenceCurrent[0].ReadValue("Контрольная сумма Линеаризация по расходу", DiagDB_Field_Type.Long);
                // This checksum may be missing: null is shown as "-". Otherwise it is printed as
                // uppercase hex padded to 16 digits, so 255 becomes "0x00000000000000FF", unlike
                // the other four checksums.
                ReportParameter ParDebugHide_Value3 = new ReportParameter("CRC_3", (temps_5 == null) ? "-" : "0x" + ((Int64)temps_5).ToString("X16"));
                ReportParameter ParDebugHide_Value4 = new ReportParameter("CRC_4", "0x" + Convert.ToString((Int64)Diag_Std.ReferenceCurrent[0].ReadValue("Контрольная сумма Линеаризация по скорости", DiagDB_Field_Type.Long), 16));
                ReportParameter ParDebugHide_Value5 = new ReportParameter("CRC_5", "0x" + Convert.ToString((Int64)Diag_Std.ReferenceCurrent[0].ReadValue("Общая контрольная сумма", DiagDB_Field_Type.Long), 16));
                reportViewerDiagnostic.LocalReport.SetParameters(new ReportParameter[] { parChartName, parChart2Name, parChart3Name,
                    parChart4Name, parChart5Name,parDebugHide, parDebugHide1, parDebugHide2, parDebugHide3, parDebugHide4, parDebugHide5, parDebugHide6, parDebugHide7, parDebugValue,ParDebugHide_6, ParDebugHide_Value1, ParDebugHide_Value2, ParDebugHide_Value3, ParDebugHide_Value4, ParDebugHide_Value5});
            }

            // Настройки отображения
            System.Drawing.Printing.PageSettings pageSettings = new System.Drawing.Printing.PageSettings();
            // PageSettings margins are measured in hundredths of an inch, so the left margin is
            // 0.78 in and the others are 0.39 in.
            pageSettings.Margins.Left = 78;
            pageSettings.Margins.Right = 39;
            pageSettings.Margins.Top = 39;
            pageSettings.Margins.Bottom = 39;
            reportViewerDiagnostic.SetPageSettings(pageSettings);
            #endregion

            // Форсированное обновление отчета
            reportViewerDiagnostic.RefreshReport();
            // The default cursor comes back only after RefreshReport has been called.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>Функция возвращает строку из формы данных изображения</summary>
        private string ChartDataToByteString(Chart chart, ImageFormat img_format)
        {
            // Renders the chart into an in-memory stream in the requested format and returns the
            // image bytes as Base64 text.
            MemoryStream ms1 = new MemoryStream();
            chart.SaveImage(ms1, img_format);
            return Convert.ToBase64String(ms1.ToArray());
        }
        /// <summary>Обработка события на изменение текста в Note</summary>
        private void button_ApplyNote_Click(object sender, EventArgs e)
        {
            // Writing the note into Report_Info[0], which is already bound as DataSet_ReportInfo,
            // lets the refreshed report show it. Storing it in ReportNote prefills the box on the
            // next load.
            Diag_Std.Report_Info[0].Note = textBox_ReportNote.Text;
            Diag_Std.ReportNote = textBox_ReportNote.Text;
            // A chained assignment: the edited file name becomes both the report display name and
            // the stored Diag_Std.ReportFileName.
            Diag_Std.ReportFileName = reportViewerDiagnostic.LocalReport.DisplayName = textBox_ReprtFileName.Text;
            this.Text = "Отчет - " + textBox_ReprtFileName.Text;
            // The refresh picks up the changed note and display name, because the data sources
            // hold the same list objects.
            reportViewerDiagnostic.RefreshReport();
        }
    }
}
