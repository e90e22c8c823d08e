/*
 * Delegate signature that takes a PanelViewModeEnum value and returns nothing.
 */
using GALDALOR.Commons.Plugin.Model;
namespace GALDALOR.Commons.Plugin.Service.Commands
{
    public delegate void SetViewCase2DHandler(PanelViewModeEnum viewCase);
}
