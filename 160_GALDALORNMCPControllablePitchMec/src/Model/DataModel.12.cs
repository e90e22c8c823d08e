/*
 * Holds the guide block, retaining wall and ice class inputs of the data model, with most setters
 * doing extra work beyond storing a value. Retaining wall setters pass their values to
 * FatigueModelRw as plain numbers in millimetres or N/mm^2, and raise change notifications for the
 * tab indicator color properties. Several side effects are skipped while
 * ObjectXMLSerializerHelper.IsSerializing is true, so loading or saving a model does not reset or
 * recompute stored values. Beta is recomputed from Hrw and Trw whichever of the two is set. The
 * RSFex default is derived from C80, E80, EAR and NumberOfBlades.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Linq.Expressions;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel: DataModelBase
    {

        /// <summary>
        /// Clears the torque estimation state: the calculated flag goes false and MtEstimate is
        /// written as 0 through SetProperty, not by a direct field write.
        /// </summary>
        private void ResetEstimationResultMt()
        {
            HasCalculateEstMt = false;
            SetProperty(() => MtEstimate, 0);
        }

        /// <summary>
        /// A null value is ignored and the previous length is kept; the setter notifies only
        /// TabRetainingWallCircleColor, not Bgb itself.
        /// </summary>
        [ParameterDescription(DisplayName = "Effective breadth of guide block      ", Symbol = "B<sub>gb</sub>")]
        public Length Bgb { 
            get { return _effectiveBreadthofGuideBlock; } 
            set { if (value == null) return; _effectiveBreadthofGuideBlock = value; OnPropertyChanged(() => TabRetainingWallCircleColor);}
        }
        [ParameterDescription(DisplayName = "Effective height of guide block", Symbol = "H<sub>gb</sub>")]
        public Length Hgb
        {
            get { return _effectiveHeightofGuideBlock; }
            set { if (value == null) return; _effectiveHeightofGuideBlock = value; OnPropertyChanged(() => TabRetainingWallCircleColor); }
        }
        /// <summary>
        /// The range attribute gives 100 to 1000 N/mm^2, but the setter does not clamp, so range
        /// checks depend on whatever reads the attribute.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_gb</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "100.0 N/mm^2", "1000.0 N/mm^2", "N/mm^2", "σy_gb", "F3")]
        public VibratoryStress SigmaYGb 
        { 
            get { return _yieldStrGuideBlock; } 
            set { if (value == null) return; _yieldStrGuideBlock = value; OnPropertyChanged(() => TabRetainingWallCircleColor); }
        }
        /// <summary>
        /// Plain auto-property with no change notification; UseDefaultValueRetainingWall writes 1
        /// here through SetProperty.
        /// </summary>
        [ParameterDescription(DisplayName = "Considered pressure concentration factor", Symbol = "β<sub>gb</sub>", Unit = "-")]
        [QuantityRangeValue(1, 2.5, "βgb", "F3")]
        public double Betagb { get; set; }
        [ParameterDescription(DisplayName = "Material of retaining wall")]
        public MaterialOfRetainingWallCrankPinEnum MaterialOfRetainingWall
        {
            get { return _materialOfRetainingWall; }
            set
            {
                _materialOfRetainingWall = value;
                // Picking OtherMaterial resets the fatigue parameters of FatigueModelRw, except
                // during serialization, so a loaded model keeps its stored fatigue values; any
                // other material leaves them untouched.
                if (!ObjectXMLSerializerHelper.IsSerializing && _materialOfRetainingWall == MaterialOfRetainingWallCrankPinEnum.OtherMaterial)
                {
                    ResetFatigueParameterValue(FatigueModelRw);
                }
            }
        }
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValueRetainingWall
        {
            get { return _useDefaultValueRetainingWall; }
            set
            {
                _useDefaultValueRetainingWall = value;
                // Switching the defaults on writes Betagb 1, Hrwrel 0.35 and Betarw 2, each inside
                // its declared range; switching off keeps the current values, and the
                // serialization guard stops loaded values from being overwritten.
                if (_useDefaultValueRetainingWall && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => Betagb, 1d);
                    SetProperty(() => Hrwrel, 0.35);
                    SetProperty(() => Betarw, 2d);
                }
                // Raised on both true and false, and also while serializing, so the enabled state
                // of the optional static inputs always follows this flag.
                OnPropertyChanged(() => EnableOptInputRetainingWallStatic);
            }
        }
            /// <summary>
            /// Effective root thickness of the retaining wall; it is stored and copied to
            /// FatigueModelRw.T in millimetres only when the new value differs from the current
            /// one.
            /// </summary>
            [ParameterDescription(DisplayName = "Effective root thickness", Symbol = "T<sub>rw</sub>")]
        public Length Trw
        {
            get { return _effectiveRootThickness; }
            set
            {
                if (value == null) return;
                if (_effectiveRootThickness != value)
                {
                    _effectiveRootThickness = value;
                    FatigueModelRw.T = _effectiveRootThickness.ConvertTo(Length.Millimeter);
                    if (!ObjectXMLSerializerHelper.IsSerializing && _effectiveRootThickness.Amount > 0 && Hrw.Amount > 0)
                    {
                        // Beta is max(0.6 + 0.6 * T / H, 1) with both in millimetres: H = 100 and
                        // T = 50 gives 0.9, raised to 1; H = 50 and T = 100 gives 1.8. The check
                        // that both amounts are positive avoids dividing by a zero height or
                        // thickness.
                        FatigueModelRw.Beta = Math.Max(0.6 + 0.6 / (Hrw.ConvertTo(Length.Millimeter) / _effectiveRootThickness.ConvertTo(Length.Millimeter)), 1);
                        OnPropertyChanged(() => FatigueModelRw.Beta);
                    }
                }
                // Runs on every non-null set, even when the thickness did not change.
                RefreshParameter<Length>(() => Rfrw);
                OnPropertyChanged(() => TabRetainingWallCircleColor);
            }
        }

        /// <summary>
        /// Same Beta formula as Trw, so whichever of height and thickness is set last triggers the
        /// recalculation; only Beta, not the height itself, is written to FatigueModelRw here.
        /// </summary>
        [ParameterDescription(DisplayName = "Height", Symbol = "H<sub>rw</sub>")]
        public Length Hrw
        {
            get { return _heightOfRetainingWall; }
            set
            {
                if (value == null) return;
                if (_heightOfRetainingWall != value )
                {
                    _heightOfRetainingWall = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing && Trw.Amount > 0 && _heightOfRetainingWall.Amount > 0)
                    {
                        FatigueModelRw.Beta = Math.Max(0.6 + 0.6 / (_heightOfRetainingWall.ConvertTo(Length.Millimeter) / Trw.ConvertTo(Length.Millimeter)), 1);
                        OnPropertyChanged(() => FatigueModelRw.Beta);
                    }

                }
                OnPropertyChanged(() => TabRetainingWallCircleColor);
            }
        }
        /// <summary>
        /// Auto-property without notification, range 0.2 to 0.7; the default-value switch sets it
        /// to 0.35.
        /// </summary>
        [ParameterDescription(DisplayName = "Relative attack height for load form guide block", Symbol = "Hrw_rel", Unit = "-")]
        [QuantityRangeValue(0.2, 0.7, "Hrw_rel", "F3")]
        public double Hrwrel { get; set; }
        /// <summary>
        /// A null value is ignored; every non-null value is copied to FatigueModelRw.R in
        /// millimetres, even if unchanged.
        /// </summary>
        [ParameterDescription(DisplayName = "Fillet radius", Symbol = "Rf<sub>rw</sub>")]
        public Length Rfrw
        {
            get { return _filletRadiusOfRetainingWall; }
            set
            {
                if (value == null) return;
                _filletRadiusOfRetainingWall = value;
                OnPropertyChanged(() => TabRetainingWallCircleColor);
                FatigueModelRw.R = _filletRadiusOfRetainingWall.ConvertTo(Length.Millimeter);
            }
        }
        /// <summary>
        /// Roughness is a plain double in micrometres, so there is no null check and no unit
        /// conversion before it reaches FatigueModelRw.Ra.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface roughness of retaining wall in fillet", Symbol = "Ra<sub>rw</sub>", Unit = "μm")]
        [QuantityRangeValue(0.8, 20, "Rarw", "F3")]
        public double Rarw
        {
            get { return _surfaceRoughnessRw; }
            set
            {
                _surfaceRoughnessRw = value;
                FatigueModelRw.Ra = _surfaceRoughnessRw;
                OnPropertyChanged(() => TabRetainingWallCircleColor);
            }
        }
        /// <summary>
        /// Range 1 to 3; the default-value switch sets it to 2, and like the other auto-properties
        /// it raises no notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Pressure concentration factor (static pressure)", Symbol = "β<sub>rw</sub>", Unit = "-")]
        [QuantityRangeValue(1, 3, "βrw", "F3")]
        public double Betarw { get; set; }
        /// <summary>
        /// Converted to N/mm^2 before it reaches FatigueModelRw.SigmaY, so the model receives the
        /// same number whatever unit was entered; null is ignored.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_rw</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_rw", "F3")]
        public VibratoryStress SigmaY_rw
        {
            get { return _yieldStrRetainingWall; }
            set
            {
                if (value == null) return;
                _yieldStrRetainingWall = value;
                FatigueModelRw.SigmaY = _yieldStrRetainingWall.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabRetainingWallCircleColor);
            }
        }
        /// <summary>
        /// Range 300 to 1400 N/mm^2, above the yield strength range of 200 to 1200;
        /// FatigueModelRw.SigmaU receives the value in N/mm^2.
        /// </summary>
        [ParameterDescription(DisplayName = "Tensile strength", Symbol = "σ<sub>u_rw</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σu_rw", "F3")]
        public VibratoryStress SigmaU_rw
        {
            get { return _tensileStrRetainingWall; }
            set
            {
                if (value == null) return;
                _tensileStrRetainingWall = value;
                FatigueModelRw.SigmaU = _tensileStrRetainingWall.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabRetainingWallCircleColor);
            }
        }
        /// <summary>
        /// Each Use Stress from FEM switch first copies its value to the matching Enalbe flag and
        /// raises that flag's notification, because the flag's auto-property setter raises none;
        /// the backing field is written last.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for Dynamic Blade Loads", BooleanDisplayName = "UseStressFemDyn")]
        public bool UseStressFromFemForDynamicBladeLoadsRw
        {
            get { return _useStressFromFemForDynamicBladeLoadsRw; }
            set
            {
                EnalbeStressFemDynRw = value;
                OnPropertyChanged(() => EnalbeStressFemDynRw);
                _useStressFromFemForDynamicBladeLoadsRw = value;
            }
        }
        /// <summary>
        /// Same pattern as the dynamic blade load switch, driving EnalbeStressFemPitchRw for the
        /// pitch adjustment stresses.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for pitch adjustments", BooleanDisplayName = "UseStressFemPitch")]
        public bool UseStressFromFemForPitchAdjustmentsRw
        {
            get { return _useStressFromFemForPitchAdjustmentsRw; }
            set
            {
                EnalbeStressFemPitchRw = value;
                OnPropertyChanged(() => EnalbeStressFemPitchRw);
                _useStressFromFemForPitchAdjustmentsRw = value;
            }
        }
        /// <summary>
        /// Same pattern, driving EnalbeStressFemSsRw for the start/stop stresses.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for start/stop", BooleanDisplayName = "UseStressFemSs")]
        public bool UseStressFromFemForStartStopRw
        {
            get { return _useStressFromFemForStartStopRw; }
            set
            {
                EnalbeStressFemSsRw = value;
                OnPropertyChanged(() => EnalbeStressFemSsRw);
                _useStressFromFemForStartStopRw = value;
            }
        }
        /// <summary>
        /// Same pattern, driving EnalbeStressFemIceRw for the ice class load stresses.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for ice class load", BooleanDisplayName = "UseStressFemIce")]
        public bool UseStressFromFemForIceClassLoadRw
        {
            get { return _useStressFromFemForIceClassLoadRw; }
            set
            {
                EnalbeStressFemIceRw = value;
                OnPropertyChanged(() => EnalbeStressFemIceRw);
                _useStressFromFemForIceClassLoadRw = value;
            }
        }

        /// <summary>
        /// FEM stress inputs for dynamic blade loads. Each setter stores the value before calling
        /// VerifyIfNegativeValue with its property name, so the field holds the new value whatever
        /// that check does; none of these setters raise a notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_rw_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpDynRwFem
        {
            get
            {
                return _localStressAmplitudeDynRw;
            }
            set
            {
                _localStressAmplitudeDynRw = value;
                FatigueModelRw.VerifyIfNegativeValue("LocalStressAmpDynRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_rw_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpDynRwFem
        {
            get { return _nominalStressAmplitudeDynRw; }
            set
            {
                _nominalStressAmplitudeDynRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalStressAmpDynRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_rw_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressDynRwFem
        {
            get { return _nominalMeanStressRw; }
            set
            {
                _nominalMeanStressRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalMeanStressDynRwFem", value);
            }
        }

        /// <summary>
        /// FEM stress inputs for pitch adjustments, handled the same way as the dynamic blade load
        /// group.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_rw_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpPitchRwFem
        {
            get
            {
                return _localStressAmplitudePitchRw;
            }
            set
            {
                _localStressAmplitudePitchRw = value;
                FatigueModelRw.VerifyIfNegativeValue("LocalStressAmpPitchRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_rw_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpPitchRwFem
        {
            get { return _nominalStressAmplitudePitchRw; }
            set
            {
                _nominalStressAmplitudePitchRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalStressAmpPitchRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_rw_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressPitchRwFem
        {
            get { return _nominalMeanStressPitchRw; }
            set
            {
                _nominalMeanStressPitchRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalMeanStressPitchRwFem", value);
            }
        }
        /// <summary>
        /// FEM stress inputs for start/stop, stored before the negative-value check like the other
        /// groups.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_rw_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpSsRwFem
        {
            get
            {
                return _localStressAmplitudeSsRw;
            }
            set
            {
                _localStressAmplitudeSsRw = value;
                FatigueModelRw.VerifyIfNegativeValue("LocalStressAmpSsRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_rw_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpSsRwFem
        {
            get { return _nominalStressAmplitudeSsRw; }
            set
            {
                _nominalStressAmplitudeSsRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalStressAmpSsRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_rw_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressSsRwFem
        {
            get { return _nominalMeanStressSsRw; }
            set
            {
                _nominalMeanStressSsRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalMeanStressSsRwFem", value);
            }
        }
        /// <summary>
        /// FEM stress inputs for the ice class load, stored before the negative-value check like
        /// the other groups.
        /// </summary>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_rw_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpIceRwFem
        {
            get
            {
                return _localStressAmplitudeIceRw;
            }
            set
            {
                _localStressAmplitudeIceRw = value;
                FatigueModelRw.VerifyIfNegativeValue("LocalStressAmpIceRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_rw_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpIceRwFem
        {
            get { return _nominalStressAmplitudeIceRw; }
            set
            {
                _nominalStressAmplitudeIceRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalStressAmpIceRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_rw_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressIceRwFem
        {
            get { return _nominalMeanStressIceRw; }
            set
            {
                _nominalMeanStressIceRw = value;
                FatigueModelRw.VerifyIfNegativeValue("NominalMeanStressIceRwFem", value);
            }
        }
        /// <summary>
        /// Drives EnalbeStressForStaticStrengthRw, which governs the three maximum pressure inputs
        /// that follow.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Stress from FEM for static strength calculation", BooleanDisplayName = "UseStressStaticStrength")]
        public bool UseStressFromFemForStaticStrengthRw
        {
            get { return _useStressFromFemForStaticStrengthRw; }
            set
            {
                EnalbeStressForStaticStrengthRw = value;
                OnPropertyChanged(() => EnalbeStressForStaticStrengthRw);
                _useStressFromFemForStaticStrengthRw = value;
            }
        }
        /// <summary>
        /// FEM pressures for the static strength check, in N/mm^2; each is stored and then passed
        /// to the same negative-value check used by the stress amplitudes.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum surface pressure", Symbol = "Prw_max", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxSurfacePressureRwFem
        {
            get { return _maxSurfacePressureRwFem; }
            set
            {
                _maxSurfacePressureRwFem = value;
                FatigueModelRw.VerifyIfNegativeValue("MaxSurfacePressureRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Maximum pressure due to ice load", Symbol = "Prw_max_iceLoad", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureIceLoadRwFem
        {
            get { return _maxPressureIceLoadRwFem; }
            set
            {
                _maxPressureIceLoadRwFem = value;
                FatigueModelRw.VerifyIfNegativeValue("MaxPressureIceLoadRwFem", value);
            }
        }
        [ParameterDescription(DisplayName = "Maximum pressure due to blade failure load", Symbol = "Prw_max_Fex", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureBladeFailureLoadRwFem
        {
            get { return _maxPressureBladeFailureLoadRwFem; }
            set
            {
                _maxPressureBladeFailureLoadRwFem = value;
                FatigueModelRw.VerifyIfNegativeValue("MaxPressureBladeFailureLoadRwFem", value);
            }
        }
        /// <summary>
        /// Enable flags written only through the Use Stress from FEM setters in this file; setting
        /// them directly raises no change notification.
        /// </summary>
        public bool EnalbeStressFemDynRw { get; set; }
        public bool EnalbeStressFemPitchRw { get; set; }
        public bool EnalbeStressFemSsRw { get; set; }
        public bool EnalbeStressFemIceRw { get; set; }
        public bool EnalbeStressForStaticStrengthRw { get; set; }

        /// <summary>
        /// The stress block number is the only ice class input here typed as int; any value is
        /// accepted and the ice class tab color is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Stress block number", Symbol = "I", Unit = "-")]
        public int I
        {
            get { return _stressBlockNumber; }
            set { _stressBlockNumber = value; OnPropertyChanged(() => TabIceClassCircleColor); }
        }
        /// <summary>
        /// No null check here, unlike the retaining wall lengths; the two spindle arm parameters
        /// that depend on chord length are refreshed after the store.
        /// </summary>
        [ParameterDescription(DisplayName = "Expanded chord length at 0.7R", Symbol = "C<sub>70</sub>")]
        public Length C70
        {
            get { return _c70; }
            set { _c70 = value; RefreshParameter<Length>(() => RSFf); RefreshParameter<Length>(() => RSFb); OnPropertyChanged(() => TabIceClassCircleColor); }
        }
        [ParameterDescription(DisplayName = "Expanded chord length at 0.8R", Symbol = "C<sub>80</sub>")]
        public Length C80
        {
            get { return _c80; }
            // Outside serialization, a new C80 replaces RSFex with DefaultRSFex, so a hand-entered
            // RSFex is lost whenever C80 changes; RSFex and E80 are then refreshed.
            set { _c80 = value; if (!ObjectXMLSerializerHelper.IsSerializing) { SetProperty(() => RSFex, DefaultRSFex); } RefreshParameter<Length>(() => RSFex); RefreshParameter<Length>(() => E80); OnPropertyChanged(() => TabIceClassCircleColor); }
        }

        /// <summary>
        /// Computed default for RSFex in metres: max(0.5*C80 + E80, 0.8*(0.5*C80 - E80)) times
        /// 0.7*(1 - (4*EAR/Z)^3), with the factor floored at 0.3 and the result rounded to three
        /// decimals. C80 = 1.2 m, E80 = 0.2 m, EAR = 0.5 and four blades give max(0.8, 0.32) *
        /// 0.6125 = 0.49 m.
        /// </summary>
        public Length DefaultRSFex
        {
            get
            {
                var ret = 0 * Length.Meter;
                // With zero or fewer blades the 4*EAR/Z term would divide by zero, so the default
                // stays 0 m.
                if (NumberOfBlades > 0)
                {
                    var left = (0.5 * C80.ConvertTo(Length.Meter) + E80.ConvertTo(Length.Meter));
                    var right = (0.5 * C80.ConvertTo(Length.Meter) - E80.ConvertTo(Length.Meter));
                    var factor = 0.7 * (1 - Math.Pow(4 * EAR / NumberOfBlades, 3));
                    // Once 4*EAR/Z reaches about 0.79 the factor would drop under 0.3; EAR = 1
                    // with four blades gives 0, raised to 0.3.
                    factor = factor > 0.3 ? factor : 0.3;
                    ret = Math.Round(Math.Max(left, 0.8 * right) * factor, 3) * Length.Meter;
                }
                return ret;
            }
        }

        [ParameterDescription(DisplayName = "Skew at 0.8R", Symbol = "e<sub>80</sub>")]
        public Length E80 {
            get { return _e80; }
            // Outside serialization a new skew also resets RSFex to its default, but unlike C80 it
            // refreshes no other parameter and does not notify the tab color.
            set { _e80 = value;  if (!ObjectXMLSerializerHelper.IsSerializing) { SetProperty(() => RSFex, DefaultRSFex); } }
          

        }
        /// <summary>
        /// Stored without a null check; only the ice class tab color is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Spindle arm for forward bending ice load", Symbol = "RS<sub>Ff</sub>")]
        public Length RSFf
        {
            get { return _rSFf; }
            set { _rSFf = value; OnPropertyChanged(() => TabIceClassCircleColor); }
        }
        /// <summary>
        /// Estimated counterpart of RSFf with the same display attributes; null, NaN and infinite
        /// amounts are dropped silently and the previous estimate kept, with no change notification
        /// either way.
        /// </summary>
        [ParameterDescription(DisplayName = "Spindle arm for forward bending ice load", Symbol = "RS<sub>Ff</sub>")]
        public Length RSFfEstimate
        {
            get { return _rSFfEstimate; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!(double.IsNaN(value.Amount) || double.IsInfinity(value.Amount)))
                {
                    _rSFfEstimate = value;
                }
            }
        }
        /// <summary>
        /// Stored without a null check; like RSFf it notifies only the ice class tab color.
        /// </summary>
        [ParameterDescription(DisplayName = "Spindle arm for backward bending ice load", Symbol = "RS<sub>Fb</sub>")]
        public Length RSFb
        {
            get { return _rSFb; }
            set { _rSFb = value; OnPropertyChanged(() => TabIceClassCircleColor); }
        }
        /// <summary>
        /// Same guard as RSFfEstimate: a null, NaN or infinite estimate is ignored, so a failed
        /// calculation cannot replace the last finite estimate.
        /// </summary>
        [ParameterDescription(DisplayName = "Spindle arm for backward bending ice load", Symbol = "RS<sub>Fb</sub>")]
        public Length RSFbEstimate
        {
            get { return _rSFbEstimate; }
            set 
            {
                if (value == null)
                {
                    return;
                }
                if (!(Double.IsNaN(value.Amount) || Double.IsInfinity(value.Amount))) 
                {
                    _rSFbEstimate = value;
                }
            }
        }
    }
}
