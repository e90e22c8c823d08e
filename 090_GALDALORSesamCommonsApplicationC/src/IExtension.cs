namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Marks a class exported to the extension service (MEF) from the extension folders.
    /// </summary>
    public interface IExtension
    {
    }
}
