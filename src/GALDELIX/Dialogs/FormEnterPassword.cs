using System;
using System.Text;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Dialogs
{
    /// <summary>
    /// Диалог ввода пароля. Введённый текст возвращается в M_RetPassword (при OK).
    /// </summary>
    public partial class FormEnterPassword : Form
    {
        /// <summary>
        /// Введённый пароль; null, пока диалог не закрыт кнопкой OK.
        /// </summary>
        public string M_RetPassword;

        public FormEnterPassword(int maxLen, string prompt)
        {
            InitializeComponent();
            textBox_Password.MaxLength = maxLen;
            if (prompt != null)
                label_Prompt.Text = prompt;
        }

        /// <summary>
        /// Длина пароля ограничена размером строковой переменной пароля; пароль, который
        /// записывается в прибор хешем, ограничен 20 символами.
        /// </summary>
        internal FormEnterPassword(ASlaveVariable pwdVar, string prompt)
            : this((pwdVar is SlaveVar_String_ACSII) ? (int)pwdVar.DataSize : 20, prompt)
        {
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            M_RetPassword = textBox_Password.Text;
        }

        /// <summary>
        /// CRC-32 по IEEE 802.3 (полином 0x04C11DB7 в отражённом виде, начальное значение и
        /// конечный XOR 0xFFFFFFFF) от текста в кодировке 1251. Пустой текст даёт 0.
        /// </summary>
        public static uint MakeHash_CRC32_IEEE802(string text)
        {
            return MakeHash_CRC32_IEEE802(Encoding.GetEncoding(1251).GetBytes(text ?? string.Empty));
        }

        public static uint MakeHash_CRC32_IEEE802(byte[] data)
        {
            return ~GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(data, 0, data.Length);
        }
    }
}
