using System;

using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Holds the newly focused and the previously focused calculation. The constructor checks
    /// neither for null.
    /// </summary>
    public sealed class CalculationSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="calculationGotFocus">Calculation instance</param>
        /// <param name="calculationLostFocus">Calculation instance</param>
        public CalculationSelectionChangedEventArgs(ICalculation calculationGotFocus, ICalculation calculationLostFocus)
        {
            CalculationGotFocus = calculationGotFocus;
            CalculationLostFocus = calculationLostFocus;
        }

        public ICalculation CalculationGotFocus { get; private set; }

        public ICalculation CalculationLostFocus { get; private set; }
    }
}
