namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Node element referencing a box used in OctTree
    /// </summary>
    public class OctTreeNodeData : IOctIndex
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OctTreeNodeData"/> class.
        /// </summary>
        /// <param name="nodeNumber"></param>
        /// <param name="x">Point X</param>
        /// <param name="y">Point Y</param>
        /// <param name="z">Point Z</param>
        /// <param name="xDim">XDim</param>
        /// <param name="yDim">YDim</param>
        /// <param name="zDim">ZDim</param>
        public OctTreeNodeData(
            int nodeNumber,
            double x,
            double y,
            double z,
            double xDim,
            double yDim,
            double zDim)
        {
            // The same node number is stored here and used as the box centre's Id.
            NodeNumber = nodeNumber;
            // The item's box is built once and never changes, so items cannot be moved after
            // insertion.
            Box = OctFactory.Create(nodeNumber, x, y, z, xDim, yDim, zDim);
        }

        public int NodeNumber { get; }

        /// <summary>
        /// Gets the box.
        /// </summary>
        public IBound Box { get; }
    }
}
