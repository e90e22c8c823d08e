using System;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Mathematics;
using Weldetec.Mathlib;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public class DynamicHydrostaticSolver : HydrostaticSolverBase
    {
        /// <summary>
        /// Called after each step with its values; returning false stops the solver.
        /// </summary>
        public Func<Result, bool> PostStepCallback { get; set; }

        /// <summary>
        /// The most steps taken before the solver gives up.
        /// </summary>
        public int MaximumIterations { get; set; } = 50;

        /// <summary>
        /// Moves the load case (waterline, heel and trim; yaw is kept) until its displacement equals
        /// its mass and its centre of buoyancy lies above its centre of gravity, by Newton steps on
        /// the mass balance and alignment errors. The load case is left at the last position tried.
        /// </summary>
        /// <param name="loadCase">The load case to balance.</param>
        /// <param name="fixedHeelAndTrim">If set, only the waterline is moved (mass balance only).</param>
        /// <returns>True if equilibrium is found within the tolerances of the load case.</returns>
        public bool FindEquilibrium(ILoadCase loadCase, bool fixedHeelAndTrim)
        {
            return FindEquilibrium(loadCase, fixedHeelAndTrim, fixedHeelAndTrim);
        }

        /// <summary>
        /// As above, with heel and trim held separately: a fixed heel and a free trim balance a body
        /// heeled to a given angle (the GZ sampler).
        /// </summary>
        public bool FindEquilibrium(ILoadCase loadCase, bool fixedHeel, bool fixedTrim)
        {
            var info = new LoadCaseInfo(loadCase);
            var bounds = loadCase.GetVolumeIntegrator().GetBounds();
            var size = Math.Max(bounds.SizeX, Math.Max(bounds.SizeY, bounds.SizeZ));
            var x = new[] { loadCase.WaterlineZ, loadCase.Heel, loadCase.Trim };
            var steps = new[] { 1e-4 * size, 1e-2, 1e-2 };
            // The free unknowns (0 waterline, 1 heel, 2 trim); residual i balances unknown i.
            var free = new[] { 0, 1, 2 }.Where(i => i == 0 || i == 1 && !fixedHeel || i == 2 && !fixedTrim).ToArray();
            var n = free.Length;

            double[] Residual(double[] v)
            {
                loadCase.InputToGlobalTransform = TransformationHelper.CreateInputToGlobalTransform(v[1], v[2], loadCase.Yaw, v[0]);
                info.EvaluateLoadCase(Vector3D.UnitX);
                return new[] { info.MassBalanceError, info.AlignmentError.Y, info.AlignmentError.X };
            }

            for (var iteration = 0; iteration < MaximumIterations; iteration++)
            {
                var r = Residual(x);
                var converged = Math.Abs(info.RelativeMassBalanceError) <= loadCase.MassBalanceTolerance
                                && (fixedTrim || Math.Abs(info.AlignmentError.X) <= loadCase.AlignmentTolerance * size)
                                && (fixedHeel || Math.Abs(info.AlignmentError.Y) <= loadCase.AlignmentTolerance * size);
                if (converged)
                    return true;

                var jacobian = new Matrix(n, n);
                for (var j = 0; j < n; j++)
                {
                    var v = (double[])x.Clone();
                    v[free[j]] += steps[free[j]];
                    var rj = Residual(v);
                    for (var i = 0; i < n; i++)
                        jacobian[i, j] = (rj[free[i]] - r[free[i]]) / steps[free[j]];
                }

                var delta = new double[n];
                if (!GaussLinearEquationsSolver.GaussSolveLinear(jacobian, free.Select(i => r[i]).ToArray(), delta))
                    return false;

                // Steps of more than a tenth of the size or five degrees are cut down to that.
                var scale = Math.Min(1, 0.1 * size / Math.Max(Math.Abs(delta[0]), 1e-300));
                for (var j = 1; j < n; j++)
                    scale = Math.Min(scale, 5 / Math.Max(Math.Abs(delta[j]), 1e-300));
                for (var j = 0; j < n; j++)
                    x[free[j]] -= scale * delta[j];

                loadCase.WaterlineZ = x[0];
                loadCase.Heel = x[1];
                loadCase.Trim = x[2];
                loadCase.InitialFloatingPosition = new FloatingPosition(x[1], x[2], loadCase.Yaw, x[0]);
                var cogDepth = -loadCase.InputToGlobalTransform.Transform(loadCase.DryCenterOfGravity).Z;
                var result = new Result
                {
                    Zwl = x[0], Heel = x[1], Trim = x[2], Yaw = loadCase.Yaw, T = iteration + 1, COGDepth = cogDepth,
                    DeltaCOGDepth = scale * delta[0], DeltaHeel = fixedHeel ? 0 : scale * delta[1], DeltaTrim = fixedTrim ? 0 : scale * delta[n - 1]
                };
                if (PostStepCallback != null && !PostStepCallback(result))
                    return false;
            }

            return false;
        }
       
        /// <summary>
        /// Values from one solver step: the current position and the change since the last step.
        /// </summary>
        public struct Result
        {
            public double COGDepth { get; set; }
            public double DeltaHeel { get; set; }
            public double DeltaTrim { get; set; }
            public double DeltaYaw { get; set; }
            public double DeltaCOGDepth { get; set; }
            public double Heel { get; set; }
            public Vector3D RelativeTorque { get; set; }
            public Vector3D TotalTorque { get; set; }
            public double Trim { get; set; }
            public double Yaw { get; set; }
            public double Zwl { get; set; }
            public double T { get; set; }
        }
    }
}
