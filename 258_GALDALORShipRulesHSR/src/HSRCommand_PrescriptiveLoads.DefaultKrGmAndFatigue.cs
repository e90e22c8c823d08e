/*
 * Supplies default inputs for prescriptive loads: Kr and GM values and fatigue time shares for
 * each loading type, and the load type a compartment takes in a loading condition. Every lookup
 * has a Bulk and a Tank variant. The Kr and GM methods pass a fixed factor to GetFractionOfB and
 * round the result, and any combination they do not list gives 0. Compartment load types start at
 * GetDefaultCompartmentLoadType, which picks bulk or tank, dispatches on condition type, and falls
 * back to a mapping by compartment type. Each path clears the ref flag standard first and sets it
 * true only for combinations marked standard.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.ShipRules.HSR
{
	public partial class HSRCommand_PrescriptiveLoads : GALDALOR.ShipRules.Common.CommonCommand_PrescriptiveLoads
	{
		/// <summary>
		/// A null list is ignored. Otherwise the caller's list is passed on to
		/// GetStandardConditions with true as the third argument.
		/// </summary>
		private void GetStandardConditionsTank(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
		{
			if (conditions == null)
				return;

			GetStandardConditions(conditionType, conditions, true);
		}

		#region Kr

		/// <summary>
		/// Looks up a factor first by condition type and then by loading type. Density only matters
		/// for Intact Loaded and Intact Partial. Flooding ignores both the loading type and the
		/// density. Example: Intact, Partial, non-homogeneous gives GetFractionOfB(0.40), rounded
		/// to four decimals.
		/// </summary>
		private double GetDefaultKrBulk(ConditionTypeEnum conditionType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType)
		{
			double ret = 0.0;

			switch (conditionType)
			{
				case ConditionTypeEnum.Intact:
					switch (condition)
					{
						// Alt_Partial is listed only to leave the result at 0, the same result as
						// any loading type not listed here.
						case LoadingTypeEnum.Alt_Partial:
							break;
						case LoadingTypeEnum.Loaded:
							if (densityType == HSRDensityTypeEnum.Homogeneous)
								ret = GetFractionOfB(0.35);
							else
								ret = GetFractionOfB(0.42);
							break;
						case LoadingTypeEnum.Partial:
							if (densityType == HSRDensityTypeEnum.Homogeneous)
								ret = GetFractionOfB(0.35);
							else
								ret = GetFractionOfB(0.40);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.45);
							break;
						case LoadingTypeEnum.Alt_Loaded:
							ret = GetFractionOfB(0.40);
							break;
						case LoadingTypeEnum.HeavyLoad:
							ret = GetFractionOfB(0.42);
							break;
					}
					break;
				// Fatigue has no density branch and no HeavyLoad entry, so HeavyLoad gives 0 here.
				case ConditionTypeEnum.Fatigue:
					switch (condition)
					{
						case LoadingTypeEnum.Loaded:
							ret = GetFractionOfB(0.35);
							break;
						case LoadingTypeEnum.Partial:
							ret = GetFractionOfB(0.40);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.45);
							break;
						case LoadingTypeEnum.Alt_Loaded:
							ret = GetFractionOfB(0.40);
							break;
					}
					break;
				case ConditionTypeEnum.Flooding:
					ret = GetFractionOfB(0.35);
					break;
			}

			// Rounds to four decimals with midpoints going away from zero rather than to the even
			// digit. A 0 result from an unmatched case stays 0.
			return Math.Round(ret, 4, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// The tank variant works on Cargo, Alt_Cargo and Ballast instead of the bulk loading
		/// types. Fatigue has no Alt_Cargo entry, and Flooding gives a value only for Cargo, so
		/// Flooding Ballast returns 0.
		/// </summary>
		private double GetDefaultKrTank(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
		{
			double ret = 0.0;

			switch (conditionType)
			{
				case ConditionTypeEnum.Intact:
					switch (condition)
					{
						case LoadingTypeEnum.Cargo:
							ret = GetFractionOfB(0.35);
							break;
						case LoadingTypeEnum.Alt_Cargo:
							ret = GetFractionOfB(0.40);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.45);
							break;
					}
					break;
				case ConditionTypeEnum.Fatigue:
					switch (condition)
					{
						case LoadingTypeEnum.Cargo:
							ret = GetFractionOfB(0.35);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.45);
							break;
					}
					break;
				case ConditionTypeEnum.Flooding:
					if (condition == LoadingTypeEnum.Cargo)
						ret = GetFractionOfB(0.35);
					break;
			}

			return Math.Round(ret, 4, MidpointRounding.AwayFromZero);
		}

		#endregion Kr

		#region GM

		/// <summary>
		/// Has the same shape as GetDefaultKrBulk with its own factors. Under Fatigue, Partial uses
		/// 0.20, which matches the Intact non-homogeneous factor and not the homogeneous 0.12.
		/// </summary>
		private double GetDefaultGMBulk(ConditionTypeEnum conditionType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType)
		{
			double ret = 0.0;

			switch (conditionType)
			{
				case ConditionTypeEnum.Intact:
					switch (condition)
					{
						case LoadingTypeEnum.Alt_Partial:
							break;
						case LoadingTypeEnum.Loaded:
							if (densityType == HSRDensityTypeEnum.Homogeneous)
								ret = GetFractionOfB(0.12);
							else
								ret = GetFractionOfB(0.25);
							break;
						case LoadingTypeEnum.Partial:
							if (densityType == HSRDensityTypeEnum.Homogeneous)
								ret = GetFractionOfB(0.12);
							else
								ret = GetFractionOfB(0.20);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.33);
							break;
						case LoadingTypeEnum.Alt_Loaded:
							ret = GetFractionOfB(0.25);
							break;
						case LoadingTypeEnum.HeavyLoad:
							ret = GetFractionOfB(0.25);
							break;
					}
					break;
				case ConditionTypeEnum.Fatigue:
					switch (condition)
					{
						case LoadingTypeEnum.Loaded:
							ret = GetFractionOfB(0.12);
							break;
						case LoadingTypeEnum.Partial:
							ret = GetFractionOfB(0.20);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.33);
							break;
						case LoadingTypeEnum.Alt_Loaded:
							ret = GetFractionOfB(0.25);
							break;
					}
					break;
				case ConditionTypeEnum.Flooding:
					ret = GetFractionOfB(0.12);
					break;
			}

			return Math.Round(ret, 4, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Mirrors GetDefaultKrTank's branches with its own factors. Intact Alt_Cargo uses 0.24
		/// here, while GetDefaultGMBulk uses 0.25 for Alt_Loaded.
		/// </summary>
		private double GetDefaultGMTank(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
		{
			double ret = 0.0;

			switch (conditionType)
			{
				case ConditionTypeEnum.Intact:
					switch (condition)
					{
						case LoadingTypeEnum.Cargo:
							ret = GetFractionOfB(0.12);
							break;
						case LoadingTypeEnum.Alt_Cargo:
							ret = GetFractionOfB(0.24);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.33);
							break;
					}
					break;
				case ConditionTypeEnum.Fatigue:
					switch (condition)
					{
						case LoadingTypeEnum.Cargo:
							ret = GetFractionOfB(0.12);
							break;
						case LoadingTypeEnum.Ballast:
							ret = GetFractionOfB(0.33);
							break;
					}
					break;
				case ConditionTypeEnum.Flooding:
					if (condition == LoadingTypeEnum.Cargo)
						ret = GetFractionOfB(0.12);
					break;
			}

			return Math.Round(ret, 4, MidpointRounding.AwayFromZero);
		}

		#endregion GM

		#region Fatigue

		/// <summary>
		/// Picks time shares by two tests: rule length below 200, and whether the notation is
		/// Bulk_Carrier_E. The result is not rounded, and unlisted loading types give 0. In every
		/// branch the shares for the listed loading types add up to 1.0. Example: length 200 or
		/// more with Bulk_Carrier_E gives 0.25 + 0.25 + 0.2 + 0.3.
		/// </summary>
		private double GetDefaultFatiguePartOfTimeBulk(LoadingTypeEnum condition)
		{
			double ret =0.0;

            if (GetRuleLength() < 200.0)
            {
                if (ClassNotationBulkCarrier == (int)HSRShipClassNotationBulkCarrierEnum.Bulk_Carrier_E)
                {
                    // Short Bulk_Carrier_E ships get four shares: 0.6, 0.1, 0.15 and 0.15.
                    switch (condition)
                    {
                        case LoadingTypeEnum.Loaded:
                            ret = 0.6;
                            break;
                        case LoadingTypeEnum.Partial:
                            ret = 0.1;
                            break;
                        case LoadingTypeEnum.Ballast:
                            ret = 0.15;
                            break;
                        case LoadingTypeEnum.Alt_Loaded:
                            ret = 0.15;
                            break;
                    }
                }
				else
                {
                    // The holds list is filled for every loading type, but only its count is read,
                    // and only for Ballast and Alt_Loaded from the January2017 edition on.
                    List<int> holds = new List<int>();
                    GetHoldsAssignedAsBallastHoldsSeagoing(holds);

                    switch (condition)
                    {
                        case LoadingTypeEnum.Loaded:
                            ret = 0.7;
                            break;
                        case LoadingTypeEnum.Ballast:
							// Before the January2017 edition, Ballast takes 0.15 whether or not
							// any seagoing ballast holds exist.
							if (ShipHM.ApplicableRules.RuleEdition < (int)RuleEditionsCSR_HEnum.January2017)
								ret = 0.15;
							else
							{
								// With seagoing ballast holds, the time moves from Ballast (0.05)
								// to Alt_Loaded (0.25). Without them, Ballast takes 0.3 and
								// Alt_Loaded 0, so 0.7 for Loaded still completes 1.0.
								if (holds.Count > 0)
									ret = 0.05;
								else
									ret = 0.3;
							}
							break;
                        case LoadingTypeEnum.Alt_Loaded:
							if (ShipHM.ApplicableRules.RuleEdition < (int)RuleEditionsCSR_HEnum.January2017)
								ret = 0.15;
							else
							{
								if (holds.Count > 0)
									ret = 0.25;
								else
									ret = 0;
							}
							break;	
					}
                }
            }
            else if (ClassNotationBulkCarrier == (int)HSRShipClassNotationBulkCarrierEnum.Bulk_Carrier_E)
            {
                    // Ships of rule length 200 or more with the Bulk_Carrier_E notation give
                    // Partial a share of 0.25.
                    switch (condition)
                    {
                        case LoadingTypeEnum.Loaded:
                            ret = 0.25;
                            break;
                        case LoadingTypeEnum.Partial:
                            ret = 0.25;
                            break;
                        case LoadingTypeEnum.Ballast:
                            ret = 0.2;
                            break;
                        case LoadingTypeEnum.Alt_Loaded:
                            ret = 0.3;
                            break;
                    }
            }
            else
            {
                    // Other ships of rule length 200 or more give Partial no share. The three
                    // listed shares are 0.5 + 0.2 + 0.3.
                    switch (condition)
                    {
                        case LoadingTypeEnum.Loaded:
                            ret = 0.5;
                            break;
                        case LoadingTypeEnum.Ballast:
                            ret = 0.2;
                            break;
                        case LoadingTypeEnum.Alt_Loaded:
                            ret = 0.3;
                            break;
                    }
            }

			return ret;
		}

		/// <summary>
		/// Cargo and Ballast each get 0.5, independent of length, notation and rule edition. Any
		/// other loading type gives 0.
		/// </summary>
		private double GetDefaultFatiguePartOfTimeTank(LoadingTypeEnum condition)
		{
			double ret = 0.0;

			switch (condition)
			{
				case LoadingTypeEnum.Cargo:
					ret = 0.5;
					break;
				case LoadingTypeEnum.Ballast:
					ret = 0.5;
					break;
			}

			return ret;
		}

		#endregion Fatigue

		#region Compartment load type

		/// <summary>
		/// Returns Undefined with standard false when the condition is null, its loading type is
		/// null, or the compartment is null. A positive ClassNotationBulkCarrier selects the bulk
		/// rules, and any other value selects the tank rules.
		/// </summary>
		private CompLoadTypeEnum GetDefaultCompartmentLoadType(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
		{
			CompLoadTypeEnum ret = CompLoadTypeEnum.Undefined;

			standard = false;
			if (loadingCondition == null)
				return ret;
			if (loadingCondition.IsmLoadingTypeNull())
				return ret;
			if (compartment == null)
				return ret;

			if (ClassNotationBulkCarrier > 0)
				ret = GetDefaultCompartmentLoadTypeBulk(loadingCondition, compartment, conditionType, ref standard);
			else
				ret = GetDefaultCompartmentLoadTypeTank(loadingCondition, compartment, conditionType, ref standard);
			// When the specific rules found nothing, non-flooding conditions fall back to a
			// mapping by compartment type, and the result is never standard. Example: a cofferdam
			// in an Intact bulk Loaded condition is not in the Loaded switch, so it lands here as
			// WB. Flooding keeps Undefined, as do compartment types not in this switch.
			if (ret == CompLoadTypeEnum.Undefined && conditionType != ConditionTypeEnum.Flooding)
			{
				CSRCompartmentTypeEnum csrCompType = GetCSISCompartmentCSRType(compartment);

				standard = false;
				switch (csrCompType)
				{
					case CSRCompartmentTypeEnum.CargoHold:
						ret = CompLoadTypeEnum.Cargo;
						break;
					case CSRCompartmentTypeEnum.Cofferdam:
						ret = CompLoadTypeEnum.WB;
						break;
					case CSRCompartmentTypeEnum.Oil_Tank_Full_Depth:
						ret = CompLoadTypeEnum.WB;
						break;
					case CSRCompartmentTypeEnum.Wing_Tank:
						ret = CompLoadTypeEnum.WingTank;
						break;
					case CSRCompartmentTypeEnum.DoubleSide:
						ret = CompLoadTypeEnum.DoubleSideTank;
						break;
					case CSRCompartmentTypeEnum.DoubleBottom:
						ret = CompLoadTypeEnum.DoubleBottom;
						break;
					case CSRCompartmentTypeEnum.VoidSpace:
						ret = CompLoadTypeEnum.WB;
						break;
					case CSRCompartmentTypeEnum.Combination_Tank:
						ret = CompLoadTypeEnum.WB;
						break;
					case CSRCompartmentTypeEnum.Other:
						ret = CompLoadTypeEnum.Void;
						break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Chooses the bulk rules for the condition type. A condition type not listed returns
		/// Undefined and leaves standard as the caller set it.
		/// </summary>
		private CompLoadTypeEnum GetDefaultCompartmentLoadTypeBulk(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, 
																	ref bool standard)
		{
			CompLoadTypeEnum ret = CompLoadTypeEnum.Undefined;
			switch (conditionType)
			{
				case ConditionTypeEnum.Intact:
					ret = GetDefaultCompartmentLoadTypeBulkIntact(loadingCondition, compartment, ref standard);
					break;
				case ConditionTypeEnum.Fatigue:
					ret = GetDefaultCompartmentLoadTypeBulkFatigue(loadingCondition, compartment, ref standard);
					break;
				case ConditionTypeEnum.Flooding:
					ret = GetDefaultCompartmentLoadTypeBulkFlooding(loadingCondition, compartment, ref standard);
					break;
			}

			return ret;
		}

		/// <summary>
		/// Clears standard and returns Undefined on null input, so it is also safe to call on its
		/// own. It then reads density, loading type, compartment type and hold number from the CSIS
		/// model.
		/// </summary>
		private CompLoadTypeEnum GetDefaultCompartmentLoadTypeBulkIntact(CLoadCondition loadingCondition, CCompartment compartment, ref bool standard)
		{
			CompLoadTypeEnum ret = CompLoadTypeEnum.Undefined;

			standard = false;
			if (loadingCondition == null)
				return ret;
			if (compartment == null)
				return ret;


			HSRDensityTypeEnum density = GetCSISLoadConditionDensityType(loadingCondition);
			LoadingTypeEnum holdCond = GetCSISLoadConditionCondition(loadingCondition);
			CSRCompartmentTypeEnum csrCompType = GetCSISCompartmentCSRType(compartment);
			int holdNumber = GetCSISCompartmentHoldNo(compartment);
			List<int> emptyHolds = new List<int>();
			List<int> ballastSeagoingHolds = new List<int>();

			// The empty-hold and seagoing-ballast-hold lists are only read in cargo-hold branches,
			// so they are filled only for cargo holds.
			if (csrCompType == CSRCompartmentTypeEnum.CargoHold)
			{
				GetEmptyHoldsForAlternateCondition(loadingCondition, emptyHolds);
				GetHoldsAssignedAsBallastHoldsSeagoing(ballastSeagoingHolds);
			}

			switch (holdCond)
			{
				case LoadingTypeEnum.Loaded:
					switch (csrCompType)
					{
						case CSRCompartmentTypeEnum.CargoHold:
							// A heterogeneous loaded hold carries cargo and ballast. It counts as
							// standard only under the Bulk_Carrier_E or Bulk_Carrier_ESP notation.
							if (density == HSRDensityTypeEnum.Heterogenous)
							{
								ret = CompLoadTypeEnum.CargoAndBallast;
								standard = ((ClassNotationBulkCarrier == (int)HSRShipClassNotationBulkCarrierEnum.Bulk_Carrier_E ||
											ClassNotationBulkCarrier == (int)HSRShipClassNotationBulkCarrierEnum.Bulk_Carrier_ESP));
							}
							else
							{
								ret = CompLoadTypeEnum.Cargo;
								standard = true;
							}
							break;
						case CSRCompartmentTypeEnum.DoubleSide:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleBottom:
							ret = CompLoadTypeEnum.DoubleBottom;
							standard = false;
							break;
						// In these switches, compartments of type Other take DoubleSideTank and
						// are never standard.
						case CSRCompartmentTypeEnum.Other:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Wing_Tank:
							ret = CompLoadTypeEnum.WingTank;
							standard = false;
							break;
					}
					break;
				case LoadingTypeEnum.Partial:
					switch (csrCompType)
					{
						case CSRCompartmentTypeEnum.CargoHold:
							if (density == HSRDensityTypeEnum.Heterogenous)
							{
								ret = CompLoadTypeEnum.CargoAndBallast;
							}
							else
							{
								ret = CompLoadTypeEnum.Cargo;
							}
							// A hold listed as empty for the alternate condition keeps its Cargo
							// or CargoAndBallast type, but standard stays false.
							if (!emptyHolds.Contains(holdNumber))
								standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleSide:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleBottom:
							ret = CompLoadTypeEnum.DoubleBottom;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Other:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Wing_Tank:
							ret = CompLoadTypeEnum.WingTank;
							standard = false;
							break;
					}
					break;
				case LoadingTypeEnum.Ballast:
					switch (csrCompType)
					{
						case CSRCompartmentTypeEnum.Cofferdam:
							ret = CompLoadTypeEnum.WB;
							standard = true;
							break;
						// In Ballast a cargo hold is WB but never standard. In Alt_Loaded it is
						// standard only when it is listed as a seagoing ballast hold.
						case CSRCompartmentTypeEnum.CargoHold:
							ret = CompLoadTypeEnum.WB;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.DoubleSide:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleBottom:
							ret = CompLoadTypeEnum.DoubleBottom;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Other:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Wing_Tank:
							ret = CompLoadTypeEnum.WingTank;
							standard = false;
							break;
						// A void space is loaded as WB. It counts as standard only when
						// IsCSISCompartmentDoubleSideTank reports it as a double side tank.
						case CSRCompartmentTypeEnum.VoidSpace:
							ret = CompLoadTypeEnum.WB;
							if (IsCSISCompartmentDoubleSideTank(compartment))
								standard = true;
							break;
					}
					break;
				case LoadingTypeEnum.Alt_Loaded:
					switch (csrCompType)
					{
						case CSRCompartmentTypeEnum.Cofferdam:
							ret = CompLoadTypeEnum.WB;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.CargoHold:
							ret = CompLoadTypeEnum.WB;
							if (ballastSeagoingHolds.Contains(holdNumber))
								standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleSide:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleBottom:
							ret = CompLoadTypeEnum.DoubleBottom;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Other:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Wing_Tank:
							ret = CompLoadTypeEnum.WingTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.VoidSpace:
							ret = CompLoadTypeEnum.WB;
							if (IsCSISCompartmentDoubleSideTank(compartment))
								standard = true;
							break;
					}
					break;
				// Under HeavyLoad only the cargo hold is standard. The double side is not standard
				// here, unlike under the other loading types.
				case LoadingTypeEnum.HeavyLoad:
					switch (csrCompType)
					{
						case CSRCompartmentTypeEnum.CargoHold:
							ret = CompLoadTypeEnum.HeavyLoad;
							standard = true;
							break;
						case CSRCompartmentTypeEnum.DoubleSide:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.DoubleBottom:
							ret = CompLoadTypeEnum.DoubleBottom;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Other:
							ret = CompLoadTypeEnum.DoubleSideTank;
							standard = false;
							break;
						case CSRCompartmentTypeEnum.Wing_Tank:
							ret = CompLoadTypeEnum.WingTank;
							standard = false;
							break;
					}
					break;
				// Cargo and Alt_Cargo give results only for CSR combination carriers. Otherwise
				// the result is Undefined, and the caller's fallback mapping then applies for
				// non-flooding conditions.
				case LoadingTypeEnum.Cargo:
					// CSR combination carriers conditions
					if (ShipHM.ApplicableRules.IsCSRCombinationCarrier)
					{
						switch (csrCompType)
						{
							case CSRCompartmentTypeEnum.Other:
								break;
							case CSRCompartmentTypeEnum.DoubleSide:
								ret = CompLoadTypeEnum.DoubleSideTank;
								standard = true;
								break;
							case CSRCompartmentTypeEnum.DoubleBottom:
								ret = CompLoadTypeEnum.DoubleBottom;
								standard = false;
								break;
							// For combination carriers the cargo hold is Void and counts as
							// standard. Other is listed only to leave the result Undefined.
							case CSRCompartmentTypeEnum.CargoHold:
								ret = CompLoadTypeEnum.Void;
								standard = true;
								break;
							case CSRCompartmentTypeEnum.Wing_Tank:
								ret = CompLoadTypeEnum.WingTank;
								standard = false;
								break;
						}
					}
					break;
				case LoadingTypeEnum.Alt_Cargo:
					// CSR combination carriers conditions
					if (ShipHM.ApplicableRules.IsCSRCombinationCarrier)
					{
						switch (csrCompType)
						{
							case CSRCompartmentTypeEnum.Other:
								break;
							case CSRCompartmentTypeEnum.DoubleSide:
								ret = CompLoadTypeEnum.DoubleSideTank;
								standard = true;
								break;
							case CSRCompartmentTypeEnum.DoubleBottom:
								ret = CompLoadTypeEnum.DoubleBottom;
								standard = false;
								break;
							case CSRCompartmentTypeEnum.CargoHold:
								ret = CompLoadTypeEnum.Void;
								standard = true;
								break;
							case CSRCompartmentTypeEnum.Wing_Tank:
								ret = CompLoadTypeEnum.WingTank;
								standard = false;
								break;
						}
					}
					break;

			}

			// Compartment types a switch does not list return Undefined, and standard keeps the
			// false set at entry.
			return ret;
		}

		#endregion

	}
}
