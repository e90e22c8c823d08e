/*
 * Holds, as nested classes of compile-time constants, the database and model metadata for each
 * workflow entity: type and model names, flags for shared columns, each attribute's SQL type,
 * length and mandatory flag, and the parameter, view, data-table and stored-procedure names for
 * that entity. Nothing here runs; other code reads values by path, such as
 * WorkflowConstants.CActivity.mName.MSSQLDBLength. Five top-level classes describe shared columns,
 * each entity class nests one class per attribute or reference, and the two R-prefixed entities
 * use old/new argument names instead of update flags. Every value is a C# const, so it is copied
 * into each reading assembly at compile time and a change reaches that assembly only after a
 * rebuild.
 */
namespace GALDALOR.BRIX.Workflow
{
	using System;
	using System.Data;

	/// <summary>Workflow component constants.</summary>
	public class WorkflowConstants
	{
		/// <summary>
		/// First of five shared-column descriptors (C_OID, C_UID, C_TYPE, C_TSTAMP, C_ACL) that sit
		/// beside the entity classes. Each entity's HasC_OID, HasC_UID, HasC_TStamp, HasC_Type and
		/// HasC_ACL flags say whether that entity carries the matching column. These classes have
		/// six constants and lack the IsMandatory and update-flag names that entity attributes
		/// carry.
		/// </summary>
		public class C_OID
		{
			/// <summary>
			/// For the shared columns Name and ModelName are the same text. Entity attributes
			/// differ: their ModelName drops the leading m or r and lowercases the next letter.
			/// </summary>
			public const String Name                  = "C_OID";
			public const String ModelName             = "C_OID";
			/// <summary>
			/// IsReadOnly is a string holding "false" or "true", not a bool. Any test against it is
			/// a text comparison, so a value such as "False" or "no" would not match "false".
			/// </summary>
			public const String IsReadOnly            = "false";
			/// <summary>
			/// UniqueIdentifier maps to a Guid. The same SQL type is used by every r-prefixed
			/// reference member below, so references and this column take values of the same kind.
			/// </summary>
			public const SqlDbType MSSQLDBType        = SqlDbType.UniqueIdentifier;
			/// <summary>
			/// Length 0 is used throughout this file for types with a fixed size (UniqueIdentifier,
			/// Int, Bit, DateTime) and for NText. Only the variable-length VarChar and NVarChar
			/// columns, plus the 8-byte Timestamp, give a non-zero length.
			/// </summary>
			public const int MSSQLDBLength            = 0;
			public const String MSSQLSPArgumentName   = "@C_OID";
		} // End of class

		/// <summary>
		/// VarChar is non-Unicode text, unlike the NVarChar used for most names and descriptions in
		/// the entities. Length 100 limits the value to 100 characters in the SQL type.
		/// </summary>
		public class C_UID
		{
			public const String Name                  = "C_UID";
			public const String ModelName             = "C_UID";
			public const String IsReadOnly            = "false";
			public const SqlDbType MSSQLDBType        = SqlDbType.VarChar;
			public const int MSSQLDBLength            = 100;
			public const String MSSQLSPArgumentName   = "@C_UID";
		} // End of class

		/// <summary>
		/// No entity in this file sets HasC_Type to true, so these constants describe a column that
		/// none of the listed entities declares.
		/// </summary>
		public class C_TYPE
		{
			public const String Name                  = "C_TYPE";
			public const String ModelName             = "C_TYPE";
			public const String IsReadOnly            = "false";
			public const SqlDbType MSSQLDBType        = SqlDbType.VarChar;
			public const int MSSQLDBLength            = 80;
			public const String MSSQLSPArgumentName   = "@C_TYPE";
		} // End of class

		/// <summary>
		/// The only class in the file whose IsReadOnly is "true"; every other shared column and
		/// entity attribute is "false".
		/// </summary>
		public class C_TSTAMP
		{
			public const String Name                  = "C_TSTAMP";
			public const String ModelName             = "C_TSTAMP";
			public const String IsReadOnly            = "true";
			/// <summary>
			/// SQL Server fills timestamp (rowversion) columns itself on each insert and update,
			/// and such a value is 8 bytes long, which matches the length below and fits the
			/// read-only flag above.
			/// </summary>
			public const SqlDbType MSSQLDBType        = SqlDbType.Timestamp;
			public const int MSSQLDBLength            = 8;
			public const String MSSQLSPArgumentName   = "@C_TSTAMP";
		} // End of class

		/// <summary>
		/// Every entity here sets HasC_ACL to false, so no listed entity declares this column.
		/// </summary>
		public class C_ACL
		{
			public const String Name                  = "C_ACL";
			public const String ModelName             = "C_ACL";
			public const String IsReadOnly            = "false";
			public const SqlDbType MSSQLDBType        = SqlDbType.UniqueIdentifier;
			public const int MSSQLDBLength            = 0;
			public const String MSSQLSPArgumentName   = "@C_ACL";
		} // End of class

		/// <summary>
		/// Describes the Activity entity: the entity flags first, then one nested class per stored
		/// attribute or reference, then the data-table, view and stored-procedure names. Every
		/// attribute class in it has IsReadOnly "false" and carries an update-flag name. It is the
		/// largest attribute list after CProjectInfo.
		/// </summary>
		public class CActivity
		{
			/// <summary>
			/// Name keeps the C prefix while ModelName drops it: "CActivity" gives "Activity". The
			/// same ModelName, prefixed with letter and underscore, appears in the view and
			/// stored-procedure names at the end of this class.
			/// </summary>
			public const String Name           = "CActivity";
			public const String ModelName      = "Activity";
			/// <summary>
			/// Every entity in this file sets IsAbstract to false.
			/// </summary>
			public const bool IsAbstract       = false;
			/// <summary>
			/// Each of the ten entities with C or A prefixes carries C_OID, C_UID and C_TStamp and
			/// lacks C_Type and C_ACL; only the two R-prefixed entities set all five flags to
			/// false.
			/// </summary>
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// Attribute classes in the C and A entities have eight constants: the six of the
			/// shared columns plus IsMandatory and MSSQLSPUpdateFlagName. Nesting by entity scopes
			/// each name, so CActivity.mName and CDataItem.mName are different classes with
			/// different lengths.
			/// </summary>
			public class mAlias
			{
				public const String Name                   = "mAlias";
				/// <summary>
				/// ModelName is Name without the leading m and with the next letter lowercased:
				/// "mAlias" gives "alias".
				/// </summary>
				public const String ModelName              = "alias";
				public const String IsReadOnly             = "false";
				/// <summary>
				/// NVarChar stores Unicode text and its length counts characters, so this column
				/// holds at most 36 characters. CAuditLogEntry.mActivityAlias uses the same type
				/// and length.
				/// </summary>
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 36;
				public const String MSSQLSPArgumentName    = "@mAlias";
				/// <summary>
				/// IsMandatory is a plain bool, unlike IsReadOnly. In CActivity it is false only
				/// for mRootOID, mOfflineId, mDueDate, mLastCompletedTime and rDefaultRole.
				/// </summary>
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mAlias";
			} // End of class

