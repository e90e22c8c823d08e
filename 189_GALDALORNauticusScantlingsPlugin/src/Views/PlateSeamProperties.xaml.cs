/*
 * Hosts the plate seam property grid and installs a filter that hides the Misc category and any
 * property the view model marks for exclusion. Each time the DataContext changes to a
 * PlateSeamPropertiesViewModel, the grid is bound to it and given a fresh filter holding that same
 * model. Any other DataContext leaves the grid as it was.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using DataModelCollection = System.Collections.ObjectModel.Collection<ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataModel>;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for PlateSeamProperties.xaml
    /// </summary>
    public partial class PlateSeamProperties : UserControl
    {
        public PlateSeamProperties()
        {
            InitializeComponent();
        }

        private void PlateSeamProperties_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var model = (DataContext as PlateSeamPropertiesViewModel);
            // ReSharper disable once RedundantCheckBeforeAssignment
            if (model != null)
            {
                propGrid.DataObject = model;
                propGrid.IsFilterActive = true;
                // Creating a new filter for each model keeps the filter's ViewModel in step with
                // the grid's DataObject.
                propGrid.DataFilter = new PlateSeamPropertiesFilter() { ViewModel = model };
            }
        }
    }

    public class PlateSeamPropertiesFilter : DataFilterBase
    {

        public PlateSeamPropertiesViewModel ViewModel;

        public override DataFilterResult Filter(object item, object context)
        {
            var result = DataFilterResult.Included;

            // Categories other than Misc are always kept, even when every property under them is
            // excluded.
            if (item is ICategoryModel category)
            {
                if (category.Name == "Misc")
                    result = DataFilterResult.Excluded;
            }
            else
            {
                var property = item as IDataModel;
                // Matches on the property's Name, not its DisplayName, and ViewModel must be set
                // before any property item reaches this line.
                if (property != null && ViewModel.FilterPropertiesForPosition(property.Name))
                    result = DataFilterResult.Excluded;
            }
        
            return result;
        }
    }

}
