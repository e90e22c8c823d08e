/*
 * Keeps the bulk carrier combo and the grab field of the rules tab in step with the view model's
 * rule version. Each call loads the old or new carrier list. If the selected carrier is missing
 * from that list, it is reset to the list's last entry with a warning. The call shows the IB grab
 * field above 200707 and warns when the version crosses that border. The last version seen is kept
 * between calls so crossings can be detected.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class MelvenixTabBulkComboUpdater
    {
        private readonly IApplicableRulesMelvenixTabViewModel _viewModel;

        private const int NewBulkCarrierTypeMinYear = 200300;
        private const int IBGrabDateBorder = 200707;

        private int _previousRuleVersion;

        public MelvenixTabBulkComboUpdater(IApplicableRulesMelvenixTabViewModel viewModel)
        {
            if (viewModel == null) { throw new ArgumentNullException("viewModel"); }

            _viewModel = viewModel;
        }

        public void UpdateBulkComboInMelvenixTab()
        {
            if (!_viewModel.IsEnabled) { return; }

            int ruleVersion = _viewModel.RuleVersion;

            // A version of zero or less also gets the new list.
            if (ruleVersion > NewBulkCarrierTypeMinYear || ruleVersion <= 0)
                _viewModel.LoadNewBulkCarrierList();
            else
                _viewModel.LoadOldBulkCarrierList();

            var currentBulkCarrier = _viewModel.BulkCarrier;
            var bulkCarrierList = _viewModel.BulkCarrierList;

            bool currentBulkCarrierNotInList = bulkCarrierList.All(x => x.Key != currentBulkCarrier);
            if (currentBulkCarrier.IsSet() && currentBulkCarrierNotInList)
            {
                // LastOrDefault on an empty list yields the default key.
                _viewModel.BulkCarrier = bulkCarrierList.LastOrDefault().Key;
                _viewModel.ShowBulkCarrierChangedWarningMessage();
            }

            _viewModel.ShowGrabField = ruleVersion > IBGrabDateBorder;
            if (IsDateBorderCrossed(ruleVersion, IBGrabDateBorder))
            {
                _viewModel.ShowIbGrabChangeWarningMessage();
            }
            _previousRuleVersion = ruleVersion;
        }

        private bool IsDateBorderCrossed(int ruleVersion, int newBulkCarrierTypeMinYear)
        {
            bool isRuleVersionOld = ruleVersion <= newBulkCarrierTypeMinYear;
            // While the previous version is still 0, as on the first call, every version counts as
            // a crossing. Otherwise, for example, 200801 followed by 200601 warns, and 200707
            // followed by 200707 does not.
            return (isRuleVersionOld && _previousRuleVersion > newBulkCarrierTypeMinYear) ||
                   (!isRuleVersionOld && _previousRuleVersion < newBulkCarrierTypeMinYear) ||
                   (isRuleVersionOld && _previousRuleVersion == 0);
        }
    }
}
