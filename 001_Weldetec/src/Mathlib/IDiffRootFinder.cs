/*
 * Declares a root finder between x1 and x2 to accuracy eps that uses a derivative, given either as
 * one FDf-returning function or as separate f and df.
 */
using System;

namespace Weldetec.Mathlib
{
public interface IDiffRootFinder
	{
		double FindRoot(Func<double, FDf> fDf, double x1, double x2, double eps);

		double FindRoot(Func<double, double> f, Func<double, double> df, double x1, double x2, double eps);
	}
}
