namespace GALDALOR.BRIX.Workflow.Win.PM
{
      partial class ConfigureColumnsTool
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
                  this.panelButtons = new System.Windows.Forms.Panel();
                  this.buttonDown = new System.Windows.Forms.Button();
                  this.buttonUp = new System.Windows.Forms.Button();
                  this.listView1 = new System.Windows.Forms.ListView();
                  this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
                  this.panelBottom = new System.Windows.Forms.Panel();
                  this.buttonReset = new System.Windows.Forms.Button();
                  this.panelButtons.SuspendLayout();
                  this.panelBottom.SuspendLayout();
                  this.SuspendLayout();
                  // 
                  // panelButtons
                  // 
                  this.panelButtons.Controls.Add(this.buttonDown);
                  this.panelButtons.Controls.Add(this.buttonUp);
                  this.panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
                  this.panelButtons.Location = new System.Drawing.Point(385, 4);
                  this.panelButtons.Name = "panelButtons";
                  this.panelButtons.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
                  this.panelButtons.Size = new System.Drawing.Size(34, 394);
            this.panelButtons.TabIndex = 0;
                  // 
                  // buttonDown
                  // 
                  this.buttonDown.Dock = System.Windows.Forms.DockStyle.Top;
                  this.buttonDown.Location = new System.Drawing.Point(4, 23);
                  this.buttonDown.Name = "buttonDown";
                  this.buttonDown.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
                  this.buttonDown.Size = new System.Drawing.Size(26, 23);
            this.buttonDown.TabIndex = 1;
                  this.buttonDown.UseVisualStyleBackColor = true;
                  this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
                  // 
                  // buttonUp
                  // 
                  this.buttonUp.Dock = System.Windows.Forms.DockStyle.Top;
                  this.buttonUp.Location = new System.Drawing.Point(4, 0);
                  this.buttonUp.Name = "buttonUp";
                  this.buttonUp.Size = new System.Drawing.Size(26, 23);
            this.buttonUp.TabIndex = 0;
                  this.buttonUp.UseVisualStyleBackColor = true;
                  this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
                  // 
                  // listView1
                  // 
                  this.listView1.CheckBoxes = true;
                  this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
                  this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
                  this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                  this.listView1.HideSelection = false;
                  this.listView1.Location = new System.Drawing.Point(4, 4);
                  this.listView1.MultiSelect = false;
                  this.listView1.Name = "listView1";
                  this.listView1.Size = new System.Drawing.Size(381, 357);
            this.listView1.TabIndex = 1;
                  this.listView1.UseCompatibleStateImageBehavior = false;
                  this.listView1.View = System.Windows.Forms.View.Details;
                  this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
                  this.listView1.SizeChanged += new System.EventHandler(this.listView1_SizeChanged);
                  // 
                  // columnHeader1
                  // 
                  this.columnHeader1.Text = "Column Name";
                  // 
                  // panelBottom
                  // 
                  this.panelBottom.Controls.Add(this.buttonReset);
                  this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
                  this.panelBottom.Location = new System.Drawing.Point(4, 361);
                  this.panelBottom.Name = "panelBottom";
                  this.panelBottom.Size = new System.Drawing.Size(381, 37);
                  this.panelBottom.TabIndex = 2;
                  // 
                  // buttonReset
                  // 
                  this.buttonReset.AutoSize = true;
                  this.buttonReset.Location = new System.Drawing.Point(3, 6);
                  this.buttonReset.Name = "buttonReset";
                  this.buttonReset.Size = new System.Drawing.Size(92, 23);
                  this.buttonReset.TabIndex = 0;
                  this.buttonReset.Text = "Reset to default";
                  this.buttonReset.UseVisualStyleBackColor = true;
                  this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
                  // 
                  // ConfigureColumnsTool
                  // 
                  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                  this.Controls.Add(this.listView1);
                  this.Controls.Add(this.panelBottom);
                  this.Controls.Add(this.panelButtons);
                  this.Name = "ConfigureColumnsTool";
                  this.Padding = new System.Windows.Forms.Padding(4);
                  this.Size = new System.Drawing.Size(423, 402);
                  this.panelButtons.ResumeLayout(false);
                  this.panelBottom.ResumeLayout(false);
                  this.panelBottom.PerformLayout();
                  this.ResumeLayout(false);

            }

            #endregion

            private System.Windows.Forms.Panel panelButtons;
            private System.Windows.Forms.Button buttonDown;
            private System.Windows.Forms.Button buttonUp;
            private System.Windows.Forms.ListView listView1;
            private System.Windows.Forms.ColumnHeader columnHeader1;
            private System.Windows.Forms.Panel panelBottom;
            private System.Windows.Forms.Button buttonReset;
      }
}