			/// <summary>
			/// Length 127 here; CAuditLogEntry.mActivityName has the same type and length. Other
			/// entities give their own mName different lengths, such as 255 in CDataItem.
			/// </summary>
			public class mName
			{
				public const String Name                   = "mName";
				public const String ModelName              = "name";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mName";
			} // End of class

			/// <summary>
			/// NText is a large-object text type with no declared length, hence 0. mConfig and
			/// mWebConfig in this class use NText too, while the pre- and post-condition configs
			/// are bounded NVarChar.
			/// </summary>
			public class mComment
			{
				public const String Name                   = "mComment";
				public const String ModelName              = "comment";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mComment";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mComment";
			} // End of class

			/// <summary>
			/// Same NVarChar(127) shape as mName and mStatus in this class, so the three bounds
			/// stay equal unless changed one by one.
			/// </summary>
			public class mLongName
			{
				public const String Name                   = "mLongName";
				public const String ModelName              = "longName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mLongName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLongName";
			} // End of class

			public class mStatus
			{
				public const String Name                   = "mStatus";
				public const String ModelName              = "status";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mStatus";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mStatus";
			} // End of class

			/// <summary>
			/// Non-Unicode VarChar(255), the same type and length as mIcon in CResourceTool and
			/// CProjectInfo and as the CLR-type and web-tool strings in this class.
			/// </summary>
			public class mIcon
			{
				public const String Name                   = "mIcon";
				public const String ModelName              = "icon";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mIcon";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mIcon";
			} // End of class

			/// <summary>
			/// Int maps to a 32-bit integer, so its length is 0. mOrder in CResourceTool has the
			/// same shape.
			/// </summary>
			public class mOrder
			{
				public const String Name                   = "mOrder";
				public const String ModelName              = "order";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOrder";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOrder";
			} // End of class

			/// <summary>
			/// This attribute is named mIsMandatory; its own IsMandatory constant below is the
			/// usual required flag for the column and is not the attribute's value.
			/// </summary>
			public class mIsMandatory
			{
				public const String Name                   = "mIsMandatory";
				public const String ModelName              = "isMandatory";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mIsMandatory";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mIsMandatory";
			} // End of class

			/// <summary>
			/// One of six Bit attributes in CActivity (mIsMandatory, mEnforceExclExec,
			/// mCanReExecute, mCanAutoComplete, mCanHaveWorkItem, plus the two mUnav flags make
			/// seven in all); Bit maps to a bool and has length 0.
			/// </summary>
			public class mEnforceExclExec
			{
				public const String Name                   = "mEnforceExclExec";
				public const String ModelName              = "enforceExclExec";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mEnforceExclExec";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mEnforceExclExec";
			} // End of class

			public class mCanReExecute
			{
				public const String Name                   = "mCanReExecute";
				public const String ModelName              = "canReExecute";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCanReExecute";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCanReExecute";
			} // End of class

			public class mCanAutoComplete
			{
				public const String Name                   = "mCanAutoComplete";
				public const String ModelName              = "canAutoComplete";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCanAutoComplete";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCanAutoComplete";
			} // End of class

			public class mCanHaveWorkItem
			{
				public const String Name                   = "mCanHaveWorkItem";
				public const String ModelName              = "canHaveWorkItem";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCanHaveWorkItem";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCanHaveWorkItem";
			} // End of class

			/// <summary>
			/// Here ModelName keeps the capitals of the leading acronym: "mCLRType" gives
			/// "CLRType", not "cLRType". The lowercase-first rule seen elsewhere does not hold for
			/// it, so names cannot always be derived mechanically.
			/// </summary>
			public class mCLRType
			{
				public const String Name                   = "mCLRType";
				public const String ModelName              = "CLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCLRType";
			} // End of class

			/// <summary>
			/// NText with length 0, unlike the bounded NVarChar(998) pre- and post-condition
			/// configs later in this class.
			/// </summary>
			public class mConfig
			{
				public const String Name                   = "mConfig";
				public const String ModelName              = "config";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mConfig";
			} // End of class

			/// <summary>
			/// mHelpCLRType, mWebTool, mWebHelpTool, mPreConditionCLRType and mPostConditionCLRType
			/// share the VarChar(255) shape of mCLRType, so all six have the same non-Unicode
			/// bound.
			/// </summary>
			public class mHelpCLRType
			{
				public const String Name                   = "mHelpCLRType";
				public const String ModelName              = "helpCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mHelpCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mHelpCLRType";
			} // End of class

			public class mWebTool
			{
				public const String Name                   = "mWebTool";
				public const String ModelName              = "webTool";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mWebTool";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mWebTool";
			} // End of class

			/// <summary>
			/// NText like mConfig, with length 0.
			/// </summary>
			public class mWebConfig
			{
				public const String Name                   = "mWebConfig";
				public const String ModelName              = "webConfig";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mWebConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mWebConfig";
			} // End of class

			public class mWebHelpTool
			{
				public const String Name                   = "mWebHelpTool";
				public const String ModelName              = "webHelpTool";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mWebHelpTool";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mWebHelpTool";
			} // End of class

			public class mPreConditionCLRType
			{
				public const String Name                   = "mPreConditionCLRType";
				public const String ModelName              = "preConditionCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mPreConditionCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mPreConditionCLRType";
			} // End of class

			/// <summary>
			/// NVarChar(998): a bounded Unicode text of up to 998 characters. mPostConditionConfig
			/// has the same bound.
			/// </summary>
			public class mPreConditionConfig
			{
				public const String Name                   = "mPreConditionConfig";
				public const String ModelName              = "preConditionConfig";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 998;
				public const String MSSQLSPArgumentName    = "@mPreConditionConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mPreConditionConfig";
			} // End of class

			public class mPostConditionCLRType
			{
				public const String Name                   = "mPostConditionCLRType";
				public const String ModelName              = "postConditionCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mPostConditionCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mPostConditionCLRType";
			} // End of class

			public class mPostConditionConfig
			{
				public const String Name                   = "mPostConditionConfig";
				public const String ModelName              = "postConditionConfig";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 998;
				public const String MSSQLSPArgumentName    = "@mPostConditionConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mPostConditionConfig";
			} // End of class

