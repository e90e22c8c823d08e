/*
 * Holds an orthotropic material record and converts it between two array layouts. The load format
 * array begins with the field count and the SIF array lacks it, so each value sits one index
 * earlier in the SIF layout. Both readers allocate fresh Q and D arrays and fix Nfield at 18,
 * after which the writers emit 18 or 17 values in the same order. D stores a symmetric 3 x 3
 * matrix as six values, which GetTheExpandedDMatrix unpacks into a full nine-value array, row by
 * row.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    [Serializable]
    [DebuggerDisplay("Id = {Matno}   Rho = {Rho}   Damp1 = {Damp1}   Damp2 = {Damp2}   Alpha1 = {Alpha1}   Alpha2 = {Alpha2}")]
    public class Morsmel : SifMaterial
    {
        #region Constructors and Destructors

        /// <summary>Creates a new instance of the <see cref="Morsmel" /> class.</summary>
        public Morsmel() : base("MORSMEL ")
        {
        }

        #endregion

        #region Public Properties

        /// <summary>Gets mass density of orthotropic material.</summary>
        public double Rho
        {
            get;
            private set;
        }

        /// <summary>Gets the revised ultimate limit stress material field 1.</summary>
        public double Ps1
        {
            get;
            private set;
        }

        /// <summary>Gets the revised ultimate limit stress material field 2.</summary>
        public double Ps2
        {
            get;
            private set;
        }

        /// <summary>Gets frame damping ratio..</summary>
        public double Damp1
        {
            get;
            private set;
        }

        /// <summary>Gets web damping ratio.</summary>
        public double Damp2
        {
            get;
            private set;
        }

        /// <summary>Gets coefficient of thermal expansion.</summary>
        public double Alpha1
        {
            get;
            private set;
        }

        /// <summary>Gets coefficient of thermal expansion.</summary>
        public double Alpha2
        {
            get;
            private set;
        }

        /// <summary>Gets orthotropic coordinates with respect to first global axis.</summary>
        public double[] Q { get; private set; }

        /// <summary>Symmetric 3 x 3 matrix stored as 6 values.</summary>
        public double[] D { get; private set; }
        #endregion

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            // New arrays are allocated on every read, so a second call replaces, rather than
            // updates, any arrays a caller still holds.
            Q = new double[3];
            D = new double[6];
            // Nfield is fixed rather than read from dataArray[0]; the array must hold at least 18
            // items or an IndexOutOfRangeException follows.
            Nfield = 18;

            Matno = (int)dataArray[1];

            Q[0] = dataArray[2];
            Q[1] = dataArray[3];
            Q[2] = dataArray[4];

            Rho = dataArray[5];

            // The six D values are the lower triangle read row by row, (1,1), (2,1), (2,2), (3,1),
            // (3,2), (3,3), which is the order GetTheExpandedDMatrix expects.
            D[0] = dataArray[6];
            D[1] = dataArray[7];
            D[2] = dataArray[8];
            D[3] = dataArray[9];
            D[4] = dataArray[10];
            D[5] = dataArray[11];

            Ps1 = dataArray[12];
            Ps2 = dataArray[13];
            // Ps1 and Ps2 come before the damping ratios in both layouts, so readers and writers
            // must be changed together if a field moves.
            Damp1 = dataArray[14];
            Damp2 = dataArray[15];

            Alpha1 = dataArray[16];
            Alpha2 = dataArray[17];
        }

        public override void InitializeSif(double[] dataArray)
        {
            Q = new double[3];
            D = new double[6];
            // Needs at least 17 items; Nfield stays 18 because it counts the leading item that the
            // load format array carries.
            Nfield = 18;

            Matno = (int)dataArray[0];

            Q[0] = dataArray[1];
            Q[1] = dataArray[2];
            Q[2] = dataArray[3];

            Rho = dataArray[4];

            D[0] = dataArray[5];
            D[1] = dataArray[6];
            D[2] = dataArray[7];
            D[3] = dataArray[8];
            D[4] = dataArray[9];
            D[5] = dataArray[10];

            Ps1 = dataArray[11];
            Ps2 = dataArray[12];
            Damp1 = dataArray[13];
            Damp2 = dataArray[14];

            Alpha1 = dataArray[15];
            Alpha2 = dataArray[16];
        }

        public override double[] GetLfData()
        {
            // Call a reader first, because Q and D are null until one runs.
            var data = new double[Nfield];
            data[0] = Nfield;
            data[1] = Matno;
            data[2] = Q[0];
            data[3] = Q[1];
            data[4] = Q[2];
            data[5] = Rho;
            data[6] = D[0];
            data[7] = D[1];
            data[8] = D[2];
            data[9] = D[3];
            data[10] = D[4];
            data[11] = D[5];
            data[12] = Ps1;
            data[13] = Ps2;
            data[14] = Damp1;
            data[15] = Damp2;
            data[16] = Alpha1;
            data[17] = Alpha2;
            return data;
        }

        public override double[] GetSifDataArray()
        {
            // Keeps the load format order minus the count, so InitializeSif reads this array back
            // unchanged.
            var data = new double[Nfield - 1]; // Nfield - Nitems  =  1
            data[0] = Matno;
            data[1] = Q[0];
            data[2] = Q[1];
            data[3] = Q[2];
            data[4] = Rho;
            data[5] = D[0];
            data[6] = D[1];
            data[7] = D[2];
            data[8] = D[3];
            data[9] = D[4];
            data[10] = D[5];
            data[11] = Ps1;
            data[12] = Ps2;
            data[13] = Damp1;
            data[14] = Damp2;
            data[15] = Alpha1;
            data[16] = Alpha2;
            return data;
        }

        /// <summary>Returns the expanded matrix as described in SESTRA user's guide (see equation 4.3 in UMSESTRA manual - rev. 5.0)</summary>
        /// <returns>The 3x3 expances matrix rearranged to 3 lines for each row.</returns>
        public double[] GetTheExpandedDMatrix()
        {
            // Example: D = {1, 2, 3, 4, 5, 6} expands to rows {1, 2, 4}, {2, 3, 5}, {4, 5, 6},
            // with each off-diagonal value mirrored.
            double[] expanded = new double[9];
            expanded[0] = D[0];
            expanded[1] = D[1];
            expanded[2] = D[3];
            expanded[3] = D[1];
            expanded[4] = D[2];
            expanded[5] = D[4];
            expanded[6] = D[3];
            expanded[7] = D[4];
            expanded[8] = D[5];
            return expanded;
        }
    }
}
