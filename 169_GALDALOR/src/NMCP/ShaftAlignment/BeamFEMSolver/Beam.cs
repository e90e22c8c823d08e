/*
 * Models one straight two-node 3D frame element with six freedoms per node and a shear-deformable
 * stiffness. The constructor fixes the nodes, section, material and local Y axis, and the local Z
 * axis follows from those. Initialize must build the transformation matrix first, because the
 * global stiffness and the global load vector are both rotated by it. Once the nodes carry solved
 * displacements, Postprocessing adds this element's end forces and reactions into both nodes.
 * CalculateResultAlongBeamline samples displacement, slope, shear, moment and stress at evenly
 * spaced points, and OutputBeamline appends those samples to a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    /// <summary>
    /// Derived classes can replace the stiffness and the beamline sampling through the virtual
    /// members, and the protected setters for Ke and the per-point lists let them store their own
    /// results.
    /// </summary>
    public class Beam
    {
        /// <summary>
        /// Local freedoms are ordered per node as three translations then three rotations, with the
        /// start node in slots 0–5 and the end node in 6–11; every 12-row matrix and vector here
        /// follows that layout.
        /// </summary>
        public readonly int BeamFreedoms = 12;

        private Node _startNode;
        private Node _endNode;

        private CrossSection _crossSection;
        /// <summary>
        /// The Z axis is never set on its own; the DirectionY setter derives it.
        /// </summary>
        private Direction _directionY;
        private Direction _directionZ;
        /// <summary>
        /// Stiffness already rotated to global axes; null until Initialize runs.
        /// </summary>
        private Matrix _ke;
        /// <summary>
        /// Equivalent nodal load vector in global axes; null until Initialize runs.
        /// </summary>
        private Matrix _fe;
        /// <summary>
        /// The 3×3 rotation block repeated four times along the diagonal, so one multiplication
        /// rotates both nodes' translations and rotations.
        /// </summary>
        private Matrix _lambda;

        /// <summary>
        /// Distributed load intensity per unit length at the start node, in local axes; the load
        /// varies linearly to _pEnd. The reference is readonly, so callers change the components in
        /// place. Fe is built from it only inside Initialize, so later changes need another
        /// Initialize.
        /// </summary>
        private readonly Force _pStart = new Force();
        private readonly Force _pEnd = new Force();

        /// <summary>
        /// Shared by every beam: target distance between sampled points, in the same length unit as
        /// the node coordinates.
        /// </summary>
        private static double _beamPointSpacing = 0.05;
        /// <summary>
        /// Shared cap on the number of sampled points per beam; on long beams it overrides the
        /// spacing.
        /// </summary>
        private static int _maxBeamPoints = 5;

        /// <summary>
        /// Per-point results. All lists are appended together in one loop, so index i refers to the
        /// same point in every list.
        /// </summary>
        private List<Coordinate> _beamPointCoordinate = new List<Coordinate>();
        private List<Displacement> _beamPointDisplacement = new List<Displacement>();

        private List<double> _beamPointSlopeY = new List<double>();
        private List<double> _beamPointSlopeZ = new List<double>();

        private List<double> _beamPointBendingMomentY = new List<double>();
        private List<double> _beamPointBendingMomentZ = new List<double>();

        private List<double> _beamPointShearingForceY = new List<double>();
        private List<double> _beamPointShearingForceZ = new List<double>();

        private List<double> _beamPointBendingStressY = new List<double>();
        private List<double> _beamPointBendingStressZ = new List<double>();

        private List<double> _beamPointShearStressY = new List<double>();
        private List<double> _beamPointShearStressZ = new List<double>();

        /// <summary>
        /// Replaced by the constructor argument.
        /// </summary>
        private Material _material = Material.Steel;


        /// <summary>
        /// Assignment order matters: the DirectionY setter reads DirectionX, which needs both
        /// nodes, so the nodes must be set first. Throws if any argument is null, if the nodes
        /// coincide (through L), or if directionY is not perpendicular to the beam axis within
        /// 1e-6.
        /// </summary>
        public Beam(Node startNode, Node endNode, CrossSection crossSection, Material material, Direction directionY)
        {
            this.StartNode = startNode;
            this.EndNode = endNode;
            this.CrossSection = crossSection;
            this.Material = material;
            this.DirectionY = directionY;
        }

        public static double BeamPointSpacing
        {
            get
            {
                return _beamPointSpacing;
            }
            set
            {
                // Zero or negative spacing is rejected, so the point-count division in
                // CalculateResultAlongBeamline never divides by zero.
                if (value > 0)
                {
                    _beamPointSpacing = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointSpacing", value, "Beam point spacing must be greater than zero.");
                }
            }
        }

        public static int MaxBeamPoints
        {
            get
            {
                return _maxBeamPoints;
            }
            set
            {
                // At least 2 keeps both end points and makes the step divisor, pointNumber − 1, at
                // least 1.
                if (value >= 2)
                {
                    _maxBeamPoints = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("MaxBeamPoints", value, "Max beam point number must be greater than 2.");
                }
            }
        }

        public int Id { get; set; }

        public Node StartNode
        {
            get
            {
                return _startNode;
            }
            set
            {
                if (value != null)
                {
                    this._startNode = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("StartNode", value, "Invalid start node of beam.");
                }
            }
        }

        public bool IsStartNode(Node node)
        {
            return (StartNode == node);
        }

        public Node EndNode
        {
            get
            {
                return _endNode;
            }
            set
            {
                if (value != null)
                {
                    this._endNode = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("EndNode", value, "Invalid end node of beam.");
                }
            }
        }

        public bool IsEndNode(Node node)
        {
            return (EndNode == node);
        }

        internal CrossSection CrossSection
        {
            get
            {
                return _crossSection;
            }
            private set
            {
                if (value != null)
                {
                    this._crossSection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CrossSection", value, "Invalid cross section.");
                }
            }
        }

        /// <summary>
        /// Unit vector from the start node to the end node, recomputed from the current coordinates
        /// on each read. Example: start (0,0,0) and end (3,4,0) give L = 5 and (0.6, 0.8, 0).
        /// </summary>
        public Direction DirectionX
        {
            get
            {
                return new Direction((EndNode.Coordinate.X - StartNode.Coordinate.X) / L, (EndNode.Coordinate.Y - StartNode.Coordinate.Y) / L, (EndNode.Coordinate.Z - StartNode.Coordinate.Z) / L);
            }
        }

        public Direction DirectionY
        {
            get
            {
                return _directionY;
            }
            private set
            {
                if (value != null)
                {
                    // A dot product above 1e-6 means directionY has a component along the beam
                    // axis, so it cannot serve as a local axis.
                    if (Math.Abs(value.Vector.DotProduct(DirectionX.Vector)) < 1e-6)
                    {
                        this._directionY = value;
                        // Z is only ever set here, as X × Y, which keeps the local frame
                        // right-handed and keeps Z in step with Y.
                        this.DirectionZ = new Direction(MathNetHelp.CrossProduct(DirectionX.Vector, value.Vector));
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("CosY", value, "Invalid directioin vector of local Z axis.");
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CosY", value, "Invalid directioin vector of local Z axis.");
                }
            }
        }

        public Direction DirectionZ
        {
            get
            {
                return _directionZ;
            }
            private set
            {
                if (value != null)
                {
                    this._directionZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CosZ", value, "Invalid direction vector of local Z axis.");
                }
            }
        }

        /// <summary>
        /// Recomputed from the node coordinates on every read, so moving a node changes it.
        /// Coincident nodes throw here, before DirectionX would divide by zero.
        /// </summary>
        public double L
        {
            get
            {
                VectorQuantity v = new VectorQuantity((Vector)(EndNode.Coordinate.Vector - StartNode.Coordinate.Vector));

                if (v.Resultant > 0)
                {
                    return v.Resultant;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("L", v.Resultant, "Invalid beam length.");
                }
            }
        }

        /// <summary>
        /// Each power re-reads L, so every use recomputes the node distance.
        /// </summary>
        private double L2
        {
            get
            {
                return Math.Pow(L, 2);
            }
        }

        private double L3
        {
            get
            {
                return Math.Pow(L, 3);
            }
        }

        private double L4
        {
            get
            {
                return Math.Pow(L, 4);
            }
        }

        /// <summary>
        /// Total mass as length × density × the section's constant Area.
        /// </summary>
        public double M
        {
            get
            {
                return L * Material.Density * CrossSection.Area;
            }
        }

        /// <summary>
        /// Returns the live object, so loads are applied by setting its components.
        /// </summary>
        public Force PStart
        {
            get
            {
                return _pStart;
            }
        }

        public Force PEnd
        {
            get
            {
                return _pEnd;
            }
        }

        /// <summary>
        /// Setter accepts only a BeamFreedoms × BeamFreedoms matrix. It is protected so that an
        /// override of CalculateKe can store its own result.
        /// </summary>
        public Matrix Ke
        {
            get
            {
                return _ke;
            }
            protected set
            {
                if (value != null && value.ColumnCount == value.RowCount && value.RowCount == BeamFreedoms)
                {
                    this._ke = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid element stiffness matrix.");
                }
            }
        }

        /// <summary>
        /// Accepts only a 12×1 column.
        /// </summary>
        public Matrix Fe
        {
            get
            {
                return _fe;
            }
            private set
            {
                if (value != null && value.ColumnCount == 1 && value.RowCount == BeamFreedoms)
                {
                    this._fe = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid element force vector.");
                }
            }
        }

        public Matrix Lambda
        {
            get
            {
                return _lambda;
            }
            private set
            {
                if (value != null && value.ColumnCount == value.RowCount && value.RowCount == BeamFreedoms)
                {
                    this._lambda = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid element coordinate transformation matirx.");
                }
            }
        }

        /// <summary>
        /// The setters reject null so the Add calls during sampling never hit a missing list.
        /// </summary>
        public List<Coordinate> BeamPointCoordinate
        {
            get
            {
                return _beamPointCoordinate;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointCoordinate = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointCoordinate", value, "Invalid list of beam point coordinates.");
                }
            }
        }

        public List<Displacement> BeamPointDisplacement
        {
            get
            {
                return _beamPointDisplacement;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointDisplacement = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointDisplacement", value, "Invalid list of beam point displacements.");
                }
            }
        }

        public List<double> BeamPointSlopeY
        {
            get
            {
                return _beamPointSlopeY;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointSlopeY = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointSlopeY", value, "Invalid list of beam point slopes.");
                }
            }
        }

        public List<double> BeamPointSlopeZ
        {
            get
            {
                return _beamPointSlopeZ;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointSlopeZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointSlopeZ", value, "Invalid list of beam point slopes.");
                }
            }
        }

        public List<double> BeamPointBendingMomentY
        {
            get
            {
                return _beamPointBendingMomentY;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointBendingMomentY = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointBendingMomentY", value, "Invalid list of beam point bending momnet about local Y axis.");
                }
            }
        }

        public List<double> BeamPointBendingMomentZ
        {
            get
            {
                return _beamPointBendingMomentZ;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointBendingMomentZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointBendingMomentZ", value, "Invalid list of beam point bending momnet about local Z axis.");
                }
            }
        }

        public List<double> BeamPointShearingForceY
        {
            get
            {
                return _beamPointShearingForceY;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointShearingForceY = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointShearingForceY", value, "Invalid list of beam point shearing force along local Y axis.");
                }
            }
        }

        public List<double> BeamPointShearingForceZ
        {
            get
            {
                return _beamPointShearingForceZ;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointShearingForceZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointShearingForceZ", value, "Invalid list of beam point shearing force along local Z axis.");
                }
            }
        }

        public List<double> BeamPointBendingStressY
        {
            get
            {
                return _beamPointBendingStressY;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointBendingStressY = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointBendingStressY", value, "Invalid list of beam point bending stress in local Y direction.");
                }
            }
        }

        public List<double> BeamPointBendingStressZ
        {
            get
            {
                return _beamPointBendingStressZ;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointBendingStressZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointBendingStressZ", value, "Invalid list of beam point bending stress in local Z direction.");
                }
            }
        }

        public List<double> BeamPointShearStressY
        {
            get
            {
                return _beamPointShearStressY;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointShearStressY = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointShearStressY", value, "Invalid list of beam point shear stress in local Y direction.");
                }
            }
        }

        public List<double> BeamPointShearStressZ
        {
            get
            {
                return _beamPointShearStressZ;
            }
            protected set
            {
                if (value != null)
                {
                    this._beamPointShearStressZ = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamPointShearStressZ", value, "Invalid list of beam point shear stress in local Z direction.");
                }
            }
        }

        public Material Material
        {
            get
            {
                return _material;
            }
            set
            {
                if (value != null)
                {
                    this._material = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Material", value, "Invalid material.");
                }
            }
        }

        /// <summary>
        /// CalculateKe and CalculateFe both multiply by Lambda, which is null until CalculateLambda
        /// runs, so this order is required. Ke and Fe are stored, so Initialize must run again
        /// after node positions, loads or gravity change.
        /// </summary>
        public void Initialize()
        {
            CalculateLambda();
            CalculateKe();
            CalculateFe();
        }

        /// <summary>
        /// Builds the 12×12 rotation Λ from the three local unit axes. Throws
        /// InvalidOperationException when the axes are not mutually perpendicular within 0.001.
        /// </summary>
        private void CalculateLambda()
        {
            // The orthogonality check is repeated because DirectionX follows the current node
            // coordinates, which may differ from those in place when DirectionY was validated.
            if (Math.Abs(this.DirectionX.Vector.DotProduct(this.DirectionY.Vector)) <= 0.001 && Math.Abs(this.DirectionY.Vector.DotProduct(this.DirectionZ.Vector)) <= 0.001 && Math.Abs(this.DirectionZ.Vector.DotProduct(this.DirectionX.Vector)) <= 0.001)
            {
                // create local coordinate transformation matrix
                DenseMatrix lambda = new DenseMatrix(3, 3);

                // Rows hold the local x, y and z unit vectors in global components, so multiplying
                // a global vector by lambda gives its local components.
                Direction dx = this.DirectionX;
                Direction dy = this.DirectionY;
                Direction dz = this.DirectionZ;

                lambda[0, 0] = dx.CosX;
                lambda[0, 1] = dx.CosY;
                lambda[0, 2] = dx.CosZ;

                lambda[1, 0] = dy.CosX;
                lambda[1, 1] = dy.CosY;
                lambda[1, 2] = dy.CosZ;

                lambda[2, 0] = dz.CosX;
                lambda[2, 1] = dz.CosY;
                lambda[2, 2] = dz.CosZ;

                // extend to global coodinate system
                int iIndex = 0;
                int jIndex = 0;
                this.Lambda = new DenseMatrix(this.BeamFreedoms, this.BeamFreedoms);

                // The four blocks cover start translations, start rotations, end translations and
                // end rotations.
                for (int i = 0; i < 4; i++)
                {
                    this.Lambda.SetSubMatrix(iIndex, 3, jIndex, 3, lambda);
                    iIndex += 3;
                    jIndex += 3;
                }
            }
            else
            {
                throw new InvalidOperationException("Invalid direction cosines with global coordinate system.");
            }
        }

        /// <summary>
        /// Builds the local 12×12 stiffness with shear deformation from section and material
        /// properties, then stores it rotated to global axes. Any override must still produce a
        /// 12×12 matrix for the Ke setter.
        /// </summary>
        protected virtual void CalculateKe()
        {
            // unpack section and material properties
            double A = this.CrossSection.Area;
            double ay = this.CrossSection.ShearAreaY;
            double az = this.CrossSection.ShearAreaZ;
            double Iy = this.CrossSection.IY;
            double Iz = this.CrossSection.IZ;
            double J = this.CrossSection.J;
            double E = this.Material.E;
            double G = this.Material.G;
            double mu = this.Material.Nu;

            // calculate shear displacement factors
            double psi_y = 0;
            double psi_z = 0;

            // A zero shear area leaves psi at 0, and every term below then reduces to the plain
            // Euler–Bernoulli stiffness.
            if (ay > 0)
            {
                // With G = E/(2(1+ν)) this equals 12EIz/(G·ay·L²). Example: ν = 0.3, Iz = 1e-6, ay
                // = 1e-3 and L = 1 give psi_y = 24·1.3·1e-6/1e-3 = 0.0312.
                psi_y = 24.0 * (1 + mu) * Iz / (ay * L2);
            }

            if (az > 0)
            {
                psi_z = 24.0 * (1 + mu) * Iy / (az * L2);
            }

            DenseMatrix ke = new DenseMatrix(BeamFreedoms, BeamFreedoms);

            // items independently
            ke[0, 0] = E * A / L;
            // Indices 0/6 are axial, 1/7 and 2/8 are transverse translations along local y and z,
            // 3/9 are torsion, and 4/10 and 5/11 are rotations about local y and z.
            ke[1, 1] = 12.0 * E * Iz / (L3 * (1 + psi_y));
            ke[2, 2] = 12.0 * E * Iy / (L3 * (1 + psi_z));
            ke[3, 3] = G * J / L;
            // The signs of ke[4,2] and ke[5,1] are opposite because a positive rotation about y
            // tilts the axis toward −z, while a positive rotation about z tilts it toward +y. The
            // shape functions below use the same convention.
            ke[4, 2] = -6.0 * E * Iy / (L2 * (1 + psi_z));
            ke[4, 4] = (4.0 + psi_z) * E * Iy / (L * (1 + psi_z));
            ke[5, 1] = 6.0 * E * Iz / (L2 * (1 + psi_y));
            ke[5, 5] = (4.0 + psi_y) * E * Iz / (L * (1 + psi_y));


            // items derived directly
            ke[6, 0] = -ke[0, 0];
            // End-node entries follow from the equilibrium of the two ends: equal and opposite
            // coupling, with the same diagonal stiffness as the start node.
            ke[6, 6] = ke[0, 0];

            ke[7, 1] = -ke[1, 1];
            ke[7, 5] = -ke[5, 1];
            ke[7, 7] = ke[1, 1];

            ke[8, 2] = -ke[2, 2];
            ke[8, 4] = -ke[4, 2];
            ke[8, 8] = ke[2, 2];

            ke[9, 3] = -ke[3, 3];
            ke[9, 9] = ke[3, 3];

            ke[10, 2] = ke[4, 2];
            // Far-end bending coupling. With psi = 0 it is 2EI/L, half of the near-end 4EI/L.
            ke[10, 4] = (2 - psi_z) * E * Iy / (L * (1 + psi_z));
            ke[10, 8] = -ke[4, 2];
            ke[10, 10] = ke[4, 4];
            ke[11, 1] = ke[5, 1];
            ke[11, 5] = (2 - psi_y) * E * Iz / (L * (1 + psi_y));
            ke[11, 7] = -ke[5, 1];
            ke[11, 11] = ke[5, 5];

            // Only the diagonal and lower triangle were filled above, and this copies each of them
            // to its mirror. An entry written above the diagonal would be overwritten by its lower
            // partner.
            for (int i = 0; i < BeamFreedoms - 1; i++)
            {
                for (int j = (i + 1); j < BeamFreedoms; j++)
                {
                    ke[i, j] = ke[j, i];
                }
            }

            // transform to global coordinate system
            Matrix temp = this.Lambda.Clone() as Matrix;
            // Λᵀ·ke·Λ rotates the matrix to global axes. Λ is orthogonal, so the result stays
            // symmetric.
            temp = temp.Transpose() as Matrix;
            this.Ke = (temp * ke * this.Lambda) as Matrix;
        }

        /// <summary>
        /// Self-weight per unit length, A·ρ·g, acting along global −Y and returned in local
        /// components. The result is a zero force when gravity is switched off, and it is
        /// recomputed on every read.
        /// </summary>
        private Force GravityLoad
        {
            get
            {
                Force fg = new Force();

                if (BeamFiniteElementAnalysis.Gravity)
                {
                    DenseMatrix fl = new DenseMatrix(3, 1);
                    // Only the global Y component is set, so gravity always points along global
                    // −Y.
                    fl[1, 0] = -this.CrossSection.Area * this.Material.Density * BeamFiniteElementAnalysis.G;

                    DenseMatrix lambda = new DenseMatrix(3, 3);
                    Direction dx = this.DirectionX;
                    Direction dy = this.DirectionY;
                    Direction dz = this.DirectionZ;

                    lambda[0, 0] = dx.CosX;
                    lambda[0, 1] = dx.CosY;
                    lambda[0, 2] = dx.CosZ;

                    lambda[1, 0] = dy.CosX;
                    lambda[1, 1] = dy.CosY;
                    lambda[1, 2] = dy.CosZ;

                    lambda[2, 0] = dz.CosX;
                    lambda[2, 1] = dz.CosY;
                    lambda[2, 2] = dz.CosZ;

                    // Converts the global load to local components. For a beam along global X
                    // whose local y is global Y, lambda is the identity and the whole weight lands
                    // in FY.
                    Matrix fg_3x1 = lambda * fl;

                    fg.FX = fg_3x1[0, 0];
                    fg.FY = fg_3x1[1, 0];
                    fg.FZ = fg_3x1[2, 0];
                }

                return fg;
            }
        }

        /// <summary>
        /// Turns the start and end load intensities plus self-weight into equivalent nodal forces
        /// and moments, then rotates them to global axes.
        /// </summary>
        private void CalculateFe()
        {
            /*
             * CalculateFe
             * 
             * Ke δe + Fe = Fn
             * 
             */

            // force due to external loads
            double fxi = PStart.FX + GravityLoad.FX;
            // Gravity is uniform along the beam, so it adds equally to both end intensities.
            double fxj = PEnd.FX + GravityLoad.FX;

            double fyi = PStart.FY + GravityLoad.FY;
            double fyj = PEnd.FY + GravityLoad.FY;

            double fzi = PStart.FZ + GravityLoad.FZ;
            double fzj = PEnd.FZ + GravityLoad.FZ;

            DenseMatrix f = new DenseMatrix(BeamFreedoms, 1);

            // These are consistent nodal loads for a load varying linearly from the start value fi
            // to the end value fj. Example with a uniform q (fi = fj = q): each axial end gets
            // qL/2, each transverse end gets (0.35+0.15)qL = qL/2, and each end moment is
            // (0.05+1/30)qL² = qL²/12.
            f[0, 0] = (fxi / 3.0 + fxj / 6.0) * L;

            f[1, 0] = (0.35 * fyi + 0.15 * fyj) * L;
            f[2, 0] = (0.35 * fzi + 0.15 * fzj) * L;

            // No distributed torque is modelled, so the torsion slots stay zero.
            f[3, 0] = 0;

            // A +z load gives a negative start moment about y, and a +y load gives a positive
            // start moment about z. Both signs flip at the end node in slots 10 and 11.
            f[4, 0] = -(0.05 * fzi + (1.0 / 30.0) * fzj) * L2;
            f[5, 0] = (0.05 * fyi + (1.0 / 30.0) * fyj) * L2;

            f[6, 0] = (fxi / 6.0 + fxj / 3.0) * L;

            f[7, 0] = (0.15 * fyi + 0.35 * fyj) * L;
            f[8, 0] = (0.15 * fzi + 0.35 * fzj) * L;

            f[9, 0] = 0;

            f[10, 0] = ((1.0 / 30.0) * fzi + 0.05 * fzj) * L2;
            f[11, 0] = -((1.0 / 30.0) * fyi + 0.05 * fyj) * L2;

            // transform to global coordinate
            Matrix temp = this.Lambda.Clone() as Matrix;
            // Λᵀ·f rotates the local loads to global axes to match Ke.
            temp = temp.Transpose() as Matrix;
            this.Fe = (temp * f) as Matrix;
        }

        /// <summary>
        /// Needs a prior Initialize and solved node displacements, because it uses Ke, Fe and each
        /// node's Displacement.
        /// </summary>
        public void Postprocessing(bool isEndBeam = false)
        {
            this.CalculateNodeReactionForce(isEndBeam);
        }

        /// <summary>
        /// Adds this element's end forces, and the reactions left after loads, into both nodes, in
        /// global axes.
        /// </summary>
        private void CalculateNodeReactionForce(bool isEndBeam = false)
        {
            // collect node displacement
            DenseMatrix d = new DenseMatrix(2 * Node.NodeFreedoms, 1);
            DenseMatrix fnextra = new DenseMatrix(2 * Node.NodeFreedoms, 1);

            // The end node's external force is included only when isEndBeam is true; otherwise
            // multiplying by zero gives a zero matrix of matching size. With beams chained end to
            // start, a shared node then has its external force subtracted once, through the beam
            // that starts at it.
            Matrix<double> tempEndForce = isEndBeam ? EndNode.ExternalForce : 0 * EndNode.ExternalForce;

            // Global displacements are stacked start then end. Ke·d only works when 2 ×
            // Node.NodeFreedoms equals BeamFreedoms.
            d.SetSubMatrix(0, Node.NodeFreedoms, 0, 1, StartNode.Displacement);
            d.SetSubMatrix(Node.NodeFreedoms, Node.NodeFreedoms, 0, 1, EndNode.Displacement);

            fnextra.SetSubMatrix(0, Node.NodeFreedoms, 0, 1, StartNode.ExternalForce);
            fnextra.SetSubMatrix(Node.NodeFreedoms, Node.NodeFreedoms, 0, 1, tempEndForce);

            // node force
            Matrix nodeAppliedForce = (this.Ke * d) as Matrix;

            // reaction force exerted on nodes
            Matrix reactionForce = (nodeAppliedForce - this.Fe - fnextra) as Matrix;

            // The node force is Ke·d, and the reaction is that force minus Fe and the applied
            // external forces. += accumulates, so a node shared by several beams sums every beam's
            // share, and calling Postprocessing twice on one beam adds its share twice.
            this.StartNode.NodeForce += nodeAppliedForce.SubMatrix(0, Node.NodeFreedoms, 0, 1) as DenseMatrix;
            this.EndNode.NodeForce += nodeAppliedForce.SubMatrix(Node.NodeFreedoms, Node.NodeFreedoms, 0, 1) as DenseMatrix;

            this.StartNode.ReactionForce += reactionForce.SubMatrix(0, Node.NodeFreedoms, 0, 1) as DenseMatrix;
            this.EndNode.ReactionForce += reactionForce.SubMatrix(Node.NodeFreedoms, Node.NodeFreedoms, 0, 1) as DenseMatrix;
        }

        /// <summary>
        /// Samples results at evenly spaced points from the start node to the end node. Needs
        /// Initialize and solved node displacements, since it uses Lambda, Ke, Fe and each node's
        /// Displacement.
        /// </summary>
        public virtual void CalculateResultAlongBeamline()
        {
            // New lists on every call, so repeated calls replace earlier results instead of
            // appending to them.
            this.BeamPointCoordinate = new List<Coordinate>();

            this.BeamPointDisplacement = new List<Displacement>();

            this.BeamPointSlopeY = new List<double>();
            this.BeamPointSlopeZ = new List<double>();

            this.BeamPointShearingForceY = new List<double>();
            this.BeamPointShearingForceZ = new List<double>();

            this.BeamPointBendingMomentY = new List<double>();
            this.BeamPointBendingMomentZ = new List<double>();

            this.BeamPointBendingStressY = new List<double>();
            this.BeamPointBendingStressZ = new List<double>();

            this.BeamPointShearStressY = new List<double>();
            this.BeamPointShearStressZ = new List<double>();

            // find beam points
            int pointNumber = Math.Floor(L / BeamPointSpacing) + 1 > 2 ? (int)(L / BeamPointSpacing) + 1 : 2;

            // The point count is floor(L / spacing) + 1, with a minimum of 2. Example with spacing
            // 0.05: L = 0.12 gives floor(2.4)+1 = 3 points, L = 0.03 gives 1, raised to 2, and L =
            // 1.0 gives 21, which is then capped.
            if(pointNumber > MaxBeamPoints)
            {
                // The default cap of 5 samples a long beam only at x = 0, 0.25, 0.5, 0.75 and 1,
                // whatever the spacing.
                pointNumber = MaxBeamPoints;
            }

            // Step between points in global coordinates; pointNumber − 1 is at least 1.
            Displacement dVector = new Displacement()
            {
                DeltaX = (this.EndNode.Coordinate.X - this.StartNode.Coordinate.X) / (pointNumber - 1),
                DeltaY = (this.EndNode.Coordinate.Y - this.StartNode.Coordinate.Y) / (pointNumber - 1),
                DeltaZ = (this.EndNode.Coordinate.Z - this.StartNode.Coordinate.Z) / (pointNumber - 1)
            };

            for (int i = 0; i < pointNumber; i++)
            {
                Coordinate pointCoordinate = new Coordinate() { Vector = (StartNode.Coordinate.Vector + i * dVector.Vector) as DenseVector };

                this.BeamPointCoordinate.Add(pointCoordinate);

                // calculate local x coordinate 
                double x = (i * dVector.Vector).Norm(2) / this.L;

                // solve complete local beam point displacement and convert it to global direction
                Matrix delta_e = this.CalculateLocalNodeDisplacement();

                // x is the fraction of the length from the start node, for example 0, 0.5 and 1
                // for three points. delta_e holds the local node displacements, and delta_l is the
                // global translation at x.
                Matrix delta_l = this.CalculateGlobalBeamPointDispacement(x);

                // add to list
                Displacement pointDisplacement = new Displacement() { DeltaX = delta_l[0, 0], DeltaY = delta_l[1, 0], DeltaZ = delta_l[2, 0] };

                this.BeamPointDisplacement.Add(pointDisplacement);

                // calculate slope
                if (DoubleHelper.AreEqual(x, 0.0))
                {
                    // At the two ends the nodal rotations from delta_e are used directly. x at the
                    // last point comes from a norm divided by L, so it is compared with
                    // DoubleHelper.AreEqual rather than ==.
                    this.BeamPointSlopeY.Add(delta_e[4, 0]);
                    this.BeamPointSlopeZ.Add(delta_e[5, 0]);
                }
                else if (DoubleHelper.AreEqual(x, 1.0))
                {
                    this.BeamPointSlopeY.Add(delta_e[10, 0]);
                    this.BeamPointSlopeZ.Add(delta_e[11, 0]);
                }
                else
                {
                    // calculate slope near beam point
                    double delta_x = Math.Min(0.001, (dVector.Vector).Norm(2) / this.L);

                    // Forward difference with a step of at most 0.001 in x and no more than one
                    // point spacing, so an interior point never steps past the end node.
                    Matrix delta_1_plus = this.CalculateLocalBeamPointDisplacement(x + delta_x);

                    Matrix delta_0 = this.CalculateLocalBeamPointDisplacement(x);

                    // plus slope
                    double dy = -(delta_1_plus[2, 0] - delta_0[2, 0]) / (delta_x * L);
                    // With s = x·L, the slope about y is −dw/ds and the slope about z is +dv/ds,
                    // matching the rotation signs in the shape functions.
                    double dz = (delta_1_plus[1, 0] - delta_0[1, 0]) / (delta_x * L);

                    this.BeamPointSlopeY.Add(dy);
                    this.BeamPointSlopeZ.Add(dz);
                }

                // calculate local shearing force and bending moment
                Matrix temp = this.Lambda.Clone() as Matrix;
                temp = temp.Transpose() as Matrix;

                // Since Ke = Λᵀ·ke·Λ and Fe = Λᵀ·f with Λ orthogonal, this recovers ke·δe − f, the
                // local end forces of the element.
                Matrix f_l = (this.Lambda * this.Ke * temp * delta_e - this.Lambda * this.Fe) as Matrix;

                // Only the start-node shears (rows 1, 2) and moments (rows 4, 5) are used; values
                // along the span are built outward from them.
                double Fy = f_l[1, 0];
                double Fz = f_l[2, 0];

                double My = f_l[4, 0];
                double Mz = f_l[5, 0];

                // Load intensity at the start node. The load then varies linearly to the PEnd
                // value.
                double fy_increment = PStart.FY + GravityLoad.FY;
                double fz_increment = PStart.FZ + GravityLoad.FZ;

                // Start shear plus the integral of the linear load over the first xL of length:
                // fi·xL + (fj−fi)·x²L/2. Example: a uniform q at x = 0.5 adds qL/2.
                double Fy_x = Fy + fy_increment * x * L + 0.5 * Math.Pow(x, 2) * L * (PEnd.FY + GravityLoad.FY - fy_increment);
                double Fz_x = Fz + fz_increment * x * L + 0.5 * Math.Pow(x, 2) * L * (PEnd.FZ + GravityLoad.FZ - fz_increment);

                // Start moment plus the start shear times the arm xL, plus the moment of the load
                // over that span: fi·(xL)²/2 + (fj−fi)·x³L²/6.
                double My_x = My + (Fz * x * L + 0.5 * Math.Pow(x, 2) * Math.Pow(L, 2) * fz_increment + (1.0 / 6.0) * Math.Pow(x, 3) * Math.Pow(L, 2) * (PEnd.FZ + GravityLoad.FZ - fz_increment));
                // Bending stress is the moment divided by a second moment, times the section's
                // extreme-fibre distance.
                double byY = My_x / this.CrossSection.IZ * this.CrossSection.HYmax;

                // Built the same way as My_x, with the opposite sign from the rotation convention
                // about z.
                double Mz_x = Mz - (Fy * x * L + 0.5 * Math.Pow(x, 2) * Math.Pow(L, 2) * fy_increment + (1.0 / 6.0) * Math.Pow(x, 3) * Math.Pow(L, 2) * (PEnd.FY + GravityLoad.FY - fy_increment));
                double bzZ = Mz_x / this.CrossSection.IY * this.CrossSection.HZmax;

                // caculate shear stress
                double shearY = Fy_x / _crossSection.Area;
                // Average shear stress, using the full area rather than a shear area.
                double shearZ = Fz_x / _crossSection.Area;

                // for a conic cross section, bending stress and shear stress use the section properties at the beam point
                if (this.CrossSection is Cone)
                {
                    // Replaces the constant-section stresses just computed. Each Cone method takes
                    // the normalized position x.
                    Cone cone = this.CrossSection as Cone;
                    byY = My_x / cone.Izx(x) * cone.HYmaxX(x);
                    bzZ = Mz_x / cone.Iyx(x) * cone.HZmaxX(x);
                    shearY = Fy_x / cone.AreaSection(x);
                    shearZ = Fz_x / cone.AreaSection(x);
                }
                // add to list
                this.BeamPointShearingForceY.Add(Fy_x);
                // Every list gets exactly one entry per point, which keeps the indices aligned for
                // OutputBeamline.
                this.BeamPointShearingForceZ.Add(Fz_x);
                this.BeamPointBendingMomentY.Add(My_x);
                this.BeamPointBendingStressY.Add(byY);
                this.BeamPointBendingMomentZ.Add(Mz_x);
                this.BeamPointBendingStressZ.Add(bzZ);
                this._beamPointShearStressY.Add(shearY);
                this._beamPointShearStressZ.Add(shearZ);
            }
        }

        /// <summary>
        /// Rotates the local translation at x to global components with the transpose of the 3×3
        /// rotation block.
        /// </summary>
        private Matrix CalculateGlobalBeamPointDispacement(double x)
        {
            Matrix delta_n = CalculateLocalBeamPointDisplacement(x);

            Matrix lambdaT = this.Lambda.Clone() as Matrix;
            lambdaT = lambdaT.Transpose() as Matrix;
            // cut the first 3x3 matrix of lambda because translations are connected.
            Matrix delta_x = (lambdaT.SubMatrix(0, 3, 0, 3) * delta_n) as Matrix;

            return delta_x;
        }

        /// <summary>
        /// Adds the interpolation from nodal values to the load's own deflection inside the span.
        /// Returns a 3×1 matrix of u, v and w in local axes.
        /// </summary>
        private Matrix CalculateLocalBeamPointDisplacement(double x)
        {
            Matrix delta_h = CalculateLocalHomogeneousDisplacement(x);

            Matrix delta_p = CalculateLocalParticularDisplacement(x);
            // sum of all items
            return (delta_h + delta_p) as Matrix;
        }

        /// <summary>
        /// Returns the 12×1 local node displacements: the global displacements stacked start then
        /// end, rotated by Λ.
        /// </summary>
        private Matrix CalculateLocalNodeDisplacement()
        {
            DenseMatrix d = new DenseMatrix(2 * Node.NodeFreedoms, 1);

            d.SetSubMatrix(0, Node.NodeFreedoms, 0, 1, StartNode.Displacement);
            d.SetSubMatrix(Node.NodeFreedoms, Node.NodeFreedoms, 0, 1, EndNode.Displacement);

            return (Lambda * d) as Matrix;
        }

        /// <summary>
        /// Interpolates the local translation at normalized x from the 12 local node freedoms.
        /// Axial displacement is linear, and transverse displacement uses cubic Hermite shape
        /// functions.
        /// </summary>
        private Matrix CalculateLocalHomogeneousDisplacement(double x)
        {
            #region shape_function
            // N1 and N3 carry the end translations. At x = 0, N1 = 1 and N3 = 0; at x = 1, N1 = 0
            // and N3 = 1; at x = 0.5, both are 0.5.
            double backupN1y = 1 - 3 * Math.Pow(x, 2) + 2 * Math.Pow(x, 3);
            double backupN1z = 1 - 3 * Math.Pow(x, 2) + 2 * Math.Pow(x, 3);

            // N2 and N4 carry the end rotations and are scaled by L because x is normalized. Both
            // vanish at x = 0 and x = 1, and at x = 0.5 N2 = L/8 and N4 = −L/8.
            double backupN2y = L * (x - 2 * Math.Pow(x, 2) + Math.Pow(x, 3));
            double backupN2z = L * (x - 2 * Math.Pow(x, 2) + Math.Pow(x, 3));

            double backupN3y = 3 * Math.Pow(x, 2) - 2 * Math.Pow(x, 3);
            double backupN3z = 3 * Math.Pow(x, 2) - 2 * Math.Pow(x, 3);

            double backupN4y = L * (Math.Pow(x, 3) - Math.Pow(x, 2));
            double backupN4z = L * (Math.Pow(x, 3) - Math.Pow(x, 2));
            #endregion

            // Rows are the local u, v and w; columns are the 12 local freedoms.
            DenseMatrix n = new DenseMatrix(3, 2 * Node.NodeFreedoms);

            n[0, 0] = 1 - x;
            n[0, 6] = x;

            n[1, 1] = backupN1y;
            n[1, 5] = backupN2y;
            n[1, 7] = backupN3y;
            n[1, 11] = backupN4y;

            n[2, 2] = backupN1z;
            // w takes rotations about y with a minus sign, because a positive rotation about y
            // lowers w. v takes rotations about z with a plus sign.
            n[2, 4] = -backupN2z;
            n[2, 8] = backupN3z;
            n[2, 10] = -backupN4z;

            Matrix d = CalculateLocalNodeDisplacement();

            return (n * d) as Matrix;
        }

        /// <summary>
        /// Deflection of a beam clamped at both ends under the linear load from PStart to PEnd. It
        /// is zero at x = 0 and x = 1, so adding it never changes the nodal values.
        /// </summary>
        private Matrix CalculateLocalParticularDisplacement(double x)
        {
            // extract beam properties
            double Iy = this.CrossSection.IY;
            double Iz = this.CrossSection.IZ;
            double E = this.Material.E;

            DenseMatrix delta = new DenseMatrix(3, 1);

            // No axial part, because axial load only enters through the nodal loads.
            delta[0, 0] = 0.0;

            // The first term is the uniform part and the second adds the linearly growing part,
            // which vanishes at x = 1 because 1 − 3 + 2 = 0. Example: a uniform q at midspan gives
            // qL⁴/(24EIz)·1/16 = qL⁴/(384EIz).
            delta[1, 0] = PStart.FY * Math.Pow(L, 4) / (24 * E * Iz) * Math.Pow(x, 2) * Math.Pow((1 - x), 2) + (PEnd.FY - PStart.FY) * Math.Pow(L, 4) / (120 * E * Iz) * Math.Pow(x, 2) * (Math.Pow(x, 3) - 3 * x + 2);

            delta[2, 0] = PStart.FZ * Math.Pow(L, 4) / (24 * E * Iy) * Math.Pow(x, 2) * Math.Pow((1 - x), 2) + (PEnd.FZ - PStart.FZ) * Math.Pow(L, 4) / (120 * E * Iy) * Math.Pow(x, 2) * (Math.Pow(x, 3) - 3 * x + 2);

            return delta;
        }

        /// <summary>
        /// Appends one line per sampled point to filePath, creating the file if it is absent.
        /// Nothing is written unless CalculateResultAlongBeamline has filled the lists.
        /// </summary>
        public virtual void OutputBeamline(string filePath, double amplificationFactor)
        {
            using (StreamWriter w = new StreamWriter(filePath, true))
            {
                for (int i = 0; i < this.BeamPointCoordinate.Count; i++)
                {
                    Coordinate coordinate = new Coordinate();
                    Displacement displacement = new Displacement();

                    // Each line holds position x, y, z, then a "  |  " separator, then
                    // displacement, the two slopes, shear forces, bending moments, bending
                    // stresses and shear stresses. Each value is in scientific notation with four
                    // decimals, right-aligned in 15 characters.
                    double dy = BeamPointSlopeY[i];
                    double dz = BeamPointSlopeZ[i];

                    double shearingForceY = BeamPointShearingForceY[i];
                    double shearingForceZ = BeamPointShearingForceZ[i];

                    double bendingMomentY = BeamPointBendingMomentY[i];
                    double bendingMomentZ = BeamPointBendingMomentZ[i];

                    double bendingStressY = BeamPointBendingStressY[i];
                    double bendingStressZ = BeamPointBendingStressZ[i];

                    double shearStressY = _beamPointShearStressY[i];
                    double shearStressZ = _beamPointShearStressZ[i];

                    // Coordinate and displacement are read through fresh objects that share the
                    // stored vectors.
                    coordinate.Vector = BeamPointCoordinate[i].Vector;
                    displacement.Vector = BeamPointDisplacement[i].Vector;

                    // output
                    w.WriteLine(
                        coordinate.X.ToString("E4").PadLeft(15) +
                        coordinate.Y.ToString("E4").PadLeft(15) +
                        coordinate.Z.ToString("E4").PadLeft(15) +
                        "  |  " +
                        displacement.DeltaX.ToString("E4").PadLeft(15) +
                        displacement.DeltaY.ToString("E4").PadLeft(15) +
                        displacement.DeltaZ.ToString("E4").PadLeft(15) +
                        dy.ToString("E4").PadLeft(15) +
                        dz.ToString("E4").PadLeft(15) +
                        shearingForceY.ToString("E4").PadLeft(15) +
                        shearingForceZ.ToString("E4").PadLeft(15) +
                        bendingMomentY.ToString("E4").PadLeft(15) +
                        bendingMomentZ.ToString("E4").PadLeft(15) +
                        bendingStressY.ToString("E4").PadLeft(15) +
                        bendingStressZ.ToString("E4").PadLeft(15) +
                        shearStressY.ToString("E4").PadLeft(15) +
                        shearStressZ.ToString("E4").PadLeft(15)
                        );
                }
            }
        }
    }
}
