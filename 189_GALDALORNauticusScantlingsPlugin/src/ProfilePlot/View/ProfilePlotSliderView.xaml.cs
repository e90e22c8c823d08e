/*
 * Slider code-behind that gives LegendSlider a fresh ProfilePlotSliderViewModel on construction.
 * The legend view model later seeds and reads SliderValue through that DataContext.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.View
{
    /// <summary>
    /// Interaction logic for ProfilePlotSliderView.xaml
    /// </summary>
    public partial class ProfilePlotSliderView : UserControl, IUserControl
    {
        object IUserControl.Tag => Tag;
        public ProfilePlotSliderView()
        {
            InitializeComponent();
            LegendSlider.DataContext = new ProfilePlotSliderViewModel();
        }
    }
}
