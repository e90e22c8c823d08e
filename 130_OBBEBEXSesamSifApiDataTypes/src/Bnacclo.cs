/*
 * Holds a nodal acceleration load. Both layouts keep one slot that is never read and is left 0 on
 * output: index 4 in LFSI, index 3 in SIF. Acceleration values follow NDOF, with the imaginary
 * ones only when Complx is 1. GetBeamInertiaLoad turns the node's acceleration into a Beload1
 * inertia load for a beam by negating the first three components and placing them at one beam end.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal acceleration load.
    /// 
    /// SIF-card description:
    /// BNACCLO
    /// 
    /// LLC    LOTYP    COMPLEX    NODENO    NDOF    RACC    (IACC)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Nodeno = {Nodeno}   Ndof = {Ndof}")]
    public class Bnacclo : NodeWithLoadCard
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bnacclo"/> class.
        /// </summary>
        public Bnacclo()
            : base("BNACCLO ")
        {
        }

        [DebuggerDisplay("Llc = {Llc}   Lotyp = {Lotyp}   Complx = {Complx}   Id = {Nodeno}   Ndof = {Ndof}")]
        public int Lotyp { get; private set; }

        public int Complx { get; private set; }

        /// <summary>
        /// Ndof can be set from outside. The outputs size and loop by Racc.Length, so changing Ndof
        /// without re-initializing changes only the NDOF field written.
        /// </summary>
        public int Ndof { get; set; }

        public double[] Racc { get; private set; }

        public double[] Iacc { get; private set; }

        public override void Initialize(double[] dataArray)
        {
            // Initialize takes Nfield from the array, while InitializeSif computes it.
            Nfield = (int)dataArray[0];
            Llc = (int)dataArray[1];
            Lotyp = (int)dataArray[2];
            Complx = (int)dataArray[3];
            Nodeno = (int)dataArray[5];
            Ndof = (int)dataArray[6];
            // Values start right after NDOF, at index 7 here and at index 6 for SIF data.
            IntializeArrays(7, dataArray);
        }

        public override void InitializeSif(double[] dataArray)
        {
            Llc = (int)dataArray[0];
            Lotyp = (int)dataArray[1];
            Complx = (int)dataArray[2];
            Nodeno = (int)dataArray[4];
            Ndof = (int)dataArray[5];
            IntializeArrays(6, dataArray);
            // Example: Ndof 6 gives Nfield 12 for a real load and 18 for a complex one.
            Nfield = Complx == 0 ? 6 + Ndof : 6 + 2 * Ndof;
        }

        public override double[] GetSifDataArray()
        {
            double[] dataArray = new double[6 + Racc.Length * (Complx + 1)];

            dataArray[0] = Llc;                     // LLC
            dataArray[1] = Lotyp;                   // LOTYP
            dataArray[2] = Complx;                  // COMPLEX
            // Index 3 is left at 0.
            dataArray[4] = Nodeno;                  // NODENO
            dataArray[5] = Ndof;                    // NDOF

            for (int i = 0; i < Racc.Length; i++) dataArray[6 + i] = Racc[i];
            if (Complx == 1) for (int i = 0; i < Iacc.Length; i++) dataArray[6 + Racc.Length + i] = Iacc[i];

            return dataArray;
        }

        public override double[] GetLfData()
        {
            // As a side effect, Nfield is set to the returned length: 13 for a real load with 6
            // values.
            Nfield = 7 + Racc.Length * (Complx + 1);
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;                  // NFIELD
            dataArray[1] = Llc;                     // LLC
            dataArray[2] = Lotyp;                   // LOTYP
            dataArray[3] = Complx;                  // COMPLEX
            dataArray[5] = Nodeno;                  // NODENO
            dataArray[6] = Ndof;                    // NDOF

            for (int i = 0; i < Racc.Length; i++) dataArray[7 + i] = Racc[i];
            if (Complx == 1) for (int i = 0; i < Iacc.Length; i++) dataArray[7 + Racc.Length + i] = Iacc[i];

            return dataArray;
        }

        /// <summary>
        /// Inertia force opposes acceleration, so each component is negated. Only Racc[0..2] are
        /// used, so Ndof must be at least 3. atNode1 picks the first three load slots and zeroes
        /// the other end. Example: Racc {0,0,2}, area 0.01 and density 7850 give Rload
        /// {0,0,-157,0,0,0}.
        /// </summary>
        public Beload1 GetBeamInertiaLoad(int elementNumber, double crossSectionArea, double density, bool atNode1 = true)
        {
            // A complex load also negates and places Iacc, which exists only when Complx is 1.
            if (Complx == 1)
            {
                if (atNode1)
                    return Beload1.GetBeamInertiaLoadComplex(Llc, elementNumber, crossSectionArea, density,
                        -Racc[0], -Racc[1], -Racc[2], 0, 0, 0,
                        -Iacc[0], -Iacc[1], -Iacc[2], 0, 0, 0);
                return Beload1.GetBeamInertiaLoadComplex(Llc, elementNumber, crossSectionArea, density,
                    0, 0, 0, -Racc[0], -Racc[1], -Racc[2],
                    0, 0, 0, -Iacc[0], -Iacc[1], -Iacc[2]);
            }

            if (atNode1)
                return Beload1.GetBeamInertiaLoadReal(Llc, elementNumber, crossSectionArea, density,
                    -Racc[0], -Racc[1], -Racc[2], 0, 0, 0);
            return Beload1.GetBeamInertiaLoadReal(Llc, elementNumber, crossSectionArea, density,
                0, 0, 0, -Racc[0], -Racc[1], -Racc[2]);
        }

        /// <summary>
        /// idx moves forward with every value read, so the imaginary part starts right after the
        /// real part. For SIF data with Ndof 6, Racc comes from 6..11 and Iacc from 12..17.
        /// </summary>
        private void IntializeArrays(int idx, double[] dataArray)
        {
            Racc = new double[Ndof];
            for (int i = 0; i < Ndof; i++) Racc[i] = dataArray[idx++];

            if (Complx == 1)
            {
                Iacc = new double[Ndof];
                for (int i = 0; i < Ndof; i++) Iacc[i] = dataArray[idx++];
            }
        }
    }
}
