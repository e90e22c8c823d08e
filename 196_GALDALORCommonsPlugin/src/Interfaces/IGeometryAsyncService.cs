/*
 * Pairs begin and end calls that suspend and resume graphics updates.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IGeometryAsyncService
    {
        void BeginSuspendGraphicsUpdate();
        void EndSuspendGraphicsUpdate();
    }
}
