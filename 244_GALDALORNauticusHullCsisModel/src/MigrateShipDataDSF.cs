/*
 * Upgrades a ship's ShipDataDS in place according to the version in its fingerprint. "0.0" runs
 * every step. "1.0" skips the backup and the name-to-script-ID step. "2.0" and "3.0" copy a backup
 * and run only the last two steps. Any other version, including later ones, is left alone.
 * UpdateAllowUserCurves runs before UpdateUserCurves03to04, which selects curves by the
 * mAllowUserCurve flag the former sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using System.Data;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	internal class MigrateShipDataDSF
	{
		internal static void MigrateToCurrentVersion(CsisShip ship)
		{
			if (ship == null)
				return;
			if (ship.ShipData == null)
				return;
			ShipDataDS ds = ship.ShipData.DataSet;
			if (ds == null)
				return;

			switch (ds.Fingerprint.Version)
			{
				case "0.0":
					CopyBackup(ship.VesselID, ds.Fingerprint.Version);
					UpdateShipData00to01(ds, ship.VesselID);
					UpdateAllowUserCurves(ship, ds);
					UpdateShipData01to02(ship.ShipData);
					UpdateUserCurves03to04(ship, ds);
					break;
				case "1.0":
					UpdateAllowUserCurves(ship, ds);
					UpdateShipData01to02(ship.ShipData);
					UpdateUserCurves03to04(ship, ds);
					break;
				case "2.0":
				case "3.0":
					CopyBackup(ship.VesselID, ds.Fingerprint.Version);
					UpdateShipData01to02(ship.ShipData);
					UpdateUserCurves03to04(ship, ds);
					break;
			}
		}

		#region Migration steps ----------
		private static void CopyBackup(string vesselId, string ver)
		{
			string aFilename = Path.Combine(HullPath.CsisDir(vesselId), CsisShipData.DefaultFileName);
			FileInfo fi = new FileInfo(aFilename);
			if (fi.Exists)
			{
				aFilename = aFilename + "." + ver + ".bkp";
				try
				{
					if (!File.Exists(aFilename))
						fi.CopyTo(aFilename, false);
				}
				catch { }
			}
		}
		/// <summary>
		/// Script IDs are filled first so that the cross-section references rewritten below can
		/// point at them. A missing or empty ID comes from the name, or from a new GUID when the
		/// name is null, passed through ReplaceInvalidScriptChars.
		/// </summary>
		private static void UpdateShipData00to01(ShipDataDS ds, string vesselId)
		{
			foreach (ShipDataDS.CTransBulkPositionsRow rTB in ds.CTransBulkPositions)
			{
				if (rTB.IsmScriptIDNull() || rTB.mScriptID == "")
				{
					if (!rTB.IsmNameNull())
						rTB.mScriptID = GALDALOR.Nauticus.Hull.Basis.Misc.ReplaceInvalidScriptChars(rTB.mName);
					else
						rTB.mScriptID = GALDALOR.Nauticus.Hull.Basis.Misc.ReplaceInvalidScriptChars(Guid.NewGuid().ToString());
				}
			}
			foreach (ShipDataDS.CCrossSectPositionsRow rCP in ds.CCrossSectPositions)
			{
				if (!rCP.IsmPosStartNull() && rCP.mPosStart != "")
				{
					// Single quotes are doubled for the DataTable.Select filter. When several
					// bulkheads share the name, the first match supplies the script ID; a start
					// that matches no name is kept as it is.
					ShipDataDS.CTransBulkPositionsRow[] rTBrows = (ShipDataDS.CTransBulkPositionsRow[])ds.CTransBulkPositions.Select("mName = '" + rCP.mPosStart.Replace("'", "''") + "'");
					if (rTBrows != null && rTBrows.Length > 0 && rCP.mPosStart != rTBrows[0].mScriptID.ToString())
						rCP.mPosStart = rTBrows[0].mScriptID.ToString();
				}
				if (!rCP.IsmPosEndNull() && rCP.mPosEnd != "")
				{
					ShipDataDS.CTransBulkPositionsRow[] rTBrows = (ShipDataDS.CTransBulkPositionsRow[])ds.CTransBulkPositions.Select("mName = '" + rCP.mPosEnd.Replace("'", "''") + "'");
					if (rTBrows != null && rTBrows.Length > 0 && rCP.mPosEnd != rTBrows[0].mScriptID.ToString())
						rCP.mPosEnd = rTBrows[0].mScriptID.ToString();
				}
			}
			MigrateTypTransStructures00To01(ds);
		}
		/// <summary>
		/// Clears the conversion flag and the age at conversion on the vessel attribute row, and
		/// sets mIndex to 1 on every curve row that is not deleted or detached.
		/// </summary>
		private static void UpdateShipData01to02(CsisShipData csisShipData)
		{
			csisShipData.CVesselShipDataAttr.mConversion = false;
			csisShipData.CVesselShipDataAttr.mAgeAtConversion = 0;

			// Any t_CMomentAndShearForceCurves should have an mIndex of 1.
			if (csisShipData.DataSet.CMomentAndShearForceCurvesTable != null)
			{
				foreach (ShipDataDS.CMomentAndShearForceCurves cmsc in csisShipData.DataSet.CMomentAndShearForceCurvesTable)
				{
					if (cmsc != null
						&& cmsc.RowState != DataRowState.Deleted && cmsc.RowState != DataRowState.Detached)
						cmsc.mIndex = 1;
				}
			}
		}

		/// <summary>
		/// Update ShipDataDS from version 01 to version 02. 
		/// This meens that mAllowUserCurveModification is updated for all existing curves according to UR S11 table 9. The columns 
		/// mShipType, mCondition, mHogOrSag, mBendingOrShear and mStillWaterOrWave are used to identify the unique curves the UR S11 table 9 describes.
		/// </summary>
		/// <param name="ship">The ship data should have a valid Fingerprint (version).</param>
		private static void UpdateAllowUserCurves(CsisShip ship, ShipDataDS ds)
		{
			if (ds == null)
				return;

			// Three filters pick curves by ship type and curve descriptors. Matching rows are
			// taken out of the table with Rows.Remove, so they disappear rather than being marked
			// deleted.
			string select = "mShipType = '1A1'"
				+ " AND (mCondition = '" + CSRCurveCondition.HULS + "'"
				+ " OR mHogOrSag = '" + CSRCurveHogOrSag.Torsion + "'"
				+ " OR (mBendingOrShear = '" + CSRCurveBendingOrShear.Bending + "'"
				+ " AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "'"
				+ " AND mHogOrSag = '" + CSRCurveHogOrSag.Horizontal + "')"

				+ " OR (mBendingOrShear = '" + CSRCurveBendingOrShear.Shear + "'"
				+ " AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Stillwater + "'"
				+ " AND mCondition = '" + CSRCurveCondition.Seagoing + "'))";
			DataRow[] rows = ds.CMomentAndShearForceCurvesTable.Select(select);
			if (rows.Length > 0)
			{
				// Not allowed with user defined curves:
				for (int i = 0; i < rows.Length; i++)
					ds.CMomentAndShearForceCurvesTable.Rows.Remove(rows[i]);
			}

			select = "mShipType = 'Bulk'"
				+ " AND (mHogOrSag = '" + CSRCurveHogOrSag.Torsion + "'"
				+ " OR (mBendingOrShear = '" + CSRCurveBendingOrShear.Shear + "'"
				+ " AND (mCondition = '" + CSRCurveCondition.Flooding + "'"
				+ " OR mCondition = '" + CSRCurveCondition.Harbour + "'))"
				+ " OR (mBendingOrShear = '" + CSRCurveBendingOrShear.Bending + "'"
				+ " AND (mHogOrSag = '" + CSRCurveHogOrSag.Horizontal + "'"
				+ " OR (mCondition = '" + CSRCurveCondition.Fatigue + "'"
				+ " AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Stillwater + "'"
				+ "))))";
			rows = ds.CMomentAndShearForceCurvesTable.Select(select);
			if (rows.Length > 0)
			{
				// Not allowed with user defined curves:
				for (int i = 0; i < rows.Length; i++)
					ds.CMomentAndShearForceCurvesTable.Rows.Remove(rows[i]);
			}

			select = "mShipType = 'Tank'"
				+ " AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "'"
				+ " AND mHogOrSag = '" + CSRCurveHogOrSag.Horizontal + "'";
			rows = ds.CMomentAndShearForceCurvesTable.Select(select);
			if (rows.Length > 0)
			{
				// Not allowed with user defined curves:
				for (int i = 0; i < rows.Length; i++)
					ds.CMomentAndShearForceCurvesTable.Rows.Remove(rows[i]);
			}

			// Rule category picks the ship type: 40 is Bulk, 30 is Tank, and 1 to 20 is
			// MELVENIX1A1. A category of 0 or any other value leaves the type empty, so only the
			// type-independent cases below can allow modification.
			int rCat = 0;
			string shipType = String.Empty;

			if (ship != null && ship.ShipData != null
				&& ship.ShipData.CVesselClassNotationsAttr != null && !ship.ShipData.CVesselClassNotationsAttr.IsmRuleCategoryNull())
				rCat = ship.ShipData.CVesselClassNotationsAttr.mRuleCategory;
			if (rCat == 40)
				shipType = CSRCurveShipType.Bulk;
			else if (rCat == 30)
				shipType = CSRCurveShipType.Tank;
			else if (rCat <= 20 && rCat > 0)
				shipType = CSRCurveShipType.MELVENIX1A1;

			foreach (ShipDataDS.CMomentAndShearForceCurves cmsc in ds.CMomentAndShearForceCurvesTable)
			{
				// Allowed cases are still-water bending in seagoing or fatigue condition for any
				// type, harbour for Bulk and Tank, and flooding for Bulk; and still-water shear in
				// seagoing condition for any type, and harbour for Tank. Everything else,
				// including all wave curves, gets false. For example, a Tank harbour still-water
				// shear curve becomes true, while the same curve on Bulk becomes false.
				bool allowModification = false;
				if (cmsc.mBendingOrShear == CSRCurveBendingOrShear.Bending)
				{
					if (cmsc.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
					{
						if (cmsc.mCondition == CSRCurveCondition.Seagoing
							|| cmsc.mCondition == CSRCurveCondition.Fatigue)
						{
							allowModification = true;
						}
						else if ((cmsc.mCondition == CSRCurveCondition.Harbour
							&& (shipType == CSRCurveShipType.Bulk || shipType == CSRCurveShipType.Tank))
							|| (cmsc.mCondition == CSRCurveCondition.Flooding
							&& shipType == CSRCurveShipType.Bulk))
						{
							allowModification = true;
						}
					}
				}
				else if (cmsc.mBendingOrShear == CSRCurveBendingOrShear.Shear
					&& cmsc.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
				{
					if (cmsc.mCondition == CSRCurveCondition.Seagoing)
					{
						allowModification = true;
					}
					else if ((shipType == CSRCurveShipType.Tank && cmsc.mCondition == CSRCurveCondition.Harbour))
					{
						allowModification = true;
					}
				}

				// The flag is written only when it is null or different.
				if (cmsc.IsmAllowUserCurveNull() || cmsc.mAllowUserCurve != allowModification)
					cmsc.mAllowUserCurve = allowModification;
			}
		}

		/// <summary>
		/// This function converts the existing user curves with that have a changed value. 
		/// The function is called when going from version 03 to version 04 for the ShipData data set.
		/// </summary>
		/// <param name="ds"></param>
		private static void UpdateUserCurves03to04(CsisShip ship, ShipDataDS ds)
		{
			if (ds == null)
				return;
			// Picks rule curves that users may modify, excluding user-defined ones. Each becomes a
			// separate user curve when any point's user value differs from its rule value by more
			// than 0.001, or when the rule curve is not allowed. For example, a user value of
			// 10.0005 against a rule value of 10 differs by 0.0005, which alone triggers nothing.
			string select = "NOT mHogOrSag = '" + CSRCurveHogOrSag.UserDefined + "' AND mAllowUserCurve = 'true'";
			DataRow[] rows = ds.CMomentAndShearForceCurvesTable.Select(select);
			if (rows.Length > 0)
			{
				for (int i = 0; i < rows.Length; i++)
				{
					ShipDataDS.CMomentAndShearForceCurves row = (ShipDataDS.CMomentAndShearForceCurves)rows[i];
					ShipDataDS.CCurveValues[] cvRows = row.GetCCurveValuesRows();
					if (cvRows != null)
					{
						bool modify = false;
						foreach (ShipDataDS.CCurveValues cv in cvRows)
						{
							if (Math.Abs(cv.mValueByUser - cv.mValueByRule) > 0.001)
							{
								modify = true;
								break;
							}
						}
						if (modify || (!row.IsmAllowRuleCurveNull() && row.mAllowRuleCurve == false))
						{
							string guid = Guid.NewGuid().ToString();

							// The new row gets a fresh GUID, the text "UserCurve", the source
							// curve's descriptors, index 1, and no rule curve allowed.
							ShipDataDS.CMomentAndShearForceCurves newRow = ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(
								guid,
								"UserCurve",
								row.mBendingOrShear,
								row.mStillWaterOrWave,
								row.mCondition,
								row.mHogOrSag,
								row.mDescription,
								row.mCurveType,
								true,//mAllowUserCurve
								1,//mIndex
								true,  // Always true after migration.
								false // mAllowRuleCurve
							);
							// Each point is copied to the new curve with its user value and zero
							// limits. Points flagged user-defined are then removed from the source
							// curve, and the rest have their user value reset to the rule value.
							foreach (ShipDataDS.CCurveValues cv in cvRows)
							{
								ds.CCurveValuesTable.AddCCurveValues(
									newRow,
									cv.mFrame,
									cv.mXAP,
									0, 0,// mMinAlwUserVal, mMaxAlwUserVal,
									cv.mValueByUser,
									true); // mAllowUserModification.

								if (!cv.IsmIsUserDefinedNull() && cv.mIsUserDefined)
								{
									// If this point was defined to be a user defined value then the old row should be removed:
									ds.CCurveValuesTable.Rows.Remove(cv);
								}
								else
								{
									cv.mValueByUser = cv.mValueByRule;
								}
							}

							csisShipDataDSF.SetRuleValuesOnUserCurve(ds, row, newRow);
						}
					}
				}
			}
		}
		#endregion
		#region Helper functions ----------With special needs for knowledges outside 'Nauticus Hull'
		/// <summary>
		/// Creates one typical transverse structure per bulkhead position that has an upper or a
		/// lower stool, named "TypTransStruct1", "TypTransStruct2" and so on in table order. Each
		/// such position is linked to its structure through mTypTransStruct. Positions without
		/// stools get no structure and use no number.
		/// </summary>
		private static void MigrateTypTransStructures00To01(GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS ds)
		{
			if (ds == null)
				return;
			int id = 0;
			foreach (GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CTransBulkPositionsRow cTBpos in ds.CTransBulkPositions)
			{
				bool hasUpper = (!cTBpos.IsmHasUpperStoolNull() && cTBpos.mHasUpperStool);
				bool hasLower = (!cTBpos.IsmHasLowerStoolNull() && cTBpos.mHasLowerStool);
				if (hasUpper || hasLower)
				{
					id++;
					string typeStructRef = "TypTransStruct" + id.ToString();
					string typeStructSI = typeStructRef;// Used to be that the name and script should be different, but I don't remember why so I kept that approach.
					GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CTypTransStructRow cTypTrans = ds.CTypTransStruct.NewCTypTransStructRow();
					if (cTypTrans != null)
					{
						ds.CTypTransStruct.AddCTypTransStructRow(cTypTrans);
						cTypTrans.mName = typeStructSI;
						cTypTrans.mScriptID = typeStructRef;
						cTBpos.mTypTransStruct = typeStructRef;
					}
				}
			}
		}
		#endregion
	}
}
