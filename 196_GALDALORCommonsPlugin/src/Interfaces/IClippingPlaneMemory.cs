/*
 * Stores clipping planes as a settable array of strings.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IClippingPlaneMemory
    {
        string[] ClippingPlaneStrings
        {
            get;
            set;
        }
    }
}
