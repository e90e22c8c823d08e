using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Helper class for Vector3D
    /// </summary>
    public static class Vector3DHelper
    {

        #region Public Functions
        /// <summary>
        /// Interpolates between vectors p0 and p1 (from p0 to p1) a proportion f (between 0 and 1)
        /// </summary>
        /// <param name="p0">vector 0</param>
        /// <param name="p1">vector 1</param>
        /// <param name="f">proportion</param>
        /// <returns>interpolated vector</returns>
        public static Vector3D Interpolate(Vector3D p0, Vector3D p1, double f)
        {
            // f = 0 gives p0 and f = 1 gives p1. Values outside 0..1 are not clamped, so they
            // extrapolate: p0 = (0,0,0), p1 = (2,0,0), f = 1.5 gives (3,0,0).
            return new Vector3D(p0.X * (1 - f) + p1.X * f, p0.Y * (1 - f) + p1.Y * f, p0.Z * (1 - f) + p1.Z * f);
        }


        /// <summary>
        /// Indicates wether the two vectors are equal with the considered tolerance
        /// </summary>
        /// <param name="v1">First vector</param>
        /// <param name="v2">Second vector</param>
        /// <returns>True if the vectors are identical up to the tolerance (i.e. the coordinates of the points are all equal to each other to within the specified tolerance)</returns>
        public static bool Equals(Vector3D v1, Vector3D v2)
        {
            // Each component is compared on its own with a strict "<", so a difference of exactly
            // Tolerance.Default counts as unequal. Being static with two arguments, this overload
            // is picked over object.Equals when both arguments are typed Vector3D.
            if ((Math.Abs(v1.X - v2.X) < Tolerance.Default) && (Math.Abs(v1.Y - v2.Y) < Tolerance.Default) && (Math.Abs(v1.Z - v2.Z) < Tolerance.Default))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the X, Y or Z component of the vector
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <param name="axis">The direction (either X, Y or Z)</param>
        /// <returns>the X, Y or Z component of the vector</returns>
        public static double GetComponent(this Vector3D vector, EnumCoordinate axis)
        {
            // Any axis other than X, Y or Z gives -1.
            switch (axis)
            {
                case EnumCoordinate.X:
                    return vector.X;
                case EnumCoordinate.Y:
                    return vector.Y;
                case EnumCoordinate.Z:
                    return vector.Z;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Gets the coordinate that has the biggest scalar coordinate
        /// </summary>
        /// <param name="vector">the vector</param>
        /// <returns>The coordinate that has the biggest scalar coordinate</returns>
        public static EnumCoordinate GetBiggestComponent(this Vector3D vector)
        {
            // Comparisons are strict, so a tie for the largest magnitude gives Undefined. For
            // example (1, 1, 0), and also the zero vector.
            if (Math.Abs(vector.X) > Math.Abs(vector.Y) && Math.Abs(vector.X) > Math.Abs(vector.Z))
            {
                return EnumCoordinate.X;
            }
            else if (Math.Abs(vector.Y) > Math.Abs(vector.X) && Math.Abs(vector.Y) > Math.Abs(vector.Z))
            {
                return EnumCoordinate.Y;
            }
            else if (Math.Abs(vector.Z) > Math.Abs(vector.X) && Math.Abs(vector.Z) > Math.Abs(vector.Y))
            {
                return EnumCoordinate.Z;
            }
            else
            {
                return EnumCoordinate.Undefined;
            }
        }

        /// <summary>
        /// Return a new vector3D from U and V coordinates
        /// </summary>
        /// <param name="axis">The coordinateplane, the coordinateValue applies to this coordinate</param>
        /// <param name="coordinateValue">The value of the coordinate (with the plane ref.)</param>
        /// <param name="u">The vector U value</param>
        /// <param name="v">The vector V value</param>
        /// <returns></returns>
        public static Vector3D NewVector3DFromUV(EnumCoordinate axis, double coordinateValue, double u, double v)
        {
            // The fixed coordinate takes the slot of the given axis, and u and v fill the other
            // two in X, Y, Z order. For example Y with value 5, u = 1, v = 2 gives (1, 5, 2). An
            // undefined axis gives the default vector.
            switch (axis)
            {
                case EnumCoordinate.X:
                    return new Vector3D(coordinateValue, u, v);
                case EnumCoordinate.Y:
                    return new Vector3D(u, coordinateValue, v);
                case EnumCoordinate.Z:
                    return new Vector3D(u, v, coordinateValue);
                default:
                    return new Vector3D();
            }

        }

        /// <summary>
        /// Gets the angle between two Vector3D, within a 2D plane.
        /// </summary>
        /// <param name="v1">The first Vector3D.</param>
        /// <param name="v2">The second Vector3D.</param>
        /// <param name="projectionPlane">The projection plane</param>
        /// <returns>The angle between the two Vector3DS within the specified projection plane.</returns>
        public static double AngleBetween(Vector3DS v1, Vector3DS v2, EnumProjection projectionPlane)
        {
            return AngleBetween(v1, v2, projectionPlane.ToEnumCoordinate());
        }

        /// <summary>
        /// Gets the angle between two Vector3D, within a 2D plane.
        /// </summary>
        /// <param name="v1">The first Vector3DS</param>
        /// <param name="v2">The second Vector3DS</param>
        /// <param name="projectionPlane"></param>
        /// <returns>The angle between the two Vector3DS within the specified projection plane.</returns>
        public static double AngleBetween(Vector3DS v1, Vector3DS v2, EnumCoordinate projectionPlane)
        {
            // The component normal to the plane is zeroed before measuring, so the angle is
            // between the projections onto that plane. An undefined plane leaves both vectors
            // whole, giving the full 3D angle.
            switch (projectionPlane)
            {
                case EnumCoordinate.X:
                    v1.X = 0;
                    v2.X = 0;
                    break;
                case EnumCoordinate.Y:
                    v1.Y = 0;
                    v2.Y = 0;
                    break;
                case EnumCoordinate.Z:
                    v1.Z = 0;
                    v2.Z = 0;
                    break;
            }
            // The Vector3D.AngleBetween result is compared against 180 in AreVectorsParallel, so
            // it is treated as degrees throughout this class.
            return OBBEBEX.One.Geometry.Vector3D.AngleBetween((Vector3D)v1, (Vector3D)v2);
        }

        /// <summary>
        /// Vector3D constructor
        /// </summary>
        /// <param name="p">Point to clone</param>
        /// <returns>Cloned Vector3D</returns>
        public static Vector3D Vector3D(Point3D p)
        {
            return new Vector3D(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Point3D constructor
        /// </summary>
        /// <param name="p">Vector3D to clone</param>
        /// <returns>Cloned Point3D</returns>
        public static Point3D Point3D(Vector3D p)
        {
            return new Point3D(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Gets the azimuth of the Vector3D within a certain plane
        /// </summary>
        /// <param name="v">Vector3D</param>
        /// <param name="plane">The projection plane</param>
        /// <returns>Returns double value between 0 - 2PI</returns>
        public static double Angle2D(this Vector3D v, EnumProjection plane)
        {
            switch (plane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                case EnumProjection.Z:
                    // Atan2 of a projection that is almost zero depends only on noise in its
                    // components, so such vectors are given azimuth 0.
                    if (Math.Abs(v.X) < Tolerance.Default & Math.Abs(v.Y) < Tolerance.Default)
                        return 0;
                    else
                    {
                        // Atan2 returns values in (-PI, PI]. Adding 2PI to negatives maps the
                        // result into [0, 2PI). For example (0, -1) gives -PI/2, which becomes
                        // 3PI/2.
                        double azim = Math.Atan2(v.Y, v.X);
                        if (azim < 0)
                            azim += 2 * Math.PI;
                        return azim;
                    }
                // In the XZ plane X is the first axis and Z the second, so 0 points along +X and
                // PI/2 along +Z.
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                case EnumProjection.Y:
                    if (Math.Abs(v.X) < Tolerance.Default & Math.Abs(v.Z) < Tolerance.Default)
                        return 0;
                    else
                    {
                        // NB! Need to swop Z and Y here because this is a X-Z 2D plane
                        double azim = Math.Atan2(v.Z, v.X);
                        if (azim < 0)
                            azim += 2 * Math.PI;
                        return azim;
                    }
                // In the YZ plane Y is the first axis and Z the second, so 0 points along +Y and
                // PI/2 along +Z.
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                case EnumProjection.X:
                    if (Math.Abs(v.Y) < Tolerance.Default & Math.Abs(v.Z) < Tolerance.Default)
                        return 0;
                    else
                    {
                        double azim = Math.Atan2(v.Z, v.Y);
                        if (azim < 0)
                            azim += 2 * Math.PI;
                        return azim;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the azimuth of the Vector3D within a global plane based on the coordinate given
        /// </summary>
        /// <param name="vector">Vector3D</param>
        /// <param name="coordinate">
        /// Coordinate definition:
        /// x = YZ-Plane
        /// y = XZ-Plane
        /// z = XY-Plane
        /// </param>
        /// <returns>Returns double value between 0 - 2PI</returns>
        public static double Angle2D(Vector3D vector, EnumCoordinate coordinate)
        {
            // Each coordinate names the axis normal to the plane: X measures in YZ, Y in XZ and Z
            // in XY.
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    return Angle2D(vector, EnumProjection.YZ);
                case EnumCoordinate.Y:
                    return Angle2D(vector, EnumProjection.XZ);
                case EnumCoordinate.Z:
                    return Angle2D(vector, EnumProjection.XY);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the information if the second vector is turning CW relative to the first one
        /// </summary>
        /// <param name="v1">The first vector</param>
        /// <param name="v2">The second vector</param>
        /// <param name="locationPlane">The projection plane</param>
        /// <returns></returns>
        public static bool DoTheVectorsTurnClockwise(Vector3D v1, Vector3D v2, EnumCoordinate locationPlane)
        {
            var angleToGlobalV1 = Angle2D(v1, locationPlane);
            var angleToGlobalV2 = Angle2D(v2, locationPlane);
            // A difference above PI means the shorter turn from v1 to v2 crosses the azimuth 0
            // seam. In that case the plain comparison of the two angles reads the wrong way.
            var angleV2ToV1 = Math.Abs(angleToGlobalV1 - angleToGlobalV2);

            // For example, v1 at 0.1 and v2 at 6.0 differ by 5.9 > PI. The short way from v1 goes
            // down through 0 to v2, which is clockwise, so the result is true.
            if (angleV2ToV1 > Math.PI && angleToGlobalV1 < Math.PI)
                return true;
            else if (angleV2ToV1 > Math.PI && angleToGlobalV2 < Math.PI)
                return false;

            // Without a seam crossing, a smaller azimuth for v2 means a clockwise turn. Equal
            // azimuths give false.
            return angleToGlobalV2 < angleToGlobalV1;
        }

        /// <summary>
        /// Gets the projection of a vector on another that within a given plane
        /// Returns null if the plane is undefined
        /// </summary>
        /// <param name="v">The prejection vector</param>
        /// <param name="vRef">The 'to be projected'</param>
        /// <param name="plane">The plane wheree both must lay</param>
        /// <param name="rejection">The rejection vector</param>
        /// <param name="parallel">True if the vectors are parallel</param>
        /// <returns>The projected vector</returns>
        public static Vector3D ProjectVector2D(Vector3D v, Vector3D vRef, EnumProjection plane, out Vector3DS rejection, out bool parallel)
        {
            return ProjectVector2D(v, vRef, plane.ToEnumCoordinate(), out rejection, out parallel);
        }

        /// <summary>
        /// Gets the projection of a vector on another that within a given plane
        /// Returns null if the plane is undefined
        /// </summary>
        /// <param name="v">The prejection vector</param>
        /// <param name="vRef">The 'to be projected'</param>
        /// <param name="plane">The plane wheree both must lay</param>
        /// <param name="rejection">The rejection vector</param>
        /// <param name="parallel">True if the vectors are parallel</param>
        /// <returns>The projected vector</returns>
        public static Vector3D ProjectVector2D(Vector3D v, Vector3D vRef, EnumCoordinate plane, out Vector3DS rejection, out bool parallel)
        {
            Vector3DS vR = (Vector3DS)vRef;
            Vector3DS vP = (Vector3DS)v;
            // If the plane is undefined, the rejection stays a copy of v and parallel stays false.
            rejection = (Vector3DS)v;
            parallel = false;


            Vector3DS vProj;
            if (plane == EnumCoordinate.X)
            {
                vR.X = 0;
                vP.X = 0;
                // Scalar projection factor (vP·vR)/(vR·vR) over the two in-plane components. For
                // example, in plane Y with v = (1,2,3) and vRef = (1,0,7), numerator = 22 and denom =
                // 50. vProj is then (0.44, 0, 3.08), and the rejection is (0.56, 0, -0.08) before
                // Y is restored to 2.
                double numerator = vR.Y * vP.Y + vR.Z * vP.Z;
                var denom = vR.Y * vR.Y + vR.Z * vR.Z;
                vProj = numerator / denom * vR;
                rejection = (Vector3DS)(vP - vProj);
                // Parallelism is judged on the in-plane rejection, before the out-of-plane
                // coordinate of v is written back.
                if (rejection.Length < Tolerance.Snap1D)
                {
                    parallel = true;
                }
                // The out-of-plane coordinate of v is copied into both results, so they keep v's
                // level along the plane normal.
                vProj.X = v.X;
                rejection.X = v.X;
                return (Vector3D)vProj;
            }
            if (plane == EnumCoordinate.Y)
            {
                vR.Y = 0;
                vP.Y = 0;
                double numerator = vR.X * vP.X + vR.Z * vP.Z;
                var denom = vR.X * vR.X + vR.Z * vR.Z;
                vProj = numerator / denom * vR;
                rejection = (Vector3DS)(vP - vProj);
                if (rejection.Length < Tolerance.Snap1D)
                {
                    parallel = true;
                }
                vProj.Y = v.Y;
                rejection.Y = v.Y;
                return (Vector3D)vProj;
            }
            if (plane == EnumCoordinate.Z)
            {
                vR.Z = 0;
                vP.Z = 0;
                double numerator = vR.X * vP.X + vR.Y * vP.Y;
                var denom = vR.X * vR.X + vR.Y * vR.Y;
                vProj = numerator / denom * vR;
                rejection = (Vector3DS)(vP - vProj);
                if (rejection.Length < Tolerance.Snap1D)
                {
                    parallel = true;
                }
                vProj.Z = v.Z;
                rejection.Z = v.Z;
                return (Vector3D)vProj;
            }
            return new Vector3D(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Sets the inactive component of the given vector to 0
        /// For instance Xinactive, X = 0.0
        /// </summary>
        /// <param name="v">The vector</param>
        /// <param name="inactivePlane">The inactive plane used to set the given vector</param>
        /// <returns></returns>
        public static Vector3DS SetInactiveComponentZero(Vector3DS v, EnumCoordinate inactivePlane)
        {
            // An undefined plane yields the default vector, not v.
            switch (inactivePlane)
            {
                case EnumCoordinate.X:
                    return new Vector3DS(0, v.Y, v.Z);
                case EnumCoordinate.Y:
                    return new Vector3DS(v.X, 0, v.Z);
                case EnumCoordinate.Z:
                    return new Vector3DS(v.X, v.Y, 0);
                default:
                    return new Vector3DS();
            }
        }

        /// <summary>
        /// Rotates the vector by pi/2 within the plane defined by the coordinate axis given
        /// </summary>
        /// <param name="v">THe vector</param>
        /// <param name="inactivePlane">The inactive plane of the plane beign rotated</param>
        /// <returns></returns>
        public static Vector3DS GetOrthogonalVectorIn2DPlane(Vector3DS v, EnumCoordinate inactivePlane)
        {
            // Rotates the in-plane part by +PI/2 in the plane's own axis order and drops the
            // normal component. For example, for Z, (1,0,0) becomes (0,1,0).
            switch (inactivePlane)
            {
                case EnumCoordinate.X:
                    return new Vector3DS(0, -v.Z, v.Y);
                case EnumCoordinate.Y:
                    return new Vector3DS(-v.Z, 0, v.X);
                case EnumCoordinate.Z:
                    return new Vector3DS(-v.Y, v.X, 0);
                default:
                    return new Vector3DS();
            }
        }

        /// <summary>
        /// Returns true if the vectors are flipped versions of eachother
        /// </summary>
        /// <param name="v1">The first vector</param>
        /// <param name="v2">TheSecond vector</param>
        /// <param name="angleToleranceInDegrees">The angle betweeen the two vectors has to be within this tolerance to pass</param>
        public static bool AreVectorsParallel(Vector3D v1, Vector3D v2, double angleToleranceInDegrees)
        {
            // Same and opposite directions both pass. The tolerance is in degrees, and it is
            // applied around 0 and around 180.
            var a = OBBEBEX.One.Geometry.Vector3D.AngleBetween(v1, v2);

            return Math.Abs(a) < angleToleranceInDegrees || Math.Abs(a - 180) < angleToleranceInDegrees;
        }


        /// <summary>
        /// Returns true if the vectors are flipped versions of eachother
        /// </summary>
        /// <param name="v1">The first vector</param>
        /// <param name="v2">TheSecond vector</param>
        /// <returns></returns>
        public static bool AreVectorsParallel(Vector3D v1, Vector3D v2)
        {
            double mult;
            // The ratio is taken from the first component that is non-negligible in both vectors.
            // The checks below then test it against all three components.
            if (Math.Abs(v2.X) > Tolerance.Default && Math.Abs(v1.X) > Tolerance.Default)
            {
                mult = v1.X / v2.X;
            }
            else if (Math.Abs(v2.Y) > Tolerance.Default && Math.Abs(v1.Y) > Tolerance.Default)
            {
                mult = v1.Y / v2.Y;
            }
            else if (Math.Abs(v2.Z) > Tolerance.Default && Math.Abs(v1.Z) > Tolerance.Default)
            {
                mult = v1.Z / v2.Z;
            }
            else
            {
                // Reached when no component is non-negligible in both vectors. For example (1,0,0)
                // with (0,1,0), or either vector being zero.
                return false;
            }
            // The ratio can be negative, so opposite vectors count as parallel. For example,
            // (2,4,0) against (1,2,0) gives mult 2, and every residual is 0.
            if (Math.Abs(mult * v2.X - v1.X) > Tolerance.Intersect)
            {
                return false;
            }
            if (Math.Abs(mult * v2.Y - v1.Y) > Tolerance.Intersect)
            {
                return false;
            }
            if (Math.Abs(mult * v2.Z - v1.Z) > Tolerance.Intersect)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes a vector horizontal or vertical
        /// The plane is used in case the vector has to become horizontal
        /// Null is returned if the given plane is Null
        /// The resulting vectors may not be unit vectors if the component of the original vector is witthin the defined tolerance
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <param name="curve">The curve where the vector is</param>
        /// <param name="isHorizontal">True if the vector has to be horizontal</param>
        /// <param name="isVertical">True if the vector has to be Vertical</param>
        /// <returns>The adjusted vector</returns>
        public static Vector3D AdjustVectorToHorizontalOrVertical(Vector3D vector, Curve curve, bool isHorizontal, bool isVertical,
            bool normalize = false)
        {
            // Without either flag the vector is returned as given, with no plane lookup and no
            // normalization.
            if (!isHorizontal && !isVertical)
            {
                return vector;
            }

            var plane = curve.TryGetPlaneObjectFromCurve();

            EnumIntersectPlane d = EnumIntersectPlane.Undefined;
            // d stays Undefined when no plane is found. The overload then uses neither the axis
            // branches nor the plane branch for the vertical case.
            plane?.HasConstantCoordinateValue(out d);

            return AdjustVectorToHorizontalOrVertical((Vector3DS)vector, plane, d, isHorizontal, isVertical, normalize);
        }

        /// <summary>
        /// Makes a vector horizontal or vertical
        /// The plane is used in case the vector has to become horizontal
        /// Null is returned if the given plane is Null
        /// The resulting vectors may not be unit vectors if the component of the original vector is witthin the defined tolerance
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <param name="plane">The plane where the vector is</param>
        /// <param name="axis">The </param>
        /// <param name="isHorizontal">True if the vector has to be horizontal</param>
        /// <param name="isVertical">True if the vector has to be Vertical</param>
        public static Vector3D AdjustVectorToHorizontalOrVertical(Vector3DS vector, PlaneObject plane, EnumIntersectPlane axis, bool isHorizontal, bool isVertical, bool normalize = false)
        {

            // A zero vector has no direction to adjust, so it is returned as is, unnormalized.
            if (vector == new Vector3DS())
            {
                return vector;
            }

            if (isHorizontal)
            {

                // A Z component below tolerance already counts as horizontal. Returning here also
                // skips the vertical step and any normalization.
                if (Math.Abs(vector.Z) < Tolerance.Default)
                {
                    return vector;
                }

                // A vector that is almost purely along Z would shrink to near zero once Z is
                // removed. Setting Y to 1 gives it a direction, which is why the result may not be
                // a unit vector.
                if (Math.Abs(vector.X) < Tolerance.Default && Math.Abs(vector.Y) < Tolerance.Default)
                {
                    vector.Y = 1;
                }

                vector.Z = 0;
                if (normalize)
                {
                    vector.Normalize();
                }

            }

            // The horizontal step runs first, so with both flags set the vertical step acts on the
            // already horizontal vector.
            if (!isVertical)
            {
                return vector;
            }

            // With a constant X plane, vertical means no X component. If Y and Z are both
            // negligible, Z is set to 1 before X is removed, so the result is not zero.
            if (axis == EnumIntersectPlane.X)
            {
                if (Math.Abs(vector.X) < Tolerance.Default)
                {
                    return vector;
                }

                if (Math.Abs(vector.Y) < Tolerance.Default && Math.Abs(vector.Z) < Tolerance.Default)
                {
                    vector.Z = 1;
                }

                vector.X = 0;
            }
            else if (axis == EnumIntersectPlane.Y || axis == EnumIntersectPlane.Z)
            {
                if (Math.Abs(vector.Y) < Tolerance.Default)
                {
                    return vector;
                }

                if (Math.Abs(vector.X) < Tolerance.Default && Math.Abs(vector.Z) < Tolerance.Default)
                {
                    vector.Z = 1;
                }

                vector.Y = 0;

            }
            else if (plane != null)
            {
                // For a plane that is not axis-aligned, X is fixed at 1 and Y is solved from the
                // plane at that X and the current Z. Y is kept unchanged when the plane gives NaN
                // or infinity for it.
                vector.X = 1;
                var yAtX = plane.Plane.ProjectY(vector.X, vector.Z);
                if (!double.IsNaN(yAtX) && !double.IsInfinity(yAtX))
                {
                vector.Y = yAtX;
            }

            }



            if (normalize)
            {
                vector.Normalize();
            }

            return vector;
        }

        /// <summary>
        /// Makes a given vector become a global direction on the condition that the vector is within the X, Y or Z plane defined
        /// The resulting vector will have zero in the inactive axis
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <param name="isInPlaneX">If true then the vector has to be within the YZ plane</param>
        /// <param name="isInPlaneY">If true then the vector has to be within the XZ plane</param>
        /// <param name="isInPlaneZ">If true then the vector has to be within the XY plane</param>
        /// <returns></returns>
        public static Vector3D AdjustVectorToGlobalDirection(Vector3DS vector, bool isGlobalX, bool isGlobalY, bool isGlobalZ,
            bool isInPlaneX, bool isInPlaneY, bool isInPlaneZ, bool normalize = false)
        {
            // The checks are tried in order X, Y, Z. Only the first flag that is set has any
            // effect.
            if (vector == new Vector3DS())
            {
                return vector;
            }

            if (isGlobalX)
            {
                vector.Y = 0;
                vector.Z = 0;

                // When the kept component is negligible, it is replaced by 1 so the result is not
                // a zero vector. Its sign is otherwise preserved.
                if (Math.Abs(vector.X) < Tolerance.Default)
                {
                    vector.X = 1;
                }
            }
            else if (isGlobalY)
            {
                vector.X = 0;
                vector.Z = 0;

                if (Math.Abs(vector.Y) < Tolerance.Default)
                {
                    vector.Y = 1;
                }
            }
            else if (isGlobalZ)
            {
                vector.X = 0;
                vector.Y = 0;

                if (Math.Abs(vector.Z) < Tolerance.Default)
                {
                    vector.Z = 1;
                }
            }
            else
            {
                // In-plane flags only remove the out-of-plane component when something would
                // remain. A vector lying along the plane normal is left untouched.
                if (isInPlaneX && (Math.Abs(vector.Y) > Tolerance.Default || Math.Abs(vector.Z) > Tolerance.Default))
                {
                    vector.X = 0;
                }
                else if (isInPlaneY && (Math.Abs(vector.X) > Tolerance.Default || Math.Abs(vector.Z) > Tolerance.Default))
                {
                    vector.Y = 0;
                }
                else if (isInPlaneZ && (Math.Abs(vector.X) > Tolerance.Default || Math.Abs(vector.Y) > Tolerance.Default))
                {
                    vector.Z = 0;
                }
            }

            if (normalize)
            {
                vector.Normalize();
            }

            return vector;
        }

        /// <summary>
        /// Makes a given vector become a global direction
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <param name="isGlobalX">True if the vecto needs to become global X</param>
        /// <param name="isGlobalY">True if the vecto needs to become global Y</param>
        /// <param name="isGlobalZ">True if the vecto needs to become global Z</param>
        /// <returns></returns>
        public static Vector3D AdjustVectorToGlobalDirection(Vector3DS vector, bool isGlobalX, bool isGlobalY, bool isGlobalZ, bool normalize = false)
        {
            // Zero vectors come back unchanged, even when a global flag is set.
            if (vector == new Vector3DS())
            {
                return vector;
            }

            // Global X always gives +X, whatever the sign or size of the input.
            if (isGlobalX)
            {
                return new Vector3D(1, 0, 0);
            }
            else if (isGlobalY || isGlobalZ)
            {
                // For Y or Z, only a vector with negligible Y and Z snaps to the positive axis.
                // Otherwise X is dropped and the Y and Z components are kept as they are, so the
                // result is not snapped to the axis.
                if (Math.Abs(vector.Y) < Tolerance.Default && Math.Abs(vector.Z) < Tolerance.Default)
                {
                    if (isGlobalY)
                    {
                        return new Vector3D(0, 1, 0);
                    }
                    else
                    {
                        return new Vector3D(0, 0, 1);
                    }
                }
                else
                {
                    vector.X = 0;

                    if (normalize)
                    {
                        vector.Normalize();
                    }

                }
            }

            return vector;
        }

        /// <summary>
        /// Returns a list of the axes that are closest to the given vector in order to determine its general direction
        /// </summary>
        /// <param name="v">The vector</param>
        /// <param name="maxAngleWithAxis">The angle between a given axis and the vector where accepting the axis at a given angle</param>
        /// <returns></returns>
        public static List<AxisAndDirection> GetAxesClosestToVector(Vector3D v, double maxAngleWithAxis = 45)
        {
            var axesWithAngles = new List<Tuple<EnumCoordinate, double, bool>>();
            // Angles are in degrees. Each axis is accepted in at most one sense: within
            // maxAngleWithAxis of the positive axis, or else within it of the negative axis.
            var a = OBBEBEX.One.Geometry.Vector3D.AngleBetween(v, OBBEBEX.One.Geometry.Vector3D.UnitX);
            if (a < maxAngleWithAxis)
            {
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.X, a, true));
            }
            else if (a > 180 - maxAngleWithAxis)
            {
                // For the negative sense the deviation is stored as 180 - a, so it can be compared
                // with positive-sense deviations.
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.X, 180 - a, false));
            }

            var b = OBBEBEX.One.Geometry.Vector3D.AngleBetween(v, OBBEBEX.One.Geometry.Vector3D.UnitY);
            if (b < maxAngleWithAxis)
            {
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.Y, b, true));
            }
            else if (b > 180 - maxAngleWithAxis)
            {
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.Y, 180 - b, false));
            }

            var c = OBBEBEX.One.Geometry.Vector3D.AngleBetween(v, OBBEBEX.One.Geometry.Vector3D.UnitZ);
            if (c < maxAngleWithAxis)
            {
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.Z, c, true));
            }
            else if (c > 180 - maxAngleWithAxis)
            {
                axesWithAngles.Add(new Tuple<EnumCoordinate, double, bool>(EnumCoordinate.Z, 180 - c, false));
            }

            // Sorted by deviation, so the closest axis comes first. An empty list means no axis
            // lies within the limit.
            axesWithAngles = axesWithAngles.OrderBy(t => t.Item2).ToList();
            return axesWithAngles.Select(t => new AxisAndDirection() { Axis = t.Item1, InPositiveDirection = t.Item3 }).ToList();
        }

        /// <summary>
        /// Returns true if any of X, Y or Z is NaN. Infinities do not count.
        /// </summary>
        public static bool HasNaNComponent(this Vector3D v)
        {
            return Double.IsNaN(v.X) || Double.IsNaN(v.Y) || Double.IsNaN(v.Z);
        }
        #endregion
    }

    /// <summary>
    /// AxisAnd direction score
    /// </summary>
    public class AxisAndDirection
    {
        /// <summary>
        /// The axis the vector lies close to.
        /// </summary>
        public EnumCoordinate Axis { get; set; }

        /// <summary>
        /// True when the vector points along the positive axis, false when it points along the
        /// negative one.
        /// </summary>
        public bool InPositiveDirection { get; set; }
    }
}
