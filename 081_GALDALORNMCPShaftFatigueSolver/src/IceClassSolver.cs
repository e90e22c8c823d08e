/*
 * Runs the ice class checks on one load case: a bending check at the notch, static torsion checks
 * on peak stress and stress range, and a fatigue damage check built from a two-segment S-N curve
 * and a Weibull load spectrum. Every result, including the curve points for plotting, is written
 * back into the shared LoadCase, which also carries the inputs. CheckIceClassCretiria fixes the
 * order bending, torsion, fatigue, and the fatigue step relies on the static safety factor chosen
 * by the torsion step. Non-ordinary steel in seawater can take a fixed-slope path for its
 * permissible amplitudes.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.IceClassCommon;
using GALDALOR.NMCP.ShaftFatigue.Data;

using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    public class IceClassSolver
    {
        /// <summary>
        /// Shared load case: holds every input and receives every result, so the methods here pass
        /// data through its properties rather than return values.
        /// </summary>
        private LoadCase _lc;
        private IceClassCriteriaShaft _iceCriteriaShaft;

        /// <summary>
        /// The load case and its CommonData must be set before construction, because the ice shaft
        /// criteria helper is built from its ice class data here.
        /// </summary>
        public IceClassSolver(LoadCase lc)
        {
            _lc = lc;
            _iceCriteriaShaft = new IceClassCriteriaShaft(_lc.CommonData.IceClassDataShaft);
        }

        private void CalculatePermissibleStressAmplitude()
        {
            // The section modulus is scaled by 1e-6 before the three torques below are divided by
            // it to give amplitude, bollard and mean torsion stresses.
            double dbTorsionCrossSectionModulus = CommonMethod.CalculateTorsionCrossSectionModulus(_lc.Dout, _lc.Din) * 1e-6;

            //Calculate permissible stress amplitude
            _lc.TauAMax_ICE = _lc.CommonData.IceClassDataShaft.MaxIceTorqueAmplitude / dbTorsionCrossSectionModulus;
            _lc.Tau0_BollardCondition = _lc.CommonData.IceClassDataShaft.TorqueBollardCondition / dbTorsionCrossSectionModulus;

            _lc.TauMean_ICE = _lc.CommonData.IceClassDataShaft.IceAverageTorque / dbTorsionCrossSectionModulus;

            // Later steps read _lc.Tauf_ICE right after calling CalcHighCycleFatigueStrengths on
            // this object, so these calls must stay in this order.
            CN41_4_Feb2007_Criteria fatigueCriteria = new CN41_4_Feb2007_Criteria(_lc);

            // Both reference stresses are the bollard-condition stress, so the two
            // CalcHighCycleFatigueStrengths calls below receive the same argument.
            double tauRppi = _lc.Tau0_BollardCondition;

            double tauWh = _lc.Tau0_BollardCondition;
            // Low-cycle permissible amplitude, with zero as the first argument and the low-cycle
            // ice safety factor.
            _lc.TauVLC_ICE = fatigueCriteria.tauv_LC(0, _lc.SafetyFactorIce_LowCycles);


            fatigueCriteria.CalcHighCycleFatigueStrengths(tauRppi, true);

            // High-cycle permissible amplitude from the Tauf_ICE value present after the call
            // above, with zeros for the two middle arguments and the high-cycle ice safety factor.
            var tauVHC_appr = fatigueCriteria.tauv_HC(_lc.Tauf_ICE, 0, 0, _lc.SafetyFactorIce_HighCycles);

            // Non-ordinary steel in seawater keeps the amplitude as computed; every other case
            // raises it by 16/15, so 150 becomes 160.
            if (_lc.MaterialType != "Ordinary steel" && _lc.IsExposedSeawater)
            {
                _lc.TauVHC_ICE = tauVHC_appr;
            }
            else
            {
                _lc.TauVHC_ICE = tauVHC_appr * 1.0666666666666666666666666666667;
            }

            // For the two fixed-slope stainless methods this strength call precedes the overwrite
            // of both permissible amplitudes below.
            fatigueCriteria.CalcHighCycleFatigueStrengths(tauWh, true);

            if (_lc.MaterialType != "Ordinary steel" && _lc.IsExposedSeawater)
            {
                if (_lc.SlopeMethodForStainlessSteel == "Slope between 10^8 and 10^9" ||
                    _lc.SlopeMethodForStainlessSteel == "Slope between 10^8 and 10^10")
                {
                    CalculateFixSlopeStainlessSteel(fatigueCriteria);
                }
            }
        }

        //this method is used to calculate Stainless Steel fix slope scenario.
        private void CalculateFixSlopeStainlessSteel(CN41_4_Feb2007_Criteria cn414Feb2007Criteria)
        {
            //return if the slope is between 10^4 and 10^8
            if (_lc.SlopeMethodForStainlessSteel == "Slope between 10^4 and 10^8")
            {
                return;
            }

            //store the current N
            bool isOneHundredMillionCurrent = _lc.IsCycleOfOneHundredMillion;

            //step1: calculate tauwHC_N8 
            _lc.IsCycleOfOneHundredMillion = true;
            // Each strength call runs under a different IsCycleOfOneHundredMillion setting and
            // Tauf_ICE is read immediately afterwards; the saved flag is put back at the end so
            // later readers of _lc see the caller's setting.
            cn414Feb2007Criteria.CalcHighCycleFatigueStrengths(0, true);
            var tauWHC_N8 = _lc.Tauf_ICE;

            //need to consider safety margin
            _lc.TauVLC_ICE = tauWHC_N8 / _lc.SafetyFactorIce_HighCycles;

            //step2:calculate tauvHC_N9/10 (in this settings, I just use tauVHC_N9/10 as tauv_HighCycle)
            _lc.IsCycleOfOneHundredMillion = false;
            cn414Feb2007Criteria.CalcHighCycleFatigueStrengths(0, true);
            var tauVHC_N9or10 = _lc.Tauf_ICE;


            // Both fixed-slope amplitudes are divided by the high-cycle safety factor, including
            // the one stored as the low-cycle value.
            _lc.TauVHC_ICE = tauVHC_N9or10 / _lc.SafetyFactorIce_HighCycles;

            //step3: back to current N
            _lc.IsCycleOfOneHundredMillion = isOneHundredMillionCurrent;
        }


        /// <summary>
        /// Combines the two aftmost bearing spans, the distance from the aft bearing to the notch
        /// and the propeller-shaft ice moment.
        /// </summary>
        public void CalcualteIceBendingMomentOnNotch()
        {
            _lc.IceBendingMomentOnNotch = _iceCriteriaShaft.CalculateIceBendingMomentOnNotch(
                _lc.CommonData.IceClassDataShaft.L1_LengthBet2AftmostBearings,
                _lc.CommonData.IceClassDataShaft.L2_LengthBet2nd3rdBearings,
                _lc.Lx_lengthFromAftBearingToNotch,
                _lc.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft);
        }

        private void CalculateIceBendingStressOnNotch()
        {
            // A manually entered moment is kept; otherwise it is recomputed from the bearing
            // geometry before the stress is derived.
            if (!_lc.IsManualInputMx)
                CalcualteIceBendingMomentOnNotch();

            _lc.IceBendingStressOnNotch = CommonMethod.CalculateBendingStress(_lc.Dout, _lc.Din, _lc.IceBendingMomentOnNotch);
        }

        private void CheckBendingStressCriteria(out string criteriaOnNotch, out double requiredDiameterNotch, out double missingDiameterNotch)
        {
            CalculateIceBendingStressOnNotch();
            _lc.AllowableBendStressOnNotch = _lc.CommonData.SigmaY;
            // Equality passes: a notch stress exactly at the yield strength is OK.
            criteriaOnNotch = _lc.IceBendingStressOnNotch <= _lc.AllowableBendStressOnNotch ? "OK" : "NOT OK";

            double alpha = _lc.Din / _lc.Dout;
            // Alpha is the bore ratio Din/Dout, 0 for a solid shaft.
            requiredDiameterNotch = _iceCriteriaShaft.MinRequiredDiameterForBending(alpha, _lc.IceBendingMomentOnNotch, _lc.CommonData.SigmaY);
            double missingDia = requiredDiameterNotch - _lc.Dout;
            // Negative shortfalls are clamped: required 410 with Dout 400 gives 10, required 380
            // gives 0.
            missingDiameterNotch = missingDia > 0 ? missingDia : 0;
        }

        private void CheckStaticTorsionStress(out string criteriaPeakStress,
           out string criteriaStressRange, out double requiredDiameter, out double missingDiameter)
        {
            //Static safety factor for notched or plain shaft
            _lc.SafetyFactorIceStaticUsed = _lc.Alphat > 1.0 ? _lc.SafetyFactorIceStaticNotched : _lc.SafetyFactorIceStaticPlain;
            double staticPeakStress = 0;
            double staticStressRange = 0;
            _iceCriteriaShaft.CalculateStaticIceTorsionStress(_lc.Alphat, _lc.Dout, _lc.Din,
                _lc.CommonData.IceClassDataShaft.IcePeakTorque, _lc.CommonData.IceClassDataShaft.IceTorqueRange,
                out staticPeakStress, out staticStressRange);

            _lc.StaticIcePeakTorsionStress = staticPeakStress;
            _lc.StaticIceTorsionStressRange = staticStressRange;

            double sigmaY = _lc.CommonData.SigmaY;
            // Allowable peak is yield over safety factor times sqrt(3), and the range limit is
            // twice that; with SigmaY 400 and factor 1.5 the limits are about 154 and 308.
            _lc.AllowableIcePeakTorsionStress = sigmaY / (_lc.SafetyFactorIceStaticUsed * Math.Sqrt(3.0));
            _lc.AllowableIceTorsionStressRange = 2 * sigmaY / _lc.SafetyFactorIceStaticUsed / Math.Sqrt(3.0);

            // Strict comparison, unlike the bending check: a range equal to its limit is NOT OK.
            criteriaStressRange = _lc.StaticIceTorsionStressRange < _lc.AllowableIceTorsionStressRange ? "OK" : "NOT OK";

            double alpha = _lc.Din / _lc.Dout;
            requiredDiameter = _iceCriteriaShaft.MinRequiredDiameterForTorsion(alpha,
                _lc.CommonData.IceClassDataShaft.IcePeakTorque, sigmaY, _lc.Alphat,
                _lc.SafetyFactorIceStaticUsed, _lc.SafetyFactorIceStaticPlain);
            double missingDia = requiredDiameter - _lc.Dout;
            missingDiameter = missingDia > 0 ? missingDia : 0;

            // The peak-stress verdict also fails when the shaft is below the required diameter,
            // even if the computed stress is under the limit.
            criteriaPeakStress = (_lc.StaticIcePeakTorsionStress < _lc.AllowableIcePeakTorsionStress) && missingDiameter <= 0 ? "OK" : "NOT OK";
        }

        #region Fatigue Criteria
        //Calculate Fatigue criteria using SN - Approach
        //Calculate Damage Ratio
        //This method is implemented for the calculation of damage ratio using the Miner's rule and Integration
        //approaches to calculate the damage ratio. This method will calculate the damage ratio as per new ICE
        //Class rules february 2007 with the use of Stainless steel grades
        private void CalcualteDamageRatio(double ne)
        {
            // Reset first so the NaN early return below leaves no verdict from an earlier run.
            _lc.DamageRatio = double.NaN;
            _lc.CriterionFatigue = string.Empty;
            var FraOtol = 0.0000000001;
            var maxLoop = 100;
            var N1 = 10000.0;
            // Default S-N knee points are 10^4 and 3·10^6 cycles; non-ordinary steel in seawater
            // moves the second to 10^8 or 10^9 by the cycle flag, and a fixed-slope method
            // replaces both.
            var N2 = 3.0 * 1000000.0;

            var stainlessSteelSlope = false;

            if (_lc.MaterialType != "Ordinary steel" && _lc.IsExposedSeawater)
            {
                stainlessSteelSlope = true;

                N2 = _lc.IsCycleOfOneHundredMillion ? 1e8 : 1e9;

                switch (_lc.SlopeMethodForStainlessSteel)
                {
                    case "Slope between 10^8 and 10^9":
                        {
                            N1 = 1e8;
                            N2 = 1e9;
                            break;
                        }
                    case "Slope between 10^8 and 10^10":
                        {
                            N1 = 1e8;
                            N2 = 1e10;
                            break;
                        }
                }
            }


            //Calculate permissible stress amplitude (TauAmax_ICE)
            CalculatePermissibleStressAmplitude();

            // Needs TauVLC_ICE, TauVHC_ICE and TauAMax_ICE, which the call above fills, as the two
            // knee amplitudes and the maximum spectrum amplitude.
            WeibullFunctions weibullFunctions =
                new WeibullFunctions(1.0, _lc.CommonData.IceClassDataShaft.Nice_LoadCycles,
                N1, _lc.TauVLC_ICE,
                N2, _lc.TauVHC_ICE,
                _lc.TauAMax_ICE, stainlessSteelSlope);

            _lc.SlopeParameterM1 = weibullFunctions.M1;
            _lc.SlopeParameterM2 = weibullFunctions.M2;
            _lc.SNcurveParameterA1 = weibullFunctions.A1;
            _lc.SNcurveParameterA2 = weibullFunctions.A2;

            //Number of values to be plotted on x-axes
            _lc.XaxesPoints = new List<double>() { 1, 10, 100, 1000, 1000 };
            // The amplitude lists are rebuilt from scratch; the five starting x points (1 to 1000,
            // with 1000 twice) all get the 10^3 amplitude Ystd.
            _lc.YaxesAllowableIceStressAmplitude.Clear();
            _lc.YaxesActualIceStressAmplitude.Clear();



            //This condition is to avoid the erroneous value.
            if (double.IsNaN(_lc.SlopeParameterM1) || double.IsNaN(_lc.SlopeParameterM2) || double.IsNaN(_lc.SNcurveParameterA1) ||
                 double.IsNaN(_lc.SNcurveParameterA2))
            {
                // Any NaN curve parameter leaves DamageRatio NaN, CriterionFatigue empty, both
                // amplitude lists empty and only the five starting x points.
                return;
            }

            // SafetyFactorIceStaticUsed is set by CheckStaticTorsionStress, so that check must run
            // before this one.
            var SFforQ = _lc.SafetyFactorIceStaticUsed;
            // Qlimt is the amplitude left before yield: yield over (factor·sqrt(3)·Alphat) minus
            // the mean ice stress.
            var Qlimt = _lc.CommonData.SigmaY / (SFforQ * Math.Sqrt(3.0) * _lc.Alphat) - _lc.TauMean_ICE; //Yield check
            // Ystd is the amplitude at 1000 cycles on the first segment, inverting N =
            // A1·tau^(-M1) to tau = (N/A1)^(-1/M1).
            var Ystd = Math.Pow(1000.0 / _lc.SNcurveParameterA1, -1.0 / _lc.SlopeParameterM1);

            // When the low-cycle amplitude is below the high-cycle one the curve is anchored at
            // (N2, TauVHC_ICE) instead; an infinite A1 makes the first segment flat at TauVLC_ICE.
            if (_lc.TauVLC_ICE < _lc.TauVHC_ICE)
                Ystd = _lc.TauVHC_ICE * Math.Pow(1000.0 / N2, -1.0 / _lc.SlopeParameterM1);

            if (double.IsInfinity(_lc.SNcurveParameterA1))
                Ystd = _lc.TauVLC_ICE;

            for (var i = 0; i < _lc.XaxesPoints.Count; i++) _lc.YaxesAllowableIceStressAmplitude.Add(Ystd);
            _lc.YaxesAllowableIceStressAmplitude[4] = Ystd; // For 10^3

            double veq, deltaY;

            if (double.IsInfinity(_lc.SNcurveParameterA1))
            {
                // For an infinite A1 the flat segment is plotted with four fixed points up to
                // 2·10^6 cycles.
                _lc.XaxesPoints.Add(10000.0);
                _lc.XaxesPoints.Add(100000.0);
                _lc.XaxesPoints.Add(1000000.0);
                _lc.XaxesPoints.Add(2000000.0);
                for (var i = 0; i < 4; i++)
                    _lc.YaxesAllowableIceStressAmplitude.Add(Ystd);
            }
            else
            {
                // Otherwise 100 equal stress steps run from Ystd to TauVHC_ICE, each mapped to its
                // cycle count on the first segment, referenced to 3·10^6 cycles when the curve is
                // anchored at the high-cycle point.
                var deltaY2 = (_lc.TauVHC_ICE - Ystd) / (maxLoop * 1.0);
                for (var DelLoop = 1; DelLoop <= maxLoop; DelLoop++)
                {
                    veq = Ystd + (DelLoop * deltaY2);
                    _lc.YaxesAllowableIceStressAmplitude.Add(veq);

                    var dbSnFunction =
                        _lc.TauVLC_ICE < _lc.TauVHC_ICE ?
                        3000000.0 * Math.Pow(veq / _lc.TauVHC_ICE, -_lc.SlopeParameterM1) : _lc.SNcurveParameterA1 * Math.Pow(veq, -_lc.SlopeParameterM1);

                    _lc.XaxesPoints.Add(dbSnFunction);
                }
            }

            // The second segment takes 500 stress steps from TauVHC_ICE toward Tauf_ICE over the
            // high-cycle factor; for Nice of 10^9 or more the end is the amplitude reached at ten
            // times Nice on the second curve.
            deltaY = (_lc.Tauf_ICE / _lc.SafetyFactorIce_HighCycles - _lc.TauVHC_ICE) / 500.0;

            if (_lc.CommonData.IceClassDataShaft.Nice_LoadCycles >= 1.0e9)
            {
                deltaY = (Math.Pow(10 * _lc.CommonData.IceClassDataShaft.Nice_LoadCycles / _lc.SNcurveParameterA2, (-1 / _lc.SlopeParameterM2)) - _lc.TauVHC_ICE) / 500.0;
            }

            for (var DelLoop = 1; DelLoop <= 500; DelLoop++)
            {
                veq = _lc.TauVHC_ICE + (DelLoop * deltaY);
                _lc.YaxesAllowableIceStressAmplitude.Add(veq);
                _lc.XaxesPoints.Add(_lc.SNcurveParameterA2 * Math.Pow(veq, -_lc.SlopeParameterM2));
            }
            // Nice is added and the x list sorted; its allowable amplitude is then inserted at
            // that sorted position from the segment containing it: Ystd up to 1000 cycles, the
            // first curve up to 3·10^6, the second beyond.
            _lc.XaxesPoints.Add(_lc.CommonData.IceClassDataShaft.Nice_LoadCycles);
            _lc.XaxesPoints.Sort();

            //This loop is just to put the exact no. of cycles at its exact match in ordered list.
            int index = _lc.XaxesPoints.IndexOf(_lc.CommonData.IceClassDataShaft.Nice_LoadCycles);
            if (_lc.CommonData.IceClassDataShaft.Nice_LoadCycles <= 1000)
            {
                _lc.YaxesAllowableIceStressAmplitude.Insert(index, Ystd);
            }
            else if (_lc.CommonData.IceClassDataShaft.Nice_LoadCycles <= 3000000)
            {
                if (_lc.TauVLC_ICE < _lc.TauVHC_ICE)
                    _lc.YaxesAllowableIceStressAmplitude.Insert(index, _lc.TauVHC_ICE * Math.Pow(_lc.CommonData.IceClassDataShaft.Nice_LoadCycles / 3000000, -1 / _lc.SlopeParameterM1));
                else
                    _lc.YaxesAllowableIceStressAmplitude.Insert(index, Math.Pow(_lc.CommonData.IceClassDataShaft.Nice_LoadCycles / _lc.SNcurveParameterA1, -1 / _lc.SlopeParameterM1));
            }
            else
            {
                _lc.YaxesAllowableIceStressAmplitude.Insert(index,
                    Math.Pow(_lc.CommonData.IceClassDataShaft.Nice_LoadCycles / _lc.SNcurveParameterA2, -1 / _lc.SlopeParameterM2));
            }


            // Actual amplitudes follow the Weibull spectrum for x points below Nice and end with 0
            // at Nice, so this list stops at the life count.
            foreach (var u in _lc.XaxesPoints)
            {
                if (u < _lc.CommonData.IceClassDataShaft.Nice_LoadCycles)
                    _lc.YaxesActualIceStressAmplitude.Add(weibullFunctions.WeibullStressDistribution(u));
                else if (u == _lc.CommonData.IceClassDataShaft.Nice_LoadCycles)
                {
                    _lc.YaxesActualIceStressAmplitude.Add(0);
                    break;
                }
            }

            Integration integration = new Integration(weibullFunctions);

            // Sentinels: 1000 means the amplitude reaches the yield limit and fails below; -500
            // and -1000 mean no sloped first segment to integrate and both pass, -500 when the
            // maximum amplitude exceeds Ystd.
            if (_lc.TauAMax_ICE >= Qlimt)
            {
                _lc.DamageRatio = 1000;
            }
            else if (Ystd <= _lc.TauVHC_ICE || double.IsInfinity(_lc.SNcurveParameterA1))
            {
                if (_lc.TauAMax_ICE > Ystd)
                {
                    _lc.DamageRatio = -500;
                }
                else
                {
                    _lc.DamageRatio = -1000;
                }
            }
            else
            {
                // Integration with tolerance 1e-10 and maxLoop 100; only this branch updates
                // EquivalentStress, using ne.
                _lc.DamageRatio = integration.PostProcessOfIntegration(FraOtol, maxLoop, _lc.TauAMax_ICE, integration);

                _lc.EquivalentStress = weibullFunctions.EquivalentIceStress(_lc.DamageRatio, ne);
            }

            // The negative flags are caught before the plain ratio test; a ratio of exactly 1.0 is
            // NOT OK.
            if (_lc.DamageRatio == -1000 || _lc.DamageRatio == -500)
            {
                _lc.CriterionFatigue = "OK";
            }
            else if (_lc.DamageRatio < 1.0)
            {
                _lc.CriterionFatigue = "OK";
            }
            else
                _lc.CriterionFatigue = "NOT OK";
        }

        #endregion
        /// <summary>
        /// Runs bending, torsion and fatigue in this order, copying each verdict, required diameter
        /// and shortfall into the load case; fatigue uses a fixed ne of 3·10^7 cycles for the
        /// equivalent stress.
        /// </summary>
        public void CheckIceClassCretiria()
        {
            //Bending CriteriaObject
            string criteriaOnNotch;
            double requiredDiameterNotch;
            double missingDiameterNotch;
            CheckBendingStressCriteria(out criteriaOnNotch, out requiredDiameterNotch, out missingDiameterNotch);
            _lc.CriterionOnNotch_bend = criteriaOnNotch;
            _lc.RequiredDiameterNotch_bend = requiredDiameterNotch;
            _lc.MissingDiameterNotch_bend = missingDiameterNotch;

            string criteriaPeakStress;
            string criteriaStressRange;
            double requiredDiameter;
            double missingDiameter;
            //Torsion Criteria
            CheckStaticTorsionStress(out criteriaPeakStress, out criteriaStressRange,
                out requiredDiameter, out missingDiameter);

            _lc.CriterionPeakStressOnNtch_torsion = criteriaPeakStress;
            _lc.CriterionStressRangeOnNotch_torsion = criteriaStressRange;
            _lc.RequiredDiameterNotch_torsion = requiredDiameter;
            _lc.MissingDiameterNotch_torsion = missingDiameter;

            //Decide number of cycles
            double dbNe = 3e7;

            //Fatigue Criteria
            CalcualteDamageRatio(dbNe);
        }
    }
}
