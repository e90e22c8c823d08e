/*
 * Holds the servo-pressure, servo-cylinder and clamping-bolt inputs of the data model, and keeps
 * dependent values and tab indicators in step as those inputs change. Most setters ignore null and
 * then raise a change notice for TabServoCircleColor or TabScCbCircleColor so the tab colour is
 * re-evaluated. Several setters fill in dependent defaults: Poper sets Pnorm, Pnorm sets Pice, the
 * cylinder material sets Kcblt, TsEnd and Hcyl set Kshape, and Mcblt sets Dcblt. Each of these
 * cascades is skipped while ObjectXMLSerializerHelper.IsSerializing is true, so values assigned in
 * that phase stay exactly as given. HasAppliedEstServoPressure and the private Is…SameWith…Est
 * flags stop the pressure cascades when a pressure equals its applied estimate, and a real change
 * to FC70 clears all four estimates.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// This class hold all data needed for computation.
    /// </summary>
    public partial class DataModel : DataModelBase
    {
        #region --- Property

        #region -- region "1 Servo Pressures"

        /// <summary>
        /// Maximum servo pressure under operation Poper
        /// </summary>
        [ParameterDescription(DisplayName = "Max. operating pressure", Symbol = "P<sub>oper</sub>")]
        [QuantityRangeValue(typeof(Pressure), "8.0 bar", "200.0 bar", "bar", nameof(Poper), Decimal = "F3")]
        public Pressure Poper
        {
            get { return _maxOperatingPressure; }
            set
            {
                // A null assignment is ignored: the previous pressure stays and no notification is
                // raised, not even for the tab colour.
                if (value == null)
                {
                    return;
                }

                // Only a differing value can start the Pnorm cascade; assigning an equal value
                // skips it but still reaches the tab-colour notice at the end.
                if (_maxOperatingPressure != value)
                {
                    _maxOperatingPressure = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // With estimates applied, this records whether the new Poper matches
                        // PoperEstimate; without them, IsPoperSameWithPoperEst keeps whatever
                        // value it last had.
                        if (HasAppliedEstServoPressure)
                        {
                            IsPoperSameWithPoperEst = PoperEstimate == _maxOperatingPressure;
                        }

                        // When Poper equals its applied estimate, Pnorm is not overwritten, so
                        // whatever Pnorm currently holds is kept.
                        if (!IsPoperSameWithPoperEst)
                        {
                            // Pnorm defaults to the larger of half of Pdes and three quarters of
                            // Poper; for example, Pdes 200 bar with Poper 120 bar gives 100 versus
                            // 90, so Pnorm becomes 100 bar, while Poper 160 bar gives 100 versus
                            // 120, so Pnorm becomes 120 bar.
                            SetProperty(() => Pnorm, 0.5 * Pdes > 0.75 * _maxOperatingPressure ? 0.5 * Pdes : 0.75 * _maxOperatingPressure);
                        }
                    }
                }

                // Raised for every non-null assignment, whether or not the value changed, so the
                // servo tab indicator is always re-evaluated.
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        /// <summary>
        /// Normal operating servo pressure Pnorm
        /// </summary>
        [ParameterDescription(DisplayName = "Normal operating pressure", Symbol = "P<sub>norm</sub>")]
        [QuantityRangeValue(typeof(Pressure), "5.0 bar", "200.0 bar", "bar", nameof(Pnorm), Decimal = "F3")]
        public Pressure Pnorm
        {
            get { return _normalOperatingPressure; }
            set
            {
                // Null is ignored, leaving Pnorm and the tab colour untouched.
                if (value == null)
                {
                    return;
                }

                if (_normalOperatingPressure != value)
                {
                    _normalOperatingPressure = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Same matching rule as for Poper: the flag is only refreshed once
                        // estimates have been applied.
                        if (HasAppliedEstServoPressure)
                        {
                            IsPnormSameWithPnormEst = PnormEstimate == _normalOperatingPressure;
                        }

                        if (!IsPnormSameWithPnormEst)
                        {
                            // Pice defaults to 70 % of Pnorm; for example, Pnorm 100 bar gives
                            // Pice 70 bar. It is skipped when Pnorm equals its applied estimate.
                            SetProperty(() => Pice, 0.7 * _normalOperatingPressure);
                        }
                    }
                }

                // Raised even when the value was equal, as in Poper.
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        #endregion

        #region --- Internal hub pressure

        [ParameterDescription(DisplayName = "Additional internal hub pressure?", BooleanDisplayName = "Hubpress")]
        public bool Hubpress
        {
            get { return _withInterHubPressure; }
            set
            {
                // No change check here, so every assignment raises both notices, including one
                // that repeats the current value.
                _withInterHubPressure = value;
                OnPropertyChanged(() => Hubpress);
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        /// <summary>
        /// Pressure in inner hub Pint [bar]
        /// </summary>
        [ParameterDescription(DisplayName = "Internal hub pressure (over-pressure)", Symbol = "P<sub>IntPress</sub>")]
        [QuantityRangeValue(typeof(Pressure), "0.0 bar", "50.0 bar", "bar", "PIntPress", Decimal = "F3")]
        public Pressure Pintpress
        {
            get { return _intHubPressure; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // The value is stored without any change check and without a notification for
                // Pintpress itself.
                _intHubPressure = value;

                // The tab colour is refreshed only while Hubpress is true; with it false, changing
                // this pressure leaves the indicator as it is.
                if (Hubpress)
                {
                    OnPropertyChanged(() => TabServoCircleColor);
                }
            }
        }

        [ParameterDescription(DisplayName = "Crank disk diameter (exposed to int. pressure)      ", Symbol = "D<sub>CrDisk</sub>")]
        public Length Dcrdisk
        {
            get { return _crankDiskDia; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // As with Pintpress, the diameter affects the tab colour only while Hubpress is
                // on.
                _crankDiskDia = value;

                if (Hubpress)
                {
                    OnPropertyChanged(() => TabServoCircleColor);
                }
            }
        }

        #endregion // Internal hub pressure

        #region // Is pressure estimated

        /// <summary>
        /// Whether estimated pressure has been calculated.
        /// </summary>
        [XmlIgnore]
        public bool HasCalculatedEstServoPressure { get; set; }
        /// <summary>
        /// If calculated pressure value have been applied.
        /// </summary>
        public bool HasAppliedEstServoPressure { get; set; }

        /// <summary>
        /// If Pdes pressure was changed to Estimated value.
        /// </summary>
        [XmlIgnore]
        private bool IsPdesSameWithPdesEst { get; set; }

        /// <summary>
        /// If Poper pressure was changed to Estimated value.
        /// </summary>
        [XmlIgnore]
        private bool IsPoperSameWithPoperEst { get; set; }

        /// <summary>
        /// If Pnorm pressure was changed to Estimated value.
        /// </summary>
        [XmlIgnore]
        private bool IsPnormSameWithPnormEst { get; set; }

        #endregion // Is pressure estimated

        #region --- Estimated servo pressure

        /// <summary>
        /// Design servo pressure (relief valve setting) Pdes by estimation
        /// </summary>
        [ParameterDescription(DisplayName = "Design servo pressure (relief valve setting) by estimation     ", Symbol = "P<sub>des</sub>")]
        public Pressure PdesEstimate
        {
            get { return _pdesEstimate; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // A NaN or infinite amount, such as an infinite result from a zero divisor, is
                // dropped silently and the previous estimate stays in place.
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _pdesEstimate = value;
                }
            }
        }

        /// <summary>
        /// Normal operating servo pressure Pnorm by estimation
        /// </summary>
        [ParameterDescription(DisplayName = "Normal operating pressure by estimation", Symbol = "P<sub>norm</sub>")]
        public Pressure PnormEstimate
        {
            get { return _pnormEstimate; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Same guard: only finite amounts replace the stored Pnorm estimate.
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _pnormEstimate = value;
                }
            }
        }

        /// <summary>
        /// Maximum servo pressure under operation Poper by estimation
        /// </summary>
        [ParameterDescription(DisplayName = "Max. operating pressure by estimation", Symbol = "P<sub>oper</sub>")]
        public Pressure PoperEstimate
        {
            get { return _poperEstimate; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Same guard: only finite amounts replace the stored Poper estimate.
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _poperEstimate = value;
                }
            }
        }

        /// <summary>
        /// Default value Pice
        /// </summary>
        [ParameterDescription(DisplayName = "Servo pressure in normal ice operation by estimation", Symbol = "Pice")]
        public Pressure PiceEstimate
        {
            get { return _piceEstimate; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Same guard: only finite amounts replace the stored Pice estimate; none of the
                // estimate setters raises a notification itself.
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _piceEstimate = value;
                }
            }
        }

        /// <summary>
        /// Using indicated value which set by user
        /// </summary>
        public double PdesIndicated { get; set; } = 0;

        /// <summary>
        /// Using indicated value which set by user
        /// </summary>
        public double PoperIndicated { get; set; } = 0;

        /// <summary>
        /// Using indicated value which set by user
        /// </summary>
        public double PnormIndicated { get; set; } = 0;

        /// <summary>
        /// Using indicated value which set by user
        /// </summary>
        public double PiceIndicated { get; set; } = 0
            ;

        /// <summary>
        /// Ratio of the total axial pitchline blade force pa at D0, P_D0.7, D0/D0, (-), measured from the axis of shaft
        ///  Range: 0.0 ≤ P_D0.7 ≤ 2.0
        /// </summary>
        [QuantityRangeValue(0.0, 2, "P_D0.7", Decimal = "F3")]
        public double PD70 { get; set; } = 0;

        /// <summary>
        /// Ratio of the total axial pitchline blade force pa at DMCR, P_DMCR, DMCR/D0, (-), measured from the axis of shaft
        /// Range: P_DMCR≥ 0.5
        /// </summary>
        [QuantityRangeValue(0.5, 2, "P_DMCR", Decimal = "F3")]
        public double PDMCR { get; set; } = 0;

        /// <summary>
        /// Ratio of the total axial pitchline blade force pa at D0, for controllable pitch propeller type S u=su using bore shaft connection, fC0.7 .
        /// Default: fC70  0.0
        /// Range: 0 &lt; fC70 ≤ 0.1
        /// </summary>
        [QuantityRangeValue(0.0, 0.1, "f_C0.7", Decimal = "F3")]
        public double FC70
        {
            get { return _fC70; }
            set
            {
                // The comparison uses EPSILON instead of exact equality, so changes smaller than
                // EPSILON are ignored and the existing estimates survive them.
                if (Math.Abs(_fC70 - value) > EPSILON)
                {
                    _fC70 = value;
                    // A real change to FC70 clears the estimation results, so estimates computed
                    // before the change are not kept.
                    ResetEstimationResultServoPressure();
                }
            }
        }

        /// <summary>
        /// Marks the estimates as not calculated and sets all four estimated pressures to zero bar.
        /// Zero is finite, so it passes the NaN/Infinity guard in each estimate setter.
        /// HasAppliedEstServoPressure and the Indicated values are left as they are.
        /// </summary>
        private void ResetEstimationResultServoPressure()
        {
            HasCalculatedEstServoPressure = false;

            SetProperty(() => PdesEstimate, 0 * Pressure.Bar);
            SetProperty(() => PnormEstimate, 0 * Pressure.Bar);
            SetProperty(() => PoperEstimate, 0 * Pressure.Bar);
            SetProperty(() => PiceEstimate, 0 * Pressure.Bar);
        }
        #endregion // Estimated servo pressure

        #region -- region "2 Servo cylinder, ongoing "

        /// <summary>
        /// Choose material for servo cylinder
        /// </summary>
        [ParameterDescription(DisplayName = "Servo cyliner material")]
        public MaterialOfBladeHubCylinderEnum ServoCylinderMaterial
        {
            get => _servoCylinderMaterial;
            set
            {
                // The material is stored unconditionally, with no change check and no notification
                // of its own.
                _servoCylinderMaterial = value;

                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // The four bronze grades set the bolt load factor Kcblt to 0.33.
                    if ((_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.MnBronzeCu1)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4))
                    {
                        SetProperty(() => Kcblt, 0.33);
                    }
                    else if ((_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni)
                    || (_servoCylinderMaterial == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni))
                    {
                        SetProperty(() => Kcblt, 0.25);
                    }
                }
            }
        }

        /// <summary>
        /// Minimum wall thickness of cylindrical part
        /// Ts,cyl [mm]
        /// D69 00 57D1
        /// Default  Ts,cyl   0.0
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum thickness of cylindrical part      ", Symbol = "T<sub>s_cyl</sub>")]
        public Length TsCyl
        {
            get { return _minThicknessCylindricalPart; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // TsCyl derives no other value; it only triggers the tab-colour refresh.
                _minThicknessCylindricalPart = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Minimum thickness of curved part, measured radially, if applicable
        /// Ts,end [mm]
        /// D69 00 57D1
        /// Default  Ts,end   0.0
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum thickness of curved part", Symbol = "T<sub>s_end</sub>")]
        public Length TsEnd
        {
            get { return _minThicknessCuvredPart; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Only a changed thickness recomputes Kshape, but the tab-colour notice below is
                // raised for any non-null value.
                if (_minThicknessCuvredPart != value)
                {
                    _minThicknessCuvredPart = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // DefaultKshape reads the whole model through this, so the new TsEnd must
                        // be stored before this call or the default would use the old thickness.
                        // This overwrites any user-entered Kshape.
                        SetProperty(() => Kshape, ControllablePitchMechanismUtilities.DefaultKshape(this));
                    }
                }

                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Height of curved part
        /// Hcyl [mm]
        /// D69 00 57D1
        /// Default  Hcyl   0.0
        /// </summary>
        [ParameterDescription(DisplayName = "Height of curved part", Symbol = "H<sub>cyl</sub>")]
        public Length Hcyl
        {
            get { return _heightCurvedPart; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Same ordering rule as TsEnd: Hcyl is stored first, then Kshape is recomputed
                // from the updated model.
                if (_heightCurvedPart != value)
                {
                    _heightCurvedPart = value;

                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // Overwrites Kshape with the default for the current curved-part geometry.
                        SetProperty(() => Kshape, ControllablePitchMechanismUtilities.DefaultKshape(this));
                    }
                }

                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Holds calculated Default Kshape.
        /// </summary>
        public double KshapeDefault { get; set; }

        /// <summary>
        /// Range: 1 ≤ Kshape ≤ 10
        /// </summary>
        [ParameterDescription(DisplayName = "Shape factor for curved part", Symbol = "K<sub>shape</sub>", Unit = "-")]
        [QuantityRangeValue(1, 10, nameof(Kshape), Decimal = "F3")]
        public double Kshape
        {
            get => _shapeFactorCurvedPart;
            set
            {
                // No range or change check is applied, so values outside the attribute's 1 to 10
                // range are stored as given.
                _shapeFactorCurvedPart = value;
                // KshapeDefault is recomputed on every assignment, so it always reflects the
                // current geometry and can differ from a user-entered Kshape.
                KshapeDefault = ControllablePitchMechanismUtilities.DefaultKshape(this);
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Specified non proportional yield [N/mm^2]
        /// </summary>
        [ParameterDescription(DisplayName = "Servo cylinder yield stress", Symbol = "σ<sub>y_cyl</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "150.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_cyl", Decimal = "F3")]
        public VibratoryStress SigmaYCyl
        {
            get { return _yieldStrServoCylinder; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Only the tab colour depends on the cylinder yield stress here.
                _yieldStrServoCylinder = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Pressure test [bar]
        /// </summary>
        [ParameterDescription(DisplayName = "Test pressure", Symbol = "P<sub>test</sub>")]
        public Pressure Ptest
        {
            get { return _testPressure; }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Only the tab colour depends on the test pressure here.
                _testPressure = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        #endregion // Servo cylinder

        #region -- region "3 Clamping bolts, ongoing "

        /// <summary>
        /// Choose if clamping bolts are relevant or not
        /// </summary>
        [ParameterDescription(DisplayName = "Is Clamping Bolts Relevant", BooleanDisplayName = "IsClampingBoltsRelevant")]
        public bool IsClampingBoltsRelevant
        {
            get => _isClampingBoltsRelevant;
            set
            {
                // Every assignment raises both notices, with no change check.
                _isClampingBoltsRelevant = value;
                OnPropertyChanged(() => IsClampingBoltsRelevant);
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Clamping bolts M-number
        /// </summary>
        [ParameterDescription(DisplayName = "Clamping bolts M-number      ", Symbol = "M<sub>cblt</sub>")]
        public ThreadSizeEnum Mcblt
        {
            get => _mNumClampingBolt;
            set
            {
                // The thread size is stored without any notification of its own.
                _mNumClampingBolt = value;

                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // The minimum bolt diameter defaults to the value DefaultBoltMinDia gives for
                    // this thread size, in millimetres. It replaces any user-entered Dcblt on
                    // every assignment, even when the same size is assigned again.
                    SetProperty(() => Dcblt, ControllablePitchMechanismUtilities.DefaultBoltMinDia(_mNumClampingBolt) * Length.Millimeter);
                }
            }
        }

        /// <summary>
        /// Bolt diameter at thread  root Dcblt [mm]
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum bolt diameter", Symbol = "D<sub>cblt</sub>")]
        [QuantityRangeValue(typeof(Length), "6 mm", "125 mm", "mm", nameof(Dcblt), Decimal = "F3")]
        public Length Dcblt 
        { 
            get => _minClampingBoltDia;
            set
            {
                if (value == null)
                {
                    return;
                }

                // A Dcblt entered after Mcblt stays in place until Mcblt is assigned again.
                _minClampingBoltDia = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Number of bolts Ncblt [-]. 
        /// Range: 6 ≤ Ncblt ≤ 50
        /// </summary>
        [ParameterDescription(DisplayName = "Number of clamping bolts", Symbol = "N<sub>cblt</sub>", Unit = "-")]
        [QuantityRangeValue(6, 50, nameof(Ncblt), Decimal = "F3")]
        public int Ncblt
        {
            get => _numClampingBolts;
            set
            {
                // The 6 to 50 range in the attribute is not checked by this setter; any int is
                // stored.
                _numClampingBolts = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Bolt load factor Kcblt (-].
        /// Range: 0.1 ≤ Kcblt ≤ 0.5
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt load factor", Symbol = "K<sub>cblt</sub>", Unit = "-")]
        [QuantityRangeValue(0.1, 0.5 , nameof(Kcblt), Decimal = "F3")]
        public double Kcblt
        {
            get => _boltLoadFactorClampingBolt;
            set
            {
                // Kcblt can also be overwritten when ServoCylinderMaterial is set to one of the
                // listed bronze or stainless grades.
                _boltLoadFactorClampingBolt = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Bolt specified minimum yield strength σy,cblt [N/mm2]. 
        /// Range: Acc. to Table 160
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt yield strength", Symbol = "σ<sub>y_cblt</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "250 N/mm^2", "1100 N/mm^2", "N/mm^2", "σy_cblt", Decimal = "F3")]
        public VibratoryStress SigmaYCblt 
        { 
            get => _yieldStrClampingBolt;
            set
            {
                if (value == null)
                {
                    return;
                }

                _yieldStrClampingBolt = value;

                // The refresh follows the assignment, so Sigma0Cblt is refreshed against the new
                // yield strength rather than the old one.
                this.RefreshParameter(() => Sigma0Cblt);

                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        /// <summary>
        /// Bolt actual pre-tension stress σ0,cblt
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt pretension strength", Symbol = "σ<sub>0_cblt</sub>")]
        public VibratoryStress Sigma0Cblt 
        { 
            get => _pretensionStressClampingBolt; 
            set
            {
                if (value == null)
                {
                    return;
                }

                // The pretension stress is stored as given, with no comparison to the bolt yield
                // strength.
                _pretensionStressClampingBolt = value;
                OnPropertyChanged(() => TabScCbCircleColor);
            }
        }

        #endregion
        #endregion // Property
    }
}
