/*
 * A report concept that lives under a ReportsFolder, holds Section children and stores the
 * template path, output path and document metadata used when generating a Word document. Template
 * paths are stored through GetRelativePath against the workspace folder and turned back into
 * absolute ones by GetFullTemplateFileName. Generation runs through a registered concept action:
 * GenerateReport opens an undo scope and hands the report to an IReportGenerator resolved from the
 * workspace's container, which Section also uses.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(ReportsFolder))]
    [ValidConceptChildTypes(typeof(Section))]
    [ExportAsTemplate]
    public class Report : CompositeConcept
    {
        #region LocalizationKeys
        private enum LocalizationKeys
        {
            FileNameFilter,
            GenerateReport
        }

        #endregion

        static Report()
        {
            // Registers the GenerateReport action for all Report instances; CanGenerateReport
            // always allows it.
            ConceptAction.Register<Report>(LocalizationKeys.GenerateReport, (x) => x.GenerateReport(), (x) => x.CanGenerateReport());
        }

        public Report()
        {
        }

        public Report(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Only this constructor seeds the template, with the default template path, which may
            // copy the built-in template to disk first; the parameterless constructor leaves it
            // null.
            templateFileName = ReportTemplateUtilities.GetDefaultReportTemplateFile(PreferencesService, ApplicationConstants);
        }

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public string FileNameBasePath
        {
            get
            {
                // Null when the report is not in a workspace; otherwise the workspace's physical
                // path, which the TemplateFileName setter uses as its base.
                var workspace = GetWorkspace();
                return workspace == null ? null : ((Concept)workspace).GetPhysicalPath();
            }
        }

        /// <summary>
        /// Localized filter text for the template file picker named by FilterProperty.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string TemplateFileNameFilter => this.GetLocalizedString(LocalizationKeys.FileNameFilter);

        [InputFilePath]
        [FilterProperty("TemplateFileNameFilter")]
        [DefaultExtensionProperty("FileNameDefaultExtension")]
        [ExistingFile(true, "FileNameBasePath")]
        [Scriptable(true, true)]
        [DataMember]
        public string TemplateFileName
        {
            get
            {
                return templateFileName;
            }

            set
            {
                // The getter returns GetRelativePath's result against FileNameBasePath, not
                // necessarily the value set; GetFullTemplateFileName resolves it back.
                var relativePath = GetRelativePath(value, FileNameBasePath);
                SetValue(ref templateFileName, relativePath);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string OutputFileNameDefaultExtension
        {
            get
            {
                // Always ".docx", from GetFileNameDefaultExtension.
                return GetFileNameDefaultExtension();
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string OutputFileNameFilter
        {
            get
            {
                // Shares the localized FileNameFilter text with TemplateFileNameFilter, so both
                // file pickers use the same filter.
                return GetFileNameFilter();
            }
        }

        [OutputFilePath]
        [FilterProperty("OutputFileNameFilter")]
        [DefaultExtensionProperty("OutputFileNameDefaultExtension")]
        [Scriptable(true, true)]
        [DataMember]
        public string OutputFileName
        {
            get
            {
                return outputFileName;
            }

            set
            {
                // Stored as given, unlike TemplateFileName, which is passed through
                // GetRelativePath.
                SetValue(ref outputFileName, value);
            }
        }

        #endregion

        public string GetFullTemplateFileName()
        {
            var workspace = GetWorkspace();

            // The workspace check comes first, so a report outside a workspace throws even when no
            // template is set.
            if (workspace == null)
            {
                throw new System.InvalidOperationException(Name + " has not been added to the workspace.");
            }

            if (TemplateFileName == null)
            {
                // No template set gives null rather than an absolute path.
                return null;
            }

            return workspace.GetAbsolutePath(TemplateFileName);
        }

        public override bool CanAdd(System.Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Rejects any child type assignable to FolderType before the base checks, so reports
            // hold no folders.
            return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        public bool CanGenerateReport()
        {
            return true;
        }

        public void GenerateReport()
        {
            // The undo scope is completed only after the generator returns; if generation throws,
            // the scope is disposed without Complete.
            using (var scope = BeginInvokeMethodUndoScope(null, this, nameof(GenerateReport)))
            {
                // Passes null where GenerateReportFromSection passes its Section.
                GetReportGenerator().GenerateReport(this, null);
                scope.Complete();
            }
        }

        internal IReportGenerator GetReportGenerator()
        {
            // Needs the report to be in a workspace; the generator comes from that workspace's
            // container, not from this class.
            return ((IWorkspace)GetWorkspace()).GetContainerFacade().Resolve<IReportGenerator>();
        }

        protected string GetFileNameDefaultExtension()
        {
            return ".docx";
        }

        protected string GetFileNameFilter()
        {
            return this.GetLocalizedString(LocalizationKeys.FileNameFilter);
        }

        #region Properties

        /// <summary>
        /// Document metadata and layout options, each saved as a data member, scriptable and set
        /// through SetValue; strings start null and flags false.
        /// </summary>
        [DataMember][Scriptable(true, true)] public string Title { get { return title; } set { SetValue(ref title, value); } }
        [DataMember][Scriptable(true, true)] public string SubTitle { get { return subTitle; } set { SetValue(ref subTitle, value); } }
        [DataMember][Scriptable(true, true)] public string Revision { get { return revision; } set { SetValue(ref revision, value); } }
        [DataMember][Scriptable(true, true)] public string Date { get { return date; } set { SetValue(ref date, value); } }
        [DataMember][Scriptable(true, true)] public string Author { get { return author; } set { SetValue(ref author, value); } }
        [DataMember][Scriptable(true, true)] public string Company { get { return company; } set { SetValue(ref company, value); } }
        [DataMember][Scriptable(true, true)] public string Logo { get { return logo; } set { SetValue(ref logo, value); } }
        [DataMember][Scriptable(true, true)] public bool IncludeTableOfContents { get { return includeTableOfContents; } set { SetValue(ref includeTableOfContents, value); } }
        [DataMember][Scriptable(true, true)] public bool HeaderLevel1 { get { return headerLevel1; } set { SetValue(ref headerLevel1, value); } }
        [DataMember][Scriptable(true, true)] public bool HeaderLevel2 { get { return headerLevel2; } set { SetValue(ref headerLevel2, value); } }
        [DataMember][Scriptable(true, true)] public bool HeaderLevel3 { get { return headerLevel3; } set { SetValue(ref headerLevel3, value); } }
        [DataMember][Scriptable(true, true)] public string HeaderLeftText { get { return headerLeftText; } set { SetValue(ref headerLeftText, value); } }
        [DataMember][Scriptable(true, true)] public string HeaderCenterText { get { return headerCenterText; } set { SetValue(ref headerCenterText, value); } }
        [DataMember][Scriptable(true, true)] public string HeaderRightText { get { return headerRightText; } set { SetValue(ref headerRightText, value); } }
        [DataMember][Scriptable(true, true)] public string HeaderLogo { get { return headerLogo; } set { SetValue(ref headerLogo, value); } }
        [DataMember][Scriptable(true, true)] public string FooterLeftText { get { return footerLeftText; } set { SetValue(ref footerLeftText, value); } }
        [DataMember][Scriptable(true, true)] public string FooterCenterText { get { return footerCenterText; } set { SetValue(ref footerCenterText, value); } }
        [DataMember][Scriptable(true, true)] public string FooterRightText { get { return footerRightText; } set { SetValue(ref footerRightText, value); } }

        #endregion

        /// <summary>
        /// Backing fields for the properties above; templateFileName holds the setter's
        /// GetRelativePath result, or the path the constructor writes directly, bypassing the
        /// setter.
        /// </summary>
        private string outputFileName;
        private string templateFileName;
        private string title;
        private string subTitle;
        private string revision;
        private string date;
        private string author;
        private string company;
        private string logo;
        private bool includeTableOfContents;
        private bool headerLevel1;
        private bool headerLevel2;
        private bool headerLevel3;
        private string headerLeftText;
        private string headerCenterText;
        private string headerRightText;
        private string headerLogo;
        private string footerLeftText;
        private string footerCenterText;
        private string footerRightText;
    }
}
