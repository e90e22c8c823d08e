/*
 * Holds, as compile-time constants in nested classes, the column names, SQL Server types and
 * lengths, stored procedure parameter names, view names and stored procedure names for the
 * security model, so other code can refer to them without repeating literal strings. Each
 * C-prefixed class carries a model name and five presence flags, one nested class per member with
 * that member's column metadata, and three nested classes naming its DSDataTable, its two views
 * and its six stored procedures. Each R-prefixed class has the same layout but holds exactly two
 * r-prefixed UniqueIdentifier members and sets every presence flag false. Five top-level classes
 * describe the common columns C_OID, C_UID, C_TYPE, C_TSTAMP and C_ACL, which the Has flags are
 * named after. No code runs here and no state is shared; because C# copies const values into each
 * assembly that reads them, a changed value reaches callers only after they are recompiled.
 */
using System;
using System.Data ;

namespace GALDALOR.BRIX.Security.Internal {

	/// <summary>
	/// Acts as a container only: every value sits in a public const field of a public nested class
	/// and is read through the type, for example SecurityConstants.CUser.mEMail.MSSQLDBLength gives
	/// 255, without creating any instance. The nested classes are not static, so they can be
	/// instantiated, but none has instance data.
	/// </summary>
	public class SecurityConstants {

		#region Constructor
		/// <summary>
		/// The constructor is public, takes nothing and does nothing; an instance has no fields,
		/// since every value reached through this type is a const of a nested class.
		/// </summary>
		public SecurityConstants() {
		}
		#endregion

		#region C_OID
		/// <summary>
		/// Describes the common column C_OID, typed UniqueIdentifier. Its MSSQLDBLength of 0
		/// follows the rule used throughout the file: UniqueIdentifier, Bit, Int, DateTime and Text
		/// members record 0, and only NVarChar, VarChar and Timestamp members record a non-zero
		/// length.
		/// </summary>
		public class C_OID {
			#region Public Constants
			/// <summary>
			/// In the common column classes Name and ModelName are the same raw column name; in the
			/// member classes further down, ModelName instead drops the leading m or r and
			/// lowercases the next letter.
			/// </summary>
			public const string Name = "C_OID" ;
			public const string ModelName = "C_OID" ;
			/// <summary>
			/// IsReadOnly is a string in every member class of this file, while IsMandatory beside
			/// it is a bool, so code reading it has to compare or parse the text "true" or "false"
			/// rather than use it directly as a condition.
			/// </summary>
			public const string IsReadOnly = "false" ;
			/// <summary>
			/// SqlDbType.UniqueIdentifier maps to the SQL Server uniqueidentifier type, which
			/// ADO.NET exchanges as a System.Guid.
			/// </summary>
			public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier ;
			public const int MSSQLDBLength = 0 ;
			/// <summary>
			/// The argument name is the column Name with a leading @, the form SQL Server parameter
			/// names take. The common column classes define no update flag or Old/New argument
			/// names, which the member classes below add.
			/// </summary>
			public const string MSSQLSPArgumentName = "@C_OID" ;
			#endregion
		}
		#endregion

		#region C_UID
		/// <summary>
		/// C_UID is the only common column stored as text: NVarChar sized at 100. For NVarChar the
		/// ADO.NET size counts characters, not bytes, so 100 means 100 characters whatever their
		/// encoding.
		/// </summary>
		public class C_UID {
			#region Public Constants
			public const string Name = "C_UID" ;
			public const string ModelName = "C_UID" ;
			public const string IsReadOnly = "false" ;
			public const SqlDbType MSSQLDBType = SqlDbType.NVarChar ;
			public const int MSSQLDBLength = 100 ;
			public const string MSSQLSPArgumentName = "@C_UID" ;
			#endregion
		}
		#endregion
		
		#region C_TYPE
		/// <summary>
		/// C_TYPE is NVarChar sized at 80 characters. Every C-prefixed and R-prefixed class below
		/// sets HasC_Type to false, so no class in this file flags this column as present.
		/// </summary>
		public class C_TYPE {
			#region Public Constants
			public const string Name = "C_TYPE" ;
			public const string ModelName = "C_TYPE" ;
			public const string IsReadOnly = "false" ;
			public const SqlDbType MSSQLDBType = SqlDbType.NVarChar ;
			public const int MSSQLDBLength = 80 ;
			public const string MSSQLSPArgumentName = "@C_TYPE" ;
			#endregion
		}
		#endregion
		
		#region C_TSTAMP
		/// <summary>
		/// C_TSTAMP uses SqlDbType.Timestamp, the SQL Server rowversion type: an 8-byte value the
		/// server sets itself on each write to the row. That matches the length of 8, the only
		/// non-zero length among the fixed-size types here, and the IsReadOnly of "true".
		/// </summary>
		public class C_TSTAMP {
			#region Public Constants
			public const string Name = "C_TSTAMP" ;
			public const string ModelName = "C_TSTAMP" ;
			/// <summary>
			/// One of only two places in the file where IsReadOnly is "true"; the other is
			/// CAuditLog.mLogTime.
			/// </summary>
			public const string IsReadOnly = "true" ;
			public const SqlDbType MSSQLDBType = SqlDbType.Timestamp ;
			public const int MSSQLDBLength = 8 ;
			public const string MSSQLSPArgumentName = "@C_TSTAMP" ;
			#endregion
		}
		#endregion
		
		#region C_ACL
		/// <summary>
		/// C_ACL is a UniqueIdentifier, the same SQL type as C_OID. Every class below sets HasC_ACL
		/// to false, so none flags this column as present.
		/// </summary>
		public class C_ACL {
			#region Public Constants
			public const string Name = "C_ACL" ;
			public const string ModelName = "C_ACL" ;
			public const string IsReadOnly = "false" ;
			public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier ;
			public const int MSSQLDBLength = 0 ;
			public const string MSSQLSPArgumentName = "@C_ACL" ;
			#endregion
		}
		#endregion
		
		
		#region CGroup
		/// <summary>
		/// Metadata for the model class "Group": ten members, nine m-prefixed values and the
		/// reference rInOU, followed by its DSDataTable, view and stored procedure names. Name
		/// keeps the C prefix and ModelName drops it, the same relation as in every C-prefixed
		/// class of the file.
		/// </summary>
		public class CGroup {
			#region Public Constants
			public const string      Name = "CGroup" ;
			public const string      ModelName = "Group" ;
			/// <summary>
			/// IsAbstract is false in every C-prefixed and R-prefixed class of this file.
			/// </summary>
			public const bool        IsAbstract = false ;
			/// <summary>
			/// Every C-prefixed class sets HasC_OID, HasC_UID and HasC_TStamp to true and HasC_Type
			/// and HasC_ACL to false; every R-prefixed class sets all five to false. The flag is
			/// spelled HasC_TStamp while the column class is C_TSTAMP, so the casing differs
			/// between the two.
			/// </summary>
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// Group name: mandatory NVarChar of 255 characters. CRole.mName and CService.mName are
			/// limited to 128, so the member classes sharing this name are independent copies and
			/// each one has to be changed on its own.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				/// <summary>
				/// ModelName is derived from Name by dropping the leading m and lowercasing what
				/// follows: mName gives name.
				/// </summary>
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				/// <summary>
				/// The stored procedure argument is "@" plus Name. Renaming the nested class does
				/// not touch this string, so the two can fall out of step unless both are edited.
				/// </summary>
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Description is a mandatory NVarChar of 1024 characters. The same length appears in
			/// every class that has an mDescription: Group, OrgUnit, Role, Service, User,
			/// OrgUnitCategory, DataDomain, DataAccessFilter and Domain.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mDomainAlias
			/// <summary>
			/// ModelName follows the usual rule, mDomainAlias giving domainAlias. At 20 characters
			/// it matches this class's mOuAlias and mAlias; COrgUnit and CUser carry their own
			/// copies with the same values.
			/// </summary>
			public class mDomainAlias {
				#region Public Constants
				public const string      Name = "mDomainAlias" ;
				public const string      ModelName = "domainAlias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mDomainAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDomainAlias" ;				
				#endregion
			}
			#endregion
			
			#region mOuAlias
			/// <summary>
			/// mOuAlias occurs only here and in CUser, each time as a mandatory NVarChar of 20
			/// characters. Its ModelName keeps the lowercase u from the name, giving ouAlias.
			/// </summary>
			public class mOuAlias {
				#region Public Constants
				public const string      Name = "mOuAlias" ;
				public const string      ModelName = "ouAlias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mOuAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mOuAlias" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			/// <summary>
			/// mAlias is a mandatory NVarChar of 20 characters in every class that declares it:
			/// Group, OrgUnit, Role, Service, OrgUnitCategory, DataDomain, DataAccessFilter and
			/// Domain. CUser has no mAlias.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mResponsible
			/// <summary>
			/// mResponsible appears only in CGroup; as stored text its limit of 255 characters is
			/// the same as this class's mName.
			/// </summary>
			public class mResponsible {
				#region Public Constants
				public const string      Name = "mResponsible" ;
				public const string      ModelName = "responsible" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mResponsible" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mResponsible" ;				
				#endregion
			}
			#endregion
			
			#region mAdministrator
			/// <summary>
			/// A Bit column, so its length is recorded as 0 and ADO.NET exchanges its value as a
			/// bool. Like every Bit member in this file it is marked mandatory.
			/// </summary>
			public class mAdministrator {
				#region Public Constants
				public const string      Name = "mAdministrator" ;
				public const string      ModelName = "administrator" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mAdministrator" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAdministrator" ;				
				#endregion
			}
			#endregion
			
