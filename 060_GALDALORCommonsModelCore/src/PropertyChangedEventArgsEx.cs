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

namespace GALDALOR.Commons.ModelCore
{
    using System.ComponentModel;

    /// <summary>
    /// The effects a property change carries in its flags; a plain PropertyChangedEventArgs carries none.
    /// </summary>
    public static class PropertyChangedEventArgsExtensions
    {
        public static bool AffectsResults(this PropertyChangedEventArgs e)
        {
            return HasFlag(e, PropertyChangedFlags.AffectsResults);
        }

        public static bool AffectsRender(this PropertyChangedEventArgs e)
        {
            return HasFlag(e, PropertyChangedFlags.AffectsRender);
        }

        public static bool ShouldValidate(this PropertyChangedEventArgs e)
        {
            return !HasFlag(e, PropertyChangedFlags.NoValidation);
        }

        /// <summary>
        /// The changed property's new value: carried by a PropertyChangedEventArgsEx, else read from the sender.
        /// </summary>
        public static object GetNewValue(this PropertyChangedEventArgs e, object sender)
        {
            var ex = e as PropertyChangedEventArgsEx;
            if (ex != null)
                return ex.NewValue;
            var property = sender?.GetType().GetProperty(e.PropertyName ?? string.Empty);
            return property?.GetValue(sender, null);
        }

        private static bool HasFlag(PropertyChangedEventArgs e, PropertyChangedFlags flag)
        {
            var ex = e as PropertyChangedEventArgsEx;
            return ex != null && (ex.Flags & flag) != 0;
        }
    }
}
