/*
 * Backs the CSR tank tab of the applicable rules view: it exposes the shared ApplicableRules
 * model, an enable flag with change notification, and visibility and inactivity read from the
 * application settings.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    public class ApplicableRulesTankTabViewModel : Observable, IApplicableRulesTankTabViewModel
    {
        public ApplicableRulesTankTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {

            // Registers this view model with the parent under the CSR_Tank category before the
            // parent reference is stored.
            applicableRulesViewModel.Subscribe(RuleCategory.CSR_Tank, this);
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public void AfterUndoRedo()
        {
            
        }

        public GALDALOR.Nauticus.ShipData.Plugin.Model.ApplicableRules TankModel => _applicableRulesViewModel.ApplicableRules;

        private readonly ApplicableRulesViewModel _applicableRulesViewModel;
        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled;}
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        public bool IsVisible
        {
            // Visible exactly when the TankTabInvisible setting is false; it is read on each get
            // and raises no change notification.
            get { return ShipDataSettings.Default.TankTabInvisible == false?true:false; }
        }

        public bool IsInactive
        {
            get { return ShipDataSettings.Default.TankTabInactive;}
        }
    }
}
