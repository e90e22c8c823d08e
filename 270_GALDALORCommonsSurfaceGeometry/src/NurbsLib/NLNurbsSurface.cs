/*
 * Represents a tensor-product NURBS surface with degrees DegU and DegV, a knot vector for each
 * direction, and a grid of control points; rows follow U and columns follow V. GlobalInterpolate
 * fits a surface through a grid of points. SurfMeshParams averages chord-length parameters over
 * rows and columns, and KnotAveraging turns them into clamped knots. NLNurbsCurve.GlobalInterpH
 * then interpolates each column of the data, and then each row of the resulting control points,
 * with those shared parameters and knots. GetPoint finds the span in each direction, evaluates
 * both sets of basis values and sums the affected (DegU+1) by (DegV+1) block of control points.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib {
    [Serializable]
    public class NLNurbsSurface {
        private int _degU;
        private int _degV;
        private VectorDouble _knotU = new VectorDouble();
        private VectorDouble _knotV = new VectorDouble();
        private MatrixPoint4D _controlPoints = new MatrixPoint4D();

        public VectorDouble KnotU {
            get { return _knotU; }
            set { _knotU = value; }
        }


        public VectorDouble KnotV {
            get { return _knotV; }
            set { _knotV = value; }
        }


        public MatrixPoint4D ControlPoints {
            get { return _controlPoints; }
            set { _controlPoints = value; }
        }


        public int DegU {
            get { return _degU; }
            set { _degU = value; }
        }


        public int DegV {
            get { return _degV; }
            set { _degV = value; }
        }

        public NLNurbsSurface() {
        }

        public NLNurbsSurface(int degU, int degV, double[] notVectorsU, double[] notVectorsV, MatrixPoint4D controlPoints, double[,] weights) {
            Create(degU, degV, notVectorsU, notVectorsV, controlPoints, weights);
        }

        public NLNurbsSurface(int degU, int degV, double[] notVectorsU, double[] notVectorsV, MatrixPoint4D controlPoints) {
            Create(degU, degV, notVectorsU, notVectorsV, controlPoints);
        }

        /// <summary>
        /// The given knots are stored from index DegU (or DegV) onward, so each array may hold at
        /// most the row (or column) count plus 1 values, and the lower slots are not written here.
        /// The weights are written into the w of the passed control points before that matrix is
        /// kept.
        /// </summary>
        public void Create(int degU, int degV, double[] notVectorsU, double[] notVectorsV, MatrixPoint4D controlPoints, double[,] weights) {
            Resize(controlPoints.CountRows, controlPoints.CountColumns, degU, degV);

            DegU = degU;
            DegV = degV;

            for (int i = 0; i < notVectorsU.Length; i++) {
                _knotU.Vector[i + DegU] = notVectorsU[i];
            }
            for (int i = 0; i < notVectorsV.Length; i++) {
                _knotV.Vector[i + DegV] = notVectorsV[i];
            }


            for (int i = 0; i < controlPoints.CountRows; i++) {
                for (int j = 0; j < controlPoints.CountColumns; j++) {
                    controlPoints[i, j].w = weights[i, j];
                }
            }

            _controlPoints = controlPoints;

        }

        /// <summary>
        /// Copies the knots from index 0, so each array may hold up to the full count plus degree
        /// plus 1. Control points are kept as given.
        /// </summary>
        public void Create(int degU, int degV, double[] notVectorsU, double[] notVectorsV, MatrixPoint4D controlPoints) {
            Resize(controlPoints.CountRows, controlPoints.CountColumns, degU, degV);

            DegU = degU;
            DegV = degV;

            for (int i = 0; i < notVectorsU.Length; i++) {
                _knotU.Vector[i] = notVectorsU[i];
            }
            for (int i = 0; i < notVectorsV.Length; i++) {
                _knotV.Vector[i] = notVectorsV[i];
            }

            _controlPoints = controlPoints;

        }

        /// <summary>
        /// Keeps each knot vector exactly degree+1 longer than the control points in its direction.
        /// </summary>
        private void Resize(int pu, int pv, int degU, int degV) {
            ControlPoints.Resize(pu, pv);
            DegU = degU;
            DegV = degV;

            _knotU.Resize(pu + degU + 1);
            _knotV.Resize(pv + degV + 1);
        }

        /// <summary>
        /// For each column, builds chord-length parameters down the rows, normalized by that
        /// column's length, and sums them into uk. Columns whose points all coincide are left out
        /// of the count n, and the sum is divided by n. vl is built the same way across each row.
        /// For example, two columns with chords 1,1 and 1,3 give uk = {0, 0.375, 1}. Returns 0 when
        /// every column or every row is degenerate, and 1 otherwise.
        /// </summary>
        private int SurfMeshParams(MatrixPoint4D Q, out VectorDouble uk, out VectorDouble vl) {
            uk = new VectorDouble();
            vl = new VectorDouble();

            int i, j, l, m, n;
            double d, dt;
            // Sized to the larger dimension so one array serves both passes; index 0 is never
            // used.
            double[] cds = new double[Math.Max(Q.CountRows, Q.CountColumns)];

            l = Q.CountRows;    // rows
            m = Q.CountColumns; // columns

            uk.Resize(l);
            vl.Resize(m);

            // average the points in uk
            n = m;
            uk.Reset(0);
            for (j = 0; j < m; j++) //each column
            {
                dt = 0.0; // total chord of one row of selected points (same row, different column)
                for (i = 1; i < l; i++) //each row
                {
                    cds[i] = (Q.Get(i, j) - Q.Get(i - 1, j)).Norm();
                    dt += cds[i];
                }

                if (dt == 0)
                {
                     // all Qijs are the same in a direction
                    n--;            // ignore the chord (same row, different column) 
                }
                else
				{
                    d = 0.0;
                    for (i = 1; i < l; i++) {
                        d += cds[i];
                        //not normalize each column yet
                        uk.Vector[i] += d / dt;
                    }
                }
            }

            // If every column is degenerate, this returns before vl is computed, so vl stays as
            // resized.
            if(n==0)return 0;

            //normalize each column, average value
            for (i = 1; i < l - 1; i++) {
                uk.Vector[i] /= n; //n=count of column
            }
            // The last entry holds the undivided sum from the loop above, so it is set to 1 here.
            uk.Vector[l - 1] = 1.0;


            // average the points in vl
            // almost same as uk,but exchange the "row" and the "column"
            vl.Reset(0);
            n = l;          //vl n == uk n
            for (i = 0; i < l; i++) {
                dt = 0.0;
                for (j = 1; j < m; j++) {
                    cds[j] = (Q.Get(i, j) - Q.Get(i, j - 1)).Norm();
                    dt += cds[j];
                }

                if (dt == 0) {
                    n--;
                } else {
                    d = 0.0;
                    for (j = 1; j < m; j++) {
                        d += cds[j];
                        vl.Vector[j] += d / dt;
                    }

                }
            }

            if (n == 0) return 0;

            for (j = 1; j < m - 1; j++) {
                vl.Vector[j] /= n;
            }
            vl.Vector[m - 1] = 1.0;

            return 1;
        }

        /// <summary>
        /// Same clamped knot averaging as in NLNurbsCurve: deg+1 zeros and ones at the ends, and
        /// means of deg consecutive parameters in between.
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
        /// orderU and orderV are used as degrees. There are as many control points as data points
        /// in each direction.
        /// </summary>
        public void GlobalInterpolate(MatrixPoint4D Q, int orderU, int orderV) {
            //nuber of control points equals to number of the data points
            Resize(Q.CountRows, Q.CountColumns, orderU, orderV);

            VectorDouble uk, vl;
            SurfMeshParams(Q, out uk, out vl);

            KnotAveraging(uk, orderU, KnotU);
            KnotAveraging(vl, orderV, KnotV);

            // Do global interpolation in V direction

            VectorPoint4D pnts = new VectorPoint4D();
            pnts.Resize(Q.CountRows);
            int j;

            // First pass: each column of Q is interpolated over the row index with uk and KnotU,
            // and the results are stored in that column of ControlPoints.
            for (int i = 0; i < Q.CountColumns; i++) {
                NLNurbsCurve interpCurv = new NLNurbsCurve();

                for (j = 0; j < Q.CountRows; j++) {
                    pnts.Vector[j] = Q[j, i];
                }

                interpCurv.GlobalInterpH(pnts, uk, _knotU, orderU);

                for (j = 0; j < Q.CountRows; j++) {
                    ControlPoints[j, i] = interpCurv.P.Vector[j];
                }
            }


            // Do global interpolation in U direction
            pnts.Resize(Q.CountColumns);
            for (j = 0; j < Q.CountRows; j++) {
                NLNurbsCurve interpCurv = new NLNurbsCurve();
                for (int i = 0; i < Q.CountColumns; i++) {
                    pnts.Vector[i] = ControlPoints[j, i];
                }

                interpCurv.GlobalInterpH(pnts, vl, _knotV, orderV);

                for (int i = 0; i < Q.CountColumns; i++) {
                    ControlPoints[j, i] = interpCurv.P.Vector[i];
                }
            }
        }

        /// <summary>
        /// Sums the Nu-weighted control points of the DegU+1 rows into one value for each of the
        /// DegV+1 columns, then combines those values with Nv. Only x, y and z are accumulated; the
        /// returned w is 0 and the control weights do not enter.
        /// </summary>
        public Point4D GetPoint(double u, double v) {
            int spanU = FindSpanU(u);
            int spanV = FindSpanV(v);

            VectorDouble Nu, Nv;
            VectorPoint4D temp = new VectorPoint4D(DegV + 1);
            BasisFuns(u, v, spanU, spanV, out Nu, out Nv);

            int i = 0;
            for (; i <= DegV; i++) {
                temp.Vector[i].x = 0;
                temp.Vector[i].y = 0;
                temp.Vector[i].z = 0;
                temp.Vector[i].w = 0;
                for (int l = 0; l <= DegU; l++) {
                    temp.Vector[i].x += Nu.Vector[l] * ControlPoints[spanU - DegU + l, spanV - DegV + i].x;
                    temp.Vector[i].y += Nu.Vector[l] * ControlPoints[spanU - DegU + l, spanV - DegV + i].y;
                    temp.Vector[i].z += Nu.Vector[l] * ControlPoints[spanU - DegU + l, spanV - DegV + i].z;
                }
            }

            Point4D point = new Point4D(0, 0, 0, 0);
            i = 0;
            for (; i <= DegV; i++) {
                point.x += Nv.Vector[i] * temp.Vector[i].x;
                point.y += Nv.Vector[i] * temp.Vector[i].y;
                point.z += Nv.Vector[i] * temp.Vector[i].z;
            }

            return point;
        }

        /// <summary>
        /// Same clamped binary search as NLNurbsCurve.FindSpan, using KnotU and the row count as
        /// the number of control points.
        /// </summary>
        public int FindSpanU(double u) {
            //special the highest case
            if (u >= _knotU.Vector[ControlPoints.CountRows]) {
                return ControlPoints.CountRows - 1;
            }

            //special case the lowest case
            if (u <= _knotU.Vector[DegU]) {
                return DegU;
            }

            int low = 0;
            int high = ControlPoints.CountRows + 1;
            int mid = (low + high) / 2;

            while (u < _knotU.Vector[mid] || u >= _knotU.Vector[mid + 1]) {
                if (u < _knotU.Vector[mid]) {
                    high = mid;
                } else {
                    low = mid;
                }
                mid = (low + high) / 2;
            }

            return mid;
        }

        /// <summary>
        /// Same search over KnotV, with the column count as the number of control points.
        /// </summary>
        private int FindSpanV(double v) {
            //special the highest case
            if (v >= _knotV.Vector[ControlPoints.CountColumns]) {
                return ControlPoints.CountColumns - 1;
            }

            //special case the lowest case
            if (v <= _knotV.Vector[DegV]) {
                return DegV;
            }

            int low = 0;
            int high = ControlPoints.CountColumns + 1;
            int mid = (low + high) / 2;

            while (v < _knotV.Vector[mid] || v >= _knotV.Vector[mid + 1]) {
                if (v < _knotV.Vector[mid]) {
                    high = mid;
                } else {
                    low = mid;
                }
                mid = (low + high) / 2;
            }


            return mid;
        }

        private void BasisFuns(double u, double v, int spanU, int spanV, out VectorDouble Nu, out VectorDouble Nv) {
            BasisFunsU(u, spanU, out Nu);
            BasisFunsV(v, spanV, out Nv);
        }

        /// <summary>
        /// Same triangular recurrence as NLNurbsCurve.BasisFuns over KnotU. It returns a new vector
        /// with the DegU+1 values for rows span-DegU..span.
        /// </summary>
        private void BasisFunsU(double u, int span, out VectorDouble N) {
            double[] left = new double[DegU + 1];
            double[] right = new double[DegU + 1];

            N = new VectorDouble();
            N.Resize(DegU + 1);

            N.Vector[0] = 1.0;

            for (int j = 1; j <= DegU; ++j) {
                double saved, temp;
                left[j] = u - _knotU.Vector[span + 1 - j];
                right[j] = _knotU.Vector[span + j] - u;
                saved = 0;
                for (int r = 0; r < j; ++r) {
                    temp = N.Vector[r] / (right[r + 1] + left[j - r]);
                    N.Vector[r] = saved + right[r + 1] * temp;
                    saved = left[j - r] * temp;
                }

                N.Vector[j] = saved;
            }
        }
       
        /// <summary>
        /// Same recurrence over KnotV. It returns the DegV+1 values for columns span-DegV..span.
        /// </summary>
        private void BasisFunsV(double v, int span, out VectorDouble N) {
            double[] left = new double[DegV + 1];
            double[] right = new double[DegV + 1];

            N = new VectorDouble();
            N.Resize(DegV + 1);

            N.Vector[0] = 1.0;

            for (int j = 1; j <= DegV; ++j) {
                double saved, temp;
                left[j] = v - _knotV.Vector[span + 1 - j];
                right[j] = _knotV.Vector[span + j] - v;
                saved = 0;
                for (int r = 0; r < j; ++r) {
                    temp = N.Vector[r] / (right[r + 1] + left[j - r]);
                    N.Vector[r] = saved + right[r + 1] * temp;
                    saved = left[j - r] * temp;
                }

                N.Vector[j] = saved;
            }
        }
    }
}
