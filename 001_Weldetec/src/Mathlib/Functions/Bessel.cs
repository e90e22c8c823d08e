/*
 * Computes spherical Bessel functions j_n(x) from Bessel functions of half-integer order. jl
 * rejects negative x, answers x = 0 directly and otherwise calls sphbes, which evaluates J and Y
 * at order n + 0.5 through besseljy and scales them. Results are cached in fields keyed on the
 * last order and argument, so repeating a call with the same n and x returns the stored value
 * without recomputing.
 */
using System;
using Weldetec.Framework;

namespace Weldetec.Mathlib.Functions
{
	/// <summary>Methods that compute spherical Bessel functions.</summary>
	public class Bessel
	{
		/// <summary>
		/// Term counts used with the c1 and c2 Chebyshev tables; they equal the array lengths.
		/// </summary>
		private const int NUSE1 = 7;
		private const int NUSE2 = 8;
		/// <summary>
		/// Cap on the iterations of each continued fraction and series in besseljy.
		/// </summary>
		private const int MAXIT = 50000;
		/// <summary>
		/// Below this argument besseljy uses a power series for Y; at or above it, a complex
		/// continued fraction.
		/// </summary>
		private const double XMIN = 2.0;
		private double[] c1;
		private double[] c2;
		private double xo;
		private double nuo;
		private double jo;
		private double yo;
		private double jpo;
		private double ypo;
		private double sphjo;
		private double sphyo;
		private double sphjpo;
		private double sphypo;
		private int sphno;
		public double FPMIN;
		public double EPS = 1.0e-16;

		/// <summary>Contructs a Bessel instance with some internal arrays filled with constants.</summary>
		public Bessel()
		{
			FPMIN = 1e-30;

			// Sentinel keys, so the first call never matches the cache.
			xo = 9.99e99;
			nuo = 9.99e99;
			sphno = -9999;
			c1 = new double[] { -1.142022680371168, 6.5165112670737e-3, 3.087090173086e-4, -3.4706269649e-6, 6.9437664e-9, 3.67795e-11, -1.356e-13 };
			c2 = new double[] { 1.843740587300905, -7.68528408447867e-2, 1.2719271366546e-3, -4.9717367042e-6, -3.31261198e-8, 2.423096e-10, -1.702e-13, -1.49e-15 };
			
		}

		/// <summary>Gets the spherical Bessel function j_Nu(x) at integer index N.</summary>
		/// <param name="n">The index N.</param>
		/// <param name="x">The value of x.</param>
		/// <returns>The computed value j_Nu(x).</returns>
		public double jl(int n, double x)
		{
			// Recomputes only when n or x differs from the cached call.
			if (n != sphno || x != xo)
			{
				if(x > 0)
					sphbes(n, x);
				else if(x == 0)
				{
					// Resets the cached order so the next call recomputes, because xo is not
					// updated for x = 0.
					sphno = -9999;
					if (n == 0)
						sphjo = 1.0;
					else
						sphjo = 0.0;
				}
				else
					throw new ArgumentException("Invalid argument to Bessel.jl: x must be >= 0");
			}

			// A NaN result with x < n is returned as 0, and the cached value is replaced too.
			if(Double.IsNaN(sphjo) && x < n)
				sphjo = 0;

			return sphjo;
		}

		private double sphbesy(int n, double x)
		{
			if (n != sphno || x != xo)
				sphbes(n, x);
			return sphyo;

		}

