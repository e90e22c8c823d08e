/*
 * Numerically integrates a callback over [a, b] with a nested rule whose node offsets and weights
 * are tabulated once by Intccini into a VectorDouble and then read by intcc. Intccini builds the
 * table round by round. It computes each round's weights with dfct, a discrete cosine transform
 * assembled from ddct, rdft, cdft and the bit-reversal permutations bitrv and bitrv2, all working
 * in place on the vector. intcc doubles the number of samples each round and reuses earlier
 * function values, until two error tests pass or the table runs out. Intccini must run on the same
 * vector before intcc, and intcc overwrites the low entries of that vector with function values.
 */
using System;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    [Serializable]
    public class IntCcq
    {
        /// <summary>
        /// Returns the integral estimate of f over [a, b] and reports an error figure through err:
        /// positive when both convergence tests passed, negative when the table ran out first. w
        /// must have been filled by Intccini, and its length fixes how many doublings are possible.
        /// eps is a relative tolerance, scaled by the magnitude of the first samples.
        /// </summary>
        public static double intcc(IntegralFunction f, IntegralData userData, double a, double b, double eps, VectorDouble w, out double err)
        {
            double c;
            int i, nv, k;
            double value, t, s, h, erri, erriter, erritar, c0, c13, c13old;

            // Highest index. Intccini wrote the table downward from here, so w[n] holds the first
            // round's node offset and w[n-1], w[n-2], w[n-3] hold its weights.
            int n = w.Vector.Length - 1;

            value = 10.0;
            // h is the half-length. Nodes sit at a+s and b-s for offsets s measured from each end,
            // so every new pair of samples is symmetric about the midpoint a+h.
            h = 0.5 * (b - a);
            // t drives the recurrence that steps the offset between nodes of a round. s is the
            // first offset: with w[n] about 0.293, the first node lies 0.293·h in from each end.
            t = 2.0 * w.Vector[n];
            s = h * w.Vector[n];

            // The five starting samples: both endpoints halved, the two inner nodes and the
            // midpoint.
            w.Vector[0] = 0.5 * f(a, userData);
            w.Vector[3] = 0.5 * f(b, userData);
            w.Vector[2] = f(a + s, userData);
            w.Vector[4] = f(b - s, userData);
            w.Vector[1] = f(a + h, userData);
            // erri is a magnitude scale of f taken from these samples and later becomes both
            // tolerances. An integrand that is zero at all five points gives zero tolerances, so
            // the tests pass only on exact agreement.
            erri = 0.5 * (System.Math.Abs(w.Vector[0]) + System.Math.Abs(w.Vector[1]) + System.Math.Abs(w.Vector[2]) + System.Math.Abs(w.Vector[3]) + System.Math.Abs(w.Vector[4]));
            // Fold the symmetric samples so that w[0] holds the halved end values summed and w[2]
            // the pair at ±s, one slot per weight.
            w.Vector[0] = w.Vector[0] + w.Vector[3];
            w.Vector[2] = w.Vector[2] + w.Vector[4];

            // c is the plain running sum of all samples, used only by the second convergence test.
            c = w.Vector[0] + w.Vector[1] + w.Vector[2];

            // c0 is the first round's weighted estimate of the mean value; multiplying by (b-a) at
            // the end turns it into the integral.
            c0 = (w.Vector[0] * w.Vector[n - 1]) + (w.Vector[1] * w.Vector[n - 2]) + (w.Vector[2] * w.Vector[n - 3]);
            // erritar = scale·√eps bounds the change between successive estimates, and erri =
            // scale·eps bounds the sample-sum test. For scale 4 and eps 1e-8 these are 4e-4 and
            // 4e-8.
            erritar = erri * System.Math.Sqrt(eps);
            erri = erri * eps;
            // c13 is quartered each round before use, so the first loop pass uses 1/16.
            c13 = 1.0 / 4.0;
            // k is the number of new symmetric pairs added per pass. nv points at the first weight
            // of the next table block, whose node offset sits at nv+1.
            k = 2;
            nv = n - 5;

            do
            {
                double c0old, cold, ss;

                // Keep the previous estimates so the pass can measure how much doubling the nodes
                // changed them.
                c0old = c0;
                cold = c;
                s = h * w.Vector[nv + 1];
                ss = 0.0;
                // Rebuild the weighted sum with this round's weights: the stored old samples
                // w[1..k] take w[nv-i], and each new pair value takes w[nv-i-k].
                c0 = w.Vector[0] * w.Vector[nv];

                // Each pass adds one pair f(a+s)+f(b-s). s advances by a step ss that itself grows
                // by t·(h−s), so offsets are walked without trigonometric calls.
                for (i = 1; i <= k; i++)
                {
                    s = s + ss;
                    ss = ss + t * (h - s);
                    value = f(a + s, userData) + f(b - s, userData);
                    c = c + value;
                    c0 = c0 + (w.Vector[i] * w.Vector[nv - i] + value * w.Vector[nv - i - k]);
                    // New values go after the old ones, so the next pass, with k doubled, finds
                    // all its samples in w[1..2k].
                    w.Vector[i + k] = value;
                }

                // Step factor for the next round, taken from that round's node-offset entry.
                t = 2.0 * w.Vector[nv + 1];
                // First test: the change in the weighted estimate, multiplied by 10·k so that each
                // doubling demands closer agreement.
                err = 10.0 * k * System.Math.Abs(c0 - c0old);
                c13 = c13 / 4.0;
                // Second test: near convergence the new sum c is about twice the old one, since
                // the sample count roughly doubles. The deviation is damped by c13, which shrinks
                // fourfold each round.
                c13old = c13 * System.Math.Abs(c - 2.0 * cold);
                k = k * 2;
                // Step past the block just used, whose size is the new k plus two entries.
                nv = nv - k - 2;

                // Stop as soon as neither measure exceeds its threshold.
                if (!(err > erritar) && !(c13old > erri))
                {
                    break;
                }
            } while (nv > 4 * k);

            // Turn the mean-value estimate into the integral.
            c0 = c0 * (b - a);

            // Repeat the test to tell a converged exit from running out of table.
            if (!(err > erritar) && !(c13old > erri))
            {
                // Converged: report the tolerance scaled to the interval; erri 4e-8 over length 2
                // gives 8e-8.
                err = erri * System.Math.Abs(b - a);
            }
            else
            {
                // Not converged: the last change measure is returned negated, so callers can
                // detect failure from the sign.
                err = err * -System.Math.Abs(b - a);
            }

            return c0;
        }

        /// <summary>
        /// Fills w with intcc's node offsets and weights for k = 2, 4, 8, … node pairs. Each
        /// round's block is written downward from the top index, while w[0..k] serves as transform
        /// scratch. Rounds stop once the next block would no longer fit above that scratch area.
        /// </summary>
        public static void Intccini(VectorDouble w)
        {
            int i, k, j, l;
            double screl, cdist, shalf, shalfq;

            int n = w.Vector.Length - 1;

            // shalf halves each round; shalfq becomes the round's first node offset as a fraction
            // of the half-length.
            shalf = 0.5; shalfq = 1.0;
            // screl and cdist carry 2·cos θ and sin θ of the current angle. They start at θ = π/2
            // (0 and 1) and are halved in angle each round.
            screl = 0.0; cdist = 1.0;

            for (j = n, k = 2; k < j - k - 1; k *= 2)
            {
                // Load the coefficients shalf/(1−4i²) for i = 0..k with both ends halved. For k =
                // 2 and shalf 0.5 they are 0.25, −1/6, then −1/30 halved to −1/60.
                w.Vector[0] = shalf * 0.5;

                for (i = 1; i <= k; i++)
                {
                    w.Vector[i] = shalf / (1 - 4 * i * i);
                }

                w.Vector[k] = w.Vector[k] * 0.5;

                // Cosine-transform the coefficients in place, using the cosine (half of screl) and
                // sine of the current angle. The results in w[0..k] are then copied into the table
                // block.
                dfct(k, 0.5 * screl, cdist, w);
                // Half-angle update: 2cos(θ/2) = √(2+2cos θ) and sin(θ/2) = sin θ / (2cos(θ/2)).
                // Starting from 0 this gives √2, then √(2+√2).
                screl = System.Math.Sqrt(2.0 + screl);
                cdist = cdist / screl;
                // On the first pass this is 1/(2+√2) ≈ 0.293, equal to 1 − cos(π/4), the fraction
                // of h at which intcc places its first inner node.
                shalfq = shalfq / (2 + screl);
                // Block layout read by intcc: the node offset, then w[0] and w[k], then the
                // interior results below.
                w.Vector[j] = shalfq;
                w.Vector[j - 1] = w.Vector[0];
                w.Vector[j - 2] = w.Vector[k];
                j = j - 3;

                // Copy interior results coarsest level first: index k/2, then k/4 and 3k/4, and so
                // on, so finer levels lie deeper in the table.
                for (l = k; l > 1;)
                {
                    l = l >> 1;
                    for (i = l; i < k - l + 1; i += l << 1)
                    {
                        w.Vector[j] = w.Vector[i];
                        j = j - 1;
                    }
                }

                // Halve the coefficient scale for the next, doubled round.
                shalf = shalf / 2;
            }
        }


        /// <summary>
        /// In-place discrete cosine transform of a[0..n], with (wr, wi) the cosine and sine of the
        /// base angle; Intccini always passes n as a power of two. It folds mirrored entries into
        /// sums and differences, then repeatedly halves the active length. Each pass transforms
        /// with ddct, doubles the angle and reorders with bitrv, and a final bitrv covers the whole
        /// range.
        /// </summary>
        private static void dfct(int n, double wr, double wi, VectorDouble a)
        {
            int i, j;

            // a[i] becomes a[i]−a[n−i] and a[n−i] their sum, for every i below n/2.
            int nc = n >> 1;
            for (i = 0; i <= nc - 1; i++)
            {
                j = n - i;
                double t = a.Vector[i] + a.Vector[j];
                a.Vector[i] = a.Vector[i] - a.Vector[j];
                a.Vector[j] = t;
            }
            // xr carries the running value tied to the top entry while the lower halves are
            // reprocessed.
            double xr = a.Vector[n];

            while (nc >= 2)
            {
                ddct(nc, wr, wi, a);
                // Double the angle: cos 2θ = 1 − 2 sin²θ and sin 2θ = 2 sin θ cos θ.
                double wwr = 1.0 - 2.0 * wi * wi;
                wi = 2.0 * wr * wi;
                wr = wwr;
                bitrv(nc, a);
                int nch = nc >> 1;
                double xi = a.Vector[nc];
                a.Vector[nc] = a.Vector[0];
                a.Vector[0] = xr - xi;
                xr = xr + xi;
                // Move the processed half up into a[nc..] and combine mirrored entries for the
                // next, halved pass.
                for (i = 1; i <= nch - 1; i++)
                {
                    int ii = nc - i;
                    wwr = a.Vector[nc + ii];
                    xi = a.Vector[nc + i];
                    a.Vector[nc + i] = a.Vector[i];
                    a.Vector[nc + ii] = a.Vector[ii];
                    a.Vector[i] = wwr - xi;
                    a.Vector[ii] = wwr + xi;
                }
                wwr = a.Vector[nch];
                a.Vector[nch] = a.Vector[nc + nch];
                a.Vector[nc + nch] = wwr;
                nc = nch;
            }
            // Final two-point step, then a bit-reversal over all n entries.
            double xi1 = a.Vector[1];
            a.Vector[1] = a.Vector[0];
            a.Vector[0] = xr + xi1;
            a.Vector[n] = xr - xi1;
            bitrv(n, a);
        }

        /// <summary>
        /// One in-place cosine transform stage of length n for dfct, built on rdft. The sign of wi
        /// picks the order: when negative, the input is pre-combined and rdft runs before the
        /// rotation; otherwise rdft runs after it and the output is post-combined. Lengths of 2 or
        /// less are done in closed form.
        /// </summary>
        private static void ddct(int n, double wr, double wi, VectorDouble a)
        {
            int j;
            double xr, xi;

            if (n > 2)
            {
                double xr0 = 0.5;
                double xi0 = 0.5;
                // Starting rotation factors. Each loop step advances them by the increment wwi, so
                // no trigonometric calls are needed.
                double xr1 = 0.5 * (wr - wi);
                double xi1 = 0.5 * (wr + wi);
                double wwi = 2.0 * wi;

                if (wi < 0.0)
                {
                    xr = a.Vector[n - 1];

                    for (j = n - 2; j >= 2; j -= 2)
                    {
                        a.Vector[j + 1] = a.Vector[j] - a.Vector[j - 1];
                        a.Vector[j] = a.Vector[j] + a.Vector[j - 1];
                    }
                    a.Vector[1] = 2.0 * xr;
                    a.Vector[0] = a.Vector[0] * 2.0;
                    // rdft gets the cosine and sine of twice the angle: 1 − 2 sin²θ and 2 sin θ
                    // cos θ.
                    rdft(n, 1.0 - wwi * wi, wwi * wr, a);
                    // Swap the two rotation factors and reverse the step so the rotation below
                    // runs the other way.
                    xr = xr1;
                    xr1 = xi1;
                    xi1 = xr;
                    wwi = -wwi;
                }

                int k = n >> 1;
                // Rotate mirrored pairs (j, n−j) two at a time, advancing the factors after each.
                for (j = 1; j <= k - 3; j += 2)
                {
                    int l = n - j;
                    xr = xi1 * a.Vector[j] - xr1 * a.Vector[l];
                    a.Vector[j] = xr1 * a.Vector[j] + xi1 * a.Vector[l];
                    a.Vector[l] = xr;
                    xr0 = xr0 - wwi * xi1;
                    xi0 = xi0 + wwi * xr1;
                    xr = xi0 * a.Vector[j + 1] - xr0 * a.Vector[l - 1];
                    a.Vector[j + 1] = xr0 * a.Vector[j + 1] + xi0 * a.Vector[l - 1];
                    a.Vector[l - 1] = xr;
                    xr1 = xr1 - wwi * xi0;
                    xi1 = xi1 + wwi * xr0;
                }
                // The last mirrored pair and the middle entry, which the two-at-a-time loop leaves
                // out.
                j = k - 1;
                int kl = n - j;
                xr = xi1 * a.Vector[j] - xr1 * a.Vector[kl];
                a.Vector[j] = xr1 * a.Vector[j] + xi1 * a.Vector[kl];
                a.Vector[kl] = xr;
                a.Vector[k] = a.Vector[k] * (xi0 + wwi * xr1);

                if (wi >= 0.0)
                {
                    rdft(n, 1.0 - wwi * wi, wwi * wr, a);
                    xr = a.Vector[1];

                    for (j = 2; j <= n - 2; j += 2)
                    {
                        a.Vector[j - 1] = a.Vector[j] - a.Vector[j + 1];
                        a.Vector[j] = a.Vector[j] + a.Vector[j + 1];
                    }
                    a.Vector[n - 1] = xr;
                }
            }
            else if (wi >= 0.0)
            {
                // Length-2 case in closed form; its sign branch mirrors the larger case.
                xr = 0.5 * (wr + wi) * a.Vector[1];
                a.Vector[1] = a.Vector[0] - xr;
                a.Vector[0] = a.Vector[0] + xr;
            }
            else
            {
                xr = a.Vector[0] - a.Vector[1];
                a.Vector[0] = a.Vector[0] + a.Vector[1];
                a.Vector[1] = 0.5 * (wr - wi) * xr;
            }
        }

        /// <summary>
        /// Real-input transform of length n, done as the complex transform cdft on n/2 interleaved
        /// points plus a pass that combines mirrored entries k and n−k. As in ddct, the sign of wi
        /// decides whether cdft runs before or after the combining pass. Lengths of 4 or less are
        /// done directly.
        /// </summary>
        private static void rdft(int n, double wr, double wi, VectorDouble a)
        {
            int j, k, l, m;
            double xr, xi, yr, yi;
            double wd, wa, wkr, wb, wki;

            if (n > 4)
            {
                wkr = 0.0;
                wki = 0.0;
                // wa = sin² and wb = sin·cos of the angle, and wd steps the rotation factors in
                // the loop. wr and wi become the doubled angle for cdft.
                wa = wi * wi;
                wb = wi * wr;
                wd = wb * 4.0;
                wr = 1.0 - 2.0 * wa;
                wi = 2.0 * wb;

                if (wi >= 0.0)
                {
                    cdft(n, wr, wi, a);
                    xr = a.Vector[0] - a.Vector[1];
                    a.Vector[0] = a.Vector[0] + a.Vector[1];
                    a.Vector[1] = xr;
                }

                // Walk mirrored index pairs inward four entries at a time, from n/2 − 4 down to 4,
                // updating two rotation pairs per step.
                k = (n >> 1) - 4;

                while (k >= 4)
                {
                    m = n - k;
                    xi = a.Vector[k + 2] - a.Vector[m - 2];
                    xr = a.Vector[k + 3] + a.Vector[m - 1];
                    yr = wa * xi - wb * xr;
                    yi = wa * xr + wb * xi;
                    a.Vector[k + 2] = a.Vector[k + 2] - yr;
                    a.Vector[k + 3] = a.Vector[k + 3] - yi;
                    a.Vector[m - 2] = a.Vector[m - 2] + yr;
                    a.Vector[m - 1] = a.Vector[m - 1] - yi;
                    wkr = wkr + wd * wb;
                    wki = wki + wd * (0.5 - wa);
                    xi = a.Vector[k] - a.Vector[m];
                    xr = a.Vector[k + 1] + a.Vector[m + 1];
                    yr = wkr * xi - wki * xr;
                    yi = wkr * xr + wki * xi;
                    a.Vector[k] = a.Vector[k] - yr;
                    a.Vector[k + 1] = a.Vector[k + 1] - yi;
                    a.Vector[m] = a.Vector[m] + yr;
                    a.Vector[m + 1] = a.Vector[m + 1] - yi;
                    wa = wa + wd * wki;
                    wb = wb + wd * (0.5 - wkr);
                    k = k - 4;
                }
                // The pair at index 2 is handled last, outside the loop.
                j = n - 2;
                xi = a.Vector[2] - a.Vector[j];
                xr = a.Vector[3] + a.Vector[j + 1];
                yr = wa * xi - wb * xr;
                yi = wa * xr + wb * xi;
                a.Vector[2] = a.Vector[2] - yr;
                a.Vector[3] = a.Vector[3] - yi;
                a.Vector[j] = a.Vector[j] + yr;
                a.Vector[j + 1] = a.Vector[j + 1] - yi;

                if (wi < 0.0)
                {
                    // Unpack a[0] and a[1] before cdft runs in this direction.
                    a.Vector[1] = 0.5 * (a.Vector[0] - a.Vector[1]);
                    a.Vector[0] = a.Vector[0] - a.Vector[1];
                    cdft(n, wr, wi, a);
                }
            }
            else
            {
                if (wi < 0.0)
                {
                    a.Vector[1] = 0.5 * (a.Vector[0] - a.Vector[1]);
                    a.Vector[0] = a.Vector[0] - a.Vector[1];
                }
                if (n > 2)
                {
                    xi = a.Vector[0] - a.Vector[2];
                    xr = a.Vector[1] - a.Vector[3];
                    a.Vector[0] = a.Vector[0] + a.Vector[2];
                    a.Vector[1] = a.Vector[1] + a.Vector[3];
                    a.Vector[2] = xi;
                    a.Vector[3] = xr;
                }
                if (wi >= 0.0)
                {
                    xr = a.Vector[0] - a.Vector[1];
                    a.Vector[0] = a.Vector[0] + a.Vector[1];
                    a.Vector[1] = xr;
                }
            }
        }

        /// <summary>
        /// In-place radix-2 complex transform on n/2 points stored as interleaved real and
        /// imaginary parts. Each outer pass splits blocks of length nw into halves, adds and
        /// differences them and rotates the differences. It then halves nw and doubles the angle,
        /// and a final length-4 pass and bitrv2 reordering finish the transform.
        /// </summary>
        private static void cdft(int n, double wr, double wi, VectorDouble a)
        {
            int nw;
            for (nw = n; nw > 4; nw = nw >> 1)
            {
                int nwh = nw >> 1;
                double wds = 1.0;
                double wis = 0.0;
                // Rotation for the second point of each block (twice the incoming angle); wk steps
                // further rotation factors along the block.
                double wdq = 1.0 - 2.0 * wi * wi;
                double wiq = 2.0 * wi * wr;
                double wk = 2.0 * wiq;
                wr = wdq;
                wi = wiq;

                // First two points of every block: rotation 1 for the first, (wdq, wiq) for the
                // second.
                for (int jInner = 0; jInner <= n - nw; jInner += nw)
                {
                    int kInner = jInner + nwh;
                    double xrInner = a.Vector[jInner] - a.Vector[kInner];
                    double xiInner = a.Vector[jInner + 1] - a.Vector[kInner + 1];
                    a.Vector[jInner] = a.Vector[jInner] + a.Vector[kInner];
                    a.Vector[jInner + 1] = a.Vector[jInner + 1] + a.Vector[kInner + 1];
                    a.Vector[kInner] = xrInner;
                    a.Vector[kInner + 1] = xiInner;


                    xrInner = a.Vector[jInner + 2] - a.Vector[kInner + 2];
                    xiInner = a.Vector[jInner + 3] - a.Vector[kInner + 3];
                    a.Vector[jInner + 2] = a.Vector[jInner + 2] + a.Vector[kInner + 2];
                    a.Vector[jInner + 3] = a.Vector[jInner + 3] + a.Vector[kInner + 3];
                    a.Vector[kInner + 2] = wdq * xrInner - wiq * xiInner;
                    a.Vector[kInner + 3] = wdq * xiInner + wiq * xrInner;

                }

                for (int j = 4; j <= nwh - 4; j += 4)
                {
                    wds = wds - wk * wiq;
                    wis = wis + wk * wdq;
                    wdq = wdq - wk * wis;
                    wiq = wiq + wk * wds;

                    int i, k;
                    double xr, xi;
                    for (i = j; i <= n - nw + j; i += nw)
                    {
                        k = i + nwh;
                        xr = a.Vector[i] - a.Vector[k];
                        xi = a.Vector[i + 1] - a.Vector[k + 1];
                        a.Vector[i] = a.Vector[i] + a.Vector[k];
                        a.Vector[i + 1] = a.Vector[i + 1] + a.Vector[k + 1];
                        a.Vector[k] = wds * xr - wis * xi;
                        a.Vector[k + 1] = wds * xi + wis * xr;
                        xr = a.Vector[i + 2] - a.Vector[k + 2];
                        xi = a.Vector[i + 3] - a.Vector[k + 3];
                        a.Vector[i + 2] = a.Vector[i + 2] + a.Vector[k + 2];
                        a.Vector[i + 3] = a.Vector[i + 3] + a.Vector[k + 3];
                        a.Vector[k + 2] = wdq * xr - wiq * xi;
                        a.Vector[k + 3] = wdq * xi + wiq * xr;
                    }
                }
            }


            // Remaining length-4 butterflies, which need no rotation.
            if (nw > 2)
            {
                for (int j = 0; j <= n - 4; j += 4)
                {
                    double xr = a.Vector[j] - a.Vector[j + 2];
                    double xi = a.Vector[j + 1] - a.Vector[j + 3];
                    a.Vector[j] = a.Vector[j] + a.Vector[j + 2];
                    a.Vector[j + 1] = a.Vector[j + 1] + a.Vector[j + 3];
                    a.Vector[j + 2] = xr;
                    a.Vector[j + 3] = xi;
                }
            }

            // For n of 4 or less there are only two complex points, whose bit-reversed order is
            // the same, so no reordering is done.
            if (n > 4)
            {
                bitrv2(n, a);
            }
        }

        /// <summary>
        /// Bit-reversal permutation over complex entries of two doubles each. k tracks the
        /// bit-reversed counterpart of j. Swapping when j &lt; k, and swapping the mirrored pair
        /// when j &gt; k, exchanges each pair once.
        /// </summary>
        private static void bitrv2(int n, VectorDouble a)
        {
            int k = 0, j, ji, jk, l, m;
            int nh = n >> 2;
            int nm = nh << 1;
            int nmh = n - 2;

            for (j = 0; j <= nm - 4; j += 4)
            {
                double t, t1;
                if (j < k)
                {
                    t = a.Vector[j];
                    t1 = a.Vector[j + 1];
                    a.Vector[j] = a.Vector[k];
                    a.Vector[j + 1] = a.Vector[k + 1];
                    a.Vector[k] = t;
                    a.Vector[k + 1] = t1;
                }
                else if (j > k)
                {
                    ji = nmh - j;
                    jk = nmh - k;
                    t = a.Vector[ji];
                    t1 = a.Vector[ji + 1];
                    a.Vector[ji] = a.Vector[jk];
                    a.Vector[ji + 1] = a.Vector[jk + 1];
                    a.Vector[jk] = t;
                    a.Vector[jk + 1] = t1;
                }

                jk = nm + k;
                t = a.Vector[j + 2];
                t1 = a.Vector[j + 3];
                a.Vector[j + 2] = a.Vector[jk];
                a.Vector[j + 3] = a.Vector[jk + 1];
                a.Vector[jk] = t;
                a.Vector[jk + 1] = t1;
                // Bit-reversed increment of k: clear set bits from the top down, then set the
                // first clear one.
                l = nh;

                while (k >= l)
                {
                    k = k - l;
                    l = l >> 1;
                }
                k = k + l;
            }
        }


        /// <summary>
        /// The same bit-reversal permutation over single doubles; lengths of 2 or less are left
        /// unchanged.
        /// </summary>
        public static void bitrv(int n, VectorDouble a)
        {
            if (n > 2)
            {
                int l, m, k = 0;
                int nh = n >> 2;
                int nm = nh << 1;
                int nmh = n - 1;

                for (m = 0; m <= nm - 2; m += 2)
                {
                    double t;
                    if (m < k)
                    {
                        t = a.Vector[m];
                        a.Vector[m] = a.Vector[k];
                        a.Vector[k] = t;
                    }
                    else if (m > k)
                    {
                        l = nmh - m;
                        var l2 = nmh - k;
                        t = a.Vector[l];
                        a.Vector[l] = a.Vector[l2];
                        a.Vector[l2] = t;
                    }

                    t = a.Vector[m + 1];
                    a.Vector[m + 1] = a.Vector[nm + k];
                    a.Vector[nm + k] = t;
                    l = nh;

                    while (k >= l)
                    {
                        k = k - l;
                        l = l >> 1;
                    }

                    k = k + l;
                }
            }
        }
    }


}
