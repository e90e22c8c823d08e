/*
 * Strips hull girder curves that do not apply under HSR from the ship's moment and shear force
 * curve table: every HSR flooding curve and the HSR fatigue curves of stillwater type.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.HSR
{   
    #region Chapter 4 Global Strength

	public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : ShipRules.Common.CommonCommand_HullGirderLoads
	{
        protected override void RemoveInvalidCurves()
        {
            // With no ship or no data set loaded, the method returns and leaves the table
            // untouched.
            if (_csisShip == null)
            {
                return;
            }

            Nauticus.Hull.CsisModel.ShipDataDS dataSet = _csisShip.ShipData.DataSet;
            if (dataSet == null)
            {
                return;
            }

            // Rows matched by both filters are gathered here and deleted only after both
            // selections are done.
            List<System.Data.DataRow> removedRows = new List<System.Data.DataRow>();

            // Stillwater fatigue curves are invalid for HSR, but should be allowed for hull scantlings
            string strFilter = "mShipType = '" + (string)Nauticus.Hull.CsisModel.CSRCurveShipType.HSR + "' AND mCondition = '" + (string)Nauticus.Hull.CsisModel.CSRCurveCondition.Flooding + "'";
            // This filter matches HSR flooding curves of both stillwater and wave type.
            System.Data.DataRow[] removedRow = dataSet.CMomentAndShearForceCurvesTable.Select(strFilter);
            removedRows.AddRange(removedRow);
            strFilter = "mShipType = '" + (string)Nauticus.Hull.CsisModel.CSRCurveShipType.HSR + "' AND mCondition = '" + (string)Nauticus.Hull.CsisModel.CSRCurveCondition.Fatigue + "' AND mStillWaterOrWave = '" + (string)Nauticus.Hull.CsisModel.CSRCurveStillwaterOrWave.Stillwater + "'";
            removedRow = dataSet.CMomentAndShearForceCurvesTable.Select(strFilter);
            removedRows.AddRange(removedRow);

            for (int k = 0; k < removedRows.Count; k++)
            {
                // DataRowCollection.Remove takes the row out of the table outright rather than
                // flagging it as deleted.
                dataSet.CMomentAndShearForceCurvesTable.Rows.Remove(removedRows[k]);
            }
        }
    }

    #endregion
}
