/*
 * Adds to IPoint2D settable normal components Nx and Ny and an EditModeEnum edit mode.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public partial interface IPoint2D
    {
        double Nx { get; set; }
        double Ny { get; set; }

        EditModeEnum EditableMode { get; set; }
    }
}
