/*
 * Declares a journal of command strings that can be appended to or trimmed, suspended, cleared,
 * and created or closed against a file.
 */
namespace GALDALOR.Commons.ModelCore
{
    public interface IJournalService
    {
        bool IsSuspended { get; }

        /// <summary>
        ///   Gets the journal.
        /// </summary>
        string Journal { get; }

        void Append(string command);

        void Remove(string command);

        void BeginSuspend();

        void Clear();

        void CloseJournal();

        void CreateJournal(string fileName, string mainFileName = null);

        void EndSuspend();

        void SyncContentToMainJournal();
    }

}
