/*
 * Backs a longitudinal strength curve view with commands: each DelegateCommand pairs an action
 * with a can-execute check built from shared workspace checks (editable ship data, a frame table
 * with sections, a Longitudinals item). The actions change the curve collection held by the
 * injected CurveViewModel, mostly inside one undo transaction, and several then publish a
 * WorkspaceChanged Save event. User curves are built as copies of the selected rule curve and,
 * when paired curves are shown, of its sister curve, with the bending copy scaled to a midship
 * value the user enters. Special-operation and fatigue curves are created from dialogs and seeded
 * with points. A CsisShip and a rule model Ship are built on first use from workspace items and
 * cached until ResetShip or SetShip_SpecialInstance clears or replaces them, and GetCurveCmd uses
 * them to let rule-specific code add follow-up curves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.Curve;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.CurveValue;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Commands
{
    /// <summary>
    /// Holds the services, the curve view model and the cached ship models that every command below
    /// reads; one instance serves the one CurveViewModel passed to its constructor.
    /// </summary>
    public class LongitudinalStrengthCommands
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IPluginStorageService _pluginStorageService;
        /// <summary>
        /// Not readonly because the Workspace property resolves the service again when this field
        /// is null.
        /// </summary>
        private IWorkspaceService _workspaceService;
        private IJournalService _journalService;
        /// <summary>
        /// Cached CsisShip, built on the first read of Ship from the workspace's ShipData,
        /// FrameTable and CompAndLoads; ResetShip clears it and SetShip_SpecialInstance replaces
        /// it.
        /// </summary>
        private CsisShip _shipCS;
        /// <summary>
        /// Rule model wrapped around _shipCS, built on the first read of ShipHM; it is cleared
        /// together with _shipCS so it is never reused on top of a different CsisShip.
        /// </summary>
        private Ship _shipHM;
        private readonly CurveViewModel _crvViewModel;
        /// <summary>
        /// Gates adding and removing user curves; it is true from construction and only
        /// SetShip_SpecialInstance sets it, to false. No statement in this class sets it back to
        /// true.
        /// </summary>
        private bool _workingOnOriginalData;

        /// <summary>
        /// Resolves the services from the global ServiceContainer and wires each command to its
        /// action and check. Most checks read the view model without a null test, so curveViewModel
        /// is expected to be non-null.
        /// </summary>
        public LongitudinalStrengthCommands(CurveViewModel curveViewModel)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _journalService = ServiceContainer.Current.Resolve<IJournalService>();

            _crvViewModel = curveViewModel;

            NewShipDataCommand = new DelegateCommand(NewShipData, CanNewShipData);

            ResetCurvesCommand = new DelegateCommand(ResetCurves, CanResetCurves);
            AddUserCurveCommand = new DelegateCommand(AddUserCurve, CanAddUserCurve);
            RemoveUserCurveCommand = new DelegateCommand(RemoveUserCurve, CanRemoveUserCurve);
            ClearCurveValuesCommand = new DelegateCommand(ClearCurveValues, CanClearCurveValues);
            ImportFromExcelCommand = new DelegateCommand(ImportCurveValues, CanImportCurveValues);
            RemoveUserCurveCommand = new DelegateCommand(RemoveUserCurve, CanRemoveUserCurve);

            AddSpecialOperationCurveCommand = new DelegateCommand(AddSpecialOperationCurve, CanAddSpecialOperationCurve);
            RemoveSpecialOperationCurveCommand = new DelegateCommand(RemoveSpecialOperationCurve, CanRemoveSpecialOperationCurve);
            AddFatigueCurveCommand = new DelegateCommand(AddFatigueCurve, CanAddFatigueCurve);
            RemoveFatigueCurveCommand = new DelegateCommand(RemoveFatigueCurve, CanRemoveFatigueCurve);

            // Starts in original-data mode, so user curves can be added and removed until a
            // special ship instance is set.
            _workingOnOriginalData = true;
        }

        /// <summary>
        /// After this, the next read of Ship rebuilds the CsisShip from the current workspace and
        /// ShipHM is rebuilt on top of it; the original-data flag is left unchanged.
        /// </summary>
        internal void ResetShip()
        {
            _shipCS = null;
            _shipHM = null;
        }

        /// <summary>
        /// Ship then returns this supplied instance instead of building one from the workspace,
        /// ShipHM is rebuilt from it on next access, and the add and remove user-curve checks
        /// return false from now on.
        /// </summary>
        internal void SetShip_SpecialInstance(CsisShip ship)
        {
            _workingOnOriginalData = false;
            _shipCS = ship;
            _shipHM = null;
        }

        #region Commands
        public DelegateCommand NewShipDataCommand { get; private set; }
        public DelegateCommand ResetCurvesCommand { get; private set; }
        public DelegateCommand AddUserCurveCommand { get; private set; }
        public DelegateCommand RemoveUserCurveCommand { get; private set; }
        public DelegateCommand ClearCurveValuesCommand { get; private set; }
        public DelegateCommand ImportFromExcelCommand { get; private set; }
        public DelegateCommand AddSpecialOperationCurveCommand { get; private set; }
        public DelegateCommand RemoveSpecialOperationCurveCommand { get; private set; }
        public DelegateCommand AddFatigueCurveCommand { get; private set; }
        public DelegateCommand RemoveFatigueCurveCommand { get; private set; }
        #endregion

        /// <summary>
        /// Beyond the common workspace checks, import needs a selected curve and the view model
        /// reporting that a user curve is selected.
        /// </summary>
        private bool CanImportCurveValues()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.SelectedCurve != null && _crvViewModel.UserIsSelected;
        }
        /// <summary>
        /// The dialog is bound to the shared view model and fills the selected user curve; a save
        /// event follows an accepted dialog.
        /// </summary>
        private void ImportCurveValues()
        {
            ImportDialog diag = new ImportDialog(_crvViewModel);
            diag.Owner = Application.Current.MainWindow;
            try
            {
                if (_crvViewModel.SelectedCurve != null)
                {
                    // The curve kind is told by the literal ship-type string; a rule curve gets
                    // only an information message and no dialog opens.
                    if (_crvViewModel.SelectedCurve.MShipType == "UserCurve")
                    {
                        diag.DataContext = _crvViewModel;
                        // ShowDialog returns bool?, and comparing with != false accepts both true
                        // and null, so a save is published in either case and skipped only on an
                        // explicit false.
                        if (diag.ShowDialog() != false)
                        {
                            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));
                        }
                    }
                    else
                    {
                        MessageBox.Show("UserCurve is not selected", "Select UserCurve", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console; the user sees nothing and no save is
                // published.
                Console.WriteLine("Exception in: " + MethodBase.GetCurrentMethod() + " => " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same view-model flag as user-curve removal, but does not require original-data
        /// mode, so values can be cleared on a special ship instance.
        /// </summary>
        private bool CanClearCurveValues()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.SelectedCurve != null && _crvViewModel.IsRemoveUserCurveEnabled;
        }

        /// <summary>
        /// Moves the selection to the user curve matching the selected one by bending/shear,
        /// condition, hog/sag and still water/wave, so clearing works whether the rule curve or its
        /// user copy was selected.
        /// </summary>
        private void ClearCurveValues()
        {
            var usCurve = FindUserCurve(_crvViewModel.SelectedCurve);
            _crvViewModel.SelectedCurve = usCurve;

            // Only MValueByUser is set to zero on each point; the points and their XAP positions
            // remain, so the curve keeps its shape grid.
            foreach (CurveValue cv in _crvViewModel.SelectedCurve.CurveValues)
                cv.MValueByUser = 0;

            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));
        }

        /// <summary>
        /// Removal also needs original-data mode, unlike clearing values.
        /// </summary>
        private bool CanRemoveUserCurve()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.SelectedCurve != null && _crvViewModel.IsRemoveUserCurveEnabled && _workingOnOriginalData;
        }

        /// <summary>
        /// Removes the user curve matching the selection and, when paired curves are shown, its
        /// sister user curve, both in one undo transaction so one undo restores them together.
        /// </summary>
        private void RemoveUserCurve()
        {
            if (_crvViewModel == null)
                return;
            if (_crvViewModel.SelectedCurve == null)
                return;

            var usCurve = FindUserCurve(_crvViewModel.SelectedCurve);
            // Checks that the curve found by matching is the one the view model reports as the
            // selected user curve; a failed check is reported through the configured trace
            // listeners.
            Trace.Assert(usCurve == _crvViewModel.SelectedUserCurve, "usCurve == _crvViewModel.SelectedUserCurve");

            if (usCurve != null && usCurve.IsUserCurve)
            {
                // The sister is taken only when the view shows paired curves and is removed only
                // if it is itself a user curve; otherwise only the one curve goes.
                GALDALOR.Nauticus.ShipData.Plugin.Model.Curve sisterCurve = _crvViewModel.ShowPairedCurves ? usCurve.SisterCurve : null;

                IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                try
                {
                    // Each curve's values are cleared before the curve itself is removed from
                    // MomCurves, all within the open transaction.
                    usCurve.CurveValues.Clear();

                    _crvViewModel.MomCurves.Curve.Remove(usCurve);

                    if (sisterCurve != null && sisterCurve.IsUserCurve)
                    {
                        sisterCurve.CurveValues.Clear();
                        _crvViewModel.MomCurves.Curve.Remove(sisterCurve);
                    }
                }
                finally
                {
                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }

                // Assigns SelectedCurve to itself so its setter runs again after the collection
                // changed.
                _crvViewModel.SelectedCurve = _crvViewModel.SelectedCurve;
            }

            // The save is published even when no matching user curve was found and nothing was
            // removed.
            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));
        }

        /// <summary>
        /// Adding needs the view model's add flag and original-data mode on top of the common
        /// workspace checks.
        /// </summary>
        private bool CanAddUserCurve()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.SelectedCurve != null && _crvViewModel.IsAddUserCurveEnabled && _workingOnOriginalData;
        }

        /// <summary>
        /// Builds the user copies of the selected rule curve and its sister. Both factors start at
        /// 1.0, so shear curves, ice curves and curves with fewer than two points are copied
        /// unscaled and without a dialog.
        /// </summary>
        private void AddUserCurve()
        {
            if (_crvViewModel == null)
                return;
            if (_crvViewModel.SelectedCurve == null)
                return;

            GALDALOR.Nauticus.ShipData.Plugin.Model.Curve sisterCurve = _crvViewModel.ShowPairedCurves ? _crvViewModel.SelectedCurve.SisterCurve : null;

            RelationalList<CurveValue> curveValues = _crvViewModel.SelectedCurve.CurveValues;
            double factorBM = 1.0;
            double factorSF = 1.0;

            // Only bending curves with at least two points, not of the Ice kind, go through the
            // midship dialog.
            if (curveValues.Count > 1 && _crvViewModel.SelectedCurve.MBendingOrShear == "Bending"
                    && _crvViewModel.SelectedCurve.MStillWaterOrWave != "Ice")
            {
                double valueAtMs = 0;
                double valueAtMs2 = 0;

                // The midship position is the mean of the first and last point's XAP, which
                // assumes the points are ordered along the ship; with XAP 0 and 200 the middle is
                // 100.
                double middle = (curveValues[0].MXAP.Value + curveValues[curveValues.Count - 1].MXAP.Value) / 2.0;

                // Finds the segment that brackets the middle and interpolates linearly: points
                // (90, 1000) and (110, 1400) with middle 100 give 1000 + 400 × 10 / 20 = 1200. If
                // the middle sits on a point shared by two segments, both give the same value. If
                // no segment brackets it, valueAtMs stays 0.
                for (int i = 0; i < curveValues.Count - 1; ++i)
                {
                    if (curveValues[i].MXAP.Value <= middle)
                    {
                        if (curveValues[i + 1].MXAP.Value >= middle)
                        {
                            valueAtMs = curveValues[i].MValueByRule.Value + (curveValues[i + 1].MValueByRule.Value - curveValues[i].MValueByRule.Value) *
                                (middle - curveValues[i].MXAP.Value) /
                                (curveValues[i + 1].MXAP.Value - curveValues[i].MXAP.Value);
                            // Rounded to a whole number with halves away from zero, so 1200.5
                            // becomes 1201 and -1200.5 becomes -1201.
                            valueAtMs = Math.Round(valueAtMs, 0, MidpointRounding.AwayFromZero);
                        }
                    }
                }

                var dlg = new MidshipCurveValueDlg();
                dlg.Owner = Application.Current.MainWindow;

                // The dialog starts with the interpolated rule value as the suggested midship
                // value.
                var vm = new MidshipCurveValueViewModel(valueAtMs);

                // The sister curve is interpolated at the middle of the selected curve's range,
                // not its own, and its value is rounded the same way.
                if (sisterCurve != null)
                {
                    for (int i = 0; i < sisterCurve.CurveValues.Count - 1; ++i)
                    {
                        if (sisterCurve.CurveValues[i].MXAP.Value <= middle)
                        {
                            if (sisterCurve.CurveValues[i + 1].MXAP.Value >= middle)
                            {
                                valueAtMs2 = sisterCurve.CurveValues[i].MValueByRule.Value + (sisterCurve.CurveValues[i + 1].MValueByRule.Value - sisterCurve.CurveValues[i].MValueByRule.Value) *
                                    (middle - sisterCurve.CurveValues[i].MXAP.Value) /
                                    (sisterCurve.CurveValues[i + 1].MXAP.Value - sisterCurve.CurveValues[i].MXAP.Value);
                                valueAtMs2 = Math.Round(valueAtMs2, 0, MidpointRounding.AwayFromZero);
                            }
                        }
                    }

                    vm.MidshipValue2 = valueAtMs2;

                    // The labels come from the sister's hog/sag kind, and the first field, which
                    // belongs to the selected curve, gets the opposite label: a Positive sister
                    // makes the first field "negative", a Sagging sister makes it "hog". Any other
                    // kind leaves the view model's own labels.
                    if (sisterCurve.MHogOrSag == CSRCurveHogOrSag.Positive)
                    {
                        vm.ValueText = "Midship negative:";
                        vm.ValueText2 = "Midship positive:";
                    }
                    else if (sisterCurve.MHogOrSag == CSRCurveHogOrSag.Negative)
                    {
                        vm.ValueText = "Midship positive:";
                        vm.ValueText2 = "Midship negative:";
                    }
                    else if (sisterCurve.MHogOrSag == CSRCurveHogOrSag.Sagging)
                    {
                        vm.ValueText = "Midship hog:";
                        vm.ValueText2 = "Midship sag:";
                    }
                    else if (sisterCurve.MHogOrSag == CSRCurveHogOrSag.Hogging)
                    {
                        vm.ValueText = "Midship sag:";
                        vm.ValueText2 = "Midship hog:";
                    }
                }

                dlg.DataContext = vm;

                bool? result = dlg.ShowDialog();
                // Only an explicit true goes on; cancelling or closing the dialog returns before
                // any transaction opens, so nothing is added.
                if (result == true)
                {
                    // The factor is the entered value over the rule value: rule 1200 and entered
                    // 1500 give 1.25. When the rule midship value is 0 the factor stays 1.0 and
                    // the entered value has no effect.
                    if (Math.Abs(valueAtMs) > 0.0)
                        factorBM = vm.MidshipValue / valueAtMs;
                    // The sister factor is formed the same way from the second field and the
                    // sister's interpolated value, and applies only when a sister exists.
                    if (sisterCurve != null && Math.Abs(valueAtMs2) > 0.0)
                        factorSF = vm.MidshipValue2.Value / valueAtMs2;
                }
                else
                    return;
            }

            // One undo transaction covers creating both copies and any rule-specific follow-up
            // curves.
            IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            if (undoRedoService != null)
                undoRedoService.BeginUndoTransaction(string.Empty, null);
            try
            {
                AddUserCurve(factorBM, _crvViewModel.SelectedCurve);

                if (sisterCurve != null)
                {
                    AddUserCurve(factorSF, sisterCurve);
                }
            }
            finally
            {
                if (undoRedoService != null)
                    undoRedoService.EndUndoTransaction();
            }

            // Re-runs the SelectedCurve setter so the view reflects the new curves, then publishes
            // a save.
            _crvViewModel.SelectedCurve = _crvViewModel.SelectedCurve;
            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));
        }

        /// <summary>
        /// AddCurve creates a user curve for the rule curve, and CopyCurveValues fills it from the
        /// rule curve's points with the factor passed along. Rule-specific code may then derive one
        /// further curve from the new curve's data row.
        /// </summary>
        private void AddUserCurve(double factor, GALDALOR.Nauticus.ShipData.Plugin.Model.Curve ruleCurve)
        {
            var ac = new AddCurve(_crvViewModel);
            GALDALOR.Nauticus.ShipData.Plugin.Model.Curve usCurve = ac.AddUserCurve(ruleCurve);
            // Nothing is copied when AddCurve returns null or the new curve has no backing data
            // row.
            if (usCurve != null && usCurve.CMomentAndShearForceCurves != null)
            {
                AddCurveValue.CopyCurveValues(ruleCurve, usCurve, factor);

                CommonCommand_HullGirderLoads curveCmd = GetCurveCmd();
                // GetCurveCmd returns null for rules other than MELVENIX RV5 and CSR H. In that case
                // only the scaled copy is added.
                if (curveCmd != null)
                {
                    // OnNewUserCurveCreated gets the new curve's data row; a non-null result is a
                    // further curve row that ac.Add wraps in a model curve, then each of its
                    // CCurveValues rows becomes a curve value.
                    global::GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves momCurve = curveCmd.OnNewUserCurveCreated(usCurve.CMomentAndShearForceCurves);
                    if (momCurve != null)
                    {
                        var usCurve1 = ac.Add(momCurve);
                        if (usCurve1 != null)
                        {
                            foreach (var cv in momCurve.GetCCurveValuesRows())
                            {
                                AddCurveValue.Add(usCurve1, cv);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs a CompAndLoads item in the workspace; unlike user curves, no curve selection or
        /// original-data mode is required.
        /// </summary>
        private bool CanAddSpecialOperationCurve()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && Workspace.Children.OfType<CompAndLoads>().Any();
        }

        /// <summary>
        /// Creates a curve for special operations from a dialog, seeds its points, and lets
        /// rule-specific code add a follow-up curve.
        /// </summary>
        private void AddSpecialOperationCurve()
        {
            if (_crvViewModel == null)
                return;

            // The kind is taken from the view's current filters: bending or shear, and still water
            // or wave.
            CSRCurveBendingOrShear bs = _crvViewModel.IsBending ? CSRCurveBendingOrShear.Bending : CSRCurveBendingOrShear.Shear;
            CSRCurveStillwaterOrWave sw = _crvViewModel.IsStillWater ? CSRCurveStillwaterOrWave.Stillwater : CSRCurveStillwaterOrWave.Wave;
            // A bi-moment view overrides both to BiMoment and Wave, whatever the other filters
            // say.
            if (_crvViewModel.IsBiMoments)
            {
                bs = CSRCurveBendingOrShear.BiMoment;
                sw = CSRCurveStillwaterOrWave.Wave;
            }

            // Reading Ship builds the CsisShip on first use and throws when the workspace lacks
            // ShipData, FrameTable or CompAndLoads.
            bool lds = Ship.ShipData.HasLargeDeckOpenings;

            var vm = new NewSpecialOperationsCurveViewModel(bs, sw, lds);
            // When a fixed type has been set on this object, it is passed to the dialog view model
            // before the dialog opens.
            if (SpecialOperationFixedCurveType != null)
                vm.SetFixedCurveType(SpecialOperationFixedCurveType);

            var dlg = new NewSpecialOperationsCurveDlg { Owner = Application.Current.MainWindow, DataContext = vm };

            bool? result = dlg.ShowDialog();
            // Only an explicit true creates anything; cancelling leaves the selection unchanged.
            if (result == true)
            {
                GALDALOR.Nauticus.ShipData.Plugin.Model.Curve usCurve = null;

                IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                // Here the transaction is ended only after every step succeeds; on an exception it
                // is cancelled instead, and the error is logged.
                try
                {
                    var ac = new AddCurve(_crvViewModel);
                    usCurve = ac.AddSpecialOperations(bs, sw, vm.CurveType, vm.Description);
                    if (usCurve != null && usCurve.CMomentAndShearForceCurves != null)
                    {
                        // Points are seeded before the follow-up command runs, so
                        // OnNewUserCurveCreated receives a curve row that already has its value
                        // rows.
                        AddSpecialOperationCurvePoints(usCurve);

                        CommonCommand_HullGirderLoads curveCmd = GetCurveCmd();
                        if (curveCmd != null)
                        {
                            global::GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves momCurve = curveCmd.OnNewUserCurveCreated(usCurve.CMomentAndShearForceCurves);
                            if (momCurve != null)
                            {
                                var usCurve1 = ac.Add(momCurve);
                                if (usCurve1 != null)
                                {
                                    foreach (var cv in momCurve.GetCCurveValuesRows())
                                    {
                                        AddCurveValue.Add(usCurve1, cv);
                                    }
                                }
                            }
                        }
                    }

                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to add curve for special operations. " + ex.Message, ex, true, false);
                    if (undoRedoService != null)
                        undoRedoService.CancelUndoTransaction();
                }

                // Runs after success or failure: the filter is applied again, SelectedCurve is
                // cleared and the new curve, or null if creation failed early, becomes the
                // selected item.
                _crvViewModel.SetFilter();
                _crvViewModel.SelectedCurve = null;
                _crvViewModel.SelectedItem = usCurve;
            }
        }

        /// <summary>
        /// Seeds a new special-operations curve. Wave curves copy a reference curve's points at
        /// half value; still-water curves, and wave curves without a reference, get two zero
        /// points.
        /// </summary>
        private void AddSpecialOperationCurvePoints(GALDALOR.Nauticus.ShipData.Plugin.Model.Curve curve)
        {
            ShipDataDS.CMomentAndShearForceCurves refCurve = null;
            if (curve.MStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
            {
                // The reference is looked up in the same ShipDataDS that holds the new curve's
                // row.
                ShipDataDS shipDataDS = curve.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS;

                string condition;
                DataRow[] foundRows;

                // A user seagoing wave curve is preferred as reference. Only if none exists is the
                // MELVENIX RV5 rule curve used. If several match, the first row returned is taken.
                condition = "mShipType = '" + CSRCurveShipType.UserCurve + "' AND mBendingOrShear = '" + curve.MBendingOrShear + "' AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "' AND mCondition = '" + CSRCurveCondition.Seagoing + "' AND mHogOrSag = '" + curve.MHogOrSag + "'";
                // DataTable.Select filters with the expression built above, so every field value
                // is compared as a quoted string.
                foundRows = shipDataDS.CMomentAndShearForceCurvesTable.Select(condition);
                if (foundRows.Length == 0)
                {
                    condition = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mBendingOrShear = '" + curve.MBendingOrShear + "' AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "' AND mCondition = '" + CSRCurveCondition.Seagoing + "' AND mHogOrSag = '" + curve.MHogOrSag + "'";
                    foundRows = shipDataDS.CMomentAndShearForceCurvesTable.Select(condition);
                }
                // When neither lookup matches, refCurve stays null and the two-point zero seeding
                // below is used.
                if (foundRows.Length != 0)
                    refCurve = foundRows[0] as ShipDataDS.CMomentAndShearForceCurves;
            }

            if (refCurve == null)
            {
                ShipData.Plugin.Model.ShipData usShipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
                // The two points lie at Lbp − L and at Lbp: with Lbp 200 m and L 195 m they sit at
                // 5 m and 200 m, both with value 0.
                double usx = usShipData.MainDimensions.Lbp.ValueInMeter - usShipData.MainDimensions.L.ValueInMeter;
                double usx2 = usShipData.MainDimensions.Lbp.ValueInMeter;

                ShipDataDS.CCurveValues cv = BendingMomentSetDSF.AddCurveValue(curve.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS,
                    curve.CMomentAndShearForceCurves, string.Empty, usx, 0.0, true);
                AddCurveValue.Add(curve, cv);

                ShipDataDS.CCurveValues cv2 = BendingMomentSetDSF.AddCurveValue(curve.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS,
                    curve.CMomentAndShearForceCurves, string.Empty, usx2, 0.0, true);
                AddCurveValue.Add(curve, cv2);
            }
            else
            {
                // Each reference point is copied at the same XAP with half its value, so a
                // reference value of 3000 becomes 1500.
                ShipDataDS.CCurveValues[] cvs = refCurve.GetCCurveValuesRows();
                if (cvs != null)
                {
                    foreach (ShipDataDS.CCurveValues cv in cvs)
                    {
                        double valueAtPoint = 0.0;
                        // A user reference curve is read through its user values and a rule
                        // reference curve through its rule values before halving.
                        if (refCurve.mShipType == CSRCurveShipType.UserCurve)
                        {
                            valueAtPoint = cv.mValueByUser / 2.0;
                        }
                        else
                        {
                            valueAtPoint = cv.mValueByRule / 2.0;
                        }

                        ShipDataDS.CCurveValues cv1 = BendingMomentSetDSF.AddCurveValue(curve.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS,
                            curve.CMomentAndShearForceCurves, string.Empty, cv.mXAP, valueAtPoint, true);
                        AddCurveValue.Add(curve, cv1);
                    }
                }
            }
        }

        /// <summary>
        /// When set, AddSpecialOperationCurve locks its dialog to this curve type.
        /// </summary>
        public CSRCurveHogOrSag SpecialOperationFixedCurveType { get; set; }

        /// <summary>
        /// Enabled only when the view model reports a special-operations curve as selected.
        /// </summary>
        private bool CanRemoveSpecialOperationCurve()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.IsSelectedSpecialOperations;
        }

        /// <summary>
        /// Removes the selected special-operations curve in one undo transaction; unlike user-curve
        /// removal, no save event is published afterwards.
        /// </summary>
        private void RemoveSpecialOperationCurve()
        {
            if (_crvViewModel == null)
                return;
            if (_crvViewModel.SelectedUserCurve == null)
                return;

            GALDALOR.Nauticus.ShipData.Plugin.Model.Curve usCurve = _crvViewModel.SelectedUserCurve;
            if (usCurve != null && usCurve.IsSpecialOperationsCurve)
            {
                if (IsCurveUsedInAnyLoadCondition())
                {
                    // The question defaults to No, and answering No returns before anything
                    // changes.
                    if (MessageBox.Show(Application.Current.MainWindow, "Do you realy want to delete?\n\nThis curve is used in existing load condition!", "Delete curve for special operations",
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                        return;
                }

                IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                try
                {
                    // Values are cleared before the curve is removed; the transaction is ended in
                    // finally even if removal throws.
                    usCurve.CurveValues.Clear();

                    _crvViewModel.MomCurves.Curve.Remove(usCurve);
                }
                finally
                {
                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }

                // Re-runs the SelectedCurve setter so the view reflects the removal.
                _crvViewModel.SelectedCurve = _crvViewModel.SelectedCurve;
            }
        }

        /// <summary>
        /// Same requirements as adding a special-operations curve; the rule-set test happens inside
        /// the action, so the command can be enabled for rule sets where it does nothing.
        /// </summary>
        private bool CanAddFatigueCurve()
        {
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && Workspace.Children.OfType<CompAndLoads>().Any();
        }

        /// <summary>
        /// Creates a fatigue wave bending curve from a dialog, wraps the returned data row in a
        /// model curve and copies its points.
        /// </summary>
        private void AddFatigueCurve()
        {
            if (_crvViewModel == null)
                return;

            // Fatigue curves are only created under MELVENIX RV5 or the offshore rule set. For any
            // other rule set the command does nothing.
            if (!Ship.ShipData.IsGALRETO() && !Ship.ShipData.IsOBBEBEX_Offshore())
                return;

            // The dialog view model receives the CsisShip, which is built here if not yet cached.
            var vm = new NewFatigueCurveViewModel(Ship);

            var dlg = new NewFatigueCurveDlg { Owner = Application.Current.MainWindow, DataContext = vm };

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                GALDALOR.Nauticus.ShipData.Plugin.Model.Curve usCurve = null;

                IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                try
                {
                    ShipDataDS.CMomentAndShearForceCurves curveData = null;

                    if (Ship.ShipData.IsGALRETO() || Ship.ShipData.IsOBBEBEX_Offshore())
                    {
                        // Accessing ShipHM builds and caches the rule model on first use. For MELVENIX
                        // RV5 it also points to the direct-calculated-loads file in the workspace
                        // folder.
                        GALRETOCommands_HullGirderLoads curveCmd = new GALRETOCommands_HullGirderLoads(ShipHM);

                        // The rule command builds the data row from the dialog's ship, description
                        // and base curve; a null result means nothing was created.
                        curveData = curveCmd.CreateFatigueWaveBMCurve(vm.Ship, vm.Description, vm.BaseCurve);
                    }
                    else
                    {
                        if (undoRedoService != null)
                            undoRedoService.CancelUndoTransaction();
                        return;
                    }

                    // Returning here and at the else branch above cancels the open transaction
                    // first.
                    if (curveData == null)
                    {
                        if (undoRedoService != null)
                            undoRedoService.CancelUndoTransaction();
                        return;
                    }

                    // Wraps the new row in a model curve with a fresh GUID as C_OID and copies the
                    // row's classification fields onto it.
                    usCurve = new GALDALOR.Nauticus.ShipData.Plugin.Model.Curve
                    {
                        CMomentAndShearForceCurves = curveData,
                        C_OID = Guid.NewGuid().ToString(),
                        MShipType = curveData.mShipType,
                        MBendingOrShear = curveData.mBendingOrShear,
                        MStillWaterOrWave = curveData.mStillWaterOrWave,
                        MHogOrSag = curveData.mHogOrSag,
                        MCondition = curveData.mCondition,
                        MDescription = curveData.mDescription,
                        MCurveType = curveData.mCurveType,
                        MAllowUserCurve = curveData.mAllowRuleCurve,
                        MAllowRuleCurve = curveData.mAllowRuleCurve
                    };
                    // The value list is created with the curve as owner and "CurveValues" as its
                    // property name.
                    usCurve.CurveValues = new RelationalList<CurveValue>(usCurve, "CurveValues", true);

                    // The curve enters MomCurves before its values are filled, inside the same
                    // transaction.
                    _crvViewModel.MomCurves.Curve.Add(usCurve);

                    // Each CCurveValues row of the new curve becomes one CurveValue, with frame,
                    // user flag, rule and user values and XAP copied from the row.
                    foreach (ShipDataDS.CCurveValues curveValues in usCurve.CMomentAndShearForceCurves.GetCCurveValuesRows())
                    {
                        CurveValue curveValue = new CurveValue();
                        curveValue.SetNewCurveValues(curveValues);

                        curveValue.MFrame = curveValues.mFrame;
                        curveValue.MIsUserDefined = curveValues.mIsUserDefined;
                        curveValue.MValueByRule = curveValues.mValueByRule;
                        curveValue.MValueByUser = curveValues.mValueByUser;
                        curveValue.MXAP = curveValues.mXAP;

                        usCurve.CurveValues.Add(curveValue);
                    }

                    // The transaction is ended only once the curve and all its values are added;
                    // an exception cancels it instead.
                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to add curve for special operations. " + ex.Message, ex, true, false);
                    if (undoRedoService != null)
                        undoRedoService.CancelUndoTransaction();
                }

                // Re-applies the filter and selects the new curve, or null when creation failed
                // before the curve was built.
                _crvViewModel.SetFilter();
                _crvViewModel.SelectedCurve = null;
                _crvViewModel.SelectedItem = usCurve;
            }
        }

        private bool CanRemoveFatigueCurve()
        {
            // The null-conditional read makes a missing selected user curve disable the command;
            // only curves with condition "Fatigue" qualify.
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength() && _crvViewModel.SelectedUserCurve?.MCondition == "Fatigue";
        }
        /// <summary>
        /// Removes the selected fatigue curve after clearing its values, in one undo transaction
        /// ended in finally; no save event is published.
        /// </summary>
        private void RemoveFatigueCurve()
        {
            if (_crvViewModel == null)
                return;
            if (_crvViewModel.SelectedUserCurve == null)
                return;

            GALDALOR.Nauticus.ShipData.Plugin.Model.Curve usCurve = _crvViewModel.SelectedUserCurve;
            if (usCurve != null && usCurve.MCondition == "Fatigue")
            {
                IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                try
                {
                    usCurve.CurveValues.Clear();

                    _crvViewModel.MomCurves.Curve.Remove(usCurve);
                }
                finally
                {
                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }

                _crvViewModel.SelectedCurve = _crvViewModel.SelectedCurve;
            }
        }

        private bool IsCurveUsedInAnyLoadCondition()
        {
            return false;
        }

        /// <summary>
        /// Delegates the reset to ResetCurves on the view model, then publishes a save.
        /// </summary>
        private void ResetCurves()
        {
            if (_crvViewModel == null)
                return;

            Utils.Curve.ResetCurves rc = new Utils.Curve.ResetCurves(_crvViewModel);
            rc.Reset();

            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));
        }

        private bool CanResetCurves()
        {
            // Reset needs only the common workspace checks, no curve selection.
            return CanEditShipData() && HasFrameTable() && HasLongitudinalStrength();
        }

        /// <summary>
        /// Creates a new ShipData instance and adds it to the current workspace
        /// </summary>
        private void NewShipData()
        {
            try
            {
                // The concept is created under the current workspace, given the fixed file name
                // ShipData.xml and its default values, then added to the items and saved; any
                // exception is only written to the console.
                Longitudinals item = _workspaceService.CreateConcept<Longitudinals>((CompositeConcept)_workspaceService.CurrentWorkspace);
                item.FileName = "ShipData.xml";
                item.LoadDefaultValues();

                _workspaceService.CurrentWorkspace.Items.Add(item);
                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Save, _workspaceService.CurrentWorkspace));

                Console.WriteLine(@"Part ""{0}"" added successfully.", "LongitudinalStrength");
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Specifies whether the NewShipData command can currently execute
        /// </summary>
        /// <returns></returns>
        private bool CanNewShipData()
        {
            // Enabled only when the workspace has an item named ShipData whose file exists on
            // disk.
            return HasValidWorkspace();
        }
        /// <summary>
        /// Static, so it resolves the services itself. When the workspace has ShipData, it adds a
        /// Longitudinals item pointing at the ShipData file name unless Items already contains it.
        /// It publishes no save and only prints errors.
        /// </summary>
        public static void SilentlyGetShipData()
        {
            try
            {
                IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

                if (workspaceService == null)
                {
                    return;
                }
                if (pluginStorageService == null)
                {
                    return;
                }

                // The direct cast throws when the current workspace is null or not a
                // PluginWorkspace; the catch below turns that into a console message.
                bool haveShipDataAlready = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().Any();

                string shipDataFile = "";

                if (haveShipDataAlready)
                {
                    ShipData.Plugin.Model.ShipData shipData = null;

                    foreach (IWorkspaceItem item in workspaceService.CurrentWorkspace.Items)
                    {
                        // If several items are named ShipData, the last one sets both shipData and
                        // the path.
                        if (item.Name == "ShipData")
                        {
                            shipData = item as ShipData.Plugin.Model.ShipData;
                            // The full path is built, but only its file name is used below.
                            shipDataFile = pluginStorageService.ClientRoot + "\\" + workspaceService.CurrentWorkspace.RelativePath + "\\" +
                                item.Name + "\\" + item.FileName;
                        }
                    }

                    if (shipData == null)
                    {
                        return;
                    }

                    Longitudinals item1 = workspaceService.CreateConcept<Longitudinals>((CompositeConcept)workspaceService.CurrentWorkspace);
                    item1.FileName = Path.GetFileName(shipDataFile);
                    if (!workspaceService.CurrentWorkspace.Items.Contains(item1))
                    {
                        workspaceService.CurrentWorkspace.Items.Add(item1);
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Find selected curve (as in Model.Ship) in ship data (as in Model.Curve) and returns it
        /// The finding isn't based on object guid's but on the values of bending/shear, stillwater/wave and hog/sag
        /// </summary>
        /// <param name="ruleCurve">Rule curve for find the userCurve</param>
        /// <returns></returns>
        public GALDALOR.Nauticus.ShipData.Plugin.Model.Curve FindUserCurve(GALDALOR.Nauticus.ShipData.Plugin.Model.Curve ruleCurve)
        {
            GALDALOR.Nauticus.ShipData.Plugin.Model.Curve crvCSIS = null;
            try
            {
                // Matches on four classification fields plus the literal "UserCurve" ship type and
                // returns the first match in the source collection's order. A null ruleCurve makes
                // every test false, so the result is null; an exception is printed and null is
                // returned.
                crvCSIS = _crvViewModel.MomCurves.CurveCollectionView.SourceCollection.Cast<GALDALOR.Nauticus.ShipData.Plugin.Model.Curve>().ToList()
                .Where(i => ruleCurve != null && (
                            i.MBendingOrShear == ruleCurve.MBendingOrShear &&
                            i.MCondition == ruleCurve.MCondition &&
                            i.MHogOrSag == ruleCurve.MHogOrSag &&
                            i.MStillWaterOrWave == ruleCurve.MStillWaterOrWave &&
                            i.MShipType == "UserCurve"
                   )).FirstOrDefault();

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in: " + MethodBase.GetCurrentMethod() + " => " + ex.Message);
            }
            return crvCSIS;
        }

        /// <summary>
        /// Find selected curve in ruleCurve
        /// </summary>
        /// <param name="selCurve">Selected curve</param>
        /// <returns>Selected curve</returns>
        public GALDALOR.Nauticus.ShipData.Plugin.Model.Curve FindRuleCurve(GALDALOR.Nauticus.ShipData.Plugin.Model.Curve selCurve)
        {
            // Matches the same four fields as FindUserCurve, but against the ship type named by
            // the ship's rule category.
            string ruleCat;
            try
            {
                PluginWorkspace workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                if (workspace != null)
                {
                    // Single throws when the workspace has no ShipData or more than one, and the
                    // catch then returns null.
                    var ship = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();

                    List<GALDALOR.Nauticus.ShipData.Plugin.Model.Curve> crvShipData = _crvViewModel.MomCurves.CurveCollectionView.SourceCollection.Cast<GALDALOR.Nauticus.ShipData.Plugin.Model.Curve>().ToList();

                    // The category name is used as the curves' ship-type string, except that
                    // "CSR_H" becomes "HSR"; every other name passes through unchanged.
                    ruleCat = ship.ApplicableRules.CsisShipData.RuleCategoryEnum.ToString();
                    if (ruleCat == "GALRETO")
                        ruleCat = "GALRETO";
                    else if (ruleCat == "CSR_H")
                        ruleCat = "HSR";

                    return crvShipData.Where(i => i.MBendingOrShear == selCurve.MBendingOrShear &&
                                                  i.MCondition == selCurve.MCondition &&
                                                  i.MHogOrSag == selCurve.MHogOrSag &&
                                                  i.MStillWaterOrWave == selCurve.MStillWaterOrWave &&
                                                  i.MShipType == ruleCat
                    ).FirstOrDefault();
                }
                // Returns null when the current workspace is not a PluginWorkspace.
                return null;

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in: " + MethodBase.GetCurrentMethod() + " => " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds and caches the CsisShip on first read. It throws NullReferenceException naming
        /// the missing ShipData, FrameTable or CompAndLoads item, and returns the cached value,
        /// possibly null, when there is no current workspace.
        /// </summary>
        internal CsisShip Ship
        {
            get
            {
                if (_shipCS == null && _workspaceService.CurrentWorkspace != null)
                {
                    CompositeConcept workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                    if (workspace == null)
                        throw new NullReferenceException("Workspace not found.");
                    ShipData.Plugin.Model.ShipData shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData == null)
                        throw new NullReferenceException("Ship Data not found in Workspace");
                    FrameTable.Plugin.Model.FrameTable frameTable = workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                    if (frameTable == null)
                        throw new NullReferenceException("Frame Table not found in Workspace");
                    CompAndLoads compAndLoads = workspace.Children.OfType<CompAndLoads>().FirstOrDefault();
                    if (compAndLoads == null)
                        throw new NullReferenceException("Compartment and Loads not found in Workspace");

                    // The ship is created from the ShipData's vessel id, then given ship data,
                    // frame table and compartments in that order.
                    _shipCS = new CsisShip(shipData.CsisShipData.VesselId);
                    _shipCS.SetShipData(shipData.CsisShipData);
                    _shipCS.SetFrameTable(frameTable.CsisFrameTable);
                    _shipCS.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
                }

                return _shipCS;
            }
            set
            {
                // Replaces only the CsisShip; an already built ShipHM keeps the ship it was built
                // on.
                _shipCS = value;
            }
        }

        /// <summary>
        /// Built on first use from Ship and initialised before the rule-specific loads path is set;
        /// stays null when Ship is null.
        /// </summary>
        private Ship ShipHM
        {
            get
            {
                if (_shipHM == null)
                {
                    CsisShip csSh = Ship;
                    if (csSh != null)
                    {
                        _shipHM = new Ship();
                        _shipHM.CsisShip = csSh;
                        _shipHM.Init();
                        // Only MELVENIX RV5 ships get a direct-loads file path. It is built under the
                        // client root and the workspace relative path.
                        if (_shipHM.ApplicableRules.IsGALRETO)
                        {
                            PluginWorkspace workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                            if (workspace != null)
                            {
                                string path = Path.Combine(_pluginStorageService.ClientRoot, workspace.RelativePath, "DirectCalculatedLoads.h5");
                                _shipHM.DirectCalculatedLoads.LoadsFileName = path;
                            }
                        }
                    }
                }
                return _shipHM;
            }
        }

        /// <summary>
        /// Returns the rule-specific curve command, or null for rule sets other than MELVENIX RV5 and
        /// CSR H. MELVENIX RV5 uses the rule model ShipHM, while CSR H uses the CSIS ship directly.
        /// </summary>
        private CommonCommand_HullGirderLoads GetCurveCmd()
        {
            // Reads Ship on each call, which can throw when workspace items are missing, and
            // creates a new command object every time.
            if (Ship != null)
            {
                if (Ship.ShipData.IsGALRETO())
                {
                    return new GALRETOCommands_HullGirderLoads(ShipHM);
                }
                if (Ship.ShipData.IsCSR_H())
                {
                    return new HSRCommands_Ch4_Sc3_HullGirderLoads(Ship);
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the workspace service again if the field is null; returns null when the current
        /// workspace is not a PluginWorkspace.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                if (_workspaceService == null)
                {
                    _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                }
                return _workspaceService.CurrentWorkspace as PluginWorkspace;
            }
        }

        /// <summary>
        /// Helper function which checks that the ShipData plugin which belongs to this plugin exists,
        /// and is 'checked out to you' (in such workflows). This is to make sure that the user does not
        /// make any unintended changes to other plugins' data
        /// </summary>
        /// <returns>True if we own valid shipdata</returns>
        private bool CanEditShipData()
        {
            // In shared mode the check goes to IsCheckedOutToCurrentUser even when no ShipData
            // exists, passing null; otherwise any existing ShipData permits editing.
            PluginWorkspace workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workspace != null)
            {
                // Ensure the ship data is 'available' for editing
                ShipData.Plugin.Model.ShipData shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                if (workspace.UseSharedShipDataAndLibraries)
                    return workspace.IsCheckedOutToCurrentUser(shipData); // Something checked out to us

                return shipData != null;	// The workspace has its own ShipData so all is permitted
            }
            return false;
        }

        /// <summary>
        /// Helper function which checks that the FrameTable plugin exists in the workspace
        /// and has frame sections
        /// </summary>
        /// <returns>True if we have a valid FrameTable</returns>
        private bool HasFrameTable()
        {
            // The frame table must exist and hold at least one frame section.
            if (Workspace != null)
            {
                FrameTable.Plugin.Model.FrameTable frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                if (frameTable != null)
                    return frameTable.FrameSections.Count > 0 && Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().Any();

                else return false;
            }

            else return false;
        }

        /// <summary>
        /// Helper function which checks that the workspace holds longitudinal strength data
        /// </summary>
        /// <returns>True if the workspace has longitudinal strength data</returns>
        private bool HasLongitudinalStrength()
        {
            // The direct cast throws if the current workspace is not a PluginWorkspace.
            return _workspaceService.CurrentWorkspace != null &&
                   ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<Longitudinals>().Any();
        }

        /// <summary>
        /// Helper function checking the workspace is valid for this command
        /// </summary>
        /// <returns></returns>
        private bool HasValidWorkspace()
        {
            // With no item named ShipData the path stays empty and File.Exists returns false, so
            // the command stays disabled.
            if (_workspaceService.CurrentWorkspace != null)
            {
                string shipDataFile = "";

                foreach (IWorkspaceItem item in _workspaceService.CurrentWorkspace.Items)
                {
                    if (item.Name == "ShipData")
                    {
                        shipDataFile = _pluginStorageService.ClientRoot + "\\" + _workspaceService.CurrentWorkspace.RelativePath + "\\" +
                            item.Name + "\\" + item.FileName;
                    }
                }

                return File.Exists(shipDataFile) && (_workspaceService.CurrentWorkspace != null);
            }
            else
                return false;
        }
    }
}
