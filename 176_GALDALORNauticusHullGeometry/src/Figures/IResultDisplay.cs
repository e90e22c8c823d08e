/*
 * Adds an element info text method to color coding and hover styling.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IResultDisplay: IColorCodeDisplay, IHoverDisplay
    {
        string GetElementInfo();
    }
}
