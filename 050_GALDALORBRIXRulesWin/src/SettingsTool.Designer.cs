using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    partial class SettingsTool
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxIfNamespace = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxRbNamespace = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxClassname = new System.Windows.Forms.TextBox();
            this.buttonBrowseIfCPlusPlus = new System.Windows.Forms.Button();
            this.buttonBrowseIfCSharp = new System.Windows.Forms.Button();
            this.buttonBrowseRbCPlusPlus = new System.Windows.Forms.Button();
            this.buttonBrowseRbCSharp = new System.Windows.Forms.Button();
            this.textBoxIfCPlusPlus = new System.Windows.Forms.TextBox();
            this.textBoxIfCSharp = new System.Windows.Forms.TextBox();
            this.textBoxRbCPlusPlus = new System.Windows.Forms.TextBox();
            this.textBoxRbCSharp = new System.Windows.Forms.TextBox();
            this.textBoxGeneralCPlusPlus = new System.Windows.Forms.TextBox();
            this.textBoxGeneralCSharp = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxRbCSharpTarget = new System.Windows.Forms.TextBox();
            this.textBoxRbCPlusPlusTarget = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxIfCSharpTarget = new System.Windows.Forms.TextBox();
            this.textBoxIfCPlusPlusTarget = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxNamespace = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxBaseType = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.textBoxBaseType);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.textBoxIfNamespace);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.textBoxRbNamespace);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.textBoxClassname);
            this.panel1.Controls.Add(this.buttonBrowseIfCPlusPlus);
            this.panel1.Controls.Add(this.buttonBrowseIfCSharp);
            this.panel1.Controls.Add(this.buttonBrowseRbCPlusPlus);
            this.panel1.Controls.Add(this.buttonBrowseRbCSharp);
            this.panel1.Controls.Add(this.textBoxIfCPlusPlus);
            this.panel1.Controls.Add(this.textBoxIfCSharp);
            this.panel1.Controls.Add(this.textBoxRbCPlusPlus);
            this.panel1.Controls.Add(this.textBoxRbCSharp);
            this.panel1.Controls.Add(this.textBoxGeneralCPlusPlus);
            this.panel1.Controls.Add(this.textBoxGeneralCSharp);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.textBoxRbCSharpTarget);
            this.panel1.Controls.Add(this.textBoxRbCPlusPlusTarget);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBoxIfCSharpTarget);
            this.panel1.Controls.Add(this.textBoxIfCPlusPlusTarget);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textBoxNamespace);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(504, 582);
            this.panel1.TabIndex = 0;

            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(29, 410);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(116, 23);
            this.label17.TabIndex = 80;
            this.label17.Text = "Namespace:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxIfNamespace
            // 
            this.textBoxIfNamespace.Location = new System.Drawing.Point(177, 412);
            this.textBoxIfNamespace.Name = "textBoxIfNamespace";
            this.textBoxIfNamespace.Size = new System.Drawing.Size(306, 20);
            this.textBoxIfNamespace.TabIndex = 79;
            this.textBoxIfNamespace.Leave += new System.EventHandler(this.textBoxIfNamespace_Leave);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(29, 221);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(116, 23);
            this.label16.TabIndex = 78;
            this.label16.Text = "Namespace:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxRbNamespace
            // 
            this.textBoxRbNamespace.Location = new System.Drawing.Point(177, 223);
            this.textBoxRbNamespace.Name = "textBoxRbNamespace";
            this.textBoxRbNamespace.Size = new System.Drawing.Size(306, 20);
            this.textBoxRbNamespace.TabIndex = 77;
            this.textBoxRbNamespace.Leave += new System.EventHandler(this.textBoxRbNamespace_Leave);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(29, 169);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(116, 23);
            this.label15.TabIndex = 76;
            this.label15.Text = "Classname:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxClassname
            // 
            this.textBoxClassname.Location = new System.Drawing.Point(177, 171);
            this.textBoxClassname.Name = "textBoxClassname";
            this.textBoxClassname.Size = new System.Drawing.Size(306, 20);
            this.textBoxClassname.TabIndex = 3;
            this.textBoxClassname.Leave += new System.EventHandler(this.textBoxClassname_Leave);
            // 
            // buttonBrowseIfCPlusPlus
            // 
            this.buttonBrowseIfCPlusPlus.Location = new System.Drawing.Point(457, 465);
            this.buttonBrowseIfCPlusPlus.Name = "buttonBrowseIfCPlusPlus";
            this.buttonBrowseIfCPlusPlus.Size = new System.Drawing.Size(26, 21);
            this.buttonBrowseIfCPlusPlus.TabIndex = 13;
            this.buttonBrowseIfCPlusPlus.Text = "...";
            this.buttonBrowseIfCPlusPlus.UseVisualStyleBackColor = true;
            this.buttonBrowseIfCPlusPlus.Click += new System.EventHandler(this.buttonBrowseIfCPlusPlus_Click);
            // 
            // buttonBrowseIfCSharp
            // 
            this.buttonBrowseIfCSharp.Location = new System.Drawing.Point(457, 438);
            this.buttonBrowseIfCSharp.Name = "buttonBrowseIfCSharp";
            this.buttonBrowseIfCSharp.Size = new System.Drawing.Size(26, 21);
            this.buttonBrowseIfCSharp.TabIndex = 11;
            this.buttonBrowseIfCSharp.Text = "...";
            this.buttonBrowseIfCSharp.UseVisualStyleBackColor = true;
            this.buttonBrowseIfCSharp.Click += new System.EventHandler(this.buttonBrowseIfCSharp_Click);
            // 
            // buttonBrowseRbCPlusPlus
            // 
            this.buttonBrowseRbCPlusPlus.Location = new System.Drawing.Point(457, 277);
            this.buttonBrowseRbCPlusPlus.Name = "buttonBrowseRbCPlusPlus";
            this.buttonBrowseRbCPlusPlus.Size = new System.Drawing.Size(26, 21);
            this.buttonBrowseRbCPlusPlus.TabIndex = 7;
            this.buttonBrowseRbCPlusPlus.Text = "...";
            this.buttonBrowseRbCPlusPlus.UseVisualStyleBackColor = true;
            this.buttonBrowseRbCPlusPlus.Click += new System.EventHandler(this.buttonBrowseRbCPlusPlus_Click);
            // 
            // buttonBrowseRbCSharp
            // 
            this.buttonBrowseRbCSharp.Location = new System.Drawing.Point(457, 249);
            this.buttonBrowseRbCSharp.Name = "buttonBrowseRbCSharp";
            this.buttonBrowseRbCSharp.Size = new System.Drawing.Size(26, 21);
            this.buttonBrowseRbCSharp.TabIndex = 5;
            this.buttonBrowseRbCSharp.Text = "...";
            this.buttonBrowseRbCSharp.UseVisualStyleBackColor = true;
            this.buttonBrowseRbCSharp.Click += new System.EventHandler(this.buttonBrowseRbCSharp_Click);
            // 
            // textBoxIfCPlusPlus
            // 
            this.textBoxIfCPlusPlus.AcceptsReturn = true;
            this.textBoxIfCPlusPlus.Location = new System.Drawing.Point(366, 492);
            this.textBoxIfCPlusPlus.Multiline = true;
            this.textBoxIfCPlusPlus.Name = "textBoxIfCPlusPlus";
            this.textBoxIfCPlusPlus.Size = new System.Drawing.Size(117, 69);
            this.textBoxIfCPlusPlus.TabIndex = 15;
            this.textBoxIfCPlusPlus.WordWrap = false;
            this.textBoxIfCPlusPlus.Leave += new System.EventHandler(this.textBoxIfCPlusPlus_Leave);
            // 
            // textBoxIfCSharp
            // 
            this.textBoxIfCSharp.AcceptsReturn = true;
            this.textBoxIfCSharp.Location = new System.Drawing.Point(177, 491);
            this.textBoxIfCSharp.Multiline = true;
            this.textBoxIfCSharp.Name = "textBoxIfCSharp";
            this.textBoxIfCSharp.Size = new System.Drawing.Size(117, 69);
            this.textBoxIfCSharp.TabIndex = 14;
            this.textBoxIfCSharp.WordWrap = false;
            this.textBoxIfCSharp.Leave += new System.EventHandler(this.textBoxIfCSharp_Leave);
            // 
            // textBoxRbCPlusPlus
            // 
            this.textBoxRbCPlusPlus.AcceptsReturn = true;
            this.textBoxRbCPlusPlus.Location = new System.Drawing.Point(366, 302);
            this.textBoxRbCPlusPlus.Multiline = true;
            this.textBoxRbCPlusPlus.Name = "textBoxRbCPlusPlus";
            this.textBoxRbCPlusPlus.Size = new System.Drawing.Size(117, 69);
            this.textBoxRbCPlusPlus.TabIndex = 9;
            this.textBoxRbCPlusPlus.WordWrap = false;
            this.textBoxRbCPlusPlus.Leave += new System.EventHandler(this.textBoxRbCPlusPlus_Leave);
            // 
            // textBoxRbCSharp
            // 
            this.textBoxRbCSharp.AcceptsReturn = true;
            this.textBoxRbCSharp.Location = new System.Drawing.Point(177, 303);
            this.textBoxRbCSharp.Multiline = true;
            this.textBoxRbCSharp.Name = "textBoxRbCSharp";
            this.textBoxRbCSharp.Size = new System.Drawing.Size(117, 69);
            this.textBoxRbCSharp.TabIndex = 8;
            this.textBoxRbCSharp.WordWrap = false;
            this.textBoxRbCSharp.Leave += new System.EventHandler(this.textBoxRbCSharp_Leave);
            // 
            // textBoxGeneralCPlusPlus
            // 
            this.textBoxGeneralCPlusPlus.AcceptsReturn = true;
            this.textBoxGeneralCPlusPlus.Location = new System.Drawing.Point(366, 69);
            this.textBoxGeneralCPlusPlus.Multiline = true;
            this.textBoxGeneralCPlusPlus.Name = "textBoxGeneralCPlusPlus";
            this.textBoxGeneralCPlusPlus.Size = new System.Drawing.Size(117, 69);
            this.textBoxGeneralCPlusPlus.TabIndex = 2;
            this.textBoxGeneralCPlusPlus.WordWrap = false;
            this.textBoxGeneralCPlusPlus.Leave += new System.EventHandler(this.textBoxGeneralCPlusPlus_Leave);
            // 
            // textBoxGeneralCSharp
            // 
            this.textBoxGeneralCSharp.AcceptsReturn = true;
            this.textBoxGeneralCSharp.Location = new System.Drawing.Point(177, 69);
            this.textBoxGeneralCSharp.Multiline = true;
            this.textBoxGeneralCSharp.Name = "textBoxGeneralCSharp";
            this.textBoxGeneralCSharp.Size = new System.Drawing.Size(117, 69);
            this.textBoxGeneralCSharp.TabIndex = 1;
            this.textBoxGeneralCSharp.WordWrap = false;
            this.textBoxGeneralCSharp.Leave += new System.EventHandler(this.textBoxGeneralCSharp_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(300, 492);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 23);
            this.label3.TabIndex = 62;
            this.label3.Text = "C++ Include:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(29, 492);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(104, 23);
            this.label14.TabIndex = 61;
            this.label14.Text = "C# Using:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(300, 303);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 23);
            this.label12.TabIndex = 58;
            this.label12.Text = "C++ Include:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(29, 302);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 23);
            this.label13.TabIndex = 57;
            this.label13.Text = "C# Using:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(300, 69);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(104, 23);
            this.label10.TabIndex = 54;
            this.label10.Text = "C++ Include:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(29, 68);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 23);
            this.label9.TabIndex = 53;
            this.label9.Text = "C# Using:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(25, 17);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(329, 23);
            this.label11.TabIndex = 52;
            this.label11.Text = "General Settings:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(29, 275);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(124, 23);
            this.label7.TabIndex = 49;
            this.label7.Text = "C++ target dir.:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(29, 249);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(116, 23);
            this.label8.TabIndex = 48;
            this.label8.Text = "C# target dir.:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxRbCSharpTarget
            // 
            this.textBoxRbCSharpTarget.Location = new System.Drawing.Point(177, 249);
            this.textBoxRbCSharpTarget.Name = "textBoxRbCSharpTarget";
            this.textBoxRbCSharpTarget.Size = new System.Drawing.Size(274, 20);
            this.textBoxRbCSharpTarget.TabIndex = 4;
            this.textBoxRbCSharpTarget.Leave += new System.EventHandler(this.textBoxRbCSharpTarget_Leave);
            // 
            // textBoxRbCPlusPlusTarget
            // 
            this.textBoxRbCPlusPlusTarget.Location = new System.Drawing.Point(177, 277);
            this.textBoxRbCPlusPlusTarget.Name = "textBoxRbCPlusPlusTarget";
            this.textBoxRbCPlusPlusTarget.Size = new System.Drawing.Size(274, 20);
            this.textBoxRbCPlusPlusTarget.TabIndex = 6;
            this.textBoxRbCPlusPlusTarget.Leave += new System.EventHandler(this.textBoxRbCPlusPlusTarget_Leave);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(29, 463);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 23);
            this.label5.TabIndex = 39;
            this.label5.Text = "C++ target dir.:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(29, 438);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(128, 23);
            this.label6.TabIndex = 38;
            this.label6.Text = "C# target dir.:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(29, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 23);
            this.label1.TabIndex = 36;
            this.label1.Text = "Namespace:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxIfCSharpTarget
            // 
            this.textBoxIfCSharpTarget.Location = new System.Drawing.Point(177, 438);
            this.textBoxIfCSharpTarget.Name = "textBoxIfCSharpTarget";
            this.textBoxIfCSharpTarget.Size = new System.Drawing.Size(274, 20);
            this.textBoxIfCSharpTarget.TabIndex = 10;
            this.textBoxIfCSharpTarget.Leave += new System.EventHandler(this.textBoxIfCSharpTarget_Leave);
            // 
            // textBoxIfCPlusPlusTarget
            // 
            this.textBoxIfCPlusPlusTarget.Location = new System.Drawing.Point(177, 465);
            this.textBoxIfCPlusPlusTarget.Name = "textBoxIfCPlusPlusTarget";
            this.textBoxIfCPlusPlusTarget.Size = new System.Drawing.Size(274, 20);
            this.textBoxIfCPlusPlusTarget.TabIndex = 12;
            this.textBoxIfCPlusPlusTarget.Leave += new System.EventHandler(this.textBoxIfCPlusPlusTarget_Leave);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(25, 386);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(160, 23);
            this.label4.TabIndex = 33;
            this.label4.Text = "Interfaces:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(25, 147);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 23);
            this.label2.TabIndex = 32;
            this.label2.Text = "Rulebases:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNamespace
            // 
            this.textBoxNamespace.Location = new System.Drawing.Point(177, 43);
            this.textBoxNamespace.Name = "textBoxNamespace";
            this.textBoxNamespace.Size = new System.Drawing.Size(306, 20);
            this.textBoxNamespace.TabIndex = 0;
            this.textBoxNamespace.Leave += new System.EventHandler(this.textBoxNamespace_Leave);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(29, 195);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(104, 23);
            this.label18.TabIndex = 82;
            this.label18.Text = "Base type:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxBaseType
            // 
            this.textBoxBaseType.Location = new System.Drawing.Point(177, 197);
            this.textBoxBaseType.Name = "textBoxBaseType";
            this.textBoxBaseType.Size = new System.Drawing.Size(306, 20);
            this.textBoxBaseType.TabIndex = 81;
            this.textBoxBaseType.Leave += new System.EventHandler(this.textBoxBaseType_Leave);
            // 
            // SettingsTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(panel1);
            this.Name = "SettingsTool";
            this.Size = new System.Drawing.Size(504, 582);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panel1;
        private Label label11;
        private Label label7;
        private Label label8;
        private TextBox textBoxRbCSharpTarget;
        private TextBox textBoxRbCPlusPlusTarget;
        private Label label5;
        private Label label6;
        private Label label1;
        private TextBox textBoxIfCSharpTarget;
        private TextBox textBoxIfCPlusPlusTarget;
        private Label label4;
        private Label label2;
        private TextBox textBoxNamespace;
        private Label label10;
        private Label label9;
        private Label label12;
        private Label label13;
        private Label label3;
        private Label label14;
        private TextBox textBoxGeneralCSharp;
        private TextBox textBoxIfCSharp;
        private TextBox textBoxRbCPlusPlus;
        private TextBox textBoxRbCSharp;
        private TextBox textBoxGeneralCPlusPlus;
        private TextBox textBoxIfCPlusPlus;
        private Button buttonBrowseIfCPlusPlus;
        private Button buttonBrowseIfCSharp;
        private Button buttonBrowseRbCPlusPlus;
        private Button buttonBrowseRbCSharp;
        private Label label15;
        private TextBox textBoxClassname;
        private Label label17;
        private TextBox textBoxIfNamespace;
        private Label label16;
        private TextBox textBoxRbNamespace;
        private Label label18;
        private TextBox textBoxBaseType;
    }
}
