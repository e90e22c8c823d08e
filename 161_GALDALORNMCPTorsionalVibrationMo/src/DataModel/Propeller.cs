/*
 * Models a propeller as one inertia of the torsional vibration model. It holds the geometry,
 * pitch, damping and ice-class inputs edited in a property grid, derives entrained-water inertia
 * and bollard-condition speed from them, and writes the propeller's blocks into the calculation
 * parameter file. Setters throw NmcpException on out-of-range input, except while
 * TvcDataModelHelper.IsSerializing is set; in that case the old value is kept without an error.
 * Changing IceClass, Type or SpeedMCR recomputes SpeedBollardCondition, and a changed IsIcebreaker
 * pushes ice defaults into the load cases of TvcDataModel.Current. GetParameterLine drives export
 * and, for frequency-domain ice cases, builds harmonic ice tables through IceClassCriteria and
 * writes them as text files.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using UndoRedo = GALDALOR.NMCP.Common.Core.UndoRedo;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Serialization;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.TorsionalVibration.Model.Result;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
    using Math = System.Math;

    /// <summary>
    /// Propeller class
    /// </summary>
    [Serializable]
    public partial class Propeller : PowerConsumerInertia
    {
        #region fields definitions

        /// <summary>
        /// Propeller inertia of entrained water
        /// </summary>
        private MassMomentOfInertia _inertiaOfEntrainedWater;

        /// <summary>
        /// Propeller inertia of entrained water for zero pitch ratio
        /// </summary>
        private MassMomentOfInertia _inertiaOfEntrainedWater0Pitch;

        /// <summary>
        /// Damping calculation model
        /// </summary>
        private string _dampingModel;

        /// <summary>
        /// Entrained water calculation model
        /// </summary>
        private string _entrainedWaterModel;

        /// <summary>
        /// Level of iceclass (Finland, Sweden, Baltic, other or no ice class)
        /// </summary>
        private string _iceClass;

        /// <summary>
        /// BladeNumber property
        /// </summary>
        private int _bladeNumber;

        /// <summary>
        /// DiameterPropellerBoss property
        /// </summary>
        private Length _diameterPropeller;

        /// <summary>
        /// DiameterBoss property (c)
        /// </summary>
        private Length _diameterBoss;

        /// <summary>
        /// Fixed or controllable pich propeller
        /// </summary>
        private string _type;

        /// <summary>
        /// Pitch percentage
        /// </summary>
        private double _pitchPercent;

        /// <summary>
        /// Pitch ratio (p/d)
        /// </summary>
        private double _pitchRatio;

        /// <summary>
        /// Whether propeller is icebreaker
        /// </summary>
        private bool _isIcebreaker;

        /// <summary>
        /// Frahm-number (normally around 2.8 for propeller and 1.9 for water jet)
        /// </summary>
        private double _frahmNumber;

        /// <summary>
        /// Archer-number (normally in the range 25-30 and minimum 20)
        /// </summary>
        private double _archerNumber;

        /// <summary>
        /// Knuckle-point of propeller variable damping curve. A value of 0.5 will represent 50% of MCR speed (Example 50%=0.5)
        /// </summary>
        private double _knucklePoint = 0.5;

        /// <summary>
        /// Propeller rotational speed at bollard condtion which is used in calculation maximum propeller ice torque (Qmax) in the steady-state approach of handling ice impacting.
        /// </summary>
        private RotationalSpeed _speedBollardCondition = new RotationalSpeed();

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the Propeller class
        /// </summary>
        public Propeller()
        {
            // Defaults for a new propeller. Most fields are written directly, so the validation
            // and side effects in the setters do not run here.
            PhaseAngle = new Angle();

            InertiaInAir = new MassMomentOfInertia();
            // Assigning through the property also sets the zero-pitch inertia to 25% of this empty
            // value, and the next line then replaces it with its own empty instance.
            InertiaOfEntrainedWater = new MassMomentOfInertia();
            InertiaOfEntrainedWater0Pitch = new MassMomentOfInertia();
            // Both diameters start at a tiny positive length, not zero. This meets the
            // greater-than-zero rule of their setters and keeps the division by the propeller
            // diameter finite in the entrained-water formula and in IceCommonDataInstance.
            _diameterBoss = new Length(0.0000000001);
            _diameterPropeller = new Length(0.0000000001);
            // Each model string starts at entry 0 of its Utility list. Only entry 1 of both
            // DampingModel and EntrainedWaterModel, set together, switches the
            // InertiaOfEntrainedWater getter to its computed value.
            _dampingModel = Utility.DampingModel[0];
            _entrainedWaterModel = Utility.EntrainedWaterModel[0];
            _frahmNumber = 1;
            _pitchRatio = 1;
            _archerNumber = 20;
            // 0.15 is a fraction (15%). At export this value is multiplied by 100, so the
            // zero-pitch entry is written as 15.000.
            _pitchPercent = 0.15;
            _bladeNumber = 1;
            _type = Utility.PitchType[0];
            _iceClass = Utility.IceClass[0];
            FirstOrderTorqueAmplitude = 0;
            SecondOrderTorqueAmplitude = 0;
            // Goes through the property, but false equals the field's default, so the load-case
            // update in the setter is not triggered.
            IsIcebreaker = false;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets whether this vibration component is reference mass
        /// </summary>
        [Browsable(true)]
        public override bool IsReferenceMass
        {
            // Passes straight through to the base class. The override only re-declares the
            // property with Browsable(true) so it shows in the grid.
            get => base.IsReferenceMass;
            set => base.IsReferenceMass = value;
        }
        /// <summary>
        /// Gets or sets the propeller inertia in air
        /// </summary>
        [Description("Inertia in air")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public MassMomentOfInertia InertiaInAir { get; set; }

        /// <summary>
        /// Gets or sets the propeller inertia of entrained water
        /// </summary>
        [Description("Inertia of entrained water. For controllable pitch propeller installations it is the inertia of entrained water at full pitch.")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(InertiaOfEntrainedWaterTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [XmlElement("InertiaInWater", IsNullable = false)]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public MassMomentOfInertia InertiaOfEntrainedWater
        {
            // When both model strings are at entry 1, every read recomputes the inertia from
            // geometry and overwrites the stored field. It also resets the zero-pitch inertia to
            // 25% of the result, so any read, including through MomentOfInertia or during export,
            // discards a manually entered zero-pitch value. In every other case the stored value
            // is returned as set.
            get
            {
                if (EntrainedWaterModel == Utility.EntrainedWaterModel[1] && DampingModel == Utility.DampingModel[1])
                {
                    double entrainedWater = 0;
                    // Sea-water density in kg/m³, used as ρ in the formula below; all lengths are
                    // converted to metres so the result is in kg·m².
                    double waterDensity = 1025; // kg/m3
                    double constant = 3.0 / 18.0;  // does not apply for open propeller type 
                    double diameterBossMeter = DiameterBoss.ConvertTo(Length.Meter);
                    double diameterPropellerMeter = DiameterPropeller.ConvertTo(Length.Meter);
                    int bladeNum = this.BladeNumber;
                    // Pitch is rebuilt as PitchRatio × diameter, so the pitch/diameter term in the
                    // formula reduces back to PitchRatio.
                    double pitch = this.PitchRatio * diameterPropellerMeter;
                    double expandedAreaRatio = this.ExpandedAreaRatio;
                    // Computes ρ/2 · (c − ½(d/D)² + ⅓(d/D)³) · D⁵ / (π·Z) · (P/D)² · EAR².
                    // Example: D = 4 m, boss d = 1 m, Z = 4, P/D = 1 and EAR = 0.5 give a bracket
                    // of 0.140625, then 512.5 × 0.140625 × 1024 / 12.566 × 0.25 ≈ 1468 kg·m². An
                    // EAR of 0 yields zero.
                    entrainedWater = waterDensity / 2 * (constant - 0.5 * Math.Pow(diameterBossMeter / diameterPropellerMeter, 2) + (1.0 / 3.0) * Math.Pow(diameterBossMeter / diameterPropellerMeter, 3))
                        * Math.Pow(diameterPropellerMeter, 5) / (Math.PI * bladeNum) * Math.Pow(pitch / diameterPropellerMeter, 2) * Math.Pow(expandedAreaRatio, 2);
                    _inertiaOfEntrainedWater = entrainedWater * MassMomentOfInertia.KilogramMeterSquared;
                    // Zero-pitch entrained water is tied to 25% of the full-pitch value, e.g. 1468
                    // kg·m² gives about 367 kg·m².
                    this.InertiaOfEntrainedWater0Pitch = 0.25 * this._inertiaOfEntrainedWater;
                    return _inertiaOfEntrainedWater;
                }
                else
                {
                    return _inertiaOfEntrainedWater;
                }
            }

            set
            {
                // The raw value is stored first, so the 25% derivation below uses the new value.
                this._inertiaOfEntrainedWater = value;
                // During deserialization the zero-pitch inertia read from the file is kept. On any
                // other assignment it is recomputed as a quarter of the new full-pitch value,
                // replacing whatever was entered before.
                if (!TvcDataModelHelper.IsSerializing)
                {
                    this.InertiaOfEntrainedWater0Pitch = 0.25 * this._inertiaOfEntrainedWater;
                }
            }
        }

        /// <summary>
        /// Gets or sets the propeller inertia of entrained water for zero pitch ratio
        /// </summary>
        [Description("Inertia of entrained water of propellers at zero pitch, it normally has 10-25% of the entrained water at full pitch, use 25% as default value. ")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(InertiaOfEntrainedWater0PitchTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public MassMomentOfInertia InertiaOfEntrainedWater0Pitch
        {
            get
            {
                return _inertiaOfEntrainedWater0Pitch;
            }

            set
            {
                _inertiaOfEntrainedWater0Pitch = value;
            }
        }

        /// <summary>
        /// Gets or sets Damping model property.
        /// </summary>
        /// <exception cref="NmcpException">
        /// Not valid damping model value
        /// </exception>
        [Description("Select propeller damping calculation method")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(DampingModelConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\rDampingModel")]
        [ToolTipAttribute(ShowToolTip = true)]
        public string DampingModel
        {
            get
            {
                return _dampingModel;
            }

            set
            {
                // The converter's ValidateValue decides which strings are accepted. A rejected
                // string leaves the previous model unchanged, and throws only outside
                // deserialization.
                if (DampingModelConverter.ValidateValue(value))
                {
                    _dampingModel = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Not valid damping model value");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets entrained water model property.
        /// </summary>
        /// <exception cref="NmcpException">
        /// Not valid entrained water model value
        /// </exception>
        [Description("Select calculation method for entrained water")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(EntrainedWaterModelConverter))]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public string EntrainedWaterModel
        {
            get
            {
                return _entrainedWaterModel;
            }

            set
            {
                // Same pattern as DampingModel: the converter decides which strings are valid, and
                // an invalid string throws only when not deserializing.
                if (EntrainedWaterModelConverter.ValidateValue(value))
                {
                    _entrainedWaterModel = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Not valid entrained water model value");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets IceClass property
        /// </summary>
        /// <exception cref="NmcpException">
        /// Not valid ice class setting
        /// </exception>
        [Description("Ice class notation")]
        [Category("\r\r\rGeneral propeller data")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\rIceClass")]
        [ToolTipAttribute(ShowToolTip = true)]
        [TypeConverter(typeof(IceClassConverter))]
        public string IceClass
        {
            get { return _iceClass; }
            set
            {
                // Only strings the IceClassConverter accepts are stored; the previous value is
                // kept to detect a real change.
                if (IceClassConverter.ValidateValue(value))
                {
                    string oldValue = _iceClass;
                    _iceClass = value;

                    // The bollard speed is recomputed only on a real change to an actual ice
                    // class. The check ignores case and surrounding spaces of the literal, skips
                    // deserialization, and skips while the undo/redo service is recording, so
                    // replaying history does not overwrite restored values.
                    if (!_iceClass.Trim().Equals("No ice class", StringComparison.OrdinalIgnoreCase) && !TvcDataModelHelper.IsSerializing
                        && !UndoRedo.UndoRedoService.IsAddingRedoUndoAction && _iceClass != oldValue)
                    {
                        // Bollard speed is 85% of SpeedMCR when the type is PitchType[0] and the
                        // model has a diesel engine, otherwise 100%. For example, 120 rpm gives
                        // 102 rpm or 120 rpm. Reading SpeedMCR here runs its getter, which may
                        // first pull the speed from the driving element.
                        SpeedBollardCondition.Amount = this._type == Utility.PitchType[0] && ResultHelper.HasDieselEngine() ? 0.85 * this.SpeedMCR.Amount : this.SpeedMCR.Amount;
                    }
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Not valid ice class setting");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets BladeNumber property
        /// </summary>
        /// <exception cref="NmcpException">
        /// BladeNumber must be larger than zero
        /// </exception>
        [Description("Number of propeller blades")]
        [Category("\r\r\rGeneral propeller data")]
        [LargerThanZeroAttribute]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\rBladeNumber")]
        [ToolTipAttribute(ShowToolTip = true)]
        public int BladeNumber
        {
            get
            {
                return _bladeNumber;
            }

            set
            {
                // Only positive counts are accepted. The ice harmonic arrays are sized from this
                // value as 4 × BladeNumber + 1, e.g. 17 entries for four blades.
                if (value > 0)
                {
                    _bladeNumber = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("BladeNumber must be larger than zero");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets DiameterPropeller property
        /// </summary>
        /// <exception cref="NmcpException">
        /// DiameterPropeller must be larger than zero
        /// </exception>
        [Description("Propeller blade diameter")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(DiameterPropellerTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [LargerThanZeroAttribute]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\rDiameterPropeller")]
        [ToolTipAttribute(ShowToolTip = true)]
        public Length DiameterPropeller
        {
            get
            {
                return _diameterPropeller;
            }

            set
            {
                // The check is on the raw Amount in whatever unit the Length carries. Zero or
                // negative values throw outside deserialization and are ignored during it.
                if (value.Amount > 0)
                {
                    _diameterPropeller = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("DiameterPropeller must be larger than zero");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets ExpandedAreaRatio
        /// </summary>
        [Description("Expanded area ratio (Ae/Ao)")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(ExpandedAreaRatioTypeConverter))]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\rExpandedAreaRatio")]
        public double ExpandedAreaRatio { get; set; }

        /// <summary>
        /// Gets or sets MomentOfInertia property
        /// </summary>
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public override MassMomentOfInertia MomentOfInertia
        {
            // Read-only total of air and entrained-water inertia. Because it reads
            // InertiaOfEntrainedWater, it can trigger that getter's recomputation and its reset of
            // the zero-pitch inertia.
            get { return InertiaOfEntrainedWater + InertiaInAir; }
        }

        /// <summary>
        /// Gets the Propeller Moment of Inertia for the zero pitch ratio in [kgm2]
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public MassMomentOfInertia MomentOfInertia0Pitch
        {
            // Uses the stored zero-pitch field, which is refreshed only by the
            // InertiaOfEntrainedWater getter and setter. If that property has not been read since
            // the geometry changed, this sum can be based on an older value.
            get { return InertiaOfEntrainedWater0Pitch + InertiaInAir; }
        }
        /// <summary>
        /// Gets or sets DiameterBoss property (c)
        /// </summary>
        /// <exception cref="Exception">
        /// DiameterBoss must be larger than zero
        /// </exception>
        [Description("Propeller boss (hub) diameter")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(DiameterBossTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [LargerThanZeroAttribute]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\rDiameterBoss")]
        [ToolTipAttribute(ShowToolTip = true)]
        public Length DiameterBoss
        {
            get { return _diameterBoss; }
            set
            {
                // Same positive-amount rule as DiameterPropeller. The boss diameter also feeds the
                // hub ratio in IceCommonDataInstance and the boss term of the entrained-water
                // formula.
                if (value.Amount > 0)
                {
                    _diameterBoss = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("DiameterBoss must be larger than zero");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets Type property
        /// </summary>
        /// <exception cref="NmcpException">
        /// Not valid pitch type value
        /// </exception>
        [Description("Fixed pitch (FPP) or controllable pitch (CPP) propeller type")]
        [Category("\r\r\rGeneral propeller data")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\rType")]
        [ToolTipAttribute(ShowToolTip = true)]
        [TypeConverter(typeof(PitchTypeConverter))]
        public string Type
        {
            get { return _type; }
            set
            {
                // The PitchTypeConverter decides which strings are valid. The stored value is
                // compared with PitchType[0] both when deriving bollard speed and when writing the
                // type flag at export.
                if (PitchTypeConverter.ValidateValue(value))
                {
                    _type = value;
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        // Recomputes bollard speed only if an ice class is set and the current
                        // bollard speed still equals one of the two automatic values, SpeedMCR or
                        // 0.85 × SpeedMCR, within 0.001. Example: MCR 100 rpm and bollard 85 rpm
                        // are re-derived on a type change, but a hand-entered 90 rpm is left
                        // alone.
                        if (this.IceClass != "No ice class" && (Math.Abs(this.SpeedBollardCondition.Amount - this.SpeedMCR.Amount) < 0.001 || Math.Abs(this.SpeedBollardCondition.Amount - 0.85 * this.SpeedMCR.Amount) < 0.001))
                        {
                            SpeedBollardCondition.Amount = this._type == Utility.PitchType[0] && ResultHelper.HasDieselEngine() ? 0.85 * this.SpeedMCR.Amount : this.SpeedMCR.Amount;
                        }
                    }
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Not valid pitch type value");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets PitchPercent property
        /// </summary>
        [Description("A zero pitch propeller will require a demand torque of roughly 15% of the corresponding demand torque at design pitch (Example: 15% = 0.15)")]
        [Category("\r\r\rGeneral propeller data")]
        [QuantityRangeValue(0, 1)]
        [TypeConverter(typeof(PitchPercentTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [ReadOnly(false), Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public double PitchPercent
        {
            get
            {
                return _pitchPercent;
            }

            set
            {
                // The setter accepts 0 to 100 inclusive. The default and the export treat the
                // value as a fraction, writing it times 100, e.g. 0.15 → 15.000.
                if (value >= 0 && value <= 100)
                {
                    _pitchPercent = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("PitchPercent must be between 0 and 100");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets PitchRatio property
        /// </summary>
        [Description("Propeller pitch ratio (ratio of pitch to diameter)")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(PitchRatioTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [LargerThanZeroAttribute]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\rPitchRatio")]
        [ToolTipAttribute(ShowToolTip = true)]
        public double PitchRatio
        {
            get
            {
                return _pitchRatio;
            }

            set
            {
                // Must be strictly positive. It is used squared in the entrained-water formula and
                // passed to the ice calculation as a manual pitch ratio.
                if (value > 0)
                {
                    _pitchRatio = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("PitchRatio must be larger than zero");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets Ducted property
        /// </summary>
        [Description("For ducted propellers the damping formula of Schwaneke should be increased by about 30%")]
        [Category("\r\r\rGeneral propeller data")]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public bool Ducted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsIcebreaker property
        /// </summary>
        [Description("Only relevant for Polar ice class. If 'True', the default value of Paramter Cq will follows the icebreaker requirements according to OBBEBEX Rule Part5 Chapter10 Section10 [ICEBREAKER].")]
        [Category("\r\r\rGeneral propeller data")]
        [DisplayName("\r\r\r\r\r\rIsIcebreaker")]
        [TypeConverter(typeof(IceBreakerConverter))]
        [Browsable(true)]
        public bool IsIcebreaker
        {
            get
            {
                return _isIcebreaker;
            }

            set
            {
                // The old value is kept so the load-case update below runs only when the flag
                // actually changes.
                var preValue = this._isIcebreaker;

                this._isIcebreaker = value;
                // Outside deserialization, a changed flag is copied into every load case of every
                // operating mode of the current model, and that load case's Cq and Alphai are
                // reset to defaults. Any values a user entered there are replaced.
                if (!TvcDataModelHelper.IsSerializing && preValue != this._isIcebreaker)
                {
                    if (TvcDataModel.Current != null && TvcDataModel.Current.Data.OperatingModes.Count > 0)
                    {
                        foreach (var operatingMode in TvcDataModel.Current.Data.OperatingModes)
                        {
                            if (operatingMode.LoadCaseList.Count == 0)
                            {
                                continue;
                            }

                            foreach (var loadCase in operatingMode.LoadCaseList)
                            {
                                // The flag is assigned before CqDefault and AlphaiDefault are
                                // read, so those reads see the new setting.
                                loadCase.LoadCaseIce.IceCommonDataLC.IsIceBreaker = this._isIcebreaker;
                                loadCase.LoadCaseIce.Cq = loadCase.LoadCaseIce.IceCommonDataLC.CqDefault;
                                // LoadCaseIce.Alphai is an Angle built by treating the default as
                                // degrees, while the copy kept in IceCommonDataLC below stays a
                                // plain number.
                                loadCase.LoadCaseIce.Alphai = loadCase.LoadCaseIce.IceCommonDataLC.AlphaiDefault * Angle.Degree;

                                // Set content of variable IceCommonDataLC according to changes in UI for propagator checking.
                                loadCase.LoadCaseIce.IceCommonDataLC.Cq = loadCase.LoadCaseIce.IceCommonDataLC.CqDefault;
                                loadCase.LoadCaseIce.IceCommonDataLC.Alphai = loadCase.LoadCaseIce.IceCommonDataLC.AlphaiDefault;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets KnucklePoint of propeller variable damping curve property.
        /// </summary>
        [Description("Knuckle-point of propeller variable damping curve. A value of 0.5 will represent 50% of MCR speed (Example 50%=0.5)")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(KnucklePointTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [QuantityRangeValue(0, 1)]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\r\rKnucklePoint")]
        [ToolTipAttribute(ShowToolTip = true)]
        public double KnucklePoint
        {
            get
            {
                return _knucklePoint;
            }

            set
            {
                // Zero is excluded and 1 is included. At export the value is written times 100, so
                // the default 0.5 becomes 50.000.
                if (value > 0 && value <= 1)
                {
                    _knucklePoint = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Knuckle point must be between 0 and 1");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets FrahmNumber property.
        /// </summary>
        [Description("Frahm-number (normally around 2.8 for propeller and 1.9 for water jet")]
        [Category("\r\r\rGeneral propeller data")]
        [TypeConverter(typeof(FrahmNumberTypeConverter))]
        [QuantityRangeValue(1, 5)]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\r\rFrahmNumber")]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [ToolTipAttribute(ShowToolTip = true)]
        public double FrahmNumber
        {
            get
            {
                return _frahmNumber;
            }

            set
            {
                // Inclusive range 1 to 5, matching the QuantityRangeValue attribute. The value is
                // written as-is into the third component line.
                if (value >= 1 && value <= 5)
                {
                    _frahmNumber = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("FrahmNumber must be between 1 and 5");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets ArcherNumber property.
        /// </summary>
        [Description("Archer-number (normally in the range 25-30 and minimum 20)")]
        [Category("\r\r\rGeneral propeller data")]
        [QuantityRangeValue(20, 50)]
        [TypeConverter(typeof(ArcherNumberTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [ReadOnly(false), Browsable(true)]
        [DisplayName("\r\r\rArcherNumber")]
        [ToolTipAttribute(ShowToolTip = true)]
        public double ArcherNumber
        {
            get
            {
                return _archerNumber;
            }

            set
            {
                // Inclusive range 20 to 50. The constructor's default of 20 sits at the lower
                // bound.
                if (value >= 20 && value <= 50)
                {
                    _archerNumber = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("ArcherNumber must be between 20 and 50");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets AbsDamping property.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [ToolTipAttribute(ShowToolTip = true)]
        public override TvcDamping AbsDamping
        {
            get
            {
                return this._absDamping;
            }

            set
            {
                // Setting a different absolute damping clears both magnifier values, so absolute
                // damping and magnifier-based damping are never both active after an edit.
                if (_absDamping != value)
                {
                    _dynamicMagnifier = 0;
                    _dynamicMagnifierPercent = 0;
                    this._absDamping = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets DynamicMagnifier property.
        /// </summary>
        [TypeConverter(typeof(PropellerDampingTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        [ToolTipAttribute(ShowToolTip = true)]
        public override double DynamicMagnifier
        {
            get
            {
                return _dynamicMagnifier;
            }

            set
            {
                // While deserializing, only the raw field is restored, so the damping and
                // percentage read from the file are kept as loaded.
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifier = value;
                }
                else
                {
                    // Entering a magnifier replaces the absolute damping with a fresh TvcDamping.
                    // The paired percentage is derived as 1 / (2·magnifier), e.g. 25 → 0.02. Zero
                    // maps to zero, which avoids a division by zero.
                    _absDamping = new TvcDamping();
                    _dynamicMagnifier = value;
                    if (_dynamicMagnifier == 0)
                    {
                        _dynamicMagnifierPercent = 0;
                    }
                    else
                    {
                        _dynamicMagnifierPercent = 1.0 / (2 * _dynamicMagnifier);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets DynamicMagnifierPercent property.
        /// </summary>
        [TypeConverter(typeof(PropellerDampingTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(false)]
        [ToolTipAttribute(ShowToolTip = true)]
        public override double DynamicMagnifierPercent
        {
            get
            {
                return _dynamicMagnifierPercent;
            }

            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifierPercent = value;
                }
                else
                {
                    // This is the inverse of DynamicMagnifier: absolute damping is replaced and
                    // the magnifier becomes 1 / (2·percent), e.g. 0.02 → 25, with zero mapped to
                    // zero.
                    _absDamping = new TvcDamping();
                    _dynamicMagnifierPercent = value;
                    if (_dynamicMagnifierPercent == 0)
                    {
                        _dynamicMagnifier = 0;
                    }
                    else
                    {
                        _dynamicMagnifier = 1.0 / (2 * _dynamicMagnifierPercent);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the propeller rotational speed at bollard condition which is used in calculation maximum propeller ice torque (Qmax) in the steady-state approach of handling ice impacting.
        /// </summary>
        [Description("Propeller rotational speed at bollard condition which is used in calculation maximum propeller ice torque (Qmax) in the steady-state approach of handling ice impacting.")]
        [Category("\r\r\rGeneral rating data")]
        [TypeConverter(typeof(SpeedBollardCondtionConverter))]
        [ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalSpeed SpeedBollardCondition
        {
            get
            {
                return this._speedBollardCondition;
            }

            // Stores the reference as given. Other setters and the SpeedMCR getter later change
            // its Amount in place.
            set
            {
                this._speedBollardCondition = value;
            }
        }

        /// <summary>
        /// Gets the Design ice torque on propeller at bollard condition speed .
        /// </summary>
        [Description("Design ice torque on propeller at bollard condition speed .")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(SpeedBollardCondtionConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public MomentOfForce Qmax
        {
            get
            {
                // Builds ice input from the current geometry and evaluates the maximum ice torque
                // at the bollard speed. The result is scaled by 1000 in GetTmaxBollardCondtion and
                // tagged as newton-metres.
                try
                {
                    var iceCommonData = this.IceCommonDataInstance();

                    iceCommonData.PropSpeedBollardConditon = SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm);
                    return this.GetTmaxBollardCondtion(iceCommonData) * MomentOfForce.NewtonMeter;
                }
                catch (Exception)
                {
                    // Any exception from the ice calculation turns into null instead of
                    // propagating from a property read.
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets or sets SpeedMCR property
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(SpeedMCRTypeConverter))]
        public override RotationalSpeed SpeedMCR
        {
            get
            {
                // The stored MCR speed is overridden by the powered element found among the
                // inertias in this propeller's branch of the current model. If none is found, the
                // stored value is returned.
                IList<Inertia> allInertias = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, this);
                IPowered powered = TvcDataModelHelper.FindPoweredGenerateElement(TvcDataModel.Current, allInertias);
                if (powered != null)
                {
                    // When the driving element's speed differs from the cached one by more than
                    // 0.001, bollard speed is re-derived from the new speed with the same 85%/100%
                    // rule. Reading SpeedMCR therefore has side effects.
                    if (Math.Abs(this._speedMcr.Amount - powered.SpeedMCR.Amount) > 0.001)
                    {
                        this.SpeedBollardCondition.Amount = this._type == Utility.PitchType[0] && ResultHelper.HasDieselEngine() ? 0.85 * powered.SpeedMCR.Amount : powered.SpeedMCR.Amount;
                    }

                    _speedMcr = powered.SpeedMCR;
                }

                return _speedMcr;
            }

            set
            {
                // Bollard speed follows an edited MCR speed only for real user edits: not during
                // deserialization, not while undo/redo is recording, and only if the change
                // exceeds 0.001.
                if (!TvcDataModelHelper.IsSerializing && !UndoRedo.UndoRedoService.IsAddingRedoUndoAction && Math.Abs(this._speedMcr.Amount - value.Amount) > 0.001)
                {
                    this.SpeedBollardCondition.Amount = this._type == Utility.PitchType[0] && ResultHelper.HasDieselEngine() ? 0.85 * value.Amount : value.Amount;
                }

                _speedMcr = value;
            }
        }

        /// <summary>
        /// Gets or sets Torque amplitude percentage at 1. order (Example: 7% = 0.07)
        /// </summary>
        [Description("Torque amplitude percentage at 1. order (Example: 7% = 0.07)")]
        [Category("\r\r\rPropeller excitation")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        [DisplayName("\r\rFirstOrderTorqueAmplitude")]
        [QuantityRangeValue(0, 1)]
        public double FirstOrderTorqueAmplitude { get; set; }

        /// <summary>
        /// Gets or sets Torque amplitude percentage at 2. order (Example: 7% = 0.07)
        /// </summary>
        [Description("Torque amplitude percentage at 2. order (Example: 7% = 0.07)")]
        [Category("\r\r\rPropeller excitation")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        [DisplayName("\r\rSecondOrderTorqueAmplitude")]
        [QuantityRangeValue(0, 1)]
        public double SecondOrderTorqueAmplitude { get; set; }

        /// <summary>
        /// Gets or sets propeller excitation PhaseAngle.
        /// </summary>
        [Description("Propeller excitation phase angle refer to the 1st cylinder(cylinder with firing angle 0).")]
        [Category("\r\r\rPropeller excitation")]
        [TypeConverter(typeof(PhaseAngleTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        public Angle PhaseAngle { get; set; }

        /// <summary>
        /// Gets or sets ConsiderPhaseAngle.
        /// </summary>
        [Description("Whether to consider propeller phase angle in the propeller excitation. It only applies to the free water running condition and not influence the ice class excitation.")]
        [Category("\r\r\rPropeller excitation")]
        [Browsable(true)]
        public bool ConsiderPhaseAngle { get; set; }

        #endregion

        #region public methods
        /// <summary>
        /// Gets the propeller inertia, damping and stiffness part in the parameter file
        /// </summary>
        /// <param name="inertiaPart">Inertia part</param>
        /// <param name="stiffnessPart">Stiffness part</param>
        /// <param name="componentPart">Component part</param>
        /// <param name="isZeroPitch">is zero pitch ratio</param>
        /// <param name="loadcase">The LoadCase to which the Propeller will be exported</param>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart, bool isZeroPitch, LoadCase loadcase)
        {
            // Delegates to the private builder. The load case supplies the folder for side files
            // and the ice settings that decide whether an ice block is written.
            this.GetParameterLineBase(inertiaPart, stiffnessPart, componentPart, isZeroPitch, loadcase);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Gets the propeller inertia, damping and stiffness part in the parameter file
        /// </summary>
        /// <param name="inertiaPart">Inertia part</param>
        /// <param name="stiffnessPart">Stiffness part</param>
        /// <param name="componentPart">Component part</param>
        /// <param name="isZeroPitch">is zero pitch ratio</param>
        /// <param name="loadcase">The LoadCase to which the Propeller will be exported</param>
        private void GetParameterLineBase(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart, bool isZeroPitch, LoadCase loadcase)
        {
            // At zero pitch the propeller writes its own INERTIA line with the zero-pitch inertia.
            // Otherwise the base class writes the inertia and stiffness lines.
            if (isZeroPitch)
            {
                this.GetParameterLine0Pitch(inertiaPart);
            }
            else
            {
                base.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
            }

            // Component block header: the keyword padded to 20 characters, then the index. Every
            // value in the block is padded to its own length plus three, so fields are separated
            // by three spaces rather than placed in fixed columns.
            componentPart.AppendLine("PROPELLER".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3));
            componentPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            // Numbers use Utility.UsCulture so the decimal separator does not depend on the
            // machine's culture. Power is written in kW and speed in rpm.
            componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
            // Reading SpeedMCR here can update it from the driving element and re-derive the
            // bollard speed before it is written.
            componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(BladeNumber.ToString().PadRight(BladeNumber.ToString().Length + 3));
            componentPart.Append(InertiaInAir.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).PadRight(InertiaInAir.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).Length + 3));
            // The entrained-water field holds the zero-pitch or full-pitch value, matching the
            // inertia line written above.
            if (isZeroPitch)
            {
                componentPart.Append(InertiaOfEntrainedWater0Pitch.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).PadRight(InertiaOfEntrainedWater0Pitch.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).Length + 3));
            }
            else
            {
                componentPart.Append(InertiaOfEntrainedWater.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).PadRight(InertiaOfEntrainedWater.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).Length + 3));
            }

            // The boolean is written as 0 or 1 and ends the first data line.
            componentPart.Append(Convert.ToInt32(Ducted).ToString().PadRight(Convert.ToInt32(Ducted).ToString().Length + 3));
            componentPart.AppendLine();
            // Second data line: diameters in millimetres, pitch ratio and expanded area ratio.
            componentPart.Append(DiameterBoss.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(DiameterBoss.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(DiameterPropeller.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(DiameterPropeller.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(PitchRatio.ToString("F3", Utility.UsCulture).PadRight(PitchRatio.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(ExpandedAreaRatio.ToString("F3", Utility.UsCulture).PadRight(ExpandedAreaRatio.ToString("F3", Utility.UsCulture).Length + 3));
            // Type flag is 1 for PitchType[0] and 0 for any other type.
            componentPart.Append(Type == Utility.PitchType[0] ? "1".PadRight("1".Length + 3) : "0".PadRight("0".Length + 3));
            // Pitch percentage written as a percent: 100.000 at full pitch, or PitchPercent × 100
            // at zero pitch, e.g. 15.000 for 0.15.
            double p = isZeroPitch ? PitchPercent : 1;
            componentPart.Append((p * 100).ToString("F3", Utility.UsCulture).PadRight((PitchPercent * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(DynamicMagnifier.ToString("F3", Utility.UsCulture).PadRight(DynamicMagnifier.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.AppendLine();
            // Third data line: the damping model string as stored, the Archer and Frahm numbers,
            // then knuckle point and torque amplitudes converted from fractions to percent.
            componentPart.Append(DampingModel.PadRight(DampingModel.Length + 3));
            componentPart.Append(ArcherNumber.ToString("F3", Utility.UsCulture).PadRight(ArcherNumber.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(FrahmNumber.ToString("F3", Utility.UsCulture).PadRight(FrahmNumber.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((KnucklePoint * 100).ToString("F3", Utility.UsCulture).PadRight(KnucklePoint.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((FirstOrderTorqueAmplitude * 100).ToString("F3", Utility.UsCulture).PadRight((FirstOrderTorqueAmplitude * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((SecondOrderTorqueAmplitude * 100).ToString("F3", Utility.UsCulture).PadRight((SecondOrderTorqueAmplitude * 100).ToString("F3", Utility.UsCulture).Length + 3));
            // The phase angle is written in degrees, and the ConsiderPhaseAngle flag as 0 or 1.
            componentPart.Append(PhaseAngle.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(PhaseAngle.Amount.ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(Convert.ToInt32(ConsiderPhaseAngle).ToString().PadRight(Convert.ToInt32(ConsiderPhaseAngle).ToString().Length + 3));

            componentPart.AppendLine();
            // Fourth line is a 0/1 flag for variable entrained water. When set, the next line
            // holds the path of the data file written for this load case.
            componentPart.Append(Convert.ToInt32(_isVariableEntrainedWaterPropeller).ToString().PadRight(Convert.ToInt32(Ducted).ToString().Length + 3));
            if (_isVariableEntrainedWaterPropeller)
            {
                componentPart.AppendLine();
                // Side effect: this call writes the entrained-water table file into the load case
                // folder before its path is appended.
                string entrainedWaterDataPath = GetEntrainedWaterDataPath(loadcase);
                componentPart.Append(entrainedWaterDataPath);
            }
            componentPart.AppendLine();

            // An ice block is written only when the propeller has an ice class, the load case has
            // an excitation pattern other than "No Case", and the ice analysis method is
            // "Frequency domain".
            if (this.IceClass != "No ice class" && loadcase.LoadCaseIce.IceExcitationPattern != "No Case" && loadcase.IceCalculationAnalysisMethod == "Frequency domain")
            {
                componentPart.AppendLine("PROPELLERICE".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3));
                // The ten-speed-ratio flag tells the reader whether the excitation file holds ten
                // speed columns or two.
                componentPart.AppendLine(Convert.ToInt32(loadcase.LoadCaseIce.HasTenSpeedRatios).ToString().PadRight(Convert.ToInt32(loadcase.LoadCaseIce.HasTenSpeedRatios).ToString().Length + 3));
                // Generating the harmonic data writes the excitation files and sets the load
                // case's path fields. The path line is appended only when that returns true.
                if (this.GetIceExcitationHarmonicDataPath(loadcase))
                {
                    componentPart.Append(loadcase.LoadCaseIce.IceExcitationDataPath);
                }

                componentPart.AppendLine();
            }
        }

        /// <summary>
        /// Gets a value indicating whether is variable EntrainedWater propeller 
        /// </summary>
        private bool _isVariableEntrainedWaterPropeller
        {
            get
            {
                // True only for a custom load whose EntrainedWaters holds exactly two lists of the
                // same non-zero length. Any other shape leaves the variable entrained-water export
                // off.
                return this.IsCustomLoad && this.EntrainedWaters != null
                    && EntrainedWaters.Count == 2
                    && EntrainedWaters[0].Count > 0
                    && EntrainedWaters[0].Count == EntrainedWaters[1].Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is use pitch ratio Om 
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsUsePitchRatioOm
        {
            get
            {
                // True only for a custom load where PitchRatios, Powers and Speeds are all
                // present, non-empty and of equal count.
                return this.IsCustomLoad
                    && this.PitchRatios != null
                    && this.Powers != null
                    && this.Speeds != null
                    && PitchRatios.Count > 0
                    && this.PitchRatios.Count == this.Speeds.Count
                    && PitchRatios.Count == this.Powers.Count;
            }
        }

        /// <summary>
        /// Gets the entrained water data path
        /// </summary>
        /// <param name="lc">Loadcase</param>
        /// <returns>Entrained water data path</returns>
        private string GetEntrainedWaterDataPath(LoadCase lc)
        {
            StringBuilder entrainedWater = new StringBuilder();

            // Sweeps speed from MinSpeed to MaxSpeed by StepSpeed. The 1e-8 tolerance keeps the
            // last point despite floating-point accumulation, e.g. 0 to 1 by 0.1 yields 11 rows.
            // StepSpeed must be positive for the loop to end.
            for (double speedTemp = lc.MinSpeed; speedTemp <= lc.MaxSpeed + 0.00000001; speedTemp += lc.StepSpeed)
            {
                double axisValue = speedTemp;
                // When pitch ratio is the axis, the first column holds the converted value. The
                // entrained water is still looked up with the raw sweep value.
                if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
                {
                    axisValue = TvcDataModelHelper.GetSpeedFromPitchRatio(speedTemp);
                }

                double entWater = TvcDataModelHelper.GetEntrainedWater(speedTemp, this);

                // Values are written in E4 scientific notation, with the axis value padded to the
                // entrained-water string's length plus three.
                entrainedWater.Append(axisValue.ToString("E4", Utility.UsCulture).PadRight(entWater.ToString("E4", Utility.UsCulture).Length + 3));
                entrainedWater.Append(entWater.ToString("E4", Utility.UsCulture).PadRight(entWater.ToString("E4", Utility.UsCulture).Length + 3));
                entrainedWater.AppendLine();
            }

            // The file name includes the propeller's Name, so several propellers in one load case
            // folder get separate files. Each export overwrites the file, and the full path is
            // returned for the parameter file.
            string fileName = "VariableEntrainedWaters" + this.Name + ".txt";
            string path = Path.Combine(lc.LoadCaseFolderPath, fileName);
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.Default))
            {
                writer.WriteLine(entrainedWater.ToString());
            }

            return path;
        }

        /// <summary>
        /// Gets the propeller inertia part in the parameter file for zero pitch ratio
        /// </summary>
        /// <param name="inertiaPart">Inertia part</param>
        private void GetParameterLine0Pitch(StringBuilder inertiaPart)
        {
            // INERTIA line for the zero-pitch case, written in place of the base class line:
            // index, RpmRatio, zero-pitch inertia in kg·m², absolute damping in N·s·m/rad and the
            // dynamic magnifier.
            inertiaPart.Append("INERTIA".PadRight(20));
            inertiaPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            inertiaPart.Append(RpmRatio.ToString("F3", Utility.UsCulture).PadRight(RpmRatio.ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.Append(MomentOfInertia0Pitch.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).PadRight(MomentOfInertia.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).Length + 3));
            inertiaPart.Append(AbsDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).PadRight(AbsDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.Append(DynamicMagnifier.ToString("F3", Utility.UsCulture).PadRight(DynamicMagnifier.ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.AppendLine();
        }

        /// <summary>
        /// Gets Propeller Ice CommonData instence
        /// </summary>
        /// <returns>Propeller Ice CommonData instence</returns>
        private IceCommonData IceCommonDataInstance()
        {
            // Creates a fresh IceCommonData from the current geometry, in metres. The hub ratio is
            // boss over propeller diameter, e.g. 0.5 m / 2.0 m = 0.25, and is marked as a manual
            // input like the pitch ratio. The Ducted flag maps to "Ducted" or "Open".
            return new IceCommonData()
            {
                IceClassNotation = this.IceClass,
                PropellerType = this.Ducted == true ? "Ducted" : "Open",
                PropellerDiameter = this.DiameterPropeller.ConvertTo(Length.Meter),
                HubDiameter = this.DiameterBoss.ConvertTo(Length.Meter),
                IsManualInputHubRatio = true,
                HubRatio = this.DiameterBoss.ConvertTo(Length.Meter) / this.DiameterPropeller.ConvertTo(Length.Meter),
                PitchRatio = this.PitchRatio,
                IsManualInputPitchRatio = true,
            };
        }

        /// <summary>
        /// Gets IceExcitationHarmonicDataPath
        /// </summary>
        /// <param name="loadcase">Load Case</param>
        /// <returns>Whether success</returns>
        private bool GetIceExcitationHarmonicDataPath(LoadCase loadcase)
        {
            // Without an ice class the load case's excitation path is cleared and no files are
            // written, so the caller omits the path line.
            if (this.IceClass == "No ice class")
            {
                loadcase.LoadCaseIce.IceExcitationDataPath = string.Empty;
                return false;
            }
            else
            {
                var iceCommonData = this.IceCommonDataInstance();

                // Load-case ice parameters are copied in: Alphai converted to degrees, Cq, blade
                // count, excitation pattern, and the Cq0–Cq2 and Alpha1–Alpha2 values from
                // IceCommonDataLC.
                iceCommonData.Alphai = loadcase.LoadCaseIce.Alphai.ConvertTo(Angle.Degree);
                iceCommonData.Cq = loadcase.LoadCaseIce.Cq;
                iceCommonData.NoOfBlades = this.BladeNumber;
                iceCommonData.IceExcitationPattern = loadcase.LoadCaseIce.IceExcitationPattern;
                iceCommonData.Cq0 = loadcase.LoadCaseIce.IceCommonDataLC.Cq0;
                iceCommonData.Cq1 = loadcase.LoadCaseIce.IceCommonDataLC.Cq1;
                iceCommonData.Cq2 = loadcase.LoadCaseIce.IceCommonDataLC.Cq2;
                iceCommonData.Alpha1 = loadcase.LoadCaseIce.IceCommonDataLC.Alpha1;
                iceCommonData.Alpha2 = loadcase.LoadCaseIce.IceCommonDataLC.Alpha2;
                // The branch is chosen by exact text comparison of TmaxMethods. Any text other
                // than the two literals checked here falls through to the last branch.
                if (loadcase.LoadCaseIce.TmaxMethods == "Qmax is corrected according to propeller law (n^2)")
                {
                    iceCommonData.PropSpeedBollardConditon = this.SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm);
                    IceClassCriteria iceClassCriteria = new IceClassCriteria(iceCommonData);
                    // Harmonics are computed once at bollard speed, and entry 0 is then rescaled
                    // to MCR speed by (SpeedMCR / bollard speed)². For example, 120 rpm over 102
                    // rpm gives about 1.384.
                    iceClassCriteria.IceExcitationHarmonicPerSpeed();
                    double factor = Math.Pow(this.SpeedMCR.Amount / this.SpeedBollardCondition.Amount, 2);

                    // The local names are crossed relative to the lists. cosParts0 holds the sine
                    // data and sinParts0 the cosine data, and the later Add calls cross them back,
                    // so each list ends up holding scaled copies of its own kind.
                    double[] cosParts0 = iceCommonData.IceExcitationHarmonicSinPart[0];
                    double[] sinParts0 = iceCommonData.IceExcitationHarmonicCosPart[0];
                    // Only orders 1 to 4 × BladeNumber are scaled. Index 0, the zero-order term,
                    // keeps its unscaled value.
                    for (int i = 1; i <= 4 * this.BladeNumber; i++)
                    {
                        cosParts0[i] *= factor;
                        sinParts0[i] *= factor;
                    }

                    // The arrays and Qmax from entry 0 are held in locals before the lists are
                    // cleared, so they remain the source for the rebuilt entries.
                    double qmax0 = iceCommonData.MaxPropellerIceTorqueList[0] * factor;
                    iceCommonData.IceExcitationHarmonicSinPart.Clear();
                    iceCommonData.IceExcitationHarmonicCosPart.Clear();
                    iceCommonData.MaxPropellerIceTorqueList.Clear();
                    // Rebuilds ten entries for speed ratios 0.1 to 1.0, each scaled by the ratio
                    // squared, e.g. ratio 0.5 → factor 0.25. Qmax at the top ratio equals the
                    // MCR-corrected value.
                    for (int i = 1; i <= 10; i++)
                    {
                        double[] cosParts = new double[4 * this.BladeNumber + 1];
                        double[] sinParts = new double[4 * this.BladeNumber + 1];
                        factor = Math.Pow(i / 10.0, 2);
                        // The zero-order term is copied unscaled into every speed entry.
                        sinParts[0] = sinParts0[0];
                        cosParts[0] = cosParts0[0];
                        for (int j = 1; j <= 4 * this.BladeNumber; j++)
                        {
                            cosParts[j] = cosParts0[j] * factor;
                            sinParts[j] = sinParts0[j] * factor;
                        }

                        double qmax = qmax0 * factor;
                        iceCommonData.IceExcitationHarmonicSinPart.Add(cosParts);
                        iceCommonData.IceExcitationHarmonicCosPart.Add(sinParts);
                        iceCommonData.MaxPropellerIceTorqueList.Add(qmax);
                    }
                }
                else if (loadcase.LoadCaseIce.TmaxMethods == "Use excitation coefficient table - Qmax is constant")
                {
                    // Constant-Qmax method: one IceExcitationHarmonicIACS run at bollard speed
                    // fills the shared iceCommonData.
                    iceCommonData.PropSpeedBollardConditon = this.SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm);
                    IceClassCriteria iceClassCriteria = new IceClassCriteria(iceCommonData);
                    iceClassCriteria.IceExcitationHarmonicIACS();
                }
                else
                {
                    // Ten IceClassCriteria runs share the same iceCommonData. With ten speed
                    // ratios, run i uses i × 10% of SpeedMCR, e.g. i = 3 at 120 rpm gives 36 rpm.
                    // Otherwise every run uses the bollard speed.
                    for (int i = 1; i <= 10; i++)
                    {
                        RotationalSpeed varSpeed;
                        if (loadcase.LoadCaseIce.HasTenSpeedRatios)
                        {
                            varSpeed = i * this.SpeedMCR * 0.1;
                        }
                        else
                        {
                            varSpeed = this.SpeedBollardCondition;
                        }

                        iceCommonData.PropSpeedBollardConditon = varSpeed.ConvertTo(RotationalSpeed.rpm);
                        IceClassCriteria iceClassCriteria = new IceClassCriteria(iceCommonData);
                        // The "Qmax changes" text selects IceExcitationHarmonicIACS. Any other
                        // text reaching this branch uses IceExcitationHarmonicPerSpeed.
                        if (loadcase.LoadCaseIce.TmaxMethods == "Use excitation coefficient table - Qmax changes")
                        {
                            iceClassCriteria.IceExcitationHarmonicIACS();
                        }
                        else
                        {
                            iceClassCriteria.IceExcitationHarmonicPerSpeed();
                        }
                    }
                }

                // The main excitation file has a fixed name in the load case folder and is
                // overwritten on every export.
                string filePath = Path.Combine(loadcase.LoadCaseFolderPath, "IceExcitationData.txt");
                using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.Default))
                {
                    // GetTmaxBollardCondtion resets the speed on iceCommonData to the bollard
                    // speed before computing. The torque stored on the load case is therefore
                    // always at bollard condition, whatever speed the loop above used last.
                    loadcase.LoadCaseIce.TmaxbollardSpeed = this.GetTmaxBollardCondtion(iceCommonData);
                    sw.WriteLine(this.ExportIceExcitationData(iceCommonData.IceExcitationHarmonicSinPart, iceCommonData.IceExcitationHarmonicCosPart, iceCommonData.MaxPropellerIceTorqueList, loadcase.LoadCaseIce.HasTenSpeedRatios));
                }

                loadcase.LoadCaseIce.IceExcitationDataPath = filePath;
                // The two Word-adapted files are written only with ten speed ratios, because their
                // layout indexes ten speed entries in every list.
                if (loadcase.LoadCaseIce.HasTenSpeedRatios)
                {
                    string siFilePath = Path.Combine(loadcase.LoadCaseFolderPath, "IceExcitationDataWordAdaptedSI.txt");
                    using (StreamWriter sw = new StreamWriter(siFilePath, false, Encoding.Default))
                    {
                        sw.WriteLine(this.ExportIceExcitationWordAdaptedData(iceCommonData.IceExcitationHarmonicSinPart, iceCommonData.IceExcitationHarmonicCosPart, iceCommonData.MaxPropellerIceTorqueList));
                    }

                    loadcase.LoadCaseIce.IceExcitationDataPathWordAdaptedSi = siFilePath;

                    string usFilePath = Path.Combine(loadcase.LoadCaseFolderPath, "IceExcitationDataWordAdaptedUS.txt");
                    using (StreamWriter sw = new StreamWriter(usFilePath, false, Encoding.Default))
                    {
                        // The same data is written again with isUS set, giving torque values in
                        // lbf·in instead of N·m.
                        sw.WriteLine(this.ExportIceExcitationWordAdaptedData(iceCommonData.IceExcitationHarmonicSinPart, iceCommonData.IceExcitationHarmonicCosPart, iceCommonData.MaxPropellerIceTorqueList, true));
                    }

                    loadcase.LoadCaseIce.IceExcitationDataPathWordAdaptedUs = usFilePath;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets TmaxBollardCondtion
        /// </summary>
        /// <param name="iceCommonData">Ice Common Data instence</param>
        /// <returns>TmaxBollardCondtion</returns>
        private double GetTmaxBollardCondtion(IceCommonData iceCommonData)
        {
            // Mutates the caller's iceCommonData: its bollard speed is overwritten before the
            // maximum ice torque is calculated. The result is multiplied by 1000.
            iceCommonData.PropSpeedBollardConditon = this.SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm);
            new IceClassCriteria(iceCommonData).CalcualteMaxPropellerIceTorque();
            return iceCommonData.MaxPropellerIceTorque * 1000;
        }

        /// <summary>
        /// Exports the ice excitation data for propeller propagator interface(Word -adapted format)
        /// </summary>
        /// <param name="iceExcitationHarmonicSinPart">The sin part dictionary.</param>
        /// <param name="iceExcitationHarmonicCosPart">The cos part dictionary.</param>
        /// <param name="maxPropellerIceTorqueList">Max propeller ice torque list</param>
        /// <param name="isUS">is US units</param>
        /// <returns>The string to output.</returns>
        private string ExportIceExcitationWordAdaptedData(List<double[]> iceExcitationHarmonicSinPart, List<double[]> iceExcitationHarmonicCosPart, List<double> maxPropellerIceTorqueList, bool isUS = false)
        {
            double torqueFactor = 1;
            if (isUS)
            {
                // The quotient of the two unit constants is used as the N·m to lbf·in factor. All
                // torque values below are multiplied by it.
                torqueFactor = MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Propeller" + this.Index.ToString().PadLeft(6));
            sb.AppendLine(isUS ? "Propeller Ice Excitation Harmonic components - All units in [lbf*in]" : "Propeller Ice Excitation Harmonic components - All units in [Nm]");
            // Writes two pages of five speed columns each, for ratios 0.1–0.5 and 0.6–1.0, with a
            // column width of 15. All three lists must hold at least ten entries.
            for (int pageIndex = 1; pageIndex <= 2; pageIndex++)
            {
                int startSpeedIndex;
                int endSpeedIndex;
                if (pageIndex == 1)
                {
                    startSpeedIndex = 1;
                    endSpeedIndex = 5;
                }
                else
                {
                    startSpeedIndex = 6;
                    endSpeedIndex = 10;
                }

                sb.AppendLine();
                sb.AppendLine("Speed ratio");
                string temp = string.Empty.PadLeft(15);
                for (int i = startSpeedIndex; i <= endSpeedIndex; i++)
                {
                    double speedRatio = i / 10.0;
                    temp += speedRatio.ToString("F1").PadLeft(15);
                }

                sb.AppendLine(temp);
                sb.AppendLine("Tmax");
                // The first Tmax is padded to 30, the 15-character label gap plus one column, so
                // it sits under the first speed ratio. The loop then adds the next four entries,
                // e.g. indices 1–4 on page one.
                temp = (maxPropellerIceTorqueList[startSpeedIndex - 1] * torqueFactor).ToString("F0").PadLeft(30);
                for (int i = startSpeedIndex; i < endSpeedIndex; i++)
                {
                    temp += (maxPropellerIceTorqueList[i] * torqueFactor).ToString("F0").PadLeft(15);
                }

                sb.AppendLine(temp);
                sb.AppendLine("0-ORDER");
                // The zero-order row takes index 0 of each cosine array, under the row label "0".
                temp = "0".PadLeft(15);
                for (int i = startSpeedIndex - 1; i < endSpeedIndex; i++)
                {
                    string item = (iceExcitationHarmonicCosPart[i][0] * torqueFactor).ToString("F0").PadLeft(15);
                    temp += item;
                }

                sb.AppendLine(temp);
                sb.AppendLine();
                sb.AppendLine("COSINE COMPONENTS");
                sb.AppendLine("ORDER");
                sb.AppendLine();
                // One row per harmonic order from 1 to 4 × BladeNumber, e.g. 16 rows for four
                // blades, each holding that order's value for the page's five speeds.
                for (int i = 1; i <= 4 * this.BladeNumber; i++)
                {
                    temp = i.ToString().PadLeft(15);
                    for (int j = startSpeedIndex - 1; j < endSpeedIndex; j++)
                    {
                        string item = (iceExcitationHarmonicCosPart[j][i] * torqueFactor).ToString("F0").PadLeft(15);
                        temp += item;
                    }

                    sb.AppendLine(temp);
                }

                sb.AppendLine();
                sb.AppendLine("SINE COMPONENTS");
                sb.AppendLine("ORDER");
                sb.AppendLine();
                for (int i = 1; i <= 4 * this.BladeNumber; i++)
                {
                    temp = i.ToString().PadLeft(15);
                    for (int j = startSpeedIndex - 1; j < endSpeedIndex; j++)
                    {
                        string item = (iceExcitationHarmonicSinPart[j][i] * torqueFactor).ToString("F0").PadLeft(15);
                        temp += item;
                    }

                    sb.AppendLine(temp);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Exports the ice excitation data for propeller.
        /// </summary>
        /// <param name="iceExcitationHarmonicSinPart">The sin part dictionary.</param>
        /// <param name="iceExcitationHarmonicCosPart">The cos part dictionary.</param>
        /// <param name="maxPropellerIceTorqueList">Max propeller ice torque list</param>
        /// <param name="isTmaxCorrectedWithActualSpeed">wheter is Tmax corrected with actual speed</param>
        /// <returns>The string to output.</returns>
        private string ExportIceExcitationData(List<double[]> iceExcitationHarmonicSinPart, List<double[]> iceExcitationHarmonicCosPart, List<double> maxPropellerIceTorqueList, bool isTmaxCorrectedWithActualSpeed)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Propeller" + this.Index.ToString().PadLeft(6));
            sb.AppendLine("Propeller Ice Excitation Harmonic components - All units in [Nm]");
            sb.AppendLine();
            sb.AppendLine("Speed ratio");
            // Same table as the Word-adapted export, but in one block with 12-character columns
            // and always in N·m.
            string temp = string.Empty.PadLeft(12);
            // Without ten speed ratios, two columns labelled 0.1 and 1.0 are written, both filled
            // from entry 0, so the excitation is the same at both ends of the speed range.
            if (!isTmaxCorrectedWithActualSpeed)
            {
                temp += "0.1".PadLeft(12);
                temp += "1.0".PadLeft(12);
            }
            else
            {
                for (int i = 1; i <= 10; i++)
                {
                    double speedRatio = i / 10.0;
                    temp += speedRatio.ToString("F1").PadLeft(12);
                }
            }

            sb.AppendLine(temp);
            sb.AppendLine("Tmax");
            if (!isTmaxCorrectedWithActualSpeed)
            {
                // The first Tmax is padded to 24, the label gap plus one column, to align under
                // the first speed ratio.
                temp = maxPropellerIceTorqueList[0].ToString("F0").PadLeft(24);
                temp += maxPropellerIceTorqueList[0].ToString("F0").PadLeft(12);
            }
            else
            {
                // With ten speed ratios, entries 0 to 9 of the Tmax list fill the ten columns in
                // speed-ratio order.
                temp = maxPropellerIceTorqueList[0].ToString("F0").PadLeft(24);
                for (int i = 1; i < 10; i++)
                {
                    temp += maxPropellerIceTorqueList[i].ToString("F0").PadLeft(12);
                }
            }

            sb.AppendLine(temp);
            sb.AppendLine("0-ORDER");
            temp = "0".PadLeft(12);
            if (!isTmaxCorrectedWithActualSpeed)
            {
                temp += iceExcitationHarmonicCosPart[0][0].ToString("F0").PadLeft(12);
                temp += iceExcitationHarmonicCosPart[0][0].ToString("F0").PadLeft(12);
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    string item = iceExcitationHarmonicCosPart[i][0].ToString("F0").PadLeft(12);
                    temp += item;
                }
            }

            sb.AppendLine(temp);
            sb.AppendLine();
            sb.AppendLine("COSINE COMPONENTS");
            sb.AppendLine("ORDER");
            sb.AppendLine();
            // Cosine rows for orders 1 to 4 × BladeNumber. Each array must have at least 4 ×
            // BladeNumber + 1 elements, since index 0 is the zero-order term.
            for (int i = 1; i <= 4 * this.BladeNumber; i++)
            {
                temp = i.ToString().PadLeft(12);
                if (!isTmaxCorrectedWithActualSpeed)
                {
                    temp += iceExcitationHarmonicCosPart[0][i].ToString("F0").PadLeft(12);
                    temp += iceExcitationHarmonicCosPart[0][i].ToString("F0").PadLeft(12);
                }
                else
                {
                    for (int j = 0; j < 10; j++)
                    {
                        string item = iceExcitationHarmonicCosPart[j][i].ToString("F0").PadLeft(12);
                        temp += item;
                    }
                }

                sb.AppendLine(temp);
            }

            sb.AppendLine();
            sb.AppendLine("SINE COMPONENTS");
            sb.AppendLine("ORDER");
            sb.AppendLine();
            // Sine rows use the same layout as the cosine rows, read from the sine list.
            for (int i = 1; i <= 4 * this.BladeNumber; i++)
            {
                temp = i.ToString().PadLeft(12);
                if (!isTmaxCorrectedWithActualSpeed)
                {
                    temp += iceExcitationHarmonicSinPart[0][i].ToString("F0").PadLeft(12);
                    temp += iceExcitationHarmonicSinPart[0][i].ToString("F0").PadLeft(12);
                }
                else
                {
                    for (int j = 0; j < 10; j++)
                    {
                        string item = iceExcitationHarmonicSinPart[j][i].ToString("F0").PadLeft(12);
                        temp += item;
                    }
                }

                sb.AppendLine(temp);
            }

            return sb.ToString();
        }
        #endregion
    }
}
