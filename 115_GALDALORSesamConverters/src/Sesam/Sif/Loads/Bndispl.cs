namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    using System;

    /// <summary>
    /// BNDISPL- nodal displacement or zero impedance
    /// </summary>
    public class Bndispl : ILoad, ILoadOnNode, ILoadWithComplexNumbers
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
        /// Gets or sets the DTYPE
        /// </summary>
        public int DTYPE;

        /// <summary>
        /// Gets or sets the RDISPL
        /// </summary>
        public double[] Rdispl;
        /// <summary>
        /// Initializes a new instance of the <see cref="Bndispl"/> class.
        /// </summary>
        /// <param name="llc">Load case id</param>
        /// <param name="nodeno">Node number</param>
        /// <param name="ndof">Degree of freedom</param>
        public Bndispl(int llc, int nodeno, int ndof)
            : this()
        {
            this.LLC = llc;
            this.NODENO = nodeno;
            this.NDOF = ndof;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bndispl"/> class.
        /// </summary>
        public Bndispl()
        {
            // Six slots, one per nodal degree of freedom, all starting at zero, so an unmerged
            // card writes zero displacement.
            this.Rdispl = new double[6];
        }
        public void MergeWith(Bndispl bndispl)
        {
            // Only this instance's COMPLX is checked. The exception comes before any type or case
            // test, so complex cards throw even when nothing would be summed.
            if (this.COMPLX == 1)
            {
                throw new NotSupportedException("Merging complex numbers is not supported");
            }

            // A mismatch in DTYPE or LLC returns silently and leaves this card unchanged. NODENO
            // is not compared, so the caller must pair cards by node.
            if (this.DTYPE != bndispl.DTYPE)
            {
                return;
            }

            if (this.LLC != bndispl.LLC)
            {
                return;
            }

            // The loop runs over this array's length. A shorter array on the other card throws.
            for (var index = 0; index < this.Rdispl.Length; index++)
            {
                this.Rdispl[index] += bndispl.Rdispl[index];
            }
        }
    }
}
