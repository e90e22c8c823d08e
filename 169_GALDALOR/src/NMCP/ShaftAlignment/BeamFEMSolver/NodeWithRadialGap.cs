/*
 * Models a beam finite-element node held inside a circular radial clearance, along with the
 * boundary-condition, vector, coordinate, force and displacement types it uses. A gap node picks
 * the two translational freedoms perpendicular to its gap-plane axis and drives them through
 * NodeBoundaryCondition entries. While in contact, it forces them to a point on the clearance
 * circle given by a contact angle; once released, it leaves them free. ReactionForceAngle,
 * IsInsideGapBoundary and DisplacementAngle read the inherited ReactionForce and Displacement
 * results, and IsConvergence only reads the Deviation that UpdateDeviation last stored.
 * NodeBoundaryCondition works out its reported type from its stiffness and forced displacement,
 * and the vector types wrap a three-element MathNet dense vector, with Direction kept at unit
 * length.
 */
#region

using System;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

#endregion

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    /// <summary>
    ///     节点固定平面内具有间隙
    /// </summary>
    public class NodeWithRadialGap : Node
    {
        /// <summary>
        /// Number of gap-controlled translational freedoms. It sizes the three per-node arrays
        /// below and bounds every loop over them; index 0 and index 1 are the two in-plane
        /// directions.
        /// </summary>
        public static readonly int GapFreedoms = 2;
        /// <summary>
        /// One degree expressed in radians, π/180 ≈ 0.01745.
        /// </summary>
        public static readonly double Tolerance = Math.PI / 180;
        /// <summary>
        /// Deviation that UpdateDeviation reports for a released node whose displacement has left
        /// the clearance circle. At π/2 it stays above any convergence tolerance smaller than a
        /// quarter turn, so IsConvergence fails for that node.
        /// </summary>
        public static readonly double DevitionFromContact2Free = Math.PI / 2;
        /// <summary>
        /// Positions of the two constrained translations in the inherited boundary-condition and
        /// result arrays. SetZeroGapBoundaryCondition fills them from the gap-plane axis.
        /// </summary>
        private readonly int[] _gapFreedomIndex = new int[GapFreedoms];
        /// <summary>
        /// Centre of the clearance circle in the two gap directions. Forced displacements and the
        /// inside test are measured from this point.
        /// </summary>
        private readonly double[] _radialGapCenterOffset = new double[GapFreedoms];
        /// <summary>
        /// Support stiffness for each gap direction, copied into the boundary condition each time
        /// contact is imposed.
        /// </summary>
        private readonly double[] _springStiffness = new double[GapFreedoms];
        /// <summary>
        /// Always holds a value wrapped to (-π, π] by the ContactPositionAngle setter.
        /// </summary>
        private double _contactPositionAngle;
        private double _gap;

        private CoordinateAxis _gapPlaneDirection;
        /// <summary>
        /// Raw angle as last assigned, stored without wrapping.
        /// </summary>
        private double _nextContactPositionAngle;

        /// <summary>
        /// Uses zero clearance, a gap plane normal to X, rigid supports and a centred circle, so
        /// the node starts forced to zero displacement in freedoms 1 and 2.
        /// </summary>
        public NodeWithRadialGap(Coordinate coordinate)
            : base(coordinate)
        {
            Gap = 0;
            GapPlaneDirection = CoordinateAxis.X;
            SpringStiffness[0] = NodeBoundaryCondition.RigidStiffness;
            SpringStiffness[1] = NodeBoundaryCondition.RigidStiffness;
            RadialGapCenterOffset[0] = 0;
            RadialGapCenterOffset[1] = 0;
            InitializeGapNode();
        }


        /// <summary>
        /// Same defaults as above, with a given clearance; a negative value throws from the Gap
        /// setter before Validate runs.
        /// </summary>
        public NodeWithRadialGap(Coordinate coordinate, double gap)
            : base(coordinate)
        {
            Gap = gap;
            GapPlaneDirection = CoordinateAxis.X;
            SpringStiffness[0] = NodeBoundaryCondition.RigidStiffness;
            SpringStiffness[1] = NodeBoundaryCondition.RigidStiffness;
            RadialGapCenterOffset[0] = 0;
            RadialGapCenterOffset[1] = 0;
            InitializeGapNode();
        }

        /// <summary>
        /// Also takes the gap-plane axis, which decides which two freedoms the clearance acts on.
        /// </summary>
        public NodeWithRadialGap(Coordinate coordinate, double gap, CoordinateAxis gapPlaneDirection)
            : base(coordinate)
        {
            Gap = gap;
            GapPlaneDirection = gapPlaneDirection;
            SpringStiffness[0] = NodeBoundaryCondition.RigidStiffness;
            SpringStiffness[1] = NodeBoundaryCondition.RigidStiffness;
            RadialGapCenterOffset[0] = 0;
            RadialGapCenterOffset[1] = 0;
            InitializeGapNode();
        }

        /// <summary>
        /// A stiffness that is zero or negative falls back to RigidStiffness, so the stiffness
        /// checks in Validate always pass for this overload.
        /// </summary>
        public NodeWithRadialGap(Coordinate coordinate, double gap, CoordinateAxis gapPlaneDirection,
            double springStiffnessY, double springStiffnessZ)
            : base(coordinate)
        {
            Gap = gap;
            GapPlaneDirection = gapPlaneDirection;
            if (springStiffnessY > 0)
                SpringStiffness[0] = springStiffnessY;
            else
                SpringStiffness[0] = NodeBoundaryCondition.RigidStiffness;
            if (springStiffnessZ > 0)
                SpringStiffness[1] = springStiffnessZ;
            else
                SpringStiffness[1] = NodeBoundaryCondition.RigidStiffness;
            RadialGapCenterOffset[0] = 0;
            RadialGapCenterOffset[1] = 0;
            InitializeGapNode();
        }

        /// <summary>
        /// Here only a stiffness whose absolute value is zero is replaced by RigidStiffness, so a
        /// negative value is kept. The two offsets move the circle centre and become the initial
        /// forced displacements.
        /// </summary>
        public NodeWithRadialGap(Coordinate coordinate, double gap, CoordinateAxis gapPlaneDirection,
            double springStiffnessY, double springStiffnessZ, double radialGapCenterOffsetY,
            double radialGapCenterOffsetZ)
            : base(coordinate)
        {
            Gap = gap;
            GapPlaneDirection = gapPlaneDirection;
            if (Math.Abs(springStiffnessY) > 0)
                SpringStiffness[0] = springStiffnessY;
            else
                SpringStiffness[0] = NodeBoundaryCondition.RigidStiffness;
            if (Math.Abs(springStiffnessZ) > 0)
                SpringStiffness[1] = springStiffnessZ;
            else
                SpringStiffness[1] = NodeBoundaryCondition.RigidStiffness;
            RadialGapCenterOffset[0] = radialGapCenterOffsetY;
            RadialGapCenterOffset[1] = radialGapCenterOffsetZ;
            InitializeGapNode();
        }

        /// <summary>
        /// Validation runs before the boundary setup, so a bad stiffness throws before any boundary
        /// condition is written.
        /// </summary>
        private void InitializeGapNode()
        {
            Validate();
            SetZeroGapBoundaryCondition();
        }


        /// <summary>
        /// Starts the node in contact with zero effective clearance: every freedom is released,
        /// then the two gap freedoms are forced to the circle centre with their stiffness.
        /// </summary>
        private void SetZeroGapBoundaryCondition()
        {
            IsContacting = true;
            // Clears earlier state on all of the node's freedoms, not only the gap pair.
            for (var i = 0; i < NodeFreedoms; i++)
                BoundaryCondition[i].UC = BoundaryConditionType.Free;
            // The constrained freedoms are the two perpendicular to the chosen axis, taken in
            // cyclic order: X gives (1, 2), Y gives (2, 0) and Z gives (0, 1). The first entry
            // pairs with the sine term and the second with the cosine term of the contact
            // position.
            switch (GapPlaneDirection)
            {
                case CoordinateAxis.X:
                    GapFreedomIndex[0] = 1;
                    GapFreedomIndex[1] = 2;
                    break;
                case CoordinateAxis.Y:
                    GapFreedomIndex[0] = 2;
                    GapFreedomIndex[1] = 0;
                    break;
                case CoordinateAxis.Z:
                    GapFreedomIndex[0] = 0;
                    GapFreedomIndex[1] = 1;
                    break;
            }

            // UC must be set before the two values, because its setter resets stiffness to
            // RigidStiffness and displacement to zero. With a zero offset and rigid stiffness, the
            // entry then reads back as Fixed rather than ForcedDisplacement, since
            // NodeBoundaryCondition reclassifies itself from its values.
            for (var i = 0; i < GapFreedomIndex.Length; i++)
            {
                var index = GapFreedomIndex[i];
                BoundaryCondition[index].UC = BoundaryConditionType.ForcedDisplacement;
                BoundaryCondition[index].ForcedDisplacement = RadialGapCenterOffset[i];
                BoundaryCondition[index].SpringStiffness = SpringStiffness[i];
            }
        }

        /// <summary>
        /// Rejects a negative clearance and a stiffness of exactly zero in either gap direction; a
        /// negative stiffness passes.
        /// </summary>
        private void Validate()
        {
            if (Gap < 0) throw new ArgumentOutOfRangeException("Gap", Gap, "Invalid gap value.");
            for (var i = 0; i < GapFreedoms; i++)
                if (Math.Abs(SpringStiffness[i]) <= 0)
                    throw new ArgumentOutOfRangeException(
                        "SpringStiffness[" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]",
                        SpringStiffness[i], "Invalid support stiffness.");
        }

        /// <summary>
        /// Set while the gap freedoms are held on the clearance circle. InitializeContactStatus and
        /// the constructors set it, and FreeFromContacting clears it.
        /// </summary>
        public bool IsContacting { get; set; }

        /// <summary>
        /// Clearance radius. Zero is allowed and turns the node into a plain support in
        /// InitializeContactStatus, UpdateDeviation and IsConvergence.
        /// </summary>
        public double Gap
        {
            get => _gap;
            set
            {
                if (value >= 0)
                    _gap = value;
                else
                    throw new ArgumentOutOfRangeException("Gap", value, "Invalid gap value.");
            }
        }

        public CoordinateAxis GapPlaneDirection
        {
            get => _gapPlaneDirection;
            private set => _gapPlaneDirection = value;
        }

        /// <summary>
        /// Returns the internal array itself, so writing into it changes which freedoms the node
        /// controls.
        /// </summary>
        public int[] GapFreedomIndex => _gapFreedomIndex;

        public double[] RadialGapCenterOffset => _radialGapCenterOffset;

        public double[] SpringStiffness => _springStiffness;

        /// <summary>
        /// Angular mismatch stored by UpdateDeviation and read by IsConvergence. It keeps its last
        /// value until UpdateDeviation runs again.
        /// </summary>
        public double Deviation { get; set; }

        /// <summary>
        /// Moves the contact point: the raw angle is stored, a wrapped copy goes into
        /// ContactPositionAngle, and both gap freedoms are forced onto the circle at that angle.
        /// </summary>
        public double NextContactPositionAngle
        {
            get => _nextContactPositionAngle;
            set
            {
                _nextContactPositionAngle = value;
                ContactPositionAngle = _nextContactPositionAngle;
                for (var i = 0; i < GapFreedoms; i++)
                {
                    var index = _gapFreedomIndex[i];
                    BoundaryCondition[index].UC = BoundaryConditionType.ForcedDisplacement;
                    // Because cos(πi) is +1 and then -1, and sin(θ - π/2) equals -cos θ, the
                    // targets are centre + Gap·(sin θ, cos θ). With Gap 0.1 and a centred circle,
                    // θ = 0 gives (0, 0.1) and θ = π/2 gives (0.1, 0).
                    BoundaryCondition[index].ForcedDisplacement =
                        Gap * Math.Cos(Math.PI * i) * Math.Sin(_nextContactPositionAngle - (Math.PI / 2) * i) +
                        RadialGapCenterOffset[i];
                    BoundaryCondition[index].SpringStiffness = SpringStiffness[i];
                }
            }
        }

        /// <summary>
        /// Puts the node in contact at the given angle, or pins it to the centre when the clearance
        /// is zero. In that zero case ContactPositionAngle is left unchanged.
        /// </summary>
        public void InitializeContactStatus(double contactPositionAngle = 0)
        {
            IsContacting = true;
            // A zero gap needs no angle, because the forced displacement is just the centre
            // offset.
            if (DoubleHelper.AreEqual(Gap, 0))
            {
                for (var i = 0; i < GapFreedomIndex.Length; i++)
                {
                    var index = GapFreedomIndex[i];
                    BoundaryCondition[index].UC = BoundaryConditionType.ForcedDisplacement;
                    BoundaryCondition[index].ForcedDisplacement = RadialGapCenterOffset[i];
                    BoundaryCondition[index].SpringStiffness = SpringStiffness[i];
                }

                return;
            }

            ContactPositionAngle = contactPositionAngle;
            // IsContacting was set true above, so only a NaN angle reaches the else branch, which
            // frees both gap freedoms.
            if (IsContacting && !double.IsNaN(contactPositionAngle))
            {
                for (var i = 0; i < _gapFreedomIndex.Length; i++)
                {
                    var index = _gapFreedomIndex[i];
                    BoundaryCondition[index].UC = BoundaryConditionType.ForcedDisplacement;
                    BoundaryCondition[index].ForcedDisplacement =
                        Gap * Math.Cos(Math.PI * i) * Math.Sin(contactPositionAngle - (Math.PI / 2) * i) +
                        RadialGapCenterOffset[i];
                    BoundaryCondition[index].SpringStiffness = SpringStiffness[i];
                }
            }
            else
            {
                for (var i = 0; i < GapFreedoms; i++)
                {
                    var index = _gapFreedomIndex[i];
                    BoundaryCondition[index].UC = BoundaryConditionType.Free;
                    BoundaryCondition[index].ForcedDisplacement = 0;
                    BoundaryCondition[index].SpringStiffness = 0;
                }
            }
        }

        /// <summary>
        /// Gives the sign of the shortest rotation that takes the contact angle toward the reaction
        /// angle. Below π the raw difference's sign is used; otherwise the path through ±π is
        /// shorter and the sign flips. For reaction 3.0 and contact -3.0 the difference is 6.0, so
        /// the result is -1, turning down past -π to 3.0. Equal angles give -1.
        /// </summary>
        public double UpdateDirection
        {
            get
            {
                double direction;
                if (Math.Abs(ReactionForceAngle - ContactPositionAngle) < Math.PI)
                    direction = ReactionForceAngle - ContactPositionAngle > 0 ? 1 : -1;
                else
                    direction = ReactionForceAngle - ContactPositionAngle < 0 ? 1 : -1;
                return direction;
            }
        }

        /// <summary>
        /// Returns the smallest absolute angle between the inputs, in [0, π]. The loop removes
        /// whole turns and the next step folds the remainder, so for 3.0 and -3.0 the raw 6.0
        /// becomes 2π - 6.0 ≈ 0.283.
        /// </summary>
        public double CalculateDeviation(double reactionForceAngle, double contactPositionAngle)
        {
            var deviation = Math.Abs(reactionForceAngle - contactPositionAngle);
            while (deviation > 2 * Math.PI) deviation -= 2 * Math.PI;
            if (deviation > Math.PI) deviation = Math.Abs(2 * Math.PI - deviation);
            return deviation;
        }

        /// <summary>
        /// Refreshes Deviation for the convergence test. It is zero for a zero gap, the angle
        /// between the reaction and the contact point while in contact, and for a released node
        /// either zero inside the circle or DevitionFromContact2Free outside it.
        /// </summary>
        public void UpdateDeviation()
        {
            if (DoubleHelper.AreEqual(Gap, 0))
            {
                Deviation = 0;
                return;
            }

            if (IsContacting)
                Deviation = CalculateDeviation(ReactionForceAngle, ContactPositionAngle);
            else
                Deviation = IsInsideGapBoundary ? 0 : DevitionFromContact2Free;
        }


        /// <summary>
        /// Angle of the negated reaction on the two gap freedoms. It uses the same atan2(first,
        /// second) order as the contact position, so the two angles compare directly. It is NaN
        /// while the node is released.
        /// </summary>
        public double ReactionForceAngle
        {
            get
            {
                double reactionForceAngle;
                if (IsContacting)
                {
                    var reactionForce = new double[GapFreedoms];
                    for (var i = 0; i < GapFreedoms; i++)
                    {
                        var index = GapFreedomIndex[i];
                        reactionForce[i] = ReactionForce[index, 0];
                    }

                    // Negating both components before atan2 turns the result by π relative to the
                    // reaction itself.
                    reactionForceAngle = Math.Atan2(-reactionForce[0], -reactionForce[1]);
                }
                else
                {
                    reactionForceAngle = double.NaN;
                }

                return reactionForceAngle;
            }
        }


        /// <summary>
        /// The setter wraps any angle into (-π, π] through atan2(sin, cos): 3π/2 is stored as -π/2,
        /// and NaN stays NaN.
        /// </summary>
        public double ContactPositionAngle
        {
            get => _contactPositionAngle;
            set => _contactPositionAngle = Math.Atan2(Math.Sin(value), Math.Cos(value));
        }


        /// <summary>
        /// Releases the two gap freedoms so they carry neither stiffness nor forced displacement;
        /// the node's other freedoms keep their conditions.
        /// </summary>
        public void FreeFromContacting()
        {
            // Setting UC to Free already zeroes both values, so the two assignments after it match
            // the current values and change nothing.
            for (var i = 0; i < GapFreedoms; i++)
            {
                var index = GapFreedomIndex[i];
                BoundaryCondition[index].UC = BoundaryConditionType.Free;
                BoundaryCondition[index].ForcedDisplacement = 0;
                BoundaryCondition[index].SpringStiffness = 0;
            }

            IsContacting = false;
        }

        /// <summary>
        /// A contacting node always counts as inside. A released node is inside when its
        /// displacement lies within or on the circle: Gap 0.1, centre (0, 0) and displacement
        /// (0.06, 0.08) give a distance of 0.1, which counts as inside.
        /// </summary>
        public bool IsInsideGapBoundary
        {
            get
            {
                bool isInsideGapBoundary;
                if (IsContacting)
                {
                    isInsideGapBoundary = true;
                }
                else
                {
                    var displacement = new double[GapFreedoms];
                    for (var i = 0; i < GapFreedoms; i++)
                    {
                        var index = GapFreedomIndex[i];
                        displacement[i] = Displacement[index, 0];
                    }

                    isInsideGapBoundary =
                        Math.Sqrt(Math.Pow(displacement[0] - RadialGapCenterOffset[0], 2) +
                                  Math.Pow(displacement[1] - RadialGapCenterOffset[1], 2)) <= Gap;
                }

                return isInsideGapBoundary;
            }
        }


        /// <summary>
        /// Angle of the displacement measured from the circle centre, with the support deflection
        /// (reaction divided by stiffness) added back. With RigidStiffness that added term is close
        /// to zero. It uses the same atan2(first, second) order as the contact position.
        /// </summary>
        public double DisplacementAngle
        {
            get
            {
                var d = new double[GapFreedoms];
                for (var i = 0; i < GapFreedoms; i++)
                {
                    var index = GapFreedomIndex[i];
                    d[i] = Displacement[index, 0] - RadialGapCenterOffset[i] +
                           ReactionForce[index, 0] /
                           SpringStiffness[i];
                }

                return Math.Atan2(d[0], d[1]);
            }
        }

        /// <summary>
        /// Converged when the gap is zero or the stored Deviation is below the tolerance, so
        /// UpdateDeviation has to run after each solve and before this test.
        /// </summary>
        public override bool IsConvergence(double tolerance)
        {
            if (DoubleHelper.AreEqual(Gap, 0)) return true;
            if (Math.Abs(Deviation) < tolerance) return true;

            return false;
        }
    }

    /// <summary>
    ///     Specifies the boundary conditions for translational degrees of freedom of node.
    /// </summary>
    public enum BoundaryConditionType
    {
        /// <summary>
        ///     The node is free to displacement.
        /// </summary>
        Free = 0,

        /// <summary>
        ///     The node is fixed.
        /// </summary>
        Fixed = 1,

        /// <summary>
        ///     The node is suppored by a spring with stiffness.
        /// </summary>
        SpringSupported = 2,

        /// <summary>
        ///     The translations of the node are specified.
        /// </summary>
        ForcedDisplacement = 3
    }

    /// <summary>
    ///     The boundary conditions for translational degrees of freedom of node.
    /// </summary>
    public class NodeBoundaryCondition
    {
        /// <summary>
        /// Math.Abs of double.MaxValue is double.MaxValue itself. This value marks a rigid support,
        /// and it is the value that classifies an entry as Fixed.
        /// </summary>
        public static readonly double RigidStiffness = Math.Abs(double.MaxValue);
        public static readonly double RigidStiffnessRatio = 100000;


        private BoundaryConditionType _uc;

        // For translational degrees of freedom
        private double _forcedDisplacement;

        /// <summary>
        /// Starts out rigid, but the constructor sets UC to Free, which zeroes it.
        /// </summary>
        private double _springStiffness = RigidStiffness;

        public NodeBoundaryCondition()
        {
            UC = BoundaryConditionType.Free;
        }

        /// <summary>
        ///     Gets or sets the Boundary Condition.
        /// </summary>
        public BoundaryConditionType UC
        {
            // Reading UC first reclassifies the entry from its current stiffness and displacement,
            // so the returned type reflects the values rather than the last assignment.
            get
            {
                UpdateBoundaryCondition();
                return _uc;
            }
            // Assigning a type resets the values: Free zeroes both, and every other type sets
            // RigidStiffness with zero displacement. Because of the reclassification on read,
            // SpringSupported or ForcedDisplacement reads back as Fixed until a non-rigid
            // stiffness or a nonzero displacement is assigned.
            set
            {
                _uc = value;
                switch (_uc)
                {
                    case BoundaryConditionType.Free:
                        _springStiffness = 0;
                        _forcedDisplacement = 0;
                        break;
                    case BoundaryConditionType.Fixed:
                        _springStiffness = RigidStiffness;
                        _forcedDisplacement = 0;
                        break;
                    case BoundaryConditionType.SpringSupported:
                        _springStiffness = RigidStiffness;
                        _forcedDisplacement = 0;
                        break;
                    case BoundaryConditionType.ForcedDisplacement:
                        _springStiffness = RigidStiffness;
                        _forcedDisplacement = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// The order of tests matters, because rigid stiffness is also nonzero and Fixed has to be
        /// tested before SpringSupported. Any nonzero displacement gives ForcedDisplacement
        /// whatever the stiffness, so the four tests cover every combination.
        /// </summary>
        private void UpdateBoundaryCondition()
        {
            if (DoubleHelper.AreEqual(_springStiffness, 0) && DoubleHelper.AreEqual(_forcedDisplacement, 0))
            {
                _uc = BoundaryConditionType.Free;
            }
            else if (DoubleHelper.AreEqual(_springStiffness, RigidStiffness) && DoubleHelper.AreEqual(_forcedDisplacement, 0))
            {
                _uc = BoundaryConditionType.Fixed;
            }
            else if (!DoubleHelper.AreEqual(_springStiffness, 0) && DoubleHelper.AreEqual(_forcedDisplacement, 0))
            {
                _uc = BoundaryConditionType.SpringSupported;
            }
            else if (!DoubleHelper.AreEqual(_forcedDisplacement, 0))
            {
                _uc = BoundaryConditionType.ForcedDisplacement;
            }
        }

        public double SpringStiffness
        {
            get => _springStiffness;
            set
            {
                // Only a change, as judged by DoubleHelper.AreEqual, stores the value and triggers
                // reclassification.
                if (!DoubleHelper.AreEqual(_springStiffness, value))
                {
                    _springStiffness = value;
                    UpdateBoundaryCondition();
                }
            }
        }

        public double ForcedDisplacement
        {
            get => _forcedDisplacement;
            set
            {
                // Same rule as SpringStiffness: an unchanged value leaves both the value and the
                // type untouched.
                if (!DoubleHelper.AreEqual(_forcedDisplacement, value))
                {
                    _forcedDisplacement = value;
                    UpdateBoundaryCondition();
                }
            }
        }
    }

    /// <summary>
    ///     The vector quantity.
    /// </summary>
    public class VectorQuantity
    {
        /// <summary>
        ///     Vector.
        /// </summary>
        protected Vector _vector = new DenseVector(3);

        /// <summary>
        ///     Vector quatity with zero value.
        /// </summary>
        public VectorQuantity()
        {
            Vector[0] = 0;
            Vector[1] = 0;
            Vector[2] = 0;
        }

        /// <summary>
        ///     Vector quatity with user provided values.
        /// </summary>
        /// <param name="x">The first parameter.</param>
        /// <param name="y">The second parameter.</param>
        /// <param name="z">The third parameter.</param>
        public VectorQuantity(double x, double y, double z)
        {
            // Each write goes through the virtual Vector getter. For a Direction that getter
            // returns the field unchanged, so nothing is normalised here and the Direction
            // constructor normalises afterwards.
            Vector[0] = x;
            Vector[1] = y;
            Vector[2] = z;
        }

        /// <summary>
        ///     Vector quatity with user provided vector.
        /// </summary>
        /// <param name="vector">The user provided vector.</param>
        public VectorQuantity(Vector vector)
        {
            // A null vector and a vector without exactly three entries both throw
            // ArgumentOutOfRangeException. The caller's vector object itself is stored, so later
            // changes made through it show up in this instance.
            if (vector == null)
                throw new ArgumentOutOfRangeException("Invalid vector.");
            if (vector.Count == 3)
                Vector = vector;
            else
                throw new ArgumentOutOfRangeException("Invalid vector.");
        }

        /// <summary>
        /// Virtual so that Direction can renormalise on every whole-vector assignment.
        /// </summary>
        public virtual Vector Vector
        {
            get => _vector;
            set => _vector = value;
        }

        /// <summary>
        ///     Gets the resultant of vector Resultant = sqrt(x^2 + y^2 +
        ///     z^2)
        /// </summary>
        public double Resultant => Vector.Norm(2);
    }

    /// <summary>
    ///     The unit direction vector dir = (cosx,cosy,cosz)
    ///     cosx - The cosine of the angle between the vector and the x-axis
    ///     cosy - The cosine of the angle between the vector and the y-axis
    ///     cosz - The cosine of the angle between the vector and the z-axis
    /// </summary>
    public class Direction : VectorQuantity
    {
        /// <summary>
        ///     Direction with user-provided values.
        /// </summary>
        /// <param name="cosX">The user-provided cosX value.</param>
        /// <param name="cosY">The user-provided cosY value.</param>
        /// <param name="cosZ">The user-provided cosZ value.</param>
        public Direction(double cosX, double cosY, double cosZ)
            : base(cosX, cosY, cosZ)
        {
            // Rejects an all-zero direction before normalising. Normalising divides by the
            // Euclidean length, so (3, 0, 4) becomes (0.6, 0, 0.8).
            if (DoubleHelper.AreEqual(cosX, 0) && DoubleHelper.AreEqual(cosY, 0) && DoubleHelper.AreEqual(cosZ, 0))
                throw new ArgumentOutOfRangeException("Invalid dirction vector.");
            Normalize();
        }

        /// <summary>
        ///     Direction with user-provided vector.
        /// </summary>
        /// <param name="vector">The user-provided vector.</param>
        public Direction(Vector vector)
            : base(vector)
        {
            if (Vector[0] == 0 && Vector[1] == 0 && Vector[2] == 0)
                throw new ArgumentOutOfRangeException("Invalid dirction vector.");
            Normalize();
        }

        /// <summary>
        ///     Sets the direction value.
        /// </summary>
        /// <param name="cosX">The user-provided cosX value.</param>
        /// <param name="cosY">The user-provided cosY value.</param>
        /// <param name="cosZ">The user-provided cosZ value.</param>
        public void SetDirection(double cosX, double cosY, double cosZ)
        {
            // Components are written in place and then rescaled together, so the three arguments
            // need not already form a unit vector.
            if (DoubleHelper.AreEqual(cosX, 0) && DoubleHelper.AreEqual(cosY, 0) && DoubleHelper.AreEqual(cosZ, 0))
                throw new ArgumentOutOfRangeException("Invalid dirction vector.");
            Vector[0] = cosX;
            Vector[1] = cosY;
            Vector[2] = cosZ;
            Normalize();
        }

        /// <summary>
        /// Every whole-vector assignment is normalised, and that rescales the assigned vector
        /// object in place.
        /// </summary>
        public override Vector Vector
        {
            get => _vector;
            set
            {
                _vector = value;
                Normalize();
            }
        }

        /// <summary>
        ///     The cosine of the angle between the vector and the x-axis.
        /// </summary>
        public double CosX
        {
            // The cosine setters write one component directly and do not renormalise, so the
            // vector can lose unit length until SetDirection or a Vector assignment runs.
            get => Vector[0];
            set => Vector[0] = value;
        }

        /// <summary>
        ///     The cosine of the angle between the vector and the y-axis.
        /// </summary>
        public double CosY
        {
            get => Vector[1];
            set => Vector[1] = value;
        }

        /// <summary>
        ///     The cosine of the angle between the vector and the z-axis.
        /// </summary>
        public double CosZ
        {
            get => Vector[2];
            set => Vector[2] = value;
        }

        /// <summary>
        ///     Normalize the vector dir = (x/r, y/r,
        ///     z/r), r is the resultant of vector.
        /// </summary>
        private void Normalize()
        {
            // The length is read once before dividing, because dividing one component would change
            // Resultant for the next one. A zero length throws instead.
            if (Resultant > 0)
            {
                var r = Resultant;
                Vector[0] = Vector[0] / r;
                Vector[1] = Vector[1] / r;
                Vector[2] = Vector[2] / r;
            }
            else
            {
                throw new InvalidOperationException("Resultant is zero.");
            }
        }
    }

    /// <summary>
    /// Names the axis normal to a gap plane. SetZeroGapBoundaryCondition maps each value to the two
    /// other translational freedoms.
    /// </summary>
    public enum CoordinateAxis
    {
        /// <summary>
        ///     The coordinate axis x coincides with local  axis x.
        /// </summary>
        X = 0,

        /// <summary>
        ///     The coordinate axis x coincides with local  axis y.
        /// </summary>
        Y = 1,

        /// <summary>
        ///     The coordinate axis x coincides with local  axis z.
        /// </summary>
        Z = 2
    }

    /// <summary>
    ///     Coordinates of location.
    /// </summary>
    public class Coordinate : VectorQuantity
    {
        /// <summary>
        /// Starts at the origin through the base parameterless constructor.
        /// </summary>
        public Coordinate()
        {
        }

        public Coordinate(double x, double y, double z)
            : base(x, y, z)
        {
        }

        /// <summary>
        /// X, Y and Z are views of components 0, 1 and 2 of the wrapped vector.
        /// </summary>
        public double X
        {
            get => Vector[0];
            set => Vector[0] = value;
        }

        public double Y
        {
            get => Vector[1];
            set => Vector[1] = value;
        }

        public double Z
        {
            get => Vector[2];
            set => Vector[2] = value;
        }
    }

    /// <summary>
    ///     Forces.
    /// </summary>
    public class Force : VectorQuantity
    {
        /// <summary>
        /// Zero force. FX, FY and FZ read and write components 0, 1 and 2.
        /// </summary>
        public Force()
        {
        }

        public Force(double x, double y, double z)
            : base(x, y, z)
        {
        }

        /// <summary>
        ///     Relative to x-direction.
        /// </summary>
        public double FX
        {
            get => Vector[0];
            set => Vector[0] = value;
        }

        /// <summary>
        ///     Relative to y-direction.
        /// </summary>
        public double FY
        {
            get => Vector[1];
            set => Vector[1] = value;
        }

        /// <summary>
        ///     Relative to z-direction.
        /// </summary>
        public double FZ
        {
            get => Vector[2];
            set => Vector[2] = value;
        }
    }

    /// <summary>
    ///     Displacements.
    /// </summary>
    public class Displacement : VectorQuantity
    {
        /// <summary>
        /// Zero displacement. DeltaX, DeltaY and DeltaZ read and write components 0, 1 and 2.
        /// </summary>
        public Displacement()
        {
        }

        public Displacement(double x, double y, double z)
            : base(x, y, z)
        {
        }

        /// <summary>
        ///     Relative to x-direction.
        /// </summary>
        public double DeltaX
        {
            get => Vector[0];
            set => Vector[0] = value;
        }

        /// <summary>
        ///     Relative to y-direction.
        /// </summary>
        public double DeltaY
        {
            get => Vector[1];
            set => Vector[1] = value;
        }

        /// <summary>
        ///     Relative to z-direction.
        /// </summary>
        public double DeltaZ
        {
            get => Vector[2];
            set => Vector[2] = value;
        }
    }
}
