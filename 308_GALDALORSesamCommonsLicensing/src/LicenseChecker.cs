using System;
using GALDALOR.Sesam.Commons.ApplicationCore.Brix;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.Licensing
{
    /// <summary>
    /// The checker set on License: a feature is licensed when the application's licence service can check
    /// out a licence named by the key (the key's enum member name) from the licence server.
    /// </summary>
    public class LicenseChecker : ILicenseChecker
    {
        private readonly LicenseService licenseService = new LicenseService(null);

        public bool Check(Enum licenseKey)
        {
            return this.licenseService.HasLicense(licenseKey.ToString());
        }
    }
}
