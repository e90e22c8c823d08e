/*
 * Runs the base Run task's body over and over as an objective function of a list of named numeric
 * parameters, either to search for a minimum or to sample the parameter space. ExecuteTask stores
 * the context and picks one of five strategies from OptimizeMethod. The gradient, Monte Carlo and
 * differential evolution strategies give CallbackFuction to an optimizer; each call writes a trial
 * vector into context variables named after the parameters, runs the base task, and reads the
 * objective back from ReturnVariableName. The random and evenly distributed strategies set the
 * parameter variables themselves and call the base task directly. Every strategy reads _context,
 * which only ExecuteTask assigns.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using Weldetec.Mathlib;
using GALDALOR.Commons.Mathematics.Optimization;

namespace GALDALOR.ShipRules.Common
{
    public class RunFunction : Run
    {
        /// <summary>
        /// Shared by every strategy and by CallbackFuction; it stays null until ExecuteTask has
        /// run.
        /// </summary>
        private IExecutionContext _context;

        /// <summary>
        /// Overwritten by each CallbackFuction evaluation and by the Monte Carlo result, so it
        /// holds the most recently produced objective value.
        /// </summary>
        private double _f;

        /// <summary>
        /// Order matters: element i of every optimizer vector, and index i of the grid vectors,
        /// maps to Parameters[i].
        /// </summary>
        private List<FunctionParameter> _parameters = new List<FunctionParameter>();
        public List<FunctionParameter> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        /// <summary>
        /// Extra context variables recorded beside the objective at each grid point; only
        /// EvenlyDistributed reads them, and null is treated as none.
        /// </summary>
        private List<FunctionParameter> _outputParameters = new List<FunctionParameter>();
        public List<FunctionParameter> OutputParameters
        {
            get
            {
                return _outputParameters;
            }
            set
            {
                _outputParameters = value;
            }
        }

        /// <summary>
        /// Count is left at its default of 0 and Value at null; EvenlyDistributed's loop over Count
        /// then runs zero times, so a parameter added this way produces no grid points.
        /// </summary>
        public void AddParameter(string parameterName, double startValue, double minValue, double maxValue)
        {
            FunctionParameter parameter = new FunctionParameter();
            parameter.Name = parameterName;
            parameter.StartValue = startValue;
            parameter.MinValue = minValue;
            parameter.MaxValue = maxValue;
            Parameters.Add(parameter);
        }

        /// <summary>
        /// Name of the context variable the base task writes its objective into; it is read after
        /// every base run and, for Monte Carlo, also written with the final minimum.
        /// </summary>
        public string ReturnVariableName { get; set; }

        private EnumOptimizeType _optimizeType = EnumOptimizeType.Minimize;
        public EnumOptimizeType OptimizeType
        {
            get
            {
                return _optimizeType;
            }
            set
            {
                _optimizeType = value;
            }
        }

        private EnumOptimizeMethod _optimizeMethod = EnumOptimizeMethod.ConjugateGradient;
        public EnumOptimizeMethod OptimizeMethod
        {
            get
            {
                return _optimizeMethod;
            }
            set { _optimizeMethod = value; }
        }

        /// <summary>
        /// Only the Monte Carlo strategy reads this limit.
        /// </summary>
        private Int32 _maxIterations = 40000;
        public Int32 MonteCarloMaxIterations
        {
            get
            {
                return _maxIterations;
            }
            set
            {
                _maxIterations = value;
            }
        }

        /// <summary>
        /// Serves as the number of random samples in RandomParameterGenerator and as the generation
        /// count in DifferentialEvolutionMinimize.
        /// </summary>
        public Int32 NumberOfIterations { get; set; }

        /// <summary>
        /// Name of a context entry expected to hold a FunctionResultSet; only EvenlyDistributed
        /// uses it.
        /// </summary>
        public string ResultSet { get; set; }

        /// <summary>
        /// One generator per instance, so repeated random runs on the same task continue one
        /// sequence.
        /// </summary>
        private Random _randomNumberGenerator = new Random();

        /// <summary>
        /// Replaces the Run body with a dispatcher; the base body runs only through the chosen
        /// strategy, so a method value that matches no branch runs nothing at all.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            _context = context;

            if (_optimizeMethod == EnumOptimizeMethod.Random)
            {
                RandomParameterGenerator();
            }
            else if (_optimizeMethod == EnumOptimizeMethod.ConjugateGradient)
            {
                ConjugateGradient();
            }
            else if (_optimizeMethod == EnumOptimizeMethod.MonteCarlo)
            {
                MonteCarloMinimize();
            }
            else if (_optimizeMethod == EnumOptimizeMethod.EvenlyDistributed)
            {
                EvenlyDistributed();
            }
            else if (_optimizeMethod == EnumOptimizeMethod.DifferentialEvolution)
            {
                DifferentialEvolutionMinimize();
            }
        }

        /// <summary>
        /// Starts from each StartValue with a line search step of 1.0 per parameter; MinValue and
        /// MaxValue are not applied here. The summary line prints NaN for y when there is only one
        /// parameter.
        /// </summary>
        public void ConjugateGradient()
        {
            //The tolerance in gradient norm to terminate the iteration (set to 1e-8)
            double epsilon = 1e-8;

            int n = Parameters.Count;
            double[] x = new double[n];
            double[] delta = new double[n];

            for (int i = 0; i < n; i++)
            {
                double startValue = Parameters[i].StartValue;
                x[i] = startValue;
                //Initial guess for line search step
                delta[i] = 1.0;
            }

            //Declaration of the ConjugateGradientMethod
            var cg = new ConjugateGradientMethod(n, new Weldetec.MathInterface.VectorFunction(CallbackFuction), epsilon, delta);

            //find the minimum fmin
            double fmin = double.NaN;
            // Nothing is written back to the context here, so afterwards the parameter variables
            // hold whatever the last callback evaluation set.
            fmin = cg.FindMinimum(x);

            //print the results
            Console.WriteLine("Minimum fmin = {0} at x = {1}, y = {2} reached in {3} iterations",
                                fmin, x[0], n > 1 ? x[1] : double.NaN, cg.NumIterations + 1);

        }

        /// <summary>
        /// Unlike the gradient path, this writes its result back: the minimum value goes to
        /// ReturnVariableName and each coordinate of Minimum to the matching parameter variable.
        /// The context therefore ends on the reported minimum rather than on the last trial.
        /// </summary>
        public void MonteCarloMinimize()
        {
            int maxIterations = _maxIterations;
            int numberOfParameters = Parameters.Count;

            double[] startIterateX = new double[numberOfParameters];
            double[] i_stepSize = new double[numberOfParameters];

            for (int i = 0; i < numberOfParameters; i++)
            {
                double startValue = Parameters[i].StartValue;
                startIterateX[i] = startValue;
                i_stepSize[i] = 1.0;
            }

            // The chain starts at each StartValue with unit steps; no MinValue or MaxValue is
            // passed, so the trials are not bounded here.
            MarkovChainMonteCarloMethod classMarkovChainMonteCarlo = new MarkovChainMonteCarloMethod(maxIterations,
                                                                    numberOfParameters, 
                                                                    new Weldetec.MathInterface.VectorFunction(CallbackFuction), 
                                                                    i_stepSize);

            _f = classMarkovChainMonteCarlo.FindMinimum(startIterateX);

            ContextHelper.SetVariableValue(_context, ReturnVariableName, _f);

            for (int i = 0; i < _parameters.Count; i++)
            {
                FunctionParameter parameter = _parameters[i];
                ContextHelper.SetVariableValue(_context, parameter.Name, classMarkovChainMonteCarlo.Minimum[i]);
            }

            // Reads Minimum[0] and Minimum[1]; y is printed as NaN when there is only one parameter.
            Console.WriteLine("Min. F = {0} with x = {1}, y = {2}",
                                _f, classMarkovChainMonteCarlo.Minimum[0],
                                numberOfParameters > 1 ? classMarkovChainMonteCarlo.Minimum[1] : double.NaN);

            // The acceptance rate is printed next to the result.
            Console.WriteLine("Acceptance rate: {0}", classMarkovChainMonteCarlo.AcceptanceRate);
        }

        /// <summary>
        /// Only the bounds from MinValue and MaxValue define the search, and StartValue is ignored.
        /// The population is fixed at 100, and the generation count is NumberOfIterations. No
        /// result is written to the context.
        /// </summary>
        public void DifferentialEvolutionMinimize()
        {
            int numberOfParameters = Parameters.Count;

            double[] lowerBound = new double[numberOfParameters];
            double[] upperBound = new double[numberOfParameters];

            for (int i = 0; i < numberOfParameters; i++)
            {
                FunctionParameter param = Parameters[i];
                lowerBound[i] = param.MinValue;
                upperBound[i] = param.MaxValue;
            }

            DifferentialEvolutionOptimizer optimizer = new DifferentialEvolutionOptimizer();

            //Set optimization parameters
            optimizer.NumberOfParameters = numberOfParameters;
            optimizer.LowerParametricBounds = lowerBound;
            optimizer.UpperParametricBounds = upperBound;
            optimizer.NumberOfGenerations = NumberOfIterations;
            optimizer.NumberOfPopulations = 100;

            // The printed _f and each param.Value come from the last callback evaluation. Value
            // holds the string form of the double set there.
            optimizer.FindMinimum(CallbackFuction);

            Console.WriteLine("Minimum fmin = {0}", _f);
            for (int i = 0; i < numberOfParameters; i++)
            {
                FunctionParameter param = Parameters[i];
                Console.WriteLine("   Parameter: Name = " + param.Name + " Value = " + param.Value);
            }
        }

        /// <summary>
        /// Each pass draws a fresh uniform value for every parameter and then runs the base task
        /// once. Nothing is collected here, so recording must happen inside the base body. Zero or
        /// negative NumberOfIterations runs nothing.
        /// </summary>
        public void RandomParameterGenerator()
        {
            int iterations = NumberOfIterations;

            for (int itCount = 0; itCount < iterations; itCount++)
            {
                foreach (FunctionParameter parameter in Parameters)
                {
                    SetRandomParameter(parameter.Name, parameter.MinValue, parameter.MaxValue);
                }

                base.ExecuteTask(_context);

            }
        }

        /// <summary>
        /// A full grid sweep over all parameters. A missing ResultSet name, or an entry that is not
        /// a FunctionResultSet, still runs every grid point but records nothing.
        /// </summary>
        public void EvenlyDistributed()
        {
            FunctionResultSet resultSet = null;

            if (!string.IsNullOrEmpty(ResultSet))
            {
                resultSet = _context[ResultSet] as FunctionResultSet;                
            }

            if (resultSet != null)
            {
                // The result set receives the same list instance, which gives it the grid shape
                // (each parameter's Count) before any results arrive.
                resultSet.Parameters = Parameters;
            }

            var indexVector = new int[Parameters.Count];
            var paramtVector = new double[Parameters.Count];

            // Starting from the last index makes the last parameter the outermost loop and
            // parameter 0 the fastest-varying. With no parameters the recursion begins at -1 and
            // runs the base task exactly once.
            LoopParametersRecursive(Parameters.Count - 1, indexVector, paramtVector, resultSet);
        }

        /// <summary>
        /// Each level fixes one parameter's value and grid index, then recurses to the next lower
        /// index. The base case runs when all levels are fixed, so the number of base runs is the
        /// product of all Counts.
        /// </summary>
        void LoopParametersRecursive(int currentParameterIndex, int[] indexVector, double[] parameterValueVector, FunctionResultSet resultSet)
        {
            // All values are fixed here, so they are pushed into the context before the base body
            // runs.
            if (currentParameterIndex < 0)
            {
                for (var index = 0; index < Parameters.Count; index++)
                {
                    var parameter = Parameters[index];
                    ContextHelper.SetVariableValue(_context, parameter.Name, parameterValueVector[index]);
                }

                base.ExecuteTask(_context);

                int outputCount = 0;
                if (OutputParameters != null)
                {
                    outputCount = OutputParameters.Count;
                }

                // Each entry holds the objective from ReturnVariableName plus one slot per output
                // parameter, in OutputParameters order.
                var entry = new ResultEntry(outputCount);
                entry.Result = ContextHelper.GetDoubleFromContext(_context, ReturnVariableName);
                for (int index = 0; index < outputCount; index++)
                {
                    var outputParameter = OutputParameters[index];
                    var outputValue = ContextHelper.GetDoubleFromContext(_context, outputParameter.Name);
                    entry.SetOutput(index, outputValue);
                }

                if (resultSet != null)
                {
                    // The same indexVector array is passed at every grid point and mutated between
                    // calls.
                    resultSet.SetResult(indexVector, entry);
                }

                return;
            }

            var currentParameter = Parameters[currentParameterIndex];
            var minValue = currentParameter.MinValue;
            var maxValue = currentParameter.MaxValue;
            // Example: MinValue 0, MaxValue 10, Count 5 give a step of 2.5, so the values are 0,
            // 2.5, 5, 7.5 and 10.
            var stepVal = (maxValue - minValue) / (currentParameter.Count - 1);

            const int iterationCounting = 1;
            double val;
            for (int countVal = 0; countVal < currentParameter.Count; countVal += iterationCounting)
            {
                // The endpoints are assigned directly, so rounding in minValue + step*(Count-1)
                // cannot shift the last value off MaxValue.
                if (countVal == 0)
                {
                    val = minValue;
                }
                else if (countVal == currentParameter.Count - 1)
                {
                    val = maxValue;
                }
                else
                {
                    val = minValue + stepVal * countVal;
                }

                parameterValueVector[currentParameterIndex] = val;
                // The grid index, not the value, is what keys the result set.
                indexVector[currentParameterIndex] = countVal;

                LoopParametersRecursive(currentParameterIndex - 1, indexVector, parameterValueVector, resultSet);
            }
        }
        
        private void SetRandomParameter(string paramName, double fMin, double fMax)
        {
            var _fMinMaxDiff = fMax - fMin;
            // NextDouble is in [0, 1), so fMax itself is never drawn; for example, fMin 2, fMax 6
            // and a draw of 0.25 give 3.
            double _fVal = fMin + _fMinMaxDiff * _randomNumberGenerator.NextDouble();

            ContextHelper.SetVariableValue(_context, paramName, _fVal);
        }

        /// <summary>
        /// The objective seen by the optimizers. vect must have at least Parameters.Count elements,
        /// and element i feeds Parameters[i].
        /// </summary>
        public double CallbackFuction(double[] vect)
        {
            Int32 n = Parameters.Count;
            for (Int32 i = 0; i < n; i++)
            {
                FunctionParameter funcParameter = Parameters[i];
                double val = vect[i];
                // Value keeps a current-culture string of the trial value, which the differential
                // evolution summary later prints.
                funcParameter.Value = val.ToString();

                ContextHelper.SetVariableValue(_context, funcParameter.Name, val);
            }

            // Order is required: the parameters must be in the context before the base body runs,
            // and the objective is read only after it.
            base.ExecuteTask(_context);

            _f = ContextHelper.GetDoubleFromContext(_context, ReturnVariableName);

            return _f;
        }
    }

    /// <summary>
    /// One tunable input. StartValue seeds the gradient and Monte Carlo searches, MinValue and
    /// MaxValue bound the random, grid and differential evolution strategies, and Count is the
    /// number of grid points.
    /// </summary>
    [Serializable()]
    public class FunctionParameter
    {
        public FunctionParameter()
        {

        }
        public FunctionParameter(string name, double startValue, double minValue, double maxValue, Int32 count)
        {
            Name = name;
            StartValue = startValue;
            MinValue = minValue;
            MaxValue = maxValue;
            Count = count;
        }

        public string Name { get; set; }
        public double StartValue { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public string Value { get; set; }
        public Int32 Count { get; set; }
    }
}
