using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
	/// <summary>
	/// A component of class HSRFEMCommands that is dedicated to the Load Conditions Service.
	/// </summary>
	public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
	{
		/// <summary>
		/// Obtains the deck static and associated dynamic pressure loads corresponding to
		/// a specified user defined deck distributed load and at a specified position.
		/// </summary>
		/// <param name="x">The X-position value, where 0 corresponds to the
		/// polygon AP baseline if wishing to use the UDL (always the case after call
		/// to GetHSRDesignLoadsForDeckDistributedLoad). Arbitrary otherwise.</param>
		/// <param name="y">The Y-position value.</param>
		/// <param name="udl">The deck distributed load value in kN/sq.m.</param>
		/// <param name="pStatic">The change in pressure from unloaded state
		/// assuming user defined deck distributed load. </param>
		/// <param name="pDynamic">The change in pressure from unloaded state
		/// assuming user defined deck distributed load and at y = 0 m.</param>
		private void GetDistributedDeckLoad(double x, double y, double udl,
			out double pStatic, out double pDynamic)
		{
			// Get acceleration levels for deck distributed loads
			// (construct object then define desired static inputs and access estimate)

			dynamic hsrDesignLoads = _ruleClient.Rules.pExposedDeckDistributedLoad_OK();
			// The rule object is dynamic, so the member names assigned and read here are resolved
			// only at run time; a misspelt name fails when this runs, not at build.
			hsrDesignLoads.shipHM = ShipHM;
			hsrDesignLoads.HSRCommon = GetHSRCommon();
			hsrDesignLoads.rlsdef = Getrlsdef(0.0);
			// The load is multiplied by 9.81 before it is passed on, so the design-load call
			// receives the udl value scaled by g rather than the raw kN/sq.m figure given by the
			// caller.
			hsrDesignLoads.HSRDesignLoads = GetHSRDesignLoadsForDeckDistributedLoad(x, y, udl * 9.81);
			hsrDesignLoads.assessment = _ruleClient.Enums.AssessmentType.Strength;
			// The outputs are read only after every input has been assigned, because the estimate
			// depends on all of them.
			pStatic = hsrDesignLoads.p_dl_s;
			pDynamic = hsrDesignLoads.p_dl_d;
		}

		/// <summary>
		/// Gets the sea pressure XYZ matrices for the outer hull.
		/// </summary>
		/// <param name="xPositions">The list of X position values.</param>
		/// <param name="yPositions">The list of Y position values.</param>
		/// <param name="zPositions">The list of Z position values.</param>
		/// <param name="xAft">The aft X limit.</param>
		/// <param name="xFwd">The forward X limit.</param>
		private void GetExternalSeaPressureMatrix(List<double> xPositions, List<double> yPositions,
			List<double> zPositions, double xAft, double xFwd)
		{
			// With any list null nothing is added, and the caller gets the lists unchanged.
			if ((xPositions == null) || (yPositions == null) || (zPositions == null))
			{
				return;
			}


			double xPositionMin = 0.0; // To be returned - xMin of model
			double yPositionMax = 0.0; // To be returned - yMax of padded print
			double xPositionMax = 0.0; // To be returned
			double yPositionMin = 0.0; // To be returned
			double zPositionMin = 0.0; // To be returned - zMin of padded print
			double zPositionMax = 0.0; // To be returned

			if (IsPatranExport)
			{
				// Cannot work with default length-based or height-based padded extremes
				// since locally the height of the model can be less than
				// D more than 1.414*B from the CL.

				xPositionMin = xAft;
				xPositionMax = xFwd;

				CrossSecCmd.GetCrossSectionsBoundingBoxYZ(xAft, xFwd, out yPositionMin,
					out zPositionMin, out yPositionMax, out zPositionMax);

				// All four extremes are moved by 0.2 m; y values are shifted down and z values up,
				// so the box is offset rather than grown symmetrically.
				yPositionMax -= 0.2;
				yPositionMin -= 0.2;
				zPositionMin += 0.2;
				zPositionMax += 0.2;
			}
			else
			{
				// Default length-based or height-based padded extremes

				GetXMLModelBoundingBox(ref xPositionMin, ref yPositionMin, ref zPositionMin,
					ref xPositionMax, ref yPositionMax, ref zPositionMax);
			}

			// The bilge radius is taken at the middle of the x range and used for the whole
			// matrix.
			double bilgeRadius = CrossSecCmd.GetCrossSectionBilgeRadius((xPositionMin + xPositionMax) / 2);
			// A radius effectively zero falls back to B/20, so the bilge-region y and z levels
			// below still get distinct spacing.
			if (bilgeRadius < 1.0E-06)
			{
				bilgeRadius = ShipHM.MainDimensions.B / 20;
			}
			int loadCase = GetLoadCase();
			bool isDynamic = GetCSISLoadConditionIsDynamic(loadCase);
			double draught = GetDraught();
			bool isFatigue = (GetProbLevel() == 1);
#pragma warning disable IDE0059 // Unnecessary assignment of a value-kept for comments
			bool varies = hgCmd.HasVaryingHullGeometry(xPositionMin, xPositionMax, GetDraught());
#pragma warning restore IDE0059 // Unnecessary assignment of a value

			if (isFatigue)
			{
				GetSeaPressureXPositionsFatigue(xPositionMin, xPositionMax, xPositions);
			}
			else
			{
				GetSeaPressureXPositions(xPositionMin, xPositionMax, xPositions);
			}

			List<double> wlb = new List<double>(); // list of waterline breadths for the input xPositions
			List<double> zCorner = new List<double>(); // list of corresponding deck corner heights for the input xPositions
			List<double> yCorner = new List<double>(); // list of corresponding deck corner offsets for the input xPositions

			// The three lists are filled in the order of xPositions, so they must be built after
			// the x positions are final.
			GetWaterlineAndDeckCornerData(xPositions, draught, wlb, yCorner, zCorner);

			yPositions.Add(yPositionMax);
			yPositions.Add(yPositionMin);

			// At least two additional transverse locations to box the top region
			yPositions.Add(-ShipHM.MainDimensions.B / 2.0);
			yPositions.Add(ShipHM.MainDimensions.B / 2.0);

			// If dynamic load then add more y positions
			if (isDynamic)
			{
				yPositions.Add(0.0);
				yPositions.Add(-ShipHM.MainDimensions.B / 2.0 + bilgeRadius / 3.0);
				yPositions.Add(-ShipHM.MainDimensions.B / 2.0 + 2.0 * bilgeRadius / 3.0);
				yPositions.Add(-ShipHM.MainDimensions.B / 2.0 + bilgeRadius);
				yPositions.Add(ShipHM.MainDimensions.B / 2.0 - bilgeRadius / 3.0);
				yPositions.Add(ShipHM.MainDimensions.B / 2.0 - 2.0 * bilgeRadius / 3.0);
				yPositions.Add(ShipHM.MainDimensions.B / 2.0 - bilgeRadius);

				const int Nreps = 4;
				// With B = 10 and bilgeRadius = 0.5, step is 4.5/4 = 1.125 and the loop adds
				// +/-1.125, +/-2.25 and +/-3.375; the bilge start itself was already added above.
				double step = (ShipHM.MainDimensions.B / 2.0 - bilgeRadius) / (Nreps * 1.0);
				double yreps = 0.0;
				for (int j = 1; j < Nreps; j++)
				{
					yreps += step;
					yPositions.Add(yreps);
					yPositions.Add(-yreps);
				}
			}

			zPositions.Add(0.0); // base
			zPositions.Add(draught); // sailing line at mean draught
			zPositions.Add(ShipHM.MainDimensions.D);
			zPositions.Add(zPositionMax);

			// We will not apply dynamic load at any x-location as done conventionally,
			// but only below the sea pressure profile determined at the x-location.

			if (isDynamic)
			{
				int ix = -1;
				foreach (double xc in xPositions)
				{
					ix++;
					double xCurrent = xc;
					// wlb holds one entry per x position in the same order, so ix indexes it in
					// step with the loop; wlb must not be shorter than xPositions.
					double y1 = wlb[ix] / 2.0;
					double y0 = draught;
					double bCurr = wlb[ix];
					for (int j = 0; j <= 1; j++)
					{
						switch (j)
						{
							case 0:
								y1 = wlb[ix] / 2.0;
								break;
							case 1:
								y1 = -wlb[ix] / 2.0;
								break;
						}
						// The pressure is sampled at the waterline breadth edge on each side of
						// the centreline (j = 0 starboard +wlb/2, j = 1 port -wlb/2), with the
						// draught passed as the vertical coordinate.
						double udl = GetExternalSeaPressure(xCurrent, y1, y0, bCurr);
						double hPulse;
						// Zero or negative pressure adds no pulse level, so a section with no sea
						// pressure contributes only the fixed z positions.
						if (udl > 0.0)
						{
							if (isFatigue)
							{
								// Fatigue doubles the head: with udl = 10 kN/sq.m, rho 1.025 and g
								// 9.81, the pulse height is draught + 20/10.055 + 0.01, about
								// draught + 1.999 m.
								hPulse = (draught + ((2.0 * udl) / (_HSRCommon.rho_seawater * _HSRCommon.g)) + 0.01);
							}
							else
							{
								// The head of water equivalent to udl sits above the draught; the
								// extra 0.01 keeps the level just above the pressure profile
								// crest.
								hPulse = (draught + (udl / (_HSRCommon.rho_seawater * _HSRCommon.g)) + 0.01);
							}
							// Levels at or above the top of the model are dropped, so every added
							// z stays inside the box already closed by zPositionMax.
							if (hPulse < zPositionMax)
							{
								zPositions.Add(hPulse);
							}
						}
					}
				}
				// Draw vertical lines to sailing line
				int Nreqd = 10;
				if (IsPatranExport) { Nreqd = 5; }
				// Ten intervals (five for Patran export) divide the side between the bilge and the
				// draught; with draught 2.0 and bilgeRadius 0.5, dz is 0.15 and the loop adds 0.65
				// to 1.85.
				double dz = (draught - bilgeRadius) / (Nreqd * 1.0);
				double z0 = bilgeRadius;
				// The loop stops before the last interval because the draught itself is already in
				// the list.
				for (int j = 1; j < Nreqd; j++)
				{
					z0 += dz;
					zPositions.Add(z0);
				}

				zPositions.Add(bilgeRadius / 3.0);
				zPositions.Add(2.0 * bilgeRadius / 3.0);
				zPositions.Add(bilgeRadius);
			}

			// y is sorted before identical values are removed, so near-duplicates within 0.1 end
			// up next to each other.
			DoubleListSort(true, yPositions);
			DoubleListDeleteIdentical(0.1, yPositions);

			// Here z duplicates are removed before sorting, unlike y; values within 0.1 of each
			// other that are not adjacent in the unsorted list may both survive.
			DoubleListDeleteIdentical(0.1, zPositions);
			DoubleListSort(true, zPositions);
		}



		/// <summary>
		/// Gets the partial sea pressure XYZ matrices the exposed deck.
		/// </summary>
		/// <param name="xPositions">The list of X position values.</param>
		/// <param name="yPositions">The list of Y position values.</param>
		/// <param name="zPositions">The list of Z position values.</param>
		/// <param name="xAft">The aft X limit.</param>
		/// <param name="xFwd">The forward X limit.</param>
		/// <remarks>Because the sea pressure XYZ matrix is symmetric about the ship's longitudinal
		/// centreline, we can use the -Y matrix ranges too.</remarks>
		private void GetExternalSeaPressureOnExposedDeckMatrix(List<double> xPositions, List<double> yPositions,
			List<double> zPositions, double xAft, double xFwd)
		{
			if ((xPositions == null) || (yPositions == null) || (zPositions == null))
			{
				return;
			}


			double xPositionMin = 0.0; // To be returned
			double yPositionMax = 0.0; // To be returned
			double xPositionMax = 0.0; // To be returned
			double yPositionMin = 0.0; // To be returned
			double zPositionMin = 0.0; // To be returned
			double zPositionMax = 0.0; // To be returned

			if (IsPatranExport)
			{
				// Cannot work with default length-based or height-based padded extremes
				// since locally the height of the model can be less than
				// D more than 1.414*B from the CL.

				xPositionMin = xAft;
				xPositionMax = xFwd;

				CrossSecCmd.GetCrossSectionsBoundingBoxYZ(xAft, xFwd, out yPositionMin,
					out zPositionMin, out yPositionMax, out zPositionMax);

				// The exposed-deck box is padded by only 0.01, less than the outer-hull matrix,
				// and duplicates are merged at matching fine tolerances.
				yPositionMax -= 0.01;
				yPositionMin -= 0.01;
				zPositionMin += 0.01;
				zPositionMax += 0.01;
			}
			else
			{
				// Default length-based or height-based padded extremes

				GetXMLModelBoundingBox(ref xPositionMin, ref yPositionMin, ref zPositionMin,
					ref xPositionMax, ref yPositionMax, ref zPositionMax);
			}


#pragma warning disable IDE0059 // Unnecessary assignment of a value - kept for comments
			int loadCase = GetLoadCase();
#pragma warning restore IDE0059 // Unnecessary assignment of a value

			// The x positions are to be consistent with the distributed and patch load x-values.

			GetSeaPressureXPositions(xPositionMin, xPositionMax, xPositions);


			yPositions.Add(yPositionMax);
			yPositions.Add(yPositionMin);
			foreach (double xv in xPositions)
			{
				// The deck corner offset is mirrored to both sides and its height recorded, so the
				// grid passes exactly through the deck edge at every x.
				GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector ddd = hgCmd.GetDeckCornerCurvePoint(xv);
				if (!(ddd is null))
				{
					yPositions.Add(ddd.y);
					yPositions.Add(-ddd.y);
					zPositions.Add(ddd.z);
				}
			}

			DoubleListSort(true, yPositions);
			DoubleListDeleteIdentical(0.01, yPositions);

			zPositions.Add(ShipHM.MainDimensions.D);
			// If the model top is more than 0.1 above D it becomes the upper level; otherwise
			// levels 0.1 below and above D bracket the deck.
			if (zPositionMax - ShipHM.MainDimensions.D > 1.0E-01)
			{
				zPositions.Add(zPositionMax);
			}
			else
			{
				// Inserting at the front does not affect the result, since the list is sorted
				// next.
				zPositions.Insert(0, ShipHM.MainDimensions.D - 1.0E-01);
				zPositions.Add(ShipHM.MainDimensions.D + 1.0E-01);
			}

			DoubleListSort(true, zPositions);

			// The coarser 0.05 tolerance here keeps the deck camber levels that would merge at
			// 0.1.
			DoubleListDeleteIdentical(0.05, zPositions);    // required for deck camber lines

		}


		/// <summary>
		/// Constructs the x position list to be used for the sea pressure matrix,
		/// covering the range from argument xAft to xFwd hard points.
		/// </summary>
		/// <param name="xAft">Hard point X-position at aft.</param>
		/// <param name="xFwd">Hard point X-position at forward.</param>
		/// <param name="xPositions">List of x positions to use for the sea
		/// pressure matrix.</param>
		private void GetSeaPressureXPositions(double xAft, double xFwd, List<double> xPositions)
		{
			if (xPositions == null)
			{
				return;
			}
			xPositions.Add(xAft);
			xPositions.Add(xFwd);

			int loadCase = GetLoadCase();
			double f_T = GetfT();
			double L_bar = ShipHM.MainDimensions.L;
			// Marks are given as fractions of L measured from an origin offset by Lbp - L.
			double Lpp_distCox = ShipHM.MainDimensions.Lbp - L_bar;

			// if this is true pressure is at deck edge and we need to add variable position points in the 0.1L to 0.9L
			// The pressure along this line is not prismatic and displays a 'hump' that needs capturing.
			bool varies = hgCmd.HasVaryingHullGeometry(xAft, xFwd, GetDraught());

			List<double> marks = new List<double>();
			List<double> rangeStarts = new List<double>();
			List<double> rangeEnds = new List<double>();
			// Load cases not listed add no marks or ranges, leaving only the two end points plus
			// refinement of nothing.
			switch (loadCase)
			{
				case 1:
				case 2:
					{
						// strength - Use these marked positions
						marks.Add((0.3 * L_bar) + Lpp_distCox);	// for header bulkheads
						marks.Add((0.7 * L_bar) + Lpp_distCox);
						marks.Add((0.15 * L_bar) + Lpp_distCox);
						marks.Add((0.7 * L_bar) + Lpp_distCox);
						// The positions here shift aft as f_T grows; with f_T = 1 the pair 0.3 -
						// 0.1f_T and 0.35 - 0.1f_T becomes 0.2L and 0.25L.
						marks.Add(((0.3 - (0.1 * f_T)) * L_bar) + Lpp_distCox);	// for longitudinal bulkheads
						marks.Add(((0.35 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.8 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);

						// When the hull geometry varies the whole length is refined; otherwise
						// only the bulkhead bands are refined.
						if (varies)
						{
							// sea pressure will be changing with the curve so we need samples along it
							rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
							rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
						}
						else
						{
							rangeStarts.Add(((0.3 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.35 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
							rangeStarts.Add(((0.8 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						}
					}
					break;
				case 3:
				case 4:
					{
						marks.Add((0.3 * L_bar) + Lpp_distCox);	// for header bulkheads
						marks.Add((0.7 * L_bar) + Lpp_distCox);
						marks.Add((0.15 * L_bar) + Lpp_distCox);
						marks.Add((0.7 * L_bar) + Lpp_distCox);
						marks.Add(((0.3 - (0.1 * f_T)) * L_bar) + Lpp_distCox);	// for longitudinal bulkheads
						marks.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.8 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);

						if (varies)
						{
							rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
							rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
						}
						else
						{
							rangeStarts.Add(((0.3 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeStarts.Add(((0.8 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						}
					}
					break;
				case 5:
				case 6:
					{
						marks.Add((0.2 * L_bar) + Lpp_distCox);
						marks.Add((0.9 * L_bar) + Lpp_distCox);

						marks.Add(((0.35 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add((0.75 * L_bar) + Lpp_distCox);
						marks.Add((0.8 * L_bar) + Lpp_distCox);

						if (varies)
						{
							rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
							rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
						}
						else
						{
							rangeStarts.Add(((0.35 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeStarts.Add((0.75 * L_bar) + Lpp_distCox);
							rangeEnds.Add((0.8 * L_bar) + Lpp_distCox);
						}
					}
					break;

				case 11:
				case 12:
				case 13:
				case 14:
					marks.Add((0.3 * L_bar) + Lpp_distCox);	// for header bulkheads
					marks.Add((0.7 * L_bar) + Lpp_distCox);
					break;
				case 15:
				case 16:
				case 17:
				case 18:
					marks.Add((0.2 * L_bar) + Lpp_distCox);
					marks.Add((0.4 * L_bar) + Lpp_distCox);
					marks.Add((0.5 * L_bar) + Lpp_distCox);
					marks.Add((0.7 * L_bar) + Lpp_distCox);
					marks.Add((0.8 * L_bar) + Lpp_distCox);
					marks.Add((0.9 * L_bar) + Lpp_distCox);

					if (varies)
					{
						rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
						rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
					}
					else
					{
						rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
						rangeEnds.Add((0.4 * L_bar) + Lpp_distCox);

						rangeStarts.Add((0.5 * L_bar) + Lpp_distCox);
						rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
					}
					break;
				case 19:
				case 20:
				case 21:
				case 22:
					marks.Add((0.2 * L_bar) + Lpp_distCox);
					marks.Add((0.4 * L_bar) + Lpp_distCox);
					marks.Add((0.5 * L_bar) + Lpp_distCox);
					marks.Add((0.6 * L_bar) + Lpp_distCox);
					marks.Add((0.8 * L_bar) + Lpp_distCox);
					marks.Add((0.85 * L_bar) + Lpp_distCox);

					rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
					rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
					break;
			}

			// Only record wanted positions between xAft and xFwd
			foreach (double x in marks)
			{
				// Marks on or outside the end points are skipped, since the ends themselves were
				// already added.
				if ((x > xAft) && (x < xFwd))
				{
					xPositions.Add(x);
				}
			}

			// Refinement uses a 3.0 increment, or 15.0 for Patran export, for a coarser grid.
			double increment = 3.0;
			if (IsPatranExport) { increment = 15.0; }

			// Sea pressure profile checks
			for (int i = 0; i < rangeStarts.Count; i++)
			{
				RefineSeaPressureMatrixPositions(xPositions, rangeStarts[i], rangeEnds[i], increment);
			}

			// Sorting comes before removing identical values so that near-duplicates within 0.1
			// are adjacent.
			DoubleListSort(true, xPositions);
			DoubleListDeleteIdentical(0.1, xPositions);
		}

		/// <summary>
		/// Constructs the x position list to be used for the fatigue sea pressure matrix,
		/// covering the range from argument xAft to xFwd hard points.
		/// </summary>
		/// <param name="xAft">Hard point X-position at aft.</param>
		/// <param name="xFwd">Hard point X-position at forward.</param>
		/// <param name="xPositions">List of x positions to use for the sea
		/// pressure matrix.</param>
		private void GetSeaPressureXPositionsFatigue(double xAft, double xFwd, List<double> xPositions)
		{
			if (xPositions == null)
			{
				return;
			}
			xPositions.Add(xAft);
			xPositions.Add(xFwd);

			int loadCase = GetLoadCase();
			double f_T = GetfT();
			double L_bar = ShipHM.MainDimensions.L;
			double Lpp_distCox = ShipHM.MainDimensions.Lbp - L_bar;

			// If this is true pressure is at deck edge and we need to add variable
			// positions in the 0.1L to 0.9L.
			// The pressure along this line is not prismatic and displays a 'hump' that needs capturing.
			bool varies = hgCmd.HasVaryingHullGeometry(xAft, xFwd, GetDraught());

			List<double> marks = new List<double>();
			List<double> rangeStarts = new List<double>();
			List<double> rangeEnds = new List<double>();
			// Only load cases 1, 2, 5, 6 and 15 to 18 produce fatigue positions; any other case
			// leaves just the two ends.
			switch (loadCase)
			{
				case 1:
				case 2:
					{
						// fatigue - fatigue
						marks.Add(((0.2) * L_bar) + Lpp_distCox);
						marks.Add(((0.6) * L_bar) + Lpp_distCox);
						marks.Add(((0.3 - (0.1 * f_T)) * L_bar) + Lpp_distCox);	// for longitudinal bulkheads
						marks.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.9 - (0.4 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);

						if (varies)
						{
							// sea pressure will be changing with the curve so we need samples along it
							rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
							rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
						}
						else
						{
							rangeStarts.Add(((0.0 * L_bar) + Lpp_distCox));
							rangeEnds.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeStarts.Add(((0.9 - (0.4 * f_T)) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.9 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						}
					}
					break;
				case 5:
				case 6:
					{
						// fatigue - fatigue
						marks.Add(((0.2) * L_bar) + Lpp_distCox);
						marks.Add(((0.9) * L_bar) + Lpp_distCox);
						marks.Add(((0.35 - (0.1 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
						marks.Add(((0.75) * L_bar) + Lpp_distCox);
						marks.Add(((0.9 - (0.1 * f_T)) * L_bar) + Lpp_distCox);

						if (varies)
						{
							// sea pressure will be changing with the curve so we need samples along it
							rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
							rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
						}
						else
						{
							rangeStarts.Add(((0.0) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((0.5 - (0.2 * f_T)) * L_bar) + Lpp_distCox);
							rangeStarts.Add(((0.75) * L_bar) + Lpp_distCox);
							rangeEnds.Add(((1.0) * L_bar) + Lpp_distCox);
						}
					}
					break;
				case 15:
				case 16:
				case 17:
				case 18:
					marks.Add(((0.2) * L_bar) + Lpp_distCox);
					marks.Add(((0.4) * L_bar) + Lpp_distCox);
					marks.Add(((0.5) * L_bar) + Lpp_distCox);
					marks.Add(((0.7) * L_bar) + Lpp_distCox);
					marks.Add(((0.8) * L_bar) + Lpp_distCox);
					marks.Add(((0.9) * L_bar) + Lpp_distCox);

					rangeStarts.Add((0.0 * L_bar) + Lpp_distCox);
					rangeEnds.Add((1.0 * L_bar) + Lpp_distCox);
					break;
			}

			// Only record wanted positions between xAft and xFwd
			foreach (double x in marks)
			{
				if ((x > xAft) && (x < xFwd))
				{
					xPositions.Add(x);
				}
			}

			// Fatigue refinement always uses a 3.0 increment, whatever the export target.
			for (int i = 0; i < rangeStarts.Count; i++)
			{
				RefineSeaPressureMatrixPositions(xPositions, rangeStarts[i], rangeEnds[i], 3.0);
			}

			DoubleListSort(true, xPositions);
			DoubleListDeleteIdentical(0.1, xPositions);
		}


		/// <summary>
		/// Gets the waterline and deck corner value lists corrsponding to the quanitities
		/// in the list argument X positions values.
		/// </summary>
		/// <param name="xPos">List of X positions.</param>
		/// <param name="draught">The draught of the waterline.</param>
		/// <param name="wlBreadth">List of waterline breadth values.</param>
		/// <param name="yDC">List of half deck corner breadth values.</param>
		/// <param name="zDC">List of deck corner height values.</param>
		private void GetWaterlineAndDeckCornerData(List<double> xPos, double draught,
			List<double> wlBreadth, List<double> yDC, List<double> zDC)
		{
			// If any list is null nothing is added, and callers indexing these lists by x position
			// would then find them empty.
			if ((xPos == null) || (wlBreadth == null) || (yDC == null) || (zDC == null))
			{
				return;
			}

			foreach (double xval in xPos)
			{
				// A missing waterline point falls back to the full breadth B, so wlBreadth always
				// gets one entry per x.
				Vector wlPoint = hgCmd.GetWaterlineCurvePoint(xval, draught, 0.01);
				if (wlPoint is not null)
				{
					wlBreadth.Add(2 * Math.Abs(wlPoint.y));
				}
				else
				{
					wlBreadth.Add(ShipHM.MainDimensions.B);
				}
				Vector dcPoint = hgCmd.GetDeckCornerCurvePoint(xval);
				if (dcPoint is not null)
				{
					yDC.Add(Math.Abs(dcPoint.y));
					zDC.Add(dcPoint.z);
				}
				else
				{
					// Without a deck corner point the half breadth B/2 and depth D are used, so
					// all three lists stay the same length as xPos.
					yDC.Add(ShipHM.MainDimensions.B / 2.0);
					zDC.Add(ShipHM.MainDimensions.D);
				}
			}
		}


	}
}
