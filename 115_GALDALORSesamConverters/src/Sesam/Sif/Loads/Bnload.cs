
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// BNLOAD - nodal load 
    /// </summary>
    public class Bnload : ILoad, ILoadOnNode, ILoadWithComplexNumbers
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
        ///  ILOAD1,
        /// </summary>
        public double ILOAD1;

        /// <summary>
        /// ILOAD2,
        /// </summary>
        public double ILOAD2;

        /// <summary>
        /// ILOAD3,
        /// </summary>
        public double ILOAD3;

        /// <summary>
        /// ILOAD4,
        /// </summary>
        public double ILOAD4;

        /// <summary>
        /// ILOAD5,
        /// </summary>
        public double ILOAD5;

        /// <summary>
        /// ILOAD6,
        /// </summary>
        public double ILOAD6;

        /// <summary>
        /// LOTYP Loadtype
        /// </summary>
        public int LOTYP;

        /// <summary>
        /// RLOAD1,
        /// </summary>
        public double RLOAD1;

        /// <summary>
        /// RLOAD2,
        /// </summary>
        public double RLOAD2;

        /// <summary>
        /// RLOAD3,
        /// </summary>
        public double RLOAD3;

        /// <summary>
        /// RLOAD4,
        /// </summary>
        public double RLOAD4;

        /// <summary>
        /// RLOAD5,
        /// </summary>
        public double RLOAD5;

        /// <summary>
        /// RLOAD6,
        /// </summary>
        public double RLOAD6;
    }
}
