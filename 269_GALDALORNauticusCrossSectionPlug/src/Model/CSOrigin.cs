/*
 * Enumerates four origin kinds with fixed numbers from zero to three.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public enum CSOrigin
    {
        /// <summary>
        /// Zero is the default value, so an unset field reads Undefined.
        /// </summary>
        Undefined = 0,
        HullForm = 1,
        GlobalModel = 2,
        GlobalModelUseOldConnectionFormat = 3
    }
}
