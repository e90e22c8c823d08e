/*
 * A property-grid filter that hides whole categories of plate results according to flags on the
 * bound GeneralPlateRuleStatusLayoutProperty. It checks only category items, and only when
 * DataContext has that type; everything else is included.
 */
using System.Windows;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    /// <summary>
    ///   Filter for PropertyGrid ItemsSource
    /// </summary>
    public class GeneralPlateDataFilter : ActiproSoftware.Windows.Data.Filtering.DataFilterBase {

        /// <summary>
        /// A dependency property so that the DataContext can be set by binding in XAML.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
                    DependencyProperty.Register("DataContext", typeof(object),
                        typeof(GeneralPlateDataFilter));
        public object DataContext {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }

        /// <summary>
        /// Each hiding rule needs an exact match on the category name and a flag that is false. A
        /// flag of null does not match "is false", so the category is still shown. Excluding with
        /// descendants removes the category together with all its properties.
        /// </summary>
        public override ActiproSoftware.Windows.Data.Filtering.DataFilterResult Filter(object item, object context) {

            if (item is ActiproSoftware.Windows.Controls.Grids.PropertyData.CategoryModel categoryModel) {
                if (DataContext is GeneralPlateRuleStatusLayoutProperty plateRuleStatus) {
                    // The same flag, IsPlateFatigueApplicable, controls both fatigue categories.
                    if (categoryModel.Name == "Fatigue of welded details in upper part of hull girder" && plateRuleStatus.IsPlateFatigueApplicable is false) {
                        return ActiproSoftware.Windows.Data.Filtering.DataFilterResult.ExcludedWithDescendants;
                    }
                    if (categoryModel.Name == "Local plate bending fatigue" && plateRuleStatus.IsPlateFatigueApplicable is false) {
                        return ActiproSoftware.Windows.Data.Filtering.DataFilterResult.ExcludedWithDescendants;
                    }
                    if (categoryModel.Name == "Effectiveness" && plateRuleStatus.ShowEfficiency is false) {
                        return ActiproSoftware.Windows.Data.Filtering.DataFilterResult.ExcludedWithDescendants;
                    }                    
                }
            }
            return ActiproSoftware.Windows.Data.Filtering.DataFilterResult.Included;
        }
    }
}
