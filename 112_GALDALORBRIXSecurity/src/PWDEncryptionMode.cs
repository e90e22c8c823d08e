namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Password storage options.
	/// </summary>
	public enum PWDEncryptionMode
	{
		/// <summary>
		/// No encryption.
		/// </summary>
		None = 0,
		/// <summary>
		///  Keeps data and decrypts it when retrieved. 
		/// </summary>
		Encrypt,
		/// <summary>
		/// One-way conversion of password to irreversible hash.
		/// </summary>
		Hash,
	}
}
