/*
 * Checks the water calculator: at 20 it returns null with a speed of sound of 1481 to 1482.5, and
 * at 150 it returns non-null.
 */
using GALDELIX.LiquidProps;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class LiquidPropsTests
    {
        [Fact]
        public void WaterSpeedOfSound_InRangeAndOutOfRange()
        {
            var calc = new LiquidProps_Water_5_Vss();
            var props = new LiquidPropsValues();

            Assert.Null(calc.CalculateProperties(20.0, 0.1, ref props));
            Assert.InRange(props.SpeedOfSound, 1481.0, 1482.5);

            // The same props is reused, so NaN shows the earlier value was overwritten.
            Assert.NotNull(calc.CalculateProperties(150.0, 0.1, ref props));
            Assert.True(double.IsNaN(props.SpeedOfSound));
        }
    }
}
