/*
 * A Windows Forms-side controller in front of a FileHandlerComponent. Most of its methods pass
 * straight through to the component, while it adds the current vessel ID, an administrator flag, a
 * message provider, and UI actions such as history dialogs and launching files. It exposes the
 * component's DataSet directly, and re-raises the component's update event with itself as the
 * sender. BeforeEnter reads the vessel ID from the tool context, and changing that ID clears the
 * shared DataSet. QueryAllFiles then loads rows for the current ID.
 */
namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;
    using GALDALOR.BRIX.Win.PLA;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.Versioning;
    using System.Windows.Forms;

    internal class FileController : ControllerBase
    {
        public delegate void DataUpdatedEventHandler(object o, EventArgs e);
        public event DataUpdatedEventHandler DataSetUpdatated;

        /// <summary>
        /// Nearly every operation is delegated to this component. The DataSet and the local root
        /// are held there, not in the controller.
        /// </summary>
        private FileHandlerComponent _fileHandler;
        private IMessage _msg;

        /// <summary>
        /// Set in Init from the user name or a configuration setting, and can be overridden through
        /// IsAdministrator.
        /// </summary>
        private bool _admin;

        /// <summary>
        /// Empty until BeforeEnter runs or a caller sets VesselID. QueryAllFiles passes it on to
        /// the component.
        /// </summary>
        private string _vesselID = "";

        public FileController()
        {
            _fileHandler = new FileHandlerComponent();

            Init();
        }

        public FileController(string localRoot, string fileType)
        {
            _fileHandler = new FileHandlerComponent(localRoot, fileType);

            Init();
        }

        private void Init()
        {
            // Both constructors run this subscription, so every component update reaches the
            // controller's own DataSetUpdatated listeners.
            _fileHandler.DataSetUpdatated += new FileHandlerComponent.DataUpdatedEventHandler(_fileHandler_DataSetUpdatated);

            // _msg is always null during construction, so this installs the default provider. That
            // default is kept only in the controller until MessageProvider also hands a provider
            // to the component.
            if (_msg == null)
            {
                _msg = new SimpleMessages();
            }

            // The user name is lower-cased, so any casing of a name starting with administrator
            // grants the flag. Otherwise the delete-permission setting decides.
            string username = BasisCommon.DefaultUserInfo.UserName.ToLower();
            if (username.StartsWith("administrator") || NauticusFileHandlerCF.FHH_AllowDeleteFiles())
                _admin = true;
        }

        private void _fileHandler_DataSetUpdatated(object o, EventArgs e)
        {
            OnDataSetUpdated(e);
        }

        protected virtual void OnDataSetUpdated(EventArgs e)
        {
            // Skips raising the event when there are no subscribers.
            if (DataSetUpdatated != null) {
                DataSetUpdatated(this,e);
            }
        }

        public override DataSet DataSet
        {
            get
            {
                return _fileHandler.DataSet;
            }
        }

        public FileHandlerComponent FileHandlerComponent
        {
            get
            {
                return _fileHandler;
            }
        }

        public string NoAccessMessage
        {
            get
            {
                if (_fileHandler == null)
                    return "File Handler not defined";
                return _fileHandler.NoAccessMessage;
            }
        }

        public override bool BeforeEnter()
        {
            // ReadToolContextString returns an empty string when the key is absent, so entering
            // without a VesselID clears a previously loaded DataSet.
            VesselID = this.ReadToolContextString("VesselID");

            return base.BeforeEnter();
        }

        public IMessage MessageProvider
        {
            set
            {
                // Null falls back to SimpleMessages, so _msg is never null when OpenFile and
                // OpenNotepad report errors.
                if (value == null)
                    _msg = new SimpleMessages();
                else
                    _msg = value;

                _fileHandler.MessageProvider = _msg;
            }
        }

        public IProgress ProgressProvider
        {
            set
            {
                _fileHandler.ProgressProvider = value;
            }
        }

        public string UserName
        {
            get
            {
                return _fileHandler.UserName;
            }
        }

        public string Client
        {
            get
            {
                return System.Environment.MachineName;
            }
        }

        public bool IsAdministrator
        {
            get
            {
                return _admin;
            }
            set
            {
                _admin = value;
            }
        }

        public string[] GetFiles()
        {
            ArrayList fileNames = new ArrayList();

            // Collects the Path of every row in the component's current DataSet. A missing DataSet
            // or no rows gives an empty array rather than null.
            DBFilesDS ds = _fileHandler.DataSet;
            if (ds != null)
            {
                foreach (DBFilesDS.FilesRow row in ds.Files)
                {
                    fileNames.Add(row.Path);
                }
                if (fileNames.Count > 0)
                    return (string[])fileNames.ToArray(typeof(string));
            }

            return new string[0];
        }

        public string VesselID
        {
            get
            {
                return _vesselID;
            }
            set
            {
                // Only a change of ID clears the DataSet, dropping rows that belong to the
                // previous vessel. Assigning the same value keeps them.
                if (_vesselID != value)
                {
                    if (_fileHandler.DataSet != null)
                        _fileHandler.DataSet.Clear();
                }
                _vesselID = value;
            }
        }

        public string LocalRoot
        {
            get { return _fileHandler.LocalRoot; }
            set { _fileHandler.LocalRoot = value; }
        }


        public DBFilesDS.FilesRow GetFileRow(string fullDBname)
        {
            return _fileHandler.DataSet.Files.GetFileByPath(fullDBname);
        }

        public FileInfo GetLocalFile(string fullDBname)
        {
            // The database path is combined with LocalRoot. The file need not exist.
            FileInfo localFile = new FileInfo(Path.Combine(LocalRoot, fullDBname));
            return localFile;
        }

        internal FileStatus GetFileStatus(DBFilesDS.FilesRow file, out string infoStr)
        {
            infoStr = "";

            // A null row returns Unknown with an empty info string.
            if (file == null)
                return FileStatus.Unknown;

            FileInfo localFile = new FileInfo(Path.Combine(_fileHandler.LocalRoot, file.Path));

            // The row and its local file are handed to the component first, and the row's
            // StatusInfo and Status are read back afterwards.
            _fileHandler.UpdateFileStatus(file, localFile);
            infoStr = file.StatusInfo;
            return (FileStatus)file.Status;
        }

        public void QueryAllFiles()
        {
            _fileHandler.QueryFiles(_vesselID);
        }

        public string[] GetAllCurrentVessels()
        {
            return _fileHandler.GetLoadedVessels();
        }

        public string[] GetVessels()
        {
            return _fileHandler.GetVessels();
        }

        public string[] GetOtherEditors()
        {
            return _fileHandler.GetOtherEditors();
        }

        /// <summary>Add new files to our database, files must be under local source root.</summary>
        /// <param name="files"></param>
        public void AddFiles(string[] files, bool keepOpen)
        {
            _fileHandler.SubmitFiles(files,keepOpen);
        }

        public void AddFiles(string[] files, bool keepOpen, string comment)
        {
            _fileHandler.SubmitFiles(files, keepOpen, comment);
        }

        public void SyncToHeadRevision(DBFilesDS.FilesRow[] files)
        {
            // This overload never forces an overwrite. Use the two-argument overload to force one.
            _fileHandler.SyncToLatestVersion(files,false);
        }

        public void SyncToHeadRevision(DBFilesDS.FilesRow[] files, bool forceOverwrite)
        {
            _fileHandler.SyncToLatestVersion(files, forceOverwrite);
        }

        public void SyncToRevision(DBFilesDS.FilesRow[] files)
        {
            _fileHandler.SyncToVersionDialogue(files);
        }

        public void OpenForEdit(DBFilesDS.FilesRow[] files)
        {
            _fileHandler.OpenForEdit(files);
        }

        public bool HaveLocal(DBFilesDS.FilesRow file)
        {
            FileInfo fi = new FileInfo(Path.Combine(_fileHandler.LocalRoot, file.Path));
            return fi.Exists;
        }

        /// <summary>Remove update/error status from any files so we do a full sync instead to the latest revision.</summary>
        /// <param name="files"></param>
        public void RevertToHeadRevision(DBFilesDS.FilesRow[] files)
        {
            List<DBFilesDS.FilesRow> checkedFiles = new List<DBFilesDS.FilesRow>();
            foreach (DBFilesDS.FilesRow file in files) {
                // Rows marked Missing are deleted from the DataSet instead of being synced. All
                // other rows are synced with the force-overwrite flag set to true.
                if (!file.IsStatusNull() && file.Status == (int)FileStatus.Missing) {
                    file.Delete();
                }
                else
                    checkedFiles.Add(file);
            }

            _fileHandler.SyncToLatestVersion(checkedFiles.ToArray(),true);
        }

        private void CancelEdit(DBFilesDS.FilesRow file)
        {
            _fileHandler.CancelEdit(file);
        }

        /// <summary>Remove the file from the users client, so that they will not see it.</summary>
        /// <param name="files"></param>
        public void RemoveFromClient(DBFilesDS.FilesRow[] files)
        {
            _fileHandler.RemoveFromClient(files);
        }

        public void DeleteFiles(Guid[] fileVersions)
        {
            _fileHandler.DeleteFiles(fileVersions);
        }

        /// <summary>Override on what files to delete files (Which is "PHYSICAL:&lt;fileid&gt;").</summary>
        /// <param name="fileFilter"></param>
        public void DeleteFiles(string fileFilter)
        {
            _fileHandler.DeleteFiles(fileFilter);
        }

        public void ShowHistory(DBFilesDS.FilesRow file)
        {
            if (file == null)
                return;

            HistoryListForm form = new HistoryListForm();

            // Single quotes are doubled so they stay inside the quoted filter literal. For
            // example, a'b.txt gives the filter Path='a''b.txt'.
            string str = file.Path.Replace("'", "''");
            form.SetDataBinding(this._fileHandler.DataSet, "Path='" + str + "'", this._fileHandler);
            form.ShowDialog();
        }

        public void ShowHistory(string fileFilter)
        {
            HistoryListForm form = new HistoryListForm();
            // fileFilter is passed through unchanged, so callers must quote and escape it
            // themselves.
            form.SetDataBinding(this._fileHandler.DataSet, fileFilter, this._fileHandler);
            form.ShowDialog();
        }

        public void OpenNotepad(string file)
        {
            if (System.IO.File.Exists(file))
            {
                // Any failure to start the process is ignored without a message. Only a missing
                // file is reported.
                try
                {
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo = new System.Diagnostics.ProcessStartInfo("notepad.exe ", file);
                    p.Start();
                }
                catch
                {
                }
            }
            else
                _msg.Error("File does not exist. '" + file + "'");
        }

        public void OpenFile(string file)
        {
            if (System.IO.File.Exists(file))
            {
                try
                {
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    // Unlike OpenNotepad, the file path itself is the process target. Start
                    // failures are reported through the message provider.
                    p.StartInfo = new System.Diagnostics.ProcessStartInfo(file);
                    p.Start();
                }
                catch (Exception e)
                {
                    _msg.Error("Failed to open file '" + file + "'. " + e.Message);
                }
            }
            else
                _msg.Error("File does not exist. '" + file + "'");
        }

        public string ReadToolContextString(string key)
        {
            // A missing context or key gives an empty string. A value that is present is cast to
            // string, so a non-string value throws InvalidCastException.
            if (ToolContext != null && ToolContext.ContainsKey(key))
            {
                return (string)ToolContext[key].Value;
            }

            return "";
        }

        internal void SetFileType(string fileType)
        {
            _fileHandler.SetFileType(fileType);
        }


    }
}
