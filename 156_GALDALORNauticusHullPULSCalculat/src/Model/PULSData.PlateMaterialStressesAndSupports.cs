/*
 * Holds the plate material, applied stresses, pressure, results and edge-support inputs of a PULS
 * calculation, together with IsEnabled and IsVisible flags that a bound UI reads for each input.
 * IsEnabled flags are computed on every read from other inputs: material choice, IsPurePressure(),
 * girder panel mode, free edges and corrugated panel flags. IsVisible flags are plain stored
 * values. Setters of mode flags re-announce the dependent IsEnabled names, because computed
 * properties raise no notification of their own. They also keep paired flags consistent and call
 * SetLoadsDependentOnInput to zero stresses the chosen mode excludes. Every setter returns early
 * on an unchanged value, which stops the paired setters from calling each other endlessly.
 */
using System;
using System.Xml.Serialization;
using GenericDataBase = GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBase
    {
        #region Variables
        /// <summary>
        /// Editable only while IsUserDefinedMaterial reports the current PULSPlateMat as user
        /// defined. Nothing is stored here, so the PULSPlateMat setter raises this name whenever
        /// the material changes. XmlIgnore keeps this UI state out of the serialized model, as on
        /// every flag in this region.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatEIsEnabled
        {
            get { return IsUserDefinedMaterial(PULSPlateMat); }
        }
        /// <summary>
        /// Stored visibility flag. The equality guard means setting the current value raises no
        /// PropertyChanged.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatEIsVisible
        {
            get
            {
                return _PlateMatEIsVisible;
            }
            set
            {
                if (value.Equals(_PlateMatEIsVisible)) return;
                SetValue(ref _PlateMatEIsVisible, value, () => PULSPlateMatEIsVisible);
            }
        }
        /// <summary>
        /// Same rule as the E flag: Poisson input editable only for a user-defined plate material.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatNueIsEnabled
        {
            get { return IsUserDefinedMaterial(PULSPlateMat); }
        }
        [XmlIgnore]
        public bool PULSPlateMatNueIsVisible
        {
            get
            {
                return _PlateMatNueIsVisible;
            }
            set
            {
                if (value.Equals(_PlateMatNueIsVisible)) return;
                SetValue(ref _PlateMatNueIsVisible, value, () => PULSPlateMatNueIsVisible);
            }
        }
        /// <summary>
        /// Shear-modulus input follows the same user-defined-material rule as E and Nue.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatGIsEnabled
        {
            get { return IsUserDefinedMaterial(PULSPlateMat); }
        }
        [XmlIgnore]
        public bool PULSPlateMatGIsVisible
        {
            get
            {
                return _PlateMatGIsVisible;
            }
            set
            {
                if (value.Equals(_PlateMatGIsVisible)) return;
                SetValue(ref _PlateMatGIsVisible, value, () => PULSPlateMatGIsVisible);
            }
        }
        /// <summary>
        /// Yield input follows the same user-defined-material rule as the other plate material
        /// constants.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatReHIsEnabled
        {
            get { return IsUserDefinedMaterial(PULSPlateMat); }
        }
        [XmlIgnore]
        public bool PULSPlateMatReHIsVisible
        {
            get
            {
                return _PlateMatReHIsVisible;
            }
            set
            {
                if (value.Equals(_PlateMatReHIsVisible)) return;
                SetValue(ref _PlateMatReHIsVisible, value, () => PULSPlateMatReHIsVisible);
            }
        }
        /// <summary>
        /// Disabled when IsPurePressure() is true, or when a girder panel has free upper/lower
        /// edges. Example: PULSGirderPanel true and PULSFreeUpperLowerEdges true gives (!true ||
        /// !true), which is false, so the field is disabled. In that case SetLoadsDependentOnInput
        /// also zeroes PULSSig11 on a non-stiffened panel.
        /// </summary>
        [XmlIgnore]
        public bool PULSSig11IsEnabled
        {
            get { return !IsPurePressure() && (!PULSGirderPanel || !PULSFreeUpperLowerEdges); }
        }
        [XmlIgnore]
        public bool PULSSig11IsVisible
        {
            get
            {
                return _Sig11IsVisible;
            }
            set
            {
                if (value.Equals(_Sig11IsVisible)) return;
                SetValue(ref _Sig11IsVisible, value, () => PULSSig11IsVisible);
            }
        }
        /// <summary>
        /// Same condition as PULSSig11IsEnabled. The pair is enabled and zeroed together.
        /// </summary>
        [XmlIgnore]
        public bool PULSSig12IsEnabled
        {
            get { return !IsPurePressure() && (!PULSGirderPanel || !PULSFreeUpperLowerEdges); }
        }
        [XmlIgnore]
        public bool PULSSig12IsVisible
        {
            get
            {
                return _Sig12IsVisible;
            }
            set
            {
                if (value.Equals(_Sig12IsVisible)) return;
                SetValue(ref _Sig12IsVisible, value, () => PULSSig12IsVisible);
            }
        }
        /// <summary>
        /// Depends on the left/right free-edge flag instead of upper/lower. With PULSGirderPanel
        /// and PULSFreeLeftRight both true it is false, matching the zeroing of PULSSig21.
        /// </summary>
        [XmlIgnore]
        public bool PULSSig21IsEnabled
        {
            get { return !IsPurePressure() && (!PULSGirderPanel || !PULSFreeLeftRight); }
        }
        [XmlIgnore]
        public bool PULSSig21IsVisible
        {
            get
            {
                return _Sig21IsVisible;
            }
            set
            {
                if (value.Equals(_Sig21IsVisible)) return;
                SetValue(ref _Sig21IsVisible, value, () => PULSSig21IsVisible);
            }
        }
        /// <summary>
        /// Same condition as PULSSig21IsEnabled, so both Sig2 components switch together.
        /// </summary>
        [XmlIgnore]
        public bool PULSSig22IsEnabled
        {
            get { return !IsPurePressure() && (!PULSGirderPanel || !PULSFreeLeftRight); }
        }
        [XmlIgnore]
        public bool PULSSig22IsVisible
        {
            get
            {
                return _Sig22IsVisible;
            }
            set
            {
                if (value.Equals(_Sig22IsVisible)) return;
                SetValue(ref _Sig22IsVisible, value, () => PULSSig22IsVisible);
            }
        }
        /// <summary>
        /// Shear stress is disabled only by IsPurePressure(). Girder panel and free-edge settings
        /// do not affect it.
        /// </summary>
        [XmlIgnore]
        public bool PULSTau12IsEnabled
        {
            get { return !IsPurePressure(); }
        }
        [XmlIgnore]
        public bool PULSTau12IsVisible
        {
            get
            {
                return _Tau12IsVisible;
            }
            set
            {
                if (value.Equals(_Tau12IsVisible)) return;
                SetValue(ref _Tau12IsVisible, value, () => PULSTau12IsVisible);
            }
        }
        /// <summary>
        /// The pressure, result and result-OK visibility flags below are plain stored booleans. No
        /// setter in this region changes them.
        /// </summary>
        [XmlIgnore]
        public bool PULSPressureIsVisible
        {
            get
            {
                return _PressureIsVisible;
            }
            set
            {
                if (value.Equals(_PressureIsVisible)) return;
                SetValue(ref _PressureIsVisible, value, () => PULSPressureIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSUltimateCapacityIsVisible
        {
            get
            {
                return _UltimateCapacityIsVisible;
            }
            set
            {
                if (value.Equals(_UltimateCapacityIsVisible)) return;
                SetValue(ref _UltimateCapacityIsVisible, value, () => PULSUltimateCapacityIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSUltimateCapacityOKIsVisible
        {
            get
            {
                return _UltimateCapacityOKIsVisible;
            }
            set
            {
                if (value.Equals(_UltimateCapacityOKIsVisible)) return;
                SetValue(ref _UltimateCapacityOKIsVisible, value, () => PULSUltimateCapacityOKIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSBucklingStrengthIsVisible
        {
            get
            {
                return _BucklingStrengthIsVisible;
            }
            set
            {
                if (value.Equals(_BucklingStrengthIsVisible)) return;
                SetValue(ref _BucklingStrengthIsVisible, value, () => PULSBucklingStrengthIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSBucklingStrengthOKIsVisible
        {
            get
            {
                return _BucklingStrengthOKIsVisible;
            }
            set
            {
                if (value.Equals(_BucklingStrengthOKIsVisible)) return;
                SetValue(ref _BucklingStrengthOKIsVisible, value, () => PULSBucklingStrengthOKIsVisible);
            }
        }
        /// <summary>
        /// Only-membrane pressure mode can be chosen only outside girder panel mode. The
        /// PULSGirderPanel setter raises this name on non-stiffened panels.
        /// </summary>
        [XmlIgnore]
        public bool PULSOnlyMembranePressureIsEnabled
        {
            get { return !PULSGirderPanel; }
        }
        [XmlIgnore]
        public bool PULSOnlyMembranePressureIsVisible
        {
            get
            {
                return _OnlyMembranePressureIsVisible;
            }
            set
            {
                if (value.Equals(_OnlyMembranePressureIsVisible)) return;
                SetValue(ref _OnlyMembranePressureIsVisible, value, () => PULSOnlyMembranePressureIsVisible);
            }
        }
        /// <summary>
        /// Same rule as the membrane option. The two pressure-only modes share the girder panel
        /// restriction.
        /// </summary>
        [XmlIgnore]
        public bool PULSOnlyBendingPressureIsEnabled
        {
            get { return !PULSGirderPanel; }
        }
        [XmlIgnore]
        public bool PULSOnlyBendingPressureIsVisible
        {
            get
            {
                return _OnlyBendingPressureIsVisible;
            }
            set
            {
                if (value.Equals(_OnlyBendingPressureIsVisible)) return;
                SetValue(ref _OnlyBendingPressureIsVisible, value, () => PULSOnlyBendingPressureIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSIntegratedPanelIsVisible
        {
            get
            {
                return _IntegratedPanelIsVisible;
            }
            set
            {
                if (value.Equals(_IntegratedPanelIsVisible)) return;
                SetValue(ref _IntegratedPanelIsVisible, value, () => PULSIntegratedPanelIsVisible);
            }
        }
        /// <summary>
        /// Girder panel mode is offered only when neither corrugated panel flag is set and
        /// IsPurePressure() is false. The pressure-only setters and the PULSGirderPanel setter
        /// re-announce it.
        /// </summary>
        [XmlIgnore]
        public bool PULSGirderPanelIsEnabled
        {
            get { return !PULSVertCorrPanel && !PULSHorCorrPanel && !IsPurePressure(); }
        }
        [XmlIgnore]
        public bool PULSGirderPanelIsVisible
        {
            get
            {
                return _GirderPanelIsVisible;
            }
            set
            {
                if (value.Equals(_GirderPanelIsVisible)) return;
                SetValue(ref _GirderPanelIsVisible, value, () => PULSGirderPanelIsVisible);
            }
        }
        /// <summary>
        /// The getter returns PULSGirderPanel, not _FreeUpperLowerEdgesIsVisible, so the free-edge
        /// choice shows only in girder panel mode. The PULSGirderPanel setter raises this name when
        /// the mode changes.
        /// </summary>
        [XmlIgnore]
        public bool PULSFreeUpperLowerEdgesIsVisible
        {
            get
            {
                return PULSGirderPanel;
            }
            set
            {
                if (value.Equals(_FreeUpperLowerEdgesIsVisible)) return;
                SetValue(ref _FreeUpperLowerEdgesIsVisible, value, () => PULSFreeUpperLowerEdgesIsVisible);
            }
        }
        /// <summary>
        /// Visibility mirrors PULSGirderPanel in the same way as the upper/lower free-edge option.
        /// </summary>
        [XmlIgnore]
        public bool PULSFreeLeftRightIsVisible
        {
            get
            {
                return PULSGirderPanel;
            }
            set
            {
                if (value.Equals(_FreeLeftRightIsVisible)) return;
                SetValue(ref _FreeLeftRightIsVisible, value, () => PULSFreeLeftRightIsVisible);
            }
        }
        /// <summary>
        /// Rotational support inputs are editable unless a vertical or horizontal corrugated panel
        /// is selected. All four edges use the same condition.
        /// </summary>
        [XmlIgnore]
        public bool PULSRotationalSupportLeftIsEnabled
        {
            get { return !PULSVertCorrPanel && !PULSHorCorrPanel; }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportLeftIsVisible
        {
            get
            {
                return _RotationalSupportLeftIsVisible;
            }
            set
            {
                if (value.Equals(_RotationalSupportLeftIsVisible)) return;
                SetValue(ref _RotationalSupportLeftIsVisible, value, () => PULSRotationalSupportLeftIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportRightIsEnabled
        {
            get { return !PULSVertCorrPanel && !PULSHorCorrPanel; }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportRightIsVisible
        {
            get
            {
                return _RotationalSupportRightIsVisible;
            }
            set
            {
                if (value.Equals(_RotationalSupportRightIsVisible)) return;
                SetValue(ref _RotationalSupportRightIsVisible, value, () => PULSRotationalSupportRightIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportUpperIsEnabled
        {
            get { return !PULSVertCorrPanel && !PULSHorCorrPanel; }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportUpperIsVisible
        {
            get
            {
                return _RotationalSupportUpperIsVisible;
            }
            set
            {
                if (value.Equals(_RotationalSupportUpperIsVisible)) return;
                SetValue(ref _RotationalSupportUpperIsVisible, value, () => PULSRotationalSupportUpperIsVisible);
            }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportLowerIsEnabled
        {
            get { return !PULSVertCorrPanel && !PULSHorCorrPanel; }
        }
        [XmlIgnore]
        public bool PULSRotationalSupportLowerIsVisible
        {
            get
            {
                return _RotationalSupportLowerIsVisible;
            }
            set
            {
                if (value.Equals(_RotationalSupportLowerIsVisible)) return;
                SetValue(ref _RotationalSupportLowerIsVisible, value, () => PULSRotationalSupportLowerIsVisible);
            }
        }




        /// <summary>
        /// Besides storing the name, the setter raises the four material IsEnabled names, because
        /// they are recomputed from this value. For an aluminium classification with default
        /// heat-affected zones, it also refreshes PULSHAZReductionFactor from DefaultHAZ(), so a
        /// new material updates the factor.
        /// </summary>
        public string PULSPlateMat { get { return _PlateMat; } set { if (value.Equals(_PlateMat)) return; SetValue(ref _PlateMat, value, () => PULSPlateMat); RaisePropertyChanged("PULSPlateMatEIsEnabled"); RaisePropertyChanged("PULSPlateMatNueIsEnabled"); RaisePropertyChanged("PULSPlateMatGIsEnabled"); RaisePropertyChanged("PULSPlateMatReHIsEnabled"); if (PULSMaterialClassificationAluminium && PULSHeatAfttectedZonesDefault) PULSHAZReductionFactor = DefaultHAZ(); } }
        /// <summary>
        /// Material constants are stored as entered. Whether they can be edited is decided by the
        /// IsEnabled flags above, not by these setters.
        /// </summary>
        public double PULSPlateMatE { get { return _PlateMatE; } set { if (value.Equals(_PlateMatE)) return; SetValue(ref _PlateMatE, value, () => PULSPlateMatE); } }
        public double PULSPlateMatNue { get { return _PlateMatNue; } set { if (value.Equals(_PlateMatNue)) return; SetValue(ref _PlateMatNue, value, () => PULSPlateMatNue); } }
        public double PULSPlateMatG { get { return _PlateMatG; } set { if (value.Equals(_PlateMatG)) return; SetValue(ref _PlateMatG, value, () => PULSPlateMatG); } }
        public double PULSPlateMatReH { get { return _PlateMatReH; } set { if (value.Equals(_PlateMatReH)) return; SetValue(ref _PlateMatReH, value, () => PULSPlateMatReH); } }
        /// <summary>
        /// Applied stresses. SetLoadsDependentOnInput assigns zero through these setters, so a
        /// zeroing raises PropertyChanged and bound fields show the cleared value. If the stress is
        /// already zero, nothing is raised.
        /// </summary>
        public double PULSSig11 { get { return _Sig11; } set { if (value.Equals(_Sig11)) return; SetValue(ref _Sig11, value, () => PULSSig11); } }
        public double PULSSig12 { get { return _Sig12; } set { if (value.Equals(_Sig12)) return; SetValue(ref _Sig12, value, () => PULSSig12); } }
        public double PULSSig21 { get { return _Sig21; } set { if (value.Equals(_Sig21)) return; SetValue(ref _Sig21, value, () => PULSSig21); } }
        public double PULSSig22 { get { return _Sig22; } set { if (value.Equals(_Sig22)) return; SetValue(ref _Sig22, value, () => PULSSig22); } }
        public double PULSTau12 { get { return _Tau12; } set { if (value.Equals(_Tau12)) return; SetValue(ref _Tau12, value, () => PULSTau12); } }
        /// <summary>
        /// Pressure has a side effect the other inputs lack.
        /// </summary>
        public double PULSPressure
        {
            get { return _Pressure; }
            set
            {
                if (value.Equals(_Pressure)) return;
                SetValue(ref _Pressure, value, () => PULSPressure);
                // Raised so bound controls re-read PULSSnipedStiffenersIsEnabled after any
                // pressure change.
                RaisePropertyChanged("PULSSnipedStiffenersIsEnabled");
            }
        }
        /// <summary>
        /// Calculation results are stored as a number plus a separate string verdict for each
        /// check, and each is guarded against unchanged values.
        /// </summary>
        public double PULSUltimateCapacity { get { return _UltimateCapacity; } set { if (value.Equals(_UltimateCapacity)) return; SetValue(ref _UltimateCapacity, value, () => PULSUltimateCapacity); } }
        public string PULSUltimateCapacityOK { get { return _UltimateCapacityOK; } set { if (value.Equals(_UltimateCapacityOK)) return; SetValue(ref _UltimateCapacityOK, value, () => PULSUltimateCapacityOK); } }
        public double PULSBucklingStrength { get { return _BucklingStrength; } set { if (value.Equals(_BucklingStrength)) return; SetValue(ref _BucklingStrength, value, () => PULSBucklingStrength); } }
        public string PULSBucklingStrengthOK { get { return _BucklingStrengthOK; } set { if (value.Equals(_BucklingStrengthOK)) return; SetValue(ref _BucklingStrengthOK, value, () => PULSBucklingStrengthOK); } }
        /// <summary>
        /// Only-membrane and only-bending modes exclude each other, but both may be off.
        /// </summary>
        public bool PULSOnlyMembranePressure
        {
            get { return _OnlyMembranePressure; }
            set
            {
                if (value.Equals(_OnlyMembranePressure)) return;
                SetValue(ref _OnlyMembranePressure, value, () => PULSOnlyMembranePressure);
                // The other flag is cleared after this one is stored. Its setter then runs with
                // value false, so it neither clears this flag nor zeroes loads. It still raises
                // the same IsEnabled names.
                if (value && PULSOnlyBendingPressure) PULSOnlyBendingPressure = false;
                if (value)
                {
                    // Loads are zeroed only when the mode is switched on. Switching it off leaves
                    // the stresses at zero until the user enters new ones.
                    SetLoadsDependentOnInput();
                }
                // These enabled flags all call IsPurePressure(), so they are re-announced after
                // the mode changes.
                RaisePropertyChanged("PULSSig11IsEnabled");
                RaisePropertyChanged("PULSSig12IsEnabled");
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
                RaisePropertyChanged("PULSTau12IsEnabled");
                RaisePropertyChanged("PULSGirderPanelIsEnabled");

            }
        }
        /// <summary>
        /// Mirror of PULSOnlyMembranePressure with the roles of the two flags swapped.
        /// </summary>
        public bool PULSOnlyBendingPressure
        {
            get { return _OnlyBendingPressure; }
            set
            {
                if (value.Equals(_OnlyBendingPressure)) return;
                SetValue(ref _OnlyBendingPressure, value, () => PULSOnlyBendingPressure);
                // Clearing the membrane flag happens after storing this one, for the same reason
                // as in the membrane setter.
                if (value && PULSOnlyMembranePressure) PULSOnlyMembranePressure = false;
                if (value)
                {
                    SetLoadsDependentOnInput();
                }
                RaisePropertyChanged("PULSSig11IsEnabled");
                RaisePropertyChanged("PULSSig12IsEnabled");
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
                RaisePropertyChanged("PULSTau12IsEnabled");
                RaisePropertyChanged("PULSGirderPanelIsEnabled");
            }
        }
        /// <summary>
        /// Integrated panel and girder panel form a pair in which one is always selected.
        /// </summary>
        public bool PULSIntegratedPanel
        {
            get { return _IntegratedPanel; }
            set
            {
                if (value.Equals(_IntegratedPanel)) return;
                // Clearing is refused unless the girder flag is already set. Example: Integrated
                // true, Girder false, set Integrated=false: the setter returns and nothing
                // changes. To switch modes, set PULSGirderPanel=true; its setter then clears this
                // flag, and the check passes because _GirderPanel is already true.
                if (!value && !_GirderPanel) return;
                SetValue(ref _IntegratedPanel, value, () => PULSIntegratedPanel);
                if (value && PULSGirderPanel) PULSGirderPanel = false;

                // Stiffened panels use the single PULSSig1_S3 input in place of
                // PULSSig11/PULSSig12, so only the names relevant to the panel type are raised.
                if (PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened)
                    RaisePropertyChanged("PULSSig1_S3IsEnabled");
                else
                {
                    RaisePropertyChanged("PULSSig11IsEnabled");
                    RaisePropertyChanged("PULSSig12IsEnabled");
                }
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
            }
        }
        /// <summary>
        /// Counterpart of PULSIntegratedPanel. This setter also zeroes loads and refreshes
        /// visibility of the free-edge options.
        /// </summary>
        public bool PULSGirderPanel
        {
            get { return _GirderPanel; }
            set
            {
                if (value.Equals(_GirderPanel)) return;
                // Same guard as in PULSIntegratedPanel: the girder flag can only be cleared by
                // setting the integrated flag true.
                if (!value && !_IntegratedPanel) return;
                SetValue(ref _GirderPanel, value, () => PULSGirderPanel);
                if (value && PULSIntegratedPanel) PULSIntegratedPanel = false;
                // Called both when the mode turns on and when it turns off. On turning off, the
                // girder branch in SetLoadsDependentOnInput is skipped, but pressure-only zeroing
                // still applies.
                SetLoadsDependentOnInput();

                // The free-edge visibility getters return PULSGirderPanel, so they must be
                // re-announced here.
                RaisePropertyChanged("PULSFreeUpperLowerEdgesIsVisible");
                RaisePropertyChanged("PULSFreeLeftRightIsVisible");
                // Stiffened panels also re-announce the S3 pressure-only option, and other panels
                // the two pressure-only modes. Their enabled states depend on the girder flag.
                if (PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened)
                {
                    RaisePropertyChanged("PULSSig1_S3IsEnabled");
                    RaisePropertyChanged("PULSOnlyPressureCalcS3IsEnabled");
                }
                else
                {
                    RaisePropertyChanged("PULSSig11IsEnabled");
                    RaisePropertyChanged("PULSSig12IsEnabled");
                    RaisePropertyChanged("PULSOnlyMembranePressureIsEnabled");
                    RaisePropertyChanged("PULSOnlyBendingPressureIsEnabled");
                }
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
                // Corrugated panel enabled states are refreshed on every girder mode change.
                RaisePropertyChanged("PULSVertCorrPanelIsEnabled");
                RaisePropertyChanged("PULSHorCorrPanelIsEnabled");

            }
        }
        /// <summary>
        /// Upper/lower and left/right free edges form a pair in which one always stays selected. As
        /// with the panel pair, this flag can only be cleared by setting PULSFreeLeftRight true.
        /// </summary>
        public bool PULSFreeUpperLowerEdges
        {
            get { return _FreeUpperLowerEdges; }
            set
            {
                if (value.Equals(_FreeUpperLowerEdges)) return;
                if (!value && !_FreeLeftRight) return;
                SetValue(ref _FreeUpperLowerEdges, value, () => PULSFreeUpperLowerEdges);
                if (value && PULSFreeLeftRight) PULSFreeLeftRight = false;
                // Runs after the pair is updated, so the zeroing sees the final edge choice.
                SetLoadsDependentOnInput();
                if (PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened)
                    RaisePropertyChanged("PULSSig1_S3IsEnabled");
                else
                {
                    RaisePropertyChanged("PULSSig11IsEnabled");
                    RaisePropertyChanged("PULSSig12IsEnabled");
                }
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
            }
        }
        /// <summary>
        /// Zeroes stresses the current modes exclude, using three independent checks applied in
        /// order. Each check can only add zeros, never restore values. Example: a girder panel with
        /// free left/right edges and only-membrane pressure first zeroes PULSSig21/PULSSig22, and
        /// then the last block zeroes all five stresses.
        /// </summary>
        private void SetLoadsDependentOnInput()
        {
            if (PULSGirderPanel)
            {
                // The checks form an else-if chain, so left/right wins when both free-edge flags
                // are true. The setters normally keep only one of them set.
                if (PULSFreeLeftRight)
                {
                    PULSSig21 = 0;
                    PULSSig22 = 0;
                }
                else if (PULSFreeUpperLowerEdges)
                {
                    // For a stiffened panel, the upper/lower stress is the single PULSSig1_S3
                    // value.
                    if (PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened)
                        PULSSig1_S3 = 0;
                    else
                    {
                        PULSSig11 = 0;
                        PULSSig12 = 0;
                    }
                }
            }
            // The S3 pressure-only mode clears PULSSig1_S3, PULSSig21, PULSSig22 and PULSTau12,
            // but leaves PULSSig11/PULSSig12 unchanged.
            if (PULSOnlyPressureCalcS3)
            {
                PULSSig1_S3 = 0;
                PULSSig21 = 0;
                PULSSig22 = 0;
                PULSTau12 = 0;

            }
            // Either plate pressure-only mode clears every in-plane stress, including shear.
            if (PULSOnlyBendingPressure || PULSOnlyMembranePressure)
            {
                PULSSig21 = 0;
                PULSSig22 = 0;
                PULSSig11 = 0;
                PULSSig12 = 0;
                PULSTau12 = 0;
            }
        }
        /// <summary>
        /// Counterpart of PULSFreeUpperLowerEdges. Setting it true clears the other edge flag and
        /// zeroes PULSSig21/PULSSig22 in girder panel mode.
        /// </summary>
        public bool PULSFreeLeftRight
        {
            get { return _FreeLeftRight; }
            set
            {
                if (value.Equals(_FreeLeftRight)) return;
                // Refuses to clear unless the upper/lower flag is already set, so the pair never
                // ends with both flags false.
                if (!value && !_FreeUpperLowerEdges) return;
                SetValue(ref _FreeLeftRight, value, () => PULSFreeLeftRight);
                if (value && PULSFreeUpperLowerEdges) PULSFreeUpperLowerEdges = false;
                SetLoadsDependentOnInput();
                if (PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened)
                    RaisePropertyChanged("PULSSig1_S3IsEnabled");
                else
                {
                    RaisePropertyChanged("PULSSig11IsEnabled");
                    RaisePropertyChanged("PULSSig12IsEnabled");
                }
                RaisePropertyChanged("PULSSig21IsEnabled");
                RaisePropertyChanged("PULSSig22IsEnabled");
            }
        }
        /// <summary>
        /// Rotational support conditions are stored as strings, one per edge. Their editability
        /// comes from the matching RotationalSupport IsEnabled flag, and the setters have no side
        /// effects beyond notification.
        /// </summary>
        public string mPULSRotationalSupportLeft { get { return _RotationalSupportLeft; } set { if (value.Equals(_RotationalSupportLeft)) return; SetValue(ref _RotationalSupportLeft, value, () => mPULSRotationalSupportLeft); } }
        public string mPULSRotationalSupportRight { get { return _RotationalSupportRight; } set { if (value.Equals(_RotationalSupportRight)) return; SetValue(ref _RotationalSupportRight, value, () => mPULSRotationalSupportRight); } }
        public string mPULSRotationalSupportUpper { get { return _RotationalSupportUpper; } set { if (value.Equals(_RotationalSupportUpper)) return; SetValue(ref _RotationalSupportUpper, value, () => mPULSRotationalSupportUpper); } }
        public string mPULSRotationalSupportLower { get { return _RotationalSupportLower; } set { if (value.Equals(_RotationalSupportLower)) return; SetValue(ref _RotationalSupportLower, value, () => mPULSRotationalSupportLower); } }


        #endregion


    }
}
