/*
 * Declares a relational container that turns a collection change into script text through a script
 * builder.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System.Collections;
    using System.Collections.Specialized;

    public interface IScriptableList : IRelationalContainer
    {
        string BuildCollectionChangeScript(IScriptBuilder scriptBuilder, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex);
    }
}
