/*
 * Builds and reads hull girder property curves kept in the ship's data set: neutral axis height,
 * moment of inertia Iy_n50, deck corner height (ZD) and breadth at waterline. The curves are
 * filled in one of two ways. From scantlings, each cross section gets hull girder objects created
 * and its properties calculated, and one point is added at the section's mid position. From
 * midship input, a single point is placed at half LBP. Both paths then pad the curves with
 * estimated points towards AP and FP and rebuild the breadth curve from the ship breadth, while
 * the getters read a value at a position through GetValue_HSLC. X positions run from AP at 0 to FP
 * at LBP scaled by 1000.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Weldetec.TaskExecution;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

using log4net;

#endregion

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
	{
	/// <summary>
	/// Holds one cross section's frame range, mid position and computed properties, as returned by
	/// GetPropertiesFromScantlings.
	/// </summary>
	public class csHSLCTmpPropData
		{
		public string Name;
		public string Pos;
		public string LongStiff;
		public string TransvStiff;
		/// <summary>
		/// End positions of the section's first extent on the same x scale as the curves; for
		/// cached rows they are set 500 either side of the stored position.
		/// </summary>
		public double XFrom;
		public double XTo;
		public double XMid;
		public string XPosMid;
		/// <summary>
		/// Stored after division by 1000 and rounding to two decimals, while Iy is only rounded.
		/// </summary>
		public double Zn;
		public double I;
		public double Iy;
		public double Z_D;
		}

	/// <summary>
	/// Helpers that create, pad and read the hull girder property curves, all working through
	/// BendingMomentSetDSF on the ship's data set.
	/// </summary>
	public static class HullGirderProperties_HSLC
		{
		#region Public Methods

		//
		// Returns MOMENT OF INERTIA, y about the neutral axis [cm^4], for given Xmm
		//
		public static double Moment_of_inertia_Iy_n50(CsisShip ship, double xmm)
			{
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
			// A missing curve yields 0, so callers cannot tell an absent curve from a zero value.
			return curve == null ? 0 : curve.GetValue_HSLC(xmm);
			}
		//
		// Returns NEUTRAL AXIS POSITION (Above Baseline), z [m], for given Xmm
		//
		public static double Neutral_axis_Z(CsisShip ship, double xmm)
			{
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
			// Scales by 1000, undoing the division by 1000 applied when neutral axis points are
			// stored from scantlings.
			return curve == null ? 0 : curve.GetValue_HSLC(xmm) * 1000;
			}
		//
		// Returns BREADTH AT WL [m], Bx, for given Xmm
		//
		public static double Breadth_at_WL(CsisShip ship, double xmm)
			{
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
			return curve == null ? 0 : curve.GetValue_HSLC(xmm) * 1000;
			}
		/// <summary>
		/// Uses the plain getter rather than GetOrMake, so checking never creates curves; each of
		/// the Iy, neutral axis and breadth curves must exist and hold at least one row, and ZD is
		/// not checked.
		/// </summary>
		public static bool IsCurvesOK(CsisShip ship)
			{
			var curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
			if (curve == null || curve.GetCCurveValuesRows().Length == 0)
				return false;
			curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
			if (curve == null || curve.GetCCurveValuesRows().Length == 0)
				return false;
			curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
			if (curve == null || curve.GetCCurveValuesRows().Length == 0)
				return false;
			return true;
			}
		static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Wraps the CSIS ship in a Ship model, writes the Zn, Iy and ZD curves from its cross
		/// sections, then pads them and rebuilds Bx. Any exception is logged at Info level and
		/// gives false, and curves written before the failure stay as they are.
		/// </summary>
		public static bool MakeCurvesFromScantlings(RuleInprocClient ruleClient, CsisShip ship)
			{
			try
				{
				var theShip = new Ship { CsisShip = ship };
				theShip.Init();
				ExtractCrossSectionDataToCurves(ruleClient, theShip);
				// Note that model must not be released until the curves are stored in the csis model.
				// The crossections will be released automatically when the model is released.
				theShip = null;
				//
				AddEstimatedCurvePointsAftAndFwd(ship);
				SetBxCurve(ship);
				return true;
				}
			catch (Exception exc)
				{
				Log.Info("Fail to make hull girder curves from scantlings.", exc);
				return false;
				}
			}
		/// <summary>
		/// Runs the same per-section calculation as the curve path but only returns the results,
		/// leaving the curves untouched; null on failure, possibly an empty list.
		/// </summary>
		internal static List<csHSLCTmpPropData> GetPropertiesFromScantlings(RuleInprocClient ruleClient, CsisShip ship)
			{
			try
				{
				var theShip = new Ship { CsisShip = ship };
				theShip.Init();
				var ret = ExtractCrossSectionData(ruleClient, theShip);
				// Note that model must not be released until the curves are stored in the csis model.
				// The crossections will be released automatically when the model is released.
				theShip = null;
				return ret;
				}
			catch (Exception exc)
				{
				Log.Info("Fail to make hull girder curves from scantlings.", exc);
				return null;
				}
			}
		/// <summary>
		/// Replaces the Zn, Iy and ZD curves with a single point each at half LBP, then pads them.
		/// With one point at mid, every padding condition holds. For example, with LBP giving FP =
		/// 100000, mid is 50000 and points are added at 0, 10000, 30000, 70000, 90000 and 100000.
		/// </summary>
		public static void MakeCurvesFromMidshipInput(CsisShip ship, double Z_n, double I_yn50, double Z_D)
			{
			var AP = posAP(ship);
			var FP = posFP(ship, AP);
			var midPos = posOfFraction(AP, FP, 0.5);
			// frameOfPos throws if no frame is found, so the method then fails before any curve is
			// cleared.
			var midFrm = frameOfPos(ship, midPos);
			//
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
			// Existing rows are deleted so the midship point is the only measured value left in
			// the curve.
			foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows())
				row.Delete();
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, midFrm, midPos, Z_n);
			//
			curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
			foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows())
				row.Delete();
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, midFrm, midPos, I_yn50);
			//
			curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZD);
			foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows())
				row.Delete();
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, midFrm, midPos, Z_D);
			//
			curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.MinIyn50);
			// The GetOrMake call ensures a MinIyn50 curve exists; its values are not changed here.
			curve.GetCCurveValuesRows();
			//
			AddEstimatedCurvePointsAftAndFwd(ship);
			SetBxCurve(ship);
			}

		/// <summary>
		/// For each cross section with at least one extent, uses the first extent's frames to find
		/// its mid position, builds hull girder objects and calculates bending properties. A
		/// section whose calculation fails or yields no HgCrossSection is logged or skipped, and
		/// the remaining sections still run.
		/// </summary>
		static List<csHSLCTmpPropData> ExtractCrossSectionData(RuleInprocClient ruleClient, Ship theShip)
			{
			var ret = new List<csHSLCTmpPropData>();
			double xCurveFrom = double.MaxValue;
			double xCurveTo = double.MinValue;

			foreach (var csExtent in theShip.CrossSectionComponent.CrossSectionExtents)
				{
				foreach (var cs in csExtent.CrossSections)
					{
					try
						{
						if (cs.Extents.Count == 0)
							continue;
						double xCurveFromCs = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].FromFrameNo);
						double xCurveToCs = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].ToFrameNo);
						// Midpoint of the extent, e.g. from 10000 to 14000 gives 12000.
						double xCurveMidCs = xCurveFromCs + (xCurveToCs - xCurveFromCs) / 2;
						var frmMidCs = theShip.FrameTable.GetFrameAtXpos(xCurveMidCs);
						csHSLCTmpPropData propData = new csHSLCTmpPropData
							{
							Name = cs.Name,
							Pos = cs.Extents[0].FromFrameNo + " - " + cs.Extents[0].ToFrameNo,
							XFrom = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].FromFrameNo),
							XTo = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].ToFrameNo),
							XMid = xCurveFromCs + (xCurveToCs - xCurveFromCs) / 2,
							XPosMid = theShip.FrameTable.GetFrameAtXpos(xCurveMidCs)
							};
						var hgCreator = new CreateHgObjects_Generator();
						hgCreator.RunCreateHgObjects(cs, null, theShip);
						var errors = new RuleErrorList();
						// The section's position is set before the property calculation runs.
						cs.XPos = xCurveMidCs;
						ReportErrors(errors, "");
						var calculator = new CalculateNeutralAxisAndMomentOfInertia_Generator();
						calculator.RunCalculateHullGirderProperties(theShip, cs, MEnumEfficiencyType.Bending, true, 50, errors);
						var hgCs = cs.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
						if (hgCs == null)
							continue;
						propData.Zn = Math.Round(hgCs.Centroid.Z / 1000, 2);
						propData.Iy = Math.Round(hgCs.Iy, 2);
						double z_deckCorner;
						// EquivalentDeckLine always returns true, so Z_D is always set here.
						if (EquivalentDeckLine(ruleClient, theShip, cs, hgCs.Centroid.Z / 1000, out z_deckCorner))
							propData.Z_D = z_deckCorner;
						if (xCurveMidCs > xCurveTo)
							xCurveTo = xCurveMidCs;
						if (xCurveMidCs < xCurveFrom)
							xCurveFrom = xCurveMidCs;
						ret.Add(propData);
						}
					catch (Exception exc)
						{
						Log.Info("Fail to ExtractCrossSectionData for " + cs.Name, exc);
						}
					}
				}
			//
			// Let's see if there are any precalculated values in the csis model.
			//
			if (ret.Count == 0)
				if (theShip.CsisShip.ShipData.DataSet.CCrossSectDataCache.Count > 0)
					{
					foreach (ShipDataDS.CCrossSectDataCacheRow row in theShip.CsisShip.ShipData.DataSet.CCrossSectDataCache.Select())
						{
						try
							{
							if (row.IsmNameNull() || row.IsmPosNull() || row.IsmPosMNull() || row.IsmZnNull() || row.IsmIyNull())
								continue;
							// The cached metre position is scaled by 1000, e.g. 45.2 gives XMid
							// 45200, XFrom 44700 and XTo 45700; Z_D stays 0.
							csHSLCTmpPropData propData = new csHSLCTmpPropData
								{
								Name = row.mName,
								Pos = row.mPos,
								XFrom = row.mPosM * 1000 - 500,
								XTo = row.mPosM * 1000 + 500,
								XMid = row.mPosM * 1000,
								XPosMid = theShip.FrameTable.GetFrameAtXpos(row.mPosM * 1000),
								Zn = row.mZn,
								Iy = row.mIy
								};
							ret.Add(propData);
							}
						catch (Exception exc)
							{
							Log.Info("Fail to ExtractCrossSectionData from csis.", exc);
							}
						}
					}
			return ret;
			}

		/// <summary>
		/// Writes directly to the CMomentAndShearForceCurves of the ShipDataDS in the Csis model.
		/// </summary>
		/// <param name="theShip"></param>
		static void ExtractCrossSectionDataToCurves(RuleInprocClient ruleClient, Ship theShip)
			{
			// GetOrMake guarantees the three curves exist before their rows are cleared and
			// refilled.
			var znCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(theShip.CsisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
			var IyCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(theShip.CsisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
			var zdCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(theShip.CsisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZD);
			//
			// Clear the curves before we retreive cross section props.
			//
			foreach (ShipDataDS.CCurveValues row in znCurve.GetCCurveValuesRows())
				row.Delete();
			foreach (ShipDataDS.CCurveValues row in IyCurve.GetCCurveValuesRows())
				row.Delete();
			foreach (ShipDataDS.CCurveValues row in zdCurve.GetCCurveValuesRows())
				row.Delete();
			//
			double xCurveFrom = double.MaxValue;
			double xCurveTo = double.MinValue;
			//
			foreach (var csExtent in theShip.CrossSectionComponent.CrossSectionExtents)
				{
				// Unlike ExtractCrossSectionData, there is no per-section catch, extent check or
				// null check on hgCs, so any exception ends the whole run and reaches the caller's
				// catch.
				foreach (var cs in csExtent.CrossSections)
					{
					double xCurveFromCs = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].FromFrameNo);
					double xCurveToCs = theShip.FrameTable.GetPosOfFrameNo(cs.Extents[0].ToFrameNo);
					double xCurveMidCs = xCurveFromCs + (xCurveToCs - xCurveFromCs) / 2;
					var frmMidCs = theShip.FrameTable.GetFrameAtXpos(xCurveMidCs);
					//
					var hgCreator = new CreateHgObjects_Generator();
					hgCreator.RunCreateHgObjects(cs, null, theShip);
					var errors = new RuleErrorList();
					cs.XPos = xCurveMidCs;
					ReportErrors(errors, "");
					var calculator = new CalculateNeutralAxisAndMomentOfInertia_Generator();
					calculator.RunCalculateHullGirderProperties(theShip, cs, MEnumEfficiencyType.Bending, true, 50, errors);
					var hgCs = cs.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
					//
					double xCof = hgCs.Centroid.Y;
					double zCof = hgCs.Centroid.Z;
					double Iy = hgCs.Iy;
					// Each section adds one point per curve at its mid position, labelled with the
					// frame found there; Zn is stored divided by 1000 and Iy unscaled.
					BendingMomentSetDSF.AddCurveValue(theShip.CsisShip.ShipData.DataSet, znCurve, frmMidCs, xCurveMidCs, hgCs.Centroid.Z / 1000);
					BendingMomentSetDSF.AddCurveValue(theShip.CsisShip.ShipData.DataSet, IyCurve, frmMidCs, xCurveMidCs, hgCs.Iy);
					//
					double z_deckCorner;
					if (EquivalentDeckLine(ruleClient, theShip, cs, hgCs.Centroid.Z / 1000, out z_deckCorner))
						BendingMomentSetDSF.AddCurveValue(theShip.CsisShip.ShipData.DataSet, zdCurve, frmMidCs, xCurveMidCs, z_deckCorner);
					//
					// Keep track of start/end as x values
					//
					if (xCurveMidCs > xCurveTo)
						xCurveTo = xCurveMidCs;
					if (xCurveMidCs < xCurveFrom)
						xCurveFrom = xCurveMidCs;
					}
				}
			}
		/// <summary>
		/// Looks up the deck corner height from the cross section using depth D and breadth B; if
		/// the lookup fails, z_deckCorner falls back to D. The result is always true.
		/// </summary>
		static bool EquivalentDeckLine(RuleInprocClient ruleClient, Ship theShip, MCrossSection crossSection, double Zn, out double z_deckCorner)
			{
			z_deckCorner = 0;
			double xNeutralInDeckCorner = 0;
			string deckName = null;
			if (!CrossSectionUtils.GetCrossSectionDeckCorner(crossSection, theShip.MainDimensions.D, theShip.MainDimensions.B, ref xNeutralInDeckCorner, ref z_deckCorner, out deckName))
				{
				// Fallback.
				xNeutralInDeckCorner = theShip.MainDimensions.B / 2;
				z_deckCorner = theShip.MainDimensions.D;
				}
			return true;
			}
		/// <summary>
		/// Added points aft and fwd if the first (and last) values are beyond the AP+0.1L and FP-0.1L.
		/// </summary>
		/// <param name="ship"></param>
		static void AddEstimatedCurvePointsAftAndFwd(CsisShip ship)
			{
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
			AddEstimatedCurvePointsAftAndFwd(ship, curve, 1.0);
			curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
			AddEstimatedCurvePointsAftAndFwd(ship, curve, 0.5);
			curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZD);
			AddEstimatedCurvePointsAftAndFwd(ship, curve, 1.0);
			}
		/// <summary>
		/// Adds stations at 0.3L, 0.1L and AP when the first point is not at least 10 below each,
		/// and at 0.7L, 0.9L and FP likewise forward. The 0.3L and 0.7L stations get the maximum
		/// value, the others minFactor times it. For example, with FP 100000, points from 40000 to
		/// 60000, max 8e8 and factor 0.5, this adds 30000 and 70000 at 8e8, and 0, 10000, 90000 and
		/// 100000 at 4e8. An empty curve throws.
		/// </summary>
		static void AddEstimatedCurvePointsAftAndFwd(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve, double minFactor)
			{
			SortedList<double, double> ptss = curve.Points_HSLC();
			if (ptss.Count == 0)
				throw new Exception("At least one curve point must be defined.");
			// The maximum is taken over all point values, whatever the curve holds.
			double iyMax = ptss.Max(p => p.Value);          // max. value of Iy or z
			double iyMin = ptss.Min(p => p.Key);            // min x
			double xCurveMax = ptss.Max(p => p.Key);        // max x
			//
			var AP = posAP(ship);
			var FP = posFP(ship, AP);
			//
			double eaP = posOfFraction(AP, FP, 0.30);   // End Aft Pos min
			double eaV = posOfFraction(AP, FP, 0.10);   // End Aft Pos extr
			if (iyMin > eaP - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, eaP), eaP, iyMax);
			if (iyMin > eaV - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, eaV), eaV, minFactor * iyMax);
			if (iyMin > AP - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, AP), AP, minFactor * iyMax);
			//
			double efP = posOfFraction(AP, FP, 0.70);   // End Fwd Pos max
			double efN = posOfFraction(AP, FP, 0.90);   // End Fwd Pos extr
			if (xCurveMax < efP + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, efP), efP, iyMax);
			if (xCurveMax < efN + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, efN), efN, minFactor * iyMax);
			if (xCurveMax < FP + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, FP), FP, minFactor * iyMax);
			}
		/// <summary>
		/// Added points aft and fwd if the first (and last) values are beyond the AP+0.1L and FP-0.1L.
		/// </summary>
		/// <param name="ship"></param>
		static void ExtendInnerBottomCurveInBothEnds(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve)
			{
			SortedList<double, double> ptss = CurveExtensions.Points(curve);
			if (ptss.Count == 0)
				throw new Exception("At least one curve point must be defined.");
			double hAft = ptss.First().Value;            // first value
			double hFwd = ptss.Last().Value;            // last value
			double iyMin = ptss.Min(p => p.Key);            // min x
			double xCurveMax = ptss.Max(p => p.Key);        // max x
			//
			var AP = posAP(ship);
			var FP = posFP(ship, AP);
			//
			double eaP = posOfFraction(AP, FP, 0.30);   // End Aft Pos min
			double eaV = posOfFraction(AP, FP, 0.10);   // End Aft Pos extr
			if (iyMin > eaP - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, eaP), eaP, hAft);
			if (iyMin > eaV - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, eaV), eaV, hAft);
			if (iyMin > AP - 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, AP), AP, hAft);
			//
			double efP = posOfFraction(AP, FP, 0.70);   // End Fwd Pos max
			double efN = posOfFraction(AP, FP, 0.90);   // End Fwd Pos extr
			if (xCurveMax < efP + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, efP), efP, hFwd);
			if (xCurveMax < efN + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, efN), efN, hFwd);
			if (xCurveMax < FP + 10.0)
				BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, FP), FP, hFwd);
			}
		/// <summary>
		/// Clears the breadth curve and writes a fixed seven-point shape from ship breadth B: 0.5B
		/// at AP, 0.9B at 0.1L, B at 0.2L and 0.7L, 0.9B at 0.8L, 0.5B at 0.9L and 0.1B at FP. For
		/// B = 30 that gives 15, 27, 30, 30, 27, 15 and 3.
		/// </summary>
		static void SetBxCurve(CsisShip ship)
			{
			var curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
			foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows())
				row.Delete();
			double Bx = ship.GetDouble(AttrShip.IDAD_SHIP_B);
			var AP = posAP(ship);
			var FP = posFP(ship, AP);
			//
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frameOfPos(ship, AP), AP, 0.5 * Bx);
			var cp = posOfFraction(AP, FP, 0.1);
			var frm = frameOfPos(ship, cp);
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 0.9 * Bx);
			//
			cp = posOfFraction(AP, FP, 0.2);
			frm = frameOfPos(ship, cp);
			//
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 1.0 * Bx);
			cp = posOfFraction(AP, FP, 0.7);
			frm = frameOfPos(ship, cp);
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 1.0 * Bx);
			//
			cp = posOfFraction(AP, FP, 0.8);
			frm = frameOfPos(ship, cp);
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 0.9 * Bx);
			//
			cp = posOfFraction(AP, FP, 0.9);
			frm = frameOfPos(ship, cp);
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 0.5 * Bx);
			//
			cp = FP;
			frm = frameOfPos(ship, cp);
			BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frm, cp, 0.1 * Bx);
			}

		#endregion
		//
		#region Private Methods
		static double posOfFraction(double ap, double fp, double fraction)
			{
			// Rounded to a whole position; Math.Round rounds halves to even, so AP 0, FP 123457
			// and fraction 0.5 give 61728.
			return Math.Round(ap + fraction * (fp - ap));
			}
		static double posAP(CsisShip ship)
			{
			// AP is taken as x = 0 for every ship.
			return 0;
			}
		static double posFP(CsisShip ship, double ap)
			{
			// LBP is multiplied by 1000 and rounded so FP shares the scale of the other x
			// positions.
			return Math.Round(ship.GetDouble(AttrShip.IDAD_SHIP_LBP) * 1000);
			}
		static string frameOfPos(CsisShip ship, double xpos)
			{
			string frm, err;
			// Returns the frame name at the position; otherwise throws with the frame table's
			// error text.
			if (ship.FrameTable.GetFrameNoAtPos(xpos, out frm, out err))
				return frm;
			throw new Exception(err);
			}
		#endregion
		#region Generelle metoder

		/// <summary>
		/// Logs the message of the exception and of each inner exception in turn; null logs
		/// nothing.
		/// </summary>
		private static void ReportErrors(Exception exc, string indent = "")
			{
			Exception ex = exc;
			while (ex != null)
				{
				Log.Error(indent + ex.Message);
				ex = ex.InnerException;
				}
			}
		/// <summary>
		/// Logs the heading line even when the list is empty, then each message's type, text and
		/// description, followed by its related exception chain indented by a tab.
		/// </summary>
		private static void ReportErrors(IEnumerable<Message> messages, string preText = "")
			{
			Log.Error(preText);
			foreach (Message me in messages)
				{
				Log.Error(me.Type);
				Log.Error("\t" + me.Text);
				Log.Error("\t" + me.Description);
				ReportErrors(me.RelatedException, "\t");
				}
			}
		#endregion
		}
	}
