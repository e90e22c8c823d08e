/*
 * Holds a shaft node's id, position and six-DOF displacement together with air-gap and
 * magnetic-force values for that point. Both constructors set Id first, then Coordinate and
 * Displacement through their checking setters, and only after those pass store the eight magnetic
 * values through InitializeMagneticForceNode. A bad coordinate or displacement therefore throws
 * before any magnetic value is stored.
 */
using System;
using MathNet.Numerics.LinearAlgebra.Double;
using DenseMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    /// <summary>
    /// 磁力节点
    /// </summary>
    public class MagneticForceNode
    {
        /// <summary>
        /// Copies the id, coordinate and displacement of a node and adds air-gap and magnetic data.
        /// </summary>
        private Coordinate _coordinate = new Coordinate();

        /// <summary>
        /// Starts as a 6x1 zero column, and both constructors replace it through the Displacement
        /// setter. NodeFreedoms is declared below, but as a static field it is set before any
        /// instance field initializer runs, so the size here is 6.
        /// </summary>
        private Matrix _displacement =
            new DenseMatrix(NodeFreedoms, 1);

        /// <summary>
        /// Six DOF per node, in the ux, uy, uz, rx, ry, rz order used by the beam elements. The
        /// Displacement setter checks the row count against it.
        /// </summary>
        public static readonly int NodeFreedoms = 6;

        /// <summary>
        /// A null node throws NullReferenceException on its first member access, before any field
        /// is set.
        /// </summary>
        public MagneticForceNode(
            Node node,
            double airGap,
            double magneticStiffness,
            double verticalBalanceOffset, double horizontalBalanceOffset,
            double verticalEccentricity, double horizontalEccentricity,
            double verticalMagneticForce, double horizontalMagneticForce)
        {
            Id = node.Id;
            // Goes through the Coordinate setter, so a node whose coordinate is null is rejected
            // here and the magnetic values are never stored.
            Coordinate = node.Coordinate;
            // Shares the node's displacement matrix rather than copying it, so later changes to
            // the node's matrix are seen here unless Node.Displacement is replaced.
            Displacement = node.Displacement;
            InitializeMagneticForceNode(airGap, magneticStiffness,
                verticalBalanceOffset, horizontalBalanceOffset,
                verticalEccentricity, horizontalEccentricity,
                verticalMagneticForce, horizontalMagneticForce);
        }

        /// <summary>
        /// Builds the same object from separate values. Once the setter accepts its 6x1 shape, the
        /// displacement matrix passed in is stored as given, not copied.
        /// </summary>
        public MagneticForceNode(
            int id,
            Coordinate coordinate, Matrix displacement,
            double airGap, double magneticStiffness,
            double verticalBalanceOffset, double horizontalBalanceOffset,
            double verticalEccentricity, double horizontalEccentricity,
            double verticalMagneticForce, double horizontalMagneticForce)
        {
            Id = id;
            Coordinate = coordinate;
            Displacement = displacement;
            InitializeMagneticForceNode(airGap, magneticStiffness,
                verticalBalanceOffset, horizontalBalanceOffset,
                verticalEccentricity, horizontalEccentricity,
                verticalMagneticForce, horizontalMagneticForce);
        }

        /// <summary>
        /// The magnetic parameters are stored without range checks.
        /// </summary>
        private void InitializeMagneticForceNode(
            double airGap, double magneticStiffness,
            double verticalBalanceOffset, double horizontalBalanceOffset,
            double verticalEccentricity, double horizontalEccentricity,
            double verticalMagneticForce, double horizontalMagneticForce)
        {
            AirGap = airGap;
            MagneticStiffness = magneticStiffness;
            VerticalBalanceOffset = verticalBalanceOffset;
            HorizontalBalanceOffset = horizontalBalanceOffset;
            VerticalEccentricity = verticalEccentricity;
            HorizontalEccentricity = horizontalEccentricity;
            VerticalMagneticForce = verticalMagneticForce;
            HorizontalMagneticForce = horizontalMagneticForce;
        }

        /// <summary>
        /// Id has no check, so duplicate or negative ids are accepted.
        /// </summary>
        public int Id { get; set; }

        public Coordinate Coordinate
        {
            get { return _coordinate; }
            set
            {
                // Null is rejected with ArgumentOutOfRangeException rather than
                // ArgumentNullException, the same exception type the Displacement setter uses.
                if (value != null)
                    _coordinate = value;
                else
                    throw new ArgumentOutOfRangeException("Corrdinate", value, "Invalid node coordinate.");
            }
        }

        public Matrix Displacement
        {
            get { return _displacement; }
            set
            {
                // A null matrix and a wrong shape, for example 6x2 or 3x1, raise the same
                // exception.
                if (value != null)
                {
                    // Must be a 6x1 column, one entry per node DOF.
                    if ((value.RowCount == NodeFreedoms) && (value.ColumnCount == 1))
                        _displacement = value;
                    else
                        throw new ArgumentOutOfRangeException(nameof(Displacement), value, "Invalid nodal displacement.");
                }
                else
                    throw new ArgumentOutOfRangeException(nameof(Displacement), value, "Invalid nodal displacement.");
            }
        }

        /// <summary>
        /// Unlike Coordinate and Displacement, these public setters take any value after
        /// construction too, including negative numbers or NaN.
        /// </summary>
        public double AirGap { get; set; }

        public double MagneticStiffness { get; set; }

        public double VerticalBalanceOffset { get; set; }

        public double HorizontalBalanceOffset { get; set; }

        public double VerticalEccentricity { get; set; }

        public double HorizontalEccentricity { get; set; }

        public double VerticalMagneticForce { get; set; }

        public double HorizontalMagneticForce { get; set; }
    }
}
