/*
 * Bundles the undo/redo steps for adding and removing plates in one plate group into a single
 * composite action, refreshing that group and its panel afterwards.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo;

public class CompositePlatesCollectionChangedUndoRedoAction : CustomCompositeUndoRedoAction
{
    private readonly PlateGroup _group;
    private readonly Panel _panel;

    public CompositePlatesCollectionChangedUndoRedoAction(PlateGroup group, string command) : base(command)
    {
        _group = group;
        // The parent panel is read once here, so Do updates the panel the group had at
        // construction.
        _panel = group.ParentPanel;
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
        var action = new CompositePlatesCollectionChangedUndoRedoAction(_group, GetCommand());

        // Inner actions run last to first and their results form the returned composite; seam
        // names and relations are refreshed only after all of them.
        foreach (var inner in Enumerable.Reverse(actions))
        {
            action.AddAction(inner.Do(scriptingService));
        }

        _group.UpdatePlateSeamNames();
        _panel.UpdateRelations(false);

        return action;
    }

    public List<UndoRedoActionBase> AddActions(List<Plate> addedPlates, Dictionary<int, Plate> removedPlates)
    {
        var undoRedoActions = UndoRedoHelper.GetCollectionChangedUndoRedoActions(_group.Plates, addedPlates, removedPlates);

        foreach (var undoRedoAction in undoRedoActions)
        {
            AddAction(undoRedoAction);
        }

        return undoRedoActions;
    }
}
