using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Model;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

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
            // The theme list gets its own data context; merging the ribbon into the main one hands
            // every group control the ribbon commands as data context, so the list's bindings name
            // the theme view model as their source.
            lstThemes.DataContext = vm;
            lstThemes.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(vm.ThemeCollection)) { Source = vm });
            lstThemes.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(vm.SelectedTheme)) { Source = vm });
        }
    }
}
