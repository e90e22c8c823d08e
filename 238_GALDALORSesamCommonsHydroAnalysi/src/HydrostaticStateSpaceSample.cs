/*
 * Holds one sampled hydrostatic state: heel, trim, yaw, waterline height, and the centers of
 * buoyancy and gravity. It is a data contract, so the DataContract serializer writes and reads the
 * properties marked as members. HydrostaticStateSpace keeps a two-dimensional array of these as
 * its serialized grid.
 */
using OBBEBEX.One.Geometry;
using System.Runtime.Serialization;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [DataContract()]
    public class HydrostaticStateSpaceSample
    {
        #region FIELDS & PROPERTIES


        [DataMember()]
        public double Heel
        {
            get { return 0; }
            set { }
        }

        [DataMember()]
        public double Trim
        {
            get { return 0; }
            set { }
        }

        [DataMember()]
        public double Yaw
        {
            get { return 0; }
            set { }
        }

        [DataMember()]
        public double WaterlineZ
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The getter returns the centerOfBuoyancy backing field, and the setter leaves that field
        /// unchanged.
        /// </summary>
        [DataMember()]
        public Point3D CenterOfBuoyancy
        {
            get { return centerOfBuoyancy; }
            set { }
        }

        [DataMember()]
        public Point3D CenterOfGravity
        {
            get { return centerOfGravity; }
            set { }
        }

        /// <summary>
        /// These backing fields carry no DataMember attribute, so serialization leaves them out.
        /// </summary>
        OBBEBEX.One.Geometry.Matrix3D inputToGlobalTransform;
        double displacementVolume;
        double mass;
        double xBuoyancy;
        double yBuoyancy;
        OBBEBEX.One.Geometry.Point3D centerOfBuoyancy;
        OBBEBEX.One.Geometry.Point3D centerOfGravity;

        public Matrix3D InputToGlobalTransform { get { return default(Matrix3D); } }

        #endregion FIELDS & PROPERTIES
        #region METHODS

        public double GetHydrostaticPotential() { return 0; }

        /// <summary>
        /// Returns 0 for any rotation axis, including a zero vector.
        /// </summary>
        public double GetRightingArm(Vector3D rotationAxis) { return 0; }

        #endregion METHODS
    }
}
