/*
 * Holds fixed metadata for the navigation data model, with no logic. For each persisted kind
 * (menu, menu element and its web and Windows forms, menu variable, menu parameter, tool, tool
 * parameter and menu group) it gives the model name, the data table name, the SQL Server and
 * Oracle views and stored procedures, and, per attribute, the column name, the database type and
 * size on each platform, and the argument and update-flag names. Every value is a const reached
 * through nested type names, such as NavigationConstants.CMenu.mName.MSSQLDBLength. The five
 * top-level column classes describe shared system columns, and each entity's HasC_* flags say
 * which of them it has.
 */
namespace GALDALOR.BRIX.Navigation.DS {
	using System;
	using System.Data;
	using Oracle.DataAccess.Client;
	/// <summary>
	/// Serves only as a container: it has no fields, and its public constructor does nothing. Every
	/// value beneath it is a const, so it is copied into each place that reads it when that code is
	/// built. Editing a value here therefore reaches callers only after they are rebuilt.
	/// </summary>
	internal class NavigationConstants {
		public NavigationConstants() {
		}
		/// <summary>
		/// Shared object-identifier column. Every entity class below sets HasC_OID to true. SQL
		/// Server types it as uniqueidentifier, and Oracle holds the same value as 36-character
		/// text, the length of a GUID written as 32 hex digits plus 4 hyphens.
		/// </summary>
		internal class C_OID {
			public const string Name = "C_OID";
			public const string ModelName = "C_OID";
			/// <summary>
			/// IsReadOnly is a string here and in every attribute class, not a bool, so a reader
			/// compares it with the text "true" or "false". IsMandatory, used in the entity
			/// attributes, is a real bool.
			/// </summary>
			public const string IsReadOnly = "false";
			/// <summary>
			/// Fixed-size types get a length of 0 throughout this file (uniqueidentifier, int,
			/// bit). Variable-width text types get their character limit, and the Oracle length
			/// mirrors the SQL Server one except where the Oracle type differs in kind.
			/// </summary>
			public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
			public const int MSSQLDBLength = 0;
			public const string MSSQLSPArgumentName = "@C_OID";
			/// <summary>
			/// Because the Oracle side is Varchar2 rather than a GUID type, an identifier crosses
			/// that boundary as text, while on SQL Server it keeps its native uniqueidentifier
			/// form.
			/// </summary>
			public const OracleDbType OracleDBType = OracleDbType.Varchar2;
			public const int OracleDBLength = 36;
			/// <summary>
			/// Oracle argument names are "p_" followed by Name, so C_OID becomes "p_C_OID". Any new
			/// attribute class must follow this rule for both platforms to stay aligned.
			/// </summary>
			public const string OracleSPArgumentName = "p_C_OID";
			/// <summary>
			/// Like every constructor in this file, it is public and empty. None of these classes
			/// needs an instance, because all of their members are consts.
			/// </summary>
			public C_OID() {
			}
		}
		/// <summary>
		/// Unique-identifier text column present on every entity here (HasC_UID is true
		/// throughout). It is VarChar and Varchar2 with the same limit of 100, so any value that
		/// fits one platform fits the other.
		/// </summary>
		internal class C_UID {
			public const string Name = "C_UID";
			public const string ModelName = "C_UID";
			public const string IsReadOnly = "false";
			public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
			public const int MSSQLDBLength = 100;
			public const string MSSQLSPArgumentName = "@C_UID";
			public const OracleDbType OracleDBType = OracleDbType.Varchar2;
			public const int OracleDBLength = 100;
			public const string OracleSPArgumentName = "p_C_UID";
			public C_UID() {
			}
		}
		/// <summary>
		/// Type-discriminator column. Only CMenuElement, CWebMenuElement, CWinMenuElement and
		/// CMenuElementRoot set HasC_Type to true, and these are exactly the classes that share the
		/// CMenuElement data table name. Its limit is 80 characters on both platforms.
		/// </summary>
		internal class C_TYPE {
			public const string Name = "C_TYPE";
			public const string ModelName = "C_TYPE";
			public const string IsReadOnly = "false";
			public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
			public const int MSSQLDBLength = 80;
			public const string MSSQLSPArgumentName = "@C_TYPE";
			public const OracleDbType OracleDBType = OracleDbType.Varchar2;
			public const int OracleDBLength = 80;
			public const string OracleSPArgumentName = "p_C_TYPE";
			public C_TYPE() {
			}
		}
		/// <summary>
		/// The only column in the file whose IsReadOnly is "true". On SQL Server it is the 8-byte
		/// timestamp (rowversion) type, which the server sets itself on every insert and update, so
		/// the value can be read back but not supplied.
		/// </summary>
		internal class C_TSTAMP {
			public const string Name = "C_TSTAMP";
			public const string ModelName = "C_TSTAMP";
			public const string IsReadOnly = "true";
			public const SqlDbType MSSQLDBType = SqlDbType.Timestamp;
			public const int MSSQLDBLength = 8;
			public const string MSSQLSPArgumentName = "@C_TSTAMP";
			/// <summary>
			/// Oracle has no rowversion type, so the same 8 bytes are held as Raw of length 8,
			/// keeping the size equal on both platforms.
			/// </summary>
			public const OracleDbType OracleDBType = OracleDbType.Raw;
			public const int OracleDBLength = 8;
			public const string OracleSPArgumentName = "p_C_TSTAMP";
			public C_TSTAMP() {
			}
		}
		/// <summary>
		/// Shaped exactly like C_OID: uniqueidentifier on SQL Server and 36-character Varchar2 on
		/// Oracle. Every entity class in the file sets HasC_ACL to false.
		/// </summary>
		internal class C_ACL {
			public const string Name = "C_ACL";
			public const string ModelName = "C_ACL";
			public const string IsReadOnly = "false";
			public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
			public const int MSSQLDBLength = 0;
			public const string MSSQLSPArgumentName = "@C_ACL";
			public const OracleDbType OracleDBType = OracleDbType.Varchar2;
			public const int OracleDBLength = 36;
			public const string OracleSPArgumentName = "p_C_ACL";
			public C_ACL() {
			}
		}
		/// <summary>
		/// Each entity class has the same layout. First come header constants and HasC_* flags,
		/// then one nested class per attribute, then DSDataTable, the SQL Server and Oracle view
		/// names, and the stored-procedure names for each platform. Attribute classes whose names
		/// start with m hold plain values. Those starting with r are typed exactly like C_OID.
		/// </summary>
		internal class CMenu {
			public const string Name = "CMenu";
			/// <summary>
			/// ModelName is Name without its leading C ("CMenu" gives "Menu"). In the attribute
			/// classes it likewise drops the m or r prefix: mAlias gives "Alias", while
			/// rRootElement gives "rootElement" with a lower-case first letter.
			/// </summary>
			public const string ModelName = "Menu";
			public const bool IsAbstract = false;
			/// <summary>
			/// CMenu has the OID, UID and timestamp system columns but neither the type nor the ACL
			/// column. Here and in every other class, IsAbstract is false.
			/// </summary>
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CMenu() {
			}
			/// <summary>
			/// Menu alias as non-Unicode text of at most 41 characters on both platforms. Other
			/// entities give their own mAlias a different limit (62, 83 or 20), so limits cannot be
			/// copied between classes.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 41;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 41;
				public const string OracleSPArgumentName = "p_mAlias";
				/// <summary>
				/// IsMandatory is true for every m-prefixed attribute in the file. Only some
				/// r-prefixed references (rParent, rVariable and most rTool entries) set it to
				/// false.
				/// </summary>
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			/// <summary>
			/// Description is NVarChar on SQL Server and NVarchar2 on Oracle, both Unicode types,
			/// with a limit of 255. mAlias just above uses non-Unicode VarChar, so the two fields
			/// differ in which characters they can hold.
			/// </summary>
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// Help URL as non-Unicode text of up to 255 characters. The same name, type and limit
			/// recur in CMenuElement, CWebMenuElement, CWinMenuElement and CMenuElementRoot.
			/// </summary>
			internal class mHelpUrl {
				public const string Name = "mHelpUrl";
				public const string ModelName = "HelpUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mHelpUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mHelpUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mHelpUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mHelpUrl";
				public mHelpUrl() {
				}
			}
			/// <summary>
			/// The menu's name is Unicode text limited to 20 characters here. mName is 60 in
			/// CMenuElement, CMenuParameter, CMenuGroup and the element classes, 40 in
			/// CMenuVariable and CTool, and 20 in CToolParameter. CToolParameter and CMenuGroup use
			/// non-Unicode VarChar.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// State is a 32-bit integer on both platforms (Int and Int32). As a fixed-size type,
			/// both lengths are 0.
			/// </summary>
			internal class mState {
				public const string Name = "mState";
				public const string ModelName = "State";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mState";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mState";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mState";
				public const string OracleSPUpdateFlagName = "p_UPD_mState";
				public mState() {
				}
			}
			/// <summary>
			/// Service alias allows 255 non-Unicode characters, while mAlias on this same class
			/// allows only 41.
			/// </summary>
			internal class mServiceAlias {
				public const string Name = "mServiceAlias";
				public const string ModelName = "ServiceAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mServiceAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mServiceAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mServiceAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mServiceAlias";
				public mServiceAlias() {
				}
			}
			/// <summary>
			/// Version string of up to 63 characters. Among the classes in this file, only CMenu
			/// has this attribute.
			/// </summary>
			internal class mVersion {
				public const string Name = "mVersion";
				public const string ModelName = "Version";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 63;
				public const string MSSQLSPArgumentName = "@mVersion";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 63;
				public const string OracleSPArgumentName = "p_mVersion";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mVersion";
				public const string OracleSPUpdateFlagName = "p_UPD_mVersion";
				public mVersion() {
				}
			}
			/// <summary>
			/// Mandatory reference typed like C_OID (uniqueidentifier, or 36-character Varchar2 on
			/// Oracle). Its ModelName starts with a lower-case letter, as every r-prefixed
			/// ModelName does.
			/// </summary>
			internal class rRootElement {
				public const string Name = "rRootElement";
				public const string ModelName = "rootElement";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rRootElement";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rRootElement";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rRootElement";
				public const string OracleSPUpdateFlagName = "p_UPD_rRootElement";
				public rRootElement() {
				}
			}
			/// <summary>
			/// Mandatory group reference with the same identifier shape. The same class, with
			/// identical values, appears in CMenuVariable and CTool.
			/// </summary>
			internal class rGroup {
				public const string Name = "rGroup";
				public const string ModelName = "group";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rGroup";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rGroup";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rGroup";
				public const string OracleSPUpdateFlagName = "p_UPD_rGroup";
				public rGroup() {
				}
			}
			/// <summary>
			/// Data table name for this entity, the same text as CMenu's own Name. This differs
			/// from CWebMenuElement, CWinMenuElement and CMenuElementRoot, whose table name is
			/// "CMenuElement".
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenu";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server has two view names. AccCtrlName differs from Name only by lacking the X
			/// after "Nav_V". Both end in "C_" followed by ModelName, here "C_Menu".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_Menu";
public const string AccCtrlName = "Nav_VBMC_Menu";
				public MSSQLDBView() {
				}
			}
			/// <summary>
			/// Oracle has a single view name with the prefix "Nav_VBC_". It has no access-control
			/// counterpart, unlike the SQL Server class above.
			/// </summary>
			internal class OracleDBView {
public const string Name = "Nav_VBC_Menu";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// Six SQL Server procedure names. Insert, Update and Delete use the prefix "Nav_SPXBM"
			/// followed by Ins, Upd or Del and "C_Menu". Each AccCtrl variant is the same name
			/// without the X, mirroring the view pair.
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_Menu";
public const string Update = "Nav_SPXBMUpdC_Menu";
public const string Delete = "Nav_SPXBMDelC_Menu";
public const string AccCtrlInsert = "Nav_SPBMInsC_Menu";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_Menu";
public const string AccCtrlDelete = "Nav_SPBMDelC_Menu";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle names take the package.procedure form. The package is "Nav_PCB_" plus
			/// ModelName, and the procedure is Ins, Upd or Del plus "C_" plus ModelName, so Insert
			/// gives "Nav_PCB_Menu.InsC_Menu". There are no AccCtrl variants on Oracle.
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_Menu.InsC_Menu";
public const string Update = "Nav_PCB_Menu.UpdC_Menu";
public const string Delete = "Nav_PCB_Menu.DelC_Menu";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Menu element entity with 12 attribute classes: nine m-prefixed values and the references
		/// rParent, rTool and rMenu. CWebMenuElement and CWinMenuElement repeat all 12 with
		/// identical types, limits and mandatory flags, and then add their own attributes.
		/// </summary>
		internal class CMenuElement {
			public const string Name = "CMenuElement";
			public const string ModelName = "MenuElement";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			/// <summary>
			/// Unlike CMenu, CMenuVariable, CMenuParameter, CTool, CToolParameter and CMenuGroup,
			/// this class sets HasC_Type to true, so the C_TYPE column's arguments apply to it.
			/// </summary>
			public const bool HasC_Type = true;
			public const bool HasC_ACL = false;
			public CMenuElement() {
			}
			/// <summary>
			/// The alias limit here is 62 characters, not CMenu's 41. The same limit of 62 applies
			/// in CToolParameter and in every menu-element class.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 62;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 62;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			/// <summary>
			/// Same help-URL definition as CMenu's: VarChar and Varchar2 of 255, mandatory.
			/// </summary>
			internal class mHelpUrl {
				public const string Name = "mHelpUrl";
				public const string ModelName = "HelpUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mHelpUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mHelpUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mHelpUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mHelpUrl";
				public mHelpUrl() {
				}
			}
			/// <summary>
			/// Alias of the owning menu as text of at most 20 characters. This is much shorter than
			/// the 41-character CMenu.mAlias, so a menu alias longer than 20 characters cannot be
			/// held here without exceeding the limit.
			/// </summary>
			internal class mMenuAlias {
				public const string Name = "mMenuAlias";
				public const string ModelName = "MenuAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mMenuAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mMenuAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mMenuAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mMenuAlias";
				public mMenuAlias() {
				}
			}
			/// <summary>
			/// Element name is Unicode with a limit of 60, three times the 20 allowed for
			/// CMenu.mName.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Integer code on both platforms (Int and Int32), so its values must fit in 32 bits.
			/// Its size entries are 0, as for every fixed-size type.
			/// </summary>
			internal class mNoAccessAction {
				public const string Name = "mNoAccessAction";
				public const string ModelName = "NoAccessAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mNoAccessAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mNoAccessAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mNoAccessAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mNoAccessAction";
				public mNoAccessAction() {
				}
			}
			/// <summary>
			/// Integer order value, typed as Int on SQL Server and Int32 on Oracle. It recurs with
			/// the same definition in CMenuParameter, CToolParameter and the element classes.
			/// </summary>
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			/// <summary>
			/// Service alias of up to 255 non-Unicode characters, matching the definition in CMenu.
			/// </summary>
			internal class mServiceAlias {
				public const string Name = "mServiceAlias";
				public const string ModelName = "ServiceAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mServiceAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mServiceAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mServiceAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mServiceAlias";
				public mServiceAlias() {
				}
			}
			/// <summary>
			/// Integer state, defined exactly as CMenu.mState.
			/// </summary>
			internal class mState {
				public const string Name = "mState";
				public const string ModelName = "State";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mState";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mState";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mState";
				public const string OracleSPUpdateFlagName = "p_UPD_mState";
				public mState() {
				}
			}
			/// <summary>
			/// Tooltip is Unicode text (NVarChar or NVarchar2) of up to 255 characters, so it can
			/// carry characters that the VarChar fields beside it cannot.
			/// </summary>
			internal class mToolTip {
				public const string Name = "mToolTip";
				public const string ModelName = "ToolTip";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mToolTip";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mToolTip";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolTip";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolTip";
				public mToolTip() {
				}
			}
			/// <summary>
			/// Parent reference with the identifier shape of C_OID. IsMandatory is false, one of
			/// the few r-prefixed attributes in the file that may be left without a value.
			/// </summary>
			internal class rParent {
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rParent";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rParent";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rParent";
				public const string OracleSPUpdateFlagName = "p_UPD_rParent";
				public rParent() {
				}
			}
			/// <summary>
			/// Tool reference, also optional here. CToolParameter's rTool, by contrast, is
			/// mandatory, so the same attribute name carries a different rule depending on the
			/// entity.
			/// </summary>
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			/// <summary>
			/// Menu reference, mandatory: each element requires its menu value, unlike its optional
			/// parent and tool.
			/// </summary>
			internal class rMenu {
				public const string Name = "rMenu";
				public const string ModelName = "menu";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rMenu";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rMenu";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rMenu";
				public const string OracleSPUpdateFlagName = "p_UPD_rMenu";
				public rMenu() {
				}
			}
			/// <summary>
			/// Table name "CMenuElement". The web, Windows and root classes below reuse this exact
			/// text, while their view and procedure names differ.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuElement";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// Views follow CMenu's pattern with "MenuElement" in place of "Menu", giving
			/// "Nav_VXBMC_MenuElement" and, without the X, "Nav_VBMC_MenuElement".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_MenuElement";
public const string AccCtrlName = "Nav_VBMC_MenuElement";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_MenuElement";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// Procedure names are formed as in CMenu. For example, Delete is
			/// "Nav_SPXBMDelC_MenuElement", and AccCtrlDelete is the same name without the X.
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_MenuElement";
public const string Update = "Nav_SPXBMUpdC_MenuElement";
public const string Delete = "Nav_SPXBMDelC_MenuElement";
public const string AccCtrlInsert = "Nav_SPBMInsC_MenuElement";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_MenuElement";
public const string AccCtrlDelete = "Nav_SPBMDelC_MenuElement";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// The Oracle package here is "Nav_PCB_MenuElement", with InsC_, UpdC_ and DelC_
			/// procedures named after the model.
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_MenuElement.InsC_MenuElement";
public const string Update = "Nav_PCB_MenuElement.UpdC_MenuElement";
public const string Delete = "Nav_PCB_MenuElement.DelC_MenuElement";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Menu variable entity with attributes mAlias, mDescription, mName and mValue, an optional
		/// tool reference and a mandatory group reference. It has no type or ACL column.
		/// </summary>
		internal class CMenuVariable {
			public const string Name = "CMenuVariable";
			public const string ModelName = "MenuVariable";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CMenuVariable() {
			}
			/// <summary>
			/// Alias with the same limit of 41 as CMenu and CTool, so values can move among these
			/// three without exceeding it.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 41;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 41;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			/// <summary>
			/// Unicode description of up to 255 characters, matching the mDescription entries of
			/// CMenu, CMenuParameter, CTool, CToolParameter and CMenuGroup.
			/// </summary>
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// Variable name is Unicode with a limit of 40, the same as CTool.mName and different
			/// from CMenuParameter.mName's 60.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 40;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 40;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Value is non-Unicode text of up to 255 characters. CMenuParameter.mValue has the
			/// same definition.
			/// </summary>
			internal class mValue {
				public const string Name = "mValue";
				public const string ModelName = "Value";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mValue";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mValue";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mValue";
				public const string OracleSPUpdateFlagName = "p_UPD_mValue";
				public mValue() {
				}
			}
			/// <summary>
			/// Optional tool reference, defined as in CMenuElement.
			/// </summary>
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			/// <summary>
			/// Mandatory group reference with the same values as CMenu.rGroup and CTool.rGroup.
			/// </summary>
			internal class rGroup {
				public const string Name = "rGroup";
				public const string ModelName = "group";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rGroup";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rGroup";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rGroup";
				public const string OracleSPUpdateFlagName = "p_UPD_rGroup";
				public rGroup() {
				}
			}
			/// <summary>
			/// Table name equal to the class Name, "CMenuVariable".
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuVariable";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server views for the variable, formed as for the other entities with
			/// "MenuVariable" after "C_".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_MenuVariable";
public const string AccCtrlName = "Nav_VBMC_MenuVariable";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_MenuVariable";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// Six SQL Server procedures for the variable. The AccCtrl forms drop the X after
			/// "Nav_SP".
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_MenuVariable";
public const string Update = "Nav_SPXBMUpdC_MenuVariable";
public const string Delete = "Nav_SPXBMDelC_MenuVariable";
public const string AccCtrlInsert = "Nav_SPBMInsC_MenuVariable";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_MenuVariable";
public const string AccCtrlDelete = "Nav_SPBMDelC_MenuVariable";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_MenuVariable".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_MenuVariable.InsC_MenuVariable";
public const string Update = "Nav_PCB_MenuVariable.UpdC_MenuVariable";
public const string Delete = "Nav_PCB_MenuVariable.DelC_MenuVariable";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Menu parameter entity. Besides the usual text and order fields, it has a bit-type flag,
		/// a mandatory element reference and an optional variable reference. It has no type or ACL
		/// column.
		/// </summary>
		internal class CMenuParameter {
			public const string Name = "CMenuParameter";
			public const string ModelName = "MenuParameter";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CMenuParameter() {
			}
			/// <summary>
			/// Alias limit is 83 here, the largest alias limit in the file. It is stored as
			/// non-Unicode VarChar and Varchar2.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 83;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 83;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// Unicode name of up to 60 characters, compared with 40 for CMenuVariable.mName.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Integer order, defined as in CMenuElement.
			/// </summary>
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			/// <summary>
			/// The only bit-typed attribute in the file. On SQL Server it is a single bit with a
			/// length of 0, the fixed-size convention.
			/// </summary>
			internal class mUsedBySiteMap {
				public const string Name = "mUsedBySiteMap";
				public const string ModelName = "UsedBySiteMap";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Bit;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mUsedBySiteMap";
				/// <summary>
				/// Oracle holds the same flag as a Decimal of length 1, so true and false travel
				/// there as a one-digit number rather than a bit. This is the only attribute whose
				/// Oracle length differs from its SQL Server length.
				/// </summary>
				public const OracleDbType OracleDBType = OracleDbType.Decimal;
				public const int OracleDBLength = 1;
				public const string OracleSPArgumentName = "p_mUsedBySiteMap";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mUsedBySiteMap";
				public const string OracleSPUpdateFlagName = "p_UPD_mUsedBySiteMap";
				public mUsedBySiteMap() {
				}
			}
			/// <summary>
			/// Parameter value of up to 255 non-Unicode characters, defined identically to
			/// CMenuVariable.mValue.
			/// </summary>
			internal class mValue {
				public const string Name = "mValue";
				public const string ModelName = "Value";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mValue";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mValue";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mValue";
				public const string OracleSPUpdateFlagName = "p_UPD_mValue";
				public mValue() {
				}
			}
			/// <summary>
			/// Mandatory element reference with the C_OID shape. ModelName is the lower-case
			/// "element".
			/// </summary>
			internal class rElement {
				public const string Name = "rElement";
				public const string ModelName = "element";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rElement";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rElement";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rElement";
				public const string OracleSPUpdateFlagName = "p_UPD_rElement";
				public rElement() {
				}
			}
			/// <summary>
			/// Optional variable reference. It is the only optional reference in the file other
			/// than rParent and rTool.
			/// </summary>
			internal class rVariable {
				public const string Name = "rVariable";
				public const string ModelName = "variable";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rVariable";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rVariable";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rVariable";
				public const string OracleSPUpdateFlagName = "p_UPD_rVariable";
				public rVariable() {
				}
			}
			/// <summary>
			/// Table name "CMenuParameter", equal to the class Name.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuParameter";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server views with "MenuParameter" after "C_", in the Name/AccCtrlName pair used
			/// throughout.
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_MenuParameter";
public const string AccCtrlName = "Nav_VBMC_MenuParameter";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_MenuParameter";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// Six SQL Server procedure names built from "MenuParameter". The AccCtrl variants lack
			/// the X.
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_MenuParameter";
public const string Update = "Nav_SPXBMUpdC_MenuParameter";
public const string Delete = "Nav_SPXBMDelC_MenuParameter";
public const string AccCtrlInsert = "Nav_SPBMInsC_MenuParameter";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_MenuParameter";
public const string AccCtrlDelete = "Nav_SPBMDelC_MenuParameter";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle package "Nav_PCB_MenuParameter" with InsC_, UpdC_ and DelC_ procedures.
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_MenuParameter.InsC_MenuParameter";
public const string Update = "Nav_PCB_MenuParameter.UpdC_MenuParameter";
public const string Delete = "Nav_PCB_MenuParameter.DelC_MenuParameter";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Tool entity with alias, description, file name and name values plus a mandatory group
		/// reference. Its HasC_* flags are the same as CMenu's.
		/// </summary>
		internal class CTool {
			public const string Name = "CTool";
			public const string ModelName = "Tool";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CTool() {
			}
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 41;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 41;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// File name as non-Unicode text of up to 255 characters. Among the classes in this
			/// file, only CTool has this attribute.
			/// </summary>
			internal class mFileName {
				public const string Name = "mFileName";
				public const string ModelName = "FileName";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mFileName";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mFileName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mFileName";
				public const string OracleSPUpdateFlagName = "p_UPD_mFileName";
				public mFileName() {
				}
			}
			/// <summary>
			/// Unicode tool name limited to 40 characters.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 40;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 40;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Mandatory group reference, the same as in CMenu and CMenuVariable.
			/// </summary>
			internal class rGroup {
				public const string Name = "rGroup";
				public const string ModelName = "group";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rGroup";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rGroup";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rGroup";
				public const string OracleSPUpdateFlagName = "p_UPD_rGroup";
				public rGroup() {
				}
			}
			/// <summary>
			/// Table name "CTool", equal to the class Name.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CTool";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server views with "Tool" after "C_": "Nav_VXBMC_Tool" and "Nav_VBMC_Tool".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_Tool";
public const string AccCtrlName = "Nav_VBMC_Tool";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_Tool";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures formed from "Tool". For example, Update is
			/// "Nav_SPXBMUpdC_Tool".
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_Tool";
public const string Update = "Nav_SPXBMUpdC_Tool";
public const string Delete = "Nav_SPXBMDelC_Tool";
public const string AccCtrlInsert = "Nav_SPBMInsC_Tool";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_Tool";
public const string AccCtrlDelete = "Nav_SPBMDelC_Tool";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_Tool".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_Tool.InsC_Tool";
public const string Update = "Nav_PCB_Tool.UpdC_Tool";
public const string Delete = "Nav_PCB_Tool.DelC_Tool";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Tool parameter entity with alias, description, name and order values and a mandatory
		/// tool reference. It has no type or ACL column.
		/// </summary>
		internal class CToolParameter {
			public const string Name = "CToolParameter";
			public const string ModelName = "ToolParameter";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CToolParameter() {
			}
			/// <summary>
			/// Alias limit of 62, the same as the menu-element classes and larger than CTool's 41.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 62;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 62;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// Unlike most mName entries, this one is non-Unicode VarChar and Varchar2, limited to
			/// 20 characters. It therefore accepts fewer characters, and a narrower character set,
			/// than CTool.mName.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Integer order value on both platforms.
			/// </summary>
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			/// <summary>
			/// Here rTool is mandatory (IsMandatory true). In CMenuElement, CMenuVariable and the
			/// element classes, rTool is optional.
			/// </summary>
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			/// <summary>
			/// Table name "CToolParameter", equal to the class Name.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CToolParameter";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server views with "ToolParameter" after "C_".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_ToolParameter";
public const string AccCtrlName = "Nav_VBMC_ToolParameter";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_ToolParameter";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures formed from "ToolParameter". The AccCtrl forms omit the X.
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_ToolParameter";
public const string Update = "Nav_SPXBMUpdC_ToolParameter";
public const string Delete = "Nav_SPXBMDelC_ToolParameter";
public const string AccCtrlInsert = "Nav_SPBMInsC_ToolParameter";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_ToolParameter";
public const string AccCtrlDelete = "Nav_SPBMDelC_ToolParameter";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_ToolParameter".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_ToolParameter.InsC_ToolParameter";
public const string Update = "Nav_PCB_ToolParameter.UpdC_ToolParameter";
public const string Delete = "Nav_PCB_ToolParameter.DelC_ToolParameter";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Menu group entity with alias, description, environment, infrastructure alias and name.
		/// It is the only entity here with no r-prefixed reference.
		/// </summary>
		internal class CMenuGroup {
			public const string Name = "CMenuGroup";
			public const string ModelName = "MenuGroup";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;
			public CMenuGroup() {
			}
			/// <summary>
			/// Alias limited to 20 characters, the smallest alias limit in the file.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mDescription {
				public const string Name = "mDescription";
				public const string ModelName = "Description";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mDescription";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mDescription";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mDescription";
				public const string OracleSPUpdateFlagName = "p_UPD_mDescription";
				public mDescription() {
				}
			}
			/// <summary>
			/// Integer environment value (Int and Int32), with lengths of 0 on both platforms.
			/// </summary>
			internal class mEnvironment {
				public const string Name = "mEnvironment";
				public const string ModelName = "Environment";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mEnvironment";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mEnvironment";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mEnvironment";
				public const string OracleSPUpdateFlagName = "p_UPD_mEnvironment";
				public mEnvironment() {
				}
			}
			/// <summary>
			/// Infrastructure alias of up to 20 non-Unicode characters. Among the classes in this
			/// file, only CMenuGroup has this attribute.
			/// </summary>
			internal class mInfrastructureAlias {
				public const string Name = "mInfrastructureAlias";
				public const string ModelName = "InfrastructureAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mInfrastructureAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mInfrastructureAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mInfrastructureAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mInfrastructureAlias";
				public mInfrastructureAlias() {
				}
			}
			/// <summary>
			/// Name limited to 60 characters in non-Unicode VarChar and Varchar2.
			/// CMenuElement.mName has the same limit but is Unicode.
			/// </summary>
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			/// <summary>
			/// Table name "CMenuGroup", equal to the class Name.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuGroup";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// SQL Server views with "MenuGroup" after "C_".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_MenuGroup";
public const string AccCtrlName = "Nav_VBMC_MenuGroup";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_MenuGroup";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures formed from "MenuGroup".
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_MenuGroup";
public const string Update = "Nav_SPXBMUpdC_MenuGroup";
public const string Delete = "Nav_SPXBMDelC_MenuGroup";
public const string AccCtrlInsert = "Nav_SPBMInsC_MenuGroup";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_MenuGroup";
public const string AccCtrlDelete = "Nav_SPBMDelC_MenuGroup";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_MenuGroup".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_MenuGroup.InsC_MenuGroup";
public const string Update = "Nav_PCB_MenuGroup.UpdC_MenuGroup";
public const string Delete = "Nav_PCB_MenuGroup.DelC_MenuGroup";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Web form of a menu element. It starts with eight attributes of its own (icon, info and
		/// target URLs, provider, target, URL and resource keys), then repeats all 12 attributes of
		/// CMenuElement with identical values. Like CMenuElement, it sets HasC_Type to true.
		/// </summary>
		internal class CWebMenuElement {
			public const string Name = "CWebMenuElement";
			public const string ModelName = "WebMenuElement";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = true;
			public const bool HasC_ACL = false;
			public CWebMenuElement() {
			}
			/// <summary>
			/// Icon URL as non-Unicode text of up to 255 characters.
			/// </summary>
			internal class mIconUrl {
				public const string Name = "mIconUrl";
				public const string ModelName = "IconUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mIconUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mIconUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mIconUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mIconUrl";
				public mIconUrl() {
				}
			}
			/// <summary>
			/// Info URL, defined like mIconUrl: VarChar and Varchar2 of 255, mandatory.
			/// </summary>
			internal class mInfoUrl {
				public const string Name = "mInfoUrl";
				public const string ModelName = "InfoUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mInfoUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mInfoUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mInfoUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mInfoUrl";
				public mInfoUrl() {
				}
			}
			/// <summary>
			/// Provider as text of at most 40 characters.
			/// </summary>
			internal class mProvider {
				public const string Name = "mProvider";
				public const string ModelName = "Provider";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 40;
				public const string MSSQLSPArgumentName = "@mProvider";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 40;
				public const string OracleSPArgumentName = "p_mProvider";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mProvider";
				public const string OracleSPUpdateFlagName = "p_UPD_mProvider";
				public mProvider() {
				}
			}
			/// <summary>
			/// Target is an integer (Int and Int32), unlike the text mTargetUrl that follows.
			/// </summary>
			internal class mTarget {
				public const string Name = "mTarget";
				public const string ModelName = "Target";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mTarget";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mTarget";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mTarget";
				public const string OracleSPUpdateFlagName = "p_UPD_mTarget";
				public mTarget() {
				}
			}
			/// <summary>
			/// Target URL as non-Unicode text of up to 255 characters.
			/// </summary>
			internal class mTargetUrl {
				public const string Name = "mTargetUrl";
				public const string ModelName = "TargetUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mTargetUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mTargetUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mTargetUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mTargetUrl";
				public mTargetUrl() {
				}
			}
			/// <summary>
			/// Element URL with the same 255-character VarChar and Varchar2 definition as the other
			/// URL fields.
			/// </summary>
			internal class mUrl {
				public const string Name = "mUrl";
				public const string ModelName = "Url";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mUrl";
				public mUrl() {
				}
			}
			/// <summary>
			/// Explicit resource keys limited to 50 characters, though the name is plural. Any list
			/// held here must fit that total.
			/// </summary>
			internal class mExplicitResourceKeys {
				public const string Name = "mExplicitResourceKeys";
				public const string ModelName = "ExplicitResourceKeys";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 50;
				public const string MSSQLSPArgumentName = "@mExplicitResourceKeys";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 50;
				public const string OracleSPArgumentName = "p_mExplicitResourceKeys";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mExplicitResourceKeys";
				public const string OracleSPUpdateFlagName = "p_UPD_mExplicitResourceKeys";
				public mExplicitResourceKeys() {
				}
			}
			/// <summary>
			/// Implicit resource key limited to 20 characters.
			/// </summary>
			internal class mImplicitResourceKey {
				public const string Name = "mImplicitResourceKey";
				public const string ModelName = "ImplicitResourceKey";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mImplicitResourceKey";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mImplicitResourceKey";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mImplicitResourceKey";
				public const string OracleSPUpdateFlagName = "p_UPD_mImplicitResourceKey";
				public mImplicitResourceKey() {
				}
			}
			/// <summary>
			/// From here down to rMenu, every attribute class repeats CMenuElement's entry with the
			/// same type, limit and mandatory flag. For example, mAlias is 62 here as it is there.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 62;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 62;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mHelpUrl {
				public const string Name = "mHelpUrl";
				public const string ModelName = "HelpUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mHelpUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mHelpUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mHelpUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mHelpUrl";
				public mHelpUrl() {
				}
			}
			internal class mMenuAlias {
				public const string Name = "mMenuAlias";
				public const string ModelName = "MenuAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mMenuAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mMenuAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mMenuAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mMenuAlias";
				public mMenuAlias() {
				}
			}
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			internal class mNoAccessAction {
				public const string Name = "mNoAccessAction";
				public const string ModelName = "NoAccessAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mNoAccessAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mNoAccessAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mNoAccessAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mNoAccessAction";
				public mNoAccessAction() {
				}
			}
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			internal class mServiceAlias {
				public const string Name = "mServiceAlias";
				public const string ModelName = "ServiceAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mServiceAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mServiceAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mServiceAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mServiceAlias";
				public mServiceAlias() {
				}
			}
			internal class mState {
				public const string Name = "mState";
				public const string ModelName = "State";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mState";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mState";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mState";
				public const string OracleSPUpdateFlagName = "p_UPD_mState";
				public mState() {
				}
			}
			internal class mToolTip {
				public const string Name = "mToolTip";
				public const string ModelName = "ToolTip";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mToolTip";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mToolTip";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolTip";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolTip";
				public mToolTip() {
				}
			}
			/// <summary>
			/// Optional parent reference, as in CMenuElement.
			/// </summary>
			internal class rParent {
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rParent";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rParent";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rParent";
				public const string OracleSPUpdateFlagName = "p_UPD_rParent";
				public rParent() {
				}
			}
			/// <summary>
			/// Optional tool reference, matching CMenuElement.rTool rather than the mandatory
			/// CToolParameter.rTool.
			/// </summary>
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			/// <summary>
			/// Mandatory menu reference, matching CMenuElement.rMenu.
			/// </summary>
			internal class rMenu {
				public const string Name = "rMenu";
				public const string ModelName = "menu";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rMenu";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rMenu";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rMenu";
				public const string OracleSPUpdateFlagName = "p_UPD_rMenu";
				public rMenu() {
				}
			}
			/// <summary>
			/// The table name is "CMenuElement", not this class's own Name. The web element
			/// therefore shares its table name with CMenuElement, the Windows element and the root
			/// entry, while its views and procedures below carry "WebMenuElement".
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuElement";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// Views carry "WebMenuElement", so they differ from CMenuElement's views even though
			/// the table name is the same.
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_WebMenuElement";
public const string AccCtrlName = "Nav_VBMC_WebMenuElement";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_WebMenuElement";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures carry "WebMenuElement". For example, Insert is
			/// "Nav_SPXBMInsC_WebMenuElement".
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_WebMenuElement";
public const string Update = "Nav_SPXBMUpdC_WebMenuElement";
public const string Delete = "Nav_SPXBMDelC_WebMenuElement";
public const string AccCtrlInsert = "Nav_SPBMInsC_WebMenuElement";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_WebMenuElement";
public const string AccCtrlDelete = "Nav_SPBMDelC_WebMenuElement";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_WebMenuElement".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_WebMenuElement.InsC_WebMenuElement";
public const string Update = "Nav_PCB_WebMenuElement.UpdC_WebMenuElement";
public const string Delete = "Nav_PCB_WebMenuElement.DelC_WebMenuElement";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Windows form of a menu element. It starts with five attributes of its own (CLR type,
		/// config, icon key, offline action and tool type), then repeats CMenuElement's 12
		/// attributes with identical values. It also sets HasC_Type to true.
		/// </summary>
		internal class CWinMenuElement {
			public const string Name = "CWinMenuElement";
			public const string ModelName = "WinMenuElement";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = true;
			public const bool HasC_ACL = false;
			public CWinMenuElement() {
			}
			/// <summary>
			/// CLR type as non-Unicode text of up to 255 characters.
			/// </summary>
			internal class mCLRType {
				public const string Name = "mCLRType";
				public const string ModelName = "CLRType";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mCLRType";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mCLRType";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mCLRType";
				public const string OracleSPUpdateFlagName = "p_UPD_mCLRType";
				public mCLRType() {
				}
			}
			/// <summary>
			/// Config allows 4095 characters on both platforms, the largest limit of any attribute
			/// in the file.
			/// </summary>
			internal class mConfig {
				public const string Name = "mConfig";
				public const string ModelName = "Config";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 4095;
				public const string MSSQLSPArgumentName = "@mConfig";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 4095;
				public const string OracleSPArgumentName = "p_mConfig";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mConfig";
				public const string OracleSPUpdateFlagName = "p_UPD_mConfig";
				public mConfig() {
				}
			}
			/// <summary>
			/// Icon key of up to 255 characters. It is text, unlike the web element's mIconUrl,
			/// which also has 255 characters but holds a URL by name.
			/// </summary>
			internal class mIconKey {
				public const string Name = "mIconKey";
				public const string ModelName = "IconKey";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mIconKey";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mIconKey";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mIconKey";
				public const string OracleSPUpdateFlagName = "p_UPD_mIconKey";
				public mIconKey() {
				}
			}
			/// <summary>
			/// Integer offline action on both platforms, with lengths of 0.
			/// </summary>
			internal class mOfflineAction {
				public const string Name = "mOfflineAction";
				public const string ModelName = "OfflineAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOfflineAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOfflineAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOfflineAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mOfflineAction";
				public mOfflineAction() {
				}
			}
			/// <summary>
			/// Integer tool type, typed like mOfflineAction.
			/// </summary>
			internal class mToolType {
				public const string Name = "mToolType";
				public const string ModelName = "ToolType";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mToolType";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mToolType";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolType";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolType";
				public mToolType() {
				}
			}
			/// <summary>
			/// From here down to rMenu, the classes copy CMenuElement's attribute entries
			/// unchanged, as CWebMenuElement also does.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 62;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 62;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mHelpUrl {
				public const string Name = "mHelpUrl";
				public const string ModelName = "HelpUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mHelpUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mHelpUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mHelpUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mHelpUrl";
				public mHelpUrl() {
				}
			}
			internal class mMenuAlias {
				public const string Name = "mMenuAlias";
				public const string ModelName = "MenuAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mMenuAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mMenuAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mMenuAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mMenuAlias";
				public mMenuAlias() {
				}
			}
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			internal class mNoAccessAction {
				public const string Name = "mNoAccessAction";
				public const string ModelName = "NoAccessAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mNoAccessAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mNoAccessAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mNoAccessAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mNoAccessAction";
				public mNoAccessAction() {
				}
			}
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			internal class mServiceAlias {
				public const string Name = "mServiceAlias";
				public const string ModelName = "ServiceAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mServiceAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mServiceAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mServiceAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mServiceAlias";
				public mServiceAlias() {
				}
			}
			internal class mState {
				public const string Name = "mState";
				public const string ModelName = "State";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mState";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mState";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mState";
				public const string OracleSPUpdateFlagName = "p_UPD_mState";
				public mState() {
				}
			}
			internal class mToolTip {
				public const string Name = "mToolTip";
				public const string ModelName = "ToolTip";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mToolTip";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mToolTip";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolTip";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolTip";
				public mToolTip() {
				}
			}
			/// <summary>
			/// Optional parent reference, the same as in the other element classes.
			/// </summary>
			internal class rParent {
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rParent";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rParent";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rParent";
				public const string OracleSPUpdateFlagName = "p_UPD_rParent";
				public rParent() {
				}
			}
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			internal class rMenu {
				public const string Name = "rMenu";
				public const string ModelName = "menu";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rMenu";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rMenu";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rMenu";
				public const string OracleSPUpdateFlagName = "p_UPD_rMenu";
				public rMenu() {
				}
			}
			/// <summary>
			/// Table name "CMenuElement" again, the same as for CWebMenuElement and
			/// CMenuElementRoot. Only the view and procedure names below separate the Windows
			/// element.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuElement";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// Views carry "WinMenuElement".
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_WinMenuElement";
public const string AccCtrlName = "Nav_VBMC_WinMenuElement";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_WinMenuElement";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures carry "WinMenuElement".
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_WinMenuElement";
public const string Update = "Nav_SPXBMUpdC_WinMenuElement";
public const string Delete = "Nav_SPXBMDelC_WinMenuElement";
public const string AccCtrlInsert = "Nav_SPBMInsC_WinMenuElement";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_WinMenuElement";
public const string AccCtrlDelete = "Nav_SPBMDelC_WinMenuElement";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_WinMenuElement".
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_WinMenuElement.InsC_WinMenuElement";
public const string Update = "Nav_PCB_WinMenuElement.UpdC_WinMenuElement";
public const string Delete = "Nav_PCB_WinMenuElement.DelC_WinMenuElement";
				public OracleDBStoredProcedures() {
				}
			}
		}
		/// <summary>
		/// Combined entry for the menu-element family. It holds 25 attribute classes:
		/// CMenuElement's 12, followed by CWebMenuElement's 8 and CWinMenuElement's 5, each with
		/// the same values as in its source class. It sets HasC_Type to true like the three classes
		/// it combines.
		/// </summary>
		internal class CMenuElementRoot {
			/// <summary>
			/// Name is "CMenuElement", not "CMenuElementRoot", so here the class name and Name
			/// differ, unlike in every other entity.
			/// </summary>
			public const string Name = "CMenuElement";
			/// <summary>
			/// ModelName is the marker text "***Inheritance hierarchy***" rather than a model class
			/// name, so any lookup by ModelName will not match it with an ordinary model name.
			/// </summary>
			public const string ModelName = "***Inheritance hierarchy***";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = true;
			public const bool HasC_ACL = false;
			public CMenuElementRoot() {
			}
			/// <summary>
			/// The first 12 attribute classes, ending with rMenu, copy CMenuElement's entries. For
			/// example, mAlias stays at 62 and mName stays Unicode with a limit of 60.
			/// </summary>
			internal class mAlias {
				public const string Name = "mAlias";
				public const string ModelName = "Alias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 62;
				public const string MSSQLSPArgumentName = "@mAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 62;
				public const string OracleSPArgumentName = "p_mAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mAlias";
				public mAlias() {
				}
			}
			internal class mHelpUrl {
				public const string Name = "mHelpUrl";
				public const string ModelName = "HelpUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mHelpUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mHelpUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mHelpUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mHelpUrl";
				public mHelpUrl() {
				}
			}
			internal class mMenuAlias {
				public const string Name = "mMenuAlias";
				public const string ModelName = "MenuAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mMenuAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mMenuAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mMenuAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mMenuAlias";
				public mMenuAlias() {
				}
			}
			internal class mName {
				public const string Name = "mName";
				public const string ModelName = "Name";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 60;
				public const string MSSQLSPArgumentName = "@mName";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 60;
				public const string OracleSPArgumentName = "p_mName";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mName";
				public const string OracleSPUpdateFlagName = "p_UPD_mName";
				public mName() {
				}
			}
			internal class mNoAccessAction {
				public const string Name = "mNoAccessAction";
				public const string ModelName = "NoAccessAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mNoAccessAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mNoAccessAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mNoAccessAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mNoAccessAction";
				public mNoAccessAction() {
				}
			}
			internal class mOrder {
				public const string Name = "mOrder";
				public const string ModelName = "Order";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOrder";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOrder";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOrder";
				public const string OracleSPUpdateFlagName = "p_UPD_mOrder";
				public mOrder() {
				}
			}
			internal class mServiceAlias {
				public const string Name = "mServiceAlias";
				public const string ModelName = "ServiceAlias";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mServiceAlias";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mServiceAlias";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mServiceAlias";
				public const string OracleSPUpdateFlagName = "p_UPD_mServiceAlias";
				public mServiceAlias() {
				}
			}
			internal class mState {
				public const string Name = "mState";
				public const string ModelName = "State";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mState";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mState";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mState";
				public const string OracleSPUpdateFlagName = "p_UPD_mState";
				public mState() {
				}
			}
			internal class mToolTip {
				public const string Name = "mToolTip";
				public const string ModelName = "ToolTip";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.NVarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mToolTip";
				public const OracleDbType OracleDBType = OracleDbType.NVarchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mToolTip";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolTip";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolTip";
				public mToolTip() {
				}
			}
			/// <summary>
			/// Parent reference, optional as in every element class. Together with rTool, these are
			/// the only optional attributes in this combined entry.
			/// </summary>
			internal class rParent {
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rParent";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rParent";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rParent";
				public const string OracleSPUpdateFlagName = "p_UPD_rParent";
				public rParent() {
				}
			}
			internal class rTool {
				public const string Name = "rTool";
				public const string ModelName = "tool";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rTool";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rTool";
				public const bool IsMandatory = false;
				public const string MSSQLSPUpdateFlagName = "@UPD_rTool";
				public const string OracleSPUpdateFlagName = "p_UPD_rTool";
				public rTool() {
				}
			}
			internal class rMenu {
				public const string Name = "rMenu";
				public const string ModelName = "menu";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.UniqueIdentifier;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@rMenu";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 36;
				public const string OracleSPArgumentName = "p_rMenu";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_rMenu";
				public const string OracleSPUpdateFlagName = "p_UPD_rMenu";
				public rMenu() {
				}
			}
			/// <summary>
			/// From here to mImplicitResourceKey, the entries repeat CWebMenuElement's own eight
			/// attributes with identical types and limits.
			/// </summary>
			internal class mIconUrl {
				public const string Name = "mIconUrl";
				public const string ModelName = "IconUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mIconUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mIconUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mIconUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mIconUrl";
				public mIconUrl() {
				}
			}
			internal class mInfoUrl {
				public const string Name = "mInfoUrl";
				public const string ModelName = "InfoUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mInfoUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mInfoUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mInfoUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mInfoUrl";
				public mInfoUrl() {
				}
			}
			internal class mProvider {
				public const string Name = "mProvider";
				public const string ModelName = "Provider";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 40;
				public const string MSSQLSPArgumentName = "@mProvider";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 40;
				public const string OracleSPArgumentName = "p_mProvider";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mProvider";
				public const string OracleSPUpdateFlagName = "p_UPD_mProvider";
				public mProvider() {
				}
			}
			internal class mTarget {
				public const string Name = "mTarget";
				public const string ModelName = "Target";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mTarget";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mTarget";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mTarget";
				public const string OracleSPUpdateFlagName = "p_UPD_mTarget";
				public mTarget() {
				}
			}
			internal class mTargetUrl {
				public const string Name = "mTargetUrl";
				public const string ModelName = "TargetUrl";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mTargetUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mTargetUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mTargetUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mTargetUrl";
				public mTargetUrl() {
				}
			}
			internal class mUrl {
				public const string Name = "mUrl";
				public const string ModelName = "Url";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mUrl";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mUrl";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mUrl";
				public const string OracleSPUpdateFlagName = "p_UPD_mUrl";
				public mUrl() {
				}
			}
			internal class mExplicitResourceKeys {
				public const string Name = "mExplicitResourceKeys";
				public const string ModelName = "ExplicitResourceKeys";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 50;
				public const string MSSQLSPArgumentName = "@mExplicitResourceKeys";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 50;
				public const string OracleSPArgumentName = "p_mExplicitResourceKeys";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mExplicitResourceKeys";
				public const string OracleSPUpdateFlagName = "p_UPD_mExplicitResourceKeys";
				public mExplicitResourceKeys() {
				}
			}
			internal class mImplicitResourceKey {
				public const string Name = "mImplicitResourceKey";
				public const string ModelName = "ImplicitResourceKey";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 20;
				public const string MSSQLSPArgumentName = "@mImplicitResourceKey";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 20;
				public const string OracleSPArgumentName = "p_mImplicitResourceKey";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mImplicitResourceKey";
				public const string OracleSPUpdateFlagName = "p_UPD_mImplicitResourceKey";
				public mImplicitResourceKey() {
				}
			}
			/// <summary>
			/// From here to mToolType, the entries repeat CWinMenuElement's five own attributes.
			/// </summary>
			internal class mCLRType {
				public const string Name = "mCLRType";
				public const string ModelName = "CLRType";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mCLRType";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mCLRType";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mCLRType";
				public const string OracleSPUpdateFlagName = "p_UPD_mCLRType";
				public mCLRType() {
				}
			}
			/// <summary>
			/// Config keeps its 4095-character limit here as well, the same as in CWinMenuElement.
			/// </summary>
			internal class mConfig {
				public const string Name = "mConfig";
				public const string ModelName = "Config";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 4095;
				public const string MSSQLSPArgumentName = "@mConfig";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 4095;
				public const string OracleSPArgumentName = "p_mConfig";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mConfig";
				public const string OracleSPUpdateFlagName = "p_UPD_mConfig";
				public mConfig() {
				}
			}
			internal class mIconKey {
				public const string Name = "mIconKey";
				public const string ModelName = "IconKey";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.VarChar;
				public const int MSSQLDBLength = 255;
				public const string MSSQLSPArgumentName = "@mIconKey";
				public const OracleDbType OracleDBType = OracleDbType.Varchar2;
				public const int OracleDBLength = 255;
				public const string OracleSPArgumentName = "p_mIconKey";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mIconKey";
				public const string OracleSPUpdateFlagName = "p_UPD_mIconKey";
				public mIconKey() {
				}
			}
			internal class mOfflineAction {
				public const string Name = "mOfflineAction";
				public const string ModelName = "OfflineAction";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mOfflineAction";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mOfflineAction";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mOfflineAction";
				public const string OracleSPUpdateFlagName = "p_UPD_mOfflineAction";
				public mOfflineAction() {
				}
			}
			internal class mToolType {
				public const string Name = "mToolType";
				public const string ModelName = "ToolType";
				public const string IsReadOnly = "false";
				public const SqlDbType MSSQLDBType = SqlDbType.Int;
				public const int MSSQLDBLength = 0;
				public const string MSSQLSPArgumentName = "@mToolType";
				public const OracleDbType OracleDBType = OracleDbType.Int32;
				public const int OracleDBLength = 0;
				public const string OracleSPArgumentName = "p_mToolType";
				public const bool IsMandatory = true;
				public const string MSSQLSPUpdateFlagName = "@UPD_mToolType";
				public const string OracleSPUpdateFlagName = "p_UPD_mToolType";
				public mToolType() {
				}
			}
			/// <summary>
			/// Table name "CMenuElement", the same value that the three element classes use.
			/// </summary>
			internal class DSDataTable {
public const string Name = "CMenuElement";
				public DSDataTable() {
				}
			}
			/// <summary>
			/// Views carry "MenuElementRoot", so they are distinct from each single element class's
			/// views.
			/// </summary>
			internal class MSSQLDBView {
public const string Name = "Nav_VXBMC_MenuElementRoot";
public const string AccCtrlName = "Nav_VBMC_MenuElementRoot";
				public MSSQLDBView() {
				}
			}
			internal class OracleDBView {
public const string Name = "Nav_VBC_MenuElementRoot";
				public OracleDBView() {
				}
			}
			/// <summary>
			/// SQL Server procedures carry "MenuElementRoot". The AccCtrl forms drop the X, as
			/// everywhere else.
			/// </summary>
			internal class MSSQLDBStoredProcedures {
public const string Insert = "Nav_SPXBMInsC_MenuElementRoot";
public const string Update = "Nav_SPXBMUpdC_MenuElementRoot";
public const string Delete = "Nav_SPXBMDelC_MenuElementRoot";
public const string AccCtrlInsert = "Nav_SPBMInsC_MenuElementRoot";
public const string AccCtrlUpdate = "Nav_SPBMUpdC_MenuElementRoot";
public const string AccCtrlDelete = "Nav_SPBMDelC_MenuElementRoot";
				public MSSQLDBStoredProcedures() {
				}
			}
			/// <summary>
			/// Oracle procedures are in package "Nav_PCB_MenuElementRoot", with InsC_, UpdC_ and
			/// DelC_ procedures named the same way.
			/// </summary>
			internal class OracleDBStoredProcedures {
public const string Insert = "Nav_PCB_MenuElementRoot.InsC_MenuElementRoot";
public const string Update = "Nav_PCB_MenuElementRoot.UpdC_MenuElementRoot";
public const string Delete = "Nav_PCB_MenuElementRoot.DelC_MenuElementRoot";
				public OracleDBStoredProcedures() {
				}
			}
		}
	}
}
