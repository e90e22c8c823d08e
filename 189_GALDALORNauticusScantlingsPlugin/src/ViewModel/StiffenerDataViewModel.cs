/*
 * Tracks one selected stiffener inside the list of valid stiffeners on its panel and lets the UI
 * step to the previous or next one. On construction it subscribes to SelectionChanged messages;
 * for messages from other senders it rereads the workspace selection and rebuilds the panel's
 * stiffener list only when the panel name changes. The navigation commands move the index, replace
 * the workspace selection and publish a SelectionChanged with this instance as Sender. Dispose
 * must be called to drop the subscription.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    internal class StiffenerConnectionVM_WorkspaceChangedDetails
    {
        internal bool ShouldUpdateConnections { get; set; }
    }

    public class StiffenerDataViewModel : IDisposable
    {
        private string currentPanelName;
        private Stiffener currentStiffener;
        /// <summary>
        /// Position of currentStiffener in stiffeners, as given by IndexOf, so it is -1 when the
        /// stiffener is not in that list.
        /// </summary>
        private int currentStiffenerIndex;
        public List<string> Spans2 { get; } = new List<string> { "hei ", "på ", "Degree " };

        /// <summary>
        /// Cached valid stiffeners of the panel named currentPanelName; null while nothing is
        /// selected.
        /// </summary>
        private List<Stiffener> stiffeners;

        /// <summary>
        /// True only when the selection holds exactly one stiffener; both navigation commands
        /// require it.
        /// </summary>
        private bool _isOneStiffenerSelected;

        public ICommand GoToPrevousStiffenerCommand { get; }
        public ICommand GoToNextStiffenerCommand { get; }


        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken _selectionChangedToken;
        private readonly IWorkspaceService _workspaceService;

        public StiffenerDataViewModel()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (_eventAggregator == null)
            {
                // Failing here stops construction, so the subscription below is never made without
                // an aggregator.
                throw new NullReferenceException(nameof(IEventAggregator));
            }
            // The token is kept so Dispose can unsubscribe this handler.
            _selectionChangedToken = _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            GoToPrevousStiffenerCommand = new DelegateCommand(GoToPrevousStiffener, CanRunGoToPrevousStiffener);
            GoToNextStiffenerCommand = new DelegateCommand(GoToNextStiffener, CanRunGoToNextStiffener);
        }

        /// <summary>
        /// Null when there is no workspace service or the current workspace is not a
        /// PluginWorkspace, which is why callers use null-conditional access.
        /// </summary>
        private PluginWorkspace Workspace => _workspaceService?.CurrentWorkspace as PluginWorkspace;

        private void SetSelection(List<Stiffener> selectedStiffeners)
        {
            // A null list gives false, because null compared with 1 is false.
            _isOneStiffenerSelected = (selectedStiffeners?.Count == 1);
            currentStiffener = selectedStiffeners?.FirstOrDefault();
            if (currentStiffener == null)
            {
                currentPanelName = null;
                stiffeners = null;
                return;
            }
            // The cached list is reused while the panel name stays the same, so stepping within
            // one panel does not rebuild it.
            if (currentStiffener.Panel.Name != currentPanelName)
            {
                currentPanelName = currentStiffener.Panel.Name;
                stiffeners = currentStiffener.Panel.GetAllValidStiffeners();
            }
            currentStiffenerIndex = stiffeners.IndexOf(currentStiffener);
        }

        private bool CanRunGoToNextStiffener()
        {
            // With 4 stiffeners, next is allowed at indexes 0 to 2 (index <= 2), and index 3 is
            // the last.
            return _isOneStiffenerSelected && currentStiffener != null && currentStiffenerIndex <= stiffeners.Count - 2;
        }

        private void GoToNextStiffener()
        {
            currentStiffenerIndex++;
            UpdateCurrentSelection();
        }

        private bool CanRunGoToPrevousStiffener()
        {
            // Previous is allowed only from index 1 upward, so stepping back never goes below 0.
            return _isOneStiffenerSelected && currentStiffener != null && currentStiffenerIndex >= 1;
        }

        private void GoToPrevousStiffener()
        {
            currentStiffenerIndex--;
            UpdateCurrentSelection();
        }

        private void UpdateCurrentSelection()
        {
            // The index stays in range only because the commands run after their CanRun checks.
            currentStiffener = stiffeners[currentStiffenerIndex];
            SelectCurrentStiffener();
            PublishSelectionChanged();
        }

        private void SelectCurrentStiffener()
        {
            // The selection context is rewritten only when the current item is a StructuralPart;
            // the message is still published afterwards.
            if (!(Workspace?.CurrentItem is StructuralPart))
                return;

            Workspace?.SelectionContext.Reset();
            Workspace?.SelectionContext.AddSelected(currentStiffener);
        }

        private void PublishSelectionChanged()
        {
            // Sender is this instance, so its own SelectionChanged handler skips the message.
            _eventAggregator.Publish(new SelectionChanged()
            {
                Sender = this,
                Selected = new List<Stiffener> { currentStiffener },
                Item = Workspace?.CurrentItem
            });
        }

        public void SelectionChanged(SelectionChanged selectionChangedMessage)
        {
            // Messages published by this instance are ignored, because its fields already hold the
            // stiffener it moved to.
            if (selectionChangedMessage.Sender != this)
            {
                SetSelection(GetSelectedStiffeners());
            }
        }

        protected List<Stiffener> GetSelectedStiffeners()
        {
            // Null when there is no workspace, and SetSelection treats a null list as no
            // selection.
            var actualSelection = Workspace?.SelectionContext.SelectedObjects;

            return actualSelection?.OfType<Stiffener>()?.ToList();

        }

        public void Dispose()
        {
            // After this the aggregator no longer calls SelectionChanged on this instance.
            _eventAggregator.Unsubscribe(_selectionChangedToken);
        }
    }
}
