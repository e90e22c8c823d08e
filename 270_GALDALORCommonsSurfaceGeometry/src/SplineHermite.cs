using System;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Cubic Hermite spline through the points (t[i], y[i]), kept as the first derivatives (ypp)
    /// at the points. Inner derivatives are those of the parabola through the point and its two
    /// neighbours; at an end the derivative is given, or follows from a given (or, when free,
    /// zero) second derivative.
    /// </summary>
    public class SplineHermite : Spline
    {
        public static void Create(int n, double[] t, double[] y, EnumEndCondition condBegin, double valBegin,
            EnumEndCondition condEnd, double valEnd, ref double[] ypp)
        {
            ypp = new double[n];
            if (n < 2)
            {
                return;
            }
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = t[i] - t[i - 1];
                double h1 = t[i + 1] - t[i];
                double s0 = (y[i] - y[i - 1]) / h0;
                double s1 = (y[i + 1] - y[i]) / h1;
                ypp[i] = (s0 * h1 + s1 * h0) / (h0 + h1);
            }

            double hb = t[1] - t[0];
            double sb = (y[1] - y[0]) / hb;
            double he = t[n - 1] - t[n - 2];
            double se = (y[n - 1] - y[n - 2]) / he;
            double db = condBegin == EnumEndCondition.SecondDerivative ? valBegin : 0;
            double de = condEnd == EnumEndCondition.SecondDerivative ? valEnd : 0;
            if (n == 2)
            {
                // Both ends follow a second derivative: the two end equations solved together.
                double m0 = condBegin == EnumEndCondition.FirstDerivative ? valBegin : double.NaN;
                double m1 = condEnd == EnumEndCondition.FirstDerivative ? valEnd : double.NaN;
                if (double.IsNaN(m0) && double.IsNaN(m1))
                {
                    m0 = sb - hb * (2 * db + de) / 6;
                    m1 = sb + hb * (db + 2 * de) / 6;
                }
                ypp[0] = double.IsNaN(m0) ? (6 * sb - 2 * m1 - db * hb) / 4 : m0;
                ypp[1] = double.IsNaN(m1) ? (de * hb + 6 * sb - 2 * ypp[0]) / 4 : m1;
                return;
            }
            ypp[0] = condBegin == EnumEndCondition.FirstDerivative ? valBegin : (6 * sb - 2 * ypp[1] - db * hb) / 4;
            ypp[n - 1] = condEnd == EnumEndCondition.FirstDerivative ? valEnd : (de * he + 6 * se - 2 * ypp[n - 2]) / 4;
        }

        public static double GetY(double tVal, int n, double[] t, double[] y, double[] ypp)
        {
            return GetY(FindTVal(tVal, n, t), tVal, t, y, ypp);
        }

        public static double GetY(int i, double tVal, double[] t, double[] y, double[] ypp)
        {
            double h = t[i + 1] - t[i];
            double u = (tVal - t[i]) / h;
            double u2 = u * u;
            double u3 = u2 * u;
            return (2 * u3 - 3 * u2 + 1) * y[i] + (u3 - 2 * u2 + u) * h * ypp[i]
                + (-2 * u3 + 3 * u2) * y[i + 1] + (u3 - u2) * h * ypp[i + 1];
        }

        public static void GetFirstDerivative(double tVal, int n, double[] t, double[] y, double[] ypp, out double dY)
        {
            GetFirstDerivative(FindTVal(tVal, n, t), tVal, t, y, ypp, out dY);
        }

        public static void GetFirstDerivative(int i, double tVal, double[] t, double[] y, double[] ypp, out double dY)
        {
            double h = t[i + 1] - t[i];
            double u = (tVal - t[i]) / h;
            double u2 = u * u;
            dY = (6 * u2 - 6 * u) / h * y[i] + (3 * u2 - 4 * u + 1) * ypp[i]
                + (-6 * u2 + 6 * u) / h * y[i + 1] + (3 * u2 - 2 * u) * ypp[i + 1];
        }

        /// <summary>The first derivative on interval i as a * t^2 + b * t + c, t the global parameter.</summary>
        public static void GetFirstDerivativeCoefficients(int i, double tStart, double tEnd, double[] y, double[] ypp,
            out double a, out double b, out double c)
        {
            double h = tEnd - tStart;
            double d = (y[i] - y[i + 1]) / h;
            // In u = (t - tStart) / h the derivative is A u^2 + B u + C.
            double A = 6 * d + 3 * ypp[i] + 3 * ypp[i + 1];
            double B = -6 * d - 4 * ypp[i] - 2 * ypp[i + 1];
            double C = ypp[i];
            a = A / (h * h);
            b = -2 * A * tStart / (h * h) + B / h;
            c = A * tStart * tStart / (h * h) - B * tStart / h + C;
        }
    }
}
