namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Reports unsaved changes.
    /// </summary>
    public interface IHasChanged
    {
        /// <summary>
        /// Boolean to indicate whether an object or the content of an object has changed.
        /// </summary>
        /// <returns></returns>
        bool HasChanged();
    }
}
