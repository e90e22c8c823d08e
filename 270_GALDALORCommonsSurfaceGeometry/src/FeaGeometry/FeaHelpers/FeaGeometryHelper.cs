/*
 * Static helpers for the FEA face model, grouped around three jobs. The first collects unique
 * curves, edges and points from faces, treating items within 0.001 of each other as the same, and
 * snaps points, edges and guide curves onto reference geometry. The second filters, deduplicates
 * and groups faces by bounding limits, plane and connectivity, and tests whether a point lies in a
 * face region by counting crossings of a ray against straightened boundary segments. The third
 * writes script text for points, edges, panel joins, trimming and mirroring from the JsName and
 * JsCode of the objects. The snapping methods move points and then call ResetNameAndCode or
 * ResetJsCode, so any script text should be generated after snapping is finished.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometryJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers
{
    /// <summary>
    /// Helper methods for GeoModel
    /// </summary>
    public static class FeaGeometryHelper
    {
        /// <summary>
        /// Builds one list of curves from all faces. Faulty faces are skipped unless
        /// includeFaultyFaces is set. A curve is added only if no curve already kept is the same
        /// within 0.001. When two faces share an edge, the instance from the first face in the list
        /// is the one returned.
        /// </summary>
        public static List<FeaCurve> GetFeaCurvesFromFaces(List<FeaFace> faces, bool includeGuideCurves, bool includeFaultyFaces = false)
        {
            List<FeaCurve> curves = new List<FeaCurve>();
            foreach (FeaFace face in faces)
            {
                if (face.FeaFaceType == EnumFeaFaceType.Faulty && !includeFaultyFaces)
                {
                    continue;
                }

                foreach (FeaCurve tempCurve in face.GetFaceCurves(includeGuideCurves))
                {
                    // This is a linear scan of the kept curves for every candidate, so the cost
                    // grows with the square of the total curve count.
                    if (!curves.Any(x => x.IsSameCurve(tempCurve, 0.001)))
                    {
                        curves.Add(tempCurve);
                    }
                }
            }
            return curves;
        }

        /// <summary>
        /// Works like GetFeaCurvesFromFaces but reads only the FeaEdges of each face and never adds
        /// guide curves. The first matching edge wins and later equal edges from neighbouring faces
        /// are dropped.
        /// </summary>
        public static List<FeaEdge> GetFeaEdgesFromFaces(List<FeaFace> faces, bool includeFaultyFaces = false)
        {
            List<FeaEdge> edges = new List<FeaEdge>();
            foreach (FeaFace face in faces)
            {
                if (face.FeaFaceType == EnumFeaFaceType.Faulty && !includeFaultyFaces)
                {
                    continue;
                }

                foreach (FeaEdge edge in face.FeaEdges)
                {
                    if (!edges.Any(x => x.IsSameCurve(edge, 0.001)))
                    {
                        edges.Add(edge);
                    }
                }
            }
            return edges;
        }

        public static void SnapAndRenamePointsAndEdgesForFeaFaces(List<FeaFace> faces, List<FeaPoint> refPoints
            , double tol = 0.001, string skipName = "<\n>")
        {
            // For each face, moves the points of its edges, V curves and U curves onto nearby
            // reference points, in that order. ResetJsCode runs last, after all three lists are
            // done, so the face code is rebuilt from the new names of its curves.
            foreach (FeaFace face in faces)
            {
                SnapAndRenamePointsForFeaEdges(face.FeaEdges, refPoints, skipName, tol);
                SnapAndRenamePointsForFeaCurves(face.VCurves, refPoints, skipName, tol);
                SnapAndRenamePointsForFeaCurves(face.UCurves, refPoints, skipName, tol);
                face.ResetJsCode(true);
            }
        }

        /// <summary>
        /// Curves whose JsName contains skipName keep their points and name. Every other curve is
        /// snapped point by point and then has its name and code rebuilt, because both depend on
        /// the moved points.
        /// </summary>
        private static void SnapAndRenamePointsForFeaCurves(List<FeaCurve> curves, List<FeaPoint> refPoints, string skipName, double tol)
        {
            foreach (FeaCurve curve in curves)
            {
                if (curve.JsName.Contains(skipName))
                {
                    continue;
                }
                SnapAndRenamePoints(curve.FeaPoints, refPoints, tol);
                curve.ResetNameAndCode();
            }
        }

        /// <summary>
        /// Edges are skipped when their name contains skipName or when they lie on the hull form,
        /// so hull-form edges keep their own coordinates. Other edges are snapped and then renamed.
        /// </summary>
        private static void SnapAndRenamePointsForFeaEdges(List<FeaEdge> edges, List<FeaPoint> refPoints, string skipName, double tol)
        {
            foreach (FeaEdge edge in edges)
            {
                if (edge.JsName.Contains(skipName) || edge.IsOnHullForm)
                {
                    continue;
                }
                SnapAndRenamePoints(edge.FeaPoints, refPoints, tol);
                edge.ResetNameAndCode();
            }
        }

        /// <summary>
        /// Snap points to the ref points
        /// </summary>
        public static void SnapAndRenamePoints(List<FeaPoint> points, List<FeaPoint> refPoints, double tol = 0.001)
        {
            // The points are edited in place, one at a time. Each point is compared with the full
            // reference list, so a point that matches nothing stays where it is.
            foreach (FeaPoint point in points)
            {
                SnapAndRenamePoint(point, refPoints, tol);
            }
        }

        public static void SnapAndRenamePoint(FeaPoint point, List<FeaPoint> refPoints, double tol = 0.001)
        {
            // The lookup returns null when no reference point lies within tol. Only in that case
            // is the point left unchanged; otherwise it takes the coordinates of the reference
            // point.
            FeaPoint snappedPoint = point.GetSnapPointFromRefPoints(refPoints, tol);
            if (snappedPoint != null)
            {
                point.SetPoint3D(snappedPoint.Point3D, false);
            }
        }

        public static void SnapEdgesAndGuideCurves(List<FeaFace> faces, List<FeaCurve> refCurves, double tol = 0.001, string ignoredName = "<\n>")
        {
            // For every edge, then every U curve, then every V curve of each face, looks for a
            // reference curve that matches the geometry within tol but has a different JsName. It
            // copies the first such curve's geometry with a zero offset.
            foreach (var face in faces)
            {
                foreach (FeaEdge edge in face.FeaEdges)
                {
                    if (edge.JsName.Contains(ignoredName))
                    {
                        continue;
                    }
                    // Requiring a different name stops a curve from being matched to itself, or to
                    // a reference with the same name, which would be a no-op copy.
                    List<FeaCurve> sameCurve = refCurves.Where(x => x.IsSameCurve(edge, tol) && x.JsName != edge.JsName).
                        ToList();
                    if (sameCurve.Count > 0)
                    {
                        edge.CopyFrom(sameCurve.First(), Vector3D.Zero);
                        // The face code is reset after every single copy, so a face with several
                        // replaced curves is reset several times. The final reset sees all of the
                        // copies.
                        face.ResetJsCode(true);
                    }
                }
                foreach (FeaCurve curve in face.UCurves)
                {
                    if (curve.JsName.Contains(ignoredName))
                    {
                        continue;
                    }
                    List<FeaCurve> sameCurve = refCurves.Where(x => x.IsSameCurve(curve, tol) && x.JsName != curve.JsName).
                        ToList();
                    if (sameCurve.Count > 0)
                    {
                        curve.CopyFrom(sameCurve.First(), Vector3D.Zero);
                        face.ResetJsCode(true);
                    }
                }
                foreach (FeaCurve curve in face.VCurves)
                {
                    if (curve.JsName.Contains(ignoredName))
                    {
                        continue;
                    }
                    List<FeaCurve> sameCurve = refCurves.Where(x => x.IsSameCurve(curve, tol) && x.JsName != curve.JsName).
                        ToList();
                    if (sameCurve.Count > 0)
                    {
                        curve.CopyFrom(sameCurve.First(), Vector3D.Zero);
                        face.ResetJsCode(true);
                    }
                }
            }
        }

        internal static List<RefFace> RemoveTempDummyFaces(List<RefFace> cleanedRefFaces)
        {
            // Keeps a reference face only when the name of its first face does not start with
            // "SurXMin.Face" or "SurXMax.Face". IndexOf must equal 0 to match, so a name that
            // contains these strings further in is still kept. A reference face with an empty
            // Faces list makes First throw.
            return cleanedRefFaces.Where(
                x => x.Faces.First().Name.IndexOf("SurXMin.Face") != 0 && x.Faces.First().Name.IndexOf("SurXMax.Face") != 0)
                .ToList();
        }

        internal static List<RefFace> RemovedDuplicatedFaces(List<RefFace> faces)
        {
            // Each entry holds the face, whether it lies on the outer shell, and a key built from
            // its edge names and its orientation.
            List<(RefFace face, bool innerNone, string nameList)> candis = new List<(RefFace face, bool innerNone, string nameList)>();
            foreach (RefFace face in faces)
            {
                // Despite its name, innerNone is true when the face is on the outer shell. Sorting
                // by it later puts faces that are not on the outer shell first.
                bool innerNone = IsFaceOnOuterShell(face);
                List<string> edgenames = new List<string>();
                foreach (RefEdge edge in face.RefEdges)
                {
                    edgenames.Add(edge.Edges.First().Name);
                }
                // The names are sorted so the key does not depend on the order of the edges. For
                // example, edges named E3 and E1 on a face with IsReversed false give the key
                // "E1;E3False".
                edgenames.Sort();
                string listedNames = string.Join(";", edgenames);
                listedNames += face.IsReversed.ToString();
                var candi = (face, innerNone, listedNames);
                candis.Add(candi);
            }
            // Faces whose keys match exactly form one group. Each distinct key yields exactly one
            // output face, in the order in which the keys first appear.
            var groups = candis.GroupBy(x => x.nameList).ToList();
            List<RefFace> finalFaces = new List<RefFace>();
            foreach (var duplicatedFace in groups)
            {
                // OrderBy is stable and false sorts before true. A face that is not on the outer
                // shell is preferred, and among faces equal in that respect the earliest input
                // face wins.
                finalFaces.Add(duplicatedFace.OrderBy(x => x.innerNone).First().face);
            }
            return finalFaces;
        }

        internal static List<FeaFace> GetFacesByLimits(List<FeaFace> faces, double sternLimit, double bowLimit, double minY, double maxY, double minZ, double maxZ, bool includeCrossLimitFaces, bool includeMembersAtLimits = true, double tol = 1.0 / 100)
        {
            // Each face is judged only by its bounding box and the box centre. X is limited by
            // sternLimit and bowLimit, and Y and Z by the min and max values, with every
            // comparison widened or narrowed by tol.
            List<FeaFace> r = new List<FeaFace>();
            foreach (var face in faces)
            {
                Point3D maxp = face.BoundingBox.MaxPoint;
                Point3D minp = face.BoundingBox.MinPoint;
                Point3D cenp = face.BoundingBox.GetCentre();
                // filter out all facesoutside the ranges
                if (maxp.X < sternLimit - tol || minp.X > bowLimit + tol || maxp.Y < minY - tol || minp.Y > maxY + tol || maxp.Z < minZ - tol || minp.Z > maxZ + tol)
                {
                    continue;
                }
                // filter out all faces that centre is outside the ranges but extends to ranges
                if ((maxp.X < sternLimit + tol && cenp.X < sternLimit - tol) || (minp.X > bowLimit - tol && cenp.X > bowLimit + tol)
                    || (maxp.Y < minY + tol && cenp.Y < minY - tol) || (minp.Y > maxY - tol && cenp.Y > maxY + tol)
                    || (maxp.Z < minZ + tol && cenp.Z < minZ - tol) || (minp.Z > maxZ - tol && cenp.Z > maxZ + tol))
                {
                    continue;
                }
                // filter out members at the ranges
                if ((Math.Abs(minp.X - sternLimit) + Math.Abs(maxp.X - sternLimit))<tol || (Math.Abs(minp.X - bowLimit) + Math.Abs(maxp.X - bowLimit))<tol 
                    || (Math.Abs(minp.Y - minY) + Math.Abs(maxp.Y - minY))<tol || (Math.Abs(minp.Y - maxY) + Math.Abs(maxp.Y - maxY))<tol 
                    || (Math.Abs(minp.Z - minZ) + Math.Abs(maxp.Z - minZ))<tol || (Math.Abs(minp.Z - maxZ) + Math.Abs(maxp.Z - maxZ))<tol)
                {
                    // Faces lying on a limit plane are kept or dropped only by this flag and never
                    // reach the later tests.
                    if (includeMembersAtLimits)
                    {
                        r.Add(face);
                    }
                    continue;
                }
                // When cross-limit faces are allowed, every remaining face is kept, including
                // faces that run past a limit.
                if (includeCrossLimitFaces)// if faces on the limits do not need to be cut
                {
                    r.Add(face);
                    continue;
                }
                // Otherwise only faces that run past the X limits by more than tol are dropped.
                // Faces that cross a Y or Z limit are still accepted here.
                if (minp.X < sternLimit - tol || maxp.X > bowLimit + tol)
                {
                    continue;
                }
                r.Add(face);
            }
            return r;
        }

        internal static List<FeaCurve> GetHullformTopEdges(FeaFace middleHullForm, bool mirror)
        {
            // Collects the last point of every V curve of the given face, in V-curve order, and
            // builds one model curve through them. A second curve with Y negated is added only
            // when mirror is true. A null face gives an empty list.
            List<FeaCurve> r = new List<FeaCurve>();
            if (middleHullForm != null)
            {
                List<FeaPoint> origHullformEdgeFeaPoints = new List<FeaPoint>();
                List<FeaPoint> mirroredHullformEdgeFeaPoints = new List<FeaPoint>();
                foreach (FeaCurve curve in middleHullForm.VCurves)
                {
                    FeaPoint lastPoint = curve.FeaPoints.Last();
                    origHullformEdgeFeaPoints.Add(lastPoint);
                    // The mirrored points are collected on every pass, even when mirror is false
                    // and they are never used.
                    mirroredHullformEdgeFeaPoints.Add(new FeaPoint(lastPoint.X, -lastPoint.Y, lastPoint.Z));
                }
                FeaCurve origHullformEdge = new FeaCurve(origHullformEdgeFeaPoints, EnumFeaCurveType.ModelCurve);
                r.Add(origHullformEdge);
                if (mirror)
                {
                    FeaCurve mirroredHullformEdge = new FeaCurve(mirroredHullformEdgeFeaPoints, EnumFeaCurveType.ModelCurve);
                    r.Add(mirroredHullformEdge);
                }
            }
            return r;
        }

        // now only snaps inner faces
        // do not snap inner faces that reference same edges as outer faces
        public static void SnapInnerFaceEdges(List<FeaFace> extendedFaces)
        {
            // The first non-faulty, non-hull-form edge found with a given pair of end points
            // becomes the reference for that pair. Later edges with the same ends copy it with
            // CopyEdgeFrom, so faces that share a boundary end up with identical edges.
            List<FeaEdge> snappedEdges = new List<FeaEdge>();
            foreach (FeaFace face in extendedFaces)
            {
                if (face.FeaFaceType == EnumFeaFaceType.Faulty)
                {
                    continue;
                }
                foreach (FeaEdge edge in face.FeaEdges)
                {
                    if (edge.IsOnHullForm)
                    {
                        continue;
                    }
                    // The match is by end points only, and the true argument is passed through to
                    // IsSameCurveByEnds. The snappedEdges list grows only with edges that had no
                    // match.
                    IEnumerable<FeaEdge> equalSameEdges = snappedEdges.Where(x => x.IsSameCurveByEnds(edge, true));
                    if (equalSameEdges.Count() > 0)
                    {
                        // When the same edge object belongs to two faces, it is found as its own
                        // match. This check skips the pointless copy and the extra reset of the
                        // face code.
                        if (equalSameEdges.First() != edge)
                        {
                            edge.CopyEdgeFrom(equalSameEdges.First());
                            face.ResetJsCode(true);
                        }
                    }
                    else
                    {
                        snappedEdges.Add(edge);
                    }
                }
            }
        }

        public static string GetPanelScriptableName(FeaFace face)
        {
            // The panel name is read from the surface of the first face of the first reference
            // face. All faces built from one surface concept therefore return the same name. Empty
            // lists make First throw.
            return face.RefFaces.First().Faces.First().Surface.ParentConceptScriptableName;
        }

        public static string GetPointsCode(List<FeaPoint> points, int accuaracy = 8)
        {
            // Writes a "//Points" header, then one assignment line per point in list order. The
            // accuracy value is passed on to each point's code generator. No deduplication is done
            // here.
            StringBuilder codeSb = new StringBuilder();
            codeSb.AppendLine("//Points");
            points.ForEach(x => codeSb.AppendLine(x.JsName + " = " + x.GetJsCodeWithAccuracy(accuaracy) + ";"));
            return codeSb.ToString();
        }

        public static string GetPointsCode_CalculatePositionInGeniE(List<FeaPoint> points, int accuaracy = 8)
        {
            string code = string.Empty;
            // Plane definitions are gathered first, because the point lines refer to planes by
            // JsName. Planes that are the same, or the same with reversed orientation, within
            // 0.001 are written only once.
            List<FeaPlane> allPlanes = new List<FeaPlane>();
            foreach (FeaPoint point in points)
            {
                foreach (FeaPlane plane in point.EigenPlanes)
                {
                    bool sameExisting = allPlanes.Any(x => x.IsSameOrReversed(plane, 0.001));
                    if (!sameExisting)
                    {
                        allPlanes.Add(plane);
                    }
                }
            }
            // Every distinct plane's code is emitted before the "//Points" header, so each plane
            // name exists before a point line uses it.
            allPlanes.ForEach(x => code += (x.JsCode));
            code += "//Points\n";
            foreach (FeaPoint point in points)
            {
                // The number of eigen planes decides how each point is written. For example, point
                // P1 on planes PA and PB gives "P1 = GetPoint_2Planes('P1', <P1 code>, PA, PB);".
                // Points with zero planes, or with more than three, fall through to a literal
                // coordinate line.
                if (point.EigenPlanes.Count == 3)
                {
                    code += point.JsName + " = GetPoint_3Planes('" +
                        point.JsName + "', " + point.JsCode + ", " +
                        point.EigenPlanes[0].JsName + ", " +
                        point.EigenPlanes[1].JsName + ", " +
                        point.EigenPlanes[2].JsName + ");\n";
                }
                else if (point.EigenPlanes.Count == 2)
                {
                    code += point.JsName + " = GetPoint_2Planes('" +
                        point.JsName + "', " + point.JsCode + ", " +
                        point.EigenPlanes[0].JsName + ", " +
                        point.EigenPlanes[1].JsName + ");\n";
                }
                else if (point.EigenPlanes.Count == 1)
                {
                    code += point.JsName + " = GetPoint_1Plane('" +
                        point.JsName + "', " + point.JsCode + ", " +
                        point.EigenPlanes[0].JsName + ");\n";
                }
                else
                {
                    code += point.JsName + " = " + point.GetJsCodeWithAccuracy(accuaracy) + ";\n";
                }
            }
            return code;
        }

        /// <summary>
        /// only get end points from curves
        /// </summary>
        public static List<FeaPoint> GetSnappedPointsFromFaces(List<FeaFace> faces, bool onlyEndPoints = true, bool includeGuideCurves = false
            , string excludeNameKeyword = " ", List<FeaPoint> existingPoints = null)
        {
            // Starts the result with a copy of existingPoints. These are returned first and also
            // stop equal points from being added again. Points are taken from the curves of
            // non-faulty faces and are only read, never moved.
            List<FeaPoint> r = new List<FeaPoint>();
            if (existingPoints != null)
            {
                r.AddRange(existingPoints);
            }
            List<FeaCurve> curves = FeaGeometryHelper.GetFeaCurvesFromFaces(faces, includeGuideCurves, false);
            foreach (var curve in curves)
            {
                // By default only the two end points of each curve are used. When onlyEndPoints is
                // false the whole point list is taken instead; ToList then copies it, so the curve
                // itself is never modified.
                List<FeaPoint> returnPoints = new List<FeaPoint> { curve.FeaPoints.First(), curve.FeaPoints.Last() };
                if (!onlyEndPoints)
                {
                    returnPoints = curve.FeaPoints;
                }
                // The default keyword is a single space, so by default points whose JsName
                // contains a space are left out.
                returnPoints = returnPoints.Where(x => !x.JsName.Contains(excludeNameKeyword)).ToList();
                foreach (var point in returnPoints)
                {
                    // A point within 0.001 of any point already in the result, including the
                    // existing points, is skipped. The first occurrence is kept.
                    if (r.Any(x => x.IsSameFeaPoint(point, 0.001)))
                    {
                        continue;
                    }
                    r.Add(point);
                }
            }
            return r;
        }

        /// <summary>
        /// directly to get points
        /// </summary>
        public static List<FeaPoint> GetPointsWithCoordinateFromFaces(List<FeaFace> faces, bool onlyEndPoints = true, bool onlyOnHullformPoints = false)
        {
            // Collects coordinate-type points from the edges of non-faulty faces, either the two
            // end points or all points of each edge. Duplicates within 0.001 are removed in order
            // of first occurrence.
            List<FeaPoint> r = new List<FeaPoint>();
            HashSet<FeaPoint> PointHash = new HashSet<FeaPoint>();
            foreach (var face in faces)
            {
                if (face.FeaFaceType == EnumFeaFaceType.Faulty)
                {
                    continue;
                }
                foreach (var edge in face.FeaEdges)
                {
                    // This condition skips an edge only when onlyOnHullformPoints is true and the
                    // edge is not on the hull form. When the flag is false every edge is used.
                    if (!(edge.IsOnHullForm || !onlyOnHullformPoints))
                    {
                        continue;
                    }
                    List<FeaPoint> returnPoints = new List<FeaPoint> { edge.FeaPoints.First(), edge.FeaPoints.Last() };
                    if (!onlyEndPoints)
                    {
                        returnPoints = edge.FeaPoints;
                    }
                    // Only points of type Coordinate are kept. Points of any other type are
                    // dropped before the duplicate check.
                    returnPoints = returnPoints.Where(x => x.PointType == FeaPoint.EnumFeaPointType.Coordinate).ToList();
                    foreach (var point in returnPoints)
                    {
                        // Duplicates are found by a distance scan with Any, not by the set's own
                        // hash lookup. The set only records which points were kept.
                        if (PointHash.Any(cp => cp.IsSameFeaPoint(point, 0.001)))
                        {
                            continue;
                        }
                        PointHash.Add(point);
                        r.Add(point);
                    }
                }
            }
            return r;
        }

        public static string GetFeaEdgesCode(List<FeaFace> faces, bool isTryCatchSupportedInGeniE)
        {
            // Writes the code of each edge of every non-faulty face once, deduplicated by JsName
            // rather than by geometry. When isTryCatchSupportedInGeniE is true, the whole block is
            // wrapped in one start and end wrapper taken from FeaGeoModelConstants.
            StringBuilder sb = new StringBuilder();
            sb.Append("//\n// FeaCurves:\n//\n");
            List<string> addedEdgeJsNames = new List<string>();
            if (isTryCatchSupportedInGeniE)
            {
                sb.Append(FeaGeoModelConstants.GenieTryCatchStart);
            }
            foreach (var face in faces)
            {
                if (face.FeaFaceType != EnumFeaFaceType.Faulty)
                {
                    foreach (var edge in face.FeaEdges)
                    {
                        if (edge.Length < Tolerance.Snap) // Generally, these are created in the beginning of idealization during creating holes
                            continue;
                        // Two edges with the same name but different geometry are written only
                        // once, using the first one met.
                        if (!addedEdgeJsNames.Contains(edge.JsName))
                        {
                            sb.Append(edge.JsCode);
                            addedEdgeJsNames.Add(edge.JsName);
                        }
                    }
                }
            }
            if (isTryCatchSupportedInGeniE)
            {
                sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }
            return sb.ToString();
        }

        public static string GetJsCodeJoinFacesInSamePanel(List<FeaFace> faces, bool _isTryCatchSupportedInGeniE)
        {
            // Groups the non-faulty faces by panel name, then splits each panel into coplanar sets
            // and then into connected chains. Each chain becomes one renamed plate made by joining
            // its faces and simplifying the result.
            string code = "//\n" +
                    "// Join faces in same panel\n" +
                    "//\n";
            foreach (var groupedFaces in faces.Where(x => x.FeaFaceType != EnumFeaFaceType.Faulty).GroupBy(x => GetPanelScriptableName(x)).ToList())
            {
                string srcPanelName = "FeaPlate_" + GetPanelScriptableName(groupedFaces.First());
                // The index restarts at 0 for each panel. The chains of panel "P" are therefore
                // named FeaPlate_P_0, FeaPlate_P_1, and so on, in the order the grouping produced
                // them.
                int index = 0;
                // FaceGroup by Normal
                var faceListWithSameNormal = GroupFacesByNormalVector(groupedFaces.ToList());
                var groupsByConnectionOrder = new List<List<FeaFace>>();
                // Grouping by plane comes before grouping by connection, so faces that touch but
                // lie on different planes are never joined into one plate.
                faceListWithSameNormal.ForEach(x => groupsByConnectionOrder.AddRange(GroupFacesByConnectionOrder(x)));
                // FaceGroup by Connection

                foreach (var faceList in groupsByConnectionOrder)
                {
                    // This checks the size of the whole panel, not of the chain. Only a panel made
                    // of one face is skipped, while a one-face chain in a larger panel still gets
                    // the rename and simplifyTopology lines.
                    if (groupedFaces.Count() == 1)
                    {
                        //don't do anything for only one member group
                        continue;
                    }
                    string panelName = srcPanelName + "_" + index.ToString();
                    index += 1;
                    IEnumerable<FeaFace> faultyFaces = faceList.Where(x => x.FeaFaceType == EnumFeaFaceType.Faulty);
                    if (faultyFaces.Count() > 0)//do not join, notice the skipped faces, stop the script
                    {
                        code += "//" + panelName + " is not joined. Because the following faces contain error: \n";
                        faultyFaces.ToList().ForEach(x => code += "// - " + x.JsName + "\n");
                        break;
                    }
                    if (_isTryCatchSupportedInGeniE)
                    {
                        code += FeaGeoModelConstants.GenieTryCatchStart;
                    }
                    // The first face is renamed to the plate name and every other face is joined
                    // onto it. Faces must therefore be named in the order the chain gives, with
                    // faces[0] as the base.
                    code += "Rename(" + faceList.First().JsName + ",'" + panelName + "');\n";
                    for (int i = 1; i < faceList.Count(); i++)
                    {
                        code += panelName + ".join(" + faceList[i].JsName + ");\n";
                    }
                    code += panelName + ".simplifyTopology();\n";
                    if (_isTryCatchSupportedInGeniE)
                    {
                        code += FeaGeoModelConstants.GenieTryCatchEnd;
                    }
                }
            }
            return code;
        }

        public static List<List<FeaFace>> GroupFacesByConnectionOrder(List<FeaFace> faces)
        {
            // Repeatedly takes the faces not yet counted, sorts them by the distance of their box
            // centres from the centre of the first remaining face, and pulls out one connected
            // chain starting from that face. Each chain becomes one group.
            List<FeaFace> countedFaces = new List<FeaFace>();
            List<List<FeaFace>> r = new List<List<FeaFace>>();
            do
            {
                // Membership is tested by object reference. Each pass removes at least the seed
                // face, because GetFaceInConnectedOrder always returns its first input.
                List<FeaFace> orderedFaces = faces.Where(x => !countedFaces.Contains(x)).ToList();
                if (orderedFaces.Count() > 0)
                {
                    Point3D refPnt = orderedFaces[0].BoundingBox.GetCentre();
                    orderedFaces = orderedFaces.OrderBy(x => x.BoundingBox.GetCentre().DistanceTo(refPnt)).ToList();
                    var tempOrderedFaces = GetFaceInConnectedOrder(orderedFaces);
                    countedFaces.AddRange(tempOrderedFaces);
                    r.Add(tempOrderedFaces);
                }
            }
            while (countedFaces.Count != faces.Count);
            return r;
        }

        public static bool IsFeaPointOnFeaPlane(FeaPoint fpnt, FeaPlane fplane)
        {
            // Puts the point into the plane equation Ax + By + Cz + D and compares the absolute
            // result with 0.001. The result equals the true distance only when (A, B, C) has unit
            // length.
            double tol = 0.001; // 0.001 m
            double distance = Math.Abs(fpnt.X * fplane.NhPlane.A
                + fpnt.Y * fplane.NhPlane.B + fpnt.Z * fplane.NhPlane.C + fplane.NhPlane.D);
            return distance < tol;
        }

        public static bool IsFeaFaceWithinRefSurface(FeaFace feaface, List<RefSurface> refsurfaces)
        {
            // First a fast test of orientation: if every reference surface normal, sampled at its
            // box centre, is more than 15 degrees from the face normal, the answer is false. A
            // surface facing the opposite way measures near 180 degrees and is also rejected.
            FeaPoint faceCob = feaface.CobBeforeExtension;
            Vector3D faceNormal = feaface.PlaneNormal;
            if (refsurfaces.All(x => Vector3D.AngleBetween(x.Surface.GetSurfaceNormal(x.Surface.BoundingBox.GetCentre())
            , faceNormal) > 15))
            {
                return false;
            }
            // When the face has no code for its centre before extension, the centre of its
            // bounding box is used instead. Edge points are not counted as inside.
            if (faceCob.JsCode == null)
            {
                faceCob = new FeaPoint(feaface.BoundingBox.GetCentre());
            }
            return refsurfaces.Any(x => IsPointOnPlaneRefSurface(faceCob, x, false));
        }
        public static bool IsFeaFaceWithinFaces(FeaFace feaface, List<Face> faces)
        {
            // Works like IsFeaFaceWithinRefSurface but against plain faces. Here a face passes the
            // orientation test when its normal is within 3 degrees of parallel or of
            // anti-parallel, so faces facing the opposite way also count.
            FeaPoint inPlaneRefPnt = feaface.InPlaneRefPoint;
            Vector3D faceNormal = feaface.PlaneNormal;
            if (faces.All(x => Vector3D.AngleBetween(x.GetPlaneNormal(), faceNormal) > 3 && Vector3D.AngleBetween(x.GetPlaneNormal(), faceNormal) < 177))
            {
                return false;
            }
            if (inPlaneRefPnt.JsCode == null)
            {
                inPlaneRefPnt = new FeaPoint(feaface.BoundingBox.GetCentre());
            }
            return faces.Any(x => IsPointOnPlaneFace(inPlaneRefPnt, x, false));
        }

        public static bool IsPointInFeaFaceGroup(FeaPoint pnt, List<FeaFace> faceGroup, double tol = 0.01)
        {
            // A point outside the group's combined bounding box, widened by 0.01, is rejected
            // before any edge work.
            BoundingBox overallBB = faceGroup.GetBoundingBox();
            if (!overallBB.Includes(pnt.Point3D, tol))
            {
                return false;
            }
            // Builds the group boundary from the edges of all faces, dropping edges whose ends
            // match an edge already taken. Edges shared by two faces therefore appear only once.
            List<FeaCurve> edgeCurves = new List<FeaCurve>();
            foreach (var face in faceGroup)
            {
                foreach (var edge in face.FeaEdges)
                {
                    if (edgeCurves.Count == 0 || !edgeCurves.Any(x => x.IsSameCurveByEnds(edge, false)))
                    {
                        edgeCurves.Add(edge);
                    }
                }
            }
            // A point on any edge, including its end points, counts as outside, so boundary points
            // return false.
            if (edgeCurves.Any(x => IsPointOnStraightSegment(x, pnt, true)))
            {
                return false;
            }
            List<Curve> curves = new List<Curve>();
            edgeCurves.ForEach(x => curves.Add(x.NHCurve));
            FeaFace firstFace = faceGroup.First();
            // Only when the first face is planar is a real loop test run, using the plane of its
            // first reference face. For a non-planar group, being inside the box and off the edges
            // is enough to return true.
            if (firstFace.IsPlane)
            {
                Face refFace = firstFace.RefFaces.First().Faces.First();
                PlaneObject facePlane = new PlaneObject(refFace);
                return IsPointInEdgesLoop(pnt, overallBB, curves, facePlane);
            }
            else
            {
                return true;
            }
        }

        public static bool IsPointOnPlaneRefSurface(FeaPoint pnt, RefSurface refSurface, bool includeEdges)
        {
            // When includeEdges is true, a point on any straight edge of the surface is accepted
            // at once, before the box test. Otherwise the point must overlap the surface box
            // within Tolerance.Snap and lie on one of the surface's planar faces.
            BoundingBox pntBB = new BoundingBox(new List<Point3D> { pnt.Point3D });
            if (includeEdges && refSurface.Surface.Edges.Any(x => IsPointOnStraightSegment(x.Curve, pnt, true)))
            {
                return true;
            }
            if (!refSurface.Surface.BoundingBox.IsOverlapping(pntBB, Tolerance.Snap))
            {
                return false;
            }
            return refSurface.Surface.Faces.Any(x => IsPointOnPlaneFace(pnt, x, includeEdges));
        }

        public static bool IsPointOnPlaneFace(FeaPoint pnt, Face face, bool includeEdges, double inPlaneTol = 0.001)
        {
            // The face's edges are tested first when includeEdges is true. The box overlap here
            // uses Tolerance.SnapPlateSeam, not Tolerance.Snap.
            BoundingBox pntBB = new BoundingBox(new List<Point3D> { pnt.Point3D });
            if (includeEdges && face.Edges.Any(x => IsPointOnStraightSegment(x.Curve, pnt, true)))
            {
                return true;
            }
            if (!face.BoundingBox.IsOverlapping(pntBB, Tolerance.SnapPlateSeam))
            {
                return false;
            }
            // Only planar faces can contain a point. A curved face always returns false once the
            // edge check has not matched.
            if (face.IsPlane)
            {
                List<Curve> edgeCurves = face.Edges.Select(x => x.CreateCurveFromEdge()).ToList();
                PlaneObject facePlane = new PlaneObject(face);
                return IsPointInEdgesLoop(pnt, face.BoundingBox, edgeCurves, facePlane, inPlaneTol);
            }
            else
            {
                return false;
            }
        }

        public static bool IsPointWithinHullformFaces(FeaPoint pnt, List<FeaFace> faces, double tol)
        {
            // The dimensions come from the first face's box before the other faces are merged in.
            // With extents 20, 5 and 0.3, 1% of the smallest is 0.003, so the margin is -0.003;
            // the negative sign is passed to Includes as it stands.
            BoundingBox bb = faces.First().BoundingBox;
            List<double> dims = new List<double>() { bb.MaxPoint.X - bb.MinPoint.X, bb.MaxPoint.Y - bb.MinPoint.Y, bb.MaxPoint.Z - bb.MinPoint.Z };
            double maxDim = -Math.Min(dims.Min() * 0.01, 0.1);

            faces.ForEach(x => bb.Update(x.BoundingBox));
            if (!bb.Includes(pnt.Point3D, maxDim))
            {
                return false;
            }
            // Despite its name, the second test returns true when the point is not on any boundary
            // curve. The result is true only for points inside the box and clear of the curves.
            return IsPointCloseToFaceCurves(pnt, faces, tol);
        }

        public static bool IsPointCloseToFaceCurves(FeaPoint pnt, List<FeaFace> faces, double tol)
        {
            // Returns true only when the point lies farther than tol from every collected curve.
            // It returns false as soon as one curve passes within tol of the point.
            List<FeaCurve> edgeCurves = new List<FeaCurve>();
            foreach (var f in faces)
            {
                // For a midship hull-form face the boundary is built from its first and last V
                // curves, plus splines through the start points and through the end points of each
                // run of three consecutive V curves.
                if (f.FeaFaceType == EnumFeaFaceType.MidshipHullForm)
                {
                    edgeCurves.Add(f.VCurves.First());
                    edgeCurves.Add(f.VCurves.Last());
                    // With four V curves this runs for i = 0 and 1 and adds four splines. With
                    // fewer than three V curves it adds none, leaving only the first and last
                    // curves.
                    for (int i = 0; i < f.VCurves.Count - 2; i++)
                    {
                        FeaCurve curveA = f.VCurves[i];
                        FeaCurve curveB = f.VCurves[i + 1];
                        FeaCurve curveC = f.VCurves[i + 2];
                        List<FeaPoint> startFeaPoints = new List<FeaPoint>() { curveA.FeaPoints.First(), curveB.FeaPoints.First(), curveC.FeaPoints.First() };
                        List<FeaPoint> endFeaPoints = new List<FeaPoint>() { curveA.FeaPoints.Last(), curveB.FeaPoints.Last(), curveC.FeaPoints.Last() };
                        edgeCurves.Add(new FeaCurve(startFeaPoints, EnumFeaCurveType.ShapePreservingCubicSpline));
                        edgeCurves.Add(new FeaCurve(endFeaPoints, EnumFeaCurveType.ShapePreservingCubicSpline));
                    }
                }
                else
                {
                    // Each non-hull-form face adds its own edges to the list, so the edges of
                    // every such face take part in the check.
                    edgeCurves.AddRange(f.FeaEdges.Select(x => (FeaCurve)x));
                }
            }
            return !edgeCurves.Any(cur => cur.NHCurve.IsCurvePointOnCurve(pnt.CurvePoint, tol));
        }

        // assume pnt is on plane
        public static bool IsPointInEdgesLoop(FeaPoint pnt, BoundingBox refBB, List<Curve> edgeCurves, PlaneObject facePlane, double inPlaneTolerance = 0.001)
        {
            // The test ray ends 1000 units beyond a boundary point, so it leaves any loop smaller
            // than that. Points within 0.001 of a boundary segment count as inside.
            double extendDist = 1000.0;
            double pointOnCurveTol = 0.001; // 0.001 m from pnt to curve
            bool onBoundary = false;

            // Boundary curves are first replaced by short chords, so the crossing count can use
            // straight-segment tests only.
            List<Curve> edgeBoundaryCurves = GetBoundaryShortStraightSegments(edgeCurves);
            BoundingBox pntBB = new BoundingBox(new List<Point3D> { pnt.Point3D });
            // A negative margin is passed to the box test, so points just outside the reference
            // box are rejected before the plane test.
            if (!refBB.IsOverlapping(pntBB, -Tolerance.SnapPlateSeam))
            {
                return false;
            }
            // A null plane skips the plane check. Otherwise the point must lie within
            // inPlaneTolerance of the plane, or the method returns the boundary flag, which stays
            // false.
            if (facePlane == null || facePlane.IsPointInPlane(pnt.CurvePoint.Point3D, inPlaneTolerance))
            {
                if (edgeBoundaryCurves.Any(x => x.IsCurvePointOnCurve(pnt.CurvePoint, pointOnCurveTol)))
                {
                    return true;
                }
                // Counts how many chords the ray crosses: odd means inside, even means outside.
                // For example, 3 crossings mean inside and 2 mean outside. If no ray avoiding
                // every vertex can be built, the count is 0 and the point is treated as outside.
                int pointAtCurveNo = GetCurveCurvesIntersectsNo(GetNonCrossingVertexLine(pnt, extendDist, edgeBoundaryCurves), edgeBoundaryCurves);
                return ((pointAtCurveNo % 2) == 1);
            }
            else
            {
                return onBoundary;
            }
        }

        /// <summary>
        /// splits the boundary curves into short straight line segments, joining a curved curve to the preceding curved one
        /// </summary>
        public static List<Curve> GetBoundaryShortStraightSegments(List<Curve> edgeCurves)
        {
            // Produces the chords for the loop test. Straight curves each keep their own point
            // set, while runs of consecutive curved curves are merged into one set. Each set is
            // then reduced to between one and four chords.
            List<Curve> r = new List<Curve>();
            List<List<FeaPoint>> boundaryCurvePointSets = new List<List<FeaPoint>>();// first level = curve set, second level = points in a curve
            // found the first curve that touches the next one, and start from there
            int startIndex = 0;
            // Looks for the first curve whose ends touch the next curve within 1e-6; the squared
            // distance is compared with 1e-12. If none touch, the walk starts at index 0.
            for (int i = 0; i < edgeCurves.Count - 1; i++)
            {
                List<CurvePoint> pntsA = new List<CurvePoint>() { edgeCurves[i].CurvePoints.First(), edgeCurves[i].CurvePoints.Last() };
                if (new List<CurvePoint>() { edgeCurves[i + 1].CurvePoints.First(), edgeCurves[i + 1].CurvePoints.Last() }
                    .Any(pb => pntsA.Any(pa => pa.DistanceToSquared(pb) < 1E-6 * 1E-6)))
                {
                    startIndex = i;
                    break;
                }
            }

            bool previousStraight = false;
            List<FeaPoint> snappedPoints = new List<FeaPoint>();
            for (int j = 0; j < edgeCurves.Count; j++)
            {
                // Walks every curve once, wrapping round the end of the list. For example, with 5
                // curves and startIndex 3 the order is 3, 4, 0, 1, 2.
                int i = (startIndex + j) < edgeCurves.Count ? (startIndex + j) : (startIndex + j - edgeCurves.Count);
                List<FeaPoint> currentPoints = edgeCurves[i].CurvePoints.Select(x => new FeaPoint(x)).ToList();
                // A curve starts a new set when it is straight, when the previous set came from a
                // straight curve, or when it is the first one. Only a curved curve that follows a
                // curved curve is merged. previousStraight changes only when a new set starts.
                if (edgeCurves[i].IsStraight(false) || previousStraight || boundaryCurvePointSets.Count == 0)
                {
                    boundaryCurvePointSets.Add(currentPoints);
                    previousStraight = edgeCurves[i].IsStraight(false);
                }
                else
                {
                    // The tail of the last set and the new points are lined up at 0.001 by
                    // SetFeaPointsListHeadBitesTail. The first new point is then dropped, because
                    // it should duplicate the joint.
                    GetFeaFaceHelper.SetFeaPointsListHeadBitesTail(boundaryCurvePointSets.Last(), currentPoints, snappedPoints, 0.001, false);
                    boundaryCurvePointSets.Last().AddRange(currentPoints.GetRange(1, currentPoints.Count - 1));
                }
            }
            foreach (var pntset in boundaryCurvePointSets)
            {
                // Sets of 3 or 4 points give two chords through the middle index. For 3 points
                // that is 0 to 1 and 1 to 2, and for 4 points it is 0 to 2 and 2 to 3.
                if (pntset.Count > 2)
                {
                    if (pntset.Count < 5)
                    {
                        r.Add(GetCurveFromTwoPoints(pntset[0].CurvePoint, pntset[pntset.Count / 2].CurvePoint));
                        r.Add(GetCurveFromTwoPoints(pntset[pntset.Count / 2].CurvePoint, pntset.Last().CurvePoint));
                    }
                    else
                    {
                        r.Add(GetCurveFromTwoPoints(pntset[0].CurvePoint, pntset[pntset.Count / 4].CurvePoint));
                        r.Add(GetCurveFromTwoPoints(pntset[pntset.Count / 4].CurvePoint, pntset[pntset.Count / 2].CurvePoint));
                        r.Add(GetCurveFromTwoPoints(pntset[pntset.Count / 2].CurvePoint, pntset[pntset.Count * 3 / 4].CurvePoint));
                        r.Add(GetCurveFromTwoPoints(pntset[pntset.Count * 3 / 4].CurvePoint, pntset.Last().CurvePoint));
                    }
                }
                else
                {
                    // A set of one or two points becomes a single chord from its first point to
                    // its last.
                    r.Add(GetCurveFromTwoPoints(pntset.First().CurvePoint, pntset.Last().CurvePoint));
                }
            }
            return r;
        }

        /// <summary>
        /// the Oneface vertax or curve overlaps with this one if there is one
        /// </summary>
        private static List<CurvePoint> GetSnappedPoints(List<CurvePoint> pnts, List<Curve> countedCurves)
        {
            if (countedCurves.Count == 0)
            {
                return pnts;
            }
            Curve lastCurve = countedCurves.Last();
            CurvePoint newPntStart, unChangedEnd;
            double startToStart, startToEnd, endToStart, endToEnd;
            startToStart = pnts.First().DistanceToSquared(lastCurve.CurvePoints.First());
            startToEnd = pnts.First().DistanceToSquared(lastCurve.CurvePoints.Last());
            endToStart = pnts.Last().DistanceToSquared(lastCurve.CurvePoints.First());
            endToEnd = pnts.Last().DistanceToSquared(lastCurve.CurvePoints.Last());
            double minDist = (new List<double> { startToStart, startToEnd, endToStart, endToEnd }).Min();
            if (startToStart == minDist)
            {
                newPntStart = lastCurve.CurvePoints.First();
                unChangedEnd = pnts.Last();
            }
            else if (startToEnd == minDist)
            {
                newPntStart = lastCurve.CurvePoints.Last();
                unChangedEnd = pnts.Last();
            }
            else if (endToStart == minDist)
            {
                newPntStart = pnts.First();
                unChangedEnd = lastCurve.CurvePoints.First();
            }
            else
            {
                newPntStart = pnts.First();
                unChangedEnd = lastCurve.CurvePoints.Last();
            }
            List<CurvePoint> newCurvePnts = new List<CurvePoint>();
            newCurvePnts.Add(newPntStart);
            for (int i = 1; i < pnts.Count - 1; i++)
            {
                newCurvePnts.Add(pnts[i]);
            }
            newCurvePnts.Add(unChangedEnd);
            return newCurvePnts;
        }

        private static Curve GetCurveFromTwoPoints(CurvePoint curvePoint1, CurvePoint curvePoint2)
        {
            // Builds a two-point curve with the library's curved-segment builder. Every chord and
            // ray in the loop test is made this way.
            return Curve.CreateCurveCurvedSegments(new List<CurvePoint> { curvePoint1, curvePoint2 });
        }

        private static Curve GetNonCrossingVertexLine(FeaPoint pnt, double extendDist, List<Curve> curves)
        {
            // Searches for a ray that passes no segment end point within Tolerance.Snap. A ray
            // through a shared vertex would touch two segments at once and spoil the parity count.
            List<CurvePoint> vertices = new List<CurvePoint>();
            int n = 3;
            foreach (Curve curve in curves)
            {
                vertices.Add(curve.CurvePoints.First());
                vertices.Add(curve.CurvePoints.Last());
            }
            foreach (Curve curve in curves)
            {
                // With n = 3, candidate rays aim at the points one third and two thirds along each
                // segment. Each ray starts at pnt and is extended extendDist past the target
                // point. The first ray that avoids all vertices is returned, or null if none does.
                for (int i = 1; i < n; i++)
                {
                    List<CurvePoint> pnts = new List<CurvePoint>();
                    Point3D pnt2 = curve.GetPointAtT(1.0 / (n) * i);
                    pnts.Add(pnt.CurvePoint);
                    FeaPoint extendPnt2 = ExtendTwoPointsByDistance(pnt, new FeaPoint(pnt2), extendDist);
                    pnts.Add(extendPnt2.CurvePoint);
                    Curve temp = Curve.CreateCurveCurvedSegments(pnts);
                    if (vertices.All(x => !temp.IsCurvePointOnCurve(x, Tolerance.Snap)))
                    {
                        return temp;
                    }
                }
            }
            return null;
        }

        public static bool AreTwoStraightFeaCurvesOverlapping(FeaCurve curve1, FeaCurve curve2)
        {
            // Counts how many of the four end points lie on the other segment, once including end
            // points that coincide and once excluding them. Collinear segments 0 to 2 and 2 to 4
            // give ows 2 and ends 0, so they only touch. Segments 0 to 4 and 1 to 3 give ows 2 and
            // ends 2, so they overlap. Identical segments give ows 4.
            bool overlapping = false;
            int ends = TwoStraightCurveEndTouchesEachOther(curve1, curve2, false);
            int ows = TwoStraightCurveEndTouchesEachOther(curve1, curve2, true);
            if (ows > 2 || (ows == 2 && ends > 0))
            {
                overlapping = true;
            }
            return overlapping;
        }

        private static int TwoStraightCurveEndTouchesEachOther(FeaCurve curve1, FeaCurve curve2, bool countEndsOverlapping)
        {
            // Each end of one segment is tested against the other segment, so the result ranges
            // from 0 to 4.
            FeaPoint curve1Start = curve1.FeaPoints.First();
            FeaPoint curve1End = curve1.FeaPoints.Last();
            FeaPoint curve2Start = curve2.FeaPoints.First();
            FeaPoint curve2End = curve2.FeaPoints.Last();
            int endTouched = 0;
            if (FeaGeometryHelper.IsPointOnStraightSegment(curve1, curve2Start, countEndsOverlapping))
            {
                endTouched += 1;
            }
            if (FeaGeometryHelper.IsPointOnStraightSegment(curve1, curve2End, countEndsOverlapping))
            {
                endTouched += 1;
            }
            if (FeaGeometryHelper.IsPointOnStraightSegment(curve2, curve1Start, countEndsOverlapping))
            {
                endTouched += 1;
            }
            if (FeaGeometryHelper.IsPointOnStraightSegment(curve2, curve1End, countEndsOverlapping))
            {
                endTouched += 1;
            }
            return endTouched;
        }

        public static bool TwoBoundingBoxOverlappingMinDist(BoundingBox bb1, BoundingBox bb2, double minDist, double tol = 0.001)
        {
            // Returns false as soon as the boxes are apart on any axis by more than tol.
            // Otherwise, on each axis the overlap is the sum of both lengths minus the union
            // length. For example, X ranges 0 to 5 and 3 to 8 give 10 - 8 = 2.
            double maxXYZOverlapping = 0;
            if (bb1.MaxPoint.X < bb2.MinPoint.X - tol || bb2.MaxPoint.X < bb1.MinPoint.X - tol)
            {
                return false;
            }
            else
            {
                double totalLengthX = Math.Max(bb1.MaxPoint.X, bb2.MaxPoint.X) - Math.Min(bb1.MinPoint.X, bb2.MinPoint.X);
                double lengthOfOneX = bb1.MaxPoint.X - bb1.MinPoint.X + bb2.MaxPoint.X - bb2.MinPoint.X;
                double lengthOverlappingX = lengthOfOneX - totalLengthX;
                if (lengthOverlappingX > maxXYZOverlapping)
                {
                    maxXYZOverlapping = lengthOverlappingX;
                }
            }
            if (bb1.MaxPoint.Y < bb2.MinPoint.Y - tol || bb2.MaxPoint.Y < bb1.MinPoint.Y - tol)
            {
                return false;
            }
            else
            {
                double totalLengthY = Math.Max(bb1.MaxPoint.Y, bb2.MaxPoint.Y) - Math.Min(bb1.MinPoint.Y, bb2.MinPoint.Y);
                double lengthOfOneY = bb1.MaxPoint.Y - bb1.MinPoint.Y + bb2.MaxPoint.Y - bb2.MinPoint.Y;
                double lengthOverlappingY = lengthOfOneY - totalLengthY;
                if (lengthOverlappingY > maxXYZOverlapping)
                {
                    maxXYZOverlapping = lengthOverlappingY;
                }
            }
            if (bb1.MaxPoint.Z < bb2.MinPoint.Z - tol || bb2.MaxPoint.Z < bb1.MinPoint.Z - tol)
            {
                return false;
            }
            else
            {
                double totalLengthZ = Math.Max(bb1.MaxPoint.Z, bb2.MaxPoint.Z) - Math.Min(bb1.MinPoint.Z, bb2.MinPoint.Z);
                double lengthOfOneZ = bb1.MaxPoint.Z - bb1.MinPoint.Z + bb2.MaxPoint.Z - bb2.MinPoint.Z;
                double lengthOverlappingZ = lengthOfOneZ - totalLengthZ;
                if (lengthOverlappingZ > maxXYZOverlapping)
                {
                    maxXYZOverlapping = lengthOverlappingZ;
                }
            }

            // The largest overlap over the three axes is compared with minDist. X overlap 2 with
            // minDist 1 returns true even when the Y overlap is 0.
            if (maxXYZOverlapping > minDist)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// counts the odd numbers of edges
        /// </summary>
        private static int GetCurveCurvesIntersectsNo(Curve refCurve, List<Curve> curves)
        {
            // Counts the chords that the ray crosses. A null ray gives 0, which the loop test
            // reads as outside.
            int pntAtOndCurve = 0;
            if (refCurve == null)
            {
                return pntAtOndCurve;
            }
            foreach (Curve curve in curves)
            {
                if (TwoStraightCurveInPlaneIntersects(curve, refCurve))
                {// test only intersect with one curve
                    pntAtOndCurve++;
                }
            }
            return pntAtOndCurve;
        }

        private static bool TwoStraightCurveInPlaneIntersects(Curve cur, Curve refCurve)
        {
            // Two straight segments cross when the ends of each one lie on opposite sides of the
            // line through the other. Both directions are checked, so a ray that only reaches the
            // line of a chord, without crossing the chord itself, is not counted.
            return IsTwoPointsOnDifferentSideOfCurve(cur.CurvePoints.First(), cur.CurvePoints.Last(), refCurve)
                 && IsTwoPointsOnDifferentSideOfCurve(refCurve.CurvePoints.First(), refCurve.CurvePoints.Last(), cur);
        }

        /// <summary>
        ///  angle<15
        /// </summary>
        internal static bool AreCurvesTailHeadSmooth(FeaCurve curveA, FeaCurve curveB, double angleTol = 15)
        {
            // Compares the direction of the last segment of curveA with the first segment of
            // curveB. This assumes curveA ends where curveB starts and that each curve has at
            // least two points.
            List<FeaPoint> pa = curveA.FeaPoints;
            List<FeaPoint> pb = curveB.FeaPoints;
            List<Point3D> tempEdgePnts = new List<Point3D>();
            tempEdgePnts.AddRange(pa.Select(x => x.Point3D).ToList());
            tempEdgePnts.AddRange(pb.Select(x => x.Point3D).ToList());
            BoundingBox tempBB = new BoundingBox(tempEdgePnts);

            // If all points of both curves are flat within Tolerance.Snap along some axis, the
            // allowed angle is doubled. With the default that is 30 degrees.
            if (tempBB.MaxPoint.X - tempBB.MinPoint.X < Tolerance.Snap || tempBB.MaxPoint.Y - tempBB.MinPoint.Y < Tolerance.Snap
                || tempBB.MaxPoint.Z - tempBB.MinPoint.Z < Tolerance.Snap)
            {
                // in one surface, do not need smooth transition
                angleTol *= 2;
            }
            Vector3D edgeVector = pb[1].Point3D - pb[0].Point3D;
            // For example, a tail direction of (1, 0, 0) and a head direction of (1, 0.2, 0) are
            // about 11.3 degrees apart, which passes the default limit of 15.
            return Vector3D.AngleBetween(pa[pa.Count - 1].Point3D - pa[pa.Count - 2].Point3D, edgeVector) < angleTol;
        }

        #region top bottom sides
        //check whether are on different side of the infinite line extended from 
        //curve.First() to curve.Last() respectively
        private static bool IsTwoPointsOnDifferentSideOfCurve(CurvePoint pointA, CurvePoint pointB, Curve curve)
        {
            // The cross product of the vectors from the line's start and end to a point flips
            // direction when the point moves to the other side of the line. An angle above 90
            // degrees between the two cross products therefore means opposite sides. This holds
            // for points coplanar with the line.
            Vector3D s_A = pointA.Point3D - curve.CurvePoints.First().Point3D;
            Vector3D e_A = pointA.Point3D - curve.CurvePoints.Last().Point3D;
            Vector3D s_B = pointB.Point3D - curve.CurvePoints.First().Point3D;
            Vector3D e_B = pointB.Point3D - curve.CurvePoints.Last().Point3D;
            Vector3D A = Vector3D.CrossProduct(s_A, e_A);
            Vector3D B = Vector3D.CrossProduct(s_B, e_B);
            return Vector3D.AngleBetween(A, B) > 90; // > Pi/2
        }
        #endregion
        #region reorder Pntset remove duplicated
        public static List<FeaFace> GetFaceInConnectedOrder(List<FeaFace> faces)
        {
            // Grows a chain from faces[0]. Each round adds every remaining face that shares at
            // least two points with the end points gathered so far, in list order, and then adds
            // that face's own end points.
            List<FeaFace> orderedFaces = new List<FeaFace> { faces[0] };
            List<string> orderedFaceNames = new List<string> { faces[0].JsName };
            List<FeaPoint> orderedPoints = new List<FeaPoint>(GetSnappedPointsFromFaces(orderedFaces));
            for (int i = 1; i < faces.Count; i++)
            {
                // Faces are excluded by JsName, not by reference, so two faces with the same name
                // count as one. The round check uses all points of the candidate face but only the
                // end points of faces already added.
                List<FeaFace> touchingFaces = faces.Where(x => !orderedFaceNames.Contains(x.JsName)).Where(x => IsFaceTouchingOthers(x, orderedPoints)).ToList();
                if (touchingFaces.Count <= 0)
                {
                    // Stops early when a round adds nothing. Faces that never touch the chain are
                    // left out and are picked up by the caller's next pass.
                    break;
                }
                foreach (FeaFace touchingFace in touchingFaces)
                {
                    List<FeaPoint> pnts = GetSnappedPointsFromFaces(new List<FeaFace> { touchingFace });
                    foreach (var pnt in pnts)
                    {
                        if (!orderedPoints.Any(x => x.IsSameFeaPoint(pnt, 0.001)))
                        {
                            orderedPoints.Add(pnt);
                        }
                    }
                    orderedFaces.Add(touchingFace);
                    orderedFaceNames.Add(touchingFace.JsName);
                }
            }
            return orderedFaces;
        }


        private static bool IsFaceTouchingOthers(FeaFace face, List<FeaPoint> orderedPoints)
        {
            // All points of the face's curves are used here, not just the end points. The face
            // touches when two of them match accumulated points within 0.001; a single shared
            // corner does not count.
            List<FeaPoint> pnts = GetSnappedPointsFromFaces(new List<FeaFace> { face }, false);
            int count = 0;
            foreach (FeaPoint p in pnts)
            {
                if (orderedPoints.Any(x => x.IsSameFeaPoint(p, 0.001)))
                {
                    count += 1;
                    if (count > 1) // just use two points to decide, they should be exact same
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Group faces by normal direction
        /// </summary>
        public static List<List<FeaFace>> GroupFacesByNormalVector(List<FeaFace> faces)
        {
            // Each face joins the first existing group whose first face has all of its edge end
            // points within a small tolerance of this face's plane. Otherwise it starts a new
            // group. Only the first member of a group is tested.
            List<List<FeaFace>> r = new List<List<FeaFace>>();
            bool isHandled = false;
            foreach (FeaFace face in faces)
            {
                isHandled = false;
                // If any face in the list has no FeaPlane, this check fails for every face, and
                // each face ends up alone in its own group.
                if(faces.All(f => f.FeaPlane != null))
                {
                    foreach (List<FeaFace> sameFaces in r)
                    {
                        FeaFace sameFace = sameFaces.First();
                        // The tolerance comes from the plane of the group's first face, not from
                        // the face being placed.
                        double tol = GetPlaneGroupingTolerance(sameFace.FeaPlane);
                        if (sameFace.FeaEdges.All(fe => fe.EndPoints.All(ep => Math.Abs(face.FeaPlane.NhPlane.DistanceTo(ep.Point3D)) < tol)))
                        {
                            sameFaces.Add(face);
                            isHandled = true;
                            break;
                        }
                    }
                }
                if (r.Count == 0 || !isHandled)
                {
                    r.Add(new List<FeaFace> { face });
                }   
            }
            return r;
        }

        private static double GetPlaneGroupingTolerance(FeaPlane plane)
        {
            // define FeaPlane tolerance for group
            int majorNormalIndex = plane.GetMajorPlaneIndex();
            // Major plane indices of 10 or more give 1e-5 and smaller indices give 1e-6. The
            // branch for 100 or more returns the same value as the one for 10.
            if (majorNormalIndex >= 100)
            {
                return 0.00001; // 0.01mm
            }
            if (majorNormalIndex >= 10)
            {
                return 0.00001; // 0.01mm
            }
            return 0.000001; // 0.001mm
        }
        #endregion
        /// <summary>
        /// assume all coordinates are on snapped coordinates
        /// </summary>
        public static bool IsPointOnStraightSegment(FeaCurve straightCurve, FeaPoint point, bool countEndsOverlapping = true)
        {
            // Quick rejection by the segment's box, then an end-point check. After that come a
            // length test and a perpendicular distance test.
            if (!straightCurve.BoundingBox.Includes(point.Point3D, 0.01))// should be snapped but extended 1%*Length for all directions
            {
                return false;
            }
            FeaPoint end0 = straightCurve.FeaPoints.First();
            FeaPoint end1 = straightCurve.FeaPoints.Last();
            // A point matching either end within 0.001 is on the segment only when
            // countEndsOverlapping is true. This lets callers tell a shared end apart from an
            // interior touch.
            if (point.IsSameFeaPoint(end0, 0.001) || point.IsSameFeaPoint(end1, 0.001))
            {
                if (!countEndsOverlapping)
                {
                    return false;
                }
                return true;
            }
            double lenEE = end0.DistanceTo(end1);
            double len0p = point.DistanceTo(end0);
            double lenp1 = point.DistanceTo(end1);
            Vector3D vEE = end1.Point3D - end0.Point3D;
            Vector3D v0p = point.Point3D - end0.Point3D;
            double angleEE0p = Vector3D.AngleBetween(vEE, v0p);
            // The distances to the two ends must add up to the segment length within
            // Tolerance.Snap. For example, on segment (0,0,0) to (10,0,0), the point (4, 0.0005,
            // 0) gives about 4.00000003 + 6.00000002, which differs from 10 by about 5e-8.
            if (Math.Abs((len0p + lenp1) - (lenEE)) > Tolerance.Snap)
            {
                return false;
            }
            // The sine of the angle times the distance from the first end gives the perpendicular
            // offset. In the example above this is 0.0005, under the 0.001 limit, so the point
            // counts as on the segment.
            if (Math.Sin(angleEE0p * Math.PI / 180.0) * len0p > 0.001)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// assume all coordinates are on snapped coordinates
        /// </summary>
        public static bool IsPointOnStraightSegment(Curve straightCurve, FeaPoint point, bool countEndsOverlapping = true)
        {
            // Wraps the library curve as a two-point FeaCurve so that the same end, length and
            // offset tests apply.
            return IsPointOnStraightSegment(new FeaCurve(straightCurve, EnumFeaCurveType.TwoPointsLine), point, countEndsOverlapping);
        }

        public static bool IsFaceOnOuterShell(RefFace refface)
        {
            // Judges a reference face by the surface of its first face, with the side type
            // included.
            return IsFaceOnOuterShell(refface.Faces.First());
        }

        public static bool IsFaceOnOuterShell(Face face)
        {
            return IsFaceOnOuterShell(face.Surface, true);
        }

        public static bool IsRefCoEdgeOnOuterShell(RefCoEdge refCoEdge)
        {
            // A co-edge counts as outer shell when any co-edge of its underlying edge belongs to
            // an outer-shell face. An edge shared by an inner face and a shell face therefore
            // returns true.
            return refCoEdge.Edge.CoEdges.Any(x => IsFaceOnOuterShell(x.SurfaceFace));
        }

        /// <summary>
        /// Outer shell means a function type of OUTERSHELL, GBOTTOM, BILGE or SHEER, or SIDE when
        /// includeSideEtc is set. In every case the second-level type must also be UNDEFINED.
        /// </summary>
        public static bool IsFaceOnOuterShell(Surface surface, bool includeSideEtc = true)
        {
            EnumSurfaceFunctionType otype = surface.FunctionType;
            List<EnumSurfaceFunctionType> otypes = new List<EnumSurfaceFunctionType> { EnumSurfaceFunctionType.OUTERSHELL, EnumSurfaceFunctionType.GBOTTOM, EnumSurfaceFunctionType.BILGE, EnumSurfaceFunctionType.SHEER };
            if (includeSideEtc)
            {
                otypes.Add(EnumSurfaceFunctionType.SIDE);
            }
            return otypes.Any(ot => ot == otype) && surface.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED;
        }

        public static void ForceTuneYZ(List<FeaPoint> feaPoints)
        {
            // Groups points whose Y and Z give the same name strings from DoubleInMToNameString.
            // Points that read the same in names but differ slightly in value are then forced to
            // share one exact Y and one exact Z; X is never changed.
            var fpGroups = feaPoints.GroupBy(x => x.DoubleInMToNameString(x.Y) + "&" + x.DoubleInMToNameString(x.Z));
            foreach (var fpGroup in fpGroups)
            {
                // Y and Z are chosen separately as the most frequent exact value in the group,
                // with ties going to the value met first. For example, Y values 1.0001, 1.0001 and
                // 1.0002 all become 1.0001.
                var yGroupInProGroup = fpGroup.GroupBy(x => x.Y).OrderByDescending(x => x.Count());
                var zGroupInProGroup = fpGroup.GroupBy(x => x.Z).OrderByDescending(x => x.Count());
                // only tune to the dominating Y and Z
                foreach (var fp in fpGroup)
                {
                    fp.SetPoint3D(new Point3D(fp.X, yGroupInProGroup.First().First().Y, zGroupInProGroup.First().First().Z), true);
                }
            }
        }

        public static string GetJsMirrorPlaneY0(List<string> objNames)
        {
            // Builds a name map in which each object's copy gets the mirror affix appended to its
            // name. It then copy-mirrors all mapped objects about the plane through the origin
            // with normal (0, 1, 0), so each copy has Y negated.
            string code = string.Empty;
            //mirror members onto YZ
            code += "MyModelTransformerMap = ObjectNameMap();\n";
            foreach (string objName in objNames)
            {
                code += "MyModelTransformerMap.Add(" + objName + ", '" + objName + FeaGeoModelConstants.MirroredObjNameAffix + "');\n";
            }
            code += "ModelTransformer(MyModelTransformerMap).copyMirror(Point(0, 0, 0), Vector3d(0, 1, 0));\n";
            return code;
        }

        public static FeaPoint GetPointByRelevantPosition(List<FeaPoint> points, EnumCoordinate enumCoord, bool selectMaxValue)
        {
            // Sorts a copy of the list by the chosen coordinate and returns the largest or
            // smallest. The input list is left in its order. An empty list makes First and Last
            // throw.
            List<FeaPoint> tempPoints = new List<FeaPoint>();
            tempPoints.AddRange(points);
            switch (enumCoord)
            {
                case EnumCoordinate.X:
                    tempPoints = tempPoints.OrderBy(x => x.X).ToList();
                    break;
                case EnumCoordinate.Y:
                    tempPoints = tempPoints.OrderBy(x => x.Y).ToList();
                    break;
                case EnumCoordinate.Z:
                    tempPoints = tempPoints.OrderBy(x => x.Z).ToList();
                    break;
            }
            // The sort is stable, so among equal values the maximum returns the last such point in
            // input order and the minimum returns the first.
            if (selectMaxValue)
            {
                return tempPoints.Last();
            }
            return tempPoints.First();
        }

        public static List<FeaEdge> GetFeaEdgesFromFeaCurves(List<FeaCurve> curves)
        {
            // Wraps each curve's point list and type in a new FeaEdge, keeping the input order.
            // Only a new edge object is created here.
            List<FeaEdge> r = new List<FeaEdge>();
            foreach (var curve in curves)
            {
                FeaEdge cloneFeaEdge = new FeaEdge(curve.FeaPoints, curve.FeaCurveType);
                r.Add(cloneFeaEdge);
            }
            return r;
        }

        internal static bool ArePointsInOneYZLine(List<FeaPoint> feaPoints)

        {
            // Drops X, then checks that the direction from the first point to every other point
            // stays within Tolerance.Snap of the direction from the first point to the last. Zero
            // or one point returns true.
            if (feaPoints.Count > 1)
            {
                List<Point3D> pnts = new List<Point3D>();
                feaPoints.ForEach(x => pnts.Add(new Point3D(0, x.Y, x.Z)));
                Vector3D refEdge = feaPoints.Last().Point3D - feaPoints.First().Point3D;
                refEdge = new Vector3D(0, refEdge.Y, refEdge.Z);
                Point3D refPnt = pnts.First();
                for (int i = 1; i < pnts.Count; i++)
                {
                    if (Vector3D.AngleBetween(pnts[i] - refPnt, refEdge) > Tolerance.Snap)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal static bool ArePointsInOneXZLine(List<FeaPoint> feaPoints)
        {
            // Same test as ArePointsInOneYZLine, projected onto X and Z with Y dropped.
            if (feaPoints.Count > 1)
            {
                List<Point3D> pnts = new List<Point3D>();
                feaPoints.ForEach(x => pnts.Add(new Point3D(x.X, 0, x.Z)));
                Vector3D refEdge = feaPoints.Last().Point3D - feaPoints.First().Point3D;
                refEdge = new Vector3D(refEdge.X, 0, refEdge.Z);
                Point3D refPnt = pnts.First();
                for (int i = 1; i < pnts.Count; i++)
                {
                    if (Vector3D.AngleBetween(pnts[i] - refPnt, refEdge) > Tolerance.Snap)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal static bool ArePointsInOneXYLine(List<FeaPoint> feaPoints)
        {
            // Same test as ArePointsInOneYZLine, projected onto X and Y with Z dropped.
            if (feaPoints.Count > 1)
            {
                List<Point3D> pnts = new List<Point3D>();
                feaPoints.ForEach(x => pnts.Add(new Point3D(x.X, x.Y, 0)));
                Vector3D refEdge = feaPoints.Last().Point3D - feaPoints.First().Point3D;
                refEdge = new Vector3D(refEdge.X, refEdge.Y, 0);
                Point3D refPnt = pnts.First();
                for (int i = 1; i < pnts.Count; i++)
                {
                    if (Vector3D.AngleBetween(pnts[i] - refPnt, refEdge) > Tolerance.Snap)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal static List<Curve> MergeCloseCurves(List<Curve> curves, double tol)
        {
            // Merges one pair of curves with ends within tol on each pass, and stops after the
            // first pass that merges nothing. Each merge removes one curve, so three chained
            // curves take two merges, and the third pass returns unchanged.
            List<Curve> r = curves;
            for (int i = 0; i < curves.Count; i++)
            {
                var countBefore = r.Count();
                r = MergeCloseCurvePairIfAny(r, tol);
                if (r.Count == countBefore)
                {
                    return r;
                }
            }
            return r;
        }

        private static List<Curve> MergeCloseCurvePairIfAny(List<Curve> curves, double tol)
        {
            List<Curve> r = new List<Curve>();
            List<Curve> pairToBeMerged = GetFirstCloseCurvePair(curves, tol);
            if (pairToBeMerged.Count == 0)
            {
                // When no pair is found, the same list object is returned, and MergeCloseCurves
                // reads the unchanged count as the signal to stop.
                r = curves;
            }
            else
            {
                // The curves that are not merged keep their order, and the merged curve is
                // appended at the end of the list.
                r.AddRange(curves.Where(x => !pairToBeMerged.Contains(x)).ToList());
                List<CurvePoint> cps = pairToBeMerged.First().CurvePoints;
                List<CurvePoint> cpe = pairToBeMerged.Last().CurvePoints;
                CurvePoint cp0 = cps.First();
                CurvePoint cp1 = cps.Last();
                CurvePoint cpe0 = cpe.First();
                CurvePoint cpe1 = cpe.Last();
                // The two point lists are turned so that the first curve ends where the second
                // begins. Start near start reverses the first, start near end reverses both, end
                // near end reverses the second, and end near start needs no change.
                if (cp0.DistanceTo(cpe0) < tol)
                {
                    cps.Reverse();
                }
                else if (cp0.DistanceTo(cpe1) < tol)
                {
                    cps.Reverse();
                    cpe.Reverse();
                }
                else if (cp1.DistanceTo(cpe1) < tol)
                {
                    cpe.Reverse();
                }
                List<CurvePoint> newPnts = new List<CurvePoint>();
                newPnts.AddRange(cps);
                // The first point of the second curve is dropped because it duplicates the joint,
                // so the merged curve has one point fewer than the two combined.
                newPnts.AddRange(cpe.GetRange(1, cpe.Count - 1));
                Curve newCurve = Curve.CreateCurveCurvedSegments(newPnts);
                r.Add(newCurve);
            }
            return r;
        }

        private static List<Curve> GetFirstCloseCurvePair(List<Curve> curves, double tol)
        {
            List<Curve> r = new List<Curve>();
            List<Curve> tempR = new List<Curve>();
            // Each curve is compared with every curve not yet used as an outer candidate. A pair
            // already checked from the other side is never checked again.
            foreach (Curve curve in curves)
            {
                if (r.Count == 0 && !tempR.Contains(curve))
                {
                    tempR.Add(curve);
                    foreach (Curve c in curves)
                    {
                        if (!tempR.Contains(c))
                        {
                            double dist0to0 = c.CurvePoints.First().DistanceTo(curve.CurvePoints.First());
                            double dist1to0 = c.CurvePoints.Last().DistanceTo(curve.CurvePoints.First());
                            double dist0to1 = c.CurvePoints.First().DistanceTo(curve.CurvePoints.Last());
                            double dist1to1 = c.CurvePoints.Last().DistanceTo(curve.CurvePoints.Last());
                            // Any of the four end-to-end distances below tol makes a pair. The
                            // partner c is placed first, so it becomes the first half of the
                            // merged curve.
                            if (dist0to0 < tol || dist1to0 < tol || dist0to1 < tol || dist1to1 < tol) 
                            {
                                r.Add(c);
                                r.Add(curve);
                                return r;
                            }
                        }
                    }
                }
            }
            return r;
        }

        internal static FeaCurve GetConnectFeaCurves(List<FeaCurve> curveCandis)
        {
            // Grows the first candidate in place by appending each candidate that shares an end
            // point with it within 0.001. An empty list returns null. The first candidate is
            // changed, and other candidates may have their point order reversed.
            if(curveCandis.Count == 0)
            {
                return null;
            }
            FeaCurve r = curveCandis.First();
            List<FeaCurve> connectedCurves = new List<FeaCurve> { r };
            // Up to Count passes are made, so a candidate that connects only after others have
            // been appended is still picked up on a later pass.
            for (int i=0;i< curveCandis.Count;i++)
            {
                foreach (var curve in curveCandis)
                {
                    if (connectedCurves.Count > 0 && !connectedCurves.Contains(curve))
                    {
                        if (curve.EndPoints.Any(x => r.EndPoints.Any(y => y.IsSameFeaPoint(x, 0.001))))
                        {
                            // The curves are turned so that r ends where the candidate begins.
                            // Start to start reverses r, end to end reverses the candidate, and
                            // r's start to the candidate's end reverses both.
                            if (r.EndPoints.First().IsSameFeaPoint(curve.EndPoints.First(), 0.001))
                            {
                                r.FeaPoints.Reverse();
                            }
                            else if (r.EndPoints.Last().IsSameFeaPoint(curve.EndPoints.Last(), 0.001))
                            {
                                curve.FeaPoints.Reverse();
                            }
                            else if (r.EndPoints.First().IsSameFeaPoint(curve.EndPoints.Last(), 0.001))
                            {
                                r.FeaPoints.Reverse();
                                curve.FeaPoints.Reverse();
                            }
                            r.FeaPoints.AddRange(curve.FeaPoints.GetRange(1, curve.FeaPoints.Count - 1));
                            // After each append, the bounding box, name and code of r are rebuilt
                            // from its longer point list.
                            r.ResetBoundingBox();
                            r.ResetNameAndCode();
                            connectedCurves.Add(curve);
                        }
                    }
                }
            }
            return r;
        }

        internal static Curve ExtendCurveByDistance(Curve curve, double distance)
        {

            // Returns a straight two-point curve from the first point to the last point pushed
            // distance farther along the same direction. Any middle points of the input are
            // dropped.
            FeaPoint pnt1 = new FeaPoint(curve.CurvePoints.First());
            FeaPoint pnt2 = new FeaPoint(curve.CurvePoints.Last());
            FeaPoint extendPnt2 = ExtendTwoPointsByDistance(pnt1, pnt2, distance);
            return Curve.CreateCurveCurvedSegments(new List<CurvePoint> { pnt1.CurvePoint, extendPnt2.CurvePoint });
        }

        public static FeaPoint ExtendTwoPointsByDistance(FeaPoint startPoint, FeaPoint endPoint, double distance)
        {
            // When the points are closer than Tolerance.Snap there is no direction to extend
            // along, so the start point object itself is returned.
            double twoPointDist = startPoint.CurvePoint.DistanceTo(endPoint.CurvePoint);
            if(twoPointDist < Tolerance.Snap)
            {
                return startPoint;
            }
            // Scales the start-to-end vector by k = (distance + length) / length. For example,
            // start (0,0,0), end (3,4,0) and distance 5 give length 5, k = 2 and the point
            // (6,8,0). A negative distance shortens the segment instead.
            double k = (distance + twoPointDist) / twoPointDist;
            double x = startPoint.X;
            double y = startPoint.Y;
            double z = startPoint.Z;
            double gama = endPoint.X;
            double delta = endPoint.Y;
            double zeta = endPoint.Z;
            double nx = k * (gama - x) + x;
            double ny = k * (delta - y) + y;
            double nz = k * (zeta - z) + z;
            return new FeaPoint(new Point3D(nx, ny, nz));
        }

        internal static FeaPoint GetPointOnLine(FeaPoint pnt1, FeaPoint pnt2, double ratio)
        {
            // Linear interpolation: ratio 0 gives pnt1, 1 gives pnt2 and 0.5 the midpoint. Values
            // outside 0 to 1 extrapolate along the same line.
            return new FeaPoint(new CurvePoint()
            {
                X = pnt1.X + (pnt2.X - pnt1.X) * ratio,
                Y = pnt1.Y + (pnt2.Y - pnt1.Y) * ratio,
                Z = pnt1.Z + (pnt2.Z - pnt1.Z) * ratio
            });
        }
        public static bool TwoFaceOnSamePlane(Face face1, Face face2)
        {
            // Only face1 is checked for being planar, and a PlaneObject is built from face2
            // without that check. A non-planar face1 returns false.
            if (face1.IsPlane)
            {
                PlaneObject pl1 = new PlaneObject(face1);
                PlaneObject pl2 = new PlaneObject(face2);
                return pl1.IsSamePlaneAs(pl2);
            }
            return false;
        }

        public static PlaneObject GetPlaneObjectFromPoints(List<FeaPoint> points)
        {
            // Fewer than three points cannot define a plane, so null is returned.
            if (points.Count < 3)
            {
                return null;
            }
            // Tries the first point, the last point and each middle point in turn until the three
            // are not collinear. Every other middle point must then lie within Tolerance.Snap of
            // that plane, or the result is null. If every middle point is collinear with the ends,
            // the result is also null.
            for (int i = 1; i < points.Count - 1; i++)
            {
                List<FeaPoint> pnts = new List<FeaPoint> { points.First(), points.Last(), points[i] };
                if (!ArePointsOnSameLine(pnts))
                {
                    PlaneObject pl = new PlaneObject(pnts[0].Point3D, pnts[1].Point3D, pnts[2].Point3D);
                    for (int j = 1; j < points.Count - 1; j++)
                    {
                        if (j != i)
                        {
                            if (!pl.IsPointInPlane(points[j].Point3D, Tolerance.Snap))
                            {
                                return null;
                            }
                        }
                    }
                    return pl;
                }
            }
            return null;
        }

        public static bool ArePointsOnSameLine(List<FeaPoint> points)
        {
            if (points.Count < 3)
            {
                return true;
            }
            // Each run of three consecutive points is tested by its detour: the two shorter legs
            // minus the direct span, divided by the span, must not exceed Tolerance.Snap / 10. For
            // example, (0,0,0), (1,0.01,0), (2,0,0) give about 0.0001 / 2 = 0.00005.
            for (int i = 1; i < points.Count - 1; i++)
            {
                Point3D p0 = points[i - 1].Point3D;
                Point3D p1 = points[i].Point3D;
                Point3D p2 = points[i + 1].Point3D;
                double moreDist = p1.DistanceTo(p0) + p1.DistanceTo(p2);
                double lessDist = p0.DistanceTo(p2);
                double avgDist = p0.DistanceTo(p2);
                if ((moreDist - lessDist) / avgDist > (Tolerance.Snap / 10))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool AreTwoStraightCurveOnSameLine(FeaCurve fcA, FeaCurve fcB)
        {
            // Both ends of fcB must lie on the infinite line through fcA. This compares direction
            // only, so the segments may be far apart along the line.
            return IsPointOnVectorOfStraightCurve(fcA, fcB.FeaPoints.First()) && IsPointOnVectorOfStraightCurve(fcA, fcB.FeaPoints.Last());
        }

        public static bool IsPointOnVectorOfStraightCurve(FeaCurve refCur, FeaPoint pnt)
        {
            // A point matching either end within 0.001 is accepted at once, because the direction
            // from the start to the point would be undefined.
            if(pnt.IsSameFeaPoint(refCur.FeaPoints.First(), 0.001) || pnt.IsSameFeaPoint(refCur.FeaPoints.Last(), 0.001))
            {
                return true;
            }
            Vector3D refSpan = refCur.FeaPoints.Last().Point3D - refCur.FeaPoints.First().Point3D;
            Vector3D startToPoint = pnt.Point3D - refCur.FeaPoints.First().Point3D;
            double angle = Vector3D.AngleBetween(refSpan, startToPoint);
            // The angle may be near 0 or near 180 degrees, within a fifth of
            // Tolerance.MinAngleGrad. Points behind the start or beyond the end still count as on
            // the line.
            return angle < Tolerance.MinAngleGrad / 5 || Math.Abs(180 - angle) < Tolerance.MinAngleGrad / 5;
        }

        //ASSUME ALL CONNECTED
        public static List<FeaCurve> GetConnectedFeaCurves(List<FeaCurve> curves)
        {
            // Builds a chain head to tail from the first curve. Each iteration adds at most one
            // curve: it first tries to prepend at the chain's start, and only then to append at
            // its end. Count iterations are enough to add the other Count - 1 curves.
            List<FeaCurve> r = new List<FeaCurve>();
            FeaCurve head = curves.First();
            r.Add(head);
            FeaPoint headStart = head.FeaPoints.First();
            FeaPoint headEnd = head.FeaPoints.Last();
            for(int i=0;i< curves.Count();i++)
            {
                List<FeaCurve> sameStart = curves.Where(x => headStart.IsSameFeaPoint(x.FeaPoints.First(), 0.001)&&!r.Contains(x)).ToList();
                if (sameStart.Count > 0)
                {
                    FeaCurve istart = sameStart.First();
                    // A curve whose first point meets the chain's start is reversed in place, so
                    // that its last point joins the chain. The point lists of the input curves are
                    // changed.
                    istart.FeaPoints.Reverse();
                    r.Insert(0, istart);
                    headStart = istart.FeaPoints.First();
                    continue;
                }
                sameStart = curves.Where(x => headStart.IsSameFeaPoint(x.FeaPoints.Last(), 0.001) && !r.Contains(x)).ToList();
                if (sameStart.Count > 0)
                {
                    FeaCurve istart = sameStart.First();
                    r.Insert(0, istart);
                    headStart = istart.FeaPoints.First();
                    continue;
                }
                // Appending mirrors prepending: a curve starting at the chain's end is added as it
                // stands, and one ending there is reversed first.
                List<FeaCurve> sameEnd = curves.Where(x => headEnd.IsSameFeaPoint(x.FeaPoints.First(), 0.001) && !r.Contains(x)).ToList();
                if (sameEnd.Count > 0)
                {
                    FeaCurve iend = sameEnd.First();
                    r.Add(iend);
                    headEnd = iend.FeaPoints.Last();
                    continue;
                }
                sameEnd = curves.Where(x => headEnd.IsSameFeaPoint(x.FeaPoints.Last(), 0.001) && !r.Contains(x)).ToList();
                if (sameEnd.Count > 0)
                {
                    FeaCurve iend = sameEnd.First();
                    iend.FeaPoints.Reverse();
                    r.Add(iend);
                    headEnd = iend.FeaPoints.Last();
                }
            }
            return r;
        }

        public static List<FeaPoint> GetUniqueFeaPointsFromCurvesEnds(List<Curve> curves)
        {
            // Wraps the first and last points of each curve as new FeaPoints and keeps only those
            // more than 0.001 from every point already kept, in order of first occurrence. A
            // closed curve therefore gives one point.
            List<FeaPoint> r = new List<FeaPoint>();
            foreach (Curve curve in curves)
            {
                List<CurvePoint> pnts = new List<CurvePoint>();
                pnts.Add(curve.CurvePoints.First());
                pnts.Add(curve.CurvePoints.Last());
                foreach(var pnt in pnts)
                {
                    FeaPoint newPnt = new FeaPoint(pnt);
                    if(r.Any(x=>x.IsSameFeaPoint(newPnt, 0.001)))
                    {
                        continue;
                    }
                    r.Add(newPnt);
                }
            }
            return r;
        }
        public static BoundingBox GetOverLappingBoundingBox(BoundingBox bbA, BoundingBox bbB, double tol = 1E-6)
        {
            // The overlap of the two boxes on each axis is widened by tol on both sides. X ranges
            // 0 to 5 and 3 to 8 give 3 - 1e-6 to 5 + 1e-6, and boxes that only touch still give a
            // thin box of width 2e-6.
            double minX = Math.Max(bbA.MinPoint.X, bbB.MinPoint.X)- tol;
            double maxX = Math.Min(bbA.MaxPoint.X, bbB.MaxPoint.X)+ tol;
            double minY = Math.Max(bbA.MinPoint.Y, bbB.MinPoint.Y)- tol;
            double maxY = Math.Min(bbA.MaxPoint.Y, bbB.MaxPoint.Y)+ tol;
            double minZ = Math.Max(bbA.MinPoint.Z, bbB.MinPoint.Z)- tol;
            double maxZ = Math.Min(bbA.MaxPoint.Z, bbB.MaxPoint.Z)+ tol;

            if (maxX > minX && maxY > minY && maxZ > minZ)
            {
                return new BoundingBox(new List<Point3D> { new Point3D(minX, minY, minZ), new Point3D(maxX, maxY, maxZ) });
            }
            else
            {
                // When the boxes do not overlap on some axis, a single-point box at the origin
                // with zero extent is returned.
                return new BoundingBox(new List<Point3D> { new Point3D(0, 0, 0) });
            }
        }

        internal static BoundingBox GetPointListBoundingBox(List<FeaPoint> feaPoints)
        {
            // Starts from an empty box and widens it with each point in turn.
            BoundingBox r = new BoundingBox();
            feaPoints.ForEach(p => r.Update(p.Point3D));
            return r;
        }

        internal static double GetBoundingBoxMaxDimension(BoundingBox bb)
        {
            // Returns the largest of the three extents, for example 20 for a box of size 20 by 5
            // by 0.3.
            List<double> dims = new List<double>();

            dims.Add(bb.MaxPoint.X - bb.MinPoint.X);
            dims.Add(bb.MaxPoint.Y - bb.MinPoint.Y);
            dims.Add(bb.MaxPoint.Z - bb.MinPoint.Z);
            return dims.Max();
        }

        internal static string GetJsTrimRefCurveByX(FeaCurve refCurve, FeaCurve originalCurve)
        {
            string code = string.Empty;
            // Writes nothing when the two curves have the same name. Otherwise the script copies
            // refCurve into originalCurve's name with a zero translation and trims it to
            // originalCurve's X range. The Y and Z limits of plus or minus 1e6 leave those
            // directions in practice unconstrained.
            if (refCurve.JsName != originalCurve.JsName)
            {
                code += originalCurve.JsName + " = " + refCurve.JsName + ".copyTranslate(Vector3d(0 m,0 m,0 m));\n";
                BoundingBox bb = originalCurve.BoundingBox;
                FeaPoint minPnt = new FeaPoint(bb.MinPoint.X, -1E6, -1E6);
                FeaPoint maxPnt = new FeaPoint(bb.MaxPoint.X, 1E6, 1E6);
                code += "TimCurveWithInLimit(" + originalCurve.JsName + ", " + minPnt.JsCode + ", " + maxPnt.JsCode + "); \n";
            }
            return code;
        }

        /// <summary>
        /// ref points: https://keisan.casio.com/exec/system/1223563224
        /// </summary>
        public static Point3D ProjectPointOn1Plane(FeaPoint point, Plane plane)
        {
            // Takes the signed distance of the point from the plane along the normal and subtracts
            // that much normal. This is the orthogonal projection when Normal has unit length. For
            // example, the plane through (0,0,2) with normal (0,0,1) takes (1,1,5) to (1,1,2).
            double dist = Vector3D.DotProduct(point.Point3D - plane.Position, plane.Normal);
            Vector3D uHvy = new Vector3D(point.X, point.Y, point.Z) - plane.Normal * dist;
            return new Point3D(uHvy.X, uHvy.Y, uHvy.Z);
        }

        /// <summary>
        ///  this is to get the off-hull point with the shortest distance to hull
        /// </summary>
        public static Point3D ProjectPointOn2Planes(FeaPoint point, Plane plane0, Plane plane1)
        {
            // The cross product of the two normals is the direction of their line of intersection.
            // A third plane through the point and normal to that line meets the line at the
            // point's nearest point on it, and the three-plane solve finds that point.
            Vector3D dr = Vector3D.CrossProduct(plane0.Normal, plane1.Normal);
            Plane dp = new Plane(point.Point3D, dr);
            Point3D p = GetPointFrom3Planes(point, new List<Plane> { plane0, plane1, dp });
            return new Point3D(p.X, p.Y, p.Z);
        }

        public static Point3D GetPointFrom3Planes(FeaPoint point, List<Plane> planes)
        {
            // Solves the three plane equations, assuming each plane satisfies Normal·x + D = 0.
            // planes[0] and planes[1] are fixed, and the third plane is taken from planes[2]
            // onward.
            Plane plane0, plane1, plane2 = Plane.Undefined;
            plane0 = planes[0];
            plane1 = planes[1];
            double numerator = 0;
            for (int i = 2; i < planes.Count; i++)// try third point if the first two planes are parallel
            {
                plane2 = planes[i];
                // The triple product of the three normals is the determinant of the system. When
                // it is too small, the next candidate third plane is tried.
                numerator = Vector3D.DotProduct(Vector3D.CrossProduct(plane1.Normal, plane2.Normal), plane0.Normal);
                if (Math.Abs(numerator) > 0.0001f)
                {
                    break;
                }
            }
            // With no usable third plane, including a list of only two planes, the point is
            // projected onto planes[1] alone; planes[0] is ignored in that case.
            if (Math.Abs(numerator) < 0.0001f)
            {
                return ProjectPointOn1Plane(point, plane1);
            }
            // Uses the three-plane intersection formula. For example, x = 1, y = 2 and z = 3 with
            // axis normals and D values -1, -2 and -3 give a determinant of 1 and the point
            // (1,2,3).
            Vector3D r = ((-(plane0.D * Vector3D.CrossProduct(plane1.Normal, plane2.Normal)) - plane1.D * Vector3D.CrossProduct(plane2.Normal, plane0.Normal)
                - plane2.D * Vector3D.CrossProduct(plane0.Normal, plane1.Normal))) / numerator;
            return new Point3D(r.X, r.Y, r.Z);
        }

        public static string GetJsGeneral(bool isTryCatchSupported, string jsCode)
        {
            // Wraps any script text in the try/catch start and end markers from
            // FeaGeoModelConstants when isTryCatchSupported is true, and returns it unchanged
            // otherwise.
            string code = string.Empty;
            if (isTryCatchSupported)
            {
                code += FeaGeoModelConstants.GenieTryCatchStart;
            }
            code += jsCode;
            if (isTryCatchSupported)
            {
                code += FeaGeoModelConstants.GenieTryCatchEnd;
            }
            return code;
        }
    }
}
