/*
 * Hosts a property grid for panel data. A new view model is both the object the grid shows and the
 * source that a filter asks about which properties to display.
 */
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class PanelDataView : UserControl, IUserControl
    {       
        public PanelDataView()
        {
            InitializeComponent();

            var vm = new PanelPropertyViewModel();
            if (vm != null)
            {
                var vmLocal = vm;
                // The view model receives a reference back to this view.
                vmLocal._view = this;

                PanelPropGrid.DataFilter = new PanelPropertiesFilter() { ViewModel = vmLocal };
            }

            PanelPropGrid.SelectedObject     = vm;
            PanelPropGrid.SortComparer       = SortComparer.Instance;
            DataContext          = PanelPropGrid.SelectedObject;            
        }

        /// <summary>
        /// Exposes the control's own Tag through the interface.
        /// </summary>
        object IUserControl.Tag
        {
            get { return Tag; }
        }
    }

    public class PanelPropertiesFilter : DataFilter
    {
        public PanelPropertyViewModel ViewModel;

        /// <summary>
        /// Only property entries can pass, and the view model decides by property name; any other
        /// kind of entry is hidden. ViewModel must be assigned before the grid filters, as the
        /// constructor does.
        /// </summary>
        public override bool Filter(IDataAccessor dataAccessor)
        {
            var propDataAccessor = dataAccessor as IPropertyDataAccessor;

            if (propDataAccessor != null)
                return ViewModel.FilterPropertiesForPosition(propDataAccessor.ValueName);

            return false;
        }
    }
}
