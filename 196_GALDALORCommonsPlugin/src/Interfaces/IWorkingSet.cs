/*
 * Declares cloning a working set, copying from another one, and clearing it.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IWorkingSet
    {
        IWorkingSet Clone();
        void Copy(IWorkingSet workingSet);
        void Clear();
    }
}
