/*
 * Defines static WPF routed commands for a 3D view's camera and background, and attaches their
 * handlers to a View3DControl. BindVisualizationCommands adds one CommandBinding per command to
 * the control, so these commands only work when routed to or through that control. Each Execute
 * handler casts the sender to View3DControl and calls one of its camera methods, and does nothing
 * for any other sender. The CanExecute handlers share CheckCanExecute, which enables a command
 * from the control's EnableRoutedCommands and reports the current mode or toggle state to a ribbon
 * checkable parameter. The background toggle instead changes the global DisplayOptions colours and
 * publishes a preferences change message.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;


namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Camera related commands
    /// </summary>
    public static class CameraRoutedCommands
    {
        /// <summary>
        /// Reset camera command
        /// </summary>
        public static RoutedCommand ResetCameraCommand = new RoutedCommand();

        /// <summary>
        /// Set the camera mode to be Rotate command
        /// </summary>
        public static RoutedCommand CameraModeRotateCommand = new RoutedCommand();

        /// <summary>
        /// Set the camera mode to be Turntable command
        /// </summary>
        public static RoutedCommand CameraModeTurntableCommand = new RoutedCommand();

        /// <summary>
        /// Set the camera mode to be Pan command
        /// </summary>
        public static RoutedCommand CameraModePanCommand = new RoutedCommand();

        /// <summary>
        /// Set the camera mode to be Zoom command
        /// </summary>
        public static RoutedCommand CameraModeZoomCommand = new RoutedCommand();

        /// <summary>
        /// Set the camera mode to be ZoomRectangle command
        /// </summary>
        public static RoutedCommand CameraModeZoomRectangleCommand = new RoutedCommand();

        /// <summary>
        /// Toggle camera inertia command
        /// </summary>
        public static RoutedCommand ToggleCameraInertiaCommand = new RoutedCommand();

        /// <summary>
        /// Toggle camera rotation point command
        /// </summary>
        public static RoutedCommand ToggleEnableRotationPointCommand = new RoutedCommand();

        /// <summary>
        /// Toggle camera zoom point command
        /// </summary>
        public static RoutedCommand ToggleEnableZoomPointCommand = new RoutedCommand();

        /// <summary>
        /// Toggle background command
        /// </summary>
        public static RoutedCommand ToggleBackgroundCommand{ get; set; } = new RoutedCommand();

        /// <summary>
        /// Toggle fit camera to selection command
        /// </summary>
        public static RoutedCommand FitCameraToSelectionCommand = new RoutedCommand();

        /// <summary>
        /// Register command with the view, enabling changes in the view to
        /// be passed into the view model.
        /// </summary>
        /// <param name="view">View with command bindings</param>
        public static void BindVisualizationCommands(IUserControl view)
        {
            // Any other IUserControl is ignored, so none of these commands gets a binding and none
            // can execute on it.
            if (view is View3DControl viewControl)
            {
                // Reset camera has no CanExecute handler, so once the binding is reached WPF
                // treats the command as executable without consulting EnableRoutedCommands.
                viewControl.CommandBindings.Add(new CommandBinding(ResetCameraCommand, ResetCameraExecute));
                viewControl.CommandBindings.Add(new CommandBinding(CameraModeRotateCommand, CameraModeRotateExecute, CameraModeRotateCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(CameraModeTurntableCommand, CameraModeTurntableExecute, CameraModeTurntableCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(CameraModePanCommand, CameraModePanExecute, CameraModePanCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(CameraModeZoomCommand, CameraModeZoomExecute, CameraModeZoomCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(CameraModeZoomRectangleCommand, CameraModeZoomRectangleExecute, CameraModeZoomRectangleCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(ToggleCameraInertiaCommand, ToggleCameraInertiaExecute, ToggleCameraInertiaCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(ToggleEnableRotationPointCommand, ToggleCameraRotationPointExecute, ToggleCameraRotationPointCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(ToggleEnableZoomPointCommand, ToggleCameraZoomPointExecute, ToggleCameraZoomPointCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(FitCameraToSelectionCommand, FitCameraToSelectionExecute, FitCameraToSelectionCanExecute));
                // Like reset camera, the background toggle is bound without a CanExecute handler,
                // so it is enabled whenever this binding is reached.
                viewControl.CommandBindings.Add(new CommandBinding(ToggleBackgroundCommand, ToggleBackgroundExecute));
            }
        }

        /// <summary>
        /// Cycles the viewer background: any non-black top or bottom colour becomes solid black,
        /// and solid black becomes solid white; for example white/white gives black/black, and the
        /// next call gives white/white. The gradient is switched off in both cases.
        /// </summary>
        private static void ToggleBackgroundExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Services are looked up from the global container on every call; the workspace serves
            // only as a precondition, and if either lookup yields null the method changes nothing
            // and publishes nothing.
            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (eventAggregator != null && workspace != null)
            {
                // Toggle if the background is set.
                if (DisplayOptions.ViewerTopColor != Colors.Black || DisplayOptions.ViewerBottomColor != Colors.Black)
                {
                    // One non-black colour is enough to take this branch, so a black top with a
                    // grey bottom also becomes solid black.
                    DisplayOptions.ViewerTopColor = Colors.Black;
                    DisplayOptions.ViewerBottomColor = Colors.Black;
                    DisplayOptions.GradientBackground = false;
                }
                else if (DisplayOptions.ViewerTopColor == Colors.Black && DisplayOptions.ViewerBottomColor == Colors.Black)
                {
                    // Reached only when both colours are black, because this condition is the
                    // negation of the first test.
                    DisplayOptions.ViewerTopColor = Colors.White;
                    DisplayOptions.ViewerBottomColor = Colors.White;
                    DisplayOptions.GradientBackground = false;

                    //Re-registering these commands to ensure that they remain in correct order (used for Keyboard listener).
                    ((UIElement)(sender as View3DControl))?.CommandBindings.Add(new CommandBinding(FitCameraToSelectionCommand, FitCameraToSelectionExecute, FitCameraToSelectionCanExecute));
                }
                // Listeners are told of the change after either branch; without this message
                // nothing in this method passes the new DisplayOptions colours on to the view.
                eventAggregator.Publish(new PreferencesChangedMessage());
            }
        }
        private static bool ToggleBackgroundCanExecute(object sender, ExecutedRoutedEventArgs e)
        {
            return sender is View3DControl;
        }

        /// <summary>
        /// Shared CanExecute logic: e.CanExecute is set only when a control is present, so for a
        /// null control it keeps its default of false. The ribbon parameter is still updated in
        /// that case, and isChecked is then false because callers compute it as viewControl != null
        /// &amp;&amp; state.
        /// </summary>
        private static void CheckCanExecute(View3DControl viewControl, CanExecuteRoutedEventArgs e, bool isChecked)
        {
            if (viewControl != null)
            {
                e.CanExecute = viewControl.EnableRoutedCommands();
            }
            // Marking the parameter handled and setting IsChecked lets a ribbon toggle button show
            // whether the mode or option is currently on, refreshed each time WPF requeries
            // CanExecute.
            ICheckableCommandParameter check = e.Parameter as ICheckableCommandParameter;
            if (check != null)
            {
                check.Handled = true;
                check.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// Casting with as and testing for null makes this Execute handler, and each one below, a
        /// no-op when the command arrives from anything other than a View3DControl.
        /// </summary>
        private static void ResetCameraExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.InitialiseCameraToDefaults();
            }
        }

        private static void CameraModeRotateExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.SetCameraModeRotate();
            }
        }

        /// <summary>
        /// The check mark shows whether rotate is the active mode, while enablement comes only from
        /// EnableRoutedCommands; the other mode and toggle CanExecute handlers below follow the
        /// same pattern with their own state query.
        /// </summary>
        private static void CameraModeRotateCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraModeRotate());
        }

        private static void CameraModeTurntableExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.SetCameraModeTurntableRotate();
            }
        }

        private static void CameraModeTurntableCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraModeTurntableRotate());
        }

        private static void CameraModePanExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.SetCameraModePan();
            }
        }

        private static void CameraModePanCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraModePan());
        }

        private static void CameraModeZoomExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.SetCameraModeZoom();
            }
        }

        private static void CameraModeZoomCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraModeZoom());
        }

        private static void CameraModeZoomRectangleExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.SetCameraModeZoomRectangle();
            }
        }

        private static void CameraModeZoomRectangleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraModeZoomRectangle());
        }          

        /// <summary>
        /// Flips inertia on the control; the matching CanExecute handler reports the resulting
        /// state through IsCameraInertiaEnabled.
        /// </summary>
        private static void ToggleCameraInertiaExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.ToggleCameraInertia();
            }
        }

        private static void ToggleCameraInertiaCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsCameraInertiaEnabled());
        }

        private static void ToggleCameraRotationPointExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.ToggleEnableRotationPoint();
            }
        }

        private static void ToggleCameraRotationPointCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsRotationPointEnabled());
        }

        private static void ToggleCameraZoomPointExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.ToggleEnableZoomPoint();
            }
        }

        private static void ToggleCameraZoomPointCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            CheckCanExecute(viewControl, e, viewControl != null && viewControl.IsZoomPointEnabled());
        }
        
        private static void FitCameraToSelectionExecute(object sender, ExecutedRoutedEventArgs e)
        {
            View3DControl viewControl = sender as View3DControl;
            if (viewControl != null)
            {
                viewControl.FitCameraToSelection();
            }
        }

        /// <summary>
        /// Passes false as the check state, so a ribbon button for fitting to the selection never
        /// shows as checked; enablement still follows EnableRoutedCommands.
        /// </summary>
        private static void FitCameraToSelectionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(sender as View3DControl, e, false);
        }
    }
}
