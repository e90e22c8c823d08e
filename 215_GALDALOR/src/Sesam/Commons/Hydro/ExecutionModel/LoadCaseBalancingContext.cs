#region Using Directives

using System;

using QuantityTypes;

using GALDALOR.BRIX.TaskExecution.ExecutionModel;

#endregion

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A context providing input for <see cref="LoadCaseBalancingTask"/>
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType]
    public class LoadCaseBalancingContext
    {
        #region Public Properties

        /// <summary>
        /// String indicating that a load case is indeed faulted
        /// </summary>
        public string FaultedString { get; set; }

        /// <summary>
        /// Name of the load case
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The load case that should be balanced
        /// </summary>
        public LoadCase LoadCase { get; set; }

        /// <summary>
        /// The balancing method to apply for balanced matrix calculation
        /// </summary>
        public BalancingMethod BalancingMethod { get; set; }

        /// <summary>
        /// String indicating that the balance should be started
        /// </summary>
        public string StartupString { get; set; }

        /// <summary>
        /// Path to the lis file where balancing progress is written
        /// </summary>
        public string LisFilePath { get; set; }

        /// <summary>
        /// Format string showing load case name and heeling and trim angle
        /// </summary>
        public string ProgressFormatString { get; set; }

        /// <summary>
        /// String to show if equilibrium could not be found within number of iterations
        /// </summary>
        public string EquilibriumNotFoundString { get; set; }

        /// <summary>
        /// String to show if the mass balancing failed
        /// </summary>
        public string MassBalanceNotFoundString { get; set; }

        /// <summary>
        /// String to show if equilibrium once found
        /// </summary>
        public string EquilibriumFoundString { get; set; }

        #endregion

        #region Public Properties - Output

        /// <summary>
        /// The heel angle, stored in context after executing task
        /// </summary>
        public Angle HeelAngle { get; set; }

        /// <summary>
        /// The trim angle, stored in context after executing task
        /// </summary>
        public Angle TrimAngle { get; set; }

        /// <summary>
        /// The waterline z coordinate, stored in context after executing task
        /// </summary>
        public Length WaterlineZ { get; set; }

        /// <summary>
        /// Tells whether an equilibrium state could be computed or not.
        /// </summary>
        public bool EquilibriumFound { get; set; } = true;

        /// <summary>
        /// Gets the tolerance to use when determining whether equilibrium has been found.
        /// </summary>
        public double EquilibriumTolerance { get; set; }

        #endregion
    }
}
