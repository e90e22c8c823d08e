/*
 * Computes cross-section properties and a plot outline for a bent corrugated profile: a bottom
 * flange, two sloped webs and a top flange half on each side, joined by radiused corners and
 * mirrored about a vertical axis. The entry method reads the dimensions, and a shared helper
 * reduces them by corrosion additions. It then either sums the section analytically from
 * trapezoids and corner arcs, or stores an outline first and hands the profile to the
 * circumference-based calculator. Either way the outline is offset by the gravity centre taken
 * from the results, so it is built after them or built twice.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
	#region Class PropertiesForCorrugBent
	static class PropertiesForCorrugBent
	{
		#region Methods

		/// <summary>
		/// Returns null when the profile's dimension is not a bent-corrugated set, or when reading
		/// it throws; otherwise it also assigns stiffProf.Geometry as a side effect.
		/// </summary>
		internal static PropertiesForInternalUse CalculateCorrugatedBentProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
		{
		  DimensionsForBentCorrugated inputDim;
		  try
		  {
		    inputDim = stiffProf.Dimension as DimensionsForBentCorrugated;
		    if (inputDim == null)
		      return null;
		  }
		  catch (Exception )
		  {
		      return null;
		  }

		  PropertiesForInternalUse calcProp;
		  switch (calcOpt)
		  {
		      // Default and rapid options share the analytic path: results first, then the outline
		      // offset by the gravity centre those results give, then the paint area measured
		      // along that outline, so these steps cannot be reordered.
		      case CalculationOptions.UseDefaultCalculations:
		      case CalculationOptions.UseRapidCalculations:
		          calcProp = GetCorrugatedBentResults(stiffProf, inputDim);
		          stiffProf.Geometry = GetCorrugatedBentPlotPoints(stiffProf, inputDim, calcProp);
		          calcProp.PaintAreaPerMeter = CommonCalculations.PaintAreaFromOuterGeometry(stiffProf.Geometry.OuterCircumferencialPoints, (PfLengthValue)0.0, (PfLengthValue)0.0);
		          break;
		      case CalculationOptions.UseCircureferentialCode:
		          // Circumferential option: an unshifted outline is stored on the profile before
		          // BasicResults runs on it, then the outline is rebuilt with the resulting
		          // gravity centre and the result coordinates are refreshed from the new geometry.
		          stiffProf.Geometry = GetCorrugatedBentPlotPoints(stiffProf, inputDim, null);
		          calcProp = CircumferenceCalc.BasicResults(stiffProf);
		          stiffProf.Geometry = GetCorrugatedBentPlotPoints(stiffProf, inputDim, calcProp);
		          calcProp.GetCoordinatesFromGeometry();
		          break;
		      // Any other option value is rejected with an exception rather than a null result.
		      default:
		          throw new ArgumentOutOfRangeException("calcOpt");
		  }
		  return calcProp;
		}

		/// <summary>
		/// Shared by the results and outline builders so both use the same corrosion-reduced
		/// dimensions. Height and top thickness lose the flange addition; web and bottom thickness
		/// lose the web addition. A nonzero outer radius shrinks and a nonzero inner radius grows
		/// by half the flange addition: with addition 1, radii 5 and 3 become 4.5 and 3.5. totW and
		/// hWeb pass through unchanged.
		/// </summary>
		private static void GetDimensionsForCorrugatedBent(StiffenerProfile oProf, DimensionsForBentCorrugated mInpDim,
			out PfLengthValue totH, out PfLengthValue totW, out PfLengthValue wTop, out PfLengthValue tTop, out PfLengthValue hWeb,
			out PfLengthValue tWeb, out PfLengthValue wBot, out PfLengthValue tBot, out PfAngleValue webAngle,out PfLengthValue outR,
			out PfLengthValue innR)
		{
			totH = mInpDim.ProfileHeightLengthValue;
			totW = mInpDim.FlangeWidthLengthValue;
			wTop = mInpDim.UpperFlangeWidthLengthValue;
			tTop = mInpDim.UpperFlangeThicknessLengthValue;
			hWeb = mInpDim.WebHeightLengthValue;
			tWeb = mInpDim.WebThicknessLengthValue;
			wBot = mInpDim.LowerFlangeWidthLengthValue;
			tBot = mInpDim.LowerFlangeThicknessLengthValue;
			webAngle = mInpDim.WebAngleValue;
			outR = mInpDim.OutsideCornerRadiusLengthValue;
			innR = mInpDim.InsideCornerRadiusLengthValue;
			totH = (PfLengthValue)((double)totH - (double)oProf.CorrosionAdditionFlangeLengthValue);
			tWeb = (PfLengthValue)((double)tWeb - (double)oProf.CorrosionAdditionWebLengthValue);
			tTop = (PfLengthValue)((double)tTop - (double)oProf.CorrosionAdditionFlangeLengthValue);
			tBot = (PfLengthValue)((double)tBot - (double)oProf.CorrosionAdditionWebLengthValue);
			// Radii within 1e-6 of zero count as sharp corners and are left as they are.
			var limitForZeroRadi = new PfLengthValue(0.000001);
			if (Math.Abs((double)outR) > (double)limitForZeroRadi)
				outR = (PfLengthValue)((double)outR - (double)oProf.CorrosionAdditionFlangeLengthValue / 2.0);
			if (Math.Abs((double)innR) > (double)limitForZeroRadi)
				innR = (PfLengthValue)((double)innR + (double)oProf.CorrosionAdditionFlangeLengthValue / 2.0);
			// Values driven negative by large additions are clamped to zero; innR is not clamped
			// here.
			if ((double)totH < 0.0)
				totH = (PfLengthValue)0.0;
			if ((double)wTop < 0.0)
				wTop = (PfLengthValue)0.0;
			if ((double)wBot < 0.0)
				wBot = (PfLengthValue)0.0;
			if ((double)tWeb < 0.0)
				tWeb = (PfLengthValue)0.0;
			if ((double)tTop < 0.0)
				tTop = (PfLengthValue)0.0;
			if ((double)tBot < 0.0)
				tBot = (PfLengthValue)0.0;
			if ((double)outR >= 0.0)
				return;
			outR = (PfLengthValue)0.0;
		}

		/// <summary>
		/// Builds the closed outer outline. With oProp null the gravity centre offsets stay zero;
		/// otherwise GravityCentreY and GravityCentreZ are handed by ref to the conversion along
		/// with the point arrays.
		/// </summary>
		private static GeometryForPlot GetCorrugatedBentPlotPoints(StiffenerProfile oProf, DimensionsForBentCorrugated mInpDim, PropertiesForInternalUse oProp)
		{
			PfLengthValue totH, totW, wTop, tTop, hWeb, tWeb, wBot, tBot, outR, innR;
			PfAngleValue webAngle;
      GetDimensionsForCorrugatedBent(oProf, mInpDim, out totH, out totW, out wTop, out tTop,
        out hWeb, out tWeb, out wBot, out tBot, out webAngle, out outR, out innR);

			PfLengthValue xGrCentre = (PfLengthValue)0.0;
      PfLengthValue yGrCentre = (PfLengthValue)0.0;

			if (oProp != null)
      {
          xGrCentre = oProp.GravityCentreY;
          yGrCentre = oProp.GravityCentreZ;
      }
		  double[] xPoints;
		  double[] yPoints;
		  double[] xGrPoints = null;
		  // With this offset at zero, every y value from CorrugatedPoints is measured from the
		  // underside of the bottom flange.
		  PfLengthValue neutrAxis = (PfLengthValue)0.0;
			CorrugatedPoints(out xPoints, out yPoints, totH, wTop, wBot, tTop, tBot, tWeb,outR,innR, webAngle,neutrAxis);
			var oPlotPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xPoints, ref yPoints, ref xGrPoints, ref xGrCentre, ref yGrCentre);
			return new GeometryForPlot
			{
				OuterCircumferencialPoints = oPlotPoints
			};
		}

		/// <summary>
		/// Fills a 38-point outline. Points 1 to 19 trace the right half, from the left end of the
		/// bottom flange underside round to the top face of the bottom flange beside the inner
		/// bottom corner; points 20 to 37 mirror points 19 down to 2, and point 0 repeats point 1.
		/// </summary>
		private static void CorrugatedPoints(out double[] xVals, out double[] yVals, PfLengthValue hDim, PfLengthValue wTop,
			PfLengthValue wBot,
			PfLengthValue tTop, PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outR, PfLengthValue innR,
			PfAngleValue webAngle, PfLengthValue neutrAxis)
		{
			// Each corner arc has four points, so its bend angle, 90 degrees minus the web angle,
			// is split into three equal steps.
			const int NO_OF_POINTS_IN_CORNERS = 4;
			xVals = new double[38];
			yVals = new double[38];

			// Point 1 is the left edge of the bottom flange underside; the right edge is point 2,
			// the first point of the outer bottom corner.
			xVals[1] = -(double)wBot / 2;
			yVals[1] = 0.0 - (double)neutrAxis;
			double angleArea = 0.0;
			// Outer bottom corner, points 2 to 5: the sweep grows from zero to the full bend
			// angle, so point 5 is where the web face starts. Example: a web angle of 30 degrees
			// gives sweeps of 0, 20, 40 and 60 degrees.
			for (int idx = 0; idx <= NO_OF_POINTS_IN_CORNERS - 1; ++idx)
			{
				angleArea = ((Math.PI / 2) - webAngle.ValueInRadians) * idx / (NO_OF_POINTS_IN_CORNERS - 1);
				xVals[2 + idx] = (double)wBot / 2 + (double)outR * Math.Sin(angleArea);
				yVals[2 + idx] = (double)outR * (1.0 - Math.Cos(angleArea)) - (double)neutrAxis;
			}
			// Height where the inner top corner begins: the top flange underside less the rise of
			// an arc of radius innR.
			double hWeb = (double)hDim - (double)tTop - (double)innR * (1 - Math.Cos((Math.PI / 2) - webAngle.ValueInRadians));
			// Follows the web slope from point 5 up to that height; tan of the web angle gives the
			// horizontal shift per unit of rise.
			double x1 = xVals[5] + (hWeb - yVals[5]) * Math.Tan(webAngle.ValueInRadians);
			// Inner top corner, points 6 to 9: the sweep counts down from the full bend angle to
			// zero, turning the outline from the web toward the top flange.
			for (int idx = 0; idx <= NO_OF_POINTS_IN_CORNERS - 1; ++idx)
			{
				angleArea = ((Math.PI / 2) - webAngle.ValueInRadians) * (NO_OF_POINTS_IN_CORNERS - 1 - idx) / (NO_OF_POINTS_IN_CORNERS - 1);
				xVals[6 + idx] = x1 + (double)innR *
				                 (Math.Sin((Math.PI / 2) - webAngle.ValueInRadians) - Math.Sin(angleArea));
       yVals[6 + idx] = hWeb - (double)innR * (Math.Cos((Math.PI / 2) - (double)webAngle) - Math.Cos(angleArea)) -
         (double)neutrAxis;
			}
			// Points 10 and 11 carry the top flange half-width wTop/2 outward from the corner,
			// then rise by tTop to the top face.
			xVals[10] = xVals[9] + (double)wTop / 2;
			yVals[10] = (double)hDim - (double)tTop - (double)neutrAxis;
			xVals[11] = xVals[10];
			yVals[11] = (double)hDim - (double)neutrAxis;

			// Start x of the inner bottom corner: outer corner tangent length plus the web shift
			// over tBot, less the horizontal web thickness tWeb/cos and the inner corner tangent
			// length.
			x1 = (double)wBot / 2 + (double)outR * Math.Tan(((Math.PI / 2) - webAngle.ValueInRadians) / 2.0) +
			         (double)tBot * Math.Tan(webAngle.ValueInRadians) - (double)tWeb / Math.Cos(webAngle.ValueInRadians) -
			         (double)innR * Math.Tan(((Math.PI / 2) - (double)webAngle) / 2);
			// Inner bottom corner, written backwards into points 19 down to 16 so the outline
			// keeps one running direction.
			for (int idx = 0; idx <= NO_OF_POINTS_IN_CORNERS - 1; ++idx)
			{
				angleArea = ((Math.PI / 2) - webAngle.ValueInRadians) * idx / (NO_OF_POINTS_IN_CORNERS - 1);
				xVals[19 - idx] = x1 + (double)innR * Math.Sin(angleArea);
				yVals[19 - idx] = (double)tBot + (double)innR * (1.0 - Math.Cos(angleArea)) - (double)neutrAxis;
			}
			// Outer top corner: the web face from point 16 is extended to where an arc of radius
			// outR begins, and the arc is written into points 15 down to 12, with point 12 at
			// height hDim beside point 11.
			hWeb = (double)hDim - (double)outR * (1 - Math.Cos((Math.PI / 2) - webAngle.ValueInRadians));
			x1 = xVals[16] + (hWeb - yVals[16]) * Math.Tan(webAngle.ValueInRadians);
			for (int idx = 0; idx <= NO_OF_POINTS_IN_CORNERS - 1; ++idx)
			{
				angleArea = ((Math.PI / 2) - webAngle.ValueInRadians) * (NO_OF_POINTS_IN_CORNERS - 1 - idx) / (NO_OF_POINTS_IN_CORNERS - 1);
				xVals[15 - idx] = x1 + (double)outR * (Math.Sin((Math.PI / 2) - webAngle.ValueInRadians) - Math.Sin(angleArea));
				yVals[15 - idx] = hWeb - (double)outR * (Math.Cos((Math.PI / 2) - webAngle.ValueInRadians) - Math.Cos(angleArea)) -
					(double)neutrAxis;
			}
			// Mirror about the vertical axis: index 19+idx takes the negated x of 20-idx, so 20
			// mirrors 19 and 37 mirrors 2, which puts point 37 on point 1.
			for (int idx = 1; idx <= 18; ++idx)
			{
				xVals[19 + idx] = -xVals[20 - idx];
				yVals[19 + idx] = yVals[20 - idx];
			}
			xVals[0] = xVals[1];
			yVals[0] = yVals[1];
		}

		/// <summary>
		/// Analytic path: writes the section into the profile's existing CalcProp, or into a new
		/// properties object when there is none, so repeated calls overwrite the same instance.
		/// </summary>
		private static PropertiesForInternalUse GetCorrugatedBentResults(StiffenerProfile oProf, DimensionsForBentCorrugated mInpDim)
		{
			PfLengthValue totH, totW, wTop, tTop, hWeb, tWeb, wBot, tBot, outR, innR;
			PfAngleValue webAngle;
			GetDimensionsForCorrugatedBent(oProf,  mInpDim,
				out totH, out totW, out wTop, out tTop, out hWeb, out tWeb, out wBot, out tBot, out webAngle, out outR,out innR);
			PfAreaValue area; PfLengthValue zna;
			PfInertiaValue inertiaIxx, inertiaIyy, inertiaIzz; PfSecModValue snaY, snaZ;
			PfAreaValue shearAreaY, shearAreaZ; PfSecModValue wv;
			BendedCorrugatedSectProp(totH, totW, wTop, wBot, tTop, tBot, tWeb, outR,innR, webAngle,
				out area, out zna, out inertiaIxx, out inertiaIyy, out inertiaIzz, out snaY, out snaZ,
				out shearAreaY, out shearAreaZ, out wv);
			// The section is symmetric about the vertical axis, so the horizontal gravity and
			// shear centre positions are zero.
			PfLengthValue xGrCentre = (PfLengthValue)0.0;
			// This helper takes the web angle in degrees, while the static moment helpers take
			// radians.
			PfLengthValue yGrCentre = (PfLengthValue)BendCorrShearCenter((double)totH, (double)totW, (double)wTop, (double)wBot, (double)tTop,
				(double)tBot, (double)tWeb, (double)outR, (double)innR, webAngle.ValueInDegrees, (double)zna, (double)inertiaIzz);
			var oPropOut = oProf.CalcProp ?? new PropertiesForInternalUse(oProf);
			oPropOut.CrossSectionArea = area;
			// Paint area is reset here; the default path fills it afterwards from the outline.
			oPropOut.PaintAreaPerMeter = (PfAreaValue)0.0;
			oPropOut.Ixx = inertiaIxx;
			oPropOut.Iyy = inertiaIyy;
			oPropOut.Izz = inertiaIzz;
			oPropOut.Iyz = (PfInertiaValue)0.0;
			oPropOut.ShearAreaZ = shearAreaZ;
			oPropOut.ShearAreaY = shearAreaY;
			oPropOut.ShearCentreY = xGrCentre;
			oPropOut.ShearCentreZ = yGrCentre;
			oPropOut.StaticMomentAtNeutralAxisY = snaY;
			oPropOut.StaticMomentAtNeutralAxisZ = snaZ;
			oPropOut.GravityCentreY = xGrCentre;
			// Vertical gravity centre is the neutral axis height measured from the bottom flange
			// underside.
			oPropOut.GravityCentreZ = zna;
			oPropOut.Wx = wv;
			// Equivalent flange: the wider flange width less the web corrosion addition, with that
			// flange's thickness; equal widths select tBot.
			oPropOut.EquivFlangeWidth = (PfLengthValue)(Math.Max((double)wTop, (double)wBot) - (double)oProf.CorrosionAdditionWebLengthValue);
			oPropOut.EquivFlangeThick = (double)wTop > (double)wBot ? tTop : tBot;
			return oPropOut;
		}

		/// <summary>
		/// Sums the section from pieces: two sloped web trapezoids, a bottom flange trapezoid, two
		/// top flange halves and eight corner arcs. Each piece updates area, neutral axis and
		/// inertias through ref parameters, so the call order decides which neutral axis later
		/// parallel-axis shifts use.
		/// </summary>
		private static void BendedCorrugatedSectProp(PfLengthValue totH, PfLengthValue totW, PfLengthValue wTop,
			PfLengthValue wBot, PfLengthValue tTop, PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outR, PfLengthValue innR,
			PfAngleValue angle, out PfAreaValue area, out PfLengthValue zna,
			out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz,
			out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wv)
		{
			double ang = angle.ValueInDegrees * Math.PI / 180;
			// Bend angle of every corner: 90 degrees minus the web angle, which is measured from
			// vertical.
			double outerFiberAngle = Math.PI / 2 - ang;
			shearAreaY = (PfAreaValue)0.0;
			shearAreaZ = (PfAreaValue)0.0;
			wv = (PfSecModValue)0.0;
			area = (PfAreaValue)0.0;
			zna = (PfLengthValue)0.0;
			inertiaIxx = inertiaIyy = inertiaIzz = (PfInertiaValue)0.0;
			// With zero web thickness the webs are skipped and only flanges and corners are
			// summed.
			if ((double)tWeb != 0.0)
			{
				// Web trapezoid side lengths along the slope: beamH spans the height below the top
				// flange, webH the height above the bottom flange.
				double beamH = ((double)totH - (double)tTop) / Math.Cos(ang);
				double webH = ((double)totH - (double)tBot) / Math.Cos(ang);
				double abs = (double)tWeb / Math.Cos(ang) - (double)tTop * Math.Tan(ang);
				double beamY = (double)tTop;
				double abs_ang_1 = Math.Atan(beamY / abs) - ang;
				double abs_1_1 = -(double)tWeb * Math.Tan(abs_ang_1);
				// Horizontal position of the web centre from the axis; webAverZ below is its
				// height.
				double aver = (double)wBot / 2.0 + (double)outR / Math.Tan(outerFiberAngle / 2) +
				          beamH * Math.Sin(ang) - abs / 2.0 - (beamH + webH) / 4.0 * Math.Sin(ang);
				double webAverZ = (double)totH - beamY / 2.0 - (beamH + webH) / 4.0 * Math.Cos(ang);
				// zna is seeded with the web height; with no area yet, CalcTrapez sets it to that
				// same height.
				zna = (PfLengthValue)webAverZ;
				// One web is added with axes rotated by the bend angle. Doubling covers the
				// mirrored web, which sits at the same height and the same horizontal distance, so
				// no further shift is needed.
				CalcTrapez(abs_1_1, beamH, webH, (double)tWeb, outerFiberAngle, ref area, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zna, (PfLengthValue)webAverZ, (PfLengthValue)aver);
				inertiaIxx = (PfInertiaValue)((double)inertiaIxx * 2.0);
				inertiaIyy = (PfInertiaValue)((double)inertiaIyy * 2.0);
				inertiaIzz = (PfInertiaValue)((double)inertiaIzz * 2.0);
				area = (PfAreaValue)(2.0 * (double)area);
			}
			// Bottom flange trapezoid: the long side spans the flange width plus both outer corner
			// tangents, the short side is narrower by the web offset at each end, and it is
			// centred at tBot/2 on the axis.
			double trAbsDim = (double)tWeb / Math.Cos(ang) - (double)tBot * Math.Tan(ang);
			double trBDim = (double)wBot + 2.0 * (double)outR * Math.Tan(outerFiberAngle / 2);
			double trCDim = trBDim - 2.0 * trAbsDim;
			CalcTrapez(trAbsDim, trBDim, trCDim, (double)tBot, 0.0, ref area, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zna, (PfLengthValue)((double)tBot / 2.0), (PfLengthValue)0.0);
			// Top flange halves: long side wTop/2 plus the inner corner tangent, placed at plus
			// and minus x0 at mid-thickness, the first with no side offset and the second with
			// trAbsDim.
			trAbsDim = (double)tWeb / Math.Cos(ang) - (double)tTop * Math.Tan(ang);
			trBDim = (double)wTop / 2.0 + (double)innR * Math.Tan(outerFiberAngle / 2);
			trCDim = trBDim + trAbsDim;
			double x0 = (double)wBot / 2.0 + (double)outR * Math.Tan(outerFiberAngle / 2) + trBDim / 2.0 - (trCDim - trBDim) / 2.0;
			CalcTrapez(0.0, trBDim, trCDim, (double)tTop, 0.0, ref area, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zna, (PfLengthValue)((double)totH - (double)tTop / 2.0), (PfLengthValue)x0);
			CalcTrapez(trAbsDim, trBDim, trCDim, (double)tTop, 0.0, ref area, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zna, (PfLengthValue)((double)totH - (double)tTop / 2.0), (PfLengthValue)(-x0));
			// Inner top corners: arc centre innR below the top flange underside, at the web's
			// horizontal reach there plus the inner tangent length.
			double xDistCentreToAxis = (double)wBot / 2 + (double)outR * Math.Tan(outerFiberAngle / 2) + ((double)totH - (double)tTop) * Math.Tan(ang) + (double)innR * Math.Tan(outerFiberAngle / 2.0);
			// Across the eight corner calls the first flag is set for outer-radius corners, the
			// second for bottom ones and the third for the negative-x copy.
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)totH - (double)tTop - (double)innR, xDistCentreToAxis, (double)innR,
				outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, false, false);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)totH - (double)tTop - (double)innR, -xDistCentreToAxis, (double)innR,
				outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, false, true);
			// Inner bottom corners, centred innR above the top face of the bottom flange.
			xDistCentreToAxis = (double)wBot / 2 + (double)outR * Math.Tan(outerFiberAngle / 2) - ((double)tWeb / Math.Cos(ang) - (double)tBot * Math.Tan(ang)) - (double)innR * Math.Tan(outerFiberAngle / 2.0);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)tBot + (double)innR, xDistCentreToAxis, (double)innR, outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, true, false);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)tBot + (double)innR, -xDistCentreToAxis, (double)innR, outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, true, true);
			// Outer top corners, centred outR below the top face.
			xDistCentreToAxis = (double)wBot / 2 + 2.0 * (double)outR * Math.Tan(outerFiberAngle / 2) -
				(double)tWeb / Math.Cos(ang) + (double)totH * Math.Tan(ang);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)totH - (double)outR, xDistCentreToAxis, (double)outR, outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, false, false);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)totH - (double)outR, -xDistCentreToAxis, (double)outR, outerFiberAngle,
				ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, false, true);
			// Outer bottom corners, centred outR above the underside at the bottom flange ends.
			xDistCentreToAxis = (double)wBot / 2.0;
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)outR, xDistCentreToAxis, (double)outR, outerFiberAngle, ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, true, false);
			CommonCalculations.AddCorrugatedRadiAngleCorner((double)outR, -xDistCentreToAxis, (double)outR, outerFiberAngle, ref area, ref zna, (PfLengthValue)0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, true, true);
			// Static moments come after all pieces because snaY depends on the final zna.
			snaY = (PfSecModValue)GetStatMomYCorrBeam(zna, (double)wBot, (double)tBot, (double)tWeb, angle.ValueInRadians, (double)outR, (double)innR);
			snaZ = (PfSecModValue)GetStatMomZCorrBeam((double)totH, (double)totW, (double)wTop / 2, (double)tTop, (double)wBot / 2, (double)tBot, (double)tWeb, angle.ValueInRadians, (double)outR, (double)innR);
			// Shear area by I·t/S with both webs' horizontal thickness 2·tWeb/cos; a nonpositive
			// static moment falls back to two thirds of the area. Example: Iyy 1e6, tWeb 10 at 0
			// degrees and snaY 1e4 give 2000.
			if ((double)snaY > 0.0)
				shearAreaZ = (PfAreaValue)((double)inertiaIyy * (2.0 * (double)tWeb / Math.Cos(ang)) / (double)snaY);
			else
				shearAreaZ = (PfAreaValue)(2.0 * (double)area / 3.0);
			// Horizontal shear area uses tBot as the thickness cut at the vertical axis.
			if ((double)snaZ > 0.0)
				shearAreaY = (PfAreaValue)((double)inertiaIzz * (double)tBot / (double)snaZ);
			else
				shearAreaY = (PfAreaValue)(2.0 * (double)area / 3.0);
			// Ixx holds the width·d³/3 sums added by CalcTrapez; dividing by the largest plate
			// thickness gives wv, which stays 0 when every thickness is zero.
			double thickForIyy = Math.Max((double)tWeb, Math.Max((double)tBot, (double)tTop));
			if (!(thickForIyy > 0.0))
				return;
			wv = (PfSecModValue)((double)inertiaIxx / thickForIyy);
		}

		/// <summary>
		/// Adds one trapezoid with parallel sides bDim and cDim, depth dDim and side offset aDim to
		/// the running totals: its centroidal inertias are rotated by axisAngle, then shifted to
		/// the updated neutral axis.
		/// </summary>
		internal static void CalcTrapez(double aDim, double bDim, double cDim, double dDim, double axisAngle,
			ref PfAreaValue totArea, ref PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy,
			ref PfInertiaValue inertiaIzz, ref PfLengthValue zna, PfLengthValue zDist, PfLengthValue naYdist)
		{
			// Degenerate pieces, with both sides or the depth below 1e-9 or with sides summing to
			// zero, leave every total unchanged.
			if (Math.Abs(bDim) < 1E-9 && Math.Abs(cDim) < 1E-9 || Math.Abs(dDim) < 1E-9)
				return;
			double I1xx;
			// Example: b = c = 10 and d = 2 give area 20 and I1xx = 8/36·600/20 ≈ 6.67, the
			// rectangle value b·d³/12.
			double area = dDim * (bDim + cDim) / 2.0;
			if (Math.Abs(bDim + cDim) > 1E-9)
				I1xx = Math.Pow(dDim, 3.0) / 36.0 *
				       (Math.Pow(bDim, 2.0) + 4.0 * bDim * cDim + Math.Pow(cDim, 2.0)) / (bDim + cDim);
			else
				return;
			// aa is the centroidal inertia about the axis across the sides and absPuwer3 the
			// product of inertia; both depend on the offset aDim.
			double aa = Math.Pow(bDim, 4.0) + Math.Pow(cDim, 4.0) + 2.0 * bDim * cDim * (Math.Pow(bDim, 2.0) + Math.Pow(cDim, 2.0)) -
				            aDim * (Math.Pow(bDim, 3.0) + 3.0 * Math.Pow(bDim, 2.0) * cDim - 3.0 * bDim * Math.Pow(cDim, 2.0) - Math.Pow(cDim, 3.0)) +
				            Math.Pow(aDim, 2.0) * (Math.Pow(bDim, 2.0) + 4.0 * bDim * cDim + Math.Pow(cDim, 2.0));
			if (Math.Abs(aa) > 1E-9)
				aa = dDim / (36.0 * (bDim + cDim)) * aa;
			double absPuwer3 = cDim * (3.0 * Math.Pow(bDim, 2.0) - 3.0 * bDim * cDim - Math.Pow(cDim, 2.0)) + Math.Pow(bDim, 3.0) - aDim * (2.0 * Math.Pow(bDim, 2.0) + 8.0 * bDim * cDim + 2.0 * Math.Pow(cDim, 2.0));
			absPuwer3 = Math.Pow(dDim, 2.0) / (72.0 * (bDim + cDim)) * absPuwer3;
			// Rotation by axisAngle; I1zz follows because the sum of two perpendicular inertias
			// does not change under rotation.
			double I1yy = I1xx * Math.Pow(Math.Cos(axisAngle), 2.0) + aa * Math.Pow(Math.Sin(axisAngle), 2.0) - absPuwer3 * Math.Sin(2.0 * axisAngle);
			double I1zz = I1xx + aa - I1yy;
			// Mean width times d³/3, accumulated into Ixx.
			double INaxis = (bDim + cDim) / 2.0 * Math.Pow(dDim, 3.0) / 3.0;
			double previousArea = (double)totArea;
			// Running centroid: previous area 100 at zna 5 plus area 50 at zDist 20 gives 150 at
			// zna 10.
			totArea = (PfAreaValue)(previousArea + area);
			double zna_1 = (double)zna;
			zna = (PfLengthValue)((previousArea * zna_1 + area * (double)zDist) / (double)totArea);
			double d_c = (double)zDist - (double)zna;
			inertiaIxx = (PfInertiaValue)((double)inertiaIxx + INaxis);
			// Parallel-axis step for the new piece and for the previous total, whose inertia was
			// about the old axis: in the example 50·10² plus 100·5² is added on top of I1yy.
			inertiaIyy = (PfInertiaValue)((double)inertiaIyy + I1yy + Math.Pow(d_c, 2.0) * area + previousArea * Math.Pow((double)zna - zna_1, 2.0));
			// Izz is about the vertical axis, so only the horizontal offset naYdist is used and
			// the neutral axis shift plays no part.
			inertiaIzz = (PfInertiaValue)((double)inertiaIzz + I1zz + Math.Pow((double)naYdist, 2.0) * area);
		}

		/// <summary>
		/// First moment about zna of the material below it: the full bottom flange, two sloped webs
		/// and two bottom corners of mean radius, each area times its lever arm.
		/// </summary>
		internal static double GetStatMomYCorrBeam(PfLengthValue zna,
			double botFlangeWidth, double tBottomFlange, double tWeb,
			double webAngleInRadians,
			double outerCornerRadi, double innerCornerRadi)
		{
			double flBottomArea = tBottomFlange * botFlangeWidth * ((double)zna - tBottomFlange / 2.0);
			double R = (outerCornerRadi + innerCornerRadi) / 2.0;
			double botCornerLength = (Math.PI / 2 - webAngleInRadians) * R;
			double tAverage = (tBottomFlange + tWeb) / 2;
			// Web height from the bottom flange mid-plane up to zna, less the corner rise; the
			// web's slanted length is this over cos of the web angle, and its lever is half the
			// height.
			double webVerticalHeight = (double)zna - tBottomFlange / 2 - R * (1.0 - Math.Sin(webAngleInRadians));
			double webAverageDist = webVerticalHeight / 2.0;
			double topCornerZDist = (double)zna - tBottomFlange / 2 - R * (1.0 - Math.Cos((Math.PI / 2 - webAngleInRadians) / 2.0));
			return flBottomArea + 2.0 * (webAverageDist * tWeb * webVerticalHeight / Math.Cos(webAngleInRadians)) +
			       2.0 * topCornerZDist * tAverage * botCornerLength;
		}

		/// <summary>
		/// First moment about the vertical axis of one half section: half the bottom flange, one
		/// web, the two corners on that side and one top flange half, whose lever assumes its outer
		/// edge lies at totW/2.
		/// </summary>
		private static double GetStatMomZCorrBeam(double totH, double totW, double topHalfFlW, double topFlT,
			double botHalfFlangeWidth, double tBottomFlange,
			double tWeb, double webAngleInRadians, double outerCornerRadi, double innerCornerRadi)
		{
			// Corners use the mean of the two radii and the average of the bottom flange and web
			// thickness.
			double R = (outerCornerRadi + innerCornerRadi) / 2.0;
			double botCornerLength = (Math.PI / 2 - webAngleInRadians) * R;
			double tAverage = (tBottomFlange + tWeb) / 2;
			double webVerticalHeight = totH - (topFlT + tBottomFlange) / 2 - 2 * R * (1.0 - Math.Sin(webAngleInRadians));
			double webTotalHorizDist = totH * Math.Tan(webAngleInRadians) / 2 + botHalfFlangeWidth + R * Math.Tan(webAngleInRadians / 2.0);
			double botCornerHorizDist = botHalfFlangeWidth + R * Math.Sin(webAngleInRadians / 2.0);
			double topCornerHorizDist = totW - topHalfFlW - R * Math.Sin(webAngleInRadians / 2.0);
			return tBottomFlange * Math.Pow(botHalfFlangeWidth, 2.0) / 2.0 +
			       webTotalHorizDist * tWeb * webVerticalHeight / Math.Cos(webAngleInRadians) +
			       (botCornerHorizDist + topCornerHorizDist) * tAverage * botCornerLength +
			       topHalfFlW * topFlT * (totW / 2 - topHalfFlW / 2);
		}

		/// <summary>
		/// Vertical shear centre from flange and web first moments and Izz; the angle arrives in
		/// degrees and is converted in each trigonometric call. The result has zna subtracted, and
		/// an Izz within 1e-9 of zero yields 0.
		/// </summary>
		private static double BendCorrShearCenter(double hDim, double totW, double bup, double blo, double tuFl,
			double tlFl, double tWeb, double rout, double rin, double angle, double zna, double inertiaIzz)
		{
			// Centreline web height between the two flange mid-planes; webAbs below is its slanted
			// length.
			double hWeb = hDim - (tuFl + tlFl) / 2.0;
			double uFlBout = bup / 2 + (rout + rin) * Math.Tan(angle / 2.0 * Math.PI / 180.0) / 2.0;
			double webAbs = hWeb / Math.Cos(angle * Math.PI / 180.0);
			double sUpFlnom = uFlBout * tuFl * (totW / 2.0 - uFlBout / 2.0);
			double Xfl = totW / 2.0 - bup / 2.0 - (rout + rin) / 2.0 * Math.Tan(angle / 2.0 * Math.PI / 180.0);
			double xWeb = (blo / 2 + (rout + rin) / 2 * Math.Tan(angle / 2.0 * Math.PI / 180.0)) *
			              Math.Cos(angle * Math.PI / 180.0);
			double sUpFl = Math.Pow(uFlBout, 2.0) * totW * tuFl / 4.0 - tuFl * Math.Pow(uFlBout, 3.0) / 6.0;
			double sWeb = sUpFlnom * webAbs + Xfl * tWeb * Math.Pow(webAbs, 2.0) / 4.0 -
			              tWeb * Math.Sin(angle * Math.PI / 180.0) * Math.Pow(webAbs, 3.0) / 6.0;
			return Math.Abs(inertiaIzz) > 1E-09 ? (sUpFl * hWeb - sWeb * xWeb) / inertiaIzz - zna : 0.0;
		}

		#endregion
	}
	#endregion
}
