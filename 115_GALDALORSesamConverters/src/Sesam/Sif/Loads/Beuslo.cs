namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    using System.Collections.Generic;

    /// <summary>
    /// SIF load call Beuslo - User defined load on beam element.
    /// </summary>
    public class Beuslo : ILoad, ILoadWithComplexNumbers
    {
        /// <summary>
        /// Load Case Identification
        /// </summary>
        public int LLC { get; set; }

        /// <summary>
        /// Beam Element Number
        /// </summary>
        public int ELNO;

        /// <summary>
        /// Beam Loads Per Unit Length
        /// </summary>
        public List<double> ILOAD;

        /// <summary>
        /// Point of Application Parameter
        /// </summary>
        public double INTNO;

        /// <summary>
        /// Direction of Load
        /// </summary>
        public int LAYER;

        /// <summary>
        /// Load type
        /// </summary>
        public int LOTYP;

        /// <summary>
        /// Number of Beam Element Degrees of Freedom
        /// </summary>
        public int NDOF;

        /// <summary>
        /// Beam Loads Per Unit Length
        /// </summary>
        public List<double> RLOAD;

        /// <summary>
        /// Cross Section Point
        /// </summary>
        public int SIDE;

        /// <summary>
        /// Gets or sets the COMPLX
        /// </summary>
        public int COMPLX { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Beuslo"/> class.
        /// </summary>
        public Beuslo()
        { 
        }
    }
}
