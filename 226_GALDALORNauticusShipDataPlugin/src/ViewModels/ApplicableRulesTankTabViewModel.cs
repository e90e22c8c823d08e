/*
 * Drives the tank rule tab, exposing the tank rule model and a tanker type combo list built from
 * the Tankers enum with None shown as an empty string.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class ApplicableRulesTankTabViewModel : Observable, IApplicableRulesTankTabViewModel
    {
        private readonly ApplicableRulesViewModel _applicableRulesViewModel;

        public ApplicableRulesTankTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
            TankerList =
                new CachedDictionaryHolder<Tankers.Types>(
                    () =>
                        EnumComboListHelper.GetValues<Tankers.Types>(
                            Tankers.ShortText,
                            Tankers.Types.None,
                            string.Empty));
        }

        #region IApplicableRulesTankTabViewModel

        /// <summary>
        /// Read through the parent's ApplicableRules on every get rather than kept in a field.
        /// </summary>
        public IApplicableRulesTankModel TankModel
        {
            get { return _applicableRulesViewModel.ApplicableRules.TankRule; }
        }

        #endregion

        public CachedDictionaryHolder<Tankers.Types> TankerList { get; private set; }
    }
}
