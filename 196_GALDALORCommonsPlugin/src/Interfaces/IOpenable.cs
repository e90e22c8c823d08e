/*
 * Declares an openable object: CanOpen checks, and Open reports success as a bool.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IOpenable
    {
        bool CanOpen();
        bool Open();
    }
}
