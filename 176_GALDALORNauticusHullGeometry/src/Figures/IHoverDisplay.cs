/*
 * Contract for switching a figure's style by mouse-over state.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IHoverDisplay
    {
        void AssignHoverStyle(bool isMouseOver);
    }
}
