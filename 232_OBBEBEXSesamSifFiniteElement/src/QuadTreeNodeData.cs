namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Node element referencing a rectangle used in QuadTree
    /// </summary>
    public class QuadTreeNodeData : IQuadIndex
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuadTreeNodeData"/> class.
        /// </summary>
        /// <param name="nodeNumber"></param>
        /// <param name="x">Point X</param>
        /// <param name="y">Point Y</param>
        /// <param name="width">Width including rectangle padding</param>
        /// <param name="height">Height including rectangle padding</param>
        public QuadTreeNodeData(int nodeNumber, double x, double y, double width, double height)
        {
            // The node number is stored here and is also given to the rectangle centre as its Id.
            NodeNumber = nodeNumber;
            // width and height are full sizes including the padding; Quad halves them.
            Rectangle = QuadFactory.Create(nodeNumber, x, y, width, height);
        }

        public int NodeNumber { get; }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        public IBound Rectangle { get; }
    }
}
