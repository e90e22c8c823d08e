/*
 * Represents one point mass with X, Y and Z coordinates and a mass, and builds its contribution to
 * a mass matrix, optionally clipped by a plane. The constructor assigns zero metres and zero
 * kilograms through the setters. Coordinate and mass changes flag both rendering and results.
 * IsSelected is kept out of XML and raises a notification only when its value actually changes. In
 * GetMassMatrix, a point on the plane counts with half its mass, a point on the negative side
 * counts fully, and any other point gives an empty matrix.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class PointMass : WorkspaceObjectSlimAttachDetachNotifications
    {

        #region Variables
        private Length x;
        private Length y;
        private Length z;
        private Mass mass;
        private bool isSelected;
        #endregion

        #region Constructors
        public PointMass()
        {
            // Going through the properties sends the initial values through SetValue rather than
            // writing the fields directly.
            X = 0.0 * Length.Metre;
            Y = 0.0 * Length.Metre;
            Z = 0.0 * Length.Metre;
            Mass = 0.0 * Mass.Kilogram;
        }
        #endregion

        #region Properties
        [Scriptable(true)]
        [DataMember]
        public Length X
        {
            get
            {
                return x; 
            }
            set
            {
                SetValue(ref x, value, nameof(X), PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults);
            }
        }

        [Scriptable(true)]
        [DataMember]
        public Length Y
        {
            get
            {
                return y;
            }
            set
            {
                SetValue(ref y, value, nameof(Y), PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults);
            }
        }

        [Scriptable(true)]
        [DataMember]
        public Length Z
        {
            get
            {
                return z;
            }
            set
            {
                SetValue(ref z, value, nameof(Z), PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults);
            }
        }

        [Scriptable(true)]
        [DataMember]
        public Mass Mass
        {
            get
            {
                return mass;
            }
            set
            {
                SetValue(ref mass, value, nameof(Mass), PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults);
            }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The early return keeps repeated assignments of the same value from raising
                // notifications.
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
        #endregion

        #region External methods

        public MassMatrix GetMassMatrix(Plane? plane = null)
        {
            // All values are converted to metres and kilograms, so the matrix uses SI units
            // whatever units the quantities were entered in.
            double x = X.ConvertTo(Length.Metre);
            double y = Y.ConvertTo(Length.Metre);
            double z = Z.ConvertTo(Length.Metre);
            double mass = Mass.ConvertTo(Mass.Kilogram);
            // A zero mass or a NaN coordinate gives the same empty matrix as a point that lies
            // outside the plane.
            if(mass == 0.0)
            {
                return new MassMatrix();
            }

            if(double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z))
            {
                return new MassMatrix();
            }
            Point3D pm = new Point3D(x, y, z);
            // These are the distances from the point to the x, y and z axes. For the point (3, 4,
            // 0) they are ryz = 4, rxz = 3 and rxy = 5.
            double ryz = Math.Sqrt(y * y + z * z);
            double rxz = Math.Sqrt(x * x + z * z);
            double rxy = Math.Sqrt(x * x + y * y);
            // These are the negated products of coordinate pairs. For the point (3, 4, 0) they are
            // rxym = -12, rxzm = 0 and ryzm = 0.
            double rxym = -x * y;
            double rxzm = -x * z;
            double ryzm = -y * z;
            if (plane == null)
            {
                return new MassMatrix(mass, pm, ryz, rxz, rxy, rxym, rxzm, ryzm);
            }


            Plane p = plane.Value;

            // A point within a tolerance of 1e-8 of the plane keeps half its mass; for example, 10
            // kg becomes 5 kg.
            if (p.IsPointInPlane(pm, 1e-8))
            {
                return new MassMatrix(mass / 2, pm, ryz, rxz, rxy, rxym, rxzm, ryzm);
            }

            // Only the negative side keeps the full mass. Points on the positive side fall through
            // to the empty matrix.
            if (p.GetPointSide(pm) < 0.0)
            {
                return new MassMatrix(mass, pm, ryz, rxz, rxy, rxym, rxzm, ryzm);
            }

            return new MassMatrix();
        }

        #endregion
    }
}
