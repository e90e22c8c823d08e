/*
 * Loadable concept bases that read a typed result from the one file named by FileName, kept
 * relative to the workspace path. Flags enable or disable editing of FileName and CopyToWorkspace.
 * LoadCore resolves the source with GetSourceFile and passes it to the subclass's LoadFile.
 * LoadingCompleted sets the state to Loaded, hands the result to OnLoadingCompleted, and copies
 * the file into the concept's physical folder through CopyFiles when CopyToWorkspace is on and the
 * file is not already there. The non-generic FileModel supplies the LocalizationKeys used in trace
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.HydroD.HydroModeling
{
    public abstract class FileModel : LoadableConcept
    {
        protected FileModel()
        {
        }

        protected FileModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Keys for localized trace text, passed to TraceLocalizedLine&lt;FileModel&gt;.
        /// </summary>
        protected enum LocalizationKeys
        {
            CopyingFiles,
            LoadingFromFile,
            LoadedFromFile,
            FileNotFound,
            AutoReloading,
            LoadingException
        }
    }

    public abstract class FileModel<T> : FileModel, IInputOutputFileProvider where T : class
    {
        private string fileName;
        private bool copyToWorkspace;
        private bool isFileNameEnabled;
        private bool isCopyToWorkspaceEnabled;
        private const string DebugPrefix = "// ";

        protected abstract void CopyFiles(string sourceFile, string destinationPath, T results);

        /// <summary>
        /// Both constructors enable editing of FileName and CopyToWorkspace, but only the parented
        /// one turns CopyToWorkspace on.
        /// </summary>
        protected FileModel()
        {
            this.IsFileNameEnabled = true;
            this.IsCopyToWorkspaceEnabled = true;
        }

        protected FileModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.copyToWorkspace = true;
            this.IsFileNameEnabled = true;
            this.IsCopyToWorkspaceEnabled = true;
        }

        protected abstract string GetFileNameDefaultExtension();

        protected abstract string GetFileNameFilter();

        /// <summary>
        /// FileName is required, and must exist under FileNameBasePath, only while
        /// IsFileNameEnabled is true; the same flag enables the property for editing.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [InputFilePath, FilterProperty("FileNameFilter"), DefaultExtensionProperty("FileNameDefaultExtension")]        
        [RequiredIf("IsFileNameEnabled", true), ExistingFileIf(true, "FileNameBasePath", "IsFileNameEnabled"), ValidationMethod("ValidateFileName"), EnableBy("IsFileNameEnabled")]
        public virtual string FileName
        {
            get { return this.fileName; }
            set
            {
                // Stored relative to FileNameBasePath through GetRelativePath, so GetFullFileName
                // can resolve it against the same base later.
                string value2 = GetRelativePath(value, this.FileNameBasePath);
                SetValue(ref this.fileName, value2, ExpressionUtilities.GetName<string>(() => this.FileName), PropertyChangedFlags.NoValidation | PropertyChangedFlags.AffectsResults);
            }
        }

        [Browsable(false), XmlIgnore]
        public string FileNameBasePath { get { return GetFileNameBasePath(); } }

        [Browsable(false), XmlIgnore]
        public string FileNameDefaultExtension { get { return GetFileNameDefaultExtension(); } }

        [Browsable(false), XmlIgnore]
        public string FileNameFilter { get { return GetFileNameFilter(); } }

        [DataMember]
        [Scriptable(true)]
        [EnableBy("IsCopyToWorkspaceEnabled")]
        public virtual bool CopyToWorkspace
        {
            get { return this.copyToWorkspace; }
            set { this.SetValue(ref this.copyToWorkspace, value, PropertyChangedFlags.None, "CopyToWorkspace"); }
        }

        /// <summary>
        /// Not serialized. The setter raises PropertyChanged on every assignment, even when the
        /// value is unchanged, and does not go through SetValue.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsFileNameEnabled
        {
            get { return this.isFileNameEnabled; }
            set
            {
                this.isFileNameEnabled = value;
                this.RaisePropertyChanged(nameof(this.IsFileNameEnabled));
            }
        }

        [Scriptable(false)]
        [XmlIgnore]
        public bool IsCopyToWorkspaceEnabled
        {
            get { return this.isCopyToWorkspaceEnabled; }
            set
            {
                this.isCopyToWorkspaceEnabled = value;
                this.RaisePropertyChanged(nameof(this.IsCopyToWorkspaceEnabled));
            }
        }

        protected bool SilentLoading => true;

        public override bool CanReload()
        {
            // False while a load is running, when FileName is blank, or when the resolved file is
            // missing, including when there is no base path and GetFullFileName is null.
            return LoadingState != LoadingState.Loading && HasFileName() && File.Exists(this.GetFullFileName());
        }

        public virtual IEnumerable<string> GetArchiveFiles()
        {
            if (HasFileName())
            {
                yield return this.GetSourceFile();
            }
        }

        public virtual IEnumerable<string> GetInputFiles()
        {
            if (HasFileName())
            {
                yield return this.GetSourceFile();
            }
        }

        public virtual IEnumerable<string> GetOutputFiles()
        {
            yield break;
        }

        /// <summary>
        /// Returns the resolved path, or, when that file is missing and CopyToWorkspace is on, an
        /// existing same-named copy in the physical folder. Otherwise the missing path, or null
        /// without a base path, is returned unchanged.
        /// </summary>
        protected internal string GetSourceFile()
        {
            var fullFileName = GetFullFileName();

            if (File.Exists(fullFileName) == false && this.CopyToWorkspace)
            {
                var fileName = Path.GetFileName(this.FileName);
                // Path.GetFileName gives null only for a null FileName, which becomes
                // InvalidOperationException here.
                if (fileName is null)
                    throw new InvalidOperationException("Invalid file name.");
                var destinationFile = Path.Combine(GetPhysicalPath(), fileName);
                if (File.Exists(destinationFile))
                {
                    fullFileName = destinationFile;
                }
            }

            return fullFileName;
        }

        /// <summary>
        /// A null sourcePath throws, and a null destinationPath means the physical folder. Copy
        /// failures inside the try block are only traced, so callers cannot tell whether the copy
        /// happened.
        /// </summary>
        protected void CopyFile(string sourcePath, string destinationPath)
        {           
            if (sourcePath == null)
            {
                throw new ArgumentNullException("sourcePath");
            }

            if (destinationPath == null)
            {
                destinationPath = GetPhysicalPath();
            }

            try
            {
                var file = Path.GetFileName(sourcePath);
                var destinationFile = Path.Combine(destinationPath, file);

                // Clearing read-only before the copy lets the overwrite succeed, and clearing it
                // after leaves the copy writable.
                FileHelper.RemoveReadOnlyAttribute(destinationFile);

                File.Copy(sourcePath, destinationFile, true);

                FileHelper.RemoveReadOnlyAttribute(destinationFile);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        protected string GetFileName()
        {
            if (this.FileName == null)
            {
                return null;
            }

            return Path.GetFileName(this.FileName);
        }

        protected virtual string GetFileNameBasePath()
        {
            // Null when the concept has no workspace.
            return this.GetWorkspace()?.GetPhysicalPath();
        }

        public string GetFullFileName()
        {
            var basePath = this.GetFileNameBasePath();
            // Without a base path there is nothing to resolve against, so null is returned and
            // CanReload becomes false.
            if (string.IsNullOrEmpty(basePath))
            {
                return null;
            }

            return PathUtilities.GetAbsolutePath(basePath, this.FileName);
        }

        protected bool HasFileName()
        {
            // Treats null, empty and whitespace-only names alike as no file.
            return !string.IsNullOrWhiteSpace(this.FileName);
        }

        protected override object LoadCore(CancellationToken token)
        {
            var fileName = this.GetSourceFile();

            if (!this.SilentLoading)
            {
                this.TraceLine("");
                this.TraceLocalizedLine<FileModel>(FileModel.LocalizationKeys.LoadingFromFile, this.Name, fileName);
            }

            var sw = Stopwatch.StartNew();

            var memoryBefore = System.Environment.WorkingSet;
            var result = this.LoadFile(fileName, token);
            var memoryAfter = System.Environment.WorkingSet;

            // Cancellation is checked only after LoadFile returns, so a cancelled load throws
            // instead of returning its result.
            token.ThrowIfCancellationRequested();

            return result;
        }

        protected abstract T LoadFile(string sourceFile, CancellationToken token);

        protected override void LoadingCompleted(object result)
        {
            this.LoadingState = LoadingState.Loaded;
            // The result is cast with as, so a result that is not a T reaches OnLoadingCompleted
            // and CopyFiles as null.
            this.OnLoadingCompleted(result as T);

            var fileName = this.GetSourceFile();
            // Example: with physical folder C:\ws\m, the source C:\ws\m\a.dat counts as local and
            // is not copied again, while D:\in\a.dat is copied. The directory match is an exact
            // string comparison.
            var isLocalFile = IsLocalFile(fileName);

            //Copy file to workspace
            if (this.CopyToWorkspace && !isLocalFile)
            {
                this.CreateDirectory();
                this.CopyFiles(fileName, this.GetPhysicalPath(), result as T);
            }

            base.LoadingCompleted(result);
        }

        private bool IsLocalFile(string path) =>
            path is not null && Path.GetDirectoryName(path) == GetPhysicalPath();

        /// <summary>
        /// Named by the ValidationMethod attribute on FileName, so every subclass must supply it.
        /// </summary>
        public abstract ValidationResult ValidateFileName(string propertyName, object value);

        protected abstract void OnLoadingCompleted(T result);
    }
}
