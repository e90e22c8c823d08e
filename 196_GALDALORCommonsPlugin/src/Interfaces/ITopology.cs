namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// The room arrangement (cells and their faces) of a geometry part.
    /// </summary>
    public interface ITopology
    {
    }
}
