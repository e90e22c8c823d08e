/*
 * Code-behind for a WPF control that loads its markup in the constructor and serves as the
 * plugin's main view; its Connect method does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CompAndLoads.Plugin.UserControls
{
    public partial class CompAndLoadsControl : UserControl,IUserControl
    {
        public CompAndLoadsControl()
        {
            this.InitializeComponent();
        }

        public void Connect(int connectionId, object target)
        {
        }

    }
}
