/*
 * Holds database and data-set names for each entity of the file handler, all as compile-time
 * constants. Nested classes under FileHandlerConstants first describe five shared system columns,
 * then one class per entity. Each entity lists its columns with SQL types, lengths and
 * stored-procedure argument names, its data-table name, two view names and six insert, update and
 * delete procedure names. Nothing here computes a value; callers read these constants to build
 * commands and parameters, so a constant that disagrees with the database object it names only
 * shows up at run time. Because C# copies const values into every assembly that references them,
 * changing one means rebuilding those assemblies too.
 */
namespace GALDALOR.BRIX.FileHandler
{

    /// <summary>
    /// Container only: the nested classes carry all the content. Every value below is a public
    /// const, reached as FileHandlerConstants.Entity.Member.Field without creating any instance.
    /// Entity classes can nest up to three levels deep, so the full path names the entity, then the
    /// member or the DSDataTable, SSDBView or SSDBStoredProcedures group, then the field.
    /// </summary>
    public class FileHandlerConstants
    {
        /// <summary>
        /// The constructor does nothing and instances hold no state, because every field in the
        /// nested classes is const and therefore static. Creating a FileHandlerConstants object
        /// gives no access to anything that the type name alone does not already give.
        /// </summary>
        public FileHandlerConstants()
        {
        }

        /// <summary>
        /// Descriptor for the C_OID system column, the first of five C_ descriptors. Each entity
        /// class opts into them through its HasC_OID, HasC_UID, HasC_TStamp, HasC_Type and HasC_ACL
        /// flags. Unlike the entity members further down, these five descriptors carry no
        /// IsMandatory and no update-flag constant, only the name, type, length and argument name.
        /// </summary>
        public class C_OID
        {
            public const string Name = "C_OID";
            public const string ModelName = "C_OID";
            /// <summary>
            /// IsReadOnly is text, not a bool, in every descriptor of the file, so a consumer has
            /// to compare it as a string, for example against "true", or parse it first.
            /// IsMandatory, declared alongside in the entity members, is a real bool. Mixing the
            /// two up gives a compile error rather than a silent mismatch.
            /// </summary>
            public const string IsReadOnly = "false";
            /// <summary>
            /// UniqueIdentifier is SQL Server's 16-byte GUID type, so SSDBLength below is 0 rather
            /// than a byte count. The same pairing, a GUID type with length 0, recurs for C_ACL and
            /// for every member whose SSDBType is UniqueIdentifier.
            /// </summary>
            public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
            public const int SSDBLength = 0;
            public const string SSSPArgumentName = "@C_OID";
        } // C_OID;

        public class C_UID
        {
            public const string Name = "C_UID";
            public const string ModelName = "C_UID";
            public const string IsReadOnly = "false";
            /// <summary>
            /// C_UID is text, not a GUID, despite sitting beside C_OID; it is an NVarChar column,
            /// so its values are Unicode strings.
            /// </summary>
            public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
            /// <summary>
            /// The length counts characters: a C_UID may hold at most 100. SQL Server stores two
            /// bytes per NVarChar character, so a full-length value takes 200 bytes.
            /// </summary>
            public const int SSDBLength = 100;
            public const string SSSPArgumentName = "@C_UID";
        } // C_UID;

        public class C_TYPE
        {
            public const string Name = "C_TYPE";
            public const string ModelName = "C_TYPE";
            public const string IsReadOnly = "false";
            public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
            /// <summary>
            /// Eighty characters is also the length of every rType_Name member in this file and of
            /// mName in the A-prefixed type classes. A type name that fits one of these therefore
            /// fits the others, and changing one length without the others breaks that match.
            /// </summary>
            public const int SSDBLength = 80;
            public const string SSSPArgumentName = "@C_TYPE";
        } // C_TYPE;

        public class C_TSTAMP
        {
            public const string Name = "C_TSTAMP";
            public const string ModelName = "C_TSTAMP";
            /// <summary>
            /// C_TSTAMP is the only descriptor in the whole file whose IsReadOnly is "true". SQL
            /// Server sets Timestamp (rowversion) columns itself on every insert and update and
            /// rejects explicit values for them. A caller can read this column but not supply it.
            /// </summary>
            public const string IsReadOnly = "true";
            public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Timestamp;
            /// <summary>
            /// Eight is the fixed byte size of a SQL Server Timestamp value. It is the only
            /// fixed-size type in the file that gets a non-zero SSDBLength; UniqueIdentifier, Int,
            /// BigInt and DateTime all use 0.
            /// </summary>
            public const int SSDBLength = 8;
            public const string SSSPArgumentName = "@C_TSTAMP";
        } // C_TSTAMP;

