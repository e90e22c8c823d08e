/*
 * Hosts a file panel with a tree view on the left, pending-change and history views on the right
 * and a message pane below, all driven by one FileController. The constructors that take a root
 * create the controller, call BeforeEnter, hand it to every child tool, optionally fix the vessel,
 * then EnterTool fills the vessel and client combo boxes. Choosing a vessel sets the controller's
 * VesselID and re-queries all files, choosing a client filters the pending-changes tool, and
 * choosing a tree node filters the history tool. Through IMessage, which the controller receives
 * as its message provider, it shows dialog boxes and appends colored lines to the message pane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    using GALDALOR.BRIX.Win.PLA;
    using GALDALOR.BRIX.Basis;

    public partial class FileManager : CtrlToolBase, GALDALOR.Nauticus.Hull.FileHandler.IMessage
    {
        /// <summary>
        /// Shared by every handler below; EnterTool and the event handlers use it without a null
        /// check, so it must be set through a root-taking constructor or through Controller before
        /// they run.
        /// </summary>
        FileController _ctrl;

        /// <summary>
        /// Builds the layout only; no controller is created and EnterTool is not called here.
        /// </summary>
        public FileManager()
        {
            InitializeComponent();
            // Setting Checked from false to true raises CheckedChanged, so the pending-changes
            // view starts visible and docked to fill.
            toolStripButtonPendingChanges.Checked = true;
        }

        /// <summary>
        /// An empty vessel ID leaves the vessel list open to all vessels.
        /// </summary>
        public FileManager(string localRoot)
            : this("", localRoot, "Nauticus Hull")
        {
        }

        public FileManager(string localRoot, string fileType )
            : this("", localRoot, fileType)
        {
        }

        public FileManager( string vesselId, string localRoot, string fileType )
        {
            InitializeComponent();

            toolStripButtonPendingChanges.Checked = true;

            // BeforeEnter runs before the children receive the controller, and VesselID is set
            // before this control's EnterTool, so a given ID locks the vessel combo to that single
            // entry.
            _ctrl = new FileController(localRoot, fileType);
            _ctrl.BeforeEnter();
            EnterToolOfAllChilderen(this, _ctrl);
            if (!String.IsNullOrEmpty(vesselId))
            {
                _ctrl.VesselID = vesselId;
            }

            EnterTool();
        }

        /// <summary>
        /// Depth-first: a child's descendants are entered before the child itself, and every
        /// descendant that is a CtrlToolBase gets the same controller.
        /// </summary>
        private void EnterToolOfAllChilderen(Control control, IController ctrl)
        {
            foreach (Control child in control.Controls)
            {
                EnterToolOfAllChilderen(child, ctrl);

                CtrlToolBase tool = child as CtrlToolBase;

                if (tool != null)
                {
                    tool.Controller = ctrl;
                    tool.EnterTool();
                }
            }
        }

        /// <summary>
        /// The default is "true" and the comparison ignores case, so "True" enables the handler
        /// while any other value, such as "yes", disables it.
        /// </summary>
        public static bool UseFileHandler()
        {
            string useFileHandler = BxContext.GetStringValueFromAppSettings("UseFileHandler", "true");
            return (useFileHandler.ToLower() == "true");
        }

        /// <summary>
        /// The getter creates a default FileController on demand; the setter casts, so a controller
        /// of another type throws InvalidCastException.
        /// </summary>
        public override IController Controller
        {
            get
            {
                if (_ctrl == null)
                {
                    _ctrl = new FileController();
                }
                
                return _ctrl;
            }
            set
            {
                _ctrl = (FileController)value;
            }
        }

        public override void EnterTool()
        {
            this.splitterLower.BorderStyle = BorderStyle.None;

            if (UseFileHandler() == true)
            {
                _ctrl.MessageProvider = this;

                comboVesselID.Items.Clear();
                comboClient.Items.Clear();
                richTextBox1.Clear();
                try
                {
                    // An empty VesselID means no fixed vessel: the list then starts with "- All -"
                    // followed by the sorted vessels. Setting SelectedIndex from -1 to 0 raises
                    // SelectedIndexChanged, which triggers the first file query.
                    if (_ctrl.VesselID != "")
                    {
                        comboVesselID.Items.Add(_ctrl.VesselID);
                        comboVesselID.SelectedIndex = 0;
                        comboVesselID.Enabled = false;
                    }
                    else
                    {
                        comboVesselID.Items.Add("- All -");
                        List<string> sortableList = new List<string>(_ctrl.GetVessels());
                        sortableList.Sort();
                        comboVesselID.Items.AddRange(sortableList.ToArray());
                        comboVesselID.SelectedIndex = 0;
                    }
                    // Order matters: the current user sits at index 0 as the default and is where
                    // the divider handler snaps back, followed by "- All -", the divider and the
                    // other editors.
                    comboClient.Items.Add(_ctrl.UserName);
                    comboClient.Items.Add("- All -");
                    comboClient.Items.Add("------------------------");
                    comboClient.Items.AddRange(_ctrl.GetOtherEditors());
                    comboClient.SelectedIndex = 0;
                }
                catch (Exception exc)
                {
                    // Query failures go to the message pane instead of propagating, and
                    // base.EnterTool still runs afterwards.
                    this.Error("Query failed: " + exc.Message);
                }
                base.EnterTool();
            }
            else
            {
                // With the handler switched off, the pane shows a notice and the whole control is
                // disabled after base.EnterTool.
                richTextBox1.Clear();
                richTextBox1.AppendText("FileManager is only available in Client Server version.");
                base.EnterTool();
                this.Enabled = false;
            }
            
        }

        public override bool BeforeLeave()
        {
            return base.BeforeLeave();
        }

        /// <summary>
        /// Unlike Controller, this returns null instead of creating a controller.
        /// </summary>
        public FileHandlerComponent FileHandlerComponent
        {
            get
            {
                if (_ctrl == null)
                {
                    return null;
                }
                return _ctrl.FileHandlerComponent;
            }
        }


        #region IMessage Implementation
        public void ShowException(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Collects the message of the exception and of each nested inner exception, one per line;
        /// an outer "Save failed" wrapping "Access denied" gives two lines.
        /// </summary>
        public void ShowException(Exception exc, string heading)
        {
            System.Text.StringBuilder msg = new System.Text.StringBuilder();
            msg.AppendLine(exc.Message);
            Exception inner = exc.InnerException;
            while (inner != null)
            {
                msg.AppendLine(inner.Message);
                inner = inner.InnerException;
            }
            ShowException(msg.ToString(), heading);
        }

        public void ShowWarning(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowMessage(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public DialogResult QuestionYesNo(string msg, string heading)
        {
            return MessageBox.Show(msg, heading, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public DialogResult QuestionYesNoCancel(string msg, string heading)
        {
            return MessageBox.Show(msg, heading, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public void Error(string msg)
        {
            // Collapsing the selection first makes the back color apply at the caret, so the
            // appended line is highlighted in light salmon; Warning does the same with yellow.
            richTextBox1.SelectionLength = 0;
            richTextBox1.SelectionBackColor = Color.LightSalmon;
            richTextBox1.AppendText(msg + "\n");
            richTextBox1.SelectionLength = 0;
            richTextBox1.ScrollToCaret();

        }

        public void Warning(string msg)
        {
            richTextBox1.SelectionLength = 0;
            richTextBox1.SelectionBackColor = Color.Yellow;
            richTextBox1.AppendText(msg + "\n");
            richTextBox1.ScrollToCaret();

        }

        public void Message(string msg)
        {
            richTextBox1.AppendText(msg + "\n");
            richTextBox1.ScrollToCaret();
        }

        #endregion

        private void comboVesselID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "- All -" maps to an empty vessel ID, the same value EnterTool treats as no fixed
            // vessel.
            string vesselID = comboVesselID.SelectedItem.ToString();
            if (vesselID == "- All -")
            {
                vesselID = "";
            }
            _ctrl.VesselID = vesselID;

            RefreshData();

        }

        protected virtual void AfterRefresh()
        {
        }


        void RefreshData()
        {
            this.Cursor = Cursors.WaitCursor;
            _ctrl.QueryAllFiles();
            this.Cursor = Cursors.Default;
        }

        private void comboClient_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the divider snaps back to index 0, which raises this handler again and so
            // filters by the current user; "- All -" becomes an empty client filter.
            string client = comboClient.SelectedItem.ToString();
            if (client.StartsWith("--------"))
            {
                comboClient.SelectedIndex = 0;
                return;
            }
            if (client == "- All -")
            {
                pendingChangesTool1.Client = "";
            }
            else
            {
                pendingChangesTool1.Client = client;
            }
        }

        private void toolStripButtonPendingChanges_Click(object sender, EventArgs e)
        {

        }

        private void toolStripButtonChangesDone_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The two buttons act as a pair: checking one unchecks the other and swaps which tool is
        /// visible and fills the panel. Unchecking does nothing, so clicking the checked button
        /// again leaves both unchecked while the current view stays shown.
        /// </summary>
        private void toolStripButtonPendingChanges_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripButtonPendingChanges.Checked)
            {
                toolStripButtonChangesDone.Checked = false;
                pendingChangesTool1.Visible = true;
                historyTool1.Visible = false;
                historyTool1.Dock = DockStyle.None;
                pendingChangesTool1.Dock = DockStyle.Fill;
            }
        }

        private void toolStripButtonChangesDone_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripButtonChangesDone.Checked)
            {
                toolStripButtonPendingChanges.Checked = false;
                pendingChangesTool1.Visible = false;
                historyTool1.Visible = true;
                pendingChangesTool1.Dock = DockStyle.None;
                historyTool1.Dock = DockStyle.Fill;
            }
        }
        private void treeViewDB1_AfterSelect(object o, TreeViewEventArgs e)
        {
            // A root node, which has no parent, sets the history filter only when its name
            // equals the current vessel ID. Every other node always does.
            if (e.Node.Parent != null || e.Node.Name == _ctrl.VesselID)
            {
                // Projects changes tables - adding file filter
                historyTool1.FileFilter = e.Node.Name;
            }

        }

        private void treeViewDB1_RefreshData(object sender, EventArgs e)
        {
            // A refresh requested by the tree re-queries all files through the controller.
            RefreshData();
        }

        public void SetFileType(string fileType)
        {
            // The file type changes on the controller before the re-query so the query uses the
            // new type.
            _ctrl.SetFileType(fileType);
            RefreshData();

        }
    }
}
