/*
 * Loads the control's XAML, then binds it to a new MaterialsViewModel; the control also implements
 * IUserControl.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for MaterialControl.xaml
    /// </summary>
    public partial class MaterialControl : UserControl, IUserControl
    {
        public MaterialControl()
        {
            InitializeComponent();
            // Every MaterialControl creates a separate view model instance for its bindings.
            this.DataContext = new MaterialsViewModel();
        }
    }
}
