/*
 * Derives what the controllable pitch mechanism input screens show from the model's current
 * values. It has flags and Visibility values that depend on the current tag, ice class, thrust
 * method, notch type and similar choices. It also has green or red status strings per input tab,
 * built by OR-ing groups of OutOfRange flags, some of them only when a related option is on.
 * Several setters store a backing field and then raise notifications for the properties that
 * depend on it. While ObjectXMLSerializerHelper.IsSerializing is true, most of them skip writing
 * derived defaults, so loaded values are kept. RefreshParameter writes a property back to itself
 * through reflection so its setter logic runs again, and RefreshParameterRelatedToDp does this for
 * a fixed list of inputs.
 */
#region

using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

#endregion

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        #region Property

        #region Visibility Property

        /// <summary>
        /// True while the current tag is one of the FEM stress tags listed below; the getter raises
        /// no notification of its own.
        /// </summary>
        public bool ShowStressesFromFemDescription
        {
            get
            {
                // String == is ordinal and case-sensitive, so a tag differing only in case, or a
                // null _currentTag, gives false. The blank-line groups differ only in the tag's
                // final suffix before "Fem".
                return _currentTag == "LocalStressAmpDynBblcFem" ||
                       _currentTag == "NominalStressAmpDynBblcFem" ||
                       _currentTag == "NominalMeanStressDynBblcFem" ||
                       _currentTag == "LocalStressAmpIceBblcFem" ||
                       _currentTag == "NominalStressAmpIceBblcFem" ||
                       _currentTag == "NominalMeanStressIceBblcFem" ||


                       _currentTag == "LocalStressAmpDynCrpFem" ||
                       _currentTag == "NominalStressAmpDynCrpFem" ||
                       _currentTag == "NominalMeanStressDynCrpFem" ||
                       _currentTag == "LocalStressAmpPitchCrpFem" ||
                       _currentTag == "NominalStressAmpPitchCrpFem" ||
                       _currentTag == "NominalMeanStressPitchCrpFem" ||
                       _currentTag == "LocalStressAmpSsCrpFem" ||
                       _currentTag == "NominalStressAmpSsCrpFem" ||
                       _currentTag == "NominalMeanStressSsCrpFem" ||
                       _currentTag == "LocalStressAmpIceCrpFem" ||
                       _currentTag == "NominalStressAmpIceCrpFem" ||
                       _currentTag == "NominalMeanStressIceCrpFem" ||


                       _currentTag == "LocalStressAmpDynRwFem" ||
                       _currentTag == "NominalStressAmpDynRwFem" ||
                       _currentTag == "NominalMeanStressDynRwFem" ||
                       _currentTag == "LocalStressAmpPitchRwFem" ||
                       _currentTag == "NominalStressAmpPitchRwFem" ||
                       _currentTag == "NominalMeanStressPitchRwFem" ||
                       _currentTag == "LocalStressAmpSsRwFem" ||
                       _currentTag == "NominalStressAmpSsRwFem" ||
                       _currentTag == "NominalMeanStressSsRwFem" ||
                       _currentTag == "LocalStressAmpIceRwFem" ||
                       _currentTag == "NominalStressAmpIceRwFem" ||
                       _currentTag == "NominalMeanStressIceRwFem" ||


                       _currentTag == "LocalStressAmpPitchPpFem" ||
                       _currentTag == "NominalStressAmpPitchPpFem" ||
                       _currentTag == "NominalMeanStressPitchPpFem" ||
                       _currentTag == "LocalStressAmpSsPpFem" ||
                       _currentTag == "NominalStressAmpSsPpFem" ||
                       _currentTag == "NominalMeanStressSsPpFem" ||
                       _currentTag == "LocalStressAmpIcePpFem" ||
                       _currentTag == "NominalStressAmpIcePpFem" ||
                       _currentTag == "NominalMeanStressIcePpFem";
            }
        }

        /// <summary>
        /// True for either of the two tags "RSFf" or "RSFb"; "RSFex" has its own flag below.
        /// </summary>
        public bool ShowSpindleArmFfFbDescription
        {
            get
            {
                return _currentTag == "RSFf" || _currentTag == "RSFb";
            }
        }

        public bool ShowSpindleArmFexDescription
        {
            get
            {
                return _currentTag == "RSFex";
            }
        }

        /// <summary>
        /// Auto-property: setting it raises no change notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Is ice breaker")]        
        public bool IsIceBreaker { get; set; }

        [ParameterDescription(DisplayName = "Ice class")]
        public IceClassEnum IceClass
        {
            get => _iceClass;
            // The new value is stored before any notification, so every dependent getter reads it.
            set
            {
                _iceClass = value;
                // The tab status is notified only for ice classes other than NoIceClass and IceC.
                // The other notifications below run for every value, including a switch back to
                // NoIceClass.
                if (_iceClass != IceClassEnum.NoIceClass && _iceClass != IceClassEnum.IceC)
                {
                    OnPropertyChanged(() => TabIceClassCircleColor);
                }

                OnPropertyChanged(() => ShowIceClassCircleColor);
                OnPropertyChanged(() => IceClassSelected);
                OnPropertyChanged(() => ShowPiceEstimate);                
                OnPropertyChanged(() => ShowKsupIcePart);
                OnPropertyChanged(() => ShowSupportFactorForBoltsIce);
                OnPropertyChanged(() => ShowIceClassContentStressFem);
                OnPropertyChanged(() => PolarIceClassVisibility);                
            }
        }

        /// <summary>
        /// Visible only while IsPolarIceClass is true; refreshed by the IceClass setter.
        /// </summary>
        public Visibility PolarIceClassVisibility
        {
            get => IsPolarIceClass ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Collapsed for NoIceClass and IceC, visible for every other class. ShowKsupIcePart and
        /// ShowSupportFactorForBoltsIce use the same test.
        /// </summary>
        public Visibility ShowPiceEstimate
        {
            get
            {
                return IceClass == IceClassEnum.NoIceClass || IceClass == IceClassEnum.IceC ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// The same flag also decides whether OutOfRangePhiMech counts in TabCrankPinCircleColor,
        /// so a hidden input cannot turn that tab red.
        /// </summary>
        public Visibility ShowPhiMech
        {
            get
            {
                return IsReliefValveForExternalLoad ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// The exact opposite of ShowRfBlc, so exactly one of the two inputs is visible.
        /// TabBladeCarrierCircleColor checks the matching OutOfRange flag in the same way.
        /// </summary>
        public Visibility ShowAlphaBlc
        {
            get
            {
                return NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.Other
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
        }

        public Visibility ShowRfBlc
        {
            get
            {
                return NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.Other
                           ? Visibility.Collapsed
                           : Visibility.Visible;
            }
        }

        public Visibility ShowKsupIcePart
        {
            get
            {
                return IceClass == IceClassEnum.NoIceClass || IceClass == IceClassEnum.IceC ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Visible only for ThrustAccToCN415. With any method other than this one and the B-series
        /// one, both parameter groups are hidden.
        /// </summary>
        public Visibility ShowParametersUsedInCnMethod
        {
            get
            {
                return ThrustEstimationMethod == ThrustEstMethodEnum.ThrustAccToCN415
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
        }

        public Visibility ShowParametersUsedInBseriesDataMethod
        {
            get
            {
                return ThrustEstimationMethod == ThrustEstMethodEnum.ThrustAccToBseriesData
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the warning while InterpolationFail is set.
        /// </summary>
        public Visibility ShowHmcrWarningMessage
        {
            get
            {
                return InterpolationFail ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ShowSupportFactorForBoltsIce
        {
            get
            {
                return IceClass == IceClassEnum.NoIceClass || IceClass == IceClassEnum.IceC ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Unlike the other ice visibilities, IceC is not excluded here: only NoIceClass hides the
        /// FEM ice content.
        /// </summary>
        public Visibility ShowIceClassContentStressFem
        {
            get
            {
                return IceClass == IceClassEnum.NoIceClass ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Auto-property: outside deserialization, the SystemType setter writes it and raises its
        /// notification.
        /// </summary>
        public bool IsServoLocatedInHub { get; set; }

        [ParameterDescription(DisplayName = "System type")]
        public SystemTypeEnum SystemType
        {
            get
            {
                return _systemType;
            }
            // The field is always stored. The derived flag and its notifications are skipped
            // during deserialization, so the loaded IsServoLocatedInHub stays as it is.
            set
            {
                _systemType = value;

                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // ExternalServoType gives false and every other type gives true. Only the
                    // in-hub case notifies TabScCbCircleColor.
                    if (_systemType == SystemTypeEnum.ExternalServoType)
                    {
                        IsServoLocatedInHub = false;
                    }
                    else
                    {
                        IsServoLocatedInHub = true;
                        OnPropertyChanged(() => TabScCbCircleColor);
                    }

                    OnPropertyChanged(() => IsServoLocatedInHub);
                    OnPropertyChanged(() => ShowScCbCircleColor);
                }
            }
        }

        [ParameterDescription(DisplayName = "Propeller type")]
        public PropellerTypeEnum PropellerType
        {
            get
            {
                return _propellerType;
            }
            // Outside deserialization, ThIce is derived from Tho. For example, Tho = 200 kN gives
            // 220 kN when Ducted and 250 kN when Open. Any other enum value leaves ThIce unchanged
            // but still notifies it.
            set
            {
                _propellerType = value;

                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    switch (_propellerType)
                    {
                        case PropellerTypeEnum.Ducted:
                            ThIce = 1.1 * Tho;
                            break;
                        case PropellerTypeEnum.Open:
                            ThIce = 1.25 * Tho;
                            break;
                    }

                    OnPropertyChanged(() => ThIce);
                }
            }
        }

        [ParameterDescription(DisplayName = "Propeller application")]
        public PropellerApplicationEnum PropellerApplication
        {
            get
            {
                return _propellerApplication;
            }
            // The field is set first, because the utility methods below receive this and read the
            // new application. UseDefaultValueGeneral is notified before it is tested.
            set
            {
                _propellerApplication = value;
                OnPropertyChanged(() => UseDefaultValueGeneral);
                // Defaults are written only while UseDefaultValueGeneral is true and no
                // deserialization is running. Loaded or user-edited values are otherwise left
                // alone.
                if (UseDefaultValueGeneral && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    // The three defaults are kept in their own properties and then copied into the
                    // working values through SetProperty.
                    NhcDynDefault = ControllablePitchMechanismUtilities.NhcDyn(this);
                    NpitchDefault = ControllablePitchMechanismUtilities.Npitch(this);
                    NssDefault = ControllablePitchMechanismUtilities.Nss(this);
                    SetProperty(() => NhcDyn, NhcDynDefault);
                    SetProperty(() => Npitch, NpitchDefault);
                    SetProperty(() => Nss, NssDefault);
                    // The six Sf values are reset to fixed constants: 1.0, 2.0, 1.3, and 1.5 for
                    // the remaining three.
                    SetProperty(() => SfMax, 1.0);
                    SetProperty(() => SfHyd, 2.0);
                    SetProperty(() => SfServo, 1.3);
                    SetProperty(() => SfSs, 1.5);
                    SetProperty(() => SfPitch, 1.5);
                    SetProperty(() => SfHCdyn, 1.5);
                }

                // The enable states are notified on every change, even when no defaults were
                // written.
                OnPropertyChanged(() => EnableOptInputGeneral);
                OnPropertyChanged(() => EnableNhcDynRelevantStan);
                OnPropertyChanged(() => EnableNhcDynRelevantOpt);
                OnPropertyChanged(() => EnableNpitchRelevantOpt);
            }
        }

        [ParameterDescription(DisplayName = "Propeller operation")]
        public PropellerOperationEnum PropellerOperation { get; set; }

        [ParameterDescription(DisplayName = "Is Push Pull Rod Relevant", BooleanDisplayName = "IsPushPullRodRelevant")]
        public bool IsPushPullRodRelevant
        {
            get
            {
                return _isPushPullRelevant;
            }
            // Unlike most setters here, this one has no IsSerializing check.
            // FatigueModelPushPullRod is therefore dereferenced even while loading, and it must
            // already exist when this property is set.
            set
            {
                _isPushPullRelevant = value;

                OnPropertyChanged(() => ShowPushPullRodCircleColor);
                OnPropertyChanged(() => EnableStanInputTabPagePushPullRod);
                OnPropertyChanged(() => EnableOptInputTabPagePushPullRod);
                // IsRelevantPpNotch is notified before its value is copied into the fatigue model.
                // That way the view and the fatigue model both receive the same value.
                OnPropertyChanged(() => IsRelevantPpNotch);
                FatigueModelPushPullRod.FatigueValueForPushPullRod = IsRelevantPpNotch;

                OnPropertyChanged(() => FatigueModelPushPullRod.FatigueValueForPushPullRod);
                OnPropertyChanged(() => FatigueModelPushPullRod.ShowFatigueValueForPushPullRod);
            }
        }

        [ParameterDescription(DisplayName = "Only combinator-curve operation", BooleanDisplayName = "Combinator")]
        public bool OnlyCombinator
        {
            get
            {
                return _withCombinator;
            }
            // Outside deserialization the operating pressure is recomputed from the design
            // pressure and _enterTool is cleared. During loading only _enterTool is set to true
            // and the saved Poper stays.
            set
            {
                _withCombinator = value;
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    SetDefaultPoper(_withCombinator);
                    _enterTool = false;
                }
                else
                {
                    _enterTool = true;
                }
            }
        }

        /// <summary>
        /// Takes the larger of 80 % of _designServoPressure and _designServoPressure minus 15 bar,
        /// and with a combinator scales that by a further 0.8. For 100 bar, 80 &lt; 85, so the
        /// result is 85 bar, or 68 bar with a combinator. For 50 bar, 40 &gt; 35, so the result is
        /// 40 bar, or 32 bar. The two terms meet at 75 bar (60 bar each), so at that point either
        /// branch gives the same value.
        /// </summary>
        private void SetDefaultPoper(bool withCombinator)
        {
            // Reads the backing field _designServoPressure directly, so the value used is whatever
            // is stored there at the time of the call.
            if (withCombinator == false)
            {
                SetProperty(
                    () => Poper,
                    0.8 * _designServoPressure > (_designServoPressure - 15 * Pressure.Bar)
                        ? 0.8 * _designServoPressure
                        : _designServoPressure - 15 * Pressure.Bar);
            }
            else
            {
                SetProperty(
                    () => Poper,
                    0.8 * _designServoPressure > (_designServoPressure - 15 * Pressure.Bar)
                        ? 0.8 * 0.8 * _designServoPressure
                        : 0.8 * (_designServoPressure - 15 * Pressure.Bar));
            }
        }
        #endregion Visibility Property

        [ParameterDescription(DisplayName = "Engine power", Symbol = "P")]
        public RateOfEnergy EnginePower
        {
            get
            {
                return _enginePower;
            }
            set
            {
                // A null power is ignored: the old value stays and no notification is raised.
                if (value == null)
                {
                    return;
                }

                _enginePower = value;
                // Tho and ThIce are written back to themselves so their setters run again after
                // the power change. Then the General tab status is notified.
                RefreshParameter(() => Tho);
                RefreshParameter(() => ThIce);

                OnPropertyChanged(() => TabGeneralCircleColor);
            }
        }

        /// <summary>
        /// Green only when none of the listed General inputs is out of range. A single flag makes
        /// the tab red.
        /// </summary>
        public string TabGeneralCircleColor
        {
            get
            {
                if (!(OutOfRangeEnginePower
                      || OutOfRangePropellerSpeed
                      || OutOfRangeTho
                      || OutOfRangeMt
                      || OutOfRangeNumberOfBlades
                      || OutOfRangePropellerDiameter
                      || OutOfRangeHFlange
                     || OutOfRangeC60
                      || OutOfRangeDfl
                      || OutOfRangeWblade
                      || OutOfRangeHzeroPointSevenDes
                      || OutOfRangeHmcr
                      || OutOfRangeEAR
                      || OutOfRangeVs
                     || OutOfRangeW
                      || OutOfRangerRoot))
                {
                    return GreenColor;
                }

                return RedColor;
            }
        }

        /// <summary>
        /// The six base flags come first. Only when Hubpress is set do OutOfRangePintpress and
        /// OutOfRangeDcrdisk count too, so without Hubpress those inputs never make the tab red.
        /// </summary>
        public string TabServoCircleColor
        {
            get
            {
                if (!(OutOfRangeServoDiameter
                      || OutOfRangeDrodAft
                      || OutOfRangeDrodFwd
                      || OutOfRangePdes
                      || OutOfRangePoper
                      || OutOfRangePnorm))
                {
                    if (Hubpress)
                    {
                        if (!OutOfRangePintpress && !OutOfRangeDcrdisk)
                        {
                            return GreenColor;
                        }

                        return RedColor;
                    }

                    return GreenColor;
                }

                return RedColor;
            }
        }

        /// <summary>
        /// Clamping bolt flags count only while IsClampingBoltsRelevant is true. Any base flag
        /// makes the tab red regardless of that option.
        /// </summary>
        public string TabScCbCircleColor
        {
            get
            {
                if (!(
                    OutOfRangeTsCyl
                    || OutOfRangeTsEnd
                    || OutOfRangeHcyl
                    || OutOfRangeKshape
                    || OutOfRangeSigmaYCyl
                    || OutOfRangePtest))
                {
                    if (IsClampingBoltsRelevant)
                    {
                        if (!(OutOfRangeDcblt || OutOfRangeNcblt || OutOfRangeKcblt
                            || OutOfRangeSigmaYCblt || OutOfRangeSigma0Cblt))
                        {
                            return GreenColor;
                        }

                        return RedColor;
                    }

                    return GreenColor;
                }

                return RedColor;
            }
        }

        /// <summary>
        /// OutOfRangePitchbb is checked only when SpecifyBoltThreadPitch is on, after all base
        /// flags have passed.
        /// </summary>
        public string TabBbSpCircleColor
        {
            get
            {
                if (!(
                    OutOfRangeDbbShank
                    || OutOfRangeNbbFwd
                    || OutOfRangeNbbAft
                    || OutOfRangePCDbb
                    || OutOfRangeRtilt
                    || OutOfRangeUbb
                    || OutOfRangeMubb
                    || OutOfRangeSigmaYBb
                    || OutOfRangeSigma0Bb
                    || OutOfRangeDshPin
                    || OutOfRangeDshPinI
                    || OutOfRangeNshPin
                    || OutOfRangePCDShPin
                    || OutOfRangeSigmaYShPin))
                {
                    if (SpecifyBoltThreadPitch)
                    {
                        if (OutOfRangePitchbb)
                        {
                            return RedColor;
                        }
                        else
                        {
                            return GreenColor;
                        }
                    }
                    else
                    {
                        return GreenColor;
                    }
                }

                return RedColor;
            }
        }

        /// <summary>
        /// After the base flags, only one notch input is checked: OutOfRangeAlphaBlc for notch type
        /// Other, or OutOfRangeRfblc for every other type. This matches ShowAlphaBlc and ShowRfBlc.
        /// </summary>
        public string TabBladeCarrierCircleColor
        {
            get
            {
                if (!(
                    OutOfRangeDblc
                    || OutOfRangeDblcI
                    || OutOfRangeBblc
                    || OutOfRangeTblc
                    || OutOfRangeMuBlc
                    || OutOfRangeRablc
                    || OutOfRangeSigmaYblc
                    || OutOfRangeSigmaUblc
                    || OutOfRangeChcr))
                {
                    if (NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.Other)
                    {
                        if (OutOfRangeAlphaBlc)
                        {
                            return RedColor;
                        }
                        else
                        {
                            return GreenColor;
                        }
                    }
                    else
                    {
                        if (OutOfRangeRfblc)
                        {
                            return RedColor;
                        }
                        else
                        {
                            return GreenColor;
                        }
                    }
                }

                return RedColor;
            }
        }

        /// <summary>
        /// OutOfRangePhiMech matters only while IsReliefValveForExternalLoad is true, which is also
        /// when ShowPhiMech makes it visible.
        /// </summary>
        public string TabCrankPinCircleColor
        {
            get
            {
                if (!(
                    OutOfRangeDcrp
                    || OutOfRangeHcrp
                    || OutOfRangeRcrp
                    || OutOfRangeRacrp
                    || OutOfRangePhiMcr
                    || OutOfRangeRfcrp
                    || OutOfRangeSigmaYCrp
                    || OutOfRangeSigmaUCrp))
                {
                    if (IsReliefValveForExternalLoad)
                    {
                        if (OutOfRangePhiMech) 
                        { 
                            return RedColor; 
                        } 
                        else 
                        { 
                            return GreenColor; 
                        }
                    }
                    else
                    {
                        return GreenColor;
                    }
                }

                return RedColor;
            }
        }

        /// <summary>
        /// Green only when none of the listed inputs is out of range.
        /// </summary>
        public string TabRetainingWallCircleColor
        {
            get
            {
                if (!(OutOfRangeBgb
                    || OutOfRangeHgb
                    || OutOfRangeSigmaYGb
                    || OutOfRangeTrw
                    || OutOfRangeHrw
                    || OutOfRangeRfrw
                    || OutOfRangeRarw
                    || OutOfRangeSigmaYrw
                    || OutOfRangeSigmaUrw))
                {
                    return GreenColor;
                }

                return RedColor;
            }
        }

        /// <summary>
        /// Each optional section starts as passing. It turns false only when its IsRelevant flag is
        /// on and one of its inputs is out of range, so sections that are switched off never affect
        /// the color.
        /// </summary>
        public string TabPushPullRodCircleColor
        {
            get
            {
                bool notchRelated = true;
                bool weldRelated = true;
                bool boltedFlangeRelated = true;
                bool threadedConnectionRelated = true;
                bool shrinkFitConnectionRelated = true;

                // If any base push-pull rod flag is set, the result is red without looking at the
                // optional sections.
                if (!(OutOfRangeLppBuckl
                    || OutOfRangeDpp
                    || OutOfRangeDipp
                    || OutOfRangeDppMin
                    || OutOfRangeDippMin
                    || OutOfRangeSigmaYPp
                    || OutOfRangeSigmaUPp))
                {
                    if (IsRelevantPpNotch)
                    {
                        if (OutOfRangeDnotchPp
                        || OutOfRangeDpps
                        || OutOfRangeRfpp
                        || OutOfRangeRapp
                        || OutOfRangeDinotchPp)
                        {
                            notchRelated = false;
                        }
                    }

                    if (IsRelevantPpWeld)
                    {
                        if (OutOfRangeDweldPp || OutOfRangeDiweldPp)
                        {
                            weldRelated = false;
                        }
                    }

                    if (IsRelevantPpBoltedFlange)
                    {
                        if (OutOfRangeNppFlBolt || OutOfRangeDppFlbolt || OutOfRangeKppFlBolt || OutOfRangeSigmaYPpFlbolt || OutOfRangeSigma0PpFlbolt)
                        {
                            boltedFlangeRelated = false;
                        }
                    }

                    if (IsRelevantPpThreadedConnection)
                    {
                        if (OutOfRangeDoppThr || OutOfRangeDppThr || OutOfRangeDippThr || OutOfRangeLppThr || OutOfRangeSigmaYSleeve)
                        {
                            threadedConnectionRelated = false;
                        }
                    }

                    if (IsRelevantPpShrinkFitToCrosshead)
                    {
                        if (OutOfRangeDcross || OutOfRangeTcross || OutOfRangeDppConn || OutOfRangeDippConn || OutOfRangeEcross
                            || OutOfRangeNuCross || OutOfRangeNuPp || OutOfRangeDelta)
                        {
                            shrinkFitConnectionRelated = false;
                        }
                    }
                    
                    // Green requires all five section flags to still be true. For example, a
                    // relevant weld with OutOfRangeDweldPp set makes the tab red even if every
                    // other section passes.
                    if((notchRelated && weldRelated && boltedFlangeRelated && threadedConnectionRelated && shrinkFitConnectionRelated)                    )
                    {
                        return GreenColor;
                    }
                    else
                    {
                        return RedColor;
                    }
                }
                else
                {
                    return RedColor;
                }
            }
        }

        /// <summary>
        /// Every listed ice input counts regardless of the selected ice class. The setter of
        /// IceClass notifies this status only for classes other than NoIceClass and IceC.
        /// </summary>
        public string TabIceClassCircleColor
        {
            get
            {
                if (!(OutOfRangeI
                    || OutOfRangeC07
                    || OutOfRangeC08
                    || OutOfRangeE08
                    || OutOfRangeFf
                    || OutOfRangeFb
                    || OutOfRangeFexf
                    || OutOfRangeFexb
                    || OutOfRangeRSFf
                    || OutOfRangeRSFb
                    || OutOfRangeRSFex
                    || OutOfRangeNice
                    || OutOfRangeSfIceDyn
                    || OutOfRangeSfIceMax
                    || OutOfRangeSfIceFex
                    || OutOfRangeRFf
                    || OutOfRangeRFb
                    || OutOfRangeRFex
                    || OutOfRangeThIce
                    || OutOfRangePice
                    || OutOfRangeBetaTiltFf
                    || OutOfRangeBetaTiltFb
                    || OutOfRangeBetaTiltFex
                    || OutOfRangeAlphaIceFf
                    || OutOfRangeAlphaIceFb
                    || OutOfRangeAlphaIceFex
                     || OutOfRangePhiIceMax
                     || OutOfRangePhiIceDyn))
                {
                    return GreenColor;
                }

                return RedColor;
            }
        }

        #endregion Property

        #region Methode

        #region Public Method

        /// <summary>
        /// Expects a lambda whose body is a property access, such as () =&gt; Tho. It reads the
        /// current value and writes it back through the property's setter, so validation and side
        /// effects in that setter run again without changing the value. If the body is not a member
        /// access, or the member is a field, nothing happens. A property without a setter makes
        /// SetValue throw.
        /// </summary>
        public void RefreshParameter<T>(Expression<Func<T>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression != null)
            {
                PropertyInfo propertyInfo = memberExpression.Member as PropertyInfo;
                if (propertyInfo != null)
                {
                    object data = propertyInfo.GetValue(this, null);
                    propertyInfo.SetValue(this, data, null);
                    // The body is wrapped in a conversion to object because NotifyPropertyChanged
                    // takes an Expression<Func<object>>; value-type properties are boxed by that
                    // conversion.
                    var operation = System.Linq.Expressions.Expression.Convert(expression.Body, typeof(object));
                    NotifyPropertyChanged(System.Linq.Expressions.Expression.Lambda<Func<object>>(operation, expression.Parameters));
                }
            }

        }

        /// <summary>
        /// Re-runs the setters of a fixed list of inputs with their current values, in the order
        /// listed. EnginePower comes first, so its own refresh of Tho and ThIce also happens before
        /// the remaining inputs.
        /// </summary>
        public void RefreshParameterRelatedToDp()
        {
            RefreshParameter(() => EnginePower);
            RefreshParameter(() => PropellerSpeed);
            RefreshParameter(() => C60);
            RefreshParameter(() => Dfl);
            RefreshParameter(() => Wblade);
            RefreshParameter(() => HFlange);
            RefreshParameter(() => ServoDiameter);
            RefreshParameter(() => Dcrdisk);
            RefreshParameter(() => PCDbb);
            RefreshParameter(() => DshPin);
            RefreshParameter(() => PCDshPin);
            RefreshParameter(() => Dblc);
            RefreshParameter(() => Dblc_i);
            RefreshParameter(() => Bblc);
            RefreshParameter(() => Tblc);
            RefreshParameter(() => Dcrp);
            RefreshParameter(() => Rcrp);
            RefreshParameter(() => Trw);
            RefreshParameter(() => Dpp);
            RefreshParameter(() => DppMin);
            RefreshParameter(() => DnotchPp);
            RefreshParameter(() => DweldPp);
            RefreshParameter(() => Dpp_flbolt);
            RefreshParameter(() => DoppThr);
            RefreshParameter(() => DppThr);
            RefreshParameter(() => Dcross);
            RefreshParameter(() => Tcross);
            RefreshParameter(() => DppConn);
            RefreshParameter(() => C70);
            RefreshParameter(() => C80);
            RefreshParameter(() => RSFf);
            RefreshParameter(() => RSFb);
            RefreshParameter(() => RSFex);
            RefreshParameter(() => Ff);
            RefreshParameter(() => Fb);            
        }        
        #endregion Public Method

        #endregion Methode
    }
}
