/*
 * Holds constant names for two validation scopes: length equality and thread size.
 */
namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public static class ValidationScopeNames
    {
        public const string LengthEqual = "LengthEqual";
        public const string ThreadSize = "ThreadSize";
    }
}
