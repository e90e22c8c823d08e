namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Configuration of the concept workspace service.
    /// </summary>
    public class ConceptWorkspaceServiceConfiguration : WorkspaceServiceConfiguration
    {
        /// <summary>
        /// Gets or sets the <see cref="IPlotExportService"/>.
        /// </summary>
        public IPlotExportService PlotExportService { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IVisualizationService" />.
        /// </summary>
        public IVisualizationService VisualizationService { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IRenderingService" />.
        /// </summary>
        public IRenderingService RenderingService { get; set; }
    }
}
