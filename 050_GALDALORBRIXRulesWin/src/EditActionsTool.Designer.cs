namespace GALDALOR.BRIX.Rules.Win
{
    partial class EditActionsTool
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
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPre = new System.Windows.Forms.DataGridView();
            this.colPreActionsAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPreActionsComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripPre = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deletePreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.labelPreActions = new System.Windows.Forms.Label();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewTrue = new System.Windows.Forms.DataGridView();
            this.colTrueActionsAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTrueActionsComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripTrue = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSource2 = new System.Windows.Forms.BindingSource(this.components);
            this.labelTrueActions = new System.Windows.Forms.Label();
            this.dataGridViewFalse = new System.Windows.Forms.DataGridView();
            this.colFalseActionsAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFalseActionsComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripFalse = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSource3 = new System.Windows.Forms.BindingSource(this.components);
            this.labelFalseActions = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPre)).BeginInit();
            this.contextMenuStripPre.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrue)).BeginInit();
            this.contextMenuStripTrue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFalse)).BeginInit();
            this.contextMenuStripFalse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Size = new System.Drawing.Size(660, 596);
            this.splitContainer1.SplitterDistance = 472;
            this.splitContainer1.TabIndex = 8;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dataGridViewPre);
            this.splitContainer2.Panel1.Controls.Add(this.labelPreActions);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(472, 596);
            this.splitContainer2.SplitterDistance = 166;
            this.splitContainer2.TabIndex = 0;
            // 
            // dataGridViewPre
            // 
            this.dataGridViewPre.AllowDrop = true;
            this.dataGridViewPre.AutoGenerateColumns = false;
            this.dataGridViewPre.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewPre.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewPre.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPre.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPreActionsAction,
            this.colPreActionsComment});
            this.dataGridViewPre.ContextMenuStrip = this.contextMenuStripPre;
            this.dataGridViewPre.DataSource = this.bindingSource1;
            this.dataGridViewPre.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPre.Location = new System.Drawing.Point(0, 13);
            this.dataGridViewPre.Name = "dataGridViewPre";
            this.dataGridViewPre.Size = new System.Drawing.Size(472, 153);
            this.dataGridViewPre.TabIndex = 9;
            this.dataGridViewPre.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPre_CellValidated);
            this.dataGridViewPre.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewPre_CellValidating);
            this.dataGridViewPre.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewPre_DragDrop);
            this.dataGridViewPre.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridViewPre_DragEnter);
            // 
            // colPreActionsAction
            // 
            this.colPreActionsAction.DataPropertyName = "Expression";
            this.colPreActionsAction.HeaderText = "Action";
            this.colPreActionsAction.Name = "colPreActionsAction";
            // 
            // colPreActionsComment
            // 
            this.colPreActionsComment.DataPropertyName = "Comment";
            this.colPreActionsComment.HeaderText = "Comment";
            this.colPreActionsComment.Name = "colPreActionsComment";
            // 
            // contextMenuStripPre
            // 
            this.contextMenuStripPre.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deletePreToolStripMenuItem});
            this.contextMenuStripPre.Name = "contextMenuStrip1";
            this.contextMenuStripPre.Size = new System.Drawing.Size(106, 26);
            this.contextMenuStripPre.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPre_Opening);
            // 
            // deletePreToolStripMenuItem
            // 
            this.deletePreToolStripMenuItem.Image = global::GALDALOR.BRIX.Rules.Win.Properties.Resources.DeleteHS;
            this.deletePreToolStripMenuItem.Name = "deletePreToolStripMenuItem";
            this.deletePreToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deletePreToolStripMenuItem.Text = "Delete";
            this.deletePreToolStripMenuItem.Click += new System.EventHandler(this.deletePreToolStripMenuItem_Click);
            // 
            // bindingSource1
            // 
            this.bindingSource1.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.bindingSource1_ListChanged);
            // 
            // labelPreActions
            // 
            this.labelPreActions.AutoSize = true;
            this.labelPreActions.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPreActions.Location = new System.Drawing.Point(0, 0);
            this.labelPreActions.Name = "labelPreActions";
            this.labelPreActions.Size = new System.Drawing.Size(64, 13);
            this.labelPreActions.TabIndex = 0;
            this.labelPreActions.Text = "Pre Actions:";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.dataGridViewTrue);
            this.splitContainer3.Panel1.Controls.Add(this.labelTrueActions);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dataGridViewFalse);
            this.splitContainer3.Panel2.Controls.Add(this.labelFalseActions);
            this.splitContainer3.Size = new System.Drawing.Size(472, 426);
            this.splitContainer3.SplitterDistance = 166;
            this.splitContainer3.TabIndex = 0;
            // 
            // dataGridViewTrue
            // 
            this.dataGridViewTrue.AllowDrop = true;
            this.dataGridViewTrue.AutoGenerateColumns = false;
            this.dataGridViewTrue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewTrue.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewTrue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTrue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTrueActionsAction,
            this.colTrueActionsComment});
            this.dataGridViewTrue.ContextMenuStrip = this.contextMenuStripTrue;
            this.dataGridViewTrue.DataSource = this.bindingSource2;
            this.dataGridViewTrue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTrue.Location = new System.Drawing.Point(0, 13);
            this.dataGridViewTrue.Name = "dataGridViewTrue";
            this.dataGridViewTrue.Size = new System.Drawing.Size(472, 153);
            this.dataGridViewTrue.TabIndex = 10;
            this.dataGridViewTrue.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTrue_CellValidated);
            this.dataGridViewTrue.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewTrue_CellValidating);
            this.dataGridViewTrue.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewTrue_DragDrop);
            this.dataGridViewTrue.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridViewTrue_DragEnter);
            // 
            // colTrueActionsAction
            // 
            this.colTrueActionsAction.DataPropertyName = "Expression";
            this.colTrueActionsAction.HeaderText = "Action";
            this.colTrueActionsAction.Name = "colTrueActionsAction";
            // 
            // colTrueActionsComment
            // 
            this.colTrueActionsComment.DataPropertyName = "Comment";
            this.colTrueActionsComment.HeaderText = "Comment";
            this.colTrueActionsComment.Name = "colTrueActionsComment";
            // 
            // contextMenuStripTrue
            // 
            this.contextMenuStripTrue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteTrueToolStripMenuItem});
            this.contextMenuStripTrue.Name = "contextMenuStrip1";
            this.contextMenuStripTrue.Size = new System.Drawing.Size(106, 26);
            this.contextMenuStripTrue.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTrue_Opening);
            // 
            // deleteTrueToolStripMenuItem
            // 
            this.deleteTrueToolStripMenuItem.Image = global::GALDALOR.BRIX.Rules.Win.Properties.Resources.DeleteHS;
            this.deleteTrueToolStripMenuItem.Name = "deleteTrueToolStripMenuItem";
            this.deleteTrueToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deleteTrueToolStripMenuItem.Text = "Delete";
            this.deleteTrueToolStripMenuItem.Click += new System.EventHandler(this.deleteTrueToolStripMenuItem_Click);
            // 
            // bindingSource2
            // 
            this.bindingSource2.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.bindingSource2_ListChanged);
            // 
            // labelTrueActions
            // 
            this.labelTrueActions.AutoSize = true;
            this.labelTrueActions.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTrueActions.Location = new System.Drawing.Point(0, 0);
            this.labelTrueActions.Name = "labelTrueActions";
            this.labelTrueActions.Size = new System.Drawing.Size(70, 13);
            this.labelTrueActions.TabIndex = 1;
            this.labelTrueActions.Text = "True Actions:";
            // 
            // dataGridViewFalse
            // 
            this.dataGridViewFalse.AllowDrop = true;
            this.dataGridViewFalse.AutoGenerateColumns = false;
            this.dataGridViewFalse.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewFalse.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewFalse.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFalse.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFalseActionsAction,
            this.colFalseActionsComment});
            this.dataGridViewFalse.ContextMenuStrip = this.contextMenuStripFalse;
            this.dataGridViewFalse.DataSource = this.bindingSource3;
            this.dataGridViewFalse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewFalse.Location = new System.Drawing.Point(0, 13);
            this.dataGridViewFalse.Name = "dataGridViewFalse";
            this.dataGridViewFalse.Size = new System.Drawing.Size(472, 243);
            this.dataGridViewFalse.TabIndex = 10;
            this.dataGridViewFalse.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFalse_CellValidated);
            this.dataGridViewFalse.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewFalse_CellValidating);
            this.dataGridViewFalse.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewFalse_DragDrop);
            this.dataGridViewFalse.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridViewFalse_DragEnter);
            // 
            // colFalseActionsAction
            // 
            this.colFalseActionsAction.DataPropertyName = "Expression";
            this.colFalseActionsAction.HeaderText = "Action";
            this.colFalseActionsAction.Name = "colFalseActionsAction";
            // 
            // colFalseActionsComment
            // 
            this.colFalseActionsComment.DataPropertyName = "Comment";
            this.colFalseActionsComment.HeaderText = "Comment";
            this.colFalseActionsComment.Name = "colFalseActionsComment";
            // 
            // contextMenuStripFalse
            // 
            this.contextMenuStripFalse.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteFalseToolStripMenuItem});
            this.contextMenuStripFalse.Name = "contextMenuStrip1";
            this.contextMenuStripFalse.Size = new System.Drawing.Size(153, 48);
            this.contextMenuStripFalse.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFalse_Opening);
            // 
            // deleteFalseToolStripMenuItem
            // 
            this.deleteFalseToolStripMenuItem.Image = global::GALDALOR.BRIX.Rules.Win.Properties.Resources.DeleteHS;
            this.deleteFalseToolStripMenuItem.Name = "deleteFalseToolStripMenuItem";
            this.deleteFalseToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteFalseToolStripMenuItem.Text = "Delete";
            this.deleteFalseToolStripMenuItem.Click += new System.EventHandler(this.deleteFalseToolStripMenuItem_Click);
            // 
            // bindingSource3
            // 
            this.bindingSource3.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.bindingSource3_ListChanged);
            // 
            // labelFalseActions
            // 
            this.labelFalseActions.AutoSize = true;
            this.labelFalseActions.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFalseActions.Location = new System.Drawing.Point(0, 0);
            this.labelFalseActions.Name = "labelFalseActions";
            this.labelFalseActions.Size = new System.Drawing.Size(73, 13);
            this.labelFalseActions.TabIndex = 1;
            this.labelFalseActions.Text = "False Actions:";
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(0, 13);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(184, 583);
            this.treeView1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Drag variable to action";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // EditActionsTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "EditActionsTool";
            this.Size = new System.Drawing.Size(660, 596);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPre)).EndInit();
            this.contextMenuStripPre.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrue)).EndInit();
            this.contextMenuStripTrue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFalse)).EndInit();
            this.contextMenuStripFalse.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridView dataGridViewPre;
        private System.Windows.Forms.Label labelPreActions;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.DataGridView dataGridViewTrue;
        private System.Windows.Forms.Label labelTrueActions;
        private System.Windows.Forms.DataGridView dataGridViewFalse;
        private System.Windows.Forms.Label labelFalseActions;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.BindingSource bindingSource2;
        private System.Windows.Forms.BindingSource bindingSource3;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPreActionsAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPreActionsComment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTrueActionsAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTrueActionsComment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFalseActionsAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFalseActionsComment;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPre;
        private System.Windows.Forms.ToolStripMenuItem deletePreToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTrue;
        private System.Windows.Forms.ToolStripMenuItem deleteTrueToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripFalse;
        private System.Windows.Forms.ToolStripMenuItem deleteFalseToolStripMenuItem;
    }
}