			#region mInheritRoles
			/// <summary>
			/// A mandatory Bit with ModelName inheritRoles. CGroupInDomain has the similar-looking
			/// mInheritsAccess, which is a separate set of constants with its own names and update
			/// flag.
			/// </summary>
			public class mInheritRoles {
				#region Public Constants
				public const string      Name = "mInheritRoles" ;
				public const string      ModelName = "inheritRoles" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mInheritRoles" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mInheritRoles" ;				
				#endregion
			}
			#endregion
			
			#region mActive
			/// <summary>
			/// mActive is a mandatory Bit in each class that declares it, namely Group, OrgUnit,
			/// User, DataDomain and DataAccessFilter, and all those copies hold the same values.
			/// </summary>
			public class mActive {
				#region Public Constants
				public const string      Name = "mActive" ;
				public const string      ModelName = "active" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mActive" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mActive" ;				
				#endregion
			}
			#endregion
			
			#region rInOU
			/// <summary>
			/// The r prefix marks a reference member: a UniqueIdentifier, the same SQL type as
			/// C_OID, with length 0. rInOU appears here and in CUser and is mandatory in both; its
			/// ModelName inOU keeps the upper-case OU after lowering the first letter.
			/// </summary>
			public class rInOU {
				#region Public Constants
				public const string      Name = "rInOU" ;
				public const string      ModelName = "inOU" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInOU" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rInOU" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			/// <summary>
			/// DSDataTable.Name equals the enclosing class's Name, "CGroup", not its ModelName
			/// "Group". That holds for every class in the file, and like the other strings here it
			/// does not change if the class is renamed.
			/// </summary>
			public class DSDataTable {
				#region Public Constants
				public const string Name = "CGroup" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			/// <summary>
			/// Two view names for the class: Name is "Security_VXBMC_" plus the ModelName and
			/// AccCtrlName is "Security_VBMC_" plus the ModelName. R-prefixed classes use VXBMR_
			/// and VBMR_, so the letter before the underscore matches the class prefix.
			/// </summary>
			public class MSSQLDBView {
				#region Public Constants
				public const string Name = "Security_VXBMC_Group" ;
				public const string AccCtrlName = "Security_VBMC_Group" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			/// <summary>
			/// Six procedure names built from a fixed scheme: "Security_", then SPXBM for Insert,
			/// Update and Delete or SPBM for the AccCtrl variants, then Ins, Upd or Del, the class
			/// letter C, an underscore and the ModelName. Example: Update for Group is Security_ +
			/// SPXBM + Upd + C_ + Group, giving Security_SPXBMUpdC_Group.
			/// </summary>
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				public const string Insert = "Security_SPXBMInsC_Group" ;
				public const string Update = "Security_SPXBMUpdC_Group" ;
				public const string Delete = "Security_SPXBMDelC_Group" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Group" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Group" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Group" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CDataAccessScheme
		/// <summary>
		/// Metadata for "DataAccessScheme": two Bit settings and five references. It is the only
		/// class in the file with optional r members: rOrgUnit, rGroup and rCategory are not
		/// mandatory, while rDomain and rFilter are.
		/// </summary>
		public class CDataAccessScheme {
			#region Public Constants
			public const string      Name = "CDataAccessScheme" ;
			public const string      ModelName = "DataAccessScheme" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mUseFilters
			/// <summary>
			/// Mandatory Bit setting; as with every Bit member the length stays 0, and ModelName
			/// useFilters is derived by the usual rule.
			/// </summary>
			public class mUseFilters {
				#region Public Constants
				public const string      Name = "mUseFilters" ;
				public const string      ModelName = "useFilters" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mUseFilters" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mUseFilters" ;				
				#endregion
			}
			#endregion
			
			#region mRequired
			/// <summary>
			/// Mandatory Bit with ModelName required; the member is named required while
			/// IsMandatory refers to the member's own metadata, and the two are unrelated
			/// constants.
			/// </summary>
			public class mRequired {
				#region Public Constants
				public const string      Name = "mRequired" ;
				public const string      ModelName = "required" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mRequired" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mRequired" ;				
				#endregion
			}
			#endregion
			
			#region rDomain
			/// <summary>
			/// Mandatory reference with ModelName "domain". COrgUnit.mDomain has the same ModelName
			/// but is an NVarChar of 32, so a ModelName alone does not fix the SQL type across
			/// classes.
			/// </summary>
			public class rDomain {
				#region Public Constants
				public const string      Name = "rDomain" ;
				public const string      ModelName = "domain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rDomain" ;				
				#endregion
			}
			#endregion
			
			#region rOrgUnit
			/// <summary>
			/// IsMandatory is false, which is rare in this file: the only other non-mandatory
			/// members are rGroup and rCategory here, CUser.mExpires and CAuditLog.mGuid2.
			/// </summary>
			public class rOrgUnit {
				#region Public Constants
				public const string      Name = "rOrgUnit" ;
				public const string      ModelName = "orgUnit" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rOrgUnit" ;
				public const bool        IsMandatory = false ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rOrgUnit" ;				
				#endregion
			}
			#endregion
			
			#region rFilter
			public class rFilter {
				#region Public Constants
				public const string      Name = "rFilter" ;
				public const string      ModelName = "filter" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rFilter" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rFilter" ;				
				#endregion
			}
			#endregion
			
			#region rGroup
			/// <summary>
			/// Optional reference to a group. CGroupInDomain.rGroup has the same name and type but
			/// is mandatory, so the two copies differ only in IsMandatory.
			/// </summary>
			public class rGroup {
				#region Public Constants
				public const string      Name = "rGroup" ;
				public const string      ModelName = "group" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rGroup" ;
				public const bool        IsMandatory = false ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rGroup" ;				
				#endregion
			}
			#endregion
			
			#region rCategory
			/// <summary>
			/// Optional UniqueIdentifier reference with ModelName category, the third optional r
			/// member of this class.
			/// </summary>
			public class rCategory {
				#region Public Constants
				public const string      Name = "rCategory" ;
				public const string      ModelName = "category" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rCategory" ;
				public const bool        IsMandatory = false ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rCategory" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CDataAccessScheme"; the string is written out rather
				/// than derived, so a renamed class leaves it unchanged.
				/// </summary>
				public const string Name = "CDataAccessScheme" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// Follows the view scheme: Security_VXBMC_ plus ModelName DataAccessScheme, and
				/// Security_VBMC_ plus the same for AccCtrlName.
				/// </summary>
				public const string Name = "Security_VXBMC_DataAccessScheme" ;
				public const string AccCtrlName = "Security_VBMC_DataAccessScheme" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// Same scheme as CGroup's procedures, with DataAccessScheme in place of Group, for
				/// example Delete is Security_SPXBMDelC_DataAccessScheme.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_DataAccessScheme" ;
				public const string Update = "Security_SPXBMUpdC_DataAccessScheme" ;
				public const string Delete = "Security_SPXBMDelC_DataAccessScheme" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_DataAccessScheme" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_DataAccessScheme" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_DataAccessScheme" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region COrgUnit
		/// <summary>
		/// Metadata for "OrgUnit": thirteen value members and one reference, rInDomain. It is the
		/// only class declaring mCountry, mRegion, mStation and mDomain.
		/// </summary>
		public class COrgUnit {
			#region Public Constants
			public const string      Name = "COrgUnit" ;
			public const string      ModelName = "OrgUnit" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// OrgUnit name: mandatory NVarChar of 255, the same limit as CGroup.mName but a
			/// separate constant.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mDomainAlias
			/// <summary>
			/// Same values as CGroup.mDomainAlias and CUser.mDomainAlias: NVarChar of 20
			/// characters, mandatory.
			/// </summary>
			public class mDomainAlias {
				#region Public Constants
				public const string      Name = "mDomainAlias" ;
				public const string      ModelName = "domainAlias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mDomainAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDomainAlias" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mExternalSource
			/// <summary>
			/// External source text, NVarChar of 1024 characters; CUser.mExternalSource holds the
			/// same values in its own copy.
			/// </summary>
			public class mExternalSource {
				#region Public Constants
				public const string      Name = "mExternalSource" ;
				public const string      ModelName = "externalSource" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mExternalSource" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExternalSource" ;				
				#endregion
			}
			#endregion
			
			#region mExternalId
			/// <summary>
			/// NVarChar of 64 characters; CUser.mExternalId holds the same values, while
			/// mExternalSource beside it allows 1024.
			/// </summary>
			public class mExternalId {
				#region Public Constants
				public const string      Name = "mExternalId" ;
				public const string      ModelName = "externalId" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mExternalId" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExternalId" ;				
				#endregion
			}
			#endregion
			
			#region mCreated
			/// <summary>
			/// SqlDbType.DateTime maps to the SQL Server datetime type, whose range is narrower
			/// than that of .NET DateTime, so DateTime.MinValue cannot be stored in it. The length
			/// is recorded as 0, as for every DateTime member here.
			/// </summary>
			public class mCreated {
				#region Public Constants
				public const string      Name = "mCreated" ;
				public const string      ModelName = "created" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mCreated" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mCreated" ;				
				#endregion
			}
			#endregion
			
			#region mActive
			public class mActive {
				#region Public Constants
				public const string      Name = "mActive" ;
				public const string      ModelName = "active" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mActive" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mActive" ;				
				#endregion
			}
			#endregion
			
