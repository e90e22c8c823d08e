namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// The nullable-analysis attribute of newer frameworks, which .NET Framework 4.8 lacks: the
    /// out parameter is not null when the method returns the given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        public NotNullWhenAttribute(bool returnValue)
        {
            ReturnValue = returnValue;
        }

        public bool ReturnValue { get; }
    }
}
