using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using Xunit;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Tests
{
    /// <summary>
    /// The panel property grid's filter: the Misc category goes while the filter is enabled, and in a workspace without
    /// ship data (so without MELVENIX RV5 rules) the moment factors and the corrugation span go too.
    /// </summary>
    [Collection("Program workspace")]
    public class PropertyGridFilterTests
    {
        private class Category : ICategoryDataAccessor
        {
            public string DisplayName { get; set; }
        }

        private class Property : IPropertyDataAccessor
        {
            public string DisplayName { get; set; }
            public object Target => null;
            public object Value => null;
        }

        [Fact]
        public void MiscAndRv5OnlyEntriesAreLeftOutWithoutShipData()
        {
            var filter = new CustomFilter();

            Assert.True(filter.Filter(new Category { DisplayName = "Misc" }));
            Assert.True(filter.Filter(new Category { DisplayName = "Moment factors" }));
            Assert.True(filter.Filter(new Property { DisplayName = "Span of the corrugations" }));
            Assert.False(filter.Filter(new Category { DisplayName = "Geometry" }));
            Assert.False(filter.Filter(new Property { DisplayName = "Moment factors" }));

            filter.IsEnabled = false;
            Assert.False(filter.Filter(new Category { DisplayName = "Misc" }));
        }
    }
}
