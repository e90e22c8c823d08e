namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// All implementation of security must inherit this interface
    /// </summary>
    public interface IBRIXSecurity
    {
        /// <summary>
        /// Selects users that math the arguments. Note that operator is always * (all match)
        /// </summary>
        /// <param name="signatureLike">Signature to match</param>
        /// <param name="nameLike">Name to match</param>
        /// <param name="eMailLike">E-Mail to match</param>
        /// <param name="externalIdLike">External Id to match</param>
        /// <param name="externalSourceLike">External Source to match</param>
        /// <param name="domainAlias">Domainalias to narrow search (the users will only be returned from this domain)</param>
        /// <param name="orgUnitAlias">OrgUnit group that normally contains atleastone user to search in (via role OU_USER)</param>
        /// <param name="roleAlias">Role the users can be connected to (search will return users with this role)</param>
        /// <returns></returns>
        UserCollection FindUsers(string signatureLike, string nameLike, string eMailLike, string externalIdLike, string externalSourceLike, string domainAlias, string[] orgUnitAlias, string roleAlias);

        /// <summary>
        /// Gets a user based on his / hers signature
        /// </summary>
        /// <param name="username">Username to find</param>
        /// <returns>Returns the user if found otherwise null</returns>
        User GetUser(string username);

        /// <summary>
        /// Gets a user based on his / hers signature in the given Domain
        /// </summary>
        /// <param name="username">Username to find</param>
        /// <param name="domainAlias">Domain to get user from</param>
        /// <returns>Returns the user if found otherwise null</returns>
        User GetUser(string username, string domainAlias);

        /// <summary>
        /// Gets a user based on his / hers signature in the given OrgUnit
        /// </summary>
        /// <param name="username">Username to find</param>
        /// <param name="orgUnitAlias">OrgUnit to get user from</param>
        /// <param name="domainAlias">Domain to get user from</param>
        /// <returns>Returns the user if found otherwise null</returns>
        User GetUser(string username, string orgUnitAlias, string domainAlias);
    }
}
