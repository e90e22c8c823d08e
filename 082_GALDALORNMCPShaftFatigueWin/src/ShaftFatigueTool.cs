/*
 * Hosts the shaft fatigue calculation screen. It loads a serialized DataModel from storage, or
 * creates a new one with a single load case. It binds the model's load cases, common data and
 * ice-class data to grids, inputs and a wizard, and keeps a drawing with one hotspot per load
 * case. The drawing appears twice, on the embedded drgHotSpot and on the surface inside
 * dlgDrawingHotspot, which share handlers, cases and image; selection moves between the case grid
 * and both surfaces through _currentSelectedIndex and the binding source position. EnterTool must
 * run LoadData before the view and ice setup, because those read _dataModel and its CommonData.
 * IsDirty works by comparing a saved snapshot file with a fresh serialization.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.WorkflowManager.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class ShaftFatigueTool : NMCPCalculationToolBase
    {
        private int currentCaseNumber;
        /// <summary>
        /// Deep copy of the model's CommonData, taken each time UpdateInitialView binds the data.
        /// </summary>
        private CommonData _backupCommonData;
        /// <summary>
        /// Cleared to null when the selected case is deleted.
        /// </summary>
        private LoadCase _currentCase;
        /// <summary>
        /// Created once by LoadData; every load case's CommonData is set to point at this model's
        /// CommonData, so common inputs are shared across cases.
        /// </summary>
        private DataModel _dataModel;
        /// <summary>
        /// Dialog built around a second DrawingHotSpot; it gets the same drawing, cases and event
        /// handlers as drgHotSpot so both views stay in step.
        /// </summary>
        private DrawingHotspotDialog dlgDrawingHotspot;
        /// <summary>
        /// Set to true by LoadData whether the model was loaded or newly created.
        /// </summary>
        private bool _showDrawingArea;
        /// <summary>
        /// Guards LoadData so that entering the tool again does not reload and replace the model
        /// being edited.
        /// </summary>
        private bool _dataloaded;
        private bool _drawingUpdated;
        private bool _isBlackWhitePrinter;
        private bool _drawingUpdatedByInTab;
        /// <summary>
        /// Set only when no stored data existed; makes IsDirty report true without comparing files.
        /// </summary>
        private bool _isNewInstance;
        /// <summary>
        /// Refreshed on every EnterTool for the current OID; when false the ice result tab is
        /// removed.
        /// </summary>
        private bool _hasShaftFatigueIceLicence;

        /// <summary>
        /// Controls created and laid out by InitializeComponent; the constructor and the binding
        /// code below configure them further.
        /// </summary>
        private IContainer components;
        private SplitContainer MainSplitContainer;
        private TableLayoutPanel tableLayoutPanel1;
        private BindingSource dataModelBindingSource;
        private BindingSource arrayOfSeriesBindingSource;
        private BindingSource commonDataSource;
        private BindingSource speedCaseItemBindingSource;
        private NMCPDataGridView dgvSpeedCases;
        private CheckBox chkInputTorqueDirectly;
        private Label lblSpeedCases;
        private Label label3;
        private TextBoxNumeric txtPower;
        private TextBoxNumeric txtSpeed;
        private Label label2;
        private TextBoxNumeric txtTorque;
        private TextBoxNumeric txtSpeedCases;
        private Label label1;
        private TextBoxNumeric txtSigmaY;
        private TextBoxNumeric txtSigmaB;
        private ToolStrip miniToolStrip;
        private Panel panel1;
        private NMCPDataGridView dgvCases;
        private TabControl tabCtrlResult;
        private TabPage tabMainResult;
        private TabPage tabWarning;
        private FlowDocumentReportWapper rtfWarning;
        private WizardBase wizardBaseInputData;
        private TableLayoutPanel tableLayoutPanelCase;
        private DataGridViewTextBoxColumn idColumn;
        private DataGridViewTextBoxColumn methodColumn;
        private DataGridViewTextBoxColumn outerDiameterDgvTextBox;
        private DataGridViewTextBoxColumn innerDiameterDgvTextBox;
        private DataGridViewTextBoxColumn notchTypeColumn;
        private DataGridViewTextBoxColumn descriptionColumn;
        private DataGridViewTextBoxColumn colNo;
        private DataGridViewTextBoxColumn ColRPM;
        private DataGridViewTextBoxColumn colSpeedRatio;
        private Panel hotspotPanel;
        private DrawingHotSpot drgHotSpot;
        private NMCPLabel lblSigmaB;
        private NMCPLabel lblSigmay;
        private TabControl tabCtrlMain;
        private TabPage tabSectional;
        private TabPage tabCommon;
        private ToolStrip toolBar;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton btnAddLoadCase;
        private ToolStripButton btnCopyLoadCase;
        private ToolStripButton deleteHotspotToolStripButton;
        private ToolStripButton deleteDrawingToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton showToolStripButton;
        private ToolStripButton btnCaseUp;
        private ToolStripButton btnCaseDown;
        private ToolStripDropDownButton printToolStripButton;
        private ToolStripMenuItem printSelectedCase;
        private ToolStripMenuItem printAll;
        private ToolStripButton showDrawing;
        private ImageList buttonImageList;
        private ComboBox cmbShaftType;
        private Label label11;
        private Panel groupBoxShowXaxis;
        private RadioButton radSpeedRatio;
        private RadioButton radRPM;
        private CheckBox chkShowTorque;
        private FlowDocumentReportWapper rtfReport;
        private Panel commonDatagroupBox;
        private Label lblChartSetting;
        private Label lblMaterialData;
        private Label lblLoadData;
        private Label label4;
        private TabPage tabIceResult;
        private BindingSource iceDataBindingSource;
        private TabControl tabCtrlCommonData;
        private TabPage tabMain;
        private NMCPLabel lblIceClass;
        private ComboBox cmboIceClass;
        private TabPage tabIce;
        private TabControl tabCtrlIcedata;
        private TabPage tabDesignTorque;
        private NMCPLabel lblShaftPowerBollard;
        /// <summary>
        /// Enabled only while the manual torque flag in the ice data is set (see
        /// UpdateInitialView).
        /// </summary>
        private TextBoxNumeric txtTorqueBollard;
        private NMCPLabel lblPropellerSpeed;
        private TextBoxNumeric txtSpeedBollard;
        private NMCPLabel lblPropellerTorque;
        private TabPage tabBladeFailure;
        private Button btnEstimateIceTorque;
        private TextBoxNumeric txtPowerBollard;
        private CheckBox chkTorqueBollard;
        private TextBoxNumeric txtRevPeakToruqe;
        private NMCPLabel nmcpLabel17;
        private TextBoxNumeric txtLoadCycles;
        private NMCPLabel nmcpLabel19;
        private Button btnShowWeibullCycles;
        private Button btnBollardTorque;
        private PictureBox picboxIceBend;
        private Button btnEstimateIceBend;
        private TextBoxNumeric txtBendMomentIce;
        private TextBoxNumeric txtL2;
        private TextBoxNumeric txtL1;
        private SplitContainer splitContainerIceClassResult;
        private FlowDocumentReportWapper fdReportIceClassResult;
        private Chart IceChartResult;
        private TextBoxNumeric txtMaxTorqueRange;
        private NMCPLabel nmcpLabel1;
        private NMCPLabel lblEstimate;
        private SplitContainer splitContainerMainClassResult;
        private Chart chartCalculateResult;
        private TextBoxNumeric txtBladeThicknessIceC;
        private NMCPLabel lblBladeThicknessIceC;
        private TextBoxNumeric txtBladeWidthIceC;
        private NMCPLabel lblBladeWidthIceC;
        private TextBoxNumeric txtTensileStrengthIceC;
        private NMCPLabel lblTensileStrengthIceC;
        private Panel panelIceC;
        private Panel panelCommonIceClass;
        private Button btnWeibullLoad;
        private TextBoxNumeric txtTaverage;
        private TextBoxNumeric txtTamax;
        private TextBoxNumeric txtMinTorque;
        private TextBoxNumeric txtPeakTorque;
        private PictureBox picBoxIceTorque;
        private Panel panelIceE;
        private ComboBox cmbShaftTypeIceE;
        private NMCPLabel nmcpLabel4;
        private CheckBox chkIsDuctedPropeller;
        private TextBoxNumeric txtShaftSpeedIceE;
        private NMCPLabel nmcpLabel3;
        private TextBoxNumeric txtShaftPowerIceE;
        private NMCPLabel nmcpLabel2;
        private TextBoxNumeric txtYieldStrengthIceC;
        private NMCPLabel nmcpLabel5;
        private Label label5;
        private Label label6;
        private CheckBox chkIceBreaker;

        public ShaftFatigueTool()
        {
            // Must run first, because every later statement dereferences controls that it creates.
            InitializeComponent();

            DisableTabStop();

            // The wizard receives the tab controls so its steps can work with the main, ice and
            // common-data tabs.
            wizardBaseInputData.TopMainUI = tabCtrlMain;
            wizardBaseInputData.TabCtrlIcedata = tabCtrlIcedata;
            wizardBaseInputData.TabCtrlCommonData = tabCtrlCommonData;

            // Numeric inputs show their unit next to the value; the same flag is set for the main,
            // bollard/ice and ICE C/ICE E input groups.
            txtSigmaB.ShowUnit = true;
            txtPower.ShowUnit = true;
            txtSpeed.ShowUnit = true;
            txtTorque.ShowUnit = true;
            txtSpeedCases.ShowUnit = true;
            txtSigmaY.ShowUnit = true;

            txtPowerBollard.ShowUnit = true;
            txtBendMomentIce.ShowUnit = true;
            txtL1.ShowUnit = true;
            txtL2.ShowUnit = true;
            txtLoadCycles.ShowUnit = true;
            txtMinTorque.ShowUnit = true;
            txtPeakTorque.ShowUnit = true;
            txtSpeedBollard.ShowUnit = true;
            txtTorqueBollard.ShowUnit = true;
            txtRevPeakToruqe.ShowUnit = true;

            txtYieldStrengthIceC.ShowUnit = true;
            txtTensileStrengthIceC.ShowUnit = true;
            txtBladeWidthIceC.ShowUnit = true;
            txtBladeThicknessIceC.ShowUnit = true;
            txtShaftPowerIceE.ShowUnit = true;
            txtShaftSpeedIceE.ShowUnit = true;

            // Chained assignment turns on tooltips for both strength labels in one statement.
            lblSigmay.ShowToolTip = lblSigmaB.ShowToolTip = true;
            lblSigmay.Tooltip = "Yield strength or 0.2% proof stress";
            lblSigmaB.Tooltip = "Ultimate tensile strength";

            // Both the main-class and ice charts start with no series or data.
            ResetCalculationChart();

            // The tool control itself cannot take focus; focus goes to child controls such as
            // dgvCases.
            SetStyle(ControlStyles.Selectable, false);

            //Set UI properties related to grid control
            NMCPDataGridView.FormatDataGridView(dgvCases, false, true, true);
            NMCPDataGridView.FormatDataGridView(dgvSpeedCases, false, true, false);

            // Two step lists are built: the detailed path has four steps and the simplified path
            // has three; each list gets its own StepMethod instance bound to the same wizard.
            wizardBaseInputData.AddStepDetailed(new StepMethod(wizardBaseInputData));
            wizardBaseInputData.AddStepDetailed(new StepGeneralDataDetailed());
            wizardBaseInputData.AddStepDetailed(new StepLoadDataDetialed());
            wizardBaseInputData.AddStepDetailed(new StepSectionalDataDetailed());

            wizardBaseInputData.AddStepSimple(new StepMethod(wizardBaseInputData));
            wizardBaseInputData.AddStepSimple(new StepGeneralDataSimplified());
            wizardBaseInputData.AddStepSimple(new StepDesignFeatureSimplified());

            //Setup DrawingHotSpot
            drgHotSpot.SelectNode += drgHotSpot_SelectNode;
            drgHotSpot.NodeChanged += new DrawingHotSpot.NodeChangedHandler(drgHotSpot_NodeChanged);
            drgHotSpot.NodeCreated += drgHotSpot_NodeCreated;
            drgHotSpot.KeyDown += new KeyEventHandler(DrawingHotSpot_KeyDown);
            drgHotSpot.MouseDown += new MouseEventHandler(drgHotSpot_MouseDown);
            // Dropping an image on the embedded surface goes through SetDrawing, which copies it
            // to both surfaces and stores it in the model.
            drgHotSpot.ImageDrop += delegate(object sender, DragEventArgs e)
                                      {
                                          SetDrawing(drgHotSpot.BackgroundImage);
                                      };

            //Setup Dailog which used for showing drawing
            dlgDrawingHotspot = new DrawingHotspotDialog(drgHotSpot);
            // The dialog surface uses the same select/change/create/key handlers, so edits made in
            // either view update the model the same way; those handlers compare sender so the
            // originating surface is not refreshed again.
            dlgDrawingHotspot.drawingHotSpot.SelectNode += drgHotSpot_SelectNode;
            dlgDrawingHotspot.drawingHotSpot.NodeChanged += drgHotSpot_NodeChanged;
            dlgDrawingHotspot.drawingHotSpot.NodeCreated += drgHotSpot_NodeCreated;
            dlgDrawingHotspot.drawingHotSpot.KeyDown += DrawingHotSpot_KeyDown;
            // Key presses in the case grid go to the same handler as key presses on the drawing
            // surfaces.
            dgvCases.KeyDown += DrawingHotSpot_KeyDown;
            // Like the embedded surface's mouse-down, this moves focus to dgvCases, whose KeyDown
            // is wired to the shared key handler.
            dlgDrawingHotspot.drawingHotSpot.MouseDown += new MouseEventHandler(drawingHotSpot_MouseDown);
            dlgDrawingHotspot.drawingHotSpot.ImageDrop +=
                delegate(object sender, DragEventArgs e)
                    {
                        SetDrawing(dlgDrawingHotspot.drawingHotSpot.BackgroundImage);
                    };

            commonDatagroupBox.Enter += commonDatagroupBox_Enter;

            dgvCases.SelectionChanged += dataGridViewCases_SelectionChanged;

            // The wizard raises UpdateChart to have the calculation results redrawn.
            wizardBaseInputData.UpdateChart += UpdateCalculationResult;

            wizardBaseInputData.CalculationMethodChanged += wizardBaseInputData_CalculationMethodChanged;

            radSpeedRatio.CheckedChanged += radSpeedRatio_CheckedChanged;
            chkShowTorque.CheckedChanged += chkShowTorque_CheckedChanged;
            btnCaseUp.Click += btnCaseUp_Click;
            btnCaseDown.Click += btnCaseDown_Click;
            deleteDrawingToolStripButton.Click += deleteDrawingToolStripButton_Click;

            // Only two shaft types are offered; "Propeller shaft" is also the default that
            // InitialIceExtension applies when the box is empty.
            cmbShaftType.Items.Clear();
            cmbShaftType.Items.Add("Other shaft");
            cmbShaftType.Items.Add("Propeller shaft");
            // Fills the ice-class and ICE E shaft-type lists; their texts are set from the model
            // later, in InitialIceExtension.
            InitializeIceCombo();       
        }

        /// <summary>
        /// Takes the listed buttons, check boxes and radio button out of the keyboard tab order.
        /// </summary>
        private void DisableTabStop()
        {
            btnEstimateIceTorque.TabStop = false;
            btnShowWeibullCycles.TabStop = false;
            btnBollardTorque.TabStop = false;
            chkTorqueBollard.TabStop = false;
            btnWeibullLoad.TabStop = false;
            btnEstimateIceBend.TabStop = false;
            chkShowTorque.TabStop = false;
            chkShowTorque.TabStop = false;
            radRPM.TabStop = false;
        }

        /// <summary>
        /// The ice-class texts double as stored values: the combo's Text is written to and read
        /// from IceClassNotation, and "No ice class" is compared literally in EnterTool and
        /// InitialIceExtension, so these strings must stay identical.
        /// </summary>
        private void InitializeIceCombo()
        {
            //IceClassCombo
            cmboIceClass.Items.Clear();
            cmboIceClass.Items.Add("No ice class");
            cmboIceClass.Items.Add("ICE C");
            cmboIceClass.Items.Add("ICE E");
            cmboIceClass.Items.Add("ICE-1C");
            cmboIceClass.Items.Add("ICE-1B");
            cmboIceClass.Items.Add("ICE-1A");
            cmboIceClass.Items.Add("ICE-1A*");

            cmboIceClass.Items.Add("PC7");
            cmboIceClass.Items.Add("PC6");
            cmboIceClass.Items.Add("PC5");
            cmboIceClass.Items.Add("PC4");
            cmboIceClass.Items.Add("PC3");
            cmboIceClass.Items.Add("PC2");
            cmboIceClass.Items.Add("PC1");

            //Shaft Type
            cmbShaftTypeIceE.Items.Clear();
            cmbShaftTypeIceE.Items.Add("Propeller shafts of FPP");
            cmbShaftTypeIceE.Items.Add("Propeller shafts of CPP");
        }

        /// <summary>
        /// Mouse-down on the dialog surface moves focus to the case grid.
        /// </summary>
        private void drawingHotSpot_MouseDown(object sender, MouseEventArgs e)
        {
           dgvCases.Focus();
        }

        /// <summary>
        /// Mouse-down on the embedded surface moves focus to the case grid.
        /// </summary>
        private void drgHotSpot_MouseDown(object sender, MouseEventArgs e)
        {
            dgvCases.Focus();
        }

        /// <summary>
        /// The drawing dialog is closed before the base class does its own child-window cleanup.
        /// </summary>
        public override void CloseChildWindow()
        {
            if (dlgDrawingHotspot != null) dlgDrawingHotspot.Close();
            base.CloseChildWindow();
        }

        /// <summary>
        /// Order matters: LoadData sets _dataModel, UpdateInitialView binds it, and
        /// InitialIceExtension reads _dataModel.CommonData without a null check. The licence check
        /// runs last and may hide the ice results tab.
        /// </summary>
        public override void EnterTool()
        {
            base.EnterTool();
            LoadData();
            UpdateInitialView();
            SetSpeedCaseData();
            RefreshDrawingArea();

            dgvCases.Focus();

            InitialIceExtension();
            _hasShaftFatigueIceLicence = Licence.HasShaftFatigueIceLicence(OID);
            wizardBaseInputData.HasShaftFatigueIceLicence = _hasShaftFatigueIceLicence;
            if (!_hasShaftFatigueIceLicence)
            {
                // The Contains check means the tab is removed only once, however often the tool is
                // entered.
                if (tabCtrlResult.TabPages.Contains(tabIceResult))
                {
                    tabCtrlResult.TabPages.Remove(tabIceResult);
                }
                // Show message if loaded .SFD file had ice class parameters
                if (_dataModel != null && !string.IsNullOrEmpty(_dataModel.CommonData.IceClassDataShaft.IceClassNotation) && _dataModel.CommonData.IceClassDataShaft.IceClassNotation != "No ice class")
                {
                    // The message is shown only for a real notation; an empty notation or "No ice
                    // class" stays silent.
                    frmLicenseCheck.CheckCompleted = true;
                    MessageBox.Show("The current licence-level is not valid for ice-class calculations. Only main class results will be shown.", "Nauticus Machinery Licence Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Moves the stored ice settings into the ice controls. The two ice combo handlers are
        /// detached first so the programmatic Text assignments below do not fire them, and are
        /// attached again at the end. cmbShaftType's handler, detached in UpdateInitialView, is
        /// attached here, which keeps one subscription per EnterTool.
        /// </summary>
        private void InitialIceExtension()
        {
            cmboIceClass.SelectedIndexChanged -= cmboIceClass_SelectedIndexChanged;
            cmbShaftTypeIceE.SelectedIndexChanged -= cmbShaftTypeIceE_SelectedIndexChanged;

            cmboIceClass.Text = _dataModel.CommonData.IceClassDataShaft.IceClassNotation;
            cmbShaftTypeIceE.Text = _dataModel.CommonData.IceClassDataShaft.ShaftTypeIceE;
            chkIsDuctedPropeller.Checked = _dataModel.CommonData.IceClassDataShaft.IsDuctedIceE;
            chkIceBreaker.Checked = _dataModel.CommonData.IceClassDataShaft.IsIceBreaker;
            // An empty stored notation falls back to "No ice class" and disables the ice input
            // tab.
            if (string.IsNullOrEmpty(cmboIceClass.Text))
            {
                cmboIceClass.Text = "No ice class";
                tabIce.Enabled = false;
            }

            // Any other notation enables the ice tab; for "No ice class" read from the model, the
            // tab's Enabled state is left unchanged.
            if (cmboIceClass.Text != "No ice class")
            {
                tabIce.Enabled = true;
            }

            // An empty main shaft type defaults to "Propeller shaft".
            if (string.IsNullOrEmpty(cmbShaftType.Text))
            {
                cmbShaftType.Text = "Propeller shaft";
            }

            InitialIceInputPages();

            SetBladeFailureTabPageStatus();
            
            cmboIceClass.SelectedIndexChanged += cmboIceClass_SelectedIndexChanged;
            cmbShaftTypeIceE.SelectedIndexChanged += cmbShaftTypeIceE_SelectedIndexChanged;
            cmbShaftType.SelectedIndexChanged += cmbShaftType_SelectedIndexChanged;
        }

        /// <summary>
        /// Binds the loaded model to the grids, inputs, wizard and drawing surfaces. With no model,
        /// only the toolbar button states are refreshed.
        /// </summary>
        private void UpdateInitialView()
        {
            // Detached so that setting cmbShaftType.Text below does not fire the handler;
            // InitialIceExtension attaches it again.
            cmbShaftType.SelectedIndexChanged -= cmbShaftType_SelectedIndexChanged;
            
            if (_dataModel != null)
            {
                dataModelBindingSource.DataSource = _dataModel.LoadCases;
                // Guarantees CommonData exists before it is cloned and bound.
                if (_dataModel.CommonData == null)
                    _dataModel.CommonData = new CommonData();

                // The snapshot is the Clone result; the new CommonData created on the previous
                // line is replaced at once.
                _backupCommonData = new CommonData();
                _backupCommonData = _dataModel.CommonData.Clone();

                calculateTorqueAtMCR();

                wizardBaseInputData.Enabled = false; // Enabled in Try Out

                wizardBaseInputData.DataModelBindingSource = dataModelBindingSource;

                // The drawing is stored as a Base64 string. A string that is not valid Base64
                // throws FormatException, which is swallowed so the view loads without a drawing.
                // The MemoryStream stays open because GDI+ needs the source stream for as long as
                // the Image lives.
                if (!string.IsNullOrEmpty(_dataModel.CommonData.Drawing))
                {
                    try
                    {
                        byte[] buffer = Convert.FromBase64String(_dataModel.CommonData.Drawing);
                        if (buffer != null && buffer.Length > 0)
                        {
                            var stream = new MemoryStream(buffer);
                            var drawing = Image.FromStream((Stream) stream);

                            // Both surfaces share the same Image instance.
                            dlgDrawingHotspot.drawingHotSpot.Drawing = drawing;
                            drgHotSpot.Drawing = drawing; 
                        }
                    }
                    catch (FormatException)
                    {
                        //Not a base 64 encoded string.
                    }
                }
                // Both surfaces get the same LoadCases list, so hotspot index i matches grid row
                // i.
                drgHotSpot.SetCases(_dataModel.LoadCases);
                dlgDrawingHotspot.drawingHotSpot.SetCases(_dataModel.LoadCases);
                wizardBaseInputData.DataModelBindingSource = dataModelBindingSource;


                // Common data and ice data get separate binding sources; the ice source points at
                // CommonData.IceClassDataShaft.
                commonDataSource.DataSource = _dataModel.CommonData;

                iceDataBindingSource.DataSource = _dataModel.CommonData.IceClassDataShaft;

                // Columns are not generated automatically, so only the predefined columns appear.
                dgvCases.AutoGenerateColumns = false;
                dgvCases.DataSource = dataModelBindingSource;

                dgvSpeedCases.AutoGenerateColumns = false;
                // Speed-case columns map to the SpeedCase, SpeedRatio and Speed properties; the
                // case number column is read-only.
                colNo.DataPropertyName = "SpeedCase";
                colSpeedRatio.DataPropertyName = "SpeedRatio";
                ColRPM.DataPropertyName = "Speed";
                colNo.ReadOnly = true;

                // Re-set binding so that the title on data source pannel can be update
                commonDataSource.ResetBindings(false);
                dataModelBindingSource.ResetBindings(false);
                iceDataBindingSource.ResetBindings(false);

                // Safe to set here because the SelectedIndexChanged handler was detached at the
                // start of this method.
                cmbShaftType.Text = _dataModel.CommonData.ShaftTypeDetailed;

                // Chart display options come from CommonData; the two radio buttons are set to
                // opposite values of ShowRPMasXaxis.
                chkShowTorque.Checked = _dataModel.CommonData.ShowTorqueAsSecondYaxis;
                radSpeedRatio.Checked = !_dataModel.CommonData.ShowRPMasXaxis;
                radRPM.Checked = _dataModel.CommonData.ShowRPMasXaxis;

                // Chained assignment: the checkbox state and the torque textbox's Enabled both
                // follow IsManualInputTorque.
                txtTorqueBollard.Enabled = chkTorqueBollard.Checked = _dataModel.CommonData.IceClassDataShaft.IsManualInputTorque;
            }
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        /// Shows the image on both surfaces and stores it in the model as Base64-encoded JPEG,
        /// whatever its source format. Base64 turns every 3 bytes into 4 characters, so a
        /// 30,000-byte JPEG becomes a 40,000-character string. A null image is ignored and leaves
        /// the current drawing unchanged.
        /// </summary>
        private void SetDrawing(Image image)
        {
            if (image == null)
            {
                return;
            }
            dlgDrawingHotspot.drawingHotSpot.Drawing = image;
            drgHotSpot.Drawing = image;

            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                stream.Flush();
                // Save leaves the position at the end; without rewinding, the Read below would
                // copy no bytes.
                stream.Seek(0, SeekOrigin.Begin);

                var buffer = new byte[stream.Length];
                // A single Read is enough here, because a MemoryStream returns all requested bytes
                // that it holds.
                stream.Read(buffer, 0, (int) stream.Length);

                String encodedString = Convert.ToBase64String(buffer);
                _dataModel.CommonData.Drawing = encodedString;
            }
        }

        /// <summary>
        /// Clears series and data on both the main-class and ice charts.
        /// </summary>
        private void ResetCalculationChart()
        {
            chartCalculateResult.Series.Clear();
            chartCalculateResult.Data.Clear();

            IceChartResult.Series.Clear();
            IceChartResult.Data.Clear();
        }

        /// <summary>
        /// Runs once per instance because of _dataloaded. Stored data is deserialized and written
        /// under originalFileName, which IsDirty later compares with a fresh serialization. Without
        /// stored data, a new model gets one load case through the add-case handler (called with
        /// null arguments) and is marked as a new instance.
        /// </summary>
        private void LoadData()
        {
            if (!_dataloaded)
            {
                using (var stream = LoadFromStorage())
                {
                    if (stream != null)
                    {
                        _dataModel = ObjectXMLSerializer<DataModel>.Load(stream);
                        // make sure CommonData and Loadcase object are sharing the same CommonData object
                        if (_dataModel.LoadCases != null)
                        {
                            foreach (var loadCase in _dataModel.LoadCases)
                            {
                                // Without this, each deserialized case would hold its own copy of
                                // the common data, and edits made on the common tab would not
                                // reach the cases.
                                loadCase.CommonData = _dataModel.CommonData;
                            }
                        }
                        SaveToFile(stream, originalFileName);
                    }
                    else
                    {
                        _dataModel = DataModel.CreateInstance();
                        btnAddLoadCase_Click(null,null);

                        _isNewInstance = true;
                    }
                }

                // Both flags are set on both branches, including a fresh model.
                _showDrawingArea = true;
                _dataloaded = true;
            }
        }

        /// <summary>
        /// Stores the moved hotspot's position in the model by its Oid, then refreshes whichever
        /// surface did not raise the event.
        /// </summary>
        private void drgHotSpot_NodeChanged(object sender, DrawingHotSpotEventArgs e)
        {
            if (_dataModel != null)
            {
                _dataModel.UpdateHotspotPosition(e.Oid, new PointF(e.X, e.Y));
                UpdateHotspots(sender);
            }
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        /// An index inside LoadCases moves the binding position to that case; any other index
        /// clears the selection. With 3 cases, index 2 selects the last row, while -1 or 3 clears
        /// the selection and disables delete. Only the surface that did not raise the event is told
        /// to select, so a surface is not re-entered with its own selection.
        /// </summary>
        private void drgHotSpot_SelectNode(object sender, DrawingHotSpotEventArgs e)
        {
            if (e.Index >= 0 && e.Index < _dataModel.LoadCases.Count)
            {
                dataModelBindingSource.CurrencyManager.Position = e.Index;
                dataModelBindingSource.ResetBindings(false);
            }
            else
            {
                ClearSelection();
            }
            // Stored even when out of range, so later code sees the index the surface reported.
            _currentSelectedIndex = e.Index;

            if (drgHotSpot != sender)
            {
                drgHotSpot.SelectNodeIndex(e.Index, GetShowHotSpot(_currentSelectedIndex));
            }
            if (dlgDrawingHotspot.drawingHotSpot != sender)
            {
                dlgDrawingHotspot.drawingHotSpot.SelectNodeIndex(e.Index, GetShowHotSpot(_currentSelectedIndex));
            }
            deleteHotspotToolStripButton.Enabled = (e.Index >= 0 && e.Index < _dataModel.LoadCases.Count);

            UpdateWizard(e.Index);
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        private void dataGridViewCases_SelectionChanged(object sender, EventArgs e)
        {
            _currentSelectedIndex = -1;
            // From react test, user may clear datagridview selected row using Ctrl+ mouse click... 
            // So we have to check if row is selected at first and proper update UI/chart/Diagram.
            foreach (var item in dgvCases.SelectedRows)
            {
                // Only the first selected row is used; the grid selects whole rows, given the
                // SelectedRows loop.
                DataGridViewRow row = item as DataGridViewRow;
                if (row != null)
                {
                    _currentSelectedIndex = row.Index;
                    break;
                }
            }

            // With no selected row, the index stays -1 and the surfaces and wizard keep their
            // state; only the toolbar buttons are refreshed.
            if (_currentSelectedIndex >= 0)
            {
                drgHotSpot.SelectNodeIndex(_currentSelectedIndex, GetShowHotSpot(_currentSelectedIndex));
                drgHotSpot.Invalidate();

                dlgDrawingHotspot.drawingHotSpot.SelectNodeIndex(_currentSelectedIndex, GetShowHotSpot(_currentSelectedIndex));
                dlgDrawingHotspot.drawingHotSpot.Invalidate();

                deleteHotspotToolStripButton.Enabled = (_currentSelectedIndex >= 0 && _currentSelectedIndex < _dataModel.LoadCases.Count);

                UpdateWizard(_currentSelectedIndex);
            }
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        /// The new hotspot is attached to the last load case in the list; nothing happens when
        /// there are no cases.
        /// </summary>
        private void drgHotSpot_NodeCreated(object sender, NodeCreatedEventArgs e)
        {
            if (_dataModel != null && _dataModel.LoadCases != null && _dataModel.LoadCases.Count > 0)
            {
                _dataModel.LoadCases[_dataModel.LoadCases.Count - 1].Hotspot = e.Hotspot;
                UpdateHotspots(sender);
            }
        }

        /// <summary>
        /// Refreshes the embedded surface unless it raised the event, and the dialog surface only
        /// while the dialog is visible.
        /// </summary>
        private void UpdateHotspots(object sender)
        {
            // Update drawing Area
            if (sender != drgHotSpot)
            {
                drgHotSpot.UpdateHotspots();
            }

            if (sender != dlgDrawingHotspot && dlgDrawingHotspot.Visible)
            {
                dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();
            }
        }

        /// <summary>
        /// After a confirmed deletion, the current case leaves the model, the selection and
        /// _currentSelectedIndex are cleared, and both surfaces redraw. The empty-list chart reset,
        /// the wizard update and the button refresh also run when the user answers No; in that case
        /// focus returns to the grid.
        /// </summary>
        private void deleteHotspotToolStripButton_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(FindForm(), "Do you want to delete the selected case?", "Delete case",
                                              MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (result == DialogResult.Yes)
            {
                // Removes the binding source's current item, which is the case selected in the
                // grid or through a hotspot.
                var lc = (LoadCase) dataModelBindingSource.Current;
                _dataModel.RemoveLoadCase(lc);
                dataModelBindingSource.ResetBindings(false);
                ClearSelection();

                drgHotSpot.UpdateHotspots();
                dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();

                _currentCase = null;
                _currentSelectedIndex = -1;
            }

            // Need to make sure that the charts are reset if the last Load Case was deleted.
            if (_dataModel.LoadCases.Count <= 0)
            {
                ResetCalculationChart();
            }
        
            UpdateWizard(_currentSelectedIndex);
            SetCopyLoadcaseButtonState();
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();

            if (result != DialogResult.Yes)
            {
                dgvCases.Focus();
            }
        }

        /// <summary>
        /// A new instance is always dirty. Otherwise each read serializes the whole model, writes
        /// it under newFileName, and reports dirty when that file differs from the snapshot saved
        /// at load under originalFileName.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (_isNewInstance)
                {
                    return true;
                }

                using (var newFile = ObjectXMLSerializer<DataModel>.Save(_dataModel))
                {
                    // Without a serialized result, no new file is written and the comparison uses
                    // whatever is already under newFileName.
                    if (newFile != null)
                    {
                        SaveToFile(newFile, newFileName);
                    }
                }
                return !Compare(originalFileName, newFileName);
            }
        }

        /// <summary>
        /// Index of the selected load case, or -1 for none; set by grid selection, hotspot
        /// selection and deletion, and passed to UpdateWizard.
        /// </summary>
        int _currentSelectedIndex = -1;
    }
}
