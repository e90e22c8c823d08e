namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary> The data type defines a list of abscissa values. </summary>
    [Serializable]
    public class Rvabscis : Card
    {
        /// <inheritdoc/>
        public Rvabscis()
            : base("RVABSCIS")
        {
        }

        /// <summary> Gets or sets the Reference to used in RDSERIES. </summary>
        [InputRef]
        public int Idlsta { get; set; }

        /// <summary> Gets the Reference to RFMARKE. </summary>
        [InputRef]
        public int Indxls { get; protected set; }

        /// <summary> Gets the Number within series between abscissa values (log - scale: user input=2 generates decades: 1,10,100,1000). </summary>
        public int Ispace { get; protected set; }

        /// <summary> Gets the Number of values. </summary>
        public int Nvalues { get; protected set; }

        /// <returns> The values. </returns>
        public double[] Value { get; protected set; }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            var sifArray = new double[this.Nfield];
            sifArray[0] = this.Nfield;
            sifArray[1] = this.Idlsta;
            sifArray[2] = this.Indxls;
            sifArray[3] = this.Ispace;
            for (int i = 0; i < this.Nvalues; i++)
            {
                sifArray[4 + i] = this.Value[i];
            }

            return sifArray;
        }

        /// <inheritdoc/>
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("Rvabscis.GetSifDataArray()");
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.Idlsta = (int)dataArray[1];
            this.Indxls = (int)dataArray[2];
            this.Ispace = (int)dataArray[3];
            // The value count is derived from the field count, not stored. For example, Nfield 10
            // gives 6 values. An Nfield below 4 makes the array size negative and throws.
            this.Nvalues = this.Nfield - 4;
            this.Value = new double[this.Nvalues];
            for (int i = 0; i < this.Nvalues; i++)
            {
                this.Value[i] = dataArray[i + 4];
            }
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Rvabscis.InitializeSif()");
        }
    }
}
