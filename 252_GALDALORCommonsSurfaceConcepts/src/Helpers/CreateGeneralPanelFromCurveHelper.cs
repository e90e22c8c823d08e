/*
 * Helpers that set or clear knuckle flags on panel nodes and decide whether the panel segment
 * between two curve points should be straight. The decisions rest on the points' in and out angle
 * codes and on the curve's own segments.
 */
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public static class CreateGeneralPanelFromCurveHelper
    {
        public static void RevertKnuckleNodesIfNotNeeded(GeneralPanel generalPanel)
        {
            // Only interior nodes are visited, and node i sits between segments i-1 and i. With 4
            // nodes, i takes 1 and 2, and the two end nodes keep their flag.
            for (int i = 1; i < generalPanel.UVNodes.Count - 1; i++)
            {
                var currentNode = generalPanel.UVNodes[i];
                var prevSegment = generalPanel.UVSegments[i - 1];
                var nextSegment = generalPanel.UVSegments[i];
                if (currentNode.IsKnuckle.Value && prevSegment.IsStraight.Value && nextSegment.IsStraight.Value)
                {
                    currentNode.SetIsKnuckle(false, false);
                }
            }
        }

        public static void SetKnuckleNodeIfNeeded(UVNode node, CurvePoint curvePoint)
        {
            if (ShouldNodeBeKnuckle(curvePoint))
            {
                node.SetIsKnuckle(true, false);
            }
        }

        public static bool ShouldNodeBeKnuckle(CurvePoint curvePoint)
        {
            return curvePoint.AngleInCode == EnumAngleCode.Free && curvePoint.AngleOutCode == EnumAngleCode.Free;
        }

        public static bool ShouldCreateStraightUVSegment(CurvePoint prevPoint, CurvePoint nextPoint)
        {
            if (prevPoint.AngleOutCode == EnumAngleCode.Free && nextPoint.AngleInCode == EnumAngleCode.Free)
                return true;
            // When the angle codes do not settle it, the straightness of the curve segment running
            // exactly from prevPoint to nextPoint decides. If there is no curve or no such
            // segment, the result is false.
            var seg = prevPoint.Curve?.Segments.FirstOrDefault(s => s.StartPoint == prevPoint && s.EndPoint == nextPoint);
            return seg?.IsSegmentStraight(false) ?? false;
        }
    }
}
