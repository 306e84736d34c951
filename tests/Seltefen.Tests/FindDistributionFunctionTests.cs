using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class FindDistributionFunctionTests
    {
        /// <summary>
        /// MENU=#=Main, the first command of the start, finds the distribution's view of the main
        /// page; a function the distribution lacks finds nothing, so its button stays grey and
        /// the command does nothing.
        /// </summary>
        [Fact]
        public void TheMainMenuFindsItsViewAndAnUnknownFunctionNone()
        {
            CommonUse cu = new CommonUse();

            Assert.Equal("Main_01", cu.FindDistributionFunction("Main").CodVisualization);
            Assert.Null(cu.FindDistributionFunction("ViewChangelog"));
        }
    }
}
