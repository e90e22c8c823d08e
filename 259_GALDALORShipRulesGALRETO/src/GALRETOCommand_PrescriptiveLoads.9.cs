/*
 * Computes default prescriptive load values for a compartment load: bulk cargo mass, density,
 * liquid density, filling heights, pressure valve setting, angle of repose and permeability. The
 * public overloads take a compartment load attribute ID and resolve it to an attribute, then its
 * compartment load, then the compartment and sometimes the load condition. If any link is missing
 * they return false and leave the ref output as the caller passed it; otherwise they call a
 * private overload. Mass and density are chosen by condition type, then loading type, then density
 * type. The ship-wide dry cargo notations also steer the choice, and combinations that match no
 * branch yield 0.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Return the default bulk cargo mass according to the requirements in Ch.4 Sec.5, 2.5.4.
        /// </summary>
        /// <param name="comp">The compartment.</param>
        /// <param name="lc">The load condition.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <returns>The default bulk cargo mass.</returns>
        private double GetDefaultBulkCargoMass(CCompartment comp, CLoadCondition lc, ConditionTypeEnum conditionType)
        {
            // A null compartment or a null load condition gives 0 instead of throwing, so a caller
            // sees the same value as a combination that no rule branch covers.
            if (comp == null)
            {
                return 0d;
            }

            if (lc == null)
            {
                return 0d;
            }

            // Stays 0 for condition types other than FLD, BLST, RBC and BULKER, and for loading
            // types other than Homogenous and Alternate.
            double defaultMass = 0d;

            // Loading type and density type come from this load condition. The strength notation
            // is read from the ship's applicable rules, so it is the same for every compartment
            // and condition of one ship.
            LoadingTypeEnum condition = GetCSISLoadConditionCondition(lc);
            HSRDensityTypeEnum densityType = GetCSISLoadConditionDensityType(lc);
            DryCargoStrengthNotations.Types cargoStrengthType = ShipHM.ApplicableRules.DryCargoStrengthEnum;

            if (conditionType == ConditionTypeEnum.FLD)
            {
                switch (condition)
                {
                    // 4 is the constant for loading condition "HOMO"
                    case LoadingTypeEnum.Homogenous:
                        // In FLD, a homogenous condition takes the compartment's Mh value whatever
                        // the strength notation is.
                        defaultMass = GetCSISCompartmentMh(comp);
                        break;
                    // 5 is the constant for loading condition "ALT"
                    case LoadingTypeEnum.Alternate:
                        if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK)
                        {
                            // SOLIDBULK alternate takes 1.2 times Mfull, so an Mfull of 9000 gives
                            // 10800. The same factor appears in the BLST/RBC and BULKER alternate
                            // branches.
                            defaultMass = 1.2 * GetCSISCompartmentMfull(comp);
                        }
                        else
                        {
                            defaultMass = GetCSISCompartmentMhd(comp);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (conditionType == ConditionTypeEnum.BLST || conditionType == ConditionTypeEnum.RBC)
            {
                // BLST and RBC share one set of mass rules.
                switch (condition)
                {
                    // 4 is the constant for loading condition "HOMO"
                    case LoadingTypeEnum.Homogenous:
                        // 1 and 4 are the constants for density type "H"
                        switch (densityType)
                        {
                            case HSRDensityTypeEnum.H:
                            case HSRDensityTypeEnum.UR:
                                // With density type H or UR, the four notations SOLIDBULK, BC_A,
                                // BC_B and BC_C take the full mass Mfull, and every other notation
                                // takes Mh.
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_A ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_B ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                                {
                                    defaultMass = GetCSISCompartmentMfull(comp);
                                }
                                else
                                {
                                    defaultMass = GetCSISCompartmentMh(comp);
                                }
                                break;
                            // 2 is the constant for density type "MN"
                            case HSRDensityTypeEnum.MN:
                                // MN takes Mh for every notation. Any other density type leaves a
                                // homogenous mass at 0.
                                defaultMass = GetCSISCompartmentMh(comp);
                                break;
                            default:
                                break;
                        }
                        break;
                    // 5 is the constant for loading condition "ALT"
                    case LoadingTypeEnum.Alternate:
                        // These checks run in order and the first match wins. BC_C with an Mhd of
                        // 8000 and an Mh of 10000 gives 8000 + 0.1 × 10000 = 9000.
                        if (cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                        {
                            defaultMass = GetCSISCompartmentMhd(comp) + 0.1 * GetCSISCompartmentMh(comp);
                        }
                        else if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK)
                        {
                            defaultMass = 1.2 * GetCSISCompartmentMfull(comp);
                        }
                        else if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_C)
                        {
                            defaultMass = GetCSISCompartmentMhd(comp);
                        }
                        else if (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.DRY_HOLD_1005)
                        {
                            defaultMass = GetCSISCompartmentMh(comp);
                        }
                        else
                        {
                            defaultMass = GetCSISCompartmentMhd(comp);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (conditionType == ConditionTypeEnum.BULKER)
            {
                switch (condition)
                {
                    // 4 is the constant for loading condition "HOMO"
                    case LoadingTypeEnum.Homogenous:
                        defaultMass = GetCSISCompartmentMh(comp);
                        break;
                    // 5 is the constant for loading condition "ALT"
                    case LoadingTypeEnum.Alternate:
                        // For BULKER alternate, SOLIDBULK uses 1.2 × Mfull and DRY_D uses Mh.
                        // Every other notation falls to Mhd through the default case.
                        switch (cargoStrengthType)
                        {
                            case DryCargoStrengthNotations.Types.SOLIDBULK:
                                defaultMass = 1.2 * GetCSISCompartmentMfull(comp);
                                break;
                            case DryCargoStrengthNotations.Types.DRY_D:
                                defaultMass = GetCSISCompartmentMh(comp);
                                break;
                            default:
                                defaultMass = GetCSISCompartmentMhd(comp);
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Rounded to a whole number with midpoints away from zero, so 10800.5 becomes 10801.
            return Math.Round(defaultMass, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Return the default bulk cargo mass according to the requirements in Ch.4 Sec.5, 2.5.4.
        /// </summary>
        /// <param name="compLoadAttrId">The id of the compartment load attribute.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <param name="mass">The default B.C. mass.</param>
        /// <returns>True if the default B.C. mass is successfully got, false otherwise.</returns>
        public bool GetDefaultBulkCargoMass(string compLoadAttrId, ConditionTypeEnum conditionType, ref double mass)
        {
            // Resolution chain: attribute ID to attribute, to compartment load, to compartment and
            // load condition. Each missing link returns false before mass is touched.
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }

            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoad);
            if (comp == null)
            {
                return false;
            }

            CLoadCondition lc = compLoad.CLoadCondition;
            if (lc == null)
            {
                return false;
            }

            // Only here is mass overwritten. A true result can still carry 0 when no rule branch
            // matched the condition.
            mass = GetDefaultBulkCargoMass(comp, lc, conditionType);
            return true;
        }

        /// <summary>
        /// Return the default density according to the requirements in RP-C101 Ch.4 Sec.5 D100.
        /// </summary>
        /// <param name="comp">The compartment.</param>
        /// <param name="lc">The load condition.</param>
        /// <param name="loadType">The load type.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <returns>The default density.</returns>
        private double GetDefaultDensity(CCompartment comp, CLoadCondition lc, CompLoadTypeEnum loadType,
            ConditionTypeEnum conditionType)
        {
            if (comp == null)
            {
                return 0d;
            }

            double defaultDensity = 0d;

            // The six listed load types, including the ballast and water-ballast tank types, go
            // through the bulk cargo density rules. Every other load type uses the liquid table,
            // which reads neither the compartment nor the load condition.
            switch (loadType)
            {
                case CompLoadTypeEnum.SEA_WATER_BALLAST:
                case CompLoadTypeEnum.CLEAN_BALLAST:
                case CompLoadTypeEnum.DRY:
                case CompLoadTypeEnum.DIRTY_BALLAST:
                case CompLoadTypeEnum.WBTANKUNPRESSURISED:
                case CompLoadTypeEnum.WBTANKOVERPRESSURISED:
                    defaultDensity = GetDefaultBulkCargoDensity(comp, lc, conditionType);
                    break;
                default:
                    defaultDensity = GetDefaultLiquidDensity(loadType, conditionType);
                    break;
            }
            // Both paths end at three decimals, matching the rounding inside the bulk cargo
            // density rules.
            return Math.Round(defaultDensity, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Return the default density according to the requirements in RP-C101 Ch.4 Sec.5 D100.
        /// </summary>
        /// <param name="compLoadAttrId">The id of the compartment load attribute.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <param name="density">The returned density.</param>
        /// <returns>True - if load attribute is found.  False - otherwise</returns>
        public bool GetDefaultDensity(string compLoadAttrId, ConditionTypeEnum conditionType, ref double density)
        {
            // Same resolution chain as the mass lookup. A compartment load without a load
            // condition returns false here even when its load type would take the liquid table.
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }

            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoad);
            if (comp == null)
            {
                return false;
            }

            CLoadCondition lc = compLoad.CLoadCondition;
            if (lc == null)
            {
                return false;
            }

            // The load type of the compartment load decides which of the two density rule sets is
            // used.
            CompLoadTypeEnum loadType = GetCSISCompartmentLoadType(compLoad);

            density = GetDefaultDensity(comp, lc, loadType, conditionType);
            return true;
        }

        /// <summary>
        /// Return the default bulk cargo density according to the requirements in Ch.4 Sec.5, 2.5.4.
        /// </summary>
        /// <param name="comp">The compartment.</param>
        /// <param name="lc">The load condition.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <returns>The default bulk cargo density.</returns>
        private double GetDefaultBulkCargoDensity(CCompartment comp, CLoadCondition lc, ConditionTypeEnum conditionType)
        {
            if (comp == null)
            {
                return 0d;
            }

            if (lc == null)
            {
                return 0d;
            }

            // Stays 0 for condition types or loading types that no branch covers, and for
            // volume-based branches when the compartment volume is not positive.
            double defaultDensity = 0d;

            LoadingTypeEnum condition = GetCSISLoadConditionCondition(lc);
            HSRDensityTypeEnum densityType = GetCSISLoadConditionDensityType(lc);
            // DryCargoEnum is read alongside the strength notation because several branches test
            // the DRY_HOLD_1005 notation independently of the strength notation.
            DryCargoStrengthNotations.Types cargoStrengthType = ShipHM.ApplicableRules.DryCargoStrengthEnum;
            DryCargoNotationsEnum drycargoenum = ShipHM.ApplicableRules.DryCargoEnum;

            // The three masses Mh, Mhd and Mfull are fetched once and reused by the branches
            // below. Most volume-based densities are one of them, or a mix of them, divided by the
            // compartment volume.
            double cshipForHomoDensity = GetCSISCompartmentMh(comp);
            double cshipForBallastDensity = GetCSISCompartmentMhd(comp);
            double cshipForAltDensity = GetCSISCompartmentMfull(comp);
            GetCSISCompartmentVh(comp);
            // Every division below is guarded by compVolume > 0, so a zero or negative volume
            // leaves those densities at 0 instead of producing infinity or NaN.
            double compVolume = GetCSISCompartmentVolume(comp);

            if (conditionType == ConditionTypeEnum.FLD)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.Homogenous:
                        // DRY_HOLD_1005 fixes the FLD homogenous density at 3 without using the
                        // volume. Otherwise it is Mh / volume: an Mh of 10000 in a volume of 8000
                        // gives 1.25.
                        if (drycargoenum == DryCargoNotationsEnum.DRY_HOLD_1005)
                        {
                            defaultDensity = 3;
                        }
                        else if (compVolume > 0)
                        {
                            defaultDensity = cshipForHomoDensity / compVolume;
                        }
                        break;
                    case LoadingTypeEnum.Alternate:
                        // FLD alternate density comes from GetMaxBulkCargoDensity, called with 3
                        // for BC_C or SOLIDBULK and with 0 for every other notation.
                        if (cargoStrengthType == DryCargoStrengthNotations.Types.BC_C ||
                            cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK)
                        {
                            defaultDensity = GetMaxBulkCargoDensity(3);
                        }
                        else
                        {
                            defaultDensity = GetMaxBulkCargoDensity(0);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (conditionType == ConditionTypeEnum.BLST || conditionType == ConditionTypeEnum.RBC)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.Homogenous:
                        switch (densityType)
                        {
                            case HSRDensityTypeEnum.H:
                            case HSRDensityTypeEnum.UR:
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_A ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_B ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                                {
                                    // The four notations listed above use Mfull over volume, so an
                                    // Mfull of 12000 in 8000 gives 1.5. The remaining notations
                                    // use Mh over volume.
                                    if (compVolume > 0)
                                    {
                                        defaultDensity = cshipForAltDensity / compVolume;
                                    }
                                }
                                else
                                {
                                    if (compVolume > 0)
                                    {
                                        defaultDensity = cshipForHomoDensity / compVolume;
                                    }
                                }
                                // A floor of 0.7 applies unless the dry cargo notation is
                                // DRY_HOLD_1005 with a strength notation other than DRY_C. An
                                // Mfull of 5000 over a volume of 10000 gives 0.5, which is raised
                                // to 0.7. A zero volume also ends at 0.7 when the floor applies.
                                if ((drycargoenum != DryCargoNotationsEnum.DRY_HOLD_1005) || (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_C))
                                {
                                    defaultDensity = Math.Max(defaultDensity, 0.7);
                                }
                                break;
                            case HSRDensityTypeEnum.MN:
                                // Unlike the H/UR case, BC_A is not in this list, so BC_A goes on
                                // to the DRY_HOLD_1005 check and then to
                                // GetMaxBulkCargoDensity(0).
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_B ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(3);
                                }
                                else if (drycargoenum == DryCargoNotationsEnum.DRY_HOLD_1005)
                                {
                                    defaultDensity = 3;
                                }
                                else
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(0);
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case LoadingTypeEnum.Alternate:
                        switch (densityType)
                        {
                            case HSRDensityTypeEnum.H:
                            case HSRDensityTypeEnum.UR:
                                if (compVolume > 0)
                                {
                                    // Alternate H/UR follows the alternate mass rules divided by
                                    // volume, with no 0.7 floor. BC_C with an Mhd of 8000, an Mh
                                    // of 10000 and a volume of 7500 gives (8000 + 1000) / 7500 =
                                    // 1.2.
                                    if (cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                                    {
                                        defaultDensity = (cshipForBallastDensity + 0.1 * cshipForHomoDensity) / compVolume;
                                    }
                                    else if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK)
                                    {
                                        defaultDensity = 1.2 * cshipForAltDensity / compVolume;
                                    }
                                    else if (drycargoenum == DryCargoNotationsEnum.DRY_HOLD_1005 && cargoStrengthType != DryCargoStrengthNotations.Types.DRY_C)
                                    {
                                        defaultDensity = cshipForHomoDensity / compVolume;
                                    }
                                    else
                                    {
                                        defaultDensity = cshipForBallastDensity / compVolume;
                                    }
                                }
                                break;
                            case HSRDensityTypeEnum.MN:
                                // In alternate MN only SOLIDBULK and BC_C take
                                // GetMaxBulkCargoDensity(3). BC_B, unlike in the homogenous MN
                                // case, falls on to the later checks.
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.BC_C)
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(3);
                                }
                                else if (drycargoenum == DryCargoNotationsEnum.DRY_HOLD_1005)
                                {
                                    defaultDensity = 3;
                                }
                                else
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(0);
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (conditionType == ConditionTypeEnum.BULKER)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.Homogenous:
                        // For BULKER homogenous only density type H uses the volume. UR has no
                        // case here, so it leaves the density at 0, unlike in BLST/RBC.
                        switch (densityType)
                        {
                            case HSRDensityTypeEnum.H:
                                if (compVolume > 0)
                                {
                                    defaultDensity = cshipForHomoDensity / compVolume;
                                }
                                break;
                            case HSRDensityTypeEnum.MN:
                                // DRY_B and DRY_D are fixed at 3 and DRY_C uses
                                // GetMaxBulkCargoDensity(0). Every other notation, including
                                // SOLIDBULK and the BC types, uses GetMaxBulkCargoDensity(3).
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_B ||
                                    cargoStrengthType == DryCargoStrengthNotations.Types.DRY_D)
                                {
                                    defaultDensity = 3;
                                }
                                else if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_C)
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(0);
                                }
                                else
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(3);
                                }
                                break;
                            default:
                                break;
                        }

                        break;
                    case LoadingTypeEnum.Alternate:
                        switch (densityType)
                        {
                            case HSRDensityTypeEnum.H:
                                // DRY_D uses Mh and SOLIDBULK uses 1.2 × Mfull. Every other
                                // notation uses Mhd, each over the volume, and a non-positive
                                // volume gives 0 in all three cases.
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_D)
                                {
                                    if (compVolume > 0)
                                    {
                                        defaultDensity = cshipForHomoDensity / compVolume;
                                    }
                                }
                                else if (cargoStrengthType == DryCargoStrengthNotations.Types.SOLIDBULK)
                                {
                                    if (compVolume > 0)
                                    {
                                        defaultDensity = 1.2 * cshipForAltDensity / compVolume;
                                    }
                                }
                                else if (compVolume > 0)
                                {
                                    defaultDensity = cshipForBallastDensity / compVolume;
                                }
                                break;
                            case HSRDensityTypeEnum.MN:
                                // Same pattern as homogenous MN, except that DRY_B is not fixed at
                                // 3 here and falls to GetMaxBulkCargoDensity(3).
                                if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_D)
                                {
                                    defaultDensity = 3;
                                }
                                else if (cargoStrengthType == DryCargoStrengthNotations.Types.DRY_C)
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(0);
                                }
                                else
                                {
                                    defaultDensity = GetMaxBulkCargoDensity(3);
                                }
                                break;
                            // STD is handled only in BULKER alternate, where it is a fixed 1.78
                            // independent of the compartment.
                            case HSRDensityTypeEnum.STD:
                                defaultDensity = 1.78;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Rounded to three decimals with midpoints away from zero, so 10000 / 7000 =
            // 1.42857... becomes 1.429, while 1.25 is unchanged.
            return Math.Round(defaultDensity, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        ///  Return the default density of liquid according to the requirements in Ch.4 Sec.5,TABLE 3.
        /// </summary>
        /// <param name="loadType">The compartment load type.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <returns>The default liquid density.</returns>
        public static double GetDefaultLiquidDensity(CompLoadTypeEnum loadType, ConditionTypeEnum conditionType)
        {
            // 1.025 is kept for every load type not matched below.
            double defaultDensity = 1.025; // for sea water ballast
            // Fresh water gets 0.9 only under FLD. Fresh water in any other condition type keeps
            // 1.025, while the two peak types are checked whatever the condition type.
            if (conditionType == ConditionTypeEnum.FLD && loadType == CompLoadTypeEnum.FreshWater)
            {
                defaultDensity = 0.9; // for fresh water ballast
            }
            else if (loadType == CompLoadTypeEnum.PEAK_FORE)
            {
                defaultDensity = 0.5; // for fore & after fore peak
            }
            else if (loadType == CompLoadTypeEnum.PEAK_AFT)
            {
                defaultDensity = 0.8; // for fore & after fore peak
            }

            return defaultDensity;
        }

        /// <summary>
        /// Returns the default pressure valve setting.
        /// </summary>
        /// <param name="comp">CSIS compartment.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <param name="loadType">The CSIS load type.</param>
        /// <returns>The default pressure valve setting [kPa].</returns>
        private double GetDefaultPressureValveSetting(CCompartment comp, ConditionTypeEnum conditionType, CompLoadTypeEnum loadType)
        {
            // see RV5-34964
            if (comp == null)
            {
                return 0;
            }

            // FLD returns 0 before any compartment data object is built.
            if (conditionType == ConditionTypeEnum.FLD)
            {
                return 0;
            }

            double defaultPressureValveSetting = 0;

            // A new compartment data object is built from the ship model and compartment on every
            // call, and only its IsPressureValveApplicable flag is read.
            DNVRV5CompartmentData hsrCsisCompData = new DNVRV5CompartmentData(base.ShipHM, comp, false);

            if (hsrCsisCompData.IsPressureValveApplicable)
            {
                // The setting is 25 kPa when a valve applies and 0 otherwise.
                defaultPressureValveSetting = 25; // only applies for valve entries
            }

            return defaultPressureValveSetting;
        }

        private double GetDefaultLiquidFillingHeight(CCompartment comp, ConditionTypeEnum conditionType)
        {
            if (comp == null)
            {
                return 0d;
            }

            // Because this call dispatches to the override in this class, the starting height is
            // already rounded to a whole number and, for cargo holds, raised to the top of the
            // hatch.
            double defaultHeight = GetCSISCompartmentDefaultFillingHeight(comp);

            if (conditionType == ConditionTypeEnum.FLD)
            {
                // The CSR compartment type is fetched only for FLD conditions. In all other
                // condition types the default from the override is returned as is.
                CSRCompartmentTypeEnum csrType = GetCSISCompartmentCSRType(comp);

                if (csrType == CSRCompartmentTypeEnum.SBALLAST ||
                    csrType == CSRCompartmentTypeEnum.DBALLAST ||
                    csrType == CSRCompartmentTypeEnum.FUELOIL)
                {
                    // The base overload with 0.5 replaces the value for these three compartment
                    // types. Because it is called through base, the override's hatch adjustment
                    // and whole-number rounding do not apply to this result.
                    defaultHeight = base.GetCSISCompartmentDefaultFillingHeight(comp, 0.5);
                }
            }

            return defaultHeight;
        }

        private double GetDefaultBCLIQFillingHeight(CCompartment comp)
        {
            //This method gets default filling height for BC-A, BC-B and BC-C according to RP-C103
            if (comp == null)
            {
                return 0d;
            }

            // The bounds start at 0, so if the bounding-box call does not set them the height
            // returned is 0.
            double minX = 0d, minY = 0d, minZ = 0d, maxX = 0d, maxY = 0d, maxZ = 0d;

            GetCSISCompartmentBoundingBox(comp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);

            // Only the top z coordinate of the bounding box is used, so the filling height is the
            // highest point of the compartment.
            return maxZ;
        }

        /// <summary>
        /// Returns the default liquid filling height.
        /// </summary>
        /// <param name="compLoadAttrId">CSIS compartment load atribute id.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <param name="fillingHeight">The returned filling height.</param>
        /// <returns>
        /// True - if load attribute is found.  False - otherwise
        /// </returns>
        public bool GetDefaultLiquidFillingHeight(string compLoadAttrId, ConditionTypeEnum conditionType, ref double fillingHeight)
        {
            // Unlike the mass and density lookups, this chain stops at the compartment and does
            // not require a load condition.
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }

            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoad);
            if (comp == null)
            {
                return false;
            }

            // Only here is fillingHeight overwritten. Every earlier return leaves the caller's
            // value as it was.
            fillingHeight = GetDefaultLiquidFillingHeight(comp, conditionType);
            return true;
        }

        /// <summary>
        /// Returns the default B/C Liquid filling height for BC-A/BC-B/BC-C.
        /// </summary>
        /// <param name="compLoadAttrId">CSIS compartment load atribute id.</param>
        /// <param name="conditionType">The condition type.</param>
        /// <param name="fillingHeight">The returned filling height.</param>
        /// <returns>
        /// True - if load attribute is found.  False - otherwise
        /// </returns>
        public bool GetDefaultBCLIQFillingHeight(string compLoadAttrId, ConditionTypeEnum conditionType, ref double fillingHeight)
        {
            // Same chain as the liquid filling height. The height comes from the compartment's
            // bounding box alone.
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }

            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoad);
            if (comp == null)
            {
                return false;
            }

            fillingHeight = GetDefaultBCLIQFillingHeight(comp);
            return true;
        }

        /// <summary>
        /// Return the default filling height according to the requirements in IACS PR 13 section 2.6.
        /// </summary>
        /// <param name="csisComp">the CSIS compartment</param>
        /// <returns>The default filling height.</returns>
        protected override double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return 0d;
            }

            // The base class value is taken first, and this override only adjusts it.
            double defaultFillingHeight = base.GetCSISCompartmentDefaultFillingHeight(csisComp);

            // See RV5-16212
            CSRCompartmentTypeEnum csrType = GetCSISCompartmentCSRType(csisComp);
            if (csrType == CSRCompartmentTypeEnum.CargoHold)
            {
                // Cargo holds are raised to at least the top of the hatch: a base value of 18.4
                // with a hatch top of 20.2 gives 20.2, then 20 after rounding.
                defaultFillingHeight = Math.Max(defaultFillingHeight, GetCSISCompartmentTopOfHatch(csisComp));
            }

            // Whole-number rounding comes after the hatch comparison, so 19.5 becomes 20. Callers
            // going through virtual dispatch always receive whole numbers from this method.
            return Math.Round(defaultFillingHeight, 0, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Return the default angle of repose.
        /// </summary>
        /// <param name="loadType">The compartment load type.</param>
        /// <returns>The default angle of repose.</returns>
        private double GetDefaultAngleOfRepose(CompLoadTypeEnum loadType)
        {
            // Load types not listed below keep 0.
            double defaultAngle = 0d;
            switch (loadType)
            {
                case CompLoadTypeEnum.SEA_WATER_BALLAST:
                case CompLoadTypeEnum.BALLAST_WATER:
                    // Sea water ballast and ballast water share 30 degrees.
                    defaultAngle = 30d;
                    break;
                case CompLoadTypeEnum.CLEAN_BALLAST:
                case CompLoadTypeEnum.DIRTY_BALLAST:
                    // Clean and dirty ballast share 35 degrees.
                    defaultAngle = 35d;
                    break;
                case CompLoadTypeEnum.WBTANKUNPRESSURISED:
                case CompLoadTypeEnum.WBTANKOVERPRESSURISED:
                case CompLoadTypeEnum.DRY:
                    // Water-ballast tank types and DRY are set to 0 explicitly, which equals the
                    // default.
                    defaultAngle = 0d;
                    break;
                default:
                    break;
            }

            return defaultAngle;
        }

        /// <summary>
        /// Return the default permeability according to the requirements in IACS PR 13 section 3.3.2.
        /// </summary>
        /// <param name="loadType">The compartment load type.</param>
        /// <returns>The default permeability.</returns>
        private double GetDefaultPermeability(CompLoadTypeEnum loadType)
        {
            // 0.3 applies to every load type except BALLAST_WATER, which gets 1.0.
            double defaultPermeability = 0.3;
            if (loadType == CompLoadTypeEnum.BALLAST_WATER)
            {
                defaultPermeability = 1.0;
            }

            return defaultPermeability;
        }
    }
}
