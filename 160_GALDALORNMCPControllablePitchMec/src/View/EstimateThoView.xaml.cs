/*
 * Code-behind whose constructor only builds the control's XAML layout; it adds no other logic.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    public partial class EstimateThoView : UserControl
    {
        public EstimateThoView()
        {
            InitializeComponent();
        }
    }
}
