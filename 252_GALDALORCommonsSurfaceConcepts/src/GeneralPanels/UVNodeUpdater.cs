/*
 * Applies a batch of node edits as one undoable step. Each updater pairs a node with its input
 * data. The static Update joins every updater's script command into the undo transaction name. It
 * then applies all edits with data flow suspended inside a node-edit scope, and completes that
 * scope with the de-duplicated panels the input data asks to exclude. Any exception cancels the
 * undo transaction and is logged instead of propagating.
 */
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System;
using System.Linq;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class UVNodeUpdater
    {
        private readonly UVNode _node;
        private readonly UVNodeInputData _inputData;

        public UVNodeUpdater(UVNode node, UVNodeInputData inputData)
        {
            _node = node;
            _inputData = inputData;
        }

        private void Apply()
        {
            _inputData.ApplyToNode(_node);
        }

        private string GetCommand()
        {
            return _inputData.GetUpdateCommand(_node);
        }

        /// <summary>
        /// Joins the commands with CRLF separators, with none before the first; for example,
        /// commands A, B and C give A, CRLF, B, CRLF, C. The flag named even only marks the first
        /// item.
        /// </summary>
        private static string GetCommand(IEnumerable<UVNodeUpdater> inputData)
        {
            if (inputData == null)
            {
                return string.Empty;
            }

            var updateCommand = string.Empty;
            var even = true;
            foreach (var updater in inputData)
            {
                if (even)
                {
                    updateCommand += updater.GetCommand();
                    even = false;
                }
                else
                {
                    updateCommand += "\r\n" + updater.GetCommand();
                }
            }

            return updateCommand;
        }
        
        public static void Update(ICollection<UVNodeUpdater> inputData)
        {
            if (inputData == null)
            {
                return;
            }

            var undoableService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                // The transaction begins before the scopes open, so any later failure, including
                // one raised while a scope is disposed, reaches the catch block and is cancelled.
                undoableService.BeginUndoTransaction(GetCommand(inputData));
                using (var transactionScope = new EditUVNodeUndoTransactionScope(inputData.Select(d => d._node).ToList()))
                using (new SuspendDataFlowServiceScope())
                {
                    // always apply the update first
                    foreach (var updater in inputData)
                    {
                        updater.Apply();
                    }
                    // Null lists and null panels are dropped, and the HashSet removes panels named
                    // by more than one updater, such as two nodes snapped to masters on the same
                    // panel.
                    var parents = inputData.Select(d => d._inputData.GetPanelsToExcludeFromUpdate()).Where(pList => pList != null).SelectMany(p => p).Where(pp => pp != null).ToList();
                    var parentsWithoutDuplicates = new HashSet<GeneralPanel3DBase>(parents);

                    transactionScope.Complete(parentsWithoutDuplicates.ToList());
                }

                undoableService.EndUndoTransaction();
            }
            catch (Exception ex)
            {
                undoableService.CancelUndoTransaction();
                LogService.Error(Constants.LogServiceModellingCategory, "Could not move node: ", ex);
            }
        }
    }

}
