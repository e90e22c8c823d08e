/*
 * Holds the fixed list of default project category names.
 */
namespace GALDALOR.NMCP.Explorer.Services
{
    class Enums
    {
        public static string[] DefaultProjectCategories = new string[] { "New Building", "Fleet in Service", "Type Approval", "Consultancy", "Other" };
    }
}
