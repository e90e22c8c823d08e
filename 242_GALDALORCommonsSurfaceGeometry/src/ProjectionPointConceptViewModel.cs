/*
 * Backs the dialog captioned "Add Location Point". It holds a name, X/Y/Z coordinates, in and out
 * angle codes with angle values, in and out rounding codes, and a rounding radius. Each property
 * raises OnPropertyChanged only when its value actually changes, with doubles compared against a
 * 0.0001 tolerance. CopyFrom pulls every value from another instance through these setters, so
 * bound views are notified of whatever changed.
 */
using System;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class ProjectionPointConceptViewModel : DialogViewModel
    {
        /// <summary>
        /// Shared tolerance for the six double properties. With X at 1.0, assigning 1.00005 is
        /// ignored and X stays 1.0, while assigning 1.0002 is stored and notified.
        /// </summary>
        private const double Epsilon = 0.0001;
        private double x;
        private double y;
        private double z;
        private string name;
        private EnumAngleCode angleInCode;
        private EnumAngleCode angleOutCode;
        private double angleIn;
        private double angleOut;
        private EnumRoundCode roundInCode;
        private EnumRoundCode roundOutCode;
        private double roundRadius;


        public ProjectionPointConceptViewModel()
            : base(false)
        {
            Title = "Add Location Point";
            Width = 300;
            Height = 500;
            MinWidth = 200;
            MinHeight = 400;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                // String equality compares content, so reassigning an equal name raises no
                // notification. Setting null when the name is already null is also a no-op.
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        public double X
        {
            get { return this.x; }
            set
            {
                // Compares with a tolerance rather than exact equality, so changes smaller than
                // 0.0001 are neither stored nor notified. The same check guards Y, Z, AngleIn,
                // AngleOut and RoundRadius.
                if (Math.Abs(this.x - value) < Epsilon)
                {
                    return;
                }
                this.x = value;
                OnPropertyChanged("X");
            }
        }

        public double Y
        {
            get { return this.y; }
            set
            {
                if (Math.Abs(this.y - value) < Epsilon)
                {
                    return;
                }
                this.y = value;
                OnPropertyChanged("Y");
            }
        }

        public double Z
        {
            get { return this.z; }
            set
            {
                if (Math.Abs(this.z - value) < Epsilon)
                {
                    return;
                }
                this.z = value;
                OnPropertyChanged("Z");
            }
        }

        /// <summary>
        /// The enum properties use exact comparison, unlike the tolerance used for the double
        /// values.
        /// </summary>
        public EnumAngleCode AngleInCode
        {
            get { return this.angleInCode; }
            set
            {
                if (this.angleInCode == value)
                {
                    return;
                }
                this.angleInCode = value;
                OnPropertyChanged("AngleInCode");
            }
        }

        public double AngleIn
        {
            get { return this.angleIn; }
            set
            {
                if (Math.Abs(this.angleIn - value) < Epsilon)
                {
                    return;
                }
                this.angleIn = value;
                OnPropertyChanged("AngleIn");
            }
        }

        public double AngleOut
        {
            get { return this.angleOut; }
            set
            {
                if (Math.Abs(this.angleOut - value) < Epsilon)
                {
                    return;
                }
                this.angleOut = value;
                OnPropertyChanged("AngleOut");
            }
        }

        public EnumAngleCode AngleOutCode
        {
            get { return this.angleOutCode; }
            set
            {
                if (this.angleOutCode == value)
                {
                    return;
                }
                this.angleOutCode = value;
                OnPropertyChanged("AngleOutCode");
            }
        }

        public EnumRoundCode RoundInCode
        {
            get { return this.roundInCode; }
            set
            {
                if (this.roundInCode == value)
                {
                    return;
                }
                this.roundInCode = value;
                OnPropertyChanged("RoundInCode");
            }
        }

        public EnumRoundCode RoundOutCode
        {
            get { return this.roundOutCode; }
            set
            {
                if (this.roundOutCode == value)
                {
                    return;
                }
                this.roundOutCode = value;
                OnPropertyChanged("RoundOutCode");
            }
        }

        /// <summary>
        /// There is no range check: zero and negative radii are stored like any other value.
        /// </summary>
        public double RoundRadius
        {
            get { return this.roundRadius; }
            set
            {
                if (Math.Abs(this.roundRadius - value) < Epsilon)
                {
                    return;
                }
                this.roundRadius = value;
                OnPropertyChanged("RoundRadius");
            }
        }

        /// <summary>
        /// Goes through the setters rather than the fields, so each changed value raises its own
        /// notification. A source value within 0.0001 of the current one leaves the current one in
        /// place. A null rhs throws NullReferenceException on the first read.
        /// </summary>
        public void CopyFrom(ProjectionPointConceptViewModel rhs)
        {
            this.Name = rhs.Name;
            this.X = rhs.X;
            this.Y = rhs.Y;
            this.Z = rhs.Z;

            this.AngleInCode = rhs.AngleInCode;
            this.AngleIn = rhs.AngleIn;
            this.AngleOutCode = rhs.AngleOutCode;
            this.AngleOut = rhs.AngleOut;

            this.RoundInCode = rhs.RoundInCode;
            this.RoundOutCode = rhs.RoundOutCode;
            this.RoundRadius = rhs.RoundRadius;
        }
    }
}
