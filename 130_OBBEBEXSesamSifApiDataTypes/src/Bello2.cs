using System;
using System.Diagnostics;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Element load, beams.
    /// 
    /// SIF-card description:
    /// BELLO2
    /// 
    /// LLC    LOTYP    COMPLEX    LAYER    ELNO    NDOF    INTNO    LINE    SIDE    RLOAD     (ILOAD)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Layer = {Layer}   Elno = {Elno}   Ndof = {Ndof}   Intno = {Intno}   Line = {Line}   Side = {Side}")]
    public class Bello2 : Beuslo
    {
        /// <summary>
        /// Index number of the element boundary where the load is applied.  The following numbers apply:
        /// LINE(=1) beam end A, SIDE(=1) upper surface.
        /// LINE(=1) beam end A, SIDE(=2) lower surface.
        /// LINE(=2) beam end B, SIDE(=1) upper surface.
        /// LINE(=2) beam end B, SIDE(=2) lower surface.
        /// </summary>
        public int Line { get; private set; }

        public override double[] GetLfData()
        {
            // The LF record has 10 header fields, NFIELD plus nine keys. Example: Ndof 6 and
            // Complx 1 give 10 + 6 * 2 = 22 fields.
            double[] dataArray = new double[10 + Rload.Length * (Complx + 1)];

            dataArray[0] = dataArray.Length;        // NFIELD
            dataArray[1] = Llc;                     // LLC
            dataArray[2] = Lotyp;                   // LOTYP
            dataArray[3] = Complx;                  // COMPLEX
            dataArray[4] = Layer;                   // LAYER
            dataArray[5] = Elno;                    // ELNO
            dataArray[6] = Ndof;                    // NDOF
            dataArray[7] = Intno;                   // INTNO
            dataArray[8] = Line;                    // LINE
            dataArray[9] = Side;                    // SIDE

            // Ndof values are copied, but the array was sized from Rload.Length, so the two must
            // agree.
            for (int i = 0; i < Ndof; i++) dataArray[10 + i] = Rload[i];
            // The imaginary part follows the real part directly and is written only when Complx is
            // exactly 1.
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[10 + Ndof + i] = Iload[i];

            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // The SIF layout is the LF layout without the leading NFIELD, so every offset is one
            // lower.
            double[] dataArray = new double[9 + Rload.Length * (Complx + 1)];

            dataArray[0] = Llc;                     // LLC
            dataArray[1] = Lotyp;                   // LOTYP
            dataArray[2] = Complx;                  // COMPLEX
            dataArray[3] = Layer;                   // LAYER
            dataArray[4] = Elno;                    // ELNO
            dataArray[5] = Ndof;                    // NDOF
            dataArray[6] = Intno;                   // INTNO
            dataArray[7] = Line;                    // LINE
            dataArray[8] = Side;                    // SIDE

            for (int i = 0; i < Ndof; i++) dataArray[9 + i] = Rload[i];
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[9 + Ndof + i] = Iload[i];

            return dataArray;
        }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array for BELLO2 card</param>
        public override void Initialize(double[] dataArray)
        {
            // Index 0 holds NFIELD and is not read here. Nfield is recomputed from Ndof and Complx
            // instead.
            Llc = (int)dataArray[1];
            Lotyp = (int)dataArray[2];
            Complx = (int)dataArray[3];
            Layer = (int)dataArray[4];
            Elno = (int)dataArray[5];
            Ndof = (int)dataArray[6];
            Intno = (int)dataArray[7];
            Line = (int)dataArray[8];
            Side = (int)dataArray[9];
            // Nfield is the LF record length, including the LINE field that Beuslo does not have.
            Nfield = 10 + Ndof * (Complx + 1);

            Rload = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[10 + i];

            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[10 + Ndof + i];
            }
        }

        /// <summary>
        /// The SIF layout starts at LLC. Nfield still gets the LF length so both writers agree on
        /// size.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Llc = (int)dataArray[0];
            Lotyp = (int)dataArray[1];
            Complx = (int)dataArray[2];
            Layer = (int)dataArray[3];
            Elno = (int)dataArray[4];
            Ndof = (int)dataArray[5];
            Intno = (int)dataArray[6];
            Line = (int)dataArray[7];
            Side = (int)dataArray[8];

            Nfield = 10 + Ndof * (Complx + 1);

            Rload = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[9 + i];

            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[9 + Ndof + i];

            }
        }
    }
}
