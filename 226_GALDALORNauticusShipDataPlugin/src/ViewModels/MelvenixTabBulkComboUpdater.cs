/*
 * Keeps the Melvenix tab's bulk carrier choices and grab field in step with the selected rule
 * version. Each run loads the new or old bulk carrier list, resets a bulk carrier that the list no
 * longer offers and warns about it, then compares the version with the one from the previous run
 * to decide on a grab warning. That comparison only holds if the update runs on each version
 * change.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class MelvenixTabBulkComboUpdater
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        /// <summary>
        /// Stays zero until the first run gets past the IsMelvenix check, so that run counts as a
        /// crossing for any version except 200707.
        /// </summary>
        private int _previousRuleVersion;
        public MelvenixTabBulkComboUpdater(IApplicableRulesViewModel applicableRulesViewModel)
        {
            if (applicableRulesViewModel == null)
            {
                throw new ArgumentNullException("applicableRulesViewModel");
            }
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public void UpdateBulkComboInMelvenixTab()
        {
            if (!_applicableRulesViewModel.ApplicableRules.IsMelvenix)
            {
                // Returning here leaves _previousRuleVersion unchanged, so the next border check
                // compares against the last version seen while IsMelvenix was true.
                return;
            }

            int ruleVersion = _applicableRulesViewModel.ApplicableRules.RuleVersion.Value;

            // For example, 0 and 200400 load the new list and 200101 loads the old one.
            if (ruleVersion > 200300 || ruleVersion <= 0)
            {
                _applicableRulesViewModel.MelvenixViewModel.LoadNewBulkCarrierList();
            }
            else
            {
                _applicableRulesViewModel.MelvenixViewModel.LoadOldBulkCarrierList();
            }

            BoundValueWithSelection<int> currentBulkCarrier =
                _applicableRulesViewModel.MelvenixViewModel.MelvenixModel.BulkCarrier;

            var bulkCarrierList = _applicableRulesViewModel.MelvenixViewModel.BulkCarrierList;
            if (currentBulkCarrier && bulkCarrierList.All(x => x.Key != currentBulkCarrier.Value))
            {
                // If the list is empty, LastOrDefault yields a default pair, so the value becomes
                // 0.
                currentBulkCarrier.Value = bulkCarrierList.LastOrDefault().Key;
                _applicableRulesViewModel.ShowBulkCarrierChangedWarningMessage();
            }

            // This must run before _previousRuleVersion is overwritten on the next line; swapping
            // them would compare the version with itself and never warn.
            bool thresholdCrossed = IsDateBorderCrossed(ruleVersion, 200707);
            _previousRuleVersion = ruleVersion;
            _applicableRulesViewModel.MelvenixViewModel.ShowGrabField = ruleVersion > 200707;
            if (thresholdCrossed)
            {
                _applicableRulesViewModel.ShowIbGrabChangeWarningMessage();
            }
        }

        /// <summary>
        /// Crossing means moving strictly from one side of the threshold to the other; a version
        /// equal to it counts on neither side. For example, 200601 to 200801 returns true, while
        /// 200707 to 200801 returns false.
        /// </summary>
        private bool IsDateBorderCrossed(int ruleVersion, int newBulkCarrierTypeMinYear)
        {
            if ((ruleVersion > newBulkCarrierTypeMinYear && _previousRuleVersion < newBulkCarrierTypeMinYear) ||
                (ruleVersion < newBulkCarrierTypeMinYear && _previousRuleVersion > newBulkCarrierTypeMinYear))
            {
                return true;
            }
            if (ruleVersion < newBulkCarrierTypeMinYear && _previousRuleVersion == 0)
            {
                return true;
            }
            return false;
        }
    }
}
