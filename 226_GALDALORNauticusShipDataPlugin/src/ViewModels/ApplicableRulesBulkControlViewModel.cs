/*
 * Gives a tab what it needs to pick a bulk carrier notation and apply a grab selection: the
 * options object it was given, a command that applies grab selections, and a cached list of bulk
 * notations for a combo box. The constructor builds a grab weight calculator from the ship data of
 * the applicable rules. It hands that calculator, the rules view model and the options to the
 * command.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using System.Linq;

    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Commands;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;

    /// <summary>
    /// Shared by the bulk and Melvenix tabs, each passing its own rule as the options.
    /// </summary>
    public class ApplicableRulesBulkControlViewModel : Observable
    {
        private readonly IBulkCarrierOptions _bulkCarrierOptions;

        public ApplicableRulesBulkControlViewModel(IBulkCarrierOptions bulkCarrierOptions, IApplicableRulesViewModel applicableRulesViewModel)
        {
            _bulkCarrierOptions = bulkCarrierOptions;

            // The calculator is bound to the ship data held by the applicable rules when this view
            // model is built, and only the command below uses it.
            var grabWeightCalculator = new GrabWeightCalculator(applicableRulesViewModel.ApplicableRules.CsisShipData);
            GrabSelectedCommand = new ApplicableRulesGrabSelectedCommand(applicableRulesViewModel, grabWeightCalculator, bulkCarrierOptions);

            // Keys stay typed as the enum. Ebsn3D is filtered out before the dictionary is built,
            // so it never appears in this list. The list is produced by a lambda handed to the
            // holder.
            BulkCarrierList = new CachedDictionaryHolder<EnumClassNotationsBulk>(() => EnumComboListHelper.GetValues<EnumClassNotationsBulk>(ClassNotationsBulk.ShortText).Where(x => x.Key != EnumClassNotationsBulk.Ebsn3D).ToDictionary(x => x.Key, y => y.Value));
        }

        public ApplicableRulesGrabSelectedCommand GrabSelectedCommand { get; private set; }

        public IBulkCarrierOptions BulkCarrierOptions
        {
            get
            {
                return _bulkCarrierOptions;
            }
        }

        public CachedDictionaryHolder<EnumClassNotationsBulk> BulkCarrierList { get; private set; }
    }
}
