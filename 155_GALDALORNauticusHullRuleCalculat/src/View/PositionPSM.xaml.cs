/*
 * Keeps the window near a width-to-height ratio of about 1.515 as it is resized.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for PositionPSM.xaml
    /// </summary>
    public partial class PositionPSM : Window
    {
        public PositionPSM()
        {
            InitializeComponent();
        }

        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            double nHeight = e.NewSize.Height;
            double nWidth = e.NewSize.Width;
            double aspectR = 1.5151515151515151;
            // A window narrower than that ratio is widened: at 600 by 500 the ratio is 1.2, so the
            // width becomes about 758. Otherwise the height is set to 0.66 times the width, so 900
            // wide gives 594.
            if (nWidth / nHeight < aspectR)
            {
                this.Width = aspectR * nHeight;
                return;
            }
            this.Height = 0.66 * nWidth;
        }
    }
}
