/*
 * Holds an off-body point's X, Y, Z lengths and a wave-elevation flag, and publishes each change
 * through SetValue. Making the point a wave-elevation point disables editing of Z. The flag itself
 * is disabled when the parent OffBodyPoints belongs to a multi-body model. For wave-elevation
 * points, the class computes the input-system Z of the spot where the point, shifted for trim and
 * heel, reaches the global free surface (Z = 0). The loading-condition transforms are used, or
 * transforms and an added pitch passed in by the caller.
 */
using System;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.HydroModeling
{
    public class OffbodyPoint : WorkspaceObject
    {
        public OffbodyPoint()
        {
            this.X = 0.0 * Length.Metre;
            this.Y = 0.0 * Length.Metre;
            this.Z = 0.0 * Length.Metre;
            this.IsWaveElevationPoint = false;
        }

        [DataMember, Scriptable(true)]
        public Length X
        {
            get { return _x; }
            set { SetValue(ref _x, value, "X"); }
        }
        private Length _x;

        [DataMember, Scriptable(true)]
        public Length Y
        {
            get { return _y; }
            set { SetValue(ref _y, value, "Y"); }
        }
        private Length _y;

        [DataMember, Scriptable(true), EnableBy("IsZValueEnabled")]
        public Length Z
        {
            get { return _z; }
            set { SetValue(ref _z, value, "Z"); }
        }
        private Length _z;

        [DataMember, Scriptable(true), EnableBy("IsWaveElevationPointEnabled")]
        public bool IsWaveElevationPoint
        {
            get { return _isWaveElevationPoint; }
            set
            {
                // IsZValueEnabled is derived from this flag, so its change is announced only when
                // SetValue reports that the stored value actually changed.
                if (SetValue(ref _isWaveElevationPoint, value, "IsWaveElevationPoint", PropertyChangedFlags.Serializable))
                {
                    RaisePropertyChanged("IsZValueEnabled");
                }
            }
        }
        private bool _isWaveElevationPoint;

        public bool IsZValueEnabled
        {
            get { return !IsWaveElevationPoint; }
        }

        public bool IsWaveElevationPointEnabled
        {
            get 
            { 
                // With no OffBodyPoints parent, or one outside a multi-body model, the flag stays
                // enabled.
                OffBodyPoints parent = this.GetParent() as OffBodyPoints;
                return !(parent != null && parent.IsPartOfMultiBodyModel); 
            }
        }

        public double GetZCoordinateOfWaveElevationPointInInputSystem(LoadingCondition lc, Matrix3D inputToGlobalTransform, Matrix3D globalToInputTransform, double addedPitch)
        {
            OffBodyPoints parent = this.GetParent() as OffBodyPoints;
            // When the parent uses a specified global coordinate system, the result is 0.0 and no
            // transform is applied.
            if (parent != null && parent.IsSpecifiedGlobalCoordinateSystem)
            {
                return 0.0;
            }
            else
            {
                // A missing trim or heel angle counts as zero.
                double totalTrim = (lc.TrimAngle ?? 0.0 * Angle.Radian).Value;
                double heel = (lc.HeelAngle ?? 0.0 * Angle.Radian).Value;
                // addedPitch is added to the trim, so it tilts the projection exactly as trim
                // does.
                return CalculateZValue(inputToGlobalTransform, globalToInputTransform, totalTrim + addedPitch, heel);
            }
        }

        public double GetZCoordinateOfWaveElevationPointInInputSystem(LoadingCondition lc)
        {
            OffBodyPoints parent = this.GetParent() as OffBodyPoints;
            if (parent != null && parent.IsSpecifiedGlobalCoordinateSystem)
            {
                return 0.0;
            }
            else
            {
                Matrix3D inputToGlobalTransform = lc.GetInputToGlobalTransform();
                Matrix3D globalToInputTransform = lc.GetGlobalToInputTransform();
                double totalTrim = (lc.TrimAngle ?? 0.0 * Angle.Radian).Value;
                double heel = (lc.HeelAngle ?? 0.0 * Angle.Radian).Value;
                return CalculateZValue(inputToGlobalTransform, globalToInputTransform, totalTrim, heel);
            }
        }

        private double CalculateZValue(Matrix3D inputToGlobalTransform, Matrix3D globalToInputTransform, double totalTrim, double heel)
        {
            // The raw Value of each length is transformed into global coordinates. The negated
            // global Z then scales both offsets.
            Point3D pointInGlobalCoordinate = inputToGlobalTransform.Transform(new Point3D(this.X.Value, this.Y.Value, this.Z.Value));
            double z = -1.0 * pointInGlobalCoordinate.Z;
            // Example: global Z = -2 and trim = 0.1 rad give z = 2 and offX = 2 * tan(0.1) ≈
            // 0.2007. With heel 0, offY = 0.
            double offX = z * Math.Tan(totalTrim);
            double offY = z * Math.Tan(heel) / Math.Cos(totalTrim);

            Point3D pointOnFreeSurface = new Point3D(pointInGlobalCoordinate.X + offX, pointInGlobalCoordinate.Y - offY, 0.0); // offset in Y-Axis should have negative value since the rotation direction is opposite
            // The free-surface point is mapped back to the input system, and its Z is returned as
            // a plain double in metres.
            return globalToInputTransform.Transform(pointOnFreeSurface).ToPosition3D(Length.Metre).Z.ConvertTo(Length.Metre);
        }    
    }
}
