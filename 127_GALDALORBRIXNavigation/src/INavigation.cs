namespace GALDALOR.BRIX.Navigation
{
	using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Navigation.DS;

    /// <summary>
    /// Business facade interface for managing the menu and authorisation structure.
    /// </summary>
    /// <navigation>
    /// design.technical.class
    /// </navigation>
    public interface INavigation
    {
        /// <summary>
        /// Retrieves menu group data by Alias (all if null or empty).
        /// </summary>
        /// <param name="menuGroupAlias">The menu group's alias (all if null or empty).</param>
        /// <param name="menuGroups">The menu groups.</param>
        /// <param name="errorMsg">error in string format.</param>
        /// <returns>True if successful.</returns>
        bool RetrieveMenuGroups(string menuGroupAlias, out MenuGroup[] menuGroups, out string errorMsg);

        /// <summary>
        /// Retrieves menu group data by Alias.
        /// </summary>
        /// <param name="menuGroupAlias">The menu group's alias.</param>
        /// <param name="menuGroup">The menu group.</param>
        /// <param name="errorMsg">error in string format.</param>
        /// <returns>True if successful.</returns>
        bool RetrieveMenuGroup(string menuGroupAlias, out MenuGroup menuGroup, out string errorMsg);

        /// <summary>
        /// Saves a menu group.
        /// </summary>
        /// <param name="menuGroup">The menu group to save.</param>
        /// <param name="errorMsg">Returns an error in case of a problem.</param>
        /// <returns>True if successful.</returns>
        bool SaveMenuGroup(MenuGroup menuGroup, out string errorMsg);

        /// <summary>
        /// Deletes a menu group by Alias (removing all menus and items).
        /// </summary>
        /// <param name="menuGroupAlias">The menu group's alias.</param>
        /// <param name="errorMsg">error in string format.</param>
        /// <returns>True if successful.</returns>
        bool DeleteMenuGroup(string menuGroupAlias, out string errorMsg);
    }
}
