namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    partial class RV5_Design_ContainerGasFuel
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RV5_Design_ContainerGasFuel));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBoxPlanST1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST1a = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST2a = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST2b = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST4 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST5 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST6 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST7 = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST8a = new System.Windows.Forms.PictureBox();
            this.pictureBoxPlanST8b = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST1a = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST2a = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST2b = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST5 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST4 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST6 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST7 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST8a = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecST8b = new System.Windows.Forms.PictureBox();
            this.labelDescriptionHeading = new System.Windows.Forms.Label();
            this.textDescriptionST1 = new System.Windows.Forms.TextBox();
            this.textDescriptionST1a = new System.Windows.Forms.TextBox();
            this.textDescriptionST2 = new System.Windows.Forms.TextBox();
            this.textDescriptionST2a = new System.Windows.Forms.TextBox();
            this.textDescriptionST2b = new System.Windows.Forms.TextBox();
            this.textDescriptionST3 = new System.Windows.Forms.TextBox();
            this.textDescriptionST4 = new System.Windows.Forms.TextBox();
            this.textDescriptionST6 = new System.Windows.Forms.TextBox();
            this.textDescriptionST5 = new System.Windows.Forms.TextBox();
            this.textDescriptionST7 = new System.Windows.Forms.TextBox();
            this.textDescriptionST8a = new System.Windows.Forms.TextBox();
            this.textDescriptionST8b = new System.Windows.Forms.TextBox();
            this.pictureBoxHelpST3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST4 = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST5 = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST6 = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST7 = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST8a = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelpST8b = new System.Windows.Forms.PictureBox();
            this.textDraughtLC1 = new System.Windows.Forms.TextBox();
            this.textDraughtLC2 = new System.Windows.Forms.TextBox();
            this.textDraughtLC3 = new System.Windows.Forms.TextBox();
            this.textDraughtLC4 = new System.Windows.Forms.TextBox();
            this.textDraughtLC5 = new System.Windows.Forms.TextBox();
            this.textDraughtLC6 = new System.Windows.Forms.TextBox();
            this.textDraughtLC7 = new System.Windows.Forms.TextBox();
            this.textDraughtLC8 = new System.Windows.Forms.TextBox();
            this.textDraughtLC9 = new System.Windows.Forms.TextBox();
            this.textDraughtLC10 = new System.Windows.Forms.TextBox();
            this.textDraughtLC11 = new System.Windows.Forms.TextBox();
            this.textDraughtLC12 = new System.Windows.Forms.TextBox();
            this.textKrLC1 = new System.Windows.Forms.TextBox();
            this.textKrLC2 = new System.Windows.Forms.TextBox();
            this.textKrLC3 = new System.Windows.Forms.TextBox();
            this.textKrLC4 = new System.Windows.Forms.TextBox();
            this.textKrLC5 = new System.Windows.Forms.TextBox();
            this.textKrLC6 = new System.Windows.Forms.TextBox();
            this.textKrLC7 = new System.Windows.Forms.TextBox();
            this.textKrLC8 = new System.Windows.Forms.TextBox();
            this.textKrLC9 = new System.Windows.Forms.TextBox();
            this.textKrLC10 = new System.Windows.Forms.TextBox();
            this.textKrLC11 = new System.Windows.Forms.TextBox();
            this.textKrLC12 = new System.Windows.Forms.TextBox();
            this.textGMLC1 = new System.Windows.Forms.TextBox();
            this.textGMLC2 = new System.Windows.Forms.TextBox();
            this.textGMLC3 = new System.Windows.Forms.TextBox();
            this.textGMLC4 = new System.Windows.Forms.TextBox();
            this.textGMLC5 = new System.Windows.Forms.TextBox();
            this.textGMLC6 = new System.Windows.Forms.TextBox();
            this.textGMLC7 = new System.Windows.Forms.TextBox();
            this.textGMLC8 = new System.Windows.Forms.TextBox();
            this.textGMLC9 = new System.Windows.Forms.TextBox();
            this.textGMLC10 = new System.Windows.Forms.TextBox();
            this.textGMLC11 = new System.Windows.Forms.TextBox();
            this.textGMLC12 = new System.Windows.Forms.TextBox();
            this.buttonLC1 = new System.Windows.Forms.Button();
            this.buttonLC2 = new System.Windows.Forms.Button();
            this.buttonLC3 = new System.Windows.Forms.Button();
            this.buttonLC4 = new System.Windows.Forms.Button();
            this.buttonLC5 = new System.Windows.Forms.Button();
            this.buttonLC6 = new System.Windows.Forms.Button();
            this.buttonLC7 = new System.Windows.Forms.Button();
            this.buttonLC8 = new System.Windows.Forms.Button();
            this.buttonLC9 = new System.Windows.Forms.Button();
            this.buttonLC10 = new System.Windows.Forms.Button();
            this.buttonLC11 = new System.Windows.Forms.Button();
            this.buttonLC12 = new System.Windows.Forms.Button();
            this.groupBoxContainersInHold = new System.Windows.Forms.GroupBox();
            this.unitContainerWeight20ftHold = new System.Windows.Forms.Label();
            this.textContainerWeight20ftHold = new System.Windows.Forms.TextBox();
            this.labelContainerWeight20ftHold = new System.Windows.Forms.Label();
            this.textContainersInStackHoldOther = new System.Windows.Forms.TextBox();
            this.labelContainersInStackHoldOther = new System.Windows.Forms.Label();
            this.textContainersInStackHoldFOBay = new System.Windows.Forms.TextBox();
            this.comboContainerHeightHold = new System.Windows.Forms.ComboBox();
            this.labelContainerHeightHold = new System.Windows.Forms.Label();
            this.labelContainersInStackHoldFOBay = new System.Windows.Forms.Label();
            this.labelMaxStackWeightHfoHold = new System.Windows.Forms.Label();
            this.textMaxStackWeightHfoHold = new System.Windows.Forms.TextBox();
            this.unitMaxStackWeightHfoHold = new System.Windows.Forms.Label();
            this.labelMaxStackWeight20ftHold = new System.Windows.Forms.Label();
            this.textMaxStackWeight20ftHold = new System.Windows.Forms.TextBox();
            this.unitMaxStackWeight20ftHold = new System.Windows.Forms.Label();
            this.groupBoxContainersOnDeck = new System.Windows.Forms.GroupBox();
            this.labelUnitMaxStackWeight20p40ftDeck = new System.Windows.Forms.Label();
            this.labelMaxStackWeight20p40ftDeck = new System.Windows.Forms.Label();
            this.textMaxStackWeight20p40ftDeck = new System.Windows.Forms.TextBox();
            this.labelUnitMaxStackWeight40ftDeck = new System.Windows.Forms.Label();
            this.labelUnitMaxStackWeight20ftDeck = new System.Windows.Forms.Label();
            this.labelMaxStackWeight40ftDeck = new System.Windows.Forms.Label();
            this.checkMixedStowageDeck = new System.Windows.Forms.CheckBox();
            this.textMaxStackWeight40ftDeck = new System.Windows.Forms.TextBox();
            this.textMaxStackWeight20ftDeck = new System.Windows.Forms.TextBox();
            this.labelMaxStackWeight20ftDeck = new System.Windows.Forms.Label();
            this.textStacksInWidthDeck = new System.Windows.Forms.TextBox();
            this.labelStacksInWidthDeck = new System.Windows.Forms.Label();
            this.textContainersInStackDeck = new System.Windows.Forms.TextBox();
            this.comboContainerHeightDeck = new System.Windows.Forms.ComboBox();
            this.labelContainerHeightDeck = new System.Windows.Forms.Label();
            this.labelContainersInStackDeck = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.labelLC1 = new System.Windows.Forms.Label();
            this.labelLC2 = new System.Windows.Forms.Label();
            this.labelLC3 = new System.Windows.Forms.Label();
            this.labelLC4 = new System.Windows.Forms.Label();
            this.labelLC5 = new System.Windows.Forms.Label();
            this.labelLC6 = new System.Windows.Forms.Label();
            this.labelLC7 = new System.Windows.Forms.Label();
            this.labelLC8 = new System.Windows.Forms.Label();
            this.labelLC9 = new System.Windows.Forms.Label();
            this.labelLC10 = new System.Windows.Forms.Label();
            this.labelLC11 = new System.Windows.Forms.Label();
            this.labelLC12 = new System.Windows.Forms.Label();
            this.labelHeelAngleST6 = new System.Windows.Forms.Label();
            this.labelHeelAngleST7 = new System.Windows.Forms.Label();
            this.labelHeelAngleST8a = new System.Windows.Forms.Label();
            this.labelHeelAngleST8b = new System.Windows.Forms.Label();
            this.textHeelAngleLC9 = new System.Windows.Forms.TextBox();
            this.textHeelAngleLC10 = new System.Windows.Forms.TextBox();
            this.textHeelAngleLC11 = new System.Windows.Forms.TextBox();
            this.textHeelAngleLC12 = new System.Windows.Forms.TextBox();
            this.groupBoxFuelGas = new System.Windows.Forms.GroupBox();
            this.textFuelGasDensity = new System.Windows.Forms.TextBox();
            this.textFuelGasVapourP = new System.Windows.Forms.TextBox();
            this.labelFuelGasDensity = new System.Windows.Forms.Label();
            this.labelFuelGasVapourP = new System.Windows.Forms.Label();
            this.labelGasDensityUnit = new System.Windows.Forms.Label();
            this.labelVapourPresUnit = new System.Windows.Forms.Label();
            this.labelNoteForHeeledDraught = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBoxContainersInHold.SuspendLayout();
            this.groupBoxContainersOnDeck.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST1a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2b).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST8a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST8b).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST1a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2b).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST8a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST8b).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST8a).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST8b).BeginInit();
            this.groupBoxFuelGas.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(514, 700);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 260;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(595, 700);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 261;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Location = new System.Drawing.Point(676, 700);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 262;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(LpCount, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "LC";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Loading pattern";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(350, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 38);
            this.label3.TabIndex = 6;
            this.label3.Text = "Draught (m)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(418, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 38);
            this.label4.TabIndex = 7;
            this.label4.Text = "Kr (m)";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(468, 11);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 38);
            this.label5.TabIndex = 8;
            this.label5.Text = "GM (m)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelLC1
            // 
            this.labelLC1.AutoSize = true;
            this.labelLC1.Location = new System.Drawing.Point(LpCount, 65);
            this.labelLC1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC1.Name = "labelLC1";
            this.labelLC1.Size = new System.Drawing.Size(37, 13);
            this.labelLC1.TabIndex = 10;
            this.labelLC1.Text = "ST1";
            // 
            // labelLC2
            // 
            this.labelLC2.AutoSize = true;
            this.labelLC2.Location = new System.Drawing.Point(LpCount, 118);
            this.labelLC2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC2.Name = "labelLC2";
            this.labelLC2.Size = new System.Drawing.Size(37, 13);
            this.labelLC2.TabIndex = 20;
            this.labelLC2.Text = "ST1a";
            // 
            // labelLC3
            // 
            this.labelLC3.AutoSize = true;
            this.labelLC3.Location = new System.Drawing.Point(LpCount, 171);
            this.labelLC3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC3.Name = "labelLC3";
            this.labelLC3.Size = new System.Drawing.Size(37, 13);
            this.labelLC3.TabIndex = 30;
            this.labelLC3.Text = "ST2";
            // 
            // labelLC4
            // 
            this.labelLC4.AutoSize = true;
            this.labelLC4.Location = new System.Drawing.Point(LpCount, 224);
            this.labelLC4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC4.Name = "labelLC4";
            this.labelLC4.Size = new System.Drawing.Size(37, 13);
            this.labelLC4.TabIndex = 40;
            this.labelLC4.Text = "ST2a";
            // 
            // labelLC5
            // 
            this.labelLC5.AutoSize = true;
            this.labelLC5.Location = new System.Drawing.Point(LpCount, 277);
            this.labelLC5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC5.Name = "labelLC5";
            this.labelLC5.Size = new System.Drawing.Size(37, 13);
            this.labelLC5.TabIndex = 50;
            this.labelLC5.Text = "ST2b";
            // 
            // labelLC6
            // 
            this.labelLC6.AutoSize = true;
            this.labelLC6.Location = new System.Drawing.Point(LpCount, 330);
            this.labelLC6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC6.Name = "labelLC6";
            this.labelLC6.Size = new System.Drawing.Size(37, 13);
            this.labelLC6.TabIndex = 60;
            this.labelLC6.Text = "ST3";
            // 
            // labelLC7
            // 
            this.labelLC7.AutoSize = true;
            this.labelLC7.Location = new System.Drawing.Point(LpCount, 383);
            this.labelLC7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC7.Name = "labelLC7";
            this.labelLC7.Size = new System.Drawing.Size(37, 13);
            this.labelLC7.TabIndex = 70;
            this.labelLC7.Text = "ST4";
            // 
            // labelLC8
            // 
            this.labelLC8.AutoSize = true;
            this.labelLC8.Location = new System.Drawing.Point(LpCount, 436);
            this.labelLC8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC8.Name = "labelLC8";
            this.labelLC8.Size = new System.Drawing.Size(37, 13);
            this.labelLC8.TabIndex = 80;
            this.labelLC8.Text = "ST5";
            // 
            // labelLC9
            // 
            this.labelLC9.AutoSize = true;
            this.labelLC9.Location = new System.Drawing.Point(LpCount, 489);
            this.labelLC9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC9.Name = "labelLC9";
            this.labelLC9.Size = new System.Drawing.Size(28, 13);
            this.labelLC9.TabIndex = 90;
            this.labelLC9.Text = "ST6";
            // 
            // labelLC10
            // 
            this.labelLC10.AutoSize = true;
            this.labelLC10.Location = new System.Drawing.Point(LpCount, 542);
            this.labelLC10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC10.Name = "labelLC10";
            this.labelLC10.Size = new System.Drawing.Size(28, 13);
            this.labelLC10.TabIndex = 100;
            this.labelLC10.Text = "ST7";
            // 
            // labelLC11
            // 
            this.labelLC11.AutoSize = true;
            this.labelLC11.Location = new System.Drawing.Point(LpCount, 595);
            this.labelLC11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC11.Name = "labelLC11";
            this.labelLC11.Size = new System.Drawing.Size(28, 13);
            this.labelLC11.TabIndex = 110;
            this.labelLC11.Text = "ST8a";
            // 
            // labelLC12
            // 
            this.labelLC12.AutoSize = true;
            this.labelLC12.Location = new System.Drawing.Point(LpCount, 648);
            this.labelLC12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLC12.Name = "labelLC12";
            this.labelLC12.Size = new System.Drawing.Size(28, 13);
            this.labelLC12.TabIndex = 120;
            this.labelLC12.Text = "ST8b";
            // 
            // textDraughtLC1
            // 
            this.textDraughtLC1.Location = new System.Drawing.Point(350, 60);
            this.textDraughtLC1.Name = "textDraughtLC1";
            this.textDraughtLC1.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC1.TabIndex = 14;
            // 
            // textDraughtLC2
            // 
            this.textDraughtLC2.Location = new System.Drawing.Point(350, 113);
            this.textDraughtLC2.Name = "textDraughtLC2";
            this.textDraughtLC2.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC2.TabIndex = 24;
            // 
            // textDraughtLC3
            // 
            this.textDraughtLC3.Location = new System.Drawing.Point(350, 166);
            this.textDraughtLC3.Name = "textDraughtLC3";
            this.textDraughtLC3.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC3.TabIndex = 34;
            // 
            // textDraughtLC4
            // 
            this.textDraughtLC4.Location = new System.Drawing.Point(350, 219);
            this.textDraughtLC4.Name = "textDraughtLC4";
            this.textDraughtLC4.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC4.TabIndex = 44;
            // 
            // textDraughtLC5
            // 
            this.textDraughtLC5.Location = new System.Drawing.Point(350, 272);
            this.textDraughtLC5.Name = "textDraughtLC5";
            this.textDraughtLC5.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC5.TabIndex = 54;
            // 
            // textDraughtLC6
            // 
            this.textDraughtLC6.Location = new System.Drawing.Point(350, 325);
            this.textDraughtLC6.Name = "textDraughtLC6";
            this.textDraughtLC6.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC6.TabIndex = 64;
            // 
            // textDraughtLC7
            // 
            this.textDraughtLC7.Location = new System.Drawing.Point(350, 378);
            this.textDraughtLC7.Name = "textDraughtLC7";
            this.textDraughtLC7.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC7.TabIndex = 74;
            // 
            // textDraughtLC8
            // 
            this.textDraughtLC8.Location = new System.Drawing.Point(350, 431);
            this.textDraughtLC8.Name = "textDraughtLC8";
            this.textDraughtLC8.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC8.TabIndex = 84;
            // 
            // textDraughtLC9
            // 
            this.textDraughtLC9.Location = new System.Drawing.Point(350, 484);
            this.textDraughtLC9.Name = "textDraughtLC9";
            this.textDraughtLC9.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC9.TabIndex = 94;
            // 
            // textDraughtLC10
            // 
            this.textDraughtLC10.Location = new System.Drawing.Point(350, 537);
            this.textDraughtLC10.Name = "textDraughtLC10";
            this.textDraughtLC10.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC10.TabIndex = 104;
            // 
            // textDraughtLC11
            // 
            this.textDraughtLC11.Location = new System.Drawing.Point(350, 590);
            this.textDraughtLC11.Name = "textDraughtLC11";
            this.textDraughtLC11.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC11.TabIndex = 114;
            // 
            // textDraughtLC12
            // 
            this.textDraughtLC12.Location = new System.Drawing.Point(350, 643);
            this.textDraughtLC12.Name = "textDraughtLC12";
            this.textDraughtLC12.Size = new System.Drawing.Size(49, 20);
            this.textDraughtLC12.TabIndex = 124;
            // 
            // textKrLC1
            // 
            this.textKrLC1.Location = new System.Drawing.Point(404, 60);
            this.textKrLC1.Name = "textKrLC1";
            this.textKrLC1.Size = new System.Drawing.Size(49, 20);
            this.textKrLC1.TabIndex = 15;
            // 
            // textKrLC2
            // 
            this.textKrLC2.Location = new System.Drawing.Point(404, 113);
            this.textKrLC2.Name = "textKrLC2";
            this.textKrLC2.Size = new System.Drawing.Size(49, 20);
            this.textKrLC2.TabIndex = 25;
            // 
            // textKrLC3
            // 
            this.textKrLC3.Enabled = false;
            this.textKrLC3.Location = new System.Drawing.Point(404, 166);
            this.textKrLC3.Name = "textKrLC3";
            this.textKrLC3.Size = new System.Drawing.Size(49, 20);
            this.textKrLC3.TabIndex = 35;
            // 
            // textKrLC4
            // 
            this.textKrLC4.Enabled = false;
            this.textKrLC4.Location = new System.Drawing.Point(404, 219);
            this.textKrLC4.Name = "textKrLC4";
            this.textKrLC4.Size = new System.Drawing.Size(49, 20);
            this.textKrLC4.TabIndex = 45;
            // 
            // textKrLC5
            // 
            this.textKrLC5.Enabled = false;
            this.textKrLC5.Location = new System.Drawing.Point(404, 272);
            this.textKrLC5.Name = "textKrLC5";
            this.textKrLC5.Size = new System.Drawing.Size(49, 20);
            this.textKrLC5.TabIndex = 55;
            // 
            // textKrLC6
            // 
            this.textKrLC6.Location = new System.Drawing.Point(404, 325);
            this.textKrLC6.Name = "textKrLC6";
            this.textKrLC6.Size = new System.Drawing.Size(49, 20);
            this.textKrLC6.TabIndex = 65;
            // 
            // textKrLC7
            // 
            this.textKrLC7.Location = new System.Drawing.Point(404, 378);
            this.textKrLC7.Name = "textKrLC7";
            this.textKrLC7.Size = new System.Drawing.Size(49, 20);
            this.textKrLC7.TabIndex = 75;
            // 
            // textKrLC8
            // 
            this.textKrLC8.Location = new System.Drawing.Point(404, 431);
            this.textKrLC8.Name = "textKrLC8";
            this.textKrLC8.Size = new System.Drawing.Size(49, 20);
            this.textKrLC8.TabIndex = 85;
            // 
            // textKrLC9
            // 
            this.textKrLC9.Enabled = false;
            this.textKrLC9.Location = new System.Drawing.Point(404, 484);
            this.textKrLC9.Name = "textKrLC9";
            this.textKrLC9.Size = new System.Drawing.Size(49, 20);
            this.textKrLC9.TabIndex = 95;
            // 
            // textKrLC10
            // 
            this.textKrLC10.Enabled = false;
            this.textKrLC10.Location = new System.Drawing.Point(404, 537);
            this.textKrLC10.Name = "textKrLC10";
            this.textKrLC10.Size = new System.Drawing.Size(49, 20);
            this.textKrLC10.TabIndex = 105;
            // 
            // textKrLC11
            // 
            this.textKrLC11.Enabled = false;
            this.textKrLC11.Location = new System.Drawing.Point(404, 590);
            this.textKrLC11.Name = "textKrLC11";
            this.textKrLC11.Size = new System.Drawing.Size(49, 20);
            this.textKrLC11.TabIndex = 115;
            // 
            // textKrLC12
            // 
            this.textKrLC12.Enabled = false;
            this.textKrLC12.Location = new System.Drawing.Point(404, 643);
            this.textKrLC12.Name = "textKrLC12";
            this.textKrLC12.Size = new System.Drawing.Size(49, 20);
            this.textKrLC12.TabIndex = 125;
            // 
            // textGMLC1
            // 
            this.textGMLC1.Location = new System.Drawing.Point(458, 60);
            this.textGMLC1.Name = "textGMLC1";
            this.textGMLC1.Size = new System.Drawing.Size(49, 20);
            this.textGMLC1.TabIndex = 16;
            // 
            // textGMLC2
            // 
            this.textGMLC2.Location = new System.Drawing.Point(458, 113);
            this.textGMLC2.Name = "textGMLC2";
            this.textGMLC2.Size = new System.Drawing.Size(49, 20);
            this.textGMLC2.TabIndex = 26;
            // 
            // textGMLC3
            // 
            this.textGMLC3.Enabled = false;
            this.textGMLC3.Location = new System.Drawing.Point(458, 166);
            this.textGMLC3.Name = "textGMLC3";
            this.textGMLC3.Size = new System.Drawing.Size(49, 20);
            this.textGMLC3.TabIndex = 36;
            // 
            // textGMLC4
            // 
            this.textGMLC4.Enabled = false;
            this.textGMLC4.Location = new System.Drawing.Point(458, 219);
            this.textGMLC4.Name = "textGMLC4";
            this.textGMLC4.Size = new System.Drawing.Size(49, 20);
            this.textGMLC4.TabIndex = 46;
            // 
            // textGMLC5
            // 
            this.textGMLC5.Enabled = false;
            this.textGMLC5.Location = new System.Drawing.Point(458, 272);
            this.textGMLC5.Name = "textGMLC5";
            this.textGMLC5.Size = new System.Drawing.Size(49, 20);
            this.textGMLC5.TabIndex = 56;
            // 
            // textGMLC6
            // 
            this.textGMLC6.Location = new System.Drawing.Point(458, 325);
            this.textGMLC6.Name = "textGMLC6";
            this.textGMLC6.Size = new System.Drawing.Size(49, 20);
            this.textGMLC6.TabIndex = 66;
            // 
            // textGMLC7
            // 
            this.textGMLC7.Location = new System.Drawing.Point(458, 378);
            this.textGMLC7.Name = "textGMLC7";
            this.textGMLC7.Size = new System.Drawing.Size(49, 20);
            this.textGMLC7.TabIndex = 76;
            // 
            // textGMLC8
            // 
            this.textGMLC8.Location = new System.Drawing.Point(458, 431);
            this.textGMLC8.Name = "textGMLC8";
            this.textGMLC8.Size = new System.Drawing.Size(49, 20);
            this.textGMLC8.TabIndex = 86;
            // 
            // textGMLC9
            // 
            this.textGMLC9.Enabled = false;
            this.textGMLC9.Location = new System.Drawing.Point(458, 484);
            this.textGMLC9.Name = "textGMLC9";
            this.textGMLC9.Size = new System.Drawing.Size(49, 20);
            this.textGMLC9.TabIndex = 96;
            // 
            // textGMLC10
            // 
            this.textGMLC10.Enabled = false;
            this.textGMLC10.Location = new System.Drawing.Point(458, 537);
            this.textGMLC10.Name = "textGMLC10";
            this.textGMLC10.Size = new System.Drawing.Size(49, 20);
            this.textGMLC10.TabIndex = 106;
            // 
            // textGMLC11
            // 
            this.textGMLC11.Enabled = false;
            this.textGMLC11.Location = new System.Drawing.Point(458, 590);
            this.textGMLC11.Name = "textGMLC11";
            this.textGMLC11.Size = new System.Drawing.Size(49, 20);
            this.textGMLC11.TabIndex = 116;
            // 
            // textGMLC12
            // 
            this.textGMLC12.Enabled = false;
            this.textGMLC12.Location = new System.Drawing.Point(458, 643);
            this.textGMLC12.Name = "textGMLC12";
            this.textGMLC12.Size = new System.Drawing.Size(49, 20);
            this.textGMLC12.TabIndex = 126;
            // 
            // buttonLC1
            // 
            this.buttonLC1.Location = new System.Drawing.Point(517, 60);
            this.buttonLC1.Name = "buttonLC1";
            this.buttonLC1.Size = new System.Drawing.Size(108, 20);
            this.buttonLC1.TabIndex = 17;
            this.buttonLC1.Text = "Load cases";
            this.buttonLC1.UseVisualStyleBackColor = true;
            this.buttonLC1.Click += new System.EventHandler(this.buttonLC1_Click);
            // 
            // buttonLC2
            // 
            this.buttonLC2.Location = new System.Drawing.Point(517, 113);
            this.buttonLC2.Name = "buttonLC2";
            this.buttonLC2.Size = new System.Drawing.Size(108, 20);
            this.buttonLC2.TabIndex = 27;
            this.buttonLC2.Text = "Load cases";
            this.buttonLC2.UseVisualStyleBackColor = true;
            this.buttonLC2.Click += new System.EventHandler(this.buttonLC2_Click);
            // 
            // buttonLC3
            // 
            this.buttonLC3.Location = new System.Drawing.Point(517, 166);
            this.buttonLC3.Name = "buttonLC3";
            this.buttonLC3.Size = new System.Drawing.Size(108, 20);
            this.buttonLC3.TabIndex = 37;
            this.buttonLC3.Text = "Load cases";
            this.buttonLC3.UseVisualStyleBackColor = true;
            this.buttonLC3.Click += new System.EventHandler(this.buttonLC3_Click);
            // 
            // buttonLC4
            // 
            this.buttonLC4.Location = new System.Drawing.Point(517, 219);
            this.buttonLC4.Name = "buttonLC4";
            this.buttonLC4.Size = new System.Drawing.Size(108, 20);
            this.buttonLC4.TabIndex = 47;
            this.buttonLC4.Text = "Load cases";
            this.buttonLC4.UseVisualStyleBackColor = true;
            this.buttonLC4.Click += new System.EventHandler(this.buttonLC4_Click);
            // 
            // buttonLC5
            // 
            this.buttonLC5.Location = new System.Drawing.Point(517, 272);
            this.buttonLC5.Name = "buttonLC5";
            this.buttonLC5.Size = new System.Drawing.Size(108, 20);
            this.buttonLC5.TabIndex = 57;
            this.buttonLC5.Text = "Load cases";
            this.buttonLC5.UseVisualStyleBackColor = true;
            this.buttonLC5.Click += new System.EventHandler(this.buttonLC5_Click);
            // 
            // buttonLC6
            // 
            this.buttonLC6.Location = new System.Drawing.Point(517, 325);
            this.buttonLC6.Name = "buttonLC6";
            this.buttonLC6.Size = new System.Drawing.Size(108, 20);
            this.buttonLC6.TabIndex = 67;
            this.buttonLC6.Text = "Load cases";
            this.buttonLC6.UseVisualStyleBackColor = true;
            this.buttonLC6.Click += new System.EventHandler(this.buttonLC6_Click);
            // 
            // buttonLC7
            // 
            this.buttonLC7.Location = new System.Drawing.Point(517, 378);
            this.buttonLC7.Name = "buttonLC7";
            this.buttonLC7.Size = new System.Drawing.Size(108, 20);
            this.buttonLC7.TabIndex = 77;
            this.buttonLC7.Text = "Load cases";
            this.buttonLC7.UseVisualStyleBackColor = true;
            this.buttonLC7.Click += new System.EventHandler(this.buttonLC7_Click);
            // 
            // buttonLC8
            // 
            this.buttonLC8.Location = new System.Drawing.Point(517, 431);
            this.buttonLC8.Name = "buttonLC8";
            this.buttonLC8.Size = new System.Drawing.Size(108, 20);
            this.buttonLC8.TabIndex = 87;
            this.buttonLC8.Text = "Load cases";
            this.buttonLC8.UseVisualStyleBackColor = true;
            this.buttonLC8.Click += new System.EventHandler(this.buttonLC8_Click);
            // 
            // buttonLC9
            // 
            this.buttonLC9.Location = new System.Drawing.Point(517, 484);
            this.buttonLC9.Name = "buttonLC9";
            this.buttonLC9.Size = new System.Drawing.Size(108, 20);
            this.buttonLC9.TabIndex = 97;
            this.buttonLC9.Text = "Load cases";
            this.buttonLC9.UseVisualStyleBackColor = true;
            this.buttonLC9.Click += new System.EventHandler(this.buttonLC9_Click);
            // 
            // buttonLC10
            // 
            this.buttonLC10.Location = new System.Drawing.Point(517, 537);
            this.buttonLC10.Name = "buttonLC10";
            this.buttonLC10.Size = new System.Drawing.Size(108, 20);
            this.buttonLC10.TabIndex = 107;
            this.buttonLC10.Text = "Load cases";
            this.buttonLC10.UseVisualStyleBackColor = true;
            this.buttonLC10.Click += new System.EventHandler(this.buttonLC10_Click);
            // 
            // buttonLC11
            // 
            this.buttonLC11.Location = new System.Drawing.Point(517, 590);
            this.buttonLC11.Name = "buttonLC11";
            this.buttonLC11.Size = new System.Drawing.Size(108, 20);
            this.buttonLC11.TabIndex = 117;
            this.buttonLC11.Text = "Load cases";
            this.buttonLC11.UseVisualStyleBackColor = true;
            this.buttonLC11.Click += new System.EventHandler(this.buttonLC11_Click);
            // 
            // buttonLC12
            // 
            this.buttonLC12.Location = new System.Drawing.Point(517, 643);
            this.buttonLC12.Name = "buttonLC12";
            this.buttonLC12.Size = new System.Drawing.Size(108, 20);
            this.buttonLC12.TabIndex = 127;
            this.buttonLC12.Text = "Load cases";
            this.buttonLC12.UseVisualStyleBackColor = true;
            this.buttonLC12.Click += new System.EventHandler(this.buttonLC12_Click);
            // 
            // labelHeelAngleST6
            // 
            this.labelHeelAngleST6.AutoSize = true;
            this.labelHeelAngleST6.Location = new System.Drawing.Point(645, 489);
            this.labelHeelAngleST6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHeelAngleST6.Name = "labelHeelAngleST6";
            this.labelHeelAngleST6.Size = new System.Drawing.Size(85, 13);
            this.labelHeelAngleST6.TabIndex = 98;
            this.labelHeelAngleST6.Text = "Heel angle (deg)";
            // 
            // labelHeelAngleST7
            // 
            this.labelHeelAngleST7.AutoSize = true;
            this.labelHeelAngleST7.Location = new System.Drawing.Point(645, 542);
            this.labelHeelAngleST7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHeelAngleST7.Name = "labelHeelAngleST7";
            this.labelHeelAngleST7.Size = new System.Drawing.Size(85, 13);
            this.labelHeelAngleST7.TabIndex = 108;
            this.labelHeelAngleST7.Text = "Heel angle (deg)";
            // 
            // labelHeelAngleST8a
            // 
            this.labelHeelAngleST8a.AutoSize = true;
            this.labelHeelAngleST8a.Location = new System.Drawing.Point(645, 595);
            this.labelHeelAngleST8a.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHeelAngleST8a.Name = "labelHeelAngleST8a";
            this.labelHeelAngleST8a.Size = new System.Drawing.Size(85, 13);
            this.labelHeelAngleST8a.TabIndex = 118;
            this.labelHeelAngleST8a.Text = "Heel angle (deg)";
            // 
            // labelHeelAngleST8b
            // 
            this.labelHeelAngleST8b.AutoSize = true;
            this.labelHeelAngleST8b.Location = new System.Drawing.Point(645, 648);
            this.labelHeelAngleST8b.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHeelAngleST8b.Name = "labelHeelAngleST8b";
            this.labelHeelAngleST8b.Size = new System.Drawing.Size(85, 13);
            this.labelHeelAngleST8b.TabIndex = 128;
            this.labelHeelAngleST8b.Text = "Heel angle (deg)";
            // 
            // textHeelAngleLC9
            // 
            this.textHeelAngleLC9.Location = new System.Drawing.Point(755, 486);
            this.textHeelAngleLC9.Name = "textHeelAngleLC9";
            this.textHeelAngleLC9.Size = new System.Drawing.Size(49, 20);
            this.textHeelAngleLC9.TabIndex = 99;
            // 
            // textHeelAngleLC10
            // 
            this.textHeelAngleLC10.Location = new System.Drawing.Point(755, 539);
            this.textHeelAngleLC10.Name = "textHeelAngleLC10";
            this.textHeelAngleLC10.Size = new System.Drawing.Size(49, 20);
            this.textHeelAngleLC10.TabIndex = 109;
            // 
            // textHeelAngleLC11
            // 
            this.textHeelAngleLC11.Location = new System.Drawing.Point(755, 592);
            this.textHeelAngleLC11.Name = "textHeelAngleLC11";
            this.textHeelAngleLC11.Size = new System.Drawing.Size(49, 20);
            this.textHeelAngleLC11.TabIndex = 119;
            // 
            // textHeelAngleLC12
            // 
            this.textHeelAngleLC12.Location = new System.Drawing.Point(755, 645);
            this.textHeelAngleLC12.Name = "textHeelAngleLC12";
            this.textHeelAngleLC12.Size = new System.Drawing.Size(49, 20);
            this.textHeelAngleLC12.TabIndex = 129;
            // 
            // groupBoxContainersInHold
            // 
            this.groupBoxContainersInHold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainersInHold.Controls.Add(this.labelContainerHeightHold);
            this.groupBoxContainersInHold.Controls.Add(this.comboContainerHeightHold);
            this.groupBoxContainersInHold.Controls.Add(this.labelContainersInStackHoldFOBay);
            this.groupBoxContainersInHold.Controls.Add(this.textContainersInStackHoldFOBay);
            this.groupBoxContainersInHold.Controls.Add(this.labelContainersInStackHoldOther);
            this.groupBoxContainersInHold.Controls.Add(this.textContainersInStackHoldOther);
            this.groupBoxContainersInHold.Controls.Add(this.labelContainerWeight20ftHold);
            this.groupBoxContainersInHold.Controls.Add(this.textContainerWeight20ftHold);
            this.groupBoxContainersInHold.Controls.Add(this.unitContainerWeight20ftHold);
            this.groupBoxContainersInHold.Controls.Add(this.labelMaxStackWeightHfoHold);
            this.groupBoxContainersInHold.Controls.Add(this.textMaxStackWeightHfoHold);
            this.groupBoxContainersInHold.Controls.Add(this.unitMaxStackWeightHfoHold);
            this.groupBoxContainersInHold.Controls.Add(this.labelMaxStackWeight20ftHold);
            this.groupBoxContainersInHold.Controls.Add(this.textMaxStackWeight20ftHold);
            this.groupBoxContainersInHold.Controls.Add(this.unitMaxStackWeight20ftHold);
            this.groupBoxContainersInHold.Location = new System.Drawing.Point(706, 10);
            this.groupBoxContainersInHold.Name = "groupBoxContainersInHold";
            this.groupBoxContainersInHold.Size = new System.Drawing.Size(374, 170);
            this.groupBoxContainersInHold.TabIndex = 152;
            this.groupBoxContainersInHold.TabStop = false;
            this.groupBoxContainersInHold.Text = "Containers in hold";
            // 
            // labelContainerHeightHold
            // 
            this.labelContainerHeightHold.AutoSize = true;
            this.labelContainerHeightHold.Location = new System.Drawing.Point(4, 25);
            this.labelContainerHeightHold.Name = "labelContainerHeightHold";
            this.labelContainerHeightHold.Size = new System.Drawing.Size(84, 13);
            this.labelContainerHeightHold.TabIndex = 153;
            this.labelContainerHeightHold.Text = "Container height";
            // 
            // comboContainerHeightHold
            // 
            this.comboContainerHeightHold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboContainerHeightHold.FormattingEnabled = true;
            this.comboContainerHeightHold.Location = new System.Drawing.Point(194, 21);
            this.comboContainerHeightHold.Name = "comboContainerHeightHold";
            this.comboContainerHeightHold.Size = new System.Drawing.Size(100, 21);
            this.comboContainerHeightHold.TabIndex = 154;
            // 
            // labelContainersInStackHoldFOBay
            // 
            this.labelContainersInStackHoldFOBay.AutoSize = true;
            this.labelContainersInStackHoldFOBay.Location = new System.Drawing.Point(4, 49);
            this.labelContainersInStackHoldFOBay.Name = "labelContainersInStackHoldFOBay";
            this.labelContainersInStackHoldFOBay.Size = new System.Drawing.Size(170, 13);
            this.labelContainersInStackHoldFOBay.TabIndex = 155;
            this.labelContainersInStackHoldFOBay.Text = "No of containers in stack (LNG bay)";
            // 
            // textContainersInStackHoldFOBay
            // 
            this.textContainersInStackHoldFOBay.Location = new System.Drawing.Point(194, 46);
            this.textContainersInStackHoldFOBay.Name = "textContainersInStackHoldFOBay";
            this.textContainersInStackHoldFOBay.Size = new System.Drawing.Size(100, 20);
            this.textContainersInStackHoldFOBay.TabIndex = 156;
            this.textContainersInStackHoldFOBay.TextChanged += new System.EventHandler(ContainersInHfoStackTextChanged);
            // 
            // labelContainersInStackHoldOther
            // 
            this.labelContainersInStackHoldOther.AutoSize = true;
            this.labelContainersInStackHoldOther.Location = new System.Drawing.Point(4, 73);
            this.labelContainersInStackHoldOther.Name = "labelContainersInStackHoldOther";
            this.labelContainersInStackHoldOther.Size = new System.Drawing.Size(158, 13);
            this.labelContainersInStackHoldOther.TabIndex = 157;
            this.labelContainersInStackHoldOther.Text = "No of containers in stack (typical)";
            // 
            // textContainersInStackHoldOther
            // 
            this.textContainersInStackHoldOther.Location = new System.Drawing.Point(194, 69);
            this.textContainersInStackHoldOther.Name = "textContainersInStackHoldOther";
            this.textContainersInStackHoldOther.Size = new System.Drawing.Size(100, 20);
            this.textContainersInStackHoldOther.TabIndex = 158;
            this.textContainersInStackHoldOther.TextChanged += new System.EventHandler(ContainersIn20FtStackTextChanged);
            // 
            // labelContainerWeight20ftHold
            // 
            this.labelContainerWeight20ftHold.AutoSize = true;
            this.labelContainerWeight20ftHold.Location = new System.Drawing.Point(4, 95);
            this.labelContainerWeight20ftHold.Name = "labelContainerWeight20ftHold";
            this.labelContainerWeight20ftHold.Size = new System.Drawing.Size(139, 13);
            this.labelContainerWeight20ftHold.TabIndex = 159;
            this.labelContainerWeight20ftHold.Text = "Design container loads 20 ft";
            // 
            // textContainerWeight20ftHold
            // 
            this.textContainerWeight20ftHold.Location = new System.Drawing.Point(194, 92);
            this.textContainerWeight20ftHold.Name = "textContainerWeight20ftHold";
            this.textContainerWeight20ftHold.Size = new System.Drawing.Size(100, 20);
            this.textContainerWeight20ftHold.TabIndex = 160;
            this.textContainerWeight20ftHold.TextChanged += new System.EventHandler(DesignWeight20FtTextChanged);
            // 
            // unitContainerWeight20ftHold
            // 
            this.unitContainerWeight20ftHold.AutoSize = true;
            this.unitContainerWeight20ftHold.Location = new System.Drawing.Point(300, 95);
            this.unitContainerWeight20ftHold.Name = "unitContainerWeight20ftHold";
            this.unitContainerWeight20ftHold.Size = new System.Drawing.Size(43, 13);
            this.unitContainerWeight20ftHold.TabIndex = 161;
            this.unitContainerWeight20ftHold.Text = "(t/TEU)";
            // 
            // labelMaxStackWeightHfoHold
            // 
            this.labelMaxStackWeightHfoHold.AutoSize = true;
            this.labelMaxStackWeightHfoHold.Location = new System.Drawing.Point(4, 118);
            this.labelMaxStackWeightHfoHold.Name = "labelMaxStackWeightHfoHold";
            this.labelMaxStackWeightHfoHold.Size = new System.Drawing.Size(168, 13);
            this.labelMaxStackWeightHfoHold.TabIndex = 162;
            this.labelMaxStackWeightHfoHold.Text = "Max stack weight (LNG bay)";
            // 
            // textMaxStackWeightHfoHold
            // 
            this.textMaxStackWeightHfoHold.Location = new System.Drawing.Point(194, 115);
            this.textMaxStackWeightHfoHold.Name = "textMaxStackWeightHfoHold";
            this.textMaxStackWeightHfoHold.Size = new System.Drawing.Size(100, 20);
            this.textMaxStackWeightHfoHold.TabIndex = 163;
            this.textMaxStackWeightHfoHold.Enabled = false;
            // 
            // unitMaxStackWeightHfoHold
            // 
            this.unitMaxStackWeightHfoHold.AutoSize = true;
            this.unitMaxStackWeightHfoHold.Location = new System.Drawing.Point(300, 118);
            this.unitMaxStackWeightHfoHold.Name = "unitMaxStackWeight20ftHold";
            this.unitMaxStackWeightHfoHold.Size = new System.Drawing.Size(43, 13);
            this.unitMaxStackWeightHfoHold.TabIndex = 164;
            this.unitMaxStackWeightHfoHold.Text = "(t/stack)";
            // 
            // labelMaxStackWeight20ftHold
            // 
            this.labelMaxStackWeight20ftHold.AutoSize = true;
            this.labelMaxStackWeight20ftHold.Location = new System.Drawing.Point(4, 141);
            this.labelMaxStackWeight20ftHold.Name = "labelMaxStackWeight20ftHold";
            this.labelMaxStackWeight20ftHold.Size = new System.Drawing.Size(168, 13);
            this.labelMaxStackWeight20ftHold.TabIndex = 165;
            this.labelMaxStackWeight20ftHold.Text = "Max stack weight (typical)";
            // 
            // textMaxStackWeight20ftHold
            // 
            this.textMaxStackWeight20ftHold.Location = new System.Drawing.Point(194, 138);
            this.textMaxStackWeight20ftHold.Name = "textMaxStackWeight20ftHold";
            this.textMaxStackWeight20ftHold.Size = new System.Drawing.Size(100, 20);
            this.textMaxStackWeight20ftHold.TabIndex = 166;
            this.textMaxStackWeight20ftHold.TextChanged += new System.EventHandler(MaxStackWeight20FtTextChanged);
            // 
            // unitMaxStackWeight20ftHold
            // 
            this.unitMaxStackWeight20ftHold.AutoSize = true;
            this.unitMaxStackWeight20ftHold.Location = new System.Drawing.Point(300, 141);
            this.unitMaxStackWeight20ftHold.Name = "unitMaxStackWeight20ftHold";
            this.unitMaxStackWeight20ftHold.Size = new System.Drawing.Size(43, 13);
            this.unitMaxStackWeight20ftHold.TabIndex = 167;
            this.unitMaxStackWeight20ftHold.Text = "(t/stack)";
            // 
            // groupBoxContainersOnDeck
            // 
            this.groupBoxContainersOnDeck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainersOnDeck.Controls.Add(this.labelUnitMaxStackWeight20p40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelMaxStackWeight20p40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.textMaxStackWeight20p40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelUnitMaxStackWeight40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelUnitMaxStackWeight20ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelMaxStackWeight40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.checkMixedStowageDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.textMaxStackWeight40ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.textMaxStackWeight20ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelMaxStackWeight20ftDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.textStacksInWidthDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelStacksInWidthDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.textContainersInStackDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.comboContainerHeightDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelContainerHeightDeck);
            this.groupBoxContainersOnDeck.Controls.Add(this.labelContainersInStackDeck);
            this.groupBoxContainersOnDeck.Location = new System.Drawing.Point(706, 193);
            this.groupBoxContainersOnDeck.Name = "groupBoxContainersOnDeck";
            this.groupBoxContainersOnDeck.Size = new System.Drawing.Size(374, 196);
            this.groupBoxContainersOnDeck.TabIndex = 170;
            this.groupBoxContainersOnDeck.TabStop = false;
            this.groupBoxContainersOnDeck.Text = "Containers on deck areas and hatch covers";
            // 
            // labelUnitMaxStackWeight20p40ftDeck
            // 
            this.labelUnitMaxStackWeight20p40ftDeck.AutoSize = true;
            this.labelUnitMaxStackWeight20p40ftDeck.Location = new System.Drawing.Point(300, 174);
            this.labelUnitMaxStackWeight20p40ftDeck.Name = "labelUnitMaxStackWeight20p40ftDeck";
            this.labelUnitMaxStackWeight20p40ftDeck.Size = new System.Drawing.Size(47, 13);
            this.labelUnitMaxStackWeight20p40ftDeck.TabIndex = 79;
            this.labelUnitMaxStackWeight20p40ftDeck.Text = "(t/stack)";
            // 
            // labelMaxStackWeight20p40ftDeck
            // 
            this.labelMaxStackWeight20p40ftDeck.AutoSize = true;
            this.labelMaxStackWeight20p40ftDeck.Location = new System.Drawing.Point(6, 174);
            this.labelMaxStackWeight20p40ftDeck.Name = "labelMaxStackWeight20p40ftDeck";
            this.labelMaxStackWeight20p40ftDeck.Size = new System.Drawing.Size(147, 13);
            this.labelMaxStackWeight20p40ftDeck.TabIndex = 78;
            this.labelMaxStackWeight20p40ftDeck.Text = "Max stack weight 20 ft + 40 ft";
            // 
            // textMaxStackWeight20p40ftDeck
            // 
            this.textMaxStackWeight20p40ftDeck.Location = new System.Drawing.Point(194, 171);
            this.textMaxStackWeight20p40ftDeck.Name = "textMaxStackWeight20p40ftDeck";
            this.textMaxStackWeight20p40ftDeck.Size = new System.Drawing.Size(100, 20);
            this.textMaxStackWeight20p40ftDeck.TabIndex = 77;
            // 
            // labelUnitMaxStackWeight40ftDeck
            // 
            this.labelUnitMaxStackWeight40ftDeck.AutoSize = true;
            this.labelUnitMaxStackWeight40ftDeck.Location = new System.Drawing.Point(300, 125);
            this.labelUnitMaxStackWeight40ftDeck.Name = "labelUnitMaxStackWeight40ftDeck";
            this.labelUnitMaxStackWeight40ftDeck.Size = new System.Drawing.Size(47, 13);
            this.labelUnitMaxStackWeight40ftDeck.TabIndex = 76;
            this.labelUnitMaxStackWeight40ftDeck.Text = "(t/stack)";
            // 
            // labelUnitMaxStackWeight20ftDeck
            // 
            this.labelUnitMaxStackWeight20ftDeck.AutoSize = true;
            this.labelUnitMaxStackWeight20ftDeck.Location = new System.Drawing.Point(300, 101);
            this.labelUnitMaxStackWeight20ftDeck.Name = "labelUnitMaxStackWeight20ftDeck";
            this.labelUnitMaxStackWeight20ftDeck.Size = new System.Drawing.Size(47, 13);
            this.labelUnitMaxStackWeight20ftDeck.TabIndex = 75;
            this.labelUnitMaxStackWeight20ftDeck.Text = "(t/stack)";
            // 
            // labelMaxStackWeight40ftDeck
            // 
            this.labelMaxStackWeight40ftDeck.AutoSize = true;
            this.labelMaxStackWeight40ftDeck.Location = new System.Drawing.Point(6, 125);
            this.labelMaxStackWeight40ftDeck.Name = "labelMaxStackWeight40ftDeck";
            this.labelMaxStackWeight40ftDeck.Size = new System.Drawing.Size(114, 13);
            this.labelMaxStackWeight40ftDeck.TabIndex = 74;
            this.labelMaxStackWeight40ftDeck.Text = "Max stack weight 40 ft";
            // 
            // checkMixedStowageDeck
            // 
            this.checkMixedStowageDeck.AutoSize = true;
            this.checkMixedStowageDeck.Location = new System.Drawing.Point(9, 148);
            this.checkMixedStowageDeck.Name = "checkMixedStowageDeck";
            this.checkMixedStowageDeck.Size = new System.Drawing.Size(158, 17);
            this.checkMixedStowageDeck.TabIndex = 73;
            this.checkMixedStowageDeck.Text = "Mixed stowage is applicable";
            this.checkMixedStowageDeck.UseVisualStyleBackColor = true;
            this.checkMixedStowageDeck.CheckedChanged += new System.EventHandler(this.checkMixedStowageDeck_CheckedChanged);
            // 
            // textMaxStackWeight40ftDeck
            // 
            this.textMaxStackWeight40ftDeck.Location = new System.Drawing.Point(194, 122);
            this.textMaxStackWeight40ftDeck.Name = "textMaxStackWeight40ftDeck";
            this.textMaxStackWeight40ftDeck.Size = new System.Drawing.Size(100, 20);
            this.textMaxStackWeight40ftDeck.TabIndex = 72;
            // 
            // textMaxStackWeight20ftDeck
            // 
            this.textMaxStackWeight20ftDeck.Location = new System.Drawing.Point(194, 99);
            this.textMaxStackWeight20ftDeck.Name = "textMaxStackWeight20ftDeck";
            this.textMaxStackWeight20ftDeck.Size = new System.Drawing.Size(100, 20);
            this.textMaxStackWeight20ftDeck.TabIndex = 71;
            // 
            // labelMaxStackWeight20ftDeck
            // 
            this.labelMaxStackWeight20ftDeck.AutoSize = true;
            this.labelMaxStackWeight20ftDeck.Location = new System.Drawing.Point(6, 102);
            this.labelMaxStackWeight20ftDeck.Name = "labelMaxStackWeight20ftDeck";
            this.labelMaxStackWeight20ftDeck.Size = new System.Drawing.Size(114, 13);
            this.labelMaxStackWeight20ftDeck.TabIndex = 70;
            this.labelMaxStackWeight20ftDeck.Text = "Max stack weight 20 ft";
            // 
            // textStacksInWidthDeck
            // 
            this.textStacksInWidthDeck.Location = new System.Drawing.Point(194, 73);
            this.textStacksInWidthDeck.Name = "textStacksInWidthDeck";
            this.textStacksInWidthDeck.Size = new System.Drawing.Size(100, 20);
            this.textStacksInWidthDeck.TabIndex = 59;
            // 
            // labelStacksInWidthDeck
            // 
            this.labelStacksInWidthDeck.AutoSize = true;
            this.labelStacksInWidthDeck.Location = new System.Drawing.Point(4, 75);
            this.labelStacksInWidthDeck.Name = "labelStacksInWidthDeck";
            this.labelStacksInWidthDeck.Size = new System.Drawing.Size(106, 13);
            this.labelStacksInWidthDeck.TabIndex = 21;
            this.labelStacksInWidthDeck.Text = "No of stacks in width";
            // 
            // textContainersInStackDeck
            // 
            this.textContainersInStackDeck.Location = new System.Drawing.Point(194, 49);
            this.textContainersInStackDeck.Name = "textContainersInStackDeck";
            this.textContainersInStackDeck.Size = new System.Drawing.Size(100, 20);
            this.textContainersInStackDeck.TabIndex = 58;
            // 
            // comboContainerHeightDeck
            // 
            this.comboContainerHeightDeck.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboContainerHeightDeck.FormattingEnabled = true;
            this.comboContainerHeightDeck.Location = new System.Drawing.Point(194, 24);
            this.comboContainerHeightDeck.Name = "comboContainerHeightDeck";
            this.comboContainerHeightDeck.Size = new System.Drawing.Size(100, 21);
            this.comboContainerHeightDeck.TabIndex = 57;
            // 
            // labelContainerHeightDeck
            // 
            this.labelContainerHeightDeck.AutoSize = true;
            this.labelContainerHeightDeck.Location = new System.Drawing.Point(4, 27);
            this.labelContainerHeightDeck.Name = "labelContainerHeightDeck";
            this.labelContainerHeightDeck.Size = new System.Drawing.Size(84, 13);
            this.labelContainerHeightDeck.TabIndex = 14;
            this.labelContainerHeightDeck.Text = "Container height";
            // 
            // labelContainersInStackDeck
            // 
            this.labelContainersInStackDeck.AutoSize = true;
            this.labelContainersInStackDeck.Location = new System.Drawing.Point(4, 51);
            this.labelContainersInStackDeck.Name = "labelContainersInStackDeck";
            this.labelContainersInStackDeck.Size = new System.Drawing.Size(125, 13);
            this.labelContainersInStackDeck.TabIndex = 13;
            this.labelContainersInStackDeck.Text = "No of containers in stack";
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(82, 704);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(73, 13);
            this.label20.TabIndex = 54;
            this.label20.Text = "20\' containers";
            // 
            // label21
            // 
            this.label21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(187, 731);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(40, 13);
            this.label21.TabIndex = 55;
            this.label21.Text = "Fuel gas";
            // 
            // label22
            // 
            this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(187, 704);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(69, 13);
            this.label22.TabIndex = 56;
            this.label22.Text = "Water ballast";
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(292, 704);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(36, 13);
            this.label23.TabIndex = 57;
            this.label23.Text = "Empty";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.BackColor = System.Drawing.Color.Gray;
            this.pictureBox1.Location = new System.Drawing.Point(61, 700);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 17);
            this.pictureBox1.TabIndex = 58;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox2.BackColor = System.Drawing.Color.Peru;
            this.pictureBox2.Location = new System.Drawing.Point(166, 727);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(15, 17);
            this.pictureBox2.TabIndex = 59;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox3.BackColor = System.Drawing.Color.Cyan;
            this.pictureBox3.Location = new System.Drawing.Point(166, 700);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(15, 17);
            this.pictureBox3.TabIndex = 60;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox4.BackColor = System.Drawing.Color.White;
            this.pictureBox4.Location = new System.Drawing.Point(271, 700);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(15, 17);
            this.pictureBox4.TabIndex = 61;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox5.BackColor = System.Drawing.Color.LightGray;
            this.pictureBox5.Location = new System.Drawing.Point(61, 727);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(15, 17);
            this.pictureBox5.TabIndex = 371;
            this.pictureBox5.TabStop = false;
            // 
            // buttonDefault
            // 
            this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDefault.Location = new System.Drawing.Point(757, 700);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(75, 23);
            this.buttonDefault.TabIndex = 263;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 90000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(384, 700);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(107, 23);
            this.buttonBMTargets.TabIndex = 316;
            this.buttonBMTargets.Text = "BM target positions";
            this.buttonBMTargets.Click += new System.EventHandler(this.buttonBMTargets_Click);
            // 
            // pictureBoxPlanST1
            // 
            this.pictureBoxPlanST1.Image = ((System.Drawing.Image)(resources.GetObject("ST1_GasFuel_Plan_BallastDeparture")));
            this.pictureBoxPlanST1.Location = new System.Drawing.Point(56, 40);
            this.pictureBoxPlanST1.Name = "pictureBoxPlanST1";
            this.pictureBoxPlanST1.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST1.TabIndex = 325;
            this.pictureBoxPlanST1.TabStop = false;
            this.pictureBoxPlanST1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST1a
            // 
            this.pictureBoxPlanST1a.Image = ((System.Drawing.Image)(resources.GetObject("ST1_GasFuel_Plan_BallastDeparture")));
            this.pictureBoxPlanST1a.Location = new System.Drawing.Point(56, 93);
            this.pictureBoxPlanST1a.Name = "pictureBoxPlanST1a";
            this.pictureBoxPlanST1a.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST1a.TabIndex = 325;
            this.pictureBoxPlanST1a.TabStop = false;
            this.pictureBoxPlanST1a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST2
            // 
            this.pictureBoxPlanST2.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Plan_TankTest")));
            this.pictureBoxPlanST2.Location = new System.Drawing.Point(56, 146);
            this.pictureBoxPlanST2.Name = "pictureBoxPlanST2";
            this.pictureBoxPlanST2.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST2.TabIndex = 320;
            this.pictureBoxPlanST2.TabStop = false;
            this.pictureBoxPlanST2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST2a
            // 
            this.pictureBoxPlanST2a.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Plan_TightInnerBhd")));
            this.pictureBoxPlanST2a.Location = new System.Drawing.Point(56, 199);
            this.pictureBoxPlanST2a.Name = "pictureBoxPlanST2a";
            this.pictureBoxPlanST2a.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST2a.TabIndex = 16;
            this.pictureBoxPlanST2a.TabStop = false;
            this.pictureBoxPlanST2a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST2b
            // 
            this.pictureBoxPlanST2b.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Plan_TankTest")));
            this.pictureBoxPlanST2b.Location = new System.Drawing.Point(56, 252);
            this.pictureBoxPlanST2b.Name = "pictureBoxPlanST2b";
            this.pictureBoxPlanST2b.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST2b.TabIndex = 320;
            this.pictureBoxPlanST2b.TabStop = false;
            this.pictureBoxPlanST2b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST3
            // 
            this.pictureBoxPlanST3.Image = ((System.Drawing.Image)(resources.GetObject("ST3_4_GasFuel_Plan_20ftHeavy")));
            this.pictureBoxPlanST3.Location = new System.Drawing.Point(56, 305);
            this.pictureBoxPlanST3.Name = "pictureBoxPlanST3";
            this.pictureBoxPlanST3.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST3.TabIndex = 334;
            this.pictureBoxPlanST3.TabStop = false;
            this.pictureBoxPlanST3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST4
            // 
            this.pictureBoxPlanST4.Image = ((System.Drawing.Image)(resources.GetObject("ST3_4_GasFuel_Plan_20ftHeavy")));
            this.pictureBoxPlanST4.Location = new System.Drawing.Point(56, 358);
            this.pictureBoxPlanST4.Name = "pictureBoxPlanST4";
            this.pictureBoxPlanST4.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST4.TabIndex = 331;
            this.pictureBoxPlanST4.TabStop = false;
            this.pictureBoxPlanST4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST5
            // 
            this.pictureBoxPlanST5.Image = ((System.Drawing.Image)(resources.GetObject("ST5_GasFuel_Plan_40ftLight")));
            this.pictureBoxPlanST5.Location = new System.Drawing.Point(56, 411);
            this.pictureBoxPlanST5.Name = "pictureBoxPlanST5";
            this.pictureBoxPlanST5.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST5.TabIndex = 17;
            this.pictureBoxPlanST5.TabStop = false;
            this.pictureBoxPlanST5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST6
            // 
            this.pictureBoxPlanST6.Image = ((System.Drawing.Image)(resources.GetObject("ST6_GasFuel_Plan_Flooded1")));
            this.pictureBoxPlanST6.Location = new System.Drawing.Point(56, 464);
            this.pictureBoxPlanST6.Name = "pictureBoxPlanST6";
            this.pictureBoxPlanST6.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST6.TabIndex = 18;
            this.pictureBoxPlanST6.TabStop = false;
            this.pictureBoxPlanST6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST7
            // 
            this.pictureBoxPlanST7.Image = ((System.Drawing.Image)(resources.GetObject("ST7_GasFuel_Plan_Flooded2")));
            this.pictureBoxPlanST7.Location = new System.Drawing.Point(56, 517);
            this.pictureBoxPlanST7.Name = "pictureBoxPlanST7";
            this.pictureBoxPlanST7.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST7.TabIndex = 362;
            this.pictureBoxPlanST7.TabStop = false;
            this.pictureBoxPlanST7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST8a
            // 
            this.pictureBoxPlanST8a.Image = ((System.Drawing.Image)(resources.GetObject("ST8a_GasFuel_Plan_Flooded1_aft")));
            this.pictureBoxPlanST8a.Location = new System.Drawing.Point(56, 570);
            this.pictureBoxPlanST8a.Name = "pictureBoxPlanST8a";
            this.pictureBoxPlanST8a.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST8a.TabIndex = 362;
            this.pictureBoxPlanST8a.TabStop = false;
            this.pictureBoxPlanST8a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxPlanST8b
            // 
            this.pictureBoxPlanST8b.Image = ((System.Drawing.Image)(resources.GetObject("ST8b_GasFuel_Plan_Flooded2_fwd")));
            this.pictureBoxPlanST8b.Location = new System.Drawing.Point(56, 623);
            this.pictureBoxPlanST8b.Name = "pictureBoxPlanST8b";
            this.pictureBoxPlanST8b.Size = new System.Drawing.Size(123, 50);
            this.pictureBoxPlanST8b.TabIndex = 362;
            this.pictureBoxPlanST8b.TabStop = false;
            this.pictureBoxPlanST8b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST1
            // 
            this.pictureBoxSecST1.Image = ((System.Drawing.Image)(resources.GetObject("ST1_GasFuel_Sect_BallastDeparture")));
            this.pictureBoxSecST1.Location = new System.Drawing.Point(200, 40);
            this.pictureBoxSecST1.Name = "pictureBoxSecST1";
            this.pictureBoxSecST1.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST1.TabIndex = 329;
            this.pictureBoxSecST1.TabStop = false;
            this.pictureBoxSecST1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST1a
            // 
            this.pictureBoxSecST1a.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Sect_TightInnerBhd")));
            this.pictureBoxSecST1a.Location = new System.Drawing.Point(200, 93);
            this.pictureBoxSecST1a.Name = "pictureBoxSecST1a";
            this.pictureBoxSecST1a.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST1a.TabIndex = 329;
            this.pictureBoxSecST1a.TabStop = false;
            this.pictureBoxSecST1a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST2
            // 
            this.pictureBoxSecST2.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Sect_TankTest")));
            this.pictureBoxSecST2.Location = new System.Drawing.Point(200, 146);
            this.pictureBoxSecST2.Name = "pictureBoxSecST2";
            this.pictureBoxSecST2.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST2.TabIndex = 323;
            this.pictureBoxSecST2.TabStop = false;
            this.pictureBoxSecST2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBoxSecST2a
            // 
            this.pictureBoxSecST2a.Image = ((System.Drawing.Image)(resources.GetObject("ST2_GasFuel_Sect_TightInnerBhd")));
            this.pictureBoxSecST2a.Location = new System.Drawing.Point(200, 199);
            this.pictureBoxSecST2a.Name = "pictureBoxSecST2a";
            this.pictureBoxSecST2a.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST2a.TabIndex = 317;
            this.pictureBoxSecST2a.TabStop = false;
            this.pictureBoxSecST2a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST2b
            // 
            this.pictureBoxSecST2b.Image = ((System.Drawing.Image)(resources.GetObject("ST2b_GasFuel_Sect_TankTest_oneSide")));
            this.pictureBoxSecST2b.Location = new System.Drawing.Point(200, 252);
            this.pictureBoxSecST2b.Name = "pictureBoxSecST2b";
            this.pictureBoxSecST2b.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST2b.TabIndex = 323;
            this.pictureBoxSecST2b.TabStop = false;
            this.pictureBoxSecST2b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBoxSecST3
            // 
            this.pictureBoxSecST3.Image = ((System.Drawing.Image)(resources.GetObject("ST3_4_GasFuel_Sect_20ftHeavy")));
            this.pictureBoxSecST3.Location = new System.Drawing.Point(200, 305);
            this.pictureBoxSecST3.Name = "pictureBoxSecST3";
            this.pictureBoxSecST3.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST3.TabIndex = 336;
            this.pictureBoxSecST3.TabStop = false;
            this.pictureBoxSecST3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST4
            // 
            this.pictureBoxSecST4.Image = ((System.Drawing.Image)(resources.GetObject("ST3_4_GasFuel_Sect_20ftHeavy")));
            this.pictureBoxSecST4.Location = new System.Drawing.Point(200, 358);
            this.pictureBoxSecST4.Name = "pictureBoxSecST4";
            this.pictureBoxSecST4.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST4.TabIndex = 333;
            this.pictureBoxSecST4.TabStop = false;
            this.pictureBoxSecST4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST5
            // 
            this.pictureBoxSecST5.Image = ((System.Drawing.Image)(resources.GetObject("ST5_GasFuel_Sect_40ftLight")));
            this.pictureBoxSecST5.Location = new System.Drawing.Point(200, 411);
            this.pictureBoxSecST5.Name = "pictureBoxSecST5";
            this.pictureBoxSecST5.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST5.TabIndex = 330;
            this.pictureBoxSecST5.TabStop = false;
            this.pictureBoxSecST5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST6
            // 
            this.pictureBoxSecST6.Image = ((System.Drawing.Image)(resources.GetObject("ST6_GasFuel_Sect_Flooded1")));
            this.pictureBoxSecST6.Location = new System.Drawing.Point(200, 464);
            this.pictureBoxSecST6.Name = "pictureBoxSecST6";
            this.pictureBoxSecST6.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST6.TabIndex = 337;
            this.pictureBoxSecST6.TabStop = false;
            this.pictureBoxSecST6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST7
            // 
            this.pictureBoxSecST7.Image = ((System.Drawing.Image)(resources.GetObject("ST7_GasFuel_Sect_Flooded2")));
            this.pictureBoxSecST7.Location = new System.Drawing.Point(200, 517);
            this.pictureBoxSecST7.Name = "pictureBoxSecST7";
            this.pictureBoxSecST7.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST7.TabIndex = 367;
            this.pictureBoxSecST7.TabStop = false;
            this.pictureBoxSecST7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBoxSecST8a
            // 
            this.pictureBoxSecST8a.Image = ((System.Drawing.Image)(resources.GetObject("ST5_GasFuel_Sect_40ftLight")));
            this.pictureBoxSecST8a.Location = new System.Drawing.Point(200, 570);
            this.pictureBoxSecST8a.Name = "pictureBoxSecST2";
            this.pictureBoxSecST8a.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST8a.TabIndex = 323;
            this.pictureBoxSecST8a.TabStop = false;
            this.pictureBoxSecST8a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBoxSecST8b
            // 
            this.pictureBoxSecST8b.Image = ((System.Drawing.Image)(resources.GetObject("ST5_GasFuel_Sect_40ftLight")));
            this.pictureBoxSecST8b.Location = new System.Drawing.Point(200, 623);
            this.pictureBoxSecST8b.Name = "pictureBoxSecST2";
            this.pictureBoxSecST8b.Size = new System.Drawing.Size(43, 50);
            this.pictureBoxSecST8b.TabIndex = 323;
            this.pictureBoxSecST8b.TabStop = false;
            this.pictureBoxSecST8b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // labelDescriptionHeading
            // 
            this.labelDescriptionHeading.Location = new System.Drawing.Point(265, 10);
            this.labelDescriptionHeading.Name = "labelDescriptionHeading";
            this.labelDescriptionHeading.Size = new System.Drawing.Size(65, 35);
            this.labelDescriptionHeading.TabIndex = 3;
            this.labelDescriptionHeading.Text = "Description";
            this.labelDescriptionHeading.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textDescriptionST1
            // 
            this.textDescriptionST1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST1.Location = new System.Drawing.Point(270, 50);
            this.textDescriptionST1.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST1.Multiline = true;
            this.textDescriptionST1.Name = "textDescriptionST1";
            this.textDescriptionST1.ReadOnly = true;
            this.textDescriptionST1.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST1.TabIndex = 13;
            this.textDescriptionST1.Text = "Ballast\r\nDeparture";
            // 
            // textDescriptionST1a
            // 
            this.textDescriptionST1a.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST1a.Location = new System.Drawing.Point(270, 103);
            this.textDescriptionST1a.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST1a.Multiline = true;
            this.textDescriptionST1a.Name = "textDescriptionST1a";
            this.textDescriptionST1a.ReadOnly = true;
            this.textDescriptionST1a.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST1a.TabIndex = 23;
            this.textDescriptionST1a.Text = "Ballast\r\nDeparture\r\nTight bhd";
            // 
            // textDescriptionST2
            // 
            this.textDescriptionST2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST2.Location = new System.Drawing.Point(270, 156);
            this.textDescriptionST2.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST2.Multiline = true;
            this.textDescriptionST2.Name = "textDescriptionST2";
            this.textDescriptionST2.ReadOnly = true;
            this.textDescriptionST2.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST2.TabIndex = 33;
            this.textDescriptionST2.Text = "Tank test\r\n50% water";
            // 
            // textDescriptionST2a
            // 
            this.textDescriptionST2a.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST2a.Location = new System.Drawing.Point(270, 209);
            this.textDescriptionST2a.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST2a.Multiline = true;
            this.textDescriptionST2a.Name = "textDescriptionST2a";
            this.textDescriptionST2a.ReadOnly = true;
            this.textDescriptionST2a.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST2a.TabIndex = 43;
            this.textDescriptionST2a.Text = "Tank test\r\nTight bhd";
            // 
            // textDescriptionST2b
            // 
            this.textDescriptionST2b.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST2b.Location = new System.Drawing.Point(270, 262);
            this.textDescriptionST2b.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST2b.Multiline = true;
            this.textDescriptionST2b.Name = "textDescriptionST2b";
            this.textDescriptionST2b.ReadOnly = true;
            this.textDescriptionST2b.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST2b.TabIndex = 53;
            this.textDescriptionST2b.Text = "Tank test\r\n50% water";
            // 
            // textDescriptionST3
            // 
            this.textDescriptionST3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST3.Location = new System.Drawing.Point(270, 315);
            this.textDescriptionST3.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST3.Multiline = true;
            this.textDescriptionST3.Name = "textDescriptionST3";
            this.textDescriptionST3.ReadOnly = true;
            this.textDescriptionST3.Size = new System.Drawing.Size(52, 30);
            this.textDescriptionST3.TabIndex = 63;
            this.textDescriptionST3.Text = "Collision\r\nAccident";
            // 
            // textDescriptionST4
            // 
            this.textDescriptionST4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST4.Location = new System.Drawing.Point(270, 368);
            this.textDescriptionST4.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST4.Multiline = true;
            this.textDescriptionST4.Name = "textDescriptionST4";
            this.textDescriptionST4.ReadOnly = true;
            this.textDescriptionST4.Size = new System.Drawing.Size(52, 30);
            this.textDescriptionST4.TabIndex = 73;
            this.textDescriptionST4.Text = "20 ft\r\nHeavy";
            // 
            // textDescriptionST5
            // 
            this.textDescriptionST5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST5.Location = new System.Drawing.Point(270, 421);
            this.textDescriptionST5.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST5.Multiline = true;
            this.textDescriptionST5.Name = "textDescriptionST5";
            this.textDescriptionST5.ReadOnly = true;
            this.textDescriptionST5.Size = new System.Drawing.Size(52, 30);
            this.textDescriptionST5.TabIndex = 83;
            this.textDescriptionST5.Text = "40 ft\r\nLight";
            // 
            // textDescriptionST6
            // 
            this.textDescriptionST6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST6.Location = new System.Drawing.Point(270, 474);
            this.textDescriptionST6.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST6.Multiline = true;
            this.textDescriptionST6.Name = "textDescriptionST6";
            this.textDescriptionST6.ReadOnly = true;
            this.textDescriptionST6.Size = new System.Drawing.Size(52, 30);
            this.textDescriptionST6.TabIndex = 93;
            this.textDescriptionST6.Text = "Flooded 1\r\nHull";
            // 
            // textDescriptionST7
            // 
            this.textDescriptionST7.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST7.Location = new System.Drawing.Point(270, 527);
            this.textDescriptionST7.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST7.Multiline = true;
            this.textDescriptionST7.Name = "textDescriptionST7";
            this.textDescriptionST7.ReadOnly = true;
            this.textDescriptionST7.Size = new System.Drawing.Size(52, 30);
            this.textDescriptionST7.TabIndex = 103;
            this.textDescriptionST7.Text = "Flooded 2\r\nSupport";
            // 
            // textDescriptionST8a
            // 
            this.textDescriptionST8a.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST8a.Location = new System.Drawing.Point(270, 580);
            this.textDescriptionST8a.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST8a.Multiline = true;
            this.textDescriptionST8a.Name = "textDescriptionST8a";
            this.textDescriptionST8a.ReadOnly = true;
            this.textDescriptionST8a.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST8a.TabIndex = 113;
            this.textDescriptionST8a.Text = "Flooded 1\r\nHull";
            // 
            // textDescriptionST8b
            // 
            this.textDescriptionST8b.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDescriptionST8b.Location = new System.Drawing.Point(270, 633);
            this.textDescriptionST8b.Margin = new System.Windows.Forms.Padding(2);
            this.textDescriptionST8b.Multiline = true;
            this.textDescriptionST8b.Name = "textDescriptionST8b";
            this.textDescriptionST8b.ReadOnly = true;
            this.textDescriptionST8b.Size = new System.Drawing.Size(52, 50);
            this.textDescriptionST8b.TabIndex = 123;
            this.textDescriptionST8b.Text = "Flooded 2\r\nHull";
            // 
            // pictureBoxHelpST3
            // 
            this.pictureBoxHelpST3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT3.Image")));
            this.pictureBoxHelpST3.Location = new System.Drawing.Point(271, 345);
            this.pictureBoxHelpST3.Name = "pictureBoxHelpST3";
            this.pictureBoxHelpST3.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST3.TabIndex = 372;
            this.pictureBoxHelpST3.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST3, "Gas fuel tank full,\nballast tanks empty,\nmax 20 ft stack weight or 24t/TEU in hol" +
        "d,\nmax 20 ft stack weight on deck");
            // 
            // pictureBoxHelpST4
            // 
            this.pictureBoxHelpST4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT3.Image")));
            this.pictureBoxHelpST4.Location = new System.Drawing.Point(271, 398);
            this.pictureBoxHelpST4.Name = "pictureBoxHelpST4";
            this.pictureBoxHelpST4.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST4.TabIndex = 372;
            this.pictureBoxHelpST4.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST4, "Gas fuel tank full,\nballast tanks empty,\nmax 20 ft stack weight or 24t/TEU in hol" +
        "d,\nmax 20 ft stack weight on deck");
            // 
            // pictureBoxHelpST5
            // 
            this.pictureBoxHelpST5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT3.Image")));
            this.pictureBoxHelpST5.Location = new System.Drawing.Point(271, 451);
            this.pictureBoxHelpST5.Name = "pictureBoxHelpST5";
            this.pictureBoxHelpST5.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST5.TabIndex = 372;
            this.pictureBoxHelpST5.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST5, "Gas fuel tank 10% filled,\nballast tanks empty,\n16t/FEU in hold,\n90% of max 40 ft " +
        "stack weight on deck but max 17t/FEU");
            // 
            // pictureBoxHelpST6
            // 
            this.pictureBoxHelpST6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT3.Image")));
            this.pictureBoxHelpST6.Location = new System.Drawing.Point(271, 504);
            this.pictureBoxHelpST6.Name = "pictureBoxHelpST6";
            this.pictureBoxHelpST6.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST6.TabIndex = 372;
            this.pictureBoxHelpST6.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST6, "Filled up to Tdam,\ngas fuel tank empty,\n20 t/FEU in hold,\nmax 40 ft stack weight o" +
        "n deck");
            // 
            // pictureBoxHelpST7
            // 
            this.pictureBoxHelpST7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT4.Image")));
            this.pictureBoxHelpST7.Location = new System.Drawing.Point(271, 557);
            this.pictureBoxHelpST7.Name = "pictureBoxHelpST7";
            this.pictureBoxHelpST7.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST7.TabIndex = 373;
            this.pictureBoxHelpST7.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST7, "Filled up to tank top,\ngas fuel tank empty,\n20 t/FEU in hold,\nmax 40 ft stack wei" +
        "ght on deck");
            // 
            // pictureBoxHelpST8a
            // 
            this.pictureBoxHelpST8a.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT4.Image")));
            this.pictureBoxHelpST8a.Location = new System.Drawing.Point(271, 610);
            this.pictureBoxHelpST8a.Name = "pictureBoxHelpST8a";
            this.pictureBoxHelpST8a.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST8a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST8a.TabIndex = 374;
            this.pictureBoxHelpST8a.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST8a, "Ballast tanks and aft cargo area are filled up to TDAM,\ngas fuel tank empty,\n20 t" +
        "/FEU in hold,\nmax 40 ft stack weight on deck");
            // 
            // pictureBoxHelpST8b
            // 
            this.pictureBoxHelpST8b.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHelpDT4.Image")));
            this.pictureBoxHelpST8b.Location = new System.Drawing.Point(271, 663);
            this.pictureBoxHelpST8b.Name = "pictureBoxHelpST8b";
            this.pictureBoxHelpST8b.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHelpST8b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxHelpST8b.TabIndex = 375;
            this.pictureBoxHelpST8b.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxHelpST8b, "Ballast tanks and forward cargo area are filled up to TDAM,\ngas fuel tank empty,\n20" +
        " t/FEU in hold,\nmax 40 ft stack weight on deck");
            // 
            // groupBoxFuelGas
            // 
            this.groupBoxFuelGas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFuelGas.Controls.Add(this.labelFuelGasDensity);
            this.groupBoxFuelGas.Controls.Add(this.labelFuelGasVapourP);
            this.groupBoxFuelGas.Controls.Add(this.textFuelGasDensity);
            this.groupBoxFuelGas.Controls.Add(this.textFuelGasVapourP);
            this.groupBoxFuelGas.Controls.Add(this.labelGasDensityUnit);
            this.groupBoxFuelGas.Controls.Add(this.labelVapourPresUnit);
            this.groupBoxFuelGas.Location = new System.Drawing.Point(706, 400);
            this.groupBoxFuelGas.Name = "groupBoxFuelGas";
            this.groupBoxFuelGas.Size = new System.Drawing.Size(374, 78);
            this.groupBoxFuelGas.TabIndex = 190;
            this.groupBoxFuelGas.TabStop = false;
            this.groupBoxFuelGas.Text = "Fuel gas";
            // 
            // labelGasDensityUnit
            // 
            this.labelGasDensityUnit.AutoSize = true;
            this.labelGasDensityUnit.Location = new System.Drawing.Point(300, 22);
            this.labelGasDensityUnit.Name = "labelGasDensityUnit";
            this.labelGasDensityUnit.Size = new System.Drawing.Size(35, 13);
            this.labelGasDensityUnit.TabIndex = 96;
            this.labelGasDensityUnit.Text = "(t/m3)";
            // 
            // labelVapourPresUnit
            // 
            this.labelVapourPresUnit.AutoSize = true;
            this.labelVapourPresUnit.Location = new System.Drawing.Point(300, 45);
            this.labelVapourPresUnit.Name = "labelVapourPresUnit";
            this.labelVapourPresUnit.Size = new System.Drawing.Size(35, 13);
            this.labelVapourPresUnit.TabIndex = 96;
            this.labelVapourPresUnit.Text = "(kPa)";
            // 
            // textFuelGasDensity
            // 
            this.textFuelGasDensity.Location = new System.Drawing.Point(194, 19);
            this.textFuelGasDensity.Name = "textFuelGasDensity";
            this.textFuelGasDensity.Size = new System.Drawing.Size(100, 20);
            this.textFuelGasDensity.TabIndex = 95;
            // 
            // textFuelGasVapourP
            // 
            this.textFuelGasVapourP.Location = new System.Drawing.Point(194, 42);
            this.textFuelGasVapourP.Name = "textFuelGasVapourP";
            this.textFuelGasVapourP.Size = new System.Drawing.Size(100, 20);
            this.textFuelGasVapourP.TabIndex = 95;
            // 
            // labelFuelGasDensity
            // 
            this.labelFuelGasDensity.AutoSize = true;
            this.labelFuelGasDensity.Location = new System.Drawing.Point(16, 22);
            this.labelFuelGasDensity.Name = "labelFuelGasDensity";
            this.labelFuelGasDensity.Size = new System.Drawing.Size(42, 13);
            this.labelFuelGasDensity.TabIndex = 0;
            this.labelFuelGasDensity.Text = "Density";
            // 
            // labelFuelGasVapourP
            // 
            this.labelFuelGasVapourP.AutoSize = true;
            this.labelFuelGasVapourP.Location = new System.Drawing.Point(16, 45);
            this.labelFuelGasVapourP.Name = "labelFuelGasVapourP";
            this.labelFuelGasVapourP.Size = new System.Drawing.Size(42, 13);
            this.labelFuelGasVapourP.TabIndex = 0;
            this.labelFuelGasVapourP.Text = "Vapour pressure";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(82, 731);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 13);
            this.label8.TabIndex = 370;
            this.label8.Text = "40\' containers";
            // 
            // labelNoteForHeeledDraught
            // 
            this.labelNoteForHeeledDraught.AutoSize = true;
            this.labelNoteForHeeledDraught.Location = new System.Drawing.Point(350, 672);
            this.labelNoteForHeeledDraught.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelNoteForHeeledDraught.Name = "labelNoteForHeeledDraught";
            this.labelNoteForHeeledDraught.Size = new System.Drawing.Size(228, 13);
            this.labelNoteForHeeledDraught.TabIndex = 372;
            this.labelNoteForHeeledDraught.Text = "NOTE: Draught for flooded condition is draught at CL";
            // 
            // RV5_Design_ContainerGasFuel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1090, 755);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.groupBoxFuelGas);
            this.Controls.Add(this.labelLC1);
            this.Controls.Add(this.labelLC2);
            this.Controls.Add(this.labelLC3);
            this.Controls.Add(this.labelLC4);
            this.Controls.Add(this.labelLC5);
            this.Controls.Add(this.labelLC6);
            this.Controls.Add(this.labelLC7);
            this.Controls.Add(this.labelLC8);
            this.Controls.Add(this.labelLC9);
            this.Controls.Add(this.labelLC10);
            this.Controls.Add(this.labelLC11);
            this.Controls.Add(this.labelLC12);
            this.Controls.Add(this.pictureBoxPlanST1);
            this.Controls.Add(this.pictureBoxPlanST1a);
            this.Controls.Add(this.pictureBoxPlanST2);
            this.Controls.Add(this.pictureBoxPlanST2a);
            this.Controls.Add(this.pictureBoxPlanST2b);
            this.Controls.Add(this.pictureBoxPlanST3);
            this.Controls.Add(this.pictureBoxPlanST4);
            this.Controls.Add(this.pictureBoxPlanST5);
            this.Controls.Add(this.pictureBoxPlanST6);
            this.Controls.Add(this.pictureBoxPlanST7);
            this.Controls.Add(this.pictureBoxPlanST8a);
            this.Controls.Add(this.pictureBoxPlanST8b);
            this.Controls.Add(this.pictureBoxSecST1);
            this.Controls.Add(this.pictureBoxSecST1a);
            this.Controls.Add(this.pictureBoxSecST2);
            this.Controls.Add(this.pictureBoxSecST2a);
            this.Controls.Add(this.pictureBoxSecST2b);
            this.Controls.Add(this.pictureBoxSecST3);
            this.Controls.Add(this.pictureBoxSecST4);
            this.Controls.Add(this.pictureBoxSecST5);
            this.Controls.Add(this.pictureBoxSecST6);
            this.Controls.Add(this.pictureBoxSecST7);
            this.Controls.Add(this.pictureBoxSecST8a);
            this.Controls.Add(this.pictureBoxSecST8b);
            this.Controls.Add(this.pictureBoxHelpST3);
            this.Controls.Add(this.pictureBoxHelpST4);
            this.Controls.Add(this.pictureBoxHelpST5);
            this.Controls.Add(this.pictureBoxHelpST6);
            this.Controls.Add(this.pictureBoxHelpST7);
            this.Controls.Add(this.pictureBoxHelpST8a);
            this.Controls.Add(this.pictureBoxHelpST8b);
            this.Controls.Add(this.labelDescriptionHeading);
            this.Controls.Add(this.textDescriptionST1);
            this.Controls.Add(this.textDescriptionST1a);
            this.Controls.Add(this.textDescriptionST2);
            this.Controls.Add(this.textDescriptionST2a);
            this.Controls.Add(this.textDescriptionST2b);
            this.Controls.Add(this.textDescriptionST3);
            this.Controls.Add(this.textDescriptionST4);
            this.Controls.Add(this.textDescriptionST5);
            this.Controls.Add(this.textDescriptionST6);
            this.Controls.Add(this.textDescriptionST7);
            this.Controls.Add(this.textDescriptionST8a);
            this.Controls.Add(this.textDescriptionST8b);
            this.Controls.Add(this.buttonBMTargets);
            this.Controls.Add(this.textDraughtLC1);
            this.Controls.Add(this.textDraughtLC2);
            this.Controls.Add(this.textDraughtLC3);
            this.Controls.Add(this.textDraughtLC4);
            this.Controls.Add(this.textDraughtLC5);
            this.Controls.Add(this.textDraughtLC6);
            this.Controls.Add(this.textDraughtLC7);
            this.Controls.Add(this.textDraughtLC8);
            this.Controls.Add(this.textDraughtLC9);
            this.Controls.Add(this.textDraughtLC10);
            this.Controls.Add(this.textDraughtLC11);
            this.Controls.Add(this.textDraughtLC12);
            this.Controls.Add(this.textKrLC1);
            this.Controls.Add(this.textKrLC2);
            this.Controls.Add(this.textKrLC3);
            this.Controls.Add(this.textKrLC4);
            this.Controls.Add(this.textKrLC5);
            this.Controls.Add(this.textKrLC6);
            this.Controls.Add(this.textKrLC7);
            this.Controls.Add(this.textKrLC8);
            this.Controls.Add(this.textKrLC9);
            this.Controls.Add(this.textKrLC10);
            this.Controls.Add(this.textKrLC11);
            this.Controls.Add(this.textKrLC12);
            this.Controls.Add(this.textGMLC1);
            this.Controls.Add(this.textGMLC2);
            this.Controls.Add(this.textGMLC3);
            this.Controls.Add(this.textGMLC4);
            this.Controls.Add(this.textGMLC5);
            this.Controls.Add(this.textGMLC6);
            this.Controls.Add(this.textGMLC7);
            this.Controls.Add(this.textGMLC8);
            this.Controls.Add(this.textGMLC9);
            this.Controls.Add(this.textGMLC10);
            this.Controls.Add(this.textGMLC11);
            this.Controls.Add(this.textGMLC12);
            this.Controls.Add(this.buttonLC1);
            this.Controls.Add(this.buttonLC2);
            this.Controls.Add(this.buttonLC3);
            this.Controls.Add(this.buttonLC4);
            this.Controls.Add(this.buttonLC5);
            this.Controls.Add(this.buttonLC6);
            this.Controls.Add(this.buttonLC7);
            this.Controls.Add(this.buttonLC8);
            this.Controls.Add(this.buttonLC9);
            this.Controls.Add(this.buttonLC10);
            this.Controls.Add(this.buttonLC11);
            this.Controls.Add(this.buttonLC12);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.groupBoxContainersOnDeck);
            this.Controls.Add(this.groupBoxContainersInHold);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelHeelAngleST6);
            this.Controls.Add(this.labelHeelAngleST7);
            this.Controls.Add(this.labelHeelAngleST8a);
            this.Controls.Add(this.labelHeelAngleST8b);
            this.Controls.Add(this.textHeelAngleLC9);
            this.Controls.Add(this.textHeelAngleLC10);
            this.Controls.Add(this.textHeelAngleLC11);
            this.Controls.Add(this.textHeelAngleLC12);
            this.Controls.Add(this.labelNoteForHeeledDraught);
            this.Name = "RV5_Design_ContainerGasFuel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Design load combinations - Container carriers";
            this.groupBoxContainersInHold.ResumeLayout(false);
            this.groupBoxContainersInHold.PerformLayout();
            this.groupBoxContainersOnDeck.ResumeLayout(false);
            this.groupBoxContainersOnDeck.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST1a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST2b).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST3).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST4).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST5).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST6).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST7).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST8a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxPlanST8b).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST3).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST4).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST5).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST6).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST7).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST8a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxHelpST8b).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST1a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST2b).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST3).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST4).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST5).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST6).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST7).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST8a).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxSecST8b).EndInit();
            this.groupBoxFuelGas.ResumeLayout(false);
            this.groupBoxFuelGas.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
