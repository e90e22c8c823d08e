using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimateMtView.xaml
    /// </summary>
    public partial class EstimateMtView
    {
        public EstimateMtView()
        {
            // Unlike the force estimate views, no CalculationContext binding is set here.
            InitializeComponent();
        }
    }
}
