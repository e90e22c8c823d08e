/*
 * Adds one stiffener's area and moments to the sagging and hogging effective sections, scaled by
 * the capacity model's efficiency parameters, and updates deck or bottom totals. The constructor
 * registers the object on its stiffener and keeps the owning HULSPanel. AddToEffectiveSection
 * reads area, centroid and global-axis moments from the stiffener's HullGirderCalc object and uses
 * the panel's bending efficiency.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
	/// <summary>
	/// Defines a HULS stiffener. HULS specific data for a stiffener
	/// </summary>
	public class HULSStiffener : MAnalysisObject
	{
		#region Private variable
		private MStiffener _mStiffener;
		private HULSPanel _hgPanel;
		#endregion

		#region constructor
		public HULSStiffener(MStiffener stiffener, HULSPanel hgPanel)
		{
			// Set variables
			_mStiffener = stiffener;
			this._hgPanel = hgPanel;
			stiffener.AnalysisObjects.Add(this);
			AnalysisObjectType = MEnumAnalysisObjectType.GlobalULS;
		}


		#endregion

		#region Public properties

		public MStiffener MStiffener { get => _mStiffener; set => _mStiffener = value; }
		public HULSPanel HgPanel { get => _hgPanel; set => _hgPanel = value; }

		#endregion

		#region Public methods

		public bool AddToEffectiveSection(HgCrossSectionalSelectedData HulsEffSagBuilt, HgCrossSectionalSelectedData HulsEffHogBuilt, MCapacityModel capModel, HULSresults HULSresults)
		{
			// Buckling stiffeners add nothing but still report success.
			if (_mStiffener.IsBucklingStiffener)
				return true;

			HULSPanel hgpanel = _hgPanel;
			HULSCrossSection mcs = hgpanel.HgCrossSection;
			int NoOfInstances = _mStiffener.GetNoOfInstances();
			int NoOfInstancesMultiplier = 1;
			bool isInBott = Rule32Wrapper.isInJTPBottomRegion((int)MStiffener.Level1Position) == 1;
			bool isInDk = Rule32Wrapper.isInJTPDeckRegion((int)MStiffener.Level1Position) == 1;
			// The multiplier is fixed at 1 and there is no posNeg, so the sign depends only on the
			// instance count and efficiency. For example, 3 * 80 / 100 = 2.4.
			double ShiftMultiplier = NoOfInstancesMultiplier * NoOfInstances * hgpanel.mPanel.BendingEfficiency / 100.0; //stf steel
			double area;
			MPoint cg = new MPoint();


			// The stiffener must carry an HgStiffener registered as HullGirderCalc for this cast
			// and the reads below.
			HgStiffener hgstiffener = (HgStiffener)_mStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);

			// The area is divided by 100, while the moments below are multiplied by 1e8, before
			// they join the accumulators.
			area = hgstiffener.Area / 100;
			cg.SetCoordinates(hgstiffener.Centroid.Y, hgstiffener.Centroid.Z);

			var eta_p_sag = 0.0; var eta_p_hog = 0.0;
			var stfreducArea_Sag = 0.0; var stfreducArea_Hog = 0.0;
			if (capModel.HasHoggingLoads == true)
			{
				eta_p_hog = capModel.EfficiencyParameterHog;
				stfreducArea_Hog = area * eta_p_hog;
			}
			else
			{
				eta_p_hog = 1.0;
				stfreducArea_Hog = area;
			}
			if (capModel.HasSaggingLoads == true)
			{
				eta_p_sag = capModel.EfficiencyParameterSag;
				stfreducArea_Sag = area * eta_p_sag;
			}
			else
			{
				eta_p_sag = 1.0;
				stfreducArea_Sag = area;
			}

			// Uses the same 0.001 threshold and deck rule as the panel. The gross area goes to
			// AreaDeck and the reduced area to AreaDeckEffSagPuls.
			if (stfreducArea_Sag > 0.001)
			{
				HgCalculations.seca1(NoOfInstances, ShiftMultiplier, ref HulsEffSagBuilt.Area,
										ref HulsEffSagBuilt.Centroid, ref HulsEffSagBuilt.MomentY,
										ref HulsEffSagBuilt.MomentZ, ref HulsEffSagBuilt.MomentYZ,
										stfreducArea_Sag, cg, hgstiffener.IyGlobalAxis * 100000000.0 * eta_p_sag, hgstiffener.IzGlobalAxis * 100000000.0 * eta_p_sag, hgstiffener.IyzGlobalAxis * 100000000.0 * eta_p_sag);

				if (isInDk)
				{
					HULSresults.AreaDeck = HULSresults.AreaDeck + area * ShiftMultiplier;
					HULSresults.AreaDeckEffSagPuls = HULSresults.AreaDeckEffSagPuls + stfreducArea_Sag * ShiftMultiplier;
				}
			}

			// Mirrors the sagging branch for the hogging section and bottom totals.
			if (stfreducArea_Hog > 0.001)
			{
				HgCalculations.seca1(NoOfInstances, ShiftMultiplier, ref HulsEffHogBuilt.Area,
										ref HulsEffHogBuilt.Centroid, ref HulsEffHogBuilt.MomentY,
										ref HulsEffHogBuilt.MomentZ, ref HulsEffHogBuilt.MomentYZ,
										stfreducArea_Hog, cg, hgstiffener.IyGlobalAxis * 100000000.0 * eta_p_hog, hgstiffener.IzGlobalAxis * 100000000.0 * eta_p_hog, hgstiffener.IyzGlobalAxis * 100000000.0 * eta_p_hog);

				if (isInBott)
				{
					HULSresults.AreaBott = HULSresults.AreaBott + area * ShiftMultiplier;
					HULSresults.AreaBottEffHogPuls = HULSresults.AreaBottEffHogPuls + stfreducArea_Hog * ShiftMultiplier;
				}
			}


			// The shown code always returns true.
			return true;
		}


		#endregion
	}
}
