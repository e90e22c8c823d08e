/*
 * Holds the plot scale chosen on the slider and broadcasts each real change as a
 * ProfilePlotScaleChanged message.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using DynamicGeometry;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel
{
    public class ProfilePlotSliderViewModel : Observable
    {
        private readonly IEventAggregator _eventAggregator;
        private double _sliderValue;

        public double SliderValue
        {
            get => _sliderValue;
            set
            {
                // A value that EqualsWithPrecision treats as equal to the current one is ignored,
                // with no notification and no message.
                if (_sliderValue.EqualsWithPrecision(value))
                    return;
                _sliderValue = value;
                RaisePropertyChanged(nameof(SliderValue));
                _eventAggregator.Publish(new ProfilePlotScaleChanged() { ScaleValue = _sliderValue });
            }
        }

        public ProfilePlotSliderViewModel()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        /// <summary>
        /// Sets the value through the setter after the aggregator is resolved, so the initial value
        /// is published too, unless it matches the default 0.
        /// </summary>
        public ProfilePlotSliderViewModel(double sliderValue)
            :this()
        {
            SliderValue = sliderValue;
        }
        
    }
}
