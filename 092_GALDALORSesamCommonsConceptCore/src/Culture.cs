namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Culture enumeration
	/// </summary>
	public enum Culture
	{
		/// <summary>
		/// Local culture
		/// </summary>
		Local,

		/// <summary>
		/// Invariant culture
		/// </summary>
		Invariant,
	}
}
