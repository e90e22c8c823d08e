namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary> This card identifies element internal forces. nFields ranges from 5 (REAL) to 9 (COMPLEX). </summary>
    [Serializable]
    public class Rvelnfor : RvValuesBase
    {
        /// <inheritdoc/>
        public Rvelnfor()
            : base("RVELNFOR")
        {
        }

        /// <returns> The element identifier. </returns>
        public int Iielno { get; set; }

        /// <summary> Gets or sets the Reference to an Rdelnfor. </summary>
        [OutputRef(typeof(Rdelnfor))]
        public int Irelnf { get; set; }

        /// <summary> Gets or sets the Reference to the Rdtrans. </summary>
        [OutputRef(typeof(Rdtrans))]
        public int Irtrans { get; set; }

        /// <summary> Gets the forces. </summary>
        protected double[] Forces { get; set; }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            var data = new double[this.Nfield];
            data[0] = this.Nfield;
            data[1] = this.Ires;
            data[2] = this.Iielno;
            data[3] = this.Irtrans;
            data[4] = this.Irelnf;
            // All fields after the 5 header slots are forces. Forces must hold at least Nfield - 5
            // values.
            Array.Copy(this.Forces, 0, data, 5, this.Nfield - 5);
            return data;
        }

        /// <inheritdoc/>
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("Rvelnfor.GetSifDataArray()");
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.Ires = (int)dataArray[1];
            this.Iielno = (int)dataArray[2];
            this.Irtrans = (int)dataArray[3];
            this.Irelnf = (int)dataArray[4];
            // An Nfield below 5 gives a negative size and throws.
            this.Forces = new double[this.Nfield - 5];
            Array.Copy(dataArray, 5, this.Forces, 0, this.Nfield - 5);
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Rvelnfor.InitializeSif()");
        }
    }
}
