namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>A task queued through the task execution service, with its status and progress.</summary>
    public interface IActivity
    {
        /// <summary>Gets the concept the task was started for.</summary>
        IConcept Owner { get; }

        /// <summary>Gets the current status.</summary>
        ActivityStatus Status { get; }

        /// <summary>Gets the percent complete in the range [0.0, 100.0], as the task reports it on its scope.</summary>
        double Progress { get; }

        /// <summary>Aborts the activity: a queued one never starts, a running one stops at its task's next abort check.</summary>
        void Abort();

        /// <summary>Suspends a running activity at its task's next suspend check.</summary>
        void Suspend();

        /// <summary>Resumes a suspended activity.</summary>
        void Resume();
    }
}
