using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.GestureManager
{
    /// <summary>
    /// An input event handed to the gesture recognizers. Positions are in pixels of the view.
    /// </summary>
    public abstract class InputEventArgs
    {
    }

    public class MouseDownArgs : InputEventArgs
    {
        public MouseButton Button { get; set; }

        public ModifierKeys ModifierKeys { get; set; }

        public Point Position { get; set; }

        public int ClickCount { get; set; }
    }

    public class MouseUpArgs : InputEventArgs
    {
        public MouseButton Button { get; set; }

        public ModifierKeys ModifierKeys { get; set; }

        public Point Position { get; set; }
    }

    public class MouseMoveArgs : InputEventArgs
    {
        public Point Position { get; set; }
    }

    public class MouseEnterArgs : InputEventArgs
    {
        public Point Position { get; set; }
    }

    public class MouseLeaveArgs : InputEventArgs
    {
        public Point Position { get; set; }
    }

    public class MouseWheelArgs : InputEventArgs
    {
        public ModifierKeys ModifierKeys { get; set; }

        public Point Position { get; set; }

        /// <summary>
        /// Wheel turn; one notch is 120.
        /// </summary>
        public double Delta { get; set; }
    }

    /// <summary>
    /// The touches on the view after a touch went down, moved or was lifted.
    /// </summary>
    public class TouchArgs : InputEventArgs
    {
        public IList<Point> Touches { get; set; }

        public int NumberOfTouches => this.Touches.Count;

        /// <summary>
        /// Mean position of the first <paramref name="count"/> touches (of all when fewer).
        /// </summary>
        public Point GetTouchCentroid(int count = int.MaxValue)
        {
            var touches = this.Touches.Take(count).ToArray();
            return new Point(touches.Average(t => t.X), touches.Average(t => t.Y));
        }

        /// <summary>
        /// Distance between the first two touches.
        /// </summary>
        public double GetSpan()
        {
            return (this.Touches[1] - this.Touches[0]).Length;
        }

        /// <summary>
        /// Direction from the first to the second touch, in degrees.
        /// </summary>
        public double GetOrientation()
        {
            var d = this.Touches[1] - this.Touches[0];
            return Math.Atan2(d.Y, d.X) * 180 / Math.PI;
        }
    }
}
