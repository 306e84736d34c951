using System.Linq;
using Seltefen.Common;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Map views find their map by name (ViewModelOne.GetMapsDataByName): the name must give the
    /// map number although EnumMapType has more names for one number, and a number gives back the
    /// name the views use.
    /// </summary>
    public class GetEnumAsDictionaryTests
    {
        [Fact]
        public void NomiMappaNumeriMappa()
        {
            var mappe = new Shared().GetEnumAsDictionary<EnumMapType>();

            Assert.Equal(1, mappe.First(x => x.Value == "AdaptMapBenz").Key);
            Assert.Equal(10, mappe.First(x => x.Value == "LineMapCarburation").Key);
            Assert.Equal("Carburation", mappe.First(x => x.Key == (int)EnumMapType.NORMAL).Value);
        }
    }
}
