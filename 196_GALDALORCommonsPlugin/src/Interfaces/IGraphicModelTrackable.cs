/*
 * Exposes the objects used as tags for this item's graphics model.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;

    public interface IGraphicModelTrackable
    {
        IEnumerable<object> TagForGraphicModel { get; }
    }
}
