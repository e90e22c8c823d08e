namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Provides virtual rectangles as building parts for a QuadTree
    /// </summary>
    public static class QuadFactory
    {
        /// <summary>
        /// xDim and yDim are full edge lengths; Quad halves them.
        /// </summary>
        public static IBound Create(int nodeNumber, double x, double y, double xDim, double yDim)
        {
            return new Quad(nodeNumber, x, y, xDim, yDim);
        }
    }
}
