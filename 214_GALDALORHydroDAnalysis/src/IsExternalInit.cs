namespace System.Runtime.CompilerServices
{
    // lets init-only setters and records compile for net48
    internal static class IsExternalInit
    {
    }
}