        /// <summary>
        /// Descriptor for the C_ACL system column, another UniqueIdentifier. Whether an entity's
        /// rows carry it is declared by that entity's HasC_ACL flag, and every entity class below
        /// sets that flag to false.
        /// </summary>
        public class C_ACL
        {
            public const string Name = "C_ACL";
            public const string ModelName = "C_ACL";
            public const string IsReadOnly = "false";
            public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
            public const int SSDBLength = 0;
            public const string SSSPArgumentName = "@C_ACL";
        } // C_ACL;

        /// <summary>
        /// Entity descriptor. Name is the code-side identifier and ModelName the model-side one,
        /// and IsAbstract marks a type whose insert procedures are not given. The Has flags select
        /// which of the five C_ system columns the entity carries. Nested member classes follow,
        /// then the DSDataTable, SSDBView and SSDBStoredProcedures groups.
        /// </summary>
        public class CFileSystemObject
        {
            public const string Name = "CFileSystemObject";
            public const string ModelName = "FileSystemObject";
            /// <summary>
            /// IsAbstract is true here and nowhere else in the file. Accordingly, the Insert and
            /// AccCtrlInsert entries of this class's SSDBStoredProcedures hold a marker text
            /// instead of a procedure name.
            /// </summary>
            public const bool IsAbstract = true;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mServerName
            {
                public const string Name = "mServerName";
                public const string ModelName = "ServerName";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mServerName";
                /// <summary>
                /// Mandatory, with an NVarChar length of 80: a server name of 81 characters or more
                /// does not fit the declared length. The same member, with the same values, appears
                /// again in CFile and CFileSystemObjectRoot.
                /// </summary>
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mServerName";
            } // mServerName;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// Up to 255 characters, so a 300-character file name exceeds this limit by 45.
                /// CFile, CFileSystemObjectRoot and CItem use the same 255 for their mName.
                /// CThumbnail allows 64 and the A-prefixed type classes allow 80.
                /// </summary>
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mName";
            } // mName;

            public class mPath
            {
                public const string Name = "mPath";
                public const string ModelName = "Path";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// Up to 1000 characters. Stored as NVarChar, a full-length path takes 2000 bytes,
                /// the largest fixed text limit of any member in the file.
                /// </summary>
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mPath";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mPath";
            } // mPath;

            public class mSize
            {
                public const string Name = "mSize";
                public const string ModelName = "Size";
                /// <summary>
                /// BigInt is a signed 64-bit integer, matching .NET long. mSize can therefore hold
                /// values above Int32's maximum of 2,147,483,647, which the Int members of this
                /// file cannot.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.BigInt;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSize";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSize";
            } // mSize;

            public class mCreated
            {
                public const string Name = "mCreated";
                public const string ModelName = "Created";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mCreated";
                /// <summary>
                /// mCreated and mLastModified are the only optional members of CFileSystemObject;
                /// every other member of the class has IsMandatory true. Their copies in CFile and
                /// CFileSystemObjectRoot keep the same flags.
                /// </summary>
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mCreated";
            } // mCreated;

            public class mLastModified
            {
                public const string Name = "mLastModified";
                public const string ModelName = "LastModified";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mLastModified";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mLastModified";
            } // mLastModified;

            public class mStorageMethod
            {
                public const string Name = "mStorageMethod";
                public const string ModelName = "StorageMethod";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStorageMethod";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStorageMethod";
            } // mStorageMethod;

            /// <summary>
            /// Its ModelName is type_Name, starting with a lower-case t, while the other members of
            /// this class have capitalised model names. Code that matches ModelName strings has to
            /// respect that case. The NVarChar length of 80 equals C_TYPE's.
            /// </summary>
            public class rType_Name
            {
                public const string Name = "rType_Name";
                public const string ModelName = "type_Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@rType_Name";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rType_Name";
            } // rType_Name;

