using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// Диагностика UFG: окна вкладки «Диагностика» делают свою работу (под Xvfb).
    /// </summary>
    public class DiagTests
    {
        [Fact]
        public void BigEpure_InterpolatesRaySpeeds_FromWallToWall()
        {
            using (FormBigEpure form = new FormBigEpure())
            {
                form.Show();
                // Лучи 2...5 из восьми: смещение 2, четыре активных луча.
                form.UpdateEpure(new float[] { 0, 0, 8f, 10f, 10f, 8f, 0, 0 }, 2, 4);

                Chart chart = (Chart)typeof(FormBigEpure).GetField("chart1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                double[] y = chart.Series[0].Points.Select(p => p.YValues[0]).ToArray();
                Assert.Equal(1000, y.Length);
                // У стенок скорость нулевая, внутри профиль проходит через скорости лучей.
                Assert.InRange(y[0], -0.5, 0.5);
                Assert.InRange(y[y.Length - 1], -0.5, 0.5);
                Assert.InRange(y.Max(), 9.5, 11.0);
                Assert.InRange(y[y.Length / 2], 9.5, 11.0);
            }
        }
    }
}
