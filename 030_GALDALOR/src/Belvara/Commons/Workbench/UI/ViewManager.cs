/*
 * Opens document and tool views in response to aggregator messages, choosing view model types from
 * mappings registered through Configure. A mapping applies to a concept whose type is assignable
 * to the mapping's key. Documents are reused when one with the same view model type and concept is
 * already open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Belvara.Commons.ApplicationCore;
using GALDALOR.Belvara.Commons.ConceptCore;
using GALDALOR.Belvara.Commons.PresentationCore;
using GALDALOR.Belvara.Commons.PresentationCore.Actipro;

namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public class ViewManager : PresentationCore.Actipro.ViewManager
    {
        /// <summary>
        /// Maps a concept type to a view model type; Configure overwrites any earlier mapping for
        /// the same concept type.
        /// </summary>
        private readonly Dictionary<Type, Type> viewTypes = new Dictionary<Type, Type>();

        public ViewManager(IViewModelFactory viewModelFactory, IEventAggregator eventAggregator)
            : base(viewModelFactory, eventAggregator)
        {
            eventAggregator.Subscribe<OpenDocumentViewMessage>(OpenDocumentView);
            eventAggregator.Subscribe<OpenToolViewMessage>(OpenToolView);
        }

        public override void Configure(Type sourceType, Type type)
        {
            viewTypes[sourceType] = type;
        }

        private void OpenDocumentView(OpenDocumentViewMessage message)
        {
            // An explicit ViewModelType in the message wins; otherwise the first mapping whose key
            // accepts the concept type and whose value is a document view model is used, so a
            // mapping for a base concept type also serves derived concepts.
            var viewModelType = message.ViewModelType ?? viewTypes.FirstOrDefault(kvp => kvp.Key.IsAssignableFrom(message.ConceptType) && typeof(IDocumentViewModel).IsAssignableFrom(kvp.Value)).Value;
            if (viewModelType == null) return;

            foreach (var doc in GetDocuments())
            {
                // A match needs both the exact view model type and the same concept by ==, so the
                // same concept in a different view type opens a new document.
                if (doc.GetType() == viewModelType && doc.Concept == message.Concept)
                {
                    ActivateDocument(doc);
                    return;
                }
            }

            var viewModel = (IDocumentViewModel)ViewModelFactory.CreateViewModel(viewModelType);
            viewModel.Concept = message.Concept;
            OpenDocument(viewModel);
        }

        private void OpenToolView(OpenToolViewMessage message)
        {
            // Tool views are chosen only by mapping and are shown by type; no concept is assigned
            // to them.
            var viewModelType = viewTypes.FirstOrDefault(kvp => kvp.Key.IsAssignableFrom(message.ConceptType) && typeof(IToolViewModel).IsAssignableFrom(kvp.Value)).Value;
            if (viewModelType == null) return;

            ShowTool(viewModelType);
        }
    }
}
