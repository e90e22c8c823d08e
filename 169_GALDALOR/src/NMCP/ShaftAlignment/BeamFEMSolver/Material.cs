/*
 * Holds the elastic constants that a beam reads. E and G reject non-positive values, and Poisson's
 * ratio is derived from them rather than stored.
 */
using System;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class Material
    {
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double E
        {
            get { return _e; }
            set
            {
                if (value > 0.0)
                    _e = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(E), value, "Invalid material elastic modulus.");
            }
        }

        public double Nu
        {
            // The isotropic relation G = E/(2(1+ν)) solved for ν. The steel defaults give
            // 2.1e11/1.62e11 − 1 ≈ 0.296.
            get { return E / (2.0 * G) - 1.0; }
        }

        public double G
        {
            get { return _g; }
            set
            {
                if (value > 0.0)
                    _g = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(G), value, "Invalid material shear modulus.");
            }
        }

        public double Density
        {
            get { return _density; }
            set { _density = value; }
        }

        /// <summary>
        /// Returns a new instance on each access, so changing one does not affect later ones.
        /// </summary>
        public static Material Steel => new Material { Density = 7850.0, E = 2.1e11, G = 8.1e10 };

        private String _name = "Steel";

        private double _e = 2.1e11;

        private double _g = 8.1e10;

        private double _density = 7850.0;
    }
}
