/*
 * Holds compile-time names and SQL column descriptions for four entity tables and one relation
 * table, as nested classes of string, bool, int and SqlDbType constants with no methods and no
 * state. Five shared column classes at the top describe columns a table may carry, and each of the
 * five table classes below states through its Has flags which of those it has. Each table class
 * then lists its own members, followed by its data-table name, two view names and six
 * stored-procedure names. Each member pairs a column name with a model name, a SqlDbType, a length
 * and stored-procedure argument names, which is enough to describe one typed SQL parameter.
 */
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security;
namespace GALDALOR.BRIX.Explorer {
      /// <summary>
      /// Every value here is a C# const, so the compiler copies it into each assembly that reads
      /// it. Changing a name or length therefore takes effect elsewhere only after the code that
      /// reads it is recompiled. Members with the same name, such as mName, occur in several table
      /// classes without clashing, because each is reached through its owner, for example
      /// ExplorerConstants.CProfile.mName.
      /// </summary>
      public class ExplorerConstants {
        /// <summary>
        /// The five shared column classes (C_OID, C_UID, C_TYPE, C_TSTAMP, C_ACL) follow the same
        /// layout as table members, but they have no IsMandatory and no update-flag name. A table
        /// includes one of them only when its matching Has flag is true.
        /// </summary>
        public class C_OID {
          public const string Name = "C_OID";
          public const string ModelName = "C_OID";
          /// <summary>
          /// IsReadOnly is the text "true" or "false", not a bool, so any check of it must compare
          /// strings. In this file only C_TSTAMP is "true".
          /// </summary>
          public const string IsReadOnly = "false";
          /// <summary>
          /// SSDBType and SSDBLength together give the SQL type and size of the column, in the form
          /// System.Data uses for a typed parameter.
          /// </summary>
          public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
          /// <summary>
          /// A length of 0 is used for fixed-size types (UniqueIdentifier, Bit, Int), where no size
          /// needs to be given. Only VarChar and Timestamp columns carry a non-zero length.
          /// </summary>
          public const int SSDBLength = 0;
          public const string SSSPArgumentName = "@C_OID";
        }
        public class C_UID {
          public const string Name = "C_UID";
          public const string ModelName = "C_UID";
          public const string IsReadOnly = "false";
          public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
          /// <summary>
          /// C_UID is text of at most 100 characters. C_OID and C_ACL, by contrast, are
          /// UniqueIdentifier values.
          /// </summary>
          public const int SSDBLength = 100;
          public const string SSSPArgumentName = "@C_UID";
        }
        public class C_TYPE {
          public const string Name = "C_TYPE";
          public const string ModelName = "C_TYPE";
          public const string IsReadOnly = "false";
          public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
          public const int SSDBLength = 80;
          public const string SSSPArgumentName = "@C_TYPE";
        }
        /// <summary>
        /// The timestamp column is the only shared column marked read-only.
        /// </summary>
        public class C_TSTAMP {
          public const string Name = "C_TSTAMP";
          public const string ModelName = "C_TSTAMP";
          public const string IsReadOnly = "true";
          public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Timestamp;
          /// <summary>
          /// Timestamp is the one non-VarChar type here with a length, 8, rather than 0.
          /// </summary>
          public const int SSDBLength = 8;
          public const string SSSPArgumentName = "@C_TSTAMP";
        }
        public class C_ACL {
          public const string Name = "C_ACL";
          public const string ModelName = "C_ACL";
          public const string IsReadOnly = "false";
          public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
          public const int SSDBLength = 0;
          public const string SSSPArgumentName = "@C_ACL";
        }
       /// <summary>
       /// The first table class. Name is the class name "CProfile", and ModelName drops the leading
       /// C to give "Profile". The view and stored-procedure names further down are built from that
       /// model name.
       /// </summary>
       public class CProfile {
          public const string Name = "CProfile";
          public const string ModelName = "Profile";
          /// <summary>
          /// IsAbstract is false for every table class in this file.
          /// </summary>
          public const bool IsAbstract = false;
          /// <summary>
          /// The Has flags select which shared column classes apply to this table. Here C_OID,
          /// C_UID and C_TSTAMP apply, while C_TYPE and C_ACL do not. All four entity tables use
          /// the same combination.
          /// </summary>
          public const bool HasC_OID = true;
          public const bool HasC_UID = true;
          public const bool HasC_TStamp = true;
          public const bool HasC_Type = false;
          public const bool HasC_ACL = false;
            /// <summary>
            /// Member classes begin with m for plain values and r for UniqueIdentifier values. Both
            /// kinds share the layout of the shared columns and add IsMandatory and
            /// SSSPUpdateFlagName.
            /// </summary>
            public class mName {
              public const string Name = "mName";
              /// <summary>
              /// ModelName is the member name without its one-letter prefix, with the next letter
              /// lowercased: mName becomes "name" and mHelpUrl becomes "helpUrl". This is not a
              /// mechanical rule, though. mCLRType keeps "CLRType", whereas lowercasing would give
              /// "cLRType", so each ModelName must be read as written and not derived.
              /// </summary>
              public const string ModelName = "name";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              /// <summary>
              /// A VarChar length caps the stored text. A 128-character name is one character over
              /// this 127 limit.
              /// </summary>
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mName";
              /// <summary>
              /// IsMandatory is true for every member in this file except
              /// CProfileTool.rAssociatedProperty.
              /// </summary>
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mName";
            }
            public class mVersion {
              public const string Name = "mVersion";
              public const string ModelName = "version";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 63;
              public const string SSSPArgumentName = "@mVersion";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mVersion";
            }
            public class mActive {
              public const string Name = "mActive";
              public const string ModelName = "active";
              public const string IsReadOnly = "false";
              /// <summary>
              /// Bit columns such as mActive hold a single true or false value and carry length 0.
              /// </summary>
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mActive";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mActive";
            }
            public class mGroup {
              public const string Name = "mGroup";
              public const string ModelName = "group";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mGroup";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mGroup";
            }
            public class mServiceId {
              public const string Name = "mServiceId";
              public const string ModelName = "serviceId";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mServiceId";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mServiceId";
            }
            public class mHelpUrl {
              public const string Name = "mHelpUrl";
              public const string ModelName = "helpUrl";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              /// <summary>
              /// mHelpUrl has the same name, type, length 2047 and flags in all three table classes
              /// that declare it.
              /// </summary>
              public const int SSDBLength = 2047;
              public const string SSSPArgumentName = "@mHelpUrl";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mHelpUrl";
            }
 
