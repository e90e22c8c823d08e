/*
 * Ribbon control that sets a new RibbonBaseViewModel as its data context and shows the lock group
 * only for workspaces that use shared ship data and libraries.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for RibbonBase.xaml
    /// </summary>
    public partial class RibbonBase : UserControl
    {
        public RibbonBase()
        {
            InitializeComponent();
            DataContext = new RibbonBaseViewModel();
            // With no current workspace, or with the flag false, the group keeps the visibility
            // set in the markup.
            if (PluginWorkspace.CurrentInstance()?.UseSharedShipDataAndLibraries == true)
            {
                lockGroup.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
