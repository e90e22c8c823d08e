/*
 * Reads still-water bending and shear limits from the ship model's stored curves, and gathers the
 * load conditions and hold data used for HSR finite-element loading. The curve lookups share one
 * pattern: the load scenario picks a seagoing or harbour curve, a flag or loading type picks the
 * curve branch, and the query goes to GetCSISCurveValue(s) with _csisShip. Load conditions are
 * fetched by numeric type code into caller-supplied lists. Codes 20 and 21 give the ordinary sets
 * and 22 and 23 the prescriptive sets, with fatigue choosing the odd code.
 * GetShearForceCorrectionDataBulkCarrier combines bulkhead positions, cross-section scantlings,
 * compartment attributes and compartment loads into a mass and hold dimensions for one mid hold.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;
using GRAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region overridden methods

        /// <summary>
        /// Fills positions and curveValues with the still-water bending curve between minx and
        /// maxx, and returns the curve lookup's result. If the ship model or either list is null,
        /// it returns false and leaves the lists alone. For MinimumBending, the loading type alone
        /// picks the curve and isSagging is ignored: Full gives sagging, Ballast gives hogging, and
        /// Homogenous, Alternate and HeavyBallast use their own curves. Every other scenario uses
        /// isSagging.
        /// </summary>
        private bool GetStillWaterBendingMomentPointsFromCurve(HSRLoadScenarioEnum loadScenario, LoadingTypeEnum condition, bool isSagging, double minx, double maxx,
        List<double> positions, List<double> curveValues)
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

            string shipType = (string)(StringEnum)CSRCurveShipType.HSR;
            string seaGoingOrHarbour = (string)(StringEnum)CSRCurveCondition.Seagoing;

            // Harbour_S, Harbour_SD and Testing read the harbour curves; all other scenarios keep
            // the seagoing default.
            switch (loadScenario)
            {
                case HSRLoadScenarioEnum.Harbour_S:
                case HSRLoadScenarioEnum.Harbour_SD:
                case HSRLoadScenarioEnum.Testing:
                    seaGoingOrHarbour = (string)(StringEnum)CSRCurveCondition.Harbour;
                    break;
                default:
                    break;
            }

            string hogOrSag = "";

            if (loadScenario == HSRLoadScenarioEnum.MinimumBending)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.Full:
                        hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Sagging;
                        break;
                    case LoadingTypeEnum.Ballast:
                        hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Hogging;
                        break;
                    case LoadingTypeEnum.Homogenous:
                        hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Homogenous;
                        break;
                    case LoadingTypeEnum.Alternate:
                        hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Alternate;
                        break;
                    case LoadingTypeEnum.HeavyBallast:
                        hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.HeavyBallast;
                        break;
                }
            }
            else
            {
                if (isSagging)
                {
                    hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Sagging;
                }
                else
                {
                    hogOrSag = (string)(StringEnum)CSRCurveHogOrSag.Hogging;
                }
            }

            // The argument 1 and the minx/maxx bounds go unchanged to GetCSISCurveValues, which
            // receives the caller's lists to fill.
            return GetCSISCurveValues(_csisShip, shipType, (string)(StringEnum)CSRCurveBendingOrShear.Bending, seaGoingOrHarbour, hogOrSag, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, 1, minx, maxx, positions, curveValues);
        }


        /// <summary>
        /// Returns the still-water shear force at x from the positive or negative curve, choosing
        /// harbour or seagoing the same way as the bending lookup. With no ship model it returns
        /// 0.0, so a caller gets 0.0 whether the model is missing or the curve value is zero.
        /// </summary>
        protected override double GetStillWaterShearForceFromCurve(HSRLoadScenarioEnum loadScenario, bool positive, double x)
        {
            if (_csisShip == null)
            {
                return 0.0;
            }

            string shipType = (string)(StringEnum)CSRCurveShipType.HSR;
            string seaGoingOrHarbour = (string)(StringEnum)CSRCurveCondition.Seagoing;

            switch (loadScenario)
            {
                case HSRLoadScenarioEnum.Harbour_S:
                case HSRLoadScenarioEnum.Harbour_SD:
                case HSRLoadScenarioEnum.Testing:
                    seaGoingOrHarbour = (string)(StringEnum)CSRCurveCondition.Harbour;
                    break;
                default:
                    break;
            }

            string posOrNeg = (string)(StringEnum)CSRCurveHogOrSag.Negative;
            if (positive)
            {
                posOrNeg = (string)(StringEnum)CSRCurveHogOrSag.Positive;
            }

            return GetCSISCurveValue(_csisShip, shipType, (string)(StringEnum)CSRCurveBendingOrShear.Shear, seaGoingOrHarbour, posOrNeg, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, x, 1);
        }

        /// <summary>
        /// Scans the type 20 (or, for fatigue, type 21) load conditions and returns the largest
        /// integer parsed from the first three characters of their names, or 0 when none qualify.
        /// Example: "012_Full" and "007_Ballast" give 12. A name of three characters or fewer is
        /// skipped, as is one whose first three characters don't parse, such as "LCx_1".
        /// </summary>
        public int GetMaximumNamePrefixNumber(bool fatigue, int midHoldNo)
        {
            int maxPrefixNumber = 0;
            int targetType = 20;

            if (fatigue)
            {
                targetType = 21;
            }

            var loadingConditions = new List<CLoadCondition>();

            GetCSISLoadingConditionsByType(targetType, loadingConditions);

            foreach (var lc in loadingConditions)
            {
                string name = GetCSISLoadConditionName(lc);

                if (name.Length > 3)
                {
                    string targetStr = name.Substring(0, 3);
                    int targetNo = 0;

                    if (int.TryParse(targetStr, out targetNo))
                    {
                        maxPrefixNumber = Math.Max(maxPrefixNumber, targetNo);
                    }
                }
            }

            return maxPrefixNumber;
        }

        /// <summary>
        /// Fetches type 21 conditions for fatigue and type 20 otherwise into the given list; a null
        /// list is ignored without error.
        /// </summary>
        public override void GetCSISLoadingConditions(bool fatigue, List<CLoadCondition> loadingConditions)
        {
            if (loadingConditions == null)
            {
                return;
            }

            if (fatigue)
            {
                GetCSISLoadingConditionsByType(21, loadingConditions);
            }
            else
            {
                GetCSISLoadingConditionsByType(20, loadingConditions);
            }
        }

        /// <summary>
        /// Works like GetCSISLoadingConditions but uses codes 23 for fatigue and 22 otherwise. The
        /// filtering and sorting below act on the whole list, including any entries it held before
        /// the call.
        /// </summary>
        public override void GetCSISLoadingConditionsPrescr(bool fatigue, List<CLoadCondition> loadingConditions)
        {
            if (loadingConditions == null)
            {
                return;
            }

            if (fatigue)
            {
                GetCSISLoadingConditionsByType(23, loadingConditions);
            }
            else
            {
                GetCSISLoadingConditionsByType(22, loadingConditions);
            }

            // remove lcs without necessary target sf positions
            loadingConditions.RemoveAll(x => x.IsmTAftNull());

            // sort ascendingly according to position
            loadingConditions.Sort((x, y) => x.mTAft.CompareTo(y.mTAft));
        }

        // this function also calculates the length variables of mid holds
        private bool GetShearForceCorrectionDataBulkCarrier(
             CLoadCondition lc, int holdNo, double xPos, out double M, out double BH,
             out double lH, out double b0, out double l0, out double xAftBhd, out double xFwdBhd)
        {
            // Collects, for one mid hold of load condition lc, the mass M and the hold dimensions
            // BH, lH, b0 and l0, along with the two bulkhead positions. M is the hold's cargo plus
            // the load in wing tanks below the hold bottom. All outputs start at 0.0, so each
            // false return leaves them zero. The exception is the bulkhead positions, which the
            // bulkhead lookup may already have written.
            M = 0.0; BH = 0.0;
            lH = 0.0; b0 = 0.0; l0 = 0.0; xAftBhd = 0.0; xFwdBhd = 0.0;

            if (lc == null)
            {
                return false;
            }

            // first step: find out nearest transverse bulkheads before and after target x position  

            if (!GetTransverseBulkheadPositionsForMidHold(holdNo, out xAftBhd, out xFwdBhd))
            {
                return false;
            }

            // All compartments are fetched once. Both the hold and the wing tanks are later picked
            // from the subset that spans xInner.
            var compartments = new List<CCompartment>();
            CompCmd.GetCSISCompartments(compartments);

            // Keeps the probe point at least 2.0 inside the bulkheads. With bulkheads at 100 and
            // 130, xPos 101 becomes 102 and xPos 129.5 becomes 128. When both checks would apply,
            // the aft one wins.
            double xInner = xPos;
            if (Math.Abs(xPos - xAftBhd) < 2.0)
            {
                xInner = xAftBhd + 2.0;
            }
            else if (Math.Abs(xPos - xFwdBhd) < 2.0)
            {
                xInner = xFwdBhd - 2.0;
            }

            var overlappingCompartments = new List<CCompartment>();

            foreach (var comp in compartments)
            {
                Vector boundMin = new Vector();
                Vector boundMax = new Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, boundMin, boundMax);

                // The comparisons are strict, so a compartment that ends exactly at xInner is not
                // counted.
                if (boundMin.x < xInner && boundMax.x > xInner)
                {
                    overlappingCompartments.Add(comp);
                }
            }

            // find out overlapping hold containing this point
            CCompartment hold = null;
            // The first overlapping compartment with CSR type 2 becomes the hold, and the loop
            // stops there. If none is found, the method returns false.
            for (int i = 0; i < overlappingCompartments.Count && hold == null; i++)
            {
                if (CompartmentsDSF.GetCSISCompartmentCSRType(overlappingCompartments[i]) == 2)
                {
                    hold = overlappingCompartments[i];
                }
            }

            if (hold == null)
            {
                return false;
            }

            // get bottom height of target hold to calculate b0
            Vector holdMin = new Vector(), holdMax = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(hold, holdMin, holdMax);

            CrossSecCmd.GetCrossSectionHullProfilePoints(BeamCmd.GetTargetBeamPositionMinusEpsilon(1));

            // Scantlings are read at the midpoint between the two bulkheads, not at xPos.
            MCrossSection crossSection = CrossSecCmd.GetScantlingsAtX((xAftBhd + xFwdBhd) / 2.0);

            // get b0 & BH
            if (crossSection != null)
            {
                double zInner = CrossSecCmd.GetCrossSectionInnerBottomHeight(crossSection);

                // b0 is the hold breadth measured 1.0e-4 above the inner bottom. Without a cross
                // section, b0 and BH stay 0.0 unless the attributes below set them.
                b0 = CrossSecCmd.GetCrossSectionHoldBreadth(crossSection, zInner + 1.0e-4, 0.0);

                // get hopper height z_hc
                double zInnerEnd = zInner;
                double zHopperEnd = 0.0;
                // With a hopper, the end-point call may update zInnerEnd, which is the lower bound
                // used for BH.
                if (CrossSecCmd.GetCrossSectionHopper(crossSection))
                {
                    CrossSecCmd.GetCrossSectionHopperEndPoint(crossSection, ref zHopperEnd, ref zInnerEnd);
                }

                // get highest cross section point in deck area
                double zDeck = CrossSecCmd.GetCrossSectionDeckHeight(crossSection, holdMax.z + 2.0);

                // A top wing replaces the deck height with the top wing's bottom height, so BH is
                // then measured below the top wing.
                if (CrossSecCmd.GetCrossSectionTopWing(crossSection))
                {
                    zDeck = CrossSecCmd.GetCrossSectionTopWingBottomHeight(crossSection);
                }

                // BH is the breadth at mid height between the two bounds. For example, with
                // zInnerEnd 3.0 and zDeck 19.0, it is read at z 11.0.
                BH = CrossSecCmd.GetCrossSectionHoldBreadth(crossSection, (zInnerEnd + zDeck) / 2.0, 0.0);
            }

            // l0 is the hold's tank bottom length, computed here independently of whether a cross
            // section was found.
            l0 = CompCmd.GetCompartmentTankBottomLength(hold, null, 5.0);


            // if this is a mh98 shear force correction, we have also to determine the length of mid hold value
            // for these hulls, it is the longitudinal distance between two longitudinal bhds
            var targetBhd1 = TransBhdCmd.GetTransBulkheadAtX(xAftBhd);
            var targetBhd2 = TransBhdCmd.GetTransBulkheadAtX(xFwdBhd);
            // If transverse bulkheads are found at both stored positions, lH is the distance
            // between their corrugation mid-depth positions. Otherwise lH is the hold's own
            // compartment length.
            if (targetBhd1 != null && targetBhd2 != null)
            {
                double x0 = TransBhdCmd.GetTransBulkheadPositionAtMiddleDepthOfCorrugation(targetBhd1);
                double x1 = TransBhdCmd.GetTransBulkheadPositionAtMiddleDepthOfCorrugation(targetBhd2);
                lH = x1 - x0;
            }
            else
            {
                lH = FEMCommands_Compartments.GetCSISCompartmentLength(hold);
            }

            FEMCommands_Compartments.GetCargoHoldShearForceCorrrectionGeometry(hold,
                    out double b0Attrib, out double botXSecHeight, out double longTankLength, out double lhAttrib);

            // Attribute values above 1.0 take precedence over the geometric ones. Zero or small
            // values leave the computed b0, BH, l0 and lH in place.
            if (b0Attrib > 1.0)
            {
                b0 = b0Attrib;
            }

            if (botXSecHeight > 1.0)
            {
                BH = botXSecHeight;
            }

            if (longTankLength > 1.0)
            {
                l0 = longTankLength;
            }

            if (lhAttrib > 1.0)
            {
                lH = lhAttrib;
            }

            // second step: find out mass of top and bottom wing tank overlapping with hold

            // find wing tanks overlapping with target hold
            var wingTanks = new List<CCompartment>();

            // Wing tanks are the type 1 or type 4 compartments from the x-overlap set whose bottom
            // lies below the hold's bottom.
            foreach (var comp in overlappingCompartments)
            {
                if (FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) == 1 ||
                    FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) == 4)
                {
                    Vector boundMin = new Vector();
                    Vector boundMax = new Vector();
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, boundMin, boundMax);

                    if (boundMin.z < holdMin.z)
                    {
                        wingTanks.Add(comp);
                    }
                }
            }

            // get cargo mass 
            var lcCompLoads = new List<CCompLoad>();

            // Cargo mass is read only when exactly one load is found for the hold. Otherwise M
            // stays 0.0 and only wing tank mass can be added, yet the method still returns true.
            if (base.GetCompartmentLoads(lc, hold, lcCompLoads) == 1)
            {
                var lcCompLoad = lcCompLoads[0];

                // Load types 5 and 7 supply a stored bulk cargo mass. Any other type is converted
                // as hold volume times load density.
                if (FEMCommands_LoadConditions.GetCSISCompartmentLoadType(lcCompLoad) == 005 ||
                     FEMCommands_LoadConditions.GetCSISCompartmentLoadType(lcCompLoad) == 007)
                {
                    M = FEMCommands_LoadConditions.GetCSISCompartmentLoadBulkCargoMass(lcCompLoad);
                }
                else
                {
                    double holdVol = FEMCommands_Compartments.GetCSISCompartmentVolume(hold);
                    double holdDens = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(lcCompLoad);
                    M = holdVol * holdDens;
                }
            }

            // Half of b0 bounds a band centred on y = 0, so only the part of each wing tank within
            // the hold breadth adds to M.
            double yInner = b0 / 2.0;

            // get wing tank load
            foreach (var wingTank in wingTanks)
            {
                // Cleared before each lookup so that the exactly-one check and lcCompLoads[0]
                // refer to this tank only.
                lcCompLoads.Clear();

                if (base.GetCompartmentLoads(lc, wingTank, lcCompLoads) == 1)
                {
                    var wingTankLoad = lcCompLoads[0];

                    // Only wing tank loads of type 1, 16 or 17 add mass; tanks with other load
                    // types are ignored.
                    if (FEMCommands_LoadConditions.GetCSISCompartmentLoadType(wingTankLoad) == 001 ||
                        FEMCommands_LoadConditions.GetCSISCompartmentLoadType(wingTankLoad) == 016 ||
                        FEMCommands_LoadConditions.GetCSISCompartmentLoadType(wingTankLoad) == 017)
                    {
                        double wingTankDens = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(wingTankLoad);

                        Vector boundMin = new Vector(), boundMax = new Vector();
                        FEMCommands_Compartments.GetCSISCompartmentBoundingBox(wingTank, boundMin, boundMax);

                        // The added mass is density times an overlap box. Its sides are the tank's
                        // y-range overlap with -b0/2..b0/2, the tank's depth below the hold bottom
                        // (never negative), and the tank's length capped at l0. Example: density
                        // 1.025, yOvlp 4.0, hOvlp 2.0 and lOvlp 10.0 add 82.0 to M.
                        double yOvlp = GALDALOR.ShipRules.Common.FEMCommands_Parent.GetOverlapLength(-yInner, yInner, boundMin.y, boundMax.y);
                        double hOvlp = Math.Max(holdMin.z - boundMin.z, 0.0);
                        double lOvlp = Math.Min(l0, boundMax.x - boundMin.x);

                        M = M + (wingTankDens * yOvlp * hOvlp * lOvlp);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills in missing target bulkhead positions for the ordinary and fatigue load conditions,
        /// which are gathered into one list. A condition is recomputed only when at least one of
        /// its positions is null, and then both positions are overwritten with the computed values.
        /// </summary>
        public void UpdateTargetBulkheadPositions()
        {
            var loadingConditions = new List<CLoadCondition>();

            GetCSISLoadingConditions(false, loadingConditions);
            GetCSISLoadingConditions(true, loadingConditions);

            foreach (var lc in loadingConditions)
            {
                if (lc.IsmPosAftTargetBhdNull() || lc.IsmPosFwdTargetBhdNull())
                {
                    double posBhdAftTarget;
                    double posBhdFwdTarget;

                    GetTargetTransverseBulkheadPositionsForLoadCondition(lc, out posBhdAftTarget, out posBhdFwdTarget);

                    lc.mPosAftTargetBhd = posBhdAftTarget;
                    lc.mPosFwdTargetBhd = posBhdFwdTarget;

                }
            }
        }


        public override void
            GetAccelerationsRuleLoad(
                CLoadCondition loadingCondition,
                double xInMeter,
                double yInMeter,
                double zInMeter,
                ref double ax,
                ref double ay,
                ref double az)
        {
            // Sets the loading condition on this object first, then computes the accelerations at
            // the given point into the ref arguments.
            this.SetLoadingConditionData(loadingCondition);
            this.GetAccelerations(xInMeter, yInMeter, zInMeter, ref ax, ref ay, ref az);
        }

        public override void
            GetAccelerationsEnvelope(
                CLoadCondition loadingCondition,
                double xInMeter,
                double yInMeter,
                double zInMeter,
                ref double axEnv,
                ref double ayEnv,
                ref double azEnv)
        {
            // No envelope is computed; all three components are set to zero whatever the input.
            axEnv = 0.0; ayEnv = 0.0; azEnv = 0.0;
        }

        public override void
            GetAccelerationsHeavyUnitEnvelope(
                CLoadCondition loadingCondition,
                double xInMeter,
                double yInMeter,
                double zInMeter,
                ref double axU,
                ref double ayU,
                ref double azU)
        {
            // The heavy unit envelope is likewise always zero, whatever the loading condition or
            // position.
            axU = 0.0; ayU = 0.0; azU = 0.0;
        }


        #endregion


    }
}
