/*
 * Manages three database-backed file libraries in one Windows Forms control: engine excitation
 * files, mass-elastic files and crankshaft model files. Each library has its own grid, binding
 * source, background loader, sort state and toolbar. EnterTool binds grid columns to file
 * properties, reloads each library synchronously and then starts the three background workers,
 * whose completion handlers rebind the grids, clear the selection and make sure a SelectionChanged
 * handler is attached. Selecting a row loads that entry's stored content into a preview (text
 * boxes or the 3D shaft view), while add, delete, export and in-grid edits go through the matching
 * IExcitationLibrary. SetButtonState keeps the delete and export buttons in step with the current
 * selection, and the shared _excitation object carries the last parsed or loaded excitation data
 * between import, preview and export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.BRIX.Workflow;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.Update;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    using DataModel = GALDALOR.NMCP.ShaftAlignment.Model.DataModel;

    /// <summary>
    ///     Admin excitation control
    /// </summary>
    public class AdminEngineExcitation : NMCPToolBase
    {
        private const string _prefix = "GALDALOR.NMCP.WorkflowManager.Win.AdminEngineExcitation";
        /// <summary>
        /// Event name passed to EventHelper.HasEventHandlers, so each RunWorkerCompleted handler
        /// attaches its SelectionChanged handler only when the grid has none yet, however often the
        /// library is reloaded.
        /// </summary>
        private const string _SELECTIONCHANGEDEVENT = "SelectionChanged";
        private static readonly TraceSwitch _traceSwitch;

        #region Excitation engine library tool

        /// <summary>
        /// Working excitation data shared by the excitation-library actions. CheckExcitationFile
        /// fills it by ref during import, the selection handler and the export menu items overwrite
        /// it by deserializing a stored converted payload, and AddExcitationFile and
        /// ExportExcitationData read it, so it always reflects whichever of these ran last.
        /// </summary>
        private Excitation _excitation = new Excitation();
        /// <summary>
        /// Access to the stored excitation entries; Files holds what the last GetFilesFromDataBase
        /// call loaded and is cast to IEngineExcitationFile for binding and lookups.
        /// </summary>
        private readonly IExcitationLibrary _engineLibrary = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.EngineExcitation);
        /// <summary>
        /// Index of the column last used to sort the excitation grid; a second click on the same
        /// index flips _excitationFileSortDirection.
        /// </summary>
        private int _excitationFileSortColumn;

        /// <summary>
        /// Multiplier applied to every sort comparison, 1 for ascending and -1 for descending; it
        /// starts at 1, so the first click on a column sorts ascending.
        /// </summary>
        private int _excitationFileSortDirection = 1;
        /// <summary>
        /// Receives the five format parser instances in the constructor, in the same order the
        /// import handlers use for ToolUtility.SupportedExciationFileFormat.
        /// </summary>
        private readonly List<ExcitationFile> _supportedExciationFileFormat = new List<ExcitationFile>();

        #endregion

        #region Mass elastic library

        /// <summary>
        /// Column index of the last mass-elastic sort; same toggle rule as the excitation grid.
        /// </summary>
        private int _massElasticFileSortColumn;
        /// <summary>
        /// Sign applied to mass-elastic sort comparisons, 1 ascending and -1 descending.
        /// </summary>
        private int _massElasticFileSortDirection = 1;
        /// <summary>
        /// Access to the stored mass-elastic entries; entries here carry only an original payload.
        /// </summary>
        private readonly IExcitationLibrary _massElasticLibrary = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.MANMassElastic);

        #endregion

        #region Crank shaft

        /// <summary>
        /// Column index of the last crankshaft sort; same toggle rule as the other grids.
        /// </summary>
        private int _crankshaftFileSortColumn;
        /// <summary>
        /// Sign applied to crankshaft sort comparisons, 1 ascending and -1 descending.
        /// </summary>
        private int _crankshaftFileSortDirection = 1;
        /// <summary>
        /// Model built by CreateCrankShaftDataModel from the imported or selected crankshaft file;
        /// the 3D view is drawn from it and the hover handler reads it for tooltip content.
        /// </summary>
        private DataModel _crankShaftModel;
        /// <summary>
        /// Access to the stored crankshaft entries; like mass-elastic entries they are stored
        /// without a converted payload.
        /// </summary>
        private readonly IExcitationLibrary _crankShaftLibrary = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.CrankShaft);

        #endregion

        #region Shared

        /// <summary>
        /// Set at the end of AddExcitationFile by comparing the new entry's DataFormat with a
        /// DataFormatEnum description; both import handlers read it after their first parse to
        /// decide whether a second, 4-stroke-only parse runs. It holds whatever the last successful
        /// AddExcitationFile set.
        /// </summary>
        private bool _isMan4Stroke;
        /// <summary>
        /// Reset to false before each import and passed by ref to CheckExcitationFile, which may
        /// set it; when it is true the second 4-stroke parse is skipped.
        /// </summary>
        private bool _isMANDataInWartislaFormat;
        /// <summary>
        /// Firing-part flag for the 4-stroke parser: the first parse passes it as is (true) and the
        /// second passes its negation, so one 4-stroke file can produce two library entries, one
        /// per firing part.
        /// </summary>
        private bool _normalFiringPartInMan4Strokes = true;

        #endregion

        /// <summary>
        /// Receives, by ref from CheckExcitationFile, the format name that AddExcitationFile stores
        /// as the new entry's DataFormat.
        /// </summary>
        private string _engineMaker = "test";

        #region Designer fields

        /// <summary>
        /// Designer container; the three binding sources are created with it, and Dispose disposes
        /// it.
        /// </summary>
        private IContainer components;
        private RichTextBox rtbPreview;
        private RichTextBox rtbConverted;
        private DSWorkflow dsWorkflow1;
        private NMCPDataGridView dgvEngineLibrary;
        private BindingSource engineLibraryBindingSource;
        private BackgroundWorker backgroundWorkerTools;
        private ToolStrip toolStrip1;
        private ToolStripButton btnAdd;
        private ToolStripButton btnDelete;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabControl mainTabControl;
        private TabPage tabPageHarmonic;
        private TabPage tabPageMassElasticData;
        private ToolStripDropDownButton btnExport1;
        private ToolStripMenuItem originalFileToolStripMenuItem;
        private ToolStripMenuItem nauticusGeneralFormatToolStripMenuItem;
        private ToolStripMenuItem xMLToolStripMenuItem;
        private ToolStrip toolStrip2;
        private ToolStripButton btnAddMan;
        private ToolStripButton btnDeleteMAN;
        private ToolStripButton btnExportMAN;
        private NMCPDataGridView dgvMassElasticLibrary;
        private TabControl tabControl3;
        private TabPage tabPage5;
        private RichTextBox rtfMAN;
        private BindingSource massElasticLibraryBindingSource;
        private BackgroundWorker bgwElasticMassLibrary;
        private DataGridViewTextBoxColumn colDataFormatMAN;
        private DataGridViewTextBoxColumn colEngineTypeMAN;
        private DataGridViewTextBoxColumn colCrankThrowMAN;
        private DataGridViewTextBoxColumn colCrankPinMAN;
        private DataGridViewTextBoxColumn colCylindersMAN;
        private DataGridViewTextBoxColumn colFiringIdMAN;
        private DataGridViewTextBoxColumn colFileNameMAN;
        private DataGridViewTextBoxColumn colSavedByMAN;
        private DataGridViewTextBoxColumn colSavedDateMAN;
        private ToolStripButton btnRefresh;
        private ToolStripButton btnRefreshMAN;
        private Label label1;
        private DataGridViewTextBoxColumn colDataFormat;
        private DataGridViewTextBoxColumn colEngineType;
        private DataGridViewTextBoxColumn colEngineMark;
        private DataGridViewTextBoxColumn colEngineFamily;
        private DataGridViewTextBoxColumn colFiringType;
        private DataGridViewTextBoxColumn colFuelMode;
        private DataGridViewTextBoxColumn colSavedBy;
        private DataGridViewTextBoxColumn ColSaveDate;
        private TabPage tabPageCrankshaft;
        private NMCPDataGridView dgvCrankshaftLibrary;
        private ToolStrip toolStripCrankshaftMenu;
        private ToolStripButton btnAddCrankshaft;
        private ToolStripButton btnDeleteCrankshaft;
        private ToolStripButton btnExportCrankshaft;
        private ToolStripButton btnRefreshCrankshaft;
        private BackgroundWorker bgwCrankshaftLibrary;
        private BindingSource crankshaftLibraryBindingSource;
        private TabControl tabCrankShaftDrawing;
        private TabPage tabpageCrankshaftDrawing;
        /// <summary>
        /// 3D view that renders _crankShaftModel; its ShowToolTips event is wired to
        /// shaftModeller_MouseOver in the constructor.
        /// </summary>
        private GraphicPanelControl shaftModeller;
        private DataGridViewTextBoxColumn colTypeCrankshaft;
        private DataGridViewTextBoxColumn colFileNameCrankshaft;
        private DataGridViewTextBoxColumn colDrawingNoCrankShaft;
        private DataGridViewTextBoxColumn colModifiedByCrankshaft;
        private DataGridViewTextBoxColumn colModifiedDateCrankshaft;
        private SplitContainer splitContainerHarmonicComponents;
        private SplitContainer splitContainerMassElasticData;
        private SplitContainer splitContainerCrankshaftData;

        #endregion

        /// <summary>
        /// Runs once per process before the first instance is created: builds the trace switch and
        /// loads the unit settings with argument false, so they are in place before any instance
        /// constructor runs.
        /// </summary>
        static AdminEngineExcitation()
        {
            _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.Win", "AdminEngineExcitation");
            UnitSettingMgr.Load(false);
        }

        /// <summary>
        ///     default constructor
        /// </summary>
        public AdminEngineExcitation()
        {
            // Designer setup must come first, because the handler wiring and Enabled changes below
            // use the controls it creates.
            InitializeComponent();
            // Default the working excitation to normal firing until an import or a selection
            // replaces it.
            _excitation.IsNormalFiring = true;

            // For Engine excitation library
            btnAdd.Click += btnAdd_Click;
            btnDelete.Click += btnDelete_Click;
            // Cell edits are written back through these CellValueChanged handlers. The excitation
            // grid's SelectionChanged is attached only after its first background load, while the
            // mass-elastic and crankshaft grids get theirs in InitializeComponent.
            dgvEngineLibrary.CellValueChanged += dgvEngineLibrary_CellValueChanged;

            // For Mass-elastic library
            dgvMassElasticLibrary.CellValueChanged += dgvMassElasticLibrary_CellValueChanged;

            // For Crankshaft library
            dgvCrankshaftLibrary.CellValueChanged += dgvCrankshaftLibrary_CellValueChanged;
            // Hover events from the 3D view fill its tooltip content from _crankShaftModel.
            shaftModeller.ShowToolTips += shaftModeller_MouseOver;

            // Hide features until the list has been read
            btnDelete.Enabled = false;
            btnExport1.Enabled = false;
            btnDeleteMAN.Enabled = false;
            btnExportMAN.Enabled = false;
            btnDeleteCrankshaft.Enabled = false;
            btnExportCrankshaft.Enabled = false;

            // Fills this control's own parser list; the import handlers build a fresh set in
            // ToolUtility.SupportedExciationFileFormat before each parse.
            _supportedExciationFileFormat.Add(new MANBWExcitationFile());
            _supportedExciationFileFormat.Add(new NauticusExcitationFile());
            _supportedExciationFileFormat.Add(new MeasuredExcitationFile());
            _supportedExciationFileFormat.Add(new WartsilaSwitzerlandExcitationFile());
            _supportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(_normalFiringPartInMan4Strokes));

            // Shared grid formatting is applied to all three grids before any data is bound.
            NMCPDataGridView.FormatDataGridView(dgvEngineLibrary);
            NMCPDataGridView.FormatDataGridView(dgvMassElasticLibrary);
            NMCPDataGridView.FormatDataGridView(dgvCrankshaftLibrary);

            // Without a database connection the whole control is disabled and construction stops
            // here; EnterTool checks Enabled and then does nothing.
            if (!WorkflowCommon.IsConnectedToDatabase)
            {
                Enabled = false;
                return;
            }

            // Offline mode also disables the control, and the warning is shown during
            // construction, before the tool is entered.
            if (OfflineService.IsOffline)
            {
                Enabled = false;
                MessageBox.Show("Engine library does not support offline functionality", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        ///     Before leave
        /// </summary>
        /// <returns></returns>
        public override bool BeforeLeave()
        {
            // Starts a background save labelled with this caller before the base class decides
            // whether leaving is allowed; the base result is returned unchanged.
            BackgroundSaving.Save("Admin Engine Excitation File - Before Leave");

            return base.BeforeLeave();
        }

        /// <summary>
        ///     Entering the tool. Initializes all file data
        /// </summary>
        public override void EnterTool()
        {
            // If not connected to database, nothing willgo
            if (!Enabled)
                return;

            // Bind engine libraries
            dgvEngineLibrary.AutoGenerateColumns = false;

            // Maps grid columns to IEngineExcitationFile property names. AutoGenerateColumns is
            // off, so a column shows data only when its name here matches a property, and the sort
            // handler identifies columns by these same column objects.
            colDataFormat.DataPropertyName = "DataFormat";
            colEngineType.DataPropertyName = "EngineType";
            colEngineMark.DataPropertyName = "EngineMark";
            colEngineFamily.DataPropertyName = "EngineFamily";
            colFiringType.DataPropertyName = "FiringType";
            colFuelMode.DataPropertyName = "FuelMode";
            colSavedBy.DataPropertyName = "LastModifiedBy";
            ColSaveDate.DataPropertyName = "LastModifiedDate";

            // The grid is bound to the binding source rather than to a list, so later code can
            // swap BindingSource.DataSource and move CurrencyManager.Position without rebinding
            // the columns.
            dgvEngineLibrary.DataSource = engineLibraryBindingSource;

            dgvMassElasticLibrary.AutoGenerateColumns = false;

            // Mass-elastic column mapping; the crankpin column reads the CrankpinBore property,
            // which is also the property its sort uses.
            colDataFormatMAN.DataPropertyName = "DataFormat";
            colEngineTypeMAN.DataPropertyName = "EngineType";
            colCrankThrowMAN.DataPropertyName = "CrankThrow";
            colCrankPinMAN.DataPropertyName = "CrankpinBore";
            colCylindersMAN.DataPropertyName = "Cylinders";
            colFiringIdMAN.DataPropertyName = "FiringId";
            colFileNameMAN.DataPropertyName = "FileName";
            colSavedByMAN.DataPropertyName = "LastModifiedBy";
            colSavedDateMAN.DataPropertyName = "LastModifiedDate";

            dgvMassElasticLibrary.DataSource = massElasticLibraryBindingSource;

            // Bind crankshaft libraries
            dgvCrankshaftLibrary.AutoGenerateColumns = false;

            // Crankshaft column mapping; type, file name and drawing number are the fields the
            // crankshaft CellValueChanged handler keeps non-null.
            colTypeCrankshaft.DataPropertyName = "CrankShaftType";
            colFileNameCrankshaft.DataPropertyName = "FileName";
            colDrawingNoCrankShaft.DataPropertyName = "DrawingNo";
            colModifiedByCrankshaft.DataPropertyName = "LastModifiedBy";
            colModifiedDateCrankshaft.DataPropertyName = "LastModifiedDate";

            dgvCrankshaftLibrary.DataSource = crankshaftLibraryBindingSource;

            // Each library is first loaded synchronously on the UI thread, then ListLibrary starts
            // the same loads on the background workers; when those complete, their handlers
            // replace the grid data again and clear the selection.
            RefreshMasselasticFilesLib();
            RefreshExcitationFilesLib();
            RefreshCrankshaftFilesLib();

            ListLibrary();

            // The base EnterTool runs last, after the grids are bound and the background loads
            // have started.
            base.EnterTool();
        }

        /// <summary>
        /// Starts the background load of each library whose worker is idle. All three refresh
        /// buttons are disabled first, and each is re-enabled as soon as its worker has been
        /// started, not when it completes, so a button stays disabled only if its worker was
        /// already busy.
        /// </summary>
        private void ListLibrary()
        {
            btnRefresh.Enabled = false;
            btnRefreshMAN.Enabled = false;
            btnRefreshCrankshaft.Enabled = false;

            if (!backgroundWorkerTools.IsBusy)
            {
                ToolFilter toolFilter = null;
                backgroundWorkerTools.RunWorkerAsync(toolFilter);
                btnRefresh.Enabled = true;
            }

            if (!bgwElasticMassLibrary.IsBusy)
            {
                ToolFilter toolFilter = null;
                bgwElasticMassLibrary.RunWorkerAsync(toolFilter);
                btnRefreshMAN.Enabled = true;
            }

            if (!bgwCrankshaftLibrary.IsBusy)
            {
                ToolFilter tooFilter = null;
                bgwCrankshaftLibrary.RunWorkerAsync(tooFilter);
                btnRefreshCrankshaft.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on a worker thread: reloads the excitation library from the database and hands the
        /// result to the completion handler through e.Result; a null library or Files gives a null
        /// result.
        /// </summary>
        private void backgroundWorkerTools_DoWork(object sender, DoWorkEventArgs e)
        {
            _engineLibrary?.GetFilesFromDataBase();

            // ToList copies the cast items, so the grid gets its own List<IEngineExcitationFile>;
            // the sort handler casts DataSource back to exactly that type.
            e.Result = _engineLibrary?.Files?.Cast<IEngineExcitationFile>().ToList();
        }

        /// <summary>
        ///     Handler for completion of library load for Engine excitation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerTools_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. The loaded list becomes the grid's data, and ResetSelection
            // then clears the selection so no preview is loaded until the user picks a row.
            engineLibraryBindingSource.DataSource = e.Result;
            ResetSelection();

            // Subscribes only if no handler is attached yet; without this check each reload would
            // add another subscription and the preview would load once per subscription on every
            // selection change.
            if (!EventHelper.HasEventHandlers(dgvEngineLibrary, _SELECTIONCHANGEDEVENT))
            {
                dgvEngineLibrary.SelectionChanged += dgvEngineLibrary_SelectionChanged;
            }
        }

        /// <summary>
        /// Worker-thread load of the mass-elastic library; the copied list in e.Result is what the
        /// mass-elastic sort casts back to List&lt;IMANMassElasticFile&gt;.
        /// </summary>
        private void bgwElasticMassLibrary_DoWork(object sender, DoWorkEventArgs e)
        {
            _massElasticLibrary?.GetFilesFromDataBase();

            // Null library or Files leaves the result null, which the completion handler binds as
            // is.
            e.Result = _massElasticLibrary?.Files?.Cast<IMANMassElasticFile>().ToList();
        }

        /// <summary>
        /// Same steps as the excitation completion handler; this grid already has a
        /// SelectionChanged handler from InitializeComponent, so the check finds one.
        /// </summary>
        private void bgwElasticMassLibrary_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            massElasticLibraryBindingSource.DataSource = e.Result;
            ResetMassElasticSelection();

            if (!EventHelper.HasEventHandlers(dgvMassElasticLibrary, _SELECTIONCHANGEDEVENT))
            {
                dgvMassElasticLibrary.SelectionChanged += dgvMassElasticLibrary_SelectionChanged;
            }
        }

        /// <summary>
        /// Worker-thread load of the crankshaft library; the copied list becomes the
        /// List&lt;ICrankShaftFile&gt; that the crankshaft sort handler works on.
        /// </summary>
        private void bgwCrankshaft_DoWork(object sender, DoWorkEventArgs e)
        {
            _crankShaftLibrary?.GetFilesFromDataBase();

            // Null library or Files leaves the result null.
            e.Result = _crankShaftLibrary?.Files?.Cast<ICrankShaftFile>().ToList();
        }

        /// <summary>
        /// Same steps as the other completion handlers; the crankshaft grid's SelectionChanged is
        /// also wired in InitializeComponent.
        /// </summary>
        private void bgwCrankshaft_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            crankshaftLibraryBindingSource.DataSource = e.Result;
            ResetCrankshaftSelection();

            if (!EventHelper.HasEventHandlers(dgvCrankshaftLibrary, _SELECTIONCHANGEDEVENT))
            {
                dgvCrankshaftLibrary.SelectionChanged += dgvCrankshaft_SelectionChanged;
            }
        }

        /// <summary>
        /// Moves the binding source position to -1 and clears the grid's selected rows; with no
        /// selected row, the selection handler clears the previews and SetButtonState leaves delete
        /// and export off.
        /// </summary>
        private void ResetSelection()
        {
            engineLibraryBindingSource.CurrencyManager.Position = -1;
            dgvEngineLibrary.ClearSelection();
        }

        /// <summary>
        /// Mass-elastic counterpart of ResetSelection.
        /// </summary>
        private void ResetMassElasticSelection()
        {
            massElasticLibraryBindingSource.CurrencyManager.Position = -1;
            dgvMassElasticLibrary.ClearSelection();
        }

        /// <summary>
        /// Crankshaft counterpart of ResetSelection.
        /// </summary>
        private void ResetCrankshaftSelection()
        {
            crankshaftLibraryBindingSource.CurrencyManager.Position = -1;
            dgvCrankshaftLibrary.ClearSelection();
        }

        #region Excitation engine library

        /// <summary>
        ///     Export excitation data to xml file
        /// </summary>
        /// <param name="fileName"></param>
        public void ExportExcitationData(string fileName)
        {
            // Serializes whatever _excitation holds at this moment, so a caller must load the
            // wanted entry into it first, as xMLToolStripMenuItem_Click does.
            ObjectXMLSerializer<Excitation>.Save(_excitation, fileName);
        }

        // Add button
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Need to "reset selection". Otherwise, the selection cursor in the library will highlight different files at any time
            dgvEngineLibrary.CurrentCell = null;
            // Reset before parsing: CheckExcitationFile may set it by ref, and a leftover true
            // would skip the second 4-stroke parse.
            _isMANDataInWartislaFormat = false;

            OpenFileDialog openFileDialog =
                new OpenFileDialog
                {
                    Filter =
                        "All Files (*.*)|*.*|" +
                        "Nauticus General Format files (*.txt)|*.txt|" +
                        "MAN Diesel & Turbo files (*.wri)|*.wri|" +
                        "Wartsila NSD Switzerland (*.tan)|*.tan"
                };

            // Reopens the dialog in the last import folder when that folder still exists;
            // otherwise the dialog's own default applies.
            if (Directory.Exists(Settings.Default.EngineExcitationPath))
                openFileDialog.InitialDirectory = Settings.Default.EngineExcitationPath;

            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openFileDialog);

                string fileToImport = openFileDialog.FileName;

                // The parser list is static state on ToolUtility and is rebuilt with all five
                // formats, because a previous second pass leaves only the 4-stroke parser in it.
                ToolUtility.SupportedExciationFileFormat.Clear();
                ToolUtility.SupportedExciationFileFormat.Add(new MANBWExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new NauticusExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new MeasuredExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new WartsilaSwitzerlandExcitationFile());
                ToolUtility.SupportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(_normalFiringPartInMan4Strokes));

                // CheckExcitationFile fills _excitation, _engineMaker and
                // _isMANDataInWartislaFormat by ref; an entry is stored only when it returns true.
                if (ToolUtility.CheckExcitationFile(fileToImport, ref this._excitation, ref _engineMaker, ref _isMANDataInWartislaFormat))
                {
                    AddExcitationFile(fileToImport, _engineMaker);
                }

                // The folder is remembered even when the check fails, so the next dialog reopens
                // there.
                Settings.Default.EngineExcitationPath = Path.GetDirectoryName(fileToImport);

                // Second pass for 4-stroke data: only the 4-stroke parser is offered, with the
                // opposite firing-part flag, and a successful parse adds a second entry from the
                // same file. Example: a 4-stroke file stored with the normal part sets
                // _isMan4Stroke, and this pass then stores its other firing part.
                if (_isMan4Stroke && !_isMANDataInWartislaFormat)
                {
                    ToolUtility.SupportedExciationFileFormat.Clear();
                    ToolUtility.SupportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(!_normalFiringPartInMan4Strokes));

                    if (ToolUtility.CheckExcitationFile(fileToImport, ref this._excitation, ref _engineMaker, ref _isMANDataInWartislaFormat))
                    {
                        AddExcitationFile(fileToImport, _engineMaker);
                    }

                    Settings.Default.EngineExcitationPath = Path.GetDirectoryName(fileToImport);
                }
            }
        }

        /// <summary>
        /// Stores the parsed _excitation as a new library entry with two payloads: the raw file
        /// text as original bytes and the XML-serialized Excitation as converted bytes. It also
        /// fills both preview boxes, reloads the library, makes the new entry current and updates
        /// _isMan4Stroke from the entry's format. Callers must have filled _excitation and
        /// engineMaker through CheckExcitationFile first.
        /// </summary>
        private void AddExcitationFile(string fileToImport, string engineMaker)
        {
            FileInfo currentFile = new FileInfo(fileToImport);
            // The converted preview is rendered from _excitation as parsed, before the entry is
            // built.
            rtbConverted.Text = Excitation.PreviewConvertedData(_excitation);
            
            // Create new file reference
            IEngineExcitationFile excitationFile = ServiceContainer.Current.GetObject<IEngineExcitationFile>();
            // DataFormat comes from the parser's format name and the mark is the file name, while
            // family and type start as N/A; those three can be edited in the grid, where
            // dgvEngineLibrary_CellValueChanged saves them.
            excitationFile.DataFormat = engineMaker;
            excitationFile.EngineFamily = "N/A";
            excitationFile.EngineMark = currentFile.Name;
            excitationFile.EngineType = "N/A";

            // Normal firing maps to the Low firing-type description and anything else to High; the
            // fuel mode likewise comes from IsDualFuel, and both columns are read-only in the
            // grid.
            excitationFile.FiringType = _excitation.IsNormalFiring ? EnumHelper.Description(FiringTypeEnum.Low) : EnumHelper.Description(FiringTypeEnum.High);
            excitationFile.FuelMode = _excitation.IsDualFuel ? EnumHelper.Description(ExcitationFileFuelModeEnum.DualFuel) : EnumHelper.Description(ExcitationFileFuelModeEnum.OneFuel);

            excitationFile.FileType = "EngineExcitationFile";
            excitationFile.FileTypeOriginal = "EngineExcitationFile";
            excitationFile.FileName = "Nauticus Engine excitation file";
            excitationFile.FileNameOriginal = "Other Engine excitation file";

            // The add paths store the user name upper-cased, while the CellValueChanged handlers
            // store it as returned.
            excitationFile.LastModifiedBy = Environment.UserName.ToUpper();
            excitationFile.LastModifiedDate = DateTime.Now;

            // FileInfo.OpenText decodes the file as UTF-8; the text goes through the preview box
            // and is taken back from its Text property below.
            using (StreamReader fileContent = currentFile.OpenText())
            {
                rtbPreview.Text = fileContent.ReadToEnd();
                fileContent.Close();
            }

            string originalText = rtbPreview.Text;

            // The Excitation object is serialized to XML in memory and rewound to the start so the
            // whole stream can be copied into a byte array. convertedBytes holds the converted copy;
            // originalBytes holds the original text.
            byte[] convertedBytes;
            using (Stream nauticusExcitationStream = ObjectXMLSerializer<Excitation>.Save(_excitation))
            {
                nauticusExcitationStream.Flush();
                nauticusExcitationStream.Seek(0, SeekOrigin.Begin);
                convertedBytes = new byte[(int)nauticusExcitationStream.Length];
                nauticusExcitationStream.Read(convertedBytes, 0, convertedBytes.Length);
            }

            // Encoding.Default is also used to decode the original content for preview and export,
            // so storing and reading use the same encoding.
            byte[] originalBytes = Encoding.Default.GetBytes(originalText);

            // store data
            this._engineLibrary.AddFile(excitationFile, originalBytes, convertedBytes);

            // Refresh library
            engineLibraryBindingSource.ResetBindings(false);
            // Re-reads the database, so the new entry appears in the grid with the ID it was
            // stored under.
            RefreshExcitationFilesLib();

            // Highlight the added file as current
            var position = _engineLibrary?.Files?.Cast<IEngineExcitationFile>().Where(file => file.ID != null).Select(file => file.ID).ToList().IndexOf(excitationFile.ID);
            // The new entry's index in the reloaded Files list is used as the grid position, since
            // the grid list was just built from Files in the same order. Example: if the new ID is
            // third in Files, IndexOf returns 2 and row 2 becomes current.
            engineLibraryBindingSource.CurrencyManager.Position = position.Value;
            // Buttons are re-evaluated after the position move, so delete and export follow the
            // new current entry when a row is selected.
            SetButtonState();
            // Compared as description text, so only an exact match with that enum description
            // marks the entry as 4-stroke for the second parse.
            _isMan4Stroke = excitationFile.DataFormat == EnumHelper.Description(DataFormatEnum.MANDieselTurbo);
        }

        /// <summary>
        /// Imports a mass-elastic text file. ToolUtility.ReadManEngineFile extracts engine type,
        /// crank throw and cylinder count by ref, and a non-empty return marks the file as valid. A
        /// valid file is stored with only its original bytes, the grid is reloaded and the new
        /// entry made current; otherwise an information box is shown and nothing is stored.
        /// </summary>
        private void AddMassElasticFile(string fileToImport)
        {
            FileInfo currentFile = new FileInfo(fileToImport);
            string engineType = string.Empty;
            string crankThrow = string.Empty;
            string cylinder = string.Empty;
            if (!string.IsNullOrEmpty(ToolUtility.ReadManEngineFile(fileToImport, ref engineType, ref crankThrow, ref cylinder)))
            {
                IMANMassElasticFile massElasticFile = ServiceContainer.Current.GetObject<IMANMassElasticFile>();
                massElasticFile.CrankThrow = crankThrow;
                massElasticFile.Cylinders = cylinder;
                massElasticFile.EngineType = engineType;
                massElasticFile.LastModifiedDate = DateTime.Now;
                massElasticFile.LastModifiedBy = Environment.UserName.ToUpper();
                // DataFormat is a fixed string, while crankpin bore and firing ID start as N/A and
                // can be edited in the grid.
                massElasticFile.DataFormat = @"MAN Diesel & Turbo";
                massElasticFile.CrankpinBore = "N/A";
                massElasticFile.FiringId = "N/A";
                massElasticFile.FileName = currentFile.Name;
                massElasticFile.FileType = "MANMassElasticFile";

                using (StreamReader fileContent = currentFile.OpenText())
                {
                    rtfMAN.Text = fileContent.ReadToEnd();
                    fileContent.Close();
                }

                string massElasticText = rtfMAN.Text;
                byte[] massElasticBytes = Encoding.Default.GetBytes(massElasticText);

                // store data
                this._massElasticLibrary.AddFile(massElasticFile, massElasticBytes, null);

                // Refresh library
                massElasticLibraryBindingSource.ResetBindings(false);
                RefreshMasselasticFilesLib();

                // Highlight the added file as current
                var position = _massElasticLibrary?.Files?.Cast<IMANMassElasticFile>().Where(file => file.ID != null).Select(file => file.ID)
                .ToList().IndexOf(massElasticFile.ID);
                // Same index lookup as in AddExcitationFile, over the reloaded mass-elastic list.
                massElasticLibraryBindingSource.CurrencyManager.Position = position.Value;
                SetButtonState();
            }
            else
            {
                MessageBox.Show(@"Incorrect MAN Dieselport engine file", @"Information",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        // Delete button - All
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Current is cast without a null check; SetButtonState enables this button only when
            // Current is non-null and a row is selected.
            IEngineExcitationFile file = (IEngineExcitationFile)engineLibraryBindingSource.Current;
            if (MessageBox.Show(@"Delete data for file engine type """ + file.EngineType + @"""?", @"Delete File", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Each excitation entry has two stored IDs, ID and IDOriginal, and both are
                // deleted; the row is then removed from the grid locally without reloading the
                // library.
                _engineLibrary.DeleteFile(file.ID);
                _engineLibrary.DeleteFile(file.IDOriginal);
                engineLibraryBindingSource.RemoveCurrent();
                BackgroundSaving.Save("Admin Engine Excitation File - Delete File", file, SavingType.Delete);
            }

            SetButtonState();
        }

        // Participant grid - Engine Library tool
        private void dgvEngineLibrary_SelectionChanged(object sender, EventArgs e)
        {
            // No selected row, no current item, or either stored ID still Guid.Empty clears both
            // previews, because an entry needs both IDs to load its two payloads.
            IEngineExcitationFile file = (IEngineExcitationFile)engineLibraryBindingSource.Current;
            if (dgvEngineLibrary.SelectedRows.Count < 1 || file == null || file.ID == Guid.Empty || file.IDOriginal == Guid.Empty)
            {
                rtbPreview.Text = null;
                rtbConverted.Text = null;
                SetButtonState();
                return;
            }

            // The original payload is decoded with Encoding.Default, matching how it was stored; a
            // null result leaves the previous original text in the box.
            byte[] fileContent = _engineLibrary.ExportOriginalFileContent(file);
            if (fileContent != null)
            {
                string contentText = Encoding.Default.GetString(fileContent);
                rtbPreview.Text = contentText;
            }

            // The converted payload is deserialized into the shared _excitation, which the exports
            // and the converted preview then use; if this throws, the exception is ignored and the
            // converted box keeps its previous text.
            try
            {
                Stream excitation = _engineLibrary.ExportNauticusFileContent(file);
                _excitation = ObjectXMLSerializer<Excitation>.Load(excitation);
                rtbConverted.Text = Excitation.PreviewConvertedData(_excitation);
            }
            catch (Exception)
            {
            }

            SetButtonState();
        }
        #endregion

        /// <summary>
        /// Shared rule for toolbar state on all three tabs: every delete and export button is
        /// turned off, then each pair is turned back on only if its binding source has a current
        /// item and its grid has at least one selected row. The add, delete, export and selection
        /// handlers call it, so the buttons follow the current selection.
        /// </summary>
        private void SetButtonState()
        {
            // Disable everything...
            btnDelete.Enabled = false;
            btnExport1.Enabled = false;
            btnDeleteMAN.Enabled = false;
            btnExportMAN.Enabled = false;
            btnDeleteCrankshaft.Enabled = false;
            btnExportCrankshaft.Enabled = false;

            // ... enable context specific after analyzing current context
            if (((IEngineExcitationFile)engineLibraryBindingSource.Current) != null && dgvEngineLibrary.SelectedRows.Count > 0)
            {
                btnDelete.Enabled = true;
                btnExport1.Enabled = true;
            }

            if (((IMANMassElasticFile)massElasticLibraryBindingSource.Current) != null && dgvMassElasticLibrary.SelectedRows.Count > 0)
            {
                btnDeleteMAN.Enabled = true;
                btnExportMAN.Enabled = true;
            }

            if (((ICrankShaftFile)crankshaftLibraryBindingSource.Current) != null && dgvCrankshaftLibrary.SelectedRows.Count > 0)
            {
                btnDeleteCrankshaft.Enabled = true;
                btnExportCrankshaft.Enabled = true;
            }
        }

        /// <summary>
        /// Sorts the excitation grid by the clicked column. A click on the same column as last time
        /// flips the direction and a click on a new column sorts ascending; example: Engine type
        /// gives 1, Engine type again gives -1, then Mark gives 1. The sorted copy is written back
        /// into the same list object and both the binding source and the grid are rebound so the
        /// rows redraw in the new order.
        /// </summary>
        private void dgvEngineLibrary_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Sort the list of files according to current sorting requirement
            var files = (List<IEngineExcitationFile>)engineLibraryBindingSource.DataSource;
            _excitationFileSortDirection = _excitationFileSortColumn == e.ColumnIndex ? -_excitationFileSortDirection : 1;
            _excitationFileSortColumn = e.ColumnIndex;
            // ToList makes a copy to sort, so the clear-and-refill below can keep the list
            // instance that the binding source holds.
            var filesToSort = files.ToList();

            if (dgvEngineLibrary.Columns[e.ColumnIndex] == colDataFormat)
            {
                // String comparisons call CompareTo on the first item's value, so a null in a
                // sorted text column throws; the CellValueChanged handlers replace nulls with
                // empty strings in editable fields. List.Sort is not stable, so rows with equal
                // keys may change order between clicks.
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.DataFormat.CompareTo(t2.DataFormat));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineType)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.EngineType.CompareTo(t2.EngineType));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineMark)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.EngineMark.CompareTo(t2.EngineMark));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineFamily)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.EngineFamily.CompareTo(t2.EngineFamily));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colFiringType)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.FiringType.CompareTo(t2.FiringType));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colFuelMode)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.FuelMode.CompareTo(t2.FuelMode));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == colSavedBy)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.LastModifiedBy.CompareTo(t2.LastModifiedBy));
            }
            else if (dgvEngineLibrary.Columns[e.ColumnIndex] == ColSaveDate)
            {
                filesToSort.Sort((t1, t2) => _excitationFileSortDirection * t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            }

            files.Clear();
            files.AddRange(filesToSort);

            // Assigning null first makes each rebinding a real change of data source, since the
            // list instance is the same as before.
            engineLibraryBindingSource.DataSource = null;
            engineLibraryBindingSource.DataSource = files;
            dgvEngineLibrary.DataSource = null;
            dgvEngineLibrary.DataSource = engineLibraryBindingSource;

            dgvEngineLibrary.Invalidate();
        }

        /// <summary>
        /// Writes an in-grid edit of mark, family or type back to the database through UpdateFile,
        /// after replacing nulls in those three fields with empty strings and stamping the
        /// modification time and user. The excitation grid's other columns are read-only, so these
        /// three are the only editable ones.
        /// </summary>
        private void dgvEngineLibrary_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Due to problems with null pointer an empty string will have to be stored instead in case of null for some columns
            if (dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineMark || dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineFamily ||
                dgvEngineLibrary.Columns[e.ColumnIndex] == colEngineType)
            {
                // The binding source's current item is the row that holds the edited cell.
                IEngineExcitationFile engineExcitationFile = (IEngineExcitationFile)engineLibraryBindingSource.Current;
                if (engineExcitationFile.EngineFamily == null)
                {
                    engineExcitationFile.EngineFamily = string.Empty;
                }

                if (engineExcitationFile.EngineMark == null)
                {
                    engineExcitationFile.EngineMark = string.Empty;
                }

                if (engineExcitationFile.EngineType == null)
                {
                    engineExcitationFile.EngineType = string.Empty;
                }

                engineExcitationFile.LastModifiedDate = DateTime.Now;
                engineExcitationFile.LastModifiedBy = Environment.UserName;
                _engineLibrary.UpdateFile(engineExcitationFile);
            }
        }

        /// <summary>
        /// Accepts only file drops, shown as a copy; anything else gets no effect, so no DragDrop
        /// is raised for it.
        /// </summary>
        private void dgvEngineLibrary_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Drop import runs the same two-pass parse as btnAdd_Click, but it neither resets the
        /// grid's current cell nor stores the import folder.
        /// </summary>
        private void dgvEngineLibrary_DragDrop(object sender, DragEventArgs e)
        {
            ToolUtility.SupportedExciationFileFormat.Clear();
            ToolUtility.SupportedExciationFileFormat.Add(new MANBWExcitationFile());
            ToolUtility.SupportedExciationFileFormat.Add(new NauticusExcitationFile());
            ToolUtility.SupportedExciationFileFormat.Add(new MeasuredExcitationFile());
            ToolUtility.SupportedExciationFileFormat.Add(new WartsilaSwitzerlandExcitationFile());
            ToolUtility.SupportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(_normalFiringPartInMan4Strokes));

            // Only the first path in the dropped array is imported; any further files in the same
            // drop are ignored.
            string fileToImport = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
            _isMANDataInWartislaFormat = false;
            if (ToolUtility.CheckExcitationFile(fileToImport, ref this._excitation, ref _engineMaker, ref _isMANDataInWartislaFormat))
            {
                AddExcitationFile(fileToImport, _engineMaker);
            }

            if (_isMan4Stroke && !_isMANDataInWartislaFormat)
            {
                ToolUtility.SupportedExciationFileFormat.Clear();
                ToolUtility.SupportedExciationFileFormat.Add(new MANBw4StrokeExcitaitionFile(!_normalFiringPartInMan4Strokes));

                if (ToolUtility.CheckExcitationFile(fileToImport, ref this._excitation, ref _engineMaker, ref _isMANDataInWartislaFormat))
                {
                    AddExcitationFile(fileToImport, _engineMaker);
                }
            }
        }

        /// <summary>
        /// Exports the current entry as XML: the stored converted payload is deserialized into
        /// _excitation and re-serialized to the chosen path by ExportExcitationData, so the file
        /// written is the Excitation object's XML form rather than a byte copy of the stored data.
        /// </summary>
        private void xMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEngineExcitationFile file = (IEngineExcitationFile)engineLibraryBindingSource.Current;

            if (file == null)
            {
                // Should never happen
                SetButtonState();
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = @"XML Files (*.xml)|*.xml",
                OverwritePrompt = true,
                Title = @"Save Nauticus Torsional Vibration excitation data"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;

                Stream excitation = _engineLibrary.ExportNauticusFileContent(file);
                _excitation = ObjectXMLSerializer<Excitation>.Load(excitation);
                ExportExcitationData(fileName);
                MessageBox.Show(@"Excitation file saved to: " + fileName, @"Export excitation file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            SetButtonState();
        }

        /// <summary>
        /// Writes the stored original text of the current entry to the chosen .txt file, decoded
        /// with Encoding.Default and written through a StreamWriter, which encodes as UTF-8 by
        /// default.
        /// </summary>
        private void originalFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEngineExcitationFile file = (IEngineExcitationFile)engineLibraryBindingSource.Current;

            if (file == null)
            {
                // Should never happen
                SetButtonState();
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = @"Text file(*.txt)|*.txt",
                OverwritePrompt = true,
                Title = @"Save Nauticus Torsional Vibration excitation data"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;
                Stream excitation = _engineLibrary.ExportNauticusFileContent(file);
                // _excitation is reloaded from the converted payload here too, so the shared
                // object follows the exported entry.
                _excitation = ObjectXMLSerializer<Excitation>.Load(excitation);

                byte[] fileContent = _engineLibrary.ExportOriginalFileContent(file);
                if (fileContent != null)
                {
                    string contentText = Encoding.Default.GetString(fileContent);
                    using (StreamWriter outputFile = new StreamWriter(saveFileDialog.FileName))
                    {
                        outputFile.Write(contentText);
                    }
                }

                MessageBox.Show(@"Excitation file saved to: " + fileName, @"Export excitation file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            SetButtonState();
        }

        /// <summary>
        /// Writes the current entry in the general text format: the converted payload is
        /// deserialized into _excitation, and the text from Excitation.PreviewConvertedData, the
        /// same text as the converted preview tab, is saved.
        /// </summary>
        private void nauticusGeneralFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEngineExcitationFile file = (IEngineExcitationFile)engineLibraryBindingSource.Current;

            if (file == null)
            {
                // Should never happen
                SetButtonState();
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = @"Text file(*.txt)|*.txt",
                OverwritePrompt = true,
                Title = @"Save Nauticus Torsional Vibration excitation data"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;
                Stream excitation = _engineLibrary.ExportNauticusFileContent(file);
                _excitation = ObjectXMLSerializer<Excitation>.Load(excitation);

                string contentText = Excitation.PreviewConvertedData(_excitation);
                using (StreamWriter outputFile = new StreamWriter(saveFileDialog.FileName))
                {
                    outputFile.Write(contentText);
                }

                MessageBox.Show(@"Excitation file saved to: " + fileName, @"Export excitation file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            SetButtonState();
        }

        #region Mass-elastic library

        #region Button handlers
        /// <summary>
        /// Lets the user pick one mass-elastic file, imports it through AddMassElasticFile and
        /// remembers its folder for the next dialog whether or not the import succeeded.
        /// </summary>
        private void btnAddMan_Click(object sender, EventArgs e)
        {
            // Need to "reset selection". Otherwise, the selection cursor in the library will highlight different files at any time
            dgvMassElasticLibrary.CurrentCell = null;

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = @"Open MAN mass elastic file",
                DefaultExt = "txt",
                Filter = @"All Files (*.*)|*.*|TXT files (*.txt)|*.txt",
                Multiselect = false
            };

            openFileDialog.RestoreDirectory = true;
            if (Directory.Exists(Settings.Default.EngineMassElasticPath))
                openFileDialog.InitialDirectory = Settings.Default.EngineMassElasticPath;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openFileDialog);

                string fileToImport = openFileDialog.FileName;

                AddMassElasticFile(fileToImport);

                Settings.Default.EngineMassElasticPath = Path.GetDirectoryName(fileToImport);
            }
        }

        /// <summary>
        /// Deletes the current mass-elastic entry after confirmation; unlike excitation entries it
        /// has one stored ID. The row is removed from the grid locally, without reloading the
        /// library.
        /// </summary>
        private void btnDeleteMAN_Click(object sender, EventArgs e)
        {
            IMANMassElasticFile file = (IMANMassElasticFile)massElasticLibraryBindingSource.Current;
            if (MessageBox.Show(@"Delete data for file engine type """ + file.EngineType + @"""?", @"Delete File", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _massElasticLibrary.DeleteFile(file.ID);
                massElasticLibraryBindingSource.RemoveCurrent();
                BackgroundSaving.Save("Admin Engine Mass Elastic File - Delete File", file, SavingType.Delete);
            }

            SetButtonState();
        }

        /// <summary>
        /// Writes the stored original text of the current mass-elastic entry to the chosen .txt
        /// file; these entries have no converted payload to offer.
        /// </summary>
        private void btnExportMAN_Click(object sender, EventArgs e)
        {
            IMANMassElasticFile file = (IMANMassElasticFile)massElasticLibraryBindingSource.Current;

            if (file == null)
            {
                // Should never happen
                SetButtonState();
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = @"Text file(*.txt)|*.txt",
                OverwritePrompt = true,
                Title = @"Save Nauticus Torsional Vibration excitation data"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;


                byte[] fileContent = _massElasticLibrary.ExportOriginalFileContent(file);
                if (fileContent != null)
                {
                    string contentText = Encoding.Default.GetString(fileContent);
                    using (StreamWriter outputFile = new StreamWriter(saveFileDialog.FileName))
                    {
                        outputFile.Write(contentText);
                    }
                }

                MessageBox.Show(@"Excitation file saved to: " + fileName, @"Export excitation file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            SetButtonState();
        }
        #endregion

        /// <summary>
        /// Shows the selected entry's stored text in the mass-elastic preview, decoded with
        /// Encoding.Default to match AddMassElasticFile; no selected row, no current item or an
        /// empty ID clears the preview.
        /// </summary>
        private void dgvMassElasticLibrary_SelectionChanged(object sender, EventArgs e)
        {
            IMANMassElasticFile file = (IMANMassElasticFile)massElasticLibraryBindingSource.Current;
            if (dgvMassElasticLibrary.SelectedRows.Count < 1 || file == null || file.ID == Guid.Empty)
            {
                rtfMAN.Text = null;
                SetButtonState();
                return;
            }

            byte[] fileContent = _massElasticLibrary.ExportOriginalFileContent(file);
            if (fileContent != null)
            {
                string contentText = Encoding.Default.GetString(fileContent);
                rtfMAN.Text = contentText;
            }

            SetButtonState();
        }

        private void dgvMassElasticLibrary_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Imports only the first dropped file; unlike btnAddMan_Click it neither resets the grid's
        /// current cell nor stores the folder.
        /// </summary>
        private void dgvMassElasticLibrary_DragDrop(object sender, DragEventArgs e)
        {
            string fileToImport = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
            AddMassElasticFile(fileToImport);
        }

        /// <summary>
        /// Handles edits in any of the six editable mass-elastic columns: null text fields of the
        /// current entry, FileType included, become empty strings, time and user are stamped and
        /// the entry is saved through UpdateFile, which also keeps the sort comparisons away from
        /// null values.
        /// </summary>
        private void dgvMassElasticLibrary_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Due to problems with null pointer an empty string will have to be stored instead in case of null for some columns
            if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colDataFormatMAN || dgvMassElasticLibrary.Columns[e.ColumnIndex] == colEngineTypeMAN ||
                dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCrankThrowMAN || dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCrankPinMAN ||
                dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCylindersMAN || dgvMassElasticLibrary.Columns[e.ColumnIndex] == colFiringIdMAN)
            {
                IMANMassElasticFile massFile = (IMANMassElasticFile)massElasticLibraryBindingSource.Current;
                if (massFile.EngineType == null)
                {
                    massFile.EngineType = string.Empty;
                }

                if (massFile.FileType == null)
                {
                    massFile.FileType = string.Empty;
                }

                if (massFile.DataFormat == null)
                {
                    massFile.DataFormat = string.Empty;
                }

                if (massFile.CrankpinBore == null)
                {
                    massFile.CrankpinBore = string.Empty;
                }

                if (massFile.CrankThrow == null)
                {
                    massFile.CrankThrow = string.Empty;
                }

                if (massFile.Cylinders == null)
                {
                    massFile.Cylinders = string.Empty;
                }

                if (massFile.FiringId == null)
                {
                    massFile.FiringId = string.Empty;
                }

                massFile.LastModifiedDate = DateTime.Now;
                massFile.LastModifiedBy = Environment.UserName;
                _massElasticLibrary.UpdateFile(massFile);
            }
        }

        /// <summary>
        /// Same toggle rule and rebind steps as the excitation grid sort, applied over the nine
        /// mass-elastic columns.
        /// </summary>
        private void dgvMassElasticLibrary_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Sort the list of files according to current sorting requirement
            var files = (List<IMANMassElasticFile>)massElasticLibraryBindingSource.DataSource;
            _massElasticFileSortDirection = _massElasticFileSortColumn == e.ColumnIndex ? -_massElasticFileSortDirection : 1;
            _massElasticFileSortColumn = e.ColumnIndex;
            var filesToSort = files.ToList();

            if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colDataFormatMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.DataFormat.CompareTo(t2.DataFormat));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colEngineTypeMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.EngineType.CompareTo(t2.EngineType));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCrankThrowMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.CrankThrow.CompareTo(t2.CrankThrow));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCrankPinMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.CrankpinBore.CompareTo(t2.CrankpinBore));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colCylindersMAN)
            {
                // Cylinders, crank throw and the other columns are strings, so they sort as text:
                // "12" comes before "6" in ascending order.
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.Cylinders.CompareTo(t2.Cylinders));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colFiringIdMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.FiringId.CompareTo(t2.FiringId));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colFileNameMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.FileName.CompareTo(t2.FileName));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colSavedByMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.LastModifiedBy.CompareTo(t2.LastModifiedBy));
            }
            else if (dgvMassElasticLibrary.Columns[e.ColumnIndex] == colSavedDateMAN)
            {
                filesToSort.Sort((t1, t2) => _massElasticFileSortDirection * t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            }

            files.Clear();
            files.AddRange(filesToSort);

            massElasticLibraryBindingSource.DataSource = null;
            massElasticLibraryBindingSource.DataSource = files;
            dgvMassElasticLibrary.DataSource = null;
            dgvMassElasticLibrary.DataSource = massElasticLibraryBindingSource;

            dgvMassElasticLibrary.Invalidate();
        }
        #endregion

        #region Refresh
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshExcitationFilesLib();
        }

        /// <summary>
        /// Reloads the excitation library synchronously on the UI thread and rebinds: the binding
        /// source gets a freshly copied list and the grid is detached and reattached. The refresh
        /// button stays disabled while this runs.
        /// </summary>
        private void RefreshExcitationFilesLib()
        {
            btnRefresh.Enabled = false;

            _engineLibrary?.GetFilesFromDataBase();
            // Nulling before reassigning makes the binding source and grid drop the old list even
            // when the new one has the same items.
            engineLibraryBindingSource.DataSource = null;
            engineLibraryBindingSource.DataSource = _engineLibrary?.Files?.Cast<IEngineExcitationFile>().ToList();
            dgvEngineLibrary.DataSource = null;
            dgvEngineLibrary.DataSource = engineLibraryBindingSource;

            dgvEngineLibrary.Invalidate();

            btnRefresh.Enabled = true;
        }

        #endregion

        #region Mass-elastic library

        private void btnRefreshMAN_Click(object sender, EventArgs e)
        {
            RefreshMasselasticFilesLib();
        }

        /// <summary>
        /// Same synchronous reload and rebind as RefreshExcitationFilesLib, for the mass-elastic
        /// library.
        /// </summary>
        private void RefreshMasselasticFilesLib()
        {
            btnRefreshMAN.Enabled = false;

            _massElasticLibrary?.GetFilesFromDataBase();
            massElasticLibraryBindingSource.DataSource = null;
            massElasticLibraryBindingSource.DataSource = _massElasticLibrary?.Files?.Cast<IMANMassElasticFile>().ToList();
            dgvMassElasticLibrary.DataSource = null;
            dgvMassElasticLibrary.DataSource = massElasticLibraryBindingSource;

            dgvMassElasticLibrary.Invalidate();

            btnRefreshMAN.Enabled = true;
        }
        #endregion


        #region Crank shaft
        private void btnRefreshCrankshaft_Click(object sender, EventArgs e)
        {
            RefreshCrankshaftFilesLib();
        }

        /// <summary>
        /// Same reload as the other two, except that the grid is detached before the new list is
        /// assigned to the binding source, so the grid is not bound while the source changes.
        /// </summary>
        private void RefreshCrankshaftFilesLib()
        {
            btnRefreshCrankshaft.Enabled = false;

            _crankShaftLibrary?.GetFilesFromDataBase();
            crankshaftLibraryBindingSource.DataSource = null;
            dgvCrankshaftLibrary.DataSource = null;
            crankshaftLibraryBindingSource.DataSource = _crankShaftLibrary?.Files?.Cast<ICrankShaftFile>().ToList();
            dgvCrankshaftLibrary.DataSource = crankshaftLibraryBindingSource;

            dgvCrankshaftLibrary.Invalidate();

            btnRefreshCrankshaft.Enabled = true;
        }
        #endregion

        #region Button handlers
        /// <summary>
        /// Lets the user pick one crankshaft file, imports it through AddCrankshaftFile and
        /// remembers its folder; XML is the default filter here, unlike the other two add dialogs.
        /// </summary>
        private void btnAddCrankshaft_Click(object sender, EventArgs e)
        {
            // Need to "reset selection". Otherwise, the selection cursor in the library will highlight different files at any time
            dgvCrankshaftLibrary.CurrentCell = null;

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = @"Open Crankshaft file",
                DefaultExt = "xml",
                Filter = @"XML files (*.xml)|*.xml|All files (*.*)|*.*",
                Multiselect = false
            };
            openFileDialog.RestoreDirectory = true;
            if (Directory.Exists(Settings.Default.CrankshaftPath))
                openFileDialog.InitialDirectory = Settings.Default.CrankshaftPath;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openFileDialog);

                string fileToImport = openFileDialog.FileName;
                AddCrankshaftFile(fileToImport);

                Settings.Default.CrankshaftPath = Path.GetDirectoryName(fileToImport);
            }
        }

        /// <summary>
        /// Builds _crankShaftModel from the given file name via GetCurrentCrankhaftModel, repairs
        /// its internal references and shaft properties, and draws it in the 3D view fitted to the
        /// window. If the loader returns null, the first property access throws, and
        /// AddCrankshaftFile reports that as an invalid file.
        /// </summary>
        private void CreateCrankShaftDataModel(string fileToImport)
        {
            _crankShaftModel = GetCurrentCrankhaftModel(fileToImport);
            // IsSerializing stays true while references and properties are fixed and the model is
            // drawn, and is set back to false only after RefreshModel.
            _crankShaftModel.IsSerializing = true;
            _crankShaftModel.FixCircularReferencesAfterDeSerialize();
            _crankShaftModel.UpdateShaftProperties(false);

            RefreshModel(true);
            _crankShaftModel.IsSerializing = false;
        }

        /// <summary>
        /// Rebuilds the 3D scene in shaftModeller from _crankShaftModel, fitting it to the window
        /// when asked, and then unpauses the view, which the designer creates paused.
        /// </summary>
        private void RefreshModel(bool fitInWindow)
        {
            ModelUtilities.BuildModel(
                shaftModeller, _crankShaftModel, true, fitInWindow, true, true);
            shaftModeller.Pause = false;
        }

        /// <summary>
        ///     Get the data model from the xml file
        /// </summary>
        /// <param name="fileToImport"></param>
        /// <returns></returns>
        public static DataModel GetCurrentCrankhaftModel(string fileToImport)
        {
            // A null argument returns null without touching the disk.
            if (fileToImport != null)
            {
                DataModel currentModel;
                try
                {
                    // DataConvertManager.UpdateXmlDocument returns an updated XmlDocument for the
                    // file under the given application name, and that result overwrites the file
                    // in place before it is deserialized, so loading also rewrites the file on
                    // disk.
                    XmlDocument xmlDoc = DataConvertManager.UpdateXmlDocument(fileToImport, "Shaft Alignment");

                    // The file is made writable and deleted first, so xmlDoc.Save can replace it
                    // even if it was read-only.
                    if (File.Exists(fileToImport))
                    {
                        FileVisitor.MakeFileWritable(fileToImport);
                        File.Delete(fileToImport);
                    }

                    xmlDoc.Save(fileToImport);

                    currentModel = ObjectXMLSerializer<DataModel>.Load(fileToImport);
                }
                // if file is old, error on deserialize
                catch (Exception)
                {
                    // Any failure while updating, rewriting or loading yields null rather than an
                    // exception.
                    currentModel = null;
                }

                return currentModel;
            }

            return null;
        }

        /// <summary>
        /// Checks the file by building and drawing its model first; only after that is its text
        /// stored as a new crankshaft entry with no converted payload, the grid reloaded and the
        /// entry made current. Any exception in these steps ends in the same invalid-format
        /// message.
        /// </summary>
        private void AddCrankshaftFile(string fileToImport)
        {
            try
            {
                // GetCurrentCrankhaftModel rewrites the file, so the text read below is the
                // updated XML, not the file as it was before import.
                CreateCrankShaftDataModel(fileToImport);

                FileInfo currentFile = new FileInfo(fileToImport);
                string  crankshaftType = string.Empty;

                ICrankShaftFile crankshaftFile = ServiceContainer.Current.GetObject<ICrankShaftFile>();
                crankshaftFile.LastModifiedBy = Environment.UserName.ToUpper();
                crankshaftFile.LastModifiedDate = DateTime.Now;
                // Type and drawing number start empty and are filled in by editing the grid.
                crankshaftFile.CrankShaftType = crankshaftType;
                crankshaftFile.DrawingNo = string.Empty;
                crankshaftFile.FileName = currentFile.Name;
                crankshaftFile.FileType = "CrankShaftFile";
                string contentText = string.Empty;
                using (StreamReader fileContent = currentFile.OpenText())
                {
                    contentText = fileContent.ReadToEnd();
                    fileContent.Close();
                }

                byte[] fileContentByte = Encoding.Default.GetBytes(contentText);

                this._crankShaftLibrary.AddFile(crankshaftFile, fileContentByte, null);

                // Refresh library
                crankshaftLibraryBindingSource.ResetBindings(false);
                RefreshCrankshaftFilesLib();

                // Highlight the added file as current
                var position = _crankShaftLibrary?.Files?.Cast<ICrankShaftFile>().Where(file => file.ID != null).Select(file => file.ID).ToList()
                .IndexOf(crankshaftFile.ID);
                crankshaftLibraryBindingSource.CurrencyManager.Position = position.Value;
                SetButtonState();
            }
            catch (Exception)
            {
                MessageBox.Show(@"The file does not contain a valid format for Crankshaft file.", @"Add Crankshaft", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion

        /// <summary>
        ///     Selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCrankshaft_SelectionChanged(object sender, EventArgs e)
        {
            // Skipped while the column-sort handler has binding suspended, so the model is not
            // rebuilt for intermediate positions of the re-sorted list.
            if (crankshaftLibraryBindingSource.IsBindingSuspended) return;

            ICrankShaftFile file = (ICrankShaftFile)crankshaftLibraryBindingSource.Current;
            // No selected row, no current item or an empty ID clears the 3D view.
            if (dgvCrankshaftLibrary.SelectedRows.Count < 1 || file == null || file.ID == Guid.Empty)
            {
                shaftModeller.Reset();
                SetButtonState();
                return;
            }

            string contentText = Encoding.UTF8.GetString(_crankShaftLibrary.ExportOriginalFileContent(file));
            if (contentText != null)
            {
                CreateCrankShaftDataModel(contentText);
            }

            SetButtonState();
        }

        /// <summary>
        /// Saves an in-grid edit of type, file name or drawing number after replacing nulls in
        /// those fields with empty strings and stamping time and user; unlike the other two
        /// handlers it returns early when there is no current item. The file-name column is
        /// read-only, so edits come from the other two.
        /// </summary>
        private void dgvCrankshaftLibrary_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Due to problems with null pointer an empty string will have to be stored instead in case of null for some columns
            if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colTypeCrankshaft || dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colFileNameCrankshaft ||
                dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colDrawingNoCrankShaft)
            {
                ICrankShaftFile crankshaftFile = (ICrankShaftFile)crankshaftLibraryBindingSource.Current;
                if (crankshaftFile == null)
                {
                    return;
                }

                if (crankshaftFile.CrankShaftType == null)
                {
                    crankshaftFile.CrankShaftType = string.Empty;
                }

                if (crankshaftFile.FileName == null)
                {
                    crankshaftFile.FileName = string.Empty;
                }

                if (crankshaftFile.DrawingNo == null)
                {
                    crankshaftFile.DrawingNo = string.Empty;
                }

                crankshaftFile.LastModifiedDate = DateTime.Now;
                crankshaftFile.LastModifiedBy = Environment.UserName;
                _crankShaftLibrary.UpdateFile(crankshaftFile);
            }
        }

        #region Button handlers
        /// <summary>
        /// Same confirm, delete and remove sequence as the mass-elastic delete, keyed on the single
        /// stored ID; the prompt shows the crankshaft type, which is empty until edited in the
        /// grid.
        /// </summary>
        private void btnDeleteCrankshaft_Click(object sender, EventArgs e)
        {
            ICrankShaftFile file = (ICrankShaftFile)crankshaftLibraryBindingSource.Current;
            if (MessageBox.Show(@"Delete data for crank shaft type """ + file.CrankShaftType + @"""?", @"Delete File", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _crankShaftLibrary.DeleteFile(file.ID);
                crankshaftLibraryBindingSource.RemoveCurrent();
                BackgroundSaving.Save("Admin Engine Crankshaft File - Delete File", file, SavingType.Delete);
            }

            SetButtonState();
        }

        /// <summary>
        /// Unlike the other exports, the library writes the stored original content straight to the
        /// chosen path through the two-argument ExportOriginalFileContent, with no decoding in this
        /// control.
        /// </summary>
        private void btnExportCrankshaft_Click(object sender, EventArgs e)
        {
            ICrankShaftFile file = (ICrankShaftFile)crankshaftLibraryBindingSource.Current;

            if (file == null)
            {
                // Should never happen
                SetButtonState();
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = @"XML file(*.xml)|*.xml",
                OverwritePrompt = true,
                Title = @"Save Crankshaft model data"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;

                _crankShaftLibrary.ExportOriginalFileContent(file, fileName);
                MessageBox.Show(@"Crankshaft file saved to: " + fileName, @"Export crankshaft file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            SetButtonState();
        }
        #endregion

        /// <summary>
        /// On each hover event, the tooltip text, the jack or temporary-support condition list and
        /// the composite-model position are computed from _crankShaftModel and the event data and
        /// handed to the view.
        /// </summary>
        private void shaftModeller_MouseOver(object sender, ShaftModellerEventArgs e)
        {
            shaftModeller.ToolTipContent = ShaftGraphicModelConnector.GetTooltipContent(_crankShaftModel, e);
            shaftModeller.JackOrTempsupportConditionsList = ShaftGraphicModelConnector.GetJackOrTempsupportConditionsList(_crankShaftModel, e);
            shaftModeller.CompositeModelPosition = ShaftGraphicModelConnector.CompositeModelPosition(_crankShaftModel, e);
        }

        /// <summary>
        ///     Sorting by crank shaft data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCrankshaftLibrary_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Binding is suspended during the sort so dgvCrankshaft_SelectionChanged, which checks
            // IsBindingSuspended, does not rebuild the 3D model while the list is rearranged.
            crankshaftLibraryBindingSource.SuspendBinding();

            // Sort the list of files according to current sorting requirement
            var files = (List<ICrankShaftFile>)crankshaftLibraryBindingSource.DataSource;
            // Same toggle rule as the other grids: the same column flips the sign, a new column
            // starts again at 1.
            _crankshaftFileSortDirection = _crankshaftFileSortColumn == e.ColumnIndex ? -_crankshaftFileSortDirection : 1;
            _crankshaftFileSortColumn = e.ColumnIndex;
            var filesToSort = files.ToList();

            if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colTypeCrankshaft)
            {
                filesToSort.Sort((t1, t2) => _crankshaftFileSortDirection * t1.CrankShaftType.CompareTo(t2.CrankShaftType));
            }
            else if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colFileNameCrankshaft)
            {
                filesToSort.Sort((t1, t2) => _crankshaftFileSortDirection * t1.FileName.CompareTo(t2.FileName));
            }
            else if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colDrawingNoCrankShaft)
            {
                filesToSort.Sort((t1, t2) => _crankshaftFileSortDirection * t1.DrawingNo.CompareTo(t2.DrawingNo));
            }
            else if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colModifiedByCrankshaft)
            {
                filesToSort.Sort((t1, t2) => _crankshaftFileSortDirection * t1.LastModifiedBy.CompareTo(t2.LastModifiedBy));
            }
            else if (dgvCrankshaftLibrary.Columns[e.ColumnIndex] == colModifiedDateCrankshaft)
            {
                filesToSort.Sort((t1, t2) => _crankshaftFileSortDirection * t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            }

            files.Clear();
            files.AddRange(filesToSort);

            // DataSource is cleared before ResumeBinding and set after it, so binding resumes on
            // an empty source and the sorted list arrives as a new data source; the grid keeps its
            // binding source and is not rebound here.
            crankshaftLibraryBindingSource.DataSource = null;
            crankshaftLibraryBindingSource.ResumeBinding();
            crankshaftLibraryBindingSource.DataSource = files;
        }

        #region Disposal
        /// <summary>
        /// Disposes the designer container, which owns the three binding sources, before the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: a heading label above a three-tab control, each tab holding a toolbar
        /// over a horizontal split with the library grid on top and its preview below. It wires the
        /// sort, drag-and-drop and most click handlers as well as the workers' DoWork and
        /// RunWorkerCompleted handlers; the excitation grid's SelectionChanged and its add and
        /// delete clicks are wired elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdminEngineExcitation));
            rtbPreview = new RichTextBox();
            rtbConverted = new RichTextBox();
            dsWorkflow1 = new DSWorkflow();
            dgvEngineLibrary = new NMCPDataGridView();
            colDataFormat = new DataGridViewTextBoxColumn();
            colEngineType = new DataGridViewTextBoxColumn();
            colEngineMark = new DataGridViewTextBoxColumn();
            colEngineFamily = new DataGridViewTextBoxColumn();
            colFiringType = new DataGridViewTextBoxColumn();
            colFuelMode = new DataGridViewTextBoxColumn();
            colSavedBy = new DataGridViewTextBoxColumn();
            ColSaveDate = new DataGridViewTextBoxColumn();
            backgroundWorkerTools = new BackgroundWorker();
            toolStrip1 = new ToolStrip();
            btnAdd = new ToolStripButton();
            btnDelete = new ToolStripButton();
            btnExport1 = new ToolStripDropDownButton();
            originalFileToolStripMenuItem = new ToolStripMenuItem();
            nauticusGeneralFormatToolStripMenuItem = new ToolStripMenuItem();
            xMLToolStripMenuItem = new ToolStripMenuItem();
            btnRefresh = new ToolStripButton();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            mainTabControl = new TabControl();
            tabPageHarmonic = new TabPage();
            splitContainerHarmonicComponents = new SplitContainer();
            tabPageMassElasticData = new TabPage();
            splitContainerMassElasticData = new SplitContainer();
            dgvMassElasticLibrary = new NMCPDataGridView();
            colDataFormatMAN = new DataGridViewTextBoxColumn();
            colEngineTypeMAN = new DataGridViewTextBoxColumn();
            colCrankThrowMAN = new DataGridViewTextBoxColumn();
            colCrankPinMAN = new DataGridViewTextBoxColumn();
            colCylindersMAN = new DataGridViewTextBoxColumn();
            colFiringIdMAN = new DataGridViewTextBoxColumn();
            colFileNameMAN = new DataGridViewTextBoxColumn();
            colSavedByMAN = new DataGridViewTextBoxColumn();
            colSavedDateMAN = new DataGridViewTextBoxColumn();
            tabControl3 = new TabControl();
            tabPage5 = new TabPage();
            rtfMAN = new RichTextBox();
            toolStrip2 = new ToolStrip();
            btnAddMan = new ToolStripButton();
            btnDeleteMAN = new ToolStripButton();
            btnExportMAN = new ToolStripButton();
            btnRefreshMAN = new ToolStripButton();
            tabPageCrankshaft = new TabPage();
            splitContainerCrankshaftData = new SplitContainer();
            dgvCrankshaftLibrary = new NMCPDataGridView();
            colTypeCrankshaft = new DataGridViewTextBoxColumn();
            colFileNameCrankshaft = new DataGridViewTextBoxColumn();
            colDrawingNoCrankShaft = new DataGridViewTextBoxColumn();
            colModifiedByCrankshaft = new DataGridViewTextBoxColumn();
            colModifiedDateCrankshaft = new DataGridViewTextBoxColumn();
            tabCrankShaftDrawing = new TabControl();
            tabpageCrankshaftDrawing = new TabPage();
            shaftModeller = new GraphicPanelControl();
            toolStripCrankshaftMenu = new ToolStrip();
            btnAddCrankshaft = new ToolStripButton();
            btnDeleteCrankshaft = new ToolStripButton();
            btnExportCrankshaft = new ToolStripButton();
            btnRefreshCrankshaft = new ToolStripButton();
            bgwElasticMassLibrary = new BackgroundWorker();
            engineLibraryBindingSource = new BindingSource(components);
            massElasticLibraryBindingSource = new BindingSource(components);
            label1 = new Label();
            bgwCrankshaftLibrary = new BackgroundWorker();
            crankshaftLibraryBindingSource = new BindingSource(components);
            ((ISupportInitialize)dsWorkflow1).BeginInit();
            ((ISupportInitialize)dgvEngineLibrary).BeginInit();
            toolStrip1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            mainTabControl.SuspendLayout();
            tabPageHarmonic.SuspendLayout();
            ((ISupportInitialize)splitContainerHarmonicComponents).BeginInit();
            splitContainerHarmonicComponents.Panel1.SuspendLayout();
            splitContainerHarmonicComponents.Panel2.SuspendLayout();
            splitContainerHarmonicComponents.SuspendLayout();
            tabPageMassElasticData.SuspendLayout();
            ((ISupportInitialize)splitContainerMassElasticData).BeginInit();
            splitContainerMassElasticData.Panel1.SuspendLayout();
            splitContainerMassElasticData.Panel2.SuspendLayout();
            splitContainerMassElasticData.SuspendLayout();
            ((ISupportInitialize)dgvMassElasticLibrary).BeginInit();
            tabControl3.SuspendLayout();
            tabPage5.SuspendLayout();
            toolStrip2.SuspendLayout();
            tabPageCrankshaft.SuspendLayout();
            ((ISupportInitialize)splitContainerCrankshaftData).BeginInit();
            splitContainerCrankshaftData.Panel1.SuspendLayout();
            splitContainerCrankshaftData.Panel2.SuspendLayout();
            splitContainerCrankshaftData.SuspendLayout();
            ((ISupportInitialize)dgvCrankshaftLibrary).BeginInit();
            tabCrankShaftDrawing.SuspendLayout();
            tabpageCrankshaftDrawing.SuspendLayout();
            toolStripCrankshaftMenu.SuspendLayout();
            ((ISupportInitialize)engineLibraryBindingSource).BeginInit();
            ((ISupportInitialize)massElasticLibraryBindingSource).BeginInit();
            ((ISupportInitialize)crankshaftLibraryBindingSource).BeginInit();
            SuspendLayout();
            // 
            // rtbPreview
            // 
            rtbPreview.BackColor = SystemColors.Window;
            rtbPreview.Dock = DockStyle.Fill;
            rtbPreview.Font = new Font("Courier New", 8.25F);
            rtbPreview.Location = new Point(3, 3);
            rtbPreview.Name = "rtbPreview";
            rtbPreview.ReadOnly = true;
            rtbPreview.Size = new Size(932, 440);
            rtbPreview.TabIndex = 18;
            rtbPreview.Text = "";
            rtbPreview.WordWrap = false;
            // 
            // rtbConverted
            // 
            rtbConverted.BackColor = SystemColors.Window;
            rtbConverted.Dock = DockStyle.Fill;
            rtbConverted.Font = new Font("Courier New", 8.25F);
            rtbConverted.Location = new Point(3, 3);
            rtbConverted.Name = "rtbConverted";
            rtbConverted.ReadOnly = true;
            rtbConverted.Size = new Size(932, 440);
            rtbConverted.TabIndex = 19;
            rtbConverted.Text = "";
            rtbConverted.WordWrap = false;
            // 
            // dsWorkflow1
            // 
            dsWorkflow1.DataSetName = "DSWorkflow";
            dsWorkflow1.Locale = new CultureInfo("nb-NO");
            dsWorkflow1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dgvEngineLibrary
            // 
            dgvEngineLibrary.AllowDrop = true;
            dgvEngineLibrary.AllowUserToAddRows = false;
            dgvEngineLibrary.AllowUserToDeleteRows = false;
            dgvEngineLibrary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvEngineLibrary.BackgroundColor = SystemColors.Window;
            dgvEngineLibrary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvEngineLibrary.Columns.AddRange(new DataGridViewColumn[]
            {
                colDataFormat,
                colEngineType,
                colEngineMark,
                colEngineFamily,
                colFiringType,
                colFuelMode,
                colSavedBy,
                ColSaveDate
            });
            dgvEngineLibrary.Dock = DockStyle.Fill;
            dgvEngineLibrary.Location = new Point(0, 0);
            dgvEngineLibrary.MultiSelect = false;
            dgvEngineLibrary.Name = "dgvEngineLibrary";
            dgvEngineLibrary.RowTemplate.Height = 24;
            dgvEngineLibrary.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvEngineLibrary.Size = new Size(946, 150);
            dgvEngineLibrary.TabIndex = 23;
            dgvEngineLibrary.ColumnHeaderMouseClick += dgvEngineLibrary_ColumnHeaderMouseClick;
            dgvEngineLibrary.DragDrop += dgvEngineLibrary_DragDrop;
            dgvEngineLibrary.DragEnter += dgvEngineLibrary_DragEnter;
            // 
            // colDataFormat
            // 
            colDataFormat.FillWeight = 300F;
            colDataFormat.HeaderText = "Data format";
            colDataFormat.Name = "colDataFormat";
            colDataFormat.ReadOnly = true;
            // 
            // colEngineType
            // 
            colEngineType.FillWeight = 150F;
            colEngineType.HeaderText = "Engine type";
            colEngineType.Name = "colEngineType";
            // 
            // colEngineMark
            // 
            colEngineMark.FillWeight = 250F;
            colEngineMark.HeaderText = "Mark";
            colEngineMark.Name = "colEngineMark";
            // 
            // colEngineFamily
            // 
            colEngineFamily.FillWeight = 150F;
            colEngineFamily.HeaderText = "Family/tier";
            colEngineFamily.Name = "colEngineFamily";
            // 
            // colFiringType
            // 
            colFiringType.FillWeight = 180F;
            colFiringType.HeaderText = "Firing type";
            colFiringType.Name = "colFiringType";
            colFiringType.ReadOnly = true;
            // 
            // colFuelMode
            // 
            colFuelMode.FillWeight = 150F;
            colFuelMode.HeaderText = "Fuel mode";
            colFuelMode.Name = "colFuelMode";
            colFuelMode.ReadOnly = true;
            // 
            // colSavedBy
            // 
            colSavedBy.FillWeight = 200F;
            colSavedBy.HeaderText = "Last modified by";
            colSavedBy.Name = "colSavedBy";
            colSavedBy.ReadOnly = true;
            // 
            // ColSaveDate
            // 
            ColSaveDate.FillWeight = 200F;
            ColSaveDate.HeaderText = "Last modified date";
            ColSaveDate.Name = "ColSaveDate";
            ColSaveDate.ReadOnly = true;
            // 
            // backgroundWorkerTools
            // 
            backgroundWorkerTools.DoWork += backgroundWorkerTools_DoWork;
            backgroundWorkerTools.RunWorkerCompleted += backgroundWorkerTools_RunWorkerCompleted;
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[]
            {
                btnAdd,
                btnDelete,
                btnExport1,
                btnRefresh
            });
            toolStrip1.Location = new Point(3, 3);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(946, 25);
            toolStrip1.TabIndex = 24;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnAdd
            // 
            btnAdd.Image = (Image)resources.GetObject("btnAdd.Image");
            btnAdd.ImageTransparentColor = Color.Magenta;
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(49, 22);
            btnAdd.Text = "Add";
            btnAdd.ToolTipText = "Add";
            // 
            // btnDelete
            // 
            btnDelete.Image = Properties.Resources.Delete_Template;
            btnDelete.ImageTransparentColor = Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(60, 22);
            btnDelete.Text = "Delete";
            btnDelete.ToolTipText = "Delete";
            // 
            // btnExport1
            // 
            btnExport1.DropDownItems.AddRange(new ToolStripItem[]
            {
                originalFileToolStripMenuItem,
                nauticusGeneralFormatToolStripMenuItem,
                xMLToolStripMenuItem
            });
            btnExport1.Image = (Image)resources.GetObject("btnExport1.Image");
            btnExport1.ImageTransparentColor = Color.Magenta;
            btnExport1.Name = "btnExport1";
            btnExport1.Size = new Size(70, 22);
            btnExport1.Text = "Export";
            // 
            // originalFileToolStripMenuItem
            // 
            originalFileToolStripMenuItem.Name = "originalFileToolStripMenuItem";
            originalFileToolStripMenuItem.Size = new Size(202, 22);
            originalFileToolStripMenuItem.Text = "Original file";
            originalFileToolStripMenuItem.Click += originalFileToolStripMenuItem_Click;
            // 
            // nauticusGeneralFormatToolStripMenuItem
            // 
            nauticusGeneralFormatToolStripMenuItem.Name = "nauticusGeneralFormatToolStripMenuItem";
            nauticusGeneralFormatToolStripMenuItem.Size = new Size(202, 22);
            nauticusGeneralFormatToolStripMenuItem.Text = "Nauticus general format";
            nauticusGeneralFormatToolStripMenuItem.Click += nauticusGeneralFormatToolStripMenuItem_Click;
            // 
            // xMLToolStripMenuItem
            // 
            xMLToolStripMenuItem.Name = "xMLToolStripMenuItem";
            xMLToolStripMenuItem.Size = new Size(202, 22);
            xMLToolStripMenuItem.Text = "XML";
            xMLToolStripMenuItem.Click += xMLToolStripMenuItem_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.Alignment = ToolStripItemAlignment.Right;
            btnRefresh.Image = (Image)resources.GetObject("btnRefresh.Image");
            btnRefresh.ImageTransparentColor = Color.Magenta;
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(66, 22);
            btnRefresh.Text = "Refresh";
            btnRefresh.Click += btnRefresh_Click;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(946, 475);
            tabControl1.TabIndex = 25;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(rtbPreview);
            tabPage1.Location = new Point(4, 25);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(938, 446);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Original";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(rtbConverted);
            tabPage2.Location = new Point(4, 25);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(938, 446);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Nauticus";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // mainTabControl
            // 
            mainTabControl.Controls.Add(tabPageHarmonic);
            mainTabControl.Controls.Add(tabPageMassElasticData);
            mainTabControl.Controls.Add(tabPageCrankshaft);
            mainTabControl.Dock = DockStyle.Fill;
            mainTabControl.Location = new Point(0, 18);
            mainTabControl.Name = "mainTabControl";
            mainTabControl.SelectedIndex = 0;
            mainTabControl.Size = new Size(960, 689);
            mainTabControl.TabIndex = 26;
            // 
            // tabPageHarmonic
            // 
            tabPageHarmonic.Controls.Add(splitContainerHarmonicComponents);
            tabPageHarmonic.Controls.Add(toolStrip1);
            tabPageHarmonic.Location = new Point(4, 25);
            tabPageHarmonic.Name = "tabPageHarmonic";
            tabPageHarmonic.Padding = new Padding(3);
            tabPageHarmonic.Size = new Size(952, 660);
            tabPageHarmonic.TabIndex = 0;
            tabPageHarmonic.Text = "Harmonic components";
            tabPageHarmonic.UseVisualStyleBackColor = true;
            // 
            // splitContainerHarmonicComponents
            // 
            splitContainerHarmonicComponents.Dock = DockStyle.Fill;
            splitContainerHarmonicComponents.Location = new Point(3, 28);
            splitContainerHarmonicComponents.Name = "splitContainerHarmonicComponents";
            splitContainerHarmonicComponents.Orientation = Orientation.Horizontal;
            splitContainerHarmonicComponents.Panel1.Controls.Add(dgvEngineLibrary);
            splitContainerHarmonicComponents.Panel1MinSize = 100;
            splitContainerHarmonicComponents.Panel2.Controls.Add(tabControl1);
            splitContainerHarmonicComponents.Panel2MinSize = 100;
            splitContainerHarmonicComponents.Size = new Size(946, 629);
            splitContainerHarmonicComponents.SplitterDistance = 150;
            splitContainerHarmonicComponents.TabIndex = 26;
            // 
            // tabPageMassElasticData
            // 
            tabPageMassElasticData.Controls.Add(splitContainerMassElasticData);
            tabPageMassElasticData.Controls.Add(toolStrip2);
            tabPageMassElasticData.Location = new Point(4, 25);
            tabPageMassElasticData.Name = "tabPageMassElasticData";
            tabPageMassElasticData.Padding = new Padding(3);
            tabPageMassElasticData.Size = new Size(952, 660);
            tabPageMassElasticData.TabIndex = 1;
            tabPageMassElasticData.Text = "Mass-elastic data";
            tabPageMassElasticData.UseVisualStyleBackColor = true;
            // 
            // splitContainerMassElasticData
            // 
            splitContainerMassElasticData.Dock = DockStyle.Fill;
            splitContainerMassElasticData.Location = new Point(3, 28);
            splitContainerMassElasticData.Name = "splitContainerMassElasticData";
            splitContainerMassElasticData.Orientation = Orientation.Horizontal;
            splitContainerMassElasticData.Panel1.Controls.Add(dgvMassElasticLibrary);
            splitContainerMassElasticData.Panel1MinSize = 100;
            splitContainerMassElasticData.Panel2.Controls.Add(tabControl3);
            splitContainerMassElasticData.Panel2MinSize = 100;
            splitContainerMassElasticData.Size = new Size(946, 629);
            splitContainerMassElasticData.SplitterDistance = 150;
            splitContainerMassElasticData.TabIndex = 3;
            // 
            // dgvMassElasticLibrary
            // 
            dgvMassElasticLibrary.AllowDrop = true;
            dgvMassElasticLibrary.AllowUserToAddRows = false;
            dgvMassElasticLibrary.AllowUserToDeleteRows = false;
            dgvMassElasticLibrary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvMassElasticLibrary.BackgroundColor = SystemColors.Window;
            dgvMassElasticLibrary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvMassElasticLibrary.Columns.AddRange(new DataGridViewColumn[]
            {
                colDataFormatMAN,
                colEngineTypeMAN,
                colCrankThrowMAN,
                colCrankPinMAN,
                colCylindersMAN,
                colFiringIdMAN,
                colFileNameMAN,
                colSavedByMAN,
                colSavedDateMAN
            });
            dgvMassElasticLibrary.Dock = DockStyle.Fill;
            dgvMassElasticLibrary.Location = new Point(0, 0);
            dgvMassElasticLibrary.MultiSelect = false;
            dgvMassElasticLibrary.Name = "dgvMassElasticLibrary";
            dgvMassElasticLibrary.RowTemplate.Height = 24;
            dgvMassElasticLibrary.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMassElasticLibrary.Size = new Size(946, 150);
            dgvMassElasticLibrary.TabIndex = 1;
            dgvMassElasticLibrary.ColumnHeaderMouseClick += dgvMassElasticLibrary_ColumnHeaderMouseClick;
            dgvMassElasticLibrary.SelectionChanged += dgvMassElasticLibrary_SelectionChanged;
            dgvMassElasticLibrary.DragDrop += dgvMassElasticLibrary_DragDrop;
            dgvMassElasticLibrary.DragEnter += dgvMassElasticLibrary_DragEnter;
            // 
            // colDataFormatMAN
            // 
            colDataFormatMAN.HeaderText = "Data format";
            colDataFormatMAN.Name = "colDataFormatMAN";
            // 
            // colEngineTypeMAN
            // 
            colEngineTypeMAN.HeaderText = "Engine type";
            colEngineTypeMAN.Name = "colEngineTypeMAN";
            // 
            // colCrankThrowMAN
            // 
            colCrankThrowMAN.HeaderText = "Crank throw";
            colCrankThrowMAN.Name = "colCrankThrowMAN";
            // 
            // colCrankPinMAN
            // 
            colCrankPinMAN.HeaderText = "Crankpin bore";
            colCrankPinMAN.Name = "colCrankPinMAN";
            // 
            // colCylindersMAN
            // 
            colCylindersMAN.HeaderText = "Cylinders";
            colCylindersMAN.Name = "colCylindersMAN";
            // 
            // colFiringIdMAN
            // 
            colFiringIdMAN.HeaderText = "Firing ID";
            colFiringIdMAN.Name = "colFiringIdMAN";
            // 
            // colFileNameMAN
            // 
            colFileNameMAN.HeaderText = "File name";
            colFileNameMAN.Name = "colFileNameMAN";
            colFileNameMAN.ReadOnly = true;
            // 
            // colSavedByMAN
            // 
            colSavedByMAN.HeaderText = "Last modified by";
            colSavedByMAN.Name = "colSavedByMAN";
            colSavedByMAN.ReadOnly = true;
            // 
            // colSavedDateMAN
            // 
            colSavedDateMAN.HeaderText = "Last modified date";
            colSavedDateMAN.Name = "colSavedDateMAN";
            colSavedDateMAN.ReadOnly = true;
            // 
            // tabControl3
            // 
            tabControl3.Controls.Add(tabPage5);
            tabControl3.Dock = DockStyle.Fill;
            tabControl3.Location = new Point(0, 0);
            tabControl3.Name = "tabControl3";
            tabControl3.SelectedIndex = 0;
            tabControl3.Size = new Size(946, 475);
            tabControl3.TabIndex = 2;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(rtfMAN);
            tabPage5.Location = new Point(4, 25);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new Padding(3);
            tabPage5.Size = new Size(938, 446);
            tabPage5.TabIndex = 0;
            tabPage5.Text = "Original";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // rtfMAN
            // 
            rtfMAN.BackColor = SystemColors.Window;
            rtfMAN.Dock = DockStyle.Fill;
            rtfMAN.Font = new Font("Courier New", 8.25F);
            rtfMAN.ForeColor = SystemColors.WindowText;
            rtfMAN.Location = new Point(3, 3);
            rtfMAN.Name = "rtfMAN";
            rtfMAN.ReadOnly = true;
            rtfMAN.Size = new Size(932, 440);
            rtfMAN.TabIndex = 0;
            rtfMAN.Text = "";
            // 
            // toolStrip2
            // 
            toolStrip2.Items.AddRange(new ToolStripItem[]
            {
                btnAddMan,
                btnDeleteMAN,
                btnExportMAN,
                btnRefreshMAN
            });
            toolStrip2.Location = new Point(3, 3);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Size = new Size(946, 25);
            toolStrip2.TabIndex = 0;
            toolStrip2.Text = "toolStrip2";
            // 
            // btnAddMan
            // 
            btnAddMan.Image = (Image)resources.GetObject("btnAddMan.Image");
            btnAddMan.ImageTransparentColor = Color.Magenta;
            btnAddMan.Name = "btnAddMan";
            btnAddMan.Size = new Size(49, 22);
            btnAddMan.Text = "Add";
            btnAddMan.Click += btnAddMan_Click;
            // 
            // btnDeleteMAN
            // 
            btnDeleteMAN.Image = Properties.Resources.Delete_Template;
            btnDeleteMAN.ImageTransparentColor = Color.Magenta;
            btnDeleteMAN.Name = "btnDeleteMAN";
            btnDeleteMAN.Size = new Size(60, 22);
            btnDeleteMAN.Text = "Delete";
            btnDeleteMAN.Click += btnDeleteMAN_Click;
            // 
            // btnExportMAN
            // 
            btnExportMAN.Image = (Image)resources.GetObject("btnExportMAN.Image");
            btnExportMAN.ImageTransparentColor = Color.Magenta;
            btnExportMAN.Name = "btnExportMAN";
            btnExportMAN.Size = new Size(61, 22);
            btnExportMAN.Text = "Export";
            btnExportMAN.Click += btnExportMAN_Click;
            // 
            // btnRefreshMAN
            // 
            btnRefreshMAN.Alignment = ToolStripItemAlignment.Right;
            btnRefreshMAN.Image = (Image)resources.GetObject("btnRefreshMAN.Image");
            btnRefreshMAN.ImageTransparentColor = Color.Magenta;
            btnRefreshMAN.Name = "btnRefreshMAN";
            btnRefreshMAN.Size = new Size(66, 22);
            btnRefreshMAN.Text = "Refresh";
            btnRefreshMAN.Click += btnRefreshMAN_Click;
            // 
            // tabPageCrankshaft
            // 
            tabPageCrankshaft.Controls.Add(splitContainerCrankshaftData);
            tabPageCrankshaft.Controls.Add(toolStripCrankshaftMenu);
            tabPageCrankshaft.Location = new Point(4, 25);
            tabPageCrankshaft.Name = "tabPageCrankshaft";
            tabPageCrankshaft.Size = new Size(952, 660);
            tabPageCrankshaft.TabIndex = 2;
            tabPageCrankshaft.Text = "Crankshaft data";
            tabPageCrankshaft.UseVisualStyleBackColor = true;
            // 
            // splitContainerCrankshaftData
            // 
            splitContainerCrankshaftData.Dock = DockStyle.Fill;
            splitContainerCrankshaftData.Location = new Point(0, 25);
            splitContainerCrankshaftData.Name = "splitContainerCrankshaftData";
            splitContainerCrankshaftData.Orientation = Orientation.Horizontal;
            splitContainerCrankshaftData.Panel1.Controls.Add(dgvCrankshaftLibrary);
            splitContainerCrankshaftData.Panel1MinSize = 100;
            splitContainerCrankshaftData.Panel2.Controls.Add(tabCrankShaftDrawing);
            splitContainerCrankshaftData.Panel2MinSize = 100;
            splitContainerCrankshaftData.Size = new Size(952, 635);
            splitContainerCrankshaftData.SplitterDistance = 150;
            splitContainerCrankshaftData.TabIndex = 4;
            // 
            // dgvCrankshaftLibrary
            // 
            dgvCrankshaftLibrary.AllowDrop = true;
            dgvCrankshaftLibrary.AllowUserToAddRows = false;
            dgvCrankshaftLibrary.AllowUserToDeleteRows = false;
            dgvCrankshaftLibrary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCrankshaftLibrary.BackgroundColor = SystemColors.Window;
            dgvCrankshaftLibrary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvCrankshaftLibrary.Columns.AddRange(new DataGridViewColumn[]
            {
                colTypeCrankshaft,
                colFileNameCrankshaft,
                colDrawingNoCrankShaft,
                colModifiedByCrankshaft,
                colModifiedDateCrankshaft
            });
            dgvCrankshaftLibrary.Dock = DockStyle.Fill;
            dgvCrankshaftLibrary.Location = new Point(0, 0);
            dgvCrankshaftLibrary.MultiSelect = false;
            dgvCrankshaftLibrary.Name = "dgvCrankshaftLibrary";
            dgvCrankshaftLibrary.RowTemplate.Height = 24;
            dgvCrankshaftLibrary.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCrankshaftLibrary.Size = new Size(952, 150);
            dgvCrankshaftLibrary.TabIndex = 2;
            dgvCrankshaftLibrary.ColumnHeaderMouseClick += dgvCrankshaftLibrary_ColumnHeaderMouseClick;
            dgvCrankshaftLibrary.SelectionChanged += dgvCrankshaft_SelectionChanged;
            // 
            // colTypeCrankshaft
            // 
            colTypeCrankshaft.HeaderText = "Crankshaft type";
            colTypeCrankshaft.Name = "colTypeCrankshaft";
            // 
            // colFileNameCrankshaft
            // 
            colFileNameCrankshaft.HeaderText = "File name";
            colFileNameCrankshaft.Name = "colFileNameCrankshaft";
            colFileNameCrankshaft.ReadOnly = true;
            // 
            // colDrawingNoCrankShaft
            // 
            colDrawingNoCrankShaft.HeaderText = "Drawing no.";
            colDrawingNoCrankShaft.Name = "colDrawingNoCrankShaft";
            // 
            // colModifiedByCrankshaft
            // 
            colModifiedByCrankshaft.HeaderText = "Last modified by";
            colModifiedByCrankshaft.Name = "colModifiedByCrankshaft";
            colModifiedByCrankshaft.ReadOnly = true;
            // 
            // colModifiedDateCrankshaft
            // 
            colModifiedDateCrankshaft.HeaderText = "Last modified date";
            colModifiedDateCrankshaft.Name = "colModifiedDateCrankshaft";
            colModifiedDateCrankshaft.ReadOnly = true;
            // 
            // tabCrankShaftDrawing
            // 
            tabCrankShaftDrawing.Controls.Add(tabpageCrankshaftDrawing);
            tabCrankShaftDrawing.Dock = DockStyle.Fill;
            tabCrankShaftDrawing.Location = new Point(0, 0);
            tabCrankShaftDrawing.Name = "tabCrankShaftDrawing";
            tabCrankShaftDrawing.SelectedIndex = 0;
            tabCrankShaftDrawing.Size = new Size(952, 481);
            tabCrankShaftDrawing.TabIndex = 3;
            // 
            // tabpageCrankshaftDrawing
            // 
            tabpageCrankshaftDrawing.Controls.Add(shaftModeller);
            tabpageCrankshaftDrawing.Location = new Point(4, 25);
            tabpageCrankshaftDrawing.Name = "tabpageCrankshaftDrawing";
            tabpageCrankshaftDrawing.Padding = new Padding(3);
            tabpageCrankshaftDrawing.Size = new Size(944, 452);
            tabpageCrankshaftDrawing.TabIndex = 1;
            tabpageCrankshaftDrawing.Text = "Crankshaft drawing";
            tabpageCrankshaftDrawing.UseVisualStyleBackColor = true;
            // 
            // shaftModeller
            // 
            shaftModeller.BackColor = Color.White;
            shaftModeller.BorderStyle = BorderStyle.Fixed3D;
            shaftModeller.CompositeModelPosition = null;
            shaftModeller.CurrentFilterMode = default(SelectFilterMode);
            shaftModeller.Dock = DockStyle.Fill;
            shaftModeller.DragX = 0D;
            shaftModeller.DrawAxis = false;
            shaftModeller.IsShowToolTip = false;
            shaftModeller.JackOrTempsupportConditionsList = null;
            shaftModeller.Location = new Point(3, 3);
            shaftModeller.MeasureStart = new Guid("00000000-0000-0000-0000-000000000000");
            shaftModeller.Name = "shaftModeller";
            shaftModeller.Pause = true;
            shaftModeller.RotationAngleZ = 0D;
            shaftModeller.ShowContextMenu = false;
            shaftModeller.ShowCoordinateSystem = true;
            shaftModeller.ShowViewCube = true;
            shaftModeller.Size = new Size(938, 446);
            shaftModeller.TabIndex = 6;
            shaftModeller.ToolTipContent = null;
            // 
            // toolStripCrankshaftMenu
            // 
            toolStripCrankshaftMenu.Items.AddRange(new ToolStripItem[]
            {
                btnAddCrankshaft,
                btnDeleteCrankshaft,
                btnExportCrankshaft,
                btnRefreshCrankshaft
            });
            toolStripCrankshaftMenu.Location = new Point(0, 0);
            toolStripCrankshaftMenu.Name = "toolStripCrankshaftMenu";
            toolStripCrankshaftMenu.Size = new Size(952, 25);
            toolStripCrankshaftMenu.TabIndex = 1;
            toolStripCrankshaftMenu.Text = "toolStrip3";
            // 
            // btnAddCrankshaft
            // 
            btnAddCrankshaft.Image = (Image)resources.GetObject("btnAddCrankshaft.Image");
            btnAddCrankshaft.ImageTransparentColor = Color.Magenta;
            btnAddCrankshaft.Name = "btnAddCrankshaft";
            btnAddCrankshaft.Size = new Size(49, 22);
            btnAddCrankshaft.Text = "Add";
            btnAddCrankshaft.Click += btnAddCrankshaft_Click;
            // 
            // btnDeleteCrankshaft
            // 
            btnDeleteCrankshaft.Image = Properties.Resources.Delete_Template;
            btnDeleteCrankshaft.ImageTransparentColor = Color.Magenta;
            btnDeleteCrankshaft.Name = "btnDeleteCrankshaft";
            btnDeleteCrankshaft.Size = new Size(60, 22);
            btnDeleteCrankshaft.Text = "Delete";
            btnDeleteCrankshaft.Click += btnDeleteCrankshaft_Click;
            // 
            // btnExportCrankshaft
            // 
            btnExportCrankshaft.Image = (Image)resources.GetObject("btnExportCrankshaft.Image");
            btnExportCrankshaft.ImageTransparentColor = Color.Magenta;
            btnExportCrankshaft.Name = "btnExportCrankshaft";
            btnExportCrankshaft.Size = new Size(61, 22);
            btnExportCrankshaft.Text = "Export";
            btnExportCrankshaft.Click += btnExportCrankshaft_Click;
            // 
            // btnRefreshCrankshaft
            // 
            btnRefreshCrankshaft.Alignment = ToolStripItemAlignment.Right;
            btnRefreshCrankshaft.Image = (Image)resources.GetObject("btnRefreshCrankshaft.Image");
            btnRefreshCrankshaft.ImageTransparentColor = Color.Magenta;
            btnRefreshCrankshaft.Name = "btnRefreshCrankshaft";
            btnRefreshCrankshaft.Size = new Size(66, 22);
            btnRefreshCrankshaft.Text = "Refresh";
            btnRefreshCrankshaft.Click += btnRefreshCrankshaft_Click;
            // 
            // bgwElasticMassLibrary
            // 
            bgwElasticMassLibrary.DoWork += bgwElasticMassLibrary_DoWork;
            bgwElasticMassLibrary.RunWorkerCompleted += bgwElasticMassLibrary_RunWorkerCompleted;
            // 
            // engineLibraryBindingSource
            // 
            engineLibraryBindingSource.DataSource = typeof(IEngineExcitationFile);
            // 
            // massElasticLibraryBindingSource
            // 
            massElasticLibraryBindingSource.DataSource = typeof(IMANMassElasticFile);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Top;
            label1.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Size = new Size(435, 18);
            label1.TabIndex = 27;
            label1.Text = "Library for diesel engine excitation and mass-elastic data";
            // 
            // bgwCrankshaftLibrary
            // 
            bgwCrankshaftLibrary.DoWork += bgwCrankshaft_DoWork;
            bgwCrankshaftLibrary.RunWorkerCompleted += bgwCrankshaft_RunWorkerCompleted;
            // 
            // crankshaftLibraryBindingSource
            // 
            crankshaftLibraryBindingSource.DataSource = typeof(ICrankShaftFile);
            // 
            // AdminEngineExcitation
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoScrollMinSize = new Size(949, 702);
            Controls.Add(mainTabControl);
            Controls.Add(label1);
            Font = new Font("Tahoma", 9.75F);
            Margin = new Padding(3, 4, 3, 4);
            Name = "AdminEngineExcitation";
            Size = new Size(960, 707);
            ((ISupportInitialize)dsWorkflow1).EndInit();
            ((ISupportInitialize)dgvEngineLibrary).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            mainTabControl.ResumeLayout(false);
            tabPageHarmonic.ResumeLayout(false);
            tabPageHarmonic.PerformLayout();
            splitContainerHarmonicComponents.Panel1.ResumeLayout(false);
            splitContainerHarmonicComponents.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerHarmonicComponents).EndInit();
            splitContainerHarmonicComponents.ResumeLayout(false);
            tabPageMassElasticData.ResumeLayout(false);
            tabPageMassElasticData.PerformLayout();
            splitContainerMassElasticData.Panel1.ResumeLayout(false);
            splitContainerMassElasticData.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerMassElasticData).EndInit();
            splitContainerMassElasticData.ResumeLayout(false);
            ((ISupportInitialize)dgvMassElasticLibrary).EndInit();
            tabControl3.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            tabPageCrankshaft.ResumeLayout(false);
            tabPageCrankshaft.PerformLayout();
            splitContainerCrankshaftData.Panel1.ResumeLayout(false);
            splitContainerCrankshaftData.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerCrankshaftData).EndInit();
            splitContainerCrankshaftData.ResumeLayout(false);
            ((ISupportInitialize)dgvCrankshaftLibrary).EndInit();
            tabCrankShaftDrawing.ResumeLayout(false);
            tabpageCrankshaftDrawing.ResumeLayout(false);
            toolStripCrankshaftMenu.ResumeLayout(false);
            toolStripCrankshaftMenu.PerformLayout();
            ((ISupportInitialize)engineLibraryBindingSource).EndInit();
            ((ISupportInitialize)massElasticLibraryBindingSource).EndInit();
            ((ISupportInitialize)crankshaftLibraryBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
