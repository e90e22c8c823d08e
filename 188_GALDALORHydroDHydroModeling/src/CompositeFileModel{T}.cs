/*
 * Base class for concepts that load a typed result T from the one file named by FileName, which is
 * stored relative to the workspace path. Loading runs LoadCore, then GetSourceFile, then the
 * subclass's LoadFile. LoadingCompleted then hands the result to OnLoadingCompleted and, when
 * CopyToWorkspace is on and the file lies outside the concept's physical folder, copies it there
 * through CopyFiles. When no load is running and loadedFileName differs from FileName, Update
 * starts a reload or reports a cleared file. The fault and cancel handlers reset loadedFileName
 * and request another update, and UpdateCore runs at the end of every Update.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    public abstract class CompositeFileModel<T> : CompositeFileModel, IInputOutputFileProvider where T : class
    {
        /// <summary>
        /// Holds the name that the last load finished with, faulted on, or was cleared to; Update
        /// reloads when it differs from FileName. It is null until the first of these and again
        /// after a cancel.
        /// </summary>
        private string loadedFileName;
        private string fileName;
        private bool copyToWorkspace;
        private const string DebugPrefix = "// ";

        protected abstract void CopyFiles(string sourceFile, string destinationPath, T results);

        protected CompositeFileModel()
        { }

        /// <summary>
        /// Only this constructor turns CopyToWorkspace on; the parameterless one leaves it false.
        /// </summary>
        protected CompositeFileModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.copyToWorkspace = true;
        }

        protected abstract string GetFileNameDefaultExtension();

        protected abstract string GetFileNameFilter();

        [DataMember]
        [Scriptable(true)]
        [InputFilePath, FilterProperty("FileNameFilter"), DefaultExtensionProperty("FileNameDefaultExtension")]
        [ExistingFile(true, "FileNameBasePath"), ValidationMethod("ValidateFileName")]
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                // The value is passed through GetRelativePath against FileNameBasePath before it
                // is stored, so GetFullFileName can rebuild the absolute path from the same base.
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
        public bool CopyToWorkspace
        {
            get { return this.copyToWorkspace; }
            set { this.SetValue(ref this.copyToWorkspace, value, PropertyChangedFlags.None, "CopyToWorkspace"); }
        }

        protected bool SilentLoading => true;

        public override bool CanReload()
        {
            // False while a load is running, when FileName is blank, or when the resolved file is
            // missing; with no base path GetFullFileName gives null, and File.Exists(null) is
            // false.
            return LoadingState != LoadingState.Loading && HasFileName() && File.Exists(this.GetFullFileName());
        }

        public virtual IEnumerable<string> GetArchiveFiles()
        {
            // Like GetInputFiles, this yields an entry only when HasFileName is true.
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
            // This model declares no output files, so the sequence is always empty.
            yield break;
        }

        /// <summary>
        /// Uses the file at its resolved location. Only when that file is missing and
        /// CopyToWorkspace is on does it fall back to a same-named copy in the concept's physical
        /// folder. If neither exists, the missing resolved path, or null without a base path, is
        /// returned unchanged and reaches LoadFile.
        /// </summary>
        protected internal string GetSourceFile()
        {
            var fullFileName = GetFullFileName();

            if (File.Exists(fullFileName) == false && this.CopyToWorkspace)
            {
                var fileName = Path.GetFileName(this.FileName);
                // Path.GetFileName returns null only for a null FileName; that case is turned into
                // InvalidOperationException.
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
        /// Copies one file into destinationPath, or into the physical folder when that is null,
        /// overwriting any existing file. A null sourcePath throws before the try block; any
        /// failure during the copy is traced and swallowed, so callers get no signal.
        /// </summary>
        protected void CopyFile(string sourcePath, string destinationPath)
        {
            var elapsed = Stopwatch.StartNew();
            if (sourcePath == null) throw new ArgumentNullException(nameof(sourcePath));

            if (destinationPath == null)
            {
                destinationPath = GetPhysicalPath();
            }

            try
            {
                var file = Path.GetFileName(sourcePath);
                var destinationFile = Path.Combine(destinationPath, file);

                // Clears read-only on an existing target so the overwrite can succeed, and clears
                // it again afterwards so the copy is not left read-only.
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
            // Null when the concept has no workspace, which makes GetFullFileName return null.
            return this.GetWorkspace()?.GetPhysicalPath();
        }

        public string GetFullFileName()
        {
            var basePath = this.GetFileNameBasePath();
            // With a null or empty base path there is nothing to resolve against, so null is
            // returned.
            if (!string.IsNullOrEmpty(basePath))
            {
                return PathUtilities.GetAbsolutePath(basePath, this.FileName);
            }

            return null;
        }

        protected bool HasFileName()
        {
            // Whitespace-only names count as absent, so GetInputFiles, GetArchiveFiles and
            // CanReload treat them like null.
            return !string.IsNullOrWhiteSpace(this.FileName);
        }

        protected override object LoadCore(CancellationToken token)
        {
            var fileName = this.GetSourceFile();

            if (!this.SilentLoading)
            {
                this.TraceLine("");
                this.TraceLocalizedLine<FileModel>(LocalizationKeys.LoadingFromFile, this.Name, fileName);
            }

            var sw = Stopwatch.StartNew();

            var memoryBefore = System.Environment.WorkingSet;

            var result = this.LoadFile(fileName, token);
            var memoryAfter = System.Environment.WorkingSet;

            // Cancellation is checked only after LoadFile returns, so a cancelled load throws
            // instead of handing back its result.
            token.ThrowIfCancellationRequested();

            return result;
        }

        protected abstract T LoadFile(string sourceFile, CancellationToken token);

        protected override void LoadingCompleted(object result)
        {
            // Records loadedFileName first, so the RequestUpdate at the end sees FileName as
            // already loaded and starts no second load. The subclass receives the result before
            // the file is copied, and the base completion runs only after the copy.
            this.loadedFileName = this.FileName;
            this.LoadingState = LoadingState.Loaded;

            this.OnLoadingCompleted(result as T);

            var fileName = this.GetSourceFile();

            // Example: with physical folder C:\ws\m, the source C:\ws\m\a.dat counts as local and
            // is not copied, while D:\in\a.dat is copied. The directory is compared by exact
            // string equality.
            var isLocalFile = IsLocalFile(fileName);

            //Copy file to workspace
            if (this.CopyToWorkspace && !isLocalFile)
            {
                this.CreateDirectory();
                this.CopyFiles(fileName, this.GetPhysicalPath(), result as T);
            }

            base.LoadingCompleted(result);

            this.RequestUpdate();
        }

        private bool IsLocalFile(string path) =>
            path is not null && Path.GetDirectoryName(path) == GetPhysicalPath();

        /// <summary>
        /// Named by the ValidationMethod attribute on FileName; it accepts every value unless a
        /// subclass overrides it.
        /// </summary>
        public virtual ValidationResult ValidateFileName(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        protected abstract void OnLoadingCompleted(T result);

        /// <summary>
        /// Runs the base update first, then the reload check, then UpdateCore for subclasses.
        /// Example: changing FileName from a.dat to b.dat after a.dat has loaded starts Load.
        /// Clearing it to "" records the empty name and calls OnFileCleared without loading.
        /// </summary>
        protected override void Update(CancellationToken cancellationToken)
        {
            base.Update(cancellationToken);

            if (!this.IsLoading() && !string.Equals(this.loadedFileName, this.FileName))
            {
                if (!string.IsNullOrEmpty(this.FileName))
                {
                    try
                    {
                        // An exception thrown synchronously by Load goes to OnFileLoadError
                        // instead of propagating; loadedFileName is left unchanged on this path.
                        this.Load();
                    }
                    catch (Exception)
                    {
                        this.OnFileLoadError();
                    }
                }
                else
                {
                    this.loadedFileName = this.FileName;
                    this.OnFileCleared();
                }
            }

            this.UpdateCore(cancellationToken);
        }

        protected virtual void UpdateCore(CancellationToken cancellationToken)
        {
        }

        protected virtual void OnFileLoadError()
        {
        }

        protected virtual void OnFileCleared()
        {
        }

        protected override void LoadingFaulted(Exception e)
        {
            base.LoadingFaulted(e);
            // Marks the failing name as handled, so Update does not retry it until FileName
            // changes.
            this.loadedFileName = this.FileName;
            this.OnFileLoadError();
            this.RequestUpdate();
        }

        protected override void LoadingCanceled()
        {
            base.LoadingCanceled();
            // Resetting to null means the RequestUpdate below makes Update call Load again
            // whenever FileName is non-empty.
            this.loadedFileName = null;
            this.OnFileCleared();
            this.RequestUpdate();
        }
    }
}
