/*
 * Drives a dialog that creates one concept. Initialize lists the concept types assignable to a
 * requested base type, builds a tree of composite concepts under a workspace, selects the first
 * type, then selects the first parent that can accept it. Changing the selected type refilters the
 * tree. IDataErrorInfo reports when no parent is chosen or the chosen one cannot take the type.
 * The dialog can be submitted only while no error is reported, and closing with OK creates the
 * concept through the workspace service.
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
    /// View model for CreateConceptView
    /// </summary>
    public class CreateConceptViewModel : DialogViewModel, IDataErrorInfo
    {
        #region Fields

        private readonly IObjectFactory objectFactory;
        private readonly IWorkspaceService workspaceService;

        private ConceptTypeViewModel selectedConceptType;
        private ParentViewModel selectedParent;

        #endregion

        #region Construction

        public CreateConceptViewModel(
            ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IObjectFactory objectFactory,
            IWorkspaceService workspaceService)
            : base(localizationService, presentationPreferences)
        {
            this.objectFactory = objectFactory;
            this.workspaceService = workspaceService;
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            // The starting size also serves as the minimum size; after that the height follows the
            // content.
            Width = 360;
            Height = 480;
            MinWidth = Width;
            MinHeight = Height;
            SizeToContent = System.Windows.SizeToContent.Height;
        }

        #endregion

        #region Private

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

        #endregion

        #region Properties

        public IEnumerable<ParentViewModel> Children
        {
            get
            {
                // Exposes the root as a one-item collection so a tree control can bind to it;
                // before Initialize it yields nothing.
                if (Root != null)
                {
                    yield return Root;
                }
            }
        }

        public Concept CreatedConcept { get; private set; }

        #endregion

        #region IDataErrorInfo

        public string Error
        {
            get
            {
                IDataErrorInfo idei = this;
                // Parent errors take priority over type errors; an empty string, not null, means
                // the dialog is valid.
                return idei["SelectedParent"] ?? idei["SelectedConceptType"] ??
                string.Empty;
            }
        }

        public ParentViewModel Root { get; private set; }

        public ConceptTypeViewModel SelectedConceptType
        {
            get { return selectedConceptType; }
            set
            {
                // Filtering runs only when SetValue returns true and needs Root, so Initialize
                // must build Root before selecting a type.
                if (SetValue(ref selectedConceptType, value, () => SelectedConceptType))
                {
                    Root.Filter(SelectedConceptType.Type);
                }
            }
        }

        public ParentViewModel SelectedParent
        {
            get
            {
                return selectedParent;
            }
            set
            {
                SetValue(ref selectedParent, value, () => SelectedParent);
            }
        }

        public IEnumerable<ConceptTypeViewModel> Types { get; private set; }

        /// <summary>
        /// Checks all properties for an error.
        /// </summary>
        string IDataErrorInfo.this[string name]
        {
            get
            {
                // This first check applies only to SelectedParent: a missing parent is reported
                // before any validity check.
                switch (name)
                {
                    case "SelectedParent":
                        if (SelectedParent == null)
                        {
                            return this.GetLocalizedString(LocalizationKeys.ParentNotSpecified);
                        }
                        break;
                }

                switch (name)
                {
                    case "SelectedParent":
                    case "SelectedConceptType":
                        // A parent left invalid by the last Filter call is reported under both
                        // names, since changing either property can cause or clear the mismatch.
                        if (SelectedParent != null && !SelectedParent.IsValidParent)
                        {
                            return this.GetLocalizedString(LocalizationKeys.ConceptCannotBeAddedToSpecifiedParent);
                        }
                        break;
                }
                return null;
            }
        }
        #endregion

        #region Methods

        public override void Close()
        {
            if (DialogResult == DialogResult.OK)
            {
                // Only an OK result creates the concept, from the selected type and the selected
                // parent's concept; otherwise CreatedConcept is not set.
                CreatedConcept = (Concept)workspaceService.CreateConcept(SelectedConceptType.Type,
                    SelectedParent.Concept, null);
            }
            base.Close();
        }

        public void Initialize(ApplicationCore.IWorkspace root, Type conceptType, Concept parent = null)
        {
            // This query is deferred: every enumeration calls GetObjectTypes again and builds new
            // wrappers, and ConceptTypeViewModel's equality by Type lets them match earlier ones.
            Types =
                objectFactory.GetObjectTypes()
                    .Where(conceptType.IsAssignableFrom)
                    .Select(t => new ConceptTypeViewModel(t));

            Root = new ParentViewModel((CompositeConcept)root, parent);

            // Order matters: Root must exist before this setter filters it, and the filter must
            // run before the search for a valid parent. With no matching types this yields null.
            SelectedConceptType = Types.FirstOrDefault();

            SelectedParent = Root.FindFirstValidParent();
        }
        #endregion

        #region Overrides of DialogViewModel
        protected override bool CanSubmit()
        {
            return string.IsNullOrEmpty(Error);
        }
        #endregion
    }
}
