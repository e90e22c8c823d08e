/*
 * Rebuilds a ship's moment and shear force curves. A rule-set command runs on a ship object, and
 * its curve rows are merged into the workspace's ship data set. GetCurveCmd picks the command from
 * the ship's rule flags, and all three reset methods call it and then
 * InitializeMomentAndShearForceCurves between BeginInit and EndInit on the data set. After a
 * successful Reset, a "foundation" string built from ship data and frame table rows is stored in
 * the ship's dictionary. IsCurveFoundationChanged rebuilds that string and compares it with the
 * stored one to tell whether the curves were calculated from older inputs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.Curve
{
    /// <summary>
    /// Each Reset call sets _shipData and _shipCopy and then uses them in its later steps; the view
    /// model's MomCurves collection is refilled from the data set at the end.
    /// </summary>
    public class ResetCurves
    {
        /// <summary>
        /// Dictionary key under which the joined foundation string is stored and looked up.
        /// </summary>
        private const string CurvesFoundationKey = "CurvesFoundation";
        private readonly CurveViewModel _curveViewModel;
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        private readonly IPluginStorageService _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
        /// <summary>
        /// The single ShipData child of the current PluginWorkspace; if a later Reset finds no
        /// suitable workspace, it keeps the value from an earlier call.
        /// </summary>
        private ShipData.Plugin.Model.ShipData _shipData;
        /// <summary>
        /// Ship built by ClassicHelpers.MakeCsisShip(null); the rule command is created on it, and
        /// its curve tables are merged into _shipData afterwards.
        /// </summary>
        private CsisShip _shipCopy;


        public ResetCurves(CurveViewModel curveViewModel)
        {
            try
            {
                _curveViewModel = curveViewModel;

            }
            catch (Exception ex)
            {
                Console.WriteLine($"Exception in: {MethodBase.GetCurrentMethod()} => {ex.Message}");
            }
        }

        /// <summary>
        /// Attaches the CsisShip to a new Ship and calls Init before ApplicableRules is read.
        /// </summary>
        private Ship GetShipHM(CsisShip csisShip)
        {
            var ship = new Ship();
            ship.CsisShip = csisShip;
            ship.Init();
            // Only GALRETO ships get the direct loads file path, and only inside a
            // PluginWorkspace.
            if (ship.ApplicableRules.IsGALRETO)
            {
                var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;

                if (workspace != null)
                {// add calculated direct loads file name because it is not loaded with ship data anymore
                    // Path is ClientRoot, then the workspace's relative path, then the fixed file
                    // name.
                    string fileName = System.IO.Path.Combine(_pluginStorageService.ClientRoot, workspace.RelativePath, "DirectCalculatedLoads.h5");
                    ship.DirectCalculatedLoads.LoadsFileName = fileName;
                }
            }

            return ship;
        }


        /// <summary>
        /// Returns null for a null ship or when no listed rule flag is set; Reset then shows a
        /// message, ResetRuleCurves throws, and ResetCSISRuleCurves returns.
        /// </summary>
        public CommonCommand_HullGirderLoads GetCurveCmd(CsisShip ship)
        {
            if (ship != null)
            {
                if (ship.ShipData.IsGALRETO() || ship.ShipData.IsOBBEBEX_Offshore() || ship.ShipData.IsOBBEBEX_HSLC() || ship.ShipData.IsOBBEBEX_RUNAV() || ship.ShipData.IsOBBEBEX_RUYACHT())
                {
                    // These rule sets all share the GALRETO command, built on a Ship made by
                    // GetShipHM.
                    return new GALRETOCommands_HullGirderLoads(GetShipHM(ship));
                }
                else if (ship.ShipData.IsCSR_H())
                {
                    // CSR_H builds the HSR command directly on the CsisShip, without going through
                    // GetShipHM.
                    return new HSRCommands_Ch4_Sc3_HullGirderLoads(ship);
                }
            }
            return null;
        }


        public void Reset()
        {
            // A non-null curvesBackup tells the catch block that the tables were cleared but not
            // yet refilled; it is set to null once the merge has succeeded.
            DataTable curvesBackup = null;
            DataTable valuesBackup = null;
            try
            {
                // If the workspace is not a PluginWorkspace or has no children, the earlier
                // _shipData and _shipCopy stay in use (null on the first call).
                if (_workspaceService.CurrentWorkspace is PluginWorkspace)
                {
                    var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                    if (workspace.Children.Count != 0)
                    {
                        List<ShipData.Plugin.Model.ShipData> shipDataList = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().ToList();
                        // Single throws when the workspace holds no ShipData child or more than
                        // one; the catch below logs it and shows it to the user.
                        _shipData = shipDataList.Single();
                        _shipCopy = ClassicHelpers.MakeCsisShip(null);
                    }
                }
                if (_shipData == null)
                    return;
                // Both curve tables must exist; otherwise nothing is changed.
                if (_shipData.CsisShipData.DataSet.CCurveValuesTable == null || _shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable == null)
                    return;
                // Undo recording stays suspended for the whole reset, and the finally block ends
                // it.
                _undoRedoService?.BeginSuspend();
                HullPath.SpecialVesselFolder_Add(_shipCopy.VesselID, System.IO.Path.GetTempPath());


                CommonCommand_HullGirderLoads cmd = GetCurveCmd(_shipCopy);

                if (cmd == null)
                {
                    MessageBox.Show("Please specify correct rules", "Specify correct rules", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // BeginInit is closed by EndInit after the merge, or in the catch block after
                    // a restore.
                    _shipData.CsisShipData.DataSet.BeginInit();
                    curvesBackup = _shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable.Copy();
                    valuesBackup = _shipData.CsisShipData.DataSet.CCurveValuesTable.Copy();
                    // Value rows are child rows of curve rows (see GetCCurveValuesRows), so they
                    // are cleared before their parents.
                    _shipData.CsisShipData.DataSet.CCurveValuesTable.Clear();
                    _shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable.Clear();

                    
                    // Empties the view model's curve list so that LoadData below refills it from
                    // the data set alone.
                    if (_curveViewModel.MomCurves.Curve != null && _curveViewModel.MomCurves.Curve.Count > 0)
                    {
                        _curveViewModel.MomCurves.Curve.Clear();
                    }

                    // Only when Left Ctrl is held and the user confirms are rows already in the
                    // copy's own tables removed; otherwise they stay and are merged back with the
                    // newly calculated curves.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) && MessageBox.Show("... Also delete user curves?", "Delete", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // Yes keeps only curves whose mCondition is "RuleCalc HullGirderCurve".
                        // For example, a curve with a null condition or the condition "User" is
                        // deleted with its value rows. No clears both tables.
                        if (MessageBox.Show("Keep Rule Calculator curves (Cross Section properties)?\nIf in doupt, click 'Yes'.", "Delete", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            DataRow[] mcurvesToDelete = _shipCopy.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select();
                            foreach (ShipDataDS.CMomentAndShearForceCurves mcurve in mcurvesToDelete)
                            {
                                if (mcurve.IsmConditionNull() || mcurve.mCondition != "RuleCalc HullGirderCurve")
                                {
                                    foreach (var ccurve in mcurve.GetCCurveValuesRows())
                                    {
                                        // Child value rows are deleted before their parent curve
                                        // row.
                                        ccurve.Delete();
                                    }
                                    mcurve.Delete();
                                }
                            }
                        }
                        else
                        {
                            _shipCopy.ShipData.DataSet.CCurveValuesTable.Clear();
                            _shipCopy.ShipData.DataSet.CMomentAndShearForceCurvesTable.Clear();
                        }
                    }

                    Mouse.OverrideCursor = Cursors.Wait;
                    // The copy is saved before the command calculates the curves into its tables.
                    _shipCopy.SaveAll(true);
                    cmd.InitializeMomentAndShearForceCurves(true);
                    // Curves are merged before values so that parent rows exist when the child
                    // rows arrive.
                    _shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable.Merge(_shipCopy.ShipData.DataSet.CMomentAndShearForceCurvesTable);
                    _shipData.CsisShipData.DataSet.CCurveValuesTable.Merge(_shipCopy.ShipData.DataSet.CCurveValuesTable);
                    new MomentAndShearForceLoader().LoadData(_curveViewModel.MomCurves, _shipData.CsisShipData.DataSet);
                    // Stores the current foundation string, so IsCurveFoundationChanged returns
                    // false until ship data or frame table inputs change.
                    AddCurveFoundation(_shipData.CsisShipData.DataSet);
                    _shipData.CsisShipData.DataSet.EndInit();
                    // Marks success, so an exception after this point does not restore the old
                    // tables.
                    curvesBackup = null;
                    Mouse.OverrideCursor = null;
                }

                HullPath.SpecialVesselFolder_Remove(_shipCopy.VesselID);
            }
            catch (Exception e)
            {
                // If the tables were already cleared, both are refilled from the backups, the view
                // model is reloaded, and EndInit closes the earlier BeginInit; an earlier failure
                // only shows the message.
                Console.WriteLine(e.Message);
                if (curvesBackup != null)
                {
                    var dataSet = _shipData.CsisShipData.DataSet;
                    dataSet.CCurveValuesTable.Clear();
                    dataSet.CMomentAndShearForceCurvesTable.Clear();
                    dataSet.CMomentAndShearForceCurvesTable.Merge(curvesBackup);
                    dataSet.CCurveValuesTable.Merge(valuesBackup);
                    new MomentAndShearForceLoader().LoadData(_curveViewModel.MomCurves, dataSet);
                    dataSet.EndInit();
                }
                MessageBox.Show(e.Message, "Reset curves", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                _undoRedoService?.EndSuspend();
                Mouse.OverrideCursor = null;
            }

        }


        /// <summary>
        /// Works directly on the given ship. A null ship, missing ShipData or unsupported rules
        /// throws, and exceptions reach the caller. Left Ctrl plus Yes clears every curve first;
        /// otherwise existing rows stay in the tables while the command runs.
        /// </summary>
        public void ResetRuleCurves(CsisShip ship)
        {
            if (ship == null || ship.ShipData == null)
                throw new Exception("Ship not defined");

            try
            {
                HullPath.SpecialVesselFolder_Add(ship.VesselID, System.IO.Path.GetTempPath());

                CommonCommand_HullGirderLoads cmd = GetCurveCmd(ship);
                if (cmd == null)
                {
                    throw new Exception("Only MELVENIX and CSR BC&OT rues are implemented");
                }
                ship.ShipData.DataSet.BeginInit();
                if (Keyboard.IsKeyDown(Key.LeftCtrl) && MessageBox.Show("... Also delete user curves and all others?", "Delete", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ship.ShipData.DataSet.CCurveValuesTable.Clear();
                    ship.ShipData.DataSet.CMomentAndShearForceCurvesTable.Clear();
                }

                Mouse.OverrideCursor = Cursors.Wait;
                ship.SaveAll(true);
                cmd.InitializeMomentAndShearForceCurves(true);
                ship.ShipData.DataSet.EndInit();
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor and the vessel folder never
                // outlive the call.
                Mouse.OverrideCursor = null;
                HullPath.SpecialVesselFolder_Remove(ship.VesselID);
            }

        }

        /// <summary>
        /// Quiet variant: no prompt, no SaveAll, no vessel folder and no exception handling, and a
        /// null ship or unsupported rules simply returns.
        /// </summary>
        public void ResetCSISRuleCurves(CsisShip ship)
        {
            if (ship == null)
                return;

            CommonCommand_HullGirderLoads cmd = GetCurveCmd(ship);
            if (cmd == null)
                return;
            ship.ShipData.DataSet.BeginInit();
            Mouse.OverrideCursor = Cursors.Wait;

            cmd.InitializeMomentAndShearForceCurves(true);

            ship.ShipData.DataSet.EndInit();
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Joins every value with ";" into one comparable string. For example, values "", "A", 12.5
        /// give ";A;12.5", and an empty list gives "".
        /// </summary>
        internal static string GetCurveFoundationValuesAsString(ShipDataDS shipData, FrameTableDS frameTable)
        {
            var data = GetCurveFoundationValues(shipData, frameTable);
            return string.Join(";", data);
        }


        /// <summary>
        /// Returns an empty list if either data set is null. Otherwise row 0 of each of the four
        /// vessel attribute tables must exist, or indexing throws. Values are added in a fixed
        /// order, so any change of value or order changes the joined string.
        /// </summary>
        internal static List<object> GetCurveFoundationValues(ShipDataDS shipData, FrameTableDS frameTable)
        {
            List<object> data = new List<object>();
            if (frameTable != null && shipData != null)
            {
                // The leading empty entry makes every non-empty foundation string start with ";".
                data.Add(string.Empty);
                // Ship Data sheet values: 
                //--> Ship Declarations
                data.AddRange(shipData.CVesselClassNotationsAttrTable.Rows[0].ItemArray.ToList());
                //--> Main Ship Data
                data.AddRange(shipData.CVesselShipDataAttrTable.Rows[0].ItemArray.ToList());
                //--> Flare/run-up angles
                data.AddRange(shipData.CVesselFlareAttrTable.Rows[0].ItemArray.ToList());
                //--> Principle data 
                data.AddRange(shipData.CVesselPrincipleDataAttrTable.Rows[0].ItemArray.ToList());

                // Ice class data
                if (shipData.CIceClassDataAttr.Rows.Count > 0)
                {
                    data.AddRange(shipData.CIceClassDataAttr.Rows[0].ItemArray.ToList());
                }

                // frame table
                if (frameTable.CFrametableTable.Rows.Count > 0)
                {
                    data.AddRange(frameTable.CFrametableTable.Rows[0].ItemArray.ToList());
                    // Frame section rows are appended in the order Select returns them.
                    var rows = frameTable.CFrameSectionTable.Select();
                    foreach (DataRow row in rows)
                    {
                        data.AddRange(row.ItemArray.ToList());
                    }
                }

            }

            return data;
        }

        //used for storing data in dictionary and used for checking if user changed the data
        internal static string LastCurveFoundationString(ShipDataDS shipData)
        {
            // Returns null when the ship data is null, the key is absent or the stored value is
            // null.
            var curveFoundationLastValue = shipData?.CDictionary.FindBymKey(CurvesFoundationKey);
            if (curveFoundationLastValue?.IsmValueNull() == false)
               return curveFoundationLastValue.mValue;

            return null;
        }

        /// <summary>
        /// Missing arguments are taken from the current ShipData and FrameTable instances. Any
        /// difference counts as changed: with no stored key, lastData is null, so even an empty
        /// newData "" gives true.
        /// </summary>
        internal static bool IsCurveFoundationChanged(ShipDataDS shipDataDS = null, FrameTableDS frameTableDS = null)
        {
            if (shipDataDS == null)
                shipDataDS = ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData.DataSet;

            if (frameTableDS == null)
                frameTableDS = FrameTable.Plugin.Model.FrameTable.CurrentInstance()?.CsisFrameTable.DataSet;

            string lastData = LastCurveFoundationString(shipDataDS);
            string newData = GetCurveFoundationValuesAsString(shipDataDS, frameTableDS);

            if (newData != null && lastData != newData)
            {
                Console.WriteLine("Hull girder curves are based on old data.");
                return true;
            }
            return false;
        }


        private static void AddCurveFoundation(ShipDataDS shipDataDS)
        {
            string data = GetCurveFoundationValuesAsString(shipDataDS, FrameTable.Plugin.Model.FrameTable.CurrentInstance()?.CsisFrameTable.DataSet); //when we change any value in ship data or in frame table

            // Overwrites the stored row when present; otherwise adds a new dictionary row.
            ShipDataDS.CDictionaryRow curveFoundationLastValue = shipDataDS.CDictionary.FindBymKey(CurvesFoundationKey);
            if (curveFoundationLastValue == null)
                shipDataDS.CDictionary.AddCDictionaryRow(CurvesFoundationKey, data);
            else
                curveFoundationLastValue.mValue = data;
        }


        /// <summary>
        /// Adds the current data as the baseline only when no value is stored; an existing value is
        /// left as it is, so later comparisons still use it.
        /// </summary>
        internal static void AddCurveFoundationIfMissing()
        {
            var shipDataDS = ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData.DataSet;
            if (shipDataDS == null)
                return;

            if (shipDataDS.CDictionary.FindBymKey(CurvesFoundationKey) == null)
                AddCurveFoundation(shipDataDS);
        }
    }
}
