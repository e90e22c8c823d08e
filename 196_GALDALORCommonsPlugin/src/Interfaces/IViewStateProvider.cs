/*
 * Declares read-only access to a ViewContext.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IViewStateProvider
    {
        ViewContext ViewContext { get; }
    }
}
