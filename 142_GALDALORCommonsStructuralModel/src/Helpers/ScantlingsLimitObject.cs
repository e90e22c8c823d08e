/*
 * Describes a limit for scantlings curves on a panel by exactly one source: another scantlings
 * object's path, a surface concept, an axis coordinate, an explicit plane or a panel start/end
 * boundary. Subclasses are built through the generic Create and TryCreateLimitObject factories,
 * which pick a subclass constructor by argument type at run time. GetIntersectionCurve turns this
 * limit into a curve on a panel and, when the start or end limits are active, trims and orients it
 * at the points their TryGetIntersectionPoint finds. Static overloads intersect a plane with the
 * panel's first surface concept and trim the result to given points or limits.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public abstract class ScantlingsLimitObject : IScriptableLimit
{
    /// <summary>
    /// Each constructor assigns just one of these five fields and leaves the rest null. The order
    /// of the null checks in each method decides which kind of limit this object is treated as.
    /// </summary>
    protected readonly IScantlingsObjectWithPathDefinition? _scantlingsObject;
    protected readonly SurfaceConceptBase? _surface;
    protected readonly Tuple<EnumCoordinate, LengthParameter>? _coordinate;
    private readonly PlaneObject? _plane;
    protected readonly PanelBoundaries? _panelStartEnd;
    /// <summary>
    /// Supplied by each subclass; the base class never calls it.
    /// </summary>
    public abstract string GetScriptCommand();

    /// <summary>
    /// Passed unchanged to every IntersectPlaneSurfaces call in this class.
    /// </summary>
    private const int _defaultNumberOfInternalPointsPerFace = 8;

    public Tuple<EnumCoordinate, LengthParameter>? Coordinate => _coordinate;
    public SurfaceConceptBase? Surface => _surface;

    protected ScantlingsLimitObject(IScantlingsObjectWithPathDefinition stiffener)
    {
        _scantlingsObject = stiffener;
    }

    protected ScantlingsLimitObject(SurfaceConceptBase surface)
    {
        _surface = surface;
    }

    protected ScantlingsLimitObject(EnumCoordinate axis, LengthParameter value)
    {
        _coordinate = new Tuple<EnumCoordinate, LengthParameter>(axis, value);
    }


    protected ScantlingsLimitObject(PlaneObject plane)
    {
        _plane = plane;
    }
    /// <summary>
    /// Wraps the text in a LengthParameter. This is the constructor that
    /// Create&lt;T&gt;(EnumCoordinate, string) reaches through reflection.
    /// </summary>
    protected ScantlingsLimitObject(EnumCoordinate axis, string value)
    {
        _coordinate = new Tuple<EnumCoordinate, LengthParameter>(axis, new LengthParameter(value));
    }

    protected ScantlingsLimitObject(PanelBoundaries panelBoundary)
    {
        _panelStartEnd = panelBoundary;
    }

    /// <summary>
    /// Activator picks T's public constructor whose parameters match the runtime argument types. T
    /// must therefore declare a public (EnumCoordinate, string) constructor, or the call throws
    /// instead of returning null.
    /// </summary>
    public static T Create<T>(EnumCoordinate coord, string val) where T : ScantlingsLimitObject
    {
        return (T)Activator.CreateInstance(typeof(T), coord, val);
    }

    public static T Create<T>(PanelBoundaries boundary) where T : ScantlingsLimitObject
    {
        return (T)Activator.CreateInstance(typeof(T), boundary);
    }

    public static T Create<T>(SurfaceConceptBase surface) where T : ScantlingsLimitObject
    {
        return (T)Activator.CreateInstance(typeof(T), surface);
    }

    public static T Create<T>(PlaneObject plane) where T : ScantlingsLimitObject
    {
        return (T)Activator.CreateInstance(typeof(T), plane);
    }

    /// <summary>
    /// Builds a limit from a script variable of the given name. A value that implements
    /// IScantlingsObjectWithPathDefinition is tested first, then SurfaceConceptBase. Any other
    /// value, a missing variable or any exception gives null.
    /// </summary>
    public static T? TryCreateLimitObject<T>(string scriptableName) where T : ScantlingsLimitObject
    {
        try
        {
            if (CanCreateLimitFromObject(scriptableName, out var o))
            {
                if (o is IScantlingsObjectWithPathDefinition pathObj)
                    return (T)Activator.CreateInstance(typeof(T), pathObj);
                else if (o is SurfaceConceptBase surfaceConcept)
                    return (T)Activator.CreateInstance(typeof(T), surfaceConcept);
            }
            return default;
        }
        catch
        {
            return default;
        }
    }
    /// <summary>
    /// Resolves the scripting service from the global container. It succeeds only when the variable
    /// exists and its value is a Concept, which is then handed back through newObj.
    /// </summary>
    private static bool CanCreateLimitFromObject(string scriptableName, out Concept newObj)
    {
        newObj = null;
        var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
        if(scriptingService is null || !scriptingService.HasVariable(scriptableName))
            return false;

        var val = scriptingService.GetValue(scriptableName);
        if(val is Concept concept)
        {
            newObj = concept;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Both Start and End of an axis map to that axis, so StartY and EndY both give Y. Any other
    /// value gives Undefined.
    /// </summary>
    private static EnumCoordinate ToCoordinate(PanelBoundaries panelBoundary)
    {
        return panelBoundary switch
        {
            PanelBoundaries.StartX or PanelBoundaries.EndX => EnumCoordinate.X,
            PanelBoundaries.StartY or PanelBoundaries.EndY => EnumCoordinate.Y,
            PanelBoundaries.StartZ or PanelBoundaries.EndZ => EnumCoordinate.Z,
            _ => EnumCoordinate.Undefined,
        };
    }
    /// <summary>
    /// Only the three Start values give true; End values and anything else give false.
    /// </summary>
    private static bool IsPanelStart(PanelBoundaries panelBoundary)
    {
        return panelBoundary switch
        {
            PanelBoundaries.StartX or PanelBoundaries.StartY or PanelBoundaries.StartZ => true,
            PanelBoundaries.EndX or PanelBoundaries.EndY or PanelBoundaries.EndZ => false,
            _ => false,
        };
    }

    /// <summary>
    /// Returns the curve this limit forms on the panel. When at least one of start and end is
    /// active, the curve is trimmed to them. Branches are tried in field order: panel boundary,
    /// scantlings object, coordinate, plane, surface. Null comes back if no field is set, the
    /// geometry yields no curve, or trimming fails.
    /// </summary>
    public Curve? GetIntersectionCurve(Panel panel, ScantlingsLimitObject? start, ScantlingsLimitObject? end, EnumSortCriterion sortCriterion = EnumSortCriterion.Undefined, bool doTrim = true, Point3D? approximateStartPoint = null)
    {
        // Null and panel-boundary limits cannot supply an intersection point. With neither side
        // active, trimming is skipped instead of failing in GetTrimmedCurve.
        if (!IsActiveLimit(start) && !IsActiveLimit(end))
            doTrim = false;

        //Special cases PanelStart/End are based on panel topology.
        if (this._panelStartEnd != null)
        {
            // Takes a joined copy of the panel's stiffener topology curve for this boundary's axis
            // plane. The start or end flag comes from the boundary value, so StartX asks for the
            // start side of the X plane.
            var c = IntersectionHelper.GetJoinedCopyOfCurve(panel.StiffenerTopology, ToCoordinate(this._panelStartEnd.Value).ToEnumIntersectPlane(), sortCriterion, IsPanelStart(this._panelStartEnd.Value));

            if (c == null)
                return null;
            if (!doTrim)
            {
                return c;
            }
            return GetTrimmedCurve(c, panel, start, end, approximateStartPoint, null, sortCriterion);
        }

        else if (this._scantlingsObject != null)
        {
            // Works on a copy, so trimming never changes the referenced object's own curve.
            var curveCopy = this._scantlingsObject.GetCurve().CreateCopy();
            if (!doTrim)
                return curveCopy;
            return GetTrimmedCurve(curveCopy, panel, start, end, approximateStartPoint, null, sortCriterion);
        }
        else if (this._coordinate != null && IsPlane(out var tmpPlane))
        {
            // For a coordinate limit, IsPlane builds an axis-aligned plane at the coordinate's
            // value in meters. It is then handled exactly like an explicit plane limit.
            return GetIntersectionCurve(panel, tmpPlane, start, end, doTrim, sortCriterion, approximateStartPoint, null);

        }
        else if (this._plane != null)
        {
            return GetIntersectionCurve(panel, this._plane, start, end, doTrim, sortCriterion, approximateStartPoint, null);
        }
        else if (this._surface != null)
        {
            // Only the panel's first surface concept is used; a panel with none yields null.
            var surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (surface != null)
            {
                // Intersects the panel surface with this limit's surface and copies the pieces.
                // Only the first connected group is joined, so any further disjoint pieces are
                // dropped.
                var c = surface.Surface.GetIntersectionCurves(_surface.Surface).Select(c => c.CreateCopy()).ToList().ToConnectedLists()?.FirstOrDefault().Join();
                if (!doTrim || c == null)
                    return c;
                return GetTrimmedCurve(c, panel, start, end, approximateStartPoint, null, sortCriterion);
            }
        }

        return null;
    }

    /// <summary>
    /// Trims the curve in place and returns it, or returns null when an active limit yields no
    /// intersection point. Only start active keeps one side of the start point along the sort axis.
    /// Only end active keeps one side of the end point. Both active cut between the two points.
    /// </summary>
    private static Curve? GetTrimmedCurve(Curve curve, Panel panel,
        ScantlingsLimitObject? start, ScantlingsLimitObject? end, Point3D? approximateStartPoint = null, Point3D? approximateEndPoint = null,
        EnumSortCriterion sortCriterion = EnumSortCriterion.Undefined)
    {
        // Find CurvePoints
        CurvePoint? pointStart = null, pointEnd = null;

        //Get default sort criterion
        if (sortCriterion == EnumSortCriterion.Undefined)
            sortCriterion = curve.GetMainDirectionFromGeometry().ToIncreasingSortCriterion();

        // If this branch fails only because no point is found, the later branches also fail for a
        // start-only limit, so the method returns null.
        if (IsActiveLimit(start) && !IsActiveLimit(end) && start.TryGetIntersectionPoint(curve, panel, out pointStart, approximateStartPoint))
        {
            ToTrimCriterion(sortCriterion, true, out var axis, out var restriction);
            curve.Trim(pointStart, axis, restriction);
        }
        else if (IsActiveLimit(end) && !IsActiveLimit(start) && end.TryGetIntersectionPoint(curve, panel, out pointEnd, approximateEndPoint))
        {
            ToTrimCriterion(sortCriterion, false, out var axis, out var restriction);
            curve.Trim(pointEnd, axis, restriction);
        }
        else if (IsActiveLimit(start) && start.TryGetIntersectionPoint(curve, panel, out pointStart, approximateStartPoint)
            && IsActiveLimit(end) && end.TryGetIntersectionPoint(curve, panel, out pointEnd, approximateEndPoint))
        {
            // Requires both intersection points. If either lookup fails, the else branch returns
            // null.
            curve.Trim(pointStart, pointEnd, false, true);
        }
        else
        {
            return null;
        }

        // Orients the result so it runs from the start point, or, with only an end point, ends at
        // it. The start check takes precedence when both points exist.
        if (pointStart != null && curve.CurvePoints[^1].DistanceToSquared(pointStart) < curve.CurvePoints[0].DistanceToSquared(pointStart))
            curve.Reverse();
        else if (pointEnd != null && curve.CurvePoints[0].DistanceToSquared(pointEnd) < curve.CurvePoints[^1].DistanceToSquared(pointEnd))
            curve.Reverse();

        return curve;
    }

    /// <summary>
    /// Panel boundaries count as inactive because TryGetIntersectionPoint has no branch for them
    /// and always fails.
    /// </summary>
    private static bool IsActiveLimit(ScantlingsLimitObject? limitObject)
    {
        return limitObject != null && limitObject._panelStartEnd == null;
    }
    /// <summary>
    /// Pairs the sort axis with the side restriction that Curve.Trim receives for a one-sided trim.
    /// </summary>
    private static void ToTrimCriterion(EnumSortCriterion sortCriterion, bool isStartPoint,
        out EnumIntersectPlane axis, out GeometryRestrictions restriction)
    {
        axis = ToEnumIntersectPlane(sortCriterion);
        restriction = ToGeometryRestriction(sortCriterion, isStartPoint);
    }
    private static EnumIntersectPlane ToEnumIntersectPlane(EnumSortCriterion sortCriterion)
    {
        return sortCriterion switch
        {
            EnumSortCriterion.DecreasingX or EnumSortCriterion.IncreasingX => EnumIntersectPlane.X,
            EnumSortCriterion.DecreasingY or EnumSortCriterion.IncreasingY => EnumIntersectPlane.Y,
            EnumSortCriterion.DecreasingZ or EnumSortCriterion.IncreasingZ => EnumIntersectPlane.Z,
            _ => EnumIntersectPlane.Undefined,
        };
    }
    /// <summary>
    /// An increasing criterion gives GreaterThan for a start point and LessThan for an end point; a
    /// decreasing one swaps them. For example, IncreasingX with a start at x = 5 passes GreaterThan
    /// at x = 5. Undefined criteria give Undefined.
    /// </summary>
    private static GeometryRestrictions ToGeometryRestriction(EnumSortCriterion sortCriterion, bool isStartPoint)
    {
        switch (sortCriterion)
        {
            case EnumSortCriterion.IncreasingX:
            case EnumSortCriterion.IncreasingY:
            case EnumSortCriterion.IncreasingZ:
                return isStartPoint ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan;
            case EnumSortCriterion.DecreasingX:
            case EnumSortCriterion.DecreasingY:
            case EnumSortCriterion.DecreasingZ:
                return isStartPoint ? GeometryRestrictions.LessThan : GeometryRestrictions.GreaterThan;
            default:
                return GeometryRestrictions.Undefined;
        }
    }

    /// <summary>
    /// Snaps both points onto the curve and cuts between them. The curve is reversed if the end
    /// lies nearer its first point, then the exact given points are written back over the snapped
    /// ends. Segments must be rebuilt after the points are moved.
    /// </summary>
    private static void TrimCurve(Curve curve, Point3D startPoint, Point3D endPoint)
    {
        var startCurvePoint = curve.NearestPointOnCurve(startPoint, Tolerance.Snap);
        var endCurvePoint = curve.NearestPointOnCurve(endPoint, Tolerance.Snap);
        curve.Trim(new CurvePoint(startCurvePoint), new CurvePoint(endCurvePoint), false, true);
        if (curve.CurvePoints[0].DistanceToSquared(endCurvePoint) < curve.CurvePoints[0].DistanceToSquared(startCurvePoint))
            curve.Reverse();
        curve.CurvePoints[0].Point3D = startPoint;
        curve.CurvePoints[^1].Point3D = endPoint;
        curve.CreateCurveSegments();
    }

    /// <summary>
    /// Keeps the GreaterThan side of the snapped start along the given axis. The nearer end is made
    /// index 0 and overwritten with the exact start point.
    /// </summary>
    private static void TrimCurveStart(Curve curve, Point3D startPoint, EnumCoordinate coordinateDirection)
    {
        var startCurvePoint = curve.NearestPointOnCurve(startPoint, Tolerance.Snap);
        curve.Trim(new CurvePoint(startCurvePoint), coordinateDirection.ToEnumIntersectPlane(), GeometryRestrictions.GreaterThan);
        if (curve.CurvePoints.Last().DistanceToSquared(startCurvePoint) < curve.CurvePoints[0].DistanceToSquared(startCurvePoint))
            curve.Reverse();
        curve.CurvePoints[0].Point3D = startPoint;
        curve.CreateCurveSegments();
    }

    /// <summary>
    /// Mirror of TrimCurveStart. It keeps the LessThan side and orients the curve so its last point
    /// is the one nearest the trim point.
    /// </summary>
    private static void TrimCurveEnd(Curve curve, Point3D trimPoint, EnumCoordinate coordinateDirection)
    {
        var endCurvePoint = curve.NearestPointOnCurve(trimPoint, Tolerance.Snap);
        curve.Trim(new CurvePoint(endCurvePoint), coordinateDirection.ToEnumIntersectPlane(), GeometryRestrictions.LessThan);
        if (curve.CurvePoints.Last().DistanceToSquared(endCurvePoint) > curve.CurvePoints[0].DistanceToSquared(endCurvePoint))
            curve.Reverse();
        curve.CurvePoints[^1].Point3D = trimPoint;
        curve.CreateCurveSegments();
    }

    /// <summary>
    /// Both limits set: succeeds only if both are planar. In that case endPlane is filled only
    /// after startPlane is found. One limit set: succeeds only with a defined sort criterion and
    /// when that limit is planar. Surface limits count only when their surface is planar;
    /// scantlings-object and panel-boundary limits never count.
    /// </summary>
    private static bool AreLimitsPlaneLimits(ScantlingsLimitObject? start, ScantlingsLimitObject? end, EnumSortCriterion sortCriterion,
        out PlaneObject? startPlane, out PlaneObject? endPlane)
    {
        startPlane = null;
        endPlane = null;

        if (start == null && end == null)
            return false;

        if (start != null && end != null)
        {
            // If start is not planar, the && stops early and endPlane stays null.
            if (start.IsPlane(out startPlane) && end.IsPlane(out endPlane))
                return true;
        }
        else if(sortCriterion != EnumSortCriterion.Undefined)
        {
            if (start?.IsPlane(out startPlane) == true)
                return true;
            if (end?.IsPlane(out endPlane) == true)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Intersects the plane with the panel's first surface concept, with the approximate points
    /// passed as hints. When the limits are planes they bound the intersection directly and
    /// GetTrimmedCurve is not called, whatever doTrim is. Otherwise the raw curve is trimmed by the
    /// limits only when doTrim is true.
    /// </summary>
    private static Curve? GetIntersectionCurve(Panel panel, PlaneObject intersectionPlane, ScantlingsLimitObject? start, ScantlingsLimitObject? end, bool doTrim,
        EnumSortCriterion sortCriterion = EnumSortCriterion.Undefined, Point3D? approximateStartPoint = null, Point3D? approximateEndPoint = null)
    {
        var points = new List<Point3D>();
        if (approximateStartPoint != null)
            points.Add(approximateStartPoint.Value);
        if (approximateEndPoint != null)
            points.Add(approximateEndPoint.Value);
        var surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (surface != null && AreLimitsPlaneLimits(start, end, sortCriterion, out var startPlane, out var endPlane))
        {
            Curve c = Curve.CreateIntersectionCurve();
            IntersectHelper.IntersectPlaneSurfaces(c, intersectionPlane, points, new List<Surface> { surface.Surface }, sortCriterion, startPlane, endPlane, _defaultNumberOfInternalPointsPerFace);

            // Builds segments when the intersection produced points but no segments yet, before
            // the validity check.
            if (c.Segments.Count < 1)
                c.CreateCurveSegments();
            if (!c.IsValid())
                return null;

            // AreLimitsPlaneLimits returned true, so at least one of the two planes is set, which
            // this call needs.
            ReverseCurveIfNotMatchingStartAndEndPlanes(c, startPlane, endPlane);

            // A one-sided planar limit must touch the curve's start (start plane) or its end (end
            // plane), within snap tolerance. Otherwise the cut did not reach the limit and null is
            // returned.
            if(sortCriterion != EnumSortCriterion.Undefined && !IsCurveStartingOrEndingInOneOfThePlanes(c, startPlane, endPlane))
                return null;
            // With no sort criterion both planes are set, because AreLimitsPlaneLimits needs a
            // criterion for the one-sided case. The curve must then run from the start plane to
            // the end plane.
            if (sortCriterion == EnumSortCriterion.Undefined && !IsCurveFromStartPlaneToEndPlane(c, startPlane, endPlane))
                return null;
            return c;
        }
        else if (surface != null)
        {
            Curve c = Curve.CreateIntersectionCurve();
            IntersectHelper.IntersectPlaneSurfaces(c, intersectionPlane, points, new List<Surface> { surface.Surface }, sortCriterion, null, null, _defaultNumberOfInternalPointsPerFace);

            if (c.Segments.Count < 1)
                c.CreateCurveSegments();
            if (!c.IsValid())
                return null;
            if (!doTrim)
                return c;
            return GetTrimmedCurve(c, panel, start, end, approximateStartPoint, approximateEndPoint, sortCriterion);
        }
        return null;
    }

    /// <summary>
    /// If startPlane is set, the curve is oriented so its first point is nearer it. Otherwise
    /// endPlane must be set, and the curve is oriented so its last point is nearer endPlane.
    /// </summary>
    private static void ReverseCurveIfNotMatchingStartAndEndPlanes(Curve curve, PlaneObject? startPlane, PlaneObject? endPlane)
    {
        if(startPlane != null)
        {
            if (startPlane.DistanceToSquared(curve.CurvePoints[^1]) < startPlane.DistanceToSquared(curve.CurvePoints[0]))
                curve.Reverse();
        }
        else if(endPlane.DistanceToSquared(curve.CurvePoints[^1]) > endPlane.DistanceToSquared(curve.CurvePoints[0]))
                curve.Reverse();
    }

    private static bool IsCurveFromStartPlaneToEndPlane(Curve curve, PlaneObject startPlane, PlaneObject endPlane)
    {
        return startPlane.IsPointInPlane(curve.CurvePoints[0], Tolerance.Snap) && endPlane.IsPointInPlane(curve.CurvePoints[^1], Tolerance.Snap);
    }

    /// <summary>
    /// Only the start plane is checked when it is set, even if an end plane also exists.
    /// </summary>
    private static bool IsCurveStartingOrEndingInOneOfThePlanes(Curve curve, PlaneObject? startPlane, PlaneObject? endPlane)
    {
        if(startPlane != null)
            return startPlane.IsPointInPlane(curve.CurvePoints[0], Tolerance.Snap);
        return endPlane != null && endPlane.IsPointInPlane(curve.CurvePoints.Last(), Tolerance.Snap);
    }

    /// <summary>
    /// Intersects the plane with the panel's first surface and cuts the curve to whichever points
    /// are given. coordinateDirection matters only for a one-sided cut. With no points the full
    /// curve is returned. Unlike the private overload, there is no validity check.
    /// </summary>
    public static Curve? GetIntersectionCurve(Panel panel, PlaneObject intersectionPlane, Point3D? startPoint, Point3D? endPoint, EnumCoordinate coordinateDirection)
    {
        var points = new List<Point3D>();
        if (startPoint != null)
            points.Add(startPoint.Value);
        if (endPoint != null)
            points.Add(endPoint.Value);
        var surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (surface != null)
        {
            Curve c = Curve.CreateIntersectionCurve();
            IntersectHelper.IntersectPlaneSurfaces(c, intersectionPlane, points, new List<Surface> { surface.Surface }, EnumSortCriterion.Undefined, null, null, _defaultNumberOfInternalPointsPerFace);
            if (c.Segments.Count < 1)
                c.CreateCurveSegments();
            if (startPoint != null && endPoint != null)
                TrimCurve(c, startPoint.Value, endPoint.Value);
            else if (startPoint != null)
                TrimCurveStart(c, startPoint.Value, coordinateDirection);
            else if (endPoint != null)
                TrimCurveEnd(c, endPoint.Value, coordinateDirection);
            return c;
        }
        return null;
    }

    /// <summary>
    /// The end is a fixed point. The start comes from startLimit when it is active, in which case
    /// both ends are cut. A null or panel-boundary startLimit cuts only the end. An active limit
    /// that misses the curve gives null.
    /// </summary>
    public static Curve? GetIntersectionCurve(Panel panel, PlaneObject intersectionPlane, ScantlingsLimitObject startLimit, Point3D endPoint, EnumCoordinate coordinateDirection)
    {
        var points = new List<Point3D> { endPoint };
        var surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (surface != null)
        {
            Curve c = Curve.CreateIntersectionCurve();
            IntersectHelper.IntersectPlaneSurfaces(c, intersectionPlane, points, new List<Surface> { surface.Surface }, EnumSortCriterion.Undefined, null, null, _defaultNumberOfInternalPointsPerFace);
            if (c.Segments.Count < 1)
                c.CreateCurveSegments();
            if (IsActiveLimit(startLimit))
            {
                if (startLimit.TryGetIntersectionPoint(c, panel, out var trimPointStart, null))
                {
                    TrimCurve(c, trimPointStart.Point3D, endPoint);
                    return c;
                }
            }
            else
            {
                TrimCurveEnd(c, endPoint, coordinateDirection);
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirror of the previous overload, with a fixed start point and the end taken from endLimit.
    /// </summary>
    public static Curve? GetIntersectionCurve(Panel panel, PlaneObject intersectionPlane, Point3D startPoint, ScantlingsLimitObject endLimit, EnumCoordinate coordinateDirection)
    {
        var points = new List<Point3D> { startPoint };
        var surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (surface != null)
        {
            Curve c = Curve.CreateIntersectionCurve();
            IntersectHelper.IntersectPlaneSurfaces(c, intersectionPlane, points, new List<Surface> { surface.Surface }, EnumSortCriterion.Undefined, null, null, _defaultNumberOfInternalPointsPerFace);
            if (c.Segments.Count < 1)
                c.CreateCurveSegments();
            if (IsActiveLimit(endLimit))
            {
                if (endLimit.TryGetIntersectionPoint(c, panel, out var trimPointEnd, null))
                {
                    TrimCurve(c, startPoint, trimPointEnd.Point3D);
                    return c;
                }
            }
            else
            {
                TrimCurveStart(c, startPoint, coordinateDirection);
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// True when either curve end lies more than Snap1D beyond this limit's intersection point
    /// along the axis. Example: limit at x = 10 and curve ends at x = 4 and x = 12 gives true. If
    /// no intersection point is found, as for panel boundaries, the result is false.
    /// </summary>
    public bool IsCurveAfterLimit(Curve curve, Panel panel, EnumCoordinate coordinateDirection)
    {
        if (TryGetIntersectionPoint(curve, panel, out var point, null))
        {
            if (curve.CurvePoints.First().GetCoordinate(coordinateDirection) > point.GetCoordinate(coordinateDirection) + Tolerance.Snap1D ||
                curve.CurvePoints.Last().GetCoordinate(coordinateDirection) > point.GetCoordinate(coordinateDirection) + Tolerance.Snap1D)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of IsCurveAfterLimit, testing whether either end lies more than Snap1D below the
    /// intersection coordinate. Inactive limits return false at once.
    /// </summary>
    public bool IsCurveBeforeLimit(Curve curve, Panel panel, EnumCoordinate coordinateDirection)
    {
        if (!IsActiveLimit(this))
            return false;
        if (TryGetIntersectionPoint(curve, panel, out var point, null))
        {
            if (curve.CurvePoints.First().GetCoordinate(coordinateDirection) < point.GetCoordinate(coordinateDirection) - Tolerance.Snap1D ||
                curve.CurvePoints.Last().GetCoordinate(coordinateDirection) < point.GetCoordinate(coordinateDirection) - Tolerance.Snap1D)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A hit within snap tolerance of either curve end counts as touching, not crossing.
    /// </summary>
    public bool IsCurveCrossingLimit(Curve curve, Panel panel, out CurvePoint? intersectionPoint)
    {
        return TryGetIntersectionPoint(curve, panel, out intersectionPoint, null) && !curve.IsPointOnCurveStartOrEnd(intersectionPoint, Tolerance.Snap);
    }

    /// <summary>
    /// Finds where this limit meets the curve. When several candidates exist, approximatePoint
    /// picks the nearest one; otherwise the first is taken. Panel-boundary limits have no branch
    /// here and always return false.
    /// </summary>
    public bool TryGetIntersectionPoint(Curve curve, Panel panel, out CurvePoint? point, Point3D? approximatePoint)
    {
        if (this._scantlingsObject != null)
        {
            // Closest-approach search between the limit's own curve and the given curve. The first
            // returned list is preferred, then the second out list.
            var pointsCurveFirst = this._scantlingsObject.GetCurve().FindNearestPointsCurveCurve(curve, 100, 4, Tolerance.Snap, Tolerance.SnapTolerant, Tolerance.Snap,
                out _, out var pointsCurveSecond, out var doCurvesIntersect, false, true, false);

            if (pointsCurveFirst?.Count > 0)
            {
                point = approximatePoint == null ? pointsCurveFirst[0] : pointsCurveFirst.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                return true;
            }
            else if (pointsCurveSecond?.Count > 0)
            {
                point = approximatePoint == null ? pointsCurveSecond[0] : pointsCurveSecond.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                return true;
            }
            point = null;
            return false;
        }

        if (this._surface != null)
        {
            // First tries a direct surface–curve intersection. It then tests whether an end of the
            // curve already carries intersection data from a face of this surface. Last, it
            // matches against the panel's own intersection curves with the surface.
            var r = this._surface.Surface.IntersectCurve(curve);
            if (r.Count > 0)
            {
                point = approximatePoint == null ?
                    new CurvePoint(r[0]) :
                    new CurvePoint(r.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value)));
                return true;
            }

            // Matches an end point whose intersection entries name a face of this surface,
            // including faces of surfaces combined into it.
            if (curve.CurvePoints[0].IntersectionCurves.Any(ic => ic.IntersectionEntries?.Any(ie => IsFaceOnSurface(ie.Face, this._surface)) == true))
            {
                point = curve.CurvePoints[0];
                return true;
            }

            if (curve.CurvePoints[^1].IntersectionCurves.Any(ic => ic.IntersectionEntries?.Any(ie => IsFaceOnSurface(ie.Face, this._surface)) == true))
            {
                point = curve.CurvePoints[^1];
                return true;
            }

            var c = panel.GetIntersectionCurves(this._surface);
            if (c != null)
            {
                // The first panel curve that yields any near point decides the result; later
                // curves are not examined.
                foreach (var curveSecond in c)
                {
                    var firstPoints = curveSecond.FindNearestPointsCurveCurve(curve, 100, 4, Tolerance.Snap, Tolerance.SnapTolerant, Tolerance.Snap,
                        out _, out var secondPoints, out var intersect, false, true, false);

                    if (firstPoints?.Count > 0)
                    {
                        point = approximatePoint == null ? firstPoints[0] : firstPoints.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                        intersect = true;
                        return intersect;
                    }
                    else if (secondPoints?.Count > 0)
                    {
                        point = approximatePoint == null ? secondPoints[0] : secondPoints.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                        intersect = true;
                        return intersect;
                    }
                }
            }
            point = null;
            return false;
        }

        if (this._coordinate != null)
        {
            // Intersects the curve with the axis-aligned plane at the coordinate's value in
            // meters. If that finds nothing, control falls through to the later checks and ends
            // with false.
            var r = curve.Intersect(this._coordinate.Item1.ToEnumIntersectPlane(), this._coordinate.Item2.ValueInMeter);
            if (r?.Count > 0)
            {
                point = approximatePoint == null ? r[0] : r.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                return point != null;
            }
        }
        if (this._plane != null)
        {
            var r = curve.Intersect(this._plane, false, null);
            if (r?.Count > 0)
            {
                point = approximatePoint == null ? r[0] : r.GetObjectWithMinValue(p => p.DistanceToSquared(approximatePoint.Value));
                return point != null;
            }
        }
        point = null;
        return false;
    }

    /// <summary>
    /// A face belongs to the concept when it lies on the concept's surface, or on any surface
    /// combined into it or produced from such a combination.
    /// </summary>
    private static bool IsFaceOnSurface(Face face, ISurfaceConcept surfaceConcept)
    {
        if (face.Surface == surfaceConcept.Surface)
            return true;

        return surfaceConcept.Surface.SurfacesToCombine.Any(sc => sc.Surface == face.Surface || sc.ProducedSurface == face.Surface);
    }

    /// <summary>
    /// Scantlings-object and panel-boundary limits are never planar. A surface limit is planar only
    /// when its surface reports a plane. Coordinate and explicit plane limits always are.
    /// </summary>
    private bool IsPlane(out PlaneObject? plane)
    {
        plane = null;
        if (_scantlingsObject != null)
            return false;

        if (this._surface != null)
        {
            if (this._surface.Surface.IsPlane(out plane))
                return true;
        }
        if (this._coordinate != null)
        {
            // A new plane is built on every call from the axis and the value converted to meters.
            plane = new PlaneObject(this._coordinate.Item1, this._coordinate.Item2.ValueInMeter);
            return true;
        }
        if (this._plane != null)
        {
            plane = this._plane;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only coordinate and panel-boundary limits carry an axis; every other kind returns false with
    /// Undefined.
    /// </summary>
    public bool TryGetDirection(out EnumCoordinate direction)
    {
        direction = EnumCoordinate.Undefined;
        if (this._coordinate != null)
            direction = this._coordinate.Item1;
        else if (this._panelStartEnd != null)
            direction = this._panelStartEnd.Value.ToCoordinate();
        return direction != EnumCoordinate.Undefined;
    }

    /// <summary>
    /// Writes this limit into the position's structure reference: a surface by reference, a
    /// stiffener by its scriptable name, or a coordinate as axis plus a new LengthParameter built
    /// from the stored one. Plane and panel-boundary limits leave the position unchanged.
    /// </summary>
    public void SetStiffenerPosition(Position position)
    {
        if (this._surface != null)
        {
            position.StructureReference.ReferenceType = StructureReferenceType.Surface;
            position.StructureReference.ReferenceSurface = this._surface;
            return;
        }
        if (this._scantlingsObject != null)
        {
            position.StructureReference.ReferenceType = StructureReferenceType.Stiffener;
            position.StructureReference.PanelObjectName = this._scantlingsObject.ScriptableName;
            return;
        }
        if (this._coordinate != null)
        {
            position.StructureReference.ReferenceType = StructureReferenceType.Position;
            position.StructureReference.PositionAxis = this._coordinate.Item1;
            position.StructureReference.PositionCoordinate = new LengthParameter(this._coordinate.Item2);
        }
    }

    /// <summary>
    /// On success the stored LengthParameter itself is returned, not a copy. On failure expression
    /// is null despite its non-nullable type.
    /// </summary>
    public bool IsCoordinateLimit(out EnumCoordinate coord, out LengthParameter expression)
    {
        if (this._coordinate != null)
        {
            coord = this._coordinate.Item1;
            expression = this._coordinate.Item2;
            return true;
        }
        coord = EnumCoordinate.Undefined;
        expression = null;
        return false;
    }

    public bool IsSurfaceLimit(out SurfaceConceptBase? surface)
    {
        surface = _surface;
        return _surface != null;
    }

    public bool IsScantlingsObjectLimit(out IScantlingsObjectWithPathDefinition? stiffener)
    {
        stiffener = _scantlingsObject;
        return _scantlingsObject != null;
    }
}
