/*
 * Code-behind for the multiple-concept creation view; it only loads the XAML-defined layout and
 * adds no behaviour.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for CreateMultipleConceptsView.xaml
    /// </summary>
    public partial class CreateMultipleConceptsView : UserControl
    {
        public CreateMultipleConceptsView()
        {
            InitializeComponent();
        }
    }
}
