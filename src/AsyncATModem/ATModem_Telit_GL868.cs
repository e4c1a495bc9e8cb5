/*
 * Adds support for one specific model. A fixed task of fourteen raw commands pairs each AT#MONI=n
 * setting, for n from 0 to 6, with a plain AT#MONI read. The parser turns the seven read replies
 * into cell records. The same task object is reset and handed out on every request, and the parser
 * accepts only that instance. Telit_GsmCellInfo pulls labelled values such as LAC:, Id:, ARFCN:
 * and PWR: out of one reply line.
 */
using System;

namespace AsyncATModem
{
    internal class ATModem_Telit_GL868 : ATModem_Generic
    {
        public const string C_MyManufacturer = "Telit";

        public static readonly string[] S_SupportedModels = new string[] { "GL868-DUAL" };

        /// <summary>
        /// A line containing this text gets no operator, base station, quality or timing advance.
        /// </summary>
        private static string S_adjcellstr = "Adj Cell";

        internal class Telit_GsmCellInfo : GsmCellInfo
        {
            /// <summary>
            /// Returns the text after the first occurrence of the label, up to the next space or
            /// the end of the line, or null if the label is absent. Example: "PWR:" on "...
            /// PWR:-121dbm Adj" gives "-121dbm".
            /// </summary>
            private static string S_GetParamValue(string paramName, string moniStr)
            {
                string val = null;
                int beginIndex = moniStr.IndexOf(paramName);
                if (beginIndex >= 0)
                {
                    beginIndex += paramName.Length;
                    int endIndex = moniStr.IndexOf(' ', beginIndex);
                    if (endIndex < 0)
                        endIndex = moniStr.Length;
                    val = moniStr.Substring(beginIndex, endIndex - beginIndex);
                }
                return val;
            }

            /// <summary>
            /// The operator is everything before the space that precedes the first colon, and only
            /// the rest of the line is searched for labels. In the sample line the first colon
            /// belongs to LAI:, and the line contains the marker, so no operator is stored. A line
            /// with no colon, or no space before it, leaves every field null.
            /// </summary>
            public Telit_GsmCellInfo(string cellInfoFromModem) // "BA-900 33  LAI:MCC#255 MNC#99 LAC:0000 Id:0000 PWR:-121dbm Adj Cell 0 "
                : base(cellInfoFromModem)
            {
                bool isAdjcell = cellInfoFromModem.Contains(S_adjcellstr);

                var find_sp_pos = cellInfoFromModem.IndexOf(':');
                if (find_sp_pos > 0)
                {
                    find_sp_pos = cellInfoFromModem.LastIndexOf(' ', find_sp_pos);

                    if (find_sp_pos > 0)
                    {
                        if (!isAdjcell)
                            m_Operator = cellInfoFromModem.Substring(0, find_sp_pos);
                        find_sp_pos++;
                        cellInfoFromModem = cellInfoFromModem.Substring(find_sp_pos);

                        m_LAC = S_GetParamValue("LAC:", cellInfoFromModem);
                        m_Cell_Id = S_GetParamValue("Id:", cellInfoFromModem);

                        m_Channel = S_GetParamValue("ARFCN:", cellInfoFromModem);
                        m_RxLevel = S_GetParamValue("PWR:", cellInfoFromModem);
                        // Strips the unit, so "-121dbm" becomes "-121".
                        if (m_RxLevel != null)
                        {
                            var end_pwr_val = m_RxLevel.IndexOf("dbm");
                            if (end_pwr_val > 0)
                                m_RxLevel = m_RxLevel.Substring(0, end_pwr_val);
                        }

                        if (!isAdjcell)
                        {
                            m_BaseStationId = S_GetParamValue("BSIC:", cellInfoFromModem);
                            m_RxQuality = S_GetParamValue("RxQual:", cellInfoFromModem);
                            TimingAdvance = S_GetParamValue("TA:", cellInfoFromModem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Built once per modem object and reused by every cell report.
        /// </summary>
        private TaskForATCommands m_TaskForGsmCellsInfoReport;

        public ATModem_Telit_GL868(ATModem_Generic genModem)
            : base(genModem)
        {
            // Every string ends in CR LF because ATCommandRaw sends it unchanged. Each command
            // allows 200 ms for its answer. Each setting command also waits 200 ms after its
            // reply, and the first one waits 200 ms before sending too.
            m_TaskForGsmCellsInfoReport
                = new TaskForATCommands(
                    null,
                    new ATCommandRaw[]
                    {
                        new ATCommandRaw("AT#MONI=0\r\n", 200, 200, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=1\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=2\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=3\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=4\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=5\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                        new ATCommandRaw("AT#MONI=6\r\n", 200, 0, 200),
                        new ATCommandRaw("AT#MONI\r\n", 200, 0, 0),
                    }
                 );
        }

        /// <summary>
        /// Resets the shared task before returning it, so the previous run's state is cleared
        /// first.
        /// </summary>
        public override TaskForATCommands GetTask_GsmCellsInfoReport()
        {
            m_TaskForGsmCellsInfoReport.Reset();
            return m_TaskForGsmCellsInfoReport;
        }

        /// <summary>
        /// Commands are read in pairs (setting, then read), giving MyCommands.Count / 2 slots,
        /// seven for the built-in task. A slot stays null if either command of its pair failed or
        /// the read reply lacks "#MONI: "; otherwise the text after that marker is parsed. Any
        /// other task, or one with TaskErrorTxt set, returns null.
        /// </summary>
        public override GsmCellInfo[] ParseAnswer_GsmCellsInfoReport(TaskForATCommands cellsInfoReportTask) // AT#MONI=0 and then AT#MONI
        {
            GsmCellInfo[] cellsInfo = null;

            if (cellsInfoReportTask == m_TaskForGsmCellsInfoReport && string.IsNullOrEmpty(cellsInfoReportTask.TaskErrorTxt))
            {
                string moniStr = "#MONI: ";
                cellsInfo = new GsmCellInfo[cellsInfoReportTask.MyCommands.Count / 2];
                for (int i = 0; i < cellsInfoReportTask.MyCommands.Count; i += 2)
                {
                    if (!(cellsInfoReportTask.MyCommands[i].AnswerError || cellsInfoReportTask.MyCommands[i + 1].AnswerError)
                        && cellsInfoReportTask.MyCommands[i + 1].AnswerFromModem != null
                        && cellsInfoReportTask.MyCommands[i + 1].AnswerFromModem.Contains(moniStr))
                    {
                        var mon_sp_pos = cellsInfoReportTask.MyCommands[i + 1].AnswerFromModem.IndexOf(moniStr);
                        if (mon_sp_pos >= 0)
                        {
                            mon_sp_pos += moniStr.Length;
                            string cell_str = cellsInfoReportTask.MyCommands[i + 1].AnswerFromModem.Substring(mon_sp_pos);
                            cellsInfo[i/2] = new Telit_GsmCellInfo(cell_str);
                        }

                    }
                }
            }

            return cellsInfo;
        }

    }

}
