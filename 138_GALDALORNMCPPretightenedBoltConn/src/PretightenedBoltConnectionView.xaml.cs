/*
 * Code-behind for the pretightened bolt connection user control. Its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    /// <summary>
    /// Interaction logic for PretightenedBoltConnectionView.xaml
    /// </summary>
    public partial class PretightenedBoltConnectionView : UserControl
    {
        public PretightenedBoltConnectionView()
        {
            this.InitializeComponent();
        }
    }
}
