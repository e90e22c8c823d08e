/*
 * Exposes a graphics model that callers can read or replace.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using OBBEBEX.One.Graphics;

    public interface IGraphicModelProvider
    {
        Model GraphicModel { get; set; }
    }
}
