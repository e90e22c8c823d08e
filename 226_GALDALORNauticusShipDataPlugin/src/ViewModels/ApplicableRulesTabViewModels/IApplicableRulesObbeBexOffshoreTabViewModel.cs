/*
 * Offshore rules tab. Unlike its sibling tabs, it exposes the rules as the concrete
 * ApplicableRules class.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesObbeBexOffshoreTabViewModel : IApplicableRulesTabViewModel
  {
    ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; }
    ApplicableRules ObbeBexOffshoreRule { get; }
  }
}
