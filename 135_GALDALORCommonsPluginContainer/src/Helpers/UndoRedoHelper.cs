/*
 * Coordinates undo and redo with the data flow, and builds undo actions for collection changes.
 * GetCollectionChangedUndoRedoActions turns each added or removed item into its own
 * CollectionChangeUndoRedoAction. CanUndo and CanRedo share one availability check. Undo and Redo
 * start a geometry update, replay the step inside data flow and journaling suspension scopes,
 * publish a WorkspaceChanged message and then await the geometry update.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    // RelationalGenerator:IgnoreFile - Manually coded. No generation needed

    public static class UndoRedoHelper
    {
        /// <summary>
        /// Added items carry their current IndexOf position and -1 as the old index. Removed items
        /// carry their dictionary key as the old index and -1 as the new one. Null or empty inputs
        /// add nothing, so the result may be an empty list.
        /// </summary>
        public static List<UndoRedoActionBase> GetCollectionChangedUndoRedoActions<T>(RelationalList<T> currentCollection, List<T> addedObjects, Dictionary<int, T> removedObjects)
            where T : IRelationalObject
        {
            List<UndoRedoActionBase> actions = new List<UndoRedoActionBase>();
            if (addedObjects != null && addedObjects.Count > 0)
            {
                foreach (T item in addedObjects)
                {
                    actions.Add(new CollectionChangeUndoRedoAction(currentCollection, System.Collections.Specialized.NotifyCollectionChangedAction.Add, new List<T> {item }, null, currentCollection.IndexOf(item), -1));
                }
            }
            if (removedObjects != null && removedObjects.Count > 0)
            {
                // Removals are ordered by descending original index. For example, keys 1 and 4
                // give the action for index 4 before the one for index 1.
                foreach (KeyValuePair<int, T> keyValuePair in removedObjects.OrderByDescending(d => d.Key))
                {
                    actions.Add(new CollectionChangeUndoRedoAction(currentCollection, System.Collections.Specialized.NotifyCollectionChangedAction.Remove, null, new List<T> {keyValuePair.Value }, -1, keyValuePair.Key));
                }
            }
            return actions;
        }

        #region Undo/Redo    

        /// <summary>
        /// Both operations need a current workspace, a service that is neither suspended nor inside
        /// an undo transaction, and a data flow outside any update scope.
        /// </summary>
        private static bool CanUndoOrRedo(IWorkspaceService workspaceService, IUndoRedoService undoRedoService)
        {
            return (workspaceService?.CurrentWorkspace != null) &&
                   undoRedoService != null &&
                   !undoRedoService.IsSuspended &&
                   !undoRedoService.IsInUndoTransactionScope &&
                   !DataFlowService.Service.IsInUpdateScope;
        }

        public static bool CanUndo(IWorkspaceService workspaceService, IUndoRedoService undoRedoService)
        {
            return CanUndoOrRedo(workspaceService, undoRedoService) &&
                   undoRedoService.CanUndo();
        }

        public static bool CanRedo(IWorkspaceService workspaceService, IUndoRedoService undoRedoService)
        {
            return CanUndoOrRedo(workspaceService, undoRedoService) &&
                   undoRedoService.CanRedo();
        }

        /// <summary>
        /// Does nothing when the service is missing, suspended or inside a transaction. Being async
        /// void, it returns to the caller at the await, so callers cannot wait for the geometry
        /// update to finish.
        /// </summary>
        public static async void Undo(IWorkspaceService workspaceService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService)
        {
            if (undoRedoService == null ||
                undoRedoService.IsSuspended ||
                undoRedoService.IsInUndoTransactionScope)
            {
                return;
            }

            MouseCursor.SetBusyState();
            
            // BeginUpdate is called before the undo, and UpdateAsync is awaited only after both
            // scopes are disposed.
            DataFlowService.Service.BeginUpdate("Geometry");

            using (var suspendScope = new SuspendDataFlowServiceScope(false, false))
            {
                using (var suspendJournalScope = new SuspendIntermediateJournalingScope())
                {
                    undoRedoService.Undo();
                    var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
                    if (eventAggregator != null && workspace != null)
                    {
                        // Published inside the scopes, right after the undo, with FromUndoRedoUndo
                        // as the incident.
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ModelTransformed, workspace, workspace.LastChange, ChangeIncidents.FromUndoRedoUndo));
                    }
                }
            }

            await DataFlowService.Service.UpdateAsync("Geometry");
        }

        /// <summary>
        /// Follows the same sequence as Undo, calling Redo on the service and publishing the same
        /// incident.
        /// </summary>
        public static async void Redo(IWorkspaceService workspaceService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService)
        {
            if (undoRedoService == null ||
                undoRedoService.IsSuspended ||
                undoRedoService.IsInUndoTransactionScope)
            {
                return;
            }

            MouseCursor.SetBusyState();

            DataFlowService.Service.BeginUpdate("Geometry");

            using (var suspendScope = new SuspendDataFlowServiceScope(false, false))
            {
                using (var suspendJournalScope = new SuspendIntermediateJournalingScope())
                {
                    undoRedoService.Redo();
                    var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
                    if (eventAggregator != null && workspace != null)
                    {
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ModelTransformed, workspace, workspace.LastChange, ChangeIncidents.FromUndoRedoUndo));
                    }
                }
            }

            await DataFlowService.Service.UpdateAsync("Geometry");
        }

        #endregion
    }
}
