/*
 * Provides shared SQLite storage for excitation libraries: every record lives in the Engine table,
 * separated by EngineFileTypeID, and is mirrored in the in-memory Files list. A subclass sets
 * EngineLibraryFileType and PropertiesParser in its constructor and supplies CreateObject; both
 * must be set before any other call, since every query and parameter set uses them. Fixed fields
 * map to their own columns, while the type-specific properties of T are serialized as XML into the
 * Properties column. Export methods have defaults here for subclasses to override.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public abstract class ExcitationLibraryBase<T> : IExcitationLibrary
    {
        /// <summary>
        /// Returns an empty record with the given ID; the loader fills it from the row.
        /// </summary>
        protected abstract IToolFile CreateObject(Guid oid);

        protected ExcitationLibraryBase()
        {
            Files = new List<IToolFile>();
        }

        public List<IToolFile> Files { get; private set; }

        protected ExcitationLibraryType EngineLibraryFileType { get; set; }
        protected IXmlParser<T> PropertiesParser { get; set; }

        /// <summary>
        /// Replaces Files with all rows of this library's type; records loaded earlier are dropped,
        /// including any edits not yet passed to UpdateFile.
        /// </summary>
        public virtual void GetFilesFromDataBase()
        {
            Files.Clear();
            var parameters = new Dictionary<string, object>
            {
                {"@EngineFileTypeID", (int)EngineLibraryFileType}
            };

            using (DataTable results = SqliteDataAccess.ExecuteTable("SELECT EngineID, EngineFileTypeID, FileName, FileType, ModifiedBy, LastModified, EngineType, DataFormat, Content, Properties FROM Engine WHERE EngineFileTypeID = @EngineFileTypeID;", null, parameters))
            {
                foreach (DataRow result in results.Rows)
                {
                    Guid id = Guid.Parse(result["EngineID"].ToString());
                    var element = CreateObject(id);

                    // ReadData receives a fallback for each column: an empty string, or
                    // DateTime.Now for the date.
                    element.DataFormat = SqliteDataAccess.ReadData(result["DataFormat"], string.Empty);
                    element.FileName = SqliteDataAccess.ReadData(result["FileName"], string.Empty);
                    element.FileType = SqliteDataAccess.ReadData(result["FileType"], string.Empty);
                    element.LastModifiedBy = SqliteDataAccess.ReadData(result["ModifiedBy"], string.Empty);
                    element.LastModifiedDate = SqliteDataAccess.ReadData(result["LastModified"], DateTime.Now);
                    element.OriginalContent = (byte[])result["Content"];
                    element.EngineType = SqliteDataAccess.ReadData(result["EngineType"], string.Empty);

                    // The Properties XML is applied only when CreateObject returned a T; otherwise
                    // the record keeps just the column values.
                    if (element is T)
                    {
                        PropertiesParser.Deserialize((T)element, SqliteDataAccess.ReadData(result["Properties"], string.Empty));
                    }
                    Files.Add(element);
                }
            }
        }

        public virtual bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            // Set before PrepareParameters, which reads OriginalContent for the Content column.
            excitationFile.OriginalContent = originalFile;

            var parameters = PrepareParameters(excitationFile, PropertiesParser);
            // OR ROLLBACK makes SQLite roll back the whole transaction, not just this statement,
            // on a constraint conflict such as a duplicate EngineID. Files is extended only after
            // the call returns, and AddFile catches nothing.
            SqliteDataAccess.ExecuteNoQuery("INSERT OR ROLLBACK INTO Engine (EngineID, EngineFileTypeID, FileName, FileType, ModifiedBy, LastModified, EngineType, DataFormat, Content, Properties) VALUES (@EngineID, @EngineFileTypeID, @FileName, @FileType, @ModifiedBy, @LastModified, @EngineType, @DataFormat, @Content, @Properties);", null, parameters);
            Files.Add(excitationFile);
            return true;
        }

        public virtual bool DeleteFile(Guid fileId)
        {
            try
            {
                // The in-memory entry is removed first, so if the database delete throws, the
                // method returns false although the file is already gone from Files.
                Files.RemoveAll(x => x.ID == fileId);
                var parameters = new Dictionary<string, object>
                {
                    {"@EngineID", fileId.ToString()}
                };
                SqliteDataAccess.ExecuteNoQuery("DELETE FROM Engine WHERE EngineID = @EngineID;", null, parameters);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        public virtual byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport)
        {
            return excitationFile.OriginalContent;
        }

        public virtual byte[] ExportNauticusByteContent(IToolFile excitationFile)
        {
            return null;
        }

        public virtual Stream ExportNauticusFileContent(IToolFile excitationFile)
        {
            return Stream.Null;
        }

        /// <summary>
        /// Rewrites every column except EngineFileTypeID for the row with this ID; Files is not
        /// changed, and exceptions are swallowed and reported as false.
        /// </summary>
        public virtual bool UpdateFile(IToolFile excitationFile)
        {
            try
            {
                var parameters = PrepareParameters(excitationFile, PropertiesParser);
                SqliteDataAccess.ExecuteNoQuery("UPDATE Engine SET FileName = @FileName, FileType = @FileType, ModifiedBy = @ModifiedBy, LastModified = @LastModified, EngineType = @EngineType, DataFormat = @DataFormat, Content = @Content, Properties = @Properties WHERE EngineID = @EngineID;", null, parameters);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Builds the parameter set shared by insert and update. Casting to T throws
        /// InvalidCastException if the file is not the library's record type. LastModified is
        /// written as text down to whole seconds, so fractions of a second are not stored.
        /// </summary>
        protected virtual IDictionary<string, object> PrepareParameters(IToolFile excitation, IXmlParser<T> parser)
        {
            var parameters = new Dictionary<string, object>
            {
                { "@EngineID", excitation.ID.ToString() },
                { "@EngineFileTypeID", (int)EngineLibraryFileType },
                { "@FileName", excitation.FileName },
                { "@FileType", excitation.FileType },
                { "@ModifiedBy", excitation.LastModifiedBy },
                { "@LastModified", excitation.LastModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") },
                { "@EngineType", excitation.EngineType },
                { "@DataFormat", excitation.DataFormat },
                { "@Content", excitation.OriginalContent },
                { "@Properties", parser.Serialize((T)excitation) }
            };

            return parameters;
        }
    }
}
