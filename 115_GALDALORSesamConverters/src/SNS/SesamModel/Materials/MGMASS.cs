/*
 * Holds a material number, a DOF count and an Mij matrix. The three constructors start from an
 * empty 6 by 6 matrix, from a caller's matrix or from a diagonal.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    using System.Collections.Generic;

    public class MGMASS : IMaterial
    {
        public int NDOF;

        public double[,] Mij;

        public MGMASS()
        {
            this.Mij = new double[6, 6];
        }

        /// <summary>
        /// Stores the caller's array reference, so later changes to mij show up here; its size is
        /// not checked against 6 by 6.
        /// </summary>
        public MGMASS(int matno, int ndof, double[,] mij)
        {
            this.Matno = matno;
            this.NDOF = ndof;
            this.Mij = mij;
        }

        /// <summary>
        /// Writes value i to Mij[i, i] and leaves the off-diagonal entries at 0. For example, {2,
        /// 2, 2} fills the first three diagonal cells and leaves the last three at 0, while more
        /// than six values throw IndexOutOfRangeException.
        /// </summary>
        public MGMASS(int matno, int ndof, IList<double> valuesOnDiagonal)
        {
            this.Mij = new double[6, 6];
            this.Matno = matno;
            this.NDOF = ndof;
            for (int i = 0; i < valuesOnDiagonal.Count; i++)
            {
                this.Mij[i, i] = valuesOnDiagonal[i];
            }
        }

        public int Matno { get; set; }
    }
}
