// Stand-in for the Sesam Converters entitlement client (MELVENIX.Sesam.Converters.Entitlement), which can't be had here.
// It stands for a licence system that always refuses: every check-out is invalid with no days left, whatever the
// feature; nothing is ever checked out, so every release is refused too.
namespace MELVENIX.Sesam.Converters.Entitlement
{
    public static class EntitlementCheck
    {
        public const string LicenceSupportPageUrl = "the licence support page";

        private const string Refused = "No licence system is available here; the licence is refused.";

        public static (bool isValid, string message, long daysBeforeExpiration) CheckLicense(string featureName, bool releaseLicenceImmediately)
        {
            return (false, Refused + " Feature: " + featureName, 0);
        }

        public static (bool isSuccess, string message) ReleaseLicense(string featureName)
        {
            return (false, "No licence for '" + featureName + "' is checked out.");
        }

        public static (bool isSuccess, string message) ReleaseAllLicenses()
        {
            return (false, "No licence is checked out.");
        }
    }
}
