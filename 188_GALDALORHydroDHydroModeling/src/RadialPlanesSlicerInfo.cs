/*
 * Holds the settings for cutting a model with planes that turn about an axis: a center point, an
 * axis vector, a vector that fixes the first plane, a total rotation angle and the step between
 * planes. The constructor fills in defaults, and each property setter hands its field to SetValue
 * from the RelationalObject base instead of assigning it directly. Validate checks the stored
 * values and reports the first rule that fails as a message.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{

    public class RadialPlanesSlicerInfo : RelationalObject
    {
        #region Private fields

        private Position3D centerPoint;
        private Vector3D rotationAxisVector;
        private Vector3D firstPlaneVector;
        private Angle rotationAngle;
        private Angle rotationAngleStep;

        #endregion

        #region Ctors

        /// <summary>
        /// Defaults put the center at the origin with the axis along Z and the first plane through
        /// X, sweeping 180 degrees in 5 degree steps.
        /// </summary>
        public RadialPlanesSlicerInfo()
        {
            this.centerPoint = new Position3D(0, 0, 0);
            this.rotationAxisVector = Vector3D.UnitZ;
            this.firstPlaneVector = Vector3D.UnitX;
            this.rotationAngle = 180d * Angle.Degree;
            this.rotationAngleStep = 5d * Angle.Degree;
        }

        #endregion

        #region Public properties

        [Scriptable(false)]
        public Position3D CenterPoint
        {
            get
            {
                return centerPoint;
            }
            set
            {
                // The field is passed by ref along with the property's own name, so the base class
                // does the assignment.
                SetValue<Position3D>(ref centerPoint, value, PropertyChangedFlags.None, "CenterPoint");
            }
        }

        [Scriptable(false)]
        public Vector3D RotationAxisVector
        {
            get
            {
                return rotationAxisVector;
            }
            set
            {
                SetValue<Vector3D>(ref rotationAxisVector, value, PropertyChangedFlags.None, "RotationAxisVector");
            }
        }

        [Scriptable(false)]
        public Vector3D FirstPlaneVector
        {
            get
            {
                return firstPlaneVector;
            }
            set
            {
                SetValue<Vector3D>(ref firstPlaneVector, value, PropertyChangedFlags.None, "FirstPlaneVector");
            }
        }

        [Scriptable(false)]
        public Angle RotationAngle
        {
            get
            {
                return rotationAngle;
            }
            set
            {
                SetValue<Angle>(ref rotationAngle, value, PropertyChangedFlags.None, "RotationAngle");
            }
        }

        [Scriptable(false)]
        public Angle RotationAngleStep
        {
            get
            {
                return rotationAngleStep;
            }
            set
            {
                SetValue<Angle>(ref rotationAngleStep, value, PropertyChangedFlags.None, "RotationAngleStep");
            }
        }
        #endregion

        #region Public methods


        /// <summary>
        /// Checks run in a fixed order and return at the first failure, so errorMessage carries one
        /// message at most; on success it is empty.
        /// </summary>
        public bool Validate(out string errorMessage)
        {
            // Lengths below 1e-09 count as zero, and this is tested before normalizing because a
            // zero vector has no direction.
            if (this.rotationAxisVector.Length < 1e-09)
            {
                errorMessage = "Rotation axis vector may not be zero.";
                return false;
            }

            if (this.firstPlaneVector.Length < 1e-09)
            {
                errorMessage = "First plane vector may not be zero.";
                return false;
            }

            var axisVectorNormalized = this.rotationAxisVector.Normalized();
            var firstPlaneVectorNormalized = this.firstPlaneVector.Normalized();

            var dotProduct = Vector3D.DotProduct(axisVectorNormalized, firstPlaneVectorNormalized);

            // Both vectors are unit length here, so the dot product is the cosine of the angle
            // between them. A magnitude above 0.99 means they are within about 8.1 degrees of
            // parallel or antiparallel.
            if (Math.Abs(dotProduct) > 0.99)
            {
                errorMessage = "First plane vector may not be parallel to rotation axis.";
                return false;
            }

            // Only magnitudes near zero are rejected, so negative angles and steps pass this
            // check.
            if (Math.Abs(this.rotationAngle.Value) < 1e-09)
            {
                errorMessage = "Rotation angle may not be zero.";
                return false;
            }

            if (Math.Abs(this.rotationAngleStep.Value) < 1e-09)
            {
                errorMessage = "Rotation angle step may not be zero.";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        #endregion

    }

}
