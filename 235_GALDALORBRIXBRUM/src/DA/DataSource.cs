using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA
{
	/// <summary>
	/// Defines the type of source data
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// undefined data source
		/// </summary>
		Undefined,
		/// <summary>
		/// MS SQL Server dataprovider
		/// </summary>
		SQLServer,
		/// <summary>
		/// Oracle data provider
		/// </summary>
		Oracle
	}
}
