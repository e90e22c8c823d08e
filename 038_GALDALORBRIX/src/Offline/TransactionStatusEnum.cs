namespace GALDALOR.BRIX.Offline
{
	/// <summary>
	/// The statuses a transaction can have, these are identical to those of the
	/// 't_transaction_status' database table
	/// </summary>
	public enum TransactionStatusEnum 
	{
		/// <summary>
		/// These numbers mirror t_transaction_status, so keep them aligned with the table.
		/// </summary>
		Undefined			= 0,
		NotSynchronised	= 1,
		BeingSynchronised	= 2,
		Synchronised		= 3,
		Failed				= 4,
		Suspended			= 5
	}
}
