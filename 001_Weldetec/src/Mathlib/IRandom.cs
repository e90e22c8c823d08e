/*
 * Declares a random number source that draws one value or an array of n.
 */
namespace Weldetec.Mathlib
{
	public interface IRandom
	{
		double DrawOne();

		double[] DrawMany(int n);
	}
}
