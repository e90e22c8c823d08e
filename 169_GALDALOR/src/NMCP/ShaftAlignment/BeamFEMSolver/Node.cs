/*
 * Models one finite element node with six degrees of freedom, holding its position, a 6x1 applied
 * load, one boundary condition per freedom, and the 6x1 displacement, node force and reaction
 * force columns. Every constructor ends by filling the boundary condition array, so no slot stays
 * null. The property setters reject null, and the matrix setters also reject any shape other than
 * 6x1, throwing ArgumentOutOfRangeException. ClearResutls zeroes only the displacement and
 * reaction.
 */
using System;
using MathNet.Numerics.LinearAlgebra.Double;
using DenseMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class Node
    {
        /// <summary>
        /// Starts as a default Coordinate, so a node built with the parameterless constructor still
        /// has a position.
        /// </summary>
        private Coordinate _coordinate = new Coordinate();

        /// <summary>
        /// The load starts as a zero 6x1 column, so an unloaded node adds nothing to the load
        /// vector.
        /// </summary>
        private Matrix _externalForce =
            new DenseMatrix(NodeFreedoms, 1);

        /// <summary>
        /// One condition per DOF, filled with defaults by the constructors.
        /// </summary>
        private NodeBoundaryCondition[] _boundaryCondition = new NodeBoundaryCondition[NodeFreedoms];

        /// <summary>
        /// Result columns start at zero and are replaced whole through the checked setters.
        /// </summary>
        private Matrix _displacement = new DenseMatrix(NodeFreedoms, 1);

        private DenseMatrix _nodeForce = new DenseMatrix(NodeFreedoms, 1);

        private DenseMatrix _reactionForce = new DenseMatrix(NodeFreedoms, 1);

        /// <summary>
        /// Static fields are initialised before any instance is created, so the instance field
        /// initialisers above can size their matrices from this value.
        /// </summary>
        public static readonly int NodeFreedoms = 6;

        public Node()
        {
            // Without this call, each slot of the array would stay null.
            InitializeBoundaryCondition();
        }

        public Node(Coordinate corrdinate)
        {
            // The assignment goes through the setter, so a null coordinate throws before the
            // boundary conditions are filled.
            Coordinate = corrdinate;
            InitializeBoundaryCondition();
        }

        public Node(double x, double y, double z)
        {
            Coordinate = new Coordinate(x, y, z);
            InitializeBoundaryCondition();
        }

        private void InitializeBoundaryCondition()
        {
            // Loops over the array's own length, which is 6 as built by the field initialiser.
            for (int i = 0; i < BoundaryCondition.Length; i++)
                BoundaryCondition[i] = new NodeBoundaryCondition();
        }

        public int Id { get; set; }

        public Coordinate Coordinate
        {
            get { return _coordinate; }
            set
            {
                // A null value throws, so Coordinate is never null once the node exists.
                if (value != null)
                    _coordinate = value;
                else
                    throw new ArgumentOutOfRangeException(
                        "Corrdinate", value, "Invalid node coordinate.");
            }
        }

        public Matrix ExternalForce
        {
            get { return this._externalForce; }
            set
            {
                if (value != null)
                {
                    // Loads must be a 6x1 column in ux, uy, uz, rx, ry, rz order.
                    if ((value.RowCount == NodeFreedoms) && (value.ColumnCount == 1))
                        this._externalForce = value;
                    else
                        throw new ArgumentOutOfRangeException(nameof(ExternalForce), value,
                            "Invalid nodal concentrating force.");
                }
                else
                    throw new ArgumentOutOfRangeException(nameof(ExternalForce), value,
                        "Invalid nodal concentrating force.");
            }
        }

        public NodeBoundaryCondition[] BoundaryCondition
        {
            get { return _boundaryCondition; }
            // Derived classes may swap the whole array. Only null is rejected here.
            protected set
            {
                if (value != null)
                    _boundaryCondition = value;
                else
                    throw new ArgumentOutOfRangeException(nameof(BoundaryCondition), value, "Invalid boundary conditions.");
            }
        }


        public bool CalculateAfterReachTop { get; set; }

        public Matrix Displacement
        {
            get { return _displacement; }
            set
            {
                if (value != null)
                {
                    // Shape check: a 6x1 matrix is accepted, while a 1x6 or 6x2 matrix throws even
                    // if its values are valid.
                    if ((value.RowCount == NodeFreedoms) && (value.ColumnCount == 1))
                        _displacement = value;
                    else
                        throw new ArgumentOutOfRangeException(nameof(Displacement), value, "Invalid nodal displacement.");
                }
                else
                    throw new ArgumentOutOfRangeException(nameof(Displacement), value, "Invalid nodal displacement.");
            }
        }

        public DenseMatrix NodeForce
        {
            get { return _nodeForce; }
            set
            {
                if (value != null)
                {
                    // Applies the same 6x1 rule as Displacement, so a node force column is always
                    // six rows by one column.
                    if ((value.RowCount == NodeFreedoms) && (value.ColumnCount == 1))
                        _nodeForce = value;
                    else
                        throw new ArgumentOutOfRangeException("ReactionForce", value, "Invalid nodal reaction force.");
                }
                else
                    throw new ArgumentOutOfRangeException("ReactionForce", value, "Invalid nodal reaction force.");
            }
        }

        public DenseMatrix ReactionForce
        {
            get { return _reactionForce; }
            set
            {
                if (value != null)
                {
                    // Applies the same 6x1 rule, so the reaction keeps one entry per freedom in
                    // the same order as the load.
                    if ((value.RowCount == NodeFreedoms) && (value.ColumnCount == 1))
                        _reactionForce = value;
                    else
                        throw new ArgumentOutOfRangeException("ReactionForce", value, "Invalid nodal reaction force.");
                }
                else
                    throw new ArgumentOutOfRangeException(nameof(ReactionForce), value, "Invalid nodal reaction force.");
            }
        }

        /// <summary>
        /// Resets displacement and reaction, but NodeForce and ExternalForce are kept.
        /// </summary>
        public void ClearResutls()
        {
            // Fresh zero matrices pass the 6x1 check in the setters, so clearing can never throw.
            Displacement = new DenseMatrix(NodeFreedoms, 1);
            ReactionForce = new DenseMatrix(NodeFreedoms, 1);
        }

        /// <summary>
        /// The base node always reports converged; derived nodes can override this for iterative
        /// checks.
        /// </summary>
        public virtual bool IsConvergence(double tolerance)
        {
            // Returns true for any tolerance, even zero or a negative one.
            return true;
        }
    }
}
