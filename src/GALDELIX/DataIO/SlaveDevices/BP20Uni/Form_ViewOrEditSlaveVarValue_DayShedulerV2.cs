/*
 * Shows a schedule variable as a mode plus day, hour and minute controls, and packs the edited
 * choice back into a four-byte block. On Load, Byte3 picks the mode in comboBox1. The mode handler
 * then enables and resets the matching controls, and only after that are Byte2, Byte1 and Byte0
 * copied into them. Both write buttons share one click handler. It rebuilds the block from the
 * controls, stores it in M_NewValueObj, records which button was pressed in M_WriteNow and closes
 * with DialogResult.Yes. Callers read these through ISlaveVariableEditingControl.
 */
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using static GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni;

	/// <summary>
	/// Класс формы просмотра и редактирования расписания выхода на связь
	/// </summary>
	internal class Form_ViewOrEditSlaveVarValue_DayShedulerV2 : Form, ISlaveVariableEditingControl
	{
		/// <summary>
		/// When true, both write buttons stay disabled on Load, even for a writable variable.
		/// </summary>
		private readonly bool m_viewOnly;					// Перевод в режим только чтение
		private readonly ASlaveVariable m_SlaveVar_Src;		// Параметр
		/// <summary>
		/// Holds a Convert8BytesBlock once either write button is clicked.
		/// </summary>
		public object M_NewValueObj;
		/// <summary>
		/// True only when the dialog was closed by buttonWriteNow.
		/// </summary>
		public bool M_WriteNow;
		#region Конструкторы формы
		/// <summary>
		/// Конструктор формы
		/// </summary>
		public Form_ViewOrEditSlaveVarValue_DayShedulerV2()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Both readonly fields are set only here. With the parameterless constructor the source is
		/// null, so Load reports an unsupported type.
		/// </summary>
		public Form_ViewOrEditSlaveVarValue_DayShedulerV2(ASlaveVariable slaveVar, bool viewOnly): this()
		{
			m_viewOnly = viewOnly;
			m_SlaveVar_Src = slaveVar;
		}
		#endregion
		#region Обработчики событий формы
		/// <summary>
		/// Обработчик загрузки формы
		/// </summary>
		private void Form_ViewOrEditSlaveVarValue_DateTime_Load(object sender, EventArgs e)
		{
			this.Text = "Параметры выхода на связь";
			bool initOk = false;
			if(m_SlaveVar_Src is SlaveVar_Shedule_BP20)
			{
				buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
				buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
				SlaveVar_Shedule_BP20 slaveVar = (SlaveVar_Shedule_BP20)m_SlaveVar_Src;
				// Byte3 is the mode index, from 0 (disabled) to 4 (monthly); an out-of-range mode
				// falls back to 0.
				comboBox1.SelectedIndex = slaveVar.VariableValue.Byte3 < comboBox1.Items.Count ? slaveVar.VariableValue.Byte3 : 0;
				// Called explicitly so the mode's enable/reset logic runs even if setting
				// SelectedIndex did not change it. It must run before the values below are loaded,
				// because it resets hour, minute and day.
				comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
				if(slaveVar.VariableValue.Byte3 < comboBox1.Items.Count)
				{
					switch(slaveVar.VariableValue.Byte3)
					{
						case 4: // Ежемесячно
							// Monthly: Byte2 is the day of the month, accepted only in 1..31.
							if(slaveVar.VariableValue.Byte2 > 0 && slaveVar.VariableValue.Byte2 <= 31)
							{
								numericUpDown_DayOrWeekDay.Value = (decimal)slaveVar.VariableValue.Byte2;
								initOk = true;
							}
							break;
						case 3: // Еженедельно
							// Weekly: Byte2 is a bit mask, bit 0 for Monday through bit 6 for
							// Sunday; for example, 0x05 checks Monday and Wednesday. A mask above
							// 0x7F leaves the list as the mode handler left it.
							if(slaveVar.VariableValue.Byte2 <= 0x7F)
							{
								for(int i = 0; i < 8 && i < checkedListBox1.Items.Count; i++)
								{
									checkedListBox1.SetItemChecked(i, (slaveVar.VariableValue.Byte2 >> i & 1) != 0);
								}
								initOk = checkedListBox1.CheckedItems.Count > 0;
							}
							break;
						case 2: // Ежедневно
							initOk = true;
							break;
						case 1: // Каждый час
							// Hourly keeps a Byte2 of 1..31 in the day control; any other value
							// becomes 1.
							if(slaveVar.VariableValue.Byte2 > 0 && slaveVar.VariableValue.Byte2 <= 31)
							{
								numericUpDown_DayOrWeekDay.Value = (decimal)slaveVar.VariableValue.Byte2;
							}
							else
							{
								numericUpDown_DayOrWeekDay.Value = 1;
							}
							initOk = true;
							break;
						case 0: // Отключить
							initOk = true;
							break;
					}
					if(initOk)
					{
						initOk = slaveVar.VariableValue.Byte1 < 24 && slaveVar.VariableValue.Byte0 < 60;
					}
					// Hour and minute are copied only within the controls' 0..23 and 0..59 limits;
					// otherwise they keep the values the mode handler gave them.
					if(slaveVar.VariableValue.Byte1 < 24)
					{
						numericUpDown_Hour.Value = (decimal)slaveVar.VariableValue.Byte1;
					}
					if(slaveVar.VariableValue.Byte0 < 60)
					{
						numericUpDown_Minute.Value = (decimal)slaveVar.VariableValue.Byte0;
					}
				}
				else
				{
					comboBox1.SelectedIndex = 0;
				}
			}
			else
			{
				// The controls keep their designer state, and the write buttons stay disabled.
				this.Text = "Неподдерживаемый тип данных";
			}
		}
		private void buttonWriteAfter_Click(object sender, EventArgs e)
		{
			// Stays all zero if the source is not a schedule variable, and is still returned.
			Convert8BytesBlock newVar = default(Convert8BytesBlock);
			if(m_SlaveVar_Src is SlaveVar_Shedule_BP20)
			{
				newVar.Byte3 = (byte)comboBox1.SelectedIndex;
				if(newVar.Byte3 == 3)
				{
					int val = 0;
					for(int i = 0; i < checkedListBox1.Items.Count; i++)
					{
						// Item i sets bit i, so Monday and Wednesday give 1 | 4 = 5.
						val |= checkedListBox1.GetItemChecked(i) ? 1 << i : 0;
					}
					newVar.Byte2 = (byte)val;
				}
				else if(newVar.Byte3 == 4)
				{
					newVar.Byte2 = (byte)numericUpDown_DayOrWeekDay.Value;
				}
				else
				{
					// For the remaining modes, Byte2 is a single bit chosen by the day value: 1
					// gives 0x01 and 3 gives 0x04. Modes 0 and 2 keep the day at 1, so they give
					// 0x01.
					newVar.Byte2 = (byte)(1 << (int)(numericUpDown_DayOrWeekDay.Value - 1));
				}
				newVar.Byte1 = (byte)numericUpDown_Hour.Value;
				newVar.Byte0 = (byte)numericUpDown_Minute.Value;
			}
			M_NewValueObj = newVar;
			// Both write buttons are wired to this handler; the sender tells them apart.
			M_WriteNow = sender == buttonWriteNow;
			DialogResult = DialogResult.Yes;
		}
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// buttonCancel also carries DialogResult.Cancel, which the button applies before
			// raising Click, so this assignment leaves the dialog with No.
			DialogResult = DialogResult.No;
		}
		private void numericUpDown3_ValueChanged(object sender, EventArgs e)
		{

		}
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enables only the controls the mode uses; an index outside 0..4, including -1, takes
			// the disabled branch.
			switch(((ComboBox)sender).SelectedIndex)
			{
				case 0: // Отключить
				default:
					groupBox1.Enabled = false;
					// Checks Monday, so the weekly list is not empty if the user switches from
					// here to weekly.
					checkedListBox1.SetItemChecked(0, true);
					numericUpDown_DayOrWeekDay.Enabled = false;
					numericUpDown_Hour.Enabled = false;
					numericUpDown_Minute.Enabled = false;
					numericUpDown_DayOrWeekDay.Value = 1;
					numericUpDown_Hour.Value = 0;
					numericUpDown_Minute.Value = 0;
					return;
				case 1: // Каждый час
					groupBox1.Enabled = false;
					numericUpDown_DayOrWeekDay.Enabled = false;
					numericUpDown_Hour.Enabled = false;
					numericUpDown_Minute.Enabled = true;
					numericUpDown_DayOrWeekDay.Value = 1;
					return;
				case 2: // Ежедневно
					groupBox1.Enabled = false;
					numericUpDown_DayOrWeekDay.Enabled = false;
					numericUpDown_Hour.Enabled = true;
					numericUpDown_Minute.Enabled = true;
					numericUpDown_DayOrWeekDay.Value = 1;
					return;
				case 3: // Еженедельно
					groupBox1.Enabled = true;
					numericUpDown_DayOrWeekDay.Enabled = false;
					numericUpDown_DayOrWeekDay.Value = 1;
					numericUpDown_Hour.Enabled = true;
					numericUpDown_Minute.Enabled = true;
					return;
				case 4: // Ежемесячно
					groupBox1.Enabled = false;
					numericUpDown_DayOrWeekDay.Enabled = true;
					numericUpDown_DayOrWeekDay.Maximum = 31;
					numericUpDown_Hour.Enabled = true;
					numericUpDown_Minute.Enabled = true;
					numericUpDown_DayOrWeekDay.Value = 1;
					return;

			}
		}

		#endregion
		#region Реализация интерфейсов
		ASlaveVariable ISlaveVariableEditingControl.SlaveVar
		{
			get { return m_SlaveVar_Src; }
		}
		object ISlaveVariableEditingControl.M_NewValueObj
		{
			get { return M_NewValueObj; }
		}
		bool ISlaveVariableEditingControl.M_WriteNow
		{
			get { return M_WriteNow; }
			// The setter does not store the value; it shows or hides buttonWriteNow instead.
			set { buttonWriteNow.Visible = value; }
		}
		#endregion
		#region Код конструктора форм
		private IContainer components = null;
		private Label label1;
		private Button buttonCancel;
		private Button buttonWriteNow;
		private Button buttonWriteAfter;
		private Label label2;
		private ComboBox comboBox1;
		private Label label3;
		private NumericUpDown numericUpDown_Hour;
		private Label label4;
		private NumericUpDown numericUpDown_Minute;
		private NumericUpDown numericUpDown_DayOrWeekDay;
		private GroupBox groupBox1;
		private CheckedListBox checkedListBox1;

		/// <summary>
		/// Освобождение используемых ресурсов
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Создание и размещение элементов управления формы
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.buttonCancel = new Button();
			this.buttonWriteNow = new Button();
			this.buttonWriteAfter = new Button();
			this.label2 = new Label();
			this.comboBox1 = new ComboBox();
			this.label3 = new Label();
			this.numericUpDown_Hour = new NumericUpDown();
			this.label4 = new Label();
			this.numericUpDown_Minute = new NumericUpDown();
			this.numericUpDown_DayOrWeekDay = new NumericUpDown();
			this.groupBox1 = new GroupBox();
			this.checkedListBox1 = new CheckedListBox();
			((ISupportInitialize)(this.numericUpDown_Hour)).BeginInit();
			((ISupportInitialize)(this.numericUpDown_Minute)).BeginInit();
			((ISupportInitialize)(this.numericUpDown_DayOrWeekDay)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point(193, 120);
			this.label1.Name = "label1";
			this.label1.Size = new Size(43, 17);
			this.label1.TabIndex = 12;
			this.label1.Text = "Часы";
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(7, 221);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(106, 33);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Отмена";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			//
			// buttonWriteNow
			//
			this.buttonWriteNow.Enabled = false;
			this.buttonWriteNow.Location = new Point(130, 221);
			this.buttonWriteNow.Name = "buttonWriteNow";
			this.buttonWriteNow.Size = new Size(114, 33);
			this.buttonWriteNow.TabIndex = 5;
			this.buttonWriteNow.Text = "Записать";
			this.buttonWriteNow.UseVisualStyleBackColor = true;
			this.buttonWriteNow.Click += new EventHandler(this.buttonWriteAfter_Click);
			//
			// buttonWriteAfter
			//
			this.buttonWriteAfter.Enabled = false;
			this.buttonWriteAfter.Location = new Point(247, 221);
			this.buttonWriteAfter.Name = "buttonWriteAfter";
			this.buttonWriteAfter.Size = new Size(141, 33);
			this.buttonWriteAfter.TabIndex = 7;
			this.buttonWriteAfter.Text = "Записать позже";
			this.buttonWriteAfter.UseVisualStyleBackColor = true;
			this.buttonWriteAfter.Click += new EventHandler(this.buttonWriteAfter_Click);
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new Point(4, 15);
			this.label2.Name = "label2";
			this.label2.Size = new Size(109, 17);
			this.label2.TabIndex = 10;
			this.label2.Text = "Выход на связь";
			//
			// comboBox1
			//
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Items.AddRange(new object[] {
				"Отключен",
				"Каждый час",
				"Ежедневно",
				"Еженедельно",
				"Ежемесячно"});
			this.comboBox1.Location = new Point(131, 12);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(257, 24);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point(193, 82);
			this.label3.Name = "label3";
			this.label3.Size = new Size(94, 17);
			this.label3.TabIndex = 11;
			this.label3.Text = "День месяца";
			//
			// numericUpDown_Hour
			//
			this.numericUpDown_Hour.Location = new Point(328, 118);
			this.numericUpDown_Hour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
			this.numericUpDown_Hour.Name = "numericUpDown_Hour";
			this.numericUpDown_Hour.Size = new Size(60, 23);
			this.numericUpDown_Hour.TabIndex = 3;
			this.numericUpDown_Hour.TextAlign = HorizontalAlignment.Right;
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new Point(193, 159);
			this.label4.Name = "label4";
			this.label4.Size = new Size(59, 17);
			this.label4.TabIndex = 13;
			this.label4.Text = "Минуты";
			//
			// numericUpDown_Minute
			//
			this.numericUpDown_Minute.Location = new Point(328, 157);
			this.numericUpDown_Minute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
			this.numericUpDown_Minute.Name = "numericUpDown_Minute";
			this.numericUpDown_Minute.Size = new Size(60, 23);
			this.numericUpDown_Minute.TabIndex = 4;
			this.numericUpDown_Minute.TextAlign = HorizontalAlignment.Right;
			//
			// numericUpDown_DayOrWeekDay
			//
			this.numericUpDown_DayOrWeekDay.Location = new Point(328, 80);
			this.numericUpDown_DayOrWeekDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
			this.numericUpDown_DayOrWeekDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_DayOrWeekDay.Name = "numericUpDown_DayOrWeekDay";
			this.numericUpDown_DayOrWeekDay.Size = new Size(60, 23);
			this.numericUpDown_DayOrWeekDay.TabIndex = 2;
			this.numericUpDown_DayOrWeekDay.TextAlign = HorizontalAlignment.Right;
			this.numericUpDown_DayOrWeekDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.checkedListBox1);
			this.groupBox1.Location = new Point(7, 45);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(175, 163);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "День недели";
			//
			// checkedListBox1
			//
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Dock = DockStyle.Fill;
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Items.AddRange(new object[] {
				"Понедельник",
				"Вторник",
				"Среда",
				"Четверг",
				"Пятница",
				"Суббота",
				"Воскресенье"});
			this.checkedListBox1.Location = new Point(3, 19);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new Size(169, 141);
			this.checkedListBox1.TabIndex = 0;
			//
			// Form_ViewOrEditSlaveVarValue_DayShedulerV2
			//
			this.AcceptButton = this.buttonWriteAfter;
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(399, 263);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.numericUpDown_DayOrWeekDay);
			this.Controls.Add(this.numericUpDown_Minute);
			this.Controls.Add(this.numericUpDown_Hour);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonWriteAfter);
			this.Controls.Add(this.buttonWriteNow);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.label1);
			this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Margin = new Padding(4);
			this.Name = "Form_ViewOrEditSlaveVarValue_DayShedulerV2";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.Form_ViewOrEditSlaveVarValue_DateTime_Load);
			((ISupportInitialize)(this.numericUpDown_Hour)).EndInit();
			((ISupportInitialize)(this.numericUpDown_Minute)).EndInit();
			((ISupportInitialize)(this.numericUpDown_DayOrWeekDay)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
