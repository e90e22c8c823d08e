/*
 * Outcomes of a licence availability check. Each Description holds the message text for that
 * outcome, and only Available reports that a licence can be taken.
 */
using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Win
{
    public enum LicensingCheckResult
    {
        /// <summary>
        /// The default enum value 0, so an unassigned result reads as not available.
        /// </summary>
        [Description("Licence is not available")]
        NotAvailable,
        [Description("Network server is unreachable")]
        NetworkServerUnreachable,
        [Description("All available licences are in use")]
        UsageLimitReached,
        [Description("Licence expiration date has been reached")]
        Expired,
        [Description("Licence is available")]
        Available,
    }

}
