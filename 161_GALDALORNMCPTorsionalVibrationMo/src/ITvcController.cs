/*
 * Links a TVC model and a TVC view, and passes NmcpException instances to HandlerException.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public interface ITvcController
    {
        void HandlerException(NmcpException ex);
        ITvcModel Model { get; set; }
        ITvcView View { get; set; }
    }
}
