/*
 * Collects the results of one propeller blade calculation and holds the report documents that
 * describe them. The auto-properties are storage only: the solver writes them, and here only the
 * damage-ratio text reads them back. The expression-bodied members read the shared `_model` on
 * every get. Diameter, stresses and speeds turn null model quantities into 0. IceLoadNumber
 * answers, through Ice, become NaN when a NullReferenceException occurs. Ice values feed Fb, Ff
 * and Nice, and these feed the per-section chain Gamma → SigmaFl → Rho → SigmaFat → Sfatique.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Results of one blade calculation and the report documents. The solver fills the plain
    /// properties; the common ice class quantities (bollard condition, blade forces, ice load
    /// numbers and the fatigue check of the critical sections) are worked out from the model when
    /// read, so a fresh output of a model (as EstimateMeanStress makes) already has them.
    /// </summary>
    public class CalculationOutput
    {
        /// <summary>
        /// The only state the derived properties use; each get reads the model afresh, and nothing
        /// derived is cached in this class.
        /// </summary>
        private readonly DataModel _model;

        /// <summary>
        /// Only the model is captured here; the report documents come from their initializers and
        /// start empty, the numeric results start at 0, and the lists, strings and chart items
        /// start as null.
        /// </summary>
        public CalculationOutput(DataModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Every report section has its own FlowDocument, created with the output and never
        /// replaced because the properties have no setter; report writers append blocks to them.
        /// </summary>
        public FlowDocument RuleVersionDoc { get; } = new FlowDocument();

        public FlowDocument IntermediateCalcHeader { get; } = new FlowDocument();

        public FlowDocument IntermediateCalcDoc { get; } = new FlowDocument();

        public FlowDocument RequirementOutputHeader { get; } = new FlowDocument();

        public FlowDocument RequirementOutputDoc { get; } = new FlowDocument();

        public FlowDocument InputDataDoc { get; } = new FlowDocument();

        public FlowDocument WarningDoc { get; } = new FlowDocument();

        /// <summary>
        /// From here on the values are plain storage: nothing in this class computes or checks
        /// them, so each one holds whatever the solver last assigned, or 0.
        /// </summary>
        public double ThrustCoefficient { get; set; }
        public double MomentCoefficient { get; set; }
        public double MeanPitchRatio { get; set; }
        public double MtFactor { get; set; }
        public double AsternTorqueCoefficient { get; set; }
        public double AsternThrustCoefficient { get; set; }
        public double AsternRpm { get; set; }
        public double CriticalAsternRpm { get; set; }
        public double KfRoot { get; set; }
        public double Kf60 { get; set; }
        public double Kf80 { get; set; }
        public double KeRoot { get; set; }
        public double Ke60 { get; set; }
        public double Ke80 { get; set; }
        public double TetaRoot { get; set; }
        public double Teta60 { get; set; }
        public double Teta80 { get; set; }
        public double KbmRoot { get; set; }
        public double Kbm60 { get; set; }
        public double Kbm80 { get; set; }
        public double KmRoot { get; set; }
        public double Km60 { get; set; }
        public double Km80 { get; set; }
        public double ArRoot { get; set; }
        public double Ar60 { get; set; }
        public double Ar80 { get; set; }
        public double KskRoot { get; set; }
        public double Ksk60 { get; set; }
        public double Ksk80 { get; set; }
        public double KstrRoot { get; set; }
        public double Kstr60 { get; set; }
        public double Kstr80 { get; set; }
        public double KcorrRoot { get; set; }
        public double Kcorr60 { get; set; }
        public double Kcorr80 { get; set; }
        public double SigmamRoot { get; set; }
        public double Sigmam60 { get; set; }
        public double Sigmam80 { get; set; }
        public double KthickRoot { get; set; }
        public double Kthick60 { get; set; }
        public double Kthick80 { get; set; }
        public double Tcalc { get; set; }
        public double SRoot { get; set; }
        public double S60 { get; set; }
        public double S80 { get; set; }
        public double TreqRoot { get; set; }
        public double Treq60 { get; set; }
        public double Treq80 { get; set; }
        public double Tguide90 { get; set; }
        public double ActualThickness30R { get; set; }
        public double ActualThickness60R { get; set; }
        public double ActualThickness80R { get; set; }
        public double ActualThickness90R { get; set; }
        public double ScalcRoot { get; set; }
        public double Scalc60 { get; set; }
        public double Scalc80 { get; set; }
        public double Rf { get; set; }
        public double Srice25 { get; set; }
        public double Srice35 { get; set; }
        public double Dice25 { get; set; }
        public double Dice35 { get; set; }
        public double K125Ice { get; set; }
        public double K135Ice { get; set; }
        public double K425Ice { get; set; }
        public double K435Ice { get; set; }
        public double Fsk60 { get; set; }
        public double Tice25 { get; set; }
        public double ActualThickness25 { get; set; }
        public double Tice35 { get; set; }
        public double T35 { get; set; }
        public double Tice60 { get; set; }
        public double T60 { get; set; }
        public double Tice95 { get; set; }
        public double T95 { get; set; }
        public double Tedge { get; set; }
        public double AtAftBearing { get; set; }
        public double Rfreq { get; set; }
        public double Ticecalc { get; set; }
        public double CalculatedStressAmplitude25 { get; set; }
        public double CalculatedStressAmplitude60 { get; set; }
        public double CalculatedStressAmplitude80 { get; set; }
        public double CalculatedStressAmplitude90 { get; set; }
        public double AllowableStressAmplitude25 { get; set; }
        public double AllowableStressAmplitude60 { get; set; }
        public double AllowableStressAmplitude80 { get; set; }
        public double AllowableStressAmplitude90 { get; set; }
        public double ActualSafteyFactor25 { get; set; }
        public double ActualSafteyFactor60 { get; set; }
        public double ActualSafteyFactor80 { get; set; }
        public double ActualSafteyFactor90 { get; set; }
        public double KthickSec1HighCycle { get; set; }
        public double KthickSec2HighCycle { get; set; }
        public double KthickSec3HighCycle { get; set; }
        public double AllowableStressAmplitudeHighCycleRootSec { get; set; }
        public double AllowableStressAmplitudeHighCycleSec1 { get; set; }
        public double AllowableStressAmplitudeHighCycleSec2 { get; set; }
        public double AllowableStressAmplitudeHighCycleSec3 { get; set; }
        public double ActualSafteyFactorRootHighCycleSec { get; set; }
        public double ActualSafteyFactorHighCycleSec1 { get; set; }
        public double ActualSafteyFactorHighCycleSec2 { get; set; }
        public double ActualSafteyFactorHighCycleSec3 { get; set; }
        public double KthickSec1LowCycle { get; set; }
        public double KthickSec2LowCycle { get; set; }
        public double KthickSec3LowCycle { get; set; }
        public double AllowablePeakStressLowCycleSec1 { get; set; }
        public double AllowablePeakStressLowCycleSec2 { get; set; }
        public double AllowablePeakStressLowCycleSec3 { get; set; }
        public double ActualSafteyFactorLowCycleSec1 { get; set; }
        public double ActualSafteyFactorLowCycleSec2 { get; set; }
        public double ActualSafteyFactorLowCycleSec3 { get; set; }
        public double PitchAngleAtRoot { get; set; }
        public double RadialLocationOfResultingLoad { get; set; }
        public double BendingMomentDueToThrustAtRoot { get; set; }
        public double BendingMomentDueToTorqueAtRoot { get; set; }
        public double MaxStressInRootSection { get; set; }
        public double MaxAllowableStressInRootSection { get; set; }
        public double ThicknessCorrectionFactorAtRoot { get; set; }
        public double ThicknessCorrectionFactorAt60R { get; set; }
        public double MinimumSafetyFactor { get; set; }
        public double CalculatedSafetyFactor { get; set; }
        public double RequiredProfileThicknessRoot { get; set; }
        public double RequiredProfileThickness60 { get; set; }
        public double ActualProfileThicknessRoot { get; set; }
        public double ActualProfileThickness60 { get; set; }
        public double RequiredFilletRadiusSingleRadiusAtRoot { get; set; }
        public double ActualFilletRadiusSingleRadiusAtRoot { get; set; }
        public double Threst { get; set; }
        public double H07est { get; set; }

        /// <summary>
        /// Fatigue results of section 1; the Sec2 and Sec3 groups below have the same shape, and
        /// the lists stay null until the solver assigns them.
        /// </summary>
        public double DamageRatioSec1 { get; set; }
        public string CriterionFatigueSec1 { get; set; }
        public double SNcurveParameterA1Sec1 { get; set; }
        public double SNcurveParameterA2Sec1 { get; set; }
        public List<double> XaxesPointsSec1 { get; set; }
        public List<double> YaxesAllowableIceStressAmplitudeSec1 { get; set; }
        public List<double> YaxesActualIceStressAmplitudeSec1 { get; set; }
        public ChartDataItem IceChartResultSec1 { get; set; }

        public double DamageRatioSec2 { get; set; }
        public string CriterionFatigueSec2 { get; set; }
        public double SNcurveParameterA1Sec2 { get; set; }
        public double SNcurveParameterA2Sec2 { get; set; }
        public List<double> XaxesPointsSec2 { get; set; }
        public List<double> YaxesAllowableIceStressAmplitudeSec2 { get; set; }
        public List<double> YaxesActualIceStressAmplitudeSec2 { get; set; }
        public ChartDataItem IceChartResultSec2 { get; set; }

        public double DamageRatioSec3 { get; set; }
        public string CriterionFatigueSec3 { get; set; }
        public double SNcurveParameterA1Sec3 { get; set; }
        public double SNcurveParameterA2Sec3 { get; set; }
        public List<double> XaxesPointsSec3 { get; set; }
        public List<double> YaxesAllowableIceStressAmplitudeSec3 { get; set; }
        public List<double> YaxesActualIceStressAmplitudeSec3 { get; set; }
        public ChartDataItem IceChartResultSec3 { get; set; }

        public double SigmaAmaxSec1 => _model.StressAmaxSec1;
        public double SigmaAmaxSec2 => _model.StressAmaxSec2;
        public double SigmaAmaxSec3 => _model.StressAmaxSec3;

        /// <summary>
        /// The user-entered mean stress is used only when the method is UserSpecify; every other
        /// method takes the model's calculated mean stress.
        /// </summary>
        public double StressMeanSec1 => _model.EstimateMeanStressMethod == EstimateMeanStressMethodEnum.UserSpecify ? _model.StressMeanSec1 : _model.CalMeanStressSec1;
        public double StressMeanSec2 => _model.EstimateMeanStressMethod == EstimateMeanStressMethodEnum.UserSpecify ? _model.StressMeanSec2 : _model.CalMeanStressSec2;
        public double StressMeanSec3 => _model.EstimateMeanStressMethod == EstimateMeanStressMethodEnum.UserSpecify ? _model.StressMeanSec3 : _model.CalMeanStressSec3;

        /// <summary>
        /// Each section's worst-case equivalent stress from the model, the same value the SfMax
        /// properties divide by.
        /// </summary>
        public double SigmaMaxCalSec1 => _model.StressStSec1;
        public double SigmaMaxCalSec2 => _model.StressStSec2;
        public double SigmaMaxCalSec3 => _model.StressStSec3;

        /// <summary>
        /// Safety factor against the maximum stress, SigmaRef over the section stress; with yield
        /// 500 and tensile 600 MPa SigmaRef is 540, so a stress of 270 MPa gives 2.0. A zero stress
        /// gives infinity, not an exception.
        /// </summary>
        public double SfMaxSec1 => SigmaRef / _model.StressStSec1;
        public double SfMaxSec2 => SigmaRef / _model.StressStSec2;
        public double SfMaxSec3 => SigmaRef / _model.StressStSec3;

        /// <summary>
        /// Fatigue limit of a section: the reduction product times SigmaE8, e.g. Gamma 0.5 and
        /// SigmaE8 80 MPa give 40 MPa. SigmaE8Str below is built from the same expression, so the
        /// two are always equal.
        /// </summary>
        public double SigmaFlSec1 => Gamma(1) * SigmaE8;
        public double SigmaFlSec2 => Gamma(2) * SigmaE8;
        public double SigmaFlSec3 => Gamma(3) * SigmaE8;

        public double SigmaE8StrSec1 => Gamma(1) * SigmaE8;
        public double SigmaE8StrSec2 => Gamma(2) * SigmaE8;
        public double SigmaE8StrSec3 => Gamma(3) * SigmaE8;

        /// <summary>
        /// The same reduction product applied to the table's 1E7-cycle strength; unlike SigmaE8, no
        /// user-entered value overrides it.
        /// </summary>
        public double SigmaE7StrSec1 => Gamma(1) * MaterialStructure.GetFatigueStrengthE7(Material);
        public double SigmaE7StrSec2 => Gamma(2) * MaterialStructure.GetFatigueStrengthE7(Material);
        public double SigmaE7StrSec3 => Gamma(3) * MaterialStructure.GetFatigueStrengthE7(Material);

        /// <summary>
        /// Each read recomputes Rho, which reads Nice and so builds a new IceLoadNumber every time.
        /// </summary>
        public double RhoSec1 => Rho(1);
        public double RhoSec2 => Rho(2);
        public double RhoSec3 => Rho(3);

        /// <summary>
        /// Fatigue stress amplitude: the distribution factor times the section's maximum amplitude.
        /// </summary>
        public double SigmaFatSec1 => RhoSec1 * SigmaAmaxSec1;
        public double SigmaFatSec2 => RhoSec2 * SigmaAmaxSec2;
        public double SigmaFatSec3 => RhoSec3 * SigmaAmaxSec3;

        /// <summary>
        /// A zero denominator here yields infinity or NaN, never an exception.
        /// </summary>
        public double SfatiqueSec1 => SigmaFlSec1 / SigmaFatSec1;
        public double SfatiqueSec2 => SigmaFlSec2 / SigmaFatSec2;
        public double SfatiqueSec3 => SigmaFlSec3 / SigmaFatSec3;

        /// <summary>
        /// A ratio still at its default 0 prints as 0.000; only NaN prints "-".
        /// </summary>
        public string DamageRatioFacadeSec1 => DamageRatioFacade(DamageRatioSec1);
        public string DamageRatioFacadeSec2 => DamageRatioFacade(DamageRatioSec2);
        public string DamageRatioFacadeSec3 => DamageRatioFacade(DamageRatioSec3);
        /// <summary>
        /// MaterialStructure is indexed one above the enum's numeric value, so the first enum
        /// member maps to 1.
        /// </summary>
        private int Material => (int)_model.MaterialProperty + 1;

        /// <summary>
        /// Diameter in metres, or 0 when unset; the force formulas then run with a zero diameter
        /// instead of failing.
        /// </summary>
        private double D => _model.PropellerDiameter == null ? 0 : _model.PropellerDiameter / Length.Meter;

        /// <summary>
        /// Converts a stress to MPa; an unset strength reads as 0, so it lowers SigmaRef and
        /// SigmaRef2 rather than throwing.
        /// </summary>
        private double Mpa(ForcePerUnitArea stress) => stress == null ? 0 : stress / ForcePerUnitArea.Megapascal;

        /// <summary>
        /// Propeller speed at bollard condition in rev/s: 85 % of the MCR speed for fixed pitch
        /// propellers, the MCR speed for controllable pitch.
        /// </summary>
        public double Nbollard => _model.PropellerSpeed == null ? 0 : (_model.IsFixedPropeller ? 0.85 : 1) * (_model.PropellerSpeed / RotationalSpeed.rpm) / 60;

        /// <summary>
        /// Bollard thrust in kN when not known: 1.25 T for open and 1.1 T for ducted propellers.
        /// </summary>
        public double ThoIce => _model.MeanPropellerThrustAtMcr == null ? 0 : (_model.IsOpenPropeller ? 1.25 : 1.1) * (_model.MeanPropellerThrustAtMcr / Force.Kilonewton);

        /// <summary>
        /// Each ice value builds a new IceLoadNumber from the model and asks one question; a NaN
        /// from Ice spreads into Fb, Ff, Immersionf and everything built on them.
        /// </summary>
        public double Hice => Ice(i => i.DetermineIceThickness());

        public double Sice => Ice(i => i.DerermineIceStrengthIndex());

        public double K1 => Ice(i => i.DetermineK1());

        public double PreK3 => Ice(i => i.DetermineK3());

        public double Ksub => Ice(i => i.DetermineK4());

        /// <summary>
        /// Nclass and Nice are separate calls; within this class only Nice feeds the fatigue
        /// formulas.
        /// </summary>
        public double Nclass => Ice(i => i.DerermineReferenceIceNumbers());

        /// <summary>
        /// Nice enters SigmaExpCal and Rho through log10, so a value of 1 makes those terms 0, and
        /// a value of 0 or less gives infinity or NaN.
        /// </summary>
        public double Nice => Ice(i => i.CalculateIceLoadNumber());

        /// <summary>
        /// Immersion of the blade tip below the ice: (h0 - Hice) / (D/2) - 1.
        /// </summary>
        public double Immersionf => _model.DepthOfProCenterline == null ? double.NaN : (_model.DepthOfProCenterline / Length.Meter - Hice) / (D / 2) - 1;

        /// <summary>
        /// Maximum backward blade force in kN. Small propellers (D up to the limit the ice thickness
        /// sets) take the D² form, larger ones the ice thickness form; 10 % more for stern first
        /// operation and polar icebreakers.
        /// </summary>
        public double Fb
        {
            get
            {
                // Hice is read into a local once, because every read builds a new IceLoadNumber.
                double hice = Hice, z = _model.NumberOfBlades;
                // Shared factor of all four forms: Sice (Nbollard D)^0.7 (Ear/z)^0.3. Because z is
                // a double, the division by the blade count is never integer division.
                double load = Sice * Math.Pow(Nbollard * D, 0.7) * Math.Pow(_model.Ear / z, 0.3);
                // Worked case for an open propeller with Hice 1.5 m: 1.5^1.4 ≈ 1.76, so the limit
                // is 0.85 × 1.76 ≈ 1.50 m. A 1.2 m propeller takes 27 load D², and a 4 m one takes
                // 23 load D Hice^1.4. Ducted propellers switch instead at 4 Hice, e.g. 6 m.
                double fb = _model.IsOpenPropeller
                    ? (D <= 0.85 * Math.Pow(hice, 1.4) ? 27 * load * D * D : 23 * load * D * Math.Pow(hice, 1.4))
                    : (D <= 4 * hice ? 9.5 * load * D * D : 66 * load * Math.Pow(D, 0.6) * Math.Pow(hice, 1.4));
                // The location is read from the enum that matches the class family: the polar one
                // for polar classes, the Baltic one for all others.
                bool dav = _model.IsPolarIceClass ? _model.PropellerLocation == PropellerLocationEnum.SternFirstOperation
                                                  : _model.PropellerLocationBaltic == PropellerLocationBalticEnum.SternFirstOperation;
                // The 10 % increase is applied once, even when both the stern-first and the polar
                // icebreaker conditions hold.
                return dav || (_model.IsPolarIceClass && _model.IsIceBreaker) ? 1.1 * fb : fb;
            }
        }

        /// <summary>
        /// Maximum forward blade force in kN; the limit diameter is 2 Hice / (1 - d/D).
        /// </summary>
        public double Ff
        {
            get
            {
                // Hub diameter in metres, 0 when unset, which makes the limit diameter simply 2
                // Hice.
                double hub = _model.HubDiameter == null ? 0 : _model.HubDiameter / Length.Meter;
                double ear = _model.Ear / _model.NumberOfBlades;
                // Example with Hice 1.5 m and hub 1 m: at D 4 m, 1 - 0.25 = 0.75 and the limit is
                // 2 / 0.75 × 1.5 = 4 m, so the D² form applies. At D 5 m the limit drops to 3.75 m
                // and the second form applies.
                return D <= 2 / (1 - hub / D) * Hice ? 250 * ear * D * D : 500 * ear * D / (1 - hub / D) * Hice;
            }
        }

        /// <summary>
        /// Load cases 2, 4 and 5: half the backward force at the tip, half the forward force at the
        /// tip, and half the larger of the two at the trailing edge.
        /// </summary>
        public double Fbt => 0.5 * Fb;

        /// <summary>
        /// Fft and Fte recompute Ff, and with it Hice, on every read.
        /// </summary>
        public double Fft => 0.5 * Ff;

        /// <summary>
        /// Load case 5 takes the larger force, so it matches whichever of Fbt and Fft is larger.
        /// </summary>
        public double Fte => 0.5 * Math.Max(Fb, Ff);

        /// <summary>
        /// Mix of yield and tensile strength in MPa: 500 and 600 give 0.6 × 500 + 0.4 × 600 = 540.
        /// SigmaRef2 then takes min(0.7 × 600 = 420, 540) = 420.
        /// </summary>
        private double SigmaRef => 0.6 * Mpa(_model.MinimumSpecifiedYieldStrength) + 0.4 * Mpa(_model.MinimumSpecifiedTensileStrength);

        /// <summary>
        /// Reference stress for the blade scantlings: the lower of 0.7 σu and 0.6 σ0.2 + 0.4 σu.
        /// </summary>
        public double SigmaRef2 => Math.Min(0.7 * Mpa(_model.MinimumSpecifiedTensileStrength), SigmaRef);

        /// <summary>
        /// Required safety factor against the extreme ice loads: 1.5 for polar classes under the
        /// 1996 rules, 1.3 otherwise (as the report states).
        /// </summary>
        public double SfExtreme => (int)_model.RuleVersion <= (int)IceRuleYearVersionEnum.FSICR_1996 && _model.IsPolarIceClass ? 1.5 : 1.3;

        /// <summary>
        /// Permissible maximum stress: 540 MPa / 1.3 ≈ 415 MPa, or 360 MPa when the factor is 1.5.
        /// </summary>
        public double SigmaMaxPerm => SigmaRef / SfExtreme;

        /// <summary>
        /// Shape factor of the Weibull ice load spectrum: 0.75 for open, 1 for ducted propellers.
        /// </summary>
        public double WeibulFactor => _model.IsOpenPropeller ? 0.75 : 1;

        /// <summary>
        /// Mean fatigue strength of the blade material at 1E8 cycles: the given value, else the
        /// material table's.
        /// </summary>
        public double SigmaE8 => _model.SigmaFatE8 != null ? Mpa(_model.SigmaFatE8)
            : _model.IsPolarIceClass ? MaterialStructure.GetFatigueStrengthE8Polar(Material, _model.RuleVersion)
            : MaterialStructure.GetFatigueStrengthE8Baltic(Material, _model.RuleVersion);

        /// <summary>
        /// Fatigue strength the blade needs no fatigue analysis above: B1 σref2^B2 log(Nice)^B3
        /// (IACS ice class criteria, open and ducted coefficients).
        /// </summary>
        public double SigmaExpCal => _model.IsOpenPropeller
            ? 0.00328 * Math.Pow(SigmaRef2, 1.0076) * Math.Pow(Math.Log10(Nice), 2.101)
            : 0.00223 * Math.Pow(SigmaRef2, 1.0071) * Math.Pow(Math.Log10(Nice), 2.471);

        /// <summary>
        /// Product of the reduction factors of one section (scatter, size, variable amplitude and
        /// mean stress).
        /// </summary>
        private double Gamma(int sec)
        {
            // Any section number other than 1 or 2 takes the section 3 factors; four factors of
            // 0.9 multiply to about 0.66.
            switch (sec)
            {
                case 1: return _model.GammaE1applSec1 * _model.GammaE2applSec1 * _model.GammaVSec1 * _model.GammaMSec1;
                case 2: return _model.GammaE1applSec2 * _model.GammaE2applSec2 * _model.GammaVSec2 * _model.GammaMSec2;
                default: return _model.GammaE1applSec3 * _model.GammaE2applSec3 * _model.GammaVSec3 * _model.GammaMSec3;
            }
        }

        /// <summary>
        /// Ice load distribution factor of a section: C1 (σice/σfl)^C2 (σfl/σref2)^C3 log(Nice)^C4.
        /// </summary>
        private double Rho(int sec)
        {
            // Same 1 / 2 / otherwise selection as Gamma, so any other section number means section
            // 3.
            double amax = sec == 1 ? SigmaAmaxSec1 : sec == 2 ? SigmaAmaxSec2 : SigmaAmaxSec3;
            double fl = sec == 1 ? SigmaFlSec1 : sec == 2 ? SigmaFlSec2 : SigmaFlSec3;
            // Open and ducted propellers use separate coefficient sets; a zero fatigue limit makes
            // the ratios infinite or NaN.
            return _model.IsOpenPropeller
                ? 0.000747 * Math.Pow(amax / fl, 0.0645) * Math.Pow(fl / SigmaRef2, -0.0565) * Math.Pow(Math.Log10(Nice), 2.22)
                : 0.000534 * Math.Pow(amax / fl, 0.0533) * Math.Pow(fl / SigmaRef2, -0.0459) * Math.Pow(Math.Log10(Nice), 2.584);
        }

        /// <summary>
        /// The damage solver's -1000 marks an amplitude below the fatigue strength: no damage.
        /// </summary>
        private static string DamageRatioFacade(double ratio)
        {
            // NaN prints "-". A value within 1E-6 of -1000 prints "0". Anything else gets three
            // decimals in the current culture, e.g. 0.12345 prints as 0.123.
            return double.IsNaN(ratio) ? "-" : Math.Abs(ratio + 1000) < 0.000001 ? "0" : ratio.ToString("F3");
        }

        /// <summary>
        /// Only a NullReferenceException becomes NaN; any other exception from IceLoadNumber
        /// reaches the caller, and a new instance is built on each call.
        /// </summary>
        private double Ice(Func<IceLoadNumber, double> value)
        {
            try
            {
                return value(new IceLoadNumber(_model));
            }
            catch (NullReferenceException)
            {
                return double.NaN;
            }
        }
    }
}
