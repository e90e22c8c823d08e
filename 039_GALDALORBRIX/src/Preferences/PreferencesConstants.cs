using System.Data;

namespace GALDALOR.BRIX.Preferences
{
  /// <summary>
  /// Contains the constants for working with the Preferences data-set
  /// </summary>
  public class PreferencesConstants
  {
    /// <summary>
    /// Column description for the object ID shared by the preference tables.
    /// </summary>
    public class C_OID
    {
      public const string Name = "C_OID";
      public const string ModelName = "C_OID";
      public const string IsReadOnly = "false";
      // SQL Server Database Info
      public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
      /// <summary>
      /// Length 0 is used for fixed-size types whose size comes from SSDBType.
      /// </summary>
      public const int SSDBLength = 0;
      // SQL Server Argument Name
      public const string SSSPArgumentName = "@C_OID";
    } // End of C_OID

    /// <summary>
    /// Column description for the UID, a varchar of up to 100 characters.
    /// </summary>
    public class C_UID
    {
      public const string Name = "C_UID";
      public const string ModelName = "C_UID";
      public const string IsReadOnly = "false";
      // SQL Server Database Info
      public const SqlDbType SSDBType = SqlDbType.VarChar;
      public const int SSDBLength = 100;
      // SQL Server Argument Name
      public const string SSSPArgumentName = "@C_UID";
    } // End of C_UID

    /// <summary>
    /// Column description for the type column, a varchar of up to 80 characters.
    /// </summary>
    public class C_TYPE
    {
      public const string Name = "C_TYPE";
      public const string ModelName = "C_TYPE";
      public const string IsReadOnly = "false";
      // SQL Server Database Info
      public const SqlDbType SSDBType = SqlDbType.VarChar;
      public const int SSDBLength = 80;
      // SQL Server Argument Name
      public const string SSSPArgumentName = "@C_TYPE";
    } // End of C_TYPE

    /// <summary>
    /// Timestamp column, marked read-only; the server sets it and it takes 8 bytes.
    /// </summary>
    public class C_TSTAMP
    {
      public const string Name = "C_TSTAMP";
      public const string ModelName = "C_TSTAMP";
      /// <summary>
      /// IsReadOnly is kept as the text "true" or "false", not as a bool.
      /// </summary>
      public const string IsReadOnly = "true";
      // SQL Server Database Info
      public const SqlDbType SSDBType = SqlDbType.Timestamp;
      public const int SSDBLength = 8;
      // SQL Server Argument Name
      public const string SSSPArgumentName = "@C_TSTAMP";
    } // End of C_TSTAMP

    /// <summary>
    /// Column description for the ACL reference, a uniqueidentifier.
    /// </summary>
    public class C_ACL
    {
      public const string Name = "C_ACL";
      public const string ModelName = "C_ACL";
      public const string IsReadOnly = "false";
      // SQL Server Database Info
      public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
      public const int SSDBLength = 0;
      // SQL Server Argument Name
      public const string SSSPArgumentName = "@C_ACL";
    } // End of C_ACL

    /// <summary>
    /// Metadata for the preference-value table: its columns, dataset table name, views and stored
    /// procedures.
    /// </summary>
    public class CPreferenceValue
    {
      public const string Name = "CPreferenceValue";
      public const string ModelName = "PreferenceValue";
      public const bool IsAbstract = false;
      /// <summary>
      /// These flags say which common columns the table has; here it has OID, UID and timestamp but
      /// no type or ACL column.
      /// </summary>
      public const bool HasC_OID = true;
      public const bool HasC_UID = true;
      public const bool HasC_TStamp = true;
      public const bool HasC_Type = false;
      public const bool HasC_ACL = false;

      /// <summary>
      /// Describes the mValue property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mValue
      {
        public const string Name = "mValue";
        /// <summary>
        /// ModelName is the model-side name, which differs from the dataset column name Name.
        /// </summary>
        public const string ModelName = "value";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.Text;
        /// <summary>
        /// A Text column is given length 0, so no size limit is declared here.
        /// </summary>
        public const int SSDBLength = 0;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mValue";
        public const bool IsMandatory = true;
        /// <summary>
        /// Each mandatory column has a matching update-flag parameter for the update procedure.
        /// </summary>
        public const string SSSPUpdateFlagName = "@UPD_mValue";
      } // End of mValue

