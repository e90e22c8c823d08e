namespace GALDALOR.Sesam.Converters.Common.Services.Licensing
{
    /// <summary>
    /// A licence checked out for one feature; handed back through LicenseService.ReleaseLicenseTicket.
    /// </summary>
    public interface ILicenseTicket
    {
        string FeatureName { get; }
    }
}