            /// <summary>
            /// The data-table name here equals the class Name. CFile and CFileSystemObjectRoot give
            /// the same table name, CFileSystemObject, rather than one of their own.
            /// </summary>
            public class DSDataTable
            {
                public const string Name = "CFileSystemObject";
            } // DSDataTable;

            /// <summary>
            /// Two view names differing only in their prefix: Name, and AccCtrlName for the
            /// access-control variant. The stored procedures below come in the same two flavours:
            /// Insert, Update and Delete, and AccCtrlInsert, AccCtrlUpdate and AccCtrlDelete.
            /// </summary>
            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_FileSystemObject";
                public const string AccCtrlName = "FileHandler_VBMC_FileSystemObject";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                /// <summary>
                /// Insert and AccCtrlInsert hold a marker text matching IsAbstract = true, while
                /// Update and Delete hold procedure-style names. A caller that picks a procedure
                /// from these constants has to check IsAbstract before using either insert entry,
                /// or the marker would be sent as a command name.
                /// </summary>
                public const string Insert = "NONE (is abstract)";
                public const string Update = "FileHandler_SPXBMUpdC_FileSystemObject";
                public const string Delete = "FileHandler_SPXBMDelC_FileSystemObject";
                public const string AccCtrlInsert = "NONE (is abstract)";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_FileSystemObject";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_FileSystemObject";
            } // SSDBStoredProcedures;

        }; // CFileSystemObject;

        /// <summary>
        /// Type-like entity: like every A-prefixed class in the file, it sets HasC_OID false and
        /// HasC_UID true. Every C-prefixed class sets HasC_OID true. The A classes are therefore
        /// identified without the C_OID GUID column.
        /// </summary>
        public class AFileType
        {
            public const string Name = "AFileType";
            public const string ModelName = "FileType";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            /// <summary>
            /// Unlike mDescription, this mName declares no SSSPUpdateFlagName. A reference to
            /// AFileType.mName.SSSPUpdateFlagName therefore does not compile. The same holds for
            /// mName in ATypeCategory, AFileAttributeType, AItemType and ATypeCategoryRoot.
            /// </summary>
            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// Eighty characters, the same length as C_TYPE and every rType_Name member, so a
                /// type name taken from here fits those columns.
                /// </summary>
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// A mandatory NVarChar of up to 1000 characters. The same name and length are used
                /// in all A-prefixed classes, while CThumbnail's mDescription allows 255 and
                /// CFileAttribute's is an unbounded NText.
                /// </summary>
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            /// <summary>
            /// The data-table name is ATypeCategory, not AFileType. AFileAttributeType, AItemType
            /// and ATypeCategoryRoot give the same name, and all of them list identical mName and
            /// mDescription members.
            /// </summary>
            public class DSDataTable
            {
                public const string Name = "ATypeCategory";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMA_FileType";
                public const string AccCtrlName = "FileHandler_VBMA_FileType";
            } // SSDBView;


            /// <summary>
            /// Unlike CFileSystemObject, all six procedure entries here are names, consistent with
            /// IsAbstract false. Each set of six in the file follows the same order: insert, update
            /// and delete, then their AccCtrl forms.
            /// </summary>
            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsA_FileType";
                public const string Update = "FileHandler_SPXBMUpdA_FileType";
                public const string Delete = "FileHandler_SPXBMDelA_FileType";
                public const string AccCtrlInsert = "FileHandler_SPBMInsA_FileType";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdA_FileType";
                public const string AccCtrlDelete = "FileHandler_SPBMDelA_FileType";
            } // SSDBStoredProcedures;

        }; // AFileType;

        /// <summary>
        /// Its Name equals the shared DSDataTable name of the A-prefixed classes. Its members
        /// repeat AFileType's with identical types and lengths, and ATypeCategoryRoot repeats them
        /// once more. A length changed in one copy has to be changed in every copy to keep them
        /// consistent.
        /// </summary>
        public class ATypeCategory
        {
            public const string Name = "ATypeCategory";
            public const string ModelName = "TypeCategory";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            public class DSDataTable
            {
                public const string Name = "ATypeCategory";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMA_TypeCategory";
                public const string AccCtrlName = "FileHandler_VBMA_TypeCategory";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsA_TypeCategory";
                public const string Update = "FileHandler_SPXBMUpdA_TypeCategory";
                public const string Delete = "FileHandler_SPXBMDelA_TypeCategory";
                public const string AccCtrlInsert = "FileHandler_SPBMInsA_TypeCategory";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdA_TypeCategory";
                public const string AccCtrlDelete = "FileHandler_SPBMDelA_TypeCategory";
            } // SSDBStoredProcedures;

        }; // ATypeCategory;

        /// <summary>
        /// A third A-prefixed type class, with the same flags and the same two members as
        /// AFileType. Only Name, ModelName and the view and procedure names differ.
        /// </summary>
        public class AFileAttributeType
        {
            public const string Name = "AFileAttributeType";
            public const string ModelName = "FileAttributeType";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            /// <summary>
            /// Again the shared ATypeCategory table name rather than a name built from
            /// AFileAttributeType.
            /// </summary>
            public class DSDataTable
            {
                public const string Name = "ATypeCategory";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMA_FileAttributeType";
                public const string AccCtrlName = "FileHandler_VBMA_FileAttributeType";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsA_FileAttributeType";
                public const string Update = "FileHandler_SPXBMUpdA_FileAttributeType";
                public const string Delete = "FileHandler_SPXBMDelA_FileAttributeType";
                public const string AccCtrlInsert = "FileHandler_SPBMInsA_FileAttributeType";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdA_FileAttributeType";
                public const string AccCtrlDelete = "FileHandler_SPBMDelA_FileAttributeType";
            } // SSDBStoredProcedures;

        }; // AFileAttributeType;

        /// <summary>
        /// Carries C_OID, C_UID and C_TSTAMP but not C_TYPE or C_ACL. Its members are a value, an
        /// optional description and two further members: rFile, a GUID, and rType_Name, a text of
        /// up to 80 characters.
        /// </summary>
        public class CFileAttribute
        {
            public const string Name = "CFileAttribute";
            public const string ModelName = "FileAttribute";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;

            public class mRepresentationValue
            {
                public const string Name = "mRepresentationValue";
                public const string ModelName = "RepresentationValue";
                /// <summary>
                /// VarChar, not NVarChar like the other text members: a non-Unicode column. Its
                /// length of 800 counts bytes in the column's code page rather than Unicode
                /// characters.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 800;
                public const string SSSPArgumentName = "@mRepresentationValue";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mRepresentationValue";
            } // mRepresentationValue;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                /// <summary>
                /// NText with SSDBLength 0, so no length limit is declared. With IsMandatory false,
                /// it is the only optional member of CFileAttribute.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NText;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            public class rFile
            {
                public const string Name = "rFile";
                public const string ModelName = "file";
                /// <summary>
                /// A mandatory UniqueIdentifier, the same SQL type as C_OID. RItem_file declares an
                /// rFile with the same name and type, but with New_ and Old_ argument names instead
                /// of an update flag.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rFile";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rFile";
            } // rFile;

            public class rType_Name
            {
                public const string Name = "rType_Name";
                public const string ModelName = "type_Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@rType_Name";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rType_Name";
            } // rType_Name;

            public class DSDataTable
            {
                public const string Name = "CFileAttribute";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_FileAttribute";
                public const string AccCtrlName = "FileHandler_VBMC_FileAttribute";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_FileAttribute";
                public const string Update = "FileHandler_SPXBMUpdC_FileAttribute";
                public const string Delete = "FileHandler_SPXBMDelC_FileAttribute";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_FileAttribute";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_FileAttribute";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_FileAttribute";
            } // SSDBStoredProcedures;

        }; // CFileAttribute;

        /// <summary>
        /// CItem gives its members lower-case model names, name and id, while most other classes
        /// capitalise them. This matters wherever ModelName strings are compared.
        /// </summary>
        public class CItem
        {
            public const string Name = "CItem";
            public const string ModelName = "Item";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mName";
            } // mName;

            public class mId
            {
                /// <summary>
                /// mId is an NVarChar of up to 80 characters, not a GUID. It is separate from the
                /// C_OID and C_UID system columns that CItem also carries, so a value here can
                /// repeat across rows unless something else prevents it.
                /// </summary>
                public const string Name = "mId";
                public const string ModelName = "id";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mId";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mId";
            } // mId;

            public class rType_Name
            {
                public const string Name = "rType_Name";
                public const string ModelName = "type_Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@rType_Name";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rType_Name";
            } // rType_Name;

            public class DSDataTable
            {
                public const string Name = "CItem";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_Item";
                public const string AccCtrlName = "FileHandler_VBMC_Item";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_Item";
                public const string Update = "FileHandler_SPXBMUpdC_Item";
                public const string Delete = "FileHandler_SPXBMDelC_Item";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_Item";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_Item";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_Item";
            } // SSDBStoredProcedures;

        }; // CItem;

        public class AItemType
        {
            public const string Name = "AItemType";
            public const string ModelName = "ItemType";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            /// <summary>
            /// The shared ATypeCategory table name once more, as for AFileType and
            /// AFileAttributeType.
            /// </summary>
            public class DSDataTable
            {
                public const string Name = "ATypeCategory";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMA_ItemType";
                public const string AccCtrlName = "FileHandler_VBMA_ItemType";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsA_ItemType";
                public const string Update = "FileHandler_SPXBMUpdA_ItemType";
                public const string Delete = "FileHandler_SPXBMDelA_ItemType";
                public const string AccCtrlInsert = "FileHandler_SPBMInsA_ItemType";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdA_ItemType";
                public const string AccCtrlDelete = "FileHandler_SPBMDelA_ItemType";
            } // SSDBStoredProcedures;

        }; // AItemType;

        /// <summary>
        /// Concrete file descriptor. Its own members come first, then copies of every
        /// CFileSystemObject member with identical values. Its DSDataTable names CFileSystemObject,
        /// so both classes give one table name. IsAbstract is false, so every procedure entry is a
        /// name.
        /// </summary>
        public class CFile
        {
            public const string Name = "CFile";
            public const string ModelName = "File";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mNameOriginal
            {
                public const string Name = "mNameOriginal";
                public const string ModelName = "NameOriginal";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// Same type and length as mName, 255 characters, so any value that fits mName also
                /// fits here.
                /// </summary>
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mNameOriginal";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mNameOriginal";
            } // mNameOriginal;

            public class mGroup
            {
                public const string Name = "mGroup";
                public const string ModelName = "Group";
                /// <summary>
                /// A mandatory GUID, whereas rFolder and rThumbnail below are optional GUIDs.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mGroup";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mGroup";
            } // mGroup;

            public class mVersionNumber
            {
                public const string Name = "mVersionNumber";
                public const string ModelName = "VersionNumber";
                /// <summary>
                /// A 32-bit Int, so the largest value it holds is 2,147,483,647.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mVersionNumber";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mVersionNumber";
            } // mVersionNumber;

            public class mFileExtension
            {
                public const string Name = "mFileExtension";
                public const string ModelName = "FileExtension";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                /// <summary>
                /// Up to 32 characters; a four-letter extension, for example, uses 4 of them.
                /// </summary>
                public const int SSDBLength = 32;
                public const string SSSPArgumentName = "@mFileExtension";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mFileExtension";
            } // mFileExtension;

            public class mOrigin
            {
                public const string Name = "mOrigin";
                public const string ModelName = "Origin";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOrigin";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOrigin";
            } // mOrigin;

            public class mThumbnail
            {
                public const string Name = "mThumbnail";
                public const string ModelName = "Thumbnail";
                /// <summary>
                /// Image type with length 0 and not mandatory. The separate rThumbnail member below
                /// is an optional GUID, so a row may set either, both or neither.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Image;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mThumbnail";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mThumbnail";
            } // mThumbnail;

            public class rFolder
            {
                public const string Name = "rFolder";
                public const string ModelName = "folder";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rFolder";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rFolder";
            } // rFolder;

            public class rThumbnail
            {
                public const string Name = "rThumbnail";
                public const string ModelName = "thumbnail";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rThumbnail";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rThumbnail";
            } // rThumbnail;

            /// <summary>
            /// From here down, the members repeat CFileSystemObject's one by one with the same
            /// types, lengths and flags. CFileSystemObjectRoot repeats them as well, so an edit to
            /// one copy has to be mirrored in the other two.
            /// </summary>
            public class mServerName
            {
                public const string Name = "mServerName";
                public const string ModelName = "ServerName";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mServerName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mServerName";
            } // mServerName;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mName";
            } // mName;

            public class mPath
            {
                public const string Name = "mPath";
                public const string ModelName = "Path";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mPath";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mPath";
            } // mPath;

            public class mSize
            {
                public const string Name = "mSize";
                public const string ModelName = "Size";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.BigInt;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSize";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSize";
            } // mSize;

            public class mCreated
            {
                public const string Name = "mCreated";
                public const string ModelName = "Created";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mCreated";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mCreated";
            } // mCreated;

            public class mLastModified
            {
                public const string Name = "mLastModified";
                public const string ModelName = "LastModified";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mLastModified";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mLastModified";
            } // mLastModified;

            public class mStorageMethod
            {
                public const string Name = "mStorageMethod";
                public const string ModelName = "StorageMethod";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStorageMethod";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStorageMethod";
            } // mStorageMethod;

            public class rType_Name
            {
                public const string Name = "rType_Name";
                public const string ModelName = "type_Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@rType_Name";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rType_Name";
            } // rType_Name;

            public class DSDataTable
            {
                /// <summary>
                /// The CFileSystemObject table name, shared with CFileSystemObject and
                /// CFileSystemObjectRoot, rather than a CFile-specific name.
                /// </summary>
                public const string Name = "CFileSystemObject";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_File";
                public const string AccCtrlName = "FileHandler_VBMC_File";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_File";
                public const string Update = "FileHandler_SPXBMUpdC_File";
                public const string Delete = "FileHandler_SPXBMDelC_File";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_File";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_File";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_File";
            } // SSDBStoredProcedures;

        }; // CFile;

        /// <summary>
        /// Besides the C_OID, C_UID and C_TSTAMP system columns selected by its flags, this entity
        /// has a single mandatory member, mBlob.
        /// </summary>
        public class CFileContents
        {
            public const string Name = "CFileContents";
            public const string ModelName = "FileContents";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;

            public class mBlob
            {
                public const string Name = "mBlob";
                public const string ModelName = "Blob";
                /// <summary>
                /// VarBinary with SSDBLength 0: no byte limit is declared here, unlike the NVarChar
                /// members with their fixed character counts.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarBinary;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mBlob";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mBlob";
            } // mBlob;

            public class DSDataTable
            {
                public const string Name = "CFileContents";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_FileContents";
                public const string AccCtrlName = "FileHandler_VBMC_FileContents";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_FileContents";
                public const string Update = "FileHandler_SPXBMUpdC_FileContents";
                public const string Delete = "FileHandler_SPXBMDelC_FileContents";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_FileContents";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_FileContents";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_FileContents";
            } // SSDBStoredProcedures;

        }; // CFileContents;

        /// <summary>
        /// mName allows 64 characters and mDescription 255, smaller than the 255 and 1000 used for
        /// those names elsewhere. mImage is a mandatory Image value.
        /// </summary>
        public class CThumbnail
        {
            public const string Name = "CThumbnail";
            public const string ModelName = "Thumbnail";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 64;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mName";
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            public class mImage
            {
                public const string Name = "mImage";
                public const string ModelName = "Image";
                /// <summary>
                /// Image type with length 0, like CFile's mThumbnail, but mandatory here where that
                /// one is optional.
                /// </summary>
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Image;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mImage";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mImage";
            } // mImage;

            public class DSDataTable
            {
                public const string Name = "CThumbnail";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_Thumbnail";
                public const string AccCtrlName = "FileHandler_VBMC_Thumbnail";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_Thumbnail";
                public const string Update = "FileHandler_SPXBMUpdC_Thumbnail";
                public const string Delete = "FileHandler_SPXBMDelC_Thumbnail";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_Thumbnail";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_Thumbnail";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_Thumbnail";
            } // SSDBStoredProcedures;

        }; // CThumbnail;

        /// <summary>
        /// Two-member entity whose Has flags are all false, so none of the C_ system columns apply.
        /// The rows consist of rItem and rFile, both mandatory GUIDs. Its view and procedure names
        /// are built from R_Item_file rather than C_ or A_.
        /// </summary>
        public class RItem_file
        {
            public const string Name = "RItem_file";
            public const string ModelName = "Item_file";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = false;
            public const bool HasC_TStamp = false;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;

            public class rItem
            {
                public const string Name = "rItem";
                public const string ModelName = "item";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rItem";
                public const bool IsMandatory = true;
                public const string SSSPNewArgumentName = "@New_rItem";
                public const string SSSPOldArgumentName = "@Old_rItem";
            } // rItem;

            public class rFile
            {
                public const string Name = "rFile";
                public const string ModelName = "file";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rFile";
                public const bool IsMandatory = true;
                /// <summary>
                /// The same New_ and Old_ pattern as rItem; together the four argument names cover
                /// both members of the row.
                /// </summary>
                public const string SSSPNewArgumentName = "@New_rFile";
                public const string SSSPOldArgumentName = "@Old_rFile";
            } // rFile;

            public class DSDataTable
            {
                public const string Name = "RItem_file";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMR_Item_file";
                public const string AccCtrlName = "FileHandler_VBMR_Item_file";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsR_Item_file";
                public const string Update = "FileHandler_SPXBMUpdR_Item_file";
                public const string Delete = "FileHandler_SPXBMDelR_Item_file";
                public const string AccCtrlInsert = "FileHandler_SPBMInsR_Item_file";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdR_Item_file";
                public const string AccCtrlDelete = "FileHandler_SPBMDelR_Item_file";
            } // SSDBStoredProcedures;

        }; // RItem_file;

        /// <summary>
        /// Its Name is CFileSystemObject, not the class name, and its ModelName is a marker text
        /// rather than a model name. It lists the CFileSystemObject members followed by the
        /// CFile-only members, the union of both, with its own Root-suffixed view and procedure
        /// names.
        /// </summary>
        public class CFileSystemObjectRoot
        {
            public const string Name = "CFileSystemObject";
            public const string ModelName = "***Inheritance hierarchy***";
            /// <summary>
            /// IsAbstract is false, unlike CFileSystemObject, so all six procedure entries below
            /// are names ending in Root. None of them is a marker.
            /// </summary>
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            public class mServerName
            {
                public const string Name = "mServerName";
                public const string ModelName = "ServerName";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mServerName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mServerName";
            } // mServerName;

            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mName";
            } // mName;

            public class mPath
            {
                public const string Name = "mPath";
                public const string ModelName = "Path";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mPath";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mPath";
            } // mPath;

            public class mSize
            {
                public const string Name = "mSize";
                public const string ModelName = "Size";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.BigInt;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSize";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSize";
            } // mSize;

            public class mCreated
            {
                public const string Name = "mCreated";
                public const string ModelName = "Created";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mCreated";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mCreated";
            } // mCreated;

            public class mLastModified
            {
                public const string Name = "mLastModified";
                public const string ModelName = "LastModified";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.DateTime;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mLastModified";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mLastModified";
            } // mLastModified;

            public class mStorageMethod
            {
                public const string Name = "mStorageMethod";
                public const string ModelName = "StorageMethod";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStorageMethod";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStorageMethod";
            } // mStorageMethod;

            public class rType_Name
            {
                public const string Name = "rType_Name";
                public const string ModelName = "type_Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@rType_Name";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rType_Name";
            } // rType_Name;

            /// <summary>
            /// From here, the members are those declared by CFile and not by CFileSystemObject,
            /// copied with the same types, lengths and flags.
            /// </summary>
            public class mNameOriginal
            {
                public const string Name = "mNameOriginal";
                public const string ModelName = "NameOriginal";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 255;
                public const string SSSPArgumentName = "@mNameOriginal";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mNameOriginal";
            } // mNameOriginal;

            public class mGroup
            {
                public const string Name = "mGroup";
                public const string ModelName = "Group";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mGroup";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mGroup";
            } // mGroup;

            public class mVersionNumber
            {
                public const string Name = "mVersionNumber";
                public const string ModelName = "VersionNumber";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mVersionNumber";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mVersionNumber";
            } // mVersionNumber;

            public class mFileExtension
            {
                public const string Name = "mFileExtension";
                public const string ModelName = "FileExtension";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 32;
                public const string SSSPArgumentName = "@mFileExtension";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mFileExtension";
            } // mFileExtension;

            public class mOrigin
            {
                public const string Name = "mOrigin";
                public const string ModelName = "Origin";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOrigin";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOrigin";
            } // mOrigin;

            public class mThumbnail
            {
                public const string Name = "mThumbnail";
                public const string ModelName = "Thumbnail";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Image;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mThumbnail";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_mThumbnail";
            } // mThumbnail;

            public class rFolder
            {
                public const string Name = "rFolder";
                public const string ModelName = "folder";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rFolder";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rFolder";
            } // rFolder;

            public class rThumbnail
            {
                public const string Name = "rThumbnail";
                public const string ModelName = "thumbnail";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rThumbnail";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rThumbnail";
            } // rThumbnail;

            public class DSDataTable
            {
                /// <summary>
                /// The same CFileSystemObject table name as CFileSystemObject and CFile.
                /// </summary>
                public const string Name = "CFileSystemObject";
            } // DSDataTable;

            public class SSDBView
            {
                public const string Name = "FileHandler_VXBMC_FileSystemObjectRoot";
                public const string AccCtrlName = "FileHandler_VBMC_FileSystemObjectRoot";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                public const string Insert = "FileHandler_SPXBMInsC_FileSystemObjectRoot";
                public const string Update = "FileHandler_SPXBMUpdC_FileSystemObjectRoot";
                public const string Delete = "FileHandler_SPXBMDelC_FileSystemObjectRoot";
                public const string AccCtrlInsert = "FileHandler_SPBMInsC_FileSystemObjectRoot";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdC_FileSystemObjectRoot";
                public const string AccCtrlDelete = "FileHandler_SPBMDelC_FileSystemObjectRoot";
            } // SSDBStoredProcedures;

        }; // CFileSystemObjectRoot;


        /// <summary>
        /// The same pattern for the A-prefixed types: Name is ATypeCategory, ModelName is the
        /// marker text, and it carries the mName and mDescription members that AFileType,
        /// ATypeCategory, AFileAttributeType and AItemType all share.
        /// </summary>
        public class ATypeCategoryRoot
        {
            public const string Name = "ATypeCategory";
            public const string ModelName = "***Inheritance hierarchy***";
            public const bool IsAbstract = false;
            public const bool HasC_OID = false;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;

            /// <summary>
            /// As in the other A-prefixed classes, this mName has no SSSPUpdateFlagName, while
            /// mDescription below does.
            /// </summary>
            public class mName
            {
                public const string Name = "mName";
                public const string ModelName = "Name";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 80;
                public const string SSSPArgumentName = "@mName";
                public const bool IsMandatory = true;
            } // mName;

            public class mDescription
            {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.NVarChar;
                public const string IsReadOnly = "false";
                public const int SSDBLength = 1000;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
            } // mDescription;

            public class DSDataTable
            {
                public const string Name = "ATypeCategory";
            } // DSDataTable;

            public class SSDBView
            {
                /// <summary>
                /// Root-suffixed view names, distinct from ATypeCategory's
                /// FileHandler_VXBMA_TypeCategory pair, although both classes give the same
                /// DSDataTable name.
                /// </summary>
                public const string Name = "FileHandler_VXBMA_TypeCategoryRoot";
                public const string AccCtrlName = "FileHandler_VBMA_TypeCategoryRoot";
            } // SSDBView;


            public class SSDBStoredProcedures
            {
                /// <summary>
                /// Six Root-suffixed procedure names. IsAbstract is false here, so the insert
                /// entries are names like the others.
                /// </summary>
                public const string Insert = "FileHandler_SPXBMInsA_TypeCategoryRoot";
                public const string Update = "FileHandler_SPXBMUpdA_TypeCategoryRoot";
                public const string Delete = "FileHandler_SPXBMDelA_TypeCategoryRoot";
                public const string AccCtrlInsert = "FileHandler_SPBMInsA_TypeCategoryRoot";
                public const string AccCtrlUpdate = "FileHandler_SPBMUpdA_TypeCategoryRoot";
                public const string AccCtrlDelete = "FileHandler_SPBMDelA_TypeCategoryRoot";
            } // SSDBStoredProcedures;

        }; // ATypeCategoryRoot;

    }; // FileHandlerConstants;


} // GALDALOR.BRIX.FileHandler;
