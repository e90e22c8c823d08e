using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.IO;
using PropertyTools.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// This concept represents a report
    /// </summary>
    [ExportAsTemplate]
    [RequiredParent(typeof(ReportsFolder))]
    [ValidConceptChildTypes(typeof(Section))]
    public class Report : CompositeConcept
    {
        #region Action Registry & LocalizationKeys

        [Flags]
        private enum LocalizationKeys
        {
            /// <summary>
            /// One filter string serves both the template picker and the output picker, and it
            /// matches any .doc* file.
            /// </summary>
            [LocalizationKey(null, "*.doc*|*.doc*|All files (*.*)|*.*")]
            FileNameFilter,

            GenerateReport
        }

        static Report()
        {
            ConceptAction.Register<Report>(
                LocalizationKeys.GenerateReport,
                r => r.GenerateReport(),
                r => r.CanGenerateReport());
        }
        #endregion

        #region Fields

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

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Report"/> class.
        /// </summary>
        public Report()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Report"/> class.
        /// </summary>
        /// <param name="parent">Parent of this report</param>
        /// <param name="name">name associated with this report</param>
        public Report(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // The template default comes from user preferences and application constants, and is
            // set only for reports made through this constructor; deserialized reports keep their
            // stored value.
            var templateHelper = new WorkspaceHelper(this.PreferencesService, this.ApplicationConstants);
            // The default is written to the field directly, which skips relative-path conversion
            // and change notification.
            templateFileName = templateHelper.GetDefaultReportTemplateFile(this.ApplicationConstants);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the FileName's base path.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public string FileNameBasePath
        {
            get
            {
                // With no workspace the base path is null, and the file attributes get no base
                // folder for relative paths.
                WorkspaceBase wb = GetWorkspace();
                if (wb == null)
                    return null;
                return wb.GetPhysicalPath();
            }
        }

        /// <summary>
        /// Gets the templates's filter string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public string TemplateFileNameFilter
        {
            get { return this.GetLocalizedString(LocalizationKeys.FileNameFilter); }
        }

        /// <summary>
        /// Gets or sets the filename of the template which is used when generating the report
        /// </summary>
        [FilterProperty("TemplateFileNameFilter")]
        [ExistingFile(true, "FileNameBasePath")]
        [InputFilePath]
        [DefaultExtensionProperty("FileNameDefaultExtension")]
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string TemplateFileName
        {
            get { return this.templateFileName; }
            set
            {
                // As with OutputFileName, the path is stored relative to the workspace folder;
                // while the report is not in a workspace the base path is null.
                var relativePath = this.GetRelativePath(value, this.FileNameBasePath);
                this.SetValue(ref this.templateFileName, relativePath, "TemplateFileName");
            }
        }
        
        /// <summary>
        /// Gets the default file name extension for the output file.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public string OutputFileNameDefaultExtension
        {
            get { return GetFileNameDefaultExtension(); }
        }

        /// <summary>
        /// Gets the fileFilter string for the output file. 
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public string OutputFileNameFilter
        {
            get { return GetFileNameFilter(); }
        }

        /// <summary>
        /// Gets or sets the filename of the generated report
        /// </summary>
        [FilterProperty("OutputFileNameFilter")]
        [DefaultExtensionProperty("OutputFileNameDefaultExtension")]
        [OutputFilePath]
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string OutputFileName
        {
            get { return this.outputFileName; }
            set
            {
                // The output path is kept relative, so GenerateReport has to resolve it against
                // the workspace before writing.
                var relativePath = this.GetRelativePath(value, this.FileNameBasePath);
                this.SetValue(ref this.outputFileName, relativePath, "OutputFileName");
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the effective path to the template file to use.
        /// </summary>
        /// <returns>A valid path.</returns>
        public string GetFullTemplateFileName()
        {
            WorkspaceBase wb = GetWorkspace();
            if (wb == null)
            {
                // The check comes before the null test, so a report outside any workspace throws
                // even when no template is set.
                throw new InvalidOperationException(Name + " has not been added to the workspace.");
            }
            // A null template is passed back as null rather than resolved, so callers must handle
            // having no template.
            if (TemplateFileName == null)
            {
                return null;
            }
            return wb.GetAbsolutePath(TemplateFileName);
        }

        /// <summary>
        /// Checks to see if the specified childType can be added as a child, throws
        /// an exception if specified.
        /// </summary>
        /// <remarks>
        /// This also takes ValidConceptChildTypesAttribute and RequiredParentAttribute into account.
        /// </remarks>
        /// <param name="childType">new type of child</param>
        /// <param name="throwException">if true throws an exception</param>
        /// <returns>true if new child type is valid for this parent</returns>
        public override bool CanAdd(System.Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Folder types are refused before the base checks run, so a report can never hold a
            // folder even when attributes would otherwise allow it.
            return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        #endregion

        #region Action Methods
        /// <summary>
        /// Records the action in the undo history and generates the report.
        /// </summary>
        public void GenerateReport()
        {
            // The call is recorded as a script command and committed as an empty undo scope before
            // generation starts, so the action shows in history even if generation then fails.
            var command = GetScriptBuilder().InvokeMethod(null, this, ExpressionUtilities.GetName(() => GenerateReport()));
            using (var transaction = this.BeginUndoScope(command))
            {
                // The scope is completed with no changes made inside it; the document is written
                // after the scope has closed, so undo never rolls back the generated file.
                transaction.Complete();
            }
            // A new generator is built on each call, so nothing carries over from one generation
            // to the next.
            var generator = new WordReportGenerator(this.LocalizationService, GetWorkspaceService());
            generator.GenerateReport(this);
        }

        /// <summary>
        /// Gets the file name's default extension.
        /// </summary>
        protected string GetFileNameDefaultExtension()
        {
            // The output is always a .docx file, matching the Open XML Word format the generator
            // writes.
            return ".docx";
        }

        /// <summary>
        /// Gets the filter string for the output file.
        /// </summary>
        protected string GetFileNameFilter()
        {
            return this.GetLocalizedString(LocalizationKeys.FileNameFilter);
        }

        /// <summary>
        /// Can GenerateReport. Always returns true.
        /// </summary>
        private bool CanGenerateReport()
        {
            // Generation is always offered; any missing settings come to light only during
            // generation.
            return true;
        }

        #endregion

        #region Scriptable Public Attributes

        /// <summary>
        /// Gets or sets the title of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Title
        {
            get { return this.title; }
            set { this.SetValue(ref this.title, value, "Title"); }
        }

        /// <summary>
        /// Gets or sets the sub-title of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string SubTitle
        {
            get { return this.subTitle; }
            set { this.SetValue(ref this.subTitle, value, "SubTitle"); }
        }

        /// <summary>
        /// Gets or sets the revision of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Revision
        {
            get { return this.revision; }
            set { this.SetValue(ref this.revision, value, "Revision"); }
        }

        /// <summary>
        /// Gets or sets the date of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Date
        {
            get { return this.date; }
            set { this.SetValue(ref this.date, value, "Date"); }
        }

        /// <summary>
        /// Gets or sets the author of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Author
        {
            get { return this.author; }
            set { this.SetValue(ref this.author, value, "Author"); }
        }

        /// <summary>
        /// Gets or sets the company of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Company
        {
            get { return this.company; }
            set { this.SetValue(ref this.company, value, "Company"); }
        }

        /// <summary>
        /// Gets or sets the logo of the report
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Logo
        {
            get { return this.logo; }
            set { this.SetValue(ref this.logo, value, "Logo"); }
        }

        /// <summary>
        /// Gets or sets whether to include table of contents in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public bool IncludeTableOfContents
        {
            get { return this.includeTableOfContents; }
            set { this.SetValue(ref this.includeTableOfContents, value, "IncludeTableOfContents"); }
        }

        /// <summary>
        /// Gets or sets whether to include header level 1 in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public bool HeaderLevel1
        {
            get { return this.headerLevel1; }
            set { this.SetValue(ref this.headerLevel1, value, "HeaderLevel1"); }
        }

        /// <summary>
        /// Gets or sets whether to include header level 2 in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public bool HeaderLevel2
        {
            get { return this.headerLevel2; }
            set { this.SetValue(ref this.headerLevel2, value, "HeaderLevel2"); }
        }

        /// <summary>
        /// Gets or sets whether to include header level 3 in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public bool HeaderLevel3
        {
            get { return this.headerLevel3; }
            set { this.SetValue(ref this.headerLevel3, value, "HeaderLevel3"); }
        }

        /// <summary>
        /// Gets or sets the text to appear in the left part of the header in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string HeaderLeftText
        {
            get { return this.headerLeftText; }
            set { this.SetValue(ref this.headerLeftText, value, "HeaderLeftText"); }
        }

        /// <summary>
        /// Gets or sets the text to appear in the centre part of the header in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string HeaderCenterText
        {
            get { return this.headerCenterText; }
            set { this.SetValue(ref this.headerCenterText, value, "HeaderCenterText"); }
        }

        /// <summary>
        /// Gets or sets the text to appear in the right part of the header in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string HeaderRightText
        {
            get { return this.headerRightText; }
            set { this.SetValue(ref this.headerRightText, value, "HeaderRightText"); }
        }

        /// <summary>
        /// Gets or sets the path to the header logo image file.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string HeaderLogo
        {
            get { return this.headerLogo; }
            // Unlike the other file properties, the header logo is stored exactly as given, with
            // no relative-path conversion.
            set
            {
                this.SetValue(ref this.headerLogo, value, "HeaderLogo");
            }
        }

        /// <summary>
        /// Gets or sets the text to appear in the left part of the footer in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string FooterLeftText
        {
            get { return this.footerLeftText; }
            set { this.SetValue(ref this.footerLeftText, value, "FooterLeftText"); }
        }

        /// <summary>
        /// Gets or sets the text to appear in the centre part of the footer in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string FooterCenterText
        {
            get { return this.footerCenterText; }
            set { this.SetValue(ref this.footerCenterText, value, "FooterCenterText"); }
        }

        /// <summary>
        /// Gets or sets the text to appear in the right part of the footer in the report.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string FooterRightText
        {
            get { return this.footerRightText;  }
            set { this.SetValue(ref this.footerRightText, value, "FooterRightText"); }
        }

        #endregion
    }
}
