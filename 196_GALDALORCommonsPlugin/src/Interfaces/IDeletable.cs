namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Denote that an instance can be deleted
    /// </summary>
    public interface IDeletable
    {
        /// <summary>
        /// Test if object can be deleted
        /// What can be deleted depend on the sender instance
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="item">
        /// Accepts object, just for consistency with delete and its use
        /// by other objects
        /// </param>
        bool CanDelete(object sender, object item);

        /// <summary>
        /// Deletes an object
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="item">
        /// Accepts object, just for consistency with CanDelete
        /// chain-of-responsibility use by other objects
        /// </param>
        bool Delete(object sender, object item);
    }
}
