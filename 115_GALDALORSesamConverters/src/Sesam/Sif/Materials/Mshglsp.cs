namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// MSHGLSP
    /// </summary>
    public class Mshglsp : IMaterial
    {
        /// <summary>
        /// Constructor takes in the input values.
        /// </summary>
        /// <param name="matno">MATNO</param>
        /// <param name="matknd">MATKND</param>
        /// <param name="ndof1">NDOF1</param>
        /// <param name="ndof2">NDOF2</param>
        public Mshglsp(int matno, int matknd, int ndof1, int ndof2)
        {
            this.Ndof1 = ndof1;
            this.Ndof2 = ndof2;
            this.Matno = matno;
            this.Matknd = matknd;
            // The matrix is square over both dof sets combined. Zero or negative totals give an
            // empty matrix or throw.
            var size = this.Ndof1 + this.Ndof2;
            this.Kij = new double[size, size];
            for (var index = 0; index < size; index++)
            {
                for (var jindex = 0; jindex < size; jindex++)
                {
                    this.Kij[index, jindex] = 0;
                }
            }
        }

        /// <summary>
        /// Gets the 'MSHGLSP' command in an SIF problem.
        /// </summary>
        public string Name
        {
            get
            {
                return "MSHGLSP";
            }
        }

        /// <summary>
        /// Gets the MATKND
        /// </summary>
        public int Matknd { get; private set; }

        /// <summary>
        /// Gets the NDOF - From
        /// </summary>
        public int Ndof1 { get; private set; }

        /// <summary>
        /// Gets the NDOF - To
        /// </summary>
        public int Ndof2 { get; private set; }

        /// <summary>
        /// Gets the array of Kij values for the MSHGLSP card
        /// </summary>
        public double[,] Kij { get; private set; }

        /// <summary>
        /// Gets the MATNO
        /// </summary>
        public int Matno {get; set; }

        /// <summary>
        /// Sets the spring stiffness between two degrees of freedom
        /// </summary>
        /// <param name="k">K spring value</param>
        /// <param name="dof1">from DOF</param>
        /// <param name="dof2">to DOF</param>
        public void SetStiffnessForDofs(double k, int dof1, int dof2)
        {
            // Dofs are 1-based and only 1 to 6 fit. The +6 offsets need a 12x12 matrix (Ndof1 +
            // Ndof2 = 12), or an IndexOutOfRangeException follows.
            var i = dof1 - 1;
            var j = dof2 - 1;
            // This writes the spring pattern [k, -k; -k, k] between the first six and last six
            // dofs. For example, dof1 = dof2 = 1 sets [0,0] and [6,6] to k, and [0,6] and [6,0] to
            // -k.
            this.Kij[i, j] = k;
            this.Kij[i + 6, j + 6] = k;
            this.Kij[i, j + 6] = -k;
            this.Kij[i + 6, j] = -k;
        }

        /// <summary>
        /// Get the values for the Declaration
        /// </summary>
        /// <returns>The single values</returns>
        public List<double> GetValues()
        {
            // The four header values come first, then the lower triangle column by column.
            var result = new List<double>() { this.Matno, this.Matknd, this.Ndof1, this.Ndof2 };
            var total = this.Ndof1 + this.Ndof2;
            for (var input = 0; input < total; input++)
            {
                // Starting at output = input keeps only the diagonal and below, so a 12x12 matrix
                // gives 78 stiffness values, 82 in total.
                for (var output = input; output < total; output++)
                {
                    result.Add(this.Kij[output, input]);
                }
            }

            return result;
        }
    }
}
