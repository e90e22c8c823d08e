/*
 * Holds a license key with its demo flag and expiration date, and derives availability and a
 * warning text from the current UTC time. WarningMessage switches to a days-left message once
 * fewer than 20 whole days remain and a format string was given.
 */
using System;
using System.Globalization;

namespace GALDALOR.Sesam.Commons.ApplicationCore {

    public class LicenseInfo {
        private const int ExpirationWarningTime = 20;

        private readonly string warningMessage;
        private readonly string nearExpiredDateWarningFormatString;

        public LicenseInfo(string licenseKey, bool isDemoVersion, DateTime expirationDate, string warningMessage, string nearExpiredDateWarningFormatString) {
            LicenseKey = licenseKey;
            IsDemoVersion = isDemoVersion;
            ExpirationDate = expirationDate;
            this.warningMessage = warningMessage;
            this.nearExpiredDateWarningFormatString = nearExpiredDateWarningFormatString;
        }

        public DateTime ExpirationDate { get; private set; }

        /// <summary>
        /// The comparison uses UTC, so ExpirationDate is expected in UTC, and the license counts as
        /// available up to and including the expiration instant.
        /// </summary>
        public bool IsAvailable { get { return ExpirationDate >= DateTime.Now.ToUniversalTime(); } }
        public bool IsDemoVersion { get; private set; }
        public string LicenseKey { get; private set; }

        public string WarningMessage {
            get {
                TimeSpan timeToExpire = ExpirationDate - DateTime.Now.ToUniversalTime();
                // Negative spans are clamped to zero and the cast truncates. For example, 19.9
                // days left gives 19, and an expired license gives 0, which is below 20, so the
                // near-expiry message is used.
                var daysToExpire = (int)Math.Max(timeToExpire.TotalDays, 0);
                if (daysToExpire < ExpirationWarningTime && nearExpiredDateWarningFormatString != null) {
                    return string.Format(CultureInfo.InvariantCulture, nearExpiredDateWarningFormatString, daysToExpire);
                }
                return warningMessage;
            }
        }
    }
}
