namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    partial class LoadCombinationForMidshipOreHoldView
    {
        private System.ComponentModel.IContainer components;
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
        private System.Windows.Forms.PictureBox pictureBox14;
        private System.Windows.Forms.Button buttonLC14;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textDraught14;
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
        private System.Windows.Forms.PictureBox pictureBox16E;
        private System.Windows.Forms.PictureBox pictureBox15E;
        private System.Windows.Forms.Button buttonLC16E;
        private System.Windows.Forms.Button buttonLC15E;
        private System.Windows.Forms.TextBox textkr16E;
        private System.Windows.Forms.TextBox textkr15E;
        private System.Windows.Forms.TextBox textGM16E;
        private System.Windows.Forms.TextBox textGM15E;
        private System.Windows.Forms.TextBox textDraught16E;
        private System.Windows.Forms.TextBox textDraught15E;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.PictureBox pictureBox15F;
        private System.Windows.Forms.Button buttonLC15F;
        private System.Windows.Forms.TextBox textkr15F;
        private System.Windows.Forms.TextBox textGM15F;
        private System.Windows.Forms.TextBox textDraught15F;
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        // ReSharper disable once TooLongMethod
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            buttonBMTargets = new System.Windows.Forms.Button();
            buttonSave = new System.Windows.Forms.Button();
            buttonDefault = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            pictureBox7 = new System.Windows.Forms.PictureBox();
            buttonLC7 = new System.Windows.Forms.Button();
            textkr7 = new System.Windows.Forms.TextBox();
            textGM7 = new System.Windows.Forms.TextBox();
            textDraught7 = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            pictureBox6 = new System.Windows.Forms.PictureBox();
            buttonLC6 = new System.Windows.Forms.Button();
            textkr6 = new System.Windows.Forms.TextBox();
            textGM6 = new System.Windows.Forms.TextBox();
            textDraught6 = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            buttonLC5 = new System.Windows.Forms.Button();
            textkr5 = new System.Windows.Forms.TextBox();
            textGM5 = new System.Windows.Forms.TextBox();
            textDraught5 = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            buttonLC4 = new System.Windows.Forms.Button();
            textkr4 = new System.Windows.Forms.TextBox();
            textGM4 = new System.Windows.Forms.TextBox();
            textDraught4 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            buttonLC3 = new System.Windows.Forms.Button();
            textkr3 = new System.Windows.Forms.TextBox();
            textGM3 = new System.Windows.Forms.TextBox();
            textDraught3 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            buttonLC2 = new System.Windows.Forms.Button();
            buttonLC1 = new System.Windows.Forms.Button();
            textkr2 = new System.Windows.Forms.TextBox();
            textkr1 = new System.Windows.Forms.TextBox();
            textGM2 = new System.Windows.Forms.TextBox();
            textGM1 = new System.Windows.Forms.TextBox();
            textDraught2 = new System.Windows.Forms.TextBox();
            textDraught1 = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            labelL2 = new System.Windows.Forms.Label();
            labelL1 = new System.Windows.Forms.Label();
            groupBoxHarbour = new System.Windows.Forms.GroupBox();
            pictureBox13 = new System.Windows.Forms.PictureBox();
            buttonLC13 = new System.Windows.Forms.Button();
            label15 = new System.Windows.Forms.Label();
            textDraught13 = new System.Windows.Forms.TextBox();
            pictureBox12 = new System.Windows.Forms.PictureBox();
            buttonLC12 = new System.Windows.Forms.Button();
            label13 = new System.Windows.Forms.Label();
            textDraught12 = new System.Windows.Forms.TextBox();
            pictureBox11 = new System.Windows.Forms.PictureBox();
            buttonLC11 = new System.Windows.Forms.Button();
            label11 = new System.Windows.Forms.Label();
            textDraught11 = new System.Windows.Forms.TextBox();
            pictureBox10 = new System.Windows.Forms.PictureBox();
            buttonLC10 = new System.Windows.Forms.Button();
            label7 = new System.Windows.Forms.Label();
            textDraught10 = new System.Windows.Forms.TextBox();
            pictureBox9 = new System.Windows.Forms.PictureBox();
            buttonLC9 = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            textDraught9 = new System.Windows.Forms.TextBox();
            pictureBox8 = new System.Windows.Forms.PictureBox();
            buttonLC8 = new System.Windows.Forms.Button();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            textDraught8 = new System.Windows.Forms.TextBox();
            pictureBox14 = new System.Windows.Forms.PictureBox();
            buttonLC14 = new System.Windows.Forms.Button();
            label17 = new System.Windows.Forms.Label();
            textDraught14 = new System.Windows.Forms.TextBox();
            toolTip = new System.Windows.Forms.ToolTip(components);
            groupBoxFull = new System.Windows.Forms.GroupBox();
            pictureBox15F = new System.Windows.Forms.PictureBox();
            buttonLC15F = new System.Windows.Forms.Button();
            textkr15F = new System.Windows.Forms.TextBox();
            textGM15F = new System.Windows.Forms.TextBox();
            textDraught15F = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            groupBoxEmpty = new System.Windows.Forms.GroupBox();
            pictureBox16E = new System.Windows.Forms.PictureBox();
            pictureBox15E = new System.Windows.Forms.PictureBox();
            buttonLC16E = new System.Windows.Forms.Button();
            buttonLC15E = new System.Windows.Forms.Button();
            textkr16E = new System.Windows.Forms.TextBox();
            textkr15E = new System.Windows.Forms.TextBox();
            textGM16E = new System.Windows.Forms.TextBox();
            textGM15E = new System.Windows.Forms.TextBox();
            textDraught16E = new System.Windows.Forms.TextBox();
            textDraught15E = new System.Windows.Forms.TextBox();
            label25 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            isWaterBallastAcrossEmptyHoldFullCheckBox = new System.Windows.Forms.CheckBox();
            buttonHatchCoverReactionForces = new System.Windows.Forms.Button();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            lblBcLiqDensityTitleCat1 = new System.Windows.Forms.Label();
            lblBcLiqDensityTitleCat2 = new System.Windows.Forms.Label();
            txtBcLiqDensityCat1 = new System.Windows.Forms.TextBox();
            txtBcLiqDensityCat2 = new System.Windows.Forms.TextBox();
            lblBcLiqDensityUnitCat1 = new System.Windows.Forms.Label();
            lblBcLiqDensityUnitCat2 = new System.Windows.Forms.Label();
            groupBcLiq = new System.Windows.Forms.GroupBox();
            groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            groupBoxHarbour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox13).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox12).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox11).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox10).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox14).BeginInit();
            groupBoxFull.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox15F).BeginInit();
            groupBoxEmpty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox16E).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox15E).BeginInit();
            flowLayoutPanel4.SuspendLayout();
            flowLayoutPanel6.SuspendLayout();
            flowLayoutPanel7.SuspendLayout();
            flowLayoutPanel8.SuspendLayout();
            groupBox1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            groupBcLiq.SuspendLayout();
            SuspendLayout();
            // 
            // buttonBMTargets
            // 
            buttonBMTargets.Location = new System.Drawing.Point(3, 530);
            buttonBMTargets.Name = "buttonBMTargets";
            buttonBMTargets.Size = new System.Drawing.Size(300, 23);
            buttonBMTargets.TabIndex = 28;
            buttonBMTargets.Text = "BM target positions";
            // 
            // buttonSave
            // 
            buttonSave.Location = new System.Drawing.Point(565, 3);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new System.Drawing.Size(75, 23);
            buttonSave.TabIndex = 25;
            buttonSave.Text = "Save";
            buttonSave.Click += buttonSave_Click;
            // 
            // buttonDefault
            // 
            buttonDefault.Location = new System.Drawing.Point(646, 3);
            buttonDefault.Name = "buttonDefault";
            buttonDefault.Size = new System.Drawing.Size(75, 23);
            buttonDefault.TabIndex = 26;
            buttonDefault.Text = "Default";
            buttonDefault.Click += buttonDefault_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(484, 3);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 24;
            buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(403, 3);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 23;
            buttonOK.Text = "OK";
            buttonOK.Click += buttonOK_Click;
            // 
            // groupBoxSeaGoing
            // 
            groupBoxSeaGoing.Controls.Add(pictureBox7);
            groupBoxSeaGoing.Controls.Add(buttonLC7);
            groupBoxSeaGoing.Controls.Add(textkr7);
            groupBoxSeaGoing.Controls.Add(textGM7);
            groupBoxSeaGoing.Controls.Add(textDraught7);
            groupBoxSeaGoing.Controls.Add(label5);
            groupBoxSeaGoing.Controls.Add(pictureBox6);
            groupBoxSeaGoing.Controls.Add(buttonLC6);
            groupBoxSeaGoing.Controls.Add(textkr6);
            groupBoxSeaGoing.Controls.Add(textGM6);
            groupBoxSeaGoing.Controls.Add(textDraught6);
            groupBoxSeaGoing.Controls.Add(label4);
            groupBoxSeaGoing.Controls.Add(pictureBox5);
            groupBoxSeaGoing.Controls.Add(buttonLC5);
            groupBoxSeaGoing.Controls.Add(textkr5);
            groupBoxSeaGoing.Controls.Add(textGM5);
            groupBoxSeaGoing.Controls.Add(textDraught5);
            groupBoxSeaGoing.Controls.Add(label3);
            groupBoxSeaGoing.Controls.Add(pictureBox4);
            groupBoxSeaGoing.Controls.Add(buttonLC4);
            groupBoxSeaGoing.Controls.Add(textkr4);
            groupBoxSeaGoing.Controls.Add(textGM4);
            groupBoxSeaGoing.Controls.Add(textDraught4);
            groupBoxSeaGoing.Controls.Add(label2);
            groupBoxSeaGoing.Controls.Add(pictureBox3);
            groupBoxSeaGoing.Controls.Add(buttonLC3);
            groupBoxSeaGoing.Controls.Add(textkr3);
            groupBoxSeaGoing.Controls.Add(textGM3);
            groupBoxSeaGoing.Controls.Add(textDraught3);
            groupBoxSeaGoing.Controls.Add(label1);
            groupBoxSeaGoing.Controls.Add(pictureBox2);
            groupBoxSeaGoing.Controls.Add(pictureBox1);
            groupBoxSeaGoing.Controls.Add(buttonLC2);
            groupBoxSeaGoing.Controls.Add(buttonLC1);
            groupBoxSeaGoing.Controls.Add(textkr2);
            groupBoxSeaGoing.Controls.Add(textkr1);
            groupBoxSeaGoing.Controls.Add(textGM2);
            groupBoxSeaGoing.Controls.Add(textGM1);
            groupBoxSeaGoing.Controls.Add(textDraught2);
            groupBoxSeaGoing.Controls.Add(textDraught1);
            groupBoxSeaGoing.Controls.Add(label24);
            groupBoxSeaGoing.Controls.Add(label23);
            groupBoxSeaGoing.Controls.Add(label22);
            groupBoxSeaGoing.Controls.Add(labelL2);
            groupBoxSeaGoing.Controls.Add(labelL1);
            groupBoxSeaGoing.Location = new System.Drawing.Point(3, 3);
            groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            groupBoxSeaGoing.Size = new System.Drawing.Size(394, 437);
            groupBoxSeaGoing.TabIndex = 20;
            groupBoxSeaGoing.TabStop = false;
            groupBoxSeaGoing.Text = "Seagoing conditions";
            // 
            // pictureBox7
            // 
            pictureBox7.Image = Properties.Resources.Ore707;
            pictureBox7.Location = new System.Drawing.Point(37, 374);
            pictureBox7.Name = "pictureBox7";
            pictureBox7.Size = new System.Drawing.Size(91, 51);
            pictureBox7.TabIndex = 114;
            pictureBox7.TabStop = false;
            // 
            // buttonLC7
            // 
            buttonLC7.Location = new System.Drawing.Point(281, 390);
            buttonLC7.Name = "buttonLC7";
            buttonLC7.Size = new System.Drawing.Size(108, 20);
            buttonLC7.TabIndex = 113;
            buttonLC7.Text = "Load cases";
            buttonLC7.UseVisualStyleBackColor = true;
            // 
            // textkr7
            // 
            textkr7.Location = new System.Drawing.Point(230, 390);
            textkr7.Name = "textkr7";
            textkr7.Size = new System.Drawing.Size(45, 20);
            textkr7.TabIndex = 112;
            textkr7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM7
            // 
            textGM7.Location = new System.Drawing.Point(182, 390);
            textGM7.Name = "textGM7";
            textGM7.Size = new System.Drawing.Size(45, 20);
            textGM7.TabIndex = 111;
            textGM7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught7
            // 
            textDraught7.Location = new System.Drawing.Point(134, 390);
            textDraught7.Name = "textDraught7";
            textDraught7.Size = new System.Drawing.Size(45, 20);
            textDraught7.TabIndex = 110;
            textDraught7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(6, 374);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(25, 51);
            label5.TabIndex = 109;
            label5.Text = "L7";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox6
            // 
            pictureBox6.Image = Properties.Resources.Ore706;
            pictureBox6.Location = new System.Drawing.Point(37, 317);
            pictureBox6.Name = "pictureBox6";
            pictureBox6.Size = new System.Drawing.Size(91, 51);
            pictureBox6.TabIndex = 108;
            pictureBox6.TabStop = false;
            // 
            // buttonLC6
            // 
            buttonLC6.Location = new System.Drawing.Point(281, 333);
            buttonLC6.Name = "buttonLC6";
            buttonLC6.Size = new System.Drawing.Size(108, 20);
            buttonLC6.TabIndex = 107;
            buttonLC6.Text = "Load cases";
            buttonLC6.UseVisualStyleBackColor = true;
            // 
            // textkr6
            // 
            textkr6.Location = new System.Drawing.Point(230, 333);
            textkr6.Name = "textkr6";
            textkr6.Size = new System.Drawing.Size(45, 20);
            textkr6.TabIndex = 106;
            textkr6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM6
            // 
            textGM6.Location = new System.Drawing.Point(182, 333);
            textGM6.Name = "textGM6";
            textGM6.Size = new System.Drawing.Size(45, 20);
            textGM6.TabIndex = 105;
            textGM6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught6
            // 
            textDraught6.Location = new System.Drawing.Point(134, 333);
            textDraught6.Name = "textDraught6";
            textDraught6.Size = new System.Drawing.Size(45, 20);
            textDraught6.TabIndex = 104;
            textDraught6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(6, 317);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(25, 51);
            label4.TabIndex = 103;
            label4.Text = "L6";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox5
            // 
            pictureBox5.Image = Properties.Resources.Ore705;
            pictureBox5.Location = new System.Drawing.Point(37, 260);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new System.Drawing.Size(91, 51);
            pictureBox5.TabIndex = 102;
            pictureBox5.TabStop = false;
            // 
            // buttonLC5
            // 
            buttonLC5.Location = new System.Drawing.Point(281, 276);
            buttonLC5.Name = "buttonLC5";
            buttonLC5.Size = new System.Drawing.Size(108, 20);
            buttonLC5.TabIndex = 101;
            buttonLC5.Text = "Load cases";
            buttonLC5.UseVisualStyleBackColor = true;
            // 
            // textkr5
            // 
            textkr5.Location = new System.Drawing.Point(230, 276);
            textkr5.Name = "textkr5";
            textkr5.Size = new System.Drawing.Size(45, 20);
            textkr5.TabIndex = 100;
            textkr5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM5
            // 
            textGM5.Location = new System.Drawing.Point(182, 276);
            textGM5.Name = "textGM5";
            textGM5.Size = new System.Drawing.Size(45, 20);
            textGM5.TabIndex = 99;
            textGM5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught5
            // 
            textDraught5.Location = new System.Drawing.Point(134, 276);
            textDraught5.Name = "textDraught5";
            textDraught5.Size = new System.Drawing.Size(45, 20);
            textDraught5.TabIndex = 98;
            textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(6, 260);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(25, 51);
            label3.TabIndex = 97;
            label3.Text = "L5";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox4
            // 
            pictureBox4.Image = Properties.Resources.Ore704;
            pictureBox4.Location = new System.Drawing.Point(37, 203);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(91, 51);
            pictureBox4.TabIndex = 96;
            pictureBox4.TabStop = false;
            // 
            // buttonLC4
            // 
            buttonLC4.Location = new System.Drawing.Point(281, 219);
            buttonLC4.Name = "buttonLC4";
            buttonLC4.Size = new System.Drawing.Size(108, 20);
            buttonLC4.TabIndex = 95;
            buttonLC4.Text = "Load cases";
            buttonLC4.UseVisualStyleBackColor = true;
            // 
            // textkr4
            // 
            textkr4.Location = new System.Drawing.Point(230, 219);
            textkr4.Name = "textkr4";
            textkr4.Size = new System.Drawing.Size(45, 20);
            textkr4.TabIndex = 94;
            textkr4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM4
            // 
            textGM4.Location = new System.Drawing.Point(182, 219);
            textGM4.Name = "textGM4";
            textGM4.Size = new System.Drawing.Size(45, 20);
            textGM4.TabIndex = 93;
            textGM4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught4
            // 
            textDraught4.Location = new System.Drawing.Point(134, 219);
            textDraught4.Name = "textDraught4";
            textDraught4.Size = new System.Drawing.Size(45, 20);
            textDraught4.TabIndex = 92;
            textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(6, 203);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(25, 51);
            label2.TabIndex = 91;
            label2.Text = "L4";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox3
            // 
            pictureBox3.Image = Properties.Resources.Ore703;
            pictureBox3.Location = new System.Drawing.Point(37, 146);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(91, 51);
            pictureBox3.TabIndex = 90;
            pictureBox3.TabStop = false;
            // 
            // buttonLC3
            // 
            buttonLC3.Location = new System.Drawing.Point(281, 162);
            buttonLC3.Name = "buttonLC3";
            buttonLC3.Size = new System.Drawing.Size(108, 20);
            buttonLC3.TabIndex = 89;
            buttonLC3.Text = "Load cases";
            buttonLC3.UseVisualStyleBackColor = true;
            // 
            // textkr3
            // 
            textkr3.Location = new System.Drawing.Point(230, 162);
            textkr3.Name = "textkr3";
            textkr3.Size = new System.Drawing.Size(45, 20);
            textkr3.TabIndex = 88;
            textkr3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM3
            // 
            textGM3.Location = new System.Drawing.Point(182, 162);
            textGM3.Name = "textGM3";
            textGM3.Size = new System.Drawing.Size(45, 20);
            textGM3.TabIndex = 87;
            textGM3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught3
            // 
            textDraught3.Location = new System.Drawing.Point(134, 162);
            textDraught3.Name = "textDraught3";
            textDraught3.Size = new System.Drawing.Size(45, 20);
            textDraught3.TabIndex = 86;
            textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(6, 146);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(25, 51);
            label1.TabIndex = 85;
            label1.Text = "L3";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Properties.Resources.Ore702;
            pictureBox2.Location = new System.Drawing.Point(37, 89);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(91, 51);
            pictureBox2.TabIndex = 84;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.Ore701;
            pictureBox1.Location = new System.Drawing.Point(37, 32);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(91, 51);
            pictureBox1.TabIndex = 83;
            pictureBox1.TabStop = false;
            // 
            // buttonLC2
            // 
            buttonLC2.Location = new System.Drawing.Point(281, 105);
            buttonLC2.Name = "buttonLC2";
            buttonLC2.Size = new System.Drawing.Size(108, 20);
            buttonLC2.TabIndex = 82;
            buttonLC2.Text = "Load cases";
            buttonLC2.UseVisualStyleBackColor = true;
            // 
            // buttonLC1
            // 
            buttonLC1.Location = new System.Drawing.Point(281, 47);
            buttonLC1.Name = "buttonLC1";
            buttonLC1.Size = new System.Drawing.Size(108, 20);
            buttonLC1.TabIndex = 81;
            buttonLC1.Text = "Load cases";
            buttonLC1.UseVisualStyleBackColor = true;
            // 
            // textkr2
            // 
            textkr2.Location = new System.Drawing.Point(230, 105);
            textkr2.Name = "textkr2";
            textkr2.Size = new System.Drawing.Size(45, 20);
            textkr2.TabIndex = 72;
            textkr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr1
            // 
            textkr1.Location = new System.Drawing.Point(230, 48);
            textkr1.Name = "textkr1";
            textkr1.Size = new System.Drawing.Size(45, 20);
            textkr1.TabIndex = 71;
            textkr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM2
            // 
            textGM2.Location = new System.Drawing.Point(182, 105);
            textGM2.Name = "textGM2";
            textGM2.Size = new System.Drawing.Size(45, 20);
            textGM2.TabIndex = 62;
            textGM2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM1
            // 
            textGM1.Location = new System.Drawing.Point(182, 48);
            textGM1.Name = "textGM1";
            textGM1.Size = new System.Drawing.Size(45, 20);
            textGM1.TabIndex = 61;
            textGM1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught2
            // 
            textDraught2.Location = new System.Drawing.Point(134, 105);
            textDraught2.Name = "textDraught2";
            textDraught2.Size = new System.Drawing.Size(45, 20);
            textDraught2.TabIndex = 52;
            textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught1
            // 
            textDraught1.Location = new System.Drawing.Point(134, 48);
            textDraught1.Name = "textDraught1";
            textDraught1.Size = new System.Drawing.Size(45, 20);
            textDraught1.TabIndex = 51;
            textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label24
            // 
            label24.Location = new System.Drawing.Point(241, 13);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(28, 32);
            label24.TabIndex = 47;
            label24.Text = "kr (m)";
            label24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label23
            // 
            label23.Location = new System.Drawing.Point(195, 13);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(24, 32);
            label23.TabIndex = 46;
            label23.Text = "GM (m)";
            label23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(134, 13);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(48, 32);
            label22.TabIndex = 45;
            label22.Text = "Draught (m)";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL2
            // 
            labelL2.Location = new System.Drawing.Point(6, 89);
            labelL2.Name = "labelL2";
            labelL2.Size = new System.Drawing.Size(25, 51);
            labelL2.TabIndex = 1;
            labelL2.Text = "L2";
            labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelL1
            // 
            labelL1.Location = new System.Drawing.Point(6, 32);
            labelL1.Name = "labelL1";
            labelL1.Size = new System.Drawing.Size(25, 51);
            labelL1.TabIndex = 0;
            labelL1.Text = "L1";
            labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxHarbour
            // 
            groupBoxHarbour.Controls.Add(pictureBox13);
            groupBoxHarbour.Controls.Add(buttonLC13);
            groupBoxHarbour.Controls.Add(label15);
            groupBoxHarbour.Controls.Add(textDraught13);
            groupBoxHarbour.Controls.Add(pictureBox12);
            groupBoxHarbour.Controls.Add(buttonLC12);
            groupBoxHarbour.Controls.Add(label13);
            groupBoxHarbour.Controls.Add(textDraught12);
            groupBoxHarbour.Controls.Add(pictureBox11);
            groupBoxHarbour.Controls.Add(buttonLC11);
            groupBoxHarbour.Controls.Add(label11);
            groupBoxHarbour.Controls.Add(textDraught11);
            groupBoxHarbour.Controls.Add(pictureBox10);
            groupBoxHarbour.Controls.Add(buttonLC10);
            groupBoxHarbour.Controls.Add(label7);
            groupBoxHarbour.Controls.Add(textDraught10);
            groupBoxHarbour.Controls.Add(pictureBox9);
            groupBoxHarbour.Controls.Add(buttonLC9);
            groupBoxHarbour.Controls.Add(label6);
            groupBoxHarbour.Controls.Add(textDraught9);
            groupBoxHarbour.Controls.Add(pictureBox8);
            groupBoxHarbour.Controls.Add(buttonLC8);
            groupBoxHarbour.Controls.Add(label9);
            groupBoxHarbour.Controls.Add(label8);
            groupBoxHarbour.Controls.Add(textDraught8);
            groupBoxHarbour.Location = new System.Drawing.Point(3, 3);
            groupBoxHarbour.Name = "groupBoxHarbour";
            groupBoxHarbour.Size = new System.Drawing.Size(300, 378);
            groupBoxHarbour.TabIndex = 21;
            groupBoxHarbour.TabStop = false;
            groupBoxHarbour.Text = "Harbour conditions";
            // 
            // pictureBox13
            // 
            pictureBox13.Image = Properties.Resources.Ore713;
            pictureBox13.Location = new System.Drawing.Point(37, 317);
            pictureBox13.Name = "pictureBox13";
            pictureBox13.Size = new System.Drawing.Size(91, 51);
            pictureBox13.TabIndex = 148;
            pictureBox13.TabStop = false;
            // 
            // buttonLC13
            // 
            buttonLC13.Location = new System.Drawing.Point(185, 332);
            buttonLC13.Name = "buttonLC13";
            buttonLC13.Size = new System.Drawing.Size(108, 20);
            buttonLC13.TabIndex = 147;
            buttonLC13.Text = "Conditions";
            buttonLC13.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(6, 317);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(25, 51);
            label15.TabIndex = 144;
            label15.Text = "L13";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught13
            // 
            textDraught13.Location = new System.Drawing.Point(134, 333);
            textDraught13.Name = "textDraught13";
            textDraught13.Size = new System.Drawing.Size(45, 20);
            textDraught13.TabIndex = 146;
            textDraught13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox12
            // 
            pictureBox12.Image = Properties.Resources.Ore712;
            pictureBox12.Location = new System.Drawing.Point(37, 260);
            pictureBox12.Name = "pictureBox12";
            pictureBox12.Size = new System.Drawing.Size(91, 51);
            pictureBox12.TabIndex = 143;
            pictureBox12.TabStop = false;
            // 
            // buttonLC12
            // 
            buttonLC12.Location = new System.Drawing.Point(185, 275);
            buttonLC12.Name = "buttonLC12";
            buttonLC12.Size = new System.Drawing.Size(108, 20);
            buttonLC12.TabIndex = 142;
            buttonLC12.Text = "Conditions";
            buttonLC12.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(6, 260);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(25, 51);
            label13.TabIndex = 139;
            label13.Text = "L12";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught12
            // 
            textDraught12.Location = new System.Drawing.Point(134, 276);
            textDraught12.Name = "textDraught12";
            textDraught12.Size = new System.Drawing.Size(45, 20);
            textDraught12.TabIndex = 141;
            textDraught12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox11
            // 
            pictureBox11.Image = Properties.Resources.Ore711;
            pictureBox11.Location = new System.Drawing.Point(37, 203);
            pictureBox11.Name = "pictureBox11";
            pictureBox11.Size = new System.Drawing.Size(91, 51);
            pictureBox11.TabIndex = 138;
            pictureBox11.TabStop = false;
            // 
            // buttonLC11
            // 
            buttonLC11.Location = new System.Drawing.Point(185, 218);
            buttonLC11.Name = "buttonLC11";
            buttonLC11.Size = new System.Drawing.Size(108, 20);
            buttonLC11.TabIndex = 137;
            buttonLC11.Text = "Conditions";
            buttonLC11.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(6, 203);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(25, 51);
            label11.TabIndex = 134;
            label11.Text = "L11";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught11
            // 
            textDraught11.Location = new System.Drawing.Point(134, 219);
            textDraught11.Name = "textDraught11";
            textDraught11.Size = new System.Drawing.Size(45, 20);
            textDraught11.TabIndex = 136;
            textDraught11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox10
            // 
            pictureBox10.Image = Properties.Resources.Ore710;
            pictureBox10.Location = new System.Drawing.Point(37, 146);
            pictureBox10.Name = "pictureBox10";
            pictureBox10.Size = new System.Drawing.Size(91, 51);
            pictureBox10.TabIndex = 133;
            pictureBox10.TabStop = false;
            // 
            // buttonLC10
            // 
            buttonLC10.Location = new System.Drawing.Point(185, 161);
            buttonLC10.Name = "buttonLC10";
            buttonLC10.Size = new System.Drawing.Size(108, 20);
            buttonLC10.TabIndex = 132;
            buttonLC10.Text = "Conditions";
            buttonLC10.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(6, 146);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(25, 51);
            label7.TabIndex = 129;
            label7.Text = "L10";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught10
            // 
            textDraught10.Location = new System.Drawing.Point(134, 162);
            textDraught10.Name = "textDraught10";
            textDraught10.Size = new System.Drawing.Size(45, 20);
            textDraught10.TabIndex = 131;
            textDraught10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox9
            // 
            pictureBox9.Image = Properties.Resources.Ore709;
            pictureBox9.Location = new System.Drawing.Point(37, 89);
            pictureBox9.Name = "pictureBox9";
            pictureBox9.Size = new System.Drawing.Size(91, 51);
            pictureBox9.TabIndex = 128;
            pictureBox9.TabStop = false;
            // 
            // buttonLC9
            // 
            buttonLC9.Location = new System.Drawing.Point(185, 104);
            buttonLC9.Name = "buttonLC9";
            buttonLC9.Size = new System.Drawing.Size(108, 20);
            buttonLC9.TabIndex = 127;
            buttonLC9.Text = "Conditions";
            buttonLC9.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(6, 89);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(25, 51);
            label6.TabIndex = 124;
            label6.Text = "L9";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught9
            // 
            textDraught9.Location = new System.Drawing.Point(134, 105);
            textDraught9.Name = "textDraught9";
            textDraught9.Size = new System.Drawing.Size(45, 20);
            textDraught9.TabIndex = 126;
            textDraught9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox8
            // 
            pictureBox8.Image = Properties.Resources.Ore708;
            pictureBox8.Location = new System.Drawing.Point(37, 32);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new System.Drawing.Size(91, 51);
            pictureBox8.TabIndex = 123;
            pictureBox8.TabStop = false;
            // 
            // buttonLC8
            // 
            buttonLC8.Location = new System.Drawing.Point(185, 47);
            buttonLC8.Name = "buttonLC8";
            buttonLC8.Size = new System.Drawing.Size(108, 20);
            buttonLC8.TabIndex = 122;
            buttonLC8.Text = "Conditions";
            buttonLC8.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(6, 32);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(25, 51);
            label9.TabIndex = 115;
            label9.Text = "L8";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(134, 13);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(48, 32);
            label8.TabIndex = 116;
            label8.Text = "Draught (m)";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textDraught8
            // 
            textDraught8.Location = new System.Drawing.Point(134, 48);
            textDraught8.Name = "textDraught8";
            textDraught8.Size = new System.Drawing.Size(45, 20);
            textDraught8.TabIndex = 119;
            textDraught8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBox14
            // 
            pictureBox14.Image = Properties.Resources.Ore714;
            pictureBox14.Location = new System.Drawing.Point(37, 19);
            pictureBox14.Name = "pictureBox14";
            pictureBox14.Size = new System.Drawing.Size(91, 51);
            pictureBox14.TabIndex = 153;
            pictureBox14.TabStop = false;
            // 
            // buttonLC14
            // 
            buttonLC14.Location = new System.Drawing.Point(185, 34);
            buttonLC14.Name = "buttonLC14";
            buttonLC14.Size = new System.Drawing.Size(108, 20);
            buttonLC14.TabIndex = 152;
            buttonLC14.Text = "Conditions";
            buttonLC14.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            label17.Location = new System.Drawing.Point(6, 19);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(25, 51);
            label17.TabIndex = 149;
            label17.Text = "L14";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDraught14
            // 
            textDraught14.Location = new System.Drawing.Point(134, 35);
            textDraught14.Name = "textDraught14";
            textDraught14.Size = new System.Drawing.Size(45, 20);
            textDraught14.TabIndex = 151;
            textDraught14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBoxFull
            // 
            groupBoxFull.Controls.Add(pictureBox15F);
            groupBoxFull.Controls.Add(buttonLC15F);
            groupBoxFull.Controls.Add(textkr15F);
            groupBoxFull.Controls.Add(textGM15F);
            groupBoxFull.Controls.Add(textDraught15F);
            groupBoxFull.Controls.Add(label18);
            groupBoxFull.Location = new System.Drawing.Point(3, 587);
            groupBoxFull.Name = "groupBoxFull";
            groupBoxFull.Size = new System.Drawing.Size(394, 78);
            groupBoxFull.TabIndex = 116;
            groupBoxFull.TabStop = false;
            groupBoxFull.Text = "Additional load combinations for loaded hold in alternate condition";
            groupBoxFull.Visible = false;
            // 
            // pictureBox15F
            // 
            pictureBox15F.Image = Properties.Resources.Ore915;
            pictureBox15F.Location = new System.Drawing.Point(37, 19);
            pictureBox15F.Name = "pictureBox15F";
            pictureBox15F.Size = new System.Drawing.Size(91, 51);
            pictureBox15F.TabIndex = 83;
            pictureBox15F.TabStop = false;
            // 
            // buttonLC15F
            // 
            buttonLC15F.Location = new System.Drawing.Point(281, 34);
            buttonLC15F.Name = "buttonLC15F";
            buttonLC15F.Size = new System.Drawing.Size(108, 20);
            buttonLC15F.TabIndex = 81;
            buttonLC15F.Text = "Load cases";
            buttonLC15F.UseVisualStyleBackColor = true;
            // 
            // textkr15F
            // 
            textkr15F.Location = new System.Drawing.Point(230, 35);
            textkr15F.Name = "textkr15F";
            textkr15F.Size = new System.Drawing.Size(45, 20);
            textkr15F.TabIndex = 71;
            textkr15F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM15F
            // 
            textGM15F.Location = new System.Drawing.Point(182, 35);
            textGM15F.Name = "textGM15F";
            textGM15F.Size = new System.Drawing.Size(45, 20);
            textGM15F.TabIndex = 61;
            textGM15F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught15F
            // 
            textDraught15F.Location = new System.Drawing.Point(134, 35);
            textDraught15F.Name = "textDraught15F";
            textDraught15F.Size = new System.Drawing.Size(45, 20);
            textDraught15F.TabIndex = 51;
            textDraught15F.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label18
            // 
            label18.Location = new System.Drawing.Point(6, 19);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(25, 51);
            label18.TabIndex = 0;
            label18.Text = "L15";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxEmpty
            // 
            groupBoxEmpty.Controls.Add(pictureBox16E);
            groupBoxEmpty.Controls.Add(pictureBox15E);
            groupBoxEmpty.Controls.Add(buttonLC16E);
            groupBoxEmpty.Controls.Add(buttonLC15E);
            groupBoxEmpty.Controls.Add(textkr16E);
            groupBoxEmpty.Controls.Add(textkr15E);
            groupBoxEmpty.Controls.Add(textGM16E);
            groupBoxEmpty.Controls.Add(textGM15E);
            groupBoxEmpty.Controls.Add(textDraught16E);
            groupBoxEmpty.Controls.Add(textDraught15E);
            groupBoxEmpty.Controls.Add(label25);
            groupBoxEmpty.Controls.Add(label26);
            groupBoxEmpty.Location = new System.Drawing.Point(3, 446);
            groupBoxEmpty.Name = "groupBoxEmpty";
            groupBoxEmpty.Size = new System.Drawing.Size(394, 135);
            groupBoxEmpty.TabIndex = 115;
            groupBoxEmpty.TabStop = false;
            groupBoxEmpty.Text = "Additional load combinations for empty hold in alternate condition";
            groupBoxEmpty.Visible = false;
            // 
            // pictureBox16E
            // 
            pictureBox16E.Image = Properties.Resources.Ore816;
            pictureBox16E.Location = new System.Drawing.Point(37, 76);
            pictureBox16E.Name = "pictureBox16E";
            pictureBox16E.Size = new System.Drawing.Size(91, 51);
            pictureBox16E.TabIndex = 84;
            pictureBox16E.TabStop = false;
            // 
            // pictureBox15E
            // 
            pictureBox15E.Image = Properties.Resources.Ore815;
            pictureBox15E.Location = new System.Drawing.Point(37, 19);
            pictureBox15E.Name = "pictureBox15E";
            pictureBox15E.Size = new System.Drawing.Size(91, 51);
            pictureBox15E.TabIndex = 83;
            pictureBox15E.TabStop = false;
            // 
            // buttonLC16E
            // 
            buttonLC16E.Location = new System.Drawing.Point(281, 92);
            buttonLC16E.Name = "buttonLC16E";
            buttonLC16E.Size = new System.Drawing.Size(108, 20);
            buttonLC16E.TabIndex = 82;
            buttonLC16E.Text = "Load cases";
            buttonLC16E.UseVisualStyleBackColor = true;
            // 
            // buttonLC15E
            // 
            buttonLC15E.Location = new System.Drawing.Point(281, 34);
            buttonLC15E.Name = "buttonLC15E";
            buttonLC15E.Size = new System.Drawing.Size(108, 20);
            buttonLC15E.TabIndex = 81;
            buttonLC15E.Text = "Load cases";
            buttonLC15E.UseVisualStyleBackColor = true;
            // 
            // textkr16E
            // 
            textkr16E.Location = new System.Drawing.Point(230, 92);
            textkr16E.Name = "textkr16E";
            textkr16E.Size = new System.Drawing.Size(45, 20);
            textkr16E.TabIndex = 72;
            textkr16E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr15E
            // 
            textkr15E.Location = new System.Drawing.Point(230, 35);
            textkr15E.Name = "textkr15E";
            textkr15E.Size = new System.Drawing.Size(45, 20);
            textkr15E.TabIndex = 71;
            textkr15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM16E
            // 
            textGM16E.Location = new System.Drawing.Point(182, 92);
            textGM16E.Name = "textGM16E";
            textGM16E.Size = new System.Drawing.Size(45, 20);
            textGM16E.TabIndex = 62;
            textGM16E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM15E
            // 
            textGM15E.Location = new System.Drawing.Point(182, 35);
            textGM15E.Name = "textGM15E";
            textGM15E.Size = new System.Drawing.Size(45, 20);
            textGM15E.TabIndex = 61;
            textGM15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught16E
            // 
            textDraught16E.Location = new System.Drawing.Point(134, 92);
            textDraught16E.Name = "textDraught16E";
            textDraught16E.Size = new System.Drawing.Size(45, 20);
            textDraught16E.TabIndex = 52;
            textDraught16E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught15E
            // 
            textDraught15E.Location = new System.Drawing.Point(134, 35);
            textDraught15E.Name = "textDraught15E";
            textDraught15E.Size = new System.Drawing.Size(45, 20);
            textDraught15E.TabIndex = 51;
            textDraught15E.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label25
            // 
            label25.Location = new System.Drawing.Point(6, 76);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(25, 51);
            label25.TabIndex = 1;
            label25.Text = "L16";
            label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            label26.Location = new System.Drawing.Point(6, 19);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(25, 51);
            label26.TabIndex = 0;
            label26.Text = "L15";
            label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flowLayoutPanel4
            // 
            flowLayoutPanel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            flowLayoutPanel4.AutoSize = true;
            flowLayoutPanel4.Controls.Add(buttonDefault);
            flowLayoutPanel4.Controls.Add(buttonSave);
            flowLayoutPanel4.Controls.Add(buttonCancel);
            flowLayoutPanel4.Controls.Add(buttonOK);
            flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flowLayoutPanel4.Location = new System.Drawing.Point(0, 680);
            flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            flowLayoutPanel4.Size = new System.Drawing.Size(724, 29);
            flowLayoutPanel4.TabIndex = 30;
            // 
            // flowLayoutPanel6
            // 
            flowLayoutPanel6.AutoSize = true;
            flowLayoutPanel6.Controls.Add(flowLayoutPanel7);
            flowLayoutPanel6.Controls.Add(flowLayoutPanel8);
            flowLayoutPanel6.Location = new System.Drawing.Point(3, 3);
            flowLayoutPanel6.Name = "flowLayoutPanel6";
            flowLayoutPanel6.Size = new System.Drawing.Size(718, 674);
            flowLayoutPanel6.TabIndex = 120;
            // 
            // flowLayoutPanel7
            // 
            flowLayoutPanel7.AutoSize = true;
            flowLayoutPanel7.Controls.Add(groupBoxSeaGoing);
            flowLayoutPanel7.Controls.Add(groupBoxEmpty);
            flowLayoutPanel7.Controls.Add(groupBoxFull);
            flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel7.Location = new System.Drawing.Point(3, 3);
            flowLayoutPanel7.Name = "flowLayoutPanel7";
            flowLayoutPanel7.Size = new System.Drawing.Size(400, 668);
            flowLayoutPanel7.TabIndex = 0;
            // 
            // flowLayoutPanel8
            // 
            flowLayoutPanel8.AutoSize = true;
            flowLayoutPanel8.Controls.Add(groupBoxHarbour);
            flowLayoutPanel8.Controls.Add(groupBox1);
            flowLayoutPanel8.Controls.Add(groupBcLiq);
            flowLayoutPanel8.Controls.Add(isWaterBallastAcrossEmptyHoldFullCheckBox);
            flowLayoutPanel8.Controls.Add(buttonBMTargets);
            flowLayoutPanel8.Controls.Add(buttonHatchCoverReactionForces);
            flowLayoutPanel8.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel8.Location = new System.Drawing.Point(409, 3);
            flowLayoutPanel8.Name = "flowLayoutPanel8";
            flowLayoutPanel8.Size = new System.Drawing.Size(306, 585);
            flowLayoutPanel8.TabIndex = 1;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(pictureBox14);
            groupBox1.Controls.Add(buttonLC14);
            groupBox1.Controls.Add(textDraught14);
            groupBox1.Controls.Add(label17);
            groupBox1.Location = new System.Drawing.Point(3, 387);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(300, 80);
            groupBox1.TabIndex = 31;
            groupBox1.TabStop = false;
            groupBox1.Text = "Flooded conditions";
            // 
            // isWaterBallastAcrossEmptyHoldFullCheckBox
            // 
            isWaterBallastAcrossEmptyHoldFullCheckBox.Location = new System.Drawing.Point(3, 473);
            isWaterBallastAcrossEmptyHoldFullCheckBox.Name = "isWaterBallastAcrossEmptyHoldFullCheckBox";
            isWaterBallastAcrossEmptyHoldFullCheckBox.Size = new System.Drawing.Size(300, 51);
            isWaterBallastAcrossEmptyHoldFullCheckBox.TabIndex = 29;
            isWaterBallastAcrossEmptyHoldFullCheckBox.Text = "For cargo holds being empty during loading/unloading sequences, are water ballast tanks across empty hold full (ref. Pt.6 Ch.1 Sec.5 [4.2.2] e).";
            isWaterBallastAcrossEmptyHoldFullCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBcLiq
            // 
            groupBcLiq.Controls.Add(lblBcLiqDensityTitleCat1);
            groupBcLiq.Controls.Add(lblBcLiqDensityTitleCat2);
            groupBcLiq.Controls.Add(txtBcLiqDensityCat1);
            groupBcLiq.Controls.Add(txtBcLiqDensityCat2);
            groupBcLiq.Controls.Add(lblBcLiqDensityUnitCat1);
            groupBcLiq.Controls.Add(lblBcLiqDensityUnitCat2);
            groupBcLiq.Location = new System.Drawing.Point(3, 525);
            groupBcLiq.Name = "groupBcLiq";
            groupBcLiq.Size = new System.Drawing.Size(300, 50);
            groupBcLiq.TabIndex = 32;
            groupBcLiq.TabStop = false;
            groupBcLiq.Text = "Density for BCLIQ Loads";
            groupBcLiq.Visible = false;
            // 
            // lblBcLiqDensityTitleCat1
            // 
            lblBcLiqDensityTitleCat1.Location = new System.Drawing.Point(60, 20);
            lblBcLiqDensityTitleCat1.Name = "lblBcLiqDensityTitleCat1";
            lblBcLiqDensityTitleCat1.Size = new System.Drawing.Size(70, 23);
            lblBcLiqDensityTitleCat1.TabIndex = 32;
            lblBcLiqDensityTitleCat1.Text = "ρ for BCLIQ Loads:";
            lblBcLiqDensityTitleCat1.Visible = false;
            // 
            // lblBcLiqDensityTitleCat2
            // 
            lblBcLiqDensityTitleCat2.Location = new System.Drawing.Point(60, 44);
            lblBcLiqDensityTitleCat2.Name = "lblBcLiqDensityTitleCat2";
            lblBcLiqDensityTitleCat2.Size = new System.Drawing.Size(70, 23);
            lblBcLiqDensityTitleCat2.TabIndex = 32;
            lblBcLiqDensityTitleCat2.Text = "ρ for Cat2:";
            lblBcLiqDensityTitleCat2.Visible = false;
            // 
            // txtBcLiqDensityCat1
            // 
            txtBcLiqDensityCat1.Location = new System.Drawing.Point(134, 20);
            txtBcLiqDensityCat1.Name = "txtBcLiqDensityCat1";
            txtBcLiqDensityCat1.Size = new System.Drawing.Size(45, 20);
            txtBcLiqDensityCat1.TabIndex = 33;
            txtBcLiqDensityCat1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            toolTip.SetToolTip(txtBcLiqDensityCat1, "Enter BCLIQ density in t/m³. Use 0 for virtual density M/VFull. Or use minimum density of all Cat1 cargo according to loading manual restriction. See MELVENIX RU-SHIP Pt.6 Ch.5 Sec.18 [5.1.2]");
            txtBcLiqDensityCat1.Visible = false;
            // 
            // txtBcLiqDensityCat2
            // 
            txtBcLiqDensityCat2.Location = new System.Drawing.Point(134, 44);
            txtBcLiqDensityCat2.Name = "txtBcLiqDensityCat2";
            txtBcLiqDensityCat2.Size = new System.Drawing.Size(45, 20);
            txtBcLiqDensityCat2.TabIndex = 33;
            txtBcLiqDensityCat2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            toolTip.SetToolTip(txtBcLiqDensityCat2, "Enter BCLIQ density in t/m³. Use 0 for virtual density M/VFull. Or use minimum density of all Cat2 cargo according to loading manual restriction. See MELVENIX RU-SHIP Pt.6 Ch.5 Sec.18 [5.1.3]");
            txtBcLiqDensityCat2.Visible = false;
            // 
            // lblBcLiqDensityUnitCat1
            // 
            lblBcLiqDensityUnitCat1.Location = new System.Drawing.Point(185, 20);
            lblBcLiqDensityUnitCat1.Name = "lblBcLiqDensityUnitCat1";
            lblBcLiqDensityUnitCat1.Size = new System.Drawing.Size(58, 23);
            lblBcLiqDensityUnitCat1.TabIndex = 34;
            lblBcLiqDensityUnitCat1.Text = "(t/m³)";
            lblBcLiqDensityUnitCat1.Visible = false;
            // 
            // lblBcLiqDensityUnitCat2
            // 
            lblBcLiqDensityUnitCat2.Location = new System.Drawing.Point(185, 44);
            lblBcLiqDensityUnitCat2.Name = "lblBcLiqDensityUnitCat2";
            lblBcLiqDensityUnitCat2.Size = new System.Drawing.Size(58, 23);
            lblBcLiqDensityUnitCat2.TabIndex = 34;
            lblBcLiqDensityUnitCat2.Text = "(t/m³)";
            lblBcLiqDensityUnitCat2.Visible = false;
            // 
            // buttonHatchCoverReactionForces
            // 
            buttonHatchCoverReactionForces.Location = new System.Drawing.Point(3, 559);
            buttonHatchCoverReactionForces.Name = "buttonHatchCoverReactionForces";
            buttonHatchCoverReactionForces.Size = new System.Drawing.Size(300, 23);
            buttonHatchCoverReactionForces.TabIndex = 30;
            buttonHatchCoverReactionForces.Text = "Hatch covers reaction forces";
            buttonHatchCoverReactionForces.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.AutoSize = true;
            flowLayoutPanel2.Controls.Add(flowLayoutPanel6);
            flowLayoutPanel2.Controls.Add(flowLayoutPanel4);
            flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(729, 713);
            flowLayoutPanel2.TabIndex = 121;
            // 
            // LoadCombinationForMidshipOreHoldView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            ClientSize = new System.Drawing.Size(729, 713);
            Controls.Add(flowLayoutPanel2);
            Name = "LoadCombinationForMidshipOreHoldView";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Design load combinations for midship cargo region for FE analysis of ore carrier";
            groupBoxSeaGoing.ResumeLayout(false);
            groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox7).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox6).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            groupBoxHarbour.ResumeLayout(false);
            groupBoxHarbour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox13).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox12).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox11).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox10).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox9).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox14).EndInit();
            groupBoxFull.ResumeLayout(false);
            groupBoxFull.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox15F).EndInit();
            groupBoxEmpty.ResumeLayout(false);
            groupBoxEmpty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox16E).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox15E).EndInit();
            flowLayoutPanel4.ResumeLayout(false);
            flowLayoutPanel6.ResumeLayout(false);
            flowLayoutPanel6.PerformLayout();
            flowLayoutPanel7.ResumeLayout(false);
            flowLayoutPanel8.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
