using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The data object of a property panel on the workspace selection: it shows the first selected object the panel
    /// takes (see <see cref="Take"/>), read again on every selection change.
    /// </summary>
    public abstract class SelectionPropertiesViewModel<T> : Observable, IDisposable where T : class
    {
        private readonly IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly SubscriptionToken _selectionChangedToken;

        protected SelectionPropertiesViewModel()
        {
            if (eventAggregator != null)
                _selectionChangedToken = eventAggregator.Subscribe<SelectionChanged>(m => SelectionChanged());
            SelectionChanged();
        }

        protected T Selected { get; private set; }

        /// <summary>The object a selected object stands for in this panel, or null when the panel does not show it.</summary>
        protected abstract T Take(object selected);

        private void SelectionChanged()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            Selected = workspace?.SelectionContext.SelectedObjects.Select(Take).FirstOrDefault(o => o != null);
            // an empty name tells the grid that every property changed
            RaisePropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            eventAggregator?.Unsubscribe(_selectionChangedToken);
        }
    }
}
