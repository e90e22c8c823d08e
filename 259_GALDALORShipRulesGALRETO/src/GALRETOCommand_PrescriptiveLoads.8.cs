
/*
 * Works out a default compartment load type, and whether that default counts as standard, for one
 * loading condition and one compartment across several ship-type variants. Each ref variant first
 * resets the flag and returns Undefined for null inputs. It then derives a CSIS loading type and a
 * CSR compartment type through the two shared lookup helpers and picks a result by nested switches
 * on condition type, loading type and compartment type. The HARBOUR branches fix the load type
 * first and vary only the flag. The container fatigue variant uses an out flag and checks two
 * ballast loading types only.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {

        /// <summary>
        /// Tank variant. HSLC shares the still-water table, the Fatigue table is a narrower subset,
        /// and HARBOUR sets only the flag. The result comes from the first matching case. The ref
        /// flag is overwritten on every path, so callers read it only after the call returns.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeTank(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
        {
            // Stays Undefined whenever no case assigns it. For example, STILLWATER with FULLSYM
            // for a CargoHold compartment matches no inner case and returns Undefined with
            // standard false.
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            // Cleared before the null checks so a true value passed in by the caller cannot
            // survive an early return or an unmatched case.
            standard = false;

            // Either null input ends the method with Undefined and false. Past these checks both
            // lookup helpers receive non-null arguments.
            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // Both lookups run once, before any switch, so every branch compares the same pair of
            // derived values. A loading type not named in an inner switch leaves the result
            // Undefined.
            LoadingTypeEnum csisLoadingCondition = GetCSISLoadConditionCondition(loadingCondition);
            CSRCompartmentTypeEnum compartmentOperationType = GetCSISCompartmentCSRType(compartment);
            //Compartment types used for CSR based rulesets
            switch (conditionType)
            {
                // HSLC falls through to the still-water rules, so both condition types give
                // identical results here.
                case ConditionTypeEnum.STILLWATER:
                case ConditionTypeEnum.HSLC:

                    switch (csisLoadingCondition)
                    {
                        // Only deep tanks and the listed void, oil, ballast-hold and hatch-void
                        // spaces get a load type under a partial full load. A DoubleBottom
                        // compartment returns Undefined here, although it gets LDST1 under
                        // FULLSYM.
                        case LoadingTypeEnum.FULLPART: //FULL_PARTIAL
                            // Deep tanks take LDST2 under every full-load type in this method.
                            if (compartmentOperationType == CSRCompartmentTypeEnum.DEEP_TANK)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                standard = true;
                            }
                            else if ( compartmentOperationType == CSRCompartmentTypeEnum.VoidSpace ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CargoOilTank ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.HATCH_VOID)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                standard = true;
                            }
                            break;
                        // The three symmetric and alternate full-load types share one compartment
                        // table. Any compartment type not listed leaves Undefined and false.
                        case LoadingTypeEnum.FULLSYM: //FULL_SYM
                        case LoadingTypeEnum.FULLALT: //FULL_ALT
                        case LoadingTypeEnum.FULLASYMALT: //FULL_ASYM_ALT
                            switch (compartmentOperationType)
                            {
                                // Double bottoms map to LDST1, deep tanks to LDST2, and the void
                                // and oil spaces to LDST3. These three tiers are the same ones the
                                // FULLPART branch uses.
                                case CSRCompartmentTypeEnum.DoubleBottom:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.DEEP_TANK:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                    standard = true;
                                    break;
                                // PRODUCT_OIL_TANK is listed here but not in the FULLPART
                                // condition. A product oil tank is therefore standard only under
                                // these three full-load types.
                                case CSRCompartmentTypeEnum.VoidSpace:
                                case CSRCompartmentTypeEnum.CargoOilTank:
                                case CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK:
                                case CSRCompartmentTypeEnum.PRODUCT_OIL_TANK:
                                case CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                                // Waste, sludge and lube oil tanks each get their own load type
                                // instead of a ballast tier. These three appear only under the
                                // full-load group, not under FULLPART.
                                case CSRCompartmentTypeEnum.WASTE_TANK:
                                    loadType = CompLoadTypeEnum.DS_WASTE_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.SLUDGE_TANK:
                                    loadType = CompLoadTypeEnum.LOW_FLUIDITY_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.LubricationOilTank:
                                    loadType = CompLoadTypeEnum.LUBE_OIL_TK_LDST1;
                                    standard = true;
                                    break;
                                // This group maps to the same LDST3 value as the void and oil
                                // group above. Moving an entry between the two groups does not
                                // change the result.
                                case CSRCompartmentTypeEnum.Accommodation:
                                case CSRCompartmentTypeEnum.BOW_ANCHOR:
                                case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                                case CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                            }

                            break;
                    }
                    break;

                // Fatigue handles only FULLPART and FULLSYM. FULLALT and FULLASYMALT return
                // Undefined with standard false.
                case ConditionTypeEnum.Fatigue:

                    switch (csisLoadingCondition)
                    {
                        // Same deep-tank and void-space rule as the still-water FULLPART branch,
                        // including HATCH_VOID.
                        case LoadingTypeEnum.FULLPART: //FULL_PARTIAL
                            if (compartmentOperationType == CSRCompartmentTypeEnum.DEEP_TANK)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                standard = true;
                            }
                            else if ( compartmentOperationType == CSRCompartmentTypeEnum.VoidSpace ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CargoOilTank ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.HATCH_VOID)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                standard = true;
                            }
                            break;
                        // Under fatigue FULLSYM only a DoubleBottom compartment gets a load type.
                        // Waste, sludge, lube oil and the other still-water entries stay
                        // Undefined.
                        case LoadingTypeEnum.FULLSYM: //FULL_SYM
                            if (compartmentOperationType == CSRCompartmentTypeEnum.DoubleBottom)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                standard = true;
                            }
                            break;
                    }
                    break;

                // Assigned before the compartment switch, so a HARBOUR call always returns
                // HARBOUR_LDST1 whatever the compartment. Only the flag depends on the compartment
                // type. For example, a SLUDGE_TANK returns HARBOUR_LDST1 with standard false.
                case ConditionTypeEnum.HARBOUR:
                    loadType = CompLoadTypeEnum.HARBOUR_LDST1;
                    switch (compartmentOperationType)
                    {
                        // These compartment types mark the harbour load as standard without any
                        // ruleset check.
                        case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                        case CSRCompartmentTypeEnum.CargoHold:
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                        case CSRCompartmentTypeEnum.FreshWaterTank:
                        case CSRCompartmentTypeEnum.FuelOilTank:
                        case CSRCompartmentTypeEnum.CORRUGATED_BULKHEAD:
                        case CSRCompartmentTypeEnum.VoidSpace:
                        case CSRCompartmentTypeEnum.RESIDUAL_OIL_TANK:
                        case CSRCompartmentTypeEnum.MINI_BULK_STORAGE_AREA:
                        case CSRCompartmentTypeEnum.ChainLocker:
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WASTE_TANK:
                            // The null-conditional chain yields null when ShipHM or
                            // ApplicableRules is null. The comparison with true then fails and the
                            // flag stays false.
                            if (ShipHM?.ApplicableRules?.IsLFL == true)
                            {
                                standard = true;
                            }
                            else
                            {
                                standard = false;
                            }
                            break;
                        // Every unlisted compartment type gets a non-standard harbour load. A
                        // condition type matching none of the outer cases keeps Undefined and
                        // false.
                        default:
                            standard = false;
                            break;
                    }
                    break;

            }


            return loadType;

        }

        /// <summary>
        /// HSLC-named variant. Only STILLWATER and HARBOUR are handled. Any other condition type,
        /// HSLC and Fatigue included, returns Undefined with standard false.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeHSLC(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
        {
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            standard = false;

            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // Same derivation as the other ref variants, run once after the null guards so the
            // switches below can compare plain values.
            LoadingTypeEnum csisLoadingCondition = GetCSISLoadConditionCondition(loadingCondition);
            CSRCompartmentTypeEnum compartmentOperationType = GetCSISCompartmentCSRType(compartment);
            //Compartment types used for CSR based rulesets
            switch (conditionType)
            {
                case ConditionTypeEnum.STILLWATER:
                    switch (csisLoadingCondition)
                    {
                        // Partial and symmetric full loads share one table. FULLALT and
                        // FULLASYMALT are not listed and yield Undefined. DEEP_TANK and the oil
                        // and void tanks have no entry here either.
                        case LoadingTypeEnum.FULLPART:
                        case LoadingTypeEnum.FULLSYM:
                            switch (compartmentOperationType)
                            {
                                // DoubleBottom takes LDST1 under FULLPART too in this variant,
                                // unlike the Tank and Other variants, where FULLPART gives a
                                // double bottom Undefined.
                                case CSRCompartmentTypeEnum.DoubleBottom:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                    standard = true;
                                    break;

                                case CSRCompartmentTypeEnum.WASTE_TANK:
                                    loadType = CompLoadTypeEnum.DS_WASTE_OIL_LDST1;
                                    standard = true;
                                    break;

                                case CSRCompartmentTypeEnum.SLUDGE_TANK:
                                    loadType = CompLoadTypeEnum.LOW_FLUIDITY_LDST1;
                                    standard = true;
                                    break;

                                case CSRCompartmentTypeEnum.LubricationOilTank:
                                    loadType = CompLoadTypeEnum.LUBE_OIL_TK_LDST1;
                                    standard = true;
                                    break;

                                // Upper wing void spaces and ballast holds share LDST3 with the
                                // accommodation and bow anchor group below. Either group gives the
                                // same result.
                                case CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE:
                                case CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;

                                case CSRCompartmentTypeEnum.Accommodation:
                                case CSRCompartmentTypeEnum.BOW_ANCHOR:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;

                            }
                            break;
                    }
                    break;
               // Same pattern as the other harbour branches: the load type is fixed first and the
               // flag follows the compartment. This list has no CORRUGATED_BULKHEAD,
               // MINI_BULK_STORAGE_AREA or ChainLocker entries, so those reach the default and are
               // non-standard.
               case ConditionTypeEnum.HARBOUR:
                    loadType = CompLoadTypeEnum.HARBOUR_LDST1;
                    switch (compartmentOperationType)
                    {
                        case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                        case CSRCompartmentTypeEnum.CargoHold:
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                        case CSRCompartmentTypeEnum.FreshWaterTank:
                        case CSRCompartmentTypeEnum.FuelOilTank:
                        case CSRCompartmentTypeEnum.VoidSpace:
                        case CSRCompartmentTypeEnum.RESIDUAL_OIL_TANK:
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WASTE_TANK:
                            // A waste tank is standard in harbour only when the ship's applicable
                            // rules report IsLFL as true. A missing ShipHM or ApplicableRules
                            // counts as false.
                            if (ShipHM?.ApplicableRules?.IsLFL == true)
                            {
                                standard = true;
                            }
                            else
                            {
                                standard = false;
                            }
                            break;
                        default:
                            standard = false;
                            break;
                    }
                    break;
            }


            return loadType;

        }

        /// <summary>
        /// Maps case for case like GetDefaultCompartmentLoadTypeHSLC: the same still-water table,
        /// the same harbour list and the same waste-tank rule. An edit to one table is not carried
        /// into the other.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeRUNAV(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
		{
			var loadType = CompLoadTypeEnum.Undefined;
			standard = false;

			if (loadingCondition == null)
				return loadType;
			if (compartment == null)
				return loadType;

            // Derived once after the null guards. The still-water switch below reads only FULLPART
            // and FULLSYM from the derived loading type.
            LoadingTypeEnum csisLoadingCondition = GetCSISLoadConditionCondition(loadingCondition);
            CSRCompartmentTypeEnum compartmentOperationType = GetCSISCompartmentCSRType(compartment);
            //Compartment types used for CSR based rulesets
            switch (conditionType)
            {
                case ConditionTypeEnum.STILLWATER:

                    switch (csisLoadingCondition)
                    {
                        case LoadingTypeEnum.FULLPART:
                        case LoadingTypeEnum.FULLSYM:
                            switch (compartmentOperationType)
                            {
                                // As in the HSLC variant, FULLPART and FULLSYM both give a double
                                // bottom LDST1 with standard true.
                                case CSRCompartmentTypeEnum.DoubleBottom:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.WASTE_TANK:
                                    loadType = CompLoadTypeEnum.DS_WASTE_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.SLUDGE_TANK:
                                    loadType = CompLoadTypeEnum.LOW_FLUIDITY_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.LubricationOilTank:
                                    loadType = CompLoadTypeEnum.LUBE_OIL_TK_LDST1;
                                    standard = true;
                                    break;
                                // Both LDST3 groups return the same value. They are separate only
                                // as case groups.
                                case CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE:
                                case CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.Accommodation:
                                case CSRCompartmentTypeEnum.BOW_ANCHOR:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                            }
                            break;
                    }

                    break;


                // Fixed harbour load type regardless of compartment. Only seven compartment types,
                // plus waste tanks when IsLFL is true, are flagged standard.
                case ConditionTypeEnum.HARBOUR:
                    loadType = CompLoadTypeEnum.HARBOUR_LDST1;
                    switch (compartmentOperationType)
                    {
                        case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                        case CSRCompartmentTypeEnum.CargoHold:
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                        case CSRCompartmentTypeEnum.FreshWaterTank:
                        case CSRCompartmentTypeEnum.FuelOilTank:
                        case CSRCompartmentTypeEnum.VoidSpace:
                        case CSRCompartmentTypeEnum.RESIDUAL_OIL_TANK:
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WASTE_TANK:
                            if (ShipHM?.ApplicableRules?.IsLFL == true)
                            {
                                standard = true;
                            }
                            else
                            {
                                standard = false;
                            }
                            break;
                        default:
                            standard = false;
                            break;
                    }
                    break;

            }


            return loadType;

        }

        /// <summary>
        /// Container fatigue variant. It takes no condition type and reports the flag through out,
        /// so the caller needs no prior value. It has no null guards, unlike the ref variants, so
        /// what null inputs do depends on the two lookup helpers.
        /// </summary>
        private CompLoadTypeEnum GetDefaultFatigueCompartmentLoadTypeContainer(CLoadCondition loadingCondition, CCompartment compartment, out bool standard)
        {
            standard = false;
            // Named conditionType, but it holds the derived CSIS loading type, not a
            // ConditionTypeEnum.
            var conditionType = GetCSISLoadConditionCondition(loadingCondition);

            // Only the two ballast loading types tested here can produce a result. Every other
            // loading type returns Undefined with standard false and skips the compartment lookup.
            if (conditionType == LoadingTypeEnum.FULLPART_BALLAST_SR24 ||
                conditionType == LoadingTypeEnum.FULLALT_BALLAST_SR24)
            {
                // The compartment type is looked up only after the loading type qualifies, so the
                // helper is not called for other loading types.
                var fatigueCompartmentTypes = GetCSISCompartmentCSRType(compartment);

                // A double bottom is the only compartment that gets a load type. For example,
                // FULLPART_BALLAST_SR24 with a DoubleBottom returns LDST1 and standard true, while
                // a deep tank in the same condition returns Undefined.
                if (fatigueCompartmentTypes == CSRCompartmentTypeEnum.DoubleBottom)
                {
                    standard = true;
                    return CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                }
            }

            // Reached for every unmatched loading type or compartment. The flag is still false
            // from the first assignment.
            return CompLoadTypeEnum.Undefined;
        }

        /// <summary>
        /// Other-ship variant, close to the Tank variant but with different compartment lists.
        /// HATCH_VOID is absent from both FULLPART conditions. The full-load group gives HATCH_VOID
        /// and HOUSING_CAVITY LDST3. Harbour uses the longer list that includes bulkheads, mini
        /// bulk storage areas and chain lockers.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeOther(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
        {
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            standard = false;

            if (loadingCondition == null)
                return loadType;
            if (compartment == null)
                return loadType;

            // One lookup each for the loading type and compartment type. The still-water, HSLC and
            // fatigue branches all read these same two values.
            LoadingTypeEnum csisLoadingCondition = GetCSISLoadConditionCondition(loadingCondition);
            CSRCompartmentTypeEnum compartmentOperationType = GetCSISCompartmentCSRType(compartment);
            //Compartment types used for CSR based rulesets
            switch (conditionType)
            {
                // HSLC shares the still-water table, so both condition types map identically here.
                case ConditionTypeEnum.STILLWATER:
                case ConditionTypeEnum.HSLC:

                    switch (csisLoadingCondition)
                    {
                        // FULLPART assigns only deep tanks (LDST2) and the five listed spaces
                        // (LDST3). A hatch void or double bottom under FULLPART returns Undefined
                        // here.
                        case LoadingTypeEnum.FULLPART: //FULL_PARTIAL
                            if (compartmentOperationType == CSRCompartmentTypeEnum.DEEP_TANK)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                standard = true;
                            }
                            else if (compartmentOperationType == CSRCompartmentTypeEnum.VoidSpace ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CargoOilTank ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                standard = true;
                            }
                            break;
                        // The symmetric, alternate and asymmetric-alternate full loads share this
                        // table. Unlisted compartment types such as CargoHold return Undefined
                        // with standard false.
                        case LoadingTypeEnum.FULLSYM: //FULL_SYM
                        case LoadingTypeEnum.FULLALT: //FULL_ALT
                        case LoadingTypeEnum.FULLASYMALT: //FULL_ASYMALT
                            switch (compartmentOperationType)
                            {
                                case CSRCompartmentTypeEnum.DoubleBottom:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.DEEP_TANK:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                    standard = true;
                                    break;
                                // HOUSING_CAVITY and HATCH_VOID sit in this LDST3 group here. The
                                // Tank variant gives the full-load group HOUSING_CAVITY but not
                                // HATCH_VOID.
                                case CSRCompartmentTypeEnum.VoidSpace:
                                case CSRCompartmentTypeEnum.CargoOilTank:
                                case CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK:
                                case CSRCompartmentTypeEnum.PRODUCT_OIL_TANK:
                                case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                                case CSRCompartmentTypeEnum.HATCH_VOID:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.WASTE_TANK:
                                    loadType = CompLoadTypeEnum.DS_WASTE_OIL_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.SLUDGE_TANK:
                                    loadType = CompLoadTypeEnum.LOW_FLUIDITY_LDST1;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.LubricationOilTank:
                                    loadType = CompLoadTypeEnum.LUBE_OIL_TK_LDST1;
                                    standard = true;
                                    break;
                                // This group returns the same LDST3 as the void and oil group.
                                // UPPER_WING_TANK_VOID_SPACE is listed here instead of with the
                                // oil tanks, with no change in result.
                                case CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE:
                                case CSRCompartmentTypeEnum.Accommodation:
                                case CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE:
                                case CSRCompartmentTypeEnum.BOW_ANCHOR:
                                    loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                    standard = true;
                                    break;
                            }

                            break;
                    }
                    break;
                // Fatigue keeps FULLPART and FULLSYM only. The other full-load types fall through
                // with Undefined and false.
                case ConditionTypeEnum.Fatigue:
                    switch (csisLoadingCondition)
                    {
                        case LoadingTypeEnum.FULLPART: //FULL_PARTIAL
                            if (compartmentOperationType == CSRCompartmentTypeEnum.DEEP_TANK)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST2;
                                standard = true;
                            }
                            else if (compartmentOperationType == CSRCompartmentTypeEnum.VoidSpace ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CargoOilTank ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.CARGO_FUEL_OIL_TANK ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.UPPER_WING_TANK_VOID_SPACE ||
                                      compartmentOperationType == CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST3;
                                standard = true;
                            }
                            break;
                        // Only a double bottom gets a fatigue load under FULLSYM. For example, a
                        // deep tank here returns Undefined, though it gets LDST2 under FULLPART.
                        case LoadingTypeEnum.FULLSYM: //FULL_SYM
                            if( compartmentOperationType == CSRCompartmentTypeEnum.DoubleBottom)
                            {
                                loadType = CompLoadTypeEnum.HEAVY_BALLAST_FUEL_OIL_LDST1;
                                standard = true;
                            }
                            break;
                    }
                    break;
                case ConditionTypeEnum.HARBOUR:
                    // The harbour load type is set before the compartment test, so every harbour
                    // call returns HARBOUR_LDST1. Only the standard flag depends on the ten listed
                    // types and the waste-tank rule.
                    loadType = CompLoadTypeEnum.HARBOUR_LDST1;
                    switch (compartmentOperationType)
                    {
                        case CSRCompartmentTypeEnum.HOUSING_CAVITY:
                        case CSRCompartmentTypeEnum.CargoHold:
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                        case CSRCompartmentTypeEnum.FreshWaterTank:
                        case CSRCompartmentTypeEnum.FuelOilTank:
                        case CSRCompartmentTypeEnum.CORRUGATED_BULKHEAD:
                        case CSRCompartmentTypeEnum.VoidSpace:
                        case CSRCompartmentTypeEnum.RESIDUAL_OIL_TANK:
                        case CSRCompartmentTypeEnum.MINI_BULK_STORAGE_AREA:
                        case CSRCompartmentTypeEnum.ChainLocker:
                            standard = true;
                            break;
                        case CSRCompartmentTypeEnum.WASTE_TANK:
                            // A null ShipHM or ApplicableRules makes the comparison false, so the
                            // waste tank stays non-standard.
                            if (ShipHM?.ApplicableRules?.IsLFL == true)
                            {
                                standard = true;
                            }
                            else
                            {
                                standard = false;
                            }
                            break;
                        // Explicitly re-clears the flag for unlisted compartment types. The
                        // returned load type stays HARBOUR_LDST1.
                        default:
                            standard = false;
                            break;
                    }
                    break;
            }


            return loadType;

        }
    }
}