		private void besseljy(double nu, double x)
		{
			double PI = Math.PI;
			double a, b, br, bi, c, cr, ci, d, del, del1, den, di, dlr, dli, dr, e, f, fact, fact2, fact3, ff, gam, gam1, gam2, gammi, gampl, h, p, pimu, pimu2, q, r, rjl, rjl1, rjmu, rjp1, rjpl, rjtemp, ry1, rymu, rymup, rytemp, sum, sum1, temp, w, x2, xi, xi2, xmu, xmu2, xx;
			int i, isign, l, nl;

			if (x <= 0.0 || nu < 0.0)
				throw new WeldetecException("bad arguments in besseljy");

			// nl is the number of recurrence steps between nu and the reduced order xmu = nu - nl.
			// For x < 2, nu = 2.5 gives nl = 3 and xmu = -0.5; for x = 3, nu = 4.5, the other
			// branch gives nl = 3 and xmu = 1.5.
			if (x < XMIN)
				nl = (int)(nu + 0.5);
			else
				nl = (int)Math.Max(0.0, nu - x + 1.5);
			xmu = nu - nl;
			xmu2 = xmu * xmu;
			xi = 1.0 / x;
			xi2 = 2.0 * xi;
			w = xi2 / PI;
			isign = 1;
			h = nu * xi;
			if (h < FPMIN)
				h = FPMIN;
			b = xi2 * nu;
			d = 0.0;
			c = h;
			// Continued fraction for J'/J at order nu, with FPMIN substituted for near-zero terms
			// to avoid dividing by zero; isign flips on each negative denominator to give the sign
			// of J.
			for (i = 0; i < MAXIT; i++)
			{
				b = b + xi2;
				d = b - d;
				if (Math.Abs(d) < FPMIN)
					d = FPMIN;
				c = b - 1.0 / c;
				if (Math.Abs(c) < FPMIN)
					c = FPMIN;
				d = 1.0 / d;
				del = c * d;
				h = del * h;
				if (d < 0.0) {
					isign = -isign;
				}
				if (Math.Abs(del - 1.0) <= EPS)
					break;
			}
			if (i >= MAXIT)
				throw new WeldetecException("x too large in besseljy; try asymptotic expansion");
			// Starts the downward recurrence from an arbitrary tiny value with that sign; rjl1 and
			// rjp1 keep the unnormalized values at nu, rescaled later by rjmu/rjl.
			rjl = isign * FPMIN;
			rjpl = h * rjl;
			rjl1 = rjl;
			rjp1 = rjpl;
			fact = nu * xi;
			for (l = nl - 1; l >= 0; l--)
			{
				rjtemp = fact * rjl + rjpl;
				fact = fact - xi;
				rjpl = fact * rjtemp - rjl;
				rjl = rjtemp;
			}
			if (rjl == 0.0)
				rjl = EPS;
			// f is J'/J at the reduced order, a ratio that does not depend on the unknown scale.
			f = rjpl / rjl;
			// Small-x branch: sums a series for Y at orders xmu and xmu+1, with gamma factors from
			// chebev, then gets J at xmu from the Wronskian w = 2/(pi x).
			if (x < XMIN)
			{
				x2 = 0.5 * x;
				pimu = PI * xmu;
				fact = Math.Abs(pimu) < EPS ? 1.0 : pimu / Math.Sin(pimu);
				d = -Math.Log(x2);
				e = xmu * d;
				fact2 = Math.Abs(e) < EPS ? 1.0 : Math.Sinh(e) / e;
				// Maps |xmu| <= 0.5 into [-1, 1], the range of a Chebyshev series: xmu = 0 gives
				// -1 and xmu = ±0.5 gives 1.
				xx = 8.0 * (xmu * xmu) - 1.0;
				gam1 = chebev(c1, NUSE1, xx);
				gam2 = chebev(c2, NUSE2, xx);
				gampl = gam2 - xmu * gam1;
				gammi = gam2 + xmu * gam1;
				ff = 2.0 / PI * fact * (gam1 * Math.Cosh(e) + gam2 * fact2 * d);
				e = Math.Exp(e);
				p = e / (gampl * PI);
				q = 1.0 / (e * PI * gammi);
				pimu2 = 0.5 * pimu;
				fact3 = Math.Abs(pimu2) < EPS ? 1.0 : Math.Sin(pimu2) / pimu2;
				r = PI * pimu2 * fact3 * fact3;
				c = 1.0;
				d = -x2 * x2;
				sum = ff + r * q;
				sum1 = p;
				for (i = 1; i <= MAXIT; i++)
				{
					ff = (i * ff + p + q) / (i * i - xmu2);
					c *= d / i;
					p = p / (i - xmu);
					q = q / (i + xmu);
					del = c * (ff + r * q);
					sum += del;
					del1 = c * p - i * del;
					sum1 += del1;
					if (Math.Abs(del) < (1.0 + Math.Abs(sum)) * EPS)
						break;
				}
				if (i > MAXIT)
					throw new WeldetecException("bessy series failed to converge");
				rymu = -sum;
				ry1 = -sum1 * xi2;
				rymup = xmu * xi * rymu - ry1;
				rjmu = w / (rymup - f * rymu);
			}
			else
			{
				// Large-x branch: a complex continued fraction gives p + iq, from which gam, J at
				// xmu (signed like rjl) and Y at xmu follow.
				a = 0.25 - xmu2;
				p = -0.5 * xi;
				q = 1.0;
				br = 2.0 * x;
				bi = 2.0;
				fact = a * xi / (p * p + q * q);
				cr = br + q * fact;
				ci = bi + p * fact;
				den = br * br + bi * bi;
				dr = br / den;
				di = -bi / den;
				dlr = cr * dr - ci * di;
				dli = cr * di + ci * dr;
				temp = p * dlr - q * dli;
				q = p * dli + q * dlr;
				p = temp;
				for (i = 1; i < MAXIT; i++)
				{
					a += 2 * i;
					bi = bi + 2.0;
					dr = a * dr + br;
					di = a * di + bi;
					if (Math.Abs(dr) + Math.Abs(di) < FPMIN)
						dr = FPMIN;
					fact = a / (cr * cr + ci * ci);
					cr = br + cr * fact;
					ci = bi - ci * fact;
					if (Math.Abs(cr) + Math.Abs(ci) < FPMIN)
						cr = FPMIN;
					den = dr * dr + di * di;
					dr = dr / den;
					di = -(di / den);
					dlr = cr * dr - ci * di;
					dli = cr * di + ci * dr;
					temp = p * dlr - q * dli;
					q = p * dli + q * dlr;
					p = temp;
					if (Math.Abs(dlr - 1.0) + Math.Abs(dli) <= EPS)
						break;
				}
				if (i >= MAXIT)
					throw new WeldetecException("cf2 failed in besseljy");
				gam = (p - f) / q;
				rjmu = Math.Sqrt(w / ((p - f) * gam + q));
				rjmu = SIGN(rjmu, rjl);
				rymu = rjmu * gam;
				rymup = rymu * (p + q / gam);
				ry1 = xmu * xi * rymu - rymup;
			}
			// Scales the downward-recurrence values to the true J and J' at order nu.
			fact = rjmu / rjl;
			jo = rjl1 * fact;
			jpo = rjp1 * fact;
			// Y is carried upward nl times from xmu to nu.
			for (i = 1; i <= nl; i++)
			{
				rytemp = (xmu + i) * xi2 * ry1 - rymu;
				rymu = ry1;
				ry1 = rytemp;
			}
			yo = rymu;
			ypo = nu * xi * rymu - ry1;
			// Records the cache keys that jnu and ynu check.
			xo = x;
			nuo = nu;
		}

