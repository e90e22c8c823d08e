using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Summary description for IOfflineProgress.
	/// </summary>
	public interface IOfflineProgress
	{
		string ProgressMessage { get; set;}				// maybe used to give feedback in a progress bar
		/// <summary>
		/// The 0-100 range is a convention only, and nothing here enforces it.
		/// </summary>
		int Progress { get; set;}						// a progress bar value, 0 - 100
		bool Cancel { get; }							// user said "stop whatever you are doing"
		bool HeededCancel { get; set; }					// app sets
	}
}
