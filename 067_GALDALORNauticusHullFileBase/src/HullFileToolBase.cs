using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using GALDALOR.Nauticus.Hull.Basis;
using Workflow = GALDALOR.BRIX.Workflow;

namespace GALDALOR.Nauticus.Hull.FileBase
{
    /// <summary>
    /// Tool panel whose DataSet is backed by one XML source file per vessel. The first entry of the
    /// file list is always that source file.
    /// </summary>
    public class HullFileToolBase : CtrlToolBase
    {

        #region Fields
        /// <summary>
        /// List of files associated with this tool. 
        /// </summary>
        List<string> _fileList = new List<string>();
        /// <summary>
        /// File for saving data that is not actively being supported by the FileHandler.
        /// </summary>
        string _defaultSourceFile = "WFDepot\\UndefinedJobSource.xml";
        string _vesselID = "";
        bool _autoSaveOnLeave = false;
        bool _useIndividualSourceFile = true;

        /// <summary>
        /// Maintaining an internal flag for new file status.
        /// </summary>
        bool _isSourceFileNew = false;

        #endregion

        #region Initializers
        public HullFileToolBase():base(){
        }
        
        /// <summary>
        /// Initializing the HullFileToolBase 
        /// </summary>
        /// <param name="defaultSourceFile">Default file where to save the data. It will be postfixed with _N if there exist a file already</param>
        /// <param name="useIndividualSourceFile">Create a file for each tool instance, or use one default file</param>
        public void InitialiseHullFileToolBase(string defaultSourceFile, bool useIndividualSourceFile) {
            _useIndividualSourceFile = useIndividualSourceFile;
            _defaultSourceFile = defaultSourceFile;
            // The global auto save option replaces any value given to SetAutoSaveOnLeave before
            // this call.
            _autoSaveOnLeave = Options.ToolAutoSaveOnLeave();
        }

        #endregion

        #region IWorkflowControl event overrides

