/*
 * Shows the given .mht file in a browser that fills the window, titled by the caller; new Uri
 * needs an absolute path.
 */
using System;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Окно просмотра справки (веб-архив .mht).
    /// </summary>
    public partial class FormViewMHT : Form
    {
        public FormViewMHT(string _title, string _filePath)
        {
            InitializeComponent();
            Text = _title;
            webBrowser1.Navigate(new Uri(_filePath));
        }
    }
}
