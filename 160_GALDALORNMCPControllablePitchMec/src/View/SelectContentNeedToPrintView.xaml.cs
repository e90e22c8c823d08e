/*
 * Code-behind whose constructor only builds the control's XAML-defined layout; it adds no other
 * logic.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for SelectContentNeedToPrintView.xaml
    /// </summary>
    public partial class SelectContentNeedToPrintView : UserControl
    {
        public SelectContentNeedToPrintView()
        {
            InitializeComponent();
        }
    }
}
