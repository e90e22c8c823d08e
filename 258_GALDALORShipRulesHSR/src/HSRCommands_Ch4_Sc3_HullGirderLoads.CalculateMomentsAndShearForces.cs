/*
 * Builds rule-based hull girder load curves: a set of stations along the ship and, at each
 * station, a bending moment, shear force or torsion value for the requested sag/hog side and for
 * the opposite side. CalculateMomentsAndShearForces picks station fractions of L from three
 * things: the curve kind, the stillwater/wave choice and whether the IACS CSR rules apply. It
 * converts each fraction to an absolute position and asks the per-position getters for values.
 * GetRuleValue maps one stored curve attribute to a single call of the same getters at a given
 * position. The two stillwater-plus-wave helpers add a stillwater value from UtilityMethods to a
 * sea-going wave value. The two user-curve hooks keep a flooding-sea user curve in step with a
 * sea-going stillwater bending curve, copying its points with values scaled by 1.1.
 */
using System.Data;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;
using System.Linq;

namespace GALDALOR.ShipRules.HSR
{

    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Fills three parallel arrays of equal length. xAP holds the stations, first as fractions
        /// of L and, after the loop, as absolute positions. values holds the load for the requested
        /// sag/hog flag, and valuesOtherSide holds the load for the opposite flag. The integer flag
        /// parameters go unchanged to the getters, and the curve type is compared against both
        /// BendingShearCurveEnum and BendingIntegrateFactor members.
        /// </summary>
        protected override void CalculateMomentsAndShearForces(int iCurveType, CSRCurveStillwaterOrWave stillwaterOrWave,
                                                      int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4, out double[] xAP, out  double[] values, out double[] valuesOtherSide)
        {
            // Every branch below sets xAPCount together with xAP, so the value arrays sized from
            // it always match the station array.
            int xAPCount = 0;

            if (iCurveType == (int)BendingShearCurveEnum.DeltaShear)
            {
                if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    // Stillwater delta-shear stations are the two ends plus one station at each
                    // transverse bulkhead; with no bulkheads, only the two ends remain.
                    List<double> pos = GetTransverseBulkheadPositions();
                    xAPCount = pos.Count + 2;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0;
                    xAP[xAPCount - 1] = 1.0;
                    for (int iIndex=0; iIndex<pos.Count; iIndex++){
                        // Converts an absolute bulkhead position to a fraction of L, the inverse
                        // of the conversion in the loop below, so the loop gives back the bulkhead
                        // position. Example: L = 200 and Lbp = 204 with a bulkhead at 54 give (54
                        // - 4) / 200 = 0.25, and the loop turns 0.25 back into 54.
                        xAP[iIndex+1] = (pos[iIndex] - (Lbp-L))/L;
                    }
                }
                else
                {
                    // Wave delta shear uses 21 stations in steps of 0.05 under IACS CSR, otherwise
                    // 8 fixed stations.
                    if (ShipHM.ApplicableRules.IsCsr_IACS)
                    {
                        xAPCount = 21;
                        xAP = new double[] { 0.00,
                                          0.05, 0.10, 0.15, 0.20, 0.25, 0.30, 0.35, 0.40, 0.45, 0.50,
                                          0.55, 0.60, 0.65, 0.70, 0.75, 0.80, 0.85, 0.90, 0.95, 1.00 };
                    }
                    else
                    {
                        xAPCount = 8;
                        xAP = new double[xAPCount];
                        xAP[0] = 0.0; xAP[1] = 0.2; xAP[2] = 0.3;
                        xAP[3] = 0.4; xAP[4] = 0.6; xAP[5] = 0.7;
                        xAP[6] = 0.85; xAP[7] = 1.0;
                    }

                }
            }
            else if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
            {
                // This branch takes every stillwater curve that is not delta shear, so a
                // stillwater torsion request is handled here and never reaches the torsion branch.
                // Detailed stations are used only for harbour, sea or flooding mode with a sag/hog
                // flag of 0 or 1 and the non-fatigue case; any other combination gets just the two
                // ends.
                if ((Harb1Sea2BWE3Flood4 == (int)HarborSeaOrFloodingMode.Harbor || Harb1Sea2BWE3Flood4 == (int)HarborSeaOrFloodingMode.Sea || Harb1Sea2BWE3Flood4 == (int)HarborSeaOrFloodingMode.Flooding) &&
                    (Sag0Hog1 == 0 || Sag0Hog1 == 1) && Life0Fatigue1 == 0 )
                {
                    if (ShipHM.ApplicableRules.IsCsr_IACS)
                    {
                        xAPCount = 11;
                        xAP = new double[xAPCount];
                        xAP[0] = 0.0;
                        // The eleven stations run from 0.0 to 1.0 in steps of 0.1; the assignments
                        // are split over two lines, but every index from 0 to 10 is set.
                        xAP[1] = 0.1; xAP[3] = 0.3; xAP[5] = 0.5; xAP[7] = 0.7; xAP[9] = 0.9;xAP[10] = 1.0;
                        xAP[2] = 0.2; xAP[4] = 0.4; xAP[6] = 0.6; xAP[8] = 0.8; 
                    }
                    else
                    {
                        xAPCount = 6;
                        xAP = new double[xAPCount];
                        xAP[0] = 0.0; xAP[1] = 0.1; xAP[2] = 0.3;
                        xAP[3] = 0.7; xAP[4] = 0.9; xAP[5] = 1.0;
                    }
                }
                else
                {
                    xAPCount = 2;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0; xAP[1] = 1.0;
                }
            }
            else if (iCurveType == (int)BendingShearCurveEnum.Torsion)
            {
                if (ShipHM.ApplicableRules.IsCsr_IACS)
                {
                    xAPCount = 41;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0; xAP[1] = 0.025; xAP[2] = 0.05; xAP[3] = 0.075; xAP[4] = 0.1; xAP[5] = 0.125;
                    xAP[6] = 0.15; xAP[7] = 0.175; xAP[8] = 0.2; xAP[9] = 0.225; xAP[10] = 0.25; xAP[11] = 0.275;
                    xAP[12] = 0.3; xAP[13] = 0.325; xAP[14] = 0.35; xAP[15] = 0.375; xAP[16] = 0.4; xAP[17] = 0.425;
                    xAP[18] = 0.45; xAP[19] = 0.475; xAP[20] = 0.5; xAP[21] = 0.525; xAP[22] = 0.55; xAP[23] = 0.575;
                    xAP[24] = 0.6; xAP[25] = 0.625; xAP[26] = 0.65; xAP[27] = 0.675; xAP[28] = 0.7; xAP[29] = 0.725;
                    xAP[30] = 0.75; xAP[31] = 0.775; xAP[32] = 0.8; xAP[33] = 0.825; xAP[34] = 0.85; xAP[35] = 0.875;
                    xAP[36] = 0.9; xAP[37] = 0.925; xAP[38] = 0.95; xAP[39] = 0.975; xAP[40] = 1.0;
                }
                else
                {
                    xAPCount = 21;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0; xAP[1] = 0.05; xAP[2] = 0.1; xAP[3] = 0.15; xAP[4] = 0.2; xAP[5] = 0.25; 
                    xAP[6] = 0.3; xAP[7] = 0.35; xAP[8] = 0.4; xAP[9] = 0.45; xAP[10] = 0.5; xAP[11] = 0.55;
                    xAP[12] = 0.6; xAP[13] = 0.65; xAP[14] = 0.7; xAP[15] = 0.75; xAP[16] = 0.8; xAP[17] = 0.85;
                    xAP[18] = 0.9; xAP[19] = 0.95; xAP[20] = 1.0;                    

                }
                
            }
            else
            {
                // All remaining curves, such as wave or stillwater-plus-wave bending, get 41
                // stations under IACS CSR, otherwise the four stations 0.0, 0.4, 0.65 and 1.0.
                if (ShipHM.ApplicableRules.IsCsr_IACS)
                {
                    xAPCount = 41;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0; xAP[1] = 0.025; xAP[2] = 0.05; xAP[3] = 0.075; xAP[4] = 0.1; xAP[5] = 0.125;
                    xAP[6] = 0.15; xAP[7] = 0.175; xAP[8] = 0.2; xAP[9] = 0.225; xAP[10] = 0.25; xAP[11] = 0.275; 
                    xAP[12] = 0.3; xAP[13] = 0.325; xAP[14] = 0.35; xAP[15] = 0.375; xAP[16] = 0.4; xAP[17] = 0.425; 
                    xAP[18] = 0.45; xAP[19] = 0.475; xAP[20] = 0.5; xAP[21] = 0.525; xAP[22] = 0.55; xAP[23] = 0.575; 
                    xAP[24] = 0.6; xAP[25] = 0.625; xAP[26] = 0.65; xAP[27] = 0.675; xAP[28] = 0.7; xAP[29] = 0.725; 
                    xAP[30] = 0.75; xAP[31] = 0.775; xAP[32] = 0.8; xAP[33] = 0.825; xAP[34] = 0.85; xAP[35] = 0.875; 
                    xAP[36] = 0.9; xAP[37] = 0.925; xAP[38] = 0.95; xAP[39] = 0.975; xAP[40] = 1.0;                    
                }
                else
                {
                    xAPCount = 4;
                    xAP = new double[xAPCount];
                    xAP[0] = 0.0; xAP[1] = 0.4; xAP[2] = 0.65; xAP[3] = 1.0;

                }
            }
          
