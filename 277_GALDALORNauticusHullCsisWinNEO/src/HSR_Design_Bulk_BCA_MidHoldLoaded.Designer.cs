namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class HSR_Design_Bulk_BCA_MidHoldLoaded
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HSR_Design_Bulk_BCA_MidHoldLoaded));
            panel1 = new System.Windows.Forms.Panel();
            label25 = new System.Windows.Forms.Label();
            label24 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            labelLC16 = new System.Windows.Forms.Label();
            picture17_Long = new System.Windows.Forms.PictureBox();
            picture17_Aft = new System.Windows.Forms.PictureBox();
            picture17_Mid = new System.Windows.Forms.PictureBox();
            textDraught15 = new System.Windows.Forms.TextBox();
            textDraught14 = new System.Windows.Forms.TextBox();
            picture17_For = new System.Windows.Forms.PictureBox();
            textDraught04 = new System.Windows.Forms.TextBox();
            labelLC18 = new System.Windows.Forms.Label();
            labelLC17 = new System.Windows.Forms.Label();
            labelLC19 = new System.Windows.Forms.Label();
            picture18_Long = new System.Windows.Forms.PictureBox();
            picture18_Aft = new System.Windows.Forms.PictureBox();
            picture15_For = new System.Windows.Forms.PictureBox();
            picture15_Mid = new System.Windows.Forms.PictureBox();
            picture15_Aft = new System.Windows.Forms.PictureBox();
            picture15_Long = new System.Windows.Forms.PictureBox();
            picture14_For = new System.Windows.Forms.PictureBox();
            picture14_Mid = new System.Windows.Forms.PictureBox();
            picture13_Long = new System.Windows.Forms.PictureBox();
            picture19_For = new System.Windows.Forms.PictureBox();
            picture13_Aft = new System.Windows.Forms.PictureBox();
            picture19_Mid = new System.Windows.Forms.PictureBox();
            picture13_Mid = new System.Windows.Forms.PictureBox();
            picture19_Aft = new System.Windows.Forms.PictureBox();
            picture19_Long = new System.Windows.Forms.PictureBox();
            picture14_Aft = new System.Windows.Forms.PictureBox();
            picture14_Long = new System.Windows.Forms.PictureBox();
            picture13_For = new System.Windows.Forms.PictureBox();
            picture18_For = new System.Windows.Forms.PictureBox();
            picture18_Mid = new System.Windows.Forms.PictureBox();
            picture12_For = new System.Windows.Forms.PictureBox();
            picture12_Mid = new System.Windows.Forms.PictureBox();
            picture12_Aft = new System.Windows.Forms.PictureBox();
            picture12_Long = new System.Windows.Forms.PictureBox();
            picture10_For = new System.Windows.Forms.PictureBox();
            picture10_Aft = new System.Windows.Forms.PictureBox();
            picture10_Long = new System.Windows.Forms.PictureBox();
            picture10_Mid = new System.Windows.Forms.PictureBox();
            picture09_For = new System.Windows.Forms.PictureBox();
            picture09_Mid = new System.Windows.Forms.PictureBox();
            picture09_Aft = new System.Windows.Forms.PictureBox();
            picture09_Long = new System.Windows.Forms.PictureBox();
            picture08_For = new System.Windows.Forms.PictureBox();
            picture08_Mid = new System.Windows.Forms.PictureBox();
            picture08_Aft = new System.Windows.Forms.PictureBox();
            picture08_Long = new System.Windows.Forms.PictureBox();
            labelLC15 = new System.Windows.Forms.Label();
            labelLC14 = new System.Windows.Forms.Label();
            labelLC13 = new System.Windows.Forms.Label();
            labelLC12 = new System.Windows.Forms.Label();
            labelLC10 = new System.Windows.Forms.Label();
            labelLC09 = new System.Windows.Forms.Label();
            labelLC08 = new System.Windows.Forms.Label();
            buttonDefault = new System.Windows.Forms.Button();
            buttonParameters = new System.Windows.Forms.Button();
            buttonSave = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            buttonOK = new System.Windows.Forms.Button();
            label9 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            picture07_For = new System.Windows.Forms.PictureBox();
            picture07_Mid = new System.Windows.Forms.PictureBox();
            picture07_Aft = new System.Windows.Forms.PictureBox();
            picture07_Long = new System.Windows.Forms.PictureBox();
            picture06_For = new System.Windows.Forms.PictureBox();
            picture06_Mid = new System.Windows.Forms.PictureBox();
            picture06_Aft = new System.Windows.Forms.PictureBox();
            picture06_Long = new System.Windows.Forms.PictureBox();
            picture05_For = new System.Windows.Forms.PictureBox();
            picture05_Mid = new System.Windows.Forms.PictureBox();
            picture05_Aft = new System.Windows.Forms.PictureBox();
            picture05_Long = new System.Windows.Forms.PictureBox();
            picture04_For = new System.Windows.Forms.PictureBox();
            picture04_Mid = new System.Windows.Forms.PictureBox();
            picture04_Aft = new System.Windows.Forms.PictureBox();
            picture04_Long = new System.Windows.Forms.PictureBox();
            picture03_For = new System.Windows.Forms.PictureBox();
            picture03_Mid = new System.Windows.Forms.PictureBox();
            picture03_Aft = new System.Windows.Forms.PictureBox();
            picture03_Long = new System.Windows.Forms.PictureBox();
            picture02_For = new System.Windows.Forms.PictureBox();
            picture02_Mid = new System.Windows.Forms.PictureBox();
            picture02_Aft = new System.Windows.Forms.PictureBox();
            picture02_Long = new System.Windows.Forms.PictureBox();
            picture01_For = new System.Windows.Forms.PictureBox();
            picture01_Mid = new System.Windows.Forms.PictureBox();
            picture01_Aft = new System.Windows.Forms.PictureBox();
            picture01_Long = new System.Windows.Forms.PictureBox();
            labelLC07 = new System.Windows.Forms.Label();
            labelLC06 = new System.Windows.Forms.Label();
            buttonMaxCargoMass = new System.Windows.Forms.Button();
            labelLC05 = new System.Windows.Forms.Label();
            labelLC04 = new System.Windows.Forms.Label();
            labelLC03 = new System.Windows.Forms.Label();
            labelLC02 = new System.Windows.Forms.Label();
            labelLC01 = new System.Windows.Forms.Label();
            picture16_For = new System.Windows.Forms.PictureBox();
            picture16_Mid = new System.Windows.Forms.PictureBox();
            picture16_Aft = new System.Windows.Forms.PictureBox();
            picture16_Long = new System.Windows.Forms.PictureBox();
            labelLC20 = new System.Windows.Forms.Label();
            picture20_For = new System.Windows.Forms.PictureBox();
            picture20_Mid = new System.Windows.Forms.PictureBox();
            picture20_Aft = new System.Windows.Forms.PictureBox();
            label13 = new System.Windows.Forms.Label();
            picture20_Long = new System.Windows.Forms.PictureBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            buttonLC22 = new System.Windows.Forms.Button();
            buttonLC21 = new System.Windows.Forms.Button();
            textDraught21 = new System.Windows.Forms.TextBox();
            textDraught22 = new System.Windows.Forms.TextBox();
            picture22_For = new System.Windows.Forms.PictureBox();
            picture22_Mid = new System.Windows.Forms.PictureBox();
            picture22_Aft = new System.Windows.Forms.PictureBox();
            picture22_Long = new System.Windows.Forms.PictureBox();
            picture21_For = new System.Windows.Forms.PictureBox();
            picture21_Mid = new System.Windows.Forms.PictureBox();
            picture21_Aft = new System.Windows.Forms.PictureBox();
            picture21_Long = new System.Windows.Forms.PictureBox();
            labelLC22 = new System.Windows.Forms.Label();
            labelLC21 = new System.Windows.Forms.Label();
            buttonLC20 = new System.Windows.Forms.Button();
            buttonLC19 = new System.Windows.Forms.Button();
            buttonLC18 = new System.Windows.Forms.Button();
            buttonLC17 = new System.Windows.Forms.Button();
            buttonLC16 = new System.Windows.Forms.Button();
            textDraught20 = new System.Windows.Forms.TextBox();
            textDraught19 = new System.Windows.Forms.TextBox();
            textDraught18 = new System.Windows.Forms.TextBox();
            textDraught17 = new System.Windows.Forms.TextBox();
            textDraught16 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            picture11_Mid = new System.Windows.Forms.PictureBox();
            buttonLC11 = new System.Windows.Forms.Button();
            textDraught11 = new System.Windows.Forms.TextBox();
            picture11_For = new System.Windows.Forms.PictureBox();
            picture11_Aft = new System.Windows.Forms.PictureBox();
            picture11_Long = new System.Windows.Forms.PictureBox();
            labelLC11 = new System.Windows.Forms.Label();
            buttonLC15 = new System.Windows.Forms.Button();
            buttonLC14 = new System.Windows.Forms.Button();
            buttonLC13 = new System.Windows.Forms.Button();
            buttonLC12 = new System.Windows.Forms.Button();
            buttonLC10 = new System.Windows.Forms.Button();
            buttonLC09 = new System.Windows.Forms.Button();
            buttonLC08 = new System.Windows.Forms.Button();
            buttonLC07 = new System.Windows.Forms.Button();
            buttonLC06 = new System.Windows.Forms.Button();
            buttonLC05 = new System.Windows.Forms.Button();
            buttonLC04 = new System.Windows.Forms.Button();
            buttonLC03 = new System.Windows.Forms.Button();
            buttonLC02 = new System.Windows.Forms.Button();
            buttonLC01 = new System.Windows.Forms.Button();
            textDraught08 = new System.Windows.Forms.TextBox();
            textDraught09 = new System.Windows.Forms.TextBox();
            textDraught10 = new System.Windows.Forms.TextBox();
            textDraught12 = new System.Windows.Forms.TextBox();
            textDraught13 = new System.Windows.Forms.TextBox();
            textDraught07 = new System.Windows.Forms.TextBox();
            textDraught06 = new System.Windows.Forms.TextBox();
            textDraught05 = new System.Windows.Forms.TextBox();
            textDraught01 = new System.Windows.Forms.TextBox();
            textDraught02 = new System.Windows.Forms.TextBox();
            textDraught03 = new System.Windows.Forms.TextBox();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            buttonBMTargets = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)picture17_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture17_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture17_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture17_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture15_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture14_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture19_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture13_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture18_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture12_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture10_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture09_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture08_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture07_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture06_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture05_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture04_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture03_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture02_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture01_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture16_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture20_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Long).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picture22_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Long).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture21_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Long).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picture11_Mid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture11_For).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture11_Aft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picture11_Long).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Location = new System.Drawing.Point(605, 9);
            panel1.Margin = new System.Windows.Forms.Padding(4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(5, 447);
            panel1.TabIndex = 205;
            // 
            // label25
            // 
            label25.Location = new System.Drawing.Point(235, 28);
            label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(32, 20);
            label25.TabIndex = 63;
            label25.Text = "Aft";
            // 
            // label24
            // 
            label24.Location = new System.Drawing.Point(288, 28);
            label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(32, 20);
            label24.TabIndex = 64;
            label24.Text = "Mid";
            // 
            // label26
            // 
            label26.Location = new System.Drawing.Point(43, 28);
            label26.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(117, 20);
            label26.TabIndex = 62;
            label26.Text = "Loading pattern";
            // 
            // label18
            // 
            label18.Location = new System.Drawing.Point(11, 28);
            label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(32, 20);
            label18.TabIndex = 61;
            label18.Text = "LC";
            // 
            // label23
            // 
            label23.Location = new System.Drawing.Point(341, 28);
            label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(43, 20);
            label23.TabIndex = 65;
            label23.Text = "Fore";
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(395, 28);
            label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(64, 20);
            label22.TabIndex = 66;
            label22.Text = "Draught";
            // 
            // labelLC16
            // 
            labelLC16.Location = new System.Drawing.Point(11, 60);
            labelLC16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC16.Name = "labelLC16";
            labelLC16.Size = new System.Drawing.Size(27, 20);
            labelLC16.TabIndex = 101;
            labelLC16.Text = "16";
            // 
            // picture17_Long
            // 
            picture17_Long.Image = (System.Drawing.Image)resources.GetObject("picture17_Long.Image");
            picture17_Long.Location = new System.Drawing.Point(43, 100);
            picture17_Long.Margin = new System.Windows.Forms.Padding(4);
            picture17_Long.Name = "picture17_Long";
            picture17_Long.Size = new System.Drawing.Size(177, 43);
            picture17_Long.TabIndex = 102;
            picture17_Long.TabStop = false;
            // 
            // picture17_Aft
            // 
            picture17_Aft.Image = (System.Drawing.Image)resources.GetObject("picture17_Aft.Image");
            picture17_Aft.Location = new System.Drawing.Point(235, 100);
            picture17_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture17_Aft.Name = "picture17_Aft";
            picture17_Aft.Size = new System.Drawing.Size(41, 43);
            picture17_Aft.TabIndex = 103;
            picture17_Aft.TabStop = false;
            // 
            // picture17_Mid
            // 
            picture17_Mid.Image = (System.Drawing.Image)resources.GetObject("picture17_Mid.Image");
            picture17_Mid.Location = new System.Drawing.Point(288, 100);
            picture17_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture17_Mid.Name = "picture17_Mid";
            picture17_Mid.Size = new System.Drawing.Size(41, 43);
            picture17_Mid.TabIndex = 104;
            picture17_Mid.TabStop = false;
            // 
            // textDraught15
            // 
            textDraught15.Location = new System.Drawing.Point(1003, 414);
            textDraught15.Margin = new System.Windows.Forms.Padding(4);
            textDraught15.Name = "textDraught15";
            textDraught15.Size = new System.Drawing.Size(59, 22);
            textDraught15.TabIndex = 114;
            // 
            // textDraught14
            // 
            textDraught14.Location = new System.Drawing.Point(1003, 364);
            textDraught14.Margin = new System.Windows.Forms.Padding(4);
            textDraught14.Name = "textDraught14";
            textDraught14.Size = new System.Drawing.Size(59, 22);
            textDraught14.TabIndex = 113;
            // 
            // picture17_For
            // 
            picture17_For.Image = (System.Drawing.Image)resources.GetObject("picture17_For.Image");
            picture17_For.Location = new System.Drawing.Point(341, 100);
            picture17_For.Margin = new System.Windows.Forms.Padding(4);
            picture17_For.Name = "picture17_For";
            picture17_For.Size = new System.Drawing.Size(41, 43);
            picture17_For.TabIndex = 105;
            picture17_For.TabStop = false;
            // 
            // textDraught04
            // 
            textDraught04.Location = new System.Drawing.Point(395, 214);
            textDraught04.Margin = new System.Windows.Forms.Padding(4);
            textDraught04.Name = "textDraught04";
            textDraught04.Size = new System.Drawing.Size(59, 22);
            textDraught04.TabIndex = 104;
            // 
            // labelLC18
            // 
            labelLC18.Location = new System.Drawing.Point(11, 160);
            labelLC18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC18.Name = "labelLC18";
            labelLC18.Size = new System.Drawing.Size(27, 20);
            labelLC18.TabIndex = 171;
            labelLC18.Text = "18";
            // 
            // labelLC17
            // 
            labelLC17.Location = new System.Drawing.Point(11, 110);
            labelLC17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC17.Name = "labelLC17";
            labelLC17.Size = new System.Drawing.Size(27, 20);
            labelLC17.TabIndex = 170;
            labelLC17.Text = "17";
            // 
            // labelLC19
            // 
            labelLC19.Location = new System.Drawing.Point(619, 60);
            labelLC19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC19.Name = "labelLC19";
            labelLC19.Size = new System.Drawing.Size(27, 20);
            labelLC19.TabIndex = 172;
            labelLC19.Text = "19";
            // 
            // picture18_Long
            // 
            picture18_Long.Image = (System.Drawing.Image)resources.GetObject("picture18_Long.Image");
            picture18_Long.Location = new System.Drawing.Point(43, 150);
            picture18_Long.Margin = new System.Windows.Forms.Padding(4);
            picture18_Long.Name = "picture18_Long";
            picture18_Long.Size = new System.Drawing.Size(177, 43);
            picture18_Long.TabIndex = 173;
            picture18_Long.TabStop = false;
            // 
            // picture18_Aft
            // 
            picture18_Aft.Image = (System.Drawing.Image)resources.GetObject("picture18_Aft.Image");
            picture18_Aft.Location = new System.Drawing.Point(235, 150);
            picture18_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture18_Aft.Name = "picture18_Aft";
            picture18_Aft.Size = new System.Drawing.Size(41, 43);
            picture18_Aft.TabIndex = 174;
            picture18_Aft.TabStop = false;
            // 
            // picture15_For
            // 
            picture15_For.Image = (System.Drawing.Image)resources.GetObject("picture15_For.Image");
            picture15_For.Location = new System.Drawing.Point(949, 405);
            picture15_For.Margin = new System.Windows.Forms.Padding(4);
            picture15_For.Name = "picture15_For";
            picture15_For.Size = new System.Drawing.Size(41, 43);
            picture15_For.TabIndex = 128;
            picture15_For.TabStop = false;
            // 
            // picture15_Mid
            // 
            picture15_Mid.Image = (System.Drawing.Image)resources.GetObject("picture15_Mid.Image");
            picture15_Mid.Location = new System.Drawing.Point(896, 405);
            picture15_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture15_Mid.Name = "picture15_Mid";
            picture15_Mid.Size = new System.Drawing.Size(41, 43);
            picture15_Mid.TabIndex = 127;
            picture15_Mid.TabStop = false;
            // 
            // picture15_Aft
            // 
            picture15_Aft.Image = (System.Drawing.Image)resources.GetObject("picture15_Aft.Image");
            picture15_Aft.Location = new System.Drawing.Point(843, 405);
            picture15_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture15_Aft.Name = "picture15_Aft";
            picture15_Aft.Size = new System.Drawing.Size(41, 43);
            picture15_Aft.TabIndex = 126;
            picture15_Aft.TabStop = false;
            // 
            // picture15_Long
            // 
            picture15_Long.Image = (System.Drawing.Image)resources.GetObject("picture15_Long.Image");
            picture15_Long.Location = new System.Drawing.Point(651, 405);
            picture15_Long.Margin = new System.Windows.Forms.Padding(4);
            picture15_Long.Name = "picture15_Long";
            picture15_Long.Size = new System.Drawing.Size(177, 43);
            picture15_Long.TabIndex = 125;
            picture15_Long.TabStop = false;
            // 
            // picture14_For
            // 
            picture14_For.Image = (System.Drawing.Image)resources.GetObject("picture14_For.Image");
            picture14_For.Location = new System.Drawing.Point(949, 355);
            picture14_For.Margin = new System.Windows.Forms.Padding(4);
            picture14_For.Name = "picture14_For";
            picture14_For.Size = new System.Drawing.Size(41, 43);
            picture14_For.TabIndex = 124;
            picture14_For.TabStop = false;
            // 
            // picture14_Mid
            // 
            picture14_Mid.Image = (System.Drawing.Image)resources.GetObject("picture14_Mid.Image");
            picture14_Mid.Location = new System.Drawing.Point(896, 355);
            picture14_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture14_Mid.Name = "picture14_Mid";
            picture14_Mid.Size = new System.Drawing.Size(41, 43);
            picture14_Mid.TabIndex = 123;
            picture14_Mid.TabStop = false;
            // 
            // picture13_Long
            // 
            picture13_Long.Image = (System.Drawing.Image)resources.GetObject("picture13_Long.Image");
            picture13_Long.Location = new System.Drawing.Point(651, 305);
            picture13_Long.Margin = new System.Windows.Forms.Padding(4);
            picture13_Long.Name = "picture13_Long";
            picture13_Long.Size = new System.Drawing.Size(177, 43);
            picture13_Long.TabIndex = 117;
            picture13_Long.TabStop = false;
            // 
            // picture19_For
            // 
            picture19_For.Image = (System.Drawing.Image)resources.GetObject("picture19_For.Image");
            picture19_For.Location = new System.Drawing.Point(949, 50);
            picture19_For.Margin = new System.Windows.Forms.Padding(4);
            picture19_For.Name = "picture19_For";
            picture19_For.Size = new System.Drawing.Size(41, 43);
            picture19_For.TabIndex = 183;
            picture19_For.TabStop = false;
            // 
            // picture13_Aft
            // 
            picture13_Aft.Image = (System.Drawing.Image)resources.GetObject("picture13_Aft.Image");
            picture13_Aft.Location = new System.Drawing.Point(843, 305);
            picture13_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture13_Aft.Name = "picture13_Aft";
            picture13_Aft.Size = new System.Drawing.Size(41, 43);
            picture13_Aft.TabIndex = 118;
            picture13_Aft.TabStop = false;
            // 
            // picture19_Mid
            // 
            picture19_Mid.Image = (System.Drawing.Image)resources.GetObject("picture19_Mid.Image");
            picture19_Mid.Location = new System.Drawing.Point(896, 50);
            picture19_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture19_Mid.Name = "picture19_Mid";
            picture19_Mid.Size = new System.Drawing.Size(41, 43);
            picture19_Mid.TabIndex = 182;
            picture19_Mid.TabStop = false;
            // 
            // picture13_Mid
            // 
            picture13_Mid.Image = (System.Drawing.Image)resources.GetObject("picture13_Mid.Image");
            picture13_Mid.Location = new System.Drawing.Point(896, 305);
            picture13_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture13_Mid.Name = "picture13_Mid";
            picture13_Mid.Size = new System.Drawing.Size(41, 43);
            picture13_Mid.TabIndex = 119;
            picture13_Mid.TabStop = false;
            // 
            // picture19_Aft
            // 
            picture19_Aft.Image = (System.Drawing.Image)resources.GetObject("picture19_Aft.Image");
            picture19_Aft.Location = new System.Drawing.Point(843, 50);
            picture19_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture19_Aft.Name = "picture19_Aft";
            picture19_Aft.Size = new System.Drawing.Size(41, 43);
            picture19_Aft.TabIndex = 181;
            picture19_Aft.TabStop = false;
            // 
            // picture19_Long
            // 
            picture19_Long.Image = (System.Drawing.Image)resources.GetObject("picture19_Long.Image");
            picture19_Long.Location = new System.Drawing.Point(651, 50);
            picture19_Long.Margin = new System.Windows.Forms.Padding(4);
            picture19_Long.Name = "picture19_Long";
            picture19_Long.Size = new System.Drawing.Size(177, 43);
            picture19_Long.TabIndex = 180;
            picture19_Long.TabStop = false;
            // 
            // picture14_Aft
            // 
            picture14_Aft.Image = (System.Drawing.Image)resources.GetObject("picture14_Aft.Image");
            picture14_Aft.Location = new System.Drawing.Point(843, 355);
            picture14_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture14_Aft.Name = "picture14_Aft";
            picture14_Aft.Size = new System.Drawing.Size(41, 43);
            picture14_Aft.TabIndex = 122;
            picture14_Aft.TabStop = false;
            // 
            // picture14_Long
            // 
            picture14_Long.Image = (System.Drawing.Image)resources.GetObject("picture14_Long.Image");
            picture14_Long.Location = new System.Drawing.Point(651, 355);
            picture14_Long.Margin = new System.Windows.Forms.Padding(4);
            picture14_Long.Name = "picture14_Long";
            picture14_Long.Size = new System.Drawing.Size(177, 43);
            picture14_Long.TabIndex = 121;
            picture14_Long.TabStop = false;
            // 
            // picture13_For
            // 
            picture13_For.Image = (System.Drawing.Image)resources.GetObject("picture13_For.Image");
            picture13_For.Location = new System.Drawing.Point(949, 305);
            picture13_For.Margin = new System.Windows.Forms.Padding(4);
            picture13_For.Name = "picture13_For";
            picture13_For.Size = new System.Drawing.Size(41, 43);
            picture13_For.TabIndex = 120;
            picture13_For.TabStop = false;
            // 
            // picture18_For
            // 
            picture18_For.Image = (System.Drawing.Image)resources.GetObject("picture18_For.Image");
            picture18_For.Location = new System.Drawing.Point(341, 150);
            picture18_For.Margin = new System.Windows.Forms.Padding(4);
            picture18_For.Name = "picture18_For";
            picture18_For.Size = new System.Drawing.Size(41, 43);
            picture18_For.TabIndex = 176;
            picture18_For.TabStop = false;
            // 
            // picture18_Mid
            // 
            picture18_Mid.Image = (System.Drawing.Image)resources.GetObject("picture18_Mid.Image");
            picture18_Mid.Location = new System.Drawing.Point(288, 150);
            picture18_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture18_Mid.Name = "picture18_Mid";
            picture18_Mid.Size = new System.Drawing.Size(41, 43);
            picture18_Mid.TabIndex = 175;
            picture18_Mid.TabStop = false;
            // 
            // picture12_For
            // 
            picture12_For.Image = (System.Drawing.Image)resources.GetObject("picture12_For.Image");
            picture12_For.Location = new System.Drawing.Point(949, 255);
            picture12_For.Margin = new System.Windows.Forms.Padding(4);
            picture12_For.Name = "picture12_For";
            picture12_For.Size = new System.Drawing.Size(41, 43);
            picture12_For.TabIndex = 116;
            picture12_For.TabStop = false;
            // 
            // picture12_Mid
            // 
            picture12_Mid.Image = (System.Drawing.Image)resources.GetObject("picture12_Mid.Image");
            picture12_Mid.Location = new System.Drawing.Point(896, 255);
            picture12_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture12_Mid.Name = "picture12_Mid";
            picture12_Mid.Size = new System.Drawing.Size(41, 43);
            picture12_Mid.TabIndex = 115;
            picture12_Mid.TabStop = false;
            // 
            // picture12_Aft
            // 
            picture12_Aft.Image = (System.Drawing.Image)resources.GetObject("picture12_Aft.Image");
            picture12_Aft.Location = new System.Drawing.Point(843, 255);
            picture12_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture12_Aft.Name = "picture12_Aft";
            picture12_Aft.Size = new System.Drawing.Size(41, 43);
            picture12_Aft.TabIndex = 114;
            picture12_Aft.TabStop = false;
            // 
            // picture12_Long
            // 
            picture12_Long.Image = (System.Drawing.Image)resources.GetObject("picture12_Long.Image");
            picture12_Long.Location = new System.Drawing.Point(651, 255);
            picture12_Long.Margin = new System.Windows.Forms.Padding(4);
            picture12_Long.Name = "picture12_Long";
            picture12_Long.Size = new System.Drawing.Size(177, 43);
            picture12_Long.TabIndex = 113;
            picture12_Long.TabStop = false;
            // 
            // picture10_For
            // 
            picture10_For.Image = (System.Drawing.Image)resources.GetObject("picture10_For.Image");
            picture10_For.Location = new System.Drawing.Point(949, 155);
            picture10_For.Margin = new System.Windows.Forms.Padding(4);
            picture10_For.Name = "picture10_For";
            picture10_For.Size = new System.Drawing.Size(41, 43);
            picture10_For.TabIndex = 112;
            picture10_For.TabStop = false;
            // 
            // picture10_Aft
            // 
            picture10_Aft.Image = (System.Drawing.Image)resources.GetObject("picture10_Aft.Image");
            picture10_Aft.Location = new System.Drawing.Point(843, 155);
            picture10_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture10_Aft.Name = "picture10_Aft";
            picture10_Aft.Size = new System.Drawing.Size(41, 43);
            picture10_Aft.TabIndex = 110;
            picture10_Aft.TabStop = false;
            // 
            // picture10_Long
            // 
            picture10_Long.Image = (System.Drawing.Image)resources.GetObject("picture10_Long.Image");
            picture10_Long.Location = new System.Drawing.Point(651, 155);
            picture10_Long.Margin = new System.Windows.Forms.Padding(4);
            picture10_Long.Name = "picture10_Long";
            picture10_Long.Size = new System.Drawing.Size(177, 43);
            picture10_Long.TabIndex = 109;
            picture10_Long.TabStop = false;
            // 
            // picture10_Mid
            // 
            picture10_Mid.Image = (System.Drawing.Image)resources.GetObject("picture10_Mid.Image");
            picture10_Mid.Location = new System.Drawing.Point(896, 155);
            picture10_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture10_Mid.Name = "picture10_Mid";
            picture10_Mid.Size = new System.Drawing.Size(41, 43);
            picture10_Mid.TabIndex = 111;
            picture10_Mid.TabStop = false;
            // 
            // picture09_For
            // 
            picture09_For.Image = (System.Drawing.Image)resources.GetObject("picture09_For.Image");
            picture09_For.Location = new System.Drawing.Point(949, 105);
            picture09_For.Margin = new System.Windows.Forms.Padding(4);
            picture09_For.Name = "picture09_For";
            picture09_For.Size = new System.Drawing.Size(41, 43);
            picture09_For.TabIndex = 108;
            picture09_For.TabStop = false;
            // 
            // picture09_Mid
            // 
            picture09_Mid.Image = (System.Drawing.Image)resources.GetObject("picture09_Mid.Image");
            picture09_Mid.Location = new System.Drawing.Point(896, 105);
            picture09_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture09_Mid.Name = "picture09_Mid";
            picture09_Mid.Size = new System.Drawing.Size(41, 43);
            picture09_Mid.TabIndex = 107;
            picture09_Mid.TabStop = false;
            // 
            // picture09_Aft
            // 
            picture09_Aft.Image = (System.Drawing.Image)resources.GetObject("picture09_Aft.Image");
            picture09_Aft.Location = new System.Drawing.Point(843, 105);
            picture09_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture09_Aft.Name = "picture09_Aft";
            picture09_Aft.Size = new System.Drawing.Size(41, 43);
            picture09_Aft.TabIndex = 106;
            picture09_Aft.TabStop = false;
            // 
            // picture09_Long
            // 
            picture09_Long.Image = (System.Drawing.Image)resources.GetObject("picture09_Long.Image");
            picture09_Long.Location = new System.Drawing.Point(651, 105);
            picture09_Long.Margin = new System.Windows.Forms.Padding(4);
            picture09_Long.Name = "picture09_Long";
            picture09_Long.Size = new System.Drawing.Size(177, 43);
            picture09_Long.TabIndex = 105;
            picture09_Long.TabStop = false;
            // 
            // picture08_For
            // 
            picture08_For.Image = (System.Drawing.Image)resources.GetObject("picture08_For.Image");
            picture08_For.Location = new System.Drawing.Point(949, 55);
            picture08_For.Margin = new System.Windows.Forms.Padding(4);
            picture08_For.Name = "picture08_For";
            picture08_For.Size = new System.Drawing.Size(41, 43);
            picture08_For.TabIndex = 104;
            picture08_For.TabStop = false;
            // 
            // picture08_Mid
            // 
            picture08_Mid.Image = (System.Drawing.Image)resources.GetObject("picture08_Mid.Image");
            picture08_Mid.Location = new System.Drawing.Point(896, 55);
            picture08_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture08_Mid.Name = "picture08_Mid";
            picture08_Mid.Size = new System.Drawing.Size(41, 43);
            picture08_Mid.TabIndex = 103;
            picture08_Mid.TabStop = false;
            // 
            // picture08_Aft
            // 
            picture08_Aft.Image = (System.Drawing.Image)resources.GetObject("picture08_Aft.Image");
            picture08_Aft.Location = new System.Drawing.Point(843, 55);
            picture08_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture08_Aft.Name = "picture08_Aft";
            picture08_Aft.Size = new System.Drawing.Size(41, 43);
            picture08_Aft.TabIndex = 102;
            picture08_Aft.TabStop = false;
            // 
            // picture08_Long
            // 
            picture08_Long.Image = (System.Drawing.Image)resources.GetObject("picture08_Long.Image");
            picture08_Long.Location = new System.Drawing.Point(651, 55);
            picture08_Long.Margin = new System.Windows.Forms.Padding(4);
            picture08_Long.Name = "picture08_Long";
            picture08_Long.Size = new System.Drawing.Size(177, 43);
            picture08_Long.TabIndex = 101;
            picture08_Long.TabStop = false;
            // 
            // labelLC15
            // 
            labelLC15.Location = new System.Drawing.Point(619, 415);
            labelLC15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC15.Name = "labelLC15";
            labelLC15.Size = new System.Drawing.Size(27, 20);
            labelLC15.TabIndex = 100;
            labelLC15.Text = "15";
            // 
            // labelLC14
            // 
            labelLC14.Location = new System.Drawing.Point(619, 365);
            labelLC14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC14.Name = "labelLC14";
            labelLC14.Size = new System.Drawing.Size(27, 20);
            labelLC14.TabIndex = 99;
            labelLC14.Text = "14";
            // 
            // labelLC13
            // 
            labelLC13.Location = new System.Drawing.Point(619, 315);
            labelLC13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC13.Name = "labelLC13";
            labelLC13.Size = new System.Drawing.Size(27, 20);
            labelLC13.TabIndex = 98;
            labelLC13.Text = "13";
            // 
            // labelLC12
            // 
            labelLC12.Location = new System.Drawing.Point(619, 265);
            labelLC12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC12.Name = "labelLC12";
            labelLC12.Size = new System.Drawing.Size(27, 20);
            labelLC12.TabIndex = 97;
            labelLC12.Text = "12";
            // 
            // labelLC10
            // 
            labelLC10.Location = new System.Drawing.Point(619, 165);
            labelLC10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC10.Name = "labelLC10";
            labelLC10.Size = new System.Drawing.Size(27, 20);
            labelLC10.TabIndex = 96;
            labelLC10.Text = "10";
            // 
            // labelLC09
            // 
            labelLC09.Location = new System.Drawing.Point(619, 115);
            labelLC09.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC09.Name = "labelLC09";
            labelLC09.Size = new System.Drawing.Size(27, 20);
            labelLC09.TabIndex = 95;
            labelLC09.Text = "9";
            // 
            // labelLC08
            // 
            labelLC08.Location = new System.Drawing.Point(619, 65);
            labelLC08.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC08.Name = "labelLC08";
            labelLC08.Size = new System.Drawing.Size(27, 20);
            labelLC08.TabIndex = 94;
            labelLC08.Text = "8";
            // 
            // buttonDefault
            // 
            buttonDefault.Location = new System.Drawing.Point(500, 751);
            buttonDefault.Margin = new System.Windows.Forms.Padding(4);
            buttonDefault.Name = "buttonDefault";
            buttonDefault.Size = new System.Drawing.Size(139, 28);
            buttonDefault.TabIndex = 504;
            buttonDefault.Text = "Default";
            buttonDefault.Click += new System.EventHandler(buttonDefault_Click);
            // 
            // buttonParameters
            // 
            buttonParameters.Location = new System.Drawing.Point(647, 751);
            buttonParameters.Margin = new System.Windows.Forms.Padding(4);
            buttonParameters.Name = "buttonParameters";
            buttonParameters.Size = new System.Drawing.Size(139, 28);
            buttonParameters.TabIndex = 505;
            buttonParameters.Text = "kr and GM...";
            buttonParameters.Click += new System.EventHandler(buttonParameters_Click);
            // 
            // buttonSave
            // 
            buttonSave.Location = new System.Drawing.Point(353, 751);
            buttonSave.Margin = new System.Windows.Forms.Padding(4);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new System.Drawing.Size(139, 28);
            buttonSave.TabIndex = 503;
            buttonSave.Text = "Save";
            buttonSave.Click += new System.EventHandler(buttonSave_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(206, 751);
            buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(139, 28);
            buttonCancel.TabIndex = 502;
            buttonCancel.Text = "Cancel";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(999, 28);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(64, 33);
            label5.TabIndex = 91;
            label5.Text = "Draught (m)";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(949, 28);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(43, 20);
            label6.TabIndex = 90;
            label6.Text = "Fore";
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(896, 28);
            label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(32, 20);
            label7.TabIndex = 89;
            label7.Text = "Mid";
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(843, 28);
            label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(32, 20);
            label8.TabIndex = 88;
            label8.Text = "Aft";
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(59, 751);
            buttonOK.Margin = new System.Windows.Forms.Padding(4);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(139, 28);
            buttonOK.TabIndex = 501;
            buttonOK.Text = "OK";
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(651, 28);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(117, 20);
            label9.TabIndex = 87;
            label9.Text = "Loading pattern";
            // 
            // label16
            // 
            label16.Location = new System.Drawing.Point(619, 28);
            label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(32, 20);
            label16.TabIndex = 86;
            label16.Text = "LC";
            // 
            // picture07_For
            // 
            picture07_For.Image = (System.Drawing.Image)resources.GetObject("picture07_For.Image");
            picture07_For.Location = new System.Drawing.Point(341, 355);
            picture07_For.Margin = new System.Windows.Forms.Padding(4);
            picture07_For.Name = "picture07_For";
            picture07_For.Size = new System.Drawing.Size(41, 43);
            picture07_For.TabIndex = 85;
            picture07_For.TabStop = false;
            // 
            // picture07_Mid
            // 
            picture07_Mid.Image = (System.Drawing.Image)resources.GetObject("picture07_Mid.Image");
            picture07_Mid.Location = new System.Drawing.Point(288, 355);
            picture07_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture07_Mid.Name = "picture07_Mid";
            picture07_Mid.Size = new System.Drawing.Size(41, 43);
            picture07_Mid.TabIndex = 84;
            picture07_Mid.TabStop = false;
            // 
            // picture07_Aft
            // 
            picture07_Aft.Image = (System.Drawing.Image)resources.GetObject("picture07_Aft.Image");
            picture07_Aft.Location = new System.Drawing.Point(235, 355);
            picture07_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture07_Aft.Name = "picture07_Aft";
            picture07_Aft.Size = new System.Drawing.Size(41, 43);
            picture07_Aft.TabIndex = 83;
            picture07_Aft.TabStop = false;
            // 
            // picture07_Long
            // 
            picture07_Long.Image = (System.Drawing.Image)resources.GetObject("picture07_Long.Image");
            picture07_Long.Location = new System.Drawing.Point(43, 355);
            picture07_Long.Margin = new System.Windows.Forms.Padding(4);
            picture07_Long.Name = "picture07_Long";
            picture07_Long.Size = new System.Drawing.Size(177, 43);
            picture07_Long.TabIndex = 82;
            picture07_Long.TabStop = false;
            // 
            // picture06_For
            // 
            picture06_For.Image = (System.Drawing.Image)resources.GetObject("picture06_For.Image");
            picture06_For.Location = new System.Drawing.Point(341, 305);
            picture06_For.Margin = new System.Windows.Forms.Padding(4);
            picture06_For.Name = "picture06_For";
            picture06_For.Size = new System.Drawing.Size(41, 43);
            picture06_For.TabIndex = 81;
            picture06_For.TabStop = false;
            // 
            // picture06_Mid
            // 
            picture06_Mid.Image = (System.Drawing.Image)resources.GetObject("picture06_Mid.Image");
            picture06_Mid.Location = new System.Drawing.Point(288, 305);
            picture06_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture06_Mid.Name = "picture06_Mid";
            picture06_Mid.Size = new System.Drawing.Size(41, 43);
            picture06_Mid.TabIndex = 80;
            picture06_Mid.TabStop = false;
            // 
            // picture06_Aft
            // 
            picture06_Aft.Image = (System.Drawing.Image)resources.GetObject("picture06_Aft.Image");
            picture06_Aft.Location = new System.Drawing.Point(235, 305);
            picture06_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture06_Aft.Name = "picture06_Aft";
            picture06_Aft.Size = new System.Drawing.Size(41, 43);
            picture06_Aft.TabIndex = 79;
            picture06_Aft.TabStop = false;
            // 
            // picture06_Long
            // 
            picture06_Long.Image = (System.Drawing.Image)resources.GetObject("picture06_Long.Image");
            picture06_Long.Location = new System.Drawing.Point(43, 305);
            picture06_Long.Margin = new System.Windows.Forms.Padding(4);
            picture06_Long.Name = "picture06_Long";
            picture06_Long.Size = new System.Drawing.Size(177, 43);
            picture06_Long.TabIndex = 78;
            picture06_Long.TabStop = false;
            // 
            // picture05_For
            // 
            picture05_For.Image = (System.Drawing.Image)resources.GetObject("picture05_For.Image");
            picture05_For.Location = new System.Drawing.Point(341, 255);
            picture05_For.Margin = new System.Windows.Forms.Padding(4);
            picture05_For.Name = "picture05_For";
            picture05_For.Size = new System.Drawing.Size(41, 43);
            picture05_For.TabIndex = 77;
            picture05_For.TabStop = false;
            // 
            // picture05_Mid
            // 
            picture05_Mid.Image = (System.Drawing.Image)resources.GetObject("picture05_Mid.Image");
            picture05_Mid.Location = new System.Drawing.Point(288, 255);
            picture05_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture05_Mid.Name = "picture05_Mid";
            picture05_Mid.Size = new System.Drawing.Size(41, 43);
            picture05_Mid.TabIndex = 76;
            picture05_Mid.TabStop = false;
            // 
            // picture05_Aft
            // 
            picture05_Aft.Image = (System.Drawing.Image)resources.GetObject("picture05_Aft.Image");
            picture05_Aft.Location = new System.Drawing.Point(235, 255);
            picture05_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture05_Aft.Name = "picture05_Aft";
            picture05_Aft.Size = new System.Drawing.Size(41, 43);
            picture05_Aft.TabIndex = 75;
            picture05_Aft.TabStop = false;
            // 
            // picture05_Long
            // 
            picture05_Long.Image = (System.Drawing.Image)resources.GetObject("picture05_Long.Image");
            picture05_Long.Location = new System.Drawing.Point(43, 255);
            picture05_Long.Margin = new System.Windows.Forms.Padding(4);
            picture05_Long.Name = "picture05_Long";
            picture05_Long.Size = new System.Drawing.Size(177, 43);
            picture05_Long.TabIndex = 74;
            picture05_Long.TabStop = false;
            // 
            // picture04_For
            // 
            picture04_For.Image = (System.Drawing.Image)resources.GetObject("picture04_For.Image");
            picture04_For.Location = new System.Drawing.Point(341, 205);
            picture04_For.Margin = new System.Windows.Forms.Padding(4);
            picture04_For.Name = "picture04_For";
            picture04_For.Size = new System.Drawing.Size(41, 43);
            picture04_For.TabIndex = 73;
            picture04_For.TabStop = false;
            // 
            // picture04_Mid
            // 
            picture04_Mid.Image = (System.Drawing.Image)resources.GetObject("picture04_Mid.Image");
            picture04_Mid.Location = new System.Drawing.Point(288, 205);
            picture04_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture04_Mid.Name = "picture04_Mid";
            picture04_Mid.Size = new System.Drawing.Size(41, 43);
            picture04_Mid.TabIndex = 72;
            picture04_Mid.TabStop = false;
            // 
            // picture04_Aft
            // 
            picture04_Aft.Image = (System.Drawing.Image)resources.GetObject("picture04_Aft.Image");
            picture04_Aft.Location = new System.Drawing.Point(235, 205);
            picture04_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture04_Aft.Name = "picture04_Aft";
            picture04_Aft.Size = new System.Drawing.Size(41, 43);
            picture04_Aft.TabIndex = 71;
            picture04_Aft.TabStop = false;
            // 
            // picture04_Long
            // 
            picture04_Long.Image = (System.Drawing.Image)resources.GetObject("picture04_Long.Image");
            picture04_Long.Location = new System.Drawing.Point(43, 205);
            picture04_Long.Margin = new System.Windows.Forms.Padding(4);
            picture04_Long.Name = "picture04_Long";
            picture04_Long.Size = new System.Drawing.Size(177, 43);
            picture04_Long.TabIndex = 70;
            picture04_Long.TabStop = false;
            // 
            // picture03_For
            // 
            picture03_For.Image = (System.Drawing.Image)resources.GetObject("picture03_For.Image");
            picture03_For.Location = new System.Drawing.Point(341, 155);
            picture03_For.Margin = new System.Windows.Forms.Padding(4);
            picture03_For.Name = "picture03_For";
            picture03_For.Size = new System.Drawing.Size(41, 43);
            picture03_For.TabIndex = 69;
            picture03_For.TabStop = false;
            // 
            // picture03_Mid
            // 
            picture03_Mid.Image = (System.Drawing.Image)resources.GetObject("picture03_Mid.Image");
            picture03_Mid.Location = new System.Drawing.Point(288, 155);
            picture03_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture03_Mid.Name = "picture03_Mid";
            picture03_Mid.Size = new System.Drawing.Size(41, 43);
            picture03_Mid.TabIndex = 68;
            picture03_Mid.TabStop = false;
            // 
            // picture03_Aft
            // 
            picture03_Aft.Image = (System.Drawing.Image)resources.GetObject("picture03_Aft.Image");
            picture03_Aft.Location = new System.Drawing.Point(235, 155);
            picture03_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture03_Aft.Name = "picture03_Aft";
            picture03_Aft.Size = new System.Drawing.Size(41, 43);
            picture03_Aft.TabIndex = 67;
            picture03_Aft.TabStop = false;
            // 
            // picture03_Long
            // 
            picture03_Long.Image = (System.Drawing.Image)resources.GetObject("picture03_Long.Image");
            picture03_Long.Location = new System.Drawing.Point(43, 155);
            picture03_Long.Margin = new System.Windows.Forms.Padding(4);
            picture03_Long.Name = "picture03_Long";
            picture03_Long.Size = new System.Drawing.Size(177, 43);
            picture03_Long.TabIndex = 66;
            picture03_Long.TabStop = false;
            // 
            // picture02_For
            // 
            picture02_For.Image = (System.Drawing.Image)resources.GetObject("picture02_For.Image");
            picture02_For.Location = new System.Drawing.Point(341, 105);
            picture02_For.Margin = new System.Windows.Forms.Padding(4);
            picture02_For.Name = "picture02_For";
            picture02_For.Size = new System.Drawing.Size(41, 43);
            picture02_For.TabIndex = 65;
            picture02_For.TabStop = false;
            // 
            // picture02_Mid
            // 
            picture02_Mid.Image = (System.Drawing.Image)resources.GetObject("picture02_Mid.Image");
            picture02_Mid.Location = new System.Drawing.Point(288, 105);
            picture02_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture02_Mid.Name = "picture02_Mid";
            picture02_Mid.Size = new System.Drawing.Size(41, 43);
            picture02_Mid.TabIndex = 64;
            picture02_Mid.TabStop = false;
            // 
            // picture02_Aft
            // 
            picture02_Aft.Image = (System.Drawing.Image)resources.GetObject("picture02_Aft.Image");
            picture02_Aft.Location = new System.Drawing.Point(235, 105);
            picture02_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture02_Aft.Name = "picture02_Aft";
            picture02_Aft.Size = new System.Drawing.Size(41, 43);
            picture02_Aft.TabIndex = 63;
            picture02_Aft.TabStop = false;
            // 
            // picture02_Long
            // 
            picture02_Long.Image = (System.Drawing.Image)resources.GetObject("picture02_Long.Image");
            picture02_Long.Location = new System.Drawing.Point(43, 105);
            picture02_Long.Margin = new System.Windows.Forms.Padding(4);
            picture02_Long.Name = "picture02_Long";
            picture02_Long.Size = new System.Drawing.Size(177, 43);
            picture02_Long.TabIndex = 62;
            picture02_Long.TabStop = false;
            // 
            // picture01_For
            // 
            picture01_For.Image = (System.Drawing.Image)resources.GetObject("picture01_For.Image");
            picture01_For.Location = new System.Drawing.Point(341, 55);
            picture01_For.Margin = new System.Windows.Forms.Padding(4);
            picture01_For.Name = "picture01_For";
            picture01_For.Size = new System.Drawing.Size(41, 43);
            picture01_For.TabIndex = 61;
            picture01_For.TabStop = false;
            // 
            // picture01_Mid
            // 
            picture01_Mid.Image = (System.Drawing.Image)resources.GetObject("picture01_Mid.Image");
            picture01_Mid.Location = new System.Drawing.Point(288, 55);
            picture01_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture01_Mid.Name = "picture01_Mid";
            picture01_Mid.Size = new System.Drawing.Size(41, 43);
            picture01_Mid.TabIndex = 60;
            picture01_Mid.TabStop = false;
            // 
            // picture01_Aft
            // 
            picture01_Aft.Image = (System.Drawing.Image)resources.GetObject("picture01_Aft.Image");
            picture01_Aft.Location = new System.Drawing.Point(235, 55);
            picture01_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture01_Aft.Name = "picture01_Aft";
            picture01_Aft.Size = new System.Drawing.Size(41, 43);
            picture01_Aft.TabIndex = 59;
            picture01_Aft.TabStop = false;
            // 
            // picture01_Long
            // 
            picture01_Long.Image = (System.Drawing.Image)resources.GetObject("picture01_Long.Image");
            picture01_Long.Location = new System.Drawing.Point(43, 55);
            picture01_Long.Margin = new System.Windows.Forms.Padding(4);
            picture01_Long.Name = "picture01_Long";
            picture01_Long.Size = new System.Drawing.Size(177, 43);
            picture01_Long.TabIndex = 58;
            picture01_Long.TabStop = false;
            // 
            // labelLC07
            // 
            labelLC07.Location = new System.Drawing.Point(11, 365);
            labelLC07.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC07.Name = "labelLC07";
            labelLC07.Size = new System.Drawing.Size(27, 20);
            labelLC07.TabIndex = 57;
            labelLC07.Text = "7";
            // 
            // labelLC06
            // 
            labelLC06.Location = new System.Drawing.Point(11, 315);
            labelLC06.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC06.Name = "labelLC06";
            labelLC06.Size = new System.Drawing.Size(27, 20);
            labelLC06.TabIndex = 56;
            labelLC06.Text = "6";
            // 
            // buttonMaxCargoMass
            // 
            buttonMaxCargoMass.Location = new System.Drawing.Point(794, 751);
            buttonMaxCargoMass.Margin = new System.Windows.Forms.Padding(4);
            buttonMaxCargoMass.Name = "buttonMaxCargoMass";
            buttonMaxCargoMass.Size = new System.Drawing.Size(139, 28);
            buttonMaxCargoMass.TabIndex = 507;
            buttonMaxCargoMass.Text = "Max cargo mass...";
            buttonMaxCargoMass.Click += new System.EventHandler(buttonMaxCargoMass_Click);
            // 
            // labelLC05
            // 
            labelLC05.Location = new System.Drawing.Point(11, 265);
            labelLC05.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC05.Name = "labelLC05";
            labelLC05.Size = new System.Drawing.Size(27, 20);
            labelLC05.TabIndex = 55;
            labelLC05.Text = "5";
            // 
            // labelLC04
            // 
            labelLC04.Location = new System.Drawing.Point(11, 215);
            labelLC04.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC04.Name = "labelLC04";
            labelLC04.Size = new System.Drawing.Size(27, 20);
            labelLC04.TabIndex = 54;
            labelLC04.Text = "4";
            // 
            // labelLC03
            // 
            labelLC03.Location = new System.Drawing.Point(11, 165);
            labelLC03.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC03.Name = "labelLC03";
            labelLC03.Size = new System.Drawing.Size(27, 20);
            labelLC03.TabIndex = 53;
            labelLC03.Text = "3";
            // 
            // labelLC02
            // 
            labelLC02.Location = new System.Drawing.Point(11, 115);
            labelLC02.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC02.Name = "labelLC02";
            labelLC02.Size = new System.Drawing.Size(27, 20);
            labelLC02.TabIndex = 52;
            labelLC02.Text = "2";
            // 
            // labelLC01
            // 
            labelLC01.Location = new System.Drawing.Point(11, 65);
            labelLC01.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC01.Name = "labelLC01";
            labelLC01.Size = new System.Drawing.Size(27, 20);
            labelLC01.TabIndex = 51;
            labelLC01.Text = "1";
            // 
            // picture16_For
            // 
            picture16_For.Image = (System.Drawing.Image)resources.GetObject("picture16_For.Image");
            picture16_For.Location = new System.Drawing.Point(341, 50);
            picture16_For.Margin = new System.Windows.Forms.Padding(4);
            picture16_For.Name = "picture16_For";
            picture16_For.Size = new System.Drawing.Size(41, 43);
            picture16_For.TabIndex = 201;
            picture16_For.TabStop = false;
            // 
            // picture16_Mid
            // 
            picture16_Mid.Image = (System.Drawing.Image)resources.GetObject("picture16_Mid.Image");
            picture16_Mid.Location = new System.Drawing.Point(288, 50);
            picture16_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture16_Mid.Name = "picture16_Mid";
            picture16_Mid.Size = new System.Drawing.Size(41, 43);
            picture16_Mid.TabIndex = 200;
            picture16_Mid.TabStop = false;
            // 
            // picture16_Aft
            // 
            picture16_Aft.Image = (System.Drawing.Image)resources.GetObject("picture16_Aft.Image");
            picture16_Aft.Location = new System.Drawing.Point(235, 50);
            picture16_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture16_Aft.Name = "picture16_Aft";
            picture16_Aft.Size = new System.Drawing.Size(41, 43);
            picture16_Aft.TabIndex = 199;
            picture16_Aft.TabStop = false;
            // 
            // picture16_Long
            // 
            picture16_Long.Image = (System.Drawing.Image)resources.GetObject("picture16_Long.Image");
            picture16_Long.Location = new System.Drawing.Point(43, 50);
            picture16_Long.Margin = new System.Windows.Forms.Padding(4);
            picture16_Long.Name = "picture16_Long";
            picture16_Long.Size = new System.Drawing.Size(177, 43);
            picture16_Long.TabIndex = 198;
            picture16_Long.TabStop = false;
            // 
            // labelLC20
            // 
            labelLC20.Location = new System.Drawing.Point(619, 110);
            labelLC20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC20.Name = "labelLC20";
            labelLC20.Size = new System.Drawing.Size(27, 20);
            labelLC20.TabIndex = 194;
            labelLC20.Text = "20";
            // 
            // picture20_For
            // 
            picture20_For.Image = (System.Drawing.Image)resources.GetObject("picture20_For.Image");
            picture20_For.Location = new System.Drawing.Point(949, 100);
            picture20_For.Margin = new System.Windows.Forms.Padding(4);
            picture20_For.Name = "picture20_For";
            picture20_For.Size = new System.Drawing.Size(41, 43);
            picture20_For.TabIndex = 190;
            picture20_For.TabStop = false;
            // 
            // picture20_Mid
            // 
            picture20_Mid.Image = (System.Drawing.Image)resources.GetObject("picture20_Mid.Image");
            picture20_Mid.Location = new System.Drawing.Point(896, 100);
            picture20_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture20_Mid.Name = "picture20_Mid";
            picture20_Mid.Size = new System.Drawing.Size(41, 43);
            picture20_Mid.TabIndex = 189;
            picture20_Mid.TabStop = false;
            // 
            // picture20_Aft
            // 
            picture20_Aft.Image = (System.Drawing.Image)resources.GetObject("picture20_Aft.Image");
            picture20_Aft.Location = new System.Drawing.Point(843, 100);
            picture20_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture20_Aft.Name = "picture20_Aft";
            picture20_Aft.Size = new System.Drawing.Size(41, 43);
            picture20_Aft.TabIndex = 188;
            picture20_Aft.TabStop = false;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(391, 28);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(64, 33);
            label13.TabIndex = 48;
            label13.Text = "Draught (m)";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picture20_Long
            // 
            picture20_Long.Image = (System.Drawing.Image)resources.GetObject("picture20_Long.Image");
            picture20_Long.Location = new System.Drawing.Point(651, 100);
            picture20_Long.Margin = new System.Windows.Forms.Padding(4);
            picture20_Long.Name = "picture20_Long";
            picture20_Long.Size = new System.Drawing.Size(177, 43);
            picture20_Long.TabIndex = 187;
            picture20_Long.TabStop = false;
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(341, 30);
            label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(43, 20);
            label12.TabIndex = 47;
            label12.Text = "Fore";
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(288, 30);
            label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(32, 20);
            label11.TabIndex = 46;
            label11.Text = "Mid";
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(235, 30);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(32, 20);
            label10.TabIndex = 45;
            label10.Text = "Aft";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(label14);
            this.groupBox2.Controls.Add(label15);
            this.groupBox2.Controls.Add(label17);
            this.groupBox2.Controls.Add(label19);
            this.groupBox2.Controls.Add(label20);
            this.groupBox2.Controls.Add(label21);
            this.groupBox2.Controls.Add(buttonLC22);
            this.groupBox2.Controls.Add(buttonLC21);
            this.groupBox2.Controls.Add(textDraught21);
            this.groupBox2.Controls.Add(textDraught22);
            this.groupBox2.Controls.Add(picture22_For);
            this.groupBox2.Controls.Add(picture22_Mid);
            this.groupBox2.Controls.Add(picture22_Aft);
            this.groupBox2.Controls.Add(picture22_Long);
            this.groupBox2.Controls.Add(picture21_For);
            this.groupBox2.Controls.Add(picture21_Mid);
            this.groupBox2.Controls.Add(picture21_Aft);
            this.groupBox2.Controls.Add(picture21_Long);
            this.groupBox2.Controls.Add(labelLC22);
            this.groupBox2.Controls.Add(labelLC21);
            this.groupBox2.Controls.Add(buttonLC20);
            this.groupBox2.Controls.Add(buttonLC19);
            this.groupBox2.Controls.Add(buttonLC18);
            this.groupBox2.Controls.Add(buttonLC17);
            this.groupBox2.Controls.Add(buttonLC16);
            this.groupBox2.Controls.Add(textDraught20);
            this.groupBox2.Controls.Add(textDraught19);
            this.groupBox2.Controls.Add(textDraught18);
            this.groupBox2.Controls.Add(textDraught17);
            this.groupBox2.Controls.Add(textDraught16);
            this.groupBox2.Controls.Add(picture16_For);
            this.groupBox2.Controls.Add(picture16_Mid);
            this.groupBox2.Controls.Add(picture16_Aft);
            this.groupBox2.Controls.Add(picture16_Long);
            this.groupBox2.Controls.Add(labelLC20);
            this.groupBox2.Controls.Add(picture20_For);
            this.groupBox2.Controls.Add(picture20_Mid);
            this.groupBox2.Controls.Add(picture20_Aft);
            this.groupBox2.Controls.Add(picture20_Long);
            this.groupBox2.Controls.Add(picture19_For);
            this.groupBox2.Controls.Add(picture19_Mid);
            this.groupBox2.Controls.Add(picture19_Aft);
            this.groupBox2.Controls.Add(picture19_Long);
            this.groupBox2.Controls.Add(picture18_For);
            this.groupBox2.Controls.Add(picture18_Mid);
            this.groupBox2.Controls.Add(picture18_Aft);
            this.groupBox2.Controls.Add(picture18_Long);
            this.groupBox2.Controls.Add(labelLC19);
            this.groupBox2.Controls.Add(labelLC18);
            this.groupBox2.Controls.Add(labelLC17);
            this.groupBox2.Controls.Add(picture17_For);
            this.groupBox2.Controls.Add(picture17_Mid);
            this.groupBox2.Controls.Add(picture17_Aft);
            this.groupBox2.Controls.Add(picture17_Long);
            this.groupBox2.Controls.Add(labelLC16);
            this.groupBox2.Controls.Add(label22);
            this.groupBox2.Controls.Add(label23);
            this.groupBox2.Controls.Add(label24);
            this.groupBox2.Controls.Add(label25);
            this.groupBox2.Controls.Add(label26);
            this.groupBox2.Controls.Add(label18);
            this.groupBox2.Location = new System.Drawing.Point(16, 473);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(1204, 256);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Harbour conditions";
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(1003, 28);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(64, 20);
            label14.TabIndex = 232;
            label14.Text = "Draught";
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(949, 28);
            label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(43, 20);
            label15.TabIndex = 231;
            label15.Text = "Fore";
            // 
            // label17
            // 
            label17.Location = new System.Drawing.Point(896, 28);
            label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(32, 20);
            label17.TabIndex = 230;
            label17.Text = "Mid";
            // 
            // label19
            // 
            label19.Location = new System.Drawing.Point(843, 28);
            label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(32, 20);
            label19.TabIndex = 229;
            label19.Text = "Aft";
            // 
            // label20
            // 
            label20.Location = new System.Drawing.Point(651, 28);
            label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(117, 20);
            label20.TabIndex = 228;
            label20.Text = "Loading pattern";
            // 
            // label21
            // 
            label21.Location = new System.Drawing.Point(619, 28);
            label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(32, 20);
            label21.TabIndex = 227;
            label21.Text = "LC";
            // 
            // buttonLC22
            // 
            buttonLC22.Location = new System.Drawing.Point(1071, 207);
            buttonLC22.Margin = new System.Windows.Forms.Padding(4);
            buttonLC22.Name = "buttonLC22";
            buttonLC22.Size = new System.Drawing.Size(120, 28);
            buttonLC22.TabIndex = 226;
            buttonLC22.Text = "Conditions";
            buttonLC22.UseVisualStyleBackColor = true;
            buttonLC22.Click += new System.EventHandler(buttonLC22_Click);
            // 
            // buttonLC21
            // 
            buttonLC21.Location = new System.Drawing.Point(1071, 157);
            buttonLC21.Margin = new System.Windows.Forms.Padding(4);
            buttonLC21.Name = "buttonLC21";
            buttonLC21.Size = new System.Drawing.Size(120, 28);
            buttonLC21.TabIndex = 225;
            buttonLC21.Text = "Conditions";
            buttonLC21.UseVisualStyleBackColor = true;
            buttonLC21.Click += new System.EventHandler(buttonLC21_Click);
            // 
            // textDraught21
            // 
            textDraught21.Location = new System.Drawing.Point(1003, 159);
            textDraught21.Margin = new System.Windows.Forms.Padding(4);
            textDraught21.Name = "textDraught21";
            textDraught21.Size = new System.Drawing.Size(59, 22);
            textDraught21.TabIndex = 215;
            // 
            // textDraught22
            // 
            textDraught22.Location = new System.Drawing.Point(1003, 209);
            textDraught22.Margin = new System.Windows.Forms.Padding(4);
            textDraught22.Name = "textDraught22";
            textDraught22.Size = new System.Drawing.Size(59, 22);
            textDraught22.TabIndex = 216;
            // 
            // picture22_For
            // 
            picture22_For.Image = (System.Drawing.Image)resources.GetObject("picture22_For.Image");
            picture22_For.Location = new System.Drawing.Point(949, 200);
            picture22_For.Margin = new System.Windows.Forms.Padding(4);
            picture22_For.Name = "picture22_For";
            picture22_For.Size = new System.Drawing.Size(41, 43);
            picture22_For.TabIndex = 224;
            picture22_For.TabStop = false;
            // 
            // picture22_Mid
            // 
            picture22_Mid.Image = (System.Drawing.Image)resources.GetObject("picture22_Mid.Image");
            picture22_Mid.Location = new System.Drawing.Point(896, 200);
            picture22_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture22_Mid.Name = "picture22_Mid";
            picture22_Mid.Size = new System.Drawing.Size(41, 43);
            picture22_Mid.TabIndex = 223;
            picture22_Mid.TabStop = false;
            // 
            // picture22_Aft
            // 
            picture22_Aft.Image = (System.Drawing.Image)resources.GetObject("picture22_Aft.Image");
            picture22_Aft.Location = new System.Drawing.Point(843, 200);
            picture22_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture22_Aft.Name = "picture22_Aft";
            picture22_Aft.Size = new System.Drawing.Size(41, 43);
            picture22_Aft.TabIndex = 222;
            picture22_Aft.TabStop = false;
            // 
            // picture22_Long
            // 
            picture22_Long.Image = (System.Drawing.Image)resources.GetObject("picture22_Long.Image");
            picture22_Long.Location = new System.Drawing.Point(651, 200);
            picture22_Long.Margin = new System.Windows.Forms.Padding(4);
            picture22_Long.Name = "picture22_Long";
            picture22_Long.Size = new System.Drawing.Size(177, 43);
            picture22_Long.TabIndex = 221;
            picture22_Long.TabStop = false;
            // 
            // picture21_For
            // 
            picture21_For.Image = (System.Drawing.Image)resources.GetObject("picture21_For.Image");
            picture21_For.Location = new System.Drawing.Point(949, 150);
            picture21_For.Margin = new System.Windows.Forms.Padding(4);
            picture21_For.Name = "picture21_For";
            picture21_For.Size = new System.Drawing.Size(41, 43);
            picture21_For.TabIndex = 220;
            picture21_For.TabStop = false;
            // 
            // picture21_Mid
            // 
            picture21_Mid.Image = (System.Drawing.Image)resources.GetObject("picture21_Mid.Image");
            picture21_Mid.Location = new System.Drawing.Point(896, 150);
            picture21_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture21_Mid.Name = "picture21_Mid";
            picture21_Mid.Size = new System.Drawing.Size(41, 43);
            picture21_Mid.TabIndex = 219;
            picture21_Mid.TabStop = false;
            // 
            // picture21_Aft
            // 
            picture21_Aft.Image = (System.Drawing.Image)resources.GetObject("picture21_Aft.Image");
            picture21_Aft.Location = new System.Drawing.Point(843, 150);
            picture21_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture21_Aft.Name = "picture21_Aft";
            picture21_Aft.Size = new System.Drawing.Size(41, 43);
            picture21_Aft.TabIndex = 218;
            picture21_Aft.TabStop = false;
            // 
            // picture21_Long
            // 
            picture21_Long.Image = (System.Drawing.Image)resources.GetObject("picture21_Long.Image");
            picture21_Long.Location = new System.Drawing.Point(651, 150);
            picture21_Long.Margin = new System.Windows.Forms.Padding(4);
            picture21_Long.Name = "picture21_Long";
            picture21_Long.Size = new System.Drawing.Size(177, 43);
            picture21_Long.TabIndex = 217;
            picture21_Long.TabStop = false;
            // 
            // labelLC22
            // 
            labelLC22.Location = new System.Drawing.Point(619, 210);
            labelLC22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC22.Name = "labelLC22";
            labelLC22.Size = new System.Drawing.Size(27, 20);
            labelLC22.TabIndex = 214;
            labelLC22.Text = "22";
            // 
            // labelLC21
            // 
            labelLC21.Location = new System.Drawing.Point(619, 160);
            labelLC21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC21.Name = "labelLC21";
            labelLC21.Size = new System.Drawing.Size(27, 20);
            labelLC21.TabIndex = 213;
            labelLC21.Text = "21";
            // 
            // buttonLC20
            // 
            buttonLC20.Location = new System.Drawing.Point(1069, 107);
            buttonLC20.Margin = new System.Windows.Forms.Padding(4);
            buttonLC20.Name = "buttonLC20";
            buttonLC20.Size = new System.Drawing.Size(120, 28);
            buttonLC20.TabIndex = 212;
            buttonLC20.Text = "Conditions";
            buttonLC20.UseVisualStyleBackColor = true;
            buttonLC20.Click += new System.EventHandler(buttonLC20_Click);
            // 
            // buttonLC19
            // 
            buttonLC19.Location = new System.Drawing.Point(1069, 57);
            buttonLC19.Margin = new System.Windows.Forms.Padding(4);
            buttonLC19.Name = "buttonLC19";
            buttonLC19.Size = new System.Drawing.Size(120, 28);
            buttonLC19.TabIndex = 211;
            buttonLC19.Text = "Conditions";
            buttonLC19.UseVisualStyleBackColor = true;
            buttonLC19.Click += new System.EventHandler(buttonL19_Click);
            // 
            // buttonLC18
            // 
            buttonLC18.Location = new System.Drawing.Point(461, 157);
            buttonLC18.Margin = new System.Windows.Forms.Padding(4);
            buttonLC18.Name = "buttonLC18";
            buttonLC18.Size = new System.Drawing.Size(120, 28);
            buttonLC18.TabIndex = 210;
            buttonLC18.Text = "Conditions";
            buttonLC18.UseVisualStyleBackColor = true;
            buttonLC18.Click += new System.EventHandler(buttonL18_Click);
            // 
            // buttonLC17
            // 
            buttonLC17.Location = new System.Drawing.Point(461, 107);
            buttonLC17.Margin = new System.Windows.Forms.Padding(4);
            buttonLC17.Name = "buttonLC17";
            buttonLC17.Size = new System.Drawing.Size(120, 28);
            buttonLC17.TabIndex = 209;
            buttonLC17.Text = "Conditions";
            buttonLC17.UseVisualStyleBackColor = true;
            buttonLC17.Click += new System.EventHandler(buttonL17_Click);
            // 
            // buttonLC16
            // 
            buttonLC16.Location = new System.Drawing.Point(461, 57);
            buttonLC16.Margin = new System.Windows.Forms.Padding(4);
            buttonLC16.Name = "buttonLC16";
            buttonLC16.Size = new System.Drawing.Size(120, 28);
            buttonLC16.TabIndex = 208;
            buttonLC16.Text = "Conditions";
            buttonLC16.UseVisualStyleBackColor = true;
            buttonLC16.Click += new System.EventHandler(buttonL16_Click);
            // 
            // textDraught20
            // 
            textDraught20.Location = new System.Drawing.Point(1003, 110);
            textDraught20.Margin = new System.Windows.Forms.Padding(4);
            textDraught20.Name = "textDraught20";
            textDraught20.Size = new System.Drawing.Size(59, 22);
            textDraught20.TabIndex = 119;
            // 
            // textDraught19
            // 
            textDraught19.Location = new System.Drawing.Point(1003, 60);
            textDraught19.Margin = new System.Windows.Forms.Padding(4);
            textDraught19.Name = "textDraught19";
            textDraught19.Size = new System.Drawing.Size(59, 22);
            textDraught19.TabIndex = 118;
            // 
            // textDraught18
            // 
            textDraught18.Location = new System.Drawing.Point(395, 160);
            textDraught18.Margin = new System.Windows.Forms.Padding(4);
            textDraught18.Name = "textDraught18";
            textDraught18.Size = new System.Drawing.Size(59, 22);
            textDraught18.TabIndex = 117;
            // 
            // textDraught17
            // 
            textDraught17.Location = new System.Drawing.Point(395, 110);
            textDraught17.Margin = new System.Windows.Forms.Padding(4);
            textDraught17.Name = "textDraught17";
            textDraught17.Size = new System.Drawing.Size(59, 22);
            textDraught17.TabIndex = 116;
            // 
            // textDraught16
            // 
            textDraught16.Location = new System.Drawing.Point(395, 60);
            textDraught16.Margin = new System.Windows.Forms.Padding(4);
            textDraught16.Name = "textDraught16";
            textDraught16.Size = new System.Drawing.Size(59, 22);
            textDraught16.TabIndex = 115;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(43, 30);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(117, 20);
            label2.TabIndex = 44;
            label2.Text = "Loading pattern";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(11, 30);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(32, 20);
            label1.TabIndex = 43;
            label1.Text = "LC";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(picture11_Mid);
            this.groupBox1.Controls.Add(buttonLC11);
            this.groupBox1.Controls.Add(textDraught11);
            this.groupBox1.Controls.Add(picture11_For);
            this.groupBox1.Controls.Add(picture11_Aft);
            this.groupBox1.Controls.Add(picture11_Long);
            this.groupBox1.Controls.Add(labelLC11);
            this.groupBox1.Controls.Add(buttonLC15);
            this.groupBox1.Controls.Add(buttonLC14);
            this.groupBox1.Controls.Add(buttonLC13);
            this.groupBox1.Controls.Add(buttonLC12);
            this.groupBox1.Controls.Add(buttonLC10);
            this.groupBox1.Controls.Add(buttonLC09);
            this.groupBox1.Controls.Add(buttonLC08);
            this.groupBox1.Controls.Add(buttonLC07);
            this.groupBox1.Controls.Add(buttonLC06);
            this.groupBox1.Controls.Add(buttonLC05);
            this.groupBox1.Controls.Add(buttonLC04);
            this.groupBox1.Controls.Add(buttonLC03);
            this.groupBox1.Controls.Add(buttonLC02);
            this.groupBox1.Controls.Add(buttonLC01);
            this.groupBox1.Controls.Add(textDraught08);
            this.groupBox1.Controls.Add(textDraught09);
            this.groupBox1.Controls.Add(textDraught10);
            this.groupBox1.Controls.Add(textDraught12);
            this.groupBox1.Controls.Add(textDraught13);
            this.groupBox1.Controls.Add(textDraught07);
            this.groupBox1.Controls.Add(textDraught06);
            this.groupBox1.Controls.Add(textDraught05);
            this.groupBox1.Controls.Add(textDraught01);
            this.groupBox1.Controls.Add(textDraught02);
            this.groupBox1.Controls.Add(textDraught03);
            this.groupBox1.Controls.Add(panel1);
            this.groupBox1.Controls.Add(textDraught15);
            this.groupBox1.Controls.Add(textDraught14);
            this.groupBox1.Controls.Add(textDraught04);
            this.groupBox1.Controls.Add(picture15_For);
            this.groupBox1.Controls.Add(picture15_Mid);
            this.groupBox1.Controls.Add(picture15_Aft);
            this.groupBox1.Controls.Add(picture15_Long);
            this.groupBox1.Controls.Add(picture14_For);
            this.groupBox1.Controls.Add(picture14_Mid);
            this.groupBox1.Controls.Add(picture14_Aft);
            this.groupBox1.Controls.Add(picture14_Long);
            this.groupBox1.Controls.Add(picture13_For);
            this.groupBox1.Controls.Add(picture13_Mid);
            this.groupBox1.Controls.Add(picture13_Aft);
            this.groupBox1.Controls.Add(picture13_Long);
            this.groupBox1.Controls.Add(picture12_For);
            this.groupBox1.Controls.Add(picture12_Mid);
            this.groupBox1.Controls.Add(picture12_Aft);
            this.groupBox1.Controls.Add(picture12_Long);
            this.groupBox1.Controls.Add(picture10_For);
            this.groupBox1.Controls.Add(picture10_Mid);
            this.groupBox1.Controls.Add(picture10_Aft);
            this.groupBox1.Controls.Add(picture10_Long);
            this.groupBox1.Controls.Add(picture09_For);
            this.groupBox1.Controls.Add(picture09_Mid);
            this.groupBox1.Controls.Add(picture09_Aft);
            this.groupBox1.Controls.Add(picture09_Long);
            this.groupBox1.Controls.Add(picture08_For);
            this.groupBox1.Controls.Add(picture08_Mid);
            this.groupBox1.Controls.Add(picture08_Aft);
            this.groupBox1.Controls.Add(picture08_Long);
            this.groupBox1.Controls.Add(labelLC15);
            this.groupBox1.Controls.Add(labelLC14);
            this.groupBox1.Controls.Add(labelLC13);
            this.groupBox1.Controls.Add(labelLC12);
            this.groupBox1.Controls.Add(labelLC10);
            this.groupBox1.Controls.Add(labelLC09);
            this.groupBox1.Controls.Add(labelLC08);
            this.groupBox1.Controls.Add(label5);
            this.groupBox1.Controls.Add(label6);
            this.groupBox1.Controls.Add(label7);
            this.groupBox1.Controls.Add(label8);
            this.groupBox1.Controls.Add(label9);
            this.groupBox1.Controls.Add(label16);
            this.groupBox1.Controls.Add(picture07_For);
            this.groupBox1.Controls.Add(picture07_Mid);
            this.groupBox1.Controls.Add(picture07_Aft);
            this.groupBox1.Controls.Add(picture07_Long);
            this.groupBox1.Controls.Add(picture06_For);
            this.groupBox1.Controls.Add(picture06_Mid);
            this.groupBox1.Controls.Add(picture06_Aft);
            this.groupBox1.Controls.Add(picture06_Long);
            this.groupBox1.Controls.Add(picture05_For);
            this.groupBox1.Controls.Add(picture05_Mid);
            this.groupBox1.Controls.Add(picture05_Aft);
            this.groupBox1.Controls.Add(picture05_Long);
            this.groupBox1.Controls.Add(picture04_For);
            this.groupBox1.Controls.Add(picture04_Mid);
            this.groupBox1.Controls.Add(picture04_Aft);
            this.groupBox1.Controls.Add(picture04_Long);
            this.groupBox1.Controls.Add(picture03_For);
            this.groupBox1.Controls.Add(picture03_Mid);
            this.groupBox1.Controls.Add(picture03_Aft);
            this.groupBox1.Controls.Add(picture03_Long);
            this.groupBox1.Controls.Add(picture02_For);
            this.groupBox1.Controls.Add(picture02_Mid);
            this.groupBox1.Controls.Add(picture02_Aft);
            this.groupBox1.Controls.Add(picture02_Long);
            this.groupBox1.Controls.Add(picture01_For);
            this.groupBox1.Controls.Add(picture01_Mid);
            this.groupBox1.Controls.Add(picture01_Aft);
            this.groupBox1.Controls.Add(picture01_Long);
            this.groupBox1.Controls.Add(labelLC07);
            this.groupBox1.Controls.Add(labelLC06);
            this.groupBox1.Controls.Add(labelLC05);
            this.groupBox1.Controls.Add(labelLC04);
            this.groupBox1.Controls.Add(labelLC03);
            this.groupBox1.Controls.Add(labelLC02);
            this.groupBox1.Controls.Add(labelLC01);
            this.groupBox1.Controls.Add(label13);
            this.groupBox1.Controls.Add(label12);
            this.groupBox1.Controls.Add(label11);
            this.groupBox1.Controls.Add(label10);
            this.groupBox1.Controls.Add(label2);
            this.groupBox1.Controls.Add(label1);
            this.groupBox1.Location = new System.Drawing.Point(16, 9);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(1201, 456);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Seagoing conditions";
            // 
            // picture11_Mid
            // 
            picture11_Mid.Image = (System.Drawing.Image)resources.GetObject("picture11_Mid.Image");
            picture11_Mid.Location = new System.Drawing.Point(896, 205);
            picture11_Mid.Margin = new System.Windows.Forms.Padding(4);
            picture11_Mid.Name = "picture11_Mid";
            picture11_Mid.Size = new System.Drawing.Size(41, 43);
            picture11_Mid.TabIndex = 221;
            picture11_Mid.TabStop = false;
            // 
            // buttonLC11
            // 
            buttonLC11.Location = new System.Drawing.Point(1071, 212);
            buttonLC11.Margin = new System.Windows.Forms.Padding(4);
            buttonLC11.Name = "buttonLC11";
            buttonLC11.Size = new System.Drawing.Size(120, 28);
            buttonLC11.TabIndex = 220;
            buttonLC11.Text = "Load cases";
            buttonLC11.UseVisualStyleBackColor = true;
            buttonLC11.Click += new System.EventHandler(buttonLC11_Click);
            // 
            // textDraught11
            // 
            textDraught11.Location = new System.Drawing.Point(1003, 214);
            textDraught11.Margin = new System.Windows.Forms.Padding(4);
            textDraught11.Name = "textDraught11";
            textDraught11.Size = new System.Drawing.Size(59, 22);
            textDraught11.TabIndex = 218;
            // 
            // picture11_For
            // 
            picture11_For.Image = (System.Drawing.Image)resources.GetObject("picture11_For.Image");
            picture11_For.Location = new System.Drawing.Point(949, 205);
            picture11_For.Margin = new System.Windows.Forms.Padding(4);
            picture11_For.Name = "picture11_For";
            picture11_For.Size = new System.Drawing.Size(41, 43);
            picture11_For.TabIndex = 219;
            picture11_For.TabStop = false;
            // 
            // picture11_Aft
            // 
            picture11_Aft.Image = (System.Drawing.Image)resources.GetObject("picture11_Aft.Image");
            picture11_Aft.Location = new System.Drawing.Point(843, 205);
            picture11_Aft.Margin = new System.Windows.Forms.Padding(4);
            picture11_Aft.Name = "picture11_Aft";
            picture11_Aft.Size = new System.Drawing.Size(41, 43);
            picture11_Aft.TabIndex = 217;
            picture11_Aft.TabStop = false;
            // 
            // picture11_Long
            // 
            picture11_Long.Image = (System.Drawing.Image)resources.GetObject("picture11_Long.Image");
            picture11_Long.InitialImage = null;
            picture11_Long.Location = new System.Drawing.Point(651, 205);
            picture11_Long.Margin = new System.Windows.Forms.Padding(4);
            picture11_Long.Name = "picture11_Long";
            picture11_Long.Size = new System.Drawing.Size(177, 43);
            picture11_Long.TabIndex = 216;
            picture11_Long.TabStop = false;
            // 
            // labelLC11
            // 
            labelLC11.Location = new System.Drawing.Point(619, 215);
            labelLC11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLC11.Name = "labelLC11";
            labelLC11.Size = new System.Drawing.Size(27, 20);
            labelLC11.TabIndex = 215;
            labelLC11.Text = "11";
            // 
            // buttonLC15
            // 
            buttonLC15.Location = new System.Drawing.Point(1071, 412);
            buttonLC15.Margin = new System.Windows.Forms.Padding(4);
            buttonLC15.Name = "buttonLC15";
            buttonLC15.Size = new System.Drawing.Size(120, 28);
            buttonLC15.TabIndex = 214;
            buttonLC15.Text = "Load cases";
            buttonLC15.UseVisualStyleBackColor = true;
            buttonLC15.Click += new System.EventHandler(buttonL15_Click);
            // 
            // buttonLC14
            // 
            buttonLC14.Location = new System.Drawing.Point(1071, 362);
            buttonLC14.Margin = new System.Windows.Forms.Padding(4);
            buttonLC14.Name = "buttonLC14";
            buttonLC14.Size = new System.Drawing.Size(120, 28);
            buttonLC14.TabIndex = 213;
            buttonLC14.Text = "Load cases";
            buttonLC14.UseVisualStyleBackColor = true;
            buttonLC14.Click += new System.EventHandler(buttonLC14_Click);
            // 
            // buttonLC13
            // 
            buttonLC13.Location = new System.Drawing.Point(1071, 312);
            buttonLC13.Margin = new System.Windows.Forms.Padding(4);
            buttonLC13.Name = "buttonLC13";
            buttonLC13.Size = new System.Drawing.Size(120, 28);
            buttonLC13.TabIndex = 212;
            buttonLC13.Text = "Load cases";
            buttonLC13.UseVisualStyleBackColor = true;
            buttonLC13.Click += new System.EventHandler(buttonLC13_Click);
            // 
            // buttonLC12
            // 
            buttonLC12.Location = new System.Drawing.Point(1071, 262);
            buttonLC12.Margin = new System.Windows.Forms.Padding(4);
            buttonLC12.Name = "buttonLC12";
            buttonLC12.Size = new System.Drawing.Size(120, 28);
            buttonLC12.TabIndex = 211;
            buttonLC12.Text = "Load cases";
            buttonLC12.UseVisualStyleBackColor = true;
            buttonLC12.Click += new System.EventHandler(buttonLC12_Click);
            // 
            // buttonLC10
            // 
            buttonLC10.Location = new System.Drawing.Point(1071, 162);
            buttonLC10.Margin = new System.Windows.Forms.Padding(4);
            buttonLC10.Name = "buttonLC10";
            buttonLC10.Size = new System.Drawing.Size(120, 28);
            buttonLC10.TabIndex = 210;
            buttonLC10.Text = "Load cases";
            buttonLC10.UseVisualStyleBackColor = true;
            buttonLC10.Click += new System.EventHandler(buttonLC10_Click);
            // 
            // buttonLC09
            // 
            buttonLC09.Location = new System.Drawing.Point(1071, 112);
            buttonLC09.Margin = new System.Windows.Forms.Padding(4);
            buttonLC09.Name = "buttonLC09";
            buttonLC09.Size = new System.Drawing.Size(120, 28);
            buttonLC09.TabIndex = 209;
            buttonLC09.Text = "Load cases";
            buttonLC09.UseVisualStyleBackColor = true;
            buttonLC09.Click += new System.EventHandler(buttonLC09_Click);
            // 
            // buttonLC08
            // 
            buttonLC08.Location = new System.Drawing.Point(1071, 62);
            buttonLC08.Margin = new System.Windows.Forms.Padding(4);
            buttonLC08.Name = "buttonLC08";
            buttonLC08.Size = new System.Drawing.Size(120, 28);
            buttonLC08.TabIndex = 208;
            buttonLC08.Text = "Load cases";
            buttonLC08.UseVisualStyleBackColor = true;
            buttonLC08.Click += new System.EventHandler(buttonLC08_Click);
            // 
            // buttonLC07
            // 
            buttonLC07.Location = new System.Drawing.Point(463, 362);
            buttonLC07.Margin = new System.Windows.Forms.Padding(4);
            buttonLC07.Name = "buttonLC07";
            buttonLC07.Size = new System.Drawing.Size(120, 28);
            buttonLC07.TabIndex = 207;
            buttonLC07.Text = "Load cases";
            buttonLC07.UseVisualStyleBackColor = true;
            buttonLC07.Click += new System.EventHandler(buttonLC07_Click);
            // 
            // buttonLC06
            // 
            buttonLC06.Location = new System.Drawing.Point(463, 312);
            buttonLC06.Margin = new System.Windows.Forms.Padding(4);
            buttonLC06.Name = "buttonLC06";
            buttonLC06.Size = new System.Drawing.Size(120, 28);
            buttonLC06.TabIndex = 206;
            buttonLC06.Text = "Load cases";
            buttonLC06.UseVisualStyleBackColor = true;
            buttonLC06.Click += new System.EventHandler(buttonLC06_Click);
            // 
            // buttonLC05
            // 
            buttonLC05.Location = new System.Drawing.Point(463, 262);
            buttonLC05.Margin = new System.Windows.Forms.Padding(4);
            buttonLC05.Name = "buttonLC05";
            buttonLC05.Size = new System.Drawing.Size(120, 28);
            buttonLC05.TabIndex = 205;
            buttonLC05.Text = "Load cases";
            buttonLC05.UseVisualStyleBackColor = true;
            buttonLC05.Click += new System.EventHandler(buttonLC05_Click);
            // 
            // buttonLC04
            // 
            buttonLC04.Location = new System.Drawing.Point(463, 212);
            buttonLC04.Margin = new System.Windows.Forms.Padding(4);
            buttonLC04.Name = "buttonLC04";
            buttonLC04.Size = new System.Drawing.Size(120, 28);
            buttonLC04.TabIndex = 204;
            buttonLC04.Text = "Load cases";
            buttonLC04.UseVisualStyleBackColor = true;
            buttonLC04.Click += new System.EventHandler(buttonLC04_Click);
            // 
            // buttonLC03
            // 
            buttonLC03.Location = new System.Drawing.Point(461, 162);
            buttonLC03.Margin = new System.Windows.Forms.Padding(4);
            buttonLC03.Name = "buttonLC03";
            buttonLC03.Size = new System.Drawing.Size(120, 28);
            buttonLC03.TabIndex = 203;
            buttonLC03.Text = "Load cases";
            buttonLC03.UseVisualStyleBackColor = true;
            buttonLC03.Click += new System.EventHandler(buttonLC03_Click);
            // 
            // buttonLC02
            // 
            buttonLC02.Location = new System.Drawing.Point(463, 112);
            buttonLC02.Margin = new System.Windows.Forms.Padding(4);
            buttonLC02.Name = "buttonLC02";
            buttonLC02.Size = new System.Drawing.Size(120, 28);
            buttonLC02.TabIndex = 202;
            buttonLC02.Text = "Load cases";
            buttonLC02.UseVisualStyleBackColor = true;
            buttonLC02.Click += new System.EventHandler(buttonLC02_Click);
            // 
            // buttonLC01
            // 
            buttonLC01.Location = new System.Drawing.Point(461, 62);
            buttonLC01.Margin = new System.Windows.Forms.Padding(4);
            buttonLC01.Name = "buttonLC01";
            buttonLC01.Size = new System.Drawing.Size(120, 28);
            buttonLC01.TabIndex = 201;
            buttonLC01.Text = "Load cases";
            buttonLC01.UseVisualStyleBackColor = true;
            buttonLC01.Click += new System.EventHandler(buttonLC01_Click);
            // 
            // textDraught08
            // 
            textDraught08.Location = new System.Drawing.Point(1003, 64);
            textDraught08.Margin = new System.Windows.Forms.Padding(4);
            textDraught08.Name = "textDraught08";
            textDraught08.Size = new System.Drawing.Size(59, 22);
            textDraught08.TabIndex = 108;
            // 
            // textDraught09
            // 
            textDraught09.Location = new System.Drawing.Point(1003, 114);
            textDraught09.Margin = new System.Windows.Forms.Padding(4);
            textDraught09.Name = "textDraught09";
            textDraught09.Size = new System.Drawing.Size(59, 22);
            textDraught09.TabIndex = 109;
            // 
            // textDraught10
            // 
            textDraught10.Location = new System.Drawing.Point(1003, 164);
            textDraught10.Margin = new System.Windows.Forms.Padding(4);
            textDraught10.Name = "textDraught10";
            textDraught10.Size = new System.Drawing.Size(59, 22);
            textDraught10.TabIndex = 110;
            // 
            // textDraught12
            // 
            textDraught12.Location = new System.Drawing.Point(1003, 264);
            textDraught12.Margin = new System.Windows.Forms.Padding(4);
            textDraught12.Name = "textDraught12";
            textDraught12.Size = new System.Drawing.Size(59, 22);
            textDraught12.TabIndex = 111;
            // 
            // textDraught13
            // 
            textDraught13.Location = new System.Drawing.Point(1003, 314);
            textDraught13.Margin = new System.Windows.Forms.Padding(4);
            textDraught13.Name = "textDraught13";
            textDraught13.Size = new System.Drawing.Size(59, 22);
            textDraught13.TabIndex = 112;
            // 
            // textDraught07
            // 
            textDraught07.Location = new System.Drawing.Point(395, 364);
            textDraught07.Margin = new System.Windows.Forms.Padding(4);
            textDraught07.Name = "textDraught07";
            textDraught07.Size = new System.Drawing.Size(59, 22);
            textDraught07.TabIndex = 107;
            // 
            // textDraught06
            // 
            textDraught06.Location = new System.Drawing.Point(395, 314);
            textDraught06.Margin = new System.Windows.Forms.Padding(4);
            textDraught06.Name = "textDraught06";
            textDraught06.Size = new System.Drawing.Size(59, 22);
            textDraught06.TabIndex = 106;
            // 
            // textDraught05
            // 
            textDraught05.Location = new System.Drawing.Point(395, 264);
            textDraught05.Margin = new System.Windows.Forms.Padding(4);
            textDraught05.Name = "textDraught05";
            textDraught05.Size = new System.Drawing.Size(59, 22);
            textDraught05.TabIndex = 105;
            // 
            // textDraught01
            // 
            textDraught01.Location = new System.Drawing.Point(395, 64);
            textDraught01.Margin = new System.Windows.Forms.Padding(4);
            textDraught01.Name = "textDraught01";
            textDraught01.Size = new System.Drawing.Size(59, 22);
            textDraught01.TabIndex = 101;
            // 
            // textDraught02
            // 
            textDraught02.Location = new System.Drawing.Point(395, 114);
            textDraught02.Margin = new System.Windows.Forms.Padding(4);
            textDraught02.Name = "textDraught02";
            textDraught02.Size = new System.Drawing.Size(59, 22);
            textDraught02.TabIndex = 102;
            // 
            // textDraught03
            // 
            textDraught03.Location = new System.Drawing.Point(395, 164);
            textDraught03.Margin = new System.Windows.Forms.Padding(4);
            textDraught03.Name = "textDraught03";
            textDraught03.Size = new System.Drawing.Size(59, 22);
            textDraught03.TabIndex = 103;
            // 
            // toolTip1
            // 
            toolTip1.AutoPopDelay = 90000;
            toolTip1.InitialDelay = 100;
            toolTip1.ReshowDelay = 100;
            // 
            // buttonBMTargets
            // 
            buttonBMTargets.AutoSize = true;
            buttonBMTargets.Location = new System.Drawing.Point(941, 751);
            buttonBMTargets.Margin = new System.Windows.Forms.Padding(4);
            buttonBMTargets.Name = "buttonBMTargets";
            buttonBMTargets.Size = new System.Drawing.Size(139, 28);
            buttonBMTargets.TabIndex = 510;
            buttonBMTargets.Text = "BM target positions";
            buttonBMTargets.Click += new System.EventHandler(buttonBMTargets_Click);
            // 
            // HSR_Design_Bulk_BCA_MidHoldLoaded
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1233, 808);
            Controls.Add(buttonBMTargets);
            Controls.Add(buttonDefault);
            Controls.Add(buttonParameters);
            Controls.Add(buttonSave);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(buttonMaxCargoMass);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Margin = new System.Windows.Forms.Padding(5);
            Name = "HSR_Design_Bulk_BCA_MidHoldLoaded";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Design loading combinations BC-A - <CargoRegion> (mid-hold is loaded hold)";
            ((System.ComponentModel.ISupportInitialize)picture17_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture17_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture17_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture17_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture15_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture15_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture14_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture19_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture13_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture19_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture14_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture13_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture18_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture18_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture12_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture12_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture10_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture10_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture09_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture09_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture08_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture08_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture07_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture07_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture06_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture06_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture05_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture05_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture04_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture04_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture03_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture03_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture02_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture02_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture01_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture01_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture16_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture16_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture20_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture20_Long).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picture22_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture22_Long).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture21_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture21_Long).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picture11_Mid).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture11_For).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture11_Aft).EndInit();
            ((System.ComponentModel.ISupportInitialize)picture11_Long).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
