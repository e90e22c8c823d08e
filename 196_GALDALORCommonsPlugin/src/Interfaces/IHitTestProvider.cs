/*
 * Finds objects under a point in a view, gives a hit's tooltip text and sets its hover style.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;
    using OBBEBEX.One.Geometry;

    public interface IHitTestProvider
    {
        IEnumerable<object> HitTest(Point point, object view);

        string GetTooltipText(object hitObject);

        void AssignHoverStyle(object hitObject, bool isMouseOver);
    }
}
