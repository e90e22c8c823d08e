using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Annotations
{
    /// <summary>
    /// Indicates how method, constructor invocation, or property access
    /// over collection type affects the contents of the collection.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// Indicates that the collection is not accessed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether the method is used for reading operations.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Indicates whether the method is used for changing existing content
        /// of the collection, but not adding new elements.
        /// </summary>
        ModifyExistingContent = 2,
        /// <summary>
        /// Indicates whether the method is used for changing existing content
        /// of the collection, including adding new elements.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4 // includes "modify existing content"
    }
}
