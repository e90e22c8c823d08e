using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model.UndoRedo
{
    /// <summary>
    /// undo redo action for editing a transverse bulkhead
    /// </summary>
    public class EditTransverseBulkheadUndoRedoAction : UndoRedoActionBase
    {
        private readonly TransverseBulkheadPart transverseBulkheadPart;
        private readonly string nameOld;
        private readonly string positionOld;
        private readonly string nameNew;
        private readonly string positionNew;

        /// <summary>
        /// constructor of EditTransverseBulkheadUndoRedoAction
        /// </summary>
        /// <param name="part">transverse bulkhead part</param>
        /// <param name="nOld">old name</param>
        /// <param name="posOld">old position</param>
        /// <param name="nNew">new name</param>
        /// <param name="posNew">new position</param>
        public EditTransverseBulkheadUndoRedoAction(TransverseBulkheadPart part, string nOld, string posOld, string nNew, string posNew)
            :base(string.Format("{0}.Edit(\"{1}\", \"{2}\");", part.ScriptableName, nNew, posNew), (Dictionary<string, object>)null)
        {
            transverseBulkheadPart = part;
            nameOld = nOld;
            positionOld = posOld;
            nameNew = nNew;
            positionNew = posNew;
        }

        /// <summary>
        /// Performs this action.
        /// </summary>
        /// <param name="scriptingService">The scripting service.</param>
        /// <returns>The reverse undo-redo action.</returns>
        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            // Doing this action restores the old values; the false flag is passed through to Edit
            // so this change is not recorded as a new action.
            transverseBulkheadPart.Edit(nameOld, positionOld, false);
            var event_aggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Listeners are told the change came from undo or redo, so they can tell it apart from
            // a direct edit.
            event_aggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.PartChanged,
                CrossSectionChangeMode.FromUndoRedo,
                transverseBulkheadPart));
            // The returned action has old and new swapped, so performing it reapplies this edit
            // and returns an action that undoes it again, keeping undo and redo alternating.
            return new EditTransverseBulkheadUndoRedoAction(transverseBulkheadPart, nameNew, positionNew, nameOld, positionOld);
        }
    }
}
