namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// delegate for progress events.
	/// </summary>
	public delegate void LogProgressHandler( int progress, int max );
	/// <summary>
	/// IlogWriter - delegate based interface to for dealing with loglines during save.
	/// All application layers should supply an implementor of this interface for getting
	/// nice info-lines when saving a list from Transaction object.
	/// </summary>
	public interface ILogWriter
	{

		/// <summary> Increment the progress bar.</summary>
		void IncrementProgress();

		/// <summary>Init the progress bar.</summary>
		/// <param name ="max">The max value for progress.</param>
		void InitProgress(int max);
		/// <summary>
		/// Hook for sending progress events.
		/// </summary>
		LogProgressHandler ProgressMessenger  {get; set;}
	}
}
