/*
 * Derives propeller ice-load quantities from the notation, geometry and speed held in a shared
 * IceCommonData object. Table lookups give ice thickness and a reference number per notation,
 * string matches give the location and application factors, and a piecewise formula gives the
 * submersion factor; these are multiplied into load-cycle counts. The torque step computes a
 * maximum ice torque that both harmonic methods scale into sine and cosine amplitude arrays, which
 * they append to lists on the same object. Every method writes its results into that object
 * instead of returning them, so later steps read what earlier ones stored, and the aggregate
 * methods call their prerequisites themselves.
 */
using System;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Keeps no state besides the shared data object. Repeated calls recompute from its current
    /// inputs and overwrite the single-valued outputs, while the two harmonic methods append one
    /// entry per call.
    /// </summary>
    public class IceClassCriteria
    {
        /// <summary>
        /// Shared input and output object; every method reads from it and writes to it.
        /// </summary>
        private readonly IceCommonData _iceCommonData;

        public IceClassCriteria(IceCommonData iceCommonData)
        {
            _iceCommonData = iceCommonData;
        }

        /// <summary>
        /// Maps the notation to a design ice thickness by exact, case-sensitive match. An
        /// unrecognised or null notation falls to the default and stores 0. With 0, the diameter
        /// test in the torque step is true for any positive diameter.
        /// </summary>
        public void DetermineIceThickness()
        {
            string icecode = _iceCommonData.IceClassNotation;
            double iceThickness = 0;
            switch (icecode)
            {
                case "ICE-1A*":
                    iceThickness = 1.75;
                    break;
                case "ICE-1A":
                    iceThickness = 1.5;
                    break;
                case "ICE-1B":
                    iceThickness = 1.2;
                    break;
                case "ICE-1C":
                    iceThickness = 1.0;
                    break;
                case "PC1":
                    iceThickness = 4.0;
                    break;
                case "PC2":
                    iceThickness = 3.5;
                    break;
                case "PC3":
                    iceThickness = 3.0;
                    break;
                case "PC4":
                    iceThickness = 2.5;
                    break;
                case "PC5":
                    iceThickness = 2.0;
                    break;
                case "PC6":
                    iceThickness = 1.75;
                    break;
                case "PC7":
                    iceThickness = 1.5;
                    break;
                default:
                    break;
            }

            // Always written, so a previous thickness is overwritten even when the notation is
            // unknown.
            _iceCommonData.Hice_IceThickness = iceThickness;
        }

        /// <summary>
        /// Trims the location and deletes its spaces, then compares it with labels normalised the
        /// same way, so " Pulling  propeller " matches "Pullingpropeller". Matching is
        /// case-sensitive and an unmatched location leaves 0. Both branches assign the same values:
        /// 1 for centre, 2 for wing, 3 for the other three labels. A null location throws before
        /// any matching.
        /// </summary>
        public void DetermineK1()
        {
            string location = _iceCommonData.PropellerLocation.Trim().Replace(" ", string.Empty);
            double k1 = 0;
            if (_iceCommonData.IsPolarIceClass)
            {
                if (location == "Centre".Trim().Replace(" ", string.Empty))
                {
                    k1 = 1.0;
                }
                else if (location == "Wing".Trim().Replace(" ", string.Empty))
                {
                    k1 = 2.0;
                }
                else if (location == "Pulling propeller".Trim().Replace(" ", string.Empty))
                {
                    k1 = 3.0;
                }
                else if (location == "Bow mounted propeller".Trim().Replace(" ", string.Empty)) // [PTP] Bow mounted propeller
                {
                    k1 = 3.0;
                }
                else if (location == "Stern first operation (DAV)".Trim().Replace(" ", string.Empty)) // [PTP] Stern first operation
                {
                    k1 = 3.0;
                }
            }
            else
            {
                if (location == "Centre".Trim().Replace(" ", string.Empty))
                {
                    k1 = 1.0;
                }
                else if (location == "Wing".Trim().Replace(" ", string.Empty))
                {
                    k1 = 2.0;
                }
                else if (location == "Pulling propeller".Trim().Replace(" ", string.Empty) ||
                         location == "Bow mounted propeller".Trim().Replace(" ", string.Empty) ||
                         location == "Stern first operation (DAV)".Trim().Replace(" ", string.Empty))
                {
                    k1 = 3.0;
                }

            }
            _iceCommonData.K1_PropellerLocationFactor = k1;
        }

        /// <summary>
        /// Only the non-polar load-cycle formula multiplies by this factor; the polar formulas
        /// leave it out.
        /// </summary>
        public void DetermineK2()
        {
            /* K2 = 1.0 for open propellers, for example, fixed or controllable pitch propellers without nozzle.
                     K2 = 1.1 + 0.35 * (Ae/Ao - 0.3) for nozzle propellers. */
            /* Nozzle propellers are not supported, so the value is assigned to 1 */
            _iceCommonData.K2_PropellerTypeFactor = 1;
        }

        /// <summary>
        /// For polar notations with the argument true, the factor is 1 whatever the application;
        /// the load-cycle formula for that case leaves K3 out anyway. Otherwise "Fixed" gives 1.0
        /// and "Azimuthing" 1.2. Any other text leaves 0, which zeroes every load-cycle product
        /// that includes K3.
        /// </summary>
        public void DetermineK3(bool usePreJuly2025Rules)
        {
            string app = _iceCommonData.PropellerApplication;
            double k3 = 0;

            if (_iceCommonData.IsPolarIceClass)
            {
                if (usePreJuly2025Rules)
                {
                    k3 = 1.0;
                }
                else if (app == "Fixed")
                {
                    k3 = 1.0;
                }
                else if (app == "Azimuthing")
                {
                    k3 = 1.2;
                }
            }
            else
            {
                if (app == "Fixed")
                {
                    k3 = 1.0;
                }
                else if (app == "Azimuthing")
                {
                    k3 = 1.2;
                }
            }
            _iceCommonData.K3_PropellerApplicationFactor = k3;
        }

        public void DetermineK4()
        {
            // Thickness is refreshed first because the immersion term below subtracts it.
            DetermineIceThickness();
            // Computes (depth − Hice) / (D/2) − 1. Example: depth 4, Hice 1.5 and D 2 give 2.5/1 −
            // 1 = 1.5. If D is 0 the result is infinite or NaN, and NaN matches no band below,
            // leaving k4 at 0.
            double propIceImmersion1 = (_iceCommonData.DepthOfPropellerCentreline_LIWL - _iceCommonData.Hice_IceThickness) / (_iceCommonData.PropellerDiameter / 2) - 1;
            double k4 = 0;

            // The bands join without jumps: 0.8 at 0, 0.4 at 1 and 0.1 at 2.5. Below 0 the factor
            // rises above 0.8. For the example value 1.5, the third band gives 0.6 − 0.3 = 0.3.
            if (propIceImmersion1 < 0)
            {
                k4 = 0.8 - propIceImmersion1;
            }
            else if (propIceImmersion1 >= 0 && propIceImmersion1 <= 1.0)
            {
                k4 = 0.8 - 0.4 * propIceImmersion1;
            }
            else if (propIceImmersion1 > 1.0 && propIceImmersion1 <= 2.5)
            {
                k4 = 0.6 - 0.2 * propIceImmersion1;
            }
            else if (propIceImmersion1 > 2.5)
            {
                k4 = 0.1;
            }

            _iceCommonData.K4_SubmersionFactor = k4;
        }

        /// <summary>
        /// Stores the reference number for the notation. An unknown notation stores 0, which makes
        /// every load-cycle count 0.
        /// </summary>
        public void DerermineReferenceIceNumbers()
        {
            string icecode = _iceCommonData.IceClassNotation;

            double nRef = 0;

            switch (icecode)
            {
                case "ICE-1A*":
                    nRef = 9000000;
                    break;
                case "ICE-1A":
                    nRef = 6000000;
                    break;
                case "ICE-1B":
                    nRef = 3400000;
                    break;
                case "ICE-1C":
                    nRef = 2100000;
                    break;
                case "PC1":
                    nRef = 21000000;
                    break;
                case "PC2":
                    nRef = 17000000;
                    break;
                case "PC3":
                    nRef = 15000000;
                    break;
                case "PC4":
                    nRef = 13000000;
                    break;
                case "PC5":
                    nRef = 11000000;
                    break;
                case "PC6":
                    nRef = 9000000;
                    break;
                case "PC7":
                    nRef = 6000000;
                    break;
                default:
                    break;
            }
            _iceCommonData.Nclass = nRef;
        }
        /// <summary>
        /// Recomputes the four factors and the reference number, in that order, because the
        /// products below read them from the shared object. Each count is a product of factors,
        /// reference number, revolutions per second and one multiplier: blade count for the
        /// propeller, speed ratio for the pinion, and twin times speed ratio over gear ratio for
        /// the wheel.
        /// </summary>
        public void CalculateNumberOfIceLoads(bool usePreJuly2025Rules)
        {
            DetermineK1();
            DetermineK2();
            DetermineK3(usePreJuly2025Rules);
            DetermineK4();
            DerermineReferenceIceNumbers();

            double qen = 1.0; // breaker propeller 
            // The multiplier is 3 only when the ship is both an icebreaker and of a polar
            // notation. The non-polar formula does not use it.
            if (_iceCommonData.IsIceBreaker && _iceCommonData.IsPolarIceClass)    // [PTP]+[New PC rule]
            {
                qen = 3.0; // escort propeller
            }
            // Converts rpm to revolutions per second; for example, 120 rpm gives 2.
            double omegaN = _iceCommonData.PropSpeedBollardConditon / 60d;
            if (_iceCommonData.IsPolarIceClass)
            {
                // With the argument true the polar product omits K3, otherwise it includes K3.
                // Example: qen 1, K1 1, K4 0.3, Nclass 11e6, 2 rev/s and 4 blades give 26.4e6
                // cycles.
                if (usePreJuly2025Rules)
                {
                    _iceCommonData.Nice_LoadCycles = qen * _iceCommonData.K1_PropellerLocationFactor *
                                                     _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.NoOfBlades;
                    // Gear counts are written only when the absolute gear ratio is positive.
                    // Without a gear, the pinion and wheel values keep whatever they held before.
                    if (_iceCommonData.GearRatioAbs > 0)
                    {
                        _iceCommonData.Nice_pinion = qen * _iceCommonData.K1_PropellerLocationFactor *
                                                     _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.SpeedRatio;
                        _iceCommonData.Nice_wheel = qen * _iceCommonData.K1_PropellerLocationFactor *
                                                    _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.Twin * _iceCommonData.SpeedRatio / _iceCommonData.GearRatioAbs;
                    }
                }
                else
                {
                    _iceCommonData.Nice_LoadCycles = qen * _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K3_PropellerApplicationFactor *
                                                     _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.NoOfBlades;
                    if (_iceCommonData.GearRatioAbs > 0)
                    {
                        _iceCommonData.Nice_pinion = qen * _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K3_PropellerApplicationFactor *
                                                     _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.SpeedRatio;
                        _iceCommonData.Nice_wheel = qen * _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K3_PropellerApplicationFactor *
                                                    _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.Twin * _iceCommonData.SpeedRatio / _iceCommonData.GearRatioAbs;
                    }
                }
            }
            else
            {
                _iceCommonData.Nice_LoadCycles = _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K2_PropellerTypeFactor *
                                        _iceCommonData.K3_PropellerApplicationFactor * _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.NoOfBlades;
                if (_iceCommonData.GearRatioAbs > 0)
                {
                    _iceCommonData.Nice_pinion = _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K2_PropellerTypeFactor *
                                              _iceCommonData.K3_PropellerApplicationFactor * _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.SpeedRatio;
                    _iceCommonData.Nice_wheel = _iceCommonData.K1_PropellerLocationFactor * _iceCommonData.K2_PropellerTypeFactor *
                                              _iceCommonData.K3_PropellerApplicationFactor * _iceCommonData.K4_SubmersionFactor * _iceCommonData.Nclass * omegaN * _iceCommonData.Twin * _iceCommonData.SpeedRatio / _iceCommonData.GearRatioAbs;
                }
            }
        }

        /// <summary>
        /// Refreshes ice thickness, then chooses a base coefficient from propeller type and polar
        /// flag. A type other than "Open" or "Ducted" leaves the coefficient 0 and so gives zero
        /// torque.
        /// </summary>
        public void CalcualteMaxPropellerIceTorque()
        {
            DetermineIceThickness();
            string icecode = _iceCommonData.IceClassNotation;
            string propType = _iceCommonData.PropellerType;
            // Example: ice 1.5 sets the threshold at 2.7, so a 3.0 diameter takes the 1.9
            // multiplier and the thickness-dependent formula.
            bool wideChord = _iceCommonData.PropellerDiameter > 1.8 * _iceCommonData.Hice_IceThickness;

            double Qice0 = 0;
            if (propType == "Open" && _iceCommonData.IsPolarIceClass)
            {
                // Any other polar notation, including an unknown one, takes the higher coefficient
                // in the else branch.
                if (icecode == "PC6" || icecode == "PC7")
                {
                    Qice0 = 10.9;
                }
                else // icecode == "PC1" ~ "PC5"
                {
                    Qice0 = 14.7;
                }
                if (wideChord)
                {
                    Qice0 = 1.9 * Qice0;
                }
            }
            else if (propType == "Ducted" && _iceCommonData.IsPolarIceClass)
            {
                if (icecode == "PC6" || icecode == "PC7")
                {
                    Qice0 = 7.7;
                }
                else // icecode == "PC1" ~ "PC5"
                {
                    Qice0 = 10.4;
                }
                if (wideChord)
                {
                    Qice0 = 1.9 * Qice0;
                }
            }
            else if (propType == "Open" && !_iceCommonData.IsPolarIceClass)
            {
                Qice0 = 10.9;
                if (wideChord)
                {
                    Qice0 = 1.9 * Qice0;
                }
            }
            else if (propType == "Ducted" && !_iceCommonData.IsPolarIceClass)
            {
                Qice0 = 7.7;
                if (wideChord)
                {
                    Qice0 = 1.9 * Qice0;
                }
            }

            double Qimax;
            // Both formulas share the hub, pitch^0.16 and (rev/s × D)^0.17 terms. The first scales
            // with D^1.9 × Hice^1.1; the second scales with D^3 and ignores thickness.
            if (wideChord)
            {
                Qimax = Qice0 * (1 - _iceCommonData.HubRatio) * Math.Pow(_iceCommonData.PitchRatio, 0.16) *
                Math.Pow((_iceCommonData.PropSpeedBollardConditon / 60.0) * _iceCommonData.PropellerDiameter, 0.17)
                    * Math.Pow(_iceCommonData.PropellerDiameter, 1.9) * Math.Pow(_iceCommonData.Hice_IceThickness, 1.1);

            }
            else
            {
                Qimax = Qice0 * (1 - _iceCommonData.HubRatio) * Math.Pow(_iceCommonData.PitchRatio, 0.16) *
                     Math.Pow((_iceCommonData.PropSpeedBollardConditon / 60.0) * _iceCommonData.PropellerDiameter, 0.17)
                     * Math.Pow(_iceCommonData.PropellerDiameter, 3.0);
            }
            // The harmonic methods read this value and multiply it by 1000 when storing
            // amplitudes.
            _iceCommonData.MaxPropellerIceTorque = Qimax;
        }

        /// <summary>
        /// Samples a single-blade torque pulse once per degree and adds one shifted copy per blade.
        /// It keeps the second revolution and projects it onto orders 0 to 4Z by a discrete Fourier
        /// sum. The peak torque, the sine array and the cosine array are each appended to their own
        /// list, so the three lists stay aligned call by call.
        /// </summary>
        public void IceExcitationHarmonicPerSpeed()
        {
            CalcualteMaxPropellerIceTorque();
            _iceCommonData.MaxPropellerIceTorqueList.Add(1000d * _iceCommonData.MaxPropellerIceTorque);
            // 720 entries hold two revolutions, so blade copies shifted forward still have a full
            // revolution in which every blade contributes.
            double[] iWaveFuncDeg = new double[720];
            // Rounds the pulse width to whole degrees for the loop count only; the pulse shape
            // uses the unrounded value. Case 3 writes twice this many entries, so twice the count
            // must fit in the array.
            int tmaxDeg = Convert.ToInt32(_iceCommonData.Alphai);
            // Cases 1, 2 and 4 place one pulse at the start. Case 3 adds an identical second pulse
            // right after the first. Any other pattern leaves the pulse all zero.
            if (_iceCommonData.IceExcitationPattern == "Case 1" ||
                _iceCommonData.IceExcitationPattern == "Case 2" ||
                _iceCommonData.IceExcitationPattern == "Case 4")
            {
                for (int i = 0; i < tmaxDeg; i++)
                {
                    iWaveFuncDeg[i] = SingleBladeIceImpact(i);
                }
            }
            else if (_iceCommonData.IceExcitationPattern == "Case 3")
            {
                for (int i = 0; i < tmaxDeg; i++)
                {
                    iWaveFuncDeg[i] = SingleBladeIceImpact(i);
                }
                for (int j = 0; j < tmaxDeg; j++)
                {
                    iWaveFuncDeg[j + tmaxDeg] = SingleBladeIceImpact(j);
                }
            }

            // Copies the first revolution over the second, replacing anything the pulse loops
            // wrote at index 360 or beyond; the array then repeats every 360 entries.
            for (int i = 0; i < 360; i++)
            {
                iWaveFuncDeg[i + 360] = iWaveFuncDeg[i];
            }

            // Z blade model 
            double[] iWaveFunc_Total = new double[720];
            // Blade j is delayed by j·360/Z degrees with integer division; Z = 4 gives 0, 90, 180
            // and 270. Samples before a blade's offset get nothing from that blade. For this
            // reason only indices 360–719, where every blade has started, are kept.
            for (int i = 0; i < 720; i++)
            {
                for (int j = 0; j < _iceCommonData.NoOfBlades; j++)
                {
                    if (i >= j * 360 / _iceCommonData.NoOfBlades)
                    {
                        iWaveFunc_Total[i] += iWaveFuncDeg[i - j * 360 / _iceCommonData.NoOfBlades];
                    }
                }
            }

            // Take the range between [360, 720]
            double[] iWaveFunc360 = new double[360];
            for (int i = 0; i < 360; i++)
            {
                iWaveFunc360[i] = iWaveFunc_Total[i + 360];
            }

            double[] harmSinAmp = new double[_iceCommonData.NoOfBlades * 4 + 1];
            double[] harmCosAmp = new double[_iceCommonData.NoOfBlades * 4 + 1];
            // Each order n correlates the revolution with n cycles of sine and cosine, with the
            // sine sum negated. Order 0 is scaled by 1000/360, giving the mean times 1000; higher
            // orders are scaled by 2000/360. So a pure cosine of amplitude A at order n gives a
            // cosine entry of 1000·A, since the squared cosine sums to 180.
            for (int nOrder = 0; nOrder <= _iceCommonData.NoOfBlades * 4; nOrder++)
            {
                double tmpSin = 0;
                double tmpCos = 0;
                for (int i = 0; i < 360; i++)
                {
                    tmpSin += -Math.Sin(2.0 * Math.PI * i * nOrder / 360.0) * iWaveFunc360[i];
                    tmpCos += Math.Cos(2.0 * Math.PI * i * nOrder / 360.0) * iWaveFunc360[i];
                }
                if (nOrder == 0)
                {
                    harmSinAmp[nOrder] = 1000.0 * tmpSin / 360.0;
                    harmCosAmp[nOrder] = 1000.0 * tmpCos / 360.0;
                }
                else
                {
                    harmSinAmp[nOrder] = 2000.0 * tmpSin / 360.0;
                    harmCosAmp[nOrder] = 2000.0 * tmpCos / 360.0;
                }
            }
            _iceCommonData.IceExcitationHarmonicSinPart.Add(harmSinAmp);
            _iceCommonData.IceExcitationHarmonicCosPart.Add(harmCosAmp);
        }

        /// <summary>
        /// Returns Cq·Qmax·sin(π·angle/Alphai); the degree conversion and the 180/Alphai factor
        /// reduce to that. Example: Alphai 90 gives zero at 0 and 90 degrees and a peak at 45.
        /// </summary>
        private double SingleBladeIceImpact(int angleDegree)
        {
            return _iceCommonData.Cq * _iceCommonData.MaxPropellerIceTorque * Math.Sin(angleDegree * Math.PI / 180.0 * 180.0 / _iceCommonData.Alphai);
        }

        /// <summary>
        /// Writes amplitudes straight from stored coefficients with no sampling. The order-0 cosine
        /// entry is 1000·Qmax·Cq0 and every order without a term stays 0. Each term puts cos(alpha)
        /// into the sine array and sin(alpha) into the cosine array. Results are appended to the
        /// same lists as the sampled method.
        /// </summary>
        public void IceExcitationHarmonicIACS()
        {
            CalcualteMaxPropellerIceTorque();
            _iceCommonData.MaxPropellerIceTorqueList.Add(1000d * _iceCommonData.MaxPropellerIceTorque);
            double[] harmSinAmp = new double[_iceCommonData.NoOfBlades * 4 + 1];
            double[] harmCosAmp = new double[_iceCommonData.NoOfBlades * 4 + 1];

            harmSinAmp[0] = 0;
            harmCosAmp[0] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq0;
            for (int i = 1; i <= _iceCommonData.NoOfBlades * 4; i++)
            {
                harmSinAmp[i] = 0;
                harmCosAmp[i] = 0;
                // Example with Z = 4: Case 3 fills orders 8 and 16, while other patterns fill
                // orders 4 and 8. All of these fit in the 17-entry arrays.
                if (_iceCommonData.IceExcitationPattern == "Case 3")
                {
                    if (i == 2 * _iceCommonData.NoOfBlades)
                    {
                        harmSinAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq1 * Math.Cos(_iceCommonData.Alpha1 * Math.PI / 180.0);
                        harmCosAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq1 * Math.Sin(_iceCommonData.Alpha1 * Math.PI / 180.0);
                    }
                    if (i == 4 * _iceCommonData.NoOfBlades)
                    {
                        harmSinAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq2 * Math.Cos(_iceCommonData.Alpha2 * Math.PI / 180.0);
                        harmCosAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq2 * Math.Sin(_iceCommonData.Alpha2 * Math.PI / 180.0);
                    }
                }
                else
                {
                    if (i == _iceCommonData.NoOfBlades)
                    {
                        harmSinAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq1 * Math.Cos(_iceCommonData.Alpha1 * Math.PI / 180.0);
                        harmCosAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq1 * Math.Sin(_iceCommonData.Alpha1 * Math.PI / 180.0);
                    }
                    if (i == 2 * _iceCommonData.NoOfBlades)
                    {
                        harmSinAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq2 * Math.Cos(_iceCommonData.Alpha2 * Math.PI / 180.0);
                        harmCosAmp[i] = 1000.0 * _iceCommonData.MaxPropellerIceTorque * _iceCommonData.Cq2 * Math.Sin(_iceCommonData.Alpha2 * Math.PI / 180.0);
                    }
                }
            }

            _iceCommonData.IceExcitationHarmonicSinPart.Add(harmSinAmp);
            _iceCommonData.IceExcitationHarmonicCosPart.Add(harmCosAmp);
        }
    }
}
