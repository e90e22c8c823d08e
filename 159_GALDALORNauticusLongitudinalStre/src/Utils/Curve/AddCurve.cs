/*
 * Creates user curve model objects that wrap rows of the moment-and-shear-force curves table in
 * the ship data set, and appends each one to the view model's MomCurves.Curve list. A curve can be
 * built from a rule curve template, around an existing row of the same data set, as a copy of a
 * draft row (optionally with its values), or as a new special-operations curve numbered after the
 * existing ones. AddUserCurve and Add look up the ship data from the current workspace on each
 * call, while AddCopy and AddSpecialOperations use the view model's current data set. Every curve
 * gets a fresh GUID and an empty value list.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.CurveValue;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using log4net;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.Curve
{
    public class AddCurve
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        readonly AddCurveValue _addCurveValue;
        private readonly CurveViewModel _curveViewModel;

        /// <summary>
        /// Assigned only when the current workspace is a PluginWorkspace; otherwise the value from
        /// an earlier call stays in use.
        /// </summary>
        private ShipData.Plugin.Model.ShipData _shipData;

        private readonly IWorkspaceService
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        public AddCurve(CurveViewModel curveViewModel)
        {
            _curveViewModel = curveViewModel;
            _addCurveValue = new AddCurveValue(curveViewModel);
        }


        /// <summary>
        /// Builds a new row from the data set's table factory and copies the rule curve's
        /// classification, condition, description and type onto a curve marked "UserCurve". The row
        /// is inserted into the table only after its index has been set.
        /// </summary>
        public ShipData.Plugin.Model.Curve AddUserCurve(ShipData.Plugin.Model.Curve ruleCurve)
        {
            if (_workspaceService.CurrentWorkspace is PluginWorkspace currentWorkspace)
            {
                // Single throws if the workspace has no ShipData child or more than one.
                _shipData = currentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
            }

            var curve = new ShipData.Plugin.Model.Curve
            {
                CMomentAndShearForceCurves =
                    _shipData.GeneralShipData.CsisShipData.DataSet
                             .CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves(),
                C_OID = Guid.NewGuid()
                            .ToString(),
                MShipType = "UserCurve",
                MBendingOrShear = ruleCurve.MBendingOrShear,
                MStillWaterOrWave = ruleCurve.MStillWaterOrWave,
                MHogOrSag = ruleCurve.MHogOrSag,
                MCondition = ruleCurve.MCondition,
                MDescription = ruleCurve.MDescription,
                MCurveType = ruleCurve.MCurveType,
                MAllowUserCurve = ruleCurve.MAllowUserCurve,
                MAllowRuleCurve = ruleCurve.MAllowUserCurve
            };

            // The index is copied only when the rule curve's row has one, so a template with a
            // null index yields a new row whose index is also left unset.
            if (ruleCurve.CMomentAndShearForceCurves.IsmIndexNull() == false)
            {
                curve.CMomentAndShearForceCurves
                     .mIndex = ruleCurve.CMomentAndShearForceCurves.mIndex;
            }


            // The value list starts empty and is owned by the new curve. Points are added
            // afterwards by other code.
            curve.CurveValues = new RelationalList<ShipData.Plugin.Model.CurveValue>(curve,
                                                                 "CurveValues", true);


            // The row joins the table before the curve reaches the view model, so any code
            // reacting to the list change can already find the row in the data set.
            _shipData.GeneralShipData.CsisShipData.DataSet
                     .CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve.CMomentAndShearForceCurves);
            _curveViewModel.MomCurves.Curve.Add(curve);

            return curve;
        }




        /// <summary>
        /// Wraps an existing row rather than creating one and does not add it to the table. The row
        /// is expected to be there already.
        /// </summary>
        public ShipData.Plugin.Model.Curve Add(
            Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves csisCurve)
        {
            if (_workspaceService.CurrentWorkspace is PluginWorkspace currentWorkspace)
            {
                _shipData = currentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
            }

            // Compares references, so the row must belong to the very data set held by the
            // workspace's ship data, not to an equal copy.
            Trace.Assert(csisCurve.Table.DataSet == _shipData.CsisShipData.DataSet, 
                "Trying to insert curve from another dataset.");

            var curve = new ShipData.Plugin.Model.Curve
            {
                CMomentAndShearForceCurves = csisCurve,
                C_OID = Guid.NewGuid()
                            .ToString(),
                MShipType = "UserCurve",
                MBendingOrShear = csisCurve.mBendingOrShear,
                MStillWaterOrWave = csisCurve.mStillWaterOrWave,
                MHogOrSag = csisCurve.mHogOrSag,
                MCondition = csisCurve.mCondition,
                MDescription = csisCurve.mDescription,
                MCurveType = csisCurve.mCurveType,
                MAllowUserCurve = csisCurve.mAllowRuleCurve,
                MAllowRuleCurve = csisCurve.mAllowRuleCurve
            };


            curve.CurveValues = new RelationalList<ShipData.Plugin.Model.CurveValue>(curve,
                                                                 "CurveValues", true);
            _curveViewModel.MomCurves.Curve.Add(curve);

            return curve;
        }


        /// <summary>
        /// Creates a fresh row that takes only the draft row's index. The draft's ship type,
        /// classification and description are copied onto the curve model itself.
        /// </summary>
        public ShipData.Plugin.Model.Curve AddCopy(
            Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves draftCsisCurve, bool copyCurveValues)
        {
            var dataSet = _curveViewModel.CurrentShipDataSet();
            var csisCurve= (Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves) dataSet.CMomentAndShearForceCurvesTable.NewRow();

            csisCurve.mIndex = draftCsisCurve.mIndex;
            dataSet.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(csisCurve);

            var curve = new ShipData.Plugin.Model.Curve
            {
                CMomentAndShearForceCurves = csisCurve,
                C_OID = Guid.NewGuid()
                            .ToString(),
                MShipType = draftCsisCurve.mShipType,
                MBendingOrShear = draftCsisCurve.mBendingOrShear,
                MStillWaterOrWave = draftCsisCurve.mStillWaterOrWave,
                MHogOrSag = draftCsisCurve.mHogOrSag,
                MCondition = draftCsisCurve.mCondition,
                MDescription = draftCsisCurve.mDescription,
                MCurveType = draftCsisCurve.mCurveType,
                MAllowUserCurve = draftCsisCurve.mAllowRuleCurve,
                MAllowRuleCurve = draftCsisCurve.mAllowRuleCurve
            };

            curve.CurveValues = new RelationalList<ShipData.Plugin.Model.CurveValue>(curve,
                                                                 "CurveValues", true);
            _curveViewModel.MomCurves.Curve.Add(curve);

            // Values are copied only after the curve is in the view model's list, so they attach
            // to a curve that is already registered.
            if (copyCurveValues)
            {
                AddCurveValue.CopyCurveValues(draftCsisCurve, curve, 1.0);    
            }
            

            return curve;
        }

        /// <summary>
        /// Always produces a user-only curve: user curves are allowed, rule curves are not, and the
        /// condition is special operations. The caller supplies the bending/shear, still-water/wave
        /// and hog/sag classification.
        /// </summary>
        internal ShipData.Plugin.Model.Curve AddSpecialOperations(
            string bendingOrShear,
            string stillwaterOrWave,
            string hogOrSag,
            string description)
        {
            var dataSet = _curveViewModel.CurrentShipDataSet();
            var csisCurve= (Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves) dataSet.CMomentAndShearForceCurvesTable.NewRow();
            // The index is computed before the new row is added, so the row does not take part in
            // its own maximum.
            csisCurve.mIndex = GetSpecialOperationsIndex();
            dataSet.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(csisCurve);

            var curve = new ShipData.Plugin.Model.Curve
            {
                CMomentAndShearForceCurves = csisCurve,
                C_OID = Guid.NewGuid().ToString(),
                MShipType = (string)CSRCurveShipType.UserCurve,
                MBendingOrShear = bendingOrShear,
                MStillWaterOrWave = stillwaterOrWave,
                MHogOrSag = hogOrSag,
                MCondition = (string)CSRCurveCondition.SpecialOperations,
                MDescription = description,
                MCurveType = (string)CSRCurveType.Curve,
                MAllowUserCurve = true,
                MAllowRuleCurve = false
            };

            curve.CurveValues = new RelationalList<ShipData.Plugin.Model.CurveValue>(curve, "CurveValues", true);
            _curveViewModel.MomCurves.Curve.Add(curve);

            return curve;
        }

        /// <summary>
        /// Returns one more than the largest index among special-operations rows, skipping rows
        /// whose condition or index is null. For example, indices 1 and 3 give 4, and a table with
        /// none gives 1.
        /// </summary>
        internal int GetSpecialOperationsIndex()
        {
            var maxIndex = 0;
             // Select with no filter returns every row of the table.
             foreach (Hull.CsisModel.ShipDataDS.CMomentAndShearForceCurves csi in _curveViewModel.CurrentShipDataSet().CMomentAndShearForceCurvesTable.Select())
             {
                 if (csi.IsmConditionNull()== false && csi.mCondition == (string)CSRCurveCondition.SpecialOperations 
                     && csi.IsmIndexNull() == false)
                 {
                     maxIndex = Math.Max(maxIndex, csi.mIndex);
                 }
             }

            return  maxIndex + 1;
        }
    }
}
