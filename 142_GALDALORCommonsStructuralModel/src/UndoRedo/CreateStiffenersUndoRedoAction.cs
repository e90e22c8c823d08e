/*
 * Records stiffener changes on a panel as one composite undo/redo action. Create registers the
 * addition of a stiffener's group to its panel, and Do replays the inner actions in reverse before
 * a stiffeners-only relations update.
 */
using System.Collections.Specialized;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo;

public class CreateStiffenersUndoRedoAction : CustomCompositeUndoRedoAction
{
    private readonly StiffenerGroup _group;
    private readonly Panel _panel;

    public CreateStiffenersUndoRedoAction(StiffenerGroup group, string command) : base(command)
    {
        _group = group;
        _panel = group?.ParentPanel;
    }

    /// <summary>
    /// Registers with the service only when the stiffener has a group and that group a panel; the
    /// Add step stores the group's current index in StiffenerGroups. The panel notification still
    /// runs whenever a panel exists.
    /// </summary>
    public static void Create(Stiffener stiffener, string command)
    {
        var action = new CreateStiffenersUndoRedoAction(stiffener.ParentGroup, command);
        if (action._group != null && action._panel != null)
        {
            action.AddAction(new CollectionChangeUndoRedoAction(action._panel?.StiffenerGroups, NotifyCollectionChangedAction.Add, new List<StiffenerGroup> { action._group }, null,  action._panel.StiffenerGroups.IndexOf(action._group)));
            action.AddToService();
        }

        action._panel?.NotifyStructurePropertiesChanged();
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
        var action = new CreateStiffenersUndoRedoAction(_group, GetCommand());

        foreach (var inner in Enumerable.Reverse(actions))
        {
            action.AddAction(inner.Do(scriptingService));
        }

        // Relations are refreshed with StiffenersOnly once every inner step has run, in reverse
        // order of addition.
        _panel.UpdateRelations(false, ScantlingsChange.StiffenersOnly);

        return action;
    }

    public List<UndoRedoActionBase> AddActions(List<Stiffener> addedPlates, Dictionary<int, Stiffener> removedPlates)
    {
        var undoRedoActions = UndoRedoHelper.GetCollectionChangedUndoRedoActions(_group.Stiffeners, addedPlates, removedPlates);

        foreach (var undoRedoAction in undoRedoActions)
        {
            AddAction(undoRedoAction);
        }

        return undoRedoActions;
    }
}
