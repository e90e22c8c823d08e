/*
 * Holds the propeller and mechanism inputs as bindable properties. Each setter stores its value
 * and raises change notifications, often for TabGeneralCircleColor. Many setters also push derived
 * values into other properties through SetProperty: diameter and pitch drive PD70, PDMCR, PhiMcr
 * and Wblade, while blade count and EAR reset RSFex. Derived writes are skipped while
 * ObjectXMLSerializerHelper.IsSerializing is true, so values read from XML are not replaced as
 * their inputs are assigned one by one. The double facade properties take plain metres and forward
 * them to the Length properties, and changes to estimation inputs clear the matching estimate.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;


namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// A null assignment is ignored and keeps the previous speed. Any other value, even an
        /// equal one, raises the TabGeneralCircleColor notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller speed", Symbol = "N")]
        public RotationalSpeed PropellerSpeed
        {
            get
            {
                return _propellerSpeed;
            }

            set
            {
                if (value == null)
                    return;

                _propellerSpeed = value;
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Besides storing the free-running thrust, the setter derives the ice thrust ThIce from it
        /// according to PropellerType. For example, 100 kN gives 110 kN for a ducted propeller and
        /// 125 kN for an open one.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller thrust, MCR free running      ", Symbol = "Tho")]
        public Force Tho
        {
            get { return _propellerThrustMcrFreeRunning; }
            set
            {
                if (value == null)
                    return;

                // The equality check skips both the notification and the ThIce recomputation when
                // the same thrust is assigned again.
                if (_propellerThrustMcrFreeRunning != value)
                {
                    _propellerThrustMcrFreeRunning = value;
                    OnPropertyChanged(() => TabGeneralCircleColor);
                    // During deserialization ThIce is not recomputed, so a ThIce value read from
                    // XML is kept.
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        switch (PropellerType)
                        {
                            case PropellerTypeEnum.Ducted:
                                ThIce = 1.1 * _propellerThrustMcrFreeRunning;
                                break;
                            case PropellerTypeEnum.Open:
                                ThIce = 1.25 * _propellerThrustMcrFreeRunning;
                                break;
                            // For any other propeller type ThIce keeps its current value, but the
                            // ThIce notification below is still raised.
                            default:
                                break;
                        }
                        OnPropertyChanged(() => ThIce);
                    }
                }      
            }
        }

        /// <summary>
        /// NaN and infinite results are dropped and the previous estimate is kept. The setter
        /// raises no notification of its own, so clearing it goes through SetProperty in
        /// ResetEstimationResultTho.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller thrust, MCR free running by estimation      ", Symbol = "Tho")]
        public Force ThoEstimate
        {
            get { return _thoEstimate; }
            set
            {
                if (double.IsNaN(value.Amount))
                {
                    return;
                }

                if (double.IsInfinity(value.Amount))
                {
                    return;
                }
                _thoEstimate = value;
            }
        }

        /// <summary>
        /// Every assignment, including re-selecting the current method, refreshes visibility of the
        /// CN and B-series parameter groups and clears the thrust estimate.
        /// </summary>
        [ParameterDescription(DisplayName = "Method of propeller thrust estimation")]
        public ThrustEstMethodEnum ThrustEstimationMethod
        {
            get { return _thrustEstimationMethod; }
            set
            {
                _thrustEstimationMethod = value;
                OnPropertyChanged(() => ShowParametersUsedInCnMethod);
                OnPropertyChanged(() => ShowParametersUsedInBseriesDataMethod);
                ResetEstimationResultTho();
            }
        }

        /// <summary>
        /// The 0.5–1.0 range comes only from the attribute; the setter stores any value and just
        /// refreshes the tab indicator.
        /// </summary>
        [ParameterDescription(DisplayName = "Mt-factor", Symbol = "M<sub>t</sub>", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Mt", "F3")]
        public double Mt
        {
            get { return _mt; }
            set
            {
                _mt = value;
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Uses the same filter as ThoEstimate: NaN or infinity leaves the stored estimate
        /// unchanged, and no notification is raised.
        /// </summary>
        public double MtEstimate
        {
            get { return _mtEstimate; }
            set
            {
                if (double.IsNaN(value))
                {
                    return;
                }

                if (double.IsInfinity(value))
                {
                    return;
                }
                _mtEstimate = value;
            }
        }
        /// <summary>
        /// Turning this on outside deserialization overwrites the cycle counts with the *Default
        /// values and sets each safety factor to the lower bound of its QuantityRangeValue range.
        /// Turning it off leaves all current values as they are.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValueGeneral
        {
            
            get => _useGeneralDefaultValue;
            set
            {
                _useGeneralDefaultValue = value;

                // In ObjectXMLSerializerHelper.DeserializeFromXml<Model.DataModel>(string), it changes the value of UseDefaultValueXX property.
                // It invokes into the following code
                if (_useGeneralDefaultValue && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    // NhcDynDefault, NpitchDefault and NssDefault are plain auto-properties that
                    // read as 0 unless assigned, and 0 lies outside every cycle-count range. They
                    // need to be set before the flag is switched on.
                    SetProperty(() => NhcDyn, NhcDynDefault);
                    SetProperty(() => Npitch, NpitchDefault);
                    SetProperty(() => Nss, this.NssDefault);
                    SetProperty(() => SfMax, 1.0);
                    SetProperty(() => SfHyd, 2.0);
                    SetProperty(() => SfServo, 1.3);
                    SetProperty(() => SfSs, 1.5);
                    SetProperty(() => SfPitch, 1.5);
                    SetProperty(() => SfHCdyn, 1.5);
                }

                // These enable-state notifications are raised on every assignment, including
                // during deserialization, so bound input controls follow the flag after a file is
                // loaded.
                OnPropertyChanged(() => EnableOptInputGeneral);
                OnPropertyChanged(() => EnableNhcDynRelevantStan);
                OnPropertyChanged(() => EnableNhcDynRelevantOpt);
                OnPropertyChanged(() => EnableNpitchRelevantOpt);
            }
        }

        /// <summary>
        /// Read only when UseDefaultValueGeneral is switched on. Changing a default afterwards does
        /// not update NhcDyn, Npitch or Nss.
        /// </summary>
        public double NhcDynDefault { get; set; }
        public double NssDefault { get; set; }
        public double NpitchDefault { get; set; }
        
        /// <summary>
        /// The setter stores any value without checking the 1e8–1e10 range. It then refreshes both
        /// enable flags that depend on the dynamic cycle count.
        /// </summary>
        [ParameterDescription(DisplayName = "No. of load cycles from dyn. blade loads ", Symbol = "NHCdyn", StringFormat = "{0:E2}", Unit = "-")]
        [QuantityRangeValue(1.0E8, 1.0E10, "NHCdyn", "E2")]
        public double NhcDyn
        {
            get { return _nhcDyn; }
            set
            {
                _nhcDyn = value;

                OnPropertyChanged(() => EnableNhcDynRelevantOpt);
                OnPropertyChanged(() => EnableNhcDynRelevantStan);
            }
        }

        /// <summary>
        /// Unlike NhcDyn and Npitch, Nss is an auto-property whose own setter raises no
        /// notification.
        /// </summary>
        [ParameterDescription(DisplayName = "No. of load cycles from “start / stop” ", Symbol = "Nss", StringFormat = "{0:E2}", Unit = "-")]
        [QuantityRangeValue(1.0E+4, 1.0E7, "Nss", "E2")]
        public double Nss { get; set; }

        [ParameterDescription(DisplayName = "No. of load cycles from pitch adjustments ", Symbol = "Npitch", StringFormat = "{0:E2}", Unit = "-")]
        [QuantityRangeValue(1.0E7, 1.0E10, "Npitch", "E2")]
        public double Npitch
        {
            get { return _npitch; }
            set
            {
                _npitch = value;

                OnPropertyChanged(() => EnableNpitchRelevantOpt);
            }
        }

        /// <summary>
        /// Computed on each read. It is true only for a ducted propeller whose application is
        /// AuxiliaryThruster or OtherThruster.
        /// </summary>
        public bool IsTunnelThruster => PropellerType == PropellerTypeEnum.Ducted &&
                                         (PropellerApplication == PropellerApplicationEnum.AuxiliaryThruster ||
                                          PropellerApplication == PropellerApplicationEnum.OtherThruster);

        /// <summary>
        /// The safety factors are plain auto-properties. The range attributes describe accepted
        /// input, and UseDefaultValueGeneral fills each one with its lower bound.
        /// </summary>
        [ParameterDescription(DisplayName = "Safety factor vs. yield when two blades are prevented from pitching ", Symbol = "Sf_Max", Unit = "-")]
        [QuantityRangeValue(1.0, 2.0, "Sf_Max", "F3")]
        public double SfMax { get; set; }

        [ParameterDescription(DisplayName = "Safety factor vs. yield at max. hydrodynamic load on blade ", Symbol = "Sf_Hyd ", Unit = "-")]
        [QuantityRangeValue(2.0, 4.0, "Sf_Hyd ", "F3")]
        public double SfHyd { get; set; }

        [ParameterDescription(DisplayName = "Safety factor vs. yield at max. servo pressure", Symbol = "Sf_servo", Unit = "-")]
        [QuantityRangeValue(1.3, 2.0, "Sf_servo", "F3")]
        public double SfServo { get; set; }

        [ParameterDescription(DisplayName = "Safety factor vs. fatigue at 'Start/Stop' cycle", Symbol = "Sf_ss", Unit = "-")]
        [QuantityRangeValue(1.5, 2.0, "Sf_ss", "F3")]
        public double SfSs { get; set; }

        [ParameterDescription(DisplayName = "Safety factor vs. fatigue at 'Pitching' cycle", Symbol = "Sf_Pitch", Unit = "-")]
        [QuantityRangeValue(1.5, 2.0, "Sf_Pitch", "F3")]
        public double SfPitch { get; set; }

        [ParameterDescription(DisplayName = "Safety factor vs. fatigue due to dynamic Blade loads (during pitching)", Symbol = "Sf_HCdyn", Unit = "-")]
        [QuantityRangeValue(1.5, 2.0, "Sf_HCdyn", "F3")]
        public double SfHCdyn { get; set; }

        /// <summary>
        /// Ssf and Mupp carry no range attribute, and neither of the default switches assigns them.
        /// </summary>
        [ParameterDescription(DisplayName = "Additional safety factor for shrink fit", Symbol = "Ssf", Unit = "-")]
        public double Ssf { get; set; }

        [ParameterDescription(DisplayName = "Friction coefficient for shrink fit connection", Symbol = "μ<sub>pp</sub>", Unit = "-")]
        public double Mupp { get; set; }
        
        /// <summary>
        /// Outside deserialization, a blade material choice is copied to both HubMaterial and
        /// ServoCylinderMaterial, so all three match after a user change. While loading, each
        /// material keeps its stored value.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller blade material")]
        public MaterialOfBladeHubCylinderEnum PropellerBladeMaterial
        {
            get
            {
                return _propellerBladeMaterial;
            }
            set
            { 
                _propellerBladeMaterial = value;

                // In ObjectXMLSerializerHelper.DeserializeFromXml<Model.DataModel>(string), it changes the value of Material of blade hub cylinder.
                // It invokes into the following code
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => HubMaterial, _propellerBladeMaterial);
                    SetProperty(() => ServoCylinderMaterial, _propellerBladeMaterial);
                }
            }
        }

        /// <summary>
        /// A null assignment is ignored. Any other value is stored and refreshes the tab indicator.
        /// </summary>
        [ParameterDescription(DisplayName = "Height from propeller centre to the location of resulting bearing support force      ", Symbol = "H<sub>flange</sub>")]
        public Length HFlange
        {
            get { return _hblFlange; }

            set
            {
                if (value == null)
                    return;

                _hblFlange = value;
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// When the count changes outside deserialization, blade weight is re-estimated as 60·Dp³/Z
        /// kg with Dp in metres. For example, Dp = 4 m and Z = 4 gives 60·64/4 = 960 kg. RSFex is
        /// also reset to DefaultRSFex.
        /// </summary>
        [ParameterDescription(DisplayName = "Number of blades", Symbol = "Z", Unit = "-")]
        [QuantityRangeValue(2, 6, "Z", "F3")]
        public int NumberOfBlades
        {
            get { return _numberOfBlades; }
            set
            {
                if (_numberOfBlades != value)
                {
                    _numberOfBlades = value;

                    // The check for a count above zero keeps the weight formula from dividing by
                    // zero.
                    if (!ObjectXMLSerializerHelper.IsSerializing && _numberOfBlades > 0)
                    {
                        // If PropellerDiameter is still 0 m, the estimated weight is 0 kg.
                        SetProperty(() => Wblade, 60 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 3.0) / _numberOfBlades * Mass.Kilogram);

                        SetProperty(() => RSFex, DefaultRSFex);
                    }
                }

                // Dependent parameters are refreshed on every assignment, even when the count is
                // unchanged or a file is being loaded.
                RefreshParameter(() => C60);
                RefreshParameter(() => Wblade);
                RefreshParameter(() => C70);
                RefreshParameter(() => C80);
                RefreshParameter(() => RSFf);
                RefreshParameter(() => RSFb);
                RefreshParameter(() => RSFex);

                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// On a change outside deserialization, this setter recomputes PD70 = Hd70/Dp, PDMCR =
        /// Hmcr70/Dp and PhiMcr = atan(Hmcr70 / (0.7·π·Dp)). For example, Dp = 4 m and Hmcr70 = 4.4
        /// m give PDMCR = 1.1 and PhiMcr = atan(4.4/8.796) ≈ 0.464 rad ≈ 26.6°.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller diameter", Symbol = "D<sub>p</sub>")]
        public Length PropellerDiameter
        {
            get { return _propellerDiameter; }
            set
            {
                if (_propellerDiameter != value)
                {
                    _propellerDiameter = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // This guard keeps a zero or negative diameter from being used as a
                        // divisor.
                        if (_propellerDiameter.Amount > 0)
                        {
                            // The pitch ratios divide raw Amount values, so they are dimensionless
                            // only when both Lengths carry the same unit. The PhiMcr formula
                            // converts both to metres first.
                            SetProperty(() => PD70, Hd70.Amount / _propellerDiameter.Amount);

                            SetProperty(() => PDMCR, Hmcr70.Amount / _propellerDiameter.Amount);
                            SetProperty(() => PhiMcr, Math.Atan(Hmcr70.ConvertTo(Length.Meter) / (0.7 * Math.PI * PropellerDiameter.ConvertTo(Length.Meter))) * Angle.Radian);
                        }

                        // The blade weight is re-estimated with the same 60·Dp³/Z formula as the
                        // NumberOfBlades setter, which replaces any weight entered earlier.
                        if (NumberOfBlades > 0)
                        {
                            SetProperty(() => Wblade, 60 * Math.Pow(_propellerDiameter.ConvertTo(Length.Meter), 3.0) / NumberOfBlades * Mass.Kilogram);
                        }
                    }
                }

                // The Dp-related refresh runs on every assignment, whether or not the diameter
                // changed.
                RefreshParameterRelatedToDp();

                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Propeller diameter
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller diameter", Symbol = "Dp", Unit = "m")]
        [QuantityRangeValue(typeof(Length), "0.5 m", "12.0 m", "m", "Dp", "F3")]
        public double PropellerDiameterFacade
        {
            get { return _propellerDiameterFacade; }
            // The raw metre value is stored, and then the full PropellerDiameter setter runs with
            // all its derivations. The PropellerDiameter setter never writes this field back, so
            // assigning PropellerDiameter directly leaves the facade value as it was.
            set
            {
                _propellerDiameterFacade = value;
                PropellerDiameter = _propellerDiameterFacade * Length.Meter;
            }
        }
    
        /// <summary>
        /// Stored without a null check and only refreshes the tab indicator. It is refreshed, not
        /// assigned, when the blade count changes.
        /// </summary>
        [ParameterDescription(DisplayName = "Expanded chord length at 0.6R", Symbol = "C<sub>60</sub>")]
        public Length C60
        {
            get { return _chordLength60R; }

            set
            {
                _chordLength60R = value;

                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Blade flange diameter", Symbol = "D<sub>flange</sub>")]
        public Length Dfl
        {
            get { return _bladeFlangeDiameter; }

            set
            {
                if (value == null)
                    return;

                _bladeFlangeDiameter = value;
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// A null assignment is ignored. A value entered here is overwritten whenever the blade
        /// count or diameter changes outside deserialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Weight of propeller blade", Symbol = "W<sub>blade</sub>")]
        public Mass Wblade
        {
            get { return _weightOfPropellerBlade; }
            set
            {
                if (value == null)
                    return;

                _weightOfPropellerBlade = value;
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Turning this on outside deserialization sets Rgrav to 0.55 (within 0.4–0.7), DeltaRatt
        /// to 0.2 (within 0.1–0.3), and CTHmax and CFtmax to 2, their lower bound. Turning it off
        /// keeps the current values.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValuePropBlade
        {
            get { return _useDefaultValuePropBlade; }
            set
            {
                _useDefaultValuePropBlade = value;

                // In ObjectXMLSerializerHelper.DeserializeFromXml<Model.DataModel>(string), it changes the value of UseDefaultValueXX property.
                // It invokes into the following code
                if (value && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => Rgrav, 0.55);
                    SetProperty(() => DeltaRatt, 0.2);
                    SetProperty(() => CTHmax, 2d);
                    SetProperty(() => CFtmax, 2d);
                }

                OnPropertyChanged(() => EnableOptInputPropBlade);
            }
        }

        [ParameterDescription(DisplayName = "Relative radius for radial centre of gravity", Symbol = "Rgrav", Unit = "-")]
        [QuantityRangeValue(0.4, 0.7, "Rgrav", "F3")]
        public double Rgrav { get; set; }

        [ParameterDescription(DisplayName = "Relative movement, blade force point of attack (Relative C60)", Symbol = "ΔRatt", Unit = "-")]
        [QuantityRangeValue(0.1, 0.3, "ΔRatt", "F3")]
        public double DeltaRatt { get; set; }

        [ParameterDescription(DisplayName = "Maximum blade thrust / MCR mean value", Symbol = "CTHmax", Unit = "-")]
        [QuantityRangeValue(2.0, 4.0, "CTHmax", "F3")]
        public double CTHmax { get; set; }

        [ParameterDescription(DisplayName = "Maximum tangential blade force / MCR mean value", Symbol = "CFtmax", Unit = "-")]
        [QuantityRangeValue(2.0, 4.0, "CFtmax", "F3")]
        public double CFtmax { get; set; }

        /// <summary>
        /// There is no equality check, so every assignment recomputes PD70 when the diameter is
        /// positive. For example, Hd70 = 3.2 m with Dp = 4 m gives 0.8.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller design pitch at 0.7R", Symbol = "H0.7des")]
        public Length Hd70
        {
            get { return _hd70; }
            set
            {
                _hd70 = value;

                if (!ObjectXMLSerializerHelper.IsSerializing && PropellerDiameter.Amount > 0)
                {
                    SetProperty(() => PD70, _hd70.Amount / PropellerDiameter.Amount);
                }

                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Propeller design pitch at 0.7R
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller design pitch at 0.7R", Symbol = "H0.7des", Unit = "m")]
        public double Hd70Facade
        {
            get { return _hd70Facade; }
            // The Hd70 setter is always called, so PD70 is recomputed even when the same metre
            // value is entered again.
            set
            {
                _hd70Facade = value;
                Hd70 = _hd70Facade * Length.Meter;
            }
        }

        /// <summary>
        /// A changed MCR pitch updates PhiMcr and PDMCR with the same formulas as the diameter
        /// setter, so the two stay consistent whichever input the user edits last.
        /// </summary>
        [ParameterDescription(DisplayName = "Pitch at 0.7R in MCR condition", Symbol = "Hmcr")]
        public Length Hmcr70
        {
            get { return _hmcr70; }
            set
            {
                if (_hmcr70 != value)
                {
                    _hmcr70 = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing && PropellerDiameter.Amount > 0)
                    {
                        SetProperty(() => PhiMcr, Math.Atan(_hmcr70.ConvertTo(Length.Meter) / (0.7 * Math.PI * PropellerDiameter.ConvertTo(Length.Meter))) * Angle.Radian);
                        SetProperty(() => PDMCR, _hmcr70.Amount / PropellerDiameter.Amount);
                    }
                }
                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Pitch at 0.7R in MCR condition", Symbol = "Hmcr", Unit = "m")]
        public double Hmcr70Facade
        {
            get { return _hmcr70Facade; }
            set
            {
                _hmcr70Facade = value;
                Hmcr70 = _hmcr70Facade * Length.Meter;
            }
        }

        /// <summary>
        /// NaN and infinite estimates are dropped, keeping the previous value, and no notification
        /// is raised.
        /// </summary>
        public double Hmcr70Estimate
        {
            get { return _hmcr70Estimate; }
            set
            {
                if (double.IsNaN(value))
                    return;

                if (double.IsInfinity(value))
                    return;

                _hmcr70Estimate = value;
            }
        }

        public Length HdRoot { get; set; }
        /// <summary>
        /// Clears the thrust estimate whenever root pitch is entered in metres. Assigning HdRoot
        /// directly does not clear it.
        /// </summary>
        public double HdRootFacade
        {
            get { return _hdRootFacade; }
            set
            {
                _hdRootFacade = value;
                HdRoot = _hdRootFacade * Length.Meter;
                ResetEstimationResultTho();
            }
        }
        public Length Hd100 { get; set; }

        /// <summary>
        /// Follows the same pattern as HdRootFacade: the metre value becomes Hd100 and the thrust
        /// estimate is reset. Setting Hd100 directly skips the reset.
        /// </summary>
        public double Hd100Facade
        {
            get { return _hd100Facade; }
            set
            {
                _hd100Facade = value;
                Hd100 = _hd100Facade * Length.Meter;
                ResetEstimationResultTho();
            }
        }

        /// <summary>
        /// The HasApplied* flags are written by XmlSerializer, while the HasCalculated* flags are
        /// XmlIgnore. After loading, only the applied flags are restored and the calculated flags
        /// start as false.
        /// </summary>
        public bool HasAppliedEstHmcr { get; set; }
        [XmlIgnore]
        public bool HasCalculatedEstHmcr { get; set; }

        [XmlIgnore]
        public bool HasCalculatedEstTho { get; set; }
        public bool HasAppliedEstTho { get; set; }
        [XmlIgnore]
        public bool HasCalculateEstMt { get; set; }
        public bool HasAppliedEstMt { get; set; }

        /// <summary>
        /// Changes smaller than EPSILON are ignored completely. A real change resets RSFex to
        /// DefaultRSFex, except during deserialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Blade area ratio", Symbol = "EAR", Unit = "-")]
        [QuantityRangeValue(0.35, 0.8, "EAR", "F3")]
        public double EAR
        {
            get { return _ear; }
            set
            {
                if (Math.Abs(_ear - value) > EPSILON)
                {
                    _ear = value;
                    OnPropertyChanged(() => TabGeneralCircleColor);

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                        SetProperty(() => RSFex, DefaultRSFex);
                }
            }
        }
        
        /// <summary>
        /// Uses the same EPSILON tolerance as EAR. A real change only refreshes the tab indicator.
        /// </summary>
        [ParameterDescription(DisplayName = "MCR ship speed", Symbol = "V<sub>s</sub>", Unit = "Knots")]
        [QuantityRangeValue(0, 50, "Vs", "F3")]
        public double Vs
        {
            get { return _vs; }
            set
            {
                if (Math.Abs(_vs - value) > EPSILON)
                {
                    _vs = value;
                    OnPropertyChanged(() => TabGeneralCircleColor);
                }
            }
        }

        /// <summary>
        /// Uses the same tolerance pattern as Vs. The 0–0.6 range is not enforced by the setter.
        /// </summary>
        [ParameterDescription(DisplayName = "Effective mean wake fraction", Symbol = "w", Unit = "-")]
        [QuantityRangeValue(0, 0.6, "w", "F3")]
        public double W
        {
            get { return _w; }
            set
            {
                if (Math.Abs(_w - value) > EPSILON)
                {
                    _w = value;
                    OnPropertyChanged(() => TabGeneralCircleColor);
                }
            }
        }

        /// <summary>
        /// A change beyond EPSILON clears the Mt estimate, since that estimate depends on this wake
        /// value.
        /// </summary>
        public double DeltaW
        {
            get { return _deltaW; }
            set
            {
                if (Math.Abs(_deltaW - value) > EPSILON)
                {
                    _deltaW = value;
                    ResetEstimationResultMt();
                }
            }
        }

        /// <summary>
        /// Uses the same tolerance pattern. The 0–1 range comes only from the attribute.
        /// </summary>
        [ParameterDescription(DisplayName = "Relative root radius", Symbol = "r<sub>Root</sub>", Unit = "-")]
        [QuantityRangeValue(0, 1, "rRoot", "F3")]
        public double RelativeRootRadius
        {
            get { return _relativeRootRadius; }
            set
            {
                if (Math.Abs(_relativeRootRadius - value) > EPSILON)
                {
                    _relativeRootRadius = value;
                    OnPropertyChanged(() => TabGeneralCircleColor);
                }
            }
        }

        /// <summary>
        /// Marks the thrust estimate as not calculated and sets ThoEstimate to 0 kN through
        /// SetProperty. Zero passes the NaN and infinity filter, so the clear always takes effect.
        /// HasAppliedEstTho is left unchanged.
        /// </summary>
        private void ResetEstimationResultTho()
        {
            HasCalculatedEstTho = false;
            SetProperty(() => ThoEstimate, 0 * Force.Kilonewton);
        }
    }
}