			/// <summary>
			/// mInTransitionType, mOutTransitionType and mOutTransitionRule are all Int with length
			/// 0; the meaning of their numbers is not set here.
			/// </summary>
			public class mInTransitionType
			{
				public const String Name                   = "mInTransitionType";
				public const String ModelName              = "inTransitionType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mInTransitionType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mInTransitionType";
			} // End of class

			public class mOutTransitionType
			{
				public const String Name                   = "mOutTransitionType";
				public const String ModelName              = "outTransitionType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOutTransitionType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOutTransitionType";
			} // End of class

			public class mOutTransitionRule
			{
				public const String Name                   = "mOutTransitionRule";
				public const String ModelName              = "outTransitionRule";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOutTransitionRule";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOutTransitionRule";
			} // End of class

			/// <summary>
			/// NVarChar(127), the same shape as mTemplateServiceId in CProjectInfo.
			/// </summary>
			public class mExecuteAccessServiceId
			{
				public const String Name                   = "mExecuteAccessServiceId";
				public const String ModelName              = "executeAccessServiceId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mExecuteAccessServiceId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mExecuteAccessServiceId";
			} // End of class

			/// <summary>
			/// A UniqueIdentifier like the r-prefixed references, yet it has the m prefix and
			/// IsMandatory false. CProjectInfo.mRootActivityOID has the same SQL type but is
			/// mandatory.
			/// </summary>
			public class mRootOID
			{
				public const String Name                   = "mRootOID";
				public const String ModelName              = "rootOID";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mRootOID";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mRootOID";
			} // End of class

			/// <summary>
			/// Optional UniqueIdentifier; CProjectInfo.mOfflineId has the same shape and is also
			/// optional.
			/// </summary>
			public class mOfflineId
			{
				public const String Name                   = "mOfflineId";
				public const String ModelName              = "offlineId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOfflineId";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOfflineId";
			} // End of class

			/// <summary>
			/// Int with length 0; CAuditLogEntry and CProjectInfo declare mExecutionState with the
			/// same type.
			/// </summary>
			public class mExecutionState
			{
				public const String Name                   = "mExecutionState";
				public const String ModelName              = "executionState";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mExecutionState";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mExecutionState";
			} // End of class

			/// <summary>
			/// Person names here are NVarChar(130) and person ids NVarChar(20). The same pair
			/// recurs for responsible, logged-by, created-by and sent-from fields in other
			/// entities, so changing one bound leaves the others unchanged.
			/// </summary>
			public class mResponsibleName
			{
				public const String Name                   = "mResponsibleName";
				public const String ModelName              = "responsibleName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mResponsibleName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleName";
			} // End of class

			/// <summary>
			/// Unit name NVarChar(255) and unit id NVarChar(20), the same as in CProjectInfo.
			/// </summary>
			public class mResponsibleUnitName
			{
				public const String Name                   = "mResponsibleUnitName";
				public const String ModelName              = "responsibleUnitName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mResponsibleUnitName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleUnitName";
			} // End of class

			public class mResponsibleUnitId
			{
				public const String Name                   = "mResponsibleUnitId";
				public const String ModelName              = "responsibleUnitId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleUnitId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleUnitId";
			} // End of class

			public class mResponsibleId
			{
				public const String Name                   = "mResponsibleId";
				public const String ModelName              = "responsibleId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleId";
			} // End of class

			/// <summary>
			/// DateTime with IsMandatory false, like mLastCompletedTime below.
			/// </summary>
			public class mDueDate
			{
				public const String Name                   = "mDueDate";
				public const String ModelName              = "dueDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mDueDate";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDueDate";
			} // End of class

			public class mLastCompletedTime
			{
				public const String Name                   = "mLastCompletedTime";
				public const String ModelName              = "lastCompletedTime";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mLastCompletedTime";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLastCompletedTime";
			} // End of class

			/// <summary>
			/// Two Bit attributes, mUnavNoAccess and mUnavOffline, both mandatory.
			/// </summary>
			public class mUnavNoAccess
			{
				public const String Name                   = "mUnavNoAccess";
				public const String ModelName              = "unavNoAccess";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mUnavNoAccess";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mUnavNoAccess";
			} // End of class

			public class mUnavOffline
			{
				public const String Name                   = "mUnavOffline";
				public const String ModelName              = "unavOffline";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mUnavOffline";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mUnavOffline";
			} // End of class

			/// <summary>
			/// The r prefix marks a reference member. Every r member in the file is a
			/// UniqueIdentifier with length 0, the same SQL type as C_OID. ModelName drops the r:
			/// "rProjectInfo" gives "projectInfo".
			/// </summary>
			public class rProjectInfo
			{
				public const String Name                   = "rProjectInfo";
				public const String ModelName              = "projectInfo";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rProjectInfo";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rProjectInfo";
			} // End of class

			/// <summary>
			/// The only optional reference in CActivity; rProjectInfo above is mandatory.
			/// </summary>
			public class rDefaultRole
			{
				public const String Name                   = "rDefaultRole";
				public const String ModelName              = "defaultRole";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rDefaultRole";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rDefaultRole";
			} // End of class

			/// <summary>
			/// The data-table name equals the entity's Name constant in each entity of this file,
			/// here "CActivity".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CActivity";
			} // End of class

			/// <summary>
			/// Two view names per entity. The pattern is "WF_VXBM" or "WF_VBM" + the Name's prefix
			/// letter + "_" + ModelName: "CActivity" with ModelName "Activity" gives
			/// "WF_VXBMC_Activity" and "WF_VBMC_Activity".
			/// </summary>
			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_Activity";
				public const String AccCtrlName = "WF_VBMC_Activity";
			} // End of class

			/// <summary>
			/// Six procedure names per entity, built like the views: "WF_SPXBM" or "WF_SPBM", then
			/// Ins, Upd or Del, then prefix letter, "_" and ModelName. For this entity Update is
			/// "WF_SPXBMUpd" + "C_Activity". The AccCtrl set drops the X.
			/// </summary>
			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_Activity";
				public const String Update = "WF_SPXBMUpdC_Activity";
				public const String Delete = "WF_SPXBMDelC_Activity";
				public const String AccCtrlInsert = "WF_SPBMInsC_Activity";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_Activity";
				public const String AccCtrlDelete = "WF_SPBMDelC_Activity";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the Flow entity. The A prefix carries into its view and procedure names
		/// ("A_Flow") in place of the C used by CActivity, while its flags match the C entities.
		/// </summary>
		public class AFlow
		{
			public const String Name           = "AFlow";
			public const String ModelName      = "Flow";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// NVarChar(2047), the same as mDescription in CDataItem, CAuditLogEntry, CResourceTool
			/// and CRole; AWorkItem uses 1024 and CProjectInfo uses NText.
			/// </summary>
			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 2047;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			/// <summary>
			/// Int with length 0; the values it holds are not listed here.
			/// </summary>
			public class mDependencyType
			{
				public const String Name                   = "mDependencyType";
				public const String ModelName              = "dependencyType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mDependencyType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDependencyType";
			} // End of class

