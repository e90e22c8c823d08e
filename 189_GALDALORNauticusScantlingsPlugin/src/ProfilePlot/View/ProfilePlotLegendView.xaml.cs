/*
 * Code-behind of the legend view. It resolves the event aggregator once and, when the adjust-range
 * button is released, publishes a request to show the scale slider; ProfilePlotLegendViewModel
 * subscribes to that request.
 */
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.View
{
    /// <summary>
    /// Interaction logic for ProfilePlotLegendView.xaml
    /// </summary>
    public partial class ProfilePlotLegendView : UserControl, IUserControl
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Exposes the WPF Tag through the IUserControl interface explicitly.
        /// </summary>
        object IUserControl.Tag => Tag;
        public ProfilePlotLegendView()
        {
            InitializeComponent();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();   
        }

        private void ButtonAdjustRangeValues_OnPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _eventAggregator.Publish(new ProfilePlotSliderVisibilityChanged{ Visibility = true});
        }
    }
}
