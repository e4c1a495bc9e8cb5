/*
 * Handles mouse and keyboard work on the oscillogram chart. Held modifier keys set form flags, and
 * the wheel handler reads them to zoom X, Y or both around the chart cursor, or to scroll. A
 * right-button drag pans the view. Measuring mode turns two left clicks into black strip-line
 * markers and grid rows with coordinates, distance and scaled values. One static zoom level is
 * shared by every axis and chart; each wheel notch moves it by one step, within 0..16. Also here
 * are a help box, channel check/uncheck, a database editor dialog and the Dispose override.
 */
namespace VK_UTSW_Ver8
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using DataVisualization = System.Windows.Forms.DataVisualization;

    internal partial class FormMain : Form, GALDELIX.Forms.IRootFormObject
    {

        /// <summary>
        /// Recomputes the mode flags from the keys still held after a release, on the primary axes.
        /// The scroll flag is always cleared here.
        /// </summary>
        private void chartOscillogramms_KeyUp(object sender, KeyEventArgs e)
        {
            // If the sender is not a Chart the cast yields null, and the called method returns
            // without touching any flag.
            Chart_TurnOff_ZoomScrollMode(sender as DataVisualization.Charting.Chart, e
                , DataVisualization.Charting.AxisType.Primary
                , ref NeedZoomX
                , ref NeedZoomY
                , ref NeedScrollY
                , ref SelectionZoneByCursor_ControlAltIsHolding);
        }

        /// <summary>
        /// Sets each flag from the key event. Ctrl gives X zoom, Shift gives Y zoom, the Space key
        /// gives Y scrolling, and Ctrl+Alt gives rubber-band selection. Escape resets the zoom of
        /// one axis pair in every chart area. With a null chart nothing changes.
        /// </summary>
        internal static void Chart_TurnOn_ZoomScrollMode(DataVisualization.Charting.Chart processingChart, KeyEventArgs e, DataVisualization.Charting.AxisType axisType, ref bool needZoomX, ref bool needZoomY, ref bool needScrollY, ref bool needSelectZoneByCursor)
        {
            if (processingChart == null)
            {
                return;
            }

            needZoomX = e.Control;
            needZoomY = e.Shift;
            needScrollY = e.KeyCode == Keys.Space;
            // This step only ever enables selection on both cursors. Turning it back off is left
            // to Chart_TurnOff_ZoomScrollMode on key up.
            needSelectZoneByCursor = e.Alt && e.Control;
            if (needSelectZoneByCursor)
            {
                foreach (ChartArea item in processingChart.ChartAreas)
                {
                    item.CursorX.IsUserSelectionEnabled = true;
                    item.CursorY.IsUserSelectionEnabled = true;
                }
            }

            if (e.KeyCode == Keys.Escape)
            {
                foreach (ChartArea chartArea in processingChart.ChartAreas)
                {
                    // Primary resets AxisX and AxisY. Any other axis type resets the secondary
                    // pair AxisX2 and AxisY2.
                    if (axisType == DataVisualization.Charting.AxisType.Primary)
                    {
                        ResetAxisZoom(chartArea.AxisX);
                        ResetAxisZoom(chartArea.AxisY);
                    }
                    else
                    {
                        ResetAxisZoom(chartArea.AxisX2);
                        ResetAxisZoom(chartArea.AxisY2);
                    }

                }
            }

        }

        /// <summary>
        /// First sets the view to the axis' full Minimum..Maximum. If the view bounds still differ
        /// from the axis bounds, it steps back through saved views until the axis is no longer
        /// zoomed. Exceptions are swallowed per axis, so one failing axis does not stop the reset
        /// of the others.
        /// </summary>
        private static void ResetAxisZoom(Axis oneAxis)
        {
            try
            {
                oneAxis.ScaleView.Zoom(oneAxis.Minimum, oneAxis.Maximum);

                if (oneAxis.Minimum != oneAxis.ScaleView.ViewMinimum || oneAxis.Maximum != oneAxis.ScaleView.ViewMaximum)
                {
                    // Each ZoomReset call goes back one saved view, so the loop repeats until
                    // IsZoomed reports the original unzoomed view.
                    while (oneAxis.ScaleView.IsZoomed)
                    {
                        oneAxis.ScaleView.ZoomReset();
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// On key release, recomputes X and Y zoom from the modifiers still down. It disables
        /// rubber-band selection in all areas unless Ctrl+Alt are both still held. axisType is
        /// accepted but not read.
        /// </summary>
        internal static void Chart_TurnOff_ZoomScrollMode(DataVisualization.Charting.Chart processingChart, KeyEventArgs e
                , DataVisualization.Charting.AxisType axisType
                , ref bool needZoomX, ref bool needZoomY, ref bool needScrollY, ref bool needSelectZoneByCursor)
        {

            if (processingChart == null)
            {
                return;
            }

            needZoomX = e.Control;
            needZoomY = e.Shift;
            // The flag is cleared on release of any key, not only Space. So letting go of a
            // modifier while Space is still held also ends Y scrolling.
            needScrollY = false;
            needSelectZoneByCursor = e.Alt && e.Control;
            if (!needSelectZoneByCursor)
            {
                foreach (ChartArea item in processingChart.ChartAreas)
                {
                    item.CursorX.IsUserSelectionEnabled = false;
                    item.CursorY.IsUserSelectionEnabled = false;
                }
            }
        }

        /// <summary>
        /// The flag fields are passed by value, so the wheel step uses their state at this moment.
        /// </summary>
        private void chartOscillogramms_MouseWheel(object sender, MouseEventArgs e)
        {
            Chart_ZoomInOut(sender as DataVisualization.Charting.Chart, e, false
                , DataVisualization.Charting.AxisType.Primary
                , NeedZoomX, NeedZoomY, NeedScrollY);
        }

        /// <summary>
        /// Visits each chart area. It uses the primary X axis, and the primary or secondary Y axis.
        /// When a zoom flag is set it zooms around the chart cursor; otherwise it scrolls one large
        /// step in the wheel's direction. Any exception is logged under this method's name, and the
        /// areas after it are skipped.
        /// </summary>
        internal static void Chart_ZoomInOut(DataVisualization.Charting.Chart operatingChart, MouseEventArgs e, bool zoomByMouse
            , DataVisualization.Charting.AxisType axisType
            , bool needZoomX, bool needZoomY, bool needScrollY
            )
        {
            try
            {
                if (operatingChart == null)
                {
                    return;
                }
 
                foreach (ChartArea ca in operatingChart.ChartAreas)
                {


                    DataVisualization.Charting.Axis axisX = ca.AxisX;
                    DataVisualization.Charting.Axis axisY = ca.AxisY;
                    // Only the Y axis switches to the secondary one; X always stays AxisX.
                    if (axisType == DataVisualization.Charting.AxisType.Secondary)
                    {
                        axisY = ca.AxisY2;
                    }

                    double noCurZoomMinimalPos_X1 = axisX.Minimum;
                    double noCurZoomMaximalPos_X1 = axisX.Maximum;
                    double noCurZoomMinimalPos_Y1 = axisY.Minimum;
                    double noCurZoomMaximalPos_Y1 = axisY.Maximum;

                    double curZoomMinimalPos_X1 = axisX.ScaleView.ViewMinimum;
                    double curZoomMaximalPos_X1 = axisX.ScaleView.ViewMaximum;
                    double curZoomMinimalPos_Y1 = axisY.ScaleView.ViewMinimum;
                    double curZoomMaximalPos_Y1 = axisY.ScaleView.ViewMaximum;

                    double cursor_X1 = ca.CursorX.Position;
                    double cursor_Y1 = ca.CursorY.Position;

                    // These are the full axis spans (Maximum minus Minimum), not the widths of the
                    // current view.
                    double currentZoomWidth_X1 = noCurZoomMaximalPos_X1 - noCurZoomMinimalPos_X1;
                    double currentZoomWidth_Y1 = noCurZoomMaximalPos_Y1 - noCurZoomMinimalPos_Y1;

                    double offsetHalf2_X1 = axisX.ScaleView.ViewMaximum - axisX.ScaleView.ViewMinimum;

                    double offsetHalf2_Y1 = axisY.ScaleView.ViewMaximum - axisY.ScaleView.ViewMinimum;

                    // Zoom wins over scrolling: while Ctrl or Shift is held the wheel never
                    // scrolls, even with Space down.
                    if (needZoomX | needZoomY)
                    {
                        double posX1_Start = cursor_X1;
                        double posX1_Finish = cursor_X1;
                        double zoomOutRate = 2d;
                        double zoomInRate = 1d / zoomOutRate;

                        double posY1_Start = cursor_Y1;
                        double posY1_Finish = cursor_Y1;

                        if (needZoomX)
                        {
                            ChangeZoomAtOneAxis(e, axisX, cursor_X1, currentZoomWidth_X1, ref posX1_Start, ref posX1_Finish, zoomOutRate, zoomInRate);
                        }

                        // The zoom level is one shared static, so with both flags set the X call
                        // moves it first. The Y axis then zooms at a level one step further than
                        // X.
                        if (needZoomY)
                        {
                            ChangeZoomAtOneAxis(e, axisY, cursor_Y1, currentZoomWidth_Y1, ref posY1_Start, ref posY1_Finish, zoomOutRate, zoomInRate);
                        }

                    }
                    else
                    {
                        // Delta 0 is filtered out below, so in practice a negative delta gives
                        // LargeDecrement and a positive one gives LargeIncrement.
                        ScrollType scrollType = ScrollType.SmallDecrement;
                        if (e.Delta < 0)
                        {
                            scrollType = ScrollType.LargeDecrement;
                        }

                        if (e.Delta > 0)
                        {
                            scrollType = ScrollType.LargeIncrement;
                        }

                        if (e.Delta != 0)
                        {
                            // The Space flag sends the scroll to the Y axis; otherwise the X axis
                            // scrolls.
                            if (needScrollY)
                            {
                                axisY.ScaleView.Scroll(scrollType);
                            }
                            else
                            {
                                axisX.ScaleView.Scroll(scrollType);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GALDELIX.EventLogger.AddLog(GALDELIX.EventLogger.EventTypeEnum.Error, "FormMain.Chart_ZoomInOut", ex.Message);
            }
        }

        /// <summary>
        /// Moves the shared level one step per notch, clamped to 0..16. It then shrinks the
        /// distance from the cursor to each axis bound by 1.5^level. Example: axis 0..100, cursor
        /// 40, level 2 (factor 2.25) gives start 40-40/2.25=22.22 and finish 40+60/2.25=66.67. That
        /// window is 44.44 wide, the full span divided by 2.25.
        /// </summary>
        private static void ChangeZoomAtOneAxis(MouseEventArgs e, Axis zoomingAxis
            , double cursorX1, double axisX1_Width, ref double posX1_Start, ref double posX1_Finish
            , double zoomOutRate, double zoomInRate)
        {
            if (e.Delta < 0)
            {
                scaleRate_X1 -= 1d;
            }

            if (e.Delta > 0)
            {
                scaleRate_X1 += 1d;
            }

            if (scaleRate_X1 < 0)
            {
                scaleRate_X1 = 0;
            }

            // At the top level 1.5^16 is about 657, so the narrowest view is roughly 1/657 of the
            // axis span.
            if (scaleRate_X1 > 16)
            {
                scaleRate_X1 = 16;
            }

            // With a zero delta the window is not recomputed. Start and finish keep the cursor
            // value passed in, so the strip-line width below works out to 0.
            if (e.Delta != 0)
            {
                posX1_Start = cursorX1 - (cursorX1 - zoomingAxis.Minimum)
                    / (Math.Pow(1.5, scaleRate_X1));
                posX1_Finish = cursorX1 + (zoomingAxis.Maximum - cursorX1)
                    / (Math.Pow(1.5, scaleRate_X1));

                // Level 0 means the full view, so any saved zoom history is unwound instead of
                // zooming.
                if (scaleRate_X1 != 0)
                {
                    // Clamping keeps the view inside Minimum..Maximum even when the cursor lies
                    // near or beyond a bound.
                    zoomingAxis.ScaleView.Zoom(Math.Max(posX1_Start, zoomingAxis.Minimum)
                    , Math.Min(zoomingAxis.Maximum, posX1_Finish));
                }
                else
                {
                    while (zoomingAxis.ScaleView.IsZoomed)
                    {
                        zoomingAxis.ScaleView.ZoomReset();
                    }
                }

                // The level drops back to 0 whenever the clamped window equals the whole axis.
                // This is what happens at level 0, where 1.5^0 = 1 makes start = Minimum and
                // finish = Maximum.
                if (Math.Max(posX1_Start, zoomingAxis.Minimum) == zoomingAxis.Minimum
                && Math.Min(zoomingAxis.Maximum, posX1_Finish) == zoomingAxis.Maximum)
                {
                    scaleRate_X1 = 0d;
                }

            }


            // Strip lines on this axis get a width from the unclamped window. For the 22.22..66.67
            // example that is 2*44.44/66.67 ≈ 1.33.
            foreach (var oneStripLine in zoomingAxis.StripLines)
            {
                oneStripLine.StripWidth = StripLine_GetWidth(posX1_Start, posX1_Finish);
            }

            // Y axes only. The label precision follows the visible span: each multiply by 10
            // needed to reach 1 adds a decimal. A span of 0.05 goes 0.5 then 5, giving "F3". A
            // span of 0.004 needs four decimals and switches to exponent format. Spans of 1 or
            // more, or 0, stay at "F1".
            if (zoomingAxis.AxisName == AxisName.Y || zoomingAxis.AxisName == AxisName.Y2)
            {
                var zoomWidth_Y = (zoomingAxis.ScaleView.ViewMaximum - zoomingAxis.ScaleView.ViewMinimum);
                int max_digit_after_decimal_point = 1;
                while (zoomWidth_Y < 1 && zoomWidth_Y != 0)
                {
                    max_digit_after_decimal_point += 1;
                    zoomWidth_Y = zoomWidth_Y * 10;
                }

                if (max_digit_after_decimal_point <= 3)
                {
                    zoomingAxis.LabelStyle.Format = "F" + max_digit_after_decimal_point.ToString();
                }
                else
                {
                    zoomingAxis.LabelStyle.Format = "0.00E+0";
                }

            }

        }

        /// <summary>
        /// Twice the window length relative to the larger absolute endpoint. For 0..100 this is
        /// 2*100/100 = 2, and for 50..150 it is 2*100/150 ≈ 1.33.
        /// </summary>
        internal static double StripLine_GetWidth(double coordStart, double coordFinish)
        {
            return Math.Abs(2d * (coordFinish - coordStart) / Math.Max(Math.Abs(coordFinish), Math.Abs(coordStart)));
        }

        /// <summary>
        /// One zoom level shared by every axis, every chart area and every FormMain instance.
        /// </summary>
        private static double scaleRate_X1 = 0;


        /// <summary>
        /// Toggles measuring mode; image index 1 shows on, 0 shows off. Only entering the mode
        /// clears old markers, the grid and the point list. Leaving it keeps the last result on
        /// screen.
        /// </summary>
        private void btn_MeasureOnOff_Click(object sender, EventArgs e)
        {
            this.IsMeasuringMode = !this.IsMeasuringMode;
            this.btn_MeasureOnOff.ImageIndex = this.IsMeasuringMode ? 1 : 0;
            if (this.IsMeasuringMode)
            {
                // Goes backwards so that RemoveAt does not shift unvisited indexes. Matching is
                // case-insensitive through ToLower, which catches the upper-case marker texts.
                for (int i = chartOscillogramms.ChartAreas[0].AxisX.StripLines.Count - 1; i >= 0; i--)
                {
                    var stripLine = chartOscillogramms.ChartAreas[0].AxisX.StripLines[i];
                    if (stripLine.Text.ToLower().Contains("точка 1") || stripLine.Text.ToLower().Contains("точка 2"))
                    {
                        chartOscillogramms.ChartAreas[0].AxisX.StripLines.RemoveAt(i);
                    }
                }

                this.dgv_GraphSizes.Rows.Clear();
                CursorPositionsList = new System.Collections.Generic.List<Tuple<double, double>>();
            }
        }

        /// <summary>
        /// Recomputes row 3 ("Значение") as row 2 ("Расстояние") times the changed coefficient.
        /// That needs the four rows that exist after a second point. Any failure, such as a cell
        /// that does not unbox to double, is swallowed.
        /// </summary>
        private void nud_KoeffByX_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.dgv_GraphSizes.RowCount >= 4)
                {
                    if (sender == this.nud_KoeffByX)
                    {
                        this.dgv_GraphSizes.Rows[3].Cells[this.col_X.Name].Value =
                            (double)this.nud_KoeffByX.Value * (double)this.dgv_GraphSizes.Rows[2].Cells[col_X.Name].Value;
                    }

                    if (sender == this.nud_KoeffByY)
                    {
                        this.dgv_GraphSizes.Rows[3].Cells[this.col_Y.Name].Value =
                            (double)this.nud_KoeffByY.Value * (double)this.dgv_GraphSizes.Rows[2].Cells[col_Y.Name].Value;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// While the right button is held, turns the previous and current pixel positions into axis
        /// values and shifts the first area's view by their difference. It then makes the current
        /// pixel the new reference, so each move applies only its own step and the content follows
        /// the mouse.
        /// </summary>
        private void chartOscillogramms_MouseMove(object sender, MouseEventArgs e)
        {
            if (isRightButtonPressed)
            {
                DataVisualization.Charting.HitTestResult result = chartOscillogramms.HitTest(e.X, e.Y);
                if (result.ChartElementType == DataVisualization.Charting.ChartElementType.PlottingArea)
                {
                    double posStart = result.ChartArea.AxisX.PixelPositionToValue(mouseDown.X);
                    double posFinish = result.ChartArea.AxisX.PixelPositionToValue(e.X);

                    chartOscillogramms.ChartAreas[0].AxisX.ScaleView.Position += posStart - posFinish;
                    mouseDown.X = e.X;

                    double posStartY = result.ChartArea.AxisY.PixelPositionToValue(mouseDown.Y);
                    double posFinishY = result.ChartArea.AxisY.PixelPositionToValue(e.Y);
                    chartOscillogramms.ChartAreas[0].AxisY.ScaleView.Position += posStartY - posFinishY;
                    mouseDown.Y = e.Y;
                }
            }
        }

        private void chartOscillogramms_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                isRightButtonPressed = false;
                this.mouseDown = Point.Empty;
            }
        }

        /// <summary>
        /// Saves the drag anchor that MouseMove compares against; MouseUp clears it together with
        /// the flag.
        /// </summary>
        private void chartOscillogramms_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                isRightButtonPressed = true;
                this.mouseDown = e.Location;
            }
        }

        /// <summary>
        /// Right clicks are left to panning. Focusing the chart sends later key events to it.
        /// </summary>
        private void chartOscillogramms_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    return;
                }

                this.chartOscillogramms.Focus();

                if (IsMeasuringMode)
                {
                    double cursorX1 = chartOscillogramms.ChartAreas[0].CursorX.Position;
                    double cursorY1 = chartOscillogramms.ChartAreas[0].CursorY.Position;
                    // A third click, with two points already stored, starts a new list, so a
                    // measurement always holds one or two points.
                    if (CursorPositionsList.Count >= 2)
                    {
                        CursorPositionsList = new System.Collections.Generic.List<Tuple<double, double>>();

                    }
                    CursorPositionsList.Add(new Tuple<double, double>(cursorX1, cursorY1));
                    Int32 countOfPoints = CursorPositionsList.Count;

                    // Example: point 1 (1.0, 2.0) and point 2 (4.0, 2.5) give distance (3.0, 0.5).
                    // With coefficients 10 and 2 the value row is (30, 1.0).
                    if (countOfPoints == 2)
                    {
                        double traseX = CursorPositionsList[1].Item1 - CursorPositionsList[0].Item1;
                        double traseY = CursorPositionsList[1].Item2 - CursorPositionsList[0].Item2;

                        this.dgv_GraphSizes.Rows.Add(new object[] { "Точка 2", CursorPositionsList[1].Item1, CursorPositionsList[1].Item2 });
                        this.dgv_GraphSizes.Rows.Add(new object[] { "Расстояние", traseX, traseY });
                        this.dgv_GraphSizes.Rows.Add(new object[] { "Значение", traseX * (double)this.nud_KoeffByX.Value, traseY * (double)this.nud_KoeffByY.Value });


                        var stripLine = new DataVisualization.Charting.StripLine();
                        stripLine.BackColor = System.Drawing.Color.Black;
                        stripLine.Text = string.Format("ТОЧКА 2, X = {0}", CursorPositionsList[1].Item1);
                        stripLine.IntervalOffset = cursorX1;
                        // The width comes from the full axis range, not the current view. Later
                        // zoom steps resize it through ChangeZoomAtOneAxis.
                        stripLine.StripWidth = StripLine_GetWidth(chartOscillogramms.ChartAreas[0].AxisX.Minimum, chartOscillogramms.ChartAreas[0].AxisX.Maximum);
                        chartOscillogramms.ChartAreas[0].AxisX.StripLines.Add(stripLine);

                        // Measuring mode is on here, so the call switches it off. The off branch
                        // clears nothing, so the table and markers stay.
                        btn_MeasureOnOff_Click(null, null);
                    }
                    else
                    {
                        // First point: removes earlier markers and rows, then records point 1 as
                        // grid row 0, which the coefficient handler's row indexes rely on.
                        for (int i = chartOscillogramms.ChartAreas[0].AxisX.StripLines.Count - 1; i >= 0; i--)
                        {
                            var stripLine = chartOscillogramms.ChartAreas[0].AxisX.StripLines[i];
                            if (stripLine.Text.ToLower().Contains("точка 1") || stripLine.Text.ToLower().Contains("точка 2"))
                            {
                                chartOscillogramms.ChartAreas[0].AxisX.StripLines.RemoveAt(i);
                            }
                        }

                        this.dgv_GraphSizes.Rows.Clear();
                        this.dgv_GraphSizes.Rows.Add(new object[] { "Точка 1", CursorPositionsList[0].Item1, CursorPositionsList[0].Item2 });

                        var stripLine2 = new DataVisualization.Charting.StripLine();
                        stripLine2.BackColor = System.Drawing.Color.Black;
                        stripLine2.Text = string.Format("ТОЧКА 1, X = {0}", CursorPositionsList[0].Item1);
                        stripLine2.IntervalOffset = cursorX1;
                        stripLine2.StripWidth = StripLine_GetWidth(chartOscillogramms.ChartAreas[0].AxisX.Minimum, chartOscillogramms.ChartAreas[0].AxisX.Maximum);
                        chartOscillogramms.ChartAreas[0].AxisX.StripLines.Add(stripLine2);

                    }
                }

            }

            catch (Exception ex)
            {
                GALDELIX.EventLogger.AddLog(GALDELIX.EventLogger.EventTypeEnum.Error, "FormMain.chartOscillogramms_MouseClick", ex.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            var strsList = new System.Collections.Generic.List<string> {
                "Приближение по X: CTRL + MouseWheel"
                , "Приближение по Y: SHIFT + MouseWheel"
                , "Приближение по X и Y: CTRL + SHIFT + MouseWheel"
                , "Прокрутка по X: MouseWheel"
                , "Прокрутка по Y: ПРОБЕЛ + MouseWheel"
                , "Приближение области графика мышью: CTRL + ALT + MouseLeftClick"
                , "Перемещение графика мышью: MouseRightClick"
                , "ИСПОЛЬЗОВАНИЕ ЛИНЕЙКИ:"
                , "1. Включить линейку кнопкой с линейкой"
                , "2. Выбрать точку 1 левой кнопкой мыши"
                , "3. Выбрать точку 2 левой кнопкой мыши"
                , "4. Прочитать результат в таблице"

                };
            // The help text lists the same shortcuts that the key and mouse handlers implement,
            // one per line.
            MessageBox.Show(string.Join("\r\n", strsList), "XGViewer Chart - справка");
        }

        private void выделитьВсеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The sender decides: the "select all" item checks every channel, and any other sender
            // unchecks every channel.
            var bool_is_checked = (sender == выделитьВсеToolStripMenuItem);
            for (int i = 0; i < this.checkedListBox_OscChannels.Items.Count; i++)
            {
                checkedListBox_OscChannels.SetItemChecked(i, bool_is_checked);
            }

        }
        private void ToolStripMenuItem_DevicesDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the local database editor modally for the primary slave device. Any
                // exception is shown in full in a message box.
                GALDELIX.Forms.Form_EditLocalDatabase form = new GALDELIX.Forms.Form_EditLocalDatabase(this.m_PrimarySlaveDevice);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary> Перекрываем метод Dispose, чтобы присоединить к нему свой код </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is cleared before components and the base form are disposed, so code that
            // checks it already sees false during the teardown.
            this.mv_InvokeEnabled = false;
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            
            base.Dispose(disposing);
        }

    }
}
