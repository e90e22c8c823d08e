/*
 * Draws plate values as bands along plate outlines. Draw walks the plate profile figures in the
 * supplied figure set and skips plates without a value. For each remaining plate it builds
 * rectangle data from the plate's first and last curve points plus its interior points. It then
 * hands the data to the inherited plotting, which offsets the whole outline sideways in proportion
 * to the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Obrezo.HullGeometry.Figures;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class PlateProfilePlotStrategy : RectangleProfilePlotStrategy
    {
        private readonly PlateProfilePlotData _plotData;
        private readonly Drawing _drawing;
        private readonly IEnumerable<IFigure> _grObjects;
        private readonly string _format;

        public PlateProfilePlotStrategy(PlateProfilePlotData plotData, Drawing drawing, IEnumerable<IFigure> grObjects, double unitLengthInMeters, string format) : base(unitLengthInMeters)
        {
            _plotData = plotData;
            _drawing = drawing;
            _grObjects = grObjects;
            _format = format;
        }

        public override void Draw()
        {
            PlotData(GeneratePlotDataForPlates(_plotData, _grObjects), _drawing);
        }

        private IEnumerable<RectangleProfilePlotData> GeneratePlotDataForPlates(PlateProfilePlotData plotData, IEnumerable<IFigure> grObjects)
        {
            // Only GrPlateProfile figures are used; all other figures are ignored.
            foreach (var grPlateProfile in grObjects.OfType<GrPlateProfile>())
            {
                var plate = grPlateProfile.Plate.Plate;
                if (!plotData.ContainsId(grPlateProfile.Plate.Plate.Id))
                {
                    continue;
                }

                var value = plotData[grPlateProfile.Plate.Plate.Id];
                // The ends are the first point of the first segment and the last point of the last
                // segment. The offset direction is derived from these two points.
                var plateProfilePlotData = new RectangleProfilePlotData { Points = new List<IPoint2D> { grPlateProfile.Plate.Segments.First().CurvePoints.First(), grPlateProfile.Plate.Segments.Last().CurvePoints.Last() }, Value = value };
                // Tooltip reads panel name, group name and plate name, then the formatted value.
                plateProfilePlotData.ToolTip = $"{plate.ParentGroup.ParentPanel.Name} {plate.ParentGroup.Name} {plate.Name}\n" + "Value = " + value.ToString(_format);
                plateProfilePlotData.MiddlePoints = GetMiddlePoints(grPlateProfile);

                yield return plateProfilePlotData;
            }
        }

        /// <summary>
        /// Gathers the interior points in start-to-end order, leaving out the two end points and
        /// index 0 of every segment after the first. Trace with segments A=[a0,a1,a2] and
        /// B=[b0,b1,b2]: the last-segment loop adds b1, the middle loop adds nothing, the
        /// first-segment loop adds a2 and a1, giving [b1,a2,a1], reversed to [a1,a2,b1].
        /// </summary>
        private static List<IPoint2D> GetMiddlePoints(GrPlateProfile grPlateProfile)
        {
            var middlePoints = new List<IPoint2D>();
            for (int i = grPlateProfile.Plate.Segments.Last().CurvePoints.Count - 2; i > 0; i--)
            {
                middlePoints.Add(grPlateProfile.Plate.Segments.Last().CurvePoints[i]);
            }
            for (int i = grPlateProfile.Plate.Segments.Count - 2; i > 0; i--)
            {
                for (int j = grPlateProfile.Plate.Segments[i].CurvePoints.Count - 1; j > 0; j--)
                {
                    middlePoints.Add(grPlateProfile.Plate.Segments[i].CurvePoints[j]);
                }
            }
            // With a single segment, the last-segment loop has already covered it, so running this
            // loop again would add its points twice.
            if (grPlateProfile.Plate.Segments.Count > 1)
            for (int i = grPlateProfile.Plate.Segments.First().CurvePoints.Count -1 ; i > 0; i--)
            {
                middlePoints.Add(grPlateProfile.Plate.Segments.First().CurvePoints[i]);
            }
            // The points were collected end to start, so reversing them gives the order
            // GeneratePoints needs.
            middlePoints.Reverse();
            return middlePoints;
        }
    }
}
