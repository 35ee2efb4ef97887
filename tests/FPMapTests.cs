using FPMap;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class FPMapTests
    {
        // Modifier and key as WPF numbers them: Control = 2, Shift = 4; D1 = 35, D4 = 38, Return = 6.
        [Theory]
        [InlineData(2, 38, 20038, "TRIGGER")]
        [InlineData(4, 35, 40035, "CUSTOM 1")]
        [InlineData(0, 6, 6, "ENTER")]
        [InlineData(2, 6, -1, "")]
        public void FrontPanelKeyGivesItsCodeAndName(int iModifier, int iKey, int iCode, string strName)
        {
            MapSimplified.Init();

            Assert.Equal(iCode, MapSimplified.FindKey(iModifier, iKey));
            Assert.Equal(strName, MapSimplified.GetFpKeyName(iModifier, iKey).TrimEnd());
        }
    }
}
