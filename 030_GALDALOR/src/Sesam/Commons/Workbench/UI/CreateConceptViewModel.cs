/*
 * Drives a dialog in which the user picks a concrete concept type and a parent node in the
 * workspace tree, then creates the concept on OK. Initialize builds the type list and a
 * ParentViewModel tree, and selecting a type re-filters that tree so only nodes able to hold it
 * remain, with the first valid node preselected. Validation runs through IDataErrorInfo, whose
 * combined Error gates CanSubmit, and Close asks the workspace service to create the concept under
 * the chosen parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Represents the ViewModel for the Create Concept Dialog.
    /// </summary>
    public class CreateConceptViewModel : DialogViewModel, IDataErrorInfo
    {
        private enum LocalizationKeys
        {
            Title,
            SelectedTypeHeader,
            SelectedTypeDescription,
            ParentHeader,
            ParentDescription,
            ParentNotSpecified,
            ConceptCannotBeAddedToSpecifiedParent
        }

        private readonly IObjectFactory objectFactory;
        private readonly IWorkspaceService workspaceService;

        private ConceptTypeViewModel selectedConceptType;
        private ParentViewModel selectedParent;

        public CreateConceptViewModel(
            ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IObjectFactory objectFactory,
            IWorkspaceService workspaceService)
            : base(localizationService, presentationPreferences)
        {
            this.objectFactory = objectFactory;
            this.workspaceService = workspaceService;

            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.Width = 360;
            this.Height = 480;
            this.MinWidth = this.Width;
            this.MinHeight = this.Height;
            this.SizeToContent = System.Windows.SizeToContent.Height;
        }
        
        /// <summary>
        /// Gets the children of the current <see cref="ParentViewModel"/> element.
        /// </summary>
        public IEnumerable<ParentViewModel> Children
        {
            get
            {
                // Wraps Root in a one-item sequence so a tree view can show Root itself as the top
                // node; the sequence is empty until Initialize runs.
                if (this.Root != null)
                {
                    yield return this.Root;
                }
            }
        }

        /// <summary>
        /// Gets the created <see cref="Concept"/> if available.
        /// </summary>
        public Concept CreatedConcept { get; private set; }

        public string Error
        {
            get
            {
                var dataError = (IDataErrorInfo)this;
                // Each indexer lookup returns null when the value is fine, so the ?? chain yields
                // the parent message first, then the type message, and an empty string when both
                // pass.
                return dataError["SelectedParent"] ?? dataError["SelectedConceptType"] ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the root <see cref="ParentViewModel"/> element.
        /// </summary>
        public ParentViewModel Root { get; private set; }

        /// <summary>
        /// Gets or sets the selected <see cref="ConceptTypeViewModel"/> which shall be created.
        /// </summary>
        public ConceptTypeViewModel SelectedConceptType
        {
            get
            {
                return this.selectedConceptType;
            }

            set
            {
                // SetValue reports whether the value changed, and only then is the tree
                // re-filtered for the new type; Root must already exist, which is why Initialize
                // builds it before selecting a type.
                if (SetValue(ref this.selectedConceptType, value))
                {
                    this.Root.Filter(this.SelectedConceptType.Type);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected parent element.
        /// </summary>
        public ParentViewModel SelectedParent
        {
            get
            {
                return this.selectedParent;
            }

            set
            {
                SetValue(ref this.selectedParent, value);
            }
        }

        /// <summary>
        /// Gets a list containing all instantiable <see cref="ConceptTypeViewModel"/> elements in the <see cref="IObjectFactory"/>.
        /// </summary>
        public IEnumerable<ConceptTypeViewModel> Types { get; private set; }

        // WPF uses this to display the error message:
        string IDataErrorInfo.this[string name]
        {
            get
            {
                // A missing parent gets its own message, and only for the SelectedParent key.
                if (name == "SelectedParent" && this.SelectedParent == null)
                {
                    return this.GetLocalizedString(LocalizationKeys.ParentNotSpecified);
                }

                if (name == "SelectedParent" || name == "SelectedConceptType")
                {
                    // A parent that was valid can turn invalid when the type changes and Filter
                    // runs again, so both keys report it; picking a type the chosen node cannot
                    // hold makes Error non-empty and disables submit.
                    if (this.SelectedParent != null && !this.SelectedParent.IsValidParent)
                    {
                        return this.GetLocalizedString(LocalizationKeys.ConceptCannotBeAddedToSpecifiedParent);
                    }
                }

                return null;
            }
        }

        public override void Close()
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // Runs only for an OK result, by which point CanSubmit has required a non-null,
                // valid SelectedParent; the returned object is cast to Concept.
                this.CreatedConcept = (Concept)this.workspaceService.CreateConcept(
                    this.SelectedConceptType.Type,
                    this.SelectedParent.Concept);
            }

            base.Close();
        }

        public void Initialize(IWorkspace root, Type conceptType, Concept parent = null)
        {
            // Keeps each factory type assignable to conceptType, ordered by its
            // ConceptIndexAttribute index. The query is never materialised, so each enumeration
            // builds new wrappers, which still match earlier ones through their Type-based
            // equality.
            this.Types = this.objectFactory.GetObjectTypes()
                            .Where(conceptType.IsAssignableFrom)
                            .Select(t => new ConceptTypeViewModel(t))
                            .OrderBy(conceptTypeViewModel => ConceptIndexAttribute.GetIndex(conceptTypeViewModel.Type));
                            
            this.Root = new ParentViewModel((CompositeConcept)root, parent);
            // Order matters here: assigning the first type filters Root, and only after that can
            // FindFirstValidParent find a selectable node; it returns null when no node can hold
            // the type.
            this.SelectedConceptType = this.Types.FirstOrDefault();
            this.SelectedParent = this.Root.FindFirstValidParent();
        }

        protected override bool CanSubmit()
        {
            return string.IsNullOrEmpty(((IDataErrorInfo)this).Error);
        }
    }
}
