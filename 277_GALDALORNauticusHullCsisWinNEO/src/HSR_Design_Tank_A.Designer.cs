using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class HSR_Design_Tank_A : HSR_ParentLCDialogTank
	{

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HSR_Design_Tank_A));
            this.pictureBoxA12aSec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA13Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA11Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA14Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA9Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA10Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA9Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA10Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA11Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA12aPlan = new System.Windows.Forms.PictureBox();
            this.groupBoxDensity = new System.Windows.Forms.GroupBox();
            this.pictureBoxHelpDensity = new System.Windows.Forms.PictureBox();
            this.textBallastDensity = new System.Windows.Forms.TextBox();
            this.textCargoDensity = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.pictureBoxA13Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA14Plan = new System.Windows.Forms.PictureBox();
            this.labelA11 = new System.Windows.Forms.Label();
            this.labelA10 = new System.Windows.Forms.Label();
            this.labelA9 = new System.Windows.Forms.Label();
            this.labelA12a = new System.Windows.Forms.Label();
            this.labelA13 = new System.Windows.Forms.Label();
            this.textkrA8 = new System.Windows.Forms.TextBox();
            this.textDraughtA7a = new System.Windows.Forms.TextBox();
            this.textGMA7a = new System.Windows.Forms.TextBox();
            this.textDraughtA13 = new System.Windows.Forms.TextBox();
            this.textkrA7a = new System.Windows.Forms.TextBox();
            this.textDraughtA11 = new System.Windows.Forms.TextBox();
            this.textGMA8 = new System.Windows.Forms.TextBox();
            this.textDraughtA8 = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.labelA14 = new System.Windows.Forms.Label();
            this.textkrA5 = new System.Windows.Forms.TextBox();
            this.textGMA5 = new System.Windows.Forms.TextBox();
            this.textDraughtA5 = new System.Windows.Forms.TextBox();
            this.textkrA3 = new System.Windows.Forms.TextBox();
            this.textGMA3 = new System.Windows.Forms.TextBox();
            this.textDraughtA3 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.pictureBoxA8Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7aPlan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA6Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA5Plan = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureBoxA4Plan = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.pictureBoxA3Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA2Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA1Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA8Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7aSec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA6Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA5Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA4Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA3Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA2Sec = new System.Windows.Forms.PictureBox();
            this.pictureBoxA1Sec = new System.Windows.Forms.PictureBox();
            this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            this.buttonLCA7b = new System.Windows.Forms.Button();
            this.textkrA7b = new System.Windows.Forms.TextBox();
            this.textGMA7b = new System.Windows.Forms.TextBox();
            this.textDraughtA7b = new System.Windows.Forms.TextBox();
            this.pictureBoxA7bPlan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7bSec = new System.Windows.Forms.PictureBox();
            this.labelA7b = new System.Windows.Forms.Label();
            this.buttonLCA8 = new System.Windows.Forms.Button();
            this.buttonLCA7a = new System.Windows.Forms.Button();
            this.buttonLCA6 = new System.Windows.Forms.Button();
            this.buttonLCA5 = new System.Windows.Forms.Button();
            this.buttonLCA4 = new System.Windows.Forms.Button();
            this.buttonLCA3 = new System.Windows.Forms.Button();
            this.buttonLCA2 = new System.Windows.Forms.Button();
            this.buttonLCA1 = new System.Windows.Forms.Button();
            this.textkrA6 = new System.Windows.Forms.TextBox();
            this.textkrA4 = new System.Windows.Forms.TextBox();
            this.textkrA2 = new System.Windows.Forms.TextBox();
            this.textkrA1 = new System.Windows.Forms.TextBox();
            this.textGMA6 = new System.Windows.Forms.TextBox();
            this.textGMA4 = new System.Windows.Forms.TextBox();
            this.textGMA2 = new System.Windows.Forms.TextBox();
            this.textGMA1 = new System.Windows.Forms.TextBox();
            this.textDraughtA6 = new System.Windows.Forms.TextBox();
            this.textDraughtA4 = new System.Windows.Forms.TextBox();
            this.textDraughtA2 = new System.Windows.Forms.TextBox();
            this.textDraughtA1 = new System.Windows.Forms.TextBox();
            this.labelA8 = new System.Windows.Forms.Label();
            this.labelA7a = new System.Windows.Forms.Label();
            this.labelA6 = new System.Windows.Forms.Label();
            this.labelA5 = new System.Windows.Forms.Label();
            this.labelA4 = new System.Windows.Forms.Label();
            this.labelA3 = new System.Windows.Forms.Label();
            this.labelA2 = new System.Windows.Forms.Label();
            this.labelA1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.buttonLCA12b = new System.Windows.Forms.Button();
            this.textDraughtA12b = new System.Windows.Forms.TextBox();
            this.labelA12b = new System.Windows.Forms.Label();
            this.pictureBoxA12bPlan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA12bSec = new System.Windows.Forms.PictureBox();
            this.buttonLCA14 = new System.Windows.Forms.Button();
            this.buttonLCA13 = new System.Windows.Forms.Button();
            this.buttonLCA12a = new System.Windows.Forms.Button();
            this.buttonLCA11 = new System.Windows.Forms.Button();
            this.buttonLCA10 = new System.Windows.Forms.Button();
            this.buttonLCA9 = new System.Windows.Forms.Button();
            this.textDraughtA14 = new System.Windows.Forms.TextBox();
            this.textDraughtA12a = new System.Windows.Forms.TextBox();
            this.textDraughtA10 = new System.Windows.Forms.TextBox();
            this.textDraughtA9 = new System.Windows.Forms.TextBox();
            this.textSettingPressureCargo = new System.Windows.Forms.TextBox();
            this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBMTargets = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12aSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA13Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA11Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA14Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA9Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA10Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA9Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA10Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA11Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12aPlan)).BeginInit();
            this.groupBoxDensity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA13Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA14Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec)).BeginInit();
            this.groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec)).BeginInit();
            this.groupBoxHarbour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12bPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12bSec)).BeginInit();
            this.groupBoxSettingPressure.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxA12aSec
            // 
            this.pictureBoxA12aSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12aSec.Image")));
            this.pictureBoxA12aSec.Location = new System.Drawing.Point(67, 226);
            this.pictureBoxA12aSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA12aSec.Name = "pictureBoxA12aSec";
            this.pictureBoxA12aSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA12aSec.TabIndex = 46;
            this.pictureBoxA12aSec.TabStop = false;
            // 
            // pictureBoxA13Sec
            // 
            this.pictureBoxA13Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA13Sec.Image")));
            this.pictureBoxA13Sec.Location = new System.Drawing.Point(67, 325);
            this.pictureBoxA13Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA13Sec.Name = "pictureBoxA13Sec";
            this.pictureBoxA13Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA13Sec.TabIndex = 47;
            this.pictureBoxA13Sec.TabStop = false;
            // 
            // pictureBoxA11Sec
            // 
            this.pictureBoxA11Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA11Sec.Image")));
            this.pictureBoxA11Sec.Location = new System.Drawing.Point(67, 177);
            this.pictureBoxA11Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA11Sec.Name = "pictureBoxA11Sec";
            this.pictureBoxA11Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA11Sec.TabIndex = 45;
            this.pictureBoxA11Sec.TabStop = false;
            // 
            // pictureBoxA14Sec
            // 
            this.pictureBoxA14Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA14Sec.Image")));
            this.pictureBoxA14Sec.Location = new System.Drawing.Point(67, 374);
            this.pictureBoxA14Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA14Sec.Name = "pictureBoxA14Sec";
            this.pictureBoxA14Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA14Sec.TabIndex = 48;
            this.pictureBoxA14Sec.TabStop = false;
            // 
            // pictureBoxA9Plan
            // 
            this.pictureBoxA9Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA9Plan.Image")));
            this.pictureBoxA9Plan.Location = new System.Drawing.Point(141, 79);
            this.pictureBoxA9Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA9Plan.Name = "pictureBoxA9Plan";
            this.pictureBoxA9Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA9Plan.TabIndex = 49;
            this.pictureBoxA9Plan.TabStop = false;
            // 
            // pictureBoxA10Sec
            // 
            this.pictureBoxA10Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA10Sec.Image")));
            this.pictureBoxA10Sec.Location = new System.Drawing.Point(67, 128);
            this.pictureBoxA10Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA10Sec.Name = "pictureBoxA10Sec";
            this.pictureBoxA10Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA10Sec.TabIndex = 44;
            this.pictureBoxA10Sec.TabStop = false;
            // 
            // pictureBoxA9Sec
            // 
            this.pictureBoxA9Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA9Sec.Image")));
            this.pictureBoxA9Sec.Location = new System.Drawing.Point(67, 79);
            this.pictureBoxA9Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA9Sec.Name = "pictureBoxA9Sec";
            this.pictureBoxA9Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA9Sec.TabIndex = 43;
            this.pictureBoxA9Sec.TabStop = false;
            // 
            // pictureBoxA10Plan
            // 
            this.pictureBoxA10Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA10Plan.Image")));
            this.pictureBoxA10Plan.Location = new System.Drawing.Point(141, 128);
            this.pictureBoxA10Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA10Plan.Name = "pictureBoxA10Plan";
            this.pictureBoxA10Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA10Plan.TabIndex = 50;
            this.pictureBoxA10Plan.TabStop = false;
            // 
            // pictureBoxA11Plan
            // 
            this.pictureBoxA11Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA11Plan.Image")));
            this.pictureBoxA11Plan.Location = new System.Drawing.Point(141, 177);
            this.pictureBoxA11Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA11Plan.Name = "pictureBoxA11Plan";
            this.pictureBoxA11Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA11Plan.TabIndex = 51;
            this.pictureBoxA11Plan.TabStop = false;
            // 
            // pictureBoxA12aPlan
            // 
            this.pictureBoxA12aPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12aPlan.Image")));
            this.pictureBoxA12aPlan.Location = new System.Drawing.Point(141, 226);
            this.pictureBoxA12aPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA12aPlan.Name = "pictureBoxA12aPlan";
            this.pictureBoxA12aPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA12aPlan.TabIndex = 52;
            this.pictureBoxA12aPlan.TabStop = false;
            // 
            // groupBoxDensity
            // 
            this.groupBoxDensity.Controls.Add(this.pictureBoxHelpDensity);
            this.groupBoxDensity.Controls.Add(this.textBallastDensity);
            this.groupBoxDensity.Controls.Add(this.textCargoDensity);
            this.groupBoxDensity.Controls.Add(this.label34);
            this.groupBoxDensity.Controls.Add(this.label33);
            this.groupBoxDensity.Location = new System.Drawing.Point(651, 440);
            this.groupBoxDensity.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxDensity.Name = "groupBoxDensity";
            this.groupBoxDensity.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxDensity.Size = new System.Drawing.Size(463, 58);
            this.groupBoxDensity.TabIndex = 11;
            this.groupBoxDensity.TabStop = false;
            this.groupBoxDensity.Text = "Density (t/m3)";
            // 
            // pictureBoxHelpDensity
            // 
            this.pictureBoxHelpDensity.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDensity.Image")));
            this.pictureBoxHelpDensity.Location = new System.Drawing.Point(399, 26);
            this.pictureBoxHelpDensity.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxHelpDensity.Name = "pictureBoxHelpDensity";
            this.pictureBoxHelpDensity.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpDensity.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpDensity.TabIndex = 303;
            this.pictureBoxHelpDensity.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpDensity, "Help for density (actual text specified in code)");
            // 
            // textBallastDensity
            // 
            this.textBallastDensity.Location = new System.Drawing.Point(271, 25);
            this.textBallastDensity.Margin = new System.Windows.Forms.Padding(4);
            this.textBallastDensity.Name = "textBallastDensity";
            this.textBallastDensity.Size = new System.Drawing.Size(73, 22);
            this.textBallastDensity.TabIndex = 302;
            this.textBallastDensity.Text = "1.025";
            // 
            // textCargoDensity
            // 
            this.textCargoDensity.Location = new System.Drawing.Point(65, 25);
            this.textCargoDensity.Margin = new System.Windows.Forms.Padding(4);
            this.textCargoDensity.Name = "textCargoDensity";
            this.textCargoDensity.Size = new System.Drawing.Size(73, 22);
            this.textCargoDensity.TabIndex = 301;
            this.textCargoDensity.Text = "1.025";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(199, 28);
            this.label34.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(50, 17);
            this.label34.TabIndex = 3;
            this.label34.Text = "Ballast";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(11, 30);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(46, 17);
            this.label33.TabIndex = 2;
            this.label33.Text = "Cargo";
            // 
            // pictureBoxA13Plan
            // 
            this.pictureBoxA13Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA13Plan.Image")));
            this.pictureBoxA13Plan.Location = new System.Drawing.Point(141, 325);
            this.pictureBoxA13Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA13Plan.Name = "pictureBoxA13Plan";
            this.pictureBoxA13Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA13Plan.TabIndex = 53;
            this.pictureBoxA13Plan.TabStop = false;
            // 
            // pictureBoxA14Plan
            // 
            this.pictureBoxA14Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA14Plan.Image")));
            this.pictureBoxA14Plan.Location = new System.Drawing.Point(141, 374);
            this.pictureBoxA14Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA14Plan.Name = "pictureBoxA14Plan";
            this.pictureBoxA14Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA14Plan.TabIndex = 54;
            this.pictureBoxA14Plan.TabStop = false;
            // 
            // labelA11
            // 
            this.labelA11.Location = new System.Drawing.Point(9, 187);
            this.labelA11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA11.Name = "labelA11";
            this.labelA11.Size = new System.Drawing.Size(47, 20);
            this.labelA11.TabIndex = 57;
            this.labelA11.Text = "A11";
            this.labelA11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA10
            // 
            this.labelA10.Location = new System.Drawing.Point(9, 138);
            this.labelA10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA10.Name = "labelA10";
            this.labelA10.Size = new System.Drawing.Size(47, 20);
            this.labelA10.TabIndex = 56;
            this.labelA10.Text = "A10";
            this.labelA10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA9
            // 
            this.labelA9.Location = new System.Drawing.Point(9, 89);
            this.labelA9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA9.Name = "labelA9";
            this.labelA9.Size = new System.Drawing.Size(47, 20);
            this.labelA9.TabIndex = 55;
            this.labelA9.Text = "A9";
            this.labelA9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA12a
            // 
            this.labelA12a.Location = new System.Drawing.Point(9, 236);
            this.labelA12a.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA12a.Name = "labelA12a";
            this.labelA12a.Size = new System.Drawing.Size(47, 20);
            this.labelA12a.TabIndex = 58;
            this.labelA12a.Text = "A12a";
            this.labelA12a.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA13
            // 
            this.labelA13.Location = new System.Drawing.Point(9, 335);
            this.labelA13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA13.Name = "labelA13";
            this.labelA13.Size = new System.Drawing.Size(47, 20);
            this.labelA13.TabIndex = 59;
            this.labelA13.Text = "A13";
            this.labelA13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textkrA8
            // 
            this.textkrA8.Location = new System.Drawing.Point(367, 478);
            this.textkrA8.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA8.Name = "textkrA8";
            this.textkrA8.Size = new System.Drawing.Size(59, 22);
            this.textkrA8.TabIndex = 79;
            // 
            // textDraughtA7a
            // 
            this.textDraughtA7a.Location = new System.Drawing.Point(239, 379);
            this.textDraughtA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7a.Name = "textDraughtA7a";
            this.textDraughtA7a.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7a.TabIndex = 57;
            // 
            // textGMA7a
            // 
            this.textGMA7a.Location = new System.Drawing.Point(303, 379);
            this.textGMA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA7a.Name = "textGMA7a";
            this.textGMA7a.Size = new System.Drawing.Size(59, 22);
            this.textGMA7a.TabIndex = 67;
            // 
            // textDraughtA13
            // 
            this.textDraughtA13.Location = new System.Drawing.Point(248, 335);
            this.textDraughtA13.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA13.Name = "textDraughtA13";
            this.textDraughtA13.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA13.TabIndex = 114;
            this.textDraughtA13.Text = "0.65Tsc";
            // 
            // textkrA7a
            // 
            this.textkrA7a.Location = new System.Drawing.Point(367, 379);
            this.textkrA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA7a.Name = "textkrA7a";
            this.textkrA7a.Size = new System.Drawing.Size(59, 22);
            this.textkrA7a.TabIndex = 77;
            // 
            // textDraughtA11
            // 
            this.textDraughtA11.Location = new System.Drawing.Point(248, 187);
            this.textDraughtA11.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA11.Name = "textDraughtA11";
            this.textDraughtA11.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA11.TabIndex = 111;
            this.textDraughtA11.Text = "0.7Tsc";
            // 
            // textGMA8
            // 
            this.textGMA8.Location = new System.Drawing.Point(303, 478);
            this.textGMA8.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA8.Name = "textGMA8";
            this.textGMA8.Size = new System.Drawing.Size(59, 22);
            this.textGMA8.TabIndex = 69;
            // 
            // textDraughtA8
            // 
            this.textDraughtA8.Location = new System.Drawing.Point(239, 478);
            this.textDraughtA8.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA8.Name = "textDraughtA8";
            this.textDraughtA8.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA8.TabIndex = 59;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(237, 30);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(71, 39);
            this.label30.TabIndex = 61;
            this.label30.Text = "Draught (m)";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelA14
            // 
            this.labelA14.Location = new System.Drawing.Point(9, 384);
            this.labelA14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA14.Name = "labelA14";
            this.labelA14.Size = new System.Drawing.Size(47, 20);
            this.labelA14.TabIndex = 60;
            this.labelA14.Text = "A14";
            this.labelA14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textkrA5
            // 
            this.textkrA5.Location = new System.Drawing.Point(367, 281);
            this.textkrA5.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA5.Name = "textkrA5";
            this.textkrA5.Size = new System.Drawing.Size(59, 22);
            this.textkrA5.TabIndex = 75;
            // 
            // textGMA5
            // 
            this.textGMA5.Location = new System.Drawing.Point(303, 281);
            this.textGMA5.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA5.Name = "textGMA5";
            this.textGMA5.Size = new System.Drawing.Size(59, 22);
            this.textGMA5.TabIndex = 65;
            // 
            // textDraughtA5
            // 
            this.textDraughtA5.Location = new System.Drawing.Point(239, 281);
            this.textDraughtA5.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA5.Name = "textDraughtA5";
            this.textDraughtA5.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA5.TabIndex = 55;
            this.textDraughtA5.Text = "0.8Tsc";
            // 
            // textkrA3
            // 
            this.textkrA3.Location = new System.Drawing.Point(367, 182);
            this.textkrA3.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA3.Name = "textkrA3";
            this.textkrA3.Size = new System.Drawing.Size(59, 22);
            this.textkrA3.TabIndex = 73;
            // 
            // textGMA3
            // 
            this.textGMA3.Location = new System.Drawing.Point(303, 182);
            this.textGMA3.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA3.Name = "textGMA3";
            this.textGMA3.Size = new System.Drawing.Size(59, 22);
            this.textGMA3.TabIndex = 63;
            // 
            // textDraughtA3
            // 
            this.textDraughtA3.Location = new System.Drawing.Point(239, 182);
            this.textDraughtA3.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA3.Name = "textDraughtA3";
            this.textDraughtA3.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA3.TabIndex = 53;
            this.textDraughtA3.Text = "0.55Tsc";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(377, 30);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(37, 39);
            this.label24.TabIndex = 47;
            this.label24.Text = "kr (m)";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Location = new System.Drawing.Point(284, 575);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 28);
            this.buttonSave.TabIndex = 15;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDefault.Location = new System.Drawing.Point(401, 575);
            this.buttonDefault.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(100, 28);
            this.buttonDefault.TabIndex = 16;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(313, 30);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(32, 39);
            this.label23.TabIndex = 46;
            this.label23.Text = "GM (m)";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(228, 30);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(64, 39);
            this.label22.TabIndex = 45;
            this.label22.Text = "Draught (m)";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBoxA8Plan
            // 
            this.pictureBoxA8Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA8Plan.Image")));
            this.pictureBoxA8Plan.Location = new System.Drawing.Point(132, 473);
            this.pictureBoxA8Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8Plan.Name = "pictureBoxA8Plan";
            this.pictureBoxA8Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA8Plan.TabIndex = 44;
            this.pictureBoxA8Plan.TabStop = false;
            // 
            // pictureBoxA7aPlan
            // 
            this.pictureBoxA7aPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aPlan.Image")));
            this.pictureBoxA7aPlan.Location = new System.Drawing.Point(132, 374);
            this.pictureBoxA7aPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aPlan.Name = "pictureBoxA7aPlan";
            this.pictureBoxA7aPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7aPlan.TabIndex = 43;
            this.pictureBoxA7aPlan.TabStop = false;
            // 
            // pictureBoxA6Plan
            // 
            this.pictureBoxA6Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Plan.Image")));
            this.pictureBoxA6Plan.Location = new System.Drawing.Point(132, 325);
            this.pictureBoxA6Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Plan.Name = "pictureBoxA6Plan";
            this.pictureBoxA6Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA6Plan.TabIndex = 42;
            this.pictureBoxA6Plan.TabStop = false;
            // 
            // pictureBoxA5Plan
            // 
            this.pictureBoxA5Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Plan.Image")));
            this.pictureBoxA5Plan.Location = new System.Drawing.Point(132, 276);
            this.pictureBoxA5Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Plan.Name = "pictureBoxA5Plan";
            this.pictureBoxA5Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA5Plan.TabIndex = 41;
            this.pictureBoxA5Plan.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(167, 575);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 14;
            this.buttonCancel.Text = "Cancel";
            // 
            // pictureBoxA4Plan
            // 
            this.pictureBoxA4Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Plan.Image")));
            this.pictureBoxA4Plan.Location = new System.Drawing.Point(132, 226);
            this.pictureBoxA4Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Plan.Name = "pictureBoxA4Plan";
            this.pictureBoxA4Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA4Plan.TabIndex = 40;
            this.pictureBoxA4Plan.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(49, 575);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 13;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // pictureBoxA3Plan
            // 
            this.pictureBoxA3Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Plan.Image")));
            this.pictureBoxA3Plan.Location = new System.Drawing.Point(132, 177);
            this.pictureBoxA3Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Plan.Name = "pictureBoxA3Plan";
            this.pictureBoxA3Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA3Plan.TabIndex = 39;
            this.pictureBoxA3Plan.TabStop = false;
            // 
            // pictureBoxA2Plan
            // 
            this.pictureBoxA2Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Plan.Image")));
            this.pictureBoxA2Plan.Location = new System.Drawing.Point(132, 128);
            this.pictureBoxA2Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Plan.Name = "pictureBoxA2Plan";
            this.pictureBoxA2Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA2Plan.TabIndex = 38;
            this.pictureBoxA2Plan.TabStop = false;
            // 
            // pictureBoxA1Plan
            // 
            this.pictureBoxA1Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Plan.Image")));
            this.pictureBoxA1Plan.Location = new System.Drawing.Point(132, 79);
            this.pictureBoxA1Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Plan.Name = "pictureBoxA1Plan";
            this.pictureBoxA1Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA1Plan.TabIndex = 37;
            this.pictureBoxA1Plan.TabStop = false;
            // 
            // pictureBoxA8Sec
            // 
            this.pictureBoxA8Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA8Sec.Image")));
            this.pictureBoxA8Sec.Location = new System.Drawing.Point(57, 473);
            this.pictureBoxA8Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8Sec.Name = "pictureBoxA8Sec";
            this.pictureBoxA8Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA8Sec.TabIndex = 36;
            this.pictureBoxA8Sec.TabStop = false;
            // 
            // pictureBoxA7aSec
            // 
            this.pictureBoxA7aSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aSec.Image")));
            this.pictureBoxA7aSec.Location = new System.Drawing.Point(57, 374);
            this.pictureBoxA7aSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aSec.Name = "pictureBoxA7aSec";
            this.pictureBoxA7aSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7aSec.TabIndex = 35;
            this.pictureBoxA7aSec.TabStop = false;
            // 
            // pictureBoxA6Sec
            // 
            this.pictureBoxA6Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Sec.Image")));
            this.pictureBoxA6Sec.Location = new System.Drawing.Point(57, 325);
            this.pictureBoxA6Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Sec.Name = "pictureBoxA6Sec";
            this.pictureBoxA6Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA6Sec.TabIndex = 34;
            this.pictureBoxA6Sec.TabStop = false;
            // 
            // pictureBoxA5Sec
            // 
            this.pictureBoxA5Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Sec.Image")));
            this.pictureBoxA5Sec.Location = new System.Drawing.Point(57, 276);
            this.pictureBoxA5Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Sec.Name = "pictureBoxA5Sec";
            this.pictureBoxA5Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA5Sec.TabIndex = 33;
            this.pictureBoxA5Sec.TabStop = false;
            // 
            // pictureBoxA4Sec
            // 
            this.pictureBoxA4Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Sec.Image")));
            this.pictureBoxA4Sec.Location = new System.Drawing.Point(57, 226);
            this.pictureBoxA4Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Sec.Name = "pictureBoxA4Sec";
            this.pictureBoxA4Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA4Sec.TabIndex = 32;
            this.pictureBoxA4Sec.TabStop = false;
            // 
            // pictureBoxA3Sec
            // 
            this.pictureBoxA3Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Sec.Image")));
            this.pictureBoxA3Sec.Location = new System.Drawing.Point(57, 177);
            this.pictureBoxA3Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Sec.Name = "pictureBoxA3Sec";
            this.pictureBoxA3Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA3Sec.TabIndex = 31;
            this.pictureBoxA3Sec.TabStop = false;
            // 
            // pictureBoxA2Sec
            // 
            this.pictureBoxA2Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Sec.Image")));
            this.pictureBoxA2Sec.Location = new System.Drawing.Point(57, 128);
            this.pictureBoxA2Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Sec.Name = "pictureBoxA2Sec";
            this.pictureBoxA2Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA2Sec.TabIndex = 30;
            this.pictureBoxA2Sec.TabStop = false;
            // 
            // pictureBoxA1Sec
            // 
            this.pictureBoxA1Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Sec.Image")));
            this.pictureBoxA1Sec.Location = new System.Drawing.Point(57, 79);
            this.pictureBoxA1Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Sec.Name = "pictureBoxA1Sec";
            this.pictureBoxA1Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA1Sec.TabIndex = 29;
            this.pictureBoxA1Sec.TabStop = false;
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA7b);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA7b);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA7b);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA7b);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7bPlan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7bSec);
            this.groupBoxSeaGoing.Controls.Add(this.labelA7b);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA8);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA7a);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA6);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA5);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA4);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA3);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA2);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA1);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA6);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA4);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA2);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA1);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA6);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA4);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA2);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA6);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA4);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA2);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA1);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA8);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA8);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA8);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA5);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA5);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA5);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA3);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA3);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA3);
            this.groupBoxSeaGoing.Controls.Add(this.label24);
            this.groupBoxSeaGoing.Controls.Add(this.label23);
            this.groupBoxSeaGoing.Controls.Add(this.label22);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA8Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7aPlan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA6Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA5Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA4Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA3Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA2Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA1Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA8Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7aSec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA6Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA5Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA4Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA3Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA2Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA1Sec);
            this.groupBoxSeaGoing.Controls.Add(this.labelA8);
            this.groupBoxSeaGoing.Controls.Add(this.labelA7a);
            this.groupBoxSeaGoing.Controls.Add(this.labelA6);
            this.groupBoxSeaGoing.Controls.Add(this.labelA5);
            this.groupBoxSeaGoing.Controls.Add(this.labelA4);
            this.groupBoxSeaGoing.Controls.Add(this.labelA3);
            this.groupBoxSeaGoing.Controls.Add(this.labelA2);
            this.groupBoxSeaGoing.Controls.Add(this.labelA1);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(11, 10);
            this.groupBoxSeaGoing.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(620, 554);
            this.groupBoxSeaGoing.TabIndex = 9;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Design load combination S + D (sea-going load cases)";
            // 
            // buttonLCA7b
            // 
            this.buttonLCA7b.Location = new System.Drawing.Point(447, 428);
            this.buttonLCA7b.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7b.Name = "buttonLCA7b";
            this.buttonLCA7b.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA7b.TabIndex = 88;
            this.buttonLCA7b.Text = "Load cases";
            this.buttonLCA7b.UseVisualStyleBackColor = true;
            this.buttonLCA7b.Click += new System.EventHandler(this.buttonLCA7b_Click);
            // 
            // textkrA7b
            // 
            this.textkrA7b.Location = new System.Drawing.Point(367, 428);
            this.textkrA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA7b.Name = "textkrA7b";
            this.textkrA7b.Size = new System.Drawing.Size(59, 22);
            this.textkrA7b.TabIndex = 78;
            // 
            // textGMA7b
            // 
            this.textGMA7b.Location = new System.Drawing.Point(303, 428);
            this.textGMA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA7b.Name = "textGMA7b";
            this.textGMA7b.Size = new System.Drawing.Size(59, 22);
            this.textGMA7b.TabIndex = 68;
            // 
            // textDraughtA7b
            // 
            this.textDraughtA7b.Location = new System.Drawing.Point(239, 428);
            this.textDraughtA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7b.Name = "textDraughtA7b";
            this.textDraughtA7b.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7b.TabIndex = 58;
            // 
            // pictureBoxA7bPlan
            // 
            this.pictureBoxA7bPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bPlan.Image")));
            this.pictureBoxA7bPlan.Location = new System.Drawing.Point(132, 423);
            this.pictureBoxA7bPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bPlan.Name = "pictureBoxA7bPlan";
            this.pictureBoxA7bPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7bPlan.TabIndex = 91;
            this.pictureBoxA7bPlan.TabStop = false;
            // 
            // pictureBoxA7bSec
            // 
            this.pictureBoxA7bSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bSec.Image")));
            this.pictureBoxA7bSec.Location = new System.Drawing.Point(57, 423);
            this.pictureBoxA7bSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bSec.Name = "pictureBoxA7bSec";
            this.pictureBoxA7bSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7bSec.TabIndex = 90;
            this.pictureBoxA7bSec.TabStop = false;
            // 
            // labelA7b
            // 
            this.labelA7b.Location = new System.Drawing.Point(11, 433);
            this.labelA7b.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7b.Name = "labelA7b";
            this.labelA7b.Size = new System.Drawing.Size(40, 20);
            this.labelA7b.TabIndex = 89;
            this.labelA7b.Text = "A7b";
            this.labelA7b.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonLCA8
            // 
            this.buttonLCA8.Location = new System.Drawing.Point(447, 478);
            this.buttonLCA8.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA8.Name = "buttonLCA8";
            this.buttonLCA8.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA8.TabIndex = 89;
            this.buttonLCA8.Text = "Load cases";
            this.buttonLCA8.UseVisualStyleBackColor = true;
            this.buttonLCA8.Click += new System.EventHandler(this.buttonLCA8_Click);
            // 
            // buttonLCA7a
            // 
            this.buttonLCA7a.Location = new System.Drawing.Point(447, 379);
            this.buttonLCA7a.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7a.Name = "buttonLCA7a";
            this.buttonLCA7a.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA7a.TabIndex = 87;
            this.buttonLCA7a.Text = "Load cases";
            this.buttonLCA7a.UseVisualStyleBackColor = true;
            this.buttonLCA7a.Click += new System.EventHandler(this.buttonLCA7a_Click);
            // 
            // buttonLCA6
            // 
            this.buttonLCA6.Location = new System.Drawing.Point(447, 330);
            this.buttonLCA6.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA6.Name = "buttonLCA6";
            this.buttonLCA6.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA6.TabIndex = 86;
            this.buttonLCA6.Text = "Load cases";
            this.buttonLCA6.UseVisualStyleBackColor = true;
            this.buttonLCA6.Click += new System.EventHandler(this.buttonLCA6_Click);
            // 
            // buttonLCA5
            // 
            this.buttonLCA5.Location = new System.Drawing.Point(447, 281);
            this.buttonLCA5.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA5.Name = "buttonLCA5";
            this.buttonLCA5.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA5.TabIndex = 85;
            this.buttonLCA5.Text = "Load cases";
            this.buttonLCA5.UseVisualStyleBackColor = true;
            this.buttonLCA5.Click += new System.EventHandler(this.buttonLCA5_Click);
            // 
            // buttonLCA4
            // 
            this.buttonLCA4.Location = new System.Drawing.Point(447, 231);
            this.buttonLCA4.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA4.Name = "buttonLCA4";
            this.buttonLCA4.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA4.TabIndex = 84;
            this.buttonLCA4.Text = "Load cases";
            this.buttonLCA4.UseVisualStyleBackColor = true;
            this.buttonLCA4.Click += new System.EventHandler(this.buttonLCA4_Click);
            // 
            // buttonLCA3
            // 
            this.buttonLCA3.Location = new System.Drawing.Point(447, 182);
            this.buttonLCA3.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA3.Name = "buttonLCA3";
            this.buttonLCA3.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA3.TabIndex = 83;
            this.buttonLCA3.Text = "Load cases";
            this.buttonLCA3.UseVisualStyleBackColor = true;
            this.buttonLCA3.Click += new System.EventHandler(this.buttonLCA3_Click);
            // 
            // buttonLCA2
            // 
            this.buttonLCA2.Location = new System.Drawing.Point(447, 133);
            this.buttonLCA2.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA2.Name = "buttonLCA2";
            this.buttonLCA2.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA2.TabIndex = 82;
            this.buttonLCA2.Text = "Load cases";
            this.buttonLCA2.UseVisualStyleBackColor = true;
            this.buttonLCA2.Click += new System.EventHandler(this.buttonLCA2_Click);
            // 
            // buttonLCA1
            // 
            this.buttonLCA1.Location = new System.Drawing.Point(447, 84);
            this.buttonLCA1.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA1.Name = "buttonLCA1";
            this.buttonLCA1.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA1.TabIndex = 81;
            this.buttonLCA1.Text = "Load cases";
            this.buttonLCA1.UseVisualStyleBackColor = true;
            this.buttonLCA1.Click += new System.EventHandler(this.buttonLCA1_Click);
            // 
            // textkrA6
            // 
            this.textkrA6.Location = new System.Drawing.Point(367, 330);
            this.textkrA6.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA6.Name = "textkrA6";
            this.textkrA6.Size = new System.Drawing.Size(59, 22);
            this.textkrA6.TabIndex = 76;
            this.textkrA6.Text = "0.4B";
            // 
            // textkrA4
            // 
            this.textkrA4.Location = new System.Drawing.Point(367, 231);
            this.textkrA4.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA4.Name = "textkrA4";
            this.textkrA4.Size = new System.Drawing.Size(59, 22);
            this.textkrA4.TabIndex = 74;
            this.textkrA4.Text = "0.4B";
            // 
            // textkrA2
            // 
            this.textkrA2.Location = new System.Drawing.Point(367, 133);
            this.textkrA2.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA2.Name = "textkrA2";
            this.textkrA2.Size = new System.Drawing.Size(59, 22);
            this.textkrA2.TabIndex = 72;
            this.textkrA2.Text = "0.35B";
            // 
            // textkrA1
            // 
            this.textkrA1.Location = new System.Drawing.Point(367, 84);
            this.textkrA1.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA1.Name = "textkrA1";
            this.textkrA1.Size = new System.Drawing.Size(59, 22);
            this.textkrA1.TabIndex = 71;
            this.textkrA1.Text = "0.35B";
            // 
            // textGMA6
            // 
            this.textGMA6.Location = new System.Drawing.Point(303, 330);
            this.textGMA6.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA6.Name = "textGMA6";
            this.textGMA6.Size = new System.Drawing.Size(59, 22);
            this.textGMA6.TabIndex = 66;
            this.textGMA6.Text = "0.24B";
            // 
            // textGMA4
            // 
            this.textGMA4.Location = new System.Drawing.Point(303, 231);
            this.textGMA4.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA4.Name = "textGMA4";
            this.textGMA4.Size = new System.Drawing.Size(59, 22);
            this.textGMA4.TabIndex = 64;
            this.textGMA4.Text = "0.24B";
            // 
            // textGMA2
            // 
            this.textGMA2.Location = new System.Drawing.Point(303, 133);
            this.textGMA2.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA2.Name = "textGMA2";
            this.textGMA2.Size = new System.Drawing.Size(59, 22);
            this.textGMA2.TabIndex = 62;
            this.textGMA2.Text = "0.12B";
            // 
            // textGMA1
            // 
            this.textGMA1.Location = new System.Drawing.Point(303, 84);
            this.textGMA1.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA1.Name = "textGMA1";
            this.textGMA1.Size = new System.Drawing.Size(59, 22);
            this.textGMA1.TabIndex = 61;
            this.textGMA1.Text = "0.12B";
            // 
            // textDraughtA6
            // 
            this.textDraughtA6.Location = new System.Drawing.Point(239, 330);
            this.textDraughtA6.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA6.Name = "textDraughtA6";
            this.textDraughtA6.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA6.TabIndex = 56;
            this.textDraughtA6.Text = "0.6Tsc";
            // 
            // textDraughtA4
            // 
            this.textDraughtA4.Location = new System.Drawing.Point(239, 231);
            this.textDraughtA4.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA4.Name = "textDraughtA4";
            this.textDraughtA4.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA4.TabIndex = 54;
            this.textDraughtA4.Text = "0.6Tsc";
            // 
            // textDraughtA2
            // 
            this.textDraughtA2.Location = new System.Drawing.Point(239, 133);
            this.textDraughtA2.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA2.Name = "textDraughtA2";
            this.textDraughtA2.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA2.TabIndex = 52;
            this.textDraughtA2.Text = "0.9Tsc";
            // 
            // textDraughtA1
            // 
            this.textDraughtA1.Location = new System.Drawing.Point(239, 84);
            this.textDraughtA1.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA1.Name = "textDraughtA1";
            this.textDraughtA1.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA1.TabIndex = 51;
            this.textDraughtA1.Text = "0.9Tsc";
            // 
            // labelA8
            // 
            this.labelA8.Location = new System.Drawing.Point(11, 482);
            this.labelA8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA8.Name = "labelA8";
            this.labelA8.Size = new System.Drawing.Size(40, 20);
            this.labelA8.TabIndex = 7;
            this.labelA8.Text = "A8";
            this.labelA8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA7a
            // 
            this.labelA7a.Location = new System.Drawing.Point(11, 384);
            this.labelA7a.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7a.Name = "labelA7a";
            this.labelA7a.Size = new System.Drawing.Size(40, 20);
            this.labelA7a.TabIndex = 6;
            this.labelA7a.Text = "A7a";
            this.labelA7a.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA6
            // 
            this.labelA6.Location = new System.Drawing.Point(11, 335);
            this.labelA6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA6.Name = "labelA6";
            this.labelA6.Size = new System.Drawing.Size(40, 20);
            this.labelA6.TabIndex = 5;
            this.labelA6.Text = "A6";
            this.labelA6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA5
            // 
            this.labelA5.Location = new System.Drawing.Point(11, 286);
            this.labelA5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA5.Name = "labelA5";
            this.labelA5.Size = new System.Drawing.Size(40, 20);
            this.labelA5.TabIndex = 4;
            this.labelA5.Text = "A5";
            this.labelA5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA4
            // 
            this.labelA4.Location = new System.Drawing.Point(11, 236);
            this.labelA4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA4.Name = "labelA4";
            this.labelA4.Size = new System.Drawing.Size(40, 20);
            this.labelA4.TabIndex = 3;
            this.labelA4.Text = "A4";
            this.labelA4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA3
            // 
            this.labelA3.Location = new System.Drawing.Point(11, 187);
            this.labelA3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA3.Name = "labelA3";
            this.labelA3.Size = new System.Drawing.Size(40, 20);
            this.labelA3.TabIndex = 2;
            this.labelA3.Text = "A3";
            this.labelA3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA2
            // 
            this.labelA2.Location = new System.Drawing.Point(11, 138);
            this.labelA2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA2.Name = "labelA2";
            this.labelA2.Size = new System.Drawing.Size(40, 20);
            this.labelA2.TabIndex = 1;
            this.labelA2.Text = "A2";
            this.labelA2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA1
            // 
            this.labelA1.Location = new System.Drawing.Point(11, 89);
            this.labelA1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA1.Name = "labelA1";
            this.labelA1.Size = new System.Drawing.Size(40, 20);
            this.labelA1.TabIndex = 0;
            this.labelA1.Text = "A1";
            this.labelA1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 90000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.buttonLCA12b);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA12b);
            this.groupBoxHarbour.Controls.Add(this.labelA12b);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA12bPlan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA12bSec);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA14);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA13);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA12a);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA11);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA10);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA9);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA14);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA12a);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA10);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA9);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA13);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA11);
            this.groupBoxHarbour.Controls.Add(this.label30);
            this.groupBoxHarbour.Controls.Add(this.labelA14);
            this.groupBoxHarbour.Controls.Add(this.labelA13);
            this.groupBoxHarbour.Controls.Add(this.labelA12a);
            this.groupBoxHarbour.Controls.Add(this.labelA11);
            this.groupBoxHarbour.Controls.Add(this.labelA10);
            this.groupBoxHarbour.Controls.Add(this.labelA9);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA14Plan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA13Plan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA12aPlan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA11Plan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA10Plan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA9Plan);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA14Sec);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA13Sec);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA12aSec);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA11Sec);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA10Sec);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA9Sec);
            this.groupBoxHarbour.Location = new System.Drawing.Point(651, 10);
            this.groupBoxHarbour.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxHarbour.Size = new System.Drawing.Size(465, 422);
            this.groupBoxHarbour.TabIndex = 10;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Design load combination S (harbour load cases)";
            // 
            // buttonLCA12b
            // 
            this.buttonLCA12b.Location = new System.Drawing.Point(316, 283);
            this.buttonLCA12b.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA12b.Name = "buttonLCA12b";
            this.buttonLCA12b.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA12b.TabIndex = 305;
            this.buttonLCA12b.Text = "Conditions";
            this.buttonLCA12b.UseVisualStyleBackColor = true;
            this.buttonLCA12b.Click += new System.EventHandler(this.buttonLCA12b_Click);
            // 
            // textDraughtA12b
            // 
            this.textDraughtA12b.Location = new System.Drawing.Point(248, 283);
            this.textDraughtA12b.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA12b.Name = "textDraughtA12b";
            this.textDraughtA12b.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA12b.TabIndex = 113;
            this.textDraughtA12b.Text = "1/3Tsc";
            // 
            // labelA12b
            // 
            this.labelA12b.Location = new System.Drawing.Point(9, 286);
            this.labelA12b.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA12b.Name = "labelA12b";
            this.labelA12b.Size = new System.Drawing.Size(47, 20);
            this.labelA12b.TabIndex = 309;
            this.labelA12b.Text = "A12b";
            this.labelA12b.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxA12bPlan
            // 
            this.pictureBoxA12bPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12bPlan.Image")));
            this.pictureBoxA12bPlan.Location = new System.Drawing.Point(141, 276);
            this.pictureBoxA12bPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA12bPlan.Name = "pictureBoxA12bPlan";
            this.pictureBoxA12bPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA12bPlan.TabIndex = 308;
            this.pictureBoxA12bPlan.TabStop = false;
            // 
            // pictureBoxA12bSec
            // 
            this.pictureBoxA12bSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12bSec.Image")));
            this.pictureBoxA12bSec.Location = new System.Drawing.Point(67, 276);
            this.pictureBoxA12bSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA12bSec.Name = "pictureBoxA12bSec";
            this.pictureBoxA12bSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA12bSec.TabIndex = 307;
            this.pictureBoxA12bSec.TabStop = false;
            // 
            // buttonLCA14
            // 
            this.buttonLCA14.Location = new System.Drawing.Point(316, 382);
            this.buttonLCA14.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA14.Name = "buttonLCA14";
            this.buttonLCA14.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA14.TabIndex = 307;
            this.buttonLCA14.Text = "Conditions";
            this.buttonLCA14.UseVisualStyleBackColor = true;
            this.buttonLCA14.Click += new System.EventHandler(this.buttonLCA14_Click);
            // 
            // buttonLCA13
            // 
            this.buttonLCA13.Location = new System.Drawing.Point(316, 334);
            this.buttonLCA13.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA13.Name = "buttonLCA13";
            this.buttonLCA13.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA13.TabIndex = 306;
            this.buttonLCA13.Text = "Conditions";
            this.buttonLCA13.UseVisualStyleBackColor = true;
            this.buttonLCA13.Click += new System.EventHandler(this.buttonLCA13_Click);
            // 
            // buttonLCA12a
            // 
            this.buttonLCA12a.Location = new System.Drawing.Point(316, 234);
            this.buttonLCA12a.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA12a.Name = "buttonLCA12a";
            this.buttonLCA12a.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA12a.TabIndex = 304;
            this.buttonLCA12a.Text = "Conditions";
            this.buttonLCA12a.UseVisualStyleBackColor = true;
            this.buttonLCA12a.Click += new System.EventHandler(this.buttonLCA12a_Click);
            // 
            // buttonLCA11
            // 
            this.buttonLCA11.Location = new System.Drawing.Point(316, 186);
            this.buttonLCA11.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA11.Name = "buttonLCA11";
            this.buttonLCA11.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA11.TabIndex = 303;
            this.buttonLCA11.Text = "Conditions";
            this.buttonLCA11.UseVisualStyleBackColor = true;
            this.buttonLCA11.Click += new System.EventHandler(this.buttonLCA11_Click);
            // 
            // buttonLCA10
            // 
            this.buttonLCA10.Location = new System.Drawing.Point(316, 135);
            this.buttonLCA10.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA10.Name = "buttonLCA10";
            this.buttonLCA10.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA10.TabIndex = 302;
            this.buttonLCA10.Text = "Conditions";
            this.buttonLCA10.UseVisualStyleBackColor = true;
            this.buttonLCA10.Click += new System.EventHandler(this.buttonLCA10_Click);
            // 
            // buttonLCA9
            // 
            this.buttonLCA9.Location = new System.Drawing.Point(316, 86);
            this.buttonLCA9.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA9.Name = "buttonLCA9";
            this.buttonLCA9.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA9.TabIndex = 301;
            this.buttonLCA9.Text = "Conditions";
            this.buttonLCA9.UseVisualStyleBackColor = true;
            this.buttonLCA9.Click += new System.EventHandler(this.buttonLCA9_Click);
            // 
            // textDraughtA14
            // 
            this.textDraughtA14.Location = new System.Drawing.Point(248, 382);
            this.textDraughtA14.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA14.Name = "textDraughtA14";
            this.textDraughtA14.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA14.TabIndex = 115;
            this.textDraughtA14.Text = "Tsc";
            // 
            // textDraughtA12a
            // 
            this.textDraughtA12a.Location = new System.Drawing.Point(248, 234);
            this.textDraughtA12a.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA12a.Name = "textDraughtA12a";
            this.textDraughtA12a.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA12a.TabIndex = 112;
            this.textDraughtA12a.Text = "1/3Tsc";
            // 
            // textDraughtA10
            // 
            this.textDraughtA10.Location = new System.Drawing.Point(248, 135);
            this.textDraughtA10.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA10.Name = "textDraughtA10";
            this.textDraughtA10.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA10.TabIndex = 110;
            this.textDraughtA10.Text = "1/4Tsc";
            // 
            // textDraughtA9
            // 
            this.textDraughtA9.Location = new System.Drawing.Point(248, 86);
            this.textDraughtA9.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA9.Name = "textDraughtA9";
            this.textDraughtA9.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA9.TabIndex = 109;
            this.textDraughtA9.Text = "1/4Tsc";
            // 
            // textSettingPressureCargo
            // 
            this.textSettingPressureCargo.Location = new System.Drawing.Point(104, 27);
            this.textSettingPressureCargo.Margin = new System.Windows.Forms.Padding(4);
            this.textSettingPressureCargo.Name = "textSettingPressureCargo";
            this.textSettingPressureCargo.Size = new System.Drawing.Size(48, 22);
            this.textSettingPressureCargo.TabIndex = 300;
            this.textSettingPressureCargo.Text = "25";
            // 
            // groupBoxSettingPressure
            // 
            this.groupBoxSettingPressure.Controls.Add(this.label1);
            this.groupBoxSettingPressure.Controls.Add(this.textSettingPressureCargo);
            this.groupBoxSettingPressure.Location = new System.Drawing.Point(651, 505);
            this.groupBoxSettingPressure.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
            this.groupBoxSettingPressure.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxSettingPressure.Size = new System.Drawing.Size(463, 59);
            this.groupBoxSettingPressure.TabIndex = 17;
            this.groupBoxSettingPressure.TabStop = false;
            this.groupBoxSettingPressure.Text = "Setting pressure, Ppv (kN/m2)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 31);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cargo tanks";
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(519, 575);
            this.buttonBMTargets.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(139, 28);
            this.buttonBMTargets.TabIndex = 19;
            this.buttonBMTargets.Text = "BM target positions";
            this.buttonBMTargets.Click += new System.EventHandler(this.buttonBMTargets_Click);
            // 
            // HSR_Design_Tank_A
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1132, 614);
            this.Controls.Add(this.buttonBMTargets);
            this.Controls.Add(this.groupBoxSettingPressure);
            this.Controls.Add(this.groupBoxDensity);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxSeaGoing);
            this.Controls.Add(this.groupBoxHarbour);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "HSR_Design_Tank_A";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FE loading combinations for oil tankers with two oil-tight  longitudinal bulkhead" +
    "s";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12aSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA13Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA11Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA14Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA9Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA10Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA9Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA10Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA11Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12aPlan)).EndInit();
            this.groupBoxDensity.ResumeLayout(false);
            this.groupBoxDensity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA13Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA14Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec)).EndInit();
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec)).EndInit();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12bPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA12bSec)).EndInit();
            this.groupBoxSettingPressure.ResumeLayout(false);
            this.groupBoxSettingPressure.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
