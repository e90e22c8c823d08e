using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// The view the gesture recognizers and handlers act on. Screen positions are in pixels,
    /// from the top left corner.
    /// </summary>
    public interface IVisualizationView
    {
        Camera Camera { get; }

        ISelectionManager SelectionManager { get; }

        double Width { get; }

        double Height { get; }

        /// <summary>
        /// Hits under a screen point, nearest first.
        /// </summary>
        IEnumerable<PointHitTestResult> HitTest(Point position);

        IEnumerable<HitTestResult> HitTest(Rectangle rectangle, HitTestOptions options);

        void ShowRectangle(Rectangle rectangle);

        void HideRectangle();
    }

    /// <summary>
    /// Selects models of a view.
    /// </summary>
    public interface ISelectionManager
    {
        void Select(IEnumerable<Model> models, SelectionModifier modifier);
    }
}
