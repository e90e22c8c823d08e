using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// NodeInfo class used to transfer nodal information.
    /// </summary>
    internal class NodeInfo
    {
        /// <summary>
        /// ExtNo and NodeNo are both kept, because the external and internal node numbers can
        /// differ.
        /// </summary>
        public int ExtNo { get; set; }

        public int NodeNo { get; set; }

        public Length X { get; set; }

        public Length Y { get; set; }

        public Length Z { get; set; }
    }
}
