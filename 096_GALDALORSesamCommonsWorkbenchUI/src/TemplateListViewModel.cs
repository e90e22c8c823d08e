/*
 * Dialog view model for picking a concept template file that matches a given concept type.
 * Initialize must run before the dialog is shown: it stores the target type that validation uses
 * and fills the user-defined and built-in template lists. A selection in either list, or a file
 * chosen with the browse command, ends up in SelectedTemplateFile. IDataErrorInfo checks that file
 * by importing it and comparing its concept type, and CanSubmit also requires that the file
 * exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class TemplateListViewModel : DialogViewModel, IDataErrorInfo
    {
        /// <summary>
        /// The only property name that the IDataErrorInfo indexer validates. It must match the
        /// SelectedTemplateFile property's name.
        /// </summary>
        private const string PropertyName = "SelectedTemplateFile";
        private readonly IApplicationConstants applicationConstants;
        private readonly IPreferencesService preferenceService;
        private readonly IConceptTemplateService conceptTemplateService;
        private readonly IOpenFileDialogService openFileDialogService;

        private string selectedTemplateFile;
        private ConceptTemplateItem selectedUserDefinedItem;
        private ConceptTemplateItem selectedBuiltInItem;
        /// <summary>
        /// Set by Initialize. Validation reads its FullName and Name.
        /// </summary>
        private Type targetType;

        public TemplateListViewModel(ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IPreferencesService preferencesService,
            IApplicationConstants applicationConstants,
            IConceptTemplateService conceptTemplateService,
            IOpenFileDialogService openFileDialogService)
            : base (localizationService, presentationPreferences, true)
        {
            // Minimum height is below the initial height, so the dialog can shrink vertically but
            // not horizontally.
            Width = 600;
            Height = 400;
            MinWidth = 600;
            MinHeight = 300;

            Title = this.GetLocalizedString(LocalizationKeys.Title);

            preferenceService = preferencesService;
            this.conceptTemplateService = conceptTemplateService;
            this.openFileDialogService = openFileDialogService;

            UserDefinedTemplates = new List<ConceptTemplateItem>();
            BuiltInTemplates = new List<ConceptTemplateItem>();

            this.applicationConstants = applicationConstants;

            // The browse command can always execute.
            BrowseTemplateCommand = new DelegateCommand(BrowseTemplate, () => true);
        }

        /// <summary>
        /// Gets the text for the user defined templates list header.
        /// </summary>
        public string UserDefinedTemplatesHeader
        {
            get { return this.GetLocalizedString(LocalizationKeys.UserDefinedTemplatesHeader); }
        }
        /// <summary>
        /// Gets the text for the built in templates list header.
        /// </summary>
        public string BuiltInTemplatesHeader
        {
            get { return this.GetLocalizedString(LocalizationKeys.BuiltInTemplatesHeader); }
        }
        /// <summary>
        /// Gets the text for the template file information.
        /// </summary>
        public string TemplatePathHeader
        {
            get { return this.GetLocalizedString(LocalizationKeys.TemplatePathHeader); }
        }

        /// <summary>
        /// Gets the visibility of the built in templates list.
        /// </summary>
        public Visibility BuiltInTemplatesVisibility
        {
            get
            {
                // Hides the built-in list when the executable's Templates folder holds no matching
                // templates.
                return (BuiltInTemplates.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #region UserDefinedTemplateProperties
        /// <summary>
        /// Gets or sets the selected user defined template item.
        /// </summary>
        public ConceptTemplateItem SelectedUserDefinedItem
        {
            get { return selectedUserDefinedItem; }
            set
            {
                // A null selection leaves SelectedTemplateFile unchanged. That way, when the view
                // clears this list because the other list was chosen, the path set by the other
                // list is kept.
                if (SetValue(ref selectedUserDefinedItem, value, ()=>SelectedUserDefinedItem))
                {
                    if (SelectedUserDefinedItem != null)
                    {
                        SelectedTemplateFile = SelectedUserDefinedItem.FileName;
                    }
                }
            }
        }

        /// <summary>
        /// List of user defined templates.
        /// </summary>
        public List<ConceptTemplateItem> UserDefinedTemplates { get; private set; }
        #endregion

        #region BuiltInTemplatesProperties

        /// <summary>
        /// Gets or sets the selected built in template item.
        /// </summary>
        public ConceptTemplateItem SelectedBuiltInItem
        {
            get { return selectedBuiltInItem; }
            set
            {
                // Mirrors the user-defined setter: only a non-null item replaces the selected
                // path.
                if (SetValue(ref selectedBuiltInItem, value, () => SelectedBuiltInItem))
                {
                    if (SelectedBuiltInItem != null)
                    {
                        SelectedTemplateFile = SelectedBuiltInItem.FileName;
                    }
                }
            }
        }

        public IList<ConceptTemplateItem> BuiltInTemplates
        {
            get;
            private set;
        }
        #endregion


        public ICommand BrowseTemplateCommand
        {
            get;
            private set;
        }
        public string BrowseMoreText
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.BrowseMoreText);
            }
        }

        public string SelectedTemplateFile
        {
            get { return selectedTemplateFile; }
            set { SetValue(ref selectedTemplateFile, value, () => SelectedTemplateFile); }
        }

        #region IDataErrorInfo

        public string Error
        {
            // Reuses the indexer for the one validated property and turns "no error" into an empty
            // string.
            get { var obj = (IDataErrorInfo)this; return obj[PropertyName] ?? string.Empty; }
        }

        string IDataErrorInfo.this[string name]
        {
            get
            {
                switch (name)
                {
                    // Valid only when the file imports and its concept type equals the target
                    // type. Otherwise the message names the target type.
                    case PropertyName:
                        if (IsTemplateOfType(targetType, SelectedTemplateFile))
                        {
                            return null;
                        }
                        return string.Format(this.GetLocalizedString(LocalizationKeys.SelectedTemplateIsNotForType), targetType.Name);
                    default:
                        break;
                }

                // Other property names never report an error.
                return null;
            }
        }
        #endregion

        public void Initialize(Type type)
        {
            targetType = type;

            // Collects matching templates from each configured folder, so one file reachable
            // through both folders can appear twice before the step below.
            GetConceptTemplateFolders().ForEach(
                x=>UserDefinedTemplates.AddRange(GetAllTemplateItemsForType(type, x)));

            // remove dupes
            UserDefinedTemplates = UserDefinedTemplates.DistinctBy(x => x.FileName).ToList();
            
            string excutableDirectory = ApplicationUtilities.GetExecutableDirectory();
            string builtInFolder = Path.Combine(excutableDirectory, "Templates");
            // Built-in templates are read from a "Templates" folder beside the executable. A
            // missing folder gives an empty list.
            BuiltInTemplates = GetAllTemplateItemsForType(type, builtInFolder);
        }

        protected override bool CanSubmit()
        {
            // All three must hold: a non-blank path, an existing file, and no validation error,
            // which means the file imports as the target type.
            return !string.IsNullOrWhiteSpace(SelectedTemplateFile) && File.Exists(SelectedTemplateFile) 
                && string.IsNullOrEmpty(((IDataErrorInfo)this).Error);
        }

        /// <summary>
        /// Returns false for a blank path, a missing file, or any exception thrown during import.
        /// The type name is compared case-sensitively with the type's FullName. Example:
        /// "A.B.Plate" matches A.B.Plate, but "Plate" does not.
        /// </summary>
        private bool IsTemplateOfType(Type type, string filePath)
        {
            IConceptTemplate template = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    template = conceptTemplateService.ImportTemplate(filePath);
                }
            }
            catch
            {
            }
            return template != null && template.ConceptTypeName.Equals(type.FullName);
        }

        private void BrowseTemplate()
        {
            string extension = applicationConstants.ConceptTemplateExtension;
            openFileDialogService.DefaultExtension = extension;
            openFileDialogService.Filter = string.Format(
                this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), extension);

            // The initial folder is the current selection's directory; failing that, the
            // SaveModelPath preference; failing that, the default user template folder.
            string initialDirectory = null;
            if (!string.IsNullOrWhiteSpace(SelectedTemplateFile))
            {
                initialDirectory = Path.GetDirectoryName(selectedTemplateFile);
            }

            if (string.IsNullOrWhiteSpace(initialDirectory))
            {
                initialDirectory = preferenceService.Get<string>(PreferenceKeys.SaveModelPath);
            }

            if (string.IsNullOrWhiteSpace(initialDirectory))
            {
                initialDirectory = WorkspaceHelper.GetDefaultUserTemplateFolder(applicationConstants);
            }

            openFileDialogService.InitialDirectory = initialDirectory;

            if (openFileDialogService.ShowDialog()==true)
            {
                // Both list selections are cleared before the path is set. Clearing them leaves
                // the path as it is, so the browsed file is what remains selected.
                SelectedBuiltInItem = null;
                SelectedUserDefinedItem = null;

                SelectedTemplateFile = openFileDialogService.FileName;
            }
        }

        private List<ConceptTemplateItem> GetAllTemplateItemsForType(Type type, string folder)
        {
            DirectoryInfo di = new DirectoryInfo(folder);
            // A missing folder yields an empty list rather than an exception.
            if (!di.Exists)
            {
                return new List<ConceptTemplateItem>();
            }
            // Every file with the template extension is imported once to test its concept type, so
            // the listing costs one import per file.
            IEnumerable<FileInfo> files = di.EnumerateFiles("*" + applicationConstants.ConceptTemplateExtension);
            List<ConceptTemplateItem> templates = files.Where(x => IsTemplateOfType(type, x.FullName))
                .Select(y => new ConceptTemplateItem(y.Name, y.FullName)).ToList();
            return templates;
        }

        private IEnumerable<string> GetConceptTemplateFolders()
        {
            // Yields up to two folders, lazily: the user template folder, then the user-defined
            // folder preference. Empty entries are skipped.
            string defaultUserFolder = preferenceService.GetUserFolder(PreferenceKeys.SaveModelPath,
                applicationConstants.UserFolder, "Templates");

            if (!string.IsNullOrEmpty(defaultUserFolder))
                yield return defaultUserFolder;

            string userDefinedFolder = preferenceService.Get<string>(PreferenceKeys.UserDefinedUINodeFolder);

            if (!string.IsNullOrEmpty(userDefinedFolder))
                yield return userDefinedFolder;
        }

        #region Localizations

        /// <summary>
        /// Keys passed to GetLocalizedString for this dialog's texts.
        /// </summary>
        private enum LocalizationKeys
        {
            Title,
            TemplateFileFilter,
            BrowseMoreText,
            UserDefinedTemplatesHeader,
            BuiltInTemplatesHeader,
            TemplatePathHeader,
            SelectedTemplateIsNotForType,
        };

        #endregion
    }
}
