/*
 * Converts the moment and shear force curve rows of a ShipDataDS, with their child curve value
 * rows, into a Curves model collection. LoadData empties the collection and then fills it through
 * LoadFromCMomentAndShearForceValuesTable, bracketing the read in BeginInit/EndInit on both tables
 * when the curves table reports itself initialized.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class MomentAndShearForceLoader : IMomentAndShearForceLoader
    {
        const string CMomentAndShearForceTableName = "CMomentAndShearForceCurves";
        public void LoadFromCMomentAndShearForceValuesTable(Curves momentAndShearForceCurves, ShipDataDS shipDataSet)
        {

            try
            {
                foreach (ShipDataDS.CMomentAndShearForceCurves curveRow in shipDataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    // Rows with ship type "UserCurve" whose condition starts with "RuleCalc" stay
                    // only in the DataSet and get no model Curve.
                    if (curveRow.mShipType == "UserCurve" && curveRow.mCondition.StartsWith("RuleCalc")) 
                        continue; // Skip custom curves created by RC
                           
                    Curve momentAndShearForceCurve = new Curve();
                    momentAndShearForceCurve.SetNewCMomentAndShearForceCurveValues(curveRow);
                    // Each curve gets its own RelationalList, owned by that curve, before its
                    // values are added.
                    momentAndShearForceCurve.CurveValues = new RelationalList<CurveValue>(momentAndShearForceCurve,
                        "CurveValues", true);

                    foreach (ShipDataDS.CCurveValues row in curveRow.GetCCurveValuesRows())
                    {
                        CurveValue curveValue = new CurveValue();
                        curveValue.SetNewCurveValues(row);
                        momentAndShearForceCurve.CurveValues.Add(curveValue);
                    }

                    momentAndShearForceCurves.Curve.Add(momentAndShearForceCurve);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop with only a console message, so curves added before
                // it stay in the collection.
                System.Console.Write(ex.Message);
            }
        }
        public void LoadData(Curves momentAndShearForceCurves, ShipDataDS shipDataSet)
        {
            bool isBeingInitialized = shipDataSet.CMomentAndShearForceCurvesTable.IsInitialized;
            if (isBeingInitialized)
            {
                shipDataSet.CMomentAndShearForceCurvesTable.BeginInit();
                shipDataSet.CCurveValuesTable.BeginInit();
            }
            // Clearing first means repeated loads replace rather than append curves.
            momentAndShearForceCurves.Curve.Clear();
            LoadFromCMomentAndShearForceValuesTable(momentAndShearForceCurves, shipDataSet);
            if (isBeingInitialized)
            {
                shipDataSet.CMomentAndShearForceCurvesTable.EndInit();
                shipDataSet.CCurveValuesTable.EndInit();
            }
        }
    }
}
