/*
 * Contract for hull commands: check, execute, report an error and write a journal entry.
 */
namespace GALDALOR.Nauticus.Hull.Model
{
    public interface IHullCommand
    {
        bool CanExecute();

        bool Execute();

        string Error
        {
            get;
        }

        void Journalize(string journalFile);
    }
}