      /// <summary>
      /// DSDataTable, SSDBView and SSDBStoredProcedures are nested inside each table class, so each
      /// table has its own copy. DSDataTable.Name repeats the class name, here "CProfile".
      /// </summary>
      public class DSDataTable {
        public const string Name = "CProfile";
      }

      /// <summary>
      /// Each table has two view names. Name has the form "Explorer_VXBMC_" plus the model name,
      /// and AccCtrlName has the form "Explorer_VBMC_" plus the model name. The only difference is
      /// the X after V.
      /// </summary>
      public class SSDBView {
        public const string Name = "Explorer_VXBMC_Profile";
        public const string AccCtrlName = "Explorer_VBMC_Profile";
      }

      /// <summary>
      /// The six procedure names form two sets of three, Ins, Upd and Del. The first set uses the
      /// SPXBM prefix; the AccCtrl set uses SPBM. Both sets end in "C_" plus the model name.
      /// </summary>
      public class SSDBStoredProcedures {
        public const string Insert = "Explorer_SPXBMInsC_Profile";
        public const string Update = "Explorer_SPXBMUpdC_Profile";
        public const string Delete = "Explorer_SPXBMDelC_Profile";
        /// <summary>
        /// The AccCtrl names differ from the ones above only by the missing X.
        /// </summary>
        public const string AccCtrlInsert = "Explorer_SPBMInsC_Profile";
        public const string AccCtrlUpdate = "Explorer_SPBMUpdC_Profile";
        public const string AccCtrlDelete = "Explorer_SPBMDelC_Profile";
      }
      }

