namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Schema;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;
    using GALDALOR.NMCP.Common.Core;

    using File = GALDALOR.BRIX.FileHandler.File;

    /// <summary> The class for MAN Mass Elastic library. </summary>
    public class MANMassElasticLibrary
    {
        /// <summary>
        /// The file type of MAN Mass Elastic library
        /// </summary>
        public const string FileType = "MANMassElasticFile";

        /// <summary>
        /// The format name for MAN Mass Elastic SXF format.
        /// </summary>
        public const string FileName = "MAN engine mass elastic file";

        /// <summary>
        /// List of MAN mass elastic files from library
        /// </summary>
        private List<MANMassElasticFile> _massElasticFiles;

        /// <summary>
        /// Gets the list of MAN mass elastic files from library
        /// </summary>
        public List<MANMassElasticFile> MassElasticFiles
        {
            get { return _massElasticFiles; }
        }

        /// <summary>
        /// File Handler.
        /// </summary>
        private readonly IFileHandler _fileHandlerFacade = new FileHandlerCF(BFConnectionType.Local, BasisCommon.DefaultUserInfo);

        /// <summary> Initializes a new instance of the <see cref = "MANMassElasticLibrary" /> class. </summary>
        public MANMassElasticLibrary()
        {
            // Offline, the list stays null. AddFile then returns false and
            // GetMassElasticFilesFromDataBase throws.
            if (!OfflineService.IsOffline)
            {
                _massElasticFiles = new List<MANMassElasticFile>();
                BrumUtility.AddFileType(FileType, _fileHandlerFacade);
                BrumUtility.AddAttributeType("ID", _fileHandlerFacade);
                BrumUtility.AddAttributeType("DataFormat", _fileHandlerFacade);
                BrumUtility.AddAttributeType("EngineType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CrankThrow", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CrankpinBore", _fileHandlerFacade);
                BrumUtility.AddAttributeType("Cylinders", _fileHandlerFacade);
                BrumUtility.AddAttributeType("FiringId", _fileHandlerFacade);
                BrumUtility.AddAttributeType("FileName", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedBy", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedDate", _fileHandlerFacade);
            }
        }

        /// <summary>Adds the specified file to the library</summary>
        /// <param name = "massElasticFile">The MAN mass elastic to add</param>
        /// <param name = "originalFile">The original file to add</param>
        /// <returns>True if the excitation was successfully added</returns>
        public bool AddFile(MANMassElasticFile massElasticFile, byte[] originalFile)
        {
            if (massElasticFile == null)
            {
                throw new ArgumentNullException(nameof(massElasticFile));
            }

            bool returnVal = false;

            if (_massElasticFiles != null)
            {
                // The item is cached before storage and stays in the cache even if storage fails.
                _massElasticFiles.Add(massElasticFile);
                try
                {
                    massElasticFile.AddFile(_fileHandlerFacade, originalFile);
                    returnVal = true;
                }
                catch (Exception)
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>Exports the original file content in byte array form</summary>
        /// <param name="massElasticFile">The MAN mass elastic to export the original file content for</param>
        /// <returns>The wanted file</returns>
        public byte[] ExportOriginalFileContent(MANMassElasticFile massElasticFile)
        {
            byte[] returnVal = null;
            if (massElasticFile == null)
            {
                throw new ArgumentNullException(nameof(massElasticFile));
            }

            try
            {
                // There is a single stored file per mass elastic item; the "original" is the one
                // with ID.
                returnVal = _fileHandlerFacade.GetFile(massElasticFile.ID).content;
                // GetTempFileName creates an empty temp file. It is deleted right away and plays
                // no part in the returned content.
                string path = Path.GetTempFileName();

                if (System.IO.File.Exists(path))
                {
                    try
                    {
                        FileVisitor.MakeFileWritable(path);
                        System.IO.File.Delete(path);
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }

            return returnVal;
        }

        /// <summary>Updates the specified file.</summary>
        /// <param name = "massElasticFile">The MAN mass elastic to update</param>
        /// <returns>True if the file was successfully updated.</returns>
        public bool UpdateFile(MANMassElasticFile massElasticFile)
        {
            bool returnVal = false;

            if (massElasticFile != null)
            {
                try
                {
                    massElasticFile.Update(_fileHandlerFacade);
                    returnVal = true;
                }

                catch (Exception)
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>Deletes a file</summary>
        /// <param name="massElasticFileID">The GUID of the wanted file.</param>
        /// <returns>True if the file was successfully deleted.</returns>
        public bool DeleteFile(Guid massElasticFileID)
        {
            var returnVal = false;

            if (massElasticFileID != Guid.Empty)
            {
                try
                {
                    _fileHandlerFacade.DeleteFile(massElasticFileID);
                    returnVal = true;
                }
                catch (Exception)
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary> Get MAN Mass Elastic Files From DataBase</summary>
        public void GetMassElasticFilesFromDataBase()
        {
            DateTime start = DateTime.Now;
            // Unlike excitation files, no name filter is used: every file of this type is loaded.
            var meSearch = new FileSearch() { types = new[] { FileType } };
            File[] eNFiles = _fileHandlerFacade.SearchFiles(meSearch);

            List<MANMassElasticFile> massElasticFiles = new List<MANMassElasticFile>();
            for (int i = 0; i < eNFiles.Length; i++)
            {
                var eNFile = eNFiles[i];
                massElasticFiles.Add(new MANMassElasticFile(eNFile));
            }

            // Oldest LastModifiedDate first.
            massElasticFiles.Sort((t1, t2) => t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            _massElasticFiles.Clear();
            foreach (var mef in massElasticFiles)
            {
                _massElasticFiles.Add(mef);
            }

            DateTime end = DateTime.Now;
            Utilities.DebugLog("Mass Elastic Files From Library", start, end);
        }
    }
}
