using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using Xunit;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Tests
{
    [Collection("Program workspace")]
    public class GeneralPanelGridFilterTests
    {
        private class Category : CategoryModel, ICategoryModel
        {
            public IList<IDataModel> Children { get; } = new List<IDataModel>();
        }

        /// <summary>
        /// The general panel grid's filter (GeneralPanelProperties' CustomFilterV18): the panel view model's plumbing carries
        /// no category, so the grid lists it under Misc (the default category), which the filter leaves out with all it
        /// holds; the panel's own categories stay. (Mono can't list the view model's properties: some are of WPF types.)
        /// </summary>
        [Fact]
        public void ThePanelViewModelsPlumbingIsLeftOut()
        {
            var filter = new CustomFilterV18();

            foreach (var name in new[] { "Dispatcher", "DataFlowEntry", "IsReadOnly", "DontReactOnSelectionChanged", "SelectedCrossSectionIndex" })
                Assert.Null(typeof(GeneralPanelPropertiesView).GetProperty(name).GetCustomAttribute<CategoryAttribute>());
            Assert.Equal(DataFilterResult.ExcludedWithDescendants, filter.Filter(new Category { DisplayName = CategoryAttribute.Default.Category }, null));
            Assert.Equal(DataFilterResult.Included, filter.Filter(new Category { DisplayName = "Effectiveness" }, null));
        }
    }
}
