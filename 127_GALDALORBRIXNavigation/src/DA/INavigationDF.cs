namespace GALDALOR.BRIX.Navigation.DA
{
	using System;
	using GALDALOR.BRIX.Navigation.DS;

	/// <summary>
	/// Data facade interface used internally by the business facade.
	/// </summary>
	/// <navigation>
	/// design.technical.class
	/// </navigation>
    internal interface INavigationDF
    {
		/// <summary>
		/// Saves changes made to the passed dataset that contains MenuGroup data.
		/// </summary>
		/// <param name="ds">The dataset containing data to save.</param>
		void CommitChanges(DSNavigation ds);

		/// <summary>
		/// Commits changes made to the passed dataset that contains MenuGroup data.
		/// </summary>
		/// <param name="ds">The dataset containing modified data to save.</param>
        void CommitImport(DSNavigation ds);

        /// <summary>
        /// Retrieves menu group data.
        /// </summary>
        /// <param name="menuGroupAlias">The menu group's alias (all if null or empty).</param>
        /// <returns>A dataset with menu group data.</returns>
        DSNavigation GetMenuGroups(string menuGroupAlias);

        /// <summary>
        /// Retrieves menu group data.
        /// </summary>
        /// <param name="menuGroupAlias">The menu group's alias.</param>
        /// <param name="menuGroupOID">The menu group's unique identifier.</param>
		/// <returns>A dataset with menu group data.</returns>
        DSNavigation GetMenuGroup(Guid menuGroupOID, string menuGroupAlias);

		/// <summary>
		/// Deletes menu data including all menu items.
		/// </summary>
        /// <param name="menuGroupAlias">The menu group's alias.</param>
        void DeleteMenuGroup(string menuGroupAlias);
    }
}
