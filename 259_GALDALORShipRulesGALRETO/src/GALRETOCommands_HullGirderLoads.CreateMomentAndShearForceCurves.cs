/*
 * Seeds the default GALRETO hull girder load curves for a ship, covering bending, shear, torsion,
 * bi-moment and ice curves, according to the ship's rule set and unit type. For each applicable
 * key it asks CurveExist about five strings: ship type, bending-or-shear kind, stillwater-or-wave
 * kind, condition and hog-or-sag value. Only when CurveExist returns false does it call
 * CreateMomentAndShearForceCurve, with a fresh GUID string, a description and a curve type. HSLC
 * and RUNAV rule sets leave early through their own creation methods. Flags from
 * ShipHM.ApplicableRules, the container class notation and the ice code decide which keys are
 * considered, and a few local label strings are set just before the blocks that read them. For
 * container carriers it also rewrites the description of an existing hogging row when that
 * description is empty or still the generic default.
 */
using System;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.GALRETO
{
	public partial class GALRETOCommands_HullGirderLoads : global::GALDALOR.ShipRules.Common.CommonCommand_HullGirderLoads
	{
		/// <summary>
		/// Works through a fixed order of keys. Stillwater bending comes first, then ice bending,
		/// fatigue stillwater bending, stillwater torsion and harbour bending. Wave bending,
		/// horizontal and torsion wave curves, bi-moments, fatigue wave curves and
		/// stillwater-plus-wave bending follow, then the shear counterparts. Nothing is returned.
		/// The only rows this method edits directly are the two description updates for container
		/// carriers; every other change is left to the called creation methods. Each creation is
		/// guarded by CurveExist, so a second call only creates keys that CurveExist still reports
		/// as missing.
		/// </summary>
		protected override void CreateMomentAndShearForceCurves()
		{
			// Without a ship model there is nothing to seed, so the method returns quietly instead
			// of throwing. A null data set on the next lines ends it the same way.
			if (base._csisShip == null)
			{
				return;
			}
			ShipDataDS dataSet = base._csisShip.ShipData.DataSet;
			if (dataSet == null)
			{
				return;
			}
			// HSLC is tested before RUNAV, so a ship flagged for both gets only the HSLC curves.
			// Neither path reaches any of the blocks below, including the description rewrites.
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
			{
				CreateMomentAndShearForceCurvesHSLC();
				return;
			}
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
			{
				CreateMomentAndShearForceCurvesRUNAV();
				return;
			}
			// The four labels are declared without values and assigned right before the blocks
			// that read them. Their values carry over between blocks, so every block that depends
			// on a label sets it first.
			string sagOrPositiveLabel;
			string hogOrNegativeLabel;
			string survivalLabel;
			string ruleValuesLabel;
			// condition is the main condition shared by the default blocks: Seagoing normally,
			// Transit for offshore rule sets. Survival, operating, harbour, fatigue and ice keys
			// name their condition explicitly and ignore this switch.
			CSRCurveCondition condition = CSRCurveCondition.Seagoing;
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
			{
				condition = CSRCurveCondition.Transit;
			}
			// Container carriers get three stillwater bending curves in the main condition:
			// maximum hogging, minimum hogging and ballast. Other ships get the sagging and
			// hogging pair in the else branch.
			if (base.ClassNotationContainerCarrier)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Hogging))
				{
					// Each new curve gets its own Guid.NewGuid() string as identifier. The five
					// key strings after it are the same ones just passed to CurveExist, so the
					// created curve matches the key that was reported missing.
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Hogging, "Maximum hogging", (string)CSRCurveType.EnvelopeCurve);
				}
				else
				{
					// An existing hogging curve may still carry a default description. The filter
					// matches the same five key columns given to CurveExist, each value wrapped in
					// single quotes for DataTable.Select.
					string filterExpression = "mShipType = '" + (string)CSRCurveShipType.GALRETO + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + (string)condition + "' AND mHogOrSag = '" + (string)CSRCurveHogOrSag.Hogging + "'";
					DataRow[] curveRows = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(filterExpression);
					// When Select finds no row, nothing is changed. When several rows match, only
					// the first one returned is inspected.
					if (curveRows.Length != 0)
					{
						ShipDataDS.CMomentAndShearForceCurves cMomentAndShearForceCurvesRow = (ShipDataDS.CMomentAndShearForceCurves)curveRows[0];
						// The description is replaced only when it is null or still reads 'User
						// defined/Minimum', which is the text the non-container branch gives a new
						// hogging curve. Any other text, such as one a user typed, is kept. For
						// example, a row first seeded without the container notation reads 'User
						// defined/Minimum'; on a later run with the notation set it becomes
						// 'Maximum hogging'.
						if (cMomentAndShearForceCurvesRow.IsmDescriptionNull() || cMomentAndShearForceCurvesRow.mDescription == "User defined/Minimum")
						{
							cMomentAndShearForceCurvesRow.mDescription = "Maximum hogging";
						}
					}
				}
				// Minimum hogging is a separate key, MinHogging, so it is created alongside the
				// maximum hogging curve rather than replacing it.
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.MinHogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.MinHogging, "Minimum hogging", (string)CSRCurveType.EnvelopeCurve);
				}
				// The ballast curve is keyed by the Ballast hog-or-sag value under stillwater
				// bending in the main condition.
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Ballast))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Ballast, "BM in ballast condition", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			else
			{
				// Non-container ships get stillwater sagging and hogging in the main condition,
				// both described 'User defined/Minimum'.
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Sagging, "User defined/Minimum", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Hogging, "User defined/Minimum", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival stillwater bending applies to drilling, well intervention and production
			// and storage units. The operating block below is narrower: it covers only drilling
			// and well intervention units.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging))
				{
					// Survival and operating stillwater curves start with the 'Minimum seagoing as
					// default' description.
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Hogging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Hogging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// A null ice code is read as 0, so ships without one skip this block. The curve is
			// created only when the code is at least 8 and the key is still missing: mIceCode = 7
			// skips it, 8 creates it. The key uses Seagoing explicitly, so offshore ships whose
			// main condition is Transit still get it under Seagoing, and it has a Positive key
			// only.
			if (((!base.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.IsmIceCodeNull()) ? base.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.mIceCode : 0) >= 8 && !CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive, "Ice bending moment", (string)CSRCurveType.EnvelopeCurve);
			}
			// The fatigue stillwater bending curves follow the same container split as the main
			// condition. Container carriers get maximum and minimum hogging, with the same
			// description rewrite for an existing Fatigue hogging row, but no ballast curve.
			if (base.ClassNotationContainerCarrier)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Hogging, "Maximum hogging", (string)CSRCurveType.EnvelopeCurve);
				}
				else
				{
					// Same rewrite as in the main condition, with the condition fixed to Fatigue.
					// A null or 'User defined/Minimum' description on the first matching row
					// becomes 'Maximum hogging'.
					string filterExpression2 = "mShipType = '" + (string)CSRCurveShipType.GALRETO + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + (string)CSRCurveCondition.Fatigue + "' AND mHogOrSag = '" + (string)CSRCurveHogOrSag.Hogging + "'";
					DataRow[] fatigueCurveRows = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(filterExpression2);
					if (fatigueCurveRows.Length != 0)
					{
						ShipDataDS.CMomentAndShearForceCurves cMomentAndShearForceCurvesRow2 = (ShipDataDS.CMomentAndShearForceCurves)fatigueCurveRows[0];
						if (cMomentAndShearForceCurvesRow2.IsmDescriptionNull() || cMomentAndShearForceCurvesRow2.mDescription == "User defined/Minimum")
						{
							cMomentAndShearForceCurvesRow2.mDescription = "Maximum hogging";
						}
					}
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.MinHogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.MinHogging, "Minimum hogging", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			else
			{
				// Non-container fatigue curves start with 'User defined (Minimum seagoing as
				// default)', not 'User defined/Minimum'. The container rewrite above therefore
				// never matches these rows: a fatigue hogging row seeded here keeps its text even
				// if the container notation is set later.
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Sagging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Hogging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// IsTorsionApplicable gates only this stillwater torsion curve. The wave torsion curve
			// in the main condition further down is created whenever it is missing, whatever this
			// flag says.
			if (IsTorsionApplicable && !CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Torsion))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Torsion, "User defined/Minimum", (string)CSRCurveType.EnvelopeCurve);
			}
			// Harbour sagging and hogging are added only when the hull girder loads report harbour
			// stillwater loads as applicable. The harbour shear curves later use the same flag.
			if (base.ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Sagging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Hogging, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Without direct calculated loads, both wave bending labels read 'Rule minimum'. With
			// them, sagging is tagged HSM-1 and hogging HSM-2. The shear section later uses the
			// opposite pairing: positive gets HSM-2 and negative gets HSM-1.
			sagOrPositiveLabel = "Rule minimum";
			hogOrNegativeLabel = "Rule minimum";
			if (base.ShipHM.DirectCalculatedLoads.HasData)
			{
				sagOrPositiveLabel = "Direct calculated values, HSM-1";
				hogOrNegativeLabel = "Direct calculated values, HSM-2";
			}
			// The main-condition wave sagging curve is created for every ship that reaches this
			// point, subject only to the CurveExist check.
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Sagging))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Sagging, sagOrPositiveLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// Operating wave curves for drilling and well intervention units use the fixed 'User
			// specified' description, not the direct-calculation labels.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging, "User specified", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival wave sagging applies to drilling units, production and storage units, and
			// well intervention units not flagged IsOffshoreOBBEBEX_RU_SHIP. The label starts at
			// the 100-year text and switches to the 50-year text for any well intervention unit. A
			// drilling unit that is also a well intervention unit therefore gets 'User specified
			// (50yr)'.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || (base.ShipHM.ApplicableRules.IsWellInterventionUnit && !base.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIP) || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				survivalLabel = "User specified (100yr)";
				if (base.ShipHM.ApplicableRules.IsWellInterventionUnit)
				{
					survivalLabel = "User specified (50yr)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging, survivalLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Wave hogging in the main condition is created like sagging above and reads
			// hogOrNegativeLabel, which is still 'Rule minimum' or the HSM-2 text.
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Hogging))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Hogging, hogOrNegativeLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Hogging, "User specified", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Uses the same gate and 50-year override as survival wave sagging. The label is
			// assigned again here rather than relying on the earlier block, because that block may
			// not have run.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || (base.ShipHM.ApplicableRules.IsWellInterventionUnit && !base.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIP) || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				survivalLabel = "User specified (100yr)";
				if (base.ShipHM.ApplicableRules.IsWellInterventionUnit)
				{
					survivalLabel = "User specified (50yr)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Hogging, survivalLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Horizontal wave bending label. It reads "Scaled" only for offshore rule sets whose
			// wave sagging curve in the same condition has user values. This label is reset before
			// each block because ruleValuesLabel carries over from one block to the next.
			ruleValuesLabel = "Rule values at draught moulded (T)";
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_Offshore && IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Sagging))
			{
				ruleValuesLabel = "Scaled rule values at draught moulded (T)";
			}
			// Example: an offshore rule set has user values on the Wave/Transit/Sagging key, so
			// condition is Transit and the horizontal curve gets 'Scaled rule values at draught
			// moulded (T)'. A ship without the offshore flag always gets the plain text here.
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Horizontal))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Horizontal, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// The operating and survival horizontal curves check user values on the sagging key of
			// their own condition. Unlike the main-condition check, they do not require the
			// offshore flag.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				ruleValuesLabel = "Rule values at draught moulded (T)";
				if (IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging))
				{
					ruleValuesLabel = "Scaled rule values at draught moulded (T)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Horizontal))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Horizontal, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// The survival horizontal curve uses the same gate as survival wave bending, so well
			// intervention units flagged IsOffshoreOBBEBEX_RU_SHIP are excluded here.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || (base.ShipHM.ApplicableRules.IsWellInterventionUnit && !base.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIP) || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				ruleValuesLabel = "Rule values at draught moulded (T)";
				if (IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging))
				{
					ruleValuesLabel = "Scaled rule values at draught moulded (T)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Horizontal))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Horizontal, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Wave torsion in the main condition repeats the horizontal label rule: it is scaled
			// only for offshore rule sets with user values on the main-condition wave sagging key.
			ruleValuesLabel = "Rule values at draught moulded (T)";
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_Offshore && IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Sagging))
			{
				ruleValuesLabel = "Scaled rule values at draught moulded (T)";
			}
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Torsion))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Torsion, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// Operating wave torsion takes its scaled or plain label from user values on the
			// operating wave sagging key.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				ruleValuesLabel = "Rule values at draught moulded (T)";
				if (IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Sagging))
				{
					ruleValuesLabel = "Scaled rule values at draught moulded (T)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Torsion))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Torsion, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival wave torsion has a wider gate than the survival horizontal and wave bending
			// curves. Every well intervention unit qualifies, whether or not it is flagged
			// IsOffshoreOBBEBEX_RU_SHIP.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				ruleValuesLabel = "Rule values at draught moulded (T)";
				if (IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Sagging))
				{
					ruleValuesLabel = "Scaled rule values at draught moulded (T)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Torsion))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Torsion, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Only ships that are not tankers and have a large deck opening get bi-moment curves.
			// There are eight keys: OST and OSA, each with 1P, 2P, 1S and 2S, all under
			// BiMoment/Wave in the main condition. Unlike every other curve in this method, they
			// use CSRCurveType.Curve instead of EnvelopeCurve.
			if (!base.ShipHM.ApplicableRules.IsTanker && base.ShipHM.ApplicableRules.HasLargeDeckOpening)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_1P))
				{
					// Each bi-moment description names its own key, so the eight rows can be told
					// apart by description as well as by hog-or-sag value.
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_1P, "Bi-moment related to warping stresses, OST-1P", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_2P))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_2P, "Bi-moment related to warping stresses, OST-2P", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_1S))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_1S, "Bi-moment related to warping stresses, OST-1S", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_2S))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OST_2S, "Bi-moment related to warping stresses, OST-2S", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_1P))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_1P, "Bi-moment related to warping stresses, OSA-1P", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_2P))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_2P, "Bi-moment related to warping stresses, OSA-2P", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_1S))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_1S, "Bi-moment related to warping stresses, OSA-1S", (string)CSRCurveType.Curve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_2S))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.BiMoment, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.BiMoment_OSA_2S, "Bi-moment related to warping stresses, OSA-2S", (string)CSRCurveType.Curve);
				}
			}
			// CreateVerticalWaveBendingMomentCurvesForFatigue receives the same dataSet. It runs
			// after the main-condition wave and bi-moment curves and before the fatigue horizontal
			// and torsion curves. It is called unconditionally; any existence checks are left to
			// that method.
			CreateVerticalWaveBendingMomentCurvesForFatigue(dataSet);
			ruleValuesLabel = "Rule values at draught moulded (T)";
			// For fatigue, the user-values check is made on the Wave/Fatigue FullLoad key rather
			// than a Sagging key, and the offshore flag must also be set for the scaled text.
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_Offshore && IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.FullLoad))
			{
				ruleValuesLabel = "Scaled rule values at draught moulded (T)";
			}
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Horizontal))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Horizontal, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// Fatigue wave torsion repeats the same FullLoad check. The label is reset first, so
			// the result above is not reused without checking again.
			ruleValuesLabel = "Rule values at draught moulded (T)";
			if (base.ShipHM.ApplicableRules.IsOBBEBEX_Offshore && IsUserValuesApplicable((string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.FullLoad))
			{
				ruleValuesLabel = "Scaled rule values at draught moulded (T)";
			}
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Torsion))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Torsion, ruleValuesLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// Only IsMelvenix_IACS rule sets get combined stillwater-plus-wave bending curves.
			// Both labels are forced back to 'Rule minimum' here, so direct calculated loads never
			// give these two curves HSM tags.
			if (base.ShipHM.ApplicableRules.IsMelvenix_IACS)
			{
				sagOrPositiveLabel = "Rule minimum";
				hogOrNegativeLabel = "Rule minimum";
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Sagging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Sagging, sagOrPositiveLabel, (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Hogging))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Hogging, hogOrNegativeLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Stillwater shear in the main condition is created for every ship that reaches this
			// point. Positive and negative start with the same 'User defined permissible/Minimum'
			// description.
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Positive))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Positive, "User defined permissible/Minimum", (string)CSRCurveType.EnvelopeCurve);
			}
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Negative))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)condition, (string)CSRCurveHogOrSag.Negative, "User defined permissible/Minimum", (string)CSRCurveType.EnvelopeCurve);
			}
			// Harbour shear follows the same applicability flag as harbour bending above.
			if (base.ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Positive, "User defined permissible/Minimum", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, (string)CSRCurveHogOrSag.Negative, "User defined permissible/Minimum", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival stillwater shear covers drilling, well intervention and production and
			// storage units. The operating block below covers only drilling and well intervention
			// units, matching the stillwater bending gates.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Positive, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Negative, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Positive, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Negative, "User defined (Minimum seagoing as default)", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// The labels are reassigned for wave shear. With direct calculated loads, Positive
			// reads 'Direct calculated values, HSM-2' and Negative reads 'Direct calculated
			// values, HSM-1'; otherwise both read 'Rule minimum'.
			sagOrPositiveLabel = "Rule minimum";
			hogOrNegativeLabel = "Rule minimum";
			if (base.ShipHM.DirectCalculatedLoads.HasData)
			{
				sagOrPositiveLabel = "Direct calculated values, HSM-2";
				hogOrNegativeLabel = "Direct calculated values, HSM-1";
			}
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Positive))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Positive, sagOrPositiveLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			// Operating wave shear uses the fixed 'User specified' text, like operating wave
			// bending.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Positive, "User specified", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival wave shear includes every well intervention unit, without the
			// IsOffshoreOBBEBEX_RU_SHIP exclusion used for survival wave bending. The 50-year text
			// still overrides the 100-year text for any well intervention unit.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				survivalLabel = "User specified (100yr)";
				if (base.ShipHM.ApplicableRules.IsWellInterventionUnit)
				{
					survivalLabel = "User specified (50yr)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Positive, survivalLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Wave shear Negative in the main condition reads hogOrNegativeLabel as set for shear
			// above.
			if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Negative))
			{
				CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)condition, (string)CSRCurveHogOrSag.Negative, hogOrNegativeLabel, (string)CSRCurveType.EnvelopeCurve);
			}
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingOperating, (string)CSRCurveHogOrSag.Negative, "User specified", (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Survival wave shear Negative uses the same gate and label rule as the Positive block
			// above. survivalLabel is reassigned here instead of being carried over.
			if (base.ShipHM.ApplicableRules.IsDrillingUnit || base.ShipHM.ApplicableRules.IsWellInterventionUnit || base.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
			{
				survivalLabel = "User specified (100yr)";
				if (base.ShipHM.ApplicableRules.IsWellInterventionUnit)
				{
					survivalLabel = "User specified (50yr)";
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.SeagoingSurvival, (string)CSRCurveHogOrSag.Negative, survivalLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// Combined stillwater-plus-wave shear reuses the wave shear labels without resetting
			// them. With direct calculated loads present, Positive gets the HSM-2 text and
			// Negative the HSM-1 text; otherwise both read 'Rule minimum'. The bending counterpart
			// above always uses 'Rule minimum'.
			if (base.ShipHM.ApplicableRules.IsMelvenix_IACS)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Positive, sagOrPositiveLabel, (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.StillwaterPlusWave, (string)condition, (string)CSRCurveHogOrSag.Negative, hogOrNegativeLabel, (string)CSRCurveType.EnvelopeCurve);
				}
			}
			// The same ice threshold as ice bending applies: a null code counts as 0, and 8 or
			// more qualifies. Ice shear gets both Positive and Negative keys under Seagoing, both
			// described 'Ice shear force', whereas ice bending has only a Positive key.
			if (((!base.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.IsmIceCodeNull()) ? base.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.mIceCode : 0) >= 8)
			{
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive, "Ice shear force", (string)CSRCurveType.EnvelopeCurve);
				}
				if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Negative))
				{
					CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Ice, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Negative, "Ice shear force", (string)CSRCurveType.EnvelopeCurve);
				}
			}
		}
	}
}
