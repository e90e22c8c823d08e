using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Defines the constants of all types of elements, to be used throughout the project, as each element is dependent on the type
    /// </summary>
    public struct ElementTypeConstants
    {
        public const string Jack = "Hydraulic jack";

        public const string TemporarySupport = "Temporary support";

        public const string Bearing = "Bearing";

        public const string Shaft = "Shaft";

        public const string Flange = "Flange";

        public const string Joint = "Joint";

        public const string ShrinkFit = "ShrinkFit";

        public const string Spacerring = "SpacerRing";

        public const string Cone = "Cone";

        /// <summary>
        /// Element types accepted by the Excel template; Jack, TemporarySupport and Cone are left
        /// out. A new array is built on each read, so callers may change the list without touching
        /// the constants.
        /// </summary>
        public static IList<string> SupportedTypesInExcelTemplate
        {
            get
            {
                return new[] { Bearing, Shaft, Flange, Joint, ShrinkFit, Spacerring }.ToList();
            }
        }
    }
}
