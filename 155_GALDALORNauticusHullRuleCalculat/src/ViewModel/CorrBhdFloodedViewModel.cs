/*
 * Backs a grid of corrugated-bulkhead flooded calculations stored in the CorrBhdFlooded table of
 * the dataset shared through MainViewModel. Column events on that table normalise mXPos against
 * the ship's frame table. They also copy flange thickness to web thickness for rows that are not
 * built up, and clear the result columns right of mInfo when an input to its left changes.
 * Calculate clears the results of the selected rows, or of all rows, then runs the model on a
 * worker thread and posts completion back to the captured UI context. Construction must happen on
 * a thread that has a SynchronizationContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using log4net;
using GALDALOR.Commons.Plugin.Commands;
using System.Data;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel {
    /// <summary>
    /// Row data comes from the dataset held by MainViewModel, and the tc display flag comes from
    /// its options, so neither is stored in this class.
    /// </summary>
    public class CorrBhdFloodedViewModel : ViewModelBase, IColorResultsVM, IReportableViewModel {
        public List<KeyValuePair<int, string>> PosLev1List { get; private set; }
        /// <summary>
        /// Created in Init as a CorrBhdFloodedCalc bound to the main view model's rule client and
        /// ship; Calculate hands it to the background runner.
        /// </summary>
        private  GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcBase _model;
        private readonly MainViewModel _mainViewModel;
        internal GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS Dataset { get; private set; }
        /// <summary>
        /// Builds a new two-item list on every get.
        /// </summary>
        public List<String> SteelTypeList { get { return new List<String>() { "Standard", "Stainless" }; } }

        /// <summary>
        /// Static, so all instances share it; each Init overwrites it with the context of the
        /// thread that built the latest instance, and runner_CalculationsDone posts through it.
        /// </summary>
        private static SynchronizationContext _syncContext; // my syncronizer

        #region !Data members for view bindings

        Visibility _buttonCrossSectionDataVisibility = Visibility.Hidden;
        private double _columnWidth = 120;
        /// <summary>
        /// Assigned by CurrentCalc and, after a grid-based Calculate, set to the last selected row
        /// view.
        /// </summary>
        private object _curRowView;
        #endregion !Data members for view bindings

        #region !Data members for commands

        protected RelayCommand _calculateCommand;
        protected RelayCommand _ShowDetailResultsCommand;
        protected RelayCommand _reportCommand;
        protected RelayCommand _addNew;
        private Visibility _detailsVisibility = Visibility.Collapsed;
        /// <summary>
        /// Star height of the details pane: 0 while collapsed and 4 while ShowDetails has it
        /// visible.
        /// </summary>
        private GridLength _detailsHeight = new GridLength(0, GridUnitType.Star);
        private bool _debugMode = false;

        #endregion !Data members for commands


        /// <summary>
        /// Dataset is copied once here, while the other members read _mainViewModel.Dataset
        /// directly each time.
        /// </summary>
        public CorrBhdFloodedViewModel(MainViewModel mainViewModel) {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());

            _mainViewModel = mainViewModel;
            Dataset = _mainViewModel.Dataset;

            Init();
        }

        private void Init() {
            // The context captured here is where the calculation-done callback is marshalled back
            // to, so this must run on the UI thread.
            _syncContext = SynchronizationContext.Current; // stash it

            // Without a context the completion callback would have nowhere to post, so
            // construction fails outright.
            if (_syncContext == null) {
                throw new Exception("No SynchronizationContext!");
            }

            // ColumnChanging sees the current value beside the proposed one, which the
            // clear-results check needs; ColumnChanged handles follow-up copies after the value is
            // stored.
            _mainViewModel.Dataset.CorrBhdFlooded.ColumnChanging += CorBhdFloodedTable_ColumnChanging;
            _mainViewModel.Dataset.CorrBhdFlooded.ColumnChanged += CorrBhdFlooded_ColumnChanged;


            _model = new Model.CorrBhdCalc.CorrBhdFloodedCalc(_mainViewModel.RuleClient) { Ship = _mainViewModel.Ship };

            // Turns the tc columns on when any row already holds a tc value, so existing tc data
            // is not hidden.
            if (Any_tc_Values())
                Show_tc = true;
        }

        internal MainViewModel mainViewModel {
            get { return _mainViewModel; }
        }

        private void CorrBhdFlooded_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e) {
            // Skipped while the table reports itself as not initialised.
            if (!e.Column.Table.IsInitialized)
                return;
            switch (e.Column.ColumnName) {
                // For a row that is not built up, web thickness mirrors flange thickness; e.g.
                // setting mLow_tf to 12 also sets mLow_tw to 12, and that write raises
                // ColumnChanging again for mLow_tw.
                case "mLow_tf":
                    if (!(bool)e.Row["mIsBuiltUp"])
                        e.Row["mLow_tw"] = e.ProposedValue;
                    break;
                case "mMid_tf":
                    if (!(bool)e.Row["mIsBuiltUp"])
                        e.Row["mMid_tw"] = e.ProposedValue;
                    break;
                case "mUpp_tf":
                    if (!(bool)e.Row["mIsBuiltUp"])
                        e.Row["mUpp_tw"] = e.ProposedValue;
                    break;
                // Switching a row back to not built up resets all three web thicknesses to the
                // current flange values at once.
                case "mIsBuiltUp":
                    if (!(bool)e.Row["mIsBuiltUp"]) {
                        e.Row["mLow_tw"] = e.Row["mLow_tf"];
                        e.Row["mMid_tw"] = e.Row["mMid_tf"];
                        e.Row["mUpp_tw"] = e.Row["mUpp_tf"];
                    }
                    break;

                // A tc edit can change whether the tc option may be switched off, so the view
                // re-reads Show_tc_Enabled.
                case "mLow_tc":
                case "mMid_tc":
                case "mUpp_tc":
                    OnPropertyChanged("Show_tc_Enabled");
                    break;
            }
        }

        /// <summary>
        /// Runs before the value is stored, so ProposedValue can still be rewritten here.
        /// </summary>
        private void CorBhdFloodedTable_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e) {
            if (e.Column.ColumnName == "mXPos") {
                string fullString;
                double proposedXposMM;
                string errorString;
                // The frame table parses the typed position. On failure the error text replaces
                // the typed value; on success the expanded form replaces it if different. The
                // millimetre out value is written to mXPosMM either way.
                if (!_mainViewModel.Ship.FrameTable.TryEvaluateXPosString((e.ProposedValue as string), out fullString, out proposedXposMM, out errorString)) {
                    e.ProposedValue = errorString;
                }
                else {
                    if(fullString != (e.ProposedValue as string)) {
                        e.ProposedValue = fullString;
                    }
                }
                e.Row["mXPosMM"] = proposedXposMM;
            }

            // Called for every column, including mXPos after its text was rewritten above.
            ClearResultDataIfValueAbovemInfoChanged(e);
        }

        /// <summary>
        /// Columns after mInfo hold results; a real change to any column before it makes the row's
        /// stored results stale.
        /// </summary>
        private void ClearResultDataIfValueAbovemInfoChanged(DataColumnChangeEventArgs e) {
            if (!e.Column.Table.IsInitialized)
                return;

            var row = e.Row as PressCalcDS.CorrBhdFloodedRow;
            if(row == null) { return; }

            if (IsCsrh && CsrhResultFieldsDoesNotContainData(row))
                return;

            var idxOfColChanged = _mainViewModel.Dataset.CorrBhdFlooded.Columns.IndexOf(e.Column);
            var idxOfInfoColumn = _mainViewModel.Dataset.CorrBhdFlooded.Columns.IndexOf("mInfo");
            var curVal = e.Row[e.Column];
            // Compared as strings, so an unchanged value re-entered is not a change. E.g. with
            // mInfo at index 20, editing column 5 from 10 to 11 clears results, editing column 25
            // does not, and a column not found gives -1 and is ignored.
            var needsReCalculating = 0 <= idxOfColChanged && idxOfColChanged < idxOfInfoColumn && e.ProposedValue.ToString() != curVal.ToString();
            if (needsReCalculating) {
                // BeginEdit/EndEdit group the DBNull writes into one row edit.
                row.BeginEdit();
                ClearResults(row);
                row.EndEdit();
            }
        }

        private bool CsrhResultFieldsDoesNotContainData(PressCalcDS.CorrBhdFloodedRow row) {
            return false;
        }

        /// <summary>
        /// Sets every column after mInfo to DBNull; e.g. with 30 columns and mInfo at index 20,
        /// columns 21 to 29 are cleared. A null row is ignored. If mInfo is absent, IndexOf gives
        /// -1 and the loop starts at column 0.
        /// </summary>
        internal static void ClearResults(PressCalcDS.CorrBhdFloodedRow row) {
            if (row == null) { return; }

            var idxInfoColumn = row.Table.Columns.IndexOf("mInfo");
            for (int i = idxInfoColumn + 1; i < row.Table.Columns.Count; i++) {
                row[i] = Convert.DBNull;
            }
        }

        #region --- Interface for IResultsViewModel

        public PressCalcBase CalcBase { get { return _model; } }
        /// <summary>
        /// Default view of the shared table, or null when the main view model has no dataset.
        /// </summary>
        public DataView Calculations {
            get {
                if (_mainViewModel.Dataset == null)
                    return null;
                return _mainViewModel.Dataset.CorrBhdFlooded.DefaultView;
            }
        }

        public bool IsCsrh {
            get {
                return _mainViewModel.IsCsrh;
            }
        }
        public bool IsCsrhBulk {
            get {
                return _mainViewModel.IsCsrhBulk;
            }
        }
        /// <summary>
        /// Write-only; an unchanged value is ignored.
        /// </summary>
        public Object CurrentCalc {
            set {
                if (value == _curRowView)
                    return;

                _curRowView = value;
            }
        }
        #endregion --- Interface for IResultsViewModel

        #region --- Calculate
        public ICommand CalculateCommand {
            get {
                if (_calculateCommand == null) {
                    _calculateCommand = new RelayCommand(param => this.Calculate(param),
                                                         param => this.CanCalculate(param));
                }
                return _calculateCommand;
            }
        }

        /// <summary>
        /// Acts only if the model accepts the dataset. With a DataGrid parameter, only the selected
        /// rows are cleared, and a filter such as CorrBhdFlooded_Id ='3' OR CorrBhdFlooded_Id ='7'
        /// limits the runner to them. Otherwise every row in the view is cleared and an empty
        /// filter is passed.
        /// </summary>
        public void Calculate(object parameter) {
            string rowFilter = "";
            if (_model.CanExecute(_mainViewModel.Dataset)) {
                // The cursor is reset in runner_CalculationsDone.
                Mouse.OverrideCursor = Cursors.Wait;
                var dataGrid = parameter as DataGrid;
                if (dataGrid != null) {
                    List<DataRowView> selectedColumns = SelectedColumns(dataGrid);
                    if (!selectedColumns.Any())
                        return;

                    var x = new List<string>();
                    foreach (DataRowView rowView in selectedColumns) {
                        rowView.BeginEdit();
                        ClearResults(rowView.Row as PressCalcDS.CorrBhdFloodedRow);
                        rowView.EndEdit();
                        x.Add("CorrBhdFlooded_Id ='" + (rowView.Row as PressCalcDS.CorrBhdFloodedRow).CorrBhdFlooded_Id + "'");
                    }
                    rowFilter = string.Join(" OR ", x);
                    _curRowView = selectedColumns.Last();
                }
                else {
                    foreach (DataRowView rowView in Calculations) {
                        rowView.BeginEdit();
                        ClearResults(rowView.Row as PressCalcDS.CorrBhdFloodedRow);
                        rowView.EndEdit();
                    }
                }

                // Lets bindings redraw the cleared results before the worker starts.
                OnPropertyChanged("Calculations");

                BackgroundExecuter runner = new BackgroundExecuter(_model, _mainViewModel.Dataset) {
                    RowFilter = rowFilter
                };
                // Subscribed before the thread starts, so the done event cannot fire before a
                // handler is attached.
                runner.CalculationsDone += runner_CalculationsDone;

                Thread backgroundThread = new Thread(runner.Run);
                backgroundThread.Start();
                while ((backgroundThread.ThreadState & ThreadState.Unstarted) != 0); // Wait for startup
                Thread.Sleep(1);

                IsRunning = backgroundThread.IsAlive;
                OnPropertyChanged("IsRunning");
            }
        }

        /// <summary>
        /// Raised on the worker thread. UI state and the cursor must be changed on the UI thread,
        /// so the work is posted to the captured context. InvalidateRequerySuggested makes the
        /// commands re-evaluate CanExecute now that IsRunning is false.
        /// </summary>
        private void runner_CalculationsDone(object sender, EventArgs e) {
            _syncContext.Post(new SendOrPostCallback(arg => {
                IsRunning = false;
                OnPropertyChanged("IsRunning");
                CommandManager.InvalidateRequerySuggested();
                Mouse.OverrideCursor = null;
            }), e);
        }

        /// <summary>
        /// Blocked during a run. A non-null parameter must be a DataGrid with at least one selected
        /// row; with no parameter, the view needs rows and the model must accept the dataset.
        /// </summary>
        public bool CanCalculate(object parameter) {
            if (IsRunning) return false;

            if (parameter != null) {
                var dataGrid = parameter as DataGrid;
                return dataGrid != null && SelectedColumns(dataGrid).Any();
            }
            
                return Calculations.Count > 0 && _model.CanExecute(_mainViewModel.Dataset);
    }
        #endregion --- Calculate

        #region --- Detailed calculations
        public ICommand ShowDetailResultsCommand {
            get {
                if (_ShowDetailResultsCommand == null) {
                    _ShowDetailResultsCommand = new RelayCommand(param => this.ShowDetailResults(param),
                                                         param => this.CanShowDetailResults(param));
                }
                return _ShowDetailResultsCommand;
            }
        }

        /// <summary>
        /// Does nothing; CanShowDetailResults returns false, so the bound control stays disabled.
        /// </summary>
        public void ShowDetailResults(object parameter) {
            return;
        }

        public bool CanShowDetailResults(object parameter) {
            return false;
        }
        #endregion --- Detailed calculations

        #region --- Report
        public ICommand ReportCommand {
            get {
                if (_reportCommand == null) {
                    _reportCommand = new RelayCommand(param => this.Report(param),
                                                         param => this.CanReport(param));
                }
                return _reportCommand;
            }
        }

    /// <summary>
    /// Acts only for a DataGridWithPaste. Deleted rows are skipped because their current values
    /// cannot be read.
    /// </summary>
    public void Report(object parameter) {
      if (!(parameter is DataGridWithPaste))
        return;

      var dataGrid = parameter as DataGridWithPaste;

      try {
        var table = Calculations.Table;
        var rows = new List<Dictionary<string, object>>();
        for (var i = 0; i < table.Rows.Count; i++) {
          if (table.Rows[i].RowState == DataRowState.Deleted)
            continue;
          var row = new Dictionary<string, object>();
          rows.Add(row);
          for (var j = 0; j < table.Columns.Count; j++) {
            object id = "";
            int vid;
            // A cell that does not parse as an integer, DBNull included, gives 0 for the material
            // lookup.
            if (!int.TryParse(table.Rows[i].ItemArray[j].ToString(), out vid))
              vid = 0;
            switch (table.Columns[j].ColumnName) {
              case "mMaterialId":
              case "mMaterialIdForPlate":
              case "mMaterialIdUpper":
              case "mMaterialIdMid":
              case "mMaterialIdLow":
                // Material id columns are replaced by names from MaterialList, and compartment id
                // columns by names from CsisCompList matched on the cell text. Both fall back to
                // "not specified".
                id = Utils.GetValue(mainViewModel.MaterialList, vid, "not specified");
                break;

              case "mComp2OID":
              case "mComp1OID":
                id = Utils.GetValue(mainViewModel.CsisCompList,
                                    table.Rows[i].ItemArray[j].ToString(), "not specified");
                break;

              default:
                id = table.Rows[i].ItemArray[j];
                break;
            }
            row.Add(table.Columns[j].ColumnName, id);
          }
        }

        // An empty dump produces no Excel report.
        string strOut = Utils.Dump2String(dataGrid, rows);
        if (!string.IsNullOrEmpty(strOut)) {
          Utils.Report2Excel(strOut,
                             table.TableName,
                             "Corrugated Bulkhead Flooded",
                             mainViewModel.VesselId,
                             mainViewModel.FileName,
                             mainViewModel.Ship.ShipData.RuleCategoryEnum +
                             " " + mainViewModel.Ship.ShipData.RuleEdition);
        }
      }
      catch (Exception ex) {
        // Any failure while building or exporting is logged and shown to the user, not rethrown.
        string errors = Utils.MessagesInException(ex);
        Log.Error(errors);
        MessageBox.Show("Report failed.\n" + errors, "Report");
      }
    }

    public bool CanReport(object parameter) {
            // Not allowed while a run is active or while the view is empty.
            return !IsRunning && Calculations.Count > 0;
        }
        #endregion --- Report

        #region --- Add new

    public ICommand AddNewCommand {
      get {
        if (_addNew == null) {
          _addNew = new RelayCommand(param => this.AddNew(param),
                                     param => this.CanAddNew(param));
        }
        return _addNew;
      }
    }

    /// <summary>
    /// Adds a row with the typed table's defaults; a failure is logged and shown.
    /// </summary>
    public void AddNew(object parameter = null) {
      try {
        var table = mainViewModel.Dataset.CorrBhdFlooded;
        var newCalc = table.NewCorrBhdFloodedRow();
        table.AddCorrBhdFloodedRow(newCalc);
      }
      catch (Exception ex) {
        string errors = Utils.MessagesInException(ex);
        Log.Error(errors);
        MessageBox.Show("Failed to add new calculation.\n" + errors, "AddNew");
      }
    }

    public bool CanAddNew(object parameter) {
      return !IsRunning && mainViewModel.Dataset != null;
    }
    #endregion --- Add new

    #region NA - currently not shown
    public double MaxResult { get; private set; }
    #endregion NA - currently not shown

    /// <summary>
    /// Keeps the main view model's compartments for which IsInside holds at the given x position,
    /// returned in a new list.
    /// </summary>
    internal List<CompInfo> GetCompartments(object xposMM = null) {
      return new List<CompInfo>(_mainViewModel.CsisCompInfoList.Where(item => item.IsInside(xposMM)));
    }
    #region Debugging related

    /// <summary>
    /// The cross-section data button is visible only while debug mode is on.
    /// </summary>
    public bool DebugMode {
      get { return _debugMode; }
      set {
        _debugMode = value;
        if (value) ButtonCrossSectionDataVisibility = Visibility.Visible;
        if (!value) ButtonCrossSectionDataVisibility = Visibility.Hidden;
      }
    }

    public Visibility ButtonCrossSectionDataVisibility {
      get { return _buttonCrossSectionDataVisibility; }
      set {
        _buttonCrossSectionDataVisibility = value;
        OnPropertyChanged("ButtonCrossSectionDataVisibility");
      }
    }
    #endregion

    #region Colors related
    public Brush CorrBhdTextColor { get; set; }
    #endregion Color related

    #region Experimental code

    private string _corrugationDimText;
    /// <summary>
    /// Returns a prompt when nothing has been entered yet.
    /// </summary>
    public string CorrugationDimText {
      get {
        if (String.IsNullOrEmpty(_corrugationDimText))
          return "Click to specify";

        return _corrugationDimText; }
      set {
        _corrugationDimText = value;
        OnPropertyChanged("CorrugationDimText");
      }
    }
    protected RelayCommand _corrBhdPopupCommand;
    private bool _showCorrBhdPopup;
    private string _corrugationDimToolTipText;
    private string _toolTipContent;
    public string CorrugationDimToolTipText {
      get { return _corrugationDimToolTipText; }
      set {
        _corrugationDimToolTipText = value;
        OnPropertyChanged("CorrugationDimToolTipText");
      }
    }
    public ICommand CorrBhdPopupCommand {
      get {
        if (_corrBhdPopupCommand == null) {
          _corrBhdPopupCommand = new RelayCommand(new Action<object>(CorrBhdPopup));
        }
        return _corrBhdPopupCommand;
      }
    }

    public bool ShowCorrBhdPopup {
      get { return _showCorrBhdPopup; }
      set {
        _showCorrBhdPopup = value;
        OnPropertyChanged("ShowCorrBhdPopup");
      }
    }

    public double ColumnWidth {
      get { return _columnWidth; }
      set {
        _columnWidth = value;
        OnPropertyChanged("ColumnWidth");
      }
    }

    public string ToolTipContent {
      get { return _toolTipContent; }
      set {
        _toolTipContent = value;
        OnPropertyChanged("ToolTipContent");
      }
    }

    public void CorrBhdPopup(object parameter) {
      // Toggles the popup; the setter raises the change notification.
      ShowCorrBhdPopup = !ShowCorrBhdPopup;
    }

    protected RelayCommand _showDetailsCommand;
    public ICommand ShowDetailsCommand {
      get {
        if (_showDetailsCommand == null) {
          _showDetailsCommand = new RelayCommand(param => this.ShowDetails(param),
                                                 param => this.CanShowDetails(param));
        }
        return _showDetailsCommand;
      }
    }

    private bool CanShowDetails(object o) {
      return true;
    }

    /// <summary>
    /// Toggles the pane through both its visibility and a star row height of 0 or 4. Those setters
    /// raise no notifications, so both are raised here.
    /// </summary>
    private void ShowDetails(object parameter) {
      if (_detailsVisibility == Visibility.Visible) {
        DetailsVisibility = Visibility.Collapsed;
        DetailsHeight = new GridLength(0, GridUnitType.Star);
      }
      else {
        DetailsVisibility = Visibility.Visible;
        DetailsHeight = new GridLength(4, GridUnitType.Star);
      }

      OnPropertyChanged("DetailsVisibility");
      OnPropertyChanged("DetailsHeight");
    }

    public Visibility DetailsVisibility {
      get { return _detailsVisibility; }
      set { _detailsVisibility = value; }
    }

    public GridLength DetailsHeight {
      get { return _detailsHeight; }
      set { _detailsHeight = value; }
    }

    public string ShipType { get { return "CSR BC & OT"; } }

    /// <summary>
    /// Stored in the MainViewModel options, so it persists beyond this view model; assigning the
    /// same value does nothing.
    /// </summary>
    public bool Show_tc {
      get { return mainViewModel.Options.mCorFloShow_tc; }
      set {
        if (mainViewModel.Options.mCorFloShow_tc == value) { return; }
        mainViewModel.Options.mCorFloShow_tc = value;
        OnPropertyChanged("Show_tc");
        OnPropertyChanged("Show_tc_Enabled");
      }
    }
    /// <summary>
    /// Turning the tc option on is always allowed; once it is on, turning it off is allowed only
    /// while no row holds a tc value.
    /// </summary>
    public bool Show_tc_Enabled {
      get {
        if (!mainViewModel.Options.mCorFloShow_tc)
          return true;
        return !Any_tc_Values();
      }
    }

    /// <summary>
    /// True if any row in the table has a non-null value in any of the three tc columns.
    /// </summary>
    private  bool Any_tc_Values() {
      return Calculations.Table.AsEnumerable().Any(c => ! ((PressCalcDS.CorrBhdFloodedRow)c).IsmLow_tcNull()
                                                   || ! ((PressCalcDS.CorrBhdFloodedRow)c).IsmMid_tcNull()
                                                   || ! ((PressCalcDS.CorrBhdFloodedRow)c).IsmUpp_tcNull());
    }

    #endregion //experimental code

    #region --- INotifyPropertyChanged implementation
    /// <summary>
    /// Logger named after the declaring type.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    #endregion --- INotifyPropertyChanged implementation
  }

}
