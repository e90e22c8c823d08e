using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.Common
{
	public partial class FEMCommands_LoadConditions : FEMCommands_Parent
	{
		#region Bending Moment Curves
		public static ShipDataDS.CMomentAndShearForceCurves GetCSISCurve(CsisShip csisShip, string shipType, string bmORsf, string condition, string sagORhog, string stillwaterORwave)
		{
			if (csisShip == null) return null;
			ShipDataDS dataSet = csisShip.ShipData.DataSet;
			if (dataSet == null) return null;

			ShipDataDS.CMomentAndShearForceCurves curve = null;
			// The table is scanned to the end with no break, so when several live rows match all
			// five keys the last one wins. Rows with any null key are never matched.
			foreach (ShipDataDS.CMomentAndShearForceCurves curve1 in dataSet.CMomentAndShearForceCurvesTable)
			{
				if (curve1.RowState == DataRowState.Deleted || curve1.RowState == DataRowState.Detached) continue;
				if (curve1.IsmShipTypeNull()) continue;
                if (curve1.mShipType != shipType) continue;
				if (curve1.IsmBendingOrShearNull()) continue;
                if (curve1.mBendingOrShear != bmORsf) continue;
				if (curve1.IsmConditionNull()) continue;
				if (curve1.mCondition != condition) continue;
				if (curve1.IsmHogOrSagNull()) continue;
                if (curve1.mHogOrSag != sagORhog) continue;
				if (curve1.IsmStillWaterOrWaveNull()) continue;
				if (curve1.mStillWaterOrWave != stillwaterORwave) continue;
				curve = curve1;
			}

			// For backward compatibility 
			// CSR H does not have Seagoing condition for BM and SF curves. Need to check operational instead
			if (curve == null && condition == (string)CSRCurveCondition.Seagoing)
			{
				condition = (string)CSRCurveCondition.Transit;
				foreach (ShipDataDS.CMomentAndShearForceCurves curve1 in dataSet.CMomentAndShearForceCurvesTable)
				{
					if (curve1.RowState == DataRowState.Deleted || curve1.RowState == DataRowState.Detached) continue;
					if (curve1.IsmShipTypeNull()) continue;
					if (curve1.mShipType != shipType) continue;
					if (curve1.IsmBendingOrShearNull()) continue;
					if (curve1.mBendingOrShear != bmORsf) continue;
					if (curve1.IsmConditionNull()) continue;
					if (curve1.mCondition != condition) continue;
					if (curve1.IsmHogOrSagNull()) continue;
					if (curve1.mHogOrSag != sagORhog) continue;
					if (curve1.IsmStillWaterOrWaveNull()) continue;
					if (curve1.mStillWaterOrWave != stillwaterORwave) continue;
					curve = curve1;
				}
			}

			return curve;
		}
		#endregion
		#region Get CurveValues
		public static bool GetCSISCurveValues(CsisShip csisShip, string shipType, string bmORsf, string condition, string sagORhog, string stillwaterORwave, ArrayList positions, int ruleORuser, ArrayList curveValues)
		{
			if (csisShip == null) return false;
			if (positions == null) return false;
			if (curveValues == null) return false;
			ShipDataDS.CMomentAndShearForceCurves curve = GetCSISCurve(csisShip, shipType, bmORsf, condition, sagORhog, stillwaterORwave);
			// This repeats the Transit fallback that GetCSISCurve already performs, so it only
			// adds a second identical lookup.
			if(curve == null && condition == (string)CSRCurveCondition.Seagoing)
			{
				condition = (string)CSRCurveCondition.Transit;
				curve = GetCSISCurve(csisShip, shipType, bmORsf, condition, sagORhog, stillwaterORwave);
			}
			if (curve == null) return false;

			return BendingMomentSetDSF.Get_BM_SF_CurveValues(curve, ruleORuser, positions, curveValues);
		}

		public static bool GetCSISCurveValues(CsisShip csisShip, string shipType, string bmORsf, string condition, string sagORhog, string stillwaterORwave, int ruleORuser, double minx, double maxx, List<double> positions, List<double> curveValues)
		{
			if (csisShip == null) return false;
			if (positions == null) return false;
			if (curveValues == null) return false;
			// Unlike the ArrayList overload, this one does not retry with Transit here and relies
			// on the fallback inside GetCSISCurve.
			ShipDataDS.CMomentAndShearForceCurves curve = GetCSISCurve(csisShip, shipType, bmORsf, condition, sagORhog, stillwaterORwave);
			if (curve == null) return false;

			ArrayList arrPositions = new ArrayList();
			ArrayList arrValues = new ArrayList();
            var rc = BendingMomentSetDSF.Get_BM_SF_CurveValues(curve, ruleORuser, arrPositions, arrValues);
			// Only the points whose position lies within [minx, maxx], inclusive, are copied, and
			// the results are appended to the caller's lists without clearing them first. rc is
			// returned even when no point falls within the range.
			for (int i = 0; i < arrPositions.Count; i++)
			{
				double posVal = (double)arrPositions[i];
				double curveVal = (double)arrValues[i];
				if (posVal >= minx && posVal <= maxx)
				{
					positions.Add(posVal);
					curveValues.Add(curveVal);
				}
			}
			return rc;
		}
		#endregion
		#region Get CurveValue
		public static double GetCSISCurveValue(CsisShip csisShip, string shipType, string bmORsf, string condition, string sagORhog, string stillwaterORwave, double position, int ruleORuser)
		{
			// 0.0 is returned both when there is no curve and as a real curve value, so callers
			// cannot tell the two apart.
			double curveValue = 0.0;
			if (csisShip == null) return curveValue;
			ShipDataDS.CMomentAndShearForceCurves curve = GetCSISCurve(csisShip, shipType, bmORsf, condition, sagORhog, stillwaterORwave);
			if (curve == null) return curveValue;

			curveValue = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(curve, ruleORuser, position);
			return curveValue;
		}
		#endregion

		#region Compartment Loads

		protected int GetCompartmentLoads(CompAndLoadsDS.CLoadCondition loadCondition, 
										  CompAndLoadsDS.CCompartment compartment, List<CompAndLoadsDS.CCompLoad> compLoads)
		{
			if (loadCondition == null || loadCondition.RowState == DataRowState.Detached || loadCondition.RowState == DataRowState.Deleted) return 0;
			if (compartment == null) return 0;
			if (compLoads == null) return 0;

			CompAndLoadsDS.CCompLoad[] rows = loadCondition.GetCCompLoadRows();
			if (rows != null && rows.Length > 0)
			{
				for (int i = 0; i < rows.Length; i++)
				{
					CompAndLoadsDS.CCompLoad compLoad = rows[i];
					if (compLoad == null || compLoad.RowState == DataRowState.Detached || compLoad.RowState == DataRowState.Deleted) continue;
					if (compLoad == null) continue;
					if (compLoad.IsrCompartmentNull()) continue;
					if (compLoad.rCompartment != compartment.C_OID) continue;

					compLoads.Add(compLoad);
				}
			}
			// The count returned is the total in compLoads, which includes any items the caller
			// had already placed there, not only the ones added in this call.
			return compLoads.Count;
		}
		#endregion

		#region Catch-all Methods
		protected double GetMaxBulkCargoDensity()
		{
			// This is the default density, returned unless the class notation explicitly enables a
			// maximum cargo density and also sets a value for it.
			double maxCargoDensity = 3.0; // min default value
			if (_csisShip == null)
				return maxCargoDensity;

			// The overriding value
			if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmUseMaxCargoDensityNull() &&
				 _csisShip.ShipData.CVesselClassNotationsAttr.mUseMaxCargoDensity &&
				 !_csisShip.ShipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull())
			{
				maxCargoDensity = _csisShip.ShipData.CVesselClassNotationsAttr.mMaxCargoDensity;
			}
			return maxCargoDensity;
		}
		#endregion

		#region Compartment Loads
		/// <summary>
		/// Gets the type of load
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the type of load</returns>
		public static int GetCSISCompartmentLoadType(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadType(csisCompLoad);
		}

		/// <summary>
		/// Gets density of load
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the density</returns>
		public static double GetCSISCompartmentLoadDensity(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadDensity(csisCompLoad);
		}

		/// <summary>
		/// Sets a density on the load
		/// </summary>
		/// <param name="csisCompLoad">The load</param>
		/// <param name="density">the stowage rate</param>
		public static void SetCSISCompartmentLoadDensity(CompAndLoadsDS.CCompLoad csisCompLoad, double density)
		{
			if (csisCompLoad == null) return;
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0)
			{
				// The row is written only when the value is unset or differs by more than
				// IsZeroTolerance, so that setting an equal value leaves the DataRow unchanged.
				// Only the first attribute row is used.
				if (rows[0].IsmDensityStowageRateNull() || System.Math.Abs(rows[0].mDensityStowageRate - density) > IsZeroTolerance)
					rows[0].mDensityStowageRate = density;
			}
		}

		/// <summary>
		/// Get the default density of the specified bulk comaprtment
		/// </summary>
		/// <param name="csisCompLoad">the compartment load</param>
		/// <param name="cargoMass">the sum of cargo masses </param>
		/// <param name="specifiedDensity">the density to return, if calculation is not possible</param>
		/// <returns>the calculated density, specified density, or 0</returns>
		public double DefaultCompartmentBulkCargoDensity(CompAndLoadsDS.CCompLoad csisCompLoad, double cargoMass, double specifiedDensity)
		{
			if (csisCompLoad == null || csisCompLoad.IsrCompartmentNull() || cargoMass <= 0)
			{
				return specifiedDensity;
			}

			string compId = csisCompLoad.rCompartment;
			double volume = CompartmentsDSF.GetCSISCompartmentVolume(CompartmentsDSF.GetCompartmentByOID(GetCSISShip().CompAndLoads.DataSet, compId));
			if (volume <= 0)
			{
				return specifiedDensity;
			}

			// The density comes from mass divided by compartment volume, rounded to 3 decimals.
			// Example: 45000 over 15000 gives 3.0. A zero or negative mass or volume falls back to
			// specifiedDensity.
			return System.Math.Round(cargoMass / volume, 3);
		}

		/// <summary>
		/// Gets the tier number of steel coils
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the tier number</returns>
		public static double GetCSISCompartmentLoadSteelCoilTierNo(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadSteelCoilTierNo(csisCompLoad);
		}

		/// <summary>
		/// Gets the mass of bulk cargo
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the mass</returns>
		public static double GetCSISCompartmentLoadBulkCargoMass(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);
		}

		/// <summary>
		/// Sets a mass on the load
		/// </summary>
		/// <param name="csisCompLoad">The load</param>
		/// <param name="mass">the bulk cargo mass</param>
		public static void SetCSISCompartmentLoadBulkCargoMass(CompAndLoadsDS.CCompLoad csisCompLoad, double mass)
		{
			if (csisCompLoad == null) return;
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0)
			{
				if (rows[0].IsmBulkCargoMassNull() || System.Math.Abs(rows[0].mBulkCargoMass - mass) > IsZeroTolerance)
					rows[0].mBulkCargoMass = mass;
			}
		}

		/// <summary>
		/// Get the default cargo mass of the specified bulk comaprtment
		/// </summary>
		/// <param name="csisCompLoad">the compartment load</param>
		/// <param name="density">the density to calculate volume</param>
		/// <param name="specifiedMass">the cargo mass to return, if calculation is not possible</param>
		/// <returns>the calculated mass, specified mass, or 0</returns>
		public double DefaultCompartmentBulkCargoMass(CompAndLoadsDS.CCompLoad csisCompLoad, double density, double specifiedMass)
		{
			if (csisCompLoad == null || csisCompLoad.IsrCompartmentNull())
			{
				return specifiedMass;
			}

			string compId = csisCompLoad.rCompartment;
			double volume = CompartmentsDSF.GetCSISCompartmentVolume(CompartmentsDSF.GetCompartmentByOID(GetCSISShip().CompAndLoads.DataSet, compId));
			// There is no check on the volume here, so a zero volume gives 0 rather than
			// specifiedMass. The result is rounded to 1 decimal. Example: 15000 at 3.0 gives
			// 45000.0.
			return System.Math.Round(volume * density,  1);
		}

		/// <summary>
		/// Gets the angle of repose
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the angle</returns>
		public static double GetCSISCompartmentLoadAngleOfRepose(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadAngleOfRepose(csisCompLoad);
		}

		/// <summary>
		/// Sets the angle of repose
		/// </summary>
		/// <param name="csisCompLoad">The load</param>
		/// <param name="angle">the angle of repose</param>
		public static void SetCSISCompartmentLoadAngleOfRepose(CompAndLoadsDS.CCompLoad csisCompLoad, double angle)
		{
			if (csisCompLoad == null) return;
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0)
			{
				if (rows[0].IsmAngleOfReposeNull() || System.Math.Abs(rows[0].mAngleOfRepose - angle) > IsZeroTolerance)
					rows[0].mAngleOfRepose = angle;
			}
		}

		/// <summary>
		/// Gets filling height from top of hatch
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the height</returns>
		public static double GetCSISCompartmentLoadFillingHeight(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadFillingHeight(csisCompLoad);
		}


		/// <summary>
		/// Sets the filling height from top of hatch
		/// </summary>
		/// <param name="csisCompLoad">The load</param>
		/// <param name="height">the height from the top of hatch in meters</param>
		public static void SetCSISCompartmentLoadFillingHeight(CompAndLoadsDS.CCompLoad csisCompLoad, double height)
		{
			if (csisCompLoad == null) return;
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0)
			{
				// The stored value is in millimetres while height is in metres. The comparison
				// converts the stored value back to metres, and the write rounds to the nearest
				// whole millimetre. Example: 12.3456 m is stored as 12346.
				if (rows[0].IsmFillingHeightTopOfHatchNull() || System.Math.Abs((rows[0].mFillingHeightTopOfHatch / 1000.0) - height) > IsZeroTolerance)
					rows[0].mFillingHeightTopOfHatch = System.Math.Round((height * 1000), 0, MidpointRounding.AwayFromZero);
			}
		}

		/// <summary>
		/// Get the default height of the specified bulk comaprtment load
		/// </summary>
		/// <param name="csisCompLoad">the compartment load</param>
		/// <returns>the calculated height</returns>
		public double DefaultFemBulkCompartmentLoadFillingHeight(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			// Calculate the hold dimensions
			FEMCommands_Compartments hullCompartmentsCmd = CompCmd;
			CompartmentData hcmCompData;
			CrossSectionHoldDimensionClass comCrossSecHoldDim;
			bool rc = CalculateBulkHoldDimensions(hullCompartmentsCmd,
										out hcmCompData,
										out comCrossSecHoldDim);

			int loadType = GetCSISCompartmentLoadType(csisCompLoad);
			double fillingHeight = 0;
			double fillingHeightOffsetFromBaseline = 0;
			if (comCrossSecHoldDim != null)
			{
				fillingHeightOffsetFromBaseline = comCrossSecHoldDim.InnerBottomHeightCL;
			}
			if (loadType == (int)CompLoadTypeEnum.Bulk)
			{
				if (rc && comCrossSecHoldDim != null)
				{
					// The cross-section hold dimensions are in millimetres and are divided by 1000
					// so that all the terms below are in metres.
					double fillingDepHalfBilge = (comCrossSecHoldDim.ZTopsideBottom - comCrossSecHoldDim.InnerBottomHeightCL) / 1000; // m
					double topOfTopside = comCrossSecHoldDim.ZTopsideTop / 1000; // m
					double topOfTopsideBottom = comCrossSecHoldDim.ZTopsideBottom / 1000; // m
					double innerBottomCLZ = comCrossSecHoldDim.YTopsideTop / 1000; // m
					double fillingDepTopSide = ((comCrossSecHoldDim.YTopsideBottom / 1000) - innerBottomCLZ) * (topOfTopside - topOfTopsideBottom);

					double bHold = comCrossSecHoldDim.bHoldMean / 1000; // m
					double holdLength = hcmCompData.Length; // m
					double holdHatchLength = hcmCompData.LengthOfHatch; // m
					double holdHatchBreadth = hcmCompData.BreadthOfHatch; // m
					double zHatchMin = comCrossSecHoldDim.zDeckHatch / 1000; // m
					double holdHatchZMax = hcmCompData.TopOfHatch; // m

					// This is the hatch coaming volume from the hatch deck level up to the top of
					// the hatch. The hatch data is already in metres, unlike the cross-section
					// dimensions, which are in millimetres.
					double holdVolumePointLiftingHatch = holdHatchLength * holdHatchBreadth * (holdHatchZMax - zHatchMin);

					double holdVolumePortOrStarboardVertSide = 2 * innerBottomCLZ * (zHatchMin - topOfTopsideBottom);

					// The topside, vertical side and hatch volumes are spread over the mean hold
					// breadth to give an added depth. Only the hatch volume is divided by the hold
					// length first, so the other two terms are taken to be areas per unit length.
					double additionalHeightDueToHatchTopHeave = ((fillingDepTopSide +
											   holdVolumePortOrStarboardVertSide +
											   holdVolumePointLiftingHatch / holdLength) / bHold);

					fillingHeight = fillingDepHalfBilge + additionalHeightDueToHatchTopHeave;
				}
			}
			else if (loadType == (int)CompLoadTypeEnum.BCLIQ1)
			{
				CompAndLoadsDS.CCompartment compartment = GetCSISCompartmentLoadCompartment(csisCompLoad);
				// The bounding box height is converted by multiplying by 1000, with no
				// inner-bottom offset added. The returned value is therefore on a different basis
				// from the heavy bulk branch below.
				return GetDefaultBCLIQFillingHeight(compartment) * 1000;
			}
			else
			{
				// default is the mean heavy bulk filling height
				double mean = 0;
				PrescriptiveLoadCommand.CalculateHeavyBulkLoadFillingHeight(csisCompLoad, ref mean);
				// Whatever the helper writes into mean is returned as it is, without the
				// millimetre conversion or baseline offset that the heavy bulk branch applies.
				return mean;
			}
			// Filling height is a depth in metres measured from the inner bottom, so it is
			// converted to millimetres and the inner bottom height at centreline (already in
			// millimetres) is added. Example: 10.5 m over an inner bottom at 1800 mm gives 12300.
			// If the dimension calculation fails, the result is just the offset, or 0 when no
			// dimensions exist.
			return System.Math.Round((fillingHeight * 1000) + fillingHeightOffsetFromBaseline, MidpointRounding.AwayFromZero);
		}

		internal double GetDefaultBCLIQFillingHeight(CompAndLoadsDS.CCompartment comp)
		{
			if (comp == null) return 0;
			double min = 0;
			double height = 0;
			// Only the sixth output, the bounding box height, is kept. The other five outputs all
			// share the one discarded variable min.
			FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, 
				ref min, ref min, ref min, 
				ref min, ref min, ref height);
			return height;
		}
		/// <summary>
		/// Gets the pressure valve setting
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the setting</returns>
		public static double GetCSISCompartmentLoadPressureValveSettingS(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
		}

		/// <summary>
		/// Gets the static overpressure
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the static overpressure</returns>
		public static double GetCSISCompartmentLoadStaticOverpressureSD(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			return CompartmentLoadsDSF.GetCSISCompartmentLoadStaticOverpressureSD(csisCompLoad);
		}

		/// <summary>
		/// Gets the compartment of the load
		/// </summary>
		/// <param name="compLoad">the load</param>
		/// <returns>the compartment or null</returns>
		public CompAndLoadsDS.CCompartment GetCSISCompartmentLoadCompartment(CompAndLoadsDS.CCompLoad compLoad)
		{
			if (compLoad == null) return null;
			if (compLoad.IsrCompartmentNull()) return null;
			if (compLoad.rCompartment == "") return null;
			if (_csisCompAndLoadsDS == null) return null;
			return CompartmentsDSF.GetCompartmentByOID(_csisCompAndLoadsDS, compLoad.rCompartment);
		}

		/// <summary>
		/// Gets the container bay id
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the id</returns>
		public static string GetCSISCompartmentLoadContainerBayId(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return "";
			string id = "";
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0 && !rows[0].IsrContainerBayNull())
			{
				id = rows[0].rContainerBay;
			}
			return id;
		}

		/// <summary>
		/// Gets the container bay 
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the bay or null</returns>
		public CompAndLoadsDS.CContainerBay GetCSISCompartmentLoadContainerBay(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return null;
			if (_csisCompAndLoadsDS == null) return null;
			CompAndLoadsDS.CContainerBay rcBay = null;
			string id = GetCSISCompartmentLoadContainerBayId(csisCompLoad);
			// This does a linear scan over live bays, with the last match winning. An empty id
			// matches only a bay whose OID is empty.
			foreach (CompAndLoadsDS.CContainerBay bay in _csisCompAndLoadsDS.CContainerBayTable)
			{
				if (bay == null) continue;
				if (bay.RowState == DataRowState.Deleted || bay.RowState == DataRowState.Detached) continue;
				if (bay.IsC_OIDNull()) continue;
				if (bay.C_OID != id) continue;
				rcBay = bay;
			}
			return rcBay;
		}

		/// <summary>
		/// Gets the container arr id
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the id</returns>
		public static string GetCSISCompartmentLoadContainerArrId(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return "";
			string id = "";
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0 && !rows[0].IsrContainerArrNull())
			{
				id = rows[0].rContainerArr;
			}
			return id;
		}

		/// <summary>
		/// Gets the container arr 
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the arr or null</returns>
		public CompAndLoadsDS.CContainerArr GetCSISCompartmentLoadContainerArr(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return null;
			if (_csisCompAndLoadsDS == null) return null;
			CompAndLoadsDS.CContainerArr rcArr = null;
			string id = GetCSISCompartmentLoadContainerArrId(csisCompLoad);
			foreach (CompAndLoadsDS.CContainerArr arr in _csisCompAndLoadsDS.CContainerArrTable)
			{
				if (arr == null) continue;
				if (arr.RowState == DataRowState.Deleted || arr.RowState == DataRowState.Detached) continue;
				if (arr.IsC_OIDNull()) continue;
				if (arr.C_OID != id) continue;
				rcArr = arr;
			}
			return rcArr;
		}

		/// <summary>
		/// Gets the containers description
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		/// <returns>the description or an empty string</returns>
		public static string GetCSISCompartmentLoadContainersDescription(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return "";
			string description = "";
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0 && !rows[0].IsmContainersDescriptionNull())
			{
				description = rows[0].mContainersDescription;
			}
			return description;
		}

		/// <summary>
		/// Sets the containers description based on the current arrangement
		/// </summary>
		/// <param name="csisCompLoad">the load</param>
		public void SetCSISCompartmentLoadContainersDescription(CompAndLoadsDS.CCompLoad csisCompLoad)
		{
			if (csisCompLoad == null) return;
			if (_csisCompAndLoadsDS == null) return;
			CompAndLoadsDS.CCompLoadAttr[] rows = csisCompLoad.GetCCompLoadAttrRows();
			if (rows != null && rows.Length > 0)
			{
				rows[0].mContainersDescription = FEMCommands_Containers.GetContainerArrangementDisplayString(_csisCompAndLoadsDS, csisCompLoad);
			}
		}

		/// <summary>
		/// Deletes a comp load and connected containers
		/// </summary>
		/// <param name="compLoad">the load</param>
		public virtual void DeleteCSISCompartmentLoad(CompAndLoadsDS.CCompLoad compLoad)
		{
			if (compLoad == null) return;
			if (_csisCompAndLoadsDS == null) return;

			CompartmentLoadsDSF.DeleteCompartmentLoad(_csisCompAndLoadsDS, compLoad);
		}
		#endregion

		/// <summary>
		/// Gets the hatch cover arr id
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		/// <returns>the id</returns>
		public static string GetCSISHatchCoverLoadHatchCoverArrId(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return "";
			if (hatchCoverLoad.IsrHatchCoverArrNull()) return "";
			return hatchCoverLoad.rHatchCoverArr;
		}

		/// <summary>
		/// Gets the hatch cover arr given an id
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		/// <returns>the arr or null</returns>
		public CompAndLoadsDS.CHatchCoverArr GetCSISHatchCoverLoadHatchCoverArr(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			return GetCSISHatchCoverLoadHatchCoverArr(hatchCoverLoad,_csisCompAndLoadsDS);
		}

		public static CompAndLoadsDS.CHatchCoverArr GetCSISHatchCoverLoadHatchCoverArr(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad, CompAndLoadsDS csisCompAndLoadsDS)
		{
			if (hatchCoverLoad == null) return null;
			if (hatchCoverLoad.IsrHatchCoverArrNull()) return null;
			if (csisCompAndLoadsDS == null) return null;
			CompAndLoadsDS.CHatchCoverArr hcArr = null;
			foreach (CompAndLoadsDS.CHatchCoverArr arr in csisCompAndLoadsDS.CHatchCoverArrTable)
			{
				if (arr == null) continue;
				if (arr.RowState == DataRowState.Deleted || arr.RowState == DataRowState.Detached) continue;
				if (arr.IsC_OIDNull()) continue;
				if (arr.C_OID != hatchCoverLoad.rHatchCoverArr) continue;
				hcArr = arr;
			}
			return hcArr;
		}

		/// <summary>
		/// Gets the container arr id
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		/// <returns>the id</returns>
		public static string GetCSISHatchCoverLoadContainerArrId(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return "";
			string id = "";
			if (!hatchCoverLoad.IsrContainerArrNull())
				id = hatchCoverLoad.rContainerArr;
			return id;
		}

		/// <summary>
		/// Gets the container arr or null
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		/// <returns>the arr or null</returns>
		public CompAndLoadsDS.CContainerArr GetCSISHatchCoverLoadContainerArr(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return null;
			if (hatchCoverLoad.IsrContainerArrNull()) return null;
			if (_csisCompAndLoadsDS == null) return null;
			CompAndLoadsDS.CContainerArr rcArr = null;
			foreach (CompAndLoadsDS.CContainerArr arr in _csisCompAndLoadsDS.CContainerArrTable)
			{
				if (arr == null) continue;
				if (arr.RowState == DataRowState.Deleted || arr.RowState == DataRowState.Detached) continue;
				if (arr.IsC_OIDNull()) continue;
				if (hatchCoverLoad.rContainerArr != arr.C_OID) continue;
				rcArr = arr;
			}
			return rcArr;
		}

		/// <summary>
		/// Gets the containers description
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		/// <returns>the description or and empty string</returns>
		public static string GetCSISHatchCoverLoadContainersDescription(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return "";
			if (hatchCoverLoad.IsmContainersDescriptionNull()) return "";
			return hatchCoverLoad.mContainersDescription;
		}

		/// <summary>
		/// Sets the containers description based on the current arrangement
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		public void SetCSISHatchCoverLoadContainersDescription(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return;
			if (_csisCompAndLoadsDS == null) return;

			hatchCoverLoad.mContainersDescription = FEMCommands_Containers.GetContainerArrangementDisplayString(_csisCompAndLoadsDS, hatchCoverLoad);
		}

		/// <summary>
		/// Deletes a hatch cover load and connected containers
		/// </summary>
		/// <param name="hatchCoverLoad">the load</param>
		public virtual void DeleteCSISHatchCoverLoad(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return;
			if (_csisCompAndLoadsDS == null) return;
			// The linked container arrangement is deleted before the load itself, because the
			// lookup reads rContainerArr from the load, which must not be deleted yet.
			CompAndLoadsDS.CContainerArr arr = GetCSISHatchCoverLoadContainerArr(hatchCoverLoad);
			if (arr != null) arr.Delete();
			hatchCoverLoad.Delete();
		}

		/// <summary>
		/// Method for adding a user defined load at a certain position on the structure
		/// </summary>
		protected void AddPointLoad(PointLoad pointLoad)
		{
			if (pointLoad == null) return;
			// The list is created on first use, and duplicates are not checked, so adding the same
			// position twice keeps both loads.
			if (_pointLoads == null) _pointLoads = new List<PointLoad>();
			_pointLoads.Add(pointLoad);
		}

		/// <summary>
		/// Method for getting the user defined load for a certain position in the structure (if it exists)
		/// </summary>
		protected PointLoad GetPointLoad(Vector position)
		{
			if (position == null) return null;
			if (_pointLoads == null) return null;
			PointLoad rcLoad = null;
			// The loop stops at the first load within _pointLoadPosTolerance, so when loads
			// overlap the one added earliest wins.
			for (int i = 0; i < _pointLoads.Count && rcLoad == null; i++)
			{
				PointLoad load = _pointLoads[i];
				if (load.IsSamePosition(position, _pointLoadPosTolerance)) rcLoad = load;
			}
			return rcLoad;
		}

		/// <summary>
		/// Method for getting the user defined load for a certain position in the structure (if it exists)
		/// </summary>
		protected PointLoad GetPointLoad(double x, double y, double z)
		{
			if (_pointLoads == null) return null;
			Vector position = new Vector(x, y, z);
			return GetPointLoad(position);
		}

		/// <summary>
		/// Method for getting the user defined load that are closest to a certain position in the structure (if it exists)
		/// </summary>
		protected PointLoad GetClosestPointLoad(Vector position)
		{
			if (position == null) return null;
			if (_pointLoads == null) return null;
			PointLoad rcLoad = null;
			// This is a sentinel larger than any real distance. When distances are equal, the
			// earlier load is kept because the test uses strict less-than.
			double minDist = 9.999E+100;
			foreach (PointLoad load in _pointLoads)
			{
				double dist = position.distance(load.GetPosition());
				if (dist < minDist)
				{
					minDist = dist;
					rcLoad = load;
				}
			}
			return rcLoad;
		}

		/// <summary>
		/// Method for getting the user defined load that are closest to a certain position in the structure (if it exists)
		/// </summary>
		protected PointLoad GetClosestPointLoad(double x, double y, double z)
		{
			if (_pointLoads == null) return null;
			Vector position = new Vector(x, y, z);
			return GetClosestPointLoad(position);
		}

		/// <summary>
		/// Method for clearing the user defined point loads
		/// </summary>
		protected void ClearPointLoads()
		{
			if (_pointLoads == null) return;
			_pointLoads.Clear();
		}
	}
}
