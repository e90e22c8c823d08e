/*
 * Holds a node card's four integer fields and converts them to a SIF array of four values or an LF
 * array with the fixed count 5 in front.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal data. SIF layout: NODEX, NODENO, NDOF, ODOF; the LF layout starts with NFIELD.
    /// </summary>
    [Serializable]
    public class Gnode : Card
    {
        public Gnode() : base("GNODE   ")
        {
        }

        /// <summary>
        /// isSifData picks the layout of data: true for the four-field SIF array, false for the LF
        /// array with the count first.
        /// </summary>
        public Gnode(double[] data, bool isSifData) : base("GNODE   ")
        {
            if (isSifData)
                InitializeSif(data);
            else
                Initialize(data);
        }

        public int Nodex { get; protected set; }

        public int Nodeno { get; protected set; }

        public int Ndof { get; protected set; }

        public int Odof { get; protected set; }

        /// <summary>
        /// The five fields are the count itself plus the four values.
        /// </summary>
        public override double[] GetLfData() => new double[] { 5, Nodex, Nodeno, Ndof, Odof };

        public override double[] GetSifDataArray() => new double[] { Nodex, Nodeno, Ndof, Odof };

        public override void Initialize(double[] dataArray)
        {
            // InitializeSif then sets Nfield to 5, so the count read here does not survive.
            Nfield = (int)dataArray[0];
            InitializeSif(new[] { dataArray[1], dataArray[2], dataArray[3], dataArray[4] });
        }

        public override void InitializeSif(double[] dataArray)
        {
            Nodex = (int)dataArray[0];
            Nodeno = (int)dataArray[1];
            Ndof = (int)dataArray[2];
            Odof = (int)dataArray[3];
            Nfield = 5;
        }
    }
}
