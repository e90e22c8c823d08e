using System.Collections;
using System.Collections.Specialized;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.UndoRedo
{
    /// <summary>
    /// A change of a referential list that undoes and redoes like any other but writes no script command.
    /// </summary>
    public class ReferentialListChangeUndoRedoActionNoCommand<T> : ReferentialListChangeUndoRedoAction<T>
        where T : ScriptableObject
    {
        public ReferentialListChangeUndoRedoActionNoCommand(ReferentialList<T> target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
            : base(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex)
        {
        }

        protected override string GetCommand()
        {
            return null;
        }
    }
}
