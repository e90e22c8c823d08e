/*
 * Backs a grid of plate-and-stiffener requirement calculations that live in the ReqCalcPSM table
 * of the main view model's dataset, and a second grid showing the matching rows of
 * ResultsReqCalcPSM for the selected calculation and result type. Column events on the table check
 * and rewrite the X-position text, clear results whose inputs changed, fill in derived defaults,
 * and raise notifications that drive which optional columns the view shows. Calculate runs the
 * model on a worker thread, and completion is posted back through the SynchronizationContext
 * captured in Init, so the object has to be built on the UI thread. A working list of profiles is
 * loaded from the PSMProfileList table on open, traded with the edit view, and written back by
 * OnSaveFile, which Calculate also calls before it starts. Report flattens the rows into
 * dictionaries, turns stored codes into display names, and passes the text to the Excel export
 * helper.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using log4net;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.RuleCalculator.View;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using OBBEBEX.ShipRules.PanelCalcComponent;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
#endregion

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>
    /// Holds no calculation data of its own: every row and result lives in the main view model's
    /// dataset, and this class keeps only the selection, the filter, the detail-pane state and the
    /// working profile list.
    /// </summary>
    public class ReqCalcPSMViewModel : ViewModelBase, IColorResultsVM, IReportableViewModel    
    {
        #region Fields
        /// <summary>
        /// Created in Init as a PsmReqCalc, which is why the casts to PsmReqCalc elsewhere in the
        /// class succeed for this instance.
        /// </summary>
        private PressCalcBase _model;

        private readonly MainViewModel _mainViewModel;
        /// <summary>
        /// Static, so all instances share it and each construction overwrites it with the current
        /// thread's context; runner_CalculationsDone posts its UI updates through whichever context
        /// was captured last.
        /// </summary>
        private static SynchronizationContext _syncContext;
        /// <summary>
        /// Working copy of the profile list: OnOpenFile fills it from the table, OnEditFile copies
        /// it into the editor, OnEditComplete replaces it from the editor, OnSaveFile writes it to
        /// the table, and HasChanges compares it with the table.
        /// </summary>
        private List<KeyValuePair<New3DBeamProfManInputViewModel.ProfileListItem, ProfileType>> _PSMprofileList;

        /// <summary>
        /// Key 0 is the "-All-" entry, followed by the model's scenarios and the added slamming and
        /// bow-impact entries; Report uses this list to turn stored scenario codes into names.
        /// </summary>
        public List<KeyValuePair<int, string>> LoadScenarioList { get; private set; }


        /// <summary>
        /// Last value given to CurrentCalc, normally a DataRowView, or the last selected row after
        /// a selective Calculate; the results filter and the detail commands read the calculation
        /// row from it.
        /// </summary>
        private object _curRowView;


        /// <summary>
        /// Second half of the results filter: only result rows whose mResType equals this value are
        /// shown for the current calculation.
        /// </summary>
        private ResultTypes _curResType = ResultTypes.PMax;

        protected RelayCommand _calculateCommand;
        protected RelayCommand _ShowDetailResultsCommand;
        protected RelayCommand _reportCommand;
        protected RelayCommand _addNew;

        /// <summary>
        /// The detail pane starts hidden with zero star height; ShowDetails switches it between
        /// this state and Visible with a height of 4*.
        /// </summary>
        private Visibility _detailsVisibility = Visibility.Collapsed;
        private GridLength _detailsHeight = new GridLength(0, GridUnitType.Star);

        protected RelayCommand _showDetailsCommand;


        #endregion
        #region Constructor

        /// <summary>
        /// Init throws when the calling thread has no SynchronizationContext, so this has to run on
        /// the UI thread.
        /// </summary>
        public ReqCalcPSMViewModel(MainViewModel mainViewModel)
        {
            Log.InfoFormat("Initializing Plates & Stiffener View Model: {0}", MethodBase.GetCurrentMethod());
            _mainViewModel = mainViewModel;
            Init();
        }

        private void Init()
        {
            try
            {
                // Captured here because the finished event of a calculation arrives on the worker
                // thread and must be posted back to this context.
                _syncContext = SynchronizationContext.Current;

                if (null == _syncContext)
                {
                    throw new Exception("No SynchronizationContext!");
                }
                // The id '-1' filter is the one used wherever no usable calculation row is
                // selected, so the results grid starts in that empty state.
                Results.RowFilter = "ReqCalcPSM_Id='-1'";
                // ColumnChanging fires before a value is stored and may rewrite e.ProposedValue;
                // ColumnChanged fires afterwards and reacts to the stored value, so both handlers
                // are needed.
                _mainViewModel.Dataset.ReqCalcPSM.ColumnChanging += ReqCalcTable_ColumnChanging;

                _mainViewModel.Dataset.ReqCalcPSM.ColumnChanged += new DataColumnChangeEventHandler(ReqCalcPSM_ColumnChanged);

                // The model is built once per view model with the main view model's PSM rule
                // client and ship; LoadScenarios and every later rule lookup come from this
                // instance.
                _model = new PsmReqCalc(_mainViewModel.RuleClientPSM) { Ship = _mainViewModel.Ship };

                OnPropertyChanged("IsRV5");
                OnPropertyChanged("Calculations");
                OnPropertyChanged("Results");
                
                // The "-All-" entry with key 0 always comes first, ahead of the model's own
                // scenarios.
                LoadScenarioList = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "-All-") };
                if (_model != null)
                {
                    LoadScenarioList.AddRange(_model.LoadScenarios);
                    // These scenarios are appended after the model's list; stern slamming is
                    // offered only when the RV5 rule set is active.
                    LoadScenarioList.Add(new KeyValuePair<int, string>((int)CSRHLoadScenarioEnum.BottomSlamming_I, "BottomSlamming I"));
                    LoadScenarioList.Add(new KeyValuePair<int, string>((int)CSRHLoadScenarioEnum.BowImpact_I, "BowImpact I"));
                    if (IsRV5)
                        LoadScenarioList.Add(new KeyValuePair<int, string>((int)CSRHLoadScenarioEnum.SternSlamming_I, "SternSlamming I"));
                }
                OnPropertyChanged("LoadScenarioList");

                // When stored rows already hold tc overrides, Show_tc is switched on so those
                // values are shown; the setter also saves the choice in Options.
                if (Any_tc_Values())
                    Show_tc = true;

                // Loads the working profile list from the dataset, or creates the default profile
                // when the table is empty.
                OnOpenFile();
            }
            catch (Exception e)
            {
                // Logs the failure and rethrows it, so the view model is never left half built.
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                throw;
            }
        }

        internal MainViewModel mainViewModel
        {
            get
            {
                return _mainViewModel;
            }
        }
        /// <summary>
        /// Reacts after a value has been stored: sets related fields on the same row and raises the
        /// notifications whose visibility depends on that column.
        /// </summary>
        private void ReqCalcPSM_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {

            // Skips changes made while the table is still being initialised, such as while it is
            // loaded, so defaults are not rewritten then.
            if (!e.Row.Table.IsInitialized)
            {
                return;
            }
            try
            {
                // Rows that were never added to the table are ignored, so setting fields on a row
                // before AddReqCalcPSMRow has no side effects.
                if (!(e.Row is PressCalcDS.ReqCalcPSMRow) || e.Row.RowState == DataRowState.Detached)
                {
                    return;
                }
                PressCalcDS.ReqCalcPSMRow row = e.Row as PressCalcDS.ReqCalcPSMRow;
                switch (e.Column.ColumnName)
                {
                    // The collision bulkhead flag survives only on a transverse bulkhead; an
                    // exposed-deck position puts the deck corner at half breadth and full depth,
                    // for example B = 32 and D = 20 give a corner of y = 16 and z = 20, and any
                    // other position clears both values.
                    case "mPositionLev1":
                        if (row.IsmPositionLev1Null() || row.mPositionLev1 != (int)MEnumLevel1.TRANSVBHD)
                        {
                            row.mIsCollisionBulkhead = false;
                        }
                        if (!row.IsmPositionLev1Null() && PcUtils.IsExposedDeck((GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1)row.mPositionLev1, GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2.Undefined))
                        {
                            row.mYDeckcCorner = _mainViewModel.ShipHM.MainDimensions.B / 2;
                            row.mZDeckcCorner = _mainViewModel.ShipHM.MainDimensions.D;
                        }
                        else
                        {
                            // Set through the indexer with DBNull because the typed setters take
                            // only numbers.
                            row["mYDeckcCorner"] = DBNull.Value;
                            row["mZDeckcCorner"] = DBNull.Value;
                        }
                        // Several Show_ and Is properties scan every row, so a single position
                        // change can alter what the whole grid shows.
                        OnPropertyChanged("IsTransverseWTBulkhead");
                        OnPropertyChanged("Show_YSideShell");
                        OnPropertyChanged("IsExposedDeck");
                        OnPropertyChanged("Show_IsUpperSurfaceComp");
                        break;
                    case "mGirderLev2":
                        OnPropertyChanged("Show_IsInAftPeakTank"); break;
                    // A shear span that is already given is kept; only an empty shear span takes
                    // the bending span.
                    case "mSpanBend":
                        // if the bending span is changed and no shear span is given, use it as shear span
                        if (!row.IsmSpanBendNull() && row.IsmSpanShearNull())
                            row.mSpanShear = row.mSpanBend;
                        break;
                    case "mTcOverridePlateSide":
                    case "mTcOverrideStiffSide":
                        OnPropertyChanged("Show_tc_Enabled"); break;
                    // CheckFbdgOverridden checks every row, not just the one that changed, and
                    // sets the override flags from the rule values of each row's load condition.
                    case "mBendingMomentFactorBdg1":
                    case "mBendingMomentFactorBdg2":
                    case "mBendingMomentFactorBdg3":
                        // check input to see if they are overridden or not
                        CheckFbdgOverridden();
                        break;
                    case "mShearForceFactor1":
                    case "mShearForceFactor3":
                        // check input to see if they are overridden or not
                        CheckFshrOverridden();
                        break;
                    case "mPdlsOverride":
                        OnPropertyChanged("Show_pdls_Enabled"); break;
                    case "mBetaHorAng":
                    case "mAlphaFlareAngle":
                        OnPropertyChanged("Show_Special_Enabled"); break;
                    case "mComp1OID":
                    case "mComp2OID":
                        OnPropertyChanged("Show_IsUpperSurfaceComp");
                        break;

                }
                // Raised after every column change that reaches here, including columns with no
                // case above.
                OnPropertyChanged(@"Calculations");
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }
        /// <summary>
        /// Same value as IsTransom: true as soon as any row is placed on a transom.
        /// </summary>
        public bool Show_YSideShell
        {
            get { return IsTransom; }
        }

        /// <summary>
        /// Called from ColumnChanging, so the stored value is still the old one and can be compared
        /// with the proposed one before results are thrown away.
        /// </summary>
        private void ClearResultDataIfValueAbovemInfoChanged(DataColumnChangeEventArgs e)
        {
            if (!(e.Row is PressCalcDS.ReqCalcPSMRow))
            {
                return;
            }

            PressCalcDS.ReqCalcPSMRow row = e.Row as PressCalcDS.ReqCalcPSMRow;
            // Nothing to clear when all six result fields are already null.
            if (ResultFieldsDoesNotContainData(row))
            {
                return;
            }

            // Columns placed before mInfo are treated as inputs; edits to mInfo or to any later
            // column leave the results in place.
            int ixOfEditedColumn = _mainViewModel.Dataset.ReqCalcPSM.Columns.IndexOf(e.Column);
            int lastModifiableColumnIndex = _mainViewModel.Dataset.ReqCalcPSM.Columns.IndexOf(@"mInfo");
            // inside data part of the ReqCalcPSM table
            if (ixOfEditedColumn >= 0 && ixOfEditedColumn < lastModifiableColumnIndex)
            {
                object curValue = e.Row[e.Column];
                // Compared as text, so entering the same number again does not clear anything;
                // since DBNull prints as an empty string, replacing a null with an empty string
                // does not clear either.
                if (e.ProposedValue.ToString() != curValue.ToString())
                {
                    // BeginEdit and EndEdit group all the result fields that ClearResults writes
                    // into one edit of the row.
                    row.BeginEdit();
                    PsmReqCalc.ClearResults(row);
                    row.EndEdit();
                }
            }
        }

        /// <summary>
        /// True only when all six result fields are null; a single filled field counts as existing
        /// results.
        /// </summary>
        private bool ResultFieldsDoesNotContainData(PressCalcDS.ReqCalcPSMRow row)
        {
            return row.IsmResStfDesPNull() &&
            row.IsmResStfDesMaxPNull() &&
            row.IsmResStfAcptCrNull() &&
            row.IsmResSectModOffNull() &&
            row.IsmResSectModReqNull() &&
            row.IsmRuleStatusYieldStiffenerNull();
        }

        /// <summary>
        /// Runs before each value is stored: normalises mXPos through the ship's frame table, keeps
        /// its millimetre value in mXPosMM, and then clears results whose inputs changed.
        /// </summary>
        private void ReqCalcTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.ColumnName == "mXPos")
            {
                string modifiedValue;
                double xposinmm;
                string errorMessage;
                // modifiedValue may differ from e.ProposedValue when the frame table rewrites the position string
                if (!_mainViewModel.Ship.FrameTable.TryEvaluateXPosString(e.ProposedValue as string, out modifiedValue, out xposinmm, out errorMessage))
                {
                    // When the text cannot be evaluated, the error message itself becomes the
                    // stored value, so the cell shows the message instead of the input.
                    e.ProposedValue = errorMessage;
                }
                else
                {
                    if (modifiedValue != e.ProposedValue as string)
                    {
                        // The rewritten form of the position text is stored instead of what was
                        // typed.
                        e.ProposedValue = modifiedValue;
                    }
                }
                // Written on every mXPos change, whether evaluation succeeded or not, so mXPosMM
                // always follows the latest position text.
                e.Row["mXPosMM"] = xposinmm;
            }

            // Runs for every column, mXPos included, and after the rewrite above, so the
            // comparison uses the final proposed value.
            ClearResultDataIfValueAbovemInfoChanged(e);
        }

        private void ModifyBendingAndShareFactors(DataColumnChangeEventArgs e)
        {

        }

        public PressCalcBase CalcBase { get { return _model; } }

        /// <summary>
        /// Null until the main view model has a dataset; after that it is the table's default view,
        /// which the input grid binds to.
        /// </summary>
        public DataView Calculations
        {
            get
            {
                if (_mainViewModel.Dataset == null)
                    return null;
                return _mainViewModel.Dataset.ReqCalcPSM.DefaultView;
            }
        }
        /// <summary>
        /// Shares its RowFilter with CurrentCalc, CurrentResType, Calculate and SetMaxResult, so
        /// whichever of them ran last decides which results are visible.
        /// </summary>
        public DataView Results
        {
            get
            {
                if (_mainViewModel.Dataset == null)
                    return null;
                return _mainViewModel.Dataset.ResultsReqCalcPSM.DefaultView;
            }
        }
        /// <summary>
        /// Scans every row on each read and is true if any row lies on a transverse bulkhead;
        /// ColumnChanged raises it when a position changes.
        /// </summary>
        public bool IsTransverseWTBulkhead
        {
            get
            {
                if (_mainViewModel.Dataset != null)
                {
                    foreach (PressCalcDS.ReqCalcPSMRow c in _mainViewModel.Dataset.ReqCalcPSM.Select())
                    {
                        if (!c.IsmPositionLev1Null() && c.mPositionLev1 == (int)MEnumLevel1.TRANSVBHD)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        public bool IsTransom
        {
            get
            {
                if (_mainViewModel.Dataset != null)
                {
                    foreach (PressCalcDS.ReqCalcPSMRow c in _mainViewModel.Dataset.ReqCalcPSM.Select())
                    {
                        if (!c.IsmPositionLev1Null() && c.mPositionLev1 == (int)MEnumLevel1.TRANSOM)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// True when any row's level-1 position counts as an exposed deck for PcUtils, checked with
        /// an undefined level 2.
        /// </summary>
        public bool IsExposedDeck
        {
            get
            {
                if (_mainViewModel.Dataset != null)
                {
                    foreach (PressCalcDS.ReqCalcPSMRow c in _mainViewModel.Dataset.ReqCalcPSM.Select())
                    {
                        if (!c.IsmPositionLev1Null())
                        {
                            if (PcUtils.IsExposedDeck((GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1)c.mPositionLev1, GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2.Undefined))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
        public bool IsRV5
        {
            get { return _mainViewModel.IsRV5; }
        }

        public bool IsOSVPlus
        {
            get { return _mainViewModel.IsOSVPlus; }
        }

        // the vessel as the PSM view (CalcPSM) shows it: its type, rule edition and lengths (m)
        public bool IsTanker => _mainViewModel.IsTanker;
        public bool IsBulkCarrier => _mainViewModel.Ship.ShipData.IsBulkCarrier();
        public int RuleEdition => _mainViewModel.Ship.ShipData.RuleEdition;
        public double ShipL => _mainViewModel.ShipHM.MainDimensions.L;
        public double ShipLll => _mainViewModel.ShipHM.MainDimensions.Lll;

        /// <summary>The centre tank configurations a PSM of a tanker can stand in (the key is the configuration).</summary>
        public static List<KeyValuePair<int, string>> TankConfigurationData { get; } = MainViewModel.EnumList<TankConfigurationsPSM>();

        public bool IsCSRH
        {
            get { return _mainViewModel.IsCsrh; }
        }

        /// <summary>
        /// Label text picked only by IsRV5; the ship data is not consulted.
        /// </summary>
        public string ShipType
        {
            get
            {
                if (IsRV5) return "MELVENIX Rules";
                else return "CSR BC & OT";
            }
        }

        /// <summary>
        /// Setter only: stores the new selection, points the results filter at that row and the
        /// current result type, and recomputes MaxResult; deleted, detached or non-calculation rows
        /// fall back to the empty '-1' filter.
        /// </summary>
        public object CurrentCalc
        {
            set
            {
                // Setting the same object again does nothing, which is why runner_CalculationsDone
                // sets null first to force a refresh.
                if (value == _curRowView)
                {
                    return;
                }

                _curRowView = value;

                DataRowView row = _curRowView as DataRowView;
                if (row != null && row.Row is PressCalcDS.ReqCalcPSMRow && row.Row.RowState != DataRowState.Deleted && row.Row.RowState != DataRowState.Detached)
                {
                    // For calculation row 7 this yields "ReqCalcPSM_Id='7' AND mResType='n'",
                    // where n is the integer value of the chosen result type.
                    Results.RowFilter = string.Format( "ReqCalcPSM_Id='{0}' AND mResType='{1}'", ((PressCalcDS.ReqCalcPSMRow)row.Row).ReqCalcPSM_Id, (int)_curResType);
                }
                else
                {
                    Results.RowFilter = "ReqCalcPSM_Id='-1'";
                }
                SetMaxResult();
                OnPropertyChanged("Results");
            }
        }

        /// <summary>
        /// Changing the type rebuilds the same two-part filter for the row already selected and
        /// recomputes MaxResult.
        /// </summary>
        public ResultTypes CurrentResType
        {
            get { return _curResType; }
            set
            {
                if (value == _curResType)
                {
                    return;
                }

                _curResType = value;

                DataRowView row = _curRowView as DataRowView;
                if (row != null && row.Row is PressCalcDS.ReqCalcPSMRow)
                {
                    Results.RowFilter = string.Format("ReqCalcPSM_Id='{0}' AND mResType='{1}'", ((PressCalcDS.ReqCalcPSMRow)row.Row).ReqCalcPSM_Id, (int)_curResType);
                }
                else
                {
                    Results.RowFilter = "ReqCalcPSM_Id='-1'";
                }
                SetMaxResult();
                OnPropertyChanged("CurrentResType");
            }
        }

        /// <summary>
        /// True when at least one row sits on one of the listed deck or superstructure positions
        /// and one of its two compartments passes IsCompApplicableForUpperSurfaceCorr.
        /// </summary>
        public bool Show_IsUpperSurfaceComp
        {
            get
            {
                if (_mainViewModel.Dataset != null)
                {
                    foreach (PressCalcDS.ReqCalcPSMRow c in _mainViewModel.Dataset.ReqCalcPSM.Select())
                    {
                        if (!c.IsmPositionLev1Null())
                        {
                            MEnumLevel1 pos = (MEnumLevel1)c.mPositionLev1;
                            if (pos == MEnumLevel1.STRDECK || pos == MEnumLevel1.FCLE_DECK || pos == MEnumLevel1.POOP_DECK ||
                                pos == MEnumLevel1.SUPER_TOP || pos == MEnumLevel1.HOUSE_TOP ||
                                pos == MEnumLevel1.WEATHERDECK || pos == MEnumLevel1.DECKHATCH || pos == MEnumLevel1.TRUNKDECK ||
                                pos == MEnumLevel1.SUPER_SIDE || pos == MEnumLevel1.HOUSE_SIDE)
                            {
                                if (!c.IsmComp1OIDNull())
                                {
                                    if (IsCompApplicableForUpperSurfaceCorr(c.mComp1OID))
                                        return true;
                                }
                                if (!c.IsmComp2OIDNull())
                                {
                                    if (IsCompApplicableForUpperSurfaceCorr(c.mComp2OID))
                                        return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when any row's level-2 girder value is a bottom floor for PcUtils; ColumnChanged
        /// raises it when mGirderLev2 changes.
        /// </summary>
        public bool Show_IsInAftPeakTank
        {
            get
            {
                if (_mainViewModel.Dataset != null)
                {
                    foreach (PressCalcDS.ReqCalcPSMRow c in _mainViewModel.Dataset.ReqCalcPSM.Select())
                    {
                        if (!c.IsmGirderLev2Null() && PcUtils.IsBottomFloor((GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2)c.mGirderLev2))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        #region Command Implementations

        /// <summary>
        /// Created lazily on first read and then reused, so the view always binds to the same
        /// command object; the other commands below follow the same pattern.
        /// </summary>
        public ICommand CalculateCommand
        {
            get
            {
                if (_calculateCommand == null)
                {
                    _calculateCommand = new RelayCommand(
                        param => Calculate(param),
                        param => CanCalculate(param)
                    );
                }
                return _calculateCommand;
            }
        }

        /// <summary>
        /// Order matters: save the profiles into the dataset, empty the results view, clear the old
        /// results of the rows that will be run, then start the worker that fills the dataset with
        /// new results.
        /// </summary>
        public void Calculate(object parameter)
        {
            string rowFilter = "";

            // Nothing happens at all, not even the wait cursor, unless the model accepts the
            // current dataset.
            if (_model.CanExecute(_mainViewModel.Dataset))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Writes the working profile list into the same dataset that is handed to the
                // worker below.
                OnSaveFile();

                Results.RowFilter = "ReqCalcPSM_Id='-1'";
                OnPropertyChanged("Results");

                // When a grid is passed, only its selected rows are cleared and run; otherwise all
                // rows in the view are cleared and rowFilter stays empty.
                DataGrid grid = parameter as DataGrid;
                if (grid != null)
                {
                    List<DataRowView> selectedRows = SelectedColumns(grid);
                    if (!selectedRows.Any())
                    {
                        return;
                    }

                    Results.RowFilter = "ReqCalcPSM_Id='-1'";
                    OnPropertyChanged("Results");

                    List<string> modules = new List<string>();
                    foreach (DataRowView drv in selectedRows)

                    {
                        drv.BeginEdit();
                        PsmReqCalc.ClearResults(drv.Row as PressCalcDS.ReqCalcPSMRow);
                        drv.EndEdit();
                        // With rows 3 and 5 selected, the filter becomes "ReqCalcPSM_Id ='3' OR
                        // ReqCalcPSM_Id ='5'".
                        modules.Add("ReqCalcPSM_Id ='" + (drv.Row as PressCalcDS.ReqCalcPSMRow).ReqCalcPSM_Id.ToString() + "'");
                    }
                    rowFilter = string.Join(" OR ", modules);
                    // The last selected row becomes current, so its results are shown once
                    // runner_CalculationsDone refreshes the selection.
                    _curRowView = selectedRows.Last();
                }
                else
                {
                    foreach (DataRowView drv in Calculations)
                    {
                        drv.BeginEdit();
                        PsmReqCalc.ClearResults(drv.Row as PressCalcDS.ReqCalcPSMRow);
                        drv.EndEdit();
                    }
                }
                OnPropertyChanged("Calculations");

                // The worker gets the model, the whole dataset and the row filter;
                // CalculationsDone is handled by runner_CalculationsDone, which brings the work
                // back to the UI thread.
                BackgroundExecuter runner = new BackgroundExecuter(_model, _mainViewModel.Dataset) { RowFilter = rowFilter };
                runner.CalculationsDone += runner_CalculationsDone;
                Thread calculatorThread = new Thread(runner.Run);
                calculatorThread.Start();
                // Waits until the new thread has left the Unstarted state, so the IsAlive reading
                // below says whether the worker is actually running.
                do
                {
                } while ((calculatorThread.ThreadState & ThreadState.Unstarted) != 0);
                Thread.Sleep(1);
                // If the worker has already finished, this is false; runner_CalculationsDone sets
                // it to false in any case.
                IsRunning = calculatorThread.IsAlive;
                OnPropertyChanged("IsRunning");
            }

        }
        /// <summary>
        /// Called from the worker; all UI work is posted to the captured context.
        /// </summary>
        void runner_CalculationsDone(object sender, EventArgs e)
        {
            _syncContext.Post(
                delegate(object arg)
                {
                    IsRunning = false;
                    OnPropertyChanged("IsRunning");
                    if (_curRowView != null)
                    {
                        object curRowView = _curRowView;
                        // Setting null first gets past the equality check in the CurrentCalc
                        // setter, so the filter and MaxResult are rebuilt for the same row with
                        // its new results.
                        CurrentCalc = null;
                        CurrentCalc = curRowView;
                    }
                    OnPropertyChanged("Results");
                    // Makes WPF ask every command's CanExecute again, now that IsRunning is false.
                    CommandManager.InvalidateRequerySuggested();
                    // Restores the cursor that Calculate set to Wait.
                    Mouse.OverrideCursor = null;
                }, e
            );
        }
        /// <summary>
        /// Blocked while running; with a grid parameter it needs at least one selected row, and
        /// without one it needs at least one row and a dataset the model accepts.
        /// </summary>
        public bool CanCalculate(object parameter)
        {
            if (IsRunning)
            {
                return false;
            }
            if (parameter != null)
            {
                DataGrid grid = parameter as DataGrid;
                return grid != null && SelectedColumns(grid).Any();
            }
            return (Calculations.Count > 0) && _model.CanExecute(_mainViewModel.Dataset);
        }

        /// <summary>
        /// Stores the load model as "Condition X", fills the three bending and two shear factors
        /// with the rule values for that model, then updates the override flags; for this row the
        /// flags come out false because the stored values equal the rule values. When the model is
        /// not a PsmReqCalc, only the condition text is written.
        /// </summary>
        public void SetRuleValuesForLoadModel(PressCalcDS.ReqCalcPSMRow row, string loadModel)
        {
            if (row == null) return;
            row.mLoadCondition = "Condition " + loadModel;

            PsmReqCalc psm=_model as PsmReqCalc;
            if (psm == null)
                return;

            double fbdg1, fbdg2, fbdg3;
            psm.Invoke_f_bdg_PSM_OK(loadModel, out fbdg1, out fbdg2, out fbdg3);
            // Each assignment also fires ColumnChanged, which runs the same override checks; the
            // explicit calls below repeat them once all values are in place.
            row.mBendingMomentFactorBdg1 = fbdg1;
            row.mBendingMomentFactorBdg2 = fbdg2;
            row.mBendingMomentFactorBdg3 = fbdg3;
            // check input to see if they are overridden or not
            CheckFbdgOverridden();

            double fshr1 , fshr3 ;
            psm.Invoke_f_shr_PSM_OK(loadModel, out fshr1, out fshr3);
            row.mShearForceFactor1 = fshr1;
            row.mShearForceFactor3 = fshr3;
            // check input to see if they are overridden or not
            CheckFshrOverridden();
        }

        /// <summary>
        /// All three outputs are 0 when the model is not a PsmReqCalc; otherwise the rule values
        /// for the load model are returned.
        /// </summary>
        public void GetFbdgRuleValuesForLoadModel(string loadModel, out double fbdg1, out double fbdg2, out double fbdg3)
        {
            fbdg1 = fbdg2 = fbdg3 = 0;
            PsmReqCalc psm = _model as PsmReqCalc;
            if (psm == null)
                return;

            psm.Invoke_f_bdg_PSM_OK(loadModel, out fbdg1, out fbdg2, out fbdg3);
        }
        /// <summary>
        /// Same as the bending version, but for shear factors 1 and 3; both are 0 when there is no
        /// PsmReqCalc model.
        /// </summary>
        public void GetFshrRuleValuesForLoadModel(string loadModel, out double fshr1, out double fshr3)
        {
            fshr1=fshr3=0;
            PsmReqCalc psm = _model as PsmReqCalc;
            if (psm == null)
                return;

            psm.Invoke_f_shr_PSM_OK(loadModel, out fshr1, out fshr3);
        }
        /// <summary>
        /// For every row with a load condition, compares each stored bending factor with the rule
        /// value for that condition; a null factor is never counted as overridden, and rows without
        /// a condition keep their flags.
        /// </summary>
        public void CheckFbdgOverridden()
        {
            if (_mainViewModel.Dataset != null)
            {
                foreach (PressCalcDS.ReqCalcPSMRow r in _mainViewModel.Dataset.ReqCalcPSM.Select())
                {
                    if (!r.IsmLoadConditionNull())
                    {
                        double fbdg1, fbdg2, fbdg3; 
                        // Takes out the "Condition " text that SetRuleValuesForLoadModel adds, so
                        // "Condition A" gives the load model "A".
                        string loadModel = r.mLoadCondition.Replace(@"Condition ", ""); 
                        GetFbdgRuleValuesForLoadModel(loadModel, out fbdg1, out fbdg2, out fbdg3);
                        if (!r.IsmBendingMomentFactorBdg1Null())
                        {
                            // Exact double comparison: a rule value of 12 with a stored 12 gives
                            // false, while a stored 10 gives true.
                            if (fbdg1 != r.mBendingMomentFactorBdg1)
                                r.mIsFbdg1Overridden = true;
                            else
                                r.mIsFbdg1Overridden = false;
                        }
                        else
                            r.mIsFbdg1Overridden = false;

                        if (!r.IsmBendingMomentFactorBdg2Null())
                        {
                            if (fbdg2 != r.mBendingMomentFactorBdg2)
                                r.mIsFbdg2Overridden = true;
                            else
                                r.mIsFbdg2Overridden = false;
                        }
                        else
                            r.mIsFbdg2Overridden = false;

                        if (!r.IsmBendingMomentFactorBdg3Null())
                        {
                            if (fbdg3 != r.mBendingMomentFactorBdg3)
                                r.mIsFbdg3Overridden = true;
                            else
                                r.mIsFbdg3Overridden = false;
                        }
                        else
                            r.mIsFbdg3Overridden = false;

                    }
                }
            }

        }
        /// <summary>
        /// Same check as CheckFbdgOverridden, applied to shear factors 1 and 3 and their two
        /// override flags.
        /// </summary>
        public void CheckFshrOverridden()
        {
            if (_mainViewModel.Dataset != null)
            {
                foreach (PressCalcDS.ReqCalcPSMRow r in _mainViewModel.Dataset.ReqCalcPSM.Select())
                {
                    if (!r.IsmLoadConditionNull())
                    {
                        double fshr1, fshr3; 
                        string loadModel = r.mLoadCondition.Replace(@"Condition ", "");

                        GetFshrRuleValuesForLoadModel(loadModel, out fshr1, out fshr3);
                        if (!r.IsmShearForceFactor1Null())
                        {
                            if (fshr1 != r.mShearForceFactor1)
                                r.mIsFshr1Overridden = true;
                            else
                                r.mIsFshr1Overridden = false;
                        }
                        else
                            r.mIsFshr1Overridden = false;

                        if (!r.IsmShearForceFactor3Null())
                        {
                            if (fshr3 != r.mShearForceFactor3)
                                r.mIsFshr3Overridden = true;
                            else
                                r.mIsFshr3Overridden = false;
                        }
                        else
                            r.mIsFshr3Overridden = false;
                    }
                }
            }

        }
        #endregion
        #region ShowDetailResults

        public ICommand ShowDetailResultsCommand
        {
            get
            {
                if (_ShowDetailResultsCommand == null)
                {
                    _ShowDetailResultsCommand = new RelayCommand(
                        param => ShowDetailResults(param),
                        param => CanShowDetailResults(param)
                    );
                }
                return _ShowDetailResultsCommand;
            }
        }
        /// <summary>
        /// Opens a viewer with the yielding and minimum-thickness detail tables of the current row;
        /// a table is left out when the model returns null for it.
        /// </summary>
        public void ShowDetailResults(object parameter)
        {
            PressCalcDS.ReqCalcPSMRow r = (_curRowView as DataRowView).Row as PressCalcDS.ReqCalcPSMRow;

            DataTable dt = (_model as PsmReqCalc).GetDetailPSMYieldingResults(r);
            DataTable dt2 = (_model as PsmReqCalc).GetDetailPSMMinThickResults(r);

            DataSetViewer dataGrid = new DataSetViewer();
            System.Data.DataSet data = new System.Data.DataSet();
            // Copies are added because a DataTable can belong to only one DataSet at a time.
            if (dt != null)
                data.Tables.Add(dt.Copy());
            if (dt2 != null)
                data.Tables.Add(dt2.Copy());
            dataGrid.DataSet = data;
            dataGrid.Show();

        }
        /// <summary>
        /// Builds both detail tables each time WPF asks, and allows the command when either of them
        /// exists.
        /// </summary>
        public bool CanShowDetailResults(object parameter)
        {
            if (_curRowView is DataRowView)
            {
                PressCalcDS.ReqCalcPSMRow r = (_curRowView as DataRowView).Row as PressCalcDS.ReqCalcPSMRow;

                DataTable dt2 = (_model as PsmReqCalc).GetDetailPSMYieldingResults(r);
                DataTable dt = (_model as PsmReqCalc).GetDetailPSMMinThickResults(r);
                if (dt != null || dt2 != null)
                    return true;
            }
                return false;
        }
        #endregion

        #region ReportCommand

        public ICommand ReportCommand
        {
            get
            {
                if (_reportCommand == null)
                {
                    _reportCommand = new RelayCommand(
                        param => Report(param),
                        param => CanReport(param)
                    );
                }
                return _reportCommand;
            }
        }

        /// <summary>
        /// Exports every row that is not deleted; any other kind of parameter does nothing.
        /// </summary>
        public void Report(object parameter)
        {
            if (!(parameter is DataGridWithPaste))
                return;

            DataGridWithPaste grid = parameter as DataGridWithPaste;

            try
            {
                DataTable calcTable = Calculations.Table;
                List<Dictionary<string, object>> dumpData = new List<Dictionary<string, object>>();
                for (int r = 0; r < calcTable.Rows.Count; r++)
                {
                    // Deleted rows are skipped because reading the current values of a deleted
                    // DataRow throws.
                    if (calcTable.Rows[r].RowState != DataRowState.Deleted)
                    {
                        // create a new "entry"
                        Dictionary<string, object> dictRowData = new Dictionary<string, object>();
                        dumpData.Add(dictRowData);

                        // add columns
                        for (int c = 0; c < calcTable.Columns.Count; c++)
                        {
                            object value = "";
                            int intVal;
                            // Each cell is read as an int for the code lookups below; an empty or
                            // non-numeric cell becomes 0, which LoadScenarioList holds as "-All-".
                            if (!int.TryParse(calcTable.Rows[r].ItemArray[c].ToString(), out intVal))
                            {
                                intVal = 0;
                            }
                            switch (calcTable.Columns[c].ColumnName)
                            {
                                case "mLoadScenario": value = Utils.GetValue(LoadScenarioList, intVal, "not specified"); break;
                                case "mPositionLev1": value = Utils.GetValue(_mainViewModel.PosLev1List, intVal, "not specified"); break;
                                case "mComp1OID":
                                case "mComp2OID":
                                    // Compartments are looked up by their OID text, not by an
                                    // integer code.
                                    value = Utils.GetValue(_mainViewModel.CsisCompList, calcTable.Rows[r].ItemArray[c].ToString(), "not specified"); break;
                                case "mGirderLev2": value = Utils.GetValue(_mainViewModel.GirderLev2List, intVal, "not specified"); break;
                                case "mMaterialId": value = Utils.GetValue(_mainViewModel.MaterialList, intVal, "not specified"); break;
                                case "mMaterialIdAttachedPlateFlange": value = Utils.GetValue(_mainViewModel.MaterialList, intVal, "not specified"); break;
                                default: value = calcTable.Rows[r].ItemArray[c]; break;
                            }
                            dictRowData.Add(calcTable.Columns[c].ColumnName, value);
                        }
                    }
                }
                // The grid is passed along with the rows; an empty result means nothing is
                // exported.
                string data = Utils.Dump2String(grid, dumpData);

                // The export is tagged with the vessel id, the file name, and the rule category
                // and edition from the ship data.
                if (!string.IsNullOrEmpty( data))
                    Utils.Report2Excel(data, calcTable.TableName, "Single skin PSM", mainViewModel.VesselId, mainViewModel.FileName, mainViewModel.Ship.ShipData.RuleCategoryEnum.ToString()+ " "+ mainViewModel.Ship.ShipData.RuleEdition.ToString());
            }
            catch (Exception ex)
            {
                string messages = Utils.MessagesInException(ex);
                Log.Error(messages);
                // Errors are logged and shown to the user, not rethrown.
                MessageBox.Show("Report failed.\n" + messages, "Report");
            }

        }

        /// <summary>
        /// Reporting is allowed only when no calculation is running and the view holds at least one
        /// row.
        /// </summary>
        public bool CanReport(object parameter)
        {
            return !IsRunning && Calculations.Count > 0;
        }

        #endregion

        #region AddNewCalcCommand

        public ICommand AddNewCommand
        {
            get
            {
                if (_addNew == null)
                {
                    _addNew = new RelayCommand(
                        param => AddNew(param),
                        param => CanAddNew(param)
                    );
                }
                return _addNew;
            }
        }

        /// <summary>
        /// Adds a row with the table's defaults; failures are logged and shown in a message box
        /// instead of being thrown.
        /// </summary>
        public void AddNew(object parameter = null)
        {
            try
            {
                PressCalcDS.ReqCalcPSMDataTable calculationTable = mainViewModel.Dataset.ReqCalcPSM;
                PressCalcDS.ReqCalcPSMRow newCalc = calculationTable.NewReqCalcPSMRow();
                // Under RV5 the new row starts with a preset first compartment.
                if (IsRV5)
                    newCalc.mComp1OID = "B711F553-7183-4CE2-9967-15157876A330"; // HullplatingInDecklinesAndBilges
                calculationTable.AddReqCalcPSMRow(newCalc);
            }
            catch (Exception ex)
            {
                string messages = Utils.MessagesInException(ex);
                Log.Error(messages);
                MessageBox.Show("Failed to add new calculation.\n" + messages, "AddNew");
            }
        }

        public bool CanAddNew(object parameter)
        {
            return !IsRunning && mainViewModel.Dataset != null;
        }

        #endregion

        /// <summary>
        /// Largest value found by the Max() of the result rows under the current filter; 0 when
        /// none match.
        /// </summary>
        public double MaxResult { get; private set; }

        /// <summary>
        /// Uses the same filter as Results: rows whose Max() are 3.2 and 5.1 give 5.1, and no rows,
        /// or only negative maxima, give 0.
        /// </summary>
        private void SetMaxResult()
        {
            double max = 0;
            DataRow[] rows = _mainViewModel.Dataset.ResultsReqCalcPSM.Select(Results.RowFilter);

            foreach (DataRow r in rows)
            {
                PressCalcDS.ResultsReqCalcPSMRow row = (PressCalcDS.ResultsReqCalcPSMRow)r;
                double rmax = row.Max();
                if (rmax > max)
                    max = rmax;
            }
            MaxResult = max;
            OnPropertyChanged("MaxResult");
        }

        /// <summary>
        /// Returns a new list of the main view model's compartments whose IsInside accepts the
        /// given X position.
        /// </summary>
        internal List<CompInfo> GetCompartments(object xposMM = null)
        {
            return new List<CompInfo>(_mainViewModel.CsisCompInfoList.Where(item => item.IsInside(xposMM)));
        }
        #region ShowDetailsCommand
        public ICommand ShowDetailsCommand
        {
            get
            {
                if (_showDetailsCommand == null)
                {
                    _showDetailsCommand = new RelayCommand(
                        param => ShowDetails(param),
                        param => CanShowDetails(param)
                    );
                }
                return _showDetailsCommand;
            }
        }

        /// <summary>
        /// Always allowed, so the detail pane can be toggled at any time.
        /// </summary>
        private bool CanShowDetails(object o)
        {
            return true;
        }

        /// <summary>
        /// Flips both visibility and height together, then notifies both, because the setters below
        /// raise nothing themselves.
        /// </summary>
        private void ShowDetails(object parameter)
        {
            if (_detailsVisibility == Visibility.Visible)
            {
                DetailsVisibility = Visibility.Collapsed;
                DetailsHeight = new GridLength(0, GridUnitType.Star);
            }
            else
            {
                DetailsVisibility = Visibility.Visible;
                DetailsHeight = new GridLength(4, GridUnitType.Star);
            }

            OnPropertyChanged("DetailsVisibility");
            OnPropertyChanged("DetailsHeight");
        }

        /// <summary>
        /// Plain setter with no notification; ShowDetails raises it after changing the value.
        /// </summary>
        public Visibility DetailsVisibility 
        { 
            get { return _detailsVisibility; } 
            set{ _detailsVisibility = value; }
        }
        public GridLength DetailsHeight
        {
            get { return _detailsHeight; }
            set { _detailsHeight = value; }
        }

        /// <summary>
        /// This tooltip and the ones that follow choose their rule reference text only by IsRV5;
        /// several give an empty string outside RV5.
        /// </summary>
        public string LoadScenarioToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Design load scenarios for strength assessment.\n Pt 1, Ch 4, Sec 7, Table 1 & Table 2";
                else
                    return "Design load scenarios for strength assessment.\n Pt.3 Ch.4 Sec.7 Table 1 & Table 2";
            }
        }
        public string Compartment1ToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Determination of corrosion addition to be applied on PSM side and adjacent side.\n Pt 1, Ch 3, Sec 3, Table 1";
                else
                    return "Determination of corrosion addition to be applied on PSM side and adjacent side.\n Pt.3 Ch.3 Sec.3 Table 1";
            }
        }
        public string Compartment2ToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Determination of corrosion addition to be applied on PSM side and adjacent side.\n Pt 1, Ch 3, Sec 3, Table 1";
                else
                    return "Determination of corrosion addition to be applied on PSM side and adjacent side.\n Pt.3 Ch.3 Sec.3 Table 1";
            }
        }
        public string BeffToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.3.2]";
            }
        }
        public string CorrosionAdditionPlateSideToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.3 Sec.3 Table 1";
            }
        }
        public string StiffSpacingToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Pt 1, Ch 3, Sec 7, [1.2]";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.2]";
            }
        }
        public string SpanBendToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Pt 1, Ch 6, Sec 5, [1.1.2]";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.1.2]";
            }
        }
        public string SpanShearToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Pt 1, Ch 6, Sec 5, [1.1.3]";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.1.4]";
            }
        }
        public string TcOverrideStiffSideToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                return "Pt.3 Ch.3 Sec.3 Table 1";
            }
        }
        public string LoadModel_ToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 Table 1";
            }
        }
        public string BendingMomentFactor_fbdg_ToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 Table 1";
            }
        }
        public string ShearForceFactor_fshr_ToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 Table 1";
            }
        }
        public string ResStfDesPToolTip
        {
            get
            {
                if (!IsRV5)
                    return "Design pressure for the considered design load set calculated at the load calculation point.";
                else
                    return "Design pressure for the considered design load set calculated at the load calculation point.\n Pt.3 Ch.6 Sec.2 Table 2";
            }
        }
        public string ResPSMNetOffSectMod
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.4.6]";
            }
        }
        public string ResPSMNetReqSectMod
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 [2.1.1]";
            }
        }
        public string ResPSMNetOffShearArea
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.3 Sec.7 [1.4.6]";
            }
        }
        public string ResPSMNetReqShearArea
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 [2.1.2]";
            }
        }
        public string ResRuleStatusYieldToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 [2.1.1] and [2.1.2]";
            }
        }
        public string ResRuleStatusMaxFlangeAreaToolTip
        {
            get
            {
                if (!IsRV5)
                    return "";
                else
                    return "Pt.3 Ch.6 Sec.6 [2.1.3]";
            }
        }

        /// <summary>
        /// The test is written the other way round here, but the choice is the same as above: a
        /// reference under RV5 and an empty string otherwise.
        /// </summary>
        public string ResReqMinThickToolTip
        {
            get
            {
                if (IsRV5)
                    return "Pt.3 Ch.6 Sec.3 [3.1.1]";
                else
                    return "";
            }
        }
        public string ResRuleStatusMinThicknessToolTip
        {
            get
            {
                if (IsRV5)
                    return "Pt.3 Ch.6 Sec.3 [3.1.1]";
                else
                    return "";
            }
        }


        /// <summary>
        /// Kept in the main view model's Options rather than in this class; changing it also
        /// notifies Show_tc_Enabled, which depends on it.
        /// </summary>
        public bool Show_tc
        {
            get
            {
                return mainViewModel.Options.mPsmShow_tc;
            }
            set
            {
                if (mainViewModel.Options.mPsmShow_tc != value)
                {
                    mainViewModel.Options.mPsmShow_tc = value;

                    OnPropertyChanged("Show_tc");
                    OnPropertyChanged("Show_tc_Enabled");
                }
            }
        }
        /// <summary>
        /// The checkbox can always be turned on, but while it is on it can be turned off only when
        /// no row holds tc overrides, so columns with data cannot be hidden.
        /// </summary>
        public bool Show_tc_Enabled
        {
            get 
            {
                if (!mainViewModel.Options.mPsmShow_tc)
                    return true;
                return !Any_tc_Values();
            }
        }

        /// <summary>
        /// True when any row has a value in at least one of the three tc override columns.
        /// </summary>
        private bool Any_tc_Values()
        {
            return (from c in Calculations.Table.AsEnumerable()
                    where !(c as PressCalcDS.ReqCalcPSMRow).IsmTcOverridePSMFacePlateSideNull() || !(c as PressCalcDS.ReqCalcPSMRow).IsmTcOverridePSMSideNull() || !(c as PressCalcDS.ReqCalcPSMRow).IsmTcOverrideAttachedPlateFlangeNull()
                    select c).Any();
        }

        /// <summary>
        /// Stored in Options like Show_tc; changing it also notifies Show_pdls_Enabled.
        /// </summary>
        public bool Show_pdls
        {
            get
            {
                return mainViewModel.Options.mPsmShow_pdls;
            }
            set
            {
                if (mainViewModel.Options.mPsmShow_pdls != value)
                {
                    mainViewModel.Options.mPsmShow_pdls = value;

                    OnPropertyChanged("Show_pdls");
                    OnPropertyChanged("Show_pdls_Enabled");
                }
            }
        }
        /// <summary>
        /// Same rule as Show_tc_Enabled, using the pdls override column.
        /// </summary>
        public bool Show_pdls_Enabled
        {
            get
            {
                if (!mainViewModel.Options.mPsmShow_pdls)
                    return true;
                return !Any_pdls_Values();
            }
        }
        /// <summary>
        /// True when any row holds a pdls override value.
        /// </summary>
        private bool Any_pdls_Values()
        {
            return (from c in Calculations.Table.AsEnumerable()
                    where !(c as PressCalcDS.ReqCalcPSMRow).IsmPdlsOverrideNull()
                    select c).Any();
        }

        /// <summary>
        /// Stored in Options like the other show flags; changing it also notifies
        /// Show_Special_Enabled.
        /// </summary>
        public bool Show_Special
        {
            get
            {
                return mainViewModel.Options.mPsmShow_Special;
            }
            set
            {
                if (mainViewModel.Options.mPsmShow_Special != value)
                {
                    mainViewModel.Options.mPsmShow_Special = value;

                    OnPropertyChanged("Show_Special");
                    OnPropertyChanged("Show_Special_Enabled");
                }
            }
        }
        /// <summary>
        /// Same rule as Show_tc_Enabled, using the flare and horizontal angle columns.
        /// </summary>
        public bool Show_Special_Enabled
        {
            get 
            {
                if (!mainViewModel.Options.mPsmShow_Special)
                    return true;
                return !Any_Special_Values();
            }
        }
        /// <summary>
        /// True when any row has a flare angle or a horizontal angle.
        /// </summary>
        private bool Any_Special_Values()
        {
            return (from c in Calculations.Table.AsEnumerable()
                    where !(c as PressCalcDS.ReqCalcPSMRow).IsmAlphaFlareAngleNull() || !(c as PressCalcDS.ReqCalcPSMRow).IsmBetaHorAngNull()
                    select c).Any();
        }

        /// <summary>
        /// Appends one profile item, with its profile type, for each PSMProfileList row in table
        /// order, then makes sure the list is never empty.
        /// </summary>
        public void OnOpenFile()
        {
            if (_PSMprofileList == null)
            {
                _PSMprofileList = new List<KeyValuePair<New3DBeamProfManInputViewModel.ProfileListItem, ProfileType>>();
            }

            PressCalcDS.PSMProfileListDataTable Table = _mainViewModel.Dataset.PSMProfileList;
            if (Table != null)
            {
                foreach (PressCalcDS.PSMProfileListRow row in Table.Rows)
                {
                    New3DBeamProfManInputViewModel.ProfileListItem profItem = new New3DBeamProfManInputViewModel.ProfileListItem()
                    {
                        Id = row.TableRowId,
                        Name = row.Name,
                        Dim = row.Dim,
                        Parameters = row.Parameters,
                        Description = row.Description,
                        Corrosions = row.Corrosions
                    };
                    // The stored number is cast straight to the profile type enum.
                    GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType profItemType = (GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType)(row.ProfileTypeNo);
                    _PSMprofileList.Add(new KeyValuePair<New3DBeamProfManInputViewModel.ProfileListItem, ProfileType>(profItem, profItemType));
                }
            }

            // When the table holds no profiles, a circular tube profile is supplied so the list
            // always has at least one entry.
            if (_PSMprofileList.Count == 0)
            {
                // create a default profile
                New3DBeamProfManInputViewModel.ProfileListItem profItem = new New3DBeamProfManInputViewModel.ProfileListItem()
                    {
                        Id = 1,
                        Name = "Default profile",
                        Dim = "100.0/10.0/",
                        Parameters = "Outer Diameter=100 [mm], Thickness=10 [mm]",
                        Description = "Circular Tube",
                        Corrosions = "0 / 0 / Rule0"
                    };
                _PSMprofileList.Add(new KeyValuePair<New3DBeamProfManInputViewModel.ProfileListItem, ProfileType>(profItem, ProfileType.CircularTube));
            }
        }
        /// <summary>
        /// Replaces the editor's profile items with the working list, in order, and marks the
        /// editor as started from this tab.
        /// </summary>
        public void OnEditFile(PSMEdit editView)
        {
            if (editView == null)
                return;
            editView.profList.ViewModel.IsRunningFromRCPSMTab = true;

            if (_PSMprofileList != null && editView.profList.ViewModel != null)
            {
                editView.profList.ViewModel.ClearAllProfileItems();

                for (int i = 0; i < _PSMprofileList.Count; i++)
                {
                    New3DBeamProfManInputViewModel.ProfileListItem profItem = _PSMprofileList[i].Key;
                    ProfileType profItemType = _PSMprofileList[i].Value;
                    editView.profList.ViewModel.AddProfileItem(profItemType, profItem);
                }
                // The editor's list and delete state are refreshed once, after all items have been
                // added.
                editView.profList.ViewModel.OnPropertyChanged("ProfileList");
                editView.profList.ViewModel.OnPropertyChanged("CanDelete");
            }
        }
        /// <summary>
        /// Rebuilds the working list from the editor's items in order, taking each item's type by
        /// its index.
        /// </summary>
        public void OnEditComplete(PSMEdit editView)
        {
            if (editView == null)
                return;

            if (_PSMprofileList != null)
            {
                _PSMprofileList.Clear();
                for (int i = 0; i < editView.profList.ViewModel.ProfileList.Count; i++)
                {
                    New3DBeamProfManInputViewModel.ProfileListItem profItem = editView.profList.ViewModel.ProfileList[i];
                    ProfileType profItemType = editView.profList.ViewModel.ProfileTypeNumberForListItem(i);
                    _PSMprofileList.Add(new KeyValuePair<New3DBeamProfManInputViewModel.ProfileListItem, ProfileType>(profItem, profItemType));
                }
            }
        }

        /// <summary>
        /// Reports a change when the counts differ or when any row's id, name, dimensions,
        /// parameters, description or corrosions differ from the list entry at the same position;
        /// any exception counts as no change.
        /// </summary>
        public bool HasChanges()
        {
            try
            {
                PressCalcDS.PSMProfileListDataTable Table = _mainViewModel.Dataset.PSMProfileList;
                if (Table != null)
                {
                    if (Table.Count != _PSMprofileList.Count)
                        return true;
                    int i = 0;
                    foreach (PressCalcDS.PSMProfileListRow row in Table.Rows)
                    {
                        New3DBeamProfManInputViewModel.ProfileListItem profItem = _PSMprofileList[i].Key;
                        if (profItem.Id != row.TableRowId || profItem.Name != row.Name || profItem.Dim != row.Dim ||
                            profItem.Parameters != row.Parameters || profItem.Description != row.Description ||
                            profItem.Corrosions != row.Corrosions)
                            return true;
                        i++;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Replaces every row of PSMProfileList with the working list, in order, storing each
        /// profile type as its integer value.
        /// </summary>
        public void OnSaveFile()
        {
            if (_PSMprofileList == null) return;

            PressCalcDS.PSMProfileListDataTable Table = _mainViewModel.Dataset.PSMProfileList;
            if (Table != null)
            {
                Table.Clear();

                for (int i = 0; i < _PSMprofileList.Count; i++)
                {
                    New3DBeamProfManInputViewModel.ProfileListItem profItem = _PSMprofileList[i].Key;
                    ProfileType profItemType = _PSMprofileList[i].Value;

                    Table.AddPSMProfileListRow(
                        (int)profItemType,
                        profItem.Id,
                        profItem.Name,
                        profItem.Dim,
                        profItem.Parameters,
                        profItem.Description,
                        profItem.Corrosions);
                }
            }
        }
        /// <summary>
        /// Looks up the compartment by OID through the model and classifies it with the compartment
        /// data wrapper; unknown OIDs and types outside the six listed return false.
        /// </summary>
        private bool IsCompApplicableForUpperSurfaceCorr(string compOID)
        {
            var comp = _model.GetCsisCompartmentByOID(compOID);
            if (comp != null)
            {
                var cmpData = new DNVRV5CompartmentData(mainViewModel.ShipHM, comp, false);
                CSRCompartmentTypeEnum compType= cmpData.Type;
                // only LU_Other, LU_WBT, LU_DBT, LU_BunkerDBT, LU_SWBT and LU_Ballast are allowed for upper deck plating
                if (compType == CSRCompartmentTypeEnum.Other  || compType == CSRCompartmentTypeEnum.BallastWaterTank || 
                    compType == CSRCompartmentTypeEnum.DoubleBottom ||compType == CSRCompartmentTypeEnum.Bunker || 
                    compType == CSRCompartmentTypeEnum.WingBallast || compType == CSRCompartmentTypeEnum.DoubleSide )
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// One static logger, named after this class, shared by all instances.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
