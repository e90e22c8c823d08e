/*
 * Node-level BNDISPL record with six RDISPL values, a DTYPE code, and the node, DOF count, case
 * and COMPLX properties.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    public class BNDISPL : ILoad, ILoadOnNode, ILoadWithComplexNumbers
    {
        public int DTYPE;

        public double RDISPL1;

        public double RDISPL2;

        public double RDISPL3;

        public double RDISPL4;

        public double RDISPL5;

        public double RDISPL6;

        /// <summary>
        /// Sets only the case, node and DOF count. DTYPE, COMPLX and the six RDISPL values stay 0
        /// until assigned, as every field does with the empty constructor.
        /// </summary>
        public BNDISPL(int llc, int nodeno, int ndof)
        {
            this.LLC = llc;
            this.NODENO = nodeno;
            this.NDOF = ndof;
        }

        public BNDISPL()
        {
        }

        public int LLC { get; set; }

        public int COMPLX { get; set; }

        public int NODENO { get; set; }

        public int NDOF { get; set; }
    }
}
