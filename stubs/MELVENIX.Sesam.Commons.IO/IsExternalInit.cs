// Stand-in support: lets the record above compile for net48.
namespace System.Runtime.CompilerServices
{
    internal static class IsExternalInit
    {
    }
}
