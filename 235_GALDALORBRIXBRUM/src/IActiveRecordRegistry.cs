namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for IActiveRecordRegistry.
	/// </summary>
	public interface IActiveRecordRegistry
	{
		/// <summary>
		/// Records the given active record with this registry.
		/// </summary>
		void RegisterActiveRecord(IActiveRecord activeRecord);
	}
}
