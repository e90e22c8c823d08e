/*
 * Undo entry for a newly created multi-panel surface. Do removes it from the part's CombinedPanels
 * and updates stiffener spans for its panels as deleted geometry. It then removes each linked
 * scantlings panel from the structure's panel list, noting where each one sat. The noted positions
 * go, in reversed order, into a Delete action that can restore everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
  public class NewMultiGeneralScantlingsPanel3DUndoRedoAction : NewMultiGeneralPanel3DUndoRedoAction
  {

    private MultiGeneralPanel3D _newMultiGeneralPanel { get; }
    private StructuralPartModel _part { get; }    
    private StructuralObject _structure { get; }

    /// <summary>Create new MultiGeneral Scantlings Panel action / BeamUndoAction</summary>
    /// <param name="part">parent structure</param>
    /// <param name="structure">structure</param>      
    /// <param name="newMultiGeneralPanel">Scantlings Generalpanel (or Plate)</param>
    /// <param name="index">Surface id/index</param>
    /// <param name="instanceName">Instance Name</param>
    /// <param name="command">Description</param>
    public NewMultiGeneralScantlingsPanel3DUndoRedoAction(StructuralPartModel part, StructuralObject structure, MultiGeneralPanel3D newMultiGeneralPanel,
      int index, string instanceName, string command, Dictionary<string, object> oldVariableBindings) :
      base(null, null, index, instanceName, command, oldVariableBindings)
    {
      _part = part;
      // Children is the part's live CombinedPanels list, so the removal edits the model directly.
      Children = part.CombinedPanels;
      _newMultiGeneralPanel = newMultiGeneralPanel;
      _structure = structure;
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
      // Collects each removed panel with the index it had at the moment of removal.
      List<Tuple<int, Panel>> lstDeletedPanels = new List<Tuple<int, Panel>>();     

      using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
      {
        // Index is expected to still point at this multi-panel in CombinedPanels.
        Children.RemoveAt(Index);
        using (new InitializationScope())
        {
          // Spans are recomputed for the removed geometry inside an InitializationScope, while
          // journaling stays suspended.
          StiffenerSpansCreator.CreateSpansWhenGeometryDeleted(_part, this._newMultiGeneralPanel.Panels);
        }

        foreach (var deletedPanel in _part.GetScantlingsPanels(_newMultiGeneralPanel))
        {
          // The index is read after earlier removals, so it is the position in the list as it
          // stands at that moment. Panels not found are skipped and not recorded.
          int deletedPanelIndex = _structure.Panels.IndexOf(deletedPanel);
          if (deletedPanelIndex >= 0)
          {
            lstDeletedPanels.Add(new Tuple<int, Panel>(deletedPanelIndex, deletedPanel));
            // Removing shifts later panels down by one, which is why each index must be taken just
            // before its own removal.
            _structure.Panels.RemoveAt(deletedPanelIndex);
          }
        }
        //Reverse because we want them back at the same index
        lstDeletedPanels.Reverse();

      }
      // The reversed list lets the Delete action insert in the opposite order of removal, so every
      // panel returns to its original slot.
      return new DeleteMultiGeneralScantlingsPanel3DUndoRedoAction(_part, _structure, this._newMultiGeneralPanel, Index, InstanceName, Command, lstDeletedPanels, oldVariableBindings: null);
    }      
  }
}
