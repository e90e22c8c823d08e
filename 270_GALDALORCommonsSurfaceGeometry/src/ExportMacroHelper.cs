/*
 * Writes curves and surfaces as text macro commands into a StringBuilder supplied by the caller.
 * ExportMacro writes every curve the surface references and then the surface itself. ExportSurface
 * picks a writer by the surface's runtime type: surface object, cylinder, facet surface or plane,
 * and otherwise a combined or patch surface. Curves write their points through ExportCurvePoint,
 * which prefers an intersection reference, then a named point, then raw coordinates. The builder
 * is the only shared state, so the output order is simply the call order, and every number is
 * formatted with the invariant culture.
 */
using OBBEBEX.One.Geometry;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class ExportMacroHelper
    {


        /// <summary>
        /// Keeps at most seven decimals and drops trailing zeros: 2.50 prints as "2.5" and 3.0
        /// prints as "3". With InvariantCulture the decimal separator is always a dot.
        /// </summary>
        private const string _decimalFormat = "0.#######";

        /// <summary>
        /// Writes one point token in three parts. The first is the incoming tangent: a round
        /// radius, "-" for a free angle or the fixed angle, each followed by "/ ". The second is
        /// the point itself. The third is the outgoing tangent, written as "/-" or "/angle". A
        /// Round code takes precedence over the incoming angle code, so a rounded point never
        /// writes an incoming angle.
        /// </summary>
        public static void ExportCurvePoint(CurvePoint cp, EnumProjection curvePlane, StringBuilder builder)
        {
            //Punkt
            if (cp.RoundTypeIn == EnumRoundCode.Round)
                builder.Append("ROUND=").Append(cp.RoundRadius.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append("/ ");
            else if (cp.AngleInCode == EnumAngleCode.Free)
                builder.Append("-/ ");
            else if (cp.AngleInCode == EnumAngleCode.Fixed)
                builder.Append(cp.AngleIn.ToString(_decimalFormat, CultureInfo.InvariantCulture) + "/ ");

            // Stays true unless the point is written as an intersection reference. It gates both
            // the named-point lookup and the coordinate output below.
            bool calcEntireMacro = true;
            bool namedPoint = false;

            //If its an intersection point, export this
            if (cp.IntersectPlane == EnumIntersectPlane.X || cp.IntersectPlane == EnumIntersectPlane.Y || cp.IntersectPlane == EnumIntersectPlane.Z)
            {
                // The intersection form is used only with exactly one intersection curve. With
                // zero or several curves the point falls through to the name or coordinate output.
                if (cp.IntersectionCurves.Count == 1)
                {
                    builder.Append(cp.IntersectionCurves[0].Name);
                    // Only XYZ curves spell out the cutting plane and its value, for example
                    // "C1/X=12.5 ". Projected curves get just the curve name and a space.
                    if (curvePlane == EnumProjection.XYZ)
                    {
                        if (cp.IntersectPlane == EnumIntersectPlane.X)
                            builder.Append("/X=");
                        if (cp.IntersectPlane == EnumIntersectPlane.Y)
                            builder.Append("/Y=");
                        if (cp.IntersectPlane == EnumIntersectPlane.Z)
                            builder.Append("/Z=");
                        builder.Append(cp.IntersectValue.ToString(_decimalFormat, CultureInfo.InvariantCulture) + " ");
                    }
                    else
                        builder.Append(" ");

                    calcEntireMacro = false;
                }
            }

            if (calcEntireMacro)
            {
                //Udefinert punkt - benytt koordinater
                PointObject point = null;
                if (cp.Curve != null && cp.Curve.GeometryPart != null)
                {
                    // The lookup by expression runs first, and the lookup by 3D position runs only
                    // if that fails. A hit from either writes the found point's name instead of
                    // its coordinates.
                    if (cp.Curve.GeometryPart.FindPoint(cp.Expression, out point) || cp.Curve.GeometryPart.FindPoint(cp.Point3D, out point))
                    {
                        namedPoint = true;
                        builder.Append(point.Name + " ");
                    }
                }
            }

            //Export X,Y,Z-values
            if (calcEntireMacro && !namedPoint)
            {
                // The coordinates written follow the curve plane. Single-axis planes write one
                // value. Two-axis planes write a pair in a fixed axis order whatever the plane's
                // order, so XZ and ZX with X=1.5 and Z=-2 both give "(1.5, -2) ". XYZ writes all
                // three values.
                if (curvePlane == EnumProjection.X)
                    builder.Append(cp.X.ToString(_decimalFormat, CultureInfo.InvariantCulture));
                else if (curvePlane == EnumProjection.Y)
                    builder.Append(cp.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture));
                else if (curvePlane == EnumProjection.Z)
                    builder.Append(cp.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture));
                else if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
                    builder.Append("(").Append(cp.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
                    builder.Append("(").Append(cp.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                else if (curvePlane == EnumProjection.YZ || curvePlane == EnumProjection.ZY)
                    builder.Append("(").Append(cp.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                else if (curvePlane == EnumProjection.XYZ)
                    builder.Append("(").Append(cp.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Z.ToString(CultureInfo.InvariantCulture)).Append(") ");
            }

            //Tangent out
            if (cp.AngleOutCode == EnumAngleCode.Free)
                builder.Append("/- ");
            else if (cp.AngleOutCode == EnumAngleCode.Fixed)
                builder.Append("/" + cp.AngleOut.ToString(_decimalFormat, CultureInfo.InvariantCulture) + " ");
        }

        /// <summary>
        /// Writes a standalone "POI name (x, y, z)" command, followed by a blank line.
        /// </summary>
        public static void ExportPoint(PointObject cp, StringBuilder builder)
        {
            builder.Append("POI ").Append(cp.Name).Append(" ");
            builder.Append("(").Append(cp.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(cp.Y.ToString(CultureInfo.InvariantCulture)).Append(", ").Append(cp.Z.ToString(CultureInfo.InvariantCulture)).Append(")");
            builder.AppendLine().AppendLine();
        }

        /// <summary>
        /// Writes only the name and a space, for points that can be resolved by name.
        /// </summary>
        private static void ExportPointReference(PointObject cp, StringBuilder builder)
        {
            builder.Append(cp.Name).Append(" ");
        }

        /// <summary>
        /// Writes the full 3D coordinates in parentheses, followed by a space.
        /// </summary>
        private static void ExportPoint3D(Point3D point, StringBuilder builder)
        {
            builder.Append("(").Append(point.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(point.Y.ToString(CultureInfo.InvariantCulture)).Append(", ").Append(point.Z.ToString(CultureInfo.InvariantCulture)).Append(") ");
        }

        /// <summary>
        /// Writes the two coordinates left after dropping the given axis: X gives (Y, Z), Y gives
        /// (X, Z) and Z gives (X, Y). Any other value writes nothing.
        /// </summary>
        private static void ExportPoint2D(Point3D point, EnumIntersectPlane proj, StringBuilder builder)
        {
            switch (proj)
            {
                case EnumIntersectPlane.X:
                    builder.Append("(").Append(point.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(point.Z.ToString(CultureInfo.InvariantCulture)).Append(") ");
                    break;
                case EnumIntersectPlane.Y:
                    builder.Append("(").Append(point.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(point.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    break;
                case EnumIntersectPlane.Z:
                    builder.Append("(").Append(point.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(", ").Append(point.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    break;
            }
        }

        /// <summary>
        /// A point with a non-empty name and a geometry part is written by reference. Otherwise it
        /// is written as coordinates, either 3D or 2D in the plane across the given axis.
        /// </summary>
        private static void ExportPlanePoint(PointObject planepoint, EnumIntersectPlane proj, StringBuilder builder)
        {
            //Is this a named point?
            if (planepoint.Name != "" && planepoint.GeometryPart != null)
                ExportPointReference(planepoint, builder);
            else
            {
                // Undefined means the full 3D coordinates. Every other value goes to
                // ExportPoint2D, which writes nothing for Projection or any other non-axis value.
                if (proj == EnumIntersectPlane.Undefined)
                    ExportPoint3D(planepoint.Point3D, builder);
                else
                    ExportPoint2D(planepoint.Point3D, proj, builder);
            }

        }

        /// <summary>
        /// Writes "CUR name" and then the points on lines that start with the plane name. An XYZ
        /// curve writes its curve points once. Any other curve writes its projection points in the
        /// projection plane on one line, then its curve points in the curve plane on the next. An
        /// optional side-code line follows, and a blank line closes the command.
        /// </summary>
        public static void ExportCurve(Curve curve, StringBuilder builder)
        {
            // Append on an enum writes the member name, such as "XY", so the plane keyword comes
            // straight from EnumProjection.
            builder.Append("CUR ").Append(curve.Name).AppendLine();
            builder.Append(curve.ProjectionPlane).Append(" ");
            if (curve.ProjectionPlane == EnumProjection.XYZ)
            {
                // A "* " before the point list marks a curve whose points are not to be sorted.
                if (!curve.DoSortCurvePoints)
                    builder.Append("* ");
                foreach (CurvePoint point in curve.CurvePoints)
                    ExportCurvePoint(point, curve.ProjectionPlane, builder);
            }
            else
            {
                foreach (CurvePoint point in curve.ProjectionPoints)
                    ExportCurvePoint(point, curve.ProjectionPlane, builder);
                builder.AppendLine();
                builder.Append(curve.CurvePlane).Append(" ");
                if (!curve.DoSortCurvePoints)
                    builder.Append("* ");
                foreach (CurvePoint point in curve.CurvePoints)
                    ExportCurvePoint(point, curve.CurvePlane, builder);
            }

            // A side-code line is written only for MainFrame, KnuckleLine and Plane. Any other
            // side code adds no line.
            if (curve.SideCode == EnumSideCode.MainFrame)
            {
                builder.AppendLine();
                builder.Append("SC M");
            }
            else if (curve.SideCode == EnumSideCode.KnuckleLine)
            {
                builder.AppendLine();
                builder.Append("SC, -//-");
            }
            else if (curve.SideCode == EnumSideCode.Plane)
            {
                builder.AppendLine();
                builder.Append("SC, P");
            }

            // The first line break ends the last line, and the second leaves the blank line that
            // separates this command from the next.
            builder.AppendLine().AppendLine();
        }

        /// <summary>
        /// Tests the surface's type in a fixed order and lets the first match win. A surface that
        /// matches none of the four types is written as combined if it has any entries in
        /// SurfacesToCombine, and as a patch otherwise.
        /// </summary>
        public static void ExportSurface(Surface surface, StringBuilder builder)
        {
            var surfObj = surface as SurfaceObject;
            if (surfObj != null)
            {
                ExportSurfaceObject(surfObj, builder);
            }
            else
            {
                var cyl = surface as CylinderSurface;
                if (cyl != null)
                {
                    ExportCylinderSurface(cyl, builder);
                }
                else
                {
                    var fct = surface as FacetSurface;
                    if (fct != null)
                    {
                        ExportFacetSurface(fct, builder);
                    }
                    else
                    {
                        var plane = surface as PlaneObject;
                        if (plane != null)
                        {
                            ExportPlane(plane, builder);
                        }
                        else
                        {
                            // SurfacesToCombine must not be null here, because its Count is read
                            // directly.
                            if (surface.SurfacesToCombine.Count > 0)
                            {
                                ExportCombinedSurface(surface, builder);
                            }
                            else
                            {
                                ExportPatchSurface(surface, builder);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes "SUR name" and a "COM " line listing the component surfaces. A component
        /// translated along one axis gets a signed suffix: a Y translation of 3 gives "Hull(Y+3) ".
        /// </summary>
        private static void ExportCombinedSurface(Surface combSurf, StringBuilder builder)
        {
            builder.Append("SUR ").Append(combSurf.Name).AppendLine();
            builder.Append("COM ");
            foreach (var surf in combSurf.SurfacesToCombine)
            {
                builder.Append(surf.Surface.Name);
                if (surf.Modification != EnumTransformationType.Undefined)
                {
                    // The sign is taken from the vector component on the chosen axis. A zero
                    // component, or a modification that is not a translation, matches no branch
                    // and writes nothing after the name.
                    if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.X && surf.TransformationVector.X > 0)
                        builder.Append("(X+").Append(surf.TransformationVector.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    else if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.X && surf.TransformationVector.X < 0)
                        builder.Append("(X-").Append(surf.TransformationVector.X.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    else if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.Y && surf.TransformationVector.Y > 0)
                        builder.Append("(Y+").Append(surf.TransformationVector.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    else if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.Y && surf.TransformationVector.Y < 0)
                        builder.Append("(Y-").Append(surf.TransformationVector.Y.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    else if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.Z && surf.TransformationVector.Z > 0)
                        builder.Append("(Z+").Append(surf.TransformationVector.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                    else if (surf.Modification == EnumTransformationType.Translation
                        && surf.Axis == EnumIntersectPlane.Z && surf.TransformationVector.Z < 0)
                        builder.Append("(Z-").Append(surf.TransformationVector.Z.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(") ");
                }
                else
                {
                    // A component without a modification is separated from the next by a single
                    // space.
                    builder.Append(" ");
                }
            }
            builder.AppendLine().AppendLine();
        }

        /// <summary>
        /// Writes "SUR name, P" and a "THR " line naming the referenced curves, then the outside
        /// direction.
        /// </summary>
        private static void ExportPatchSurface(Surface surface, StringBuilder builder)
        {
            builder.Append("SUR ").Append(surface.Name).Append(", P").AppendLine();
            builder.Append("THR ");
            foreach (CurveReference curve in surface.CurveReferences)
            {
                if (!curve.Curve.IsAutoGenerated)
                    builder.Append(curve.Curve.Name).Append(" ");
            }
            // The outside line comes after the curve list, and that writer also closes the THR
            // line.
            ExportOutsideVectorPatchSurface(surface, builder);
        }

        /// <summary>
        /// Ends the THR line first. A +Y direction, or one that matches no axis, adds only a blank
        /// line. Any other axis writes its "OUT" line before the blank line, so +Y acts as the
        /// default for patch surfaces.
        /// </summary>
        private static void ExportOutsideVectorPatchSurface(Surface surface, StringBuilder builder)
        {
            builder.AppendLine();
            var outside = GetStringFromOutsideVector(surface.Outside);
            if (outside == "OUT Y" || outside == null)
            {
                builder.AppendLine();
            }
            else
            {
                builder.Append(outside).AppendLine().AppendLine();
            }
        }

        /// <summary>
        /// Unlike the patch writer, this one writes every matched axis, +Y included. It also adds
        /// no leading line break, because callers have already ended their line.
        /// </summary>
        private static void ExportOutsideVectorSpecialSurface(Surface surface, StringBuilder builder)
        {
            var outside = GetStringFromOutsideVector(surface.Outside);
            if (!string.IsNullOrEmpty(outside))
            {
                builder.Append(outside).AppendLine().AppendLine();
            }
            else
            {
                builder.AppendLine();
            }
        }

        /// <summary>
        /// Maps a vector to a signed axis when the angle between them is below 0.01. The axes are
        /// tested in the order +X, +Y, +Z, -X, -Y, -Z, and null is returned when none match. Only
        /// the direction counts, so (0, 5, 0) gives "OUT Y".
        /// </summary>
        private static string GetStringFromOutsideVector(Vector3D outside)
        {
            if (Vector3D.AngleBetween(outside, new Vector3D(1, 0, 0)) < 0.01)
                return "OUT X";
            else if (Vector3D.AngleBetween(outside, new Vector3D(0, 1, 0)) < 0.01)
                return "OUT Y";
            else if (Vector3D.AngleBetween(outside, new Vector3D(0, 0, 1)) < 0.01)
                return "OUT Z";
            else if (Vector3D.AngleBetween(outside, new Vector3D(-1, 0, 0)) < 0.01)
                return "OUT -X";
            else if (Vector3D.AngleBetween(outside, new Vector3D(0, -1, 0)) < 0.01)
                return "OUT -Y";
            else if (Vector3D.AngleBetween(outside, new Vector3D(0, 0, -1)) < 0.01)
                return "OUT -Z";
            else
                return null;
        }

        /// <summary>
        /// Writes "SO name", "IN owner" and a "LIM " line. An Inside limit writes "&lt;". Any other
        /// limit writes its axis letter and then "&gt;" or "&lt;". Each limit ends with its numeric
        /// value or its limiting surface's name: GreaterThan on X with value 10 gives "X&gt;10 ",
        /// and Inside with surface S gives "&lt;S ".
        /// </summary>
        private static void ExportSurfaceObject(SurfaceObject surfObj, StringBuilder builder)
        {
            builder.Append("SO ").Append(surfObj.Name).AppendLine();
            builder.Append("IN ").Append(surfObj.OwnerSurface.Name).AppendLine();
            builder.Append("LIM ");
            foreach (SurfaceLimit limit in surfObj.LimitSurfaces)
            {
                if (limit.Restriction == GeometryRestrictions.Inside)
                {
                    builder.Append("<");
                }
                else
                {
                    if (limit.RestrictionPlane == EnumIntersectPlane.X)
                        builder.Append("X");
                    else if (limit.RestrictionPlane == EnumIntersectPlane.Y)
                        builder.Append("Y");
                    else if (limit.RestrictionPlane == EnumIntersectPlane.Z)
                        builder.Append("Z");

                    if (limit.Restriction == GeometryRestrictions.GreaterThan)
                        builder.Append(">");
                    else if (limit.Restriction == GeometryRestrictions.LessThan)
                        builder.Append("<");
                }

                // Value is nullable. When it has no value, limit.Surface supplies the name and
                // must be set.
                if (limit.Value != null)
                {
                    builder.Append(limit.Value.Value.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(" ");
                }
                else
                {
                    builder.Append(limit.Surface.Name + " ");
                }
            }

            builder.AppendLine().AppendLine();
        }

        /// <summary>
        /// Writes "CYL name", then "BASE curve", then "GEN axis [min] max", then the outside
        /// direction. For example, axis Z with no MinValue and a MaxValue of 5 gives "GEN Z 5".
        /// </summary>
        private static void ExportCylinderSurface(CylinderSurface cylinder, StringBuilder builder)
        {
            builder.Append("CYL ").Append(cylinder.Name).AppendLine();
            builder.Append("BASE ").Append(cylinder.BaseCurve.Name).AppendLine();
            builder.Append("GEN ");
            if (cylinder.Axis == EnumIntersectPlane.X)
                builder.Append("X ");
            else if (cylinder.Axis == EnumIntersectPlane.Y)
                builder.Append("Y ");
            else if (cylinder.Axis == EnumIntersectPlane.Z)
                builder.Append("Z ");

            // MinValue is optional, but MaxValue is always written.
            if (cylinder.MinValue != null)
                builder.Append(cylinder.MinValue.Value.ToString(_decimalFormat, CultureInfo.InvariantCulture)).Append(" ");
            builder.Append(cylinder.MaxValue.ToString(_decimalFormat, CultureInfo.InvariantCulture));
            builder.AppendLine();

            ExportOutsideVectorSpecialSurface(cylinder, builder);
        }

        /// <summary>
        /// Writes "FCS name", then one "FAC" line per facet listing its points, then the outside
        /// direction.
        /// </summary>
        private static void ExportFacetSurface(FacetSurface facetSurface, StringBuilder builder)
        {
            builder.Append("FCS ").Append(facetSurface.Name).AppendLine();
            foreach (var facet in facetSurface.DefinitionPoints)
            {
                builder.Append("FAC ");
                foreach (var point in facet)
                {
                    PointObject existingPoint = null;
                    // The point is looked up by its own name in its own geometry part when it has
                    // a name and a part. Failing that, it is looked up by position in the facet
                    // surface's geometry part. The name written is the found point's, not the
                    // input point's.
                    if ((point.Name != "" && point.GeometryPart != null && point.GeometryPart.FindPoint(point.Name, out existingPoint))
                    || facetSurface.GeometryPart.FindPoint(point.Point3D, out existingPoint))
                    {
                        ExportPointReference(existingPoint, builder);
                    }
                    else
                    {
                        ExportPoint3D(point.Point3D, builder);
                    }
                }
                builder.AppendLine();
            }
            ExportOutsideVectorSpecialSurface(facetSurface, builder);
        }

        /// <summary>
        /// Writes "PLA name" and then "THR " for every type except IntersectAxis. Next comes the
        /// boundary curve name or, for three-point planes, the three points in 3D. Then the axis
        /// letter and the data for the plane type follow. An IntersectAxis plane on X with Value 4
        /// writes "X 4" on its second line.
        /// </summary>
        public static void ExportPlane(PlaneObject plane, StringBuilder builder)
        {
            builder.Append("PLA ").Append(plane.Name).AppendLine();

            if (plane.PlaneType != EnumPlaneType.IntersectAxis)
                builder.Append("THR ");

            // A boundary curve takes precedence, so the three points are written only when there
            // is none.
            if (plane.BoundaryCurve != null)
                builder.Append(plane.BoundaryCurve.Name);
            else
            {
                if (plane.PlaneType == EnumPlaneType.ThreePoint)
                {

                    ExportPlanePoint(plane.P1, EnumIntersectPlane.Undefined, builder);
                    ExportPlanePoint(plane.P2, EnumIntersectPlane.Undefined, builder);
                    ExportPlanePoint(plane.P3, EnumIntersectPlane.Undefined, builder);
                }
            }

            // Undefined, Projection and any other value write no axis letter.
            switch (plane.Axis)
            {
                case EnumIntersectPlane.X:
                    builder.Append("X ");
                    break;
                case EnumIntersectPlane.Y:
                    builder.Append("Y ");
                    break;
                case EnumIntersectPlane.Z:
                    builder.Append("Z ");
                    break;
                case EnumIntersectPlane.Undefined:
                    break;
                case EnumIntersectPlane.Projection:
                    break;
                default:
                    break;
            }

            // A ParallelAxisPointAngle plane writes one point in the plane across the axis,
            // followed by the angle value.
            if (plane.PlaneType == EnumPlaneType.ParallelAxisPointAngle)
            {
                ExportPlanePoint(plane.P1, plane.Axis, builder);
                builder.Append(plane.Value.ToString(_decimalFormat, CultureInfo.InvariantCulture));
            }
            else if (plane.PlaneType == EnumPlaneType.ParallelAxisTwoPoints)
            {
                //belongs to x,y or z-plane by default                
                ExportPlanePoint(plane.P1, plane.Axis, builder);
                // The second point is projected across the same axis as the first.
                ExportPlanePoint(plane.P2, plane.Axis, builder);
            }
            else if (plane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                //Only axis is required. Point defines position. 
                builder.Append(plane.Value.ToString(_decimalFormat, CultureInfo.InvariantCulture));
            }

            // A blank line closes the plane command.
            builder.AppendLine().AppendLine();
        }


        /// <summary>
        /// Writes every referenced curve before the surface. Each ExportCurve call leaves one blank
        /// line, and the two extra breaks here make three empty lines between commands. The
        /// returned string is the whole builder, including any text it held before the call.
        /// </summary>
        public static string ExportMacro(Surface surface, StringBuilder builder)
        {
            foreach (CurveReference cr in surface.CurveReferences)
            {
                ExportCurve(cr.Curve, builder);
                builder.AppendLine().AppendLine();
            }
            ExportSurface(surface, builder);
            return builder.ToString();
        }
    }
}