			/// <summary>
			/// The spelling "Sucessor" is the same in Name, ModelName, the parameter name and the
			/// update-flag name, so all four strings have to be edited together to keep them
			/// matching.
			/// </summary>
			public class mDefaultSucessor
			{
				public const String Name                   = "mDefaultSucessor";
				public const String ModelName              = "defaultSucessor";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mDefaultSucessor";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDefaultSucessor";
			} // End of class

			/// <summary>
			/// mSuccessorCanStart and mSuccessorCanFinish are mandatory Bit attributes.
			/// </summary>
			public class mSuccessorCanStart
			{
				public const String Name                   = "mSuccessorCanStart";
				public const String ModelName              = "successorCanStart";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mSuccessorCanStart";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mSuccessorCanStart";
			} // End of class

			public class mSuccessorCanFinish
			{
				public const String Name                   = "mSuccessorCanFinish";
				public const String ModelName              = "successorCanFinish";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mSuccessorCanFinish";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mSuccessorCanFinish";
			} // End of class

			/// <summary>
			/// Unlike the optional dates in CActivity and CProjectInfo, this DateTime is mandatory.
			/// </summary>
			public class mLastChangedTime
			{
				public const String Name                   = "mLastChangedTime";
				public const String ModelName              = "lastChangedTime";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mLastChangedTime";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLastChangedTime";
			} // End of class

			/// <summary>
			/// rPredecessor and rSuccessor are both mandatory UniqueIdentifier references.
			/// </summary>
			public class rPredecessor
			{
				public const String Name                   = "rPredecessor";
				public const String ModelName              = "predecessor";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rPredecessor";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rPredecessor";
			} // End of class

			public class rSuccessor
			{
				public const String Name                   = "rSuccessor";
				public const String ModelName              = "successor";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rSuccessor";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rSuccessor";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "AFlow";
			} // End of class

			/// <summary>
			/// The A prefix gives "WF_VXBMA_Flow" and "WF_VBMA_Flow".
			/// </summary>
			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMA_Flow";
				public const String AccCtrlName = "WF_VBMA_Flow";
			} // End of class

			/// <summary>
			/// Same pattern with the A letter: Insert is "WF_SPXBMIns" + "A_Flow".
			/// </summary>
			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsA_Flow";
				public const String Update = "WF_SPXBMUpdA_Flow";
				public const String Delete = "WF_SPXBMDelA_Flow";
				public const String AccCtrlInsert = "WF_SPBMInsA_Flow";
				public const String AccCtrlUpdate = "WF_SPBMUpdA_Flow";
				public const String AccCtrlDelete = "WF_SPBMDelA_Flow";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the DataItem entity, with the same flag set as CActivity.
		/// </summary>
		public class CDataItem
		{
			public const String Name           = "CDataItem";
			public const String ModelName      = "DataItem";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// NVarChar(255) here, against 127 for mName in CActivity, CResourceTool, CProjectInfo
			/// and CRole. The enclosing class decides which bound a reader gets.
			/// </summary>
			public class mName
			{
				public const String Name                   = "mName";
				public const String ModelName              = "name";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mName";
			} // End of class

			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 2047;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			/// <summary>
			/// Int with length 0.
			/// </summary>
			public class mUsageType
			{
				public const String Name                   = "mUsageType";
				public const String ModelName              = "usageType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mUsageType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mUsageType";
			} // End of class

			/// <summary>
			/// mVisibleToChildren, mRequiredIn and mRequiredOut are mandatory Bit attributes.
			/// </summary>
			public class mVisibleToChildren
			{
				public const String Name                   = "mVisibleToChildren";
				public const String ModelName              = "visibleToChildren";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mVisibleToChildren";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mVisibleToChildren";
			} // End of class

			public class mRequiredIn
			{
				public const String Name                   = "mRequiredIn";
				public const String ModelName              = "requiredIn";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mRequiredIn";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mRequiredIn";
			} // End of class

			public class mRequiredOut
			{
				public const String Name                   = "mRequiredOut";
				public const String ModelName              = "requiredOut";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mRequiredOut";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mRequiredOut";
			} // End of class

			/// <summary>
			/// VarChar with length 1, so the column holds a single non-Unicode character. mType in
			/// CResourceTool is Int and in ARelatedProcess NVarChar(255), so the same Name maps to
			/// three SQL types.
			/// </summary>
			public class mType
			{
				public const String Name                   = "mType";
				public const String ModelName              = "type";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 1;
				public const String MSSQLSPArgumentName    = "@mType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mType";
			} // End of class

			/// <summary>
			/// NText with no declared length, while mDisplayValue below is bounded at 127
			/// characters.
			/// </summary>
			public class mValue
			{
				public const String Name                   = "mValue";
				public const String ModelName              = "value";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mValue";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mValue";
			} // End of class

			public class mDisplayValue
			{
				public const String Name                   = "mDisplayValue";
				public const String ModelName              = "displayValue";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mDisplayValue";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDisplayValue";
			} // End of class

			/// <summary>
			/// CDataItem, CAuditLogEntry, AWorkItem and CResourceTool each declare a mandatory
			/// rActivity reference with this same shape.
			/// </summary>
			public class rActivity
			{
				public const String Name                   = "rActivity";
				public const String ModelName              = "activity";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rActivity";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rActivity";
			} // End of class

			/// <summary>
			/// "CDataItem", equal to the entity Name.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CDataItem";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_DataItem";
				public const String AccCtrlName = "WF_VBMC_DataItem";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_DataItem";
				public const String Update = "WF_SPXBMUpdC_DataItem";
				public const String Delete = "WF_SPXBMDelC_DataItem";
				public const String AccCtrlInsert = "WF_SPBMInsC_DataItem";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_DataItem";
				public const String AccCtrlDelete = "WF_SPBMDelC_DataItem";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the AuditLogEntry entity, with the same flag set as CActivity.
		/// </summary>
		public class CAuditLogEntry
		{
			public const String Name           = "CAuditLogEntry";
			public const String ModelName      = "AuditLogEntry";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// ModelName keeps the leading "DB" in capitals, like "CLRType": "mDBRegistrationDate"
			/// gives "DBRegistrationDate".
			/// </summary>
			public class mDBRegistrationDate
			{
				public const String Name                   = "mDBRegistrationDate";
				public const String ModelName              = "DBRegistrationDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mDBRegistrationDate";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDBRegistrationDate";
			} // End of class

