/*
 * Holds two read-only strings, a new name and an old name, fixed once by the constructor.
 */
namespace GALDALOR.Commons.Plugin.Container.Services
{
    public class WindowChangedEventArgs
    {
        public string NewName { get; }

        public string OldName { get; }

        public WindowChangedEventArgs(string newName, string oldName)
        {
            NewName = newName;
            OldName = oldName;
        }
    }
}
