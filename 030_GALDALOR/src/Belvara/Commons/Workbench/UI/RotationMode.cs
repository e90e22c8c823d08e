namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    /// <summary>
    /// The two camera rotation behaviours a 3D view can use.
    /// </summary>
    public enum RotationMode
    {
        Trackball,
        Turntable
    }
}
