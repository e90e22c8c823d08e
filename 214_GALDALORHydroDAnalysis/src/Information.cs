/*
 * Presents the results of one stability load case as a flat set of read-only properties, each
 * forwarding to the same-named member of the results object handed to the constructor. Nothing is
 * cached or computed here: every get reads the source at that moment, so two reads can differ if
 * the source changes between them. The instance holds only that one reference, so a null
 * constructor argument makes every getter throw NullReferenceException. All properties are
 * excluded from XML serialization and hidden from property grids, and many carry a short
 * Description label for display.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.HydroD.Environment;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class Information
    {
        /// <summary>
        /// The single source of every value below; it is private and assigned only in the
        /// constructor, so callers cannot replace it afterwards.
        /// </summary>
        private StabilityAnalysisLoadCaseResults StabilityAnalysisLoadCaseResults { get; set; }

        /// <summary>
        /// Keeps the reference as given with no null check, so a bad argument surfaces only later,
        /// at the first property read.
        /// </summary>
        public Information(StabilityAnalysisLoadCaseResults result)
        {
            this.StabilityAnalysisLoadCaseResults = result;
        }

        /// <summary>
        /// Volume and mass come in pairs: DisplacementVolume and Displacement each have a Beam
        /// counterpart whose Description adds a ' B' suffix, and every one is returned exactly as
        /// the source holds it, null included.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV")]
        public Volume? DisplacementVolume
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DisplacementVolume;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV B")]
        public Volume? BeamDisplacementVolume
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.BeamDisplacementVolume;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM")]
        public Mass? Displacement
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.Displacement;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM B")]
        public Mass? BeamDisplacement
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.BeamDisplacement;
            }
        }

        /// <summary>
        /// TotalMass, DryMass and CompartmentContentMass are exposed separately; this class does
        /// not check that the dry and wet parts add up to the total, and MassBalanceError below is
        /// read from the source, not derived here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("W")]
        public Mass? TotalMass
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.TotalMass;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Dry")]
        public Mass? DryMass 
        { 
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DryMass;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Wet")]
        public Mass? CompartmentContentMass
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CompartmentContentMass;
            }
        }

        /// <summary>
        /// EquilibriumStatus is a plain string rather than a quantity type and is passed through
        /// unchanged; any meaning of its text is defined by the source, not here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string EquilibriumStatus
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumStatus;
            }
        }

        /// <summary>
        /// Absolute errors use unit-carrying types (Mass?, Length?) while the matching Relative
        /// properties are bare double? values; do not mix the two, since the relative ones carry no
        /// unit to convert.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Mass? MassBalanceError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.MassBalanceError;
            }
        }

        /// <summary>
        /// A dimensionless double?; nothing here scales it, so whether it is a fraction or a
        /// percentage is set by the source.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeMassBalanceError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RelativeMassBalanceError;
            }
        }

        /// <summary>
        /// X and Y alignment errors are reported as lengths, each with a relative double? twin
        /// further down; all four are independent reads of the source.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? XAlignmentError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.XAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? YAlignmentError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.YAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeXAlignmentError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RelativeXAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? RelativeYAlignmentError
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RelativeYAlignmentError;
            }
        }

        /// <summary>
        /// The equilibrium group (waterline height, heel, trim and the two interception angles)
        /// mixes Length? and Angle? types; the angles keep their own unit type, so converting them
        /// to degrees or radians is left to the caller.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? EquilibriumWaterlineZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumWaterlineZ;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumHeel
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumHeel;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumTrim
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumTrim;
            }
        }

        /// <summary>
        /// First and second interception angles are separate nullable reads, and this class imposes
        /// no order between them.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumFirstInterceptionAngle
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumFirstInterceptionAngle;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? EquilibriumSecondInterceptionAngle
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.EquilibriumSecondInterceptionAngle;
            }
        }

        /// <summary>
        /// WaterlineArea and the three CenterOfFlotation coordinates share the 'WLA' and 'COF'
        /// labelling; the coordinates are kept as three separate Length? values rather than a
        /// Vector3D, unlike the axis properties below.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("WLA")]
        public Area? WaterlineArea
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.WaterlineArea;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF X")]
        public Length? CenterOfFlotationX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfFlotationX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Y")]
        public Length? CenterOfFlotationY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfFlotationY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Z")]
        public Length? CenterOfFlotationZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfFlotationZ;
            }
        }

        /// <summary>
        /// The weak set pairs a direction (Vector3D?), a stiffness given as a bare double? with no
        /// unit type, and two second moments of area; the strong set that follows mirrors it and
        /// adds its own dry metacentric height, metacentre coordinates and free surface correction.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? WeakAxis
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.WeakAxis;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? WeakRotationalStiffness
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.WeakRotationalStiffness;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? WeakSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.WeakSecondMomentOfAreaWithFreeSurfaceCorrection;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? WeakSecondMomentOfFlotationArea
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.WeakSecondMomentOfFlotationArea;
            }
        }

        /// <summary>
        /// The strong-set values are read independently from the weak ones, so nothing in this
        /// class ties the two axes or their stiffnesses to each other.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? StrongAxis
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongAxis;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double? StrongRotationalStiffness
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongRotationalStiffness;
            }
        }

        /// <summary>
        /// The strong set carries its own dry metacentric height, metacentre X/Y/Z and free surface
        /// correction, separate from the unprefixed metacentric group further down; use the
        /// prefixed or the unprefixed members consistently within one calculation.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongDryMetacentricHeight
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongDryMetacentricHeight;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongMetacenterX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongMetacenterY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongMetacenterZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongMetacenterZ;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? StrongFreeSurfaceCorrection
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongFreeSurfaceCorrection;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? StrongSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongSecondMomentOfAreaWithFreeSurfaceCorrection;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SecondMomentOfArea? StrongSecondMomentOfFlotationArea
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.StrongSecondMomentOfFlotationArea;
            }
        }

        /// <summary>
        /// The rotation axis is available both as two angles (azimuth and altitude) and as a
        /// Vector3D?; all three come straight from the source and are not reconciled with each
        /// other here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Azimuth")]
        public Angle? RotationAxisAzimuthAngle
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RotationAxisAzimuthAngle;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Angle? RotationAxisAltitudeAngle
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RotationAxisAltitudeAngle;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Vector3D? RotationAxis
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.RotationAxis;
            }
        }

        /// <summary>
        /// MetacentricHeight ('GM') and DryMetacentricHeight ('GM0') use the same Description
        /// labels as the null-returning properties of FloatingPosition, so a label alone does not
        /// tell which class a value came from.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GM")]
        public Length? MetacentricHeight
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.MetacentricHeight;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GM0")]
        public Length? DryMetacentricHeight
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DryMetacentricHeight;
            }
        }

        /// <summary>
        /// Metacentre coordinates are separate Length? values, each nullable on its own, so one
        /// axis can be present while another is null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.MetacenterX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.MetacenterY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? MetacenterZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.MetacenterZ;
            }
        }

        /// <summary>
        /// The correction is passed through as reported; it is not applied to any other value in
        /// this class.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GMCORR")]
        public Length? FreeSurfaceCorrection
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.FreeSurfaceCorrection;
            }
        }

        /// <summary>
        /// Centre of buoyancy appears as X/Y/Z ('COB X/Y/Z'), again as
        /// longitudinal/transverse/vertical ('COB L/T/V'), and as KeelToCenterOfBuoyancy ('KB');
        /// these are independent reads and this class does not convert between the sets.
        /// </summary>
        [Description("COB X")]
        [Browsable(false)]
        [XmlIgnore]
        public Length? CenterOfBuoyancyX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfBuoyancyX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Y")]
        public Length? CenterOfBuoyancyY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfBuoyancyY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Z")]
        public Length? CenterOfBuoyancyZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfBuoyancyZ;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB L")]
        public Length? LongitudinalCenterOfBuoyancy
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.LongitudinalCenterOfBuoyancy;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB T")]
        public Length? TransverseCenterOfBuoyancy
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.TransverseCenterOfBuoyancy;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB V")]
        public Length? VerticalCenterOfBuoyancy
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.VerticalCenterOfBuoyancy;
            }
        }

        /// <summary>
        /// KB is read directly from the source rather than derived from VerticalCenterOfBuoyancy or
        /// CenterOfBuoyancyZ.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("KB")]
        public Length? KeelToCenterOfBuoyancy
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.KeelToCenterOfBuoyancy;
            }
        }

        /// <summary>
        /// Centre of gravity follows the same layout as buoyancy, with an extra Dry X/Y/Z set; dry
        /// and total values are separate source members and are not combined here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG X")]
        public Length? CenterOfGravityX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfGravityX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Y")]
        public Length? CenterOfGravityY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfGravityY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Z")]
        public Length? CenterOfGravityZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.CenterOfGravityZ;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry X")]
        public Length? DryCenterOfGravityX
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DryCenterOfGravityX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Y")]
        public Length? DryCenterOfGravityY
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DryCenterOfGravityY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Z")]
        public Length? DryCenterOfGravityZ
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.DryCenterOfGravityZ;
            }
        }

        /// <summary>
        /// The L/T/V centre-of-gravity values are a second, independent view alongside X/Y/Z, read
        /// from their own source members.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG L")]
        public Length? LongitudinalCenterOfGravity
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.LongitudinalCenterOfGravity;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG T")]
        public Length? TransverseCenterOfGravity
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.TransverseCenterOfGravity;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG V")]
        public Length? VerticalCenterOfGravity
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.VerticalCenterOfGravity;
            }
        }

        /// <summary>
        /// KeelToCenterOfGravity ('KG') is the last pass-through; like the rest, it returns null
        /// whenever the source member does.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("KG")]
        public Length? KeelToCenterOfGravity
        {
            get
            {
                return this.StabilityAnalysisLoadCaseResults.KeelToCenterOfGravity;
            }
        }
    }
}
