/*
 * Base for tool views that show and rename the current concept selection. The selection is read
 * from the workspace at construction, replaced on each selection message, and cleared when the
 * workspace is removed or closed. Every change to SelectedConcepts also raises ConceptIcon,
 * ConceptName and SelectedConcept, whose getters derive their values from it. Property messages
 * about selected concepts refresh ConceptName on a Name change. Derived classes react through the
 * four empty virtual On methods, each called after this class has updated its own state.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.PresentationCore;

    using PropertyTools.Wpf;

    using DelegateCommand = GALDALOR.Sesam.Commons.PresentationCore.DelegateCommand;

    public abstract class SelectedConceptsViewModel : ToolViewModel
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly IScriptingEnvironment scriptingEnvironment;
        private bool isInRenameMode;
        private IEnumerable<IConcept> selectedConcepts;

        protected SelectedConceptsViewModel(
            ILocalizationService localizationService,
            IEventAggregator eventAggregator,
            IWorkspaceService workspaceService,
            IScriptingEnvironment scriptingEnvironment,
            IDialogService dialogService,
            IMessageBoxService messageBoxService)
            : base(localizationService)
        {
            // With a null aggregator nothing is subscribed, and the selection stays as read below.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChangedMessage>(this.HandleSelectionChanged);
                eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleWorkspaceChanged);
                eventAggregator.Subscribe<PropertyChangedMessage>(this.HandleConceptPropertyChanged);
            }

            this.scriptingEnvironment = scriptingEnvironment;
            this.messageBoxService = messageBoxService;
            this.PropertyControlFactory = new PropertyControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
#pragma warning disable 618
            this.SelectedConcepts = workspaceService.GetSelectedConcepts().ToList();
#pragma warning restore 618
            // Rename is enabled only while exactly one concept is selected, the same condition the
            // ConceptName setter requires.
            this.RenameCommand = new DelegateCommand(() => { this.IsInRenameMode = true; }, () => this.SelectedConcept != null);
        }

        public ImageSource ConceptIcon
        {
            get
            {
                // Returns null for no selection or when the selected concepts share no common
                // type. Otherwise the icon belongs to that common type, not to any single concept.
                if (this.SelectedConcepts == null || !this.SelectedConcepts.Any())
                {
                    return null;
                }

                Type conceptType = TypeHelper.FindBiggestCommonType(this.SelectedConcepts);
                if (conceptType == null)
                {
                    return null;
                }

                return IconProvider.GetConceptIcon(conceptType);
            }
        }

        public string ConceptName
        {
            get
            {
                if (this.SelectedConcepts == null)
                {
                    return null;
                }

                if (!this.SelectedConcepts.Any())
                {
                    return null;
                }

                // One concept shows its own name. Several concepts show the localized
                // multi-selection text filled with their count and the common type's name; three
                // concepts of one type give that format with 3 and the type name.
                if (this.SelectedConcepts.Count() == 1)
                {
                    return this.SelectedConcepts.First().Name;
                }

                Type conceptType = TypeHelper.FindBiggestCommonType(this.SelectedConcepts);
                // No common type means no name.
                if (conceptType == null)
                {
                    return null;
                }

                return this.FormatLocalizedString(LocalizationKeys.MultiSelectionFormatString, this.SelectedConcepts.Count(), conceptType.Name);
            }

            set
            {
                // SelectedConcept is null for zero or several concepts, so only a single selection
                // can be renamed.
                IConcept concept = this.SelectedConcept;
                if (concept == null)
                {
                    throw new InvalidOperationException("Can't change concept name when there are no selection or multiple selection");
                }

                // An unchanged name is skipped before it reaches the scripting environment.
                if (string.Equals(value, concept.Name))
                {
                    return;
                }

                // The rename goes through the scripting environment and nothing is stored here, so
                // the shown name updates only when a Name property message for the concept
                // arrives. A ConceptException becomes a warning box showing its message; other
                // exceptions propagate.
                try
                {
                    this.scriptingEnvironment.Rename(concept, value);
                }
                catch (ConceptException exception)
                {
                    this.messageBoxService.Show(
                        this.FormatLocalizedString(LocalizationKeys.InvalidConceptName, exception.Message),
                        this.GetLocalizedString(LocalizationKeys.ConceptRenameErrorTitle),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        public bool IsInRenameMode
        {
            get
            {
                return this.isInRenameMode;
            }

            set
            {
                this.SetValue(ref this.isInRenameMode, value, "IsInRenameMode");
            }
        }

        public string NoConceptsSelectedMessage
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.NoConceptsSelectedMessage);
            }
        }

        public PropertyControlFactory PropertyControlFactory { get; private set; }

        /// <summary>
        /// Not assigned in this class; derived classes set it through the protected setter.
        /// </summary>
        public PropertyItemFactory PropertyItemFactory { get; protected set; }

        public ICommand RenameCommand { get; private set; }

        public IConcept SelectedConcept
        {
            get
            {
                // Null for null, empty or multiple selections.
                if (this.SelectedConcepts == null || this.SelectedConcepts.Count() != 1)
                {
                    return null;
                }

                return this.SelectedConcepts.First();
            }
        }

        public IEnumerable<IConcept> SelectedConcepts
        {
            get
            {
                return this.selectedConcepts;
            }

            set
            {
                // The check is by reference, so a new array with the same concepts still counts as
                // a change and raises every notification below.
                if (this.selectedConcepts == value)
                {
                    return;
                }

                this.SetValue(ref this.selectedConcepts, value, "SelectedConcepts");
                this.RaisePropertyChanged("ConceptIcon");
                this.RaisePropertyChanged("ConceptName");
                this.RaisePropertyChanged("SelectedConcept");
                // Derived classes are notified last, after all dependent properties have been
                // raised.
                this.OnSelectedConceptsChanged();
            }
        }

        protected virtual void OnSelectionChanged(SelectionChangedMessage msg)
        {
        }

        protected virtual void OnSelectedConceptsChanged()
        {
        }

        protected virtual void OnConceptPropertyChanged(PropertyChangedMessage msg)
        {
        }

        protected virtual void OnWorkspaceChanged(WorkspaceChangedMessage msg)
        {
        }

        private void HandleConceptPropertyChanged(PropertyChangedMessage msg)
        {
            // Messages about concepts outside the current selection reach neither ConceptName nor
            // the derived hook. Every property change of a selected concept reaches
            // OnConceptPropertyChanged.
            if (this.SelectedConcepts != null && this.SelectedConcepts.Contains(msg.Source))
            {
                // This property is bound to presentation and needs to be updated. Other bound properties would have to be updated
                // in the same way
                if (msg.Arguments.PropertyName.Equals<IConcept, string>(x => x.Name))
                {
                    this.RaisePropertyChanged("ConceptName");
                }

                this.OnConceptPropertyChanged(msg);
            }
        }

        private void HandleSelectionChanged(SelectionChangedMessage msg)
        {
#pragma warning disable 618
            // Unlike the list view, this does not filter out messages sent by this instance. The
            // new selection is set before the derived hook runs, so the hook sees it.
            this.SelectedConcepts = msg.GetSelectedConcepts().ToArray();
#pragma warning restore 618
            this.OnSelectionChanged(msg);
        }

        private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            switch (msg.Action)
            {
                case WorkspaceChangeAction.Opened:
                case WorkspaceChangeAction.Modified:
                    break;
                // Removed and Closed clear the selection, while Opened and Modified keep it. The
                // derived hook runs for every action, after any clearing.
                case WorkspaceChangeAction.Removed:
                case WorkspaceChangeAction.Closed:
                    this.SelectedConcepts = null;
                    break;
            }

            this.OnWorkspaceChanged(msg);
        }

        private enum LocalizationKeys
        {
            MultiSelectionFormatString,

            NoConceptsSelectedMessage,

            InvalidConceptName,

            ConceptRenameErrorTitle
        }
    }
}
