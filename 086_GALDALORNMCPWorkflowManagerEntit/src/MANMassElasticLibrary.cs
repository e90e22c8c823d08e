/*
 * Keeps MAN mass elastic files in an in-memory Files list backed by the database through
 * MANMassElasticServices. GetFilesFromDataBase replaces the list with stored entries. AddFile and
 * DeleteFile change both the list and the database, and UpdateFile saves edits only. Only original
 * bytes are stored, so the Nauticus exports return null or Stream.Null. The loading and adding
 * methods are virtual so subclasses can change them.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class MANMassElasticLibrary : IExcitationLibrary
    {
        private ILogger log = new Logger();

        /// <summary>
        /// Constructor.
        /// </summary>
        public MANMassElasticLibrary()
        {
            Files = new List<IToolFile>();
            EngineLibraryFileType = ExcitationLibraryType.MANMassElastic;
        }

        public List<IToolFile> Files { get; private set; }

        protected ExcitationLibraryType EngineLibraryFileType { get;  set; }

        public virtual void GetFilesFromDataBase()
        {
            // Clearing first makes the list an exact copy of the stored entries.
            Files.Clear();
            IList<MANMassElasticEntity> engineFiles = new MANMassElasticServices().FindAllMANMassElastics();
            foreach (MANMassElasticEntity engineFile in engineFiles)
            {
                Files.Add(engineFile);
            }
            log.Info(typeof(MANMassElasticLibrary), "MAN Mass Elastic files are loaded from library.");
        }

        public virtual bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            // Rejects files that are not IMANMassElasticFile by returning false. The nauticusFile
            // argument is not stored.
            IMANMassElasticFile excitation = excitationFile as IMANMassElasticFile;
            if (excitation != null)
            {
                excitation.OriginalContent = originalFile;
                // The cast needs a MANMassElasticEntity. The insert happens before the list add,
                // so a failed insert leaves Files unchanged.
                new MANMassElasticServices().AddMANMassElastic((MANMassElasticEntity)excitation);
                Files.Add(excitation);
                log.Info(typeof(MANMassElasticLibrary), "MAN Mass Elastic file " + excitation.FileName + " is added to library.");
                return true;
            }
            return false;
        }

        public bool DeleteFile(Guid fileId)
        {
            try
            {
                // The list entry is removed before the database delete. A failing delete returns
                // false with the entry already gone from Files.
                Files.RemoveAll(x => x.ID == fileId);
                new MANMassElasticServices().DeleteMANMassElastic(fileId);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(typeof(MANMassElasticLibrary), string.Format("Failed to delete {0} from ManMass Elastic library.", fileId), ex);
                return false;
            }
        }

        public byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport)
        {
            // Returns the stored bytes and ignores the export path.
            return excitationFile.OriginalContent;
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
                // Both a cast failure and a save failure are logged and return false.
                new MANMassElasticServices().SaveMANMassElastic((MANMassElasticEntity)excitationFile, SavingType.Edit);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(typeof(MANMassElasticLibrary), "Failed to update " + excitationFile?.FileName + " in Man Mass Elastic library.", ex);
                return false;
            }
        }

        protected IToolFile CreateObject(Guid oid)
        {
            return new MANMassElasticServices().CreateMANMassElastic(oid);
        }
    }
}
