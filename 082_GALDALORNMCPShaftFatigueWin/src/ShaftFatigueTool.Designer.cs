namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class ShaftFatigueTool
    {
        #region Component Designer generated code

        /// <summary>
        /// Left: the common data (main and ice class) and the calculation cases with their drawing and
        /// wizard; right: the results (main class, ice class, warnings).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.arrayOfSeriesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.commonDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.speedCaseItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.iceDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buttonImageList = new System.Windows.Forms.ImageList(this.components);
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.tabCtrlMain = new System.Windows.Forms.TabControl();
            this.tabCommon = new System.Windows.Forms.TabPage();
            this.tabSectional = new System.Windows.Forms.TabPage();
            this.commonDatagroupBox = new System.Windows.Forms.Panel();
            this.tabCtrlCommonData = new System.Windows.Forms.TabControl();
            this.tabMain = new System.Windows.Forms.TabPage();
            this.tabIce = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabCtrlIcedata = new System.Windows.Forms.TabControl();
            this.tabDesignTorque = new System.Windows.Forms.TabPage();
            this.tabBladeFailure = new System.Windows.Forms.TabPage();
            this.panelCommonIceClass = new System.Windows.Forms.Panel();
            this.panelIceC = new System.Windows.Forms.Panel();
            this.panelIceE = new System.Windows.Forms.Panel();
            this.tableLayoutPanelCase = new System.Windows.Forms.TableLayoutPanel();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.hotspotPanel = new System.Windows.Forms.Panel();
            this.tabCtrlResult = new System.Windows.Forms.TabControl();
            this.tabMainResult = new System.Windows.Forms.TabPage();
            this.tabIceResult = new System.Windows.Forms.TabPage();
            this.tabWarning = new System.Windows.Forms.TabPage();
            this.splitContainerMainClassResult = new System.Windows.Forms.SplitContainer();
            this.splitContainerIceClassResult = new System.Windows.Forms.SplitContainer();
            this.groupBoxShowXaxis = new System.Windows.Forms.Panel();
            this.dgvSpeedCases = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.dgvCases = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.colNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRPM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpeedRatio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.methodColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outerDiameterDgvTextBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.innerDiameterDgvTextBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notchTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAddLoadCase = new System.Windows.Forms.ToolStripButton();
            this.btnCopyLoadCase = new System.Windows.Forms.ToolStripButton();
            this.deleteHotspotToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.btnCaseUp = new System.Windows.Forms.ToolStripButton();
            this.btnCaseDown = new System.Windows.Forms.ToolStripButton();
            this.deleteDrawingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.showToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.showDrawing = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.printSelectedCase = new System.Windows.Forms.ToolStripMenuItem();
            this.printAll = new System.Windows.Forms.ToolStripMenuItem();
            this.drgHotSpot = new GALDALOR.NMCP.ShaftFatigue.Win.DrawingHotSpot();
            this.wizardBaseInputData = new GALDALOR.NMCP.ShaftFatigue.Win.WizardBase();
            this.chartCalculateResult = new ChartFX.WinForms.Chart();
            this.IceChartResult = new ChartFX.WinForms.Chart();
            this.rtfReport = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.fdReportIceClassResult = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.rtfWarning = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.picBoxIceTorque = new System.Windows.Forms.PictureBox();
            this.picboxIceBend = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).BeginInit();
            this.MainSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataModelBindingSource
            // 
            this.dataModelBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftFatigue.Data.LoadCase);
            // 
            // commonDataSource
            // 
            this.commonDataSource.DataSource = typeof(GALDALOR.NMCP.ShaftFatigue.Data.CommonData);
            // 
            // iceDataBindingSource
            // 
            this.iceDataBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftFatigue.Data.IceClassDataShaft);
            // 
            // speedCaseItemBindingSource
            // 
            this.speedCaseItemBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftFatigue.Data.SpeedCaseItem);
            // 
            // buttonImageList
            // 
            this.buttonImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplitContainer.Panel1.Controls.Add(this.tabCtrlMain);
            this.MainSplitContainer.Panel2.Controls.Add(this.tabCtrlResult);
            this.MainSplitContainer.Size = new System.Drawing.Size(1400, 900);
            this.MainSplitContainer.SplitterDistance = 640;
            this.tabCtrlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrlResult.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // tabCtrlMain
            // 
            this.tabCtrlMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabCommon.Text = "Common data";
            this.tabCommon.UseVisualStyleBackColor = true;
            this.tabCtrlMain.TabPages.Add(this.tabCommon);
            this.tabSectional.Text = "Calculation cases";
            this.tabSectional.UseVisualStyleBackColor = true;
            this.tabCtrlMain.TabPages.Add(this.tabSectional);
            this.tabCtrlMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlMain_DrawItem);
            this.tabCtrlMain.SelectedIndexChanged += new System.EventHandler(this.tabCtrlMain_SelectedIndexChanged);
            // 
            // commonDatagroupBox
            // 
            this.commonDatagroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCommon.Controls.Add(this.commonDatagroupBox);
            this.tabCtrlCommonData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commonDatagroupBox.Controls.Add(this.tabCtrlCommonData);
            // 
            // tabCtrlCommonData
            // 
            this.tabCtrlCommonData.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabMain.Text = "Main class";
            this.tabMain.UseVisualStyleBackColor = true;
            this.tabCtrlCommonData.TabPages.Add(this.tabMain);
            this.tabIce.Text = "Ice class";
            this.tabIce.UseVisualStyleBackColor = true;
            this.tabCtrlCommonData.TabPages.Add(this.tabIce);
            this.tabCtrlCommonData.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlCommonData_DrawItem);
            this.tabCtrlCommonData.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabCtrlCommonData_Selecting);
            this.tabCtrlCommonData.SelectedIndexChanged += new System.EventHandler(this.tabCtrlCommonData_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Controls.Add(this.tableLayoutPanel1);
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 390F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvSpeedCases, 0, 1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4 = new System.Windows.Forms.Label();
            // 
            // label4
            // 
            this.label4.Text = "Shaft type:";
            this.label4.Location = new System.Drawing.Point(10, 10);
            this.label4.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.label4);
            this.cmbShaftType = new System.Windows.Forms.ComboBox();
            // 
            // cmbShaftType
            // 
            this.cmbShaftType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShaftType.Location = new System.Drawing.Point(200, 10);
            this.cmbShaftType.Size = new System.Drawing.Size(180, 21);
            this.panel1.Controls.Add(this.cmbShaftType);
            this.lblIceClass = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblIceClass
            // 
            this.lblIceClass.String = "Ice class notation:";
            this.lblIceClass.TabStop = false;
            this.lblIceClass.Location = new System.Drawing.Point(10, 36);
            this.lblIceClass.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblIceClass);
            this.cmboIceClass = new System.Windows.Forms.ComboBox();
            // 
            // cmboIceClass
            // 
            this.cmboIceClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboIceClass.Location = new System.Drawing.Point(200, 36);
            this.cmboIceClass.Size = new System.Drawing.Size(180, 21);
            this.panel1.Controls.Add(this.cmboIceClass);
            this.chkIceBreaker = new System.Windows.Forms.CheckBox();
            // 
            // chkIceBreaker
            // 
            this.chkIceBreaker.Text = "Ice breaker";
            this.chkIceBreaker.Location = new System.Drawing.Point(390, 36);
            this.chkIceBreaker.Size = new System.Drawing.Size(100, 20);
            this.chkIceBreaker.CheckedChanged += new System.EventHandler(this.chkIceBreaker_CheckedChanged);
            this.panel1.Controls.Add(this.chkIceBreaker);
            this.lblLoadData = new System.Windows.Forms.Label();
            // 
            // lblLoadData
            // 
            this.lblLoadData.Text = "Load data";
            this.lblLoadData.Location = new System.Drawing.Point(10, 66);
            this.lblLoadData.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblLoadData);
            this.label1 = new System.Windows.Forms.Label();
            // 
            // label1
            // 
            this.label1.Text = "MCR power P:";
            this.label1.Location = new System.Drawing.Point(10, 90);
            this.label1.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.label1);
            this.txtPower = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtPower
            // 
            this.txtPower.Decimals = 2;
            this.txtPower.Maximum = 1000000000D;
            this.txtPower.Minimum = 0D;
            this.txtPower.Unit = "kW";
            this.txtPower.Location = new System.Drawing.Point(200, 90);
            this.txtPower.Size = new System.Drawing.Size(150, 21);
            this.txtPower.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "Power", true));
            this.txtPower.Leave += new System.EventHandler(this.txtPower_Leave);
            this.panel1.Controls.Add(this.txtPower);
            this.label2 = new System.Windows.Forms.Label();
            // 
            // label2
            // 
            this.label2.Text = "MCR speed n:";
            this.label2.Location = new System.Drawing.Point(10, 116);
            this.label2.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.label2);
            this.txtSpeed = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtSpeed
            // 
            this.txtSpeed.Decimals = 2;
            this.txtSpeed.Maximum = 1000000000D;
            this.txtSpeed.Minimum = 0D;
            this.txtSpeed.Unit = "rpm";
            this.txtSpeed.Location = new System.Drawing.Point(200, 116);
            this.txtSpeed.Size = new System.Drawing.Size(150, 21);
            this.txtSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "Speed", true));
            this.txtSpeed.Leave += new System.EventHandler(this.txtSpeed_Leave);
            this.panel1.Controls.Add(this.txtSpeed);
            this.chkInputTorqueDirectly = new System.Windows.Forms.CheckBox();
            // 
            // chkInputTorqueDirectly
            // 
            this.chkInputTorqueDirectly.Text = "Torque at MCR T:";
            this.chkInputTorqueDirectly.Location = new System.Drawing.Point(10, 142);
            this.chkInputTorqueDirectly.Size = new System.Drawing.Size(170, 20);
            this.chkInputTorqueDirectly.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.commonDataSource, "TorqueUserSpecified", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkInputTorqueDirectly.CheckedChanged += new System.EventHandler(this.chkInputTorqueDirectly_CheckedChanged);
            this.panel1.Controls.Add(this.chkInputTorqueDirectly);
            this.txtTorque = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtTorque
            // 
            this.txtTorque.Decimals = 2;
            this.txtTorque.Maximum = 1000000000D;
            this.txtTorque.Minimum = 0D;
            this.txtTorque.Unit = "kNm";
            this.txtTorque.Location = new System.Drawing.Point(200, 142);
            this.txtTorque.Size = new System.Drawing.Size(150, 21);
            this.txtTorque.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "Torque", true));
            this.txtTorque.Leave += new System.EventHandler(this.txtTorque_Leave);
            this.panel1.Controls.Add(this.txtTorque);
            this.lblSpeedCases = new System.Windows.Forms.Label();
            // 
            // lblSpeedCases
            // 
            this.lblSpeedCases.Text = "Speed step:";
            this.lblSpeedCases.Location = new System.Drawing.Point(10, 168);
            this.lblSpeedCases.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblSpeedCases);
            this.txtSpeedCases = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtSpeedCases
            // 
            this.txtSpeedCases.Decimals = 2;
            this.txtSpeedCases.Maximum = 1000000000D;
            this.txtSpeedCases.Minimum = 0D;
            this.txtSpeedCases.Unit = "rpm";
            this.txtSpeedCases.Location = new System.Drawing.Point(200, 168);
            this.txtSpeedCases.Size = new System.Drawing.Size(150, 21);
            this.txtSpeedCases.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "SpeedCase", true));
            this.txtSpeedCases.Leave += new System.EventHandler(this.txtSpeedCases_Leave);
            this.panel1.Controls.Add(this.txtSpeedCases);
            this.lblMaterialData = new System.Windows.Forms.Label();
            // 
            // lblMaterialData
            // 
            this.lblMaterialData.Text = "Material data";
            this.lblMaterialData.Location = new System.Drawing.Point(10, 198);
            this.lblMaterialData.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblMaterialData);
            this.lblSigmay = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblSigmay
            // 
            this.lblSigmay.String = "Yield strength σ|3y|1:";
            this.lblSigmay.TabStop = false;
            this.lblSigmay.Location = new System.Drawing.Point(10, 222);
            this.lblSigmay.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblSigmay);
            this.txtSigmaY = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtSigmaY
            // 
            this.txtSigmaY.Decimals = 2;
            this.txtSigmaY.Maximum = 1000000000D;
            this.txtSigmaY.Minimum = 0D;
            this.txtSigmaY.Unit = "N/mm2";
            this.txtSigmaY.Location = new System.Drawing.Point(200, 222);
            this.txtSigmaY.Size = new System.Drawing.Size(150, 21);
            this.txtSigmaY.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "SigmaY", true));
            this.txtSigmaY.Leave += new System.EventHandler(this.txtSigmaY_Leave);
            this.panel1.Controls.Add(this.txtSigmaY);
            this.lblSigmaB = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblSigmaB
            // 
            this.lblSigmaB.String = "Tensile strength σ|3B|1:";
            this.lblSigmaB.TabStop = false;
            this.lblSigmaB.Location = new System.Drawing.Point(10, 248);
            this.lblSigmaB.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblSigmaB);
            this.txtSigmaB = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtSigmaB
            // 
            this.txtSigmaB.Decimals = 2;
            this.txtSigmaB.Maximum = 1000000000D;
            this.txtSigmaB.Minimum = 0D;
            this.txtSigmaB.Unit = "N/mm2";
            this.txtSigmaB.Location = new System.Drawing.Point(200, 248);
            this.txtSigmaB.Size = new System.Drawing.Size(150, 21);
            this.txtSigmaB.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.commonDataSource, "SigmaB", true));
            this.txtSigmaB.Leave += new System.EventHandler(this.txtSigmaB_Leave);
            this.panel1.Controls.Add(this.txtSigmaB);
            this.lblChartSetting = new System.Windows.Forms.Label();
            // 
            // lblChartSetting
            // 
            this.lblChartSetting.Text = "Chart settings";
            this.lblChartSetting.Location = new System.Drawing.Point(10, 278);
            this.lblChartSetting.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.lblChartSetting);
            // 
            // groupBoxShowXaxis
            // 
            this.groupBoxShowXaxis.Location = new System.Drawing.Point(10, 300);
            this.groupBoxShowXaxis.Size = new System.Drawing.Size(400, 50);
            this.panel1.Controls.Add(this.groupBoxShowXaxis);
            this.label11 = new System.Windows.Forms.Label();
            // 
            // label11
            // 
            this.label11.Text = "X axis:";
            this.label11.Location = new System.Drawing.Point(0, 0);
            this.label11.Size = new System.Drawing.Size(60, 20);
            this.groupBoxShowXaxis.Controls.Add(this.label11);
            this.radSpeedRatio = new System.Windows.Forms.RadioButton();
            // 
            // radSpeedRatio
            // 
            this.radSpeedRatio.Text = "Speed ratio";
            this.radSpeedRatio.Location = new System.Drawing.Point(70, 0);
            this.radSpeedRatio.Size = new System.Drawing.Size(100, 20);
            this.groupBoxShowXaxis.Controls.Add(this.radSpeedRatio);
            this.radRPM = new System.Windows.Forms.RadioButton();
            // 
            // radRPM
            // 
            this.radRPM.Text = "RPM";
            this.radRPM.Location = new System.Drawing.Point(180, 0);
            this.radRPM.Size = new System.Drawing.Size(100, 20);
            this.groupBoxShowXaxis.Controls.Add(this.radRPM);
            this.chkShowTorque = new System.Windows.Forms.CheckBox();
            // 
            // chkShowTorque
            // 
            this.chkShowTorque.Text = "Show torque as second y axis";
            this.chkShowTorque.Location = new System.Drawing.Point(0, 24);
            this.chkShowTorque.Size = new System.Drawing.Size(250, 20);
            this.groupBoxShowXaxis.Controls.Add(this.chkShowTorque);
            this.label3 = new System.Windows.Forms.Label();
            // 
            // label3
            // 
            this.label3.Text = "Speed cases:";
            this.label3.Location = new System.Drawing.Point(10, 360);
            this.label3.Size = new System.Drawing.Size(170, 20);
            this.panel1.Controls.Add(this.label3);
            // 
            // dgvSpeedCases
            // 
            this.dgvSpeedCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSpeedCases.AllowUserToAddRows = false;
            this.dgvSpeedCases.AllowUserToDeleteRows = false;
            this.dgvSpeedCases.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colNo, this.ColRPM, this.colSpeedRatio });
            this.dgvSpeedCases.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSpeedCases_CellValueChanged);
            this.dgvSpeedCases.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvSpeedCases_CellValidating);
            this.dgvSpeedCases.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvSpeedCases_DataError);
            // 
            // colNo
            // 
            this.colNo.HeaderText = "No.";
            // 
            // ColRPM
            // 
            this.ColRPM.HeaderText = "Speed [rpm]";
            // 
            // colSpeedRatio
            // 
            this.colSpeedRatio.HeaderText = "Speed ratio";
            this.tabCtrlIcedata.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabIce.Controls.Add(this.tabCtrlIcedata);
            // 
            // tabCtrlIcedata
            // 
            this.tabCtrlIcedata.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabDesignTorque.Text = "Design torque";
            this.tabDesignTorque.UseVisualStyleBackColor = true;
            this.tabCtrlIcedata.TabPages.Add(this.tabDesignTorque);
            this.tabBladeFailure.Text = "Blade failure";
            this.tabBladeFailure.UseVisualStyleBackColor = true;
            this.tabCtrlIcedata.TabPages.Add(this.tabBladeFailure);
            this.tabCtrlIcedata.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlIcedata_DrawItem);
            this.tabCtrlIcedata.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabCtrlIcedata_Selecting);
            this.tabCtrlIcedata.EnabledChanged += new System.EventHandler(this.tabCtrlIcedata_EnabledChanged);
            // 
            // panelCommonIceClass
            // 
            this.panelCommonIceClass.Location = new System.Drawing.Point(0, 0);
            this.panelCommonIceClass.Size = new System.Drawing.Size(560, 400);
            this.tabDesignTorque.Controls.Add(this.panelCommonIceClass);
            // 
            // panelIceC
            // 
            this.panelIceC.Location = new System.Drawing.Point(0, 0);
            this.panelIceC.Size = new System.Drawing.Size(560, 130);
            this.tabDesignTorque.Controls.Add(this.panelIceC);
            // 
            // panelIceE
            // 
            this.panelIceE.Location = new System.Drawing.Point(0, 0);
            this.panelIceE.Size = new System.Drawing.Size(560, 130);
            this.tabDesignTorque.Controls.Add(this.panelIceE);
            this.lblShaftPowerBollard = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblShaftPowerBollard
            // 
            this.lblShaftPowerBollard.String = "Shaft power, bollard P:";
            this.lblShaftPowerBollard.TabStop = false;
            this.lblShaftPowerBollard.Location = new System.Drawing.Point(10, 10);
            this.lblShaftPowerBollard.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.lblShaftPowerBollard);
            this.txtPowerBollard = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtPowerBollard
            // 
            this.txtPowerBollard.Decimals = 2;
            this.txtPowerBollard.Maximum = 1000000000D;
            this.txtPowerBollard.Minimum = 0D;
            this.txtPowerBollard.Unit = "kW";
            this.txtPowerBollard.Location = new System.Drawing.Point(200, 10);
            this.txtPowerBollard.Size = new System.Drawing.Size(150, 21);
            this.txtPowerBollard.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "PowerBollardCondition", true));
            this.txtPowerBollard.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPowerBollard_ValueChanged);
            this.panelCommonIceClass.Controls.Add(this.txtPowerBollard);
            this.lblPropellerSpeed = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblPropellerSpeed
            // 
            this.lblPropellerSpeed.String = "Shaft speed, bollard n:";
            this.lblPropellerSpeed.TabStop = false;
            this.lblPropellerSpeed.Location = new System.Drawing.Point(10, 36);
            this.lblPropellerSpeed.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.lblPropellerSpeed);
            this.txtSpeedBollard = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtSpeedBollard
            // 
            this.txtSpeedBollard.Decimals = 2;
            this.txtSpeedBollard.Maximum = 1000000000D;
            this.txtSpeedBollard.Minimum = 0D;
            this.txtSpeedBollard.Unit = "rpm";
            this.txtSpeedBollard.Location = new System.Drawing.Point(200, 36);
            this.txtSpeedBollard.Size = new System.Drawing.Size(150, 21);
            this.txtSpeedBollard.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "ReferenceSpeedBollardCondition", true));
            this.txtSpeedBollard.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtSpeedBollard_ValueChanged);
            this.panelCommonIceClass.Controls.Add(this.txtSpeedBollard);
            this.lblPropellerTorque = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblPropellerTorque
            // 
            this.lblPropellerTorque.String = "Shaft torque, bollard Q:";
            this.lblPropellerTorque.TabStop = false;
            this.lblPropellerTorque.Location = new System.Drawing.Point(10, 62);
            this.lblPropellerTorque.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.lblPropellerTorque);
            this.txtTorqueBollard = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtTorqueBollard
            // 
            this.txtTorqueBollard.Decimals = 2;
            this.txtTorqueBollard.Maximum = 1000000000D;
            this.txtTorqueBollard.Minimum = 0D;
            this.txtTorqueBollard.Unit = "kNm";
            this.txtTorqueBollard.Location = new System.Drawing.Point(200, 62);
            this.txtTorqueBollard.Size = new System.Drawing.Size(150, 21);
            this.txtTorqueBollard.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "TorqueBollardCondition", true));
            this.txtTorqueBollard.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtTorqueBollard_ValueChanged);
            this.panelCommonIceClass.Controls.Add(this.txtTorqueBollard);
            this.chkTorqueBollard = new System.Windows.Forms.CheckBox();
            // 
            // chkTorqueBollard
            // 
            this.chkTorqueBollard.Text = "Direct input";
            this.chkTorqueBollard.Location = new System.Drawing.Point(360, 62);
            this.chkTorqueBollard.Size = new System.Drawing.Size(90, 20);
            this.chkTorqueBollard.CheckedChanged += new System.EventHandler(this.chkTorqueBollard_CheckedChanged);
            this.panelCommonIceClass.Controls.Add(this.chkTorqueBollard);
            this.btnBollardTorque = new System.Windows.Forms.Button();
            // 
            // btnBollardTorque
            // 
            this.btnBollardTorque.Text = "?";
            this.btnBollardTorque.Location = new System.Drawing.Point(455, 62);
            this.btnBollardTorque.Size = new System.Drawing.Size(25, 23);
            this.btnBollardTorque.Click += new System.EventHandler(this.btnBollardTorque_Click);
            this.panelCommonIceClass.Controls.Add(this.btnBollardTorque);
            this.lblEstimate = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblEstimate
            // 
            this.lblEstimate.String = "Ice torque and load cycles:";
            this.lblEstimate.TabStop = false;
            this.lblEstimate.Location = new System.Drawing.Point(10, 92);
            this.lblEstimate.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.lblEstimate);
            this.btnEstimateIceTorque = new System.Windows.Forms.Button();
            // 
            // btnEstimateIceTorque
            // 
            this.btnEstimateIceTorque.Text = "Estimate...";
            this.btnEstimateIceTorque.Location = new System.Drawing.Point(200, 92);
            this.btnEstimateIceTorque.Size = new System.Drawing.Size(90, 23);
            this.btnEstimateIceTorque.Click += new System.EventHandler(this.btnEstimateIceTorque_Click);
            this.panelCommonIceClass.Controls.Add(this.btnEstimateIceTorque);
            this.label5 = new System.Windows.Forms.Label();
            // 
            // label5
            // 
            this.label5.Text = "Peak / min. torque:";
            this.label5.Location = new System.Drawing.Point(10, 120);
            this.label5.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.label5);
            this.txtPeakTorque = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtPeakTorque
            // 
            this.txtPeakTorque.Decimals = 2;
            this.txtPeakTorque.Maximum = 1000000000D;
            this.txtPeakTorque.Minimum = 0D;
            this.txtPeakTorque.Unit = "kNm";
            this.txtPeakTorque.Location = new System.Drawing.Point(200, 120);
            this.txtPeakTorque.Size = new System.Drawing.Size(150, 21);
            this.txtPeakTorque.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IcePeakTorque", true));
            this.panelCommonIceClass.Controls.Add(this.txtPeakTorque);
            this.txtMinTorque = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtMinTorque
            // 
            this.txtMinTorque.Decimals = 2;
            this.txtMinTorque.Maximum = 1000000000D;
            this.txtMinTorque.Minimum = 0D;
            this.txtMinTorque.Unit = "kNm";
            this.txtMinTorque.Location = new System.Drawing.Point(360, 120);
            this.txtMinTorque.Size = new System.Drawing.Size(150, 21);
            this.txtMinTorque.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IceMinTorque", true));
            this.panelCommonIceClass.Controls.Add(this.txtMinTorque);
            this.nmcpLabel17 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel17
            // 
            this.nmcpLabel17.String = "Reversing peak torque:";
            this.nmcpLabel17.TabStop = false;
            this.nmcpLabel17.Location = new System.Drawing.Point(10, 146);
            this.nmcpLabel17.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.nmcpLabel17);
            this.txtRevPeakToruqe = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtRevPeakToruqe
            // 
            this.txtRevPeakToruqe.Decimals = 2;
            this.txtRevPeakToruqe.Maximum = 1000000000D;
            this.txtRevPeakToruqe.Minimum = 0D;
            this.txtRevPeakToruqe.Unit = "kNm";
            this.txtRevPeakToruqe.Location = new System.Drawing.Point(200, 146);
            this.txtRevPeakToruqe.Size = new System.Drawing.Size(150, 21);
            this.txtRevPeakToruqe.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IceReversablePeakTorque", true));
            this.panelCommonIceClass.Controls.Add(this.txtRevPeakToruqe);
            this.label6 = new System.Windows.Forms.Label();
            // 
            // label6
            // 
            this.label6.Text = "Average torque / max. amplitude:";
            this.label6.Location = new System.Drawing.Point(10, 172);
            this.label6.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.label6);
            this.txtTaverage = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtTaverage
            // 
            this.txtTaverage.Decimals = 2;
            this.txtTaverage.Maximum = 1000000000D;
            this.txtTaverage.Minimum = 0D;
            this.txtTaverage.Unit = "kNm";
            this.txtTaverage.ReadOnly = true;
            this.txtTaverage.Location = new System.Drawing.Point(200, 172);
            this.txtTaverage.Size = new System.Drawing.Size(150, 21);
            this.txtTaverage.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IceAverageTorque", true));
            this.panelCommonIceClass.Controls.Add(this.txtTaverage);
            this.txtTamax = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtTamax
            // 
            this.txtTamax.Decimals = 2;
            this.txtTamax.Maximum = 1000000000D;
            this.txtTamax.Minimum = 0D;
            this.txtTamax.Unit = "kNm";
            this.txtTamax.ReadOnly = true;
            this.txtTamax.Location = new System.Drawing.Point(360, 172);
            this.txtTamax.Size = new System.Drawing.Size(150, 21);
            this.txtTamax.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "MaxIceTorqueAmplitude", true));
            this.txtTamax.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtTamax_ValueChanged);
            this.panelCommonIceClass.Controls.Add(this.txtTamax);
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.String = "Max. torque range:";
            this.nmcpLabel1.TabStop = false;
            this.nmcpLabel1.Location = new System.Drawing.Point(10, 198);
            this.nmcpLabel1.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.nmcpLabel1);
            this.txtMaxTorqueRange = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtMaxTorqueRange
            // 
            this.txtMaxTorqueRange.Decimals = 2;
            this.txtMaxTorqueRange.Maximum = 1000000000D;
            this.txtMaxTorqueRange.Minimum = 0D;
            this.txtMaxTorqueRange.Unit = "kNm";
            this.txtMaxTorqueRange.ReadOnly = true;
            this.txtMaxTorqueRange.Location = new System.Drawing.Point(200, 198);
            this.txtMaxTorqueRange.Size = new System.Drawing.Size(150, 21);
            this.txtMaxTorqueRange.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IceTorqueRange", true));
            this.panelCommonIceClass.Controls.Add(this.txtMaxTorqueRange);
            this.nmcpLabel19 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel19
            // 
            this.nmcpLabel19.String = "Load cycles N|3ice|1:";
            this.nmcpLabel19.TabStop = false;
            this.nmcpLabel19.Location = new System.Drawing.Point(10, 224);
            this.nmcpLabel19.Size = new System.Drawing.Size(170, 20);
            this.panelCommonIceClass.Controls.Add(this.nmcpLabel19);
            this.txtLoadCycles = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtLoadCycles
            // 
            this.txtLoadCycles.Decimals = 2;
            this.txtLoadCycles.Maximum = 1000000000D;
            this.txtLoadCycles.Minimum = 0D;
            this.txtLoadCycles.Unit = "";
            this.txtLoadCycles.Location = new System.Drawing.Point(200, 224);
            this.txtLoadCycles.Size = new System.Drawing.Size(150, 21);
            this.txtLoadCycles.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "Nice_LoadCycles", true));
            this.txtLoadCycles.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtLoadCycles_ValueChanged);
            this.panelCommonIceClass.Controls.Add(this.txtLoadCycles);
            this.btnShowWeibullCycles = new System.Windows.Forms.Button();
            // 
            // btnShowWeibullCycles
            // 
            this.btnShowWeibullCycles.Text = "Weibull cycles";
            this.btnShowWeibullCycles.Location = new System.Drawing.Point(360, 224);
            this.btnShowWeibullCycles.Size = new System.Drawing.Size(100, 23);
            this.btnShowWeibullCycles.Click += new System.EventHandler(this.btnShowWeibull_Click);
            this.panelCommonIceClass.Controls.Add(this.btnShowWeibullCycles);
            this.btnWeibullLoad = new System.Windows.Forms.Button();
            // 
            // btnWeibullLoad
            // 
            this.btnWeibullLoad.Text = "Weibull load";
            this.btnWeibullLoad.Location = new System.Drawing.Point(465, 224);
            this.btnWeibullLoad.Size = new System.Drawing.Size(90, 23);
            this.btnWeibullLoad.Click += new System.EventHandler(this.btnWeibullLoad_Click);
            this.panelCommonIceClass.Controls.Add(this.btnWeibullLoad);
            // 
            // picBoxIceTorque
            // 
            this.picBoxIceTorque.Location = new System.Drawing.Point(10, 254);
            this.picBoxIceTorque.Size = new System.Drawing.Size(300, 140);
            this.picBoxIceTorque.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.panelCommonIceClass.Controls.Add(this.picBoxIceTorque);
            this.lblTensileStrengthIceC = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblTensileStrengthIceC
            // 
            this.lblTensileStrengthIceC.String = "Blade tensile strength:";
            this.lblTensileStrengthIceC.TabStop = false;
            this.lblTensileStrengthIceC.Location = new System.Drawing.Point(10, 10);
            this.lblTensileStrengthIceC.Size = new System.Drawing.Size(170, 20);
            this.panelIceC.Controls.Add(this.lblTensileStrengthIceC);
            this.txtTensileStrengthIceC = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtTensileStrengthIceC
            // 
            this.txtTensileStrengthIceC.Decimals = 2;
            this.txtTensileStrengthIceC.Maximum = 1000000000D;
            this.txtTensileStrengthIceC.Minimum = 0D;
            this.txtTensileStrengthIceC.Unit = "N/mm2";
            this.txtTensileStrengthIceC.Location = new System.Drawing.Point(200, 10);
            this.txtTensileStrengthIceC.Size = new System.Drawing.Size(150, 21);
            this.txtTensileStrengthIceC.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "BladeTensileStrengthIceC", true));
            this.panelIceC.Controls.Add(this.txtTensileStrengthIceC);
            this.nmcpLabel5 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.String = "Blade yield strength:";
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Location = new System.Drawing.Point(10, 36);
            this.nmcpLabel5.Size = new System.Drawing.Size(170, 20);
            this.panelIceC.Controls.Add(this.nmcpLabel5);
            this.txtYieldStrengthIceC = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtYieldStrengthIceC
            // 
            this.txtYieldStrengthIceC.Decimals = 2;
            this.txtYieldStrengthIceC.Maximum = 1000000000D;
            this.txtYieldStrengthIceC.Minimum = 0D;
            this.txtYieldStrengthIceC.Unit = "N/mm2";
            this.txtYieldStrengthIceC.Location = new System.Drawing.Point(200, 36);
            this.txtYieldStrengthIceC.Size = new System.Drawing.Size(150, 21);
            this.txtYieldStrengthIceC.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "BladeYieldStrengthIceC", true));
            this.panelIceC.Controls.Add(this.txtYieldStrengthIceC);
            this.lblBladeWidthIceC = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblBladeWidthIceC
            // 
            this.lblBladeWidthIceC.String = "Blade width:";
            this.lblBladeWidthIceC.TabStop = false;
            this.lblBladeWidthIceC.Location = new System.Drawing.Point(10, 62);
            this.lblBladeWidthIceC.Size = new System.Drawing.Size(170, 20);
            this.panelIceC.Controls.Add(this.lblBladeWidthIceC);
            this.txtBladeWidthIceC = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtBladeWidthIceC
            // 
            this.txtBladeWidthIceC.Decimals = 2;
            this.txtBladeWidthIceC.Maximum = 1000000000D;
            this.txtBladeWidthIceC.Minimum = 0D;
            this.txtBladeWidthIceC.Unit = "mm";
            this.txtBladeWidthIceC.Location = new System.Drawing.Point(200, 62);
            this.txtBladeWidthIceC.Size = new System.Drawing.Size(150, 21);
            this.txtBladeWidthIceC.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "BladeWidthIceC", true));
            this.panelIceC.Controls.Add(this.txtBladeWidthIceC);
            this.lblBladeThicknessIceC = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // lblBladeThicknessIceC
            // 
            this.lblBladeThicknessIceC.String = "Blade thickness:";
            this.lblBladeThicknessIceC.TabStop = false;
            this.lblBladeThicknessIceC.Location = new System.Drawing.Point(10, 88);
            this.lblBladeThicknessIceC.Size = new System.Drawing.Size(170, 20);
            this.panelIceC.Controls.Add(this.lblBladeThicknessIceC);
            this.txtBladeThicknessIceC = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtBladeThicknessIceC
            // 
            this.txtBladeThicknessIceC.Decimals = 2;
            this.txtBladeThicknessIceC.Maximum = 1000000000D;
            this.txtBladeThicknessIceC.Minimum = 0D;
            this.txtBladeThicknessIceC.Unit = "mm";
            this.txtBladeThicknessIceC.Location = new System.Drawing.Point(200, 88);
            this.txtBladeThicknessIceC.Size = new System.Drawing.Size(150, 21);
            this.txtBladeThicknessIceC.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "BladeThicknessIceC", true));
            this.panelIceC.Controls.Add(this.txtBladeThicknessIceC);
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.String = "Shaft type:";
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Location = new System.Drawing.Point(10, 10);
            this.nmcpLabel4.Size = new System.Drawing.Size(170, 20);
            this.panelIceE.Controls.Add(this.nmcpLabel4);
            this.cmbShaftTypeIceE = new System.Windows.Forms.ComboBox();
            // 
            // cmbShaftTypeIceE
            // 
            this.cmbShaftTypeIceE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShaftTypeIceE.Location = new System.Drawing.Point(200, 10);
            this.cmbShaftTypeIceE.Size = new System.Drawing.Size(180, 21);
            this.panelIceE.Controls.Add(this.cmbShaftTypeIceE);
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.String = "Shaft power:";
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Location = new System.Drawing.Point(10, 36);
            this.nmcpLabel2.Size = new System.Drawing.Size(170, 20);
            this.panelIceE.Controls.Add(this.nmcpLabel2);
            this.txtShaftPowerIceE = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtShaftPowerIceE
            // 
            this.txtShaftPowerIceE.Decimals = 2;
            this.txtShaftPowerIceE.Maximum = 1000000000D;
            this.txtShaftPowerIceE.Minimum = 0D;
            this.txtShaftPowerIceE.Unit = "kW";
            this.txtShaftPowerIceE.Location = new System.Drawing.Point(200, 36);
            this.txtShaftPowerIceE.Size = new System.Drawing.Size(150, 21);
            this.txtShaftPowerIceE.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "ShaftPowerIceE", true));
            this.panelIceE.Controls.Add(this.txtShaftPowerIceE);
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.String = "Shaft speed:";
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Location = new System.Drawing.Point(10, 62);
            this.nmcpLabel3.Size = new System.Drawing.Size(170, 20);
            this.panelIceE.Controls.Add(this.nmcpLabel3);
            this.txtShaftSpeedIceE = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtShaftSpeedIceE
            // 
            this.txtShaftSpeedIceE.Decimals = 2;
            this.txtShaftSpeedIceE.Maximum = 1000000000D;
            this.txtShaftSpeedIceE.Minimum = 0D;
            this.txtShaftSpeedIceE.Unit = "rpm";
            this.txtShaftSpeedIceE.Location = new System.Drawing.Point(200, 62);
            this.txtShaftSpeedIceE.Size = new System.Drawing.Size(150, 21);
            this.txtShaftSpeedIceE.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "ShaftSpeedIceE", true));
            this.panelIceE.Controls.Add(this.txtShaftSpeedIceE);
            this.chkIsDuctedPropeller = new System.Windows.Forms.CheckBox();
            // 
            // chkIsDuctedPropeller
            // 
            this.chkIsDuctedPropeller.Text = "Ducted propeller";
            this.chkIsDuctedPropeller.Location = new System.Drawing.Point(10, 88);
            this.chkIsDuctedPropeller.Size = new System.Drawing.Size(170, 20);
            this.chkIsDuctedPropeller.CheckedChanged += new System.EventHandler(this.chkIsDuctedPropeller_CheckedChanged);
            this.panelIceE.Controls.Add(this.chkIsDuctedPropeller);
            this.btnEstimateIceBend = new System.Windows.Forms.Button();
            // 
            // btnEstimateIceBend
            // 
            this.btnEstimateIceBend.Text = "Estimate...";
            this.btnEstimateIceBend.Location = new System.Drawing.Point(10, 10);
            this.btnEstimateIceBend.Size = new System.Drawing.Size(90, 23);
            this.btnEstimateIceBend.Click += new System.EventHandler(this.btnEstimateIceBend_Click);
            this.tabBladeFailure.Controls.Add(this.btnEstimateIceBend);
            this.txtBendMomentIce = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtBendMomentIce
            // 
            this.txtBendMomentIce.Decimals = 2;
            this.txtBendMomentIce.Maximum = 1000000000D;
            this.txtBendMomentIce.Minimum = 0D;
            this.txtBendMomentIce.Unit = "kNm";
            this.txtBendMomentIce.Location = new System.Drawing.Point(200, 10);
            this.txtBendMomentIce.Size = new System.Drawing.Size(150, 21);
            this.txtBendMomentIce.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "IceBendingMomentOnPropellerShaft", true));
            this.txtBendMomentIce.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtBendMomentIce_ValueChanged);
            this.tabBladeFailure.Controls.Add(this.txtBendMomentIce);
            this.txtL1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtL1
            // 
            this.txtL1.Decimals = 2;
            this.txtL1.Maximum = 1000000000D;
            this.txtL1.Minimum = 0D;
            this.txtL1.Unit = "m";
            this.txtL1.Location = new System.Drawing.Point(200, 36);
            this.txtL1.Size = new System.Drawing.Size(150, 21);
            this.txtL1.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "L1_LengthBet2AftmostBearings", true));
            this.tabBladeFailure.Controls.Add(this.txtL1);
            this.txtL2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            // 
            // txtL2
            // 
            this.txtL2.Decimals = 2;
            this.txtL2.Maximum = 1000000000D;
            this.txtL2.Minimum = 0D;
            this.txtL2.Unit = "m";
            this.txtL2.Location = new System.Drawing.Point(200, 62);
            this.txtL2.Size = new System.Drawing.Size(150, 21);
            this.txtL2.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iceDataBindingSource, "L2_LengthBet2nd3rdBearings", true));
            this.tabBladeFailure.Controls.Add(this.txtL2);
            // 
            // picboxIceBend
            // 
            this.picboxIceBend.Location = new System.Drawing.Point(10, 92);
            this.picboxIceBend.Size = new System.Drawing.Size(340, 160);
            this.picboxIceBend.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.tabBladeFailure.Controls.Add(this.picboxIceBend);
            // 
            // tableLayoutPanelCase
            // 
            this.tableLayoutPanelCase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSectional.Controls.Add(this.tableLayoutPanelCase);
            this.tableLayoutPanelCase.ColumnCount = 1;
            this.tableLayoutPanelCase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCase.RowCount = 4;
            this.tableLayoutPanelCase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanelCase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableLayoutPanelCase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanelCase.Controls.Add(this.toolBar, 0, 0);
            this.tableLayoutPanelCase.Controls.Add(this.dgvCases, 0, 1);
            this.tableLayoutPanelCase.Controls.Add(this.hotspotPanel, 0, 2);
            this.tableLayoutPanelCase.Controls.Add(this.wizardBaseInputData, 0, 3);
            // 
            // toolBar
            // 
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.ImageList = this.buttonImageList;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.btnAddLoadCase, this.btnCopyLoadCase, this.deleteHotspotToolStripButton, this.toolStripSeparator, this.btnCaseUp, this.btnCaseDown, this.toolStripSeparator1, this.deleteDrawingToolStripButton, this.showToolStripButton, this.showDrawing, this.printToolStripButton });
            // 
            // btnAddLoadCase
            // 
            this.btnAddLoadCase.Text = "Add case";
            this.btnAddLoadCase.Click += new System.EventHandler(this.btnAddLoadCase_Click);
            // 
            // btnCopyLoadCase
            // 
            this.btnCopyLoadCase.Text = "Copy case";
            this.btnCopyLoadCase.Click += new System.EventHandler(this.btnCopyLoadCase_Click);
            // 
            // deleteHotspotToolStripButton
            // 
            this.deleteHotspotToolStripButton.Text = "Delete case";
            this.deleteHotspotToolStripButton.Click += new System.EventHandler(this.deleteHotspotToolStripButton_Click);
            // 
            // btnCaseUp
            // 
            this.btnCaseUp.Text = "Move up";
            // 
            // btnCaseDown
            // 
            this.btnCaseDown.Text = "Move down";
            // 
            // deleteDrawingToolStripButton
            // 
            this.deleteDrawingToolStripButton.Text = "Delete drawing";
            // 
            // showToolStripButton
            // 
            this.showToolStripButton.Text = "Drawing window";
            this.showToolStripButton.Click += new System.EventHandler(this.showToolStripButton_Click);
            // 
            // showDrawing
            // 
            this.showDrawing.Text = "Show or hide the drawing";
            this.showDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showDrawing.Click += new System.EventHandler(this.showDrawing_Click);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.Text = "Print";
            this.printToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.printSelectedCase, this.printAll });
            this.printSelectedCase.Text = "Selected case";
            this.printSelectedCase.Click += new System.EventHandler(this.printSelectedCase_Click);
            this.printAll.Text = "All cases";
            this.printAll.Click += new System.EventHandler(this.printAll_Click);
            // 
            // dgvCases
            // 
            this.dgvCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCases.AllowUserToAddRows = false;
            this.dgvCases.AllowUserToDeleteRows = false;
            this.dgvCases.MultiSelect = false;
            this.dgvCases.ReadOnly = true;
            this.dgvCases.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCases.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.idColumn, this.methodColumn, this.outerDiameterDgvTextBox, this.innerDiameterDgvTextBox, this.notchTypeColumn, this.descriptionColumn });
            // 
            // idColumn
            // 
            this.idColumn.DataPropertyName = "Id";
            this.idColumn.HeaderText = "No.";
            // 
            // methodColumn
            // 
            this.methodColumn.DataPropertyName = "CalculationMethod";
            this.methodColumn.HeaderText = "Method";
            // 
            // outerDiameterDgvTextBox
            // 
            this.outerDiameterDgvTextBox.DataPropertyName = "Dout";
            this.outerDiameterDgvTextBox.HeaderText = "Outer dia. [mm]";
            // 
            // innerDiameterDgvTextBox
            // 
            this.innerDiameterDgvTextBox.DataPropertyName = "Din";
            this.innerDiameterDgvTextBox.HeaderText = "Inner dia. [mm]";
            // 
            // notchTypeColumn
            // 
            this.notchTypeColumn.DataPropertyName = "NotchType";
            this.notchTypeColumn.HeaderText = "Notch type";
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.DataPropertyName = "Description";
            this.descriptionColumn.HeaderText = "Description";
            // 
            // hotspotPanel
            // 
            this.hotspotPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotspotPanel.AutoScroll = true;
            this.hotspotPanel.Controls.Add(this.drgHotSpot);
            // 
            // drgHotSpot
            // 
            this.drgHotSpot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drgHotSpot.Click += new System.EventHandler(this.drgHotSpot_Click);
            // 
            // wizardBaseInputData
            // 
            this.wizardBaseInputData.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // tabCtrlResult
            // 
            this.tabCtrlResult.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabMainResult.Text = "Main class results";
            this.tabMainResult.UseVisualStyleBackColor = true;
            this.tabCtrlResult.TabPages.Add(this.tabMainResult);
            this.tabIceResult.Text = "Ice class results";
            this.tabIceResult.UseVisualStyleBackColor = true;
            this.tabCtrlResult.TabPages.Add(this.tabIceResult);
            this.tabWarning.Text = "Warnings";
            this.tabWarning.UseVisualStyleBackColor = true;
            this.tabCtrlResult.TabPages.Add(this.tabWarning);
            this.tabCtrlResult.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlResult_DrawItem);
            // 
            // splitContainerMainClassResult
            // 
            this.splitContainerMainClassResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMainResult.Controls.Add(this.splitContainerMainClassResult);
            this.splitContainerMainClassResult.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerMainClassResult.Panel1.Controls.Add(this.chartCalculateResult);
            this.splitContainerMainClassResult.Panel2.Controls.Add(this.rtfReport);
            this.chartCalculateResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfReport.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // splitContainerIceClassResult
            // 
            this.splitContainerIceClassResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabIceResult.Controls.Add(this.splitContainerIceClassResult);
            this.splitContainerIceClassResult.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerIceClassResult.Panel1.Controls.Add(this.IceChartResult);
            this.splitContainerIceClassResult.Panel2.Controls.Add(this.fdReportIceClassResult);
            this.IceChartResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fdReportIceClassResult.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // rtfWarning
            // 
            this.rtfWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWarning.Controls.Add(this.rtfWarning);
            // 
            // ShaftFatigueTool
            // 
            this.Controls.Add(this.MainSplitContainer);
            this.Name = "ShaftFatigueTool";
            this.Size = new System.Drawing.Size(1400, 900);
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).EndInit();
            this.MainSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            // names
            this.MainSplitContainer.Name = "MainSplitContainer";
            this.tabCtrlMain.Name = "tabCtrlMain";
            this.tabCommon.Name = "tabCommon";
            this.tabSectional.Name = "tabSectional";
            this.commonDatagroupBox.Name = "commonDatagroupBox";
            this.tabCtrlCommonData.Name = "tabCtrlCommonData";
            this.tabMain.Name = "tabMain";
            this.tabIce.Name = "tabIce";
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.panel1.Name = "panel1";
            this.tabCtrlIcedata.Name = "tabCtrlIcedata";
            this.tabDesignTorque.Name = "tabDesignTorque";
            this.tabBladeFailure.Name = "tabBladeFailure";
            this.panelCommonIceClass.Name = "panelCommonIceClass";
            this.panelIceC.Name = "panelIceC";
            this.panelIceE.Name = "panelIceE";
            this.tableLayoutPanelCase.Name = "tableLayoutPanelCase";
            this.toolBar.Name = "toolBar";
            this.miniToolStrip.Name = "miniToolStrip";
            this.hotspotPanel.Name = "hotspotPanel";
            this.tabCtrlResult.Name = "tabCtrlResult";
            this.tabMainResult.Name = "tabMainResult";
            this.tabIceResult.Name = "tabIceResult";
            this.tabWarning.Name = "tabWarning";
            this.splitContainerMainClassResult.Name = "splitContainerMainClassResult";
            this.splitContainerIceClassResult.Name = "splitContainerIceClassResult";
            this.groupBoxShowXaxis.Name = "groupBoxShowXaxis";
            this.dgvSpeedCases.Name = "dgvSpeedCases";
            this.dgvCases.Name = "dgvCases";
            this.colNo.Name = "colNo";
            this.ColRPM.Name = "ColRPM";
            this.colSpeedRatio.Name = "colSpeedRatio";
            this.idColumn.Name = "idColumn";
            this.methodColumn.Name = "methodColumn";
            this.outerDiameterDgvTextBox.Name = "outerDiameterDgvTextBox";
            this.innerDiameterDgvTextBox.Name = "innerDiameterDgvTextBox";
            this.notchTypeColumn.Name = "notchTypeColumn";
            this.descriptionColumn.Name = "descriptionColumn";
            this.btnAddLoadCase.Name = "btnAddLoadCase";
            this.btnCopyLoadCase.Name = "btnCopyLoadCase";
            this.deleteHotspotToolStripButton.Name = "deleteHotspotToolStripButton";
            this.btnCaseUp.Name = "btnCaseUp";
            this.btnCaseDown.Name = "btnCaseDown";
            this.deleteDrawingToolStripButton.Name = "deleteDrawingToolStripButton";
            this.showToolStripButton.Name = "showToolStripButton";
            this.showDrawing.Name = "showDrawing";
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.printToolStripButton.Name = "printToolStripButton";
            this.printSelectedCase.Name = "printSelectedCase";
            this.printAll.Name = "printAll";
            this.drgHotSpot.Name = "drgHotSpot";
            this.wizardBaseInputData.Name = "wizardBaseInputData";
            this.chartCalculateResult.Name = "chartCalculateResult";
            this.IceChartResult.Name = "IceChartResult";
            this.rtfReport.Name = "rtfReport";
            this.fdReportIceClassResult.Name = "fdReportIceClassResult";
            this.rtfWarning.Name = "rtfWarning";
            this.picBoxIceTorque.Name = "picBoxIceTorque";
            this.picboxIceBend.Name = "picboxIceBend";
            this.label4.Name = "label4";
            this.cmbShaftType.Name = "cmbShaftType";
            this.lblIceClass.Name = "lblIceClass";
            this.cmboIceClass.Name = "cmboIceClass";
            this.chkIceBreaker.Name = "chkIceBreaker";
            this.lblLoadData.Name = "lblLoadData";
            this.label1.Name = "label1";
            this.txtPower.Name = "txtPower";
            this.label2.Name = "label2";
            this.txtSpeed.Name = "txtSpeed";
            this.chkInputTorqueDirectly.Name = "chkInputTorqueDirectly";
            this.txtTorque.Name = "txtTorque";
            this.lblSpeedCases.Name = "lblSpeedCases";
            this.txtSpeedCases.Name = "txtSpeedCases";
            this.lblMaterialData.Name = "lblMaterialData";
            this.lblSigmay.Name = "lblSigmay";
            this.txtSigmaY.Name = "txtSigmaY";
            this.lblSigmaB.Name = "lblSigmaB";
            this.txtSigmaB.Name = "txtSigmaB";
            this.lblChartSetting.Name = "lblChartSetting";
            this.label11.Name = "label11";
            this.radSpeedRatio.Name = "radSpeedRatio";
            this.radRPM.Name = "radRPM";
            this.chkShowTorque.Name = "chkShowTorque";
            this.label3.Name = "label3";
            this.lblShaftPowerBollard.Name = "lblShaftPowerBollard";
            this.txtPowerBollard.Name = "txtPowerBollard";
            this.lblPropellerSpeed.Name = "lblPropellerSpeed";
            this.txtSpeedBollard.Name = "txtSpeedBollard";
            this.lblPropellerTorque.Name = "lblPropellerTorque";
            this.txtTorqueBollard.Name = "txtTorqueBollard";
            this.chkTorqueBollard.Name = "chkTorqueBollard";
            this.btnBollardTorque.Name = "btnBollardTorque";
            this.lblEstimate.Name = "lblEstimate";
            this.btnEstimateIceTorque.Name = "btnEstimateIceTorque";
            this.label5.Name = "label5";
            this.txtPeakTorque.Name = "txtPeakTorque";
            this.txtMinTorque.Name = "txtMinTorque";
            this.nmcpLabel17.Name = "nmcpLabel17";
            this.txtRevPeakToruqe.Name = "txtRevPeakToruqe";
            this.label6.Name = "label6";
            this.txtTaverage.Name = "txtTaverage";
            this.txtTamax.Name = "txtTamax";
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.txtMaxTorqueRange.Name = "txtMaxTorqueRange";
            this.nmcpLabel19.Name = "nmcpLabel19";
            this.txtLoadCycles.Name = "txtLoadCycles";
            this.btnShowWeibullCycles.Name = "btnShowWeibullCycles";
            this.btnWeibullLoad.Name = "btnWeibullLoad";
            this.lblTensileStrengthIceC.Name = "lblTensileStrengthIceC";
            this.txtTensileStrengthIceC.Name = "txtTensileStrengthIceC";
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.txtYieldStrengthIceC.Name = "txtYieldStrengthIceC";
            this.lblBladeWidthIceC.Name = "lblBladeWidthIceC";
            this.txtBladeWidthIceC.Name = "txtBladeWidthIceC";
            this.lblBladeThicknessIceC.Name = "lblBladeThicknessIceC";
            this.txtBladeThicknessIceC.Name = "txtBladeThicknessIceC";
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.cmbShaftTypeIceE.Name = "cmbShaftTypeIceE";
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.txtShaftPowerIceE.Name = "txtShaftPowerIceE";
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.txtShaftSpeedIceE.Name = "txtShaftSpeedIceE";
            this.chkIsDuctedPropeller.Name = "chkIsDuctedPropeller";
            this.btnEstimateIceBend.Name = "btnEstimateIceBend";
            this.txtBendMomentIce.Name = "txtBendMomentIce";
            this.txtL1.Name = "txtL1";
            this.txtL2.Name = "txtL2";
        }

        #endregion
    }
}
