namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Enumeration of item event types
    /// </summary>
    /// 
    public enum ItemEventTypes
    {
        /// <summary>
        /// Item was created...
        /// </summary>
        ItemCreated=0,
        /// <summary>
        /// Item was deleted...
        /// </summary>
        ItemDeleted=1,
        /// <summary>
        /// Item was added...
        /// </summary>
        ItemAdded=2,
        /// <summary>
        /// Item was modified
        /// </summary>
        ItemModified=3,
        /// <summary>
        /// Item encountered an error during validation.
        /// </summary>
        ItemValidationError = 4,
    }

    /// <summary>
    /// Event handler for item events
    /// </summary>
    /// <typeparam name="ItemType">Event item type</typeparam>
    /// <param name="item">Item that is receiving the event</param>
    /// <param name="eventInfo">Event arguments</param>
    /// 
    public delegate void ItemModified<ItemType>(ItemType item, ItemEventArgs<ItemType> eventInfo);
}
