/*
 * Holds the database mapping for the offline entities as nested classes of compile-time constants.
 * For each entity it gives the table name, two view names and six stored procedure names. For each
 * column it gives the name, model name, SqlDbType, length and stored-procedure parameter name, and
 * for entity columns also a mandatory flag and an update-flag parameter name. Five shared system
 * columns are described once at the top, and each entity says through its Has flags which of them
 * its table carries. Nothing here runs or holds state: a value is read through its nested path,
 * such as OfflineConstants.CTransactionInfo.mSeqNo.SSDBType. Because every member is const,
 * referencing code gets the value copied in when it compiles, so a change here reaches other
 * assemblies only after they are rebuilt.
 */
namespace GALDALOR.BRIX.Offline
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Outer container only, with nothing of its own beyond an empty constructor. Every mapping is
    /// reached through the nested classes, and since all their members are const, no instance of
    /// any of them is ever needed to read a value.
    /// </summary>
    public class OfflineConstants
    {
        /// <summary>
        /// An instance gives access to nothing, because const members belong to the type and not to
        /// objects; the same holds for every nested class constructor below.
        /// </summary>
        public OfflineConstants()
        {}

        /// <summary>
        /// Descriptor for the shared C_OID column, which every entity below has, since each sets
        /// HasC_OID to true. Its UniqueIdentifier type is also used by mOid, mSessionId, rSyncInfo
        /// and rOperationInfo.
        /// </summary>
        public class C_OID {
            /// <summary>
            /// For the five shared columns, Name and ModelName are identical. In the entity columns
            /// further down, ModelName differs from Name by dropping the leading letter.
            /// </summary>
            public const string Name = "C_OID";
            public const string ModelName = "C_OID";
            /// <summary>
            /// IsReadOnly is a string, not a bool, in this and every other column descriptor,
            /// holding either "false" or "true". Code reading it must compare text rather than test
            /// it as a flag.
            /// </summary>
            public const string IsReadOnly = "false";
            /// <summary>
            /// SSDBType is the System.Data.SqlDbType enum, the same type a SqlParameter uses for
            /// its SqlDbType property.
            /// </summary>
            public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
            /// <summary>
            /// A length of 0 appears on every fixed-size column in this class (UniqueIdentifier,
            /// Int, DateTime). Only the VarChar columns and C_TSTAMP carry a non-zero length.
            /// </summary>
            public const int SSDBLength = 0;
            public const string SSSPArgumentName = "@C_OID";
            public C_OID() {}
        }

        /// <summary>
        /// Descriptor for the shared C_UID column, a VarChar of up to 100 characters. Every entity
        /// below sets HasC_UID to true.
        /// </summary>
        public class C_UID {
            public const string Name = "C_UID";
            public const string ModelName = "C_UID";
            public const string IsReadOnly = "false";
            public const SqlDbType SSDBType = SqlDbType.VarChar;
            public const int SSDBLength = 100;
            public const string SSSPArgumentName = "@C_UID";
            public C_UID() {}
        }

        /// <summary>
        /// Descriptor for the shared C_TYPE column, a VarChar of up to 80 characters. Only
        /// CTransactionInfo, COfflineTransactions and CTransactionInfoRoot set HasC_Type to true;
        /// the session, operation and sync entities do not carry it.
        /// </summary>
        public class C_TYPE {
            public const string Name = "C_TYPE";
            public const string ModelName = "C_TYPE";
            public const string IsReadOnly = "false";
            public const SqlDbType SSDBType = SqlDbType.VarChar;
            public const int SSDBLength = 80;
            public const string SSSPArgumentName = "@C_TYPE";
            public C_TYPE() {}
        }

        /// <summary>
        /// Descriptor for the shared C_TSTAMP column. It is one of only two column kinds whose
        /// IsReadOnly is "true"; the other is mLogTime.
        /// </summary>
        public class C_TSTAMP {
            public const string Name = "C_TSTAMP";
            public const string ModelName = "C_TSTAMP";
            public const string IsReadOnly = "true";
            /// <summary>
            /// SqlDbType.Timestamp is SQL Server's 8-byte row version, which the server itself sets
            /// on insert and update. That matches the length of 8 and the "true" read-only flag.
            /// </summary>
            public const SqlDbType SSDBType = SqlDbType.Timestamp;
            public const int SSDBLength = 8;
            public const string SSSPArgumentName = "@C_TSTAMP";
            public C_TSTAMP() {}
        }

        /// <summary>
        /// Descriptor for the shared C_ACL column, typed UniqueIdentifier. Every entity in this
        /// class sets HasC_ACL to false, so none of the mappings here include it.
        /// </summary>
        public class C_ACL {
            public const string Name = "C_ACL";
            public const string ModelName = "C_ACL";
            public const string IsReadOnly = "false";
            public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
            public const int SSDBLength = 0;
            public const string SSSPArgumentName = "@C_ACL";
            public C_ACL() {}
        }

        /// <summary>
        /// Mapping for the SessionInfo entity: two mandatory data columns, plus the shared C_OID,
        /// C_UID and C_TSTAMP, without C_TYPE or C_ACL. Its nested classes follow the layout every
        /// entity here repeats: one class per data column, then DSDataTable, SSDBView and
        /// SSDBStoredProcedures.
        /// </summary>
        public class CSessionInfo {
            /// <summary>
            /// An entity's Name is prefixed with C and its ModelName is the same text without the
            /// C, so CSessionInfo gives SessionInfo. CTransactionInfoRoot is the one entity whose
            /// ModelName does not follow this.
            /// </summary>
            public const string Name = "CSessionInfo";
            public const string ModelName = "SessionInfo";
            /// <summary>
            /// IsAbstract is false for every entity in this class, the hierarchy root included.
            /// </summary>
            public const bool IsAbstract = false;
            /// <summary>
            /// The five Has flags say which shared columns the entity's table has. The descriptors
            /// at the top of the class give those columns' types, lengths and argument names.
            /// </summary>
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;
            public CSessionInfo() {}

            public class mSessionId {
                public const string Name = "mSessionId";
                /// <summary>
                /// ModelName drops the leading m or r of Name, so mSessionId becomes SessionId. In
                /// some columns the next letter is also lowercased: mOid becomes oid, mNOperations
                /// becomes nOperations and rSyncInfo becomes syncInfo. ModelName therefore cannot
                /// be rebuilt by stripping one character alone.
                /// </summary>
                public const string ModelName = "SessionId";
                public const string IsReadOnly = "false";
                /// <summary>
                /// UniqueIdentifier, the same type as the shared C_OID column, with length 0 as for
                /// all fixed-size types.
                /// </summary>
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSessionId";
                /// <summary>
                /// IsMandatory is true for every column descriptor in this class except the three
                /// rOperationInfo entries.
                /// </summary>
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSessionId";
                public mSessionId() {}
            }

            /// <summary>
            /// VarChar of up to 200 characters. That limit is shared by every description, message,
            /// method-name, assembly-name and parameters column in this class.
            /// </summary>
            public class mSessionDescription {
                public const string Name = "mSessionDescription";
                public const string ModelName = "SessionDescription";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mSessionDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSessionDescription";
                public mSessionDescription() {}
            }

            /// <summary>
            /// DSDataTable.Name holds the table name for the entity; here it equals the outer Name,
            /// CSessionInfo.
            /// </summary>
            public class DSDataTable {
                public const string Name = "CSessionInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// Each entity has two view names, Name and AccCtrlName. Both start with Offline_ and
            /// end with the entity name without its C. They differ only in the middle part, VXBMC
            /// against VBMC.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_SessionInfo";
                public const string AccCtrlName = "Offline_VBMC_SessionInfo";
                public SSDBView() {}
            }

            /// <summary>
            /// Each entity has six procedure names: Insert, Update and Delete, plus an AccCtrl
            /// counterpart of each. The two sets differ only in the middle part, SPXBM against
            /// SPBM, which parallels the split between the two view names. Ins, Upd and Del in each
            /// name match the member that holds it.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_SessionInfo";
                public const string Update = "Offline_SPXBMUpdC_SessionInfo";
                public const string Delete = "Offline_SPXBMDelC_SessionInfo";
                public const string AccCtrlInsert = "Offline_SPBMInsC_SessionInfo";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_SessionInfo";
                public const string AccCtrlDelete = "Offline_SPBMDelC_SessionInfo";
                public SSDBStoredProcedures() { }
            }
        }

        /// <summary>
        /// Mapping for TransactionOperationInfo: five mandatory data columns plus C_OID, C_UID and
        /// C_TSTAMP. It is the only entity with mOperationSeqNo, mMethodName and mParameters, and
        /// it also carries rSyncInfo.
        /// </summary>
        public class CTransactionOperationInfo {
            public const string Name = "CTransactionOperationInfo";
            public const string ModelName = "TransactionOperationInfo";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;
            public CTransactionOperationInfo() {}

            /// <summary>
            /// Int column, so SSDBLength is 0 and no size is given for the parameter.
            /// </summary>
            public class mOperationSeqNo {
                public const string Name = "mOperationSeqNo";
                public const string ModelName = "OperationSeqNo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOperationSeqNo";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOperationSeqNo";
                public mOperationSeqNo() {}
            }

            /// <summary>
            /// A descriptor with these exact values also appears in CTransactionInfo,
            /// COfflineTransactions and CTransactionInfoRoot. Each is a separate declaration, so
            /// changing the length here leaves the other three copies as they are.
            /// </summary>
            public class mAsmQualifiedName {
                public const string Name = "mAsmQualifiedName";
                public const string ModelName = "AsmQualifiedName";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mAsmQualifiedName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mAsmQualifiedName";
                public mAsmQualifiedName() {}
            }

            /// <summary>
            /// VarChar of up to 200 characters, the same limit as mAsmQualifiedName and mParameters
            /// in this entity.
            /// </summary>
            public class mMethodName {
                public const string Name = "mMethodName";
                public const string ModelName = "MethodName";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mMethodName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mMethodName";
                public mMethodName() {}
            }

            /// <summary>
            /// Declared as VarChar with length 200, like the other two text columns of this entity.
            /// </summary>
            public class mParameters {
                public const string Name = "mParameters";
                public const string ModelName = "Parameters";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mParameters";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mParameters";
                public mParameters() {}
            }

            /// <summary>
            /// Typed UniqueIdentifier like C_OID and marked mandatory. That sets it apart from the
            /// rOperationInfo columns of the transaction-info mappings, which are the only
            /// descriptors with IsMandatory false.
            /// </summary>
            public class rSyncInfo {
                public const string Name = "rSyncInfo";
                public const string ModelName = "syncInfo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rSyncInfo";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_rSyncInfo";
                public rSyncInfo() {}
            }

            /// <summary>
            /// Table name equal to the outer Name, CTransactionOperationInfo.
            /// </summary>
            public class DSDataTable {
                public const string Name = "CTransactionOperationInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// View names in the same Offline_ pattern as every entity, ending in
            /// TransactionOperationInfo.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_TransactionOperationInfo";
                public const string AccCtrlName = "Offline_VBMC_TransactionOperationInfo";
                public SSDBView() {}
            }

            /// <summary>
            /// Procedure names in the shared six-name pattern, ending in TransactionOperationInfo.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_TransactionOperationInfo";
                public const string Update = "Offline_SPXBMUpdC_TransactionOperationInfo";
                public const string Delete = "Offline_SPXBMDelC_TransactionOperationInfo";
                public const string AccCtrlInsert = "Offline_SPBMInsC_TransactionOperationInfo";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_TransactionOperationInfo";
                public const string AccCtrlDelete = "Offline_SPBMDelC_TransactionOperationInfo";
                public SSDBStoredProcedures() { }
            }
        }

        /// <summary>
        /// Mapping for TransactionSyncInfo: three mandatory VarChar columns (mJobID, mJobType,
        /// mMessage) plus C_OID, C_UID and C_TSTAMP, without C_TYPE or C_ACL.
        /// </summary>
        public class CTransactionSyncInfo {
            public const string Name = "CTransactionSyncInfo";
            public const string ModelName = "TransactionSyncInfo";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = false;
            public const bool HasC_ACL = false;
            public CTransactionSyncInfo() {}

            /// <summary>
            /// VarChar of up to 100 characters, the same limit as the shared C_UID column and
            /// mUser.
            /// </summary>
            public class mJobID {
                public const string Name = "mJobID";
                public const string ModelName = "JobID";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 100;
                public const string SSSPArgumentName = "@mJobID";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mJobID";
                public mJobID() {}
            }

            /// <summary>
            /// VarChar of up to 100 characters, matching mJobID.
            /// </summary>
            public class mJobType {
                public const string Name = "mJobType";
                public const string ModelName = "JobType";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 100;
                public const string SSSPArgumentName = "@mJobType";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mJobType";
                public mJobType() {}
            }

            /// <summary>
            /// Has the same name and the same VarChar 200 size as the mMessage columns in the
            /// transaction-info mappings, but is declared separately under this entity, so each
            /// copy is edited on its own.
            /// </summary>
            public class mMessage {
                public const string Name = "mMessage";
                public const string ModelName = "Message";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mMessage";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mMessage";
                public mMessage() {}
            }

            /// <summary>
            /// Table name equal to the outer Name, CTransactionSyncInfo.
            /// </summary>
            public class DSDataTable {
                public const string Name = "CTransactionSyncInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// View names in the shared Offline_ pattern, ending in TransactionSyncInfo.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_TransactionSyncInfo";
                public const string AccCtrlName = "Offline_VBMC_TransactionSyncInfo";
                public SSDBView() {}
            }

            /// <summary>
            /// Procedure names in the shared six-name pattern, ending in TransactionSyncInfo.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_TransactionSyncInfo";
                public const string Update = "Offline_SPXBMUpdC_TransactionSyncInfo";
                public const string Delete = "Offline_SPXBMDelC_TransactionSyncInfo";
                public const string AccCtrlInsert = "Offline_SPBMInsC_TransactionSyncInfo";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_TransactionSyncInfo";
                public const string AccCtrlDelete = "Offline_SPBMDelC_TransactionSyncInfo";
                public SSDBStoredProcedures() { }
            }
        }

        /// <summary>
        /// Mapping for TransactionInfo: nine data columns (mId, mOid, mDescription, mNOperations,
        /// mSeqNo, mStatus, mMessage, mAsmQualifiedName, rOperationInfo) plus C_OID, C_UID,
        /// C_TSTAMP and C_TYPE. COfflineTransactions repeats this column list and adds mLogTime and
        /// mUser, and CTransactionInfoRoot holds both lists together.
        /// </summary>
        public class CTransactionInfo {
            public const string Name = "CTransactionInfo";
            public const string ModelName = "TransactionInfo";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            /// <summary>
            /// HasC_Type is true here, in COfflineTransactions and in CTransactionInfoRoot, the
            /// three entities grouped by the inheritance heading further down.
            /// </summary>
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;
            public CTransactionInfo() {}

            /// <summary>
            /// VarChar of up to 50 characters, the shortest text column in this class.
            /// </summary>
            public class mId {
                public const string Name = "mId";
                public const string ModelName = "Id";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 50;
                public const string SSSPArgumentName = "@mId";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mId";
                public mId() {}
            }

            /// <summary>
            /// A UniqueIdentifier data column of its own, separate from the shared C_OID column
            /// this entity also has, since HasC_OID is true. Its ModelName is the lowercase oid.
            /// </summary>
            public class mOid {
                public const string Name = "mOid";
                public const string ModelName = "oid";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOid";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOid";
                public mOid() {}
            }
                
            public class mDescription {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
                public mDescription() {}
            }

            /// <summary>
            /// Int column whose ModelName keeps a lowercase n: nOperations.
            /// </summary>
            public class mNOperations {
                public const string Name = "mNOperations";
                public const string ModelName = "nOperations";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mNOperations";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mNOperations";
                public mNOperations() {}
            }

            /// <summary>
            /// Int column, length 0, mandatory.
            /// </summary>
            public class mSeqNo {
                public const string Name = "mSeqNo";
                public const string ModelName = "SeqNo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSeqNo";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSeqNo";
                public mSeqNo() {}
            }

            /// <summary>
            /// Int column, length 0, mandatory, with the usual argument and update-flag names.
            /// </summary>
            public class mStatus {
                public const string Name = "mStatus";
                public const string ModelName = "Status";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStatus";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStatus";
                public mStatus() {}
            }

            /// <summary>
            /// Same values as the mMessage column of CTransactionSyncInfo, declared again here.
            /// </summary>
            public class mMessage {
                public const string Name = "mMessage";
                public const string ModelName = "Message";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mMessage";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mMessage";
                public mMessage() {}
            }

            /// <summary>
            /// Same values as the mAsmQualifiedName column of CTransactionOperationInfo, declared
            /// again here.
            /// </summary>
            public class mAsmQualifiedName {
                public const string Name = "mAsmQualifiedName";
                public const string ModelName = "AsmQualifiedName";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mAsmQualifiedName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mAsmQualifiedName";
                public mAsmQualifiedName() {}
            }

            /// <summary>
            /// Marked not mandatory, unlike rSyncInfo, although both are UniqueIdentifier columns
            /// whose names begin with r. Its ModelName is the lowercase operationInfo.
            /// </summary>
            public class rOperationInfo {
                public const string Name = "rOperationInfo";
                public const string ModelName = "operationInfo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rOperationInfo";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rOperationInfo";
                public rOperationInfo() {}
            }

            /// <summary>
            /// Table name equal to the outer Name, CTransactionInfo.
            /// </summary>
            public class DSDataTable {
                public const string Name = "CTransactionInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// View names in the shared Offline_ pattern, ending in TransactionInfo.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_TransactionInfo";
                public const string AccCtrlName = "Offline_VBMC_TransactionInfo";
                public SSDBView() {
                }
            }

            /// <summary>
            /// Procedure names in the shared six-name pattern, ending in TransactionInfo.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_TransactionInfo";
                public const string Update = "Offline_SPXBMUpdC_TransactionInfo";
                public const string Delete = "Offline_SPXBMDelC_TransactionInfo";
                public const string AccCtrlInsert = "Offline_SPBMInsC_TransactionInfo";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_TransactionInfo";
                public const string AccCtrlDelete = "Offline_SPBMDelC_TransactionInfo";
                public SSDBStoredProcedures() { }
            }
        }

        /// <summary>
        /// Mapping for OfflineTransactions. It has the nine CTransactionInfo data columns with
        /// identical types, lengths and flags, plus mLogTime and mUser, and the same four shared
        /// columns (C_OID, C_UID, C_TSTAMP, C_TYPE).
        /// </summary>
        public class COfflineTransactions {
            public const string Name = "COfflineTransactions";
            public const string ModelName = "OfflineTransactions";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;
            public COfflineTransactions() {}

            /// <summary>
            /// DateTime column with IsReadOnly "true", the only data column besides C_TSTAMP marked
            /// that way. It still has an argument name and an update-flag name in the same pattern
            /// as the writable columns, and IsMandatory is true.
            /// </summary>
            public class mLogTime {
                public const string Name = "mLogTime";
                public const string ModelName = "LogTime";
                public const string IsReadOnly = "true";
                public const SqlDbType SSDBType = SqlDbType.DateTime;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mLogTime";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mLogTime";
                public mLogTime() {}
            }

            /// <summary>
            /// VarChar of up to 100 characters, mandatory.
            /// </summary>
            public class mUser {
                public const string Name = "mUser";
                public const string ModelName = "User";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 100;
                public const string SSSPArgumentName = "@mUser";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mUser";
                public mUser() {}
            }

            /// <summary>
            /// From here to rOperationInfo, each descriptor repeats the corresponding
            /// CTransactionInfo column value for value. They are independent declarations, so an
            /// edit to one mapping has to be made in each copy that should follow it.
            /// </summary>
            public class mId {
                public const string Name = "mId";
                public const string ModelName = "Id";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 50;
                public const string SSSPArgumentName = "@mId";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mId";
                public mId() {}
            }

            /// <summary>
            /// UniqueIdentifier data column with ModelName oid, as in CTransactionInfo.
            /// </summary>
            public class mOid {
                public const string Name = "mOid";
                public const string ModelName = "oid";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOid";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOid";
                public mOid() {}
            }
                
            public class mDescription {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
                public mDescription() {}
            }

            /// <summary>
            /// Int column with ModelName nOperations, as in CTransactionInfo.
            /// </summary>
            public class mNOperations {
                public const string Name = "mNOperations";
                public const string ModelName = "nOperations";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mNOperations";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mNOperations";
                public mNOperations() {}
            }

            public class mSeqNo {
                public const string Name = "mSeqNo";
                public const string ModelName = "SeqNo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSeqNo";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSeqNo";
                public mSeqNo() {}
            }

            public class mStatus {
                public const string Name = "mStatus";
                public const string ModelName = "Status";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStatus";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStatus";
                public mStatus() {}
            }

            public class mMessage {
                public const string Name = "mMessage";
                public const string ModelName = "Message";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mMessage";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mMessage";
                public mMessage() {}
            }

            public class mAsmQualifiedName {
                public const string Name = "mAsmQualifiedName";
                public const string ModelName = "AsmQualifiedName";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mAsmQualifiedName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mAsmQualifiedName";
                public mAsmQualifiedName() {}
            }

            /// <summary>
            /// Not mandatory, the same as in CTransactionInfo and CTransactionInfoRoot.
            /// </summary>
            public class rOperationInfo {
                public const string Name = "rOperationInfo";
                public const string ModelName = "operationInfo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rOperationInfo";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rOperationInfo";
                public rOperationInfo() {}
            }

            public class DSDataTable {
                public const string Name = "CTransactionInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// View names in the shared Offline_ pattern, ending in OfflineTransactions.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_OfflineTransactions";
                public const string AccCtrlName = "Offline_VBMC_OfflineTransactions";
                public SSDBView() {
                }
            }

            /// <summary>
            /// Procedure names in the shared six-name pattern, ending in OfflineTransactions.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_OfflineTransactions";
                public const string Update = "Offline_SPXBMUpdC_OfflineTransactions";
                public const string Delete = "Offline_SPXBMDelC_OfflineTransactions";
                public const string AccCtrlInsert = "Offline_SPBMInsC_OfflineTransactions";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_OfflineTransactions";
                public const string AccCtrlDelete = "Offline_SPBMDelC_OfflineTransactions";
                public SSDBStoredProcedures() { }
            }
        }

