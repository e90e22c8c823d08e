/*
 * View model holding two label texts for the misc group of the rules tab, chosen by the applicable
 * rules' version. The constructor fills them at once. UpdateLabels must be called again whenever
 * the rule version changes. Each setter raises PropertyChanged so bound views refresh.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class MelvenixRuleMiscGroupLabelHolder : ViewModelBase
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        private string _largeOpeningsLabel;
        private string _slenderLabel;

        public MelvenixRuleMiscGroupLabelHolder(IApplicableRulesViewModel applicableRulesViewViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewViewModel;
            // The labels are set through the properties, so change notifications fire even during
            // construction.
            UpdateLabels();
        }

        public string LargeOpeningsLabel
        {
            get { return _largeOpeningsLabel; }
            set
            {
                _largeOpeningsLabel = value;
                RaisePropertyChanged("LargeOpeningsLabel");
            }
        }

        public string SlenderLabel
        {
            get { return _slenderLabel; }
            set
            {
                _slenderLabel = value;
                RaisePropertyChanged("SlenderLabel");
            }
        }

        public void UpdateLabels()
        {
            var applicableRules = _applicableRulesViewModel.ApplicableRules;
            // With no applicable rules yet, the labels keep their current values, which are null
            // right after construction.
            if (applicableRules == null ) { return; }
            // Version 201307 and later get the newer section references; for example, 201306 falls
            // to the else branch.
            if (applicableRules.RuleVersion >= 201307)
            {
                LargeOpeningsLabel = "Combined stress check incl. torsion acc. Pt5 Ch.2 Sec.6 B 300-500. See help for more info.";
                SlenderLabel = "Optional longitudinal/local strength control acc. to Pt5 Ch.2 Sec.6 B200, B600. See help for more info.";
            }
            else
            {
                LargeOpeningsLabel = "Combined stress check incl. torsion acc. Pt5 Ch.2 Sec.6 B 200. See help for more info.";
                SlenderLabel = "Optional longitudinal/local strength control acc. to Pt5 Ch.2 Sec.6 B. See help for more info.";
            }
        }
    }
}
