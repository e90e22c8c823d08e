/*
 * Defines four corners and three layout directions, plus a wrapper that exposes an OverlayItem
 * together with its corner and direction.
 */
using Ixrivex.SelvaVan.Visualization;


namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    public enum LayoutCorner
    {
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    }

    public enum LayoutDirection
    {
        Horizontal,
        Vertical,
        AbsolutePosition
    }

    public interface IOverlayItem
    {
        LayoutCorner Corner { get; }
        LayoutDirection Direction { get; }
        OverlayItem Target { get; }
    }
}
