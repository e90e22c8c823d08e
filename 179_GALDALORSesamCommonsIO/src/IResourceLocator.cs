namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Locates resources (super element models) by name for the tasks and contexts that load them.
    /// </summary>
    public interface IResourceLocator
    {
    }
}
