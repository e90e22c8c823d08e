/*
 * Contract for commands: a boolean readiness check, then an execution returning an untyped result.
 */
namespace GALDALOR.Sesam.SifMerger.Base
{
    public interface ICommand
    {
        bool CanExecute();
        object Execute();      
    }
}
