/*
 * Loads the XAML layout for the Nice estimate view; it adds no bindings or handlers in code.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimateNiceView.xaml
    /// </summary>
    public partial class EstimateNiceView : UserControl
    {

        public EstimateNiceView()
        {
            InitializeComponent();
        }
    }
}
