/*
 * Feeds ship and loading-condition data into the dynamic rule object from RuleClient.Rules, reads
 * computed results back, and fills default fatigue settings on the CSIS ship data. The two private
 * rule getters assign shipHM, HSRCommon, rlsdef, HSRDesignLoads and assessment before reading the
 * result property, so inputs must be set before the read. SetStandardFatigueData picks a
 * time-at-sea default through useMPVFatData and ship rule flags, and writes it and a design life
 * only when the stored values are missing, too small, or differ while no loading conditions are
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
   public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
   {
       /// <summary>
       /// Uses rlsdef mode 0 and design-load indices 0,0, then returns the RollAmplitude the rules
       /// compute for lc.
       /// </summary>
       private double GetRollAngle(GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition lc, bool isFatigue)
       {
           dynamic dynamicRules = RuleClient.Rules;

           var isValidRollAmplitude = dynamicRules.RollAmplitude_OK;

           dynamicRules.shipHM = ShipHM;
           dynamicRules.HSRCommon = GetHSRCommon();
           dynamicRules.rlsdef = Getrlsdef(lc, isFatigue, 0);
           dynamicRules.HSRDesignLoads = GetHSRDesignLoads(0,0);

           // The assessment type is the last input set, so the RollAmplitude read below reflects
           // Fatigue or Life according to isFatigue.
           if (isFatigue) dynamicRules.assessment = AssessmentTypeEnum.Fatigue;
           else dynamicRules.assessment = AssessmentTypeEnum.Life;


           double rollAngle = dynamicRules.RollAmplitude;
           return rollAngle;
       }

        /// <summary>
        /// Returns the rules' pW at a point placed by x_dist, yl and zl, optionally forcing
        /// partial-ship analysis while pW is evaluated.
        /// </summary>
        private double GetBSP1PDynamicSeaPressure(GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition lc, bool isFatigue, bool isForFeaPartialShipAnalysis)
        {
            dynamic dynamicRules = RuleClient.Rules;

            var isValidShipHull = dynamicRules.pW_OK;
            // The current flag is saved so that it can be put back once pW has been read.
            bool IsPartialShipStructuralAnalysis = ShipHM.Calculations.IsPartialShipStructuralAnalysis;
            if( isForFeaPartialShipAnalysis )
            {
                ShipHM.Calculations.IsPartialShipStructuralAnalysis = true;     // For Rule 8.2.2:  Equation B8.2 indicates 0 <= xl250 at partial ship analysis
            }

            dynamicRules.shipHM = ShipHM;
            dynamicRules.HSRCommon = GetHSRCommon();
            // Example: Lbp 200 and L 196 give x_dist 200 - 196 + 98 = 102; B 32 gives yl 16000;
            // TlcMid 10 gives zl 10000.
            dynamicRules.x_dist = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.5*ShipHM.MainDimensions.L;
            dynamicRules.yl = ShipHM.MainDimensions.B*1000/2.0;
            dynamicRules.zl = lc.TlcMid * 1000;
            dynamicRules.rlsdef = Getrlsdef(lc, isFatigue, 11); // 11 indicates from within prescritptive load
            dynamicRules.HSRDesignLoads = GetHSRDesignLoads(0, 0);

            if (isFatigue)
                dynamicRules.assessment = AssessmentTypeEnum.Fatigue;
            else
                dynamicRules.assessment = AssessmentTypeEnum.Life;


            double bsp1PExtDynamic = dynamicRules.pW;
            // Restores the flag saved above, so the forced value only affects this one pW
            // evaluation.
            if( isForFeaPartialShipAnalysis )
            {
                ShipHM.Calculations.IsPartialShipStructuralAnalysis = IsPartialShipStructuralAnalysis;
            }
            return bsp1PExtDynamic;
        }

       /// <summary>
        /// MELVENIX RV C1 Fatigue default is just for RoRo, if RoRo does not apply, then reset Fatigue Data as MELVENIX RV C1.22 Table A11
        /// </summary>
       public void SetStandardFatigueData()
        {
            // Without a CSIS ship there is no data to write defaults into.
            if (_csisShip == null) return;

            List<CompAndLoadsDS.CLoadCondition> cLoadConditions = new List<CompAndLoadsDS.CLoadCondition>();
            // Only the count of conditions gathered with code 28 is used below, to decide whether
            // existing values are overridden.
            GetLoadingConditions(28, cLoadConditions);

            // MELVENIX RV C1 Fatigue default is just for RoRo, if RoRo does not apply, then reset Fatigue Data as MELVENIX RV C1.22 Table A11
            double fractionTimeAtSea = 0.85;

            // Order sets precedence: MPV data beats RoRo, which beats offshore; otherwise 0.85
            // stays. A RoRo ship without MPV data gets 0.9.
            if (useMPVFatData)
                fractionTimeAtSea = 0.8;
            else if (ShipHM.ApplicableRules.IsRoRo)
                fractionTimeAtSea = 0.9;
            else if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                fractionTimeAtSea = 1;
                            

            // Overwrites when the value is null, below ZeroTol, or no loading conditions exist and
            // it differs from the default. Example: stored 0.85, RoRo, no conditions gives 0.9;
            // with conditions, a stored positive value is kept.
            if (_csisShip.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull() || _csisShip.ShipData.CVesselShipDataAttr.mFractionTimeAtSea < ZeroTol || (cLoadConditions.Count <= 0 && Math.Abs(_csisShip.ShipData.CVesselShipDataAttr.mFractionTimeAtSea - fractionTimeAtSea) > ZeroTol))
                _csisShip.ShipData.CVesselShipDataAttr.mFractionTimeAtSea = fractionTimeAtSea;

            double designFatigueLife = 25;

            // Design life follows the same overwrite rule with a fixed default of 25.
            if (_csisShip.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull() || _csisShip.ShipData.CVesselShipDataAttr.mFatDesignlife < ZeroTol || (cLoadConditions.Count <= 0 && Math.Abs(_csisShip.ShipData.CVesselShipDataAttr.mFatDesignlife - designFatigueLife) > ZeroTol))
                _csisShip.ShipData.CVesselShipDataAttr.mFatDesignlife = designFatigueLife;
         
            // Trading is only set to 0 when it is null; an existing value is never changed.
            if (_csisShip.ShipData.CVesselShipDataAttr.IsmTradingNull())
                _csisShip.ShipData.CVesselShipDataAttr.mTrading = 0;
        }

        /// <summary>
        /// using MPV or (Standard)fatigue loads based on the rules applied or user input
        /// </summary>
        private bool useMPVFatData
        {
            get
            {
                // True only when all three hold: longitudinal bulkhead notation, ESP strength, and
                // a long centre cargo hold.
                return ShipHM.ApplicableRules.DryCargoEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.LongitudinalBulkhead
                    && ShipHM.ApplicableRules.DryCargoStrengthEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoStrengthNotations.Types.ESP
                    && ShipHM.ApplicableRules.HasLongCentreCargoHold;
            }
        }

        /// <summary>
        /// using Standard or MPV fatigue loads based on the rules applied, otherwise using default one for BC/DC
        /// </summary>
        private bool useBCDCFatData
        {
            get
            {
                // Since && binds tighter than ||, this is true for longitudinal bulkhead with ESP
                // and no long centre hold, ore feature with ESP, or any Bulk or BulkOnly notation
                // whatever its strength.
                return ShipHM.ApplicableRules.DryCargoEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.LongitudinalBulkhead 
                    && ShipHM.ApplicableRules.DryCargoStrengthEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoStrengthNotations.Types.ESP
                    && !ShipHM.ApplicableRules.HasLongCentreCargoHold
                    || ShipHM.ApplicableRules.DryCargoEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.OreFeature
                    && ShipHM.ApplicableRules.DryCargoStrengthEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoStrengthNotations.Types.ESP
                    || ShipHM.ApplicableRules.DryCargoEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.Bulk
                    || ShipHM.ApplicableRules.DryCargoEnum == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.BulkOnly;
            }
        }
    }
}
