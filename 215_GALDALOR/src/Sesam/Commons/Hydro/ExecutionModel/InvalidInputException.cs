using System;
using GALDALOR.Sesam.Commons.Hydro.Analysis;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Exception thrown by Stability evaluation if the input model fails validation.
    /// </summary>
    public partial class InvalidInputException : HydroException
    {
    }
}
