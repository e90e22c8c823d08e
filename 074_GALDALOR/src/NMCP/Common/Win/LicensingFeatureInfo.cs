/*
 * Holds the details of one licensing feature as plain settable properties: identity, vendor
 * information, licensing mode, three expiration dates and an error code with its message. String
 * properties start empty rather than null, dates start at DateTime.MinValue and the error code
 * starts at zero.
 */
using System;

namespace GALDALOR.NMCP.Common.Win
{
    public class LicensingFeatureInfo
    {
        public string Name { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string EntitlementId { get; set; } = string.Empty;
        public string PrivateVendorInformation { get; set; } = string.Empty;
        public string PublicVendorInformation { get; set; } = string.Empty;
        public string LicenseVendorInformation { get; set; } = string.Empty;
        /// <summary>
        /// Has no initializer, so a new instance holds the zero value of LicensingMode.
        /// </summary>
        public LicensingMode LicenseType { get; set; }  
        public DateTime LeaseExpirationDate { get; set; } = DateTime.MinValue;
        public DateTime FullExpirationDate { get; set; } = DateTime.MinValue;
        public DateTime SlaExpirationDate { get; set; } = DateTime.MinValue;
        public string ActivationId { get; set; } = string.Empty;
        public int NorvevoErrorCode { get; set; } = 0;
        public string ErrorStatusMessage { get; set; } = string.Empty;
    }
}
