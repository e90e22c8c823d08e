
/*
 * Declares the fatigue options as five CalcProperty entries. Four are boolean switches set to
 * false. The fifth, PlateFatigue_SCF_K, holds the double 1.13.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class FatigueProperties : CalculationPropertiesBase
    {
        /// <summary>
        /// The description given with this key warns that calculations may run about three times
        /// longer when it is enabled.
        /// </summary>
        public const string CalculateKaKbFactors = "Calculate_Ka_Kb_Factors";
        public const string IncludeFreeEdgeInPlateFatigue = "includeFreeEdgeInPlateFatigue";
        public const string IncludeOffshorePlateFatigue = "Include_Offshore_Plate_Fatigue";
        public const string PlateFatigueSCF_K = "PlateFatigue_SCF_K";
        public const string IncludeInternalStructureInPlateFatigue =
            "Include_Internal_Structure_In_Plate_Fatigue";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // PlateFatigueSCF_K holds a double (1.13) while the others hold bools, so a caller
                // unboxing the looked-up object must use the matching type.
                return

                    new[]
                    {
                        new CalcProperty(CalculateKaKbFactors
                            , false, "Calculations may take about three times longer than usual", false),
                        new CalcProperty(IncludeFreeEdgeInPlateFatigue, false, "",
                            false),
                        new CalcProperty(IncludeOffshorePlateFatigue, false, "", false),
                        new CalcProperty(PlateFatigueSCF_K, false, "", 1.13),
                        new CalcProperty(IncludeInternalStructureInPlateFatigue, false, "", false)

                    };
            }
        }
    }
}
