/*
 * Checks license keys out of a licensing service and tracks the ones it holds, turning each
 * checkout into a LicenseInfo with an expiry moment, a demo flag and localized warning texts.
 * GetLicense keeps a checkout open and records it under its check-in id until ReleaseLicense,
 * ReleaseAll or Dispose returns it. HasLicense checks a key out and back in at once, without
 * recording it. Licensing failures become exceptions whose message is built from localized format
 * strings chosen by the failure code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GALDALOR.Sesam.Commons.IO;
using OBBEBEX.One.Licensing;
using OBBEBEX.One.Licensing.ServiceFactory;

namespace GALDALOR.Sesam.Commons.ApplicationCore.Brix
{
    public class LicenseService : ILicenseService, ILocalizable, IDisposable
    {
        private enum LocalizationKeys
        {
            CannotFindLicenseFileErrorMessageFormatString,
            NoMoreAvailableLicenseErrorMessageFormatString,
            ExpiredLicenseErrorMessageFormatString,
            CanNotFindLicenseErrorMessageFormatString,
            InvalidLicenseErrorMessageFormatString,
            UnknownLicenseErrorMessageFormatString,
            DemoVersionWarningFormatString,
            NearExpiredDateWarningFormatString,
            StandardMessage
        }

        /// <summary>
        /// In this constructor the version fields keep their defaults, 0 and null, because no
        /// assembly is read.
        /// </summary>
        private readonly ILicensingService licensingService;
        private readonly double versionNumber;
        private readonly string buildAndVersion;
        /// <summary>
        /// Maps each check-in id from CheckOut to the LicenseInfo made for it, so that later
        /// check-ins can find the right id.
        /// </summary>
        private readonly Dictionary<long, LicenseInfo> occupiedLicenses = new Dictionary<long, LicenseInfo>();

        public LicenseService(ILocalizationService localizationService)
        {
            this.LocalizationService = localizationService;
            // The executing assembly is the fallback for when there is no entry assembly.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            versionNumber = this.GetVersionNumber(assembly);
            buildAndVersion = this.GetBuildAndVersionNumber(assembly);
            licensingService = LicenseServiceFactory.BuildLicensingService(null, Vendor.Hydro);
        }

        public LicenseService(ILocalizationService localizationService, ILicensingService licensingService)
        {
            this.LocalizationService = localizationService;
            this.licensingService = licensingService;
        }

        #region Implementation of ILocalizable

        public ILocalizationService LocalizationService { get; private set; }

        #endregion

        #region Implementation of ILicenseService

        public void Dispose()
        {
            ReleaseAll();
        }

        public LicenseInfo GetLicense(string licenseKey)
        {
            return GetLicenseInfoCore(licenseKey, false);
        }

        public bool HasLicense(string licenseKey)
        {
            try
            {
                // Passing true skips the lookup of held licenses and checks the key back in at
                // once, so nothing is recorded. Any exception, including the wrapped licensing
                // error, gives false.
                return GetLicenseInfoCore(licenseKey, true).IsAvailable;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IEnumerable<LicenseInfo> GetOccupiedLicenses()
        {
            // This is the dictionary's live value collection, so it changes as licenses are
            // released or added.
            return occupiedLicenses.Values;
        }

        public void ReleaseAll()
        {
            // The service frees its checkouts first, and only then is the local record emptied.
            licensingService.FreeAll();
            occupiedLicenses.Clear();
        }

        public void ReleaseLicense(LicenseInfo licenseInfo)
        {
            // The match uses == on the LicenseInfo. When nothing matches, FirstOrDefault returns a
            // default pair whose Value is null.
            var item = occupiedLicenses.FirstOrDefault(l => l.Value == licenseInfo);
            if (item.Value == null)
                throw new InvalidOperationException("Invalid license key. The license for " + licenseInfo.LicenseKey +
                                                    " is not checked out.");
            this.licensingService.CheckIn(item.Key);
            occupiedLicenses.Remove(item.Key);
        }

        #endregion

        private string GenerateErrorMessage(LicensingException ex, string licenseKey)
        {
            LocalizationKeys key;
            // Each listed failure code picks its own message key, and -25 and -92 share one. Any
            // other code uses the unknown-error text, with the license key replaced by a fixed
            // string.
            switch (ex.FlexLMCode)
            {
                case -1:
                    key = LocalizationKeys.CannotFindLicenseFileErrorMessageFormatString;
                    break;
                case -4:
                    key = LocalizationKeys.NoMoreAvailableLicenseErrorMessageFormatString;
                    break;
                case -10:
                    key = LocalizationKeys.ExpiredLicenseErrorMessageFormatString;
                    break;
                case -18:
                    key = LocalizationKeys.CanNotFindLicenseErrorMessageFormatString;
                    break;
                case -25:
                case -92:
                    key = LocalizationKeys.InvalidLicenseErrorMessageFormatString;
                    break;
                default:
                    key = LocalizationKeys.UnknownLicenseErrorMessageFormatString;
                    licenseKey = "HydroD";
                    break;
            }
            // The message is the standard text, a line break, and then the chosen format filled
            // with the key, the build string and the exception's own message.
            return string.Concat(this.GetLocalizedString(LocalizationKeys.StandardMessage), Environment.NewLine,
                                 this.FormatLocalizedString(key, licenseKey, this.buildAndVersion, ex.Message));
        }

        private LicenseInfo GetLicenseInfoCore(string licenseKey, bool autoCheckIn)
        {
            // When a key is already held, its stored info is returned without another checkout.
            if (!autoCheckIn)
            {
                var item = this.occupiedLicenses.FirstOrDefault(l => l.Value.LicenseKey == licenseKey);
                if (item.Value != null)
                    return item.Value;
            }

            var now = DateTime.Now.ToUniversalTime();
            string message = null;
            bool isDemoVersion;
            long checkInId;
            try
            {
                checkInId = licensingService.CheckOut(licenseKey, (float)this.versionNumber);
                var daysLeft = licensingService.DaysLeft(checkInId);
                // The expiry moment is the current UTC time plus the days left, so 30 days left
                // gives a moment 30 days from now.
                now = now.AddDays(daysLeft);
                isDemoVersion = licensingService.IsDemoVersion(checkInId);
                if (autoCheckIn)
                    licensingService.CheckIn(checkInId);
                if (isDemoVersion)
                    message = this.FormatLocalizedString(LocalizationKeys.DemoVersionWarningFormatString, licenseKey,
                                                         this.versionNumber, daysLeft);
            }
            catch (LicensingException ex)
            {
                // Only LicensingException is turned into a plain Exception with a localized
                // message; other exceptions pass through unchanged.
                throw new Exception(this.GenerateErrorMessage(ex, licenseKey));
            }
            var nearExpireMessageFormatString = this.FormatLocalizedString(
                LocalizationKeys.NearExpiredDateWarningFormatString, licenseKey, this.versionNumber, "{0}");
            var licenseInfo = new LicenseInfo(licenseKey, isDemoVersion, now, message, nearExpireMessageFormatString);
            if (!autoCheckIn)
                this.occupiedLicenses.Add(checkInId, licenseInfo);
            return licenseInfo;
        }

        private double GetVersionNumber(Assembly assembly)
        {
            var buildDateTime = assembly.GetBuildDateTime().ToUniversalTime();
            // Formatting as yyyy.MMdd and parsing it back turns the build date into a number: the
            // year before the point, then the month and day as four digits, so month 3, day 5
            // gives a fraction of .0305.
            return double.Parse(buildDateTime.ToString("yyyy.MMdd", CultureInfo.InvariantCulture),
                                CultureInfo.InvariantCulture);
        }

        private string GetBuildAndVersionNumber(Assembly assembly)
        {
            return string.Concat(assembly.GetVersionString(), " Build(", this.versionNumber, ") ");
        }
    }
}
