/*
 * Takes a snapshot of a UV segment: its panel's location plane, a curve, and start and end curve
 * points to work with. On request it also takes the same snapshot for each neighbouring segment.
 * Init prefers the parent panel's existing valid curve and matches the segment's nodes to its
 * curve points. If that fails, it resets the node and segment properties, forces XYZ projection
 * and builds a temporary curve from the panel. Neighbours are built with setNeighbours false, so
 * the nesting goes only one level deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    internal class TempUVSegment
    {
        internal readonly List<TempUVSegment> OtherTempSegments = new List<TempUVSegment>();

        internal TempUVSegment(UVSegment segment, bool setNeighbours)
        {
            Init(segment);
            if (setNeighbours)
            {
                foreach (var other in segment.OtherSegments)
                {
                    OtherTempSegments.Add(new TempUVSegment(other, false));
                }
            }
        }

        private void Init(UVSegment segment)
        {
            Segment = segment;
            LocationPlane = segment.ParentPanel.LocationPlane;
            // Stored as a plain number in meters.
            LocationPlaneValue = segment.ParentPanel.LocationPlaneValue.ValueInMeter;

            var foundStartAndEndCurvePoint = false;

            // A null or invalid curve skips straight to the temporary-curve path.
            if (segment.ParentPanel.Curve?.IsValid() ?? false)
            {
                Curve = segment.ParentPanel.Curve;
                var startAndEndCurvePoint = GetStartAndEndCurvePointFromCurve();
                if (startAndEndCurvePoint != null)
                {
                    Start = startAndEndCurvePoint.Item1;
                    End = startAndEndCurvePoint.Item2;
                    foundStartAndEndCurvePoint = true;
                }
            }

            if (!foundStartAndEndCurvePoint)
            {
                // The resets run before CreateTempCurve and before the end points are read from
                // the segment, so both are taken from the reset state.
                segment.StartNode.Value.SetProperties(null, null);
                segment.EndNode.Value.SetProperties(null, null);
                segment.SetProperties(GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ);
                Curve = segment.ParentPanel.CreateTempCurve();
                Start = segment.GetStartCurvePoint();
                End = segment.GetEndCurvePoint();
            }
        }

        private Tuple<CurvePoint, CurvePoint> GetStartAndEndCurvePointFromCurve()
        {
            // Segment is already assigned when Init calls this; a missing parent panel returns
            // null.
            var parent = Segment?.ParentPanel;
            if (parent == null)
            {
                return null;
            }

            // When nodes and curve points match one to one, the index is used directly. Example: 4
            // nodes, start at index 3, wraps round to curve point 0 for the closing segment.
            if (parent.UVNodes.Count == parent.Curve.CurvePoints.Count)
            {
                var startIndex = parent.UVNodes.IndexOf(Segment.StartNode.Value);
                if (startIndex >= 0)
                {
                    var endIndex = (startIndex + 1) % parent.Curve.CurvePoints.Count;
                    return new Tuple<CurvePoint, CurvePoint>(parent.Curve.CurvePoints[startIndex], parent.Curve.CurvePoints[endIndex]);
                }
                // The start node is not among the panel's nodes, so Init falls back to a temporary
                // curve.
                return null;
            }

            // When the counts differ, each end is matched by position instead: the first curve
            // point within snap tolerance of the node's curve point, with squared distances
            // compared against the squared tolerance.
            var start = parent.Curve.CurvePoints.FirstOrDefault(cp => cp.DistanceToSquared(Segment.StartNode.Value.CurvePoint) < Tolerance.SnapSquared);
            if (start == null)
            {
                return null;
            }

            var end = parent.Curve.CurvePoints.FirstOrDefault(cp => cp.DistanceToSquared(Segment.EndNode.Value.CurvePoint) < Tolerance.SnapSquared);
            // If either end has no match, the result is null and Init takes the fallback path.
            if (end == null)
            {
                return null;
            }

            return new Tuple<CurvePoint, CurvePoint>(start, end);
        }

        internal UVSegment Segment { get; private set; }

        internal GALDALOR.Commons.SurfaceGeometry.EnumProjection LocationPlane { get; private set; }

        internal double LocationPlaneValue { get; private set; }

        internal GALDALOR.Commons.SurfaceGeometry.Curve Curve { get; private set; }

        internal GALDALOR.Commons.SurfaceGeometry.CurvePoint Start { get; private set; }

        internal GALDALOR.Commons.SurfaceGeometry.CurvePoint End { get; private set; }
    }
}
