/*
 * Registers the C3DC visualization with the workbench when the extension is composed: an action on
 * ViewSetting concepts that opens an Ixrivex document view, the view type itself under a localized
 * description, and a PNG export service, all keyed by the same view id.
 */
using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using IExtension = GALDALOR.Sesam.Commons.ApplicationCore.IExtension;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.C3DC
{
    [Export(typeof(IExtension))]
    public class ExtensionBootstrapper : ILocalizable, IExtension
    {
        /// <summary>
        /// Shared key for RegisterView and RegisterPictureExportService, so the view and its export
        /// service are found under the same id.
        /// </summary>
        public const string ViewId = "C3DC";

        /// <summary>
        /// Kept for Open, which publishes on it long after construction.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        public enum LocalizationKeys
        {
            OpenIxrivex,
            Description
        }

        [ImportingConstructor]
        public ExtensionBootstrapper(
            [Import] ILocalizationService localizationService,
            [Import] IEventAggregator eventAggregator,
            [Import] IVisualizationService visualizationService)
        {
            this.eventAggregator = eventAggregator;
            LocalizationService = localizationService;
            
            // The predicate passed here accepts every ViewSetting, so the open action is not
            // filtered by content.
            ConceptAction.Register<ViewSetting>(typeof(ExtensionBootstrapper), LocalizationKeys.OpenIxrivex, Open, x => true, true, null, true);

            visualizationService.RegisterView(ViewId, this.GetLocalizedString(LocalizationKeys.Description), typeof(IxrivexVisualizationViewModel));
            visualizationService.RegisterPictureExportService(ViewId, new PictureExportService());
        }

        public ILocalizationService LocalizationService { get; }

        private void Open(ViewSetting viewSetting)
        {
            // Asks the workbench to open a document view bound to this view setting, using the
            // Ixrivex view model.
            eventAggregator.Publish(new OpenDocumentViewMessage(viewSetting, null, typeof(IxrivexVisualizationViewModel)));
        }
    }
}