			#region mCountry
			/// <summary>
			/// Mandatory NVarChar of 64 characters; mCountry, mRegion and mStation share this
			/// length and occur only in this class.
			/// </summary>
			public class mCountry {
				#region Public Constants
				public const string      Name = "mCountry" ;
				public const string      ModelName = "country" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mCountry" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mCountry" ;				
				#endregion
			}
			#endregion
			
			#region mRegion
			/// <summary>
			/// Mandatory NVarChar of 64 characters with ModelName region.
			/// </summary>
			public class mRegion {
				#region Public Constants
				public const string      Name = "mRegion" ;
				public const string      ModelName = "region" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mRegion" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mRegion" ;				
				#endregion
			}
			#endregion
			
			#region mStation
			/// <summary>
			/// Mandatory NVarChar of 64 characters with ModelName station.
			/// </summary>
			public class mStation {
				#region Public Constants
				public const string      Name = "mStation" ;
				public const string      ModelName = "station" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mStation" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mStation" ;				
				#endregion
			}
			#endregion
			
			#region mDomain
			/// <summary>
			/// A text member, NVarChar of 32 characters, not a reference: its m prefix and type
			/// differ from the r-prefixed UniqueIdentifier members elsewhere whose ModelName is
			/// also "domain".
			/// </summary>
			public class mDomain {
				#region Public Constants
				public const string      Name = "mDomain" ;
				public const string      ModelName = "domain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 32 ;
				public const string      MSSQLSPArgumentName = "@mDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDomain" ;				
				#endregion
			}
			#endregion
			
			#region mVisibility
			/// <summary>
			/// SqlDbType.Int is a 32-bit signed integer, recorded with length 0. CUser.mVisibility
			/// has the same constants.
			/// </summary>
			public class mVisibility {
				#region Public Constants
				public const string      Name = "mVisibility" ;
				public const string      ModelName = "visibility" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mVisibility" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mVisibility" ;				
				#endregion
			}
			#endregion
			
			#region rInDomain
			/// <summary>
			/// Mandatory UniqueIdentifier reference with ModelName inDomain; CGroupInDomain has an
			/// rInDomain with identical values.
			/// </summary>
			public class rInDomain {
				#region Public Constants
				public const string      Name = "rInDomain" ;
				public const string      ModelName = "inDomain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rInDomain" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "COrgUnit".
				/// </summary>
				public const string Name = "COrgUnit" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// Security_VXBMC_ and Security_VBMC_ each followed by ModelName OrgUnit.
				/// </summary>
				public const string Name = "Security_VXBMC_OrgUnit" ;
				public const string AccCtrlName = "Security_VBMC_OrgUnit" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for OrgUnit, built by the same scheme as for Group.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_OrgUnit" ;
				public const string Update = "Security_SPXBMUpdC_OrgUnit" ;
				public const string Delete = "Security_SPXBMDelC_OrgUnit" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_OrgUnit" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_OrgUnit" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_OrgUnit" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CRole
		/// <summary>
		/// Metadata for "Role": four value members and no references. Role links to groups,
		/// organisational units, categories, access schemes and domains are described by R-prefixed
		/// classes further down, not here.
		/// </summary>
		public class CRole {
			#region Public Constants
			public const string      Name = "CRole" ;
			public const string      ModelName = "Role" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// Role name is limited to 128 characters, half the 255 of CGroup.mName; CService.mName
			/// uses 128 as well.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 128 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters, like every mAlias in the file.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mSystem
			/// <summary>
			/// Mandatory Bit with ModelName system; CService, CUser and CDomain each declare an
			/// identical mSystem.
			/// </summary>
			public class mSystem {
				#region Public Constants
				public const string      Name = "mSystem" ;
				public const string      ModelName = "system" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mSystem" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSystem" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CRole".
				/// </summary>
				public const string Name = "CRole" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role in the Security_VXBMC_ and Security_VBMC_ forms.
				/// </summary>
				public const string Name = "Security_VXBMC_Role" ;
				public const string AccCtrlName = "Security_VBMC_Role" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role; Insert is Security_SPXBMInsC_Role and
				/// AccCtrlInsert drops the X, giving Security_SPBMInsC_Role.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_Role" ;
				public const string Update = "Security_SPXBMUpdC_Role" ;
				public const string Delete = "Security_SPXBMDelC_Role" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Role" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Role" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Role" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CService
		/// <summary>
		/// Metadata for "Service": five value members, no references. Its link to roles is
		/// described by RService_hasRole.
		/// </summary>
		public class CService {
			#region Public Constants
			public const string      Name = "CService" ;
			public const string      ModelName = "Service" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// Service name, 128 characters, the same limit as CRole.mName.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 128 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters, the same as every other mAlias.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mSystem
			/// <summary>
			/// Identical to CRole.mSystem: a mandatory Bit.
			/// </summary>
			public class mSystem {
				#region Public Constants
				public const string      Name = "mSystem" ;
				public const string      ModelName = "system" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mSystem" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSystem" ;				
				#endregion
			}
			#endregion
			
			#region mApplication
			/// <summary>
			/// Application text of up to 255 characters. CAuditLog.mApplication has the same Name
			/// and ModelName but only 200, so a value that fits here can be too long there.
			/// </summary>
			public class mApplication {
				#region Public Constants
				public const string      Name = "mApplication" ;
				public const string      ModelName = "application" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mApplication" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mApplication" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CService".
				/// </summary>
				public const string Name = "CService" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Service.
				/// </summary>
				public const string Name = "Security_VXBMC_Service" ;
				public const string AccCtrlName = "Security_VBMC_Service" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Service, by the same scheme as the other C-prefixed
				/// classes.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_Service" ;
				public const string Update = "Security_SPXBMUpdC_Service" ;
				public const string Delete = "Security_SPXBMDelC_Service" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Service" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Service" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Service" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CUser
		/// <summary>
		/// Metadata for "User", the largest class in the file: twenty-three value members plus the
		/// reference rInOU. Text, Bit, DateTime and Int members are mixed, and only mExpires is
		/// optional.
		/// </summary>
		public class CUser {
			#region Public Constants
			public const string      Name = "CUser" ;
			public const string      ModelName = "User" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mFirstName
			/// <summary>
			/// Mandatory NVarChar of 64 characters; mLastName has the same limit.
			/// </summary>
			public class mFirstName {
				#region Public Constants
				public const string      Name = "mFirstName" ;
				public const string      ModelName = "firstName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mFirstName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mFirstName" ;				
				#endregion
			}
			#endregion
			
			#region mLastName
			/// <summary>
			/// Mandatory NVarChar of 64 characters with ModelName lastName.
			/// </summary>
			public class mLastName {
				#region Public Constants
				public const string      Name = "mLastName" ;
				public const string      ModelName = "lastName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mLastName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mLastName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Mandatory description of up to 1024 characters, as in the other classes.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mDomainAlias
			/// <summary>
			/// Same values as in CGroup and COrgUnit: 20 characters, mandatory.
			/// </summary>
			public class mDomainAlias {
				#region Public Constants
				public const string      Name = "mDomainAlias" ;
				public const string      ModelName = "domainAlias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mDomainAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDomainAlias" ;				
				#endregion
			}
			#endregion
			
			#region mOuAlias
			/// <summary>
			/// Same values as CGroup.mOuAlias: 20 characters, mandatory.
			/// </summary>
			public class mOuAlias {
				#region Public Constants
				public const string      Name = "mOuAlias" ;
				public const string      ModelName = "ouAlias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mOuAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mOuAlias" ;				
				#endregion
			}
			#endregion
			
			#region mSignature
			/// <summary>
			/// Mandatory NVarChar of 20 characters, the same limit as the alias members; it appears
			/// only in this class.
			/// </summary>
			public class mSignature {
				#region Public Constants
				public const string      Name = "mSignature" ;
				public const string      ModelName = "signature" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mSignature" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSignature" ;				
				#endregion
			}
			#endregion
			
			#region mPassword
			/// <summary>
			/// Mandatory NVarChar of 255 characters. CPassword.mPassword has the same Name,
			/// ModelName and values but belongs to a different class and table.
			/// </summary>
			public class mPassword {
				#region Public Constants
				public const string      Name = "mPassword" ;
				public const string      ModelName = "password" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mPassword" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPassword" ;				
				#endregion
			}
			#endregion
			
			#region mExternalSource
			/// <summary>
			/// Same values as COrgUnit.mExternalSource: NVarChar of 1024 characters.
			/// </summary>
			public class mExternalSource {
				#region Public Constants
				public const string      Name = "mExternalSource" ;
				public const string      ModelName = "externalSource" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mExternalSource" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExternalSource" ;				
				#endregion
			}
			#endregion
			
			#region mExternalId
			/// <summary>
			/// Same values as COrgUnit.mExternalId: NVarChar of 64 characters.
			/// </summary>
			public class mExternalId {
				#region Public Constants
				public const string      Name = "mExternalId" ;
				public const string      ModelName = "externalId" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 64 ;
				public const string      MSSQLSPArgumentName = "@mExternalId" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExternalId" ;				
				#endregion
			}
			#endregion
			
			#region mEMail
			/// <summary>
			/// Mandatory NVarChar of 255 characters. ModelName eMail comes from mEMail by dropping
			/// the m and lowercasing only the first remaining letter, so the M stays upper case.
			/// </summary>
			public class mEMail {
				#region Public Constants
				public const string      Name = "mEMail" ;
				public const string      ModelName = "eMail" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mEMail" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mEMail" ;				
				#endregion
			}
			#endregion
			
