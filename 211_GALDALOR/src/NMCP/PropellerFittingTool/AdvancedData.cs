/*
 * Holds the power, speed, torque and axial-force inputs for a propeller fitting, and fills in
 * values the user has not typed from the ones they have. Max continuous torque is worked out from
 * power and RPM unless set directly. Nominal torque falls back to that torque. Nominal axial force
 * is worked out from nominal torque and propeller pitch. Setters clear dependent fields and raise
 * change notifications, so the derived values are recomputed on the next read. Whether the
 * axial-force inputs are enabled depends on the linked KeywayData, which DataModel.SetReference
 * must assign before those flags are read.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    /// <summary>
    /// The advanced data, including power, rpm, torque, axial force and other infos.
    /// </summary>
    public class AdvancedData : NotifyPropertyChangedBase
    {
        /// <summary>
        /// A null in the torque, nominal torque, pitch or axial force field means nothing was
        /// entered, which lets the getters fall back to a computed value.
        /// </summary>
        private RateOfEnergy _maxContinuousPower;
        private RotationalSpeed _correspondingRPM;
        private MomentOfForce _maxContinuousTorque;
        private Force _nominalAxialForce;
        private MomentOfForce _nominalTorque;
        private Length _propellerPitch;
        private AxialForceInputWays _axialForceInputWays;

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Max. continuous power", Symbol = "P")]
        public RateOfEnergy MaxContinuousPower
        {
            get { return _maxContinuousPower; }
            set
            {
                if (_maxContinuousPower != value)
                {
                    // Clearing the stored torque drops any value typed directly, so the getter
                    // computes it again from the new power.
                    _maxContinuousPower = value;
                    _maxContinuousTorque = null;
                    OnPropertyChanged(() => MaxContinuousTorque);
                }
            }
        }

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Corresponding RPM")]
        public RotationalSpeed CorrespondingRPM
        {
            get { return _correspondingRPM; }
            set
            {
                if (_correspondingRPM != value)
                {
                    _correspondingRPM = value;
                    // Same reset as for power: a new RPM makes the getter recompute torque instead
                    // of keeping an old override.
                    _maxContinuousTorque = null;
                    OnPropertyChanged(() => MaxContinuousTorque);
                }
            }
        }

        [ParameterDescription(DisplayName = "Max. continuous torque", Symbol = "To")]
        public MomentOfForce MaxContinuousTorque
        {
            get
            {
                // A stored torque always wins. Otherwise the value is computed only when power and
                // RPM are both present and non-zero, which avoids dividing by zero; failing that,
                // the result is null.
                MomentOfForce tmpResult = null;
                if (_maxContinuousTorque != null)
                {
                    tmpResult = _maxContinuousTorque;
                }
                else if (MaxContinuousPower != null && MaxContinuousPower.Amount != 0 &&
                    CorrespondingRPM != null && CorrespondingRPM.Amount != 0)
                {
                    // T = P·30/(π·n), using display-unit amounts; for example, P = 1000 and n =
                    // 100 gives 1000·30/(π·100) ≈ 95.49.
                    tmpResult = new MomentOfForce(MaxContinuousPower.GetDisplayUnitAmount() * 30 / (Math.PI * CorrespondingRPM.GetDisplayUnitAmount()));
                }
                return tmpResult;
            }
            set
            {
                if (_maxContinuousTorque != value)
                {
                    _maxContinuousTorque = value;
                }
            }
        }

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Coefficient of friction", Symbol = "My")]
        public double CoefficientOfFriction { get; set; }

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Factor to estimate friction torque at 35 deg.C relative to To", Symbol = "Sf")]
        public double FactorToEstimateFrictionTorque { get; set; }

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Permissible hub strength in % of yield strength")]
        public double PermissibleHubStrengthInPercentage { get; set; }

        [ParameterDescription(DisplayName = "Nominal axial force [N] \r\n(Safety factor is not to be included)", Symbol = "F_A")]
        public Force NominalAxialForce
        {
            get { return _nominalAxialForce; }
            set
            {
                if (_nominalAxialForce != value)
                {
                    // A directly entered force replaces both inputs it could be derived from, so
                    // torque and pitch are cleared and their views refreshed.
                    _nominalAxialForce = value;
                    _nominalTorque = null;
                    _propellerPitch = null;
                    OnPropertyChanged(() => NominalTorque);
                    OnPropertyChanged(() => PropellerPitch);
                }
            }
        }

        public bool IsNominalAxialForceEnabled
        {
            // Enabled only when direct input is chosen and there is no keyway connection.
            get { return AxialForceInputWays == AxialForceInputWays.DirectInput && IsAxialForceInputsValid; }
        }

        [ParameterDescription(DisplayName = "Nominal torque (Nm) for calculation of F_A from rule formula. \r\nSafety factor is not to be included. \r\nDefault is value is To (Only to be used if (T = To).", Symbol = "T")]
        public MomentOfForce NominalTorque
        {
            get
            {
                if (_nominalTorque == null)
                {
                    // With no nominal torque entered, the derived or entered max continuous torque
                    // is used.
                    return MaxContinuousTorque;
                }
                return _nominalTorque;
            }
            set
            {
                if (_nominalTorque != value)
                {
                    _nominalTorque = value;
                    // Re-assigning the pitch runs its setter again so the axial force follows the
                    // new torque. The field is nulled first so the setter's inequality check
                    // passes and the recalculation is not skipped.
                    if (_propellerPitch != null)
                    {
                        var pitch = _propellerPitch;
                        _propellerPitch = null;
                        PropellerPitch = pitch;
                    }
                }
            }
        }

        public bool IsNominalTorqueAndPropellerPitchEnabled
        {
            // Enabled only when the pitch input is chosen and there is no keyway connection.
            get { return AxialForceInputWays == AxialForceInputWays.PropellerPitch && IsAxialForceInputsValid; }
        }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Propeller pitch at 0.7R [mm]", Symbol = "H_0.7")]
        public Length PropellerPitch
        {
            get { return _propellerPitch; }
            set
            {
                if (_propellerPitch != value)
                {
                    _propellerPitch = value;
                    // Without a pitch, or a torque (T or the default To), no axial force is derived.
                    if (_propellerPitch == null || NominalTorque == null)
                    {
                        // The field is written directly rather than through NominalAxialForce,
                        // whose setter would clear the pitch and torque just entered.
                        _nominalAxialForce = null;
                        OnPropertyChanged(() => NominalAxialForce);
                        return;
                    }
                    var unitService = new UnitService();
                    Helpers.RegisterUnit(unitService);
                    // This reads NominalTorque, so the default To is used when no torque was
                    // entered before the pitch.
                    var nominalTorqueInDispValue = unitService.GetDisplayUnitAmount(NominalTorque).Value;
                    var propellerPitchInDispValue = unitService.GetDisplayUnitAmount(_propellerPitch).Value;
                    // F_A = T·6000/H in display units; for example, T = 100 and H = 600 give
                    // 100·6000/600 = 1000.
                    _nominalAxialForce = new Force(nominalTorqueInDispValue * 6000 / propellerPitchInDispValue);
                    OnPropertyChanged(() => NominalAxialForce);
                }
            }
        }

        [ParameterDescription(DisplayName = "Estimate of axial force (thrust) \r\nto be considered for keyless connection :")]
        public AxialForceInputWays AxialForceInputWays
        {
            get { return _axialForceInputWays; }
            set
            {
                if (_axialForceInputWays != value)
                {
                    _axialForceInputWays = value;
                    // Only No (no axial force) clears the axial force inputs; switching between the other
                    // ways keeps the values already entered.
                    if (_axialForceInputWays == AxialForceInputWays.No)
                    {
                        _nominalAxialForce = null;
                        _nominalTorque = null;
                        _propellerPitch = null;
                        OnPropertyChanged(() => NominalAxialForce);
                        OnPropertyChanged(() => NominalTorque);
                        OnPropertyChanged(() => PropellerPitch);
                    }
                    OnPropertyChanged(() => IsNominalAxialForceEnabled);
                    OnPropertyChanged(() => IsNominalTorqueAndPropellerPitchEnabled);
                }
            }
        }

        public bool IsAxialForceInputsValid
        {
            get
            {
                // Axial-force inputs count as valid only without a keyway connection. KeywayData
                // must be set first, or reading this throws.
                return !KeywayData.HasKeywayConnection;
            }
        }

        /// <summary>
        /// These flags depend on KeywayData, and changes there are not observed here, so this must
        /// be called after the keyway connection changes to refresh the enabled states.
        /// </summary>
        public void UpdateIsAxialForInputsValid()
        {
            OnPropertyChanged(() => IsAxialForceInputsValid);
            OnPropertyChanged(() => IsNominalAxialForceEnabled);
            OnPropertyChanged(() => IsNominalTorqueAndPropellerPitchEnabled);
        }

        /// <summary>
        /// Cutomized validation
        /// </summary>
        protected override string Validate(string propertyName)
        {
            if (ReflectionHelper.GetName<MomentOfForce>(() => MaxContinuousTorque) == propertyName)
            {
                // Torque is reported as missing only when neither power nor torque gives a
                // non-zero value. A value derived from power therefore satisfies the check, while
                // power alone with no RPM does not.
                if ((MaxContinuousPower == null || MaxContinuousPower.Amount == 0) &&
                    (MaxContinuousTorque == null || MaxContinuousTorque.Amount == 0))
                {
                    return FormatRequiredError(() => MaxContinuousTorque);
                }
            }

            // An empty string means no error, both for the valid case and for every other
            // property.
            return string.Empty;
        }

        /// <summary>
        /// Not serialized, so after loading from XML the link must be restored through
        /// DataModel.SetReference.
        /// </summary>
        [XmlIgnore]
        public KeywayData KeywayData { get; set; }
    }
}
