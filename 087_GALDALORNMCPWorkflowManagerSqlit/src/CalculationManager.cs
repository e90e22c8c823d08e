namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The calculation manager.
    /// </summary>
    public class CalculationManager
    {
        /// <summary>
        /// The opened calculations.
        /// </summary>
        private static readonly IList<Guid> OpenedCalculations = new List<Guid>();

        /// <summary>
        /// The is opened.
        /// </summary>
        /// <param name="calc">
        /// The calc.
        /// </param>
        /// <returns>
        /// The is opened.
        /// </returns>
        public static bool IsOpened(CalculationObject calc)
        {
            // The calculation must not be null, since its OID is read directly.
            return OpenedCalculations.Any(x => x == calc.OID);
        }

        /// <summary>
        /// The add opened calculation.
        /// </summary>
        /// <param name="calc">
        /// The calc.
        /// </param>
        public static void AddOpenedCalculation(CalculationObject calc)
        {
            // Adding the same calculation twice stores it twice, and a single close then removes
            // only one entry.
            OpenedCalculations.Add(calc.OID);
        }

        /// <summary>
        /// The close calculation.
        /// </summary>
        /// <param name="calc">
        /// The calc.
        /// </param>
        public static void CloseCalculation(CalculationObject calc)
        {
            OpenedCalculations.Remove(calc.OID);
        }
    }
}