       /// <summary>
       /// CResourceTool uses the same Has flags as CProfile. Its members cover name, icon, CLR
       /// type, config, order, service id, type, flags, help URL and one UniqueIdentifier member.
       /// </summary>
       public class CResourceTool {
          public const string Name = "CResourceTool";
          public const string ModelName = "ResourceTool";
          public const bool IsAbstract = false;
          public const bool HasC_OID = true;
          public const bool HasC_UID = true;
          public const bool HasC_TStamp = true;
          public const bool HasC_Type = false;
          public const bool HasC_ACL = false;
            /// <summary>
            /// This mName matches CProfile.mName in every constant, but it is a separate nested
            /// class.
            /// </summary>
            public class mName {
              public const string Name = "mName";
              public const string ModelName = "name";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mName";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mName";
            }
            public class mIcon {
              public const string Name = "mIcon";
              public const string ModelName = "icon";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 255;
              public const string SSSPArgumentName = "@mIcon";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mIcon";
            }
            /// <summary>
            /// Its model name keeps the capitals, "CLRType", unlike the lowercased first letter of
            /// most model names.
            /// </summary>
            public class mCLRType {
              public const string Name = "mCLRType";
              public const string ModelName = "CLRType";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 255;
              public const string SSSPArgumentName = "@mCLRType";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mCLRType";
            }
            /// <summary>
            /// mConfig is the longest VarChar here, at 4095 characters. It appears in CResourceTool
            /// and CProfileTool, and CProperty.mSearcherConfig has the same length.
            /// </summary>
            public class mConfig {
              public const string Name = "mConfig";
              public const string ModelName = "config";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 4095;
              public const string SSSPArgumentName = "@mConfig";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mConfig";
            }
            /// <summary>
            /// mOrder is an Int column with length 0.
            /// </summary>
            public class mOrder {
              public const string Name = "mOrder";
              public const string ModelName = "order";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mOrder";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mOrder";
            }
            public class mServiceId {
              public const string Name = "mServiceId";
              public const string ModelName = "serviceId";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mServiceId";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mServiceId";
            }
            /// <summary>
            /// Here mType is an Int, while CProperty.mType is VarChar of length 1. Any code that
            /// handles mType must therefore take its type from the owning class.
            /// </summary>
            public class mType {
              public const string Name = "mType";
              public const string ModelName = "type";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mType";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mType";
            }
            public class mReadOnly {
              public const string Name = "mReadOnly";
              public const string ModelName = "readOnly";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mReadOnly";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mReadOnly";
            }
            public class mDisabledWhenOffline {
              public const string Name = "mDisabledWhenOffline";
              public const string ModelName = "disabledWhenOffline";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mDisabledWhenOffline";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mDisabledWhenOffline";
            }
            public class mUnavailableWhenOffline {
              public const string Name = "mUnavailableWhenOffline";
              public const string ModelName = "unavailableWhenOffline";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mUnavailableWhenOffline";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mUnavailableWhenOffline";
            }
            public class mHelpUrl {
              public const string Name = "mHelpUrl";
              public const string ModelName = "helpUrl";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 2047;
              public const string SSSPArgumentName = "@mHelpUrl";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mHelpUrl";
            }
            /// <summary>
            /// rProfileTool is UniqueIdentifier, the same SQL type as C_OID.
            /// </summary>
            public class rProfileTool {
              public const string Name = "rProfileTool";
              public const string ModelName = "profileTool";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rProfileTool";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_rProfileTool";
            }
 
      /// <summary>
      /// The CResourceTool data-table, view and procedure names repeat the CProfile pattern with
      /// "ResourceTool" in place of "Profile".
      /// </summary>
      public class DSDataTable {
        public const string Name = "CResourceTool";
      }

      public class SSDBView {
        public const string Name = "Explorer_VXBMC_ResourceTool";
        public const string AccCtrlName = "Explorer_VBMC_ResourceTool";
      }

      public class SSDBStoredProcedures {
        public const string Insert = "Explorer_SPXBMInsC_ResourceTool";
        public const string Update = "Explorer_SPXBMUpdC_ResourceTool";
        public const string Delete = "Explorer_SPXBMDelC_ResourceTool";
        public const string AccCtrlInsert = "Explorer_SPBMInsC_ResourceTool";
        public const string AccCtrlUpdate = "Explorer_SPBMUpdC_ResourceTool";
        public const string AccCtrlDelete = "Explorer_SPBMDelC_ResourceTool";
      }
      }

