// Stand-in for the licence manager's client library (OBBEBEX.One.Licensing.Interface), which can't be had here.
// It stands for a licence server that always refuses: every check-out throws LicensingException with
// FlexLM code -1 (no licence file or server found), whatever the name, version, licence text, search path,
// date or start. It never hands out a handle, so there is nothing to check in, free or ask about.
using System;

namespace OBBEBEX.One.Licensing.Interface
{
    public class LicensingService : ILicensingService
    {
        private const long NoLicenceServer = -1;

        public string Context { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }
        public float LicenseVersion { get; set; }
        public bool PromptForFile { get; set; }
        public bool WaitForLicense { get; set; }
        public bool UseNoticeSignature { get; set; }
        public string LicenseComponentVersion { get { return GetType().Assembly.GetName().Version.ToString(); } }
        public string FlexLMVersion { get { return string.Empty; } }
        public string FlexLMHostId { get { return Environment.MachineName; } }

        public long CheckLicense(string name, float version) { return CheckOut(name, version); }
        public long CheckOut(string name) { return CheckOut(name, LicenseVersion); }
        public long CheckOut(string name, float version) { return CheckOut(name, version, 0); }
        public long CheckOut(string name, float version, long borrowPeriod) { return CheckOut(name, version, borrowPeriod, false); }

        public long CheckOut(string name, float version, long borrowPeriod, bool useMinutes)
        {
            throw Refusal(string.Format("{0} {1} for {2}", name, version, ApplicationName));
        }

        // No handle was ever handed out: checking in, freeing and returning have nothing to release.
        public void CheckIn(long handle) { }
        public void FreeAll() { }
        public void ReturnBorrowedLicence(string feature) { }

        public long DaysLeft(long handle) { throw Refusal("handle " + handle); }
        public DateTime GetExpirationDate(long handle) { throw Refusal("handle " + handle); }
        public bool IsDemoVersion(long handle) { throw Refusal("handle " + handle); }
        public string GetLicenseIssuer(long handle) { throw Refusal("handle " + handle); }
        public string VendorString(long handle) { throw Refusal("handle " + handle); }
        public string NoticeString(long handle) { throw Refusal("handle " + handle); }

        // The refusal does not depend on where or how a licence is looked for.
        public void SetLicenceText(string licenceText) { }
        public void SetLicenseSearchPath(string licenseSearchPath) { }
        public void ClearLicenceText() { }

        private static LicensingException Refusal(string what)
        {
            return new LicensingException(NoLicenceServer, NoLicenceServer, "Cannot find license file or server",
                "No licence server is available here; the licence is refused: " + what);
        }
    }
}
