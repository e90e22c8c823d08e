using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        //BBCR.3 Input dialog - Shear pin
        /// <exclude>
        /// Inner diameter of shear pin
        /// </exclude>
        [ParameterDescription(DisplayName = "Inner diameter of shear pin", Symbol = "Di<sub>ShPin</sub>")]
        public Length DshPin_i
        {
            get
            {
                return _dshPinI;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // A null value is ignored, so the previous diameter stays; the property therefore
                // never becomes null through this setter.
                if (value == null)
                {
                    return;
                }

                _dshPinI = value;
            }
        }

        /// <exclude>
        /// Number of shear pins per blade
        /// </exclude>
        [ParameterDescription(DisplayName = "Number of shear pins per blade      ", Symbol = "N<sub>ShPin</sub>", Unit = "-")]
        public int NshPin { get; set; } /* The default value is set in the constructor DataModelObserveProperties() */

        /// <exclude>
        /// Pitch diameter
        /// </exclude>
        [ParameterDescription(DisplayName = "Pitch diameter", Symbol = "PCD<sub>ShPin</sub>")]
        public Length PCDshPin
        {
            get
            {
                return _shearPinPitchDia;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // A null is ignored; only a real value changes the pitch diameter and recolours
                // the shear pin tab.
                if (value == null)
                {
                    return;
                }

                _shearPinPitchDia = value;
                // The tab colour depends on this input, so it is re-evaluated on every accepted
                // change.
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <exclude>
        /// Shear pin yield strength
        /// </exclude>
        [ParameterDescription(DisplayName = "Shear pin yield strength", Symbol = "σ<sub>y_ShPin</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "200.0 N/mm^2", "1200 N/mm^2", "N/mm^2", "σy_ShPin", "F3")]
        public VibratoryStress SigmaY_ShPin
        {
            get
            {
                return _yieldStrShearPin;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // Null is ignored and the previous strength is kept.
                if (value == null)
                {
                    return;
                }

                _yieldStrShearPin = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        //BLC.3.Input dialog
        /// <exclude>
        /// Propeller hub material
        /// </exclude>
        [ParameterDescription(DisplayName = "Propeller hub material")]
        public MaterialOfBladeHubCylinderEnum HubMaterial
        {
            get
            {
                return _hubMaterial;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // The field is stored before the serializing check, so a deserialized material is
                // always kept even though the preset strengths are not applied.
                _hubMaterial = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // Skipped while XML deserialization runs, so saved strengths are not
                    // overwritten by these material presets when HubMaterial is restored from a
                    // file before SigmaY_blc and SigmaU_blc.
                    switch (_hubMaterial)
                    {
                        case MaterialOfBladeHubCylinderEnum.MnBronzeCu1:
                            // Assigning through the properties rather than the fields also pushes
                            // the values into FatigueModelBlc.SigmaY and SigmaU in N/mm^2.
                            SigmaY_blc = 175 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 440 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2:
                            SigmaY_blc = 175 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 520 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3:
                            SigmaY_blc = 245 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 590 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4:
                            SigmaY_blc = 275 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 630 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni:
                            SigmaY_blc = 440 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 590 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni:
                        case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni:
                            SigmaY_blc = 550 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 750 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni:
                            SigmaY_blc = 540 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 760 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni:
                            SigmaY_blc = 180 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 440 * VibratoryStress.NewtonPerMilimeterSquared;
                            break;
                        case MaterialOfBladeHubCylinderEnum.OtherMaterial:
                            // For OtherMaterial both strengths become 0 N/mm^2, which is below the
                            // configured ranges (150 and 300 N/mm^2), so the user must enter
                            // values before the blade carrier check can pass.
                            SigmaY_blc = 0 * VibratoryStress.NewtonPerMilimeterSquared;
                            SigmaU_blc = 0 * VibratoryStress.NewtonPerMilimeterSquared;

                            // OtherMaterial also clears the blade carrier fatigue inputs, since
                            // parameters derived from a listed material no longer apply.
                            ResetFatigueParameterValue(FatigueModelBlc);
                            break;
                    }

                    // Raised for every material, including enum values with no case, where the
                    // strengths keep their previous values.
                    OnPropertyChanged(() => SigmaY_blc);
                    OnPropertyChanged(() => SigmaU_blc);
                }
            }
        }

        /// <exclude>
        /// Outer diameter of bearing
        /// </exclude>
        [ParameterDescription(DisplayName = "Outer diameter of bearing", Symbol = "D<sub>blc</sub>")]
        public Length Dblc
        {
            get
            {
                return _outDiaBearing;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                // Bblc is recalculated only on a real change, so a value the user typed into Bblc
                // survives setting Dblc to the same diameter again.
                if (_outDiaBearing != value)
                {
                    _outDiaBearing = value;

                    // During deserialization Bblc is read from the file, and the inner diameter
                    // may not be loaded yet, so it is not derived here.
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Breadth is half the diametral difference, e.g. Dblc 400 mm and Dblc_i
                        // 300 mm give Bblc 50 mm.
                        SetProperty(() => Bblc, (_outDiaBearing - _innerDiaBearing) / 2);
                    }
                }

                // Dblc_i is refreshed even when Dblc is unchanged, so any check of the inner
                // diameter against the outer one is re-evaluated.
                RefreshParameter(() => Dblc_i);
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Inner diameter of bearing
        /// </exclude>
        [ParameterDescription(DisplayName = "Inner diameter of bearing", Symbol = "Di<sub>blc</sub>")]
        public Length Dblc_i
        {
            get
            {
                return _innerDiaBearing;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                // Same rule as Dblc: Bblc is derived only when the inner diameter actually changes
                // and no XML load is running.
                if (_innerDiaBearing != value)
                {
                    _innerDiaBearing = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Uses the stored outer diameter, so the result depends on Dblc being set
                        // first; e.g. Dblc 400 mm and Dblc_i 360 mm give 20 mm.
                        SetProperty(() => Bblc, (_outDiaBearing - _innerDiaBearing) / 2);
                    }
                }
            }
        }

        /// <exclude>
        /// Breadth of bearing
        /// </exclude>
        [ParameterDescription(DisplayName = "Breadth of bearing", Symbol = "B<sub>blc</sub>")]
        public Length Bblc
        {
            get
            {
                return _breadthBearing;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                _breadthBearing = value;
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Relative blade flange part of total radial bearing height
        /// </exclude>
        [ParameterDescription(DisplayName = "Relative blade flange part of total radial bearing height", Symbol = "Ch<sub>cr</sub>", Unit = "-")]
        [QuantityRangeValue(0, 1, "Chcr")]
        public double Chcr
        {
            get
            {
                return _chcr;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // No clamping happens here; the 0 to 1 range comes from the QuantityRangeValue
                // attribute only.
                _chcr = value;
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Thickness of bearing
        /// </exclude>
        [ParameterDescription(DisplayName = "Thickness of bearing", Symbol = "T<sub>blc</sub>")]
        public Length Tblc
        {
            get
            {
                return _thicknessBearing;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                _thicknessBearing = value;
                // The fatigue model works in plain millimetres, so the unit-bearing length is
                // converted before being copied.
                FatigueModelBlc.T = _thicknessBearing.ConvertTo(Length.Millimeter);

                // The notch radius is refreshed because its valid range may depend on the bearing
                // thickness.
                RefreshParameter(() => Rfblc);
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Friction coefficient in bearings 
        /// </exclude>
        [ParameterDescription(DisplayName = "Friction coefficient in bearings ", Symbol = "μ<sub>blc</sub>", Unit = "-")]
        [QuantityRangeValue(0.02, 0.2, "μblc")]
        public double Mublc
        {
            get
            {
                return _mublc;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // The 0.02 to 0.2 range is declared by attribute and not enforced by the setter.
                _mublc = value;
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }


        /// <exclude>
        /// Notch location
        /// </exclude>
        [ParameterDescription(DisplayName = "Notch location")]
        public NotchLocationBladeCarrierEnum LocBlcNotch
        {
            get;
            set;
        } /* The default value is set in the constructor DataModelObserveProperties() */

        /// <exclude>
        /// Notch type
        /// </exclude>
        [ParameterDescription(DisplayName = "Notch type")]
        public NotchTypeForGeometricalStressEnum NotchTypeBladeCarrier
        {
            get
            {
                return _notchTypeBladeCarrier;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _notchTypeBladeCarrier = value;

                OnPropertyChanged(() => TabBladeCarrierCircleColor);

                // Fatigue model flags are left alone during XML load, so the stored enable state
                // is not replaced by one derived from a partially loaded model.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // With notch type Other no geometric stress concentration is known, so alpha
                    // has to be entered in the standard input and the optional alpha field is
                    // disabled.
                    if (value == NotchTypeForGeometricalStressEnum.Other)
                    {
                        FatigueModelBlc.DefineAlphaInStandardInput = true;
                        FatigueModelBlc.ShouldEnableAlphaInOptionalInput = false;
                    }
                    else
                    {
                        FatigueModelBlc.DefineAlphaInStandardInput = false;
                        // Optional alpha is re-enabled only when default values are not in use;
                        // otherwise its current enable state is kept.
                        if (!FatigueModelBlc.UseDefaultValue)
                        {
                            FatigueModelBlc.ShouldEnableAlphaInOptionalInput = true;
                        }
                    }

                    // Raised on this model because the view binds through it, whether or not
                    // FatigueModelBlc raises its own change event.
                    OnPropertyChanged(() => FatigueModelBlc.ShouldEnableAlphaInOptionalInput);
                    OnPropertyChanged(() => ShowAlphaBlc);
                    OnPropertyChanged(() => ShowRfBlc);
                }
            }
        }

        /// <exclude>
        /// Geometrical short beam stress concentration in bending
        /// </exclude>
        [ParameterDescription(DisplayName = "Geometrical short beam stress concentration in bending", Symbol = "α")]
        [QuantityRangeValue(1, 7, "α")]
        public double AlphaBlc
        {
            get
            {
                return _alphaBlc;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // The 1 to 7 range is attribute-declared; the value is not forwarded to
                // FatigueModelBlc here.
                _alphaBlc = value;
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Notch radius
        /// </exclude>
        [ParameterDescription(DisplayName = "Notch radius", Symbol = "Rf<sub>blc</sub>")]
        public Length Rfblc
        {
            get
            {
                return _notchRadius;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                _notchRadius = value;
                // Passed to the fatigue model in millimetres, matching the unit used for T.
                FatigueModelBlc.R = _notchRadius.ConvertTo(Length.Millimeter);
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Surface roughness in notch
        /// </exclude>
        [ParameterDescription(DisplayName = "Surface roughness in notch", Symbol = "Ra<sub>blc</sub>", Unit = "μm")]
        [QuantityRangeValue(0.8, 20, "Rablc")]
        public double Rablc
        {
            get
            {
                return _surfRoughnessNotch;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _surfRoughnessNotch = value;
                // Ra is already a plain number in micrometres and is passed unchanged.
                FatigueModelBlc.Ra = _surfRoughnessNotch;
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Yield strength
        /// </exclude>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_blc</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "150.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_blc", "F3")]
        public VibratoryStress SigmaY_blc
        {
            get
            {
                return _yieldStrBladeCarrier;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                _yieldStrBladeCarrier = value;
                // The fatigue model receives strengths as plain numbers in N/mm^2.
                FatigueModelBlc.SigmaY = _yieldStrBladeCarrier.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        /// <exclude>
        /// Tensile strength
        /// </exclude>
        [ParameterDescription(DisplayName = "Tensile strength", Symbol = "σ<sub>u_blc</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σu_blc", "F3")]
        public VibratoryStress SigmaU_blc
        {
            get
            {
                return _tensileStrBladeCarrier;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                if (value == null)
                {
                    return;
                }

                _tensileStrBladeCarrier = value;
                FatigueModelBlc.SigmaU = _tensileStrBladeCarrier.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                OnPropertyChanged(() => TabBladeCarrierCircleColor);
            }
        }

        //BLC.3.FEM
        /// <exclude>
        /// UseStressFemDyn
        /// </exclude>
        [ParameterDescription(DisplayName = "Use Stress from FEM for Dynamic Blade Loads", BooleanDisplayName = "UseStressFemDyn")]
        public bool UseStressFromFemForDynamicBladeLoadsBblc
        {
            get
            { return _useStressFromFemForDynamicBladeLoadsBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // The enable flag is set and announced before the backing field is stored, so the
                // FEM stress inputs for dynamic loads follow this switch.
                EnalbeStressFemDynBblc = value;
                OnPropertyChanged(() => EnalbeStressFemDynBblc);
                _useStressFromFemForDynamicBladeLoadsBblc = value;
            }
        }

        /// <exclude>
        /// UseStressFemIce
        /// </exclude>
        [ParameterDescription(DisplayName = "Use Stress from FEM for ice class load", BooleanDisplayName = "UseStressFemIce")]
        public bool UseStressFromFemForIceClassLoadBblc
        {
            get { return _useStressFromFemForIceClassLoadBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // Same pattern as the dynamic loads switch, here enabling the ice class FEM stress
                // inputs.
                EnalbeStressFemIceBblc = value;
                OnPropertyChanged(() => EnalbeStressFemIceBblc);
                _useStressFromFemForIceClassLoadBblc = value;
            }
        }

        /// <exclude>
        /// Local stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_bblc_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpDynBblcFem
        {
            get
            { return _localStressAmplitudeDynBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _localStressAmplitudeDynBblc = value;
                // The value is stored first and then checked, so a negative stress is kept and
                // only reported by the fatigue model, not rejected.
                FatigueModelBlc.VerifyIfNegativeValue(nameof(LocalStressAmpDynBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_bblc_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpDynBblcFem
        {
            get
            { return _nominalStressAmplitudeDynBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalStressAmplitudeDynBblc = value;
                // Stored before the check; a negative value stays in the model and only the report
                // marks it.
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalStressAmpDynBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal mean stress
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_bblc_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressDynBblcFem
        {
            get
            { return _nominalMeanStressBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalMeanStressBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalMeanStressDynBblcFem), value);
            }
        }

        /// <exclude>
        /// Local stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_bblc_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpPitchBblcFem
        {
            get
            { return _localStressAmplitudePitchBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _localStressAmplitudePitchBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(LocalStressAmpPitchBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_bblc_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpPitchBblcFem
        {
            get
            { return _nominalStressAmplitudePitchBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalStressAmplitudePitchBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalStressAmpPitchBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal mean stress
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_bblc_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressPitchBblcFem
        {
            get
            { return _nominalMeanStressPitchBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalMeanStressPitchBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalMeanStressPitchBblcFem), value);
            }
        }

        /// <exclude>
        /// Local stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_bblc_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpSsBblcFem
        {
            get
            { return _localStressAmplitudeSsBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _localStressAmplitudeSsBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(LocalStressAmpSsBblcFem), value);
            }

        }

        /// <exclude>
        /// Nominal stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_bblc_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpSsBblcFem
        {
            get
            { return _nominalStressAmplitudeSsBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalStressAmplitudeSsBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalStressAmpSsBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal mean stress
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_bblc_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressSsBblcFem
        {
            get
            { return _nominalMeanStressSsBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalMeanStressSsBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalMeanStressSsBblcFem), value);
            }
        }

        /// <exclude>
        /// Local stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_bblc_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpIceBblcFem
        {
            get
            { return _localStressAmplitudeIceBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _localStressAmplitudeIceBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(LocalStressAmpIceBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal stress amplitude
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_bblc_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpIceBblcFem
        {
            get
            { return _nominalStressAmplitudeIceBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalStressAmplitudeIceBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalStressAmpIceBblcFem), value);
            }
        }

        /// <exclude>
        /// Nominal mean stress FEM - Ice
        /// </exclude>
        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_bblc_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressIceBblcFem
        {
            get
            { return _nominalMeanStressIceBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _nominalMeanStressIceBblc = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(NominalMeanStressIceBblcFem), value);
            }
        }

        /// <exclude>
        /// Use Stress from FEM for static strength calculation
        /// </exclude>
        [ParameterDescription(DisplayName = "Use Stress from FEM for static strength calculation", BooleanDisplayName = "UseStressFemStatic")]
        public bool UseStressFromFemForStaticStrengthBblc
        {
            get
            { return _useStressFromFemForStaticStrengthBblc; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                // Enables the FEM pressure inputs used for the static strength calculation.
                EnalbeStressForStaticStrengthBblc = value;
                OnPropertyChanged(() => EnalbeStressForStaticStrengthBblc);
                _useStressFromFemForStaticStrengthBblc = value;
            }
        }

        /// <exclude>
        /// Maximum pressure at maximum hydrodynamic load
        /// </exclude>
        [ParameterDescription(DisplayName = "Maximum pressure at maximum hydrodynamic load", Symbol = "Pbblcmax_max", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureMaxHydBblcFem
        {
            get
            { return _maxPressureMaxHydBblcFem; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _maxPressureMaxHydBblcFem = value;
                // Pressures follow the same store-then-check rule as the FEM stresses.
                FatigueModelBlc.VerifyIfNegativeValue(nameof(MaxPressureMaxHydBblcFem), value);
            }
        }

        /// <exclude>
        /// Maximum pressure at ice load
        /// </exclude>
        [ParameterDescription(DisplayName = "Maximum pressure due to ice load", Symbol = "Pbblcmax_iceLoad", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureIceLoadBblcFem
        {
            get
            { return _maxPressureIceLoadBblcFem; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _maxPressureIceLoadBblcFem = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(MaxPressureIceLoadBblcFem), value);
            }
        }

        /// <exclude>
        /// Maximum pressure at blade failure load
        /// </exclude>
        [ParameterDescription(DisplayName = "Maximum pressure due to blade failure load", Symbol = "Pbblcmax_Fex", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double MaxPressureBladeFailureLoadBblcFem
        {
            get
            { return _maxPressureBladeFailureLoadBblcFem; } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _maxPressureBladeFailureLoadBblcFem = value;
                FatigueModelBlc.VerifyIfNegativeValue(nameof(MaxPressureBladeFailureLoadBblcFem), value);
            }
        }

        /// <exclude>
        /// Enable/Disable Stress from FEM for Dynamic Blade Loads
        /// </exclude>
        public bool EnalbeStressFemDynBblc
        {
            get; set;
        }

        /// <exclude>
        /// Enable/Disable Stress from FEM for Ice Class Load
        /// </exclude>
        public bool EnalbeStressFemIceBblc
        {
            get; set;
        }

        /// <exclude>
        /// Enable/Disable Stress from FEM for Static Strength
        /// </exclude>
        public bool EnalbeStressForStaticStrengthBblc
        {
            get; set;
        }

        //BLC.4.Fatigue Calculations
        /// <exclude>
        /// Crank pin material
        /// </exclude>
        [ParameterDescription(DisplayName = "Crank pin material")]
        public MaterialOfRetainingWallCrankPinEnum MaterialOfCrankPin
        {
            get
            {
                return _materialOfCrankPin;
            } /* The default value is set in the constructor DataModelObserveProperties() */
            set
            {
                _materialOfCrankPin = value;

                // The crank pin fatigue inputs are reset only for OtherMaterial and never while
                // deserializing, so loaded values are not cleared.
                if (!ObjectXMLSerializerHelper.IsSerializing && _materialOfCrankPin == MaterialOfRetainingWallCrankPinEnum.OtherMaterial)
                {
                    ResetFatigueParameterValue(FatigueModelCrPin);
                }
            }
        }
    }
}
