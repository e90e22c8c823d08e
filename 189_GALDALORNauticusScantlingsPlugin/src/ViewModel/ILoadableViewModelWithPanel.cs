/*
 * Lifecycle contract for panel-bound view models: callbacks for active and inactive panel
 * assignment, loading and unloading, and selection changes, plus a command for new objects.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface ILoadableViewModelWithPanel
   {
      void OnPanelSet(Panel panel);
      void OnPanelSet_Inactive(Panel panel);
      void OnLoaded();
      void OnUnloaded();
      void CommandsSelectionChanged(SelectionChanged selMessage);
      DelegateCommand NewObjectCommand { get; }
   }
}
