using System;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	/// <summary>
	/// Defines the requirements for a root finder.
	/// </summary>
public interface IRootFinder
	{
		/// <summary>
		/// Looks for a root between x1 and x2 to accuracy eps.
		/// </summary>
		double FindRoot(Func<double, double> f, double x1, double x2, double eps);
	}
}
