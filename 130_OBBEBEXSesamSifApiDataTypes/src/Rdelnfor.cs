/*
 * Card holding a Relnf reference, a Lenrec count and Lenrec component codes. Initialize reads the
 * LF layout (three header values, then the codes), and GetLfData writes it back. Both SIF methods
 * throw NotImplementedException.
 */
using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public class Rdelnfor : Card, IByValueComparable<Rdelnfor>
    {
        public Rdelnfor()
            : base("RDELNFOR")
        {
        }

        public CoreDefinitions.RdelnforCompRef[] Icomp { get; private set; }

        public int Lenrec { get; private set; }

        [InputRef(typeof(Rvelnfor))]
        public int Relnf { get; set; }

        /// <summary>
        /// Two cards count as equal by value when their Icomp arrays compare equal through
        /// CompareByValue; Relnf and Lenrec play no part.
        /// </summary>
        public bool CompareToByValue(Rdelnfor compareTo)
        {
            var lhs = this.Icomp;
            var rhs = compareTo.Icomp;

            return lhs.CompareByValue(rhs);
        }

        /// <summary>
        ///     Get an array with data that can be used when writing the loads to the FEM file.
        /// </summary>
        public override double[] GetLfData()
        {
            // Sized from Nfield, which has to be 3 + Lenrec for the codes to fit; with Lenrec 4
            // that is 7.
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Relnf;
            dataArray[2] = Lenrec;

            for (var i = 0; i < Lenrec; i++)
                dataArray[3 + i] = (int)Icomp[i];

            return dataArray;
        }

        /// <summary>
        ///     Get an array with data to write to an SIF file.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("Rdelnfor.GetSifDataArray()");
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Relnf = (int)dataArray[1];
            Lenrec = (int)dataArray[2];

            Icomp = new CoreDefinitions.RdelnforCompRef[Lenrec];
            // Codes stored as doubles are cast through int to the enum, and that cast accepts
            // values outside its named members.
            for (var i = 0; i < Lenrec; i++)
                Icomp[i] = (CoreDefinitions.RdelnforCompRef)(int)dataArray[3 + i];
        }

        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Rdelnfor.InitializeSif()");
        }
    }
}
