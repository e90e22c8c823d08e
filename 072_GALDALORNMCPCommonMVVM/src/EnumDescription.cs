namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// An enum value with the name shown for it.
    /// </summary>
    public class EnumDescription
    {
        public EnumDescription(string displayName, object value)
        {
            DisplayName = displayName;
            Value = value;
        }

        public string DisplayName { get; private set; }

        public object Value { get; private set; }
    }
}
