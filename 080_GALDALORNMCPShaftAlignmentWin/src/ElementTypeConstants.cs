/*
 * Holds string names for shaft-line element kinds: one set of labels, and one set of Excel
 * template row types, whose six supported values are also given as an array.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    public struct ElementTypeConstants
    {
        public const string Jack = "Hydraulic jack";
        public const string TemporarySupport = "Temporary support";
        public const string Bearing = "Bearing";
        public const string Shaft = "Shaft";
        public const string Flange = "Flange";
        public const string Joint = "Joint";
        public const string ShrinkFit = "ShrinkFit";
        public const string Spacerring = "Spacerring";
        // The type names of the Excel template rows.
        public const string TypeShaft = "Shaft";
        public const string TypeFlange = "Flange";
        /// <summary>
        /// Differs from Spacerring only by the capital R, so an ordinal comparison treats the two
        /// as different names.
        /// </summary>
        public const string TypeSpacerRing = "SpacerRing";
        public const string TypeBearing = "Bearing";
        public const string TypeShrinkFit = "ShrinkFit";
        public const string TypeJoint = "Joint";

        public static string[] SupportedTypesInExcelTemplate
        {
            // Builds a new array on every read, so a caller changing its copy leaves later reads
            // unaffected.
            get { return new[] { TypeShaft, TypeFlange, TypeSpacerRing, TypeBearing, TypeShrinkFit, TypeJoint }; }
        }
    }
}
