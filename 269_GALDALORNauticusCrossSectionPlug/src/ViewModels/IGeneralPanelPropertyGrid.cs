using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// interface for general panel
    /// </summary>
    public interface IGeneralPanelPropertyGrid
    {
        /// <summary>
        /// Gets general panel reference
        /// </summary>
        GeneralPanel GeneralPanel
        {
            // Read-only: implementers expose an existing panel and callers cannot replace it
            // through this interface.
            get;
        }
    }
}
