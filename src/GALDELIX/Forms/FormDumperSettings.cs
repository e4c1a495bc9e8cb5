/*
 * Edits a copy of registrator settings in a modal dialog: the data target (table, single file or
 * directory), the start mode, the recording duration and the polling period. The two-argument
 * constructor clones the caller's settings, and Load copies them into the controls. The radio and
 * spinner handlers then write most changes straight back into that clone. The caller reads the
 * result through GetNewSettings, which takes the remaining values from the controls. OK asks for a
 * missing file or folder and raises a too-short table period, and FormClosing checks the
 * table-mode limits and can keep the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Its three groups of toggle-style radio buttons sit in separate group boxes, so each group
    /// allows one choice of its own.
    /// </summary>
    class FormDumperSettings : Form
    {
        #region Надстройка конструктора формы

        //Ограничение кол-ва строк при регистрации в таблицу
        private const int C_MaxTableRows = 2000;
        /// <summary>
        /// Working clone that every handler mutates; it is null after the parameterless
        /// constructor, so Load and the handlers need the two-argument constructor.
        /// </summary>
        private DataRegistratorSettings m_DataDumperSettings;
        private int m_ParamsForUpdateCnt;

        private IContainer components;
        private GroupBox groupBox1;
        private RadioButton radioButton_Directory;
        private RadioButton radioButton_File;
        private RadioButton radioButton_Table;
        private CheckBox checkBox_CompressFiles;
        private FolderBrowserDialog folderBrowserDialog1;
        private SaveFileDialog saveFileDialog1;
        private GroupBox groupBox2;
        private RadioButton radioButton_StartManual;
        private DateTimePicker dateTimePicker1;
        private RadioButton radioButton_StartInTime;
        private RadioButton radioButton_StartByTimer;
        private Label label2;
        private NumericUpDown numericUpDown_Hours;
        private Label label1;
        private Label label4;
        private Label label3;
        private NumericUpDown numericUpDown_Minutes;
        private NumericUpDown numericUpDown_Period;
        private Button button_OK;
        private Button buttonSelectFile;
        private Button button2;
        private GroupBox groupBox3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        /// <summary>
        /// True until Load finishes, so the start-mode handler can tell restoring a stored time
        /// apart from a click by the user.
        /// </summary>
        private bool isFormLoading = true;

        public FormDumperSettings()
        {
            InitializeComponent();
        }

        public FormDumperSettings(DataRegistratorSettings dataDumperSettings, int paramsForUpdateCnt)
            : this()
        {
            // Cloning keeps edits away from the caller's object until it takes the result from
            // GetNewSettings.
            m_DataDumperSettings = dataDumperSettings.MakeClone();
            m_ParamsForUpdateCnt = paramsForUpdateCnt;
        }


        /// <summary>
        /// Completes the clone from the controls and returns the same instance the handlers have
        /// been editing, so call it after the dialog closes with OK.
        /// </summary>
        public DataRegistratorSettings GetNewSettings()
        {
            // Both start fields take only the picker's time of day; the date part is dropped.
            m_DataDumperSettings.StartDumpTime = dateTimePicker1.Value.TimeOfDay;
            m_DataDumperSettings.TimeToStartDump = dateTimePicker1.Value.TimeOfDay;
            // Spinner seconds to stored milliseconds, e.g. 0.5 becomes 500.
            m_DataDumperSettings.UpdatePeriod_MSec = (int)(numericUpDown_Period.Value * 1000m); //Храним в мсек
            m_DataDumperSettings.CompressFiles_Zip = checkBox_CompressFiles.Checked;

            // Fixed-duration mode: with both spinners at zero (possible when hours is lowered to 0
            // while minutes is 0), minutes is forced to 10, giving a 0:10 duration.
            if (radioButton2.Checked)
            {
                if (numericUpDown_Minutes.Value == 0 && numericUpDown_Hours.Value == 0)
                {
                    //Минимум 10 мин
                    numericUpDown_Minutes.Value = 10;
                }
                m_DataDumperSettings.RegDurationTime = new TimeSpan(
                    (int)numericUpDown_Hours.Value,
                    (int)numericUpDown_Minutes.Value, 0);
            }
            else
            {
                // Zero duration marks continuous recording, which Load reads back as the
                // continuous choice.
                m_DataDumperSettings.RegDurationTime = TimeSpan.Zero;
            }

            return m_DataDumperSettings;
        }
        #endregion

        private void FormDumperSettings_Load(object sender, EventArgs e)
        {
            // Skips the data-driven setup in the designer, where there are no settings to show.
            if (DesignMode) return;
            //Время записи
            if (m_DataDumperSettings.RegDurationTime <= TimeSpan.Zero)
            {
                radioButton2.Checked = false;
                radioButton1.Checked = true;
                numericUpDown_Hours.Visible = false;
                label2.Visible = false;
                numericUpDown_Minutes.Visible = false;
                label3.Visible = false;
            }
            else
            {
                radioButton2.Checked = true;
                radioButton1.Checked = false;
                numericUpDown_Hours.Visible = true;
                label2.Visible = true;
                numericUpDown_Minutes.Visible = true;
                label3.Visible = true;
                // Hours are capped at the spinner maximum, e.g. a stored 100:30 shows 95 h 30 min.
                // Setting minutes fires numericUpDown_Minutes_ValueChanged, which rebuilds
                // RegDurationTime from both spinners, so the clone becomes 95:30. A stored 30
                // seconds gives 0 h and 0 min, and that handler turns it into 1 h.
                numericUpDown_Hours.Value = Math.Min((int)m_DataDumperSettings.RegDurationTime.TotalHours, numericUpDown_Hours.Maximum);
                numericUpDown_Minutes.Value = m_DataDumperSettings.RegDurationTime.Minutes;
            }



            // Milliseconds to seconds, clamped to the spinner range: 500000 ms gives 500 s, which
            // is cut to 300.
            decimal period = m_DataDumperSettings.UpdatePeriod_MSec * 0.001m;
            if (period < numericUpDown_Period.Minimum) period = numericUpDown_Period.Minimum;
            if (period > numericUpDown_Period.Maximum) period = numericUpDown_Period.Maximum;
            numericUpDown_Period.Value = period;

            // Checking a button fires radioButton_Targets_CheckedChanged, which writes the mode
            // back and sets the compression box. Any unknown mode falls back to the table.
            switch (this.m_DataDumperSettings.RegistrationMode)
            {
                case DataRegistratorSettings.RegistrationModes.InSingleFile:
                    radioButton_File.Checked = true;
                    break;
                case DataRegistratorSettings.RegistrationModes.InDirectory:
                    radioButton_Directory.Checked = true;
                    break;
                default:
                    radioButton_Table.Checked = true;
                    break;
            }

            // The timer button is hidden and disabled in the designer, yet AfterWaitTime still
            // checks it here. On load the fixed-time start shows the stored start time in the
            // picker.
            switch (m_DataDumperSettings.RunMode)
            {
                case DataRegistratorSettings.RunModes.AfterWaitTime:
                    radioButton_StartByTimer.Checked = true;
                    break;
                case DataRegistratorSettings.RunModes.AfterSystemTime:
                    radioButton_StartInTime.Checked = true;
                    break;
                default:
                    radioButton_StartManual.Checked = true;
                    break;
            }

            // The button caption shows only the file name, not the whole path.
            if (!string.IsNullOrEmpty(m_DataDumperSettings.DumpFileName))
                radioButton_File.Text = "Файл\r\n" + Path.GetFileName(m_DataDumperSettings.DumpFileName);

            if (!string.IsNullOrEmpty(m_DataDumperSettings.DumpDirectory))
            {
                // Shows only the last folder, e.g. C:\Data\Logs shows Logs. A path that ends with
                // the separator, has none, or has it only at index 0 is shown whole.
                int separatorPos = m_DataDumperSettings.DumpDirectory.LastIndexOf(Path.DirectorySeparatorChar);
                if (separatorPos > 0 && separatorPos < (m_DataDumperSettings.DumpDirectory.Length - 1))
                    radioButton_Directory.Text = "Каталог\r\n" + m_DataDumperSettings.DumpDirectory.Substring(separatorPos + 1);
                else
                    radioButton_Directory.Text = "Каталог\r\n" + m_DataDumperSettings.DumpDirectory;
            }

            // From here on, choosing the fixed-time start proposes a time based on the current
            // clock.
            isFormLoading = false;
        }


        /// <summary>
        /// Shared by the three target buttons; the unchecking event that also fires on a switch is
        /// ignored, so each change is handled once.
        /// </summary>
        private void radioButton_Targets_CheckedChanged(object sender, EventArgs e)
        {
            var rdb = sender as RadioButton;
            if (rdb == null || rdb.Checked == false)
                return;
            if (sender == radioButton_Table)
            {
                m_DataDumperSettings.RegistrationMode = DataRegistratorSettings.RegistrationModes.InTable;
                // Compression applies only to the single-file target. The other targets clear the
                // box, so GetNewSettings stores false for them.
                checkBox_CompressFiles.Enabled = false;
                checkBox_CompressFiles.Checked = false;
            }
            if (sender == radioButton_File)
            {
                m_DataDumperSettings.RegistrationMode = DataRegistratorSettings.RegistrationModes.InSingleFile;
                checkBox_CompressFiles.Enabled = true;
                // Restores the flag held in the clone, not the state last shown in the box; the
                // box is written to the clone only in GetNewSettings.
                checkBox_CompressFiles.Checked = m_DataDumperSettings.CompressFiles_Zip;
            }
            if (sender == radioButton_Directory)
            {
                m_DataDumperSettings.RegistrationMode = DataRegistratorSettings.RegistrationModes.InDirectory;
                checkBox_CompressFiles.Enabled = false;
                checkBox_CompressFiles.Checked = false;
            }
        }

        /// <summary>
        /// Shared by the three start-mode buttons; like the target handler it acts only on the
        /// newly checked button.
        /// </summary>
        private void radioButton_StartMode_CheckedChanged(object sender, EventArgs e)
        {
            var rdb = sender as RadioButton;
            if (rdb == null || rdb.Checked == false)
                return;
            if (sender == radioButton_StartManual)
            {
                m_DataDumperSettings.RunMode = DataRegistratorSettings.RunModes.Manual;
                dateTimePicker1.Visible = false;
                label4.Visible = false;
                radioButton_StartManual.Checked = true;
            }
            if (sender == radioButton_StartByTimer)
            {
                m_DataDumperSettings.RunMode = DataRegistratorSettings.RunModes.AfterWaitTime;
                dateTimePicker1.Value = DateTime.Today.Add(m_DataDumperSettings.TimeToStartDump);
                dateTimePicker1.Visible = true;
                label4.Text = "До запуска";
                label4.Visible = true;
                radioButton_StartByTimer.Checked = true;
            }
            if (sender == radioButton_StartInTime)
            {
                m_DataDumperSettings.RunMode = DataRegistratorSettings.RunModes.AfterSystemTime;
                // After load, the proposed start is one minute ahead, e.g. at 14:05:10 the picker
                // shows 14:06:10.
                dateTimePicker1.Value = isFormLoading ? DateTime.Today.Add(m_DataDumperSettings.StartDumpTime) : DateTime.Now.AddSeconds(60);
                dateTimePicker1.Visible = true;
                label4.Text = "Запуск в ";
                label4.Visible = true;
                radioButton_StartInTime.Checked = true;
            }
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog, and FormClosing then runs its checks.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            if (radioButton_File.Checked && string.IsNullOrEmpty(m_DataDumperSettings.DumpFileName))
            {
                // Asks for a file only when single-file mode has none yet. Cancelling either
                // dialog leaves the path empty and the form still goes on to close.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    m_DataDumperSettings.DumpFileName = saveFileDialog1.FileName;
                    // FilterIndex counts from 1 in the designer's filter order, CSV then TXT, so
                    // TXT gives tab-separated cells and any other choice gives semicolons.
                    switch (saveFileDialog1.FilterIndex) //Порядковый номер выбранного фильтра?
                    {
                        case 2:
                            m_DataDumperSettings.FileCellsSpacer = '\t';
                            break;
                        default:
                            m_DataDumperSettings.FileCellsSpacer = ';';
                            break;
                    }
                }
            }

            if (radioButton_Directory.Checked && string.IsNullOrEmpty(m_DataDumperSettings.DumpDirectory))
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    m_DataDumperSettings.DumpDirectory = folderBrowserDialog1.SelectedPath;
                }
            }

            // Raising the period to 0.3 s here means the period check in FormClosing does not
            // trigger after this button.
            if (radioButton_Table.Checked && numericUpDown_Period.Value < 0.3m)
            {
                MessageBox.Show(
                    "Регистрация данных в таблицу с периодом " + numericUpDown_Period.Value +
                    " сек не поддерживается. Период опроса будет установлен в 0.3 сек");
                numericUpDown_Period.Value = 0.3m;
            }


            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs only the table-mode checks, and may also rewrite RegDurationTime from the spinners.
        /// </summary>
        private void FormDumperSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            string userWarning = null;

            if (radioButton_Table.Checked)
            {
                //Регистрация в таблицу. Проверяем сотстветсвие настроек
                if (numericUpDown_Period.Value < 0.3m)
                {
                    userWarning = "Выбранный период опроса слишком мал для регистрации данных в таблицу";
                }
                else if (radioButton2.Checked)
                {
                    if (numericUpDown_Minutes.Value == 0 && numericUpDown_Hours.Value == 0)
                    {
                        //Минимум 10 мин
                        numericUpDown_Minutes.Value = 10;
                    }
                    m_DataDumperSettings.RegDurationTime = new TimeSpan(
                    (int)numericUpDown_Hours.Value,
                    (int)numericUpDown_Minutes.Value, 0);
                    //Продолжительность записи
                    var regTotalSeconds = (double)m_DataDumperSettings.RegDurationTime.TotalSeconds;
                    //Сколько строк получится в результате
                    double result = regTotalSeconds / (double)numericUpDown_Period.Value;
                    if (result > C_MaxTableRows)
                    {
                        userWarning = "Кол-во ожидаемых строк в таблице слишком большое. Необходимо уменьшить период или продолжительность опроса";
                    }
                }
                else
                {
                    userWarning = "Для регистрации данных в таблицу необходимо задать фиксированное время сбора данных";
                }
            }

            // The warning appears only for the UserClosing reason. The default button is Cancel,
            // which keeps the form open, and OK accepts the settings as they are.
            if (e.CloseReason == CloseReason.UserClosing && !string.IsNullOrEmpty(userWarning))
                e.Cancel = (MessageBox.Show(
                    userWarning + ". Нажмите 'Отмена' для изменения параметров",
                    "Внимание! Неподходящие настройки регистрации данных",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2) == DialogResult.Cancel);

        }

        /// <summary>
        /// Keeps the duration above zero while minutes change: stepping 0 h 5 min down to 0 sets
        /// hours to 1, giving 1:00. Hour edits reach the clone only through GetNewSettings or
        /// FormClosing, which rebuild the duration from both spinners.
        /// </summary>
        private void numericUpDown_Minutes_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDown_Minutes.Value == 0 && numericUpDown_Hours.Value == 0)
            {
                numericUpDown_Hours.Value = 1;
            }
            m_DataDumperSettings.RegDurationTime = new TimeSpan(
                (int)numericUpDown_Hours.Value,
                (int)numericUpDown_Minutes.Value, 0);
        }

        private void numericUpDown_Period_ValueChanged(object sender, EventArgs e)
        {

        }

        private void numericUpDown_Hours_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires both on checking and on unchecking, so choosing continuous mode (which has no
        /// handler) hides the duration inputs through this handler.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            var rb = (RadioButton)sender;
            numericUpDown_Hours.Visible = rb.Checked;
            numericUpDown_Minutes.Visible = rb.Checked;
            label2.Visible = rb.Checked;
            label3.Visible = rb.Checked;
        }

        /// <summary>
        /// Starts the save dialog at the current file if there is one, and uses the same delimiter
        /// rule as button_OK_Click.
        /// </summary>
        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(m_DataDumperSettings.DumpFileName))
            {
                saveFileDialog1.FileName = m_DataDumperSettings.DumpFileName;
            }
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                m_DataDumperSettings.DumpFileName = saveFileDialog1.FileName;
                switch (saveFileDialog1.FilterIndex) //Порядковый номер выбранного фильтра?
                {
                    case 2:
                        m_DataDumperSettings.FileCellsSpacer = '\t';
                        break;
                    default:
                        m_DataDumperSettings.FileCellsSpacer = ';';
                        break;
                }

                radioButton_File.Text = "Файл\r\n" + Path.GetFileName(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Folder picker for the directory target; the caption uses the same last-folder rule as
        /// Load.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(m_DataDumperSettings.DumpDirectory))
            {
                folderBrowserDialog1.SelectedPath = m_DataDumperSettings.DumpDirectory;
            }
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                m_DataDumperSettings.DumpDirectory = folderBrowserDialog1.SelectedPath;
                int separatorPos = m_DataDumperSettings.DumpDirectory.LastIndexOf(Path.DirectorySeparatorChar);
                if (separatorPos > 0 && 
                    separatorPos < (m_DataDumperSettings.DumpDirectory.Length - 1))
                    radioButton_Directory.Text= "Каталог\r\n"+ m_DataDumperSettings.DumpDirectory.Substring(separatorPos + 1);
                else
                    radioButton_Directory.Text = "Каталог\r\n" + m_DataDumperSettings.DumpDirectory;
            }
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. The Period and Hours limits set here are the
        /// bounds that Load clamps stored values to.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.button2 = new Button();
            this.buttonSelectFile = new Button();
            this.checkBox_CompressFiles = new CheckBox();
            this.radioButton_Directory = new RadioButton();
            this.radioButton_File = new RadioButton();
            this.radioButton_Table = new RadioButton();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            this.groupBox2 = new GroupBox();
            this.label4 = new Label();
            this.dateTimePicker1 = new DateTimePicker();
            this.radioButton_StartInTime = new RadioButton();
            this.radioButton_StartManual = new RadioButton();
            this.radioButton_StartByTimer = new RadioButton();
            this.label2 = new Label();
            this.numericUpDown_Hours = new NumericUpDown();
            this.label1 = new Label();
            this.label3 = new Label();
            this.numericUpDown_Minutes = new NumericUpDown();
            this.numericUpDown_Period = new NumericUpDown();
            this.button_OK = new Button();
            this.groupBox3 = new GroupBox();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDown_Hours)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_Minutes)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_Period)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.buttonSelectFile);
            this.groupBox1.Controls.Add(this.checkBox_CompressFiles);
            this.groupBox1.Controls.Add(this.radioButton_Directory);
            this.groupBox1.Controls.Add(this.radioButton_File);
            this.groupBox1.Controls.Add(this.radioButton_Table);
            this.groupBox1.Location = new Point(13, 169);
            this.groupBox1.Margin = new Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4, 5, 4, 5);
            this.groupBox1.Size = new Size(299, 278);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Контейнер данных";
            // 
            // button2
            // 
            this.button2.Location = new Point(234, 155);
            this.button2.Name = "button2";
            this.button2.Size = new Size(55, 52);
            this.button2.TabIndex = 2;
            this.button2.Text = "...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // buttonSelectFile
            // 
            this.buttonSelectFile.Location = new Point(234, 91);
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.Size = new Size(55, 52);
            this.buttonSelectFile.TabIndex = 2;
            this.buttonSelectFile.Text = "...";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new EventHandler(this.buttonSelectFile_Click);
            // 
            // checkBox_CompressFiles
            // 
            this.checkBox_CompressFiles.Location = new Point(8, 224);
            this.checkBox_CompressFiles.Name = "checkBox_CompressFiles";
            this.checkBox_CompressFiles.Size = new Size(219, 38);
            this.checkBox_CompressFiles.TabIndex = 1;
            this.checkBox_CompressFiles.Text = "Сжимать файлы";
            this.checkBox_CompressFiles.UseVisualStyleBackColor = true;
            // 
            // radioButton_Directory
            // 
            this.radioButton_Directory.Appearance = Appearance.Button;
            this.radioButton_Directory.Location = new Point(8, 153);
            this.radioButton_Directory.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_Directory.Name = "radioButton_Directory";
            this.radioButton_Directory.Size = new Size(219, 52);
            this.radioButton_Directory.TabIndex = 0;
            this.radioButton_Directory.TabStop = true;
            this.radioButton_Directory.Text = "Каталог";
            this.radioButton_Directory.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_Directory.UseVisualStyleBackColor = true;
            this.radioButton_Directory.CheckedChanged += new EventHandler(this.radioButton_Targets_CheckedChanged);
            // 
            // radioButton_File
            // 
            this.radioButton_File.Appearance = Appearance.Button;
            this.radioButton_File.Location = new Point(8, 91);
            this.radioButton_File.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_File.Name = "radioButton_File";
            this.radioButton_File.Size = new Size(219, 52);
            this.radioButton_File.TabIndex = 0;
            this.radioButton_File.TabStop = true;
            this.radioButton_File.Text = "Файл\r\n";
            this.radioButton_File.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_File.UseVisualStyleBackColor = true;
            this.radioButton_File.CheckedChanged += new EventHandler(this.radioButton_Targets_CheckedChanged);
            // 
            // radioButton_Table
            // 
            this.radioButton_Table.Appearance = Appearance.Button;
            this.radioButton_Table.Location = new Point(8, 29);
            this.radioButton_Table.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_Table.Name = "radioButton_Table";
            this.radioButton_Table.Size = new Size(281, 52);
            this.radioButton_Table.TabIndex = 0;
            this.radioButton_Table.TabStop = true;
            this.radioButton_Table.Text = "Таблица";
            this.radioButton_Table.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_Table.UseVisualStyleBackColor = true;
            this.radioButton_Table.CheckedChanged += new EventHandler(this.radioButton_Targets_CheckedChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Файл CSV (UTF-8)|*.csv|Файл TXT (UTF-8)|*.txt";
            this.saveFileDialog1.SupportMultiDottedExtensions = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.dateTimePicker1);
            this.groupBox2.Controls.Add(this.radioButton_StartInTime);
            this.groupBox2.Controls.Add(this.radioButton_StartManual);
            this.groupBox2.Controls.Add(this.radioButton_StartByTimer);
            this.groupBox2.Location = new Point(319, 169);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(236, 207);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Запуск записи данных";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 148);
            this.label4.Name = "label4";
            this.label4.Size = new Size(79, 20);
            this.label4.TabIndex = 2;
            this.label4.Text = "Начать в";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "yyyy.MM.dd HH:mm:ss";
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(7, 172);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(219, 26);
            this.dateTimePicker1.TabIndex = 1;
            // 
            // radioButton_StartInTime
            // 
            this.radioButton_StartInTime.Appearance = Appearance.Button;
            this.radioButton_StartInTime.Location = new Point(7, 91);
            this.radioButton_StartInTime.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_StartInTime.Name = "radioButton_StartInTime";
            this.radioButton_StartInTime.Size = new Size(219, 52);
            this.radioButton_StartInTime.TabIndex = 0;
            this.radioButton_StartInTime.TabStop = true;
            this.radioButton_StartInTime.Text = "В заданное время";
            this.radioButton_StartInTime.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_StartInTime.UseVisualStyleBackColor = true;
            this.radioButton_StartInTime.CheckedChanged += new EventHandler(this.radioButton_StartMode_CheckedChanged);
            // 
            // radioButton_StartManual
            // 
            this.radioButton_StartManual.Appearance = Appearance.Button;
            this.radioButton_StartManual.Location = new Point(7, 29);
            this.radioButton_StartManual.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_StartManual.Name = "radioButton_StartManual";
            this.radioButton_StartManual.Size = new Size(219, 52);
            this.radioButton_StartManual.TabIndex = 0;
            this.radioButton_StartManual.TabStop = true;
            this.radioButton_StartManual.Text = "Вручную (Кнопка ПУСК)";
            this.radioButton_StartManual.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_StartManual.UseVisualStyleBackColor = true;
            this.radioButton_StartManual.CheckedChanged += new EventHandler(this.radioButton_StartMode_CheckedChanged);
            // 
            // radioButton_StartByTimer
            // 
            this.radioButton_StartByTimer.Appearance = Appearance.Button;
            this.radioButton_StartByTimer.Enabled = false;
            this.radioButton_StartByTimer.Location = new Point(7, 72);
            this.radioButton_StartByTimer.Margin = new Padding(4, 5, 4, 5);
            this.radioButton_StartByTimer.Name = "radioButton_StartByTimer";
            this.radioButton_StartByTimer.Size = new Size(219, 52);
            this.radioButton_StartByTimer.TabIndex = 0;
            this.radioButton_StartByTimer.TabStop = true;
            this.radioButton_StartByTimer.Text = "По таймеру";
            this.radioButton_StartByTimer.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton_StartByTimer.UseVisualStyleBackColor = true;
            this.radioButton_StartByTimer.Visible = false;
            this.radioButton_StartByTimer.CheckedChanged += new EventHandler(this.radioButton_StartMode_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(376, 108);
            this.label2.Name = "label2";
            this.label2.Size = new Size(22, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "ч.";
            // 
            // numericUpDown_Hours
            // 
            this.numericUpDown_Hours.Location = new Point(306, 105);
            this.numericUpDown_Hours.Maximum = new decimal(new int[] { 95, 0, 0, 0 });
            this.numericUpDown_Hours.Name = "numericUpDown_Hours";
            this.numericUpDown_Hours.Size = new Size(64, 26);
            this.numericUpDown_Hours.TabIndex = 4;
            this.numericUpDown_Hours.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_Hours.ValueChanged += new EventHandler(this.numericUpDown_Hours_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(292, 44);
            this.label1.Name = "label1";
            this.label1.Size = new Size(158, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Период опроса, сек";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(466, 108);
            this.label3.Name = "label3";
            this.label3.Size = new Size(42, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "мин.";
            // 
            // numericUpDown_Minutes
            // 
            this.numericUpDown_Minutes.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDown_Minutes.Location = new Point(413, 106);
            this.numericUpDown_Minutes.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.numericUpDown_Minutes.Name = "numericUpDown_Minutes";
            this.numericUpDown_Minutes.Size = new Size(47, 26);
            this.numericUpDown_Minutes.TabIndex = 4;
            this.numericUpDown_Minutes.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_Minutes.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDown_Minutes.ValueChanged += new EventHandler(this.numericUpDown_Minutes_ValueChanged);
            // 
            // numericUpDown_Period
            // 
            this.numericUpDown_Period.DecimalPlaces = 1;
            this.numericUpDown_Period.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericUpDown_Period.Location = new Point(460, 42);
            this.numericUpDown_Period.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.numericUpDown_Period.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericUpDown_Period.Name = "numericUpDown_Period";
            this.numericUpDown_Period.Size = new Size(70, 26);
            this.numericUpDown_Period.TabIndex = 4;
            this.numericUpDown_Period.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_Period.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDown_Period.ValueChanged += new EventHandler(this.numericUpDown_Period_ValueChanged);
            // 
            // button_OK
            // 
            this.button_OK.Location = new Point(319, 382);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(236, 65);
            this.button_OK.TabIndex = 7;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton2);
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.numericUpDown_Period);
            this.groupBox3.Controls.Add(this.numericUpDown_Hours);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.numericUpDown_Minutes);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new Point(13, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(542, 151);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Продолжительность записи и период опроса";
            // 
            // radioButton2
            // 
            this.radioButton2.Appearance = Appearance.Button;
            this.radioButton2.Location = new Point(7, 91);
            this.radioButton2.Margin = new Padding(4, 5, 4, 5);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(271, 52);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Заданное время";
            this.radioButton2.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.Appearance = Appearance.Button;
            this.radioButton1.Location = new Point(7, 29);
            this.radioButton1.Margin = new Padding(4, 5, 4, 5);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(271, 52);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Непрерывно\r\n(останов вручную)\r\n";
            this.radioButton1.TextAlign = ContentAlignment.MiddleCenter;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // FormDumperSettings
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(566, 455);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDumperSettings";
            this.ShowInTaskbar = false;
            this.Text = "Настройка регистратора";
            this.FormClosing += new FormClosingEventHandler(this.FormDumperSettings_FormClosing);
            this.Load += new EventHandler(this.FormDumperSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.numericUpDown_Hours)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_Minutes)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_Period)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
