using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for IMeasurementFinder.
	/// </summary>
	public interface IMeasurementFinder
	{
		/// <summary>
		/// Finder for a measurement by object identifier; it does not extend IFinder.
		/// </summary>
		Measurement Find(Guid oid);
	}
}
