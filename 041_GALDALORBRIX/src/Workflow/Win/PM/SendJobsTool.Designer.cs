namespace GALDALOR.BRIX.Workflow.Win.PM
{
    partial class SendJobsTool
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.sendJobsLabel = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.iconColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.jobNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jobIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.roleColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.responsibleNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.messageColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendToLabel = new System.Windows.Forms.Label();
            this.commentLabel = new System.Windows.Forms.Label();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.responsibleSelector = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector();
            this.splitter1 = new System.Windows.Forms.Splitter();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // sendJobsLabel
            // 
            this.sendJobsLabel.AutoSize = true;
            this.sendJobsLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sendJobsLabel.Location = new System.Drawing.Point(3, 3);
            this.sendJobsLabel.Margin = new System.Windows.Forms.Padding(3);
            this.sendJobsLabel.Name = "sendJobsLabel";
            this.sendJobsLabel.Size = new System.Drawing.Size(37, 13);
            this.sendJobsLabel.TabIndex = 0;
            this.sendJobsLabel.Text = "&Jobs:";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iconColumn,
            this.jobNameColumn,
            this.jobIdColumn,
            this.roleColumn,
            this.responsibleNameColumn,
            this.messageImageColumn,
            this.messageColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.dataGridView.Location = new System.Drawing.Point(6, 22);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.ShowEditingIcon = false;
            this.dataGridView.Size = new System.Drawing.Size(623, 105);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            // 
            // iconColumn
            // 
            this.iconColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.iconColumn.HeaderText = "";
            this.iconColumn.Name = "iconColumn";
            this.iconColumn.ReadOnly = true;
            this.iconColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.iconColumn.Width = 35;
            // 
            // jobNameColumn
            // 
            this.jobNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.jobNameColumn.FillWeight = 50F;
            this.jobNameColumn.HeaderText = "Job";
            this.jobNameColumn.MinimumWidth = 80;
            this.jobNameColumn.Name = "jobNameColumn";
            this.jobNameColumn.ReadOnly = true;
            // 
            // jobIdColumn
            // 
            this.jobIdColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.jobIdColumn.FillWeight = 40F;
            this.jobIdColumn.HeaderText = "Job Id";
            this.jobIdColumn.MinimumWidth = 70;
            this.jobIdColumn.Name = "jobIdColumn";
            this.jobIdColumn.ReadOnly = true;
            // 
            // roleColumn
            // 
            this.roleColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.roleColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.roleColumn.FillWeight = 50F;
            this.roleColumn.HeaderText = "Role";
            this.roleColumn.MinimumWidth = 100;
            this.roleColumn.Name = "roleColumn";
            // 
            // responsibleNameColumn
            // 
            this.responsibleNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.responsibleNameColumn.FillWeight = 50F;
            this.responsibleNameColumn.HeaderText = "Responsible Name";
            this.responsibleNameColumn.MinimumWidth = 140;
            this.responsibleNameColumn.Name = "responsibleNameColumn";
            this.responsibleNameColumn.ReadOnly = true;
            // 
            // messageImageColumn
            // 
            this.messageImageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.messageImageColumn.HeaderText = "";
            this.messageImageColumn.Name = "messageImageColumn";
            this.messageImageColumn.ReadOnly = true;
            this.messageImageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.messageImageColumn.Width = 35;
            // 
            // messageColumn
            // 
            this.messageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.messageColumn.FillWeight = 350F;
            this.messageColumn.HeaderText = "Message";
            this.messageColumn.MinimumWidth = 80;
            this.messageColumn.Name = "messageColumn";
            this.messageColumn.ReadOnly = true;
            // 
            // sendToLabel
            // 
            this.sendToLabel.AutoSize = true;
            this.sendToLabel.Location = new System.Drawing.Point(3, 9);
            this.sendToLabel.Name = "sendToLabel";
            this.sendToLabel.Size = new System.Drawing.Size(26, 13);
            this.sendToLabel.TabIndex = 0;
            this.sendToLabel.Text = "To:";
            // 
            // commentLabel
            // 
            this.commentLabel.AutoSize = true;
            this.commentLabel.BackColor = System.Drawing.Color.White;
            this.commentLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.commentLabel.Location = new System.Drawing.Point(3, 84);
            this.commentLabel.Name = "commentLabel";
            this.commentLabel.Size = new System.Drawing.Size(68, 13);
            this.commentLabel.TabIndex = 2;
            this.commentLabel.Text = "&Comment:";
            // 
            // commentTextBox
            // 
            this.commentTextBox.AcceptsReturn = true;
            this.commentTextBox.AcceptsTab = true;
            this.commentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.commentTextBox.BackColor = System.Drawing.Color.White;
            this.commentTextBox.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.commentTextBox.ForeColor = System.Drawing.Color.Black;
            this.commentTextBox.Location = new System.Drawing.Point(6, 100);
            this.commentTextBox.MaxLength = 1024;
            this.commentTextBox.Multiline = true;
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.commentTextBox.Size = new System.Drawing.Size(619, 83);
            this.commentTextBox.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.dataGridView);
            this.panel1.Controls.Add(this.sendJobsLabel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(632, 130);
            this.panel1.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.commentTextBox);
            this.panel2.Controls.Add(this.sendToLabel);
            this.panel2.Controls.Add(this.commentLabel);
            this.panel2.Controls.Add(this.responsibleSelector);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 135);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(632, 186);
            this.panel2.TabIndex = 5;
            // 
            // responsibleSelector
            // 
            this.responsibleSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.responsibleSelector.AutoSearch = true;
            this.responsibleSelector.FindIDButtonText = "F&ind";
            this.responsibleSelector.FindNameButtonText = "Fi&nd";
            this.responsibleSelector.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.responsibleSelector.ForeColor = System.Drawing.Color.Black;
            this.responsibleSelector.InputFieldsLeftPosition = 103;
            this.responsibleSelector.LabelID = "Signat&ure:";
            this.responsibleSelector.LabelName = "Na&me:";
            this.responsibleSelector.Location = new System.Drawing.Point(6, 25);
            this.responsibleSelector.Name = "responsibleSelector";
            this.responsibleSelector.ShowMandatoryCue = true;
            this.responsibleSelector.Size = new System.Drawing.Size(619, 56);
            this.responsibleSelector.TabIndex = 1;
            this.responsibleSelector.TextID = "";
            this.responsibleSelector.TextID2 = "";
            this.responsibleSelector.TextName = "";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.White;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 130);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(632, 5);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // SendJobsTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel2);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.MinimumSize = new System.Drawing.Size(580, 250);
            this.Name = "SendJobsTool";
            this.Size = new System.Drawing.Size(632, 321);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label sendJobsLabel;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Label sendToLabel;
        private ResponsibleSelector responsibleSelector;
        private System.Windows.Forms.Label commentLabel;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.DataGridViewImageColumn iconColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn jobNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn jobIdColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn roleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn responsibleNameColumn;
        private System.Windows.Forms.DataGridViewImageColumn messageImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageColumn;
    }
}
