/*
 * Works out the design pressure that one compartment puts on a structural point for a given
 * loading condition and load case, and builds a label naming where that pressure came from. Each
 * pressure method first picks a design load set and gives up when it is "-". It then chooses
 * between the external and internal paths and between dynamic and static calculations from the
 * loading condition. It may subtract the adjacent external pressure and finally fills the
 * reference label. The Mwv and Mwh wrappers pass fixed defaults to their calculators, and MwvLC_OK
 * fills a dynamic rule object's inputs before reading its result.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
	public partial class RV5RuleCalc : CommonRuleCalc
	{
		private bool _isBucklingPlanePlateTaskModelLoaded;

		/// <summary>
		/// Returns false without computing anything when no design load set applies or the scenario
		/// does not fit the loading condition; the outputs then keep the 0.0 and empty string set
		/// on entry.
		/// </summary>
		public bool PressureCalcForCompartment(Ship theShip, CrossSectionInfo crossSectInfo, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, DNVRV5CompartmentData compartment, bool otherCompartmentIsExternal, bool isCompartmentBoundary, string frameNo, double y, double z, double zInnerBottom_CL, MEnumLevel1 position, MEnumLevel2 girder, int tierNo, double slope, bool isWatertight, double yDeckCorner, double zDeckCorner, bool doNotCalcSloshLong, bool doNotCalcSloshTrans, 
			double slosh_BreadthStringerGirder, double slosh_GirderDistFromDeck, double slosh_DistFromLongBhd, double b1, double B1, double zw, double ySideShell_AtLCPz, bool isExposedPartOfMachineryCasing, bool isSuperStructureContributingToLongitudinalStrength, bool isFEA, bool isProtectedFrontBulkhead, out double pressureLoadCase,
			out string loadRef)
		{
			pressureLoadCase = 0.0;
			loadRef = "";

			// compLoad stays null for compartments without a CsisComp, and that null is passed on
			// to the design-load-set lookup and the internal pressure calculations.
			DNVRV5CompartmentLoad compLoad = null;
			if (compartment.CsisComp != null)
			    compLoad = loadingCondition.GetCompartmentLoad(compartment.CsisComp, true);

			string designLoadSet = getDesignLoadSet(loadScenario, loadingCondition, loadCase, compartment, compLoad, theShip, position, girder);
			if (designLoadSet == "-")
				return false;

			// The FFA_Draught_Increase and SRZ_Local_Strc scenarios are evaluated only for
			// seagoing, tank test and launching, or docking conditions; any other condition type
			// ends the call here.
			if ((loadScenario == CSRHLoadScenarioEnum.FFA_Draught_Increase || loadScenario == CSRHLoadScenarioEnum.SRZ_Local_Strc) && 
					loadingCondition.Condition!= LoadingTypeEnum.SeagoingCondition && loadingCondition.Condition != LoadingTypeEnum.TankTestAndLaunching && loadingCondition.Condition != LoadingTypeEnum.DockingCondition)
				return false;

			// Moonpools follow the external path even when they are not flagged external, but only
			// dynamic load cases give them a dedicated moonpool pressure.
			if (compartment.IsExternal || compartment.Type == CSRCompartmentTypeEnum.Moonpool)
			{
				if (loadingCondition.IsDynamicCondition(loadCase))
				{
					if (compartment.Type == CSRCompartmentTypeEnum.Moonpool)
						this.MoonPoolPressureForLoadCase(theShip, loadingCondition, crossSectInfo, loadCase, loadScenario, frameNo, z, out pressureLoadCase);
					else
					{
						this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, tierNo, yDeckCorner, zDeckCorner, loadingCondition.TlcMid, b1, B1, zw, ySideShell_AtLCPz,
							isExposedPartOfMachineryCasing, isSuperStructureContributingToLongitudinalStrength, isFEA, isProtectedFrontBulkhead, out pressureLoadCase, ref loadRef);
					}
				}
				else
				{
					this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, loadingCondition.TlcMid, out pressureLoadCase);
				}

				// For UDL-1 and UDL-2 the distributed deck load replaces whatever pressure was
				// computed above rather than adding to it.
				if (designLoadSet == "UDL-1" || designLoadSet == "UDL-2")
				{
					pressureLoadCase = this.CalculateDeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, 0.0);
				}
			}
			else
			{
                 //May override TLC if necessary
                double overrideTLC = loadingCondition.TlcMid;
				// Only these four sets lower the draught, to the smaller of Tm and a quarter of T;
				// with Tm = 8 and T = 20 it becomes min(8, 5) = 5. The override reaches only the
				// static calculations below, while dynamic ones still use TlcMid.
				if (designLoadSet == "WB-3" || designLoadSet == "WB-4" || designLoadSet == "TK-2" || designLoadSet == "TK-3")
				    overrideTLC = Math.Min(theShip.GeneralShipData.Tm, 0.25 * theShip.MainDimensions.T);

			    if (loadingCondition.IsDynamicCondition(loadCase))
				{
					InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compLoad,
						compartment, frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight, yDeckCorner, zDeckCorner, loadingCondition.TlcMid, out pressureLoadCase);

				}
				else
				{
					if (loadScenario == CSRHLoadScenarioEnum.Sloshing_SL)
						SloshingPressure(theShip, loadingCondition, compartment, isCompartmentBoundary, frameNo, position, girder, doNotCalcSloshLong,
							doNotCalcSloshTrans, slosh_BreadthStringerGirder, slosh_GirderDistFromDeck, slosh_DistFromLongBhd, y, z, out pressureLoadCase);
					else
					{
						StaticInternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartment, compLoad,
							frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight, yDeckCorner, zDeckCorner, overrideTLC, out pressureLoadCase);
					}
				}

				// The outside pressure is removed only for points with an undefined girder and a
				// listed water ballast or tank set. For example, 120 internal against 45 external
				// leaves a net 75.
				bool isPeXToBeSubtracted = isPexToBeSubtracted(designLoadSet, girder);
				if (otherCompartmentIsExternal && isPeXToBeSubtracted && loadScenario != CSRHLoadScenarioEnum.Sloshing_SL)
				{
					double pex;

					if (loadingCondition.IsDynamicCondition(loadCase))
					{
						// ExternalPressureForLoadCase may write loadRef through its ref parameter,
						// and that text is kept because the default label below is built only when
						// loadRef is still blank.
						this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, tierNo, yDeckCorner, zDeckCorner, loadingCondition.TlcMid, b1, B1, zw,
							ySideShell_AtLCPz, isExposedPartOfMachineryCasing, isSuperStructureContributingToLongitudinalStrength, isFEA, isProtectedFrontBulkhead, out pex, ref loadRef);
					}
					else
					{
						StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, overrideTLC, out pex);
					}

					pressureLoadCase -= pex;
				}

				if (designLoadSet == "UDL-1" || designLoadSet == "UDL-2")
				{
					pressureLoadCase = this.CalculateDeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, 0.0);
				}
			}

			if (string.IsNullOrWhiteSpace(loadRef))
				loadRef = designLoadSet + ", " + loadingCondition.Name + ", " + loadCase.ToString();

			return true;
		}

		/// <summary>
		/// Both conditions must hold: any defined girder disables the subtraction, and TK-3 is
		/// absent from the list, so tanks in that set keep their full internal pressure.
		/// </summary>
		private bool isPexToBeSubtracted(string designLoadSet, MEnumLevel2 girder)
		{
			if (girder != MEnumLevel2.Undefined)
				return false;

			if (designLoadSet == "WB-1" || designLoadSet == "WB-2" || designLoadSet == "WB-3" || designLoadSet == "WB-4" || designLoadSet == "WB-5" || designLoadSet == "TK-1" || designLoadSet == "TK-2")
				return true;

			return false;
		}

		/// <summary>
		/// Calculate pressure for compartments for PSM.
		/// </summary>
		public bool PressureCalcForCompartmentForPSM(Ship theShip, CrossSectionInfo crossSectInfo, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, DNVRV5CompartmentData compartment, bool otherCompartmentIsExternal, bool isCompartmentBoundary, 
			string frameNo, double yInner, double zInner, double yOuter, double zOuter, double zInnerBottom_CL, MEnumLevel1 positionInner, MEnumLevel2 girderInner, double slopeInner, bool isWatertight, double yDeckCorner, double zDeckCorner, bool hasCLBHD,
			out double intPressure, out double extPressure, out double pressureLoadCase, out string loadRef)
		{
			intPressure = 0.0;
			extPressure = 0.0;
			pressureLoadCase = 0.0;
			loadRef = "";
			// The shared external pressure method is always called here in non-FEA mode, with zero
			// tier number, b1, B1, zw and side-shell breadth and with all its boolean options off.
			bool fea = false;

			// Sloshing is not handled by this variant and returns false with zero outputs.
			if (loadScenario == CSRHLoadScenarioEnum.Sloshing_SL)
				return false;

            DNVRV5CompartmentLoad compLoad = null;
            if (compartment.CsisComp != null)
            {
                // Unlike the general method, a compartment that has a CsisComp but no load in this
                // loading condition stops the calculation here.
                compLoad = loadingCondition.GetCompartmentLoad(compartment.CsisComp, false);

                if (compLoad == null)
                    return false;
            }

			string designLoadSet = "-";
			double tlc;
			bool pexToBeSubtracted;

			// Besides the design load set, the lookup supplies the draught and the subtraction
			// decision that every pressure call below uses in place of TlcMid.
			this.getDesignLoadSetForPSM(theShip, positionInner, loadScenario, loadingCondition, loadCase, compartment, compLoad, hasCLBHD, out tlc, out pexToBeSubtracted, out designLoadSet);
			if (designLoadSet == "-")
				return false;

			MEnumLevel1 posInOut;
			// The inner position decides which inner hull side code is used for the outer point.
			// Positions other than these two peak bulkhead codes raise an exception, so callers
			// must only pass those.
			if (positionInner == MEnumLevel1.PSM_PeakFrntStep_BWDBhdOfPeakTank)
				posInOut = MEnumLevel1.PSM_InnerHullOOlSS;
			else if (positionInner == MEnumLevel1.PSM_PeakAftStep_FWDBhdOfPeakTank)
				posInOut = MEnumLevel1.PSM_InnerHullOOlPS;
			else
				throw new Exception("Position code not implemented.");

			if (compartment.IsExternal)
			{
				if (loadingCondition.IsDynamicCondition(loadCase))
					ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, posInOut, 0, yDeckCorner, zDeckCorner, tlc, 0, 0, 0, 0, false, false, fea, false, out extPressure, ref loadRef);
				else
					StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, posInOut, tlc, out extPressure);

				pressureLoadCase = extPressure;
			}
			else
			{
				//Calculate internal pressure
				if (loadingCondition.IsDynamicCondition(loadCase))
				{
					InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compLoad,
						compartment, frameNo, yInner, zInner, zInnerBottom_CL, positionInner, girderInner, slopeInner, isWatertight, yDeckCorner, zDeckCorner, tlc, out intPressure);

				}
				else
				{
					StaticInternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartment, compLoad,
						frameNo, yInner, zInner, zInnerBottom_CL, positionInner, girderInner, slopeInner, isWatertight, yDeckCorner, zDeckCorner, tlc, out intPressure);
				}

				// extPressure stays 0.0 unless it is computed here, so the net result below equals
				// the internal pressure when no subtraction applies.
				if (otherCompartmentIsExternal && pexToBeSubtracted)
				{
					//Calculate adjacent external pressure
					if (loadingCondition.IsDynamicCondition(loadCase))
						ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, posInOut, 0, yDeckCorner, zDeckCorner, tlc, 0, 0, 0, 0, false, false, fea, false, out extPressure, ref loadRef);
					else
						StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, posInOut, tlc, out extPressure);
				}
				
				pressureLoadCase = intPressure - extPressure;
			}

			// Unlike the general method, the label is always rebuilt here and overwrites any text
			// the external pressure call put into loadRef.
			loadRef = designLoadSet + ", " + loadingCondition.Name + ", " + loadCase.ToString();

			return true;
		}

		/// <summary>
		/// Evaluates at zero coordinates with an undefined position, using TlcMid as the draught;
		/// non-dynamic load cases yield 0.0.
		/// </summary>
		public double CalculateMwvForLoadCase(Ship theShip, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, string frameNo)
		{
			double mwvLC;
			this.MwvLC_OK(theShip, loadScenario, loadingCondition, loadCase, frameNo, 0, 0, MEnumLevel1.Undefined, 0, 0, loadingCondition.TlcMid, out mwvLC);
			return mwvLC;
		}

		public void MwvLC_OK(Ship theShip, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, string frameNo, double y, double z, GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1 level1Position, double yDeckCorner, double zDeckCorner, double draught, out double M_wv_LC)
		{
			// Static load cases skip the rule evaluation, so they return this 0.0.
			M_wv_LC = 0.0;

			if (loadingCondition.IsDynamicCondition(loadCase))
			{
				// The rule object is dynamic, so misspelt input or result names only fail at run
				// time. All inputs are assigned before MwvLC is read, and the result is cast to
				// double.
				dynamic rules = _ruleClient.Rules.MwvLC_OK;

				rules.shipHM = theShip;
				rules.HSRCommon = GetHSRCommon();
				// The frame position is scaled by 1/1000, so a frame at 45000 is passed as 45.
				rules.dist_AP = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
				// The draught argument, not TlcMid, sets the draught used in this rule evaluation.
				rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
				rules.HSRDesignLoads = GetHSRDesignLoads(false, yDeckCorner, zDeckCorner);
				rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
				// Both sag and hog scaling factors are fixed at 1.0 whatever the loading
				// condition.
				rules.scalingFactorSag = 1.0;
				rules.scalingFactorHog = 1.0;

				M_wv_LC = (double)rules.MwvLC;
			}
		}

		/// <summary>
		/// Mirrors CalculateMwvForLoadCase, passing TlcMid as the draught and returning the value
		/// that MwhLC_OK writes.
		/// </summary>
		public double CalculateMwhForLoadCase(Ship theShip, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, string frameNo)
		{
			double mwhLC;
			this.MwhLC_OK(theShip, loadScenario, loadingCondition, loadCase, frameNo, loadingCondition.TlcMid, out mwhLC);
			return mwhLC;
		}
	}
}
