/*
 * Filters property grid categories, hiding the category named "Fatigue" when the filter's
 * DataContext is a PlateRuleStatusLayoutProperty that reports plate fatigue as not applicable.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using System.Windows;
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    class PlateCategoryFilter : DataFilterBase
    {
        /// <summary>
        /// Registered as a dependency property so the filter's context can be supplied by data
        /// binding.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(PlateCategoryFilter));

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public override DataFilterResult Filter(object item, object context)
        {
            if(item as CategoryModel is CategoryModel categoryModel && categoryModel.Name == "Fatigue")
            {
                // When DataContext is null or of any other type, Fatigue stays included.
                if(DataContext is PlateRuleStatusLayoutProperty plateRuleStatusLayoutProperty && !plateRuleStatusLayoutProperty.IsPlateFatigueApplicable)
                {
                    return DataFilterResult.Excluded;
                }
            }  
            return DataFilterResult.Included;
        }
    }
}
