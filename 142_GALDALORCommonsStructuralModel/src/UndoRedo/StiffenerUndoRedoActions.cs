/*
 * Builds a CompositeStiffenersCollectionChangedUndoRedoAction from the four change sets of a
 * stiffener edit. It registers the action with the undo/redo service only when at least one of
 * those sets is non-empty.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public static class StiffenerUndoRedoActions
    {
        public static void CreateCompositeStiffenersCollectionChangedUndoRedoAction(string command, string description, List<Stiffener> addedStiffeners, Dictionary<Stiffener, System.Tuple<int, RelationalList<Stiffener>>> removedStiffeners,
            List<StiffenerGroup> addedStiffenerGroups, Dictionary<StiffenerGroup, int> removedStiffenerGroups)
        {
            // The action is created with no old variable bindings.
            var undoRedoAction = new CompositeStiffenersCollectionChangedUndoRedoAction(command, null);
            if ((addedStiffeners != null && addedStiffeners.Count > 0) ||
                (removedStiffeners != null && removedStiffeners.Count > 0) ||
                (addedStiffenerGroups != null && addedStiffenerGroups.Count > 0) ||
                (removedStiffenerGroups != null && removedStiffenerGroups.Count > 0))
            {
                // Both Add methods ignore null or empty sets, so passing every argument through is
                // harmless.
                undoRedoAction.AddStiffenerGroups(addedStiffenerGroups, removedStiffenerGroups);
                undoRedoAction.AddStiffeners(addedStiffeners, removedStiffeners);
                // If the service resolves to null, the action is built but never registered.
                ServiceContainer.Current.Resolve<IUndoRedoService>()?.AddUndoRedoAction(undoRedoAction);
            }
        }
    }
}
