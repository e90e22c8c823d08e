/*
 * Logging levels from None (0) to Debug (4), in declaration order.
 */
namespace GALDALOR.NMCP.Common.Win
{
    public enum LicensingLogLevel
    {
        None,
        Error,
        Warning,
        Info,
        Debug
    }
}
