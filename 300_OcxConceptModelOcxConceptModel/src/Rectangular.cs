namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Defines a 2d hole contour in 3D as a 2D rectangular contour
    /// </summary>
    public class Rectangular : ParametricHole2D
    {
        /// <summary>
        /// Height of rectangular Y axis
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// Width of rectangular  X axis
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// Fillet Radius of rectangular structures
        /// </summary>
        public double FilletRadius { get; set; }
        
    }
}
