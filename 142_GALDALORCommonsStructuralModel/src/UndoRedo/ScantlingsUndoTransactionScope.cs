using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    /// <summary>
    /// Wrap a scantlings operation (using single or multiple operations) into an undo/redo transaction
    /// </summary>
    public class ScantlingsUndoTransactionScope : IDisposable
    {
        private readonly IUndoRedoService undoRedoService;
        private readonly UndoTransactionScope scope;
        private readonly List<Panel> _panels;
        private readonly ScantlingsChange scantlingsChange;
        private readonly PanelUpdateTypeInUndoTransaction _panelUpdateTypeInUndoTransaction;

        /// <summary>
        /// Single-panel overload; the panel is wrapped in a one-element list.
        /// </summary>
        public ScantlingsUndoTransactionScope(Panel panel, string command = null, ScantlingsChange scantlingsChange = ScantlingsChange.Undefined,
            PanelUpdateTypeInUndoTransaction panelUpdateTypeInUndoTransaction = PanelUpdateTypeInUndoTransaction.BuildTopology) :
            this(new List<Panel>() {panel}, command, scantlingsChange, panelUpdateTypeInUndoTransaction)
        {
           
        }

        public ScantlingsUndoTransactionScope(IEnumerable<Panel> panels, string command = null, ScantlingsChange scantlingsChange = ScantlingsChange.Undefined,
            PanelUpdateTypeInUndoTransaction panelUpdateTypeInUndoTransaction = PanelUpdateTypeInUndoTransaction.BuildTopology)
        {
            // With no service container or undo service, no post-processing actions are registered
            // and the scope is still usable.
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();
            _panels = panels.ToList();
            this.scantlingsChange = scantlingsChange;
            _panelUpdateTypeInUndoTransaction = panelUpdateTypeInUndoTransaction;
            // The undo scope is opened on the first panel only; with an empty list there is no
            // scope and Complete and Dispose do nothing to one.
            scope = _panels.FirstOrDefault()?.BeginUndoScope(command);
            // Registered at the start of the scope with true, and again at Complete with false.
            SetPostAction(true);
        }

        private void SetPostAction(bool doAction)
        {
            switch (_panelUpdateTypeInUndoTransaction)
            {
                case PanelUpdateTypeInUndoTransaction.BuildTopology:
                    undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(doAction, () =>
                    {
                        // Panels with no StructuralPart are skipped, e.g. panels removed during
                        // the job.
                        _panels.Where(p => p.StructuralPart != null).ToList().ForEach(p =>
                            p.UpdateRelations(true, scantlingsChange, false)); //Build topology is now executed in post processing stage, after all scantlings from a job are done.
                    }));
                    break;
                case PanelUpdateTypeInUndoTransaction.SetLastModified:
                    undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(doAction, () =>
                    {
                        _panels.Where(p => p.StructuralPart != null).ToList().ForEach(p => p.NotifyUpdatedWithoutBuildingTopology());
                    }));
                    break;
                case PanelUpdateTypeInUndoTransaction.None:
                    return;
                default:
                    // Guards against enum values added later and not handled here.
                    throw new ArgumentOutOfRangeException(nameof(_panelUpdateTypeInUndoTransaction), _panelUpdateTypeInUndoTransaction, null);
            }
        }

        public void Complete()
        {
            SetPostAction(false);
            // SetLastModified also notifies panels directly here, in addition to the
            // post-processing action.
            if (_panelUpdateTypeInUndoTransaction == PanelUpdateTypeInUndoTransaction.SetLastModified)
                _panels.ForEach(p => p.NotifyUpdatedWithoutBuildingTopology());
            scope?.Complete();
        }

        /// <summary>
        /// This is to be used that the scope uses panels stored in a scoped variable.
        /// The problem is the initial set of panels was selected and stored before the undo scope was started
        /// Then after the undo scope/transaction begins, new panels are selected and stored to the transaction (e.g. in a loop)
        /// The transaction will then re-instiate the old panels in the undo transaction, and the newly stored panels will not be present
        /// 
        /// Therefore update panels to be used before completing transaction if needed
        /// </summary>
        /// <param name="panels"></param>
        public void Complete(IEnumerable<Panel> panels)
        {
            // Replaces the list's contents instead of the list itself, because the post-processing
            // lambdas capture this same list.
            _panels.Clear();
            _panels.AddRange(panels);
            Complete();
        }

        public void Dispose()
        {
            // Dispose without Complete leaves the scope uncompleted.
            scope?.Dispose();
        }
    }
}
