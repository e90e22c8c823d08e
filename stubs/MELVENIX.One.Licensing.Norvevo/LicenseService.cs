// Stand-in for the Norvevo licence client (MELVENIX.One.Licensing.Norvevo over the Sentinel
// com.sntl.licensing session type): no licence server is reached, every check answers
// NotAvailable and every login is refused.
using System;

namespace MELVENIX.One.Licensing.Norvevo
{
    public enum LicenseCheckResult { NotAvailable, NetworkServerUnreachable, UsageLimitReached, Expired, Available }

    public enum LicenseMode { Standalone, Cloud, Network, Lease, Unset }

    public class FeatureInfo
    {
        public string Name { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string EntitlementId { get; set; } = string.Empty;
        public string PrivateVendorInformation { get; set; } = string.Empty;
        public string PublicVendorInformation { get; set; } = string.Empty;
        public string LicenseVendorInformation { get; set; } = string.Empty;
        public string ActivationId { get; set; } = string.Empty;
        public LicenseMode LicenseType { get; set; } = LicenseMode.Unset;
        public DateTime LeaseExpirationDate { get; set; } = DateTime.MinValue;
        public DateTime FullExpirationDate { get; set; } = DateTime.MinValue;
        public DateTime SlaExpirationDate { get; set; } = DateTime.MinValue;
        public int NorvevoErrorCode { get; set; }
        public string ErrorStatusMessage { get; set; } = string.Empty;
    }

    public class LicensingException : Exception
    {
        public LicensingException(string message) : base(message) { }
    }

    public class LicenseService
    {
        public LicenseMode LicenseMode { get; private set; } = LicenseMode.Unset;

        public void ConfigureLicenseModeFromConfigurationFile(string productName, bool showDialog)
        {
            LicenseMode = LicenseMode.Unset;
        }

        public (LicenseCheckResult, FeatureInfo) CheckForLicenseAvailability(string featureName, DateTime productReleaseDate)
        {
            return CheckForLicenseAvailability(featureName, productReleaseDate.ToString("yyyy-MM-dd"));
        }

        public (LicenseCheckResult, FeatureInfo) CheckForLicenseAvailability(string featureName, string productReleaseDate)
        {
            return (LicenseCheckResult.NotAvailable, new FeatureInfo { Name = featureName, ErrorStatusMessage = "No licence server is available." });
        }

        public com.sntl.licensing.LoginSession LogIn(string featureName, string productReleaseDate)
        {
            throw new LicensingException($"Licence for [{featureName}] is not available.");
        }

        public com.sntl.licensing.LoginSession LogIn(string featureName, DateTime productReleaseDate)
        {
            return LogIn(featureName, productReleaseDate.ToString("yyyy-MM-dd"));
        }

        public void LogOut(com.sntl.licensing.LoginSession session)
        {
        }
    }
}

namespace com.sntl.licensing
{
    public class LoginSession
    {
    }
}
