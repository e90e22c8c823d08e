namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Base of the things a view can report as selected (concepts, parts of concepts).
    /// </summary>
    public abstract class SelectedItem
    {
    }
}
