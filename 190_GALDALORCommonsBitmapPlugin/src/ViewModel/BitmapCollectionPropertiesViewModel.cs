/*
 * Keeps a bindable list of the bitmaps belonging to the selected bitmap workspace item, and offers
 * a command that reports the current workspace as modified. The constructor resolves the workspace
 * service and event aggregator from ServiceContainer.Current. It subscribes to SelectionChanged
 * messages only if an aggregator is found. Each such message may replace the list contents.
 */
namespace GALDALOR.Commons.BitmapPlugin.ViewModel
{
    using global::OBBEBEX.Sigma.ApplicationCore;
    using global::GALDALOR.Commons.BitmapPlugin.Model;
    using global::GALDALOR.Commons.Plugin.Commands;
    using global::GALDALOR.Commons.Plugin.Messages;
    using global::GALDALOR.Commons.Plugin.Model;
    using global::GALDALOR.Commons.Plugin.Service;
    using global::GALDALOR.Sesam.Commons.ApplicationCore;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using IWorkspaceService = global::GALDALOR.Commons.Plugin.Service.IWorkspaceService;

    public class BitmapCollectionPropertiesViewModel : Observable
    {
        private readonly IWorkspaceService workspaceService;
        private readonly IEventAggregator eventAggregator;

        public BitmapCollectionPropertiesViewModel()
        {
            this.Collection = new ObservableCollection<MappedBitmap>();
            this.workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            this.eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (this.eventAggregator != null)
            {
                this.eventAggregator.Subscribe<SelectionChanged>(this.SelectionChanged);
            }
            this.RefreshCommand = new DelegateCommand(this.Refresh, this.CanRefresh);
        }

        public DelegateCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Only a BitmapWorkspaceItem whose ModelFacade is a BitmapModelFacade changes the list.
        /// Any other selection leaves the previous bitmaps in place.
        /// </summary>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is BitmapWorkspaceItem selected)
            {
                if (selected.ModelFacade is BitmapModelFacade)
                {
                    BitmapModelFacade bmf = selected.ModelFacade as BitmapModelFacade;
                    if (bmf != null)
                    {
                        // The existing collection is cleared and refilled rather than replaced, so
                        // bindings keep the same instance. An empty BitmapCollection leaves the
                        // list empty.
                        this.Collection.Clear();
                        foreach (MappedBitmap bmp in bmf.BitmapCollection)
                        {
                            this.Collection.Add(bmp);
                        }
                        // This also notifies bindings on the property itself, in addition to the
                        // collection's own change events.
                        this.RaisePropertyChanged(nameof(this.Collection));
                    }
                }
            }
        }

        [Category("General")]
        [DefaultValue("")]
        [Description("Collection of bitmaps")]
        [ReadOnly(false)]
        [DisplayName("Bitmaps")]
        public ObservableCollection<MappedBitmap> Collection { get; set; }
        private bool CanRefresh() => true;
        private void Refresh()
        {
            // Publishes a Modified change for whatever workspace the service currently holds, so
            // other subscribers can react.
            this.eventAggregator.Publish(new GALDALOR.Commons.Plugin.Messages.WorkspaceChanged(GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction.Modified, this.workspaceService.CurrentWorkspace));
        }
    }
}
