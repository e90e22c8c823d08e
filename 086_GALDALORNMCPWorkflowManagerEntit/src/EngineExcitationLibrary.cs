/*
 * Keeps engine excitation files in an in-memory Files list backed by the database through
 * EngineExcitationServices. Each entry stores the original file bytes and, as a UTF-8 string, a
 * converted Nauticus form. GetFilesFromDataBase replaces the list with stored entries. AddFile and
 * DeleteFile change both the list and the database, and UpdateFile saves edits only. The Nauticus
 * exports read the stored string back as a stream and can render it as preview text.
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
    public class EngineExcitationLibrary : IExcitationLibrary
    {
        private ILogger log = new Logger();

        public EngineExcitationLibrary()
        {
            Files = new List<IToolFile>();
            EngineLibraryFileType = ExcitationLibraryType.EngineExcitation;
        }

        public List<IToolFile> Files { get; private set; }

        protected ExcitationLibraryType EngineLibraryFileType { get; set; }

        public void GetFilesFromDataBase()
        {
            // Clearing before the reload keeps the list from accumulating duplicates across calls.
            Files.Clear();
            var engineFiles = new EngineExcitationServices().FindAllEngineExcitations();
            foreach (var engineFile in engineFiles)
            {
                Files.Add(engineFile);
            }
            log.Info(typeof(EngineExcitationLibrary), "Engine Excitation library contents are loaded from database.");
        }

        public bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            IEngineExcitationFile excitation = excitationFile as IEngineExcitationFile;
            if (excitation != null)
            {
                // The converted bytes are decoded as UTF-8 and stored as text. A null nauticusFile
                // makes GetString throw ArgumentNullException.
                excitation.NauticusFile = Encoding.UTF8.GetString(nauticusFile);
                excitation.OriginalContent = originalFile;
                // The cast needs an EngineExcitationEntity. The insert runs before the list add,
                // so a failed insert leaves Files unchanged.
                new EngineExcitationServices().AddEngineExcitation((EngineExcitationEntity)excitation);
                Files.Add(excitation);
                log.Info(typeof(EngineExcitationLibrary), "Engine Excitation " + excitation.FileName + " is added.");
                return true;
            }
            return false;
        }

        public bool DeleteFile(Guid fileId)
        {
            try
            {
                // Removed from the list first. If the database delete throws, the entry is gone
                // from Files but false is returned.
                Files.RemoveAll(x => x.ID == fileId);
                new EngineExcitationServices().DeleteEngineExcitation(fileId);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(typeof(EngineExcitationLibrary), string.Format("Failed to delete Engine Excitation {0} from library.", fileId), ex);
                return false;
            }
        }

        public virtual byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport)
        {
            // Returns the stored original bytes and ignores the path. The method is virtual, so
            // subclasses can change this.
            return excitationFile.OriginalContent;
        }

        public byte[] ExportNauticusByteContent(IToolFile excitationFile)
        {
            // Reads the stored Nauticus XML through ExportNauticusFileContent, deserializes it
            // into an Excitation, and turns it into preview text.
            string exportContent = Excitation.PreviewConvertedData(ObjectXMLSerializer<Excitation>.Load(ExportNauticusFileContent(excitationFile)));
            // Encoding.Default is the system's ANSI code page, which differs from the UTF-8 used
            // to store the data.
            byte[] originalFile = Encoding.Default.GetBytes(exportContent);
            log.Info(typeof(EngineExcitationLibrary), "Engine Excitation " + excitationFile?.FileName + " is exported.");
            return originalFile;
        }

        public Stream ExportNauticusFileContent(IToolFile excitationFile)
        {
            EngineExcitationEntity excitationEntity = excitationFile as EngineExcitationEntity;
            // Returns null for files that are not EngineExcitationEntity or have no converted
            // content.
            if (excitationEntity != null && excitationEntity.NauticusFile != null)
                return new MemoryStream(Encoding.UTF8.GetBytes(excitationEntity.NauticusFile));
            return null;
        }

        public bool UpdateFile(IToolFile excitationFile)
        {
            try
            {
                // A cast failure is caught here too, and both cases return false.
                new EngineExcitationServices().SaveEngineExcitation((EngineExcitationEntity)excitationFile, SavingType.Edit);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(typeof(EngineExcitationLibrary), "Failed to update Engine Exciation " + excitationFile?.FileName + " in library.", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a new entity through the service with the given id. Unlike the sibling libraries,
        /// this is public.
        /// </summary>
        public IToolFile CreateObject(Guid oid)
        {
            return new EngineExcitationServices().CreateEngineExcitation(oid);
        }
    }
}
