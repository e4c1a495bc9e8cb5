/*
 * Drives the trends tab with no connection at all: device parameters and update results are handed
 * straight to LoadSlaveDeviceParams and LoadPeriodicTransactionResult. The tab's grid and chart
 * are then read back through their control names. One test writes values into a float trend
 * variable by hand, stamps each result with a time, and checks the series points and the followed
 * 2-minute view. The other test loads two meters in turn and checks that the parameter list is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class TrendsTests
    {
        /// <summary>
        /// The trends tab, with one float parameter checked and started, takes ten auto-update
        /// results 30 s apart: its series holds one point per result at the group's time with the
        /// value read, and the 2-minute window (followed automatically) leaves the older ones
        /// outside the view.
        /// </summary>
        [Fact]
        public void TrendsTab_PlotsAutoUpdateResults_AndWindowCutsOldOnes()
        {
            SlaveDevice_v3 dev = null;
            SlaveVar_Float trendVar = null;
            SortedList<string, Type> types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG);
            // Tries the UFG types in key order and keeps the first whose trend group has a float
            // without a rescaler, so no scaling sits between the value written and the value
            // expected on the chart.
            foreach (string name in types.Keys)
            {
                dev = SlaveDevice_v3.S_CreateSlaveDeviceByName(types, name);
                // Uses the first supported version; whether the call succeeds is not checked.
                dev.SetMapOfParamsVersionToUse(dev.GetSupportedFWVersions()[0], SoftwareApplicationEnum.Developer);
                trendVar = dev.auto_TrendsVariables.VariablesList.OfType<SlaveVar_Float>().FirstOrDefault(v => v.MyRescaler == null);
                if (trendVar != null) break;
            }
            // Fails here if no type in the family has such a variable.
            Assert.NotNull(trendVar);

            using (var form = new Form())
            {
                var tab = new UserControl_Trends_New { Dock = DockStyle.Fill };
                form.Controls.Add(tab);
                form.Show();
                Application.DoEvents();
                tab.LoadSlaveDeviceParams(dev);

                // Check the parameter's row as a click on its checkbox does.
                var grid = (DataGridView)tab.Controls.Find("dataGridViewUseTrendsParams", true)[0];
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => ReferenceEquals(r.Tag, trendVar)).Index;
                // Setting the cell in code raises no content-click, so the private handler is
                // invoked through reflection with the same cell, as a click on the checkbox would.
                grid[1, row].Value = true;
                typeof(UserControl_Trends_New).GetMethod("dataGridViewUseTrendsParams_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tab, new object[] { grid, new DataGridViewCellEventArgs(1, row) });
                ((RadioButton)tab.Controls.Find("radioButton_StartTrend", true)[0]).Checked = true;
                ((CheckBox)tab.Controls.Find("checkBox_AutoShow", true)[0]).Checked = true;

                DateTime t0 = DateTime.Now;
                var times = new List<double>();
                var values = new List<double>();
                byte[] buf = new byte[8];
                // Ten results 30 s apart span 270 s, with values 10, 11.5 and so on up to 23.5.
                for (int i = 0; i < 10; i++)
                {
                    DateTime t = t0.AddSeconds(30 * i);
                    double value = 10 + 1.5 * i;
                    object unused;
                    // The value goes in as text formatted in the current culture, like a user
                    // entry. The encoded buffer is then loaded back so the variable holds it.
                    Assert.True(trendVar.TryLoadFormattedValueAndWriteToBuf(value.ToString(CultureInfo.CurrentCulture), buf, 0, out unused));
                    trendVar.LoadDataFromBuffer(buf, 0, buf.Length);
                    // Both the group's LastUpdatedEndTime and the event carry t, so each point's
                    // expected X is t.
                    dev.auto_TrendsVariables.LastUpdatedEndTime = t;
                    tab.LoadPeriodicTransactionResult(new AUTransactionCompletedEventArgs(dev, 0, 0, t, TransactionResult.Done, 0));
                    // Expected X values are OLE Automation dates: days as doubles, the unit the
                    // chart's date axis holds.
                    times.Add(t.ToOADate());
                    values.Add(value);
                }

                Chart chart = (Chart)tab.Controls.Find("chart_Trends", true)[0];
                // Each checked variable is expected to get exactly one series, identified by its
                // Tag.
                Series series = chart.Series.Single(s => ReferenceEquals(s.Tag, trendVar));
                Assert.Equal(times, series.Points.Select(p => p.XValue));
                Assert.Equal(values, series.Points.Select(p => p.YValues[0]));

                AxisScaleView view = chart.ChartAreas[0].AxisX.ScaleView;
                // The view ends at times[9], which is t0 + 270 s, so a 2-minute window starts at
                // t0 + 150 s, which is times[5]. The range allows the edge anywhere just past
                // times[4] up to times[5], with 1e-9 days (about 86 µs) of slack.
                Assert.InRange(view.ViewMinimum, times[4] + 1e-9, times[5] + 1e-9);
                // Nine decimal places of a day is under a millisecond, so the view's end must sit
                // on the last point.
                Assert.Equal(times[9], view.ViewMaximum, 9);
            }
        }

        /// <summary>
        /// Choosing another meter for the trends tab lists only that meter's parameters, none of
        /// the previous one's.
        /// </summary>
        [Fact]
        public void TrendsTab_SecondMeter_ListsOnlyItsOwnParameters()
        {
            SortedList<string, Type> types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG);
            Func<string, SlaveDevice_v3> create = n =>
            {
                SlaveDevice_v3 d = SlaveDevice_v3.S_CreateSlaveDeviceByName(types, n);
                d.SetMapOfParamsVersionToUse(d.GetSupportedFWVersions()[0], SoftwareApplicationEnum.Developer);
                return d;
            };
            // Picks the first type whose trend group is not empty, creating a throwaway device for
            // each name it tries.
            string name = types.Keys.First(n => create(n).auto_TrendsVariables.VariablesList.Count != 0);
            // Both devices are of the same type, so only the Tag objects tell the first meter's
            // rows from the second's.
            SlaveDevice_v3[] devs = { create(name), create(name) };

            using (var form = new Form())
            {
                var tab = new UserControl_Trends_New { Dock = DockStyle.Fill };
                form.Controls.Add(tab);
                form.Show();
                Application.DoEvents();
                tab.LoadSlaveDeviceParams(devs[0]);
                tab.LoadSlaveDeviceParams(devs[1]);

                var grid = (DataGridView)tab.Controls.Find("dataGridViewUseTrendsParams", true)[0];
                // Compares the rows' tags with the second device's variables in order. A row left
                // over from the first meter, or a missing row, fails.
                Assert.Equal(devs[1].auto_TrendsVariables.VariablesList.Cast<object>(),
                             grid.Rows.Cast<DataGridViewRow>().Select(r => r.Tag));
            }
        }
    }
}
