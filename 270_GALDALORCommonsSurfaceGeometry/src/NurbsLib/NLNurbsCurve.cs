/*
 * Represents a NURBS curve with control points P, knot vector U and Degree, and evaluates, fits
 * and measures it. FindSpan finds the knot span that holds a parameter, and BasisFuns fills the
 * Degree+1 basis values that are nonzero there. GetPoint combines these two results with P.
 * GlobalInterp gives each data point a chord-length parameter and builds knots by averaging. It
 * then fills a collocation matrix row by row with FindSpan and BasisFuns and solves it with
 * MatrixMat.Solve to get the control points. GlobalInterpH does the same with parameters and knots
 * supplied by the caller. Length integrates the norm of the derivative span by span through
 * IntCcq, passing the curve and the span to LengthFunc in a NursCurveItegralData.
 */
using System;
using GALDALOR.Commons.Plugin.Service;
using System.Reflection;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib {
    [Serializable]
    public class NLNurbsCurve {
        /// <summary>
        /// Number of coordinates per point that GlobalInterp reads through Data and writes back
        /// through SetData. GlobalInterpH uses D+1 of them.
        /// </summary>
        private static int D = 3;
        /// <summary>
        /// Resize keeps U exactly Degree+1 entries longer than P, and Reset checks the same rule.
        /// </summary>
        public VectorPoint4D P = new VectorPoint4D();
        public VectorDouble U = new VectorDouble();

        public int Degree;

        /// <summary>
        /// Sizes P to n and U to n+Deg+1; for example, 5 points of degree 3 get 9 knots.
        /// </summary>
        private void Resize(int n, int Deg) {
            Degree = Deg;
            P.Resize(n);

            U.Resize(n + Deg + 1);
        }

        /// <summary>
        /// Returns s with U[s] &lt;= u &lt; U[s+1], clamped to the range Degree..n-1, where n is
        /// the number of control points. For example, with knots {0,0,0,0,0.5,1,1,1,1} and u=0.7,
        /// mid starts at 3, where u &gt;= U[4]=0.5, so low becomes 3 and mid becomes 4, where 0.5
        /// &lt;= 0.7 &lt; 1, so 4 is returned.
        /// </summary>
        public int FindSpan(double u)
        {
        
	        // special case try the highest span first
	        if (u >= U.Vector[P.Vector.Length]) {
                // A u at or past U[n] is placed in the last span, so the curve end can be
                // evaluated even though that span is half-open.
                return P.Vector.Length - 1;
            }

	        // but do not try the lowest
	        if (u <= U.Vector[Degree])
	        {
		        return Degree;
	        }

	        int low = 0;
	        int high = P.Vector.Length + 1;
	        int mid = (low + high)/2;
	        while(u < U.Vector[mid] || u >= U.Vector[mid + 1])
	        {
		        if (u < U.Vector[mid]) {
                    high = mid;
                } else {
                    low = mid;
                }
		        mid = (low + high)/2;
	        }

	        return mid;
        }


        /// <summary>
        /// Computes the single basis function N(i,p) at u, using Degree when p is below 1. It
        /// returns 1 for the first and last function at the ends of the knot vector, and 0 outside
        /// the support [U[i], U[i+p+1]).
        /// </summary>
        public double BasisFun(double u, int i, int p)
        {
        	
	        if(p < 1) {
                p = Degree;
            }

	        // U.Vector.Length - p - 2 is the index of the last basis function of degree p.
	        if(i == 0 && u == U.Vector[0] || i == U.Vector.Length - p - 2 && u == U.Vector[U.Vector.Length - 1])
	        {
		        return 1;
	        }

	        if(u < U.Vector[i] || u >= U.Vector[i + p + 1])
	        {
		        return 0;
	        }

	        double saved, Uleft, Uright, temp;
	        double[] ndu = new double[p + 1];
	        
            int j = p;
        	// Sets up the degree-0 functions N(i+j,0) over the p+1 spans of the support: 1 in the
        	// span that holds u, otherwise 0.
        	while(j >= 0)
	        { 
                if(u >= U.Vector[i+j] && u < U.Vector[i+j+1])
		        {
			        ndu[j] =1;
		        }
		        else
		        {
			        ndu[j] =0;

                }
                --j;
	        }

	        // Each pass k overwrites ndu[j] with N(i+j,k). Zero entries skip the division, so
	        // repeated knots that give zero-length spans do not divide by zero. After pass p only
	        // ndu[0] is needed.
	        for(int k=1;k <= p; k++)
	        {
		        if( ndu[0] == 0)
		        {
			        saved = 0;
		        }
		        else
		        {
			        saved = ((u - U.Vector[i]) *ndu[0]) / (U.Vector[i + k] - U.Vector[i]);
		        }

                j=0;
		        while( j < p - k + 1)
		        {
			        Uleft = U.Vector[i+j+1] ;
			        Uright = U.Vector[i+j+k+1];

                    if(ndu[j + 1] == 0)
			        {
				        ndu[j] = saved;
				        saved = 0;
			        }
			        else
			        {
				        temp = ndu [j+1] / (Uright-Uleft);
				        ndu [j] = saved + (Uright-u) * temp;
				        saved = (u -Uleft) * temp;
			        }
                    ++j;
		        }
	        }

	        return ndu[0];
        }




        /// <summary>
        /// Fills N with the Degree+1 basis values N(i-Degree..i) at u; i must come from FindSpan.
        /// For example, with Degree 1, U[i]=0, U[i+1]=1 and u=0.25: left=0.25 and right=0.75, so
        /// temp=1, N[0]=0.75 and N[1]=0.25.
        /// </summary>
        public void BasisFuns(double u, int i, VectorDouble N) {
            double[] left = new double[Degree + 1];
            double[] right = new double[Degree + 1];

    	    // N is resized here, so callers may pass an empty vector.
    	    N.Resize(Degree + 1);
	        N.Vector[0]=1;

            for (int j = 1; j <= Degree; j++) {
                double saved, temp;
		        left[j] =u - U.Vector[i+1 - j];
		        right[j] =U.Vector[i+j] -u;
		        saved=0;
		        for(int r=0;r<j;r++)
		        {
			        temp=N.Vector[r]/(right[r+1]+left[j-r]);
			        N.Vector[r]=saved+right[r+1]*temp;
			        saved=left[j-r]*temp;
		        }
		        N.Vector[j]=saved;
	        }
        }

        /// <summary>
        /// Gives each point a parameter proportional to its running chord length, with the first at
        /// 0 and the last at 1, and returns the total length. Points at 0, 1 and 3 on a line give
        /// {0, 1/3, 1}. If all points coincide, the total is 0 and the interior parameters become
        /// NaN.
        /// </summary>
        private double ChordLengthParamH(VectorPoint4D Q, VectorDouble ub) {
            int k;  // loop variables
            double cds = 0;

            ub.Resize(Q.Vector.Length);

            // Determine total cord length
            ub.Vector[0] = 0;
            for (k = 1; k < ub.Vector.Length; k++) {
                cds += (Q.Vector[k] - Q.Vector[k - 1]).Norm();
            }

            // Normalize chord length
            for (k = 1; k < ub.Vector.Length - 1; k++) {
                ub.Vector[k] = ub.Vector[k - 1] + (Q.Vector[k] - Q.Vector[k - 1]).Norm() / cds;
            }

            // reset last parameter
            ub.Vector[ub.Vector.Length - 1] = 1.0;
            return cds;
        }

        /// <summary>
        /// Builds a clamped knot vector with uk.Length+deg+1 entries: deg+1 zeros, deg+1 ones, and
        /// each interior knot equal to the mean of deg consecutive parameters. For example,
        /// uk={0,1/3,2/3,1} with deg 2 gives {0,0,0,0.5,1,1,1}.
        /// </summary>
        private void KnotAveraging(VectorDouble uk, int deg, VectorDouble U) {
            U.Resize(uk.Vector.Length + deg + 1);

            // ----j-------j1-----------j2-----j3---------j4----j5
            //     |k1       |k2          |k3      |k4       |k5
            // ----u0-------u1--------------------------ur---ur1------------
            //        d=3
            for (int j = 1; j < uk.Vector.Length - deg; j++) {
                U.Vector[j + deg] = 0;
                for (int i = j; i < j + deg; i++) {
                    U.Vector[j + deg] += uk.Vector[i]; // 3.82, page 168
                }
                U.Vector[j + deg] /= deg;
            }

            // fill head
            for (int i = 0; i <= deg; i++) {
                U.Vector[i] = 0;
            }

            // fill tail
            for (int i = U.Vector.Length - deg - 1; i < U.Vector.Length; i++) {
                U.Vector[i] = 1;
            }
        }

        /// <summary>
        /// Needs 0 &lt; d &lt; point count. There are as many control points as data points. Rows 0
        /// and n-1 of A are identity rows, so the curve passes through the first and last point.
        /// </summary>
        private void GlobalInterp(VectorPoint4D Q, VectorDouble ub, int d) {
            if (d <= 0) throw new Exception("NurbsLib Error: NurbsCurve.GlobalInterp - The degree specified is equal or smaller than 0");
            if (d >= Q.Vector.Length) throw new Exception("NurbsLib Error: NurbsCurve.GlobalInterp - The degree specified is greater then Q.n()+1");

            Resize(Q.Vector.Length, d);

            int i, j;              // control flow, loop variables
            MatrixDouble A = new MatrixDouble(Q.Vector.Length, Q.Vector.Length); // coefficient matrix
                                                                                 // knot averaging
            KnotAveraging(ub, d, U);
            // The logging of knots, matrix, right-hand side and solution is for tracing only and
            // does not change the result.
            LogService.Debug("KnotAveraging", MethodBase.GetCurrentMethod().ToString());
            LogService.Debug("U", MethodBase.GetCurrentMethod().ToString());
            foreach (var knownValue in U.Vector) {
                LogService.Debug(knownValue.ToString(), MethodBase.GetCurrentMethod().ToString());
            }

            // create collocation matrix
            VectorDouble temp = new VectorDouble(d + 1);
            // Interior rows only. Each row holds the d+1 basis values at columns span-d..span, so
            // A is banded.
            for (i = 1; i < Q.Vector.Length - 1; i++) {
                int span = FindSpan(ub.Vector[i]);
                BasisFuns(ub.Vector[i], span, temp);
                for (j = 0; j <= d; j++) {
                    A[i, span - d + j] = temp.Vector[j];
                }
            }

            A[0, 0] = 1.0;
            A[Q.Vector.Length - 1, Q.Vector.Length - 1] = 1.0;

            // allocate right hand side
            MatrixDouble R = new MatrixDouble(Q.Vector.Length, D);

            // solutions
            MatrixDouble x;

            // calculate right hand        
            for (i = 0; i < Q.Vector.Length; i++) {
                Point4D q = Q.Vector[i];
                for (j = 0; j < D; j++) {
                    R[i, j] = q.Data(j);
                }
            }

            // solve linear system to get n+1 control points
            LogService.Debug("Before solve", MethodBase.GetCurrentMethod().ToString());
            LogService.Debug("A", MethodBase.GetCurrentMethod().ToString());
            for (int i1 = 0; i1 < A.CountRows; i1++) {
                StringBuilder sb = new StringBuilder();
                for (int j1 = 0; j1 < A.CountColumns; j1++) {
                    sb.Append(A[i1, j1] + ", ");
                }
                LogService.Debug(sb.ToString(), MethodBase.GetCurrentMethod().ToString());
            }
            LogService.Debug("qq", MethodBase.GetCurrentMethod().ToString());
            for (int i1 = 0; i1 < R.CountRows; i1++) {
                StringBuilder sb = new StringBuilder();
                for (int j1 = 0; j1 < R.CountColumns; j1++) {
                    sb.Append(R[i1, j1] + ", ");
                }
                LogService.Debug(sb.ToString(), MethodBase.GetCurrentMethod().ToString());

            }
            // Solves all D coordinate columns in one call; x gets one row per control point.
            MatrixMat.Solve(A, R, out x);

            LogService.Debug("xx", MethodBase.GetCurrentMethod().ToString());
            for (int i1 = 0; i1 < x.CountRows; i1++) {
                StringBuilder sb = new StringBuilder();
                for (int j1 = 0; j1 < x.CountColumns; j1++) {
                    sb.Append(x[i1,j1] + ", ");
                }
                LogService.Debug(sb.ToString(), MethodBase.GetCurrentMethod().ToString());
            }

            // copy to the internal structure
            for (i = 0; i < x.CountRows; i++) {
                for (j = 0; j < D; j++) {
                    P.Vector[i].SetData(j, x[i, j]);
                }

                // A weight of 1 makes the fitted curve nonrational.
                P.Vector[i].w = 1;
            }
        }

        /// <summary>
        /// Chord-length parameters are logged and also written to the console before fitting.
        /// </summary>
        public void GlobalInterp(VectorPoint4D Q, int d) {
            VectorDouble ub = new VectorDouble();
            ChordLengthParamH(Q, ub);

            foreach (var knownValue in ub.Vector) {
                LogService.Debug(knownValue.ToString(), MethodBase.GetCurrentMethod().ToString());
                Console.WriteLine(knownValue);
            }

            GlobalInterp(Q, ub, d);
        }

        /// <summary>
        /// Takes the data parameters ub and the knot vector Uc from the caller, which lets the
        /// surface fit share them across columns. Unlike GlobalInterp, it solves D+1 coordinates,
        /// so the weight component is interpolated too, and it does not check d.
        /// </summary>
        public void GlobalInterpH(VectorPoint4D Q, VectorDouble ub, VectorDouble Uc, int d) {
            Resize(Q.Vector.Length, d);

            int i, j;              // control flow, loop variables
            MatrixDouble A = new MatrixDouble(Q.Vector.Length, Q.Vector.Length); // coefficient matrix

            // knot averaging
            if (Uc.Vector.Length != U.Vector.Length) {
                // Uc must have exactly point count + d + 1 entries.
                throw new Exception("NurbsLib Error: NurbsCurve - Uc.n != U.n");
            }
            U = Uc;

            // create collocation matrix
            VectorDouble temp = new VectorDouble(d + 1);
            for (i = 1; i < Q.Vector.Length - 1; i++) {
                int span = FindSpan(ub.Vector[i]);
                BasisFuns(ub.Vector[i], span, temp);
                for (j = 0; j <= d; j++) {
                    A[i, span - d + j] = temp.Vector[j];
                }
            }

            A[0, 0] = 1.0;
            A[Q.Vector.Length - 1, Q.Vector.Length - 1] = 1.0;

            // allocate right hand side

            MatrixDouble R = new MatrixDouble(Q.Vector.Length, D + 1);
            MatrixDouble x;

            // calculate right hand
            for (i = 0; i < Q.Vector.Length; i++) {
                for (j = 0; j < D + 1; j++) {
                    R[i, j] = Q.Vector[i].Data(j);
                }
            }

            // solve linear system to get n+1 control points
            MatrixMat.Solve(A, R, out x);

            // copy to the internal structure
            for (i = 0; i < x.CountRows; i++) {
                for (j = 0; j < D + 1; j++) {
                    P.Vector[i].SetData(j, x[i, j]);
                }
            }
        }

        /// <summary>
        /// The number of control points must equal the knot count minus DegreeP minus 1. Degree is
        /// assigned before the check, so it stays changed when the exception is thrown.
        /// </summary>
        public void Reset(VectorPoint4D P1, VectorDouble U1, int DegreeP) {
            int np = P1.Vector.Length;
            int nU = U1.Vector.Length;

            Degree = DegreeP;
            if (np != nU - Degree - 1) throw new Exception(
                         "NurbLib Error: NurbsCurve.Reset - Invalid input size for the control points and the knot vector when reseting a Nurbs Curve");

            P.Resize(P1.Vector.Length);

            U.Resize(U1.Vector.Length);

            P = P1;
            U = U1;
        }



        /// <summary>
        /// Sums the Degree+1 control points P[s-Degree..s] weighted by the basis values. No
        /// division by w is shown here.
        /// </summary>
        public Point4D GetPoint(double u) {

            VectorDouble F = new VectorDouble();

            // find position in knot vector
            int s = FindSpan(u);

            // evaluate basis functions
            BasisFuns(u, s, F);

            // calculate value of curve point
            Point4D c = new Point4D();
            for (int i = Degree; i >= 0; i--) {
                c += F.Vector[i] * P.Vector[s - Degree + i];
            }

            return c;
        }

        /// <summary>
        /// Adds up the integral of LengthF over each span [U[i], U[i+1]) for i from Degree to n-1,
        /// with tolerance eps and a table t of n entries set up by Intccini. Zero-length spans from
        /// repeated knots are skipped. The error estimate is discarded.
        /// </summary>
        public double Length(double eps, int n) {
            double length = 0;
            double error;

            VectorDouble t = new VectorDouble();

            t.Resize(n);

            IntCcq.Intccini(t);

            // The same data object is reused for every span, and its span field is updated before
            // each intcc call.
            NursCurveItegralData data = new NursCurveItegralData();
            data.curve = this;

            IntegralFunction f = LengthFunc;

            for (int i = Degree; i < P.Vector.Length; i++) {
                if (U.Vector[i] >= U.Vector[i + 1]) continue;

                data.span = i;

                length += IntCcq.intcc(f, data, U.Vector[i], U.Vector[i + 1], eps, t, out error);
            }

            return length;
        }

        /// <summary>
        /// Adapter with the IntegralFunction signature. If data is not a NursCurveItegralData, the
        /// as cast yields null and the member access throws.
        /// </summary>
        public static double LengthFunc(double u, IntegralData data) {
            NursCurveItegralData dpointer = data as NursCurveItegralData;

            return dpointer.curve.LengthF(u, dpointer.span);
        }

        /// <summary>
        /// Euclidean norm of the x, y and z components of FirstDn; w is ignored.
        /// </summary>
        public double LengthF(double u, int span) {
            Point4D p = FirstDn(u, span);
            return Math.Sqrt(p.x * p.x + p.y * p.y + p.z * p.z);
        }

        /// <summary>
        /// Follows the quotient rule for rational curves. From the homogeneous derivative it
        /// subtracts its w component times the projected point from HpointAt, then divides by the
        /// weight of HpointAt.
        /// </summary>
        public Point4D FirstDn(double u, int span) {
            Point4D p = FirstD(u, span);

            Point4D n = p;
            double w = p.w;

            p = HpointAt(u, span);

            return (n - w * p.Project()) / p.w;
        }

        /// <summary>
        /// Same sum as GetPoint, but for a span the caller supplies, so Length can integrate
        /// without searching for the span.
        /// </summary>
        private Point4D HpointAt(double u, int span) {
            VectorDouble F = new VectorDouble();

            // evaluate basis functions
            BasisFuns(u, span, F);

            // calculate value of curve point
            Point4D c = new Point4D(0.0f, 0.0f, 0.0f, 0.0f);
            for (int i = Degree; i >= 0; i--) {
                c += F.Vector[i] * P.Vector[span - Degree + i];
            }

            return c;
        }

        private Point4D FirstD(double u, int span) {
            //first-derivative of the point
            //nurbs curve of degree p-1 with p-1,p-2,...,1,0 constrol points (cp_(d-1))
            //use the derivative formulae to get the weight and control points of the
            //derivatived curve

            VectorDouble F = new VectorDouble();
            // Values of degree Degree-1 at the same span; they weight the difference points below.
            NurbsBasisFuns(u, span, Degree - 1, U, F);   //nurbs curve with p-1 degree

            //form the nurbs curve of degree p-1
            Point4D FirstC = new Point4D(0.0f, 0.0f, 0.0f, 0.0f);
            for (int i = Degree - 1; i >= 0; i--) {
                int l = span - Degree + i;
                // Forms the derivative control point Degree*(P[l+1]-P[l])/(U[l+Degree+1]-U[l+1])
                // for l from span-Degree to span-1.
                Point4D tmpPoint = P.Vector[l + 1] - P.Vector[l];
                tmpPoint *= Degree / (U.Vector[l + Degree + 1] - U.Vector[l + 1]);

                FirstC += F.Vector[i] * tmpPoint;
            }


            return FirstC;
        }

        //compute the nonvanishing basis functions for the nurbs curve with degree deg
        //will not consider the case: degree deg = 0
        //find out the nonvanishing spline basis function N[span-deg][deg]...N[span][deg]
        private void NurbsBasisFuns(double u, int span, int deg, VectorDouble U, VectorDouble N) {
            VectorDouble left = new VectorDouble(deg + 1);
            VectorDouble right = new VectorDouble(deg + 1);

            N.Resize(deg + 1);
            N.Vector[0] = 1.0;

            // i from 1 ,..., deg
            for (int i = 1; i <= deg; i++) {
                left.Vector[i] = u - U.Vector[span + 1 - i];
                right.Vector[i] = U.Vector[span + i] - u;

                double saved = 0.0;
                for (int j = 0; j < i; j++) {
                    double tmp = N.Vector[j] / (right.Vector[j + 1] + left.Vector[i - j]);

                    N.Vector[j] = saved + right.Vector[j + 1] * tmp;
                    saved = left.Vector[i - j] * tmp;
                }

                N.Vector[i] = saved;

            }
        }
    }

    [Serializable]
    public class NursCurveItegralData : IntegralData {
        public NLNurbsCurve curve;

        /// <summary>
        /// -1 until Length assigns the span being integrated.
        /// </summary>
        public int span = -1;
    }
}
