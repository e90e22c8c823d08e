/*
 * Tag linking graphics back to its owning object and model provider.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IGraphicTag
    {
        object Owner { get; }

        IGraphicModelProvider Parent { get; }
    }
}