		private double jnu(double nu, double x)
		{
			if (nu != nuo || x != xo)
				besseljy(nu, x);
			return jo;
		}

		private double ynu(double nu, double x)
		{
			if (nu != nuo || x != xo)
				besseljy(nu, x);
			return yo;
		}

		private void sphbes(int n, double x)
		{
			// Value of sqrt(pi/2); j_n(x) = sqrt(pi/(2x)) J_(n+1/2)(x), and likewise for y_n.
			double rtpiso2 = 1.2533141373155003;
			double factor;

			if (n < 0 || x <= 0.0)
				throw new ArgumentException("bad arguments in sphbes");

			double nu;
			nu = n + 0.5;
			besseljy(nu, x);
			factor = rtpiso2 / Math.Sqrt(x);
			sphjo = factor * jo;
			sphyo = factor * yo;
			// The product rule on the x^(-1/2) factor adds -j_n/(2x) to the scaled derivative.
			sphjpo = factor * jpo - sphjo / (2.0 * x);
			sphypo = factor * ypo - sphyo / (2.0 * x);
			sphno = n;
		}

		/// <summary>
		/// Clenshaw recurrence that sums m Chebyshev terms of c at x, weighting c[0] by one half.
		/// </summary>
		private double chebev(double[] c, int m, double x)
		{
			double d = 0.0, sv;
			double y = 0.0;
			int j;
			for (j = m - 1; j > 0; j--)
			{
				sv = d;
				d = 2.0 * x * d - y + c[j];
				y = sv;
			}
			return x * d - y + 0.5 * c[0];
		}

		/// <summary>
		/// Returns the magnitude of a with the sign of b, treating b = 0 as positive.
		/// </summary>
		private static double SIGN(double a, double b)
		{
			return ((b) >= 0.0 ? Math.Abs(a) : -Math.Abs(a));
		}

	}
}
