/*
 * Keeps one set of four coefficients for each curve number in a static table that is built once,
 * and offers static getters that return one coefficient for a given curve. Each getter calls the
 * private lookup, which scans the whole table and returns the matching entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{

    /// <summary>
    /// Holds cubic coefficients A to D for each core hardness curve.
    /// </summary>
    class CoreHardnessCoefficients
    {
        /// <summary>
        /// The static constructor fills this before any static getter can run. After that the code
        /// shown only reads it.
        /// </summary>
        private static readonly IList<CoreHardnessCoefficients> _list;
         
        static CoreHardnessCoefficients()
        {
            // Six entries, one for each curve from CurveNo1 to CurveNo6, each with its own A to D
            // values.
            _list = new List<CoreHardnessCoefficients>
            {
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo1, A = -4.599297, B = 0.0131546 , C = -8.29116e-06, D = 2.16901e-09},
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo2, A = -5.542507, B =  0.01425472 , C = -8.658576e-06 , D = 2.080616e-09},
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo3, A = -7.598668, B =  0.01773498 , C = -1.104475e-05, D = 2.57736e-09},
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo4, A = -9.391585, B =  0.0200968 , C = -1.230944e-05, D = 2.766216e-09},
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo5, A = -16.02132, B =  0.0324771 , C = -2.035296e-05, D = 4.474037e-09},
                new CoreHardnessCoefficients{ Curve = CurveNo.CurveNo6, A = -40.64486, B =  0.08094566 , C = -5.221782e-05, D = 1.139691e-08},
              };
        }
        private static CoreHardnessCoefficients GetCoreHardnessCoefficients(CurveNo curve)
        {
            // This fresh instance is what the method returns when no entry matches.
            var result = new CoreHardnessCoefficients();
            // If a curve appears more than once, the last match wins. An unknown curve gets a new
            // instance whose coefficients are all zero, so the lookup never throws.
            foreach (var item in _list.Where(m => m.Curve == curve))
            {
                result =  item;
            }

            return result;
        }

        public static double GetA(CurveNo curve)
        {
            // Each getter does its own full scan, so reading A to D for one curve takes four
            // separate lookups.
            return GetCoreHardnessCoefficients(curve).A;
        }
        public static double GetB(CurveNo curve)
        {
            return GetCoreHardnessCoefficients(curve).B;
        }
        public static double GetC(CurveNo curve)
        {
            return GetCoreHardnessCoefficients(curve).C;
        }
        public static double GetD(CurveNo curve)
        {
            return GetCoreHardnessCoefficients(curve).D;
        }


        /// <summary>
        /// The lookup compares this key against the requested curve.
        /// </summary>
        public CurveNo Curve { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double D { get; set; }
    }
}
