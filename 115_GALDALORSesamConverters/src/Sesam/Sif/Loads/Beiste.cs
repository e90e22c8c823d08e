namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    using System.Collections.Generic;

    /// <summary>
    /// BEISTE - Beam cross-section stress recovery load definition
    /// </summary>
    public class Beiste : ILoad 
    {
        /// <summary>
        /// Beam Element Number
        /// </summary>
        public int ELNO;

        /// <summary>
        /// Point of Application Parameter
        /// </summary>
        public int INTNO;

        /// <summary>
        /// Load type
        /// </summary>
        public int LOTYP;

        /// <summary>
        /// N number of cross section points
        /// </summary>
        public int NNOD;

        /// <summary>
        /// Circumferential Stresses on Inside Hoop,ver 2.2 
        /// </summary>
        public List<double> TiNegZ;

        /// <summary>
        /// Circumferential Stresses on Outside Hoop
        /// </summary>
        public List<double> TiPosZ;

        /// <summary>
        /// Axial Stress
        /// </summary>
        public int TOP;

        /// <summary>
        /// Gets or sets the LLC
        /// </summary>
        public int LLC { get; set; }
    }
}
