namespace GALDALOR.Commons.ModelCore
{
    using System.ComponentModel;

    /// <summary>
    /// Property changed event data that also carries the old and new values and the effects of the change.
    /// </summary>
    public class PropertyChangedEventArgsEx : PropertyChangedEventArgs
    {
        public PropertyChangedEventArgsEx(string propertyName, object oldValue, object newValue, PropertyChangedFlags flags)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
            Flags = flags;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }

        public PropertyChangedFlags Flags { get; private set; }
    }
}
