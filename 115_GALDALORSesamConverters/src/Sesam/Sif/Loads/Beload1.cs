using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// Beam load call
    /// </summary>
    public struct Beload1 : ILoad, ILoadWithComplexNumbers
    {
        /// <summary>
        /// Gets or sets the LLC
        /// </summary>
        public int LLC { get; set; }

        /// <summary>
        /// Gets or sets the COMPLX
        /// </summary>
        public int COMPLX { get; set; }


        /// <summary>
        /// Set element degression of beam load (present values 0, 1, 2, 3, 4),
        /// if set to zero, the beam load is applied as a node load  (EDOF)
        /// </summary>
        public int EDOF;

        /// <summary>
        /// Element Number (ELNO)
        /// </summary>
        public int ELNO;

        /// <summary>
        /// Integer Real Codes (IINT)
        /// </summary>
        public List<double> IINT;

        /// <summary>
        /// Option. (INTNO) Exactly where the load is applied (see comment).
        /// </summary>
        public double INTNO;

        /// <summary>
        /// (L1)
        /// </summary>
        public double L1; //normally start

        /// <summary>
        /// (L2)
        /// </summary>
        public double L2;//normally stop

        /// <summary>
        /// Load type
        /// </summary>
        public int LOTYP;

        /// <summary>
        /// Postprocessing control of beam stresses. In case of thermal loading,
        /// OPT is used to absorb the thermal loading from the element loading
        /// </summary>
        public int OPT;

        /// <summary>
        /// Real Number (RINT) - RINT (1-6) Loads
        /// </summary>
        public List<double> RINT;
    }
}
