/*
 * Holds the blade-bolt and shear-pin inputs of the model, along with report print flags, fatigue
 * models and initial forces. Each setter stores its value and then raises change notifications for
 * dependent display properties, such as TabBbSpCircleColor and the EnablePsi flags. Several
 * setters also push derived or default values into other properties through SetProperty. Most of
 * those pushes are skipped while ObjectXMLSerializerHelper.IsSerializing is true, so assigning one
 * stored value does not overwrite another. Changing either tilting-line angle raises the
 * UpdateKsup event and then notifies the five Ksup properties.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using System.ComponentModel;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// Computed on every read and marked XmlIgnore, so it is never persisted. C# string == is
        /// an ordinal, case-sensitive comparison, so a domain name reported in a different case
        /// gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsCaldeLioUser
        {
            get
            {
                return Environment.UserDomainName == "CALDELIO";
            }
        }

        /// <summary>
        /// These print flags are XmlIgnore, so they are neither written to nor read from XML and
        /// start as false on each new instance. The visible label comes from BooleanDisplayName,
        /// because DisplayName is only blank spaces.
        /// </summary>
        [XmlIgnore]
        [ParameterDescription(DisplayName = "      ", BooleanDisplayName = "Standard Input")]
        public bool PrintStandardInput { get; set; }
        [XmlIgnore]
        [ParameterDescription(DisplayName = "      ", BooleanDisplayName = "Optional Input")]
        public bool PrintOptionalInput { get; set; }
        [XmlIgnore]
        [ParameterDescription(DisplayName = "      ", BooleanDisplayName = "Intermediate Result      ")]
        public bool PrintIntermediateResult { get; set; }
        [XmlIgnore]
        [ParameterDescription(DisplayName = "      ", BooleanDisplayName = "Criterion Result")]
        public bool PrintCriterionResult { get; set; }
        [XmlIgnore]
        [ParameterDescription(DisplayName = "      ", BooleanDisplayName = "Warning")]
        public bool PrintWarning { get; set; }

        /// <summary>
        /// These are public read/write properties without XmlIgnore, so XmlSerializer includes them
        /// when the model is written.
        /// </summary>
        public FatigueModel FatigueModelCrPin { get; set; }
        public FatigueModel FatigueModelRw { get; set; }
        public FatigueModel FatigueModelPushPullRod { get; set; }
        public FatigueModel FatigueModelBlc { get; set; }

        /// <summary>
        /// Initial force values, stored as plain auto-properties; assigning them raises no change
        /// notification.
        /// </summary>
        public Force FcrpIntial { get; set; }
        public Force FrbxIntial { get; set; }
        public Force FrbyIntial { get; set; }

        /// <summary>
        /// Public wrapper around the base OnPropertyChanged. It lets code outside this class raise
        /// a change notification for a property chosen by a lambda, for example () =&gt; KsupMax.
        /// </summary>
        public void NotifyPropertyChanged(Expression<System.Func<object>> expression)
        {
            OnPropertyChanged(expression);
        }
        /// <summary>
        /// The field: target places NonSerialized on the event's compiler-generated delegate field,
        /// so its subscribers are left out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler UpdateKsup;

        /// <summary>
        /// Raises UpdateKsup with this model as sender and empty event args, and does nothing when
        /// there are no subscribers. UpdateKsupProperties calls it before the Ksup change
        /// notifications, so synchronous handlers run before those notifications are raised.
        /// </summary>
        public virtual void OnUpdateKsup()
        {
            if (UpdateKsup != null)
            {
                UpdateKsup(this, new EventArgs());
            }
        }

        #region BladeBolt

        /// <summary>
        /// Also notifies TabBbSpCircleColor, because Pitchbb only raises that notification while
        /// this flag is true.
        /// </summary>
        [ParameterDescription(DisplayName = "Specify bolt thread pitch?", BooleanDisplayName = "SpecifyPitchbb")]
        public bool SpecifyBoltThreadPitch
        {
            get
            {
                return _specifyBoltThreadPitch;
            }

            set
            {
                _specifyBoltThreadPitch = value;
                OnPropertyChanged(() => SpecifyBoltThreadPitch);
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// Unless serialization is active, every assignment replaces DbbShank with the default
        /// minimum diameter for the new thread size, converted to millimetres. There is no equality
        /// check, so assigning the same M-number again still discards a manually entered DbbShank.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt M-number", Symbol = "M<sub>bb</sub>")]
        public ThreadSizeEnum Mbb
        {
            get
            {
                return _mNumBladeBolt;
            }

            set
            {
                _mNumBladeBolt = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => DbbShank, ControllablePitchMechanismUtilities.DefaultBoltMinDia(_mNumBladeBolt) * Length.Millimeter);
                }
            }
        }

        /// <summary>
        /// A null assignment is ignored and the previous diameter is kept. The 6–125 mm range is
        /// declared only in the attribute; this setter does not enforce it.
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum bolt shank diameter", Symbol = "D<sub>bb_shank</sub>")]
        [QuantityRangeValue(typeof(Length), "6 mm", "125 mm", "mm", "Dbb_shank", "F3")]
        public Length DbbShank
        {
            get
            {
                return _minShankDiaBladeBolt;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _minShankDiaBladeBolt = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// When default bolt locations are off, angle slots above the new count are cleared in both
        /// the active value and its Default companion. For example, 3 bolts sets PsiF4 and PsiF5
        /// (and their defaults) to 0. A count of 5, or any value outside 2–4, clears nothing, and
        /// slots 1 and 2 are never cleared. Clearing the defaults too means that a later switch to
        /// default locations does not bring back stale angles.
        /// </summary>
        [ParameterDescription(DisplayName = "Number of bolts fwd side", Symbol = "N<sub>bb_fwd</sub>", Unit = "-")]
        [QuantityRangeValue(2, 5, "Nbb_fwd", "F3")]
        public int NbbFwd
        {
            get
            {
                return _numOfBoltsFwdSide;
            }
            set
            {
                _numOfBoltsFwdSide = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
                if (!UseDefaultValueBoltLocation)
                {
                    // The cases fall through by hand: each case lists every slot above its count,
                    // so the lower counts clear more slots.
                    switch (_numOfBoltsFwdSide)
                    {
                        case 2:
                            SetProperty(() => PsiF3, 0);
                            PsiF3Default = 0;
                            SetProperty(() => PsiF4, 0);
                            PsiF4Default = 0;
                            SetProperty(() => PsiF5, 0);
                            PsiF5Default = 0;
                            break;
                        case 3:
                            SetProperty(() => PsiF4, 0);
                            PsiF4Default = 0;
                            SetProperty(() => PsiF5, 0);
                            PsiF5Default = 0;
                            break;
                        case 4:
                            SetProperty(() => PsiF5, 0);
                            PsiF5Default = 0;
                            break;
                    }
                }
                // Refreshed after the slots are cleared. This is followed by notifications for all
                // five forward enable flags, because the count decides which angle inputs are
                // editable.
                RefreshParameter(() => NshPin);
                OnPropertyChanged(() => EnablePsiF1);
                OnPropertyChanged(() => EnablePsiF2);
                OnPropertyChanged(() => EnablePsiF3);
                OnPropertyChanged(() => EnablePsiF4);
                OnPropertyChanged(() => EnablePsiF5);

            }
        }

        /// <summary>
        /// Mirror of NbbFwd for the aft side. It clears PsiA slots above the count and their
        /// defaults only when UseDefaultValueBoltLocation is false, then refreshes NshPin and the
        /// five aft enable flags.
        /// </summary>
        [ParameterDescription(DisplayName = "Number of bolts aft side", Symbol = "N<sub>bb_aft</sub>", Unit = "-")]
        [QuantityRangeValue(2, 5, "Nbb_aft", "F3")]
        public int NbbAft
        {
            get
            {
                return _numOfBoltsAftSide;
            }
            set
            {
                _numOfBoltsAftSide = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
                if (!UseDefaultValueBoltLocation)
                {
                    switch (_numOfBoltsAftSide)
                    {
                        case 2:
                            SetProperty(() => PsiA3, 0);
                            PsiA3Default = 0;
                            SetProperty(() => PsiA4, 0);
                            PsiA4Default = 0;
                            SetProperty(() => PsiA5, 0);
                            PsiA5Default = 0;
                            break;
                        case 3:
                            SetProperty(() => PsiA4, 0);
                            PsiA4Default = 0;
                            SetProperty(() => PsiA5, 0);
                            PsiA5Default = 0;
                            break;
                        case 4:
                            SetProperty(() => PsiA5, 0);
                            PsiA5Default = 0;
                            break;
                    }
                }
                RefreshParameter(() => NshPin);
                OnPropertyChanged(() => EnablePsiA1);
                OnPropertyChanged(() => EnablePsiA2);
                OnPropertyChanged(() => EnablePsiA3);
                OnPropertyChanged(() => EnablePsiA4);
                OnPropertyChanged(() => EnablePsiA5);

            }
        }

        /// <summary>
        /// A null assignment is ignored. Only when the new value compares unequal to the stored
        /// one, and serialization is not active, Rtilt is reset to half the pitch circle diameter;
        /// for example, PCDbb 400 mm gives Rtilt 200 mm. TabBbSpCircleColor is notified even when
        /// the value did not change.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt pitch circle diameter", Symbol = "PCD<sub>bb</sub>")]
        public Length PCDbb
        {
            get
            {
                return _pitchCircleDiaBladeBolt;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (_pitchCircleDiaBladeBolt != value)
                {
                    _pitchCircleDiaBladeBolt = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        SetProperty(() => Rtilt, 0.5 * _pitchCircleDiaBladeBolt);
                    }
                }
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// A null assignment is ignored. Setting Rtilt directly does not change PCDbb, so a manual
        /// Rtilt holds until PCDbb next changes.
        /// </summary>
        [ParameterDescription(DisplayName = "Distance from spindle axis to tilting line", Symbol = "R<sub>tilt</sub>")]
        public Length Rtilt
        {
            get { return _disSpindleAxis2TiltLine; }
            set
            {
                if (value == null)
                {
                    return;
                }
                _disSpindleAxis2TiltLine = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// Turning this on (outside serialization) copies BetaMeanDefault, BetaMaxDefault and
        /// KbbDefault into the active values. Turning it off leaves the current values as they are.
        /// EnableOptInputBladeBolt is notified in both cases.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValueBladeBolt
        {
            get { return _useDefaultValueBladeBolt; }
            set
            {
                _useDefaultValueBladeBolt = value;
                if (value && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => BetaMean, BetaMeanDefault);
                    SetProperty(() => BetaMax, BetaMaxDefault);
                    SetProperty(() => Kbb, KbbDefault);
                }
                OnPropertyChanged(() => EnableOptInputBladeBolt);
            }
        }

        public Angle BetaMaxDefault { get; set; }

        public Angle BetaMeanDefault { get; set; }

        /// <summary>
        /// The old angle is captured before the assignment, so UpdateKsupProperties can tell
        /// whether the value really changed.
        /// </summary>
        [ParameterDescription(DisplayName = "Tilting line angle for maximum hydr. load ", Symbol = "βmax")]
        [QuantityRangeValue(typeof(Angle), "0 deg", "50 deg", "deg", "βmax", "F3")]
        public Angle BetaMax
        {
            get { return _betaMax; }
            set
            {
                Angle temp = _betaMax;
                _betaMax = value;
                UpdateKsupProperties(temp, value);
            }
        }

        /// <summary>
        /// Same pattern as BetaMax: the previous angle is kept in temp and compared after the new
        /// one is stored.
        /// </summary>
        [ParameterDescription(DisplayName = "Tilting line angle for dynamic hydr. load      ", Symbol = "βmean")]
        [QuantityRangeValue(typeof(Angle), "0 deg", "50 deg", "deg", "βmean", "F3")]
        public Angle BetaMean
        {
            get { return _betaMean; }
            set
            {
                Angle temp = _betaMean;
                _betaMean = value;
                UpdateKsupProperties(temp, value);
            }
        }

        /// <summary>
        /// Does nothing while serialization is active or when the old and new angles compare equal.
        /// Otherwise it raises UpdateKsup first and then notifies KsupMax, KsupMean and the three
        /// tilt factors. Reassigning the same angle therefore triggers no recalculation.
        /// </summary>
        private void UpdateKsupProperties(Angle oldAngle, Angle newAngle)
        {
            if (!ObjectXMLSerializerHelper.IsSerializing && oldAngle != newAngle)
            {
                OnUpdateKsup();
                OnPropertyChanged(() => KsupMax);
                OnPropertyChanged(() => KsupMean);
                OnPropertyChanged(() => KsupTiltFb);
                OnPropertyChanged(() => KsupTiltFex);
                OnPropertyChanged(() => KsupTiltFf);
            }
        }

        /// <summary>
        /// Outside serialization, a Rolled thread sets the fatigue strength to 60 N/mm², and every
        /// other thread type sets 35 N/mm². The value goes through the Ubb setter, which also
        /// notifies TabBbSpCircleColor, before Ubb itself is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Thread type of blade bolt")]
        public ThreadTypeEnum BladeBoltThreadType
        {
            get
            {
                return _bladeBoltThreadType;
            }

            set
            {
                _bladeBoltThreadType = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    Ubb = _bladeBoltThreadType == ThreadTypeEnum.Rolled ? 60.0 * VibratoryStress.NewtonPerMilimeterSquared : 35.0 * VibratoryStress.NewtonPerMilimeterSquared;
                    OnPropertyChanged(() => Ubb);
                }
            }
        }

        /// <summary>
        /// A null assignment is ignored. The 20–100 N/mm² range comes from the attribute and is not
        /// checked here.
        /// </summary>
        [ParameterDescription(DisplayName = "Fatigue Stength of Blade bolt", Symbol = "U<sub>bb</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "20.0 N/mm^2", "100 N/mm^2", "N/mm^2", "Ubb", "F3")]
        public VibratoryStress Ubb
        {
            get { return _fatigueStrBladeBolt; }
            set
            {
                if (value == null)
                {
                    return;
                }
                _fatigueStrBladeBolt = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// A null assignment is ignored. TabBbSpCircleColor is notified only while
        /// SpecifyBoltThreadPitch is true, so pitch edits with the flag off do not refresh it.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt thread pitch", Symbol = "Pitch<sub>bb</sub>")]
        [QuantityRangeValue(typeof(Length), "0 mm", "10.0 mm", "mm", "Pitchbb", "F3")]
        public Length Pitchbb
        {
            get { return _threadPitchBladeBolt; }
            set
            {
                if (value == null)
                {
                    return;
                }
                _threadPitchBladeBolt = value;
                if (SpecifyBoltThreadPitch)
                {
                    OnPropertyChanged(() => TabBbSpCircleColor);
                }
            }
        }

        /// <summary>
        /// A value type, so there is no null guard. The 0.05–2 range from the attribute is not
        /// enforced by the setter.
        /// </summary>
        [ParameterDescription(DisplayName = "Friction coefficient,Blade Flange/Crank disk", Symbol = "μ<sub>bb</sub>", Unit = "-")]
        [QuantityRangeValue(0.05, 2, "μbb", "F3")]
        public double Mubb
        {
            get { return _fricCoeffBladeFlaCraDisk; }
            set
            {
                _fricCoeffBladeFlaCraDisk = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// A plain auto-property that raises no notification when set. KbbDefault is the value that
        /// UseDefaultValueBladeBolt copies in.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt load factor", Symbol = "Kbb", Unit = "-")]
        [QuantityRangeValue(0.1, 0.5, "Kbb", "F3")]
        public double Kbb { get; set; }
        public double KbbDefault { get; set; }

        /// <summary>
        /// The Ksup setters raise nothing themselves. Their change notifications come from
        /// UpdateKsupProperties when a tilting angle changes, and UseDefaultBoltSupportFactor
        /// copies the matching Default values into them.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt support factor", Symbol = "Ksup_max", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Ksup_max", "F3")]
        public double KsupMax { get; set; }
        public double KsupMaxDefault { get; set; }

        [ParameterDescription(DisplayName = "Bolt support factor", Symbol = "Ksup_mean", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Ksup_mean", "F3")]
        public double KsupMean { get; set; }
        public double KsupMeanDefault { get; set; }

        [ParameterDescription(DisplayName = "Bolt support factor", Symbol = "Ksup_tilt_Ff", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Ksup_tilt_Ff", "F3")]
        public double KsupTiltFf { get; set; }
        public double KsupTiltFfDefault { get; set; }

        [ParameterDescription(DisplayName = "Bolt support factor", Symbol = "Ksup_tilt_Fb", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Ksup_tilt_Fb", "F3")]
        public double KsupTiltFb { get; set; }
        public double KsupTiltFbDefault { get; set; }

        [ParameterDescription(DisplayName = "Bolt support factor", Symbol = "Ksup_tilt_Fex", Unit = "-")]
        [QuantityRangeValue(0.5, 1.0, "Ksup_tilt_Fex", "F3")]
        public double KsupTiltFex { get; set; }
        public double KsupTiltFexDefault { get; set; }

        /// <summary>
        /// A null assignment is ignored. Sigma0Bb is refreshed after every yield-strength change,
        /// before the tab colour notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt yield strength", Symbol = "σ<sub>y_bb</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "250.0 N/mm^2", "1100.0 N/mm^2", "N/mm^2", "σy_bb", "F3")]
        public VibratoryStress SigmaYBb
        {
            get { return _yieldStrBladeBolt; }
            set
            {
                if (value == null)
                {
                    return;
                }
                _yieldStrBladeBolt = value;
                RefreshParameter(() => Sigma0Bb);
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// A null assignment is ignored; otherwise the pretension stress is stored and
        /// TabBbSpCircleColor is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt pretension stress", Symbol = "σ<sub>0_bb</sub>")]
        public VibratoryStress Sigma0Bb
        {
            get
            {
                return _boltPretensionStressBladeBolt;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _boltPretensionStressBladeBolt = value;
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        /// <summary>
        /// Turning this on copies all ten PsiF/PsiA Default values into the active angles. Unlike
        /// the other default toggles, this copy is not skipped while
        /// ObjectXMLSerializerHelper.IsSerializing is true. All ten enable flags are notified
        /// whether the flag is turned on or off.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Bolt Location")]
        public bool UseDefaultValueBoltLocation
        {
            get { return _useDefaultValueBoltLocation; }
            set
            {
                _useDefaultValueBoltLocation = value;
                if (value)
                {
                    SetProperty(() => PsiF1, PsiF1Default);
                    SetProperty(() => PsiF2, PsiF2Default);
                    SetProperty(() => PsiF3, PsiF3Default);
                    SetProperty(() => PsiF4, PsiF4Default);
                    SetProperty(() => PsiF5, PsiF5Default);
                    SetProperty(() => PsiA1, PsiA1Default);
                    SetProperty(() => PsiA2, PsiA2Default);
                    SetProperty(() => PsiA3, PsiA3Default);
                    SetProperty(() => PsiA4, PsiA4Default);
                    SetProperty(() => PsiA5, PsiA5Default);
                }
                OnPropertyChanged(() => EnablePsiF1);
                OnPropertyChanged(() => EnablePsiF2);
                OnPropertyChanged(() => EnablePsiF3);
                OnPropertyChanged(() => EnablePsiF4);
                OnPropertyChanged(() => EnablePsiF5);
                OnPropertyChanged(() => EnablePsiA1);
                OnPropertyChanged(() => EnablePsiA2);
                OnPropertyChanged(() => EnablePsiA3);
                OnPropertyChanged(() => EnablePsiA4);
                OnPropertyChanged(() => EnablePsiA5);
            }
        }

        /// <summary>
        /// Turning this on (outside serialization) copies the five Ksup Default values into the
        /// active factors. Turning it off keeps the current factors. EnableBoltSupportFactor is
        /// notified in both cases.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Ksup")]
        public bool UseDefaultBoltSupportFactor
        {
            get { return _useDefaultBoltSupportFactor; }
            set
            {
                _useDefaultBoltSupportFactor = value;
                if (value && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetProperty(() => KsupMax, KsupMaxDefault);
                    SetProperty(() => KsupMean, KsupMeanDefault);
                    SetProperty(() => KsupTiltFf, KsupTiltFfDefault);
                    SetProperty(() => KsupTiltFb, KsupTiltFbDefault);
                    SetProperty(() => KsupTiltFex, KsupTiltFexDefault);
                }
                OnPropertyChanged(() => EnableBoltSupportFactor);
            }
        }

        /// <summary>
        /// Bolt angles in degrees, stored as plain doubles with no notification. Slots above the
        /// bolt count are set to 0 by NbbFwd and NbbAft while default locations are off.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt No.1 Fwd", Symbol = "Ψf1", Unit = "deg")]
        public double PsiF1 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.2 Fwd", Symbol = "Ψf2", Unit = "deg")]
        public double PsiF2 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.3 Fwd", Symbol = "Ψf3", Unit = "deg")]
        public double PsiF3 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.4 Fwd", Symbol = "Ψf4", Unit = "deg")]
        public double PsiF4 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.5 Fwd", Symbol = "Ψf5", Unit = "deg")]
        public double PsiF5 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.1 Aft", Symbol = "Ψa1", Unit = "deg")]
        public double PsiA1 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.2 Aft", Symbol = "Ψa2", Unit = "deg")]
        public double PsiA2 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.3 Aft", Symbol = "Ψa3", Unit = "deg")]
        public double PsiA3 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.4 Aft", Symbol = "Ψa4", Unit = "deg")]
        public double PsiA4 { get; set; }

        [ParameterDescription(DisplayName = "Bolt No.5 Aft", Symbol = "Ψa5", Unit = "deg")]
        public double PsiA5 { get; set; }

        /// <summary>
        /// Source values for UseDefaultValueBoltLocation. NbbFwd and NbbAft clear them together
        /// with the active angles, for the slots above the bolt count.
        /// </summary>
        public double PsiF1Default { get; set; }
        public double PsiF2Default { get; set; }
        public double PsiF3Default { get; set; }
        public double PsiF4Default { get; set; }
        public double PsiF5Default { get; set; }
        public double PsiA1Default { get; set; }
        public double PsiA2Default { get; set; }
        public double PsiA3Default { get; set; }
        public double PsiA4Default { get; set; }
        public double PsiA5Default { get; set; }

        /// <summary>
        /// A null assignment is ignored. Otherwise DshPin_i is refreshed from the new diameter
        /// before TabBbSpCircleColor is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Diameter of shear pin", Symbol = "D<sub>ShPin</sub>")]
        public Length DshPin
        {
            get { return _shearPinDia; }
            set
            {
                if (value == null)
                {
                    return;
                }
                _shearPinDia = value;
                RefreshParameter(() => DshPin_i);
                OnPropertyChanged(() => TabBbSpCircleColor);
            }
        }

        #endregion   
    }
}