			#region mActive
			/// <summary>
			/// Mandatory Bit with the same constants as the other mActive copies.
			/// </summary>
			public class mActive {
				#region Public Constants
				public const string      Name = "mActive" ;
				public const string      ModelName = "active" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mActive" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mActive" ;				
				#endregion
			}
			#endregion
			
			#region mSystem
			/// <summary>
			/// Mandatory Bit identical to the mSystem members of CRole, CService and CDomain.
			/// </summary>
			public class mSystem {
				#region Public Constants
				public const string      Name = "mSystem" ;
				public const string      ModelName = "system" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mSystem" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSystem" ;				
				#endregion
			}
			#endregion
			
			#region mIsLockedOut
			/// <summary>
			/// Mandatory Bit with ModelName isLockedOut; like the other Bit members its length is
			/// 0.
			/// </summary>
			public class mIsLockedOut {
				#region Public Constants
				public const string      Name = "mIsLockedOut" ;
				public const string      ModelName = "isLockedOut" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mIsLockedOut" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mIsLockedOut" ;				
				#endregion
			}
			#endregion
			
			#region mCreated
			/// <summary>
			/// DateTime, length 0, mandatory; the same values as COrgUnit.mCreated and
			/// CSession.mCreated.
			/// </summary>
			public class mCreated {
				#region Public Constants
				public const string      Name = "mCreated" ;
				public const string      ModelName = "created" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mCreated" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mCreated" ;				
				#endregion
			}
			#endregion
			
			#region mLastLoginDate
			/// <summary>
			/// A mandatory DateTime; like the other DateTime members it is subject to the datetime
			/// range of SQL Server.
			/// </summary>
			public class mLastLoginDate {
				#region Public Constants
				public const string      Name = "mLastLoginDate" ;
				public const string      ModelName = "lastLoginDate" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mLastLoginDate" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mLastLoginDate" ;				
				#endregion
			}
			#endregion
			
			#region mLastPasswordChangeDate
			/// <summary>
			/// Mandatory DateTime with ModelName lastPasswordChangeDate.
			/// </summary>
			public class mLastPasswordChangeDate {
				#region Public Constants
				public const string      Name = "mLastPasswordChangeDate" ;
				public const string      ModelName = "lastPasswordChangeDate" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mLastPasswordChangeDate" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mLastPasswordChangeDate" ;				
				#endregion
			}
			#endregion
			
			#region mPasswordExpires
			public class mPasswordExpires {
				#region Public Constants
				public const string      Name = "mPasswordExpires" ;
				public const string      ModelName = "passwordExpires" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mPasswordExpires" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPasswordExpires" ;				
				#endregion
			}
			#endregion
			
			#region mMustChangePassword
			/// <summary>
			/// Mandatory Bit with ModelName mustChangePassword.
			/// </summary>
			public class mMustChangePassword {
				#region Public Constants
				public const string      Name = "mMustChangePassword" ;
				public const string      ModelName = "mustChangePassword" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mMustChangePassword" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mMustChangePassword" ;				
				#endregion
			}
			#endregion
			
			#region mPasswordNeverExpires
			/// <summary>
			/// Mandatory Bit; compare mPasswordExpires, which is a DateTime.
			/// </summary>
			public class mPasswordNeverExpires {
				#region Public Constants
				public const string      Name = "mPasswordNeverExpires" ;
				public const string      ModelName = "passwordNeverExpires" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mPasswordNeverExpires" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPasswordNeverExpires" ;				
				#endregion
			}
			#endregion
			
			#region mVisibility
			/// <summary>
			/// Int, length 0, mandatory; identical to COrgUnit.mVisibility.
			/// </summary>
			public class mVisibility {
				#region Public Constants
				public const string      Name = "mVisibility" ;
				public const string      ModelName = "visibility" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mVisibility" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mVisibility" ;				
				#endregion
			}
			#endregion
			
			#region mPasswordQuestion
			/// <summary>
			/// Mandatory NVarChar of 255 characters; mPasswordAnswer has the same type and limit.
			/// </summary>
			public class mPasswordQuestion {
				#region Public Constants
				public const string      Name = "mPasswordQuestion" ;
				public const string      ModelName = "passwordQuestion" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mPasswordQuestion" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPasswordQuestion" ;				
				#endregion
			}
			#endregion
			
			#region mPasswordAnswer
			/// <summary>
			/// Mandatory NVarChar of 255 characters with ModelName passwordAnswer.
			/// </summary>
			public class mPasswordAnswer {
				#region Public Constants
				public const string      Name = "mPasswordAnswer" ;
				public const string      ModelName = "passwordAnswer" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mPasswordAnswer" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPasswordAnswer" ;				
				#endregion
			}
			#endregion
			
			#region mExpires
			/// <summary>
			/// The only optional value member of CUser. CSession.mExpires has the same Name, type
			/// and ModelName but is mandatory there, so the two copies differ only in IsMandatory.
			/// </summary>
			public class mExpires {
				#region Public Constants
				public const string      Name = "mExpires" ;
				public const string      ModelName = "expires" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mExpires" ;
				public const bool        IsMandatory = false ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExpires" ;				
				#endregion
			}
			#endregion
			
			#region rInOU
			/// <summary>
			/// Same values as CGroup.rInOU: a mandatory UniqueIdentifier reference.
			/// </summary>
			public class rInOU {
				#region Public Constants
				public const string      Name = "rInOU" ;
				public const string      ModelName = "inOU" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInOU" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rInOU" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CUser".
				/// </summary>
				public const string Name = "CUser" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName User.
				/// </summary>
				public const string Name = "Security_VXBMC_User" ;
				public const string AccCtrlName = "Security_VBMC_User" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for User, built by the same scheme as for the other
				/// C-prefixed classes.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_User" ;
				public const string Update = "Security_SPXBMUpdC_User" ;
				public const string Delete = "Security_SPXBMDelC_User" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_User" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_User" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_User" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CSession
		/// <summary>
		/// Metadata for "Session": five value members and no r-prefixed references. The user it
		/// relates to is held in mUserId as text rather than as a UniqueIdentifier reference.
		/// </summary>
		public class CSession {
			#region Public Constants
			public const string      Name = "CSession" ;
			public const string      ModelName = "Session" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mUserId
			/// <summary>
			/// mUserId is an NVarChar of 255 characters, not a UniqueIdentifier, so it is compared
			/// as text; its m prefix marks it as a value member rather than a reference.
			/// </summary>
			public class mUserId {
				#region Public Constants
				public const string      Name = "mUserId" ;
				public const string      ModelName = "userId" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mUserId" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mUserId" ;				
				#endregion
			}
			#endregion
			
			#region mProvider
			/// <summary>
			/// Int, length 0, mandatory; no other class in the file declares mProvider.
			/// </summary>
			public class mProvider {
				#region Public Constants
				public const string      Name = "mProvider" ;
				public const string      ModelName = "provider" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mProvider" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mProvider" ;				
				#endregion
			}
			#endregion
			
			#region mProviderUserId
			/// <summary>
			/// Mandatory NVarChar limited to 36 characters, the shortest text length among the
			/// Session members.
			/// </summary>
			public class mProviderUserId {
				#region Public Constants
				public const string      Name = "mProviderUserId" ;
				public const string      ModelName = "providerUserId" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 36 ;
				public const string      MSSQLSPArgumentName = "@mProviderUserId" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mProviderUserId" ;				
				#endregion
			}
			#endregion
			
			#region mCreated
			/// <summary>
			/// Mandatory DateTime with the same values as the other mCreated copies.
			/// </summary>
			public class mCreated {
				#region Public Constants
				public const string      Name = "mCreated" ;
				public const string      ModelName = "created" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mCreated" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mCreated" ;				
				#endregion
			}
			#endregion
			
			#region mExpires
			/// <summary>
			/// Mandatory here, unlike CUser.mExpires, which has the same Name and type but is
			/// optional.
			/// </summary>
			public class mExpires {
				#region Public Constants
				public const string      Name = "mExpires" ;
				public const string      ModelName = "expires" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mExpires" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExpires" ;				
				#endregion
			}
			#endregion
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CSession".
				/// </summary>
				public const string Name = "CSession" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Session.
				/// </summary>
				public const string Name = "Security_VXBMC_Session" ;
				public const string AccCtrlName = "Security_VBMC_Session" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Session.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_Session" ;
				public const string Update = "Security_SPXBMUpdC_Session" ;
				public const string Delete = "Security_SPXBMDelC_Session" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Session" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Session" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Session" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CAuditLog
		/// <summary>
		/// Metadata for "AuditLog": eight value members and no references. Two of them, mGuid1 and
		/// mGuid2, are UniqueIdentifier values with the m prefix rather than r-prefixed references.
		/// </summary>
		public class CAuditLog {
			#region Public Constants
			public const string      Name = "CAuditLog" ;
			public const string      ModelName = "AuditLog" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mLogTime
			/// <summary>
			/// The only value member in the file with IsReadOnly "true", beside the common C_TSTAMP
			/// column; it is still mandatory and still has an update flag name.
			/// </summary>
			public class mLogTime {
				#region Public Constants
				public const string      Name = "mLogTime" ;
				public const string      ModelName = "logTime" ;
				public const string      IsReadOnly = "true" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mLogTime" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mLogTime" ;				
				#endregion
			}
			#endregion
			
			#region mOperation
			/// <summary>
			/// Int, length 0, mandatory; the shown code does not define which values are allowed.
			/// </summary>
			public class mOperation {
				#region Public Constants
				public const string      Name = "mOperation" ;
				public const string      ModelName = "operation" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mOperation" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mOperation" ;				
				#endregion
			}
			#endregion
			
