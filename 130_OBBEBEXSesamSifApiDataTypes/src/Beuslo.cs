/*
 * Holds an element surface load given on one side. A header of 8 SIF fields (9 with NFIELD) is
 * followed by Ndof real values and, when Complx is 1, Ndof imaginary values. Both initializers
 * also set Nfield, always to the LFSI count. Bello2 derives from this class, adds LINE to the
 * header and overrides all four layout methods.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Element load, surface loads.
    /// 
    /// SIF-card description:
    /// BEUSLO
    /// 
    /// LLC    LOTYP    COMPLEX    LAYER    ELNO    NDOF    INTNO    SIDE    RLOAD     (ILOAD)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Layer = {Layer}   Elno = {Elno}   Ndof = {Ndof}   Intno = {Intno}   Side = {Side}")]
    public class Beuslo : PressureAndLineLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Beuslo"/> class.
        /// </summary>
        public Beuslo()
            : base("BEUSLO  ")
        {
        }

        /// <summary>
        /// Index number of the element side where the load is applied.
        /// </summary>
        public int Side { get; protected set; }

        public override double[] GetLfData()
        {
            // Example: Ndof 3 gives 12 slots for a real load and 15 for a complex one.
            double[] dataArray = new double[9 + Rload.Length * (Complx + 1)];

            dataArray[0] = dataArray.Length;        // NFIELD
            dataArray[1] = Llc;                     // LLC
            dataArray[2] = Lotyp;                   // LOTYP
            dataArray[3] = Complx;                  // COMPLEX
            dataArray[4] = Layer;                   // LAYER
            dataArray[5] = Elno;                    // ELNO
            dataArray[6] = Ndof;                    // NDOF
            dataArray[7] = Intno;                   // INTNO
            dataArray[8] = Side;                    // SIDE

            // The loops use Ndof while the array size uses Rload.Length. The two agree after
            // Initialize or InitializeSif.
            for (int i = 0; i < Ndof; i++) dataArray[9 + i] = Rload[i];
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[9 + Ndof + i] = Iload[i];

            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // This is the LFSI layout minus NFIELD, so the header takes 8 slots and the values
            // start at index 8.
            double[] dataArray = new double[8 + Rload.Length * (Complx + 1)];

            dataArray[0] = Llc;                     // LLC
            dataArray[1] = Lotyp;                   // LOTYP
            dataArray[2] = Complx;                  // COMPLEX
            dataArray[3] = Layer;                   // LAYER
            dataArray[4] = Elno;                    // ELNO
            dataArray[5] = Ndof;                    // NDOF
            dataArray[6] = Intno;                   // INTNO
            dataArray[7] = Side;                    // SIDE

            for (int i = 0; i < Ndof; i++) dataArray[8 + i] = Rload[i];
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[8 + Ndof + i] = Iload[i];

            return dataArray;
        }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array for BEUSLO card</param>
        public override void Initialize(double[] dataArray)
        {
            Llc = (int)dataArray[1];
            Lotyp = (int)dataArray[2];
            Complx = (int)dataArray[3];
            Layer = (int)dataArray[4];
            Elno = (int)dataArray[5];
            Ndof = (int)dataArray[6];
            Intno = (int)dataArray[7];
            Side = (int)dataArray[8];
            // Nfield is worked out from Ndof and Complx, not read from dataArray[0], so it equals
            // the GetLfData length. For example, Ndof 4 with Complx 1 gives 17.
            Nfield = 9 + Ndof * (Complx + 1);

            Rload = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[9 + i];

            // Any Complx other than 1 skips the imaginary part.
            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[9 + Ndof + i];
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            Llc = (int)dataArray[0];
            Lotyp = (int)dataArray[1];
            Complx = (int)dataArray[2];
            Layer = (int)dataArray[3];
            Elno = (int)dataArray[4];
            Ndof = (int)dataArray[5];
            Intno = (int)dataArray[6];
            Side = (int)dataArray[7];
            // The LFSI base of 9 is used even when reading SIF data, so Nfield always describes
            // the LFSI form.
            Nfield = 9 + Ndof * (Complx + 1);

            Rload = new double[Ndof];
            // The real values start at index 8 here, against 9 in Initialize, because there is no
            // NFIELD.
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[8 + i];

            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[8 + Ndof + i];
            }
        }
    }
}
