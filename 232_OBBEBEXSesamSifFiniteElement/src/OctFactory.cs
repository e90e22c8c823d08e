namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Provides virtual boxes (three dimensions) as building parts for an OctTree
    /// </summary>
    public static class OctFactory
    {
        /// <summary>
        /// xDim, yDim and zDim are full edge lengths; Oct halves them.
        /// </summary>
        public static IBound Create(int nodeNumber, double x, double y, double z, double xDim, double yDim, double zDim)
        {
            return new Oct(nodeNumber, x, y, z, xDim, yDim, zDim);
        }
    }
}
