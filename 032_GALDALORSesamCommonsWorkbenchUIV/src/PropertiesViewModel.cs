namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.PresentationCore;

    /// <summary>
    /// Panel showing properties of the selected concepts, with back and forward history kept as
    /// lists of concepts.
    /// </summary>
    public class PropertiesViewModel : SelectedConceptsViewModel
    {
        private readonly ConceptNavigator<List<IConcept>> conceptNavigator;

        private List<IConcept> currentConcepts;

        private List<IConcept> previousConcepts;

        private string selectedTabId;

        public PropertiesViewModel(
                ILocalizationService localizationService,
                IEventAggregator eventAggregator,
                IWorkspaceService workspaceService,
                IScriptingEnvironment scriptingEnvironment,
                IDialogService dialogService,
                IMessageBoxService messageBoxService)
            : base(localizationService, eventAggregator, workspaceService, scriptingEnvironment, dialogService, messageBoxService)
        {
            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.conceptNavigator = new ConceptNavigator<List<IConcept>>();
            // The navigator's CanBack and CanForward decide whether the commands are enabled.
            this.BackCommand = new DelegateCommand(this.Back, this.conceptNavigator.CanBack);
            this.ForwardCommand = new DelegateCommand(this.Forward, this.conceptNavigator.CanForward);
            this.PropertyItemFactory = new PropertyItemFactory(localizationService, workspaceService, PropertyViewType.PropertiesView);
        }

        public ICommand BackCommand { get; private set; }

        public ICommand ForwardCommand { get; private set; }

        public string SelectedTabId
        {
            get { return this.selectedTabId; }
            set { this.SetValue(ref this.selectedTabId, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedMessage msg)
        {
            base.OnSelectionChanged(msg);
            // Each selection from the workspace is a step in the history: the concepts shown before
            // it are the entry Back returns to.
            this.conceptNavigator.Navigate(this.previousConcepts, this.currentConcepts);
            // Only the first SelectedTab in the selection sets the tab id; a selection without one
            // keeps the previous tab id.
            if (msg.SelectedItems.Any(c => c is SelectedTab))
            {
                this.SelectedTabId = (msg.SelectedItems.First(c => c is SelectedTab) as SelectedTab).TabId;
            }
        }

        protected override void OnSelectedConceptsChanged()
        {
            base.OnSelectedConceptsChanged();
            // The base stores a new selection before OnSelectionChanged runs, so the concepts shown
            // before it are kept here.
            this.previousConcepts = this.currentConcepts;
            this.currentConcepts = this.SelectedConcepts == null ? null : this.SelectedConcepts.ToList();
        }

        protected override void OnWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            base.OnWorkspaceChanged(msg);
            switch (msg.Action)
            {
                // After a change of the workspace (a delete or a redo modifies it) or its closing the
                // stored history can point at concepts that no longer match, so it is cleared.
                case WorkspaceChangeAction.Modified:
                case WorkspaceChangeAction.Closed:
                    this.conceptNavigator.Reset();
                    break;
                // Other workspace changes leave the history as it is.
                default: return;
            }
        }

        private void Back()
        {
            // Assigning SelectedConcepts refreshes the panel with the concepts the navigator
            // returns.
            this.SelectedConcepts = this.conceptNavigator.Back();
        }

        private void Forward()
        {
            this.SelectedConcepts = this.conceptNavigator.Forward();
        }
   
        private enum LocalizationKeys
        {
            Title
        }
    }
}
