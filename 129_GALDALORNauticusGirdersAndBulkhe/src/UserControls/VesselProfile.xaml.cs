/*
 * Code-behind for the vessel profile view. The constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for VesselProfile.xaml
    /// </summary>
    public partial class VesselProfile : UserControl
    {
        /// <summary>
        /// Any content, bindings or centering of elements through CenterOnPoint come from the XAML,
        /// not from this class.
        /// </summary>
        public VesselProfile()
        {
            InitializeComponent();
        }
    }
}
