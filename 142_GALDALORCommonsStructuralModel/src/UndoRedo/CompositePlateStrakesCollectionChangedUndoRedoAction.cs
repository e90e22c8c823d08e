/*
 * Bundles the undo/redo steps for adding and removing plate groups on one panel into a single
 * composite action.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo;

public class CompositePlateStrakesCollectionChangedUndoRedoAction : CustomCompositeUndoRedoAction
{
    private readonly Panel _panel;

    public CompositePlateStrakesCollectionChangedUndoRedoAction(Panel panel, string command) : base(command)
    {
        _panel = panel;
    }

    /// <summary>
    /// Runs the inner actions from last added to first and collects what each returns into a new
    /// composite, then refreshes plate strake seam names and panel relations once, after all inner
    /// steps.
    /// </summary>
    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
        var action = new CompositePlateStrakesCollectionChangedUndoRedoAction(_panel, GetCommand());

        foreach (var inner in Enumerable.Reverse(actions))
        {
            action.AddAction(inner.Do(scriptingService));
        }

        _panel.UpdatePlateStrakeSeamNames();
        _panel.UpdateRelations(false);

        return action;
    }

    /// <summary>
    /// Turns the added groups and the index-keyed removed groups into collection change actions on
    /// the panel's PlateGroups, registers each here and returns them.
    /// </summary>
    public List<UndoRedoActionBase> AddActions(List<PlateGroup> addedStrakes, Dictionary<int, PlateGroup> removedGroups)
    {
        var undoRedoActions = UndoRedoHelper.GetCollectionChangedUndoRedoActions(_panel.PlateGroups, addedStrakes, removedGroups);

        foreach (var undoRedoAction in undoRedoActions)
        {
            AddAction(undoRedoAction);
        }

        return undoRedoActions;
    }
}
