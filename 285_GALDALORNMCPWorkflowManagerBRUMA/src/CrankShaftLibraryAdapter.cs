/*
 * Exposes CrankShaftLibrary as an IExcitationLibrary: GetFilesFromDataBase refreshes the Files
 * list from the database, and the file operations cast their IToolFile argument back to
 * CrankShaftFile before calling the library's own methods.
 */
using System.Collections.Generic;
using System;
using GALDALOR.NMCP.WorkflowManager.BRUM.Adapter;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.IO;
using System.Text;
namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class CrankShaftLibraryAdapter : CrankShaftLibrary, IExcitationLibrary
    {
        public CrankShaftLibraryAdapter()
            : base()
        {
            Files = new List<Models.IToolFile>();
        }

        #region IExcitationLibrary Members

        public List<Models.IToolFile> Files { get; private set; }

        public void GetFilesFromDataBase()
        {
            // Loads first, then rebuilds Files from CrankShaftFiles, wrapping each record in a new
            // adapter, so earlier adapter objects drop out of the list.
            GetCrankshaftFileFromDataBase();
            Files.Clear();
            foreach (CrankShaftFile file in CrankShaftFiles)
            {
                Files.Add(new CrankShaftFileAdapter(file));
            }
        }

        public bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            // The as-cast gives null for a file that is not a CrankShaftFile; a
            // CrankShaftFileAdapter from Files passes because it derives from that class. The
            // nauticusFile bytes are not passed on.
            CrankShaftFile file = excitationFile as CrankShaftFile;
            return AddFile(file, originalFile);
        }

        public byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport = null)
        {
            CrankShaftFile file = excitationFile as CrankShaftFile;

            string str = ExportOriginalFileContent(file, fileFullNameToExport);
            // The library returns text, which is turned into UTF-8 bytes here.
            return Encoding.UTF8.GetBytes(str);

        }

        /// <summary>
        /// Crankshaft files have no Nauticus content here: both exports return null.
        /// </summary>
        public byte[] ExportNauticusByteContent(IToolFile excitationFile) { return null; }
        public Stream ExportNauticusFileContent(IToolFile excitationFile) { return null; }
        public bool UpdateFile(Models.IToolFile excitationFile)
        {
            CrankShaftFile file = excitationFile as CrankShaftFile;
            return UpdateFile(file);
        }

        bool IExcitationLibrary.DeleteFile(Guid fileId)
        {
            return base.DeleteFile(fileId);
        }
        #endregion
    }
}
