using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Defines a ConnectionSurface made up from two base curves.
    /// This is typically used for manual surface creation.
    /// </summary>
    [Serializable]
    public class ConnectionSurface : Surface
    {
        #region Public methods

        /// <summary>
        /// The first base curve for the connection surface.
        /// </summary>
        public Curve BaseCurve1 { get; set; }

        /// <summary>
        /// The second base curve for the connection surface.
        /// </summary>
        public Curve BaseCurve2 { get; set; }

        /// <summary>
        /// Defines whether only one curve should be generated per curve point
        /// on the base curves or if the original connection surface creation method 
        /// (one curve for each set of matching points) should be used.
        /// </summary>
        public bool UseOneGeneratedCurvePerPointOnBaseCurve { get; set; } = true;

        /// <summary>
        /// Generate the intermediate curves that compose the ConnectionSurface.
        /// </summary>
        public void GenerateCurves()
        {
            var bCurveReference1 = AddCurve(BaseCurve1);
            var bCurveReference2 = AddCurve(BaseCurve2);
            bCurveReference1.OnBoundary = true;
            bCurveReference2.OnBoundary = true;

            // Equal point counts allow a direct index-to-index pairing; otherwise points are
            // matched by curve parameter.
            if (BaseCurve1.CurvePoints.Count == BaseCurve2.CurvePoints.Count)
            {
                GenerateCurvesFromBaseCurvesWithSameNumberOfPoints(bCurveReference1, bCurveReference2); // Create intermediate curves that span the distance between the two curves and are divided into the same number of curve points as the two base curves.
            }
            else
            {
                GenerateCurvesFromBaseCurvesWithDifferentNumberOfPoints(bCurveReference1, bCurveReference2); // Create intermediate curves that are associated with points on one base curve.
            }
        }

        /// <summary>
        /// Create intermediate curves that span the distance between the two base curves provided and are divided into
        /// the same number of curve points as the two base curves.
        /// </summary>
        /// <param name="baseCurve1Ref">The first base curve.</param>
        /// <param name="baseCurve2Ref">The second base curve with the same number of curve points as the first base curve.</param>
        private void GenerateCurvesFromBaseCurvesWithSameNumberOfPoints(CurveReference baseCurve1Ref, CurveReference baseCurve2Ref)
        {
            // Orientation is read before any generated curve is built, because building can change
            // the order of points in the base curves and so the first and last points compared
            // here.
            var baseCurvesHaveOppositeOrientation = DoBaseCurvesHaveOppositeOrientation(baseCurve1Ref, baseCurve2Ref); // need to define before generating curve point list, since BuildCurve will set DoSortCurvePoint to false -> may cause order of Points in BaseCurve do change

            var numberOfCurvePointsOnCurve = baseCurve1Ref.Curve.CurvePoints.Count;
            if (UseOneGeneratedCurvePerPointOnBaseCurve)
            {
                for (int i = 0; i < numberOfCurvePointsOnCurve; i++)
                {
                    var curve1Index = i;
                    // With opposite orientation the pairing is reversed, e.g. for 5 points index 1
                    // on curve 1 pairs with index 3 on curve 2.
                    var curve2Index = (baseCurvesHaveOppositeOrientation) ? numberOfCurvePointsOnCurve - 1 - i : i;
                    var genCurveRef = BuildCurve("_genCurve" + i,
                        baseCurve1Ref.Curve.CurvePoints[curve1Index],
                        baseCurve2Ref.Curve.CurvePoints[curve2Index]);

                    // Only the first and last generated curves close the surface sideways, so only
                    // they are marked as boundary.
                    if (i == 0 || i == numberOfCurvePointsOnCurve - 1) genCurveRef.OnBoundary = true;
                }
            }
            else
            {
                // extreme case first curve -> take first curve point from curve1 and last from curve 2
                var curve2Index = (baseCurvesHaveOppositeOrientation) ? numberOfCurvePointsOnCurve - 1 : 0;
                var extremeGenCurveRef1 = BuildCurve("_genCurve0",
                        new CurvePoint(baseCurve1Ref.Curve.CurvePoints[0]),
                        new CurvePoint(baseCurve2Ref.Curve.CurvePoints[curve2Index]));
                extremeGenCurveRef1.OnBoundary = true;

                int curveIdxOffset = 1;
                // Base curves with fewer than 4 points get only the two boundary curves in this
                // mode.
                if (baseCurve1Ref.Curve.CurvePoints.Count > 3) // don't generate internal generated curves for small curves of less than 4 curve points, since these may be lines with just 2 curves
                {
                    var genCurveBaseCurveIndices = GetIndicesForGeneratedInternalCurves(baseCurve1Ref.Curve);
                    for (int i = 0; i < genCurveBaseCurveIndices.Count; i++)
                    {
                        var curve1Index = genCurveBaseCurveIndices[i];
                        // The reversal is applied to the raw point index, so each selected point
                        // on curve 1 pairs with its mirrored point on curve 2.
                        var curve2IndexNew = (baseCurvesHaveOppositeOrientation) ? numberOfCurvePointsOnCurve - 1 - curve1Index : curve1Index;
                        BuildCurve("_genCurve" + curveIdxOffset, new CurvePoint(baseCurve1Ref.Curve.CurvePoints[curve1Index]), new CurvePoint(baseCurve2Ref.Curve.CurvePoints[curve2IndexNew]));
                        curveIdxOffset++;
                    }
                }

                // extreme case last curve -> take last curve point from curve1 and the matching one from curve 2
                var curve1IndexLastCurve = baseCurve1Ref.Curve.CurvePoints.Count - 1;
                var curve2IndexLastCurve = (baseCurvesHaveOppositeOrientation) ? 0 : curve1IndexLastCurve;
                var extremeGenCurveRef2 = BuildCurve("_genCurve" + curveIdxOffset,
                        new CurvePoint(baseCurve1Ref.Curve.CurvePoints[curve1IndexLastCurve]),
                        new CurvePoint(baseCurve2Ref.Curve.CurvePoints[curve2IndexLastCurve]));
                extremeGenCurveRef2.OnBoundary = true;
            }
        }

        /// <summary>
        /// Create intermediate curves that are associated with points on one base curve.
        /// </summary>
        /// <param name="baseCurve1Ref"></param>
        /// <param name="baseCurve2Ref"></param>
        private void GenerateCurvesFromBaseCurvesWithDifferentNumberOfPoints(CurveReference baseCurve1Ref, CurveReference baseCurve2Ref)
        {
            // Starts from the average point count rounded up, e.g. 4 and 7 points give
            // ceiling(5.5) = 6 generated curves including both ends.
            int numberOfGeneratedCurves = (int)Math.Ceiling((baseCurve1Ref.Curve.CurvePoints.Count + baseCurve2Ref.Curve.CurvePoints.Count) / 2.0);

            var baseCurvesHaveOppositeOrientation = DoBaseCurvesHaveOppositeOrientation(baseCurve1Ref, baseCurve2Ref);
            
            // strange case where all curves of the base curve should still get generated curves => could lead to a lot of useless curves being generated e.g. when snapping in a plane...
            if (!UseOneGeneratedCurvePerPointOnBaseCurve && baseCurve1Ref.Curve.CurvePoints.Count > 3) // don't generate internal generated curves for small curves of less than 4 curve points, since these may be lines with just 2 curves
            {
                // The +2 adds the first and last boundary curves to the internal indices.
                numberOfGeneratedCurves = GetIndicesForGeneratedInternalCurves(baseCurve1Ref.Curve).Count + 2;
            }

            CurvePoint startCurvePoint1 = baseCurve1Ref.Curve.CurvePoints[0];
            CurvePoint startCurvePoint2 = (baseCurvesHaveOppositeOrientation) ? baseCurve2Ref.Curve.CurvePoints.Last() : baseCurve2Ref.Curve.CurvePoints.First();
            var extremeGenCurveRef1 = BuildCurve("_genCurve0", new CurvePoint(startCurvePoint1), new CurvePoint(startCurvePoint2)); // build initial generated curve at the start node of the base curves
            extremeGenCurveRef1.OnBoundary = true;

            // Ends are built separately, so the loop only covers interior curves; with 6 curves t1
            // runs 0.2, 0.4, 0.6, 0.8.
            for (int i = 1; i < numberOfGeneratedCurves - 1; i++) // i = 0 is the one just before and i = numberOfGeneratedCurves - 1 the one after generation process
            {
                double t1 = (i / (numberOfGeneratedCurves - 1.0));
                // For opposite orientation curve 2 is walked from its far end so the generated
                // curves do not cross.
                double t2 = baseCurvesHaveOppositeOrientation ? (1.0 - t1) : t1;

                CurvePoint genCurveP1 = new CurvePoint(baseCurve1Ref.Curve.GetPointAtT(t1));
                CurvePoint genCurveP2 = new CurvePoint(baseCurve2Ref.Curve.GetPointAtT(t2));

                // intersect new generated curve on point on baseCurve1 or 2 => may still create warnings due to not ideal orientation!
                var genCurveRef = BuildCurve("_genCurve" + i, genCurveP1, genCurveP2);
                // The generated end points come from parameter positions rather than existing base
                // points, so they are tied to their base curves through IntersectionCurves.
                genCurveRef.Curve.CurvePoints[0].IntersectionCurves.Add(baseCurve1Ref.Curve);
                genCurveRef.Curve.CurvePoints[1].IntersectionCurves.Add(baseCurve2Ref.Curve);
            }
            startCurvePoint1 = baseCurve1Ref.Curve.CurvePoints.Last(); // last curvePoint1
            startCurvePoint2 = (baseCurvesHaveOppositeOrientation) ? baseCurve2Ref.Curve.CurvePoints.First() : baseCurve2Ref.Curve.CurvePoints.Last();
            var extremeGenCurveRef2 = BuildCurve("_genCurve" + (numberOfGeneratedCurves - 1), new CurvePoint(startCurvePoint1), new CurvePoint(startCurvePoint2));
            extremeGenCurveRef2.OnBoundary = true;
        }

        private bool DoBaseCurvesHaveOppositeOrientation(CurveReference baseCurve1Ref, CurveReference baseCurve2Ref)
        {
            var directionVector1 = baseCurve1Ref.Curve.CurvePoints.Last().Point3D - baseCurve1Ref.Curve.CurvePoints.First().Point3D;
            var directionVector2 = baseCurve2Ref.Curve.CurvePoints.Last().Point3D - baseCurve2Ref.Curve.CurvePoints.First().Point3D;
            // Orientation is judged only from the chord between first and last points; an angle of
            // exactly 90 degrees counts as the same orientation.
            return Vector3D.AngleBetween(directionVector1, directionVector2) > 90;
        }


        /// <summary>
        /// Calculate the indices in a baseCurve for which intermediate curves should be generated.
        /// Curve point indices in segments between sharp edges are evenly distributed over their segments
        /// to try to generate a similar amount of intermediate curve points as curve points on the other curve.
        /// </summary>
        /// <param name="baseCurve"></param>
        /// <returns></returns>
        private static List<int> GetIndicesForGeneratedInternalCurves(Curve baseCurve)
        {
            // Curves with fewer than 3 points have no interior indices to pick.
            if (baseCurve.CurvePoints.Count < 3)
            {
                return new List<int>();
            }
            List<int> indices = new List<int>();
            foreach (CurveSegment segment in baseCurve.Segments)
            {
                // TLength is floored, so a segment with TLength below 1 contributes only its end
                // index.
                var tLength = (int)Math.Floor(segment.TLength);
                if (tLength == 0)
                {
                    // Segment only includes one generated curve index
                    indices.Add(segment.EndIndex);
                    continue;
                }
                var segmentPointIndices = new List<int>();
                for (int i = segment.StartIndex; i <= segment.EndIndex; i++)
                {
                    segmentPointIndices.Add(i);
                }
                // Integer division gives the step, e.g. 7 point indices over a TLength of 3 give
                // every 2nd index.
                var generationInterval = segmentPointIndices.Count / tLength;
                var regeneratePointIndices = segmentPointIndices.PickEachNObjectInList(generationInterval); // requires extension method ListExtension.PickEachNObjectInList
                // The segment start equals the previous segment's end, so it is dropped to avoid
                // duplicates.
                regeneratePointIndices.RemoveAt(0); // first value is already included from previous segments (end value)
                indices.AddRange(regeneratePointIndices);
            }
            // The final index is the base curve end, which is already covered by the last boundary
            // curve.
            indices.RemoveAt(indices.Count - 1); // last index from last segment should not be in list of generated indices
            return indices;
        }

        /// <summary>
        /// Remove all generated curves and re-generate them based on BaseCurve1 and BaseCurve2
        /// </summary>
        public void ReGenerateCurves()
        {
            // All references are cleared, including the base curves, because GenerateCurves adds
            // them again.
            CurveReferences.Clear();
            Faces.Clear(); 
            Edges.Clear(); // remove any existing edges
            GenerateCurves();
        }

        /// <summary>
        /// Set new base curves for the connection node surface.
        /// </summary>
        /// <param name="curve1">The first base curve</param>
        /// <param name="curve2">The second base curve</param>
        public void SetBaseCurves(Curve curve1, Curve curve2)
        {
            BaseCurve1 = curve1;
            // Base curves are hidden from graphics since the surface shows them through its own
            // curve references.
            curve1.IncludeInGraphics = false;
            BaseCurve2 = curve2;
            curve2.IncludeInGraphics = false;
        }

        /// <summary>
        /// Initialize a new empty curve inside this ConnectionSurface.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public CurveReference InitializeCurve(string name)
        {
            Curve curve = new Curve
            {
                Name = Name + name,
            };
            return AddCurve(curve);
        }

        /// <summary>
        /// Create an intermediate curve that connects two end points.
        /// </summary>
        /// <param name="name">The name of the new curve.</param>
        /// <param name="point1">The start curve point.</param>
        /// <param name="point2">The end curve point.</param>
        /// <returns></returns>
        public CurveReference BuildCurve(string name, CurvePoint point1, CurvePoint point2)
        {
            CurveReference curveRef = InitializeCurve(name);
            Curve curve = curveRef.Curve;
            curve.IsAutoGenerated = true;
            curve.ProjectionPlane = EnumProjection.XYZ; // All generated curves are 3D, so only there angle is important, computing 2D angle is fine
            curve.CurvePlane = EnumProjection.XYZ;
            // Sorting is turned off so the two points keep the given order from point1 to point2.
            curve.DoSortCurvePoints = false;

            // Copies are added so the base curve points keep their own angle codes while the
            // generated curve uses free angles.
            curve.AddCurvePoint(new CurvePoint(point1) {AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free});
            curve.AddCurvePoint(new CurvePoint(point2) {AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free});
            curve.CreateCurveSegments();
            return curveRef;
        }

        /// <summary>
        /// Used to create a copy of a connection surface.
        /// </summary>
        /// <param name="part">The part that the copy will be put in.</param>
        /// <param name="name">The name of the new surface.</param>
        /// <param name="transInfo">The transformation applied to the surface.</param>
        /// <returns>The copy of the original surface.</returns>
        public override Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            var newClass = new ConnectionSurface {Name = name};
            // A null part is allowed here and leaves the copy unattached.
            part?.Surfaces.Add(newClass);

            var newCurve1 = BaseCurve1.CreateCopy(transInfo, null);
            var newCurve2 = BaseCurve2.CreateCopy(transInfo, null);
            newClass.SetBaseCurves(newCurve1, newCurve2);
            // Base curves are set before CopyFrom, and the generation mode is copied separately
            // afterwards.
            newClass.CopyFrom(this, transInfo, null);
            newClass.UseOneGeneratedCurvePerPointOnBaseCurve = UseOneGeneratedCurvePerPointOnBaseCurve;
            return newClass;
        }


        /// <summary>
        /// This method can be called when we need to create a fresh surface between two curves, and then assign it to a lateral surface 
        /// </summary>
        /// <param name="bCurve1">First reference curve</param>
        /// <param name="bCurve2">Second reference curve</param>
        /// <param name="name">Surface name</param>
        /// <param name="part">Part this surface will belong to</param>
        /// <returns></returns>
        public static ConnectionSurface CreateConnectionSurface(Curve bCurve1, Curve bCurve2, string name, GeometryPart part)
        {
            var surface = new ConnectionSurface { Name = name };
            // Unlike CreateCopy, part must not be null here.
            part.Surfaces.Add(surface);
            surface.SetBaseCurves(bCurve1, bCurve2);
            surface.GenerateCurves();
            surface.PrepareSurfaceMesh();
            return surface;
        }

        /// <summary>
        /// Set the outside of the surface.
        /// </summary>
        public override void SetOutsideAutomatically()
        {
            SetOutsideAutomaticallyUsingBoundingBox();
        }

        #endregion 
    }
}
