/*
 * Evaluates the six quadratic shape functions of a triangle from the point's X and Y, with the
 * third coordinate taken as 1 - X - Y and Z never read. QuadraticBasis returns the six values and
 * their two-entry gradients in node order. QuadraticBasisShell keeps the values but replaces the
 * gradients with three-entry arrays whose last entry is the shape value itself.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>       
    /// Quadratic shape function.
    /// </summary>
    public class QuadraticBasis : BasisFunctions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementType">Element type.</param>
        public QuadraticBasis(CoreDefinitions.SesamFiniteElementType elementType)
            : base(elementType)
        {
        }

        /// <summary>
        /// Values come in node order 1 to 6: nodes 1, 2 and 3 are the corners (1,0), (0,1) and
        /// (0,0), and nodes 4, 5 and 6 are the midpoints of edges 1–2, 2–3 and 1–3. Example at
        /// (0.5, 0.5): N4 = 4*0.5*0.5 = 1, and each other function is 0.
        /// </summary>
        public override void N(out List<double> basis, IPoint xi)
        {
                basis = new List<double>
                { 
                    N1(xi), N2(xi), N3(xi), N4(xi), N5(xi), N6(xi)
                };
        }

        /// <summary>
        /// Each array is [d/dX, d/dY] of the matching shape function, in the same node order as N.
        /// </summary>
        public override void DNr(out List<double[]> dbasis, IPoint xi)
        {
                dbasis = new List<double[]>
                {
                    DN1(xi), DN2(xi), DN3(xi), DN4(xi), DN5(xi), DN6(xi)
                };
        }

        protected static double N1(IPoint x)
        {
            return x.X*(2*x.X - 1);
        }

        protected static double N2(IPoint x)
        {
            return x.Y*(2*x.Y - 1);
        }

        protected static double N3(IPoint x)
        {
            return (1 - x.X - x.Y)*(2*(1 - x.X - x.Y) - 1);
        }

        protected static double N4(IPoint x)
        {
            return 4*x.X*x.Y;
        }

        protected static double N5(IPoint x)
        {
            return 4*x.Y*(1 - x.X - x.Y);
        }

        protected static double N6(IPoint x)
        {
            return 4*x.X*(1 - x.X - x.Y);
        }

        static double[] DN1(IPoint x)
        {
            return new[] {4*x.X - 1, 0.0};
        }

        static double[] DN2(IPoint x)
        {
            return new[] {0.0, 4*x.Y - 1};
        }

        /// <summary>
        /// Both entries are equal because N3 depends on X and Y only through 1 - X - Y; by the
        /// chain rule each is -(4*(1 - X - Y) - 1).
        /// </summary>
        static double[] DN3(IPoint x)
        {
            return new[] {4*x.X + 4*x.Y - 3, 4*x.X + 4*x.Y - 3};
        }

        static double[] DN4(IPoint x)
        {
            return new[] {4*x.Y, 4*x.X};
        }

        static double[] DN5(IPoint x)
        {
            return new[] {-4*x.Y, 4*(1 - x.X - 2*x.Y)};
        }

        static double[] DN6(IPoint x)
        {
            return new[] {4*(1 - 2*x.X - x.Y), -4*x.X };
        }
    }

    /// <summary>
    /// Quadratic shape function with additional derivative for integration.
    /// </summary>
    public class QuadraticBasisShell : QuadraticBasis
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementType">Element type.</param>
        public QuadraticBasisShell(CoreDefinitions.SesamFiniteElementType elementType)
            : base(elementType)
        {
        }
        
        /// <summary>
        /// Each array is [d/dX, d/dY, value]: the third entry is the shape function itself, not a
        /// derivative, taken from the same N1 to N6 that the inherited N uses.
        /// </summary>
        public override void DNr(out List<double[]> dbasis, IPoint xi)
        {
            dbasis = new List<double[]>
            {
                DN1S(xi), DN2S(xi), DN3S(xi), DN4S(xi), DN5S(xi), DN6S(xi)
            };
        }

        private static double[] DN1S(IPoint x)
        {
            return new[] {4*x.X - 1, 0.0, QuadraticBasis.N1(x)};
        }

        private static double[] DN2S(IPoint x)
        {
            return new[] {0.0, 4*x.Y - 1, QuadraticBasis.N2(x)};
        }

        private static double[] DN3S(IPoint x)
        {
            return new[] {4*x.X + 4*x.Y - 3, 4*x.X + 4*x.Y - 3, QuadraticBasis.N3(x)};
        }

        private static double[] DN4S(IPoint x)
        {
            return new[] {4*x.Y, 4*x.X, QuadraticBasis.N4(x)};
        }

        private static double[] DN5S(IPoint x)
        {
            return new[] {-4*x.Y, 4*(1 - x.X - 2*x.Y), QuadraticBasis.N5(x)};
        }

        private static double[] DN6S(IPoint x)
        {
            return new[] {4*(1 - 2*x.X - x.Y), -4*x.X, QuadraticBasis.N6(x)};
        }
    }
}
