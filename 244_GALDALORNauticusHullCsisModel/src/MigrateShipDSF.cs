/*
 * Brings a loaded ship's data up to the current schema. When the compartment-and-loads data
 * reports version "0.0", two CSR bulk steps first copy values from load conditions and
 * compartments into the class notation record. The compartment-and-loads and ship-data migrators
 * run next. Finally, coating protection type 7 is reset to 0 for older rule editions. Any failure
 * is rethrown wrapped in one exception with a fixed message.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	internal class MigrateShipDSF
	{
		internal static void MigrateToCurrentVersion(CsisShip ship)
		{
			try
			{
				if (ship.CompAndLoads.DataSet.Fingerprint.Version == "0.0")
				{
					MigrateCylindricalCargoHoldArea00To01(ship);
					MigrateBallastHolds00To01(ship);
				}

				MigrateCompAndLoadsDSF.MigrateToCurrentVersion(ship);
				MigrateShipDataDSF.MigrateToCurrentVersion(ship);

				// Edition stays 0 for rule categories 30 and 40, and whenever no edition is
				// stored, so the coating reset runs for them. Category 10 with edition 201001
				// skips the reset; with edition 200801 it runs. Without a rule category nothing
				// here runs.
				int rCat = 0;
				if (ship.ShipData != null
					&& ship.ShipData.CVesselClassNotationsAttr != null && !ship.ShipData.CVesselClassNotationsAttr.IsmRuleCategoryNull())
				{
					rCat = ship.ShipData.CVesselClassNotationsAttr.mRuleCategory;
					int edition = 0;
					switch (rCat)
					{
						case 30:
						case 40:
							break;
						default:
							if (!ship.ShipData.CVesselPrincipleDataAttr.IsmRuleEditionNull())
								edition = ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
							break;
					}
					if (edition < 200901)
						MigrateCoatingProtectionPeriodToZero(ship);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Fail to migrate ship data to current version.", ex);
			}
		}

		/// <summary>
		/// Copies the aft and forward ends of the homogeneous load condition into the cylindrical
		/// cargo area fields, only for CSR bulk ships. Each missing input returns silently, and
		/// each end is written only when the condition has it.
		/// </summary>
		internal static void MigrateCylindricalCargoHoldArea00To01(CsisShip ship)
		{
			if (ship == null)
				return;
			if (!csisShipDataDSF.IsCSRBulk(ship))
				return;
			ShipDataDS.CVesselClassNotationsAttr shipCData = ship.ShipData.CVesselClassNotationsAttr;
			if (shipCData == null)
				return;

			CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
			if (ds == null)
				return;

			CompAndLoadsDS.CLoadCondition cond = CompartmentLoadsDSF.GetHomogeniousLoadCondition(ds, AnalysisTypeEnum.All);
			if (cond == null)
				return;

			if (!cond.IsmAftEndParMidshipNull())
			{
				if (shipCData.IsmCylindricalCargoAreaAftNull() || shipCData.mCylindricalCargoAreaAft != cond.mAftEndParMidship)
					shipCData.mCylindricalCargoAreaAft = cond.mAftEndParMidship;
			}

			if (!cond.IsmForwEndParMidshipNull())
			{
				if (shipCData.IsmCylindricalCargoAreaFwdNull() || shipCData.mCylindricalCargoAreaFwd != cond.mForwEndParMidship)
					shipCData.mCylindricalCargoAreaFwd = cond.mForwEndParMidship;
			}
		}

		/// <summary>
		/// Writes the hold numbers of active ballast-hold compartments as a comma list, in
		/// compartment table order without repeats; for example, holds 3 and 5 give "3,5". If none
		/// qualify, the stored value is left as it was.
		/// </summary>
		internal static void MigrateBallastHolds00To01(CsisShip ship)
		{
			if (ship == null)
				return;
			if (!csisShipDataDSF.IsCSRBulk(ship))
				return;

			CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
			if (ds == null)
				return;
			ShipDataDS.CVesselClassNotationsAttr shipCData = ship.ShipData.CVesselClassNotationsAttr;
			if (shipCData == null)
				return;

			List<int> baHolds = new List<int>();
			foreach (CompAndLoadsDS.CCompartment rowComp in ds.CCompartmentTable)
			{
				if (rowComp.RowState != System.Data.DataRowState.Detached
					&& rowComp.RowState != System.Data.DataRowState.Deleted
					&& !rowComp.IsmHoldNoNull())
				{
					CompAndLoadsDS.CCompAttr[] rs = rowComp.GetCCompAttrRows();
					// Based upon code in function 'UpdateCCompAttrByRole':
					if (rs != null && rs.Length > 0 && !rs[0].IsmCSRCompartmentTypeNull()
						&& rs[0].mCSRCompartmentType == 2)
					{
						CompAndLoadsDS.CCompLoad rowL = null;
						// Analysis types 0 to 3 are tried in turn, and the loop stops at the first
						// load with rule code 1, so only that load's active flag decides.
						for (int AT = 0; AT < 4 && rowL == null; AT++)
						{
							CompAndLoadsDS.CCompLoad cl = CompartmentLoadsDSF.GetCompLoad(ds, rowComp, AnalysisTypeEnum.All, AT);
							if (cl != null && !cl.IsmRuleCodeNull()
								&& cl.mRuleCode == 1 /*Ballast Hold*/)
							{
								rowL = cl;
							}
						}

						if (rowL != null && !rowL.IsmIsActiveNull() && rowL.mIsActive)
						{
							int holdNo = rowComp.mHoldNo;
							if (!baHolds.Contains(holdNo))
								baHolds.Add(holdNo);
						}
					}
				}
			}
			if (baHolds.Count > 0)
			{
				string s = "";
				for (int i = 0; i < baHolds.Count; i++)
				{
					if (i > 0)
						s += ",";
					s += baHolds[i].ToString();
				}
				shipCData.mWaterBallastHoldsSea = s;
			}
		}

		internal static void MigrateCoatingProtectionPeriodToZero(CsisShip ship)
		{
			if (ship == null)
				return;
			CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
			if (ds == null)
				return;

			// Detached and deleted rows are skipped; only the first attribute row of each
			// compartment is examined and changed.
			foreach (CompAndLoadsDS.CCompartment rowComp in ds.CCompartmentTable)
			{
				if (rowComp.RowState != System.Data.DataRowState.Detached
					&& rowComp.RowState != System.Data.DataRowState.Deleted)
				{
					CompAndLoadsDS.CCompAttr[] rs = rowComp.GetCCompAttrRows();
					if (rs != null && rs.Length > 0 && !rs[0].IsmCoatProtTypeNull()
						&& rs[0].mCoatProtType == 7)
					{
						rs[0].mCoatProtType = 0;
					}
				}
			}
		}
	}
}
