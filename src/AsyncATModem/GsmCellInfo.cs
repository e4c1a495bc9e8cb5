/*
 * Base for one cell entry parsed from a modem report. Subclasses fill the protected fields from
 * the raw text, which is kept as given, and Band derives a band name from the channel number.
 */
namespace AsyncATModem
{

    internal
      abstract class GsmCellInfo
    {
        protected readonly string m_CellInfoFromModem;

        protected string m_RxLevel;
        protected string m_RxQuality;
        protected string m_Channel;
        protected string m_Operator;
        protected string m_LAC;
        protected string m_Cell_Id;
        public string TimingAdvance;
        public string m_BaseStationId;

        public GsmCellInfo(string cellInfoFromModem)
        {
            m_CellInfoFromModem = cellInfoFromModem;
        }

        public string RxLevel { get { return m_RxLevel; } }
        public string Channel { get { return m_Channel; } }
        public string Operator { get { return m_Operator; } }
        public string LAC { get { return m_LAC; } }
        public string Cell_Id { get { return m_Cell_Id; } }

        /// <summary>
        /// Maps the channel number to a band by range; the ranges do not overlap, so at most one
        /// name applies. Example: "60" gives GSM900, "1000" gives EGSM900 and "600" gives GSM1800,
        /// while 200, 0 or non-numeric text give null.
        /// </summary>
        public string Band {
            get {
                string resBand = null;
                int ch;
                if (!string.IsNullOrEmpty(m_Channel) && int.TryParse(m_Channel, out ch))
                {
                    if (1 <= ch && ch <= 124)
                        resBand = "GSM900";
                    if (975 <= ch && ch <= 1024)
                        resBand = "EGSM900";
                    if (512 <= ch && ch <= 886)
                        resBand = "GSM1800";
                }
                return resBand;
            }
        }
    }

}
