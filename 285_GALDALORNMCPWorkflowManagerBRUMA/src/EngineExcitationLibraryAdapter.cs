/*
 * Exposes EngineExcitationLibrary as an IExcitationLibrary: GetFilesFromDataBase refreshes Files
 * from the database, and every file operation casts its IToolFile argument to EngineExcitationFile
 * before calling the library. Unlike the crankshaft and MAN mass-elastic adapters, it forwards the
 * Nauticus bytes when adding a file and implements both Nauticus exports.
 */
using System.Collections.Generic;
using System.IO;

using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class EngineExcitationLibraryAdapter : EngineExcitationLibrary, IExcitationLibrary
    {
        public EngineExcitationLibraryAdapter()
            : base()
        {
            Files = new List<Models.IToolFile>();
        }

        #region IExcitationLibrary Members

        public List<Models.IToolFile> Files
        {
            get;
            private set;
        }

        public void GetFilesFromDataBase()
        {
            // The database load fills ExcitatonFiles, which is then wrapped record by record after
            // Files is cleared.
            GetEngineFilesFromDataBase();
            Files.Clear();
            foreach (EngineExcitationFile file in ExcitatonFiles)
            {
                Files.Add(new EngineExcitationFileAdapter(file));
            }
        }

        public bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            // The as-cast gives null for any file that is not an EngineExcitationFile; an
            // EngineExcitationFileAdapter from Files passes because it derives from that class.
            EngineExcitationFile file = excitationFile as EngineExcitationFile;
            return AddFile(file, originalFile, nauticusFile);

        }

        public byte[] ExportOriginalFileContent(IToolFile excitationFile,string fileFullNameToExport = null)
        {
            // fileFullNameToExport is not passed on; the library returns the bytes directly.
            EngineExcitationFile file = excitationFile as EngineExcitationFile;

            return ExportOriginalFileContent(file);

        }

        public byte[] ExportNauticusByteContent(IToolFile excitationFile)
        {
            EngineExcitationFile file = excitationFile as EngineExcitationFile;
            return ExportNauticusFileByteContent(file);
        }

        public Stream ExportNauticusFileContent(IToolFile excitationFile)
        {
            EngineExcitationFile file = excitationFile as EngineExcitationFile;
            return ExportNauticusFileContent(file);
        }

        public bool UpdateFile(GALDALOR.NMCP.WorkflowManager.Models.IToolFile excitationFile)
        {
            EngineExcitationFile file = excitationFile as EngineExcitationFile;
            return UpdateFile(file);
        }

        bool IExcitationLibrary.DeleteFile(System.Guid fileId)
        {
            return base.DeleteFile(fileId);
        }

        #endregion
    }
}
