/*
 * Code-behind for the verify-model legend; it only loads its XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.View
{
    /// <summary>
    /// Interaction logic for LegendVerifyModelView.xaml
    /// </summary>
    public partial class LegendVerifyModelView : UserControl
    {
        public LegendVerifyModelView()
        {
            InitializeComponent();
        }
    }
}
