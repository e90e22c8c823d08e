/*
 * Computes, for a three-node beam, an orthonormal local axis triad at each of two integration
 * points along the beam. It works from node coordinates, node eccentricities and per-node
 * direction vectors. The constructor flattens the three nodes' data into 9-entry arrays, and
 * ComputeIntegrationPointMatrices hands them to WTransform. WTransform runs a fixed chain: Btsshl
 * builds quadratic shape functions and weights, Btsshg forms shifted node positions and per-point
 * triads, Btsstr builds a triad at each node, and Btccs blends the nodal triads to the integration
 * points. Every stage works on flat column-major arrays read through the Idx helpers: the "1"
 * variants take 1-based indices and the "0" variants 0-based ones. A nonzero error code from
 * Btsshg or Btsstr stops the chain and yields an empty list.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using SifData=OBBEBEX.Sesam.SifApi.DataTypes; 

//Elements have element based coordinates. Beam are placed by cordinates. Normal to local axes is not good enough.
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class BeamElement3Nodes
    {
        //
        // MELVENIX-RP-C205 7.13 SMALL DISPLACEMENT BEAM ELEMENT
        //
        const double ZERO = 0.0;
        const double ONE = 1.0;
        const double HALF = 0.5;
        const double TWO = 2.0;
        const double THREE = 3.0;
        const double FIVE = 5.0;
        const double EIGHT = 8.0;
        const double NINE = 9; // (never used)
        /// <summary>
        /// FRAC32 is 3/2, the magnitude of the end-node derivative weight that Btsstr uses for the
        /// tangent at nodes 1 and 3.
        /// </summary>
        const double FRAC32 = 1.5;
        /// <summary>
        /// Holds node 1's x, y, z, then node 2's and node 3's, so Idx12(component, node, 3) reads
        /// one coordinate.
        /// </summary>
        readonly double[] _xg; // 9 numbers
        /// <summary>
        /// Same node-by-node layout as _xg; Btsshg adds these offsets to the coordinates before any
        /// geometry is computed.
        /// </summary>
        readonly double[] _ecc;
        /// <summary>
        /// Per-node direction vectors in the same layout; they fix the rotation of the second and
        /// third axes about the beam tangent.
        /// </summary>
        readonly double[] _xp;
        /// <summary>
        /// Leaves the three arrays null, so only objects built with the data constructor carry
        /// input for ComputeIntegrationPointMatrices.
        /// </summary>
        public BeamElement3Nodes()
        {

        }

        /// <summary>
        /// Reads entries 0 to 2 of each list; a list with fewer than three entries makes the List
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public BeamElement3Nodes(StressTransformationData stressTransformationData)
        {
            List<SifData.Gcoord> gCoords = stressTransformationData.NodeCoordinatesInS;
            List<SifData.Geccen> nodeEccentricities = stressTransformationData.NodeEccentricities;
            List<SifData.Gunivec> nodeUnitLocalAxes = stressTransformationData.NodeUnitLocalAxes;
            // The order x, y, z per node, nodes 1 to 3, is what Btsshg and Btsstr expect when they
            // index with component fastest.
            _xg = new double[] { gCoords[0].Xcoord, gCoords[0].Ycoord, gCoords[0].Zcoord,
                                            gCoords[1].Xcoord, gCoords[1].Ycoord, gCoords[1].Zcoord,
                                            gCoords[2].Xcoord, gCoords[2].Ycoord, gCoords[2].Zcoord};
            _ecc = new double[] { nodeEccentricities[0].Ex, nodeEccentricities[0].Ey, nodeEccentricities[0].Ez,
                                          nodeEccentricities[1].Ex, nodeEccentricities[1].Ey, nodeEccentricities[1].Ez,
                                          nodeEccentricities[2].Ex, nodeEccentricities[2].Ey, nodeEccentricities[2].Ez};
            _xp = new double[] { nodeUnitLocalAxes[0].UniX, nodeUnitLocalAxes[0].UniY, nodeUnitLocalAxes[0].UniZ,
                                          nodeUnitLocalAxes[1].UniX, nodeUnitLocalAxes[1].UniY, nodeUnitLocalAxes[1].UniZ,
                                          nodeUnitLocalAxes[2].UniX, nodeUnitLocalAxes[2].UniY, nodeUnitLocalAxes[2].UniZ};
        }
        /// <summary>
        /// Returns two 9-entry arrays, one per integration point, or an empty list with error
        /// holding the nonzero code of the stage that failed.
        /// </summary>
        public List<double[]> ComputeIntegrationPointMatrices(out int error)
        {
            return WTransform(_xg, _ecc, _xp, out error);
        }

        //
        //     ----------------------------------------------
        //     %    MELVENIX-RP-C205 BEAM ELEMENT WTRANS SUBROUTINE
        //     ----------------------------------------------
        //
        //     THIS ROUTINE CALCULATES THE TRANSFORMATION MATRIX
        //     IN EACH INTEGRATIONPOINT.
        // 
        public List<double[]> WTransform(double[] xg, double[] ecc, double[] dp, out int error)
        {
            //--- Input
            //XG     -   GLOBAL NODAL COORDINATES
            //ECC    -   NODAL ECCENTRICITIES
            //DP     -   NODAL VECTORS PARALLEL TO WEB
            //
            //-- Output
            //WT     -   TRANSFORMATION MATRIX IN EACH INT. POINT
            //
            // Local variables and arrays
            //
            double[] det = new double[2];
            // det receives the two Gauss weights from Btsshl, and bv receives the two Jacobian
            // lengths from Btsshg.
            double[] bv = new double[2];
            // Each holds 2 rows (derivative, value) by 3 nodes by 2 points, which gives 12
            // entries.
            double[] shl = new double[12];
            double[] shg = new double[12];
            // Receives Btsshg's per-point axis triads: 9 entries per point, axis index fastest,
            // then component.
            double[] xl = new double[18];
            // Receives Btccs's interpolated triads, 9 entries per point at offset i + point*9.
            double[] xs = new double[18];
            // One 3×3 triad per node, 27 entries, filled by Btsstr as Idx13(axis, component, node,
            // 3, 3).
            double[] tr = new double[27];
            // Serves as the node-position buffer: Btsshg writes coordinate plus eccentricity into
            // it and Btsstr reads it back, so those two calls must keep this order.
            double[] w = new double[9];

            error = 0;
            //
            //
            //- calculate shl(ds/d-varible) and w(weights)
            Btsshl(shl, det, 2, 3);
            //
            //- calculate det(determ), shg ,bv for each integrationpoint  
            Btsshg(xg, ecc, dp, shl, w, shg, xl, bv, 3, 2, out error);
            // Btsshg stops at the first degenerate point, and returning here keeps Btsstr and
            // Btccs from running on partly filled arrays.
            if (error != 0)
            {
                return new List<double[]>();
            }
            //
            //- calculate node transformation matrix for shell
            Btsstr(w, dp, tr, 3, out error);
            // Btsstr reports -1 to -3 for a zero nodal tangent and node-dependent codes from -4
            // down to -17 for a vanishing cross product.
            if (error != 0)
            {
                return new List<double[]>();
            }
            //- calculate generalized transformation matrix
            Btccs(tr, shg, xs, 2, 3, 9, 2);
            //
            List<double[]> temp = new List<double[]>();
            // Idx12(r, 1, 9) is r-1, so rows 1, 4, 7 are axis 1's x, y, z, rows 2, 5, 8 are axis
            // 2's and rows 3, 6, 9 are axis 3's; each array lists the triad axis by axis.
            temp.Add(new double[] { xs[Idx12(1,1,9)],xs[Idx12(4,1,9)],xs[Idx12(7,1,9)],xs[Idx12(2,1,9)],
                            xs[Idx12(5,1,9)],xs[Idx12(8,1,9)],xs[Idx12(3,1,9)],xs[Idx12(6,1,9)],xs[Idx12(9,1,9)] });
            // Same reordering for the second integration point, whose entries start at offset 9.
            temp.Add(new double[] {xs[Idx12(1,2,9)],xs[Idx12(4,2,9)],xs[Idx12(7,2,9)],xs[Idx12(2,2,9)],
                            xs[Idx12(5,2,9)],xs[Idx12(8,2,9)],xs[Idx12(3,2,9)],xs[Idx12(6,2,9)],xs[Idx12(9,2,9)] });
            return temp;
        }
        //     ---------------------------------------------
        //     %    MELVENIX-RP-C205 BEAM ELEMENT SHL SUBROUTINE
        //     ---------------------------------------------
        //
        //     THIS ROUTINE CALCULATES THE SHAPE FUNCTIONS
        //     IN THE INTEGRATION POINTS.
        //
        public void Btsshl(double[] shl, double[] w, int NINT, int NEN = 3)
        {
            //--- Input
            //
            //NINT   -   NUMBER OF INTEGRATION POINTS
            //--- Output
            //SHL()   -   VALUE OF SHAPE FUNCTIONS IN INTEGRATION POINT
            //W()     -   WEIGHTS

            //--- Local variables and arrays
            double[] a = new double[3];

            // Holds the sign of each point's natural coordinate, scaled by sq in the loop: two
            // points sit at ∓1/√3, and three points at -√0.6, +√0.6 and 0, with the centre last to
            // match the weight order.
            a[Idx11(1)] = -ONE;
            a[Idx11(2)] = +ONE;
            a[Idx11(3)] = ZERO;
            //
            //
            double sq = 0;
            // Any NINT other than 2 or 3 takes the one-point rule: weight 2 and sq stays 0, so the
            // single point is at s = 0. NINT above 3 reads past the 3-entry a and throws
            // IndexOutOfRangeException.
            switch (NINT)
            {
                default:
                    w[Idx11(1)] = 2;
                    break;
                case 2:
                    w[Idx11(1)] = 1;
                    w[Idx11(2)] = 1;
                    sq = 1 / Math.Sqrt(3);
                    break;
                case 3:
                    // Gauss-Legendre weights in the same order as the points; they sum to 2, the
                    // length of the interval [-1, 1].
                    w[Idx11(1)] = 5.0 / 9;
                    w[Idx11(2)] = 5.0 / 9;
                    w[Idx11(3)] = 8.0 / 9;
                    sq = Math.Sqrt(0.6);
                    break;
            }
            //- loop over integrationpoints
            for (int k = 0; k < NINT; k++)
            {
                // sn is the point's natural coordinate s; shl is laid out as Idx13(row, node,
                // point, 2, NEN), with row 1 for derivatives and row 2 for values.
                double sn = sq * a[k];  // ARRAY SIZE = NINT
                                        //
                                        // DERIVATIVES OF SHAPE FUNCTIONS 
                                        //
                                        //SHL( [1-3] , 1 , [1-NINT] ) = d(N1)/ds , d(N2)/ds , d(N3)/ds
                                        // 
                shl[Idx13(1, 1, k + 1, 2, NEN)] = -HALF + sn;  //   d(N1)/ds
                // These are the quadratic Lagrange derivatives s-½, -2s, s+½, with node 1 at s =
                // -1, node 2 at s = 0 and node 3 at s = +1; they sum to zero for every s.
                shl[Idx13(1, 2, k + 1, 2, NEN)] = -TWO * sn; //   d(N2)/ds
                shl[Idx13(1, 3, k + 1, 2, NEN)] = +HALF + sn; //   d(N3)/ds
                                                                  //
                                                                  // SHAPE FUNCTION VALUES  
                                                                  //
                                                                  //SHL( [1-3] , 2 , [1-NINT] ) = N1 , N2 , N3
                                                                  //
                shl[Idx13(2, 1, k + 1, 2, NEN)] = HALF * (1 - sn);
                // Starts from the linear end functions ½(1∓s) plus the bubble 1-s² for the middle
                // node.
                shl[Idx13(2, 2, k + 1, 2, NEN)] = 1 - Math.Pow(sn, 2);
                shl[Idx13(2, 3, k + 1, 2, NEN)] = HALF * (1 + sn);

                // Subtracting half the bubble from each end turns ½(1∓s) into s(s∓1)/2. Example at
                // s = -1/√3: N1 is 0.7887-0.3333 = 0.4553, N2 is 0.6667, N3 is 0.2113-0.3333 =
                // -0.1220, and they sum to 1.
                double tmp = -HALF * shl[Idx13(2, 2, k + 1, 2, NEN)];
                shl[Idx13(2, 1, k + 1, 2, NEN)] += tmp;
                shl[Idx13(2, 3, k + 1, 2, NEN)] += tmp;
            }
        }
        //
        //     ---------------------------------------------
        //     %    MELVENIX-RP-C205 BEAM ELEMENT SHG SUBROUTINE
        //     ---------------------------------------------
        //
        //     THIS ROUTINE CALCULATES THE DERIVATIVES OF THE 
        //     SHAPE FUNCTIONS IN RESPECT TO L/S COORDINATES
        //
        //     SHL ->    DSds dTds DnDs 
        //               1    2    3    distribution
        //               .    .    .    over this area
        //               .    .    .      N
        public static void Btsshg(double[] xg, double[] ecc, double[] dp, double[] shl, double[] xl, double[] shg, double[] xs,
            double[] det, int NEN, int NINT, out int IERR)
        {

            //
            //--- Input
            // XG   - GLOBAL COORDINATES OF NODES 1-9(April 4th 2019 NodeCount=3)
            // ECC  - ECCENTRICITES OF NODES 1-9
            // DP   - DIRECTION VECTORS
            //
            //--- INPUT DIMENSIONS 
            //  NEN  - NUMBER OF NODES 
            //  NINT - NUMBER OF INTEGRATION POINTS
            //
            //--- OUTPUT
            // IERR -> 0 OK
            //        -1 J-determinant negative
            //        -2 T2 = 0
            //        -3 T3 = 0
            //
            //--- OUTPUT DIMENSION<
            // XS -> TRANSFORMATION VARIABLES OVER J-DETERMINANT
            //
            // SHG -> Global derivatives of shape functions (Axials)
            // DET -> Norm2(j-determinants)
            //
            //--- LOCAL DIMENSIONS
            double[] temp = new double[3];
            // Loops over nodes and adds eccentricity to coordinate. Because it uses +=, xl must
            // enter zeroed, as a freshly allocated array is.
            IERR = 0;

            for (int igp = 0; igp < NEN; igp++) // (igp = 0, NEN - 1)
            {

                for (int i = 0; i < 3; ++i)
                {
                    xl[Idx02(i, igp, 3)] += (xg[Idx02(i, igp, 3)] + ecc[Idx02(i, igp, 3)]);
                }

            }
            // Each integration point gets its own Jacobian and triad, stored 9 entries apart in
            // xs.
            for (int l = 0; l < NINT; l++) //(l = 0, NINT - 1)
            {

                det[Idx01(l)] = ZERO;

                for (int j = 0; j < 3; j++)
                {
                    // Forms the tangent dx/ds as the sum over nodes of dN/ds times the shifted
                    // coordinate; det accumulates its squared length.
                    xs[Idx03(0, j, l, 3, 3)] = shl[Idx03(0, 0, l, 2, 3)] * xl[Idx02(j, 0, 3)] + shl[Idx03(0, 1, l, 2, 3)] * xl[Idx02(j, 1, 3)] + shl[Idx03(0, 2, l, 2, 3)] * xl[Idx02(j, 2, 3)];
                    det[Idx01(l)] += Math.Pow(xs[Idx03(0, j, l, 3, 3)], 2);
                }

                // Coincident shifted nodes give a zero tangent, because the derivatives sum to
                // zero, and the method returns -1 with later points unset.
                if (det[Idx01(l)] <= ZERO)
                {
                    IERR = -1;
                    return;
                }
                // det becomes |dx/ds|, the beam length per unit of s at this point.
                det[Idx01(l)] = Math.Sqrt(det[Idx01(l)]);

                for (int m = 0; m < NEN; m++)
                {

                    // Dividing by det turns d/ds into a derivative per unit arc length; row 1
                    // keeps the plain shape-function values.
                    shg[Idx03(0, m, l, 2, 3)] = shl[Idx03(0, m, l, 2, 3)] / det[Idx01(l)];
                    shg[Idx03(1, m, l, 2, 3)] = shl[Idx03(1, m, l, 2, 3)];
                }

                for (int i = 0; i < 3; i++)
                {
                    // Normalizes the tangent to unit length, and temp receives the direction
                    // vector interpolated with the shape-function values.
                    xs[Idx03(0, i, l, 3, 3)] = xs[Idx03(0, i, l, 3, 3)] / det[Idx01(l)];
                    temp[Idx01(i)] = shl[Idx03(1, 0, l, 2, 3)] * dp[Idx02(i, 0, 3)] + shl[Idx03(1, 1, l, 2, 3)] * dp[Idx02(i, 1, 3)] + shl[Idx03(1, 2, l, 2, 3)] * dp[Idx02(i, 2, 3)];
                }

                // The second axis is temp × e1, so it is perpendicular to both the tangent and the
                // interpolated direction vector.
                xs[Idx13(2, 1, l + 1, 3, 3)] = xs[Idx13(1, 3, l + 1, 3, 3)] * temp[Idx11(2)] - xs[Idx13(1, 2, l + 1, 3, 3)] * temp[Idx11(3)];
                xs[Idx13(2, 2, l + 1, 3, 3)] = xs[Idx13(1, 1, l + 1, 3, 3)] * temp[Idx11(3)] - xs[Idx13(1, 3, l + 1, 3, 3)] * temp[Idx11(1)];
                xs[Idx13(2, 3, l + 1, 3, 3)] = xs[Idx13(1, 2, l + 1, 3, 3)] * temp[Idx11(1)] - xs[Idx13(1, 1, l + 1, 3, 3)] * temp[Idx11(2)];
                double sx = Math.Sqrt(Math.Pow(xs[Idx13(2, 1, l + 1, 3, 3)], 2) + Math.Pow(xs[Idx13(2, 2, l + 1, 3, 3)], 2) + Math.Pow(xs[Idx13(2, 3, l + 1, 3, 3)], 2));

                // sx is 0 when the interpolated direction vector is zero or parallel to the
                // tangent, and the method returns -2.
                if (sx <= ZERO)
                {
                    IERR = -2;
                    return;
                }
                xs[Idx13(2, 1, l + 1, 3, 3)] = xs[Idx13(2, 1, l + 1, 3, 3)] / sx;
                xs[Idx13(2, 2, l + 1, 3, 3)] = xs[Idx13(2, 2, l + 1, 3, 3)] / sx;
                xs[Idx13(2, 3, l + 1, 3, 3)] = xs[Idx13(2, 3, l + 1, 3, 3)] / sx;

                // The third axis is e1 × e2, which completes a right-handed triad; normalizing
                // removes rounding drift.
                xs[Idx13(3, 1, l + 1, 3, 3)] = xs[Idx13(1, 2, l + 1, 3, 3)] * xs[Idx13(2, 3, l + 1, 3, 3)] - xs[Idx13(1, 3, l + 1, 3, 3)] * xs[Idx13(2, 2, l + 1, 3, 3)];
                xs[Idx13(3, 2, l + 1, 3, 3)] = xs[Idx13(1, 3, l + 1, 3, 3)] * xs[Idx13(2, 1, l + 1, 3, 3)] - xs[Idx13(1, 1, l + 1, 3, 3)] * xs[Idx13(2, 3, l + 1, 3, 3)];
                xs[Idx13(3, 3, l + 1, 3, 3)] = xs[Idx13(1, 1, l + 1, 3, 3)] * xs[Idx13(2, 2, l + 1, 3, 3)] - xs[Idx13(1, 2, l + 1, 3, 3)] * xs[Idx13(2, 1, l + 1, 3, 3)];
                double sxx = Math.Sqrt(Math.Pow(xs[Idx13(3, 1, l + 1, 3, 3)], 2) + Math.Pow(xs[Idx13(3, 2, l + 1, 3, 3)], 2) + Math.Pow(xs[Idx13(3, 3, l + 1, 3, 3)], 2));

                if (sxx <= ZERO)
                {
                    IERR = -3;
                    return;
                }

                xs[Idx13(3, 1, l + 1, 3, 3)] = xs[Idx13(3, 1, l + 1, 3, 3)] / sxx;
                xs[Idx13(3, 2, l + 1, 3, 3)] = xs[Idx13(3, 2, l + 1, 3, 3)] / sxx;
                xs[Idx13(3, 3, l + 1, 3, 3)] = xs[Idx13(3, 3, l + 1, 3, 3)] / sxx;
            }
        }
        //     ---------------------------------------------
        //     %    MELVENIX-RP-C205 BEAM ELEMENT STR SUBROUTINE
        //     ---------------------------------------------
        //
        //     THIS ROUTINE CALCULATES THE NODAL TRANSFORMATION 
        //     MATRIX 
        //
        public static void Btsstr(
            double[] xl, double[] dp, double[] tr, int NEN, out int IERR)
        {
            //--- input
            //
            //XL      -   NODAL COORDINATES
            // DP     -   NODAL DIRECTION VECTORS 
            //
            //-- input dimensions 
            //// NX     -   NUMBER OF COORDINAT POINTS (3)
            //NY     -   NUMBER OF NODES (9) 
            //
            //--- output
            //TR     -   TRANSFORMATION MATRIX IN NODES
            //IERR   -   ERROR CODE, 0(ok) , <0 for not-ok!
            //
            double P, Q, S, R;
            IERR = 0;
            // The weights -3/2, 2, -1/2 are dN1/ds, dN2/ds, dN3/ds at s = -1, so P, Q, S form the
            // tangent at node 1, reading xl as Idx12(component, node, 3).
            P = -FRAC32 * xl[Idx12(1, 1, 3)] - HALF * xl[Idx12(1, 3, 3)] + TWO * xl[Idx12(1, 2, 3) ];

            Q = -FRAC32 * xl[Idx12(2, 1, 3)] - HALF * xl[Idx12(2, 3, 3)] + TWO * xl[Idx12(2, 2, 3) ];
            //
            //- Calculate vector to transform to from first node
            //
            S = -FRAC32 * xl[Idx12(3, 1, 3)] - HALF * xl[Idx12(3, 3, 3)] + TWO * xl[Idx12(3, 2, 3) ];
            //
            double th = Math.Sqrt(Math.Pow(P, 2) + Math.Pow(Q, 2) + Math.Pow(S, 2));
            //
            if (th <= ZERO)
            {
                // Every later stage is nested in this else, so only the first degenerate tangent
                // is reported and tr is left partly filled.
                IERR = -1;
            }
            else
            {
                tr[Idx13(1, 1, 1, 3, 3)] = P / th;
                tr[Idx13(1, 2, 1, 3, 3)] = Q / th;
                tr[Idx13(1, 3, 1, 3, 3)] = S / th;
            // At s = 0 the weights are -1/2, 0, 1/2, so the tangent at node 2 is half the chord
            // from node 1 to node 3 and does not depend on node 2's position.
            P = -HALF * xl[Idx12(1, 1, 3)] + HALF * xl[Idx12(1, 3, 3)];
            Q = -HALF * xl[Idx12(2, 1, 3)] + HALF * xl[Idx12(2, 3, 3)];
            S = -HALF * xl[Idx12(3, 1, 3)] + HALF * xl[Idx12(3, 3, 3)];

            th = Math.Sqrt(Math.Pow(P, 2) + Math.Pow(Q, 2) + Math.Pow(S, 2));

            if (th <= ZERO)
            {
                IERR = -2;
            }
            else
            {
                tr[Idx13(1, 1, 2, 3, 3)] = P / th;
                tr[Idx13(1, 2, 2, 3, 3)] = Q / th;
                tr[Idx13(1, 3, 2, 3, 3)] = S / th;

                // At s = +1 the weights are 1/2, -2, 3/2, giving the tangent at node 3.
                P = HALF * xl[Idx12(1, 1, 3)] + FRAC32 * xl[Idx12(1, 3, 3)] - TWO * xl[Idx12(1, 2, 3) ];
                Q = HALF * xl[Idx12(2, 1, 3)] + FRAC32 * xl[Idx12(2, 3, 3)] - TWO * xl[Idx12(2, 2, 3) ];
                S = HALF * xl[Idx12(3, 1, 3)] + FRAC32 * xl[Idx12(3, 3, 3)] - TWO * xl[Idx12(3, 2, 3) ];

                th = Math.Sqrt(Math.Pow(P, 2) + Math.Pow(Q, 2) + Math.Pow(S, 2));

                if (th <= ZERO)
                {
                    IERR = -3;
                }
                else
                {
                    //
                    tr[Idx13(1, 1, 3, 3, 3)] = P / th;
                    tr[Idx13(1, 2, 3, 3, 3)] = Q / th;
                    tr[Idx13(1, 3, 3, 3, 3)] = S / th;
                    //
                    //- Calculate coordinate system transformations
                    //
                    for (int k = 0; k < NEN; ++k)
                    {

                        // For each node, the second axis is dp × tangent, the same cross-product
                        // order Btsshg uses.
                        P = tr[Idx13(1, 3, k + 1, 3, 3)] * dp[Idx12(2, k + 1, 3)] - tr[Idx13(1, 2, k + 1, 3, 3)] * dp[Idx12(3, k + 1, 3)];
                        Q = tr[Idx13(1, 1, k + 1, 3, 3)] * dp[Idx12(3, k + 1, 3)] - tr[Idx13(1, 3, k + 1, 3, 3)] * dp[Idx12(1, k + 1, 3)];
                        S = tr[Idx13(1, 2, k + 1, 3, 3)] * dp[Idx12(1, k + 1, 3)] - tr[Idx13(1, 1, k + 1, 3, 3)] * dp[Idx12(2, k + 1, 3)];
                        th = Math.Sqrt(Math.Pow(P, 2) + Math.Pow(Q, 2) + Math.Pow(S, 2));
                        if (th <= ZERO)
                        {
                                // The code depends on the node: k = 0, 1, 2 give -4, -9, -14.
                                IERR = -k - 4 * (k + 1);
                            return;
                        }
                        tr[Idx13(2, 1, k + 1, 3, 3)] = P / th;
                        tr[Idx13(2, 2, k + 1, 3, 3)] = Q / th;
                        tr[Idx13(2, 3, k + 1, 3, 3)] = S / th;

                        // The third axis is tangent × second axis, which completes the nodal
                        // triad.
                        P = tr[Idx13(1, 2, k + 1, 3, 3)] * tr[Idx13(2, 3, k + 1, 3, 3)] - tr[Idx13(1, 3, k + 1, 3, 3)] * tr[Idx13(2, 2, k + 1, 3, 3)];
                        Q = tr[Idx13(1, 3, k + 1, 3, 3)] * tr[Idx13(2, 1, k + 1, 3, 3)] - tr[Idx13(1, 1, k + 1, 3, 3)] * tr[Idx13(2, 3, k + 1, 3, 3)];
                        S = tr[Idx13(1, 1, k + 1, 3, 3)] * tr[Idx13(2, 2, k + 1, 3, 3)] - tr[Idx13(1, 2, k + 1, 3, 3)] * tr[Idx13(2, 1, k + 1, 3, 3)];
                        th = Math.Sqrt(Math.Pow(P, 2) + Math.Pow(Q, 2) + Math.Pow(S, 2));

                        if (th <= ZERO)
                        {
                                // k = 0, 1, 2 give -5, -11, -17.
                                IERR = -k - 5 * (k + 1);
                            return;
                        }
                        tr[Idx13(3, 1, k + 1, 3, 3)] = P / th;
                        tr[Idx13(3, 2, k + 1, 3, 3)] = Q / th;
                        tr[Idx13(3, 3, k + 1, 3, 3)] = S / th;
                    }
                    return;
                 }
                return;
            }
            return;
            }
      
        }
        //
        //     --------------------------------------------
        //     %    MELVENIX-RP-C205 BEAM ELEMENT CCS SUBROUTINE
        //     --------------------------------------------
        //
        //     THIS ROUTINE CALCULATES THE GENERALIZED TRANSFORMATION
        //     MATRIX  WT AND ADD THEM TO WT MATRIX
        //
        public static void Btccs(double[] tr, double[] shg, double[] xint, int NINT, int NEN, int NX, int NROWSH)
        {

            //--- input
            //
            //TR      -   NODE TRANSFORMATION MATRIX
            //SHG     -   SHAPE FUNCTION DERIVATES OVER J-DETERMINANT
            //
            //--- input dimensions 
            //NINT   - number of integration points
            //NEN    - number of degrees of freedom 
            //NX     - number of coordinates
            //NROWSH - number of rows in SHG 
            //--- output
            //WT  - generalized transformation matrix

            for (int j = 0; j < NINT; j++)
            {
                // Viewed with NX = 9, Idx12(i+1, n, 9) equals Idx13(a, c, n, 3, 3) with i = (a-1)
                // + (c-1)*3, so each of the nine triad entries is blended on its own.
                for (int i = 0; i < NX; i++)
                {
                    // Weights come from row NROWSH of shg; with NROWSH = 2 that row holds the
                    // shape-function values, so nodal triads are interpolated to the point and
                    // stored at i + point*NX.
                    xint[Idx02(i, j, NX)] =
                          shg[Idx13(NROWSH, 1, j + 1, NROWSH, NEN)] * tr[Idx12(i + 1, 1, NX)]
                        + shg[Idx13(NROWSH, 2, j + 1, NROWSH, NEN)] * tr[Idx12(i + 1, 2, NX)]
                        + shg[Idx13(NROWSH, 3, j + 1, NROWSH, NEN)] * tr[Idx12(i + 1, 3, NX)];
                }
            }
        }

        /// <summary>
        /// Converts a 1-based index to 0-based.
        /// </summary>
        private static int Idx11(int i)
        {
            return i-1;
        }
        /// <summary>
        /// Leaves a 0-based index unchanged.
        /// </summary>
        private static int Idx01(int i)
        {
            return i; //-0
        }
        /// <summary>
        /// 1-based column-major 2-D index: Idx12(2, 3, 3) = 1 + 6 = 7.
        /// </summary>
        private static int Idx12(int i, int j, int N)
        {
            return (i-1) + (j - 1) * N;
        }
        /// <summary>
        /// 0-based column-major 2-D index: Idx02(1, 2, 3) = 1 + 6 = 7.
        /// </summary>
        private static int Idx02(int i, int j, int N)
        {
            return i  + j * N; //-0,1,2
        }
        /// <summary>
        /// 1-based column-major 3-D index: Idx13(2, 3, 2, 3, 3) = 1 + 6 + 9 = 16.
        /// </summary>
        private static int Idx13(int i, int j, int k, int Ni, int Nj)
        {
            return (i - 1) + (j - 1) * Ni + (k - 1) * Ni * Nj;
        }
        /// <summary>
        /// 0-based 3-D form: Idx03(0, j, l, 3, 3) = j + 9l, which is axis 1's component j at point
        /// l.
        /// </summary>
        private static int Idx03(int i, int j, int k, int Ni, int Nj)
        {
            return (i - 0) + (j - 0) * Ni + (k - 0) * Ni * Nj; //i,j,k=0,1,2
        }
    }
}
