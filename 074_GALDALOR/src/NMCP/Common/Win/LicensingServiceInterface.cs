/*
 * Licensing service contract. LogIn returns a session that is later handed back to LogOut.
 * CheckForLicenseAvailability returns a result and the feature info together as a tuple. Each
 * method takes the product release date as a DateTime or as a string, and the string form defaults
 * to empty.
 */
using System;
using System.Net.NetworkInformation;

namespace GALDALOR.NMCP.Common.Win
{
    public interface LicensingServiceInterface
    {
        LicensingLoginSession LogIn(string featureName, string productReleaseDate = "");
        LicensingLoginSession LogIn(string featureName, DateTime productReleaseDate);
        void LogOut(LicensingLoginSession session);
        (LicensingCheckResult result, LicensingFeatureInfo info) CheckForLicenseAvailability(string featureName, DateTime productReleaseDate);
        (LicensingCheckResult result, LicensingFeatureInfo info) CheckForLicenseAvailability(string featureName, string productReleaseDate = "");
        LicensingMode LicensingMode { get; }
    }
}
