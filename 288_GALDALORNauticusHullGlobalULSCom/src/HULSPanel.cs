/*
 * Builds the sagging and hogging effective cross-section of a hull girder from one panel's plating
 * and updates deck, bottom and shear totals in HULSresults. The constructor registers the object
 * on its MPanel and creates a HULSStiffener for each of the panel's stiffeners.
 * AddVirtualPlateToEffectiveSection first calls stiffnessDataVirtualPlate, which adds up area,
 * centroid, moments and vertical shear area over the plate segments between two curve distances.
 * It then scales these by the capacity model's sag and hog efficiency parameters and merges them
 * into the two caller-owned section accumulators through HgCalculations.seca1. Results add onto
 * what is already in the accumulators and HULSresults, so a negative posNeg takes a contribution
 * back out.
 */
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using System;


namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
	/// <summary>
	/// Defines a HULS panel. HULS specific data for a panel
	/// </summary>
	public class HULSPanel : MAnalysisObject
	{
		#region Private variable
		private MPanel _mPanel;
		private HULSCrossSection _hgCrossSection;
		#endregion

		#region constructor
		public HULSPanel(MPanel mPanel, HULSCrossSection hgCrossSection)
		{
			// Set variables
			_mPanel = mPanel;
			_hgCrossSection = hgCrossSection;
			// Registers this object on the panel's analysis object list, so each construction adds
			// one more entry there.
			mPanel.AnalysisObjects.Add(this);
			// The type tag sets this object apart from other analysis objects on the same panel,
			// such as the HullGirderCalc one read later. The loop below keeps no references,
			// because each HULSStiffener registers itself on its own stiffener.
			AnalysisObjectType = MEnumAnalysisObjectType.GlobalULS;

			// AnalysisObjects
			for (MPanelIterator<MStiffener> iter = _mPanel.Stiffeners.InitIterator(); iter.Current() != null; iter++)
				new HULSStiffener(iter.Current(), this);
		}
		#endregion

		#region Public properties
		public MPanel mPanel { get => _mPanel; set => _mPanel = value; }
		public HULSCrossSection HgCrossSection { get => _hgCrossSection; set => _hgCrossSection = value; }
		#endregion
		#region Public methods

		/// <summary>
		/// Adds the plating between curve distances s1VPlate and s2VPlate to both sections. The
		/// shown code always returns true.
		/// </summary>
		public Boolean AddVirtualPlateToEffectiveSection(int posNeg,
													 MCapacityModel capModel,
													 double s1VPlate, double s2VPlate,
													 HgCrossSectionalSelectedData HulsEffSagBuilt,
													 HgCrossSectionalSelectedData HulsEffHogBuilt,
													 HULSresults HULSresults, 
													 RuleErrorList ErrorList)
		{
			MEnumLevel1 lev1 = MEnumLevel1.Undefined; MEnumLevel2 lev2 = 0;
			double vplate = 0;
			double Iyy = 0; double Izz = 0; double Iyz = 0;
			MPoint aPoint = new MPoint();

			MCrossSection GrossMCrossSection = this._mPanel.CrossSection;

			int NoOfInstances = _mPanel.getNoOfInstances();
			// The sign comes from posNeg, and the size from the instance count and the bending
			// efficiency percentage. For example, 1 * 2 * 50 / 100 = 1.0, while posNeg = -1 gives
			// -1.0 and subtracts.
			double ShiftMultiplier = posNeg * NoOfInstances * _mPanel.BendingEfficiency / 100.0;
			double s1VPlMid = 0.5 * (s1VPlate + s2VPlate);
			// The whole virtual plate is classed by the single position at its midpoint. For
			// example, s1 = 2 and s2 = 4 are classed at 3.
			_mPanel.GetPositionCodes(s1VPlMid, ref lev1, ref lev2);
			bool isInBott = Rule32Wrapper.isInJTPBottomRegion((int)lev1) == 1;
			bool isInDk = Rule32Wrapper.isInJTPDeckRegion((int)lev1) == 1;
			double vplateSheararea = 0;



			// Outputs are reset inside the call, except vplateSheararea, which is added to, so it
			// must start at zero.
			stiffnessDataVirtualPlate(s1VPlate, s2VPlate, ref vplate, aPoint, ref Iyy, ref Izz, ref Iyz, ref vplateSheararea, ErrorList);
			var eta_p_sag = 0.0; var eta_p_hog = 0.0;
			var vplate_Sag = 0.0; var vplate_Hog = 0.0;
			// Without hogging loads the efficiency is 1, so the full plate area counts. With
			// loads, vplate 10 and eta 0.8 give 8.
			if (capModel.HasHoggingLoads == true)
			{
				eta_p_hog = capModel.EfficiencyParameterHog;
				vplate_Hog = vplate * eta_p_hog;
			}
			else
			{
				eta_p_hog = 1.0;
				vplate_Hog = vplate;
			}

			if (capModel.HasSaggingLoads == true)
			{
				eta_p_sag = capModel.EfficiencyParameterSag;
				vplate_Sag = vplate * eta_p_sag;
			}
			else
			{
				eta_p_sag = 1.0;
				vplate_Sag = vplate;
			}

			// Areas at or below 0.001 are skipped. Deck totals get the gross area and the reduced
			// area, both scaled by ShiftMultiplier.
			if (vplate_Sag > 0.001)
			{
				HgCalculations.seca1(NoOfInstances, ShiftMultiplier, ref HulsEffSagBuilt.Area,
										 ref HulsEffSagBuilt.Centroid, ref HulsEffSagBuilt.MomentY, ref HulsEffSagBuilt.MomentZ, ref HulsEffSagBuilt.MomentYZ,
										 vplate_Sag, aPoint,
										 Iyy * eta_p_sag, Izz * eta_p_sag, Iyz * eta_p_sag);
				//add deck area for use in capacity calcs
				if (isInDk)
				{
					HULSresults.AreaDeck = HULSresults.AreaDeck + vplate * ShiftMultiplier;
					HULSresults.AreaDeckEffSagPuls = HULSresults.AreaDeckEffSagPuls + vplate_Sag * ShiftMultiplier;
				}

			}

			// Mirrors the sagging branch for the hogging section and bottom totals.
			if (vplate_Hog > 0.001)
			{
				HgCalculations.seca1(NoOfInstances, ShiftMultiplier, ref HulsEffHogBuilt.Area,
										 ref HulsEffHogBuilt.Centroid, ref HulsEffHogBuilt.MomentY, ref HulsEffHogBuilt.MomentZ, ref HulsEffHogBuilt.MomentYZ,
										 vplate_Hog, aPoint,
										 Iyy * eta_p_hog, Izz * eta_p_hog, Iyz * eta_p_hog);
				//add bott area for use in capacity calcs
				if (isInBott)
				{
					HULSresults.AreaBott = HULSresults.AreaBott + vplate * ShiftMultiplier;
					HULSresults.AreaBottEffHogPuls = HULSresults.AreaBottEffHogPuls + vplate_Hog * ShiftMultiplier;
				}
			}
			// The shear area is scaled only by the instance count. Sign and bending efficiency are
			// not applied here.
			vplateSheararea = NoOfInstances * vplateSheararea;


			// Worked example: posNeg 1, ULSShear 235 and shear area 2 add 235 * 2 / 10 = 47 to Qu.
			HULSresults.Qu = HULSresults.Qu + posNeg * capModel.ULSShear * vplateSheararea / 10;

			return true;
		}

		/// <summary>
		/// Walks the panel's plates in order and clips each one to [s1VPlate, s2VPlate]. The
		/// segments inside each clipped range are merged into the running area, cg and moments with
		/// unit multipliers, and their shear contributions are added up. The shown code always
		/// returns true.
		/// </summary>
		private bool stiffnessDataVirtualPlate(double s1VPlate, double s2VPlate,
												ref double area, MPoint cg,
												ref double Iyy, ref double Izz, ref double Iyz, ref double verticalShearArea, RuleErrorList ErrorList)
		{
			///	Sets the double and MPoint for found area, cg,Iyy,Izz,Iyz.
			bool breakPlates = false;

			bool found;
			double thickness;

			double distanceToSegmentEnd; double distanceToSegmentStart; MPoint mpc1 = new MPoint(); MPoint mpc2 = new MPoint();
			double cirLength = 0; double segArea = 0; double volShear = 0;
			double segIyy = 0; double segIzz = 0; double segIyz = 0;
			double thetaStart = 0; double thetaEnd = 0; double shearAngle;
			MPoint YZmedCurve = new MPoint();

			MPanelIterator<MPlate> plateIter = _mPanel.Plates.InitIterator();
			area = 0.0;
			cg.SetCoordinates(0.0, 0.0);
			Iyy = 0.0; Izz = 0.0; Iyz = 0.0;

			for (; plateIter.Current() != null && breakPlates == false; plateIter++)
			{

				// The plate must carry an HgPlate registered as HullGirderCalc for the cast and
				// the member access after it to succeed.
				HgPlate plate = (HgPlate)(plateIter.Current()).GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
				double plateStart = plate.MPlate.CurveDistance;
				double plateEnd = plate.MPlate.getEndCurveDistance();
				thickness = plate.MPlate.Thickness;

				// Plates are treated as ordered by curve distance, so the first plate that starts
				// at or past s2VPlate (within tolerance) ends the walk.
				if (plateStart > (s2VPlate - MConst.TOLERANCE))
				{
					breakPlates = true;
				}
				else if (plateEnd > (s1VPlate + MConst.TOLERANCE))
				{
					// This is the overlap of plate and interval. A plate from 3 to 6 with the
					// interval 2 to 4 gives 3 to 4.
					double sStart = Math.Max(plateStart, s1VPlate);
					double sEnd = Math.Min(plateEnd, s2VPlate);

					MPanelIterator<MSegment> segmentIter = _mPanel.Segments.InitIterator();
					// Segments are searched from the panel's start for every plate. The search
					// stops at the first segment that starts at or past sEnd.
					for (found = false; segmentIter.Current() != null && found == false; segmentIter++)
					{
						MSegment segment = segmentIter.Current();

						// distanceToSegmentEnd holds the segment's start distance, and
						// distanceToSegmentStart holds its end distance.
						distanceToSegmentEnd = segment.CurveDistance;
						distanceToSegmentStart = segment.getEndCurveDistance();

						// Ignore if not within the area of interest
						if (distanceToSegmentEnd > (sEnd - MConst.TOLERANCE))
							found = true;						// Break segment loop
						else if (distanceToSegmentStart > (sStart + MConst.TOLERANCE))
						{
							// These are the end points of the part of the segment that lies inside
							// [sStart, sEnd].
							_mPanel.curNewPoint(Math.Max(distanceToSegmentEnd, sStart), ref mpc1);
							_mPanel.curNewPoint(Math.Min(distanceToSegmentStart, sEnd), ref mpc2);
							MPoint center = segment.Centre;
							HgCalculations.cirdat(ref mpc1, ref mpc2, ref center, segment.Radius, segment.RotationDirection, thickness, ref cirLength, ref segArea,
											ref YZmedCurve, ref thetaStart, ref thetaEnd, ref segIyy, ref segIzz, ref segIyz);

							segment.Centre = center;  //not going back with the ref - ref wish to be same instance crash

							// Unit multipliers merge this segment into the running totals without
							// scaling.
							HgCalculations.seca1(1.0, 1.0, ref area, ref cg, ref Iyy, ref Izz, ref Iyz, segArea, YZmedCurve, segIyy, segIzz, segIyz);

							// Curved segments take their angle from the chord points. Straight
							// ones take the direction angle at the start point plus PI/2.
							if (segment.Radius > MConst.TOLERANCE)
							{
								MPoint xAxis = new MPoint(mpc1.Y, mpc2.Z);
								shearAngle = MCurLib.vectorAng(mpc2, mpc1, xAxis);//vectorAng ok as long as sign not in use	
							}
							else//Straight
							{
								shearAngle = segment.cirAngle(segment.StartPoint) + MConst.PI / 2;
							}

							// Only the absolute cosine is used. A segment of area 10 at angle 0
							// adds 10, and at PI/2 it adds 0.
							volShear = volShear + (segArea * Math.Abs(Math.Cos(shearAngle)));
						}
					}
				}
			}

			// The total is added to the caller's value rather than assigned.
			verticalShearArea += volShear;
			return true;
		}



		#endregion
	}
}
