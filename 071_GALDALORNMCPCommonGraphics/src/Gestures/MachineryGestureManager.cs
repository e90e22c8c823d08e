/*
 * Sets up camera and selection gestures for a visualization view and lets callers switch how mouse
 * drags move the camera. The constructor builds one instance of each handler and wires left clicks
 * and left drags to the two selection handlers, with or without Shift, Control or Alt. It
 * registers every recognizer and then calls Update with default options. Update sets inertia and
 * the rotation axis on the handlers and decides which handler the middle and right drag
 * recognizers feed. Several recognizers share one handler instance, so changing a handler property
 * affects every gesture bound to it.
 */
namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    using Geometry = OBBEBEX.One.Geometry;
    using Graphics = OBBEBEX.One.Graphics;

    public class MachineryGestureManager : Graphics.GestureManager.GestureManager
    {
        public MachineryGestureManager() : base()
        {
            this.PanGestureHandler = new Graphics.PanGestureHandler();
            this.RotateGestureHandler = new Graphics.RotateGestureHandler();
            this.ZoomGestureHandler = new Graphics.ZoomGestureHandler();
            // The sensitivity and target-point settings are fixed here, and Update later changes
            // only this handler's inertia flag.
            this.ZoomSensitivelyGestureHandler = new ZoomSensitivelyGestureHandler
            {
                ZoomSensitivity = 0.2,
                SetTargetPoint = false
            };

            this.PanPinchRotateGestureHandler = new Graphics.PanPinchRotateGestureHandler();
            this.ClickSelectionHandler = new Graphics.ClickSelectionHandler();
            this.RectangleSelectionHandler = new Graphics.RectangleSelectionHandler();
            this.ZoomRectangleGestureHandler = new Graphics.ZoomRectangleGestureHandler();

            // The four click recognizers share the same ClickSelectionHandler and differ only in
            // the modifier keys they require.
            this.MouseClickRecognizer = new Graphics.MouseClickGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                Handler = this.ClickSelectionHandler
            };

            this.ShiftMouseClickRecognizer = new Graphics.MouseClickGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Shift,
                Handler = this.ClickSelectionHandler
            };

            this.ControlMouseClickRecognizer = new Graphics.MouseClickGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Control,
                Handler = this.ClickSelectionHandler
            };

            this.AltMouseClickRecognizer = new Graphics.MouseClickGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Alt,
                Handler = this.ClickSelectionHandler
            };

            this.MouseHoverRecognizer = new Graphics.MouseHoverGestureRecognizer();

            // left mouse button
            this.LeftMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                Handler = this.RectangleSelectionHandler
            };

            // Plain, Shift, Control and Alt left drags all feed the single
            // RectangleSelectionHandler.
            this.ShiftLeftMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Shift,
                Handler = this.RectangleSelectionHandler
            };

            this.ControlLeftMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Control,
                Handler = this.RectangleSelectionHandler
            };

            this.AltLeftMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Left,
                ModifierKeys = Graphics.ModifierKeys.Alt,
                Handler = this.RectangleSelectionHandler
            };

            // middle mouse button
            this.MiddleMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Middle
            };

            // right mouse button
            this.RightMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Right
            };

            // The middle and right drag recognizers are created without a Handler. The Update call
            // at the end of the constructor assigns them, and later Update calls reassign them.
            this.ControlRightMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Right,
                ModifierKeys = Graphics.ModifierKeys.Control,
            };

            this.ShiftRightMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Right,
                ModifierKeys = Graphics.ModifierKeys.Shift,
            };

            this.ControlShiftRightMouseButtonDragRecognizer = new Graphics.MouseDragGestureRecognizer
            {
                Button = Graphics.MouseButton.Right,
                ModifierKeys = Graphics.ModifierKeys.Control | Graphics.ModifierKeys.Shift,
            };

            // Binds the zoom-sensitive recognizer to the handler configured above, and this
            // binding is not changed by Update.
            this.ZoomSensitivelyGestureRecognizer = new ZoomSensitivelyGestureRecognizer
            {
                Handler = this.ZoomSensitivelyGestureHandler
            };

            // Gesture recognizers
            this.Recognizers.Add(this.MouseClickRecognizer);
            // Registration puts every recognizer built above into the manager's Recognizers
            // collection, including the ones whose handlers Update will set.
            this.Recognizers.Add(this.ShiftMouseClickRecognizer);
            this.Recognizers.Add(this.ControlMouseClickRecognizer);
            this.Recognizers.Add(this.AltMouseClickRecognizer);

            this.Recognizers.Add(this.MouseHoverRecognizer);

            this.Recognizers.Add(this.LeftMouseButtonDragRecognizer);
            this.Recognizers.Add(this.ShiftLeftMouseButtonDragRecognizer);
            this.Recognizers.Add(this.ControlLeftMouseButtonDragRecognizer);
            this.Recognizers.Add(this.AltLeftMouseButtonDragRecognizer);

            this.Recognizers.Add(this.MiddleMouseButtonDragRecognizer);

            this.Recognizers.Add(this.RightMouseButtonDragRecognizer);
            this.Recognizers.Add(this.ControlRightMouseButtonDragRecognizer);
            this.Recognizers.Add(this.ShiftRightMouseButtonDragRecognizer);
            this.Recognizers.Add(this.ControlShiftRightMouseButtonDragRecognizer);

            this.Recognizers.Add(this.ZoomSensitivelyGestureRecognizer);

            // Must run after all recognizers exist, because Update writes their Handler
            // properties. With the defaults, a right drag rotates about Z, Ctrl+right pans,
            // Shift+right zooms, Ctrl+Shift+right zooms to a rectangle and a middle drag pans, all
            // with inertia on.
            this.Update(new UpdateOptions());
        }

        /// <summary>
        /// The get-only properties are set once in the constructor, so callers can tune these
        /// instances but cannot replace them.
        /// </summary>
        public Graphics.ClickSelectionHandler ClickSelectionHandler { get; }
        public Graphics.RectangleSelectionHandler RectangleSelectionHandler { get; }

        public Graphics.PanPinchRotateGestureHandler PanPinchRotateGestureHandler { get; }

        public Graphics.MouseClickGestureRecognizer MouseClickRecognizer { get; }
        public Graphics.MouseHoverGestureRecognizer MouseHoverRecognizer { get; }
        public Graphics.MouseClickGestureRecognizer ShiftMouseClickRecognizer { get; }
        public Graphics.MouseClickGestureRecognizer ControlMouseClickRecognizer { get; }
        public Graphics.MouseClickGestureRecognizer AltMouseClickRecognizer { get; }

        public Graphics.MouseDragGestureRecognizer LeftMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer ShiftLeftMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer ControlLeftMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer AltLeftMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer MiddleMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer RightMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer ControlRightMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer ShiftRightMouseButtonDragRecognizer { get; }
        public Graphics.MouseDragGestureRecognizer ControlShiftRightMouseButtonDragRecognizer { get; }

        public ZoomSensitivelyGestureRecognizer ZoomSensitivelyGestureRecognizer { get; }

        public Graphics.PanGestureHandler PanGestureHandler { get; }
        public ZoomSensitivelyGestureHandler ZoomSensitivelyGestureHandler { get; }
        public Graphics.ZoomGestureHandler ZoomGestureHandler { get; }
        public Graphics.ZoomRectangleGestureHandler ZoomRectangleGestureHandler { get; }
        public Graphics.RotateGestureHandler RotateGestureHandler { get; }

        /// <summary>
        /// Can be called again at any time and overwrites the earlier settings. The inertia flag
        /// goes to all five camera handlers, the axis goes only to the rotate handler, and the mode
        /// picks the right-drag bindings.
        /// </summary>
        public void Update(UpdateOptions options)
        {
            this.RotateGestureHandler.IsInertiaEnabled = options.IsInertiaEnabled;
            this.PanGestureHandler.IsInertiaEnabled = options.IsInertiaEnabled;
            this.ZoomGestureHandler.IsInertiaEnabled = options.IsInertiaEnabled;
            this.ZoomSensitivelyGestureHandler.IsInertiaEnabled = options.IsInertiaEnabled;
            this.PanPinchRotateGestureHandler.IsInertiaEnabled = options.IsInertiaEnabled;

            this.RotateGestureHandler.RotationAxis = options.RotationAxis;

            // The mode only changes the plain, Control and Shift right drags. For example,
            // PrimaryZoom makes a right drag zoom, Ctrl+right pan and Shift+right rotate.
            switch (options.PrimaryCameraManipulationMode)
            {
                case Graphics.CameraManipulationMode.PrimaryRotation:
                    this.RightMouseButtonDragRecognizer.Handler = this.RotateGestureHandler;
                    this.ControlRightMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
                    this.ShiftRightMouseButtonDragRecognizer.Handler = this.ZoomGestureHandler;
                    break;

                case Graphics.CameraManipulationMode.PrimaryPan:
                    this.RightMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
                    this.ControlRightMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
                    this.ShiftRightMouseButtonDragRecognizer.Handler = this.ZoomGestureHandler;
                    break;

                case Graphics.CameraManipulationMode.PrimaryZoom:
                    this.RightMouseButtonDragRecognizer.Handler = this.ZoomGestureHandler;
                    this.ControlRightMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
                    this.ShiftRightMouseButtonDragRecognizer.Handler = this.RotateGestureHandler;
                    break;

                case Graphics.CameraManipulationMode.PrimaryRotationAndSecondaryPan:
                    // In this mode the plain right drag is bound to the zoom-rectangle handler,
                    // and rotation is on Shift+right drag.
                    this.RightMouseButtonDragRecognizer.Handler = this.ZoomRectangleGestureHandler;
                    this.ControlRightMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
                    this.ShiftRightMouseButtonDragRecognizer.Handler = this.RotateGestureHandler;
                    break;

                // Only the plain right drag is cleared here. Control and Shift right drags keep
                // whatever handlers a previous Update gave them, which after construction are pan
                // and zoom.
                case Graphics.CameraManipulationMode.None:
                    this.RightMouseButtonDragRecognizer.Handler = null;
                    break;

                // For a mode not listed above, all three right-drag bindings are left as they
                // were.
                default:
                    break;
            }

            // These two bindings are set outside the switch, so Ctrl+Shift+right drag always zooms
            // to a rectangle and a middle drag always pans, even in None mode.
            this.ControlShiftRightMouseButtonDragRecognizer.Handler = this.ZoomRectangleGestureHandler;

            this.MiddleMouseButtonDragRecognizer.Handler = this.PanGestureHandler;
        }

        /// <summary>
        /// A new instance holds the defaults the constructor applies, so a caller can change only
        /// the fields it needs before calling Update.
        /// </summary>
        public class UpdateOptions
        {
            public UpdateOptions()
            {
                this.PrimaryCameraManipulationMode = Graphics.CameraManipulationMode.PrimaryRotation;
                // The rotation axis is read only by RotateGestureHandler, and Z is the default.
                this.RotationAxis = Geometry.Vector3D.UnitZ;
                this.IsInertiaEnabled = true;
            }

            public Graphics.CameraManipulationMode PrimaryCameraManipulationMode { get; set; }
            public Geometry.Vector3D RotationAxis { get; set; }
            public bool IsInertiaEnabled { get; set; }
        }
    }
}
