/*
 * Keeps the crankshaft entries of the excitation library in an in-memory Files list backed by the
 * database through CrankShaftServices. GetFilesFromDataBase replaces the list with what is stored.
 * AddFile and DeleteFile change both the database and the list, while UpdateFile writes only to
 * the database. Export writes the stored original bytes to a file. Crankshaft entries have no
 * Nauticus-converted form, so those exports return empty results.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class CrankShaftLibrary : IExcitationLibrary
    {
        private readonly ILogger log = new Logger();
        protected ExcitationLibraryType EngineLibraryFileType { get;  set; }
        public CrankShaftLibrary()
        {
            Files = new List<IToolFile>();
            EngineLibraryFileType = ExcitationLibraryType.CrankShaft;
        }
        /// <summary>
        /// Mirrors the database only as of the last GetFilesFromDataBase call plus this instance's
        /// own adds and deletes.
        /// </summary>
        public List<IToolFile> Files { get; private set; }

      
      
        public void GetFilesFromDataBase()
        {
            // Clears first, so the list holds exactly the stored crankshafts and no duplicates
            // from earlier loads.
            Files.Clear();
            IList<CrankShaftEntity> crankfiles = new CrankShaftServices().FindAllCrankShafts();
            foreach (CrankShaftEntity crankfile in crankfiles)
            {
                Files.Add(crankfile);
            }
        }

        public bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            ICrankShaftFile shaftFile = excitationFile as ICrankShaftFile;
            // Files that are not ICrankShaftFile are rejected with false. The nauticusFile
            // argument is not used.
            if(shaftFile != null)
            {
                shaftFile.OriginalContent = originalFile;
                // The cast throws InvalidCastException if the file is an ICrankShaftFile but not a
                // CrankShaftEntity. The database insert runs before the list add, so a failed
                // insert leaves Files unchanged.
                new CrankShaftServices().AddCrankShaft((CrankShaftEntity)shaftFile);
                Files.Add(shaftFile);
                log.Info(typeof(CrankShaftLibrary), string.Format("CrankShaft file {0} with content size = {1} is added to library.", shaftFile.FileName, originalFile?.Length));
                return true;
            }
            return false;
        }

        public bool DeleteFile(Guid fileId)
        {
            try
            {
                // Removed from the list before the database call. If the database delete throws,
                // the entry is already gone from Files even though false is returned.
                Files.RemoveAll(x => x.ID == fileId);
                new CrankShaftServices().DeleteCrankShaft(fileId);
                return true;
            }
            catch(Exception ex)
            {
                log.Error(typeof(CrankShaftLibrary), "Failed to delete file from library.", ex);
                return false;
            }
        }

        public byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport)
        {
            byte[] fileContent = excitationFile.OriginalContent;
            string file = fileFullNameToExport;
            if (string.IsNullOrWhiteSpace(file))
            {
                // Without a target path, the content goes to CrankshaftModel.xml in the temp
                // folder.
                file = FileVisitor.GetTempPath();
                file = Path.Combine(file, "CrankshaftModel.xml");
            }
            if (File.Exists(file))
            {
                FileInfo completeCrankFile = new FileInfo(file);
                if (completeCrankFile.Exists && (completeCrankFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    completeCrankFile.Attributes = FileAttributes.Normal;
                }
                // An existing file has its read-only flag cleared and is deleted before the new
                // bytes are written.
                File.Delete(file);
            }
            File.WriteAllBytes(file, fileContent);
            // Returns the UTF-8 bytes of the path that was written, not the file content.
            byte[] exportContent = Encoding.UTF8.GetBytes(file);
            log.Info(typeof(CrankShaftLibrary), "CrankShaft is exported to " + fileFullNameToExport);
            return exportContent;
        }

        public byte[] ExportNauticusByteContent(IToolFile excitationFile)
        {
            return null;
        }

        public Stream ExportNauticusFileContent(IToolFile excitationFile)
        {
            return Stream.Null;
        }

        public bool UpdateFile(IToolFile excitationFile)
        {
            try
            {
                // A cast failure is caught like a save failure, so both return false.
                new CrankShaftServices().SaveCrankShaft((CrankShaftEntity)excitationFile, SavingType.Edit);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(typeof(CrankShaftLibrary), "Failed to update CrankShaft data in library.", ex);
                return false;
            }
        }

        protected IToolFile CreateObject(Guid oid)
        {
            return new CrankShaftServices().CreateCrankShaft(oid);
        }
    }
}
