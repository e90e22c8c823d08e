/*
 * Code-behind for the colour-plot legend panel, where a mouse-up on the adjust-range button asks
 * other parts of the application, through the event aggregator, to show their controls. The
 * preview handler publishes a message that opens the settings view on its "Colour coding" page.
 * The bubbling handler publishes a message that shows the range slider. If both handlers are
 * attached to the same button, WPF runs the preview handler first, so the settings request goes
 * out before the slider request.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.View
{
    /// <summary>
    /// Interaction logic for ColorPlotLegendView.xaml
    /// </summary>
    public partial class ColorPlotLegendView : IUserControl
    {
        private readonly IEventAggregator _eventAggregator;

        public ColorPlotLegendView()
        {
            InitializeComponent();
            if (null == _eventAggregator)
            {
                // Resolved once from the shared service container, so this view publishes on the
                // same aggregator that other parts of the application subscribe to.
                _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            }
        }

        object IUserControl.Tag => base.Tag;

        private void ButtonAdjustRangeValues_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _eventAggregator.Publish(new RangeSliderVisibleChanged() { IsShown = true }); 
        }
        
        private void ButtonAdjustRangeValues_OnPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The panel must be bound to a ColorPlotLegendViewModel; any other DataContext makes
            // the click throw before a message is published.
            ColorPlotLegendViewModel colorPlotLegendVM = DataContext as ColorPlotLegendViewModel;
            if (null == colorPlotLegendVM)
            {
                throw new NullReferenceException();
            }

            _eventAggregator.Publish(new SettingsVisibleChanged() { Sender = this, IsShown = true, Selected = "Colour coding" });
        }
    }
}
