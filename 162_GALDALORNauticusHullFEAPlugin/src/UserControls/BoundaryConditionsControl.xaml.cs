/*
 * Code-behind for a plugin user control: on construction it loads its XAML layout and binds that
 * layout to a new BoundaryConditionsViewModel instance.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    public partial class BoundaryConditionsControl : UserControl, IUserControl
    {
        object IUserControl.Tag => Tag;

        public BoundaryConditionsControl()
        {
            InitializeComponent();
            DataContext = new BoundaryConditionsViewModel();
        }
    }
}
