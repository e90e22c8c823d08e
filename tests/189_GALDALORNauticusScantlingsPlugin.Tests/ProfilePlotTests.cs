using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    [Collection("Program workspace")]
    public class ProfilePlotTests
    {
        /// <summary>
        /// Moving the profile plot's scale slider tells the plot the new scale once; a move within the drawing
        /// precision tells it nothing.
        /// </summary>
        [Fact]
        public void SliderSendsEachNewScaleToThePlot()
        {
            var events = ProgramContainer.Get().Resolve<IEventAggregator>();
            var scales = new List<double>();
            var token = events.Subscribe<ProfilePlotScaleChanged>(m => scales.Add(m.ScaleValue));
            try
            {
                var slider = new ProfilePlotSliderViewModel(2.5);
                slider.SliderValue = 2.5 + 1e-12;
                slider.SliderValue = 4;

                Assert.Equal(new[] { 2.5, 4 }, scales);
            }
            finally
            {
                events.Unsubscribe(token);
            }
        }

        /// <summary>
        /// A slider opened at the default scale 0 sends nothing.
        /// </summary>
        [Fact]
        public void SliderAtTheDefaultScaleSendsNothing()
        {
            var events = ProgramContainer.Get().Resolve<IEventAggregator>();
            var scales = new List<double>();
            var token = events.Subscribe<ProfilePlotScaleChanged>(m => scales.Add(m.ScaleValue));
            try
            {
                new ProfilePlotSliderViewModel(0);

                Assert.Empty(scales);
            }
            finally
            {
                events.Unsubscribe(token);
            }
        }
    }
}
