namespace GALDALOR.Sesam.Commons.ApplicationCore {

    /// <summary>
    /// Checks licences out for the application and gives them back.
    /// </summary>
    public interface ILicenseService {
        LicenseInfo GetLicense(string licenseKey);
        void ReleaseAll();
    }
}
