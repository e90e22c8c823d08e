/*
 * Undo entry that re-creates a scantlings panel surface after it was deleted. Do puts the target
 * surface back into the part's surface list at its recorded index. If a scantlings panel was
 * captured, Do also reinserts it into the structure's panel list at its own index. It then returns
 * the matching New action, which removes the same items again, so undo and redo alternate between
 * these two classes.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model;

public class DeleteGeneralScantlingsPanel3DUndoRedoAction : DeleteGeneralPanel3DUndoRedoAction
{
  private readonly string _undoCommand;

  private SurfaceConceptBase Target { get; }

  private StructuralPartModel Parent { get; }

  private StructuralObject ParentStructure { get; }

  private int ScantlingsIndex { get; }

  private Panel ScantlingsTarget { get; }

  /// <summary>Delete Scantlings Plate UndoRedo Action / BeamUndoAction</summary>
  /// <param name="parent">parent structure</param>
  /// <param name="structure">structure</param>      
  /// <param name="target">Scantlings Generalpanel (or Plate)</param>
  /// <param name="index">Surface id/index</param>
  /// <param name="instanceName">Instance Name</param>
  /// <param name="undoCommand">Description</param>
  /// <param name="scantlingsIndex"></param>
  /// <param name="scantlingsTarget">Scantlings Panel Object</param>
  public DeleteGeneralScantlingsPanel3DUndoRedoAction(StructuralPartModel parent, StructuralObject structure, SurfaceConceptBase target,
    int index, string instanceName, string undoCommand, int scantlingsIndex, Panel scantlingsTarget, Dictionary<string, object> oldVariableBindings) :
      base(null, null, index, instanceName, undoCommand, oldVariableBindings)
  {
    _undoCommand = undoCommand;
    Parent = parent;
    Target = target;
    // Children is the part's live Surfaces list, so Do edits the model directly even though the
    // base receives null parent and target.
    Children = parent.Surfaces;
    ParentStructure = structure;
    ScantlingsIndex = scantlingsIndex;
    ScantlingsTarget = scantlingsTarget;
  }

  public override UndoRedoActionBase Do(IScriptingService scriptingService)
  {
    // Journaling is suspended while the items are reinserted. A using on a null value is allowed,
    // so the block still runs when no journal service exists.
    using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
    {
      Children.Insert(Index, Target);
      // The panel is null when the surface had no scantlings panel at deletion time, and then only
      // the surface is restored.
      if (ScantlingsTarget != null)
        ParentStructure.Panels.Insert(ScantlingsIndex, ScantlingsTarget);
    }
    // The returned action removes the surface at the same Index.
    return new NewGeneralScantlingsPanel3DUndoRedoAction(Parent, ParentStructure, Target, Index, InstanceName, _undoCommand,null);
  }
}
