/*
 * Code-behind for the propeller fitting view; the constructor only loads the XAML-defined
 * component tree.
 */
namespace GALDALOR.NMCP.PropellerFittingTool
{
    using System.Windows.Controls;

    public partial class PropellerFittingView : UserControl
    {
        public PropellerFittingView()
        {
            this.InitializeComponent();
        }
    }
}
