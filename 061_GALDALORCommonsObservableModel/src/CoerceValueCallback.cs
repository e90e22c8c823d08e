namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Represents the method that will coerce the value of a dependency property.
    /// </summary>
    /// <typeparam name="TOwner">The target owner.</typeparam>
    /// <typeparam name="TProperty">The type of the property.</typeparam>
    /// <param name="owner">The target owner.</param>
    /// <param name="baseValue">The base value.</param>
    /// <returns>A new value which will be used instead of the given base value.</returns>
    public delegate TProperty CoerceValueCallback<TOwner, TProperty>(TOwner owner, TProperty baseValue);
}
