/*
 * Wraps a single untyped object, exposed as the property session.
 */
namespace GALDALOR.NMCP.Common.Win
{
    public class LicensingLoginSession
    {
        public object session { get; set; }
    }
}
