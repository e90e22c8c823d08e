/*
 * Holds one record with an id, a type and three size numbers N1, N2 and N3. When Strptyp is 0 it
 * also holds an N2 by N3 block of values. Initialize reads the LF layout, which has the count at
 * index 0, and InitializeSif reads the SIF layout, which lacks that count. Both set Nfield, which
 * the two getters use to size their output.
 */
using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Id = {Strepono}   Type = {Strptyp}   N1 = {N1}   N2 = {N2}   N3 = {N3}")]
    public class Gelstrp : Card
    {
        public Gelstrp() : base("GELSTRP ")
        {
        }

        public int Strepono { get; private set; }
        public int Strptyp { get; private set; }
        public int N1 { get; private set; }
        public int N2 { get; private set; }
        public int N3 { get; private set; }
        public double[] x { get; private set; }

        public override void Initialize(double[] dataArray)
        {
            Strepono = (int) dataArray[1];
            Strptyp = (int) dataArray[2];
            N1 = (int) dataArray[3];
            N2 = (int) dataArray[4];
            N3 = (int) dataArray[5];
            // Only type 0 carries the value block: for N2 = 2 and N3 = 2, Nfield is 10 with the
            // values at 6..9. Other types stop at the six header fields and leave x null.
            if (Strptyp == 0)
            {
                Nfield = 6 + (N2)*(N3);
                int n = 6;
                x = new double[N2 * N3];
                for (int i = 0; (i < ((N2)*(N3))); i++)
                {
                    x[i] = dataArray[n++];
                }
            }
            else
            {
                Nfield = 6;
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            Strepono = (int) dataArray[0];
            Strptyp = (int) dataArray[1];
            N1 = (int) dataArray[2];
            N2 = (int) dataArray[3];
            N3 = (int) dataArray[4];
            if (Strptyp == 0)
            {
                Nfield = 6 + (N2)*(N3);
                // The block starts at 5 because the SIF array has no leading count.
                int n = 5;
                x = new double[N2 * N3];
                for (int i = 0; (i < ((N2)*(N3))); i++)
                {
                    x[i] = dataArray[n++];
                }
            }
            else
            {
                Nfield = 6;
            }
        }

        public override double[] GetLfData()
        {
            double[] d = new double[Nfield];
            d[0] = Nfield;
            d[1] = Strepono;
            d[2] = Strptyp;
            d[3] = N1;
            d[4] = N2;
            d[5] = N3;
            // Must match the check in the initializers, since x is allocated only for type 0.
            if (Strptyp == 0)
            {
                int n = 6;
                for (int i = 0; (i < (N2*N3)); i++)
                {
                    d[n++] = x[i];
                }
            }
            return d;
        }

        public override double[] GetSifDataArray()
        {
            // One entry shorter than the LF array, e.g. 5 header values for a non-zero type.
            double[] d = new double[Nfield - 1];
            d[0] = Strepono;
            d[1] = Strptyp;
            d[2] = N1;
            d[3] = N2;
            d[4] = N3;
            if (Strptyp == 0)
            {
                int n = 5;
                for (int i = 0; (i < (N2 * N3)); i++)
                {
                    d[n++] = x[i];
                }
            }
            return d;
        }
    }
}
