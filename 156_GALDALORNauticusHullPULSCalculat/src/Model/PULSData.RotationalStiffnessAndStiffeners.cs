/*
 * Holds the rotational stiffness, corrugation, imperfection, material, heat-affected zone, welding
 * and stiffener settings of a PULS panel as bindable properties. Each stored setter ignores a
 * value equal to the current one, stores the new value through SetValue, and then raises change
 * notifications for computed IsEnabled and IsVisible properties, so bound views re-read them.
 * Several pairs of booleans act as radio groups: turning one on turns its partner off, and turning
 * one off is refused while its partner is also off. Some setters also derive values: choosing user
 * imperfections fills imperfection sizes from the panel dimensions, HAZ and welding choices
 * recompute the reduction factor through DefaultHAZ, and a stiffener type change resets flange
 * dimensions.
 */
using System;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using static GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers.PULS;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBaseModel
    {
        /// <summary>
        /// The left stiffness can be edited only when the panel is neither vertically nor
        /// horizontally corrugated. Because this getter is computed and has no setter, it raises no
        /// notification itself; both corrugation setters raise it by name.
        /// </summary>
        [XmlIgnore]
        public bool PULSRotationalStiffnessLeftIsEnabled => !PULSVertCorrPanel && !PULSHorCorrPanel;

        /// <summary>
        /// Visibility flags like this one carry XmlIgnore, so XmlSerializer does not write them.
        /// </summary>
        [XmlIgnore]
        public bool PULSRotationalStiffnessLeftIsVisible
        {
            get { return _RotationalStiffnessLeftIsVisible; }
            set
            {
                // Returning early on an equal value means an assignment that changes nothing
                // raises no PropertyChanged. This is the same pattern every stored setter in this
                // class uses.
                if (value.Equals(_RotationalStiffnessLeftIsVisible)) return;
                SetValue(ref _RotationalStiffnessLeftIsVisible, value,
                    () => PULSRotationalStiffnessLeftIsVisible);
            }
        }

        /// <summary>
        /// This property has no XmlIgnore and has both a getter and a setter, so XmlSerializer
        /// writes it with the panel data. The IsEnabled and IsVisible flags around it are not
        /// written.
        /// </summary>
        public double PULSRotationalStiffnessLeft
        {
            get { return _RotationalStiffnessLeft; }
            set
            {
                if (value.Equals(_RotationalStiffnessLeft)) return;
                SetValue(ref _RotationalStiffnessLeft, value,
                    () => PULSRotationalStiffnessLeft);
            }
        }

        /// <summary>
        /// Uses the same corrugation rule as the left side; the corrugation setters refresh it
        /// together with the other three sides.
        /// </summary>
        [XmlIgnore]
        public bool PULSRotationalStiffnessRightIsEnabled => !PULSVertCorrPanel && !PULSHorCorrPanel;

        [XmlIgnore]
        public bool PULSRotationalStiffnessRightIsVisible
        {
            get { return _RotationalStiffnessRightIsVisible; }
            set
            {
                if (value.Equals(_RotationalStiffnessRightIsVisible)) return;
                SetValue(ref _RotationalStiffnessRightIsVisible, value,
                    () => PULSRotationalStiffnessRightIsVisible);
            }
        }

        public double PULSRotationalStiffnessRight
        {
            get { return _RotationalStiffnessRight; }
            set
            {
                if (value.Equals(_RotationalStiffnessRight)) return;
                SetValue(ref _RotationalStiffnessRight, value,
                    () => PULSRotationalStiffnessRight);
            }
        }

        /// <summary>
        /// The upper and lower edges follow the same enablement rule as the left and right edges.
        /// </summary>
        [XmlIgnore]
        public bool PULSRotationalStiffnessUpperIsEnabled => !PULSVertCorrPanel && !PULSHorCorrPanel;

        [XmlIgnore]
        public bool PULSRotationalStiffnessUpperIsVisible
        {
            get { return _RotationalStiffnessUpperIsVisible; }
            set
            {
                if (value.Equals(_RotationalStiffnessUpperIsVisible)) return;
                SetValue(ref _RotationalStiffnessUpperIsVisible, value,
                    () => PULSRotationalStiffnessUpperIsVisible);
            }
        }

        public double PULSRotationalStiffnessUpper
        {
            get { return _RotationalStiffnessUpper; }
            set
            {
                if (value.Equals(_RotationalStiffnessUpper)) return;
                SetValue(ref _RotationalStiffnessUpper, value, () => PULSRotationalStiffnessUpper);
            }
        }

        [XmlIgnore]
        public bool PULSRotationalStiffnessLowerIsEnabled => !PULSVertCorrPanel && !PULSHorCorrPanel;

        [XmlIgnore]
        public bool PULSRotationalStiffnessLowerIsVisible
        {
            get { return _RotationalStiffnessLowerIsVisible; }
            set
            {
                if (value.Equals(_RotationalStiffnessLowerIsVisible)) return;
                SetValue(ref _RotationalStiffnessLowerIsVisible, value,
                    () => PULSRotationalStiffnessLowerIsVisible);
            }
        }

        public double PULSRotationalStiffnessLower
        {
            get { return _RotationalStiffnessLower; }
            set
            {
                if (value.Equals(_RotationalStiffnessLower)) return;
                SetValue(ref _RotationalStiffnessLower, value, () => PULSRotationalStiffnessLower);
            }
        }

        /// <summary>
        /// These image properties have only a getter, so XmlSerializer does not write them. Each
        /// one returns a bitmap held by Helpers.PULS.
        /// </summary>
        public BitmapImage PULSUnstiffenedPanelPicture => Helpers.PULS.BitmapUnstiffenedPanel;

        public BitmapImage PULSStiffenedPanelPicture => Helpers.PULS.BitmapStiffenedPanel;

        public BitmapImage PULSModelImperfectionsPicture =>
            Helpers.PULS.BitmapPulsModelImperfections;

        [XmlIgnore]
        public bool PULSPlateSlendernessOKIsVisible
        {
            get { return _PlateSlendernessOKIsVisible; }
            set
            {
                if (value.Equals(_PlateSlendernessOKIsVisible)) return;
                SetValue(ref _PlateSlendernessOKIsVisible, value,
                    () => PULSPlateSlendernessOKIsVisible);
            }
        }

        /// <summary>
        /// The slenderness and aspect ratio results are stored as strings, not flags, and they are
        /// serialized with the rest of the data.
        /// </summary>
        public string PULSPlateSlendernessOK
        {
            get { return _PlateSlendernessOK; }
            set
            {
                if (value.Equals(_PlateSlendernessOK)) return;
                SetValue(ref _PlateSlendernessOK, value, () => PULSPlateSlendernessOK);
            }
        }

        [XmlIgnore]
        public bool PULSPlateAspectRatioOKIsVisible
        {
            get { return _PlateAspectRatioOKIsVisible; }
            set
            {
                if (value.Equals(_PlateAspectRatioOKIsVisible)) return;
                SetValue(ref _PlateAspectRatioOKIsVisible, value,
                    () => PULSPlateAspectRatioOKIsVisible);
            }
        }

        public string PULSPlateAspectRatioOK
        {
            get { return _PlateAspectRatioOK; }
            set
            {
                if (value.Equals(_PlateAspectRatioOK)) return;
                SetValue(ref _PlateAspectRatioOK, value, () => PULSPlateAspectRatioOK);
            }
        }

        /// <summary>
        /// A horizontally corrugated panel cannot be chosen while PULSGirderPanel is true. The
        /// vertical option uses the same rule.
        /// </summary>
        [XmlIgnore]
        public bool PULSHorCorrPanelIsEnabled => !PULSGirderPanel;

        [XmlIgnore]
        public bool PULSHorCorrPanelIsVisible
        {
            get { return _PULSHorCorrPanelIsVisible; }
            set
            {
                if (value.Equals(_PULSHorCorrPanelIsVisible)) return;
                SetValue(ref _PULSHorCorrPanelIsVisible, value, () => PULSHorCorrPanelIsVisible);
            }
        }

        /// <summary>
        /// The two corrugation flags exclude each other, but either can be cleared freely. Unlike
        /// the radio pairs below, both flags may be false at the same time.
        /// </summary>
        public bool PULSHorCorrPanel
        {
            get { return _PULSHorCorrPanel; }
            set
            {
                if (value.Equals(_PULSHorCorrPanel)) return;
                SetValue(ref _PULSHorCorrPanel, value, () => PULSHorCorrPanel);

                // The partner flag is cleared only after this flag is stored. The nested setter
                // then raises the same list of notifications a second time, which is repeated but
                // harmless.
                if (value && PULSVertCorrPanel) PULSVertCorrPanel = false;

                // These names depend on the corrugation choice; they include the four rotational
                // stiffness IsEnabled getters in this file. Without these calls, bound controls
                // would keep their old enabled state.
                RaisePropertyChanged("PULSGirderPanelIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportLeftIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportRightIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportLowerIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportUpperIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessLowerIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessUpperIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessLeftIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessRightIsEnabled");
            }
        }

        [XmlIgnore]
        public bool PULSVertCorrPanelIsEnabled => !PULSGirderPanel;

        [XmlIgnore]
        public bool PULSVertCorrPanelIsVisible
        {
            get { return _PULSVertCorrPanelIsVisible; }
            set
            {
                if (value.Equals(_PULSVertCorrPanelIsVisible)) return;
                SetValue(ref _PULSVertCorrPanelIsVisible, value, () => PULSVertCorrPanelIsVisible);
            }
        }

        public bool PULSVertCorrPanel
        {
            get { return _PULSVertCorrPanel; }
            set
            {
                if (value.Equals(_PULSVertCorrPanel)) return;
                SetValue(ref _PULSVertCorrPanel, value, () => PULSVertCorrPanel);

                // This mirrors the horizontal setter. Turning vertical corrugation on forces
                // horizontal corrugation off.
                if (value && PULSHorCorrPanel) PULSHorCorrPanel = false;

                RaisePropertyChanged("PULSGirderPanelIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportLeftIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportRightIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportLowerIsEnabled");
                RaisePropertyChanged("PULSRotationalSupportUpperIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessLowerIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessUpperIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessLeftIsEnabled");
                RaisePropertyChanged("PULSRotationalStiffnessRightIsEnabled");
            }
        }

        [XmlIgnore]
        public bool PULSImperfectionsDefaultIsVisible
        {
            get { return _PULSImperfectionsDefaultIsVisible; }
            set
            {
                if (value.Equals(_PULSImperfectionsDefaultIsVisible)) return;
                SetValue(ref _PULSImperfectionsDefaultIsVisible, value,
                    () => PULSImperfectionsDefaultIsVisible);
            }
        }

        /// <summary>
        /// Default and user imperfections form a radio pair.
        /// </summary>
        public bool PULSImperfectionsDefault
        {
            get { return _PULSImperfectionsDefault; }
            set
            {
                if (value.Equals(_PULSImperfectionsDefault)) return;

                // Clearing this flag is refused unless user imperfections are already on.
                // Unchecking the active option therefore does nothing, and a choice stays
                // selected.
                if (!value && !PULSImperfectionsUser) return;

                SetValue(ref _PULSImperfectionsDefault, value, () => PULSImperfectionsDefault);

                // Turning the partner off sends the partner's own notifications as well; its guard
                // allows this because this flag is now true.
                if (value && PULSImperfectionsUser) PULSImperfectionsUser = false;

                // The plate, stiffener and tilt imperfection inputs change visibility when the
                // imperfection source changes.
                RaisePropertyChanged("PULSImperfectionsPlateIsVisible");
                RaisePropertyChanged("PULSImperfectionsStiffenerIsVisible");
                RaisePropertyChanged("PULSImperfectionsStiffenerTiltIsVisible");
            }
        }

        [XmlIgnore]
        public bool PULSImperfectionsUserIsVisible
        {
            get { return _PULSImperfectionsUserIsVisible; }
            set
            {
                if (value.Equals(_PULSImperfectionsUserIsVisible)) return;
                SetValue(ref _PULSImperfectionsUserIsVisible, value,
                    () => PULSImperfectionsUserIsVisible);
            }
        }

        public bool PULSImperfectionsUser
        {
            get { return _PULSImperfectionsUser; }
            set
            {
                if (value.Equals(_PULSImperfectionsUser)) return;

                if (!value && !PULSImperfectionsDefault) return;

                SetValue(ref _PULSImperfectionsUser, value, () => PULSImperfectionsUser);

                if (value && PULSImperfectionsDefault) PULSImperfectionsDefault = false;

                // Only switching to user mode fills the imperfection fields, using
                // SetDefaultImperfectionValues. Switching back to default leaves the stored
                // numbers as they are.
                if (value) SetDefaultImperfectionValues();

                RaisePropertyChanged("PULSImperfectionsPlateIsVisible");
                RaisePropertyChanged("PULSImperfectionsStiffenerIsVisible");
                RaisePropertyChanged("PULSImperfectionsStiffenerTiltIsVisible");
            }
        }

        /// <summary>
        /// Computes starting imperfections from the panel geometry. For an unstiffened panel with
        /// PULSL1 = 3000 and PULSL2 = 800, the plate value is min(3000, 800) / 200 = 4. For a
        /// stiffened panel with spacing 800 and PULSL1 = 3000, the plate value is 4, and both the
        /// stiffener and tilt values are 3000 / 1000 = 3. For an unstiffened panel, the stiffener
        /// values are not changed.
        /// </summary>
        private void SetDefaultImperfectionValues()
        {
            if (PULSTypeEnum == EPULSType.Unstiffened)
                PULSImperfectionsPlate = Math.Min(PULSL1, PULSL2) / 200;
            else
            {
                PULSImperfectionsPlate = PULSStiffenerSpacing / 200;
                PULSImperfectionsStiffener = PULSL1 / 1000;
                PULSImperfectionsStiffenerTilt = PULSL1 / 1000;
            }
        }

        [XmlIgnore]
        public bool PULSHeatAfttectedZonesDefaultIsVisible
        {
            // Visibility follows the aluminium material flag. The setter stores its own field and
            // raises a notification, but the getter does not read that field.
            get { return PULSMaterialClassificationAluminium; }
            set
            {
                if (value.Equals(_HeatAfttectedZonesDefaultIsVisible)) return;
                SetValue(ref _HeatAfttectedZonesDefaultIsVisible, value,
                    () => PULSHeatAfttectedZonesDefaultIsVisible);
            }
        }

        public bool PULSHeatAfttectedZonesDefault
        {
            get { return _HeatAfttectedZonesDefault; }
            set
            {
                if (value.Equals(_HeatAfttectedZonesDefault)) return;
                SetValue(ref _HeatAfttectedZonesDefault, value, () => PULSHeatAfttectedZonesDefault);
                // Turning default HAZ on recomputes the reduction factor at once. Turning it off
                // keeps the last factor, which then becomes editable through
                // PULSHAZReductionFactorIsEnabled.
                if (value) PULSHAZReductionFactor = DefaultHAZ();
                RaisePropertyChanged("PULSWeldingMethodTIGIsVisible");
                RaisePropertyChanged("PULSWeldingMethodMIGIsVisible");
                RaisePropertyChanged("PULSHAZReductionFactorIsEnabled");
            }
        }

        [XmlIgnore]
        public bool PULSWeldingMethodMIGIsVisible
        {
            // The welding method choice is shown only for aluminium when default HAZ is on. It is
            // refreshed from the HAZ default setter and the two material setters.
            get { return PULSMaterialClassificationAluminium && PULSHeatAfttectedZonesDefault; }
            set
            {
                if (value.Equals(_WeldingMethodMIGIsVisible)) return;
                SetValue(ref _WeldingMethodMIGIsVisible, value, () => PULSWeldingMethodMIGIsVisible);
            }
        }

        public bool PULSWeldingMethodMIG
        {
            get { return _WeldingMethodMIG; }
            set
            {
                if (value.Equals(_WeldingMethodMIG)) return;
                // MIG and TIG form a radio pair. Clearing one is refused while the other is off,
                // and selecting one clears the other.
                if (!value && !PULSWeldingMethodTIG) return;
                SetValue(ref _WeldingMethodMIG, value, () => PULSWeldingMethodMIG);
                if (value && PULSWeldingMethodTIG) PULSWeldingMethodTIG = false;
                // Each time a welding method is selected, PULSHAZReductionFactor is recomputed
                // through DefaultHAZ. This happens even when the HAZ default is off.
                if (value) PULSHAZReductionFactor = DefaultHAZ();
            }
        }

        [XmlIgnore]
        public bool PULSWeldingMethodTIGIsVisible
        {
            get { return PULSMaterialClassificationAluminium && PULSHeatAfttectedZonesDefault; }
            set
            {
                if (value.Equals(_PULSWeldingMethodTIGIsVisible)) return;
                SetValue(ref _PULSWeldingMethodTIGIsVisible, value, () => PULSWeldingMethodTIGIsVisible);
            }
        }

        public bool PULSWeldingMethodTIG
        {
            get { return _PULSWeldingMethodTIG; }
            set
            {
                if (value.Equals(_PULSWeldingMethodTIG)) return;
                if (!value && !PULSWeldingMethodMIG) return;
                SetValue(ref _PULSWeldingMethodTIG, value, () => PULSWeldingMethodTIG);
                if (value && PULSWeldingMethodMIG) PULSWeldingMethodMIG = false;
                if (value) PULSHAZReductionFactor = DefaultHAZ();
            }
        }

        /// <summary>
        /// The factor can be edited only when the default HAZ calculation is off. The HAZ default
        /// setter raises this name so the input unlocks or locks.
        /// </summary>
        [XmlIgnore]
        public bool PULSHAZReductionFactorIsEnabled => !PULSHeatAfttectedZonesDefault;

        [XmlIgnore]
        public bool PULSHAZReductionFactorIsVisible
        {
            // Like the HAZ default visibility, this getter reads the aluminium flag instead of its
            // own field.
            get { return PULSMaterialClassificationAluminium; }
            set
            {
                if (value.Equals(_HAZReductionFactorIsVisible)) return;
                SetValue(ref _HAZReductionFactorIsVisible, value, () => PULSHAZReductionFactorIsVisible);
            }
        }

        public double PULSHAZReductionFactor
        {
            get { return _HAZReductionFactor; }
            set
            {
                if (value.Equals(_HAZReductionFactor)) return;
                SetValue(ref _HAZReductionFactor, value, () => PULSHAZReductionFactor);
            }
        }

        [XmlIgnore]
        public bool PULSMaterialClassificationSteelIsVisible
        {
            get { return _MaterialClassificationSteelIsVisible; }
            set
            {
                if (value.Equals(_MaterialClassificationSteelIsVisible)) return;
                SetValue(ref _MaterialClassificationSteelIsVisible, value,
                    () => PULSMaterialClassificationSteelIsVisible);
            }
        }

        /// <summary>
        /// Steel and aluminium form a radio pair, guarded the same way as the other pairs.
        /// </summary>
        public bool PULSMaterialClassificationSteel
        {
            get { return _MaterialClassificationSteel; }
            set
            {
                if (value.Equals(_MaterialClassificationSteel)) return;

                if (!value && !PULSMaterialClassificationAluminium) return;

                SetValue(ref _MaterialClassificationSteel, value, () => PULSMaterialClassificationSteel);

                if (value && PULSMaterialClassificationAluminium)
                    PULSMaterialClassificationAluminium = false;

                RaisePropertyChanged("PULSHAZReductionFactorIsVisible");
                RaisePropertyChanged("PULSHeatAfttectedZonesDefaultIsVisible");
                RaisePropertyChanged("PULSWeldingMethodTIGIsVisible");
                RaisePropertyChanged("PULSWeldingMethodMIGIsVisible");
                // The welded and extruded fabrication options are refreshed only for stiffened
                // panels. For other panel types the material change does not notify them.
                if (PULSTypeEnum == EPULSType.Stiffened)
                {
                    RaisePropertyChanged("PULSCrossSectionFabricationWeldedIsVisible");
                    RaisePropertyChanged("PULSCrossSectionFabricationExtrudedIsVisible");
                }
            }
        }

        [XmlIgnore]
        public bool PULSMaterialClassificationAluminiumIsVisible
        {
            get { return _MaterialClassificationAluminiumIsVisible; }
            set
            {
                if (value.Equals(_MaterialClassificationAluminiumIsVisible)) return;
                SetValue(ref _MaterialClassificationAluminiumIsVisible, value,
                    () => PULSMaterialClassificationAluminiumIsVisible);
            }
        }

        public bool PULSMaterialClassificationAluminium
        {
            get { return _MaterialClassificationAluminium; }
            set
            {
                if (value.Equals(_MaterialClassificationAluminium)) return;

                if (!value && !PULSMaterialClassificationSteel) return;

                SetValue(ref _MaterialClassificationAluminium, value,
                    () => PULSMaterialClassificationAluminium);

                if (value && PULSMaterialClassificationSteel)
                    PULSMaterialClassificationSteel = false;

                // Choosing aluminium while default HAZ is on refreshes the factor. Choosing steel
                // leaves the factor unchanged, and it is hidden because HAZ visibility follows
                // aluminium.
                if (value && PULSHeatAfttectedZonesDefault) PULSHAZReductionFactor = DefaultHAZ();

                RaisePropertyChanged("PULSHAZReductionFactorIsVisible");
                RaisePropertyChanged("PULSHeatAfttectedZonesDefaultIsVisible");
                RaisePropertyChanged("PULSWeldingMethodTIGIsVisible");
                RaisePropertyChanged("PULSWeldingMethodMIGIsVisible");
                if (PULSTypeEnum == EPULSType.Stiffened)
                {
                    RaisePropertyChanged("PULSCrossSectionFabricationWeldedIsVisible");
                    RaisePropertyChanged("PULSCrossSectionFabricationExtrudedIsVisible");
                }
            }
        }

        [XmlIgnore]
        public bool PULSNumberOfSecStiffenersIsVisible
        {
            get { return _NumberOfSecStiffenersIsVisible; }
            set
            {
                if (value.Equals(_NumberOfSecStiffenersIsVisible)) return;
                SetValue(ref _NumberOfSecStiffenersIsVisible, value,
                    () => PULSNumberOfSecStiffenersIsVisible);
            }
        }

        public int PULSNumberOfSecStiffeners
        {
            get { return _NumberOfSecStiffeners; }
            set
            {
                if (value.Equals(_NumberOfSecStiffeners)) return;
                SetValue(ref _NumberOfSecStiffeners, value, () => PULSNumberOfSecStiffeners);
            }
        }

        [XmlIgnore] public bool PULSNumberOfStiffenersIsVisible { get { return _NumberOfStiffenersIsVisible; } set { if (value.Equals(_NumberOfStiffenersIsVisible)) return; SetValue(ref _NumberOfStiffenersIsVisible, value, () => PULSNumberOfStiffenersIsVisible); } }
        /// <summary>
        /// Changing the stiffener count also notifies IsGlobalEigenvalues, which depends on this
        /// count.
        /// </summary>
        public int PULSNumberOfStiffeners { get { return _NumberOfStiffeners; } set { if (value.Equals(_NumberOfStiffeners)) return; SetValue(ref _NumberOfStiffeners, value, () => PULSNumberOfStiffeners); RaisePropertyChanged("IsGlobalEigenvalues"); } }

        [XmlIgnore] public bool PULSStiffenerSpacingIsVisible { get { return _StiffenerSpacingIsVisible; } set { if (value.Equals(_StiffenerSpacingIsVisible)) return; SetValue(ref _StiffenerSpacingIsVisible, value, () => PULSStiffenerSpacingIsVisible); } }
        /// <summary>
        /// SetDefaultImperfectionValues reads the stiffener spacing to size plate imperfections on
        /// stiffened panels.
        /// </summary>
        public double PULSStiffenerSpacing { get { return _StiffenerSpacing; } set { if (value.Equals(_StiffenerSpacing)) return; SetValue(ref _StiffenerSpacing, value, () => PULSStiffenerSpacing); } }

        [XmlIgnore] public bool PULSStiffenerTypeIsVisible { get { return _StiffenerTypeIsVisible; } set { if (value.Equals(_StiffenerTypeIsVisible)) return; SetValue(ref _StiffenerTypeIsVisible, value, () => PULSStiffenerTypeIsVisible); } }
        /// <summary>
        /// After the new type is stored, SetStiffenerProperties adjusts the flange fields to match
        /// it. A changed type therefore can also change PULSFlangeThickness, PULSFlangeWidth and
        /// PULSFlangeEccentricity.
        /// </summary>
        public string PULSStiffenerType
        {
            get { return _StiffenerType; }
            set
            {
                if (value.Equals(_StiffenerType)) return;
                SetValue(ref _StiffenerType, value, () => PULSStiffenerType);
                SetStiffenerProperties();
            }
        }

        /// <summary>
        /// Matches the type by exact, case-sensitive string. A type not listed leaves the flange
        /// values unchanged. A flatbar has no flange, so all three flange values are set to 0. A
        /// T-profile has a centred flange, so only its eccentricity is set to 0.
        /// </summary>
        private void SetStiffenerProperties()
        {
            if (PULSStiffenerType == "Flatbar")
            {
                PULSFlangeThickness = 0;
                PULSFlangeWidth = 0;
                PULSFlangeEccentricity = 0;
            }
            else if (PULSStiffenerType == "T-profile")
            {
                PULSFlangeEccentricity = 0;
            }
            else if (PULSStiffenerType == "Angle")
            {
                // For an angle, the eccentricity is half of the flange overhang beyond the web.
                // For example, a width of 100 and a web thickness of 10 give (100 - 10) / 2 = 45.
                // A flange no wider than the web gives 0, so the value never goes negative.
                if (PULSFlangeWidth - PULSWebThickness > 0)
                {
                    PULSFlangeEccentricity = (PULSFlangeWidth - PULSWebThickness) / 2;
                }
                else
                {
                    PULSFlangeEccentricity = 0;
                }
            }
        }

        /// <summary>
        /// A tripping bracket zeroes all four secondary stiffener dimensions, and this check comes
        /// first. Otherwise a flatbar secondary stiffener zeroes only its flange values, and the
        /// height and web thickness are kept.
        /// </summary>
        private void SetSecStiffenerProperties()
        {
            if (PULSSecStiffTrippingBracket)
            {
                PULSSecStiffHeight = 0;
                PULSSecStiffWebThickness = 0;
                PULSSecStiffFlangeThickness = 0;
                PULSSecStiffFlangeWidth = 0;
            }
            else if (PULSSecStiffenerType == "Flatbar")
            {
                PULSSecStiffFlangeThickness = 0;
                PULSSecStiffFlangeWidth = 0;
            }
        }

        [XmlIgnore] public bool PULSContinuousStiffenersIsVisible { get { return _ContinuousStiffenersIsVisible; } set { if (value.Equals(_ContinuousStiffenersIsVisible)) return; SetValue(ref _ContinuousStiffenersIsVisible, value, () => PULSContinuousStiffenersIsVisible); } }
        /// <summary>
        /// Continuous and sniped stiffeners form a radio pair. Clearing this flag is refused unless
        /// sniped stiffeners are on.
        /// </summary>
        public bool PULSContinuousStiffeners
        {
            get { return _ContinuousStiffeners; }
            set
            {
                if (value.Equals(_ContinuousStiffeners)) return;

                if (!value && !PULSSnipedStiffeners) return;

                SetValue(ref _ContinuousStiffeners, value, () => PULSContinuousStiffeners);

                if (value && PULSSnipedStiffeners) PULSSnipedStiffeners = false;
            }
        }

        /// <summary>
        /// Sniped stiffeners can be chosen only when PULSPressure is zero within 1e-10, which
        /// allows for floating-point round-off, and IsPurePressure returns false.
        /// </summary>
        [XmlIgnore]
        public bool PULSSnipedStiffenersIsEnabled => Math.Abs(PULSPressure) < 1e-10 && !IsPurePressure();

        [XmlIgnore] public bool PULSSnipedStiffenersIsVisible { get { return _SnipedStiffenersIsVisible; } set { if (value.Equals(_SnipedStiffenersIsVisible)) return; SetValue(ref _SnipedStiffenersIsVisible, value, () => PULSSnipedStiffenersIsVisible); } }
    }
}
