/*
 * Computes and evaluates a cubic spline that is stored as its values and second derivatives at the
 * knots. Create builds one equation per knot and solves the tridiagonal system: interior rows come
 * from matching slopes on both sides of a knot, and end rows come from the end conditions. GetY
 * and the derivative methods then take the ypp it returns together with the same t and y. The
 * overloads without an interval index find it with FindTVal first. t must be strictly increasing,
 * since each interval length is used as a divisor.
 */
using System;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Cubic spline through the points (t[i], y[i]), kept as the second derivatives (ypp) at the
    /// points. At an end the spline is free (second derivative zero), has a given second
    /// derivative, or has a given first derivative.
    /// </summary>
    public class SplineCubic : Spline
    {
        public static void Create(int n, double[] t, double[] y, EnumEndCondition condBegin, double valBegin,
            EnumEndCondition condEnd, double valEnd, out double[] ypp)
        {
            ypp = new double[n];
            // Fewer than three points with no given slope need no system. With two points the end
            // second derivatives are set directly; with one or none, ypp stays all zero.
            if (n < 3 && condBegin != EnumEndCondition.FirstDerivative && condEnd != EnumEndCondition.FirstDerivative)
            {
                if (n == 2)
                {
                    ypp[0] = condBegin == EnumEndCondition.SecondDerivative ? valBegin : 0;
                    ypp[1] = condEnd == EnumEndCondition.SecondDerivative ? valEnd : 0;
                }
                return;
            }

            // Tridiagonal system: sub[i] * M[i-1] + diag[i] * M[i] + sup[i] * M[i+1] = rhs[i].
            var sub = new double[n];
            var diag = new double[n];
            var sup = new double[n];
            var rhs = new double[n];
            // Row i comes from the first derivative matching at t[i] from both neighbouring
            // intervals. Example: t = 0, 1, 2 and y = 0, 1, 0 give row 1 as M0 + 4 M1 + M2 = 6 *
            // (-1 - 1) = -12.
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = t[i] - t[i - 1];
                double h1 = t[i + 1] - t[i];
                sub[i] = h0;
                diag[i] = 2 * (h0 + h1);
                sup[i] = h1;
                rhs[i] = 6 * ((y[i + 1] - y[i]) / h1 - (y[i] - y[i - 1]) / h0);
            }

            double hb = t[1] - t[0];
            // A given slope gives the row 2h M0 + h M1 = 6 * (secant slope - valBegin). Otherwise
            // the row reads M0 = value, with sup[0] left at zero.
            if (condBegin == EnumEndCondition.FirstDerivative)
            {
                diag[0] = 2 * hb;
                sup[0] = hb;
                rhs[0] = 6 * ((y[1] - y[0]) / hb - valBegin);
            }
            else
            {
                diag[0] = 1;
                rhs[0] = condBegin == EnumEndCondition.SecondDerivative ? valBegin : 0;
            }

            double he = t[n - 1] - t[n - 2];
            // This is the mirror of the first row: a given end slope gives h M[n-2] + 2h M[n-1] =
            // 6 * (valEnd - secant slope), and otherwise M[n-1] = value.
            if (condEnd == EnumEndCondition.FirstDerivative)
            {
                sub[n - 1] = he;
                diag[n - 1] = 2 * he;
                rhs[n - 1] = 6 * (valEnd - (y[n - 1] - y[n - 2]) / he);
            }
            else
            {
                diag[n - 1] = 1;
                rhs[n - 1] = condEnd == EnumEndCondition.SecondDerivative ? valEnd : 0;
            }

            // Thomas algorithm.
            for (int i = 1; i < n; i++)
            {
                // Forward elimination runs without pivoting, which stays stable because interior
                // rows are diagonally dominant: 2(h0 + h1) against h0 + h1. In the example, free
                // ends leave sup[0] and sub[2] at zero, so row 1 keeps diag 4 and rhs -12.
                double w = sub[i] / diag[i - 1];
                diag[i] -= w * sup[i - 1];
                rhs[i] -= w * rhs[i - 1];
            }
            ypp[n - 1] = rhs[n - 1] / diag[n - 1];
            // Back substitution finishes the example: ypp[2] = 0, then ypp[1] = -12 / 4 = -3, then
            // ypp[0] = 0.
            for (int i = n - 2; i >= 0; i--)
            {
                ypp[i] = (rhs[i] - sup[i] * ypp[i + 1]) / diag[i];
            }
        }

        public static double GetY(double tVal, int n, double[] t, double[] y, double[] ypp)
        {
            return GetY(FindTVal(tVal, n, t), tVal, t, y, ypp);
        }

        public static double GetY(int i, double tVal, double[] t, double[] y, double[] ypp)
        {
            // a is the weight of the left knot and b of the right one; they sum to 1 and run from
            // 1 to 0 and from 0 to 1 across the interval.
            double h = t[i + 1] - t[i];
            double a = (t[i + 1] - tVal) / h;
            double b = (tVal - t[i]) / h;
            // The value is linear interpolation plus a cubic correction from the second
            // derivatives, which vanishes at the knots because a³ - a and b³ - b are zero there.
            // Example: at t = 0.5 in the spline above, 0.5 + (-0.375 * -3) / 6 = 0.6875.
            return a * y[i] + b * y[i + 1] + ((a * a * a - a) * ypp[i] + (b * b * b - b) * ypp[i + 1]) * h * h / 6;
        }

        public static void GetDerivatives(double tVal, int n, double[] t, double[] y, double[] ypp, out double dY, out double ddY)
        {
            GetDerivatives(FindTVal(tVal, n, t), tVal, t, y, ypp, out dY, out ddY);
        }

        public static void GetDerivatives(int i, double tVal, double[] t, double[] y, double[] ypp, out double dY, out double ddY)
        {
            double h = t[i + 1] - t[i];
            double a = (t[i + 1] - tVal) / h;
            double b = (tVal - t[i]) / h;
            GetFirstDerivative(i, tVal, t, y, ypp, out dY);
            // The second derivative is linear within an interval, so it is the same a and b blend
            // of the two ypp values.
            ddY = a * ypp[i] + b * ypp[i + 1];
        }

        public static void GetFirstDerivative(int i, double tVal, double[] t, double[] y, double[] ypp, out double dY)
        {
            double h = t[i + 1] - t[i];
            double a = (t[i + 1] - tVal) / h;
            double b = (tVal - t[i]) / h;
            // This is the derivative of GetY's formula. Since da/dt = -1/h and db/dt = 1/h, each
            // cubic term becomes (3a² - 1) h M / 6 with the signs shown.
            dY = (y[i + 1] - y[i]) / h - (3 * a * a - 1) * h * ypp[i] / 6 + (3 * b * b - 1) * h * ypp[i + 1] / 6;
        }

        /// <summary>The first derivative on interval i as a * t^2 + b * t + c, t the global parameter.</summary>
        public static void GetFirstDerivativeCoefficients(int i, double tStart, double tEnd, double[] y, double[] ypp,
            out double a, out double b, out double c)
        {
            // Here i only selects the y and ypp values; tStart and tEnd are the interval's knots,
            // passed instead of the t array. The coefficients come from expanding the derivative
            // in the global t rather than in a and b, so a is half the slope of the second
            // derivative across the interval.
            double h = tEnd - tStart;
            a = (ypp[i + 1] - ypp[i]) / (2 * h);
            b = (ypp[i] * tEnd - ypp[i + 1] * tStart) / h;
            c = (y[i + 1] - y[i]) / h + h * (ypp[i] - ypp[i + 1]) / 6
                - ypp[i] * tEnd * tEnd / (2 * h) + ypp[i + 1] * tStart * tStart / (2 * h);
        }
    }
}
