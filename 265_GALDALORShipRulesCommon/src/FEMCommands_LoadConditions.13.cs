/*
 * Builds input objects for the rule client used by load-condition commands: a constants object,
 * design-load objects and an assessment type. Each factory creates a fresh object through
 * RuleClient.Classes and sets its fields through dynamic, so field names are not checked at
 * compile time. It also defines a plain holder for cross-section hold dimensions.
 */
using GRAPI;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region Internal classes
        /// <summary>
        /// Every dimension defaults to 0, so one that is never set reads as zero rather than
        /// failing.
        /// </summary>
        public class CrossSectionHoldDimensionClass
        {

            public double ZBotHopper { get; set; } = 0;

            public double ZTopHopper { get; set; } = 0;

            public double YTopsideTop { get; set; } = 0;

            public double ZTopsideTop { get; set; } = 0;

            public double YTopsideBottom { get; set; } = 0;

            public double ZTopsideBottom { get; set; } = 0;

            public double InnerBottomHeightCL { get; set; } = 0;

            public double DeckHeightCL { get; set; } = 0;

            public double InnerBottomBreadth { get; set; } = 0;

            public double hDamage { get; set; } = 0;

            public double bHoldMean { get; set; } = 0;

            public double zDeckHatch { get; set; } = 0;

            public double YAtSideShellAtLCPZ { get; set; } = 0;
        }
        #endregion

        protected object GetHSRCommon()
        {
            dynamic HSR = RuleClient.Classes.HSRCommonType();
            HSR.g = 9.81;
            HSR.rho_seawater = 1.025;
            HSR.pi = 3.141592653;

            return HSR;
        }


        /// <summary>
        /// When y_dc and z_dc are omitted, the load point defaults to zero in both coordinates.
        /// </summary>
        protected object GetHSRDesignLoads(double y_dc = 0, double z_dc = 0)
        {
            dynamic load = RuleClient.Classes.HSRDesignLoadsType();
            load.IsPrescriptiveRuleRequirements = 1;
            load.shedderArr = 0;
            load.IsSectionScantlings = 1;
            load.y_dc = y_dc;
            load.z_dc = z_dc;

            return load;
        }

        protected object GetHSRDesignLoadsForDeckDistributedLoad(double x, double y, double P_dl_s)
        {
            dynamic load = RuleClient.Classes.HSRDesignLoadsType();
            load.IsPrescriptiveRuleRequirements = 1;
            load.IsDistributedLoad = 1;
            load.xCg_DistributedLoad = x;
            // Only y is scaled by 1000 and x is passed as given; for example, y = 2.5 is stored as
            // 2500.
            load.yCg_DistributedLoad = y * 1000;
            load.StaticPressureOfDistributedLoadCarriedOnExposedDeck = P_dl_s;

            return load;
        }

        protected object Getassessment()
        {
            // Only a probability level of exactly 1 selects fatigue; any other level gives
            // strength.
            return GetProbLevel() == 1 ? RuleClient.Enums.AssessmentType.Fatigue : RuleClient.Enums.AssessmentType.Strength;
        }

        /// <summary>
        /// Lets the caller pick the assessment directly instead of going through GetProbLevel.
        /// </summary>
        protected object Getassessment(bool fatigue)
        {
            return fatigue ? RuleClient.Enums.AssessmentType.Fatigue : RuleClient.Enums.AssessmentType.Strength;
        }

    }
}
