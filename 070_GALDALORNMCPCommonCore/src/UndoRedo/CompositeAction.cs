/*
 * Groups several undo/redo actions into one so they are undone and redone as a unit.
 */
using System.Collections.Generic;
using System.Text;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.Common.Core.UndoRedo
{
    public class CompositeAction : BaseUndoRedoAction
    {
        readonly IList<IUndoRedoAction> _listAction = new List<IUndoRedoAction>();

        public void Add(IUndoRedoAction action)
        {
            this._listAction.Add(action);
        }

        public override void Undo()
        {
            // Undo runs in reverse order of addition so each step sees the state the later steps
            // left, as an undo stack would; Redo replays in the original order.
            for (int i = this._listAction.Count - 1; i >= 0; i--)
            {
                this._listAction[i].Undo();
            }
        }

        public override void Redo()
        {
            foreach (var action in this._listAction)
            {
                action.Redo();
            }
        }

        public override string Script()
        {
            StringBuilder script = new StringBuilder();

            foreach (var action in this._listAction)
            {
                // Each child's script gets its own line, so the result ends with a newline; an
                // empty composite gives an empty string.
                script.AppendLine(action.Script());
            }

            return script.ToString();
        }

        public int ActionCount
        {
            get
            {
                return this._listAction.Count;
            }
        }
    }
}
