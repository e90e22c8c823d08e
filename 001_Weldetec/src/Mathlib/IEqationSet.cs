namespace Weldetec.Mathlib
{
	/// <summary>
	/// Eval writes into y in place, so the caller allocates it at the right length.
	/// </summary>
	public interface IEqationSet
	{
		/// <summary>
		/// Evalutes the function at the argument given by the vectorial input
		/// parameter and stores the evaluated values in the vector output
		/// parameter.
		/// </summary>
		/// <param name="x">A vector of function arguments.</param>
		/// <param name="y">A vector to store evaluated function values.</param>
		void Eval (double[] x, double[] y);

	}
}
