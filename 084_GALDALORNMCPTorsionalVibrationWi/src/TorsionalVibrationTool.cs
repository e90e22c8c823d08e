/*
 * Hosts the torsional vibration calculation tool: it wires the data model, undo/redo service,
 * view, serialization, script, operating-mode and load-case controllers, and four result panels
 * into one WinForms control. The constructor builds the controls and the result panels. The
 * controllers and most wiring are deferred to the first EnterTool call, and later calls only
 * refresh per-entry state. Scripting gets a generator menu built by reflecting the categorized
 * properties of Inertia and Stiffness types. Choosing one of its items writes assignment
 * statements for every matching script variable into the script input box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Model.Result.ReportExporter;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using GALDALOR.NMCP.TorsionalVibration.Win.Exception;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    /// <summary>
    ///     Main tool class.
    /// </summary>
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
        #region Fields

        /// <summary>
        ///     Data model.
        /// </summary>
        public readonly ITvcModel tvcDataModel = new TvcDataModel();

        private readonly UndoRedoService _undoRedoService = new UndoRedoService();

        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private IList<Component> _disabledElements = new List<Component>();

        /// <summary>
        /// Maps a property category name to a comma-separated list of property names.
        /// InitializeScritCategory fills it and turns each entry into a submenu of the script
        /// generator.
        /// </summary>
        private readonly Dictionary<string, StringBuilder> _categoryProperty =
            new Dictionary<string, StringBuilder>();

        /// <summary>
        /// Command history for the results area, keyed by an integer index. ShowResultWindow clears
        /// it together with _currentCommandIndex and _isNewlyAddedCommand.
        /// </summary>
        private readonly Dictionary<int, string> _commandList = new Dictionary<int, string>();
        /// <summary>
        /// Two chart panels and two text panels make up the results area. All four get MainTool and
        /// a CreateReport handler in the constructor and are laid out by ViewHelper.SetResultView.
        /// </summary>
        private readonly TvcChartResultCtrl _chartResultCtrl1 = new TvcChartResultCtrl(true, false, 1.6);
        private readonly TvcChartResultCtrl _chartResultCtrl2 = new TvcChartResultCtrl(true, false, 1.6);
        private readonly TvcTextResultCtrl _textResultCtrl1 = new TvcTextResultCtrl(true);
        private readonly TvcTextResultCtrl _textResultCtrl2 = new TvcTextResultCtrl(true);
        private Thread _calculationThread;
        private UpdateProcessBarEventHandle _updateProcessBarEvent;
        private int _totalIterationNumber;
        private int _initialIterationNumber;
        private bool _showProgressAtLoadCaseLevel;
        private string _shaftWizardStripOutPutText;
        private ViewController _controller;
        private SerializationController _serializationController;
        private ScriptController _scriptController;
        private OperatingModeController _operatingModeController;
        private LoadCaseController _loadCaseController;
        private readonly List<Element> _copiedElement = new List<Element>();
        private bool _isFirstTimeAddElement = true;
        private int _xIncrement = 20;
        private int _yIncrement = 20;

        private Controls.MassElasticDataControlWpf _massElasticDataControlWpf;

        private ReportExporter _reportExporter;

        private bool _hasTransientVibLicense;
        private bool _hasHighSpeedLicense;
        private bool _hasNormalTvLicense;

        // progress information
        private string _startString;
        private string _operationName;
        private string _endStringSuccess;
        private string _endStringFail;
        private CommandCode _commandCode;
        private bool _hasException;
        private bool _isCalculationSuccess;
        private int _completedCalculationNumber;
        private bool _isCalculating;
        private OperatingMode _currentOperatingMode;
        private BindingList<OperatingMode> _calculationOperatingModes;
        private TvcPropertyGrid _propertyGrid;

        /// <summary>
        /// Readonly, so it can only be assigned in the constructor, after InitializeComponent has
        /// created the objects it wraps.
        /// </summary>
        private readonly ShapeTooltip _shapeTooltip;
        private readonly TvcWindowLogger _windowLogger;

        private bool _suppressReferesh;

        /// <summary>
        /// Despite its name, this stays false until the first EnterTool completes its one-time
        /// setup, and is then set to true.
        /// </summary>
        private bool _firstTimeEnterTool;

        private int _currentCommandIndex;

        private bool _isNewlyAddedCommand;

        private string _resultFolder;
        
        private bool _firstTimeCalculate;

        /// <summary>
        /// Name of the subfolder under the user's temp path that holds per-calculation result
        /// folders (see EnterTool).
        /// </summary>
        public const string _tvcResultsFolder = "TVCResultsFolder";

        private int _xPosition;
        private int _yPosition;
        private Inertia _firstSelectedInertia;
        private OperatingMode _backupOperatingMode;

        #region Controls

        private IContainer components;

        /// <summary>
        ///     Modeller.
        /// </summary>
        private TorsionalVibrationModeller tvcModeller;

        private ToolStrip toolStripMain;
        private ToolStripButton btnUngroup;
        private ToolStripButton btnDelete;
        private ToolStripButton btnNodeStyle;
        private ToolStripButton btnAlignVertically;
        private ToolStripButton btnAlignHorizontally;
        private ToolStripButton btnTest;
        private ToolStripButton btnUndo;
        private ToolStripButton btnRedo;
        private TextBox textBoxJavaScriptOutput;
        private ToolStripDropDownButton btnExport;
        private ToolStripButton btnLoad;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripDropDownButton dropdownBtnUnitSystem;
        private ToolStripMenuItem btnUnitSi;
        private ToolStripMenuItem btnUnitUs;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem clearAll;
        private ContextMenuStrip contextMenuStrip;
        private TabControl tabControlMain;
        private TabPage tabPageScript;
        private TabPage tabPageLog;
        private TabPage tabPageResults;
        private SplitContainer splitContainer1;
        private ToolStripMenuItem mergeMassesToolStripMenuItem;
        private ToolStripMenuItem splitShaftToolStripMenuItem;
        private ToolStripMenuItem reverseShaftToolStripMenuItem;
        private ToolStripButton btnNew;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private TabPage tabPageOperatingModes;
        private ToolStrip toolStrip1;
        private ToolStripButton btnAddOperatingMode;
        private ToolStripButton btnDeleteOperatingMode;
        private NMCPDataGridView dgvOperatingModes;
        private BindingSource operatingModeBindingSource;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        private Panel logContainer;
        private Panel panel7;
        private ToolStripButton btnDataValidation;
        private RichTextBox rtbProgressLog;
        private ToolStripDropDownButton btnGroupDropdown;
        private ToolStripMenuItem btnGroupToClutch;
        private ToolStripMenuItem btnGroupToGear;
        private ToolStripMenuItem btnGroupToDieselEngine;
        private ToolStripMenuItem btnGroupToElasticCoupling;
        private ToolStripMenuItem btnGroupToDamper;
        private ToolStripMenuItem btnGroupToReciprocatingPump;
        private ToolStripDropDownButton btnDropdownSort;
        private ToolStripMenuItem btnSort;
        private ToolStripMenuItem btnReorder;
        private ToolStripMenuItem btnExportXml;
        private ToolStripMenuItem btnExportClipboard;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripDropDownButton btnView;
        private ToolStripMenuItem chartAndTextHorizontalToolStripMenuItem;
        private ToolStripMenuItem chartAndTextVerticalToolStripMenuItem;
        private ToolStripMenuItem chartAndChartHorizontalToolStripMenuItem;
        private ToolStripMenuItem textAndTextHorizontalToolStripMenuItem;
        private ToolStripMenuItem onlyChartToolStripMenuItem;
        private ToolStripMenuItem onlyTextToolStripMenuItem;
        private ToolStrip toolStrip2;
        private ToolStripButton btnSaveScript;
        private ToolStripButton btnLoadScript;
        private ToolStripButton btnExecuteScript;
        private ToolStripDropDownButton btnGenerateScript;
        private ToolStripButton btnManEngineTest;
        private ToolStripButton btnFind;
        private ToolStripButton btnReplace;
        private ToolStripButton btnCopy;
        private ToolStripDropDownButton btnPaste;
        private ToolStripMenuItem btnPasteModel;
        private ToolStripMenuItem btnPasteDetail;
        private ToolStripMenuItem PasteModel;
        private ToolStripMenuItem pasteDetail;
        private ToolStripSeparator toolStripSeparator7;
        public ToolStripMenuItem copyMenu;
        private ToolStripButton btnCylinder;
        private ToolStripButton btnElectricMotor;
        private ToolStripButton btnGasTurbine;
        private ToolStripButton btnSteamTurbine;
        private ToolStripButton btnClutch;
        private ToolStripButton btnVibrationDamper;
        private ToolStripButton btnPropeller;
        private ToolStripButton btnGenerator;
        private ToolStripButton btnCentrifugalPump;
        private ToolStripButton btnReciprocatingPumpCylinder;
        private ToolStripButton btnShaft;
        private ToolStripButton btnCrankthrow;
        private ToolStripButton btnCoupling;
        private ToolStripButton btnMesh;
        private ToolStripButton btnDamperStiffness;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton btnErrorLogFile;
        private ToolStripButton btnLumpMass;
        private ToolStripSeparator toolStripSeparator10;
        private ImageList imageList1;
        private ToolStripButton btnTooltipOn;
        private ToolStripButton btnNaturalFrequency;
        private ToolStripMenuItem naturalFrequencyCheckToolStripMenuItem;
        private DataGridViewTextBoxColumn indexDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewButtonColumn ColumnEnginePower;
        private DataGridViewCheckBoxColumn Enable;
        private ToolStrip toolStrip3;
        private AutoCompletionTextBox textBoxJavaScriptInput;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton btnMultipleLumpMass;
        private ToolStripButton btnWizard;
        private ToolStripButton btnCalculateSteadyState;
        private ToolStripButton btnCalculateTimeDomain;
        private ToolStripButton btnStopCalculation;
        private ProgressBar progressBar1;
        private ToolStrip toolStrip4;
        private ToolStripButton btnShowCrankAngleBasedResults;
        private TabPage tabPageMassElasticData;
        private System.Windows.Forms.Integration.ElementHost massElasticDataControl;

        #endregion
        /// <summary>
        /// Created empty in the constructor, then replaced on each EnterTool by the model's
        /// ResultSelection list, so PrintResults exposes the model's list once the tool has been
        /// entered.
        /// </summary>
        private List<PrintResult> _printResults = null;

        private DlgFind _dlgFind = null;
        private DlgReplace _dlgReplace = null;
        private TvcLoadCaseCtrl _tvcLoadCaseCtrl = null;

        #endregion

        public IList<PrintResult> PrintResults { get { return _printResults; } }

        public AutoCompletionTextBox TextBoxJavaScriptInput { get { return textBoxJavaScriptInput; } }

        #region Constructor

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public TorsionalVibrationTool()
        {
            // Must run first: it creates rtbProgressLog, tvcModeller, components and the menu
            // items that the following lines use.
            InitializeComponent();

            InitializeCustomizedUserInterface();

            // Only the model is connected here; the controllers that also use this service are
            // created later, in EnterTool.
            _undoRedoService.DataModel = tvcDataModel;
            
            _printResults = new List<PrintResult>();
            // The logger and tooltip are readonly fields, so they must be created here rather than
            // in EnterTool.
            _windowLogger = new TvcWindowLogger(rtbProgressLog);
            _shapeTooltip = new ShapeTooltip(components, tvcModeller);

            _chartResultCtrl1.MainTool = this;
            _chartResultCtrl2.MainTool = this;
            _textResultCtrl1.MainTool = this;
            _textResultCtrl2.MainTool = this;

            // Remove the standard context menu of the script box
            textBoxJavaScriptOutput.ContextMenu = new ContextMenu();
            // All paste commands start disabled, since _copiedElement is empty at construction.
            pasteDetail.Enabled = PasteModel.Enabled = btnPaste.Enabled =
                btnPasteDetail.Enabled = btnPasteModel.Enabled = false;
            // Any result panel asking for a report runs the same btnPrint_Click handler.
            _chartResultCtrl1.CreateReport += btnPrint_Click;
            _chartResultCtrl2.CreateReport += btnPrint_Click;
            _textResultCtrl1.CreateReport += btnPrint_Click;
            _textResultCtrl2.CreateReport += btnPrint_Click;
        }
        #endregion

        public TorsionalVibrationModeller Modeller
        {
            get { return tvcModeller; }
        }

        /// <summary>
        /// Closes the find and replace dialogs only if they were opened, closes the window of each
        /// result panel, then lets the base class close its own child windows.
        /// </summary>
        public override void CloseChildWindow()
        {
            if (_dlgFind != null)
                _dlgFind.Close();
            if (_dlgReplace != null)
                _dlgReplace.Close();
            if (_chartResultCtrl1 != null)
                _chartResultCtrl1.ResultWindow.Close();
            if (_chartResultCtrl2 != null)
                _chartResultCtrl2.ResultWindow.Close();
            if (_textResultCtrl1 != null)
                _textResultCtrl1.ResultWindow.Close();
            if (_textResultCtrl2 != null)
                _textResultCtrl2.ResultWindow.Close();
            base.CloseChildWindow();
        }

        /// <summary>
        /// Builds the script generator dropdown. There is one submenu per property category of
        /// Inertia and Stiffness types, plus the "Multiple lump mass" and "ReportExport Sample"
        /// items. It relies on _scriptController already existing when an item is clicked, so
        /// EnterTool calls it after creating the controllers.
        /// </summary>
        private void InitializeScritCategory()
        {
            Type inertiaType = typeof(Inertia);
            Type stiffnessType = typeof(Stiffness);
            // Both calls add into the same dictionary, so a category shared by the two types ends
            // up with one combined list of names.
            TvcDataModelHelper.GetCategoryProperty(inertiaType, _categoryProperty);
            TvcDataModelHelper.GetCategoryProperty(stiffnessType, _categoryProperty);

            // Trim strips the leading carriage returns, so the key is "General mass data".
            // Indexing throws KeyNotFoundException if GetCategoryProperty did not produce that
            // category. The trailing comma matches the comma-separated format that the Split below
            // expects.
            _categoryProperty["\r\r\rGeneral mass data".Trim()].Append("Description,");
            _categoryProperty["\r\r\rGeneral shaft data".Trim()].Append("Description,");

            foreach (var item in _categoryProperty)
            {
                var categoryMenuItem = new ToolStripMenuItem(item.Key) {Name = item.Key};
                // RemoveEmptyEntries drops the empty piece left by the trailing comma, e.g.
                // "Name,Description," gives two items, not three.
                var propertyNames = item.Value.ToString().Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                foreach (var name in propertyNames)
                {
                    // The parent category name is kept in Tag, so the click handler knows whether
                    // to collect mass or shaft elements.
                    ToolStripMenuItem propertyMenuItem = new ToolStripMenuItem(name) {Name = name, Tag = categoryMenuItem.Name};
                    // On click, the handler replaces the script input with one assignment line per
                    // matching element. It does nothing if the scripting service is not a
                    // JavaScriptEngine.
                    propertyMenuItem.Click += (sender, e) =>
                    {
                        JavaScriptEngine engine = _scriptController.ScriptingService as JavaScriptEngine;
                        if (engine == null)
                        {
                            return;
                        }

                        ToolStripMenuItem tsMenuItem = sender as ToolStripMenuItem;
                        if (tsMenuItem == null)
                        {
                            return;
                        }

                        // These are the names of all variables currently defined in the script
                        // engine. Several names may refer to the same element, which
                        // GetSortedCategories removes.
                        IEnumerable<string> variables = engine.GetVariable;
                        textBoxJavaScriptInput.Text = string.Empty;

                        var categoryList = GetSortedCategories(variables, engine, tsMenuItem.Tag.ToString(), stiffnessType);
                        // ToString of a ToolStripMenuItem returns its text, which here is the
                        // property name given at creation.
                        string geomProperty = sender.ToString();
                        DisplayCategory(categoryList, geomProperty, engine);
                    };

                    categoryMenuItem.DropDownItems.Add(propertyMenuItem);
                }

                btnGenerateScript.DropDownItems.Add(categoryMenuItem);
            }


            ToolStripMenuItem mutipleLumpMassToolItem = new ToolStripMenuItem("Multiple lump mass");
            // Asks for a count and appends an AddMultipleLumpMass call with that count to the
            // existing input, keeping what is already there; the two other arguments are fixed.
            mutipleLumpMassToolItem.Click += (sender, e) =>
            {
                DlgLumpMassNumber dlg = new DlgLumpMassNumber();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    int lumpMassNumber = dlg.LumpMassNumber;
                    textBoxJavaScriptInput.Text += string.Format("AddMultipleLumpMass({0}, 10, 50);", lumpMassNumber) + Environment.NewLine;
                }
            };
            btnGenerateScript.DropDownItems.Add(mutipleLumpMassToolItem);

            ToolStripMenuItem reportExportMenuItem = new ToolStripMenuItem("ReportExport Sample");
            reportExportMenuItem.Click += (sender, e) =>
            {
                // The exporter is created in EnterTool, so before the first entry this item does
                // nothing.
                if (_reportExporter != null)
                {
                    textBoxJavaScriptInput.Text = _reportExporter.Help();
                }
            };
            btnGenerateScript.DropDownItems.Add(reportExportMenuItem);
        }

        /// <summary>
        /// Collects the distinct elements behind the engine's variables that belong to the chosen
        /// category. Inertia-derived values count only for "General mass data", and
        /// Stiffness-derived values only for "General shaft data". Any other category gives an
        /// empty list. Example: variables a and b both hold the element with Index 3, and c holds
        /// Index 1. The result is [Index 1, Index 3]. The duplicate is skipped because
        /// List.Contains finds the same reference.
        /// </summary>
        private static List<Element> GetSortedCategories(IEnumerable<string> sequence, JavaScriptEngine engine, string category, Type stiffnessType)
        {
            var categoryList = new List<Element>();
            Type inertiaType = typeof(Inertia);
            foreach (string s in sequence)
            {
                Type instanceType = engine.GetValue(s).GetType();
                if ((inertiaType.IsAssignableFrom(instanceType) && category == "\r\r\rGeneral mass data".Trim())
                    || (stiffnessType.IsAssignableFrom(instanceType) && category == "\r\r\rGeneral shaft data".Trim()))
                {
                    var element = engine.GetValue(s) as Element;
                    if (!categoryList.Contains(element))
                    {
                        categoryList.Add(element);
                    }
                }
            }

            // Sorted by element Index, so the generated script lists elements in model order and
            // not in variable order.
            categoryList.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));
            return categoryList;
        }

        /// <summary>
        /// Appends one "Name.Property = value;" line per element to the script input. Two cases are
        /// handled specially because the requested property is not set directly on those types.
        /// </summary>
        private void DisplayCategory(List<Element> categoryList, string geomProperty, JavaScriptEngine engine)
        {
            foreach (var element in categoryList)
            {
                // For a propeller, "MomentOfInertia" is written as its inertia in air and
                // entrained-water inertia. The zero-pitch entrained-water value is added only when
                // Type is exactly "Controllable pitch".
                if ((element as Propeller) != null && geomProperty == "MomentOfInertia")
                {
                    textBoxJavaScriptInput.Text += element.Name + ".InertiaInAir = "
                                   + (element as Propeller).InertiaInAir
                                   + ";" + Environment.NewLine;
                    textBoxJavaScriptInput.Text += element.Name + ".InertiaOfEntrainedWater = "
                                   + (element as Propeller).InertiaOfEntrainedWater
                                   + ";" + Environment.NewLine;
                    if ((element as Propeller).Type == "Controllable pitch")
                    {
                        textBoxJavaScriptInput.Text += element.Name + ".InertiaOfEntrainedWater0Pitch = "
                                       + (element as Propeller).InertiaOfEntrainedWater0Pitch
                                       + ";" + Environment.NewLine;
                    }
                }
                else if ((element as Coupling) != null && geomProperty == "TorsionalStiffness")
                {
                    // For a coupling, "TorsionalStiffness" is written as NominalStiffness.
                    textBoxJavaScriptInput.Text += string.Format("{0}.NominalStiffness = {1};{2}", element.Name, (element as Coupling).NominalStiffness, Environment.NewLine);
                }
                else
                {
                    // For all other cases the property is read by reflection from the object the
                    // engine holds under the element's name, not from the element reference
                    // itself. The value is then formatted by TvcDataModelHelper, e.g.
                    // "Shaft1.Diameter = 120;" for an element named Shaft1.
                    Type elementType = element.GetType();
                    var propertyInfo = elementType.GetProperty(geomProperty);
                    var value = propertyInfo.GetValue(engine.GetValue(element.Name), null);
                    string geometryPropertyValue = TvcDataModelHelper.GetDisplayText(elementType, propertyInfo.Name, value);
                    // Properties the helper marks as hidden for this element type produce no line.
                    if (TvcDataModelHelper.IsHidden(element.GetType(), geomProperty) == false)
                        textBoxJavaScriptInput.Text += string.Format("{0}.{1} = {2};{3}", element.Name, geomProperty, geometryPropertyValue, Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// 开始编辑会输入此函数
        /// </summary>
        public override void EnterTool()
        {
            // One-time setup. It creates the controllers on the shared model and undo/redo
            // service, connects the modeller and property grid, loads saved data, and builds the
            // script menus, load case control and mass-elastic data control. The order matters
            // because later steps use objects created by earlier ones.
            if (_firstTimeEnterTool == false)
            {
                INmcpExceptionHandler scriptExceptionHandler = ExceptionHandlerFactory.CreateStandardExceptionHandler();
                ExceptionRichTextBox jsExceptionRichTextBx = new ExceptionRichTextBox(textBoxJavaScriptInput);
                // The view controller is created first because the script controller, the report
                // exporter, the property grid and the modeller all take it.
                this._controller = new ViewController(tvcDataModel, this, _undoRedoService, scriptExceptionHandler) { View = this };
                // Results go to a per-calculation folder, e.g. <temp>\TVCResultsFolder\<OID>, so
                // different calculations do not share result files.
                _controller.ResultFolder = Path.Combine(Path.GetTempPath(), _tvcResultsFolder + "\\" + OID.ToString());
                _serializationController = new SerializationController(tvcDataModel, this, _undoRedoService, scriptExceptionHandler);
                _scriptController = new ScriptController(tvcDataModel, _controller, null, _undoRedoService, jsExceptionRichTextBx);
                // The folder is read through a delegate each time it is needed, so a later change
                // to _controller.ResultFolder is seen by the exporter.
                _reportExporter = new ReportExporter(this, () => { return _controller.ResultFolder; });
                // Exposes the exporter to scripts under the name "ReportExporter" and registers
                // its type globally.
                _scriptController.BindController("ReportExporter", _reportExporter);
                _scriptController.RegisterGlobalType(typeof(ReportExporter));
                // These two controllers are built without a view and share the same model,
                // undo/redo service and exception handler.
                _operatingModeController = new OperatingModeController(tvcDataModel, null, _undoRedoService, scriptExceptionHandler);
                _loadCaseController = new LoadCaseController(tvcDataModel, null, _undoRedoService, scriptExceptionHandler);

                textBoxJavaScriptInput.AutoCompletionProvider = _scriptController.ScriptingService;
                // Subscribed before Load, so any DataModelChanged raised while loading reaches
                // RefreshModeller.
                tvcDataModel.DataModelChanged += RefreshModeller;

                _propertyGrid.Controller = _controller;
                tvcModeller.DataModel = tvcDataModel;
                tvcModeller.Controller = _controller;
                tvcModeller.SelectChanged += ModellerSelectChanged;

                // The calculation OID is written into the model only after Load has run.
                _serializationController.Load(this);
                ((TvcDataModel)tvcDataModel).CalculationOID = OID;
                // The flag is set before the remaining setup calls, so setup does not run twice
                // even if one of them enters the tool again.
                _firstTimeEnterTool = true;
                InitializeScritCategory();
                InitializeLoadCaseCtrl();

                InitializeMassElasticDataControl();

                // Forces one full refresh of the modeller with no sender or arguments, then opens
                // the results area and clears IsDirty so the setup leaves the tool unmodified.
                RefreshModeller(null, null);
                ShowResultWindow();
                IsDirty = false;
            }

            // Runs on every entry, so the print selection and the crank-angle option follow the
            // model as loaded or changed since the last entry.
            _printResults = tvcDataModel.Data.ResultSelection;
            btnShowCrankAngleBasedResults.Checked = tvcDataModel.Data.ShowAngleBasedResults;

            // Selects the first node when the model has any, so the property grid has something to
            // show.
            if (tvcModeller.AllNodes.Count > 0)
            {
                tvcModeller.SelectShape(tvcModeller.AllNodes[0], true);
            }

            UpdateUI();
            // The three licence checks are repeated on every entry and kept in fields for later
            // use by the tool.
            _hasTransientVibLicense = Licence.HasTransientVibrationLicense(Calculation.OID);
            _hasHighSpeedLicense = Licence.HasTorsionalVibrationHighSpeedLicence(Calculation.OID);
            _hasNormalTvLicense = Licence.HasTorsionalVibrationLicense(Calculation.OID);

            base.EnterTool();
        }

        /// <summary>
        /// Resets the results area: all four panels are set to the inactive state, chart buttons
        /// are updated, and the layout is set to chart and text side by side. Because it also
        /// clears the command history, any earlier commands are lost.
        /// </summary>
        private void ShowResultWindow()
        {
            UpdateResultControlStatus(false);
            UpdateButtonsVisibilityInChartResultPanel();
            ViewHelper.SetResultView(splitContainer5, GALDALOR.NMCP.TorsionalVibration.Win.View.ViewHelper.ResultViewMode.ChartAndTextHorizontal, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);

            _commandList.Clear();
            _currentCommandIndex = 0;
            _isNewlyAddedCommand = false;
        }

        /// <summary>
        /// Passes the same status flag to both text panels and both chart panels; false is used
        /// when the results area is reset.
        /// </summary>
        private void UpdateResultControlStatus(bool ret)
        {
            _textResultCtrl1.UpdateControlStatus(ret);
            _textResultCtrl2.UpdateControlStatus(ret);
            _chartResultCtrl1.UpdateControlStatus(ret);
            _chartResultCtrl2.UpdateControlStatus(ret);
        }

        private void UpdateButtonsVisibilityInChartResultPanel()
        {
            _chartResultCtrl1.UpdateButtonsVisibilityInChartResultPanel();
            _chartResultCtrl2.UpdateButtonsVisibilityInChartResultPanel();
        }
    }
}
