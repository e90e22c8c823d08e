/*
 * Computes quality measures for the shell elements of a superelement model, and writes plain-text
 * listings about the model. Most metric methods take a superelement and one of its elements, get
 * the corner coordinates through the element, and return NaN when the element is not of the kind
 * the metric handles. Validate runs these metrics in a fixed order against
 * ElementValidationOptions and yields one ElementValidationError for each limit that is exceeded.
 * WriteValidationReport runs Validate over every element and adds up the issues. The other Write
 * methods share one layout through LisWriter: a header, then a prefix "T<number>.FEM" line per
 * superelement followed by indented detail lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Holds no state and every member is static, so the methods can be called in any order.
    /// </summary>
    public class ElementModelInfo
    {
        /// <summary>
        /// Sums the triangle areas of the three quad element types. Each group of three consecutive
        /// points is one triangle, and it adds half the length of the cross product of its two edge
        /// vectors. Example: (0,0,0), (1,0,0), (0,1,0) gives the cross product (0,0,1), so the area
        /// is 0.5.
        /// </summary>
        public static double GetArea(SuperElement parent, Element element)
        {
            // Elements that are not plates, and plates of other element types, give NaN instead of
            // an area.
            var quadElem = element as Plate;
            if (quadElem == null)
                return Double.NaN;

            if (element.ElementType == ElementType.SCQS || element.ElementType == ElementType.FQUS || element.ElementType == ElementType.Sesam_Quadrilateral_4NC)
            {
                Point3D[] points = quadElem.GetPoints(parent, quadElem.GetTriangles());
                double sum = 0;
                for (int i = 0; i < points.Length; i += 3)
                {
                    Vector3D v1 = points[i + 1] - points[i];
                    Vector3D v2 = points[i + 2] - points[i];
                    sum += Vector3D.CrossProduct(v1, v2).Length * 0.5;
                }
                return sum;
            }

            return double.NaN;
        }

        /// <summary>
        /// Takes the arithmetic mean of the corners as the centre and divides the largest
        /// corner-to-centre distance by the smallest. It works on any Panel, with no element-type
        /// filter. Example: corners (0,0), (2,0), (2,2), (0,1) give the centre (1, 0.75) and
        /// squared distances 1.5625, 1.5625, 2.5625, 1.0625, so the result is 1.6008 / 1.0308 ≈
        /// 1.55.
        /// </summary>
        public static double GetAspectRatio(SuperElement parent, Element element)
        {
            var quad = element as Panel;
            if (quad == null)
                return double.NaN;

            var points = quad.GetPoints(parent);
            var sumX = 0.0;
            var sumY = 0.0;
            var sumZ = 0.0;

            foreach (var p in points)
            {
                sumX += p.X;
                sumY += p.Y;
                sumZ += p.Z;
            }

            var center = new Point3D(sumX / points.Length, sumY / points.Length, sumZ / points.Length);
            // Min starts at MaxValue and max at the most negative double, so the first squared
            // length replaces both.
            double min = Double.MaxValue, max = Double.MinValue;

            foreach (var p in points)
            {
                var value = (p - center).LengthSquared; // Lenght squared is faster

                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }

            // Square root is monotonic, so comparing squared lengths picks the same extremes. A
            // corner lying at the centre makes min zero and the ratio infinite. With no points,
            // max stays negative and Sqrt gives NaN.
            return Math.Sqrt(max) / Math.Sqrt(min); // Only use sqrt on the higher and lower measures;
        }

        /// <summary>
        /// Returns NaN for every element, so the chord-height check in Validate never produces an
        /// error.
        /// </summary>
        public static double GetFreeRelativeChordHeight(SuperElement parent, Element element)
        {
            return Double.NaN;
        }

        /// <summary>
        /// Largest corner angle of a quad-type plate, taken from GetAngles; other elements give
        /// NaN. Enumerable.Max throws on an empty sequence, so the plate must return at least one
        /// point.
        /// </summary>
        public static double GetMaximumAngle(SuperElement parent, Element element)
        {
            var plate = element as Plate;
            if (plate == null)
                return double.NaN;

            if (element.ElementType == ElementType.SCQS ||
                element.ElementType == ElementType.FQUS ||
                element.ElementType == ElementType.Sesam_Quadrilateral_4NC)
            {
                return GetAngles(parent, plate).Max();
            }

            return Double.NaN;
        }

        /// <summary>
        /// Uses the same filter as GetMaximumAngle but takes the smallest corner angle.
        /// </summary>
        public static double GetMinimumAngle(SuperElement parent, Element element)
        {
            var plate = element as Plate;
            if (plate == null)
                return double.NaN;

            if (element.ElementType == ElementType.SCQS ||
                element.ElementType == ElementType.FQUS ||
                element.ElementType == ElementType.Sesam_Quadrilateral_4NC)
            {
                return GetAngles(parent, plate).Min();
            }

            return Double.NaN;
        }

        /// <summary>
        /// Yields the angle at points[(i + 1) % n] between its two neighbouring edges. The loop
        /// visits all n corners, so the corner at points[0] is measured last.
        /// </summary>
        private static IEnumerable<double> GetAngles(SuperElement parent, Plate plate)
        {
            var points = plate.GetPoints(parent);
            
            for (int i = 0; i < points.Length; i++)
            {
                // Both vectors start at the corner and point to its neighbours, so AngleBetween
                // measures the angle inside the corner. Example with four points: i = 0 measures
                // points[1] between points[0] and points[2].
                Vector3D previousPoint = points[i] - points[(i + 1) % points.Length];
                Vector3D nextPoint = points[(i + 2) % points.Length] - points[(i + 1) % points.Length];

                yield return Vector3D.AngleBetween(previousPoint, nextPoint);
            }
        }

        /// <summary>
        /// Walks the corners at points[1] to points[n - 1]. Halving both edges gives the area of the parallelogram
        /// spanned by the half-edges at each corner.
        /// </summary>
        private static IEnumerable<double> GetCornerAreas(SuperElement parent, Plate plate)
        {
            var points = plate.GetPoints(parent);

            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector3D v1 = (points[i] - points[i + 1])*0.5;
                Vector3D v2 = (points[(i + 2) % points.Length] - points[i + 1])*0.5;

                // Example: a square with side 2 has half-edges of length 1 at each corner, so
                // every yielded value is 1. Swapping the cross product operands would flip only
                // its direction, not its length.
                yield return Vector3D.CrossProduct(v2, v1).Length;
            }
        }

        /// <summary>
        /// Works on any Panel. GetLines gives each edge as two consecutive points, and the shortest
        /// pair distance wins. Starting at NaN lets the first edge set the value, and the result
        /// stays NaN when there are no edges. Example: edges of length 3, 1 and 2 give 1.
        /// </summary>
        public static double GetMinimumEdgeLength(SuperElement parent, Element element)
        {
            var plate = element as Panel;
            if (plate == null)
                return double.NaN;

            var linePoints = plate.GetPoints(parent, plate.GetLines());

            double l = double.NaN;
            for (int i = 0; i < linePoints.Length; i += 2) {
                double d = linePoints[i].DistanceTo(linePoints[i + 1]);
                if (double.IsNaN(l) || d < l) {
                    l = d;
                }
            }

            return l;
        }

        /// <summary>
        /// Measures only SCQS elements. The plate is split into triangles, and the result is the
        /// angle between the first two triangle normals, which is zero when both triangles lie in
        /// one plane. GetNormals must return at least two normals.
        /// </summary>
        public static double GetNormalDifference(SuperElement parent, Element element)
        {
            var quadElem = element as Plate;
            if (quadElem == null)
                return double.NaN;

            if (element.ElementType == ElementType.SCQS)
            {
                Vector3D[] normals = quadElem.GetNormals(parent, quadElem.GetTriangles());
                return Vector3D.AngleBetween(normals[0], normals[1]);
            }

            return double.NaN;
        }

        /// <summary>
        /// For each edge, compares the direction from the polygon centre to the edge midpoint with
        /// the in-plane unit direction perpendicular to that edge. Each qi is the cosine between
        /// them, and q keeps the largest. Because q starts at 0, negative cosines never count. It
        /// applies to every Plate, with no element-type filter.
        /// </summary>
        public static double GetOrthogonalQuality(SuperElement parent, Element element)
        {
            var plate = element as Plate;
            if (plate == null)
                return double.NaN;

            Point3D[] points = plate.GetPoints(parent);
            Point3D center = PolygonHelper.GetCenter(points);
            Vector3D normal = PolygonHelper.GetNormal(points);

            int n = points.Length;
            double q = 0.0;
            for (int i = 0; i < n; i++)
            {
                Vector3D e = points[(i + 1) % n] - points[i];
                // f runs from the centre to the midpoint of edge i.
                Vector3D f = points[i] + e * 0.5 - center;
                // Crossing the edge with the plane normal gives a unit vector in the plane,
                // perpendicular to the edge. Which side it points to depends on the corner winding
                // relative to the normal.
                Vector3D g = Vector3D.CrossProduct(e, normal).Normalized();
                // g has unit length, so dividing by the length of f alone gives the cosine. For a
                // square, f is parallel to g at every edge, so each qi is 1 or -1. A midpoint that
                // coincides with the centre makes f zero and this division NaN.
                double qi = Vector3D.DotProduct(f, g) / f.Length;
                q = Math.Max(q, qi);
            }

            return q;
        }

        /// <summary>
        /// Ratio of the largest absolute Jacobian determinant to the smallest signed one, taken at
        /// the four corners of the bilinear quad after it is flattened into its own plane. A
        /// parallelogram has the same determinant at all four corners, so it gives 1 when that
        /// determinant is positive. A zero minimum gives infinity, and a negative minimum makes the
        /// result negative.
        /// </summary>
        public static double GetRelativeJacobi(SuperElement parent, Element element)
        {
            // Determinant of the Jacobian of the standard bilinear map, with nodes 0 to 3 at the
            // natural coordinates (-1,-1), (1,-1), (1,1), (-1,1). Note that the parameters come as
            // eta, then xi. Example: nodes (0,0), (1,0), (1,1), (0,1) give 0.5 for both diagonal
            // derivatives and 0 for the cross terms, so the result is 0.25 at every corner.
            double Jaq30(double[] xVector, double[] yVector, double eta, double xi)
            {
                double dxdxi = 0.25 * ((1 + eta) * (xVector[2] - xVector[3]) - (1 - eta) * (xVector[0] - xVector[1]));
                double dydxi = 0.25 * ((1 + eta) * (yVector[2] - yVector[3]) - (1 - eta) * (yVector[0] - yVector[1]));
                double dxdet = 0.25 * ((1 + xi) * (xVector[2] - xVector[1]) + (1 - xi) * (xVector[3] - xVector[0]));
                double dydet = 0.25 * ((1 + xi) * (yVector[2] - yVector[1]) + (1 - xi) * (yVector[3] - yVector[0]));
                return dxdxi * dydet - dxdet * dydxi;
            }

            if (!(element is Plate))
                return double.NaN;

            if (element.ElementType == ElementType.SCQS ||
                element.ElementType == ElementType.FQUS ||
                element.ElementType == ElementType.Sesam_Quadrilateral_4NC)
            {
                var points = element.GetPoints(parent);
                // Only four-node elements are evaluated; any other point count gives NaN.
                if (points.ToArray().Length != 4)
                    return double.NaN;

                // transform nodal points so the normal vector of the element has identical coordinates
                // (0, 0, 1) in all nodal points
                Point3D p2do = points[0];
                Point3D p1 = points[1];
                Point3D p3 = points[2];
                // Points 0, 1 and 2 fix the plane. The dot products below project point 3 onto it,
                // so any out-of-plane offset of point 3 is dropped.
                Plane plane = new Plane(p2do, p1, p3);
                Vector3D normal = plane.Normal;
                Vector3D vecFrom2do2p1 = (p1 - p2do).Normalized();
                // The local x axis runs along edge 0→1, and y is perpendicular to it within the
                // plane. Both are unit vectors, so in-plane lengths and angles are kept.
                Vector3D normalizedOrthPlanePoint = Vector3D.CrossProduct(normal, vecFrom2do2p1).Normalized();

                Point3D orthPlanePoint;
                // The same offset is subtracted from all four points, and the Jacobian uses only
                // coordinate differences, so this origin does not change the result.
                orthPlanePoint = default(Point3D);
                
                // transform x values
                double[] transformedPointsXCoord = new double[4];
                double[] transformedPointsYCoord = new double[4];

                transformedPointsXCoord[0] = Vector3D.DotProduct(vecFrom2do2p1, p2do - orthPlanePoint);
                transformedPointsXCoord[1] = Vector3D.DotProduct(vecFrom2do2p1, p1 - orthPlanePoint);
                transformedPointsXCoord[2] = Vector3D.DotProduct(vecFrom2do2p1, p3 - orthPlanePoint);
                transformedPointsXCoord[3] = Vector3D.DotProduct(vecFrom2do2p1, points[3] - orthPlanePoint);

                // transform y values
                transformedPointsYCoord[0] = Vector3D.DotProduct(normalizedOrthPlanePoint, p2do - orthPlanePoint);
                transformedPointsYCoord[1] = Vector3D.DotProduct(normalizedOrthPlanePoint, p1 - orthPlanePoint);
                transformedPointsYCoord[2] = Vector3D.DotProduct(normalizedOrthPlanePoint, p3 - orthPlanePoint);
                transformedPointsYCoord[3] = Vector3D.DotProduct(normalizedOrthPlanePoint, points[3] - orthPlanePoint);

                // aq30 tracks the largest absolute determinant and ag30 the smallest signed one
                // over the four corners. The order of the corner evaluations does not matter.
                double c1 = Jaq30(transformedPointsXCoord, transformedPointsYCoord, 1, 1);
                double aq30 = Math.Abs(c1);
                double ag30 = c1;

                c1 = Jaq30(transformedPointsXCoord, transformedPointsYCoord, -1, 1);
                if (Math.Abs(c1) > aq30)
                {
                    aq30 = Math.Abs(c1);
                }
                if (c1 < ag30)
                {
                    ag30 = c1;
                }

                c1 = Jaq30(transformedPointsXCoord, transformedPointsYCoord, 1, -1);
                if (Math.Abs(c1) > aq30)
                {
                    aq30 = Math.Abs(c1);
                }
                if (c1 < ag30)
                {
                    ag30 = c1;
                }

                c1 = Jaq30(transformedPointsXCoord, transformedPointsYCoord, -1, -1);
                if (Math.Abs(c1) > aq30)
                {
                    aq30 = Math.Abs(c1);
                }
                if (c1 < ag30)
                {
                    ag30 = c1;
                }
                return aq30 / ag30;
            }

            return double.NaN;
        }

        /// <summary>
        /// Runs the checks in a fixed order and yields one error for each violated limit. As an
        /// iterator, it computes the metrics only as the caller enumerates. Every comparison with
        /// NaN is false, so metrics that do not apply to the element yield no error. Example: with
        /// MaximumAspectRatio 3, an aspect ratio of 4.2 yields an AspectRatio error carrying 4.2.
        /// </summary>
        public static IEnumerable<ElementValidationError> Validate(SuperElement parent, Element e, ElementValidationOptions options)
        {
            // Is Sesam Quad 4N flat?
            var v = GetNormalDifference(parent, e);
            if (v > options.FlatnessTolerance)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.NormalDifference,
                    Value = v
                };
            }

            // Too high aspect ratio?
            v = GetAspectRatio(parent, e);
            if (v > options.MaximumAspectRatio)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.AspectRatio,
                    Value = v
                };
            }

            // Too high maximum angle?
            v = GetMaximumAngle(parent, e);
            if (v > options.MaximumAngle)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.MaximumAngle,
                    Value = v
                };
            }

            // Too low minimum angle?
            v = GetMinimumAngle(parent, e);
            if (v < options.MinimumAngle)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.MinimumAngle,
                    Value = v
                };
            }

            // Too short edge lengths?
            v = GetMinimumEdgeLength(parent, e);
            if (v < options.MinimumEdgeLength)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.MinimumEdgeLength,
                    Value = v
                };
            }

            v = GetRelativeJacobi(parent, e);
            if (v > options.RelativeJacobiTolerance)
            {
                yield return new ElementValidationError
                {
                    Type = ElementValidationErrorType.RelativeJacobi,
                    Value = v
                };
            }

            v = GetFreeRelativeChordHeight(parent, e);
           if (v > options.MaximumFreeRelativeChordHeight)
            {
                yield return new ElementValidationError()
                {
                    Type = ElementValidationErrorType.MaximumFreeRelativeChordHeight,
                    Value = v
                };
            }
        }

        /// <summary>
        /// Lists each element of each superelement as "number;external number;numeric type;type
        /// name;mass". The mass is written with at most two decimals, so 3.0 prints as 3 and 2.5 as
        /// 2.5.
        /// </summary>
        public static void WriteElements(LisWriter w, SuperElementModel model, string prefix) {
            w.WriteHeader("Elements", indent: 2);
            foreach (var se in model.SuperElements.Values) {
                w.WriteLine("{0}T{1}.FEM", prefix, se.SuperElementTypeNumber);
                w.Indent();
                foreach (var elem in se.Elements) {
                    int elementNumber = elem.ElementNumber;
                    int externalElementNumber = elem.ExternalElementNumber;
                    int elementTypeNumber = (int)elem.ElementType;
                    string typeAsString = elem.ElementType.ToString();
                    // The mass comes from the element's mass matrix, evaluated against the
                    // element's own superelement.
                    var inertia = elem.GetMassMatrix(se);
                    w.WriteLine("{0};{1};{2};{3};{4:0.##}", elementNumber, externalElementNumber, elementTypeNumber, typeAsString, inertia.Mass);
                }

                w.Unindent();
            }
        }

        /// <summary>
        /// Writes the superelement hierarchy, then for each superelement its counts, element types,
        /// missing-assignment counts and bounding box, then the bounding box of the whole model.
        /// </summary>
        public static void WriteInfo(LisWriter w, SuperElementModel model, string prefix) {
            w.WriteHeader("Hierarchy", indent: 2);
            WriteHierarchy(w, prefix, model.Root);

            w.WriteHeader("Superelements", indent: 2);
            w.Indent();
            foreach (var se in model.SuperElements.Values) {
                w.WriteLine("{0}T{1}.FEM", prefix, se.SuperElementTypeNumber);
                w.Indent();
                w.WriteLine("Number of nodes: {0}", se.NodeCoordinates.Count);
                w.WriteLine("Number of plates:{0}", se.Plates.Count());
                w.WriteLine("Number of beams: {0}", se.Beams.Count());
                w.WriteLine("Number of solids:{0}", se.Solids.Count());
                w.WriteLine("Number of beam sections: {0}", se.BeamSections.Count());
                w.WriteLine("Number of materials: {0}", se.Materials.Count());
                w.WriteLine("Number of point masses:  {0}", se.PointMasses.Count());
                w.WriteLine("Number of thicknesses:   {0}", se.Thicknesses.Count());
                w.WriteLine("Number of load cases: {0}", se.LoadCases.Count());
                w.WriteLine("Number of sets: {0}", se.Sets.Count());

                var perType = CountElementsPerType(se.Elements);

                // Supported and unsupported types are split from the same per-type counts by
                // IsSupported, so each type appears in exactly one of the two groups.
                var supportedElementTypes = perType.Where(kvp => IsSupported(kvp.Key)).ToList();
                if (supportedElementTypes.Count > 0) {
                    w.WriteLine();
                    foreach (var kvp in supportedElementTypes) {
                        w.WriteLine("{0} ({1}): {2}",
                                    kvp.Key.GetElementTypeDescription(),
                                    kvp.Key,
                                    kvp.Value);
                    }
                }

                // Only nonzero counts are written, each preceded by a blank line, as with the
                // element-type groups.
                int noOfElementsWithoutMaterialAssigned = se.Elements.Count(e => e.Material == null);
                if (noOfElementsWithoutMaterialAssigned > 0) {
                    w.WriteLine();
                    w.WriteLine("Elements without material assigned: {0}", noOfElementsWithoutMaterialAssigned);
                }

                int noOfPlatesWithoutThicknessAssigned = se.Plates.Count(e => e.Thicknesses == null);
                if (noOfPlatesWithoutThicknessAssigned > 0) {
                    w.WriteLine();
                    w.WriteLine("Plates without thickness assigned: {0}", noOfPlatesWithoutThicknessAssigned);
                }

                var unsupportedElementTypes = perType.Where(kvp => !IsSupported(kvp.Key)).ToList();
                if (unsupportedElementTypes.Count > 0) {
                    w.WriteLine();
                    w.WriteLine("Unsupported elements:");
                    foreach (var kvp in unsupportedElementTypes) {
                        w.WriteLine("{0} ({1}): {2}",
                                    kvp.Key.GetElementTypeDescription(),
                                    kvp.Key,
                                    kvp.Value);
                    }
                }

                w.WriteLine();
                WriteBounds(w, se.GetBoundingBox());
                w.Unindent();
            }

            w.WriteHeader("Assembly totals", indent: 2);

            WriteBounds(w, model.GetBoundingBox());
            w.Unindent();
        }

        public static void WriteNodes(LisWriter w, SuperElementModel model, string prefix) {
            w.WriteHeader("Nodes", indent: 2);

            foreach (var se in model.SuperElements.Values) {
                w.WriteLine("{0}T{1}.FEM", prefix, se.SuperElementTypeNumber);
                w.Indent();
                // Node numbers are 1-based positions in NodeCoordinates. ExternalNodeNumbers is
                // read at the same index, so it must be at least as long. The coordinate is
                // written through its own string form.
                for (int i = 0; i < se.NodeCoordinates.Count; i++) {
                    int nodeNumber = i + 1;
                    int externalNodeNumber = se.ExternalNodeNumbers[i];
                    var coordinate = se.NodeCoordinates[i];

                    w.WriteLine("{0};{1};{2}", nodeNumber, externalNodeNumber, coordinate);
                }

                w.Unindent();
            }
        }

        /// <summary>
        /// Returns the number of issues written: one for each unsupported element type, not for
        /// each element of that type, plus one for each validation error. Example: two unsupported
        /// types and five errors return 7.
        /// </summary>
        public static int WriteValidationReport(LisWriter w, SuperElementModel model, string prefix, ElementValidationOptions validationOptions) {
            int noOfIssuesInTotal = 0;
            w.WriteHeader("Validation results", indent: 2);
            w.Indent();
            foreach (var se in model.SuperElements.Values) {
                w.WriteLine("{0}T{1}.FEM", prefix, se.SuperElementTypeNumber);
                w.Indent();

                var perType = CountElementsPerType(se.Elements);

                var unsupportedElementTypes = perType.Where(kvp => !IsSupported(kvp.Key)).ToList();
                if (unsupportedElementTypes.Count > 0) {
                    w.WriteLine();
                    w.WriteLine("Unsupported elements:");
                    w.Indent();
                    foreach (var kvp in unsupportedElementTypes) {
                        noOfIssuesInTotal++;
                        w.WriteLine("{0} ({1}): {2}",
                                    kvp.Key.GetElementTypeDescription(),
                                    kvp.Key,
                                    kvp.Value);
                    }

                    w.Unindent();
                }

                w.WriteLine();
                // This flag depends only on Validate results, so "No errors found." can appear
                // even after unsupported types have been listed.
                bool anyErrors = false;

                foreach (var elem in se.Elements) {
                    foreach (var error in Validate(se, elem, validationOptions)) {
                        anyErrors = true;
                        // The error text comes from ElementValidationError.ToString.
                        w.WriteLine("Element {0} ({1}): {2}", elem.ElementNumber, elem.ElementType, error);
                        noOfIssuesInTotal++;
                    }
                }
                
                if (!anyErrors) {
                    w.WriteLine("No errors found.");
                }

                w.Unindent();
            }

            return noOfIssuesInTotal;
        }

        /// <summary>
        /// Counts the elements of each type; a type seen for the first time starts at zero.
        /// Example: SCQS, FQUS, SCQS gives {SCQS: 2, FQUS: 1}.
        /// </summary>
        private static Dictionary<ElementType, int> CountElementsPerType(IEnumerable<Element> elements)
        {
            var perType = new Dictionary<ElementType, int>();
            foreach (var e in elements)
            {
                int cnt = 0;
                if (perType.ContainsKey(e.ElementType))
                {
                    cnt = perType[e.ElementType];
                }
                perType[e.ElementType] = cnt + 1;
            }

            return perType;
        }

        private static bool IsSupported(ElementType type) => type.IsTypeSupported();

        /// <summary>
        /// Rect3D holds the minimum corner and the sizes, so each maximum is the minimum plus the
        /// size. Values are written with at most three decimals.
        /// </summary>
        private static void WriteBounds(LisWriter w, Rect3D bounds) {
            w.WriteLine("X-min:     {0:0.###}", bounds.X);
            w.WriteLine("X-max:     {0:0.###}", bounds.X + bounds.SizeX);
            w.WriteLine("X-size:    {0:0.###}", bounds.SizeX);
            w.WriteLine("Y-min:     {0:0.###}", bounds.Y);
            w.WriteLine("Y-max:     {0:0.###}", bounds.Y + bounds.SizeY);
            w.WriteLine("Y-size:    {0:0.###}", bounds.SizeY);
            w.WriteLine("Z-min:     {0:0.###}", bounds.Z);
            w.WriteLine("Z-max:     {0:0.###}", bounds.Z + bounds.SizeZ);
            w.WriteLine("Z-size:    {0:0.###}", bounds.SizeZ);
        }

        /// <summary>
        /// Depth-first: each node writes its own line, then its children one indent level deeper,
        /// recursing down to the leaves. The node's own string form goes between "T" and ".FEM".
        /// </summary>
        private static void WriteHierarchy(LisWriter w, string prefix, SuperElementHierarchyNode root) {
            w.WriteLine(prefix + "T" + root + ".FEM");
            w.Indent();
            foreach (var childSe in root.Children) {
                WriteHierarchy(w, prefix, childSe);
            }

            w.Unindent();
        }

    }
}
