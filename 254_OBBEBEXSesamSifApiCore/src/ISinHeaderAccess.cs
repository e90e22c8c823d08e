/*
 * Exposes two settable header values, and gets and sets a long ipfile for each int iref.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISinHeaderAccess {
        long MRC { get; set; }
        long HighestAddressInFileContainingValidData { get; set; }
        void SetIpFile(int iref, long ipfile);
        long GetIpFile(int iref);
    }
}
