namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// Status of a calculation run and type of its log messages, as kept in a start-up file's
	/// ResultValue and LMessage.Type: 0 is a failed run, 1 a run that went well.
	/// </summary>
	public enum RTEventMessageType
	{
		LFail = 0,
		LOK = 1,
		LError = 2
	}
}
