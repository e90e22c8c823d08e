using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    partial class FPSO_Design_2Bhd : HSR_ParentLCDialogTank
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FPSO_Design_2Bhd));
            this.pictureBoxA1Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA2Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA3Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA4Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA5Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA6Sec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7aSec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7bSec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA8aSec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA8bSec_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA1Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA2Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA3Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA4Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA5Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA6Plan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7aPlan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7bPlan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA8aPlan_static = new System.Windows.Forms.PictureBox();
            this.pictureBoxA8bPlan_static = new System.Windows.Forms.PictureBox();
            this.groupBoxDensity = new System.Windows.Forms.GroupBox();
            this.pictureBoxHelpDensity = new System.Windows.Forms.PictureBox();
            this.textBallastDensity = new System.Windows.Forms.TextBox();
            this.textCargoDensity = new System.Windows.Forms.TextBox();
            this.labelBallastDensity = new System.Windows.Forms.Label();
            this.labelCargoDensity = new System.Windows.Forms.Label();
            this.labelA1_static = new System.Windows.Forms.Label();
            this.labelA2_static = new System.Windows.Forms.Label();
            this.labelA3b_static = new System.Windows.Forms.Label();
            this.labelA4_static = new System.Windows.Forms.Label();
            this.labelA5a_static = new System.Windows.Forms.Label();
            this.labelA6_static = new System.Windows.Forms.Label();
            this.labelA7a_static = new System.Windows.Forms.Label();
            this.labelA7b_static = new System.Windows.Forms.Label();
            this.labelA8a_static = new System.Windows.Forms.Label();
            this.labelA8b_static = new System.Windows.Forms.Label();
            this.textGMA7a = new System.Windows.Forms.TextBox();
            this.textkrA7a = new System.Windows.Forms.TextBox();
            this.labelStaticDraughtHeading = new System.Windows.Forms.Label();
            this.textkrA5 = new System.Windows.Forms.TextBox();
            this.textGMA5 = new System.Windows.Forms.TextBox();
            this.textkrA3 = new System.Windows.Forms.TextBox();
            this.textGMA3 = new System.Windows.Forms.TextBox();
            this.labelKrHeading = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.labelGmHeading = new System.Windows.Forms.Label();
            this.labelDraughtHeading = new System.Windows.Forms.Label();
            this.pictureBoxA6Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA5Plan = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureBoxA4Plan = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.pictureBoxA3Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA2Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA1Plan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7aPlan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7bPlan = new System.Windows.Forms.PictureBox();
            this.pictureBoxA7bSec = new System.Windows.Forms.PictureBox();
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
            this.buttonLCA7a = new System.Windows.Forms.Button();
            this.buttonLCA6 = new System.Windows.Forms.Button();
            this.buttonLCA5a = new System.Windows.Forms.Button();
            this.buttonLCA4 = new System.Windows.Forms.Button();
            this.buttonLCA3b = new System.Windows.Forms.Button();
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
            this.labelA7b = new System.Windows.Forms.Label();
            this.labelA7a = new System.Windows.Forms.Label();
            this.labelA6 = new System.Windows.Forms.Label();
            this.labelA5a = new System.Windows.Forms.Label();
            this.labelA4 = new System.Windows.Forms.Label();
            this.labelA3b = new System.Windows.Forms.Label();
            this.labelA2 = new System.Windows.Forms.Label();
            this.labelA1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.buttonLCA5a_static = new System.Windows.Forms.Button();
            this.buttonLCA1_static = new System.Windows.Forms.Button();
            this.buttonLCA2_static = new System.Windows.Forms.Button();
            this.buttonLCA3b_static = new System.Windows.Forms.Button();
            this.buttonLCA4_static = new System.Windows.Forms.Button();
            this.buttonLCA6_static = new System.Windows.Forms.Button();
            this.buttonLCA7a_static = new System.Windows.Forms.Button();
            this.buttonLCA7b_static = new System.Windows.Forms.Button();
            this.buttonLCA8a_static = new System.Windows.Forms.Button();
            this.buttonLCA8b_static = new System.Windows.Forms.Button();
            this.textDraughtA1 = new System.Windows.Forms.TextBox();
            this.textDraughtA2 = new System.Windows.Forms.TextBox();
            this.textDraughtA3 = new System.Windows.Forms.TextBox();
            this.textDraughtA4 = new System.Windows.Forms.TextBox();
            this.textDraughtA5 = new System.Windows.Forms.TextBox();
            this.textDraughtA6 = new System.Windows.Forms.TextBox();
            this.textDraughtA7a = new System.Windows.Forms.TextBox();
            this.textDraughtA7b = new System.Windows.Forms.TextBox();
            this.textDraughtA1_static = new System.Windows.Forms.TextBox();
            this.textDraughtA2_static = new System.Windows.Forms.TextBox();
            this.textDraughtA3_static = new System.Windows.Forms.TextBox();
            this.textDraughtA4_static = new System.Windows.Forms.TextBox();
            this.textDraughtA5_static = new System.Windows.Forms.TextBox();
            this.textDraughtA6_static = new System.Windows.Forms.TextBox();
            this.textDraughtA7a_static = new System.Windows.Forms.TextBox();
            this.textDraughtA7b_static = new System.Windows.Forms.TextBox();
            this.textDraughtA8a_static = new System.Windows.Forms.TextBox();
            this.textDraughtA8b_static = new System.Windows.Forms.TextBox();
            this.textSettingPressureCargo = new System.Windows.Forms.TextBox();
            this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
            this.labelCargoPressure = new System.Windows.Forms.Label();
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.groupBoxDensity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8aPlan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8bPlan_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8aSec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8bSec_static)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec)).BeginInit();
            this.groupBoxSeaGoing.SuspendLayout();
            this.groupBoxHarbour.SuspendLayout();
            this.groupBoxSettingPressure.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.labelA1);
            this.groupBoxSeaGoing.Controls.Add(this.labelA2);
            this.groupBoxSeaGoing.Controls.Add(this.labelA3b);
            this.groupBoxSeaGoing.Controls.Add(this.labelA4);
            this.groupBoxSeaGoing.Controls.Add(this.labelA5a);
            this.groupBoxSeaGoing.Controls.Add(this.labelA6);
            this.groupBoxSeaGoing.Controls.Add(this.labelA7a);
            this.groupBoxSeaGoing.Controls.Add(this.labelA7b);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA1Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA2Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA3Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA4Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA5Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA6Sec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7aSec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7bSec);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA1Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA2Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA3Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA4Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA5Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA6Plan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7aPlan);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBoxA7bPlan);
            this.groupBoxSeaGoing.Controls.Add(this.labelDraughtHeading);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA2);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA3);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA4);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA5);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA6);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textDraughtA7b);
            this.groupBoxSeaGoing.Controls.Add(this.labelGmHeading);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA1);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA2);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA3);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA4);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA5);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA6);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textGMA7b);
            this.groupBoxSeaGoing.Controls.Add(this.labelKrHeading);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA1);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA2);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA3);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA4);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA5);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA6);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA7a);
            this.groupBoxSeaGoing.Controls.Add(this.textkrA7b);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA1);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA2);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA3b);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA4);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA5a);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA6);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA7a);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLCA7b);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(11, 10);
            this.groupBoxSeaGoing.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(620, 492);
            this.groupBoxSeaGoing.TabIndex = 9;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Design load combination S + D  (Survival conditions)";
            // 
            // labelA1
            // 
            this.labelA1.Location = new System.Drawing.Point(11, 89);
            this.labelA1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA1.Name = "labelA1";
            this.labelA1.Size = new System.Drawing.Size(40, 20);
            this.labelA1.TabIndex = 11;
            this.labelA1.Text = "A1";
            this.labelA1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA2
            // 
            this.labelA2.Location = new System.Drawing.Point(11, 138);
            this.labelA2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA2.Name = "labelA2";
            this.labelA2.Size = new System.Drawing.Size(40, 20);
            this.labelA2.TabIndex = 21;
            this.labelA2.Text = "A2";
            this.labelA2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA3b
            // 
            this.labelA3b.Location = new System.Drawing.Point(11, 187);
            this.labelA3b.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA3b.Name = "labelA3b";
            this.labelA3b.Size = new System.Drawing.Size(40, 20);
            this.labelA3b.TabIndex = 31;
            this.labelA3b.Text = "A3b";
            this.labelA3b.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA4
            // 
            this.labelA4.Location = new System.Drawing.Point(11, 236);
            this.labelA4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA4.Name = "labelA4";
            this.labelA4.Size = new System.Drawing.Size(40, 20);
            this.labelA4.TabIndex = 41;
            this.labelA4.Text = "A4";
            this.labelA4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA5a
            // 
            this.labelA5a.Location = new System.Drawing.Point(11, 286);
            this.labelA5a.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA5a.Name = "labelA5a";
            this.labelA5a.Size = new System.Drawing.Size(40, 20);
            this.labelA5a.TabIndex = 51;
            this.labelA5a.Text = "A5a";
            this.labelA5a.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA6
            // 
            this.labelA6.Location = new System.Drawing.Point(11, 335);
            this.labelA6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA6.Name = "labelA6";
            this.labelA6.Size = new System.Drawing.Size(40, 20);
            this.labelA6.TabIndex = 61;
            this.labelA6.Text = "A6";
            this.labelA6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA7a
            // 
            this.labelA7a.Location = new System.Drawing.Point(11, 384);
            this.labelA7a.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7a.Name = "labelA7a";
            this.labelA7a.Size = new System.Drawing.Size(40, 20);
            this.labelA7a.TabIndex = 71;
            this.labelA7a.Text = "A7a";
            this.labelA7a.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA7b
            // 
            this.labelA7b.Location = new System.Drawing.Point(11, 433);
            this.labelA7b.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7b.Name = "labelA7b";
            this.labelA7b.Size = new System.Drawing.Size(40, 20);
            this.labelA7b.TabIndex = 81;
            this.labelA7b.Text = "A7b";
            this.labelA7b.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxA1Sec
            // 
            this.pictureBoxA1Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Sec.Image")));
            this.pictureBoxA1Sec.Location = new System.Drawing.Point(57, 79);
            this.pictureBoxA1Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Sec.Name = "pictureBoxA1Sec";
            this.pictureBoxA1Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA1Sec.TabIndex = 12;
            this.pictureBoxA1Sec.TabStop = false;
            // 
            // pictureBoxA2Sec
            // 
            this.pictureBoxA2Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Sec.Image")));
            this.pictureBoxA2Sec.Location = new System.Drawing.Point(57, 128);
            this.pictureBoxA2Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Sec.Name = "pictureBoxA2Sec";
            this.pictureBoxA2Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA2Sec.TabIndex = 22;
            this.pictureBoxA2Sec.TabStop = false;
            // 
            // pictureBoxA3Sec
            // 
            this.pictureBoxA3Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Sec.Image")));
            this.pictureBoxA3Sec.Location = new System.Drawing.Point(57, 177);
            this.pictureBoxA3Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Sec.Name = "pictureBoxA3Sec";
            this.pictureBoxA3Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA3Sec.TabIndex = 32;
            this.pictureBoxA3Sec.TabStop = false;
            // 
            // pictureBoxA4Sec
            // 
            this.pictureBoxA4Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Sec.Image")));
            this.pictureBoxA4Sec.Location = new System.Drawing.Point(57, 226);
            this.pictureBoxA4Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Sec.Name = "pictureBoxA4Sec";
            this.pictureBoxA4Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA4Sec.TabIndex = 42;
            this.pictureBoxA4Sec.TabStop = false;
            // 
            // pictureBoxA5Sec
            // 
            this.pictureBoxA5Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Sec.Image")));
            this.pictureBoxA5Sec.Location = new System.Drawing.Point(57, 276);
            this.pictureBoxA5Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Sec.Name = "pictureBoxA5Sec";
            this.pictureBoxA5Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA5Sec.TabIndex = 52;
            this.pictureBoxA5Sec.TabStop = false;
            // 
            // pictureBoxA6Sec
            // 
            this.pictureBoxA6Sec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Sec.Image")));
            this.pictureBoxA6Sec.Location = new System.Drawing.Point(57, 325);
            this.pictureBoxA6Sec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Sec.Name = "pictureBoxA6Sec";
            this.pictureBoxA6Sec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA6Sec.TabIndex = 62;
            this.pictureBoxA6Sec.TabStop = false;
            // 
            // pictureBoxA7aSec
            // 
            this.pictureBoxA7aSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aSec.Image")));
            this.pictureBoxA7aSec.Location = new System.Drawing.Point(57, 374);
            this.pictureBoxA7aSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aSec.Name = "pictureBoxA7aSec";
            this.pictureBoxA7aSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7aSec.TabIndex = 72;
            this.pictureBoxA7aSec.TabStop = false;
            // 
            // pictureBoxA7bSec
            // 
            this.pictureBoxA7bSec.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bSec.Image")));
            this.pictureBoxA7bSec.Location = new System.Drawing.Point(57, 423);
            this.pictureBoxA7bSec.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bSec.Name = "pictureBoxA7bSec";
            this.pictureBoxA7bSec.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7bSec.TabIndex = 82;
            this.pictureBoxA7bSec.TabStop = false;
            // 
            // pictureBoxA1Plan
            // 
            this.pictureBoxA1Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Plan.Image")));
            this.pictureBoxA1Plan.Location = new System.Drawing.Point(132, 79);
            this.pictureBoxA1Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Plan.Name = "pictureBoxA1Plan";
            this.pictureBoxA1Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA1Plan.TabIndex = 13;
            this.pictureBoxA1Plan.TabStop = false;
            // 
            // pictureBoxA2Plan
            // 
            this.pictureBoxA2Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Plan.Image")));
            this.pictureBoxA2Plan.Location = new System.Drawing.Point(132, 128);
            this.pictureBoxA2Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Plan.Name = "pictureBoxA2Plan";
            this.pictureBoxA2Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA2Plan.TabIndex = 23;
            this.pictureBoxA2Plan.TabStop = false;
            // 
            // pictureBoxA3Plan
            // 
            this.pictureBoxA3Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Plan.Image")));
            this.pictureBoxA3Plan.Location = new System.Drawing.Point(132, 177);
            this.pictureBoxA3Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Plan.Name = "pictureBoxA3Plan";
            this.pictureBoxA3Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA3Plan.TabIndex = 33;
            this.pictureBoxA3Plan.TabStop = false;
            // 
            // pictureBoxA4Plan
            // 
            this.pictureBoxA4Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Plan.Image")));
            this.pictureBoxA4Plan.Location = new System.Drawing.Point(132, 226);
            this.pictureBoxA4Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Plan.Name = "pictureBoxA4Plan";
            this.pictureBoxA4Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA4Plan.TabIndex = 43;
            this.pictureBoxA4Plan.TabStop = false;
            // 
            // pictureBoxA5Plan
            // 
            this.pictureBoxA5Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Plan.Image")));
            this.pictureBoxA5Plan.Location = new System.Drawing.Point(132, 276);
            this.pictureBoxA5Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Plan.Name = "pictureBoxA5Plan";
            this.pictureBoxA5Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA5Plan.TabIndex = 53;
            this.pictureBoxA5Plan.TabStop = false;
            // 
            // pictureBoxA6Plan
            // 
            this.pictureBoxA6Plan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Plan.Image")));
            this.pictureBoxA6Plan.Location = new System.Drawing.Point(132, 325);
            this.pictureBoxA6Plan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Plan.Name = "pictureBoxA6Plan";
            this.pictureBoxA6Plan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA6Plan.TabIndex = 63;
            this.pictureBoxA6Plan.TabStop = false;
            // 
            // pictureBoxA7aPlan
            // 
            this.pictureBoxA7aPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aPlan.Image")));
            this.pictureBoxA7aPlan.Location = new System.Drawing.Point(132, 374);
            this.pictureBoxA7aPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aPlan.Name = "pictureBoxA7aPlan";
            this.pictureBoxA7aPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7aPlan.TabIndex = 73;
            this.pictureBoxA7aPlan.TabStop = false;
            // 
            // pictureBoxA7bPlan
            // 
            this.pictureBoxA7bPlan.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bPlan.Image")));
            this.pictureBoxA7bPlan.Location = new System.Drawing.Point(132, 423);
            this.pictureBoxA7bPlan.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bPlan.Name = "pictureBoxA7bPlan";
            this.pictureBoxA7bPlan.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7bPlan.TabIndex = 83;
            this.pictureBoxA7bPlan.TabStop = false;
            // 
            // labelDraughtHeading
            // 
            this.labelDraughtHeading.Location = new System.Drawing.Point(228, 30);
            this.labelDraughtHeading.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDraughtHeading.Name = "labelDraughtHeading";
            this.labelDraughtHeading.Size = new System.Drawing.Size(64, 39);
            this.labelDraughtHeading.TabIndex = 5;
            this.labelDraughtHeading.Text = "Draught (m)";
            this.labelDraughtHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textDraughtA1
            // 
            this.textDraughtA1.Location = new System.Drawing.Point(239, 84);
            this.textDraughtA1.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA1.Name = "textDraughtA1";
            this.textDraughtA1.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA1.TabIndex = 15;
            this.textDraughtA1.Text = "0.9Tsc";
            // 
            // textDraughtA2
            // 
            this.textDraughtA2.Location = new System.Drawing.Point(239, 133);
            this.textDraughtA2.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA2.Name = "textDraughtA2";
            this.textDraughtA2.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA2.TabIndex = 25;
            this.textDraughtA2.Text = "0.9Tsc";
            // 
            // textDraughtA3
            // 
            this.textDraughtA3.Location = new System.Drawing.Point(239, 182);
            this.textDraughtA3.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA3.Name = "textDraughtA3b";
            this.textDraughtA3.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA3.TabIndex = 35;
            this.textDraughtA3.Text = "0.55Tsc";
            // 
            // textDraughtA4
            // 
            this.textDraughtA4.Location = new System.Drawing.Point(239, 231);
            this.textDraughtA4.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA4.Name = "textDraughtA4";
            this.textDraughtA4.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA4.TabIndex = 45;
            this.textDraughtA4.Text = "0.6Tsc";
            // 
            // textDraughtA5
            // 
            this.textDraughtA5.Location = new System.Drawing.Point(239, 281);
            this.textDraughtA5.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA5.Name = "textDraughtA5a";
            this.textDraughtA5.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA5.TabIndex = 55;
            this.textDraughtA5.Text = "0.8Tsc";
            // 
            // textDraughtA6
            // 
            this.textDraughtA6.Location = new System.Drawing.Point(239, 330);
            this.textDraughtA6.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA6.Name = "textDraughtA6";
            this.textDraughtA6.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA6.TabIndex = 65;
            this.textDraughtA6.Text = "0.6Tsc";
            // 
            // textDraughtA7a
            // 
            this.textDraughtA7a.Location = new System.Drawing.Point(239, 379);
            this.textDraughtA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7a.Name = "textDraughtA7a";
            this.textDraughtA7a.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7a.TabIndex = 75;
            // 
            // textDraughtA7b
            // 
            this.textDraughtA7b.Location = new System.Drawing.Point(239, 428);
            this.textDraughtA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7b.Name = "textDraughtA7b";
            this.textDraughtA7b.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7b.TabIndex = 85;
            // 
            // labelGmHeading
            // 
            this.labelGmHeading.Location = new System.Drawing.Point(313, 30);
            this.labelGmHeading.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelGmHeading.Name = "labelGmHeading";
            this.labelGmHeading.Size = new System.Drawing.Size(32, 39);
            this.labelGmHeading.TabIndex = 6;
            this.labelGmHeading.Text = "GM (m)";
            this.labelGmHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textGMA1
            // 
            this.textGMA1.Location = new System.Drawing.Point(303, 84);
            this.textGMA1.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA1.Name = "textGMA1";
            this.textGMA1.Size = new System.Drawing.Size(59, 22);
            this.textGMA1.TabIndex = 16;
            this.textGMA1.Text = "0.12B";
            // 
            // textGMA2
            // 
            this.textGMA2.Location = new System.Drawing.Point(303, 133);
            this.textGMA2.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA2.Name = "textGMA2";
            this.textGMA2.Size = new System.Drawing.Size(59, 22);
            this.textGMA2.TabIndex = 26;
            this.textGMA2.Text = "0.12B";
            // 
            // textGMA3
            // 
            this.textGMA3.Location = new System.Drawing.Point(303, 182);
            this.textGMA3.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA3.Name = "textGMA3b";
            this.textGMA3.Size = new System.Drawing.Size(59, 22);
            this.textGMA3.TabIndex = 36;
            // 
            // textGMA4
            // 
            this.textGMA4.Location = new System.Drawing.Point(303, 231);
            this.textGMA4.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA4.Name = "textGMA4";
            this.textGMA4.Size = new System.Drawing.Size(59, 22);
            this.textGMA4.TabIndex = 46;
            this.textGMA4.Text = "0.24B";
            // 
            // textGMA5
            // 
            this.textGMA5.Location = new System.Drawing.Point(303, 281);
            this.textGMA5.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA5.Name = "textGMA5a";
            this.textGMA5.Size = new System.Drawing.Size(59, 22);
            this.textGMA5.TabIndex = 56;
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
            // textGMA7a
            // 
            this.textGMA7a.Location = new System.Drawing.Point(303, 379);
            this.textGMA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA7a.Name = "textGMA7a";
            this.textGMA7a.Size = new System.Drawing.Size(59, 22);
            this.textGMA7a.TabIndex = 76;
            // 
            // textGMA7b
            // 
            this.textGMA7b.Location = new System.Drawing.Point(303, 428);
            this.textGMA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textGMA7b.Name = "textGMA7b";
            this.textGMA7b.Size = new System.Drawing.Size(59, 22);
            this.textGMA7b.TabIndex = 86;
            // 
            // labelKrHeading
            // 
            this.labelKrHeading.Location = new System.Drawing.Point(377, 30);
            this.labelKrHeading.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelKrHeading.Name = "labelKrHeading";
            this.labelKrHeading.Size = new System.Drawing.Size(37, 39);
            this.labelKrHeading.TabIndex = 7;
            this.labelKrHeading.Text = "kr (m)";
            this.labelKrHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textkrA1
            // 
            this.textkrA1.Location = new System.Drawing.Point(367, 84);
            this.textkrA1.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA1.Name = "textkrA1";
            this.textkrA1.Size = new System.Drawing.Size(59, 22);
            this.textkrA1.TabIndex = 17;
            this.textkrA1.Text = "0.35B";
            // 
            // textkrA2
            // 
            this.textkrA2.Location = new System.Drawing.Point(367, 133);
            this.textkrA2.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA2.Name = "textkrA2";
            this.textkrA2.Size = new System.Drawing.Size(59, 22);
            this.textkrA2.TabIndex = 27;
            this.textkrA2.Text = "0.35B";
            // 
            // textkrA3
            // 
            this.textkrA3.Location = new System.Drawing.Point(367, 182);
            this.textkrA3.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA3.Name = "textkrA3b";
            this.textkrA3.Size = new System.Drawing.Size(59, 22);
            this.textkrA3.TabIndex = 37;
            // 
            // textkrA4
            // 
            this.textkrA4.Location = new System.Drawing.Point(367, 231);
            this.textkrA4.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA4.Name = "textkrA4";
            this.textkrA4.Size = new System.Drawing.Size(59, 22);
            this.textkrA4.TabIndex = 47;
            this.textkrA4.Text = "0.4B";
            // 
            // textkrA5
            // 
            this.textkrA5.Location = new System.Drawing.Point(367, 281);
            this.textkrA5.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA5.Name = "textkrA5a";
            this.textkrA5.Size = new System.Drawing.Size(59, 22);
            this.textkrA5.TabIndex = 57;
            // 
            // textkrA6
            // 
            this.textkrA6.Location = new System.Drawing.Point(367, 330);
            this.textkrA6.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA6.Name = "textkrA6";
            this.textkrA6.Size = new System.Drawing.Size(59, 22);
            this.textkrA6.TabIndex = 67;
            this.textkrA6.Text = "0.4B";
            // 
            // textkrA7a
            // 
            this.textkrA7a.Location = new System.Drawing.Point(367, 379);
            this.textkrA7a.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA7a.Name = "textkrA7a";
            this.textkrA7a.Size = new System.Drawing.Size(59, 22);
            this.textkrA7a.TabIndex = 77;
            // 
            // textkrA7b
            // 
            this.textkrA7b.Location = new System.Drawing.Point(367, 428);
            this.textkrA7b.Margin = new System.Windows.Forms.Padding(4);
            this.textkrA7b.Name = "textkrA7b";
            this.textkrA7b.Size = new System.Drawing.Size(59, 22);
            this.textkrA7b.TabIndex = 87;
            // 
            // buttonLCA1
            // 
            this.buttonLCA1.Location = new System.Drawing.Point(447, 84);
            this.buttonLCA1.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA1.Name = "buttonLCA1";
            this.buttonLCA1.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA1.TabIndex = 19;
            this.buttonLCA1.Text = "Load cases";
            this.buttonLCA1.UseVisualStyleBackColor = true;
            this.buttonLCA1.Click += new System.EventHandler(this.buttonLCA1_Click);
            // 
            // buttonLCA2
            // 
            this.buttonLCA2.Location = new System.Drawing.Point(447, 133);
            this.buttonLCA2.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA2.Name = "buttonLCA2";
            this.buttonLCA2.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA2.TabIndex = 29;
            this.buttonLCA2.Text = "Load cases";
            this.buttonLCA2.UseVisualStyleBackColor = true;
            this.buttonLCA2.Click += new System.EventHandler(this.buttonLCA2_Click);
            // 
            // buttonLCA3b
            // 
            this.buttonLCA3b.Location = new System.Drawing.Point(447, 182);
            this.buttonLCA3b.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA3b.Name = "buttonLCA3b";
            this.buttonLCA3b.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA3b.TabIndex = 39;
            this.buttonLCA3b.Text = "Load cases";
            this.buttonLCA3b.UseVisualStyleBackColor = true;
            this.buttonLCA3b.Click += new System.EventHandler(this.buttonLCA3_Click);
            // 
            // buttonLCA4
            // 
            this.buttonLCA4.Location = new System.Drawing.Point(447, 231);
            this.buttonLCA4.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA4.Name = "buttonLCA4";
            this.buttonLCA4.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA4.TabIndex = 49;
            this.buttonLCA4.Text = "Load cases";
            this.buttonLCA4.UseVisualStyleBackColor = true;
            this.buttonLCA4.Click += new System.EventHandler(this.buttonLCA4_Click);
            // 
            // buttonLCA5a
            // 
            this.buttonLCA5a.Location = new System.Drawing.Point(447, 281);
            this.buttonLCA5a.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA5a.Name = "buttonLCA5a";
            this.buttonLCA5a.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA5a.TabIndex = 59;
            this.buttonLCA5a.Text = "Load cases";
            this.buttonLCA5a.UseVisualStyleBackColor = true;
            this.buttonLCA5a.Click += new System.EventHandler(this.buttonLCA5_Click);
            // 
            // buttonLCA6
            // 
            this.buttonLCA6.Location = new System.Drawing.Point(447, 330);
            this.buttonLCA6.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA6.Name = "buttonLCA6";
            this.buttonLCA6.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA6.TabIndex = 69;
            this.buttonLCA6.Text = "Load cases";
            this.buttonLCA6.UseVisualStyleBackColor = true;
            this.buttonLCA6.Click += new System.EventHandler(this.buttonLCA6_Click);
            // 
            // buttonLCA7a
            // 
            this.buttonLCA7a.Location = new System.Drawing.Point(447, 379);
            this.buttonLCA7a.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7a.Name = "buttonLCA7a";
            this.buttonLCA7a.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA7a.TabIndex = 79;
            this.buttonLCA7a.Text = "Load cases";
            this.buttonLCA7a.UseVisualStyleBackColor = true;
            this.buttonLCA7a.Click += new System.EventHandler(this.buttonLCA7a_Click);
            // 
            // buttonLCA7b
            // 
            this.buttonLCA7b.Location = new System.Drawing.Point(447, 428);
            this.buttonLCA7b.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7b.Name = "buttonLCA7b";
            this.buttonLCA7b.Size = new System.Drawing.Size(144, 25);
            this.buttonLCA7b.TabIndex = 89;
            this.buttonLCA7b.Text = "Load cases";
            this.buttonLCA7b.UseVisualStyleBackColor = true;
            this.buttonLCA7b.Click += new System.EventHandler(this.buttonLCA7b_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 90000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.labelA1_static);
            this.groupBoxHarbour.Controls.Add(this.labelA2_static);
            this.groupBoxHarbour.Controls.Add(this.labelA3b_static);
            this.groupBoxHarbour.Controls.Add(this.labelA4_static);
            this.groupBoxHarbour.Controls.Add(this.labelA5a_static);
            this.groupBoxHarbour.Controls.Add(this.labelA6_static);
            this.groupBoxHarbour.Controls.Add(this.labelA7a_static);
            this.groupBoxHarbour.Controls.Add(this.labelA7b_static);
            this.groupBoxHarbour.Controls.Add(this.labelA8a_static);
            this.groupBoxHarbour.Controls.Add(this.labelA8b_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA1Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA2Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA3Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA4Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA5Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA6Sec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA7aSec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA7bSec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA8aSec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA8bSec_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA1Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA2Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA3Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA4Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA5Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA6Plan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA7aPlan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA7bPlan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA8aPlan_static);
            this.groupBoxHarbour.Controls.Add(this.pictureBoxA8bPlan_static);
            this.groupBoxHarbour.Controls.Add(this.labelStaticDraughtHeading);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA1_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA2_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA3_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA4_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA5_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA6_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA7a_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA7b_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA8a_static);
            this.groupBoxHarbour.Controls.Add(this.textDraughtA8b_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA1_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA2_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA3b_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA4_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA5a_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA6_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA7a_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA7b_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA8a_static);
            this.groupBoxHarbour.Controls.Add(this.buttonLCA8b_static);
            this.groupBoxHarbour.Location = new System.Drawing.Point(651, 10);
            this.groupBoxHarbour.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxHarbour.Size = new System.Drawing.Size(485, 584);
            this.groupBoxHarbour.TabIndex = 10;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Design load combination S  (On site conditions)";
            // 
            // labelA1_static
            // 
            this.labelA1_static.Location = new System.Drawing.Point(9, 90);
            this.labelA1_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA1_static.Name = "labelA1_static";
            this.labelA1_static.Size = new System.Drawing.Size(80, 20);
            this.labelA1_static.TabIndex = 111;
            this.labelA1_static.Text = "A1 static";
            this.labelA1_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA2_static
            // 
            this.labelA2_static.Location = new System.Drawing.Point(9, 140);
            this.labelA2_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA2_static.Name = "labelA2_static";
            this.labelA2_static.Size = new System.Drawing.Size(80, 20);
            this.labelA2_static.TabIndex = 121;
            this.labelA2_static.Text = "A2 static";
            this.labelA2_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA3b_static
            // 
            this.labelA3b_static.Location = new System.Drawing.Point(9, 190);
            this.labelA3b_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA3b_static.Name = "labelA3b_static";
            this.labelA3b_static.Size = new System.Drawing.Size(80, 20);
            this.labelA3b_static.TabIndex = 131;
            this.labelA3b_static.Text = "A3b static";
            this.labelA3b_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA4_static
            // 
            this.labelA4_static.Location = new System.Drawing.Point(9, 240);
            this.labelA4_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA4_static.Name = "labelA4_static";
            this.labelA4_static.Size = new System.Drawing.Size(80, 20);
            this.labelA4_static.TabIndex = 141;
            this.labelA4_static.Text = "A4 static";
            this.labelA4_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA5a_static
            // 
            this.labelA5a_static.Location = new System.Drawing.Point(9, 290);
            this.labelA5a_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA5a_static.Name = "labelA5a_static";
            this.labelA5a_static.Size = new System.Drawing.Size(80, 20);
            this.labelA5a_static.TabIndex = 151;
            this.labelA5a_static.Text = "A5a static";
            this.labelA5a_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA6_static
            // 
            this.labelA6_static.Location = new System.Drawing.Point(9, 340);
            this.labelA6_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA6_static.Name = "labelA6_static";
            this.labelA6_static.Size = new System.Drawing.Size(80, 20);
            this.labelA6_static.TabIndex = 161;
            this.labelA6_static.Text = "A6 static";
            this.labelA6_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA7a_static
            // 
            this.labelA7a_static.Location = new System.Drawing.Point(9, 390);
            this.labelA7a_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7a_static.Name = "labelA7a_static";
            this.labelA7a_static.Size = new System.Drawing.Size(80, 20);
            this.labelA7a_static.TabIndex = 171;
            this.labelA7a_static.Text = "A7a static";
            this.labelA7a_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA7b_static
            // 
            this.labelA7b_static.Location = new System.Drawing.Point(9, 440);
            this.labelA7b_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA7b_static.Name = "labelA7b_static";
            this.labelA7b_static.Size = new System.Drawing.Size(80, 20);
            this.labelA7b_static.TabIndex = 181;
            this.labelA7b_static.Text = "A7b static";
            this.labelA7b_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA8a_static
            // 
            this.labelA8a_static.Location = new System.Drawing.Point(11, 490);
            this.labelA8a_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA8a_static.Name = "labelA8a_static";
            this.labelA8a_static.Size = new System.Drawing.Size(80, 20);
            this.labelA8a_static.TabIndex = 191;
            this.labelA8a_static.Text = "A8a_static";
            this.labelA8a_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelA8b_static
            // 
            this.labelA8b_static.Location = new System.Drawing.Point(11, 540);
            this.labelA8b_static.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelA8b_static.Name = "labelA8b_static";
            this.labelA8b_static.Size = new System.Drawing.Size(80, 20);
            this.labelA8b_static.TabIndex = 201;
            this.labelA8b_static.Text = "A8b_static";
            this.labelA8b_static.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxA1Sec_static
            // 
            this.pictureBoxA1Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Sec.Image")));
            this.pictureBoxA1Sec_static.Location = new System.Drawing.Point(97, 80);
            this.pictureBoxA1Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Sec_static.Name = "pictureBoxA1Sec_static";
            this.pictureBoxA1Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA1Sec_static.TabIndex = 112;
            this.pictureBoxA1Sec_static.TabStop = false;
            // 
            // pictureBoxA2Sec_static
            // 
            this.pictureBoxA2Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Sec.Image")));
            this.pictureBoxA2Sec_static.Location = new System.Drawing.Point(97, 130);
            this.pictureBoxA2Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Sec_static.Name = "pictureBoxA2Sec_static";
            this.pictureBoxA2Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA2Sec_static.TabIndex = 122;
            this.pictureBoxA2Sec_static.TabStop = false;
            // 
            // pictureBoxA3Sec_static
            // 
            this.pictureBoxA3Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Sec.Image")));
            this.pictureBoxA3Sec_static.Location = new System.Drawing.Point(97, 180);
            this.pictureBoxA3Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Sec_static.Name = "pictureBoxA3Sec_static";
            this.pictureBoxA3Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA3Sec_static.TabIndex = 132;
            this.pictureBoxA3Sec_static.TabStop = false;
            // 
            // pictureBoxA4Sec_static
            // 
            this.pictureBoxA4Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Sec.Image")));
            this.pictureBoxA4Sec_static.Location = new System.Drawing.Point(97, 230);
            this.pictureBoxA4Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Sec_static.Name = "pictureBoxA4Sec_static";
            this.pictureBoxA4Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA4Sec_static.TabIndex = 142;
            this.pictureBoxA4Sec_static.TabStop = false;
            // 
            // pictureBoxA5Sec_static
            // 
            this.pictureBoxA5Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Sec.Image")));
            this.pictureBoxA5Sec_static.Location = new System.Drawing.Point(97, 280);
            this.pictureBoxA5Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Sec_static.Name = "pictureBoxA5Sec_static";
            this.pictureBoxA5Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA5Sec_static.TabIndex = 152;
            this.pictureBoxA5Sec_static.TabStop = false;
            // 
            // pictureBoxA6Sec_static
            // 
            this.pictureBoxA6Sec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Sec.Image")));
            this.pictureBoxA6Sec_static.Location = new System.Drawing.Point(97, 330);
            this.pictureBoxA6Sec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Sec_static.Name = "pictureBoxA6Sec_static";
            this.pictureBoxA6Sec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA6Sec_static.TabIndex = 162;
            this.pictureBoxA6Sec_static.TabStop = false;
            // 
            // pictureBoxA7aSec_static
            // 
            this.pictureBoxA7aSec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aSec.Image")));
            this.pictureBoxA7aSec_static.Location = new System.Drawing.Point(97, 380);
            this.pictureBoxA7aSec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aSec_static.Name = "pictureBoxA7aSec_static";
            this.pictureBoxA7aSec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7aSec_static.TabIndex = 172;
            this.pictureBoxA7aSec_static.TabStop = false;
            // 
            // pictureBoxA7bSec_static
            // 
            this.pictureBoxA7bSec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bSec.Image")));
            this.pictureBoxA7bSec_static.Location = new System.Drawing.Point(97, 430);
            this.pictureBoxA7bSec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bSec_static.Name = "pictureBoxA7bSec_static";
            this.pictureBoxA7bSec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA7bSec_static.TabIndex = 182;
            this.pictureBoxA7bSec_static.TabStop = false;
            // 
            // pictureBoxA8aSec_static
            // 
            this.pictureBoxA8aSec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12aSec.Image")));
            this.pictureBoxA8aSec_static.Location = new System.Drawing.Point(97, 480);
            this.pictureBoxA8aSec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8aSec_static.Name = "pictureBoxA8Sec";
            this.pictureBoxA8aSec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA8aSec_static.TabIndex = 192;
            this.pictureBoxA8aSec_static.TabStop = false;
            // 
            // pictureBoxA8bSec_static
            // 
            this.pictureBoxA8bSec_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12bSec.Image")));
            this.pictureBoxA8bSec_static.Location = new System.Drawing.Point(97, 530);
            this.pictureBoxA8bSec_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8bSec_static.Name = "pictureBoxA8Sec";
            this.pictureBoxA8bSec_static.Size = new System.Drawing.Size(59, 36);
            this.pictureBoxA8bSec_static.TabIndex = 202;
            this.pictureBoxA8bSec_static.TabStop = false;
            // 
            // pictureBoxA1Plan_static
            // 
            this.pictureBoxA1Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA1Plan.Image")));
            this.pictureBoxA1Plan_static.Location = new System.Drawing.Point(171, 80);
            this.pictureBoxA1Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA1Plan_static.Name = "pictureBoxA1Plan_static";
            this.pictureBoxA1Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA1Plan_static.TabIndex = 113;
            this.pictureBoxA1Plan_static.TabStop = false;
            // 
            // pictureBoxA2Plan_static
            // 
            this.pictureBoxA2Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA2Plan.Image")));
            this.pictureBoxA2Plan_static.Location = new System.Drawing.Point(171, 130);
            this.pictureBoxA2Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA2Plan_static.Name = "pictureBoxA2Plan_static";
            this.pictureBoxA2Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA2Plan_static.TabIndex = 123;
            this.pictureBoxA2Plan_static.TabStop = false;
            // 
            // pictureBoxA3Plan_static
            // 
            this.pictureBoxA3Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA3Plan.Image")));
            this.pictureBoxA3Plan_static.Location = new System.Drawing.Point(171, 180);
            this.pictureBoxA3Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA3Plan_static.Name = "pictureBoxA3Plan_static";
            this.pictureBoxA3Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA3Plan_static.TabIndex = 133;
            this.pictureBoxA3Plan_static.TabStop = false;
            // 
            // pictureBoxA4Plan_static
            // 
            this.pictureBoxA4Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA4Plan.Image")));
            this.pictureBoxA4Plan_static.Location = new System.Drawing.Point(171, 230);
            this.pictureBoxA4Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA4Plan_static.Name = "pictureBoxA4Plan_static";
            this.pictureBoxA4Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA4Plan_static.TabIndex = 143;
            this.pictureBoxA4Plan_static.TabStop = false;
            // 
            // pictureBoxA5Plan_static
            // 
            this.pictureBoxA5Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA5Plan.Image")));
            this.pictureBoxA5Plan_static.Location = new System.Drawing.Point(171, 280);
            this.pictureBoxA5Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA5Plan_static.Name = "pictureBoxA5Plan_static";
            this.pictureBoxA5Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA5Plan_static.TabIndex = 153;
            this.pictureBoxA5Plan_static.TabStop = false;
            // 
            // pictureBoxA6Plan_static
            // 
            this.pictureBoxA6Plan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA6Plan.Image")));
            this.pictureBoxA6Plan_static.Location = new System.Drawing.Point(171, 330);
            this.pictureBoxA6Plan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA6Plan_static.Name = "pictureBoxA6Plan_static";
            this.pictureBoxA6Plan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA6Plan_static.TabIndex = 163;
            this.pictureBoxA6Plan_static.TabStop = false;
            // 
            // pictureBoxA7aPlan_static
            // 
            this.pictureBoxA7aPlan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7aPlan.Image")));
            this.pictureBoxA7aPlan_static.Location = new System.Drawing.Point(171, 380);
            this.pictureBoxA7aPlan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7aPlan_static.Name = "pictureBoxA7aPlan_static";
            this.pictureBoxA7aPlan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7aPlan_static.TabIndex = 173;
            this.pictureBoxA7aPlan_static.TabStop = false;
            // 
            // pictureBoxA7bPlan_static
            // 
            this.pictureBoxA7bPlan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA7bPlan.Image")));
            this.pictureBoxA7bPlan_static.Location = new System.Drawing.Point(171, 430);
            this.pictureBoxA7bPlan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA7bPlan_static.Name = "pictureBoxA7bPlan_static";
            this.pictureBoxA7bPlan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA7bPlan_static.TabIndex = 183;
            this.pictureBoxA7bPlan_static.TabStop = false;
            // 
            // pictureBoxA8aPlan_static
            // 
            this.pictureBoxA8aPlan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12aPlan.Image")));
            this.pictureBoxA8aPlan_static.Location = new System.Drawing.Point(171, 480);
            this.pictureBoxA8aPlan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8aPlan_static.Name = "pictureBoxA8aPlan_static";
            this.pictureBoxA8aPlan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA8aPlan_static.TabIndex = 193;
            this.pictureBoxA8aPlan_static.TabStop = false;
            // 
            // pictureBoxA8bPlan_static
            // 
            this.pictureBoxA8bPlan_static.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxA12bPlan.Image")));
            this.pictureBoxA8bPlan_static.Location = new System.Drawing.Point(171, 530);
            this.pictureBoxA8bPlan_static.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxA8bPlan_static.Name = "pictureBoxA8bPlan_static";
            this.pictureBoxA8bPlan_static.Size = new System.Drawing.Size(89, 36);
            this.pictureBoxA8bPlan_static.TabIndex = 203;
            this.pictureBoxA8bPlan_static.TabStop = false;
            // 
            // labelStaticDraughtHeading
            // 
            this.labelStaticDraughtHeading.Location = new System.Drawing.Point(267, 30);
            this.labelStaticDraughtHeading.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelStaticDraughtHeading.Name = "labelStaticDraughtHeading";
            this.labelStaticDraughtHeading.Size = new System.Drawing.Size(71, 39);
            this.labelStaticDraughtHeading.TabIndex = 105;
            this.labelStaticDraughtHeading.Text = "Draught (m)";
            this.labelStaticDraughtHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textDraughtA1_static
            // 
            this.textDraughtA1_static.Location = new System.Drawing.Point(278, 90);
            this.textDraughtA1_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA1_static.Name = "textDraughtA1_static";
            this.textDraughtA1_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA1_static.TabIndex = 115;
            this.textDraughtA1_static.Text = "1/4Tsc";
            // 
            // textDraughtA2_static
            // 
            this.textDraughtA2_static.Location = new System.Drawing.Point(278, 140);
            this.textDraughtA2_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA2_static.Name = "textDraughtA2_static";
            this.textDraughtA2_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA2_static.TabIndex = 125;
            this.textDraughtA2_static.Text = "1/4Tsc";
            // 
            // textDraughtA3_static
            // 
            this.textDraughtA3_static.Location = new System.Drawing.Point(278, 190);
            this.textDraughtA3_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA3_static.Name = "textDraughtA3b_static";
            this.textDraughtA3_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA3_static.TabIndex = 135;
            this.textDraughtA3_static.Text = "0.7Tsc";
            // 
            // textDraughtA4_static
            // 
            this.textDraughtA4_static.Location = new System.Drawing.Point(278, 240);
            this.textDraughtA4_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA4_static.Name = "textDraughtA4_static";
            this.textDraughtA4_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA4_static.TabIndex = 145;
            this.textDraughtA4_static.Text = "1/3Tsc";
            // 
            // textDraughtA5_static
            // 
            this.textDraughtA5_static.Location = new System.Drawing.Point(278, 290);
            this.textDraughtA5_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA5_static.Name = "textDraughtA5a_static";
            this.textDraughtA5_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA5_static.TabIndex = 155;
            this.textDraughtA5_static.Text = "1/3Tsc";
            // 
            // textDraughtA6_static
            // 
            this.textDraughtA6_static.Location = new System.Drawing.Point(278, 340);
            this.textDraughtA6_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA6_static.Name = "textDraughtA6_static";
            this.textDraughtA6_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA6_static.TabIndex = 165;
            this.textDraughtA6_static.Text = "0.65Tsc";
            // 
            // textDraughtA7a_static
            // 
            this.textDraughtA7a_static.Location = new System.Drawing.Point(278, 390);
            this.textDraughtA7a_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7a_static.Name = "textDraughtA7a_static";
            this.textDraughtA7a_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7a_static.TabIndex = 175;
            this.textDraughtA7a_static.Text = "Tsc";
            // 
            // textDraughtA7b_static
            // 
            this.textDraughtA7b_static.Location = new System.Drawing.Point(278, 440);
            this.textDraughtA7b_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA7b_static.Name = "textDraughtA7b_static";
            this.textDraughtA7b_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA7b_static.TabIndex = 185;
            this.textDraughtA7b_static.Text = "Tsc";
            // 
            // textDraughtA8a_static
            // 
            this.textDraughtA8a_static.Location = new System.Drawing.Point(278, 490);
            this.textDraughtA8a_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA8a_static.Name = "textDraughtA8a_static";
            this.textDraughtA8a_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA8a_static.TabIndex = 195;
            // 
            // textDraughtA8b_static
            // 
            this.textDraughtA8b_static.Location = new System.Drawing.Point(278, 540);
            this.textDraughtA8b_static.Margin = new System.Windows.Forms.Padding(4);
            this.textDraughtA8b_static.Name = "textDraughtA8b_static";
            this.textDraughtA8b_static.Size = new System.Drawing.Size(59, 22);
            this.textDraughtA8b_static.TabIndex = 205;
            // 
            // buttonLCA1_static
            // 
            this.buttonLCA1_static.Location = new System.Drawing.Point(346, 90);
            this.buttonLCA1_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA1_static.Name = "buttonLCA1_static";
            this.buttonLCA1_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA1_static.TabIndex = 119;
            this.buttonLCA1_static.Text = "Conditions";
            this.buttonLCA1_static.UseVisualStyleBackColor = true;
            this.buttonLCA1_static.Click += new System.EventHandler(this.buttonLCA1_static_Click);
            // 
            // buttonLCA2_static
            // 
            this.buttonLCA2_static.Location = new System.Drawing.Point(346, 140);
            this.buttonLCA2_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA2_static.Name = "buttonLCA2_static";
            this.buttonLCA2_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA2_static.TabIndex = 129;
            this.buttonLCA2_static.Text = "Conditions";
            this.buttonLCA2_static.UseVisualStyleBackColor = true;
            this.buttonLCA2_static.Click += new System.EventHandler(this.buttonLCA2_static_Click);
            // 
            // buttonLCA3b_static
            // 
            this.buttonLCA3b_static.Location = new System.Drawing.Point(346, 190);
            this.buttonLCA3b_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA3b_static.Name = "buttonLCA3b_static";
            this.buttonLCA3b_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA3b_static.TabIndex = 139;
            this.buttonLCA3b_static.Text = "Conditions";
            this.buttonLCA3b_static.UseVisualStyleBackColor = true;
            this.buttonLCA3b_static.Click += new System.EventHandler(this.buttonLCA3_static_Click);
            // 
            // buttonLCA4_static
            // 
            this.buttonLCA4_static.Location = new System.Drawing.Point(346, 240);
            this.buttonLCA4_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA4_static.Name = "buttonLCA4_static";
            this.buttonLCA4_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA4_static.TabIndex = 149;
            this.buttonLCA4_static.Text = "Conditions";
            this.buttonLCA4_static.UseVisualStyleBackColor = true;
            this.buttonLCA4_static.Click += new System.EventHandler(this.buttonLCA4_static_Click);
            // 
            // buttonLCA5a_static
            // 
            this.buttonLCA5a_static.Location = new System.Drawing.Point(346, 290);
            this.buttonLCA5a_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA5a_static.Name = "buttonLCA5a_static";
            this.buttonLCA5a_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA5a_static.TabIndex = 159;
            this.buttonLCA5a_static.Text = "Conditions";
            this.buttonLCA5a_static.UseVisualStyleBackColor = true;
            this.buttonLCA5a_static.Click += new System.EventHandler(this.buttonLCA5_static_Click);
            // 
            // buttonLCA6_static
            // 
            this.buttonLCA6_static.Location = new System.Drawing.Point(346, 340);
            this.buttonLCA6_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA6_static.Name = "buttonLCA6_static";
            this.buttonLCA6_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA6_static.TabIndex = 169;
            this.buttonLCA6_static.Text = "Conditions";
            this.buttonLCA6_static.UseVisualStyleBackColor = true;
            this.buttonLCA6_static.Click += new System.EventHandler(this.buttonLCA6_static_Click);
            // 
            // buttonLCA7a_static
            // 
            this.buttonLCA7a_static.Location = new System.Drawing.Point(346, 390);
            this.buttonLCA7a_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7a_static.Name = "buttonLCA7a_static";
            this.buttonLCA7a_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA7a_static.TabIndex = 179;
            this.buttonLCA7a_static.Text = "Conditions";
            this.buttonLCA7a_static.UseVisualStyleBackColor = true;
            this.buttonLCA7a_static.Click += new System.EventHandler(this.buttonLCA7a_static_Click);
            // 
            // buttonLCA7b_static
            // 
            this.buttonLCA7b_static.Location = new System.Drawing.Point(346, 440);
            this.buttonLCA7b_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA7b_static.Name = "buttonLCA7b_static";
            this.buttonLCA7b_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA7b_static.TabIndex = 189;
            this.buttonLCA7b_static.Text = "Conditions";
            this.buttonLCA7b_static.UseVisualStyleBackColor = true;
            this.buttonLCA7b_static.Click += new System.EventHandler(this.buttonLCA7b_static_Click);
            // 
            // buttonLCA8a_static
            // 
            this.buttonLCA8a_static.Location = new System.Drawing.Point(346, 490);
            this.buttonLCA8a_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA8a_static.Name = "buttonLCA8a_static";
            this.buttonLCA8a_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA8a_static.TabIndex = 199;
            this.buttonLCA8a_static.Text = "Conditions";
            this.buttonLCA8a_static.UseVisualStyleBackColor = true;
            this.buttonLCA8a_static.Click += new System.EventHandler(this.buttonLCA8a_static_Click);
            // 
            // buttonLCA8b_static
            // 
            this.buttonLCA8b_static.Location = new System.Drawing.Point(346, 540);
            this.buttonLCA8b_static.Margin = new System.Windows.Forms.Padding(4);
            this.buttonLCA8b_static.Name = "buttonLCA8b_static";
            this.buttonLCA8b_static.Size = new System.Drawing.Size(120, 25);
            this.buttonLCA8b_static.TabIndex = 209;
            this.buttonLCA8b_static.Text = "Conditions";
            this.buttonLCA8b_static.UseVisualStyleBackColor = true;
            this.buttonLCA8b_static.Click += new System.EventHandler(this.buttonLCA8b_static_Click);
            // 
            // groupBoxDensity
            // 
            this.groupBoxDensity.Controls.Add(this.pictureBoxHelpDensity);
            this.groupBoxDensity.Controls.Add(this.textBallastDensity);
            this.groupBoxDensity.Controls.Add(this.textCargoDensity);
            this.groupBoxDensity.Controls.Add(this.labelBallastDensity);
            this.groupBoxDensity.Controls.Add(this.labelCargoDensity);
            this.groupBoxDensity.Location = new System.Drawing.Point(11, 505);
            this.groupBoxDensity.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxDensity.Name = "groupBoxDensity";
            this.groupBoxDensity.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxDensity.Size = new System.Drawing.Size(355, 58);
            this.groupBoxDensity.TabIndex = 250;
            this.groupBoxDensity.TabStop = false;
            this.groupBoxDensity.Text = "Density (t/m3)";
            // 
            // labelCargoDensity
            // 
            this.labelCargoDensity.AutoSize = true;
            this.labelCargoDensity.Location = new System.Drawing.Point(11, 30);
            this.labelCargoDensity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCargoDensity.Name = "labelCargoDensity";
            this.labelCargoDensity.Size = new System.Drawing.Size(46, 17);
            this.labelCargoDensity.TabIndex = 250;
            this.labelCargoDensity.Text = "Cargo";
            // 
            // textCargoDensity
            // 
            this.textCargoDensity.Location = new System.Drawing.Point(60, 25);
            this.textCargoDensity.Margin = new System.Windows.Forms.Padding(4);
            this.textCargoDensity.Name = "textCargoDensity";
            this.textCargoDensity.Size = new System.Drawing.Size(73, 22);
            this.textCargoDensity.TabIndex = 251;
            this.textCargoDensity.Text = "1.025";
            // 
            // labelBallastDensity
            // 
            this.labelBallastDensity.AutoSize = true;
            this.labelBallastDensity.Location = new System.Drawing.Point(162, 28);
            this.labelBallastDensity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelBallastDensity.Name = "labelBallastDensity";
            this.labelBallastDensity.Size = new System.Drawing.Size(40, 17);
            this.labelBallastDensity.TabIndex = 252;
            this.labelBallastDensity.Text = "Ballast";
            // 
            // textBallastDensity
            // 
            this.textBallastDensity.Location = new System.Drawing.Point(231, 25);
            this.textBallastDensity.Margin = new System.Windows.Forms.Padding(4);
            this.textBallastDensity.Name = "textBallastDensity";
            this.textBallastDensity.Size = new System.Drawing.Size(73, 22);
            this.textBallastDensity.TabIndex = 253;
            this.textBallastDensity.Text = "1.025";
            // 
            // pictureBoxHelpDensity
            // 
            this.pictureBoxHelpDensity.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDensity.Image")));
            this.pictureBoxHelpDensity.Location = new System.Drawing.Point(319, 26);
            this.pictureBoxHelpDensity.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxHelpDensity.Name = "pictureBoxHelpDensity";
            this.pictureBoxHelpDensity.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpDensity.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpDensity.TabIndex = 254;
            this.pictureBoxHelpDensity.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpDensity, "Help for density (actual text specified in code)");
            // 
            // groupBoxSettingPressure
            // 
            this.groupBoxSettingPressure.Controls.Add(this.labelCargoPressure);
            this.groupBoxSettingPressure.Controls.Add(this.textSettingPressureCargo);
            this.groupBoxSettingPressure.Location = new System.Drawing.Point(375, 505);
            this.groupBoxSettingPressure.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
            this.groupBoxSettingPressure.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxSettingPressure.Size = new System.Drawing.Size(256, 58);
            this.groupBoxSettingPressure.TabIndex = 270;
            this.groupBoxSettingPressure.TabStop = false;
            this.groupBoxSettingPressure.Text = "Setting pressure, Ppv (kN/m2)";
            // 
            // labelCargoPressure
            // 
            this.labelCargoPressure.AutoSize = true;
            this.labelCargoPressure.Location = new System.Drawing.Point(11, 31);
            this.labelCargoPressure.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCargoPressure.Name = "labelCargoPressure";
            this.labelCargoPressure.Size = new System.Drawing.Size(84, 17);
            this.labelCargoPressure.TabIndex = 271;
            this.labelCargoPressure.Text = "Cargo tanks";
            // 
            // textSettingPressureCargo
            // 
            this.textSettingPressureCargo.Location = new System.Drawing.Point(104, 27);
            this.textSettingPressureCargo.Margin = new System.Windows.Forms.Padding(4);
            this.textSettingPressureCargo.Name = "textSettingPressureCargo";
            this.textSettingPressureCargo.Size = new System.Drawing.Size(48, 22);
            this.textSettingPressureCargo.TabIndex = 272;
            this.textSettingPressureCargo.Text = "25";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(15, 575);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 300;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(135, 575);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 301;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Location = new System.Drawing.Point(255, 575);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 28);
            this.buttonSave.TabIndex = 302;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDefault.Location = new System.Drawing.Point(375, 575);
            this.buttonDefault.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(100, 28);
            this.buttonDefault.TabIndex = 303;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(495, 575);
            this.buttonBMTargets.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(139, 28);
            this.buttonBMTargets.TabIndex = 304;
            this.buttonBMTargets.Text = "BM target positions";
            this.buttonBMTargets.Click += new System.EventHandler(this.buttonBMTargets_Click);
            // 
            // FPSO_Design_2Bhd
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
            this.Name = _xmlFileTemplate;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FE loading combinations for oil tankers with two oil-tight  longitudinal bulkheads";
            this.groupBoxDensity.ResumeLayout(false);
            this.groupBoxDensity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Plan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aPlan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bPlan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8aPlan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8bPlan_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA1Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA2Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA3Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA4Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA5Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA6Sec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7aSec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA7bSec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8aSec_static)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxA8bSec_static)).EndInit();
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            this.groupBoxSettingPressure.ResumeLayout(false);
            this.groupBoxSettingPressure.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
