namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Sesam Result "RSUM....". The use of CSUM cards in load and response
    /// combinations will cause summation of data given on RSUM... cards. Cards are
    /// used during restart runs.
    /// </summary>
    [Serializable]
    public abstract class Rsum : RvNodalValuesBase
    {
        /// <summary> Initializes a new instance of the <see cref="Rsum"/> class. </summary>
        /// <param name="name"> The name of the card. </param>
        protected Rsum(string name)
            : base(name)
        {
        }

        /// <returns> Initial index for real and complex arrays. </returns>
        public override int StartIndex
        {
            get
            {
                // Real and complex values start after the 3 header slots: field count, Ires and
                // Ref1.
                return 3;
            }
        }

        /// <summary> Gets or sets the Reference to load condition - both mechanical load conditions and MAKE-load conditions (i.e. displacements, temperatures, etc.) </summary>
        /// <value> Reference to load condition. </value>
        public int Icomp
        {
            get
            {
                // Icomp is an alias for Ref1 and shares its storage.
                return this.Ref1;
            }

            set
            {
                this.Ref1 = value;
            }
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            // Throw exception if first parameter of the dataArray is less than zero.
            if (dataArray[0] < 0)
            {
                // Only negative counts are rejected; a zero count passes this check.
                throw new ArgumentOutOfRangeException("First parameter of dataArray has to be a positive number.".ToString(CultureInfo.InvariantCulture));
            }

            this.Nfield = (int)dataArray[0];
            this.Ires = (int)dataArray[1];
            this.Ref1 = (int)dataArray[2];
            // Summation cards carry no node or transformation, so both are reset to 0 on every
            // read.
            this.Iinod = 0;
            this.Itrans = 0;
            this.FillRealAndComplex(dataArray);
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            this.Initialize(dataArray);
        }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            // Writes the 3 header slots, then FillDataArray adds values from StartIndex onward.
            var sifArray = new double[this.Nfield];
            sifArray[0] = this.Nfield;
            sifArray[1] = this.Ires;
            sifArray[2] = this.Ref1;
            this.FillDataArray(sifArray);
            return sifArray;
        }
    }
}
