/*
 * Decides which categories and properties the plate property grid shows, using layout flags from
 * the shared PlateRuleStatusLayoutProperty.Current instance. Filter handles categories
 * recursively. A category is hidden when FilterCategories matches its name, and otherwise it is
 * kept only while at least one child passes the same test. Properties are hidden by display name
 * through FilterProperties.
 */
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public class PlateDataView_PropertyFilter : DataFilterBase
    {
        /// <summary>
        /// Captured once when the filter is built, but its flags are read again on every Filter
        /// call.
        /// </summary>
        private readonly PlateRuleStatusLayoutProperty _viewModel = PlateRuleStatusLayoutProperty.Current;
        public override DataFilterResult Filter(object item, object context)
        {
            if (item is ICategoryModel category)
            {
                if (FilterCategories(category.Name))
                    return DataFilterResult.Excluded;

                // A category with no children, or whose children are all excluded, falls through
                // to Excluded below.
                foreach (var child in category.Children)
                {
                    if (Filter(child, context) != DataFilterResult.Excluded)
                        return DataFilterResult.Included;
                }

                return DataFilterResult.Excluded;
            }

            if (item is IDataModel property && FilterProperties(property.DisplayName))
                return DataFilterResult.Excluded;

            return DataFilterResult.Included;
        }

        private bool FilterProperties(string name)
        {
            // Applies only in general cross-section mode; otherwise every property stays visible.
            return _viewModel.IsGeneralCrossSection && (
                name == "Lock" || name == "Material" || name == "Steel type"
                || name == "Length [mm]" || name == "Bending [%]" || name == "Shear [%]");
        }

        private bool FilterCategories(string name)
        {
            // All three fatigue categories share one condition: they are hidden when plate fatigue
            // does not apply or the section is a general cross-section.
            if (name == "Fatigue" && (!_viewModel.IsPlateFatigueApplicable || _viewModel.IsGeneralCrossSection))
                return name == "Fatigue";

            if (name == "Fatigue of welded details in upper part of hull girder" && (!_viewModel.IsPlateFatigueApplicable || _viewModel.IsGeneralCrossSection))
                return true;


            if (name == "Local plate bending fatigue" && (!_viewModel.IsPlateFatigueApplicable || _viewModel.IsGeneralCrossSection))
                return true;

            return false;
        }

    }
}
