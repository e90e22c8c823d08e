using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common.Puls
{
    #region global enumerations
    /// <summary>
    /// The first member is pinned to 0 and the rest follow in order. Inserting or reordering
    /// members changes the integers of every later member.
    /// </summary>
    public enum EnumStiffenerTypeConst
    {
        stAngle = 0, stT, stFlatbar, stUser,
        stBulb, stDoubleBulb
    };

    public enum EnumPrimStiffBound
    {
        psbContStiff, psbSnipStiff
    };

    public enum EnumSecStiffenerBoundary
    {
        ssbSnipedSt, ssbTrippingSt, ssbTrippingBr
    };

    public enum EnumMembraneBound
    {
        mbeIntegrated, mbeGirderTrans, mbeGirderLong
    };

    /// <summary>
    /// Selects the element kind. This class handles the U3 variant.
    /// </summary>
    public enum EnumElementType { elementS3, elementU3 };

    public enum EnumPressureCalcType
    {
        defaultCalc, membranePressure, bendingPressure
    };

    /// <summary>
    /// Rotational boundery condition at girder/primary members
    /// </summary>
    public enum PEnumRotationalBound
    {
        /// <summary>
        /// The integer value of each member is what the rotational support properties exchange with
        /// the rule engine. Reordering the members silently remaps stored or scripted boundary
        /// conditions.
        /// </summary>
        rbeSimplySupported, rbeClamped, rbeUserDefined, rbeCorrugated
    };

    /// <summary>
    /// Aluminium enables the use of SigUltPlate, HazRedFactor and HazPattern.
    /// </summary>
    public enum EnumMatType { matSteel, matAluminium };
    #endregion

    /// <summary>
    /// Implements class U3Element.
    /// </summary>
    [Serializable]
    [RuleInterfaceVisible("U3ElementInterface", "object", false, "U3Element")]
    public class U3Element
    {
        #region class counter variables
        /// <summary>
        /// Incremented by every constructor call and never decremented, so it counts all instances
        /// ever made, not live ones. It is a plain static field with no locking, so constructing
        /// elements on several threads at once can lose increments and hand out duplicate numbers.
        /// </summary>
        public static int NumInstances = 0;
        /// <summary>
        /// Stays -1 only until the constructor runs. Every constructed element then carries the
        /// counter value taken at its creation, starting at 1 for the first one.
        /// </summary>
        public int No = -1;
        #endregion

        /// <summary>
        /// Numbers the element from the shared counter and forces all four edges to simply
        /// supported. The field initialisers already give the same values, so these assignments
        /// only matter if those initialisers are changed.
        /// </summary>
        public U3Element()
        {
            // The counter must be incremented before it is copied. Otherwise the first element
            // would get 0 and two elements could share a number.
            NumInstances++;
            No = NumInstances;
            // Zero means the full buckling check runs. Setting LinearCalculation to non-zero
            // limits the run to a linear FE calculation.
            _LinearCalculation = 0;
            _RotationalSupportLeft = PEnumRotationalBound.rbeSimplySupported;
            _RotationalSupportRight = PEnumRotationalBound.rbeSimplySupported;
            _RotationalSupportLower = PEnumRotationalBound.rbeSimplySupported;
            _RotationalSupportUpper = PEnumRotationalBound.rbeSimplySupported;
        }        
                
        #region data variables and properties
        /// <summary>
        /// Identification integer for stiffener properties.
        /// </summary>
        private int _Id = 0;
        /// <summary>
        /// Plain stored value. Uniqueness is not enforced here. No gives the per-instance sequence
        /// number.
        /// </summary>
        [RuleInterfaceVisible("ID", "int", false, "ID")]
        public int ID    // property
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }        

        /// <summary>
        /// Name of the panel. No spaces allowed in the name.
        /// </summary>
        private string _panelName;
        /// <summary>
        /// Spaces are not rejected by the setter. Callers have to keep names space-free themselves.
        /// </summary>
        [RuleInterfaceVisible("PanelName", "string", false, "PanelName")]
        public string PanelName    // property
        {
            get
            {
                return _panelName;
            }
            set
            {
                _panelName = value;
            }
        }
        
        /// <summary>
        /// Identification integer to determine which loadcase the properties correspond to.
        /// </summary>
        private int _loadCaseID = 0;
        [RuleInterfaceVisible("LoadcaseID", "int", false, "LoadcaseID")]
        public int LoadcaseID    // property
        {
            get
            {
                return _loadCaseID;
            }
            set
            {
                _loadCaseID = value;
            }
        }                        
                
        /// <summary>
        /// Panel length in [mm].
        /// </summary>
        private double _PanelLength = 0;
        /// <summary>
        /// PlateLength and PlateWidth are in mm, to match the N/mm2 stresses. Mixing in metres
        /// would scale the results by factors of 1000.
        /// </summary>
        [RuleInterfaceVisible("PlateLength", "double", false, "")]
        public double PlateLength    // property
        {
            get
            {
                return _PanelLength;
            }
            set
            {
                _PanelLength = value;
            }
        }

        /// <summary>
        /// Panel width in [mm].
        /// </summary>
        private double _PanelWidth = 0;
        [RuleInterfaceVisible("PlateWidth", "double", false, "")]
        public double PlateWidth    // property
        {
            get
            {
                return _PanelWidth;
            }
            set
            {
                _PanelWidth = value;
            }
        }        

        /// <summary>
        /// Panelthickness in [mm].
        /// </summary>
        private double _PlateThickness = 0;
        [RuleInterfaceVisible("PlateThickness", "double", false, "")]
        public double PlateThickness    // property
        {
            get
            {
                return _PlateThickness;
            }
            set
            {
                _PlateThickness = value;
            }
        }            
        
        /// <summary>
        /// Modulus of elasticity in [N/mm2].
        /// </summary>
        private double _EModule = 0;
        /// <summary>
        /// It defaults to 0, so a missing assignment leaves the element with zero stiffness.
        /// </summary>
        [RuleInterfaceVisible("EModulus", "double", false, "")]
        public double EModulus    // property
        {
            get
            {
                return _EModule;
            }
            set
            {
                _EModule = value;
            }
        }        
        
        /// <summary>
        /// Poissons ratio, dimensionless.
        /// </summary>
        private double _PoissonsRatio = 0;
        [RuleInterfaceVisible("PoissonsRatio", "double", false, "")]
        public double PoissonsRatio    // property
        {
            get
            {
                return _PoissonsRatio;
            }
            set
            {
                _PoissonsRatio = value;
            }
        }        
        
        /// <summary>
        /// Yield stress in [N/mm2].
        /// </summary>
        private double _SigYieldPlate = 0;
        [RuleInterfaceVisible("YieldStressPlate", "double", false, "")]
        public double YieldStressPlate    // property
        {
            get
            {
                return _SigYieldPlate;
            }
            set
            {
                _SigYieldPlate = value;
            }
        }        

        /// <summary>
        /// Ultimate stress in [N/mm2]. Only used for Aluminium.
        /// </summary>
        private double _SigUltPlate = 0;
        /// <summary>
        /// Only meaningful when MatType is matAluminium. For steel it is left at 0.
        /// </summary>
        [RuleInterfaceVisible("SigUltPlate", "double", false, "")]
        public double SigUltPlate    // property
        {
            get
            {
                return _SigUltPlate;
            }
            set
            {
                _SigUltPlate = value;
            }
        }        

        /// <summary>
        /// Multiplicative factor reducing the yield stress/ultimate stress in HAZ/welding. Set to 1 if no reduction should be done. Only valid for Aluminium
        /// </summary>
        private double _HazRedFactor = 0;
        /// <summary>
        /// The default of 0 is not the neutral value. The caller must set 1 explicitly when no
        /// reduction is wanted, because 0 would multiply the strength away.
        /// </summary>
        [RuleInterfaceVisible("HazRedFactor", "double", false, "")]
        public double HazRedFactor    // property
        {
            get
            {
                return _HazRedFactor;
            }
            set
            {
                _HazRedFactor = value;
            }
        }

        /// <summary>
        /// Multiplicative factor accounting for the pattern of the Haz stress distribution.Set to 1 if no mitigation of the HAZ effect is accounted for.
        /// </summary>
        private double _HazPattern = 0;
        /// <summary>
        /// As with HazRedFactor, the field starts at 0, so 1 has to be set to mean no mitigation.
        /// </summary>
        [RuleInterfaceVisible("HazPattern", "double", false, "")]
        public double HazPattern    // property
        {
            get
            {
                return _HazPattern;
            }
            set
            {
                _HazPattern = value;
            }
        }        

        /// <summary>
        /// Valid values are matSteel and matAluminium. Denotes the material of the panel.
        /// </summary>
        private EnumMatType _MatType = EnumMatType.matSteel;
        [RuleInterfaceVisible("MatType", "EnumMatType", false, "")]
        public EnumMatType MatType    // property
        {
            get
            {
                return _MatType;
            }
            set
            {
                _MatType = value;
            }
        }        

        /// <summary>
        /// Sets rotational boundery conditions on the upper boundery
        /// </summary>
        PEnumRotationalBound _RotationalSupportUpper = PEnumRotationalBound.rbeSimplySupported;
        /// <summary>
        /// The rotational support properties expose the enum as an int for the rule engine. The
        /// setter casts without a range check, so an integer outside the enum is stored as is and
        /// returned unchanged by the getter.
        /// </summary>
        [RuleInterfaceVisible("RotationalSupportUpper", "int", false, "")]
        public int RotationalSupportUpper    // property
        {
            get
            {
                return (int)_RotationalSupportUpper;
            }
            set
            {
                // The value is not validated here. Values outside 0..3 are kept and passed on as
                // they are.
                _RotationalSupportUpper = (PEnumRotationalBound)value;
            }
        }        

        /// <summary>
        /// Sets rotational boundery conditions on the lower boundery
        /// </summary>
        PEnumRotationalBound _RotationalSupportLower = PEnumRotationalBound.rbeSimplySupported;
        [RuleInterfaceVisible("RotationalSupportLower", "int", false, "")]
        public int RotationalSupportLower    // property
        {
            get
            {
                return (int)_RotationalSupportLower;
            }
            set
            {
                _RotationalSupportLower = (PEnumRotationalBound)value;
            }
        }        

        /// <summary>
        /// Sets rotational boundery conditions on the right boundery(x-direction > 0)
        /// </summary>
        PEnumRotationalBound _RotationalSupportRight = PEnumRotationalBound.rbeSimplySupported;
        [RuleInterfaceVisible("RotationalSupportRight", "int", false, "")]
        public int RotationalSupportRight    // property
        {
            get
            {
                return (int)_RotationalSupportRight;
            }
            set
            {
                _RotationalSupportRight = (PEnumRotationalBound)value;
            }
        }        

        /// <summary>
        /// Sets rotational boundery conditions on the left boundery (x-direction = 0)
        /// </summary>
        private PEnumRotationalBound _RotationalSupportLeft = PEnumRotationalBound.rbeSimplySupported;
        [RuleInterfaceVisible("RotationalSupportLeft", "int", false, "")]
        public int RotationalSupportLeft    // property
        {
            get
            {
                return (int)_RotationalSupportLeft;
            }
            set
            {
                _RotationalSupportLeft = (PEnumRotationalBound)value;
            }
        }        

        /// <summary>
        /// If the boundry is stiffened by a girder (RotationalSupportLeft = rbeCorrugated), the rotational stiffness of this girder must be given for the left boundry. The stiffness must be given in [Nmm/rad].
        /// </summary>
        private double _RotationBoundLeft = 0;
        /// <summary>
        /// Read as a stiffness only when RotationalSupportLeft selects the corrugated/girder case.
        /// It stays 0 unless the caller sets it.
        /// </summary>
        [RuleInterfaceVisible("RotationalSupportLeftValue", "double", false, "")]
        public double RotationalSupportLeftValue    // property
        {
            get
            {
                return _RotationBoundLeft;
            }
            set
            {
                _RotationBoundLeft = value;
            }
        }        

        /// <summary>
        /// If the boundry is stiffened by a girder (RotationalSupportRight = rbeCorrugated), the rotational stiffness of this girder must be given for the right boundry. The stiffness must be given in [Nmm/rad].
        /// </summary>
        private double _RotationBoundRight = 0;
        [RuleInterfaceVisible("RotationalSupportRightValue", "double", false, "")]
        public double RotationalSupportRightValue    // property
        {
            get
            {
                return _RotationBoundRight;
            }
            set
            {
                _RotationBoundRight = value;
            }
        }        

        /// <summary>
        /// If the boundry is stiffened by a girder (RotationalSupportUpper = rbeCorrugated), the rotational stiffness of this girder must be given for the upper boundry. The stiffness must be given in [Nmm/rad].
        /// </summary>
        private double _RotationBoundUpper = 0;
        [RuleInterfaceVisible("RotationalSupportUpperValue", "double", false, "")]
        public double RotationalSupportUpperValue    // property
        {
            get
            {
                return _RotationBoundUpper;
            }
            set
            {
                _RotationBoundUpper = value;
            }
        }        

        /// <summary>
        /// If the boundry is stiffened by a girder (RotationalSupportLower = rbeCorrugated), the rotational stiffness of this girder must be given for the lower boundry. The stiffness must be given in [Nmm/rad].
        /// </summary>
        private double _RotationBoundLower = 0;
        [RuleInterfaceVisible("RotationalSupportLowerValue", "double", false, "")]
        public double RotationalSupportLowerValue    // property
        {
            get
            {
                return _RotationBoundLower;
            }
            set
            {
                _RotationBoundLower = value;
            }
        }        

        /// <summary>
        /// Main normal stress in plate, s11 in FEM analysis. Positive as tensile stress and negative as compression.
        /// </summary>
        private double _Sigma10 = 0;
        /// <summary>
        /// Field names do not follow the exposed names. _Sigma10 backs Sigma11, _Sigma10B backs
        /// Sigma12, _Sigma20 backs Sigma21 and _Sigma20B backs Sigma22. Keep this mapping when
        /// renaming.
        /// </summary>
        [RuleInterfaceVisible("Sigma11", "double", false, "")]
        public double Sigma11    // property
        {
            get
            {
                return _Sigma10;
            }
            set
            {
                _Sigma10 = value;
            }
        }        

        /// <summary>
        /// Transverse normal stress in plate, s12 in FEM analysis. Positive as tensile stress and negative as compression.
        /// </summary>
        private double _Sigma10B = 0;
        [RuleInterfaceVisible("Sigma12", "double", false, "")]
        public double Sigma12    // property
        {
            get
            {
                return _Sigma10B;
            }
            set
            {
                _Sigma10B = value;
            }
        }        

        /// <summary>
        /// Main normal stress in plate, s21 in FEM analysis. Positive as tensile stress and negative as compression.
        /// </summary>
        private double _Sigma20 = 0;
        [RuleInterfaceVisible("Sigma21", "double", false, "")]
        public double Sigma21    // property
        {
            get
            {
                return _Sigma20;
            }
            set
            {
                _Sigma20 = value;
            }
        }        

        /// <summary>
        /// Transverse normal stress in plate, s22 in FEM analysis. Positive as tensile stress and negative as compression.
        /// </summary>
        private double _Sigma20B = 0;
        [RuleInterfaceVisible("Sigma22", "double", false, "")]
        public double Sigma22    // property
        {
            get
            {
                return _Sigma20B;
            }
            set
            {
                _Sigma20B = value;
            }
        }        

        /// <summary>
        /// Shear stress in plate, t12 in FEM analysis. Positive and negative as per the coordinate system of the local panel model.
        /// </summary>
        private double _Tau120 = 0;        
        [RuleInterfaceVisible("Tau12", "double", false, "")]
        public double Tau12    // property
        {
            get
            {
                return _Tau120;
            }
            set
            {
                _Tau120 = value;
            }
        }        

        /// <summary>
        /// Pressure, normal to plate, in [N/mm2]. Positive pressure acting towards plate.
        /// </summary>
        private double _Pressure = 0;
        /// <summary>
        /// Units are N/mm2, not kPa. For example, 0.1 N/mm2 equals 100 kPa, or about 10 m of water
        /// head.
        /// </summary>
        [RuleInterfaceVisible("Pressure", "double", false, "")]
        public double Pressure    // property
        {
            get
            {
                return _Pressure;
            }
            set
            {
                _Pressure = value;
            }
        }

        private int _PurePressure = 0;
        /// <summary>
        /// Stored and exposed as an int flag. No meaning is attached to it within this class.
        /// </summary>
        [RuleInterfaceVisible("PurePressure", "int", false, "")]
        public int PurePressure    // property
        {
            get
            {
                return _PurePressure;
            }
            set
            {
                _PurePressure = value;
            }
        }        

        /// <summary>
        /// Determines boundry conditions in plane (SLS. BSAuto only)
        /// </summary>
        private EnumMembraneBound _MembraneBound = EnumMembraneBound.mbeIntegrated;
        /// <summary>
        /// Exposed as the int value of EnumMembraneBound: 0 integrated, 1 transverse girder, 2
        /// longitudinal girder. Other integers are cast through unchecked.
        /// </summary>
        [RuleInterfaceVisible("InPlaneSupport", "int", false, "")]
        public int InPlaneSupport    // property
        {
            get
            {
                return (int)_MembraneBound;
            }
            set
            {
                _MembraneBound = (EnumMembraneBound)value;
            }
        }        

        /// <summary>
        /// If set to non-zero meaning user defined imperfections, PULS will apply imperfection magnitudes given in ImperfectionPlate for plate.
        /// </summary>
        private int _UserImperfections = 0;
        /// <summary>
        /// Any non-zero value turns user imperfections on. ImperfectionPlate is read only in that
        /// case.
        /// </summary>
        [RuleInterfaceVisible("UserImperfections", "int", false, "")]
        public int UserImperfections    // property
        {
            get
            {
                return _UserImperfections;
            }
            set
            {
                _UserImperfections = value;
            }
        }        

        /// <summary>
        /// User defined imperfection magnitude for plate. Only valid if UserImperfections is set to non-zero value. 
        /// If this is set to 0 and UserImperfection is nonzero, PULS will automatically find imperfection magnitudes based on the applied thickness type.
        /// </summary>
        private double _ImperfectionPlate = 0;
        /// <summary>
        /// A value of 0 with UserImperfections on still falls back to automatic imperfection
        /// magnitudes, so 0 cannot be used to request a perfect plate.
        /// </summary>
        [RuleInterfaceVisible("ImperfectionPlate", "double", false, "")]
        public double ImperfectionPlate    // property
        {
            get
            {
                return _ImperfectionPlate;
            }
            set
            {
                _ImperfectionPlate = value;
            }
        }        

        /// <summary>
        /// [Out] The main normal stress in the plate, based on the bending theory utilizing the Levy-solution (strength in SLS)
        /// </summary>
        private double _UCSigma11 = 0;
        /// <summary>
        /// Result fields from here on are written back after the calculation. They hold 0 until
        /// then, so a 0 cannot be told apart from an element that has not been calculated.
        /// </summary>
        [RuleInterfaceVisible("UCSigma11", "double", false, "")]
        public double UCSigma11    // property
        {
            get
            {
                return _UCSigma11;
            }
            set
            {
                _UCSigma11 = value;
            }
        }        

        /// <summary>
        /// [Out] The transverse normal stress in the plate, based on the bending theory utilizing the Levy-solution (strength in SLS)
        /// </summary>
        private double _UCSigma12 = 0;
        [RuleInterfaceVisible("UCSigma12", "double", false, "")]
        public double UCSigma12    // property
        {
            get
            {
                return _UCSigma12;
            }
            set
            {
                _UCSigma12 = value;
            }
        }        

        /// <summary>
        /// [Out] The main normal stress in the stiffener, based on the bending theory utilizing the Levy-solution (strength in SLS)
        /// </summary>
        private double _UCSigma21 = 0;
        [RuleInterfaceVisible("UCSigma21", "double", false, "")]
        public double UCSigma21    // property
        {
            get
            {
                return _UCSigma21;
            }
            set
            {
                _UCSigma21 = value;
            }
        }        

        /// <summary>
        /// [Out] The transverse normal stress in the stiffener, based on the bending theory utilizing the Levy-solution (strength in SLS)
        /// </summary>
        private double _UCSigma22 = 0;
        [RuleInterfaceVisible("UCSigma22", "double", false, "")]
        public double UCSigma22    // property
        {
            get
            {
                return _UCSigma22;
            }
            set
            {
                _UCSigma22 = value;
            }
        }        

        /// <summary>
        /// [Out] The shear stress in the plate according to the bending theory utilizing the Levy-solution
        /// </summary>
        private double _UCTau12 = 0;
        [RuleInterfaceVisible("UCTau12", "double", false, "")]
        public double UCTau12    // property
        {
            get
            {
                return _UCTau12;
            }
            set
            {
                _UCTau12 = value;
            }
        }        

        /// <summary>
        /// [Out] Usage factor based on the buckling strength partial panel ultimate capacity formulation modified in the presence of lateral pressure. Calculated according to MELVENIX CN30.1
        /// </summary>
        private double _UCUsageFactor = 0;
        /// <summary>
        /// Compare this against AllowableUsageUC. The panel passes while the usage is at or below
        /// the allowable value, for example 0.85 against 1.0.
        /// </summary>
        [RuleInterfaceVisible("UCUsageFactor", "double", false, "")]
        public double UCUsageFactor    // property
        {
            get
            {
                return _UCUsageFactor;
            }
            set
            {
                _UCUsageFactor = value;
            }
        }        
        
        /// <summary>
        /// [Out] The allowable usage factor for the plate panel based on MELVENIX ST-0102 Offshore Standard (ULS)
        /// </summary>
        private double _AllowableUsageUC = 0;
        [RuleInterfaceVisible("AllowableUsageUC", "double", false, "")]
        public double AllowableUsageUC    // property
        {
            get
            {
                return _AllowableUsageUC;
            }
            set
            {
                _AllowableUsageUC = value;
            }
        }        

        /// <summary>
        /// [Out] The main normal stress in the plate, based on BUCKLING-FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _BSSigma11 = 0;
        [RuleInterfaceVisible("BSSigma11", "double", false, "")]
        public double BSSigma11    // property
        {
            get
            {
                return _BSSigma11;
            }
            set
            {
                _BSSigma11 = value;
            }
        }        

        /// <summary>
        /// [Out] The transverse normal stress in the plate, based on BUCKLING-FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _BSSigma12 = 0;
        [RuleInterfaceVisible("BSSigma12", "double", false, "")]
        public double BSSigma12    // property
        {
            get
            {
                return _BSSigma12;
            }
            set
            {
                _BSSigma12 = value;
            }
        }        

        /// <summary>
        /// [Out] The main normal stress in the plate, based on BUCKLING-FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _BSSigma21 = 0;
        [RuleInterfaceVisible("BSSigma21", "double", false, "")]
        public double BSSigma21    // property
        {
            get
            {
                return _BSSigma21;
            }
            set
            {
                _BSSigma21 = value;
            }
        }        

        /// <summary>
        /// [Out] The transverse normal stress in the plate, based on BUCKLING-FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _BSSigma22 = 0;
        [RuleInterfaceVisible("BSSigma22", "double", false, "")]
        public double BSSigma22    // property
        {
            get
            {
                return _BSSigma22;
            }
            set
            {
                _BSSigma22 = value;
            }
        }        

        /// <summary>
        /// [Out] The shear stress in the plate, based on BUCKLING-FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _BSTau12 = 0;
        [RuleInterfaceVisible("BSTau12", "double", false, "")]
        public double BSTau12    // property
        {
            get
            {
                return _BSTau12;
            }
            set
            {
                _BSTau12 = value;
            }
        }        

        /// <summary>
        /// [Out] The usage factor of the panel based on BUCKLING-FEM (strength in ULS)
        /// </summary>
        private double _BSUsageFactor = 0;
        /// <summary>
        /// Paired with AllowableUsageBS in the same way as the UC usage pair.
        /// </summary>
        [RuleInterfaceVisible("BSUsageFactor", "double", false, "")]
        public double BSUsageFactor    // property
        {
            get
            {
                return _BSUsageFactor;
            }
            set
            {
                _BSUsageFactor = value;
            }
        }        

        /// <summary>
        /// [Out] The allowable usage factor for the plate panel based on MELVENIX ST-0102 Offshore Standard (ULS)
        /// </summary>
        private double _AllowableUsageBS = 0;
        [RuleInterfaceVisible("AllowableUsageBS", "double", false, "")]
        public double AllowableUsageBS    // property
        {
            get
            {
                return _AllowableUsageBS;
            }
            set
            {
                _AllowableUsageBS = value;
            }
        }        

        /// <summary>
        /// [Out] Return values should be Disabled, Enabled or Unkown. If slendernessReqOK returns Disabled, min slenderness requirement does not apply. The Met and Not Met values are calculated regardless of activity. 
        /// </summary>
        private PEnumStatus _slendernessReqOK;
        /// <summary>
        /// Exposed as the int value of PEnumStatus. The backing field has no initialiser, so it
        /// starts as the enum member with value 0.
        /// </summary>
        [RuleInterfaceVisible("SlendernessReqOK", "int", false, "")]
        public int SlendernessReqOK    // property
        {
            get
            {
                return (int)_slendernessReqOK;
            }
            set
            {
                _slendernessReqOK = (PEnumStatus)value;
            }
        }

        /// <summary>
        /// [Out] Minimum slenderness requiremens for girders
        /// </summary>
        private double _slendernessReq;
        /// <summary>
        /// No initialiser. It starts at the default 0.0, the same as the explicitly initialised
        /// result fields.
        /// </summary>
        [RuleInterfaceVisible("SlendernessReq", "double", false, "")]
        public double SlendernessReq    // property
        {
            get
            {
                return _slendernessReq;
            }
            set
            {
                _slendernessReq = value;
            }
        }        

        /// <summary>
        /// [Out] Actual slenderness ratio
        /// </summary>
        private double _slendernessActual = 0;
        [RuleInterfaceVisible("SlendernessActual", "double", false, "")]
        public double SlendernessActual    // property
        {
            get
            {
                return _slendernessActual;
            }
            set
            {
                _slendernessActual = value;
            }
        }                        

        /// <summary>
        /// [Out] Return values should be Disabled, Enabled or Unkown. If slendernessReqOK returns Disabled, aspect ratio requirement does not apply. The Met and Not Met values are calculated regardless of activity. 
        /// </summary>
        private PEnumStatus _aspectRatioReqOK;
        /// <summary>
        /// Same status convention as SlendernessReqOK, with the int cast through PEnumStatus and
        /// not checked.
        /// </summary>
        [RuleInterfaceVisible("AspectRatioReqOK", "int", false, "")]
        public int AspectRatioReqOK    // property
        {
            get
            {
                return (int)_aspectRatioReqOK;
            }
            set
            {
                _aspectRatioReqOK = (PEnumStatus)value;
            }
        }        

        /// <summary>
        /// [Out] Required aspect ratio for panels
        /// </summary>
        private double _aspectRatioReq = 0;
        [RuleInterfaceVisible("AspectRatioReq", "double", false, "")]
        public double AspectRatioReq    // property
        {
            get
            {
                return _aspectRatioReq;
            }
            set
            {
                _aspectRatioReq = value;
            }
        }        

        /// <summary>
        /// [Out] Aspect ratio actual in analysis
        /// </summary>
        private double _aspectRatioActual = 0;
        /// <summary>
        /// Compare with AspectRatioReq. PlateLength 3000 mm over PlateWidth 750 mm gives 4.0, if
        /// the ratio is taken as length over width.
        /// </summary>
        [RuleInterfaceVisible("AspectRatioActual", "double", false, "")]
        public double AspectRatioActual    // property
        {
            get
            {
                return _aspectRatioActual;
            }
            set
            {
                _aspectRatioActual = value;
            }
        }                

        /// <summary>
        /// [Out] Index providing updated information regarding panel errors.
        /// </summary>
        private int _errorCode = 0;
        /// <summary>
        /// Zero is both the initial value and the no-error value, so it does not show whether a
        /// calculation ran.
        /// </summary>
        [RuleInterfaceVisible("ErrorCode", "int", false, "")]
        public int ErrorCode    // property
        {
            get
            {
                return _errorCode;
            }
            set
            {
                _errorCode = value;
            }
        }        

        /// <summary>
        /// [Out] Index providing updated information regarding panel warnings.        
        /// </summary>
        private int _warningCode = 0;
        [RuleInterfaceVisible("WarningCode", "int", false, "")]
        public int WarningCode    // property
        {
            get
            {
                return _warningCode;
            }
            set
            {
                _warningCode = value;
            }
        }        

        /// <summary>
        /// If non-zero, PULS will skip buckling checks and perform a linear FE-calculation only
        /// </summary>
        private int _LinearCalculation = 0;
        /// <summary>
        /// Any non-zero value turns off the buckling checks, leaving the buckling result fields
        /// unset.
        /// </summary>
        [RuleInterfaceVisible("LinearCalculation", "int", false, "")]
        public int LinearCalculation    // property
        {
            get
            {
                return _LinearCalculation;
            }
            set
            {
                _LinearCalculation = value;
            }
        }                        

        /// <summary>
        /// Factor indicating local buckling capacity of plate in LEB
        /// </summary>
        private double _LocalEigenvalue = 0;
        [RuleInterfaceVisible("LocalEigenvalue", "double", false, "")]
        public double LocalEigenvalue    // property
        {
            get
            {
                return _LocalEigenvalue;
            }
            set
            {
                _LocalEigenvalue = value;
            }
        }        

        /// <summary>
        /// The main normal stress in the plate, based on Linear elastic buckling - FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _LEBSigma11 = 0;
        [RuleInterfaceVisible("LEBSigma11", "double", false, "")]
        public double LEBSigma11    // property
        {
            get
            {
                return _LEBSigma11;
            }
            set
            {
                _LEBSigma11 = value;
            }
        }        

        /// <summary>
        /// The transverse normal stress in the plate, based on Linear elastic buckling - FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _LEBSigma12 = 0;
        [RuleInterfaceVisible("LEBSigma12", "double", false, "")]
        public double LEBSigma12    // property
        {
            get
            {
                return _LEBSigma12;
            }
            set
            {
                _LEBSigma12 = value;
            }
        }        

        /// <summary>
        /// The main normal stress in the plate, based on Linear elastic buckling - FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _LEBSigma21 = 0;
        [RuleInterfaceVisible("LEBSigma21", "double", false, "")]
        public double LEBSigma21    // property
        {
            get
            {
                return _LEBSigma21;
            }
            set
            {
                _LEBSigma21 = value;
            }
        }        

        /// <summary>
        /// The transverse normal stress in the plate, based on Linear elastic buckling - FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _LEBSigma22 = 0;
        [RuleInterfaceVisible("LEBSigma22", "double", false, "")]
        public double LEBSigma22    // property
        {
            get
            {
                return _LEBSigma22;
            }
            set
            {
                _LEBSigma22 = value;
            }
        }        

        /// <summary>
        /// The shear stress in the plate, based on Linear elastic buckling - FEM, individual buckling of plate and one stiffener including lateral pressure effects (strength in ULS)
        /// </summary>
        private double _LEBTau12 = 0;
        [RuleInterfaceVisible("LEBTau12", "double", false, "")]
        public double LEBTau12    // property
        {
            get
            {
                return _LEBTau12;
            }
            set
            {
                _LEBTau12 = value;
            }
        }        

        /// <summary>
        /// [Out] Flag used to re-evaluate panels in the same task. If loadcases is present in the PULS calculation, that loadcase should be named “Pressure recalculation for membrane stresses” and assigned an ID = 999.
        /// </summary>
        private int _reRunFlag = 0;
        /// <summary>
        /// Marks the element for another pass within the same task. The associated loadcase is
        /// identified by ID 999, so LoadcaseID 999 should not be used for ordinary loadcases.
        /// </summary>
        [RuleInterfaceVisible("ReRunFlag", "int", false, "ReRunFlag")]
        public int ReRunFlag    // property
        {
            get
            {
                return _reRunFlag;
            }
            set
            {
                _reRunFlag = value;
            }
        }        
        #endregion
    }

    /// <summary>
    /// A named list type so that a collection of elements can be passed to the rule engine and
    /// serialised as one object. It adds no members of its own.
    /// </summary>
    public class ListU3Element : List<U3Element>
    {
    }
}
