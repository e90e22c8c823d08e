/*
 * Implements the visualization view and its selection manager in one object that draws nothing. It
 * keeps the hit options, the shown rectangle and the selection the gestures pass in, and returns
 * whatever hit lists a test filled in beforehand.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Shared.C3DC;

namespace OBBEBEXOneGraphics.Tests
{
    // Stand-in view: it keeps what the gestures hand over (hits, rectangle, selection) instead of drawing it.
    public class TestView : IVisualizationView, ISelectionManager
    {
        public TestView()
        {
            Camera = new Camera(new IxrivexGraphicsFactory());
            // Camera at (10,0,0) looking 10 units along -X at the origin, with Z up; the gesture
            // tests' expected positions are worked out from this start.
            Camera.SetView(new Point3D(10, 0, 0), new Vector3D(-10, 0, 0), new Vector3D(0, 0, 1));
        }

        public Camera Camera { get; }
        public ISelectionManager SelectionManager => this;
        public double Width => 200;
        public double Height => 100;

        public List<PointHitTestResult> PointHits { get; } = new List<PointHitTestResult>();
        public List<HitTestResult> RectangleHits { get; } = new List<HitTestResult>();
        public HitTestOptions LastOptions { get; private set; }
        public Rectangle? ShownRectangle { get; private set; }
        public List<Model> Selected { get; private set; }
        public SelectionModifier LastModifier { get; private set; }

        /// <summary>
        /// Ignores the position and returns every point hit the test added.
        /// </summary>
        public IEnumerable<PointHitTestResult> HitTest(Point position) => PointHits;

        /// <summary>
        /// Records the options so a test can read the hit mode, and returns the same list whatever
        /// the rectangle.
        /// </summary>
        public IEnumerable<HitTestResult> HitTest(Rectangle rectangle, HitTestOptions options)
        {
            LastOptions = options;
            return RectangleHits;
        }

        public void ShowRectangle(Rectangle rectangle) { ShownRectangle = rectangle; }
        public void HideRectangle() { ShownRectangle = null; }

        public void Select(IEnumerable<Model> models, SelectionModifier modifier)
        {
            // Copied into a list, so later changes to the source sequence do not alter what the
            // test reads.
            Selected = models.ToList();
            LastModifier = modifier;
        }
    }
}
