using System;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Base class that implements some common functions used in function minimization and maximization methods.
    /// </summary>
    public class FunctionOptimization
    {
        /// <summary>
        /// GOLD is approximately (1 + sqrt 5) / 2, the factor by which each default step extends
        /// the bracket.
        /// </summary>
        private const double GOLD = 1.618034;   //!< The default ratio by which successive intervals are magnified in BracketMinimum. 
        private const double GLIMIT = 100.0;    //!< The maximum magnification allowed for a parabolic-fit step in BracketMinimum. 
        private const double TINY = 1.0e-20;    //!< A small number used to correct the denominator in parabolic fitting method.

        /// <summary>
        /// Compute the safe minimum bracket.
        /// </summary>
        /// <param name="func">function to bracket</param>
        /// <param name="ax">input value to be updated</param>
        /// <param name="bx">input value to be updated</param>
        /// <param name="cx">input value to be updated</param>
        /// <param name="fa">func(ax)</param>
        /// <param name="fb">func(bx)</param>
        /// <param name="fc">func(cx)</param>
        public void BracketMinimum(Function func, ref double ax, ref double bx, out double cx, out double fa, out double fb, out double fc)
        {
            double bi, ci, fu;
            double u = 0;

            fa = func(ax);
            fb = func(bx);
            // Swap so that func descends from ax towards bx; u is only scratch for the swap.
            if (fb > fa)
            {
                _Shift(ref u, ref ax, ref bx, ref u);
                _Shift(ref u, ref fb, ref fa, ref u);
            }
            // First guess for the third point: step further downhill by the golden ratio.
            cx = bx + GOLD * (bx - ax);
            fc = func(cx);
            // The loop runs until fb <= fc, which means bx lies below both neighbours. It may not
            // end if func keeps decreasing without bound.
            while (fb > fc)
            {
                double r = (bx - ax) * (fb - fc);
                double q = (bx - cx) * (fb - fa);
                //
                // compute the minimum point
                //
                bi = bx - ((bx - cx) * q - (bx - ax) * r) / (2 * Math.Sign(q - r) * Math.Max(Math.Abs(q - r), TINY));

                //
                // magnification limit for the parabolic-fit step.
                //
                ci = bx + GLIMIT * (cx - bx);

                //
                // check if the minimum is between bx and cx
                //
                if ((bx - bi) * (bi - cx) > 0)
                {
                    fu = func(bi);

                    //
                    // if the merit function is lower than fc then a new minimum 
                    // has been found between bx and cx
                    //
                    if (fu < fc)
                    {
                        ax = bx;
                        bx = bi;
                        fa = fb;
                        fb = fu;
                        // On this early return cx and fc are left unchanged, so the triple (bx,
                        // bi, cx) is the bracket.
                        return;
                    }
                    //
                    // else if the merit function is greater than fb
                    // then a new minimum is found between ax and bi
                    //
                    else if (fu > fb)
                    {
                        cx = bi;
                        fc = fu;
                        return;
                    }

                    //
                    // parabolic fit was not useful, we use magnification
                    //
                    bi = cx + GOLD * (cx - bx);
                    fu = func(bi);
                }
                else if ((cx - bi) * (bi - ci) > 0)
                {
                    fu = func(bi);
                    if (fu < fc)
                    {
                        double f = bi + GOLD * (bi - cx);
                        // The bracket slides forward: bx takes cx, cx takes bi, and bi becomes a
                        // new golden-ratio point past cx.
                        _Shift(ref bx, ref cx, ref bi, ref f);
                        f = func(bi);
                        _Shift(ref fb, ref fc, ref fu, ref f);
                    }
                }
                else if ((bi - ci) * (ci - cx) >= 0)
                {
                    // A parabolic point beyond the limit is clamped to the limit ci.
                    bi = ci;
                    fu = func(bi);
                }
                else
                {
                    bi = cx + GOLD * (cx - bx);
                    fu = func(bi);
                }

                _Shift(ref ax, ref bx, ref cx, ref bi);
                _Shift(ref fa, ref fb, ref fc, ref fu);
            }
        }

        /// <summary>
        /// Shift the values between 2 and 1, 3 into 2 and 4 into 3
        /// </summary>
        /// <param name="a">value in dst</param>
        /// <param name="b">value in src</param>
        /// <param name="c">value in src</param>
        /// <param name="d">value in src</param>
        protected static void _Shift(ref double a, ref double b, ref double c, ref double d)
        {
            // d is read but not written, so with the calls bx, cx, bi, f the fourth value is only
            // a source.
            a = b;
            b = c;
            c = d;
        }

        /// <summary>
        /// Copy the values 4, 5 and 6 into 1, 2 and 3
        /// </summary>
        /// <param name="a">dst</param>
        /// <param name="b">dst</param>
        /// <param name="c">dst</param>
        /// <param name="d">src</param>
        /// <param name="e">src</param>
        /// <param name="f">src</param>
        protected static void _Move(ref double a, ref double b, ref double c, ref double d, ref double e, ref double f)
        {
            // Moves a (position, value, derivative) triple in one call in the derivative-based
            // Brent search.
            a = d;
            b = e;
            c = f;
        }
    }
}
