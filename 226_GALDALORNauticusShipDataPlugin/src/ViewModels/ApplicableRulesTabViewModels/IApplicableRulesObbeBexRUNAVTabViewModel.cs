/*
 * RUNAV rules tab. It pairs a class-notation selection command with a rules object typed as
 * IApplicableRules, plus the shared tab flags and undo-redo hook.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesObbeBexRUNAVTabViewModel : IApplicableRulesTabViewModel
  {
    ApplicableRules_ObbeBexRUNAVTab_ClassNotationSelectionCommand RUNAVClassNotationSelectionCommand { get; }
    IApplicableRules ObbeBexRUNAVRules { get; }
  }
}
