using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using Workflow = GALDALOR.BRIX.Workflow;

namespace GALDALOR.Nauticus.Hull.FileBase
{
    /// <summary>
    /// Base controller for hull tools that need a chosen vessel; it keeps the vessel's data file
    /// list as relative paths in the tool context.
    /// </summary>
    public abstract class HullControllerBase : ControllerBase
    {
        private List<string> _assosiatedFiles = new List<string>();

        protected string _vesselID = "";

        public override bool BeforeEnter() {
            string previousVesselID = _vesselID;
            _vesselID = ReadToolContextString("VesselID");
            if (_vesselID != previousVesselID) _vesselDir = null;

            // Entry is refused without a vessel ID, because VesselDir and every path conversion
            // depend on it.
            if (_vesselID == null || _vesselID == "") {
                MessageBox.Show("Please select vessel first.", "Nauticus Hull",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The list is rebuilt from the context on every entry, so files added but never saved
            // with SaveAssosiatedFileContext are dropped.
            _assosiatedFiles.Clear();

            string fileListStr = ReadToolContextString("HullFileRelVessel");
            if (fileListStr != null && fileListStr.Length > 0) {
                // Trim only strips the ends, so "a.xml; b.xml" keeps " b.xml" with its leading
                // space. A trailing ';' yields an empty entry.
                string[] arr = fileListStr.Trim().Split(';');
                _assosiatedFiles.AddRange(arr);
            }

            return base.BeforeEnter();
        }

        private VesselDirectory _vesselDir;

        /// <summary>
        /// ID of the current vessel.
        /// </summary>
        public string VesselID {
            get { return _vesselID; }
        }

        /// <summary>
        /// Contianer of vesselID; Wrappper for vessel directory.
        /// </summary>
        public VesselDirectory VesselDir {
            get {
                // The directory is created on first use for a non-empty vessel ID, and is
                // rebuilt when BeforeEnter reads a different ID.
                if (_vesselDir == null && _vesselID != "")
                    _vesselDir = new VesselDirectory(_vesselID);
                return _vesselDir;
            }
        }
        /// <summary>
        /// Add file to the assosiated file list.
        /// </summary>
        /// <param name="file">the file to add</param>
        public void AddAssosiatedFile(string file) {
            // Paths are stored relative to the vessel directory so that the same file given as
            // absolute or relative is not listed twice.
            file = VesselDir.GetRelativePath(file);
            if (!_assosiatedFiles.Contains(file))
                _assosiatedFiles.Add(file);
        }
        public void ClearAssosiatedFiles() {
            _assosiatedFiles.Clear();
        }
        public bool RemoveAssosiatedFile(string file) {
            file = VesselDir.GetRelativePath(file);
            if (_assosiatedFiles.Contains(file)) {
                _assosiatedFiles.Remove(file);
                return true;
            }
            return false;
        }
        public void SaveAssosiatedFileContext() {
            WriteToolContextString("HullFileRelVessel", AssosiatedFileListString());
        }
        private string AssosiatedFileListString() {
            StringBuilder sb = new StringBuilder();
            foreach (string file in _assosiatedFiles) {
                sb.Append(file + ";");
            }

            // The check drops the trailing ';'. With no files it gives "", so the context key is
            // written empty rather than left out.
            if (sb.Length > 1)
                return sb.ToString(0, sb.Length - 1);
            else
                return "";
        }

        // ---------------------------------------------------------------------------------------------------------
        #region ToolContext read/write

        /// <summary>
        /// Convinice method to read a value from a tool context.
        /// </summary>
        /// <param name="key">Main context to read.</param>
        /// <param name="subKey">The subkey as defined in the main context.</param>
        /// <returns></returns>
        protected string ReadToolContextSubString(string key, string subKey) {
            // The value under key is itself a comma separated key/value list, and subKey is looked
            // up inside it. A missing key or subkey gives an empty string.
            string subStr = BxContext.GetStringValueFromContext(key, ToolContext, string.Empty);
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
            string subStr = BxContext.GetStringValueFromContext(key, ToolContext, string.Empty);
            ContextPropertyCollection subContext = new ContextPropertyCollection();
            subContext.AddCommaSeparatedContext(subStr);
            // The whole sub list is read, changed and written back as one string, so the other
            // subkeys are kept.
            BxContext.UpdateValue(subContext, subKey, val);
            subStr = subContext.GetCommaSeparatedContext();

            BxContext.UpdateValue(ToolContext, key, subStr);
        }

        public string ReadToolContextString(string key) {
            if (ToolContext != null && ToolContext.ContainsKey(key))
                return (string)ToolContext[key].Value;
            else
                return "";
        }
        public void WriteToolContextString(string key, string value) {
            if (ToolContext != null) {
                if (ToolContext.ContainsKey(key)) {
                    ToolContext[key].Value = value;
                } else {
                    // A new key is added locally and also registered as a workflow data item, so
                    // it can be carried past this tool.
                    ToolContext.Add(key, new ContextProperty(key, value, PropertyType.String));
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
            Workflow.IWorkflowClient iwfclient = DesktopController as Workflow.IWorkflowClient;
            Workflow.IWorkflow iwf = DesktopController as Workflow.IWorkflow;
            // Nothing is registered unless the desktop controller is both a workflow and a
            // workflow client. An item that already exists on the current activity is left alone.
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

    }
}
