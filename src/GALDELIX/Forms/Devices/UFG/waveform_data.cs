namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Точка осциллограммы луча в отчёте: время и сигналы предварительного (PK) и оконечного (OK)
    /// каскадов по потоку (FWD) и против потока (BCW).
    /// </summary>
    public class waveform_data
    {
        public float Time { get; set; }
        public float PK_FWD { get; set; }
        public float OK_FWD { get; set; }
        public float PK_BCW { get; set; }
        public float OK_BCW { get; set; }

        public waveform_data(float _Time, float _PK_FWD, float _OK_FWD, float _PK_BCW, float _OK_BCW)
        {
            Time = _Time;
            PK_FWD = _PK_FWD;
            OK_FWD = _OK_FWD;
            PK_BCW = _PK_BCW;
            OK_BCW = _OK_BCW;
        }
    }
}
