using CustomControlLibrary;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class CustomControlLibraryTests
    {
        // The prefix keys the keypad and the numeric box enable, from the field's resolution up
        // to its maximum (slots p n µ m k M G T; a disabled slot is a space).
        [Theory]
        [InlineData(1e-3, 2000, "   mk   ")]
        [InlineData(1, 5e6, "    kM  ")]
        [InlineData(1, 500, "        ")]
        public void EnabledUnitButtons_SpanResolutionToMaximum(double dResolution, double dMax, string strExpected)
        {
            Assert.Equal(strExpected, new string(new clsEnablebUnitButtons(dResolution, dMax).GetTextButton()));
        }
    }
}
