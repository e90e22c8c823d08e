using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Boundary condition codes for one node.
    /// </summary>
    public class NodeBoundaryCondition
    {
        /// <summary>
        /// Gets the NODE.
        /// </summary>
        public int NodeNumber { get; internal set; }

        /// <summary>
        /// Gets the DOFREL.
        /// </summary>
        public int DegreesOfFreedom { get; internal set; }

        /// <summary>
        /// Gets the IBCODE.
        /// </summary>
        public List<int> NodeBoundaryConditonCodes { get; internal set; }
    }
}
