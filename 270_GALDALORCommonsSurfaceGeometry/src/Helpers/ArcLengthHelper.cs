/*
 * Numerically integrates a scalar function over a parameter range. GetArcLength forwards to an
 * iterative adaptive Simpson routine that works through the range from left to right and keeps the
 * unfinished right halves on a stack of ASInterval records. Two fixed Gauss rules, with five nodes
 * and with two nodes, sit beside it; each maps nodes on [-1, 1] onto [A, B].
 */
using System;
using System.Collections.Generic;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    /// <summary>
    /// Numerical integration procedures for computing arc length of surface iso-curves.
    /// </summary>
    public class ArcLengthHelper
    {
        /// <summary>
        /// Gaussian Quadrature of Order 5
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        static double GaussianQuadrature(double A, double B, Func<double, double> func)
        {
            double[] arrPoints1 = new double[5] {
                    -0.9061798459, -0.5384693101, 0, 0.5384693101, 0.9061798459
                };
            double[] arrWeights1 = new double[5] { 
                 0.236926885, 0.4786286705, 0.5688888889, 0.4786286705, 0.236926885  
            };
            // The half-width and midpoint map each node t in [-1, 1] to FracAvg + t*FracSpan; for
            // example, A=2 and B=6 give a half-width of 2 and a midpoint of 4, so node
            // 0.5384693101 lands near 5.077.
            double FracSpan = (B - A) * 0.5;
            double FracAvg = (A + B) * 0.5;
            double Sum = 0;
            for (int iTheta = 0; iTheta < 5; iTheta++)
            {
                double Val = arrPoints1[iTheta] * FracSpan;
                Sum = Sum + arrWeights1[iTheta] * func(FracAvg + Val);
            }
            // Multiplying by the half-width accounts for stretching [-1, 1] onto [A, B]; the five
            // weights sum to 2, the length of [-1, 1].
            Sum = Sum * FracSpan;
            return Sum;
        }

        /// <summary>
        /// Gauss-Legendre Quadrature of 4th order
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        static double GaussianQuadrature4thOrder(double A, double B, Func<double, double> f)
        {
            double Span = (B - A) * 0.5;
            double FracSpan = Span * (0.5773502691896);
            double FracAvg = (A + B) * 0.5;
            // Two nodes placed symmetrically about the midpoint, each with weight one, with the
            // sum scaled by the half-width.
            return (f(-FracSpan + FracAvg) + f(FracSpan + FracAvg)) * Span;
        }

        /// <summary>
        /// Adaptive Simpson Rule
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        static double AdaptiveSimpson(double a, double b, Func<double, double> func)
        {

            // NaN or infinite limits are logged and return zero instead of being carried into the
            // subdivision loop.
            if(double.IsNaN(a) || double.IsNaN(b))
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Input is NaN in AdaptiveSimpson", false);
                return 0.000;
            }

            if (double.IsInfinity(a) || double.IsInfinity(b))
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Input is Infinity in AdaptiveSimpson", false);
                return 0.000;
            }

            // Limits closer together than the library tolerance count as a zero-length range.
            if (Math.Abs(a - b) < Tolerance.Progress)
            {
                return 0.000;
            }

            double l = a;
            double r = b;

            double Sum = 0.0;
            // Sets the smallest piece worth splitting: halving stops once a piece is narrower than
            // 1/128 of the full range, so for [0, 1] refinement goes at most eight levels deep,
            // which bounds the number of func calls.
            double MinSize = (r - l) / 128.0;

            double fL = func(l);
            double fR = func(r);

            Stack<ASInterval> pending = new Stack<ASInterval>();

            double span = (r - l);
            double m = (l + r) * 0.5;
            double fM = func(m);
            // The Simpson estimate over the whole range seeds the first stack entry; that entry
            // stores only its right end, because l already holds the left one.
            double CalcSum = (span / 6.0) * (fL + 4.0 * fM + fR);

            ASInterval PushASInterval = new ASInterval();
            PushASInterval.r = r;
            PushASInterval.fR = fR;
            PushASInterval.m = m;
            PushASInterval.fM = fM;
            PushASInterval.Sum = CalcSum;
            pending.Push(PushASInterval);

            while (pending.Count > 0)
            {
                ASInterval sub = pending.Pop();

                // l is not taken from the stack: pieces are finished strictly from left to right,
                // so the popped piece starts where the last accepted piece ended.
                r = sub.r; fR = sub.fR; m = sub.m; fM = sub.fM; CalcSum = sub.Sum;
                while (true)
                {
                    span = r - l;
                    double ml = (l + m) * 0.5;
                    double mr = (m + r) * 0.5;
                    double fML = func(ml);
                    double fMR = func(mr);
                    // Each half is span/2 wide, so Simpson's h/6 factor becomes span/12.
                    double Sl = (span / 12.0) * (fL + 4.0 * fML + fM);
                    double Sr = (span / 12.0) * (fM + 4.0 * fMR + fR);
                    double Combined = Sl + Sr;

                    // A piece is accepted when its two halves agree with the whole-piece estimate
                    // to within 0.00015 in absolute terms, or when it is already narrower than
                    // MinSize.
                    if (Math.Abs(Combined - CalcSum) <= 0.00015 || span < MinSize)
                    {
                        // Adds the difference divided by 15 as a Richardson correction, then moves
                        // the left end forward to this piece's right end.
                        Sum = Sum + Combined + (Combined - CalcSum) / 15.0;
                        l = r; fL = fR;
                        break;
                    }
                    else
                    {
                        ASInterval PushASInterval2 = new ASInterval();
                        PushASInterval2.r = r;
                        PushASInterval2.fR = fR;
                        PushASInterval2.m = mr;
                        PushASInterval2.fM = fMR;
                        PushASInterval2.Sum = Sr;
                        // The right half is pushed for later while the loop continues on the left
                        // half; its midpoint values are reused, so each split calls func only
                        // twice.
                        pending.Push(PushASInterval2);
                        r = m; fR = fM; m = ml; fM = fML; CalcSum = Sl;
                    }
                }
            }
            return Sum;
        }


        /// <summary>
        /// Calculate the arc length using numerical integration
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static double GetArcLength(double a, double b, Func<double, double> func)
        {
            return AdaptiveSimpson(a, b, func);
        }
        /// <summary>
        /// Pending interval for Adaptive Simpson
        /// </summary>
        [Serializable]
        class ASInterval
        {
            /// <summary>
            /// Holds the state of a postponed piece: its right end, func at that end, its midpoint,
            /// func at the midpoint, and its Simpson estimate; the left end follows from the
            /// left-to-right order.
            /// </summary>
            public double r;
            public double fR;
            public double m;
            public double fM;
            public double Sum;
        }
    }
}
