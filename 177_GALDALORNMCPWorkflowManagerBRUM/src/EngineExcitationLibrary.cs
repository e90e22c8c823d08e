namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml.Schema;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.WorkflowManager.Models;

    using File = GALDALOR.BRIX.FileHandler.File;

    /// <summary> The class for Engine excitation library. </summary>
    public class EngineExcitationLibrary
    {
        /// <summary>
        /// The file type of Engine excitation library
        /// </summary>
        public const string FileType = "EngineExcitationFile";

        /// <summary>
        /// The format name for Nauticus SXF format.
        /// </summary>
        public const string FileName = "Nauticus Engine excitation file";

        /// <summary>
        /// The format name for Original SXF format.
        /// </summary>
        public const string FileNameOriginal = "Other Engine excitation file";

        /// <summary>
        /// List of engine excitation files from library for Original file type
        /// </summary>
        private List<EngineExcitationFile> _excitationFiles;

        /// <summary>
        /// Gets the list of original engine excitation files from library
        /// </summary>
        public List<EngineExcitationFile> ExcitatonFiles
        {
            get { return _excitationFiles; }
        }

        /// <summary>
        /// File Handler.
        /// </summary>
        private readonly IFileHandler _fileHandlerFacade = new FileHandlerCF(BFConnectionType.Local, BasisCommon.DefaultUserInfo);

        /// <summary> Initializes a new instance of the <see cref="EngineExcitationLibrary"/> class. </summary>
        public EngineExcitationLibrary()
        {
            // Offline, the list stays null. AddFile then returns false and
            // GetEngineFilesFromDataBase throws.
            if (!OfflineService.IsOffline)
            {
                _excitationFiles = new List<EngineExcitationFile>();
                BrumUtility.AddFileType(FileType, _fileHandlerFacade);
                BrumUtility.AddAttributeType("ID", _fileHandlerFacade);
                BrumUtility.AddAttributeType("DataFormat", _fileHandlerFacade);
                BrumUtility.AddAttributeType("EngineType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("EngineMark", _fileHandlerFacade);
                BrumUtility.AddAttributeType("EngineFamily", _fileHandlerFacade);
                BrumUtility.AddAttributeType("FiringType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedBy", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedDate", _fileHandlerFacade);
            }
        }

        /// <summary>Adds the specified file to the library</summary>
        /// <param name="excitationFile">The Engine excitation to add</param>
        /// <param name="originalFile">The original file to add</param>
        /// <param name="nauticusFile">The transformed file</param>
        /// <returns>True if the excitation was successfully added</returns>
        public bool AddFile(EngineExcitationFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            if (excitationFile == null)
            {
                throw new ArgumentNullException(nameof(excitationFile));
            }

            var returnVal = false;

            if (_excitationFiles != null)
            {
                // The item is added to the cached list before storage. If storage fails, it stays
                // in the list anyway.
                _excitationFiles.Add(excitationFile);
                try
                {
                    // EngineExcitationFile.AddFile stores the converted file first and then the
                    // original.
                    excitationFile.AddFile(_fileHandlerFacade, originalFile, nauticusFile);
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
        /// <param name="excitationFile">The Engine excitation to export the original file content for</param>
        /// <returns>The wanted file</returns>
        public byte[] ExportOriginalFileContent(EngineExcitationFile excitationFile)
        {
            byte[] returnVal = null;
            if (excitationFile == null)
            {
                throw new ArgumentNullException(nameof(excitationFile));
            }

            try
            {
                // Returns null if the lookup fails, for example when there is no original file
                // (empty guid).
                returnVal = _fileHandlerFacade.GetFile(excitationFile.IDOriginal).content;
            }
            catch (Exception)
            {
                // Do Nothing
            }

            return returnVal;
        }

        /// <summary>Exports the file content as a stream</summary>
        /// <param name="excitationFile">The engine excitation file to export the file content for</param>
        /// <returns>The wanted file</returns>
        public Stream ExportNauticusFileContent(EngineExcitationFile excitationFile)
        {
            Stream returnVal = null;
            if (excitationFile == null)
            {
                throw new ArgumentNullException(nameof(excitationFile));
            }

            try
            {
                // Returns null on failure. ExportNauticusFileByteContent passes that null on to
                // the serializer.
                returnVal = new MemoryStream(_fileHandlerFacade.GetFile(excitationFile.ID).content);
            }
            catch (Exception)
            {
                // Do Nothing
            }

            return returnVal;
        }

        /// <summary>Exports the file content as a byte array</summary>
        /// <param name="excitationFile">The engine excitation file to export the file content for</param>
        /// <returns>The byte array</returns>
        public byte[] ExportNauticusFileByteContent(EngineExcitationFile excitationFile)
        {
            var excitation = ObjectXMLSerializer<Excitation>.Load(ExportNauticusFileContent(excitationFile));
            var stringData = Excitation.PreviewConvertedData(excitation);
            // Encoding.Default is the machine's ANSI code page, so the bytes depend on the
            // machine.
            return Encoding.Default.GetBytes(stringData);
        }

        /// <summary>Updates the specified file.</summary>
        /// <param name="excitationFile">The Engine excitation to update</param>
        /// <returns>True if the file was successfully updated.</returns>
        public bool UpdateFile(EngineExcitationFile excitationFile)
        {
            bool returnVal = false;

            if (excitationFile != null)
            {
                try
                {
                    excitationFile.Update(_fileHandlerFacade);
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
        /// <param name="excitationFileID">The GUID of the wanted file.</param>
        /// <returns>True if the file was successfully deleted.</returns>
        public bool DeleteFile(Guid excitationFileID)
        {
            bool returnVal = false;

            if (excitationFileID != Guid.Empty)
            {
                try
                {
                    _fileHandlerFacade.DeleteFile(excitationFileID);
                    returnVal = true;
                }
                catch (Exception)
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary> Get Engine Files From DataBase </summary>
        public void GetEngineFilesFromDataBase()
        {
            DateTime start = DateTime.Now;
            // Converted files and originals share one file type and differ only by name.
            FileSearch eNSearch = new FileSearch { types = new[] { FileType }, name = FileName };
            File[] eNFiles = _fileHandlerFacade.SearchFiles(eNSearch);
            FileSearch originalSearch = new FileSearch { types = new[] { FileType }, name = FileNameOriginal };
            File[] originalFiles = _fileHandlerFacade.SearchFiles(originalSearch);
            // With no converted files, any originals are ignored and the cache is emptied.
            if (eNFiles.Length == 0)
            {
                _excitationFiles.Clear();
                return;
            }

            List<EngineExcitationFile> excitationFiles = new List<EngineExcitationFile>();
            foreach (var t in eNFiles)
            {
                var eNFile = t;
                File originalFile = null;
                TimeSpan? difference = null;
                foreach (var t1 in originalFiles)
                {
                    var original = t1;
                    // Comparing the text form pairs files created within the same second.
                    // Otherwise the original with the smallest absolute time difference is chosen.
                    if (original.created.ToString() == eNFile.created.ToString())
                    {
                        originalFile = original;
                        break;
                    }

                    // created is nullable. If either side is null, dif is null and dif.Value
                    // throws once a difference has been recorded.
                    var dif = original.created - eNFile.created;
                    if (difference != null)
                    {
                        // On ties the earlier candidate stays. The same original can be paired
                        // with more than one converted file.
                        if (difference.Value.Duration() <= dif.Value.Duration())
                        {
                            continue;
                        }
                    }

                    difference = dif;
                    originalFile = original;
                }

                if (originalFile == null)
                {
                    // With no originals at all, an empty File stands in, so IDOriginal is
                    // Guid.Empty.
                    originalFile = new File();
                }

                excitationFiles.Add(new EngineExcitationFile(eNFile, originalFile));
            }

            // Oldest first. An unparseable LastModifiedDate sorts as DateTime.MinValue.
            excitationFiles.Sort((t1, t2) => t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            _excitationFiles.Clear();
            foreach (EngineExcitationFile eef in excitationFiles)
            {
                _excitationFiles.Add(eef);
            }

            DateTime end = DateTime.Now;
            Utilities.DebugLog("Excitation Files From Library", start, end);
        }
    }
}