			/// <summary>
			/// NVarChar(36), the same as CActivity.mAlias; mActivityName below is 127, the same as
			/// CActivity.mName.
			/// </summary>
			public class mActivityAlias
			{
				public const String Name                   = "mActivityAlias";
				public const String ModelName              = "activityAlias";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 36;
				public const String MSSQLSPArgumentName    = "@mActivityAlias";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mActivityAlias";
			} // End of class

			public class mActivityName
			{
				public const String Name                   = "mActivityName";
				public const String ModelName              = "activityName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mActivityName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mActivityName";
			} // End of class

			/// <summary>
			/// Logged-by name and id follow the 130 and 20 character bounds used for person names
			/// and ids elsewhere.
			/// </summary>
			public class mLoggedByName
			{
				public const String Name                   = "mLoggedByName";
				public const String ModelName              = "loggedByName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mLoggedByName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLoggedByName";
			} // End of class

			public class mLoggedById
			{
				public const String Name                   = "mLoggedById";
				public const String ModelName              = "loggedById";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mLoggedById";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLoggedById";
			} // End of class

			/// <summary>
			/// NVarChar(127), mandatory.
			/// </summary>
			public class mOperation
			{
				public const String Name                   = "mOperation";
				public const String ModelName              = "operation";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mOperation";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOperation";
			} // End of class

			public class mExecutionState
			{
				public const String Name                   = "mExecutionState";
				public const String ModelName              = "executionState";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mExecutionState";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mExecutionState";
			} // End of class

			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 2047;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			/// <summary>
			/// rRoot and rActivity are both mandatory UniqueIdentifier references.
			/// </summary>
			public class rRoot
			{
				public const String Name                   = "rRoot";
				public const String ModelName              = "root";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rRoot";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rRoot";
			} // End of class

			public class rActivity
			{
				public const String Name                   = "rActivity";
				public const String ModelName              = "activity";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rActivity";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rActivity";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "CAuditLogEntry";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_AuditLogEntry";
				public const String AccCtrlName = "WF_VBMC_AuditLogEntry";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_AuditLogEntry";
				public const String Update = "WF_SPXBMUpdC_AuditLogEntry";
				public const String Delete = "WF_SPXBMDelC_AuditLogEntry";
				public const String AccCtrlInsert = "WF_SPBMInsC_AuditLogEntry";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_AuditLogEntry";
				public const String AccCtrlDelete = "WF_SPBMDelC_AuditLogEntry";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the WorkList entity, which has only two attributes: responsible name and id,
		/// with the 130 and 20 bounds used elsewhere.
		/// </summary>
		public class CWorkList
		{
			public const String Name           = "CWorkList";
			public const String ModelName      = "WorkList";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			public class mResponsibleName
			{
				public const String Name                   = "mResponsibleName";
				public const String ModelName              = "responsibleName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mResponsibleName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleName";
			} // End of class

			public class mResponsibleId
			{
				public const String Name                   = "mResponsibleId";
				public const String ModelName              = "responsibleId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleId";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "CWorkList";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_WorkList";
				public const String AccCtrlName = "WF_VBMC_WorkList";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_WorkList";
				public const String Update = "WF_SPXBMUpdC_WorkList";
				public const String Delete = "WF_SPXBMDelC_WorkList";
				public const String AccCtrlInsert = "WF_SPBMInsC_WorkList";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_WorkList";
				public const String AccCtrlDelete = "WF_SPBMDelC_WorkList";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the WorkItem entity; like AFlow its A prefix carries into the view and
		/// procedure names.
		/// </summary>
		public class AWorkItem
		{
			public const String Name           = "AWorkItem";
			public const String ModelName      = "WorkItem";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// NVarChar(1024), shorter than the 2047 bound used by most other mDescription classes.
			/// </summary>
			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 1024;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			/// <summary>
			/// rWorkList and rActivity are both mandatory references.
			/// </summary>
			public class rWorkList
			{
				public const String Name                   = "rWorkList";
				public const String ModelName              = "workList";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rWorkList";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rWorkList";
			} // End of class

			public class rActivity
			{
				public const String Name                   = "rActivity";
				public const String ModelName              = "activity";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rActivity";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rActivity";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "AWorkItem";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMA_WorkItem";
				public const String AccCtrlName = "WF_VBMA_WorkItem";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsA_WorkItem";
				public const String Update = "WF_SPXBMUpdA_WorkItem";
				public const String Delete = "WF_SPXBMDelA_WorkItem";
				public const String AccCtrlInsert = "WF_SPBMInsA_WorkItem";
				public const String AccCtrlUpdate = "WF_SPBMUpdA_WorkItem";
				public const String AccCtrlDelete = "WF_SPBMDelA_WorkItem";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the ResourceTool entity, with the same flag set as CActivity.
		/// </summary>
		public class CResourceTool
		{
			public const String Name           = "CResourceTool";
			public const String ModelName      = "ResourceTool";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			public class mName
			{
				public const String Name                   = "mName";
				public const String ModelName              = "name";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mName";
			} // End of class

			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 2047;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			public class mIcon
			{
				public const String Name                   = "mIcon";
				public const String ModelName              = "icon";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mIcon";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mIcon";
			} // End of class

			public class mOrder
			{
				public const String Name                   = "mOrder";
				public const String ModelName              = "order";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOrder";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOrder";
			} // End of class

			/// <summary>
			/// mInheritable is a mandatory Bit.
			/// </summary>
			public class mInheritable
			{
				public const String Name                   = "mInheritable";
				public const String ModelName              = "inheritable";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mInheritable";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mInheritable";
			} // End of class

			/// <summary>
			/// Int here, against VarChar(1) in CDataItem and NVarChar(255) in ARelatedProcess.
			/// </summary>
			public class mType
			{
				public const String Name                   = "mType";
				public const String ModelName              = "type";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mType";
			} // End of class

			/// <summary>
			/// VarChar(255) and ModelName "CLRType", as in CActivity.
			/// </summary>
			public class mCLRType
			{
				public const String Name                   = "mCLRType";
				public const String ModelName              = "CLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCLRType";
			} // End of class

			public class mConfig
			{
				public const String Name                   = "mConfig";
				public const String ModelName              = "config";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mConfig";
			} // End of class

			/// <summary>
			/// This attribute mReadOnly is a stored Bit column. It is separate from the IsReadOnly
			/// constant below, which stays "false" for it.
			/// </summary>
			public class mReadOnly
			{
				public const String Name                   = "mReadOnly";
				public const String ModelName              = "readOnly";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mReadOnly";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mReadOnly";
			} // End of class

