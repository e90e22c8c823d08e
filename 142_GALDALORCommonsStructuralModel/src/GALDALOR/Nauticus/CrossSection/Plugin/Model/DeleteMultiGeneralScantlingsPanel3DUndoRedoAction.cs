/*
 * Undo entry that restores a multi-panel surface and its scantlings panels after deletion. Do
 * first reinserts each recorded pair of index and panel into the structure's panel list. It then
 * puts the combined panel back into the part's CombinedPanels at its index and rebuilds stiffener
 * spans for its panels. It returns a New action for the same target, so redo deletes it again.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
  public class DeleteMultiGeneralScantlingsPanel3DUndoRedoAction : DeleteMultiGeneralPanel3DUndoRedoAction
  {
    private StructuralPartModel Parent { get; }
    private MultiGeneralPanel3D Target { get; } 
    private List<Tuple<int, Panel>> deletedPanels { get; }

    private StructuralObject ParentStructure { get; }

    /// <summary>Delete MulitGeneralscantlings Panel UndoRedo Action / BeamUndoAction</summary>
    /// <param name="parent">parent structure</param>
    /// <param name="structure">structure</param>      
    /// <param name="target">Scantlings Generalpanel (or Plate)</param>
    /// <param name="index">Surface id/index</param>
    /// <param name="instanceName">Instance Name</param>
    /// <param name="undoCommand">Description</param>
    /// <param name="deletedPanels"></param>
    public DeleteMultiGeneralScantlingsPanel3DUndoRedoAction(StructuralPartModel parent, StructuralObject structure, MultiGeneralPanel3D target,
      int index, string instanceName, string undoCommand, List<Tuple<int, Panel>> deletedPanels, Dictionary<string, object> oldVariableBindings) :
      base(parent, target, index, instanceName, undoCommand, oldVariableBindings)
     {
      Parent = parent;
      ParentStructure = structure;
      // Children is the part's live CombinedPanels list, so the insert below edits the model
      // directly.
      Children = parent.CombinedPanels;
      Target = target;
      this.deletedPanels = deletedPanels;
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
      using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
      {
        if (deletedPanels != null)
        {
          // Pairs arrive in reverse order of removal, so each insert undoes one removal exactly.
          // Example: from P0 P1 P2 P3, P1 was removed at 1 and then P3 at 2. Inserting P3 at 2 and
          // then P1 at 1 gives P0 P1 P2 P3 again.
          foreach (Tuple<int, Panel> deleted in this.deletedPanels)
          {
            ParentStructure.Panels.Insert(deleted.Item1, deleted.Item2);
          }
        }

        // Children is null-checked here, so a missing list skips only the surface restore.
        Children?.Insert(Index, Target);
        using (new InitializationScope())
        {
          // Stiffener spans are recomputed for the restored panels inside an InitializationScope,
          // after the panels are back in place.
          StiffenerSpansCreator.CreateSpansWhenGeometryAddedOrChanged(Parent, Target.Panels);
        }
      }
      // The command and bindings are passed as null to the returned action.
      return new NewMultiGeneralScantlingsPanel3DUndoRedoAction(Parent, ParentStructure, Target, Index, InstanceName, null, null);
    }
  }
}