			#region mAuditedObject
			/// <summary>
			/// Int, length 0, mandatory, with ModelName auditedObject; another Int beside
			/// mOperation.
			/// </summary>
			public class mAuditedObject {
				#region Public Constants
				public const string      Name = "mAuditedObject" ;
				public const string      ModelName = "auditedObject" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mAuditedObject" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAuditedObject" ;				
				#endregion
			}
			#endregion
			
			#region mObjectName
			/// <summary>
			/// Mandatory NVarChar of 260 characters, the only member in the file with this length.
			/// </summary>
			public class mObjectName {
				#region Public Constants
				public const string      Name = "mObjectName" ;
				public const string      ModelName = "objectName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 260 ;
				public const string      MSSQLSPArgumentName = "@mObjectName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mObjectName" ;				
				#endregion
			}
			#endregion
			
			#region mGuid1
			/// <summary>
			/// A mandatory UniqueIdentifier stored as a value member; ModelName guid1 follows the
			/// usual rule.
			/// </summary>
			public class mGuid1 {
				#region Public Constants
				public const string      Name = "mGuid1" ;
				public const string      ModelName = "guid1" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mGuid1" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mGuid1" ;				
				#endregion
			}
			#endregion
			
			#region mGuid2
			/// <summary>
			/// The same as mGuid1 except that IsMandatory is false.
			/// </summary>
			public class mGuid2 {
				#region Public Constants
				public const string      Name = "mGuid2" ;
				public const string      ModelName = "guid2" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mGuid2" ;
				public const bool        IsMandatory = false ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mGuid2" ;				
				#endregion
			}
			#endregion
			
			#region mValue
			/// <summary>
			/// NVarChar of 4000 characters, the largest fixed length SQL Server accepts for
			/// nvarchar before nvarchar(max), and the largest length recorded in this file.
			/// </summary>
			public class mValue {
				#region Public Constants
				public const string      Name = "mValue" ;
				public const string      ModelName = "value" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 4000 ;
				public const string      MSSQLSPArgumentName = "@mValue" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mValue" ;				
				#endregion
			}
			#endregion
			
			#region mApplication
			/// <summary>
			/// Application text of up to 200 characters, shorter than the 255 of
			/// CService.mApplication.
			/// </summary>
			public class mApplication {
				#region Public Constants
				public const string      Name = "mApplication" ;
				public const string      ModelName = "application" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 200 ;
				public const string      MSSQLSPArgumentName = "@mApplication" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mApplication" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CAuditLog".
				/// </summary>
				public const string Name = "CAuditLog" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName AuditLog.
				/// </summary>
				public const string Name = "Security_VXBMC_AuditLog" ;
				public const string AccCtrlName = "Security_VBMC_AuditLog" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for AuditLog, including Update and Delete, built by the
				/// same scheme as for the other classes.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_AuditLog" ;
				public const string Update = "Security_SPXBMUpdC_AuditLog" ;
				public const string Delete = "Security_SPXBMDelC_AuditLog" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_AuditLog" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_AuditLog" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_AuditLog" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region COrgUnitCategory
		/// <summary>
		/// Metadata for "OrgUnitCategory": three mandatory text members. Its link to organisational
		/// units is described by ROrgUnitCategory_assignedToOU.
		/// </summary>
		public class COrgUnitCategory {
			#region Public Constants
			public const string      Name = "COrgUnitCategory" ;
			public const string      ModelName = "OrgUnitCategory" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// Mandatory NVarChar of 255 characters, the same limit as CGroup.mName.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Mandatory description of up to 1024 characters.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters, matching every other mAlias.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "COrgUnitCategory".
				/// </summary>
				public const string Name = "COrgUnitCategory" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName OrgUnitCategory.
				/// </summary>
				public const string Name = "Security_VXBMC_OrgUnitCategory" ;
				public const string AccCtrlName = "Security_VBMC_OrgUnitCategory" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for OrgUnitCategory.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_OrgUnitCategory" ;
				public const string Update = "Security_SPXBMUpdC_OrgUnitCategory" ;
				public const string Delete = "Security_SPXBMDelC_OrgUnitCategory" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_OrgUnitCategory" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_OrgUnitCategory" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_OrgUnitCategory" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CDataDomain
		/// <summary>
		/// Metadata for "DataDomain": six value members, declared with mAlias first rather than
		/// mName first as in most other classes. Its link to categories is described by
		/// RDataDomain_categories.
		/// </summary>
		public class CDataDomain {
			#region Public Constants
			public const string      Name = "CDataDomain" ;
			public const string      ModelName = "DataDomain" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters; the member order here has no effect on these
			/// constants, which are reached by name.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mName
			/// <summary>
			/// Mandatory NVarChar of 255 characters.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Mandatory NVarChar of 1024 characters.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mConceptName
			/// <summary>
			/// Mandatory NVarChar of 255 characters; CDataItem.mConceptName holds the same values.
			/// </summary>
			public class mConceptName {
				#region Public Constants
				public const string      Name = "mConceptName" ;
				public const string      ModelName = "conceptName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mConceptName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mConceptName" ;				
				#endregion
			}
			#endregion
			
			#region mConceptLocation
			/// <summary>
			/// Mandatory NVarChar of 1024 characters, four times the length of mConceptName.
			/// </summary>
			public class mConceptLocation {
				#region Public Constants
				public const string      Name = "mConceptLocation" ;
				public const string      ModelName = "conceptLocation" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mConceptLocation" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mConceptLocation" ;				
				#endregion
			}
			#endregion
			
			#region mActive
			/// <summary>
			/// Mandatory Bit identical to the other mActive copies.
			/// </summary>
			public class mActive {
				#region Public Constants
				public const string      Name = "mActive" ;
				public const string      ModelName = "active" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mActive" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mActive" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CDataDomain".
				/// </summary>
				public const string Name = "CDataDomain" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName DataDomain.
				/// </summary>
				public const string Name = "Security_VXBMC_DataDomain" ;
				public const string AccCtrlName = "Security_VBMC_DataDomain" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for DataDomain.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_DataDomain" ;
				public const string Update = "Security_SPXBMUpdC_DataDomain" ;
				public const string Delete = "Security_SPXBMDelC_DataDomain" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_DataDomain" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_DataDomain" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_DataDomain" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CDataAccessFilter
		/// <summary>
		/// Metadata for "DataAccessFilter": nine value members and the reference rDomain. It holds
		/// the only two members in the file typed SqlDbType.Text.
		/// </summary>
		public class CDataAccessFilter {
			#region Public Constants
			public const string      Name = "CDataAccessFilter" ;
			public const string      ModelName = "DataAccessFilter" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mName
			/// <summary>
			/// Mandatory NVarChar of 255 characters.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mFilterType
			/// <summary>
			/// Int, length 0, mandatory, with ModelName filterType.
			/// </summary>
			public class mFilterType {
				#region Public Constants
				public const string      Name = "mFilterType" ;
				public const string      ModelName = "filterType" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Int ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mFilterType" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mFilterType" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Mandatory NVarChar of 1024 characters.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mSqlFunctionName
			/// <summary>
			/// Mandatory NVarChar of 255 characters; mFunctionName has the same limit.
			/// </summary>
			public class mSqlFunctionName {
				#region Public Constants
				public const string      Name = "mSqlFunctionName" ;
				public const string      ModelName = "sqlFunctionName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mSqlFunctionName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSqlFunctionName" ;				
				#endregion
			}
			#endregion
			
			#region mFunctionName
			/// <summary>
			/// Mandatory NVarChar of 255 characters with ModelName functionName.
			/// </summary>
			public class mFunctionName {
				#region Public Constants
				public const string      Name = "mFunctionName" ;
				public const string      ModelName = "functionName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mFunctionName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mFunctionName" ;				
				#endregion
			}
			#endregion
			
			#region mSqlFunctionBody
			/// <summary>
			/// SqlDbType.Text is the older SQL Server text type for non-Unicode strings without a
			/// declared size. Its length is recorded as 0, as for the fixed-size types, so 0 here
			/// does not mean that the value must be empty.
			/// </summary>
			public class mSqlFunctionBody {
				#region Public Constants
				public const string      Name = "mSqlFunctionBody" ;
				public const string      ModelName = "sqlFunctionBody" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Text ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mSqlFunctionBody" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSqlFunctionBody" ;				
				#endregion
			}
			#endregion
			
			#region mFunctionBody
			/// <summary>
			/// Same type and values as mSqlFunctionBody: Text with length 0, mandatory.
			/// </summary>
			public class mFunctionBody {
				#region Public Constants
				public const string      Name = "mFunctionBody" ;
				public const string      ModelName = "functionBody" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Text ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mFunctionBody" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mFunctionBody" ;				
				#endregion
			}
			#endregion
			
			#region mActive
			/// <summary>
			/// Mandatory Bit identical to the other mActive copies.
			/// </summary>
			public class mActive {
				#region Public Constants
				public const string      Name = "mActive" ;
				public const string      ModelName = "active" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mActive" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mActive" ;				
				#endregion
			}
			#endregion
			
