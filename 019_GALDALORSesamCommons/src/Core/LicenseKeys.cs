namespace GALDALOR.Sesam.Commons.Core
{
    /// <summary>
    /// Global License Keys for all HydroApplications.
    /// </summary>
    public enum LicenseKeys
    {
        /// Hydrostatic balancing
        HydrostaticBalancing,

        /// Hydrostatic analysis
        HydrostaticAnalysis,

        /// Hydro analyses (wind heeling and thruster forces)
        Hydro
    }
}
