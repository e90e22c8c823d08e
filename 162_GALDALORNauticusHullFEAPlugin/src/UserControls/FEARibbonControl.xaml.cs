/*
 * Code-behind for the plugin's ribbon control: it loads its XAML layout and binds it to an
 * FEACommands object, which is given this control's Dispatcher.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.Commands;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for FEARibbonControl.xaml
    /// </summary>
    public partial class FEARibbonControl : UserControl, IUserControl
    {
        object IUserControl.Tag => base.Tag;

        public FEARibbonControl()
        {
            InitializeComponent();
            this.DataContext = new FEACommands(this.Dispatcher);
        }
    }
}
