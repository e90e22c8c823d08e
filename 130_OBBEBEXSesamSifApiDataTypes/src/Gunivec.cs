/*
 * Holds one local axis vector card: its number and three components. The card is built from either
 * an LF array with the count first or a SIF array. Both paths check the array length and then read
 * the same four values. The components are stored as given, without normalising.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Unit vector card: the local axis (UniX, UniY, UniZ) identified by Transno.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id = {" + nameof(Transno) + "}")]
    public class Gunivec : Card
    {
        public Gunivec() : base("GUNIVEC ") {}

        /// <summary>
        /// By default, data is taken as the SIF layout.
        /// </summary>
        public Gunivec(double[] data, bool isSifData = true) : base("GUNIVEC ")
        {
            if (isSifData)
                InitializeSif(data);
            else
                Initialize(data);
        }

        public int Transno { get; private set; }
        public double UniX { get; private set; }
        public double UniY { get; private set; }
        public double UniZ { get; private set; }

        public override double[] GetSifDataArray() => new double[] { Transno, UniX, UniY, UniZ };

        /// <summary>
        /// LF layout with the count at index 0.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            // The count in slot 0 is only skipped, so Nfield is not set here. Fewer than five
            // values throw.
            if (dataArray.Length < 5)
            {
                throw new InvalidOperationException("Gunivec.Initialize -- Incomplete data - cannot build unit vector");
            }
            InitializeSif(new[] { dataArray[1], dataArray[2], dataArray[3], dataArray[4] });
        }

        /// <summary>
        /// SIF layout with no count.
        /// </summary>
        public sealed override void InitializeSif(double[] dataArray)
        {
            // Four values are needed, and anything after them is ignored.
            if (dataArray.Length < 4)
            {
                throw new InvalidOperationException("Gunivec.InitializeSif -- Incomplete data - cannot build unit vector");
            }
            Transno = (int)dataArray[0];
            UniX = dataArray[1];
            UniY = dataArray[2];
            UniZ = dataArray[3];
        }
    }
}