			public class rActivity
			{
				public const String Name                   = "rActivity";
				public const String ModelName              = "activity";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rActivity";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rActivity";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "CResourceTool";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_ResourceTool";
				public const String AccCtrlName = "WF_VBMC_ResourceTool";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_ResourceTool";
				public const String Update = "WF_SPXBMUpdC_ResourceTool";
				public const String Delete = "WF_SPXBMDelC_ResourceTool";
				public const String AccCtrlInsert = "WF_SPBMInsC_ResourceTool";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_ResourceTool";
				public const String AccCtrlDelete = "WF_SPBMDelC_ResourceTool";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the ProjectInfo entity, the class with the most attributes in this file. It
		/// mixes mandatory text and ids with several optional DateTime fields.
		/// </summary>
		public class CProjectInfo
		{
			public const String Name           = "CProjectInfo";
			public const String ModelName      = "ProjectInfo";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// NVarChar(80); mTargetId and mOrderId use the same bound.
			/// </summary>
			public class mId
			{
				public const String Name                   = "mId";
				public const String ModelName              = "id";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 80;
				public const String MSSQLSPArgumentName    = "@mId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mId";
			} // End of class

			public class mName
			{
				public const String Name                   = "mName";
				public const String ModelName              = "name";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mName";
			} // End of class

			public class mResponsibleId
			{
				public const String Name                   = "mResponsibleId";
				public const String ModelName              = "responsibleId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleId";
			} // End of class

			public class mResponsibleName
			{
				public const String Name                   = "mResponsibleName";
				public const String ModelName              = "responsibleName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mResponsibleName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleName";
			} // End of class

			public class mResponsibleUnitId
			{
				public const String Name                   = "mResponsibleUnitId";
				public const String ModelName              = "responsibleUnitId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleUnitId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleUnitId";
			} // End of class

			public class mResponsibleUnitName
			{
				public const String Name                   = "mResponsibleUnitName";
				public const String ModelName              = "responsibleUnitName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mResponsibleUnitName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleUnitName";
			} // End of class

			public class mExecutionState
			{
				public const String Name                   = "mExecutionState";
				public const String ModelName              = "executionState";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Int;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mExecutionState";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mExecutionState";
			} // End of class

			/// <summary>
			/// A mandatory UniqueIdentifier, unlike the optional CActivity.mRootOID.
			/// </summary>
			public class mRootActivityOID
			{
				public const String Name                   = "mRootActivityOID";
				public const String ModelName              = "rootActivityOID";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mRootActivityOID";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mRootActivityOID";
			} // End of class

			/// <summary>
			/// mTargetName NVarChar(127), mTargetId NVarChar(80), mTargetOID UniqueIdentifier, all
			/// mandatory.
			/// </summary>
			public class mTargetName
			{
				public const String Name                   = "mTargetName";
				public const String ModelName              = "targetName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mTargetName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTargetName";
			} // End of class

			public class mTargetId
			{
				public const String Name                   = "mTargetId";
				public const String ModelName              = "targetId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 80;
				public const String MSSQLSPArgumentName    = "@mTargetId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTargetId";
			} // End of class

			public class mTargetOID
			{
				public const String Name                   = "mTargetOID";
				public const String ModelName              = "targetOID";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mTargetOID";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTargetOID";
			} // End of class

			/// <summary>
			/// A mandatory UniqueIdentifier with the m prefix, so it is not among the r references.
			/// </summary>
			public class mExternalOID
			{
				public const String Name                   = "mExternalOID";
				public const String ModelName              = "externalOID";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mExternalOID";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mExternalOID";
			} // End of class

			public class mOrderId
			{
				public const String Name                   = "mOrderId";
				public const String ModelName              = "orderId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 80;
				public const String MSSQLSPArgumentName    = "@mOrderId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOrderId";
			} // End of class

			/// <summary>
			/// mCustomerName and mCustomerId are both NVarChar(127).
			/// </summary>
			public class mCustomerName
			{
				public const String Name                   = "mCustomerName";
				public const String ModelName              = "customerName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mCustomerName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCustomerName";
			} // End of class

			public class mCustomerId
			{
				public const String Name                   = "mCustomerId";
				public const String ModelName              = "customerId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mCustomerId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCustomerId";
			} // End of class

			public class mLocation
			{
				public const String Name                   = "mLocation";
				public const String ModelName              = "location";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mLocation";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mLocation";
			} // End of class

			/// <summary>
			/// NText here, while most other entities use NVarChar(2047) for mDescription.
			/// </summary>
			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			/// <summary>
			/// mNote, like mDescription above and mOnHoldNote below, is NText with length 0.
			/// </summary>
			public class mNote
			{
				public const String Name                   = "mNote";
				public const String ModelName              = "note";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mNote";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mNote";
			} // End of class

			/// <summary>
			/// NVarChar(255), against 127 for CActivity.mStatus.
			/// </summary>
			public class mStatus
			{
				public const String Name                   = "mStatus";
				public const String ModelName              = "status";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mStatus";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mStatus";
			} // End of class

			public class mTemplateServiceId
			{
				public const String Name                   = "mTemplateServiceId";
				public const String ModelName              = "templateServiceId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mTemplateServiceId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTemplateServiceId";
			} // End of class

			/// <summary>
			/// mBehaviourCLRType, mClientBehaviourCLRType and mViewerCLRType are VarChar(255), the
			/// same as the CLR-type strings in CActivity.
			/// </summary>
			public class mBehaviourCLRType
			{
				public const String Name                   = "mBehaviourCLRType";
				public const String ModelName              = "behaviourCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mBehaviourCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mBehaviourCLRType";
			} // End of class

			public class mClientBehaviourCLRType
			{
				public const String Name                   = "mClientBehaviourCLRType";
				public const String ModelName              = "clientBehaviourCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mClientBehaviourCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mClientBehaviourCLRType";
			} // End of class

			public class mViewerCLRType
			{
				public const String Name                   = "mViewerCLRType";
				public const String ModelName              = "viewerCLRType";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mViewerCLRType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mViewerCLRType";
			} // End of class

			/// <summary>
			/// NVarChar(1024), bounded, unlike the NText config fields in CActivity and
			/// CResourceTool.
			/// </summary>
			public class mViewerConfig
			{
				public const String Name                   = "mViewerConfig";
				public const String ModelName              = "viewerConfig";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 1024;
				public const String MSSQLSPArgumentName    = "@mViewerConfig";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mViewerConfig";
			} // End of class

			public class mTemplateName
			{
				public const String Name                   = "mTemplateName";
				public const String ModelName              = "templateName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mTemplateName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTemplateName";
			} // End of class

			/// <summary>
			/// VarChar(20): the version is stored as text of up to 20 characters, not as a number.
			/// </summary>
			public class mTemplateVersion
			{
				public const String Name                   = "mTemplateVersion";
				public const String ModelName              = "templateVersion";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mTemplateVersion";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTemplateVersion";
			} // End of class

			public class mTemplateActive
			{
				public const String Name                   = "mTemplateActive";
				public const String ModelName              = "templateActive";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mTemplateActive";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTemplateActive";
			} // End of class

