/*
 * Groups edits to one or more UV nodes into a single undo transaction and keeps the panel model up
 * to date after undo and redo. The constructor opens an undo scope on the first node. It switches
 * on data-flow clearing after undo/redo and registers an undo-side post-processing action that
 * reruns UVNode.UpdateModel over the edited nodes. One Complete overload must then be called: it
 * fixes the panels to exclude from the update, updates the model now, registers the matching
 * redo-side action, switches the data-flow flag off again and completes the scope. Dispose closes
 * the scope while data flow is suspended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class EditUVNodeUndoTransactionScope: IDisposable
    {
        private readonly IUndoRedoService undoRedoService;
        private readonly GALDALOR.Commons.ModelCore.UndoTransactionScope scope;

        private readonly List<UVNode> _nodesToEdit;

        private List<GeneralPanel3DBase> _panelsToExcludeFromUpdate;

        public EditUVNodeUndoTransactionScope(IEnumerable<UVNode> nodes)
        {
            _nodesToEdit = nodes.ToList();
            // An empty node list gives a null scope, and every later call on the scope is skipped
            // through ?.; a null list throws from ToList.
            scope = _nodesToEdit.FirstOrDefault()?.BeginUndoScope("");
            // With no current container or no registered service, no undo or redo post-processing
            // is added.
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();

            //If an undo is triggered, the datalow must be recalculated, and updated in the gui
            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(true);
            // The lambda reads the _panelsToExcludeFromUpdate field when it runs, not now, so the
            // exclusions set later in Complete also apply on undo.
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate)));
        }

        public EditUVNodeUndoTransactionScope(UVNode node)
        {
            _nodesToEdit = new List<UVNode>() { node };
            scope = _nodesToEdit.FirstOrDefault()?.BeginUndoScope("");
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();

            //If an undo is triggered, the datalow must be recalculated, and updated in the gui
            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(true);
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate)));
        }


        public void Complete(UVNode newMaster)
        {
            // A null newMaster passes null, meaning no panel is excluded; otherwise only the new
            // master's parent panel is skipped.
            _panelsToExcludeFromUpdate = newMaster == null ? null : new List<GeneralPanel3DBase> { newMaster.ParentPanel3D };
            UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate);

            //If an redo is triggered, the datalow must be recalculated, and updated in the gui
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate)));

            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(false);
            // The scope is completed last, after the redo action is registered and the flag is
            // reset.
            scope?.Complete();
        }

        public void Complete(IEnumerable<GeneralPanel3DBase> panelsToExcludeFromUpdate)
        {
            _panelsToExcludeFromUpdate = panelsToExcludeFromUpdate.ToList();
            UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate);

            //If an redo is triggered, the datalow must be recalculated, and updated in the gui
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => UVNode.UpdateModel(_nodesToEdit, true, _panelsToExcludeFromUpdate)));

            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(false);
            scope?.Complete();
        }

        public void Dispose()
        {
            using (new SuspendDataFlowServiceScope(false))
            {
                scope?.Dispose();
            }
        }
    }
}
