/*
 * Obsolete subclass of BusinessFacadeBase whose only members are two constructors passing an
 * OfflineSession through to the matching base constructors.
 */
namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Code moved in class BusinessFacadeBase
    /// </summary>
    [System.Obsolete("The class BusinessFacadeBase now has offline support directly, use it instead of BusinessFacadeOfflineBase.")]
    public abstract class BusinessFacadeOfflineBase : BusinessFacadeBase
    {
        #region Constructors

        /// <summary>
        /// A null offlineSession is passed on unchanged, so transactions then make no offline
        /// session calls.
        /// </summary>
        protected BusinessFacadeOfflineBase(IUserInfo userInfo, OfflineSession offlineSession)
            : base(userInfo, offlineSession)
        {
        }

        /// <summary>
        /// Takes user info from txw and joins its transaction, so StartTransaction nests rather
        /// than opening a connection.
        /// </summary>
        protected BusinessFacadeOfflineBase(TransactionWrapper txw, OfflineSession offlineSession)
            : base(txw, offlineSession)
        {
        }
        #endregion

    }
}
