/*
 * Provides the bulk carrier options for the applicable rules screen. It wraps a shared
 * ApplicableRules object and exposes a grab selection command and a filtered list of bulk class
 * notations. The grab state lives only in the rules object's Grab value: SetGrab writes it and
 * IsGrabSelected reads it, so any other holder of the same rules object sees the same value.
 */
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    public class ApplicableRulesBulkControlViewModel : Observable, IApplicableRulesBulkControlViewModel, IGrabViewModel
    {
        /// <summary>
        /// Shared rules object passed in by the caller. This class never replaces it and only
        /// writes its Grab value.
        /// </summary>
        private readonly ApplicableRules _bulkCarrierOptions;

        public ApplicableRulesBulkControlViewModel(ApplicableRules bulkCarrierOptions,
                                                   IApplicableRulesViewModel applicableRulesViewModel)
        {
            _bulkCarrierOptions = bulkCarrierOptions;

            // The calculator is built from the parent view model's CsisShipData and handed,
            // together with this view model, to the command.
            var grabCalculator = new GrabWeightCalculator(applicableRulesViewModel.CsisShipData);
            GrabSelectedCommand = new ApplicableRules_BulkControl_GrabSelectedCommand(this, grabCalculator);

            BulkCarrierList = new CachedDictionaryHolder<BulkClassNotation>(() =>
                                                                                EnumComboListHelper
                                                                                    .GetValues<
                                                                                        BulkClassNotation
                                                                                    >()
                                                                                    .Where(x => (x.Key != BulkClassNotation.BulkcarrierBcBe &&
                                                                                                 (int) x.Key > 4) ||
                                                                                                x.Key ==
                                                                                                BulkClassNotation.None)
                                                                                    .ToDictionary(x => x.Key,
                                                                                                  x => x.Value));
        }

        public ApplicableRules BulkCarrierOptions => _bulkCarrierOptions;

        public ApplicableRules_BulkControl_GrabSelectedCommand GrabSelectedCommand { get; private set; }

        public CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; private set; }

        public void SetGrab(double grab)
        {
            _bulkCarrierOptions.Grab = grab;
        }

        public bool IsGrabSelected()
        {
            // Uses IsEffectivelyZero rather than an exact comparison with zero, so a grab counts
            // as selected only when Grab is not effectively zero.
            return !_bulkCarrierOptions.Grab.IsEffectivelyZero();
        }
    }
}
