using System;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Represents an ModelElement that includes built-in UndoRedo logic.
    /// </summary>
    public abstract class UndoableObject : ValidatableObject, IUndoableObject
    {
        /// <summary>
        /// Begins an undo transaction scope using the specified command and description.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="description">The description.</param>
        /// <returns></returns>
        public UndoTransactionScope BeginUndoScope(string command = null, string description = null)
        {
            return new UndoTransactionScope(GetUndoRedoService(), command, description);
        }

        /// <summary>
        /// Begins an undo transaction scope using the specified containing method 
        /// expression identify the command and transaction description.
        /// </summary>
        /// <param name="containingMethod">The containing method.</param>
        /// <returns></returns>
        public UndoTransactionScope BeginUndoScope(Expression<Action> containingMethod)
        {
            return new UndoTransactionScope(GetUndoRedoService(), containingMethod);
        }

        /// <summary>
        /// Gets the IUndoRedoService that is associated with this undoable object.
        /// </summary>
        /// <returns>The associated IUndoRedoService used to support undo and redo operations.</returns>
        IUndoRedoService IUndoableObject.GetUndoRedoService()
        {
            return GetUndoRedoService();
        }

        /// <summary>
        /// Gets the Undo-Redo service.
        /// </summary>
        /// <returns></returns>
        protected virtual IUndoRedoService GetUndoRedoService()
        {
            return null;
        }

        /// <summary>
        /// Sets the value of the field with the specified new value and handles the property changed event.
        /// Allows dependencies on the value to be executed as part of an undo transaction scope.
        /// </summary>
        /// <typeparam name="T">The generic type containing the field to set.</typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="onValueChanged">The on value changed.</param>
        /// <returns>If the new value is different from the original value, returns <c>true</c>; otherwise, returns <c>false</c>.</returns>
        protected bool SetValueWithDependencies<T>(ref T field, T value, Expression<Func<T>> propertyExpression, PropertyChangedFlags flags = PropertyChangedFlags.None, Action<T, T> onValueChanged = null)
        {
            return SetValueWithDependencies(ref field, value, ExpressionUtilities.GetName(propertyExpression), flags, onValueChanged);
        }

        protected bool SetValueWithDependencies<T>(ref T field, T value, string propertyName, PropertyChangedFlags flags = PropertyChangedFlags.None, Action<T, T> onValueChanged = null)
        {
            // Equal values return false with no event and no undo record.
            if (Equals(field, value))
            {
                return false;
            }

            IUndoRedoService undoRedoService = GetUndoRedoService();
            // Outside undo support, or during replay, a plain set is done and dependencies are not
            // run.
            if (undoRedoService == null || undoRedoService.IsInUndoScope || undoRedoService.IsInRedoScope)
            {
                return SetValue(ref field, value, propertyName, flags);
            }

            using (UndoTransactionScope undoScope = BeginUndoScope())
            {
                // Old and new values are passed to the callback so dependent changes share the
                // transaction.
                T oldValue = field;
                field = value;
                var e = new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags);
                OnPropertyChanged(e);
                if (onValueChanged != null)
                {
                    onValueChanged(oldValue, value);
                }
                undoScope.Complete();
            }

            return true;
        }

        /// <summary>
        /// Handles the property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            IUndoRedoService undoRedoService = ((IUndoableObject) this).GetUndoRedoService();
            // Every raised change is recorded when a service exists; SuspendUndo is the way to
            // keep a change out of history.
            if (undoRedoService != null)
            {
                var undoRedoAction = new PropertyChangeUndoRedoAction(this, e.PropertyName, e.OldValue, e.NewValue);
                undoRedoService.AddUndoRedoAction(undoRedoAction);
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Returns an UndoSuspensionScope for managing undo suspension.
        /// </summary>
        /// <returns>The suspension scope.</returns>
        protected UndoSuspensionScope SuspendUndo()
        {
            return new UndoSuspensionScope(GetUndoRedoService());
        }
    }
}
