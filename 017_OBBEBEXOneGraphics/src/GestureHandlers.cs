using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Acts on a gesture a recognizer found.
    /// </summary>
    public abstract class GestureHandler
    {
        /// <summary>
        /// Called on every frame, also after the gesture ended, so that inertia can go on.
        /// </summary>
        public virtual void OnFrame(IVisualizationView sender)
        {
        }
    }

    public abstract class DragGestureHandler : GestureHandler
    {
        /// <summary>
        /// Where the drag started.
        /// </summary>
        protected Point StartPosition { get; private set; }

        public virtual void Starting(IVisualizationView sender, Args args)
        {
            this.StartPosition = args.Position;
        }

        public virtual void Delta(IVisualizationView sender, Args args)
        {
        }

        public virtual void Completed(IVisualizationView sender, Args args)
        {
        }

        public class Args
        {
            public Point Position { get; set; }

            public ModifierKeys Modifiers { get; set; }
        }
    }

    public abstract class ClickGestureHandler : GestureHandler
    {
        public virtual void Completed(IVisualizationView sender, Args args)
        {
        }

        public class Args
        {
            public Point Position { get; set; }

            public int ClickCount { get; set; }

            public ModifierKeys Modifiers { get; set; }
        }
    }

    public abstract class MultiTouchGestureHandler : GestureHandler
    {
        public virtual void Starting(IVisualizationView sender, Args args)
        {
        }

        public virtual void Delta(IVisualizationView sender, Args args)
        {
        }

        public virtual void Completed(IVisualizationView sender, Args args)
        {
        }

        public class Args
        {
            public IList<Point> Touches { get; set; }
        }
    }

    public class PanPinchRotateGestureHandler : GestureHandler
    {
        public bool IsInertiaEnabled { get; set; }

        public virtual void Starting(IVisualizationView sender, Args args)
        {
        }

        public virtual void Delta(IVisualizationView sender, Args args)
        {
        }

        /// <summary>
        /// Called with null args when the touches leave the gesture's range.
        /// </summary>
        public virtual void Completed(IVisualizationView sender, Args args)
        {
        }

        public class Args
        {
            public Point Centroid { get; set; }

            /// <summary>
            /// Distance between the first two touches.
            /// </summary>
            public double Span { get; set; }

            /// <summary>
            /// Direction between the first two touches, in degrees.
            /// </summary>
            public double Orientation { get; set; }
        }
    }
}
