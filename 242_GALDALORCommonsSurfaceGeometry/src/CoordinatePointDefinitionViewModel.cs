/*
 * Holds an editable X, Y, Z point definition for binding, and raises a change notification only
 * when a coordinate moves by at least 0.0001. It fills the IPointDefinitionViewModel contract used
 * by curve point dialogs. It reports an empty condition, creates a plain
 * CoordinatePointDefinition, and does nothing when asked to initialize from an existing
 * definition.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CoordinatePointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        /// <summary>
        /// Tolerance shared by X, Y and Z. With x at 1.0, setting 1.00005 is ignored because the
        /// difference of 0.00005 is below it, so nothing is stored and no event fires.
        /// </summary>
        private const double Epsilon = 0.0001;
        private double x;
        private double y;
        private double z;

        public double X
        {
            get
            {
                return this.x;
            }

            set
            {
                if (Math.Abs(this.x - value) < Epsilon)
                {
                    return;
                }

                this.x = value;
                this.RaisePropertyChanged("X");
            }
        }

        public double Y
        {
            get
            {
                return this.y;
            }

            set
            {
                if (Math.Abs(this.y - value) < Epsilon)
                {
                    return;
                }

                this.y = value;
                this.RaisePropertyChanged("Y");
            }
        }

        public double Z
        {
            get
            {
                return this.z;
            }

            set
            {
                if (Math.Abs(this.z - value) < Epsilon)
                {
                    return;
                }

                this.z = value;
                this.RaisePropertyChanged("Z");
            }
        }

        public string Condition
        {
            get
            {
                return string.Empty;
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // The direct cast throws InvalidCastException when rhs is any other point-definition
            // type. The fields are written directly, so no property change is raised for the
            // copied values.
            var pdvm = (CoordinatePointDefinitionViewModel)rhs;
            this.x = pdvm.X;
            this.y = pdvm.Y;
            this.z = pdvm.Z;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new CoordinatePointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            // Not implemented for coordinate definition
        }
    }
}
