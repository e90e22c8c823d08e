/*
 * Code-behind for a WPF user control whose constructor only loads the content declared in its
 * XAML, and which implements IUserControl.
 */
using System.Windows.Controls;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RuYachtPt3Ch5Sect6PanelBendingView.xaml
    /// </summary>
    public partial class RuYachtPt3Ch5Sect6PanelBendingView : UserControl, IUserControl
    {
        public RuYachtPt3Ch5Sect6PanelBendingView()
        {
            // Builds the element tree from the matching XAML; the constructor does no other setup.
            InitializeComponent();
        }
    }
}
