/*
 * Describes one linear constraint for the lpsolve library: a coefficient matrix on the left, a
 * scalar on the right, and the relation between them.
 */
using static lpsolve;
using MathNet.Numerics.LinearAlgebra.Double;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class OptimizationConstraint
    {
        public Matrix LeftSide { get; set; }
        public double RightSide { get; set; }

        /// <summary>
        /// Defaults to GE, so a constraint whose type is never set means left side at least right
        /// side.
        /// </summary>
        private lpsolve_constr_types _constraintType = lpsolve_constr_types.GE;

        public lpsolve_constr_types ConstraintType
        {
            get
            {
                return _constraintType;
            }
            set
            {
                _constraintType = value;
            }
        }
    }
}
