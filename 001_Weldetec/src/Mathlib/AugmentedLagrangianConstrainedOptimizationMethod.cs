using System;
using System.Collections.Generic;
using System.Linq;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Method for solving constrained optimization problems.
    /// 
    /// Transforms the problem into one or more unconstrained optimization problems.
    /// </summary>
    public class AugmentedLagrangianConstrainedOptimizationMethod : IMinimizer
    {
        /// <summary>
        /// Set by DefaultMinimize; ObjectiveFunction reads it lazily, so it is null until Minimize
        /// has run.
        /// </summary>
        VectorFunction objectiveFunction;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public AugmentedLagrangianConstrainedOptimizationMethod(
            Func<double[],double> unconstrainedFunction,
            IEnumerable<Func<double[],double>> constraints,
            double[] differentiationSteps)
        {
            UnconstrainedFunction = unconstrainedFunction;
            // The constraints are copied to an array once, so a lazily evaluated sequence is
            // enumerated only here.
            Constraints = constraints.ToArray();
            RelativeTolerance = 1.0e-6;
            DifferentiationSteps = differentiationSteps;
            MaxIterations = 20;
            AbsoluteTolerance = 0.0;
        }

        /// <summary>
        /// The objective function to be minimized.
        /// </summary>
        public Func<double[], double> UnconstrainedFunction { get; private set; }

        /// <summary>
        /// The set of constraints that define the constrained optimization problem.
        /// </summary>
        public Func<double[], double>[] Constraints { get; private set; }

        /// <summary>
        /// Initial values of the Augmented Lagrangian penalty coefficients.
        /// </summary>
        public double[] PenaltyCoefficients
        {
            get;set;
        }

        /// <summary>
        /// Convergence criterion equal to the fractional change in the minimum value of the 
        /// modified objective function.
        /// </summary>
        public double RelativeTolerance
        {
            get; set;
        }

        /// <summary>
        /// Additional convergence criterion on the absolute change of the modified objective function.
        /// </summary>
        public double AbsoluteTolerance { get; set; }

        /// <summary>
        /// Steps in the variables used in computing the derivatives.
        /// </summary>
        public double[] DifferentiationSteps { get; private set; }

        /// <summary>
        /// The number of iterations required to find the minimum of the modified objective function.
        /// </summary>
        public int NumberOfIterations { get; private set; }
        
        /// <summary>
        /// The maximum number of iterations.
        /// </summary>
        public int MaxIterations { get; set; }
        
        /// <summary>
        /// The objective function that is minimized by the optimizer.
        /// </summary>
        public Func<double[], double> ObjectiveFunction
        {
            get
            {
                return p => objectiveFunction.Invoke(p);
            }
        }

        /// <summary>
        /// Minimize the given function.
        /// </summary>
        /// <param name="values">The initial estimate for the minimum; solution is returned in this array</param>
        /// <returns>A reference to the solution vector.</returns>
        public double[] Minimize(double[] values)
        {
            DefaultMinimize(values);
            return values;
        }

        /// <summary>
        /// Internal method for finding the minimum of the objective function.
        /// </summary>
        /// <param name="values">Initial guess for the value at the minimum.</param>
        private void DefaultMinimize(double[] values)
        {
            NumberOfIterations = 0;
            int numVars = values.Length;
            int nConstraints = Constraints.Length;

            if (PenaltyCoefficients == null)
            {
                PenaltyCoefficients = new double[nConstraints];
                // At least 10000, so a start that already meets a constraint still penalises it.
                for (int i = 0; i < nConstraints; i++)
                    PenaltyCoefficients[i] = 10000.0 * Math.Max(1.0, Math.Abs(Constraints[i](values)));
            }
            else if (PenaltyCoefficients.Length != nConstraints)
            {
                throw new ArgumentException("The number of penalty coefficients must equal the number of constraints");
            }

            // Define the modified objective function using closures to allow the Lagrange multipliers and penalty coefficients to be modified
            double[] lamda = new double[nConstraints];
            // Working copies: the multipliers and penalties change every outer iteration through
            // the closure below, while PenaltyCoefficients keeps its initial values.
            double[] penaltyCoefficient = PenaltyCoefficients.ToArray();

            objectiveFunction = v =>
                {
                    double sum = UnconstrainedFunction(v);
                    for (int i = 0; i < nConstraints; i++)
                    {
                        double constraint = Constraints[i](v);
                        // Augmented Lagrangian term: the quadratic penalty plus the linear
                        // multiplier term, for equality constraints c(v) = 0.
                        sum += 0.5 * penaltyCoefficient[i] * constraint * constraint + lamda[i] * constraint;
                    }
                    return sum;
                };
            
            double firstValue = UnconstrainedFunction(values);
            // The inner conjugate-gradient solves use a 100 times looser tolerance than the outer
            // criterion; for example, 1e-6 gives 1e-4.
            double rtol = RelativeTolerance * 100;
            // A non-positive AbsoluteTolerance falls back to RelativeTolerance, which is then used
            // as an absolute threshold.
            double atol = AbsoluteTolerance <= 0 ? RelativeTolerance : AbsoluteTolerance;
            ConjugateGradientMethod cg = new ConjugateGradientMethod(numVars, objectiveFunction, rtol, DifferentiationSteps);
            double minValue;
            double lastMinValue = 0.0;
            int n = 0;
            // k <= i forces at least three outer passes (k = 0, 1, 2) even if MaxIterations is
            // smaller.
            for(int i = 2, k = 0; k < MaxIterations || k <= i; k++)
            {
                // Find the new optimum of the objective function
                minValue = cg.FindMinimum(values);
                
                // Compute new Lagrange multipliers using the result from the latest optimization
                for(int j = 0; j < nConstraints; j++)
                {
                    double constraint = Constraints[j](values);
                    // Multipliers are updated with the penalty in force during this pass, and the
                    // penalty grows by 1.5 after that.
                    lamda[j] += penaltyCoefficient[j] * constraint;
                    penaltyCoefficient[j] *= 1.5;
                }

                // Use the new value of the objective function in the convergence criterion
                bool done = Math.Abs(minValue - lastMinValue) <= atol;
                n++;
                if (done) break;
                lastMinValue = minValue;
            }

            // Record the number of iterations required to find the minimum of the modified function
            NumberOfIterations = n;
        }
    }
}
