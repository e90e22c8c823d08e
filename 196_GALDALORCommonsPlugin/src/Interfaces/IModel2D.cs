namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// A figure of the 2D drawing that shows an intersected or projected part.
    /// </summary>
    public interface IModel2D
    {
    }
}
