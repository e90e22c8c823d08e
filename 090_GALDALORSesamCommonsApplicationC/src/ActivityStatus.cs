namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// The states of an activity. Callers name the same state in two ways: Queued and Pending for
    /// an activity waiting for a free processor, InProgress and Running for one whose task runs.
    /// </summary>
    public enum ActivityStatus
    {
        Queued,
        Starting,
        InProgress,
        Suspended,
        Completed,
        Faulted,
        Aborted
    }
}
