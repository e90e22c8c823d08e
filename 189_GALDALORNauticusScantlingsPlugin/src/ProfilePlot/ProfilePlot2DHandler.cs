/*
 * Connects profile plot events to a Drawing and a legend view model. Initialize must supply the
 * Drawing and the scantling figures before any event arrives, because both are passed to new
 * strategies and used to recalculate the drawing. On a data-changed event it removes the old
 * strategy's figures and asks the message for a new strategy. It then draws it and refreshes the
 * legend from that strategy's value range. A scale event rescales the current strategy's figures
 * in place. Dispose removes both event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;
using Math = System.Math;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class ProfilePlot2DHandler : IDisposable
    {
        private readonly ProfilePlotLegendViewModel _legendViewModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken[] _eventAggregatorSubscriptionTokens;

        /// <summary>
        /// Starts as the empty strategy, so Figures can be read and removed before any data
        /// arrives.
        /// </summary>
        private IProfilePlotStrategy CurrentProfilePlotStrategy { get; set; } = new NoProfilePlotStrategy();
        private Drawing Drawing{ get; set; }
        private IEnumerable<IFigure> ScantlingFigures { get; set; }
        
        private IEnumerable<IFigure> GrProfilePlotFigures => CurrentProfilePlotStrategy.Figures;
        private bool HasGrProfilePlotFigures => GrProfilePlotFigures.Any();

        private bool _isVisible;
        /// <summary>
        /// Remembered so each newly created strategy starts at the last applied scale.
        /// </summary>
        private double CurrentScaleValue { get; set; } = 1;

        public ProfilePlot2DHandler(ProfilePlotLegendViewModel legendViewModel)
        {
            _legendViewModel = legendViewModel;
            // The field is still null at this point, so the aggregator is always resolved from the
            // service container.
            _eventAggregator ??= ServiceContainer.Current.Resolve<IEventAggregator>();
            _eventAggregatorSubscriptionTokens = new[]
                                                 {
                                                     _eventAggregator.Subscribe<ProfilePlotDataChanged>(OnProfilePlotDataChanged),
                                                     _eventAggregator.Subscribe<ProfilePlotScaleChanged>(OnProfilePlotScaleChanged)
                                                 };
        }

        public void Dispose()
        {
            foreach (var subscription in _eventAggregatorSubscriptionTokens)
            {
                _eventAggregator.Unsubscribe(subscription);
            }
        }

        private void OnProfilePlotScaleChanged(ProfilePlotScaleChanged profilePlotScaleEvent)
        {
            // Throws for a scale of zero or below. Returns false when the scale equals the current
            // one, and then nothing is redrawn.
            if (!CurrentProfilePlotStrategy.UpdateDrawingScale(profilePlotScaleEvent.ScaleValue))
            {
                return;
            }

            CurrentScaleValue = profilePlotScaleEvent.ScaleValue;
            CurrentProfilePlotStrategy.UpdatePlotScale();
            Drawing.Recalculate();
        }

        public void Initialize(Drawing drawing, IEnumerable<IFigure> scantlingFigures)
        {
            Drawing = drawing;
            ScantlingFigures = scantlingFigures;
        }
        
        private void OnProfilePlotDataChanged(ProfilePlotDataChanged profilePlotDataChanged)
        {
            // Must run before the strategy is replaced, because the figures to remove are read
            // from the current strategy.
            RemoveExistingFiguresFromDrawing();
            CurrentProfilePlotStrategy = GetProfilePlotStrategyFor(profilePlotDataChanged);
            CurrentProfilePlotStrategy.Draw();
            // Visibility follows whether the new strategy produced figures. An empty plot leaves
            // the legend hidden by the removal step.
            _isVisible = HasGrProfilePlotFigures;
            if (_isVisible)
            {
                _legendViewModel.PlotTitle = profilePlotDataChanged.PlotTitle;
                _legendViewModel.PlotTooltip = profilePlotDataChanged.Description;
                if (profilePlotDataChanged.UsePercentColors)
                {
                    // The legend thresholds at 100%, 95% and 85% of the largest magnitude match
                    // the 950 and 850 per-mille color limits in TrapezoidProfilePlotData. For
                    // example, a max of 20 gives labels 20, 19 and 17.
                    var maxValue = Math.Max(Math.Abs(CurrentProfilePlotStrategy.GetMaximumPositiveValue()), Math.Abs(CurrentProfilePlotStrategy.GetMinimumNegativeValue()));
                    _legendViewModel.UpdateProfilePlotLegendPercent(_isVisible, maxValue.ToString(profilePlotDataChanged.Format),
                                                                    (maxValue * 0.95).ToString(profilePlotDataChanged.Format),
                                                                    (maxValue * 0.85).ToString(profilePlotDataChanged.Format));
                }
                else
                {
                    _legendViewModel.UpdateProfilePlotLegend(_isVisible, CurrentProfilePlotStrategy.GetMaximumPositiveValue().ToString(profilePlotDataChanged.Format),
                                                             CurrentProfilePlotStrategy.GetMinimumNegativeValue().ToString(profilePlotDataChanged.Format));
                }
            }
        }

        private IProfilePlotStrategy GetProfilePlotStrategyFor(ProfilePlotDataChanged profilePlotDataChanged) 
            => profilePlotDataChanged.GetProfilePlotStrategyFor(Drawing, ScantlingFigures, CurrentScaleValue);

        /// <summary>
        /// Repeated calls with the same flag do nothing. Without figures only the flag is stored
        /// and the legend is left as is.
        /// </summary>
        public void SetVisibility(bool isVisible)
        {
            if (_isVisible == isVisible)
                return;
            
            _isVisible = isVisible;
            if (!HasGrProfilePlotFigures)
                return;

            foreach (var figure in GrProfilePlotFigures)
            {
                figure.Visible = isVisible;
            }
            _legendViewModel.SetVisibility(isVisible);
        }

        /// <summary>
        /// Removes the figures through Actions, then hides the legend.
        /// </summary>
        private void RemoveExistingFiguresFromDrawing()
        {
            foreach (var obj in GrProfilePlotFigures)
            {
                Actions.RemoveKeepSelection(obj);
            }
            _legendViewModel.SetVisibility(false);
        }
    }
}
