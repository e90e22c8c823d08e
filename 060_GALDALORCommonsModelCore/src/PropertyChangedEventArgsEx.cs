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

        private static bool HasFlag(PropertyChangedEventArgs e, PropertyChangedFlags flag)
        {
            var ex = e as PropertyChangedEventArgsEx;
            return ex != null && (ex.Flags & flag) != 0;
        }
    }
}