      /// <summary>
      /// Describes the mDisplayValue property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mDisplayValue
      {
        public const string Name = "mDisplayValue";
        public const string ModelName = "displayValue";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// Display values are limited to 127 characters.
        /// </summary>
        public const int SSDBLength = 127;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mDisplayValue";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mDisplayValue";
      } // End of mDisplayValue

      /// <summary>
      /// Describes the mOrder property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mOrder
      {
        public const string Name = "mOrder";
        public const string ModelName = "order";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.Int;
        public const int SSDBLength = 0;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mOrder";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mOrder";
      } // End of mOrder

      /// <summary>
      /// Describes the rPreference property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class rPreference
      {
        /// <summary>
        /// Reference to the owning preference by its uniqueidentifier.
        /// </summary>
        public const string Name = "rPreference";
        public const string ModelName = "preference";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
        public const int SSDBLength = 0;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@rPreference";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_rPreference";
      } // End of rPreference

      /// <summary>
      /// Describes the dataset DataTable information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class DSDataTable
      {
        /// <summary>
        /// Must match the DataTable name used in the generated PreferencesDataSet.
        /// </summary>
        public const string Name = "CPreferenceValue";
      } // End of DSDataTable

      /// <summary>
      /// Describes the SQL Server Database information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBView
      {
        /// <summary>
        /// Name is the plain view; AccCtrlName is the access-controlled one, which differs by the X
        /// in the name.
        /// </summary>
        public const string Name = "Preferences_VXBMC_PreferenceValue";
        public const string AccCtrlName = "Preferences_VBMC_PreferenceValue";
      } // End of SSDBView

      /// <summary>
      /// Describes the SQL Server Database stored procedure information for the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBStoredProcedures
      {
        /// <summary>
        /// The names without AccCtrl carry the X and go with the plain view; the AccCtrl names go
        /// with the access-controlled view.
        /// </summary>
        public const string Insert      = "Preferences_SPXBMInsC_PreferenceValue";
        public const string Update      = "Preferences_SPXBMUpdC_PreferenceValue";
        public const string Delete      = "Preferences_SPXBMDelC_PreferenceValue";
        public const string AccCtrlInsert = "Preferences_SPBMInsC_PreferenceValue";
        public const string AccCtrlUpdate = "Preferences_SPBMUpdC_PreferenceValue";
        public const string AccCtrlDelete = "Preferences_SPBMDelC_PreferenceValue";
      } // End of SSDBStoredProcedures
    } // End of CPreferenceValue

    /// <summary>
    /// Metadata for the preference table; FindPreference treats set name, owner and key as the
    /// lookup key.
    /// </summary>
    public class CPreference
    {
      public const string Name = "CPreference";
      public const string ModelName = "Preference";
      public const bool IsAbstract = false;
      public const bool HasC_OID = true;
      public const bool HasC_UID = true;
      public const bool HasC_TStamp = true;
      public const bool HasC_Type = false;
      public const bool HasC_ACL = false;

      /// <summary>
      /// Describes the mPreferenceSetName property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mPreferenceSetName
      {
        public const string Name = "mPreferenceSetName";
        public const string ModelName = "preferenceSetName";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// Set names are limited to 255 characters.
        /// </summary>
        public const int SSDBLength = 255;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mPreferenceSetName";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mPreferenceSetName";
      } // End of mPreferenceSetName

      /// <summary>
      /// Describes the mOwnerId property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mOwnerId
      {
        public const string Name = "mOwnerId";
        public const string ModelName = "ownerId";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// Owner IDs can be up to 2047 characters, far longer than other key fields.
        /// </summary>
        public const int SSDBLength = 2047;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mOwnerId";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mOwnerId";
      } // End of mOwnerId

      /// <summary>
      /// Describes the mKey property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mKey
      {
        public const string Name = "mKey";
        public const string ModelName = "key";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// Keys are limited to 127 characters.
        /// </summary>
        public const int SSDBLength = 127;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mKey";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mKey";
      } // End of mKey

      /// <summary>
      /// Describes the mType property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mType
      {
        public const string Name = "mType";
        public const string ModelName = "type";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// The stored type column holds a single character, so any mType value written back is
        /// limited to 1 character.
        /// </summary>
        public const int SSDBLength = 1;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mType";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mType";
      } // End of mType

      /// <summary>
      /// Describes the mHistoryLength property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mHistoryLength
      {
        public const string Name = "mHistoryLength";
        public const string ModelName = "historyLength";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.Int;
        /// <summary>
        /// History length is an int with no declared size.
        /// </summary>
        public const int SSDBLength = 0;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mHistoryLength";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mHistoryLength";
      } // End of mHistoryLength

