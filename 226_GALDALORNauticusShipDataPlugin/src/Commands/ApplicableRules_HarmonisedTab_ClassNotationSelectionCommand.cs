/*
 * Applies a class-notation choice from the harmonised applicable-rules tab. The parameter is
 * matched, ignoring case, against "tanker" and "bulk", and both the tanker and the bulk-carrier
 * notations of the view model's HarmonisedRule are set together inside one undo scope.
 */
using System;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_HarmonisedTab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesHarmonisedTabViewModel _applicableRulesViewModel;

        public event EventHandler CanExecuteChanged = delegate { };

        public ApplicableRules_HarmonisedTab_ClassNotationSelectionCommand(IApplicableRulesHarmonisedTabViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // A disabled tab ignores the command, but only after the null check, so a null
            // parameter still throws.
            if (!_applicableRulesViewModel.IsEnabled)
            {
                return;
            }

            ApplicableRules applicableRulesHarmonised = _applicableRulesViewModel.HarmonisedRule;

            using (var scope = applicableRulesHarmonised.BeginUndoScope(null, null))
            {
                // Lower-casing lets "Tanker" and "tanker" match alike; any other text leaves both
                // flags false.
                string parameterAsString = Convert.ToString(parameter)!.ToLower();

                var isTanker = parameterAsString == "tanker";               // Oil tankers
                var isBulk = parameterAsString == "bulk";                   // Bulk carriers

                applicableRulesHarmonised.Tanker = EnumUtils.GetValue<TankerType>(isTanker);
                // Both notations are always written, so picking one clears the other. For example,
                // "bulk" gives BulkcarrierBcC and sets the tanker field to GetValue(false).
                applicableRulesHarmonised.BulkCarrier = isBulk ? BulkClassNotation.BulkcarrierBcC : EnumUtils.GetValue<BulkClassNotation>(false);
                scope.Complete();
            }
        }
    }
}
