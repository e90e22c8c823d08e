/*
 * Code-behind for a WPF user control implementing IUserControl; its constructor does nothing
 * beyond loading its XAML.
 */
using System.Windows.Controls;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RulesS11ASigPermView.xaml
    /// </summary>
    public partial class RulesS11ASigPermView : UserControl, IUserControl
    {
        public RulesS11ASigPermView()
        {
            // Loads the XAML-defined visual tree for this control.
            InitializeComponent();
        }
    }
}
