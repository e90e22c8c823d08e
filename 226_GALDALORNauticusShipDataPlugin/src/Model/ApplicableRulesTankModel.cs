using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Tanker view over the shared melvenix rule bindings.
    /// </summary>
    public class ApplicableRulesTankModel : PluginModelBase, IApplicableRulesTankModel
    {
        private readonly ApplicableRulesModel _applicableRulesModel;

        public ApplicableRulesTankModel(ApplicableRulesModel applicableRulesModel)
        {
            _applicableRulesModel = applicableRulesModel;
        }

        /// <summary>
        /// MelvenixRule is read on every access, so this follows whatever instance the rules model
        /// holds at that moment.
        /// </summary>
        public BoundValueWithSelection<Hull.CsisModel.Tankers.Types> Tanker
        {
            get { return _applicableRulesModel.MelvenixRule.Tanker; }
        }

        public BoundValueWithSelection<double> HeavyLiquid
        {
            get { return _applicableRulesModel.MelvenixRule.HeavyLiquid; }
        }
    }
}
