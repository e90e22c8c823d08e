using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
      partial class ConfigureColumnSortTool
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxSortCriteria1 = new System.Windows.Forms.ComboBox();
            this.comboBoxSortCriteria2 = new System.Windows.Forms.ComboBox();
            this.comboBoxSortCriteria3 = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxSortDirection3 = new System.Windows.Forms.ComboBox();
            this.comboBoxSortDirection2 = new System.Windows.Forms.ComboBox();
            this.comboBoxSortDirection1 = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Sort list by:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "then by:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "then by:";
            // 
            // comboBoxSortCriteria1
            // 
            this.comboBoxSortCriteria1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortCriteria1.DropDownHeight = 500;
            this.comboBoxSortCriteria1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortCriteria1.FormattingEnabled = true;
            this.comboBoxSortCriteria1.IntegralHeight = false;
            this.comboBoxSortCriteria1.Location = new System.Drawing.Point(67, 3);
            this.comboBoxSortCriteria1.Name = "comboBoxSortCriteria1";
            this.comboBoxSortCriteria1.Size = new System.Drawing.Size(258, 21);
            this.comboBoxSortCriteria1.TabIndex = 3;
            this.comboBoxSortCriteria1.SelectedIndexChanged += new System.EventHandler(this.comboBoxSortCriteria1_SelectedIndexChanged);
            // 
            // comboBoxSortCriteria2
            // 
            this.comboBoxSortCriteria2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortCriteria2.DropDownHeight = 500;
            this.comboBoxSortCriteria2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortCriteria2.FormattingEnabled = true;
            this.comboBoxSortCriteria2.IntegralHeight = false;
            this.comboBoxSortCriteria2.Location = new System.Drawing.Point(67, 30);
            this.comboBoxSortCriteria2.Name = "comboBoxSortCriteria2";
            this.comboBoxSortCriteria2.Size = new System.Drawing.Size(258, 21);
            this.comboBoxSortCriteria2.TabIndex = 4;
            this.comboBoxSortCriteria2.SelectedIndexChanged += new System.EventHandler(this.comboBoxSortCriteria2_SelectedIndexChanged);
            // 
            // comboBoxSortCriteria3
            // 
            this.comboBoxSortCriteria3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortCriteria3.DropDownHeight = 500;
            this.comboBoxSortCriteria3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortCriteria3.FormattingEnabled = true;
            this.comboBoxSortCriteria3.IntegralHeight = false;
            this.comboBoxSortCriteria3.Location = new System.Drawing.Point(67, 57);
            this.comboBoxSortCriteria3.Name = "comboBoxSortCriteria3";
            this.comboBoxSortCriteria3.Size = new System.Drawing.Size(258, 21);
            this.comboBoxSortCriteria3.TabIndex = 5;
            this.comboBoxSortCriteria3.SelectedIndexChanged += new System.EventHandler(this.comboBoxSortCriteria3_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortDirection3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortDirection2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortCriteria3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortCriteria2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortCriteria1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSortDirection1, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(448, 88);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // comboBoxSortDirection3
            // 
            this.comboBoxSortDirection3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortDirection3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortDirection3.FormattingEnabled = true;
            this.comboBoxSortDirection3.Items.AddRange(new object[] {
            "Ascending",
            "Descending"});
            this.comboBoxSortDirection3.Location = new System.Drawing.Point(331, 57);
            this.comboBoxSortDirection3.Name = "comboBoxSortDirection3";
            this.comboBoxSortDirection3.Size = new System.Drawing.Size(114, 21);
            this.comboBoxSortDirection3.TabIndex = 8;
            // 
            // comboBoxSortDirection2
            // 
            this.comboBoxSortDirection2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortDirection2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortDirection2.FormattingEnabled = true;
            this.comboBoxSortDirection2.Items.AddRange(new object[] {
            "Ascending",
            "Descending"});
            this.comboBoxSortDirection2.Location = new System.Drawing.Point(331, 30);
            this.comboBoxSortDirection2.Name = "comboBoxSortDirection2";
            this.comboBoxSortDirection2.Size = new System.Drawing.Size(114, 21);
            this.comboBoxSortDirection2.TabIndex = 7;
            // 
            // comboBoxSortDirection1
            // 
            this.comboBoxSortDirection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSortDirection1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortDirection1.FormattingEnabled = true;
            this.comboBoxSortDirection1.Items.AddRange(new object[] {
            "Ascending",
            "Descending"});
            this.comboBoxSortDirection1.Location = new System.Drawing.Point(331, 3);
            this.comboBoxSortDirection1.Name = "comboBoxSortDirection1";
            this.comboBoxSortDirection1.Size = new System.Drawing.Size(114, 21);
            this.comboBoxSortDirection1.TabIndex = 6;
            // 
            // ConfigureColumnSortTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ConfigureColumnSortTool";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(464, 104);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

            }
            #endregion

      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.ComboBox comboBoxSortCriteria1;
      private System.Windows.Forms.ComboBox comboBoxSortCriteria2;
      private System.Windows.Forms.ComboBox comboBoxSortCriteria3;
      private TableLayoutPanel tableLayoutPanel1;
      private ComboBox comboBoxSortDirection3;
      private ComboBox comboBoxSortDirection2;
      private ComboBox comboBoxSortDirection1;
    }
}
