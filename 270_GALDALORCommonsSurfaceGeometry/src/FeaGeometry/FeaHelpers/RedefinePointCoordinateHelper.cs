/*
 * Resolves FEA point coordinates by treating planes as constraints. Planes are first gathered from
 * the bow and stern limits, from flat faces and from axis values that many points share, and
 * points and planes are linked in both directions. Then a loop alternates between two steps:
 * points with three independent planes flagged IsRedefined get their coordinates redefined, and
 * those points in turn let planes not yet flagged be refined from three or more redefined points.
 * Points still unresolved when the loop stops are redefined from whatever planes they carry.
 * Further service methods extend faces that cross the hull form and snap edge end X values to two
 * decimals.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers
{
    public static class RedefinePointCoordinateHelper
    {
        #region main-method
        /// <summary>
        /// Loop for redefining points on undefined plane basis till all have x, y, z (non N)
        /// Involving major plane & inner plane points
        /// </summary>
        public static void ReDefinePointCoordinates(List<FeaPoint> feaPoints, List<FeaFace> faces, double bowLimit, double sternLimit)
        {
            // The same accuracy is passed to every ReDefineCoordinates call, both inside the loop
            // and in the final pass.
            var pointCoordinateAccuracy = Tolerance.FeaRedefinePointAccuracy;

            // initiate all undefined (non major) by  closest x, y or z major plane and all planes (major & undefined)
            var allPlanes = InitializePlanesPointsFaces(feaPoints, faces, bowLimit, sternLimit);

            //now snap, i.e. set planes on points already having all ccord defined (only major)
            SnapPointOntoPlanes(feaPoints, allPlanes);

            var newFixedPlanes = new List<FeaPlane>();

            // Capping the number of passes at the number of points makes the loop end even if each
            // pass keeps returning planes.
            var loopCount = 0;
            // The seed is every plane flagged at initialization: bow, stern, major face planes and
            // popular axis planes.
            newFixedPlanes = allPlanes.Where(x => x.IsRedefined).ToList(); // first pass only major planes

            do
            {
                // set undef points to new fixed
                var newFixedPoints = SetNewFixedPoints(feaPoints, pointCoordinateAccuracy, newFixedPlanes);

                // set and return newly fixed planes
                newFixedPlanes = SetNewFixedPlanes(allPlanes, newFixedPoints);
                // Each pass runs points first and then planes, because SetNewFixedPlanes only
                // examines planes through the points just fixed.
                loopCount++;
            }
            while (newFixedPlanes.Count > 0 && loopCount < feaPoints.Count);

            // The fallback uses all planes of the point, flagged or not, and however many there
            // are.
            feaPoints.Where(x => !x.IsRedefined).ToList()
                .ForEach(x => x.ReDefineCoordinates(x.FeaPlanes, pointCoordinateAccuracy));
        }

        /// <summary>
        /// snap point onto plane if point lays on plane but unconnected
        /// </summary>
        private static void SnapPointOntoPlanes(List<FeaPoint> feaPoints, List<FeaPlane> feaPlanes)
        {
            // This costs points times planes, and each pair is tested once.
            foreach (var point in feaPoints)
            {
                foreach (var plane in feaPlanes)
                {
                    if (!point.FeaPlanes.Contains(plane))
                    {
                        // The threshold is a tenth of Tolerance.Snap and the distance is taken as
                        // an absolute value, so points on either side of the plane qualify.
                        if (Math.Abs(plane.NhPlane.DistanceTo(point.Point3D)) < Tolerance.Snap / 10)
                        {
                            // The link is made in both directions, so later lookups work from the
                            // point side and from the plane side.
                            point.FeaPlanes.Add(plane);
                            plane.FeaPoints.Add(point);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Change non-fixed planes into fixed ones if 3 planes can be added to the point coords
        /// </summary>
        private static List<FeaPlane> SetNewFixedPlanes(List<FeaPlane> feaPlanes, List<FeaPoint> newFixedPoints)
        {
            var newFixedPlanes = new List<FeaPlane>();
            var planesToCheck = feaPlanes.Where(x => !x.IsRedefined).ToList();
            // An empty result here is the only way this method returns no planes, which ends the
            // loop in ReDefinePointCoordinates.
            if (planesToCheck.Count() == 0) return newFixedPlanes;

            foreach (var plane in planesToCheck)
            {
                // Only planes that touch a point fixed in this pass can have gained new
                // information.
                if (plane.FeaPoints.Any(p => newFixedPoints.Contains(p)))
                {
                    // Distinct keeps a point listed twice on the plane from counting twice toward
                    // the minimum of three.
                    var pnts = plane.FeaPoints.Where(x => x.IsRedefined).Distinct().ToList();
                    // Because && short-circuits, RefineCoordinates is called only when at least
                    // three redefined points exist.
                    if (pnts.Count() > 2 && plane.RefineCoordinates(pnts))
                    {
                        newFixedPlanes.Add(plane);
                    }
                }
            }

            // When no plane could be refined but unflagged planes remain, one plane is forced so
            // that the next pass has something to work from.
            if (newFixedPlanes.Count == 0)
            {
                // this is needed. Here may be some planes relating to newFixedPoints, but they cannot determine the plane. But some inner planes can determine.
                var undefPlaneCandi = planesToCheck.OrderBy(x => x.GetMajorPlaneIndex()).ThenByDescending(x => x.FeaPoints.Count).ToList();
                var undefPlane = undefPlaneCandi.First();
                var pnts = undefPlane.FeaPoints.Where(x => x.IsRedefined).Distinct().ToList();
                undefPlane.ResetByLessThan3Points(pnts);
                newFixedPlanes.Add(undefPlane);
            }

            return newFixedPlanes;
        }

        /// <summary>
        /// Get all the undefined points (connected to newly fixedplanes) having 3 or more defined plabnes
        /// Now redefine pointcoords
        /// </summary>
        private static List<FeaPoint> SetNewFixedPoints(List<FeaPoint> allPoints, int pointCoordinateAccuracy, List<FeaPlane> newFixedPlanes)
        {
            var newFixedPoints = new List<FeaPoint>();
            // The query is materialized with ToList before the body runs, so redefining points
            // inside the loop does not affect which points are visited.
            foreach (var undefPoint in allPoints
                .Where(y => y.IsRedefined == false && y.FeaPlanes.Any(p => newFixedPlanes.Contains(p))).ToList())
            {
                // Only planes already flagged IsRedefined count as constraints on the point.
                var fixedPlanes = undefPoint.FeaPlanes.Where(x => x.IsRedefined).ToList();

                // The count check skips the normal test when fewer than three flagged planes
                // exist. ReDefineCoordinates still receives every flagged plane, not just the
                // three independent ones.
                if (fixedPlanes.Count > 2 && GetPlanesCanDefinePoint(fixedPlanes).Count > 2)
                {
                    undefPoint.ReDefineCoordinates(fixedPlanes, pointCoordinateAccuracy);
                    // Collected so that SetNewFixedPlanes looks only at planes through these
                    // points.
                    newFixedPoints.Add(undefPoint);
                }
            }
            return newFixedPoints;
        }

        /// <summary>
        /// Get three planes which can overall determin a point
        /// </summary>
        private static List<FeaPlane> GetPlanesCanDefinePoint(List<FeaPlane> planCandis)
        {
            // The selection is greedy and in input order, and stops at three planes because no
            // branch handles a count of three.
            var goodPlanes = new List<FeaPlane>();
            var planNormalList = new List<Vector3D>();
            foreach (var plane in planCandis)
            {
                // Only the normal matters here, so two planes with parallel normals count as one
                // direction whatever their offsets.
                var normCand = plane.NhPlane.Normal;
                if (goodPlanes.Count == 0)
                {
                    goodPlanes.Add(plane);
                    planNormalList.Add(normCand);
                }
                else if (goodPlanes.Count == 1)
                {
                    // The cross product is zero exactly when the normals are parallel, and a
                    // non-zero result is also the direction of the line where the two planes meet.
                    var otherNormal = Vector3D.CrossProduct(normCand, planNormalList[0]); // two planes since cross product is non null
                    if (otherNormal != Vector3D.Zero)
                    {
                        goodPlanes.Add(plane);
                        planNormalList.Add(normCand);
                        // The list now holds the first normal, the second normal and the line
                        // direction, which the third check reads as index 2.
                        planNormalList.Add(otherNormal);
                    }
                }
                else if (goodPlanes.Count == 2)
                {
                    // Example with normals X and Y stored, so the line is (0,0,-1): Z gives
                    // crosses (0,-1,0) and (1,0,0), and both cross the line non-zero, so Z is
                    // accepted. A normal of (1,1,0) gives (0,0,1) and (0,0,-1), whose cross with
                    // the line is zero, so it is rejected because the three planes would meet in a
                    // line rather than a point.
                    var normCand1 = Vector3D.CrossProduct(planNormalList[0], normCand); // three planes
                    var normCand2 = Vector3D.CrossProduct(planNormalList[1], normCand);
                    if (Vector3D.CrossProduct(planNormalList[0], normCand) != Vector3D.Zero
                        && Vector3D.CrossProduct(planNormalList[1], normCand) != Vector3D.Zero
                        && normCand1 != Vector3D.Zero
                        && normCand2 != Vector3D.Zero
                        && Vector3D.CrossProduct(planNormalList[2], normCand1) != Vector3D.Zero
                        && Vector3D.CrossProduct(planNormalList[2], normCand2) != Vector3D.Zero)
                    {
                        goodPlanes.Add(plane);
                    }
                }
            }
            return goodPlanes;
        }
        #endregion

        #region service-method

        /// <summary>
        /// extend FEA faces which are inside the hullform
        /// only for flat pp face
        /// </summary>
        /// <param name="faces">FEA faces</param>
        public static List<FeaFace> ExtendInnerPlateIntersectingHullForm
            (List<FeaFace> faces,
            List<FeaCurve> hullformTopCurves)
        {
            // The new list keeps the input order and holds exactly one face for each input face.
            // The input list itself is untouched, but faces may have IntersectingHullForm cleared.
            var newFeaFaces = new List<FeaFace>();
            foreach (var fea in faces)
            {
                // Only faces that cross the hull form and already pass QualityCheck are tried for
                // extension.
                if (fea.IntersectingHullForm && fea.QualityCheck())
                {
                    var extFace = fea.GetExtendedFaceOutsideHullForm(hullformTopCurves);
                    if (extFace.QualityCheck())
                    {
                        newFeaFaces.Add(extFace);
                    }
                    else
                    {
                        // If the extension fails the check, the original face is kept and the flag
                        // is cleared, so later steps treat it as not intersecting.
                        fea.IntersectingHullForm = false;
                        newFeaFaces.Add(fea);
                    }
                }
                else
                {
                    newFeaFaces.Add(fea);
                }
            }
            return newFeaFaces;
        }

        /// <summary>
        /// snap points to a major plane (when x.xxxx means x.xx)
        /// above are applied for ends only
        /// </summary>
        internal static void SnapFaceEndsToMajorAxis(List<FeaFace> innerFaces)
        {
            //this snap may break the relation between fea-hullform.
            //but should create better mapping since it has to be interpollated by panels and thus only suited for smoother curves
            //it's for hard edges that this does something
            foreach (var fea in innerFaces)
            {
                foreach (var edge in fea.FeaEdges)
                {
                    // The step of Count-1 visits only the first and last points. With two points
                    // the step is 1, giving indices 0 and 1.
                    for (int i = 0; i < edge.FeaPoints.Count; i += (edge.FeaPoints.Count - 1))
                    {
                        
                        // Only the X coordinate is snapped here, and the edge's name and code are
                        // reset only when a point actually moved.
                        if (RestCoordinateXYZ(edge.FeaPoints[i], EnumCoordinate.X))
                            edge.ResetNameAndCode();
                    }
                }
            }
        }

        private static bool RestCoordinateXYZ(FeaPoint pnt, EnumCoordinate enumCoord)
        {
            // Any value other than X or Y, including Undefined, reads Z.
            var val = enumCoord == EnumCoordinate.X ? pnt.X : enumCoord == EnumCoordinate.Y ? pnt.Y : pnt.Z;
            var newVal = Math.Round(val, 2);
            var diff = Math.Abs(val - newVal);
            // The value is written only when rounding changes it by less than Tolerance.Snap. For
            // example, 12.3449 becomes 12.34 with a difference of 0.0049, provided that is below
            // the snap tolerance. Values already at two decimals have a difference of 0 and return
            // false.
            if (diff > 0 && diff < Tolerance.Snap)
            {
                pnt.SetPoint3D(enumCoord, newVal);
                return true;
            }
            return false;
        }

        private static List<FeaPlane> InitializePlanesPointsFaces(List<FeaPoint> points, List<FeaFace> faces, double bowLimit, double sternLimit)
        {
            // Bow and stern planes have a +X normal at the given X values. They are flagged up
            // front so they seed the first pass.
            var bowPlane = new FeaPlane(new OBBEBEX.One.Geometry.Plane(new Point3D(bowLimit, 0, 0), new Vector3D(1, 0, 0)));
            var sternPlane = new FeaPlane(new OBBEBEX.One.Geometry.Plane(new Point3D(sternLimit, 0, 0), new Vector3D(1, 0, 0)));
            bowPlane.IsRedefined = true;
            sternPlane.IsRedefined = true;
            var feaPlanes = new List<FeaPlane>() { bowPlane, sternPlane };

            foreach (var face in faces)
            {
                // Faulty faces and curved faces contribute no plane.
                if (face.FeaFaceType != EnumFeaFaceType.Faulty && face.IsPlane)
                {
                    var facePnts = FeaGeometryHelper.GetSnappedPointsFromFaces(new List<FeaFace>() { face }, true, false);
                    // Face points are mapped onto the instances in the shared points list, so
                    // plane links land on the objects the loop later updates.
                    var pnts = points.Where(x => facePnts.Any(y => y.IsSameFeaPoint(x))).ToList();

                    // The plane passes through the first point of the first edge, with a normal
                    // rounded to the default point accuracy.
                    var plane = GetPlaneFromFace(face, Tolerance.FeaDefaultPointAccuracy);

                    // Rounding the coefficients lets nearly identical planes from different faces
                    // be matched by IsSameOrReversed below.
                    plane = RoundPlaneABCD(plane);

                    var feaPlane = new FeaPlane(plane);

                    // An existing plane that is the same or reversed is reused, so faces that
                    // share a plane share a single FeaPlane object.
                    var feaPlaneCandi = feaPlanes.Where(x => x.IsSameOrReversed(feaPlane)).ToList();
                    if (feaPlaneCandi.Count > 0)
                    {
                        var thisPlane = feaPlaneCandi.First();
                        SetFeaPlaneToPoints(thisPlane, pnts);
                        face.FeaPlane = thisPlane;
                        thisPlane.FeaFaces.Add(face);
                    }
                    else
                    {
                        // New planes are flagged only when IsMajorPlane is true. Other face planes
                        // start unresolved and must be fixed by the loop.
                        if (feaPlane.IsMajorPlane)
                        {
                            feaPlane.IsRedefined = true;
                        }

                        face.FeaPlane = feaPlane;
                        SetFeaPlaneToPoints(feaPlane, pnts);

                        feaPlanes.Add(feaPlane);
                        feaPlane.FeaFaces.Add(face);
                    }
                }
            }

            //also add fea edges and points on bow and stern limit plane
            foreach (var point in points)
            {
                // Points within Tolerance.Snap of a limit X get the limit plane on the point side
                // only. The plane's FeaPoints list is not extended here.
                if (Math.Abs(point.X - bowLimit) < Tolerance.Snap)
                {
                    if (!point.FeaPlanes.Any(p => p.IsSameOrReversed(bowPlane))) point.FeaPlanes.Add(bowPlane);
                }
                if (Math.Abs(point.X - sternLimit) < Tolerance.Snap)
                {
                    if (!point.FeaPlanes.Any(p => p.IsSameOrReversed(sternPlane))) point.FeaPlanes.Add(sternPlane);
                }
            }

            //ok - now ffor popular points add more pop planes!
            AddPopularMajorPlanes(feaPlanes, points);

            return feaPlanes;
        }
        private static void AddPopularMajorPlanes(List<FeaPlane> feaPlanes, List<FeaPoint> points)
        {
            // Order is X, then Y, then Z. Because each plane is checked against the growing list,
            // a later axis never duplicates an earlier plane.
            AddOneMajorPlane(feaPlanes, points, EnumCoordinate.X);
            AddOneMajorPlane(feaPlanes, points, EnumCoordinate.Y);
            AddOneMajorPlane(feaPlanes, points, EnumCoordinate.Z);
        }
        private static void AddOneMajorPlane(List<FeaPlane> feaPlanes, List<FeaPoint> points, EnumCoordinate coord, int minNoPoints = 10)
        {
            List<IGrouping<double, FeaPoint>> groupOnCoords = new List<IGrouping<double, FeaPoint>>();
            switch (coord)
            {
                case EnumCoordinate.X:
                    // Grouping uses exact coordinate values, so points that differ only by
                    // rounding noise fall into separate groups.
                    groupOnCoords = points.GroupBy(p => p.X).ToList();
                    break;
                case EnumCoordinate.Y:
                    groupOnCoords = points.GroupBy(p => p.Y).ToList();
                    break;
                case EnumCoordinate.Z:
                    groupOnCoords = points.GroupBy(p => p.Z).ToList();
                    break;                
                default:
                    break;
            }
           
            foreach (var key in groupOnCoords)
            {
                // A group needs at least minNoPoints points, which is 10 by default, and its value
                // must lie on a 0.01 grid. For example, 12 points at Y=3.25 give a plane at Y=3.25
                // with normal (0,1,0).
                if (key.Count() >= minNoPoints)
                {
                    var val = key.Key;
                    if (IsValueMajorInt(val, 2))
                    {
                        var refPlane = new FeaPlane();
                        switch (coord)
                        {
                            case EnumCoordinate.X:
                                refPlane = new FeaPlane(new FeaPoint(Math.Round(val, 2), 0, 0), new Vector3D(1, 0, 0));
                                break;
                            case EnumCoordinate.Y:
                                refPlane = new FeaPlane(new FeaPoint(0, Math.Round(val, 2), 0), new Vector3D(0, 1, 0));
                                break;
                            case EnumCoordinate.Z:
                                refPlane = new FeaPlane(new FeaPoint(0, 0, Math.Round(val, 2)), new Vector3D(0, 0, 1));
                                break;
                            default:
                                break;
                        }
                        // A plane that is the same or reversed of an existing one is not added, so
                        // face planes keep their links.
                        if (!feaPlanes.Any(r => r.IsSameOrReversed(refPlane)))
                        {
                            // New axis planes are flagged and linked in both directions straight
                            // away, so they act as seeds for the first pass.
                            refPlane.IsRedefined = true;
                            refPlane.FeaPoints.AddRange(key);
                            feaPlanes.Add(refPlane);
                            foreach (var pnt in key)
                            {
                                pnt.FeaPlanes.Add(refPlane);
                            }
                        }
                    }
                }
            }
        }
        private static void SetFeaPlaneToPoints(FeaPlane plane, List<FeaPoint> pntsOnPlane)
        {
            foreach (var feaPnt in pntsOnPlane)
            {
                // The point side de-duplicates by IsSameOrReversed, while the plane side checks
                // Contains on the point itself.
                if (!feaPnt.FeaPlanes.Any(x => x.IsSameOrReversed(plane)))
                {
                    feaPnt.FeaPlanes.Add(plane);
                }
                if (!plane.FeaPoints.Contains(feaPnt))
                {
                    plane.FeaPoints.Add(feaPnt);
                }
            }
        }
        private static OBBEBEX.One.Geometry.Plane GetPlaneFromFace(FeaFace face, int roundLvl)
        {
            // First throws if the face has no edges or its first edge has no points.
            var point = face.FeaEdges.First().FeaPoints.First().Point3D;
            var uv = face.PlaneNormal;

            // Only the normal is rounded, to roundLvl decimals, and the rounded vector is passed
            // on as it is.
            var normal = new Vector3D(Math.Round(uv.X, roundLvl), Math.Round(uv.Y, roundLvl), Math.Round(uv.Z, roundLvl));
            return new OBBEBEX.One.Geometry.Plane(point, normal);
        }

        private static void SnapHullIntersectingPlaneToGrid(FeaFace face, Point3D point, Vector3D normal, out Point3D newPnt, out Vector3D newVec)
        {
            newPnt = point;
            newVec = normal;

            // Faces that do not cross the hull form, and faces whose normal has no small X or Z
            // tilt, come back unchanged.
            if (face.IntersectingHullForm)
            {
                // A tilt counts when an X or Z component lies between FeaJoinFacesNormalTol and
                // Tolerance.Snap.
                if ((Math.Abs(normal.X) > Tolerance.FeaJoinFacesNormalTol && Math.Abs(normal.X) < Tolerance.Snap)
                    || (Math.Abs(normal.Z) > Tolerance.FeaJoinFacesNormalTol && Math.Abs(normal.Z) < Tolerance.Snap))
                {
                    var pnts = FeaGeometryHelper.GetPointsWithCoordinateFromFaces(new List<FeaFace>() { face }, true, false);

                    var pntsLimited = new List<FeaPoint>();
                    foreach (var p in pnts)
                    {
                        // A point is kept when its Y lies within Tolerance.Default of a value with
                        // three decimals.
                        if (Math.Abs(p.Y - Math.Round(p.Y, 3)) < Tolerance.Default)
                        {
                            pntsLimited.Add(p);
                        }
                    }

                    // The override applies only when more than one point, but not all of them, lie
                    // on that Y grid. The plane is then moved onto the first such point with a
                    // pure Y normal.
                    if (pntsLimited.Count > 1 && pntsLimited.Count < pnts.Count)
                    {
                        newPnt = pntsLimited.First().Point3D;
                        newVec = new Vector3D(0, normal.Y, 0);
                        // force normalize
                        newVec = newVec.Normalized();
                    }
                }
            }
        }
        #endregion

        #region service-method

        /// <summary>
        /// set absolute values representing x.00 (no xx.xx) to xx.xx (of any other value value = rounded to 2)
        /// </summary>
        private static OBBEBEX.One.Geometry.Plane RoundPlaneABCD(OBBEBEX.One.Geometry.Plane plane)
        {
            int predefLvl = Tolerance.FeaPlaneRoundupLevel; 
            // Each coefficient is rounded to FeaPlaneRoundupLevel decimals, but a rounded value
            // survives only under the checks below.
            double newA = Math.Round(plane.A, predefLvl);
            double newB = Math.Round(plane.B, predefLvl);
            double newC = Math.Round(plane.C, predefLvl);
            double newD = Math.Round(plane.D, predefLvl);

            bool change = false;
            // to avoid x.0.000000001, mine as well 1.000000001 (since this may happen during eg round-up)
            if (IsValueMajorInt(newA, 2) && newA != plane.A)
            {
                change = true;
            }
            else
            {
                newA = plane.A;
            }
            if (IsValueMajorInt(newB, 2) && newB != plane.B)
            {
                change = true;
            }
            else
            {
                newB = plane.B;
            }
            if (IsValueMajorInt(newC, 2) && newC != plane.C)
            {
                change = true;
            }
            else
            {
                newC = plane.C;
            } 
            if (IsValueMajorInt(newD, 2) && newD != plane.D)
            {
                change = true;
            }
            else
            {
                newD = plane.D;
            }
            // otherwise by nature same plane and creating (isSameORReversed) same plane with different a, b,c, d can be put into plane list for
            //i.e 
            //new plane first pass 9.99999999999999E-05	1.29598313114334E-18 0	-0.0001
            //new plane second pass 1E-04	1.29598313114334E-18 0	-0.0001

            if (change)
            {
                // A new plane is built only when at least one coefficient changed. Otherwise the
                // same instance is returned.
                return new OBBEBEX.One.Geometry.Plane(newA, newB, newC, newD);
            }
            return plane; 
        }
        private static bool IsValueMajorInt(double val, int roundLevel = 2)
        {
            // The value is scaled by 10^roundLevel and compared with the nearest integer, so the
            // effective tolerance in original units is Tolerance.Snap divided by 100 at level 2.
            // For example, 3.25 scales to 325.0 and returns true, while 3.254 scales to 325.4 and
            // returns false.
            var factor = Math.Pow(10, roundLevel);
            var exactFactorVal = Math.Round((val * factor), 0);
            if (Math.Abs(exactFactorVal - (val * factor)) < Tolerance.Snap)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