			#region rDomain
			/// <summary>
			/// Mandatory UniqueIdentifier reference, with the same values as
			/// CDataAccessScheme.rDomain and CDataItem.rDomain.
			/// </summary>
			public class rDomain {
				#region Public Constants
				public const string      Name = "rDomain" ;
				public const string      ModelName = "domain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rDomain" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CDataAccessFilter".
				/// </summary>
				public const string Name = "CDataAccessFilter" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName DataAccessFilter.
				/// </summary>
				public const string Name = "Security_VXBMC_DataAccessFilter" ;
				public const string AccCtrlName = "Security_VBMC_DataAccessFilter" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for DataAccessFilter.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_DataAccessFilter" ;
				public const string Update = "Security_SPXBMUpdC_DataAccessFilter" ;
				public const string Delete = "Security_SPXBMDelC_DataAccessFilter" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_DataAccessFilter" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_DataAccessFilter" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_DataAccessFilter" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CDataItem
		/// <summary>
		/// Metadata for "DataItem": two value members and the reference rDomain. Its link to access
		/// schemes is described by RDataAccessScheme_items.
		/// </summary>
		public class CDataItem {
			#region Public Constants
			public const string      Name = "CDataItem" ;
			public const string      ModelName = "DataItem" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mConceptId
			/// <summary>
			/// The only VarChar member in the file, a non-Unicode type, whereas mConceptName beside
			/// it is NVarChar; both allow 255.
			/// </summary>
			public class mConceptId {
				#region Public Constants
				public const string      Name = "mConceptId" ;
				public const string      ModelName = "conceptId" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.VarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mConceptId" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mConceptId" ;				
				#endregion
			}
			#endregion
			
			#region mConceptName
			/// <summary>
			/// Mandatory NVarChar of 255 characters, the same as CDataDomain.mConceptName.
			/// </summary>
			public class mConceptName {
				#region Public Constants
				public const string      Name = "mConceptName" ;
				public const string      ModelName = "conceptName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mConceptName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mConceptName" ;				
				#endregion
			}
			#endregion
			
			#region rDomain
			/// <summary>
			/// Mandatory UniqueIdentifier reference with ModelName domain.
			/// </summary>
			public class rDomain {
				#region Public Constants
				public const string      Name = "rDomain" ;
				public const string      ModelName = "domain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rDomain" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CDataItem".
				/// </summary>
				public const string Name = "CDataItem" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName DataItem.
				/// </summary>
				public const string Name = "Security_VXBMC_DataItem" ;
				public const string AccCtrlName = "Security_VBMC_DataItem" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for DataItem.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_DataItem" ;
				public const string Update = "Security_SPXBMUpdC_DataItem" ;
				public const string Delete = "Security_SPXBMDelC_DataItem" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_DataItem" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_DataItem" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_DataItem" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CPassword
		/// <summary>
		/// Metadata for "Password": a password text, an expiry date and a mandatory reference to a
		/// user.
		/// </summary>
		public class CPassword {
			#region Public Constants
			public const string      Name = "CPassword" ;
			public const string      ModelName = "Password" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mPassword
			/// <summary>
			/// Mandatory NVarChar of 255 characters, the same as CUser.mPassword.
			/// </summary>
			public class mPassword {
				#region Public Constants
				public const string      Name = "mPassword" ;
				public const string      ModelName = "password" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mPassword" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mPassword" ;				
				#endregion
			}
			#endregion
			
			#region mExpiryDate
			/// <summary>
			/// Mandatory DateTime, so it falls under the SQL Server datetime range.
			/// </summary>
			public class mExpiryDate {
				#region Public Constants
				public const string      Name = "mExpiryDate" ;
				public const string      ModelName = "expiryDate" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.DateTime ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mExpiryDate" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mExpiryDate" ;				
				#endregion
			}
			#endregion
			
			#region rUser
			/// <summary>
			/// Mandatory UniqueIdentifier reference with ModelName user.
			/// </summary>
			public class rUser {
				#region Public Constants
				public const string      Name = "rUser" ;
				public const string      ModelName = "user" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rUser" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rUser" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CPassword".
				/// </summary>
				public const string Name = "CPassword" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Password.
				/// </summary>
				public const string Name = "Security_VXBMC_Password" ;
				public const string AccCtrlName = "Security_VBMC_Password" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Password.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_Password" ;
				public const string Update = "Security_SPXBMUpdC_Password" ;
				public const string Delete = "Security_SPXBMDelC_Password" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Password" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Password" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Password" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CGroupInDomain
		/// <summary>
		/// Metadata for "GroupInDomain": one Bit and two mandatory references. Unlike the
		/// R-prefixed classes, it is a C-prefixed class, so it has C_OID, C_UID and C_TStamp flags
		/// set and update flag names on its members.
		/// </summary>
		public class CGroupInDomain {
			#region Public Constants
			public const string      Name = "CGroupInDomain" ;
			public const string      ModelName = "GroupInDomain" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mInheritsAccess
			/// <summary>
			/// Mandatory Bit with ModelName inheritsAccess.
			/// </summary>
			public class mInheritsAccess {
				#region Public Constants
				public const string      Name = "mInheritsAccess" ;
				public const string      ModelName = "inheritsAccess" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mInheritsAccess" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mInheritsAccess" ;				
				#endregion
			}
			#endregion
			
			#region rInDomain
			/// <summary>
			/// Same values as COrgUnit.rInDomain.
			/// </summary>
			public class rInDomain {
				#region Public Constants
				public const string      Name = "rInDomain" ;
				public const string      ModelName = "inDomain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rInDomain" ;				
				#endregion
			}
			#endregion
			
			#region rGroup
			/// <summary>
			/// Mandatory here, while CDataAccessScheme.rGroup, with the same type and ModelName, is
			/// optional.
			/// </summary>
			public class rGroup {
				#region Public Constants
				public const string      Name = "rGroup" ;
				public const string      ModelName = "group" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rGroup" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_rGroup" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CGroupInDomain".
				/// </summary>
				public const string Name = "CGroupInDomain" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName GroupInDomain.
				/// </summary>
				public const string Name = "Security_VXBMC_GroupInDomain" ;
				public const string AccCtrlName = "Security_VBMC_GroupInDomain" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for GroupInDomain.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_GroupInDomain" ;
				public const string Update = "Security_SPXBMUpdC_GroupInDomain" ;
				public const string Delete = "Security_SPXBMDelC_GroupInDomain" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_GroupInDomain" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_GroupInDomain" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_GroupInDomain" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region CDomain
		/// <summary>
		/// Metadata for "Domain": five value members and no references.
		/// </summary>
		public class CDomain {
			#region Public Constants
			public const string      Name = "CDomain" ;
			public const string      ModelName = "Domain" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = true ;
			public const bool        HasC_UID = true ;
			public const bool        HasC_TStamp = true ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region mName
			/// <summary>
			/// Mandatory NVarChar of 255 characters.
			/// </summary>
			public class mName {
				#region Public Constants
				public const string      Name = "mName" ;
				public const string      ModelName = "name" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 255 ;
				public const string      MSSQLSPArgumentName = "@mName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mName" ;				
				#endregion
			}
			#endregion
			
			#region mAlias
			/// <summary>
			/// Mandatory NVarChar of 20 characters.
			/// </summary>
			public class mAlias {
				#region Public Constants
				public const string      Name = "mAlias" ;
				public const string      ModelName = "alias" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mAlias" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mAlias" ;				
				#endregion
			}
			#endregion
			
			#region mDescription
			/// <summary>
			/// Mandatory NVarChar of 1024 characters.
			/// </summary>
			public class mDescription {
				#region Public Constants
				public const string      Name = "mDescription" ;
				public const string      ModelName = "description" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 1024 ;
				public const string      MSSQLSPArgumentName = "@mDescription" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mDescription" ;				
				#endregion
			}
			#endregion
			
			#region mWindowsName
			/// <summary>
			/// Mandatory NVarChar of 20 characters, the same limit as mAlias; it appears only in
			/// this class.
			/// </summary>
			public class mWindowsName {
				#region Public Constants
				public const string      Name = "mWindowsName" ;
				public const string      ModelName = "windowsName" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.NVarChar ;
				public const int         MSSQLDBLength = 20 ;
				public const string      MSSQLSPArgumentName = "@mWindowsName" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mWindowsName" ;				
				#endregion
			}
			#endregion
			
			#region mSystem
			/// <summary>
			/// Mandatory Bit identical to the other mSystem copies.
			/// </summary>
			public class mSystem {
				#region Public Constants
				public const string      Name = "mSystem" ;
				public const string      ModelName = "system" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.Bit ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@mSystem" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPUpdateFlagName = "@UPD_mSystem" ;				
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "CDomain".
				/// </summary>
				public const string Name = "CDomain" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Domain.
				/// </summary>
				public const string Name = "Security_VXBMC_Domain" ;
				public const string AccCtrlName = "Security_VBMC_Domain" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Domain, the last C-prefixed class in the file.
				/// </summary>
				public const string Insert = "Security_SPXBMInsC_Domain" ;
				public const string Update = "Security_SPXBMUpdC_Domain" ;
				public const string Delete = "Security_SPXBMDelC_Domain" ;
				public const string AccCtrlInsert = "Security_SPBMInsC_Domain" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdC_Domain" ;
				public const string AccCtrlDelete = "Security_SPBMDelC_Domain" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RService_hasRole
		public class RService_hasRole {
			#region Public Constants
			public const string      Name = "RService_hasRole" ;
			public const string      ModelName = "Service_hasRole" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rHasService
			/// <summary>
			/// Mandatory reference; ModelName hasService follows the same derivation as in the
			/// C-prefixed classes.
			/// </summary>
			public class rHasService {
				#region Public Constants
				public const string      Name = "rHasService" ;
				public const string      ModelName = "hasService" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rHasService" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rHasService" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rHasService" ;
				#endregion
			}
			#endregion
			
