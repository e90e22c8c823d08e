/*
 * Declares a distribution with density, cumulative probability, its inverse, and conversion to and
 * from a standardized value.
 */
namespace Weldetec.Mathlib
{
	public interface IProbabilityDistribution
	{
		double Density(double x);

		double Probability(double x);

		double Inverse(double p);

		double FromStandardValue(double x);

		double ToStandardValue(double x);
	}


}
