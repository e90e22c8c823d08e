/*
 * Converts a nodal load card between its properties and flat arrays of doubles. The SIF array
 * holds six header fields, then Ndof real load values, then Ndof imaginary ones when Complx is 1.
 * The LF array is the same layout with the field count in front. InitializeSif and GetSifDataArray
 * read and write the SIF layout, and Initialize and GetLfData strip or add the count around them.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal load.
    ///
    /// SIF-card description:
    /// BNLOAD
    ///
    /// LLC    LOTYP    COMPLX    UNUSED    NODENO    NDOF    RLOAD     (ILOAD)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Nodeno = {Nodeno}   Ndof = {Ndof}")]
    public class Bnload : NodeWithLoadCard
    {
        /// <summary>
        /// The card name is padded to eight characters, like the other card names.
        /// </summary>
        public Bnload()
            : base("BNLOAD  ")
        {
        }

        public int Lotyp { get; protected set; }

        public int Complx { get; protected set; }

        public int Ndof { get; protected set; }

        public double[] Rload { get; protected set; }

        public double[] Iload { get; protected set; }

        /// <summary>
        /// The LF record has 7 header fields, then Ndof real and, when complex, Ndof imaginary values.
        /// </summary>
        public override double[] GetLfData()
        {
            // The LF array has one more slot than the SIF array, for the count. Ndof 6 gives 13
            // fields for a real card and 19 for a complex one.
            var dataArray = new double[7 + Ndof * (Complx + 1)];
            dataArray[0] = dataArray.Length;
            // The whole SIF array is copied in behind the count.
            Array.Copy(GetSifDataArray(), 0, dataArray, 1, dataArray.Length - 1);
            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // Index 3 is the unused field and stays zero.
            var dataArray = new double[6 + Ndof * (Complx + 1)];
            dataArray[0] = Llc;
            dataArray[1] = Lotyp;
            dataArray[2] = Complx;
            dataArray[4] = Nodeno;
            dataArray[5] = Ndof;
            Array.Copy(Rload, 0, dataArray, 6, Ndof);
            // Iload is only read for complex cards, so it may stay null on a real one.
            if (Complx == 1)
                Array.Copy(Iload, 0, dataArray, 6 + Ndof, Ndof);
            return dataArray;
        }

        public sealed override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            // Removing the count turns the LF layout into the SIF layout.
            var sif = new double[dataArray.Length - 1];
            Array.Copy(dataArray, 1, sif, 0, sif.Length);
            InitializeSif(sif);
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            Llc = (int)dataArray[0];
            Lotyp = (int)dataArray[1];
            Complx = (int)dataArray[2];
            Nodeno = (int)dataArray[4];
            Ndof = (int)dataArray[5];
            // Ndof sets the array sizes, so dataArray must hold at least 6 + Ndof values, or 6 + 2
            // × Ndof values when the card is complex.
            Rload = new double[Ndof];
            Array.Copy(dataArray, 6, Rload, 0, Ndof);
            if (Complx == 1)
            {
                Iload = new double[Ndof];
                Array.Copy(dataArray, 6 + Ndof, Iload, 0, Ndof);
            }
        }
    }
}
