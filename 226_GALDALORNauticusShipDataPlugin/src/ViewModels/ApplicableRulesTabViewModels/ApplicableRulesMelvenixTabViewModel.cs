/*
 * Holds the view-model state for the Melvenix rules tab, which is registered under the DNVmax
 * category and reads and writes the parent's shared ApplicableRules. The bulk carrier combo offers
 * one of two notation sets: a new set (enum values above 4, plus None) or an old set (values up to
 * 4, plus None). MelvenixTabBulkComboUpdater receives this instance and runs once in the
 * constructor and again each time the tab is enabled. Grab and IB+ fields are shown as a
 * complementary pair. The two warning methods show a modal box only while the tab is enabled.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Model;

using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    /// <summary>
    /// View model for the Melvenix rules tab, bound to the shared ApplicableRules model and
    /// registered for the DNVmax rule category.
    /// </summary>
    public class ApplicableRulesMelvenixTabViewModel : Observable, IApplicableRulesMelvenixTabViewModel
    {
        private readonly ApplicableRules _applicableRules;
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private readonly MelvenixTabBulkComboUpdater _melvenixTabBulkComboUpdater;
        private readonly MelvenixRuleMiscGroupLabelHolder _miscGroupHolder;
        private bool _isEnabled;
        private bool _showGrabField;

        public ApplicableRulesMelvenixTabViewModel(IApplicableRulesViewModel applicableRulesViewModel) {
            applicableRulesViewModel.Subscribe(RuleCategory.DNVmax, this);

            _applicableRules = applicableRulesViewModel.ApplicableRules;
            ApplicableRulesMelvenixTabMiscGroupCommand = new ApplicableRules_MelvenixTab_MiscGroupCommand(applicableRulesViewModel);
            _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules, applicableRulesViewModel);
            // The new notation set is loaded before the updater is created, so it is the starting
            // list that the updater sees at 178.
            LoadNewBulkCarrierList();

            _miscGroupHolder = new MelvenixRuleMiscGroupLabelHolder(applicableRulesViewModel);
            // The misc-group labels are computed once here; nothing else in this class calls
            // UpdateLabels again.
            _miscGroupHolder.UpdateLabels();

            _melvenixTabBulkComboUpdater = new MelvenixTabBulkComboUpdater(this);
            _melvenixTabBulkComboUpdater.UpdateBulkComboInMelvenixTab();
        }

        public void AfterUndoRedo()
        {
            
        }

        /// <summary>
        /// This is always the opposite of ShowGrabField, and the ShowGrabField setter raises
        /// notifications for both.
        /// </summary>
        public bool ShowIbPlusField => !ShowGrabField;

        public MelvenixRuleMiscGroupLabelHolder MiscGroupHolder => _miscGroupHolder;

        public ApplicableRules_MelvenixTab_MiscGroupCommand ApplicableRulesMelvenixTabMiscGroupCommand { get; private set; }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel => _bulkControlViewModel;

        public ApplicableRules MelvenixModel => _applicableRules;

        public CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; private set; }

        public bool ShowGrabField
        {
            get => _showGrabField;
            set
            {
                // Returning on an equal value avoids raising notifications for both fields when
                // nothing changed.
                if (_showGrabField == value) {
                    return;
                }

                _showGrabField = value;
                RaisePropertyChanged(() => ShowGrabField);
                RaisePropertyChanged(() => ShowIbPlusField);
            }
        }

        /// <summary>
        /// This reads through to the model on each get; no notification for it is raised in this
        /// class.
        /// </summary>
        public int RuleVersion => _applicableRules.RuleVersion;

        public BulkClassNotation BulkCarrier
        {
            get => _applicableRules.BulkCarrier;

            // The value passes straight to the shared model; any notification comes from the
            // model, not from this view model.
            set => _applicableRules.BulkCarrier = value;
        }

        public void LoadNewBulkCarrierList()
        {
            // Each load replaces the holder and raises BulkCarrierList so combos rebind. Under
            // this filter a key with value 5 is listed and a key with value 4 is not; None appears
            // in both sets.
            BulkCarrierList = new CachedDictionaryHolder<BulkClassNotation>(() => EnumComboListHelper.GetValues<BulkClassNotation>().Where(x => (int) x.Key > 4 || x.Key == BulkClassNotation.None).ToDictionary(x => x.Key, y => y.Value));
            RaisePropertyChanged(() => BulkCarrierList);
        }

        public void LoadOldBulkCarrierList()
        {
            // This is the mirror filter, so a key with value 4 is listed here and a key with value
            // 5 is not.
            BulkCarrierList = new CachedDictionaryHolder<BulkClassNotation>(() => EnumComboListHelper.GetValues<BulkClassNotation>().Where(x => (int)x.Key <= 4 || x.Key == BulkClassNotation.None).ToDictionary(x => x.Key, y => y.Value));
            RaisePropertyChanged(() => BulkCarrierList);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;


                // Only enabling re-runs the combo updater, and it runs before IsEnabled is
                // announced; disabling leaves the list as it was.
                if (_isEnabled) {
                    _melvenixTabBulkComboUpdater.UpdateBulkComboInMelvenixTab();
                }

                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public bool IsVisible => ! ShipDataSettings.Default.MELVENIXTabInvisible;
        public bool IsInactive => ShipDataSettings.Default.MELVENIXTabInactive;

        public void ShowBulkCarrierChangedWarningMessage()
        {
            // While the tab is disabled, no message is shown.
            if (! IsEnabled) {
                return;
            }
            var message = "The bulkcarrier notations were changed in the January 2003 Rules.\r\nPlease verify that the updated bulkcarrier notation is correct.";

            // The call blocks until the user presses OK.
            System.Windows.MessageBox.Show(message, "Warning", System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Warning);
        }

        public void ShowIbGrabChangeWarningMessage()
        {
            // This uses the same guard as the bulk carrier warning: a disabled tab shows nothing.
            if (!IsEnabled) {
                return;
            }
            var message = "The notations for 'Grab loading/discharging' were changed in the July 2007 Rules.\r\nPlease verify that the updated IB notation is correct.";

            System.Windows.MessageBox.Show(message, "Warning", System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Warning);
        }
    }
}
