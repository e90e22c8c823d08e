/*
 * Wraps an ILicensingService to check licenses out and in by key, and turns its numeric errors
 * into localized LicenseException messages. GetLicense and HasLicense both go through
 * GetLicenseInfoCore, which checks a license out, reads its days left and demo flag, and builds a
 * LicenseInfo. GetLicense keeps the license checked out and records it in occupiedLicenses, so
 * repeated calls for the same key return that same object. HasLicense checks the license back in
 * at once and records nothing. ReleaseLicense, ReleaseAll and Dispose return checked-out licenses
 * to the licensing service and drop them from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GALDALOR.BRIX.Licensing;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ApplicationCore.Brix
{
    /// <summary>
    /// Provides license services based on the BRIX .NET framework.
    /// </summary>
    public class LicenseService : ILicenseService, ILocalizable, IDisposable
    {
        /// <summary>
        /// Names used as localization keys: GenerateErrorMessage picks one of the error keys, and
        /// GetLicenseInfoCore uses the two warning keys.
        /// </summary>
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
        }

        private readonly ILicensingService licensingService;
        /// <summary>
        /// Version sent with every check-out and shown in messages, derived from the build time by
        /// GetVersionNumber.
        /// </summary>
        private readonly double versionNumber;
        /// <summary>
        /// Licenses currently held through GetLicense, keyed by the id that CheckOut returned. Each
        /// value is the very LicenseInfo handed to the caller, which ReleaseLicense later finds by
        /// reference.
        /// </summary>
        private readonly Dictionary<long, LicenseInfo> occupiedLicenses = new Dictionary<long, LicenseInfo>();

        /// <summary>
        /// Constructs a new instance of <see cref="LicenseService"/>.
        /// </summary>
        /// <param name="localizationService">Provides localization services</param>
        public LicenseService(ILocalizationService localizationService)
        {
            LocalizationService = localizationService;

            // GetEntryAssembly can return null, for example when called from unmanaged code, so
            // the executing assembly is used instead.
            versionNumber = GetVersionNumber(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly());
            licensingService = new LicensingService();
        }

        /// <summary>
        /// Constructs a new instance of <see cref="LicenseService"/> with user-defined licensing service. For test-purposes only.
        /// </summary>
        /// <param name="localizationService">Provides localization services</param>
        /// <param name="licensingService">Provides the licensing service</param>
        public LicenseService(ILocalizationService localizationService, ILicensingService licensingService)
        {
            LocalizationService = localizationService;
            this.licensingService = licensingService;
        }

        /// <summary>
        /// Localization services
        /// </summary>
        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Releases all checked-out licenses.
        /// </summary>
        public void Dispose()
        {
            ReleaseAll();
        }

        /// <summary>
        /// Gets a license for the given <paramref name="licenseKey"/>.
        /// </summary>
        /// <param name="licenseKey">A license key</param>
        /// <returns>A license info object</returns>
        /// <exception cref="LicenseException"/>
        public LicenseInfo GetLicense(string licenseKey)
        {
            return GetLicenseInfoCore(licenseKey, false);
        }

        /// <summary>
        /// Returns a value indicating whether the license manager has the license corresponding to the given <paramref name="licenseKey"/>
        /// </summary>
        /// <param name="licenseKey">A license key</param>
        /// <returns>true if the license for the license key is available; false otherwise</returns>
        public bool HasLicense(string licenseKey)
        {
            // A failed check-out means no license, so the LicenseException becomes false instead
            // of propagating.
            try
            {
                // With autoCheckIn true the cache is bypassed and the license is checked back in
                // at once, so this always asks the licensing service and never holds a license.
                var info = GetLicenseInfoCore(licenseKey, true);
                return info.IsAvailable;
            }
            catch (LicenseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Releases all checked-out licenses.
        /// </summary>
        public void ReleaseAll()
        {
            // Frees everything in the licensing service first, then forgets the local records so
            // later GetLicense calls check out again.
            licensingService.FreeAll();
            occupiedLicenses.Clear();
        }

        /// <summary>
        /// Releases the license info.
        /// </summary>
        /// <param name="licenseInfo">The license info to release</param>
        public void ReleaseLicense(LicenseInfo licenseInfo)
        {
            // Matching is by reference, so only the exact object from GetLicense is found and an
            // equal copy is not. When nothing matches, FirstOrDefault yields a default pair whose
            // Value is null.
            var checkedOutLicense = occupiedLicenses.FirstOrDefault(l => ReferenceEquals(l.Value, licenseInfo));

            if (checkedOutLicense.Value == null)
            {
                throw new InvalidOperationException("Invalid license key. The license for " + licenseInfo.LicenseKey + " is not checked out.");
            }

            licensingService.CheckIn(checkedOutLicense.Key);
            occupiedLicenses.Remove(checkedOutLicense.Key);
        }

        private string GenerateErrorMessage(LicensingException ex, string licenseKey)
        {
            LocalizationKeys keys;

            // Maps the licensing error code to a message key. -92 and -25 share the
            // invalid-license message, and any code not listed falls to the unknown-error message.
            switch (ex.FlexLMCode)
            {
                case -92:
                case -25:
                    keys = LocalizationKeys.InvalidLicenseErrorMessageFormatString;
                    break;
                case -1:
                    keys = LocalizationKeys.CannotFindLicenseFileErrorMessageFormatString;
                    break;
                case -18:
                    keys = LocalizationKeys.CanNotFindLicenseErrorMessageFormatString;
                    break;
                case -10:
                    keys = LocalizationKeys.ExpiredLicenseErrorMessageFormatString;
                    break;
                case -4:
                    keys = LocalizationKeys.NoMoreAvailableLicenseErrorMessageFormatString;
                    break;
                default:
                    keys = LocalizationKeys.UnknownLicenseErrorMessageFormatString;
                    break;
            }

            // The format receives the license key, the version number and the original exception
            // text as its arguments.
            return this.FormatLocalizedString(keys, licenseKey, versionNumber, ex.Message);
        }

        private LicenseInfo GetLicenseInfoCore(string licenseKey, bool autoCheckIn)
        {
            // Only a keeping check-out reuses a recorded license, which avoids checking the same
            // key out twice.
            if (!autoCheckIn)
            {
                var checkedOutLicense = occupiedLicenses.FirstOrDefault(l => l.Value.LicenseKey == licenseKey);
                if (checkedOutLicense.Value != null)
                {
                    return checkedOutLicense.Value;
                }
            }

            // Starts at the current UTC time and is moved forward by the days left, so 30 days
            // left gives an expiry 30 days from now.
            var expiredDate = DateTime.Now.ToUniversalTime();

            string warningMessage = null;
            long licenseId;
            bool isDemoVersion;

            try
            {
                licenseId = licensingService.CheckOut(licenseKey, (float)versionNumber);
                var daysLeft = licensingService.DaysLeft(licenseId);
                expiredDate = expiredDate.AddDays(daysLeft);
                isDemoVersion = licensingService.IsDemoVersion(licenseId);

                // Because this check-in sits inside the try, a failing CheckIn is also reported as
                // a LicenseException.
                if (autoCheckIn)
                {
                    licensingService.CheckIn(licenseId);
                }

                if (isDemoVersion)
                {
                    warningMessage = this.FormatLocalizedString(LocalizationKeys.DemoVersionWarningFormatString, licenseKey, versionNumber, daysLeft);
                }
            }
            catch (LicensingException ex)
            {
                throw new LicenseException(GenerateErrorMessage(ex, licenseKey));
            }

            // Passes the literal text {0} as the last argument, so if the localized format inserts
            // it, the result still holds a placeholder for a later formatting step.
            var nearExpiredDateWarningFormatString = this.FormatLocalizedString(LocalizationKeys.NearExpiredDateWarningFormatString, licenseKey, versionNumber, "{0}");
            var result = new LicenseInfo(licenseKey, isDemoVersion, expiredDate, warningMessage, nearExpiredDateWarningFormatString);

            // Only kept licenses are recorded, because a probe from HasLicense has already been
            // checked in.
            if (!autoCheckIn)
            {
                occupiedLicenses.Add(licenseId, result);
            }
            return result;
        }

        /// <summary>
        /// Formats the UTC build time as yyyy.MMdd and parses it with the invariant culture, so the
        /// dot is always the decimal separator. Month 3, day 7 gives the fraction .0307, so a later
        /// build in the same year yields a larger number.
        /// </summary>
        private double GetVersionNumber(Assembly assembly)
        {
            var buildTime = assembly.GetBuildDateTime().ToUniversalTime();
            return double.Parse(buildTime.ToString("yyyy.MMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }

}
