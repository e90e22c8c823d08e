/*
 * Holds the section properties that a beam element reads. Area, IY, IZ and J must be positive and
 * the shear factors non-negative. Each protected setter throws ArgumentOutOfRangeException
 * otherwise, so a derived constructor fails at the first bad value. Shear areas are computed on
 * each read from Area and the matching factor.
 */
using System;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class CrossSection
    {
        private double _area;

        private double _shearFactorY;

        private double _shearFactorZ;

        private double _iY;

        private double _iZ;

        private double _j;

        /// <summary>
        /// For arbitrary sections given by their properties; HYmax and HZmax stay 0 unless the
        /// second overload is used.
        /// </summary>
        public CrossSection(double area,
            double shearFactorY, double shearFactorZ,
            double iY, double iZ, double j)
        {
            Area = area;
            ShearFactorY = shearFactorY;
            ShearFactorZ = shearFactorZ;
            IY = iY;
            IZ = iZ;
            J = j;
        }

        public CrossSection(double area,
            double shearFactorY, double shearFactorZ,
            double iY, double iZ, double j,
            double hYmax, double hZmax) :
            this(area, shearFactorY, shearFactorZ, iY, iZ, j)
        {
            HYmax = hYmax;
            HZmax = hZmax;
        }

        /// <summary>
        /// Lets derived shapes compute and assign the properties themselves; until they do, every
        /// value is 0.
        /// </summary>
        protected CrossSection()
        {
        }


        public double Area
        {
            get { return _area; }
            protected set
            {
                if (value > 0)
                    _area = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(Area), value, "Invalid cross section area.");
            }
        }


        public double ShearAreaY
        {
            // A factor of 0 gives a zero shear area, and the factor has no upper limit.
            get { return Area * ShearFactorY; }
        }

        public double ShearFactorY
        {
            get { return _shearFactorY; }
            protected set
            {
                if (value >= 0)
                    _shearFactorY = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(ShearFactorY), value,
                        "Invalid shearing factor in local Y direction.");
            }
        }

        public double ShearAreaZ
        {
            get { return Area * ShearFactorZ; }
        }

        public double ShearFactorZ
        {
            get { return _shearFactorZ; }
            protected set
            {
                if (value >= 0)
                    _shearFactorZ = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(ShearFactorZ), value,
                        "Invalid shearing factor in local Z direction.");
            }
        }

        /// <summary>
        /// IY and IZ are stored independently; the round shapes here assign the same value to both.
        /// </summary>
        public double IY
        {
            get { return _iY; }
            protected set
            {
                if (value > 0)
                    _iY = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(IY), value,
                        "Invalid Moment of inertia about local Y axis.");
            }
        }

        public double IZ
        {
            get { return _iZ; }
            protected set
            {
                if (value > 0)
                    _iZ = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(IZ), value,
                        "Invalid Moment of inertia about local Z axis.");
            }
        }


        /// <summary>
        /// J is not checked against IY + IZ; the round shapes set it to that sum, which is the
        /// polar moment of a circle.
        /// </summary>
        public double J
        {
            get { return _j; }
            protected set
            {
                if (value > 0)
                    _j = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(J), value, "Invalid polar moment inertia.");
            }
        
        }

        /// <summary>
        /// Extreme fibre distances are publicly settable and not validated, unlike the other
        /// properties.
        /// </summary>
        public Double HYmax { get; set; }

        public double HZmax { get; set; }
    }
}
