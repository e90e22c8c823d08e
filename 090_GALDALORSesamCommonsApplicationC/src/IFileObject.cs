namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// An object with a folder of its own on disk.
    /// </summary>
    public interface IFileObject
    {
        string GetPhysicalPath();
    }
}
