/*
 * Loads the control's XAML and then binds it to a new GeneralSDViewModel; the control also
 * implements IUserControl.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralShipDataControl.xaml
    /// </summary>
    public partial class GeneralShipDataControl : UserControl, IUserControl
    {
        public GeneralShipDataControl()
        {
            InitializeComponent();
            // Each control instance gets its own view model object rather than a shared one.
            this.DataContext = new GeneralSDViewModel();
        }
    }
}
