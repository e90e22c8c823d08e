namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// A panel of the model seen in a 2D intersection.
    /// </summary>
    public interface IGeneralPanel
    {
    }
}
