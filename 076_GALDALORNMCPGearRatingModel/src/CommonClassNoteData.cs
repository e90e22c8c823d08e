using System;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Common class note data
    /// </summary>
    /// <remarks>
    /// (ISO version for OBBEBEX-CP-0043 - HSGears)
    /// </remarks>
    [Serializable]
    public class CommonClassNoteData : ICloneable
    {
        //load share factor
        private double _K_gamma = 1.0;
        /// <summary>
        /// Load sharing factor, It takes into account elastic stiffness variation of gear teeth (0~2).
        /// 45, 61, 80~90, P13
        /// </summary>
        public double LoadSharingFactor
        {
            get { return _K_gamma; }
            set { _K_gamma = value; }
        }

        //Cp'
        private double _Cprim;
        /// <summary>
        /// Maximum value of elable mesh stiffness per unit load combination with shape factor
        /// </summary>
        public double MaxSinglePairStiffness { get { return _Cprim; } set { _Cprim = value; } }

        //Cgama
        private double _Cgamma;

        /// <summary>
        /// Mean value of mesh stiffness
        /// </summary>
        public double MeanMeshStiffness { get { return _Cgamma; } set { _Cgamma = value; } }

        //Kv Method
        private EstimationMethod _KvMethod;
        /// <summary>
        /// Dynamic factor estimation method.
        /// </summary>
        public EstimationMethod DynamicFactorEstimationMethod { get { return _KvMethod; } set { _KvMethod = value; } }

        //Calculated result of Kv
        private double _DynamicFactor;

        /// <summary>
        /// Dynamic factor,used to take account of internal dynamic load
        /// </summary>
        public double DynamicFactor
        {
            get { return _DynamicFactor; }
            set { _DynamicFactor = value; }
        }

        /// <summary>
        /// Stored as a percentage, so the default 85 means 85 percent rather than a fraction;
        /// callers that need a ratio must divide by 100.
        /// </summary>
        private double _Beff = 85; //未修形的“齿长”，输入值默认为85%

        /// <summary>
        /// Actual facewidth of gear pair.
        /// </summary>
        public double Beff { get { return _Beff; } set { _Beff = value; } }

        /// <summary>
        /// The mesh group below describes the gear body used for the mesh stiffness calculation. It
        /// is held apart from the inertia group further down, so the two can take different
        /// dimensions for the same gear.
        /// </summary>
        private GearWeb _MeshGearWithWeb;
        /// <summary>
        /// Gear with mesh web or not
        /// </summary>
        public GearWeb MeshGearWithWeb { get { return _MeshGearWithWeb; } set { _MeshGearWithWeb = value; } }

        private double _PMeshInsideDiameter;
        /// <summary>
        /// Smaller valued shaft diameter for mesh calculation (m)
        /// </summary>
        public double PMeshInsideDiameter { get { return _PMeshInsideDiameter; } set { _PMeshInsideDiameter = value; } }

        private double _WMeshInsideDiameter;
        /// <summary>
        /// Hole diameter for mesh calculation (m)
        /// </summary>
        public double WMeshInsideDiameter { get { return _WMeshInsideDiameter; } set { _WMeshInsideDiameter = value; } }
        private double _PMeshRimDiameter;

        /// <summary>
        /// Outer diameter of ring gear for mesh calculation (m)
        /// </summary>
        public double PMeshRimDiameter { get { return _PMeshRimDiameter; } set { _PMeshRimDiameter = value; } }
        /// <summary>
        /// Zero is the documented value for a wheel with no rim, so readers of this field must
        /// treat zero as "no rim" and not as a real diameter.
        /// </summary>
        private double _WMeshRimDiameter;

        /// <summary>
        /// Outer diameter of rim for mesh calculation (m), set to zero for no rim
        /// </summary>
        public double WMeshRimDiameter { get { return _WMeshRimDiameter; } set { _WMeshRimDiameter = value; } }
        private double _PMeshWebThickness;

        /// <summary>
        /// Thickness of spoke web for mesh calculation (m)
        /// </summary>
        public double PMeshWebThickness { get { return _PMeshWebThickness; } set { _PMeshWebThickness = value; } }
        private double _WMeshWebThickness;
        /// <summary>
        /// Web thickness for mesh calculation (m)
        /// </summary>
        public double WMeshWebThickness { get { return _WMeshWebThickness; } set { _WMeshWebThickness = value; } }
        private double _PMeshRimThickness;
        /// <summary>
        /// Rim thickness for mesh calculation (m)
        /// </summary>
        public double PMeshRimThickness { get { return _PMeshRimThickness; } set { _PMeshRimThickness = value; } }
        private double _WMeshRimThickness;
        /// <summary>
        /// Rim thickness for mesh calculation (m)
        /// </summary>
        public double WMeshRimThickness { get { return _WMeshRimThickness; } set { _WMeshRimThickness = value; } }

        private double _PStressInfluenceFactorYM; //Pinion stress influence factor Ym

        /// <summary>
        /// Pinion stress influence factor Ym(ISO:Yb)
        /// (value can be read from "Results", listview "Root")
        /// </summary>
        public double PStressInfluenceFactorYM { get { return _PStressInfluenceFactorYM; } set { _PStressInfluenceFactorYM = value; } }

        private double _WStressInfluenceFactorYM; //Wheel stress influence factor Ym

        /// <summary>
        /// Wheel stress influence factor Ym(ISO:Ybst)
        /// (value can be read from "Results", listview "Root")
        /// </summary>
        public double WStressInfluenceFactorYM { get { return _WStressInfluenceFactorYM; } set { _WStressInfluenceFactorYM = value; } }

        /// <summary>
        /// The sign carries meaning: positive values are tension and negative values are pressure
        /// in the tooth root.
        /// </summary>
        private double _PTangShrinkfitPrestress; //Pinion tangential shrink-fit prestress

        /// <summary>
        /// tangential shrinkfit prestress in tooth root area, positive for tension, negative for pressure
        /// </summary>
        public double PTangShrinkfitPrestress { get { return _PTangShrinkfitPrestress; } set { _PTangShrinkfitPrestress = value; } }

        private double _WTangShrinkfitPrestress; //Wheel tangential shrink-fit prestress

        /// <summary>
        /// tangential shrinkfit prestress in tooth root area, positive for tension, negative for pressure
        /// </summary>
        public double WTangShrinkfitPrestress { get { return _WTangShrinkfitPrestress; } set { _WTangShrinkfitPrestress = value; } }

        private double _PStressRatio; //Pinion stress ratio

        /// <summary>
        /// Estimation of stress ratio for unidirectional load and neglecting residual stresses below MELVENIX load cycle
        /// </summary>
        public double PStressRatio { get { return _PStressRatio; } set { _PStressRatio = value; } }
        private double _WStressRatio; //Wheel stress ratio

        /// <summary>
        /// Estimation of stress ratio for unidirectional load and neglecting residual stresses below MELVENIX load cycle 
        /// </summary>
        public double WStressRatio { get { return _WStressRatio; } set { _WStressRatio = value; } }

        /// <summary>
        /// Held as a double even though it counts load cycles, so very large cycle counts fit
        /// without integer overflow.
        /// </summary>
        private double _PDirectionChanges; //Pinion load cycle number - duty cycle 

        /// <summary>
        /// Pinion load cycle number for MELVENIX (see MELVENIX CP-0043 4.4.4.4, (PL)).
        /// </summary>
        public double PDirectionChanges { get { return _PDirectionChanges; } set { _PDirectionChanges = value; } }

        private double _WDirectionChanges; //Wheel load cycle number - duty cycle

        /// <summary>
        /// Wheel load cycle number for MELVENIX (see MELVENIX CP-0043 4.4.4.4, (PL)).
        /// </summary>
        public double WDirectionChanges { get { return _WDirectionChanges; } set { _WDirectionChanges = value; } }
        /// <summary>
        /// Both load types default to unidirectional, so a new instance never reports an unknown
        /// load direction until one is set.
        /// </summary>
        private LoadDescription _PLoadDescription = LoadDescription.Unidirectional; //Pinion load type
        /// <summary>
        /// Type of pinion load: unitary, bi-directionally or unknown.
        /// </summary>
        public LoadDescription PLoadDescription { get { return _PLoadDescription; } set { _PLoadDescription = value; } }
        private LoadDescription _WLoadDescription = LoadDescription.Unidirectional; //Wheel load type

        /// <summary>
        /// Type of wheel load: unitary, bi-directionally or unknown.
        /// </summary>
        public LoadDescription WLoadDescription { get { return _WLoadDescription; } set { _WLoadDescription = value; } }
        #region K_Hbeta

        /// <summary>
        /// These three settings are compared as exact strings in KHbetaBe. Any change to the
        /// wording, spelling or case of a value, including the existing "memeber" spelling,
        /// silently changes the factor that is returned.
        /// </summary>
        private string _contactPatternCheck = "Each gear set under full load";

        /// <summary>
        /// check system style
        /// </summary>
        public string ContactPatternCheck { get { return _contactPatternCheck; } set { _contactPatternCheck = value; } }
        private string _mountingCondition = "Both memebers cantilever mounted";

        /// <summary>
        /// installation and mounting style
        /// </summary>
        public string MountingCondition { get { return _mountingCondition; } set { _mountingCondition = value; } }
        private string _lengthwiseCurvatureFactorCase = "Straight and Zerol gears or spiral bevel gear with larger cutter radii (rc0 > Rm2)";

        /// <summary>
        /// K factor case
        /// </summary>
        public string LengthwiseCurvatureFactorCase { get { return _lengthwiseCurvatureFactorCase; } set { _lengthwiseCurvatureFactorCase = value; } }
        /// <summary>
        /// Factor for load distribution
        /// use for MELVENIX(ISO not use it)
        /// in ISO version, this value user seted directly and the name is K_HBK
        /// </summary>
        public double KHbetaBe
        {
            // The factor comes from a lookup on the contact pattern check and the mounting
            // condition. For example, a light test load with one member cantilever mounted gives
            // 1.1. A full load gives 1.0 whatever the mounting.
            get
            {
                // Zero is the fallback for any contact pattern or mounting string the lookup does
                // not match. Callers therefore get 0 rather than an exception and must treat 0 as
                // "not determined".
                double result = 0.0;
                if (_contactPatternCheck == "Each gear set under full load")
                {
                    result = 1.0;
                }
                else if (_contactPatternCheck == "Each gear set under light test load")
                {
                    // The switch has no default case, so an unmatched mounting string keeps the
                    // result at 0.
                    switch (_mountingCondition)
                    {
                        case "Neither memeber cantilever mounted":
                            result = 1.05;
                            break;
                        case "One memeber cantilever mounted":
                            result = 1.1;
                            break;
                        case "Both memebers cantilever mounted":
                            result = 1.25;
                            break;
                    }
                }
                else if (_contactPatternCheck == "Sample gear set and estimated for full load") //IQS ID : 60744
                {
                    // For the same mounting condition, a sample set estimated for full load gives
                    // a higher factor than a light test load, for example 1.5 against 1.25 when
                    // both members are cantilever mounted.
                    switch (_mountingCondition)
                    {
                        case "Neither memeber cantilever mounted":
                            result = 1.2;
                            break;
                        case "One memeber cantilever mounted":
                            result = 1.32;
                            break;
                        case "Both memebers cantilever mounted":
                            result = 1.5;
                            break;
                    }
                }
                return result;
            }
        }
        #endregion

        #region Rm2, Rc0

        //Load distribution factor
        private double _kf0;
        private double _rc0;
        private double _rm2;
        private int _z0;
        private bool _isFaceMilledGear;

        /// <summary>
        /// Factor for load distribution for spiral bevel gear pair.
        /// </summary>
        public double Kf0 { get { return _kf0; } set { _kf0 = value; } }
        /// <summary>
        /// Curvature radius of the cutter face of spiral bevel gear in MELVENIX CP-0043
        /// </summary>
        public double Rc0 { get { return _rc0; } set { _rc0 = value; } }
        /// <summary>
        /// Curvature radius of the spiral bevel gear pair blank external diameter in MELVENIX CP-0043
        /// </summary>
        public double Rm2 { get { return _rm2; } set { _rm2 = value; } }
        /// <summary>
        /// The number of gear teeth in MELVENIX CP-0043
        /// </summary>
        public int Z0 { get { return _z0; } set { _z0 = value; } }
        /// <summary>
        /// Indicates the spiral bevel gear is ground or face milled.
        /// </summary>
        public bool IsFaceMilledGear { get { return _isFaceMilledGear; } set { _isFaceMilledGear = value; } }
        #endregion

        #region speed resonance

        private double _nE1;
        /// <summary>
        /// Resonance speed of gear pair (Speed resonance pass band).
        /// </summary>
        public double ResonanceSpeed { get { return _nE1; } set { _nE1 = value; } }
        private double _mred;
        /// <summary>
        /// Reduced gear mass
        /// </summary>
        public double ReducedGearMass { get { return _mred; } set { _mred = value; } }
        private double _m1;
        /// <summary>
        /// Relative gear mass of the pinion
        /// </summary>
        public double RelativeGearMassPinion { get { return _m1; } set { _m1 = value; } }
        private double _m2;
        /// <summary>
        /// Relative gear mass of the wheel
        /// </summary>
        public double RelativeGearMassWheel { get { return _m2; } set { _m2 = value; } }
        /// <summary>
        /// This is the ISO 10300 default density. It is also the value that is restored whenever
        /// user-defined reduced mass is switched off.
        /// </summary>
        private const double DefaultDensity = 0.00000786; //default density of ISO10300
        private double _density = DefaultDensity;
        /// <summary>
        /// Material density
        /// </summary>
        public double MaterialDensity { get { return _density; } set { _density = value; } }
        private bool _userDefineReducedMassIso10300 = false;

        /// <summary>
        /// indicate user wants to define reduce mass
        /// </summary>
        public bool UserDefineReducedMassIso10300
        {
            get { return _userDefineReducedMassIso10300; }
            // Turning user definition off resets the density to the default, so a custom density
            // does not carry into the standard calculation. Turning it on leaves the current
            // density unchanged.
            set
            {
                if (value == false)
                    _density = DefaultDensity;
                _userDefineReducedMassIso10300 = value;
            }
        }
        private MassInfoIso _massInfoIso = MassInfoIso.NormalGearPairWithExternalTeeth;
        /// <summary>
        /// mass info ISO 10300
        /// </summary>
        public MassInfoIso MassInforIso
        {
            get { return _massInfoIso; }
            set { _massInfoIso = value; }
        }

        #endregion

        #region Inertia

        /// <summary>
        /// The inertia group below repeats the mesh geometry fields but is held separately from
        /// them, so inertia and mesh stiffness can use different gear body dimensions.
        /// </summary>
        private MassInfo _InertiaMassInfo;
        /// <summary>
        /// Mass info of the gear pair or mass edit or approximate mass
        /// </summary>
        public MassInfo InertiaMassInfo { get { return _InertiaMassInfo; } set { _InertiaMassInfo = value; } }
        private GearWeb _PInertiaGearWithWeb;
        /// <summary>
        /// Pinion gear with web or not
        /// </summary>
        public GearWeb PInertiaGearWithWeb { get { return _PInertiaGearWithWeb; } set { _PInertiaGearWithWeb = value; } }

        private GearWeb _WInertiaGearWithWeb;
        /// <summary>
        /// Wheel gear with mesh web or not
        /// </summary>
        public GearWeb WInertiaGearWithWeb { get { return _WInertiaGearWithWeb; } set { _WInertiaGearWithWeb = value; } }

        private double _PInertiaInsideDiameter;
        /// <summary>
        /// Pinion smaller diameter for inertia calculation (m)
        /// </summary>
        public double PInertiaInsideDiameter { get { return _PInertiaInsideDiameter; } set { _PInertiaInsideDiameter = value; } }

        private double _WInertiaInsideDiameter;
        /// <summary>
        /// Wheel hole diameter for inertia calculation (m) 
        /// </summary>
        public double WInertiaInsideDiameter { get { return _WInertiaInsideDiameter; } set { _WInertiaInsideDiameter = value; } }
        private double _PInertiaRimDiameter;

        /// <summary>
        /// Pinion outer diameter of ring gear for inertia calculation (m)
        /// </summary>
        public double PInertiaRimDiameter { get { return _PInertiaRimDiameter; } set { _PInertiaRimDiameter = value; } }
        /// <summary>
        /// Zero means no rim, the same convention as the mesh rim diameter.
        /// </summary>
        private double _WInertiaRimDiameter;

        /// <summary>
        /// Rim diameter for inertia calculation (m), set to zero for no rim
        /// </summary>
        public double WInertiaRimDiameter { get { return _WInertiaRimDiameter; } set { _WInertiaRimDiameter = value; } }
        private double _PInertiaWebThickness;

        /// <summary>
        /// Thickness of pinion spoke web for inertia calculation (m)
        /// </summary>
        public double PInertiaWebThickness { get { return _PInertiaWebThickness; } set { _PInertiaWebThickness = value; } }
        private double _WInertiaWebThickness;

        /// <summary>
        /// Web thickness for inertia calculation (m)
        /// </summary>
        public double WInertiaWebThickness { get { return _WInertiaWebThickness; } set { _WInertiaWebThickness = value; } }

        private double _PInertiaRimThickness;
        /// <summary>
        /// Rim thickness for inertia calculation (m)
        /// </summary>
        public double PInertiaRimThickness { get { return _PInertiaRimThickness; } set { _PInertiaRimThickness = value; } }
        private double _WInertiaRimThickness;
        /// <summary>
        /// Rim thickness for inertia calculation (m)
        /// </summary>
        public double WInertiaRimThickness { get { return _WInertiaRimThickness; } set { _WInertiaRimThickness = value; } }

        private double _CalculatedKv;
        /// <summary>
        /// Calculated result of Kv
        /// </summary>
        public double CalculatedKv { get { return _CalculatedKv; } set { _CalculatedKv = value; } }

        #endregion

        #region Approximate Mass

        private double _PMassOuterDiameter;
        /// <summary>
        /// Pinion outer diameter for inertia calculation (m)
        /// </summary>
        public double PMassOuterDiameter { get { return _PMassOuterDiameter; } set { _PMassOuterDiameter = value; } }
        private double _WMassOuterDiameter;
        /// <summary>
        /// Wheel outer diameter for inertia calculation (m)
        /// </summary>
        public double WMassOuterDiameter { get { return _WMassOuterDiameter; } set { _WMassOuterDiameter = value; } }
        private double _PMassInnerDiameter;
        /// <summary>
        /// Pinion inner diameter for inertia calculation (m)
        /// </summary>
        public double PMassInnerDiameter { get { return _PMassInnerDiameter; } set { _PMassInnerDiameter = value; } }
        private double _WMassInnerDiameter;
        /// <summary>
        /// Wheel inner diameter for inertia calculation (m)
        /// </summary>
        public double WMassInnerDiameter { get { return _WMassInnerDiameter; } set { _WMassInnerDiameter = value; } }

        private double _PMassWidth;
        /// <summary>
        /// Pinion gear rim width for inertia  (m)
        /// </summary>
        public double PMassWidth { get { return _PMassWidth; } set { _PMassWidth = value; } }

        private double _WMassWidth;
        /// <summary>
        /// Wheel gear rim width for inertia  (m)
        /// </summary>
        public double WMassWidth { get { return _WMassWidth; } set { _WMassWidth = value; } }
        private double _PMassInertia;
        /// <summary>
        /// Pinion gear inertia  (m)
        /// </summary>
        public double PMassInertia { get { return _PMassInertia; } set { _PMassInertia = value; } }

        private double _WMassInertia;
        /// <summary>
        /// Wheel gear inertia  (m)
        /// </summary>
        public double WMassInertia { get { return _WMassInertia; } set { _WMassInertia = value; } }
        /// <summary>
        /// These three speed coefficients are stored here only. This class neither derives them nor
        /// checks them.
        /// </summary>
        private double _1stOrderCS;
        /// <summary>
        /// 1st Order Coefficient of Speed
        /// </summary>
        public double FirstOrderCS { get { return _1stOrderCS; } set { _1stOrderCS = value; } }
        private double _2ndOrderCS;
        /// <summary>
        /// 2nd Order Coefficient of Speed
        /// </summary>
        public double SecondOrderCS { get { return _2ndOrderCS; } set { _2ndOrderCS = value; } }
        private double _3rdOrderCS;
        /// <summary>
        /// 3rd Order Coefficient of Speed
        /// </summary>
        public double ThirdOrderCS { get { return _3rdOrderCS; } set { _3rdOrderCS = value; } }
        private double _PMassApproxInertia;
        /// <summary>
        /// Pinion gear approximate inertia  (m)
        /// </summary>
        public double PMassApproxInertia { get { return _PMassApproxInertia; } set { _PMassApproxInertia = value; } }

        private double _WMassApproxInertia;
        /// <summary>
        /// Wheel gear approximate inertia  (m)
        /// </summary>
        public double WMassApproxInertia { get { return _WMassApproxInertia; } set { _WMassApproxInertia = value; } }
        #endregion
        /// <summary>
        /// The copy is shallow. Value fields and strings are duplicated, while any reference-typed
        /// members, such as enums held by reference, would be shared between the copies. The cast
        /// can never yield null because MemberwiseClone returns the same runtime type.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone() as CommonClassNoteData;
        }

    }
}
