/*
 * Integrates f over [a,b] by Romberg extrapolation of trapezoid estimates, using one of two
 * schemes chosen at construction. The constructor picks the scheme and allocates its scratch
 * arrays, and Integrate dispatches on the stored choice; an unmatched choice returns NaN. Both
 * schemes keep their working arrays in fields, so every call on one instance reuses the same
 * storage.
 */
using System;
using Weldetec.Framework;

namespace Weldetec.Integrator
{
	///<summary>This integrator implements the classic Romberg integrator method.</summary>
	public class RombergIntegrator : BaseIntegrator, Weldetec.MathInterface.IIterativeFunctionIntegrator
	{
		private const int JMAX = 20;
		private double[] s = new double[JMAX];
		/// <summary>
		/// Holds 4^i, the extrapolation weights for the simple scheme, filled once by
		/// _InitSimpleImplementation.
		/// </summary>
		private double[] powers = new double[JMAX];
		private RombergIntegrationImplementation _implementationUsed;
		private double[] _row1;
		private double[] _row2;

		public RombergIntegrator()
		{
			_InitSimpleImplementation();
		}

		public RombergIntegrator(RombergIntegrationImplementation implementationUsed)
		{
			_implementationUsed = implementationUsed;
			switch(implementationUsed)
			{
				case RombergIntegrationImplementation.Simple:
					_InitSimpleImplementation();
					break;
				case RombergIntegrationImplementation.Mofa:
					_InitMofaImplementation();
					break;
			}
		}

		public double Integrate(Func<double, double> f, double a, double b)
		{
			double integratedValue = double.NaN;
			switch(_implementationUsed)
			{
				case RombergIntegrationImplementation.Simple:
					integratedValue = _SimpleImplementation(f, a, b);
					break;
				case RombergIntegrationImplementation.Mofa:
					integratedValue = _MofaImplementation(f, a, b);
					break;
			}
			return integratedValue;
		}

		private void _InitSimpleImplementation()
		{
			powers[0] = 1;
			for (int i = 1; i < JMAX; i++)
				powers[i] = Math.Pow(4.0, i);
		}

		private void _InitMofaImplementation()
		{
			_row1 = new double[JMAX];
			_row2 = new double[JMAX];
		}

		private double _SimpleImplementation(Func<double, double> f, double a, double b)
		{
			int j, k;
			double eps = EPS;
			double dss = double.NaN;
			for (j = 1; j < JMAX; j++)
				s[j] = double.NaN;
			for (k = 1; k < JMAX; k++)
			{
				// s[1..k] becomes row k of the tableau in place: dss saves the previous row's s[j]
				// before it is overwritten, because the next column's formula still needs it.
				for (j = 1; j <= k; j++)
				{
					if (j == 1)
					{
						dss = s[j];
						s[j] = this.Trapezoid(f, a, b, k);
					}
					else
					{
						// Combines the new and old values of column j-1; for j=2 this is (4*T_new
						// - T_old)/3.
						s[k] = (powers[j - 1] * s[j - 1] - dss) / (powers[j - 1] - 1.0);
						dss = s[j];
						s[j] = s[k];
					}
				}
				// Stops when the two highest columns of the row agree within relative tolerance
				// EPS, or when both are exactly zero, which the relative test cannot catch.
				if (k > 1 && (Math.Abs(s[k] - s[k - 1]) < eps * Math.Abs(s[k - 1]) || (s[k] == 0.0 && s[k - 1] == 0.0)))
					return s[k];
			}
			throw new WeldetecException("Too many steps in routine RombergIntegrator.Integrate (default implementation)");
		}

		// based on iterative trapezoidal integration with polynomial extrapolation (using Neville (Aitken) algorithm) to approximate the higher order terms
		// steps are refined to keep error small
		private double _MofaImplementation(Func<double, double> func, double a, double b)
		{
			if (a == b)
				return 0;

			double h = b - a;
			double eps = EPS;
			double[] row1 = _row1;
			double[] row2 = _row2;

			// Trapezoid estimate with one interval of width h.
			row1[0] = (h / 2.0) * (func(a) + func(b));
			
			double error = double.MaxValue;
			int nRefinements = 0;
			int nSteps = 1;
			while (error > eps && nRefinements < JMAX)
			{
				nRefinements++;
				nSteps *= 2;
				
				// swap rows
				double[] tempRow = row1;
				// Only the local references swap: the previous row becomes row2, and the older
				// array is overwritten as the new row.
				row1 = row2;
				row2 = tempRow;
				
				h /= 2.0;

				// compute summation: Step 2 in Mofa
				double sum = 0;
				// Only odd-indexed points are new, since even ones were summed at coarser levels;
				// for nSteps=2, h=(b-a)/2 and the sum is just f(a+h).
				int end = nSteps - 1;
				for (int p = 1; p <= end; p += 2)
					sum += func(a + p * h);

				// Halving the coarser estimate and adding the new points times h gives the
				// trapezoid value at the finer spacing.
				row1[0] = row2[0] / 2.0 + sum * h;

				// compute extrapolation terms: Step 3 in Mofa
				for (int k = 1; k <= nRefinements; k++)
					row1[k] = row1[k - 1] + (row1[k - 1] - row2[k - 1]) / (Math.Pow(4.0, k) - 1.0);

				// compute new error: Step 4 in Mofa
				error = Math.Abs(row1[nRefinements] - row1[nRefinements - 1]);
			}

			if (nRefinements >= JMAX)
				throw new WeldetecException("Too many steps in routine RombergIntegrator.Integrate (Mofa implementation)");

			return row1[nRefinements];
		}
	}
}