			#region rHasRole
			/// <summary>
			/// The second key of the pair; RRole_forGroup has a member with the same name and
			/// values.
			/// </summary>
			public class rHasRole {
				#region Public Constants
				public const string      Name = "rHasRole" ;
				public const string      ModelName = "hasRole" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rHasRole" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rHasRole" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rHasRole" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RService_hasRole", R prefix included.
				/// </summary>
				public const string Name = "RService_hasRole" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// R-prefixed classes use VXBMR_ and VBMR_ in place of VXBMC_ and VBMC_, followed
				/// by the ModelName Service_hasRole.
				/// </summary>
				public const string Name = "Security_VXBMR_Service_hasRole" ;
				public const string AccCtrlName = "Security_VBMR_Service_hasRole" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The procedure scheme matches the C-prefixed classes except that the class letter
				/// is R: Security_SPXBMInsR_Service_hasRole for Insert.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Service_hasRole" ;
				public const string Update = "Security_SPXBMUpdR_Service_hasRole" ;
				public const string Delete = "Security_SPXBMDelR_Service_hasRole" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Service_hasRole" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Service_hasRole" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Service_hasRole" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RRole_forGroup
		/// <summary>
		/// Pair class "Role_forGroup": two mandatory references, rHasRole and rForGroup, and all
		/// Has flags false.
		/// </summary>
		public class RRole_forGroup {
			#region Public Constants
			public const string      Name = "RRole_forGroup" ;
			public const string      ModelName = "Role_forGroup" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rHasRole
			public class rHasRole {
				#region Public Constants
				public const string      Name = "rHasRole" ;
				public const string      ModelName = "hasRole" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rHasRole" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rHasRole" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rHasRole" ;
				#endregion
			}
			#endregion
			
			#region rForGroup
			public class rForGroup {
				#region Public Constants
				public const string      Name = "rForGroup" ;
				public const string      ModelName = "forGroup" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rForGroup" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rForGroup" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rForGroup" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RRole_forGroup".
				/// </summary>
				public const string Name = "RRole_forGroup" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role_forGroup.
				/// </summary>
				public const string Name = "Security_VXBMR_Role_forGroup" ;
				public const string AccCtrlName = "Security_VBMR_Role_forGroup" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role_forGroup, with R as the class letter.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Role_forGroup" ;
				public const string Update = "Security_SPXBMUpdR_Role_forGroup" ;
				public const string Delete = "Security_SPXBMDelR_Role_forGroup" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Role_forGroup" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Role_forGroup" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Role_forGroup" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RGroup_hasUser
		/// <summary>
		/// Pair class "Group_hasUser": rMemberOf and rHasUser, both mandatory, and all Has flags
		/// false.
		/// </summary>
		public class RGroup_hasUser {
			#region Public Constants
			public const string      Name = "RGroup_hasUser" ;
			public const string      ModelName = "Group_hasUser" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rMemberOf
			/// <summary>
			/// Mandatory reference with ModelName memberOf.
			/// </summary>
			public class rMemberOf {
				#region Public Constants
				public const string      Name = "rMemberOf" ;
				public const string      ModelName = "memberOf" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rMemberOf" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rMemberOf" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rMemberOf" ;
				#endregion
			}
			#endregion
			
			#region rHasUser
			/// <summary>
			/// Mandatory reference with ModelName hasUser; its Old/New names follow the pair-class
			/// pattern.
			/// </summary>
			public class rHasUser {
				#region Public Constants
				public const string      Name = "rHasUser" ;
				public const string      ModelName = "hasUser" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rHasUser" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rHasUser" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rHasUser" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RGroup_hasUser".
				/// </summary>
				public const string Name = "RGroup_hasUser" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Group_hasUser.
				/// </summary>
				public const string Name = "Security_VXBMR_Group_hasUser" ;
				public const string AccCtrlName = "Security_VBMR_Group_hasUser" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Group_hasUser.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Group_hasUser" ;
				public const string Update = "Security_SPXBMUpdR_Group_hasUser" ;
				public const string Delete = "Security_SPXBMDelR_Group_hasUser" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Group_hasUser" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Group_hasUser" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Group_hasUser" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RRole_assignedToOU
		/// <summary>
		/// Pair class "Role_assignedToOU": rHasAccessToRole and rAssignedToOU, both mandatory.
		/// </summary>
		public class RRole_assignedToOU {
			#region Public Constants
			public const string      Name = "RRole_assignedToOU" ;
			public const string      ModelName = "Role_assignedToOU" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rHasAccessToRole
			/// <summary>
			/// Mandatory reference; ModelName hasAccessToRole comes from dropping r and lowercasing
			/// the H.
			/// </summary>
			public class rHasAccessToRole {
				#region Public Constants
				public const string      Name = "rHasAccessToRole" ;
				public const string      ModelName = "hasAccessToRole" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rHasAccessToRole" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rHasAccessToRole" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rHasAccessToRole" ;
				#endregion
			}
			#endregion
			
			#region rAssignedToOU
			/// <summary>
			/// Mandatory reference; ROrgUnitCategory_assignedToOU has a member with the same name
			/// and values.
			/// </summary>
			public class rAssignedToOU {
				#region Public Constants
				public const string      Name = "rAssignedToOU" ;
				public const string      ModelName = "assignedToOU" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rAssignedToOU" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rAssignedToOU" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rAssignedToOU" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RRole_assignedToOU".
				/// </summary>
				public const string Name = "RRole_assignedToOU" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role_assignedToOU.
				/// </summary>
				public const string Name = "Security_VXBMR_Role_assignedToOU" ;
				public const string AccCtrlName = "Security_VBMR_Role_assignedToOU" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role_assignedToOU.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Role_assignedToOU" ;
				public const string Update = "Security_SPXBMUpdR_Role_assignedToOU" ;
				public const string Delete = "Security_SPXBMDelR_Role_assignedToOU" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Role_assignedToOU" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Role_assignedToOU" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Role_assignedToOU" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RRole_inCategory
		/// <summary>
		/// Pair class "Role_inCategory": rRoles and rInCategory, both mandatory.
		/// </summary>
		public class RRole_inCategory {
			#region Public Constants
			public const string      Name = "RRole_inCategory" ;
			public const string      ModelName = "Role_inCategory" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rRoles
			/// <summary>
			/// Mandatory reference; the plural in rRoles has no effect here, since it holds a
			/// single UniqueIdentifier like every other r member.
			/// </summary>
			public class rRoles {
				#region Public Constants
				public const string      Name = "rRoles" ;
				public const string      ModelName = "roles" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rRoles" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rRoles" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rRoles" ;
				#endregion
			}
			#endregion
			
			#region rInCategory
			/// <summary>
			/// Mandatory reference with ModelName inCategory.
			/// </summary>
			public class rInCategory {
				#region Public Constants
				public const string      Name = "rInCategory" ;
				public const string      ModelName = "inCategory" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInCategory" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rInCategory" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rInCategory" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RRole_inCategory".
				/// </summary>
				public const string Name = "RRole_inCategory" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role_inCategory.
				/// </summary>
				public const string Name = "Security_VXBMR_Role_inCategory" ;
				public const string AccCtrlName = "Security_VBMR_Role_inCategory" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role_inCategory.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Role_inCategory" ;
				public const string Update = "Security_SPXBMUpdR_Role_inCategory" ;
				public const string Delete = "Security_SPXBMDelR_Role_inCategory" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Role_inCategory" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Role_inCategory" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Role_inCategory" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region ROrgUnit_domains
		/// <summary>
		/// Pair class "OrgUnit_domains": rOrgUnits and rDomains, both mandatory.
		/// </summary>
		public class ROrgUnit_domains {
			#region Public Constants
			public const string      Name = "ROrgUnit_domains" ;
			public const string      ModelName = "OrgUnit_domains" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rOrgUnits
			/// <summary>
			/// Mandatory reference with ModelName orgUnits.
			/// </summary>
			public class rOrgUnits {
				#region Public Constants
				public const string      Name = "rOrgUnits" ;
				public const string      ModelName = "orgUnits" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rOrgUnits" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rOrgUnits" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rOrgUnits" ;
				#endregion
			}
			#endregion
			
			#region rDomains
			/// <summary>
			/// Mandatory reference with ModelName domains; RDataDomain_categories has a member with
			/// the same name and values.
			/// </summary>
			public class rDomains {
				#region Public Constants
				public const string      Name = "rDomains" ;
				public const string      ModelName = "domains" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rDomains" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rDomains" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rDomains" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "ROrgUnit_domains".
				/// </summary>
				public const string Name = "ROrgUnit_domains" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName OrgUnit_domains.
				/// </summary>
				public const string Name = "Security_VXBMR_OrgUnit_domains" ;
				public const string AccCtrlName = "Security_VBMR_OrgUnit_domains" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for OrgUnit_domains.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_OrgUnit_domains" ;
				public const string Update = "Security_SPXBMUpdR_OrgUnit_domains" ;
				public const string Delete = "Security_SPXBMDelR_OrgUnit_domains" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_OrgUnit_domains" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_OrgUnit_domains" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_OrgUnit_domains" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RDataDomain_categories
		/// <summary>
		/// Pair class "DataDomain_categories": rDomains and rCategories, both mandatory.
		/// </summary>
		public class RDataDomain_categories {
			#region Public Constants
			public const string      Name = "RDataDomain_categories" ;
			public const string      ModelName = "DataDomain_categories" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rDomains
			public class rDomains {
				#region Public Constants
				public const string      Name = "rDomains" ;
				public const string      ModelName = "domains" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rDomains" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rDomains" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rDomains" ;
				#endregion
			}
			#endregion
			
