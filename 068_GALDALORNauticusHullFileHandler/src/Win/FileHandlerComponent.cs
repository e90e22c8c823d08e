/*
 * Wraps a NauticusFileHandlerCF facade for a Windows Forms front end. The constructor tries to
 * build the facade; if that throws, every action that needs it shows the stored reason through the
 * message provider and does nothing. Query, submit, sync, edit and delete calls go to the facade,
 * then patch or replace rows in the one DBFilesDS this component owns, and end by raising
 * DataSetUpdatated so bound views refresh. Actions on several files drive the optional progress
 * provider with one step per file. They report each file's error on its own rather than stopping
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    /// <summary>
    /// Holds the loaded file rows of one file type and runs the user's file actions through
    /// NauticusFileHandlerCF. When the file handler can't be reached, NoAccessMessage says why and
    /// the actions report that instead of running.
    /// </summary>
    public class FileHandlerComponent : Component
    {
        public delegate void DataUpdatedEventHandler(object o, EventArgs e);
        /// <summary>
        /// Raised at the end of each action that may have changed the rows. QueryFiles raises it
        /// even without access; the other gated actions return before reaching it.
        /// </summary>
        public event DataUpdatedEventHandler DataSetUpdatated;

        /// <summary>
        /// Null when the constructor failed; HasAccess tests this before any facade call.
        /// </summary>
        private readonly NauticusFileHandlerCF _facade;
        /// <summary>
        /// The same instance for the component's whole life: reloads clear and merge into it, so
        /// anything bound to DataSet stays attached.
        /// </summary>
        private readonly DBFilesDS _ds = new DBFilesDS();
        private readonly string _noAccess = "";
        private string _localRoot;
        private IMessage _msg = new SimpleMessages();
        /// <summary>
        /// May stay null; StartProgress, Step and StopProgress then do nothing.
        /// </summary>
        private IProgress _progress;

        public FileHandlerComponent()
            : this("", Constants.HullFileType)
        {
        }

        public FileHandlerComponent(string localRoot, string fileType)
        {
            _localRoot = localRoot;
            // A failing facade constructor is not rethrown, so the component can still be created
            // offline, and the exception text is kept for HasAccess to show.
            try
            {
                _facade = new NauticusFileHandlerCF(localRoot, fileType);
            }
            catch (Exception e)
            {
                _noAccess = "No access to File Handler. " + e.Message;
            }
        }

        public NauticusFileHandlerCF FileHandlerFacade { get { return _facade; } }

        public DBFilesDS DataSet { get { return _ds; } }

        /// <summary>"" when the file handler is reachable.</summary>
        public string NoAccessMessage { get { return _noAccess; } }

        /// <summary>
        /// Null falls back to a new SimpleMessages, so _msg is never null.
        /// </summary>
        public IMessage MessageProvider { set { _msg = value ?? new SimpleMessages(); } }

        public IProgress ProgressProvider { set { _progress = value; } }

        /// <summary>
        /// Empty without a connection.
        /// </summary>
        public string UserName { get { return _facade == null ? "" : _facade.UserClient; } }

        public string LocalRoot
        {
            get { return _localRoot; }
            set
            {
                _localRoot = value;
                // Passed on to the facade so that LocalFileOf and the facade resolve the same
                // local paths.
                if (_facade != null)
                    _facade.LocalRoot = value;
            }
        }

        public void SetFileType(string fileType)
        {
            if (HasAccess())
                _facade.SetFileType(fileType);
        }

        /// <summary>Without a connection the row is judged as offline, from the local file alone.</summary>
        public void UpdateFileStatus(DBFilesDS.FilesRow file, FileInfo localFile)
        {
            NauticusFileHandlerCF.UpdateFileStatus(file, localFile, _facade == null, UserName);
        }

        /// <summary>Replaces the loaded rows with every file of the vessel ("" for all vessels).</summary>
        public void QueryFiles(string vesselId)
        {
            if (HasAccess())
            {
                // The worker is only handed to QueryFilesToDS and is never started, so the query
                // runs here on the calling thread and this call blocks until the rows are loaded.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                DBFilesDS result = _facade.QueryFilesToDS(vesselId, worker, new DoWorkEventArgs(vesselId));
                // Clear then Merge keeps _ds the same object, and rows the query no longer returns
                // disappear.
                _ds.Clear();
                _ds.Merge(result);
            }
            OnDataSetUpdated();
        }

        /// <summary>
        /// The vessels of the loaded rows: the first folder of each path, split as GetRelativePath
        /// joins them.
        /// </summary>
        public string[] GetLoadedVessels()
        {
            List<string> vessels = new List<string>();
            foreach (DBFilesDS.FilesRow row in _ds.Files)
            {
                // For example, with '\' as separator "V1\Hull\a.dat" gives "V1". A path with no
                // separator gives "" and is skipped, and a repeated vessel keeps its first
                // position.
                int ix = row.Path.IndexOf(Path.DirectorySeparatorChar);
                string vessel = ix < 0 ? "" : row.Path.Substring(0, ix);
                if (vessel != "" && !vessels.Contains(vessel))
                    vessels.Add(vessel);
            }
            return vessels.ToArray();
        }

        public string[] GetVessels()
        {
            return _facade == null ? new string[0] : _facade.GetVessels();
        }

        /// <summary>The editors of the loaded rows other than this user.</summary>
        public string[] GetOtherEditors()
        {
            List<string> editors = new List<string>();
            foreach (DBFilesDS.FilesRow row in _ds.Files)
            {
                // Editors holds names joined by ';'. "u1;u2;" splits into u1, u2 and an empty
                // entry, which is dropped along with this user's own name and any repeats.
                foreach (string editor in row.Editors.Split(';'))
                {
                    if (editor != "" && editor != UserName && !editors.Contains(editor))
                        editors.Add(editor);
                }
            }
            return editors.ToArray();
        }

        /// <summary>Asks for the description and the files to upload, then uploads them.</summary>
        public void SubmitFiles(string[] files, bool keepOpen)
        {
            // The form gets this component and can change the file list and the keep-open flag
            // before OK; any other result uploads nothing.
            using (SubmitForm form = new SubmitForm(this))
            {
                form.User = UserName;
                form.Files = files;
                form.KeepOpen = keepOpen;
                if (form.ShowDialog() == DialogResult.OK)
                    SubmitFiles(form.Files, form.KeepOpen, form.Description);
            }
        }

        /// <summary>
        /// The dialog-free overload: every file gets the same comment.
        /// </summary>
        public void SubmitFiles(string[] files, bool keepOpen, string comment)
        {
            if (!HasAccess())
                return;
            StartProgress("Upload", files.Length);
            foreach (string file in files)
            {
                string err;
                // err is "" on success; a failure is reported and the loop goes on with the next
                // file.
                _facade.Submit(file, _ds, comment, keepOpen, false, out err);
                if (err != "")
                    _msg.Error(err);
                else
                    _msg.Message("Uploaded '" + file + "'.");
                // One step per file whatever the outcome, matching the count passed to
                // StartProgress.
                Step();
            }
            StopProgress();
            OnDataSetUpdated();
        }

        /// <summary>Whether the local file is a stored revision that is also the latest.</summary>
        public bool IsLatestVersion(string file)
        {
            if (!HasAccess())
                return false;
            FileInfo fi = new FileInfo(file);
            // Null when no row matches the file, which answers false.
            DBFilesDS.FilesRow row = _facade.QueryFile(fi, _ds);
            if (row == null)
                return false;
            // The status is recomputed against the local file before it is read, so a stale stored
            // status is not used.
            UpdateFileStatus(row, fi);
            FileStatus status = (FileStatus)row.Status;
            // The have-latest and edit-latest states both count, with or without their _E form.
            return status == FileStatus.HaveLatest || status == FileStatus.HaveLatest_E
                || status == FileStatus.EditLatest || status == FileStatus.EditLatest_E;
        }

        public void SyncToLatestVersion(DBFilesDS.FilesRow[] files, bool forceOverwrite)
        {
            if (!HasAccess())
                return;
            StartProgress("Sync", files.Length);
            // Revision 0 is passed for every file, where SyncToVersionDialogue passes the chosen
            // version number.
            foreach (DBFilesDS.FilesRow file in files)
                SyncToRevision(file, 0, forceOverwrite);
            StopProgress();
            OnDataSetUpdated();
        }

        /// <summary>Lets the user pick a revision from the files' history and syncs that file to it.</summary>
        public void SyncToVersionDialogue(DBFilesDS.FilesRow[] files)
        {
            if (!HasAccess() || files.Length == 0)
                return;
            List<string> paths = new List<string>();
            // Each path becomes a quoted literal for the row filter. Doubling any apostrophe keeps
            // it inside the quotes, for example a'b.dat becomes 'a''b.dat'.
            foreach (DBFilesDS.FilesRow file in files)
                paths.Add("'" + file.Path.Replace("'", "''") + "'");
            using (HistoryListForm form = new HistoryListForm())
            {
                form.SetDataBinding(_ds, "Path IN (" + string.Join(",", paths.ToArray()) + ")", this);
                if (form.ShowDialog() == DialogResult.OK && form.SelectedVersion != null)
                {
                    DBFilesDS.VersionsRow version = form.SelectedVersion;
                    // The chosen version's GroupOID finds its file row, and this sync always
                    // overwrites the local copy.
                    SyncToRevision(_ds.Files.GetFile(version.GroupOID), version.Version, true);
                    OnDataSetUpdated();
                }
            }
        }

        private void SyncToRevision(DBFilesDS.FilesRow file, int revision, bool forceOverwrite)
        {
            string err;
            // A failed sync with an empty err still reports a message naming the path.
            if (_facade.SyncToRevision(file.GroupOID, revision, forceOverwrite, out err))
                _msg.Message("Synced '" + file.Path + "'.");
            else
                _msg.Error(err != "" ? err : "Failed to sync '" + file.Path + "'.");
            // Also called from the dialog path, where no progress was started.
            Step();
        }

        public void OpenForEdit(DBFilesDS.FilesRow[] files)
        {
            if (!HasAccess())
                return;
            foreach (DBFilesDS.FilesRow file in files)
                file.Editors = _facade.OpenForEdit(file.GroupOID);
            OnDataSetUpdated();
        }

        public void CancelEdit(DBFilesDS.FilesRow file)
        {
            if (!HasAccess())
                return;
            _facade.CancelEdit(file.GroupOID, LocalFileOf(file));
            // Removes this user from the row's editors locally, matching the cancel just sent.
            file.Editors = file.OtherEditors(UserName);
            OnDataSetUpdated();
        }

        /// <summary>Deletes the local copies; a file this user has open for edit is closed first.</summary>
        public void RemoveFromClient(DBFilesDS.FilesRow[] files)
        {
            // Needs no connection: offline, no edit is cancelled and only the local file is
            // deleted.
            foreach (DBFilesDS.FilesRow file in files)
            {
                FileInfo local = LocalFileOf(file);
                // Cancels only when this user has the file open for edit and the local copy
                // exists.
                if (_facade != null && file.IsEdit(UserName) && local.Exists)
                {
                    _facade.CancelEdit(file.GroupOID, local);
                    file.Editors = file.OtherEditors(UserName);
                }
                if (local.Exists)
                {
                    // FileInfo.Delete fails on a read-only file, so the flag is cleared first.
                    LocalFile.ClearReadOnly(local);
                    local.Delete();
                }
            }
            OnDataSetUpdated();
        }

        /// <summary>Deletes single revisions by their guid.</summary>
        public void DeleteFiles(Guid[] fileVersions)
        {
            if (!HasAccess())
                return;
            foreach (Guid oid in fileVersions)
            {
                // A revision row is removed from _ds only when the facade reports success; a guid
                // with no row in _ds is ignored.
                if (_facade.DeleteRevision(oid))
                {
                    DBFilesDS.VersionsRow row = _ds.Versions.GetVersion(oid);
                    if (row != null)
                        row.Delete();
                }
                else
                    _msg.Error("Failed to delete revision " + oid + ".");
            }
            OnDataSetUpdated();
        }

        /// <summary>Deletes every revision of the loaded files that match the row filter, after asking.</summary>
        public void DeleteFiles(string fileFilter)
        {
            if (!HasAccess())
                return;
            // fileFilter is a DataTable.Select expression over Files. Select returns an array, so
            // deleting rows inside the loop does not disturb the iteration.
            DataRow[] rows = _ds.Files.Select(fileFilter);
            // Nothing is asked when no row matches, and any answer but Yes stops.
            if (rows.Length == 0 || _msg.QuestionYesNo("Delete all revisions of " + rows.Length + " file(s) from the database?", "Delete") != DialogResult.Yes)
                return;
            foreach (DBFilesDS.FilesRow file in rows)
            {
                if (_facade.DeleteFile(file.GroupOID))
                {
                    // The file's version rows are marked deleted together with it.
                    foreach (DBFilesDS.VersionsRow version in file.GetVersionsRows())
                        version.Delete();
                    file.Delete();
                }
                else
                    _msg.Error("Failed to delete '" + file.Path + "'.");
            }
            // Commits the deletions so the marked rows leave the tables; files whose delete failed
            // stay as they were.
            _ds.AcceptChanges();
            OnDataSetUpdated();
        }

        private FileInfo LocalFileOf(DBFilesDS.FilesRow file)
        {
            // file.Path is relative to the local root: root C:\Data with V1\a.dat gives
            // C:\Data\V1\a.dat.
            return new FileInfo(Path.Combine(_localRoot, file.Path));
        }

        /// <summary>
        /// Shows _noAccess on each call without a facade, so every refused action tells the user
        /// why.
        /// </summary>
        private bool HasAccess()
        {
            if (_facade == null)
                _msg.Error(_noAccess);
            return _facade != null;
        }

        private void StartProgress(string description, int count)
        {
            if (_progress != null)
                _progress.Start(description, 0, count, 1);
        }

        private void Step()
        {
            if (_progress != null)
                _progress.PerformeStep();
        }

        private void StopProgress()
        {
            if (_progress != null)
                _progress.Stop();
        }

        /// <summary>
        /// Virtual so a subclass can extend or replace the notification.
        /// </summary>
        protected virtual void OnDataSetUpdated()
        {
            if (DataSetUpdatated != null)
                DataSetUpdatated(this, EventArgs.Empty);
        }
    }
}
