/*
 * Tests the scalar and vector root finders, the multi-start equation solver, the dense linear
 * solver and the symmetric eigen solver against problems with known closed-form answers. Each test
 * builds a solver and checks its answer to a stated number of decimal places. Where it applies, a
 * test also checks that input without a root, or of the wrong size, throws WeldetecException.
 */
using System;
using System.Linq;
using Weldetec.Framework;
using Weldetec.Mathlib;
using Xunit;

namespace Weldetec.Tests
{
    public class RootTests
    {
        [Fact]
        public void BrentFindsBracketedRootAndRejectsUnbracketed()
        {
            var brent = new BrentRootFindingMethod();
            // f(0) = -2 and f(2) = 2 differ in sign, so [0, 2] brackets the root sqrt 2.
            Assert.Equal(Math.Sqrt(2), brent.FindRoot(x => x * x - 2, 0, 2, 1e-12), 10);
            // x*x + 1 is positive at both ends (1 and 5), so there is no sign change and Brent
            // must throw.
            Assert.Throws<WeldetecException>(() => brent.FindRoot(x => x * x + 1, 0, 2, 1e-12));
        }

        [Fact]
        public void NewtonRaphsonScalarWithAndWithoutDerivative()
        {
            var nr = new NewtonRaphsonMethod { h = 1e-6 };
            Assert.Equal(Math.Sqrt(2), nr.FindRoot(x => x * x - 2, x => 2 * x, 0, 2, 1e-12), 10);
            // This overload gets no derivative delegate; its answer ln 3 is checked to 8 places,
            // two fewer than with the exact derivative above.
            Assert.Equal(Math.Log(3), nr.FindRoot(x => Math.Exp(x) - 3, 0, 2, 1e-12), 8);
            // x*x + 1 has no real root, so the iteration must fail with an exception instead of
            // returning a value.
            Assert.Throws<WeldetecException>(() => nr.FindRoot(x => x * x + 1, x => 2 * x, 0, 2, 1e-12));
        }

        [Fact]
        public void NewtonRaphsonWithZeroDifferenceStepReportsNoRoot()
        {
            double root;
            // With a default-constructed solver, TryFindRoot must return false rather than throw.
            Assert.False(new NewtonRaphsonMethod().TryFindRoot(x => x * x - 2, 1.0, 0, 2, 1e-12, out root));
        }

        [Fact]
        public void NewtonRaphsonSolvesNonlinearSystem()
        {
            // x^2 + y^2 = 4 and x = y: root (sqrt 2, sqrt 2).
            var nr = new NewtonRaphsonMethod(1e-12, 1e-12);
            var root = new double[2];
            Assert.True(nr.FindRoot((x, f) => { f[0] = x[0] * x[0] + x[1] * x[1] - 4; f[1] = x[0] - x[1]; },
                new[] { 1.0, 2.0 }, new[] { 1e-6, 1e-6 }, ref root));
            Assert.Equal(Math.Sqrt(2), root[0], 8);
            Assert.Equal(Math.Sqrt(2), root[1], 8);
        }

        [Fact]
        public void MultiSolutionSolverFindsBothRootsOfCircleAndLine()
        {
            // The box [-3, 3] in both variables contains both intersections, (sqrt 2, sqrt 2) and
            // (-sqrt 2, -sqrt 2).
            var solver = new MultiSolutionEquationSolver((x, f) => { f[0] = x[0] * x[0] + x[1] * x[1] - 4; f[1] = x[0] - x[1]; },
                new NewtonRaphsonMethod(1e-12, 1e-12), new[] { 1e-6, 1e-6 }, new[] { -3.0, -3.0 }, new[] { 3.0, 3.0 }, 7);
            var signs = new System.Collections.Generic.HashSet<int>();
            var root = new double[2];
            // At most 10 calls; the loop stops as soon as both signs of x have been seen.
            for (int i = 0; i < 10 && signs.Count < 2; i++)
                if (solver.NextSolution(ref root))
                {
                    // |x| * sqrt 2 = 2 holds only for |x| = sqrt 2, which is the x of both
                    // intersections.
                    Assert.Equal(2.0, Math.Abs(root[0]) * Math.Sqrt(2), 6);
                    signs.Add(Math.Sign(root[0]));
                }
            Assert.Equal(2, signs.Count);
        }

        [Fact]
        public void LinearSetSolvesAndInverts()
        {
            var set = new LinearEquationSet(new double[,] { { 2, 1, 1 }, { 1, 3, 2 }, { 1, 0, 0 } });
            var x = new double[3];
            set.Solve(new[] { 4.0, 5.0, 6.0 }, ref x);
            // Trace: row 3 gives x = 6, rows 1 and 2 then give y + z = -8 and 3y + 2z = -1, so z =
            // -23 and y = 15.
            Assert.Equal(new[] { 6.0, 15.0, -23.0 }, x.Select(v => Math.Round(v, 9)).ToArray());
            var inv = set.InverseMatrix;
            // Row 0 of the inverse times column 0 of the matrix, (2, 1, 1), must give the
            // identity's 1.
            Assert.Equal(0.0, Math.Round(inv[0, 0] * 2 + inv[0, 1] * 1 + inv[0, 2] * 1 - 1, 9));
            Assert.Throws<WeldetecException>(() => set.Solve(new[] { 1.0 }, ref x));
        }

        [Fact]
        public void EigensystemOfSymmetricMatrix()
        {
            // [[2,1],[1,2]] has eigenvalue 1 with a vector along (1, -1) and eigenvalue 3 along
            // (1, 1); sorting fixes which one is res[0].
            var res = Eigensystem.ComputeEigenValues(new double[,] { { 2, 1 }, { 1, 2 } }).OrderBy(r => r.Eigenvalue).ToArray();
            Assert.Equal(1.0, res[0].Eigenvalue, 10);
            Assert.Equal(3.0, res[1].Eigenvalue, 10);
            Assert.Equal(Math.Abs(res[1].Eigenvector[0]), Math.Abs(res[1].Eigenvector[1]), 10);
            Assert.Equal(-Math.Sign(res[0].Eigenvector[0]), Math.Sign(res[0].Eigenvector[1]));
        }
    }
}
