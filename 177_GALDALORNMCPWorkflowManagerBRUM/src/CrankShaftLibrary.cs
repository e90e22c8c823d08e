/*
 * Keeps an in-memory list of crankshaft files and passes each operation to one file-handler
 * facade. When online, the constructor registers the file type and its six attribute types with
 * the handler and creates the list. Offline, the list stays null, so AddFile returns false and
 * loading needs an online instance. Add, update and delete report failure as false instead of
 * throwing, and export returns null on failure. GetCrankshaftFileFromDataBase refills the list
 * with every stored file of this type, oldest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class CrankShaftLibrary
    {
        /// <summary>
        /// Used both when registering with the handler and when searching. It is also passed as the
        /// parameter name when AddFile receives null.
        /// </summary>
        public const string FileType = "CrankShaftFile";
        readonly List<CrankShaftFile> _crankShaftFiles;

        /// <summary>
        /// Returns the live list, so callers see what loading and adding change; null for an
        /// offline instance.
        /// </summary>
        public List<CrankShaftFile> CrankShaftFiles { get { return _crankShaftFiles; } }

        /// <summary>
        /// Built by the field initializer, before the constructor's offline check, so it exists
        /// even offline.
        /// </summary>
        readonly IFileHandler _fileHandlerFacade = new FileHandlerCF(default(BFConnectionType), BasisCommon.DefaultUserInfo);
       
        #region Constructors
        public CrankShaftLibrary()
        {
            if (OfflineService.IsOffline == false)
            {
                _crankShaftFiles = new List<CrankShaftFile>();

                // These attribute names must match the keys CrankShaftFile registers, because its
                // properties look values up by those names.
                BrumUtility.AddFileType(FileType, _fileHandlerFacade);
                BrumUtility.AddAttributeType("ID", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CrankShaftType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("FileName", _fileHandlerFacade);
                BrumUtility.AddAttributeType("DrawingNo", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedBy", _fileHandlerFacade);
                BrumUtility.AddAttributeType("LastModifiedDate", _fileHandlerFacade);
            }
        }
        #endregion

        #region Public Methods
        public bool AddFile(CrankShaftFile crankShaftFile, byte[] originalFile)
        {
            if (crankShaftFile == null)
                throw new ArgumentNullException(FileType);

            var isSuccessful = false;

            if (_crankShaftFiles != null)
            {
                // The file joins the list before the upload, so it stays listed even when the
                // upload fails and false is returned.
                _crankShaftFiles.Add(crankShaftFile);

                try
                {
                    crankShaftFile.AddFile(_fileHandlerFacade, originalFile);
                    isSuccessful = true;
                }
                catch (Exception)
                {
                    isSuccessful = false;
                }
            }

            return isSuccessful;
        }

        public bool UpdateFile(CrankShaftFile crankShaftFile)
        {
            var isSuccessful = false;

            // A null file or any exception from the handler gives false; the exception itself is
            // discarded.
            if (crankShaftFile != null)
            {
                try
                {
                    crankShaftFile.Update(_fileHandlerFacade);
                    isSuccessful = true;
                }
                catch (Exception)
                {
                    isSuccessful = false;
                }
            }

            return isSuccessful;
        }

        public bool DeleteFile(Guid crankShaftFileID)
        {
            var isSuccessful = false;

            // An empty ID is refused without calling the handler. The in-memory list is not
            // changed, so a deleted file stays listed until the next load.
            if (crankShaftFileID != Guid.Empty)
            {
                try
                {
                    _fileHandlerFacade.DeleteFile(crankShaftFileID);
                    isSuccessful = true;
                }
                catch (Exception)
                {
                    isSuccessful = false;
                }
            }

            return isSuccessful;
        }

        public string ExportOriginalFileContent(CrankShaftFile crankShaftFile, string fileFullNameToExport = null)
        {
            var outputFilename = fileFullNameToExport;

            if (crankShaftFile == null)
                throw new ArgumentNullException("crankShaftFile");

            try
            {
                var fileContent = _fileHandlerFacade.GetFile(crankShaftFile.ID).content;

                // Without a target path, the content goes to CrankshaftModel.xml in the user's
                // temp folder and replaces the previous export there.
                if (outputFilename == null)
                {
                    outputFilename = Path.GetTempPath();
                    outputFilename = Path.Combine(outputFilename, "CrankshaftModel.xml");
                }
               
                if (System.IO.File.Exists(outputFilename))
                {
                    // A read-only file left at the target is made writable first, or the delete
                    // would fail.
                    FileVisitor.MakeFileWritable(outputFilename);
                    System.IO.File.Delete(outputFilename);
                }

                Utilities.WriteAllBytes(outputFilename, fileContent);
            }
            catch (Exception)
            {
                // Any failure, from fetching to writing, gives null instead of a path.
                outputFilename = null;
            }

            return outputFilename;
        }

        #endregion

        public void GetCrankshaftFileFromDataBase()
        {
            var trackTime = DateTime.Now;
            var fileSearch = new FileSearch() { types = new[] { FileType } };
            var crankShaftFiles = _fileHandlerFacade.SearchFiles(fileSearch);
            var sortedManSetFiles = new List<CrankShaftFile>();

            for (var i = 0; i < crankShaftFiles.Length; i++)
            {
                var crankShaftFile = crankShaftFiles[i];
                sortedManSetFiles.Add(new CrankShaftFile(crankShaftFile));
            }

            // Ascending by LastModifiedDate; a date that cannot be parsed reads as
            // DateTime.MinValue, so those files come first.
            sortedManSetFiles.Sort((t1, t2) => t1.LastModifiedDate.CompareTo(t2.LastModifiedDate));
            // The same list object is refilled in place, so references taken from CrankShaftFiles
            // stay current; this needs the list created by an online constructor.
            _crankShaftFiles.Clear();
            foreach (var crankShaftFile in sortedManSetFiles)
            {
                _crankShaftFiles.Add(crankShaftFile);
            }
            var untilTime = DateTime.Now;
            Utilities.DebugLog("Crank shaft Files From Library", trackTime, untilTime);
        }
    }
}
