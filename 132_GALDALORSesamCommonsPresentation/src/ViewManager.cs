/*
 * Keeps the open documents and tool panes as observable view-model lists and works with an Actipro
 * DockSite to activate their windows. Adding or removing a document fires the collection's change
 * handler, which publishes opened and closed messages through the event aggregator, while the
 * ActiveContent and ActiveDocument setters publish activation messages. Windows are found by
 * asking DockSite for the container of a view model, so DockSite must be assigned before any
 * activation call. RestoreLayout and SaveLayout share the isLoadingLayout flag so that a save
 * requested during a load is skipped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public abstract class ViewManager : ObservableObject, IViewManager
    {
        private readonly ObservableCollection<IDocumentViewModel> documents;
        private readonly IEventAggregator eventAggregator;
        private readonly ObservableCollection<IToolViewModel> tools;
        private readonly IViewModelFactory viewModelFactory;
        public abstract void Configure(Type sourceType, System.Type type);
        private IContentViewModel activeContent;
        private IDocumentViewModel activeDocument;
        private bool isFullScreen;
        /// <summary>
        /// True only while RestoreLayout runs; the finally block clears it even when
        /// deserialization throws.
        /// </summary>
        private bool isLoadingLayout;

        public ViewManager(IViewModelFactory viewModelFactory, IEventAggregator eventAggregator)
        {

            this.viewModelFactory = viewModelFactory;
            this.eventAggregator = eventAggregator;

            documents = new ObservableCollection<IDocumentViewModel>();
            tools = new ObservableCollection<IToolViewModel>();

            // Subscribed once here, so every Add and Remove on Documents, whichever method makes
            // it, publishes a message.
            documents.CollectionChanged += DocumentsCollectionChanged;
        }

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set { SetValue(ref isFullScreen, value, () => IsFullScreen); }
        }

        public DockSite DockSite { get; set; }

        public IList<IDocumentViewModel> Documents
        {
            get { return documents; }
        }

        public IList<IToolViewModel> Tools
        {
            get { return tools; }
        }

        public IContentViewModel ActiveContent
        {
            get { return activeContent; }
            set
            {
                // The previous value is captured before SetValue overwrites the field, so the
                // message can name both views; it is published only when SetValue returns true.
                IContentViewModel oldContent = activeContent;
                if (SetValue(ref activeContent, value, () => ActiveContent))
                    OnActiveContentChanged(value, oldContent);
            }
        }

        public IDocumentViewModel ActiveDocument
        {
            get { return activeDocument; }
            set
            {
                // On a change, a non-null document is also activated through its window; the
                // change message is published even when the new value is null.
                if (SetValue(ref activeDocument, value, () => ActiveDocument))
                {
                    if (value != null)
                        ActivateDocument(value);
                    OnActiveDocumentChanged(value);
                }
            }
        }

        protected IViewModelFactory ViewModelFactory
        {
            get { return viewModelFactory; }
        }

        public void CloseDocument(IDocumentViewModel document)
        {
            // CanClose lets the document veto closing; on removal the change handler publishes
            // DocumentClosedMessage.
            if (document.CanClose())
                Documents.Remove(document);
        }

        public IEnumerable<IDocumentViewModel> GetDocuments()
        {
            return documents;
        }

        public void OpenDocument(IDocumentViewModel document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // Adding publishes DocumentOpenedMessage before activation, and activation looks up
            // the document's window in DockSite right after the add.
            Documents.Add(document);
            ActivateDocument(document);
        }

        public void RestoreLayout(Stream s)
        {
            isLoadingLayout = true;
            try
            {
                // Document and tool windows are recreated from their items while the layout is
                // read from the stream.
                var serializer = new DockSiteLayoutSerializer
                                     {
                                         DocumentWindowDeserializationBehavior =
                                             DockingWindowDeserializationBehavior.RecreateContentFromDocumentItem,
                                         ToolWindowDeserializationBehavior =
                                             DockingWindowDeserializationBehavior.RecreateContentFromToolItem
                                     };
                serializer.LoadFromStream(s, DockSite);
            }
            finally
            {
                isLoadingLayout = false;
            }
        }

        public void SaveLayout(Stream s)
        {
            if (isLoadingLayout)
            {
                //To avoid the partially initialized layout getting persisted during load.
                return;
            }
            var serializer = new DockSiteLayoutSerializer
                                 {
                                     SerializationBehavior =
                                         DockSiteSerializationBehavior.StoreAllWindows
                                 };
            serializer.SaveToStream(s, DockSite);
        }

        public T ShowTool<T>() where T : IToolViewModel
        {
            return (T)ShowTool(typeof(T));
        }

        public IToolViewModel ShowTool(Type toolType)
        {
            // The first tool that is an instance of toolType is reused, so a subclass instance
            // satisfies a request for its base type; only when none matches is a new one created
            // and added. The tool is then made visible, its window activated, and ActiveContent
            // set, which publishes ActiveViewChangedMessage if it changed.
            IToolViewModel toolVm = Tools.FirstOrDefault(toolType.IsInstanceOfType);
            if (toolVm == null)
            {
                toolVm = viewModelFactory.CreateViewModel(toolType) as IToolViewModel;
                Tools.Add(toolVm);
            }
            if (toolVm != null)
            {
                toolVm.IsVisible = true;
                ToolWindow toolWindow = DockSite.ContainerFromToolItem(toolVm);
                toolWindow.Activate();
            }
            ActiveContent = toolVm;
            return toolVm;
        }

        public IEnumerable<IToolViewModel> GetTools()
        {
            return tools;
        }

        public void ActivateDocument(IDocumentViewModel document)
        {
            if (document == null) throw new ArgumentNullException("document");
            DocumentWindow documentWindow = DockSite.ContainerFromDocumentItem(document);
            documentWindow.Activate();
        }

        /// <summary>
        /// Unlike ActivateDocument, this checks the looked-up window for null and skips activation
        /// when DockSite has none.
        /// </summary>
        public void ActivateToolView(IContentViewModel toolViewModel)
        {
            if (toolViewModel == null) throw new ArgumentNullException("toolViewModel");
            ToolWindow toolWindow = DockSite.ContainerFromToolItem(toolViewModel);
            if (toolWindow != null)
                toolWindow.Activate();
        }

        public void RegisterToolViewModel<T>()
        {
            // The new view model is matched against the concrete ToolViewModel and
            // DocumentViewModel classes, not the interfaces; a match adds it to Tools or Documents
            // (the latter publishing DocumentOpenedMessage), and any other result is dropped.
            object viewModel = viewModelFactory.CreateViewModel(typeof (T));
            var toolViewModel = viewModel as ToolViewModel;
            if (toolViewModel != null)
                Tools.Add((IToolViewModel)toolViewModel);
            var documentViewModel = viewModel as DocumentViewModel;
            if (documentViewModel != null)
                Documents.Add((IDocumentViewModel)documentViewModel);
        }

        /// <summary>
        /// Remove publishes one closed message per old item and Add one opened message per new
        /// item; Replace and Move publish nothing. A Reset raised by ObservableCollection.Clear
        /// carries no OldItems, so it publishes no closed messages.
        /// </summary>
        private void DocumentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Reset) && e.OldItems != null)
            {
                foreach (IDocumentViewModel doc in e.OldItems.OfType<IDocumentViewModel>())
                    OnDocumentClosed(doc);
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (IDocumentViewModel doc in e.NewItems.OfType<IDocumentViewModel>())
                    OnDocumentOpened(doc);
            }
        }

        /// <summary>
        /// The message carries both sides of the switch; either side may be null.
        /// </summary>
        private void OnActiveContentChanged(IContentViewModel activatedView, IContentViewModel deactivatedView)
        {
            eventAggregator.Publish(new ActiveViewChangedMessage {ActivatedView = activatedView, DeactivatedView = deactivatedView});
        }

        private void OnActiveDocumentChanged(IDocumentViewModel doc)
        {
            eventAggregator.Publish(new ActiveDocumentChangedMessage(doc));
        }

        private void OnDocumentClosed(IDocumentViewModel doc)
        {
            eventAggregator.Publish(new DocumentClosedMessage(doc));
        }

        private void OnDocumentOpened(IDocumentViewModel doc)
        {
            eventAggregator.Publish(new DocumentOpenedMessage(doc));
        }
    }
}
