namespace GALDALOR.Sesam.Commons.Core
{
    /// <summary>
    /// Application keys for the Hydro suite. This type can be used when checking for Hydro
    /// licences.
    /// </summary>
    public static class HydroLicenseKeys
    {
        /// <summary>
        /// HydroD
        /// </summary>
        public const string HydroD = "HydroD";

        /// <summary>
        /// Postresp
        /// </summary>
        public const string Postresp = "POSTRESP";

        /// <summary>
        /// Sestra
        /// </summary>
        public const string Sestra = "SESTRA";

        /// <summary>
        /// Stability (In general this means a HydroD license).
        /// </summary>
        public const string Stability = "HydroD__STAB";

        /// <summary>
        /// Wadam
        /// </summary>
        public const string Wadam = "WADAM";

        /// <summary>
        /// WadamLite
        /// </summary>
        public const string WadamLite = "Wadam_lite";

        /// <summary>
        /// Wasim
        /// </summary>
        public const string Wasim = "WASIM";

        /// <summary>
        /// Waveship
        /// </summary>
        public const string Waveship = "WAVESHIP";

        /// <summary>
        /// Xtract
        /// </summary>
        public const string Xtract = "XTRACT";
    }
}
