/*
 * Declares a wrapper that exposes its underlying MarkupPart through Target.
 */
using Ixrivex.SelvaVan.Visualization;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    public interface IMarkupPart
    {
        MarkupPart Target { get; }
    }
}
