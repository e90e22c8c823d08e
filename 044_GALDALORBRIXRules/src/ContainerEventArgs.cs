namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Enumeration of container event types.
    /// </summary>
    /// 
    public enum ContainerEventTypes
    {
        /// <summary>
        /// Container was created event type
        /// </summary>
        ContainerCreated=0,
        /// <summary>
        /// Container was loaded from bulkStorage event type
        /// </summary>
        ContainerLoaded = 1,
        /// <summary>
        /// Container was removed
        /// </summary>
        ContainerRemoved = 2,
        /// <summary>
        /// Container has been modified
        /// </summary>
        ContainerModified = 3,
        /// <summary>
        /// Container has been saved to bulkStorage
        /// </summary>
        ContainerSaved = 4,
        /// <summary>
        /// Container encountered error during validation.
        /// </summary>
        ContainerValidationError = 5,
    }

    /// <summary>
    /// Event handler for container events
    /// </summary>
    /// <typeparam name="ContainerType">Container type</typeparam>
    /// <typeparam name="ItemType">Event item type</typeparam>
    /// <param name="container">Container that is receiving the event</param>
    /// <param name="eventInfo">Event arguments</param>
    /// 
    public delegate void ContainerModified<ContainerType,ItemType>(ContainerType container, ContainerEventArgs<ContainerType,ItemType> eventInfo);
}
