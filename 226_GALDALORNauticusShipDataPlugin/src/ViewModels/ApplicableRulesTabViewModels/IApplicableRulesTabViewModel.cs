/*
 * Shared tab state: a settable IsEnabled, read-only visibility and inactivity flags, and a
 * post-undo/redo hook.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesTabViewModel
  {
    bool IsEnabled { get; set; }
    bool IsVisible { get; }
    bool IsInactive { get; }
    
    void AfterUndoRedo();
  }
}
