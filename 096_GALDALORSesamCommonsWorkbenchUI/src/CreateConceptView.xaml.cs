/*
 * Code-behind for the concept creation view; it only loads the XAML-defined layout and holds no
 * logic of its own.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for CreateConceptView.xaml
    /// </summary>
    public partial class CreateConceptView : UserControl
    {
        #region Construction
        public CreateConceptView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
