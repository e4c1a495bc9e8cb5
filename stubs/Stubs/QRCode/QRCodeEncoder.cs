// Stands in for MessagingToolkit.QRCode (QRCodeEncoder), which no registry serves: the members the
// program calls, handing the encoding on to the QRCoder package.
using System.Drawing;
using System.IO;
using System.Text;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ERROR_CORRECTION { L, M, Q, H }

        /// <summary>Уровень коррекции ошибок.</summary>
        public ERROR_CORRECTION QRCodeErrorCorrect = ERROR_CORRECTION.M;
        /// <summary>Версия символа (1..40); 0 - наименьшая, вмещающая текст; после Encode - выбранная.</summary>
        public int QRCodeVersion = 7;
        /// <summary>Точек на модуль.</summary>
        public int QRCodeScale = 4;

        public Bitmap Encode(string content, Encoding encoding)
        {
            QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, level, encoding is UTF8Encoding, false,
                       QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            {
                QRCodeVersion = data.Version;
                byte[] png = new PngByteQRCode(data).GetGraphic(QRCodeScale, false);
                using (MemoryStream ms = new MemoryStream(png))
                {
                    return new Bitmap(Image.FromStream(ms));
                }
            }
        }
    }
}
