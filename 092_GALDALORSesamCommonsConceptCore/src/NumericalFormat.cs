namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Numerical format types.
	/// </summary>
	public enum NumericalFormat
	{
		/// <summary>
		/// Scientific numerical format.
		/// </summary>
		Scientific = 1,

		/// <summary>
		/// Decimal numerical format.
		/// </summary>
		Decimal = 2
	}
}
