/*
 * Creates, edits and copies the points of a bending-moment or shear-force curve, keeping each
 * model-side CurveValue paired with its row in the ShipDataDS CCurveValues table. Instance methods
 * work on the curve and point selected in a CurveViewModel. They use the frame table and ship data
 * found among the current plugin workspace's children to turn frame names into positions and back.
 * Positions from the frame table are divided by 1000 before they are stored, and view-model
 * positions are multiplied by 1000 before a lookup; a point's rule value is read from the matching
 * rule curve at its position. The static helpers build points and copies without a view model,
 * while EditFromFrame and AddFromExcel run inside an undo scope that is completed in a finally
 * block.
 */
#region
using System;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using log4net;

#endregion

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.CurveValue
{
    using CurveValue = GALDALOR.Nauticus.ShipData.Plugin.Model.CurveValue;
    using Curve = GALDALOR.Nauticus.ShipData.Plugin.Model.Curve;

    public class AddCurveValue : WorkspaceObject
    {
        private readonly CurveViewModel _curveViewModel;

        private readonly IWorkspaceService _workspaceService =
    ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Frame table and ship data are the first matching children of the workspace; they stay
        /// null when the workspace is not a PluginWorkspace or has no such child.
        /// </summary>
        private GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable _frameTable;
        private IJournalService _journalService = ServiceContainer.Current.Resolve<IJournalService>();
        private ShipData.Plugin.Model.ShipData _shipData;

        private static readonly ILog Log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Ship data and frame table are resolved once, here; only AddFromExcel looks them up again
        /// later.
        /// </summary>
        public AddCurveValue(CurveViewModel curveViewModel)
        {
            _curveViewModel = curveViewModel;
            if (_workspaceService.CurrentWorkspace is PluginWorkspace)
            {
                var currentWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                _shipData = currentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                _frameTable =
                    currentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Fills the selected point's frame, position and rule value from the frame entered in the
        /// view model, or from the entered position when no frame is given.
        /// </summary>
        public void EditFromFrame()
        {
            using (var tran = BeginUndoScope())
            {
                try
                {
                    if (!(_workspaceService.CurrentWorkspace is PluginWorkspace))
                    {
                        return;
                    }

                    double xap = 0;
                    var frameNo = "";

                    // When only a position is entered, the frame at that position is looked up and
                    // written back to the view model so the next step can resolve it; the position
                    // is scaled by 1000 first, e.g. 12.5 becomes 12500.
                    if (_curveViewModel.XAPIn != null)
                    {
                        if (_curveViewModel.XFrIn == null || String.IsNullOrEmpty(_curveViewModel.XFrIn))
                        {
                            var frameNoAtPos = _frameTable.GetFrameNoAtPos(_curveViewModel.XAPIn.Value * 1000);
                            _curveViewModel.XFrIn = frameNoAtPos;
                        }
                    }

                    // xap comes back in frame-table units and is divided by 1000 both for the
                    // curve lookup and for the stored MXAP.
                    if (_curveViewModel.XFrIn != null || !String.IsNullOrEmpty(_curveViewModel.XFrIn))
                        _frameTable.GetPosOfFrameNo(_curveViewModel.XFrIn, out xap, out frameNo);
                    Curve ruleCurve = FindRuleCurveForAdd(_curveViewModel.SelectedCurve);
                    double value = 0;
                    // Without a matching rule curve the rule value stays 0.
                    if (ruleCurve != null)
                    {
                        value = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(ruleCurve.CMomentAndShearForceCurves, 0,
                            xap / 1000);
                    }

                    // The frame table reports an unknown frame through a frame number beginning
                    // with "Invalid"; then the selected point is left unchanged and only a message
                    // is printed.
                    if (!frameNo.StartsWith("Invalid"))
                    {
                        _curveViewModel.SelectedCurveValue.MFrame = _curveViewModel.XFrIn;
                        _curveViewModel.SelectedCurveValue.MXAP = xap / 1000;
                        _curveViewModel.SelectedCurveValue.MValueByRule = value;
                    }
                    else if (frameNo.StartsWith("Invalid"))
                    {
                        Console.WriteLine("Invalid frame, please specify another frame");
                    }
                }
                catch (Exception e)
                {
                    // Failures are only written to the console.
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    // Completing in finally closes the undo scope on every path, including the
                    // early return and caught exceptions.
                    tran.Complete();
                }
            }
        }

        /// <summary>
        /// Copies the entered user value to every point of the selected curve whose frame equals
        /// the selected point's frame, then to the selected point itself, so points sharing a frame
        /// stay in step.
        /// </summary>
        public void EditFromUserValue()
        {
            foreach (var curveValue in _curveViewModel.SelectedCurve.CurveValues)
            {
                if (curveValue.MFrame == _curveViewModel.SelectedCurveValue.MFrame)
                {
                    curveValue.MValueByUser = _curveViewModel.UserValueIn;
                }
            }

            _curveViewModel.SelectedCurveValue.MValueByUser = _curveViewModel.UserValueIn;
        }

        /// <summary>
        /// Writes the entered user value straight into the rule value, with no frame or rule-curve
        /// lookup.
        /// </summary>
        public void EditFromRuleValue()
        {
            _curveViewModel.SelectedCurveValue.MValueByRule = _curveViewModel.UserValueIn;
        }

        /// <summary>
        /// Picks, from the curves in MomCurves, the first one that matches the given curve on
        /// bending/shear, condition, hog/sag and still-water/wave and whose ship type equals the
        /// ship's rule category name; returns null when none matches or when the lookup throws.
        /// </summary>
        Curve FindRuleCurveForAdd(Curve selCurve)
        {
            try
            {
                var currentRuleCurves = _curveViewModel.MomCurves.CurveCollectionView.SourceCollection.Cast<Curve>().ToList();
                var ruleCat = _shipData.ApplicableRules.CsisShipData.RuleCategoryEnum.ToString();
                if (ruleCat == "GALRETO")
                {
                    ruleCat = "GALRETO";
                }
                return currentRuleCurves.Where(i =>
                    i.MBendingOrShear == selCurve.MBendingOrShear
                    && i.MCondition == selCurve.MCondition
                    && i.MHogOrSag == selCurve.MHogOrSag
                    && i.MStillWaterOrWave == selCurve.MStillWaterOrWave
                    && i.MShipType == ruleCat).FirstOrDefault();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the frame table's position for a frame name without dividing by 1000, and 0 if
        /// the lookup throws.
        /// </summary>
        public double FindXPosition(string frame)
        {
            try
            {
                string frameNo;
                double xap;
                _frameTable.GetPosOfFrameNo(frame, out xap, out frameNo);
                return xap;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return 0;
        }

        public string FindFrame(double xpos)
        {
            try
            {
                // Positions above Int32.MaxValue are clamped to it before the lookup.
                if (xpos > Int32.MaxValue)
                {
                    xpos = Int32.MaxValue;
                }
                string frameOut;
                string frameNo;
                _frameTable.GetFrameNoAtPos(xpos, out frameNo, out frameOut);
                // Only the frame number is returned; frameOut is discarded, and null is returned
                // on any exception.
                return frameNo;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }
        /// <summary>
        /// Wraps an existing dataset row in a new CurveValue and appends it to the curve; nothing
        /// is added to the dataset. A null curve or row makes the call do nothing.
        /// </summary>
        public static void Add(Curve curve, ShipDataDS.CCurveValues curvePoint)
        {
            if (curve == null)
                return;

            if (curvePoint == null)
                return;

            var v = new CurveValue();
            v.SetNewCurveValues(curvePoint);
            v.MFrame = curvePoint.mFrame;
            v.MXAP = curvePoint.mXAP;
            v.MIsUserDefined = curvePoint.mIsUserDefined;

            // A user-defined point carries only a user value, with the rule value null; any other
            // point gets a rule value of 0 and no user value, whatever the row holds.
            if (curvePoint.mIsUserDefined)
            {
                v.MValueByRule = null;
                v.MValueByUser = curvePoint.mValueByUser;
            }
            else
            {
                v.MValueByRule = 0;
                v.MValueByUser = null;
            }

            v.CurveValueRow = curvePoint;

            curve.CurveValues.Add(v);
        }

        /// <summary>
        /// Turns a rule curve's values into a user curve's points: for each source row a new
        /// user-defined row is added to the target's dataset and a matching CurveValue to its
        /// collection, with user value = rule value × factor, e.g. 200 with factor 0.5 gives 100.
        /// </summary>
        public static void CopyCurveValues(Curve from, Curve to, double factor = 1.0)
        {
            if (to == null || from == null)
                return;

            // The asserts require a user-curve target that has a dataset row but no points yet,
            // and a source that is not a user curve.
            System.Diagnostics.Trace.Assert((to.IsUserCurve), "Can't copy curve points to rule curve");
            System.Diagnostics.Trace.Assert(!from.IsUserCurve, "Can't copy curve points from user curve");
            System.Diagnostics.Trace.Assert(to.CMomentAndShearForceCurves != null, "Cuve have not defined csis row");

            System.Diagnostics.Trace.Assert(to.CMomentAndShearForceCurves.GetCCurveValuesRows().Length == 0,
                "Curve have already csis curve points defined.");

            // Copy curve points to new curve.
            var dataset = to.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS;
            foreach (var curvePoint in from.CMomentAndShearForceCurves.GetCCurveValuesRows())
            {
                // Add new CCurveValue table for each curve point
                var curveRow = dataset.CCurveValuesTable.NewCCurveValues();
                // Linking the new row to the target's parent row puts it among that curve's
                // values.
                curveRow.CMomentAndShearForceCurves = to.CMomentAndShearForceCurves;
                curveRow.mFrame = curvePoint.mFrame;
                curveRow.mXAP = curvePoint.mXAP;
                curveRow.mIsUserDefined = true;
                curveRow.mValueByRule = 0;
                curveRow.mValueByUser = curvePoint.mValueByRule*factor;
                dataset.CCurveValuesTable.AddCCurveValues(curveRow);

                var point = new CurveValue
                    {
                        MFrame = curvePoint.mFrame,
                        MXAP = curvePoint.mXAP,
                        MIsUserDefined = true,
                        MValueByRule = 0,
                        MValueByUser = curvePoint.mValueByRule*factor,
                        CurveValueRow = curveRow
                    };

                to.CurveValues.Add(point);
            }
        }

        /// <summary>
        /// Copies every point of a dataset curve row into the target curve, keeping each point's
        /// user-defined flag and scaling both rule and user values by factor; each CurveValue is
        /// built from its new row.
        /// </summary>
        internal static void CopyCurveValues(ShipDataDS.CMomentAndShearForceCurves from, Curve to, double factor = 1.0)
        {
            // Copy curve points to new curve.
            var dataset = to.CMomentAndShearForceCurves.Table.DataSet as ShipDataDS;

            // BeginInit and EndInit bracket all row additions on the dataset.
            dataset.BeginInit();

            foreach (var curvePoint in from.GetCCurveValuesRows())
            {
                // Add new CCurveValue table for each curve point
                var curveRow = dataset.CCurveValuesTable.NewCCurveValues();
                curveRow.CMomentAndShearForceCurves = to.CMomentAndShearForceCurves;
                curveRow.mFrame = curvePoint.mFrame;
                curveRow.mXAP = curvePoint.mXAP;
                curveRow.mIsUserDefined = curvePoint.mIsUserDefined;
                curveRow.mValueByRule = curvePoint.mValueByRule*factor;
                curveRow.mValueByUser = curvePoint.mValueByUser*factor;
                dataset.CCurveValuesTable.AddCCurveValues(curveRow);

                // Add point to user curve
                var point = new CurveValue(curveRow);
                to.CurveValues.Add(point);
            }

            dataset.EndInit();

        }

        /// <summary>
        /// Adds one user-defined point at the frame entered in the view model with the entered user
        /// value, then appends the matching CurveValue to the selected curve. Returns true on
        /// success, and false when the workspace, ship data or frame table is missing, the frame is
        /// invalid, or an exception occurs.
        /// </summary>
        public bool AddFromExcel()
        {
            using (var tran = BeginUndoScope())
            {
                try
                {
                    var currentWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                    if (currentWorkspace == null)
                        return false;

                    // Both are looked up again here, so a workspace opened after construction is
                    // used.
                    _shipData = currentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    _frameTable =
                        currentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                    if (_shipData == null || _frameTable == null)
                        return false;
                    double xap;
                    string FrameNo;
                    _frameTable.GetPosOfFrameNo(_curveViewModel.XFrIn, out xap, out FrameNo);

                    if (!FrameNo.StartsWith("Invalid"))
                    {
                        // Frame names are stored with a leading "#", e.g. "12" becomes "#12"; the
                        // later row search matches on the prefixed name.
                        if (!_curveViewModel.XFrIn.StartsWith("#"))
                        {
                            _curveViewModel.XFrIn = "#" + _curveViewModel.XFrIn;
                        }
                        // The new row gets the frame-table position divided by 1000 and is flagged
                        // user-defined.
                        _shipData.GeneralShipData.CsisShipData.DataSet.CCurveValuesTable.AddCCurveValues(
                            _curveViewModel.SelectedCurve.CMomentAndShearForceCurves, _curveViewModel.XFrIn, xap / 1000, 0,
                            0, _curveViewModel.UserValueIn, true);

                        Curve ruleCurve = FindRuleCurveForAdd(_curveViewModel.SelectedCurve);
                        double value = 0;
                        if (ruleCurve != null)
                        {
                            value = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(ruleCurve.CMomentAndShearForceCurves, 0,
                                xap / 1000);
                        }

                        // The first row with the entered frame name is wrapped in a CurveValue
                        // carrying the looked-up rule value, and the loop then stops.
                        foreach (var curvePoint in _curveViewModel.SelectedCurve.CMomentAndShearForceCurves.GetCCurveValuesRows())
                        {
                            if (curvePoint.mFrame == _curveViewModel.XFrIn)
                            {
                                var v = new CurveValue();
                                v.SetNewCurveValues(curvePoint);
                                v.MFrame = curvePoint.mFrame;
                                v.MXAP = curvePoint.mXAP;
                                v.MIsUserDefined = curvePoint.mIsUserDefined;
                                v.MValueByRule = value;
                                v.MValueByUser = _curveViewModel.UserValueIn;
                                v.CurveValueRow = curvePoint;

                                _curveViewModel.SelectedCurve.CurveValues.Add(v);
                                Console.WriteLine("Curve value " + curvePoint.mFrame + " successfully added");
                                break;
                            }
                        }

                        return true;
                    }
                    else if (FrameNo.StartsWith("Invalid"))
                    {
                        Console.WriteLine("Invalid frame, please specify another frame");
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged and reported as false; the finally block still
                    // completes the undo scope.
                    Log.Error("Error in AddCurveValue: " + e.Message);
                    return false;
                }
                finally
                {
                    tran.Complete();
                }
            }
            return true;
        }
    }
}
