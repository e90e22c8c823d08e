/*
 * Receives NmcpException instances; how they are handled is left to implementers.
 */
using System;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Exception
{
    public interface INmcpExceptionHandler
    {
        void Handle(NmcpException ex);
    }
}
