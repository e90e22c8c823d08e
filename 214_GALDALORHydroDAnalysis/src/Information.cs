using System.ComponentModel;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.HydroD.Environment;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Read-only hydrostatic summary for one load case. It covers displacement, masses, equilibrium
    /// errors, flotation, the weak and strong axes, metacentres, and the centres of buoyancy and
    /// gravity.
    /// </summary>
    public class Information
    {
        private StabilityAnalysisLoadCaseResults StabilityAnalysisLoadCaseResults { get; set; }

        /// <summary>
        /// The result is stored as given, with no null check. It is the only state this view keeps.
        /// </summary>
        public Information(StabilityAnalysisLoadCaseResults result)
        {
            this.StabilityAnalysisLoadCaseResults = result;
        }

        /// <summary>
        /// Each property is left out of XML serialization and hidden from property grids. These
        /// figures are read from the analysis result, not from persisted input.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV")]
        public Volume? DisplacementVolume
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The "B" in the label sets this volume apart from DISPV. The same holds for the mass pair
        /// DISPM and DISPM B.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV B")]
        public Volume? BeamDisplacementVolume
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM")]
        public Mass? Displacement
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM B")]
        public Mass? BeamDisplacement
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// W is the total mass. It is listed next to the dry mass (M Dry) and the compartment
        /// content mass (M Wet).
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("W")]
        public Mass? TotalMass
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Dry")]
        public Mass? DryMass 
        { 
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Wet")]
        public Mass? CompartmentContentMass
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The equilibrium status is text, not a quantity, so unlike the other members it is a
        /// reference type that can be null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string EquilibriumStatus
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Mass? MassBalanceError
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Relative errors are plain doubles with no unit. They sit beside their absolute
        /// counterparts, such as MassBalanceError in mass and the alignment errors in length.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeMassBalanceError
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? XAlignmentError
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? YAlignmentError
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeXAlignmentError
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeYAlignmentError
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? EquilibriumWaterlineZ
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumHeel
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumTrim
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumFirstInterceptionAngle
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumSecondInterceptionAngle
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("WLA")]
        public Area? WaterlineArea
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF X")]
        public Length? CenterOfFlotationX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Y")]
        public Length? CenterOfFlotationY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Z")]
        public Length? CenterOfFlotationZ
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Weak and strong axes are reported as Vector3D, each with its own rotational stiffness
        /// and second moments of area. Both figures are given with and without the free surface
        /// correction.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? WeakAxis
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Rotational stiffness is a bare double, so its unit is not carried by the type. Callers
        /// must not treat it as a QuantityTypes value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double? WeakRotationalStiffness
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? WeakSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? WeakSecondMomentOfFlotationArea
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? StrongAxis
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? StrongRotationalStiffness
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongDryMetacentricHeight
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterZ
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongFreeSurfaceCorrection
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? StrongSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? StrongSecondMomentOfFlotationArea
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The rotation axis is given both as a vector and as azimuth and altitude angles. Only the
        /// azimuth has a label.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Azimuth")]
        public Angle? RotationAxisAzimuthAngle
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? RotationAxisAltitudeAngle
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? RotationAxis
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// GM, GM0 and KG use the same labels as the matching members of FloatingPosition. Change
        /// them in both classes together.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GM")]
        public Length? MetacentricHeight
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GM0")]
        public Length? DryMetacentricHeight
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterZ
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GMCORR")]
        public Length? FreeSurfaceCorrection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The attribute order differs from the other members, but the attributes are the same, so
        /// the behaviour does not change.
        /// </summary>
        [Description("COB X")]
        [Browsable(false)]
        [XmlIgnore]
        public Length? CenterOfBuoyancyX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Y")]
        public Length? CenterOfBuoyancyY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Z")]
        public Length? CenterOfBuoyancyZ
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The L, T and V centres of buoyancy are listed apart from the X, Y and Z centres. The
        /// same split is used for the centre of gravity.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COB L")]
        public Length? LongitudinalCenterOfBuoyancy
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB T")]
        public Length? TransverseCenterOfBuoyancy
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB V")]
        public Length? VerticalCenterOfBuoyancy
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// KB is the height of the centre of buoyancy above the keel. It pairs with KG below.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("KB")]
        public Length? KeelToCenterOfBuoyancy
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG X")]
        public Length? CenterOfGravityX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Y")]
        public Length? CenterOfGravityY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Z")]
        public Length? CenterOfGravityZ
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The dry centre of gravity is listed apart from the total COG, matching the split between
        /// dry mass and total mass.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry X")]
        public Length? DryCenterOfGravityX
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Y")]
        public Length? DryCenterOfGravityY
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Z")]
        public Length? DryCenterOfGravityZ
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG L")]
        public Length? LongitudinalCenterOfGravity
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG T")]
        public Length? TransverseCenterOfGravity
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG V")]
        public Length? VerticalCenterOfGravity
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("KG")]
        public Length? KeelToCenterOfGravity
        {
            get
            {
                return null;
            }
        }
    }
}
