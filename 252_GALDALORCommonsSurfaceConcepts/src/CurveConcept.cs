/*
 * Holds the parameters that define one geometric curve and rebuilds a cached geometry Curve from
 * them. BuildGeometry picks one of three routes: cut a list of surfaces with a plane, cut two axis
 * planes with each other, or build the curve from projection points and curve points that are
 * projected onto a projection plane. Child point concepts sit in two relational lists, and every
 * route writes into the single cached Curve, which is cleared and refilled on each rebuild.
 * PerformAction is the data-flow callback; it rebuilds only the projection or curve points that
 * changed. Lower-case scripting methods add points with straight or spline transitions and finish
 * with rebuild, while the copy methods clone the concept through a transformation and a copy map.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// The XmlInclude attributes let the XML serializer write and read the two derived curve types
    /// when they are stored where a CurveConcept is expected.
    /// </summary>
    [ScriptingVisibleClass]
    [XmlInclude(typeof(CurveConceptSpline3D))]
    [XmlInclude(typeof(CurveConceptNonRelational))]
    public class CurveConcept : CompositeConcept, IBrowserNodeProvider, IGeometryConcept, ISortableObject, ICurveConcept
    {
        /// <summary>
        /// When this list holds any surface, BuildGeometry takes the surface-intersection route and
        /// ignores the point lists.
        /// </summary>
        private ReferentialList<SurfaceConceptBase> _intersectionSurfaces;
        private Reference<SurfaceConceptBase> _intersectionSurface2;
        /// <summary>
        /// First choice of cutting plane for the surface route; the inline plane and then the axis
        /// plane are the fallbacks.
        /// </summary>
        private Reference<SurfaceGeometryConcepts.PlaneObjectConcept> _intersectionPlane;
        /// <summary>
        /// Axis and value of an axis-aligned plane, used as the last fallback cutting plane for
        /// surfaces and as the first plane of the two-plane route.
        /// </summary>
        private EnumIntersectPlane _intersectionAxis;
        private LengthParameter _intersectionAxisValue;
        /// <summary>
        /// Guides IntersectPlaneSurfaces. When it is Undefined and both intersection end points are
        /// set, BuildGeometry derives an axis and value from those points instead.
        /// </summary>
        private EnumIntersectPlane _nearestAxis;
        private LengthParameter _nearestAxisValue;
        /// <summary>
        /// Optional start and stop planes that limit the length of an intersection; each plane is
        /// only built when its value parameter is set.
        /// </summary>
        private EnumIntersectPlane _intersectionStartAxis;
        private LengthParameter _intersectionStartAxisValue;
        private EnumIntersectPlane _intersectionStopAxis;
        private LengthParameter _intersectionStopAxisValue;
        /// <summary>
        /// Second plane of the two-plane route; that route runs only when both this axis and
        /// IntersectionAxis are defined.
        /// </summary>
        private EnumIntersectPlane _intersectionAxis2;
        private LengthParameter _intersectionAxisValue2;

        /// <summary>
        /// Copied onto the geometry Curve by SetProperties on every rebuild.
        /// </summary>
        public bool IncludeInGraphics { get; set; } = true; // default value
        private RelationalList<ProjectionPointConcept> _projectionPlanePoints;

        /// <summary>
        /// Created on first access, so callers never see null. Each point is also registered as a
        /// data-flow reference in UpdateDataFlowRelations.
        /// </summary>
        public RelationalList<ProjectionPointConcept> ProjectionPlanePoints
        {
            get
            {
                if (_projectionPlanePoints == null)
                    _projectionPlanePoints = new RelationalList<ProjectionPointConcept>(this, "ProjectionPlanePoints", true);
                return _projectionPlanePoints;
            }
        }

        /// <summary>
        /// Referenced plane and inline plane; either one replaces the projection points as the
        /// projection plane. The referenced plane wins when both are set.
        /// </summary>
        private Reference<SurfaceGeometryConcepts.PlaneObjectConcept> _generalLocationPlane;
        private SurfaceGeometryConcepts.PlaneObjectConcept _generalLocationPlaneInline;
        /// <summary>
        /// When set, AddCurvePoints takes its points from that other curve's CurvePlanePoints
        /// instead of this curve's own, and CreateCurvePoints skips building its own points.
        /// </summary>
        private Reference<CurveConcept> _projectionPointsAsOnCurve;
        private RelationalList<CurvePointConcept> _curvePlanePoints;
        private EnumProjection _curvePlane;
        private EnumProjection _projectionPlane;
        /// <summary>
        /// May be null; SetProperties then leaves the Curve's own sort flag unchanged.
        /// </summary>
        private BoolParameter _doSortCurvePoints;
        private EnumSortCriterion _sortCriterion;
        private EnumSideCode _sideCode;
        private EnumProjection _sideTangentAxis;
        private LengthParameter _sideTangentValue;
        /// <summary>
        /// Defaults to Cubic and is copied onto the Curve by SetProperties.
        /// </summary>
        private EnumSplineType _splineType = EnumSplineType.Cubic;
        /// <summary>
        /// Backing field for Curve. It is created lazily there and replaced wholesale by
        /// SetCurveWhenOpenedFromFile.
        /// </summary>
        private Curve _curve;
        /// <summary>
        /// Integer codes accepted by the scripting methods; ConvertCurveType maps each one to the
        /// matching string constant below.
        /// </summary>
        private const int ggIgnore = 1;
        private const int ggSpline = 2;
        private const int ggStraight = 3;
        private const string sggIgnore = "ggIgnore";
        private const string sggSpline = "ggSpline";
        private const string sggStraight = "ggStraight";
        /// <summary>
        /// Set by startDeriv. While it holds a value, every point added by addPoint gets it as its
        /// outgoing direction.
        /// </summary>
        private Vector3D? _startDeriv;
        /// <summary>
        /// Curve type passed to the previous addPoint call. It decides whether the segment arriving
        /// at the next point is a spline.
        /// </summary>
        private string _lastggCurveType = "";

        public CurveConcept()
            : base()
        { }

        public CurveConcept(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        /// <summary>
        /// Display name, kept separate from ScriptableName. It feeds the browser node, ToString and
        /// the names of copies.
        /// </summary>
        public string Name { get; set; }

        public Reference<SurfaceGeometryConcepts.PlaneObjectConcept> IntersectionPlane
        {
            get { return _intersectionPlane; }
            set { SetReference(ref _intersectionPlane, value, () => IntersectionPlane); }
        }

        /// <summary>
        /// Second choice of cutting plane for the surface route; its plane is obtained through
        /// GetPlane.
        /// </summary>
        public Surfaces.PlaneObjectInlineConcept IntersectionPlane_Inline { get; set; }

        public ReferentialList<SurfaceConceptBase> IntersectionSurfaces
        {
            get
            {
                if (_intersectionSurfaces == null)
                    _intersectionSurfaces = new ReferentialList<SurfaceConceptBase>(this, "IntersectionSurfaces");

                return _intersectionSurfaces;
            }
        }

        public Reference<SurfaceConceptBase> IntersectionSurface2
        {
            get { return _intersectionSurface2; }
            set { SetReference(ref _intersectionSurface2, value, () => IntersectionSurface2); }
        }

        public Reference<SurfaceGeometryConcepts.PlaneObjectConcept> GeneralLocationPlane
        {
            get { return _generalLocationPlane; }
            set { SetReference(ref _generalLocationPlane, value, () => GeneralLocationPlane); }
        }

        public SurfaceGeometryConcepts.PlaneObjectConcept GeneralLocationPlaneInline
        {
            get { return _generalLocationPlaneInline; }
            set { SetValue(ref _generalLocationPlaneInline, value, () => GeneralLocationPlaneInline); }
        }

        public Reference<CurveConcept> ProjectionPointsAsOnCurve
        {
            get { return _projectionPointsAsOnCurve; }
            set { SetReference(ref _projectionPointsAsOnCurve, value, () => ProjectionPointsAsOnCurve); }
        }

        public RelationalList<CurvePointConcept> CurvePlanePoints
        {
            get
            {
                if (_curvePlanePoints == null)
                    _curvePlanePoints = new RelationalList<CurvePointConcept>(this, "CurvePlanePoints", true);
                return _curvePlanePoints;
            }
        }

        public EnumProjection CurvePlane
        {
            get { return _curvePlane; }
            set { SetValue(ref _curvePlane, value, () => CurvePlane); }
        }

        public EnumSortCriterion SortCriterion
        {
            get { return _sortCriterion; }
            set { SetValue(ref _sortCriterion, value, () => SortCriterion); }
        }

        public EnumProjection ProjectionPlane
        {
            get { return _projectionPlane; }
            set { SetValue(ref _projectionPlane, value, () => ProjectionPlane); }
        }

        public BoolParameter DoSortCurvePoints
        {
            get { return _doSortCurvePoints; }
            set { SetParameter(ref _doSortCurvePoints, value, "DoSortCurvePoints"); }
        }

        public EnumSideCode SideCode
        {
            get { return _sideCode; }
            set { SetValue(ref _sideCode, value, () => SideCode); }
        }

        public EnumProjection SideTangentAxis
        {
            get { return _sideTangentAxis; }
            set { SetValue(ref _sideTangentAxis, value, () => SideTangentAxis); }
        }


        public LengthParameter SideTangentValue
        {
            get { return _sideTangentValue; }
            set { SetParameter(ref _sideTangentValue, value, "SideTangentValue"); }
        }

        public EnumSplineType SplineType
        {
            get { return _splineType; }
            set { SetValue(ref _splineType, value, () => SplineType); }
        }

        public EnumIntersectPlane IntersectionAxis
        {
            get { return _intersectionAxis; }
            set { SetValue(ref _intersectionAxis, value, () => IntersectionAxis); }
        }
        public EnumIntersectPlane IntersectionAxis2
        {
            get { return _intersectionAxis2; }
            set { SetValue(ref _intersectionAxis2, value, () => IntersectionAxis2); }
        }

        public LengthParameter IntersectionAxisValue
        {
            get { return _intersectionAxisValue; }
            set { SetParameter(ref _intersectionAxisValue, value, "IntersectionAxisValue"); }
        }

        public LengthParameter IntersectionAxisValue2
        {
            get { return _intersectionAxisValue2; }
            set { SetParameter(ref _intersectionAxisValue2, value, "IntersectionAxisValue2"); }
        }

        public EnumIntersectPlane NearestAxis
        {
            get { return _nearestAxis; }
            set { SetValue(ref _nearestAxis, value, () => NearestAxis); }
        }
        public LengthParameter NearestAxisValue
        {
            get { return _nearestAxisValue; }
            set { SetParameter(ref _nearestAxisValue, value, "NearestAxisValue"); }
        }

        public EnumIntersectPlane IntersectionStartAxis
        {
            get { return _intersectionStartAxis; }
            set { SetValue(ref _intersectionStartAxis, value, () => IntersectionStartAxis); }
        }
        public EnumIntersectPlane IntersectionStopAxis
        {
            get { return _intersectionStopAxis; }
            set { SetValue(ref _intersectionStopAxis, value, () => IntersectionStopAxis); }
        }

        public LengthParameter IntersectionStartAxisValue
        {
            get { return _intersectionStartAxisValue; }
            set { SetParameter(ref _intersectionStartAxisValue, value, "IntersectionStartAxisValue"); }
        }
        public LengthParameter IntersectionStopAxisValue
        {
            get { return _intersectionStopAxisValue; }
            set { SetParameter(ref _intersectionStopAxisValue, value, "IntersectionStopAxisValue"); }
        }

        /// <summary>
        /// When both points are set, the surface route trims its result to run from the start point
        /// to the end point.
        /// </summary>
        public Point3D? IntersectionStartPoint { get; set; }
        public Point3D? IntersectionEndPoint { get; set; }

        [XmlIgnore]
        public Curve Curve
        {
            get
            {
                if (_curve == null)
                    _curve = new Curve { Name = ScriptableName, ParentConceptScriptableName = ScriptableName };
                return _curve;
            }
        }

        /// <summary>
        /// Replaces the cached Curve with one restored from a file, so the geometry is available
        /// without a rebuild.
        /// </summary>
        public void SetCurveWhenOpenedFromFile(Curve curve)
        {
            _curve = curve;
        }

        /// <summary>
        /// Registers each projection point, each curve point and the sort flag as data-flow
        /// references, so that a change in any of them reaches PerformAction.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (var pp in ProjectionPlanePoints)
                AddReference(pp);

            foreach (CurvePointConcept cp in CurvePlanePoints)
                AddReference(cp);

            AddReference(_doSortCurvePoints);
        }

        /// <summary>
        /// Clears the Curve and copies the settings onto it before choosing a route; every route
        /// that finishes ends by creating the curve segments. The surface route can return early
        /// when it finds no cutting plane, which leaves the Curve cleared and without segments.
        /// </summary>
        public virtual void BuildGeometry()
        {
            Curve.Clear();

            SetProperties();

            if (IntersectionSurfaces.Count > 0)
            {
                // Intersect with a surface, using the same code as when an Intersection Curve is used

                Curve.CurvePoints.Clear();
                // Intersection points are already ordered along the cut, so the geometry is kept
                // in full 3D and sorting is switched off.
                Curve.ProjectionPlane = EnumProjection.XYZ;
                Curve.CurvePlane = EnumProjection.XYZ;
                Curve.DoSortCurvePoints = false;

                // Every entry is expected to resolve to a surface, because Value is read without a
                // check.
                var surfaces = IntersectionSurfaces.Select(sur => sur.Value.Surface).ToList();
                PlaneObject polane;

                // Chooses the cutting plane in this order: referenced plane, inline plane, then an
                // axis plane built from IntersectionAxisValue. With none of these the method
                // returns early.
                if (_intersectionPlane.Value != null)
                    polane = IntersectionPlane.Value.PlaneObject;
                else if (IntersectionPlane_Inline != null)
                    polane = IntersectionPlane_Inline.GetPlane();
                else if (_intersectionPlane.Value == null && _intersectionAxisValue != null)
                    polane = new PlaneObject
                                 {
                                     PlaneType = EnumPlaneType.IntersectAxis,
                                     Value = IntersectionAxisValue.ValueInMeter,
                                     Axis = _intersectionAxis
                                 };
                else
                    return;

                // With both end points known, the cut is made into a scratch curve, trimmed,
                // oriented and then copied into Curve.
                if (IntersectionStartPoint != null && IntersectionEndPoint != null)
                {
                    var intCurve = Curve.CreateIntersectionCurve();
                    var nearestAxis = NearestAxis;
                    double nearestAxisValue = NearestAxisValue?.ValueInMeter ?? 0;

                    // Derives the nearest-plane hint from the end points. For example, start
                    // (0,0,0) and end (10,2,1) give a difference of (10,2,1); X is the biggest
                    // component, so the axis becomes X and the value becomes 0 + 10/2 = 5, the
                    // midpoint along that axis.
                    if (_nearestAxis == EnumIntersectPlane.Undefined)
                    {
                        var endpoint = IntersectionEndPoint.Value - IntersectionStartPoint.Value;
                        var coordinate = endpoint.GetBiggestComponent();
                        nearestAxis = coordinate.ToEnumIntersectPlane();
                        nearestAxisValue = IntersectionStartPoint.Value.GetCoordinate(coordinate) + endpoint.GetComponent(coordinate) / 2;
                    }

                    // No second axis and no start or stop planes are passed, because trimming to
                    // the end points follows below.
                    IntersectHelper.IntersectPlaneSurfaces(intCurve,
                        polane, nearestAxis, nearestAxisValue,
                        EnumIntersectPlane.Undefined, 0, surfaces, EnumSortCriterion.Undefined, null, null, 16);

                    // Check if we did not get any points while the intersection curve is short
                    if (!intCurve.Segments.Any())
                        intCurve.CreateCurveSegments();

                    // Trim the intersection curve to where the start and stop points are
                    var cpStart = intCurve.NearestPointOnCurve(IntersectionStartPoint.Value, Tolerance.Snap);
                    // Both ends are found as the nearest points on the scratch curve within snap
                    // tolerance. The trim keeps only the piece between them.
                    var cpStop = intCurve.NearestPointOnCurve(IntersectionEndPoint.Value, Tolerance.Snap);
                    intCurve.Trim(
                        new CurvePoint(cpStart),
                        new CurvePoint(cpStop), false, false);

                    // If the numbering runs in the reverse direction, reverse the curve
                    var lastCP = intCurve.CurvePoints.Last();
                    // Squared distances are compared, which keeps the ordering without square
                    // roots. If the last point lies 0.1 from the start point and the first lies 9
                    // from it, the curve is reversed so that it begins at the start point.
                    if (lastCP.DistanceToSquared(IntersectionStartPoint.Value) < intCurve.CurvePoints[0].DistanceToSquared(IntersectionStartPoint.Value))
                        intCurve.Reverse(true);

                    // After the copy, any end that misses the requested end points by more than
                    // the snap tolerance gets that point recorded as a tolerant point.
                    Curve.CopyFrom(intCurve);
                    HandleEndPointsTolerantly();
                }
                else
                {
                    // Without end points, the optional start and stop planes bound the cut. Each
                    // is null when its value parameter is unset.
                    var startPlane = GetIntersectionStartPlane();

                    var stopPlane = GetIntersectionStopPlane();

                    double nearestAxisValue = NearestAxisValue?.ValueInMeter ?? 0;

                    // Writes straight into the _curve field, which the Curve access at the top of
                    // the method has already created.
                    IntersectHelper.IntersectPlaneSurfaces(_curve, polane, _nearestAxis, nearestAxisValue,
                                                     EnumIntersectPlane.Undefined, 0, surfaces, EnumSortCriterion.Undefined, startPlane, stopPlane, 16);
                }
            }
            else if (IntersectionAxis != EnumIntersectPlane.Undefined && IntersectionAxis2 != EnumIntersectPlane.Undefined)
            {
                // Intersect with two planes

                var pl1 = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Value = IntersectionAxisValue.ValueInMeter, Axis = _intersectionAxis };
                // The first plane is prepared so that its bounding box can be used by
                // FindStartAndStopPlanes on the next step.
                pl1.Prepare();
                var pl2 = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Value = IntersectionAxisValue2.ValueInMeter, Axis = _intersectionAxis2 };


                // Start and stop planes are kept only when their values fall inside the range of
                // the first plane's bounding box; otherwise null is passed and the cut is not
                // limited at that end.
                FindStartAndStopPlanes(pl1.BoundingBox, out PlaneObject startPlane, out PlaneObject stopPlane);

                Curve.DoSortCurvePoints = false;
                Curve.ProjectionPlane = EnumProjection.XYZ;
                Curve.CurvePlane = EnumProjection.XYZ;
                // The two-plane cut is written directly into Curve, which is set to 3D without
                // sorting just above.
                pl1.IntersectPlane(Curve, pl2, startPlane, stopPlane, 16);

            }
            else
            {
                // Intersect with a plane

                CreateProjectionPoints();

                // Projection points and projection segments are set up first, and the curve points
                // are built and projected only afterwards.
                AddProjectionPoints();

                Curve.CreateProjectionSegments();

                // CreateCurvePoints builds each point concept and marks any point that fails
                // projection as invalid; AddCurvePoints then skips those points when filling
                // Curve.
                CreateCurvePoints();

                AddCurvePoints();

            }

            // Final step shared by both the plane routes and the surface route.
            Curve.CreateCurveSegments();
            Curve.ParentConceptScriptableName = ScriptableName;
        }

        /// <summary>
        /// Works out the curve's orientation by checking which requested end point is closer to its
        /// first point. For example, a first point 0.5 from the start and 10 from the end keeps the
        /// orientation. Each curve end that lies farther than the snap tolerance from its matching
        /// requested point then gets that point added as a tolerant point.
        /// </summary>
        private void HandleEndPointsTolerantly()
        {
            if (IntersectionStartPoint == null || IntersectionEndPoint == null)
                return;

            var firstCurvePoint = _curve.CurvePoints.First();
            var lastCurvePoint = _curve.CurvePoints.Last();
            if (firstCurvePoint.DistanceToSquared(IntersectionStartPoint.Value) < firstCurvePoint.DistanceToSquared(IntersectionEndPoint.Value))
            {
                if (firstCurvePoint.DistanceToSquared(IntersectionStartPoint.Value) > Tolerance.SnapSquared)
                    firstCurvePoint.TolerantPoints.Add(new CurvePoint(IntersectionStartPoint.Value));
                if (lastCurvePoint.DistanceToSquared(IntersectionEndPoint.Value) > Tolerance.SnapSquared)
                    lastCurvePoint.TolerantPoints.Add(new CurvePoint(IntersectionEndPoint.Value));
            }
            else
            {
                if (firstCurvePoint.DistanceToSquared(IntersectionEndPoint.Value) > Tolerance.SnapSquared)
                    firstCurvePoint.TolerantPoints.Add(new CurvePoint(IntersectionEndPoint.Value));
                if (lastCurvePoint.DistanceToSquared(IntersectionStartPoint.Value) > Tolerance.SnapSquared)
                    lastCurvePoint.TolerantPoints.Add(new CurvePoint(IntersectionStartPoint.Value));
            }
        }

        /// <summary>
        /// Takes the largest max coordinate over all three axes and the smallest min coordinate.
        /// For example, a box from (0,-2,1) to (5,3,4) gives maxPos 5 and minPos -2. A start value
        /// of 3 passes both checks (3-5 &lt; snap, 3-(-2) &gt; snap), so a start plane is built.
        /// Each value parameter is expected to be set whenever its axis is defined.
        /// </summary>
        private void FindStartAndStopPlanes(IBoundingBox boundingBox, out PlaneObject startPlane, out PlaneObject stopPlane)
        {
            startPlane = null;
            stopPlane = null;

            var maxPos = Math.Max(Math.Max(boundingBox.MaxPoint.X, boundingBox.MaxPoint.Y), boundingBox.MaxPoint.Z);
            var minPos = Math.Min(Math.Min(boundingBox.MinPoint.X, boundingBox.MinPoint.Y), boundingBox.MinPoint.Z);

            if (IntersectionStartAxis != EnumIntersectPlane.Undefined && IntersectionStartAxisValue.ValueInMeter - maxPos < Tolerance.Snap && IntersectionStartAxisValue.ValueInMeter - minPos > Tolerance.Snap)
                startPlane = GetIntersectionStartPlane();

            if (IntersectionStopAxis != EnumIntersectPlane.Undefined && IntersectionStopAxisValue.ValueInMeter - maxPos < Tolerance.Snap && IntersectionStopAxisValue.ValueInMeter - minPos > Tolerance.Snap)
                stopPlane = GetIntersectionStopPlane();
        }

        /// <summary>
        /// Returns null when no stop value is set, which callers treat as an unbounded end.
        /// </summary>
        private PlaneObject GetIntersectionStopPlane()
        {
            PlaneObject stopPlane = null;
            if (IntersectionStopAxisValue != null)
                stopPlane = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Value = IntersectionStopAxisValue.ValueInMeter, Axis = _intersectionStopAxis };
            return stopPlane;
        }

        /// <summary>
        /// Returns null when no start value is set, the same rule as for the stop plane.
        /// </summary>
        private PlaneObject GetIntersectionStartPlane()
        {
            PlaneObject startPlane = null;
            if (IntersectionStartAxisValue != null)
                startPlane = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Value = IntersectionStartAxisValue.ValueInMeter, Axis = _intersectionStartAxis };
            return startPlane;
        }

        /// <summary>
        /// Names the child from the current count before adding it, for example the third point of
        /// "C1" becomes "C1_PP2". The point is appended to ProjectionPlanePoints through
        /// AddChildPoint.
        /// </summary>
        public ProjectionPointConcept CreateProjectionPointConcept()
        {
            var pp = CreateChild<ProjectionPointConcept>(ScriptableName + "_PP" + ProjectionPlanePoints.Count, "Geometry");
            AddChildPoint(-1, pp);
            return pp;
        }

        /// <summary>
        /// Creates a curve point named from the current count, for example "C1_CP0" for the first
        /// one, and appends it to CurvePlanePoints.
        /// </summary>
        public CurvePointConcept CreateCurvePointConcept()
        {
            var cp = CreateChild<CurvePointConcept>(ScriptableName + "_CP" + CurvePlanePoints.Count, "Geometry");
            AddChildPoint(-1, cp);
            return cp;
        }
        public CurvePointConcept CreateCurvePointConcept(double x, double y, double z)
        {
            var cp = CreateChild<CurvePointConcept>(ScriptableName + "_CP" + CurvePlanePoints.Count, "Geometry");
            cp.SetPoint(x, y, z);
            AddChildPoint(-1, cp);
            return cp;
        }

        /// <summary>
        /// Same as the other overloads, but the coordinates come from a geometry CurvePoint. It is
        /// virtual so derived curves can change how points are created.
        /// </summary>
        public virtual void CreateCurvePointConcept(CurvePoint curvePoint)
        {
            var cp = CreateChild<CurvePointConcept>(ScriptableName + "_CP" + CurvePlanePoints.Count, "Geometry");
            cp.SetPoint(curvePoint);
            AddChildPoint(-1, cp);
        }

        /// <summary>
        /// Inserts at the given list position, while the name still uses the current count.
        /// Inserting at 0 into a list of three points therefore yields a point named "…_CP3" at the
        /// front.
        /// </summary>
        public CurvePointConcept CreateCurvePointConcept(int index, double x, double y, double z)
        {
            var cp = CreateChild<CurvePointConcept>(ScriptableName + "_CP" + CurvePlanePoints.Count, "Geometry");
            cp.SetPoint(x, y, z);
            AddChildPoint(index, cp);
            return cp;
        }

        /// <summary>
        /// Maps an index on the geometry Curve to the point concept at the same location. Returns
        /// null for a negative index or when no valid concept lies within snap tolerance of that
        /// geometry point.
        /// </summary>
        public CurvePointConcept GetCurvePointConcept(int indexOnGeometryCurve)
        {
            if (indexOnGeometryCurve < 0)
                return null;
            var i = DetectIndexFromGeometryCurveIndex(indexOnGeometryCurve, out bool found);
            if (found)
                return CurvePlanePoints[i];
            return null;
        }

        /// <summary>
        /// Turns a list of in-plane coordinates into x, y and z, using ProjectionPlane to decide
        /// which values map to which axes.
        /// </summary>
        public void SetInitialProjectionPointCoordinates(ProjectionPointConcept point, List<double> doubleList)
        {
            var xVal = Curve.GetX(ProjectionPlane, doubleList);
            var yVal = Curve.GetY(ProjectionPlane, doubleList);
            var zVal = Curve.GetZ(ProjectionPlane, doubleList);

            point.SetPoint(xVal, yVal, zVal);
        }

        /// <summary>
        /// Returns without change when fewer than two coordinates are given. Otherwise it maps them
        /// through CurvePlane in the same way as the projection variant.
        /// </summary>
        public void SetInitialCurvePointCoordinates(CurvePointConcept point, List<double> doubleList)
        {
            if (doubleList == null || doubleList.Count < 2)
                return;

            var xVal = Curve.GetX(CurvePlane, doubleList);
            var yVal = Curve.GetY(CurvePlane, doubleList);
            var zVal = Curve.GetZ(CurvePlane, doubleList);

            point.SetPoint(xVal, yVal, zVal);
        }

        /// <summary>
        /// The owning GeometryPartConcept, found without the flag set, becomes the node's workspace
        /// item.
        /// </summary>
        public IBrowserNode GetBrowserNode()
        {
            var part = this.GetAncestor<GeometryPartConcept>(false);

            var node = new BrowserNode
            {
                Name = Name,
                Object = this,
                WorkspaceItem = part,
                ImageUri = "pack://application:,,,/GALDALOR.Commons.SurfaceConcepts;component/ResourceFolder/Images/blank.png"
            };

            return node;
        }

        /// <summary>
        /// The projection source is chosen in this order: referenced plane, then inline plane
        /// (built first so its PlaneObject is current), otherwise every valid projection point.
        /// </summary>
        private void AddProjectionPoints()
        {
            Curve.ProjectionPoints.Clear();

            if (GeneralLocationPlane.Value != null)
                Curve.ProjectionPlane3Point = GeneralLocationPlane.Value.PlaneObject;
            else if (GeneralLocationPlaneInline != null)
            {
                GeneralLocationPlaneInline.BuildGeometry();
                Curve.ProjectionPlane3Point = GeneralLocationPlaneInline.PlaneObject;
            }
            else
            {
                foreach (var pp in ProjectionPlanePoints)
                {
                    if (pp.IsValid)
                        Curve.AddProjectionPoint(pp.Point);
                }
            }
        }

        /// <summary>
        /// Refills the Curve's points from one of two sources. Both skip invalid points and
        /// interior points that duplicate a neighbour.
        /// </summary>
        private void AddCurvePoints()
        {
            Curve.CurvePoints.Clear();

            if (ProjectionPointsAsOnCurve.Value != null)
            {
                for (var i = 0; i < ProjectionPointsAsOnCurve.Value.CurvePlanePoints.Count; i++)
                {
                    var pp = ProjectionPointsAsOnCurve.Value.CurvePlanePoints[i];
                    if (pp.IsValid)
                    {
                        if (!IsCurvePointEqualToNeighbour(ProjectionPointsAsOnCurve.Value.CurvePlanePoints, i))
                        {
                            // Points taken from the other curve lose their incoming and outgoing
                            // directions and are projected onto this curve's plane. A point whose
                            // projection fails is not added.
                            CurvePoint cp = new CurvePoint(pp.Point);
                            cp.ResetDirectionInOut();
                            if (UpdatePointCoordinates(cp))
                                Curve.AddCurvePoint(cp);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < CurvePlanePoints.Count; i++)
                {
                    var cp = CurvePlanePoints[i];
                    if (cp.IsValid && !IsCurvePointEqualToNeighbour(CurvePlanePoints, i))
                    {
                        // Own points were already projected by CreateCurvePoint, so they are added
                        // as they stand.
                        Curve.AddCurvePoint(cp.Point);
                    }
                }
            }
        }

        /// <summary>
        /// End points are never superfluous. An interior point is dropped when it lies within snap
        /// tolerance of the previous point. The second-to-last point is also dropped when it
        /// coincides with the last one, so the end point survives. For example, with four points,
        /// index 2 matching index 3 is dropped.
        /// </summary>
        protected static bool IsCurvePointEqualToNeighbour<T>(IList<T> curvePoints, int i)
            where T : IPointConcept
        {
            //  Determine if a point is superfluous

            if (i == 0 || i == curvePoints.Count - 1)
                return false;

            var cp = curvePoints[i].Point;
            var cpPrev = curvePoints[i - 1].Point;
            var cpNext = curvePoints[i + 1].Point;

            // Check if the point is collapsed
            if ((cp.Point3D - cpPrev.Point3D).LengthSquared < Tolerance.SnapSquared)
                return true;

            if (i == curvePoints.Count - 2
                && (cp.Point3D - cpNext.Point3D).LengthSquared < Tolerance.SnapSquared)
                return true;

            return false;
        }

        /// <summary>
        /// When points come from another curve, no own points are built here; AddCurvePoints takes
        /// them from that curve instead.
        /// </summary>
        private void CreateCurvePoints()
        {
            Curve.CurvePoints.Clear();
            if (ProjectionPointsAsOnCurve.Value != null)
                return;

            foreach (var cp in CurvePlanePoints)
                CreateCurvePoint(cp);
        }

        /// <summary>
        /// Resets the projection data. Projection points are only rebuilt when no location plane,
        /// referenced or inline, replaces them.
        /// </summary>
        private void CreateProjectionPoints()
        {
            Curve.ProjectionPoints.Clear();
            Curve.ProjectionPlane3Point = null;

            if (GeneralLocationPlane.HasValue || GeneralLocationPlaneInline != null)
                return;

            foreach (var pp in ProjectionPlanePoints)
                pp.BuildGeometry();

        }

        /// <summary>
        /// Pushes this concept's settings onto the Curve before any build. The sort flag is copied
        /// only when its parameter exists.
        /// </summary>
        protected void SetProperties()
        {
            Curve.ParentConceptScriptableName = ScriptableName;

            Curve.IncludeInGraphics = IncludeInGraphics;

            Curve.ProjectionPlane = ProjectionPlane;
            Curve.CurvePlane = CurvePlane;
            if (_doSortCurvePoints != null)
                Curve.DoSortCurvePoints = _doSortCurvePoints.Value;
            Curve.SortCriterion = SortCriterion;
            Curve.SideCode = SideCode;
            Curve.SplineType = _splineType;
        }

        /// <summary>
        /// Builds the point and projects it. A failed projection marks the concept invalid, so
        /// AddCurvePoints and index lookups skip it.
        /// </summary>
        protected void CreateCurvePoint(CurvePointConcept cpConcept)
        {
            cpConcept.BuildGeometry();

            if (!UpdatePointCoordinates(cpConcept.Point))
                cpConcept.IsValid = false;
        }

        /// <summary>
        /// Projects only when a projection plane is chosen and some projection source exists, that
        /// is points or a location plane. In every other case it returns true and leaves the point
        /// unchanged.
        /// </summary>
        public bool UpdatePointCoordinates(CurvePoint cp)
        {
            if (ProjectionPlane != EnumProjection.Undefined)
            {
                if (ProjectionPlanePoints.Any() ||
                    GeneralLocationPlane.HasValue || GeneralLocationPlaneInline != null)
                {
                    return Curve.ProjectPoint(ref cp, false);
                }
            }

            return true;
        }

        /// <summary>
        /// When a matching geometry point exists, it is moved onto the intersection point, tagged
        /// with the intersecting curve, and its concept coordinates are updated. Without an
        /// existing point, or without a concept at that index, a new point is inserted near the
        /// curve and a concept is created at the matching list position.
        /// </summary>
        public void UpdatePointCoordinatesFromIntersectingCurve(CurveConcept intCurve, CurvePoint cpInt, CurvePoint cpExisting, int iExisting)
        {
            //  UPDATING the Point itself
            var createCPOnCurve = false;

            if (cpExisting != null)
            {
                cpExisting.Point3D = new Point3D(cpInt.Point3D.X, cpInt.Point3D.Y, cpInt.Point3D.Z);
                cpExisting.AddIntersectionCurve(intCurve.Curve);

                var cPC = GetCurvePointConcept(iExisting);
                if (cPC != null)
                {
                    cPC.X = new LengthParameter(cpInt.Point3D.X);
                    cPC.Y = new LengthParameter(cpInt.Point3D.Y);
                    cPC.Z = new LengthParameter(cpInt.Point3D.Z);
                }
                else
                {
                    createCPOnCurve = true;
                }
            }
            else
            {
                createCPOnCurve = true;
            }
            if (createCPOnCurve)
            {
                // A negative result means no point was inserted, and then nothing else changes.
                var iGeo = Curve.InsertCurvePointCloseToCurve(cpInt, false);
                if (iGeo >= 0)
                {
                    var i = DetectIndexFromGeometryCurveIndex(iGeo, out var found);
                    CreateCurvePointConcept(i, cpInt.X, cpInt.Y, cpInt.Z);
                    cpInt.AddIntersectionCurve(intCurve.Curve);
                    CurvePlanePoints[i].Point.AddIntersectionCurve(intCurve.Curve);
                }
            }
        }

        /// <summary>
        /// Creates a child plane named after this curve and sets it as the inline location plane.
        /// From then on it takes priority over the projection points.
        /// </summary>
        public SurfaceGeometryConcepts.PlaneObjectConcept CreateInlineLocationPlane()
        {
            var locationPlane = CreateChild<SurfaceGeometryConcepts.PlaneObjectConcept>(ScriptableName + "InlineLocPlane", "Geometry", false);
            locationPlane.Name = Name + " Inline Loc Plane";
            GeneralLocationPlaneInline = locationPlane;
            return locationPlane;
        }

        /// <summary>
        /// Finds the CurvePlanePoints position that matches a geometry point. An exact match within
        /// snap tolerance sets foundEquivalent. Otherwise it returns an insertion position: 0 for
        /// the first geometry point, Count-1 for best-fit sorting, or one past the concept matching
        /// the nearest earlier geometry point. For example, concepts at geometry points 0, 1 and 3
        /// with a new point at 2 return 2. The index must be valid on Curve.CurvePoints.
        /// </summary>
        public int DetectIndexFromGeometryCurveIndex(int geometryCPIndex, out bool foundEquivalent)
        {
            foundEquivalent = false;

            if (CurvePlanePoints.Count == 0)
                return 0;

            var cgCurve = Curve.CurvePoints[geometryCPIndex];

            for (var i = 0; i < CurvePlanePoints.Count; i++)
            {
                var cp = CurvePlanePoints[i];
                if (cp.IsValid && cp.Point.DistanceToSquared(cgCurve) < Tolerance.SnapSquared)
                {
                    foundEquivalent = true;
                    return i;
                }
            }

            if (geometryCPIndex == 0)
                return 0;

            if (
                SortCriterion == EnumSortCriterion.BestFit
                || SortCriterion == EnumSortCriterion.BestFitKeepEnds)
            {
                return CurvePlanePoints.Count - 1;
            }

            for (var i = geometryCPIndex - 1; i >= 0; i--)
            {
                cgCurve = Curve.CurvePoints[i];
                for (var k = 0; k < CurvePlanePoints.Count; k++)
                {
                    var cp = CurvePlanePoints[k];
                    if (cp.IsValid && cp.Point.DistanceToSquared(cgCurve) < Tolerance.SnapSquared)
                    {
                        return k + 1;
                    }
                }
            }
            return CurvePlanePoints.Count;
        }

        /// <summary>
        /// Reports that neither this curve nor its targets need deleting or updating, whatever is
        /// being deleted.
        /// </summary>
        public void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            updateTargets = false;
            deleteThis = false;
        }

        /// <summary>
        /// If any changed source is a projection point, the projection data is rebuilt and every
        /// curve point is re-projected. Otherwise only the changed curve points are rebuilt. In
        /// both cases the point list and segments are then regenerated.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            SetProperties();

            if (sourceArray.OfType<ProjectionPointConcept>().Any())
            {
                AddProjectionPoints();
                Curve.ProjectionSegments.Clear();
                Curve.CreateProjectionSegments();

                foreach (var cp in CurvePlanePoints)
                    CreateCurvePoint(cp);
            }
            else
            {
                foreach (var dfs in sourceArray)
                {
                    var cpConcept = dfs as CurvePointConcept;
                    if (cpConcept != null)
                        CreateCurvePoint(cpConcept);
                }
            }
            AddCurvePoints();

            Curve.Segments.Clear();
            Curve.CreateCurveSegments();

            Curve.ParentConceptScriptableName = ScriptableName;
        }

        /// <summary>
        /// Has no body, so the base behaviour does not run; points reach the lists only through
        /// AddChildPoint.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
        }

        /// <summary>
        /// A negative index appends the point; any other value inserts it at that position.
        /// Projection points are always appended.
        /// </summary>
        private void AddChildPoint(int index, CurvePointConceptBase point)
        {
            if (point is ProjectionPointConcept ppc)
                ProjectionPlanePoints.Add(ppc);

            if (point is CurvePointConcept cp)
            {
                if (index >= 0)
                    CurvePlanePoints.Insert(index, cp);
                else
                    CurvePlanePoints.Add(cp);
            }

        }

        /// <summary>
        /// Lets each point finish its own deserialization, then turns the stored references into
        /// live objects.
        /// </summary>
        protected override void OnDeserialized()
        {
            foreach (var cp in CurvePlanePoints)
                ((IRelationalObject)cp).OnDeserialized();

            foreach (var pp in ProjectionPlanePoints)
                ((IRelationalObject)pp).OnDeserialized();

            ResolveReference(ref _generalLocationPlane);
            ResolveReference(ref _projectionPointsAsOnCurve);
            IntersectionSurfaces.ResolveAll();
            ResolveReference(ref _intersectionSurface2);
            ResolveReference(ref _intersectionPlane);

        }

        /// <summary>
        /// Drops the graphics tag once the concept is detached, after the base detaching has run.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            TagForGraphicsModel = null;
        }

        /// <summary>
        /// Puts the sort-flag parameter into the data flow next to the base children, if the
        /// parameter exists.
        /// </summary>
        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();
            _doSortCurvePoints?.RegisterInDataFlow("Geometry");
        }

        /// <summary>
        /// Removes the sort-flag parameter from the data flow next to the base children, if the
        /// parameter exists.
        /// </summary>
        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();

            if (DoSortCurvePoints != null)
                WorkspaceObject.DeleteFromDataFlow(DoSortCurvePoints);
        }

        /// <summary>
        /// Opaque slot for the graphics layer. It is not serialized and is cleared on detach.
        /// </summary>
        [XmlIgnore]
        public object TagForGraphicsModel { get; set; }

        /// <summary>
        /// Rebuilds every setting and point concept from a geometry Curve. With undo requested, a
        /// copy of the current Curve is taken before Clear wipes it. Two actions are then
        /// registered: the one flagged true restores that copy, and the one flagged false reapplies
        /// the given curve.
        /// </summary>
        public void SetFromCurve(Curve curve, bool addUndoRedoAction = false)
        {
            var originalCurve = addUndoRedoAction ? Curve.CreateCopy() : null;

            Clear();

            IncludeInGraphics = curve.IncludeInGraphics;
            ProjectionPlane = curve.ProjectionPlane;
            CurvePlane = curve.CurvePlane;
            // A new BoolParameter replaces the old one rather than changing its value.
            DoSortCurvePoints = new BoolParameter(curve.DoSortCurvePoints);
            SortCriterion = curve.SortCriterion;
            SideCode = curve.SideCode;
            SplineType = curve.SplineType;

            ProjectionPlanePoints.Clear();
            foreach (var pp in curve.ProjectionPoints)
            {
                var ppConcept = CreateProjectionPointConcept();
                ppConcept.SetPoint(pp.X, pp.Y, pp.Z);
                ppConcept.AngleInCode = pp.AngleInCode;
                ppConcept.AngleOutCode = pp.AngleOutCode;
                // Angles are copied only when they are fixed, and the round radius only when it is
                // positive, so the other cases keep the new point's defaults.
                if (pp.AngleInCode == EnumAngleCode.Fixed)
                    ppConcept.AngleIn = new LengthParameter(pp.AngleIn);
                if (pp.AngleOutCode == EnumAngleCode.Fixed)
                    ppConcept.AngleOut = new LengthParameter(pp.AngleOut);
                if (pp.RoundRadius > 0)
                    ppConcept.RoundRadius = new LengthParameter(pp.RoundRadius);
                ppConcept.RoundTypeIn = pp.RoundTypeIn;
                ppConcept.RoundTypeOut = pp.RoundTypeOut;
            }

            CurvePlanePoints.Clear();
            foreach (var cp in curve.CurvePoints)
                CreateCurvePointConcept(cp);

            // Copying the geometry last makes Curve match the source exactly without a rebuild.
            Curve.CopyFrom(curve);

            if (addUndoRedoAction)
            {
                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(
                    new PostProcessingUndoRedoAction(
                        true,
                        () => SetFromCurve(originalCurve)));

                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(
                    new PostProcessingUndoRedoAction(
                        false,
                        () => SetFromCurve(curve)));
            }

        }

        /// <summary>
        /// Copies every setting and reference, mapping it through the transformation and copy map
        /// where these are given.
        /// </summary>
        protected void CopyPropertiesFrom(CurveConcept originalCurve, TransformationInfo transInfo, ICopyMappings copyMap)
        {
            IncludeInGraphics = originalCurve.IncludeInGraphics;
            ProjectionPlane = originalCurve.ProjectionPlane;
            CurvePlane = originalCurve.CurvePlane;

            if (originalCurve.DoSortCurvePoints != null)
                DoSortCurvePoints = new BoolParameter() {Expression = originalCurve.DoSortCurvePoints.Expression};

            // A best-fit sort on an X or Y curve plane that is reflected about the centre line
            // becomes BestFitDecreasingY. Any other transformed criterion goes through
            // TransformSortCriterion.
            if (transInfo != null && originalCurve.SortCriterion == EnumSortCriterion.BestFit
                && transInfo.IsReflectionAboutCentreLine()
                && (originalCurve.CurvePlane == EnumProjection.X || originalCurve.CurvePlane == EnumProjection.Y))
                SortCriterion = EnumSortCriterion.BestFitDecreasingY;
            else if (transInfo != null)
                SortCriterion = transInfo.TransformSortCriterion(originalCurve.SortCriterion);
            else
                SortCriterion = originalCurve.SortCriterion;

            Curve.SortCriterion = SortCriterion;
            SideCode = originalCurve.SideCode;
            SplineType = originalCurve.SplineType;

            // Uses the mapped copy of the location plane when one exists, and otherwise keeps
            // referring to the original plane.
            GeneralLocationPlane = copyMap?.GetCopy(originalCurve.GeneralLocationPlane.Value) ?? originalCurve.GeneralLocationPlane.Value;
            if (originalCurve.GeneralLocationPlaneInline != null)
                GeneralLocationPlaneInline = originalCurve.GeneralLocationPlaneInline;
            // Without a copy map this reference ends up null.
            ProjectionPointsAsOnCurve = copyMap?.GetCopy(originalCurve.ProjectionPointsAsOnCurve.Value);

            // Only surfaces that have a mapped copy are carried over; without a copy map none are.
            foreach (var sur in originalCurve.IntersectionSurfaces)
            {
                var copy = copyMap?.GetCopy(sur.Value);
                if (copy != null)
                    IntersectionSurfaces.Add(copy);
            }

            IntersectionAxis = originalCurve.IntersectionAxis;
            // Each axis value is transformed as a coordinate along its own axis, so for example a
            // reflection can move a plane's position.
            if (originalCurve.IntersectionAxisValue != null)
                IntersectionAxisValue = new LengthParameter(transInfo.TransformCoordinate(originalCurve.IntersectionAxisValue.ValueInMeter, IntersectionAxis));
            IntersectionStartAxis = originalCurve.IntersectionStartAxis;
            if (originalCurve.IntersectionStartAxisValue != null)
                IntersectionStartAxisValue = new LengthParameter(transInfo.TransformCoordinate(originalCurve.IntersectionStartAxisValue.ValueInMeter, IntersectionStartAxis));
            IntersectionStopAxis = originalCurve.IntersectionStopAxis;
            if (originalCurve.IntersectionStopAxisValue != null)
                IntersectionStopAxisValue = new LengthParameter(transInfo.TransformCoordinate(originalCurve.IntersectionStopAxisValue.ValueInMeter, IntersectionStopAxis));

            if (originalCurve.IntersectionStartPoint != null)
                IntersectionStartPoint = originalCurve.IntersectionStartPoint;
            if (originalCurve.IntersectionEndPoint != null)
                IntersectionEndPoint = originalCurve.IntersectionEndPoint;

            if (originalCurve.IntersectionPlane_Inline != null)
                IntersectionPlane_Inline = originalCurve.IntersectionPlane_Inline.CreateCopy(transInfo);
        }

        /// <summary>
        /// Copies the geometry first, then the settings, then fresh copies of every projection
        /// point and curve point in their original order.
        /// </summary>
        public virtual void CopyFrom(CurveConcept originalCurve, TransformationInfo transInfo, ICopyMappings copyMap)
        {
            Curve.CopyFrom(originalCurve.Curve, transInfo);
            Curve.ParentConceptScriptableName = ScriptableName;

            CopyPropertiesFrom(originalCurve, transInfo, copyMap);

            foreach (var originalPP in originalCurve.ProjectionPlanePoints)
            {
                var newPP = CreateProjectionPointConcept();
                newPP.CopyFrom(originalPP, transInfo, copyMap);
            }

            foreach (var originalCP in originalCurve.CurvePlanePoints)
            {
                var newCP = CreateCurvePointConcept();
                newCP.CopyFrom(originalCP, transInfo, copyMap);
            }
        }

        /// <summary>
        /// The new concept is filled inside an InitializationScope created with false.
        /// </summary>
        public CurveConcept CreateCopy(GeometryPartConceptModel part, TransformationInfo transInfo, ICopyMappings copyMap, string nameExtension)
        {
            var newConcept = CreateConceptCopy(part, nameExtension);

            using (new InitializationScope(false))
            {
                newConcept.CopyFrom(this, transInfo, copyMap);
            }

            return newConcept;
        }

        /// <summary>
        /// Virtual, so derived curve types can create a concept of their own kind.
        /// </summary>
        protected virtual CurveConcept CreateConceptCopy(GeometryPartConceptModel part, string nameExtension)
        {
            return part.CreateCurveConcept(Name + nameExtension);
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }

        /// <summary>
        /// Collects the objects this curve depends on: sources reported by its points, the cutting
        /// plane, each resolved surface, and the location plane.
        /// </summary>
        public virtual IEnumerable<ISortableObject> GetSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var pp in ProjectionPlanePoints)
            {
                if (pp.TryGetSources(out var ppSources))
                    sources.AddRange(ppSources);
            }
            foreach (var cp in CurvePlanePoints)
            {
                if (cp.TryGetSources(out var cpSources))
                    sources.AddRange(cpSources);
            }

            if (IntersectionPlane.HasValue)
                sources.Add(IntersectionPlane.Value);
            foreach (var item in IntersectionSurfaces)
            {
                if (item.HasValue)
                    sources.Add(item.Value);
            }
            if (GeneralLocationPlane.HasValue)
                sources.Add(GeneralLocationPlane.Value);

            return sources;
        }
        /// <summary>
        /// Empties both point lists and the geometry Curve.
        /// </summary>
        public virtual void Clear()
        {
            ProjectionPlanePoints.Clear();
            CurvePlanePoints.Clear();
            Curve.Clear();
        }

        private GeometryPartConceptModel GetCurrentGeometryPart()
        {
            // Scripting copies are created in the global geometry part, which may be null.
            return GeometryScriptCommandsBase.GetGlobalGeometryPart();
        }

        /// <summary>
        /// For example, code 2 becomes "ggSpline"; any unknown code becomes an empty string.
        /// </summary>
        private static string ConvertCurveType(int curveType)
        {
            switch (curveType)
            {
                case ggIgnore: return sggIgnore;
                case ggSpline: return sggSpline;
                case ggStraight: return sggStraight;
                default: return "";
            }
        }

        /// <summary>
        /// Copies only the plane, projection, sort flag and side settings. The same sort parameter
        /// object is assigned to the copy.
        /// </summary>
        private static void CopyCurveConceptData(CurveConcept from, CurveConcept to)
        {
            to.CurvePlane = from.CurvePlane;
            to.ProjectionPlane = from.ProjectionPlane;
            to.DoSortCurvePoints = from.DoSortCurvePoints;
            to.SideCode = from.SideCode;
        }

        /// <summary>
        /// Creates a curve point at the given coordinates that keeps the source point's directions,
        /// angle codes and rounding.
        /// </summary>
        private void AddCurvePointConcept(CurvePoint from, double x, double y, double z)
        {
            var cp = CreateCurvePointConcept();
            cp.X = new LengthParameter(x);
            cp.Y = new LengthParameter(y);
            cp.Z = new LengthParameter(z);
            cp.DirectionIn = from.DirectionIn;
            cp.DirectionOut = from.DirectionOut;
            cp.AngleInCode = from.AngleInCode;
            cp.AngleOutCode = from.AngleOutCode;
            cp.RoundRadius = new LengthParameter(from.RoundRadius);
            cp.RoundTypeIn = from.RoundTypeIn;
            cp.RoundTypeOut = from.RoundTypeOut;
        }

        /// <summary>
        /// Converts a point concept's coordinates to a vector in metres.
        /// </summary>
        private static Vector3D GetVector3D(PointConcept point)
        {
            return new Vector3D(point.X.ValueInMeter, point.Y.ValueInMeter, point.Z.ValueInMeter);
        }

        /// <summary>
        /// Sets up a 3D curve without sorting. Points are added with the given type, and a rebuild
        /// happens only when a point list is supplied.
        /// </summary>
        public static CurveConcept Create(GeometryPartConceptModel geometryPartConceptModel, string name, List<PointConcept> points = null, string curveType = sggStraight)
        {
            CurveConcept curve;
            using (new InitializationScope(false))
            {
                curve = geometryPartConceptModel.CreateCurveConcept(name);
                curve.CurvePlane = EnumProjection.XYZ;
                curve.ProjectionPlane = EnumProjection.XYZ;
                curve.DoSortCurvePoints = new BoolParameter(false);
                curve.SideCode = EnumSideCode.Undefined;

                if (points != null)
                {
                    foreach (var point in points)
                        curve.addPoint(point, curveType);
                    curve.rebuild();
                }
            }
            return curve;
        }

        [ScriptingVisible]
        public void addPoint(PointConcept point)
        {
            // Without a type, the point is added as the start of a straight segment.
            addPoint(point, ggStraight);
        }

        [ScriptingVisible]
        public void addPoint(PointConcept point, int curveType) // ggSpline or ggStraight
        {
            // Accepts the integer codes and maps them through ConvertCurveType.
            addPoint(point, ConvertCurveType(curveType));
        }

        [ScriptingVisible]
        public void addPoint(PointConcept point, string ggCurveType) // sggSpline or sggStraight
        {
            // The type passed with a point governs the segment leaving it. For example, adding A
            // and B as spline and then C as straight slaves A's out and B's in, then B's out and
            // C's in. A fourth point after C keeps C's out and its own in Free.
            if (_lastggCurveType == sggSpline && CurvePlanePoints.Count > 0)
                CurvePlanePoints.Last().AngleOutCode = EnumAngleCode.Slave;

            var cp = CreateCurvePointConcept();
            // The new point is defined by a reference to the given PointConcept, so its position
            // follows that point.
            var cpref = new PointReferencePointDefinition();
            cp.Definition = cpref;
            cpref.Point = point;

            cp.AngleInCode = _lastggCurveType == sggSpline ? EnumAngleCode.Slave : EnumAngleCode.Free;
            cp.AngleOutCode = EnumAngleCode.Free;

            // Applied to each point added after startDeriv, not only the first one.
            if (_startDeriv != null)
            {
                cp.DirectionOut = _startDeriv.Value;
            }

            _lastggCurveType = ggCurveType;
        }

        [ScriptingVisible]
        public void modifyCurveType(int index, int curveType) // ggSpline or ggStraight
        {
            // Accepts the integer codes and maps them through ConvertCurveType.
            modifyCurveType(index, ConvertCurveType(curveType));
        }

        [ScriptingVisible]
        public void modifyCurveType(int index, string ggCurveType) // sggSpline or sggStraight
        {
            // The index names the segment between geometry points index-1 and index. Spline slaves
            // both sides, anything else frees them, and for index 0 only the second lookup can
            // succeed.
            var cp = GetCurvePointConcept(index - 1);
            if (cp != null)
                cp.AngleOutCode = ggCurveType == sggSpline ? EnumAngleCode.Slave : EnumAngleCode.Free;

            cp = GetCurvePointConcept(index);
            if (cp != null)
                cp.AngleInCode = ggCurveType == sggSpline ? EnumAngleCode.Slave : EnumAngleCode.Free;
        }

        [ScriptingVisible]
        public void startDeriv(Vector3D vector)
        {
            // Stored until addPoint uses it.
            _startDeriv = vector;
        }

        [ScriptingVisible]
        public void endDeriv(Vector3D vector)
        {
            // Sets the incoming direction of the last point, so at least one point must already
            // exist for Last to succeed.
            CurvePlanePoints.Last().DirectionIn = vector;
        }

        [ScriptingVisible]
        public void rebuild()
        {
            // Script entry point for BuildGeometry.
            BuildGeometry();
        }

        [ScriptingVisible]
        public void clear()
        {
        }

        [ScriptingVisible]
        public PointConcept end1
        {
            get
            {
                // Returns the first curve point concept; First fails when there are no points.
                return CurvePlanePoints.First();
            }
        }

        [ScriptingVisible]
        public PointConcept end2
        {
            get
            {
                // Returns the last curve point concept; Last fails when there are no points.
                return CurvePlanePoints.Last();
            }
        }

        [ScriptingVisible]
        public CurveConcept copyTranslate(Vector3D vector)
        {
            // Returns null when there is no global geometry part to create the copy in.
            var part = GetCurrentGeometryPart();
            if (part == null)
                return null;

            CurveConcept crvcopy;

            using (new InitializationScope(false))
            {
                crvcopy = part.CreateCurveConcept(Name);
                CopyCurveConceptData(this, crvcopy);

                // Points come from the built geometry Curve, not the concepts, and each is moved
                // by the vector. For example, (1,2,3) with (0,5,0) becomes (1,7,3).
                foreach (var cp in Curve.CurvePoints)
                {
                    crvcopy.AddCurvePointConcept(cp,
                        cp.X + vector.X, cp.Y + vector.Y, cp.Z + vector.Z);
                }

                crvcopy.rebuild();
            }

            return crvcopy;
        }

        // angle in radians
        [ScriptingVisible]
        public CurveConcept copyRotate(PointConcept p1, Vector3D v1, double angle)
        {
            var part = GetCurrentGeometryPart();
            if (part == null)
                return null;

            // Rotation by the angle about axis v1 through point p1.
            var transform = Matrix3DS.Rotation(v1, angle, new Point3DS(p1.X.ValueInMeter, p1.Y.ValueInMeter, p1.Z.ValueInMeter));

            CurveConcept crvcopy;
            using (new InitializationScope(false))
            {
                crvcopy = part.CreateCurveConcept(Name);
                CopyCurveConceptData(this, crvcopy);

                foreach (var cp in Curve.CurvePoints)
                {
                    var p = transform.Transform(cp.Point3D);
                    crvcopy.AddCurvePointConcept(cp, p.X, p.Y, p.Z);
                }

                crvcopy.rebuild();
            }

            return crvcopy;
        }

        public static CurveConcept GuideArcElliptic(GeometryPartConceptModel part, String name, PointConcept center, PointConcept start, PointConcept end, bool selectShortest)
        {
            // Builds unit vectors from the centre to each end. For example, centre at the origin,
            // start (1,0,0) and end (0,1,0) give the axis (0,0,1), a start derivative (0,1,0) and
            // an end derivative (-1,0,0). These are the tangents of an arc turning from start
            // towards end.
            var v1 = (GetVector3D(start) - GetVector3D(center)).Normalized();
            var v2 = (GetVector3D(end) - GetVector3D(center)).Normalized();

            var axis = Vector3D.CrossProduct(v1, v2); // axis of rotation

            var d1 = Vector3D.CrossProduct(axis, v1); // derivative at start
            var d2 = Vector3D.CrossProduct(axis, v2); // derivative at end

            // The curve is created empty and then receives the start derivative, two spline points
            // and the end derivative, in that order, before the rebuild.
            var crv = CurveConcept.Create(part, name, null, sggStraight);

            crv.startDeriv(d1);
            crv.addPoint(start, ggSpline);
            crv.addPoint(end, ggSpline);
            crv.endDeriv(d2);

            crv.rebuild();

            return crv;
        }

        public static CurveConcept GuideSpline(GeometryPartConceptModel part, String name, List<PointConcept> points, int nSpacings)
        {
            // Adds every point as a spline point and rebuilds in a single call to Create.
            var crv = CurveConcept.Create(part, name, points, sggSpline);
            return crv;
        }
    }
}