			/// <summary>
			/// NVarChar(200).
			/// </summary>
			public class mTemplateCategory
			{
				public const String Name                   = "mTemplateCategory";
				public const String ModelName              = "templateCategory";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 200;
				public const String MSSQLSPArgumentName    = "@mTemplateCategory";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mTemplateCategory";
			} // End of class

			public class mIcon
			{
				public const String Name                   = "mIcon";
				public const String ModelName              = "icon";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mIcon";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mIcon";
			} // End of class

			/// <summary>
			/// mIcon and mOfflineIcon are VarChar(255).
			/// </summary>
			public class mOfflineIcon
			{
				public const String Name                   = "mOfflineIcon";
				public const String ModelName              = "offlineIcon";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.VarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mOfflineIcon";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOfflineIcon";
			} // End of class

			/// <summary>
			/// mIsTemplate, like mTemplateActive, is a mandatory Bit.
			/// </summary>
			public class mIsTemplate
			{
				public const String Name                   = "mIsTemplate";
				public const String ModelName              = "isTemplate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mIsTemplate";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mIsTemplate";
			} // End of class

			/// <summary>
			/// Optional UniqueIdentifier, as in CActivity.
			/// </summary>
			public class mOfflineId
			{
				public const String Name                   = "mOfflineId";
				public const String ModelName              = "offlineId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOfflineId";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOfflineId";
			} // End of class

			/// <summary>
			/// The one mandatory DateTime in CProjectInfo; mStartDate, mCompletionDate,
			/// mVerificationDate and mSentDate are optional.
			/// </summary>
			public class mCreatedDate
			{
				public const String Name                   = "mCreatedDate";
				public const String ModelName              = "createdDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCreatedDate";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCreatedDate";
			} // End of class

			public class mStartDate
			{
				public const String Name                   = "mStartDate";
				public const String ModelName              = "startDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mStartDate";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mStartDate";
			} // End of class

			public class mCompletionDate
			{
				public const String Name                   = "mCompletionDate";
				public const String ModelName              = "completionDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCompletionDate";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCompletionDate";
			} // End of class

			public class mVerificationDate
			{
				public const String Name                   = "mVerificationDate";
				public const String ModelName              = "verificationDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mVerificationDate";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mVerificationDate";
			} // End of class

			/// <summary>
			/// A mandatory Bit, followed by its NText note.
			/// </summary>
			public class mOnHold
			{
				public const String Name                   = "mOnHold";
				public const String ModelName              = "onHold";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOnHold";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOnHold";
			} // End of class

			public class mOnHoldNote
			{
				public const String Name                   = "mOnHoldNote";
				public const String ModelName              = "onHoldNote";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NText;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mOnHoldNote";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mOnHoldNote";
			} // End of class

			/// <summary>
			/// Optional DateTime, while the sent-from id and name below are mandatory with bounds
			/// 20 and 130.
			/// </summary>
			public class mSentDate
			{
				public const String Name                   = "mSentDate";
				public const String ModelName              = "sentDate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mSentDate";
				public const bool IsMandatory              = false;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mSentDate";
			} // End of class

			public class mSentFromId
			{
				public const String Name                   = "mSentFromId";
				public const String ModelName              = "sentFromId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mSentFromId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mSentFromId";
			} // End of class

			public class mSentFromName
			{
				public const String Name                   = "mSentFromName";
				public const String ModelName              = "sentFromName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mSentFromName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mSentFromName";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "CProjectInfo";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_ProjectInfo";
				public const String AccCtrlName = "WF_VBMC_ProjectInfo";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_ProjectInfo";
				public const String Update = "WF_SPXBMUpdC_ProjectInfo";
				public const String Delete = "WF_SPXBMDelC_ProjectInfo";
				public const String AccCtrlInsert = "WF_SPBMInsC_ProjectInfo";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_ProjectInfo";
				public const String AccCtrlDelete = "WF_SPBMDelC_ProjectInfo";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the Role entity, with the same flag set as CActivity.
		/// </summary>
		public class CRole
		{
			public const String Name           = "CRole";
			public const String ModelName      = "Role";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			public class mName
			{
				public const String Name                   = "mName";
				public const String ModelName              = "name";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 127;
				public const String MSSQLSPArgumentName    = "@mName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mName";
			} // End of class

			public class mDescription
			{
				public const String Name                   = "mDescription";
				public const String ModelName              = "description";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 2047;
				public const String MSSQLSPArgumentName    = "@mDescription";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mDescription";
			} // End of class

			public class mResponsibleName
			{
				public const String Name                   = "mResponsibleName";
				public const String ModelName              = "responsibleName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mResponsibleName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleName";
			} // End of class

			public class mResponsibleId
			{
				public const String Name                   = "mResponsibleId";
				public const String ModelName              = "responsibleId";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mResponsibleId";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mResponsibleId";
			} // End of class

			/// <summary>
			/// mInitialiseOnCreate is a mandatory Bit.
			/// </summary>
			public class mInitialiseOnCreate
			{
				public const String Name                   = "mInitialiseOnCreate";
				public const String ModelName              = "initialiseOnCreate";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.Bit;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mInitialiseOnCreate";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mInitialiseOnCreate";
			} // End of class

			/// <summary>
			/// Same shape as CActivity.rProjectInfo: a mandatory UniqueIdentifier reference.
			/// </summary>
			public class rProjectInfo
			{
				public const String Name                   = "rProjectInfo";
				public const String ModelName              = "projectInfo";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rProjectInfo";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rProjectInfo";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "CRole";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMC_Role";
				public const String AccCtrlName = "WF_VBMC_Role";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsC_Role";
				public const String Update = "WF_SPXBMUpdC_Role";
				public const String Delete = "WF_SPXBMDelC_Role";
				public const String AccCtrlInsert = "WF_SPBMInsC_Role";
				public const String AccCtrlUpdate = "WF_SPBMUpdC_Role";
				public const String AccCtrlDelete = "WF_SPBMDelC_Role";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the RelatedProcess entity, with A-prefixed view and procedure names.
		/// </summary>
		public class ARelatedProcess
		{
			public const String Name           = "ARelatedProcess";
			public const String ModelName      = "RelatedProcess";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = true;
			public const bool HasC_UID         = true;
			public const bool HasC_TStamp      = true;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// mCreatedTime is a mandatory DateTime; the created-by name and id below use the 130
			/// and 20 bounds.
			/// </summary>
			public class mCreatedTime
			{
				public const String Name                   = "mCreatedTime";
				public const String ModelName              = "createdTime";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.DateTime;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@mCreatedTime";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCreatedTime";
			} // End of class

