/*
 * Dialog for choosing which files to upload and entering a description for them. The Files setter
 * fills a checked list. When the form is first shown, SkipUnchangedFiles decides which entries get
 * checked: either only those the manager reports as not at the latest version, or every entry that
 * exists on disk. The context menu can rerun either selection or clear all checks. The OK button
 * stays disabled while a status scan runs, and it needs both a description and at least one
 * checked file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.FileHandler;
using System.IO;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    public class SubmitForm : Form
    {
        /// <summary>
        /// May be null; then version status cannot be queried and every selection falls back to a
        /// file-existence check.
        /// </summary>
        private FileHandlerComponent _manager;
        /// <summary>
        /// Set by Cancel and polled on each pass of the CheckChanged loop, so a long scan ends
        /// early.
        /// </summary>
        private bool _stop = false;
        private bool _skipUnchanged = true;
        /// <summary>
        /// True while CheckChanged scans, which keeps OK disabled.
        /// </summary>
        private bool _updating = false;

        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelUser;
        private Label label3;
        private Label label2;
        private TextBox textBoxDescription;
        private CheckedListBox checkedListBox1;
        private Label labelInfo;
        private CheckBox checkBoxKeepOpen;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem excludeUnchangedFilesToolStripMenuItem;
        private ToolStripMenuItem includeAllToolStripMenuItem;
        private ToolStripMenuItem excludeAllToolStripMenuItem;
        private ProgressBar progressBar1;

        public SubmitForm(FileHandlerComponent manager)
            : this()
        {
            _manager = manager;
        }
        public SubmitForm()
        {
            InitializeComponent();
            checkedListBox1.Items.Clear();
        }

        public string User
        {
            get { return labelUser.Text; }
            set { labelUser.Text = value; }
        }

        public bool SkipUnchangedFiles
        {
            get { return _skipUnchanged; }
            set { _skipUnchanged = value; }
        }

        public bool KeepOpen
        {
            get { return checkBoxKeepOpen.Checked; }
            set { checkBoxKeepOpen.Checked = value; }
        }

        public string Description
        {
            get { return textBoxDescription.Text; }
            set { textBoxDescription.Text = value; }
        }

        public string[] Files
        {
            get
            {
                // Returns only the checked entries; the cast to string holds because the setter
                // adds strings.
                string[] all = new string[checkedListBox1.CheckedItems.Count];
                checkedListBox1.CheckedItems.CopyTo(all, 0);
                return all;
            }
            set
            {
                checkedListBox1.Items.Clear();
                // Replaces the whole list; no entry is checked until Shown or a menu command runs.
                string[] all = LocalFile.GetAllFilesUnderPath(value);
                checkedListBox1.Items.AddRange(all);
            }
        }

        /// <summary>
        /// Checks each entry whose path exists as a file and unchecks the rest, so paths that have
        /// gone missing are never submitted.
        /// </summary>
        private void CheckAllExisting()
        {
            int count = 0;
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                if (System.IO.File.Exists(checkedListBox1.Items[i].ToString()))
                {
                    checkedListBox1.SetItemChecked(i, true);
                    count++;
                }
                else
                    checkedListBox1.SetItemChecked(i, false);
            }
            // Singular form covers both 0 and 1, e.g. 0 gives "0 file." and 3 gives "3 files.".
            if (count > 1)
                labelInfo.Text = count + " files.";
            else
                labelInfo.Text = count + " file.";
        }

        private void UnCheckAll()
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
                checkedListBox1.SetItemChecked(i, false);
            labelInfo.Text = "No files selected.";
        }

        /// <summary>
        /// Checks only entries the manager reports as not at the latest version, showing progress
        /// with one step per entry.
        /// </summary>
        private void CheckChanged()
        {
            if (_manager == null)
            {
                CheckAllExisting();
                return;
            }

            _updating = true;
            labelInfo.Text = "Checking file status: ";
            progressBar1.Maximum = checkedListBox1.Items.Count;
            progressBar1.Value = 0;
            progressBar1.Step = 1;
            progressBar1.Visible = true;
            int count = 0;
            int skip = 0;
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                progressBar1.PerformStep();
                // Pumps pending messages so a Cancel click can set _stop during the scan.
                Application.DoEvents();
                if (_stop)
                    return;
                if (!_manager.IsLatestVersion(checkedListBox1.Items[i].ToString()))
                {
                    checkedListBox1.SetItemChecked(i, true);
                    count++;
                }
                else
                {
                    checkedListBox1.SetItemChecked(i, false);
                    skip++;
                }
            }
            progressBar1.Visible = false;
            if (count > 1)
            {
                labelInfo.Text = count + " changed/new files. ";
            }
            else
            {
                labelInfo.Text = count + " changed/new file. ";
            }
            if (skip > 0)
            {
                if (skip > 1)
                    labelInfo.Text += "Skip " + skip + " unchanged files.";
                else
                    labelInfo.Text += "Skip " + skip + " unchanged file.";
            }
            _updating = false;
            EnableOK_Button();
            // Selecting the placeholder or empty text lets the user type over it directly.
            if (textBoxDescription.Text.Length == 0 || textBoxDescription.Text == "<enter description here>")
                textBoxDescription.SelectAll();
        }
        /// <summary>
        /// Once OK is enabled, only the scan, text and selection rules keep it on, so editing back
        /// to the placeholder does not disable it; the placeholder only blocks the first enabling.
        /// </summary>
        private void EnableOK_Button()
        {
            if (buttonOK.Enabled)
                buttonOK.Enabled = !_updating && textBoxDescription.Text.Length > 0 &&
                    checkedListBox1.CheckedIndices.Count > 0;
            else
                buttonOK.Enabled = !_updating && textBoxDescription.Text.Length > 0 &&
                    checkedListBox1.CheckedIndices.Count > 0 && 
                    textBoxDescription.Text != "<enter description here>";
        }

        private void excludeUnchangedFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckChanged();
        }

        private void includeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckAllExisting();
        }

        private void excludeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnCheckAll();
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Without a manager there is no version status, so that command is greyed out.
            excludeUnchangedFilesToolStripMenuItem.Enabled = _manager != null;
        }

        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            EnableOK_Button();
        }

        /// <summary>
        /// Runs the first selection after the form is visible, so the progress bar and the status
        /// text can show.
        /// </summary>
        private void SubmitForm_Shown(object sender, EventArgs e)
        {
            textBoxDescription.SelectAll();
            if (_skipUnchanged)
                CheckChanged();
            else
                CheckAllExisting();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Also closes a modal dialog with Cancel through DialogResult, so the scan loop exits
            // on its next pass.
            _stop = true;
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOK_Button();
        }

        /// <summary>
        /// Keyboard toggles of a check box do not change the selected index, so the OK state is
        /// refreshed here as well.
        /// </summary>
        private void checkedListBox1_KeyUp(object sender, KeyEventArgs e)
        {
            EnableOK_Button();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK starts disabled and the description starts with the placeholder text that
        /// EnableOK_Button compares against. Escape maps to Cancel and Enter to OK.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitForm));
            buttonOK = new Button();
            buttonCancel = new Button();
            labelUser = new Label();
            label3 = new Label();
            label2 = new Label();
            textBoxDescription = new TextBox();
            checkedListBox1 = new CheckedListBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            excludeUnchangedFilesToolStripMenuItem = new ToolStripMenuItem();
            includeAllToolStripMenuItem = new ToolStripMenuItem();
            excludeAllToolStripMenuItem = new ToolStripMenuItem();
            labelInfo = new Label();
            checkBoxKeepOpen = new CheckBox();
            progressBar1 = new ProgressBar();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Enabled = false;
            buttonOK.Location = new Point(438, 333);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 8;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(529, 333);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 10;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // labelUser
            // 
            labelUser.Location = new Point(79, 11);
            labelUser.Name = "labelUser";
            labelUser.Size = new Size(141, 13);
            labelUser.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(13, 11);
            label3.Name = "label3";
            label3.Size = new Size(32, 13);
            label3.TabIndex = 4;
            label3.Text = "User:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(13, 43);
            label2.Name = "label2";
            label2.Size = new Size(63, 13);
            label2.TabIndex = 6;
            label2.Text = "Description:";
            // 
            // textBoxDescription
            // 
            textBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxDescription.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            textBoxDescription.Location = new Point(82, 42);
            textBoxDescription.Multiline = true;
            textBoxDescription.Name = "textBoxDescription";
            textBoxDescription.Size = new Size(522, 138);
            textBoxDescription.TabIndex = 1;
            textBoxDescription.Text = "<enter description here>";
            textBoxDescription.TextChanged += new EventHandler(textBoxDescription_TextChanged);
            // 
            // checkedListBox1
            // 
            checkedListBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBox1.ContextMenuStrip = contextMenuStrip1;
            checkedListBox1.FormattingEnabled = true;
            checkedListBox1.Location = new Point(82, 186);
            checkedListBox1.MinimumSize = new Size(100, 50);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new Size(522, 124);
            checkedListBox1.TabIndex = 6;
            checkedListBox1.SelectedIndexChanged += new EventHandler(checkedListBox1_SelectedIndexChanged);
            checkedListBox1.KeyUp += new KeyEventHandler(checkedListBox1_KeyUp);
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                excludeUnchangedFilesToolStripMenuItem,
                includeAllToolStripMenuItem,
                excludeAllToolStripMenuItem});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(202, 70);
            contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip1_Opening);
            // 
            // excludeUnchangedFilesToolStripMenuItem
            // 
            excludeUnchangedFilesToolStripMenuItem.Name = "excludeUnchangedFilesToolStripMenuItem";
            excludeUnchangedFilesToolStripMenuItem.Size = new Size(201, 22);
            excludeUnchangedFilesToolStripMenuItem.Text = "Exclude &Unchanged files";
            excludeUnchangedFilesToolStripMenuItem.Click += new EventHandler(excludeUnchangedFilesToolStripMenuItem_Click);
            // 
            // includeAllToolStripMenuItem
            // 
            includeAllToolStripMenuItem.Name = "includeAllToolStripMenuItem";
            includeAllToolStripMenuItem.Size = new Size(201, 22);
            includeAllToolStripMenuItem.Text = "Include &All";
            includeAllToolStripMenuItem.Click += new EventHandler(includeAllToolStripMenuItem_Click);
            // 
            // excludeAllToolStripMenuItem
            // 
            excludeAllToolStripMenuItem.Name = "excludeAllToolStripMenuItem";
            excludeAllToolStripMenuItem.Size = new Size(201, 22);
            excludeAllToolStripMenuItem.Text = "&Exclude All";
            excludeAllToolStripMenuItem.Click += new EventHandler(excludeAllToolStripMenuItem_Click);
            // 
            // labelInfo
            // 
            labelInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelInfo.AutoSize = true;
            labelInfo.Location = new Point(79, 313);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(0, 13);
            labelInfo.TabIndex = 11;
            // 
            // checkBoxKeepOpen
            // 
            checkBoxKeepOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxKeepOpen.AutoSize = true;
            checkBoxKeepOpen.Location = new Point(82, 333);
            checkBoxKeepOpen.Name = "checkBoxKeepOpen";
            checkBoxKeepOpen.Size = new Size(116, 17);
            checkBoxKeepOpen.TabIndex = 12;
            checkBoxKeepOpen.Text = "Keep open for edit.";
            checkBoxKeepOpen.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            progressBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Location = new Point(234, 312);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(370, 14);
            progressBar1.TabIndex = 13;
            progressBar1.Visible = false;
            // 
            // SubmitForm
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            CancelButton = buttonCancel;
            ClientSize = new Size(616, 368);
            ControlBox = false;
            Controls.Add(progressBar1);
            Controls.Add(checkBoxKeepOpen);
            Controls.Add(labelInfo);
            Controls.Add(checkedListBox1);
            Controls.Add(textBoxDescription);
            Controls.Add(label2);
            Controls.Add(labelUser);
            Controls.Add(label3);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(390, 300);
            Name = "SubmitForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Upload files";
            Shown += new EventHandler(SubmitForm_Shown);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
