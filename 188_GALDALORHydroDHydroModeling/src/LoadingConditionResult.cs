/*
 * Exposes the hydrostatic and mass figures of one loading condition as a flat set of read-only
 * properties, each passing through to the LoadingCondition given to the constructor. Nothing is
 * computed or cached here: every getter reads the wrapped object again, so values reflect its
 * state at the moment of the call. Each composite 3D position is also split into nullable X, Y and
 * Z properties, giving one scalar per property for consumers that enumerate properties. Every
 * property is kept out of XML serialization and property grids, and most carry a short Description
 * label such as "KB" or "GM" naming the quantity.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Sesam.Commons.ConceptCore;
    using QuantityTypes;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// A view bound to a single loading condition; there are no setters, so changing a result means
    /// changing the wrapped LoadingCondition itself.
    /// </summary>
    public class LoadingConditionResult
    {
        /// <summary>
        /// Stores the reference without any check; a null argument still constructs, but every
        /// getter then throws NullReferenceException on first use because each one dereferences the
        /// stored condition.
        /// </summary>
        public LoadingConditionResult(LoadingCondition loadingCondition)
        {
            this.LoadingCondition = loadingCondition;
        }

        /// <summary>
        /// Every property below repeats this attribute set: XmlIgnore keeps XmlSerializer from
        /// writing it, Browsable(false) hides it from designers and property grids, and Description
        /// holds the short label for the quantity.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV")]
        public Volume? DisplacementVolume
        {
            get
            {
                // A null from the condition passes through unchanged, so a missing displacement
                // volume appears as null rather than as zero.
                return this.LoadingCondition.DisplacementVolume;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM")]
        public Mass? Displacement
        {
            get
            {
                return this.LoadingCondition.Displacement;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPV B")]
        public Volume? BeamDisplacementVolume
        {
            get
            {
                // The beam figures are read from their own members of the condition; they are not
                // derived here from the displacement values above.
                return this.LoadingCondition.BeamDisplacementVolume;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("DISPM B")]
        public Mass? BeamDisplacement
        {
            get
            {
                return this.LoadingCondition.BeamDisplacement;
            }
        }

        /// <summary>
        /// This composite position carries IgnoreInDataSource while its X, Y and Z parts below do
        /// not; every Position3D? property in this class follows the same pairing.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COB")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? CenterOfBuoyancy
        {
            get
            {
                return this.LoadingCondition.CenterOfBuoyancy;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB X")]
        public Length? CenterOfBuoyancyX
        {
            get 
            { 
                // Reading the position once into a local means one call to the condition per
                // access, and the HasValue test and the .Value read see the same value. For a
                // centre of buoyancy at (50 m, 0 m, 8 m) this returns 50 m; with no position it
                // returns null instead of letting .Value throw.
                var cob = CenterOfBuoyancy;
                return cob.HasValue ? cob.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Y")]
        public Length? CenterOfBuoyancyY
        {
            get 
            { 
                // Same single read as the X component; only the coordinate picked differs.
                var cob = CenterOfBuoyancy;
                return cob.HasValue ? cob.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB Z")]
        public Length? CenterOfBuoyancyZ
        {
            get 
            { 
                // Returns the vertical coordinate of the same snapshot, or null when the condition
                // has no centre of buoyancy.
                var cob = CenterOfBuoyancy;
                return cob.HasValue ? cob.Value.Z : null; 
            }
        }

        /// <summary>
        /// These components read the DryCenterOfGravity property declared further down; declaration
        /// order within the class has no effect on this.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry X")]
        public Length? DryCenterOfGravityX
        {
            get 
            { 
                // A missing dry centre of gravity makes all three dry components null together,
                // since each tests the same nullable position.
                var cog = DryCenterOfGravity;
                return cog.HasValue ? cog.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Y")]
        public Length? DryCenterOfGravityY
        {
            get 
            { 
                var cog = DryCenterOfGravity;
                return cog.HasValue ? cog.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry Z")]
        public Length? DryCenterOfGravityZ
        {
            get 
            { 
                var cog = DryCenterOfGravity;
                return cog.HasValue ? cog.Value.Z : null; 
            }
        }

        /// <summary>
        /// Radii of gyration for the dry mass, one per axis, read straight from the condition with
        /// no conversion.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry RX")]
        public Length? DryRadiusOfGyrationX
        {
            get
            {
                return this.LoadingCondition.DryRadiusOfGyrationX;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry RY")]
        public Length? DryRadiusOfGyrationY
        {
            get
            {
                return this.LoadingCondition.DryRadiusOfGyrationY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry RZ")]
        public Length? DryRadiusOfGyrationZ
        {
            get
            {
                return this.LoadingCondition.DryRadiusOfGyrationZ;
            }
        }

        /// <summary>
        /// Product-of-inertia radii for the axis pairs, passed through as the condition reports
        /// them; nothing here checks sign or range.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry Rxy")]
        public Length? DryProductInertiaRadiusXY
        {
            get
            {
                return this.LoadingCondition.DryProductInertiaRadiusXY;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry Rxz")]
        public Length? DryProductInertiaRadiusXZ
        {
            get
            {
                return this.LoadingCondition.DryProductInertiaRadiusXZ;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Dry Ryz")]
        public Length? DryProductInertiaRadiusYZ
        {
            get
            {
                return this.LoadingCondition.DryProductInertiaRadiusYZ;
            }
        }

        /// <summary>
        /// The L, T and V coordinates are separate members of the condition and are not computed
        /// from the CenterOfBuoyancy components above, so nothing here keeps the two sets in
        /// agreement.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COB L")]
        public Length? LongitudinalCenterOfBuoyancy
        {
            get
            {
                return this.LoadingCondition.LongitudinalCenterOfBuoyancy;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB T")]
        public Length? TransverseCenterOfBuoyancy
        {
            get
            {
                return this.LoadingCondition.TransverseCenterOfBuoyancy;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COB V")]
        public Length? VerticalCenterOfBuoyancy
        {
            get
            {
                return this.LoadingCondition.VerticalCenterOfBuoyancy;
            }
        }

        /// <summary>
        /// Distance from keel to centre of buoyancy, labelled "KB", passed through as reported.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("KB")]
        public Length? KeelToCenterOfBuoyancy
        {
            get
            {
                return this.LoadingCondition.KeelToCenterOfBuoyancy;
            }
        }
        
        /// <summary>
        /// Total mass is read directly and is not formed here from the dry mass and compartment
        /// content mass further down.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("W")]
        public Mass? TotalMass
        {
            get
            {
                return this.LoadingCondition.TotalMass;
            }
        }

        /// <summary>
        /// Composite centre of gravity; its X, Y and Z parts follow below, after the dry centre of
        /// gravity.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? CenterOfGravity
        {
            get
            {
                return this.LoadingCondition.CenterOfGravity;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Dry")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? DryCenterOfGravity
        {
            get
            {
                return this.LoadingCondition.DryCenterOfGravity;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG X")]
        public Length? CenterOfGravityX
        {
            get 
            { 
                // Snapshot-then-select as for the other positions: one read of CenterOfGravity,
                // null when it is absent.
                var cog = CenterOfGravity;
                return cog.HasValue ? cog.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Y")]
        public Length? CenterOfGravityY
        {
            get 
            { 
                var cog = CenterOfGravity;
                return cog.HasValue ? cog.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Z")]
        public Length? CenterOfGravityZ
        {
            get 
            { 
                var cog = CenterOfGravity;
                return cog.HasValue ? cog.Value.Z : null; 
            }
        }

        /// <summary>
        /// Dry mass and compartment content mass are two independent reads; no sum or balance check
        /// is made in this class.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("M Dry")]
        public Mass? DryMass
        {
            get
            {
                return this.LoadingCondition.DryMass;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Wet")]
        public Mass? CompartmentContentMass
        {
            get
            {
                return this.LoadingCondition.CompartmentContentMass;
            }
        }

        /// <summary>
        /// Longitudinal, transverse and vertical centre of gravity come from their own members of
        /// the condition, independent of the CenterOfGravity components above.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG L")]
        public Length? LongitudinalCenterOfGravity
        {
            get
            {
                return this.LoadingCondition.LongitudinalCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG T")]
        public Length? TransverseCenterOfGravity
        {
            get
            {
                return this.LoadingCondition.TransverseCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG V")]
        public Length? VerticalCenterOfGravity
        {
            get
            {
                return this.LoadingCondition.VerticalCenterOfGravity;
            }
        }

        /// <summary>
        /// Keel to centre of gravity, labelled "KG", passed through unchanged.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("KG")]
        public Length? KeelToCenterOfGravity
        {
            get
            {
                return this.LoadingCondition.KeelToCenterOfGravity;
            }
        }

        /// <summary>
        /// From here several properties have no Description label; this one is a status string and
        /// may be null whenever the condition returns null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string EquilibriumStatus
        {
            get
            {
                return this.LoadingCondition.EquilibriumStatus;
            }
        }

        /// <summary>
        /// Absolute mass balance error as a Mass; the relative form below is a Fraction, and both
        /// are read, not calculated, here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Mass? MassBalanceError 
        { 
            get
            {
                return this.LoadingCondition.MassBalanceError; 
            } 
        }
        
        [XmlIgnore]
        [Browsable(false)]
        public Fraction? RelativeMassBalanceError
        {
            get
            {
                return this.LoadingCondition.RelativeMassBalanceError;
            }
        }

        /// <summary>
        /// Alignment errors in X and Y, each paired with a relative Fraction; all four are plain
        /// pass-throughs.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? XAlignmentError
        {
            get
            {
                return this.LoadingCondition.XAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Fraction? RelativeXAlignmentError
        {
            get
            {
                return this.LoadingCondition.RelativeXAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? YAlignmentError
        {
            get
            {
                return this.LoadingCondition.YAlignmentError;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Fraction? RelativeYAlignmentError
        {
            get
            {
                return this.LoadingCondition.RelativeYAlignmentError;
            }
        }

        /// <summary>
        /// Block coefficient is a bare double? rather than a quantity type, so it carries no unit.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("CB")]
        public double? BlockCoefficient
        {
            get
            {
                return this.LoadingCondition.BlockCoefficient;
            }
        }

        /// <summary>
        /// Mean moulded draft, labelled "T"; the midsection draft below is a separate value from
        /// the condition.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("T")]
        public Length? MeanMouldedDraft
        {
            get
            {
                return this.LoadingCondition.MeanMouldedDraft;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("B")]
        public Length? MouldedBreadth
        {
            get
            {
                return this.LoadingCondition.MouldedBreadth;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("T Midsection")]
        public Length? MouldedDraftAtMidsection
        {
            get
            {
                return this.LoadingCondition.MouldedDraftAtMidsection;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Waterline Breadth")]
        public Length? WaterlineBreadth
        {
            get
            {
                return this.LoadingCondition.WaterlineBreadth;
            }
        }

        /// <summary>
        /// Waterline length and breadth are read independently; the waterline area below is not
        /// derived from them here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("LWL")]
        public Length? WaterlineLength
        {
            get
            {
                return this.LoadingCondition.WaterlineLength;
            }
        }

        /// <summary>
        /// Bilge keel area is an Area? with no Description label.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Area? BilgeKeelArea
        {
            get
            {
                return this.LoadingCondition.BilgeKeelArea;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("WLA")]
        public Area? WaterlineArea
        {
            get
            {
                return this.LoadingCondition.WaterlineArea;
            }
        }

        /// <summary>
        /// Composite centre of flotation, split into X, Y and Z by the three properties that
        /// follow.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("COF")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? CenterOfFlotation
        {
            get
            {
                return this.LoadingCondition.CenterOfFlotation;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF X")]
        public Length? CenterOfFlotationX
        {
            get 
            { 
                // One read of CenterOfFlotation per call; null when the condition has no centre of
                // flotation.
                var cof = CenterOfFlotation;
                return cof.HasValue ? cof.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Y")]
        public Length? CenterOfFlotationY
        {
            get 
            { 
                var cof = CenterOfFlotation;
                return cof.HasValue ? cof.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("COF Z")]
        public Length? CenterOfFlotationZ
        {
            get 
            { 
                var cof = CenterOfFlotation;
                return cof.HasValue ? cof.Value.Z : null; 
            }
        }

        /// <summary>
        /// Critical azimuth as an Angle?, passed through with no label.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Angle? CriticalAzimuth
        {
            get
            {
                return this.LoadingCondition.CriticalAzimuth;
            }
        }

        /// <summary>
        /// This position is labelled "M", but its X, Y and Z parts below have no Description,
        /// unlike those of the other positions.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("M")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? WeakMetacenter
        {
            get
            {
                return this.LoadingCondition.WeakMetacenter;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? WeakMetacenterX
        {
            get 
            { 
                // Snapshot of the weak metacenter, returning null for all coordinates when it is
                // absent.
                var m = WeakMetacenter;
                return m.HasValue ? m.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? WeakMetacenterY
        {
            get 
            { 
                var m = WeakMetacenter;
                return m.HasValue ? m.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length? WeakMetacenterZ
        {
            get 
            { 
                var m = WeakMetacenter;
                return m.HasValue ? m.Value.Z : null; 
            }
        }

        /// <summary>
        /// GM, GM0 and the free surface correction GMCORR are three separate reads; no relation
        /// between them is computed or checked here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GM")]
        public Length? WeakMetacentricHeight
        {
            get
            {
                return this.LoadingCondition.WeakMetacentricHeight;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GM0")]
        public Length? WeakDryMetacentricHeight
        {
            get
            {
                return this.LoadingCondition.WeakDryMetacentricHeight;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GMCORR")]
        public Length? WeakFreeSurfaceCorrection
        {
            get
            {
                return this.LoadingCondition.WeakFreeSurfaceCorrection;
            }
        }

        /// <summary>
        /// Transverse metacenter, split below into components labelled "M Trans X", "M Trans Y" and
        /// "M Trans Z".
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("M Trans")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? TransverseMetacenter
        {
            get
            {
                return this.LoadingCondition.TransverseMetacenter;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Trans X")]
        public Length? TransverseMetacenterX
        {
            get 
            { 
                // Same snapshot pattern: one read, then the X coordinate or null.
                var m = TransverseMetacenter;
                return m.HasValue ? m.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Trans Y")]
        public Length? TransverseMetacenterY
        {
            get 
            { 
                var m = TransverseMetacenter;
                return m.HasValue ? m.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Trans Z")]
        public Length? TransverseMetacenterZ
        {
            get 
            { 
                var m = TransverseMetacenter;
                return m.HasValue ? m.Value.Z : null; 
            }
        }

        /// <summary>
        /// Transverse metacentric height is read directly, not derived from the metacenter and
        /// centre of gravity properties.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GM Trans")]
        public Length? TransverseMetacentricHeight
        {
            get
            {
                return this.LoadingCondition.TransverseMetacentricHeight;
            }
        }

        /// <summary>
        /// Longitudinal metacenter, split below in the same way as the transverse one.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("M Long")]
        [IgnoreInDataSource]
        public Sesam.Commons.Quantities.Position3D? LongitudinalMetacenter
        {
            get
            {
                return this.LoadingCondition.LongitudinalMetacenter;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Long X")]
        public Length? LongitudinalMetacenterX
        {
            get 
            { 
                // A missing longitudinal metacenter yields null for X, Y and Z alike.
                var m = LongitudinalMetacenter;
                return m.HasValue ? m.Value.X : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Long Y")]
        public Length? LongitudinalMetacenterY
        {
            get 
            { 
                var m = LongitudinalMetacenter;
                return m.HasValue ? m.Value.Y : null; 
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("M Long Z")]
        public Length? LongitudinalMetacenterZ
        {
            get 
            { 
                var m = LongitudinalMetacenter;
                return m.HasValue ? m.Value.Z : null; 
            }
        }

        /// <summary>
        /// Longitudinal metacentric height, labelled "GM Long", passed through unchanged like the
        /// transverse value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("GM Long")]
        public Length? LongitudinalMetacentricHeight
        {
            get
            {
                return this.LoadingCondition.LongitudinalMetacentricHeight;
            }
        }

        /// <summary>
        /// Backing reference for every getter above; only the constructor assigns it here, and
        /// since it is private, outside code reaches the condition only through these properties.
        /// </summary>
        private LoadingCondition LoadingCondition { get; set; }
    }
}
