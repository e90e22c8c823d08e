/*
 * Message announcing new profile plot content together with its title, description, number format
 * and percent colour flag. The payload stays private: receivers call GetProfilePlotStrategyFor,
 * which turns it into a drawing strategy chosen by the payload's runtime type.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.View;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages
{
    public class ProfilePlotDataChanged
    {
        public ProfilePlotDataChanged(ProfilePlotData profilePlotData, string plotTitle, string format, string description, bool usePercentColors)
        {
            // Null data is rejected at once, so the strategy selection below never sees null.
            if (profilePlotData == null)
                throw new System.ArgumentNullException(nameof(profilePlotData));
            Data = profilePlotData;
            PlotTitle = plotTitle;
            Description = description;
            Format = format;
            UsePercentColors = usePercentColors;
        }

        private ProfilePlotData Data { get; }

        public string PlotTitle { get; }

        public string Description { get; }

        public string Format { get; }

        public bool UsePercentColors { get; }

        /// <summary>
        /// Stiffener and plate data receive the scantling figures, while EPP data instead receives
        /// the percent colour flag. Any other payload, such as NoPlotData, falls through to
        /// NoProfilePlotStrategy(1).
        /// </summary>
        public IProfilePlotStrategy GetProfilePlotStrategyFor(Drawing Drawing, IEnumerable<IFigure> ScantlingFigures, double CurrentScaleValue)
        {
            if (Data is StiffenerProfilePlotData stiffenerPlotData)
            {
                return new StiffenerProfilePlotStrategy(stiffenerPlotData, Drawing, ScantlingFigures, CurrentScaleValue, Format);
            }
            if (Data is PlateProfilePlotData platePlotData)
            {
                return new PlateProfilePlotStrategy(platePlotData, Drawing, ScantlingFigures, CurrentScaleValue, Format);
            }
            if (Data is EppProfilePlotData eppPlotData)
            {
                return new EppProfilePlotStrategy(eppPlotData, Drawing, CurrentScaleValue, Format, UsePercentColors);
            }
            return new NoProfilePlotStrategy(1);
        }
    }
}
