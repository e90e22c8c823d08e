/*
 * Delegate type for a callback that takes a GeneralPanel and an AddNodeType value.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void AddNodeModeExitHandler(GeneralPanel panel, AddNodeType type);
}
