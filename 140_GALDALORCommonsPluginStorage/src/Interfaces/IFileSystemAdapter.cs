/*
 * Basic file operations shared by adapters, plus reading from well-known folders chosen by
 * SpecialFolder. IClientAdapter extends this interface.
 */
using System.IO;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public enum SpecialFolder
    {
        InstallationFolder,
        AppData,
        Documents
    }

    public interface IFileSystemAdapter
    {
        Stream GetStreamFromSpecialFolder(SpecialFolder folder, string relativeFilePath);

        void Move(string oldfile, string newfile);
        void DeleteFile(string path);
        void DeleteFile(IStorageItem item);

        bool Exists(string path);
        bool Exists(IStorageItem item);
    }
}
