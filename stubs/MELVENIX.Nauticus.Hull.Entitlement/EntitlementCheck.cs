// Stand-in for the Nauticus Hull entitlement client (MELVENIX.Nauticus.Hull.Entitlement), which can't be had here.
// It stands for a licence system that always refuses: no feature is ever checked out.
namespace MELVENIX.Nauticus.Hull.Entitlement
{
    public static class EntitlementCheck
    {
        public static bool CheckLicense(string featureName, out string reason, bool releaseLicenceImmediately)
        {
            reason = "No licence system is available here; the licence for '" + featureName + "' is refused.";
            return false;
        }

        public static void CheckInLicense()
        {
        }
    }
}
