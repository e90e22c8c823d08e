namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// IProtocolFinder
	/// </summary>
	public interface IProtocolFinder : IFinder
	{
		/// <summary>
		/// Find by name (unique).
		/// </summary>
		Protocol Find(string name);
		/// <summary>
		/// Find by name and code.
		/// </summary>
		Protocol Find(string name, string code);
		/// <summary>
		/// Returns the protocols for which IsTopProtocol is true.
		/// </summary>
		Protocols FindTopProtocols();
	}
}