      /// <summary>
      /// Describes the rUser property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class rUser
      {
        /// <summary>
        /// Reference to the owning user by its uniqueidentifier; it maps to the rCUser relation on
        /// the row.
        /// </summary>
        public const string Name = "rUser";
        public const string ModelName = "user";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
        public const int SSDBLength = 0;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@rUser";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_rUser";
      } // End of rUser

      /// <summary>
      /// Describes the dataset DataTable information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class DSDataTable
      {
        /// <summary>
        /// Must match the DataTable name used in the generated PreferencesDataSet.
        /// </summary>
        public const string Name = "CPreference";
      } // End of DSDataTable

      /// <summary>
      /// Describes the SQL Server Database information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBView
      {
        /// <summary>
        /// Name is the plain view; AccCtrlName is the access-controlled one.
        /// </summary>
        public const string Name = "Preferences_VXBMC_Preference";
        public const string AccCtrlName = "Preferences_VBMC_Preference";
      } // End of SSDBView

      /// <summary>
      /// Describes the SQL Server Database stored procedure information for the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBStoredProcedures
      {
        /// <summary>
        /// Names with the X go with the plain view; the AccCtrl names go with the access-controlled
        /// view.
        /// </summary>
        public const string Insert      = "Preferences_SPXBMInsC_Preference";
        public const string Update      = "Preferences_SPXBMUpdC_Preference";
        public const string Delete      = "Preferences_SPXBMDelC_Preference";
        public const string AccCtrlInsert = "Preferences_SPBMInsC_Preference";
        public const string AccCtrlUpdate = "Preferences_SPBMUpdC_Preference";
        public const string AccCtrlDelete = "Preferences_SPBMDelC_Preference";
      } // End of SSDBStoredProcedures
    } // End of CPreference

    /// <summary>
    /// Metadata for the user table, the parent of preferences.
    /// </summary>
    public class CUser
    {
      public const string Name = "CUser";
      public const string ModelName = "User";
      public const bool IsAbstract = false;
      public const bool HasC_OID = true;
      public const bool HasC_UID = true;
      public const bool HasC_TStamp = true;
      public const bool HasC_Type = false;
      public const bool HasC_ACL = false;

      /// <summary>
      /// Describes the mUserId property of the underlying data object. This property
      /// is static in nature.
      /// </summary>
      public class mUserId
      {
        public const string Name = "mUserId";
        public const string ModelName = "userId";
        public const string IsReadOnly = "false";
        // SQL Server Database Info
        public const SqlDbType SSDBType = SqlDbType.VarChar;
        /// <summary>
        /// User IDs are limited to 127 characters.
        /// </summary>
        public const int SSDBLength = 127;
        // SQL Server Argument Name
        public const string SSSPArgumentName = "@mUserId";
        public const bool IsMandatory = true;
        public const string SSSPUpdateFlagName = "@UPD_mUserId";
      } // End of mUserId

      /// <summary>
      /// Describes the dataset DataTable information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class DSDataTable
      {
        /// <summary>
        /// Must match the DataTable name used in the generated PreferencesDataSet.
        /// </summary>
        public const string Name = "CUser";
      } // End of DSDataTable

      /// <summary>
      /// Describes the SQL Server Database information of the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBView
      {
        /// <summary>
        /// Name is the plain view; AccCtrlName is the access-controlled one.
        /// </summary>
        public const string Name = "Preferences_VXBMC_User";
        public const string AccCtrlName = "Preferences_VBMC_User";
      } // End of SSDBView

      /// <summary>
      /// Describes the SQL Server Database stored procedure information for the underlying data object. This
      /// property is static in nature.
      /// </summary>
      public class SSDBStoredProcedures
      {
        /// <summary>
        /// Names with the X go with the plain view; the AccCtrl names go with the access-controlled
        /// view.
        /// </summary>
        public const string Insert      = "Preferences_SPXBMInsC_User";
        public const string Update      = "Preferences_SPXBMUpdC_User";
        public const string Delete      = "Preferences_SPXBMDelC_User";
        public const string AccCtrlInsert = "Preferences_SPBMInsC_User";
        public const string AccCtrlUpdate = "Preferences_SPBMUpdC_User";
        public const string AccCtrlDelete = "Preferences_SPBMDelC_User";
      } // End of SSDBStoredProcedures
    } // End of CUser
  }//Class PreferencesConstants
}
