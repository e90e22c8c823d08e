/*
 * Holds string names for result charts and drawings: vertical, horizontal and open shaft plots,
 * gap and sag, jack loads, whirling and axial vibration, optimization, flange diagrams and bearing
 * charts. As public constants, they are compiled into each caller.
 */
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Every value except CampbellDiagram starts with a carriage return, so an equality check
    /// against text that lacks that leading \r will not match.
    /// </summary>
    public struct ResultGraphicsTypes
    {
        public const string DeflectionsVertical = "\rDeflections - vertical";
        public const string ShearForceVertical = "\rShear forces - vertical";
        public const string MomentsVertical = "\rMoments - vertical";
        public const string StressesVertical = "\rStresses - vertical";

        public const string DeflectionsHorizontal = "\rDeflections - horizontal";
        public const string ShearForceHorizontal = "\rShear forces - horizontal";
        public const string MomentsHorizontal = "\rMoments - horizontal";
        public const string StressesHorizontal = "\rStresses - horizontal";

        public const string DeflectionsOpenShaft = "\rDeflections - vertical - open shaft";
        public const string ShearForceOpenShaft = "\rShear forces - vertical - open shaft";
        public const string MomentsOpenShaft = "\rMoments - vertical - open shaft";
        public const string StressesOpenShaft = "\rStresses - vertical- open shaft";

        /// <summary>
        /// Apart from the leading \r, several values equal ResultTextTypes strings. This one
        /// matches GapAndSag, ResultantBearingForce matches BearingLoadsSeenFromAftward,
        /// BearingLoadBar matches BearingReactionsVertical, and ASTBLubricationCriteriaChart
        /// matches SternTubeLubricationSummary. That prefix alone tells a chart name from a text
        /// name.
        /// </summary>
        public const string GapSag = "\rGap and sag in flanges and shrink fits";

        public const string JackLoad = "\rJack loads";
        public const string JackLoadWithoutMagnetic = "\rJack loads - With vs. Without Magnetic Force";

        public const string WhirlingModeForwardShape = "\rWhirling vibration mode forward";
        public const string WhirlingModeReverseShape = "\rWhirling vibration mode reverse";
        public const string CampbellDiagram = "Campbell Diagram";

        public const string ShaftDrawing = "\rShaft drawing";

        public const string DeflectionsOptimization = "\rDeflections - vertical - optimization";

        public const string FlangeDiagram = "\rFlange diagram";
        public const string FlangeDiagramOptimization = "\rFlange diagram - optimization";
        public const string ResultantBearingForce = "\rBearing loads seen from aftward";
        public const string BearingLoadBar = "\rBearing reactions in vertical";
        public const string OilFilmSurfaceChart = "\rASTB oil film pressure";

        public const string ASTBLubricationCriteriaChart = "\rRequired minimum shaft rotational speed";
        public const string AxialModeShape = "\rAxial vibration mode shape";
    }
}
