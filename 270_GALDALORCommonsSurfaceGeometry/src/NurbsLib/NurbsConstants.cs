/*
 * Defines two static tolerances, 1e-5 for float-scale and 1e-9 for double-scale comparisons.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib {

    [Serializable]
    public class NurbsConstants {
        public static double FLT_EPSILON = 0.00001;
        public static double DBL_EPSILON = 0.000000001;

        public NurbsConstants() {
        }
    }
}
