namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Interface to provide Regenerate Properties.
    /// </summary>
    public interface IParameterProperties
    {
        /// <summary>
        /// Gets the flag to determine whether Regenerate is enabled or not
        /// </summary>
        bool IsRegenerateEnabled
        {
            // This flag and CanRegenerate are separate getters, so callers may need to check both.
            get;
        }

        /// <summary>
        /// Gets the flag to determine whether can regenerate is enabled or not
        /// </summary>
        bool CanRegenerate
        {
            // Read-only as well; implementers compute it, and nothing here sets it.
            get;
        }

        /// <summary>
        /// Method to create new MD linked to the CSIS parametric plate
        /// </summary>
        void RegenerateFromParameters();
    }
}
