/*
 * Snappable segment contract that links back to its IGrGraphicsTrackableCurve figure and exposes
 * UAxis and VAxis strings and a tooltip flag.
 */
using DynamicGeometry;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IGrGraphicsTrackableCurveSegment : ISnapableFigure, ISnapableSegment
    {
        IGrGraphicsTrackableCurve ReferenceCurveFigure { get; }

        string UAxis { get; }

        string VAxis { get; }

        bool ShowTooltip { get; }

    }
}
