using GALDALOR.Commons.ObservableModel.UndoRedo;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Represents the callback that's invoked during the Undo operation. This provide the ability to customize the script.
    /// </summary>
    /// <typeparam name="TOwner">The target owner.</typeparam>
    /// <typeparam name="TProperty">The type of the property.</typeparam>
    /// <param name="owner">The target owner.</param>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The given value.</param>
    /// <returns>The undo description to use for the change, or null to use the default.</returns>
    public delegate UndoDescription CoerceUndoCallback<TOwner, TProperty>(TOwner owner, TProperty oldValue, TProperty newValue);
}
