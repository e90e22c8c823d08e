/*
 * Builds 12 by 12 matrices and 12-entry load vectors for a two-node space beam, with slots 1 to 6
 * for the first node and 7 to 12 for the second. Matrices are stored flat in column-major order
 * through index, where index(12,12) = 12 + 132 - 1 = 143 is the last slot. Stiffness and mass fill
 * the upper triangle and mirror it, and the stiffness then folds sectionData offsets into the
 * torsion rows and columns. BuildLoad uses closed-form coefficients over the whole length, while
 * BuildLoadPart spreads loads over a flexible middle part bounded by the DL lengths. With both DL
 * lengths 0 the two give the same axial terms.
 */
using System;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    class EulerBernoulliBeam3DBeas
    {
        /// <summary>
        /// Row count of the 12 by 12 matrices; it also sets the length of the load vectors and of
        /// the work array in BuildElementLoad.
        /// </summary>
        const int NumberOfRows = 12;
        /// <summary>
        /// Builds a stiffness matrix
        /// </summary>

        public double[] BuildStiffness(double L, double[] sectionData, double[] materialData)
        {

            //
            // Euler Bernoulli beam with end segments
            //
            //     column(i) is 12 * (i-1)  ... 12 *i -1 
            //  a(i,j) = a[i+12 * (j-1) -1]
            const int size = NumberOfRows*NumberOfRows;
            double[] EK = new double[size];


            double E = materialData[1];
            double poiss = materialData[2];
            double G = E / (2 * (1 + poiss));

            double A_start = sectionData[2];
            double Kx_start = sectionData[3];
            double Iz_start = sectionData[4];
            double Iy_start = sectionData[5];

            double A_end = sectionData[10];
            double Iy_end = sectionData[11];
            double Iz_end = sectionData[12];
            double Kx_end = sectionData[13];

            // Bxx and Bzz have the same value. By is 0 when sectionData[10] is 0, and Bz is 0 when
            // sectionData[11] is 0; either way the transverse terms lose their 1/(1+B) scaling.
            double Bxx = 12 * E / (A_start * G * Math.Pow(L, 2));
            double By = Bxx * A_end * Iz_start;

            double Bzz = 12 * E / (A_start * G * Math.Pow(L, 2));
            double Bz = Bzz * Iy_end * Iy_start;

            // First-node terms: axial E*A/L, transverse 12EI/L^3 over (1+B), torsion G*Kx/L, and
            // bending scaled by (4+B)/(1+B). For By 0 and L 2, (6,6) is 2E*Iz_start.
            EK[index(1, 1)] = E * A_start / L; 
            EK[index(2, 2)] = 12 * E * Iz_start / (Math.Pow(L, 3) *(1 + By));
            EK[index(3, 3)] = 12 * E * Iy_start / (Math.Pow(L, 3) *(1 + Bz));

            EK[index(4, 4)] = G * Kx_start / L;
            // (3,5) and (2,6) carry opposite signs, each L/2 times its transverse term; the
            // second-node entries below are derived from them, so changing one sign alone breaks
            // the matching partners.
            EK[index(3, 5)] = -0.5 * L * EK[index(3, 3)];
            EK[index(2, 6)] = 0.5 * L * EK[index(2, 2)];
            EK[index(5, 5)] = E * Iy_start * (4 + Bz) / (L * (1 + Bz));
            EK[index(6, 6)] = E * Iz_start * (4 + By) / (L * (1 + By));


            // Second-node entries copy or negate first-node ones, so a change to a first-node
            // formula carries over to its partners.
            EK[index(1, 7)] = -EK[index(1, 1)];
            EK[index(7, 7)] = EK[index(1, 1)];

            EK[index(2, 8)] = -EK[index(2, 2)]; 
            EK[index(6, 8)] = -EK[index(2, 6)];  
            EK[index(8, 8)] = EK[index(2, 2)];

            EK[index(3, 9)] = -EK[index(3, 3)];
            EK[index(5, 9)] = -EK[index(3, 5)];
            EK[index(9, 9)] = EK[index(3, 3)];

 
            EK[index(4, 10)] = -EK[index(4, 4)];
            EK[index(10, 10)] = EK[index(4, 4)];

            EK[index(3, 11)] = EK[index(3, 5)];
            // Far-end bending terms are 2EI/L when B is 0 and vanish when B is 2.
            EK[index(5, 11)] = E * Iy_start * (2 - Bz) / (L * (1 + Bz));
            EK[index(9, 11)] = -EK[index(3, 5)];
            EK[index(11, 11)] = EK[index(5, 5)];

            EK[index(2, 12)] = EK[index(2, 6)];
            EK[index(6, 12)] = E * Iz_start * (2 - By) / (L * (1 + By));
            EK[index(8, 12)] = -EK[index(2, 6)];
            EK[index(12, 12)] = EK[index(6, 6)];
            // Copy the upper part of EK to the lower part of EK
            for (int i = 2; i <= 12; i++)
            {
                for (int j = 1; j < i; j++)
                {
                    EK[index(i, j)] = EK[index(j, i)];
                }
            }

            // 
            // compute STRUCTURAL transform between eccentricity points and start nodes
            // or rather compute an element force transformation 
            //
            double sx = Iz_end;
            double sy = Kx_end;

            if (sx != 0  || sy != 0) // zero, if usual beam element
            {


                // Offsets are applied only when |sx| + |sy| exceeds 1e-5*sqrt(A_start); for
                // A_start 0.01 the threshold is 1e-6, and smaller offsets are dropped.
                double m1 = Math.Abs(sx) + Math.Abs(sy);
                double m2 = 0.00001 * Math.Sqrt(A_start); ;

                if ((m2 - m1 < 0))
                {
                    // Forms T^T*EK*T, where T is the identity with T(2,4) = -sy, T(3,4) = sx,
                    // T(8,10) = -sy and T(9,10) = sx. The row pass has to come first, because the
                    // column pass reads rows 4 and 10 that are already updated. For example, (4,4)
                    // ends as G*Kx/L + sy^2*EK(2,2) + sx^2*EK(3,3).
                    for (int i = 1; i <= 12; i++)
                    {
                        EK[index(4, i)] = EK[index(4, i)] - sy * EK[index(2, i)] + sx * EK[index(3, i)];
                        EK[index(10, i)] = EK[index(10, i)] - sy * EK[index(8, i)] + sx * EK[index(9, i)];
                    }

                    for (int i = 1; i <= 12; i++)
                    {
                        EK[index(i, 4)] = EK[index(i, 4)] - EK[index(i, 2)] * sy + EK[index(i, 3)] * sx;
                        EK[index(i, 10)] = EK[index(i, 10)] - EK[index(i, 8)] * sy + EK[index(i, 9)] * sx;
                    }

                }  // if m2

            } // if sx, sy

            return EK;

        }

        /// <summary>
        /// Snaps end lengths within eps of zero to 0, then zeroes the 12-entry work array when the
        /// remaining flexible length is under eps.
        /// </summary>
        public static void BuildElementLoad(SifApi.DataTypes.Beload1 beload1, FiniteElement.Data.BeamElement2NodesData ElementData)
        {


            int transformIndicator = 0;
            // convert relative error to something
            // close to an element length
            double eps = ElementData.ElementLength * Math.Pow(10, -6);

            //intialize to default
            double startLength = beload1.L1;
            // For an element length of 10, eps is 1e-5, so an L1 of 3e-6 counts as 0.
            if (Math.Abs(beload1.L1) < eps)
                startLength = 0.0;

            double endLength = beload1.L2;
            if (Math.Abs(beload1.L2) < eps)
                endLength = 0.0;

            double[] tmp_damrel = new double[NumberOfRows];

            if (transformIndicator == 0)
            {
                // A flexible length of 4 with ends of 2 and 2 leaves 0, which is below eps.
                if (ElementData.FlexibleElementLength - startLength - endLength < eps)
                {
                    //Uniform
                    for (int i = 0; i < 12; i++)
                    {
                        tmp_damrel[i] = 0.0;
                    }

                }

            }
        }

        /// <summary>
        /// Loads vary linearly, with P holding x, y and z pairs for the two ends. They act on the
        /// flexible middle part damaf, bounded by end segments of lengths DL[0] and DL[1].
        /// </summary>
        public double[] BuildLoadPart(double L, double[] DL, double[] sectionData, double[] materialData,
                         double[] loadEccentricities, double[] P)
        {
            // From_sestra_dummel.pdf page 23

            double P1x = P[0];
            double P2x = P[1];
            double P1y = P[2];
            double P2y = P[3];
            double P1z = P[4];
            double P2z = P[5];
            double E = materialData[1];
            double poiss = materialData[2];

            double G = E / (2 * (1 + poiss));

            double A_start = sectionData[2];
            double Iy_start = sectionData[4];
            double Iz_start = sectionData[5];
            double External_A_start = sectionData[10];
            double External_Iy_start = sectionData[11];
            double External_Iz_start = sectionData[12];
            double External_Kx_start = sectionData[13];

            double ecc1x = loadEccentricities[0];
            double ecc1y = loadEccentricities[1];
 

            double damlx1 = DL[0];    // Start flexible length
            double damlx2 = DL[1]; // End flexible length

            // For L 10 with ends of 1 and 2, damaf is 7.
            double damaf = L - damlx1 - damlx2;

            double Bxx = 12 * E / (A_start * G * Math.Pow(L, 2));
            double By = Bxx * External_A_start * Iy_start;

            double Bzz = 12 * E / (A_start * G * Math.Pow(L, 2)); //ellib_getpsyrho_3d
            double Bz = Bzz * External_Iy_start * Iz_start;

            double yxtrans = ecc1y - External_Kx_start;
            double zxtrans = ecc1x - External_Iz_start;

            // BZ and BY are 1/(1+B), and BZF and BYF are B/(1+B), so BZ + BZF = 1; with B 0 only
            // the BZ and BY parts remain.
            double BZ = 1 / (1 + Bz);
            double BY = 1 / (1 + By);

            double BZF = Bz * BZ;
            double BYF = By * BY;


            // These coefficients weight the end intensities. With both DL lengths 0 (damaf = L),
            // pazkonst is L/3 and paykonst L/6, so loadma9 = L/6*(2*P1x + P2x), the same as
            // load[0] in BuildLoad.
            double paxykonst = damaf / (L * 6);     // bp2
            double paz2 = damaf / (L * L * 60);     // bp3
            double patrkonst = damaf / (L * 24);    // bp4
            double pazkonst = paxykonst * (3 * damlx2 + 2 * damaf);  // pay2
            double paykonst = paxykonst * (3 * damlx2 + damaf);      // payp2
            double patrz = paxykonst * (3 * damlx1 + damaf);      // payp
            double patry = paxykonst * (3 * damlx1 + 2 * damaf);      // pay
            // patk is 0 whenever either end length is 0, which removes the end-segment cross terms
            // from loadma2 to loadma6.
            double patk = 30 * damlx1 * damlx2;               // k2
            double patk3 = damaf * damaf;                  // lk2 
            double patk4 = damaf * L;                   // l2
            double loadma6 = paz2 * (patk * (damaf + damlx2) + 10 * damlx2 * patk4 + patk3 * (15 * damlx1 + 3 * damaf)); // lpaz2p
            double loadma3 = paz2 * (patk * damlx2 + 20 * damlx2 * patk4 + patk3 * (15 * damlx1 + 12 * damaf - 10 * L));// lpax2p
            double loadma4 = paz2 * (patk * damlx1 + 20 * damlx1 * patk4 + patk3 * (15 * damlx2 + 12 * damaf - 10 * L));// lpax2
            double loadma2 = paz2 * (patk * (damaf + damlx1) + 10 * damlx1 * patk4 + patk3 * (15 * damlx2 + 3 * damaf));  // lpaz2


            double loadma7 = patrkonst * (damaf * (damaf + 4 * damlx1 + 2 * damlx2) + 6 * damlx1 * damlx2); // lpatr2p
            double loadma1 = patrkonst * (damaf * (damaf + 2 * damlx1 + 4 * damlx2) + 6 * damlx1 * damlx2); // lpatr2
            double loadma9 = pazkonst * P1x + paykonst * P2x;
            double loadma10 = patrz * P1x + patry * P2x;
            double loadma12 = pazkonst * P1z + paykonst * P2z;
            double loadma13 = patrz * P1z + patry * P2z;
            double loadma11 = pazkonst * P1y + paykonst * P2y;
            double loadma14 = patrz * P1y + patry * P2y;
            double loadma15 = loadma6 * P1y + loadma3 * P2y;
            double loadma16 = loadma4 * P1y + loadma2 * P2y;
            double loadma17 = loadma6 * P1z + loadma3 * P2z;
            double loadma18 = loadma4 * P1z + loadma2 * P2z;
            double loadma19 = loadma7 * P1y + loadma1 * P2y;
            double loadma20 = loadma7 * P1z + loadma1 * P2z;
            // zxharm and yzharm divide the difference between first-end and second-end moment
            // terms by L. They are added at the first node and subtracted at the second, so the
            // total transverse load is unchanged.
            double zxharm = BY * (loadma15 - loadma16) / L;
            double yzharm = BZ * (loadma17 - loadma18) / L;


            double[] load = new double[NumberOfRows];
            load[0] = loadma9;
            load[1] = loadma11 + zxharm;
            load[2] = loadma12 + yzharm;
            // Torsion at each node is the transverse loads times the load offsets, measured from
            // sectionData[13] and [12].
            load[3] = -yxtrans * loadma11 + zxtrans * loadma12;
            load[4] = -BZ * loadma17 - BZF * loadma20;


            load[5] = BY * loadma15 + BYF * loadma19;


            load[6] = loadma10;

            load[7] = loadma14 - zxharm;
            load[8] = loadma13 - yzharm;





            load[9] = -yxtrans * loadma14 + zxtrans * loadma13;


            load[10] = BZ * loadma18 + BZF * loadma20;
            load[11] = -BY * loadma16 - BYF * loadma19;
            // The offset correction runs after load[1], [2], [7] and [8] are final; with slots 12
            // and 13 at zero it adds nothing, which is the case BuildLoad skips explicitly.
            load[3] = load[3] - External_Kx_start * load[1] + External_Iz_start * load[2];
            load[9] = load[9] - External_Kx_start * load[7] + External_Iz_start * load[8];


            return load;

        }


        /// <summary>
        /// Closed-form end loads over the full length L; each transverse pair uses the same
        /// coefficients as the plane BuildLoad, with By for y and Bz for z.
        /// </summary>
        public double[] BuildLoad(double L, double[] sectionData, double[] materialData, double[] loadEccentricities, double[] P)
        {
            double P1x = P[0];
            double P2x = P[1];
            double P1y = P[2];
            double P2y = P[3];
            double P1z = P[4];
            double P2z = P[5];
            double E = materialData[1];
            double poiss = materialData[2];

            double G = E / (2 * (1 + poiss));

            double A_start = sectionData[2];
            double Iy_start = sectionData[4];
            double Iz_start = sectionData[5];
            double External_A_start = sectionData[10];
            double External_Iy_start = sectionData[11];
            double External_Iz_start = sectionData[12];
            double External_Kx_start = sectionData[13];

            double ecc1x = loadEccentricities[0];
            double ecc1y = loadEccentricities[1];


            double Bxx = 12 * E / (A_start * G * Math.Pow(L, 2));
            double By = Bxx * External_A_start * Iy_start;

            double Bzz = 12 * E / (A_start * G * Math.Pow(L, 2)); //ellib_getpsyrho_3d
            double Bz = Bzz * External_Iy_start * Iz_start;

            double yxtrans = ecc1y - External_Kx_start;
            double zxtrans = ecc1x - External_Iz_start;


            double[] load = new double[NumberOfRows];
            // For uniform q with B 0, load[1] and load[7] are qL/2, load[5] is qL^2/12 and
            // load[11] is -qL^2/12; load[4] and load[10] follow the opposite sign pattern for z.
            load[0] = L / 6 * (2 * P1x + P2x);
            load[1] = L / (120 * (1 + By)) * ((42 + 40 * By) * P1y + (18 + 20 * By) * P2y);
            load[2] = L / (120 * (1 + Bz)) * ((42 + 40 * Bz) * P1z + (18 + 20 * Bz) * P2z);
            // Torsion uses the offsets with a 2:1 end weighting; yxtrans 0.1, zxtrans 0, P1y = P2y
            // = 6 and L 2 give load[3] = -(2/6)*0.1*18 = -0.6.
            load[3] = -L / 6 * (yxtrans * (2 * P1y + P2y) - zxtrans * (2 * P1z + P2z));
            load[4] = -L / (120 * (1 + Bz)) * L * ((6 + 5 * Bz) * P1z + (4 + 5 * Bz) * P2z);
            load[5] = L / (120 * (1 + By)) * L * ((6 + 5 * By) * P1y + (4 + 5 * By) * P2y);
            load[6] = L / 6 * (P1x + 2 * P2x);
            load[7] = L / (120 * (1 + By)) * ((18 + 20 * By) * P1y + (42 + 40 * By) * P2y);
            load[8] = L / (120 * (1 + Bz)) * ((18 + 20 * Bz) * P1z + (42 + 40 * Bz) * P2z);
            load[9] = -L / 6 * (yxtrans * (P1y + 2 * P2y) - zxtrans * (P1z + 2 * P2z));

            load[10] = L / (120 * (1 + Bz)) * L * ((4 + 5 * Bz) * P1z + (6 + 5 * Bz) * P2z);
            load[11] = -L / (120 * (1 + By)) * L * ((4 + 5 * By) * P1y + (6 + 5 * By) * P2y);


            // Only zero offsets skip the branch; any nonzero offset, positive or negative, runs the
            // transform.
            if ((External_Iz_start == 0) && (External_Kx_start == 0)) { }
            else
            {

                // Shifts torsion by the sectionData[13] and [12] offsets times the final
                // transverse loads, as BuildLoadPart does.
                load[3] = load[3] - External_Kx_start * load[1] + External_Iz_start * load[2];
                load[9] = load[9] - External_Kx_start * load[7] + External_Iz_start * load[8];

            }

      
            return load;

        }


        /// <summary>
        /// Consistent 12 by 12 mass from mass = L*density*A, with axial rows 1 and 7, torsion rows
        /// 4 and 10, and the y and z bending terms sharing coefficients.
        /// </summary>
        public double[] BuildConsistentMass(double L, double[] sectionData, double[] materialData)
        {
            //
            // Euler Bernoulli beam with end segments
            //
            const int size = 144;
            double[] M = new double[size];

            double density = materialData[3];
            double A = sectionData[2];  // Cross section start segment
            double Iy = sectionData[3];

            double mass = L * density * A;


            M[index(1, 1)] = mass / 3.0;
            M[index(1, 7)] = mass / 6.0;
            M[index(2, 2)] = mass * 13.0 / 35.0;
            M[index(2, 6)] = mass * L * 11.0 / 210.0;
            M[index(2, 8)] = mass * 9.0 / 70.0;
            M[index(2, 12)] = -mass * L * 13.0 / 420.0;

            M[index(3, 3)] = M[index(2, 2)];
            M[index(3, 5)] = -M[index(2, 6)];
            M[index(3, 9)] = M[index(2, 8)];
            M[index(3, 11)] = -M[index(2, 12)];

            // mass*sectionData[3]/(3A) equals L*density*sectionData[3]/3, so A cancels, though an
            // A of 0 still gives NaN.
            M[index(4, 4)] = mass * Iy / (3*A);
            M[index(4, 10)] = M[index(4, 4)] / 2;

            M[index(5, 5)] = mass * L * L / 105.0;
            M[index(5, 9)] = M[index(2, 12)];
            M[index(5, 11)] = -mass * L * L / 140.0;

            M[index(6, 6)] = M[index(5, 5)];
            M[index(6, 8)] = M[index(3, 11)];
            M[index(6, 12)] = M[index(5, 11)];

            M[index(7, 7)] = M[index(1, 1)];
            M[index(8, 8)] = M[index(2, 2)];
            M[index(8, 12)] = M[index(3, 5)];
            M[index(9, 9)] = M[index(8, 8)];
            M[index(9, 11)] = M[index(2, 6)];
            M[index(10, 10)] = M[index(4, 4)];

            M[index(11, 11)] = M[index(5, 5)];
            M[index(12, 12)] = M[index(6, 6)];


            // Mirrors upper into lower, as in BuildStiffness.
            for (int i = 2; i <= 12; i++)
            {
                for (int j = 1; j < i; j++)
                {
                    M[index(i, j)] = M[index(j, i)];
                }

            }

            return M;
        }

        /// <summary>
        /// Builds the index for the 12X12 matrix
        /// </summary>
        /// <param name="i">Index of row</param>
        /// <param name="j">Index of column</param>
        
        public int index(int i, int j)
        {
            // column oriented index - column is j
            // C# index is zero based, so we need to adjust 
            return i + NumberOfRows * (j - 1) - 1;
        }


    }
}
