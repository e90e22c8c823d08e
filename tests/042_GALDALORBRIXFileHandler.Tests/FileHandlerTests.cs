/*
 * Tests the file handler's mapping between File objects, the typed DSFileHandler dataset and raw
 * data readers. FileMapper builds dataset rows from files, attributes, items and thumbnails, and
 * maps rows or reader records back into File objects. GetFileRevision and File.RemoveOldRevisions
 * choose among versions that share a group. Further checks cover XML exchange of files and
 * datasets, and the business facade's provider selection and argument checks.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.BRIX.FileHandler.DA.MSSQL;
using Xunit;
using File = GALDALOR.BRIX.FileHandler.File;

namespace GALDALOR.BRIX.FileHandler.Tests
{
    public class FileMapperTests
    {
        /// <summary>
        /// Only guid, group and versionNumber are set, because the revision tests vary nothing
        /// else.
        /// </summary>
        private static File NewFile(Guid group, int version)
        {
            File file = new File { guid = Guid.NewGuid(), group = group, versionNumber = version };
            return file;
        }

        [Fact]
        public void DatasetFileMapsBackWithAttributesItemsAndThumbnail()
        {
            DSFileHandler ds = new DSFileHandler();
            // The thumbnail row is created first so that its C_OID can be stored on the file as
            // standardThumbnailOID, and its bytes can be found again when mapping back.
            DSFileHandler.CThumbnail thumb = FileMapper.CreateThumbnail(ds, Guid.Empty, "icon", "", new byte[] { 7, 8 });
            File file = new File
            {
                guid = Guid.NewGuid(), group = Guid.Empty, versionNumber = 5, name = "hull", nameOriginal = "hull.dat",
                fileExtension = "dat", path = "p", serverName = "s", size = 42, origin = enumOrigin.MELVENIX,
                type = "Model", standardThumbnailOID = thumb.C_OID, created = new DateTime(2020, 1, 2),
            };
            // The file is written with BLOB storage; the last assertion reads that value back from
            // the row's mStorageMethod.
            FileMapper.CreateDatasetFile(file, enumStorageMethod.BLOB, ds, "me");
            FileMapper.CreateDatasetFileAttribute(new FileAttribute { type = "Owner", value = "ann" }, file, ds, "me");
            DSFileHandler.CItem item = FileMapper.CreateDatasetItem(new Item { id = "V1", name = "Vessel", type = "Ship" }, ds, "me");
            FileMapper.CreateItemFileRelation(file.guid, item.C_OID, ds, "me");

            // Mapping back starts from the first file row, and its attributes, items and thumbnail
            // are expected to be gathered from that row.
            File back = FileMapper.GetFile(ds.CFileSystemObjectTable[0]);

            // An empty group marks a new file: it gets a fresh group and version 0.
            Assert.NotEqual(Guid.Empty, file.group);
            Assert.Equal(file.group, back.group);
            Assert.Equal(0, back.versionNumber);
            Assert.Equal("hull", back.name);
            Assert.Equal(enumOrigin.MELVENIX, back.origin);
            Assert.Equal(new DateTime(2020, 1, 2), back.created);
            // lastModified was never set, so it is expected back as null rather than as a default
            // date.
            Assert.Null(back.lastModified);
            Assert.Equal(new byte[] { 7, 8 }, back.standardThumbnail);
            Assert.Equal("ann", Assert.Single(back.attributes).value);
            Assert.Equal("V1", Assert.Single(back.items).id);
            Assert.Equal(enumStorageMethod.BLOB, (enumStorageMethod)ds.CFileSystemObjectTable[0].mStorageMethod);
        }

        [Fact]
        public void ChangesComeBackAsTypedTablesAndNullColumnsThrow()
        {
            DSFileHandler ds = new DSFileHandler();
            DSFileHandler.CItem item = FileMapper.CreateDatasetItem(new Item { id = "A", type = "T" }, ds, "me");
            Guid fileOid = Guid.NewGuid();
            FileMapper.CreateItemFileRelation(fileOid, item.C_OID, ds, "me");
            // AcceptChanges turns the inserts Unchanged, so only the rename below counts as a
            // change.
            ds.AcceptChanges();
            item.mName = "renamed";

            // The as-cast is expected to succeed, so GetChanges must keep the typed table class
            // and its rows enumerate as CItem.
            DSFileHandler.CItemDataTable changed = ds.CItemTable.GetChanges(DataRowState.Modified) as DSFileHandler.CItemDataTable;
            Assert.NotNull(changed);
            foreach (DSFileHandler.CItem row in changed)
                Assert.Equal("renamed", row.mName);
            // No row is Added after AcceptChanges, and GetChanges returns null, not an empty
            // table, when nothing matches.
            Assert.Null(ds.CItemTable.GetChanges(DataRowState.Added));
            // FindByrItemrFile looks the relation up by its two-part key, item first and then
            // file.
            Assert.Same(ds.RItem_fileTable[0], ds.RItem_fileTable.FindByrItemrFile(item.C_OID, fileOid));
            Assert.Same(item, ds.RItem_fileTable[0].rCItem);

            DSFileHandler.CFileSystemObject fso = ds.CFileSystemObjectTable.NewCFileSystemObject();
            Assert.True(fso.IsmCreatedNull());
            // Reading a null column through the typed property throws StrongTypingException, so
            // IsmCreatedNull has to be checked first.
            Assert.Throws<StrongTypingException>(() => fso.mCreated);
        }

        [Fact]
        public void RevisionIsPickedByNumberOrLatestWithinOneGroup()
        {
            Guid group = Guid.NewGuid();
            File v1 = NewFile(group, 1), v3 = NewFile(group, 3), v2 = NewFile(group, 2);
            File[] files = { v1, v3, v2 };

            // Revision 0 means the latest, so from versions 1, 3 and 2 it picks v3. Revision 2
            // picks v2, and 9 is absent and gives null.
            Assert.Same(v3, FileMapper.GetFileRevision(files, 0));
            Assert.Same(v2, FileMapper.GetFileRevision(files, 2));
            Assert.Null(FileMapper.GetFileRevision(files, 9));
            // Two files with the same number, or files of two groups, give no revision.
            Assert.Null(FileMapper.GetFileRevision(new[] { v1, NewFile(group, 1) }, 1));
            Assert.Null(FileMapper.GetFileRevision(new[] { v1, NewFile(Guid.NewGuid(), 4) }, 0));
        }

        [Fact]
        public void RemoveOldRevisionsKeepsTheLatestOfEachGroup()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            File a1 = NewFile(a, 1), b2 = NewFile(b, 2), a4 = NewFile(a, 4), b1 = NewFile(b, 1);

            // Group a has versions 1 and 4 and group b has 2 and 1, so a4 and b2 remain, with a
            // before b as in the input.
            File[] latest = File.RemoveOldRevisions(new[] { a1, b2, a4, b1 });

            Assert.Equal(new[] { a4, b2 }, latest);
        }

        [Fact]
        public void FileAndAttributesAreReadByColumnPosition()
        {
            Guid oid = Guid.NewGuid(), group = Guid.NewGuid();
            DataTable files = new DataTable();
            // Twenty columns mimic the reader layout by position: 0 and 5 hold bytes, 6 and 8
            // ints, 15 a long, 16 and 17 dates, and the rest strings.
            for (int i = 0; i < 20; i++)
                files.Columns.Add("c" + i, i == 0 || i == 5 ? typeof(byte[]) : i == 15 ? typeof(long) : i == 16 || i == 17 ? typeof(DateTime) : i == 6 || i == 8 ? typeof(int) : typeof(string));
            DataRow row = files.NewRow();
            // Guids are stored as their 16 ToByteArray bytes, and the mapper is expected to turn
            // them back into the same Guid.
            row[0] = oid.ToByteArray(); row[4] = "a.txt"; row[5] = group.ToByteArray(); row[6] = 3; row[7] = "txt";
            // Column 16 is left DBNull and column 17 is set, which the assertions map to created
            // being null and lastModified being set.
            row[8] = 2; row[13] = "a"; row[14] = "dir"; row[15] = 10L; row[17] = new DateTime(2021, 5, 6); row[19] = "Doc";
            files.Rows.Add(row);
            DataTable attributes = new DataTable();
            attributes.Columns.Add("value", typeof(string));
            attributes.Columns.Add("file", typeof(byte[]));
            attributes.Columns.Add("type", typeof(string));
            // The attribute columns are value, file oid bytes and type. GetAttribute is expected
            // to return the attribute and its file's oid separately.
            attributes.Rows.Add("x", oid.ToByteArray(), "Owner");

            using (IDataReader reader = files.CreateDataReader())
            {
                Assert.True(reader.Read());
                File file = FileMapper.GetFile(reader);
                Assert.Equal(oid, file.guid);
                Assert.Equal(group, file.group);
                Assert.Equal(enumOrigin.MELVENIX, file.origin);
                Assert.Null(file.created);
                Assert.Equal(new DateTime(2021, 5, 6), file.lastModified);
                Assert.Equal("Doc", file.type);
            }
            using (IDataReader reader = attributes.CreateDataReader())
            {
                Assert.True(reader.Read());
                FileMapper.GetAttribute(reader, out FileAttribute attribute, out Guid fileOid);
                Assert.Equal(oid, fileOid);
                Assert.Equal("Owner", attribute.type);
            }
        }
    }

    public class ExchangeTests
    {
        private static T RoundTrip<T>(T value)
        {
            // Serializes to a string and back with XmlSerializer, so any type that cannot make the
            // XML round trip fails here.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void FileAndChangedDataSetCrossTheServiceAsXml()
        {
            File file = new File { name = "a", created = new DateTime(2020, 1, 1) };
            // The attribute is added through AttributeList, and after the round trip the test
            // expects attributes to show it.
            file.AttributeList.Add(new FileAttribute { type = "Owner", value = "ann" });
            DSFileHandler ds = new DSFileHandler();
            FileMapper.CreateDatasetItem(new Item { id = "A", type = "Ship" }, ds, "me");

            File fileBack = RoundTrip(file);
            DSFileHandler dsBack = RoundTrip(ds);

            Assert.Equal("ann", Assert.Single(fileBack.attributes).value);
            Assert.Equal(new DateTime(2020, 1, 1), fileBack.created);
            // The rows keep their state, so the receiving side commits them as inserts.
            Assert.Equal(DataRowState.Added, dsBack.CItemTable[0].RowState);
            Assert.Equal("A", dsBack.CItemTable[0].mId);
        }
    }

    public class FileHandlerBFTests
    {
        [Fact]
        public void SqlServerProviderLoadsTheSqlServerDataFacade()
        {
            // The third argument names the provider; "MSSQL" is expected to select
            // FileHandlerMSSQLDF, which holds the very same UserInfo instance as the business
            // facade.
            FileHandlerBF bf = new FileHandlerBF(BasisCommon.DefaultUserInfo, "server=localhost;database=FileHandler;Integrated Security=true", "MSSQL");

            FileHandlerMSSQLDF df = Assert.IsType<FileHandlerMSSQLDF>(bf.DataFacade);
            Assert.Same(bf.UserInfo, df.UserInfo);
        }

        [Fact]
        public void AddFileRefusesAFileWithoutNameOrOrigin()
        {
            FileHandlerBF bf = new FileHandlerBF(BasisCommon.DefaultUserInfo, "server=localhost;database=FileHandler", "MSSQL");

            // The first file has no name and the second leaves origin at its default. ThrowsAny
            // also accepts types derived from ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => bf.AddFile(new byte[] { 1 }, new File { origin = enumOrigin.Other, type = "Doc" }, true));
            Assert.ThrowsAny<ArgumentException>(() => bf.AddFile(new byte[] { 1 }, new File { name = "a", type = "Doc" }, true));
        }
    }
}
