using System;
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Mouse3D event arguments
    /// </summary>
    public class Mouse3DEventArgs : EventArgs
    {
        /// <summary>
        /// True if the event has been Handled
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// List of all the hits from view/screen
        /// </summary>
        public IEnumerable<HitTestResult> HitResults { get; set; }

        /// <summary>
        /// Nearest point sampled from the set of hit results
        /// </summary>
        public Point3D NearestPoint { get; set; }

        /// <summary>
        /// Position of the mouse on the screen
        /// </summary>
        public Point Position { get; set; }

        /// <summary>
        /// Amount of clicks, if relevant on e.g. the left mouse button
        /// </summary>
        public int ClickCount { get; set; }

        /// <summary>
        /// Ray sampled from the location of the mouse-pointer
        /// </summary>
        public Ray3D Ray { get; set; }

        /// <summary>
        /// Checks if ShiftKey is down
        /// </summary>
        public bool IsShiftDown { get; set; }

        /// <summary>
        /// Checks if CTRL is down
        /// </summary>
        public bool IsControlDown { get; set; }

        /// <summary>
        /// Checks if ALT is down
        /// </summary>
        public bool IsAltDown { get; set; }

        /// <summary>
        /// Visualization control (i.e. this IVisualizationControl)
        /// </summary>
        public IVisualizationControl VisualizationControl { get; set; }

        /// <summary>
        /// State of the left mouse button
        /// </summary>
        public MouseButtonState LeftButton { get; set; }

        /// <summary>
        /// State of the right mouse button.
        /// </summary>
        public MouseButtonState RightButton { get; set; }

        /// <summary>
        /// Current "active" MouseButton (i.e. the one, that's pressed at the moment)
        /// </summary>
        public MouseButton ChangedButton { get; set; }
    }

    /// <summary>
    /// Defines a mouse button
    /// </summary>
    public enum MouseButton
    {
        /// <summary>
        /// Left mouse button
        /// </summary>
        Left,
        /// <summary>
        /// Middle mouse button
        /// </summary>
        Middle,
        /// <summary>
        /// Right mouse button
        /// </summary>
        Right,
        /// <summary>
        /// First extended mouse button
        /// </summary>
        XButton1,
        /// <summary>
        /// Second extended mouse button
        /// </summary>
        XButton2
    }

    /// <summary>
    /// The mouse button state
    /// </summary>
    public enum MouseButtonState
    {
        /// <summary>
        /// Mousebutton has been released (i.e. not pressed)
        /// </summary>
        Released,

        /// <summary>
        /// Mousebutton has been pressed
        /// </summary>
        Pressed
    }
}
