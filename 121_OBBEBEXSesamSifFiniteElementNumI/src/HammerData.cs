namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Collects Hammer integration points and weights. Hammer integration points 
    /// and weights are given in barycentric coordinates.
    /// </summary>
    public class HammerData
    {
        /// <summary>
        /// Number of integration points.
        /// </summary>
        public int NumberOfPoints { get; set; }
        /// <summary>
        /// First integration point barycentric coordinates.
        /// </summary>
        public double[] AI { get; set; }
        /// <summary>
        /// Second integration point barycentric coordinates.
        /// </summary>
        public double[] AJ { get; set; }
        /// <summary>
        /// Integration point weights.
        /// </summary>
        public double[] H { get; set; }
    }
}
