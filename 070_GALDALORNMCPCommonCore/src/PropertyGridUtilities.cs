using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Builds reduced property-grid lists: copies named descriptors from a type's full list into
    /// the list shown, or takes them out again.
    /// </summary>
    public static class PropertyGridUtilities
    {
        /// <summary>
        /// Adds the descriptor called name from source to target; a name that source lacks, or that
        /// target already holds, changes nothing.
        /// </summary>
        public static void AddProperty(PropertyDescriptorCollection source, PropertyDescriptorCollection target, string name)
        {
            var descriptor = source.Find(name, false);
            if (descriptor != null && target.Find(name, false) == null)
            {
                target.Add(descriptor);
            }
        }

        /// <summary>
        /// Removes the descriptor called name from target; source is the full list it came from.
        /// </summary>
        public static void RemoveProperty(PropertyDescriptorCollection source, PropertyDescriptorCollection target, string name)
        {
            var descriptor = target.Find(name, false);
            if (descriptor != null)
            {
                target.Remove(descriptor);
            }
        }
    }
}
