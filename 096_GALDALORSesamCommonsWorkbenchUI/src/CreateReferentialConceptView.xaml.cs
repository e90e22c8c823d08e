/*
 * Code-behind that only loads the XAML layout for the referential concept creation view.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public partial class CreateReferentialConceptView : UserControl
    {
        public CreateReferentialConceptView()
        {
            InitializeComponent();
        }
    }
}
