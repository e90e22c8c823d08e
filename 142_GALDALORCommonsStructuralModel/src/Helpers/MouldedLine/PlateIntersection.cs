/*
 * Decides, for one end of a 2D plate, which neighbouring plates meet there, which of them run
 * through continuously, and where the plate's actual end point lies.
 * FindRightAndLeftIntersectingSegment sorts rays leaving the intersection point by angle and picks
 * the nearest neighbour on each side of the base plate's tangent. SetContinuities applies a ranked
 * series of rules to choose the continuous plates, then writes the result onto the base plate and
 * every intersecting plate. ComputeActualEndPoints reads LeftPlate, RightPlate and the continuity
 * flag, so it only gives its full result after those two steps have run; it clips the base plate's
 * actual segment against thickness-offset neighbour segments.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers.MouldedLine
{
    internal class PlateIntersection
    {
        /// <summary>
        /// Orders (direction, neighbour) tuples by the angle each direction makes with a start
        /// direction, measured around the +Z normal of a plane through the vertex.
        /// </summary>
        private class Vector2DAtPointComparer : IComparer<Tuple<IVector2D, PlateSegmentPair>>
        {
            private readonly Vector3D startEdgeDirection;
            private readonly Plane projectionPlane;

            /// <summary>
            /// The 2D vertex and start direction are lifted to Z = 0 so the 3D angle helper can be
            /// used.
            /// </summary>
            public Vector2DAtPointComparer(IPoint2D vertex, IVector2D start)
            {
                projectionPlane = new Plane(new Point3D(vertex.X, vertex.Y, 0),
                                                       new Vector3D(0, 0, 1));
                startEdgeDirection = new Vector3D(start.X, start.Y, 0);
            }

            /// <summary>
            /// All compared directions must have squared lengths within SnapSquared of each other,
            /// or sorting throws; null tuples compare as equal.
            /// </summary>
            public int Compare(Tuple<IVector2D, PlateSegmentPair> lhs, Tuple<IVector2D, PlateSegmentPair> rhs)
            {
                if (lhs == null || rhs == null) return 0;
                Vector3D lhsDir = new Vector3D(lhs.Item1.X, lhs.Item1.Y, 0);
                Vector3D rhsDir = new Vector3D(rhs.Item1.X, rhs.Item1.Y, 0);

                if (Math.Abs(rhsDir.LengthSquared - lhsDir.LengthSquared) > Tolerance.SnapSquared)
                {
                    throw new System.Exception("Error sorting Edges around Vertex: Error with directions");
                }

                var lhsAngle = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, lhsDir, projectionPlane.Normal);
                var rhsAngle = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, rhsDir, projectionPlane.Normal);

                // An angle within tolerance of a full turn is treated as 0, so a direction that
                // almost matches the start direction sorts first rather than last.
                if (Math.Abs(lhsAngle - 2 * Math.PI) < Tolerance.Default)
                    lhsAngle = 0;

                if (Math.Abs(rhsAngle - 2 * Math.PI) < Tolerance.Default)
                    rhsAngle = 0;

                if (lhsAngle < rhsAngle)
                    return -1;

                if (lhsAngle > rhsAngle)
                    return 1;
                return 0;
            }
        }

        internal IPlate2DIntersect BasePlate { get; }
        internal EnumPlatePoints PlatePoint { get; }

        /// <summary>
        /// The base plate's first segment for the start end, or its last segment for the end end;
        /// null when there is no base plate.
        /// </summary>
        internal ISegment2D BaseSegment
        {
            get
            {
                if (BasePlate == null) return null;
                return PlatePoint == EnumPlatePoints.StartPoint ? BasePlate.Segments.FirstOrDefault() : BasePlate.Segments.LastOrDefault();
            }
        }

        /// <summary>
        /// The same end selection as BaseSegment, applied to ActualSegments, which
        /// ComputeActualEndPoints clips and reads end points from.
        /// </summary>
        internal ISegment2D BaseActualSegment
        {
            get
            {
                if (BasePlate == null) return null;
                return PlatePoint == EnumPlatePoints.StartPoint ? BasePlate.ActualSegments.FirstOrDefault() : BasePlate.ActualSegments.LastOrDefault();
            }
        }

        /// <summary>
        /// Start of the first segment or end of the last segment, matching the end chosen by
        /// PlatePoint.
        /// </summary>
        internal IPoint2D IntersectionPoint => PlatePoint == EnumPlatePoints.StartPoint ? BasePlate.Segments[0].GetStartPoint() : BasePlate.Segments.Last().GetEndPoint();

        /// <summary>
        /// Maps onto the base plate's start or end continuity flag. A null value means not yet
        /// decided, which SetContinuities relies on to skip work. For any other PlatePoint the
        /// getter returns null and the setter does nothing.
        /// </summary>
        internal bool? IsBasePlateContinuous
        {
            get => PlatePoint == EnumPlatePoints.StartPoint ? BasePlate.IsContinuousAtStart : (PlatePoint == EnumPlatePoints.EndPoint ? BasePlate.IsContinuousAtEnd : null);
            set
            {
                if (PlatePoint == EnumPlatePoints.StartPoint) BasePlate.IsContinuousAtStart = value;
                if (PlatePoint == EnumPlatePoints.EndPoint) BasePlate.IsContinuousAtEnd = value;
            }
        }

        /// <summary>
        /// Becomes true once SetActualIntersectionPoint has written an actual point for this end.
        /// </summary>
        internal bool MouldedPointSet { get; private set; }

        internal List<PlateSegmentPair> IntersectingPlates { get; }

        
        internal readonly HashSet<PlateSegmentPair> ContinuousIntersectingPlates = new HashSet<PlateSegmentPair>();

        /// <summary>
        /// Nearest active neighbour on the counterclockwise side of the base tangent, as chosen by
        /// FindRightAndLeftIntersectingSegment; null until then or when none qualifies.
        /// </summary>
        internal PlateSegmentPair LeftPlate { get; private set; }

        internal PlateSegmentPair RightPlate { get; private set; }

        internal PlateIntersection(IPlate2DIntersect plate, EnumPlatePoints platePoint, List<PlateSegmentPair> intersectingPlates)
        {
            BasePlate = plate;
            PlatePoint = platePoint;
            IntersectingPlates = intersectingPlates;
        }

        /// <summary>
        /// Writes to the base plate's start or end fields. Leaving connectedPlate null clears any
        /// plate previously recorded as connected at that end.
        /// </summary>
        internal void SetActualIntersectionPoint(IPoint2D point, IPlate2DIntersect connectedPlate = null)
        {
            if (PlatePoint == EnumPlatePoints.StartPoint)
            {
                BasePlate.ActualPointStart = point;
                BasePlate.ConnectedPlateAtStart = connectedPlate;
            }
            else
            {
                BasePlate.ActualPointEnd = point;
                BasePlate.ConnectedPlateAtEnd = connectedPlate;
            }
            MouldedPointSet = true;
        }

        /// <summary>
        /// Builds one ray per direction in which a neighbour leaves the intersection point. The
        /// rays are sorted by angle from the base tangent. Left and right are then picked as the
        /// rays on each side whose angle to the tangent is closest to 90 degrees. Rays lying along
        /// the tangent (near 0 or 180 degrees) are ignored.
        /// </summary>
        internal void FindRightAndLeftIntersectingSegment()
        {
            List<Tuple<IVector2D, PlateSegmentPair>> neighbourVectors = new List<Tuple<IVector2D, PlateSegmentPair>>();
            IVector2D intersectionTangentVector = BaseSegment.GetDerivative(IntersectionPoint);
            foreach (PlateSegmentPair psp in IntersectingPlates)
            {
                // Entries with a negative parameter are skipped and contribute no ray.
                if (psp.TAtIntersectionPoint < 0) continue;
                IVector2D neighbourVector = psp.Segment.GetDerivative(psp.TAtIntersectionPoint);
                // A neighbour that starts here already points away from the point along its
                // derivative.
                if (Math.Abs(psp.TAtIntersectionPoint) < Tolerance.Default)
                {
                    neighbourVectors.Add(new Tuple<IVector2D, PlateSegmentPair>(neighbourVector, psp));
                }
                else if (Math.Abs(psp.TAtIntersectionPoint - 1) < Tolerance.Default)
                {
                    neighbourVector.Negate();
                    neighbourVectors.Add(new Tuple<IVector2D, PlateSegmentPair>(neighbourVector, psp));
                }
                else
                {
                    neighbourVectors.Add(new Tuple<IVector2D, PlateSegmentPair>(neighbourVector, psp));
                    Vector2D neighbourVectorTurnedAround = new Vector2D(-neighbourVector.X, -neighbourVector.Y);
                    neighbourVectors.Add(new Tuple<IVector2D, PlateSegmentPair>(neighbourVectorTurnedAround, psp));
                }
            }
            if (neighbourVectors.Count <= 0) return;
            // With a single active ray, the same neighbour is taken for both sides; the loops
            // below can still overwrite this.
            if (neighbourVectors.Count < 2 && IsNeighbourPlateActive(intersectionTangentVector, neighbourVectors[0].Item1))
            {
                LeftPlate = neighbourVectors[0].Item2;
                RightPlate = neighbourVectors[0].Item2;
            }

            Vector2DAtPointComparer vectorComparer = new Vector2DAtPointComparer(IntersectionPoint, intersectionTangentVector);
            neighbourVectors.Sort(vectorComparer);
            PlateSegmentPair leftIntersectionSegment = null;
            PlateSegmentPair rightIntersectionSegment = null;
            IVector2D selectedVectorRight = null;

            // Walks forward in angle order through rays that do not turn clockwise from the
            // tangent, and stops at the first clockwise one. Each step keeps the ray closest to 90
            // degrees, and that ray becomes the left neighbour.
            for (int i = 0; i < neighbourVectors.Count; i++)
            {
                Tuple<IVector2D, PlateSegmentPair> item = neighbourVectors[i];
                if (!IsNeighbourPlateActive(intersectionTangentVector, item.Item1)) continue;

                if (Vector2D.DoTheVectorsTurnClockwise(intersectionTangentVector, item.Item1))
                {
                    break;
                }

                if (selectedVectorRight != null && !IsBetterVector(intersectionTangentVector, selectedVectorRight,
                        item.Item1))
                    continue;
                selectedVectorRight = item.Item1;
                leftIntersectionSegment = item.Item2;

            }

            selectedVectorRight = null;
            // Walks backward from the largest angle through rays that turn clockwise, and stops at
            // the first one that does not. The ray closest to 90 degrees becomes the right
            // neighbour.
            for (int i = neighbourVectors.Count - 1; i >= 0; i--)
            {
                Tuple<IVector2D, PlateSegmentPair> item = neighbourVectors[i];
                if (!IsNeighbourPlateActive(intersectionTangentVector, item.Item1)) continue;

                if (!Vector2D.DoTheVectorsTurnClockwise(intersectionTangentVector, item.Item1))
                {
                    break;
                }

                if (selectedVectorRight != null && !IsBetterVector(intersectionTangentVector, selectedVectorRight,
                        item.Item1))
                {
                    continue;
                }
                selectedVectorRight = item.Item1;
                rightIntersectionSegment = item.Item2;

            }
            // A side with no qualifying ray keeps its previous value, which may be the single-ray
            // choice made above.
            if (leftIntersectionSegment != null) LeftPlate = leftIntersectionSegment;
            if (rightIntersectionSegment != null) RightPlate = rightIntersectionSegment;
        }

        /// <summary>
        /// Angles are in degrees. Returns true only when the new vector is strictly closer to
        /// perpendicular, so on a tie the earlier vector is kept. For example, with the best at 30
        /// and the new at 100, |30-90| = 60 &gt; |100-90| = 10, so the new one wins.
        /// </summary>
        private static bool IsBetterVector(IVector2D startVector, IVector2D bestVector, IVector2D newVector)
        {
            double angleToBestVector = Vector2D.AngleBetween(startVector, bestVector);
            double angleToNewVector = Vector2D.AngleBetween(startVector, newVector);
            return Math.Abs(angleToBestVector - 90) > Math.Abs(angleToNewVector - 90);
        }

        /// <summary>
        /// False when the neighbour lies within ToleranceGrad of 0 or 180 degrees from the start
        /// vector, meaning it runs along the base line rather than across it.
        /// </summary>
        private static bool IsNeighbourPlateActive(IVector2D startVector, IVector2D neighbourVector)
        {
            double angleToNeighbourVector = Vector2D.AngleBetween(startVector, neighbourVector);
            return (Math.Abs(angleToNeighbourVector - 180) > Tolerance.ToleranceGrad && Math.Abs(angleToNeighbourVector) > Tolerance.ToleranceGrad);
        }

        /// <summary>
        /// Chooses the continuous plates through a fixed order of tests, and the first test that
        /// matches decides. The order is: one pair on the same plate, one pair in the same panel,
        /// one pair of the same panel type, any outer-shell plates, one collinear pair, then a
        /// near-orthogonal pair, then geometric fallbacks. It does nothing if continuity is already
        /// set, and marks the base continuous when nothing intersects.
        /// </summary>
        internal void SetContinuities()
        {
            if (IsBasePlateContinuous != null) return;
            if (IntersectingPlates.Count <= 0)
            {
                IsBasePlateContinuous = true;
                return;
            }
            // The base plate joins the candidates as an ordinary entry, paired with its end
            // segment and parameter 0.
            List<PlateSegmentPair> allPlatesAndSegments =
                new List<PlateSegmentPair> { new PlateSegmentPair(BasePlate, BaseSegment, 0) };
            allPlatesAndSegments.AddRange(IntersectingPlates);

            List<IPlate2DIntersect> enoughPlatesFromSamePanelAndPhysicalSurface = new List<IPlate2DIntersect>();
            List<IPlate2DIntersect> enoughPlatesFromSamePanel = new List<IPlate2DIntersect>();
            List<IPlate2DIntersect> enoughPlatesFromSamePanelType = new List<IPlate2DIntersect>();
            List<IPlate2DIntersect> Plates180Degree = new List<IPlate2DIntersect>();
            // Ordered pairs are visited in both directions, so one matching unordered pair adds
            // both of its plates. A count of exactly 2 therefore means exactly one pair matched;
            // for example, the base plate and one neighbour from the same panel give [base,
            // neighbour].
            foreach (PlateSegmentPair obPlateSegment in allPlatesAndSegments)
            {
                IVector2D intersectionTangentVector = obPlateSegment.Segment.GetDerivative(IntersectionPoint);
                foreach (PlateSegmentPair plateSegment in allPlatesAndSegments)
                {
                    if (obPlateSegment == plateSegment) continue;
                    if (obPlateSegment.Plate == plateSegment.Plate)
                    {
                        enoughPlatesFromSamePanelAndPhysicalSurface.Add(obPlateSegment.Plate);
                    }
                    if (obPlateSegment.Plate.ParentPanel == plateSegment.Plate.ParentPanel)
                    {
                        enoughPlatesFromSamePanel.Add(obPlateSegment.Plate);
                    }
                    if (PanelSameFunctionTypeAndFunctionTypeLevel2(obPlateSegment.Plate.ParentPanel, plateSegment.Plate.ParentPanel))
                    {
                        enoughPlatesFromSamePanelType.Add(obPlateSegment.Plate);
                    }
                    IVector2D tangentVector = plateSegment.Segment.GetDerivative(IntersectionPoint);
                    // Tangents that point the same way or opposite ways both fold to near zero, so
                    // this collects collinear plates.
                    double intersectionAngle = RotateAngleToPlusMinus180(Vector2D.AngleBetween(intersectionTangentVector, tangentVector));
                    if (Math.Abs(intersectionAngle) < Tolerance.MinAngleGrad)
                    {
                        Plates180Degree.Add(obPlateSegment.Plate);
                    }
                }
            }

            if (enoughPlatesFromSamePanelAndPhysicalSurface.Count == 2)
            {
                SetContinuitiesForListofPlates(enoughPlatesFromSamePanelAndPhysicalSurface);
                return;
            }

            if (enoughPlatesFromSamePanel.Count == 2)
            {
                SetContinuitiesForListofPlates(enoughPlatesFromSamePanel);
                return;
            }

            if (enoughPlatesFromSamePanelType.Count == 2)
            {
                SetContinuitiesForListofPlates(enoughPlatesFromSamePanelType);
                return;
            }

            List<IPlate2DIntersect> outerShellPlates = new List<IPlate2DIntersect>();
            foreach (PlateSegmentPair plateSegmentPair in allPlatesAndSegments)
            {
                if (ParentPanelIsOuterShell(plateSegmentPair.Plate))
                {
                    outerShellPlates.Add(plateSegmentPair.Plate);
                }
            }

            // Every outer-shell plate is made continuous, whatever their number.
            if (outerShellPlates.Count > 0)
            {
                SetContinuitiesForListofPlates(outerShellPlates);
                return;
            }

            if (Plates180Degree.Count == 2)
            {
                SetContinuitiesForListofPlates(Plates180Degree);
                return;
            }

            PlateSegmentPair plateWithFirstCloestToOrto = null;
            double angelToOrto = Double.MaxValue;
            // Among tangents whose X component exceeds Snap, picks the one with the smallest
            // absolute Y component; on a tie, the first such candidate is kept.
            foreach (PlateSegmentPair plateSegmentPair in allPlatesAndSegments)
            {
                IVector2D tangentVector = plateSegmentPair.Segment.GetDerivative(IntersectionPoint);
                if (Math.Abs(tangentVector.X) > Tolerance.Snap)
                {
                    double newAngelToOrto = Math.Abs(tangentVector.Y);
                    if (newAngelToOrto < angelToOrto)
                    {
                        angelToOrto = newAngelToOrto;
                        plateWithFirstCloestToOrto = plateSegmentPair;
                    }
                }
            }

            // With more than two plates of the same panel type, pairs the chosen plate with the
            // candidate whose folded angle to it is smallest and no more than 45 degrees plus
            // tolerance. For example, angles 10, 30 and 5 select the 5-degree plate. Equal angles
            // let the later candidate win.
            if (enoughPlatesFromSamePanelType.Count > 2 && plateWithFirstCloestToOrto != null)
            {
                IVector2D tangentVectorFirstOrto = plateWithFirstCloestToOrto.Segment.GetDerivative(IntersectionPoint);
                PlateSegmentPair bestSecondPlate = null;
                double minAngle = 180 + Tolerance.ToleranceGrad;
                double maxAngle = 45 + Tolerance.ToleranceGrad;
                foreach (PlateSegmentPair plateSegmentPair in allPlatesAndSegments)
                {
                    if (plateSegmentPair == plateWithFirstCloestToOrto) continue;
                    IVector2D tangentVector = plateSegmentPair.Segment.GetDerivative(IntersectionPoint);

                    double angle = Math.Abs(RotateAngleToPlusMinus180(Vector2D.AngleBetween(tangentVectorFirstOrto, tangentVector)));
                    if (angle > maxAngle) continue;
                    if (angle > minAngle) continue;
                    bestSecondPlate = plateSegmentPair;
                    minAngle = angle;
                }

                if (bestSecondPlate != null)
                {
                    SetContinuitiesForListofPlates(new List<IPlate2DIntersect> { plateWithFirstCloestToOrto.Plate, bestSecondPlate.Plate });
                    return;
                }

            }

            // The base end meets one plate on both sides, and the point is away from both ends of
            // that plate's segment, so the other plate runs through and the base stops here.
            if (RightPlate != null && LeftPlate != null && RightPlate.Plate == LeftPlate.Plate &&
                IntersectionPoint.DistanceToSquared(RightPlate.Segment.GetStartPoint()) >= Tolerance.SnapSquared &&
                IntersectionPoint.DistanceToSquared(RightPlate.Segment.GetEndPoint()) >= Tolerance.SnapSquared)
            {
                IsBasePlateContinuous = false;
                return;
            }
            
            if (IntersectionPoint.DistanceToSquared(BaseSegment.GetStartPoint()) < Tolerance.SnapSquared || IntersectionPoint.DistanceToSquared(BaseSegment.GetEndPoint()) < Tolerance.SnapSquared)
            {
                // Applies only when exactly one neighbour exists and a near-orthogonal candidate
                // was found. That candidate alone is made continuous, and it may be the base plate
                // itself.
                if (allPlatesAndSegments.Count == 2 && plateWithFirstCloestToOrto != null) //Only one plate intersecting the base plate AND base plate connects at one of its outer ends.
                {
                    SetContinuitiesForListofPlates(new List<IPlate2DIntersect>
                    {
                        plateWithFirstCloestToOrto.Plate
                    });
                    return;
                }
            }
            // Fallback: only the base plate runs through.
            SetContinuitiesForListofPlates(new List<IPlate2DIntersect> { BasePlate });
            return;
        }

        /// <summary>
        /// Results are not folded into ±180 exactly: angles above 180 get 180 subtracted, so callers
        /// only rely on the near-zero case.
        /// </summary>
        internal double RotateAngleToPlusMinus180(double angle)
        {
            // Examples: -370 becomes -10, -200 becomes -20, 350 becomes -10 and 200 becomes 20.
            if (angle < -360 + Tolerance.ToleranceGrad)
            {
                return angle + 360;
            }
            else if (angle < -180 + Tolerance.ToleranceGrad)
            {
                return angle + 180;
            }
            else if (angle > 360 - Tolerance.ToleranceGrad)
            {
                return angle - 360;
            }
            else if (angle > 180 - Tolerance.ToleranceGrad)
            {
                return angle - 180;
            }
            else return angle;
        }

        /// <summary>
        /// Base continuity is membership in the list. The final loop writes true or false to every
        /// intersecting plate, so plates left out of the list are explicitly marked discontinuous
        /// at this point.
        /// </summary>
        internal void SetContinuitiesForListofPlates(List<IPlate2DIntersect> plates)
        {
            IsBasePlateContinuous = plates.Contains(BasePlate);
            if (RightPlate != null && plates.Contains(RightPlate.Plate))
            {
                RightPlate.Plate.SetContinuityAtPoint(IntersectionPoint, true);
            }
            if (LeftPlate != null && plates.Contains(LeftPlate.Plate))
            {
                LeftPlate.Plate.SetContinuityAtPoint(IntersectionPoint, true);
            }
            foreach (PlateSegmentPair plateSegment in IntersectingPlates)
            {
                plateSegment.Plate.SetContinuityAtPoint(IntersectionPoint, plates.Contains(plateSegment.Plate));
            }
        }

        /// <summary>
        /// Equal panels match. Two outer-shell panels match, while a shell panel and a non-shell
        /// panel do not. Non-Panel types never match unless they are the same instance.
        /// </summary>
        private static bool PanelSameFunctionTypeAndFunctionTypeLevel2(IPanel panel1, IPanel panel2)
        {
            if (panel1 == panel2)
            {
                return true;
            }

            if (!(panel1 is Panel p1))
            {
                return false;
            }

            if (!(panel2 is Panel p2))
            {
                return false;
            }

            bool isp1Hull = p1.IsOuterShell;
            bool isp2Hull = p2.IsOuterShell;

            //Same condtion
            if (isp1Hull && isp2Hull)
            {
                return true;
            }

            if (isp1Hull || isp2Hull)
            {
                return false;
            }

            // The level-2 check is independent of which function type matched, so the panels match
            // when they share at least one function type and at least one level-2 type.
            foreach (EnumSurfaceFunctionType enumSurfaceFunctionType in p1.FunctionTypes)
            {
                if (!p2.FunctionTypes.Contains(enumSurfaceFunctionType))
                {
                    continue;
                }

                foreach (EnumSurfaceFunctionTypeLevel2 functionTypesLevel2 in p1.FunctionTypesLevel2)
                {
                    if (p2.FunctionTypesLevel2.Contains(functionTypesLevel2))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool ParentPanelIsOuterShell(IPlate2DIntersect plate)
        {
            return plate.ParentPanel is Panel p && p.IsOuterShell;
        }

        private static Plate GetContinuousPlateAtIntersectionBasedOnGeometry(IPlate2DIntersect plate1_2D, IPlate2DIntersect plate2_2D)
        {
            if (!(plate1_2D is Plate2DIntersect sppb1)) return null;
            if (!(plate2_2D is Plate2DIntersect sppb2)) return null;
            Plate plate1 = sppb1.Plate;
            Plate plate2 = sppb2.Plate;
            if (plate1 == null || plate2 == null) return null;
            List<SurfaceConceptBase> panel1SurfaceConcepts = plate1.ParentGroup.ParentPanel.GetSurfaceConceptsOnPanel();
            List<SurfaceConceptBase> panel2SurfaceConcepts = plate2.ParentGroup.ParentPanel.GetSurfaceConceptsOnPanel();

            for (int i = 0; i < panel1SurfaceConcepts.Count; i++)
            {
                for (int j = i + 1; j < panel2SurfaceConcepts.Count; j++)
                {
                    if (panel1SurfaceConcepts[i].IsDirectlyLimitedBy(panel2SurfaceConcepts[j]))
                    {
                        return plate2;
                    }

                    if (panel2SurfaceConcepts[j].IsDirectlyLimitedBy(panel1SurfaceConcepts[i]))
                    {
                        return plate1;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// The base plate's material side decides which neighbours can clip it. Centre material
        /// uses the requested side, MouldedRight uses only the left neighbour and MouldedLeft uses
        /// only the right one. Any other case returns null and no connected plate.
        /// </summary>
        private ISegment2D GetIntersectionSegment(bool left, out IPlate2DIntersect conectedPlate)
        {
            ISegment2D intersectingSegment = null;
            conectedPlate = null;
            if (BasePlate.MaterialSide == EnumMaterialSides2D.Centre)
            {
                if (left)
                {
                    intersectingSegment = GetThicknessOffsetSegment(LeftPlate);
                    conectedPlate = LeftPlate?.Plate;
                }
                else
                {
                    intersectingSegment = GetThicknessOffsetSegment(RightPlate);
                    conectedPlate = RightPlate?.Plate;
                }
            }
            else if (BasePlate.MaterialSide == EnumMaterialSides2D.MouldedRight && left)
            {
                intersectingSegment = GetThicknessOffsetSegment(LeftPlate);
                conectedPlate = LeftPlate?.Plate;
            }
            else if (BasePlate.MaterialSide == EnumMaterialSides2D.MouldedLeft && !left)
            {

                intersectingSegment = GetThicknessOffsetSegment(RightPlate);
                conectedPlate = RightPlate?.Plate;
            }
            return intersectingSegment;
        }

        /// <summary>
        /// A continuous base keeps its unclipped actual end. Otherwise the left offset segment is
        /// tried first, then the right, and the first successful intersection becomes the end point
        /// together with that neighbour. If neither intersects, the unclipped end is used with no
        /// connected plate.
        /// </summary>
        internal void ComputeActualEndPoints()
        {
            if (BaseActualSegment == null) return;
            if (IsBasePlateContinuous == true)
            {
                SetActualIntersectionPoint(GetPoint(BaseActualSegment, PlatePoint));
                return;
            }

            IPlate2DIntersect conectedPlateLeft;
            var leftSegment = GetIntersectionSegment(true, out conectedPlateLeft);
            if (leftSegment != null)
            {
                if (BaseActualSegment.Intersect(leftSegment, out IPoint2D intersection))
                {
                    SetActualIntersectionPoint(intersection, conectedPlateLeft);
                    return;
                }
            }

            IPlate2DIntersect conectedPlateRight;
            var rightSegment = GetIntersectionSegment(false, out conectedPlateRight);
            if (rightSegment != null)
            {
                if (BaseActualSegment.Intersect(rightSegment, out IPoint2D intersection))
                {
                    SetActualIntersectionPoint(intersection, conectedPlateRight);
                    return;
                }
            }

            SetActualIntersectionPoint(GetPoint(BaseActualSegment, PlatePoint));
        }

        private static IPoint2D GetPoint(ISegment2D segment, EnumPlatePoints platePoint)
        {
            return platePoint == EnumPlatePoints.StartPoint ? segment.GetStartPoint() : segment.GetEndPoint();
        }

        /// <summary>
        /// At the start end the derivative is negated, so in both cases the vector points in the
        /// direction the base plate travels as it arrives at the point. The result then says on
        /// which side of the neighbour's direction it lands.
        /// </summary>
        private bool IsBaseSegmentHittingRightSideOfIntersectingSegment(ISegment2D intersectingSegment)
        {
            if (BaseSegment == null || intersectingSegment == null) return false;
            var baseSegmentVector = BaseSegment.GetDerivative(IntersectionPoint);
            if (PlatePoint == EnumPlatePoints.StartPoint) baseSegmentVector.Negate();
            var intersectingSegmentVector = intersectingSegment.GetDerivative(IntersectionPoint);
            return Vector2D.DoTheVectorsTurnClockwise(baseSegmentVector, intersectingSegmentVector);
        }

        /// <summary>
        /// Shifts the neighbour's line toward the side the base hits, by the material thickness
        /// lying on that side. Thickness is divided by 1000 (12 mm becomes 0.012). Centre material
        /// shifts by half, and moulded material lying on the hit side shifts by the full thickness.
        /// Otherwise the segment is returned unshifted.
        /// </summary>
        private ISegment2D GetThicknessOffsetSegment(PlateSegmentPair pair)
        {
            if (pair?.Segment == null) return null;
            var thickness = pair.Plate.ThicknessInMM / 1000d;
            var rightSide = IsBaseSegmentHittingRightSideOfIntersectingSegment(pair.Segment);
            if (pair.Plate.MaterialSide == EnumMaterialSides2D.Centre)
            {

                return pair.Segment.CreateParallelSegment(rightSide, thickness / 2);
            }
            else if (rightSide && pair.Plate.MaterialSide == EnumMaterialSides2D.MouldedLeft)
            {
                return pair.Segment.CreateParallelSegment(true, thickness);
            }
            else if (!rightSide && pair.Plate.MaterialSide == EnumMaterialSides2D.MouldedRight)
            {
                return pair.Segment.CreateParallelSegment(false, thickness);
            }
            return pair.Segment;
        }
    }
}
