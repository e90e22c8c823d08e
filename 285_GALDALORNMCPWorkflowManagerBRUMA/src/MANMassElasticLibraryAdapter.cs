/*
 * Exposes MANMassElasticLibrary as an IExcitationLibrary by casting each IToolFile argument to
 * MANMassElasticFile and calling the library's own methods, with GetFilesFromDataBase rebuilding
 * Files from the database.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class MANMassElasticLibraryAdapter : MANMassElasticLibrary, IExcitationLibrary
    {

        public MANMassElasticLibraryAdapter() : base()
        {
            Files = new List<Models.IToolFile>();
        }

        #region IExcitationLibrary Members

        public List<Models.IToolFile> Files { get; private set; }

        public void GetFilesFromDataBase()
        {
            // Loads MassElasticFiles first, then clears Files and wraps each record in a new
            // MANMassElasticFileAdapter.
            GetMassElasticFilesFromDataBase();
            Files.Clear();
            foreach (MANMassElasticFile file in MassElasticFiles)
            {
                Files.Add(new MANMassElasticFileAdapter(file));
            }
        }

        /// <summary>
        /// nauticusFile defaults to null and is never forwarded; a file that is not a
        /// MANMassElasticFile reaches the library as null.
        /// </summary>
        public bool AddFile(IToolFile excitationFile, byte[] originalFile,byte[]nauticusFile = null)
        {
            MANMassElasticFile file = excitationFile as MANMassElasticFile;

            return AddFile(file, originalFile);

        }

        public byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport = null)
        {
            MANMassElasticFile file = excitationFile as MANMassElasticFile;

            // fileFullNameToExport is not passed on.
            return ExportOriginalFileContent(file);

        }

        /// <summary>
        /// Mass-elastic files have no Nauticus export here: both methods return null.
        /// </summary>
        public byte[] ExportNauticusByteContent(IToolFile excitationFile) { return null; }
        public Stream ExportNauticusFileContent(IToolFile excitationFile) { return null; }

        public bool UpdateFile(Models.IToolFile excitationFile)
        {
            MANMassElasticFile file = excitationFile as MANMassElasticFile;
            return UpdateFile(file);
        }

        bool IExcitationLibrary.DeleteFile(System.Guid fileId)
        {
            return base.DeleteFile(fileId);
        }
        #endregion
    }
}
