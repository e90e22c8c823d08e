/*
 * Reads three bending moment factors for a given load type from a rule set, working through two
 * cached objects that are each built the first time they are needed. The first call to
 * GetBendingMomentFactorFbdg builds the rule client. Building the client first builds the hull
 * model from the CSIS ship given to the constructor, because it needs that model's rule edition.
 */
#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
namespace GALDALOR.ShipRules.GALRETO
{
    using GALDALOR.ShipRules.Common;
    using GALDALOR.Nauticus.Hull;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.Hull.CsisModel;
    
    public partial class GALRETOCommands_HullGirderLoads :
        CommonCommand_HullGirderLoads
    {
    }
    
    public class GALRETOCommands_MomentFactorsCorrBhd
    {
        #region Fields
        private GALDALOR.Nauticus.Hull.Model.Ship _shipHM;
        private GALDALOR.Nauticus.Hull.CsisModel.CsisShip _csisShip;
        private GALDALOR.ShipRules.Common.RuleInprocClient _ruleClient;
        #endregion
        #region Constructors
        public GALRETOCommands_MomentFactorsCorrBhd(GALDALOR.Nauticus.Hull.CsisModel.CsisShip csisShip)
        {
            _csisShip = csisShip;
        }
        #endregion
        
        #region CSIS helpers
        private GALDALOR.Nauticus.Hull.Model.Ship ShipHM
        {
            get
            {
                // The model is built once and then reused. The CSIS ship is attached before Init
                // runs.
                if (_shipHM == null) 
                {                                    
                    _shipHM = new GALDALOR.Nauticus.Hull.Model.Ship();
                    _shipHM.CsisShip = _csisShip;
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }
        private GALDALOR.ShipRules.Common.RuleInprocClient RuleClient
        {
            get
            {
                // The client is created only once and cached. Reading RuleEdition here is what
                // forces ShipHM to be built first.
                return _ruleClient ?? (_ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient((GALDALOR.Nauticus.Hull.CsisModel.RuleCategories)60, ShipHM.ApplicableRules.RuleEdition));
            }
        }
        #endregion
        #region Class Implementation
        public void GetBendingMomentFactorFbdg(string loadType, out double fbdg1, out double fbdg2, out double fbdg3)
        {
            dynamic rules = RuleClient.Rules.f_bdg_PSM_OK;
            // The load type is set before any factor is read, because all three are read from this
            // same object. These members are resolved only at runtime, so a wrong name fails only
            // when the method runs.
            rules.loadModel = loadType;
            fbdg1 = rules.f_bdg1;
            fbdg2 = rules.f_bdg2;
            fbdg3 = rules.f_bdg3;
        }
        #endregion
    }
}
#pragma warning restore CS0109 // Member does not hide an inherited member; new keyword is not required
