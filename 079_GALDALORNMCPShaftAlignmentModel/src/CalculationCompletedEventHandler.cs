using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Delegate method for handling the calculation completed.
    /// </summary>
    public delegate void CalculationCompletedEventHandler(Results results);
}
