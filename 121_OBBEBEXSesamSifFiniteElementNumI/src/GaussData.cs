namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Collects Gauss integration points and weights.
    /// </summary>
    public class GaussData
    {
        /// <summary>
        /// Number of integration points.
        /// </summary>
        public int NumberOfPoints { get; set; }
        /// <summary>
        /// Integration point abscissas.
        /// </summary>
        public double[] Abscis { get; set; }
        /// <summary>
        /// Integration point weights.
        /// </summary>
        public double[] Weight { get; set; }
    }
}
