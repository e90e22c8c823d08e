/*
 * Holds the RuleLibrary given at construction in a private field, the only state this part of the
 * partial class keeps.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
    using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
    using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

    public partial class StiffenerActualPropertiesOBBEBEX
    {
        /// <summary>
        /// Assigned in the constructor and not reassigned anywhere in this part of the class.
        /// </summary>
        private RuleLibrary _ruleLibrary;
        
        public StiffenerActualPropertiesOBBEBEX(RuleLibrary ruleLibrary)
        {
            this._ruleLibrary = ruleLibrary;
        }
    }
}