        /// <summary>
        /// Workflow has requested this tool to 'EnterTool'!
        /// </summary>
        public override void EnterTool() {
            string previousVesselID = _vesselID;
            _vesselID = ReadToolContextString("VesselID");
            if (_vesselID != previousVesselID) _vesselDir = null;
            if (_vesselID == null || _vesselID == "") {
                MessageBox.Show("Vessel is not defined. This tool have therefore been deactivated.", "HullFileToolBase",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Without a vessel the tool is disabled and left without loading, so
                // base.EnterTool is not called.
                Enabled = false;
                return;
            }
            _fileList.Clear();
            // The flag is cleared before SourceFile is read. The getter sets it again if it has to
            // create a new file, and then the sync step below is skipped.
            _isSourceFileNew = false;

            //Read files from tool context
            string fileListStr = ReadToolContextString("HullFileRelVessel");
            if (fileListStr != null && fileListStr.Length > 0) {
                string[] arr = fileListStr.Trim().Split(';');
                _fileList.AddRange(arr);
            }

            string file = SourceFile;
            // A file that is not in the local vessel directory is fetched through the file handler
            // before loading. A newly created dummy file has nothing to fetch.
            if (!_isSourceFileNew && !VesselDir.Contains(file) && VesselDir.UseFileHandler) {
                VesselDir.SyncToLatestVersion(file);
            }
            LoadDataSet(file);


            base.EnterTool();
        }

        /// <summary>
        /// Workflow has request the tool to 'LeaveTool'!
        /// </summary>
        /// <returns>false=no, true=yes</returns>
        public override bool BeforeLeave() {
            // Any veto from the base class wins before the save prompt is shown.
            bool canLeave = base.BeforeLeave();
            if (!canLeave) return canLeave;
            // Without a vessel nothing was loaded, so there is nothing to save or write back.
            if (_vesselID == null || _vesselID == "") return canLeave;

            //save data set
            if (Controller.DataSet.HasChanges()) {
                // The status only matters for the prompt. The auto save path ignores it and relies
                // on IsWriteable instead.
                VesselDirectory.SaveFileStatus status = VesselDir.FileSaveStatus(SourceFile);

                // With auto save, a failed write check only warns and the tool still leaves, so
                // the unsaved changes are lost.
                if (_autoSaveOnLeave) {
                    string errorMsg;
                    if (VesselDir.IsWriteable(SourceFile, true, out errorMsg))
                        SaveDataSet(SourceFile);
                    else
                        MessageBox.Show("Could not save file.\n" + errorMsg, SourceFile, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                } else {
                    string msg = "";
                    MessageBoxButtons button = MessageBoxButtons.YesNoCancel;
                    MessageBoxIcon icon = MessageBoxIcon.Question;
                    bool openForEdit = false;

                    // The buttons and text follow the file status. For ReadOnly the OK button
                    // returns neither Yes nor Cancel, so it falls into the discard branch below.
                    switch (status) {
                        case VesselDirectory.SaveFileStatus.MustOpenForEdit:
                            msg = "Data has changed, but the file is not in edit mode. \nDo you want to open the file for edit and save?";
                            button = MessageBoxButtons.YesNoCancel;
                            icon = MessageBoxIcon.Question;
                            openForEdit = true;
                            break;
                        case VesselDirectory.SaveFileStatus.ReadOnly:
                            msg = "Changed data will not be saved! The file is 'ReadOnly'.";
                            button = MessageBoxButtons.OKCancel;
                            icon = MessageBoxIcon.Exclamation;
                            break;
                        default:
                            msg = "Do you want to save?";
                            button = MessageBoxButtons.YesNoCancel;
                            icon = MessageBoxIcon.Question;
                            break;
                    }
                    DialogResult result = MessageBox.Show(msg, SourceFile, button, icon);

                    if (result == DialogResult.Yes) {
                        if (openForEdit) {
                            // If opening for edit fails, nothing is saved and the tool still
                            // leaves.
                            if (VesselDir.OpenForEdit(SourceFile))
                                SaveDataSet(SourceFile);
                        } else
                            SaveDataSet(SourceFile);
                    } else if (result == DialogResult.Cancel) {
                        // Cancel is the only path that keeps the user in the tool.
                        return false;
                    } else {
                        // When changes are discarded, a placeholder file made for a new tool is
                        // removed. Clearing entry 0 makes the next SourceFile read create a new
                        // file.
                        if (VesselDir.DeleteIfDummyFile(SourceFile)) {
                            _fileList[0] = "";
                        }
                    }
                }
            }
            else {
                // With no changes, an unused placeholder is removed in the same way, so empty
                // files do not build up in the vessel directory.
                if (VesselDir.DeleteIfDummyFile(SourceFile)) {
                    _fileList[0] = "";
                }
            }

            // The list is always written back, so a cleared source file is saved as an empty first
            // entry. For example, ";b.xml" is read back as "" and "b.xml".
            WriteToolContextString("HullFileRelVessel", GetFileListString());

            return canLeave;
        }

        private string GetFileListString() {
            StringBuilder sb = new StringBuilder();
            foreach (string file in _fileList) {
                sb.Append(file + ";");
            }
            // There is always at least one entry here, because SourceFile was read above, so the
            // length is never 0 when the trailing ';' is cut.
            return sb.ToString(0, sb.Length - 1);
        }
 
        /// <summary>
        /// F2+alt+ctrl => display tool info
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Only key down and system key down messages are handled. Alt combinations arrive as
            // system key down.
            if (msg.Msg == 0x100 || msg.Msg == 0x104) { // WM_KEYDOWN = 256, WM_SYSKEYDOWN = 260
                switch (keyData) {
                    case (Keys.Control | Keys.Alt | Keys.F2):
                        //Display tool info.
                        string infoMsg;
                        if (_fileList.Count > 0)
                            infoMsg = "This tool is assosiated with file " + _fileList[0];
                        else
                            infoMsg = "This tool is not assosiated any file!";

                        MessageBox.Show(infoMsg, "HullFileToolBase debug info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        // The context is edited on a copy and merged back only if the form is
                        // confirmed. Otherwise the live context is untouched.
                        ContextPropertyCollection conPropCol = Controller.ToolContext.Copy();
                        if (ContextPropertyCollection.ShowConfigureForm(ref conPropCol)) {
                            Controller.ToolContext.Clear();
                            Controller.ToolContext.MergeFrom(conPropCol);
                        }

                        break;
                }
            }

            // The key is always passed on to the base class, so the shortcut never swallows it.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Data set save/load methods
        /// <summary>
        /// Save the data set under name specified in this tool, as managed by the VesselDirectory class.
        /// </summary>
        protected void SaveDataSet() {
            SaveDataSet(SourceFile);
        }

        /// <summary>
        /// Save the data set under name specified as parameter.
        /// </summary>
        /// <param name="file">file to save to.</param>
        private void SaveDataSet(string file) {
            try {
                string path = VesselDir.GetAbsolutePath(file);
                // Write errors are reported in a message box and not thrown, so callers cannot
                // tell whether the save worked.
                if (Controller.DataSet != null) Controller.DataSet.WriteXml(path);
            }
            catch (Exception ex) {
                MessageBox.Show("Fail to save file.\n" + ex.Message, file, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }
        /// <summary>
        /// Load the data set file defined in this tool, as managed by the VesselDirectory class.
        /// </summary>
        private void LoadDataSet(string file) {
            string path = VesselDir.GetAbsolutePath(file);

            FileInfo fi = new FileInfo(path);
            // A missing or zero-length file, such as a new dummy file, gives an empty DataSet
            // rather than a parse error.
            if (fi.Exists && fi.Length > 0) {
                try {
                    // The file is read into a clone with the same schema and merged only on
                    // success, so a partial read does not leave mixed data.
                    DataSet readSet = Controller.DataSet.Clone();
                    readSet.ReadXml(path);
                    Controller.DataSet.Clear();
                    Controller.DataSet.Merge(readSet);
                    // AcceptChanges marks the loaded rows as unchanged, so HasChanges in
                    // BeforeLeave only reports edits made after loading.
                    Controller.DataSet.AcceptChanges();
                }
                catch (System.Xml.XmlException ex) {
                    // Only XML format errors are caught here. Other read errors, for example from
                    // the merge, are not.
                    MessageBox.Show(this, "Warning: XML source file was not of the correct format.\n" + ex.Message + "\n\n" + file,
                                    "HullFileToolBase", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Controller.DataSet.Clear();
                }
            } else {
                Controller.DataSet.Clear();
            }
        }


        #endregion

        #region Methods and properties - FileName Helpers

        private string MakeNewSourceFile() {
            string file;
            // In shared mode every instance uses the default file and no dummy file is created.
            if (!_useIndividualSourceFile)
                file = _defaultSourceFile;
            else {
                do {
                    file = VesselDir.MakeUniqueFileName(_defaultSourceFile);
                } while (!VesselDir.CreateDummyFile(file));
            }

            return file;
        }

        /// <summary>
        /// Should the class automaticaly save changes made to the data when leaving the tool.
        /// </summary>
        /// <param name="val">true to auto save.</param>
        public void SetAutoSaveOnLeave(bool val) {
            _autoSaveOnLeave = val;
        }
        /// <summary>
        /// Returns the sourcefile for the plugin, this will be the first in list
        /// </summary>
        public string SourceFile{
            get {
                string file = "";
                // Reading this property can create a file on disk and change the list, so it is
                // not a pure getter.
                if (_fileList.Count > 0 && _fileList[0] != null && _fileList[0].Length > 0) {
                    file = _fileList[0];
                } else {
                    file = MakeNewSourceFile();
                    _fileList.Insert(0, file);
                    // A newly created dummy file is marked as new, so EnterTool skips syncing a
                    // file that exists only locally. The shared default file is not new.
                    _isSourceFileNew = _useIndividualSourceFile;
                }

                return file;
            }
        }

        public string VesselID {
            get { return _vesselID; }
        }

        private VesselDirectory _vesselDir;
        public VesselDirectory VesselDir {
            get {
                if (_vesselDir == null && _vesselID != "")
                    _vesselDir = new VesselDirectory(_vesselID);

                return _vesselDir;
            }
        }
        #endregion

        #region Methods and properties - File list

        /// <summary>
        /// Add file to the list of assosiated files
        /// </summary>
        /// <param name="file"></param>
        public void AddFile(string file) {
            // As in the controller, paths are kept relative so duplicates are found whatever form
            // the path is given in.
            file = VesselDir.GetRelativePath(file);

            if (!_fileList.Contains(file))
                _fileList.Add(file);
        }

        #endregion

        #region ToolContext read/write

        /// <summary>
        /// Convinice method to read a value from a tool context.
        /// </summary>
        /// <param name="key">Main context to read.</param>
        /// <param name="subKey">The subkey as defined in the main context.</param>
        /// <returns></returns>
        protected string ReadToolContextSubString(string key, string subKey) {
            string subStr = BxContext.GetStringValueFromContext(key, Controller.ToolContext, string.Empty);
            ContextPropertyCollection subContext = new ContextPropertyCollection();
            subContext.AddCommaSeparatedContext(subStr);
            return BxContext.GetStringValueFromContext(subKey, subContext, string.Empty);
        }

        /// <summary>
        /// Nice convinice method to write a key/value to a key/subkey/value in a key/value tool context.
        /// </summary>
        /// <param name="key">The context to write to.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="val">The value of the subkey.</param>
        protected void WriteToolContextSubKey(string key, string subKey, string val) {
            string subStr = BxContext.GetStringValueFromContext(key, Controller.ToolContext, string.Empty);
            ContextPropertyCollection subContext = new ContextPropertyCollection();
            subContext.AddCommaSeparatedContext(subStr);
            BxContext.UpdateValue(subContext, subKey, val);
            subStr = subContext.GetCommaSeparatedContext();

            BxContext.UpdateValue(Controller.ToolContext, key, subStr);
        }

        protected string ReadToolContextString(string key) {
            if (Controller.ToolContext != null && Controller.ToolContext.ContainsKey(key))
                return (string)Controller.ToolContext[key].Value;
            else
                return "";
        }
        protected void WriteToolContextString(string key, string value) {
            if (Controller.ToolContext != null) {
                if (Controller.ToolContext.ContainsKey(key)) {
                    Controller.ToolContext[key].Value = value;
                } else {
                    Controller.ToolContext.Add(key, new ContextProperty(key, value, PropertyType.String));
                    CreateToolContextKey(key);
                }
            }
        }
        /// <summary>
        /// Create a context key. Workflow messy as usual. 
        /// </summary>
        /// <param name="key"></param>
        protected void CreateToolContextKey(string key) {
            string strval = "";
            Workflow.IWorkflowClient iwfclient = Controller.DesktopController as Workflow.IWorkflowClient;
            Workflow.IWorkflow iwf = Controller.DesktopController as Workflow.IWorkflow;
            if (iwf != null && iwfclient != null) {
                Workflow.DSWorkflow.CActivity thisActivity = iwfclient.GetCurrentActivity();
                Workflow.DSWorkflow.CDataItem foundActivityIOItem = Workflow.DataItemDSF.FindNamedDataItem(thisActivity, key, true);
                if (foundActivityIOItem == null) {
                    Workflow.DSWorkflow newActivityIOItem;
                    iwf.AddDataItem(thisActivity.C_OID, key, "Created runtime by HullFileToolBase", Workflow.UsageTypeEnum.Internal,
                        true, false, false, strval, strval, Guid.Empty, out newActivityIOItem);
                }
            }
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HullFileToolBase
            // 
            this.Name = "HullFileToolBase";
            this.Size = new System.Drawing.Size(336, 280);
            this.ResumeLayout(false);

        }
        #endregion 
    }
}
