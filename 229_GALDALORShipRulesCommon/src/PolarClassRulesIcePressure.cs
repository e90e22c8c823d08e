/*
 * Computes polar class design ice loads: from an ice class number (8 to 14 in the factor tables)
 * and ship data it derives ice force, line load, pressure, load patch width and height, and the
 * average pressure over the patch. Bow loads start from class factors, a shape coefficient and an
 * aspect ratio, and classes 13 and up with a bulbous or near-vertical bow switch to the
 * vertical-side factors. Sub-region methods fill four SubRegionData objects from the ship model
 * rows, run the bow calculation on each, and rebuild one patch from the per-quantity maxima.
 * Non-bow regions use a displacement factor and a fixed 1:3.6 patch.
 */
using System;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
	public static class PolarClassRulesIcePressure
	{
		/// <summary>
		/// Setters are internal, so only this assembly fills the result. For non-bow results the
		/// Bow fields hold the fixed 0.36 coefficient and the average pressure.
		/// </summary>
		public class PressureOutput
		{
			public double AveragePatchPressure { get; internal set; }
			public double LoadPatchHeight { get; internal set; }
			public double LoadPatchWidth { get; internal set; }
			public double IceForce { get; internal set; }
			public double IceLineLoad { get; internal set; }
			public double BowShapeCoefficient { get; internal set; }
			public double BowLoadPatchAspectRatio { get; internal set; }
			public double BowIcePressure { get; internal set; }
		}

		/// <summary>
		/// The order of steps matters: class factors feed the shape coefficient and force, and the
		/// force and aspect ratio together feed both the line load and the pressure.
		/// </summary>
		public static PressureOutput IcePressurePolarBow(int iceClass, IceBeltRegion region,
														 double shipDisplacement, double xFromFP, double shipLength_Lwl,
														 double wlAngle_alfa, double frameAngle_Betta, bool hasBulbousBow)
		{
			double cF_crushing, cF_flexural, cF_dimension, cF_displacement, cF_longitudinal;
			// Any class value outside 8 to 13 gets the class 14 factors.
			PolarTable3ClassFactors(iceClass, out cF_crushing, out cF_flexural, out cF_dimension, out cF_displacement, out cF_longitudinal);

			// The shape coefficient is capped at 0.6, so the bulbous-bow override below can only
			// match or raise it.
			double shapeCoefficient_fai = ShapeCoefficient_fai(xFromFP, shipLength_Lwl, wlAngle_alfa, frameAngle_Betta, shipDisplacement, cF_crushing, cF_flexural);
			double iceForceBow_F = IceForceBow(shapeCoefficient_fai, shipDisplacement, cF_crushing);
			double aspectRatio_AR = IceLoadPatchAspectRatioInBow_AR(frameAngle_Betta);
			// For classes 13 and 14 with a bulbous bow, the shape coefficient and aspect ratio are
			// set to 0.6 and 1.3 even when the force computed from them is not larger; the force
			// keeps whichever of the two forces is larger.
			if (hasBulbousBow && (iceClass >= 13))
			{
				const double shape_fai_forBulbousBow = 0.6;
				const double aspectRatio_AR_forBulbousBow = 1.3;
				shapeCoefficient_fai = shape_fai_forBulbousBow;
				aspectRatio_AR = aspectRatio_AR_forBulbousBow;
				double iceForceBow_F_forBulbousBow = IceForceBow(shapeCoefficient_fai, shipDisplacement, cF_crushing);
				if (iceForceBow_F_forBulbousBow > iceForceBow_F)
				{
					iceForceBow_F = iceForceBow_F_forBulbousBow;
				}
			}
			double lineLoadBow_Q = IceLineLoadInBow_Qi(iceForceBow_F, cF_dimension, aspectRatio_AR);
			double icePressureBow_P = IcePressureInBow_Pi(iceForceBow_F, cF_dimension, aspectRatio_AR);
			// When taken, this branch drops every value computed above and recomputes from the
			// vertical-side factors. It applies to class 13 and up with a bulbous bow, or with a
			// frame angle from 0 to 10 degrees inclusive.
			if ((iceClass >= 13) && (hasBulbousBow || (0.0 <= frameAngle_Betta && frameAngle_Betta <= 10.0)))
			{
				//Vertical Sides Table 4
				return IcePressurePolarBowWithVerticalSides(iceClass, region, shipDisplacement, shipLength_Lwl, wlAngle_alfa);
			}
			else
			{
				double width, height;
				// The patch comes from the force, line load and pressure; see
				// AveragePressureWithinLoadPatch_Pavg for why the average then equals the
				// pressure.
				DesignLoadPatchBow(iceForceBow_F, lineLoadBow_Q, icePressureBow_P, out width, out height);
				double averagePatchPressure = AveragePressureWithinLoadPatch_Pavg(iceForceBow_F, width, height);
				return new PressureOutput() { AveragePatchPressure = averagePatchPressure, LoadPatchHeight = height, LoadPatchWidth = width, IceForce = iceForceBow_F, IceLineLoad = lineLoadBow_Q, BowShapeCoefficient = shapeCoefficient_fai, BowLoadPatchAspectRatio = aspectRatio_AR, BowIcePressure = icePressureBow_P };
			}
		}

		/// <summary>
		/// Returns null below class 13 because the vertical-side factors exist only for classes 13
		/// and 14. Classes above 14 get zero factors and so a zero force and a zero patch.
		/// </summary>
		public static PressureOutput IcePressurePolarBowWithVerticalSides(int iceClass, IceBeltRegion region, double shipDisplacement, double shipLength_Lwl, double wlAngleAlfaInDegrees)
		{
			if (iceClass < 13)
			{
				return null;
			}
			double cFcv_crushing, cFqv_dimension, cFpv_dimension;
			PolarTable4ClassFactors(iceClass, true, out cFcv_crushing, out cFqv_dimension, out cFpv_dimension);

			// Unlike the sloped bow, this coefficient is not capped; a waterline angle of 15
			// degrees gives 0.5 and one of 45 gives 1.5.
			double shapeCoefficient_fai = (wlAngleAlfaInDegrees / 30);
			double iceForceBow_F = IceForceBowWithVerticalSides(shapeCoefficient_fai, shipDisplacement, cFcv_crushing);
			double lineLoadBow_Q = IceLineLoadInBowWithVerticalSides_Qi(iceForceBow_F, cFqv_dimension);
			double icePressureBow_P = IcePressureInBowWithVerticalSides_Pi(iceForceBow_F, cFpv_dimension);
			// The reported aspect ratio is the constant 3.6, not one derived from the frame angle.
			const double iceBeltAspectRatio_AR = 3.6;
			double width, height;
			DesignLoadPatchBow(iceForceBow_F, lineLoadBow_Q, icePressureBow_P, out width, out height);
			double averagePatchPressure = AveragePressureWithinLoadPatch_Pavg(iceForceBow_F, width, height);
			return new PressureOutput() { AveragePatchPressure = averagePatchPressure, LoadPatchHeight = height, LoadPatchWidth = width, IceForce = iceForceBow_F, IceLineLoad = lineLoadBow_Q, BowShapeCoefficient = shapeCoefficient_fai, BowLoadPatchAspectRatio = iceBeltAspectRatio_AR, BowIcePressure = icePressureBow_P };
		}

		/// <summary>
		/// The three inputs are set by the caller, and IceData is filled in by
		/// IcePressurePolarBowSubRegions.
		/// </summary>
		public class SubRegionData //angles in degrees
		{
			public double NearestBowOrSternDist { get; set; }
			public double WlAngle_alfa { get; set; }
			public double FrameAngle_Betta { get; set; }
			public PressureOutput IceData { get; internal set; } //output
		};

		/// <summary>
		/// Mutates the four objects passed in: it may zero their frame angles, and it always sets
		/// their IceData.
		/// </summary>
		public static PressureOutput IcePressurePolarBowSubRegions(int iceClass, IceBeltRegion region,
			double shipDisplacement, double shipLength_Lwl,
			bool hasBulbousBow, bool hasVerticalBowForm,
			SubRegionData subRegion1,
			SubRegionData subRegion2,
			SubRegionData subRegion3,
			SubRegionData subRegion4)
		{
			// Zeroing the frame angle for class 13 and up sends every sub-region through the
			// vertical-side branch of IcePressurePolarBow, since 0 falls in the 0 to 10 degree
			// test.
			if ((iceClass > 12) & hasVerticalBowForm)
			{
				//if hasVerticalBowForm = true then frame angle ibeta = 0.
				subRegion1.FrameAngle_Betta = 0;
				subRegion2.FrameAngle_Betta = 0;
				subRegion3.FrameAngle_Betta = 0;
				subRegion4.FrameAngle_Betta = 0;
			}

			// IceData cannot be null here: the vertical-side path returns null only below class
			// 13, but IcePressurePolarBow enters it only for class 13 and up.
			subRegion1.IceData = IcePressurePolarBow(iceClass, region, shipDisplacement, subRegion1.NearestBowOrSternDist, shipLength_Lwl, subRegion1.WlAngle_alfa, subRegion1.FrameAngle_Betta, hasBulbousBow);
			subRegion2.IceData = IcePressurePolarBow(iceClass, region, shipDisplacement, subRegion2.NearestBowOrSternDist, shipLength_Lwl, subRegion2.WlAngle_alfa, subRegion2.FrameAngle_Betta, hasBulbousBow);
			subRegion3.IceData = IcePressurePolarBow(iceClass, region, shipDisplacement, subRegion3.NearestBowOrSternDist, shipLength_Lwl, subRegion3.WlAngle_alfa, subRegion3.FrameAngle_Betta, hasBulbousBow);
			subRegion4.IceData = IcePressurePolarBow(iceClass, region, shipDisplacement, subRegion4.NearestBowOrSternDist, shipLength_Lwl, subRegion4.WlAngle_alfa, subRegion4.FrameAngle_Betta, hasBulbousBow);

			// Each quantity is maximised on its own, so the combined force, line load and pressure
			// may come from different sub-regions. The patch is then rebuilt from these maxima
			// rather than copied from one sub-region.
			double IceForce = Math.Max(subRegion1.IceData.IceForce, Math.Max(subRegion2.IceData.IceForce, Math.Max(subRegion3.IceData.IceForce, subRegion4.IceData.IceForce)));
			double IceLineLoad = Math.Max(subRegion1.IceData.IceLineLoad, Math.Max(subRegion2.IceData.IceLineLoad, Math.Max(subRegion3.IceData.IceLineLoad, subRegion4.IceData.IceLineLoad)));
			double IceIcePressure = Math.Max(subRegion1.IceData.BowIcePressure, Math.Max(subRegion2.IceData.BowIcePressure, Math.Max(subRegion3.IceData.BowIcePressure, subRegion4.IceData.BowIcePressure)));
			double IceShapeCoefficient = Math.Max(subRegion1.IceData.BowShapeCoefficient, Math.Max(subRegion2.IceData.BowShapeCoefficient, Math.Max(subRegion3.IceData.BowShapeCoefficient, subRegion4.IceData.BowShapeCoefficient)));
			double LoadPatchAspectRatio = Math.Max(subRegion1.IceData.BowLoadPatchAspectRatio, Math.Max(subRegion2.IceData.BowLoadPatchAspectRatio, Math.Max(subRegion3.IceData.BowLoadPatchAspectRatio, subRegion4.IceData.BowLoadPatchAspectRatio)));

			double height, width;
			DesignLoadPatchBow(IceForce, IceLineLoad, IceIcePressure, out width, out height);
			double averagePatchPressure = AveragePressureWithinLoadPatch_Pavg(IceForce, width, height);

			return new PressureOutput() { AveragePatchPressure = averagePatchPressure, LoadPatchHeight = height, LoadPatchWidth = width, IceForce = IceForce, IceLineLoad = IceLineLoad, BowShapeCoefficient = IceShapeCoefficient, BowLoadPatchAspectRatio = LoadPatchAspectRatio, BowIcePressure = IceIcePressure };
		}

		/// <summary>
		/// Bow sub-regions are rows 4 to 7 of the ship model. Their distance is Lpp minus the row's
		/// x position, so a row at x 180 on a 200 Lpp ship gives 20.
		/// </summary>
		public static PressureOutput IcePressureForPolarBowWithSubRegions(GALDALOR.Nauticus.Hull.CsisModel.CsisShipData shipData,
			int iceClass, IceBeltRegion region, double shipDisplacement, double shipLength_Lwl,
			bool hasBulbousBow)
		{
			SubRegionData subRegion1 = new SubRegionData();
			SubRegionData subRegion2 = new SubRegionData();
			SubRegionData subRegion3 = new SubRegionData();
			SubRegionData subRegion4 = new SubRegionData();
			var subRegions = shipData.CIceClassDataAttr.GetCPolarSubRegionsRows();
			// Rows 4 to 7 are read, so more than seven rows are needed. Otherwise every sub-region
			// keeps zero distance and angles.
			if (subRegions.GetLength(0) > 7) //NOTE: index one is Overall and is not used.
			{
				// A missing Lpp counts as 0, which makes each distance the negated x position.
				var shipLpp = shipData.CVesselPrincipleDataAttr.IsmLppNull() ? 0 : shipData.CVesselPrincipleDataAttr.mLpp;
				subRegion1.NearestBowOrSternDist = subRegions[4].IsmXpositionNull() ? 0 : shipLpp - subRegions[4].mXposition;
				subRegion2.NearestBowOrSternDist = subRegions[5].IsmXpositionNull() ? 0 : shipLpp - subRegions[5].mXposition;
				subRegion3.NearestBowOrSternDist = subRegions[6].IsmXpositionNull() ? 0 : shipLpp - subRegions[6].mXposition;
				subRegion4.NearestBowOrSternDist = subRegions[7].IsmXpositionNull() ? 0 : shipLpp - subRegions[7].mXposition;
				subRegion1.WlAngle_alfa = subRegions[4].IsmAlfaWaterlAngleNull() ? 0 : subRegions[4].mAlfaWaterlAngle;
				subRegion2.WlAngle_alfa = subRegions[5].IsmAlfaWaterlAngleNull() ? 0 : subRegions[5].mAlfaWaterlAngle;
				subRegion3.WlAngle_alfa = subRegions[6].IsmAlfaWaterlAngleNull() ? 0 : subRegions[6].mAlfaWaterlAngle;
				subRegion4.WlAngle_alfa = subRegions[7].IsmAlfaWaterlAngleNull() ? 0 : subRegions[7].mAlfaWaterlAngle;
				subRegion1.FrameAngle_Betta = subRegions[4].IsmBettaFrameAngleNull() ? 0 : subRegions[4].mBettaFrameAngle;
				subRegion2.FrameAngle_Betta = subRegions[5].IsmBettaFrameAngleNull() ? 0 : subRegions[5].mBettaFrameAngle;
				subRegion3.FrameAngle_Betta = subRegions[6].IsmBettaFrameAngleNull() ? 0 : subRegions[6].mBettaFrameAngle;
				subRegion4.FrameAngle_Betta = subRegions[7].IsmBettaFrameAngleNull() ? 0 : subRegions[7].mBettaFrameAngle;
			}
			// Vertical form holds only when the flag is present and true.
			var vertForm = (!shipData.CIceClassDataAttr.IsmIsBowVerticalNull()) && shipData.CIceClassDataAttr.mIsBowVertical;
			return IcePressurePolarBowSubRegions(iceClass, region, shipDisplacement, shipLength_Lwl, hasBulbousBow, vertForm, subRegion1, subRegion2, subRegion3, subRegion4);
		}

		/// <summary>
		/// Stern sub-regions are rows 0 to 3 with the x position used directly as the distance. The
		/// bulbous and vertical flags are passed as false, so the sloped bow formulas apply.
		/// </summary>
		public static PressureOutput IcePressureForPolarSternWithSubRegionsAndAsternOperation(GALDALOR.Nauticus.Hull.CsisModel.CsisShipData shipData,
			int iceClass, IceBeltRegion region, double shipDisplacement, double shipLength_Lwl)
		{
			SubRegionData subRegion1 = new SubRegionData();
			SubRegionData subRegion2 = new SubRegionData();
			SubRegionData subRegion3 = new SubRegionData();
			SubRegionData subRegion4 = new SubRegionData();
			var subRegions = shipData.CIceClassDataAttr.GetCPolarSubRegionsRows();
			if (subRegions.GetLength(0) > 7) //NOTE: index one is Overall and is not used.
			{
				subRegion1.NearestBowOrSternDist = subRegions[0].IsmXpositionNull() ? 0 : subRegions[0].mXposition;
				subRegion2.NearestBowOrSternDist = subRegions[1].IsmXpositionNull() ? 0 : subRegions[1].mXposition;
				subRegion3.NearestBowOrSternDist = subRegions[2].IsmXpositionNull() ? 0 : subRegions[2].mXposition;
				subRegion4.NearestBowOrSternDist = subRegions[3].IsmXpositionNull() ? 0 : subRegions[3].mXposition;
				subRegion1.WlAngle_alfa = subRegions[0].IsmAlfaWaterlAngleNull() ? 0 : subRegions[0].mAlfaWaterlAngle;
				subRegion2.WlAngle_alfa = subRegions[1].IsmAlfaWaterlAngleNull() ? 0 : subRegions[1].mAlfaWaterlAngle;
				subRegion3.WlAngle_alfa = subRegions[2].IsmAlfaWaterlAngleNull() ? 0 : subRegions[2].mAlfaWaterlAngle;
				subRegion4.WlAngle_alfa = subRegions[3].IsmAlfaWaterlAngleNull() ? 0 : subRegions[3].mAlfaWaterlAngle;
				subRegion1.FrameAngle_Betta = subRegions[0].IsmBettaFrameAngleNull() ? 0 : subRegions[0].mBettaFrameAngle;
				subRegion2.FrameAngle_Betta = subRegions[1].IsmBettaFrameAngleNull() ? 0 : subRegions[1].mBettaFrameAngle;
				subRegion3.FrameAngle_Betta = subRegions[2].IsmBettaFrameAngleNull() ? 0 : subRegions[2].mBettaFrameAngle;
				subRegion4.FrameAngle_Betta = subRegions[3].IsmBettaFrameAngleNull() ? 0 : subRegions[3].mBettaFrameAngle;
			}

			return IcePressurePolarBowSubRegions(iceClass, region, shipDisplacement, shipLength_Lwl, false, false, subRegion1, subRegion2, subRegion3, subRegion4);
		}

		/// <summary>
		/// No hull angles enter here: the force is 0.36 times the crushing factor times the
		/// displacement factor, and the patch has a fixed 1:3.6 ratio.
		/// </summary>
		public static PressureOutput IcePressurePolarNonBow(int iceClass, IceBeltRegion region, double shipDisplacement)
		{
			double cF_crushing, cF_flexural, cF_dimension, cF_displacement, cF_longitudinal;
			PolarTable3ClassFactors(iceClass, out cF_crushing, out cF_flexural, out cF_dimension, out cF_displacement, out cF_longitudinal);

			double shipDisplacementFactor_DF = ShipDisplacementFactor_DF(shipDisplacement, cF_displacement);
			double iceForceNonBow_F = IceForce_F_NonBow(cF_crushing, shipDisplacementFactor_DF);
			double lineLoadNonBow_Q = IceLineLoad_Q_NonBow(iceForceNonBow_F, cF_dimension);
			const double iceBeltAspectRatio_AR = 3.6;
			double height, width;
			DesignLoadPatchNonBow(iceForceNonBow_F, lineLoadNonBow_Q, out width, out height);

			double averagePatchPressure = AveragePressureWithinLoadPatch_Pavg(iceForceNonBow_F, width, height);
			// BowShapeCoefficient reports the 0.36 used in the force, and BowIcePressure repeats
			// the average patch pressure.
			return new PressureOutput() { AveragePatchPressure = averagePatchPressure, LoadPatchHeight = height, LoadPatchWidth = width, IceForce = iceForceNonBow_F, IceLineLoad = lineLoadNonBow_Q, BowShapeCoefficient = 0.36, BowLoadPatchAspectRatio = iceBeltAspectRatio_AR, BowIcePressure = averagePatchPressure };
		}

		/// <summary>
		/// Bow always counts as a bow-area patch; the bow intermediate ice belt counts only above
		/// class 12; every other region returns false.
		/// </summary>
		public static bool IsBowAreaLoadPatch(int iceClass, IceBeltRegion region)
		{
			if (region == IceBeltRegion.Bow)
			{ return true; }
			if ((region == IceBeltRegion.BowIntermediateIceBelt) & (iceClass > 12))
			{ return true; }
			return false;
		}

		/// <summary>
		/// Classes 8 to 14 each have their own row, and any other value, including one below 8,
		/// falls to the class 14 row.
		/// </summary>
		private static void PolarTable3ClassFactors(int iceClass, out double cF_crushing, out double cF_flexural, out double cF_dimension, out double cF_displacement, out double cF_longitudinal)
		{
			switch (iceClass)
			{
				case 8:
					cF_crushing = 17.69; cF_flexural = 68.60; cF_dimension = 2.01; cF_displacement = 250.0; cF_longitudinal = 7.46;
					break;
				case 9:
					cF_crushing = 9.89; cF_flexural = 46.80; cF_dimension = 1.75; cF_displacement = 210.0; cF_longitudinal = 5.46;
					break;
				case 10:
					cF_crushing = 6.06; cF_flexural = 21.17; cF_dimension = 1.53; cF_displacement = 180.0; cF_longitudinal = 4.17;
					break;
				case 11:
					cF_crushing = 4.50; cF_flexural = 13.48; cF_dimension = 1.42; cF_displacement = 130.0; cF_longitudinal = 3.15;
					break;
				case 12:
					cF_crushing = 3.10; cF_flexural = 9.00; cF_dimension = 1.31; cF_displacement = 70.00; cF_longitudinal = 2.50;
					break;
				case 13:
					cF_crushing = 2.40; cF_flexural = 5.49; cF_dimension = 1.17; cF_displacement = 40.00; cF_longitudinal = 2.37;
					break;
				case 14:
				default:
					cF_crushing = 1.80; cF_flexural = 4.06; cF_dimension = 1.11; cF_displacement = 22.00; cF_longitudinal = 1.81;
					break;
			}
		}

		/// <summary>
		/// All three factors stay zero unless the vertical-sides flag is set and the class is 13 or
		/// 14.
		/// </summary>
		private static void PolarTable4ClassFactors(int iceClass, bool hasBowFormsWithVerticalSides, out double cF_crushing, out double cF_lineLoad, out double cF_pressure)
		{
			cF_crushing = 0.0;
			cF_lineLoad = 0.0;
			cF_pressure = 0.0;
			if (hasBowFormsWithVerticalSides)
			{
				switch (iceClass)
				{
					case 13:
						cF_crushing = 3.43; cF_lineLoad = 2.82; cF_pressure = 0.65;
						break;
					case 14:
						cF_crushing = 2.60; cF_lineLoad = 2.33; cF_pressure = 0.65;
						break;
				}
			}
		}

		/// <summary>
		/// Returns the smallest of faiH, faiF and 0.6. faiH stays 0.6 when the frame angle is not
		/// positive or Lwl is not positive, and is floored at zero. For example, x/L 0.15, alfa 30
		/// and beta 25 give 0.097 times 30 over 5, which is 0.582. faiF stays 1.2 times the
		/// flexural factor when its sine term is not positive.
		/// </summary>
		private static double ShapeCoefficient_fai(double xFromFP, double shipLength_Lwl, double wlAngle_alfa, double frameAngle_Betta, double shipDisplacement, double cF_crushing, double cF_flexural)
		{
			//PolarTable3ClassFactors is called first.
			double frameAngleInRadians = frameAngle_Betta * Math.PI / 180.0;
			// The factor is floored at 5; a displacement of 20000 gives 20.
			var shipDisplacementFactor_DFk = Math.Max(5, 0.001 * shipDisplacement);
			double faiH = 0.6;
			if ((frameAngle_Betta > 0.0) && (shipLength_Lwl > 0))
			{ faiH = (0.097 - 0.68 * Math.Pow((xFromFP / shipLength_Lwl) - 0.15, 2.0)) * wlAngle_alfa / Math.Pow(frameAngle_Betta, 0.5); }
			if (faiH < 0.0)
			{ faiH = 0.0; }

			double faiF = 1.2 * cF_flexural;
			double faiDenominator = Math.Sin(frameAngleInRadians) * cF_crushing * Math.Pow(shipDisplacementFactor_DFk, 0.64);
			if (faiDenominator > 0.0)
			{ faiF /= faiDenominator; }

			const double faiMax = 0.6;

			return Math.Min(Math.Min(faiH, faiF), faiMax);
		}

		private static double IceForceBow(double shapeCoefficient_fai, double shipDisplacement, double cF_crushing)
		{
			var shipDisplacementFactor_DFk = Math.Max(5, 0.001 * shipDisplacement);
			// Exponent 0.64 here, against 0.47 for the vertical-side force below.
			return shapeCoefficient_fai * cF_crushing * Math.Pow(shipDisplacementFactor_DFk, 0.64);
		}

		private static double IceForceBowWithVerticalSides(double shapeCoefficient_fai, double shipDisplacement, double cF_crushing)
		{
			var shipDisplacementFactor_DFk = Math.Max(5, 0.001 * shipDisplacement);
			return shapeCoefficient_fai * cF_crushing * Math.Pow(shipDisplacementFactor_DFk, 0.47);
		}

		private static double IceLoadPatchAspectRatioInBow_AR(double frameAngle_Betta)
		{
			double frameAngleInRadians = frameAngle_Betta * Math.PI / 180.0;
			// Floored at 1.3, so the result is never zero; a 10 degree frame angle gives 7.46
			// times 0.174, about 1.30, and 30 degrees gives 3.73.
			return Math.Max(7.46 * Math.Sin(frameAngleInRadians), 1.3);
		}

		private static double IceLineLoadInBow_Qi(double iceForceBow_F, double cF_dimension, double aspectRatio_AR)
		{
			// Guards the division by a power of the aspect ratio.
			if (aspectRatio_AR <= 0.0)
			{
				return 0.0;
			};
			return Math.Pow(iceForceBow_F, 0.61) * cF_dimension / Math.Pow(aspectRatio_AR, 0.35);
		}

		private static double IceLineLoadInBowWithVerticalSides_Qi(double iceForceBow_F, double cFqv_dimension)
		{
			return Math.Pow(iceForceBow_F, 0.22) * cFqv_dimension;
		}

		private static double IcePressureInBow_Pi(double iceForceBow_F, double cF_dimension, double aspectRatio_AR)
		{
			// The dimension factor enters squared here but only once in the line load.
			return Math.Pow(iceForceBow_F, 0.22) * cF_dimension * cF_dimension * Math.Pow(aspectRatio_AR, 0.30);
		}

		private static double IcePressureInBowWithVerticalSides_Pi(double iceForceBow_F, double cFpv_dimension)
		{
			return Math.Pow(iceForceBow_F, 0.56) * cFpv_dimension;
		}

		private static double ShipDisplacementFactor_DF(double shipDisplacement, double cF_displacement)
		{
			// Floored at 10 here rather than 5. Up to the class limit the result is a power of
			// 0.64; above it, it grows by 0.1 per unit. For example, class 14 with a displacement
			// of 40000 gives 22 to the power 0.64, about 7.23, plus 1.8, about 9.03.
			var shipDisplacementFactor_DFk = Math.Max(10, 0.001 * shipDisplacement);
			if (shipDisplacementFactor_DFk <= cF_displacement)
			{ return Math.Pow(shipDisplacementFactor_DFk, 0.64); }
			return Math.Pow(cF_displacement, 0.64) + 0.1 * (shipDisplacementFactor_DFk - cF_displacement);
		}

		private static double IceForce_F_NonBow(double cF_crushing, double shipDisplacementFactor_DF)
		{
			return 0.36 * cF_crushing * shipDisplacementFactor_DF;
		}

		private static double IceLineLoad_Q_NonBow(double iceForce_F_NonBow, double cF_dimension)
		{
			return 0.639 * Math.Pow(iceForce_F_NonBow, 0.61) * cF_dimension;
		}

		/// <summary>
		/// Width is force over line load and height is line load over pressure; each stays zero
		/// when its divisor is not positive.
		/// </summary>
		private static void DesignLoadPatchBow(double iceForceBow_F, double lineLoadBow_Q, double icePressureBow_P, out double patchWidth_w, out double patchHeight_b)
		{
			patchWidth_w = 0.0;
			patchHeight_b = 0.0;
			if (lineLoadBow_Q > 0.0)
			{
				patchWidth_w = iceForceBow_F / lineLoadBow_Q;
			}
			if (icePressureBow_P > 0.0)
			{
				patchHeight_b = lineLoadBow_Q / icePressureBow_P;
			}
		}

		private static void DesignLoadPatchNonBow(double iceForceNonBow_F, double lineLoadNonBow_Q, out double patchWidth_w, out double patchHeight_b)
		{
			patchWidth_w = 0.0;
			if (lineLoadNonBow_Q > 0.0)
			{
				patchWidth_w = iceForceNonBow_F / lineLoadNonBow_Q;
			}
			//All line loads in ice belts other than bow are determined assuming aspect ratio of 1:3.6.
			const double iceBeltAspectRatio_AR = 3.6;
			// Height is the width divided by 3.6, so it is zero when the line load is not
			// positive.
			patchHeight_b = patchWidth_w / iceBeltAspectRatio_AR;
		}

		/// <summary>
		/// Returns zero when the patch area is not positive. For bow patches, width times height is
		/// F/Q times Q/P, which is F/P, so the average equals the bow pressure whenever both
		/// divisors are positive.
		/// </summary>
		private static double AveragePressureWithinLoadPatch_Pavg(double iceForce_F, double patchWidth_w, double patchHeight_b)
		{
			double averagePressureWithinLoadPatch = 0.0;
			if ((patchWidth_w * patchHeight_b) > 0.0)
			{
				averagePressureWithinLoadPatch = iceForce_F / (patchWidth_w * patchHeight_b);
			}
			return averagePressureWithinLoadPatch;
		}

	}
}
