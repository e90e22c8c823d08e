/*
 * Supplies default values for prescriptive-load inputs of the partial command class: a
 * per-ship-type default from GetFractionOfB, fatigue part-of-time fractions, a fatigue load
 * factor, an environmental factor, design draught, speed and the default load type of a
 * compartment in a loading condition. Most defaults come from nested switches on condition type,
 * loading type and ship-notation flags read from ShipHM.ApplicableRules. Any combination a switch
 * does not list leaves the starting value, which is 0.0 except where a method starts from another
 * value. GetDefaultCompartmentLoadType first passes the compartment to a ship-type method such as
 * GetDefaultCompartmentLoadTypeOffshore. If that returns Undefined, it picks a type from the
 * compartment's CSR type and clears the standard flag.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Basis;
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        #region Changes January 2018
        /// <summary>
        /// Returns the GetFractionOfB-based default for a dry cargo ship, rounded to 4 decimals.
        /// The outer switch picks the three seagoing condition types or CSR_Fatigue, and the inner
        /// switches pick the loading type. Seagoing partially filled cases also depend on density
        /// type and liquifiedCat1. Fatigue cases depend on the useMPVFatData and useBCDCFatData
        /// flags and the prismatic notation. Any other condition type, loading type or density type
        /// leaves 0.0, and rounding keeps it 0.0.
        /// </summary>
        private double GetDefaultGMDryCargoShip(ConditionTypeEnum conditionType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType, bool liquifiedCat1 = false)  //bool is item (b) or (c) True (b)
        {

            double dblDefault = 0.0;

            // Set once up front so both the seagoing Normal Ballast case and every fatigue case
            // read the same notation check.
            bool isPrismaticCargoShip = false;
            if (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.PrismaticCargoShip)
            {
                isPrismaticCargoShip = true;
            }

            //Hull girder loads
            switch (conditionType)
            {
                // The three seagoing condition types share one table, so Homogeneous, Reduced
                // NonHomogeneous and Restricted Service give the same default for the same loading
                // and density type.
                case ConditionTypeEnum.CSR_Seagoing_Homogeneous:
                case ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous:
                case ConditionTypeEnum.CSR_Restricted_Seagoing_Service:
                    switch (condition)
                    {
                        // Partially Filled 1 depends only on density type here. The highest
                        // density band gives 0.25, the lowest gives 0.12, and the middle band goes
                        // either way on liquifiedCat1.
                        case LoadingTypeEnum.SSD_Partially_Filled_1: //4
                            switch (densityType)
                            {
                                case HSRDensityTypeEnum.ConstantDensityGreaterThanPointFiveTDividedByB:
                                    dblDefault = GetFractionOfB(0.25); //25%B
                                    break;
                                case HSRDensityTypeEnum.ConstantDensityFromPointConstA1ToPointFiveTDividedByB:
                                    // In the middle density band liquifiedCat1 = true gives the
                                    // same fraction as the highest band (0.25). False gives the
                                    // lowest-band fraction 0.12.
                                    if (liquifiedCat1) dblDefault = GetFractionOfB(0.25); //25%B
                                    else dblDefault = GetFractionOfB(0.12); //12%B is the same as TD/B = 1/2
                                    break;
                                case HSRDensityTypeEnum.ConstantDensityLessThanPointConstA1:
                                    dblDefault = GetFractionOfB(0.12); //12%B = 0.33(1-Aa) B
                                    break;
                            }
                            break;
                        // Same three-band pattern as Partially Filled 1, with 0.2 in place of 0.25
                        // for the highest band and for the liquifiedCat1 case.
                        case LoadingTypeEnum.SSD_Partially_Filled_2: //5
                            switch (densityType)
                            {
                                case HSRDensityTypeEnum.ConstantDensityGreaterThanPointFiveTDividedByB:
                                    dblDefault = GetFractionOfB(0.2); //20%B
                                    break;
                                case HSRDensityTypeEnum.ConstantDensityFromPointConstA1ToPointFiveTDividedByB:
                                    if (liquifiedCat1) dblDefault = GetFractionOfB(0.2); //20%B
                                    else dblDefault = GetFractionOfB(0.12); //12%B is the same as TD/B = 1/2
                                    break;
                                case HSRDensityTypeEnum.ConstantDensityLessThanPointConstA1:
                                    dblDefault = GetFractionOfB(0.12); //12%B
                                    break;
                            }
                            break;
                        // Block cargo ignores density type and liquifiedCat1 and always uses 0.25.
                        case LoadingTypeEnum.Block_Cargo://11
                            dblDefault = GetFractionOfB(0.25);//25%B
                            break;
                        // The only seagoing case that reads the prismatic flag: 0.3 for the
                        // PrismaticCargoShip notation, 0.25 otherwise.
                        case LoadingTypeEnum.SSD_Normal_Ballast: //6
                            if (isPrismaticCargoShip == true)
                                dblDefault = GetFractionOfB(0.3); //b = 30%B points 3.1 and 3.2 of UR S33 are the same
                            else
                                dblDefault = GetFractionOfB(0.25); //b = 25%B
                            break;
                        case LoadingTypeEnum.SSD_Heavy_Ballast: //2
                            dblDefault = GetFractionOfB(0.33); //b = 33%B
                            break;

                    }
                    break;
                // In fatigue the checks run in a fixed order: useMPVFatData first, then
                // useBCDCFatData, then the prismatic notation, and density type only last. A ship
                // with both data flags set therefore gets the MPV value.
                case ConditionTypeEnum.CSR_Fatigue:
                    switch (condition)
                    {
                        case LoadingTypeEnum.SSD_Partially_Filled_1: //4
                            // Example: with useMPVFatData false, useBCDCFatData true and a
                            // prismatic ship, the BCDC branch wins and the default is
                            // GetFractionOfB(0.12), not 0.25.
                            if (useMPVFatData)
                                dblDefault = GetFractionOfB(0.05); //5%B
                            else if (useBCDCFatData)
                                dblDefault = GetFractionOfB(0.12); //12%B
                            else if (isPrismaticCargoShip == true)
                                dblDefault = GetFractionOfB(0.25); //0.5(1-Aa) B 25%B where Aa = 0.5
                            else
                            {
                                // Only two density bands are listed. The middle band
                                // (ConstantDensityFromPointConstA1ToPointFiveTDividedByB) leaves
                                // the result at 0.0 in fatigue, and liquifiedCat1 is not read
                                // here.
                                switch (densityType)
                                {
                                    case HSRDensityTypeEnum.ConstantDensityLessThanPointConstA1:
                                        dblDefault = GetFractionOfB(0.12); //12%B
                                        break;
                                    case HSRDensityTypeEnum.ConstantDensityGreaterThanPointFiveTDividedByB:
                                        dblDefault = GetFractionOfB(0.25); //0.5(1-Aa) B 25%B for Aa = 0.5
                                        break;
                                }
                            }
                            break;
                        case LoadingTypeEnum.SSD_Partially_Filled_2: //5
                            if (useMPVFatData)
                                dblDefault = GetFractionOfB(0.05); //5%B
                            else if (useBCDCFatData)
                                dblDefault = GetFractionOfB(0.12); //12%B
                            else if (isPrismaticCargoShip == true)
                                dblDefault = GetFractionOfB(0.25); //0.5(1-Aa) B 25%B for Aa = 0.5
                            else
                            {
                                // Like Partially Filled 1 in fatigue, except the highest density
                                // band gives 0.2. The middle band again leaves 0.0.
                                switch (densityType)
                                {
                                    case HSRDensityTypeEnum.ConstantDensityLessThanPointConstA1:
                                        dblDefault = GetFractionOfB(0.12); //12%B
                                        break;
                                    case HSRDensityTypeEnum.ConstantDensityGreaterThanPointFiveTDividedByB:
                                        dblDefault = GetFractionOfB(0.2); //0.5(1-Aa) B = 20%B for Aa = 0.6
                                        break;
                                }
                            }
                            break;
                        // MPV data gives 0.1, and every other branch gives 0.33. So for heavy
                        // ballast the BCDC and prismatic checks do not change the result.
                        case LoadingTypeEnum.SSD_Heavy_Ballast: //2
                            if (useMPVFatData)
                                dblDefault = GetFractionOfB(0.1); //10%B
                            else if (useBCDCFatData)
                                dblDefault = GetFractionOfB(0.33); //33%B
                            else if (isPrismaticCargoShip == true)
                                dblDefault = GetFractionOfB(0.33); //0.5(1-Aa) B = 33% for Aa = 0.334
                            else
                                dblDefault = GetFractionOfB(0.33); //33%B default
                            break;

                    }
                    break;

            }
            // Rounds away from zero to 4 decimals, so 3.14159 becomes 3.1416. The three other GM
            // default methods round the same way.
            return Math.Round(dblDefault, 4, MidpointRounding.AwayFromZero); //round to 4 decimal places
        }

        /// <summary>
        /// Default for tankers. Every seagoing condition type gives GetFractionOfB(0.12) whatever
        /// the loading type. Fatigue depends on the loading type and on the liquefied gas
        /// subnotation and its tank shape.
        /// </summary>
        private double GetDefaultGMTank(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;

            //Hull girder loads
            switch (conditionType)
            {
                case ConditionTypeEnum.CSR_Seagoing_Homogeneous:
                case ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous:
                case ConditionTypeEnum.CSR_Restricted_Seagoing_Service:
                    // loadingType is not read in this branch, so every loading condition under a
                    // seagoing condition type gets the same default.
                    dblDefault = GetFractionOfB(0.12); //12%B
                    break;
                case ConditionTypeEnum.CSR_Fatigue:
                    switch (condition)
                    {
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                            // Within the gas subnotation the shape checks run cylindrical first,
                            // then spherical or prismatic A/B, then everything else. A tanker
                            // without the gas subnotation gets 0.12.
                            if (ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                            {
                                if (ShipHM.ApplicableRules.IsGasTanker_Cylindrical) dblDefault = GetFractionOfB(0.05); //5%B b
                                else if (ShipHM.ApplicableRules.IsGasTanker_Spherical || ShipHM.ApplicableRules.IsGasTanker_PrismaticAandB)
                                    dblDefault = GetFractionOfB(0.06); //6%B b
                                else dblDefault = GetFractionOfB(0.08); //8%B b
                            }
                            else dblDefault = GetFractionOfB(0.12); //12%B b

                            break;
                        // Ballast and SSD_All share these values. In the gas case spherical gets
                        // 0.28 and prismatic A/B gets 0.12, so the order of shape checks decides
                        // the result when more than one shape flag is set.
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                        case LoadingTypeEnum.SSD_All:
                            if (ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                            {
                                if (ShipHM.ApplicableRules.IsGasTanker_Cylindrical) dblDefault = GetFractionOfB(0.07); //7%B
                                else if (ShipHM.ApplicableRules.IsGasTanker_Spherical) dblDefault = GetFractionOfB(0.28); //28%B
                                else if (ShipHM.ApplicableRules.IsGasTanker_PrismaticAandB) dblDefault = GetFractionOfB(0.12); //12%B
                                else dblDefault = GetFractionOfB(0.18); //18%B
                            }
                            else
                                dblDefault = GetFractionOfB(0.33);//33%B
                            break;

                    }
                    break;
            }
            return Math.Round(dblDefault, 4, MidpointRounding.AwayFromZero);//round to 4 decimal places
        }

        /// <summary>
        /// Default for container ships, set by the moulded breadth B. Up to 32.2 it uses the lower
        /// fraction, from 40.0 up the upper fraction, and in between InterpolateValue runs between
        /// the two results of GetFractionOfB. The condition parameter is not read.
        /// </summary>
        private double GetDefaultGMContainer(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;

            // B is read once here and drives both the threshold tests and the interpolation input
            // in both branches.
            double B = GetMouldedBreadth();

            //Hull girder loads
            switch (conditionType)
            {
                case ConditionTypeEnum.CSR_Seagoing_Homogeneous:
                case ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous:
                case ConditionTypeEnum.CSR_Restricted_Seagoing_Service:
                    // Boundaries are inclusive on both ends: B = 32.2 takes the 0.05 branch and B
                    // = 40.0 takes the 0.11 branch. Only 32.2 < B < 40.0 reaches InterpolateValue,
                    // with the range ends first, then the two end values, then B.
                    if (B <= 32.2)
                    {
                        dblDefault = GetFractionOfB(0.05); //5%B
                    }
                    else if (B >= 40.0)
                    {
                        dblDefault = GetFractionOfB(0.11); //11%B
                    }
                    else
                        //linear interpolation
                        dblDefault = InterpolateValue(32.2, 40.0, GetFractionOfB(0.05), GetFractionOfB(0.11), B);
                    break;

                // Same breadth thresholds as the seagoing branch but with lower end fractions
                // (0.04 and 0.09). Any other condition type returns 0.0.
                case ConditionTypeEnum.CSR_Fatigue:
                    if (B <= 32.2)
                    {
                        dblDefault = GetFractionOfB(0.04); //4%B
                    }
                    else if (B >= 40.0)
                    {
                        dblDefault = GetFractionOfB(0.09); //9%B
                    }
                    else
                        //linear interpolation
                        dblDefault = InterpolateValue(32.2, 40.0, GetFractionOfB(0.04), GetFractionOfB(0.09), B);
                    break;
            }
            return Math.Round(dblDefault, 4, MidpointRounding.AwayFromZero);//round to 4 decimal places
        }

        /// <summary>
        /// Default for ship types without a dedicated method. Seagoing condition types give 0.07.
        /// Fatigue gives a value that depends on the passenger and RoRo flags, and the condition
        /// parameter is not read.
        /// </summary>
        private double GetDefaultGMOther(ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;

            //Hull girder loads
            switch (conditionType)
            {
                case ConditionTypeEnum.CSR_Seagoing_Homogeneous:
                case ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous:
                case ConditionTypeEnum.CSR_Restricted_Seagoing_Service:

                    dblDefault = GetFractionOfB(0.07); //7%B

                    break;

                case ConditionTypeEnum.CSR_Fatigue:
                    // Passenger is tested before RoRo, so a ship with both flags gets 0.02. A ship
                    // with neither gets the same 0.07 as seagoing.
                    if (ShipHM.ApplicableRules.IsPassenger)
                    {
                        dblDefault = GetFractionOfB(0.02); //2%B
                    }
                    else if (ShipHM.ApplicableRules.IsRoRo)
                    {
                        dblDefault = GetFractionOfB(0.035); //3.5%B
                    }
                    else
                        dblDefault = GetFractionOfB(0.07); //7%B

                    break;
            }

            return Math.Round(dblDefault, 4, MidpointRounding.AwayFromZero);//round to 4 decimal places
        }

        /// <summary>
        /// Returns a fatigue part-of-time fraction for an offshore loading type. Loading types not
        /// listed return 0.0.
        /// </summary>
        private double GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum condition, bool previousTrade)
        {
            double dblDefault = 0.0;
            switch (condition)
            {
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                    // Full load and ballast use 0.333 only when GetConversion(false) is true and
                    // previousTrade is false. Any other combination, such as conversion with
                    // previousTrade true, gives 0.5.
                    if (GetConversion(false) && !previousTrade)
                    {
                        dblDefault = 0.333;
                    }
                    else dblDefault = 0.5;
                    break;
                // Light ship is 0.333 whatever the conversion state, and both transit types are
                // 0.5.
                case LoadingTypeEnum.SSD_Light_Ship:
                    dblDefault = 0.333;
                    break;

                case LoadingTypeEnum.Transit:
                case LoadingTypeEnum.Transit_Heavy_Ballast:
                    dblDefault = 0.5;
                    break;

            }
            return dblDefault;
        }

        /// <summary>
        /// Fatigue part-of-time fraction for dry cargo ships. Which table applies depends on
        /// whether IsAlternateConditionApplicable(CSR_Fatigue) is true. In each table the MPV flag,
        /// then the BCDC flag, then the prismatic notation are checked in that order before the
        /// fallback value.
        /// </summary>
        private double GetDefaultFatiguePartOfTimeDryCargoShip(LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;

            bool isPrismaticCargoShip = false;
            if (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.PrismaticCargoShip)
            {
                isPrismaticCargoShip = true;
            }

            // The alternate table treats both partially filled types alike and covers heavy
            // ballast. Other loading types, such as Normal Ballast, get 0.0.
            if (IsAlternateConditionApplicable(ConditionTypeEnum.CSR_Fatigue)) //alternative hold loading condition (see table S33.3)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.SSD_Partially_Filled_1:
                    case LoadingTypeEnum.SSD_Partially_Filled_2:
                        if (useMPVFatData) dblDefault = 0.20; //0.2    
                        else if (useBCDCFatData) dblDefault = 0.25; //0.25  
                        else if (isPrismaticCargoShip == true) dblDefault = 0.25; //0.5(1-Aa) 25% for Aa = 0.5 
                        else dblDefault = 0.30; //0.3  
                        break;
                    case LoadingTypeEnum.SSD_Heavy_Ballast:
                        if (useMPVFatData) dblDefault = 0.6; //0.6  
                        else if (useBCDCFatData) dblDefault = 0.5; //0.5  
                        else if (isPrismaticCargoShip == true) dblDefault = 0.5; //0.5(1-Aa) 50% for Aa = 0.334 
                        else dblDefault = 0.4; //0.4  
                        break;
                }
            }
            else //no alternative hold loading condition
            {
                // Without the alternate condition, Partially Filled 2 is not listed and gets 0.0.
                // Heavy ballast and Partially Filled 1 get 0.5 unless MPV data applies (0.6 and
                // 0.4).
                switch (condition)
                {
                    case LoadingTypeEnum.SSD_Heavy_Ballast:
                        if (useMPVFatData) dblDefault = 0.6; //0.6  
                        else if (useBCDCFatData) dblDefault = 0.5; //0.5  
                        else if (isPrismaticCargoShip == true) dblDefault = 0.5; //0.5(1-Aa) 50% for Aa = 0.334 
                        else dblDefault = 0.5; //0.5 default    
                        break;
                    case LoadingTypeEnum.SSD_Partially_Filled_1:
                        if (useMPVFatData) dblDefault = 0.4; //0.4  
                        else if (useBCDCFatData) dblDefault = 0.5; //0.5  
                        else if (isPrismaticCargoShip == true) dblDefault = 0.5; //0.5(1-Aa) 50% for Aa = 0.5 
                        else dblDefault = 0.5; //0.5 default   
                        break;
                }
            }

            return dblDefault;
        }
        /// <summary>
        /// Tankers get 0.5 for both the full-load and ballast loading types, so the two sum to 1.
        /// Every other loading type gives 0.0.
        /// </summary>
        private double GetDefaultFatiguePartOfTimeTank(LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;
            switch (condition)
            {
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                    dblDefault = 0.5;
                    break;
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                    dblDefault = 0.5;
                    break;
            }
            return dblDefault;
        }
        /// <summary>
        /// Both homogeneous full-load types give 0.7 and both ballast types give 0.3. A condition
        /// in neither group gives 0.0.
        /// </summary>
        private double GetDefaultFaiguePartOfTimeContainer(LoadingTypeEnum condition)
        {

            double dblDefault = 0.0;
            switch (condition)
            {
                case LoadingTypeEnum.Fully_Loaded_Homogeneous:
                case LoadingTypeEnum.Fully_Loaded_All:
                    dblDefault = 0.7;
                    break;
                case LoadingTypeEnum.In_Ballast_Holds_empty:
                case LoadingTypeEnum.In_Ballast_All:
                    dblDefault = 0.3;
                    break;
            }
            return dblDefault;
        }

        /// <summary>
        /// Full load gets the whole fatigue time (1.0), ballast gets none, and other loading types
        /// also get 0.0.
        /// </summary>
        private double GetDefaultFatiguePartOfTimeOther(LoadingTypeEnum condition)
        {
            double dblDefault = 0.0;
            switch (condition)
            {
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                    dblDefault = 1.0;
                    break;
                case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                    dblDefault = 0.0;
                    break;
            }
            return dblDefault;
        }
        #endregion

        #region Get Design Draught
        /// <summary>
        /// Returns the design draught stored in the ship data, or 0.0 when there is no ship model
        /// or the value is null. Callers cannot tell a missing draught from a true zero.
        /// </summary>
        protected double GetDesignDraught()
        {
            if (_csisShip == null)
                return 0.0;

            double dDesignDraught = 0.0;
            // The null check on mTd comes before the read so that a missing value is never read
            // and the 0.0 default is kept.
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTdNull())
            {
                dDesignDraught = _csisShip.ShipData.CVesselShipDataAttr.mTd;
            }
            return dDesignDraught;
        }//GetDesignDraught
        #endregion

        /// <summary>
        /// Fatigue load factor on the maximum permissible still-water bending moment, starting from
        /// 1.0. The container notation is tested before the dry-cargo flag, so a ship with both
        /// uses the container table. Ships with neither, and loading types not listed, keep 1.0.
        /// </summary>
        private double GetDefaultFractionMaxPermissibleSWBM(LoadingTypeEnum condition)
        {
            double dblFatigueLoadFactor_ZH = 1.0;

            // Homogeneous full-load and holds-empty ballast get 0.9, and the two All types get
            // 0.1.
            if (base.ClassNotationContainerCarrier)
            {
                switch (condition)
                {
                    case LoadingTypeEnum.Fully_Loaded_Homogeneous:
                    case LoadingTypeEnum.In_Ballast_Holds_empty:
                        dblFatigueLoadFactor_ZH = 0.9;
                        break;
                    case LoadingTypeEnum.Fully_Loaded_All:
                    case LoadingTypeEnum.In_Ballast_All:
                        dblFatigueLoadFactor_ZH = 0.1;
                        break;
                }

            }
            else if (ShipHM.ApplicableRules.IsDryCargo)
            {
                // For dry cargo, MPV data, BCDC data or the prismatic notation each keep 1.0. Only
                // the remaining case lowers the factor to 0.4, 0.75 or 0.8 for Partially Filled 1,
                // Partially Filled 2 and Heavy Ballast.
                bool isPrismaticCargoShip = false;
                if (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.PrismaticCargoShip) isPrismaticCargoShip = true;

                switch (condition)
                {
                    case LoadingTypeEnum.SSD_Partially_Filled_1:
                        if (useMPVFatData) dblFatigueLoadFactor_ZH = 1.0;//1.0
                        else if (useBCDCFatData) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else if (isPrismaticCargoShip == true) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else dblFatigueLoadFactor_ZH = 0.4; //0.4
                        break;
                    case LoadingTypeEnum.SSD_Partially_Filled_2:
                        if (useMPVFatData) dblFatigueLoadFactor_ZH = 1.0;//1.0
                        else if (useBCDCFatData) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else if (isPrismaticCargoShip == true) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else dblFatigueLoadFactor_ZH = 0.75; //0.75
                        break;
                    case LoadingTypeEnum.SSD_Heavy_Ballast:
                        if (useMPVFatData) dblFatigueLoadFactor_ZH = 1.0;//1.0
                        else if (useBCDCFatData) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else if (isPrismaticCargoShip == true) dblFatigueLoadFactor_ZH = 1.0; //1.0
                        else dblFatigueLoadFactor_ZH = 0.8; //0.8
                        break;
                }
            }

            return dblFatigueLoadFactor_ZH;
        }

        /// <summary>
        /// Environmental factor default, starting at 0.8. Each later check can only raise it to
        /// 1.0, so the result is always 0.8 or 1.0.
        /// </summary>
        private double GetDefaultEnvironmentalFactor(LoadingTypeEnum loadingType)
        {
            double dblDefaultValue = 0.8;

            // Worldwide trading sets 1.0 before the offshore checks. An offshore unit that trades
            // worldwide therefore stays at 1.0 whatever its loading type.
            if (ShipHM.GeneralShipData.Trading == TradingEnum.WorldWide)
            {
                //default service factor FEf = 1.0 for unrestricted trading
                dblDefaultValue = 1;
            }

            // For offshore units, a production and storage unit gets 1.0 for every loading type.
            // Other offshore units get 1.0 only for Transit, not for Transit_Heavy_Ballast.
            if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
            {
                if (ShipHM.ApplicableRules.IsProductionAndStorageUnit)
                    dblDefaultValue = 1.0;

                //default value of FEA,vib = 1.0 for transit loading condition
                if (loadingType == LoadingTypeEnum.Transit)
                    dblDefaultValue = 1.0;
            }

            return dblDefaultValue;
        }

        /// <summary>
        /// Speed default is the ship speed V from the general ship data, with no per-condition
        /// change.
        /// </summary>
        private double GetDefaultSpeed()
        {
            return ShipHM.GeneralShipData.V;
        }
        /// <summary>
        /// Picks the default load type of one compartment in one loading condition. It also reports
        /// through standard whether the value came from a ship-type table. Null inputs or a null
        /// loading type return Undefined with standard false. A ship-type method runs first, and a
        /// generic CSR-type mapping fills any Undefined result except under reduced non-homogeneous
        /// conditions.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadType(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
        {
            CompLoadTypeEnum defaultCompartmentLoadType = CompLoadTypeEnum.Undefined;
            // standard is cleared before the guards, so an early return never leaves the caller's
            // previous value in place.
            standard = false;

            // The loading type is checked here because the ship-type methods read it through
            // GetCSISLoadConditionCondition.
            if (loadingCondition == null) return defaultCompartmentLoadType;
            if (loadingCondition.IsmLoadingTypeNull()) return defaultCompartmentLoadType;
            if (compartment == null) return defaultCompartmentLoadType;

            // Order decides which method runs when flags overlap. Offshore units come first, then
            // dry cargo, then container carriers (fatigue only), tankers, HSLC and RUNAV, with the
            // Other method as the catch-all. A container carrier under a non-fatigue condition
            // type falls through to the later branches. Its fatigue method returns standard
            // through out, not ref.
            if (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsWellInterventionUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit)
            {
                //For Offshore
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeOffshore(loadingCondition, compartment, conditionType, ref standard);
            }
            else if (ShipHM.ApplicableRules.IsDryCargo)
            {
                //For DryCargoShip
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeDryCargoShip(loadingCondition, compartment, conditionType, ref standard);
            }
            else if (ShipHM.ApplicableRules.IsContainerCarrier && conditionType == ConditionTypeEnum.CSR_Fatigue)
            {
                //ShipType Container && Fatigue
                defaultCompartmentLoadType = GetDefaultFatigueCompartmentLoadTypeContainer(loadingCondition, compartment, out standard);
            }
            else if (ShipHM.ApplicableRules.IsTanker)
            {
                //For Tanker
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeTank(loadingCondition, compartment, conditionType, ref standard);
            }
            else if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
            {
                // HSLC and RUNAV are reached only when none of the offshore, dry cargo,
                // container-fatigue or tanker flags applied first.
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeHSLC(loadingCondition, compartment, conditionType, ref standard);
            }
            else if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                // RUNAV follows HSLC in the chain, so the HSLC method wins for a ship flagged as
                // both.
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeRUNAV(loadingCondition, compartment, conditionType, ref standard);
            }
            else
            {
                //For other ship types
                defaultCompartmentLoadType = GetDefaultCompartmentLoadTypeOther(loadingCondition, compartment, conditionType, ref standard);
            }

            //filter undefined type
            if (defaultCompartmentLoadType == CompLoadTypeEnum.Undefined
                && conditionType != ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous)
            {
                // Generic mapping from the compartment's CSR type, used only when the ship-type
                // method returned Undefined. Under CSR_Seagoing_Reduced_NonHomogeneous an
                // Undefined result is kept as is.
                CSRCompartmentTypeEnum csrType = GetCSISCompartmentCSRType(compartment);

                // A value from this mapping is never treated as standard, even if the ship-type
                // method had set standard to true before it returned Undefined.
                standard = false;
                switch (csrType)
                {
                    // Several CSR types map to the same load type. CargoHold, Ballast_BWL,
                    // DryCargo, Lashing and Cargo_Access all become CargoHold. Types not listed
                    // stay Undefined.
                    case CSRCompartmentTypeEnum.CargoHold:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                        break;
                    case CSRCompartmentTypeEnum.Cargo_Tank_COT:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoTankCrudeOil;
                        break;
                    case CSRCompartmentTypeEnum.Ballast_BWL:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                        break;
                    case CSRCompartmentTypeEnum.Tank:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoTank;
                        break;
                    case CSRCompartmentTypeEnum.DeepTank:
                        defaultCompartmentLoadType = CompLoadTypeEnum.DeepTank;
                        break;
                    case CSRCompartmentTypeEnum.Bilge:
                        defaultCompartmentLoadType = CompLoadTypeEnum.Bilge;
                        break;
                    case CSRCompartmentTypeEnum.BallastWaterTank:
                        defaultCompartmentLoadType = CompLoadTypeEnum.WB;
                        break;
                    case CSRCompartmentTypeEnum.DryCargo:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                        break;
                    case CSRCompartmentTypeEnum.Lashing:
                    case CSRCompartmentTypeEnum.Cargo_Access:
                        defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                        break;
                    // A double hull gap becomes Buoyancy when IGC loads are to be included and
                    // EmptyHold otherwise. The == true comparison treats a null ShipHM or
                    // ApplicableRules as false.
                    case CSRCompartmentTypeEnum.DoubleHullGap:
                        if (ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded == true)
                        {
                            defaultCompartmentLoadType = CompLoadTypeEnum.Buoyancy;
                        }
                        else
                        {
                            defaultCompartmentLoadType = CompLoadTypeEnum.EmptyHold;
                        }
                        break;
                    default:
                        break;
                }
            }

            return defaultCompartmentLoadType;
        }

        /// <summary>
        /// Offshore table keyed first by condition type, then loading type, then CSR compartment
        /// type. Any match sets standard to true. Unmatched combinations return Undefined with
        /// standard false, and the caller then applies its generic mapping. Under Reduced
        /// NonHomogeneous the result is always WaveLoads.
        /// </summary>
        private CompLoadTypeEnum GetDefaultCompartmentLoadTypeOffshore(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
        {
            CompLoadTypeEnum defaultCompartmentLoadType = CompLoadTypeEnum.Undefined;
            // Reset here as well, because this method is called with the caller's ref variable and
            // has its own early returns.
            standard = false;

            if (loadingCondition == null) return defaultCompartmentLoadType;
            if (compartment == null) return defaultCompartmentLoadType;

            // Loading type and CSR type are read once and used by every branch below.
            LoadingTypeEnum loadingType = GetCSISLoadConditionCondition(loadingCondition);
            CSRCompartmentTypeEnum csrType = GetCSISCompartmentCSRType(compartment);

            switch (conditionType)
            {
                // Homogeneous seagoing and the two operational condition types share one table.
                // Loading types other than full load and ballast return Undefined.
                case ConditionTypeEnum.CSR_Seagoing_Homogeneous:
                case ConditionTypeEnum.OperationalHeavyBallast:
                case ConditionTypeEnum.OperationalTransit:
                    switch (loadingType)
                    {
                        // For full load only ballast water tanks (WB) and a fixed set of service
                        // spaces (EmptyHold) get a default. Cargo holds and tanks stay Undefined
                        // and go to the caller's mapping.
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                        {
                            switch (csrType)
                            {
                                case CSRCompartmentTypeEnum.BallastWaterTank:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.WB;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.Fuo:
                                case CSRCompartmentTypeEnum.MachineryCasingFuelOilTanks:
                                case CSRCompartmentTypeEnum.Fan:
                                case CSRCompartmentTypeEnum.PipeTunnel:
                                case CSRCompartmentTypeEnum.Misc_space:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.EmptyHold;
                                    standard = true;
                                    break;
                            }
                        }
                            break;
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                        {
                            switch (csrType)
                            {
                                // These four CSR types are listed but set nothing, so they stay
                                // Undefined with standard false. The caller's mapping then turns
                                // Cargo_Tank_COT into CargoTankCrudeOil and the other three into
                                // CargoHold.
                                case CSRCompartmentTypeEnum.Cargo_Tank_COT:
                                case CSRCompartmentTypeEnum.Lashing:
                                case CSRCompartmentTypeEnum.Ballast_BWL:
                                case CSRCompartmentTypeEnum.DryCargo:
                                    break;
                                case CSRCompartmentTypeEnum.CargoHold:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.BallastWaterTank:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.WB;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.DeepTank:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.DeepTank;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.Bilge:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.Bilge;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.Tank:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.CargoTank;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.GenericSpace:
                                case CSRCompartmentTypeEnum.Deck_Non_Exposed:
                                case CSRCompartmentTypeEnum.Oil_Drizzle:
                                case CSRCompartmentTypeEnum.Splash_Zone:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.EmptyHold;
                                    standard = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                            break;
                    }
                    break;
                // In fatigue only cargo holds get a default under the ballast loading types. The
                // full-load and transit types share the seagoing full-load choices.
                case ConditionTypeEnum.CSR_Fatigue:
                    switch (loadingType)
                    {
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_Ballast:
                        case LoadingTypeEnum.Transit_Heavy_Ballast:
                            if (csrType == CSRCompartmentTypeEnum.CargoHold)
                            {
                                defaultCompartmentLoadType = CompLoadTypeEnum.CargoHold;
                                standard = true;
                            }
                            break;
                        case LoadingTypeEnum.SSD_CBA_or_NoPreference_FullLoad:
                        case LoadingTypeEnum.Transit:
                            switch (csrType)
                            {
                                case CSRCompartmentTypeEnum.BallastWaterTank:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.WB;
                                    standard = true;
                                    break;
                                case CSRCompartmentTypeEnum.Fuo:
                                case CSRCompartmentTypeEnum.MachineryCasingFuelOilTanks:
                                case CSRCompartmentTypeEnum.Fan:
                                case CSRCompartmentTypeEnum.PipeTunnel:
                                case CSRCompartmentTypeEnum.Misc_space:
                                    defaultCompartmentLoadType = CompLoadTypeEnum.EmptyHold;
                                    standard = true;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;
                // The load type is always WaveLoads, set before the switch. The switch only
                // decides standard: true for the listed space types and false for the rest.
                case ConditionTypeEnum.CSR_Seagoing_Reduced_NonHomogeneous:
                    defaultCompartmentLoadType = CompLoadTypeEnum.WaveLoads;
                    switch (csrType)
                    {
                        case CSRCompartmentTypeEnum.GenericSpace:
                        case CSRCompartmentTypeEnum.Lashing:
                        case CSRCompartmentTypeEnum.Ballast_BWL:
                        case CSRCompartmentTypeEnum.DryCargo:
                        case CSRCompartmentTypeEnum.Cofferdam:
                        case CSRCompartmentTypeEnum.Void_Tank:
                        case CSRCompartmentTypeEnum.Boiler:
                        case CSRCompartmentTypeEnum.Thruster:
                        case CSRCompartmentTypeEnum.Deck_Exposed:
                        case CSRCompartmentTypeEnum.Cargo_Access:
                            standard = true;
                            break;
                        // A deep tank counts as standard only when the IsLFL flag is set. The ==
                        // true comparison makes a null chain count as not set.
                        case CSRCompartmentTypeEnum.DeepTank:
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

            // Under Reduced NonHomogeneous the result is never Undefined, so the caller's skip of
            // the fallback does not affect offshore units there.
            return defaultCompartmentLoadType;
        }
    }
}
