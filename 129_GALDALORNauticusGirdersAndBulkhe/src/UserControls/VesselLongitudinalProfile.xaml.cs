/*
 * Code-behind for the vessel longitudinal profile view. It only loads the XAML and does nothing
 * else.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for VesselLongitudinalProfile.xaml
    /// </summary>
    public partial class VesselLongitudinalProfile : UserControl
    {
        public VesselLongitudinalProfile()
        {
            InitializeComponent();
        }
    }
}
