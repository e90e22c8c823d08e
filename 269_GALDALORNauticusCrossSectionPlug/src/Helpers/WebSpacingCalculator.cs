/*
 * Finds the standard span at a longitudinal position from the girder positions of the
 * girders-and-bulkheads facade in the current workspace. Each girder position is classed as at,
 * forward of or aft of the point, and the nearest distance in each class is kept. Between two
 * structures the span is the sum of those nearest distances; at a structure it is the largest of
 * them.
 */
using System;
using System.Linq;
using static GALDALOR.Nauticus.CrossSection.Plugin.Helpers.WebSpacingCalculator;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class WebSpacingCalculator
    {
        private readonly IGirdersAndBulkheadsFacade _girdersAndBulkheads;

        private WebSpacingCalculator()
        {
            // Throws when there is no current workspace or no facade child; TryGetStandardSpan
            // catches this.
            _girdersAndBulkheads = PluginWorkspace.CurrentInstance()?.Children.OfType<IGirdersAndBulkheadsFacade>().FirstOrDefault() ?? throw new ArgumentNullException("girdersAndBulkheads");
        }

        /// <summary>
        /// Any failure, including construction, yields false with span -1.
        /// </summary>
        public static bool TryGetStandardSpan(double xPositionInMeter, out double span)
        {
            try
            {
                WebSpacingCalculator webSpacingCalculator = new WebSpacingCalculator();
                span = webSpacingCalculator.GetStandardSpanInMeter(xPositionInMeter);
                return true;
            }
            catch (Exception)
            {
                span = -1;
                return false;
            }
        }

        private double GetStandardSpanInMeter(double xPositionInm)
        {
            // AxisValue is divided by 1000 to compare with metres; for positions 10000 and 13000
            // at x = 11, the forward distance is 1 and the aft distance is 2.
            var tansverseStructreDistances = _girdersAndBulkheads.GirderPositions
                .Select(location => new { location, distance = xPositionInm - location.AxisValue / 1000 })
                .Select(b => new { b, absoluteDistance = Math.Abs(b.distance) })
                .Select(transverseStructure => new { Position = transverseStructure.absoluteDistance < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D ? Position.AtTransverseStructure : transverseStructure.b.distance > 0 ? Position.ForwardOfTransverseStructure : Position.AftOfTransverseStructure, transverseStructure.absoluteDistance })
                .GroupBy(transverseStructure => transverseStructure.Position)
                .ToDictionary(group => group.Key, group => group.OrderBy(transverseStructure => transverseStructure.absoluteDistance).First().absoluteDistance);

            // With all structures on one side only one class exists, so no span can be found.
            if (tansverseStructreDistances.Count < 2)
                throw new ApplicationException($"Cannot calculate standard span. Longitudinal position {xPositionInm}m is not between transverse structures.");

            if (!tansverseStructreDistances.ContainsKey(Position.AtTransverseStructure))
                return tansverseStructreDistances.Sum(b => b.Value);

            // At x = 10 the classes are at (0) and aft (3), so the span is 3.
            return tansverseStructreDistances.Max(b => b.Value);
        }

        enum Position
        {
            AftOfTransverseStructure,
            ForwardOfTransverseStructure,
            AtTransverseStructure
        }
    }
}
