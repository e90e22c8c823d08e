/*
 * Code-behind for the percent legend that reports the rendered height of the items control to its
 * view model. Each change to that height rebuilds the legend ranges, so their drawn heights follow
 * the space available.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.View
{
    /// <summary>
    /// Interaction logic for LegendPercentView.xaml
    /// </summary>
    public partial class LegendPercentView : UserControl
    {
        public LegendPercentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a LegendPercentViewModel; the setter skips equal heights, and any
        /// other height triggers a full rebuild of the range list.
        /// </summary>
        private void ItemsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (DataContext as LegendPercentViewModel).UIHeight = (sender as FrameworkElement).ActualHeight;
        }
    }
}