       /// <summary>
       /// CProfileTool has the same members as CResourceTool except mType, which it lacks. In place
       /// of rProfileTool it has two UniqueIdentifier members, rProfile and rAssociatedProperty.
       /// </summary>
       public class CProfileTool {
          public const string Name = "CProfileTool";
          public const string ModelName = "ProfileTool";
          public const bool IsAbstract = false;
          public const bool HasC_OID = true;
          public const bool HasC_UID = true;
          public const bool HasC_TStamp = true;
          public const bool HasC_Type = false;
          public const bool HasC_ACL = false;
            public class mName {
              public const string Name = "mName";
              public const string ModelName = "name";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mName";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mName";
            }
            public class mIcon {
              public const string Name = "mIcon";
              public const string ModelName = "icon";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 255;
              public const string SSSPArgumentName = "@mIcon";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mIcon";
            }
            public class mCLRType {
              public const string Name = "mCLRType";
              public const string ModelName = "CLRType";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 255;
              public const string SSSPArgumentName = "@mCLRType";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mCLRType";
            }
            public class mConfig {
              public const string Name = "mConfig";
              public const string ModelName = "config";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 4095;
              public const string SSSPArgumentName = "@mConfig";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mConfig";
            }
            public class mOrder {
              public const string Name = "mOrder";
              public const string ModelName = "order";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mOrder";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mOrder";
            }
            public class mServiceId {
              public const string Name = "mServiceId";
              public const string ModelName = "serviceId";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mServiceId";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mServiceId";
            }
            public class mReadOnly {
              public const string Name = "mReadOnly";
              public const string ModelName = "readOnly";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mReadOnly";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mReadOnly";
            }
            public class mDisabledWhenOffline {
              public const string Name = "mDisabledWhenOffline";
              public const string ModelName = "disabledWhenOffline";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mDisabledWhenOffline";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mDisabledWhenOffline";
            }
            public class mUnavailableWhenOffline {
              public const string Name = "mUnavailableWhenOffline";
              public const string ModelName = "unavailableWhenOffline";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Bit;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mUnavailableWhenOffline";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mUnavailableWhenOffline";
            }
            public class mHelpUrl {
              public const string Name = "mHelpUrl";
              public const string ModelName = "helpUrl";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 2047;
              public const string SSSPArgumentName = "@mHelpUrl";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mHelpUrl";
            }
            /// <summary>
            /// rProfile is a mandatory UniqueIdentifier column. CProperty declares an identical
            /// rProfile.
            /// </summary>
            public class rProfile {
              public const string Name = "rProfile";
              public const string ModelName = "profile";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rProfile";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_rProfile";
            }
            /// <summary>
            /// rAssociatedProperty is the only member in this file with IsMandatory false. It still
            /// has its own update-flag name, like the mandatory members.
            /// </summary>
            public class rAssociatedProperty {
              public const string Name = "rAssociatedProperty";
              public const string ModelName = "associatedProperty";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rAssociatedProperty";
              public const bool IsMandatory = false;
              public const string SSSPUpdateFlagName = "@UPD_rAssociatedProperty";
            }
 
      /// <summary>
      /// The names follow the same pattern, built from "ProfileTool".
      /// </summary>
      public class DSDataTable {
        public const string Name = "CProfileTool";
      }

      public class SSDBView {
        public const string Name = "Explorer_VXBMC_ProfileTool";
        public const string AccCtrlName = "Explorer_VBMC_ProfileTool";
      }

      public class SSDBStoredProcedures {
        public const string Insert = "Explorer_SPXBMInsC_ProfileTool";
        public const string Update = "Explorer_SPXBMUpdC_ProfileTool";
        public const string Delete = "Explorer_SPXBMDelC_ProfileTool";
        public const string AccCtrlInsert = "Explorer_SPBMInsC_ProfileTool";
        public const string AccCtrlUpdate = "Explorer_SPBMUpdC_ProfileTool";
        public const string AccCtrlDelete = "Explorer_SPBMDelC_ProfileTool";
      }
      }

       /// <summary>
       /// CProperty has a key, a one-character type, a history length, a CLR type and config for a
       /// searcher, and a mandatory rProfile. It uses the same Has flags as the other entity
       /// tables.
       /// </summary>
       public class CProperty {
          public const string Name = "CProperty";
          public const string ModelName = "Property";
          public const bool IsAbstract = false;
          public const bool HasC_OID = true;
          public const bool HasC_UID = true;
          public const bool HasC_TStamp = true;
          public const bool HasC_Type = false;
          public const bool HasC_ACL = false;
            public class mKey {
              public const string Name = "mKey";
              public const string ModelName = "key";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 127;
              public const string SSSPArgumentName = "@mKey";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mKey";
            }
            /// <summary>
            /// Length 1 limits this VarChar to a single character.
            /// </summary>
            public class mType {
              public const string Name = "mType";
              public const string ModelName = "type";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 1;
              public const string SSSPArgumentName = "@mType";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mType";
            }
            /// <summary>
            /// mHistoryLength is an Int column, so its length is 0.
            /// </summary>
            public class mHistoryLength {
              public const string Name = "mHistoryLength";
              public const string ModelName = "historyLength";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.Int;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@mHistoryLength";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mHistoryLength";
            }
            /// <summary>
            /// At 255 characters, mSearcherCLRType matches the length of mCLRType in the two tool
            /// classes.
            /// </summary>
            public class mSearcherCLRType {
              public const string Name = "mSearcherCLRType";
              public const string ModelName = "searcherCLRType";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 255;
              public const string SSSPArgumentName = "@mSearcherCLRType";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mSearcherCLRType";
            }
            public class mSearcherConfig {
              public const string Name = "mSearcherConfig";
              public const string ModelName = "searcherConfig";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.VarChar;
              public const int SSDBLength = 4095;
              public const string SSSPArgumentName = "@mSearcherConfig";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_mSearcherConfig";
            }
            public class rProfile {
              public const string Name = "rProfile";
              public const string ModelName = "profile";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rProfile";
              public const bool IsMandatory = true;
              public const string SSSPUpdateFlagName = "@UPD_rProfile";
            }
 
