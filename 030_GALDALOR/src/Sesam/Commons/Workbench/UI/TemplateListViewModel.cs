/*
 * Lets the user pick a concept template file for one target concept type, from user-defined
 * folders, from built-in templates in a Templates folder beside the executable, or from any file
 * chosen by browsing. Initialize records the target type and fills both lists with only those
 * files whose imported template names that type. Choosing an item in either list, or a browsed
 * file, funnels into SelectedTemplateFile, which IDataErrorInfo validates by importing the file
 * again; CanSubmit needs a non-blank, existing file and an empty Error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class TemplateListViewModel : DialogViewModel, IDataErrorInfo
    {
        private enum LocalizationKeys
        {
            Title,
            TemplateFileFilter,
            BrowseMoreText,
            UserDefinedTemplatesHeader,
            BuiltInTemplatesHeader,
            TemplatePathHeader,
            SelectedTemplateIsNotForType
        }

        /// <summary>
        /// Serves both as the name raised when SelectedTemplateFile changes and as the only key the
        /// IDataErrorInfo indexer validates, keeping the binding and its error tied to one
        /// property.
        /// </summary>
        private const string PropertyName = "SelectedTemplateFile";
        private string selectedTemplateFile;
        private ConceptTemplateItem selectedUserDefinedItem;
        private ConceptTemplateItem selectedBuiltInItem;
        private Type targetType;
        private readonly IApplicationConstants applicationConstants;
        private readonly IPreferencesService preferenceService;
        private readonly IConceptTemplateService conceptTemplateService;
        private readonly IOpenFileDialogService openFileDialogService;

        public TemplateListViewModel(
            ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IPreferencesService preferencesService,
            IApplicationConstants applicationConstants,
            IConceptTemplateService conceptTemplateService,
            IOpenFileDialogService openFileDialogService)
            : base(localizationService, presentationPreferences)
        {
            this.Width = 600;
            this.Height = 400;
            this.MinWidth = Width;
            this.MinHeight = 300;
            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.preferenceService = preferencesService;
            this.conceptTemplateService = conceptTemplateService;
            this.openFileDialogService = openFileDialogService;
            // Both lists start empty, so BuiltInTemplatesVisibility and bindings work before
            // Initialize replaces them.
            this.UserDefinedTemplates = new List<ConceptTemplateItem>();
            this.BuiltInTemplates = new List<ConceptTemplateItem>();
            this.applicationConstants = applicationConstants;
            this.BrowseTemplateCommand = new DelegateCommand(this.BrowseTemplate);
        }

        public string UserDefinedTemplatesHeader
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.UserDefinedTemplatesHeader);
            }
        }

        public string BuiltInTemplatesHeader
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.BuiltInTemplatesHeader);
            }
        }

        public string TemplatePathHeader
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.TemplatePathHeader);
            }
        }

        public System.Windows.Visibility BuiltInTemplatesVisibility
        {
            get
            {
                // Collapsed when no built-in template matched the target type, which hides that
                // section.
                return this.BuiltInTemplates.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public ConceptTemplateItem SelectedUserDefinedItem
        {
            get
            {
                return this.selectedUserDefinedItem;
            }

            set
            {
                // Only a changed, non-null item updates the file; clearing a selection to null
                // leaves SelectedTemplateFile as it was, which BrowseTemplate relies on.
                if (SetValue(ref this.selectedUserDefinedItem, value) && this.SelectedUserDefinedItem != null)
                {
                    this.SelectedTemplateFile = this.SelectedUserDefinedItem.FileName;
                }
            }
        }

        public ConceptTemplateItem SelectedBuiltInItem
        {
            get
            {
                return this.selectedBuiltInItem;
            }

            set
            {
                if (SetValue(ref this.selectedBuiltInItem, value) && this.SelectedBuiltInItem != null)
                {
                    this.SelectedTemplateFile = this.SelectedBuiltInItem.FileName;
                }
            }
        }

        public List<ConceptTemplateItem> UserDefinedTemplates { get; private set; }

        public IList<ConceptTemplateItem> BuiltInTemplates { get; private set; }

        public System.Windows.Input.ICommand BrowseTemplateCommand { get; private set; }

        public string BrowseMoreText
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.BrowseMoreText);
            }
        }

        public string SelectedTemplateFile
        {
            get
            {
                return this.selectedTemplateFile;
            }

            set
            {
                SetValue(ref this.selectedTemplateFile, value, PropertyName);
            }
        }

        public string Error
        {
            get
            {
                // Only SelectedTemplateFile is validated, so its message, or an empty string,
                // makes up the whole Error.
                return ((IDataErrorInfo)this)[PropertyName] ?? string.Empty;
            }
        }

        string IDataErrorInfo.this[string name]
        {
            get
            {
                // Each lookup imports the file again; a blank path, a missing or unreadable file,
                // or a template for another type all produce the message, formatted with the
                // target type's short Name.
                if (name == PropertyName && !this.IsTemplateOfType(this.targetType, this.SelectedTemplateFile))
                {
                    return string.Format(this.GetLocalizedString(LocalizationKeys.SelectedTemplateIsNotForType), this.targetType.Name);
                }

                return null;
            }
        }

        public void Initialize(Type type)
        {
            this.targetType = type;

            // The user folder comes first, then the shared folder, and each contributes the
            // matching templates it contains.
            this.GetConceptTemplateFolders()
                .ForEach(x => this.UserDefinedTemplates.AddRange(this.GetAllTemplateItemsForType(type, x)));

            // DistinctBy keeps the first item per FileName, so an entry found in the user folder
            // wins over one with the same FileName from the shared folder.
            this.UserDefinedTemplates = this.UserDefinedTemplates.DistinctBy(x => x.FileName).ToList();

            var result = System.IO.Path.Combine(ApplicationUtilities.GetExecutableDirectory(), "Templates");
            // A missing Templates folder yields an empty list, which collapses the built-in
            // section.
            this.BuiltInTemplates = this.GetAllTemplateItemsForType(type, result);
        }

        protected override bool CanSubmit()
        {
            var error = ((IDataErrorInfo)this).Error;

            return !string.IsNullOrWhiteSpace(this.SelectedTemplateFile)
                   && File.Exists(this.SelectedTemplateFile)
                   && string.IsNullOrEmpty(error);
        }

        private bool IsTemplateOfType(Type type, string filePath)
        {
            IConceptTemplate template = null;
            try
            {
                // The guard keeps blank and missing paths away from the importer, and any
                // exception the import throws is swallowed, so a broken file simply counts as not
                // matching.
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    template = this.conceptTemplateService.ImportTemplate(filePath);
                }
            }
            catch
            {
            }

            // The template's ConceptTypeName must equal the type's FullName exactly, so a template
            // made for a base or derived type does not match.
            return template != null && template.ConceptTypeName.Equals(type.FullName);
        }

        private void BrowseTemplate()
        {
            var extension = this.applicationConstants.ConceptTemplateExtension;
            this.openFileDialogService.DefaultExtension = extension;
            this.openFileDialogService.Filter = string.Format(this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), extension);

            string targetFolder = null;
            // The initial folder falls back in order: the folder of the current file, then the
            // user templates preference, then the default user template folder.
            if (!string.IsNullOrWhiteSpace(this.SelectedTemplateFile))
            {
                targetFolder = Path.GetDirectoryName(this.selectedTemplateFile);
            }

            if (string.IsNullOrWhiteSpace(targetFolder))
            {
                targetFolder = this.preferenceService.Get<string>(PreferenceKeys.UserTemplatesFolder);
            }

            if (string.IsNullOrWhiteSpace(targetFolder))
            {
                targetFolder = WorkspaceHelper.GetDefaultUserTemplateFolder(this.applicationConstants);
            }

            this.openFileDialogService.InitialDirectory = targetFolder;

            // ShowDialog returns a nullable bool, so only an explicit true counts as a confirmed
            // choice.
            if (this.openFileDialogService.ShowDialog() == true)
            {
                // Both list selections are cleared first; their setters leave the file alone for
                // null, so the browsed path assigned next is the one that remains.
                this.SelectedBuiltInItem = null;
                this.SelectedUserDefinedItem = null;
                this.SelectedTemplateFile = this.openFileDialogService.FileName;
            }
        }

        private List<ConceptTemplateItem> GetAllTemplateItemsForType(Type type, string folder)
        {
            var userDefinedDirectory = new DirectoryInfo(folder);
            try
            {
                // Files are matched by the template extension and kept only if importing them
                // yields the requested type; ToList forces the lazy enumeration inside the try, so
                // a missing folder is caught here.
                return userDefinedDirectory.EnumerateFiles("*" + this.applicationConstants.ConceptTemplateExtension)
                    .Where(x => this.IsTemplateOfType(type, x.FullName))
                    .Select(y => new ConceptTemplateItem(y.Name, y.FullName)).ToList();
            }
            catch (DirectoryNotFoundException)
            {
                // Only a missing folder is treated as empty; other IO errors propagate to the
                // caller.
                return new List<ConceptTemplateItem>();
            }
        }

        private IEnumerable<string> GetConceptTemplateFolders()
        {
            // The user folder is resolved from the UserTemplatesFolder preference, with the
            // application user folder and a Templates subfolder passed as further arguments.
            var dir = this.preferenceService.GetUserFolder(
                PreferenceKeys.UserTemplatesFolder,
                this.applicationConstants.UserFolder,
                "Templates");

            // Empty paths are skipped, so the sequence holds zero, one or two folders.
            if (!string.IsNullOrEmpty(dir))
            {
                yield return dir;
            }

            dir = this.preferenceService.Get<string>(PreferenceKeys.SharedTemplatesFolder);
            if (!string.IsNullOrEmpty(dir))
            {
                yield return dir;
            }
        }
    }
}