// ############################################################ INHERITANCE HIERARCHY TREE ############################################################
// CTransactionInfo (CTransactionInfo) Database mapping
        public class CTransactionInfoRoot {
            /// <summary>
            /// The root mapping reuses the Name CTransactionInfo, while its ModelName is a fixed
            /// marker string instead of an entity name. Its columns are the nine TransactionInfo
            /// columns followed by mLogTime and mUser, covering every data column of both
            /// CTransactionInfo and COfflineTransactions. The same four shared columns are enabled.
            /// </summary>
            public const string Name = "CTransactionInfo";
            public const string ModelName = "***Inheritance hierarchy***";
            public const bool IsAbstract = false;
            public const bool HasC_OID = true;
            public const bool HasC_UID = true;
            public const bool HasC_TStamp = true;
            /// <summary>
            /// HasC_Type is true, as in both entities whose columns this root combines.
            /// </summary>
            public const bool HasC_Type = true;
            public const bool HasC_ACL = false;
            public CTransactionInfoRoot() {}

            /// <summary>
            /// This and the next eight descriptors match the CTransactionInfo columns value for
            /// value.
            /// </summary>
            public class mId {
                public const string Name = "mId";
                public const string ModelName = "Id";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 50;
                public const string SSSPArgumentName = "@mId";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mId";
                public mId() {}
            }

            public class mOid {
                public const string Name = "mOid";
                public const string ModelName = "oid";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mOid";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mOid";
                public mOid() {}
            }
                
            public class mDescription {
                public const string Name = "mDescription";
                public const string ModelName = "Description";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mDescription";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mDescription";
                public mDescription() {}
            }

            public class mNOperations {
                public const string Name = "mNOperations";
                public const string ModelName = "nOperations";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mNOperations";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mNOperations";
                public mNOperations() {}
            }

            public class mSeqNo {
                public const string Name = "mSeqNo";
                public const string ModelName = "SeqNo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mSeqNo";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mSeqNo";
                public mSeqNo() {}
            }

            public class mStatus {
                public const string Name = "mStatus";
                public const string ModelName = "Status";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.Int;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mStatus";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mStatus";
                public mStatus() {}
            }

            public class mMessage {
                public const string Name = "mMessage";
                public const string ModelName = "Message";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mMessage";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mMessage";
                public mMessage() {}
            }

            public class mAsmQualifiedName {
                public const string Name = "mAsmQualifiedName";
                public const string ModelName = "AsmQualifiedName";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 200;
                public const string SSSPArgumentName = "@mAsmQualifiedName";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mAsmQualifiedName";
                public mAsmQualifiedName() {}
            }

            /// <summary>
            /// The only non-mandatory column of the root, as in the two entities it combines.
            /// </summary>
            public class rOperationInfo {
                public const string Name = "rOperationInfo";
                public const string ModelName = "operationInfo";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@rOperationInfo";
                public const bool IsMandatory = false;
                public const string SSSPUpdateFlagName = "@UPD_rOperationInfo";
                public rOperationInfo() {}
            }

            /// <summary>
            /// Carries over mLogTime from COfflineTransactions with the same values, including the
            /// "true" read-only flag and the DateTime type.
            /// </summary>
            public class mLogTime {
                public const string Name = "mLogTime";
                public const string ModelName = "LogTime";
                public const string IsReadOnly = "true";
                public const SqlDbType SSDBType = SqlDbType.DateTime;
                public const int SSDBLength = 0;
                public const string SSSPArgumentName = "@mLogTime";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mLogTime";
                public mLogTime() {}
            }

            /// <summary>
            /// Carries over mUser from COfflineTransactions: VarChar of up to 100 characters,
            /// mandatory.
            /// </summary>
            public class mUser {
                public const string Name = "mUser";
                public const string ModelName = "User";
                public const string IsReadOnly = "false";
                public const SqlDbType SSDBType = SqlDbType.VarChar;
                public const int SSDBLength = 100;
                public const string SSSPArgumentName = "@mUser";
                public const bool IsMandatory = true;
                public const string SSSPUpdateFlagName = "@UPD_mUser";
                public mUser() {}
            }

            /// <summary>
            /// Matches the root's own Name, CTransactionInfo.
            /// </summary>
            public class DSDataTable {
                public const string Name = "CTransactionInfo";
                public DSDataTable() { }
            }

            /// <summary>
            /// The view and procedure names here end in TransactionInfoRoot, not TransactionInfo,
            /// so they stay distinct from those of the CTransactionInfo mapping even though both
            /// classes share the Name CTransactionInfo.
            /// </summary>
            public class SSDBView {
                public const string Name = "Offline_VXBMC_TransactionInfoRoot";
                public const string AccCtrlName = "Offline_VBMC_TransactionInfoRoot";
                public SSDBView() {
                }
            }

            /// <summary>
            /// Procedure names in the shared six-name pattern, ending in TransactionInfoRoot.
            /// </summary>
            public class SSDBStoredProcedures {
                public const string Insert = "Offline_SPXBMInsC_TransactionInfoRoot";
                public const string Update = "Offline_SPXBMUpdC_TransactionInfoRoot";
                public const string Delete = "Offline_SPXBMDelC_TransactionInfoRoot";
                public const string AccCtrlInsert = "Offline_SPBMInsC_TransactionInfoRoot";
                public const string AccCtrlUpdate = "Offline_SPBMUpdC_TransactionInfoRoot";
                public const string AccCtrlDelete = "Offline_SPBMDelC_TransactionInfoRoot";
                public SSDBStoredProcedures() { }
            }
        }
   }
}
