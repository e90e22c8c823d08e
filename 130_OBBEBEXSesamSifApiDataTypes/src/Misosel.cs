/*
 * Holds an isotropic elastic material record with optional yield data and converts it between two
 * array layouts. The load format array starts with its field count, so every value sits one index
 * later than in the SIF array; Initialize and GetLfData use the load format, and InitializeSif and
 * GetSifDataArray use the SIF layout. Both readers fix Nfield at 9 and derive the shear modulus
 * from Young and Poiss, and the writers emit nine or eight values.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    [Serializable]
    [DebuggerDisplay("Id = {Matno}   Young = {Young}   Poiss = {Poiss}   Rho = {Rho}   Damp = {Damp}   Alpha = {Alpha}")]
    public class Misosel : SifMaterial, ISifElasticMaterial, ISifYieldMaterial
    {
        #region Constructors

        public Misosel() : base("MISOSEL ")
        {

        }

        /// <summary>
        /// isSifData defaults to true, so a load format array must be passed with false or every
        /// value is read shifted by one.
        /// </summary>
        public Misosel(double[] data, bool isSifData = true) : this()
        {
            if (isSifData)
            {
                InitializeSif(data);
            }
            else
            {
                Initialize(data);
            }
        }
        #endregion

        #region Public properties

        public double Young
        {
            get;
            private set;
        }

        public double Shear
        {
            get;
            private set;
        }

        public double Poiss
        {
            get;
            private set;
        }

        public double Rho
        {
            get;
            private set;
        }

        public double Damp
        {
            get;
            private set;
        }

        public double Alpha
        {
            get;
            private set;
        }

        public int Iyield
        {
            get;
            private set;
        }

        public double Yield
        {
            get;
            private set;
        }

        #endregion

        public sealed override void Initialize(double[] dataArray)
        {
            // Data copied from the data array
            Nfield = 9;

            Matno = (int)dataArray[1];

            Young = dataArray[2];

            Poiss = dataArray[3];

            Rho = dataArray[4];

            Damp = dataArray[5];

            Alpha = dataArray[6];

            // Example: Young 210000 and Poiss 0.3 give 210000 / 2.6, about 80769.
            Shear = Young / (2 * (1 + Poiss));

            // The yield fields are optional: a 7-item array ends at Alpha and leaves Iyield and
            // Yield at 0.
            Iyield = (dataArray.Length > 7) ? (int)dataArray[7] : 0;

            Yield = (dataArray.Length > 8) ? dataArray[8] : 0;
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            // Data copied from the data array
            Nfield = 9;

            Matno = (int)dataArray[0];

            Young = dataArray[1];

            Poiss = dataArray[2];

            Rho = dataArray[3];

            Damp = dataArray[4];

            Alpha = dataArray[5];

            Shear = Young / (2 * (1 + Poiss));

            // The same optional tail as the load format, one index earlier, so a 6-item array
            // gives 0 for both.
            Iyield = (dataArray.Length > 6) ? (int)dataArray[6] : 0;

            Yield = (dataArray.Length > 7) ? dataArray[7] : 0;
        }

        public override double[] GetLfData()
        {
            var data = new double[Nfield];
            data[0] = Nfield;
            data[1] = Matno;
            data[2] = Young;
            data[3] = Poiss;
            data[4] = Rho;
            data[5] = Damp;
            data[6] = Alpha;
            data[7] = Iyield;
            data[8] = Yield;
            return data;
        }

        public override double[] GetSifDataArray()
        {
            // Nfield is 9 after either reader, so the SIF array holds 8 values without the leading
            // count.
            var data = new double[Nfield - 1]; // Nfield - Nitems  =  1
            data[0] = Matno;
            data[1] = Young;
            data[2] = Poiss;
            data[3] = Rho;
            data[4] = Damp;
            data[5] = Alpha;
            data[6] = Iyield;
            data[7] = Yield;
            return data;
        }
    }
}
