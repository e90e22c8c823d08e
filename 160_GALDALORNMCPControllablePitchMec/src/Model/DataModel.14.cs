/*
 * Stores the user inputs of a controllable pitch mechanism model: the crank angle for dynamic ice
 * load, propulsion and propeller placement, shaft submersion, and the push pull rod's buckling,
 * material, notch, weld and flange bolt data. Most setters keep their backing field and then pass
 * the value on. They raise change notifications for tab status colours and enable flags, copy
 * values into FatigueModelPushPullRod, or seed dependent parameters with defaults. The seeding and
 * fatigue model updates are skipped while ObjectXMLSerializerHelper.IsSerializing is true, so
 * setting properties in that state leaves dependent values untouched. Changes to propulsion type,
 * propeller location or h0Facade discard the Nice estimate through ResetEstimationResultNice.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.MVVM;
using Length = GALDALOR.Brix.Units.Length;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel 
    {
        /// <summary>
        /// A null assignment is ignored and the previous angle is kept. A non-null value notifies
        /// TabIceClassCircleColor instead of PhiIceDyn itself. The attribute declares a range of
        /// -30 to 60 deg, but the setter does not clamp the value.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank pin angle used for dynamic ice load", Symbol = "φ<sub>icedyn</sub>")]
        [QuantityRangeValue(typeof(GALDALOR.Brix.Units.Angle), "-30.0 deg", "60.0 deg", "deg", "φicedyn", "F3")]
        public GALDALOR.Brix.Units.Angle PhiIceDyn
        {
            get => _phiIceDyn;
            set
            {
                if (value == null)
                    return;
                _phiIceDyn = value;
                OnPropertyChanged(() => TabIceClassCircleColor);
            }
        }
        
        /// <summary>
        /// The equality check means that reassigning the current propulsion type keeps the existing
        /// Nice estimate, and only a real change clears it.
        /// </summary>
        [ParameterDescription(DisplayName = "Propulsion type")]
        public PropulsionTypeEnum PropulsionType
        {
            get => _propulsionType; 
            set
            {
                if (_propulsionType == value)
                    return;
                
                _propulsionType = value;
                ResetEstimationResultNice();
            }
        }

        /// <summary>
        /// This works the same way as PropulsionType: only a real change of location clears the
        /// Nice estimate.
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller location")]
        public PropellerLocationEnum PropellerLocation
        {
            get => _propellerLocation;
            set
            {
                if (_propellerLocation == value)
                    return;
                
                _propellerLocation = value;
                ResetEstimationResultNice();
            }
        }

        /// <summary>
        /// h0 is normally written by the h0Facade setter as a value in meters. Assigning h0
        /// directly does not update h0Facade and does not reset the estimate.
        /// </summary>
        [ParameterDescription(DisplayName = "Shaft centre submersion", Symbol = "h0")]
        public Length h0 { get; set; }
        
        /// <summary>
        /// This is a plain number in meters that drives h0. A change is accepted only when it
        /// differs from the stored value by more than EPSILON. For example, going from 2.5 to 3.0
        /// sets h0 to 3.0 m and resets the estimate. A difference within EPSILON is dropped, and h0
        /// and the estimate stay as they were.
        /// </summary>
        public double h0Facade
        {
            get => _h0Facade;
            set
            {
                if (Math.Abs(_h0Facade - value) > EPSILON)
                {
                    _h0Facade = value;
                    h0 = _h0Facade * Length.Meter;
                    ResetEstimationResultNice();
                }
            }
        }

        /// <summary>
        /// This marks the Nice estimate as not calculated and zeroes NiceEstimate through
        /// SetProperty. The PropulsionType, PropellerLocation and h0Facade setters call it only
        /// when their value actually changes.
        /// </summary>
        private void ResetEstimationResultNice()
        {
            HasCalculatedEstNice = false;
            SetProperty(()=> NiceEstimate, 0);
        }
        
        /// <summary>
        /// A null value is ignored. Any non-null assignment, even one equal to the current value,
        /// notifies the push pull rod tab colour.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum length between push pull rod support points      ", Symbol = "L<sub>pp_buckl</sub>")]
        public Length LppBuckl
        {
            get => _lppBuckl; 
            set
            {
                if (value == null)
                    return;
                _lppBuckl = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// This is a plain auto-property, so changing the loading type raises no notification and
        /// refreshes nothing.
        /// </summary>
        [ParameterDescription(DisplayName = "Normal loading of push pull rod")]
        public NormalLoadingOfPushPullRodEnum PpLoadType { get; set; }

        /// <summary>
        /// There is no equality check, so reselecting the same material re-applies its constants
        /// and overwrites any values edited by hand in Ecross, NuCross or NuPp. Outside
        /// serialization each listed material seeds its own constants.
        /// </summary>
        [ParameterDescription(DisplayName = "Material of push pull Rod")]
        public MaterialOfPushPullRodEnum MaterialOfPushPullRod
        {
            get => _materialOfPushPullRod;
            set
            {
                _materialOfPushPullRod = value;
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    // Every steel grade gets E = 205000 N/mm² with both Poisson ratios at 0.3.
                    // Nodular cast iron (167000, 0.285) and bronze (125000, 0.34) set only
                    // NuCross, so NuPp keeps whatever value it last had.
                    if (_materialOfPushPullRod == MaterialOfPushPullRodEnum.CastSteel ||
                        _materialOfPushPullRod == MaterialOfPushPullRodEnum.ForgedSteel ||
                        _materialOfPushPullRod == MaterialOfPushPullRodEnum.RolledSteel)
                    {
                        SetProperty(() => Ecross, 205000 * VibratoryStress.NewtonPerMilimeterSquared);
                        SetProperty(() => NuCross, 0.3);
                        SetProperty(() => NuPp, 0.3);
                    }
                    else if (_materialOfPushPullRod == MaterialOfPushPullRodEnum.NodularCastIron)
                    {
                        SetProperty(() => Ecross, 167000 * VibratoryStress.NewtonPerMilimeterSquared);
                        SetProperty(() => NuCross, 0.285);
                    }
                    else if (_materialOfPushPullRod == MaterialOfPushPullRodEnum.BronzeAlloy)
                    {
                        SetProperty(() => Ecross, 125000 * VibratoryStress.NewtonPerMilimeterSquared);
                        SetProperty(() => NuCross, 0.34);
                    }
                    else if (_materialOfPushPullRod == MaterialOfPushPullRodEnum.OtherMaterial)
                    {
                        // For OtherMaterial, Ecross and NuCross keep their previous values, and
                        // only the fatigue parameters of the push pull rod model are reset.
                        ResetFatigueParameterValue(FatigueModelPushPullRod);
                    }
                }
            }
        }

        /// <summary>
        /// A null value is ignored. On a real change outside serialization, the diameter goes to
        /// the fatigue model and seeds the weld, thread and connection outer diameters. For
        /// example, setting 80 mm makes T = 80 and gives DweldPp, DoppThr and DppConn 80 mm each.
        /// </summary>
        [ParameterDescription(DisplayName = "Representative diameter for buckling", Symbol = "D<sub>pp</sub>")]
        public Length Dpp
        {
            get => _represDiameterOfRod;
            set
            {
                if (value == null)
                    return;
                if (_represDiameterOfRod != value)
                {
                    _represDiameterOfRod = value;
                    if (ObjectXMLSerializerHelper.IsSerializing == false)
                    {
                        // ConvertTo(Length.Millimeter) hands the fatigue model a number in
                        // millimeters rather than a Length.
                        FatigueModelPushPullRod.T = _represDiameterOfRod.ConvertTo(Length.Millimeter);
                        SetProperty(() => DweldPp, _represDiameterOfRod);
                        SetProperty(() => DoppThr, _represDiameterOfRod);
                        SetProperty(() => DppConn, _represDiameterOfRod);
                    }
                }
                // These refreshes and the tab colour notification run for every non-null
                // assignment, including unchanged values and assignments made while serializing.
                RefreshParameter(()=>Dipp);
                RefreshParameter(() => LppBuckl);
                RefreshParameter(() => Dpps);
                RefreshParameter(() => DinotchPp);
                RefreshParameter(() => Rfpp);
                RefreshParameter(() => DiweldPp);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// No validation is done, so zero or negative bolt counts are stored as given.
        /// </summary>
        [ParameterDescription(DisplayName = "Number of flange bolts", Symbol = "N<sub>pp_flBolt</sub>", Unit = "-")]
        public int NppFlBolt
        {
            get => _nppFlBolt;
            set
            {
                _nppFlBolt = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }
        
        /// <summary>
        /// A null value is ignored. On a real change outside serialization, the inner diameter
        /// seeds the notch, weld, thread and connection inner diameters. Unlike Dpp, it raises no
        /// tab colour notification and touches no fatigue model value.
        /// </summary>
        [ParameterDescription(DisplayName = "Representative inner diameter for buckling", Symbol = "Di<sub>pp</sub>")]
        public Length Dipp
        {
            get => _represInnerDiameterOfRod;
            
            set
            {
                if (value == null)
                    return;
                if (_represInnerDiameterOfRod != value)
                {
                    _represInnerDiameterOfRod = value;
                    if (ObjectXMLSerializerHelper.IsSerializing == false)
                    {
                        SetProperty(() => DinotchPp, _represInnerDiameterOfRod);
                        SetProperty(() => DiweldPp, _represInnerDiameterOfRod);
                        SetProperty(() => DippThr, _represInnerDiameterOfRod);
                        SetProperty(() => DiPpconn, _represInnerDiameterOfRod);
                    }
                }
            }
        }

        /// <summary>
        /// A null value is ignored. Each non-null assignment refreshes DippMin, the inner diameter
        /// paired with this section, and the tab colour.
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum diameter", Symbol = "D<sub>pp_min</sub>")]
        public Length DppMin
        {
            get => _minDiameterOfRod;
            set
            {
                if (value == null)
                    return;
                _minDiameterOfRod = value;
                RefreshParameter(() => DippMin);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. Otherwise the value is stored without notification or
        /// propagation.
        /// </summary>
        [ParameterDescription(DisplayName = "Inner Diameter (in way of minimum diameter)", Symbol = "Di<sub>pp_min</sub>")]
        public Length DippMin
        {
            get => _dippMin;
            set
            {
                if (value == null)
                    return;
                _dippMin = value;
            }
        }

        /// <summary>
        /// The roughness is copied unchanged into the fatigue model's Ra. The attribute declares
        /// 0.8 to 20 μm, but the setter accepts any double.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface roughness of push pull rod in fillet", Symbol = "Ra<sub>pp</sub>", Unit = "μm")]
        [QuantityRangeValue(0.8, 20d, "Rapp", "F3")]
        public double Rapp
        {
            get => _surfaceRoughnessPp;
            set
            {
                _surfaceRoughnessPp = value;
                FatigueModelPushPullRod.Ra = _surfaceRoughnessPp;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. Only a real change outside serialization updates the fatigue
        /// model and seeds the sleeve and sleeve-notch yield strengths with the rod value. The tab
        /// colour is notified on every non-null assignment.
        /// </summary>
        [ParameterDescription(DisplayName = "Yield strength", Symbol = "σ<sub>y_pp</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "200.0 N/mm^2", "1200.0 N/mm^2", "N/mm^2", "σy_pp", "F3")]
        public VibratoryStress SigmaYPp
        {
            get => _yieldStrengthOfRodMaterial;
            set
            {
                if (value == null)
                    return;
                if (_yieldStrengthOfRodMaterial != value)
                {
                    _yieldStrengthOfRodMaterial = value;
                    if (ObjectXMLSerializerHelper.IsSerializing == false)
                    {
                        // IsNodeLocationOnSleeve picks the source. With the notch on the sleeve
                        // and marked relevant, the sleeve-notch yield goes to the model in N/mm².
                        // In every other case the rod yield just assigned is used.
                        FatigueModelPushPullRod.SigmaY = IsNodeLocationOnSleeve ? _yieldStrengthOfSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) : _yieldStrengthOfRodMaterial.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                        SetProperty(() => SigmaYSleeve, _yieldStrengthOfRodMaterial);
                        SetProperty(() => SigmaYSleeveNotch, _yieldStrengthOfRodMaterial);
                    }
                }
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. There is no change check, so every non-null assignment outside
        /// serialization updates the fatigue model's SigmaU and reseeds SigmaUSleeveNotch. Any
        /// separately entered sleeve-notch tensile strength is overwritten by the rod value.
        /// </summary>
        [ParameterDescription(DisplayName = "Tensile strength", Symbol = "σ<sub>u_pp</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σu_pp", "F3")]
        public VibratoryStress SigmaU_pp
        {
            get => _tensileStrengthOfRodMaterial;
            set
            {
                if (value == null)
                    return;
                _tensileStrengthOfRodMaterial = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    // This is the same sleeve-or-rod choice as for yield strength, based on
                    // IsNodeLocationOnSleeve and converted to N/mm².
                    FatigueModelPushPullRod.SigmaU = IsNodeLocationOnSleeve ? _sigmauSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) : _tensileStrengthOfRodMaterial.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                    SetProperty(() => SigmaUSleeveNotch, SigmaU_pp);
                }
            }
        }

        /// <summary>
        /// This is an auto-property without notification. UseDefaultValuePushPullRod overwrites it
        /// with 205000 N/mm² when defaults are switched on.
        /// </summary>
        [ParameterDescription(DisplayName = "Elasticity Modulus Of Rod Material", Symbol = "E<sub>pp</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "100000 N/mm^2", "300000 N/mm^2", "N/mm^2", "E<sub>pp</sub>", "F3")]
        public VibratoryStress Epp { get; set; }

        /// <summary>
        /// Switching this to true outside serialization resets Epp to 205000 N/mm², Ssf to 1.25 and
        /// Mupp to 0.15. Switching to false keeps the current values. In both cases
        /// EnableOptInputPushPullRodStatic is notified.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValuePushPullRod
        {
            get => _useDefaultValuePushPullRod;
            set
            {
                _useDefaultValuePushPullRod = value;
                if (value && ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    SetProperty(() => Epp, 205000 * VibratoryStress.NewtonPerMilimeterSquared);
                    SetProperty(() => Ssf, 1.25);
                    SetProperty(() => Mupp, 0.15);
                }
                OnPropertyChanged(()=> EnableOptInputPushPullRodStatic);  
            }
        }

        /// <summary>
        /// The flag is mirrored into the fatigue model. IsNodeLocationOnSleeve and
        /// IsTypeOfNotchFillet are notified because both are computed with this flag. The fatigue
        /// model's SigmaU and SigmaY are reselected only in the PprodFatLoc, SigmaYPp and SigmaU_pp
        /// setters, not here.
        /// </summary>
        [ParameterDescription(DisplayName = "Is notch data relevant", BooleanDisplayName = "IsRelevant")]
        public bool IsRelevantPpNotch
        {
            get => _isRelevantPpNotch;
            set
            {
                _isRelevantPpNotch = value;
                FatigueModelPushPullRod.FatigueValueForPushPullRod = _isRelevantPpNotch;
                OnPropertyChanged(() => IsRelevantPpNotch);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
                OnPropertyChanged(() => EnableOptInputTabPagePushPullRod);
                OnPropertyChanged(()=> FatigueModelPushPullRod.FatigueValueForPushPullRod);
                OnPropertyChanged(() => IsNodeLocationOnSleeve);
                OnPropertyChanged(() => IsTypeOfNotchFillet);
            }
        }

        /// <summary>
        /// Each assignment outside serialization reselects both fatigue strengths. For example,
        /// Sleeve with the notch relevant uses the sleeve-notch values, while Sleeve with the notch
        /// not relevant still uses the rod values.
        /// </summary>
        [ParameterDescription(DisplayName = "Notch location")]
        public NotchLocationPushPullRodEnum PprodFatLoc
        {
            get => _pprodFatLoc;
            set
            {
                _pprodFatLoc = value;
                OnPropertyChanged(() => IsNodeLocationOnSleeve);
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    FatigueModelPushPullRod.SigmaU = IsNodeLocationOnSleeve ? _sigmauSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) : _tensileStrengthOfRodMaterial.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                    FatigueModelPushPullRod.SigmaY = IsNodeLocationOnSleeve ? _yieldStrengthOfSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) : _yieldStrengthOfRodMaterial.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
                }
            }
        }

        /// <summary>
        /// A null value is ignored. A non-null value notifies the tab colour.
        /// </summary>
        [ParameterDescription(DisplayName = "Minimum diameter in way of notch      ", Symbol = "D<sub>notch_pp</sub>")]
        public Length DnotchPp
        {
            get => _minDiameterInWayOfNotch;
            set
            {
                if (value == null)
                    return;
                _minDiameterInWayOfNotch = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. A non-null value notifies the tab colour.
        /// </summary>
        [ParameterDescription(DisplayName = "Shoulder diamter", Symbol = "D<sub>pps</sub>")]
        public Length Dpps
        {
            get => _shoulderDiameter;
            set
            {
                if (value == null)
                    return;
                _shoulderDiameter = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. The Dipp setter seeds this property on real changes outside
        /// serialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Inner diameter in way of notch", Symbol = "Di<sub>notch_pp</sub>")]
        public Length DinotchPp
        {
            get => _dinotchPp;
            set
            {
                if (value == null)
                    return;
                _dinotchPp = value;
            }
        }

        /// <summary>
        /// A null value is ignored. Storing this alone does not change the fatigue model's SigmaU,
        /// which is taken from it only through the SigmaU_pp or PprodFatLoc setters while the notch
        /// is on the sleeve.
        /// </summary>
        [ParameterDescription(DisplayName = "Tensile strength of sleeve at notch", Symbol = "σ<sub>u_sleeve</sub>")]
        [QuantityRangeValue(typeof(VibratoryStress), "300.0 N/mm^2", "1400.0 N/mm^2", "N/mm^2", "σu_sleeve_notch", "F3")]
        public VibratoryStress SigmaUSleeveNotch
        {
            get => _sigmauSleeveNotch;
            set
            {
                if (value == null)
                    return;
                _sigmauSleeveNotch = value;
            }
        }
        /// <summary>
        /// This is true only when the notch is located on the sleeve and notch data is marked
        /// relevant. It selects sleeve-notch strengths for the fatigue model.
        /// </summary>
        public bool IsNodeLocationOnSleeve => PprodFatLoc == NotchLocationPushPullRodEnum.Sleeve && IsRelevantPpNotch;

        /// <summary>
        /// This is true only for a fillet notch while notch data is relevant. Both this property's
        /// setters notify it.
        /// </summary>
        public bool IsTypeOfNotchFillet => NotchTypePushPullRod == TypeOfNotchEnum.Fillet && IsRelevantPpNotch;

        /// <summary>
        /// Only IsTypeOfNotchFillet is notified, and the fatigue model is not touched.
        /// </summary>
        [ParameterDescription(DisplayName = "Type of notch")]
        public TypeOfNotchEnum NotchTypePushPullRod
        {
            get => _notchTypePushPullRod;
            set
            {
                _notchTypePushPullRod = value;
                OnPropertyChanged(() => IsTypeOfNotchFillet);
            }
        }

        /// <summary>
        /// A null value is ignored. The radius goes to the fatigue model's R as a number in
        /// millimeters.
        /// </summary>
        [ParameterDescription(DisplayName = "Notch radius", Symbol = "Rf<sub>pp</sub>")]
        public Length Rfpp
        {
            get => _notchRadiusOfRod;
            set
            {
                if (value == null)
                    return;
                _notchRadiusOfRod = value;
                FatigueModelPushPullRod.R = _notchRadiusOfRod.ConvertTo(Length.Millimeter);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// Notifies itself, the tab colour and EnableOptInputTabPagePushPullRod, and nothing is
        /// sent to the fatigue model.
        /// </summary>
        [ParameterDescription(DisplayName = "Is weld data relevant", BooleanDisplayName = "IsRelevant")]
        public bool IsRelevantPpWeld
        {
            get => _isRelevantPpWeld;
            set
            {
                _isRelevantPpWeld = value;
                OnPropertyChanged(() => IsRelevantPpWeld);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
                OnPropertyChanged(() => EnableOptInputTabPagePushPullRod);
            }
        }

        /// <summary>
        /// This is an auto-property without notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Type of weld")]
        public WeldTypeEnum WeldType { get; set; }

        /// <summary>
        /// A null value is ignored. The Dpp setter seeds this property with the representative
        /// diameter on real changes outside serialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Diameter of push pull rod in way of weld", Symbol = "D<sub>weld_pp</sub>")]
        public Length DweldPp
        {
            get => _diamInWayOfWeld;
            set
            {
                if (value == null)
                    return;
                _diamInWayOfWeld = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. The Dipp setter seeds this property with the representative
        /// inner diameter.
        /// </summary>
        [ParameterDescription(DisplayName = "Inner Diameter of push pull rod in way of weld      ", Symbol = "Di<sub>weld_pp</sub>")]
        public Length DiweldPp
        {
            get => _diweldPp;
            set
            {
                if (value == null)
                    return;
                _diweldPp = value;
            }
        }

        /// <summary>
        /// This is an auto-property without notification.
        /// </summary>
        [ParameterDescription(DisplayName = "Weld class")]
        public WeldClassEnum WeldClass { get; set; }

        /// <summary>
        /// There is no change check. Outside serialization every assignment reseeds Dpp_flbolt with
        /// the default minimum bolt diameter for the chosen thread size, converted to millimeters,
        /// and replaces any diameter typed in by hand.
        /// </summary>
        [ParameterDescription(DisplayName = "Flange bolts M-number ", Symbol = "M<sub>flbolt</sub>")]
        public ThreadSizeEnum Mflbolt
        {
            get => _mNumFlangeBolt;
            set
            {
                _mNumFlangeBolt = value;
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    SetProperty(() => Dpp_flbolt,
                        ControllablePitchMechanismUtilities.DefaultBoltMinDia(_mNumFlangeBolt) * Length.Millimeter);
                }
            }
        }

        /// <summary>
        /// Notifies itself and the tab colour, and changes no dependent values.
        /// </summary>
        [ParameterDescription(DisplayName = "Is bolted flange relevant", BooleanDisplayName = "IsRelevant")]
        public bool IsRelevantPpBoltedFlange
        {
            get => _isRelevantPpBoltedFlange;
            set
            {
                _isRelevantPpBoltedFlange = value;
                OnPropertyChanged(() => IsRelevantPpBoltedFlange);
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// A null value is ignored. Mflbolt overwrites this property whenever the thread size is
        /// set outside serialization.
        /// </summary>
        [ParameterDescription(DisplayName = "Flange bolt diameter (minimum section)      ", Symbol = "D<sub>pp_flbolt</sub>")]
        public Length Dpp_flbolt
        {
            get => _flangeBoltDiameter;
            set
            {
                if (value == null)
                    return;
                _flangeBoltDiameter = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }

        /// <summary>
        /// The attribute declares 0.15 to 0.5, but the setter stores any double and only notifies
        /// the tab colour.
        /// </summary>
        [ParameterDescription(DisplayName = "Flange Bolt Load Sharing Factor", Symbol = "K<sub>pp_flbolt</sub>", Unit = "-")]
        [QuantityRangeValue(0.15, 0.5,"K<sub>pp_flbolt</sub>", "F3")]
        public double KppFlbolt
        {
            get => _flangeBoltLoadSharingFactor;
            set
            {
                _flangeBoltLoadSharingFactor = value;
                OnPropertyChanged(() => TabPushPullRodCircleColor);
            }
        }
    }

}
