namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// There are no explicit values, so Direct is 0, the default of an unset field.
	/// </summary>
	public enum BFConnectionType 
	{
		Direct,						// via .NET Remoting
		SOAP,						// via SOAP
		Offline,					// Offline - no connection to btBRIX
		typeNone,					// no desktop, so no connection known
		Local						// in-process business facade on this machine
	}
}
