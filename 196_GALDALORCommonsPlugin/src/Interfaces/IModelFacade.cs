/*
 * Declares one call that fills a browser node's subtree for a given workspace item.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IModelFacade
    {
        void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem wsItem);
    }
}
