/*
 * Gathers load-condition helpers for a rule-based finite element check. One method works out the
 * cargo mass and hold dimensions used for a bulk carrier's shear force correction, and others give
 * default roll radius of gyration and metacentric height from ship breadth. The class also fills
 * missing target bulkhead positions on loading conditions, reads the dry cargo notation, lists
 * load cases with sagging vertical wave bending moment, and returns accelerations at a point. The
 * shear force method finds the hold around a position by bounding boxes and reads scantlings at
 * the hold's middle. It then lets stored hold geometry override those values and adds liquid in
 * tanks reaching below the hold bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GRAPI;

using GALDALOR.ShipRules.Common;
using ATI = GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Model;


using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.Nauticus.Hull.CrossSection;


namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions: FEMCommands_LoadConditions
    {       
        /// <summary>
        /// Returns false with every output at zero when lc is null, when no target bulkheads are
        /// found, or when no dry bulk hold spans the position. Otherwise it returns true, even when
        /// no cross section exists and b0 and BH may stay zero.
        /// </summary>
        private bool GetShearForceCorrectionDataBulkCarrier(CLoadCondition lc, int holdNo, double xPos, out double M, out double BH, out double lH, out double b0, out double l0,
            out double xAftBhd, out double xFwdBhd)
        {
            M = BH = lH = b0 = l0 = xAftBhd = xFwdBhd = 0.0;
            if (lc == null)
            {
                return false;
            }
            if(!GetTargetTransverseBulkheadPositionsForLoadCondition(lc, out xAftBhd, out xFwdBhd))
            {
                return false;
            }

            //Get aft and fwd transvserse bulkhead of cargo hold
            List<CCompartment> compsLt = new List<CCompartment>();
            CompCmd.GetCSISCompartments(compsLt);

            // zPos is a longitudinal coordinate despite its name. A position within 3 of a
            // bulkhead is moved 3 into the hold so the box test catches the hold and not its
            // neighbour: xAftBhd 100 and xPos 101.5 give zPos 103.
            double zPos = xPos;
            if (Math.Abs(xPos - xAftBhd) < 3)
            {
                zPos = xAftBhd + 3;
            }
            else if (Math.Abs(xPos - xFwdBhd) < 3)
            {
                zPos = xFwdBhd - 3;
            }
            List<CCompartment> compsLtA = new List<CCompartment>();
            foreach (CCompartment comp in compsLt)
            {
                Vector minvecAi = new Vector();
                Vector maxvecAi = new Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, minvecAi, maxvecAi);
                // The test is strict, so a compartment whose box ends exactly at zPos is not
                // taken.
                if (minvecAi.x < zPos && maxvecAi.x > zPos)
                {
                    compsLtA.Add(comp);
                }
            }
            CCompartment holdCo = null;
            // The first dry bulk cargo hold in list order wins, and the loop stops once one is
            // found.
            for (int i = 0; i < compsLtA.Count && (holdCo == null); i++)
            {
                if (CompartmentsDSF.GetCSISCompartmentCSRType(compsLtA[i]) == (int)CSRCompartmentTypeEnum.DryBulkCargoHold)
                {
                    holdCo = compsLtA[i];
                }
            }
            if (holdCo == null)
            {
                return false;
            }

            //Get longitudinal position of outer tank top and outer bottom
            Vector minvec = new Vector();
            Vector maxvec = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(holdCo, minvec, maxvec);

            // Scantlings are read midway between the target bulkheads, for example at 115 for
            // bulkheads at 100 and 130.
            MCrossSection cp = CrossSecCmd.GetScantlingsAtX((xAftBhd + xFwdBhd) / 2);
            if (cp != null)
            {
                //b0 => get double bottom height
                double dbh = CrossSecCmd.GetCrossSectionInnerBottomHeight(cp);
                // Breadth is sampled 0.0001 above the inner bottom height so the cut falls inside
                // the hold and not on the inner bottom plate.
                b0 = CrossSecCmd.GetCrossSectionHoldBreadth(cp, dbh + 0.0001);

                //BH => get the breadth of hold where the middle hatch cover is
                double hopH = dbh;
                // Without a hopper, hopH stays at the inner bottom height and hopX stays 0.
                double hopX = 0.0;
                if (CrossSecCmd.GetCrossSectionHopper(cp))
                {
                    CrossSecCmd.GetCrossSectionHopperEndPoint(cp, ref hopX, ref hopH);
                }
                // Deck height is taken at the hopper end's transverse position, but a top wing
                // tank replaces it with the height of its bottom.
                double deckH = CrossSecCmd.GetCrossSectionDeckHeight(cp, hopX);
                if (CrossSecCmd.GetCrossSectionTopWing(cp))
                {
                    deckH = CrossSecCmd.GetCrossSectionTopWingBottomHeight(cp);
                }
                // BH is the hold breadth at mid-height between hopper end and deck or top wing
                // bottom: hopH 5 and deckH 20 sample at 12.5.
                BH = CrossSecCmd.GetCrossSectionHoldBreadth(cp, (hopH + deckH) / 2);
            }

            //l0 => get the frame spacing at bottom with 5 degree
            l0 = CompCmd.GetCompartmentTankBottomLength(holdCo, null, 5);

            //lH => get the distance between centerlines of upper stool if exist
            CTransBulkPositionsRow transBhdAft = TransBhdCmd.GetTransBulkheadAtX(xAftBhd);
            CTransBulkPositionsRow transBhdFwd = TransBhdCmd.GetTransBulkheadAtX(xFwdBhd);

            // With both bulkhead rows found, lH is the gap between their positions at mid depth of
            // corrugation. Otherwise it falls back to the hold compartment length.
            if (transBhdAft != null && transBhdFwd != null)
            {
                double distFromUpAft = TransBhdCmd.GetTransBulkheadPositionAtMiddleDepthOfCorrugation(transBhdAft);
                double distFromUpFwd = TransBhdCmd.GetTransBulkheadPositionAtMiddleDepthOfCorrugation(transBhdFwd);
                lH = distFromUpFwd - distFromUpAft;
            }
            else
            {
                lH = FEMCommands_Compartments.GetCSISCompartmentLength(holdCo);
            }

            double b0_holdGeom = 0, bh_holdGeom = 0, l0_holdGeom = 0, lh_holdGeom = 0;
            FEMCommands_Compartments.GetCargoHoldShearForceCorrrectionGeometry(holdCo, out b0_holdGeom, out bh_holdGeom, out l0_holdGeom, out lh_holdGeom);
            // Stored hold geometry replaces each derived value only when it exceeds 1.0, so zero
            // or tiny entries keep the cross-section results.
            if (b0_holdGeom > 1.0)
            {
                b0 = b0_holdGeom;
            }
            if (bh_holdGeom > 1.0)
            {
                BH = bh_holdGeom;
            }

            if (l0_holdGeom > 1.0)
            {
                l0 = l0_holdGeom;
            }
            if (lh_holdGeom > 1.0)
            {
                lH = lh_holdGeom;
            }

            //Get tanks at the hold that extend below the hold bottom
            List<CCompartment> compsLtAbove = new List<CCompartment>();
            // Only topside, wing and ballast hold space compartments crossing zPos are kept, and
            // only when their box bottom lies lower than the hold's bottom z.
            foreach (CCompartment comp in compsLtA)
            {
                if (FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) == (int)CSRCompartmentTypeEnum.Topside
                    || FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) == (int)CSRCompartmentTypeEnum.WingTank
                    || FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) == (int)CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE
                    )
                {
                    Vector minvecA = new Vector();
                    Vector maxvecA = new Vector();
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, minvecA, maxvecA);
                    if (minvecA.z < minvec.z)
                    {
                        compsLtAbove.Add(comp);
                    }
                }
            }

            // Get sum of cargo mass
            List<CCompLoad> compLoads = new List<CCompLoad>();
            // Cargo mass is set only when exactly one load is assigned to the hold, so otherwise M
            // stays 0. Bulk and heavy bulk use the stored cargo mass, and every other type uses
            // hold volume times density.
            if (GetCompartmentLoads(lc, holdCo, compLoads) == 1)
            {
                CCompLoad calo = compLoads[0];
                if (GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.Bulk
                    || GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.HeavyBulk)
                {
                    M = GetCSISCompartmentLoadBulkCargoMass(calo);
                }
                else
                {
                    double compVol = FEMCommands_Compartments.GetCSISCompartmentVolume(holdCo);
                    double dens = GetCSISCompartmentLoadDensity(calo);
                    M = compVol * dens;
                }
            }

            // Tank liquid counts only across the inner bottom breadth, from -b0/2 to +b0/2.
            double halfBreadth = b0 / 2;
            foreach (CCompartment comp in compsLtAbove)
            {
                compLoads.Clear();
                if (GetCompartmentLoads(lc, comp, compLoads) == 1)
                {
                    CCompLoad calo = compLoads[0];
                    if (GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.Liquid
                        || GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.WB
                        || GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.HeavyFuelOil
                        || GetCSISCompartmentLoadType(calo) == (int)CompLoadTypeEnum.FuelOil)
                    {
                        double dens = GetCSISCompartmentLoadDensity(calo);
                        Vector minvecA = new Vector();
                        Vector maxvecA = new Vector();
                        FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, minvecA, maxvecA);
                        // The added mass is density × transverse overlap × depth below the hold
                        // bottom, clamped at 0, × length capped at l0. For example, density 1.025,
                        // w 4, h 1.5 and l 10 add 61.5.
                        double w = GetOverlapLength(-halfBreadth, halfBreadth, minvecA.y, maxvecA.y);
                        double h = Math.Max(minvec.z - minvecA.z, 0);
                        double l = Math.Min(l0, maxvecA.x - minvecA.x);

                        M += dens * w * h * l;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when the type is one of CompartmentData.CargoTankTypes.
        /// </summary>
        private static bool IsLiquidCargoTank(CSRCompartmentTypeEnum compartmentType)
        {
            return CompartmentData.CargoTankTypes.Contains(compartmentType);
        }      

        public double GetDefaultRollRadiusOfGyrationDesign()
        {
            // Default is 0.39·B, or 0.25·B with the ore carrier notation. It is rounded to 3
            // decimals with midpoints away from zero, so B 32.26 gives 12.5814, which becomes
            // 12.581.
            double defValue = 0.39 * ShipHM.MainDimensions.B;
            if (ClassNotationOreCarrier)
            {
                defValue = 0.25 * ShipHM.MainDimensions.B;
            }
            return Math.Round(defValue, 3, MidpointRounding.AwayFromZero);
        }

        //METACENTRIC HEIGHT, GM
        //For other ship types GM = 0.07B. 
        public double GetDefaultMetacentricHeightDesign(bool isFatigue = false)
        {
            // Tankers get 0.12·B, but the container carrier check comes later and overrides it.
            // For container carriers the coefficient runs linearly from 0.05 at B ≤ 32.2 to 0.11
            // at B ≥ 40, or from 0.04 to 0.09 for fatigue. B 36.1 sits halfway, giving 0.08·36.1 =
            // 2.888.
            double defValue = 0.07 * ShipHM.MainDimensions.B;
            if (IsTanker)
            {
                defValue = 0.12 * ShipHM.MainDimensions.B;                
            }
            if (ClassNotationContainerCarrier)
            {
                double b = ShipHM.MainDimensions.B;
                if (!isFatigue)
                {
                    if (b <= 32.2)
                    {
                        defValue = 0.05 * b;
                    }
                    else if (b >= 40)
                    {
                        defValue = 0.11 * b;
                    }
                    else
                    {
                        defValue = (0.05 * b) + ((0.11 * b) - (0.05 * b)) * (b - 32.2) / (40 - 32.2);
                    }
                }
                else
                {
                    if (b <= 32.2)
                    {
                        defValue = 0.04 * b;
                    }
                    else if (b >= 40)
                    {
                        defValue = 0.09 * b;
                    }
                    else
                    {
                        defValue = (0.04 * b) + ((0.09 * b) - (0.04 * b)) * (b - 32.2) / (40 - 32.2);
                    }
                }
            }

            return Math.Round(defValue, 3, MidpointRounding.AwayFromZero);
        }

        public void UpdateTargetBulkheadPositions()
        {
            // Loading conditions from both calls, with flag false and then true, are put in one
            // list.
            List<CLoadCondition> list = new List<CLoadCondition>();
            GetCSISLoadingConditions(false, list);
            GetCSISLoadingConditions(true, list);

            foreach (CLoadCondition lc in list)
            {
                // Both target positions are rewritten when either is missing, and conditions with
                // both set are left untouched.
                if (lc.IsmPosAftTargetBhdNull() || lc.IsmPosFwdTargetBhdNull())
                {
                    double candXm, candXp;
                    GetTargetTransverseBulkheadPositionsForLoadCondition(lc, out candXm, out candXp);
                    lc.mPosAftTargetBhd = candXm;
                    lc.mPosFwdTargetBhd = candXp;
                }
            }
        }

        private DryCargoNotationsEnum AdditionalShipTypeNotationDryCargoShip
        {
            get
            {
                // Stays 0 when the vessel has no dry cargo notation value.
                DryCargoNotationsEnum retVal = 0;

                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmDryCargoNull())
                {
                    retVal = (DryCargoNotationsEnum)_csisShip.ShipData.CVesselClassNotationsAttr.mDryCargo;
                }

                return retVal;

            }
        }

        public bool IsDryCargoShip
        {
            get
            {
                // Any non-zero notation value counts as a dry cargo ship.
                return AdditionalShipTypeNotationDryCargoShip != 0;
            }
        }

        public static bool SaggingVWBM(CSRHLoadCaseEnum lc)
        {            
            bool retVal = false;

            // Only the listed load cases return true, and every other case falls through to false.
            switch (lc)
            {
                case CSRHLoadCaseEnum.HSM_1:
                case CSRHLoadCaseEnum.HSA_1:
                case CSRHLoadCaseEnum.FSM_1:
                case CSRHLoadCaseEnum.BSR_1P:
                case CSRHLoadCaseEnum.BSR_1S:
                case CSRHLoadCaseEnum.BSP_1P:
                case CSRHLoadCaseEnum.BSP_1S:
                case CSRHLoadCaseEnum.OST_1P:
                case CSRHLoadCaseEnum.OST_1S:
                case CSRHLoadCaseEnum.OSA_1P:
                case CSRHLoadCaseEnum.OSA_1S:
                    retVal = true;
                    break;
            }
            return retVal;
        }

        public override void GetAccelerationsRuleLoad(CLoadCondition loadingCondition, double xInMeter, double yInMeter, double zInMeter, ref double ax, ref double ay, ref double az)
        {
            // The loading condition data is set before GetAccelerations is called, so the
            // accelerations are worked out for this condition. ax, ay and az come back through the
            // ref parameters.
            SetLoadingConditionData(loadingCondition);
            GetAccelerations(xInMeter,
                              yInMeter,
                              zInMeter,
                              ref ax,
                              ref ay,
                              ref az);
        }
    }
}
