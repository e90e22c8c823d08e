/*
 * Groups the undo steps for one change to a panel's cut-out collection into a single composite
 * action tied to that panel. AddActions asks UndoRedoHelper for the collection-change actions that
 * cover the added and removed cut-outs and records each of them. Do replays the recorded steps
 * newest first, collects the inverse each step returns into a new composite for the opposite
 * direction, and then refreshes the panel.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public class CompositeCutOutsCollectionChangedUndoRedoAction : CustomCompositeUndoRedoAction
    {
        private readonly Panel _panel;

        public CompositeCutOutsCollectionChangedUndoRedoAction(Panel panel, string command) : base(command)
        {
            _panel = panel;
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            // Each child's Do returns its own inverse, so this new composite becomes the action
            // that reverts what this call does.
            CompositeCutOutsCollectionChangedUndoRedoAction result = new CompositeCutOutsCollectionChangedUndoRedoAction(_panel, GetCommand());
            // Steps run newest first so that later changes are reverted before the earlier ones
            // they built on.
            foreach (var action in actions.AsEnumerable().Reverse())
            {
                result.AddAction(action.Do(scriptingService));
            }

            // Relations are refreshed only after every child has run, so they reflect the final
            // collection.
            _panel.UpdateRelations(false);
            // A panel with no structural part gets no timestamp.
            if (_panel.StructuralPart != null)
            {
                _panel.StructuralPart.LastModified = System.DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// The same actions that were recorded are returned so the caller can also use them.
        /// </summary>
        public List<UndoRedoActionBase> AddActions(List<CutOut> addedCutOuts, Dictionary<int, CutOut> removedCutOuts)
        {
            var actions = UndoRedoHelper.GetCollectionChangedUndoRedoActions(_panel.CutOuts, addedCutOuts, removedCutOuts);
            foreach (var action in actions)
            {
                AddAction(action);
            }
            return actions;
        }
    }
}
