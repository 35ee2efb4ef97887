/*
 * Checks two UtilsShare helpers: reading text with an SI prefix as a number, and snapping a value
 * down to a multiple of a step.
 */
using CommonFunctions;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class UtilsShareTests
    {
        [Theory]
        [InlineData("1.5m", 0.0015)]
        [InlineData("370", 370)]
        public void TextWithSIPrefixConvertsToValue(string strText, double dValue)
        {
            Assert.Equal(dValue, UtilsShare.Format_Conversion(strText), 12);
        }

        [Theory]
        [InlineData(0.37, 0.05, 0.35)]
        [InlineData(0.0123, 0.0025, 0.01)]
        [InlineData(1.15, 0.05, 1.15)]
        [InlineData(0.349, 0.05, 0.30)]
        public void ValueSnapsDownToTheStep(double dValue, double dStep, double dSnapped)
        {
            // 0.37 at step 0.05 snaps down to 0.35, while 1.15 stays as it is because it is
            // already a multiple; compared to six decimals.
            Assert.Equal(dSnapped, UtilsShare.SetGranularity(dValue, 0, dStep), 6);
        }
    }
}
