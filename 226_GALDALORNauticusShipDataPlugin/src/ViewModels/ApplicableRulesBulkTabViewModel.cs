/*
 * Backs the bulk tab. It exposes the bulk rule as its model, a bulk control view model wired to
 * that rule, and its own list of bulk notations keyed by integer. The control view model receives
 * the bulk rule as its options, so grab selections made through the control's command act on the
 * bulk rule.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using System.Linq;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Commands;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;

    public class ApplicableRulesBulkTabViewModel : Observable, IApplicableRulesBulkTabViewModel
    {
        private readonly ApplicableRulesViewModel _applicableRulesViewModel;
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;

        public ApplicableRulesBulkTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;

            // Passing BulkRule here is what ties this tab's grab command to the bulk rule rather
            // than to the Melvenix rule.
            _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules.BulkRule, applicableRulesViewModel);

            // Uses the same Ebsn3D filter as the control's list, but each key is cast to its
            // underlying int value so the list can be matched against integer-typed values.
            BulkCarrierList = new CachedDictionaryHolder<int>(() => EnumComboListHelper.GetValues<EnumClassNotationsBulk>(ClassNotationsBulk.ShortText).Where(x => x.Key != EnumClassNotationsBulk.Ebsn3D).ToDictionary(x => (int)x.Key, y => y.Value));
        }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel
        {
            get
            {
                return _bulkControlViewModel;
            }
        }

        public DelegateCommand GrabSelectedCommand { get; private set; }
        public IApplicableRulesBulkModel BulkModel
        {
            get
            {
                // Read through the parent on every access rather than stored in a field.
                return _applicableRulesViewModel.ApplicableRules.BulkRule;
            }
        }

        public CachedDictionaryHolder<int> BulkCarrierList { get; private set; }
    }
}
