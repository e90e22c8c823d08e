/*
 * Builds the standard loading conditions for each ship type and analysis kind. It also supplies
 * default Kr values and, for offshore units, default GM values for a given condition. For dry
 * cargo ships, the condition builder fills four parallel lists in step: the entries at one index
 * in conditions, applications, densityTypes and emptyHolds together describe one condition. It
 * also writes to liquifiedCat1Indices the position of the first liquified-cargo entry of each
 * group. The other builders only append loading types to a single list. The default-value methods
 * pick a factor from notations, analysis kind, loading type and, for dry cargo, density, then
 * round the result to four decimals.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Contains the methods that generate the prescriptive load conditions for the ship. This class contains methods to handle the rule specific information 
    /// </summary>
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        #region Standard Conditions

        /// <summary>
        /// Expands the dry cargo loading types for conditionType into one row per load application,
        /// density and empty-hold pattern, appending to the caller's lists. Rows are appended and
        /// never cleared, so entries already present shift the indices written to
        /// liquifiedCat1Indices. Example: loading type A, a strength analysis, two empty-hold
        /// strings, IsBCLIQ true, IsBCLIQCat1 false, and empty starting lists. Each string yields a
        /// 1.025 row, a 1.78 row and two liquified rows. That gives eight rows and recorded indices
        /// 2 and 6.
        /// </summary>
        private void GetStandardConditionsDryCargoShip(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions, List<HSRLoadApplicationEnum> applications, List<HSRDensityTypeEnum> densityTypes, List<string> emptyHolds, List<int> liquifiedCat1Indices)
        {
            // Returns before any row is added when conditions is null, so the lists do not receive
            // a partial row.
            if(conditions == null)
            {
                return;
            }

            // Same early exit for densityTypes; since all checks come before the first Add, a null
            // argument here leaves every list untouched.
            if(densityTypes == null)
            {
                return;
            }

            if(emptyHolds == null)
            {
                return;
            }

            // The empty-hold strings are gathered fresh on each call; their count decides whether
            // loading type A gets one group of rows per string or a single group with an empty
            // hold marker.
            List<string> emptyHoldStrings = new List<string>();
            GetEmptyHoldsStrings(emptyHoldStrings);
            // The loading types come from the two-argument overload into a new local list, so the
            // caller's conditions list only grows through the expansion below.
            List<LoadingTypeEnum> loadingConditions = new List<LoadingTypeEnum>();
            GetStandardConditionsDryCargoShip(conditionType, loadingConditions);

            // Each loading type expands into one or more rows, keeping the order of the loading
            // types, and the rows of one type are contiguous in all four lists.
            foreach (LoadingTypeEnum loadingCondition in loadingConditions)
            {
                switch (loadingCondition)
                {
                    // Loading type A is the only case here that repeats its rows for each
                    // empty-hold string.
                    case LoadingTypeEnum.A:

                        // With no empty-hold strings, the else branch adds the same row patterns
                        // once, using an empty string as the hold marker.
                        if(emptyHoldStrings.Count > 0)
                        {
                            // The same index is used for every row in one pass, so all rows of one
                            // group carry the same empty-hold string.
                            for(int emptyHoldStringsIndex = 0; emptyHoldStringsIndex < emptyHoldStrings.Count; emptyHoldStringsIndex++)
                            {
                                // The analysis kind picks the row pattern. Fatigue gives one
                                // full-load 1.78 row and vibration gives half-load rows. Any other
                                // kind gives full-load 1.025 and 1.78 rows, plus liquified rows
                                // when IsBCLIQ is true.
                                if (conditionType == ConditionTypeEnum.WaveInducedFatigueLoad)
                                {
                                    // fatigue conditions must be full load
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Complete);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                    emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                }
                                else if (conditionType == ConditionTypeEnum.VibrationAnalysis)
                                {
                                    // vibration conditions are half loaded:
                                    // 1) 1.025 density
                                    // 2) 1.78 density
                                    // 3) 1.030 density, when the alternate bulk cargo density is less than 1.78

                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Half);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                    emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                    
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Half);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                    emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                    // Evaluated once per empty-hold string, so with three strings
                                    // and a true result type A contributes nine vibration rows.
                                    if (GetAlternateBulkCargoDensityLessThan1p78())
                                    {
                                        conditions.Add(loadingCondition);
                                        applications.Add(HSRLoadApplicationEnum.Half);
                                        densityTypes.Add(HSRDensityTypeEnum.Cargo1p030);
                                        emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                    }
                                }
                                else
                                {
                                    // The two full-load rows come first, 1.025 then 1.78, so
                                    // within each group the liquified rows, when present, sit at
                                    // offsets 2 and 3.
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Complete);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                    emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                    
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Complete);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                    emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);

                                    if (ShipHM.ApplicableRules.IsBCLIQ == true)
                                    {
                                        conditions.Add(loadingCondition);
                                        applications.Add(HSRLoadApplicationEnum.Complete);
                                        densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                        emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                        
                                        // Taken right after the Add, Count - 1 is the index of the
                                        // liquified row just appended, and because the four lists
                                        // grow in step it points at the same row in each of them.
                                        liquifiedCat1Indices.Add(conditions.Count - 1);
                                        
                                        // A second liquified row is added when IsBCLIQCat1 is
                                        // false. Its index is not recorded, which is what
                                        // distinguishes it from the first, since both rows hold
                                        // the same values in all four lists.
                                        if (ShipHM.ApplicableRules.IsBCLIQCat1 == false)
                                        {
                                            conditions.Add(loadingCondition);
                                            applications.Add(HSRLoadApplicationEnum.Complete);
                                            densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                            emptyHolds.Add(emptyHoldStrings[emptyHoldStringsIndex]);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Mirrors the per-string branch above with an empty hold marker, so
                            // type A yields exactly one group of rows when there are no empty-hold
                            // strings.
                            if (conditionType == ConditionTypeEnum.WaveInducedFatigueLoad)
                            {
                                // fatigue conditions must be full load
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                emptyHolds.Add("");
                            }
                            else if (conditionType == ConditionTypeEnum.VibrationAnalysis)
                            {
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Half);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                emptyHolds.Add("");

                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Half);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                emptyHolds.Add("");
                                // With a true result this branch adds three vibration rows for
                                // type A, otherwise two.
                                if (GetAlternateBulkCargoDensityLessThan1p78())
                                {
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Half);
                                    densityTypes.Add(HSRDensityTypeEnum.Cargo1p030);
                                    emptyHolds.Add("");
                                }
                            }
                            else
                            {
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                emptyHolds.Add("");

                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                emptyHolds.Add("");
                                if (ShipHM.ApplicableRules.IsBCLIQ == true)
                                {
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Complete);
                                    densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                    emptyHolds.Add("");
                                    
                                    // Records the single first liquified row of this group; with
                                    // empty starting lists it is index 2, after the 1.025 and 1.78
                                    // rows.
                                    liquifiedCat1Indices.Add(conditions.Count - 1);
                                    
                                    if (ShipHM.ApplicableRules.IsBCLIQCat1 == false)
                                    {
                                        conditions.Add(loadingCondition);
                                        applications.Add(HSRLoadApplicationEnum.Complete);
                                        densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                        emptyHolds.Add("");
                                    }
                                }
                            }
                        }
                        break;

                    // Loading type C never repeats per empty-hold string; every row it adds
                    // carries an empty string as the hold marker.
                    case LoadingTypeEnum.C:
                        if (conditionType == ConditionTypeEnum.WaveInducedFatigueLoad)
                        {
                            // fatigue conditions must be full load
                            conditions.Add(loadingCondition);
                            applications.Add(HSRLoadApplicationEnum.Complete);
                            // The single fatigue row uses density 1.78 only when the dry cargo
                            // notation is BCDRY; every other notation gets 1.025.
                            if (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.BCDRY)
                            {
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                            }
                            else
                            {
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                            }
                            emptyHolds.Add("");
                        }
                        else if(conditionType == ConditionTypeEnum.VibrationAnalysis)
                        {
                            // vibration conditions have two conditions:
                            // 1) half load - 1.025 density
                            // 2) half load - 1.78 density
                            conditions.Add(loadingCondition);
                            // Unlike type A, type C under vibration never adds a 1.030 row,
                            // whatever the alternate bulk cargo density.
                            applications.Add(HSRLoadApplicationEnum.Half);
                            densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                            emptyHolds.Add("");

                            conditions.Add(loadingCondition);
                            applications.Add(HSRLoadApplicationEnum.Half);
                            densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                            emptyHolds.Add("");
                        }
                        else
                        {
                            // For strength and other analysis kinds, the 1.025 row is always
                            // present. The 1.78 row is added only when
                            // IsHoldFillingOptionApplicable returns true.
                            if (IsHoldFillingOptionApplicable() == true)
                            {
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                emptyHolds.Add("");

                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p78);
                                emptyHolds.Add("");
                            }
                            else
                            {
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                                emptyHolds.Add("");
                            }

                            // The liquified rows are added regardless of the hold filling option.
                            // With empty starting lists, the first liquified row therefore lands
                            // at offset 2 with the option and offset 1 without it. Recording the
                            // actual index avoids assuming a fixed offset.
                            if (ShipHM.ApplicableRules.IsBCLIQ == true)
                            {
                                conditions.Add(loadingCondition);
                                applications.Add(HSRLoadApplicationEnum.Complete);
                                densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                emptyHolds.Add("");

                                liquifiedCat1Indices.Add(conditions.Count - 1);

                                if (ShipHM.ApplicableRules.IsBCLIQCat1 == false)
                                {
                                    conditions.Add(loadingCondition);
                                    applications.Add(HSRLoadApplicationEnum.Complete);
                                    densityTypes.Add(HSRDensityTypeEnum.CargoLiquifiedCargo);
                                    emptyHolds.Add("");
                                }

                            }
                        }
                        break;
                    
                    // C7 produces one full-load 1.025 row for every analysis kind, with no
                    // empty-hold or density variation.
                    case LoadingTypeEnum.C7:

                        conditions.Add(loadingCondition);
                        applications.Add(HSRLoadApplicationEnum.Complete);
                        densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                        emptyHolds.Add("");
                        break;

                    // Any other loading type gets the same single full-load 1.025 row as C7.
                    default:
                        conditions.Add(loadingCondition);
                        applications.Add(HSRLoadApplicationEnum.Complete);
                        densityTypes.Add(HSRDensityTypeEnum.Cargo1p025);
                        emptyHolds.Add("");
                        break;
                }
            }
        }

        /// <summary>
        /// Appends the tanker loading types for the analysis kind. Vibration gives B; fatigue and
        /// both ULS global strength kinds give B and B1. Any other kind leaves the list as it was.
        /// </summary>
        private void GetStandardConditionsTank (ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if(conditions == null)
            {
                return;
            }

            switch(conditionType)
            {
                case ConditionTypeEnum.VibrationAnalysis:

                    conditions.Add(LoadingTypeEnum.B);
                    break;
            
                case ConditionTypeEnum.WaveInducedFatigueLoad:
                    
                    conditions.Add(LoadingTypeEnum.B);
                    conditions.Add(LoadingTypeEnum.B1);
                    break;

                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.GlobalStrengthUlsHogging:

                    conditions.Add(LoadingTypeEnum.B);
                    conditions.Add(LoadingTypeEnum.B1);
                    break;
            }

        }

        /// <summary>
        /// Container ships use four fatigue loading types, E6 to E9 in that order, and B alone for
        /// vibration. ULS sagging or hogging gives B with B1, and other kinds append nothing.
        /// </summary>
        private void GetStandardConditionsContainer(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if (conditions == null)
            {
                return;
            }

            switch (conditionType)
            {
                case ConditionTypeEnum.WaveInducedFatigueLoad:

                    conditions.Add(LoadingTypeEnum.E6);
                    conditions.Add(LoadingTypeEnum.E7);
                    conditions.Add(LoadingTypeEnum.E8);
                    conditions.Add(LoadingTypeEnum.E9);
                    break;

                case ConditionTypeEnum.VibrationAnalysis:

                    conditions.Add(LoadingTypeEnum.B);
                    break;

                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.GlobalStrengthUlsHogging:

                    conditions.Add(LoadingTypeEnum.B);
                    conditions.Add(LoadingTypeEnum.B1);
                    break;
            }
        }

        /// <summary>
        /// HSLC adds B only for ULS sagging and for vibration; ULS hogging and fatigue add nothing
        /// here.
        /// </summary>
        private void GetStandardConditionsHSLC(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if (conditions == null)
            {
                return;
            }

            switch (conditionType)
            {
                case ConditionTypeEnum.GlobalStrengthUlsSagging:

                    conditions.Add(LoadingTypeEnum.B);
                    break;

                case ConditionTypeEnum.VibrationAnalysis:

                    conditions.Add(LoadingTypeEnum.B);
                    break;
            }
        }

        /// <summary>
        /// RUNAV adds B only for ULS sagging; every other analysis kind leaves the list unchanged.
        /// </summary>
        private void GetStandardConditionsRUNAV(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if (conditions == null)
            {
                return;
            }

            switch (conditionType)
            {
                case ConditionTypeEnum.GlobalStrengthUlsSagging:

                    conditions.Add(LoadingTypeEnum.B);
                    break;
            }
        }

        /// <summary>
        /// The builder for remaining ship types matches the tanker set except under fatigue, where
        /// it adds B alone instead of B and B1.
        /// </summary>
        private void GetStandardConditionsOther(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if (conditions == null)
            {
                return;
            }

            switch (conditionType)
            {
                case ConditionTypeEnum.WaveInducedFatigueLoad:

                    conditions.Add(LoadingTypeEnum.B);
                    break;

                case ConditionTypeEnum.VibrationAnalysis:

                    conditions.Add(LoadingTypeEnum.B);
                    break;

                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.GlobalStrengthUlsHogging:

                    conditions.Add(LoadingTypeEnum.B);
                    conditions.Add(LoadingTypeEnum.B1);
                    break;
            }
        }

        #endregion

        #region Get Default Kr Methods

        /// <summary>
        /// Returns the default Kr for an offshore unit from a factor passed to GetFractionOfB,
        /// rounded to four decimals. Analysis kinds other than ULS sagging, local sea strength and
        /// fatigue return 0.0.
        /// </summary>
        private double GetDefaultKrOffshore(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double defaultKr = 0.0;

            switch (conditionType)
            {
                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.LocalStrengthSea:

                    // The _shipHM null check comes first, so without a ship model the factor 0.39
                    // is used; only B1 on a production and storage unit gets 0.35.
                    if (_shipHM != null && _shipHM.ApplicableRules.IsProductionAndStorageUnit == true && condition == LoadingTypeEnum.B1)
                    {
                        defaultKr = GetFractionOfB(0.35);
                    }
                    else
                    {
                        defaultKr = GetFractionOfB(0.39);
                    }
                    
                    break;
                    
                case ConditionTypeEnum.WaveInducedFatigueLoad:

                    // For fatigue, production and storage units get 0.45 for B1, D2 and D3 and
                    // 0.35 for any other loading type; other units get 0.39 regardless of loading
                    // type.
                    if (_shipHM != null && _shipHM.ApplicableRules.IsProductionAndStorageUnit == true)
                    {
                        switch (condition)
                        {
                            case LoadingTypeEnum.B1:
                            case LoadingTypeEnum.D2:
                            case LoadingTypeEnum.D3:
                                defaultKr = GetFractionOfB(0.45);
                                break;

                            default:
                                defaultKr = GetFractionOfB(0.35);
                                break;
                        }
                    }
                    else
                    {
                        defaultKr = GetFractionOfB(0.39);
                    }
                    
                    break;
            }

            // Rounds half away from zero to four decimals, so a raw value of 12.579645 becomes
            // 12.5796, and 0.0 from an unlisted case stays 0.0.
            return Math.Round(defaultKr, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Chooses a dry cargo default Kr from analysis kind, loading type, density and whether the
        /// ship is bulk carrier only, then rounds to four decimals. The liquifiedCat1 flag only
        /// matters for the liquified density and defaults to false. Combinations not listed, such
        /// as loading type D2 under fatigue, keep the starting value 0.0.
        /// </summary>
        private double GetDefaultKrDryCargoShip(ConditionTypeEnum conditionType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType, bool liquifiedCat1 = false)
        {
            double defaultKr = 0.0;

            // Computed once. BCDRY is the only notation treated as bulk carrier only, and wherever
            // the flag is checked it selects the smaller factor, for example 0.25 instead of 0.42
            // for type C at 1.78.
            bool isBulkCarrierOnly = (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.BCDRY);
            
            switch (conditionType)
            {
                // Sagging, hogging and vibration share this one table, so a change here affects
                // all three analysis kinds.
                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.VibrationAnalysis:
                case ConditionTypeEnum.GlobalStrengthUlsHogging:

                    switch (condition)
                    {
                        case LoadingTypeEnum.C:

                            switch (densityType)
                            {
                                case HSRDensityTypeEnum.Cargo1p025:

                                    if (isBulkCarrierOnly == true)
                                    {
                                        defaultKr = GetFractionOfB(0.25);
                                    }
                                    else
                                    {
                                        defaultKr = GetFractionOfB(0.35);
                                    }
                                    break;

                                case HSRDensityTypeEnum.Cargo1p78:

                                    if (isBulkCarrierOnly == true)
                                    {
                                        defaultKr = GetFractionOfB(0.25);
                                    }
                                    else
                                    {
                                        defaultKr = GetFractionOfB(0.42);
                                    }
                                    break;

                                // For liquified cargo, non-bulk ships use the 1.78 factor 0.42
                                // when liquifiedCat1 is true and the 1.025 factor 0.35 otherwise.
                                // Bulk-carrier-only ships use 0.25 either way.
                                case HSRDensityTypeEnum.CargoLiquifiedCargo:

                                    if (liquifiedCat1 == true)
                                    {
                                        if (isBulkCarrierOnly == true)
                                        {
                                            defaultKr = GetFractionOfB(0.25);
                                        }
                                        else
                                        {
                                            defaultKr = GetFractionOfB(0.42);
                                        }
                                    }
                                    else
                                    {
                                        if (isBulkCarrierOnly == true)
                                        {
                                            defaultKr = GetFractionOfB(0.25);
                                        }
                                        else
                                        {
                                            defaultKr = GetFractionOfB(0.35);
                                        }
                                    }
                                    break;
                            }

                            break;
                        // Type A factors are at or below those of type C for the same density:
                        // 0.20 against 0.25 for bulk carrier only, and 0.40 against 0.42 at 1.78
                        // for other ships.
                        case LoadingTypeEnum.A:

                            switch (densityType)
                            {
                                case HSRDensityTypeEnum.Cargo1p025:

                                    if (isBulkCarrierOnly == true)
                                    {
                                        defaultKr = GetFractionOfB(0.20);
                                    }
                                    else
                                    {
                                        defaultKr = GetFractionOfB(0.35);
                                    }
                                    break;

                                case HSRDensityTypeEnum.Cargo1p78:

                                    if (isBulkCarrierOnly == true)
                                    {
                                        defaultKr = GetFractionOfB(0.20);
                                    }
                                    else
                                    {
                                        defaultKr = GetFractionOfB(0.40);
                                    }
                                    break;

                                // Type A follows the same pattern as C. For non-bulk ships,
                                // liquifiedCat1 selects the 1.78 factor 0.4 and otherwise the
                                // 1.025 factor 0.35; bulk carrier only stays at 0.20.
                                case HSRDensityTypeEnum.CargoLiquifiedCargo:
                                    if (liquifiedCat1 == true)
                                    {
                                        if (isBulkCarrierOnly == true)
                                        {
                                            defaultKr = GetFractionOfB(0.20);
                                        }
                                        else
                                        {
                                            defaultKr = GetFractionOfB(0.4);
                                        }
                                    }
                                    else
                                    {
                                        if (isBulkCarrierOnly == true)
                                        {
                                            defaultKr = GetFractionOfB(0.20);
                                        }
                                        else
                                        {
                                            defaultKr = GetFractionOfB(0.35);
                                        }
                                    }
                                    break;
                            }

                            break;

                            // C7 ignores density and notation and always gets 0.42 in these
                            // analysis kinds.
                            case LoadingTypeEnum.C7:

                                defaultKr = GetFractionOfB(0.42);
                                break;

                        // D2 and B1 have one factor per notation regardless of density: 0.35 for
                        // bulk carrier only, and 0.40 for D2 or 0.45 for B1 otherwise.
                        case LoadingTypeEnum.D2:

                            if (isBulkCarrierOnly == true)
                            {
                                defaultKr = GetFractionOfB(0.35);
                            }
                            else
                            {
                                defaultKr = GetFractionOfB(0.40);
                            }
                            break;

                        case LoadingTypeEnum.B1:

                            if (isBulkCarrierOnly == true)
                            {
                                defaultKr = GetFractionOfB(0.35);
                            }
                            else
                            {
                                defaultKr = GetFractionOfB(0.45);
                            }
                            break;
                    }

                    break;
                    
                // The fatigue table ignores liquifiedCat1. For A, C and B1 the checks run in a
                // fixed order: MPV data first, then BCDC data, then bulk carrier only. Density
                // decides only when all of these are false.
                case ConditionTypeEnum.WaveInducedFatigueLoad:

                    switch (condition)
                    {
                        case LoadingTypeEnum.C:

                            // Because useMPVFatData is tested first, a ship with both fatigue data
                            // flags set gets 0.39 rather than the BCDC value.
                            if (useMPVFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.39);
                            }
                            else if (useBCDCFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.35);
                            }
                            else if (isBulkCarrierOnly == true)
                            {
                                defaultKr = GetFractionOfB(0.25);
                            }
                            else
                            {
                                // Only 1.025 and 1.78 have factors here; any other density leaves
                                // 0.0.
                                switch (densityType)
                                {
                                    case HSRDensityTypeEnum.Cargo1p025:
                                        defaultKr = GetFractionOfB(0.35);
                                        break;

                                    case HSRDensityTypeEnum.Cargo1p78:
                                        defaultKr = GetFractionOfB(0.42);
                                        break;
                                }
                            }
                            break;

                        case LoadingTypeEnum.A:

                            if (useMPVFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.39);
                            }
                            else if (useBCDCFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.35);
                            }
                            else if (isBulkCarrierOnly == true)
                            {
                                defaultKr = GetFractionOfB(0.25);
                            }
                            else
                            {
                                switch (densityType)
                                {
                                    case HSRDensityTypeEnum.Cargo1p025:
                                        defaultKr = GetFractionOfB(0.35);
                                        break;

                                    case HSRDensityTypeEnum.Cargo1p78:
                                        defaultKr = GetFractionOfB(0.40);
                                        break;
                                }
                            }
                            break;

                        // For B1 the BCDC value 0.45 equals the fall-through value for non-bulk
                        // ships, while bulk carrier only gets 0.35 and MPV data 0.39.
                        case LoadingTypeEnum.B1:

                            if (useMPVFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.39);
                            }
                            else if (useBCDCFatData == true)
                            {
                                defaultKr = GetFractionOfB(0.45);
                            }
                            else if (isBulkCarrierOnly == true)
                            {
                                defaultKr = GetFractionOfB(0.35);
                            }
                            else
                            {
                                defaultKr = GetFractionOfB(0.45);
                            }
                            break;
                    }

                    break;
            }

            return Math.Round(defaultKr, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Tanker default Kr. Strength and vibration give 0.35 for B1 and 0.39 for anything else.
        /// Fatigue distinguishes B and B1 and the liquefied gas subnotation, and other combinations
        /// return 0.0.
        /// </summary>
        private double GetDefaultKrTank(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double defaultKr = 0.0;

               switch(conditionType)
               {
                    case ConditionTypeEnum.GlobalStrengthUlsSagging:
                    case ConditionTypeEnum.VibrationAnalysis:
                    case ConditionTypeEnum.GlobalStrengthUlsHogging:

                        if(condition == LoadingTypeEnum.B1)
                        {
                            defaultKr = GetFractionOfB(0.35);
                        }
                        else
                        {
                            defaultKr = GetFractionOfB(0.39);
                        }
                        break;
            
                    case ConditionTypeEnum.WaveInducedFatigueLoad:

                        switch(condition)
                        {
                            // Under fatigue the liquefied gas subnotation lowers both factors by
                            // 0.03, from 0.35 to 0.32 for B and from 0.45 to 0.42 for B1; other
                            // loading types keep 0.0.
                            case LoadingTypeEnum.B:
                                
                                if(ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation == true)
                                {
                                    defaultKr = GetFractionOfB(0.32);
                                }
                                else
                                {
                                    defaultKr = GetFractionOfB(0.35);
                                }
                                break;
                            case LoadingTypeEnum.B1:
                                
                                if(ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation == true)
                                {
                                    defaultKr = GetFractionOfB(0.42);
                                }
                                else
                                {
                                    defaultKr = GetFractionOfB(0.45);
                                }
                                break;
                        }
                        break;
               }

            return Math.Round(defaultKr, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Container default Kr does not depend on analysis kind or loading type. It is 0.39 times
        /// GetMouldedBreadth, rounded, so a breadth of 32.2555 gives 12.579645 and then 12.5796.
        /// </summary>
        private double GetDefaultKrContainer(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double defaultKr = 0.39*GetMouldedBreadth();
            return Math.Round(defaultKr, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Other ship types use factor 0.39 for every strength and vibration condition and for
        /// fatigue types B and B1. Fatigue with any other loading type, and all remaining analysis
        /// kinds, give 0.0.
        /// </summary>
        private double GetDefaultKrOther(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double defaultKr = 0.0;

               switch(conditionType)
               {
                    case ConditionTypeEnum.GlobalStrengthUlsSagging:
                    case ConditionTypeEnum.VibrationAnalysis:
                    case ConditionTypeEnum.GlobalStrengthUlsHogging:

                        defaultKr = GetFractionOfB(0.39);
                        break;

                    case ConditionTypeEnum.WaveInducedFatigueLoad:

                        switch(condition)
                        {
                            case LoadingTypeEnum.B:
                                   
                                defaultKr = GetFractionOfB(0.39);
                                break;

                            case LoadingTypeEnum.B1:
                    
                                defaultKr = GetFractionOfB(0.39);
                                break;
                        }
                        break;
               }

            return Math.Round(defaultKr, 4, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Default GM for offshore units mirrors the Kr method's structure with its own factors.
        /// Production and storage units get 0.12, or 0.33 under fatigue for B1, D2 and D3. Other
        /// units, or a null ship model, get 0.07.
        /// </summary>
        private double GetDefaultGMOffshore(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double defaultGM = 0.0;

            switch (conditionType)
            {
                case ConditionTypeEnum.GlobalStrengthUlsSagging:
                case ConditionTypeEnum.LocalStrengthSea:

                    // Unlike the Kr method, the loading type does not matter for sagging and local
                    // sea strength here; only the production and storage flag does.
                    if (_shipHM != null && _shipHM.ApplicableRules.IsProductionAndStorageUnit == true)
                    {
                        defaultGM = GetFractionOfB(0.12);
                    }
                    else
                    {
                        defaultGM = GetFractionOfB(0.07);
                    }

                    break;

                case ConditionTypeEnum.WaveInducedFatigueLoad:

                    if (_shipHM != null && _shipHM.ApplicableRules.IsProductionAndStorageUnit == true)
                    {
                        switch (condition)
                        {
                            case LoadingTypeEnum.B1:
                            case LoadingTypeEnum.D2:
                            case LoadingTypeEnum.D3:
                                defaultGM = GetFractionOfB(0.33);
                                break;

                            default:
                                defaultGM = GetFractionOfB(0.12);
                                break;
                        }
                    }
                    else
                    {
                        defaultGM = GetFractionOfB(0.07);
                    }

                    break;
            }

            // Analysis kinds outside the two handled cases keep 0.0, which rounding leaves
            // unchanged.
            return Math.Round(defaultGM, 4, MidpointRounding.AwayFromZero);
        }
        #endregion
    }
}
