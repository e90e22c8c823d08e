namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    partial class TextResultCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextResultCtrl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tscbResultFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tscbCategory = new System.Windows.Forms.ToolStripComboBox();
            this.tscbConditions = new System.Windows.Forms.ToolStripComboBox();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.rtfResult = new GALDALOR.NMCP.Common.Win.NMCPRTFPrint();
            this.checkedListBoxConditions = new System.Windows.Forms.CheckedListBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscbResultFilter,
            this.tscbCategory,
            this.tscbConditions,
            this.btnPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(629, 25);
            this.toolStrip1.TabIndex = 8;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tscbResultFilter
            // 
            this.tscbResultFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbResultFilter.DropDownWidth = 150;
            this.tscbResultFilter.MaxDropDownItems = 14;
            this.tscbResultFilter.Name = "tscbResultFilter";
            this.tscbResultFilter.Size = new System.Drawing.Size(140, 25);
            this.tscbResultFilter.ToolTipText = "Select result filter";
            this.tscbResultFilter.SelectedIndexChanged += new System.EventHandler(this.tscbResultFilter_SelectedIndexChanged);
            // 
            // tscbCategory
            // 
            this.tscbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbCategory.DropDownWidth = 280;
            this.tscbCategory.MaxDropDownItems = 14;
            this.tscbCategory.Name = "tscbCategory";
            this.tscbCategory.Size = new System.Drawing.Size(260, 25);
            this.tscbCategory.Sorted = true;
            this.tscbCategory.ToolTipText = "Select result in text";
            this.tscbCategory.SelectedIndexChanged += new System.EventHandler(this.tscbCategory_SelectedIndexChanged);
            // 
            // tscbConditions
            // 
            this.tscbConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbConditions.Name = "tscbConditions";
            this.tscbConditions.Size = new System.Drawing.Size(180, 25);
            this.tscbConditions.ToolTipText = "Select operating condition(s)";
            this.tscbConditions.SelectedIndexChanged += new System.EventHandler(this.tscbConditions_SelectedIndexChanged);
            this.tscbConditions.Click += new System.EventHandler(this.tscbConditions_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 22);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // rtfResult
            // 
            this.rtfResult.AutoScroll = true;
            this.rtfResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfResult.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtfResult.Location = new System.Drawing.Point(0, 25);
            this.rtfResult.Name = "rtfResult";
            this.rtfResult.RichText = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1044{\\fonttbl{\\f0\\fnil\\fcharset0 Courier New;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.rtfResult.Size = new System.Drawing.Size(629, 387);
            this.rtfResult.TabIndex = 9;
            // 
            // checkedListBoxConditions
            // 
            this.checkedListBoxConditions.CheckOnClick = true;
            this.checkedListBoxConditions.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkedListBoxConditions.FormattingEnabled = true;
            this.checkedListBoxConditions.Location = new System.Drawing.Point(410, 24);
            this.checkedListBoxConditions.Name = "checkedListBoxConditions";
            this.checkedListBoxConditions.Size = new System.Drawing.Size(180, 20);
            this.checkedListBoxConditions.TabIndex = 10;
            this.checkedListBoxConditions.Visible = false;
            this.checkedListBoxConditions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxConditions_ItemCheck);
            this.checkedListBoxConditions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxConditions_MouseUp);
            // 
            // TextResultCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkedListBoxConditions);
            this.Controls.Add(this.rtfResult);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TextResultCtrl";
            this.Size = new System.Drawing.Size(629, 412);
            this.SizeChanged += new System.EventHandler(this.TextResultCtrl_SizeChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox tscbCategory;
        private System.Windows.Forms.ToolStripComboBox tscbConditions;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private GALDALOR.NMCP.Common.Win.NMCPRTFPrint rtfResult;
        private System.Windows.Forms.ToolStripComboBox tscbResultFilter;
        private System.Windows.Forms.CheckedListBox checkedListBoxConditions;
    }
}
