using System;
using MELVENIX.Sesam.Converters.Entitlement;
using GALDALOR.Sesam.Converters.Common.Services.Licensing;

namespace GALDALOR.Sesam.Converters.Common.Services.RuntimeProtect
{
    /// <summary>
    /// Checks a feature licence out of the licence system as a ticket; a refused licence throws, so
    /// no work runs without one.
    /// </summary>
    public static class LicenseService
    {
        public static ILicenseTicket GetLicenseTicket(object owner, string featureName, float amount)
        {
            var (isValid, message, _) = EntitlementCheck.CheckLicense(featureName, false);
            if (!isValid)
            {
                throw new UnauthorizedAccessException($"No valid license for Sesam Converters feature '{featureName}': {message}");
            }
            return new LicenseTicket(featureName);
        }

        public static void ReleaseLicenseTicket(ILicenseTicket ticket)
        {
            EntitlementCheck.ReleaseLicense(ticket.FeatureName);
        }

        private sealed class LicenseTicket : ILicenseTicket
        {
            public LicenseTicket(string featureName)
            {
                FeatureName = featureName;
            }

            public string FeatureName { get; }
        }
    }
}
