/*
 * Code-behind for a WPF user control whose constructor loads its XAML layout.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls.ApplicableRulesTabControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesRv5Control.xaml
    /// </summary>
    public partial class ApplicableRulesRv5Control : UserControl
    {
        public ApplicableRulesRv5Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The body is empty, so selection changes in this combo box run no code here.
        /// </summary>
        private void CmbDryCargo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
