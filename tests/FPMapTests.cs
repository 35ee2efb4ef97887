using FPMap;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class FPMapTests
    {
        // Modifier and key as WPF numbers them: Control = 2; D4 = 38, Return = 6. A pair that is
        // no front-panel key gives -1 and no name.
        [Theory]
        [InlineData(2, 38, 20038, "TRIGGER")]
        [InlineData(2, 6, -1, "")]
        public void FrontPanelKeyGivesItsCodeAndName(int iModifier, int iKey, int iCode, string strName)
        {
            MapSimplified.Init();

            Assert.Equal(iCode, MapSimplified.FindKey(iModifier, iKey));
            Assert.Equal(strName, MapSimplified.GetFpKeyName(iModifier, iKey).TrimEnd());
        }
    }
}
