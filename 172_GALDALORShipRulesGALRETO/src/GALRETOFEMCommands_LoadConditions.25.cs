/*
 * Provides load-condition logic for a cargo-hold FE model. It finds the transverse bulkheads
 * around a hold and chooses where torsion, vertical and horizontal bending targets are evaluated.
 * It also reads still-water bending and shear values from stored curves. Bulkhead positions come
 * from the compartment commands, either as main transverse bulkheads or as container hold bounding
 * boxes, or from target positions stored on a load condition. The torsion methods apply a midship
 * rule to those positions to pick the aft or forward bulkhead. Curve lookups build a ship type,
 * condition and curve name from the load scenario and pass them with _csisShip to the shared curve
 * readers.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using CsisModel = GALDALOR.Nauticus.Hull.CsisModel;
using CEnums = GALDALOR.Nauticus.Hull.CsisModel.Enums;
using CEntity = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Reads the dynamic acceleration flag from the first attribute row of a compartment load.
        /// It falls back to 0 when the load is null, has no attribute rows or the field is null, so
        /// callers always get a usable int.
        /// </summary>
        public static int GetCSISCompartmentLoadDynamicAcc(CEntity.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
            {
                return 0;
            }
            int dynamicAcc = 0;
            CEntity.CCompLoadAttr[] attrRows = csisCompLoad.GetCCompLoadAttrRows();
            // Only the first row is consulted; any further attribute rows are ignored.
            if ((attrRows != null) && (attrRows.Length >= 1) && !attrRows[0].IsmDynamicAccNull())
            {
                dynamicAcc = attrRows[0].mDynamicAcc;
            }
            return dynamicAcc;
        }

        public override void DeleteCSISCompartmentLoad(CEntity.CCompLoad compLoad)
        {
            base.DeleteCSISCompartmentLoad(compLoad);
            var loadCondition = compLoad.CLoadCondition;
        }

        public override void DeleteCSISHatchCoverLoad(CEntity.CHatchCoverLoad hatchCoverLoad)
        {
            base.DeleteCSISHatchCoverLoad(hatchCoverLoad);
            var loadCondition = hatchCoverLoad.CLoadCondition;
        }

        /// <summary>
        /// Fills bhdPos with four bulkhead positions around the hold whose interior contains
        /// xMidTank: the one before the aft bulkhead, aft, forward and the one after. For example,
        /// with main bulkheads [10, 30, 50, 70, 90] and xMidTank 55, the interval 50..70 matches
        /// and bhdPos becomes [30, 50, 70, 90] with true returned.
        /// </summary>
        public override bool GetCargoHoldModelTransverseBulkheadPositions(double xMidTank, List<double> bhdPos)
        {
            if (bhdPos == null)
            {
                return false;
            }
            // The caller's list is cleared first, so earlier contents never mix with the result.
            bhdPos.Clear();
            List<double> mainTranBhdPos = new List<double>();
            ((GALRETOFEMCommands_Compartments)CompCmd).GetMainTransverseBulkheadPositions(-1000.0, 1000.0, mainTranBhdPos);
            bool holdFound = false;
            // The loop stops at the first matching interval. The comparisons are strict, so an
            // xMidTank lying exactly on a bulkhead matches no interval and the method returns
            // false.
            for (int i = 0; (i < (mainTranBhdPos.Count - 1)) && !holdFound; i++)
            {
                double xPrevious = mainTranBhdPos[i];
                double xNext = mainTranBhdPos[i + 1];
                if ((xMidTank > xPrevious) && (xMidTank < xNext))
                {
                    holdFound = true;
                    // A hold in the first interval has no bulkhead aft of it. The method then
                    // reports false, although the aft, forward and possibly next positions are
                    // still appended.
                    if (i > 0)
                    {
                        bhdPos.Add(mainTranBhdPos[i - 1]);
                    }
                    else
                    {
                        holdFound = false;
                    }
                    bhdPos.Add(xPrevious);
                    bhdPos.Add(xNext);
                    CEnums.CargoRegionEnum cargoRegion = default(CEnums.CargoRegionEnum);
                    double xAftExtent = 0.0;
                    double xFwdExtent = 0.0;
                    // For the aftmost cargo hold the forward end of the FE model extent replaces
                    // the next main bulkhead. In the example above, with a forward extent of 95,
                    // bhdPos would end as [30, 50, 70, 95].
                    if (BcCmd.GetCargoRegion(ref cargoRegion) && (cargoRegion == CEnums.CargoRegionEnum.AftmostCargoHold) && BcCmd.GetFEModelExtent(ref xAftExtent, ref xFwdExtent))
                    {
                        bhdPos.Add(xFwdExtent);
                    }
                    else
                    {
                        // Outside that case, a hold in the last interval has no further bulkhead,
                        // and the result becomes false with three positions in the list.
                        if ((i + 2) < mainTranBhdPos.Count)
                        {
                            bhdPos.Add(mainTranBhdPos[i + 2]);
                        }
                        else
                        {
                            holdFound = false;
                        }
                    }
                }
            }
            return holdFound;
        }

        /// <summary>
        /// Prefers the aft and forward target bulkhead positions stored on the load condition. It
        /// uses them only when both are set; otherwise it derives the positions from the
        /// condition's mid-hold number. Both outputs are 0.0 when nothing is found.
        /// </summary>
        public override bool GetTargetTransverseBulkheadPositionsForLoadCondition(CEntity.CLoadCondition csisLC, out double xAft, out double xFwd)
        {
            xAft = 0.0;
            xFwd = 0.0;
            bool posFound = false;
            if (!csisLC.IsmPosAftTargetBhdNull() && !csisLC.IsmPosFwdTargetBhdNull())
            {
                xAft = csisLC.mPosAftTargetBhd;
                xFwd = csisLC.mPosFwdTargetBhd;
                posFound = true;
            }
            else
            {
                int holdNo = GetCSISLoadConditionMidHoldNo(csisLC);
                posFound = GetTransverseBulkheadPositionsForHoldNo(holdNo, out xAft, out xFwd);
            }
            return posFound;
        }

        /// <summary>
        /// Returns the aft and forward x limits of a hold identified by its number, using one of
        /// two strategies depending on ship type. Both outputs stay 0.0 and the result is false
        /// when no matching hold is found.
        /// </summary>
        public bool GetTransverseBulkheadPositionsForHoldNo(int holdNo, out double xAft, out double xFwd)
        {
            xAft = 0.0;
            xFwd = 0.0;
            bool posFound = false;
            // For container carriers the limits are the union of the bounding boxes of all
            // cellular container holds sharing the hold number. The smallest start x and the
            // largest end x are kept, so split holds span their full length.
            if (IsContainerCarrier)
            {
                List<CEntity.CCompartment> csisCargoTanks = new List<CEntity.CCompartment>();
                CompCmd.GetCSISCompartments(csisCargoTanks, (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CellularContainerHold);
                bool first = true;
                foreach (CEntity.CCompartment csisCargoTank in csisCargoTanks)
                {
                    if (FEMCommands_Compartments.GetCSISCompartmentHoldNo(csisCargoTank) == holdNo)
                    {
                        Vector beg = new Vector();
                        Vector end = new Vector();
                        FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisCargoTank, beg, end);
                        // The first matching box initialises the range; later boxes only widen it
                        // through Min and Max.
                        if (first)
                        {
                            xAft = beg.x;
                            xFwd = end.x;
                            first = false;
                            posFound = true;
                        }
                        else
                        {
                            xAft = Math.Min(xAft, beg.x);
                            xFwd = Math.Max(xFwd, end.x);
                        }
                    }
                }
            }
            else
            {
                GALRETOFEMCommands_Compartments melvenixCmd = (GALRETOFEMCommands_Compartments)CompCmd;
                // For other ships a representative x for the hold's tank is taken and the main
                // transverse bulkhead pair strictly enclosing it becomes the result. An x exactly
                // on a bulkhead finds no pair.
                double xCtank = melvenixCmd.GetXAtCSISTankHoldNo(holdNo);
                List<double> mainTranBhdPos = new List<double>();
                melvenixCmd.GetMainTransverseBulkheadPositions(-1000.0, 1000.0, mainTranBhdPos);
                for (int i = 0; (i < (mainTranBhdPos.Count - 1)) && !posFound; i++)
                {
                    double xPrevious = mainTranBhdPos[i];
                    double xNext = mainTranBhdPos[i + 1];
                    if ((xCtank > xPrevious) && (xCtank < xNext))
                    {
                        posFound = true;
                        xAft = mainTranBhdPos[i];
                        xFwd = mainTranBhdPos[i + 1];
                    }
                }
            }
            return posFound;
        }

        /// <summary>
        /// Produces frame positions strictly inside the FE model extent. It returns false when the
        /// list is null, the extent cannot be read or the extent is empty or reversed (xFwd not
        /// greater than xAft).
        /// </summary>
        public override bool GetCargoHoldModelFramePositions(List<double> framePositions)
        {
            if (framePositions == null)
            {
                return false;
            }
            double xAft = 0.0;
            double xFwd = 0.0;
            if (!BcCmd.GetFEModelExtent(ref xAft, ref xFwd) || (xFwd <= xAft))
            {
                return false;
            }
            // Calculate frame positions...
            GetFramePositions(xAft + 0.1, xFwd - 0.1, framePositions);
            return true;
        }

        /// <summary>
        /// Resolves the hold's bulkhead limits and delegates to the position-based overload. If the
        /// hold is not found, both limits are 0.0 and the result is 0.0.
        /// </summary>
        public double GetDefaultTargetAppPosTM(CEnums.CargoRegionEnum cargoRegion, int midHoldNo, CEnums.HSRLoadCaseEnum loadCase)
        {
            double xAft = 0.0;
            double xFwd = 0.0;
            GetTransverseBulkheadPositionsForHoldNo(midHoldNo, out xAft, out xFwd);
            return GetDefaultTargetAppPosTM(cargoRegion, xAft, xFwd, loadCase);
        }

        /// <summary>
        /// Picks the x where the torsional moment target applies. It returns the hold midpoint when
        /// the load case is not eligible or the region is not among those handled by the switch.
        /// </summary>
        public double GetDefaultTargetAppPosTM(CEnums.CargoRegionEnum cargoRegion, double xAft, double xFwd, CEnums.HSRLoadCaseEnum loadCase)
        {
            double midPosition = (xAft + xFwd) / 2.0;
            double targetTMPosition = midPosition;
            if (IsCalculationOfTargetTMApplicable(loadCase))
            {
                switch (cargoRegion)
                {
                    case CEnums.CargoRegionEnum.MidshipCargoArea:
                        // The midship choice compares the hold midpoint with Lbp - L + 0.531 * L.
                        // For L = 200 and Lbp = 205 this is 5 + 106.2 = 111.2. A hold spanning
                        // 90..110 has midpoint 100, below 111.2, so its aft bulkhead at 90 is
                        // chosen.
                        double xMidMean = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.531 * ShipHM.MainDimensions.L;
                        if (midPosition < xMidMean)
                            targetTMPosition = xAft;
                        else
                            targetTMPosition = xFwd;
                        break;
                    case CEnums.CargoRegionEnum.AftRegion: targetTMPosition = xAft; break;
                    case CEnums.CargoRegionEnum.ForwardRegion: targetTMPosition = xFwd; break;
                    case CEnums.CargoRegionEnum.ForemostCargoHold: targetTMPosition = xFwd; break;
                    case CEnums.CargoRegionEnum.AftmostCargoHold: targetTMPosition = xAft; break;
                }
            }
            return targetTMPosition;
        }

        /// <summary>
        /// Vertical bending targets use the maximum within the mid-hold in the midship cargo area
        /// and both transverse bulkheads in every other region. The fatigue flag does not affect
        /// the result.
        /// </summary>
        public static CEnums.TargetCalculationPositionEnum GetTargetCalcPosVBM(bool fatigue, CEnums.CargoRegionEnum cargoRegion)
        {
            CEnums.TargetCalculationPositionEnum targetBmCalcPosition = CEnums.TargetCalculationPositionEnum.MaxWithinMidHold;
            if (cargoRegion != CEnums.CargoRegionEnum.MidshipCargoArea)
            {
                targetBmCalcPosition = CEnums.TargetCalculationPositionEnum.AtBothTransverseBHDs;
            }
            return targetBmCalcPosition;
        }

        /// <summary>
        /// Horizontal bending follows the same region split as vertical bending, but evaluates at
        /// the middle of the hold in the midship area. The fatigue flag is not consulted.
        /// </summary>
        public static CEnums.TargetCalculationPositionEnum GetTargetCalcPosHBM(bool fatigue, CEnums.CargoRegionEnum cargoRegion)
        {
            CEnums.TargetCalculationPositionEnum targetCalcPosFYP = CEnums.TargetCalculationPositionEnum.AtMiddleOfHold;
            if (cargoRegion != CEnums.CargoRegionEnum.MidshipCargoArea)
            {
                targetCalcPosFYP = CEnums.TargetCalculationPositionEnum.AtBothTransverseBHDs;
            }
            return targetCalcPosFYP;
        }

        /// <summary>
        /// Returns NA for ineligible load cases and Calculate outside the midship area. Only
        /// midship holds need their bulkhead limits, which are resolved here before deferring to
        /// the position-based overload for the aft or forward decision.
        /// </summary>
        public CEnums.TargetTMPositionEnum GetTargetCalcPosTM(CEnums.CargoRegionEnum cargoRegion, int midHoldNo, CEnums.HSRLoadCaseEnum loadCase)
        {
            CEnums.TargetTMPositionEnum torsionCalcPosition = CEnums.TargetTMPositionEnum.NA;
            if (IsCalculationOfTargetTMApplicable(loadCase))
            {
                torsionCalcPosition = CEnums.TargetTMPositionEnum.Calculate;
                if (cargoRegion == CEnums.CargoRegionEnum.MidshipCargoArea)
                {
                    double xAft = 0.0;
                    double xFwd = 0.0;
                    GetTransverseBulkheadPositionsForHoldNo(midHoldNo, out xAft, out xFwd);
                    torsionCalcPosition = GetTargetCalcPosTM(cargoRegion, xAft, xFwd, loadCase);
                }
            }
            return torsionCalcPosition;
        }

        /// <summary>
        /// Position-based counterpart that applies the same 0.531 * L threshold as
        /// GetDefaultTargetAppPosTM. The enum choice therefore matches the x chosen there: AftBhd
        /// when the midpoint lies aft of the threshold, FwdBhd otherwise.
        /// </summary>
        public CEnums.TargetTMPositionEnum GetTargetCalcPosTM(CEnums.CargoRegionEnum cargoRegion, double xAft, double xFwd, CEnums.HSRLoadCaseEnum loadCase)
        {
            CEnums.TargetTMPositionEnum torsionCalcPosition = CEnums.TargetTMPositionEnum.NA;
            if (IsCalculationOfTargetTMApplicable(loadCase))
            {
                if (cargoRegion == CEnums.CargoRegionEnum.MidshipCargoArea)
                {
                    double xMid = (xAft + xFwd) / 2.0;
                    double xMidMean = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.531 * ShipHM.MainDimensions.L;
                    if (xMid < xMidMean)
                    {
                        torsionCalcPosition = CEnums.TargetTMPositionEnum.AftBhd;
                    }
                    else
                    {
                        torsionCalcPosition = CEnums.TargetTMPositionEnum.FwdBhd;
                    }
                }
                else
                {
                    torsionCalcPosition = CEnums.TargetTMPositionEnum.Calculate;
                }
            }
            return torsionCalcPosition;
        }

        /// <summary>
        /// Appends the x positions where the torsion target is evaluated for a load condition,
        /// based on the stored position type. AftBhd adds one value, FwdBhd adds one, Calculate
        /// adds both and any other type adds none.
        /// </summary>
        protected override double GetTargetCalcPosTM(CEntity.CLoadCondition loadingCondition, List<double> pos)
        {
            if (loadingCondition == null)
            {
                return 0.0;
            }
            if (pos == null)
            {
                return 0.0;
            }
            double xAft = 0.0;
            double xFwd = 0.0;
            // The bulkhead limits come from the stored targets or the mid-hold number. When
            // neither yields a result, 0.0 values are appended.
            GetTargetTransverseBulkheadPositionsForLoadCondition(loadingCondition, out xAft, out xFwd);
            CEnums.TargetTMPositionEnum posType = GetCSISLoadConditionCalculationPositionTargetTM(loadingCondition);
            switch (posType)
            {
                case CEnums.TargetTMPositionEnum.AftBhd: pos.Add(xAft); break;
                case CEnums.TargetTMPositionEnum.FwdBhd: pos.Add(xFwd); break;
                case CEnums.TargetTMPositionEnum.Calculate: pos.Add(xAft); pos.Add(xFwd); break;
                default: break;
            }
            // pos is not cleared, so the returned count includes any entries the caller had
            // already put in the list.
            return pos.Count;
        }

        // Cannot be enforced for tankers since the actual cargo distribution is not available when the LCs are defined
        private bool IsCalculationOfTargetTMApplicable(CEnums.HSRLoadCaseEnum loadCase)
        {
            // Torsion targets apply only to the eight listed load cases below; every other case,
            // and every case for tankers, returns false.
            if (IsTanker)
            {
                return false;
            }
            else
            {
                switch (loadCase)
                {
                    case CEnums.HSRLoadCaseEnum.OST_1P: // Harbour Mid
                    case CEnums.HSRLoadCaseEnum.OST_2P: // Harbour Full
                    case CEnums.HSRLoadCaseEnum.OST_1S: // Transit Mid
                    case CEnums.HSRLoadCaseEnum.OST_2S: // Transit Full
                    case CEnums.HSRLoadCaseEnum.OSA_1P: // TR ALT I
                    case CEnums.HSRLoadCaseEnum.OSA_2P: // TR ALT II
                    case CEnums.HSRLoadCaseEnum.OSA_1S: // Hull Insp Bottom Mid
                    case CEnums.HSRLoadCaseEnum.OSA_2S: // Hull Insp Bottom Full
                        {
                            return true;
                        }
                    default: return false;
                }
            }
        }

        /// <summary>
        /// Returns the still-water bending moment at x from a stored curve, or 0.0 without
        /// _csisShip. It uses the load condition's explicit curve reference when one is stored and
        /// otherwise picks the curve from the load scenario and the sign requested.
        /// </summary>
        private double GetStillWaterBendingMomentFromCurve(CEntity.CLoadCondition loadingCondition, bool isSagging, double x)
        {
            if (_csisShip == null)
            {
                return 0.0;
            }
            CEnums.HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(loadingCondition);
            string shipCalcType = (string)CsisModel.CSRCurveShipType.GALRETO;
            string curveCondition = (string)CsisModel.CSRCurveCondition.Seagoing;
            string bmCurveNames = "";
            if (loadingCondition.IsmStillWaterBMCurveNull() ||
                string.IsNullOrEmpty(loadingCondition.mStillWaterBMCurve))
            {
                // Harbour curves are used only when the harbour still-water loads are enabled;
                // otherwise a harbour scenario keeps the seagoing curve.
                if ((loadScenario == CEnums.HSRLoadScenarioEnum.Harbour_S) && ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
                {
                    curveCondition = (string)(CsisModel.CSRCurveCondition.Harbour);
                }
                else if (loadScenario == CEnums.HSRLoadScenarioEnum.Fatigue)
                {
                    curveCondition = (string)(CsisModel.CSRCurveCondition.Fatigue);
                }
                else if (loadScenario == CEnums.HSRLoadScenarioEnum.Survival_SD)
                {
                    curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingSurvival);
                }
                else if (loadScenario == CEnums.HSRLoadScenarioEnum.Operating_SD)
                {
                    curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingOperating);
                }
                if (isSagging)
                {
                    // Container carriers read the minimum hogging curve in place of sagging for
                    // every non-harbour condition.
                    if (IsContainerCarrier && (curveCondition != (string)(CsisModel.CSRCurveCondition.Harbour)))
                    {
                        bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.MinHogging);
                    }
                    else
                    {
                        bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Sagging);
                    }
                }
                else
                {
                    bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Hogging);
                }
            }
            else
            {
                // A stored reference is a comma-separated triple of ship type, condition and curve
                // name. With fewer than three parts the default ship type and seagoing condition
                // are kept and no curve name is set.
                char[] delimiters = new char[] { ',' };
                string[] curveNames = loadingCondition.mStillWaterBMCurve.Split(delimiters);
                if (curveNames.Length >= 3)
                {
                    shipCalcType = curveNames[0];
                    curveCondition = curveNames[1];
                    bmCurveNames = curveNames[2];
                }
            }
            return GetCSISCurveValue(_csisShip, shipCalcType, (string)(CsisModel.CSRCurveBendingOrShear.Bending), curveCondition, bmCurveNames, (string)(CsisModel.CSRCurveStillwaterOrWave.Stillwater), x, 1);
        }

        /// <summary>
        /// Fills positions and curveValues with still-water bending curve points between minx and
        /// maxx, returning false when _csisShip or either list is null. The curve name depends on
        /// the loading type in the fatigue scenario and on the sign otherwise.
        /// </summary>
        private bool GetStillWaterBendingMomentPointsFromCurve(CEnums.HSRLoadScenarioEnum loadScenario, CEnums.LoadingTypeEnum condition, bool isSagging, double minx, double maxx, List<double> positions, List<double> curveValues)
        {
            if (_csisShip == null)
            {
                return false;
            }
            if (positions == null)
            {
                return false;
            }
            if (curveValues == null)
            {
                return false;
            }
            string shipCalcType = (string)(CsisModel.CSRCurveShipType.GALRETO);
            string curveCondition = (string)(CsisModel.CSRCurveCondition.Seagoing);
            if ((loadScenario == CEnums.HSRLoadScenarioEnum.Harbour_S) && ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.Harbour);
            }
            else if (loadScenario == CEnums.HSRLoadScenarioEnum.Survival_SD)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingSurvival);
            }
            else if (loadScenario == CEnums.HSRLoadScenarioEnum.Operating_SD)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingOperating);
            }
            string bmCurveNames = "";
            // The fatigue scenario overrides any condition chosen above and selects the curve by
            // loading type. Partial loading maps to the alternate curve, and a loading type not
            // listed leaves the curve name unset.
            if (loadScenario == CEnums.HSRLoadScenarioEnum.Fatigue)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.Fatigue);
                switch (condition)
                {
                    case (CEnums.LoadingTypeEnum.Alternate):
                        {
                            bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Sagging);
                            break;
                        }
                    case (CEnums.LoadingTypeEnum.Ballast):
                        {
                            bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Hogging);
                            break;
                        }
                    case (CEnums.LoadingTypeEnum.Homogenous):
                        {
                            bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Homogenous);
                            break;
                        }
                    case (CEnums.LoadingTypeEnum.Partial):
                        {
                            bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Alternate);
                            break;
                        }
                    case (CEnums.LoadingTypeEnum.HeavyBallast):
                        {
                            bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.HeavyBallast);
                            break;
                        }
                    default: break;
                }
            }
            else if (isSagging)
            {
                if (IsContainerCarrier && (curveCondition != (string)(CsisModel.CSRCurveCondition.Harbour)))
                {
                    bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.MinHogging);
                }
                else
                {
                    bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Sagging);
                }
            }
            else
            {
                bmCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Hogging);
            }
            return GetCSISCurveValues(_csisShip, shipCalcType, (string)(CsisModel.CSRCurveBendingOrShear.Bending), curveCondition, bmCurveNames, (string)(CsisModel.CSRCurveStillwaterOrWave.Stillwater), 1, minx, maxx, positions, curveValues);
        }

        // Here the focus is on shear curves
        protected override double GetStillWaterShearForceFromCurve(CEnums.HSRLoadScenarioEnum loadScenario, bool positive, double x)
        {
            if (_csisShip == null)
            {
                return 0.0;
            }
            string shipCalcType = (string)(CsisModel.CSRCurveShipType.GALRETO);
            string curveCondition = (string)(CsisModel.CSRCurveCondition.Seagoing);
            if ((loadScenario == CEnums.HSRLoadScenarioEnum.Harbour_S) && ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.Harbour);
            }
            else if (loadScenario == CEnums.HSRLoadScenarioEnum.Survival_SD)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingSurvival);
            }
            else if (loadScenario == CEnums.HSRLoadScenarioEnum.Operating_SD)
            {
                curveCondition = (string)(CsisModel.CSRCurveCondition.SeagoingOperating);
            }
            string shCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Negative);
            if (positive)
            {
                shCurveNames = (string)(CsisModel.CSRCurveHogOrSag.Positive);
            }
            return GetCSISCurveValue(_csisShip, shipCalcType, (string)(CsisModel.CSRCurveBendingOrShear.Shear), curveCondition, shCurveNames, (string)(CsisModel.CSRCurveStillwaterOrWave.Stillwater), x, 1);
        }

        /// <summary>
        /// Finds the highest number formed by the first three characters of the FEA load condition
        /// names of the chosen kind. For names "012_A" and "007_B" the result is 12. A name of
        /// three characters or fewer, or a non-numeric prefix, is skipped, and 0 is returned when
        /// nothing parses.
        /// </summary>
        public int GetMaximumNamePrefixNumber(bool fatigue, int midHoldNo)
        {
            int maxNumber = 0;
            int loadTypeEnum = ((int)CEnums.LoadConditionTypeEnum.DNVRV5FEA);
            if (fatigue)
            {
                loadTypeEnum = ((int)CEnums.LoadConditionTypeEnum.DNVRV5FEAFatigue);
            }
            List<CEntity.CLoadCondition> extremeCdns = new List<CEntity.CLoadCondition>();
            GetCSISLoadingConditionsByType(loadTypeEnum, extremeCdns);
            foreach (CEntity.CLoadCondition csisLC in extremeCdns)
            {
                string name = GetCSISLoadConditionName(csisLC);
                if (name.Length > 3)
                {
                    string numPart = name.Substring(0, 3);
                    int hNo = 0;
                    if (int.TryParse(numPart, out hNo))
                    {
                        maxNumber = Math.Max(maxNumber, hNo);
                    }
                }
            }
            return maxNumber;
        }

        /// <summary>
        /// Appends the FEA load conditions, either fatigue or not, to the caller's list, which is
        /// not cleared first. A null list is ignored.
        /// </summary>
        public override void GetCSISLoadingConditions(bool fatigue, List<CEntity.CLoadCondition> loadingConditions)
        {
            if (loadingConditions == null)
            {
                return;
            }
            if (fatigue)
            {
                GetCSISLoadingConditionsByType((int)CEnums.LoadConditionTypeEnum.DNVRV5FEAFatigue, loadingConditions);
            }
            else
            {
                GetCSISLoadingConditionsByType((int)CEnums.LoadConditionTypeEnum.DNVRV5FEA, loadingConditions);
            }
        }

        // Read loadingConditions from csis, remove those without "TAft"(no data). 
        // Sort these loadingConditions by "TAft"(the aft draught at load condition)
        public override void GetCSISLoadingConditionsPrescr(bool fatigue, List<CEntity.CLoadCondition> loadingConditions)
        {
            if (loadingConditions == null)
            {
                return;
            }
            if (fatigue)
            {
                GetCSISLoadingConditionsByType((int)CEnums.LoadConditionTypeEnum.DNVRV5Fatigue, loadingConditions);
            }
            else
            {
                GetCSISLoadingConditionsByType((int)CEnums.LoadConditionTypeEnum.DNVRV5Prescriptive, loadingConditions);
            }
            // Filtering and sorting act on the whole list, including any entries the caller
            // supplied beforehand. The sort is ascending by aft draught, and List.Sort is not
            // stable, so conditions with equal draught may come out in any order.
            loadingConditions.RemoveAll(x => x.IsmTAftNull());
            loadingConditions.Sort((x, y) => x.mTAft.CompareTo(y.mTAft));                
        }
    }
}
