using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class CompDataTests
    {
        /// <summary>
        /// InitEx builds a CompData for every compensation table and the compensation screen and
        /// the configuration load refresh it: each shipped table fills one row a point from its
        /// axis and value parameters.
        /// </summary>
        [Fact]
        public void EveryShippedTableFillsARowForEachPoint()
        {
            ViewModelOneWithoutWpf.Install();
            foreach (CompInfoBase comp in Dispaccio.Instance.Comps)
            {
                CompData data = new CompData(comp.CodComp);

                data.UpdateData();

                Assert.Equal(comp.Length, data.DataXGrid.Count);
            }
        }
    }
}
