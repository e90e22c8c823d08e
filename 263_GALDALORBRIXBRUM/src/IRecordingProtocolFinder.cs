using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// IRecordingProtocolFinder.
	/// </summary>
	public interface IRecordingProtocolFinder : IFinder
	{
		/// <summary>
		/// Find, unique.
		/// </summary>
		RecordingProtocol Find(string name);
		/// <summary>
		/// Find by name and code.
		/// </summary>
		/// <returns>RecordingProtocol</returns>
		RecordingProtocol Find(string name, string code);

		/// <summary>
		/// Select
		/// </summary>
		List<RecordingProtocol> Select<P>(string name, string code) where P: RecordingProtocol;
		
	}
}
