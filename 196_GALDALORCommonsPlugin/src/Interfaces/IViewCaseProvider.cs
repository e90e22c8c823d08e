/*
 * Declares a read-only view case given as a PanelViewModeEnum value.
 */
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IViewCaseProvider
    {
        PanelViewModeEnum ViewCase { get; }
    }
}
