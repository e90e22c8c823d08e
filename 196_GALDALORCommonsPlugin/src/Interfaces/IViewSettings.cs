/*
 * Declares cloning view settings and copying another settings object into this one.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IViewSettings
    {
        IViewSettings Clone();
        void Copy(IViewSettings source);
    }
}
