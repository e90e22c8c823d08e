/*
 * Holds the crank pin inputs of a partial data model: geometry, material strengths, roughness and
 * stresses taken from FEM. Several setters copy their value into FatigueModelCrPin as plain
 * numbers (millimetres, μm, N/mm²) and keep its Beta in step with diameter and height.
 * TypeOfCrankPin, PhiMcr and PhiMech work out the ice angles PhiIceMax and PhiIceDyn from PhiMcr,
 * Hmcr70, PropellerDiameter and IsReliefValveForExternalLoad, so those inputs should be set first.
 * Most derived updates are skipped while ObjectXMLSerializerHelper.IsSerializing is true, and most
 * setters ignore null and raise TabCrankPinCircleColor or an Enable flag so the view can refresh.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Core;
using System.Xaml;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Win;
using System.Windows;
using GALDALOR.NMCP.Common.Unit;
using System.Linq.Expressions;
using MathNet.Numerics.LinearAlgebra;


namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        #region Crank pin
        /// <summary>
        /// Changing the crank pin type recalculates both ice angles right away. The setter has no
        /// equality check, so assigning the same type again also reruns the calculation.
        /// </summary>
        [ParameterDescription(DisplayName = "Type of crank pin")]
        public TypeOfCrankPinEnum TypeOfCrankPin
        {
            get { return _typeOfCrankPin; }
            set
            {
                _typeOfCrankPin = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // tanAlphaMcr is Hmcr70 divided by the circumference at 0.7 of the propeller
                    // diameter, with both lengths in metres. Example: Hmcr70 = 2 m and diameter 4
                    // m give 2 / (π·0.7·4) ≈ 0.2274.
                    double tanAlphaMcr = Hmcr70.ConvertTo(Length.Meter) / (Math.PI * 0.7 * PropellerDiameter.ConvertTo(Length.Meter));
                    switch (_typeOfCrankPin)
                    {
                        case TypeOfCrankPinEnum.FixedInCrankDisk:
                            // With a relief valve for external load, the maximum ice angle follows
                            // the mechanical stop angle, and the PhiMech setter keeps it in step
                            // from then on.
                            if (IsReliefValveForExternalLoad)
                            {
                                this.SetProperty(() => PhiIceMax, PhiMech);
                            }
                            else
                            {
                                // PhiIceMax is PhiMcr less atan(tanAlphaMcr) −
                                // atan(0.7·tanAlphaMcr). With tanAlphaMcr ≈ 0.2274 that is 12.81°
                                // − 9.05° ≈ 3.76°, so PhiMcr = 20° gives PhiIceMax ≈ 16.24°.
                                this.SetProperty(() => PhiIceMax, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                   (Math.Atan(0.7 * tanAlphaMcr) * Angle.Radian)));
                            }

                            // The dynamic ice angle uses the factor 0.6 in both the relief-valve
                            // case and the plain case. With tanAlphaMcr ≈ 0.2274, 12.81° − 7.77° ≈
                            // 5.04°, so PhiMcr = 20° gives about 14.96°.
                            this.SetProperty(() => PhiIceDyn, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                (Math.Atan(0.6 * tanAlphaMcr) * Angle.Radian)));
                            break;
                        default:
                            // Any type other than FixedInCrankDisk sets PhiIceMax to zero, and
                            // PhiMcr's setter leaves it alone for those types.
                            this.SetProperty(() => PhiIceMax, 0.0 * Angle.Radian);
                            // Uses the factor 0.4 here. With tanAlphaMcr ≈ 0.2274, 12.81° − 5.20°
                            // ≈ 7.61°, so PhiMcr = 20° gives PhiIceDyn ≈ 12.39°.
                            this.SetProperty(() => PhiIceDyn, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                (Math.Atan(0.4 * tanAlphaMcr) * Angle.Radian)));
                            break;
                    }
                }
            }
        }
        [ParameterDescription(DisplayName = "Crank pin position")]
        public CrankPinPositionEnum CrankPinPosition { get; set; }

        /// <summary>
        /// The diameter is passed to FatigueModelCrPin.T in millimetres and, together with Hcrp,
        /// sets the fatigue model's Beta. Dependent parameters and the tab colour are refreshed on
        /// every assignment, even an unchanged one.
        /// </summary>
        [ParameterDescription(DisplayName = "Diameter", Symbol = "D<sub>crp</sub>", StringFormat = "{0:F1}")]
        public Length Dcrp
        {
            get
            {
                return (_diaCrankPin);
            }
            set
            {
                // A null assignment is dropped, so the old diameter and fatigue inputs stay as
                // they were.
                if (value == null)
                {
                    return;
                }
                if (_diaCrankPin != value)
                {
                    _diaCrankPin = value;
                    // T is updated even during serialization. Only the Beta recalculation below is
                    // held back then.
                    FatigueModelCrPin.T = _diaCrankPin.ConvertTo(Length.Millimeter);
                    // Both lengths must be positive so the ratio is defined and not zero.
                    // Otherwise Beta keeps its earlier value.
                    if (!ObjectXMLSerializerHelper.IsSerializing && Hcrp.Amount > 0 && _diaCrankPin.Amount > 0)
                    {
                        // Beta = 0.7 + 0.4·H/D. Example: D = 100 mm and H = 50 mm give 0.7 + 0.4 /
                        // 2 = 0.9.
                        FatigueModelCrPin.Beta = 0.7 + (0.4 / (_diaCrankPin.ConvertTo(Length.Millimeter) / Hcrp.ConvertTo(Length.Millimeter)));
                        OnPropertyChanged(() => FatigueModelCrPin.Beta);
                    }
                }
                // Hcrp, Rfcrp and Bgb are refreshed after the diameter changes, whether or not
                // Beta was recalculated.
                RefreshParameter(() => Hcrp);
                RefreshParameter(() => Rfcrp);
                RefreshParameter(() => Bgb);
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// The height is copied into Hrw and Hgb and recalculates the fatigue model's Beta with the
        /// current diameter. Derived updates are skipped while serializing.
        /// </summary>
        [ParameterDescription(DisplayName = "Height", Symbol = "H<sub>crp</sub>")]
        public Length Hcrp
        {
            get
            {
                return (_heightOfCrankPin);
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (_heightOfCrankPin != value)
                {
                    _heightOfCrankPin = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Hrw and Hgb are overwritten with the crank pin height whenever it
                        // changes outside serialization, so edits made to them earlier are lost.
                        this.SetProperty(() => Hrw, _heightOfCrankPin);
                        this.SetProperty(() => Hgb, _heightOfCrankPin);
                        // Same guard and formula as in Dcrp. Here the Beta notification below is
                        // raised even when this guard skips the recalculation.
                        if (Dcrp.Amount > 0 && _heightOfCrankPin.Amount > 0)
                        {
                            FatigueModelCrPin.Beta = 0.7 + (0.4 / (Dcrp.ConvertTo(Length.Millimeter) / _heightOfCrankPin.ConvertTo(Length.Millimeter)));
                        }
                        OnPropertyChanged(() => FatigueModelCrPin.Beta);
                    }
                }
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// Setting this to true outside serialization resets the static crank pin inputs to fixed
        /// defaults. Setting it to false keeps their current values. EnableOptInputCrankPinStatic
        /// is notified in both cases.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValueCrankPin
        {
            get
            {
                return _useDefaultValueCrankPin;
            }
            set
            {
                _useDefaultValueCrankPin = value;
                if (_useDefaultValueCrankPin && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    // The defaults are HcrpRel 0.5 (the middle of its declared range of 0.25 to
                    // 0.75), BetaCr 2.0 (inside 1.0 to 3.0) and PhiSs 0°.
                    this.SetProperty(() => HcrpRel, 0.5);
                    this.SetProperty(() => BetaCr, 2.0);
                    this.SetProperty(() => PhiSs, 0.0 * Angle.Degree);
                }
                OnPropertyChanged(() => EnableOptInputCrankPinStatic);
            }
        }
        /// <summary>
        /// A plain auto-property, so it raises no notification and has no side effects of its own.
        /// </summary>
        [ParameterDescription(DisplayName = "Relative attack height for crank pin load", Symbol = "HcrpRel", Unit = "-")]
        [QuantityRangeValue(0.25, 0.75, "HcrpRel", "F3")]
        public double HcrpRel { get; set; }

        /// <summary>
        /// Only stored and used for the tab colour. Unlike the fillet radius and the diameter, it
        /// is not passed to FatigueModelCrPin, and it has no equality check.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin radius", Symbol = "R<sub>crp</sub>")]
        public Length Rcrp
        {
            get
            {
                return _radiusCrankpin;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _radiusCrankpin = value;
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// The roughness is a plain number in micrometres, passed to FatigueModelCrPin.Ra without
        /// conversion. Being a double, it has no null check.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface roughness in fillet", Symbol = "Ra<sub>crp</sub>", Unit = "μm")]
        [QuantityRangeValue(0.8, 20.0, "Racrp", "F3")]
        public double Racrp
        {
            get
            {
                return _surfaceRoushnessCrp;
            }
            set
            {
                _surfaceRoushnessCrp = value;
                FatigueModelCrPin.Ra = _surfaceRoushnessCrp;
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }

        /// <summary>
        /// The fillet radius is passed to FatigueModelCrPin.R in millimetres. Dcrp also refreshes
        /// this parameter whenever the diameter is assigned.
        /// </summary>
        [ParameterDescription(DisplayName = "Fillet radius", Symbol = "Rf<sub>crp</sub>")]
        public Length Rfcrp
        {
            get
            {
                return _filletRadiusCrankPin;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _filletRadiusCrankPin = value;
                FatigueModelCrPin.R = _filletRadiusCrankPin.ConvertTo(Length.Millimeter);
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// A plain value with no side effects. It is overwritten with 2.0 when
        /// UseDefaultValueCrankPin is switched on.
        /// </summary>
        [ParameterDescription(DisplayName = "Pressure concentration factor (static pressure)", Symbol = "βcr", Unit = "-")]
        [QuantityRangeValue(1.0, 3.0, "βcr", "F3")]
        public double BetaCr { get; set; }
        /// <summary>
        /// Changing the MCR angle recalculates the ice angles with the same formulas as
        /// TypeOfCrankPin. The recalculation runs only for a new value and only outside
        /// serialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin angle at MCR", Symbol = "φ<sub>MCR</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "60.0 deg", "deg", "φMCR", "F3")]
        public Angle PhiMcr
        {
            get
            {
                return _crankPinAngleMCR;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (_crankPinAngleMCR != value)
                {
                    _crankPinAngleMCR = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Same tanAlphaMcr as in TypeOfCrankPin, so Hmcr70 and PropellerDiameter
                        // must already hold their final values.
                        double tanAlphaMcr = Hmcr70.ConvertTo(Length.Meter) / (Math.PI * 0.7 * PropellerDiameter.ConvertTo(Length.Meter));

                        switch (TypeOfCrankPin)
                        {
                            case TypeOfCrankPinEnum.FixedInCrankDisk:
                                // With a relief valve, PhiIceMax stays tied to PhiMech and does
                                // not depend on PhiMcr.
                                if (!IsReliefValveForExternalLoad)
                                {
                                    // PhiMcr here already returns the new value, because the field
                                    // was assigned above.
                                    this.SetProperty(() => PhiIceMax, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                       (Math.Atan(0.7 * tanAlphaMcr) * Angle.Radian)));
                                }
                                this.SetProperty(() => PhiIceDyn, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                    (Math.Atan(0.6 * tanAlphaMcr) * Angle.Radian)));
                                break;
                            // For the other crank pin types only the dynamic angle follows PhiMcr.
                            // PhiIceMax is not touched here.
                            default:
                                this.SetProperty(() => PhiIceDyn, PhiMcr - (Math.Atan(tanAlphaMcr) * Angle.Radian -
                                    (Math.Atan(0.4 * tanAlphaMcr) * Angle.Radian)));
                                break;

                        }
                    }
                }
                OnPropertyChanged(() => TabCrankPinCircleColor);

            }
        }

        /// <summary>
        /// A plain auto-property with no side effects. It is reset to 0° by
        /// UseDefaultValueCrankPin.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin angle corresponding to maximum servo pressure      ", Symbol = "φ<sub>ss</sub>")]
        public Angle PhiSs { get; set; }

        /// <summary>
        /// Holds the mechanical stop angle. For a pin fixed in the crank disk with a relief valve
        /// for external load, it also drives PhiIceMax.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin angle at mechanical stop      ", Symbol = "φ<sub>Mech</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "70.0 deg", "deg", "φMech", "F3")]
        public Angle PhiMech
        {
            get
            {
                return _crankPinAngleMechanicalStop;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (_crankPinAngleMechanicalStop != value)
                {
                    _crankPinAngleMechanicalStop = value;
                    // Unlike the other angle setters, this check does not look at IsSerializing,
                    // so PhiIceMax follows PhiMech even during serialization.
                    if (TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk && IsReliefValveForExternalLoad)
                    {
                        this.SetProperty(() => PhiIceMax, _crankPinAngleMechanicalStop);
                    }
                }
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }

        /// <summary>
        /// The yield strength is passed to FatigueModelCrPin.SigmaY in N/mm². A null value is
        /// ignored.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_crp</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_crp", "F3")]
        public VibratoryStress SigmaYCrp
        {
            get
            {
                return _yieldStrCrankPin;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _yieldStrCrankPin = value;
                FatigueModelCrPin.SigmaY = _yieldStrCrankPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// The tensile strength is passed to FatigueModelCrPin.SigmaU in N/mm². A null value is
        /// ignored.
        /// </summary>
        [ParameterDescription(DisplayName = "Tensile strength", Symbol = "σ<sub>u_crp</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σu_crp", "F3")]
        public VibratoryStress SigmaUCrp
        {
            get
            {
                return _tensileStrCrankPin;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _tensileStrCrankPin = value;
                FatigueModelCrPin.SigmaU = _tensileStrCrankPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabCrankPinCircleColor);
            }
        }
        /// <summary>
        /// Each of these FEM switches stores its flag and raises its matching Enalbe…Crp property,
        /// so the view can enable or disable the related stress inputs.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for Dynamic Blade Loads", BooleanDisplayName = "UseStressFemDyn")]
        public bool UseStressFromFemForDynamicBladeLoadsCrp
        {
            get
            {
                return _useStressFromFemForDynamicBladeLoadsCrp;
            }
            set
            {
                _useStressFromFemForDynamicBladeLoadsCrp = value;
                OnPropertyChanged(() => EnalbeStressFemDynCrp);
            }
        }
        [ParameterDescription(DisplayName = "Use Stress from FEM for pitch adjustments", BooleanDisplayName = "UseStressFemPitch")]
        public bool UseStressFromFemForPitchAdjustmentsCrp
        {
            get
            {
                return _useStressFromFemForPitchAdjustmentsCrp;
            }
            set
            {
                _useStressFromFemForPitchAdjustmentsCrp = value;
                OnPropertyChanged(() => EnalbeStressFemPitchCrp);
            }
        }
        [ParameterDescription(DisplayName = "Use Stress from FEM for start/stop", BooleanDisplayName = "UseStressFemSs")]
        public bool UseStressFromFemForStartStopCrp
        {
            get
            {
                return _useStressFromFemForStartStopCrp;
            }
            set
            {
                _useStressFromFemForStartStopCrp = value;
                OnPropertyChanged(() => EnalbeStressFemSsCrp);
            }
        }
        [ParameterDescription(DisplayName = "Use Stress from FEM for ice class load", BooleanDisplayName = "UseStressFemIce")]
        public bool UseStressFromFemForIceClassLoadCrp
        {
            get
            {
                return _useStressFromFemForIceClassLoadCrp;
            }
            set
            {
                _useStressFromFemForIceClassLoadCrp = value;
                OnPropertyChanged(() => EnalbeStressFemIceCrp);
            }
        }
        /// <summary>
        /// The FEM stresses are plain doubles in N/mm². Each setter stores the value first and then
        /// asks FatigueModelCrPin to check it for negative values under the given name, so the
        /// field holds the value whatever the check does.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_crp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpDynCrpFem
        {
            get
            {
                return _localStressAmplitudeDynCrp;
            }
            set
            {
                _localStressAmplitudeDynCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("LocalStressAmpDynCrpFem", value);
            }
        }
        /// <summary>
        /// Nominal stress amplitude for dynamic blade loads. It is stored and checked the same way
        /// as the local amplitude above.
        /// </summary>
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_crp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpDynCrpFem
        {
            get
            {
                return _nominalStressAmplitudeDynCrp;
            }
            set
            {
                _nominalStressAmplitudeDynCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalStressAmpDynCrpFem", value);
            }
        }
        /// <summary>
        /// Nominal mean stress for dynamic blade loads. It is stored, then checked for negative
        /// values.
        /// </summary>
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_crp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressDynCrpFem
        {
            get
            {
                return _nominalMeanStressCrp;
            }
            set
            {
                _nominalMeanStressCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalMeanStressDynCrpFem", value);
            }
        }
        /// <summary>
        /// This group of three holds the FEM stresses for pitch adjustments and is used together
        /// with UseStressFromFemForPitchAdjustmentsCrp.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_crp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpPitchCrpFem
        {
            get
            {
                return _localStressAmplitudePitchCrp;
            }
            set
            {
                _localStressAmplitudePitchCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("LocalStressAmpPitchCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_crp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpPitchCrpFem
        {
            get
            {
                return _nominalStressAmplitudePitchCrp;
            }
            set
            {
                _nominalStressAmplitudePitchCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalStressAmpPitchCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_crp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressPitchCrpFem
        {
            get
            {
                return _nominalMeanStressPitchCrp;
            }
            set
            {
                _nominalMeanStressPitchCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalMeanStressPitchCrpFem", value);
            }
        }
        /// <summary>
        /// This group of three holds the FEM stresses for start and stop, paired with
        /// UseStressFromFemForStartStopCrp.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_crp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpSsCrpFem
        {
            get
            {
                return _localStressAmplitudeSsCrp;
            }
            set
            {
                _localStressAmplitudeSsCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("LocalStressAmpSsCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_crp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpSsCrpFem
        {
            get
            {
                return _nominalStressAmplitudeSsCrp;
            }
            set
            {
                _nominalStressAmplitudeSsCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalStressAmpSsCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_crp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressSsCrpFem
        {
            get
            {
                return _nominalMeanStressSsCrp;
            }
            set
            {
                _nominalMeanStressSsCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalMeanStressSsCrpFem", value);
            }
        }
        /// <summary>
        /// This group of three holds the FEM stresses for the ice class load, paired with
        /// UseStressFromFemForIceClassLoadCrp.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_crp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpIceCrpFem
        {
            get
            {
                return _localStressAmplitudeIceCrp;
            }
            set
            {
                _localStressAmplitudeIceCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("LocalStressAmpIceCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_crp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpIceCrpFem
        {
            get
            {
                return _nominalStressAmplitudeIceCrp;
            }
            set
            {
                _nominalStressAmplitudeIceCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalStressAmpIceCrpFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_crp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressIceCrpFem
        {
            get
            {
                return _nominalMeanStressIceCrp;
            }
            set
            {
                _nominalMeanStressIceCrp = value;
                FatigueModelCrPin.VerifyIfNegativeValue("NominalMeanStressIceCrpFem", value);
            }
        }
        /// <summary>
        /// Switches the static strength calculation to the FEM pressures below and notifies
        /// EnalbeStressForStaticStrengthCrp.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for static strength calculation", BooleanDisplayName = "UseStressStaticStrength")]
        public bool UseStressFromFemForStaticStrengthCrp
        {
            get
            {
                return _useStressFromFemForStaticStrengthCrp;
            }
            set
            {
                _useStressFromFemForStaticStrengthCrp = value;
                OnPropertyChanged(() => EnalbeStressForStaticStrengthCrp);
            }
        }
        /// <summary>
        /// Maximum surface pressure from FEM in N/mm². It is stored, then checked for negative
        /// values by the fatigue model.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum surface pressure", Symbol = "Pcrp_max", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxSurfacePressureCrpFem
        {
            get
            {
                return _maxSurfacePressureCrpFem;
            }
            set
            {
                _maxSurfacePressureCrpFem = value;
                FatigueModelCrPin.VerifyIfNegativeValue("MaxSurfacePressureCrpFem", value);
            }
        }
        /// <summary>
        /// Maximum pressure from FEM under ice load, in N/mm². It is stored first and then checked.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum pressure due to ice load", Symbol = "Pcrp_max_iceLoad", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureIceLoadCrpFem
        {
            get
            {
                return _maxPressureIceLoadCrpFem;
            }
            set
            {
                _maxPressureIceLoadCrpFem = value;
                FatigueModelCrPin.VerifyIfNegativeValue("MaxPressureIceLoadCrpFem", value);
            }
        }
        /// <summary>
        /// Maximum pressure from FEM under blade failure load, in N/mm². It is stored first, then
        /// passed to the negative-value check.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum pressure due to blade failure load", Symbol = "Pcrp_max_Fex", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureBladeFailureLoadCrpFem
        {
            get
            {
                return _maxPressureBladeFailureLoadCrpFem;
            }
            set
            {
                _maxPressureBladeFailureLoadCrpFem = value;
                FatigueModelCrPin.VerifyIfNegativeValue("_maxPressureBladeFailureLoadCrpFem", value);
            }
        }
        #endregion


    }
}
