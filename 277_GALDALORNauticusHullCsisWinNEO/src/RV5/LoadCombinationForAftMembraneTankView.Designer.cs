namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    partial class LoadCombinationForAftMembraneTankView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxSeaGoing;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Button buttonLC1;
        private System.Windows.Forms.TextBox textkr2;
        private System.Windows.Forms.TextBox textkr1;
        private System.Windows.Forms.Button buttonLC4;
        private System.Windows.Forms.Button buttonLC2;
        private System.Windows.Forms.Button buttonLC3;
        private System.Windows.Forms.TextBox textDraught4;
        private System.Windows.Forms.TextBox textDraught3;
        private System.Windows.Forms.GroupBox groupBoxHarbour;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label labelL4;
        private System.Windows.Forms.Label labelL3;
        private System.Windows.Forms.TextBox textGM2;
        private System.Windows.Forms.TextBox textGM1;
        private System.Windows.Forms.TextBox textDraught2;
        private System.Windows.Forms.TextBox textDraught1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label labelL2;
        private System.Windows.Forms.Label labelL1;
        private System.Windows.Forms.GroupBox groupBoxDensity;
        private System.Windows.Forms.TextBox textBallastDensity;
        private System.Windows.Forms.TextBox textCargoDensity;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Button buttonLC5;
        private System.Windows.Forms.TextBox textDraught5;
        private System.Windows.Forms.Label labelL5;
        private System.Windows.Forms.TextBox textkr3;
        private System.Windows.Forms.TextBox textGM3;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Button buttonLC6;
        private System.Windows.Forms.TextBox textDraught6;
        private System.Windows.Forms.Label labelL6;
        private System.Windows.Forms.GroupBox groupBoxAccidental;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Button buttonLC7;
        private System.Windows.Forms.TextBox textDraught7;
        private System.Windows.Forms.Label labelL7;
        private System.Windows.Forms.GroupBox groupBoxSettingPressure;
        private System.Windows.Forms.Label labelCargoPressureHeading;
        private System.Windows.Forms.Label labelAlsPoPressureHeading;
        private System.Windows.Forms.TextBox textCargoPressure;
        private System.Windows.Forms.TextBox textAlsPoPressure;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonBMTargets;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCombinationForAftMembraneTankView));
            this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            this.textkr3 = new System.Windows.Forms.TextBox();
            this.textGM3 = new System.Windows.Forms.TextBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonLC3 = new System.Windows.Forms.Button();
            this.buttonLC2 = new System.Windows.Forms.Button();
            this.buttonLC1 = new System.Windows.Forms.Button();
            this.textDraught3 = new System.Windows.Forms.TextBox();
            this.textkr2 = new System.Windows.Forms.TextBox();
            this.textkr1 = new System.Windows.Forms.TextBox();
            this.textGM2 = new System.Windows.Forms.TextBox();
            this.labelL3 = new System.Windows.Forms.Label();
            this.textGM1 = new System.Windows.Forms.TextBox();
            this.textDraught2 = new System.Windows.Forms.TextBox();
            this.textDraught1 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.labelL2 = new System.Windows.Forms.Label();
            this.labelL1 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.buttonLC4 = new System.Windows.Forms.Button();
            this.textDraught4 = new System.Windows.Forms.TextBox();
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.buttonLC6 = new System.Windows.Forms.Button();
            this.textDraught6 = new System.Windows.Forms.TextBox();
            this.labelL6 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.buttonLC5 = new System.Windows.Forms.Button();
            this.textDraught5 = new System.Windows.Forms.TextBox();
            this.labelL5 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.labelL4 = new System.Windows.Forms.Label();
            this.groupBoxAccidental = new System.Windows.Forms.GroupBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.buttonLC7 = new System.Windows.Forms.Button();
            this.textDraught7 = new System.Windows.Forms.TextBox();
            this.labelL7 = new System.Windows.Forms.Label();
            this.groupBoxDensity = new System.Windows.Forms.GroupBox();
            this.textBallastDensity = new System.Windows.Forms.TextBox();
            this.textCargoDensity = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
            this.labelCargoPressureHeading = new System.Windows.Forms.Label();
            this.textCargoPressure = new System.Windows.Forms.TextBox();
            this.labelAlsPoPressureHeading = new System.Windows.Forms.Label();
            this.textAlsPoPressure = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.groupBoxHarbour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.groupBoxAccidental.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.groupBoxDensity.SuspendLayout();
            this.groupBoxSettingPressure.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.textkr3);
            this.groupBoxSeaGoing.Controls.Add(this.textGM3);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox2);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox3);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox1);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC3);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC2);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught3);
            this.groupBoxSeaGoing.Controls.Add(this.textkr2);
            this.groupBoxSeaGoing.Controls.Add(this.textkr1);
            this.groupBoxSeaGoing.Controls.Add(this.textGM2);
            this.groupBoxSeaGoing.Controls.Add(this.labelL3);
            this.groupBoxSeaGoing.Controls.Add(this.textGM1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught2);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught1);
            this.groupBoxSeaGoing.Controls.Add(this.label24);
            this.groupBoxSeaGoing.Controls.Add(this.label23);
            this.groupBoxSeaGoing.Controls.Add(this.label22);
            this.groupBoxSeaGoing.Controls.Add(this.labelL2);
            this.groupBoxSeaGoing.Controls.Add(this.labelL1);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(443, 455);
            this.groupBoxSeaGoing.TabIndex = 29;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Design load combination S + D (seagoing conditions)";
            // 
            // textkr3
            // 
            this.textkr3.Location = new System.Drawing.Point(272, 367);
            this.textkr3.Name = "textkr3";
            this.textkr3.Size = new System.Drawing.Size(45, 20);
            this.textkr3.TabIndex = 73;
            this.textkr3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM3
            // 
            this.textGM3.Location = new System.Drawing.Point(224, 367);
            this.textGM3.Name = "textGM3";
            this.textGM3.Size = new System.Drawing.Size(45, 20);
            this.textGM3.TabIndex = 63;
            this.textGM3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.White;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(42, 178);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(128, 128);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 93;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.White;
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(42, 312);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(128, 128);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 94;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(42, 44);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 92;
            this.pictureBox1.TabStop = false;
            // 
            // buttonLC3
            // 
            this.buttonLC3.Location = new System.Drawing.Point(323, 367);
            this.buttonLC3.Name = "buttonLC3";
            this.buttonLC3.Size = new System.Drawing.Size(108, 20);
            this.buttonLC3.TabIndex = 83;
            this.buttonLC3.Text = "Load cases";
            this.buttonLC3.UseVisualStyleBackColor = true;
            // 
            // buttonLC2
            // 
            this.buttonLC2.Location = new System.Drawing.Point(323, 235);
            this.buttonLC2.Name = "buttonLC2";
            this.buttonLC2.Size = new System.Drawing.Size(108, 20);
            this.buttonLC2.TabIndex = 82;
            this.buttonLC2.Text = "Load cases";
            this.buttonLC2.UseVisualStyleBackColor = true;
            // 
            // buttonLC1
            // 
            this.buttonLC1.Location = new System.Drawing.Point(323, 119);
            this.buttonLC1.Name = "buttonLC1";
            this.buttonLC1.Size = new System.Drawing.Size(108, 20);
            this.buttonLC1.TabIndex = 81;
            this.buttonLC1.Text = "Load cases";
            this.buttonLC1.UseVisualStyleBackColor = true;
            // 
            // textDraught3
            // 
            this.textDraught3.Location = new System.Drawing.Point(176, 368);
            this.textDraught3.Name = "textDraught3";
            this.textDraught3.Size = new System.Drawing.Size(45, 20);
            this.textDraught3.TabIndex = 53;
            this.textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr2
            // 
            this.textkr2.Location = new System.Drawing.Point(272, 235);
            this.textkr2.Name = "textkr2";
            this.textkr2.Size = new System.Drawing.Size(45, 20);
            this.textkr2.TabIndex = 72;
            this.textkr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr1
            // 
            this.textkr1.Location = new System.Drawing.Point(272, 100);
            this.textkr1.Name = "textkr1";
            this.textkr1.Size = new System.Drawing.Size(45, 20);
            this.textkr1.TabIndex = 71;
            this.textkr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM2
            // 
            this.textGM2.Location = new System.Drawing.Point(224, 235);
            this.textGM2.Name = "textGM2";
            this.textGM2.Size = new System.Drawing.Size(45, 20);
            this.textGM2.TabIndex = 62;
            this.textGM2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelL3
            // 
            this.labelL3.Location = new System.Drawing.Point(6, 372);
            this.labelL3.Name = "labelL3";
            this.labelL3.Size = new System.Drawing.Size(30, 16);
            this.labelL3.TabIndex = 55;
            this.labelL3.Text = "L3";
            this.labelL3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textGM1
            // 
            this.textGM1.Location = new System.Drawing.Point(224, 100);
            this.textGM1.Name = "textGM1";
            this.textGM1.Size = new System.Drawing.Size(45, 20);
            this.textGM1.TabIndex = 61;
            this.textGM1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught2
            // 
            this.textDraught2.Location = new System.Drawing.Point(176, 235);
            this.textDraught2.Name = "textDraught2";
            this.textDraught2.Size = new System.Drawing.Size(45, 20);
            this.textDraught2.TabIndex = 52;
            this.textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught1
            // 
            this.textDraught1.Location = new System.Drawing.Point(176, 100);
            this.textDraught1.Name = "textDraught1";
            this.textDraught1.Size = new System.Drawing.Size(45, 20);
            this.textDraught1.TabIndex = 51;
            this.textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(283, 14);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(28, 32);
            this.label24.TabIndex = 47;
            this.label24.Text = "kr (m)";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(235, 14);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(24, 32);
            this.label23.TabIndex = 46;
            this.label23.Text = "GM (m)";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(176, 14);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(48, 32);
            this.label22.TabIndex = 45;
            this.label22.Text = "Draught (m)";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL2
            // 
            this.labelL2.Location = new System.Drawing.Point(6, 239);
            this.labelL2.Name = "labelL2";
            this.labelL2.Size = new System.Drawing.Size(30, 16);
            this.labelL2.TabIndex = 1;
            this.labelL2.Text = "L2";
            this.labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL1
            // 
            this.labelL1.Location = new System.Drawing.Point(6, 104);
            this.labelL1.Name = "labelL1";
            this.labelL1.Size = new System.Drawing.Size(30, 16);
            this.labelL1.TabIndex = 0;
            this.labelL1.Text = "L1";
            this.labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.White;
            this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(46, 44);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(128, 128);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 95;
            this.pictureBox4.TabStop = false;
            // 
            // buttonLC4
            // 
            this.buttonLC4.Location = new System.Drawing.Point(231, 100);
            this.buttonLC4.Name = "buttonLC4";
            this.buttonLC4.Size = new System.Drawing.Size(90, 20);
            this.buttonLC4.TabIndex = 111;
            this.buttonLC4.Text = "Conditions";
            this.buttonLC4.UseVisualStyleBackColor = true;
            // 
            // textDraught4
            // 
            this.textDraught4.Location = new System.Drawing.Point(180, 101);
            this.textDraught4.Name = "textDraught4";
            this.textDraught4.Size = new System.Drawing.Size(45, 20);
            this.textDraught4.TabIndex = 101;
            this.textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.pictureBox6);
            this.groupBoxHarbour.Controls.Add(this.buttonLC6);
            this.groupBoxHarbour.Controls.Add(this.textDraught6);
            this.groupBoxHarbour.Controls.Add(this.labelL6);
            this.groupBoxHarbour.Controls.Add(this.pictureBox5);
            this.groupBoxHarbour.Controls.Add(this.buttonLC5);
            this.groupBoxHarbour.Controls.Add(this.textDraught5);
            this.groupBoxHarbour.Controls.Add(this.labelL5);
            this.groupBoxHarbour.Controls.Add(this.pictureBox4);
            this.groupBoxHarbour.Controls.Add(this.buttonLC4);
            this.groupBoxHarbour.Controls.Add(this.textDraught4);
            this.groupBoxHarbour.Controls.Add(this.label30);
            this.groupBoxHarbour.Controls.Add(this.labelL4);
            this.groupBoxHarbour.Location = new System.Drawing.Point(461, 12);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Size = new System.Drawing.Size(329, 455);
            this.groupBoxHarbour.TabIndex = 30;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Design load combination S (harbour conditions)";
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.Color.White;
            this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(46, 312);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(128, 128);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox6.TabIndex = 308;
            this.pictureBox6.TabStop = false;
            // 
            // buttonLC6
            // 
            this.buttonLC6.Location = new System.Drawing.Point(231, 368);
            this.buttonLC6.Name = "buttonLC6";
            this.buttonLC6.Size = new System.Drawing.Size(90, 20);
            this.buttonLC6.TabIndex = 113;
            this.buttonLC6.Text = "Conditions";
            this.buttonLC6.UseVisualStyleBackColor = true;
            // 
            // textDraught6
            // 
            this.textDraught6.Location = new System.Drawing.Point(180, 369);
            this.textDraught6.Name = "textDraught6";
            this.textDraught6.Size = new System.Drawing.Size(45, 20);
            this.textDraught6.TabIndex = 103;
            this.textDraught6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelL6
            // 
            this.labelL6.Location = new System.Drawing.Point(10, 373);
            this.labelL6.Name = "labelL6";
            this.labelL6.Size = new System.Drawing.Size(30, 16);
            this.labelL6.TabIndex = 307;
            this.labelL6.Text = "L6";
            this.labelL6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.White;
            this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(46, 178);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(128, 128);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 304;
            this.pictureBox5.TabStop = false;
            // 
            // buttonLC5
            // 
            this.buttonLC5.Location = new System.Drawing.Point(231, 234);
            this.buttonLC5.Name = "buttonLC5";
            this.buttonLC5.Size = new System.Drawing.Size(90, 20);
            this.buttonLC5.TabIndex = 112;
            this.buttonLC5.Text = "Conditions";
            this.buttonLC5.UseVisualStyleBackColor = true;
            // 
            // textDraught5
            // 
            this.textDraught5.Location = new System.Drawing.Point(180, 235);
            this.textDraught5.Name = "textDraught5";
            this.textDraught5.Size = new System.Drawing.Size(45, 20);
            this.textDraught5.TabIndex = 102;
            this.textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelL5
            // 
            this.labelL5.Location = new System.Drawing.Point(10, 239);
            this.labelL5.Name = "labelL5";
            this.labelL5.Size = new System.Drawing.Size(30, 16);
            this.labelL5.TabIndex = 303;
            this.labelL5.Text = "L5";
            this.labelL5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(173, 14);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(53, 32);
            this.label30.TabIndex = 61;
            this.label30.Text = "Draught (m)";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL4
            // 
            this.labelL4.Location = new System.Drawing.Point(10, 105);
            this.labelL4.Name = "labelL4";
            this.labelL4.Size = new System.Drawing.Size(30, 16);
            this.labelL4.TabIndex = 56;
            this.labelL4.Text = "L4";
            this.labelL4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxAccidental
            // 
            this.groupBoxAccidental.Controls.Add(this.pictureBox7);
            this.groupBoxAccidental.Controls.Add(this.buttonLC7);
            this.groupBoxAccidental.Controls.Add(this.textDraught7);
            this.groupBoxAccidental.Controls.Add(this.labelL7);
            this.groupBoxAccidental.Location = new System.Drawing.Point(461, 472);
            this.groupBoxAccidental.Name = "groupBoxAccidental";
            this.groupBoxAccidental.Size = new System.Drawing.Size(329, 195);
            this.groupBoxAccidental.TabIndex = 31;
            this.groupBoxAccidental.TabStop = false;
            this.groupBoxAccidental.Text = "Accidental load combination A (collision conditions)";
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackColor = System.Drawing.Color.White;
            this.pictureBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(46, 20);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(128, 158);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox7.TabIndex = 308;
            this.pictureBox7.TabStop = false;
            // 
            // buttonLC7
            // 
            this.buttonLC7.Location = new System.Drawing.Point(231, 80);
            this.buttonLC7.Name = "buttonLC7";
            this.buttonLC7.Size = new System.Drawing.Size(90, 20);
            this.buttonLC7.TabIndex = 113;
            this.buttonLC7.Text = "Conditions";
            this.buttonLC7.UseVisualStyleBackColor = true;
            // 
            // textDraught7
            // 
            this.textDraught7.Location = new System.Drawing.Point(180, 80);
            this.textDraught7.Name = "textDraught7";
            this.textDraught7.Size = new System.Drawing.Size(45, 20);
            this.textDraught7.TabIndex = 103;
            this.textDraught7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelL7
            // 
            this.labelL7.Location = new System.Drawing.Point(10, 80);
            this.labelL7.Name = "labelL7";
            this.labelL7.Size = new System.Drawing.Size(30, 16);
            this.labelL7.TabIndex = 307;
            this.labelL7.Text = "L7";
            this.labelL7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxDensity
            // 
            this.groupBoxDensity.Controls.Add(this.textBallastDensity);
            this.groupBoxDensity.Controls.Add(this.textCargoDensity);
            this.groupBoxDensity.Controls.Add(this.label34);
            this.groupBoxDensity.Controls.Add(this.label33);
            this.groupBoxDensity.Location = new System.Drawing.Point(12, 524);
            this.groupBoxDensity.Name = "groupBoxDensity";
            this.groupBoxDensity.Size = new System.Drawing.Size(224, 47);
            this.groupBoxDensity.TabIndex = 31;
            this.groupBoxDensity.TabStop = false;
            this.groupBoxDensity.Text = "Density (t/m3)";
            // 
            // textBallastDensity
            // 
            this.textBallastDensity.Location = new System.Drawing.Point(155, 20);
            this.textBallastDensity.Name = "textBallastDensity";
            this.textBallastDensity.Size = new System.Drawing.Size(56, 20);
            this.textBallastDensity.TabIndex = 302;
            this.textBallastDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textCargoDensity
            // 
            this.textCargoDensity.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textCargoDensity.Location = new System.Drawing.Point(49, 20);
            this.textCargoDensity.Name = "textCargoDensity";
            this.textCargoDensity.Size = new System.Drawing.Size(56, 20);
            this.textCargoDensity.TabIndex = 301;
            this.textCargoDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(111, 23);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(38, 13);
            this.label34.TabIndex = 3;
            this.label34.Text = "Ballast";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(8, 24);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(35, 13);
            this.label33.TabIndex = 2;
            this.label33.Text = "Cargo";
            // 
            // groupBoxSettingPressure
            // 
            this.groupBoxSettingPressure.Controls.Add(this.labelCargoPressureHeading);
            this.groupBoxSettingPressure.Controls.Add(this.textCargoPressure);
            this.groupBoxSettingPressure.Controls.Add(this.labelAlsPoPressureHeading);
            this.groupBoxSettingPressure.Controls.Add(this.textAlsPoPressure);
            this.groupBoxSettingPressure.Location = new System.Drawing.Point(242, 524);
            this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
            this.groupBoxSettingPressure.Size = new System.Drawing.Size(213, 82);
            this.groupBoxSettingPressure.TabIndex = 36;
            this.groupBoxSettingPressure.TabStop = false;
            this.groupBoxSettingPressure.Text = "Design overpressure, Ppv=p0 (kN/m2)";
            // 
            // labelCargoPressureHeading
            // 
            this.labelCargoPressureHeading.AutoSize = true;
            this.labelCargoPressureHeading.Location = new System.Drawing.Point(8, 25);
            this.labelCargoPressureHeading.Name = "labelCargoPressureHeading";
            this.labelCargoPressureHeading.Size = new System.Drawing.Size(64, 13);
            this.labelCargoPressureHeading.TabIndex = 0;
            this.labelCargoPressureHeading.Text = "L1 - L6, Cargo tanks";
            // 
            // textCargoPressure
            // 
            this.textCargoPressure.Location = new System.Drawing.Point(124, 22);
            this.textCargoPressure.Name = "textCargoPressure";
            this.textCargoPressure.Size = new System.Drawing.Size(37, 20);
            this.textCargoPressure.TabIndex = 303;
            this.textCargoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelAlsPoPressureHeading
            // 
            this.labelAlsPoPressureHeading.AutoSize = true;
            this.labelAlsPoPressureHeading.Location = new System.Drawing.Point(8, 55);
            this.labelAlsPoPressureHeading.Name = "labelAlsPoPressureHeading";
            this.labelAlsPoPressureHeading.Size = new System.Drawing.Size(64, 13);
            this.labelAlsPoPressureHeading.TabIndex = 0;
            this.labelAlsPoPressureHeading.Text = "L7, Cargo, p0_normal";
            // 
            // textAlsPoPressure
            // 
            this.textAlsPoPressure.Location = new System.Drawing.Point(124, 52);
            this.textAlsPoPressure.Name = "textAlsPoPressure";
            this.textAlsPoPressure.Size = new System.Drawing.Size(37, 20);
            this.textAlsPoPressure.TabIndex = 303;
            this.textAlsPoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(12, 617);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 32;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 617);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 33;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(174, 617);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 34;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(255, 617);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(75, 23);
            this.buttonDefault.TabIndex = 35;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(336, 617);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(107, 23);
            this.buttonBMTargets.TabIndex = 37;
            this.buttonBMTargets.Text = "BM target positions";
            // 
            // LoadCombinationForAftMembraneTankView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(805, 672);
            this.Controls.Add(this.buttonBMTargets);
            this.Controls.Add(this.groupBoxHarbour);
            this.Controls.Add(this.groupBoxAccidental);
            this.Controls.Add(this.groupBoxSeaGoing);
            this.Controls.Add(this.groupBoxDensity);
            this.Controls.Add(this.groupBoxSettingPressure);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDefault);
            this.Name = "LoadCombinationForAftMembraneTankView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Design load combinations for aft cargo region for FE analysis of membrane LNG ta" +
    "nker";
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupBoxAccidental.ResumeLayout(false);
            this.groupBoxAccidental.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.groupBoxDensity.ResumeLayout(false);
            this.groupBoxDensity.PerformLayout();
            this.groupBoxSettingPressure.ResumeLayout(false);
            this.groupBoxSettingPressure.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
