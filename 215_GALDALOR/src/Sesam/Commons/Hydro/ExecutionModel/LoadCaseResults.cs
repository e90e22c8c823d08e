using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using SecondMomentOfAreaOrIrregularMass = QuantityTypes.SecondMomentOfArea;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Results of the calculation for a given draft or heel.
    /// </summary>
    public class LoadCaseResults
    {
        /// <summary>
        /// This field starts at Length.Zero, and nothing in the class assigns it afterwards, so
        /// LongitudinalMetacentricRadius always reads as zero length.
        /// </summary>
        private Length longitudinalMetacentricRadius = Length.Zero;
        private Length gravityToBuoyancyHeight;
        private Position3D centerOfBuoyancy;
        private Position3D centerOfFlotation;
        private Position3D centerOfGravity;
        private IList<CompartmentResult> compartmentResults;
        private Mass displacement;
        private Volume displacementVolume;
        private Mass beamDisplacement;
        private Volume beamDisplacementVolume;
        private Position3D beamDisplacementCenterOfVolume;
        private Mass hullDisplacement;
        private Volume hullDisplacementVolume;
        private Position3D hullDisplacementCenterOfVolume;
        private Length freeSurfaceCorrection;
        private Length longitudinalFreeSurfaceCorrection;
        private Angle heel;
        private double hydrostaticPotential;
        private bool isInEquilibrium;
        private bool isInStableEquilibrium;
        private Position3D longitudinalMetacenter;
        private Length longitudinalMetacentricHeight;
        private Mass mass;
        private Mass dryMass;
        private Position3D dryCenterOfGravity;
        private Mass compartmentContentMass;
        private Mass massBalanceError;
        private double relativeMassBalanceError;
        private Position3D transverseMetacenter;
        private Length transverseMetacentricHeight;
        private Length transverseDryMetacentricHeight;
        private Length longitudinalDryMetacentricHeight;
        private Length rightingArm;
        private Vector3D rightingMoment;
        private Vector3D rotationAxis;
        private Matrix rotationalStiffness;
        private Matrix secondMomentOfArea;
        /// <summary>
        /// The alias maps this type to QuantityTypes.SecondMomentOfArea, so the same type carries
        /// both the area form and the irregular-mass form mentioned in the remarks.
        /// </summary>
        private SecondMomentOfAreaOrIrregularMass weakSecondMomentOfFlotationArea;
        private SecondMomentOfAreaOrIrregularMass weakSecondMomentOfAreaWithFreeSurfaceCorrection;
        private SecondMomentOfAreaOrIrregularMass strongSecondMomentOfFlotationArea;
        private SecondMomentOfAreaOrIrregularMass strongSecondMomentOfAreaWithFreeSurfaceCorrection;
        private Position3D strongMetacenter;
        private Length strongMetacentricHeight;
        private Length strongDryMetacentricHeight;
        private Length strongFreeSurfaceCorrection;
        private Vector3D strongAxis;
        private double strongRotationalStiffness;
        private Angle trim;
        private Area waterlineArea;
        private Length waterlineZ;
        private Vector3D weakAxis;
        private Position3D weakMetacenter;
        private Length weakMetacentricHeight;
        private Length weakDryMetacentricHeight;
        private Length weakFreeSurfaceCorrection;
        private double weakRotationalStiffness;
        private Length xAlignmentError;
        private Length yAlignmentError;
        private double relativeXAlignmentError;
        private double relativeYAlignmentError;
        private Angle yaw;
        private double blockCoefficient = 0.98;
        private Length meanMouldedDraft = Length.Zero;
        private bool haveInvalidDraftCuttingPlane;
        private Length mouldedDraftAtMidsection;
        private Length mouldedBreadth;
        private Length waterlineBreadth;
        private Length waterlineLength;

        /// <summary>
        /// Longitudinal metacentric radius.
        /// </summary>
        public Length LongitudinalMetacentricRadius
        {
            get => longitudinalMetacentricRadius;
            // Every private setter in this class has an empty body, so even code inside the class
            // cannot change a value through the property. Only direct field assignment would do
            // that.
            private set {}
        }

        /// <summary>
        /// The vertical distance between the center of gravity and the center of buoyancy.
        /// </summary>
        public Length GravityToBuoyancyHeight
        {
            get => gravityToBuoyancyHeight;
            private set {}
        }


        /// <summary>
        /// Center of buoyancy - the center of volume of the displaced water. It includes all hull displacement and all
        /// intact water ballast. 
        /// </summary>
        public Position3D CenterOfBuoyancy
        {
            get => centerOfBuoyancy;
            private set {}
        }

        /// <summary>
        /// Calculated center of flotation, which is located in the center of the associated waterline.
        /// </summary>
        public Position3D CenterOfFlotation
        {
            get => centerOfFlotation;
            private set {}
        }

        /// <summary>
        /// Results regarding each compartment.
        /// </summary>
        public IList<CompartmentResult> CompartmentResults
        {
            get => compartmentResults;

            set => compartmentResults = value;
        }
        
         /// <summary>
        /// The calculated center of gravity of the vessel in the GCS.
        /// </summary>
        public Position3D CenterOfGravity
        {
            get => centerOfGravity;
            private set {}
        }

        /// <summary>
        /// The calculated displacement of the hull and the beam body.
        /// </summary>
        public Mass Displacement
        {
            get => displacement;
            private set {}
        }

        /// <summary>
        /// The displacement of the vessel in terms of volume.
        /// </summary>
        public Volume DisplacementVolume
        {
            get => displacementVolume;
            private set {}
        }

        /// <summary>
        /// The beam displacement of the hull and the beam body.
        /// </summary>
        public Mass BeamDisplacement
        {
            get => beamDisplacement;
            private set {}
        }

        /// <summary>
        /// the beam displacement of the hull and the beam body in terms of volume.
        /// </summary>
        public Volume BeamDisplacementVolume
        {
            get => beamDisplacementVolume;
            private set {}
        }

        /// <summary>
        /// The center of volume for the beam displacement
        /// </summary>
        public Position3D BeamDisplacementCenterOfVolume
        {
            get => beamDisplacementCenterOfVolume;
            private set {}
        }

        /// <summary>
        /// The hull displacement of the hull and the beam body.
        /// </summary>
        public Mass HullDisplacement
        {
            get => hullDisplacement;
            private set {}
        }

        /// <summary>
        /// the hull displacement of the hull and the beam body in terms of volume.
        /// </summary>
        public Volume HullDisplacementVolume
        {
            get => hullDisplacementVolume;
            private set {}
        }

        /// <summary>
        /// The center of volume for the hull displacement
        /// </summary>
        public Position3D HullDisplacementCenterOfVolume
        {
            get => hullDisplacementCenterOfVolume;
            private set {}
        }

        /// <summary>
        /// The free surface curvature correction due to sloshing.
        /// </summary>
        public Length FreeSurfaceCorrection
        {
            get => freeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// The free surface curvature correction due to sloshing in the other direction than standard.
        /// </summary>
        public Length LongitudinalFreeSurfaceCorrection
        {
            get => longitudinalFreeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// The current heel in a downflooding case. If not heeled - 0. degrees
        /// </summary>
        public Angle Heel
        {
            get => heel;
            private set {}
        }

        /// <summary>
        /// Hydrostatic potential - The total hydrostatic force in downflooding
        /// condition. If external hydrostatic pressure is acting alone on the hull and the compartment wall, the unit
        /// of the buoyancy force is newton (N). If the hydrostatic force is applied to a wall penetration on an edge, the unit of
        /// the non-unit buoyancy force is newton per meter (N/m). If the hydrostatic force is acting as a triangular
        /// distribution on a plane on both sides of the line, the unit of the non-unit buoyancy force is newton per squared
        /// meter (N/m2).
        /// </summary>
        public double HydrostaticPotential
        {
            get => hydrostaticPotential;
            private set {}
        }

        /// <summary>
        /// Gets a value indicating whether the vessel is in equilibrium. True/False.
        /// </summary>
        /// <value><c>true</c> if this instance is in equilibrium; otherwise, <c>false</c>.</value>
        public bool IsInEquilibrium
        {
            get => isInEquilibrium;
            private set {}
        }

        /// <summary>
        /// Gets a value indicating whether the vessel is in stable equilibrium. True/False.
        /// </summary>
        /// <value><c>true</c> if this instance is in stable equilibrium; otherwise, <c>false</c>.</value>
        public bool IsInStableEquilibrium
        {
            get => isInStableEquilibrium;
            private set {}
        }

        /// <summary>
        /// Gets the metacenter of the given vessel loading when rotating it in the XZ plane (pitch).
        /// This point in space is located at the intersection between the buoyancy vector diverging from the vessels center of gravity
        /// and the center plane (Y=0)
        /// </summary>
        /// <value>The metacenter of the given vessel loading when rotating it in the XZ plane (pitch).</value>
        public Position3D LongitudinalMetacenter
        {
            get => longitudinalMetacenter;
            private set {}
        }

        /// <summary>
        /// Gets the metacentric height [Meter] of the given vessel loading when rotating it in the XZ plane (pitch). It is the longitudinal
        /// vertical distance between the vertical position of the center of buoyancy (calculated at Y = 0) and the vertical
        /// position of the center of gravity
        /// </summary>
        /// <value>The longitudinal metacentric height.</value>
        public Length LongitudinalMetacentricHeight
        {
            get => longitudinalMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the mass of the vessel for the given loading.
        /// </summary>
        /// <value>The mass of the vessel.</value>
        public Mass Mass
        {
            get => mass;
            private set {}
        }

        /// <summary>
        /// Gets the dry mass [kg] of the vessel for the given loading (i.e. the weight of the vessel excluding any free water (liquids) within tanks/compartments).
        /// </summary>
        /// <value>The dry mass of the vessel.</value>
        public Mass DryMass
        {
            get => dryMass;
            private set {}
        }

        /// <summary>
        /// Gets the dry center of gravity (i.e. the Center of Gravity of the vessel not accounting for any free water) [Meter] for the given loading.
        /// </summary>
        /// <value>The dry center of gravity.</value>
        public Position3D DryCenterOfGravity
        {
            get => dryCenterOfGravity;
            private set {}
        }

        /// <summary>
        /// Gets the mass of the content of the compartments [kg] for the given loading - i.e. the total "free" weight of liquid inside the vessel.
        /// </summary>
        /// <value>The mass of the compartments content.</value>
        public Mass CompartmentContentMass
        {
            get => compartmentContentMass;
            private set { }
        }

        /// <summary>
        /// Gets the mass balance error [kg] - i.e. the difference between target weight
        /// for the given loading condition and the calculated weight.
        /// </summary>
        /// <value>The mass balance error.</value>
        public Mass MassBalanceError
        {
            get => massBalanceError;
            private set {}
        }

        /// <summary>
        /// Gets the relative mass balance error [fraction] - i.e. the mass balance error in fractions.
        /// </summary>
        /// <value>The relative mass balance error.</value>
        public double RelativeMassBalanceError
        {
            get => relativeMassBalanceError;
            private set {}
        }

        /// <summary>
        /// Gets the metacenter of the given vessel loading when rotating it either in the X-axis (roll) or Y-axis (pitch). 
        /// This point in space is located at the intersection between the buoyancy vector diverging from the vessels center of gravity
        /// and the center plane (either X=0 or Y=0).
        /// </summary>
        /// <value>The metacenter of the given vessel loading when rotating it in either X or Y.</value>
        public Position3D TransverseMetacenter
        {
            get => transverseMetacenter;
            private set {}
        }

        /// <summary>
        /// Gets the metacentric height [Meter] of the given vessel loading when rotating it either in the X-axis (roll) or
        /// the Y-axis (pitch). If one is rotating the vessel in X-direction, this is the transverse metacentric height (i.e.
        /// the vertical distance between the position of the Center of Gravity of the vessel and the metacentric point). If
        /// one is rotating the vessel in the Y-direction, it is the distance between the metacentric point in the yz-plane
        /// and the Center of Gravity of the vessel.
        /// </summary>
        /// <value>The metacentric height when rotating the vessel in X- or Y-direction.</value>
        public Length TransverseMetacentricHeight
        {
            get => transverseMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the transverse dry metacentric height [Meter] Of the given vessel loading when rotating it in the X-axis.
        /// </summary>
        /// <value>The dry metacentric height when rotating the vessel in X-direction.</value>
        public Length TransverseDryMetacentricHeight
        {
            get => transverseDryMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the longitudinal dry metacentric height [Meter] Of the given vessel loading when rotating it in the Y-axis.
        /// </summary>
        public Length LongitudinalDryMetacentricHeight
        {
            get => longitudinalDryMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the righting arm [meter] of the given vessel loading when rotating it.
        /// The righting arm is the horizontal distance between the location of the Center of
        /// Gravity of the vessel and the location of the buoyancy vector when rotated. This
        /// gives an indication of the righting force generated from the current heel angle.
        /// </summary>
        /// <value>The righting arm</value>
        public Length RightingArm
        {
            get => rightingArm;
            private set {}
        }

        /// <summary>
        /// The righting moment - i.e. righting force times righting arm.
        /// </summary>
        public Vector3D RightingMoment
        {
            get => rightingMoment;
            private set {}
        }
        
        /// <summary>
        /// The rotation axis around which the equation has the lowest rotational
        /// stiffness. I.e. the rotation around which the equation will require the smallest rotational
        /// moment to move.
        /// </summary>
        public Vector3D RotationAxis
        {
            get => rotationAxis;
            private set {}
        }
        
        /// <summary>
        /// The rotational stiffness matrix for the initial position.
        /// </summary>
        /// <remarks>It does not take into account change in the intersection between the water plane and 
        /// the vessel when rotating.</remarks>
        public Matrix RotationalStiffness
        {
            get => rotationalStiffness;
            private set {}
        }
        
        /// <summary>
        /// The second order moment of area matrix.
        /// </summary>
        public Matrix SecondMomentOfArea
        {
            get => secondMomentOfArea;
            private set {}
        }

        /// <summary>
        /// Gets the weak axis second moment of flotation area.
        /// </summary>
        /// <value>The weak axis second moment of flotation area.</value>
        /// <remarks>
        /// Also called Area moment of inertia. The second moment of area (well, irregular mass for waterline area)
        /// relates to the force needed to stop rotational movement of an object. We calculate it here for the weak
        /// axis of rotation. (We will have a value for the strong axes as well.)
        /// In this case the object is the water around the hull as it gets displaced by a weak axis rotation, i.e
        /// the value indicates the force needed to make the hull start rotating. A small value means that the hull
        /// may get into a sinusoidal roll motion with a large roll angle. A high value means that the hull does not
        /// start to roll easily.
        /// See https://en.wikipedia.org/wiki/Second_moment_of_area
        /// </remarks>
        public SecondMomentOfAreaOrIrregularMass WeakSecondMomentOfFlotationArea
        {
            get => weakSecondMomentOfFlotationArea;
            private set {}
        }

        /// <summary>
        /// Gets the weak axis second moment of area with free surface correction.
        /// </summary>
        /// <value>The weak axis second moment of area with free surface correction.</value>
        public SecondMomentOfAreaOrIrregularMass WeakSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get => weakSecondMomentOfAreaWithFreeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// Gets the strong axis second moment of flotation area.
        /// </summary>
        /// <value>The strong axis second moment of flotation area.</value>
        /// <remarks>See definition of Weak axis second moment of flotation area</remarks>
        public SecondMomentOfAreaOrIrregularMass StrongSecondMomentOfFlotationArea
        {
            get => strongSecondMomentOfFlotationArea;
            private set {}
        }

        /// <summary>
        /// Gets the strong axis second moment of area with free surface correction.
        /// </summary>
        /// <value>The strong axis second moment of area with free surface correction.</value>
        /// <remarks>For sea going vessels, the strong axis is the longitudinal.</remarks>
        public SecondMomentOfAreaOrIrregularMass StrongSecondMomentOfAreaWithFreeSurfaceCorrection
        {
            get => strongSecondMomentOfAreaWithFreeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// Gets the metacenter of the given vessel loading when rotating it around the X-axis.
        /// </summary>
        /// <value>The metacenter of the given vessel loading when rotating it around the X-axis.</value>
        public Position3D StrongMetacenter
        {
            get => strongMetacenter;
            private set {}
        }

        /// <summary>
        /// Gets the strong metacentric height.
        /// </summary>
        /// <value>The strong metacentric height.</value>
        public Length StrongMetacentricHeight
        {
            get => strongMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the strong dry metacentric height.
        /// </summary>
        /// <value>The strong dry metacentric height.</value>
        public Length StrongDryMetacentricHeight
        {
            get => strongDryMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the strong axis free surface correction.
        /// </summary>
        /// <value>The strong axis free surface correction.</value>
        public Length StrongFreeSurfaceCorrection
        {
            get => strongFreeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// Gets the axis of rotation around which the metacenter is the uppermost.
        /// </summary>
        /// <value>The axis of rotation around which the metacenter is the uppermost.</value>
        public Vector3D StrongAxis
        {
            get => strongAxis;
            private set {}
        }

        /// <summary>
        /// Gets the strong rotational stiffness.
        /// </summary>
        /// <value>The strong rotational stiffness.</value>
        public double StrongRotationalStiffness
        {
            get => strongRotationalStiffness;
            private set {}
        }

        /// <summary>
        /// Gets the trim.
        /// </summary>
        /// <value>The trim.</value>
        public Angle Trim
        {
            get => trim;
            private set {}
        }

        /// <summary>
        /// Gets the waterline area.
        /// </summary>
        /// <value>The waterline area.</value>
        public Area WaterlineArea
        {
            get => waterlineArea;
            private set {}
        }

        /// <summary>
        /// Gets the waterline z in model coordinates.
        /// </summary>
        /// <value>The waterline z coordinate.</value>
        public Length WaterlineZ
        {
            get => waterlineZ;
            private set {}
        }

        /// <summary>
        /// Gets the axis of rotation around which the metacenter is the smallest.
        /// </summary>
        /// <value>The axis of rotation around which the metacenter is the smallest.</value>
        public Vector3D WeakAxis
        {
            get => weakAxis;
            private set {}
        }

        /// <summary>
        /// Gets the weak metacenter.
        /// </summary>
        public Position3D WeakMetacenter
        {
            get => weakMetacenter;
            private set {}
        }
        /// <summary>
        /// Gets the distance between the weak metacenter and the Center of Gravity.
        /// </summary>
        /// <value>The weak metacentric height.</value>
        public Length WeakMetacentricHeight
        {
            get => weakMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the distance between the weak dry metacenter and the dry Center of Gravity.
        /// </summary>
        /// <value>The weak dry metacentric height.</value>
        public Length WeakDryMetacentricHeight
        {
            get => weakDryMetacentricHeight;
            private set {}
        }

        /// <summary>
        /// Gets the weak axis free surface correction.
        /// </summary>
        /// <value>The weak axis free surface correction.</value>
        public Length WeakFreeSurfaceCorrection
        {
            get => weakFreeSurfaceCorrection;
            private set {}
        }

        /// <summary>
        /// Gets the weak rotational stiffness.
        /// </summary>
        /// <value>The weak rotational stiffness.</value>
        public double WeakRotationalStiffness
        {
            get => weakRotationalStiffness;
            private set {}
        }

        /// <summary>
        /// Gets the x alignment error.
        /// </summary>
        /// <value>The x alignment error.</value>
        public Length XAlignmentError
        {
            get => xAlignmentError;
            private set {}
        }

        /// <summary>
        /// Gets the y alignment error.
        /// </summary>
        /// <value>The y alignment error.</value>
        public Length YAlignmentError
        {
            get => yAlignmentError;
            private set {}
        }

        /// <summary>
        /// Gets the relative x alignment error.
        /// </summary>
        /// <value>The relative x alignment error.</value>
        public double RelativeXAlignmentError
        {
            get => relativeXAlignmentError;
            private set {}
        }

        /// <summary>
        /// Gets the relative y alignment error.
        /// </summary>
        /// <value>The relative y alignment error.</value>
        public double RelativeYAlignmentError
        {
            get => relativeYAlignmentError;
            private set {}
        }

        /// <summary>
        /// Gets the yaw.
        /// </summary>
        /// <value>The yaw.</value>
        public Angle Yaw
        {
            get => yaw;
            private set {}
        }

        /// <summary>
        /// Defines cb (C-sub-B) block coefficient at a specific draft: the block coefficient is a dimensionless quantity
		/// that provides an indication of the general form of a ship's hull. It is represented by the ratio of the
		/// submerged hull volume (excluding all appendages and protrusions) to that of a circumscribing rectangular
		/// prism with sides equal to the vessel length, beam, and draft.
        /// </summary>
        public double BlockCoefficient
        {
            get => blockCoefficient;
            set => blockCoefficient = value;
        }

		/// <summary>
		/// The mean moulded draft is equal to the draft of the vessel specified by its waterline, but not considering
		/// shell plating or external appendages such as bilge keels, rudders or projecting cathodic protection
		/// sacrificial anodes.
		/// </summary>
		/// <remarks>
		/// The mean moulded draft is usually abbreviated as //draft amidships// because of the location of the
		/// measurement, among other terms.
		/// </remarks>
		public Length MeanMouldedDraft
		{
			get => meanMouldedDraft;
			set => meanMouldedDraft = value;
		}

		/// <summary>
		/// Flag indicating whether the current cutting plane for draft measurement is valid or not. This flag is set to
		/// <c>true</c> when drafts are measured on a leg (the case with the equilibrium solver), as the due to the stepping nature.
		/// This flag is checked in the solving code to ensure no invalid drafts are used for calculations.
		/// </summary>
		public bool HaveInvalidDraftCuttingPlane
		{
			get => haveInvalidDraftCuttingPlane;
			set => haveInvalidDraftCuttingPlane = value;
		}

		/// <summary>
		/// The mouldered draft amidship is measured at the middle of the Length between perpendiculars.
		/// </summary>
		public Length MouldedDraftAtMidsection
		{
			// The setter is public but its body is empty, so the value read here is always the
			// field's default.
			get => mouldedDraftAtMidsection;
			set {}
		}

		/// <summary>
		/// Breadth moulded (BM) is the greatest breadth of the vessel's hull to the inside of the shell plating in
		/// vessels with metal hulls, or the greatest breadth of the hull to the outside of the strakes in vessels with
		/// wooden hulls.
		/// </summary>
		public Length MouldedBreadth
		{
			// The setter is public but its body is empty, so the value read here is always the
			// field's default.
			get => mouldedBreadth;
			set {}
		}

		/// <summary>
		/// Waterline breadth is the width of the ship at its widest part underwater
		/// </summary>
		public Length WaterlineBreadth
		{
			// The setter is public but its body is empty, so the value read here is always the
			// field's default.
			get => waterlineBreadth;
			set {}
		}

		/// <summary>
		/// Waterline length, so far only used for reporting purposes.
		/// </summary>
		public Length WaterlineLength
		{
			// The setter is public but its body is empty, so the value read here is always the
			// field's default.
			get => waterlineLength;
			set {}
		}

        /// <summary>
        /// Constructs an instance of <see cref="LoadCaseResults"/>.
        /// </summary>
        /// <param name="loadCaseInfo">Information about the underlying load case.</param>
        /// <param name="rotationAxis">The current rotation axis used in this iteration. Typically a unit vector in one of the principal directions.</param>
        /// <param name="massUnit">The mass unit the results should be presented in/</param>
        /// <param name="lengthUnit">The length unit the results should be presented in.</param>
        public LoadCaseResults(LoadCaseInfo loadCaseInfo, Vector3D rotationAxis, Mass massUnit, Length lengthUnit)
        {
            var i = loadCaseInfo;
            var areaUnit = Area.SquareMetre * (lengthUnit.ConvertTo(Length.Metre) * lengthUnit.ConvertTo(Length.Metre));
            var volumeUnit = Volume.CubicMetre * (areaUnit.ConvertTo(Area.SquareMetre) * lengthUnit.ConvertTo(Length.Metre));
            var secondMomentUnit = SecondMomentOfAreaOrIrregularMass.MetreToTheFourth * (areaUnit.ConvertTo(Area.SquareMetre) * areaUnit.ConvertTo(Area.SquareMetre));
            Position3D P(Point3D p) => Point3D.IsUndefined(p) ? Position3D.Undefined : p.ToPosition3D(lengthUnit);

            centerOfBuoyancy = P(i.CenterOfBuoyancy);
            centerOfFlotation = P(i.CenterOfFlotation);
            centerOfGravity = P(i.CenterOfGravity);
            compartmentResults = i.Compartments?.Select(c => new CompartmentResult(c, massUnit, lengthUnit, i.InputToGlobalTransform, rotationAxis)).ToList()
                                 ?? new List<CompartmentResult>();
            displacement = i.Displacement * massUnit;
            displacementVolume = i.DisplacementVolume * volumeUnit;
            hullDisplacement = i.HullDisplacement * massUnit;
            hullDisplacementVolume = i.HullDisplacementVolume * volumeUnit;
            hullDisplacementCenterOfVolume = P(i.HullDisplacementCenterOfVolume);
            beamDisplacement = i.BeamDisplacement * massUnit;
            beamDisplacementVolume = i.BeamDisplacementVolume * volumeUnit;
            beamDisplacementCenterOfVolume = P(i.BeamDisplacementCenterOfVolume);
            heel = i.Heel * Angle.Degree;
            trim = i.Trim * Angle.Degree;
            yaw = i.Yaw * Angle.Degree;
            waterlineZ = i.WaterlineZ * lengthUnit;
            waterlineArea = i.WaterlineArea * areaUnit;
            hydrostaticPotential = i.HydrostaticPotential;
            mass = i.Mass * massUnit;
            dryMass = i.DryMass * massUnit;
            compartmentContentMass = (i.Mass - i.DryMass) * massUnit;
            this.rotationAxis = rotationAxis;
            dryCenterOfGravity = P(i.DryCenterOfGravity);
            massBalanceError = i.MassBalanceError * massUnit;
            relativeMassBalanceError = i.RelativeMassBalanceError;
            xAlignmentError = i.AlignmentError.X * lengthUnit;
            yAlignmentError = i.AlignmentError.Y * lengthUnit;
            relativeXAlignmentError = i.RelativeAlignmentError.X;
            relativeYAlignmentError = i.RelativeAlignmentError.Y;
            gravityToBuoyancyHeight = i.GravityToBuoyancyHeight * lengthUnit;
            transverseMetacenter = P(i.Metacenter);
            transverseMetacentricHeight = i.MetacentricHeight * lengthUnit;
            longitudinalMetacenter = P(i.LongitudinalMetacenter);
            longitudinalMetacentricHeight = i.LongitudinalMetacentricHeight * lengthUnit;
            strongMetacenter = P(i.StrongMetacenter);
            strongMetacentricHeight = i.StrongMetacentricHeight * lengthUnit;
            weakMetacenter = P(i.WeakMetacenter);
            weakMetacentricHeight = i.WeakMetacentricHeight * lengthUnit;
            // The metacentric heights above are those with the free surface correction; the dry ones are those before it.
            freeSurfaceCorrection = i.TransverseFreeSurfaceCorrection * lengthUnit;
            longitudinalFreeSurfaceCorrection = i.LongitudinalFreeSurfaceCorrection * lengthUnit;
            strongFreeSurfaceCorrection = i.StrongFreeSurfaceCorrection * lengthUnit;
            weakFreeSurfaceCorrection = i.WeakFreeSurfaceCorrection * lengthUnit;
            transverseDryMetacentricHeight = transverseMetacentricHeight + freeSurfaceCorrection;
            longitudinalDryMetacentricHeight = longitudinalMetacentricHeight + longitudinalFreeSurfaceCorrection;
            strongDryMetacentricHeight = strongMetacentricHeight + strongFreeSurfaceCorrection;
            weakDryMetacentricHeight = weakMetacentricHeight + weakFreeSurfaceCorrection;
            strongAxis = i.StrongAxis;
            weakAxis = i.WeakAxis;
            strongRotationalStiffness = i.StrongRotationalStiffness;
            weakRotationalStiffness = i.WeakRotationalStiffness;
            strongSecondMomentOfFlotationArea = i.StrongSecondMomentOfFlotationArea * secondMomentUnit;
            weakSecondMomentOfFlotationArea = i.WeakSecondMomentOfFlotationArea * secondMomentUnit;
            strongSecondMomentOfAreaWithFreeSurfaceCorrection = i.StrongSecondMomentOfAreaWithFreeSurfaceCorrection * secondMomentUnit;
            weakSecondMomentOfAreaWithFreeSurfaceCorrection = i.WeakSecondMomentOfAreaWithFreeSurfaceCorrection * secondMomentUnit;
            rightingArm = i.RightingArm * lengthUnit;
            rightingMoment = i.RightingMoment;
            rotationalStiffness = i.RotationalStiffness;
            secondMomentOfArea = i.SecondMomentOfArea;
            isInEquilibrium = Math.Abs(i.RelativeMassBalanceError) < 1e-3 && Math.Abs(i.RelativeAlignmentError.X) < 1e-3 && Math.Abs(i.RelativeAlignmentError.Y) < 1e-3;
            isInStableEquilibrium = isInEquilibrium && i.MetacentricHeight > 0 && i.LongitudinalMetacentricHeight > 0;
            blockCoefficient = i.BlockCoefficient;
            haveInvalidDraftCuttingPlane = i.HaveInvalidDraftCuttingPlane;
            meanMouldedDraft = i.MeanMouldedDraft * lengthUnit;
            mouldedDraftAtMidsection = i.MouldedDraftAtMidsection * lengthUnit;
            mouldedBreadth = i.MouldedBreadth * lengthUnit;
            waterlineBreadth = i.WaterlineBreadth * lengthUnit;
            waterlineLength = i.WaterlineLength * lengthUnit;
        }
    }
}
