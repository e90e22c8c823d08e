/*
 * Records a required section modulus at the deck or bottom. Two subclasses add the sag/hog
 * condition, load scenario and loading condition, typed for HSLC and RUNAV.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results
{
    /// <summary>
    /// Deck is 0, so an entry whose Position is never set reads as Deck.
    /// </summary>
    public enum EnumCalcPosition
    {
        Deck = 0,
        Bottom = 1
    }

    public class SectionModulusRequirementEntry
    {
        public double ZReq {get; set;}
        public EnumCalcPosition Position {get; set;}
    }

    public class HSLCSectionModulusRequirementEntry : SectionModulusRequirementEntry
    {
        public HSLCSagHogCreHolEnum SagHogCreHol {get; set;}
        public HSLCLoadScenarioEnum LoadScenario {get; set;}
        public HSLCLoadingCondition LoadingCondition {get; set;}        
    }

    public class RUNAVSectionModulusRequirementEntry : SectionModulusRequirementEntry
    {
        public RUNAVSagHogCreHolEnum SagHogCreHol {get; set;}
        public RUNAVLoadScenarioEnum LoadScenario {get; set;}
        public RUNAVLoadingCondition LoadingCondition {get; set;}        
    }
}
