/*
 * Describes a single rigid change of geometry (translation, rotation, reflection or move-to) by an
 * axis and a vector, and carries it over to points, vectors, angles, limits and sort orders.
 * TransformationValue reads and writes the component of TransformationVector picked by Axis. The
 * extension methods switch on Modification and Axis, so a reflection flips only the quantity along
 * its own axis and leaves the rest as they are. A null TransformationInfo leaves the input
 * unchanged in all of them. TransformedSurface stores the same three settings next to a source
 * surface and turns them into a TransformationInfo when it builds the transformed copy.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class TransformationInfo
    {
        /// <summary>
        /// Axis-picked view of TransformationVector, kept out of XML so that only the vector is
        /// serialized. With an Undefined or other axis it reads 0.0.
        /// </summary>
        [XmlIgnore]
        public double TransformationValue
        {
            get
            {
                switch (Axis)
                {
                    case EnumIntersectPlane.X:
                        return TransformationVector.X;
                    case EnumIntersectPlane.Y:
                        return TransformationVector.Y;
                    case EnumIntersectPlane.Z:
                        return TransformationVector.Z;
                    default:
                        return 0.0;
                }
            }
            // Replaces the whole vector with a one-axis vector, zeroing the other two components.
            // For any other axis the set is ignored, so Axis must be assigned before this
            // property, including inside object initializers.
            set
            {
                switch (Axis)
                {
                    case EnumIntersectPlane.X:
                        TransformationVector = new Vector3DS(value, 0, 0);
                        break;
                    case EnumIntersectPlane.Y:
                        TransformationVector = new Vector3DS(0, value, 0);
                        break;
                    case EnumIntersectPlane.Z:
                        TransformationVector = new Vector3DS(0, 0, value);
                        break;

                }
            }

        }

        public Vector3DS TransformationVector { get; set; }

        public EnumTransformationType Modification;

        public EnumIntersectPlane Axis { get; set; }

        public static TransformationInfo CreateMirrorAboutCentreLineInfo()
        {
            // Axis comes before TransformationValue in this initializer because the setter
            // switches on Axis. This gives a reflection in Y with a zero vector.
            return new TransformationInfo
            {
                Axis = EnumIntersectPlane.Y,
                Modification = EnumTransformationType.Reflection,
                TransformationValue = 0.0
            };
        }

        /// <summary>
        /// Axis and Modification must match exactly and the axis values must agree within Snap1D.
        /// TransformationVector is then compared exactly, so even two vectors within tolerance
        /// count as different.
        /// </summary>
        public bool IsEqualTo(TransformationInfo other)
        {
            if (this.Axis != other.Axis)
            {
                return false;
            }
            if (this.Modification != other.Modification)
            {
                return false;
            }
            if (Math.Abs(this.TransformationValue - other.TransformationValue) > Tolerance.Snap1D)
            {
                return false;
            }
            if (this.TransformationVector != other.TransformationVector)
            {
                return false;
            }
            return true;

        }
    }

    public static class TransformationInfoExtensions
    {
        public static bool IsReflectionAboutCentreLine(this TransformationInfo info)
        {
            if (info == null)
            {
                return false;
            }
            // True only for a reflection on the Y axis whose value is within Snap1D of zero.
            return info.Modification == EnumTransformationType.Reflection && Math.Abs(info.TransformationValue) < Tolerance.Snap1D && info.Axis == EnumIntersectPlane.Y;
        }

        public static bool IsNullOrUndefined(this TransformationInfo info)
        {
            return info == null || info.Modification == EnumTransformationType.Undefined;
        }

        /// <summary>
        /// Transforms a point consulting the transformation info parameter.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldPoint">The old point.</param>
        /// <returns></returns>
        public static Point3D TransformPoint(this TransformationInfo info, Point3D oldPoint)
        {
            if (info == null)
            {
                return oldPoint;
            }
            // Translation and Rotation both add the full vector, whatever Axis is. Reflection and
            // MoveTo go through TransformCoordinate, which changes only the coordinate along Axis.
            // Other modifications return the point unchanged.
            switch (info.Modification)
            {
                case EnumTransformationType.Translation:
                case EnumTransformationType.Rotation:
                    return oldPoint + info.TransformationVector;
                case EnumTransformationType.Reflection:
                case EnumTransformationType.MoveTo:
                    double newX = info.TransformCoordinate(oldPoint.X, EnumIntersectPlane.X);
                    double newY = info.TransformCoordinate(oldPoint.Y, EnumIntersectPlane.Y);
                    double newZ = info.TransformCoordinate(oldPoint.Z, EnumIntersectPlane.Z);
                    return new Point3D(newX, newY, newZ);
                default:
                    return oldPoint;
            }
        }

        /// <summary>
        /// Transforms a point consulting the transformation info parameter.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldPoint">The old point.</param>
        /// <returns></returns>
        public static Point3DS TransformPoint(this TransformationInfo info, Point3DS oldPoint)
        {
            if (info == null)
            {
                return oldPoint;
            }
            switch (info.Modification)
            {
                case EnumTransformationType.Translation:
                case EnumTransformationType.Rotation:
                    // Adds the components one by one, mirroring the Point3D overload without
                    // converting the types.
                    return new Point3DS(oldPoint.X + info.TransformationVector.X, oldPoint.Y + info.TransformationVector.Y, oldPoint.Z + info.TransformationVector.Z);
                case EnumTransformationType.Reflection:
                case EnumTransformationType.MoveTo:
                    double newX = info.TransformCoordinate(oldPoint.X, EnumIntersectPlane.X);
                    double newY = info.TransformCoordinate(oldPoint.Y, EnumIntersectPlane.Y);
                    double newZ = info.TransformCoordinate(oldPoint.Z, EnumIntersectPlane.Z);
                    return new Point3DS(newX, newY, newZ);
                default:
                    return oldPoint;
            }
        }

        /// <summary>
        /// Transforms a coordinate consulting the transformation info parameter.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="axis">The axis. X,Y or Z</param>
        /// <returns></returns>
        public static double TransformCoordinate(this TransformationInfo info, double oldValue, EnumIntersectPlane axis)
        {
            if (info == null)
            {
                return oldValue;
            }
            // With Axis Undefined, Translation and MoveTo add the matching vector component on
            // every axis. With a set Axis, only that coordinate changes: Translation adds
            // TransformationValue and MoveTo replaces the coordinate with it.
            switch (info.Modification)
            {
                case EnumTransformationType.Translation:
                    if (info.Axis == EnumIntersectPlane.Undefined)
                    {
                        switch (axis)
                        {
                            case EnumIntersectPlane.X:
                                return oldValue + info.TransformationVector.X;
                            case EnumIntersectPlane.Y:
                                return oldValue + info.TransformationVector.Y;
                            case EnumIntersectPlane.Z:
                                return oldValue + info.TransformationVector.Z;
                        }
                    }
                    if (info.Axis != axis) return oldValue;
                    return oldValue + info.TransformationValue;
                case EnumTransformationType.Reflection:
                    if (info.Axis != axis) return oldValue;
                    // Reflects about the plane at TransformationValue, since the result equals
                    // 2*value - old. For example, value 5 maps 7 to 3, and value 0 maps 3 to -3.
                    return oldValue - (2 * (oldValue - info.TransformationValue));//When transformation reflects about the same plane, just subtract.
                case EnumTransformationType.MoveTo:
                    if (info.Axis == EnumIntersectPlane.Undefined)
                    {
                        switch (axis)
                        {
                            case EnumIntersectPlane.X:
                                return oldValue + info.TransformationVector.X;
                            case EnumIntersectPlane.Y:
                                return oldValue + info.TransformationVector.Y;
                            case EnumIntersectPlane.Z:
                                return oldValue + info.TransformationVector.Z;
                        }
                    }
                    if (info.Axis != axis) return oldValue;
                    return info.TransformationValue;
                default:
                    return oldValue;
            }
        }

        /// <summary>
        /// Transforms a relative vector, or a normal vector for instance.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldVector">The old vector.</param>
        /// <returns></returns>
        public static Vector3D TransformRelativeVector(this TransformationInfo info, Vector3D oldVector)
        {
            if (info == null)
            {
                return oldVector;
            }
            // Vectors only change under a reflection, and then only the component on Axis changes
            // sign; translations leave directions alone.
            double newX = info.TransformRelativeCoordinate(oldVector.X, EnumIntersectPlane.X);
            double newY = info.TransformRelativeCoordinate(oldVector.Y, EnumIntersectPlane.Y);
            double newZ = info.TransformRelativeCoordinate(oldVector.Z, EnumIntersectPlane.Z);
            return new Vector3D(newX, newY, newZ);
        }

        /// <summary>
        /// Transforms a relative vector, or a normal vector for instance.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldVector">The old vector.</param>
        /// <returns></returns>
        public static Vector3DS TransformRelativeVector(this TransformationInfo info, Vector3DS oldVector)
        {
            if (info == null)
            {
                return oldVector;
            }
            double newX = info.TransformRelativeCoordinate(oldVector.X, EnumIntersectPlane.X);
            double newY = info.TransformRelativeCoordinate(oldVector.Y, EnumIntersectPlane.Y);
            double newZ = info.TransformRelativeCoordinate(oldVector.Z, EnumIntersectPlane.Z);
            return new Vector3DS(newX, newY, newZ);
        }

        public static EnumIntersectAsign TransformIntersectionAsign(this TransformationInfo info, EnumIntersectAsign oldValue,EnumIntersectPlane axis)
        {
            if (info == null)
            {
                return oldValue;
            }
            // Only a reflection on the same axis swaps LessThan and GreaterThan. Eqal and Nearest
            // keep their value because they have no direction, and any other value throws.
            if (info.Modification != EnumTransformationType.Reflection || info.Axis != axis)
            {
                return oldValue;
            }
            switch (oldValue)
            {
                case EnumIntersectAsign.Eqal:
                case EnumIntersectAsign.Nearest:
                    return oldValue;
                case EnumIntersectAsign.LessThan:
                    return EnumIntersectAsign.GreaterThan;
                case EnumIntersectAsign.GreaterThan:
                    return EnumIntersectAsign.LessThan;
                default:
                    throw new ArgumentOutOfRangeException("oldValue", oldValue, null);
            }
        }

        /// <summary>
        /// Transforms a relative coordinate.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="axis">The axis. X,Y or Z</param>
        /// <returns></returns>
        public static double TransformRelativeCoordinate(this TransformationInfo info, double oldValue, EnumIntersectPlane axis)
        {
            if (info == null)
            {
                return oldValue;
            }

            if (info.Modification != EnumTransformationType.Reflection || info.Axis != axis)
            {
                return oldValue;
            }

            // Negates the relative value, for example a normal component of 0.6 becomes -0.6.
            return oldValue * -1;
        }

        /// <summary>
        /// Transforms the relative of the angle in degrees. loses the arc type.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldAngleInDegrees">The old angle in degrees.</param>
        /// <param name="circleType">Type of the circle.</param>
        /// <returns></returns>
        public static double TransformRelativeAngleInDegrees(this TransformationInfo info, double oldAngleInDegrees, EnumEllipseType circleType)
        {
            if (info == null)
            {
                return oldAngleInDegrees;
            }
            // Converts to radians, uses TransformRelativeAngle and converts back, throwing away
            // the flipped flag.
            double oldAngle = (oldAngleInDegrees * System.Math.PI) / 180;
            bool flipped;
            return info.TransformRelativeAngle(oldAngle, circleType, out flipped) * 180 / System.Math.PI;
        }

        /// <summary>
        /// Transforms the argument, starting angle or end angle to a surface.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldAngle">The old angle in radians.</param>
        /// <param name="circleType">Type of the circle.</param>
        /// <param name="flipped">if set to <c>true</c> [flipped] means that the axis was a mirror plane so that the angle has changed meaning.</param>
        /// <returns></returns>
        public static double TransformRelativeAngle(this TransformationInfo info, double oldAngle, EnumEllipseType circleType, out bool flipped)
        {
            flipped = false;
            if (info == null)
            {
                return oldAngle;
            }
            // Only reflections change angles; flipped stays false in every early return.
            if (info.Modification != EnumTransformationType.Reflection)
            {
                return oldAngle;
            }
            // Arcs in XY or XZ reflected in X, and arcs in YZ reflected in Y, get their first
            // in-plane component negated. The angle becomes atan2(sin, -cos), which is pi minus
            // the angle, so 30 degrees becomes 150. Because && binds tighter than ||, each half
            // pairs its own arc types with its own axis.
            if ((circleType == EnumEllipseType.CircleArcXY || circleType == EnumEllipseType.EllipseArcXY ||
                 circleType == EnumEllipseType.CircleArcXZ || circleType == EnumEllipseType.EllipseArcXZ) &&
                info.Axis == EnumIntersectPlane.X ||
                ((circleType == EnumEllipseType.CircleArcYZ) || (circleType == EnumEllipseType.EllipseArcYZ))
                && info.Axis == EnumIntersectPlane.Y
                )
            {
                flipped = true;
                double cos = Math.Cos(oldAngle);
                // When cos is within Snap1D of zero the angle lies on the mirror line, for example
                // 90 degrees, and it is returned as it is while flipped is still reported.
                if (Math.Abs(cos) < Tolerance.Snap1D)
                {
                    return oldAngle;
                }
                return Math.Atan2(Math.Sin(oldAngle), -cos);
            }
            // Arcs in YZ or XZ reflected in Z, and arcs in XY reflected in Y, get their second
            // in-plane component negated. The angle becomes atan2(-sin, cos), which negates it, so
            // 30 degrees becomes -30. Angles with sin within Snap1D of zero, such as 0 or 180
            // degrees, are returned unchanged.
            if ((circleType == EnumEllipseType.CircleArcYZ || circleType == EnumEllipseType.EllipseArcYZ ||
                 circleType == EnumEllipseType.CircleArcXZ || circleType == EnumEllipseType.EllipseArcXZ) &&
                info.Axis == EnumIntersectPlane.Z ||
                ((circleType == EnumEllipseType.CircleArcXY) || (circleType == EnumEllipseType.EllipseArcXY))
                && info.Axis == EnumIntersectPlane.Y
                )
            {
                flipped = true;
                double sin = Math.Sin(oldAngle);
                if (Math.Abs(sin) < Tolerance.Snap1D)
                {
                    return oldAngle;
                }
                double cos = Math.Cos(oldAngle);
                return Math.Atan2(-sin, cos);
            }
            return oldAngle;
        }

        /// <summary>
        /// Produce a relative limit restriction that is not affected by a translation in the planes other than the axis of the restriction.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="oldRestriction">The old restriction.</param>
        /// <param name="axis">The axis.</param>
        /// <returns></returns>
        public static GeometryRestrictions TransformRelativeLimitRestriction(this TransformationInfo info, GeometryRestrictions oldRestriction, EnumIntersectPlane axis)
        {
            if (info == null)
            {
                return oldRestriction;
            }
            // Translations never change a relative restriction; only a reflection on the same axis
            // flips it.
            if (info.Axis != axis || info.Modification != EnumTransformationType.Reflection)
            {
                return oldRestriction;
            }
            return GeometryRestrictionsExtensions.GetFlipped(oldRestriction);
        }

        /// <summary>
        /// Transform the surface limit taking a reflection into account.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static SurfaceLimit TransformSurfaceLimit(this TransformationInfo info, SurfaceLimit limit)
        {
            // Always works on a new SurfaceLimit, even when info is null, so callers can change
            // the result without touching the input.
            SurfaceLimit newLimit = new SurfaceLimit(limit);
            if (info == null)
            {
                return newLimit;
            }
            // Only a limit on the transformation axis has its value moved, through the same rules
            // as TransformCoordinate; a limit on another plane keeps its value.
            if (limit.Value != null && limit.RestrictionPlane == info.Axis)
            {
                newLimit.Value = TransformCoordinate(info, (double)limit.Value, info.Axis);
            }
            // A reflection on the limit's plane also reverses the side, so GreaterThan and
            // LessThan swap. Other restrictions keep their value.
            if (info.Modification == EnumTransformationType.Reflection && limit.RestrictionPlane == info.Axis)
            {
                if (limit.Restriction == GeometryRestrictions.GreaterThan)
                {
                    newLimit.Restriction = GeometryRestrictions.LessThan;
                }
                else if (limit.Restriction == GeometryRestrictions.LessThan)
                {
                    newLimit.Restriction = GeometryRestrictions.GreaterThan;
                }

            }
            return newLimit;

        }

        /// <summary>
        /// //If a surface was reflected, the sortCriterion needs transformation.
        /// </summary>
        /// <param name="info">The transformation.</param>
        /// <param name="sortCriterion">The old sort criterion.</param>
        /// <returns></returns>
        public static EnumSortCriterion TransformSortCriterion(this TransformationInfo info, EnumSortCriterion sortCriterion)
        {
            if (info == null)
            {
                return sortCriterion;
            }
            // Each increasing or decreasing order along an axis reverses only when a reflection
            // acts on that axis. BestFit and BestFitKeepEnds never change. BestFitDecreasingY
            // under a Y reflection becomes BestFit, and unlisted values throw.
            switch (sortCriterion)
            {
                case EnumSortCriterion.Undefined:
                    return sortCriterion;
                case EnumSortCriterion.IncreasingX:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.X)
                    {
                        return EnumSortCriterion.DecreasingX;
                    }
                    return EnumSortCriterion.IncreasingX;
                case EnumSortCriterion.IncreasingY:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.Y)
                    {
                        return EnumSortCriterion.DecreasingY;
                    }
                    return EnumSortCriterion.IncreasingY;
                case EnumSortCriterion.IncreasingZ:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.Z)
                    {
                        return EnumSortCriterion.DecreasingZ;
                    }
                    return EnumSortCriterion.IncreasingZ;
                case EnumSortCriterion.DecreasingX:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.X)
                    {
                        return EnumSortCriterion.IncreasingX;
                    }
                    return EnumSortCriterion.DecreasingX;
                case EnumSortCriterion.DecreasingY:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.Y)
                    {
                        return EnumSortCriterion.IncreasingY;
                    }
                    return EnumSortCriterion.DecreasingY;
                case EnumSortCriterion.DecreasingZ:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.Z)
                    {
                        return EnumSortCriterion.IncreasingZ;
                    }
                    return EnumSortCriterion.DecreasingZ;
                case EnumSortCriterion.BestFit:
                    return EnumSortCriterion.BestFit;
                case EnumSortCriterion.BestFitKeepEnds:
                    return EnumSortCriterion.BestFitKeepEnds;
                case EnumSortCriterion.BestFitDecreasingY:
                    if (info.Modification == EnumTransformationType.Reflection && info.Axis == EnumIntersectPlane.Y)
                    {
                        return EnumSortCriterion.BestFit;
                    }
                    return EnumSortCriterion.BestFitDecreasingY;
                default:

                    throw new ArgumentOutOfRangeException("sortCriterion", sortCriterion, null);
            }
        }


    }
    /// <summary>
    /// Pairs a source Surface with the transformation settings used to build ProducedSurface from
    /// it. The settings are public fields and are only applied when GenerateProducedSurface runs.
    /// </summary>
    [Serializable]
    public class TransformedSurface
    {
        public EnumTransformationType Modification;
        public Vector3DS TransformationVector;
        public EnumIntersectPlane Axis;
        public TransformedSurface(Surface originalSurface)
        {
            Surface = originalSurface;
        }

        public Surface Surface { get; }
        public Surface ProducedSurface { get; private set; }

        /// <summary>
        /// Same axis-picked component as TransformationInfo.TransformationValue, with 0 for an
        /// Undefined or other axis.
        /// </summary>
        public double GetValueFromAxisAndVector()
        {

            switch (Axis)
            {
                case EnumIntersectPlane.X:
                    return TransformationVector.X;
                case EnumIntersectPlane.Y:
                    return TransformationVector.Y;
                case EnumIntersectPlane.Z:
                    return TransformationVector.Z;
                default:
                    return 0;
            }
        }

        public void GenerateProducedSurface()
        {
           // TransformationValue is set after TransformationVector. With a set axis, the setter
           // replaces the vector with its one-axis part, so the other components are dropped; an
           // Undefined axis keeps the full vector. A null Surface leaves ProducedSurface null.
           ProducedSurface = Surface?.CreateCopy(null, Surface.Name, new TransformationInfo
            {
                Axis = Axis,
                Modification = Modification,
                TransformationVector = TransformationVector,
                TransformationValue = GetValueFromAxisAndVector()
            });
        }

        public TransformedSurface CreateCopy(TransformationInfo transInfo,  GALDALOR.Commons.Plugin.Interfaces.ICopyMappings globalMapping)
        {
            Surface newSurface;
            // Uses the surface's mapped copy when globalMapping has one, otherwise the copy shares
            // the same source Surface object.
            if (globalMapping == null || !globalMapping.TryGetCopy(Surface , out newSurface))
            {
                newSurface = Surface;
            }
            // The existing ProducedSurface is copied with transInfo applied instead of being
            // rebuilt from the source.
            return new TransformedSurface(newSurface)
            {
                Axis = Axis,
                Modification = Modification,
                TransformationVector = TransformationVector,
                ProducedSurface = ProducedSurface?.CreateCopy(null, ProducedSurface.Name, transInfo)
            };
        }

    }
}
