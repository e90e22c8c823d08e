/*
 * Names the three coordinate axes X, Y and Z, numbered 0 to 2.
 */
namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public enum Axis
    {
        X,
        Y,
        Z
    }
}
