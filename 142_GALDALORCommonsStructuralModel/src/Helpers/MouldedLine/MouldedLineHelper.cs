/*
 * Builds the records of where 2D plates meet by matching plate end points against one another, and
 * works out a stiffener's web offset from plate thickness. ComputeMouldedPoints walks the plates
 * of each panel in order and creates one start-point record and one end-point record per plate. It
 * fills each record with the segments of other panels' plates that contain the point. It also
 * cross-links consecutive plates in the same panel that share an end point. The records are then
 * processed in three passes, each pass finished over all items before the next begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;

public class MouldedLineHelper
{
    /// <summary>
    /// Filled once by the constructor, and read by both ComputeMouldedPoints and
    /// FindIntersectingPlates.
    /// </summary>
    private readonly List<IPanelIntersection> panelIntersections = [];

    /// <summary>
    /// Cleared at the start of each ComputeMouldedPoints call, and filled only by
    /// FindIntersectingPlates.
    /// </summary>
    private readonly List<PlateIntersection> plateIntersections = [];

    public MouldedLineHelper(IEnumerable<IPanelIntersection> panelIntersections)
    {
        this.panelIntersections.AddRange(panelIntersections);
    }

    public void ComputeMouldedPoints()
    {
        plateIntersections.Clear();
        PlateIntersection? firstPlateIntersection = null;
        IPlate2DIntersect? prevPlate = null;
        foreach (var panelIntersection in panelIntersections)
        {
            // Reset for each panel so that only plates within the same panel get chained to one
            // another.
            firstPlateIntersection = null;
            prevPlate = null;
            if (panelIntersection?.Plates != null)
            {
                foreach (var plate2D in panelIntersection.Plates)
                {
                    // Null or segment-less plates are skipped, and they do not become prevPlate,
                    // so the chain links to the previous plate that has segments.
                    if (plate2D is not { Segments.Count: > 0 }) continue;
                    var startPointPlate2D = plate2D.Segments.First().GetStartPoint();
                    var endPointPrevPlate2D = prevPlate?.Segments.Last().GetEndPoint();

                    var hasIntersectionOnSegment = false;

                    // firstPlateIntersection is the end-point record of the previous plate. When
                    // that plate ends where this one starts, this plate is added to that record.
                    if (startPointPlate2D == endPointPrevPlate2D &&
                        firstPlateIntersection != null)
                    {
                        if (plate2D.Segments.First().IsPointOnSegment(startPointPlate2D,
                                out var position))
                        {
                            firstPlateIntersection.IntersectingPlates.Add(new PlateSegmentPair(plate2D,
                                plate2D.Segments.First(),
                                position));
                            hasIntersectionOnSegment = true;
                        }
                    }

                    var plateIntersection = FindIntersectingPlates(panelIntersection, plate2D,
                        EnumPlatePoints.StartPoint);
                    // The reverse link adds the previous plate to this plate's start record, which
                    // makes the shared point known from both sides.
                    if (hasIntersectionOnSegment &&
                        prevPlate is { Segments.Count: > 0 } &&
                        prevPlate.Segments.Last().IsPointOnSegment(startPointPlate2D, out var lastPointPosition))
                    {
                        plateIntersection.IntersectingPlates.Add(new PlateSegmentPair(
                            prevPlate,
                            prevPlate.Segments.Last(),
                            lastPointPosition));
                    }

                    // Kept as the end-point record for the next plate, which may join it in the
                    // shared-point check above.
                    firstPlateIntersection = FindIntersectingPlates(panelIntersection, plate2D,
                        EnumPlatePoints.EndPoint);
                    prevPlate = plate2D;
                }
            }
        }

        // The passes must stay separate: every continuity is set before any actual segment is
        // built, and every segment is built before any end point is computed.
        foreach (var plateIntersection in plateIntersections ?? Enumerable.Empty<PlateIntersection>())
        {
            plateIntersection?.SetContinuities();
        }

        foreach (var panelIntersection in panelIntersections.SelectMany(pi => pi?.Plates ?? Enumerable.Empty<IPlate2DIntersect>()))
        {
            panelIntersection?.CreateActualSegments();
        }

        foreach (var plateIntersection in plateIntersections ?? Enumerable.Empty<PlateIntersection>())
        {
            plateIntersection?.ComputeActualEndPoints();
        }
    }

    /// <summary>
    /// Registers the new record before searching, so it is kept even when nothing is found. Every
    /// segment of every plate in the other panels that contains the point is added. A plate whose
    /// two segments both hold the point, such as at a shared vertex, is added twice. Returns null
    /// only for a plate without segments.
    /// </summary>
    private PlateIntersection FindIntersectingPlates(IPanelIntersection currentPanel, IPlate2DIntersect plate2D,
        EnumPlatePoints platePoint)
    {
        if (plate2D.Segments.Count <= 0)
            return null;
        var plateIntersection =
            new PlateIntersection(plate2D, platePoint, new List<PlateSegmentPair>());
        plateIntersections.Add(plateIntersection);

        foreach (var panelIntersection in panelIntersections)
        {
            // The current panel is skipped by reference, since neighbours in the same panel are
            // linked by ComputeMouldedPoints instead.
            if (panelIntersection == currentPanel) continue;
            foreach (var plateWith2D in panelIntersection.Plates)
            {
                foreach (var plate2DSegment in plateWith2D.Segments)
                {
                    if (plate2DSegment.IsPointOnSegment(plateIntersection.IntersectionPoint, out var position))
                    {
                        plateIntersection.IntersectingPlates.Add(
                            new PlateSegmentPair(plateWith2D, plate2DSegment, position));
                    }
                }
            }
        }

        plateIntersection.FindRightAndLeftIntersectingSegment();
        return plateIntersection;
    }

    /// <summary>
    /// Returns the zero vector with connectedPlate null when the panel is null or no
    /// Plate2DIntersect segment contains the point. Otherwise the first matching segment decides
    /// the result. The result is the projected normal scaled by an offset, and the normal is not
    /// normalised, so its length also carries webFact. For example, with Centre, a thickness of
    /// 0.012 m and a projected normal of (0,1), the result is (0,0.006).
    /// </summary>
    public static Vector2D GetLongitudinalStiffenerPlateOffset(Point3D position, Vector3D normal, double webFact,
        PanelIntersection panelIntersection, Projection2D projection, out Plate connectedPlate)
    {
        connectedPlate = null;
        if (panelIntersection != null)
        {
            var p3dLocal = projection.WorldToLocal.Transform(position);
            // The local Z coordinate is dropped, so the point is tested in the projection plane.
            var p2dLocal = new Point2D { X = p3dLocal.X, Y = p3dLocal.Y };
            foreach (var plate2D in panelIntersection.Plates)
            {
                switch (plate2D)
                {
                    case Plate2DIntersect plateIntersect:
                    {
                        foreach (var segment2D in plateIntersect.Segments)
                        {
                            if (segment2D.IsPointOnSegment(p2dLocal, out var position2D))
                            {
                                var normVector = projection.WorldToLocal.Transform(normal * webFact);
                                var normalProjected = new Vector2D { X = normVector.X, Y = normVector.Y };
                                var offset = 0.0;
                                switch (plateIntersect.MaterialSide)
                                {
                                    case EnumMaterialSides2D.Centre:
                                        offset = plateIntersect.Plate.T.ValueInMeter / 2;
                                        break;
                                    case EnumMaterialSides2D.MouldedLeft:
                                    case EnumMaterialSides2D.MouldedRight:
                                    {
                                        var directionVector = segment2D.GetDerivative(position2D);
                                        var side = GetMaterialSideForLongitudinalStiffener(normalProjected, directionVector);
                                        // The plate thickness applies only when the web points to
                                        // the plate's material side. The opposite side, or a
                                        // Centre result for a parallel web, leaves the offset at
                                        // 0.
                                        if (plateIntersect.MaterialSide == side)
                                        {
                                            offset = plateIntersect.Plate.T.ValueInMeter;
                                        }

                                        break;
                                    }
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }

                                connectedPlate = plateIntersect.Plate;
                                return normalProjected * offset;
                            }
                        }

                        break;
                    }
                }
            }
        }

        return new Vector2D { X = 0, Y = 0 };
    }

    /// <summary>
    /// The angle from the panel direction to the web direction is normalised into [0,360). For
    /// example, a panel direction of (1,0) with a web direction of (0,1) gives 90, which is
    /// MouldedRight. A web direction of (0,-1) gives -90, which becomes 270 and means MouldedLeft.
    /// </summary>
    private static EnumMaterialSides2D GetMaterialSideForLongitudinalStiffener(IVector2D webDir, IVector2D panelDir)
    {
        var theta1 = Math.Atan2(panelDir.Y, panelDir.X) * 180 / Math.PI;
        var theta2 = Math.Atan2(webDir.Y, webDir.X) * 180 / Math.PI;
        var deltaTheta = theta2 - theta1;
        if (deltaTheta < 0)
            deltaTheta += 360;

        // A difference of exactly 0 or 180 means the directions are parallel, and it stays Centre.
        var side = EnumMaterialSides2D.Centre;
        if (deltaTheta > 180 && deltaTheta < 360)
            side = EnumMaterialSides2D.MouldedLeft;
        else if (deltaTheta > 0 && deltaTheta < 180)
            side = EnumMaterialSides2D.MouldedRight;
        return side;
    }
}
