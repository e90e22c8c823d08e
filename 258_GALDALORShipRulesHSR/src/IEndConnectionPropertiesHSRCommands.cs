/*
 * Carries the stress concentration factors Ka and Kb for points A and B of an end connection as a
 * plain struct, and declares one method that returns them for a given end connection and rule
 * edition.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.HSR.EndConnectionProp;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// Projects folder for the .ruleproj:
    /// GALDALOR.ShipRules.Resources\OctopusFile\Rulebase\CSRH\\ByEdition\HSR-51\CalculateCSR-H_2025_01_-_Fatigue\CSRHFatigue.ruleproj   
    /// Exposes results:
    ///  - Ka_PointA, Kb_PointA
    ///  - Ka_PointB, Kb_PointB
    /// </summary>
    public struct EndConnectionProperties
    {
        /// <summary>
        /// These four fields match the public fields of the same name on KaKbRuleClient, so its
        /// results can be copied across field by field.
        /// </summary>
        public double Ka_PointA;
        public double Kb_PointA;
        public double Ka_PointB;
        public double Kb_PointB;
    }

    public interface IEndConnectionPropertiesHSRCommands
    {
        public EndConnectionProperties GetEndConnectionProperties(MEndConnection endConnection,
            int ruleEdition);
    }    
}
