/*
 * Holds one beam element load in two flat double layouts. The LFSI layout keeps NFIELD in slot 0
 * and the SIF layout leaves it out, so every index differs by one between Initialize/GetLfData and
 * InitializeSif/GetSifDataArray. After the header come Ndof real load values (Rload) and, only
 * when Complx is 1, Ndof imaginary values (Iload). The static helpers build inertia loads by
 * scaling acceleration components by area times density and sending them through InitializeSif.
 * TransformLoadToLocalSystem overwrites the stored values and clears the global-system flag.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Element load, beams.
    /// 
    /// SIF-card description:
    /// BELOAD1
    /// 
    /// LLC    LOTYP    COMPLEX    OPT    ELNO    L1    L2    NDOF    INTNO    RLOAD     (ILOAD)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Opt = {Opt}   Elno = {Elno}   L1 = {L1}   L2 = {L2}   Ndof = {Ndof}   Intno = {Intno}")]
    public class Beload1 : PressureAndLineLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Beload1"/> class.
        /// </summary>
        public Beload1()
            : base("BELOAD1 ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Beload1"/> class from a data array.
        /// </summary>
        /// <param name="data">data array with LFSI or SIF data.</param>
        /// <param name="isSifData">True if data comes from a SIF file, false if from an LFSI file.</param>
        public Beload1(double[] data, bool isSifData = true)
            : base("BELOAD1 ")
        {
            // isSifData defaults to true, so an LFSI array must pass false. Otherwise every field
            // would be read from the slot one before its own.
            if (isSifData)
                InitializeSif(data);
            else
                Initialize(data);
        }

        /// <summary>
        /// True while the load is referred to the global coordinate system.
        /// </summary>
        public bool LoadIsReferredToGlobalCoordinateSystem { get; private set; }

        /// <summary>
        /// L1 and L2 are copied through unchanged, and the inertia-load helpers set both to 0.
        /// </summary>
        public double L1 { get; protected set; }

        public double L2 { get; protected set; }

        /// <summary>
        /// Opt is compared and written out, but nothing in this class branches on it. The inertia
        /// helpers set it to 0.
        /// </summary>
        public int Opt { get; protected set; }

        /// <summary>
        /// Null and cards of another type give false. Integer header fields must match exactly
        /// before the floating-point parts are compared at all.
        /// </summary>
        public override bool Compare(Card card)
        {
            var other = card as Beload1;
            if (other == null)
                return false;

            if (Llc == other.Llc && Lotyp == other.Lotyp && Complx == other.Complx && Opt == other.Opt &&
                Elno == other.Elno && Ndof == other.Ndof && Intno == other.Intno)
            {
                // Complx is passed along because Iload is only filled when Complx is 1.
                return HelpersStatic.CompareTwoPairsOfNumbers(L1, other.L1, L2, other.L2) &&
                       HelpersStatic.CompareComplexVectors(Complx, Rload, other.Rload, Iload, other.Iload);
            }
            return false;
        }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array for BELOAD1 card</param>
        public sealed override void Initialize(double[] dataArray)
        {
            // Both initializers set the flag back to true, so a transformed card that is
            // re-initialized counts as global again.
            LoadIsReferredToGlobalCoordinateSystem = true;
            Llc = (int)dataArray[1];
            Lotyp = (int)dataArray[2];
            Complx = (int)dataArray[3];
            Opt = (int)dataArray[4];
            Elno = (int)dataArray[5];
            L1 = dataArray[6];
            L2 = dataArray[7];
            Ndof = (int)dataArray[8];
            Intno = (int)dataArray[9];

            // Ndof sets the size of Rload. dataArray must hold at least 10 + Ndof values, or 10 +
            // 2*Ndof when complex, or indexing throws.
            Rload = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[10 + i];

            // Any Complx other than 1 leaves Iload untouched.
            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[10 + Ndof + i];
            }
        }

        /// <summary>
        /// Reads the same fields as Initialize, each one slot lower because SIF data has no NFIELD,
        /// so Rload starts at index 9.
        /// </summary>
        public sealed override void InitializeSif(double[] dataArray)
        {
            LoadIsReferredToGlobalCoordinateSystem = true;
            Llc = (int)dataArray[0];
            Lotyp = (int)dataArray[1];
            Complx = (int)dataArray[2];
            Opt = (int)dataArray[3];
            Elno = (int)dataArray[4];
            L1 = dataArray[5];
            L2 = dataArray[6];
            Ndof = (int)dataArray[7];
            Intno = (int)dataArray[8];

            Rload = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Rload[i] = dataArray[9 + i];

            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iload[i] = dataArray[9 + Ndof + i];
            }
        }

        /// <summary>
        /// Nothing is rotated here. The caller passes values it has already transformed, and the
        /// first Ndof of them replace Rload, so updatedRint needs at least Ndof entries.
        /// </summary>
        public void TransformLoadToLocalSystem(double[] updatedRint)
        {
            LoadIsReferredToGlobalCoordinateSystem = false;
            for (int i = 0; i < Ndof; i++) Rload[i] = updatedRint[i];
        }

        public void TransformLoadToLocalSystem(double[] updatedRint, double[] updatedIint)
        {
            // The imaginary values are copied only for a complex card. For a real card updatedIint
            // is ignored.
            TransformLoadToLocalSystem(updatedRint);
            if (Complx == 1)
                for (int i = 0; i < Ndof; i++) Iload[i] = updatedIint[i];
        }

        public override double[] GetLfData()
        {
            // The length is 10 + Rload.Length*(Complx+1). A real card with 6 values gives 16 slots
            // and a complex one gives 22.
            double[] dataArray = new double[10 + Rload.Length * (Complx + 1)];

            dataArray[0] = dataArray.Length;        // NFIELD
            dataArray[1] = Llc;                     // LLC
            dataArray[2] = Lotyp;                   // LOTYP
            dataArray[3] = Complx;                  // COMPLEX
            dataArray[4] = Opt;                     // OPT
            dataArray[5] = Elno;                    // ELNO
            dataArray[6] = L1;                      // L1
            dataArray[7] = L2;                      // L2
            dataArray[8] = Ndof;                    // NDOF
            dataArray[9] = Intno;                   // INTNO

            for (int i = 0; i < Ndof; i++) dataArray[10 + i] = Rload[i];
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[10 + Ndof + i] = Iload[i];

            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // This is the LFSI layout without NFIELD: 15 slots for a real 6-value load, 21 for a
            // complex one.
            double[] dataArray = new double[9 + Rload.Length * (Complx + 1)];

            dataArray[0] = Llc;                     // LLC
            dataArray[1] = Lotyp;                   // LOTYP
            dataArray[2] = Complx;                  // COMPLEX
            dataArray[3] = Opt;                     // OPT
            dataArray[4] = Elno;                    // ELNO
            dataArray[5] = L1;                      // L1
            dataArray[6] = L2;                      // L2
            dataArray[7] = Ndof;                    // NDOF
            dataArray[8] = Intno;                   // INTNO

            for (int i = 0; i < Ndof; i++) dataArray[9 + i] = Rload[i];
            if (Complx == 1) for (int i = 0; i < Ndof; i++) dataArray[9 + Ndof + i] = Iload[i];

            return dataArray;
        }

        /// <summary>
        /// massPerLength is crossSectionArea*density, and every acceleration component is
        /// multiplied by it. Example: area 0.01 and density 7850 give 78.5, so rgz1 = -9.81 becomes
        /// Rload[2] = -770.085.
        /// </summary>
        public static Beload1 GetBeamInertiaLoadComplex(int loadCase, int elementNumber, double crossSectionArea, double density,
            double rgx1, double rgy1, double rgz1, double rgx2, double rgy2, double rgz2,
            double igx1, double igy1, double igz1, double igx2, double igy2, double igz2)
        {
            double massPerLength = crossSectionArea * density;
            var beload1 = new Beload1();
            // The header in SIF order is LLC=loadCase, LOTYP 1, COMPLEX 1, OPT 0, ELNO, L1 0, L2
            // 0, NDOF 6, INTNO 0. It is followed by the six real values (the "1" set, then the "2"
            // set) and the six imaginary values.
            beload1.InitializeSif(new double[]
            {
                loadCase, 1, 1, 0, elementNumber, 0, 0, 6, 0,
                massPerLength * rgx1, massPerLength * rgy1, massPerLength * rgz1,
                massPerLength * rgx2, massPerLength * rgy2, massPerLength * rgz2,
                massPerLength * igx1, massPerLength * igy1, massPerLength * igz1,
                massPerLength * igx2, massPerLength * igy2, massPerLength * igz2
            });
            return beload1;
        }

        /// <summary>
        /// Same as the complex helper but with COMPLEX 0 and only six load values, so Iload is not
        /// set.
        /// </summary>
        public static Beload1 GetBeamInertiaLoadReal(int loadCase, int elementNumber, double crossSectionArea, double density,
            double gx1, double gy1, double gz1, double gx2, double gy2, double gz2)
        {
            double massPerLength = crossSectionArea * density;
            var beload1 = new Beload1();
            beload1.InitializeSif(new double[]
            {
                loadCase, 1, 0, 0, elementNumber, 0, 0, 6, 0,
                massPerLength * gx1, massPerLength * gy1, massPerLength * gz1,
                massPerLength * gx2, massPerLength * gy2, massPerLength * gz2
            });
            return beload1;
        }
    }
}
