namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    partial class LoadCombinationForForwardOreHoldView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCombinationForForwardOreHoldView));
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.buttonLC7 = new System.Windows.Forms.Button();
            this.textkr7 = new System.Windows.Forms.TextBox();
            this.textGM7 = new System.Windows.Forms.TextBox();
            this.textDraught7 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.buttonLC6 = new System.Windows.Forms.Button();
            this.textkr6 = new System.Windows.Forms.TextBox();
            this.textGM6 = new System.Windows.Forms.TextBox();
            this.textDraught6 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.buttonLC5 = new System.Windows.Forms.Button();
            this.textkr5 = new System.Windows.Forms.TextBox();
            this.textGM5 = new System.Windows.Forms.TextBox();
            this.textDraught5 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.buttonLC4 = new System.Windows.Forms.Button();
            this.textkr4 = new System.Windows.Forms.TextBox();
            this.textGM4 = new System.Windows.Forms.TextBox();
            this.textDraught4 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.buttonLC3 = new System.Windows.Forms.Button();
            this.textkr3 = new System.Windows.Forms.TextBox();
            this.textGM3 = new System.Windows.Forms.TextBox();
            this.textDraught3 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonLC2 = new System.Windows.Forms.Button();
            this.buttonLC1 = new System.Windows.Forms.Button();
            this.textkr2 = new System.Windows.Forms.TextBox();
            this.textkr1 = new System.Windows.Forms.TextBox();
            this.textGM2 = new System.Windows.Forms.TextBox();
            this.textGM1 = new System.Windows.Forms.TextBox();
            this.textDraught2 = new System.Windows.Forms.TextBox();
            this.textDraught1 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.labelL2 = new System.Windows.Forms.Label();
            this.labelL1 = new System.Windows.Forms.Label();
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.buttonLC11 = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.textDraught11 = new System.Windows.Forms.TextBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.buttonLC10 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.textDraught10 = new System.Windows.Forms.TextBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.buttonLC9 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textDraught9 = new System.Windows.Forms.TextBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.buttonLC8 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textDraught8 = new System.Windows.Forms.TextBox();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.buttonLC13 = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.textDraught13 = new System.Windows.Forms.TextBox();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.buttonLC12 = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.textDraught12 = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxFull = new System.Windows.Forms.GroupBox();
            this.pictureBox14F = new System.Windows.Forms.PictureBox();
            this.buttonLC14F = new System.Windows.Forms.Button();
            this.textkr14F = new System.Windows.Forms.TextBox();
            this.textGM14F = new System.Windows.Forms.TextBox();
            this.textDraught14F = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBoxEmpty = new System.Windows.Forms.GroupBox();
            this.pictureBox15E = new System.Windows.Forms.PictureBox();
            this.pictureBox14E = new System.Windows.Forms.PictureBox();
            this.buttonLC15E = new System.Windows.Forms.Button();
            this.buttonLC14E = new System.Windows.Forms.Button();
            this.textkr15E = new System.Windows.Forms.TextBox();
            this.textkr14E = new System.Windows.Forms.TextBox();
            this.textGM15E = new System.Windows.Forms.TextBox();
            this.textGM14E = new System.Windows.Forms.TextBox();
            this.textDraught15E = new System.Windows.Forms.TextBox();
            this.textDraught14E = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.isWaterBallastAcrossEmptyHoldFullCheckBox = new System.Windows.Forms.CheckBox();
            this.buttonHatchCoverReactionForces = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBcLiqDensityTitleCat1 = new System.Windows.Forms.Label();
            this.lblBcLiqDensityTitleCat2 = new System.Windows.Forms.Label();
            this.txtBcLiqDensityCat1 = new System.Windows.Forms.TextBox();
            this.txtBcLiqDensityCat2 = new System.Windows.Forms.TextBox();
            this.lblBcLiqDensityUnitCat1 = new System.Windows.Forms.Label();
            this.lblBcLiqDensityUnitCat2 = new System.Windows.Forms.Label();
            this.groupBcLiq = new System.Windows.Forms.GroupBox();
            this.groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBoxHarbour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            this.groupBoxFull.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14F)).BeginInit();
            this.groupBoxEmpty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15E)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14E)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.groupBcLiq.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.Location = new System.Drawing.Point(3, 470);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(285, 23);
            this.buttonBMTargets.TabIndex = 28;
            this.buttonBMTargets.Text = "BM target positions";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(539, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 25;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.CausesValidation = false;
            this.buttonDefault.Location = new System.Drawing.Point(620, 3);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(75, 23);
            this.buttonDefault.TabIndex = 26;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(458, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(377, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 23;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox7);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC7);
            this.groupBoxSeaGoing.Controls.Add(this.textkr7);
            this.groupBoxSeaGoing.Controls.Add(this.textGM7);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught7);
            this.groupBoxSeaGoing.Controls.Add(this.label5);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox6);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC6);
            this.groupBoxSeaGoing.Controls.Add(this.textkr6);
            this.groupBoxSeaGoing.Controls.Add(this.textGM6);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught6);
            this.groupBoxSeaGoing.Controls.Add(this.label4);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox5);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC5);
            this.groupBoxSeaGoing.Controls.Add(this.textkr5);
            this.groupBoxSeaGoing.Controls.Add(this.textGM5);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught5);
            this.groupBoxSeaGoing.Controls.Add(this.label3);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox4);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC4);
            this.groupBoxSeaGoing.Controls.Add(this.textkr4);
            this.groupBoxSeaGoing.Controls.Add(this.textGM4);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught4);
            this.groupBoxSeaGoing.Controls.Add(this.label2);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox3);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC3);
            this.groupBoxSeaGoing.Controls.Add(this.textkr3);
            this.groupBoxSeaGoing.Controls.Add(this.textGM3);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught3);
            this.groupBoxSeaGoing.Controls.Add(this.label1);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox2);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox1);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC2);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC1);
            this.groupBoxSeaGoing.Controls.Add(this.textkr2);
            this.groupBoxSeaGoing.Controls.Add(this.textkr1);
            this.groupBoxSeaGoing.Controls.Add(this.textGM2);
            this.groupBoxSeaGoing.Controls.Add(this.textGM1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught2);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught1);
            this.groupBoxSeaGoing.Controls.Add(this.label24);
            this.groupBoxSeaGoing.Controls.Add(this.label23);
            this.groupBoxSeaGoing.Controls.Add(this.label22);
            this.groupBoxSeaGoing.Controls.Add(this.labelL2);
            this.groupBoxSeaGoing.Controls.Add(this.labelL1);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(3, 3);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(383, 437);
            this.groupBoxSeaGoing.TabIndex = 20;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Seagoing conditions";
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(37, 374);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(76, 51);
            this.pictureBox7.TabIndex = 114;
            this.pictureBox7.TabStop = false;
            // 
            // buttonLC7
            // 
            this.buttonLC7.Location = new System.Drawing.Point(266, 390);
            this.buttonLC7.Name = "buttonLC7";
            this.buttonLC7.Size = new System.Drawing.Size(108, 20);
            this.buttonLC7.TabIndex = 113;
            this.buttonLC7.Text = "Load cases";
            this.buttonLC7.UseVisualStyleBackColor = true;
            // 
            // textkr7
            // 
            this.textkr7.Location = new System.Drawing.Point(215, 390);
            this.textkr7.Name = "textkr7";
            this.textkr7.Size = new System.Drawing.Size(45, 20);
            this.textkr7.TabIndex = 112;
            this.textkr7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM7
            // 
            this.textGM7.Location = new System.Drawing.Point(167, 390);
            this.textGM7.Name = "textGM7";
            this.textGM7.Size = new System.Drawing.Size(45, 20);
            this.textGM7.TabIndex = 111;
            this.textGM7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught7
            // 
            this.textDraught7.Location = new System.Drawing.Point(119, 390);
            this.textDraught7.Name = "textDraught7";
            this.textDraught7.Size = new System.Drawing.Size(45, 20);
            this.textDraught7.TabIndex = 110;
            this.textDraught7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 374);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(25, 51);
            this.label5.TabIndex = 109;
            this.label5.Text = "L7";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(37, 317);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(76, 51);
            this.pictureBox6.TabIndex = 108;
            this.pictureBox6.TabStop = false;
            // 
            // buttonLC6
            // 
            this.buttonLC6.Location = new System.Drawing.Point(266, 333);
            this.buttonLC6.Name = "buttonLC6";
            this.buttonLC6.Size = new System.Drawing.Size(108, 20);
            this.buttonLC6.TabIndex = 107;
            this.buttonLC6.Text = "Load cases";
            this.buttonLC6.UseVisualStyleBackColor = true;
            // 
            // textkr6
            // 
            this.textkr6.Location = new System.Drawing.Point(215, 333);
            this.textkr6.Name = "textkr6";
            this.textkr6.Size = new System.Drawing.Size(45, 20);
            this.textkr6.TabIndex = 106;
            this.textkr6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM6
            // 
            this.textGM6.Location = new System.Drawing.Point(167, 333);
            this.textGM6.Name = "textGM6";
            this.textGM6.Size = new System.Drawing.Size(45, 20);
            this.textGM6.TabIndex = 105;
            this.textGM6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught6
            // 
            this.textDraught6.Location = new System.Drawing.Point(119, 333);
            this.textDraught6.Name = "textDraught6";
            this.textDraught6.Size = new System.Drawing.Size(45, 20);
            this.textDraught6.TabIndex = 104;
            this.textDraught6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 317);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(25, 51);
            this.label4.TabIndex = 103;
            this.label4.Text = "L6";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(37, 260);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(76, 51);
            this.pictureBox5.TabIndex = 102;
            this.pictureBox5.TabStop = false;
            // 
            // buttonLC5
            // 
            this.buttonLC5.Location = new System.Drawing.Point(266, 276);
            this.buttonLC5.Name = "buttonLC5";
            this.buttonLC5.Size = new System.Drawing.Size(108, 20);
            this.buttonLC5.TabIndex = 101;
            this.buttonLC5.Text = "Load cases";
            this.buttonLC5.UseVisualStyleBackColor = true;
            // 
            // textkr5
            // 
            this.textkr5.Location = new System.Drawing.Point(215, 276);
            this.textkr5.Name = "textkr5";
            this.textkr5.Size = new System.Drawing.Size(45, 20);
            this.textkr5.TabIndex = 100;
            this.textkr5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM5
            // 
            this.textGM5.Location = new System.Drawing.Point(167, 276);
            this.textGM5.Name = "textGM5";
            this.textGM5.Size = new System.Drawing.Size(45, 20);
            this.textGM5.TabIndex = 99;
            this.textGM5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught5
            // 
            this.textDraught5.Location = new System.Drawing.Point(119, 276);
            this.textDraught5.Name = "textDraught5";
            this.textDraught5.Size = new System.Drawing.Size(45, 20);
            this.textDraught5.TabIndex = 98;
            this.textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 260);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 51);
            this.label3.TabIndex = 97;
            this.label3.Text = "L5";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(37, 203);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(76, 51);
            this.pictureBox4.TabIndex = 96;
            this.pictureBox4.TabStop = false;
            // 
            // buttonLC4
            // 
            this.buttonLC4.Location = new System.Drawing.Point(266, 219);
            this.buttonLC4.Name = "buttonLC4";
            this.buttonLC4.Size = new System.Drawing.Size(108, 20);
            this.buttonLC4.TabIndex = 95;
            this.buttonLC4.Text = "Load cases";
            this.buttonLC4.UseVisualStyleBackColor = true;
            // 
            // textkr4
            // 
            this.textkr4.Location = new System.Drawing.Point(215, 219);
            this.textkr4.Name = "textkr4";
            this.textkr4.Size = new System.Drawing.Size(45, 20);
            this.textkr4.TabIndex = 94;
            this.textkr4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM4
            // 
            this.textGM4.Location = new System.Drawing.Point(167, 219);
            this.textGM4.Name = "textGM4";
            this.textGM4.Size = new System.Drawing.Size(45, 20);
            this.textGM4.TabIndex = 93;
            this.textGM4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught4
            // 
            this.textDraught4.Location = new System.Drawing.Point(119, 219);
            this.textDraught4.Name = "textDraught4";
            this.textDraught4.Size = new System.Drawing.Size(45, 20);
            this.textDraught4.TabIndex = 92;
            this.textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 203);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 51);
            this.label2.TabIndex = 91;
            this.label2.Text = "L4";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(37, 146);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(76, 51);
            this.pictureBox3.TabIndex = 90;
            this.pictureBox3.TabStop = false;
            // 
            // buttonLC3
            // 
            this.buttonLC3.Location = new System.Drawing.Point(266, 162);
            this.buttonLC3.Name = "buttonLC3";
            this.buttonLC3.Size = new System.Drawing.Size(108, 20);
            this.buttonLC3.TabIndex = 89;
            this.buttonLC3.Text = "Load cases";
            this.buttonLC3.UseVisualStyleBackColor = true;
            // 
            // textkr3
            // 
            this.textkr3.Location = new System.Drawing.Point(215, 162);
            this.textkr3.Name = "textkr3";
            this.textkr3.Size = new System.Drawing.Size(45, 20);
            this.textkr3.TabIndex = 88;
            this.textkr3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM3
            // 
            this.textGM3.Location = new System.Drawing.Point(167, 162);
            this.textGM3.Name = "textGM3";
            this.textGM3.Size = new System.Drawing.Size(45, 20);
            this.textGM3.TabIndex = 87;
            this.textGM3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught3
            // 
            this.textDraught3.Location = new System.Drawing.Point(119, 162);
            this.textDraught3.Name = "textDraught3";
            this.textDraught3.Size = new System.Drawing.Size(45, 20);
            this.textDraught3.TabIndex = 86;
            this.textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 146);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 51);
            this.label1.TabIndex = 85;
            this.label1.Text = "L3";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(37, 89);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(76, 51);
            this.pictureBox2.TabIndex = 84;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(37, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(76, 51);
            this.pictureBox1.TabIndex = 83;
            this.pictureBox1.TabStop = false;
            // 
            // buttonLC2
            // 
            this.buttonLC2.Location = new System.Drawing.Point(266, 105);
            this.buttonLC2.Name = "buttonLC2";
            this.buttonLC2.Size = new System.Drawing.Size(108, 20);
            this.buttonLC2.TabIndex = 82;
            this.buttonLC2.Text = "Load cases";
            this.buttonLC2.UseVisualStyleBackColor = true;
            // 
            // buttonLC1
            // 
            this.buttonLC1.Location = new System.Drawing.Point(266, 47);
            this.buttonLC1.Name = "buttonLC1";
            this.buttonLC1.Size = new System.Drawing.Size(108, 20);
            this.buttonLC1.TabIndex = 81;
            this.buttonLC1.Text = "Load cases";
            this.buttonLC1.UseVisualStyleBackColor = true;
            // 
            // textkr2
            // 
            this.textkr2.Location = new System.Drawing.Point(215, 105);
            this.textkr2.Name = "textkr2";
            this.textkr2.Size = new System.Drawing.Size(45, 20);
            this.textkr2.TabIndex = 72;
            this.textkr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr1
            // 
            this.textkr1.Location = new System.Drawing.Point(215, 48);
            this.textkr1.Name = "textkr1";
            this.textkr1.Size = new System.Drawing.Size(45, 20);
            this.textkr1.TabIndex = 71;
            this.textkr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM2
            // 
            this.textGM2.Location = new System.Drawing.Point(167, 105);
            this.textGM2.Name = "textGM2";
            this.textGM2.Size = new System.Drawing.Size(45, 20);
            this.textGM2.TabIndex = 62;
            this.textGM2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM1
            // 
            this.textGM1.Location = new System.Drawing.Point(167, 48);
            this.textGM1.Name = "textGM1";
            this.textGM1.Size = new System.Drawing.Size(45, 20);
            this.textGM1.TabIndex = 61;
            this.textGM1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught2
            // 
            this.textDraught2.Location = new System.Drawing.Point(119, 105);
            this.textDraught2.Name = "textDraught2";
            this.textDraught2.Size = new System.Drawing.Size(45, 20);
            this.textDraught2.TabIndex = 52;
            this.textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught1
            // 
            this.textDraught1.Location = new System.Drawing.Point(119, 48);
            this.textDraught1.Name = "textDraught1";
            this.textDraught1.Size = new System.Drawing.Size(45, 20);
            this.textDraught1.TabIndex = 51;
            this.textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(226, 13);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(28, 32);
            this.label24.TabIndex = 47;
            this.label24.Text = "kr (m)";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(180, 13);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(24, 32);
            this.label23.TabIndex = 46;
            this.label23.Text = "GM (m)";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(119, 13);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(48, 32);
            this.label22.TabIndex = 45;
            this.label22.Text = "Draught (m)";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL2
            // 
            this.labelL2.Location = new System.Drawing.Point(6, 89);
            this.labelL2.Name = "labelL2";
            this.labelL2.Size = new System.Drawing.Size(25, 51);
            this.labelL2.TabIndex = 1;
            this.labelL2.Text = "L2";
            this.labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelL1
            // 
            this.labelL1.Location = new System.Drawing.Point(6, 32);
            this.labelL1.Name = "labelL1";
            this.labelL1.Size = new System.Drawing.Size(25, 51);
            this.labelL1.TabIndex = 0;
            this.labelL1.Text = "L1";
            this.labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.pictureBox11);
            this.groupBoxHarbour.Controls.Add(this.buttonLC11);
            this.groupBoxHarbour.Controls.Add(this.label11);
            this.groupBoxHarbour.Controls.Add(this.textDraught11);
            this.groupBoxHarbour.Controls.Add(this.pictureBox10);
            this.groupBoxHarbour.Controls.Add(this.buttonLC10);
            this.groupBoxHarbour.Controls.Add(this.label7);
            this.groupBoxHarbour.Controls.Add(this.textDraught10);
            this.groupBoxHarbour.Controls.Add(this.pictureBox9);
            this.groupBoxHarbour.Controls.Add(this.buttonLC9);
            this.groupBoxHarbour.Controls.Add(this.label6);
            this.groupBoxHarbour.Controls.Add(this.textDraught9);
            this.groupBoxHarbour.Controls.Add(this.pictureBox8);
            this.groupBoxHarbour.Controls.Add(this.buttonLC8);
            this.groupBoxHarbour.Controls.Add(this.label9);
            this.groupBoxHarbour.Controls.Add(this.label8);
            this.groupBoxHarbour.Controls.Add(this.textDraught8);
            this.groupBoxHarbour.Location = new System.Drawing.Point(3, 3);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Size = new System.Drawing.Size(285, 263);
            this.groupBoxHarbour.TabIndex = 21;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Harbour conditions";
            // 
            // pictureBox11
            // 
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(37, 203);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(76, 51);
            this.pictureBox11.TabIndex = 138;
            this.pictureBox11.TabStop = false;
            // 
            // buttonLC11
            // 
            this.buttonLC11.Location = new System.Drawing.Point(170, 218);
            this.buttonLC11.Name = "buttonLC11";
            this.buttonLC11.Size = new System.Drawing.Size(108, 20);
            this.buttonLC11.TabIndex = 137;
            this.buttonLC11.Text = "Conditions";
            this.buttonLC11.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(6, 203);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 51);
            this.label11.TabIndex = 134;
            this.label11.Text = "L11";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught11
            // 
            this.textDraught11.Location = new System.Drawing.Point(119, 219);
            this.textDraught11.Name = "textDraught11";
            this.textDraught11.Size = new System.Drawing.Size(45, 20);
            this.textDraught11.TabIndex = 136;
            this.textDraught11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox10
            // 
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(37, 146);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(76, 51);
            this.pictureBox10.TabIndex = 133;
            this.pictureBox10.TabStop = false;
            // 
            // buttonLC10
            // 
            this.buttonLC10.Location = new System.Drawing.Point(170, 161);
            this.buttonLC10.Name = "buttonLC10";
            this.buttonLC10.Size = new System.Drawing.Size(108, 20);
            this.buttonLC10.TabIndex = 132;
            this.buttonLC10.Text = "Conditions";
            this.buttonLC10.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 146);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(25, 51);
            this.label7.TabIndex = 129;
            this.label7.Text = "L10";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught10
            // 
            this.textDraught10.Location = new System.Drawing.Point(119, 162);
            this.textDraught10.Name = "textDraught10";
            this.textDraught10.Size = new System.Drawing.Size(45, 20);
            this.textDraught10.TabIndex = 131;
            this.textDraught10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(37, 89);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(76, 51);
            this.pictureBox9.TabIndex = 128;
            this.pictureBox9.TabStop = false;
            // 
            // buttonLC9
            // 
            this.buttonLC9.Location = new System.Drawing.Point(170, 104);
            this.buttonLC9.Name = "buttonLC9";
            this.buttonLC9.Size = new System.Drawing.Size(108, 20);
            this.buttonLC9.TabIndex = 127;
            this.buttonLC9.Text = "Conditions";
            this.buttonLC9.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 89);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(25, 51);
            this.label6.TabIndex = 124;
            this.label6.Text = "L9";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught9
            // 
            this.textDraught9.Location = new System.Drawing.Point(119, 105);
            this.textDraught9.Name = "textDraught9";
            this.textDraught9.Size = new System.Drawing.Size(45, 20);
            this.textDraught9.TabIndex = 126;
            this.textDraught9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(37, 32);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(76, 51);
            this.pictureBox8.TabIndex = 123;
            this.pictureBox8.TabStop = false;
            // 
            // buttonLC8
            // 
            this.buttonLC8.Location = new System.Drawing.Point(170, 47);
            this.buttonLC8.Name = "buttonLC8";
            this.buttonLC8.Size = new System.Drawing.Size(108, 20);
            this.buttonLC8.TabIndex = 122;
            this.buttonLC8.Text = "Conditions";
            this.buttonLC8.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 32);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(25, 51);
            this.label9.TabIndex = 115;
            this.label9.Text = "L8";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(119, 13);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 32);
            this.label8.TabIndex = 116;
            this.label8.Text = "Draught (m)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textDraught8
            // 
            this.textDraught8.Location = new System.Drawing.Point(119, 48);
            this.textDraught8.Name = "textDraught8";
            this.textDraught8.Size = new System.Drawing.Size(45, 20);
            this.textDraught8.TabIndex = 119;
            this.textDraught8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox13
            // 
            this.pictureBox13.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13.Image")));
            this.pictureBox13.Location = new System.Drawing.Point(37, 76);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(76, 51);
            this.pictureBox13.TabIndex = 148;
            this.pictureBox13.TabStop = false;
            // 
            // buttonLC13
            // 
            this.buttonLC13.Location = new System.Drawing.Point(170, 91);
            this.buttonLC13.Name = "buttonLC13";
            this.buttonLC13.Size = new System.Drawing.Size(108, 20);
            this.buttonLC13.TabIndex = 147;
            this.buttonLC13.Text = "Conditions";
            this.buttonLC13.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 76);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(25, 51);
            this.label15.TabIndex = 144;
            this.label15.Text = "L13";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught13
            // 
            this.textDraught13.Location = new System.Drawing.Point(119, 92);
            this.textDraught13.Name = "textDraught13";
            this.textDraught13.Size = new System.Drawing.Size(45, 20);
            this.textDraught13.TabIndex = 146;
            this.textDraught13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox12
            // 
            this.pictureBox12.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12.Image")));
            this.pictureBox12.Location = new System.Drawing.Point(37, 19);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(76, 51);
            this.pictureBox12.TabIndex = 143;
            this.pictureBox12.TabStop = false;
            // 
            // buttonLC12
            // 
            this.buttonLC12.Location = new System.Drawing.Point(170, 34);
            this.buttonLC12.Name = "buttonLC12";
            this.buttonLC12.Size = new System.Drawing.Size(108, 20);
            this.buttonLC12.TabIndex = 142;
            this.buttonLC12.Text = "Conditions";
            this.buttonLC12.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(6, 19);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(25, 51);
            this.label13.TabIndex = 139;
            this.label13.Text = "L12";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught12
            // 
            this.textDraught12.Location = new System.Drawing.Point(119, 35);
            this.textDraught12.Name = "textDraught12";
            this.textDraught12.Size = new System.Drawing.Size(45, 20);
            this.textDraught12.TabIndex = 141;
            this.textDraught12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBoxFull
            // 
            this.groupBoxFull.Controls.Add(this.pictureBox14F);
            this.groupBoxFull.Controls.Add(this.buttonLC14F);
            this.groupBoxFull.Controls.Add(this.textkr14F);
            this.groupBoxFull.Controls.Add(this.textGM14F);
            this.groupBoxFull.Controls.Add(this.textDraught14F);
            this.groupBoxFull.Controls.Add(this.label18);
            this.groupBoxFull.Location = new System.Drawing.Point(3, 587);
            this.groupBoxFull.Name = "groupBoxFull";
            this.groupBoxFull.Size = new System.Drawing.Size(383, 78);
            this.groupBoxFull.TabIndex = 116;
            this.groupBoxFull.TabStop = false;
            this.groupBoxFull.Text = "Additional load combinations for loaded hold in alternate condition";
            this.groupBoxFull.Visible = false;
            // 
            // pictureBox14F
            // 
            this.pictureBox14F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox14F.Image")));
            this.pictureBox14F.Location = new System.Drawing.Point(37, 19);
            this.pictureBox14F.Name = "pictureBox14F";
            this.pictureBox14F.Size = new System.Drawing.Size(76, 51);
            this.pictureBox14F.TabIndex = 83;
            this.pictureBox14F.TabStop = false;
            // 
            // buttonLC14F
            // 
            this.buttonLC14F.Location = new System.Drawing.Point(266, 34);
            this.buttonLC14F.Name = "buttonLC14F";
            this.buttonLC14F.Size = new System.Drawing.Size(108, 20);
            this.buttonLC14F.TabIndex = 81;
            this.buttonLC14F.Text = "Load cases";
            this.buttonLC14F.UseVisualStyleBackColor = true;
            // 
            // textkr14F
            // 
            this.textkr14F.Location = new System.Drawing.Point(215, 35);
            this.textkr14F.Name = "textkr14F";
            this.textkr14F.Size = new System.Drawing.Size(45, 20);
            this.textkr14F.TabIndex = 71;
            this.textkr14F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM14F
            // 
            this.textGM14F.Location = new System.Drawing.Point(167, 35);
            this.textGM14F.Name = "textGM14F";
            this.textGM14F.Size = new System.Drawing.Size(45, 20);
            this.textGM14F.TabIndex = 61;
            this.textGM14F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught14F
            // 
            this.textDraught14F.Location = new System.Drawing.Point(119, 35);
            this.textDraught14F.Name = "textDraught14F";
            this.textDraught14F.Size = new System.Drawing.Size(45, 20);
            this.textDraught14F.TabIndex = 51;
            this.textDraught14F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(6, 19);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(25, 51);
            this.label18.TabIndex = 0;
            this.label18.Text = "L14";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxEmpty
            // 
            this.groupBoxEmpty.Controls.Add(this.pictureBox15E);
            this.groupBoxEmpty.Controls.Add(this.pictureBox14E);
            this.groupBoxEmpty.Controls.Add(this.buttonLC15E);
            this.groupBoxEmpty.Controls.Add(this.buttonLC14E);
            this.groupBoxEmpty.Controls.Add(this.textkr15E);
            this.groupBoxEmpty.Controls.Add(this.textkr14E);
            this.groupBoxEmpty.Controls.Add(this.textGM15E);
            this.groupBoxEmpty.Controls.Add(this.textGM14E);
            this.groupBoxEmpty.Controls.Add(this.textDraught15E);
            this.groupBoxEmpty.Controls.Add(this.textDraught14E);
            this.groupBoxEmpty.Controls.Add(this.label25);
            this.groupBoxEmpty.Controls.Add(this.label26);
            this.groupBoxEmpty.Location = new System.Drawing.Point(3, 446);
            this.groupBoxEmpty.Name = "groupBoxEmpty";
            this.groupBoxEmpty.Size = new System.Drawing.Size(383, 135);
            this.groupBoxEmpty.TabIndex = 115;
            this.groupBoxEmpty.TabStop = false;
            this.groupBoxEmpty.Text = "Additional load combinations for empty hold in alternate condition";
            this.groupBoxEmpty.Visible = false;
            // 
            // pictureBox15E
            // 
            this.pictureBox15E.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox15E.Image")));
            this.pictureBox15E.Location = new System.Drawing.Point(37, 76);
            this.pictureBox15E.Name = "pictureBox15E";
            this.pictureBox15E.Size = new System.Drawing.Size(76, 51);
            this.pictureBox15E.TabIndex = 84;
            this.pictureBox15E.TabStop = false;
            // 
            // pictureBox14E
            // 
            this.pictureBox14E.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox14E.Image")));
            this.pictureBox14E.Location = new System.Drawing.Point(37, 19);
            this.pictureBox14E.Name = "pictureBox14E";
            this.pictureBox14E.Size = new System.Drawing.Size(76, 51);
            this.pictureBox14E.TabIndex = 83;
            this.pictureBox14E.TabStop = false;
            // 
            // buttonLC15E
            // 
            this.buttonLC15E.Location = new System.Drawing.Point(266, 92);
            this.buttonLC15E.Name = "buttonLC15E";
            this.buttonLC15E.Size = new System.Drawing.Size(108, 20);
            this.buttonLC15E.TabIndex = 82;
            this.buttonLC15E.Text = "Load cases";
            this.buttonLC15E.UseVisualStyleBackColor = true;
            // 
            // buttonLC14E
            // 
            this.buttonLC14E.Location = new System.Drawing.Point(266, 34);
            this.buttonLC14E.Name = "buttonLC14E";
            this.buttonLC14E.Size = new System.Drawing.Size(108, 20);
            this.buttonLC14E.TabIndex = 81;
            this.buttonLC14E.Text = "Load cases";
            this.buttonLC14E.UseVisualStyleBackColor = true;
            // 
            // textkr15E
            // 
            this.textkr15E.Location = new System.Drawing.Point(215, 92);
            this.textkr15E.Name = "textkr15E";
            this.textkr15E.Size = new System.Drawing.Size(45, 20);
            this.textkr15E.TabIndex = 72;
            this.textkr15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr14E
            // 
            this.textkr14E.Location = new System.Drawing.Point(215, 35);
            this.textkr14E.Name = "textkr14E";
            this.textkr14E.Size = new System.Drawing.Size(45, 20);
            this.textkr14E.TabIndex = 71;
            this.textkr14E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM15E
            // 
            this.textGM15E.Location = new System.Drawing.Point(167, 92);
            this.textGM15E.Name = "textGM15E";
            this.textGM15E.Size = new System.Drawing.Size(45, 20);
            this.textGM15E.TabIndex = 62;
            this.textGM15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM14E
            // 
            this.textGM14E.Location = new System.Drawing.Point(167, 35);
            this.textGM14E.Name = "textGM14E";
            this.textGM14E.Size = new System.Drawing.Size(45, 20);
            this.textGM14E.TabIndex = 61;
            this.textGM14E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught15E
            // 
            this.textDraught15E.Location = new System.Drawing.Point(119, 92);
            this.textDraught15E.Name = "textDraught15E";
            this.textDraught15E.Size = new System.Drawing.Size(45, 20);
            this.textDraught15E.TabIndex = 52;
            this.textDraught15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught14E
            // 
            this.textDraught14E.Location = new System.Drawing.Point(119, 35);
            this.textDraught14E.Name = "textDraught14E";
            this.textDraught14E.Size = new System.Drawing.Size(45, 20);
            this.textDraught14E.TabIndex = 51;
            this.textDraught14E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(6, 76);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(25, 51);
            this.label25.TabIndex = 1;
            this.label25.Text = "L15";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(6, 19);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(25, 51);
            this.label26.TabIndex = 0;
            this.label26.Text = "L14";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.Controls.Add(this.buttonDefault);
            this.flowLayoutPanel4.Controls.Add(this.buttonSave);
            this.flowLayoutPanel4.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel4.Controls.Add(this.buttonOK);
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 680);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(698, 29);
            this.flowLayoutPanel4.TabIndex = 30;
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.Controls.Add(this.flowLayoutPanel7);
            this.flowLayoutPanel6.Controls.Add(this.flowLayoutPanel8);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(692, 674);
            this.flowLayoutPanel6.TabIndex = 120;
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.AutoSize = true;
            this.flowLayoutPanel7.Controls.Add(this.groupBoxSeaGoing);
            this.flowLayoutPanel7.Controls.Add(this.groupBoxEmpty);
            this.flowLayoutPanel7.Controls.Add(this.groupBoxFull);
            this.flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel7.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(389, 668);
            this.flowLayoutPanel7.TabIndex = 0;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.AutoSize = true;
            this.flowLayoutPanel8.Controls.Add(this.groupBoxHarbour);
            this.flowLayoutPanel8.Controls.Add(this.groupBox1);
            this.flowLayoutPanel8.Controls.Add(this.groupBcLiq);
            this.flowLayoutPanel8.Controls.Add(this.isWaterBallastAcrossEmptyHoldFullCheckBox);
            this.flowLayoutPanel8.Controls.Add(this.buttonBMTargets);
            this.flowLayoutPanel8.Controls.Add(this.buttonHatchCoverReactionForces);
            this.flowLayoutPanel8.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel8.Location = new System.Drawing.Point(398, 3);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(291, 525);
            this.flowLayoutPanel8.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox13);
            this.groupBox1.Controls.Add(this.pictureBox12);
            this.groupBox1.Controls.Add(this.buttonLC13);
            this.groupBox1.Controls.Add(this.textDraught12);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.textDraught13);
            this.groupBox1.Controls.Add(this.buttonLC12);
            this.groupBox1.Location = new System.Drawing.Point(3, 272);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 135);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Flooded conditions";
            // 
            // groupBcLiq
            // 
            this.groupBcLiq.Controls.Add(this.lblBcLiqDensityTitleCat1);
            this.groupBcLiq.Controls.Add(this.lblBcLiqDensityTitleCat2);
            this.groupBcLiq.Controls.Add(this.txtBcLiqDensityCat1);
            this.groupBcLiq.Controls.Add(this.txtBcLiqDensityCat2);
            this.groupBcLiq.Controls.Add(this.lblBcLiqDensityUnitCat1);
            this.groupBcLiq.Controls.Add(this.lblBcLiqDensityUnitCat2);
            this.groupBcLiq.Location = new System.Drawing.Point(3, 525);
            this.groupBcLiq.Name = "groupBcLiq";
            this.groupBcLiq.Size = new System.Drawing.Size(285, 50);
            this.groupBcLiq.TabIndex = 32;
            this.groupBcLiq.TabStop = false;
            this.groupBcLiq.Text = "Density for BCLIQ Loads";
            this.groupBcLiq.Visible = false;
            // 
            // lblBcLiqDensityTitleCat1
            // 
            this.lblBcLiqDensityTitleCat1.Location = new System.Drawing.Point(60, 20);
            this.lblBcLiqDensityTitleCat1.Name = "lblBcLiqDensityTitleCat1";
            this.lblBcLiqDensityTitleCat1.Size = new System.Drawing.Size(70, 23);
            this.lblBcLiqDensityTitleCat1.TabIndex = 32;
            this.lblBcLiqDensityTitleCat1.Text = "ρ for Cat1:";
            this.lblBcLiqDensityTitleCat1.Visible = false;
            // 
            // lblBcLiqDensityTitleCat2
            // 
            this.lblBcLiqDensityTitleCat2.Location = new System.Drawing.Point(60, 44);
            this.lblBcLiqDensityTitleCat2.Name = "lblBcLiqDensityTitleCat2";
            this.lblBcLiqDensityTitleCat2.Size = new System.Drawing.Size(70, 23);
            this.lblBcLiqDensityTitleCat2.TabIndex = 32;
            this.lblBcLiqDensityTitleCat2.Text = "ρ for Cat2:";
            this.lblBcLiqDensityTitleCat2.Visible = false;
            // 
            // txtBcLiqDensityCat1
            // 
            this.txtBcLiqDensityCat1.Location = new System.Drawing.Point(134, 20);
            this.txtBcLiqDensityCat1.Name = "txtBcLiqDensityCat1";
            this.txtBcLiqDensityCat1.Size = new System.Drawing.Size(45, 20);
            this.txtBcLiqDensityCat1.TabIndex = 33;
            this.txtBcLiqDensityCat1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.txtBcLiqDensityCat1, "Enter BCLIQ density in t/m³. Use 0 for virtual density M/VFull. Or use minimum density of all Cat1 cargo according to loading manual restriction. See MELVENIX RU-SHIP Pt.6 Ch.5 Sec.18 [5.1.2]");
            this.txtBcLiqDensityCat1.Visible = false;
            // 
            // txtBcLiqDensityCat2
            // 
            this.txtBcLiqDensityCat2.Location = new System.Drawing.Point(134, 44);
            this.txtBcLiqDensityCat2.Name = "txtBcLiqDensityCat2";
            this.txtBcLiqDensityCat2.Size = new System.Drawing.Size(45, 20);
            this.txtBcLiqDensityCat2.TabIndex = 33;
            this.txtBcLiqDensityCat2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.txtBcLiqDensityCat2, "Enter BCLIQ density in t/m³. Use 0 for virtual density M/VFull. Or use minimum density of all Cat2 cargo according to loading manual restriction. See MELVENIX RU-SHIP Pt.6 Ch.5 Sec.18 [5.1.3]");
            this.txtBcLiqDensityCat2.Visible = false;
            // 
            // lblBcLiqDensityUnitCat1
            // 
            this.lblBcLiqDensityUnitCat1.Location = new System.Drawing.Point(185, 20);
            this.lblBcLiqDensityUnitCat1.Name = "lblBcLiqDensityUnitCat1";
            this.lblBcLiqDensityUnitCat1.Size = new System.Drawing.Size(58, 23);
            this.lblBcLiqDensityUnitCat1.TabIndex = 34;
            this.lblBcLiqDensityUnitCat1.Text = "(t/m³)";
            this.lblBcLiqDensityUnitCat1.Visible = false;
            // 
            // lblBcLiqDensityUnitCat2
            // 
            this.lblBcLiqDensityUnitCat2.Location = new System.Drawing.Point(185, 44);
            this.lblBcLiqDensityUnitCat2.Name = "lblBcLiqDensityUnitCat2";
            this.lblBcLiqDensityUnitCat2.Size = new System.Drawing.Size(58, 23);
            this.lblBcLiqDensityUnitCat2.TabIndex = 34;
            this.lblBcLiqDensityUnitCat2.Text = "(t/m³)";
            this.lblBcLiqDensityUnitCat2.Visible = false;
            // 
            // isWaterBallastAcrossEmptyHoldFullCheckBox
            // 
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.Location = new System.Drawing.Point(3, 413);
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.Name = "isWaterBallastAcrossEmptyHoldFullCheckBox";
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.Size = new System.Drawing.Size(285, 51);
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.TabIndex = 29;
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.Text = "For cargo holds being empty during loading/unloading sequences, are water ballast tanks across empty hold full (ref. Pt.6 Ch.1 Sec.5 [4.2.2] e).";
            this.isWaterBallastAcrossEmptyHoldFullCheckBox.UseVisualStyleBackColor = true;
            // 
            // buttonHatchCoverReactionForces
            // 
            this.buttonHatchCoverReactionForces.Location = new System.Drawing.Point(3, 499);
            this.buttonHatchCoverReactionForces.Name = "buttonHatchCoverReactionForces";
            this.buttonHatchCoverReactionForces.Size = new System.Drawing.Size(285, 23);
            this.buttonHatchCoverReactionForces.TabIndex = 32;
            this.buttonHatchCoverReactionForces.Text = "Hatch covers reaction forces";
            this.buttonHatchCoverReactionForces.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel6);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(705, 717);
            this.flowLayoutPanel2.TabIndex = 121;
            // 
            // LoadCombinationForForwardOreHoldView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ClientSize = new System.Drawing.Size(705, 717);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "LoadCombinationForForwardOreHoldView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Design load combinations for foremost cargo region for FE analysis of ore carrier";
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            this.groupBoxFull.ResumeLayout(false);
            this.groupBoxFull.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14F)).EndInit();
            this.groupBoxEmpty.ResumeLayout(false);
            this.groupBoxEmpty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15E)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14E)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonBMTargets;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxSeaGoing;
        private System.Windows.Forms.Button buttonLC2;
        private System.Windows.Forms.Button buttonLC1;
        private System.Windows.Forms.TextBox textkr2;
        private System.Windows.Forms.TextBox textkr1;
        private System.Windows.Forms.TextBox textGM2;
        private System.Windows.Forms.TextBox textGM1;
        private System.Windows.Forms.TextBox textDraught2;
        private System.Windows.Forms.TextBox textDraught1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label labelL2;
        private System.Windows.Forms.Label labelL1;
        private System.Windows.Forms.GroupBox groupBoxHarbour;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Button buttonLC3;
        private System.Windows.Forms.TextBox textkr3;
        private System.Windows.Forms.TextBox textGM3;
        private System.Windows.Forms.TextBox textDraught3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Button buttonLC4;
        private System.Windows.Forms.TextBox textkr4;
        private System.Windows.Forms.TextBox textGM4;
        private System.Windows.Forms.TextBox textDraught4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Button buttonLC7;
        private System.Windows.Forms.TextBox textkr7;
        private System.Windows.Forms.TextBox textGM7;
        private System.Windows.Forms.TextBox textDraught7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Button buttonLC6;
        private System.Windows.Forms.TextBox textkr6;
        private System.Windows.Forms.TextBox textGM6;
        private System.Windows.Forms.TextBox textDraught6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Button buttonLC5;
        private System.Windows.Forms.TextBox textkr5;
        private System.Windows.Forms.TextBox textGM5;
        private System.Windows.Forms.TextBox textDraught5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.Button buttonLC8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textDraught8;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.Button buttonLC13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textDraught13;
        private System.Windows.Forms.PictureBox pictureBox12;
        private System.Windows.Forms.Button buttonLC12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textDraught12;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.Button buttonLC11;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textDraught11;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.Button buttonLC10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textDraught10;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.Button buttonLC9;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textDraught9;
        private System.Windows.Forms.GroupBox groupBoxFull;
        private System.Windows.Forms.GroupBox groupBoxEmpty;
        private System.Windows.Forms.PictureBox pictureBox15E;
        private System.Windows.Forms.PictureBox pictureBox14E;
        private System.Windows.Forms.Button buttonLC15E;
        private System.Windows.Forms.Button buttonLC14E;
        private System.Windows.Forms.TextBox textkr15E;
        private System.Windows.Forms.TextBox textkr14E;
        private System.Windows.Forms.TextBox textGM15E;
        private System.Windows.Forms.TextBox textGM14E;
        private System.Windows.Forms.TextBox textDraught15E;
        private System.Windows.Forms.TextBox textDraught14E;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.PictureBox pictureBox14F;
        private System.Windows.Forms.Button buttonLC14F;
        private System.Windows.Forms.TextBox textkr14F;
        private System.Windows.Forms.TextBox textGM14F;
        private System.Windows.Forms.TextBox textDraught14F;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.CheckBox isWaterBallastAcrossEmptyHoldFullCheckBox;
        private System.Windows.Forms.Button buttonHatchCoverReactionForces;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblBcLiqDensityTitleCat1;
        private System.Windows.Forms.Label lblBcLiqDensityTitleCat2;
        private System.Windows.Forms.TextBox txtBcLiqDensityCat1;
        private System.Windows.Forms.TextBox txtBcLiqDensityCat2;
        private System.Windows.Forms.Label lblBcLiqDensityUnitCat1;
        private System.Windows.Forms.Label lblBcLiqDensityUnitCat2;
        private System.Windows.Forms.GroupBox groupBcLiq;
    }
}
