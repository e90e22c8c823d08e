/*
 * Holds one integration-point record that is read from a flat number array and written back in two
 * layouts. In the LF layout the field count sits at index 0 and the values start at index 1. The
 * SIF layout is the same sequence without that leading count, so every index is one lower.
 * Initialize and InitializeSif fill the same properties, including Nfield. GetLfData and
 * GetSifDataArray size their output from that Nfield, so one of the two initializers must run
 * before either getter.
 */
using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Id = {Intno}   Type = {Intype}   N1 = {N1}   N2 = {N2}   N3 = {N3}")]
    public class Gelint : Card
    {
        public Gelint(string name) : base("GELINT  ")
        {
        }

        public int Intno { get; private set; }
        public int Intype { get; private set; }
        public int N1 { get; private set; }
        public int N2 { get; private set; }
        public int N3 { get; private set; }
        public int[] croino { get; private set; }
        public double[] x { get; private set; }

        public override void Initialize(double[] dataArray)
        {
            // Index 0, the incoming count, is skipped here because Nfield is worked out again from
            // N2 and N3 below.
            Intno = (int) dataArray[1];
            Intype = (int) dataArray[2];
            N1 = (int) dataArray[3];
            N2 = (int) dataArray[4];
            N3 = (int) dataArray[5];
            // Six header slots plus N2 integers plus an N2 by N3 block. For N2 = 2 and N3 = 3 this
            // gives 6 + 2 + 6 = 14, with croino at 6..7 and x at 8..13.
            Nfield = 6 + (N2) + ((N2)*(N3));
            croino = new int[N2];
            x = new double[N2 * N3];
            int n = 6;
            for (int i = 0; (i < (N2)); i++)
            {
                // Convert.ToInt32 rounds to the nearest integer, unlike the truncating casts used
                // for the header fields above.
                croino[i] = Convert.ToInt32(dataArray[n++]);
            }
            for (int j = 0; (j < ((N2)*(N3))); j++)
            {
                x[j] = dataArray[n++];
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            Intno = (int) dataArray[0];
            Intype = (int) dataArray[1];
            N1 = (int) dataArray[2];
            N2 = (int) dataArray[3];
            N3 = (int) dataArray[4];
            Nfield = 6 + (N2) + ((N2)*(N3));
            croino = new int[N2];
            x = new double[N2 * N3];
            // The data starts at 5 because the SIF array has no leading count. For the same N2 =
            // 2, N3 = 3 record, croino sits at 5..6 and x at 7..12.
            int n = 5;
            for (int i = 0; (i < (N2)); i++)
            {
                croino[i] = Convert.ToInt32(dataArray[n++]);
            }
            for (int j = 0; (j < ((N2)*(N3))); j++)
            {
                x[j] = dataArray[n++];
            }
        }


        public override double[] GetLfData()
        {
            double[] d = new double[Nfield];
            d[0] = Nfield;
            d[1] = Intno;
            d[2] = Intype;
            d[3] = N1;
            d[4] = N2;
            d[5] = N3;
            int n = 6;
            for (int i = 0; (i < N2); i++)
            {
                d[n++] = croino[i];
            }
            for (int i = 0; (i < (N2*N3)); i++)
            {
                d[n++] = x[i];
            }
            return d;
        }

        public override double[] GetSifDataArray()
        {
            // One entry shorter than the LF array because the leading count is dropped, e.g. 13
            // entries for Nfield 14.
            double[] d = new double[Nfield - 1];
            d[0] = Intno;
            d[1] = Intype;
            d[2] = N1;
            d[3] = N2;
            d[4] = N3;
            int n = 5;
            for (int i = 0; (i < N2); i++)
            {
                d[n++] = croino[i];
            }
            for (int i = 0; (i < (N2 * N3)); i++)
            {
                d[n++] = x[i];
            }
            return d;
        }
    }
}
