/*
 * Drives a step-by-step wizard dialog over a WizardModel supplied by an IProvidesWizard concept.
 * Initialize must run before anything else, because the tooltip properties, the commands and the
 * step index all read the model; WorkspaceViewModel must be set before any step selects a concept.
 * Moving forward or backward, or running a step, updates the model's current step index, refreshes
 * the step texts, and selects the step's concept in the workspace browser, which publishes a
 * SelectionChangedMessage. Create-concept steps first ask for a parent reference through a dialog
 * and execute the matching ancestor steps. Deleted concepts are removed from steps, and closing
 * the workspace closes the wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public class WizardViewModel : DialogViewModel
    {
        private enum LocalizationKeys
        {
            Step
        }

        #region fields
        private WizardModel model;
        private string name;
        private string actionName;

        readonly IEventAggregator eventAggregator;
        readonly IDialogService dialogService;

        private Visibility isDescriptionVisible;
        private string description;
        private ImageSource showDescriptionImage;
        #endregion

        #region constructors

        /// <summary>
        /// The dialog has a fixed starting width and fits its height to the content; subscriptions
        /// are made only when an aggregator is supplied.
        /// </summary>
        public WizardViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences, IEventAggregator eventAggregator, IDialogService dialogService)
            : base(localizationService, presentationPreferences, true)
        {
            this.eventAggregator = eventAggregator;
            this.dialogService = dialogService;

            Width = 430;
            MinWidth = 420;
            SizeToContent = SizeToContent.Height;

            if (eventAggregator != null) {
                eventAggregator.Subscribe<ConceptDeletedMessage>(HandleConceptDeleted);
                eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChange);
            }
        }

        #endregion

        #region Properties

        public ICommand ConceptAction { get; set; }

        public ICommand ShowDescription { get; set; }

        public ICommand MoveBackward { get; set; }

        public ICommand MoveForward { get; set; }

        public ImageSource ShowDescriptionImage
        {
            get { return showDescriptionImage; }
            set { SetValue(ref showDescriptionImage, value, () => ShowDescriptionImage); }
        }

        /// <summary>
        /// These tooltips read straight from model, so reading them before Initialize has run would
        /// dereference a null model.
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
            set { SetValue(ref name, value, () => Name); }
        }

        public string ActionName
        {
            get { return actionName; }
            set { SetValue(ref actionName, value, () => ActionName); }
        }

        public Visibility IsDescriptionVisible
        {
            get { return isDescriptionVisible; }
            set { SetValue(ref isDescriptionVisible, value, () => IsDescriptionVisible); }
        }

        public string Description
        {
            get { return description; }
            set { SetValue(ref description, value, () => Description); }
        }

        public WorkspaceViewModel WorkspaceViewModel { get; set; }

        /// <summary>
        /// Ranges from 0 to WizardSteps.Count; the value Count means the wizard has moved past the
        /// last step.
        /// </summary>
        private int Index { get; set; }

        #endregion

        /// <summary>
        /// The step index is taken from the model, so a wizard that is reopened resumes at the step
        /// it was left on.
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
            // Any commands the dialog base holds are removed; navigation here runs only through
            // the four commands created below.
            DialogCommands.Clear();
            ConceptAction = new DelegateCommand(ExecuteStep, CanExecuteStep);
            ShowDescription = new DelegateCommand(ShowDetail);
            MoveBackward = new DelegateCommand(MoveBackwardStep, CanMoveBackwardStep);
            MoveForward = new DelegateCommand(MoveForwardStep, CanMoveForwardStep);
        }

        private bool CanMoveBackwardStep()
        {
            // Backward navigation is blocked at the first step, so Index never goes below 0
            // through this command.
            return Index > 0;
        }

        private void MoveBackwardStep()
        {
            Index -= 1;
            model.CurrentWizardStepIndex = Index;
            UpdateViewModel();
            if (Index >= 0 && model.WizardSteps[Index].Concept.HasValue)
                SelectConcept(model.WizardSteps[Index].Concept.Value, model.WizardSteps[Index].TabId);
        }

        private bool CanMoveForwardStep()
        {
            // Allows one move past the last step: with 3 steps, Index can go from 2 to 3, after
            // which both this and CanExecuteStep return false.
            return Index < model.WizardSteps.Count;
        }

        private void MoveForwardStep()
        {
            Index += 1;
            model.CurrentWizardStepIndex = Index;
            // When Index has reached Count, UpdateViewModel changes nothing, so the last step's
            // texts stay on screen.
            UpdateViewModel();
            //if we didn't walk off the end of the array
            if (Index < model.WizardSteps.Count && model.WizardSteps[Index].Concept.HasValue)
                SelectConcept(model.WizardSteps[Index].Concept.Value, model.WizardSteps[Index].TabId);
        }

        private void ShowDetail()
        {
            // The field starts at its default value, Visible, so the first toggle collapses the
            // description; the icon then switches to HideDescription.
            IsDescriptionVisible = IsDescriptionVisible == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            ShowDescriptionImage = IconProvider.GetIcon(GetType().Assembly, IsDescriptionVisible == Visibility.Visible ? "ShowDescription" : "HideDescription");
        }

        private bool CanExecuteStep()
        {
            return Index < model.WizardSteps.Count;
        }

        /// <summary>
        /// Runs the current step's own code, then either selects its concept and advances, or, for
        /// a create-concept step without a concept, asks for a parent and reruns itself.
        /// </summary>
        private void ExecuteStep()
        {
            // Index equals Count after the last step, and this guard makes execution a no-op in
            // that state.
            if (Index < 0 || Index >= model.WizardSteps.Count)
                return;

            WizardStep selectedWizardStep = model.WizardSteps[Index];
            if (selectedWizardStep.Execute != null) {
                try {
                    selectedWizardStep.Execute(model, selectedWizardStep, null); // run specific code if any
                }
                catch (Exception x) {
                    // A failing step action is traced and ignored, and the default procedure below
                    // still runs.
                    this.TraceException(x);
                }
            }

            // now run the default procedure for wizard steps
            if (selectedWizardStep.Concept.HasValue) {
                // run the actual action of this wizardstep: execute the action on the concept displayed in the action summary

                IConcept parentConcept = selectedWizardStep.Concept.Value.GetParent(); // this is more specific than IProvidesWizard
                // If the parent's type carries InvisibleChildrenAttribute, the parent is selected
                // instead of the step's own concept.
                var invisibleChildren = GALDALOR.Sesam.Commons.ConceptCore.TypeExtensions.GetAttribute<InvisibleChildrenAttribute>(parentConcept.GetType());
                if (invisibleChildren == null)
                    SelectConcept(selectedWizardStep.Concept.Value, selectedWizardStep.TabId);
                else
                    SelectConcept(parentConcept, null); //This will focus on the parent concept (tabId must be null)

                // The wizard advances only on this branch; a create-concept step advances only
                // when the recursive call below finds a concept on it.
                Index += 1; //Move to next wizard step
                model.CurrentWizardStepIndex = Index;
                UpdateViewModel();
            }
            else if (selectedWizardStep.IsCreateConcept) {
                //Find first ancestor
                Concept ancestor = null;
                Type parentType = selectedWizardStep.ParentType;
                // Walks up the chain of create-concept steps by ParentType until one already has a
                // concept. For example, step C has parent B and step B has parent A: if B has no
                // concept, A's concept is tried. If no create step exists for a type, the loop
                // ends and ancestor stays null.
                while (model.WizardSteps.Any(s => s.ConceptType == parentType && s.IsCreateConcept))
                {
                    ancestor = model.WizardSteps.First(s => s.ConceptType == parentType && s.IsCreateConcept).Concept.Value;
                    if (ancestor != null)
                        break;
                    parentType = model.WizardSteps.First(s => s.ConceptType == parentType && s.IsCreateConcept).ParentType;
                }

                parentType = selectedWizardStep.ParentType;
                var parentStep = model.WizardSteps.FirstOrDefault(s => s.ConceptType == parentType && s.IsCreateConcept);
                // The dialog receives the type to pick, the ancestor found above as context, and
                // the parent step's ParentType when such a step exists.
                var selectDialog = dialogService.ShowDialog<SelectReferenceViewModel>(vm => vm.Initialize(selectedWizardStep.ParentType, ancestor, parentStep == null ? null : parentStep.ParentType), true);
                if (selectDialog.Accepted() && selectDialog.Reference.GetReference() != null)
                {
                    // Walks from the chosen reference up through its parents. Each concept whose
                    // type matches the current parentType runs that create step with the concept,
                    // and parentType then moves one level up. Concepts with no matching step are
                    // passed over.
                    for (Concept parentConcept = selectDialog.Reference.GetReference() as Concept; parentConcept != null; parentConcept = parentConcept.GetParent())
                    {
                        parentStep = model.WizardSteps.FirstOrDefault(s => s.ConceptType == parentType && s.IsCreateConcept);
                        if (parentStep != null)
                        {
                            parentStep.Execute(model, parentStep, parentConcept);
                            parentType = parentStep.ParentType;
                        }
                    }

                    //Now execute the selected release step
                    ExecuteStep();
                }
            }
        }

        /// <summary>
        /// With Index 2 of 5 steps, Name becomes the localized Step word followed by "3/5".
        /// </summary>
        private void UpdateViewModel()
        {
            if (Index < model.WizardSteps.Count) {
                Description = model.WizardSteps[Index].Description;
                ActionName = model.WizardSteps[Index].ActionName;
                Name = string.Format("{0} {1}/{2}", this.GetLocalizedString(LocalizationKeys.Step), Index + 1, model.WizardSteps.Count);
            }
        }

        /// <summary>
        /// Every descendant of the workspace is deselected, so only the concept chosen next stays
        /// selected.
        /// </summary>
        private void SelectNone()
        {
            foreach (var child in WorkspaceViewModel.EnumerateChildren(true))
                child.IsSelected = false;
        }

        private void SelectConcept(IConcept concept, string tabId)
        {
            SelectNone();

            var conceptViewModels = WorkspaceViewModel.EnumerateChildren(true).ToArray();
            // The match uses the == operator on IConcept; if no view model is found, nothing is
            // selected and no message is published.
            ConceptViewModel conceptViewModel = conceptViewModels.FirstOrDefault(c => c.Concept == concept);
            if (conceptViewModel != null) {
                conceptViewModel.ExpandParents();
                conceptViewModel.IsSelected = true;

                var browser = conceptViewModel.BrowserViewModel;
                // The selection message carries one SelectedTab, so the browser opens the given
                // tab, or its default tab when the tab id is null.
                eventAggregator?.Publish(new SelectionChangedMessage(browser, new List<SelectedTab> { new SelectedTab { Concept = conceptViewModel.Concept, TabId = tabId } }));
            }
        }

        private void HandleConceptDeleted(ConceptDeletedMessage message)
        {
            // For each concept returned by GetDescendants(true), only the first step that refers
            // to it has its reference reset, so navigation no longer selects that concept.
            foreach (IRelationalObject concept in message.Concept.GetDescendants(true))
            {
                WizardStep step = model.WizardSteps.FirstOrDefault(c => c.Concept.Value == concept);
                if (step != null)
                    step.Concept = default(Reference<Concept>);
            }
        }

        private void HandleWorkspaceChange(WorkspaceChangedMessage message)
        {
            // Other workspace changes leave the wizard open; only closing the workspace closes
            // this dialog.
            if (message.Action == WorkspaceChangeAction.Closed)
                Close();
        }
    }
}
