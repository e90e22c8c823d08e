/*
 * Computes cross-section properties of a stiffener profile from an outer contour and an optional
 * inner contour, each given as points joined by straight segments or circular arcs. BasicResults
 * copies the points into arrays and calls enclosed. enclosed walks each closed contour, splits
 * arcs into 50 chords with help from Circen and Vecang, and sums area and first and second moments
 * per chord through seg_prop. The inner contour's sums are subtracted as a hole, which gives the
 * area, the centroid and the inertias about the centroid. Further enclosed passes, clipped at the
 * centroid by segpnts, give the static moments and cut widths used for the shear areas, and
 * PaintAreaInMeterSquared gives the painted area per metre.
 */
namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations {
	using System;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

	internal static class CircumferenceCalc {
		#region constants
		/// <summary>
		/// Band below a level within which a point still counts as lying on or above it; used by
		/// segpnts and by the clipped integration in enclosed.
		/// </summary>
		private const double IsCloseToZeroTolerance = 1e-10;
		#endregion
		#region "Public methods"

		/// <summary>
		/// Returns null when the profile has no geometry, no outer points, or a null outer point
		/// array. Because the method can return null, the result is a reference type: when
		/// oProf.CalcProp is set, that same object is filled, so the profile's stored results are
		/// overwritten in place. If there are three or fewer outer points, or three or fewer
		/// integrated segments, every property is set to zero instead.
		/// </summary>
		internal static PropertiesForInternalUse BasicResults(StiffenerProfile oProf) {
			if (oProf.Geometry == null) return null;
			Int64 i;
			Int64 nrOutPnt = oProf.Geometry.NumberOfOuterPoints;
			Int64 nrINpnt = oProf.Geometry.NumberOfInnerPoints;
			if (nrOutPnt <= 0) return null;
			double[] x = new double[nrOutPnt];
			double[] y = new double[nrOutPnt];
			double[] radiusForPaintCalc = new double[nrOutPnt];
			double[] x1 = null;
			double[] y1 = null;
			double[] radius1 = null;

			// The inner contour is integrated only when it has more than three points; empty
			// arrays keep the later code free of null checks.
			if (nrINpnt > 0) {
				x1 = new double[nrINpnt];
				y1 = new double[nrINpnt];
				radius1 = new double[nrINpnt];
			}
			else {
				x1 = new double[0];
				y1 = new double[0];
				radius1 = new double[0];
			}

			if (oProf.Geometry == null) return null;
			// RadiusOfNextSegment belongs to the segment from this point to the next, so
			// radiusForPaintCalc[i] describes segment i to i+1, and the last entry describes the
			// closing segment back to point 0. A magnitude of 1e-6 or less means a straight
			// segment.
			PlottingPoint[] pp = oProf.Geometry.OuterCircumferencialPoints;
			if (pp == null) return null;
			for (i = 0; i < nrOutPnt; i++) {
				x[i] = pp[i].PosX;
				y[i] = pp[i].PosY;
				radiusForPaintCalc[i] = pp[i].RadiusOfNextSegment;
			}
			if (nrINpnt > 0) {
				pp = oProf.Geometry.InnerCircumferencialPoints;
				for (i = 0; i < nrINpnt; i++) {
					x1[i] = pp[i].PosX;
					y1[i] = pp[i].PosY;
					radius1[i] = pp[i].RadiusOfNextSegment;
				}
			}

			BasRes basTotal = new BasRes();
			BasRes basStiff = new BasRes();
			PropertiesForInternalUse oRes = new PropertiesForInternalUse(oProf);
			if (oProf.CalcProp != null) {
				oRes = oProf.CalcProp;
			}
			oRes.Ixx = new PfInertiaValue(0.0);  //As the calculations are done in Cartesian Coordinate, Ixx is zero
			oRes.Wx = new PfSecModValue(0.0);
			oRes.ShearCentreY = new PfLengthValue(0.0);
			oRes.ShearCentreZ = new PfLengthValue(0.0);
			oRes.ShearAreaY = new PfAreaValue(0.0);
			oRes.ShearAreaZ = new PfAreaValue(0.0);
			PfLengthValue tShear = new PfLengthValue(0.0);
			PfLengthValue tShearInner = new PfLengthValue(0.0);

			if (nrOutPnt > 3) {
				PfLengthValue Zlevel = new PfLengthValue(0.0);
				// First pass over the whole outer contour, with no clipping. basTotal receives
				// area Ax, first moments Sy (about z = 0) and Sz, and second moments about the
				// origin.
				enclosed(Zlevel, x, y, radiusForPaintCalc, ref basTotal);
				if (nrINpnt > 3) {
					enclosed(Zlevel, x1, y1, radius1, ref basStiff);
				}
				if (basTotal.NoSeg > 3) {
					// The inner contour is a hole, so its sums are subtracted before dividing.
					// Example: an outer contour with Ax 10 and Sy 30 and an inner one with Ax 4
					// and Sy 8 give area 6 and GravityCentreZ (30 - 8) / 6 = 3.67.
					oRes.CrossSectionArea = (PfAreaValue)(basTotal.Ax - basStiff.Ax);
					oRes.GravityCentreZ = (PfLengthValue)((basTotal.Sy - basStiff.Sy) / (basTotal.Ax - basStiff.Ax));
					oRes.GravityCentreY = (PfLengthValue)((basTotal.Sz - basStiff.Sz) / (basTotal.Ax - basStiff.Ax));
					// Each contour is shifted to the common centroid by the parallel-axis rule,
					// and the hole's shifted value is then subtracted. The net result is Iyy =
					// (Iyy_out - Iyy_in) - (A_out - A_in)·zg², and Izz and Iyz follow the same
					// pattern with yg.
					oRes.Iyy = (PfInertiaValue)(basTotal.Iyy - basTotal.Ax * oRes.GravityCentreZ * oRes.GravityCentreZ);
					oRes.Iyy = (PfInertiaValue)(oRes.Iyy - (basStiff.Iyy - basStiff.Ax * oRes.GravityCentreZ * oRes.GravityCentreZ));
					oRes.Izz = (PfInertiaValue)(basTotal.Izz - basTotal.Ax * oRes.GravityCentreY * oRes.GravityCentreY);
					oRes.Izz = (PfInertiaValue)(oRes.Izz - (basStiff.Izz - basStiff.Ax * oRes.GravityCentreY * oRes.GravityCentreY));
					oRes.Iyz = (PfInertiaValue)(basTotal.Iyz - basTotal.Ax * oRes.GravityCentreZ * oRes.GravityCentreY);
					oRes.Iyz = (PfInertiaValue)(oRes.Iyz - (basStiff.Iyz - basStiff.Ax * oRes.GravityCentreZ * oRes.GravityCentreY));
					SectMods(x, y, ref oRes);
					// Second pass, clipped at the centroid height: only material at or above
					// GravityCentreZ is integrated, with z measured from that level. Sy then
					// becomes the first moment of the upper part about the neutral axis, and
					// T4Ashear becomes the material width cut at that level. basTotal is reused
					// and is overwritten only if the clipped area is non-zero.
					enclosed(oRes.GravityCentreZ, x, y, radiusForPaintCalc, ref basTotal, AreaCalculationOption.CheckAboveZLevel);
					tShear = basTotal.T4Ashear;
					if (nrINpnt > 3)
					{
						enclosed(oRes.GravityCentreZ, x1, y1, radius1, ref basStiff, AreaCalculationOption.CheckAboveZLevel);
						tShearInner = basStiff.T4Ashear;
					}
					if (basTotal.NoSeg > 2) {
						oRes.StaticMomentAtNeutralAxisY = (PfSecModValue)(basTotal.Sy - basStiff.Sy);
						// The outer and hole sums can come out in either order, so the absolute
						// difference is kept.
						if (basTotal.Sy < basStiff.Sy) {
							oRes.StaticMomentAtNeutralAxisY = (PfSecModValue)(basStiff.Sy - basTotal.Sy);
						}
						// Elastic shear formula: the peak stress V·S/(I·t) corresponds to an
						// effective area I·t/S. Example: a solid 1 by 2 rectangle has I = 0.667, S
						// = 0.5 and t = 1, so ShearAreaZ = 1.333, which is two thirds of its area
						// of 2.
						oRes.ShearAreaZ = (PfAreaValue)(oRes.Iyy * (tShear - tShearInner) / oRes.StaticMomentAtNeutralAxisY);
						// A result larger than the full cross-section area is replaced by half of
						// that area.
						if (oRes.ShearAreaZ > oRes.CrossSectionArea) {
							oRes.ShearAreaZ = (PfAreaValue)(0.5 * oRes.CrossSectionArea);
						}
					}
					else {
						oRes.StaticMomentAtNeutralAxisY = (PfSecModValue)0.0;
						oRes.ShearAreaZ = (PfAreaValue)0.0;
					}
					// The other axis uses the same procedure, passing z as the horizontal and y as
					// the vertical coordinate and clipping at GravityCentreY. Swapping the axes
					// mirrors the contour and reverses its winding, so SwapRadius negates every
					// radius to keep each arc bulging to the same side. Straight parts need no
					// change because enclosed normalises the sign of the area. The Sy of this pass
					// is therefore the first moment about the vertical neutral axis.
					enclosed(oRes.GravityCentreY, y, x, SwapRadius(radiusForPaintCalc), ref basTotal, AreaCalculationOption.CheckAboveZLevel);
					tShear = basTotal.T4Ashear;
					if (nrINpnt > 3) {
						enclosed(oRes.GravityCentreY, y1, x1, SwapRadius(radius1), ref basStiff, AreaCalculationOption.CheckAboveZLevel);
						tShearInner = basStiff.T4Ashear;
					}
					if (basTotal.NoSeg > 2) {
						oRes.StaticMomentAtNeutralAxisZ = (PfSecModValue)(basTotal.Sy - basStiff.Sy);
						if (basTotal.Sy < basStiff.Sy) oRes.StaticMomentAtNeutralAxisZ = (PfSecModValue)(basStiff.Sy - basTotal.Sy);
						oRes.ShearAreaY = (PfAreaValue)(oRes.Izz * (tShear - tShearInner) / oRes.StaticMomentAtNeutralAxisZ);
						if (oRes.ShearAreaY > oRes.CrossSectionArea) {
							oRes.ShearAreaY = (PfAreaValue)(0.5 * oRes.CrossSectionArea);
						}
					}

					//***********Calculation of the CoGz and CoGy in spl system (if necessary)
					PfAngleValue angPlate = oProf.PlateSlopeAngleValue;
					// The centroid and inertias are rotated only when the plate slope exceeds half
					// a degree. For example, at 90 degrees the centroid (y, z) becomes (z, -y).
					if (Math.Abs(angPlate.ValueInDegrees) > 0.5) {
						// Corrosion additios are already taken into account.
						PfLengthValue gcYspl = oRes.GravityCentreY;
						PfLengthValue gcZspl = oRes.GravityCentreZ;
						oRes.GravityCentreY = (PfLengthValue)(gcYspl * Math.Cos(angPlate) + gcZspl * Math.Sin(angPlate));
						oRes.GravityCentreZ = (PfLengthValue)(gcZspl * Math.Cos(angPlate) - gcYspl * Math.Sin(angPlate));
						// Temporaries are needed because C# cannot pass properties as ref
						// arguments.
						PfInertiaValue tmpMyy = oRes.Iyy;
						PfInertiaValue tmpMzz = oRes.Izz;
						PfInertiaValue tmpMyz = oRes.Iyz;
						CommonCalculations.RotateAxes(angPlate, ref tmpMyy, ref tmpMzz, ref tmpMyz, gcYspl, gcZspl, ref gcYspl, ref gcZspl);
						oRes.Iyy = tmpMyy;
						oRes.Izz = tmpMzz;
						oRes.Iyz = tmpMyz;
					}

					// Paint area uses the outer contour only, with the plate's net thickness and
					// the web thickness minus its corrosion addition.
					double tmpPaint = PaintAreaInMeterSquared(x, y, radiusForPaintCalc, oProf.PlateNettoThickness.Amount, (oProf.Dimension.WebThickness - oProf.CorrosionAdditionWeb).Amount);
					oRes.PaintAreaPerMeter = new PfAreaValue(tmpPaint);
				}
				else {
					// Three or fewer integrated segments: every property is zeroed.
					oRes.CrossSectionArea = new PfAreaValue(0.0);
					oRes.GravityCentreZ = new PfLengthValue(0.0);
					oRes.GravityCentreY = new PfLengthValue(0.0);
					oRes.Ixx = new PfInertiaValue(0.0);
					oRes.Iyy = new PfInertiaValue(0.0);
					oRes.Izz = new PfInertiaValue(0.0);
					oRes.Iyz = new PfInertiaValue(0.0);
					oRes.Wx = new PfSecModValue(0.0);
					oRes.StaticMomentAtNeutralAxisY = new PfSecModValue(0.0);
					oRes.StaticMomentAtNeutralAxisZ = new PfSecModValue(0.0);
					oRes.ShearAreaY = new PfAreaValue(0.0);
					oRes.ShearAreaZ = new PfAreaValue(0.0);
					oRes.ShearCentreY = new PfLengthValue(0.0);
					oRes.ShearCentreZ = new PfLengthValue(0.0);
				}
			}
			else {
				// An outer contour of three points or fewer is not integrated, and every property
				// is zeroed.
				oRes.CrossSectionArea = new PfAreaValue(0.0);
				oRes.GravityCentreZ = new PfLengthValue(0.0);
				oRes.GravityCentreY = new PfLengthValue(0.0);
				oRes.Ixx = new PfInertiaValue(0.0);
				oRes.Iyy = new PfInertiaValue(0.0);
				oRes.Izz = new PfInertiaValue(0.0);
				oRes.Iyz = new PfInertiaValue(0.0);
				oRes.Wx = new PfSecModValue(0.0);
				oRes.StaticMomentAtNeutralAxisY = new PfSecModValue(0.0);
				oRes.StaticMomentAtNeutralAxisZ = new PfSecModValue(0.0);
				oRes.ShearAreaY = new PfAreaValue(0.0);
				oRes.ShearAreaZ = new PfAreaValue(0.0);
				oRes.ShearCentreY = new PfLengthValue(0.0);
				oRes.ShearCentreZ = new PfLengthValue(0.0);
			}

			return oRes;
		}
		#endregion
		#region "Private methods"

		/// <summary>
		/// Returns a copy with every radius negated, so {2, 0, -1} becomes {-2, 0, 1}. Null or
		/// empty input returns null, which enclosed treats as all straight segments.
		/// </summary>
		private static double[] SwapRadius(double[] mRadius) {
			if (mRadius == null || mRadius.Length == 0)
				return null;

			double[] oRad = new double[mRadius.GetUpperBound(0) + 1];

			for (int i = 0; i <= mRadius.GetUpperBound(0); i++) {
				oRad[i] = -mRadius[i];
			}

			return oRad;
		}
		/// <summary>
		/// For each outer point, the offsets ag and ap from the centroid give the
		/// unsymmetric-bending modulus (Iyy·Izz - Iyz²) / (ap·Izz - ag·Iyz); points where the
		/// denominator is zero are skipped. With Iyz = 0 this reduces to Iyy / ap; for example, Iyy
		/// = Izz = 10 and ap = 2 give 100 / 20 = 5.
		/// </summary>
		private static void SectMods(double[] Y, double[] z, ref PropertiesForInternalUse mRes) {

			PfLengthValue ag = new PfLengthValue(0.0);

			PfLengthValue ap = new PfLengthValue(0.0);

			double Zaux = mRes.Iyy * mRes.Izz - mRes.Iyz * mRes.Iyz;

			PfSecModValue Wymin = new PfSecModValue(0.0);

			PfSecModValue Wypmax = new PfSecModValue(0.0);

			PfSecModValue Wzmin = new PfSecModValue(0.0);

			PfSecModValue Wzpmax = new PfSecModValue(0.0);


			long i, lb;
			PfSecModValue Wz;
			PfSecModValue Wy;
			lb = Y.GetLowerBound(0);
			try {
				for (i = lb; i <= Y.GetUpperBound(0); i++) {
					ag = (PfLengthValue)(Y[i] - mRes.GravityCentreY);
					ap = (PfLengthValue)(z[i] - mRes.GravityCentreZ);

					if (ap * mRes.Izz != ag * mRes.Iyz) {
						Wy = (PfSecModValue)Math.Abs(Zaux / (ap * mRes.Izz - ag * mRes.Iyz));
						if (ap >= 0) {
							if (Wy < Wypmax) {
								Wypmax = Wy;
							}
						}
						else {
							if (Wy < Wymin) {
								Wymin = Wy;
							}
						}
					}


					if (ag * mRes.Iyy != ap * mRes.Iyz) {
						Wz = (PfSecModValue)Math.Abs(Zaux / (ag * mRes.Iyy - ap * mRes.Iyz));
						if (ag >= 0) {
							if (Wz < Wzpmax) {
								Wzpmax = Wz;
							}
							else if (Wz < Wzmin) {
								Wzmin = Wz;
							}
						}
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// Integrates the whole contour without clipping, so Zlevel has no effect on the sums.
		/// </summary>
		private static void enclosed(PfLengthValue Zlevel, double[] Y, double[] z, double[] radius, ref BasRes res) {
			enclosed(Zlevel, Y, z, radius, ref res, AreaCalculationOption.CheckWhole);
		}

		/// <summary>
		/// Walks the closed contour one segment at a time, including the closing segment from the
		/// last point back to the first, and sums area, first moments and second moments about the
		/// origin through seg_prop. Arcs are replaced by 50 chords, and straight segments are added
		/// directly. In CheckAboveZLevel mode each piece is first clipped by segpnts, so only the
		/// part at or above Zlevel counts, and the crossings of the level are tracked to measure
		/// the cut width. res is written only when the summed area is non-zero.
		/// </summary>
		private static void enclosed(PfLengthValue Zlevel, double[] Y, double[] z, double[] radius, ref BasRes res, AreaCalculationOption checkAreaOption) {
			const double TOLR = 1.0e-6;
			const double EPS = 1.0e-6;
			long count = 0;
			PfAreaValue Arsty = new PfAreaValue(0.0);
			PfSecModValue StatMomY = new PfSecModValue(0.0);
			PfSecModValue StatMomZ = new PfSecModValue(0.0);
			PfInertiaValue Iyy = new PfInertiaValue(0.0);
			PfInertiaValue Izz = new PfInertiaValue(0.0);
			PfInertiaValue Iyz = new PfInertiaValue(0.0);
			double sgn;
			long i1, i;
			PfLengthValue pY1;
			PfLengthValue pY2;
			PfLengthValue pz1;
			PfLengthValue pz2;
			PfLengthValue rad;
			PfLengthValue Xc, Yc;
			PfAngleValue angi1, angi2;
			PfLengthValue plus2zero = new PfLengthValue(0.0);  // First crossing from below to above the Z level.
			PfLengthValue minus2zero = new PfLengthValue(0.0);  // First crossing from above to below the Z level.
			long intersected = 0;
			long rightCount = 0;
			long leftCount = 0;
			bool segmentAdded = false;
			PfLengthValue plusToZeroLevelFirst = new PfLengthValue(0.0);
			PfLengthValue minusToZeroLevelAllowed = new PfLengthValue(0.0);
			bool intersectionOccured = false;
			PlottingPoint prevPoint = null;
			PlottingPoint currPoint = null;

			PfLengthValue ys1 = new PfLengthValue(0.0);
			PfLengthValue zs1 = new PfLengthValue(0.0);
			PfLengthValue ys2 = new PfLengthValue(0.0);
			PfLengthValue zs2 = new PfLengthValue(0.0);
			PfLengthValue yLeftFirst = new PfLengthValue(0.0);
			PfLengthValue yRightFirst = new PfLengthValue(0.0);

			Arsty = (PfAreaValue)0.0;
			StatMomY = (PfSecModValue)0.0;
			StatMomZ = (PfSecModValue)0.0;
			Iyy = (PfInertiaValue)0.0;
			Izz = (PfInertiaValue)0.0;
			Iyz = (PfInertiaValue)0.0;
			count = 0;
			i1 = 0;
			intersected = 0;
			intersectionOccured = false;
			i = 0;
			// The loop runs up to and including this index; its last step handles the closing
			// segment.
			long iCountDiff = Y.GetUpperBound(0) - Y.GetLowerBound(0);

			for (i = Y.GetLowerBound(0); i <= iCountDiff; i++) {
				// i1 holds the crossing code left by the previous segment, so a crossing reported
				// again at a shared vertex on the level is not counted twice.
				i1 = intersected;
				if (i < iCountDiff) {
					pY1 = new PfLengthValue(Y[i]);
					pY2 = new PfLengthValue(Y[i + 1]);
					pz1 = new PfLengthValue(z[i]);
					pz2 = new PfLengthValue(z[i + 1]);
					if (radius != null) {
						rad = new PfLengthValue(radius[i]);
					}
					else {
						rad = new PfLengthValue(0);
					}
				}
				else {
					pY1 = new PfLengthValue(Y[iCountDiff]);
					pY2 = new PfLengthValue(Y[Y.GetLowerBound(0)]);
					pz1 = new PfLengthValue(z[iCountDiff]);
					pz2 = new PfLengthValue(z[Y.GetLowerBound(0)]);
					if (radius != null) {
						rad = new PfLengthValue(radius[iCountDiff]);
					}
					else {
						rad = new PfLengthValue(0);
					}
					// When the closing segment lies wholly below the level, the clipped region is
					// instead closed by a straight line from the last clipped end back to the
					// first clipped start. The stored points hold z + Zlevel, so clipping them
					// again restores values relative to the level.
					if (checkAreaOption == AreaCalculationOption.CheckAboveZLevel &&
						pz1 < Zlevel && pz2 < Zlevel && prevPoint != null) {
						pY1 = new PfLengthValue(currPoint.PosX);
						pY2 = new PfLengthValue(prevPoint.PosX);
						pz1 = new PfLengthValue(currPoint.PosY);
						pz2 = new PfLengthValue(prevPoint.PosY);
						rad = new PfLengthValue(0);
					}

				}
				if (Math.Abs(rad) > TOLR) {
					bool sign;
					sign = true;
					// A negative radius selects the other sweep direction; only the magnitude is
					// used for geometry.
					if (rad < 0.0) {
						sign = false;
						rad = (PfLengthValue)(-rad);
					}
					// The arc centre is found first, then the polar angles of both end points
					// about it, measured counterclockwise from the positive horizontal axis
					// because the reference point sits one radius along that axis.
					Circen(pY1, pz1, pY2, pz2, rad, sign, out Xc, out Yc);
					Vecang((PfLengthValue)(Xc + rad), Yc, Xc, Yc, pY1, pz1, out angi1);
					Vecang((PfLengthValue)(Xc + rad), Yc, Xc, Yc, pY2, pz2, out angi2);
					if (Math.Abs(angi1 - angi2) > EPS) {
						// The sweep direction is set here: with a negative radius the angle must
						// rise from angi1 to angi2, with a positive one it must fall, so one end
						// is shifted by 2π when needed. Example: a positive radius with angi1 =
						// 0.5 and angi2 = 1.0 gives angi2 = 1.0 - 2π, a clockwise sweep of about
						// 5.78 rad.
						if (!sign && angi1 > angi2) angi1 = (PfAngleValue)(angi1 - 2.0 * Math.PI);
						if (sign && angi1 < angi2) angi2 = (PfAngleValue)(angi2 - 2.0 * Math.PI);
						// Each of the 50 steps advances by beta, and the chord from the previous
						// point is integrated at every step. The 50th point lands on the segment's
						// end point, up to rounding.
						double beta = (angi2 - angi1) / 50.0;
						double ang = angi1 + beta;
						PfLengthValue oYStart = pY1;
						PfLengthValue oZStart = pz1;
						for (int j1 = 1; j1 <= 50; j1++) {
							double yAuxiliaryOfBox = Xc + rad * Math.Cos(ang);
							double zAuxiliaryOfBox = Yc + rad * Math.Sin(ang);
							if (checkAreaOption == AreaCalculationOption.CheckAboveZLevel) {
								intersected = 0;
								// Chords lying wholly below the level, beyond the tolerance, are
								// skipped; the others are clipped by segpnts, which returns z
								// relative to Zlevel.
								if (oZStart >= Zlevel - IsCloseToZeroTolerance || zAuxiliaryOfBox >= Zlevel - IsCloseToZeroTolerance) {
									segpnts(Zlevel, oYStart, oZStart, (PfLengthValue)yAuxiliaryOfBox, (PfLengthValue)zAuxiliaryOfBox, ref ys1, ref zs1, ref ys2, ref zs2, ref intersected);
									// prevPoint keeps the first clipped start and currPoint the
									// latest clipped end, both shifted back to absolute z, so the
									// region can be closed at the last segment.
									if (prevPoint == null) {
										prevPoint = new PlottingPoint((double)ys1, (double)zs1 + Zlevel, (double)rad);
									}
									currPoint = new PlottingPoint((double)ys2, (double)zs2 + Zlevel, (double)rad);
									// A downward crossing (code -1) marks where the contour leaves
									// the upper region. If an upward crossing came before it, the
									// distance from that crossing is added to
									// plusToZeroLevelFirst. intersectionOccured records whether
									// the first crossing seen was downward.
									if (intersected < 0 && intersected != i1) {
										yLeftFirst = ys2;
										if (rightCount == 0) { intersectionOccured = true; }
										if (leftCount == 0) { minus2zero = yLeftFirst; }
										leftCount = leftCount + 1;
										if (rightCount > 0) {
											plusToZeroLevelFirst = (PfLengthValue)(plusToZeroLevelFirst + (yLeftFirst - yRightFirst));
										}
									}

									// An upward crossing (code +1) marks where the contour
									// re-enters the upper region. After an earlier downward
									// crossing, a segment joining the stored downward crossing to
									// this point is integrated, and the distance between the two
									// is added to minusToZeroLevelAllowed.
									if (intersected > 0 && intersected != i1) {
										yRightFirst = ys1;
										if (leftCount == 0) { intersectionOccured = false; }
										if (rightCount == 0) { plus2zero = yRightFirst; }
										rightCount = rightCount + 1;
										if (leftCount > 0) {
											seg_prop(yLeftFirst, Zlevel, ys1, zs1, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
											minusToZeroLevelAllowed = (PfLengthValue)(minusToZeroLevelAllowed + (yRightFirst - yLeftFirst));
										}
									}
									seg_prop(ys1, zs1, ys2, zs2, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
									segmentAdded = true;
								}
							}
							else {
								seg_prop(oYStart, oZStart, (PfLengthValue)yAuxiliaryOfBox, (PfLengthValue)zAuxiliaryOfBox, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
							}
							oYStart = (PfLengthValue)yAuxiliaryOfBox;
							oZStart = (PfLengthValue)zAuxiliaryOfBox;
							ang = ang + beta;
						}

					}
					// Every arc counts as one segment, whether or not any of its chords lay above
					// the level.
					count = count + 1;
				}
				else {
					// Cut Line
					if (checkAreaOption == AreaCalculationOption.CheckAboveZLevel) {
						intersected = 0;
						// Same clipping and crossing bookkeeping as for arc chords, applied to the
						// whole straight segment.
						if (pz1 >= Zlevel - IsCloseToZeroTolerance || pz2 >= Zlevel - IsCloseToZeroTolerance) {
							segpnts(Zlevel, pY1, pz1, pY2, pz2, ref ys1, ref zs1, ref ys2, ref zs2, ref intersected);
							if (prevPoint == null) {
								prevPoint = new PlottingPoint((double)ys1, (double)zs1 + Zlevel, (double)rad);
							}
							currPoint = new PlottingPoint((double)ys2, (double)zs2 + Zlevel, (double)rad);
							if (intersected < 0 && intersected != i1) {
								yLeftFirst = ys2;
								if (rightCount == 0) { intersectionOccured = true; }
								if (leftCount == 0) { minus2zero = yLeftFirst; }
								leftCount = leftCount + 1;
								if (rightCount > 0) {
									plusToZeroLevelFirst = (PfLengthValue)(plusToZeroLevelFirst + (yLeftFirst - yRightFirst));
								}
							}
							if (intersected > 0 && intersected != i1) {
								yRightFirst = ys1;
								if (leftCount == 0) { intersectionOccured = false; }
								if (rightCount == 0) { plus2zero = yRightFirst; }
								rightCount = rightCount + 1;
								if (leftCount > 0) {
									seg_prop(yLeftFirst, Zlevel, ys1, zs1, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
									minusToZeroLevelAllowed = (PfLengthValue)(minusToZeroLevelAllowed + (yRightFirst - yLeftFirst));
								}
							}
							seg_prop(ys1, zs1, ys2, zs2, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
							segmentAdded = true;
						}
					}
					else {
						seg_prop(pY1, pz1, pY2, pz2, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
						segmentAdded = true;
					}
					// Straight segments are counted only when they were integrated, that is, when
					// not wholly below the level.
					if (segmentAdded) {
						count++;
					}
					segmentAdded = false;
				}
			}
			// If the last segment crossed downward, a segment along the level from that crossing
			// to the stored upward crossing is added to close the region.
			if (intersected < 0) {
				seg_prop(yLeftFirst, (PfLengthValue)0.0, yRightFirst, (PfLengthValue)0.0, ref Arsty, ref StatMomY, ref StatMomZ, ref Iyy, ref Izz, ref Iyz);
			}
			// Change Y-coordinates if stuff which are under N.A. Level is also taken into account.
			if (checkAreaOption == AreaCalculationOption.CheckAboveZLevel) {
				// The wrap-around distance between the last crossing and the first is added to the
				// sum it belongs to, chosen by whether the first crossing was downward.
				if (intersectionOccured) {
					// When completed, the integral will start from right to right-left
					plusToZeroLevelFirst = (PfLengthValue)(plusToZeroLevelFirst + (minus2zero - yRightFirst));
				}
				else {
					// Starting form left to lelf-right
					minusToZeroLevelAllowed = (PfLengthValue)(minusToZeroLevelAllowed + (plus2zero - yLeftFirst));
				}
			}
			// Multiplying by the sign makes every sum independent of winding: a counterclockwise
			// contour gives a positive area, a clockwise one a negative area, and both end up
			// positive.
			if (Math.Abs(Arsty) > 0.0) {
				sgn = Math.Sign(Arsty);
				res.Ax = (PfAreaValue)(Arsty * sgn);
				res.Sy = (PfSecModValue)(StatMomY * sgn);
				res.Sz = (PfSecModValue)(StatMomZ * sgn);
				// Centroid of this contour alone. For the unit square, NaZ = 0.5 / 1 = 0.5.
				res.NaZ = (PfLengthValue)(res.Sy / res.Ax);
				res.NaY = (PfLengthValue)(res.Sz / res.Ax);
				res.Iyy = (PfInertiaValue)(Iyy * sgn);
				res.Izz = (PfInertiaValue)(Izz * sgn);
				res.Iyz = (PfInertiaValue)(Iyz * sgn);
				res.Ip = (PfInertiaValue)(res.Iyy + res.Izz);
				res.IyNa = (PfInertiaValue)(res.Iyy - res.Ax * res.NaZ * res.NaZ);
				res.IzNa = (PfInertiaValue)(res.Izz - res.Ax * res.NaY * res.NaY);
				res.IyzNa = (PfInertiaValue)(res.Iyz - res.Ax * res.NaZ * res.NaY);
				res.IpNa = (PfInertiaValue)(res.IyNa + res.IzNa);
				// Principal moments about this contour's centroid: (Iy + Iz) / 2 ± sqrt(((Iy - Iz)
				// / 2)² + Iyz²). For example, Iy = 2, Iz = 1 and Iyz = 0 give I1 = 2 and I2 = 1.
				res.I1 = (PfInertiaValue)((res.IyNa + res.IzNa) / 2.0 + Math.Sqrt(Math.Pow(res.IyNa - res.IzNa, 2) / 4.0 + res.IyzNa * res.IyzNa));
				res.I2 = (PfInertiaValue)((res.IyNa + res.IzNa) / 2.0 - Math.Sqrt((res.IyNa - res.IzNa) * (res.IyNa - res.IzNa) / 4.0 + res.IyzNa * res.IyzNa));
				// The principal angle is converted to degrees, since 4·atan(1) is π. Equal Iy and
				// Iz would divide by zero, so the angle is set to 0 in that case.
				if (res.IyNa != res.IzNa) {
					res.AngDeg = (PfAngleValue)(0.5 * Math.Atan(2.00 * res.IyzNa / (res.IzNa - res.IyNa)) * 180.00 / (4.00 * Math.Atan(1.00)));
				}
				else {
					res.AngDeg = (PfAngleValue)0.0;
				}
				res.NoSeg = count;
				// T4Ashear is the smaller magnitude of the two crossing-distance sums. A rectangle
				// of width b walked counterclockwise from its lower left corner and cut once ends
				// with plusToZeroLevelFirst = -b and minusToZeroLevelAllowed = b, giving b.
				if (Math.Abs(plusToZeroLevelFirst) < Math.Abs(minusToZeroLevelAllowed)) {
					res.T4Ashear = (PfLengthValue)Math.Abs(plusToZeroLevelFirst);
				}
				else {
					res.T4Ashear = (PfLengthValue)Math.Abs(minusToZeroLevelAllowed);
				}
			}
		}

		/// <summary>
		/// Adds one directed segment's boundary-integral terms, which are exact for straight edges:
		/// the area term (Y1 - Y2)(z1 + z2) / 2, the first moments about z = 0 and y = 0, and the
		/// second moments. For the counterclockwise unit square (0,0), (1,0), (1,1), (0,1), only
		/// the top edge contributes, giving area 1 and Sy 0.5.
		/// </summary>
		private static void seg_prop(PfLengthValue Y1, PfLengthValue z1, PfLengthValue Y2, PfLengthValue z2, ref PfAreaValue Ar, ref PfSecModValue Sy, ref PfSecModValue Sz, ref PfInertiaValue Iy, ref PfInertiaValue Iz, ref PfInertiaValue Iyz) {
			try {
				Ar = (PfAreaValue)(Ar + (Y1 - Y2) * (z1 + z2) / 2.0);
				Sy = (PfSecModValue)(Sy + new PfSecModValue((Y1 - Y2) * (z1 * z1 + z1 * z2 + z2 * z2) / 6.0));
				Sz = (PfSecModValue)(Sz + new PfSecModValue((Y1 - Y2) * (2.0 * Y2 * z2 + z1 * Y2 + Y1 * z2 + 2.0 * Y1 * z1) / 6.0));
				Iy = (PfInertiaValue)(Iy + new PfInertiaValue((Y1 - Y2) * (z1 + z2) * (z1 * z1 + z2 * z2) / 12.0));
				Iz = (PfInertiaValue)(Iz + new PfInertiaValue((Y1 - Y2) * (3.0 * Y2 * Y2 * z2 + Y2 * Y2 * z1 + 2.0 * Y1 * Y2 * z2 + 2.0 * Y1 * Y2 * z1 + Y1 * Y1 * z2 + 3.0 * Y1 * Y1 * z1) / 12.0));
				Iyz = (PfInertiaValue)(Iyz + new PfInertiaValue((Y1 - Y2) * (3.0 * Y2 * z2 * z2 + 2.0 * z1 * Y2 * z2 + z1 * z1 * Y2 + Y1 * z2 * z2 + 3.0 * Y1 * z1 * z1 + 2.0 * Y1 * z1 * z2) / 24.0));
			}
			catch (Exception) {

				throw;
			}

		}

		/// <summary>
		/// Clips a segment to its part at or above Zlevel and returns the end points in ys1, zs1,
		/// ys2, zs2, with z relative to the level. iDir is -1 for a crossing going down, +1 for one
		/// coming up, and 0 otherwise. A straddling segment is cut at the linearly interpolated
		/// crossing: (0, 2) to (4, -2) at level 0 crosses at y = (2·4 - 0) / 4 = 2, giving (0, 2)
		/// to (2, 0) with iDir -1.
		/// </summary>
		private static void segpnts(PfLengthValue Zlevel,
		PfLengthValue Y1, PfLengthValue z1, PfLengthValue Y2, PfLengthValue z2,
			ref PfLengthValue ys1, ref PfLengthValue zs1,
		ref PfLengthValue ys2, ref PfLengthValue zs2, ref long iDir) {

			iDir = 0;

			if (z1 + IsCloseToZeroTolerance >= Zlevel || z2 + IsCloseToZeroTolerance >= Zlevel) {
				zs1 = (PfLengthValue)(z1 - Zlevel);
				zs2 = (PfLengthValue)(z2 - Zlevel);
				if (zs1 * zs2 < 0.0) {
					PfLengthValue y2zs = (PfLengthValue)((zs1 * Y2 - Y1 * zs2) / (zs1 - zs2));
					if (zs1 > 0.0) {
						iDir = -1;
						ys1 = Y1;
						ys2 = y2zs;
						zs2 = new PfLengthValue(0.0);
					}
					else {
						iDir = 1;
						ys1 = y2zs;
						zs1 = new PfLengthValue(0.0);
						ys2 = Y2;
					}
				}
				else {
					ys1 = Y1;
					ys2 = Y2;
					// When neither end is above the level, the z values are zeroed so the segment
					// adds no area; starting on the level counts as a downward crossing.
					if (zs1 + zs2 < 0.0) { //                   Both points are not in between
						if (Math.Abs(zs1) <= IsCloseToZeroTolerance) {
							iDir = -1;
						}
						zs1 = new PfLengthValue(0.0);
						zs2 = new PfLengthValue(0.0);
					}
					else {
						// Starting on the level and rising counts as an upward crossing.
						if (Math.Abs(zs1) <= IsCloseToZeroTolerance && Math.Abs(zs2) > IsCloseToZeroTolerance) {
							iDir = 1;
						}
					}
				}
			}
			else {
				// A segment wholly below the level gets zero z values, so seg_prop adds nothing
				// for it.
				ys1 = Y1;
				ys2 = Y2;
				zs1 = new PfLengthValue(0.0);
				zs2 = new PfLengthValue(0.0);
			}
		}
		#region "Circle Calculations"

		/// <summary>
		/// Finds the centre of a circle of radius |R| through both points. thetaPl is the chord
		/// direction in [0, 2π), and the centre lies at angle acos(chord / 2R) from it, stepped
		/// from point 1, or backwards from point 2 when the flag is true, which mirrors it across
		/// the chord. Example: (0,0) to (2,0) with R = 2 gives (1, 1.732), or (1, -1.732) with the
		/// flag set.
		/// </summary>
		private static void Circen(PfLengthValue X1, PfLengthValue Y1, PfLengthValue X2, PfLengthValue Y2, PfLengthValue R, bool bIsCounterClockWise, out PfLengthValue Xc, out PfLengthValue Yc) {
			//Se side 113 i Red Book

			PfLengthValue bDist2 = new PfLengthValue(0.0);
			PfAngleValue oAngle = new PfAngleValue(0.0);

			Xc = bDist2;
			Yc = bDist2;

			PfAngleValue oAngleThetaPl = oAngle;
			PfAngleValue oAngleThetaC = oAngle;
			PfLengthValue oPlateLength = new PfLengthValue(Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1)));

			if (oPlateLength > bDist2) {
				if ((X2 - X1) / oPlateLength > 1.0) {
					oAngleThetaPl = oAngle;
				}
				else {
					if ((X2 - X1) / oPlateLength < -1.0) {
						oAngleThetaPl = (PfAngleValue)Math.PI;
					}
					else {
						oAngleThetaPl = new PfAngleValue(Math.Acos((X2 - X1) / oPlateLength));
					}
				}
			}

			if (Y2 < Y1) {
				oAngleThetaPl = (PfAngleValue)(2.0 * Math.PI - oAngleThetaPl);
			}

			double signOfCircle = (double)R / Math.Abs((double)R);

			// The centre is taken from the chord only when the chord is shorter than the diameter.
			if (0.5 * oPlateLength / Math.Abs((double)R) < 1.0) {
				oAngleThetaC = (PfAngleValue)(oAngleThetaPl + new PfAngleValue(Math.Acos(0.50 * oPlateLength / Math.Abs((double)R) * signOfCircle)));
				Xc = (PfLengthValue)(X1 + Math.Abs((double)R) * Math.Cos((double)oAngleThetaC));
				Yc = (PfLengthValue)(Y1 + Math.Abs((double)R) * Math.Sin((double)oAngleThetaC));
			}

			if (bIsCounterClockWise) {
				Xc = (PfLengthValue)(X2 - Math.Abs((double)R) * Math.Cos((double)oAngleThetaC));
				Yc = (PfLengthValue)(Y2 - Math.Abs((double)R) * Math.Sin((double)oAngleThetaC));
			}

		}

		private static void Cirdat(PfLengthValue X1, PfLengthValue Y1, PfLengthValue X2, PfLengthValue Y2, PfLengthValue Xc, PfLengthValue Yc,
			PfLengthValue R, PfLengthValue Tpl, out PfLengthValue Bpl, out PfAreaValue area, out PfLengthValue Xcg,
			out PfLengthValue Ycg, out PfSecModValue Smx, out PfSecModValue Smy, out PfInertiaValue Aix,
			out PfInertiaValue Aiy, out PfInertiaValue Aixy) {

			//************ See page 120 in the Red Book.

			PfLengthValue Dist1 = new PfLengthValue(0.0);
			PfLengthValue Dist2 = new PfLengthValue(1.0e-13);
			PfInertiaValue DEFAULT_INERTIA = new PfInertiaValue(0.0);
			PfLengthValue DEFAULT_LENGTH = new PfLengthValue(1.0e+13);
			PfAngleValue pAngle = new PfAngleValue(IsCloseToZeroTolerance);

			PfAngleValue AngleTheta;
			PfAngleValue theta;
			PfInertiaValue Izz = DEFAULT_INERTIA;
			PfInertiaValue Iyy = DEFAULT_INERTIA;
			PfInertiaValue Ixy = DEFAULT_INERTIA;
			PfInertiaValue Izz1;
			PfInertiaValue Iyy1;
			bool bReturn = true;
			PfAngleValue startXaxisAngle = (PfAngleValue)0.0;

			Bpl = Dist1;
			Xcg = X1;
			Ycg = Y1;

			if (X1 == X2 && Y1 == Y2) {
				bReturn = false;
			}
			else {
				double absRadius = Math.Abs((double)R);
				//We begin by calculating stuff for a circle arc
				if (absRadius < DEFAULT_LENGTH && absRadius > Dist2) {
					//The cord length (Bpl) is given by the end points and the arc radius R.
					Vecang(X1, Y1, Xc, Yc, X2, Y2, out theta);
					theta = (PfAngleValue)(0.5 * theta);
					if (theta > pAngle) {
						double Rsintheta = Math.Sin((double)theta);
						double Rcostheta = Math.Cos((double)theta);
						Vecang((PfLengthValue)(X2 + 0.10), Y2, X2, Y2, X1, Y1, out startXaxisAngle);
						Bpl = (PfLengthValue)(absRadius * (double)theta * 2.0);
						double area_sgm = absRadius * Rsintheta / (double)theta;
						Xcg = (PfLengthValue)(Xc + area_sgm * Math.Cos(startXaxisAngle + 0.5 * Math.PI));
						Ycg = (PfLengthValue)(Yc + area_sgm * Math.Sin(startXaxisAngle + 0.5 * Math.PI));
						Iyy = (PfInertiaValue)(absRadius * absRadius * absRadius * (double)Tpl * ((double)theta + Rsintheta * Rcostheta - 2.0 * Rsintheta * Rsintheta / (double)theta));
						Izz = (PfInertiaValue)(absRadius * absRadius * absRadius * (double)Tpl * ((double)theta - Rsintheta * Rcostheta));
					}
					else {
						bReturn = false;
					}
				}
				else {
					//Straight segment
					Vecang((PfLengthValue)(X1 + 1.0), Y1, X1, Y1, X2, Y2, out startXaxisAngle);
					//The overall centroid is given as the middle of the straight 
					Xcg = (PfLengthValue)(0.5 * (X1 + X2));
					Ycg = (PfLengthValue)(0.5 * (Y1 + Y2));
					Bpl = new PfLengthValue(Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1)));
					Bpl = (PfLengthValue)Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));
					Iyy = (PfInertiaValue)((double)Bpl * (double)Tpl * (double)Tpl * (double)Tpl / 12.0);
					Izz = (PfInertiaValue)((double)Tpl * (double)Bpl * (double)Bpl * (double)Bpl / 12.0);
				}
			}

			if (bReturn) {
				area = (PfAreaValue)((double)Bpl * (double)Tpl);
				Smx = (PfSecModValue)((double)area * (double)Ycg);
				Smy = (PfSecModValue)((double)area * (double)Xcg);
				Ixy = DEFAULT_INERTIA;
				AngleTheta = (PfAngleValue)(-1.0 * startXaxisAngle);
				Igenax(Iyy, Izz, Ixy, AngleTheta, out PfAngleValue Anginc, out Iyy1, out Izz1, out Aix, out Aiy, out Aixy);
			}
			else {
				area = (PfAreaValue)(Dist1 * Dist1);
				Smx = new PfSecModValue(0.0);
				Smy = new PfSecModValue(0.0);
				Aix = DEFAULT_INERTIA;
				Aiy = DEFAULT_INERTIA;
				Aixy = DEFAULT_INERTIA;
				Xcg = X1;
				Ycg = Y1;

			}

		}

		/// <summary>
		/// Returns the counterclockwise angle at (X2, Y2) from the vector towards (X1, Y1) to the
		/// vector towards (X3, Y3), in [0, 2π). It takes the acos of the normalised dot product,
		/// clamped to [-1, 1], and uses 2π minus that when the cross product is negative. Example:
		/// with reference (1, 0) and target (0, -1) about the origin, acos gives π/2 and the result
		/// is 3π/2. Zero is returned when the third point coincides with either other point, or
		/// when the length product is zero or exactly Rmin.
		/// </summary>
		private static void Vecang(PfLengthValue X1, PfLengthValue Y1, PfLengthValue X2, PfLengthValue Y2, PfLengthValue X3, PfLengthValue Y3, out PfAngleValue Ang) {
			// Max Min check for the vectors => Cord and starting Theta
			PfAreaValue Rmin = new PfAreaValue(0.0000005);
			PfAreaValue Rmax = new PfAreaValue(0.0);
			PfAngleValue angZero = new PfAngleValue(0.0);
			Ang = angZero;

			if (X3 != X1 || Y3 != Y1) {

				if (X3 != X2 || Y3 != Y2) {

					//Magnitude of the axis Yc
					double Vcx = X1 - X2;
					double Vcy = Y1 - Y2;
					double Vcm = Math.Sqrt(Vcx * Vcx + Vcy * Vcy);
					//Chords magnitude Axis Yc
					double Bcx = X3 - X2;
					double Bcy = Y3 - Y2;
					double bcm = Math.Sqrt(Bcx * Bcx + Bcy * Bcy);
					// Product of Magnitudes of the axis Yc 
					double dpm = Vcm * bcm;

					if (Math.Abs(dpm - (double)Rmin) <= (double)Rmax || dpm == (double)Rmax) {
						Ang = angZero;
					}
					else {
						double acosParam = (Vcx * Bcx + Vcy * Bcy) / dpm;
						if (acosParam < -1.0) {
							acosParam = -1.0;
						}
						if (acosParam > 1.0) {
							acosParam = 1.0;
						}
						Ang = new PfAngleValue(Math.Acos(acosParam));
						if (Vcx * Bcy - Bcx * Vcy < (double)Rmax) {
							Ang = (PfAngleValue)(2.0 * Math.PI - Ang);
						}
					}
				}
			}
		}

		private static void Igenax(PfInertiaValue Aix, PfInertiaValue Aiy, PfInertiaValue Aixy, PfAngleValue Alfa,
			out PfAngleValue Fi, out PfInertiaValue Aiksi, out PfInertiaValue Aieta, out PfInertiaValue Aixm,
			out PfInertiaValue Aiym, out PfInertiaValue Aixym) {
			//the special case of symetric axis to be taken into account
			if (Aix == Aiy) {
				Fi = new PfAngleValue(Math.PI / 4.0);
			}
			else {
				Fi = new PfAngleValue(0.50 * Math.Atan(-2.00 * (Aixy / (Aix - Aiy))));
			}
			//Compute matrix values to be used later
			double Sfi2 = Math.Cos(Fi) * Math.Cos(Fi);
			double Cfi2 = Math.Sin(Fi) * Math.Sin(Fi);
			double fimalfa = -(Fi - Alfa);
			double S2fimafa = Math.Cos(fimalfa) * Math.Cos(fimalfa);
			double C2fimafa = Math.Sin(fimalfa) * Math.Sin(fimalfa);

			double A11 = Sfi2 * S2fimafa + Cfi2 * C2fimafa;
			double A12 = Cfi2 * S2fimafa + Sfi2 * C2fimafa;
			double A13 = (double)Aixy * Math.Sin(2.0 * (double)Fi) * Math.Cos(2.0 * fimalfa);

			Aiksi = (PfInertiaValue)((double)Aix * Sfi2 + (double)Aiy * Cfi2 - (double)Aixy * Math.Sin(2.0 * (double)Fi));
			Aieta = (PfInertiaValue)((double)Aix * Cfi2 + (double)Aiy * Sfi2 + (double)Aixy * Math.Sin(2.0 * (double)Fi));
			Aixm = (PfInertiaValue)((double)Aix * A11 + (double)Aiy * A12 - A13);
			Aiym = (PfInertiaValue)((double)Aix * A12 + (double)Aiy * A11 + A13);
			Aixym = (PfInertiaValue)(0.5 * ((double)Aiksi - (double)Aieta) * Math.Sin(2.0 * fimalfa));

		}

		/// <summary>
		/// Sums the length of the outer contour from its first point to its last, with no closing
		/// segment back to the first. An arc of radius r over chord c counts as 2r·asin(c / 2r);
		/// for example, c = 1 and r = 1 give π/3 ≈ 1.047 instead of 1. Each segment uses the radius
		/// stored at its start point.
		/// </summary>
		private static double PaintAreaInMeterSquared(double[] yInMeter, double[] zInMeter, double[] radiusInMeter, double plateThick, double webThick) {
			double areaSum = 0.0;
			double xTmp = yInMeter[0];
			double yTmp = zInMeter[0];
			double rTmp = radiusInMeter[0];

			for (int i = 1; i <= yInMeter.GetUpperBound(0); i++) {
				double tmpx = yInMeter[i];
				double tmpy = zInMeter[i];
				double xDiff = tmpx - xTmp;
				double yDiff = tmpy - yTmp;
				double diffNorm = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
				if (Math.Abs(rTmp) > 1e-6) {
					double fi = Math.Asin(diffNorm / 2.0 / Math.Abs(rTmp));
					areaSum += fi * Math.Abs(rTmp) * 2.0;
				}
				else {
					areaSum += diffNorm;
				}
				xTmp = tmpx;
				yTmp = tmpy;
				rTmp = radiusInMeter[i];
			}
			// When attached to a plate, this area will be multiplied by 2.d
			if (plateThick > 1e-6) {
				areaSum -= plateThick * 2.0;
			}
			else {
				areaSum -= webThick;
			}
			return areaSum;
		}

		#endregion
		#endregion
		/// <summary>
		/// CheckWhole integrates the whole contour; CheckAboveZLevel keeps only the part at or
		/// above the given level, with z measured from that level.
		/// </summary>
		private enum AreaCalculationOption { CheckWhole = 0, CheckAboveZLevel = 1 }
	}
}
