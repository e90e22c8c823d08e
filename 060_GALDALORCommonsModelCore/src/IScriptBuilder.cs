namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    ///   Describes a type responsible for building and registering script calls.
    /// </summary>
    public interface IScriptBuilder
    {
        /// <summary>
        /// Each method returns the script text for one change; the undo actions pass this text to
        /// the journal.
        /// </summary>
        string ChangeCollection(IRelationalContainer collection, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs);
        string ChangeCollection(IRelationalContainer collection, NotifyCollectionChangedAction action,
            IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex);

        /// <summary>
        /// Builds a property assignment on the instance's variable, with the new value rendered as
        /// script.
        /// </summary>
        string ChangeProperty(IScriptableObject instance, string propertyName, object newValue);

        /// <summary>
        ///   Calls refer to an existing object by name.
        /// </summary>
        /// <param name = "instance">The instance.</param>
        /// <returns></returns>
        string BuildReferenceStatement(IScriptableObject instance);

        /// <summary>
        /// assignTo names a variable to receive the result of the call.
        /// </summary>
        string InvokeMethod(string assignTo, IScriptableObject instance, string methodName, params object[] arguments);

        /// <summary>
        /// Invokes a method on the object held in the given property of the instance.
        /// </summary>
        string InvokeMethod(string assignTo, IScriptableObject instance, PropertyInfo property, string methodName,
            params object[] arguments);

        /// <summary>
        ///   Builds the variable creation statement.
        /// </summary>
        /// <param name = "instance">The instance.</param>
        /// <param name = "parent">The parent.</param>
        /// <param name = "name">The name.</param>
        /// <returns></returns>
        string BuildCreateInstanceStatement(IScriptableObject instance, IScriptableObject parent, string name);

        /// <summary>
        ///   Builds the variable delete statement.
        /// </summary>
        /// <param name = "instance">The instance.</param>
        /// <param name = "parent">The parent.</param>
        /// <param name = "name">The name.</param>
        string BuildDeleteInstanceStatement(IScriptableObject instance, IScriptableObject parent, string name);

        /// <summary>
        ///   Builds the rename statement.
        /// </summary>
        /// <param name = "instance">The instance.</param>
        /// <param name = "newName">The new name.</param>
        /// <returns></returns>
        string BuildRenameInstanceStatement(IScriptableObject instance, string newName);

        /// <summary>
        /// Builds the statement that adds the item to the container's collection.
        /// </summary>
        string BuildCollectionAddStatement(IRelationalContainer collection, IScriptableObject item);

        /// <summary>
        /// One form takes the collection event and one takes its parts, so callers that build the
        /// change themselves can use the same output.
        /// </summary>
        string ChangeReferentialList<T>(ReferentialList<T> referentialList, NotifyCollectionChangedEventArgs e) where T : ScriptableObject;
        string ChangeReferentialList<T>(ReferentialList<T> referentialList, NotifyCollectionChangedAction action,
             IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex) where T : ScriptableObject;

        /// <summary>
        /// Builds the observable table row remove operation statement.
        /// </summary>
        /// <typeparam name="T">The type of ObservableTable.</typeparam>
        /// <param name="observableTable">The observable table.</param>
        /// <param name="action"></param>
        /// <param name="rowIndex">The row index to remove.</param>
        /// <returns>A statement that deletes the specified row from the observable table.</returns>
        string ChangeObservableTableRow<T>(ObservableTable<T> observableTable, NotifyCollectionChangedAction action, int rowIndex) where T : new();

        /// <summary>
        /// The operation stands for the column change to make at the given index.
        /// </summary>
        string ChangeObservableTableColumn<T>(ObservableTable<T> observableTable, Expression<Action<int>> operation, int index) where T : new();


        /// <summary>
        /// Generic and untyped forms, so a caller that knows the element type only at run time can
        /// still build the statement.
        /// </summary>
        string ChangeObservableTableElement<T>(ObservableTable<T> observableTable, NotifyTableChangedEventArgs e) where T : new();

        string ChangeObservableTableElement(Type elementType, IList observableTable, NotifyTableChangedEventArgs e);
        /// <summary>
        /// Deferred forms set or add a reference that is resolved later, when the target may not
        /// exist yet.
        /// </summary>
        string BuildDeferredReferencePropertySetterStatement(IScriptableObject instance, string propertyName, IReference reference);
        string BuildDeferredReferentialListPropertyAddStatement(IScriptableObject instance, string propertyName, IReference reference);

        /// <summary>
        /// Registers how to create instances of T in script; formatters decide how values of a type
        /// are written.
        /// </summary>
        void RegisterType<T>(Expression<Func<T, T>> instanceCreationExpression);

        void RegisterFormatter(Type type, Func<object, string> instanceFormatterExpression);
    }
}
