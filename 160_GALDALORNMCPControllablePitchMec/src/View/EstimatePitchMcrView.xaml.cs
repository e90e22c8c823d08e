/*
 * Loads the XAML layout for the pitch MCR estimate view, with no bindings or handlers added in
 * code.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimatePitchMcrView.xaml
    /// </summary>
    public partial class EstimatePitchMcrView : UserControl
    {

        public EstimatePitchMcrView()
        {
            InitializeComponent();
        }
    }
}
