namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// The gestures of a 3D view: the left button drag moves the camera (rotating at first), the middle button drag
    /// pans, the right button drag zooms, the wheel zooms at the mouse and, with selection enabled, a left click
    /// selects the model under the mouse.
    /// </summary>
    public class DefaultGestureManager : GestureManager.GestureManager
    {
        public DefaultGestureManager(bool enableSelection)
        {
            this.PrimaryDrag = new MouseDragGestureRecognizer { Button = MouseButton.Left, Handler = this.Rotate };
            this.Recognizers.Add(this.PrimaryDrag);
            this.Recognizers.Add(new MouseDragGestureRecognizer { Button = MouseButton.Middle, Handler = this.Pan });
            this.Recognizers.Add(new MouseDragGestureRecognizer { Button = MouseButton.Right, Handler = this.Zoom });
            this.Recognizers.Add(new MouseWheelGestureRecognizer { Handler = this.ZoomWheel });
            if (enableSelection)
            {
                this.Recognizers.Add(new MouseClickGestureRecognizer { Button = MouseButton.Left, Handler = new ClickSelectionHandler() });
            }
        }

        /// <summary>
        /// The left button drag; its handler is the camera mode.
        /// </summary>
        public MouseDragGestureRecognizer PrimaryDrag { get; }

        public RotateGestureHandler Rotate { get; } = new RotateGestureHandler();

        public PanGestureHandler Pan { get; } = new PanGestureHandler();

        public ZoomGestureHandler Zoom { get; } = new ZoomGestureHandler();

        public ZoomRectangleGestureHandler ZoomRectangle { get; } = new ZoomRectangleGestureHandler();

        public ZoomWheelGestureHandler ZoomWheel { get; } = new ZoomWheelGestureHandler();
    }
}
