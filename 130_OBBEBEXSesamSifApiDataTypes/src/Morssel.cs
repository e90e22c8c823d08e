namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using OBBEBEX.Sesam.SifApi.Core;

    [Serializable]
    [DebuggerDisplay("Id = {Matno}   Rho = {Rho}   Nlay = {Nlay}")]
    public class Morssel : SifMaterial
    {
        #region C o n s t r u c t o r s   a n d   d e s t r u c t o r s

        /// <summary>
        ///     Initializes a new instance of the <see cref="Morssel" /> class.
        /// </summary>
        public Morssel()
            : base("MORSSEL ")
        {
        }

        #endregion

        #region P u b l i c   P r o p e r t i e s

        /// <summary>
        ///     Gets mass density of orthotropic material.
        /// </summary>
        public double Rho
        {
            get; private set;
        }

        /// <summary>
        ///     Gets number of orthotropic layers.
        /// </summary>
        public int Nlay
        {
            get; private set;
        }

        /// <summary>
        ///     Gets orthotropic coordinates with respect to first global axis.
        /// </summary>
        public double[] Q
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets an orthotropic multilayer model. Only relevant for elements with stiffness.
        ///     </summary>
        public List<double[]> ThlOang
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets an orthotropic multilayer model. Symmetric 5 x 5 matrix stored as 15 values per layer.
        /// </summary>
        public List<double[]> D
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets the damping ratios of each layer.
        /// </summary>
        public List<double[]> Damp
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets coefficient of thermal expansion.
        /// </summary>
        public List<double[]> Alpha
        {
            get;
            private set;
        }

        #endregion

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            // Load format: count at index 0, then number, three Q values, density and layer count
            // before the layer data.
            Matno = (int)dataArray[1];
            Q = new[] { dataArray[2], dataArray[3], dataArray[4] };
            Rho = dataArray[5];
            Nlay = (int)dataArray[6];
            // Layer data follows the seven header fields.
            InitializeData(7, dataArray);
        }

        /// <summary>
        /// SIF layout is one index lower, so layer data starts at index 6.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Matno = (int)dataArray[0];
            Q = new[] { dataArray[1], dataArray[2], dataArray[3] };
            Rho = dataArray[4];
            Nlay = (int)dataArray[5];
            InitializeData(6, dataArray);
        }

        public override double[] GetLfData()
        {
            // Nfield is set by the layer reader, so the card must be initialised before it is
            // written.
            var data = new double[Nfield];
            data[0] = Nfield;
            data[1] = Matno;
            data[2] = Q[0];
            data[3] = Q[1];
            data[4] = Q[2];
            data[5] = Rho;
            data[6] = Nlay;
            // Layer values are written back in the same order they were read.
            GetData(7, data);
            return data;
        }

        public override double[] GetSifDataArray()
        {
            var data = new double[Nfield - 1]; // Nfield - Nitems  =  1
            data[0] = Matno;
            data[1] = Q[0];
            data[2] = Q[1];
            data[3] = Q[2];
            data[4] = Rho;
            data[5] = Nlay;
            GetData(6, data);
            return data;
        }

        /// <summary>Returns the expanded matrix rearranged as described in SESTRA user's guide (see equation 4.16 in UMSESTRA manual - rev 5.0)</summary>
        /// <param name="i">Layer number.</param>
        /// <returns>The 5x5 expanded matrix rearranged to 5 lines for each row.</returns>
        public double[] GetTheExpandedDMatrixRearranged(int i)
        {
            // Builds a full 5 by 5 symmetric matrix from the 15 stored values of layer i; mirrored
            // entries reuse the same stored index.
            double[] expanded = new double[25];
            expanded[0] = D[i][0];
            expanded[1] = D[i][1];
            expanded[2] = D[i][3];
            // The rows take stored values in the order the book equation uses, not the stored
            // order.
            expanded[3] = D[i][10];
            expanded[4] = D[i][6];
            expanded[5] = D[i][1];
            expanded[6] = D[i][2];
            expanded[7] = D[i][4];
            expanded[8] = D[i][11];
            expanded[9] = D[i][7];
            expanded[10] = D[i][3];
            expanded[11] = D[i][4];
            expanded[12] = D[i][5];
            expanded[13] = D[i][12];
            expanded[14] = D[i][8];
            expanded[15] = D[i][10];
            expanded[16] = D[i][11];
            expanded[17] = D[i][12];
            expanded[18] = D[i][14];
            expanded[19] = D[i][13];
            expanded[20] = D[i][6];
            expanded[21] = D[i][7];
            expanded[22] = D[i][8];
            expanded[23] = D[i][13];
            expanded[24] = D[i][9];
            return expanded;
        }

        /// <summary>Returns the symmetric part rearranged from left to right and top to  bottom (see equation 4.21 in UMSESTRA manual - rev 5.0).</summary>
        /// <param name="i">Layer number.</param>
        /// <returns>Symmetric part of a 5x5 <see cref="GetTheExpandedDMatrixRearranged"/> with 15 values.</returns>
        public double[] GetTheExpandedDMatrixRearrangedSym(int i)
        {
            // Reads the upper triangle of the rearranged matrix row by row, giving 5 + 4 + 3 + 2 +
            // 1 = 15 values.
            double[] expanded = new double[15];
            expanded[0] = D[i][0];
            expanded[1] = D[i][1];
            expanded[2] = D[i][3];
            expanded[3] = D[i][10];
            expanded[4] = D[i][6];
            expanded[5] = D[i][2];
            expanded[6] = D[i][4];
            expanded[7] = D[i][11];
            expanded[8] = D[i][7];
            expanded[9] = D[i][5];
            expanded[10] = D[i][12];
            expanded[11] = D[i][8];
            expanded[12] = D[i][14];
            expanded[13] = D[i][13];
            expanded[14] = D[i][9];
            return expanded;
        }

        #region M e t h o d s   

        /// <param name="iStart">   Start. </param>
        /// <param name="dataArray">Array of data.</param>
        private void InitializeData(int iStart, double[] dataArray)
        {
            // Nfield depends on Nlay, so Nlay must be read before this call.
            Nfield = 7 * (1 + (Nlay * 3)); // Nfield default value
            // Each layer takes 21 values: 2 for thickness and angle, 15 for D, 2 for damping and 2
            // for expansion.
            ThlOang = new List<double[]>(Nlay);
            D = new List<double[]>(Nlay);
            Damp = new List<double[]>(Nlay);
            Alpha = new List<double[]>(Nlay);

            // -------------------- NLAY LOOP Start --------------------
            var k = iStart;
            // With Nlay of 0 no layer data is read and the lists stay empty.
            for (var i = 0; i < Nlay; i++)
            {
                // Elements are evaluated left to right, so k advances in file order.
                ThlOang.Add(new[] { dataArray[k++], dataArray[k++] });
                D.Add(new[]
                {
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++], dataArray[k++],
                    dataArray[k++]
                });
                Damp.Add(new[] { dataArray[k++], dataArray[k++] });
                Alpha.Add(new[] { dataArray[k++], dataArray[k++] });
            }
            // -------------------- NLAY LOOP End --------------------
        }

        /// <summary>
        /// The target array must hold 21 values per layer after iStart; a shorter array throws.
        /// </summary>
        private void GetData(int iStart, double[] dataArray)
        {
            var k = iStart;
            // -------------------- NLAY LOOP Start --------------------
            for (var i = 0; i < Nlay; i++)
            {
                dataArray[k++] = ThlOang[i][0];
                dataArray[k++] = ThlOang[i][1];
                // The 15 D values are written in stored order, not the rearranged order.
                dataArray[k++] = D[i][0];
                dataArray[k++] = D[i][1];
                dataArray[k++] = D[i][2];
                dataArray[k++] = D[i][3];
                dataArray[k++] = D[i][4];
                dataArray[k++] = D[i][5];
                dataArray[k++] = D[i][6];
                dataArray[k++] = D[i][7];
                dataArray[k++] = D[i][8];
                dataArray[k++] = D[i][9];
                dataArray[k++] = D[i][10];
                dataArray[k++] = D[i][11];
                dataArray[k++] = D[i][12];
                dataArray[k++] = D[i][13];
                dataArray[k++] = D[i][14];
                dataArray[k++] = Damp[i][0];
                dataArray[k++] = Damp[i][1];
                dataArray[k++] = Alpha[i][0];
                dataArray[k++] = Alpha[i][1];
            }
            // -------------------- NLAY LOOP End --------------------
        }
        #endregion
    }
}
