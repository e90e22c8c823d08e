using System;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Thrown by the equation solvers when their input does not fit together.
    /// </summary>
    public class SolverException : Exception
    {
        public SolverException(string message) : base(message)
        {
        }
    }
}
