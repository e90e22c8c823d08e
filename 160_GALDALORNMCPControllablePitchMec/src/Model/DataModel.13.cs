/*
 * Holds the ice-class inputs of the pitch mechanism model: tilt and load angles, bending and
 * failure forces, safety factors, moment arms, cycle counts and blade-section geometry. Most
 * setters store the value and raise a change notification for TabIceClassCircleColor, so that
 * indicator is re-evaluated after any ice input changes. Each calculated force has a parallel
 * Estimate property that only accepts finite values. Changes to geometry and strength inputs clear
 * those estimates and their HasCalculated flags through two reset helpers, so the estimates have
 * to be recalculated after such a change. HasApplied flags are written by XmlSerializer, but
 * HasCalculated flags are marked XmlIgnore and are not.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        #region Blade bolt tilting line angle
        /// <summary>
        /// Blade bolt tilting line angle for acting max load at fwd. ice load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade bolt tilting line angle for acting max load at fwd. ice load", Symbol = "β<sub>_tilt_Ff</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "60.0 deg", "deg", "β_tilt_Ff", deci: "F3")]
        public Angle BetaTiltFf
        {
            get
            {
                return _betaTiltFf;
            }
            // The range in the QuantityRangeValue attribute is only declared; this setter stores
            // any value it gets, null included, with no clamping.
            set
            {
                // The previous angle is captured before the field is overwritten because
                // UpdateKsupProperties needs both values, and after the assignment the field only
                // holds the new one.
                var oldValue = _betaTiltFf;
                _betaTiltFf = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
                // Runs after the indicator notification, so the Ksup-related update always sees
                // the new angle already stored in the field.
                UpdateKsupProperties(oldValue, value);
            }
        }

        /// <summary>
        /// Blade bolt tilting line angle for acting max load at backw. ice load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade bolt tilting line angle for acting max load at backw. ice load      ", Symbol = "β<sub>_tilt_Fb</sub>")]
        [QuantityRangeValue(typeof(Angle), "-30.0 deg", "60.0 deg", "deg", "β_tilt_Fb", deci: "F3")]
        public Angle BetaTiltFb
        {
            get
            {
                return _betaTiltFb;
            }
            // Follows the same pattern as BetaTiltFf: store the value, notify the indicator, then
            // pass old and new values to UpdateKsupProperties. The declared range starts at -30
            // deg here rather than 0 deg.
            set
            {
                var oldValue = _betaTiltFb;
                _betaTiltFb = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
                UpdateKsupProperties(oldValue, value);
            }
        }

        /// <summary>
        /// Blade bolt tilting line angle for blade failure load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade bolt tilting line angle for blade failure load", Symbol = "β<sub>_tilt_Fex</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "80.0 deg", "deg", "β_tilt_Fex", deci: "F3")]
        public Angle BetaTiltFex
        {
            get
            {
                return _betaTiltFex;
            }
            // Follows the same pattern as the other tilt angles. Its declared range reaches 80 deg
            // instead of 60 deg.
            set
            {
                var oldValue = _betaTiltFex;
                _betaTiltFex = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
                UpdateKsupProperties(oldValue, value);
            }
        }
        #endregion

        #region Estimation
        /// <summary>
        /// These Applied flags are plain auto-properties with no notification, and XmlSerializer
        /// writes them, so their state survives a save and reload.
        /// </summary>
        public bool HasAppliedEstFfFb { get; set; }
        public bool HasAppliedEstFex { get; set; }
        public bool HasAppliedEstRSFfRSFb { get; set; }

        /// <summary>
        /// XmlIgnore keeps each Calculated flag out of the saved XML, so after deserialization it
        /// is false until an estimate is computed again. The reset helpers in this file also set
        /// these flags back to false.
        /// </summary>
        [XmlIgnore]
        public bool HasCalculatedEstFfFb { get; set; }
        [XmlIgnore]
        public bool HasCalculatedEstFex { get; set; }
        [XmlIgnore]
        public bool HasCalculatedEstRSFfRSFb { get; set; }
        #endregion

        /// <summary>
        /// Maximum forward bending ice load[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum forward bending ice load", Symbol = "F<sub>f</sub>")]
        public Force Ff
        {
            get
            {
                return _ff;
            }
            // A null assignment is silently dropped and the previous force is kept, so no refresh
            // or notification happens.
            set
            {
                if (value == null)
                {
                    return;
                }
                _ff = value;

                // After every non-null change to Ff, RefreshParameter is called for both failure
                // loads Fexf and Fexb, then the indicator is notified.
                this.RefreshParameter(() => Fexf);
                this.RefreshParameter(() => Fexb);
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Maximum forward bending ice load[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum forward bending ice load", Symbol = "F<sub>f</sub>")]
        public Force FfEstimate
        {
            get
            {
                return _ffEstimate;
            }
            // There is no refresh or notification here. Null, NaN and infinite amounts are all
            // ignored, so a failed estimate leaves the previous estimate in place.
            set
            {
                if (value == null)
                {
                    return;
                }
                // Example: an estimate whose Amount is NaN fails this test and leaves _ffEstimate
                // unchanged, while 0 kN (the value the reset helpers write) passes and is stored.
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _ffEstimate = value;
                }
            }
        }

        /// <summary>
        /// Maximum backward bending ice load[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum backward bending ice load", Symbol = "F<sub>b</sub>")]
        public Force Fb
        {
            get
            {
                return _fb;
            }
            // Mirrors Ff: null is ignored, and a real change refreshes Fexf and Fexb through
            // RefreshParameter before notifying the indicator.
            set
            {
                if (value == null)
                {
                    return;
                }
                _fb = value;

                this.RefreshParameter(() => Fexf);
                this.RefreshParameter(() => Fexb);
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Maximum backward bending ice load[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum backward bending ice load", Symbol = "F<sub>b</sub>")]
        public Force FbEstimate
        {
            get
            {
                return _fbEstimate;
            }
            // Same finite-value filter as FfEstimate; null, NaN and infinite amounts keep the
            // previous backward estimate.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _fbEstimate = value;
                }
            }
        }

        /// <summary>
        /// Blade failure load in forward direction[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade failure load in forward direction", Symbol = "F<sub>exf</sub>")]
        public Force Fexf
        {
            get
            {
                return _fexf;
            }
            // Null is ignored. Unlike Ff and Fb, a change here does not refresh other parameters;
            // it only notifies the indicator.
            set
            {
                if (value == null)
                {
                    return;
                }
                _fexf = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Blade failure load in forward direction[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade failure load in forward direction", Symbol = "F<sub>exf</sub>")]
        public Force FexfEstimate
        {
            get
            {
                return _fexfEstimate;
            }
            // Only finite amounts are stored. ResetEstimationResultFex sets this estimate back to
            // 0 kN when blade-section inputs change.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _fexfEstimate = value;
                }
            }
        }

        /// <summary>
        /// Blade failure load in backward direction[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade failure load in backward direction", Symbol = "F<sub>exb</sub>")]
        public Force Fexb
        {
            get
            {
                return _fexb;
            }
            // Same handling as Fexf: null is dropped, otherwise the value is stored and the
            // indicator is notified.
            set
            {
                if (value == null)
                {
                    return;
                }
                _fexb = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Blade failure load in backward direction[kN]
        /// </summary>
        [ParameterDescription(DisplayName = "Blade failure load in backward direction", Symbol = "F<sub>exb</sub>")]
        public Force FexbEstimate
        {
            get
            {
                return _fexbEstimate;
            }
            // Only finite amounts are stored. This estimate is also cleared to 0 kN by
            // ResetEstimationResultFex.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!double.IsNaN(value.Amount) && !double.IsInfinity(value.Amount))
                {
                    _fexbEstimate = value;
                }
            }
        }

        #region Ksup
        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Safety factor vs. fatigue for dynamic ice loads", Symbol = "S<sub>f_ice_dyn</sub>", Unit = "-")]
        [QuantityRangeValue(1.5, 2, "Sf_ice_dyn", "F3")]
        public double SfIceDyn
        {
            get
            {
                return _sfIceDyn;
            }
            // Declared range is 1.5 to 2, but the setter accepts any double and only notifies the
            // indicator.
            set
            {
                _sfIceDyn = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Safety factor vs. yield for maximum ice loads", Symbol = "S<sub>f_ice_max</sub>", Unit = "-")]
        [QuantityRangeValue(1.3, 2, "Sf_ice_max", "F3")]
        public double SfIceMax
        {
            get
            {
                return _sfIceMax;
            }
            // Declared range is 1.3 to 2; like the other safety factors, the setter does no range
            // check.
            set
            {
                _sfIceMax = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Safety factor vs. yield for blade bending loads", Symbol = "S<sub>f_ice_fex</sub>", Unit = "-")]
        [QuantityRangeValue(1.0, 2, "Sf_ice_fex", "F3")]
        public double SfIceFex
        {
            get
            {
                return _sfIceFex;
            }
            // Declared range is 1.0 to 2. The value is stored as given and the indicator is
            // notified.
            set
            {
                _sfIceFex = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [mm]
        /// </summary>
        [ParameterDescription(DisplayName = "Spindle arm for blade failure load", Symbol = "RS<sub>Fex</sub>")]
        public Length RSFex
        {
            get
            {
                return _rSFex;
            }
            // Unlike most Length setters in this file, there is no null check here, so null is
            // stored as well.
            set
            {
                _rSFex = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Relative moment arm for forward ice load", Symbol = "r<sub>Ff</sub>", Unit = "-")]
        [QuantityRangeValue(0.5, 1, "rFf", "F3")]
        public double RFf
        {
            get
            {
                return _rFf;
            }
            // The relative arms RFf, RFb and RFex declare a 0.5 to 1 range and share one pattern:
            // store the value, then notify the indicator.
            set
            {
                _rFf = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Relative moment arm for backward ice load", Symbol = "r<sub>Fb</sub>", Unit = "-")]
        [QuantityRangeValue(0.5, 1, "rFb", "F3")]
        public double RFb
        {
            get
            {
                return _rFb;
            }
            // Stored without a range check; only the indicator is notified.
            set
            {
                _rFb = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "Relative moment arm for blade failure load", Symbol = "r<sub>Fex</sub>", Unit = "-")]
        [QuantityRangeValue(0.5, 1, "rFex", "F3")]
        public double RFex
        {
            get
            {
                return _rFex;
            }
            // Stored without a range check; only the indicator is notified.
            set
            {
                _rFex = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// [-]
        /// </summary>
        [ParameterDescription(DisplayName = "No. of ice load cycles on blade", Symbol = "N<sub>ice</sub>", Unit = "-")]
        [QuantityRangeValue(100000.0, 1000000000.0, "Nice", "F3")]
        public double Nice
        {
            get
            {
                return _nice;
            }
            // Declared range is 1e5 to 1e9 cycles. The setter stores any double, including NaN,
            // unlike NiceEstimate.
            set
            {
                _nice = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }
        #endregion

        #region NewAdd
        /// <summary>
        /// Serialized with the model like the other Applied flags, while its Calculated partner
        /// below is XmlIgnore.
        /// </summary>
        public bool HasAppliedEstNice { get; set; }

        [XmlIgnore]
        public bool HasCalculatedEstNice { get; set; }

        public double NiceEstimate
        {
            get
            {
                return _niceEstimate;
            }
            // NaN and infinite values are ignored and the previous estimate is kept. This is a
            // plain double, so there is no null case to handle.
            set
            {
                if (!double.IsNaN(value) && !double.IsInfinity(value))
                {
                    _niceEstimate = value;
                }
            }
        }

        /// <summary>
        /// Propeller thrust in ice operation[N]
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller thrust in ice operation", Symbol = "Th<sub>ice</sub>")]
        public Force ThIce
        {
            get
            {
                return _thIce;
            }
            // Null is ignored; any other force is stored and the indicator is notified.
            set
            {
                if (value == null)
                {
                    return;
                }
                _thIce = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Servo pressure in normal ice operation[bar]
        /// </summary>
        [ParameterDescription(DisplayName = "Servo pressure in normal ice operation", Symbol = "P<sub>ice</sub>")]
        public Pressure Pice
        {
            get
            {
                return _pice;
            }
            // Null is ignored; any other pressure is stored and the indicator is notified.
            set
            {
                if (value == null)
                {
                    return;
                }
                _pice = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Angle for acting max load at fwd. ice load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Angle for acting max load at fwd. ice load", Symbol = "α<sub>_Ice_Ff</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "60.0 deg", "deg", "α_Ice_Ff", deci: "F3")]
        public Angle AlphaIceFf
        {
            get
            {
                return _alphaIceFf;
            }
            // Unlike the BetaTilt angles, these Alpha angles do not call UpdateKsupProperties;
            // they only notify the indicator.
            set
            {
                _alphaIceFf = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Angle for acting max load at backw. ice load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Angle for acting max load at backw. ice load", Symbol = "α<sub>_Ice_Fb</sub>")]
        [QuantityRangeValue(typeof(Angle), "-30.0 deg", "60.0 deg", "deg", "α_Ice_Fb", deci: "F3")]
        public Angle AlphaIceFb
        {
            get
            {
                return _alphaIceFb;
            }
            // Declared range is -30 to 60 deg, the same range as BetaTiltFb. The value is stored
            // as given and the indicator is notified.
            set
            {
                _alphaIceFb = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Angle for acting blade failure load[°]
        /// </summary>
        [ParameterDescription(DisplayName = "Angle for acting blade failure load", Symbol = "α<sub>_Ice_Fex</sub>")]
        [QuantityRangeValue(typeof(Angle), "0.0 deg", "80.0 deg", "deg", "α_Ice_Fex", deci: "F3")]
        public Angle AlphaIceFex
        {
            get
            {
                return _alphaIceFex;
            }
            // Declared range is 0 to 80 deg, the same range as BetaTiltFex. The value is stored as
            // given and the indicator is notified.
            set
            {
                _alphaIceFex = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }

        /// <summary>
        /// Radius of the cylindrical root section of the blade.[mm]
        /// </summary>
        [ParameterDescription(DisplayName = "Radius of the cylindrical root section of the blade", Symbol = "Rp")]
        public Length RcylrootSection
        {
            get
            {
                return _rcylrootSection;
            }
            // Null is ignored. No notification is raised and no estimate is reset when this radius
            // changes.
            set
            {
                if (value == null)
                {
                    return;
                }
                _rcylrootSection = value;
            }
        }

        /// <summary>
        /// Chord length of blade section[mm]
        /// </summary>
        [ParameterDescription(DisplayName = "Chord length of blade section", Symbol = "C<sub>crit</sub>")]
        public Length Ccrit
        {
            get
            {
                return _ccrit;
            }
            // Null is ignored. The current value minus the new one is compared in absolute size to
            // EPSILON, so assigning an equal or nearly equal length does not clear the
            // failure-load estimates.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (Math.Abs((_ccrit - value).Amount) > EPSILON)
                {
                    _ccrit = value;
                    // The chord length is an input to the failure-load estimate, so a real change
                    // invalidates the Fexf and Fexb estimates and clears HasCalculatedEstFex.
                    ResetEstimationResultFex();
                }
            }
        }

        /// <summary>
        /// Maximum blade section thickness[mm]
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum blade section thickness", Symbol = "T<sub>crit</sub>")]
        public Length Tcrit
        {
            get
            {
                return _tcrit;
            }
            // Same tolerance-guarded pattern as Ccrit: only a change larger than EPSILON stores
            // the thickness and resets the failure-load estimates.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (Math.Abs((_tcrit - value).Amount) > EPSILON)
                {
                    _tcrit = value;
                    ResetEstimationResultFex();
                }
            }
        }

        /// <summary>
        /// Max.blade yield strength[N/mm²]
        /// </summary>
        [ParameterDescription(DisplayName = "Max.blade yield strength", Symbol = "σ<sub>y</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "150.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy", deci: "F3")]
        public VibratoryStress SigmaMaxBladeYield
        {
            get
            {
                return _sigmaMaxBladeYield;
            }
            // Declared range is 150 to 1200 N/mm^2. A change larger than EPSILON stores the value
            // and resets the failure-load estimates; the range itself is not enforced here.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (Math.Abs((_sigmaMaxBladeYield - value).Amount) > EPSILON)
                {
                    _sigmaMaxBladeYield = value;
                    ResetEstimationResultFex();
                }
            }
        }

        /// <summary>
        /// Max.blade tensile strength[N/mm²]
        /// </summary>
        [ParameterDescription(DisplayName = "Max.blade tensile strength", Symbol = "σ<sub>B</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σB", deci: "F3")]
        public VibratoryStress SigmaMaxBladeTensile
        {
            get
            {
                return _sigmaMaxBladeTensile;
            }
            // Declared range is 300 to 1400 N/mm^2. As with the yield strength, only a real change
            // stores the value and clears the Fex estimates.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (Math.Abs((_sigmaMaxBladeTensile - value).Amount) > EPSILON)
                {
                    _sigmaMaxBladeTensile = value;
                    ResetEstimationResultFex();
                }
            }
        }

        /// <summary>
        /// External diameter of propeller hub.[mm]
        /// </summary>
        [ParameterDescription(DisplayName = "External diameter of propeller hub", Symbol = "D<sub>prop_hub</sub>")]
        public Length DPropHub
        {
            get
            {
                return _dPropHub;
            }
            // Null is ignored. Setting this directly does not reset any estimate; only the
            // DPropHubFacade setter does that.
            set
            {
                if (value == null)
                {
                    return;
                }
                _dPropHub = value;
            }
        }

        public double DPropHubFacade
        {
            get
            {
                return _dPropHubFacade;
            }
            // The facade takes a plain number and converts it into DPropHub. A change larger than
            // EPSILON also invalidates the forward and backward bending-load estimates.
            set
            {
                if (Math.Abs(_dPropHubFacade - value) > EPSILON)
                {
                    _dPropHubFacade = value;
                    // The number is multiplied by Length.Meter, so it is read as meters: a facade
                    // value of 0.85 becomes a hub diameter of 0.85 m.
                    DPropHub = _dPropHubFacade * 1.0 * Length.Meter;
                    // The flag is cleared before both estimates are set to 0 kN, so code that
                    // checks HasCalculatedEstFfFb never finds it true while the estimates are
                    // being zeroed.
                    HasCalculatedEstFfFb = false;
                    SetProperty(() => FfEstimate, 0.0 * Force.Kilonewton);
                    SetProperty(() => FbEstimate, 0.0 * Force.Kilonewton);
                }
            }
        }

        /// <summary>
        /// Shared by Ccrit, Tcrit and both blade-strength setters. It clears HasCalculatedEstFex
        /// and writes 0 kN into both failure-load estimates through SetProperty. Zero is finite, so
        /// the estimate setters accept it.
        /// </summary>
        private void ResetEstimationResultFex()
        {
            HasCalculatedEstFex = false;
            SetProperty(() => FexfEstimate, 0.0 * Force.Kilonewton);
            SetProperty(() => FexbEstimate, 0.0 * Force.Kilonewton);
        }


        [ParameterDescription(DisplayName = "Relative length of ice load distribution", Unit = "-", Description = "Relative length of ice load distribution should be according to the loaded areas and load case definition in ice class: \r\n\r\n  - Open propellers, LC1 or LC3 => 0.2 \r\n  - Open propellers, LC5 => -0.2 \r\n  - Ducted propellers, LC1 => 0.2 \r\n  - Ducted propellers, LC3 => 0.5 \r\n  - Ducted propellers, LC5 => -0.2 \r\n\r\nNoted: for load case 5 (LC5),  force is 60% of 𝐹𝑓 or 60% of 𝐹𝑏, whichever is greater.")]
        public IceLengthEnum IceLength
        {
            get
            {
                return _iceLength;
            }
            // An equal enum value returns early, so reselecting the current option keeps the RS
            // estimates.
            set
            {
                if (_iceLength == value)
                {
                    return;
                }
                _iceLength = value;
                // The ice length feeds the spindle-arm estimate, so any different selection clears
                // RSFfEstimate and RSFbEstimate and their flag.
                ResetEstimationResultRSFfRSFb();
            }
        }

        [LargerThanZero()]
        public double CTE60
        {
            get
            {
                return _cTE60;
            }
            // A change larger than EPSILON raises notifications for both CTE60 and CLE60, so the
            // UI refreshes the pair together, and then clears the RS estimates. LargerThanZero is
            // declared but not checked in this setter.
            set
            {
                if (Math.Abs(_cTE60 - value) > EPSILON)
                {
                    _cTE60 = value;
                    OnPropertyChanged(() => CTE60);
                    OnPropertyChanged(() => CLE60);
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        [LargerThanZero()]
        public double CLE60
        {
            get
            {
                return _cLE60;
            }
            // Mirrors CTE60: notifies both members of the 60 pair and resets the RS estimates
            // after a real change.
            set
            {
                if (Math.Abs(_cLE60 - value) > EPSILON)
                {
                    _cLE60 = value;
                    OnPropertyChanged(() => CTE60);
                    OnPropertyChanged(() => CLE60);
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        [LargerThanZero()]
        public double CTE70
        {
            get
            {
                return _cTE70;
            }
            // Same paired pattern for the 70 pair: a change larger than EPSILON notifies CTE70 and
            // CLE70 and resets the RS estimates.
            set
            {
                if (Math.Abs(_cTE70 - value) > EPSILON)
                {
                    _cTE70 = value;
                    OnPropertyChanged(() => CTE70);
                    OnPropertyChanged(() => CLE70);
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        [LargerThanZero()]
        public double CLE70
        {
            get
            {
                return _cLE70;
            }
            // Mirrors CTE70: notifies both members of the 70 pair and resets the RS estimates
            // after a real change.
            set
            {
                if (Math.Abs(_cLE70 - value) > EPSILON)
                {
                    _cLE70 = value;
                    OnPropertyChanged(() => CTE70);
                    OnPropertyChanged(() => CLE70);
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        [LargerThanZero()]
        public double CTE80
        {
            // Derived from C80 and E80, both converted to millimeters: half the chord minus E80.
            // Example: C80 = 1000 mm and E80 = 100 mm give 500 - 100 = 400.
            get
            {
                return C80.ConvertTo(Length.Millimeter) / 2 - E80.ConvertTo(Length.Millimeter);
            }
        }

        public double CLE80
        {
            get
            {
                // The remainder of the chord, so CTE80 + CLE80 always equals C80 in millimeters.
                // Continuing the example: 1000 - 400 = 600. With no setters, neither value resets
                // the RS estimates.
                return C80.ConvertTo(Length.Millimeter) - CTE80;
            }
        }

        [LargerThanZero()]
        public double CTE90
        {
            get
            {
                return _cTE90;
            }
            // For the 90, 95 and 100 pairs, a change larger than EPSILON resets the RS estimates
            // but raises no property-changed notification for either member of the pair.
            set
            {
                if (Math.Abs(_cTE90 - value) > EPSILON)
                {
                    _cTE90 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        public double CLE90
        {
            get
            {
                return _cLE90;
            }
            // Unlike CTE90, this member has no LargerThanZero attribute. A change larger than
            // EPSILON still resets the RS estimates.
            set
            {
                if (Math.Abs(_cLE90 - value) > EPSILON)
                {
                    _cLE90 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        [LargerThanZero()]
        public double CTE95
        {
            get
            {
                return _cTE95;
            }
            // Same as the 90 pair: a real change clears the RS estimates, and no notification is
            // raised here.
            set
            {
                if (Math.Abs(_cTE95 - value) > EPSILON)
                {
                    _cTE95 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        public double CLE95
        {
            get
            {
                return _cLE95;
            }
            // Same as CLE90: no LargerThanZero attribute, and a real change clears the RS
            // estimates.
            set
            {
                if (Math.Abs(_cLE95 - value) > EPSILON)
                {
                    _cLE95 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }



        [LargerThanZero()]
        public double CTE100
        {
            get
            {
                return _cTE100;
            }
            // Same pattern as the 90 and 95 pairs.
            set
            {
                if (Math.Abs(_cTE100 - value) > EPSILON)
                {
                    _cTE100 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        public double CLE100
        {
            get
            {
                return _cLE100;
            }
            // Same as CLE90 and CLE95: no LargerThanZero attribute, and a real change clears the
            // RS estimates.
            set
            {
                if (Math.Abs(_cLE100 - value) > EPSILON)
                {
                    _cLE100 = value;
                    ResetEstimationResultRSFfRSFb();
                }
            }
        }

        /// <summary>
        /// Shared by IceLength and every chord-offset setter in this file. It clears
        /// HasCalculatedEstRSFfRSFb and sets both spindle-arm estimates to 0 mm through
        /// SetProperty.
        /// </summary>
        private void ResetEstimationResultRSFfRSFb()
        {
            HasCalculatedEstRSFfRSFb = false;
            SetProperty(() => RSFfEstimate, 0.0 * Length.Millimeter);
            SetProperty(() => RSFbEstimate, 0.0 * Length.Millimeter);
        }

        /// <summary>
        /// crank pin angle at maximum ice load[deg]
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin angle at maximum ice load", Symbol = "φ<sub>icemax</sub>")]
        [QuantityRangeValue(typeof(Angle), "-30.0 deg", "60.0 deg", "deg", "φicemax", deci: "F3")]
        public Angle PhiIceMax
        {
            get
            {
                return _phiIceMax;
            }
            // Null is ignored; any other angle is stored and the indicator is notified. The
            // declared range is -30 to 60 deg, the same as the backward load angles.
            set
            {
                if (value == null)
                {
                    return;
                }
                _phiIceMax = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }
        #endregion
    }
}
