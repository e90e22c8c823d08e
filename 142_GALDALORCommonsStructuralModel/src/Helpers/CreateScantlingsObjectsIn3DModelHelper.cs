/*
 * Builds the paths of stiffener-like scantlings objects on a panel and splits the panel topology
 * along them, by two routes. In the sampling route, GetTracelinePoints_ModelCurves or
 * GetTracelinePoints_TwoPoints sample, on a row of reference curves across the panel, one point
 * and panel normal per object. SetPaths then passes those samples to CreateCurves, which cuts the
 * panel with a plane per interval, trims and joins the pieces, and writes them into each object's
 * curve path. In the position route, SplitPanel_PathDefinedByPositions_WithoutStartAndEndCurve and
 * GetScantlingsSplitDataWithCurves turn position-defined paths into split data and split or extend
 * the topology. Throughout, entry i of every sample list belongs to object i, so the sample lists
 * and the object list must share one order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Creates objects in 3D model based on path height and CRS set to distance along panel curve points
    /// </summary>
    public static class CreateScantlingsObjectsIn3DModelHelper
    {

        /// <summary>
        /// Samples taken on one reference curve, with one entry per scantlings object. Each entry
        /// holds the point where that object's path crosses the curve (null when it misses) and the
        /// panel normal there. CreateCurves reads entry i for object i, so every instance in a list
        /// must have the same number of entries, in the same object order.
        /// </summary>
        public class StiffenerLimitObjectIntersection
        {
            /// <summary>
            /// The list is get-only, so it is filled through Add or through a collection
            /// initializer, as GetTracelinePoints_TwoPoints does.
            /// </summary>
            internal List<Tuple<Point3D?, Vector3D>> StiffenerPointsAndNormals { get; }  = new List<Tuple<Point3D?, Vector3D>>();
        }

        /// <summary>
        /// Measures, on each validation curve, how far the gaps between consecutive stiffener
        /// crossings stray from the expected spacing, and reports the largest deviation in
        /// millimetres. Stiffeners are taken in the order given, and the first one sets the
        /// baseline crossing. Work stops at the first validation curve where any stiffener has no
        /// crossing.
        /// </summary>
        internal static void ValidateSpacing(IEnumerable<IScantlingsObjectWithPathDefinition> stiffeners, List<Curve> validationCurves, double? givenSpacingInMeter,
        out double largestSpacingDifferenceInMillimeter, CreateGeneralPlateSeamHelper.OffsetOptions offsetOption, EnumCoordinate coordinateDirection)
        {
            // Starts at zero so that null input reports no deviation. The helpers below only ever
            // raise this value to a new maximum.
            largestSpacingDifferenceInMillimeter = 0;
            if (stiffeners == null || validationCurves == null)
                return;

            List<IScantlingsObjectWithPathDefinition> stiffenerList = stiffeners.ToList();
            // An empty stiffener list returns zero deviation before stiffenerCurves[0] is read
            // below.
            if (stiffenerList.Count <= 0)
            {
                largestSpacingDifferenceInMillimeter = 0;
                return;
            }

            // Curves are taken in stiffener order, so index 0 is the first stiffener and the
            // baseline for every validation curve.
            List<Curve> stiffenerCurves = stiffenerList.Select(s => s.GetCurve()).ToList();
            foreach (Curve validationCurve in validationCurves)
            {
                // When the first stiffener does not reach this validation curve, 100000 is
                // reported and the remaining validation curves are not checked.
                if (!TryGetIntersectionPoint(validationCurve, stiffenerCurves[0], out Point3D firstPoint))
                {
                    largestSpacingDifferenceInMillimeter = 100000;
                    return;
                }

                // AlongCoordinate measures gaps as differences of a single global coordinate. The
                // other option measures arc length along the validation curve.
                if (offsetOption == CreateGeneralPlateSeamHelper.OffsetOptions.AlongCoordinate)
                {
                    // The helper returns false only after it has set the 100000 deviation for a
                    // missed crossing. In that case validation ends; otherwise the next validation
                    // curve is checked.
                    if (ValidateSpacingOnCurveAlongCoordinate(givenSpacingInMeter, ref largestSpacingDifferenceInMillimeter, validationCurve, firstPoint, stiffenerCurves, coordinateDirection))
                        continue;
                    return;
                }
                else
                {
                    if (!ValidateSpacingOnCurveAlongPanel(givenSpacingInMeter, ref largestSpacingDifferenceInMillimeter, validationCurve, firstPoint, stiffenerCurves)) 
                        return;
                }
            }
        }

        /// <summary>
        /// Checks one validation curve using arc lengths measured from the curve's start. Example
        /// with a given spacing of 0.6 m: a first crossing at 0.62 gives |0.62 - 0.6| * 1000 = 20
        /// mm, and a next crossing at 1.25 gives |1.25 - 0.62 - 0.6| * 1000 = 30 mm, so the running
        /// maximum becomes 30. Returns false only when a stiffener misses the curve.
        /// </summary>
        private static bool ValidateSpacingOnCurveAlongPanel(double? givenSpacingInMeter, ref double largestSpacingDifferenceInMillimeter, Curve curve, Point3D firstPoint, List<Curve> stiffenerCurves)
        {
            // The arc length from the curve's start to the first stiffener is the first gap. When
            // no spacing is given, it also serves as the reference spacing.
            double validatingCurveLength = curve.GetArcLengthAtPoint(firstPoint);
            // Without a given spacing, the first gap is the reference. The first gap therefore
            // contributes nothing, and every later gap is compared against it.
            double spacing = givenSpacingInMeter.HasValue ? Math.Abs(givenSpacingInMeter.Value) : validatingCurveLength;

            // Only a given spacing checks the distance from the curve's start to the first
            // stiffener.
            if (givenSpacingInMeter.HasValue)
            {
                double absoluteLengthDifferenceInMillimeter = Math.Abs(validatingCurveLength - spacing) * 1000;
                if (absoluteLengthDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteLengthDifferenceInMillimeter;
            }

            double lastLength = validatingCurveLength;
            // Starts at 1 because stiffener 0 already supplied firstPoint.
            for (int i = 1; i < stiffenerCurves.Count; i++)
            {
                Curve validatedCurve = stiffenerCurves[i];
                if (!TryGetIntersectionPoint(curve, validatedCurve, out Point3D currentPoint))
                {
                    largestSpacingDifferenceInMillimeter = 100000;
                    return false;
                }

                double currentLength = curve.GetArcLengthAtPoint(currentPoint);
                // The gap is not made absolute before the spacing is subtracted. A crossing that
                // lies before the previous one along the curve therefore adds its backward
                // distance to the deviation.
                double absoluteLengthDifferenceInMillimeter = Math.Abs(currentLength - lastLength - spacing) * 1000;
                lastLength = currentLength;
                if (absoluteLengthDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteLengthDifferenceInMillimeter;
            }

            // Without a given spacing, the length left after the last stiffener must also equal
            // the reference spacing. Example: a curve of length 3.0 with crossings at 0.75, 1.5
            // and 2.25 gives |3.0 - 2.25 - 0.75| = 0, so the stiffeners are even including both
            // end gaps.
            if (!givenSpacingInMeter.HasValue)
            {
                double absoluteLengthDifferenceInMillimeter = Math.Abs(curve.GetArcLength() - lastLength - spacing) * 1000;
                if (absoluteLengthDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteLengthDifferenceInMillimeter;
            }

            return true;
        }

        /// <summary>
        /// Same check as the arc-length variant, but each point is reduced to one coordinate along
        /// coordinateDirection. Example with a spacing of 0.7 m: values 1.0 and 1.7 give 0 mm, and
        /// a next value of 2.45 gives |2.45 - 1.7 - 0.7| * 1000 = 50 mm.
        /// </summary>
        private static bool ValidateSpacingOnCurveAlongCoordinate(double? givenSpacingInMeter, ref double largestSpacingDifferenceInMillimeter, Curve curve, 
            Point3D firstPoint, List<Curve> stiffenerCurves, EnumCoordinate coordinateDirection)
        {
            // The first gap is measured from the validation curve's first point, so the curve's
            // point order decides where the measurement starts.
            double startValue = curve.CurvePoints[0].GetCoordinate(coordinateDirection);
            // The absolute coordinate of the first crossing is the baseline for the gap loop,
            // which also works on absolute coordinates.
            double firstCurveFirstValue = Math.Abs(firstPoint.GetCoordinate(coordinateDirection));
            double curveLengthInCoordinates = Math.Abs(firstPoint.GetCoordinate(coordinateDirection) - startValue);
            double spacing = givenSpacingInMeter.HasValue ? Math.Abs(givenSpacingInMeter.Value) : curveLengthInCoordinates;

            if (givenSpacingInMeter.HasValue)
            {
                double absoluteDifferenceInMillimeter = Math.Abs(curveLengthInCoordinates - spacing) * 1000;
                if (absoluteDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteDifferenceInMillimeter;
            }

            double lastValue = firstCurveFirstValue;
            for (int i = 1; i < stiffenerCurves.Count; i++)
            {
                Curve validatedCurve = stiffenerCurves[i];
                if (!TryGetIntersectionPoint(curve, validatedCurve, out Point3D currentPoint))
                {
                    largestSpacingDifferenceInMillimeter = 100000;
                    return false;
                }

                // Each gap is the difference of absolute coordinates between this crossing and the
                // previous one, minus the spacing.
                double currentValue = Math.Abs(currentPoint.GetCoordinate(coordinateDirection));
                double absoluteValueDifferenceInMillimeter = Math.Abs(currentValue - lastValue - spacing) * 1000;
                lastValue = currentValue;
                if (absoluteValueDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteValueDifferenceInMillimeter;
            }

            if (!givenSpacingInMeter.HasValue)
            {
                // Without a given spacing, the axis distance from the last crossing to the
                // validation curve's last point is checked against the reference spacing.
                double absoluteLengthDifferenceInMillimeter = Math.Abs(Math.Abs(curve.CurvePoints.Last().GetCoordinate(coordinateDirection) - lastValue) - spacing) * 1000;
                if (absoluteLengthDifferenceInMillimeter > largestSpacingDifferenceInMillimeter)
                    largestSpacingDifferenceInMillimeter = absoluteLengthDifferenceInMillimeter;
            }

            return true;
        }

        /// <summary>
        /// Finds where a stiffener curve meets a validation curve. A true intersection is
        /// preferred. Failing that, the first edge point reported by FindNearestPointsCurveCurve is
        /// used. Returns false only when neither exists.
        /// </summary>
        private static bool TryGetIntersectionPoint(Curve validationCurve, Curve stiffenerCurve, out Point3D intersectionPoint)
        {
            List<CurvePoint> intersectionPoints = stiffenerCurve.FindNearestPointsCurveCurve(validationCurve,
                100, 4, .000001, 0.04, Tolerance.Snap, out _, out List<CurvePoint> edgePoints, out _);
            CurvePoint closePointOnCurve = intersectionPoints?.Count > 0 ? intersectionPoints[0] :
                edgePoints != null ? edgePoints.FirstOrDefault() : null;

            if (closePointOnCurve != null)
            {
                intersectionPoint = closePointOnCurve.Point3D;
                return true;
            }

            // The default point is meaningless, so callers must check the returned flag before
            // using it.
            intersectionPoint = default;
            return false;
        }

        /// <summary>
        /// Replaces each object's path with a curve path built from the sampled points, then
        /// converts the paths to UV paths when the panel has a default projection.
        /// curvesWithPoints[c].StiffenerPointsAndNormals[i] must belong to the object at index i of
        /// scantlingsObjects.
        /// </summary>
        internal static void SetPaths<T>(IEnumerable<T> scantlingsObjects, List<StiffenerLimitObjectIntersection> curvesWithPoints, 
                        ScantlingsLimitObject end1, ScantlingsLimitObject end2, CreateGeneralPlateSeamHelper.OffsetOptions offsetOption, 
                        EnumCoordinate startAtDirection)
            where T : class, IScantlingsObjectWithPathDefinition
        {
            if (scantlingsObjects == null)
                return;

            List<T> objects = scantlingsObjects.ToList();
            if (objects.Count <= 0)
                return;

            // The first object's panel is used for every object. Without a panel, nothing is
            // changed.
            Panel panel = objects[0].GetAncestor<Panel>();
            if (panel == null) return;

            // The intersection planes that CreateCurves also produces are not needed here and are
            // discarded.
            CreateCurves(panel, objects, curvesWithPoints, end1, end2, offsetOption, startAtDirection, out Dictionary<T, Curve> objectToCurveList, out _);

            foreach (T curveStiffenerRelation in objects)
            {
                // CreateCurves adds a curve for every object or throws, so this lookup finds each
                // object.
                Curve curveOnStiffener = objectToCurveList[curveStiffenerRelation];
                // A new CurvePath replaces the object's current path, and the joined curve's
                // points are added to it one by one.
                CurvePath curvePath = curveStiffenerRelation.CreatePath<CurvePath>();
                curveStiffenerRelation.Path = curvePath;
                foreach (CurvePoint curvePoint in curveOnStiffener.CurvePoints)
                {
                    curvePath.CreateNonRelationalCurvePoint(curvePoint);
                }
                // The geometry is built only after all points are in the path.
                curvePath.BuildGeometry();
            }

            // Without a default projection, the paths stay as the 3D curve paths built above.
            if (panel.TryGetDefaultProjection(out Projection2D proj))
            {
                List<IScantlingsObjectWithPathDefinition> objWithPathDef = objects.OfType<IScantlingsObjectWithPathDefinition>().ToList();
                // The snap cache tells the UV conversion which limit objects each path end should
                // attach to.
                ConvertScantlingsSnapObjectCache snapCache = CreateSnapCache(objWithPathDef, end1, end2, panel, startAtDirection);
                GeneralUVPathHelper.ConvertCurvePathsToUVPath(objWithPathDef, true, snapCache);
            }
        }

        /// <summary>
        /// For each object and each consecutive pair of reference curves, builds a split plane
        /// through the two samples and cuts the panel with it. The pieces are then trimmed at end1
        /// and end2 and joined into one curve per object. Example: 4 reference curves and 3 objects
        /// give up to 3 intervals per object, so up to 9 plane and curve pairs, all intersected in
        /// parallel.
        /// </summary>
        internal static void CreateCurves<T>(Panel panel, IEnumerable<T> scantlingsObjects, List<StiffenerLimitObjectIntersection> curvesWithPoints, 
                            ScantlingsLimitObject end1, ScantlingsLimitObject end2, CreateGeneralPlateSeamHelper.OffsetOptions offsetOption, EnumCoordinate startAtDirection,
                            out Dictionary<T, Curve> objectToCurveList, out List<PlaneObject> intersectionPlanes)
            where T : class
        {
            objectToCurveList = new Dictionary<T, Curve>();
            intersectionPlanes = new List<PlaneObject>();
            if (scantlingsObjects == null)
                return;

            List<T> objects = scantlingsObjects.ToList();
            if (objects.Count <= 0)
                return;
            
            List<PlaneCurvePair> planeCurvePairs = new List<PlaneCurvePair>();
            // Every object starts with an empty segment list, so the regrouping below always finds
            // its key. Passing the same object twice makes ToDictionary throw.
            Dictionary<T, List<Curve>> objToCurvesList = objects.ToList().ToDictionary(s => s, s => new List<Curve>());

            // Pairs from all objects go into one flat list for the parallel step, and this map
            // leads each pair back to its object.
            Dictionary<PlaneCurvePair, T> intersectionPlaneToStiffenerDict = new Dictionary<PlaneCurvePair, T>();
            for (int i = 0; i < objects.Count; i++)
            {
                T stiffener = objects[i];
                // Marks the first pair actually created for this object, even when earlier
                // intervals were skipped.
                bool isFirst = true;
                for (int c = 1; c < curvesWithPoints.Count; c++)
                {
                    Tuple<Point3D?, Vector3D> startInfo = curvesWithPoints[c-1].StiffenerPointsAndNormals[i];
                    Tuple<Point3D?, Vector3D> endInfo = curvesWithPoints[c].StiffenerPointsAndNormals[i];

                    Vector3D localNormal1 = startInfo.Item2;
                    Vector3D localNormal2 = endInfo.Item2;

                    // With both samples missing, the object does not exist in this interval, so no
                    // segment is made.
                    if (startInfo.Item1 == null && endInfo.Item1 == null)
                        continue;

                    PlaneObject splitPlane;
                    // With both samples present, the plane is defined by the two points and their
                    // panel normals.
                    if (startInfo.Item1 != null && endInfo.Item1 != null)
                        splitPlane = IntersectionUtilities.GetSplitPlane(startInfo.Item1.Value, localNormal1, endInfo.Item1.Value, localNormal2, EnumSortCriterion.Undefined);
                    else if (startInfo.Item1 == null && endInfo.Item1 != null) { //Create plane based on the end point and the point on the next curve
                        // With the start sample missing, the plane is built from the end sample
                        // and the sample on reference curve c + 1. If that sample is also missing,
                        // an exception is thrown.
                        var prevCurve = curvesWithPoints[c + 1].StiffenerPointsAndNormals[i]; //Select next curve to create plane
                        if (prevCurve.Item1 == null)
                            throw NotAbleToDefineIntersectionPlaneException();
                        splitPlane = IntersectionUtilities.GetSplitPlane(prevCurve.Item1.Value, prevCurve.Item2, endInfo.Item1.Value,localNormal2,EnumSortCriterion.Undefined);
                    }
                    else if(endInfo.Item1 == null && startInfo.Item1 != null)
                    {
                        // With the end sample missing, the plane is built from the start sample
                        // and the sample on reference curve c - 2. If that sample is missing, an
                        // exception is thrown.
                        var nextCurve = curvesWithPoints[c - 2].StiffenerPointsAndNormals[i]; //Select previous curve to create plane
                        if (nextCurve.Item1 == null)
                            throw NotAbleToDefineIntersectionPlaneException();

                        splitPlane = IntersectionUtilities.GetSplitPlane(startInfo.Item1.Value,localNormal1,nextCurve.Item1.Value,nextCurve.Item2,EnumSortCriterion.Undefined);
                    } else throw NotAbleToDefineIntersectionPlaneException();

                    // One of StartPoint and EndPoint may be null here. The parallel step below
                    // then bounds that side with a limit object instead of a point.
                    PlaneCurvePair newPair = new PlaneCurvePair { Plane = splitPlane, StartPoint = startInfo.Item1, EndPoint = endInfo.Item1, IsFirst = isFirst, Direction = startAtDirection };
                    isFirst = false;
                    planeCurvePairs.Add(newPair);
                    intersectionPlaneToStiffenerDict.Add(newPair, stiffener);
                }
                // When this object added pairs, the last pair in the flat list is its final one.
                // When it added none, the flag lands on the previous object's last pair, which is
                // already marked.
                if (planeCurvePairs.Count > 0)
                    planeCurvePairs.Last().IsLast = true;
            }

            // Each iteration writes only the Curve of its own pair. The shared list and dictionary
            // are only read while the loop runs.
            Parallel.ForEach(planeCurvePairs, new SurfaceGeometryParallelOptions(), pl =>
            {
                // Along a coordinate, every segment is bounded by its two samples, and end1 and
                // end2 are not used.
                if(offsetOption == CreateGeneralPlateSeamHelper.OffsetOptions.AlongCoordinate)
                    pl.Curve = ScantlingsLimitObject.GetIntersectionCurve(panel, pl.Plane, pl.StartPoint, pl.EndPoint, pl.Direction);
                else
                {
                    // Along the panel, the first interval runs from the end1 limit to its end
                    // sample, so the path reaches the limit. An object with a single interval is
                    // both first and last, and this branch wins, so end2 is not applied to it. A
                    // missing end sample leaves Curve null.
                    if (pl.IsFirst)
                    {
                        if (pl.EndPoint != null)
                            pl.Curve = ScantlingsLimitObject.GetIntersectionCurve(panel, pl.Plane, end1, pl.EndPoint.Value, pl.Direction);
                    }
                    else if (pl.IsLast)
                    {
                        // The last interval runs from its start sample to the end2 limit. A
                        // missing start sample leaves Curve null.
                        if (pl.StartPoint != null)
                            pl.Curve = ScantlingsLimitObject.GetIntersectionCurve(panel, pl.Plane, pl.StartPoint.Value, end2, pl.Direction);
                    }
                    else
                    {
                        pl.Curve = ScantlingsLimitObject.GetIntersectionCurve(panel, pl.Plane, pl.StartPoint, pl.EndPoint, pl.Direction);
                    }
                }
            });

            // Pairs are regrouped in list order, so each object's segments stay in reference-curve
            // order for joining.
            planeCurvePairs.ForEach(pair => objToCurvesList[intersectionPlaneToStiffenerDict[pair]].Add(pair.Curve));
            intersectionPlanes.AddRange(planeCurvePairs.Select(p => p.Plane));

            foreach (T curveStiffenerRelation in objects)
            {
                List<Curve> curvesOnStiffener = objToCurvesList[curveStiffenerRelation];
                // One failed segment aborts the whole call with an exception. No object gets a
                // partial curve.
                if (curvesOnStiffener.Any(c => c == null))
                    throw NotAbleToDefineIntersectionCurveException();
                
                // Segments that reach beyond end1 or end2 are cut back before joining. This
                // happens only when an object has at least two segments.
                PostProcessCurvesOnStiffener(curvesOnStiffener, panel, end1, end2, startAtDirection);

                // The segments are joined into one curve, and its points are then reduced to the
                // curve point reduction tolerance.
                Curve joinedCurve = curvesOnStiffener.Join();
                joinedCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);
                objectToCurveList.Add(curveStiffenerRelation, joinedCurve);
            }
        }

        /// <summary>
        /// Builds end limits from the first object's samples on the first and last reference
        /// curves.
        /// </summary>
        internal static void GetTrimPlanesFromPoints<T>(List<StiffenerLimitObjectIntersection> intersectionPoints, out T end1, out T end2)
            where T : ScantlingsLimitObject
        {
            Point3D? p1 = intersectionPoints.FirstOrDefault()?.StiffenerPointsAndNormals.FirstOrDefault()?.Item1;
            Point3D? p2 = intersectionPoints.LastOrDefault()?.StiffenerPointsAndNormals.FirstOrDefault()?.Item1;
            GetTrimPlanesFromPoints(p1, p2, out end1, out end2);
        }

        /// <summary>
        /// Creates two coordinate limits on the dominant axis of p2 - p1. Example: p1 (10, 2, 5)
        /// and p2 (14, 2.5, 5) give the difference (4, 0.5, 0), so the axis is X, end1 is at X = 10
        /// and end2 at X = 14. T needs a constructor taking the axis and a length expression, or
        /// Activator throws.
        /// </summary>
        internal static void GetTrimPlanesFromPoints<T>(Point3D? p1, Point3D? p2, out T end1, out T end2)
            where T : ScantlingsLimitObject
        {
            end1 = null;
            end2 = null;

            // If either point is missing, both limits stay null.
            if (p1 == null || p2 == null)
                return;

            EnumCoordinate compDir = (p2.Value - p1.Value).GetBiggestComponent();
            end1 = (T)Activator.CreateInstance(typeof(T), new object[] { compDir, new LengthParameter(p1.Value.GetCoordinate(compDir)).Expression });
            end2 = (T)Activator.CreateInstance(typeof(T), new object[] { compDir, new LengthParameter(p2.Value.GetCoordinate(compDir)).Expression });
        }

        private static Exception NotAbleToDefineIntersectionPlaneException()
        {
            return new Exception("Not able to define intersection planes");
        }

        private static Exception NotAbleToDefineIntersectionCurveException()
        {
            return new Exception(
                "Not able to define the curve geometry. Please verify input data. If the panel has a lot of curvature, reducing the extent of the scantlings or reducing the numberof scantlings created, might help.");
        }

        /// <summary>
        /// With fewer than two segments there is no interval to drop, so nothing changes.
        /// </summary>
        private static void PostProcessCurvesOnStiffener(List<Curve> curvesOnStiffener, Panel panel, ScantlingsLimitObject end1, ScantlingsLimitObject end2, 
                                                        EnumCoordinate startAtDirection)
        {
            if (curvesOnStiffener.Count < 2)
                return;

            PostProcessFirstCurveIntervalOnStiffener(curvesOnStiffener, panel, end1, startAtDirection);
            PostProcessLastCurveIntervalOnStiffener(curvesOnStiffener, panel, end2, startAtDirection);
        }

        /// <summary>
        /// When the first segment lies before end1, looks from index 1 for a segment that crosses
        /// end1. The first one found is trimmed to start at the crossing, and every segment before
        /// it is removed. Example: in [A, B, C, D], if B crosses, B is trimmed and the list becomes
        /// [B, C, D]. The last segment is never tested, and with no crossing the list is left
        /// unchanged.
        /// </summary>
        private static void PostProcessFirstCurveIntervalOnStiffener(List<Curve> curvesOnStiffener, Panel panel, ScantlingsLimitObject end1, EnumCoordinate startAtDirection)
        {
            Curve secondCurve = curvesOnStiffener[0];
            if (end1 != null && end1.IsCurveBeforeLimit(secondCurve, panel, startAtDirection))
            {
                for (int i = 1; i < curvesOnStiffener.Count-1; i++)
                {
                    Curve currentCurve = curvesOnStiffener[i];
                    if (end1.IsCurveCrossingLimit(currentCurve, panel, out CurvePoint intersectPoint))
                    {
                        // Keeps the part from the crossing to the segment's last point.
                        currentCurve.Trim(intersectPoint, currentCurve.CurvePoints.Last(), false);
                        curvesOnStiffener.RemoveRange(0, i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the first-interval step. When the last segment lies after end2, the search
        /// runs from the second-to-last segment down to index 1. The crossing segment keeps its
        /// part up to the crossing, and everything after it is removed. Example: in [A, B, C, D],
        /// if C crosses, the list becomes [A, B, C]. Index 0 is never tested.
        /// </summary>
        private static void PostProcessLastCurveIntervalOnStiffener(List<Curve> curvesOnStiffener, Panel panel, ScantlingsLimitObject end2, EnumCoordinate startAtDirection)
        {
            Curve lastCurve = curvesOnStiffener.Last();
            if (end2 != null && end2.IsCurveAfterLimit(lastCurve, panel, startAtDirection))
            {
                for (int i = curvesOnStiffener.Count -2; i > 0; i--)
                {
                    Curve currentCurve = curvesOnStiffener[i];
                    if (end2.IsCurveCrossingLimit(currentCurve, panel, out CurvePoint intersectPoint))
                    {
                        currentCurve.Trim(currentCurve.CurvePoints[0], intersectPoint, false);
                        curvesOnStiffener.RemoveRange(i+1, curvesOnStiffener.Count - i - 1);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets a path to Position based path containing the same start/end and DistRef automatically calculated from panel shape.
        /// Start/End Structure reference is set based on the end1 and end2
        /// </summary>
        public static void SetPath(IScantlingsObjectWithPathDefinition objectWithPath, LengthParameter startAt, EnumDistRef distRef, LengthParameter coordinateValue, 
            ScantlingsLimitObject end1, ScantlingsLimitObject end2, EnumCoordinate sortCriterion)
        {
            // Only position-based paths are changed. Any other path type is left as it is.
            if (!(objectWithPath.Path is PathPositions pathPos))
                return;

            // Start and end get the same distance reference and value, so the path lies at one
            // constant value.
            pathPos.StartPosition.DistanceReference.Value = distRef;
            pathPos.StartPosition.DistanceValue.Expression = coordinateValue.Expression;
            // Old references are cleared before the new one is set. A null or unrecognised limit
            // therefore leaves the position with no structure reference, not a stale one.
            ClearStructureReference(pathPos.StartPosition);
            SetPositionReference(pathPos.StartPosition, end1, sortCriterion);
            
            pathPos.EndPosition.DistanceReference.Value = distRef;
            pathPos.EndPosition.DistanceValue.Expression = coordinateValue.Expression;
            ClearStructureReference(pathPos.EndPosition);
            SetPositionReference(pathPos.EndPosition, end2, sortCriterion);
            
            // Local references also need the start coordinate. Each position gets its own
            // LengthParameter built from the same expression.
            if (distRef == EnumDistRef.LOCALX || distRef == EnumDistRef.LOCALY || distRef == EnumDistRef.LOCALZ)
            {
                pathPos.StartPosition.StartCoordinateReference = new LengthParameter(startAt.Expression);
                pathPos.EndPosition.StartCoordinateReference = new LengthParameter(startAt.Expression);
            }
        }

        /// <summary>
        /// Resets the node, surface, object name and reference type. PositionAxis and
        /// PositionCoordinate are left alone; SetPositionReference overwrites the axis for any
        /// limit it recognises.
        /// </summary>
        private static void ClearStructureReference(Position pos)
        {
            pos.StructureReference.ReferenceNode = null;
            pos.StructureReference.ReferenceSurface = null;
            pos.StructureReference.PanelObjectName = null;
            pos.StructureReference.ReferenceType = StructureReferenceType.Undefined;
        }

        /// <summary>
        /// Copies a limit into the position's structure reference. A surface limit is checked
        /// first, then a scantlings-object limit, then a coordinate limit, and the first match
        /// wins.
        /// </summary>
        private static void SetPositionReference(Position position, ScantlingsLimitObject limitObject, EnumCoordinate sortCriterion)
        {
            if (limitObject == null)
                return;

            if (limitObject.IsSurfaceLimit(out SurfaceConceptBase surface))
            {
                position.StructureReference.ReferenceSurface = surface;
                position.StructureReference.ReferenceType = StructureReferenceType.Surface;
                position.StructureReference.PositionAxis = sortCriterion;
            }
            else if (limitObject.IsScantlingsObjectLimit(out IScantlingsObjectWithPathDefinition scantlingsObject))
            {
                // An object limit is stored by its scriptable name. GetSnapObject and
                // GetPlaneReference look it up again through the scripting service.
                position.StructureReference.PanelObjectName = scantlingsObject.ScriptableName;
                position.StructureReference.ReferenceType = StructureReferenceType.Stiffener;
                position.StructureReference.PositionAxis = sortCriterion;
            }
            else if (limitObject.IsCoordinateLimit(out EnumCoordinate coordinate, out LengthParameter length))
            {
                // A new LengthParameter is built from the expression, so the position does not
                // hold the limit's own parameter instance.
                position.StructureReference.PositionCoordinate = new LengthParameter(length.Expression);
                position.StructureReference.PositionAxis = coordinate;
                position.StructureReference.ReferenceType = StructureReferenceType.Position;
            }
        }

        /// <summary>
        /// Chooses how the reference curves are cut. AlongCoordinate always uses planes normal to a
        /// global axis. Otherwise planes that follow the start curve are tried first, and the axis
        /// planes are used when that attempt throws or its samples fail ArePointsValid. A fallback
        /// recomputes every out value.
        /// </summary>
        internal static List<StiffenerLimitObjectIntersection> GetTracelinePoints_ModelCurves(Panel panel, int numberOfStiffeners, 
            ScantlingsLimitObject startAt, ScantlingsLimitObject endAt, EnumSortCriterion spacingDirection, double? givenSpacingInMeter,
            ScantlingsLimitObject end1, ScantlingsLimitObject end2, int numberOfReferenceCurves, bool validateSpacing, out List<Curve> validationCurves, 
            out double minSpacing, out double maxSpacing, out EnumCoordinate startAtCurveDirection, 
            CreateGeneralPlateSeamHelper.OffsetOptions offsetOption)
        {
            if (offsetOption == CreateGeneralPlateSeamHelper.OffsetOptions.AlongCoordinate) 
                return GetTracelinePoints_ModelCurves_Core(panel, numberOfStiffeners, startAt, endAt, spacingDirection, givenSpacingInMeter,
                    end1, end2, numberOfReferenceCurves, validateSpacing, out validationCurves, out minSpacing, out maxSpacing,
                    out startAtCurveDirection, offsetOption, IntersectionPlaneOptions.CoordinateAxis);

            List<StiffenerLimitObjectIntersection> tracelinePointsOrthogonal;
            try
            {
                tracelinePointsOrthogonal = GetTracelinePoints_ModelCurves_Core(panel, numberOfStiffeners, startAt, endAt, spacingDirection,
                    givenSpacingInMeter, end1, end2, numberOfReferenceCurves, validateSpacing, out validationCurves, out minSpacing, out maxSpacing,
                    out startAtCurveDirection, offsetOption, IntersectionPlaneOptions.Orthogonal);
            }
            catch (Exception exception)
            {
                // The orthogonal attempt's exception is logged and not rethrown, since the
                // axis-plane attempt takes its place.
                const string message = "Error when creating stiffener between curves";
                LogService.Error(Constants.LogServiceModellingCategory, message, exception);
                return GetTracelinePoints_ModelCurves_Core(panel, numberOfStiffeners, startAt, endAt, spacingDirection, givenSpacingInMeter,
                    end1, end2, numberOfReferenceCurves, validateSpacing, out validationCurves, out minSpacing, out maxSpacing,
                    out startAtCurveDirection, offsetOption, IntersectionPlaneOptions.CoordinateAxis);
            }

            // Null results, too few reference curves and samples out of order all send the call to
            // the axis-plane attempt.
            if (!ArePointsValid(tracelinePointsOrthogonal, startAtCurveDirection))
            {
                return GetTracelinePoints_ModelCurves_Core(panel, numberOfStiffeners, startAt, endAt, spacingDirection, givenSpacingInMeter,
                    end1, end2, numberOfReferenceCurves, validateSpacing, out validationCurves, out minSpacing, out maxSpacing,
                    out startAtCurveDirection, offsetOption, IntersectionPlaneOptions.CoordinateAxis);
            }

            return tracelinePointsOrthogonal;
        }
        
        /// <summary>
        /// Orients the start curve and cuts the panel at its two ends and at even parameter steps
        /// between them to get reference curves. It then places numberOfStiffeners samples on each
        /// reference curve, at multiples of a spacing. Returns null when no valid start curve can
        /// be built.
        /// </summary>
        private static List<StiffenerLimitObjectIntersection> GetTracelinePoints_ModelCurves_Core(Panel panel, int numberOfStiffeners, 
                    ScantlingsLimitObject startAt, ScantlingsLimitObject endAt, EnumSortCriterion spacingDirection, double? givenSpacingInMeter,
                    ScantlingsLimitObject end1, ScantlingsLimitObject end2, int numberOfReferenceCurves, bool validateSpacing, out List<Curve> validationCurves, 
                    out double minSpacing, out double maxSpacing, out EnumCoordinate startAtCurveDirection, 
                    CreateGeneralPlateSeamHelper.OffsetOptions offsetOption, IntersectionPlaneOptions intersectionPlaneOption)
        {
            validationCurves = new List<Curve>();
            minSpacing = 0;
            maxSpacing = 0;
            // Every option other than AlongCoordinate measures along the panel surface.
            bool isAlongPanel = offsetOption != CreateGeneralPlateSeamHelper.OffsetOptions.AlongCoordinate;

            startAtCurveDirection = default;
            // The direction comes from end1, or from end2 when end1 gives none. When neither gives
            // one, it stays at its default value.
            if (!(end1?.TryGetDirection(out startAtCurveDirection) ?? false))
                end2?.TryGetDirection(out startAtCurveDirection);


            EnumSortCriterion sortCriterion = ToSortCriterion(startAtCurveDirection);
            Curve startCurve = startAt.GetIntersectionCurve(panel, end1, end2, sortCriterion, isAlongPanel);

            // A sort criterion of XYZ means the limits give no direction, so it is taken from the
            // start curve's geometry. A missing start curve is left to the null check below.
            if (sortCriterion == EnumSortCriterion.Undefined && startCurve != null)
            {
                startAtCurveDirection = startCurve.GetMainDirectionFromGeometry();
                sortCriterion = ToSortCriterion(startAtCurveDirection);
            }

            // A null result makes ArePointsValid fail, which triggers the axis-plane fallback in
            // the caller.
            if (startCurve == null || !startCurve.IsValid())
                return null;

            // The start curve is made to run toward increasing values along the direction, so
            // parameter t = 0 is at the low end.
            if (startCurve.CurvePoints.Last().GetCoordinate(startAtCurveDirection) < startCurve.CurvePoints.First().GetCoordinate(startAtCurveDirection)) 
                startCurve.Reverse();

            List<Curve> startAndEndCurve = new List<Curve>();
            // The first and last reference curves are cut at the start curve's end points. The
            // point is passed so that the intersection piece next to it is chosen.
            ScantlingsLimitObject firstScantlingsLimit = new StiffenerLimitObject(CreateSpacingPlaneAtCurvePoint(startCurve, startCurve.CurvePoints[0], intersectionPlaneOption, sortCriterion));
            Curve firstCurve = firstScantlingsLimit.GetIntersectionCurve(panel, startAt, endAt, spacingDirection, true, startCurve.CurvePoints[0].Point3D);
            startAndEndCurve.Add(firstCurve);
            ScantlingsLimitObject lastScantlingsLimit = new StiffenerLimitObject(CreateSpacingPlaneAtCurvePoint(startCurve, startCurve.CurvePoints.Last(), intersectionPlaneOption, sortCriterion));
            Curve lastCurve = lastScantlingsLimit.GetIntersectionCurve(panel, startAt, endAt, spacingDirection, true, startCurve.CurvePoints.Last().Point3D);

            // Intermediate reference curves are built only when more than two are asked for or
            // when spacing is to be validated.
            if (numberOfReferenceCurves > 2 | validateSpacing)
            {
                if (numberOfReferenceCurves < 2) numberOfReferenceCurves = 2;
                // Example with 4 reference curves: the factor is 1/3 and the limit is 2, so
                // intermediate curves sit at t = 1/3 and 2/3. Validation curves sit at t = 1/6 and
                // 1/2, plus 5/6 after the loop, halfway between reference curves. With 2 curves
                // and validation on, there is no intermediate curve and one validation curve at t
                // = 0.5.
                double correctionFactor = 1d / (numberOfReferenceCurves - 1d);
                int limit = numberOfReferenceCurves - 2;
                for (int i = 1; i < limit + 1; i++)
                {
                    double currentTVal = correctionFactor * i;
                    Curve currentCurve = CreateSpacingPlaneLimitObjectAtCurvePoint(startCurve, currentTVal, intersectionPlaneOption, sortCriterion, out Point3D pointOnCurve)
                        .GetIntersectionCurve(panel, startAt, endAt, spacingDirection, true, pointOnCurve);

                    startAndEndCurve.Add(currentCurve);

                    if (validateSpacing)
                    {
                        double tBetween = correctionFactor * (i - 0.5d);
                        Curve validationCurve = CreateSpacingPlaneLimitObjectAtCurvePoint(startCurve, tBetween, intersectionPlaneOption, sortCriterion, out Point3D pointOnCurveBetween)
                            .GetIntersectionCurve(panel, startAt, endAt, spacingDirection, true, pointOnCurveBetween);
                        validationCurves.Add(validationCurve);
                    }
                }

                if (validateSpacing)
                {
                    double tBetweenForLastPoint = correctionFactor * (limit+0.5d);
                    Curve validationCurveLastPoint = CreateSpacingPlaneLimitObjectAtCurvePoint(startCurve, tBetweenForLastPoint, intersectionPlaneOption, sortCriterion, out Point3D pointOnCurveBetweenForLastPoint)
                        .GetIntersectionCurve(panel, startAt, endAt, spacingDirection, true, pointOnCurveBetweenForLastPoint);
                    validationCurves.Add(validationCurveLastPoint);
                }
            }

            // The last curve is added after the intermediate ones, so the list runs from start to
            // end in t.
            startAndEndCurve.Add(lastCurve);
            List<StiffenerLimitObjectIntersection> createdCurves = new List<StiffenerLimitObjectIntersection>();

            // A given spacing is used as its absolute value. Otherwise n stiffeners split each
            // curve into n + 1 equal gaps. Example: length 4.0 and n = 3 give a spacing of 1.0 and
            // samples at 1, 2 and 3. A null curve gets a spacing of 0.
            List<Tuple<Curve, double>> curvesWithSpacing = startAndEndCurve
                .Select(c => new Tuple<Curve,double>(c,givenSpacingInMeter.HasValue ? Math.Abs(givenSpacingInMeter.Value) : GetArcLengthOrDefault(c) / (numberOfStiffeners + 1)))
                .ToList();
            
            // The minimum and maximum are in millimetres across all reference curves. Without a
            // given spacing, a null curve pulls the minimum to 0.
            minSpacing = curvesWithSpacing.Min(c => c.Item2) * 1000;
            maxSpacing = curvesWithSpacing.Max(c => c.Item2) * 1000;

            // One entry per reference curve, in the same order as curvesWithSpacing.
            createdCurves.AddRange(curvesWithSpacing.Select(c => new StiffenerLimitObjectIntersection()));
            // Stiffener i sits at i times the spacing, so no stiffener is placed at the curve's
            // start.
            for (int i = 1; i <= numberOfStiffeners; i++)
            {
                List<Point3D?> stiffenerPoints = new List<Point3D?>();
                bool isFirstStiffener = true;
                foreach (Tuple<Curve, double> startAndEndWithSpacing in curvesWithSpacing)
                {
                    // The second tuple item holds the spacing for this curve, not a length along
                    // it.
                    var (startAndEndCurve1, startArcLength) = startAndEndWithSpacing;
                    if (startAndEndCurve1 == null)
                    {
                        if (isFirstStiffener)
                            stiffenerPoints.Add(null);
                        else 
                            stiffenerPoints.Add(null);
                    }
                    else if (offsetOption == CreateGeneralPlateSeamHelper.OffsetOptions.AlongCoordinate)
                    {
                        // The target value is the curve's first coordinate plus i spacings, and
                        // the curve is cut with the axis plane there. Example: a first X of 20
                        // with spacing 0.8 and i = 2 gives X = 21.6.
                        EnumCoordinate coordinateValue = GetCoordinate(spacingDirection);
                        double valueAtCoordinate = startAndEndCurve1.CurvePoints[0].GetCoordinate(coordinateValue) + startArcLength * i;
                        CurvePoint pointAtCoordinateValue = startAndEndCurve1.IntersectAxis(
                            EnumProjectionExtensions.ToEnumIntersectPlane(coordinateValue), 
                            valueAtCoordinate);
                        if (pointAtCoordinateValue == null)
                        {
                            if (isFirstStiffener)
                                stiffenerPoints.Add(null);
                            else 
                                stiffenerPoints.Add(null);
                        }
                        else
                        {
                            stiffenerPoints.Add(pointAtCoordinateValue.Point3D);
                        }
                    }
                    else
                    {
                        // Past the curve's end no point exists, and the sample becomes null.
                        if (startAndEndCurve1.TryGetPointAtArcLength(startArcLength * i, out Point3D stiffenerPoint))
                        {
                            stiffenerPoints.Add(stiffenerPoint);
                        }
                        else if (isFirstStiffener)
                        {
                            stiffenerPoints.Add(null);
                        }
                        else
                        {
                            stiffenerPoints.Add(null);
                        }
                    }
                    isFirstStiffener = false;
                }

                // A stiffener is kept only when at least two samples exist and the misses lie only
                // at the ends. The first stiffener that fails ends the method, so it and all later
                // stiffeners get no entries.
                if (stiffenerPoints.Count(p => p != null) >= 2 && ContainsNoNullsOrOnlyNullsAtStartAndEnd(stiffenerPoints))
                {
                    // A miss is stored as null with a default normal, so every reference curve's
                    // list grows by exactly one entry.
                    for (int j = 0; j < stiffenerPoints.Count; j++)
                    {
                        Point3D? point = stiffenerPoints[j];
                        if (point != null)
                        {
                            // The panel normal at each sample is what CreateCurves uses to build
                            // its split planes.
                            Vector3D localNormal1 = panel.GetPanelNormal(point.Value);
                            createdCurves[j].StiffenerPointsAndNormals.Add(new Tuple<Point3D?, Vector3D>(point, localNormal1));
                        }
                        else
                        {
                            createdCurves[j].StiffenerPointsAndNormals.Add(new Tuple<Point3D?, Vector3D>(null, default));
                        }
                    }
                }
                else return createdCurves;
            }
            return createdCurves;
        }

        /// <summary>
        /// Each end point is the crossing of a pair of limit objects. Returns two reference entries
        /// holding one sample each, or null when either crossing is not found. Any exception is
        /// logged and null is returned.
        /// </summary>
        internal static List<StiffenerLimitObjectIntersection> GetTracelinePoints_TwoPoints(Panel panel, ScantlingsLimitObject end11, ScantlingsLimitObject end12, 
                                        ScantlingsLimitObject end21, ScantlingsLimitObject end22, out EnumCoordinate startAtCurveDirection)
        {
            try
            {
                startAtCurveDirection = EnumCoordinate.Undefined;

                if (!GetPointAtLimitIntersection(panel, end11, end12, out Point3D p1))
                    return null;

                if (!GetPointAtLimitIntersection(panel, end21, end22, out Point3D p2))
                    return null;

                // The direction is the dominant axis of the straight line from p1 to p2.
                startAtCurveDirection = (p2 - p1).GetBiggestComponent();
                Vector3D localNormal1 = panel.GetPanelNormal(p1);
                Vector3D localNormal2 = panel.GetPanelNormal(p2);
                StiffenerLimitObjectIntersection startIntersection = new StiffenerLimitObjectIntersection { StiffenerPointsAndNormals = { new Tuple<Point3D?, Vector3D>(p1, localNormal1) } };
                StiffenerLimitObjectIntersection endIntersection = new StiffenerLimitObjectIntersection { StiffenerPointsAndNormals = { new Tuple<Point3D?, Vector3D>(p2, localNormal2) } };

                return new List<StiffenerLimitObjectIntersection>() { startIntersection, endIntersection };
            }
            catch (Exception exception)
            {
                const string message = "Error when creating stiffener with two points";
                LogService.Error(Constants.LogServiceModellingCategory, message, exception);
                startAtCurveDirection = default;
            }
            return null;
        }

        /// <summary>
        /// Cuts the panel with one limit and intersects that curve with the other limit. When
        /// end2's surface is the outer shell, the roles are swapped so that the outer shell
        /// produces the curve.
        /// </summary>
        private static bool GetPointAtLimitIntersection(Panel panel, ScantlingsLimitObject end1, ScantlingsLimitObject end2, out Point3D intersectionPoint)
        {
            ScantlingsLimitObject intersector = end1;
            ScantlingsLimitObject intersected = end2;
            if (end2.Surface?.IsOuterShell() ?? false)
            {
                intersector = end2;
                intersected = end1; 
            }

            // The cut is made with no bounding limits and a default sort criterion.
            Curve curveAtLimit = intersector.GetIntersectionCurve(panel, null, null, default, true);
            if (curveAtLimit != null)
            {
                if (intersected.TryGetIntersectionPoint(curveAtLimit, panel, out CurvePoint intersectionCurvePoint, null))
                {
                    intersectionPoint = intersectionCurvePoint.Point3D;
                    return true;
                }
            }

            intersectionPoint = Point3D.Undefined;
            return false;
        }

        /// <summary>
        /// A result is valid when it has at least two reference curves, each holding at least one
        /// sample. With exactly two curves, or no known direction, the order is not checked.
        /// Otherwise each object's non-null samples must move strictly one way along the direction.
        /// </summary>
        private static bool ArePointsValid(List<StiffenerLimitObjectIntersection> curvesWithPoints, EnumCoordinate startAtCurveDirection)
        {
            if (curvesWithPoints == null || curvesWithPoints.Count < 2 || curvesWithPoints.Any(c => c.StiffenerPointsAndNormals.Count <= 0))
                return false;

            if (curvesWithPoints.Count == 2)
                return true;

            if (startAtCurveDirection == EnumCoordinate.Undefined)
                return true;

            //check if points are monotonic
            for (int i = 0; i < curvesWithPoints[0].StiffenerPointsAndNormals.Count; i++)
            {
                // Null samples are dropped before the order check, so gaps at the ends do not
                // count.
                var curves = 
                    curvesWithPoints.Select(c => c.StiffenerPointsAndNormals[i].Item1).Where(p => p.HasValue).Select(pv => pv.Value).ToList();
                
                if (!ArePointsInCorrectOrder(curves, startAtCurveDirection))
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// The first gap sets the direction. Each later gap must be at least Tolerance.Snap1D in
        /// size and carry the same sign. Example: X values 1, 2, 3.5 pass, while 1, 2, 1.8 fail on
        /// the sign change. At least two points are needed, because points[1] is read first.
        /// </summary>
        private static bool ArePointsInCorrectOrder(List<Point3D> points, EnumCoordinate coordinate)
        {
            double distance = points[1].GetCoordinate(coordinate) - points[0].GetCoordinate(coordinate);
            if (Math.Abs(distance) < Tolerance.Snap1D) return false;
                
            double lastValue = points[1].GetCoordinate(coordinate);
            for (int i = 2; i < points.Count; i++)
            {
                double currentValue = points[i].GetCoordinate(coordinate);
                double checkedDistanceValue = currentValue - lastValue;
                if (Math.Abs(checkedDistanceValue) < Tolerance.Snap1D) return false;
                if (checkedDistanceValue * distance < 0) return false;
                
                lastValue = currentValue;
            }
            return true;
        }

        /// <summary>
        /// Counts runs of consecutive nulls. No run is accepted. One run is accepted when it
        /// touches the start or the end. Two runs are accepted only when the first and last entries
        /// are both null. Examples: [p, p, null] and [null, null, p] pass, [p, null, p] fails,
        /// [null, p, null] passes, and [null, p, null, p] fails.
        /// </summary>
        private static bool ContainsNoNullsOrOnlyNullsAtStartAndEnd(List<Point3D?> stiffenerPoints)
        {
            int numMisses = 0;
            bool lastWasNull = false;
            foreach (Point3D? p in stiffenerPoints)
            {
                if (p == null)
                {
                    if (lastWasNull) continue;
                    lastWasNull = true;
                    numMisses++;
                }
                else if (lastWasNull) lastWasNull = false;
            }
            
            if (numMisses < 1) return true;
            if (numMisses == 1)
            {
                // A single run that does not start at index 0 must end at the last index.
                if (stiffenerPoints[0] != null) return stiffenerPoints[stiffenerPoints.Count-1] == null;
                return true;
            }
            if (numMisses == 2) {
                if (stiffenerPoints[0] == null) return stiffenerPoints[stiffenerPoints.Count - 1] == null;
            }

            return false;
        }

        /// <summary>
        /// With CoordinateAxis, the plane is normal to the axis of the sort criterion and passes
        /// through the point. With Orthogonal, the plane follows the curve's direction at the
        /// point, as decided by GetPlaneFromPointAndDirection.
        /// </summary>
        private static PlaneObject CreateSpacingPlaneAtCurvePoint(Curve curve, PointObject point, IntersectionPlaneOptions offset, EnumSortCriterion offsetDirection)
        {
            if (offset == IntersectionPlaneOptions.CoordinateAxis)
            {
                EnumCoordinate crs = GetCoordinate(offsetDirection);   
                return new PlaneObject(crs, point.GetCoordinate(crs));
            }
            
            Vector3DS dir = curve.GetDirectionVector(point.Point3D);
            return GetPlaneFromPointAndDirection(point.Point3D, dir);
        }

        private static PlaneObject GetPlaneFromPointAndDirection(Point3D point, Vector3DS dir)
        {
            // When the helper names an axis, an axis-aligned plane through the point is used. A
            // plane built from the point and the direction is used only when no axis is returned.
            EnumCoordinate? coord = Vector3DHelper.GetAxesClosestToVector((Vector3D)dir, 1)?.FirstOrDefault()?.Axis;
            if (coord.HasValue)
                return new PlaneObject(coord.Value, point.GetCoordinate(coord.Value));
            return new PlaneObject(new PointObject(point), dir);
        }

        /// <summary>
        /// Same choice as CreateSpacingPlaneAtCurvePoint, but at curve parameter t. The point is
        /// returned so that the caller can pick the intersection piece next to it.
        /// </summary>
        private static ScantlingsLimitObject CreateSpacingPlaneLimitObjectAtCurvePoint(Curve curve, double t, IntersectionPlaneOptions offset, EnumSortCriterion offsetDirection, out Point3D pointOnCurve)
        {
            pointOnCurve = curve.GetPointAtT(t);
            if (offset == IntersectionPlaneOptions.CoordinateAxis)
            { 
                EnumCoordinate crs = GetCoordinate(offsetDirection);
                return new StiffenerLimitObject(new PlaneObject(crs, pointOnCurve.GetCoordinate(crs)));
            }

            Vector3DS dir = curve.GetDirectionVector(pointOnCurve);
            return new StiffenerLimitObject(GetPlaneFromPointAndDirection(pointOnCurve, dir));
        }

        private static double GetArcLengthOrDefault(Curve curve)
        {
            // A missing reference curve gives a spacing of 0 instead of an exception.
            if (curve == null)
                return 0;
            return curve.GetArcLength();
        }

        /// <summary>
        /// Keeps only the axis, so increasing and decreasing criteria on the same axis map to the
        /// same coordinate.
        /// </summary>
        private static EnumCoordinate GetCoordinate(EnumSortCriterion sortCriterion)
        {
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    return EnumCoordinate.X;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    return EnumCoordinate.Y;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    return EnumCoordinate.Z;
                default:
                    return EnumCoordinate.Undefined;
            }
        }

        /// <summary>
        /// Split panel with path defined by positions and sorted by coordinate.
        /// </summary>
        public static List<ResultItem> SplitPanel_PathDefinedByPositions_WithoutStartAndEndCurve<T>(Panel panel, RefTopology topology, List<T> scantlingsObjects,
            IntersectionCurveSplitTypes splitType, bool convertToUVPath, bool isIncludeStart)
            where T : class, IScantlingsObjectWithPathDefinition
        {
            // An empty list makes scantlingsObjects[0] throw, and the outer catch then returns an
            // empty result list. Any failure outside the per-object handler discards earlier
            // results, and every object is reported as TopologyCorruptedError.
            try
            {
                List<ResultItem> results = new List<ResultItem>();

                // Only the first object's path type is checked here. The other objects are checked
                // one by one in TryGetSplitDataFromPath.
                if (!(scantlingsObjects[0].Path is PathPositions))
                {
                    return new List<ResultItem>() { new ResultItem() { Message = "Wrong path type", Status = ResultStatus.Error } };
                }

                // Local distances become global values before the split planes are built from
                // them.
                ConvertPathDefinitionFromLocalToGlobal(scantlingsObjects, isIncludeStart);

                List<MultiSplitData> multiSplitDataList = new List<MultiSplitData>();

                //Create MultiSplitDataList
                Dictionary<MultiSplitData, IScantlingsObjectWithPathDefinition> splitDataToScantlings = new Dictionary<MultiSplitData, IScantlingsObjectWithPathDefinition>();
                foreach (T scantlingsObj in scantlingsObjects)
                {
                    try
                    {
                        // Each object gets a Completed result here, reusing an item that
                        // TryGetSplitDataFromPath may already have added for it.
                        // CheckForSplitErrors later turns failed splits into errors.
                        if (TryGetSplitDataFromPath(scantlingsObj, results, out MultiSplitData splitData))
                        {
                            multiSplitDataList.Add(splitData);
                            splitDataToScantlings.Add(splitData, scantlingsObj);
                        }

                        ResultItem resultItem = results.FirstOrDefault(r => r.ObjectCreated == scantlingsObj);
                        if (resultItem != null)
                        {
                            resultItem.Status = ResultStatus.Completed;
                        }
                        else
                        {
                            results.Add(new ResultItem()
                            {
                                Status = ResultStatus.Completed, 
                                ObjectCreated = scantlingsObj as PluginModelBase
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        // The message names a plate seam when the plate topology is being split,
                        // and a stiffener otherwise.
                        string scantlingsObjectType = topology == panel.PlateTopology ? "plate seam" : "stiffener";
                        results.Add(new ResultItem()
                        {
                            Status = ResultStatus.Error, 
                            ObjectCreated = scantlingsObj as PluginModelBase,
                            Message = "Could not create " + scantlingsObjectType + " " + scantlingsObj.Name
                        });
                        LogService.Error(e);
                    }
                }

                if (multiSplitDataList.Count > 0)
                {
                    // Intersection seams are marked for the plate topology, or when no curve in
                    // the target topology carries a seam name.
                    bool markIntersectionSeam = topology == panel.PlateTopology ||
                                                !topology.CurveReferences.Any(c => c.Curve.HasSeamName());
                    
                    // The UV route needs both the caller's request and a default projection.
                    // Otherwise the topology is split directly with the plane-based split data.
                    if (convertToUVPath && panel.TryGetDefaultProjection(out Projection2D _))
                    {
                        // Split data defined by a 3D curve already has geometry, so only the rest
                        // gets plane intersection curves.
                        topology.CreatePlaneIntersectionCurvesAndConvertSplitData(multiSplitDataList
                            .Where(d => !d.IsDefinedBy3DCurve()).ToList());

                        CheckForSplitErrors(results, multiSplitDataList);

                        foreach (MultiSplitData splitData in multiSplitDataList)
                        {
                            IScantlingsObjectWithPathDefinition scantlingsObject = splitDataToScantlings[splitData];
                            // Each object's path keeps the split curve, or null when the
                            // intersection produced none.
                            splitData.Curve?.CreateCurveSegments();
                            ((PathPositions)scantlingsObject.Path).ResultingSplitCurve = splitData.Curve;
                        }

                        // Only objects with Completed results are converted. The snap cache
                        // orients each path's end limits from its split data.
                        List<IScantlingsObjectWithPathDefinition> scantlingsObjs = results.GetCompletedItems<IScantlingsObjectWithPathDefinition>();
                        ConvertScantlingsSnapObjectCache snapCache = CreateSnapCache(multiSplitDataList, splitDataToScantlings);
                        GeneralUVPathHelper.ConvertCurvePathsToUVPath(scantlingsObjs, true, snapCache);

                        // Failed splits are left out. The others take the object's curve after UV
                        // conversion, so the split uses the converted geometry.
                        List<MultiSplitData> validSplitData = multiSplitDataList.Where(s => !s.SplitHasError).ToList();
                        foreach (var splitData in validSplitData)
                        {
                            IScantlingsObjectWithPathDefinition obj = splitDataToScantlings[splitData];
                            splitData.Curve = obj.GetCurve();
                        }

                        // With DoNotSplit and at least one completed stiffener, the curves are
                        // inserted into the stiffener topology without splitting faces.
                        if (splitType == IntersectionCurveSplitTypes.DoNotSplit && results.GetCompletedItems<Stiffener>().Any())
                        {
                            IntersectionHelper.InsertCurvesWithoutSplittingPanel(panel.StiffenerTopology, validSplitData, panel.EppTopology);
                        }
                        else
                        {
                            IntersectionHelper.SplitPanel(panel, topology, validSplitData, panel.EppTopology, null,
                                false, splitType, markIntersectionSeam);
                        }
                    }
                    else
                    {
                        // For the plate topology, NURBS patch mapping is switched on for the split
                        // and switched off after it.
                        if (topology == panel.PlateTopology)
                            CreateGeneralPlateGroupHelper.SetNurbsPatchMapping(panel, mapNurbs: true);

                        IntersectionHelper.SplitPanel(panel, topology, multiSplitDataList, panel.EppTopology, null,
                            false, splitType, markIntersectionSeam);

                        if (topology == panel.PlateTopology)
                            CreateGeneralPlateGroupHelper.SetNurbsPatchMapping(panel, mapNurbs: false);

                        CheckForSplitErrors(results, multiSplitDataList);
                        // Only split data without errors passes its curve back to the object's
                        // path.
                        CacheSplitCurve(results, multiSplitDataList);
                    }
                }

                return results;

            }
            catch (Exception e)
            {
                LogService.Error(e);

                List<ResultItem> resultItems = new List<ResultItem>();
                foreach (T scantlingsObject in scantlingsObjects)
                {
                    resultItems.Add(new ResultItem() { ObjectCreated = scantlingsObject as PluginModelBase, Status = ResultStatus.TopologyCorruptedError});
                }

                return resultItems;
            }
        }

        /// <summary>
        /// Snap targets come only from positions that reference another object by name. When the
        /// split curve runs from the end plane to the start plane, the two targets are swapped.
        /// </summary>
        private static ConvertScantlingsSnapObjectCache CreateSnapCache(List<MultiSplitData> splitData, Dictionary<MultiSplitData, IScantlingsObjectWithPathDefinition> splitDataToScantlings)
        {
            ConvertScantlingsSnapObjectCache snapCache = new ConvertScantlingsSnapObjectCache();
            foreach (MultiSplitData multiSplitData in splitData)
            {
                IScantlingsObjectWithPathDefinition scantlingsObject = splitDataToScantlings[multiSplitData];
                PathPositions path = scantlingsObject.Path as PathPositions;
                if (path != null)
                {
                    IObjectSnappableTo startLimit = GetSnapObject(path.StartPosition);
                    IObjectSnappableTo endLimit = GetSnapObject(path.EndPosition);
                    if (multiSplitData.CurveGoesFromStartPlaneToEndPlane)
                        snapCache.AddSnapObjects(scantlingsObject, startLimit, endLimit);
                    else 
                        snapCache.AddSnapObjects(scantlingsObject, endLimit, startLimit);
                }
            }
            return snapCache;
        }

        /// <summary>
        /// Every object gets the same pair of limits. The order is reversed when the object's curve
        /// lies before end1 or after end2.
        /// </summary>
        private static ConvertScantlingsSnapObjectCache CreateSnapCache(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, 
                                ScantlingsLimitObject end1, ScantlingsLimitObject end2, Panel panel, EnumCoordinate startAtDirection)
        {
            ConvertScantlingsSnapObjectCache snapCache = new ConvertScantlingsSnapObjectCache();
            foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
            {
                Curve curve = scantlingsObject.GetCurve();
                IObjectSnappableTo startLimit = GetSnapObject(end1);
                IObjectSnappableTo endLimit = GetSnapObject(end2);
                if (end1 != null && end1.IsCurveBeforeLimit(curve, panel, startAtDirection))
                {
                    snapCache.AddSnapObjects(scantlingsObject, endLimit, startLimit);
                }
                else if (end2 != null && end2.IsCurveAfterLimit(curve, panel, startAtDirection))
                {
                    snapCache.AddSnapObjects(scantlingsObject, endLimit, startLimit);
                }
                else
                {
                    snapCache.AddSnapObjects(scantlingsObject, startLimit, endLimit);
                }
            }
            return snapCache;
        }

        /// <summary>
        /// Only a named object reference resolves, through the scripting service. Surface and
        /// coordinate references give null.
        /// </summary>
        private static IObjectSnappableTo GetSnapObject(Position position)
        {
            StructureReference structRef = position.StructureReference;
            if (!string.IsNullOrEmpty(structRef.PanelObjectName))
            {
                return ServiceContainer.Current.Resolve<IScriptingService>().GetValue<IObjectSnappableTo>(structRef.PanelObjectName);
            }
            return null;
        }

        /// <summary>
        /// Only limits that are scantlings objects can be snapped to. Surface and coordinate limits
        /// give null.
        /// </summary>
        private static IObjectSnappableTo GetSnapObject(ScantlingsLimitObject limit)
        {
            if (limit == null)
                return null;

            if (limit.IsScantlingsObjectLimit(out IScantlingsObjectWithPathDefinition scantlingslimitObject))
            {
                return scantlingslimitObject;
            }
            return null;
        }

        /// <summary>
        /// Builds split data for position-based paths and, as a fallback, for geometry-defined
        /// paths. Null or empty input gives an empty list. An exception is logged, an error result
        /// is added, and null is returned instead of a list.
        /// </summary>
        public static List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>> GetScantlingsSplitDataWithCurves(IEnumerable<IScantlingsObjectWithPathDefinition> objects, 
            List<ResultItem> results, bool isIncludeStart = false)
        {
            try
            {
                if (objects == null)
                    return new List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>>();

                IScantlingsObjectWithPathDefinition[] scantlingsObjects = objects.ToArray();
                if(scantlingsObjects.Length == 0)
                    return new List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>>();

                // The first object's panel is used to intersect the split data of every object.
                Panel panel = scantlingsObjects[0].Panel;
                List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>> multiSplitDataList = new List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>>();
                // Data flow and initialisation are suspended while paths are rewritten and
                // intersected. The scopes are disposed even when an exception is thrown.
                using (new SuspendDataFlowServiceScope())
                using (new InitializationScope())
                {
                    ConvertPathDefinitionFromLocalToGlobal(scantlingsObjects, isIncludeStart);
                    foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
                    {
                        // A position-based path that yields no split data, after
                        // TryGetSplitDataFromPath has added its error result, still gets the
                        // geometry-based attempt.
                        if (scantlingsObject.Path is PathPositions && TryGetSplitDataFromPath(scantlingsObject, results, out MultiSplitData data))
                        {
                            multiSplitDataList.Add(new Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>(scantlingsObject, data));
                            continue;
                        }

                        MultiSplitData splitDataFromGeometry = Utilities.GetSplitDataFromPathDefinedByGeometryObject(scantlingsObject.Name, scantlingsObject.Path);
                        if (splitDataFromGeometry != null)
                        {
                            multiSplitDataList.Add(new Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>(scantlingsObject, splitDataFromGeometry));
                        }
                    }

                    // Plane intersection curves are made on the plate topology, only for data not
                    // defined by a 3D curve.
                    panel.PlateTopology.CreatePlaneIntersectionCurvesAndConvertSplitData(
                        multiSplitDataList.Where(d => !d.Item2.IsDefinedBy3DCurve()).Select(dd => dd.Item2).ToList());
                }

                return multiSplitDataList;
            }
            catch(Exception exception)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), exception);
                results.Add(new ResultItem() { Status = ResultStatus.Error, Message = "Error occured when adding seam: " + exception.Message });
            }

            return null;
        }

        /// <summary>
        /// Rewrites local distance references of a batch of objects into global values with stepped
        /// distances. It acts only when the first object has a position-based path and the batch
        /// qualifies. Start and end positions are each handled only when their reference is not
        /// global.
        /// </summary>
        public static void ConvertPathDefinitionFromLocalToGlobal<T>(IReadOnlyList<T> scantlingsObjects, bool isIncludeStart)
            where T : class, IScantlingsObjectWithPathDefinition
        {
            if (!(scantlingsObjects.FirstOrDefault()?.Path is PathPositions pathPositions))
                return;

            if (ObjectsComeFromWizardAndNeedsAdjustment(scantlingsObjects))
            {
                // The first object's positions act as the template, giving the position index, the
                // step distance and the start coordinate for every object.
                if (!pathPositions.StartPosition.DistanceReference.Value.IsGlobalDistRef())
                    AdjustDistValueFor3DModelScantlingsObjects(scantlingsObjects, pathPositions.StartPosition, isIncludeStart);

                if (!pathPositions.EndPosition.DistanceReference.Value.IsGlobalDistRef())
                    AdjustDistValueFor3DModelScantlingsObjects(scantlingsObjects, pathPositions.EndPosition, isIncludeStart);
            }
        }

        /// <summary>
        /// Marks the first result whose object matches the failed split data by scriptable name or
        /// by Name.
        /// </summary>
        private static void CheckForSplitErrors(List<ResultItem> results, List<MultiSplitData> splitData)
        {
            foreach (MultiSplitData data in  splitData.Where(d => d.SplitHasError))
            {
                ResultItem resultItem = results.FirstOrDefault(r => r.ObjectCreated.ScriptableName == data.Name || (r.ObjectCreated as ScantlingsObjectBase)?.Name == data.Name);
                if (resultItem != null)
                {
                    resultItem.Status = ResultStatus.Error;
                    resultItem.Message = "Error occured when adding object." + "Panel intersection failed. Check if input data is correct.";
                }
            }
        }

        /// <summary>
        /// Copies each successful split curve into the path of the first result matching by
        /// scriptable name or by Name.
        /// </summary>
        private static void CacheSplitCurve(List<ResultItem> results, List<MultiSplitData> splitData)
        {
            foreach (MultiSplitData data in splitData.Where(d => !d.SplitHasError))
            {
                ResultItem resultItem = results.FirstOrDefault(r => r.ObjectCreated.ScriptableName == data.Name || (r.ObjectCreated as ScantlingsObjectBase)?.Name == data.Name);
                if (resultItem?.ObjectCreated is IScantlingsObjectWithPathDefinition { Path: PathPositions path })
                {
                    path.ResultingSplitCurve = data.ResultingSplitCurve;
                }
            }
        }

        /// <summary>
        /// Requires a position-based path and a split plane. Each missing item adds an error result
        /// and returns false. The start and end planes may still be null when a reference cannot be
        /// resolved.
        /// </summary>
        private static bool TryGetSplitDataFromPath<T>(T scantlingsObj, List<ResultItem> results, out MultiSplitData splitData)
            where T : class, IScantlingsObjectWithPathDefinition
        {
            splitData = null;
            PathPositions pathPositions = GetPathPositions(scantlingsObj, results);
            if (pathPositions == null)
                return false;

            PlaneObject splitPlane = GetSplitPlane(scantlingsObj, results);
            if (splitPlane == null)
                return false;

            splitData = new MultiSplitData()
            {
                Name = scantlingsObj.Name,
                StartPlane = GetPlaneReference(pathPositions.StartPosition, splitPlane),
                EndPlane = GetPlaneReference(pathPositions.EndPosition, splitPlane),
                SortCurvePointsBy = GetSortCriterionFromPositions(pathPositions.StartPosition, pathPositions.EndPosition),
                SplitPlane = splitPlane,
                NumberOfPointsPerFace = 6
            };
            return true;
        }
        
        /// <summary>
        /// A batch qualifies when it is a single object defined along a coordinate, or when it
        /// holds more than one position-based path and all of them are Equal to the first.
        /// </summary>
        private static bool ObjectsComeFromWizardAndNeedsAdjustment<T>(IReadOnlyList<T> objs) where T : class, IScantlingsObjectWithPathDefinition
        {
            if (objs == null || !objs.Any())
                return false;

            List<PathPositions> paths = objs.Select(s => s.Path).OfType<PathPositions>().ToList();
            if (IsOneObjectDefinedAsAlongCoordinate(objs))
                return true;

            return paths.Count > 1 && paths.TrueForAll(sp => sp.Equals(paths[0]));
        }

        /// <summary>
        /// Requires exactly one object, a panel that does not create a stiffener topology, and at
        /// least one position with a non-global distance reference.
        /// </summary>
        private static bool IsOneObjectDefinedAsAlongCoordinate<T>(IReadOnlyList<T> scantlingsObjects) where T : class, IScantlingsObjectWithPathDefinition
        {
            if(scantlingsObjects == null || !scantlingsObjects.Any() || scantlingsObjects.Count != 1)
                return false;

            T obj = scantlingsObjects[0];

            if (obj.Panel.DoCreateStiffenerTopology())
                return false;

            if (obj.Path is PathPositions pathPositions)
            {
                return pathPositions.Positions.Any(p => !p.DistanceReference.Value.IsGlobalDistRef());
            }
            return false;
        }

        /// <summary>
        /// For the k-th object, the position at the template's index gets a global reference and
        /// the distance start + step * (k + 1), or start + step * k when isIncludeStart is set.
        /// Example: start 2000 mm, step 600 mm and three objects give 2600, 3200 and 3800 mm, or
        /// 2000, 2600 and 3200 mm with isIncludeStart.
        /// </summary>
        private static void AdjustDistValueFor3DModelScantlingsObjects<T>(IEnumerable<T> scantlingsObjects, Position position, bool isIncludeStart) 
            where T : class, IScantlingsObjectWithPathDefinition
        {
            List<PathPositions> pathPositionsList = scantlingsObjects.Select(s => s.Path).OfType<PathPositions>().ToList();
            // The step is read before the loop, because the template position is itself rewritten
            // in the first iteration.
            double currentDistance = position.DistanceValue.ValueInMillimeter;
            LengthParameter distValueStartPos = position.StartCoordinateReference;
            PathPositions parentPath = position.ParentPath;
            if (parentPath == null) return;

            EnumDistRef distRefType = position.DistanceReference.Value;
            // Every object's path must have a position at this index, or the indexer throws.
            int currentPositionIndex = parentPath.Positions.IndexOf(position);

            for (int i = 0; i < pathPositionsList.Count; i++)
            {
                int addNumber = i;
                PathPositions pathPositions = pathPositionsList[i];

                // Only local references are replaced. Other reference types keep their value.
                switch (distRefType)
                {
                    case EnumDistRef.LOCALX:
                        pathPositions.Positions[currentPositionIndex].DistanceReference.Value = EnumDistRef.GLOBALX;
                        break;
                    case EnumDistRef.LOCALY:
                        pathPositions.Positions[currentPositionIndex].DistanceReference.Value = EnumDistRef.GLOBALY;
                        break;
                    case EnumDistRef.LOCALZ:
                        pathPositions.Positions[currentPositionIndex].DistanceReference.Value = EnumDistRef.GLOBALZ;
                        break;
                }

                if (isIncludeStart)
                    addNumber--;

                // A simple start expression gives a numeric result in mm with at most one decimal,
                // using the invariant culture, for example "2600 mm". Any other expression is
                // extended with "+ n" or "- n" millimetres.
                if (distValueStartPos.HasSimpleExpression())
                {
                    pathPositions.Positions[currentPositionIndex].DistanceValue.Expression =
                        (distValueStartPos.ValueInMillimeter + currentDistance*(addNumber+1)).ToString("0.#", CultureInfo.InvariantCulture) + " mm";
                }
                else if (currentDistance > 0)
                    pathPositions.Positions[currentPositionIndex].DistanceValue.Expression = distValueStartPos.Expression + " + " + (currentDistance * (addNumber + 1)).ToString(CultureInfo.InvariantCulture) + "mm";
                else
                    pathPositions.Positions[currentPositionIndex].DistanceValue.Expression = distValueStartPos.Expression + " - " + (Math.Abs(currentDistance) * (addNumber + 1)).ToString(CultureInfo.InvariantCulture) + "mm";
            }
        }

        /// <summary>
        /// A path that is not position-based adds an error result and returns null.
        /// </summary>
        private static PathPositions GetPathPositions(IScantlingsObjectWithPathDefinition scantlingsObject, List<ResultItem> results)
        {
            PathPositions pathPositions = scantlingsObject.Path as PathPositions;
            if (pathPositions == null)
            {
                results.Add(new ResultItem()
                {
                    Status = ResultStatus.Error, 
                    ObjectCreated = scantlingsObject as PluginModelBase,
                    Message = "Could not create object " + scantlingsObject.Name + " - Wrong path definition type."
                });
            }

            return pathPositions;
        }

        /// <summary>
        /// When only one position has a structure reference, that position's axis is used. When
        /// both or neither have one, the start axis is preferred, then the end axis. The axis
        /// always becomes an increasing criterion.
        /// </summary>
        private static EnumSortCriterion GetSortCriterionFromPositions(Position startPos, Position endPos)
        {
            if (startPos.StructureReference.ReferenceType == StructureReferenceType.Undefined 
                && endPos.StructureReference.ReferenceType != StructureReferenceType.Undefined)
            {
                return ToSortCriterion(endPos.StructureReference.PositionAxis);
            }

            if (startPos.StructureReference.ReferenceType != StructureReferenceType.Undefined
                && endPos.StructureReference.ReferenceType == StructureReferenceType.Undefined)
            {
                return ToSortCriterion(startPos.StructureReference.PositionAxis);
            }

            if (startPos.StructureReference.PositionAxis != EnumCoordinate.Undefined)
            {
                return ToSortCriterion(startPos.StructureReference.PositionAxis);
            }

            if (endPos.StructureReference.PositionAxis != EnumCoordinate.Undefined)
            {
                return ToSortCriterion(endPos.StructureReference.PositionAxis);
            }

            return EnumSortCriterion.Undefined;
        }

        private static EnumSortCriterion ToSortCriterion(EnumCoordinate coordinate)
        {
            return coordinate.ToIncreasingSortCriterion();
        }

        /// <summary>
        /// Finds the limit plane for one end of a path. A planar reference surface is used
        /// directly. A non-planar surface is intersected with the panel's first surface concept. A
        /// coordinate reference becomes an axis plane. An object reference is resolved through its
        /// curve. Returns null when none of these succeed.
        /// </summary>
        private static PlaneObject GetPlaneReference(Position position, PlaneObject splitPlane)
        {
            if (position == null)
                return null;

            if (position.StructureReference.ReferenceSurface.HasValue)
            {
                if (position.StructureReference.ReferenceSurface.Value.Surface.IsPlane(out PlaneObject resultPlane))
                    return resultPlane;
            }

            if (position.StructureReference.ReferenceSurface.HasValue)
            {
                Panel panel = position.GetAncestor<Panel>();
                Surface surfaceRef = position.StructureReference.ReferenceSurface.Value.Surface;
                string name = "";
                Surface targetSurface = panel?.GetSurfaceConceptsOnPanel()?.FirstOrDefault()?.Surface;

                List<Curve> intersection = surfaceRef.IntersectFacetSurfaceSurface(name, targetSurface, EnumSortCriterion.Undefined).Select(e => e.Curve).ToList();
                intersection.ForEach(c => c.CreateCurveSegments());

                if (TryGetLimitPlaneFromIntersectingCurves(position, intersection, panel, splitPlane, out PlaneObject curvePlane))
                {
                    return curvePlane;
                }
            }
            else if (position.StructureReference.ReferenceType == StructureReferenceType.Position && position.StructureReference.PositionCoordinate != null)
            {
                // The coordinate is taken in metres to build the axis plane.
                return new PlaneObject(position.StructureReference.PositionAxis, position.StructureReference.PositionCoordinate.ValueInMeter);
            }
            else if (position.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
            {
                // A same-panel object gives a plane from its curve. An object on another panel
                // that is a Stiffener is tried with its flange curve. Both cases fall back to
                // intersecting the object's curve with the panel surfaces, which must give exactly
                // one point.
                if (ServiceContainer.Current.Resolve<IScriptingService>().GetValue(position.StructureReference.PanelObjectName) is IScantlingsObjectWithPathDefinition scantObject)
                {
                    Panel panel = position.GetAncestor<Panel>();
                    if (panel == scantObject.Panel)
                    {
                        List<Curve> intersection = new List<Curve>() {scantObject.GetCurve() };
                        if (TryGetLimitPlaneFromIntersectingCurves(position, intersection, panel, splitPlane, out PlaneObject curvePlane))
                        {
                            return curvePlane;
                        }
                    }
                    else if (scantObject is Stiffener stiffener)
                    {
                        List<Point3D> intersection = new List<Point3D>();
                        foreach (var surface in panel.GetSurfaces())
                        {
                            List<Point3D> face = surface.IntersectCurve(stiffener.GetFlangeCurve());
                            intersection.AddRange(face);
                        }

                        // Only a single hit defines the plane. No hit or several hits fall through
                        // to the next attempt.
                        if (intersection.Count == 1)
                        {
                            EnumCoordinate crs = position.StructureReference.PositionAxis;
                            return new PlaneObject(crs, intersection[0].GetCoordinate(crs));
                        }
                    }

                    List<Point3D> intersect = new List<Point3D>();
                    foreach (var surface in panel.GetSurfaces())
                    {
                        List<Point3D> face = surface.IntersectCurve(scantObject.GetCurve());
                        intersect.AddRange(face);
                    }

                    if (intersect.Count == 1)
                    {
                        EnumCoordinate crs = position.StructureReference.PositionAxis;
                        return new PlaneObject(crs, intersect[0].GetCoordinate(crs));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries to take a plane from one planar curve first. Otherwise the split plane is
        /// intersected with each curve, and the first hit gives an axis plane at its coordinate on
        /// the position's axis.
        /// </summary>
        private static bool TryGetLimitPlaneFromIntersectingCurves(Position position, List<Curve> curves, Panel panel, PlaneObject splitPlane, out PlaneObject planeObject)
        {
            planeObject = null;
            if (curves == null || curves.Count <= 0)
                return false;

            //If intersection curve is constant in one direction and that direction is the sortCriteria for the object => define plane from curve
            if (TryFindPlaneFromIntersectionCurves(position, panel, curves, out planeObject))
            {
                return true;
            }

            //Intersect the target split plane with the curves and see where it intersects. This is the plane ref to use.
            foreach (Curve reference in curves)
            {

                List<CurvePoint> points = reference?.Intersect(splitPlane, false);
                if (points?.Count > 0)
                {
                    EnumCoordinate crs = position.StructureReference.PositionAxis;
                    planeObject = new PlaneObject(crs, points[0].GetCoordinate(crs));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works only with a single curve that lies in a plane. A plane of constant coordinate on
        /// the position's axis is preferred. Otherwise planes containing the panel are dropped. One
        /// remaining plane is used as it is. With two remaining, the one whose normal is closest to
        /// the position's axis is chosen.
        /// </summary>
        private static bool TryFindPlaneFromIntersectionCurves(Position position, Panel panel, List<Curve> curves, out PlaneObject planeObject)
        {
            if (curves.Count == 1)
            {
                //Try get plane from intersection curve if curve is planar
                if (curves[0]?.IsInPlane(out PlaneObject plane1, out PlaneObject plane2) ?? false)
                {
                    if (plane1 != null)
                    {
                        //Try get plane from curve if plane contains a axis coordinate that is the same as the positions coordinate axis
                        if (plane1.HasConstantCoordinateValue(out EnumIntersectPlane intersectPlane, out double coordinate))
                        {
                            if (intersectPlane.ToEnumCoordinate() == position.StructureReference.PositionAxis)
                            {
                                planeObject = plane1;
                                return true;
                            }
                        }
                        else if (plane2 != null && plane2.HasConstantCoordinateValue(out intersectPlane, out coordinate))
                        {
                            if (intersectPlane.ToEnumCoordinate() == position.StructureReference.PositionAxis)
                            {
                                planeObject = plane2;
                                return true;
                            }
                        }

                        //Check if any of the planes are in the panel plane. 
                        if (IsPanelInPlane(panel, plane1))
                        {
                            // A plane containing the panel cannot limit a path on that panel, so
                            // it is discarded.
                            plane1 = null;
                        }
                        if (plane2 != null && IsPanelInPlane(panel, plane2))
                        {
                            plane2 = null;
                        }

                        //Use remaining valid plane
                        if (plane1 != null && plane2 == null)
                        {
                            planeObject = plane1;
                            return true;
                        }
                        if (plane1 == null && plane2 != null)
                        {
                            planeObject = plane2;
                            return true;
                        }

                        //Determine which plane to return based on plane normal and position axis of curve to get the largest component
                        if (plane1 != null)
                        {
                            // Both planes survived to this point, so the angle between each normal
                            // and the axis decides between them.
                            Vector3D referenceVector = GetPositionAxisVector(position.StructureReference);
                            double angle1 = Vector3D.AngleBetween(plane1.GetNormal(), referenceVector);
                            double angle2 = Vector3D.AngleBetween(plane2.GetNormal(), referenceVector);
                            planeObject = angle2 < angle1 ? plane2 : plane1;
                            return true;
                        }

                    }
                }
            }

            planeObject = null;
            return false;
        }

        /// <summary>
        /// Builds a projection from the plane, using axis and value for axis planes and point and
        /// normal otherwise. It then asks the panel whether it lies in that projection.
        /// </summary>
        private static bool IsPanelInPlane(Panel panel, PlaneObject plane)
        { 
            Projection2D panelProj = new Projection2D();
            if (plane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                panelProj.SetProjection(plane.Axis.ToEnumCoordinate(), plane.Value);
            }
            else if (plane.P1 != null)
            {
                panelProj.SetProjection(plane.P1.Point3D, plane.GetNormal(), default);
            }

            return panel.IsInProjection(panelProj);
        }

        private static Vector3D GetPositionAxisVector(StructureReference structRef)
        {
            switch (structRef.PositionAxis)
            {
                case EnumCoordinate.X:
                    return Vector3D.UnitX;
                case EnumCoordinate.Y:
                    return Vector3D.UnitY;
                case EnumCoordinate.Z:
                    return Vector3D.UnitZ;
                case EnumCoordinate.Undefined:
                default:
                    // An undefined axis gives the default vector.
                    return default;
            }
        }

        /// <summary>
        /// Wraps IntersectionUtilities.GetSplitPlane and records an error result when no plane is
        /// found.
        /// </summary>
        private static PlaneObject GetSplitPlane(IScantlingsObjectWithPathDefinition scantlingsObj, List<ResultItem> results)
        {
            PlaneObject plane = IntersectionUtilities.GetSplitPlane(scantlingsObj);
            if (plane == null)
            {
                results.Add(new ResultItem()
                {
                    Status = ResultStatus.Error, 
                    ObjectCreated = scantlingsObj as PluginModelBase,
                    Message = "Could not create split plane for " + scantlingsObj.Name
                });
            }

            return plane;
        }

        public static EnumCoordinate GetSortCriterionFromPositions(PathPositions path)
        {
            // Unlike the private overload, this reduces the criterion to its axis. Any value not
            // listed below throws.
            switch (GetSortCriterionFromPositions(path.StartPosition, path.EndPosition))
            {
                case EnumSortCriterion.Undefined:
                    return EnumCoordinate.Undefined;
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    return EnumCoordinate.X;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    return EnumCoordinate.Y;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    return EnumCoordinate.Z;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Orthogonal planes follow the start curve's direction at each point. CoordinateAxis
        /// planes are normal to a global axis.
        /// </summary>
        private enum IntersectionPlaneOptions
        {
            Orthogonal = 0,
            CoordinateAxis = 1
        }

        /// <summary>
        /// One interval of one object between two reference curves. The Curve is filled in during
        /// the parallel intersection step of CreateCurves.
        /// </summary>
        private class PlaneCurvePair
        {
            internal PlaneObject Plane { get; set; }
            internal Point3D? StartPoint { get; set; }
            internal Point3D? EndPoint { get; set; }
            internal EnumCoordinate Direction { get; set; }
            internal Curve Curve { get; set; }
            internal bool IsFirst { get; set; }
            internal bool IsLast { get; set; }
        }
    }
}
