/*
 * Backs the CSR bulk tab by registering itself with the parent applicable rules view model under
 * RuleCategory.CSR_Bulk. It creates a bulk control view model over the same ApplicableRules
 * object, so edits through either one reach a single model. Visibility and inactivity are read
 * straight from ShipDataSettings, while IsEnabled is a plain settable flag that notifies bindings.
 */
using System.Linq;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    public class ApplicableRulesBulkTabViewModel : Observable, IApplicableRulesBulkTabViewModel, IApplicableRulesTabViewModel
    {
        private readonly ApplicableRulesViewModel _applicableRulesViewModel;
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private bool _isEnabled;

        public void AfterUndoRedo()
        {
        }

        public ApplicableRulesBulkTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {

            // Subscription happens before any field is assigned, so the parent holds a reference
            // to this tab even if a later step throws.
            applicableRulesViewModel.Subscribe(RuleCategory.CSR_Bulk, this);
            _applicableRulesViewModel = applicableRulesViewModel;

            _bulkControlViewModel =
                new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules,
                                                                       applicableRulesViewModel);
            // Uses the same filter as the control view model's list, but this is a separate
            // holder, so the two lists are built and cached independently.
            BulkCarrierList = new CachedDictionaryHolder<BulkClassNotation>(() =>
                                          EnumComboListHelper
                                              .GetValues<BulkClassNotation>()
                                              .Where(x => (x.Key != BulkClassNotation.BulkcarrierBcBe && (int)x.Key > 4) || x.Key == BulkClassNotation.None)
                                              .ToDictionary(x => x.Key, x => x.Value));
        }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel => _bulkControlViewModel;

        public ApplicableRules BulkModel => _applicableRulesViewModel.ApplicableRules;

        public CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; private set; }

        public bool IsEnabled
        {
            get => _isEnabled;

            set
            {
                _isEnabled = value;
                // Raises the notification on every set, even when the value is unchanged.
                RaisePropertyChanged(ExpressionUtilities.GetName(() => IsEnabled));
            }
        }

        /// <summary>
        /// Read from settings on each access. No change notification is raised for this property or
        /// for IsInactive.
        /// </summary>
        public bool IsVisible => !ShipDataSettings.Default.BulkTabInvisible;

        public bool IsInactive => ShipDataSettings.Default.BulkTabInactive;
    }
}
