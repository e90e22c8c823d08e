namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;

    /// <summary>
    ///     Service that manages recent workspaces.
    /// </summary>
    public interface IRecentWorkspacesService
    {
        /// <summary>
        /// Adds or updates the recent workspace item.
        /// </summary>
        /// <param name="item"> The recent workspace item to add or update.</param>
        void AddOrUpdateRecentWorkspaceItem(RecentWorkspaceItem item);

        /// <summary>
        /// Gets the recent workspace items.
        /// </summary>
        /// <param name="reload"> Indicates if shall reload the recent workspace items.</param>
        /// <returns> The collection of recent workspace item.</returns>
        IEnumerable<RecentWorkspaceItem> GetRecentWorkspaceItems(bool reload = false);

        /// <summary>
        /// Removes the recent workspace item specified item.
        /// </summary>
        /// <param name="item"> The recent workspace item to remove.</param>
        void RemoveRecentWorkspaceItem(RecentWorkspaceItem item);
    }
}
