namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// One hit reported by <see cref="IVisualizationControl.HitTest"/>.
    /// </summary>
    public class HitTestResult
    {
    }
}
