namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides an enumerated type to indicate whether or not an event should be sent for each scope
    /// in a hierarchy, or only for the root scope.
    /// </summary>
    public enum EventTriggerBehaviour
    {
        /// <summary>
        /// Events will trigger on all scopes.
        /// </summary>
        TriggerAll,

        /// <summary>
        /// Events will only be triggered on the root scope.
        /// </summary>
        TriggerRoot,



    }
}
