/*
 * Declares, internal to this assembly, the types the C# compiler looks up by namespace and name
 * when it emits init-only setters, records and required members. They carry no behaviour, and
 * net48 does not ship them.
 */
namespace System.Runtime.CompilerServices
{
    // lets init-only setters and records compile for net48
    internal static class IsExternalInit
    {
    }
}

namespace System.Runtime.CompilerServices
{
    // lets required members compile for net48
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
    internal sealed class RequiredMemberAttribute : Attribute
    {
    }

    /// <summary>
    /// The compiler places this on members that depend on a feature, with the feature's name;
    /// several may stack on one member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string featureName)
        {
            FeatureName = featureName;
        }

        public string FeatureName { get; }
    }
}
