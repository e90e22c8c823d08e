/*
 * Adds part of DataModel's input parameters for the push-pull rod, the crosshead shrink fit, FEM
 * stress overrides and the servo, each stored in a backing field behind a setter. Setters of
 * reference-typed quantities silently ignore null, so a null never clears a stored value and
 * raises no notification. A few setters also derive default values for other properties through
 * SetProperty, but only while ObjectXMLSerializerHelper.IsSerializing is false, so stored
 * dependent values are not overwritten during serialization. Most setters then call
 * RefreshParameter on properties that depend on them and call OnPropertyChanged for one of the tab
 * circle color properties, which are recomputed elsewhere.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// The QuantityRangeValue attribute declares a 200 to 1200 N/mm^2 range with F3 formatting;
        /// the setter itself does not enforce that range.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_pp_flbolt</sub>")]
        [QuantityRangeValueAttribute(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_pp_flbolt", "F3")]
        public VibratoryStress SigmaY_pp_flbolt 
        {
            get => _flangeBoltYieldStrength;
            set
            {
                if (value == null) { return; }
                // Only a value that differs from the stored one updates the field and re-derives
                // the pretension; the refresh and notification below still run for an equal value.
                if (_flangeBoltYieldStrength != value)
                {
                    _flangeBoltYieldStrength = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // The pretension default is 70% of yield, for example 800 N/mm^2 gives 560
                        // N/mm^2. Setting Sigma0PpFlbolt directly later overrides this until yield
                        // changes again.
                        SetProperty(() => Sigma0PpFlbolt, 0.7 * _flangeBoltYieldStrength);
                    }
                }
                // Runs whether or not the yield value changed, so Sigma0PpFlbolt is refreshed even
                // when the derivation above was skipped.
                RefreshParameter(() => Sigma0PpFlbolt);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Pretension stress", Symbol = "σ<sub>0_pp_flbolt</sub>")]
        public VibratoryStress Sigma0PpFlbolt
        {
            get => _flangeBoltPretensionStress;
            set
            {
                if (value == null) { return; }
                // No equality check here, so assigning the same value still reaches the
                // notification below.
                _flangeBoltPretensionStress = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Is threaded connection relevant", BooleanDisplayName = "IsRelevant")]
        public bool IsRelevantPpThreadedConnection
        {
            get => _isRelevantPpThreadedConnection;
            set
            {
                // Both the tab color and this flag itself are notified because this setter, unlike
                // the quantity setters, passes its own name to OnPropertyChanged.
                _isRelevantPpThreadedConnection = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
                OnPropertyChanged(() => IsRelevantPpThreadedConnection);
            }
        }

        [ParameterDescription(DisplayName = "Diameter of outer member in way of thread", Symbol = "Do<sub>pp_thr</sub>")]
        public Length DoppThr
        {
            get => _diamOfOuterMemberInWayOfThread;
            set
            {
                if (value == null) { return; }
                _diamOfOuterMemberInWayOfThread = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Thread diameter", Symbol = "D<sub>pp_thr</sub>")]
        public Length DppThr
        {
            get => _threadDiameter;
            set
            {
                if (value == null) { return; }
                // The thread diameter is stored before DippThr and LppThr are refreshed, so any
                // refresh logic that reads DppThr sees the new value.
                _threadDiameter = value;
                RefreshParameter(() => DippThr);
                RefreshParameter(() => LppThr);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Inner diameter in way of thread", Symbol = "Di<sub>pp_thr</sub>")]
        public Length DippThr
        {
            get => _dippThr;
            set
            {
                if (value == null) { return; }
                // Unlike its neighbours, this setter calls neither RefreshParameter nor
                // OnPropertyChanged, so changing the inner diameter does not touch the tab color.
                _dippThr = value;
            }
        }

        [ParameterDescription(DisplayName = "Thread Length", Symbol = "L<sub>pp_thr</sub>")]
        public Length LppThr
        {
            get => _threadLength;
            set
            {
                if (value == null) { return; }
                _threadLength = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Yield strength of sleeve", Symbol = "σ<sub>y_sleeve</sub>")]
        [QuantityRangeValueAttribute(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_sleeve", "F3")]
        public VibratoryStress SigmaYSleeve
        {
            get => _yieldStrengthOfSleeve;
            set
            {
                if (value == null) { return; }
                _yieldStrengthOfSleeve = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// Shares its display symbol with SigmaYSleeve but uses the separate key σy_sleeve_notch
        /// and its own backing field.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength of sleeve at notch", Symbol = "σ<sub>y_sleeve</sub>")]
        [QuantityRangeValueAttribute(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_sleeve_notch", "F3")]
        public VibratoryStress SigmaYSleeveNotch
        {
            get => _yieldStrengthOfSleeveNotch;
            set
            {
                if (value == null) { return; }
                _yieldStrengthOfSleeveNotch = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Is shrink-fit to crosshead relevant", BooleanDisplayName = "IsRelevant")]
        public bool IsRelevantPpShrinkFitToCrosshead
        {
            get => _isRelevantPpShrinkFitToCrosshead;
            set
            {
                // Besides the tab color and the flag itself, EnableOptInputTabPagePushPullRod is
                // notified, so that property depends on this flag.
                _isRelevantPpShrinkFitToCrosshead = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
                OnPropertyChanged(() => IsRelevantPpShrinkFitToCrosshead);
                OnPropertyChanged(() => EnableOptInputTabPagePushPullRod);
            }
        }

        [ParameterDescription(DisplayName = "Effective shrinkage diameter of the outer member (crosshead)", Symbol = "D<sub>hub</sub>")]
        public Length Dcross
        {
            get => _effectiveShrinkageDiameterOfCrossHead;
            set
            {
                if (value == null) { return; }
                // DppConn and Delta are refreshed after the new crosshead diameter is stored, so
                // they depend on Dcross.
                _effectiveShrinkageDiameterOfCrossHead = value;
                RefreshParameter(() => DppConn);
                RefreshParameter(() => Delta);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Effective shrinkage thickness of the outer member (crosshead)", Symbol = "T<sub>cross</sub>")]
        public Length Tcross
        {
            get => _effectiveShrinkageThicknessOfCrossHead;
            set
            {
                if (value == null) { return; }
                _effectiveShrinkageThicknessOfCrossHead = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }
        [ParameterDescription(DisplayName = "Diameter of push pull rod in way of shrink fit      ", Symbol = "D<sub>ppconn</sub>")]
        public Length DppConn
        {
            get => _diamOfRodInWayOfCrossHead;
            set
            {
                if (value == null) { return; }
                // Refreshes DiPpconn, the bore of the rod at the same fit, after storing the new
                // rod diameter.
                _diamOfRodInWayOfCrossHead = value;
                RefreshParameter(() => DiPpconn);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }
        [ParameterDescription(DisplayName = "Boring of push pull rod in way of shrink fit", Symbol = "Di<sub>ppconn</sub>")]
        public Length DiPpconn
        {
            get => _diPpconn;
            set
            {
                if (value == null) { return; }
                // As with DippThr, the bore is stored without any refresh or notification.
                _diPpconn = value;
            }
        }

        /// <summary>
        /// Declared range is 100000 to 300000 N/mm^2; values outside it are still stored by this
        /// setter.
        /// </summary>
        [ParameterDescription(DisplayName = "Modulus of elasticity for the outer member (crosshead)", Symbol = "E<sub>cross</sub>")]
        [QuantityRangeValueAttribute(typeof(VibratoryStress), "100000 N/mm^2", "300000 N/mm^2", "N/mm^2", "E<sub>cross</sub>", "F3")]
        public VibratoryStress Ecross
        {
            get => _modulusofElasticityForCrosshead;
            set
            {
                if (value == null) { return; }
                _modulusofElasticityForCrosshead = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Poisson Ratio for the outer member (crosshead)", Symbol = "ν<sub>Cross</sub>", Unit = "-")]
        [GALDALOR.NMCP.Common.MVVM.QuantityRangeValue(0.2, 0.5, "ν<sub>Cross</sub>", "F3")]
        public double NuCross
        {
            get => _poissonRatioForCrosshead;
            set
            {
                // A plain double with no null guard or range check here, so any value, including
                // values outside the declared 0.2 to 0.5, is stored.
                _poissonRatioForCrosshead = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Poisson Ratio for Push-pull Rod", Symbol = "ν<sub>pp</sub>", Unit = "-")]
        [GALDALOR.NMCP.Common.MVVM.QuantityRangeValue(0.2, 0.5, "ν<sub>pp</sub>", "F3")]

        public double NuPp
        {
            get => _poissonRatioForPushPullRod;
            set
            {
                _poissonRatioForPushPullRod = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Specified minimum interference (shrinkage)", Symbol = "δ")]
        public Length Delta
        {
            get => _delta;
            set
            {
                if (value == null) { return; }
                // Delta can be set directly but is also refreshed from the Dcross setter.
                _delta = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Use Stress from FEM for pitch adjustments", BooleanDisplayName = "UseStressFemPitch")]
        public bool UseStressFromFemForPitchAdjustmentsPp
        {
            get => _useStressFromFemForPitchAdjustmentsPp;
            set
            {
                // The matching Enalbe flag is set and announced before the backing field, so a
                // handler reading this property during that notification still sees the previous
                // value.
                EnalbeStressFemPitchPp = value;
                OnPropertyChanged(() => EnalbeStressFemPitchPp);
                _useStressFromFemForPitchAdjustmentsPp = value;
            }
        }

        [ParameterDescription(DisplayName = "Use Stress from FEM for start/stop", BooleanDisplayName = "UseStressFemSs")]
        public bool UseStressFromFemForStartStopPp
        {
            get => _useStressFromFemForStartStopPp;
            set
            {
                // Same ordering as the pitch flag: EnalbeStressFemSsPp is updated and notified
                // before _useStressFromFemForStartStopPp.
                EnalbeStressFemSsPp = value;
                OnPropertyChanged(() => EnalbeStressFemSsPp);
                _useStressFromFemForStartStopPp = value;
            }
        }

        [ParameterDescription(DisplayName = "Use Stress from FEM for ice class load", BooleanDisplayName = "UseStressFemIce")]
        public bool UseStressFromFemForIceClassLoadPp
        {
            get => _useStressFromFemForIceClassLoadPp;
            set
            {
                // Same ordering again for the ice class flag and EnalbeStressFemIcePp.
                EnalbeStressFemIcePp = value;
                OnPropertyChanged(() => EnalbeStressFemIcePp);
                _useStressFromFemForIceClassLoadPp = value;
            }
        }

        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_pp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpDynPpFem
        {
            get => _localStressAmplitudeDynPp;
            set
            {
                // The value is stored before VerifyIfNegativeValue runs, so the field already
                // holds it whatever that check does with a negative number.
                _localStressAmplitudeDynPp = value;
                // nameof passes the property name so the check can name which of the FEM stress
                // inputs it is examining.
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(LocalStressAmpDynPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_pp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpDynPpFem
        {
            get => _nominalStressAmplitudeDynPp;
            set
            {
                _nominalStressAmplitudeDynPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalStressAmpDynPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_pp_HCdyn", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressDynPpFem
        {
            get => _nominalMeanStressPp;
            set
            {
                // Every FEM stress setter in this group follows the same store-then-verify pattern
                // with its own property name.
                _nominalMeanStressPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalMeanStressDynPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_pp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpPitchPpFem
        {
            get => _localStressAmplitudePitchPp;
            set
            {
                _localStressAmplitudePitchPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(LocalStressAmpPitchPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_pp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpPitchPpFem
        {
            get => _nominalStressAmplitudePitchPp;
            set
            {
                _nominalStressAmplitudePitchPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalStressAmpPitchPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_pp_pitch", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressPitchPpFem
        {
            get => _nominalMeanStressPitchPp;
            set
            {
                _nominalMeanStressPitchPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalMeanStressPitchPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_pp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpSsPpFem
        {
            get => _localStressAmplitudeSsPp;
            set
            {
                _localStressAmplitudeSsPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(LocalStressAmpSsPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_pp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpSsPpFem
        {
            get => _nominalStressAmplitudeSsPp;
            set
            {
                _nominalStressAmplitudeSsPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalStressAmpSsPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_pp_SS", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressSsPpFem
        {
            get => _nominalMeanStressSsPp;
            set
            {
                _nominalMeanStressSsPp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalMeanStressSsPpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Local stress amplitude", Symbol = "σaL_pp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double LocalStressAmpIcePpFem
        {
            get => _localStressAmplitudeIcePp;
            set
            {
                _localStressAmplitudeIcePp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(LocalStressAmpIcePpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal stress amplitude", Symbol = "σa_pp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalStressAmpIcePpFem
        {
            get => _nominalStressAmplitudeIcePp;
            set
            {
                _nominalStressAmplitudeIcePp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalStressAmpIcePpFem), value);
            }
        }

        [ParameterDescription(DisplayName = "Nominal mean stress", Symbol = "σm_pp_ice", StringFormat = "{0:F3}", Unit = "N/mm^2")]
        public double NominalMeanStressIcePpFem
        {
            get => _nominalMeanStressIcePp;
            set
            {
                _nominalMeanStressIcePp = value;
                FatigueModelPushPullRod.VerifyIfNegativeValue(nameof(NominalMeanStressIcePpFem), value);
            }
        }
        /// <summary>
        /// Auto-properties with no notification of their own; the three UseStressFrom setters
        /// assign them and call OnPropertyChanged on their behalf.
        /// </summary>
        public bool EnalbeStressFemPitchPp { get; set; }

        public bool EnalbeStressFemSsPp { get; set; }
        
        public bool EnalbeStressFemIcePp { get; set; }

        [ParameterDescription(DisplayName = "Relief valve for external load?", BooleanDisplayName = "IfReliefExt")]
        public bool IsReliefValveForExternalLoad
        {
            get => _isReliefValveForExternalLoad;
            set
            {
                _isReliefValveForExternalLoad = value;
                // PhiIceMax is copied from PhiMech only when the flag becomes or stays true,
                // nothing is being serialized and the crank pin is FixedInCrankDisk; setting the
                // flag false leaves PhiIceMax unchanged.
                if (_isReliefValveForExternalLoad && !ObjectXMLSerializerHelper.IsSerializing && TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk)
                {
                    SetProperty(() => PhiIceMax, PhiMech);
                }
                // The crank pin tab color and ShowPhiMech are notified on every assignment,
                // including false.
                OnPropertyChanged(() => TabCrankPinCircleColor);
                OnPropertyChanged(() => ShowPhiMech);
            }
        }

        [ParameterDescription(DisplayName = "Servo diameter", Symbol = "D<sub>servo</sub>")]
        public Length ServoDiameter
        {
            get => _servoDiameter;
            set
            {
                if (value == null) { return; }
                // Kshape is re-derived only for a changed diameter; setting the same diameter
                // keeps any value entered for Kshape by hand.
                if (_servoDiameter != value)
                {
                    _servoDiameter = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // DefaultKshape receives this model and is called only after the new
                        // diameter is stored in _servoDiameter.
                        SetProperty(() => Kshape, ControllablePitchMechanismUtilities.DefaultKshape(this));
                    }
                }
                // These five refreshes and the servo tab notification run even when the diameter
                // did not change.
                RefreshParameter(() => DrodFwd);
                RefreshParameter(() => DrodAft);
                RefreshParameter(() => TsCyl);
                RefreshParameter(() => TsEnd);
                RefreshParameter(() => Hcyl);
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Rod dia.,pressure side pitching fwd", Symbol = "D<sub>rod_fwd</sub>")]
        public Length DrodFwd
        {
            get => _rodDiaPressureSidePitchFwd;
            set
            {
                if (value == null) { return; }
                // A changed forward rod diameter is copied to DrodAft, so both start equal;
                // changing DrodAft later does not feed back into DrodFwd.
                if (_rodDiaPressureSidePitchFwd != value)
                {
                    _rodDiaPressureSidePitchFwd = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        SetProperty(() => DrodAft, _rodDiaPressureSidePitchFwd);
                    }
                }
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        [ParameterDescription(DisplayName = "Rod dia.,pressure side pitching aft", Symbol = "D<sub>rod_aft</sub>")]
        public Length DrodAft
        {
            get => _rodDiaPressureSidePitchAft;
            set
            {
                if (value == null) { return; }
                // Stores without an equality check or any derivation, so it can diverge from
                // DrodFwd.
                _rodDiaPressureSidePitchAft = value;
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }

        /// <summary>
        /// Declared range is 10 to 200 bar with F3 formatting; the setter does not clamp to it.
        /// </summary>
        [ParameterDescription(DisplayName = "Design servo pressure (relief valve setting)      ", Symbol = "P<sub>des</sub>")]
        [QuantityRangeValueAttribute(typeof(Pressure), "10.0 bar", "200.0 bar", "bar", "Pdes", "F3")]
        public Pressure Pdes
        {
            get => _designServoPressure;
            set
            {
                if (value == null) { return; }
                if (_designServoPressure != value)
                {
                    _designServoPressure = value;
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        // IsPdesSameWithPdesEst is only recomputed when an estimated servo
                        // pressure has been applied; otherwise it keeps whatever value it had
                        // before.
                        if (HasAppliedEstServoPressure)
                        {
                            IsPdesSameWithPdesEst = PdesEstimate == _designServoPressure;
                        }

                        // When Pdes matches the applied estimate, SetDefaultPoper and the Pnorm
                        // update are skipped, leaving the operating and normal pressures as they
                        // are.
                        if (!IsPdesSameWithPdesEst)
                        {
                            // Poper is reset first because the Pnorm formula on the next line
                            // reads it.
                            SetDefaultPoper(OnlyCombinator);
                            // Pnorm is the larger of half of Pdes and three quarters of Poper. For
                            // Pdes 100 bar and Poper 80 bar, 50 bar against 60 bar gives 60 bar;
                            // for Poper 40 bar, 50 bar against 30 bar gives 50 bar.
                            SetProperty(() => Pnorm, 0.5 * _designServoPressure > 0.75 * Poper ? 0.5 * _designServoPressure : 0.75 * Poper);
                        }
                        // The test pressure is always 1.5 times the new design pressure whenever
                        // Pdes changes outside serialization, for example 100 bar gives 150 bar,
                        // regardless of the estimate comparison.
                        SetProperty(() => Ptest, 1.5 * _designServoPressure);

                    }
                }
                // The servo tab color is notified even for an unchanged Pdes, while all derived
                // pressures are updated only on a real change.
                OnPropertyChanged(() => TabServoCircleColor);
            }
        }
    }
}
