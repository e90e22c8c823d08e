/*
 * Declares an exception that carries two numeric codes plus a short and a detailed error text, and
 * an interface for a licensing service. The interface has settable application and search
 * settings, read-only version and host information, and members that check licenses out and in,
 * query them and free them. CheckOut returns a long, and CheckIn and the per-license queries each
 * take a long named handle.
 */
using System;

namespace OBBEBEX.One.Licensing
{
    public class LicensingException : ApplicationException
    {
        private readonly long _result;
        private readonly long _flexLMCode;

        /// <summary>
        /// The detailed text is passed to the base constructor too, so Message and
        /// DetailedErrorInfo hold the same string.
        /// </summary>
        public LicensingException(long result, long flexLMCode, string basicErrorInfo, string detailedErrorInfo) : base(detailedErrorInfo)
        {
            BasicErrorInfo = basicErrorInfo;
            DetailedErrorInfo = detailedErrorInfo;
            _result = result;
            _flexLMCode = flexLMCode;
        }

        /// <summary>
        /// Private setters mean both texts are fixed once the constructor has run.
        /// </summary>
        public string BasicErrorInfo { get; private set; }
        public string DetailedErrorInfo { get; private set; }
        /// <summary>
        /// Both codes come from readonly fields, so they cannot change after construction.
        /// </summary>
        public long Result { get { return _result; } }
        public long FlexLMCode { get { return _flexLMCode; } }
    }

    public interface ILicensingService
    {
        string Context { get; set; }
        string ApplicationName { get; set; }
        string ApplicationVersion { get; set; }
        float LicenseVersion { get; set; }
        bool PromptForFile { get; set; }
        bool WaitForLicense { get; set; }
        bool UseNoticeSignature { get; set; }
        string LicenseComponentVersion { get; }
        string FlexLMVersion { get; }
        string FlexLMHostId { get; }

        long CheckLicense(string name, float version);
        long CheckOut(string name);
        long CheckOut(string name, float version);
        long CheckOut(string name, float version, long borrowPeriod);
        long CheckOut(string name, float version, long borrowPeriod, bool useMinutes);
        void CheckIn(long handle);
        long DaysLeft(long handle);
        DateTime GetExpirationDate(long handle);
        void ReturnBorrowedLicence(string feature);
        bool IsDemoVersion(long handle);
        string GetLicenseIssuer(long handle);
        string VendorString(long handle);
        string NoticeString(long handle);
        void FreeAll();
        void SetLicenceText(string licenceText);
        void SetLicenseSearchPath(string licenseSearchPath);
        void ClearLicenceText();
    }
}
