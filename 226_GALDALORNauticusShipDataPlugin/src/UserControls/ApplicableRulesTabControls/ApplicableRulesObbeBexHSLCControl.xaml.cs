using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls.ApplicableRulesTabControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesObbeBexHSLCControl.xaml: the craft notation lists of the high speed and
    /// light craft rules, filled through bindings.
    /// </summary>
    public partial class ApplicableRulesObbeBexHSLCControl : UserControl
    {
        public ApplicableRulesObbeBexHSLCControl()
        {
            InitializeComponent();
        }
    }
}
