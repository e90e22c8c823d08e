/*
 * Drives the Harmonised rule tab by exposing the Harmonised rule model, a shared bulk control view
 * model, a tanker selection command and two combo lists. The model comes from the parent view
 * model's ApplicableRules, and the bulk control view model is built over that same Harmonised
 * rule, so both edit one object. HoldsEnabled is derived from the model's bulk carrier value, and
 * a handler on that value re-raises its change notification so bound views refresh.
 */
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class ApplicableRulesHarmonisedTabViewModel : Observable, IApplicableRulesHarmonisedTabViewModel
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private readonly IApplicableRulesHarmonisedModel _harmonisedRule;

        public ApplicableRulesHarmonisedTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
            _harmonisedRule = applicableRulesViewModel.ApplicableRules.HarmonisedRule;
            // The Harmonised rule is passed as the bulk options source, so bulk carrier edits made
            // through the control land on this tab's model.
            _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules.HarmonisedRule, applicableRulesViewModel);
            CsrHBulkTankerSelectionCommand = new CsrHBulkTankerSelectionCommand(this);

            // Keys are the enum values cast to int so they match the int stored in BulkCarrier;
            // the CruiseCarrier entry is filtered out of this tab's choices.
            BulkCarrierList =
             new CachedDictionaryHolder<int>(() => EnumComboListHelper.GetValues<EnumClassNotationsBulk>(ClassNotationsBulk.ShortText, EnumClassNotationsBulk.None, string.Empty)
                               .Where(x => x.Key != EnumClassNotationsBulk.CruiseCarrier)
                               .ToDictionary(x => (int)x.Key, y => y.Value));

            // Removing before adding keeps this instance from holding two subscriptions to the
            // same handler.
            _harmonisedRule.BulkCarrier.PropertyChanged -= BulkCarrier_PropertyChanged;
            _harmonisedRule.BulkCarrier.PropertyChanged += BulkCarrier_PropertyChanged;

            TankerList =
                new CachedDictionaryHolder<Tankers.Types>(
                    () =>
                        EnumComboListHelper.GetValues<Tankers.Types>(
                            Tankers.ShortText,
                            Tankers.Types.None,
                            string.Empty));
        }

        #region IApplicableRulesHarmonisedTabViewModel

        public CsrHBulkTankerSelectionCommand CsrHBulkTankerSelectionCommand { get; private set; }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel
        {
            get { return _bulkControlViewModel; }
        }

        public IApplicableRulesHarmonisedModel HarmonisedRule
        {
            get { return _harmonisedRule; }
        }

        /// <summary>
        /// Not stored; true only while the bulk carrier value is 13, so it must be re-announced
        /// whenever that value changes.
        /// </summary>
        public bool HoldsEnabled
        {
            get { return _applicableRulesViewModel.ApplicableRules.HarmonisedRule.BulkCarrier.Value == 13; }
        }

        #endregion

        public CachedDictionaryHolder<int> BulkCarrierList { get; private set; }

        public CachedDictionaryHolder<Tankers.Types> TankerList { get; private set; }

        /// <summary>
        /// Raises for any property change on BulkCarrier, without checking e.PropertyName.
        /// </summary>
        private void BulkCarrier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("HoldsEnabled");
        }
    }
}
