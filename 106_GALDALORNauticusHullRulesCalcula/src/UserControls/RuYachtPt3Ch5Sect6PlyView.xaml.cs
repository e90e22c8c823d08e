/*
 * Code-behind for a WPF user control that implements IUserControl; its constructor only loads the
 * XAML-declared content.
 */
using System.Windows.Controls;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RuYachtPt3Ch5Sect6PlyView.xaml
    /// </summary>
    public partial class RuYachtPt3Ch5Sect6PlyView : UserControl, IUserControl
    {
        public RuYachtPt3Ch5Sect6PlyView()
        {
            // Creates the controls and bindings declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
