using System;
using System.Linq;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The licence gates compare user levels by number: a level given without a licence must stay
    /// below Standard, and MAX, the "no level yet" mark of the controls, above every level.
    /// </summary>
    public class EnumUserLevelTests
    {
        [Fact]
        public void LivelliSenzaLicenzaSottoStandard()
        {
            Assert.True(EnumUserLevel.NoLicenseLevel < EnumUserLevel.Standard);
            Assert.True(EnumUserLevel.Factory < EnumUserLevel.Standard);
            Assert.True(EnumUserLevel.SERVICE < EnumUserLevel.Standard);
        }

        [Fact]
        public void MaxSopraOgniLivello()
        {
            var livelli = Enum.GetValues(typeof(EnumUserLevel)).Cast<EnumUserLevel>().Where(x => x != EnumUserLevel.MAX);
            Assert.All(livelli, x => Assert.True(x < EnumUserLevel.MAX));
        }
    }
}
