/*
 * Translates a plate's material side between the 3D model's enumeration and the 2D side of a
 * projected intersection segment, in both directions. The public overloads take a panel or plate
 * intersection, return centre when it has no segments, and otherwise pass its first segment, its
 * projection and its panel to the private converters. Those sample the segment's tangent at one
 * fixed curve parameter and take a reference direction from one of two sources: the panel's
 * outside normal brought into the projection's local frame, or a world axis. Left or right is then
 * decided by comparing that direction with the tangent.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Helpers.MouldedLine
{
    public class MaterialSideConverter
    {
        /// <summary>
        /// Curve parameter at which every point and tangent sample of a segment is taken, so the
        /// whole segment is judged from that single spot in both conversion directions.
        /// </summary>
        private const double tAtInternalPoint = 0.1;


        /// <summary>
        /// Converts a three dimensional <see cref="EnumMaterialSides"/> to a two dimensional <see cref="EnumMaterialSides2D"/>.
        /// </summary>
        /// <param name="materialSide3D">The material side.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="projection">The projection.</param>
        /// <param name="panel">The panel.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private static EnumMaterialSides2D MaterialSide3DTo2D(EnumMaterialSides materialSide3D, ISegment2D segment,
            Projection2D projection, IPanel panel)
        {
            // A null segment or one with fewer than two curve points has no usable tangent, so the
            // side falls back to centre instead of being computed.
            if (segment is null || segment.CurvePoints.Count < 2)
            {
                return EnumMaterialSides2D.Centre;
            }

            switch (materialSide3D)
            {
                case EnumMaterialSides.Center:
                    return EnumMaterialSides2D.Centre;
                case EnumMaterialSides.In:
                    // The panel normal is the outside one, so for In it is negated to point into
                    // the material before being classed against the tangent.
                    var normal = GetOutsideNormalAtPoint(segment.GetPoint(tAtInternalPoint), projection, panel);
                    normal.Negate();
                    return GetMaterialSide(normal, segment);
                case EnumMaterialSides.Out:
                    return GetMaterialSide(GetOutsideNormalAtPoint(segment.GetPoint(tAtInternalPoint), projection, panel),
                        segment);
                case EnumMaterialSides.Starboard:
                    // World axes go through the projection's world-to-local transform and only X
                    // and Y are kept, so an axis lying along local Z shrinks to a near-zero 2D
                    // vector; starboard uses negative world Y.
                    var vector = projection.WorldToLocal.Transform(new Vector3DS {X = 0, Y = -1, Z = 0});
                    return GetMaterialSide(new Vector2D(vector.X, vector.Y), segment);
                case EnumMaterialSides.Portside:
                    var vectorPortside = projection.WorldToLocal.Transform(new Vector3DS {X = 0, Y = 1, Z = 0});
                    return GetMaterialSide(new Vector2D(vectorPortside.X, vectorPortside.Y), segment);
                case EnumMaterialSides.Top:
                    var vectorTop = projection.WorldToLocal.Transform(new Vector3DS {X = 0, Y = 0, Z = 1});
                    return GetMaterialSide(new Vector2D(vectorTop.X, vectorTop.Y), segment);
                case EnumMaterialSides.Bottom:
                    var vectorBottom = projection.WorldToLocal.Transform(new Vector3DS {X = 0, Y = 0, Z = -1});
                    return GetMaterialSide(new Vector2D(vectorBottom.X, vectorBottom.Y), segment);
                // Forward and Aft give no side in the projected plane and are reported as centre.
                case EnumMaterialSides.Forward:
                case EnumMaterialSides.Aft:
                    return EnumMaterialSides2D.Centre;
                default:
                    throw new ArgumentOutOfRangeException(nameof(materialSide3D), materialSide3D, null);
            }
        }

        /// <summary>
        /// Converts a two dimensional <see cref="EnumMaterialSides2D"/> to a three dimensional <see cref="EnumMaterialSides"/>.
        /// </summary>
        /// <param name="materialSide2D">The material side.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="projection">The projection.</param>
        /// <param name="panel">The panel.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private static EnumMaterialSides MaterialSide2DTo3D(EnumMaterialSides2D materialSide2D, ISegment2D segment,
            Projection2D projection, IPanel panel)
        {
            if (segment is null || segment.CurvePoints.Count < 2)
            {
                return EnumMaterialSides.Center;
            }

            switch (materialSide2D)
            {
                case EnumMaterialSides2D.Centre:
                    return EnumMaterialSides.Center;
                case EnumMaterialSides2D.MouldedLeft:
                case EnumMaterialSides2D.MouldedRight:
                {
                    IVector2D left;
                    // The outward normal is compared with a unit vector perpendicular to the
                    // tangent on the requested side, both in the projection's local 2D frame.
                    var normal = GetOutsideNormalAtPoint(segment.GetPoint(tAtInternalPoint), projection, panel);
                    if (materialSide2D == EnumMaterialSides2D.MouldedRight)
                    {
                        left = Vector2D.CreateOrthogonalVectorRight(segment.GetDerivative(tAtInternalPoint, true), 1);
                    }
                    else
                    {
                        left = Vector2D.CreateOrthogonalVectorLeft(segment.GetDerivative(tAtInternalPoint, true), 1);
                    }
                    // An angle under 90 means the requested side faces the same way as the outward
                    // normal, giving Out; for example 30 gives Out, while exactly 90 or more gives
                    // In.
                    if (Vector2D.AngleBetween(normal, left) < 90)
                    {
                        return EnumMaterialSides.Out;
                    }
                    return EnumMaterialSides.In;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(materialSide2D), materialSide2D, null);
            }
        }

        public static EnumMaterialSides2D MaterialSide3DTo2D(EnumMaterialSides materialSide3D,
            PanelIntersection panelIntersection)
        {
            // Only the first segment is used, so for a multi-segment intersection the result rests
            // on that segment's direction alone.
            if (panelIntersection.Segments.Count <= 0)
            {
                return EnumMaterialSides2D.Centre;
            }

            return MaterialSide3DTo2D(materialSide3D, panelIntersection.Segments[0],
                panelIntersection.Projection2D, panelIntersection.Panel);
        }

        public static EnumMaterialSides MaterialSide2DTo3D(EnumMaterialSides2D materialSide2D,
            PanelIntersection panelIntersection)
        {
            if (panelIntersection.Segments.Count <= 0)
            {
                return EnumMaterialSides.Center;
            }

            return MaterialSide2DTo3D(materialSide2D, panelIntersection.Segments[0],
                panelIntersection.Projection2D, panelIntersection.Panel);
        }

        public static EnumMaterialSides2D MaterialSide3DTo2D(EnumMaterialSides materialSide3D,
            Plate2DIntersect plateIntersection)
        {
            // Same as the panel overloads, except that the panel comes from the plate's parent
            // panel.
            if (plateIntersection.Segments.Count <= 0)
            {
                return EnumMaterialSides2D.Centre;
            }

            return MaterialSide3DTo2D(materialSide3D, plateIntersection.Segments[0],
                plateIntersection.Projection2D, plateIntersection.ParentPanel);
        }

        public static EnumMaterialSides MaterialSide2DTo3D(EnumMaterialSides2D materialSide2D,
            Plate2DIntersect plateIntersection)
        {
            if (plateIntersection.Segments.Count <= 0)
            {
                return EnumMaterialSides.Center;
            }

            return MaterialSide2DTo3D(materialSide2D, plateIntersection.Segments[0],
                plateIntersection.Projection2D, plateIntersection.ParentPanel);
        }

        private static EnumMaterialSides2D GetMaterialSide(IVector2D directionOfPlateThickness,
            ISegment2D segment)
        {
            // The tangent is taken normalised at the fixed parameter; when the library reports a
            // clockwise turn from it to the thickness direction, the material lies to the right.
            if (Vector2D.DoTheVectorsTurnClockwise(segment.GetDerivative(tAtInternalPoint, true), directionOfPlateThickness))
            {
                return EnumMaterialSides2D.MouldedRight;
            }

            return EnumMaterialSides2D.MouldedLeft;
        }

        private static Vector2D GetOutsideNormalAtPoint(IPoint2D point, Projection2D projection, IPanel panel)
        {
            // The local 2D point is lifted onto the projection plane at local Z zero and moved to
            // world coordinates, where the panel is asked for its normal.
            var worldPoint = projection.LocalToWorld.Transform(new Point3D(point.X, point.Y, 0));
            var worldNormal = panel.GetPanelNormal(worldPoint);
            // A zero-length world normal yields a default-constructed 2D vector instead of a
            // transformed one.
            if (worldNormal.LengthSquared > 0)
            {
                var localNormal = projection.WorldToLocal.Transform((Vector3DS)worldNormal);
                return new Vector2D(localNormal.X, localNormal.Y);
            }
            return new Vector2D();
        }
    }
}
