/*
 * Implements undo and redo by swapping whole data snapshots into a model. Either call clones the
 * stored before- or after-snapshot through its public Clone method, assigns the clone to the
 * model's public Data property by reflection, then calls Refresh. Cloning on every call keeps the
 * stored snapshots unchanged by later edits to the model's data, so the action can be undone and
 * redone repeatedly.
 */
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.Common.Core.UndoRedo
{
    public class CopyUndoRedoAction<TModel, TData> : BaseUndoRedoAction
        where TModel : INmcpDataModel
        where TData : class
    {
        private const string CloneMethod = "Clone";
        private const string DataProperty = "Data";

        private readonly TModel _model;
        private readonly TData _undoModel;
        private readonly TData _redoModel;
        private readonly string _script;

        public CopyUndoRedoAction(TModel model, TData undoModel, TData redoModel, string script)
        {
            this._model = model;
            this._undoModel = undoModel;
            object objData;
            // The redo snapshot is cloned here while the undo snapshot is kept as passed, so later
            // changes to the caller's redoModel don't reach this action. If TData has no public
            // Clone, objData stays null and so does the stored redo snapshot.
            CopyUndoRedoAction<TModel, TData>.CallMethod(redoModel, CopyUndoRedoAction<TModel, TData>.CloneMethod, out objData);
            this._redoModel = objData as TData;
            this._script = script;
        }

        public override void Undo()
        {
            object objData;
            CopyUndoRedoAction<TModel, TData>.CallMethod(this._undoModel, CopyUndoRedoAction<TModel, TData>.CloneMethod, out objData);
            // If the model has no public Data property, SetProperty does nothing and only Refresh
            // runs.
            CopyUndoRedoAction<TModel, TData>.SetProperty(this._model, CopyUndoRedoAction<TModel, TData>.DataProperty, objData);
            TModel model;
            (model = this._model).Refresh();
        }

        public override void Redo()
        {
            object objData;
            CopyUndoRedoAction<TModel, TData>.CallMethod(this._redoModel, CopyUndoRedoAction<TModel, TData>.CloneMethod, out objData);
            CopyUndoRedoAction<TModel, TData>.SetProperty(this._model, CopyUndoRedoAction<TModel, TData>.DataProperty, objData);
            TModel model;
            (model = this._model).Refresh();
        }

        public override string Script()
        {
            return this._script;
        }

        /// <summary>
        /// Looks up a public instance or static method by name and invokes it with no arguments;
        /// result stays null when none exists. A method of that name that needs parameters makes
        /// Invoke throw, and several public overloads make GetMethod throw.
        /// </summary>
        private static void CallMethod(object obj, string methodName, out object result)
        {
            result = null;
            System.Reflection.MethodInfo methodInfo =
                obj.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (methodInfo != null)
            {
                result = methodInfo.Invoke(obj, null);
            }
        }

        /// <summary>
        /// Sets a public property by name and does nothing when none exists; a value of the wrong
        /// type makes SetValue throw.
        /// </summary>
        private static void SetProperty(object obj, string propertyName, object value)
        {
            System.Reflection.PropertyInfo propertyInfo = obj.GetType().GetProperty(propertyName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(obj, value, null);
            }
        }
    }
}
