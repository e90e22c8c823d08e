namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Linq;

    /// <summary> This card is used to coordinate transformations to be used in the results processing. The card is referenced by LCTRANS and LDTRANS cards. </summary>
    [Serializable]
    public class Rdtrans : Card, IByValueComparable<Rdtrans>
    {
        /// <inheritdoc/>
        public Rdtrans()
            : base("RDTRANS ")
        {
        }

        /// <summary> Gets or sets the Reference to RVELNFOR to calculate transformation matricies. </summary>
        [InputRef(typeof(Rvelnfor))]
        public int Irtrans { get; set; }

        /// <returns> The number of transformation matricies. </returns>
        public int Ntrans { get; protected set; }

        /// <returns> The transformation matricies. Size = nTrans X 3 X 3 </returns>
        public double[][,] Rij { get; protected set; }

        /// <summary> Compare the values in this instance with those in <paramref name="compareTo"/>. </summary>
        /// <param name="compareTo"> The instance to compare to. </param>
        public bool CompareToByValue(Rdtrans compareTo)
        {
            // Each check returns early so Rij is only indexed when both lengths match.
            if (this.Nfield != compareTo.Nfield)
            {
                return false;
            }

            if (this.Ntrans != compareTo.Ntrans)
            {
                return false;
            }

            if (this.Rij.Length != compareTo.Rij.Length)
            {
                return false;
            }

            // True only when every 3 by 3 matrix equals the matrix at the same index in the other
            // card.
            return
                !this.Rij.Where((t, i) => !t.CompareByValue(compareTo.Rij[i])).Any();
        }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            var sifArray = new double[this.Nfield];
            sifArray[0] = this.Nfield;
            sifArray[1] = this.Irtrans;
            sifArray[2] = this.Ntrans;
            // A 12-field card holds exactly one matrix (3 header slots plus 9 values), so only one
            // is written whatever Ntrans says.
            for (int i = 0; i < (this.Nfield == 12 ? 1 : this.Ntrans); i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Row-major layout: matrix i row k column j sits at 3 + 9i + 3k + j. For
                        // example, i=1, k=2, j=0 gives slot 18.
                        sifArray[3 + (i * 9) + (k * 3) + j] = this.Rij[i][k, j];
                    }
                }
            }

            return sifArray;
        }

        /// <inheritdoc/>
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("Rdtrans.GetSifDataArray()");
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.Irtrans = (int)dataArray[1];
            this.Ntrans = (int)dataArray[2];
            // Matches the writer: a 12-field card yields one matrix; any other size reads Ntrans
            // matrices.
            int maxi = this.Nfield == 12 ? 1 : this.Ntrans;
            this.Rij = new double[maxi][,];
            for (int i = 0; i < maxi; i++)
            {
                this.Rij[i] = new double[3, 3];
                for (int k = 0; k < 3; k++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        this.Rij[i][k, j] = dataArray[3 + (i * 9) + (k * 3) + j];
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Rdtrans.InitializeSif()");
        }
    }
}
