namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    /// <summary>
    /// Carries only the originating view model; receivers decide from Source whether to read camera
    /// values or ignore their own echo.
    /// </summary>
    public class CameraChangedMessage
    {

        /// <summary>
        /// The source of the camera update
        /// If control changes this will be the dock host that is reflecting the control
        /// If a dock host changes it will be that host, 
        ///     if null the message was not initiated by a dock host/don't look for camera matrix values
        /// 
        /// </summary>
        public VisualizationViewModel Source { get; set; }
    }
}