            // Both value arrays start at zero. A station keeps 0 when its mix of curve type and
            // stillwater/wave choice matches no branch in the loop.
            values = new double[xAPCount];
            valuesOtherSide = new double[xAPCount];
            double Lx;
            // Swaps the sag/hog flag, so 0 becomes 1 and 1 becomes 0, giving the opposite side for
            // valuesOtherSide.
            int sagHogOther = Math.Abs(Sag0Hog1 - 1);
            int WetDryDefault = 1;

            // WetDryDefault goes only to GetDefaultSWShearForX; it is 2 when
            // ClassNotationBulkCarrier is positive, otherwise 1.
            if (ClassNotationBulkCarrier > 0)
            {
                WetDryDefault = 2;
            }
            for (int i = 0; i < xAPCount; i++)
            {
                // Converts the fraction to an absolute position by scaling with L and shifting by
                // Lbp - L. Example: L = 200, Lbp = 204 and xAP = 0.5 give 0.5 * 200 + 4 = 104.
                Lx = xAP[i] * L + (Lbp - L);

                if (iCurveType != (int)BendingShearCurveEnum.DeltaShear)
                {
                    // For moments and torsion, each getter is called twice at the same position,
                    // once with the requested flag and once with the swapped one.
                    if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                    {
                        values[i] = GetSWMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                          valuesOtherSide[i] = GetSWMomentForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                    }
                    else if (stillwaterOrWave == CSRCurveStillwaterOrWave.Wave)
                    {
                        // Among wave curves, only vertical, lateral and torsion types are
                        // evaluated; any other type leaves zeros.
                        if (iCurveType == (int)BendingIntegrateFactor.Vertical)
                        {
                            values[i] = GetVertWaveMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                            valuesOtherSide[i] = GetVertWaveMomentForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                        }
                        else if (iCurveType == (int)BendingIntegrateFactor.Lateral)
                        {
                            values[i] = GetHorWaveMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                            valuesOtherSide[i] = GetHorWaveMomentForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                        }
                        else if (iCurveType == (int)BendingShearCurveEnum.Torsion)
                        {
                            values[i] = GetTorsMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                            valuesOtherSide[i] = GetTorsMomentForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                        }
                    }
                    else if (stillwaterOrWave == CSRCurveStillwaterOrWave.StillwaterPlusWave
                        && iCurveType == (int)BendingIntegrateFactor.Vertical)
                    {
                        // Stillwater plus wave is evaluated only for vertical bending; other curve
                        // types in this case keep zero values.
                        values[i] = GetStillwaterPlusWaveMomentsAtX(Lx, Sag0Hog1);
                        valuesOtherSide[i] = GetStillwaterPlusWaveMomentsAtX(Lx, sagHogOther);
                    }
                }
                else
                {
                    // For shear curves, stillwater uses the default shear getter with the wet/dry
                    // value chosen above, while wave and stillwater plus wave use their own
                    // getters.
                    if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                    {
                        values[i] = GetDefaultSWShearForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4, WetDryDefault);
                        valuesOtherSide[i] = GetDefaultSWShearForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4,
                            Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4, WetDryDefault);
                    }
                    else if (stillwaterOrWave == CSRCurveStillwaterOrWave.Wave)
                    {
                        values[i] = GetWaveShearForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                        valuesOtherSide[i] = GetWaveShearForX(Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                    }

                    else if (stillwaterOrWave == CSRCurveStillwaterOrWave.StillwaterPlusWave)
                    {
                        values[i] = GetShearForcesStillwaterPlusWaveAtX(Lx, Sag0Hog1);
                        valuesOtherSide[i] = GetShearForcesStillwaterPlusWaveAtX(Lx, sagHogOther);
                    }                  
                }
                // Overwrites the fraction with the absolute position only after it has been used,
                // so the caller receives positions, not fractions.
                xAP[i] = Lx;
            }        
        }
        

        /// <summary>
        /// Adds the stillwater bending moment from UtilityMethods for the Flooding_SD scenario to
        /// the vertical wave moment at sea for the non-fatigue case. The sag/hog flag is raised by
        /// one before the cast, so 0 maps to the enum member with value 1 and 1 maps to the member
        /// with value 2.
        /// </summary>
        private double GetStillwaterPlusWaveMomentsAtX(double Lx, int sagHog)
        {
            double stillWaterBM = UtilityMethods.GetStillWaterBendingMomentSA(_csisShip,
                                                CSRHLoadScenarioEnum.Flooding_SD, (CSRHSagHogEnum)(sagHog + 1), Lx);
            double vertWaveBM = 0;
            vertWaveBM = GetVertWaveMomentForX(Lx, sagHog, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                       
            return stillWaterBM + vertWaveBM;
        }

        /// <summary>
        /// Same sum for shear: the stillwater shear for the Flooding_SD scenario plus the wave
        /// shear at sea for the non-fatigue case. The flag becomes a bool that is true for any
        /// non-zero value.
        /// </summary>
        private double GetShearForcesStillwaterPlusWaveAtX(double Lx, int sagHog)
        {
            double stillWaterSF = UtilityMethods.GetStillWaterShearForceSA(_csisShip, CSRHLoadScenarioEnum.Flooding_SD, sagHog != 0, Lx);
            double waveShear = 0;

            waveShear = GetWaveShearForX(Lx, sagHog, (int)HarborSeaOrFloodingMode.Sea, 0, 0);           

            return stillWaterSF + waveShear;

        }


        /// <summary>
        /// Evaluates one stored curve at position x by mapping the curve's midship attribute to a
        /// fixed set of getter arguments; x is used as given, with no conversion from a fraction.
        /// Sag attributes pass flag 0 and hog attributes pass 1; positive shear passes 1 and
        /// negative shear passes 0.
        /// </summary>
        public override double GetRuleValue(ShipDataDS.CMomentAndShearForceCurves curve, double x)
        {
            double result = 0;
            // The integer form is used only in the assertion message for unknown attributes.
            int curveType = (int)csisShipDataDSF.GetMidshipMomentAttributeForCurve(curve);
            AttrShip curveType2 = csisShipDataDSF.GetMidshipMomentAttributeForCurve(curve);
            switch (curveType2)
            {
                case AttrShip.IDAD_SHIP_SWSAG:
                    result = GetSWMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWHOG:
                    result = GetSWMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWSAG_HARBOUR:
                    result = GetSWMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWHOG_HARBOUR:
                    result = GetSWMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                // The flood attributes pass the HarborInService mode, not the Flooding mode.
                case AttrShip.IDAD_SHIP_SW_FLOOD_SAG:
                    result = GetSWMomentForX(x, 0, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SW_FLOOD_HOG:
                    result = GetSWMomentForX(x, 1, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                // Fatigue attributes pass 1 for the life/fatigue argument and choose the loading
                // through the last argument, from 1 to 4.
                case AttrShip.IDAD_SHIP_SWFAT_BALLAST:
                    result = GetSWMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 1, 1);
                    break;
                case AttrShip.IDAD_SHIP_SWFAT_HBALLAST:
                    result = GetSWMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 1, 2);
                    break;
                case AttrShip.IDAD_SHIP_SWFAT_HOMO:
                    result = GetSWMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 3);
                    break;
                case AttrShip.IDAD_SHIP_SWFAT_ALTERNATE:
                    result = GetSWMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 4);
                    break;
                // Sea and flood stillwater shear use the default shear getter with wet/dry value 2
                // fixed, whatever the bulk carrier notation; the harbour cases use GetSWShearForX
                // instead.
                case AttrShip.IDAD_SHEAR_STILLWATER_POS:
                    result = GetDefaultSWShearForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 0, 0, 2);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG:
                    result = GetDefaultSWShearForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0, 2);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_POS_HARBOUR:
                    result = GetSWShearForX(x, 1, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG_HARBOUR:
                    result = GetSWShearForX(x, 0, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_POS_FLOOD:
                    result = GetDefaultSWShearForX(x, 1, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0, 2);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG_FLOOD:
                    result = GetDefaultSWShearForX(x, 0, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0, 2);
                    break;

                case AttrShip.IDAD_SHIP_WMSAG:
                    result = GetVertWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WMHOG:
                    result = GetVertWaveMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWPLUSWMSAG:
                    result = GetStillwaterPlusWaveMomentsAtX(x, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWPLUSWMHOG:
                    result = GetStillwaterPlusWaveMomentsAtX(x, 1);
                    break;
                case AttrShip.IDAD_SHIP_HORIZONTAL_WAVE:
                    result = GetHorWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_TORSION:
                    result = GetTorsMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_HARBOUR_SAG:
                    result = GetVertWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_HARBOUR_HOG:
                    result = GetVertWaveMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FLOOD_SAG:
                    result = GetVertWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FLOOD_HOG:
                    result = GetVertWaveMomentForX(x, 1, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                // Wave fatigue attributes also pass 1 as the life/fatigue argument; the last
                // argument is 1 for ballast and hog and 0 for the others.
                case AttrShip.IDAD_SHIP_WAVE_FAT_BALLAST:
                    result = GetVertWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 1);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_SAG:
                    result = GetVertWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_HOG:
                    result = GetVertWaveMomentForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 1, 1);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_HORIZONTAL:
                    result = GetHorWaveMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_TORSION:
                    result = GetTorsMomentForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 1, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_POS:
                    result = GetWaveShearForX(x, 1, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG:
                    result = GetWaveShearForX(x, 0, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_SWPLUSWAVE_POS:
                    result = GetShearForcesStillwaterPlusWaveAtX(x, 1);
                    break;
                case AttrShip.IDAD_SHEAR_SWPLUSWAVE_NEG:
                    result = GetShearForcesStillwaterPlusWaveAtX(x, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_POS_HARBOUR:
                    result = GetWaveShearForX(x, 1, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG_HARBOUR:
                    result = GetWaveShearForX(x, 0, (int)HarborSeaOrFloodingMode.Harbor, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_POS_FLOOD:
                    result = GetWaveShearForX(x, 1, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG_FLOOD:
                    result = GetWaveShearForX(x, 0, (int)HarborSeaOrFloodingMode.HarborInService, 0, 0);
                    break;
                // Undefined and unknown attributes fail the assertion and, if execution goes on,
                // return 0.
                case AttrShip.UNDEFINED:
                    Trace.Assert(false, "Not found: ", 
                        AttrShip.UNDEFINED.ToString());
                    break;
                default:
                    {
                        Trace.Assert(false, "Not found: ", curveType.ToString());
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Runs when a user curve is added and returns the new counterpart or null. Only a
        /// sea-going stillwater bending curve qualifies, and only when no flooding-sea stillwater
        /// bending user curve with the same hog/sag value exists yet. So a second call with the
        /// same hog/sag creates nothing.
        /// </summary>
        public override ShipDataDS.CMomentAndShearForceCurves OnNewUserCurveCreated(ShipDataDS.CMomentAndShearForceCurves curve)
        {
            if (null == curve) return null;

            ShipDataDS.CMomentAndShearForceCurves result = null;
            if (curve.mCondition == (string)CSRCurveCondition.Seagoing
                && curve.mBendingOrShear == (string)CSRCurveBendingOrShear.Bending
                && curve.mStillWaterOrWave == (string)CSRCurveStillwaterOrWave.Stillwater
                && CurveExist(_csisShip.ShipData.DataSet, (string)CSRCurveShipType.UserCurve,
                (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater,
                (string)CSRCurveCondition.FloodingSea, curve.mHogOrSag) == false)
            {
                // The counterpart keeps the source curve's bending/shear, stillwater/wave,
                // hog/sag, description and curve type. It gets a new GUID as key and the
                // flooding-sea condition.
                ShipDataDS.CMomentAndShearForceCurves newCurve = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
                   (string)CSRCurveShipType.UserCurve,
                   curve.mBendingOrShear, curve.mStillWaterOrWave, (string)CSRCurveCondition.FloodingSea, curve.mHogOrSag,
                   curve.mDescription, curve.mCurveType, true, 1, true, false);

                ShipDataDS.CCurveValues[] curveValues = curve.GetCCurveValuesRows();
                if (curveValues != null)
                {
                    // Each point keeps its frame and position, and its user value is scaled by
                    // 1.1, so 100 becomes 110; zeros fill the two other numeric fields.
                    foreach (ShipDataDS.CCurveValues value in curveValues)
                    {
                        _csisShip.ShipData.DataSet.CCurveValuesTable.AddCCurveValues(newCurve,
                            value.mFrame, value.mXAP, 0, 0, value.mValueByUser * 1.1, true);
                    }
                }
                result = newCurve;
            }
            return result;
        }

        /// <summary>
        /// Runs when a user curve changes and returns the updated flooding-sea counterpart or null.
        /// The input curve is marked as user-edited at the end in every non-null case, even when no
        /// counterpart was found or updated.
        /// </summary>
        public override ShipDataDS.CMomentAndShearForceCurves OnUserCurveModified(ShipDataDS.CMomentAndShearForceCurves curve)
        {
            if (null == curve) return null;
            ShipDataDS.CMomentAndShearForceCurves result = null;
            if (curve.mCondition == (string)CSRCurveCondition.Seagoing
                && curve.mBendingOrShear == (string)CSRCurveBendingOrShear.Bending
                && curve.mStillWaterOrWave == (string)CSRCurveStillwaterOrWave.Stillwater)
            {
                // The filter matches on curve type as well, so only the counterpart that
                // belongs to this curve is selected. Only the first match is updated.
                string sFilter = "mShipType = '" + (string)CSRCurveShipType.UserCurve
                    + "' AND mCondition = '" + (string)CSRCurveCondition.FloodingSea
                    + "' AND mHogOrSag = '" + curve.mHogOrSag + "' AND mBendingOrShear = '" + curve.mBendingOrShear
                    + "' AND mCurveType = '" + curve.mCurveType
                    + "' AND mStillWaterOrWave = '" + curve.mStillWaterOrWave + "'";
                DataRow[] rows = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(sFilter);
                if (rows.Length > 0)
                {
                    ShipDataDS.CMomentAndShearForceCurves mainCurve = (ShipDataDS.CMomentAndShearForceCurves)rows[0];
                    // The counterpart is overwritten only when its edited flag is set and false,
                    // so a counterpart the user has edited, or one with no flag, keeps its own
                    // values.
                    if (mainCurve.IsmIsEditedByUserNull() == false && mainCurve.mIsEditedByUser == false)
                    {
                        // Old points are removed first so that the counterpart ends up with
                        // exactly the source curve's points. The rows are fetched into an array
                        // before removal, so removing them does not disturb the loop.
                        ShipDataDS.CCurveValues[] removedValues = mainCurve.GetCCurveValuesRows();
                        if (removedValues != null)
                        {
                            foreach (ShipDataDS.CCurveValues value in removedValues)
                            {
                                _csisShip.ShipData.DataSet.CCurveValuesTable.RemoveCCurveValues(value);
                            }
                        }

                        ShipDataDS.CCurveValues[] newValues = curve.GetCCurveValuesRows();
                        if (newValues != null)
                        {
                            // Same copy rule as for a new curve: frame and position are kept, and
                            // the user value is multiplied by 1.1.
                            foreach (ShipDataDS.CCurveValues value in newValues)
                            {
                                _csisShip.ShipData.DataSet.CCurveValuesTable.AddCCurveValues(mainCurve,
                                    value.mFrame, value.mXAP, 0, 0, value.mValueByUser * 1.1, true);
                            }
                        }
                        result = mainCurve;
                    }
                }
            }
            curve.mIsEditedByUser = true;
            return result;
        }
    }
}
