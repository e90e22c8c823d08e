namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// Interface definition for progress indicator to be used throughout the core code
	/// and UI front-end.
	/// </summary>
	/// <remarks>
	/// This interface has no internal branding, it is bucketed here as it is also
	/// intended to be referenced by front-end code which needs to reference "IProgress"
	/// </remarks>
    public interface IProgress
    {
        /// <summary>
        /// Shared between core code and the front end, so members cannot change without rebuilding
        /// both sides.
        /// </summary>
        string InfoText { get; set; }
        void ReportProgress(int percentProgress);
        void ReportProgress(int percentProgress, object userState);
        /// <summary>
        /// Long-running work is expected to poll this and stop when it becomes true.
        /// </summary>
        bool CancellationPending { get; }
    }
}
