namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Uniqueness is assumed for both name and code!
	/// </summary>
	public interface ISoftwareProtocolFinder : IFinder
	{
		/// <summary>
		/// Lookup by name, taken as unique.
		/// </summary>
		SoftwareProtocol Find(string name);
		/// <summary>
		/// Lookup by code, taken as unique.
		/// </summary>
		SoftwareProtocol FindByCode(string code);
	}
}