			public class mCreatedByName
			{
				public const String Name                   = "mCreatedByName";
				public const String ModelName              = "createdByName";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 130;
				public const String MSSQLSPArgumentName    = "@mCreatedByName";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCreatedByName";
			} // End of class

			public class mCreatedById
			{
				public const String Name                   = "mCreatedById";
				public const String ModelName              = "createdById";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 20;
				public const String MSSQLSPArgumentName    = "@mCreatedById";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mCreatedById";
			} // End of class

			/// <summary>
			/// NVarChar(255), the third SQL type used for an mType attribute in this file.
			/// </summary>
			public class mType
			{
				public const String Name                   = "mType";
				public const String ModelName              = "type";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.NVarChar;
				public const int MSSQLDBLength             = 255;
				public const String MSSQLSPArgumentName    = "@mType";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_mType";
			} // End of class

			/// <summary>
			/// rRelatedParent and rRelatedChild are mandatory UniqueIdentifier references.
			/// </summary>
			public class rRelatedParent
			{
				public const String Name                   = "rRelatedParent";
				public const String ModelName              = "relatedParent";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rRelatedParent";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rRelatedParent";
			} // End of class

			public class rRelatedChild
			{
				public const String Name                   = "rRelatedChild";
				public const String ModelName              = "relatedChild";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rRelatedChild";
				public const bool IsMandatory              = true;
				public const String MSSQLSPUpdateFlagName  = "@UPD_rRelatedChild";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "ARelatedProcess";
			} // End of class

			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMA_RelatedProcess";
				public const String AccCtrlName = "WF_VBMA_RelatedProcess";
			} // End of class

			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsA_RelatedProcess";
				public const String Update = "WF_SPXBMUpdA_RelatedProcess";
				public const String Delete = "WF_SPXBMDelA_RelatedProcess";
				public const String AccCtrlInsert = "WF_SPBMInsA_RelatedProcess";
				public const String AccCtrlUpdate = "WF_SPBMUpdA_RelatedProcess";
				public const String AccCtrlDelete = "WF_SPBMDelA_RelatedProcess";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the DataItem_producing relation. Unlike the ten other entities, it sets all
		/// five shared-column flags to false and has only r members. Each member carries old and
		/// new parameter names instead of an update flag.
		/// </summary>
		public class RDataItem_producing
		{
			public const String Name           = "RDataItem_producing";
			public const String ModelName      = "DataItem_producing";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = false;
			public const bool HasC_UID         = false;
			public const bool HasC_TStamp      = false;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			/// <summary>
			/// Relation members have nine constants: the six shared-column ones, IsMandatory, and
			/// the old and new parameter names.
			/// </summary>
			public class rUsing
			{
				public const String Name                   = "rUsing";
				public const String ModelName              = "using";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rUsing";
				public const bool IsMandatory              = true;
				public const String MSSQLSPNewArgumentName = "@New_rUsing";
				public const String MSSQLSPOldArgumentName = "@Old_rUsing";
			} // End of class

			public class rProducing
			{
				public const String Name                   = "rProducing";
				public const String ModelName              = "producing";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rProducing";
				public const bool IsMandatory              = true;
				public const String MSSQLSPNewArgumentName = "@New_rProducing";
				public const String MSSQLSPOldArgumentName = "@Old_rProducing";
			} // End of class

			/// <summary>
			/// "RDataItem_producing", equal to the entity Name.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RDataItem_producing";
			} // End of class

			/// <summary>
			/// The R prefix gives "WF_VXBMR_DataItem_producing"; ModelName "DataItem_producing"
			/// already contains an underscore, which stays.
			/// </summary>
			public class MSSQLDBView
			{
				public const String Name = "WF_VXBMR_DataItem_producing";
				public const String AccCtrlName = "WF_VBMR_DataItem_producing";
			} // End of class

			/// <summary>
			/// Same pattern with the R letter: Delete is "WF_SPXBMDel" + "R_DataItem_producing".
			/// </summary>
			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsR_DataItem_producing";
				public const String Update = "WF_SPXBMUpdR_DataItem_producing";
				public const String Delete = "WF_SPXBMDelR_DataItem_producing";
				public const String AccCtrlInsert = "WF_SPBMInsR_DataItem_producing";
				public const String AccCtrlUpdate = "WF_SPBMUpdR_DataItem_producing";
				public const String AccCtrlDelete = "WF_SPBMDelR_DataItem_producing";
			} // End of class
		} // End of class

		/// <summary>
		/// Describes the Activity_child relation, with the same shape as RDataItem_producing.
		/// </summary>
		public class RActivity_child
		{
			public const String Name           = "RActivity_child";
			public const String ModelName      = "Activity_child";
			public const bool IsAbstract       = false;
			public const bool HasC_OID         = false;
			public const bool HasC_UID         = false;
			public const bool HasC_TStamp      = false;
			public const bool HasC_Type        = false;
			public const bool HasC_ACL         = false;

			public class rParent
			{
				public const String Name                   = "rParent";
				public const String ModelName              = "parent";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rParent";
				public const bool IsMandatory              = true;
				public const String MSSQLSPNewArgumentName = "@New_rParent";
				public const String MSSQLSPOldArgumentName = "@Old_rParent";
			} // End of class

			public class rChild
			{
				public const String Name                   = "rChild";
				public const String ModelName              = "child";
				public const String IsReadOnly             = "false";
				public const SqlDbType MSSQLDBType         = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength             = 0;
				public const String MSSQLSPArgumentName    = "@rChild";
				public const bool IsMandatory              = true;
				public const String MSSQLSPNewArgumentName = "@New_rChild";
				public const String MSSQLSPOldArgumentName = "@Old_rChild";
			} // End of class

			public class DSDataTable
			{
				public const string Name = "RActivity_child";
			} // End of class

			public class MSSQLDBView
			{
				/// <summary>
				/// "WF_VXBMR_Activity_child" and "WF_VBMR_Activity_child", built from the R letter
				/// and ModelName.
				/// </summary>
				public const String Name = "WF_VXBMR_Activity_child";
				public const String AccCtrlName = "WF_VBMR_Activity_child";
			} // End of class

			/// <summary>
			/// Six names built from "R_Activity_child", following the same pattern as every other
			/// entity here.
			/// </summary>
			public class MSSQLDBStoredProcedures
			{
				public const String Insert = "WF_SPXBMInsR_Activity_child";
				public const String Update = "WF_SPXBMUpdR_Activity_child";
				public const String Delete = "WF_SPXBMDelR_Activity_child";
				public const String AccCtrlInsert = "WF_SPBMInsR_Activity_child";
				public const String AccCtrlUpdate = "WF_SPBMUpdR_Activity_child";
				public const String AccCtrlDelete = "WF_SPBMDelR_Activity_child";
			} // End of class
		} // End of class
	} // End of class
}
