using System;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Passes a solver exception on to the caller, so the calculation reports it.
    /// </summary>
    public class SolverExceptionHandler : ISaExceptionHandler
    {
        public void Handle(Exception ex)
        {
            throw ex;
        }
    }
}
