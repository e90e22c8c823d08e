/*
 * Holds one fatigue stress range result for a stiffener, identified by panel and stiffener script
 * ids, loading condition, load case and hot spot.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results
{
    public class StiffenerFatigueStressRange
    {
        public StiffenerFatigueStressRange()
        {
        }
        
        /// <summary>
        /// Fills only the two ids, from the stiffener and its panel; every other property keeps its
        /// default until assigned.
        /// </summary>
        public StiffenerFatigueStressRange(PrStiffener stiffener)
        {
            PanelScriptId = stiffener.prPanel.Panel.ScriptId;
            StiffenerScriptId = stiffener.ScriptId;
        }
        
        public string PanelScriptId {get; set;}
        public string StiffenerScriptId {get; set;}
        public string LoadingCondition {get; set;}
        public string LoadCase {get; set;}
        public int HotSpot {get; set;}
        public double FatigueStressRange {get; set;}
        public double HotSpotStressRange {get; set;}
        public double CorrectionFactorForMeanStress {get; set;}
    }
}
