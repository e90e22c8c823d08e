namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	///  Axis types.
	/// </summary>
	public enum AxisType
	{
		/// <summary>
		/// Linear axis.
		/// </summary>
		Linear,

		/// <summary>
		/// Logarithmic axis.
		/// </summary>
		Logarithmic
	}
}
