using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
    /// <summary>
    /// Class used to register content with Sesam Workbench
    /// </summary>
    [Export(typeof(IExtension))]
    // ReSharper disable once UnusedMember.Global
    public class ExtensionBootstrapper : IExtension, ILocalizable
    {
        /// <summary>
        /// This id is the key under which the picture export service is registered with the
        /// visualization service.
        /// </summary>
        public const string ViewId = "WPF";
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// MEF builds this extension through this constructor and supplies the imports.
        /// Constructing it registers a new PictureExportService for the "WPF" view id.
        /// </summary>
        [ImportingConstructor]
        public ExtensionBootstrapper([Import] ILocalizationService localizationService, 
                                     [Import] IEventAggregator eventAggregator,
                                     [Import] IVisualizationService visualizationService)
        {
            this.eventAggregator = eventAggregator;
            LocalizationService = localizationService;
            visualizationService.RegisterPictureExportService(ViewId, new PictureExportService());
        }

        /// <summary>
        /// The localization keys
        /// </summary>
        // ReSharper disable InconsistentNaming
        // ReSharper disable UnusedMember.Global
        public enum LocalizationKeys
        {
            /// <summary>
            /// Open documentation
            /// </summary>
            OpenWpf = 0,

            /// <summary>
            /// Description key
            /// </summary>
            Description
        }

        /// <summary>
        /// The localization service is exposed to satisfy ILocalizable.
        /// </summary>
        public ILocalizationService LocalizationService { get; }

        private void Open(ViewSetting viewSetting)
        {
            // Asks the workbench to open a document view for the view setting, with
            // WpfVisualizationViewModel as the view model type.
            eventAggregator.Publish(new OpenDocumentViewMessage(viewSetting, null, typeof(WpfVisualizationViewModel)));
        }
    }
}
