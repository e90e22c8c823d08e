/*
 * Supplies the code-behind for the compartment data panel. The constructor builds the XAML-defined
 * content and then attaches a new CompartmentPropertyViewModel as its data context. The view also
 * exposes its Tag through the IUserControl interface.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using log4net;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CompartmentDataView.xaml
    /// </summary>
    public partial class CompartmentDataView : UserControl, IUserControl
    {

        public CompartmentDataView()
        {
            this.InitializeComponent();
            // Each view instance gets its own view model, so XAML bindings resolve against that
            // instance's properties.
            this.DataContext = new CompartmentPropertyViewModel() { };
        }

        #region IUserControl Implementation

        object IUserControl.Tag
        {
            get
            {
                // The explicit implementation returns the FrameworkElement Tag and is read-only
                // when the view is used through IUserControl.
                return this.Tag;
            }
        }

        #endregion
    }
}
