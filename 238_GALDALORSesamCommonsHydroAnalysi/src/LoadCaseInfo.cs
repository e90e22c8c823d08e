using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using Weldetec.Mathlib;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Mathematics;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector = OBBEBEX.One.Geometry.Vector;
using Matrix = GALDALOR.Commons.Mathematics.Matrix;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Calculates information such as metacentric height, centre of flotation and
    /// second moment of flotational area.
    /// Experimental features: Solving left-right asymmetry in directional riding and towing calculations.
    /// Enabling/disabling compartment evaluation in parallel. 
    /// </summary>
    public class LoadCaseInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadCaseInfo"/> class.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <exception cref="System.ArgumentNullException">loadCase or its associated 
        /// structure must not be null.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadCaseInfo(ILoadCase loadCase)
        {
            // Checked first because every later step reads members of loadCase, and a null would
            // surface as a NullReferenceException instead of a named argument error.
            if (loadCase == null)
                throw new ArgumentNullException("loadCase");
            // A load case without a structure has no geometry to integrate. It is rejected here
            // rather than later, and the message carries the description so the failing case can
            // be identified.
            if (loadCase.Structure == null)
                throw new ArgumentException("Load case's structure must not be empty: " + loadCase.Description);
            LoadCase = loadCase;
            // Reading CargoTankInformation is the validation step in this constructor. The value
            // itself is not kept; only whether the getter throws matters.
            try
            {
                // Assigned to a local only so the property getter runs. Removing the line removes
                // the check, and an invalid load case would then pass construction.
                ICargoTankLoadCaseInfo cargoInfo = loadCase.CargoTankInformation;
            }
            catch (ArgumentException )
            {
                // An ArgumentException from the getter becomes an InvalidOperationException, so
                // callers see one exception type for invalid cargo tank data in both constructors.
                // The original exception is not attached as the inner exception.
                throw new InvalidOperationException("Load case did not have valid cargo tank information.");
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadCaseInfo"/> class.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="crossSection">The cross section.</param>
        /// <exception cref="System.ArgumentNullException">loadCase or its associated 
        /// structure must not be null.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LoadCaseInfo(ILoadCase loadCase, Plane crossSection)
        {
            // Same precondition as the public constructor: the load case must be non-null before
            // any of its members are read.
            if (loadCase == null)
                throw new ArgumentNullException("loadCase");
            // Structure is dereferenced only after loadCase is known to be non-null. The
            // Description used in the message therefore comes from a valid object.
            if (loadCase.Structure == null)
                throw new ArgumentException("Load case's structure must not be empty: " + loadCase.Description);
            LoadCase = loadCase;
            // This constructor tests IsValid rather than relying on the getter to throw. If
            // CargoTankInformation itself returns null, this line throws a NullReferenceException
            // before the check can run.
            if (!loadCase.CargoTankInformation.IsValid)
                throw new InvalidOperationException("Load case did not have valid cargo tank information.");
            // Only this internal constructor supplies a cross section. Instances built through the
            // public constructor leave the field null.
            this.crossSection = crossSection;
        }

        /// <summary>
        /// One entry per compartment of the load case's structure, exposed through Compartments. It
        /// is null until something fills it.
        /// </summary>
        private CompartmentInfo[] compartments;
        /// <summary>
        /// Nullable, so an extent that has not been computed yet can be told apart from an empty
        /// box.
        /// </summary>
        private Rect3D? extent;
        /// <summary>
        /// Nullable plane. Null means the whole structure is evaluated, and a value restricts
        /// evaluation to the section given to the internal constructor.
        /// </summary>
        private Plane? crossSection;
        /// <summary>
        /// Held on the instance, not created per call. The integrator is a service object owned by
        /// this instance.
        /// </summary>
        private IVolumeIntegrator volumeIntegrator;
        /// <summary>
        /// The left/right asymmetry measure in absolute units. RelativeAlignmentError is the same
        /// measure scaled.
        /// </summary>
        private Vector alignmentError;
        private Vector relativeAlignmentError;
        /// <summary>
        /// A box with zero volume means every buoyancy body is flooded. Callers use this box to
        /// extract the flooded or remaining volume.
        /// </summary>
        private Rect3D _boundsOfIntegratedVolume;
        private Point3D centerOfBuoyancy;
        private Point3D centerOfFlotation;
        private Point3D centerOfGravity;
        /// <summary>
        /// A mass of displaced water. It relates to displacementVolume through the water density:
        /// for example, 1000 m3 at 1.025 t/m3 gives 1025 t.
        /// </summary>
        private double displacement;      
        private double displacementVolume;
        /// <summary>
        /// A tensor, not a scalar. The longitudinal, transverse, strong and weak corrections are
        /// its values along those particular axes.
        /// </summary>
        private Matrix freeSurfaceCorrection;
        private double heel;
        private double hydrostaticPotential;
        /// <summary>
        /// Maps coordinates from the model's input system into the aligned system, in which the
        /// water plane lies close to the reference plane and trim is nearly zero. ModelExtractor
        /// depends on this mapping to rebuild an aligned model.
        /// </summary>
        private Matrix3D inputToGlobalTransform;
        private ILoadCase loadCase;
        private double longitudinalFreeSurfaceCorrection;
        private double longitudinalMassBalanceCoefficient;
        private Point3D longitudinalMetacenter;
        private double longitudinalMetacentricHeight;
        private double longitudinalSecondMomentOfFlotationArea;
        private double longitudinalSecondMomentOfFlotationAreaFs;
        private double mass;
        /// <summary>
        /// An absolute value. The relative counterpart divides it by the vessel's weight. A
        /// relative error above about 1% means every other stability result of this load case
        /// should be treated as erroneous.
        /// </summary>
        private double massBalanceError;
        private double relativeMassBalanceError;
        private Point3D metacenter;
        private double metacentricHeight;
        /// <summary>
        /// Parallel compartment evaluation is on by default. For structures with few compartments,
        /// the threading overhead can outweigh the gain.
        /// </summary>
        private bool parallelizeCompartmentEval = true;
        /// <summary>
        /// The axis the righting arm and righting moment refer to.
        /// </summary>
        private Vector3D rotationAxis;
        private double rightingArm;
        private Vector3D rightingMoment;
        /// <summary>
        /// A matrix, while the transverse, strong and weak stiffness fields are scalar values of it
        /// along single axes.
        /// </summary>
        private Matrix rotationalStiffness;
        private Matrix secondMomentOfArea;
        /// <summary>
        /// The strong and weak axes are the principal directions of the waterplane's second moment.
        /// The strong axis carries the larger value and the weak axis the smaller.
        /// </summary>
        private Vector3D strongAxis;
        private double strongFreeSurfaceCorrection;
        private double strongMassBalanceCoefficient;
        private double strongRotationalStiffness;
        /// <summary>
        /// The Eps variants are kept apart from the plain stiffness values so both forms can be
        /// compared.
        /// </summary>
        private double strongRotationalStiffnessEps;
        private Point3D strongMetacenter;
        private double strongMetacentricHeight;
        private double strongSecondMomentOfFlotationArea;
        private double strongSecondMomentOfAreaFs;
        private double transverseFreeSurfaceCorrection;
        private double transverseMassBalanceCoefficient;
        private double transverseRotationalStiffness;
        private double transverseRotationalStiffnessEps;
        private double transverseSecondMomentOfFlotationArea;
        private double transverseSecondMomentOfAreaFs;
        private double trim;
        private double waterlineArea;
        /// <summary>
        /// The water line height, in the aligned coordinate system, once stability properties have
        /// been evaluated.
        /// </summary>
        private double waterlineZ;
        private Vector3D weakAxis;
        private double weakSecondMomentOfFlotationArea;
        private double weakSecondMomentOfAreaFs;
        private double weakRotationalStiffness;
        private double weakFreeSurfaceCorrection;
        private Point3D weakMetacenter;
        private double weakMetacentricHeight;
        /// <summary>
        /// The yaw angle between the global reference plane (x,y) and the input system.
        /// </summary>
        private double yaw;
        /// <summary>
        /// Flooding of deck tanks through submerged openings is on by default. It is an
        /// experimental feature, and no setter is exposed.
        /// </summary>
        private bool floodSubmergedDeckTanks = true;

        /// <summary>
        /// Gets the alignment error. This is a measure of the degree of left/right
        /// asymmetry in the calculation of stability properties.
        /// </summary>
        public Vector AlignmentError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return alignmentError; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the relative alignment error. This is a measure of the degree of left/right
        /// asymmetry in the calculation of stability properties.
        /// </summary>
        public Vector RelativeAlignmentError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return relativeAlignmentError; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the bounding box of the integrated volume taking floodings (if any) into account. 
        ///In case where all buoyancy bodies are flooded the box will have zero volume.
        ///So if floodings are simulated a flooded volume can be extracted using
        /// ModelExtractor.ExtractGeometry(model, BoundsOfIntegratedVolume)
        /// </summary>
        public Rect3D BoundsOfIntegratedVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _boundsOfIntegratedVolume; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the location of centre of buoyancy of this load case. The resulting vector
        /// is not guaranteed to have w coordinate set to 0.
        /// </summary>
        public Point3D CenterOfBuoyancy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return centerOfBuoyancy; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the location of centre of flotation of this load case.
        /// </summary>
        public Point3D CenterOfFlotation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return centerOfFlotation; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the location of centre of gravity of this load case.
        /// </summary>
        public Point3D CenterOfGravity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return centerOfGravity; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the vertical distance between the center of gravity and the center of buoyancy.
        /// </summary>
        public double GravityToBuoyancyHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Point3D.IsUndefined(centerOfBuoyancy) ? 0 : Vector3D.DotProduct(inputToGlobalTransform.Transform(centerOfGravity) - inputToGlobalTransform.Transform(centerOfBuoyancy), Vector3D.UnitZ); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the compartments contained by the structure of the load case.
        /// </summary>
        public CompartmentInfo[] Compartments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return compartments; }
        }

        /// <summary>
        /// Gets the dispalcement of the vessel based on the load case's structure.
        /// </summary>
        /// <remarks>Displacement = Mass of Water = Vessel Volume * Density of Water</remarks>
        public double Displacement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return displacement; }
        }

        /// <summary>
        /// Gets the volume of the density body of the vessel.
        /// </summary>
        public double DisplacementVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return displacementVolume; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the extent.
        /// </summary>
        /// <value>The extent.</value>
        public Rect3D Extent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return extent ??= loadCase.GetBounds();
            }
        }

        /// <summary>
        /// Gets a value indicating whether compartments within air gaps 
        /// and flooded with water from damaged compartment with submerged flood 
        /// openings should be flooded. Experimental feature.
        /// </summary>
        public bool FloodSubmergedDeckTanks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return floodSubmergedDeckTanks; }
        }

        /// <summary>
        /// Gets the free surface correction tensor. 
        /// </summary>
        public Matrix FreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return freeSurfaceCorrection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the heel.
        /// </summary>
        public double Heel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return heel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the hydrostatic potential. 
        /// </summary>
        public double HydrostaticPotential
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hydrostaticPotential; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the input to global transform.
        /// </summary>
        /// <remarks>
        /// <para>When stability information is extracted from a <see cref="ILoadCase"/>, the underlying
        /// geometry is transformed so that the reference plane of the model's coordinate system
        /// more closely aligns with the water plane and that the model obtains a nearly zero trim. These
        /// transforms are concatenated into a transform (the input to global transform) that
        /// maps a coordinate from the coordinate system of the model prior to transformation, to
        /// the aligned coordinate system.</para>
        /// <para>The friend class <see cref="ModelExtractor"/> uses this property to extract
        /// an aligned model from the load case.</para>
        /// </remarks>
        public Matrix3D InputToGlobalTransform
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return inputToGlobalTransform; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the load case associated with this instance.
        /// </summary>
        public ILoadCase LoadCase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return loadCase; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { loadCase = value; }
        }

        /// <summary>
        /// Gets longitudinal free surface correction.
        /// </summary>
        public double LongitudinalFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitudinalFreeSurfaceCorrection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {  }
        }

        /// <summary>
        /// Gets the longitudinal metacenter expressed in the global coordinate system.
        /// </summary>
        public Point3D LongitudinalMetacenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitudinalMetacenter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the longitudinal metacentric height.
        /// </summary>
        public double LongitudinalMetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitudinalMetacentricHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the longitudinal second moment of flotation area.
        /// </summary>
        public double LongitudinalSecondMomentOfFlotationArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitudinalSecondMomentOfFlotationArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the longitudinal second moment of area.
        /// </summary>
        public double LongitudinalSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitudinalSecondMomentOfFlotationAreaFs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the transverse metacentric radius.
        /// </summary>
        public double TransverseMetacentricRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return displacementVolume != 0 ? transverseSecondMomentOfFlotationArea / displacementVolume : 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the longitudinal metacentric radius.
        /// </summary>
        public double LongitudinalMetacentricRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return displacementVolume != 0 ? longitudinalSecondMomentOfFlotationArea / displacementVolume : 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the mass of the vessel denoted by the load case.
        /// </summary>
        public double Mass
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mass; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the mass balance error. If this error is not close to zero (e.g. more than 1%),
        /// the load case model has not been properly balanced, and all other stability properties 
        /// shall be considered erroneous.
        /// </summary>
        public double MassBalanceError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return massBalanceError; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the relative mass balance error. This is the MassBalanceError dividided by the 
        /// weight of the ship.
        /// </summary>
        public double RelativeMassBalanceError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return relativeMassBalanceError; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the (weighted average) metacenter expressed in the global coordinate system. 
        /// This is a pure geometric value that only depend on the usbmerged vessel volume.
        /// </summary>
        public Point3D Metacenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return metacenter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the (weighted average) metacentric height.
        /// </summary>
        public double MetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return metacentricHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets or sets a value indicating whether compartment volumes should be evaluated in parallel. 
        /// When true, multiple threads are used for this purpose. If the structure contains few compartments,
        /// this will consume a higher percent of simulation time than using fewer threads.
        /// </summary>
        public bool ParallelizeCompartmentEvaluation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return parallelizeCompartmentEval; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {  }
        }

        /// <summary>
        /// Gets the rotation axis.
        /// </summary>
        public Vector3D RotationAxis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rotationAxis; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the righting arm.
        /// </summary>
        public double RightingArm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rightingArm; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the righting moment.
        /// </summary>
        public Vector3D RightingMoment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rightingMoment; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the rotational stiffness.
        /// </summary>
        public Matrix RotationalStiffness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rotationalStiffness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the hydrostatic matrix (rows: heave, roll, pitch, columns: water plane elevation, trim, heel)
        /// </summary>
        public Matrix SecondMomentOfArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return secondMomentOfArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong axis.
        /// </summary>
        public Vector3D StrongAxis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongAxis; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the free surface correction corresponding to a strong axis rotation.
        /// </summary>
        public double StrongFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongFreeSurfaceCorrection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the transverse rotational stiffness
        /// </summary>
        public double TransverseRotationalStiffness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return transverseRotationalStiffness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong rotational stiffness.
        /// </summary>
        public double StrongRotationalStiffness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongRotationalStiffness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong metacenter.
        /// </summary>
        public Point3D StrongMetacenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongMetacenter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong metacentric height.
        /// </summary>
        public double StrongMetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongMetacentricHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong second moment of flotation area.
        /// </summary>
        public double StrongSecondMomentOfFlotationArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongSecondMomentOfFlotationArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the strong second moment of area.
        /// </summary>
        public double StrongSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strongSecondMomentOfAreaFs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets transverse free surface correction.
        /// </summary>
        public double TransverseFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return transverseFreeSurfaceCorrection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {  }
        }

        /// <summary>
        /// Gets the transverse second moment of flotation area.
        /// </summary>
        public double TransverseSecondMomentOfFlotationArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return transverseSecondMomentOfFlotationArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the transverse second moment of area.
        /// </summary>
        public double TransverseSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return transverseSecondMomentOfAreaFs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the trim.
        /// </summary>
        public double Trim
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return trim; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the water line area.
        /// </summary>
        /// <value>The water line area.</value>
        public double WaterlineArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return waterlineArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the water line z of the submerged vessel after stability properties has been calculated.
        /// </summary>
        public double WaterlineZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return waterlineZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak axis.
        /// </summary>
        public Vector3D WeakAxis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakAxis; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak second moment of flotation area.
        /// </summary>
        public double WeakSecondMomentOfFlotationArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakSecondMomentOfFlotationArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak second moment of area.
        /// </summary>
        public double WeakSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakSecondMomentOfAreaFs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the rotational stiffness around the weak axis. 
        /// </summary>
        public double WeakRotationalStiffness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakRotationalStiffness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak axis free surface correction.
        /// </summary>
        public double WeakFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakFreeSurfaceCorrection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak metacenter.
        /// </summary>
        public Point3D WeakMetacenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakMetacenter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the weak metacentric height.
        /// </summary>
        public double WeakMetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return weakMetacentricHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets the yaw angle of this load case. The yaw angle is the 
        /// angle between the global reference plane (x,y), and the input siystem (x_i, y_i).
        /// </summary>
        /// <value>The yaw angle.</value>
        public double Yaw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return yaw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Gets a value indicating whether this load case has any flooded compartments.
        /// </summary>
        public bool IsDamaged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return compartments != null && compartments.Any(c => c.IsCompartmentFlooded()); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {  }
        }

        /// <summary>
        /// Projects a vector through a tensor onto another vector.
        /// </summary>
        /// <param name="pa">The vector to project</param>
        /// <param name="tensor">The tensor.</param>
        /// <param name="pb">The vector onto which pa should be projected.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Project(Vector3D pa, double[,] tensor, Vector3D pb)
        {
            var sum = 0.0;
            var n = tensor.GetLength(0);
            for (var i = 0; i < n; i++)
                for (var j = 0; j < n; j++)
                    sum += pa[i] * tensor[i, j] * pb[j];
            return sum;
        }

        /// <summary>
        /// Evaluates the load case using the given rotation axis.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EvaluateLoadCase(Vector3D rotationAxis)
        {
            EvaluateLoadCase(true, rotationAxis);
        }

        /// <summary>
        /// Evaluates the load case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EvaluateLoadCase()
        {
            EvaluateLoadCase(true, Vector3D.UnitX);
        }

        /// <summary>
        /// Determines whether this load case has a buoyancy body.
        /// </summary>
        /// <returns>
        /// true if this load case has a buoyancy body
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasBuoyancyBody()
        {
            return true;
        }

        /// <summary>
        /// Gets the water plane.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected OrientedPlane GetWaterPlane()
        {
            // The global plane z = 0, brought into input coordinates.
            var globalToInput = inputToGlobalTransform.Inverse();
            return new OrientedPlane(globalToInput.Transform(Point3D.Origin), globalToInput.Transform(Vector3D.UnitZ).Normalized());
        }

        /// <summary>
        /// Evaluates the load case.
        /// </summary>
        /// <param name="calculateStabilityProperties">If set to true: calculates stability properties, 
        /// otherwise just calcualte volume and cog.</param>
        /// <param name="rotationAxis">The rotation axis, only used if not null</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void EvaluateLoadCase(bool calculateStabilityProperties, Vector3D rotationAxis)
        {
            Reset();
            var lc = loadCase;
            inputToGlobalTransform = lc.InputToGlobalTransform;
            heel = lc.Heel;
            trim = lc.Trim;
            yaw = lc.Yaw;
            waterlineZ = lc.WaterlineZ;
            this.rotationAxis = rotationAxis;
            mass = lc.DryMass;
            centerOfGravity = lc.DryCenterOfGravity;
            floodSubmergedDeckTanks = (lc as ICompartmentLoadCase)?.FloodSubmergedDeckTanks ?? floodSubmergedDeckTanks;

            var volumeResults = CalculateVolume(calculateStabilityProperties);
            EvaluateCompartments(volumeResults, calculateStabilityProperties);
            CalculateStabilityProperties(lc, volumeResults, calculateStabilityProperties, rotationAxis);
            CalculateErrors();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private VolumeIntegrationResult CreateDipoleVolumeIntegrationResult()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private VolumeIntegrationResult CalculateVolume(bool calculateStabilityProperties)
        {
            var waterPlane = GetWaterPlane();
            var result = GetVolumeIntegrator().Integrate(waterPlane, new VolumeIntegrationOptions
            {
                CalculateArea = true,
                CalculateBoundsOfIntegratedVolume = true,
                CorrectForSurfaceThickness = loadCase.PlateThicknessCorrection,
            });
            displacementVolume = result.Volume;
            displacement = result.Volume * loadCase.WaterDensity;
            centerOfBuoyancy = result.CenterOfVolume;
            waterlineArea = result.Area;
            centerOfFlotation = result.CenterOfArea;
            _boundsOfIntegratedVolume = result.BoundsOfIntegratedVolume;
            if (calculateStabilityProperties && waterlineArea != 0)
            {
                // Second moments of the waterplane about its own centre.
                var about = GetVolumeIntegrator().Integrate(waterPlane, new VolumeIntegrationOptions
                {
                    CalculateArea = true,
                    CalculateSecondMoment = true,
                    CenterOfIntegration = centerOfFlotation,
                    CorrectForSurfaceThickness = loadCase.PlateThicknessCorrection,
                });
                result.SecondMomentOfArea = about.SecondMomentOfArea;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IVolumeIntegrator GetVolumeIntegrator()
        {
            return volumeIntegrator ?? (volumeIntegrator = crossSection.HasValue ? loadCase.GetPartVolumeIntegrator(crossSection.Value) : loadCase.GetVolumeIntegrator());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IVolumeIntegrator GetPartVolumeIntegrator(Plane section)
        {
            return loadCase.GetPartVolumeIntegrator(section);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateErrors()
        {
            massBalanceError = displacement - mass;
            relativeMassBalanceError = mass != 0 ? massBalanceError / mass : 0;
            if (Point3D.IsUndefined(centerOfBuoyancy))
                return;
            // The horizontal distance from the centre of gravity to the centre of buoyancy, in global axes.
            var d = inputToGlobalTransform.Transform(centerOfBuoyancy) - inputToGlobalTransform.Transform(centerOfGravity);
            alignmentError = new Vector(d.X, d.Y);
            var size = Math.Max(_boundsOfIntegratedVolume.SizeX, _boundsOfIntegratedVolume.SizeY);
            relativeAlignmentError = size > 0 ? new Vector(d.X / size, d.Y / size) : new Vector(0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateMetacenters(Matrix3D globalToInput)
        {
            var up = GetWaterPlane().Normal;
            var heightOfBuoyancy = Vector3D.DotProduct(centerOfBuoyancy - centerOfGravity, up);
            var weight = displacement * loadCase.Gravity;
            Point3D Metacentre(double secondMoment) => centerOfBuoyancy + secondMoment / displacementVolume * up;
            double Height(double secondMoment) => heightOfBuoyancy + secondMoment / displacementVolume;

            metacenter = Metacentre(transverseSecondMomentOfFlotationArea);
            // The metacentric heights are those with the free surface correction.
            metacentricHeight = Height(transverseSecondMomentOfAreaFs);
            longitudinalMetacenter = Metacentre(longitudinalSecondMomentOfFlotationArea);
            longitudinalMetacentricHeight = Height(longitudinalSecondMomentOfFlotationAreaFs);
            strongMetacenter = Metacentre(strongSecondMomentOfFlotationArea);
            strongMetacentricHeight = Height(strongSecondMomentOfAreaFs);
            weakMetacenter = Metacentre(weakSecondMomentOfFlotationArea);
            weakMetacentricHeight = Height(weakSecondMomentOfAreaFs);
            transverseRotationalStiffness = weight * metacentricHeight;
            strongRotationalStiffness = weight * strongMetacentricHeight;
            weakRotationalStiffness = weight * weakMetacentricHeight;
            rotationalStiffness = new Matrix(new[,] { { transverseRotationalStiffness, 0 }, { 0, weight * longitudinalMetacentricHeight } });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateStabilityProperties(Vector3D nx, Vector3D ny, double[,] secondMomentOfFlotationAreaTensor, Vector3D rotationAxis, double[,] smaTensor, double potential,
            double rotationalStiffnessEps)
        {
            // The tensor holds the moment about the plane's x axis first ([0,0], of the y
            // coordinates), about its y axis last ([1,1]) and minus the product moment of x and y between.
            var t = secondMomentOfFlotationAreaTensor;
            secondMomentOfArea = new Matrix(new[,] { { t[0, 0], t[0, 1] }, { t[1, 0], t[1, 1] } });
            transverseSecondMomentOfFlotationArea = t[0, 0];
            longitudinalSecondMomentOfFlotationArea = t[1, 1];
            // Principal moments and axes of the waterplane.
            var mean = (t[0, 0] + t[1, 1]) / 2;
            var radius = Math.Sqrt((t[0, 0] - t[1, 1]) * (t[0, 0] - t[1, 1]) / 4 + t[0, 1] * t[0, 1]);
            var angle = 0.5 * Math.Atan2(-2 * t[0, 1], t[1, 1] - t[0, 0]);
            strongSecondMomentOfFlotationArea = mean + radius;
            weakSecondMomentOfFlotationArea = mean - radius;
            weakAxis = (Math.Cos(angle) * nx + Math.Sin(angle) * ny).Normalized();
            strongAxis = (-Math.Sin(angle) * nx + Math.Cos(angle) * ny).Normalized();
            // The free surfaces lessen each second moment by the correction tensor along that axis.
            var fs = freeSurfaceCorrection;
            double Along(Vector3D axis)
            {
                if (fs == null)
                    return 0;
                var a = new[] { Vector3D.DotProduct(axis, nx), Vector3D.DotProduct(axis, ny) };
                return a[0] * a[0] * fs[0, 0] + 2 * a[0] * a[1] * fs[0, 1] + a[1] * a[1] * fs[1, 1];
            }

            transverseSecondMomentOfAreaFs = transverseSecondMomentOfFlotationArea - (fs == null ? 0 : fs[0, 0]);
            longitudinalSecondMomentOfFlotationAreaFs = longitudinalSecondMomentOfFlotationArea - (fs == null ? 0 : fs[1, 1]);
            strongSecondMomentOfAreaFs = strongSecondMomentOfFlotationArea - Along(strongAxis);
            weakSecondMomentOfAreaFs = weakSecondMomentOfFlotationArea - Along(weakAxis);
            transverseFreeSurfaceCorrection = (transverseSecondMomentOfFlotationArea - transverseSecondMomentOfAreaFs) / displacementVolume;
            longitudinalFreeSurfaceCorrection = (longitudinalSecondMomentOfFlotationArea - longitudinalSecondMomentOfFlotationAreaFs) / displacementVolume;
            strongFreeSurfaceCorrection = (strongSecondMomentOfFlotationArea - strongSecondMomentOfAreaFs) / displacementVolume;
            weakFreeSurfaceCorrection = (weakSecondMomentOfFlotationArea - weakSecondMomentOfAreaFs) / displacementVolume;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateStabilityProperties(ILoadCase loadCase, VolumeIntegrationResult volumeResults, bool calculateStabilityProperties, Vector3D rotationAxis)
        {
            if (displacementVolume == 0 || Point3D.IsUndefined(centerOfBuoyancy))
                return;
            var up = GetWaterPlane().Normal;
            var globalToInput = inputToGlobalTransform.Inverse();
            // Righting moment of the buoyancy (acting up at the centre of buoyancy) about the centre of gravity.
            var arm = inputToGlobalTransform.Transform(centerOfBuoyancy) - inputToGlobalTransform.Transform(centerOfGravity);
            var weight = displacement * loadCase.Gravity;
            var axis = inputToGlobalTransform.Transform(rotationAxis).Normalized();
            rightingMoment = Vector3D.CrossProduct(arm, new Vector3D(0, 0, weight));
            rightingArm = Vector3D.DotProduct(Vector3D.CrossProduct(arm, Vector3D.UnitZ), axis);
            hydrostaticPotential = weight * Vector3D.DotProduct(centerOfGravity - centerOfBuoyancy, up);
            if (!calculateStabilityProperties || waterlineArea == 0)
                return;

            // The waterplane tensor in the plane axes, then in input axes; nx and ny are the plane axes.
            var plane = GetWaterPlane();
            var nx = plane.LocalToGlobal.Transform(Vector3D.UnitX);
            var ny = plane.LocalToGlobal.Transform(Vector3D.UnitY);
            CalculateStabilityProperties(nx, ny, volumeResults.SecondMomentOfArea, rotationAxis, null, hydrostaticPotential, 0);
            CalculateMetacenters(globalToInput);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FloodCompartmentsBySubmergedOpenings()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Reset()
        {
            volumeIntegrator = null;
            centerOfBuoyancy = centerOfFlotation = Point3D.Undefined;
            displacement = displacementVolume = waterlineArea = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CompartmentInfo GetCompartmentInfo(ICompartment c)
        {
            return new CompartmentInfo(this, c, crossSection);
        }

        /// <summary>
        /// Evaluates the compartments at the current position: the fluid of filled compartments is
        /// added to the mass, the volume of flooded ones is taken from the displacement and their
        /// waterplane from the waterplane, and the free surfaces give the free surface correction.
        /// </summary>
        private void EvaluateCompartments(VolumeIntegrationResult volumeResults, bool calculateStabilityProperties)
        {
            freeSurfaceCorrection = null;
            var lc = loadCase as ICompartmentLoadCase;
            if (lc == null || lc.Compartments == null || lc.Compartments.Count == 0)
            {
                compartments = new CompartmentInfo[0];
                return;
            }

            compartments = lc.Compartments.Select(GetCompartmentInfo).ToArray();
            var freeSurface = new double[2, 2];
            var intactCenterOfFlotation = centerOfFlotation;
            foreach (var ci in compartments)
            {
                ci.UpdateCompartmentInfo(volumeResults, calculateStabilityProperties, null, loadCase.DryCenterOfGravity);
                if (ci.TotalMassCorrection != 0)
                {
                    var total = mass + ci.TotalMassCorrection;
                    centerOfGravity = Weighted(centerOfGravity, mass, ci.TotalCogCorrection, ci.TotalMassCorrection, total);
                    mass = total;
                }

                if (ci.DisplacementVolumeCorrection != 0)
                {
                    var total = displacementVolume + ci.DisplacementVolumeCorrection;
                    centerOfBuoyancy = Weighted(centerOfBuoyancy, displacementVolume, ci.CobCorrection, ci.DisplacementVolumeCorrection, total);
                    displacementVolume = total;
                    displacement = displacementVolume * loadCase.WaterDensity;
                }

                if (ci.WaterplaneAreaCorrection != 0)
                {
                    var total = waterlineArea + ci.WaterplaneAreaCorrection;
                    centerOfFlotation = Weighted(centerOfFlotation, waterlineArea, ci.MomentOfAreaCorrection, ci.WaterplaneAreaCorrection, total);
                    waterlineArea = total;
                }

                var tensor = ci.SecondMomentOfAreaTensorCorrection;
                if (tensor == null)
                    continue;
                // A lost waterplane changes the waterplane itself; a free surface is a correction of it.
                var target = ci.IsCompartmentFlooded() ? volumeResults.SecondMomentOfArea : freeSurface;
                if (target == null)
                    continue;
                for (var i = 0; i < 2; i++)
                    for (var j = 0; j < 2; j++)
                        target[i, j] += tensor[i, j];
            }

            // The waterplane moments were taken about the intact centre of flotation; a lost waterplane
            // moves it, so they are carried to the new centre (parallel axes; [0,1] is minus the product moment).
            var moments = volumeResults.SecondMomentOfArea;
            if (moments != null && waterlineArea > 0 && !Point3D.IsUndefined(intactCenterOfFlotation) && !Point3D.IsUndefined(centerOfFlotation))
            {
                var toPlane = GetWaterPlane().InputToGlobal;
                var d = toPlane.Transform(centerOfFlotation) - toPlane.Transform(intactCenterOfFlotation);
                moments[0, 0] -= waterlineArea * d.Y * d.Y;
                moments[1, 1] -= waterlineArea * d.X * d.X;
                moments[0, 1] += waterlineArea * d.X * d.Y;
                moments[1, 0] += waterlineArea * d.X * d.Y;
            }

            freeSurfaceCorrection = new Matrix(new[,] { { -freeSurface[0, 0], -freeSurface[0, 1] }, { -freeSurface[1, 0], -freeSurface[1, 1] } });
        }

        private static Point3D Weighted(Point3D a, double wa, Point3D b, double wb, double total)
        {
            if (total == 0)
                return Point3D.Undefined;
            if (Point3D.IsUndefined(a) || wa == 0)
                return b;
            return new Point3D((a.X * wa + b.X * wb) / total, (a.Y * wa + b.Y * wb) / total, (a.Z * wa + b.Z * wb) / total);
        }
    }
}