			#region rCategories
			/// <summary>
			/// Mandatory reference; ROrgUnitCategory_assignedToOU.rCategories holds the same
			/// values.
			/// </summary>
			public class rCategories {
				#region Public Constants
				public const string      Name = "rCategories" ;
				public const string      ModelName = "categories" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rCategories" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rCategories" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rCategories" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RDataDomain_categories".
				/// </summary>
				public const string Name = "RDataDomain_categories" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName DataDomain_categories.
				/// </summary>
				public const string Name = "Security_VXBMR_DataDomain_categories" ;
				public const string AccCtrlName = "Security_VBMR_DataDomain_categories" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for DataDomain_categories.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_DataDomain_categories" ;
				public const string Update = "Security_SPXBMUpdR_DataDomain_categories" ;
				public const string Delete = "Security_SPXBMDelR_DataDomain_categories" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_DataDomain_categories" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_DataDomain_categories" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_DataDomain_categories" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RDataAccessScheme_items
		/// <summary>
		/// Pair class "DataAccessScheme_items": rSchemes and rItems, both mandatory.
		/// </summary>
		public class RDataAccessScheme_items {
			#region Public Constants
			public const string      Name = "RDataAccessScheme_items" ;
			public const string      ModelName = "DataAccessScheme_items" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rSchemes
			/// <summary>
			/// Mandatory reference with ModelName schemes.
			/// </summary>
			public class rSchemes {
				#region Public Constants
				public const string      Name = "rSchemes" ;
				public const string      ModelName = "schemes" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rSchemes" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rSchemes" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rSchemes" ;
				#endregion
			}
			#endregion
			
			#region rItems
			/// <summary>
			/// Mandatory reference with ModelName items.
			/// </summary>
			public class rItems {
				#region Public Constants
				public const string      Name = "rItems" ;
				public const string      ModelName = "items" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rItems" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rItems" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rItems" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RDataAccessScheme_items".
				/// </summary>
				public const string Name = "RDataAccessScheme_items" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName DataAccessScheme_items.
				/// </summary>
				public const string Name = "Security_VXBMR_DataAccessScheme_items" ;
				public const string AccCtrlName = "Security_VBMR_DataAccessScheme_items" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for DataAccessScheme_items.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_DataAccessScheme_items" ;
				public const string Update = "Security_SPXBMUpdR_DataAccessScheme_items" ;
				public const string Delete = "Security_SPXBMDelR_DataAccessScheme_items" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_DataAccessScheme_items" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_DataAccessScheme_items" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_DataAccessScheme_items" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region ROrgUnitCategory_assignedToOU
		/// <summary>
		/// Pair class "OrgUnitCategory_assignedToOU": rCategories and rAssignedToOU, both
		/// mandatory.
		/// </summary>
		public class ROrgUnitCategory_assignedToOU {
			#region Public Constants
			public const string      Name = "ROrgUnitCategory_assignedToOU" ;
			public const string      ModelName = "OrgUnitCategory_assignedToOU" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rCategories
			/// <summary>
			/// Same values as RDataDomain_categories.rCategories.
			/// </summary>
			public class rCategories {
				#region Public Constants
				public const string      Name = "rCategories" ;
				public const string      ModelName = "categories" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rCategories" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rCategories" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rCategories" ;
				#endregion
			}
			#endregion
			
			#region rAssignedToOU
			/// <summary>
			/// Same values as RRole_assignedToOU.rAssignedToOU.
			/// </summary>
			public class rAssignedToOU {
				#region Public Constants
				public const string      Name = "rAssignedToOU" ;
				public const string      ModelName = "assignedToOU" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rAssignedToOU" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rAssignedToOU" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rAssignedToOU" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "ROrgUnitCategory_assignedToOU".
				/// </summary>
				public const string Name = "ROrgUnitCategory_assignedToOU" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName OrgUnitCategory_assignedToOU, the longest ModelName in
				/// the file.
				/// </summary>
				public const string Name = "Security_VXBMR_OrgUnitCategory_assignedToOU" ;
				public const string AccCtrlName = "Security_VBMR_OrgUnitCategory_assignedToOU" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for OrgUnitCategory_assignedToOU.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_OrgUnitCategory_assignedToOU" ;
				public const string Update = "Security_SPXBMUpdR_OrgUnitCategory_assignedToOU" ;
				public const string Delete = "Security_SPXBMDelR_OrgUnitCategory_assignedToOU" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_OrgUnitCategory_assignedToOU" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_OrgUnitCategory_assignedToOU" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_OrgUnitCategory_assignedToOU" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RRole_accessScheme
		/// <summary>
		/// Pair class "Role_accessScheme": rRole and rAccessScheme, both mandatory.
		/// </summary>
		public class RRole_accessScheme {
			#region Public Constants
			public const string      Name = "RRole_accessScheme" ;
			public const string      ModelName = "Role_accessScheme" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rRole
			/// <summary>
			/// Mandatory reference with ModelName role; RRole_inDomain.rRole holds the same values.
			/// </summary>
			public class rRole {
				#region Public Constants
				public const string      Name = "rRole" ;
				public const string      ModelName = "role" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rRole" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rRole" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rRole" ;
				#endregion
			}
			#endregion
			
			#region rAccessScheme
			/// <summary>
			/// Mandatory reference with ModelName accessScheme.
			/// </summary>
			public class rAccessScheme {
				#region Public Constants
				public const string      Name = "rAccessScheme" ;
				public const string      ModelName = "accessScheme" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rAccessScheme" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rAccessScheme" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rAccessScheme" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RRole_accessScheme".
				/// </summary>
				public const string Name = "RRole_accessScheme" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role_accessScheme.
				/// </summary>
				public const string Name = "Security_VXBMR_Role_accessScheme" ;
				public const string AccCtrlName = "Security_VBMR_Role_accessScheme" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role_accessScheme.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Role_accessScheme" ;
				public const string Update = "Security_SPXBMUpdR_Role_accessScheme" ;
				public const string Delete = "Security_SPXBMDelR_Role_accessScheme" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Role_accessScheme" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Role_accessScheme" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Role_accessScheme" ;
				#endregion
			}
			#endregion
			
		}
		#endregion
		
		

		
		#region RRole_inDomain
		/// <summary>
		/// Pair class "Role_inDomain": rRole and rInDomain, both mandatory; it is the last class in
		/// the file.
		/// </summary>
		public class RRole_inDomain {
			#region Public Constants
			public const string      Name = "RRole_inDomain" ;
			public const string      ModelName = "Role_inDomain" ;
			public const bool        IsAbstract = false ;
			public const bool        HasC_OID = false ;
			public const bool        HasC_UID = false ;
			public const bool        HasC_TStamp = false ;
			public const bool        HasC_Type = false ;
			public const bool        HasC_ACL = false ;
			#endregion
		
			#region rRole
			/// <summary>
			/// Same values as RRole_accessScheme.rRole.
			/// </summary>
			public class rRole {
				#region Public Constants
				public const string      Name = "rRole" ;
				public const string      ModelName = "role" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rRole" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rRole" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rRole" ;
				#endregion
			}
			#endregion
			
			#region rInDomain
			/// <summary>
			/// Same Name, type and ModelName as the rInDomain members of COrgUnit and
			/// CGroupInDomain, but with Old/New argument names in place of an update flag, as in
			/// every R-prefixed class.
			/// </summary>
			public class rInDomain {
				#region Public Constants
				public const string      Name = "rInDomain" ;
				public const string      ModelName = "inDomain" ;
				public const string      IsReadOnly = "false" ;
				public const SqlDbType   MSSQLDBType = SqlDbType.UniqueIdentifier ;
				public const int         MSSQLDBLength = 0 ;
				public const string      MSSQLSPArgumentName = "@rInDomain" ;
				public const bool        IsMandatory = true ;
				public const string      MSSQLSPNewArgumentName = "@New_rInDomain" ;
				public const string      MSSQLSPOldArgumentName = "@Old_rInDomain" ;
				#endregion
			}
			#endregion
			
			
			#region DSDataTable
			public class DSDataTable {
				#region Public Constants
				/// <summary>
				/// Equals the enclosing Name "RRole_inDomain".
				/// </summary>
				public const string Name = "RRole_inDomain" ;				
				#endregion
			}
			#endregion

			#region MSSQLDBView
			public class MSSQLDBView {
				#region Public Constants
				/// <summary>
				/// View names for ModelName Role_inDomain.
				/// </summary>
				public const string Name = "Security_VXBMR_Role_inDomain" ;
				public const string AccCtrlName = "Security_VBMR_Role_inDomain" ;
				#endregion
			}
			#endregion

			#region MSSQLDBStoredProcedures
			public class MSSQLDBStoredProcedures {
				#region Public Constants
				/// <summary>
				/// The six procedure names for Role_inDomain, built by the same R-prefixed scheme.
				/// </summary>
				public const string Insert = "Security_SPXBMInsR_Role_inDomain" ;
				public const string Update = "Security_SPXBMUpdR_Role_inDomain" ;
				public const string Delete = "Security_SPXBMDelR_Role_inDomain" ;
				public const string AccCtrlInsert = "Security_SPBMInsR_Role_inDomain" ;
				public const string AccCtrlUpdate = "Security_SPBMUpdR_Role_inDomain" ;
				public const string AccCtrlDelete = "Security_SPBMDelR_Role_inDomain" ;
				#endregion
			}
			#endregion
			
		}
		#endregion

	}
}
