using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Abstract base class for all client facades providing authentication and
    /// client facade methods for connecting to a remote business fcades and the possibility
    /// to use offline sessions.
    /// </summary>
    /// <remarks>
    /// Cleaning up of offline sessions is not taken care of in this class, for that there is a cleaner service.
    /// </remarks>
    [Obsolete("Regenenerate client facades to inherit ClientFacadeBase instead, it now has offline support directly.")]
    public abstract class ClientFacadeOfflineBase : ClientFacadeBase
    {
        /// <summary>
        /// Only passes its arguments to the base class; offline support now lives in
        /// ClientFacadeBase.
        /// </summary>
        public ClientFacadeOfflineBase(BFConnectionType connectionType, GALDALOR.BRIX.Basis.IUserInfo userInfo, string sessionId)
            : base(connectionType, userInfo, sessionId)
        {
            
        }
    }
}
