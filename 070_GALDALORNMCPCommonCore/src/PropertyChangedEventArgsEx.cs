using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Class PropertyChangedEventArgsEx.
    /// </summary>
    /// <seealso cref="System.ComponentModel.PropertyChangedEventArgs" />
    public class PropertyChangedEventArgsEx : PropertyChangedEventArgs
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyChangedEventArgsEx"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public PropertyChangedEventArgsEx(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            // Both values are stored as given, so either may be null.
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public object OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public object NewValue { get; private set; }
    }
}
