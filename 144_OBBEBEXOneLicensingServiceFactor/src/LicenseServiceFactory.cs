/*
 * Builds an ILicensingService for a vendor, picking a builder by vendor and process bitness, and
 * optionally sets the service's application name; Stoner in a 64-bit process throws.
 */
using System;
using OBBEBEX.One.Licensing.Interface;

namespace OBBEBEX.One.Licensing.ServiceFactory
{
    public enum Vendor { Ixrotra = 0, Stoner, Hydro }

    public static partial class LicenseServiceFactory
    {
        public static ILicensingService BuildLicensingService(string applicationName = null, Vendor vendor = Vendor.Ixrotra)
        {
            var licensingService = BuildLicensingServiceInternal(vendor);
            if (applicationName != null)
            {
                // Only a non-null name is applied; an empty string still overwrites the service's
                // value.
                licensingService.ApplicationName = applicationName;
            }

            return licensingService;
        }

        private static ILicensingService BuildLicensingServiceInternal(Vendor vendor)
        {
            // Stoner is tested before bitness so that a 64-bit process throws instead of reaching
            // the x64 builder.
            if (vendor == Vendor.Stoner)
            {
                if (Environment.Is64BitProcess)
                {
                    throw new ArgumentException("64 bit not supported for Stoner licensing");
                }

                return BuildLicensingServiceStonerx86();
            }

            // Ixrotra and Hydro land here; for example, Hydro in a 32-bit process gets the x86
            // builder.
            if (Environment.Is64BitProcess)
            {
                return BuildLicensingServicex64();
            }

            return BuildLicensingServicex86();
        }

        private static ILicensingService BuildLicensingServicex64() { return new LicensingService(); }
        private static ILicensingService BuildLicensingServicex86() { return new LicensingService(); }
        private static ILicensingService BuildLicensingServiceStonerx86() { return new LicensingService(); }
    }
}
