/*
 * Code-behind for a user control with no logic beyond InitializeComponent; it exposes its own Tag
 * through the IUserControl interface.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for FlareAreaControl.xaml
    /// </summary>
    public partial class FlareAreaControl : UserControl, IUserControl
    {

        public FlareAreaControl()
        {
            InitializeComponent();
        }

        object IUserControl.Tag => this.Tag;
    }
}
