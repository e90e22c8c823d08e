/*
 * Builds seagoing rows 1–11 and harbour rows 12–16, each with pattern images, a draught box and a
 * click-wired button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// This dialog is for getting the parameters for Bulk Carrier loading combinations BC-B and BC-C
    /// </summary>
    public partial class HSR_Design_Bulk_BCB_BCC : HSR_ParentLCDialogBulk
    {
        /// <summary>
        /// Layout stays suspended until every control is configured, so all positions and sizes
        /// apply in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HSR_Design_Bulk_BCB_BCC));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonLC11 = new System.Windows.Forms.Button();
            this.buttonLC10 = new System.Windows.Forms.Button();
            this.buttonLC09 = new System.Windows.Forms.Button();
            this.buttonLC08 = new System.Windows.Forms.Button();
            this.buttonLC07 = new System.Windows.Forms.Button();
            this.buttonLC06 = new System.Windows.Forms.Button();
            this.buttonLC05 = new System.Windows.Forms.Button();
            this.buttonLC04 = new System.Windows.Forms.Button();
            this.buttonLC03 = new System.Windows.Forms.Button();
            this.buttonLC02 = new System.Windows.Forms.Button();
            this.buttonLC01 = new System.Windows.Forms.Button();
            this.textDraught07 = new System.Windows.Forms.TextBox();
            this.textDraught08 = new System.Windows.Forms.TextBox();
            this.textDraught09 = new System.Windows.Forms.TextBox();
            this.textDraught06 = new System.Windows.Forms.TextBox();
            this.textDraught05 = new System.Windows.Forms.TextBox();
            this.textDraught01 = new System.Windows.Forms.TextBox();
            this.textDraught02 = new System.Windows.Forms.TextBox();
            this.textDraught03 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textDraught11 = new System.Windows.Forms.TextBox();
            this.textDraught10 = new System.Windows.Forms.TextBox();
            this.picture11_For = new System.Windows.Forms.PictureBox();
            this.picture11_Mid = new System.Windows.Forms.PictureBox();
            this.picture11_Aft = new System.Windows.Forms.PictureBox();
            this.picture11_Long = new System.Windows.Forms.PictureBox();
            this.picture10_For = new System.Windows.Forms.PictureBox();
            this.picture10_Mid = new System.Windows.Forms.PictureBox();
            this.picture10_Aft = new System.Windows.Forms.PictureBox();
            this.picture10_Long = new System.Windows.Forms.PictureBox();
            this.picture09_For = new System.Windows.Forms.PictureBox();
            this.picture09_Mid = new System.Windows.Forms.PictureBox();
            this.picture09_Aft = new System.Windows.Forms.PictureBox();
            this.picture09_Long = new System.Windows.Forms.PictureBox();
            this.picture08_For = new System.Windows.Forms.PictureBox();
            this.picture08_Mid = new System.Windows.Forms.PictureBox();
            this.picture08_Aft = new System.Windows.Forms.PictureBox();
            this.picture08_Long = new System.Windows.Forms.PictureBox();
            this.picture07_For = new System.Windows.Forms.PictureBox();
            this.picture07_Mid = new System.Windows.Forms.PictureBox();
            this.picture07_Aft = new System.Windows.Forms.PictureBox();
            this.picture07_Long = new System.Windows.Forms.PictureBox();
            this.labelLC11 = new System.Windows.Forms.Label();
            this.labelLC10 = new System.Windows.Forms.Label();
            this.labelLC09 = new System.Windows.Forms.Label();
            this.labelLC08 = new System.Windows.Forms.Label();
            this.labelLC07 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textDraught04 = new System.Windows.Forms.TextBox();
            this.picture06_For = new System.Windows.Forms.PictureBox();
            this.picture06_Mid = new System.Windows.Forms.PictureBox();
            this.picture06_Aft = new System.Windows.Forms.PictureBox();
            this.picture06_Long = new System.Windows.Forms.PictureBox();
            this.picture05_For = new System.Windows.Forms.PictureBox();
            this.picture05_Mid = new System.Windows.Forms.PictureBox();
            this.picture05_Aft = new System.Windows.Forms.PictureBox();
            this.picture05_Long = new System.Windows.Forms.PictureBox();
            this.picture04_For = new System.Windows.Forms.PictureBox();
            this.picture04_Mid = new System.Windows.Forms.PictureBox();
            this.picture04_Aft = new System.Windows.Forms.PictureBox();
            this.picture04_Long = new System.Windows.Forms.PictureBox();
            this.picture03_For = new System.Windows.Forms.PictureBox();
            this.picture03_Mid = new System.Windows.Forms.PictureBox();
            this.picture03_Aft = new System.Windows.Forms.PictureBox();
            this.picture03_Long = new System.Windows.Forms.PictureBox();
            this.picture02_For = new System.Windows.Forms.PictureBox();
            this.picture02_Mid = new System.Windows.Forms.PictureBox();
            this.picture02_Aft = new System.Windows.Forms.PictureBox();
            this.picture02_Long = new System.Windows.Forms.PictureBox();
            this.picture01_For = new System.Windows.Forms.PictureBox();
            this.picture01_Mid = new System.Windows.Forms.PictureBox();
            this.picture01_Aft = new System.Windows.Forms.PictureBox();
            this.picture01_Long = new System.Windows.Forms.PictureBox();
            this.labelLC06 = new System.Windows.Forms.Label();
            this.labelLC05 = new System.Windows.Forms.Label();
            this.labelLC04 = new System.Windows.Forms.Label();
            this.labelLC03 = new System.Windows.Forms.Label();
            this.labelLC02 = new System.Windows.Forms.Label();
            this.labelLC01 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.labelLC12 = new System.Windows.Forms.Label();
            this.labelLC13 = new System.Windows.Forms.Label();
            this.labelLC15 = new System.Windows.Forms.Label();
            this.labelLC14 = new System.Windows.Forms.Label();
            this.buttonParameters = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.picture15_For = new System.Windows.Forms.PictureBox();
            this.picture15_Mid = new System.Windows.Forms.PictureBox();
            this.picture15_Aft = new System.Windows.Forms.PictureBox();
            this.picture15_Long = new System.Windows.Forms.PictureBox();
            this.picture14_For = new System.Windows.Forms.PictureBox();
            this.picture14_Mid = new System.Windows.Forms.PictureBox();
            this.picture14_Aft = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonLC16 = new System.Windows.Forms.Button();
            this.textDraught16 = new System.Windows.Forms.TextBox();
            this.picture16_For = new System.Windows.Forms.PictureBox();
            this.picture16_Mid = new System.Windows.Forms.PictureBox();
            this.picture16_Aft = new System.Windows.Forms.PictureBox();
            this.picture16_Long = new System.Windows.Forms.PictureBox();
            this.labelLC16 = new System.Windows.Forms.Label();
            this.buttonLC15 = new System.Windows.Forms.Button();
            this.buttonLC14 = new System.Windows.Forms.Button();
            this.buttonLC13 = new System.Windows.Forms.Button();
            this.buttonLC12 = new System.Windows.Forms.Button();
            this.textDraught15 = new System.Windows.Forms.TextBox();
            this.textDraught14 = new System.Windows.Forms.TextBox();
            this.textDraught13 = new System.Windows.Forms.TextBox();
            this.textDraught12 = new System.Windows.Forms.TextBox();
            this.picture14_Long = new System.Windows.Forms.PictureBox();
            this.picture13_For = new System.Windows.Forms.PictureBox();
            this.picture13_Mid = new System.Windows.Forms.PictureBox();
            this.picture13_Aft = new System.Windows.Forms.PictureBox();
            this.picture13_Long = new System.Windows.Forms.PictureBox();
            this.picture12_For = new System.Windows.Forms.PictureBox();
            this.picture12_Mid = new System.Windows.Forms.PictureBox();
            this.picture12_Aft = new System.Windows.Forms.PictureBox();
            this.picture12_Long = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Aft)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Long)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_For)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Mid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Aft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Long)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonLC11);
            this.groupBox1.Controls.Add(this.buttonLC10);
            this.groupBox1.Controls.Add(this.buttonLC09);
            this.groupBox1.Controls.Add(this.buttonLC08);
            this.groupBox1.Controls.Add(this.buttonLC07);
            this.groupBox1.Controls.Add(this.buttonLC06);
            this.groupBox1.Controls.Add(this.buttonLC05);
            this.groupBox1.Controls.Add(this.buttonLC04);
            this.groupBox1.Controls.Add(this.buttonLC03);
            this.groupBox1.Controls.Add(this.buttonLC02);
            this.groupBox1.Controls.Add(this.buttonLC01);
            this.groupBox1.Controls.Add(this.textDraught07);
            this.groupBox1.Controls.Add(this.textDraught08);
            this.groupBox1.Controls.Add(this.textDraught09);
            this.groupBox1.Controls.Add(this.textDraught06);
            this.groupBox1.Controls.Add(this.textDraught05);
            this.groupBox1.Controls.Add(this.textDraught01);
            this.groupBox1.Controls.Add(this.textDraught02);
            this.groupBox1.Controls.Add(this.textDraught03);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.textDraught11);
            this.groupBox1.Controls.Add(this.textDraught10);
            this.groupBox1.Controls.Add(this.picture11_For);
            this.groupBox1.Controls.Add(this.picture11_Mid);
            this.groupBox1.Controls.Add(this.picture11_Aft);
            this.groupBox1.Controls.Add(this.picture11_Long);
            this.groupBox1.Controls.Add(this.picture10_For);
            this.groupBox1.Controls.Add(this.picture10_Mid);
            this.groupBox1.Controls.Add(this.picture10_Aft);
            this.groupBox1.Controls.Add(this.picture10_Long);
            this.groupBox1.Controls.Add(this.picture09_For);
            this.groupBox1.Controls.Add(this.picture09_Mid);
            this.groupBox1.Controls.Add(this.picture09_Aft);
            this.groupBox1.Controls.Add(this.picture09_Long);
            this.groupBox1.Controls.Add(this.picture08_For);
            this.groupBox1.Controls.Add(this.picture08_Mid);
            this.groupBox1.Controls.Add(this.picture08_Aft);
            this.groupBox1.Controls.Add(this.picture08_Long);
            this.groupBox1.Controls.Add(this.picture07_For);
            this.groupBox1.Controls.Add(this.picture07_Mid);
            this.groupBox1.Controls.Add(this.picture07_Aft);
            this.groupBox1.Controls.Add(this.picture07_Long);
            this.groupBox1.Controls.Add(this.labelLC11);
            this.groupBox1.Controls.Add(this.labelLC10);
            this.groupBox1.Controls.Add(this.labelLC09);
            this.groupBox1.Controls.Add(this.labelLC08);
            this.groupBox1.Controls.Add(this.labelLC07);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.textDraught04);
            this.groupBox1.Controls.Add(this.picture06_For);
            this.groupBox1.Controls.Add(this.picture06_Mid);
            this.groupBox1.Controls.Add(this.picture06_Aft);
            this.groupBox1.Controls.Add(this.picture06_Long);
            this.groupBox1.Controls.Add(this.picture05_For);
            this.groupBox1.Controls.Add(this.picture05_Mid);
            this.groupBox1.Controls.Add(this.picture05_Aft);
            this.groupBox1.Controls.Add(this.picture05_Long);
            this.groupBox1.Controls.Add(this.picture04_For);
            this.groupBox1.Controls.Add(this.picture04_Mid);
            this.groupBox1.Controls.Add(this.picture04_Aft);
            this.groupBox1.Controls.Add(this.picture04_Long);
            this.groupBox1.Controls.Add(this.picture03_For);
            this.groupBox1.Controls.Add(this.picture03_Mid);
            this.groupBox1.Controls.Add(this.picture03_Aft);
            this.groupBox1.Controls.Add(this.picture03_Long);
            this.groupBox1.Controls.Add(this.picture02_For);
            this.groupBox1.Controls.Add(this.picture02_Mid);
            this.groupBox1.Controls.Add(this.picture02_Aft);
            this.groupBox1.Controls.Add(this.picture02_Long);
            this.groupBox1.Controls.Add(this.picture01_For);
            this.groupBox1.Controls.Add(this.picture01_Mid);
            this.groupBox1.Controls.Add(this.picture01_Aft);
            this.groupBox1.Controls.Add(this.picture01_Long);
            this.groupBox1.Controls.Add(this.labelLC06);
            this.groupBox1.Controls.Add(this.labelLC05);
            this.groupBox1.Controls.Add(this.labelLC04);
            this.groupBox1.Controls.Add(this.labelLC03);
            this.groupBox1.Controls.Add(this.labelLC02);
            this.groupBox1.Controls.Add(this.labelLC01);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(16, 9);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(1207, 351);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Seagoing conditions";
            // 
            // buttonLC11
            // 
            this.buttonLC11.Location = new System.Drawing.Point(1071, 258);
            this.buttonLC11.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC11.Name = "buttonLC11";
            this.buttonLC11.Size = new System.Drawing.Size(120, 28);
            this.buttonLC11.TabIndex = 211;
            this.buttonLC11.Text = "Load cases";
            this.buttonLC11.UseVisualStyleBackColor = true;
            this.buttonLC11.Click += new System.EventHandler(this.buttonLC11_Click);
            // 
            // buttonLC10
            // 
            this.buttonLC10.Location = new System.Drawing.Point(1071, 208);
            this.buttonLC10.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC10.Name = "buttonLC10";
            this.buttonLC10.Size = new System.Drawing.Size(120, 28);
            this.buttonLC10.TabIndex = 210;
            this.buttonLC10.Text = "Load cases";
            this.buttonLC10.UseVisualStyleBackColor = true;
            this.buttonLC10.Click += new System.EventHandler(this.buttonLC10_Click);
            // 
            // buttonLC09
            // 
            this.buttonLC09.Location = new System.Drawing.Point(1071, 158);
            this.buttonLC09.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC09.Name = "buttonLC09";
            this.buttonLC09.Size = new System.Drawing.Size(120, 28);
            this.buttonLC09.TabIndex = 209;
            this.buttonLC09.Text = "Load cases";
            this.buttonLC09.UseVisualStyleBackColor = true;
            this.buttonLC09.Click += new System.EventHandler(this.buttonLC09_Click);
            // 
            // buttonLC08
            // 
            this.buttonLC08.Location = new System.Drawing.Point(1071, 108);
            this.buttonLC08.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC08.Name = "buttonLC08";
            this.buttonLC08.Size = new System.Drawing.Size(120, 28);
            this.buttonLC08.TabIndex = 208;
            this.buttonLC08.Text = "Load cases";
            this.buttonLC08.UseVisualStyleBackColor = true;
            this.buttonLC08.Click += new System.EventHandler(this.buttonLC08_Click);
            // 
            // buttonLC07
            // 
            this.buttonLC07.Location = new System.Drawing.Point(1071, 58);
            this.buttonLC07.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC07.Name = "buttonLC07";
            this.buttonLC07.Size = new System.Drawing.Size(120, 28);
            this.buttonLC07.TabIndex = 207;
            this.buttonLC07.Text = "Load cases";
            this.buttonLC07.UseVisualStyleBackColor = true;
            this.buttonLC07.Click += new System.EventHandler(this.buttonLC07_Click);
            // 
            // buttonLC06
            // 
            this.buttonLC06.Location = new System.Drawing.Point(463, 308);
            this.buttonLC06.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC06.Name = "buttonLC06";
            this.buttonLC06.Size = new System.Drawing.Size(120, 28);
            this.buttonLC06.TabIndex = 206;
            this.buttonLC06.Text = "Load cases";
            this.buttonLC06.UseVisualStyleBackColor = true;
            this.buttonLC06.Click += new System.EventHandler(this.buttonLC06_Click);
            // 
            // buttonLC05
            // 
            this.buttonLC05.Location = new System.Drawing.Point(463, 258);
            this.buttonLC05.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC05.Name = "buttonLC05";
            this.buttonLC05.Size = new System.Drawing.Size(120, 28);
            this.buttonLC05.TabIndex = 205;
            this.buttonLC05.Text = "Load cases";
            this.buttonLC05.UseVisualStyleBackColor = true;
            this.buttonLC05.Click += new System.EventHandler(this.buttonLC05_Click);
            // 
            // buttonLC04
            // 
            this.buttonLC04.Location = new System.Drawing.Point(463, 208);
            this.buttonLC04.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC04.Name = "buttonLC04";
            this.buttonLC04.Size = new System.Drawing.Size(120, 28);
            this.buttonLC04.TabIndex = 204;
            this.buttonLC04.Text = "Load cases";
            this.buttonLC04.UseVisualStyleBackColor = true;
            this.buttonLC04.Click += new System.EventHandler(this.buttonLC04_Click);
            // 
            // buttonLC03
            // 
            this.buttonLC03.Location = new System.Drawing.Point(463, 158);
            this.buttonLC03.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC03.Name = "buttonLC03";
            this.buttonLC03.Size = new System.Drawing.Size(120, 28);
            this.buttonLC03.TabIndex = 203;
            this.buttonLC03.Text = "Load cases";
            this.buttonLC03.UseVisualStyleBackColor = true;
            this.buttonLC03.Click += new System.EventHandler(this.buttonLC03_Click);
            // 
            // buttonLC02
            // 
            this.buttonLC02.Location = new System.Drawing.Point(463, 108);
            this.buttonLC02.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC02.Name = "buttonLC02";
            this.buttonLC02.Size = new System.Drawing.Size(120, 28);
            this.buttonLC02.TabIndex = 202;
            this.buttonLC02.Text = "Load cases";
            this.buttonLC02.UseVisualStyleBackColor = true;
            this.buttonLC02.Click += new System.EventHandler(this.buttonLC02_Click);
            // 
            // buttonLC01
            // 
            this.buttonLC01.Location = new System.Drawing.Point(463, 58);
            this.buttonLC01.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC01.Name = "buttonLC01";
            this.buttonLC01.Size = new System.Drawing.Size(120, 28);
            this.buttonLC01.TabIndex = 201;
            this.buttonLC01.Text = "Load cases";
            this.buttonLC01.UseVisualStyleBackColor = true;
            this.buttonLC01.Click += new System.EventHandler(this.buttonLC01_Click);
            // 
            // textDraught07
            // 
            this.textDraught07.Location = new System.Drawing.Point(1003, 59);
            this.textDraught07.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught07.Name = "textDraught07";
            this.textDraught07.Size = new System.Drawing.Size(59, 22);
            this.textDraught07.TabIndex = 107;
            // 
            // textDraught08
            // 
            this.textDraught08.Location = new System.Drawing.Point(1003, 109);
            this.textDraught08.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught08.Name = "textDraught08";
            this.textDraught08.Size = new System.Drawing.Size(59, 22);
            this.textDraught08.TabIndex = 108;
            // 
            // textDraught09
            // 
            this.textDraught09.Location = new System.Drawing.Point(1003, 159);
            this.textDraught09.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught09.Name = "textDraught09";
            this.textDraught09.Size = new System.Drawing.Size(59, 22);
            this.textDraught09.TabIndex = 109;
            // 
            // textDraught06
            // 
            this.textDraught06.Location = new System.Drawing.Point(395, 309);
            this.textDraught06.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught06.Name = "textDraught06";
            this.textDraught06.Size = new System.Drawing.Size(59, 22);
            this.textDraught06.TabIndex = 106;
            // 
            // textDraught05
            // 
            this.textDraught05.Location = new System.Drawing.Point(395, 259);
            this.textDraught05.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught05.Name = "textDraught05";
            this.textDraught05.Size = new System.Drawing.Size(59, 22);
            this.textDraught05.TabIndex = 105;
            // 
            // textDraught01
            // 
            this.textDraught01.Location = new System.Drawing.Point(395, 59);
            this.textDraught01.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught01.Name = "textDraught01";
            this.textDraught01.Size = new System.Drawing.Size(59, 22);
            this.textDraught01.TabIndex = 101;
            // 
            // textDraught02
            // 
            this.textDraught02.Location = new System.Drawing.Point(395, 109);
            this.textDraught02.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught02.Name = "textDraught02";
            this.textDraught02.Size = new System.Drawing.Size(59, 22);
            this.textDraught02.TabIndex = 102;
            // 
            // textDraught03
            // 
            this.textDraught03.Location = new System.Drawing.Point(395, 159);
            this.textDraught03.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught03.Name = "textDraught03";
            this.textDraught03.Size = new System.Drawing.Size(59, 22);
            this.textDraught03.TabIndex = 103;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(605, 10);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(4, 337);
            this.panel1.TabIndex = 253;
            // 
            // textDraught11
            // 
            this.textDraught11.Location = new System.Drawing.Point(1003, 259);
            this.textDraught11.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught11.Name = "textDraught11";
            this.textDraught11.Size = new System.Drawing.Size(59, 22);
            this.textDraught11.TabIndex = 111;
            // 
            // textDraught10
            // 
            this.textDraught10.Location = new System.Drawing.Point(1003, 209);
            this.textDraught10.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught10.Name = "textDraught10";
            this.textDraught10.Size = new System.Drawing.Size(59, 22);
            this.textDraught10.TabIndex = 110;
            // 
            // picture11_For
            // 
            this.picture11_For.Image = ((System.Drawing.Image)(resources.GetObject("picture11_For.Image")));
            this.picture11_For.Location = new System.Drawing.Point(949, 250);
            this.picture11_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture11_For.Name = "picture11_For";
            this.picture11_For.Size = new System.Drawing.Size(41, 43);
            this.picture11_For.TabIndex = 209;
            this.picture11_For.TabStop = false;
            // 
            // picture11_Mid
            // 
            this.picture11_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture11_Mid.Image")));
            this.picture11_Mid.Location = new System.Drawing.Point(896, 250);
            this.picture11_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture11_Mid.Name = "picture11_Mid";
            this.picture11_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture11_Mid.TabIndex = 208;
            this.picture11_Mid.TabStop = false;
            // 
            // picture11_Aft
            // 
            this.picture11_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture11_Aft.Image")));
            this.picture11_Aft.Location = new System.Drawing.Point(843, 250);
            this.picture11_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture11_Aft.Name = "picture11_Aft";
            this.picture11_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture11_Aft.TabIndex = 207;
            this.picture11_Aft.TabStop = false;
            // 
            // picture11_Long
            // 
            this.picture11_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture11_Long.Image")));
            this.picture11_Long.Location = new System.Drawing.Point(651, 250);
            this.picture11_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture11_Long.Name = "picture11_Long";
            this.picture11_Long.Size = new System.Drawing.Size(177, 43);
            this.picture11_Long.TabIndex = 206;
            this.picture11_Long.TabStop = false;
            // 
            // picture10_For
            // 
            this.picture10_For.Image = ((System.Drawing.Image)(resources.GetObject("picture10_For.Image")));
            this.picture10_For.Location = new System.Drawing.Point(949, 200);
            this.picture10_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture10_For.Name = "picture10_For";
            this.picture10_For.Size = new System.Drawing.Size(41, 43);
            this.picture10_For.TabIndex = 205;
            this.picture10_For.TabStop = false;
            // 
            // picture10_Mid
            // 
            this.picture10_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture10_Mid.Image")));
            this.picture10_Mid.Location = new System.Drawing.Point(896, 200);
            this.picture10_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture10_Mid.Name = "picture10_Mid";
            this.picture10_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture10_Mid.TabIndex = 204;
            this.picture10_Mid.TabStop = false;
            // 
            // picture10_Aft
            // 
            this.picture10_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture10_Aft.Image")));
            this.picture10_Aft.Location = new System.Drawing.Point(843, 200);
            this.picture10_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture10_Aft.Name = "picture10_Aft";
            this.picture10_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture10_Aft.TabIndex = 203;
            this.picture10_Aft.TabStop = false;
            // 
            // picture10_Long
            // 
            this.picture10_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture10_Long.Image")));
            this.picture10_Long.Location = new System.Drawing.Point(651, 200);
            this.picture10_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture10_Long.Name = "picture10_Long";
            this.picture10_Long.Size = new System.Drawing.Size(177, 43);
            this.picture10_Long.TabIndex = 202;
            this.picture10_Long.TabStop = false;
            // 
            // picture09_For
            // 
            this.picture09_For.Image = ((System.Drawing.Image)(resources.GetObject("picture09_For.Image")));
            this.picture09_For.Location = new System.Drawing.Point(949, 150);
            this.picture09_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture09_For.Name = "picture09_For";
            this.picture09_For.Size = new System.Drawing.Size(41, 43);
            this.picture09_For.TabIndex = 201;
            this.picture09_For.TabStop = false;
            // 
            // picture09_Mid
            // 
            this.picture09_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture09_Mid.Image")));
            this.picture09_Mid.Location = new System.Drawing.Point(896, 150);
            this.picture09_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture09_Mid.Name = "picture09_Mid";
            this.picture09_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture09_Mid.TabIndex = 200;
            this.picture09_Mid.TabStop = false;
            // 
            // picture09_Aft
            // 
            this.picture09_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture09_Aft.Image")));
            this.picture09_Aft.Location = new System.Drawing.Point(843, 150);
            this.picture09_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture09_Aft.Name = "picture09_Aft";
            this.picture09_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture09_Aft.TabIndex = 199;
            this.picture09_Aft.TabStop = false;
            // 
            // picture09_Long
            // 
            this.picture09_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture09_Long.Image")));
            this.picture09_Long.Location = new System.Drawing.Point(651, 150);
            this.picture09_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture09_Long.Name = "picture09_Long";
            this.picture09_Long.Size = new System.Drawing.Size(177, 43);
            this.picture09_Long.TabIndex = 198;
            this.picture09_Long.TabStop = false;
            // 
            // picture08_For
            // 
            this.picture08_For.Image = ((System.Drawing.Image)(resources.GetObject("picture08_For.Image")));
            this.picture08_For.Location = new System.Drawing.Point(949, 100);
            this.picture08_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture08_For.Name = "picture08_For";
            this.picture08_For.Size = new System.Drawing.Size(41, 43);
            this.picture08_For.TabIndex = 197;
            this.picture08_For.TabStop = false;
            // 
            // picture08_Mid
            // 
            this.picture08_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture08_Mid.Image")));
            this.picture08_Mid.Location = new System.Drawing.Point(896, 100);
            this.picture08_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture08_Mid.Name = "picture08_Mid";
            this.picture08_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture08_Mid.TabIndex = 196;
            this.picture08_Mid.TabStop = false;
            // 
            // picture08_Aft
            // 
            this.picture08_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture08_Aft.Image")));
            this.picture08_Aft.Location = new System.Drawing.Point(843, 100);
            this.picture08_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture08_Aft.Name = "picture08_Aft";
            this.picture08_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture08_Aft.TabIndex = 195;
            this.picture08_Aft.TabStop = false;
            // 
            // picture08_Long
            // 
            this.picture08_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture08_Long.Image")));
            this.picture08_Long.Location = new System.Drawing.Point(651, 100);
            this.picture08_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture08_Long.Name = "picture08_Long";
            this.picture08_Long.Size = new System.Drawing.Size(177, 43);
            this.picture08_Long.TabIndex = 194;
            this.picture08_Long.TabStop = false;
            // 
            // picture07_For
            // 
            this.picture07_For.Image = ((System.Drawing.Image)(resources.GetObject("picture07_For.Image")));
            this.picture07_For.Location = new System.Drawing.Point(949, 50);
            this.picture07_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture07_For.Name = "picture07_For";
            this.picture07_For.Size = new System.Drawing.Size(41, 43);
            this.picture07_For.TabIndex = 193;
            this.picture07_For.TabStop = false;
            // 
            // picture07_Mid
            // 
            this.picture07_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture07_Mid.Image")));
            this.picture07_Mid.Location = new System.Drawing.Point(896, 50);
            this.picture07_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture07_Mid.Name = "picture07_Mid";
            this.picture07_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture07_Mid.TabIndex = 192;
            this.picture07_Mid.TabStop = false;
            // 
            // picture07_Aft
            // 
            this.picture07_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture07_Aft.Image")));
            this.picture07_Aft.Location = new System.Drawing.Point(843, 50);
            this.picture07_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture07_Aft.Name = "picture07_Aft";
            this.picture07_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture07_Aft.TabIndex = 191;
            this.picture07_Aft.TabStop = false;
            // 
            // picture07_Long
            // 
            this.picture07_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture07_Long.Image")));
            this.picture07_Long.Location = new System.Drawing.Point(651, 50);
            this.picture07_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture07_Long.Name = "picture07_Long";
            this.picture07_Long.Size = new System.Drawing.Size(177, 43);
            this.picture07_Long.TabIndex = 190;
            this.picture07_Long.TabStop = false;
            // 
            // labelLC11
            // 
            this.labelLC11.Location = new System.Drawing.Point(619, 260);
            this.labelLC11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC11.Name = "labelLC11";
            this.labelLC11.Size = new System.Drawing.Size(27, 20);
            this.labelLC11.TabIndex = 189;
            this.labelLC11.Text = "11";
            // 
            // labelLC10
            // 
            this.labelLC10.Location = new System.Drawing.Point(619, 210);
            this.labelLC10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC10.Name = "labelLC10";
            this.labelLC10.Size = new System.Drawing.Size(27, 20);
            this.labelLC10.TabIndex = 188;
            this.labelLC10.Text = "10";
            // 
            // labelLC09
            // 
            this.labelLC09.Location = new System.Drawing.Point(619, 160);
            this.labelLC09.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC09.Name = "labelLC09";
            this.labelLC09.Size = new System.Drawing.Size(27, 20);
            this.labelLC09.TabIndex = 187;
            this.labelLC09.Text = "9";
            // 
            // labelLC08
            // 
            this.labelLC08.Location = new System.Drawing.Point(619, 110);
            this.labelLC08.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC08.Name = "labelLC08";
            this.labelLC08.Size = new System.Drawing.Size(27, 20);
            this.labelLC08.TabIndex = 186;
            this.labelLC08.Text = "8";
            // 
            // labelLC07
            // 
            this.labelLC07.Location = new System.Drawing.Point(619, 60);
            this.labelLC07.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC07.Name = "labelLC07";
            this.labelLC07.Size = new System.Drawing.Size(27, 20);
            this.labelLC07.TabIndex = 185;
            this.labelLC07.Text = "7";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(998, 14);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 39);
            this.label8.TabIndex = 182;
            this.label8.Text = "Draught (m)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(949, 25);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(43, 20);
            this.label9.TabIndex = 181;
            this.label9.Text = "Fore";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(896, 25);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(32, 20);
            this.label16.TabIndex = 180;
            this.label16.Text = "Mid";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(843, 25);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(32, 20);
            this.label17.TabIndex = 179;
            this.label17.Text = "Aft";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(651, 25);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(117, 20);
            this.label18.TabIndex = 178;
            this.label18.Text = "Loading pattern";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(619, 25);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 20);
            this.label19.TabIndex = 177;
            this.label19.Text = "LC";
            // 
            // textDraught04
            // 
            this.textDraught04.Location = new System.Drawing.Point(395, 209);
            this.textDraught04.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught04.Name = "textDraught04";
            this.textDraught04.Size = new System.Drawing.Size(59, 22);
            this.textDraught04.TabIndex = 104;
            // 
            // picture06_For
            // 
            this.picture06_For.Image = ((System.Drawing.Image)(resources.GetObject("picture06_For.Image")));
            this.picture06_For.Location = new System.Drawing.Point(341, 300);
            this.picture06_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture06_For.Name = "picture06_For";
            this.picture06_For.Size = new System.Drawing.Size(41, 43);
            this.picture06_For.TabIndex = 88;
            this.picture06_For.TabStop = false;
            // 
            // picture06_Mid
            // 
            this.picture06_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture06_Mid.Image")));
            this.picture06_Mid.Location = new System.Drawing.Point(288, 300);
            this.picture06_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture06_Mid.Name = "picture06_Mid";
            this.picture06_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture06_Mid.TabIndex = 87;
            this.picture06_Mid.TabStop = false;
            // 
            // picture06_Aft
            // 
            this.picture06_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture06_Aft.Image")));
            this.picture06_Aft.Location = new System.Drawing.Point(235, 300);
            this.picture06_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture06_Aft.Name = "picture06_Aft";
            this.picture06_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture06_Aft.TabIndex = 86;
            this.picture06_Aft.TabStop = false;
            // 
            // picture06_Long
            // 
            this.picture06_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture06_Long.Image")));
            this.picture06_Long.Location = new System.Drawing.Point(43, 300);
            this.picture06_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture06_Long.Name = "picture06_Long";
            this.picture06_Long.Size = new System.Drawing.Size(177, 43);
            this.picture06_Long.TabIndex = 85;
            this.picture06_Long.TabStop = false;
            // 
            // picture05_For
            // 
            this.picture05_For.Image = ((System.Drawing.Image)(resources.GetObject("picture05_For.Image")));
            this.picture05_For.Location = new System.Drawing.Point(341, 250);
            this.picture05_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture05_For.Name = "picture05_For";
            this.picture05_For.Size = new System.Drawing.Size(41, 43);
            this.picture05_For.TabIndex = 84;
            this.picture05_For.TabStop = false;
            // 
            // picture05_Mid
            // 
            this.picture05_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture05_Mid.Image")));
            this.picture05_Mid.Location = new System.Drawing.Point(288, 250);
            this.picture05_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture05_Mid.Name = "picture05_Mid";
            this.picture05_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture05_Mid.TabIndex = 83;
            this.picture05_Mid.TabStop = false;
            // 
            // picture05_Aft
            // 
            this.picture05_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture05_Aft.Image")));
            this.picture05_Aft.Location = new System.Drawing.Point(235, 250);
            this.picture05_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture05_Aft.Name = "picture05_Aft";
            this.picture05_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture05_Aft.TabIndex = 82;
            this.picture05_Aft.TabStop = false;
            // 
            // picture05_Long
            // 
            this.picture05_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture05_Long.Image")));
            this.picture05_Long.Location = new System.Drawing.Point(43, 250);
            this.picture05_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture05_Long.Name = "picture05_Long";
            this.picture05_Long.Size = new System.Drawing.Size(177, 43);
            this.picture05_Long.TabIndex = 81;
            this.picture05_Long.TabStop = false;
            // 
            // picture04_For
            // 
            this.picture04_For.Image = ((System.Drawing.Image)(resources.GetObject("picture04_For.Image")));
            this.picture04_For.Location = new System.Drawing.Point(341, 200);
            this.picture04_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture04_For.Name = "picture04_For";
            this.picture04_For.Size = new System.Drawing.Size(41, 43);
            this.picture04_For.TabIndex = 80;
            this.picture04_For.TabStop = false;
            // 
            // picture04_Mid
            // 
            this.picture04_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture04_Mid.Image")));
            this.picture04_Mid.Location = new System.Drawing.Point(288, 200);
            this.picture04_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture04_Mid.Name = "picture04_Mid";
            this.picture04_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture04_Mid.TabIndex = 79;
            this.picture04_Mid.TabStop = false;
            // 
            // picture04_Aft
            // 
            this.picture04_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture04_Aft.Image")));
            this.picture04_Aft.Location = new System.Drawing.Point(235, 200);
            this.picture04_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture04_Aft.Name = "picture04_Aft";
            this.picture04_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture04_Aft.TabIndex = 78;
            this.picture04_Aft.TabStop = false;
            // 
            // picture04_Long
            // 
            this.picture04_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture04_Long.Image")));
            this.picture04_Long.Location = new System.Drawing.Point(43, 200);
            this.picture04_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture04_Long.Name = "picture04_Long";
            this.picture04_Long.Size = new System.Drawing.Size(177, 43);
            this.picture04_Long.TabIndex = 77;
            this.picture04_Long.TabStop = false;
            // 
            // picture03_For
            // 
            this.picture03_For.Image = ((System.Drawing.Image)(resources.GetObject("picture03_For.Image")));
            this.picture03_For.Location = new System.Drawing.Point(341, 150);
            this.picture03_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture03_For.Name = "picture03_For";
            this.picture03_For.Size = new System.Drawing.Size(41, 43);
            this.picture03_For.TabIndex = 76;
            this.picture03_For.TabStop = false;
            // 
            // picture03_Mid
            // 
            this.picture03_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture03_Mid.Image")));
            this.picture03_Mid.Location = new System.Drawing.Point(288, 150);
            this.picture03_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture03_Mid.Name = "picture03_Mid";
            this.picture03_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture03_Mid.TabIndex = 75;
            this.picture03_Mid.TabStop = false;
            // 
            // picture03_Aft
            // 
            this.picture03_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture03_Aft.Image")));
            this.picture03_Aft.Location = new System.Drawing.Point(235, 150);
            this.picture03_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture03_Aft.Name = "picture03_Aft";
            this.picture03_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture03_Aft.TabIndex = 74;
            this.picture03_Aft.TabStop = false;
            // 
            // picture03_Long
            // 
            this.picture03_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture03_Long.Image")));
            this.picture03_Long.Location = new System.Drawing.Point(43, 150);
            this.picture03_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture03_Long.Name = "picture03_Long";
            this.picture03_Long.Size = new System.Drawing.Size(177, 43);
            this.picture03_Long.TabIndex = 73;
            this.picture03_Long.TabStop = false;
            // 
            // picture02_For
            // 
            this.picture02_For.Image = ((System.Drawing.Image)(resources.GetObject("picture02_For.Image")));
            this.picture02_For.Location = new System.Drawing.Point(341, 100);
            this.picture02_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture02_For.Name = "picture02_For";
            this.picture02_For.Size = new System.Drawing.Size(41, 43);
            this.picture02_For.TabIndex = 72;
            this.picture02_For.TabStop = false;
            // 
            // picture02_Mid
            // 
            this.picture02_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture02_Mid.Image")));
            this.picture02_Mid.Location = new System.Drawing.Point(288, 100);
            this.picture02_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture02_Mid.Name = "picture02_Mid";
            this.picture02_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture02_Mid.TabIndex = 71;
            this.picture02_Mid.TabStop = false;
            // 
            // picture02_Aft
            // 
            this.picture02_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture02_Aft.Image")));
            this.picture02_Aft.Location = new System.Drawing.Point(235, 100);
            this.picture02_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture02_Aft.Name = "picture02_Aft";
            this.picture02_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture02_Aft.TabIndex = 70;
            this.picture02_Aft.TabStop = false;
            // 
            // picture02_Long
            // 
            this.picture02_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture02_Long.Image")));
            this.picture02_Long.Location = new System.Drawing.Point(43, 100);
            this.picture02_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture02_Long.Name = "picture02_Long";
            this.picture02_Long.Size = new System.Drawing.Size(177, 43);
            this.picture02_Long.TabIndex = 69;
            this.picture02_Long.TabStop = false;
            // 
            // picture01_For
            // 
            this.picture01_For.Image = ((System.Drawing.Image)(resources.GetObject("picture01_For.Image")));
            this.picture01_For.Location = new System.Drawing.Point(341, 50);
            this.picture01_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture01_For.Name = "picture01_For";
            this.picture01_For.Size = new System.Drawing.Size(41, 43);
            this.picture01_For.TabIndex = 68;
            this.picture01_For.TabStop = false;
            // 
            // picture01_Mid
            // 
            this.picture01_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture01_Mid.Image")));
            this.picture01_Mid.Location = new System.Drawing.Point(288, 50);
            this.picture01_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture01_Mid.Name = "picture01_Mid";
            this.picture01_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture01_Mid.TabIndex = 67;
            this.picture01_Mid.TabStop = false;
            // 
            // picture01_Aft
            // 
            this.picture01_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture01_Aft.Image")));
            this.picture01_Aft.Location = new System.Drawing.Point(235, 50);
            this.picture01_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture01_Aft.Name = "picture01_Aft";
            this.picture01_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture01_Aft.TabIndex = 66;
            this.picture01_Aft.TabStop = false;
            // 
            // picture01_Long
            // 
            this.picture01_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture01_Long.Image")));
            this.picture01_Long.Location = new System.Drawing.Point(43, 50);
            this.picture01_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture01_Long.Name = "picture01_Long";
            this.picture01_Long.Size = new System.Drawing.Size(177, 43);
            this.picture01_Long.TabIndex = 65;
            this.picture01_Long.TabStop = false;
            // 
            // labelLC06
            // 
            this.labelLC06.Location = new System.Drawing.Point(11, 310);
            this.labelLC06.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC06.Name = "labelLC06";
            this.labelLC06.Size = new System.Drawing.Size(27, 20);
            this.labelLC06.TabIndex = 64;
            this.labelLC06.Text = "6";
            // 
            // labelLC05
            // 
            this.labelLC05.Location = new System.Drawing.Point(11, 260);
            this.labelLC05.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC05.Name = "labelLC05";
            this.labelLC05.Size = new System.Drawing.Size(27, 20);
            this.labelLC05.TabIndex = 63;
            this.labelLC05.Text = "5";
            // 
            // labelLC04
            // 
            this.labelLC04.Location = new System.Drawing.Point(11, 210);
            this.labelLC04.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC04.Name = "labelLC04";
            this.labelLC04.Size = new System.Drawing.Size(27, 20);
            this.labelLC04.TabIndex = 62;
            this.labelLC04.Text = "4";
            // 
            // labelLC03
            // 
            this.labelLC03.Location = new System.Drawing.Point(11, 160);
            this.labelLC03.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC03.Name = "labelLC03";
            this.labelLC03.Size = new System.Drawing.Size(27, 20);
            this.labelLC03.TabIndex = 61;
            this.labelLC03.Text = "3";
            // 
            // labelLC02
            // 
            this.labelLC02.Location = new System.Drawing.Point(11, 110);
            this.labelLC02.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC02.Name = "labelLC02";
            this.labelLC02.Size = new System.Drawing.Size(27, 20);
            this.labelLC02.TabIndex = 60;
            this.labelLC02.Text = "2";
            // 
            // labelLC01
            // 
            this.labelLC01.Location = new System.Drawing.Point(11, 60);
            this.labelLC01.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC01.Name = "labelLC01";
            this.labelLC01.Size = new System.Drawing.Size(27, 20);
            this.labelLC01.TabIndex = 59;
            this.labelLC01.Text = "1";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(390, 14);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(64, 39);
            this.label13.TabIndex = 56;
            this.label13.Text = "Draught (m)";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(341, 25);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(43, 20);
            this.label12.TabIndex = 55;
            this.label12.Text = "Fore";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(288, 25);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(32, 20);
            this.label11.TabIndex = 54;
            this.label11.Text = "Mid";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(235, 25);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 20);
            this.label10.TabIndex = 53;
            this.label10.Text = "Aft";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(43, 25);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 20);
            this.label2.TabIndex = 52;
            this.label2.Text = "Loading pattern";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 20);
            this.label1.TabIndex = 51;
            this.label1.Text = "LC";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(11, 30);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(32, 20);
            this.label27.TabIndex = 194;
            this.label27.Text = "LC";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(43, 30);
            this.label26.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(117, 20);
            this.label26.TabIndex = 195;
            this.label26.Text = "Loading pattern";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(235, 30);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(32, 20);
            this.label25.TabIndex = 196;
            this.label25.Text = "Aft";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(288, 30);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(32, 20);
            this.label24.TabIndex = 197;
            this.label24.Text = "Mid";
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(341, 30);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(43, 20);
            this.label23.TabIndex = 198;
            this.label23.Text = "Fore";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(395, 30);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(64, 20);
            this.label22.TabIndex = 199;
            this.label22.Text = "Draught";
            // 
            // labelLC12
            // 
            this.labelLC12.Location = new System.Drawing.Point(11, 60);
            this.labelLC12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC12.Name = "labelLC12";
            this.labelLC12.Size = new System.Drawing.Size(27, 20);
            this.labelLC12.TabIndex = 201;
            this.labelLC12.Text = "12";
            // 
            // labelLC13
            // 
            this.labelLC13.Location = new System.Drawing.Point(11, 110);
            this.labelLC13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC13.Name = "labelLC13";
            this.labelLC13.Size = new System.Drawing.Size(27, 20);
            this.labelLC13.TabIndex = 205;
            this.labelLC13.Text = "13";
            // 
            // labelLC15
            // 
            this.labelLC15.Location = new System.Drawing.Point(11, 210);
            this.labelLC15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC15.Name = "labelLC15";
            this.labelLC15.Size = new System.Drawing.Size(27, 20);
            this.labelLC15.TabIndex = 207;
            this.labelLC15.Text = "15";
            // 
            // labelLC14
            // 
            this.labelLC14.Location = new System.Drawing.Point(11, 160);
            this.labelLC14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC14.Name = "labelLC14";
            this.labelLC14.Size = new System.Drawing.Size(27, 20);
            this.labelLC14.TabIndex = 206;
            this.labelLC14.Text = "14";
            // 
            // buttonParameters
            // 
            this.buttonParameters.Location = new System.Drawing.Point(639, 622);
            this.buttonParameters.Margin = new System.Windows.Forms.Padding(4);
            this.buttonParameters.Name = "buttonParameters";
            this.buttonParameters.Size = new System.Drawing.Size(107, 28);
            this.buttonParameters.TabIndex = 505;
            this.buttonParameters.Text = "kr and GM...";
            this.buttonParameters.Click += new System.EventHandler(this.buttonParameters_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(969, 573);
            this.buttonDefault.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(100, 28);
            this.buttonDefault.TabIndex = 504;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(861, 573);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 28);
            this.buttonSave.TabIndex = 503;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(753, 573);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 502;
            this.buttonCancel.Text = "Cancel";
            // 
            // picture15_For
            // 
            this.picture15_For.Image = ((System.Drawing.Image)(resources.GetObject("picture15_For.Image")));
            this.picture15_For.Location = new System.Drawing.Point(341, 200);
            this.picture15_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture15_For.Name = "picture15_For";
            this.picture15_For.Size = new System.Drawing.Size(41, 43);
            this.picture15_For.TabIndex = 232;
            this.picture15_For.TabStop = false;
            // 
            // picture15_Mid
            // 
            this.picture15_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture15_Mid.Image")));
            this.picture15_Mid.Location = new System.Drawing.Point(288, 200);
            this.picture15_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture15_Mid.Name = "picture15_Mid";
            this.picture15_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture15_Mid.TabIndex = 231;
            this.picture15_Mid.TabStop = false;
            // 
            // picture15_Aft
            // 
            this.picture15_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture15_Aft.Image")));
            this.picture15_Aft.Location = new System.Drawing.Point(235, 200);
            this.picture15_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture15_Aft.Name = "picture15_Aft";
            this.picture15_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture15_Aft.TabIndex = 230;
            this.picture15_Aft.TabStop = false;
            // 
            // picture15_Long
            // 
            this.picture15_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture15_Long.Image")));
            this.picture15_Long.Location = new System.Drawing.Point(43, 200);
            this.picture15_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture15_Long.Name = "picture15_Long";
            this.picture15_Long.Size = new System.Drawing.Size(177, 43);
            this.picture15_Long.TabIndex = 229;
            this.picture15_Long.TabStop = false;
            // 
            // picture14_For
            // 
            this.picture14_For.Image = ((System.Drawing.Image)(resources.GetObject("picture14_For.Image")));
            this.picture14_For.Location = new System.Drawing.Point(341, 150);
            this.picture14_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture14_For.Name = "picture14_For";
            this.picture14_For.Size = new System.Drawing.Size(41, 43);
            this.picture14_For.TabIndex = 228;
            this.picture14_For.TabStop = false;
            // 
            // picture14_Mid
            // 
            this.picture14_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture14_Mid.Image")));
            this.picture14_Mid.Location = new System.Drawing.Point(288, 150);
            this.picture14_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture14_Mid.Name = "picture14_Mid";
            this.picture14_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture14_Mid.TabIndex = 227;
            this.picture14_Mid.TabStop = false;
            // 
            // picture14_Aft
            // 
            this.picture14_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture14_Aft.Image")));
            this.picture14_Aft.Location = new System.Drawing.Point(235, 150);
            this.picture14_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture14_Aft.Name = "picture14_Aft";
            this.picture14_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture14_Aft.TabIndex = 226;
            this.picture14_Aft.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonLC16);
            this.groupBox2.Controls.Add(this.textDraught16);
            this.groupBox2.Controls.Add(this.picture16_For);
            this.groupBox2.Controls.Add(this.picture16_Mid);
            this.groupBox2.Controls.Add(this.picture16_Aft);
            this.groupBox2.Controls.Add(this.picture16_Long);
            this.groupBox2.Controls.Add(this.labelLC16);
            this.groupBox2.Controls.Add(this.buttonLC15);
            this.groupBox2.Controls.Add(this.buttonLC14);
            this.groupBox2.Controls.Add(this.buttonLC13);
            this.groupBox2.Controls.Add(this.buttonLC12);
            this.groupBox2.Controls.Add(this.textDraught15);
            this.groupBox2.Controls.Add(this.textDraught14);
            this.groupBox2.Controls.Add(this.textDraught13);
            this.groupBox2.Controls.Add(this.textDraught12);
            this.groupBox2.Controls.Add(this.picture15_For);
            this.groupBox2.Controls.Add(this.picture15_Mid);
            this.groupBox2.Controls.Add(this.picture15_Aft);
            this.groupBox2.Controls.Add(this.picture15_Long);
            this.groupBox2.Controls.Add(this.picture14_For);
            this.groupBox2.Controls.Add(this.picture14_Mid);
            this.groupBox2.Controls.Add(this.picture14_Aft);
            this.groupBox2.Controls.Add(this.picture14_Long);
            this.groupBox2.Controls.Add(this.picture13_For);
            this.groupBox2.Controls.Add(this.picture13_Mid);
            this.groupBox2.Controls.Add(this.picture13_Aft);
            this.groupBox2.Controls.Add(this.picture13_Long);
            this.groupBox2.Controls.Add(this.picture12_For);
            this.groupBox2.Controls.Add(this.picture12_Mid);
            this.groupBox2.Controls.Add(this.picture12_Aft);
            this.groupBox2.Controls.Add(this.picture12_Long);
            this.groupBox2.Controls.Add(this.labelLC15);
            this.groupBox2.Controls.Add(this.labelLC14);
            this.groupBox2.Controls.Add(this.labelLC13);
            this.groupBox2.Controls.Add(this.labelLC12);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Controls.Add(this.label25);
            this.groupBox2.Controls.Add(this.label26);
            this.groupBox2.Controls.Add(this.label27);
            this.groupBox2.Location = new System.Drawing.Point(13, 368);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(612, 303);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Harbour conditions";
            // 
            // buttonLC16
            // 
            this.buttonLC16.Location = new System.Drawing.Point(463, 255);
            this.buttonLC16.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC16.Name = "buttonLC16";
            this.buttonLC16.Size = new System.Drawing.Size(120, 28);
            this.buttonLC16.TabIndex = 243;
            this.buttonLC16.Text = "Conditions";
            this.buttonLC16.UseVisualStyleBackColor = true;
            this.buttonLC16.Click += new System.EventHandler(this.buttonLC16_Click);
            // 
            // textDraught16
            // 
            this.textDraught16.Location = new System.Drawing.Point(395, 258);
            this.textDraught16.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught16.Name = "textDraught16";
            this.textDraught16.Size = new System.Drawing.Size(59, 22);
            this.textDraught16.TabIndex = 237;
            // 
            // picture16_For
            // 
            this.picture16_For.Image = ((System.Drawing.Image)(resources.GetObject("picture16_For.Image")));
            this.picture16_For.Location = new System.Drawing.Point(341, 250);
            this.picture16_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture16_For.Name = "picture16_For";
            this.picture16_For.Size = new System.Drawing.Size(41, 43);
            this.picture16_For.TabIndex = 242;
            this.picture16_For.TabStop = false;
            // 
            // picture16_Mid
            // 
            this.picture16_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture16_Mid.Image")));
            this.picture16_Mid.Location = new System.Drawing.Point(288, 250);
            this.picture16_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture16_Mid.Name = "picture16_Mid";
            this.picture16_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture16_Mid.TabIndex = 241;
            this.picture16_Mid.TabStop = false;
            // 
            // picture16_Aft
            // 
            this.picture16_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture16_Aft.Image")));
            this.picture16_Aft.Location = new System.Drawing.Point(235, 250);
            this.picture16_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture16_Aft.Name = "picture16_Aft";
            this.picture16_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture16_Aft.TabIndex = 240;
            this.picture16_Aft.TabStop = false;
            // 
            // picture16_Long
            // 
            this.picture16_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture16_Long.Image")));
            this.picture16_Long.Location = new System.Drawing.Point(43, 250);
            this.picture16_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture16_Long.Name = "picture16_Long";
            this.picture16_Long.Size = new System.Drawing.Size(177, 43);
            this.picture16_Long.TabIndex = 239;
            this.picture16_Long.TabStop = false;
            // 
            // labelLC16
            // 
            this.labelLC16.Location = new System.Drawing.Point(11, 260);
            this.labelLC16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLC16.Name = "labelLC16";
            this.labelLC16.Size = new System.Drawing.Size(27, 20);
            this.labelLC16.TabIndex = 238;
            this.labelLC16.Text = "16";
            // 
            // buttonLC15
            // 
            this.buttonLC15.Location = new System.Drawing.Point(463, 205);
            this.buttonLC15.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC15.Name = "buttonLC15";
            this.buttonLC15.Size = new System.Drawing.Size(120, 28);
            this.buttonLC15.TabIndex = 236;
            this.buttonLC15.Text = "Conditions";
            this.buttonLC15.UseVisualStyleBackColor = true;
            this.buttonLC15.Click += new System.EventHandler(this.buttonLC15_Click);
            // 
            // buttonLC14
            // 
            this.buttonLC14.Location = new System.Drawing.Point(463, 155);
            this.buttonLC14.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC14.Name = "buttonLC14";
            this.buttonLC14.Size = new System.Drawing.Size(120, 28);
            this.buttonLC14.TabIndex = 235;
            this.buttonLC14.Text = "Conditions";
            this.buttonLC14.UseVisualStyleBackColor = true;
            this.buttonLC14.Click += new System.EventHandler(this.buttonLC14_Click);
            // 
            // buttonLC13
            // 
            this.buttonLC13.Location = new System.Drawing.Point(463, 105);
            this.buttonLC13.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC13.Name = "buttonLC13";
            this.buttonLC13.Size = new System.Drawing.Size(120, 28);
            this.buttonLC13.TabIndex = 234;
            this.buttonLC13.Text = "Conditions";
            this.buttonLC13.UseVisualStyleBackColor = true;
            this.buttonLC13.Click += new System.EventHandler(this.buttonLC13_Click);
            // 
            // buttonLC12
            // 
            this.buttonLC12.Location = new System.Drawing.Point(463, 55);
            this.buttonLC12.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLC12.Name = "buttonLC12";
            this.buttonLC12.Size = new System.Drawing.Size(120, 28);
            this.buttonLC12.TabIndex = 233;
            this.buttonLC12.Text = "Conditions";
            this.buttonLC12.UseVisualStyleBackColor = true;
            this.buttonLC12.Click += new System.EventHandler(this.buttonLC12_Click);
            // 
            // textDraught15
            // 
            this.textDraught15.Location = new System.Drawing.Point(395, 208);
            this.textDraught15.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught15.Name = "textDraught15";
            this.textDraught15.Size = new System.Drawing.Size(59, 22);
            this.textDraught15.TabIndex = 115;
            // 
            // textDraught14
            // 
            this.textDraught14.Location = new System.Drawing.Point(395, 158);
            this.textDraught14.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught14.Name = "textDraught14";
            this.textDraught14.Size = new System.Drawing.Size(59, 22);
            this.textDraught14.TabIndex = 114;
            // 
            // textDraught13
            // 
            this.textDraught13.Location = new System.Drawing.Point(395, 108);
            this.textDraught13.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught13.Name = "textDraught13";
            this.textDraught13.Size = new System.Drawing.Size(59, 22);
            this.textDraught13.TabIndex = 113;
            // 
            // textDraught12
            // 
            this.textDraught12.Location = new System.Drawing.Point(395, 58);
            this.textDraught12.Margin = new System.Windows.Forms.Padding(4);
            this.textDraught12.Name = "textDraught12";
            this.textDraught12.Size = new System.Drawing.Size(59, 22);
            this.textDraught12.TabIndex = 112;
            // 
            // picture14_Long
            // 
            this.picture14_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture14_Long.Image")));
            this.picture14_Long.Location = new System.Drawing.Point(43, 150);
            this.picture14_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture14_Long.Name = "picture14_Long";
            this.picture14_Long.Size = new System.Drawing.Size(177, 43);
            this.picture14_Long.TabIndex = 225;
            this.picture14_Long.TabStop = false;
            // 
            // picture13_For
            // 
            this.picture13_For.Image = ((System.Drawing.Image)(resources.GetObject("picture13_For.Image")));
            this.picture13_For.Location = new System.Drawing.Point(341, 100);
            this.picture13_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture13_For.Name = "picture13_For";
            this.picture13_For.Size = new System.Drawing.Size(41, 43);
            this.picture13_For.TabIndex = 224;
            this.picture13_For.TabStop = false;
            // 
            // picture13_Mid
            // 
            this.picture13_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture13_Mid.Image")));
            this.picture13_Mid.Location = new System.Drawing.Point(288, 100);
            this.picture13_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture13_Mid.Name = "picture13_Mid";
            this.picture13_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture13_Mid.TabIndex = 223;
            this.picture13_Mid.TabStop = false;
            // 
            // picture13_Aft
            // 
            this.picture13_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture13_Aft.Image")));
            this.picture13_Aft.Location = new System.Drawing.Point(235, 100);
            this.picture13_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture13_Aft.Name = "picture13_Aft";
            this.picture13_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture13_Aft.TabIndex = 222;
            this.picture13_Aft.TabStop = false;
            // 
            // picture13_Long
            // 
            this.picture13_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture13_Long.Image")));
            this.picture13_Long.Location = new System.Drawing.Point(43, 100);
            this.picture13_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture13_Long.Name = "picture13_Long";
            this.picture13_Long.Size = new System.Drawing.Size(177, 43);
            this.picture13_Long.TabIndex = 221;
            this.picture13_Long.TabStop = false;
            // 
            // picture12_For
            // 
            this.picture12_For.Image = ((System.Drawing.Image)(resources.GetObject("picture12_For.Image")));
            this.picture12_For.Location = new System.Drawing.Point(341, 50);
            this.picture12_For.Margin = new System.Windows.Forms.Padding(4);
            this.picture12_For.Name = "picture12_For";
            this.picture12_For.Size = new System.Drawing.Size(41, 43);
            this.picture12_For.TabIndex = 220;
            this.picture12_For.TabStop = false;
            // 
            // picture12_Mid
            // 
            this.picture12_Mid.Image = ((System.Drawing.Image)(resources.GetObject("picture12_Mid.Image")));
            this.picture12_Mid.Location = new System.Drawing.Point(288, 50);
            this.picture12_Mid.Margin = new System.Windows.Forms.Padding(4);
            this.picture12_Mid.Name = "picture12_Mid";
            this.picture12_Mid.Size = new System.Drawing.Size(41, 43);
            this.picture12_Mid.TabIndex = 219;
            this.picture12_Mid.TabStop = false;
            // 
            // picture12_Aft
            // 
            this.picture12_Aft.Image = ((System.Drawing.Image)(resources.GetObject("picture12_Aft.Image")));
            this.picture12_Aft.Location = new System.Drawing.Point(235, 50);
            this.picture12_Aft.Margin = new System.Windows.Forms.Padding(4);
            this.picture12_Aft.Name = "picture12_Aft";
            this.picture12_Aft.Size = new System.Drawing.Size(41, 43);
            this.picture12_Aft.TabIndex = 218;
            this.picture12_Aft.TabStop = false;
            // 
            // picture12_Long
            // 
            this.picture12_Long.Image = ((System.Drawing.Image)(resources.GetObject("picture12_Long.Image")));
            this.picture12_Long.Location = new System.Drawing.Point(43, 50);
            this.picture12_Long.Margin = new System.Windows.Forms.Padding(4);
            this.picture12_Long.Name = "picture12_Long";
            this.picture12_Long.Size = new System.Drawing.Size(177, 43);
            this.picture12_Long.TabIndex = 217;
            this.picture12_Long.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(638, 573);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(107, 28);
            this.buttonOK.TabIndex = 501;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 90000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(754, 622);
            this.buttonBMTargets.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(139, 28);
            this.buttonBMTargets.TabIndex = 511;
            this.buttonBMTargets.Text = "BM target positions";
            this.buttonBMTargets.Click += new System.EventHandler(this.buttonBMTargets_Click);
            // 
            // HSR_Design_Bulk_BCB_BCC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1239, 673);
            this.Controls.Add(this.buttonBMTargets);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonParameters);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonOK);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "HSR_Design_Bulk_BCB_BCC";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Design loading combinations BC-B and BC-C - <CargoRegion>";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture11_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture10_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture09_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture08_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture07_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture06_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture05_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture04_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture03_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture02_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture01_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture15_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Aft)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture16_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture14_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture13_Long)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_For)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Mid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Aft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture12_Long)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
