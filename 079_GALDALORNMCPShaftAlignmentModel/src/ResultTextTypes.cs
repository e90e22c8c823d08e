/*
 * Holds string names of text result sections and input data tables: bearing reactions, plane
 * states, shaft generator reactions, gap and sag, jacking, whirling and axial vibration,
 * optimization, material list, lubrication and input data. Unlike the chart names in
 * ResultGraphicsTypes, none of these has a leading carriage return.
 */
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Many values are prefixes of others, so a lookup by StartsWith or Contains can match more
    /// than one entry, and only exact equality keeps them apart. For example, "State of vertical
    /// plane" begins four other values here, and "Bearing reactions in vertical" begins five.
    /// </summary>
    public struct ResultTextTypes
    {
        public const string BearingReactionsVerticalAllConditions = "Bearing reactions in vertical (all conditions)";
        public const string StateOfVerticalPlane = "State of vertical plane";
        public const string StateOfVerticalPlaneOpenShaft = "State of vertical plane - open shaft";
        public const string StateOfVerticalPlaneOpenShaftShaftSections = "State of vertical plane - open shaft - shaft sections";
        public const string StateOfVerticalPlaneOptimization = "State of vertical plane - optimization";
        public const string StateOfVerticalPlaneShaftSection = "State of vertical plane - shaft sections";
        public const string StateOfHorizontalPlane = "State of horizontal plane";
        public const string StateOfHorizontalPlaneShaftSection = "State of horizontal plane - shaft sections";

        public const string ShaftDeflectionVerticalInsideBearing = "Shaft deflection inside bearing in vertical";
        public const string ShaftDeflectionHorizontalInsideBearing = "Shaft deflection inside bearing in horizontal";
        public const string BearingReactionsVertical = "Bearing reactions in vertical";
        public const string BearingReactionsVerticalJacking = "Bearing reactions in vertical - with jack";
        public const string BearingReactionsVerticalJackingWithoutMagnetic = "Bearing reactions in vertical - with jack - without magnetic";
        public const string BearingReactionsVerticalOptimization = "Bearing reactions in vertical - optimization";
        public const string BearingReactionsHorizontal = "Bearing reactions in horizontal";
        public const string BearingReactionsOpenShaft = "Bearing reactions in vertical - open shaft";

        /// <summary>
        /// In a prefix-based lookup, this shorter name would also match the four longer shaft
        /// generator values below it.
        /// </summary>
        public const string ShaftGeneratorReactions = "Shaft generator reactions";
        public const string ShaftGeneratorReactionsSelectedConditions = "Shaft generator reactions (selected conditions)";
        public const string ShaftGeneratorReactionsVertical = "Shaft generator reactions in vertical";
        public const string ShaftGeneratorReactionsHorizontal = "Shaft generator reactions in horizontal";
        public const string ShaftGeneratorReactionsVerticalOpen = "Shaft generator reactions in vertical - open shaft";

        public const string BearingLoadsSeenFromAftward = "Bearing loads seen from aftward";
        public const string GapAndSag = "Gap and sag in flanges and shrink fits";

        /// <summary>
        /// JackCorrectionFactors is likewise a prefix of its without-magnetic variant.
        /// </summary>
        public const string JackCorrectionFactors = "Jack correction factors";
        public const string JackCorrectionFactorsWithoutMagnetic = "Jack correction factors - without magnetic force";
        public const string JackSequence = "Jacking sequence";

        public const string WhirlingForward = "Whirling natural frequency - forward";
        public const string WhirlingReverse = "Whirling natural frequency - reverse";
        /// <summary>
        /// WhirlingNautralFrequency is a prefix of both the forward and the reverse values.
        /// </summary>
        public const string WhirlingNautralFrequency = "Whirling natural frequency";
        public const string ReactionInfluenceNumber = "Reaction influence number";

        public const string BearingOptimizationResult = "Bearing optimization summary";
        public const string AxialVibrationNaturalFrequency = "Axial vibration natural frequency";
        public const string MaterialList = "Material list";
        public const string RelativeSlope = "Relative nominal slope in bearing";
        public const string OilFilmSummary = "Oil film summary";
        /// <summary>
        /// This value equals ResultGraphicsTypes.ASTBLubricationCriteriaChart without its leading
        /// \r, although the member names differ.
        /// </summary>
        public const string SternTubeLubricationSummary = "Required minimum shaft rotational speed";

        /// <summary>
        /// The two input data values share the "Input data - " stem and differ only after it.
        /// </summary>
        public const string InputDataAllData = "Input data - all data";
        public const string InputDataCompressedTable = "Input data - compressed table";

        public const string TailShaftBearingClearance = "Tail shaft bearing clearance";
    }
}
