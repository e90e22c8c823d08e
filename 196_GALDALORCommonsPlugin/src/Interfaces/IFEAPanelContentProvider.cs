/*
 * Returns panel content built for a given data context object.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IFEAPanelContentProvider
    {
        object GetPanelContent(object dataContext);
    }
}
