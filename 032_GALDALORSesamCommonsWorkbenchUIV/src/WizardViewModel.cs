/*
 * Drives a step-by-step wizard dialog over the WizardModel of a concept that provides one.
 * Initialize must run before any model-backed property or command is used: it copies the model's
 * current step index and builds the four navigation commands. Moving or executing a step keeps
 * Index and model.CurrentWizardStepIndex equal, refreshes the shown texts through UpdateViewModel,
 * and selects the step's concept in the WorkspaceViewModel tree, publishing which tab to show.
 * Event-aggregator messages clear step references to deleted or detached concepts, and close the
 * dialog when a new workspace is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Dialog view model for one wizard run; its Index is the position in model.WizardSteps that
    /// every command and text refers to.
    /// </summary>
    public class WizardViewModel : DialogViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IDialogService dialogService;
        private readonly IExceptionService exceptionService;
        private WizardModel model;
        private string name;
        private string actionName;
        private Visibility isDescriptionVisible;
        private string description;
        private ImageSource showDescriptionImage;

        /// <summary>
        /// Subscribes to the three workspace messages only when an aggregator is given; without
        /// one, deletions and detaches are not tracked and SelectConcept publishes no tab
        /// selection.
        /// </summary>
        public WizardViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences, IEventAggregator eventAggregator,
            IDialogService dialogService, IExceptionService exceptionService) : base(localizationService, presentationPreferences, true)
        {
            this.eventAggregator = eventAggregator;
            this.dialogService = dialogService;
            this.exceptionService = exceptionService;
            // Fixed default width with a slightly smaller minimum; height follows the content so
            // the window grows when the description is toggled visible.
            Width = 430;
            MinWidth = 420;
            SizeToContent = SizeToContent.Height;

            if (this.eventAggregator != null)
            {
                this.eventAggregator.Subscribe<ConceptDeletedMessage>(HandleConceptDeleted);
                this.eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChange);
                this.eventAggregator.Subscribe<WorkspaceObjectDetachingMessage>(HandleConceptDetaching);
            }
        }

        public ICommand ConceptAction { get; set; }
        public ICommand ShowDescription { get; set; }
        public ICommand MoveBackward { get; set; }
        public ICommand MoveForward { get; set; }

        public ImageSource ShowDescriptionImage
        {
            get { return showDescriptionImage; }
            set { SetValue(ref showDescriptionImage, value); }
        }

        /// <summary>
        /// Reads model directly, so it and the three tooltip properties below throw until
        /// Initialize has assigned model.
        /// </summary>
        public string ToolTip
        {
            get { return model.ToolTip; }
        }

        public string MoveBackwardToolTip
        {
            get { return model.MoveBackwardToolTip; }
        }

        public string MoveForwardToolTip
        {
            get { return model.MoveForwardToolTip; }
        }

        public string ConceptActionToolTip
        {
            get { return model.ConceptActionToolTip; }
        }

        public string Name
        {
            get { return name; }
            set { SetValue(ref name, value); }
        }

        public string ActionName
        {
            get { return actionName; }
            set { SetValue(ref actionName, value); }
        }

        public Visibility IsDescriptionVisible
        {
            get { return isDescriptionVisible; }
            set { SetValue(ref isDescriptionVisible, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetValue(ref description, value); }
        }

        public WorkspaceViewModel WorkspaceViewModel { get; set; }

        /// <summary>
        /// Private cursor into model.WizardSteps; each change is written back to
        /// model.CurrentWizardStepIndex so the model remembers the position between runs.
        /// </summary>
        private int Index { get; set; }

        /// <summary>
        /// Order matters: the model and Index must be set before UpdateViewModel reads the step at
        /// Index.
        /// </summary>
        public void Initialize(IProvidesWizard concept)
        {
            model = concept.WizardModel;
            Title = model.Name;
            Index = model.CurrentWizardStepIndex;
            UpdateViewModel();
            ShowDescriptionImage = IconProvider.GetIcon(GetType().Assembly, "ShowDescription");
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            // Empties the base dialog's command list; navigation goes through the four commands
            // created below instead.
            DialogCommands.Clear();

            ConceptAction = new DelegateCommand(ExecuteStep, CanExecuteStep);
            ShowDescription = new DelegateCommand(ShowDetail);
            MoveBackward = new DelegateCommand(MoveBackwardStep, CanMoveBackwardStep);
            MoveForward = new DelegateCommand(MoveForwardStep, CanMoveForwardStep);
        }

        #region Private logic
        /// <summary>
        /// Backward is only enabled from the second step on, so a decrement never makes Index
        /// negative.
        /// </summary>
        private bool CanMoveBackwardStep()
        {
            return Index > 0;
        }

        /// <summary>
        /// Mirrors MoveForwardStep: step the index, store it in the model, refresh the texts, then
        /// select the step's concept and tab if the step has one.
        /// </summary>
        private void MoveBackwardStep()
        {
            Index--;
            model.CurrentWizardStepIndex = Index;
            UpdateViewModel();

            // select also concept
            if (Index >= 0)
            {
                if (model.WizardSteps[Index].Concept.HasValue)
                {
                    SelectConcept(model.WizardSteps[Index].Concept.Value, model.WizardSteps[Index].TabId);
                }
            }
        }

        private bool CanMoveForwardStep()
        {
            // With three steps, forward is enabled at indexes 0 and 1 only.
            return Index < model.WizardSteps.Count - 1;
        }

        private void MoveForwardStep()
        {
            Index++;
            model.CurrentWizardStepIndex = Index;
            UpdateViewModel();

            // select also concept
            if (Index < model.WizardSteps.Count)
            {
                if (model.WizardSteps[Index].Concept.HasValue)
                {
                    SelectConcept(model.WizardSteps[Index].Concept.Value, model.WizardSteps[Index].TabId);
                }
            }
        }

        private void ShowDetail()
        {
            // toggle description
            IsDescriptionVisible = IsDescriptionVisible == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            ShowDescriptionImage = IconProvider.GetIcon(GetType().Assembly, isDescriptionVisible == Visibility.Visible
                ? "ShowDescription"
                : "HideDescription");
        }

        /// <summary>
        /// UpdateViewModel clamps Index to the last step, so this holds whenever the model has
        /// steps; the action stays enabled on the last step.
        /// </summary>
        private bool CanExecuteStep()
        {
            return Index < model.WizardSteps.Count;
        }

        /// <summary>
        /// Runs the current step's delegate, then either selects and advances past its concept, or
        /// for a create step asks the user for a parent reference and re-runs. Any exception is
        /// handed to the exception service and not rethrown.
        /// </summary>
        private void ExecuteStep()
        {
            try
            {
                if (Index >= 0 && Index < model.WizardSteps.Count)
                {
                    var selectedWizardStep = model.WizardSteps[Index];

                    // execute delegate
                    if (selectedWizardStep.Execute != null)
                    {
                        selectedWizardStep.Execute(model, selectedWizardStep, null);
                    }

                    // A step that already has a concept is selected and the wizard advances; on
                    // the last step UpdateViewModel keeps Index at the last position.
                    if (selectedWizardStep.Concept.HasValue)
                    {
                        SelectConcept(selectedWizardStep.Concept.Value, selectedWizardStep.TabId);

                        // increment index to next step
                        Index++;
                        model.CurrentWizardStepIndex = Index;
                        UpdateViewModel();
                    }
                    else if (selectedWizardStep.IsCreateConcept)
                    {
                        // try finding parent concept for parent type
                        var parentType = selectedWizardStep.ParentType;
                        // Walks up the chain of create steps by ParentType until one holds a
                        // concept. Example: the current step's ParentType is B; if the B step has
                        // no concept, its own ParentType A is checked next; if none holds one,
                        // parent stays null.
                        Concept parent = null;
                        while (model.WizardSteps.Any(s => s.ConceptType == parentType && s.IsCreateConcept))
                        {
                            var parentStep = model.WizardSteps.First(s => s.ConceptType == parentType && s.IsCreateConcept);
                            parent = parentStep.Concept.Value;
                            if (parent != null)
                            {
                                break;
                            }

                            parentType = parentStep.ParentType;
                        }

                        // get all wizard steps of type
                        parentType = selectedWizardStep.ParentType;
                        // The dialog receives the required parent type, the parent concept found
                        // above as a starting point, and the grandparent type from the matching
                        // create step, if any.
                        var parentWizardStep = model.WizardSteps.FirstOrDefault(s => s.ConceptType == parentType && s.IsCreateConcept);
                        var dialogVm = dialogService.ShowDialog<SelectReferenceViewModel>(vm =>
                        {
                            vm.Initialize(selectedWizardStep.ParentType, parent, parentWizardStep?.ParentType);
                        }, true);

                        // Continues only if the user accepted and actually picked a reference.
                        if (dialogVm.Accepted() && dialogVm.Reference.GetReference() != null)
                        {
                            // find parent step that matches typed and execute delegate
                            var reference = dialogVm.Reference.GetReference() as Concept;
                            // Climbs from the picked concept through GetParent, feeding each
                            // ancestor to the create step of the current parent type; parentType
                            // only moves up when a matching step was found, so unmatched ancestors
                            // are skipped.
                            while (reference != null)
                            {
                                parentWizardStep = model.WizardSteps.FirstOrDefault(s => s.ConceptType == parentType && s.IsCreateConcept);
                                if (parentWizardStep != null)
                                {
                                    parentWizardStep.Execute(model, parentWizardStep, reference);

                                    // prepare for next parent type
                                    parentType = parentWizardStep.ParentType;
                                }

                                reference = reference.GetParent() as Concept;
                            }

                            // Re-runs the same step at the same Index now that its parent steps
                            // have run with the chosen references.
                            ExecuteStep();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionService.Trace(ex);
            }
        }

        private void UpdateViewModel()
        {
            // Clamps Index to the last step: with 3 steps an Index of 3 becomes 2.
            Index = Index < model.WizardSteps.Count ? Index : model.WizardSteps.Count - 1;
            Description = model.WizardSteps[Index].Description;
            ActionName = model.WizardSteps[Index].ActionName;
            // Index 1 of 3 steps gives the localized word for Step followed by "2/3".
            Name = string.Format("{0} {1}/{2}",
                 this.GetLocalizedString(LocalizationKeys.Step), Index + 1, model.WizardSteps.Count);
        }

        /// <summary>
        /// Clears selection across the whole tree, nested children included, so only the concept
        /// chosen next stays selected.
        /// </summary>
        private void SelectNone()
        {
            foreach (var child in WorkspaceViewModel.EnumerateChildren(true))
            {
                child.IsSelected = false;
            }
        }

        private void SelectConcept(IConcept concept, string tabId)
        {
            SelectNone();

            // check for invisible children parent
            IConcept selectedConcept = concept;
            string selectedTabId = tabId;
            var parent = concept.GetParent() as IConcept;
            // When the parent's type hides its children, the parent is selected instead and no tab
            // is requested, since the child has no node of its own.
            if (parent?.GetType().GetAttribute<InvisibleChildrenAttribute>() != null)
            {
                selectedConcept = parent;
                selectedTabId = null;
            }

            // select correct concept
            var viewModels = WorkspaceViewModel.EnumerateChildren(true);
            var viewModel = viewModels.FirstOrDefault(c => c.Concept == selectedConcept);
            if (viewModel != null)
            {
                // Expands the ancestors first so the selected node is visible in the tree.
                viewModel.ExpandParents();
                viewModel.IsSelected = true;

                // select tab
                eventAggregator?.Publish(new SelectionChangedMessage(viewModel.BrowserViewModel, new List<SelectedTab>
                {
                    new SelectedTab
                    {
                        Concept = viewModel.Concept,
                        TabId = selectedTabId
                    }
                }));
            }
        }
        #endregion
        #region Event service handler
        /// <summary>
        /// Clears the step reference for the deleted concept and each of its descendants, so no
        /// step keeps pointing to a removed object.
        /// </summary>
        private void HandleConceptDeleted(ConceptDeletedMessage message)
        {
            // reset all references in wizard steps if concept has been deleted
            foreach (var concept in message.Concept.GetDescendants(true))
            {
                var step = model.WizardSteps.FirstOrDefault(c => c.Concept.Value == concept);
                if (step != null)
                {
                    step.Concept = null;
                }
            }
        }

        private void HandleConceptDetaching(WorkspaceObjectDetachingMessage message)
        {
            // Only concept workspace objects can be referenced by a step; other detaching objects
            // are ignored.
            var concept = (message.WorkspaceObject as Concept);
            if (concept != null)
            {
                // reset reference in wizard step if concept is being detached
                var step = model.WizardSteps.FirstOrDefault(c => c.Concept.Value == concept);
                if (step != null)
                {
                    step.Concept = null;
                }
            }
        }

        private void HandleWorkspaceChange(WorkspaceChangedMessage message)
        {
            // Only the creation of a new workspace closes the wizard; other workspace change
            // actions leave it open.
            if (message.Action == WorkspaceChangeAction.New)
            {
                // create new model, close running wizard
                Close();
            }
        }
        #endregion
        /// <summary>
        /// Key passed to GetLocalizedString for the "Step" prefix of Name.
        /// </summary>
        private enum LocalizationKeys
        {
            Step
        }
    }
}
