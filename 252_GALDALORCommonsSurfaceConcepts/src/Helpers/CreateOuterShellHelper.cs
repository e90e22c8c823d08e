/*
 * Builds a watertight outer shell surface on the helper's part from user-given cross-section
 * curves (input curves at a fixed X) and an optional centre line curve at Y=0. CreateOuterShell
 * checks the cross sections, deletes an earlier outer shell, and turns each cross section into a
 * curve concept. With exactly two sections of equal point count it joins matching points;
 * otherwise CreateLongitudinalCurves derives centre line, flat bottom, flat side, top, knuckle,
 * constant-Y and constant-Z curves. These steps share state in instance fields, so they run in a
 * fixed order in which later cuts read what earlier steps found. All collected curves then feed
 * one through-curves surface definition.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using LogService = GALDALOR.Commons.Plugin.Service.LogService;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    /// <summary>
    /// Creates an outer shell by a a number of cross-section curves in the YZ-plane and a number of UX-curves.
    /// Two UV-curves must be in Y=0 (UX aft and fwd of midship)
    /// </summary>
    public class CreateOuterShellHelper
    {
        /// <summary>
        /// Supplies the part that every new curve and surface concept is created in and deleted
        /// from, the input curves (those with Coordinate X are cross sections, one with Coordinate
        /// Y at value 0 is taken as a centre line), and the name given to the surface.
        /// </summary>
        private readonly Global3DModelOuterShellInput _input;

        /// <summary>
        /// Compared with Vector3D.AngleBetween results: leading intersections where a cross section
        /// runs within this angle of the Z axis are skipped by CreateCurveAtY, and those within
        /// this angle of the Y axis are skipped by CreateCurveAtZ.
        /// </summary>
        private const double _verticalXCurveDirectionAngleTolerance = 20;
        private const double _horizontalXCurveDirectionAngleTolerance = 20;

        /// <summary>
        /// Shared results of the flat side and flat bottom steps. _flatSideValue is set in
        /// GetFlatSidePoints only when the largest flat-side Y found is above zero, and
        /// _zTopOfBilge is the lowest Z of the flat side curve points; the Z-curve spacing and
        /// straight-region handling read both later.
        /// </summary>
        private double? _flatSideValue = null;
        private double? _zTopOfBilge = null;
        /// <summary>
        /// Set only when the flat bottom reaches past half the widest cross section; DefineMidship
        /// uses it to find the X range of the midship, which then limits the constant-Y and
        /// constant-Z curves.
        /// </summary>
        private double? _yFlatBottomMax = null;
        private double? _xMidshipStart = null;
        private double? _xMidshipEnd = null;

        /// <summary>
        /// Both ends are needed; DefineMidship can set the start and leave the end null when the
        /// matching run of cross sections reaches the last one.
        /// </summary>
        private bool IsMidshipDefined => _xMidshipStart.HasValue && _xMidshipEnd.HasValue;

        /// <summary>
        /// Longitudinal curves created in CreateLongitudinalCurves; each may stay null, and later
        /// steps compare intersection entries against these references to find where flat bottom,
        /// flat side, top or centre line are crossed.
        /// </summary>
        private CurveConcept _flatBottomCurve;
        private CurveConcept _flatSideCurve;
        private CurveConcept _topCurve;
        private CurveConcept _clCurve;

        /// <summary>
        /// Reset at the start of CreateCentreLineCurve and set only when the user-given centre line
        /// passed validation; AddCentreLineIntersectionsToSortedList reads it to decide whether to
        /// append a forward centre-line entry.
        /// </summary>
        private bool _isClCurveUserGiven = false;

        /// <summary>
        /// Both are set only in TryMakeSureCentreLineCurveAndXCurvesIntersect, so they stay null
        /// without a user-given centre line. CreateCentreLineCurve uses them to trim that line, and
        /// CreateTopCurve adds them as extra end points of the top curve.
        /// </summary>
        private CurvePoint _centreLineTransomIntersection = null;
        private CurvePoint _centreLineTopCurveIntersection_Fwd = null;
        /// <summary>
        /// Maps each cross section that TrimCrossSectionCurveFlatSideEnds cut back to the flat-side
        /// start onto the Z of its removed top point; AreCurvesTrimmedAtFlatSide uses it to accept
        /// gaps in constant-Z curves.
        /// </summary>
        private Dictionary<CurveConcept, double> _crossSectionCurvesTrimmedAtFlatSide = new Dictionary<CurveConcept, double>();

        /// <summary>
        /// Only stores the input; all geometry is created by CreateOuterShell.
        /// </summary>
        public CreateOuterShellHelper(Global3DModelOuterShellInput input)
        {
            _input = input;
        }
        /// <summary>
        /// The main function for creating the outer shell surface.
        /// </summary>
        /// <returns>The newly created SurfaceConceptBase or null</returns>
        internal SurfaceConceptBase CreateOuterShell()
        {
            // The flag is set before any change and set back to false just before the successful
            // return; the early null return and thrown sanity exceptions leave it as set here.
            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(true);
            using (new SuspendDataFlowServiceScope(true))
            {
                // Only input curves with Coordinate X become cross sections, in input order; that
                // order is used later as the aft-to-forward order (the first curve is treated as
                // the aft end, the last as the forward end).
                var crossSectionCurves = CreateCrossSectionCurves();
                // Throws GenericGeometryException for bad cross sections before anything is
                // deleted, so a failed check leaves the existing model unchanged.
                SanityCheck(crossSectionCurves);

                //Only delete, if existing curves found
                if (TryGetExistingOuterShell(out var existingOuterShellSurfaces, out var curvesNeedToBeDeleted))
                {
                    // The out flag is true when the part holds surfaces that are not outer shells;
                    // the run then stops with null, so neither the old shell nor anything else is
                    // deleted or created.
                    if (curvesNeedToBeDeleted)
                        return null;
                    // Reached only when every surface of the part is an outer shell; those
                    // surfaces and the curves their definitions reference are removed before the
                    // new curves are added.
                    DeleteExistingOuterShell(existingOuterShellSurfaces);
                }

                var curveConcepts = new List<CurveConcept>();
                // Each cross section becomes a curve concept with the input curve's name.
                // curveConcepts later collects every longitudinal curve too, and its order is the
                // order handed to the surface definition.
                crossSectionCurves.ForEach(c =>
                {
                    var cConcept = _input.Part.CreateCurveConcept(c.Name);
                    cConcept.SetFromCurve(c);
                    curveConcepts.Add(cConcept);
                });
                // A separate copy, so the longitudinal curves added to curveConcepts afterwards do
                // not end up in the cross-section list passed to the creation methods.
                var crossSectionCurveConcepts = curveConcepts.ToList();

                // Two sections with the same number of points can be lofted point by point: e.g.
                // two sections with 6 points each give 6 straight longitudinal curves, and none of
                // the flat bottom, flat side or centre line analysis runs.
                if (crossSectionCurveConcepts.Count == 2 &&
                    crossSectionCurveConcepts.All(c =>
                        c.CurvePlanePoints.Count == crossSectionCurveConcepts[0].CurvePlanePoints.Count))
                {
                    var startCurve = crossSectionCurveConcepts[0];
                    var endCurve = crossSectionCurveConcepts[1];

                    CreateLongitudinalCurvesBetweenCurvePoints(startCurve, endCurve, curveConcepts);
                }
                else
                {
                    // Every other case (three or more sections, or two with different point
                    // counts) goes through the full analysis, which adds its curves to
                    // curveConcepts.
                    CreateLongitudinalCurves(crossSectionCurveConcepts, curveConcepts);
                }

                // The surface uses every curve collected so far, cross sections first, then
                // longitudinal curves in the order they were added.
                var createdSurface = CreateSurfaceConcept(curveConcepts);


                NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(false);
                return createdSurface;
            }
        }

        /// <summary>
        /// Creates one two-point curve per point index of the start curve and adds each to both
        /// lists. All curves are created first and built afterwards in parallel, since each build
        /// depends only on its own two referenced points.
        /// </summary>
        private void CreateLongitudinalCurvesBetweenCurvePoints(CurveConcept startCurve, CurveConcept endCurve, List<CurveConcept> curveConcepts)
        {
            List<CurveConcept> longitudinalCurves = new List<CurveConcept>();
            for (int i = 0; i < startCurve.CurvePlanePoints.Count; i++)
            {
                // Assumes endCurve has at least as many points as startCurve; the caller checks
                // that the counts are equal before taking this path.
                var curve = CreateCurveBetweenTwoPoints(i, startCurve, endCurve);
                longitudinalCurves.Add(curve);
                curveConcepts.Add(curve);
            }

            Parallel.ForEach(longitudinalCurves, cur => cur.BuildGeometry());
        }

        /// <summary>
        /// Creates the surface concept on the part, marks it as the outer shell and watertight, and
        /// sets a through-curves definition that lists the given curves in their current order.
        /// </summary>
        private SurfaceConcept CreateSurfaceConcept(List<CurveConcept> curveConcepts)
        {
            var surfaceConcept = _input.Part.CreateSurfaceConcept(_input.Name);
            surfaceConcept.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
            surfaceConcept.IsWaterTight.Value = true;
            using (new InitializationScope())
            {
                // The definition is filled and assigned inside an InitializationScope, so the
                // surface receives its complete curve list in a single assignment.
                var surfaceDef = new ThroughCurvesSurfaceDefinition();
                foreach (var curveConcept in curveConcepts)
                {
                    surfaceDef.Curves.Add(curveConcept);
                }

                surfaceConcept.Definition = surfaceDef;
            }

            // Call PostSufaceCreateCommand to update notif for curves
            SurfaceGeometryConceptsCommands.OnSurfaceCreated(surfaceConcept, true);
            // The part is told about the new surface only after the surface-created command has
            // run for it.
            _input.Part.OnGeometryAdded(new List<SurfaceConceptBase> { surfaceConcept }, null);
            return surfaceConcept;
        }

        /// <summary>
        /// Collects the curves referenced by the through-curves definitions of the given surfaces,
        /// skipping empty references, and deletes them and then the surfaces.
        /// </summary>
        private void DeleteExistingOuterShell(ICollection<SurfaceConceptBase> outerShellSurfaces)
        {
            // Only SurfaceConcept instances with a ThroughCurvesSurfaceDefinition contribute
            // curves; other surface kinds are deleted without touching curves.
            var curvesFromSurfaces = outerShellSurfaces
                .OfType<SurfaceConcept>()
                .Select(s => s.Definition)
                .OfType<ThroughCurvesSurfaceDefinition>()
                .SelectMany(def => def.Curves)
                .Select(c => c.Value)
                .Where(val => val != null);

            _input.Part.Delete(curvesFromSurfaces, true);
            _input.Part.Delete(outerShellSurfaces, true);
        }

        /// <summary>
        /// Rejects cross sections that cannot form a half shell: fewer than two curves, any curve
        /// with fewer than two points, a curve not starting on the centre line, a curve with all
        /// points at one Y or at one Z, or any point below Y=0 or Z=0 by more than the snap
        /// tolerance.
        /// </summary>
        private static void SanityCheck(List<Curve> curves)
        {
            //basic sanity checks of curves:
            if (curves == null || curves.Count < 2)
            {
                throw new GenericGeometryException("Could not create outer shell - need at least two cross-section curves.");
            }

            if (curves.Any(curve => curve.CurvePoints.Count < 2))
            {
                throw new GenericGeometryException("Could not create outer shell - all curves need to have at least 2 points.");
            }

            foreach (var curve in curves)
            {
                var cpFirst = curve.CurvePoints.First();
                // Every cross section must start on the centre line, since later steps use the
                // first point as the centre-line point of the section.
                if (Math.Abs(cpFirst.Y) > Tolerance.Snap1D)
                {
                    throw new GenericGeometryException("Could not create outer shell - curve " + curve.Name + " doesn't start in Y=0.");
                }
                // All points sharing the first point's Y (within Tolerance.Snap1D) means the curve
                // is a vertical line; it would give no breadth to intersect.
                if (curve.CurvePoints.All(cp => Math.Abs(cp.Y - cpFirst.Y) < Tolerance.Snap1D))
                {
                    throw new GenericGeometryException("Could not create outer shell - curve " + curve.Name + " is vertical.");
                }
                // All points at one Z is a horizontal line, rejected for the same reason in the
                // vertical direction.
                if (curve.CurvePoints.All(cp => Math.Abs(cp.Z - cpFirst.Z) < Tolerance.Snap1D))
                {
                    throw new GenericGeometryException("Could not create outer shell - curve " + curve.Name + " is horizontal.");
                }
                if (curve.CurvePoints.Any(cp => cp.Y < -Tolerance.Snap1D))
                {
                    throw new GenericGeometryException("Could not create outer shell - curve " + curve.Name + " has negative y values.");
                }
                if (curve.CurvePoints.Any(cp => cp.Z < -Tolerance.Snap1D))
                {
                    throw new GenericGeometryException("Could not create outer shell - curve " + curve.Name + " has negative z values.");
                }
            }

        }

        /// <summary>
        /// Check if the part already include an outer shell surface. 
        /// </summary>
        /// <returns>If any outersurface return true else false</returns>
        private bool TryGetExistingOuterShell(out List<SurfaceConceptBase> outerShellSurfaces, out bool otherSurfacesExist)
        {
            // Without an input or a part there is nothing to look in; both outputs are cleared and
            // false is returned, so nothing is deleted.
            if (_input?.Part == null)
            {
                outerShellSurfaces = null;
                otherSurfacesExist = false;
                return false;
            }

            // Uses IsOuterShell on each surface of the part to pick the surfaces to replace.
            outerShellSurfaces = _input.Part.Surfaces.Where(s => s.IsOuterShell()).ToList();
            // True when the part holds any surface that is not an outer shell, which makes
            // CreateOuterShell stop with null.
            otherSurfacesExist = _input.Part.Surfaces.Count > outerShellSurfaces.Count;
            return outerShellSurfaces.Any();
        }

        /// <summary>
        /// Walks the cross sections in order and takes as midship the run of consecutive sections
        /// whose last flat-bottom point reaches _yFlatBottomMax. E.g. flat-bottom end Y values 1,
        /// 3, 5, 5, 5, 4 with a maximum of 5 give start X of the third section and end X of the
        /// fifth; the end is set only when a non-matching section follows, so a run reaching the
        /// last section sets only the start.
        /// </summary>
        private void DefineMidship(List<CurveConcept> xCurveConcepts)
        {
            if (!_yFlatBottomMax.HasValue)
                return;
            bool isFlatBottomMidshipStart = false;
            CurveConcept lastXCurveWithFlatBottom = null;
            foreach (var c in xCurveConcepts)
            {
                var lastPointWithFlatBottom = FindLastPointAtFlatBottom(c);

                if (!isFlatBottomMidshipStart)
                {
                    // The first section whose flat-bottom end lies within Tolerance.Snap of the
                    // maximum Y opens the midship; its first point's X becomes the start.
                    if (lastPointWithFlatBottom != null && Math.Abs(lastPointWithFlatBottom.Y.ValueInMeter - _yFlatBottomMax.Value) < Tolerance.Snap)
                    {
                        isFlatBottomMidshipStart = true;
                        _xMidshipStart = c.CurvePlanePoints[0].X.ValueInMeter;
                        lastXCurveWithFlatBottom = c;
                    }
                }
                else
                {
                    //_yFlatBottom can in theory be bigger than _yFlatBottomMax, so do not throw if that happens:
                    if (lastPointWithFlatBottom == null || Math.Abs(lastPointWithFlatBottom.Y.ValueInMeter - _yFlatBottomMax.Value) > Tolerance.Snap)
                    {
                        // The first section that no longer reaches the maximum closes the run; the
                        // end X comes from the last section that still did, and the walk stops.
                        _xMidshipEnd = lastXCurveWithFlatBottom.CurvePlanePoints[0].X.ValueInMeter;
                        return;
                    }

                    if (Math.Abs(lastPointWithFlatBottom.Y.ValueInMeter - _yFlatBottomMax.Value) < Tolerance.Snap)
                        lastXCurveWithFlatBottom = c;
                }
            }
        }

        #region create curve pointon longitudinal curve
        /// <summary>
        /// Builds the longitudinal curve net and adds every curve to curveConcepts. The order
        /// matters: the centre line sets the transom and forward intersections used by the top
        /// curve, the flat bottom trims section starts and finds the midship, the flat side sets
        /// the flat side value and top of bilge, and the flat side ends are trimmed before any cut.
        /// Then constant-Y curves are cut against the flat bottom, and constant-Z curves against
        /// all of these.
        /// </summary>
        private void CreateLongitudinalCurves(List<CurveConcept> crossSectionCurveConcepts, List<CurveConcept> curveConcepts)
        {

            // CreateCentreLineCurve returns a curve in both of its paths, so the centre line is
            // added to the net in every run of this method.
            _clCurve = CreateCentreLineCurve(crossSectionCurveConcepts);
            if (_clCurve != null)
            {
                curveConcepts.Add(_clCurve);
            }

            _flatBottomCurve = CreateFlatBottomCurve(crossSectionCurveConcepts);
            if (_flatBottomCurve != null)
            {
                curveConcepts.Add(_flatBottomCurve);
                // Midship detection only runs when the flat bottom is wide: e.g. with a widest
                // cross section of Y 16 and a flat bottom reaching Y 10, 10 > 8 so the midship is
                // searched; with Y 6 it is not and no midship limit applies.
                var maxFlatBottomValue = _flatBottomCurve.Curve.CurvePoints.Max(cp => cp.Y);

                var maxXCurveValue = crossSectionCurveConcepts.Max(c => c.Curve.BoundingBox.MaxPoint.Y);

                //find midship start and end if midship and flatBottom
                if (maxFlatBottomValue > (maxXCurveValue / 2))
                {
                    _yFlatBottomMax = maxFlatBottomValue;
                    DefineMidship(crossSectionCurveConcepts);
                }
            }

            // flatSidePoints is returned even when no curve is made, so the trimming below can use
            // the detected flat-side points.
            _flatSideCurve = CreateFlatSideCurve(crossSectionCurveConcepts, out var flatSidePoints);
            if (_flatSideCurve != null)
            {
                curveConcepts.Add(_flatSideCurve);
            }

            // With at least two sections a top curve is always created, through the last point of
            // each section.
            _topCurve = CreateTopCurve(crossSectionCurveConcepts);
            if (_topCurve != null)
            {
                curveConcepts.Add(_topCurve);
            }

            //Do this only after creating _flatBottomCurve and _flatSideCurve, since we need CrossSectionCurve's curve point closest to the flatside or floor
            if ((flatSidePoints?.Count ?? 0) > 1)
            {
                // Needs at least two flat-side points, since the trimming drops the first and last
                // of them as the ends of the flat range.
                TrimCrossSectionCurveFlatSideEnds(flatSidePoints);
            }

            // Spacing of the constant-Y curves comes from the largest Y of any section point. E.g.
            // a maximum of 16 gives yAftStartStep 4 and yAftDelta (16 - 4) / 8 = 1.5.
            var maxAftFwdValue =
                crossSectionCurveConcepts
                     .SelectMany(c => c.Curve.CurvePoints)
                     .Max(cp => cp.Y);

            var yAftStartStep = maxAftFwdValue / 4;
            var yAftDelta = (maxAftFwdValue - yAftStartStep) / 8;

            // yCrossSectionCurves collects the constant-Y and knuckle curves;
            // yCrossSectionCurvesAtFlatBottom starts as the curves that constant-Y cuts must be
            // intersected with (only the flat bottom) and later grows into the set that constant-Z
            // cuts are intersected with.
            var yCrossSectionCurves = new List<CurveConcept>();
            var yCrossSectionCurvesAtFlatBottom = new List<CurveConcept>();
            if (_flatBottomCurve != null)
                yCrossSectionCurvesAtFlatBottom.Add(_flatBottomCurve);

            //Create curve at yValues between flatBottomCurve and flatSideCurve (between yAftStart and Y-midship):
            //Curves are added to curveConcepts and yCrossSectionCurves
            var curvePointsOnYAtFlatBottomCurve = CreateYCurvesNearPointsOfExtrema(crossSectionCurveConcepts, out var yValuesFlatBottom);
            curveConcepts.AddRange(curvePointsOnYAtFlatBottomCurve);
            yCrossSectionCurves.AddRange(curvePointsOnYAtFlatBottomCurve);

            // create knuckles in CC curves:
            var knuckleCurves = CreateKnuckleCurves(crossSectionCurveConcepts, out var knuckleYValues, out var knuckleZValues);
            curveConcepts.AddRange(knuckleCurves);
            yCrossSectionCurves.AddRange(knuckleCurves);

            //Create curves at the extremas of the vertical curves
            foreach (var y in yValuesFlatBottom)
            {
                // Curves at the Y values found near Z extrema are cut without stopping when the
                // section drops down, and a null result (no single usable list of intersections)
                // is skipped.
                var curve = CreateCurveAtY(y, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom, false);
                if (curve != null)
                {
                    curveConcepts.Add(curve);
                    yCrossSectionCurves.Add(curve);
                }
            }

            const int yNumberOfCurvesBeforeFlatBottomCurve = 2;

            for (int i = 1; i <= yNumberOfCurvesBeforeFlatBottomCurve; i++)
            {

                // Two curves are spread evenly below yAftStartStep: with yAftStartStep 4 they sit
                // at 4 / 3 * 1 = 1.33 and 4 / 3 * 2 = 2.67, then are pushed away from extrema and
                // knuckle Y values. These cuts stop after the point where the curve starts
                // dropping down.
                var candidateYValue = yAftStartStep / (yNumberOfCurvesBeforeFlatBottomCurve + 1) * i;
                candidateYValue = AdjustSuggestValueAccordingToExistingValue(candidateYValue, yAftDelta, yValuesFlatBottom);
                candidateYValue = AdjustSuggestValueAccordingToExistingValue(candidateYValue, yAftDelta, knuckleYValues);
                var curve = CreateCurveAtY(candidateYValue, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom, true);
                if (curve != null)
                {
                    curveConcepts.Add(curve);
                    yCrossSectionCurves.Add(curve);
                }
            }

            for (int i = 1; i <= 7; i++)
            {

                // Seven curves spaced by yAftDelta from yAftStartStep: with 4 and 1.5 they are at
                // 5.5, 7, 8.5, 10, 11.5, 13 and 14.5 before adjustment, and are kept clear of the
                // flat bottom maximum, extrema Y values and knuckle Y values.
                var candidateYValue = yAftStartStep + yAftDelta * i;
                candidateYValue = AdjustSuggestValueAccordingToExistingValue(candidateYValue, yAftDelta, _yFlatBottomMax);
                candidateYValue = AdjustSuggestValueAccordingToExistingValue(candidateYValue, yAftDelta, yValuesFlatBottom);
                candidateYValue = AdjustSuggestValueAccordingToExistingValue(candidateYValue, yAftDelta, knuckleYValues);

                var curve = CreateCurveAtY(candidateYValue, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom, false);
                if (curve != null)
                {
                    curveConcepts.Add(curve);
                    yCrossSectionCurves.Add(curve);
                }
            }

            // Builds all constant-Y and knuckle curves and turns Slave angle codes at points with
            // Z at zero into Knuckle or Free, so they can meet the flat bottom.
            FindStraightRegionsAndBuildGeometry(yCrossSectionCurves, EnumCoordinate.Z, 0);

            // From here the list is the set of longitudinal curves that constant-Z cuts intersect:
            // flat bottom, every constant-Y and knuckle curve, flat side and top.
            yCrossSectionCurvesAtFlatBottom.AddRange(yCrossSectionCurves);

            if (_flatSideCurve != null)
            {
                yCrossSectionCurvesAtFlatBottom.Add(_flatSideCurve);
            }
            if (_topCurve != null)
            {
                yCrossSectionCurvesAtFlatBottom.Add(_topCurve);
            }

            //Create curve at zValues between topCurve and flatBottomCurve (between Z-top and Z-bilge):
            //Curves are added to curveConcepts and zCrossSectionCurves
            var zCrossSectionCurves = new List<CurveConcept>();
            {
                // Z spacing uses the highest point of any section; zMid splits the range above the
                // bilge into two zones.
                var zMax = crossSectionCurveConcepts.SelectMany(c => c.Curve.CurvePoints).Max(cp => cp.Z);
                var zMid = zMax / 2;

                // With a known top of bilge three zones are used. E.g. top of bilge 2 and zMax 20:
                // zMid 10, three curves at 0.5, 1 and 1.5, seven at 3 to 9 in steps of 1, and
                // three at 12.5, 15 and 17.5.
                if (_zTopOfBilge is > 0)
                {
                    var zDelta = _zTopOfBilge.Value / 4;
                    for (int i = 1; i <= 3; i++)
                    {
                        var z = zDelta * i;
                        z = AdjustSuggestValueAccordingToExistingValue(z, zDelta, knuckleZValues);
                        // One Z value can give no curve, one curve, or an aft and a forward piece,
                        // so the results are added as a range.
                        var cs = CreateCurveAtZ(z, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom);
                        curveConcepts.AddRange(cs);
                        zCrossSectionCurves.AddRange(cs);
                    }

                    zDelta = (zMid - _zTopOfBilge.Value) / 8;
                    for (int i = 1; i <= 7; i++)
                    {
                        var z = _zTopOfBilge.Value + zDelta * i;
                        z = AdjustSuggestValueAccordingToExistingValue(z, zDelta, knuckleZValues);
                        var cs = CreateCurveAtZ(z, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom);
                        curveConcepts.AddRange(cs);
                        zCrossSectionCurves.AddRange(cs);
                    }

                    zDelta = (zMax - zMid) / 4;
                    for (int i = 1; i <= 3; i++)
                    {
                        var z = zMid + zDelta * i;
                        z = AdjustSuggestValueAccordingToExistingValue(z, zDelta, knuckleZValues);
                        var cs = CreateCurveAtZ(z, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom);
                        curveConcepts.AddRange(cs);
                        zCrossSectionCurves.AddRange(cs);
                    }
                }
                else
                {
                    // Without a flat side (or with the bilge at zero) 13 evenly spaced levels are
                    // used: e.g. zMax 14 gives levels 1, 2, … 13.
                    const int noOfZCurvesBelow = 13;
                    var belowZDelta = zMax / (noOfZCurvesBelow + 1);
                    for (int i = 1; i <= noOfZCurvesBelow; i++)
                    {
                        var z = belowZDelta * i;
                        z = AdjustSuggestValueAccordingToExistingValue(z, belowZDelta, knuckleZValues);
                        var cs = CreateCurveAtZ(z, crossSectionCurveConcepts, yCrossSectionCurvesAtFlatBottom);
                        curveConcepts.AddRange(cs);
                        zCrossSectionCurves.AddRange(cs);
                    }
                }

                if (_flatSideValue.HasValue)
                {
                    // With a flat side, points of the Z curves lying on the flat side Y get
                    // Knuckle or Free angle codes so the curves run straight there.
                    FindStraightRegionsAndBuildGeometry(zCrossSectionCurves, EnumCoordinate.Y, _flatSideValue.Value);
                }
                else
                {
                    Parallel.ForEach(zCrossSectionCurves, cur => cur.BuildGeometry());
                }
            }
        }

        /// <summary>
        /// Groups knuckle points of consecutive sections into lines and creates one KN curve per
        /// line through the knuckle points themselves. Groups touching the flat side Y are skipped,
        /// since the flat side curve already runs there.
        /// </summary>
        private List<CurveConcept> CreateKnuckleCurves(List<CurveConcept> crossSectionCurveConcepts, out List<double> yValues, out List<double> zValues)
        {
            var groupsOfPointsOnSameLines = GetPointGroups(crossSectionCurveConcepts,
                GetKnucklePoints,
                (i, p) => i.GetYZDistanceSquared(p),
                (i, p) => Math.Abs(i.GetYDistance(p)) < 0.001 || Math.Abs(i.GetZDistance(p)) < 0.001,
                allowNearCentreLine: true, allowOnFlatBottom: true);

            var knuckleCurves = new List<CurveConcept>();
            yValues = new List<double>();
            zValues = new List<double>();
            int iKnuckleCurve = 0;

            foreach (var group in groupsOfPointsOnSameLines)
            {
                // Only points that came from actual curve point concepts are used; knuckle points
                // carry their concept, so the list keeps the group's points in section order.
                var curvePoints = group.Select(klp => klp.CurvePointConceptReference).Where(cp => cp != null).ToList();

                if (_flatSideValue.HasValue && curvePoints.Any(cp => Math.Abs(cp.Y.ValueInMeter - _flatSideValue.Value) < 0.001))
                {
                    continue;
                }
                // A line at one Y (within 0.002) records that Y so the spaced constant-Y curves
                // keep their distance from it; the Z check below does the same for constant-Z
                // curves.
                if (curvePoints.All(p => Math.Abs(p.Y.ValueInMeter - curvePoints[0].Y.ValueInMeter) < 0.002))
                {
                    yValues.Add(curvePoints[0].Y.ValueInMeter);
                }

                if (curvePoints.All(p => Math.Abs(p.Z.ValueInMeter - curvePoints[0].Z.ValueInMeter) < 0.002))
                {
                    zValues.Add(curvePoints[0].Z.ValueInMeter);
                }
                // The suffix counts only curves actually created, so skipped groups leave no gap
                // in the KN numbering.
                var kc = CreateKnuckleCurveFromPointList(curvePoints, iKnuckleCurve);
                knuckleCurves.Add(kc);
                iKnuckleCurve++;
            }

            return knuckleCurves;
        }

        /// <summary>
        /// A point counts as a knuckle only when both its incoming and outgoing angle codes are
        /// Knuckle.
        /// </summary>
        private static bool IsKnuckle(CurvePointConcept point)
        {
            return point.Point.AngleInCode == EnumAngleCode.Knuckle && point.Point.AngleOutCode == EnumAngleCode.Knuckle;
        }

        /// <summary>
        /// Moves a suggested value out of a band of deltaY / 3 around the value to avoid, on the
        /// side where it already lies. E.g. suggested 5, delta 3, avoid 5.5: 0.5 &lt; 1, so the
        /// result is 4.5; suggested 6 gives 6.5. A null value to avoid or a value outside the band
        /// leaves the suggestion unchanged.
        /// </summary>
        private static double AdjustSuggestValueAccordingToExistingValue(double suggestedY, double deltaY, double? yToAvoid)
        {
            if (yToAvoid.HasValue && Math.Abs(suggestedY - yToAvoid.Value) < deltaY / 3)
            {
                if (yToAvoid.Value > suggestedY)
                {
                    suggestedY = yToAvoid.Value - deltaY / 3;
                }
                else
                {
                    suggestedY = yToAvoid.Value + deltaY / 3;
                }
            }
            return suggestedY;
        }

        /// <summary>
        /// Applies the single-value rule for each value in list order; a value shifted by a later
        /// entry is not checked again against earlier entries.
        /// </summary>
        private static double AdjustSuggestValueAccordingToExistingValue(double suggestedValue, double delta, List<double> valuesToAvoid)
        {
            foreach (var yToAvoid in valuesToAvoid)
            {
                suggestedValue = AdjustSuggestValueAccordingToExistingValue(suggestedValue, delta, yToAvoid);
            }
            return suggestedValue;
        }

        /// <summary>
        /// Groups points where cross sections reach an internal extremum in Z into lines of similar
        /// Y, and creates one constant-Y curve per usable group. Points near the centre line and
        /// sections touching the flat bottom are not used for grouping, and the chosen Y of each
        /// curve is returned in yValues.
        /// </summary>
        private List<CurveConcept> CreateYCurvesNearPointsOfExtrema(List<CurveConcept> crossSectionCurveConcepts, out List<double> yValues)
        {
            yValues = new List<double>();
            var curveConcepts = new List<CurveConcept>();
            var groupsOfPointsOnSameLines = GetPointGroups(crossSectionCurveConcepts, GetPointsOfExtrema,
                 (i, p) => i.GetYDistance(p),
                 isPointOk: (i, p) => true,
                 allowNearCentreLine: false,
                 allowOnFlatBottom: false);

            foreach (var group in groupsOfPointsOnSameLines)
            {
                var newCurve = CreateCurveFromPointsAtBestSuitedY(group, out var y);

                if (newCurve != null)
                {
                    curveConcepts.Add(newCurve);
                    yValues.Add(y);
                }
            }
            return curveConcepts;
        }

        /// <summary>
        /// Collects points where a segment's spline has an internal extremum in Z; they carry no
        /// curve point concept, since they can lie between curve points.
        /// </summary>
        private static List<PointOnCurve> GetPointsOfExtrema(CurveConcept xCurve)
        {
            var extremas = new List<PointOnCurve>();
            foreach (var segment in xCurve.Curve.Segments)
            {
                var points = segment.Spline3D.GetPointsOfInternalExtrema(EnumCoordinate.Z);
                extremas.AddRange(points.Select(p => new PointOnCurve(p, null)));
            }

            return extremas;
        }

        /// <summary>
        /// Knuckle points are existing curve points, so each keeps its concept for the KN curves.
        /// </summary>
        private static List<PointOnCurve> GetKnucklePoints(CurveConcept xCurve)
        {
            return xCurve.CurvePlanePoints
                .Where(IsKnuckle)
                .Select(p => new PointOnCurve(p.Point.Point3D, p)).ToList();
        }

        /// <summary>
        /// Chains points from consecutive sections into groups. Each point of a section is matched
        /// to the group whose last point is nearest by the given distance; each group accepts at
        /// most its nearest candidate and only when that distance is below 1. All other points
        /// start new groups. Only groups with at least two points are returned, so a lone point
        /// makes no line.
        /// </summary>
        private static List<List<CurveIntersectionAtX>> GetPointGroups(
            List<CurveConcept> crossSectionCurveConcepts,
            Func<CurveConcept, List<PointOnCurve>> getPointsOnCurve,
            Func<CurveIntersectionAtX, PointOnCurve, double> getDistanceFromPointToGroup,
            Func<CurveIntersectionAtX, PointOnCurve, bool> isPointOk,
            bool allowNearCentreLine,
            bool allowOnFlatBottom
            )
        {
            // Groups that received a point from the previous section; only these can be continued,
            // so a line stops at the first section that gives it no point.
            var knuckleYPointGroupsExceptFromMidPointOnFlatBottom = new List<List<CurveIntersectionAtX>>();
            // Every group ever started, in start order; this is the list returned at the end.
            var knuckleXPointGroups = new List<List<CurveIntersectionAtX>>();

            foreach (var crossSectionCurve in crossSectionCurveConcepts)
            {
                var knuckleYPointGroups = new List<List<CurveIntersectionAtX>>();

                var knuckleXPoints = getPointsOnCurve(crossSectionCurve);
                if (knuckleXPoints.Any())
                {
                    if (!allowOnFlatBottom)
                    {
                        //we only allow knuckles to fall inside a vertical line on the flat bottom:
                        if (knuckleXPoints.Any(p => p.Z < Tolerance.Snap1D))
                        {
                            // Stops the whole walk, not just this section, when grouping on the
                            // flat bottom is not allowed and the section has a point at Z zero;
                            // later sections then add nothing.
                            break;
                        }
                    }
                    var knuckleCandidates = new List<Tuple<List<CurveIntersectionAtX>, PointOnCurve, double>>();

                    var maxValueFromCL = crossSectionCurve.Curve.BoundingBox.MaxPoint.Y;
                    foreach (var point in knuckleXPoints)
                    {
                        // Points closer to the centre line than a tenth of the section's maximum Y
                        // are ignored unless allowed; e.g. with a section maximum Y of 12, points
                        // with Y below 1.2 are dropped.
                        if (!allowNearCentreLine && point.Y < (maxValueFromCL / 10))
                        {
                            continue;
                        }

                        // Points at Z zero are never grouped, even when allowOnFlatBottom is set;
                        // that flag only controls the stop above.
                        if (point.Z < Tolerance.Snap1D)
                        {
                            continue;
                        }

                        double yDist = 0;
                        // The distance is measured to the last point of each group, i.e. the point
                        // from the previous section.
                        var closestGroup =
                                 knuckleYPointGroupsExceptFromMidPointOnFlatBottom.GetObjectWithMinValue(
                                     g => getDistanceFromPointToGroup(g.Last(), point), out yDist);

                        // A failing isPointOk makes the point a new-group candidate even if a
                        // group is near.
                        if (closestGroup != null && isPointOk(closestGroup.Last(), point))
                        {
                            knuckleCandidates.Add(new Tuple<List<CurveIntersectionAtX>, PointOnCurve, double>(closestGroup, point, yDist));
                        }
                        else
                        {
                            knuckleCandidates.Add(new Tuple<List<CurveIntersectionAtX>, PointOnCurve, double>(null, point, 0));
                        }
                    }
                    var knucklesSuccess = new List<Tuple<List<CurveIntersectionAtX>, PointOnCurve, double>>();
                    // Each active group takes the single candidate nearest to it; other candidates
                    // that pointed at it fall through and start new groups below.
                    foreach (var kls in knuckleYPointGroupsExceptFromMidPointOnFlatBottom)
                    {
                        var newKl = knuckleCandidates.Where(tup => tup.Item1 == kls).ToList().GetObjectWithMinValue(tup => tup.Item3);
                        // The cut-off of 1 applies to whatever the distance function returns: the
                        // squared Y-Z distance for knuckles and the Y distance for extrema.
                        if (newKl != null && newKl.Item3 < 1)
                        {
                            var newKnuckleIntersectionPoint =
                                new CurveIntersectionAtX(newKl.Item2.Point3D, crossSectionCurve, conceptReference: newKl.Item2.ConceptRef);
                            kls.Add(newKnuckleIntersectionPoint);
                            knucklesSuccess.Add(newKl);
                            knuckleYPointGroups.Add(kls);
                        }
                    }

                    foreach (var knuckleCandidate in knuckleCandidates)
                    {
                        if (!knucklesSuccess.Contains(knuckleCandidate))
                        {
                            var newKnuckleLinesIntersectionList = new List<CurveIntersectionAtX> { new CurveIntersectionAtX(knuckleCandidate.Item2.Point3D, crossSectionCurve, conceptReference: knuckleCandidate.Item2.ConceptRef) };
                            knuckleYPointGroups.Add(newKnuckleLinesIntersectionList);
                            knuckleXPointGroups.Add(newKnuckleLinesIntersectionList);
                        }
                    }

                    // Only groups that got a point from this section stay open for the next one.
                    knuckleYPointGroupsExceptFromMidPointOnFlatBottom = knuckleYPointGroups;
                }
                else
                {
                    // A section without points ends the walk once any group exists; before that,
                    // such sections are skipped.
                    if (knuckleXPointGroups.Any())
                    {
                        break;
                    }
                    if (knuckleYPointGroups.Any())
                        break;
                }
            }
            return knuckleXPointGroups.Where(g => g.Count > 1).ToList();
        }

        /// <summary>
        /// Turns one group into a constant-Y curve: keeps points up to the X limit from
        /// GetXMaxForYCurves, uses their mean Y, drops points whose section does not span that Y,
        /// and needs two points left at each stage. y stays -1 when null is returned.
        /// </summary>
        private CurveConcept CreateCurveFromPointsAtBestSuitedY(List<CurveIntersectionAtX> points, out double y)
        {
            y = -1;
            if (points.Count < 2)

            {
                return null;
            }

            var worksForCurvePointGroup = new List<CurveIntersectionAtX>();

            // A group stops at the first point past the flat bottom or midship start limit; points
            // beyond it are not used even if they would be valid.
            var xMax = GetXMaxForYCurves(points);
            foreach (var point in points)
            {
                if (xMax.HasValue && point.X > xMax + Tolerance.Snap1D)
                    break;

                worksForCurvePointGroup.Add(point);
            }

            if (worksForCurvePointGroup.Count < 2)
            {
                return null;
            }

            var pointsInWorksForGroup = worksForCurvePointGroup.Where(p => p.IntersectionPoint.HasValue).Select(p => p.IntersectionPoint.Value);
            // E.g. points at Y 4.9, 5.0 and 5.4 give y = 5.1, and each remaining section's
            // bounding box must contain 5.1.
            y = pointsInWorksForGroup.Average(p => p.Y);

            for (int i = worksForCurvePointGroup.Count - 1; i >= 0; i--)
            {
                if (worksForCurvePointGroup[i].CurveReference.Curve.BoundingBox.MinPoint.Y > y || worksForCurvePointGroup[i].CurveReference.Curve.BoundingBox.MaxPoint.Y < y)
                {
                    worksForCurvePointGroup.RemoveAt(i);
                }
            }

            if (worksForCurvePointGroup.Count < 2)
            {
                return null;
            }

            // The name is Y plus the value times 1000 rounded to whole numbers: y = 5.1 gives
            // "Y5100".
            var newCurve = _input.Part.CreateCurveConcept("Y" + (y * 1000).ToString(@"0"));
            using (new InitializationScope())
            {

                // The curve lies in the plane Y = y and is drawn in XZ; each point is defined only
                // by a reference to a section curve, and point sorting is switched off so section
                // order is kept.
                newCurve.ProjectionPlane = EnumProjection.Y;
                newCurve.CreateProjectionPointConcept().Y.ValueInMeter = y;
                newCurve.CurvePlane = EnumProjection.XZ;
                newCurve.DoSortCurvePoints = false;
                foreach (var point in worksForCurvePointGroup)
                {
                    var curvePointCurvePoints = newCurve.CreateCurvePointConcept();
                    curvePointCurvePoints.Definition = new CurvePointDefinition
                    {
                        Curve = point.CurveReference,
                    };
                }
                newCurve.BuildGeometry();
            }

            return newCurve;
        }

        /// <summary>
        /// Makes a straight longitudinal curve whose two points are defined by index on the start
        /// and end sections. The index passed is i + 1, so the definition's index is offset by one
        /// from the loop's zero-based i.
        /// </summary>
        private CurveConcept CreateCurveBetweenTwoPoints(int i, CurveConcept start, CurveConcept end)
        {
            var newCurve = _input.Part.CreateCurveConcept("LongCurve" + i);

            using (new InitializationScope())
            {

                newCurve.ProjectionPlane = EnumProjection.XYZ;
                newCurve.CurvePlane = EnumProjection.XYZ;
                newCurve.DoSortCurvePoints = false;

                var cpStart = newCurve.CreateCurvePointConcept();
                cpStart.Definition = new CurvePointIndexPointDefinition
                {
                    Curve = start,
                    Index = i + 1
                };

                var cpEnd = newCurve.CreateCurvePointConcept();
                cpEnd.Definition = new CurvePointIndexPointDefinition
                {
                    Curve = end,
                    Index = i + 1
                };
            }

            return newCurve;
        }

        /// <summary>
        /// Creates a KN curve through copies of the given points' X, Y and Z; the points are not
        /// linked by reference, so later edits of the sections do not move it. Fewer than two
        /// points return null.
        /// </summary>
        private CurveConcept CreateKnuckleCurveFromPointList(List<CurvePointConcept> points, int nameSuffix)
        {
            if (points.Count < 2)

            {
                return null;
            }

            var newCurve = _input.Part.CreateCurveConcept("KN" + nameSuffix);
            using (new InitializationScope())
            {

                newCurve.ProjectionPlane = EnumProjection.XYZ;
                newCurve.CurvePlane = EnumProjection.XYZ;
                newCurve.SideCode = EnumSideCode.Undefined;
                newCurve.DoSortCurvePoints = false;

                foreach (var p in points)
                {
                    var cp = newCurve.CreateCurvePointConcept();
                    cp.X = p.X;
                    cp.Y = p.Y;
                    cp.Z = p.Z;
                }
                newCurve.BuildGeometry();
            }

            return newCurve;
        }

        /// <summary>
        /// Create curve, based on the input y.
        /// </summary>
        /// <returns>CurveConcept or null if not possible</returns>
        private CurveConcept CreateCurveAtY(double y, List<CurveConcept> xCurveConcepts, List<CurveConcept> intersectingLongitudinalCurves, bool stopWhenDroppingDown)
        {
            var sortedLists = CreateSortedLists(xCurveConcepts, intersectingLongitudinalCurves, EnumCoordinate.Y, y);
            // More than one list means the cut found separate aft and forward parts at this Y;
            // constant-Y curves do not handle that and return null.
            if (sortedLists == null || !sortedLists.Any() || sortedLists.Count > 1)
            {
                return null;
            }
            var sortedList = sortedLists[0];

            if (sortedList == null || sortedList.Count < 2)
            {
                return null;
            }

            var xMax = GetXMaxForYCurves(sortedList);

            var newCurve = _input.Part.CreateCurveConcept("Y" + (y * 1000).ToString(@"0"));

            using (new InitializationScope())
            {
                newCurve.ProjectionPlane = EnumProjection.Y;
                newCurve.CreateProjectionPointConcept().Y.ValueInMeter = y;
                newCurve.CurvePlane = EnumProjection.XZ;
                newCurve.DoSortCurvePoints = false;

                // A temporary curve through all intersection points, used only to measure slopes;
                // it is not part of the model.
                var curve = Curve.CreateCurveCurvedSegments(sortedList.Select(s => s.IntersectionPoint).Where(ip => ip.HasValue).Select(ipv => ipv.Value).ToList());

                // Holds the angle between the start direction and the X axis, the reference for
                // the dropping-down check.
                double dotProductWall = Vector3D.AngleBetween(curve.GetDirectionVector(curve.CurvePoints[0].Point3D), new Vector3D(1, 0, 0));

                bool previousPointWasAlongXCurve = false;
                foreach (var point in sortedList)
                {
                    if (xMax.HasValue && point.X > xMax.Value + Tolerance.Snap1D)
                    {
                        break;
                    }

                    // Until the first accepted point, hits where the section runs within the
                    // vertical tolerance of Z are skipped; after that no point is skipped for
                    // direction.
                    if (!previousPointWasAlongXCurve)
                    {
                        if (point.TryGetDirectionAtPoint(out var directionAtPoint))
                        {
                            if (Vector3D.AngleBetween(directionAtPoint, Vector3D.UnitZ) < _verticalXCurveDirectionAngleTolerance)
                                continue;
                        }
                        previousPointWasAlongXCurve = true; //meaning that it is not later along an XCurve, but was an XCurve at the start
                    }

                    bool stopAfterAdding = false;
                    if (stopWhenDroppingDown && point.IntersectionPoint.HasValue)
                    {
                        // The ratio compares the slope angle at this point with the start angle:
                        // e.g. start 10 and here 13 give 1.3 > 1.2, so this point is added and the
                        // curve ends.
                        if ((Vector3D.AngleBetween(curve.GetDirectionVector(point.IntersectionPoint.Value), Vector3D.UnitX) / dotProductWall) > 1.2)
                        {
                            stopAfterAdding = true;
                        }
                    }

                    var p = newCurve.CreateCurvePointConcept();
                    // A section crossed more than once needs an axis definition nearest to this X
                    // to pick the right crossing; a single crossing can be given by reference
                    // alone.
                    if (point.SeveralIntersectionsExist)
                    {
                        p.Definition = new CurveAxisPointDefinition
                        {
                            Curve = point.CurveReference,
                            AxisType = EnumIntersectPlane.X,
                            AxisAsign = EnumIntersectAsign.Nearest,
                            AxisValue = new LengthParameter(point.X)
                        };
                    }
                    else
                    {
                        p.Definition = new CurvePointDefinition
                        {
                            Curve = point.CurveReference,
                        };
                    }

                    if (stopAfterAdding)
                    {
                        break;
                    }
                }
            }

            // A curve ending at Z zero gets its last point's incoming direction set along +X, so
            // it meets the flat bottom tangentially.
            if (newCurve.CurvePlanePoints.Count > 1)
            {
                var lastPoint = newCurve.CurvePlanePoints.Last();
                if (Math.Abs(lastPoint.Z.ValueInMeter) < Tolerance.Snap1D)
                {
                    lastPoint.AngleInCode = EnumAngleCode.VectorGiven;
                    lastPoint.DirectionIn = new Vector3D(1, 0, 0);
                }
            }
            return newCurve;
        }


        /// <summary>
        /// Returns the X where the flat bottom curve is crossed, replaced by the midship start when
        /// that lies further aft or no flat bottom hit exists. E.g. flat bottom hit at X 30 and
        /// midship start 25 give 25; without midship and flat bottom hit, null means no limit.
        /// </summary>
        private double? GetXMaxForYCurves(List<CurveIntersectionAtX> sortedList)
        {
            var xMax = sortedList.FirstOrDefault(s => s.CurveReference == _flatBottomCurve)?.X;
            if (IsMidshipDefined && (xMax is null || _xMidshipStart < xMax))
                xMax = _xMidshipStart;

            return xMax;
        }


        /// <summary>
        /// Cuts at Z and returns zero, one or two curves per sorted list. When a list has both an
        /// aft limit and a forward limit that differ, it is split into an aft curve up to xAftMax
        /// and a forward curve from xFwdMin; otherwise one curve is made.
        /// </summary>
        private List<CurveConcept> CreateCurveAtZ(double z, List<CurveConcept> xCurveConcepts, List<CurveConcept> intersectingLongitudinalCurves)
        {
            List<CurveConcept> resultingCurves = new List<CurveConcept>();

            var sortedLists = CreateSortedLists(xCurveConcepts, intersectingLongitudinalCurves, EnumCoordinate.Z, z);
            if (sortedLists == null || !sortedLists.Any())
            {
                return resultingCurves;
            }

            // Centre line entries are added only when the cut gave a single list; with two lists
            // (outer and inner hits) they are left out.
            if (sortedLists.Count == 1)
            {
                AddCentreLineIntersectionsToSortedList(sortedLists, z, xCurveConcepts);
            }

            foreach (var sortedList in sortedLists)
            {
                // A short list ends the method and returns the curves made from earlier lists.
                if (sortedList.Count < 2)
                {
                    return resultingCurves;
                }

                GetAftMaxAndFwdMin(sortedList, out var xAftMax, out var xFwdMin);

                // Equal limits within tolerance mean no gap between aft and forward, so one curve
                // covers the whole list.
                if (xAftMax.HasValue && xFwdMin.HasValue && Math.Abs(xAftMax.Value - xFwdMin.Value) > Tolerance.Snap1D)
                {
                    var curveAft = CreateCurveAtZ(xCurveConcepts, sortedList, z, xMax: xAftMax, xMin: null);
                    var curveFwd = CreateCurveAtZ(xCurveConcepts, sortedList, z, xMax: null, xMin: xFwdMin);

                    if (curveAft != null)
                    {
                        resultingCurves.Add(curveAft);
                    }

                    if (curveFwd != null)
                    {
                        resultingCurves.Add(curveFwd);
                    }
                }
                else
                {
                    var singleCurve = CreateCurveAtZ(xCurveConcepts, sortedList, z, xMax: null, xMin: null);
                    if (singleCurve != null)
                    {
                        resultingCurves.Add(singleCurve);
                    }
                }
            }

            return resultingCurves;
        }

        /// <summary>
        /// Get aftmax and fwdmin from the flat side and top
        /// </summary>
        private void GetAftMaxAndFwdMin(List<CurveIntersectionAtX> sortedList, out double? xAftMax, out double? xFwdMin)
        {
            xAftMax = sortedList.FirstOrDefault(s => s.CurveReference == _flatSideCurve)?.X;
            xFwdMin = sortedList.LastOrDefault(s => s.CurveReference == _flatSideCurve)?.X;

            if (_topCurve != null)
            {
                var topChangeXAft = sortedList.FirstOrDefault(s => s.CurveReference == _topCurve)?.X;
                var topChangeXFwd = sortedList.LastOrDefault(s => s.CurveReference == _topCurve)?.X;

                // A missing top hit leaves the value unchanged, since a comparison with null is
                // false; only a missing flat side value is replaced, possibly by null.
                if (!xAftMax.HasValue || topChangeXAft < xAftMax)
                {
                    xAftMax = topChangeXAft;
                }

                if (!xFwdMin.HasValue || topChangeXFwd > xFwdMin)
                {
                    xFwdMin = topChangeXFwd;
                }
            }

            //We restrict the outer shell surface if midship is defined
            if (IsMidshipDefined)
            {
                if (!xAftMax.HasValue || _xMidshipStart < xAftMax)
                    xAftMax = _xMidshipStart;
                if (!xFwdMin.HasValue || _xMidshipEnd > xFwdMin)
                    xFwdMin = _xMidshipEnd;
            }
        }

        /// <summary>
        /// Add intersections with user-given or automatically created centreline to the sortedlist
        /// </summary>
        private void AddCentreLineIntersectionsToSortedList(List<List<CurveIntersectionAtX>> sortedLists, double z, List<CurveConcept> xCurveConcepts)
        {
            foreach (var sortedList in sortedLists)
            {
                if (!sortedList.Any())
                {
                    continue;
                }

                if (_isClCurveUserGiven)
                {
                    // Only the existence of a centre line hit forward of the list is checked; the
                    // entry added below uses the list's own last X and carries no intersection
                    // point.
                    var clPoint = _clCurve.Curve.IntersectAxisAllSolutions(EnumIntersectPlane.Z, z).FirstOrDefault(cp => cp.X > sortedList.Last().X);
                    if (clPoint != null)
                    {
                        var lastX = sortedList.Last().X;
                        sortedList.Add(new CurveIntersectionAtX(lastX, _clCurve, false));
                    }
                }

                // The first section is the aft end; if the cut did not reach it, the curve has to
                // be closed aft on the centre line.
                if (sortedList.All(c => c.CurveReference != xCurveConcepts.First()))
                {
                    var centreLineIntersections = _clCurve.Curve.IntersectAxisAllSolutions(EnumIntersectPlane.Z, z);
                    var aftIntersection = centreLineIntersections.GetObjectWithMinValue(p => p.X);
                    if (aftIntersection != null && sortedList.All(c => Math.Abs(c.X - aftIntersection.X) > 0.5))
                    {
                        //use the point of the very-defined aft curve instade (deal with slightly different transom x)
                        var existingPoint = sortedList.First(c => xCurveConcepts.Contains(c.CurveReference)).CurveReference.CurvePlanePoints.First().Point.Point3D;
                        // The inserted entry references the centre line but sits at the first
                        // point of the first section in the list, and the list stays sorted by X
                        // since that section is the aftmost one listed.
                        sortedList.Insert(0, new CurveIntersectionAtX(existingPoint, _clCurve, conceptReference: null));
                    }
                }
            }
        }

        /// <summary>
        /// Create curve at z including the given x limit.
        /// </summary>
        /// <returns>Curve or null if not possible</returns>
        private CurveConcept CreateCurveAtZ(List<CurveConcept> xCurveConcepts, List<CurveIntersectionAtX> sortedList, double z, double? xMin, double? xMax)
        {
            if (sortedList.Count < 2)
            {
                return null;
            }

            List<Point3D> sortedPoints =
                sortedList.Select(s => s.IntersectionPoint).Where(ip => ip.HasValue).Select(ipv => ipv.Value).ToList();

            if (sortedPoints.Count < 2)
            {
                return null;
            }

            // All hits at one Y would give a straight line along X, which is not created.
            var yFirst = sortedPoints[0].Y;
            if (sortedPoints.All(sp => Math.Abs(sp.Y - yFirst) < Tolerance.Snap1D))
            {
                return null;
            }

            // A list starting on the centre line needs no direction check for the following
            // points.
            bool previousPointWasAlongYCurve = sortedList.First().CurveReference == _clCurve;

            if (sortedList.Count < 2)
                return null;

            //we do not allow z-curvespoints outside the wished boundary
            var sortedListToUse = GetSortedListToUse(sortedList, xCurveConcepts, z, xMin, xMax);

            if (sortedListToUse.Count < 2)
            {
                return null;
            }


            // Named Z plus the level times 1000 rounded: z = 3.25 gives "Z3250".
            var curve = _input.Part.CreateCurveConcept("Z" + (z * 1000).ToString(@"0"));
            using (new InitializationScope())
            {
                curve.ProjectionPlane = EnumProjection.Z;
                curve.CreateProjectionPointConcept().Z.ValueInMeter = z;
                curve.CurvePlane = EnumProjection.XY;
                curve.DoSortCurvePoints = false;

                for (int i = 0; i < sortedListToUse.Count; i++)
                {
                    var sortedListIntersection = sortedListToUse[i];
                    // An aft centre line entry becomes a point on the centre line aft of that X,
                    // with a sharp end leaving in +Y.
                    if (i == 0 && sortedListIntersection.CurveReference == _clCurve)
                    {
                        CreateAftIntersectionPointWithCL(curve, sortedListIntersection.X);
                    }
                    else if (i == sortedListToUse.Count - 1 && sortedListIntersection.CurveReference == _clCurve)
                    {
                        // A forward centre line entry becomes a point forward of that X, with its
                        // outgoing direction set to -Y.
                        CreateFwdIntersectionPointWithCL(curve, sortedListIntersection.X);
                    }
                    else
                    {
                        // Hits where the section runs within the horizontal tolerance of Y are
                        // skipped until the first accepted one, mirroring the vertical check in
                        // CreateCurveAtY.
                        if (!previousPointWasAlongYCurve)
                        {

                            if (sortedListIntersection.TryGetDirectionAtPoint(out var directionAtPoint))
                            {
                                if (Vector3D.AngleBetween(directionAtPoint, Vector3D.UnitY) < _horizontalXCurveDirectionAngleTolerance)
                                    continue;
                            }
                            previousPointWasAlongYCurve = true; //meaning that it is not later along an XCurve, but was an XCurve at the start
                        }

                        var createdPoint = curve.CreateCurvePointConcept();
                        if (sortedListIntersection.SeveralIntersectionsExist && sortedListIntersection.IntersectionPoint != null)
                        {
                            // A section crossed twice is resolved by Y (the sections lie at
                            // constant X); a longitudinal curve is resolved by X.
                            var plane = xCurveConcepts.Contains(sortedListIntersection.CurveReference) ? EnumCoordinate.Y : EnumCoordinate.X;

                            createdPoint.Definition = new CurveAxisPointDefinition
                            {
                                Curve = sortedListIntersection.CurveReference,
                                AxisType = plane.ToEnumIntersectPlane(),
                                AxisAsign = EnumIntersectAsign.Nearest,
                                AxisValue = new LengthParameter(sortedListIntersection.IntersectionPoint.Value.GetCoordinate(plane))
                            };
                        }
                        else if (sortedListIntersection.CurveReference is not null)
                        {

                            createdPoint.Definition = new CurvePointDefinition
                            {
                                Curve = sortedListIntersection.CurveReference,
                            };
                        }
                        else if (sortedListIntersection.IntersectionPoint.HasValue)
                        {
                            // Entries without a curve are the synthetic points from
                            // CreateSortedLists and are stored as fixed coordinates.
                            createdPoint.X = new LengthParameter(sortedListIntersection.IntersectionPoint.Value.X);
                            createdPoint.Y = new LengthParameter(sortedListIntersection.IntersectionPoint.Value.Y);
                            createdPoint.Z = new LengthParameter(sortedListIntersection.IntersectionPoint.Value.Z);

                        }

                        // For a forward piece the first point leaves along +X, so the piece starts
                        // tangent to the midship or flat side.
                        if (xMin.HasValue && curve.CurvePlanePoints.Count == 1)
                        {
                            createdPoint.AngleOutCode = EnumAngleCode.VectorGiven;
                            createdPoint.DirectionOut = new Vector3D(1, 0, 0);
                        }
                        else if (_xMidshipEnd.HasValue && Math.Abs(sortedListIntersection.X - _xMidshipEnd.Value) < Tolerance.Snap1D)
                        {
                            createdPoint.AngleOutCode = EnumAngleCode.VectorGiven;
                            createdPoint.DirectionOut = new Vector3D(1, 0, 0);
                        }

                        //create sharp corner at XCurve of midship / EndOfParallelMidship
                        if (_xMidshipStart.HasValue && Math.Abs(sortedListIntersection.X - _xMidshipStart.Value) < Tolerance.Snap1D)
                        {
                            // The midship start gets an incoming direction along +X, making a
                            // corner where the parallel part begins.
                            createdPoint.AngleInCode = EnumAngleCode.VectorGiven;
                            createdPoint.DirectionIn = new Vector3D(1, 0, 0);
                        }
                    }
                }

                // For an aft piece the first point gets an incoming direction along +X.
                if (xMax.HasValue)
                {
                    if (curve.CurvePlanePoints.Any())
                    {
                        var firstPoint = curve.CurvePlanePoints.First();
                        firstPoint.AngleInCode = EnumAngleCode.VectorGiven;
                        firstPoint.DirectionIn = new Vector3D(1, 0, 0);
                    }
                }
            }

            return curve;
        }

        /// <summary>
        /// Keeps the longest run (by X span) of entries whose sections follow each other without a
        /// gap, within xMin and xMax. A gap is allowed only when every skipped section was trimmed
        /// below z at the flat side. E.g. entries from sections 0, 1, 2, 5, 6 with 3 and 4
        /// untrimmed give runs 0..2 and 5..6, and the one covering more X wins.
        /// </summary>
        private List<CurveIntersectionAtX> GetSortedListToUse(List<CurveIntersectionAtX> sortedList, List<CurveConcept> xCurveConcepts, double z, double? xMin, double? xMax)
        {
            List<CurveIntersectionAtX> sortedListToUse = null;
            List<CurveIntersectionAtX> interimSortedList = new List<CurveIntersectionAtX>();
            int indexOfPreviousAcceptedCurve = -1;
            foreach (var s in sortedList)
            {
                if (xMax.HasValue && s.X > xMax + Tolerance.Snap1D)
                {
                    break;
                }

                if (xMin.HasValue && s.X < xMin - Tolerance.Snap1D)
                {
                    continue;
                }

                // Entries from longitudinal curves or synthetic points give -1; they do not update
                // the previous index and never trigger a gap check.
                int indexOfCurrentRefCurve = xCurveConcepts.IndexOf(s.CurveReference);
                var previousCurve = indexOfCurrentRefCurve - 1;
                if (indexOfPreviousAcceptedCurve > -1 && previousCurve > indexOfPreviousAcceptedCurve)
                {
                    //It has been omitted one or several xCurves. We are only allowed to create a curve from these, if all curves are trimmed at the location of the sortedlist, due to a flatSide or top.
                    if (!AreCurvesTrimmedAtFlatSide(xCurveConcepts, indexOfPreviousAcceptedCurve, indexOfCurrentRefCurve, z))
                    {
                        if (sortedListToUse == null)
                        {
                            sortedListToUse = interimSortedList.ToList();
                        }
                        else if (interimSortedList.Count > 1)
                        {
                            // A new run replaces the kept one only when its X span is strictly
                            // larger, so on equal spans the earlier run stays.
                            if ((sortedListToUse.Last().X - sortedListToUse.First().X) < (interimSortedList.Last().X - interimSortedList.First().X))
                            {
                                sortedListToUse = interimSortedList.ToList();
                            }
                        }

                        interimSortedList.Clear();
                    }
                }
                interimSortedList.Add(s);

                if (indexOfCurrentRefCurve != -1)
                {
                    indexOfPreviousAcceptedCurve = indexOfCurrentRefCurve;
                }
            }

            // The last run is compared the same way; with no gap at all the whole filtered list is
            // used.
            if (sortedListToUse == null)
            {
                sortedListToUse = interimSortedList.ToList();
            }
            else if (interimSortedList.Count > 1)
            {
                if ((sortedListToUse.Last().X - sortedListToUse.First().X) < (interimSortedList.Last().X - interimSortedList.First().X))
                {
                    sortedListToUse = interimSortedList.ToList();
                }
            }

            return sortedListToUse;
        }

        /// <summary>
        /// True when every section strictly between the two indices was trimmed at the flat side
        /// and z lies between its trimmed top and its former top. E.g. a section trimmed to end at
        /// Z 8, formerly reaching 20, allows a gap at z = 12 but not at z = 6. A next index at or
        /// past the end gives false.
        /// </summary>
        private bool AreCurvesTrimmedAtFlatSide(List<CurveConcept> xCurveConcepts, int iPrevAcceptedCurve, int iNextAcceptedCurve, double z)
        {
            if (xCurveConcepts.Count <= iNextAcceptedCurve)
            {
                return false;
            }

            for (int i = iPrevAcceptedCurve + 1; i < iNextAcceptedCurve; i++)
            {
                var c = xCurveConcepts[i];
                if (_crossSectionCurvesTrimmedAtFlatSide.TryGetValue(c, out var value) && ((c.Curve.BoundingBox.MaxPoint.Z <= z) && (value >= z)))
                {
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Make sharp end of longitudinal curve above flatside
        /// </summary>
        private void CreateAftIntersectionPointWithCL(CurveConcept longitudinalCurve, double xMaxInMeter)
        {
            var createdPoint = longitudinalCurve.CreateCurvePointConcept();
            createdPoint.Definition = new CurveAxisPointDefinition
            {
                Curve = _clCurve,
                AxisType = EnumIntersectPlane.X,
                AxisAsign = EnumIntersectAsign.LessThan,
                AxisValue = new LengthParameter(xMaxInMeter)
            };

            createdPoint.AngleOutCode = EnumAngleCode.VectorGiven;
            createdPoint.DirectionOut = new Vector3DS(0, 1, 0);
        }

        /// <summary>
        /// Make sharp end of longitudinal curve above flatside
        /// </summary>
        private void CreateFwdIntersectionPointWithCL(CurveConcept longitudinalCurve, double xMinInMeter)
        {
            var createdPoint = longitudinalCurve.CreateCurvePointConcept();
            createdPoint.Definition = new CurveAxisPointDefinition
            {
                Curve = _clCurve,
                AxisType = EnumIntersectPlane.X,
                AxisAsign = EnumIntersectAsign.GreaterThan,
                AxisValue = new LengthParameter(xMinInMeter)
            };

            createdPoint.AngleOutCode = EnumAngleCode.VectorGiven;
            createdPoint.DirectionOut = new Vector3DS(0, -1, 0);
        }

        /// <summary>
        /// Interset the given curves on the given plane
        /// </summary>
        /// <returns>All intersections between al curves and plane</returns>
        private static List<CurveIntersectionAtX> IntersectCurves(List<CurveConcept> intersectingLongitudinalCurves, EnumCoordinate coordinate, double value)
        {
            var resultingCurvePoints = new List<CurveIntersectionAtX>();
            foreach (var curve in intersectingLongitudinalCurves)
            {
                var points = curve.Curve.IntersectFindAll(coordinate.ToEnumIntersectPlane(), value);
                if (points != null)
                {
                    // All crossings of a curve crossed more than once are flagged, so later points
                    // are defined by axis position rather than by reference.
                    resultingCurvePoints.AddRange(points.Select(p => new CurveIntersectionAtX(p.Point3D, curve, (points.Count > 1))));
                }
            }

            return resultingCurvePoints;
        }

        /// <summary>
        /// Create a list (at X-val) of lists with CurveIntersectionAtX points. We have several lists for x-values where midship exsist. One sorted list for aft of midship and one for fwd of midship.
        /// Calulated points for midship are omitted from the calculated list at x-val. 
        /// </summary>
        /// <param name="xCurves">All x-curves</param>
        /// <param name="longitudinalCurves">The 2d-/3d-curves that are going to be used for calculating intersections</param>
        /// <param name="intersectionCoordinate">Plane to intersec on</param>
        /// <param name="intersectionValue">On which value</param>
        /// <returns>List of lists, which shows intersections between plane and x-/lnogitudinal curves</returns>
        private static List<List<CurveIntersectionAtX>> CreateSortedLists(List<CurveConcept> xCurves, List<CurveConcept> longitudinalCurves,
            EnumCoordinate intersectionCoordinate, double intersectionValue)
        {
            var resultingCurvePoints = IntersectCurves(longitudinalCurves, intersectionCoordinate, intersectionValue);

            var resultingList = new List<List<CurveIntersectionAtX>> { new List<CurveIntersectionAtX>() };
            var sortedList = resultingList[0];
            var additionalSortedPoints = new List<CurveIntersectionAtX>();

            foreach (var curve in xCurves)
            {
                //Picking x curves that has intersecting point. Ignoring x curves not relevant so far. 
                if (curve.Curve.BoundingBox.MinPoint.GetCoordinate(intersectionCoordinate) >= intersectionValue + Tolerance.Snap
                    || curve.Curve.BoundingBox.MaxPoint.GetCoordinate(intersectionCoordinate) <= intersectionValue - Tolerance.Snap)
                {
                    // Sections that do not span the value (within Tolerance.Snap) are skipped
                    // without ending the walk.
                    continue;
                }

                var intersectionsWithPlane = curve.Curve.IntersectAxisAllSolutions(intersectionCoordinate.ToEnumIntersectPlane(), intersectionValue);
                if (intersectionsWithPlane.Count == 1)
                {
                    sortedList.Add(new CurveIntersectionAtX(intersectionsWithPlane[0].Point3D, curve));
                }
                else if (intersectionCoordinate == EnumCoordinate.Z && intersectionsWithPlane.Count == 2)
                {
                    if (resultingList.Count > 1)
                    {
                        break;
                    }

                    CurveIntersectionAtX outerIntersection;
                    CurveIntersectionAtX innerIntersection;
                    // The hit with the larger Y is the outer one; both carry the
                    // several-intersections flag so their points are later defined by axis
                    // position.
                    if (intersectionsWithPlane[0].Point3D.Y > intersectionsWithPlane[1].Point3D.Y)
                    {
                        outerIntersection = new CurveIntersectionAtX(intersectionsWithPlane[0].Point3D, curve, true);
                        innerIntersection = new CurveIntersectionAtX(intersectionsWithPlane[1].Point3D, curve, true);
                    }
                    else
                    {
                        outerIntersection = new CurveIntersectionAtX(intersectionsWithPlane[1].Point3D, curve, true);
                        innerIntersection = new CurveIntersectionAtX(intersectionsWithPlane[0].Point3D, curve, true);
                    }

                    sortedList.Add(outerIntersection);
                    additionalSortedPoints.Add(innerIntersection);
                }
                else if (intersectionCoordinate == EnumCoordinate.Z && intersectionsWithPlane.Count == 3)
                {
                    // Three hits of one section at this Z give an empty result, so no curve is
                    // made at this level.
                    return new List<List<CurveIntersectionAtX>>();
                }
                else if (intersectionCoordinate == EnumCoordinate.Y)
                {
                    // In a Y cut a section with zero or several hits either restarts the
                    // collection (fewer than two hits so far) or ends it, keeping only
                    // longitudinal hits aft of that section's first point.
                    if (sortedList.Count < 2)
                    {
                        sortedList.Clear();
                    }
                    else
                    {
                        var xValueOfPointFirstPoint = curve.Curve.CurvePoints.First().X;
                        resultingCurvePoints = resultingCurvePoints.Where(oi => oi.X < xValueOfPointFirstPoint).ToList();
                        break;
                    }
                }
            }

            //Remove lists with just its start point
            for (int i = resultingList.Count - 1; i >= 0; i--)
            {
                if (resultingList[i].Count < 2)
                {
                    resultingList.RemoveAt(i);
                }
            }

            // Reached only when the main list had fewer than two section hits; longitudinal hits
            // alone never form a list.
            if (resultingList.Count < 1)
            {
                return new List<List<CurveIntersectionAtX>>();
            }


            // With no inner hits all longitudinal hits belong to the main list.
            if (!additionalSortedPoints.Any())
            {
                sortedList.AddRange(resultingCurvePoints);
            }
            else
            {
                //Pick the points which are nearby existing xCurves and add remaining to next list
                foreach (var p in resultingCurvePoints)
                {
                    // Each longitudinal hit goes to the list whose hit nearest in X is closer in
                    // Y; on a tie it goes to the second list.
                    var distToAux1 = GetDistanceToCurve(sortedList, p);
                    var distToAux2 = GetDistanceToCurve(additionalSortedPoints, p);

                    if (distToAux1 < distToAux2)
                    {
                        sortedList.Add(p);
                    }
                    else
                    {
                        additionalSortedPoints.Add(p);
                    }
                }
            }

            // Main list ascending and second list descending in X, so the second list's last entry
            // is its aftmost point.
            var xAux1 = sortedList.OrderBy(i => i.X).ToList();
            var xAux2 = additionalSortedPoints.OrderByDescending(i => i.X).ToList();

            //prevent weirdness at transom
            if (xAux2.Any() && xAux1.Any() && Math.Abs(xAux1.First().X - xAux2.Last().X) < Tolerance.Snap1D)
            {
                var firstPoint = xAux2.Last().IntersectionPoint;
                var secondPoint = xAux1.First().IntersectionPoint;
                if (firstPoint.HasValue && secondPoint.HasValue && firstPoint.Value.DistanceToSquared(secondPoint.Value) > Tolerance.SnapSquared)
                {
                    // Two different aft points at the same X are joined by a point 0.1 further aft
                    // at their mean Y: e.g. (10, 5, z) and (10, 2, z) give (9.9, 3.5, z), added at
                    // the start of the main list and at the end of the second.
                    var firstXVal = firstPoint.Value.X - 0.1;
                    var meanYVal = (firstPoint.Value.Y + secondPoint.Value.Y) / 2;
                    var newPoint = new Point3D(firstXVal, meanYVal, firstPoint.Value.Z);

                    xAux1.Insert(0, new CurveIntersectionAtX(newPoint, null));
                    xAux2.Add(new CurveIntersectionAtX(newPoint, null));
                }
            }

            //Only allow x-points in the new list if curve is same or larger than standard list

            for (int i = 0; i < xAux2.Count; i--, i++)
            {
                // The index stays at zero, so each pass looks at the current first entry: forward
                // entries not from a section are removed until one from a section is found.
                if (xCurves.Contains(xAux2[i].CurveReference))
                {
                    break;
                }

                xAux2.RemoveAt(i);
            }

            // The main list is always first; the second list is added only when entries remain.
            resultingList = new List<List<CurveIntersectionAtX>>();
            resultingList.Add(xAux1); //standard list
            if (xAux2.Any())
            {
                resultingList.Add(xAux2); //rest
            }

            return resultingList;
        }

        /// <summary>
        /// Find distance from the a new-point to the nearest line in intersection table. The iinersection table has two colums, showing intersections.
        /// Its intersection happens between the two curves we are investigating, and the x-plane value, and on the purpose to check other x-curves intersection.
        /// For each distance we want to know the minimum distance.
        /// </summary>
        /// <param name="intersections">Table of points x-value and intersection point</param>
        /// <param name="newPoint">X-value and possible intersection point on the investigated curve</param>
        /// <returns></returns>
        private static double GetDistanceToCurve(List<CurveIntersectionAtX> intersections, CurveIntersectionAtX newPoint)
        {
            if (newPoint.IntersectionPoint.HasValue == false)
            {
                return 0;
            }

            // Only listed entries with coordinates are searched.
            var closestXPoint = intersections.Where(ip => ip.IntersectionPoint.HasValue).Select(ip => ip.IntersectionPoint.Value).GetObjectWithMinValue(i => Math.Abs(i.X - newPoint.X));

            return Math.Abs(closestXPoint.Y - newPoint.IntersectionPoint.Value.Y);
        }

        /// <summary>
        /// Makes the CL curve in the plane Y = 0. A valid user-given line that reaches every
        /// section is trimmed to the section range, gets end points added, and each section's first
        /// point is then redefined to lie on it. Otherwise the CL is made from one referenced point
        /// per section. Zero-Z points get Knuckle or Free codes in both paths.
        /// </summary>
        private CurveConcept CreateCentreLineCurve(List<CurveConcept> xCurveConcepts)
        {
            _isClCurveUserGiven = false;
            //totally risky if userinput must be used!
            var curve = _input.Part.CreateCurveConcept("CL");
            using (new InitializationScope())
            {
                curve.ProjectionPlane = EnumProjection.Y;
                curve.CreateProjectionPointConcept().Y.ValueInMeter = 0;
                curve.CurvePlane = EnumProjection.XZ;
                curve.DoSortCurvePoints = false;

                // The user's centre line is the first input curve with Coordinate Y at value 0
                // within tolerance.
                var userGivenCurve = _input.Curves.FirstOrDefault(c => c.Coordinate == EnumCoordinate.Y && Math.Abs(c.CoordinateValue.ValueInMeter) < Tolerance.Snap1D)?.CreateCurve();

                if (userGivenCurve != null)
                {
                    if (userGivenCurve.IsValid())
                    {
                        // Validation can insert points into the user curve and set the transom and
                        // forward intersection fields used below.
                        if (TryMakeSureCentreLineCurveAndXCurvesIntersect(userGivenCurve, xCurveConcepts, out var error))
                        {
                            _isClCurveUserGiven = true;

                            // The aft end is the first section's start, or the transom
                            // intersection when that lies at or aft of it; the forward end is
                            // chosen the same way from the last section.
                            var aftKnucklePoint = xCurveConcepts.First().Curve.CurvePoints[0];
                            if (_centreLineTransomIntersection != null && _centreLineTransomIntersection.X < aftKnucklePoint.X + Tolerance.Snap1D)
                            {
                                aftKnucklePoint = _centreLineTransomIntersection;
                            }

                            var fwdKnucklePoint = xCurveConcepts.Last().Curve.CurvePoints[0];
                            if (_centreLineTopCurveIntersection_Fwd != null && _centreLineTopCurveIntersection_Fwd.X > fwdKnucklePoint.X - Tolerance.Snap1D)
                            {
                                fwdKnucklePoint = _centreLineTopCurveIntersection_Fwd;
                            }

                            var aftX = aftKnucklePoint.X;
                            var fwdX = fwdKnucklePoint.X;

                            bool pointsRemoved = false;
                            bool keepPointFwd = false;
                            bool keepPointAft = false;
                            // Walking from the forward end, points outside aftX..fwdX are removed.
                            // With a forward intersection, points are removed until the point at
                            // the forward end is met; otherwise, once the point at the aft end is
                            // met, every point further aft is removed.
                            for (int i = userGivenCurve.CurvePoints.Count - 1; i >= 0; i--)
                            {
                                if (userGivenCurve.CurvePoints[i].X > (fwdX + Tolerance.Snap1D) ||
                                    userGivenCurve.CurvePoints[i].X < (aftX - Tolerance.Snap1D))
                                {
                                    userGivenCurve.CurvePoints.RemoveAt(i);
                                    pointsRemoved = true;
                                    continue;
                                }

                                bool setKeepPointAft = false;
                                if (_centreLineTopCurveIntersection_Fwd != null && userGivenCurve.CurvePoints[i].DistanceToSquared(fwdKnucklePoint) < Tolerance.SnapSquared)
                                {
                                    keepPointFwd = true;
                                }
                                else if (_centreLineTransomIntersection != null && userGivenCurve.CurvePoints[i].DistanceToSquared(aftKnucklePoint) < Tolerance.SnapSquared)
                                {
                                    keepPointAft = true;
                                    setKeepPointAft = true;
                                }

                                if (_centreLineTopCurveIntersection_Fwd != null && !keepPointFwd)
                                {
                                    userGivenCurve.CurvePoints.RemoveAt(i);
                                    pointsRemoved = true;
                                }
                                else if (_centreLineTransomIntersection != null && keepPointAft && !setKeepPointAft)
                                {
                                    userGivenCurve.CurvePoints.RemoveAt(i);
                                    pointsRemoved = true;
                                }
                            }

                            // An end point is added where the remaining curve stops short of the
                            // chosen aft or forward X.
                            if (userGivenCurve.CurvePoints[0].X > aftX)
                            {
                                userGivenCurve.InsertCurvePoint(0, new CurvePoint(aftKnucklePoint.Point3D));
                            }
                            if (userGivenCurve.CurvePoints.Last().X < fwdX)
                            {
                                userGivenCurve.AddCurvePoint(new CurvePoint(fwdKnucklePoint.Point3D));
                            }

                            // Segments are rebuilt only after removals; added points are handled
                            // by the insert and add calls.
                            if (pointsRemoved)
                            {
                                userGivenCurve.CreateCurveSegments();
                            }

                            // Each section now starts on the centre line; the sections are rebuilt
                            // only after the CL has its geometry.
                            foreach (var crossSectionCurveConcept in xCurveConcepts)
                            {
                                crossSectionCurveConcept.CurvePlanePoints.First().Definition = new CurvePointDefinition
                                {
                                    Curve = curve,
                                };
                            }

                            curve.SetFromCurve(userGivenCurve);
                            FindStraightRegionsAndBuildGeometry(curve, EnumCoordinate.Z, 0);
                            Parallel.ForEach(xCurveConcepts, c => c.BuildGeometry());
                            return curve;
                        }
                        else
                        {
                            LogService.Warning(Constants.LogServiceModellingCategory, error);
                        }
                    }
                    else
                    {
                        LogService.Warning(Constants.LogServiceModellingCategory, "Outer shell wizard: User-given centre line curve ignored. The curve is not a valid curve");
                    }
                }

                // Fallback when no usable user line exists: one point per section, each defined by
                // reference to that section curve, in section order.
                foreach (var crossSectionCurveConcept in xCurveConcepts)
                {
                    var createdPoint = curve.CreateCurvePointConcept();
                    createdPoint.Definition = new CurvePointDefinition
                    {
                        Curve = crossSectionCurveConcept,
                    };
                }

                FindStraightRegionsAndBuildGeometry(curve, EnumCoordinate.Z, 0);
            }

            return curve;
        }

        /// <summary>
        /// Checks that the user line crosses each section's X near that section's first point,
        /// inserting a point where no curve point exists. For the first and last sections it also
        /// inserts the crossing at the Z of their last point and stores it as the transom or
        /// forward intersection. The first failure stops with a warning text.
        /// </summary>
        private bool TryMakeSureCentreLineCurveAndXCurvesIntersect(Curve userGivenCurve, List<CurveConcept> xCurveConcepts, out string error)
        {
            error = "";
            for (int i = 0; i < xCurveConcepts.Count; i++)
            {
                var cCurve = xCurveConcepts[i];
                var xCurvePoint = cCurve.Curve.CurvePoints.First();

                var x = xCurvePoint.X;
                // Of all crossings at this X, the one nearest the section's start is used.
                var candidatePoint = userGivenCurve.IntersectAxisAllSolutions(EnumIntersectPlane.X, x).GetObjectWithMinValue(p => p.DistanceToSquared(xCurvePoint));
                if (candidatePoint == null)
                {
                    error = "Outer shell wizard: User-given centre line curve ignored. The centre line curve does not reach the X position of curve " + cCurve.Name;
                    return false;
                }

                //User-given curve intersection point not near the start point on the start curve (or end, next iteration):
                if (userGivenCurve.IsPointInCurvePoints(candidatePoint.Point3D) && xCurvePoint.DistanceToSquared(candidatePoint) > 0.000001)
                {
                    // An existing curve point counts as a mismatch when more than 0.001 from the
                    // section start (squared distance above 0.000001).
                    error = "Outer shell wizard: User-given centre line curve ignored. A user-given curve pointon the centre line curve does not match the user-given start point of curve " + cCurve.Name;
                    return false;
                }

                //user-given curve doesnt have point at the x-curve point, add it:
                if (userGivenCurve.IsPointInCurvePoints(candidatePoint.Point3D) == false)
                {
                    // After insertion the candidate's position is set to the section start point.
                    userGivenCurve.InsertCurvePointExactlyOnCurve(candidatePoint);
                    candidatePoint.Point3D = xCurvePoint.Point3D;
                }

                // For the start and end curves of the outer shell surface, we adjust the corresponding line to the furthest intersection point (to avoid degenerate lines)
                if (i == 0 || i == xCurveConcepts.Count - 1)
                {
                    var lastPoint = cCurve.Curve.CurvePoints.Last();
                    var z = lastPoint.Z;
                    // Taken at the height of the section's last point, the crossing nearest that
                    // point.
                    candidatePoint = userGivenCurve.IntersectAxisAllSolutions(EnumIntersectPlane.Z, z).GetObjectWithMinValue(p => p.DistanceToSquared(lastPoint));

                    if (candidatePoint != null)
                    {
                        userGivenCurve.InsertCurvePointExactlyOnCurve(candidatePoint);

                        if (i == 0)
                        {
                            // The transom intersection is kept only when its X matches the X of
                            // the first section's last point.
                            var lastXOfFirstCrossSection = xCurveConcepts.First().CurvePlanePoints.Last().X.ValueInMeter;
                            if (Math.Abs(candidatePoint.X - lastXOfFirstCrossSection) < Tolerance.Snap1D)
                            {
                                _centreLineTransomIntersection = candidatePoint;
                            }
                        }
                        else
                        {
                            _centreLineTopCurveIntersection_Fwd = candidatePoint;
                        }
                    }
                }
            }
            userGivenCurve.CreateCurveSegments();
            return true;
        }

        #region Create curves for flat bottom
        /// <summary>
        /// Makes the FB curve in the plane Z = 0 from the chosen flat-bottom points, copying their
        /// coordinates. End points on the centre line get Y-direction tangents, straight regions at
        /// the largest Y are set, and the sections are then trimmed at their flat-bottom points.
        /// </summary>
        private CurveConcept CreateFlatBottomCurve(List<CurveConcept> xCurveConcepts)
        {
            var flatBottomPoints = GetPointsOnFlatBottom(xCurveConcepts);
            if (flatBottomPoints.Count < 2)
            {
                return null;
            }

            var curve = _input.Part.CreateCurveConcept(@"FB");
            using (new InitializationScope())
            {
                curve.ProjectionPlane = EnumProjection.Z;
                curve.CreateProjectionPointConcept().Z.ValueInMeter = 0;
                curve.CurvePlane = EnumProjection.XY;
                curve.DoSortCurvePoints = false;

                foreach (var flatBottomPoint in flatBottomPoints)
                {
                    var createdFlatBottomPoint = curve.CreateCurvePointConcept();
                    createdFlatBottomPoint.Y = flatBottomPoint.Y;
                    createdFlatBottomPoint.X = flatBottomPoint.X;
                    createdFlatBottomPoint.Z = flatBottomPoint.Z;

                    // A first point on the centre line leaves along +Y; a last point on the centre
                    // line arrives along -Y, closing the flat bottom on the centre line.
                    if (flatBottomPoint == flatBottomPoints.First() && Math.Abs(flatBottomPoint.Y.ValueInMeter) < Tolerance.Snap1D)
                    {
                        createdFlatBottomPoint.AngleOutCode = EnumAngleCode.VectorGiven;
                        createdFlatBottomPoint.DirectionOut = new Vector3DS(0, 1, 0);
                    }

                    if (flatBottomPoint == flatBottomPoints.Last() && Math.Abs(flatBottomPoint.Y.ValueInMeter) < Tolerance.Snap1D)
                    {
                        createdFlatBottomPoint.AngleInCode = EnumAngleCode.VectorGiven;
                        createdFlatBottomPoint.DirectionIn = new Vector3DS(0, -1, 0);
                    }
                }

                // Points at the widest Y of the flat bottom get Knuckle or Free codes so the curve
                // runs straight along that breadth.
                var maxYValue = curve.CurvePlanePoints.Max(cp => cp.Y.ValueInMeter);
                FindStraightRegionsAndBuildGeometry(curve, EnumCoordinate.Y, maxYValue);
                // Trimming happens after the curve copied the coordinates, so the FB curve keeps
                // the original points.
                TrimCrossSectionCurvesFlatBottomStart(flatBottomPoints);
            }

            return curve;
        }

        /// <summary>
        /// Splits the sections' last flat-bottom points into runs: a section without flat bottom
        /// ends the current run, and a centre line point added to a non-empty run closes it. E.g. Y
        /// values 0, 3, 5, 0, none, 2, 4 give runs (0, 3, 5, 0) and (2, 4); the best run is then
        /// cut at the centre line ends.
        /// </summary>
        private static List<CurvePointConcept> GetPointsOnFlatBottom(List<CurveConcept> xCurveConcepts)
        {
            var flatBottomSequences = new List<List<CurvePointConcept>> { new List<CurvePointConcept>() };
            foreach (var xCurve in xCurveConcepts)
            {
                var curvePoint = FindLastPointAtFlatBottom(xCurve);

                if (curvePoint != null)
                {
                    var listToUpdate = flatBottomSequences.Last();
                    // The closing centre line point is kept as the run's last point before a new
                    // run starts.
                    if (listToUpdate.Any() && Math.Abs(curvePoint.Y.ValueInMeter) < Tolerance.Snap1D)
                    {
                        listToUpdate.Add(curvePoint);
                        flatBottomSequences.Add(new List<CurvePointConcept>());
                    }
                    else
                    {
                        listToUpdate.Add(curvePoint);
                    }
                }
                else if (flatBottomSequences.Last().Any())
                {
                    // Only a non-empty run is closed, so repeated sections without flat bottom add
                    // no empty runs.
                    flatBottomSequences.Add(new List<CurvePointConcept>());
                }
            }

            var bestFlatBottomSequence = GetBestFlatBottomSequence(flatBottomSequences);
            if (bestFlatBottomSequence != null)
            {
                // Removes extra centre line points at both ends while keeping one next to the
                // first and last point off the centre line.
                RemoveUnwantedPointsInCentreLine(bestFlatBottomSequence);
                return bestFlatBottomSequence;
            }

            return new List<CurvePointConcept>();
        }

        /// <summary>
        /// Picks the run reaching the largest Y; runs equal in Y within tolerance are compared by X
        /// span, and a longer span wins. A single run is returned directly, even when empty.
        /// </summary>
        private static List<CurvePointConcept> GetBestFlatBottomSequence(List<List<CurvePointConcept>> flatBottomSequences)
        {
            if (flatBottomSequences == null || flatBottomSequences.Count == 0)
            {
                return null;
            }

            if (flatBottomSequences.Count == 1)
            {
                return flatBottomSequences[0];
            }

            //choose the one with the maximum value of Y, if this value is the same choose the one with the longest distance between points (start-end)
            double maxY = Double.MinValue;
            double longestDistanceBetweenPoints = Double.MinValue;

            List<CurvePointConcept> bestFlatBottomSequence = null;

            foreach (var fbs in flatBottomSequences)
            {
                if (fbs.Any())
                {
                    var maxYOfFbs = fbs.Max(s => s.Y.ValueInMeter);
                    // E.g. runs reaching Y 5 over X 10..40 and Y 5 over X 50..90: the second spans
                    // 40 against 30 and replaces the first.
                    if (Math.Abs(maxYOfFbs - maxY) < Tolerance.Snap1D)
                    {
                        var distanceOfFbs = fbs.Last().X.ValueInMeter - fbs.First().X.ValueInMeter;

                        if (distanceOfFbs > longestDistanceBetweenPoints + Tolerance.Snap1D)
                        {
                            maxY = maxYOfFbs;
                            longestDistanceBetweenPoints = distanceOfFbs;
                            bestFlatBottomSequence = fbs;
                        }
                    }
                    else if (maxYOfFbs > maxY)
                    {
                        maxY = maxYOfFbs;
                        longestDistanceBetweenPoints = fbs.Last().X.ValueInMeter - fbs.First().X.ValueInMeter;
                        bestFlatBottomSequence = fbs;
                    }
                }
            }

            return bestFlatBottomSequence;
        }

        /// <summary>
        /// trims crosssection-curves lines at starting points along the flat bottom
        /// </summary>
        /// <param name="flatBottomPoints"></param>
        private static void TrimCrossSectionCurvesFlatBottomStart(List<CurvePointConcept> flatBottomPoints)
        {
            // The caller guarantees at least two points; with exactly two nothing is left to trim.
            var xCurvePoints = flatBottomPoints.ToList();
            xCurvePoints.RemoveAt(0);
            xCurvePoints.RemoveAt(xCurvePoints.Count - 1);

            var updatedCurvePart = new List<CurveConcept>();

            using (new InitializationScope())
            {
                foreach (var detectedPoint in xCurvePoints)
                {
                    var partConceptParent = detectedPoint.GetParent() as CurveConcept;

                    if (partConceptParent != null)
                    {
                        var firstPointOfXCurve = partConceptParent.CurvePlanePoints.First();
                        if (Math.Abs(firstPointOfXCurve.Z.ValueInMeter) < Tolerance.Snap1D)
                        {
                            // Squared length above 2 * 2, i.e. a distance over 2 between the
                            // flat-bottom point and the section start.
                            if (((detectedPoint.Point.Point3D) - (firstPointOfXCurve.Point.Point3D)).LengthSquared > 2 * 2)
                            {
                                var curvePointIndex = partConceptParent.CurvePlanePoints.IndexOf(detectedPoint);
                                var removedPoint = false;
                                for (int j = curvePointIndex - 1; j >= 0; j--)
                                {
                                    removedPoint = true;
                                    partConceptParent.CurvePlanePoints.RemoveAt(j);
                                }

                                //Then this method trimmed the curve. 
                                if (removedPoint)
                                {
                                    // The new first point leaves along +Y, following the flat
                                    // bottom.
                                    if (detectedPoint.AngleOutCode == EnumAngleCode.Slave)
                                    {
                                        detectedPoint.AngleOutCode = EnumAngleCode.VectorGiven;
                                        detectedPoint.DirectionOut = new Vector3D(0, 1, 0);
                                    }
                                    updatedCurvePart.Add(partConceptParent);
                                }
                            }
                        }
                    }
                }
            }

            updatedCurvePart.ForEach(c => c.BuildGeometry());
        }

        /// <summary>
        /// midten-punkt krysser, og trenger ikke være med på flat bunn senere. Hvis ikke vil dette føre til feil i surface-genreringen
        /// </summary>
        /// <param name="flatBottomPoints"></param>
        private static void RemoveUnwantedPointsInCentreLine(List<CurvePointConcept> flatBottomPoints)
        {
            int indexWithFlatBottomValueLargeEnough = -1;
            int indexOfLastPointWithFlatBottomValueLargeEnough = flatBottomPoints.Count;

            for (int i = 0; i < flatBottomPoints.Count; i++)
            {
                if (flatBottomPoints[i].Y.ValueInMeter > Tolerance.Snap1D)
                {
                    if (i <= 0)
                    {
                        break;
                    }
                    indexWithFlatBottomValueLargeEnough = i - 1;
                    break;
                }
            }

            for (int i = flatBottomPoints.Count - 1; i >= 0; i--)
            {
                if (flatBottomPoints[i].Y.ValueInMeter > Tolerance.Snap1D)
                {
                    if (i >= (flatBottomPoints.Count - 1))
                    {
                        break;
                    }
                    indexOfLastPointWithFlatBottomValueLargeEnough = i + 1;
                    break;
                }
            }


            for (int i = flatBottomPoints.Count - 1; i > indexOfLastPointWithFlatBottomValueLargeEnough; i--)
            {
                flatBottomPoints.RemoveAt(i);
            }

            for (int i = indexWithFlatBottomValueLargeEnough - 1; i >= 0; i--)
            {
                flatBottomPoints.RemoveAt(i);
            }
        }
        #endregion

        #region Create curves for flat side (centre parallel body)
        /// <summary>
        /// Makes the FS curve in the plane Y = flat side value from copies of the flat-side points.
        /// Its lowest Z becomes the top of bilge, used for the Z-curve spacing, and points at that
        /// Z get Knuckle or Free codes. Fewer than two points or no flat side value gives null.
        /// </summary>
        private CurveConcept CreateFlatSideCurve(List<CurveConcept> xCurveConcepts, out List<CurvePointConcept> flatSidePoints)
        {
            flatSidePoints = GetFlatSidePoints(xCurveConcepts);
            // _flatSideValue is set inside GetFlatSidePoints, so this check must follow that call.
            if (flatSidePoints.Count < 2 || _flatSideValue == null)
            {
                return null;
            }

            var curve = _input.Part.CreateCurveConcept(@"FS");
            using (new InitializationScope())
            {
                curve.ProjectionPlane = EnumProjection.Y;
                curve.CurvePlane = EnumProjection.XZ;
                curve.DoSortCurvePoints = false;
                curve.CreateProjectionPointConcept().Y.ValueInMeter = _flatSideValue.Value;

                foreach (var flatSidePoint in flatSidePoints)
                {
                    var createdFlatSidePoint = curve.CreateCurvePointConcept();
                    createdFlatSidePoint.X = flatSidePoint.X;
                    createdFlatSidePoint.Y = flatSidePoint.Y;
                    createdFlatSidePoint.Z = flatSidePoint.Z;
                }


                // E.g. flat-side points at Z 3.0, 2.5 and 2.8 give a top of bilge of 2.5.
                _zTopOfBilge = curve.CurvePlanePoints.Min(cp => cp.Z.ValueInMeter);

                FindStraightRegionsAndBuildGeometry(curve, EnumCoordinate.Z, _zTopOfBilge.Value);
            }

            return curve;
        }

        /// <summary>
        /// Trim ends of crossection curves, from flat side and next curve start. Go from start in each crosssection curve and find flatsides and store in dictionary. 
        /// </summary>
        private void TrimCrossSectionCurveFlatSideEnds(List<CurvePointConcept> flatSidePoints)
        {
            var xCurvePoints = flatSidePoints.ToList();
            xCurvePoints.RemoveAt(0);
            xCurvePoints.RemoveAt(xCurvePoints.Count - 1);

            // The dictionary is replaced on each call, so only the latest trimming counts.
            _crossSectionCurvesTrimmedAtFlatSide = new Dictionary<CurveConcept, double>();

            var updatedCurvePart = new List<CurveConcept>();

            using (new InitializationScope())
            {
                foreach (var detectedPoint in xCurvePoints)
                {
                    var partConceptParent = detectedPoint.GetParent() as CurveConcept;
                    if (partConceptParent != null)
                    {
                        var lastPointOfXCurve = partConceptParent.CurvePlanePoints.Last();
                        if (Math.Abs(detectedPoint.Y.ValueInMeter - lastPointOfXCurve.Y.ValueInMeter) < Tolerance.Snap1D)
                        {
                            // Squared length above 1 * 1, i.e. a distance over 1 between the
                            // flat-side start and the section's top.
                            if (((detectedPoint.Point.Point3D) - (lastPointOfXCurve.Point.Point3D)).LengthSquared > 1 * 1)
                            {
                                var removedPoint = false;
                                // Removes from the end back to the flat-side point; the first
                                // point (index 0) is never removed.
                                for (int j = partConceptParent.CurvePlanePoints.Count - 1; j > 0; j--)
                                {
                                    if (partConceptParent.CurvePlanePoints[j] == detectedPoint)
                                    {
                                        break;
                                    }
                                    removedPoint = true;
                                    partConceptParent.CurvePlanePoints.RemoveAt(j);
                                }

                                //Then this method trimmed the curve. 
                                if (removedPoint)
                                {
                                    if (detectedPoint.AngleInCode == EnumAngleCode.Slave)
                                    {
                                        detectedPoint.AngleInCode = EnumAngleCode.VectorGiven;
                                        detectedPoint.DirectionIn = new Vector3D(0, 0, 1);
                                    }

                                    updatedCurvePart.Add(partConceptParent);
                                    // Stores the former top Z; AreCurvesTrimmedAtFlatSide compares
                                    // it with the cut height.
                                    _crossSectionCurvesTrimmedAtFlatSide.Add(partConceptParent, lastPointOfXCurve.Z.ValueInMeter);
                                }
                            }
                        }
                    }
                }
            }

            updatedCurvePart.ForEach(c => c.BuildGeometry());
        }

        /// <summary>
        /// Takes each section's flat-side start point, uses the largest Y among them as the flat
        /// side value when above zero, and returns the first unbroken run of points at that Y
        /// (within Tolerance.Snap). E.g. Y values 7, 8, 8, 8, 7, 8 give the three points with Y 8
        /// in positions two to four.
        /// </summary>
        private List<CurvePointConcept> GetFlatSidePoints(List<CurveConcept> xCurveConcepts)
        {
            var flatSideCurvePoints = new List<CurvePointConcept>();
            // Starting at -1000 means any found Y replaces it; only a result above zero sets the
            // field.
            double flatSideValue = -1000;
            foreach (var xCurve in xCurveConcepts)
            {
                var curvePoint = FindFirstPointAtFlatSide(xCurve);
                if (curvePoint != null)
                {
                    if (curvePoint.Y.ValueInMeter > flatSideValue)
                    {
                        flatSideValue = curvePoint.Y.ValueInMeter;
                    }

                    flatSideCurvePoints.Add(curvePoint);
                }
            }

            if (flatSideValue > 0)
            {
                _flatSideValue = flatSideValue;
            }

            // When no flat side was found here, an earlier value in the field still counts.
            if (_flatSideValue == null)
            {
                return new List<CurvePointConcept>();
            }


            List<CurvePointConcept> validCurvePoints = new List<CurvePointConcept>();
            var validPointFound = false;
            // The run ends at the first point off the value after a match, and points after it are
            // ignored.
            foreach (var candidatePoint in flatSideCurvePoints)
            {
                if (Math.Abs(candidatePoint.Y.ValueInMeter - _flatSideValue.Value) < Tolerance.Snap)
                {
                    if (validPointFound == false)
                    {
                        validPointFound = true;
                        validCurvePoints.Add(candidatePoint);
                    }
                    else
                    {
                        validCurvePoints.Add(candidatePoint);
                    }
                }
                else
                {
                    if (validPointFound == true)
                    {
                        return validCurvePoints;
                    }
                }
            }

            return validCurvePoints;
        }
        #endregion

        /// <summary>
        /// Makes the TOP curve through the last point of each section, in section order, with the
        /// transom intersection before them and the forward intersection after them when set. With
        /// a transom point, the first section's top point becomes a knuckle. Straight regions at
        /// the flat side Y are set when a flat side exists.
        /// </summary>
        private CurveConcept CreateTopCurve(List<CurveConcept> xCurveConcepts)
        {
            if (xCurveConcepts.Count < 2)
            {
                return null;
            }

            var curve = _input.Part.CreateCurveConcept(@"TOP");
            using (new InitializationScope())
            {
                curve.ProjectionPlane = EnumProjection.XYZ;
                curve.CurvePlane = EnumProjection.XYZ;
                curve.DoSortCurvePoints = false;

                bool knuckleInMidship = false;

                if (_centreLineTransomIntersection != null)
                {
                    knuckleInMidship = true;
                    var transomKnuckle = curve.CreateCurvePointConcept();
                    transomKnuckle.X = new LengthParameter(_centreLineTransomIntersection.X);
                    transomKnuckle.Y = new LengthParameter(_centreLineTransomIntersection.Y);
                    transomKnuckle.Z = new LengthParameter(_centreLineTransomIntersection.Z);
                }

                for (int i = 0; i < xCurveConcepts.Count; i++)
                {
                    var xCurve = xCurveConcepts[i];
                    var createdCurvePoint = curve.CreateCurvePointConcept();
                    // Coordinates are copied, so the curve does not follow later changes of the
                    // sections.
                    createdCurvePoint.X = xCurve.CurvePlanePoints.Last().X;
                    createdCurvePoint.Y = xCurve.CurvePlanePoints.Last().Y;
                    createdCurvePoint.Z = xCurve.CurvePlanePoints.Last().Z;

                    if (i == 0 && knuckleInMidship)
                    {
                        createdCurvePoint.AngleInCode = EnumAngleCode.Knuckle;
                        createdCurvePoint.AngleOutCode = EnumAngleCode.Knuckle;
                    }
                }

                if (_centreLineTopCurveIntersection_Fwd != null)
                {
                    var fwdKnuckle = curve.CreateCurvePointConcept();
                    fwdKnuckle.X = new LengthParameter(_centreLineTopCurveIntersection_Fwd.X);
                    fwdKnuckle.Y = new LengthParameter(_centreLineTopCurveIntersection_Fwd.Y);
                    fwdKnuckle.Z = new LengthParameter(_centreLineTopCurveIntersection_Fwd.Z);
                }

                if (_flatSideValue.HasValue)
                {
                    FindStraightRegionsAndBuildGeometry(curve, EnumCoordinate.Y, _flatSideValue.Value);
                }
                else
                {
                    curve.BuildGeometry();
                }
            }

            return curve;
        }
        #endregion

        /// <summary>
        /// Create list of points at the crosscurves
        /// </summary>
        private List<Curve> CreateCrossSectionCurves()
        {
            // Each input curve with Coordinate X is turned into a Curve, keeping input order.
            return _input.Curves.Where(c => c.Coordinate == EnumCoordinate.X).Select(c => c.CreateCurve()).ToList();
        }

        #region Find Points along curves
        /// <summary>
        /// Returns the last point of the run starting at the first point that lies at Z zero
        /// (within 0.01 mm), or null when the first point is above it. E.g. Z values 0, 0, 500
        /// return the second point; a curve entirely at Z zero returns the first point.
        /// </summary>
        private static CurvePointConcept FindLastPointAtFlatBottom(CurveConcept curve)
        {
            if (curve == null || curve.CurvePlanePoints.Count <= 0)
            {
                return null;
            }

            var curvePointReferences = curve.CurvePlanePoints;
            if (Math.Abs(curvePointReferences[0].Z.ValueInMillimeter) < 0.01)
            {
                for (int i = 1; i < curvePointReferences.Count; i++)
                {
                    if (Math.Abs(curvePointReferences[i].Z.ValueInMillimeter) > 0.01)
                    {
                        return curvePointReferences[i - 1];
                    }
                }

                return curvePointReferences[0];
            }

            return null;
        }

        /// <summary>
        /// Returns the first point of the run ending at the last point that shares the last point's
        /// Y (within 0.01 mm). E.g. Y values 0, 3, 5, 5, 5 return the third point. Returns null
        /// when only the last point has that Y or when all points share it.
        /// </summary>
        private static CurvePointConcept FindFirstPointAtFlatSide(CurveConcept curve)
        {
            if (curve == null || curve.CurvePlanePoints.Count <= 0)
            {
                return null;
            }

            var curvePointReferences = curve.CurvePlanePoints;
            var valueToSearch = curvePointReferences.Last().Y.ValueInMillimeter;

            for (int i = curvePointReferences.Count - 2; i >= 0; i--)
            {
                if (Math.Abs(curvePointReferences[i].Y.ValueInMillimeter - valueToSearch) > 0.01)
                {
                    if (i == (curvePointReferences.Count - 2))
                    {
                        return null;
                    }

                    return curvePointReferences[i + 1];
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as the concept version on a plain Curve, with Tolerance.Snap as the Y
        /// tolerance.
        /// </summary>
        public static CurvePoint FindFirstPointAtFlatSide(Curve curve)
        {
            if (curve == null || curve.CurvePoints.Count <= 0)
            {
                return null;
            }

            var curvePointReferences = curve.CurvePoints;
            var valueToSearch = curvePointReferences.Last().Y;

            for (int i = curvePointReferences.Count - 2; i >= 0; i--)
            {
                if (Math.Abs(curvePointReferences[i].Y - valueToSearch) > Tolerance.Snap)
                {
                    if (i == (curvePointReferences.Count - 2))
                    {
                        return null;
                    }

                    return curvePointReferences[i + 1];
                }
            }

            return null;
        }

        /// <summary>
        /// Builds each curve in parallel, adjusts angle codes at points whose coordinate equals
        /// value, and builds a curve again only when a code changed.
        /// </summary>
        private static void FindStraightRegionsAndBuildGeometry(IEnumerable<CurveConcept> curves, EnumCoordinate coordinate, double value)
        {
            using (new InitializationScope())
            {
                Parallel.ForEach(curves, cur =>
                {
                    cur.BuildGeometry();
                    if (TryFindStraightRegions(cur, coordinate, value))
                    {
                        cur.BuildGeometry();
                    }
                });
            }
        }

        /// <summary>
        /// Single-curve form: built once so the point coordinates come from a built curve, then
        /// rebuilt only if an angle code changed.
        /// </summary>
        private static void FindStraightRegionsAndBuildGeometry(CurveConcept curve, EnumCoordinate coordinate, double value)
        {
            using (new InitializationScope())
            {
                curve.BuildGeometry();
                if (TryFindStraightRegions(curve, coordinate, value))
                {
                    curve.BuildGeometry();
                }
            }
        }


        /// <summary>
        /// Try to find regions on the cruve where it is expected to be straight. 
        /// </summary>
        /// <returns>True if any points has been affected</returns>
        private static bool TryFindStraightRegions(CurveConcept curve, EnumCoordinate coordinate, double value)
        {
            var affected = false;

            var curvePoints = curve.CurvePlanePoints;
            for (int i = 0; i < curvePoints.Count; i++)
            {
                var point = curvePoints[i];
                if (Math.Abs(point.Point.GetCoordinate(coordinate) - (value)) < Tolerance.Snap)
                {
                    if (i > 0)
                    {
                        // The neighbour is compared with zero, not with value; so on a curve at Z
                        // zero the link between two zero points becomes a knuckle.
                        if (Math.Abs(curvePoints[i - 1].Point.GetCoordinate(coordinate)) < Tolerance.Snap && point.AngleInCode == EnumAngleCode.Slave)
                        {
                            affected = true;
                            point.AngleInCode = EnumAngleCode.Knuckle;
                        }
                        else if (point.AngleInCode == EnumAngleCode.Slave)
                        {
                            point.AngleInCode = EnumAngleCode.Free;
                            point.AngleIn = new LengthParameter();
                            affected = true;
                        }
                    }


                    if (i < curvePoints.Count - 1)
                    {
                        if (Math.Abs(curvePoints[i + 1].Point.GetCoordinate(coordinate)) < Tolerance.Snap && point.AngleOutCode == EnumAngleCode.Slave)
                        {
                            point.AngleOutCode = EnumAngleCode.Knuckle;
                            affected = true;
                        }
                        else if (point.AngleOutCode == EnumAngleCode.Slave)
                        {
                            point.AngleOutCode = EnumAngleCode.Free;
                            point.AngleOut = new LengthParameter();
                            affected = true;
                        }
                    }

                }
            }

            return affected;
        }
        #endregion

        /// <summary>
        /// One hit of a cut: the curve it lies on (null for synthetic points), its position when
        /// known, an optional curve point concept, its X for sorting, and whether the curve had
        /// several hits.
        /// </summary>
        private class CurveIntersectionAtX
        {
            internal CurveConcept CurveReference { get; }
            internal Point3D? IntersectionPoint { get; }
            internal CurvePointConcept CurvePointConceptReference { get; }
            internal double X { get; }
            internal bool SeveralIntersectionsExist { get; }

            /// <param name="intersectionPoint">X-, Y- or Z-value and possible intersection point on the investigated curve</param>
            internal CurveIntersectionAtX(Point3D intersectionPoint, CurveConcept curveRef, bool severalIntersectionsExist = false, CurvePointConcept conceptReference = null)
            {
                // X is taken from the point, so entries from this constructor always carry
                // coordinates.
                this.IntersectionPoint = intersectionPoint;
                X = intersectionPoint.X;
                this.CurveReference = curveRef;
                this.SeveralIntersectionsExist = severalIntersectionsExist;
                CurvePointConceptReference = conceptReference;                
            }

            /// <summary>
            /// Entries made here have only an X and no position, so direction and distance queries
            /// treat them as unknown.
            /// </summary>
            internal CurveIntersectionAtX(double x, CurveConcept curveRef, bool severalIntersectionsExist = false)
            {
                X = x;
                this.CurveReference = curveRef;
                this.SeveralIntersectionsExist = severalIntersectionsExist;
            }

            /// <summary>
            /// Direction of the referenced curve at the hit; false when there is no position or no
            /// curve.
            /// </summary>
            internal bool TryGetDirectionAtPoint(out Vector3D direction)
            {
                if (IntersectionPoint.HasValue && CurveReference != null)
                {
                    direction = CurveReference.Curve.GetDirectionVector(IntersectionPoint.Value);
                    return true;
                }

                direction = default;
                return false;
            }

            /// <summary>
            /// Missing coordinates give double.MaxValue, so such entries never win a nearest-group
            /// search.
            /// </summary>
            internal double GetYDistance(PointOnCurve point)
            {
                if (IntersectionPoint.HasValue)
                    return Math.Abs(IntersectionPoint.Value.Y - point.Y);
                return double.MaxValue;
            }

            internal double GetZDistance(PointOnCurve point)
            {
                if (IntersectionPoint.HasValue)
                    return Math.Abs(IntersectionPoint.Value.Z - point.Z);
                return double.MaxValue;
            }

            /// <summary>
            /// Squared distance in the Y-Z plane only: e.g. (4, 2) against (7, 6) gives 9 + 16 =
            /// 25, whatever the X values.
            /// </summary>
            internal double GetYZDistanceSquared(PointOnCurve point)
            {
                if (IntersectionPoint.HasValue)
                {
                    var fromPoint = IntersectionPoint.Value;
                    return new Point3D(point.X, fromPoint.Y, fromPoint.Z).DistanceToSquared(point.Point3D);
                }
                else
                    return double.MaxValue;
            }
        }

        /// <summary>
        /// A point found on a section, with the curve point concept it came from when it is an
        /// existing curve point (knuckles) and null when it lies inside a segment (Z extrema).
        /// </summary>
        private class PointOnCurve
        {
            internal Point3D Point3D { get; }
            internal CurvePointConcept ConceptRef { get; }
            internal double X => Point3D.X;
            internal double Y => Point3D.Y;
            internal double Z => Point3D.Z;

            internal PointOnCurve(Point3D point, CurvePointConcept conceptRef)
            {
                Point3D = point;
                ConceptRef = conceptRef;
            }
        }
    }
}
