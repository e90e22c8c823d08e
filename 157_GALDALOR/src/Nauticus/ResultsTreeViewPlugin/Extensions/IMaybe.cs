using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions
{
    /// <summary>
    /// A value that may or may not be present.
    /// </summary>
    /// <typeparam name="TValue">The value type stored.</typeparam>
    public interface IMaybe<TValue> : IEnumerable<TValue>
    {
        /// <summary>
        /// Enumerating the maybe yields either zero items or one item.
        /// </summary>
        TValue Value { get; }

        /// <summary>
        /// Returns a maybe that holds defaultValue when this one is empty.
        /// </summary>
        IMaybe<TValue> DefaultIfNone(TValue defaultValue);
    }
}
