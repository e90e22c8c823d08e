
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// BNTEMP - nodal temperature
    /// </summary>
    public class Bntemp : ILoad, ILoadOnNode, ILoadWithComplexNumbers
    {
        /// <summary>
        /// Gets or sets the LLC
        /// </summary>
        public int LLC { get; set; }

        /// <summary>
        /// Gets or sets the NODENO
        /// </summary>
        public int NODENO { get; set; }

        /// <summary>
        /// Gets or sets the NDOF
        /// </summary>
        public int NDOF { get; set; }

        /// <summary>
        /// Gets or sets the COMPLX
        /// </summary>
        public int COMPLX { get; set; }

        /// <summary>
        /// These card fields are plain public fields with no property wrapper. Unset values stay
        /// zero.
        /// </summary>
        public int DTYPE;

        public double RTEMP1;

        public double RTEMP2;

        public double RTEMP3;

        public double RTEMP4;

        public double RTEMP5;

        public double RTEMP6;
    }
}
