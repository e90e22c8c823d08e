namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Marks the settings a visualization view is opened with.
    /// </summary>
    public interface IVisualizationSettings
    {
    }
}
