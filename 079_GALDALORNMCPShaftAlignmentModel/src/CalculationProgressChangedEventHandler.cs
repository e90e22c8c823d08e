using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Delegate method for handling the calculation progress.
    /// </summary>
    public delegate void CalculationProgressChangedEventHandler(CalculationProgressChangedEventArgs e);
}
