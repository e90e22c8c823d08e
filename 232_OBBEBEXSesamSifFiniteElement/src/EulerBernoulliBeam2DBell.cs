/*
 * Builds the 6 by 6 element matrices and a 6-entry load vector for a two-node plane beam. Each
 * matrix comes back as a flat 36-slot array in column-major order. Every matrix builder fills the
 * upper triangle through index and then mirrors it into the lower triangle, so index and the copy
 * loops must agree on one layout. Material values are read from materialData slots 1 to 3
 * (modulus, Poisson ratio, density) and section values from fixed sectionData slots, so callers
 * must pass arrays long enough for those slots.
 */
using System;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class EulerBernoulliBeam2DBell
    {
        /// <summary>
        /// Row count of the square matrices; index uses it as the column stride, which gives 36
        /// slots per matrix.
        /// </summary>
        const int NumberOfRows = 6;

        /// <summary>
        /// Rotates the stiffness into the line from coor1 to coor2 using only the x (slot 0) and z
        /// (slot 2) components. Points that differ only in y give len 0, and the entries become NaN
        /// or infinite.
        /// </summary>
        public double[] BuildBJ2K(double[] coor1, double[] coor2, double[] sectionData, double[] materialData)
        {

            //
            // Euler Bernoulli beam with end segments
            //
            //     column(i) is 6 * (i-1)  ... 6 *i -1 
            //  a(i,j) = a[i+6 * (j-1) -1]
            const int size = 36;
            double[] K = new double[size];

            double E = materialData[1];
            double A = sectionData[2];  // Cross section start segment
            double Iy = sectionData[4];

            // Direction cosines
            double len = Math.Sqrt(Math.Pow(coor2[0] - coor1[0], 2) + 
                                Math.Pow(coor2[2] - coor1[2], 2));

            // ex and ez are the direction cosines of the member; coor1 (0,0,0) and coor2 (3,0,4)
            // give len 5, ex 0.6 and ez 0.8.
            double ex = (coor2[0] - coor1[0]) / len;
            double ez = (coor2[2] - coor1[2]) / len;

            double EA_L = E * A / len;
            // EI holds 2E*Iy/len, so GJ_L3 works out to 12E*Iy/len^3 and 2*EI in (3,3) is
            // 4E*Iy/len.
            double EI = 2.0 * E * Iy / len; 
            double GJ_L3 = 6.0 * EI / (len * len);

            // Rows 1 and 2 mix the axial stiffness EA_L and the transverse stiffness GJ_L3 through
            // the cosines; a member along x (ex 1, ez 0) gives K(1,1) = EA_L and K(1,2) = 0.
            K[index(1, 1)] = ex * ex * EA_L + ez * ez * GJ_L3;
            K[index(1, 2)] = ex * ez * (EA_L - GJ_L3);
            K[index(1, 3)] = 3.0 * ez * EI / len;
            // Second-node translation terms negate the first-node ones, so K(1,1) + K(1,4) = 0 and
            // each translational row balances.
            K[index(1, 4)] = -K[index(1, 1)];
            K[index(1, 5)] = -K[index(1, 2)];
            K[index(1, 6)] = K[index(1, 3)];

            K[index(2, 2)] = ez * ez * EA_L + ex * ex * GJ_L3;
            K[index(2, 3)] = -3.0 * ex * EI / len;
            K[index(2, 4)] = K[index(1, 5)];
            K[index(2, 5)] = -K[index(2, 2)];
            K[index(2, 6)] = K[index(2, 3)];

            K[index(3, 3)] = 2.0 * EI;
            K[index(3, 4)] = -K[index(1, 3)];
            K[index(3, 5)] = -K[index(2, 3)];
            K[index(3, 6)] = EI;

            K[index(4, 4)] = K[index(1, 1)];
            K[index(4, 5)] = K[index(1, 2)];
            K[index(4, 6)] = -K[index(1, 3)];

            K[index(5, 5)] = K[index(2, 2)];
            K[index(5, 6)] = -K[index(2, 3)];

            K[index(6, 6)] = K[index(3, 3)];

            // Copies the upper triangle into the lower one; only row < column entries were set
            // above, so without this loop the lower half stays zero. For i 3 and j 1, K(3,1) takes
            // K(1,3).
            for (int i = 2; i <= 6; i++)
            {
                for (int j = 1; j < i; j++)
                {
                    K[index(i, j)] = K[index(j, i)];
                }
            }

            return K;
        }


        /// <summary>
        /// Returns end loads for linearly varying loads: P[0] and P[1] are the axial intensities at
        /// the two ends, and P[4] and P[5] are the transverse ones.
        /// </summary>
        public double[] BuildLoad(double L, double[] sectionData, double[] materialData, double[] loadEccentricities, 
                                  double[] P)
        {
            double p1 = P[0];
            double p2 = P[1];

            double m1 = P[4];
            double m2 = P[5];
            double E = materialData[1];
            double poiss = materialData[2];

            // Shear modulus from E and the Poisson ratio; E 210000 and poiss 0.3 give G of about
            // 80769.
            double G = E / (2 * (1 + poiss));

            double A = sectionData[2];
            double Ascaled = sectionData[5];

            double m1e = sectionData[11];

            // B scales the transverse terms by 1/(1+B), and B 0 gives the plain beam values; A, G
            // or L of zero make Bxx infinite or NaN.
            double Bxx = 12 * E / (A * G * Math.Pow(L, 2));
            double B = Bxx * m1e * Ascaled;

            // With B 0 and a uniform transverse load m1 = m2 = q, LD[1] = L/120*60q = qL/2 and
            // LD[2] = -L^2/120*10q = -qL^2/12.
            double p1Scale = L / 6;
            double p2Scale = L / (120 * (1 + B));

            double[] LD = new double[6];


            // The near end weighs twice: p1 10 and p2 0 over L 6 give LD[0] 20 and LD[3] 10, and a
            // uniform p gives pL/2 at each end.
            LD[0] = p1Scale * (2 * p1 + p2);   // F1x
            LD[1] = p2Scale * ((42 + 40 * B) * m1 + (18 + 20 * B) * m2);  // -T1
            LD[2] = -p2Scale * L * ((6 + 5 * B) * m1 + (4 + 5 * B) * m2);  // M1

            LD[3] = p1Scale * (p1 + 2 * p2);   // F2x
            LD[4] = p2Scale * ((18 + 20 * B) * m1 + (42 + 40 * B) * m2);  // -T2
            // For a symmetric load the end moments LD[2] and LD[5] are equal and opposite.
            LD[5] = p2Scale * L * ((4 + 5 * B) * m1 + (6 + 5 * B) * m2);  // M2


            return LD;
        }

        /// <summary>
        /// Builds the consistent mass from total mass L*density*A, with axial terms in rows 1 and 4
        /// and transverse and rotational terms in rows 2, 3, 5 and 6.
        /// </summary>
        public double[] BuildConsistentMass(double L, double[] sectionData, double[] materialData)
        {
            //
            // Euler Bernoulli beam with end segments
            //
            //     column(i) is 6 * (i-1)  ... 6 *i -1 
            //  a(i,j) = a[i+6 * (j-1) -1]
            const int size = 36;
            double[] M = new double[size];

            double density = materialData[3];
            double A = sectionData[2];  // Cross section start segment
            double Iy = sectionData[3];

            // For L 2, density 7850 and A 0.01 the mass is 157, so M(1,1) is about 52.33 and
            // M(1,4) about 26.17.
            double mass = L * density * A;


            M[index(1, 1)] = mass / 3.0;
            M[index(1, 4)] = mass / 6.0;
            M[index(2, 2)] = mass * 13.0 / 35.0;
            M[index(2, 3)] = -mass * L * 11.0 / 210.0;
            M[index(2, 5)] = mass * 9.0 / 70.0;
            M[index(2, 6)] = mass * L * 13.0 / 420.0;
            M[index(3, 3)] = mass * L * L / 105.0;

            // Second-node entries reuse first-node values, with the sign flipped where rotation
            // couples to translation.
            M[index(3, 5)] = -M[index(2, 6)];
            M[index(3, 6)] = -mass * L * L / 140.0;
            M[index(4, 4)] = M[index(1, 1)];
            M[index(5, 5)] = M[index(2, 2)];
            M[index(5, 6)] = -M[index(2, 3)];
            M[index(6, 6)] = M[index(3, 3)];

            // Mirrors upper into lower; for example, M(4,1) takes mass/6 from M(1,4).
            for (int i = 2; i <= 6; i++)
            {
                for (int j = 1; j < i; j++)
                {
                    M[index(i, j)] = M[index(j, i)];
                }
            }

            return M;
      
        }

        /// <summary>
        /// Builds a stiffness matrix
        /// </summary>
        public double[] BuildStiffness(double L, double[] sectionData, double[] materialData)
        {
            // With B 0 the bending entries reduce to 12E*Ascaled/L^3, 4E*Ascaled/L and
            // 2E*Ascaled/L, so sectionData[5] enters where a bending inertia usually appears.
            const int size = 36;
            double[] EK = new double[size];
            double E = materialData[1];
            double poiss = materialData[2];
            double G = E / (2 * (1 + poiss));

            double A = sectionData[2]; // Start and end segment cross section 
            double Ascaled = sectionData[5]; // End segment cross section
            double m1e = sectionData[10];
            double m2e = sectionData[11];

            double Bxx = 12 * E / (A * G * Math.Pow(L, 2));
            // B uses sectionData[11] here; for B 1 the (3,3) term is 2.5 times E*Ascaled/L and
            // (3,6) is 0.5 times it.
            double B = Bxx * m2e * Ascaled;

            EK[index(1, 1)] = E * A / L;
            EK[index(2, 2)] = 12 * E * Ascaled / (Math.Pow(L, 3) * (1 + B));

            // (2,3) is -L/2 times (2,2), so the rotational coupling follows the transverse
            // stiffness together with B.
            EK[index(2, 3)] = -0.5 * L * EK[index(2, 2)];
            EK[index(3, 3)] = E * Ascaled * (4 + B) / (L * (1 + B));

            EK[index(1, 4)] = -EK[index(1, 1)];
            EK[index(4, 4)] = EK[index(1, 1)];

            EK[index(2, 5)] = -EK[index(2, 2)];
            EK[index(3, 5)] = -EK[index(2, 3)];
            EK[index(5, 5)] = EK[index(2, 2)];

            EK[index(2, 6)] = EK[index(2, 3)];
            EK[index(3, 6)] = E * Ascaled * (2 - B) / (L * (1 + B));
            EK[index(5, 6)] = -EK[index(2, 3)];
            EK[index(6, 6)] = EK[index(3, 3)];


            // Same upper-to-lower mirror as the other builders.
            for (int i = 2; i <= 6; i++)
            {
                for (int j = 1; j< i; j++)
                {
                    EK[index(i, j)] = EK[index(j, i)];
                }
            }
            return EK;
        }

        /// <summary>
        ///   Eccentricity Transformation
        /// </summary>
        /// <param name="ecc1"></param>
        /// <param name="ecc2"></param>
        /// <returns></returns>
        public double [] BuildEccentricityTransformation(double[] ecc1, double[] ecc2)
        {
            // All 36 slots are written, giving the identity plus offset terms. At the first node,
            // column 3 feeds row 1 with ecc1[2] and row 2 with -ecc1[0]. At the second node,
            // column 6 does the same with ecc2. Only slots 0 and 2 of each offset array are read.
            const int size = 36;
            double[] T = new double[size];
            T[index(1, 1)] = 1;
            T[index(1, 2)] = 0;
            T[index(1, 3)] = ecc1[2];
            T[index(1, 4)] = 0;
            T[index(1, 5)] = 0;
            T[index(1, 6)] = 0;

            T[index(2, 1)] = 0;
            T[index(2, 2)] = 1;
            T[index(2, 3)] = -ecc1[0];
            T[index(2, 4)] = 0;
            T[index(2, 5)] = 0;
            T[index(2, 6)] = 0;

            T[index(3, 1)] = 0;
            T[index(3, 2)] = 0;
            T[index(3, 3)] = 1;
            T[index(3, 4)] = 0;
            T[index(3, 5)] = 0;
            T[index(3, 6)] = 0;

            T[index(4, 1)] = 0;
            T[index(4, 2)] = 0;
            T[index(4, 3)] = 0;
            T[index(4, 4)] = 1;
            T[index(4, 5)] = 0;
            T[index(4, 6)] = ecc2[2];

            T[index(5, 1)] = 0;
            T[index(5, 2)] = 0;
            T[index(5, 3)] = 0;
            T[index(5, 4)] = 0;
            T[index(5, 5)] = 1;
            T[index(5, 6)] = -ecc2[0];

            T[index(6, 1)] = 0;
            T[index(6, 2)] = 0;
            T[index(6, 3)] = 0;
            T[index(6, 4)] = 0;
            T[index(6, 5)] = 0;
            T[index(6, 6)] = 1;

            return T;
        }


        /// <summary>
        /// Maps 1-based row i and column j to the column-major slot: index(1,1) is 0, index(2,3) =
        /// 2 + 12 - 1 = 13 and index(6,6) is 35. There is no range check, so i or j outside 1 to 6
        /// hit another cell or fall outside the array.
        /// </summary>
        public int index(int i, int j)
        {
            // column oriented index - column is j
            // C# index is zero based, so we need to adjust 
            return i + NumberOfRows * (j - 1) - 1;
        }

    }
}
