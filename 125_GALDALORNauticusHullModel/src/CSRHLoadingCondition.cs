using System;
using System.Collections.Generic;

using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// CSR-H loading condition that wraps one load condition row and hands out its compartment
    /// loads as fatigue objects.
    /// </summary>
    [RuleInterfaceVisible("CSRHLoadingCondition", "object", false, "The interface to CSR-H loading condition")]
    public class CSRHLoadingCondition : LoadingCondition
    {
        public CSRHLoadingCondition()
            : base()
        {
        }

        public CSRHLoadingCondition(CLoadCondition lc, Ship ship)
        {
            _loadCondition = lc;
            _ship = ship;
        }

        /// <summary>
        /// Get the CSR-H compartment load from the specified CSRHCompartmentData instance.
        /// </summary>
        /// <param name="compData">The compartment data.</param>
        /// <returns></returns>
        public CSRHCompartmentLoadFatigue CompartmentLoadFromCompData(CompartmentData compData)
        {
            // Null input or data with no compartment gives null rather than throwing.
            if (compData == null || compData.CsisComp == null)
            {
                return null;
            }

            return CompartmentLoad(compData.CsisComp);
        }

        /// <summary>
        /// The public interface to retrieve CSRHCompartmentLoadFatigue object.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <param name="tryMirrored"></param>
        /// <returns></returns>
        public CSRHCompartmentLoadFatigue GetCompartmentLoad(CCompartment csisComp, bool tryMirrored)
        {
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }

            return CompartmentLoad(csisComp, tryMirrored);
        }

        /// <summary>
        /// Create CSRHCompartmentLoadFatigue for a m3d comp data from the
        /// context of the current loading condition.
        /// </summary>
        /// <param name="compData">M3D compartment data.</param>
        /// <returns>The CSR-H compartment load.</returns>
        public CSRHCompartmentLoadFatigue CompartmentLoad(MCompartment3D compData)
        {
            if (compData == null)
            {
                return null;
            }

            // The 3D compartment is mapped back to its CSIS compartment, and loads are looked up
            // only there.
            CCompartment csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, compData);

            return CompartmentLoad(csisComp);
        }

        /// <summary>
        /// Get the CSR-H compartment load for the compartment with the specified C-OID
        /// </summary>
        /// <param name="C_OID"></param>
        /// <returns></returns>
        public CSRHCompartmentLoadFatigue GetCompartmentLoad(string C_OID)
        {
            // The compartment lookup runs before the null check on _ship below.
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(_ship, C_OID);
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }
            if (_ship == null)
            {
                return null;
            }

            if (_ship.CrossSectionComponent == null)
            {
                return null;
            }

            MCompartment3D compData = UtilityMethods.GetMCompartment3DFromCSISComp(csisComp, _ship.CrossSectionComponent);
            // With no 3D model, only a user-defined compartment that has no cells can still return
            // a load.
            if (compData == null)
            {
                if (csisComp.mDataFromUser && csisComp.GetCCellRows().Length == 0)
                {
                    return CompartmentLoad(csisComp);
                }
                else
                {
                    return null;
                }
            }

            // For a mirrored compartment the load is taken from its mirror, which is where the
            // load data is held.
            if (compData.Cells3D.Count > 0 && compData.Cells3D[0].IsMirrorObject && compData.MirrorCompartment != null)
            {
                csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, compData.MirrorCompartment);
            }

            return CompartmentLoad(csisComp);
        }

        /// <summary>
        /// Create CSRHCompartmentLoadFatigue for a csis compartment (CSIS OID) from the
        /// context of the current loading condition.
        /// </summary>
        /// <param name="csisComp">CSIS compartment (CSIS OID).</param>
        /// <param name="tryMirrored">If to try to get the mirrored load if load for this compartment is not found.</param>
        /// <returns>The CSR-H compartment load.</returns>
        internal CSRHCompartmentLoadFatigue CompartmentLoad(CCompartment CsisComp, bool tryMirrored = false)
        {
            if (CsisComp == null || CsisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }
            // If several loads match, only the first is used.
            CCompLoad[] compLoads = UtilityMethods.GetCompartmentLoads(_loadCondition, CsisComp, tryMirrored);

            if (compLoads.Length > 0)
            {
                return new CSRHCompartmentLoadFatigue(compLoads[0]);
            }
            return null;
        }


        internal override CompartmentLoad CompartmentBaseLoad(CCompartment csisComp, bool tryMirrored = false)
        {
            return CompartmentLoad(csisComp, tryMirrored);
        }


        public bool IsDynamicCondition(CSRHLoadCaseEnum loadCase)
        {
            return !(loadCase == CSRHLoadCaseEnum.Static);
        }

        [RuleInterfaceVisible("DensityType", "HSRDensityTypeEnum", false, "DensityType")]
        public HSRDensityTypeEnum DensityType
        {
            get
            {
                if (!_loadCondition.IsmDensityTypeNull())
                {
                    return (HSRDensityTypeEnum)this._loadCondition.mDensityType;
                }
                return HSRDensityTypeEnum.MELVENIXStandardCondition;
            }
        }

        /// <summary>
        /// Collects the cargo hold data used for the shear force correction at xPos (in metres).
        /// Returns false when no hold space exists there; in that case every out value keeps its
        /// zero or false default. Lengths are in metres and M is in tonnes.
        /// </summary>
        public bool GetShearForceCorrectionData(double xPos,
                                                out double M, out double BH, out double lH,
                                                out double b0, out double l0,
                                                out double xAftBhd, out double xFwdBhd,
                                                out bool aftmostCH, out bool foremostCH)
        {
            M = 0;
            BH = 0;
            lH = 0;
            b0 = 0;
            l0 = 0;
            xAftBhd = 0;
            xFwdBhd = 0;
            aftmostCH = false;
            foremostCH = false;
            // The compartment lookup takes millimetres, so xPos is scaled by 1000.
            List<CCompartment> csisComps = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos * 1000.0);

            if (csisComps == null || csisComps.Count <= 0)
            {
                return false;
            }

            //Find a hold tank
            CCompartment holdTank = null;
            // The first hold space found at this position is used; any others are ignored.
            for (int i = 0; i < csisComps.Count && holdTank == null; i++)
            {
                if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == (int)CSRCompartmentTypeEnum.Hold_Space)
                {
                    holdTank = csisComps[i];
                }
            }

            if (holdTank == null)
            {
                return false;
            }

            double sMinX = 0;
            double sMinY = 0;
            double sMinZ = 0;
            double sMaxX = 0;
            double sMaxY = 0;
            double sMaxZ = 0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(holdTank, ref sMinX, ref sMinY, ref sMinZ, ref sMaxX, ref sMaxY, ref sMaxZ);
            // The cross-section is taken at the hold's longitudinal midpoint, not at xPos. The OID
            // filled in here is reused further down.
            double posToCheck = (sMinX + sMaxX) / 2.0;

            string rightmostOID = "";
            MCrossSection crossSection = _ship.CrossSectionComponent.GetCSAtPosOrClosest(posToCheck * 1000.0, out rightmostOID);
            if (crossSection != null)
            {
                b0 = crossSection.BreadthOfInnerBottom();
            }

            //get hold-space data
            CSRHCompartmentData csrhHoldData = new CSRHCompartmentData(_ship, holdTank, false);

            l0 = csrhHoldData.TankBottomLength;
            lH = csrhHoldData.Length;

            // The hold breadth is the transverse extent of its bounding box.
            BH = sMaxY - sMinY;

            //get transverse bulkhead positions
            csrhHoldData.GetTransverseBulkheadPositions(out xAftBhd, out xFwdBhd);


            //get all tank containing cores at this x-position
            List<CCompartment> cofferDamsAndDBTanks = new List<CCompartment>();
            for (int i = 0; i < csisComps.Count; i++)
            {
                if (csisComps[i] == null)
                {
                    continue;
                }
                if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == (int)CSRCompartmentTypeEnum.Cofferdam ||
                    CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == (int)CSRCompartmentTypeEnum.General_Compartment)
                {
                    double sx1 = 0;
                    double sy1 = 0;
                    double sz1 = 0;
                    double sx2 = 0;
                    double sy2 = 0;
                    double sz2 = 0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComps[i], ref sx1, ref sy1, ref sz1, ref sx2, ref sy2, ref sz2);
                    {
                        // Cofferdams and general compartments count only when their top lies below
                        // the hold top, which takes in double bottom tanks under the hold.
                        if (sz2 < sMaxZ)
                        {
                            cofferDamsAndDBTanks.Add(csisComps[i]);
                        }
                    }

                }
            }

            CSRHCompartmentLoadFatigue holdLoad = CompartmentLoad(holdTank);
            if (holdLoad != null)
            {
                // For fluid cargo the mass is volume times density, for example 10000 m3 × 1.025
                // t/m3 = 10250 t. Other cargo uses the bulk cargo mass.
                if (holdLoad.LoadType == CompLoadTypeEnum.FluidTank ||
                    holdLoad.LoadType == CompLoadTypeEnum.FluidTank_at_Density_1_025)
                {
                    double vol = CompartmentsDSF.GetCSISCompartmentVolume(holdTank); //m3
                    double density = holdLoad.Density; //t/m3
                    M = vol * density;
                }
                else
                {
                    M = holdLoad.BulkCargoMass; //t
                }
            }

            // Tank breadth is clipped to the inner bottom width, centred on the centreline.
            double halfB0 = b0 / 2.0;
            foreach (CCompartment cCompartment in cofferDamsAndDBTanks)
            {
                CSRHCompartmentLoadFatigue cofferdamLoad = CompartmentLoad(cCompartment);
                if (cofferdamLoad != null)
                {
                    if (cofferdamLoad.LoadType == CompLoadTypeEnum.FluidTank ||
                        cofferdamLoad.LoadType == CompLoadTypeEnum.FluidTank_at_Density_1_025 ||
                        cofferdamLoad.LoadType == CompLoadTypeEnum.BallastWithDryAirPockets)
                    {
                        double density = cofferdamLoad.Density;

                        double sx1 = 0;
                        double sy1 = 0;
                        double sz1 = 0;
                        double sx2 = 0;
                        double sy2 = 0;
                        double sz2 = 0;
                        CompartmentsDSF.GetCSISCompartmentBoundingBox(cCompartment, ref sx1, ref sy1, ref sz1, ref sx2, ref sy2, ref sz2);
                        double yMean = (sy1 + sy2) / 2.0;
                        double side = 1;
                        // A tank centred off the centreline on a symmetric section counts twice,
                        // once for each side.
                        if (crossSection != null && crossSection.IsSymmetric && yMean > 0.1)
                        {
                            side = 2.0;
                        }

                        double sy = Math.Max(Math.Min(halfB0, sy2) - Math.Max(-halfB0, sy1), 0);//yMin,yMax
                        // The length is the overlap of the tank with the hold and is clamped at
                        // zero. For example, a 20 m overlap and a tank of 4 m × 2 m × 1 t/m3 give
                        // 20 × 4 × 2 × 1 = 160 t.
                        double sx = Math.Max(Math.Min(sMaxX, sx2) - Math.Max(sMinX, sx1), 0);//x1, x2
                        double sz = Math.Max(sz2 - sz1, 0);//z1, z2

                        //Mass of single grain-oriented element 
                        M = M + density * sx * sy * sz * side;

                    }
                }

            }
            //Check if hold n is the foremost hold
            int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(holdTank);
            // Hold number 1 counts as the foremost hold.
            if (holdNo == 1)
            {
                foremostCH = true;
            }
            else
            {
                //If not hold n is the first, i.e. foremostCH, check that it is not the aftermost CH since this 
                //can be with very small dimmensions as well
                // Variable to indicate mostly aft hold number
                List<CCompartment> cHoldList = UtilityMethods.GetCompartmentsOfType(this._ship.CsisShip, CSRCompartmentTypeEnum.Hold_Space);
                int mostlyAftHoldNo = 0; // First additional hold number, i.e. counting hold number up from CH1 (CH0 = first hold in Nauticus)
                foreach (CCompartment cOmpartment in cHoldList)
                {
                    // The highest hold number is taken as the aftmost hold.
                    mostlyAftHoldNo = Math.Max(mostlyAftHoldNo, CompartmentsDSF.GetCSISCompartmentHoldNo(cOmpartment));
                }

                if (holdNo == mostlyAftHoldNo)
                {
                    // This limit is computed but not used further down.
                    double forwardPosLimitCH = this._ship.MainDimensions.Lbp - this._ship.MainDimensions.L + 0.3 * this._ship.MainDimensions.L; // Alpha * Cb (=1) Lbp given as 11.4.3

                    // In other configurations than in flat, i.e. envelope stress level is always in tank
                    // in some cases in has to be checked if the smalles CH stop mid-ship
                    if (rightmostOID == "")
                    {
                        // If OID not calculated earlier, in this point, it can depent solely on xPos so calling it again can give a new result
                        crossSection = this._ship.CrossSectionComponent.GetCSAtPosOrClosest(posToCheck * 1000.0, out rightmostOID);
                    }
                    // First CH cannot have height zero
                    double holdNoPlusOneHeight = GetCompartmentHeightAt180_HSR(crossSection);
                    // The aftmost flag is set only when the height read from the cross-section is
                    // effectively zero.
                    if (holdNoPlusOneHeight < 0.00001)
                    {
                        aftmostCH = true;
                    }
                }
            }

            //End Shear_Fluid_Corr
            return true;
        }

        /// <summary>
        /// Height of the hold compartment in the cross-section: deck height at centre line less the hold bottom height.
        /// </summary>
        private double GetCompartmentHeightAt180_HSR(MCrossSection crossSection)
        {
            if (crossSection == null)
            {
                return 0;
            }
            double d = this._ship.MainDimensions.D;
            return CrossSectionUtils.GetCrossSectionDeckHeightCL(crossSection, d, this._ship.MainDimensions.B)
                - CrossSectionUtils.GetCrossSectionHoldBottomHeight(crossSection, 0.0, d);
        }

        /// <summary>
        /// Reads the still water bending moment at xPos from the stored curves for the condition
        /// that the load scenario maps to.
        /// </summary>
        public override double GetStillWaterBendingMomentSA(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            string shipType = CSRCurveShipType.HSR;
            string condition = "";
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S:
                    condition = CSRCurveCondition.Harbour;
                    break;
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.Sloshing_SL:
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    condition = CSRCurveCondition.Seagoing;
                    break;
                case CSRHLoadScenarioEnum.Flooding_S:
                case CSRHLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;
                //No stillwater bending moment curve for inertia and local loads
                //Therefore these two cases are not relevant to find still water bending moment

                case CSRHLoadScenarioEnum.BowImpact_I:
                case CSRHLoadScenarioEnum.BottomSlamming_I:
                    // Impact scenarios have no still water curve and give 0.
                    return 0.0;

                default:
                    // Any scenario not listed here throws, so a new scenario has to be added to
                    // this switch.
                    throw new ApplicationException("No condition for still water bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");

            }

            string hogOrSag = "";
            if (sagHog == CSRHSagHogEnum.Sagging)
            {
                hogOrSag = CSRCurveHogOrSag.Sagging;
            }
            else
            {
                hogOrSag = CSRCurveHogOrSag.Hogging;
            }

            // Get the attribute to search on in the curve table
            string filterString = string.Format("mShipType = '{0}' AND mBendingOrShear = '{1}' AND mStillWaterOrWave = '{2}' AND mCondition = '{3}' AND mHogOrSag = '{4}'",
                                                 shipType, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, condition, hogOrSag);
            bool valueFound;
            // Whether a value was found is ignored; the curve value is returned either way.
            double curveValue = UtilityMethods.GetCurveValue(_ship.CsisShip, filterString, xPos, out valueFound);
            return curveValue;
        }

        /// <summary>
        /// Same as the bending moment lookup, but the sign selects between positive and negative
        /// shear curves. The useHarbourCurve argument is not read.
        /// </summary>
        public override double GetStillWaterShearForceSA(CSRHLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
        {
            string shipType = CSRCurveShipType.HSR;
            string condition = "";
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S:
                    condition = CSRCurveCondition.Harbour;
                    break;
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    condition = CSRCurveCondition.Seagoing;
                    break;
                case CSRHLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;
                // The 'S' tabulations are in these cases ignored in Nauticus
                // SB4 Rules (2018) 13.13 Table 7
                case CSRHLoadScenarioEnum.Flooding_S:
                case CSRHLoadScenarioEnum.Sloshing_SL:

                case CSRHLoadScenarioEnum.BottomSlamming_I:
                case CSRHLoadScenarioEnum.BowImpact_I:
                    return 0.0;


                default:
                    throw new ApplicationException("No condition for still water shear force is defined for load scenario '" + loadScenario.ToString() + "'.");

            }

            string positivOrNegative = "";
            if (isPositive)
            {
                positivOrNegative = CSRCurveHogOrSag.Positive;
            }
            else
            {
                positivOrNegative = CSRCurveHogOrSag.Negative;
            }

            // Get the attribute to search on in the curve table
            string filterString = string.Format("mShipType = '{0}' AND mBendingOrShear = '{1}' AND mStillWaterOrWave = '{2}' AND mCondition = '{3}' AND mHogOrSag = '{4}'",
                                                 shipType, CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, condition, positivOrNegative);
            bool valueFound;
            double curveValue = UtilityMethods.GetCurveValue(_ship.CsisShip, filterString, xPos, out valueFound);
            return curveValue;
        }


        public List<CSRHCompartmentLoadFatigue> CompartmentLoadsAtXPos(double xPos)
        {
            List<CSRHCompartmentLoadFatigue> retList = new List<CSRHCompartmentLoadFatigue>();

            // Unlike GetShearForceCorrectionData, xPos is passed to the lookup without scaling.
            List<CCompartment> compList = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos);
            if (compList == null || compList.Count <= 0)
            {
                return retList;
            }

            foreach (CCompartment csisComp in compList)
            {
                CSRHCompartmentLoadFatigue compLoad = CompartmentLoad(csisComp);
                if (compLoad != null)
                {
                    retList.Add(compLoad);
                }
            }

            return retList;
        }

        public bool HasCompLoadWithIllegalSteelCoilTierNoAtXPos(double xPos)
        {
            List<CSRHCompartmentLoadFatigue> compLoads = CompartmentLoadsAtXPos(xPos);
            foreach (CSRHCompartmentLoadFatigue compLoad in compLoads)
            {
                if (compLoad.LoadType == CompLoadTypeEnum.SteelCoilTank_IncludingFixation)
                {
                    // Zero or missing tiers count as illegal.
                    if (compLoad.n1 < MConst.TOLERANCE)
                    {
                        return true;
                    }
                    else
                    {
                        // Only whole tier numbers or exactly 1.5 are legal; for example 2.5 is
                        // flagged as illegal.
                        if (Math.Abs(compLoad.n1 - 1.5) > MConst.TOLERANCE)
                        {
                            //n1 is not 1.5
                            double n1_lower = Math.Floor(compLoad.n1);
                            if (Math.Abs(compLoad.n1 - n1_lower) > MConst.TOLERANCE)
                            {
                                // tier number is not an integer
                                // Illegal number of tiers of steel coils
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
