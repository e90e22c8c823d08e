using System.ComponentModel;

namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// Generic version of BRIX data binding, introduces previous and new value as properties of event argument
    /// </summary>
    public class ExtendedPropertyChangedEventArgs<T> : PropertyChangedEventArgs
    {
        #region Constructors
        /// <summary>
        /// The base class keeps the property name; the two values are set here and cannot be
        /// changed later.
        /// </summary>
        public ExtendedPropertyChangedEventArgs(string propertyName, T previousValue, T newValue) : base(propertyName)
        {
            PreviousValue = previousValue;
            NewValue = newValue;
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Gets previous value of the property.
        /// </summary>
        public T PreviousValue
        {
            get;
            private set;
        }

         /// <summary>
        /// Gets new value of the property.
        /// </summary>
        public T NewValue
        {
            get;
            private set;
        }
        #endregion Public Properties
    }
}
