namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class FormBigEpure
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel1 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel2 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel3 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBigEpure));
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox2 = new System.Windows.Forms.ToolStripTextBox();
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox3 = new System.Windows.Forms.ToolStripTextBox();
            this.добавитьПромежуточныеТочкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox4 = new System.Windows.Forms.ToolStripTextBox();
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart1
            // 
            chartArea1.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea1.AxisX.Crossing = 0D;
            customLabel1.ForeColor = System.Drawing.Color.Red;
            customLabel1.FromPosition = 0.45D;
            customLabel1.GridTicks = System.Windows.Forms.DataVisualization.Charting.GridTickTypes.TickMark;
            customLabel1.LabelMark = System.Windows.Forms.DataVisualization.Charting.LabelMarkStyle.SideMark;
            customLabel1.Text = "1/2 D";
            customLabel1.ToPosition = 0.55D;
            customLabel2.ForeColor = System.Drawing.Color.Blue;
            customLabel2.FromPosition = 0.2D;
            customLabel2.GridTicks = System.Windows.Forms.DataVisualization.Charting.GridTickTypes.TickMark;
            customLabel2.LabelMark = System.Windows.Forms.DataVisualization.Charting.LabelMarkStyle.SideMark;
            customLabel2.MarkColor = System.Drawing.Color.Black;
            customLabel2.Text = "1/4 D";
            customLabel2.ToPosition = 0.3D;
            customLabel3.ForeColor = System.Drawing.Color.Blue;
            customLabel3.FromPosition = 0.7D;
            customLabel3.GridTicks = System.Windows.Forms.DataVisualization.Charting.GridTickTypes.TickMark;
            customLabel3.LabelMark = System.Windows.Forms.DataVisualization.Charting.LabelMarkStyle.SideMark;
            customLabel3.MarkColor = System.Drawing.Color.Black;
            customLabel3.Text = "3/4 D";
            customLabel3.ToPosition = 0.8D;
            chartArea1.AxisX.CustomLabels.Add(customLabel1);
            chartArea1.AxisX.CustomLabels.Add(customLabel2);
            chartArea1.AxisX.CustomLabels.Add(customLabel3);
            chartArea1.AxisX.Interval = 0.25D;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LabelStyle.Format = "G2";
            chartArea1.AxisX.LabelStyle.Interval = 0.25D;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IsEndLabelVisible = false;
            chartArea1.AxisX.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea1.AxisX.Maximum = 1D;
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.MinorGrid.Enabled = true;
            chartArea1.AxisX.MinorGrid.Interval = 0.05D;
            chartArea1.AxisX.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.AxisX.Title = "Продольное сечение трубы";
            chartArea1.AxisY.IsInterlaced = true;
            chartArea1.AxisY.MajorGrid.Interval = 0D;
            chartArea1.AxisY.MajorGrid.IntervalOffset = 0D;
            chartArea1.AxisY.MajorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.LineWidth = 2;
            chartArea1.AxisY.MinorGrid.Enabled = true;
            chartArea1.AxisY.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.AxisY.Title = "Скорость потока, м/с";
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.ContextMenuStrip = this.contextMenuStrip1;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            this.chart1.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            this.chart1.PaletteCustomColors = new System.Drawing.Color[] {
        System.Drawing.Color.Green};
            series1.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.NotSet;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedBar;
            series1.CustomProperties = "PointWidth=1";
            series1.Name = "Series_Epure";
            series1.ShadowColor = System.Drawing.Color.Empty;
            series1.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(1012, 469);
            this.chart1.TabIndex = 1;
            this.chart1.Text = "chart1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem,
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem,
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem,
            this.добавитьПромежуточныеТочкиToolStripMenuItem,
            this.toolStripMenuItem1,
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(287, 136);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // расстояниеДоПервогоЛучаDyToolStripMenuItem
            // 
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox2});
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem.Name = "расстояниеДоПервогоЛучаDyToolStripMenuItem";
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.расстояниеДоПервогоЛучаDyToolStripMenuItem.Text = "Расстояние до первого луча, отн.ед.";
            // 
            // toolStripTextBox2
            // 
            this.toolStripTextBox2.Name = "toolStripTextBox2";
            this.toolStripTextBox2.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox2.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolStripTextBox2.TextChanged += new System.EventHandler(this.toolStripTextBox2_TextChanged);
            // 
            // коэффициентППУПоверхностиТрубыToolStripMenuItem
            // 
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1});
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem.Name = "коэффициентППУПоверхностиТрубыToolStripMenuItem";
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.коэффициентППУПоверхностиТрубыToolStripMenuItem.Text = "Коэфф. ПП у поверхности трубы (ТГУ)";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolStripTextBox1.TextChanged += new System.EventHandler(this.toolStripTextBox2_TextChanged);
            // 
            // максимальнаяСкоростьПотокаМсToolStripMenuItem
            // 
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox3});
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem.Name = "максимальнаяСкоростьПотокаМсToolStripMenuItem";
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem.Text = "Максимальная скорость потока, м/с";
            this.максимальнаяСкоростьПотокаМсToolStripMenuItem.Click += new System.EventHandler(this.toolStripTextBox2_TextChanged);
            // 
            // toolStripTextBox3
            // 
            this.toolStripTextBox3.Name = "toolStripTextBox3";
            this.toolStripTextBox3.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox3.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolStripTextBox3.TextChanged += new System.EventHandler(this.toolStripTextBox2_TextChanged);
            // 
            // добавитьПромежуточныеТочкиToolStripMenuItem
            // 
            this.добавитьПромежуточныеТочкиToolStripMenuItem.CheckOnClick = true;
            this.добавитьПромежуточныеТочкиToolStripMenuItem.Name = "добавитьПромежуточныеТочкиToolStripMenuItem";
            this.добавитьПромежуточныеТочкиToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.добавитьПромежуточныеТочкиToolStripMenuItem.Text = "Добавить промежуточные точки";
            this.добавитьПромежуточныеТочкиToolStripMenuItem.CheckedChanged += new System.EventHandler(this.добавитьПромежуточныеТочкиToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox4});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(286, 22);
            this.toolStripMenuItem1.Text = "Подпрограмма построения";
            // 
            // toolStripTextBox4
            // 
            this.toolStripTextBox4.Name = "toolStripTextBox4";
            this.toolStripTextBox4.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox4.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolStripTextBox4.TextChanged += new System.EventHandler(this.toolStripTextBox4_TextChanged);
            // 
            // испСплайнСТГУПоПервойПроизвToolStripMenuItem
            // 
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem.CheckOnClick = true;
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem.Name = "испСплайнСТГУПоПервойПроизвToolStripMenuItem";
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem.Text = "Исп. сплайн с ТГУ";
            this.испСплайнСТГУПоПервойПроизвToolStripMenuItem.Click += new System.EventHandler(this.добавитьПромежуточныеТочкиToolStripMenuItem_Click);
            // 
            // FormBigEpure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 469);
            this.Controls.Add(this.chart1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormBigEpure";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Эпюра скоростей потока";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormBigEpure_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem расстояниеДоПервогоЛучаDyToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox2;
        private System.Windows.Forms.ToolStripMenuItem коэффициентППУПоверхностиТрубыToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripMenuItem максимальнаяСкоростьПотокаМсToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox3;
        private System.Windows.Forms.ToolStripMenuItem добавитьПромежуточныеТочкиToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox4;
        private System.Windows.Forms.ToolStripMenuItem испСплайнСТГУПоПервойПроизвToolStripMenuItem;
    }
}
