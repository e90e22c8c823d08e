namespace GALDALOR.HydroD.Hydrostatics
{
    /// <summary>
    /// Program exit code for the Hydrostatics program
    /// </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Successful run
        /// </summary>
        Ok,

        /// <summary>
        /// Load case to be checked generated successfully
        /// </summary>
        LoadCaseGenerated,

        /// <summary>
        /// The selected loadcase with compatible tag is not specified in the user data
        /// </summary>
        LoadCaseNotSpecified = -1,

        /// <summary>
        /// Attempt to find equilibrium has failed.
        /// </summary>
        EquilibriumNotFound = -10,

        /// <summary>
        /// Program exits with an exception
        /// </summary>
        Exception = -999
    }
} // namespace
