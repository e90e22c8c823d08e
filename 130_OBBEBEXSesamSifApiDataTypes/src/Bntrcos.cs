/*
 * Holds a BNTRCOS card: a transformation number and nine direction cosines stored column by
 * column, read from either the LF array (NFIELD first) or the SIF array. Initialize drops the
 * count and passes the rest to InitializeSif, which always sets NFIELD to 11. The getters build
 * new arrays from the stored cosines.
 */
using System;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal transformation. SIF layout: TRANSNO, C11, C21, C31, C12, C22, C32, C13, C23, C33, the
    /// global-to-local matrix stored column by column; the LF layout starts with NFIELD.
    /// </summary>
    [Serializable]
    public class Bntrcos : Card
    {
        public Bntrcos() : base("BNTRCOS ")
        {
        }

        public Bntrcos(double[] data, bool isSifData) : base("BNTRCOS ")
        {
            if (isSifData)
                InitializeSif(data);
            else
                Initialize(data);
        }

        public int Transno { get; protected set; }

        public double C11 => Cosines[0];
        public double C21 => Cosines[1];
        public double C31 => Cosines[2];
        public double C12 => Cosines[3];
        public double C22 => Cosines[4];
        public double C32 => Cosines[5];
        public double C13 => Cosines[6];
        public double C23 => Cosines[7];
        public double C33 => Cosines[8];

        private double[] Cosines { get; set; } = new double[9];

        /// <summary>
        /// The nine cosines in stored (column-major) order.
        /// </summary>
        public double[] GetTransformation() => (double[])Cosines.Clone();

        public double[] GetTransposedTransformation()
        {
            // Swapping the row and column indices transposes the matrix; for example Cosines[1]
            // (C21) lands in t[3], the C12 slot.
            var t = new double[9];
            for (var i = 0; i < 3; i++)
                for (var j = 0; j < 3; j++)
                    t[j + 3 * i] = Cosines[i + 3 * j];
            return t;
        }

        /// <summary>
        /// NFIELD is written as the literal 11 (TRANSNO plus nine cosines), not read from the
        /// Nfield property.
        /// </summary>
        public override double[] GetLfData() => new double[] { 11, Transno }.Concat(Cosines).ToArray();

        public override double[] GetSifDataArray() => new double[] { Transno }.Concat(Cosines).ToArray();

        public override void Initialize(double[] dataArray)
        {
            InitializeSif(dataArray.Skip(1).ToArray());
        }

        public override void InitializeSif(double[] dataArray)
        {
            Nfield = 11;
            Transno = (int)dataArray[0];
            // Skip and Take build a new array, so later edits to dataArray do not reach the card.
            Cosines = dataArray.Skip(1).Take(9).ToArray();
        }
    }
}