      /// <summary>
      /// The names follow the same pattern, built from "Property".
      /// </summary>
      public class DSDataTable {
        public const string Name = "CProperty";
      }

      public class SSDBView {
        public const string Name = "Explorer_VXBMC_Property";
        public const string AccCtrlName = "Explorer_VBMC_Property";
      }

      public class SSDBStoredProcedures {
        public const string Insert = "Explorer_SPXBMInsC_Property";
        public const string Update = "Explorer_SPXBMUpdC_Property";
        public const string Delete = "Explorer_SPXBMDelC_Property";
        public const string AccCtrlInsert = "Explorer_SPBMInsC_Property";
        public const string AccCtrlUpdate = "Explorer_SPBMUpdC_Property";
        public const string AccCtrlDelete = "Explorer_SPBMDelC_Property";
      }
      }

       /// <summary>
       /// This is the one relation table. Name starts with R instead of C, and ModelName drops that
       /// R to give "ProfileTool_child".
       /// </summary>
       public class RProfileTool_child {
          public const string Name = "RProfileTool_child";
          public const string ModelName = "ProfileTool_child";
          public const bool IsAbstract = false;
          /// <summary>
          /// Every Has flag is false, so none of the five shared columns apply. The table holds
          /// only the two UniqueIdentifier members below.
          /// </summary>
          public const bool HasC_OID = false;
          public const bool HasC_UID = false;
          public const bool HasC_TStamp = false;
          public const bool HasC_Type = false;
          public const bool HasC_ACL = false;
            public class rParent {
              public const string Name = "rParent";
              public const string ModelName = "parent";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rParent";
              public const bool IsMandatory = true;
              public const string SSSPNewArgumentName = "@New_rParent";
              public const string SSSPOldArgumentName = "@Old_rParent";
            }
            /// <summary>
            /// rChild mirrors rParent: the same type, the same mandatory flag and the same
            /// New_/Old_ naming.
            /// </summary>
            public class rChild {
              public const string Name = "rChild";
              public const string ModelName = "child";
              public const string IsReadOnly = "false";
              public const System.Data.SqlDbType SSDBType = System.Data.SqlDbType.UniqueIdentifier;
              public const int SSDBLength = 0;
              public const string SSSPArgumentName = "@rChild";
              public const bool IsMandatory = true;
              public const string SSSPNewArgumentName = "@New_rChild";
              public const string SSSPOldArgumentName = "@Old_rChild";
            }
 
      /// <summary>
      /// DSDataTable.Name repeats the class name "RProfileTool_child".
      /// </summary>
      public class DSDataTable {
        public const string Name = "RProfileTool_child";
      }

      /// <summary>
      /// Relation views use "VXBMR_" and "VBMR_" where entity views use "VXBMC_" and "VBMC_". The
      /// model name is appended as before.
      /// </summary>
      public class SSDBView {
        public const string Name = "Explorer_VXBMR_ProfileTool_child";
        public const string AccCtrlName = "Explorer_VBMR_ProfileTool_child";
      }

      /// <summary>
      /// Relation procedures use the R_ prefix in place of C_. For example, the entity insert
      /// "Explorer_SPXBMInsC_Property" corresponds to the relation insert
      /// "Explorer_SPXBMInsR_ProfileTool_child".
      /// </summary>
      public class SSDBStoredProcedures {
        public const string Insert = "Explorer_SPXBMInsR_ProfileTool_child";
        public const string Update = "Explorer_SPXBMUpdR_ProfileTool_child";
        public const string Delete = "Explorer_SPXBMDelR_ProfileTool_child";
        public const string AccCtrlInsert = "Explorer_SPBMInsR_ProfileTool_child";
        public const string AccCtrlUpdate = "Explorer_SPBMUpdR_ProfileTool_child";
        public const string AccCtrlDelete = "Explorer_SPBMDelR_ProfileTool_child";
      }
      }
    }
}
