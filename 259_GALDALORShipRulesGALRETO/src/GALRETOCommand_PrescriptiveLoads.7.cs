/*
 * Picks a default compartment load type and a standard flag for a dry cargo ship, given a loading
 * condition and a compartment. The entry method routes by condition type to one of three workers:
 * intact (strength or reserved), fatigue, or flooding. Each worker reads the condition's loading
 * and density types and the compartment's CSR type and hold number through shared base-class
 * helpers, then walks nested switches to a result. The result comes back both as the return value
 * and through the ref flag, and combinations that no branch handles come back as Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// Reference CSIS Model
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

// Reference Shiprule Common Library
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads 
    {
        ///<summary>
        /// Function to determine Compartment Loads 
        /// </summary>
        /// <param name="loadingCondition">Loading Condition</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="standard">Standard</param>
        /// <returns> CompLoadTypeEnum </returns>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeDryCargoShip(
            CLoadCondition loadingCondition, CCompartment compartment , ConditionTypeEnum conditionType, ref Boolean standard)
        {
            // Initialize output vaiable
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;

            // The caller's flag is passed straight through, and each worker clears it first, so it
            // reflects only the chosen worker. For a condition type not listed below, no worker
            // runs: the result is Undefined and the flag keeps whatever value the caller passed
            // in.
            switch(conditionType)
            {
                case ConditionTypeEnum.Strength:
                // Reserved conditions share the intact table with Strength conditions, so both get
                // the same load types and flags.
                case ConditionTypeEnum.Reserved:
                    loadType = this.GetDefaultCompartmentLoadTypeDryCargoShipIntact(loadingCondition, compartment, ref standard); 
                    break;
                case ConditionTypeEnum.Fatigue:
                    loadType = this.GetDefaultCompartmentLoadTypeDryCargoShipFatigue(loadingCondition, compartment, ref standard); 
                    break;
                case ConditionTypeEnum.Flooding:
                    loadType = this.GetDefaultCompartmentLoadTypeDryCargoShipFlooding(loadingCondition, compartment, ref standard); 
                    break;
            }
            
            return loadType;
        }

        /// <summary>
        /// Function to determine Compartment Loads 
        /// </summary>
        /// <param name="loadingCondition">Loading Condition</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="standard">Standard</param>
        /// <returns> CompLoadTypeEnum </returns>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeDryCargoShipIntact(
            CLoadCondition loadingCondition, CCompartment compartment, ref Boolean standard)
        {
            // Initialize output vaiable
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            // The flag is cleared before the null checks, so an early return reports Undefined
            // with standard false. Any branch below that never assigns the flag also leaves it
            // false.
            standard = false;
            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // Determine Model Load Condition Properties
            HSRDensityTypeEnum densityType = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionDensityType(loadingCondition);
            // The loading type drives the outer switch. Values other than Full, Alternate,
            // Harbour, HSeag, Tsea, LLim and MOnly fall through it and return Undefined.
            LoadingTypeEnum condition = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionCondition(loadingCondition);

            // Determine Model Compartments Properties
            CSRCompartmentTypeEnum compType = CommonCommand_PrescriptiveLoads.GetCSISCompartmentCSRType(compartment);
            Int32 compHoldNo = CommonCommand_PrescriptiveLoads.GetCSISCompartmentHoldNo(compartment);
            // Both hold-number lists are read only in CentreTank branches, so they are filled only
            // for that compartment type and stay empty for every other one.
            List<int> alternateConditionHoldsFilledWithOres = new List<int>();
            List<int> assignedAsCentreTankHoldsSeagoing = new List<int>();
            if (compType == CSRCompartmentTypeEnum.CentreTank)
            {
                // Fills the list in place. In the Alternate branch, a centre tank whose hold
                // number is absent from this list is marked standard, and one whose number is
                // present stays non-standard.
                this.GetEmptyHoldsForAlternateCondition(loadingCondition, alternateConditionHoldsFilledWithOres);
                // Fills the second list in place with hold numbers that the HSeag branch checks to
                // decide whether a centre tank is standard.
                base.GetHoldsAssignedAsBallastHoldsSeagoing(assignedAsCentreTankHoldsSeagoing);
            }

            switch (condition)
            {
                // Across Full, Alternate and Harbour, the topside, bin and wing tank cases map to
                // the same load types and only the flag differs. For example, Topside is standard
                // in Full and Alternate but not in Harbour.
                case LoadingTypeEnum.Full: // fsea
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.CentreTank:
                            // Density type picks the cargo load. Homogeneous gives UniformOre and
                            // Mailing gives a mail variant, with the flag taken from the hold
                            // filling option in both cases. Any other density gives Ore and is
                            // always standard.
                            if (densityType == HSRDensityTypeEnum.Homogeneous)
                            {
                                loadType = CompLoadTypeEnum.UniformOre;
                                standard = this.IsHoldFillingOptionApplicable();
                            }
                            else if (densityType == HSRDensityTypeEnum.Mailing)
                            {
                                // Cat1 is chosen when the ship's rules flag it or when the
                                // condition name contains the exact, case-sensitive text Cat1, so
                                // a name containing cat1 in lower case still gets the plain mail
                                // type.
                                if (ShipHM.ApplicableRules.IsBCLIQCat1 || CommonCommand_PrescriptiveLoads.GetCSISLoadConditionName(loadingCondition).Contains("Cat1"))
                                    loadType = CompLoadTypeEnum.OreOrBallastMailCat1;
                                else
                                    loadType = CompLoadTypeEnum.OreOrBallastMail;
                                standard = this.IsHoldFillingOptionApplicable();
                            }
                            else
                            {
                                loadType = CompLoadTypeEnum.Ore;
                                standard = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        // A wing tank without a wing water front maps to BinBallast, and one with
                        // a wing water front maps to PandSModerateDraft. Neither is standard in
                        // the Full case.
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = false;
                            break;
                        // A plain WingTank is given a Topside load, but unlike a real Topside
                        // compartment it is not marked standard here.
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = false;
                            break;
                        // Any other compartment type, such as a void space or a double bottom
                        // tank, stays Undefined and non-standard under this loading type.
                        default:
                            break;
                    }
                    break;
                case LoadingTypeEnum.Alternate: //falt
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.CentreTank:
                            // The load type follows the same density rules as the Full case. Here,
                            // however, the flag no longer depends on density or the hold filling
                            // option, only on whether the hold appears in the list filled above.
                            if (densityType == HSRDensityTypeEnum.Homogeneous)
                            {
                                loadType = CompLoadTypeEnum.UniformOre;
                            }
                            else if (densityType == HSRDensityTypeEnum.Mailing)
                            {
                                if (ShipHM.ApplicableRules.IsBCLIQCat1 || CommonCommand_PrescriptiveLoads.GetCSISLoadConditionName(loadingCondition).Contains("Cat1"))
                                    loadType = CompLoadTypeEnum.OreOrBallastMailCat1;
                                else
                                    loadType = CompLoadTypeEnum.OreOrBallastMail;
                            }
                            else
                            {
                                loadType = CompLoadTypeEnum.Ore;
                            }
                            // Worked example: if the list holds 2 and 4, a centre tank in hold 3
                            // becomes standard, while one in hold 4 keeps the false value set at
                            // the top.
                            if (!alternateConditionHoldsFilledWithOres.Contains(compHoldNo))
                            {
                                standard = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = false;
                            break;
                        default:
                            break;
                    }
                    break;
                // In Harbour every centre tank is NormalBallasted and standard regardless of
                // density, while Topside and all wing tanks become non-standard.
                case LoadingTypeEnum.Harbour: // fhar
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.NormalBallasted;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = false;
                            break;
                        default:
                            break;
                    }
                    break;
                // In HSeag a centre tank is treated as a void space. It is standard only when its
                // hold number appears in the seagoing ballast hold list; for example, a list of 3
                // and 5 makes hold 5 standard and hold 4 not.
                case LoadingTypeEnum.HSeag:
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            if (assignedAsCentreTankHoldsSeagoing.Contains(compHoldNo))
                            {
                                standard = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = false;
                            break;
                        // A double side compartment is also a void space here. The flag is set
                        // only when the base-class check classes it as a double side tank;
                        // otherwise it stays false.
                        case CSRCompartmentTypeEnum.DoubleSide:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            if (base.IsCSISCompartmentDoubleSideTank(compartment))
                            {
                                standard = true;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // Tsea, LLim and MOnly share one table. It is the only table in this method that
                // maps water ballast, double bottom, hopper and peak tanks, giving them
                // FullBallast. It also marks the bins and wing tanks standard.
                case LoadingTypeEnum.Tsea:
                case LoadingTypeEnum.LLim:
                case LoadingTypeEnum.MOnly:
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = true;
                            break;
                        // A centre tank is a void space and is never standard in these loading
                        // types, unlike HSeag, where the ballast hold list can make it standard.
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.BallastWaterTank: // Water Ballast
                        case CSRCompartmentTypeEnum.DoubleBottomTank:
                        case CSRCompartmentTypeEnum.HopperTank:
                        case CSRCompartmentTypeEnum.PeakTank:
                            loadType = CompLoadTypeEnum.FullBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.DoubleSide:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            if (base.IsCSISCompartmentDoubleSideTank(compartment))
                            {
                                standard = true;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return loadType;
        }

        /// <summary>
        /// Function to determine Compartment Loads 
        /// </summary>
        /// <param name="loadingCondition">Loading Condition</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="standard">Standard</param>
        /// <returns> CompLoadTypeEnum </returns>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeDryCargoShipFatigue(
            CLoadCondition loadingCondition, CCompartment compartment, ref Boolean standard)
        {
            // Initialize output vaiable
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            // Cleared before the null checks, so a null input or an unmatched branch reports
            // false.
            standard = false;
            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // Determine Model Load Condition Properties
            HSRDensityTypeEnum densityType = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionDensityType(loadingCondition);
            LoadingTypeEnum condition = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionCondition(loadingCondition);

            // Determine Model Compartments Properties
            CSRCompartmentTypeEnum compType = CommonCommand_PrescriptiveLoads.GetCSISCompartmentCSRType(compartment);
            Int32 compHoldNo = CommonCommand_PrescriptiveLoads.GetCSISCompartmentHoldNo(compartment);
            List<int> alternateConditionHoldsFilledWithOres = new List<int>();
            List<int> assignedAsCentreTankHoldsSeagoing = new List<int>();
            if (compType == CSRCompartmentTypeEnum.CentreTank)
            {
                this.GetEmptyHoldsForAlternateCondition(loadingCondition, alternateConditionHoldsFilledWithOres);
                base.GetHoldsAssignedAsBallastHoldsSeagoing(assignedAsCentreTankHoldsSeagoing);
            }
            // Only Full, Alternate, Tsea and HSeag are handled, and no inner switch has a default
            // branch. Any other loading type or compartment type returns Undefined with the flag
            // false.
            switch (condition)
            {
                // Compared with the intact table, fatigue marks the bins and wing tanks standard
                // in every loading type it handles. In Full and Alternate it also maps void spaces
                // to VoidSpace without the flag.
                case LoadingTypeEnum.Full: // fsea
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.CentreTank:
                            // Here only an Ore density yields Ore; Homogeneous, Mailing or any
                            // other density gives UniformOre. The tank is standard in every case,
                            // and the hold filling option used by the intact table plays no part.
                            if (densityType == HSRDensityTypeEnum.Ore)
                            {
                                loadType = CompLoadTypeEnum.Ore;
                            }
                            else
                            {
                                loadType = CompLoadTypeEnum.UniformOre;
                            }
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = false;
                            break;
                    }
                    break;
                case LoadingTypeEnum.Alternate: // falt
                    switch (compType)
                    {
                        // Every centre tank gets UniformOre whatever its density. The flag follows
                        // the same hold list rule as in the intact Alternate case.
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.UniformOre;
                            if (!alternateConditionHoldsFilledWithOres.Contains(compHoldNo))
                            {
                                standard = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = false;
                            break;
                    }
                    break;
                case LoadingTypeEnum.Tsea:
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = true;
                            break;
                        // In Tsea a centre tank is a non-standard void space. Ballast, double
                        // bottom, hopper, peak and double side compartments are not listed, so
                        // they return Undefined, unlike in the intact table.
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = false;
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                    }
                    break;
                case LoadingTypeEnum.HSeag:
                    switch (compType)
                    {
                        case CSRCompartmentTypeEnum.VoidSpace:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            standard = true;
                            break;
                        // As in the intact HSeag case, the centre tank's flag depends on whether
                        // its hold is in the seagoing ballast hold list.
                        case CSRCompartmentTypeEnum.CentreTank:
                            loadType = CompLoadTypeEnum.VoidSpace;
                            if (assignedAsCentreTankHoldsSeagoing.Contains(compHoldNo))
                            {
                                standard = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.Topside:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankNoWingWaterFront:
                            loadType = CompLoadTypeEnum.BinBallast;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTankWithWingWaterFront:
                            loadType = CompLoadTypeEnum.PandSModerateDraft;
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WingTank:
                            loadType = CompLoadTypeEnum.Topside;
                            standard = true;
                            break;
                    }
                    break;
            }
            return loadType; 
        }

        ///<summary>
        /// Function to determine Compartment Loads 
        /// </summary>
        /// <param name="loadingCondition">Loading Condition</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="standard">Standard</param>
        /// <returns> CompLoadTypeEnum </returns>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeDryCargoShipFlooding(
            CLoadCondition loadingCondition, CCompartment compartment, ref Boolean standard)
        {
            // Initialize output vaiable
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            // Cleared first, so null inputs and unhandled combinations report false.
            standard = false;
            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // Determine Model Load Condition Properties
            HSRLoadApplicationEnum loadApplication = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionApplication(loadingCondition);
            HSRDensityTypeEnum densityType = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionDensityType(loadingCondition);
            LoadingTypeEnum condition = CommonCommand_PrescriptiveLoads.GetCSISLoadConditionCondition(loadingCondition);

            // Determine Model Compartments Properties
            CSRCompartmentTypeEnum compType = CommonCommand_PrescriptiveLoads.GetCSISCompartmentCSRType(compartment);
            // The hold number matters only in the Alternate centre tank check near the end.
            Int32 compHoldNo = CommonCommand_PrescriptiveLoads.GetCSISCompartmentHoldNo(compartment);
            List<int> alternateConditionHoldsFilledWithOres = new List<int>();
            List<int> assignedAsCentreTankHoldsSeagoing = new List<int>();
            if (compType == CSRCompartmentTypeEnum.CentreTank)
            {
                this.GetEmptyHoldsForAlternateCondition(loadingCondition, alternateConditionHoldsFilledWithOres);
                base.GetHoldsAssignedAsBallastHoldsSeagoing(assignedAsCentreTankHoldsSeagoing);
            }

            //Load condition is applicable in Manuals view, so Pin, Pext or Uniform Pressure.
            if (loadApplication == HSRLoadApplicationEnum.Manuals)
            {
                // Set before the switch, so every compartment type under Manuals returns
                // UniformBallastWater, even one that reaches the default branch. The switch below
                // decides only the flag.
                loadType = CompLoadTypeEnum.UniformBallastWater;
                switch (compType)
                {
                    // These tank types, including centre tanks and double sides, are always
                    // standard on the Manuals path, without regard to hold lists or density.
                    case CSRCompartmentTypeEnum.BallastWaterTank: // Water Ballast
                    case CSRCompartmentTypeEnum.CentreTank:
                    case CSRCompartmentTypeEnum.DoubleSide: // double side
                    case CSRCompartmentTypeEnum.FuelTank: // Fuel Oil
                    case CSRCompartmentTypeEnum.FreshWaterTank: // Fresh Water
                    case CSRCompartmentTypeEnum.FuelOilTank:  // Fuel Oil
                    case CSRCompartmentTypeEnum.ServiceTank: // Service
                    case CSRCompartmentTypeEnum.LubricationOilTank:
                    case CSRCompartmentTypeEnum.HeavyFuel:
                    case CSRCompartmentTypeEnum.DieselOil: // Fuel Diesel Tanks  
                    case CSRCompartmentTypeEnum.OtherTank:
                        standard = true;

                        break;
                    case CSRCompartmentTypeEnum.Topside: // topside
                        // The null-conditional chain treats a missing ship or rules object as not
                        // LFL. A Topside compartment is then left non-standard rather than
                        // throwing.
                        if (ShipHM?.ApplicableRules?.IsLFL == true)
                            standard = true;
                        else
                            standard = false;
                        break;
                    default:
                        standard = false;
                        break;
                }
            }
            else
            {
                // Outside Manuals, only Full and Alternate are handled, and only for centre tanks.
                // Every other compartment type or loading type returns Undefined with the flag
                // false.
                switch (condition)
                {
                    case LoadingTypeEnum.Full: // fsea
                        if (compType == CSRCompartmentTypeEnum.CentreTank)
                        {
                            // Homogeneous density gives UniformOre and every other density gives
                            // Ore. Both are standard, so in the flooding Full case every centre
                            // tank is flagged.
                            if (densityType == HSRDensityTypeEnum.Homogeneous)
                            {
                                loadType = CompLoadTypeEnum.UniformOre;
                                standard = true;
                            }
                            else
                            {
                                loadType = CompLoadTypeEnum.Ore;
                                standard = true;
                            }
                        }
                        break;
                    case LoadingTypeEnum.Alternate: // falt
                        if (compType == CSRCompartmentTypeEnum.CentreTank)
                        {
                            // Density picks the load type. A density other than Homogeneous, Ore
                            // or Fuel leaves the type Undefined, yet the hold list check below
                            // still runs and can set the flag.
                            if (densityType == HSRDensityTypeEnum.Homogeneous)
                            {
                                loadType = CompLoadTypeEnum.UniformOre;
                            }
                            else if (densityType == HSRDensityTypeEnum.Ore)
                            {
                                loadType = CompLoadTypeEnum.Ore;
                            }
                            else if (densityType == HSRDensityTypeEnum.Fuel)
                            {
                                // For Fuel density, the load type comes from the ratio of this
                                // value to the compartment volume. Worked example: 1000 over a
                                // volume of 600 gives about 1.67, which is below 1.78, so the
                                // result is UniformOre; over a volume of 500 it gives 2.0, so the
                                // result is Ore.
                                double mhd = CommonCommand_PrescriptiveLoads.GetCSISCompartmentMhd(compartment);
                                double vhd = CommonCommand_PrescriptiveLoads.GetCSISCompartmentVolume(compartment);
                                // The volume check guards the division. A zero or negative volume
                                // skips the ratio, and the tank falls through to Ore.
                                if (vhd > 0 && ((mhd / vhd) < 1.78))
                                {
                                    loadType = CompLoadTypeEnum.UniformOre;
                                }
                                else
                                {
                                    loadType = CompLoadTypeEnum.Ore;
                                }
                            }
                            // Same hold list rule as elsewhere: a centre tank whose hold is not in
                            // the list is standard, and one that is listed stays false.
                            if (!alternateConditionHoldsFilledWithOres.Contains(compHoldNo))
                            {
                                standard = true;
                            }
                        }
                        break;
                }
            }
            return loadType;
        }
    }
}
