/*
 * Builds rule clients for the CSR_H rule category and a cross-section dimensions object for the
 * rule engine. Both static factories create a new provider, fetch the client for the given
 * edition, cast it to CSRHClient and return either its prescriptive or its fatigue client.
 * GetCrossSectionDimensions uses the instance's _ruleClient to create the class object, sets most
 * geometry fields to zero, and fills only the centreline inner-bottom height and the damaged
 * waterline height.
 */
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {

        /// <summary>
        /// returns the base rule client from the specified rule edition.
        /// </summary>
        /// <param name="ruleEdition">the rule edition number.</param>
        /// <returns>base rule client</returns>
        public static RuleInprocClient MakeRuleClient(int ruleEdition)
        {
            var allClients = new RuleCalculationsClientProvider();
            // The explicit cast throws InvalidCastException if the provider returns a client of
            // another type for this category and edition.
            var ruleClient = (CSRHClient)allClients.GetClient(RuleCategories.CSR_H, ruleEdition);
            return (ruleClient.PrescriptiveClient);
        }

        /// <summary>
        /// returns the fatigue rule client from the specified rule edition.
        /// </summary>
        /// <param name="ruleEdition">the rule edition number.</param>
        /// <returns>fatigue rule client</returns>
        public static RuleInprocClient MakeRuleClientFatigue(int ruleEdition)
        {
            var allClients = new RuleCalculationsClientProvider();
            var ruleClient = (CSRHClient)allClients.GetClient(RuleCategories.CSR_H, ruleEdition);
            return (ruleClient.FatigueClient);
        }
        private dynamic GetCrossSectionDimensions(Hull.Model.Ship theShip, double zInnerBottom_CL)
        {
            dynamic classObject = _ruleClient.Classes.CrossSectionDimensions();
            classObject.ZBotHopper              = 0d;
            classObject.ZTopHopper              = 0d;
            classObject.YTopsideTop             = 0d;
            classObject.ZTopsideTop             = 0d;
            classObject.YTopsideBottom          = 0d;
            classObject.ZTopsideBottom          = 0d;
            classObject.InnerBottomHeightCL     = zInnerBottom_CL;
            classObject.DeckHeightCL            = 0d;
            classObject.InnerBottomBreadth      = 0d;
            // The deepest damaged equilibrium waterline is scaled by m_to_mm, while
            // zInnerBottom_CL is stored as passed, without conversion.
            classObject.hDamage                 = theShip.GeneralShipData.deepestEquilibriumWLDamaged * RuleCalcConstants.m_to_mm;
            return (classObject);
        }
    }       
}
