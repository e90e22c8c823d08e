using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Model;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for RibbonView.xaml
    /// </summary>
    public partial class RibbonView : UserControl
    {
        /// <summary>
        /// Binds the View ribbon's buttons to commands acting on the given dock site and main
        /// ribbon.
        /// </summary>
        public RibbonView(DockSite mainWindow, Ribbon mainRibbon)
        {
            InitializeComponent();
            var vm = new ThemeViewModel();
            DataContext = new RibbonViewCommands(mainWindow, mainRibbon);
            // The theme list gets its own data context, so it binds to the theme view model rather
            // than the ribbon commands.
            lstThemes.DataContext = vm;
        }
    }
}
