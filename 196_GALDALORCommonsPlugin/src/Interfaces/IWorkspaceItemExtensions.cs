namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System;

    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// A static class for extension methods regarding IWorkspaceItemExtensions.
    /// </summary>
    public static class IWorkspaceItemExtensions
    {
        /// <summary>
        /// Determines whether the current instance is equal to or a sub-item of the given other item.
        /// </summary>
        /// <param name="thisItem">The current item.</param>
        /// <param name="otherItem">The other item to compare with.</param>
        /// <returns>Boolean.</returns>
        public static bool IsEqualToOrSubItemOf(this IWorkspaceItem thisItem, IWorkspaceItem otherItem)
        {
            // The same instance counts as equal, including when both are null.
            if (ReferenceEquals(thisItem, otherItem))
            {
                return true;
            }

            // Only items that implement IRelationalObject can be sub-items.
            var relationalThisItem = thisItem as IRelationalObject;

            // Only the direct parent is checked, so grandchildren return false.
            return relationalThisItem != null && Object.Equals(relationalThisItem.GetParent(), otherItem);
        }
    }
}
