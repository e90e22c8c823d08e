/*
 * Internal contract for objects exposing a settable ElementModel.
 */
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics
{
    internal interface IElementModelHost
    {
        ElementModel ElementModel { get; set; }
    }
}
