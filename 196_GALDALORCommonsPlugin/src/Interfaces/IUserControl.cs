/*
 * Declares a UI control seen only through its name and an object tag.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IUserControl
    {
        string Name { get; }
        object Tag { get; }
    }
}
