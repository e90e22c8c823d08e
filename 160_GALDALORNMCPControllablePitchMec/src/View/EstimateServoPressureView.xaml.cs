/*
 * Loads the XAML layout for the servo pressure estimate view, with no bindings or handlers added
 * in code.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimateServoPressureView.xaml
    /// </summary>
    public partial class EstimateServoPressureView : UserControl
    {

        public EstimateServoPressureView()
        {
            InitializeComponent();
        }
    }
}
