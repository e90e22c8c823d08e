/*
 * Provides local-to-global plane transformations keyed by the plane codes XY, XZ, YZ and XYZ, both
 * as Transformation objects (origin plus primary and secondary axes) and as Matrix3DS matrices.
 * XY, XZ and YZ matrices are derived from their transformations through GetMatrix3D. For XYZ the
 * direction is reversed: the matrix is built first and the transformation's axes are taken from
 * it. The two static dictionaries use a default origin, while GetLocalToGlobalTransformations
 * builds a fresh transformation at a given translation.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;

namespace OcxImport
{
    using System;
    using OcxReader.OcxConceptModel;
    using OcxReader.ExtensionMethods;
    using OcxReader.Tools;
    using Vector3D = OBBEBEX.One.Geometry.Vector3D;

    public class TransformationProvider
    {
        /// <summary>
        /// The keys here are the same plane codes the switch in GetLocalToGlobalTransformations
        /// accepts.
        /// </summary>
        public static readonly Dictionary<string, Transformation> LocalToGlobalTransformations = 
            new Dictionary<string,Transformation>
            {
                {"XY", GetUnitaryTransformation()}, 
                {"XZ", GetXyToXzTransformation()}, 
                {"YZ", GetXyToYzTransformation()}, 
                {"XYZ", GetXyzTransformation()}
            };

        public static readonly Dictionary<string, Matrix3DS> LocalToGlobalTransformationMatrices =
            new Dictionary<string, Matrix3DS>
            {
                {"XY", GetUnitaryTransformationMatrix()}, 
                {"XZ", GetXyToXzTransformationMatrix()}, 
                {"YZ", GetXyToYzTransformationMatrix()}, 
                {"XYZ", GetXyzTransformationMatrix()}
            };

        /// <summary>
        /// The primary axis is global Y and the secondary is global Z, so the local plane lies in
        /// YZ. Without a translation the origin is a default Point3D.
        /// </summary>
        public static Transformation GetXyToYzTransformation(Point3D? translation = null)
        {
            return new Transformation
            {
                Origin = translation ?? new Point3D(),
                PrimaryAxis = new Vector3D(0, 1, 0), // OCX Y-axis
                SecondaryAxis = new Vector3D(0, 0, 1) // OCX Z-axis
            };
        }

        public static Transformation GetXyToXzTransformation(Point3D? translation = null)
        {
            return new Transformation
            {
                Origin = translation ?? new Point3D(),
                PrimaryAxis = new Vector3D(1, 0, 0), // OCX X-axis
                SecondaryAxis = new Vector3D(0, 0, 1) // OCX Z-axis
            };
        }

        /// <summary>
        /// The axes are the unit X and Y vectors passed through the XYZ matrix, so this
        /// transformation and GetXyzTransformationMatrix describe the same tilted plane. The origin
        /// comes only from the translation.
        /// </summary>
        public static Transformation GetXyzTransformation(Point3D? translation = null)
        {

            var xyzTransformationMatrix = GetXyzTransformationMatrix();

            var xAxis = xyzTransformationMatrix.Transform(new Vector3D(1, 0, 0)); // OCX X-axis
            var yAxis = xyzTransformationMatrix.Transform(new Vector3D(0, 1, 0)); // OCX Y-axis
            
            return new Transformation
            {
                Origin = translation ?? new Point3D(),
                PrimaryAxis = xAxis,
                SecondaryAxis = yAxis
            };
        }

        /// <summary>
        /// With no translation, the origin stays as UnitaryTransformation.Get returns it.
        /// </summary>
        public static Transformation GetUnitaryTransformation(Point3D? translation = null)
        {
            var transformation = UnitaryTransformation.Get();
            if (translation != null)
            {
                transformation.Origin = (Point3D)translation;
            }

            return transformation;
        }

        public static Matrix3DS GetXyToYzTransformationMatrix()
        {
            return GetMatrix3D(GetXyToYzTransformation());
        }

        public static Matrix3DS GetXyToXzTransformationMatrix()
        {
            return GetMatrix3D(GetXyToXzTransformation()); 
        }

        /// <summary>
        /// The two axes go into the matrix constructor and the origin becomes the matrix offset, so
        /// a translated transformation yields a translated matrix.
        /// </summary>
        private static Matrix3DS GetMatrix3D(Transformation transformation)
        {
            return new Matrix3DS(
                    transformation.PrimaryAxis,
                    transformation.SecondaryAxis)
            {
                OffsetX = transformation.Origin.X,
                OffsetY = transformation.Origin.Y,
                OffsetZ = transformation.Origin.Z
            };
        }

        public static Matrix3DS GetXyzTransformationMatrix()
        {
            // The matrix starts from primary axis global Z and secondary axis global X. It is then
            // rotated by 30 about X and then by 40 about Y. Rotations do not commute, so changing
            // this order changes the result.
            var xyzTransformationMatrix = new Matrix3DS(new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
            xyzTransformationMatrix.Rotate(new Quaternion(new Vector3D(1, 0, 0), 30)); //tilt global x axis
            xyzTransformationMatrix.Rotate(new Quaternion(new Vector3D(0, 1, 0), 40));  //tilt global y axis

            return xyzTransformationMatrix;
        }

        public static Matrix3DS GetUnitaryTransformationMatrix()
        {
            return GetMatrix3D(GetUnitaryTransformation());
        }

        /// <summary>
        /// Matching is exact and case-sensitive. A code such as "xy" or "ZX" throws
        /// NotImplementedException.
        /// </summary>
        public static Transformation GetLocalToGlobalTransformations(string planeCode, Point3D? translation = null)
        {
            switch (planeCode)
            {
                case "XY":
                    return GetUnitaryTransformation(translation);
                case "XZ":
                    return GetXyToXzTransformation(translation);
                case "YZ":
                    return GetXyToYzTransformation(translation);
                case "XYZ":
                    return GetXyzTransformation(translation);
                default:
                    throw new NotImplementedException($"Transformation for planeCode {planeCode} not implemented.");
            }
        }
    }
}
