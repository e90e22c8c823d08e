/*
 * Holds compile-time metadata that maps each domain model class and relation onto SQL Server names
 * and types: parameter names, SqlDbType and length, a table name, two view names and six
 * stored-procedure names per entry. Nothing executes here; callers reach the nested const fields
 * by type path, for example BaseModelConstants.CTask.mName.SSDBLength, which is 400. Entries in
 * the second region whose names start with C set the object-id, uid and timestamp flags and give
 * each attribute an update-flag parameter name. Entries starting with R clear every base-column
 * flag and give each end New and Old parameter names instead. Because every member is const, its
 * value is copied into calling assemblies at their compile time, so an edited length or name
 * reaches them only after they are rebuilt.
 */
using System;
using log4net;
using System.Data;


namespace GALDALOR.BRIX.BRUM.DA.SQL 
{
	/// <summary>
	/// Serves purely as a container of nested constant classes: the first region describes five
	/// shared base columns, the second describes one entry per model class or relation. Two nested
	/// classes may share a simple name (mName appears in many entries) because each is qualified by
	/// its outer class, so BaseModelConstants.CParty.mName and BaseModelConstants.CTask.mName are
	/// distinct types with different lengths (80 and 400).
	/// </summary>
	public class BaseModelConstants
	{
		/// <summary>
		/// Creates an instance that holds no state; every member below is const and therefore
		/// reached through the type name, such as BaseModelConstants.C_OID.Name, without ever
		/// needing an object.
		/// </summary>
		public BaseModelConstants()
		{
		}
		
		#region Base Model Class Constant values
		
		/// <summary>
		/// Descriptor for the shared object-id column. UniqueIdentifier has a fixed 16-byte size,
		/// so SSDBLength stays 0; the same 0 is used on every UniqueIdentifier, Bit, DateTime,
		/// Float, Int and Image entry in this file, while only VarChar, Char, VarBinary and
		/// Timestamp entries carry a non-zero length. Model entries refer to this column through
		/// their HasC_OID flag.
		/// </summary>
		public class C_OID
		{
			/// <summary>
			/// For the five base columns Name and ModelName are the same string, whereas model
			/// attributes further down use a separate lower-camel ModelName (mName against name),
			/// so code must pick the right one of the two fields.
			/// </summary>
			public const string Name = "C_OID";
			public const string ModelName = "C_OID";
			/// <summary>
			/// IsReadOnly is a string, not a bool, across the whole file, so any test has to
			/// compare text such as IsReadOnly == "true"; in this file only C_TSTAMP holds "true",
			/// all other descriptors hold "false".
			/// </summary>
			public const string IsReadOnly = "false";			
			public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
			public const int SSDBLength = 0;
			public const string SSSPArgumentName = "@" + Name;			
		}

		/// <summary>
		/// Shared uid column, declared as VarChar with SSDBLength 100, the widest of the five base
		/// columns; 100 is the size a caller would give any parameter built from this descriptor,
		/// so longer uid strings do not fit it. Entries opt in through HasC_UID.
		/// </summary>
		public class C_UID
		{
			public const string Name = "C_UID";
			public const string ModelName = "C_UID";
			public const string IsReadOnly = "false";			
			public const SqlDbType SSDBType = SqlDbType.VarChar;
			public const int SSDBLength = 100;
			public const string SSSPArgumentName = "@" + Name;			
		}

		/// <summary>
		/// Shared type column, VarChar of 80 characters, the same width most model name attributes
		/// below use. Entries refer to it through their HasC_Type flag.
		/// </summary>
		public class C_TYPE
		{
			public const string Name = "C_TYPE";
			public const string ModelName = "C_TYPE";
			public const string IsReadOnly = "false";
			public const SqlDbType SSDBType = SqlDbType.VarChar;
			public const int SSDBLength = 80;
			public const string SSSPArgumentName = "@" + Name;			
		}

		/// <summary>
		/// Shared timestamp column. It is the only descriptor whose IsReadOnly is "true", which
		/// fits SQL Server's timestamp (rowversion) type: the server generates its value on every
		/// insert and update and it cannot be written directly. SSDBLength 8 matches that type's
		/// fixed eight-byte size, unlike the 0 used for other fixed-size types here. Entries refer
		/// to it through HasC_TStamp.
		/// </summary>
		public class C_TSTAMP
		{
			public const string Name = "C_TSTAMP";
			public const string ModelName = "C_TSTAMP";
			public const string IsReadOnly = "true"; 
			public const SqlDbType SSDBType = SqlDbType.Timestamp;
			public const int SSDBLength = 8;
			public const string SSSPArgumentName = "@" + Name;			
		}

		/// <summary>
		/// Shared access-list column, a UniqueIdentifier with length 0 like C_OID; entries refer to
		/// it through HasC_ACL.
		/// </summary>
		public class C_ACL
		{
			public const string Name = "C_ACL";
			public const string ModelName = "C_ACL";
			public const string IsReadOnly = "false";
			public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
			public const int SSDBLength = 0;
			public const string SSSPArgumentName = "@" + Name;			
		}

		#endregion
	
		#region Model Class Constant values
		
		/// <summary>
		/// First model entry, and the layout every C-prefixed entry below repeats: outer Name (with
		/// a C prefix) and ModelName (without it), IsAbstract, five Has flags, one nested class per
		/// attribute or reference, then DSDataTable, SSDBView and SSDBStoredProcedures. Here the
		/// flags for C_OID, C_UID and C_TSTAMP are true and those for C_TYPE and C_ACL false, the
		/// combination every C entry in this file uses, alongside the three own members mName,
		/// mTypeCode and rAccountability.
		/// </summary>
		public class COperatingScope
		{
			public const string Name = "COperatingScope";
			public const string ModelName = "OperatingScope";
			/// <summary>
			/// IsAbstract is false in every entry of this file; unlike IsReadOnly it is a real
			/// bool, so it can be tested directly in a condition.
			/// </summary>
			public const bool IsAbstract = false;
			/// <summary>
			/// The five Has flags pair by name with the base-column descriptors at the top:
			/// HasC_OID with C_OID, HasC_TStamp with C_TSTAMP and so on. Reading them together
			/// tells which of those five shared descriptors go with this entry.
			/// </summary>
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mName
			{
				public const string Name = "mName";
				public const string ModelName = "name";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				/// <summary>
				/// Built by the same "@" + Name rule; if Name were edited, both this value and
				/// SSSPUpdateFlagName below would change together, since neither is a separate
				/// literal.
				/// </summary>
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Char of length 1, a single fixed-width character. The same shape (Char, 1,
			/// mandatory) recurs as mTypeCode in CParty, CItemType, CProtocol, CItem, CUnit,
			/// CRecordingConcept and CAssociativeFunction, and as mTypecode with a lower-case c in
			/// CDependency and CReference.
			/// </summary>
			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Reference stored as a UniqueIdentifier, the type every r-prefixed member in this
			/// file uses, with length 0. It is mandatory here. A nested class of the same name in
			/// RTask_accountability has the relation shape instead, with New and Old parameter
			/// names and no update flag, so the two cannot be swapped.
			/// </summary>
			public class rAccountability
			{
				public const string Name = "rAccountability";
				public const string ModelName = "accountability";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name for this entry; in every entry of this file it equals the outer Name
			/// exactly ("COperatingScope" here), so a lookup by either string finds the same table.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "COperatingScope";
			}
			
			/// <summary>
			/// Two view names following a fixed pattern on ModelName: Name is "VXBMC_" + ModelName
			/// and AccCtrlName is "VBMC_" + ModelName, giving "VXBMC_OperatingScope" and
			/// "VBMC_OperatingScope". They are written as literals, not built from ModelName, so
			/// renaming the model means editing them by hand.
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_OperatingScope";
				public const string AccCtrlName = "VBMC_OperatingScope";
			}

			/// <summary>
			/// Six procedure names in two trios: Insert, Update and Delete start with "SPXBM", the
			/// AccCtrl trio starts with "SPBM" (no X); both continue with Ins, Upd or Del and then
			/// "C_" + ModelName. Worked: Update here is "SPXBMUpd" + "C_OperatingScope". Like the
			/// view names they are literals, so they stay as written if ModelName changes.
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_OperatingScope";
				public const string Update = "SPXBMUpdC_OperatingScope";
				public const string Delete = "SPXBMDelC_OperatingScope";
				public const string AccCtrlInsert = "SPBMInsC_OperatingScope";
				public const string AccCtrlUpdate = "SPBMUpdC_OperatingScope";
				public const string AccCtrlDelete = "SPBMDelC_OperatingScope";
			}

		}
		
		/// <summary>
		/// Party entry with seventeen member descriptors, every one marked IsMandatory true,
		/// including the rType reference. It uses the same base-column flags as COperatingScope and
		/// the same naming pattern for its table, views and procedures.
		/// </summary>
		public class CParty
		{
			public const string Name = "CParty";
			public const string ModelName = "Party";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			/// <summary>
			/// Same descriptor as COperatingScope.mName (VarChar 80, mandatory) but a separate
			/// nested type; code must qualify it as CParty.mName to get this one.
			/// </summary>
			public class mName
			{
				public const string Name = "mName";
				public const string ModelName = "name";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mName2
			{
				public const string Name = "mName2";
				public const string ModelName = "name2";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar limited to 8 characters, far narrower than CItem.mShortName, which allows
			/// 40; a value valid for one entry can overflow the other's declared size.
			/// </summary>
			public class mShortName
			{
				public const string Name = "mShortName";
				public const string ModelName = "shortName";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Bit column, so SSDBLength stays 0; it is mandatory like every other member of this
			/// entry.
			/// </summary>
			public class mIsHistorical
			{
				public const string Name = "mIsHistorical";
				public const string ModelName = "isHistorical";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Location-related text fields from here through mTimeZone are VarChar 80, except
			/// mCountryCode and mDistrict, which are limited to 8.
			/// </summary>
			public class mLocationName
			{
				public const string Name = "mLocationName";
				public const string ModelName = "locationName";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mRegion
			{
				public const string Name = "mRegion";
				public const string ModelName = "region";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mCountry
			{
				public const string Name = "mCountry";
				public const string ModelName = "country";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar of only 8 characters, the same limit as mDistrict below and mShortName
			/// above, against 80 for the surrounding address fields.
			/// </summary>
			public class mCountryCode
			{
				public const string Name = "mCountryCode";
				public const string ModelName = "countryCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mDistrict
			{
				public const string Name = "mDistrict";
				public const string ModelName = "district";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mAddress1
			{
				public const string Name = "mAddress1";
				public const string ModelName = "address1";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mAddress2
			{
				public const string Name = "mAddress2";
				public const string ModelName = "address2";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Contact fields mPhone, mMail and mFax all share VarChar 80 and are mandatory.
			/// </summary>
			public class mPhone
			{
				public const string Name = "mPhone";
				public const string ModelName = "phone";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mMail
			{
				public const string Name = "mMail";
				public const string ModelName = "mail";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mFax
			{
				public const string Name = "mFax";
				public const string ModelName = "fax";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 80, stored as text rather than a numeric offset.
			/// </summary>
			public class mTimeZone
			{
				public const string Name = "mTimeZone";
				public const string ModelName = "timeZone";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory UniqueIdentifier reference; CAccountability.rType has the same Name but is
			/// optional, and CItem.rType is mandatory, so the flag must be read from the specific
			/// entry.
			/// </summary>
			public class rType
			{
				public const string Name = "rType";
				public const string ModelName = "type";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CParty", identical to the outer Name as in every entry here.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CParty";
			}
			
			/// <summary>
			/// Derived by the view pattern: "VXBMC_" + "Party" and "VBMC_" + "Party".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Party";
				public const string AccCtrlName = "VBMC_Party";
			}

			/// <summary>
			/// Worked from the procedure pattern: Insert is "SPXBM" + "Ins" + "C_" + "Party", and
			/// AccCtrlDelete is "SPBM" + "Del" + "C_" + "Party".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Party";
				public const string Update = "SPXBMUpdC_Party";
				public const string Delete = "SPXBMDelC_Party";
				public const string AccCtrlInsert = "SPBMInsC_Party";
				public const string AccCtrlUpdate = "SPBMUpdC_Party";
				public const string AccCtrlDelete = "SPBMDelC_Party";
			}

		}
		
		/// <summary>
		/// Image entry with six members, every one mandatory: a binary image, three VarChar 80 file
		/// fields, a DateTime and a UniqueIdentifier.
		/// </summary>
		public class CImage
		{
			public const string Name = "CImage";
			public const string ModelName = "Image";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			/// <summary>
			/// SqlDbType.Image holds variable-length binary data; no size is declared, so
			/// SSDBLength is 0. The same Image/0 pairing appears on CRecordingConceptImage.mImage
			/// and CRecording.mBlobValue.
			/// </summary>
			public class mImage
			{
				public const string Name = "mImage";
				public const string ModelName = "image";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Image;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Here mPath is VarChar 80 text, whereas CTask, CItem and CRecordingConcept declare
			/// mPath as VarBinary 400; code that keys on the member name alone, without the outer
			/// entry, would apply the wrong type and length.
			/// </summary>
			public class mPath
			{
				public const string Name = "mPath";
				public const string ModelName = "path";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mFilename
			{
				public const string Name = "mFilename";
				public const string ModelName = "filename";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mFileextension
			{
				public const string Name = "mFileextension";
				public const string ModelName = "fileextension";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// DateTime with length 0; mandatory, unlike most dates in CTask.
			/// </summary>
			public class mCreatedOn
			{
				public const string Name = "mCreatedOn";
				public const string ModelName = "createdOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mReference
			{
				public const string Name = "mReference";
				public const string ModelName = "reference";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CImage", equal to the outer Name.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CImage";
			}
			
			/// <summary>
			/// "VXBMC_Image" and "VBMC_Image", following the view pattern.
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Image";
				public const string AccCtrlName = "VBMC_Image";
			}

			/// <summary>
			/// "SPXBMInsC_Image" through "SPBMDelC_Image", following the procedure pattern with
			/// "C_Image" as the suffix.
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Image";
				public const string Update = "SPXBMUpdC_Image";
				public const string Delete = "SPXBMDelC_Image";
				public const string AccCtrlInsert = "SPBMInsC_Image";
				public const string AccCtrlUpdate = "SPBMUpdC_Image";
				public const string AccCtrlDelete = "SPBMDelC_Image";
			}

		}
		
		/// <summary>
		/// Accountability entry with six members and mixed IsMandatory: mName, mStartedOn and
		/// rResponsible are required, while mEndedOn, rCommisioner and rType are not.
		/// </summary>
		public class CAccountability
		{
			public const string Name = "CAccountability";
			public const string ModelName = "Accountability";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			/// <summary>
			/// VarChar 80, mandatory, like mName in most entries.
			/// </summary>
			public class mName
			{
				public const string Name = "mName";
				public const string ModelName = "name";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// DateTime, mandatory; its counterpart mEndedOn below is optional, so an entry may
			/// carry a start without an end.
			/// </summary>
			public class mStartedOn
			{
				public const string Name = "mStartedOn";
				public const string ModelName = "startedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mEndedOn
			{
				public const string Name = "mEndedOn";
				public const string ModelName = "endedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rCommisioner
			{
				public const string Name = "rCommisioner";
				public const string ModelName = "commisioner";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory reference, the only required reference in this entry.
			/// </summary>
			public class rResponsible
			{
				public const string Name = "rResponsible";
				public const string ModelName = "responsible";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Optional here, while CParty.rType and CItem.rType are mandatory.
			/// </summary>
			public class rType
			{
				public const string Name = "rType";
				public const string ModelName = "type";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CAccountability".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CAccountability";
			}
			
			/// <summary>
			/// "VXBMC_Accountability" and "VBMC_Accountability", following the view pattern.
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Accountability";
				public const string AccCtrlName = "VBMC_Accountability";
			}

			/// <summary>
			/// Procedure names follow the pattern with "C_Accountability"; e.g. Delete is
			/// "SPXBMDelC_Accountability".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Accountability";
				public const string Update = "SPXBMUpdC_Accountability";
				public const string Delete = "SPXBMDelC_Accountability";
				public const string AccCtrlInsert = "SPBMInsC_Accountability";
				public const string AccCtrlUpdate = "SPBMUpdC_Accountability";
				public const string AccCtrlDelete = "SPBMDelC_Accountability";
			}

		}
		
		/// <summary>
		/// Task entry, the largest here with thirty-four members. Its mandatory flags follow a
		/// clear rule: every DateTime member (proposed, implemented, completed, abandoned,
		/// estimated and time-window dates) is optional, every reference is optional, and every
		/// other member, whether VarChar, Bit, Float, Int or VarBinary, is mandatory.
		/// </summary>
		public class CTask
		{
			public const string Name = "CTask";
			public const string ModelName = "Task";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			/// <summary>
			/// VarChar 400, five times the 80 used for mName in most other entries; a 100-character
			/// name fits here but not in CParty.mName.
			/// </summary>
			public class mName
			{
				public const string Name = "mName";
				public const string ModelName = "name";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 400;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 1000, the widest text length in this file, shared with the mDescription
			/// members of CProtocol, CUnit and CRecordingConcept; CItem.mDescription allows only
			/// 100.
			/// </summary>
			public class mDescription
			{
				public const string Name = "mDescription";
				public const string ModelName = "description";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 1000;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 10, text rather than a number, the same shape as CItem.mNumber;
			/// CConversionRatio.mNumber, by contrast, is Float.
			/// </summary>
			public class mNumber
			{
				public const string Name = "mNumber";
				public const string ModelName = "number";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mProposedOn
			{
				public const string Name = "mProposedOn";
				public const string ModelName = "proposedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 255; the three comment fields mProposedComment, mImplementedComment and
			/// mCompletedComment share this length and are all mandatory.
			/// </summary>
			public class mProposedComment
			{
				public const string Name = "mProposedComment";
				public const string ModelName = "proposedComment";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 255;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mImplementedOn
			{
				public const string Name = "mImplementedOn";
				public const string ModelName = "implementedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mImplementedComment
			{
				public const string Name = "mImplementedComment";
				public const string ModelName = "implementedComment";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 255;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 80, mandatory, even though the implemented date beside it is optional.
			/// </summary>
			public class mImplementedAt
			{
				public const string Name = "mImplementedAt";
				public const string ModelName = "implementedAt";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mCompletedOn
			{
				public const string Name = "mCompletedOn";
				public const string ModelName = "completedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mCompletedComment
			{
				public const string Name = "mCompletedComment";
				public const string ModelName = "completedComment";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 255;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Optional DateTime, like every date member of this entry.
			/// </summary>
			public class mAbandonedOn
			{
				public const string Name = "mAbandonedOn";
				public const string ModelName = "abandonedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// First of four Bit flags (mIsPlan, mIsProposed, mIsImplemented, mIsCompleted), each
			/// mandatory with length 0.
			/// </summary>
			public class mIsPlan
			{
				public const string Name = "mIsPlan";
				public const string ModelName = "isPlan";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsProposed
			{
				public const string Name = "mIsProposed";
				public const string ModelName = "isProposed";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsImplemented
			{
				public const string Name = "mIsImplemented";
				public const string ModelName = "isImplemented";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsCompleted
			{
				public const string Name = "mIsCompleted";
				public const string ModelName = "isCompleted";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// The two estimated dates and the two time-window dates that follow are optional
			/// DateTime values with length 0.
			/// </summary>
			public class mEstimatedImplementedOn
			{
				public const string Name = "mEstimatedImplementedOn";
				public const string ModelName = "estimatedImplementedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mEstimatedCompletedOn
			{
				public const string Name = "mEstimatedCompletedOn";
				public const string ModelName = "estimatedCompletedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mStartTimeWindow
			{
				public const string Name = "mStartTimeWindow";
				public const string ModelName = "startTimeWindow";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mEndTimeWindow
			{
				public const string Name = "mEndTimeWindow";
				public const string ModelName = "endTimeWindow";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// SqlDbType.Float is SQL Server's float, an eight-byte double-precision value, hence
			/// no length. The three cost amounts and mPercentageComplete share this type and are
			/// mandatory.
			/// </summary>
			public class mProposedCostAmount
			{
				public const string Name = "mProposedCostAmount";
				public const string ModelName = "proposedCostAmount";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mImplementedCostAmount
			{
				public const string Name = "mImplementedCostAmount";
				public const string ModelName = "implementedCostAmount";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mCompletedCostAmount
			{
				public const string Name = "mCompletedCostAmount";
				public const string ModelName = "completedCostAmount";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Float, mandatory; the descriptor fixes only type and size, no range is recorded
			/// here.
			/// </summary>
			public class mPercentageComplete
			{
				public const string Name = "mPercentageComplete";
				public const string ModelName = "percentageComplete";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Int with length 0; mandatory.
			/// </summary>
			public class mNChildren
			{
				public const string Name = "mNChildren";
				public const string ModelName = "nChildren";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Binary path capped at 400 bytes, not text. The same trio of VarBinary 400 mPath with
			/// Int mNChildren and mLevel also appears in CItem and CRecordingConcept.
			/// </summary>
			public class mPath
			{
				public const string Name = "mPath";
				public const string ModelName = "path";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarBinary;
				public const int SSDBLength = 400;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Int, mandatory, the third member of the mNChildren/mPath/mLevel trio.
			/// </summary>
			public class mLevel
			{
				public const string Name = "mLevel";
				public const string ModelName = "level";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 10, mandatory; CRecording.mPmodRef and CItem.mPmodRef have the same shape.
			/// </summary>
			public class mPmodRef
			{
				public const string Name = "mPmodRef";
				public const string ModelName = "pmodRef";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Optional reference here, while CProtocolReference.rParent is mandatory.
			/// </summary>
			public class rParent
			{
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProtocol
			{
				public const string Name = "rProtocol";
				public const string ModelName = "protocol";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rCompletedBy
			{
				public const string Name = "rCompletedBy";
				public const string ModelName = "completedBy";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rImplementedBy
			{
				public const string Name = "rImplementedBy";
				public const string ModelName = "implementedBy";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProposedBy
			{
				public const string Name = "rProposedBy";
				public const string ModelName = "proposedBy";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rCurrency
			{
				public const string Name = "rCurrency";
				public const string ModelName = "currency";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rItem
			{
				public const string Name = "rItem";
				public const string ModelName = "item";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CTask".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CTask";
			}
			
			/// <summary>
			/// "VXBMC_Task" and "VBMC_Task".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Task";
				public const string AccCtrlName = "VBMC_Task";
			}

			/// <summary>
			/// Procedure names with suffix "C_Task"; e.g. AccCtrlUpdate is "SPBMUpdC_Task".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Task";
				public const string Update = "SPXBMUpdC_Task";
				public const string Delete = "SPXBMDelC_Task";
				public const string AccCtrlInsert = "SPBMInsC_Task";
				public const string AccCtrlUpdate = "SPBMUpdC_Task";
				public const string AccCtrlDelete = "SPBMDelC_Task";
			}

		}
		
		public class RTask_accountability
		{
			public const string Name = "RTask_accountability";
			public const string ModelName = "Task_accountability";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rTask
			{
				public const string Name = "rTask";
				public const string ModelName = "task";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				/// <summary>
				/// The New and Old names give each end two more parameter names derived from the
				/// same stem, so one call can carry a current and a replacement id for that end
				/// without a clash.
				/// </summary>
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rAccountability
			{
				public const string Name = "rAccountability";
				public const string ModelName = "accountability";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RTask_accountability", equal to the outer Name as for C entries.
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RTask_accountability";
			}
			
			/// <summary>
			/// Relation views swap the C for an R: "VXBMR_" + "Task_accountability" and "VBMR_" +
			/// "Task_accountability".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_Task_accountability";
				public const string AccCtrlName = "VBMR_Task_accountability";
			}

			/// <summary>
			/// Same Ins/Upd/Del split and X/no-X prefixes as C entries, with "R_" in place of "C_";
			/// e.g. Delete is "SPXBMDelR_Task_accountability".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_Task_accountability";
				public const string Update = "SPXBMUpdR_Task_accountability";
				public const string Delete = "SPXBMDelR_Task_accountability";
				public const string AccCtrlInsert = "SPBMInsR_Task_accountability";
				public const string AccCtrlUpdate = "SPBMUpdR_Task_accountability";
				public const string AccCtrlDelete = "SPBMDelR_Task_accountability";
			}

		}
		
		/// <summary>
		/// Item-type entry with three members: mandatory mTypeCode and mName, and an optional
		/// rSuper reference.
		/// </summary>
		public class CItemType
		{
			public const string Name = "CItemType";
			public const string ModelName = "ItemType";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mName
			{
				public const string Name = "mName";
				public const string ModelName = "name";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Optional reference. Similar members elsewhere are spelled rSuperType (CItem) and
			/// rSupertype (CRecordingConcept); each Name yields its own parameter name, so the
			/// spelling must match the entry used.
			/// </summary>
			public class rSuper
			{
				public const string Name = "rSuper";
				public const string ModelName = "super";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CItemType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CItemType";
			}
			
			/// <summary>
			/// "VXBMC_ItemType" and "VBMC_ItemType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_ItemType";
				public const string AccCtrlName = "VBMC_ItemType";
			}

			/// <summary>
			/// Procedure names with suffix "C_ItemType"; e.g. Insert is "SPXBMInsC_ItemType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_ItemType";
				public const string Update = "SPXBMUpdC_ItemType";
				public const string Delete = "SPXBMDelC_ItemType";
				public const string AccCtrlInsert = "SPBMInsC_ItemType";
				public const string AccCtrlUpdate = "SPBMUpdC_ItemType";
				public const string AccCtrlDelete = "SPBMDelC_ItemType";
			}

		}
		
		public class ROperatingScope_itemType
		{
			public const string Name = "ROperatingScope_itemType";
			public const string ModelName = "OperatingScope_itemType";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rMaintenanceScope
			{
				public const string Name = "rMaintenanceScope";
				public const string ModelName = "maintenanceScope";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rItemType
			{
				public const string Name = "rItemType";
				public const string ModelName = "itemType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "ROperatingScope_itemType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "ROperatingScope_itemType";
			}
			
			/// <summary>
			/// "VXBMR_OperatingScope_itemType" and "VBMR_OperatingScope_itemType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_OperatingScope_itemType";
				public const string AccCtrlName = "VBMR_OperatingScope_itemType";
			}

			/// <summary>
			/// Procedure names with suffix "R_OperatingScope_itemType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_OperatingScope_itemType";
				public const string Update = "SPXBMUpdR_OperatingScope_itemType";
				public const string Delete = "SPXBMDelR_OperatingScope_itemType";
				public const string AccCtrlInsert = "SPBMInsR_OperatingScope_itemType";
				public const string AccCtrlUpdate = "SPBMUpdR_OperatingScope_itemType";
				public const string AccCtrlDelete = "SPBMDelR_OperatingScope_itemType";
			}

		}
		
		/// <summary>
		/// Protocol entry with five members; only rPossiblePhenomenonType is optional.
		/// </summary>
		public class CProtocol
		{
			public const string Name = "CProtocol";
			public const string ModelName = "Protocol";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar of 8 characters, mandatory.
			/// </summary>
			public class mCode
			{
				public const string Name = "mCode";
				public const string ModelName = "code";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 1000, the same width as CTask.mDescription.
			/// </summary>
			public class mDescription
			{
				public const string Name = "mDescription";
				public const string ModelName = "description";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 1000;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rPossiblePhenomenonType
			{
				public const string Name = "rPossiblePhenomenonType";
				public const string ModelName = "possiblePhenomenonType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CProtocol".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CProtocol";
			}
			
			/// <summary>
			/// "VXBMC_Protocol" and "VBMC_Protocol".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Protocol";
				public const string AccCtrlName = "VBMC_Protocol";
			}

			/// <summary>
			/// Procedure names with suffix "C_Protocol".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Protocol";
				public const string Update = "SPXBMUpdC_Protocol";
				public const string Delete = "SPXBMDelC_Protocol";
				public const string AccCtrlInsert = "SPBMInsC_Protocol";
				public const string AccCtrlUpdate = "SPBMUpdC_Protocol";
				public const string AccCtrlDelete = "SPBMDelC_Protocol";
			}

		}
		
		public class ROperatingScope_protocol
		{
			public const string Name = "ROperatingScope_protocol";
			public const string ModelName = "OperatingScope_protocol";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rProtocolScope
			{
				public const string Name = "rProtocolScope";
				public const string ModelName = "protocolScope";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rProtocol
			{
				public const string Name = "rProtocol";
				public const string ModelName = "protocol";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "ROperatingScope_protocol".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "ROperatingScope_protocol";
			}
			
			/// <summary>
			/// "VXBMR_OperatingScope_protocol" and "VBMR_OperatingScope_protocol".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_OperatingScope_protocol";
				public const string AccCtrlName = "VBMR_OperatingScope_protocol";
			}

			/// <summary>
			/// Procedure names with suffix "R_OperatingScope_protocol".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_OperatingScope_protocol";
				public const string Update = "SPXBMUpdR_OperatingScope_protocol";
				public const string Delete = "SPXBMDelR_OperatingScope_protocol";
				public const string AccCtrlInsert = "SPBMInsR_OperatingScope_protocol";
				public const string AccCtrlUpdate = "SPBMUpdR_OperatingScope_protocol";
				public const string AccCtrlDelete = "SPBMDelR_OperatingScope_protocol";
			}

		}
		
		/// <summary>
		/// Party-type entry with a single mandatory mName of VarChar 80 besides the three
		/// base-column flags.
		/// </summary>
		public class CPartyType
		{
			public const string Name = "CPartyType";
			public const string ModelName = "PartyType";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CPartyType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CPartyType";
			}
			
			/// <summary>
			/// "VXBMC_PartyType" and "VBMC_PartyType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_PartyType";
				public const string AccCtrlName = "VBMC_PartyType";
			}

			/// <summary>
			/// Procedure names with suffix "C_PartyType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_PartyType";
				public const string Update = "SPXBMUpdC_PartyType";
				public const string Delete = "SPXBMDelC_PartyType";
				public const string AccCtrlInsert = "SPBMInsC_PartyType";
				public const string AccCtrlUpdate = "SPBMUpdC_PartyType";
				public const string AccCtrlDelete = "SPBMDelC_PartyType";
			}

		}
		
		/// <summary>
		/// Accountability-type entry, the same single-member shape as CPartyType.
		/// </summary>
		public class CAccountabilityType
		{
			public const string Name = "CAccountabilityType";
			public const string ModelName = "AccountabilityType";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CAccountabilityType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CAccountabilityType";
			}
			
			/// <summary>
			/// "VXBMC_AccountabilityType" and "VBMC_AccountabilityType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_AccountabilityType";
				public const string AccCtrlName = "VBMC_AccountabilityType";
			}

			/// <summary>
			/// Procedure names with suffix "C_AccountabilityType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_AccountabilityType";
				public const string Update = "SPXBMUpdC_AccountabilityType";
				public const string Delete = "SPXBMDelC_AccountabilityType";
				public const string AccCtrlInsert = "SPBMInsC_AccountabilityType";
				public const string AccCtrlUpdate = "SPBMUpdC_AccountabilityType";
				public const string AccCtrlDelete = "SPBMDelC_AccountabilityType";
			}

		}
		
		public class RAccountabilityType_commisioners
		{
			public const string Name = "RAccountabilityType_commisioners";
			public const string ModelName = "AccountabilityType_commisioners";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rCommisiones
			{
				public const string Name = "rCommisiones";
				public const string ModelName = "commisiones";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rCommisioners
			{
				public const string Name = "rCommisioners";
				public const string ModelName = "commisioners";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RAccountabilityType_commisioners".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RAccountabilityType_commisioners";
			}
			
			/// <summary>
			/// "VXBMR_AccountabilityType_commisioners" and "VBMR_AccountabilityType_commisioners".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_AccountabilityType_commisioners";
				public const string AccCtrlName = "VBMR_AccountabilityType_commisioners";
			}

			/// <summary>
			/// Procedure names with suffix "R_AccountabilityType_commisioners".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_AccountabilityType_commisioners";
				public const string Update = "SPXBMUpdR_AccountabilityType_commisioners";
				public const string Delete = "SPXBMDelR_AccountabilityType_commisioners";
				public const string AccCtrlInsert = "SPBMInsR_AccountabilityType_commisioners";
				public const string AccCtrlUpdate = "SPBMUpdR_AccountabilityType_commisioners";
				public const string AccCtrlDelete = "SPBMDelR_AccountabilityType_commisioners";
			}

		}
		
		/// <summary>
		/// Relation with ends rResponsibles and rReports, both mandatory UniqueIdentifier
		/// references with New and Old parameter names.
		/// </summary>
		public class RPartyType_reports
		{
			public const string Name = "RPartyType_reports";
			public const string ModelName = "PartyType_reports";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rResponsibles
			{
				public const string Name = "rResponsibles";
				public const string ModelName = "responsibles";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rReports
			{
				public const string Name = "rReports";
				public const string ModelName = "reports";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RPartyType_reports".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RPartyType_reports";
			}
			
			/// <summary>
			/// "VXBMR_PartyType_reports" and "VBMR_PartyType_reports".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_PartyType_reports";
				public const string AccCtrlName = "VBMR_PartyType_reports";
			}

			/// <summary>
			/// Procedure names with suffix "R_PartyType_reports".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_PartyType_reports";
				public const string Update = "SPXBMUpdR_PartyType_reports";
				public const string Delete = "SPXBMDelR_PartyType_reports";
				public const string AccCtrlInsert = "SPBMInsR_PartyType_reports";
				public const string AccCtrlUpdate = "SPBMUpdR_PartyType_reports";
				public const string AccCtrlDelete = "SPBMDelR_PartyType_reports";
			}

		}
		
		/// <summary>
		/// Dependency entry: a one-character type code and two mandatory references, rPrevious and
		/// rNext.
		/// </summary>
		public class CDependency
		{
			public const string Name = "CDependency";
			public const string ModelName = "Dependency";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mTypecode
			{
				public const string Name = "mTypecode";
				public const string ModelName = "typecode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory reference; rNext below has the identical shape, so only Name separates the
			/// two parameters.
			/// </summary>
			public class rPrevious
			{
				public const string Name = "rPrevious";
				public const string ModelName = "previous";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rNext
			{
				public const string Name = "rNext";
				public const string ModelName = "next";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CDependency".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CDependency";
			}
			
			/// <summary>
			/// "VXBMC_Dependency" and "VBMC_Dependency".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Dependency";
				public const string AccCtrlName = "VBMC_Dependency";
			}

			/// <summary>
			/// Procedure names with suffix "C_Dependency".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Dependency";
				public const string Update = "SPXBMUpdC_Dependency";
				public const string Delete = "SPXBMDelC_Dependency";
				public const string AccCtrlInsert = "SPBMInsC_Dependency";
				public const string AccCtrlUpdate = "SPBMUpdC_Dependency";
				public const string AccCtrlDelete = "SPBMDelC_Dependency";
			}

		}
		
		/// <summary>
		/// Reference entry with a lower-case mTypecode and four references, of which only rPlan is
		/// mandatory.
		/// </summary>
		public class CReference
		{
			public const string Name = "CReference";
			public const string ModelName = "Reference";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mTypecode
			{
				public const string Name = "mTypecode";
				public const string ModelName = "typecode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProtocolReference
			{
				public const string Name = "rProtocolReference";
				public const string ModelName = "protocolReference";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rReferencedTask
			{
				public const string Name = "rReferencedTask";
				public const string ModelName = "referencedTask";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// The one mandatory reference in this entry; the other three are optional.
			/// </summary>
			public class rPlan
			{
				public const string Name = "rPlan";
				public const string ModelName = "plan";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rReferencedRecording
			{
				public const string Name = "rReferencedRecording";
				public const string ModelName = "referencedRecording";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CReference".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CReference";
			}
			
			/// <summary>
			/// "VXBMC_Reference" and "VBMC_Reference".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Reference";
				public const string AccCtrlName = "VBMC_Reference";
			}

			/// <summary>
			/// Procedure names with suffix "C_Reference".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Reference";
				public const string Update = "SPXBMUpdC_Reference";
				public const string Delete = "SPXBMDelC_Reference";
				public const string AccCtrlInsert = "SPBMInsC_Reference";
				public const string AccCtrlUpdate = "SPBMUpdC_Reference";
				public const string AccCtrlDelete = "SPBMDelC_Reference";
			}

		}
		
		/// <summary>
		/// Suspension entry: a name, a mandatory start date, an optional end date and a mandatory
		/// task reference.
		/// </summary>
		public class CSuspension
		{
			public const string Name = "CSuspension";
			public const string ModelName = "Suspension";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory DateTime, unlike the optional dates of CTask; mSuspensionLiftedOn below is
			/// optional.
			/// </summary>
			public class mSuspendedOn
			{
				public const string Name = "mSuspendedOn";
				public const string ModelName = "suspendedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mSuspensionLiftedOn
			{
				public const string Name = "mSuspensionLiftedOn";
				public const string ModelName = "suspensionLiftedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory here, while CRecording.rTask is optional and RTask_accountability.rTask
			/// has the relation shape.
			/// </summary>
			public class rTask
			{
				public const string Name = "rTask";
				public const string ModelName = "task";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CSuspension".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CSuspension";
			}
			
			/// <summary>
			/// "VXBMC_Suspension" and "VBMC_Suspension".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Suspension";
				public const string AccCtrlName = "VBMC_Suspension";
			}

			/// <summary>
			/// Procedure names with suffix "C_Suspension".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Suspension";
				public const string Update = "SPXBMUpdC_Suspension";
				public const string Delete = "SPXBMDelC_Suspension";
				public const string AccCtrlInsert = "SPBMInsC_Suspension";
				public const string AccCtrlUpdate = "SPBMUpdC_Suspension";
				public const string AccCtrlDelete = "SPBMDelC_Suspension";
			}

		}
		
		/// <summary>
		/// Entry made only of references: both rParent and rReferredProtocol are mandatory and
		/// there are no m-prefixed members.
		/// </summary>
		public class CProtocolReference
		{
			public const string Name = "CProtocolReference";
			public const string ModelName = "ProtocolReference";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rParent
			{
				public const string Name = "rParent";
				public const string ModelName = "parent";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rReferredProtocol
			{
				public const string Name = "rReferredProtocol";
				public const string ModelName = "referredProtocol";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CProtocolReference".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CProtocolReference";
			}
			
			/// <summary>
			/// "VXBMC_ProtocolReference" and "VBMC_ProtocolReference".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_ProtocolReference";
				public const string AccCtrlName = "VBMC_ProtocolReference";
			}

			/// <summary>
			/// Procedure names with suffix "C_ProtocolReference".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_ProtocolReference";
				public const string Update = "SPXBMUpdC_ProtocolReference";
				public const string Delete = "SPXBMDelC_ProtocolReference";
				public const string AccCtrlInsert = "SPBMInsC_ProtocolReference";
				public const string AccCtrlUpdate = "SPBMUpdC_ProtocolReference";
				public const string AccCtrlDelete = "SPBMDelC_ProtocolReference";
			}

		}
		
		/// <summary>
		/// Recording entry with thirty members: ten mandatory Bit flags, five optional typed value
		/// columns (Image, DateTime, Int, Float, VarChar 80), an optional VarChar 8
		/// mMeasurementDataType, a mandatory mValidityEndedOn, an optional mRecordedOn, a mandatory
		/// mPmodRef, and ten references, all optional.
		/// </summary>
		public class CRecording
		{
			public const string Name = "CRecording";
			public const string ModelName = "Recording";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// First of ten Bit flags running to mIsNonConformity; each has length 0 and is
			/// mandatory.
			/// </summary>
			public class mIsMeasurement
			{
				public const string Name = "mIsMeasurement";
				public const string ModelName = "isMeasurement";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsPresence
			{
				public const string Name = "mIsPresence";
				public const string ModelName = "isPresence";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsAbsence
			{
				public const string Name = "mIsAbsence";
				public const string ModelName = "isAbsence";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsQualitativeRecording
			{
				public const string Name = "mIsQualitativeRecording";
				public const string ModelName = "isQualitativeRecording";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsHypothesis
			{
				public const string Name = "mIsHypothesis";
				public const string ModelName = "isHypothesis";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsActiveRecording
			{
				public const string Name = "mIsActiveRecording";
				public const string ModelName = "isActiveRecording";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsProjection
			{
				public const string Name = "mIsProjection";
				public const string ModelName = "isProjection";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsAssociatedRecording
			{
				public const string Name = "mIsAssociatedRecording";
				public const string ModelName = "isAssociatedRecording";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsRejected
			{
				public const string Name = "mIsRejected";
				public const string ModelName = "isRejected";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIsNonConformity
			{
				public const string Name = "mIsNonConformity";
				public const string ModelName = "isNonConformity";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// DateTime that is mandatory, unlike mRecordedOn and mDateValue in this entry, which
			/// are optional.
			/// </summary>
			public class mValidityEndedOn
			{
				public const string Name = "mValidityEndedOn";
				public const string ModelName = "validityEndedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// First of five value columns of different SQL types; all five are optional, so any of
			/// them can be absent for a given row.
			/// </summary>
			public class mBlobValue
			{
				public const string Name = "mBlobValue";
				public const string ModelName = "blobValue";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Image;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mDateValue
			{
				public const string Name = "mDateValue";
				public const string ModelName = "dateValue";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mIntValue
			{
				public const string Name = "mIntValue";
				public const string ModelName = "intValue";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mRealValue
			{
				public const string Name = "mRealValue";
				public const string ModelName = "realValue";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar of 80 characters, the text member among the value columns.
			/// </summary>
			public class mStringValue
			{
				public const string Name = "mStringValue";
				public const string ModelName = "stringValue";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar limited to 8 characters, optional.
			/// </summary>
			public class mMeasurementDataType
			{
				public const string Name = "mMeasurementDataType";
				public const string ModelName = "measurementDataType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mRecordedOn
			{
				public const string Name = "mRecordedOn";
				public const string ModelName = "recordedOn";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 10, mandatory, the same shape as CTask.mPmodRef and CItem.mPmodRef.
			/// </summary>
			public class mPmodRef
			{
				public const string Name = "mPmodRef";
				public const string ModelName = "pmodRef";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rItem
			{
				public const string Name = "rItem";
				public const string ModelName = "item";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRejected
			{
				public const string Name = "rRejected";
				public const string ModelName = "rejected";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Optional here, while CSuspension.rTask is mandatory.
			/// </summary>
			public class rTask
			{
				public const string Name = "rTask";
				public const string ModelName = "task";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rFollowUp
			{
				public const string Name = "rFollowUp";
				public const string ModelName = "followUp";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRecordedBy
			{
				public const string Name = "rRecordedBy";
				public const string ModelName = "recordedBy";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rReplaced
			{
				public const string Name = "rReplaced";
				public const string ModelName = "replaced";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rPhenomenonType
			{
				public const string Name = "rPhenomenonType";
				public const string ModelName = "phenomenonType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRecordingConcept
			{
				public const string Name = "rRecordingConcept";
				public const string ModelName = "recordingConcept";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rAssocativeFunction
			{
				public const string Name = "rAssociativeFunction";
				public const string ModelName = "assocativeFunction";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProtocol
			{
				public const string Name = "rProtocol";
				public const string ModelName = "protocol";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CRecording".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CRecording";
			}
			
			/// <summary>
			/// "VXBMC_Recording" and "VBMC_Recording".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Recording";
				public const string AccCtrlName = "VBMC_Recording";
			}

			/// <summary>
			/// Procedure names with suffix "C_Recording".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Recording";
				public const string Update = "SPXBMUpdC_Recording";
				public const string Delete = "SPXBMDelC_Recording";
				public const string AccCtrlInsert = "SPBMInsC_Recording";
				public const string AccCtrlUpdate = "SPBMUpdC_Recording";
				public const string AccCtrlDelete = "SPBMDelC_Recording";
			}

		}
		
		/// <summary>
		/// Item entry with thirty members: every m-prefixed member and rType are mandatory, while
		/// the other nine references are optional.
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 40, against only 8 for CParty.mShortName.
			/// </summary>
			public class mShortName
			{
				public const string Name = "mShortName";
				public const string ModelName = "shortName";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 40;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 100, a tenth of the 1000 used by mDescription in CTask, CProtocol, CUnit and
			/// CRecordingConcept.
			/// </summary>
			public class mDescription
			{
				public const string Name = "mDescription";
				public const string ModelName = "description";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 100;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mNumber
			{
				public const string Name = "mNumber";
				public const string ModelName = "number";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mNumber2
			{
				public const string Name = "mNumber2";
				public const string ModelName = "number2";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mContent
			{
				public const string Name = "mContent";
				public const string ModelName = "content";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 40;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar limited to 8 characters, mandatory.
			/// </summary>
			public class mStatus
			{
				public const string Name = "mStatus";
				public const string ModelName = "status";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 8;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mCondition
			{
				public const string Name = "mCondition";
				public const string ModelName = "condition";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeName
			{
				public const string Name = "mTypeName";
				public const string ModelName = "typeName";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Coordinates are stored as VarChar 20 text, not as numbers; mPosY and mPosZ share the
			/// shape, while mVolume and mArea below are Float.
			/// </summary>
			public class mPosX
			{
				public const string Name = "mPosX";
				public const string ModelName = "posX";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 20;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mPosY
			{
				public const string Name = "mPosY";
				public const string ModelName = "posY";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 20;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mPosZ
			{
				public const string Name = "mPosZ";
				public const string ModelName = "posZ";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 20;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarChar 200, held as text and mandatory.
			/// </summary>
			public class mBoundingBox
			{
				public const string Name = "mBoundingBox";
				public const string ModelName = "boundingBox";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 200;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Float values with no length; mVolume and mArea are both mandatory.
			/// </summary>
			public class mVolume
			{
				public const string Name = "mVolume";
				public const string ModelName = "volume";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mArea
			{
				public const string Name = "mArea";
				public const string ModelName = "area";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mNChildren
			{
				public const string Name = "mNChildren";
				public const string ModelName = "nChildren";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// The VarBinary 400 path of the trio shared with CTask and CRecordingConcept,
			/// differing from CImage.mPath, which is VarChar 80.
			/// </summary>
			public class mPath
			{
				public const string Name = "mPath";
				public const string ModelName = "path";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarBinary;
				public const int SSDBLength = 400;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mLevel
			{
				public const string Name = "mLevel";
				public const string ModelName = "level";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mPmodRef
			{
				public const string Name = "mPmodRef";
				public const string ModelName = "pmodRef";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 10;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// Mandatory, the only required reference in this entry.
			/// </summary>
			public class rType
			{
				public const string Name = "rType";
				public const string ModelName = "type";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rDesignation
			{
				public const string Name = "rDesignation";
				public const string ModelName = "designation";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rWhole
			{
				public const string Name = "rWhole";
				public const string ModelName = "whole";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rSuperType
			{
				public const string Name = "rSuperType";
				public const string ModelName = "superType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProduct
			{
				public const string Name = "rProduct";
				public const string ModelName = "product";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rFulfilledBy
			{
				public const string Name = "rFulfilledBy";
				public const string ModelName = "fulfilledBy";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rTypeApprovedProduct
			{
				public const string Name = "rTypeApprovedProduct";
				public const string ModelName = "typeApprovedProduct";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rComponentClassifier
			{
				public const string Name = "rComponentClassifier";
				public const string ModelName = "componentClassifier";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rFunctionClassifier
			{
				public const string Name = "rFunctionClassifier";
				public const string ModelName = "functionClassifier";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rProductSeriesWhole
			{
				public const string Name = "rProductSeriesWhole";
				public const string ModelName = "productSeriesWhole";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CItem".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CItem";
			}
			
			/// <summary>
			/// "VXBMC_Item" and "VBMC_Item".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Item";
				public const string AccCtrlName = "VBMC_Item";
			}

			/// <summary>
			/// Procedure names with suffix "C_Item".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Item";
				public const string Update = "SPXBMUpdC_Item";
				public const string Delete = "SPXBMDelC_Item";
				public const string AccCtrlInsert = "SPBMInsC_Item";
				public const string AccCtrlUpdate = "SPBMUpdC_Item";
				public const string AccCtrlDelete = "SPBMDelC_Item";
			}

		}
		
		public class RRecording_assessment
		{
			public const string Name = "RRecording_assessment";
			public const string ModelName = "Recording_assessment";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rBasis
			{
				public const string Name = "rBasis";
				public const string ModelName = "basis";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rAssessment
			{
				public const string Name = "rAssessment";
				public const string ModelName = "assessment";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RRecording_assessment".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RRecording_assessment";
			}
			
			/// <summary>
			/// "VXBMR_Recording_assessment" and "VBMR_Recording_assessment".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_Recording_assessment";
				public const string AccCtrlName = "VBMR_Recording_assessment";
			}

			/// <summary>
			/// Procedure names with suffix "R_Recording_assessment".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_Recording_assessment";
				public const string Update = "SPXBMUpdR_Recording_assessment";
				public const string Delete = "SPXBMDelR_Recording_assessment";
				public const string AccCtrlInsert = "SPBMInsR_Recording_assessment";
				public const string AccCtrlUpdate = "SPBMUpdR_Recording_assessment";
				public const string AccCtrlDelete = "SPBMDelR_Recording_assessment";
			}

		}
		
		public class RTask_trigger
		{
			public const string Name = "RTask_trigger";
			public const string ModelName = "Task_trigger";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rTriggers
			{
				public const string Name = "rTriggers";
				public const string ModelName = "triggers";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rTrigger
			{
				public const string Name = "rTrigger";
				public const string ModelName = "trigger";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RTask_trigger".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RTask_trigger";
			}
			
			/// <summary>
			/// "VXBMR_Task_trigger" and "VBMR_Task_trigger".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_Task_trigger";
				public const string AccCtrlName = "VBMR_Task_trigger";
			}

			/// <summary>
			/// Procedure names with suffix "R_Task_trigger".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_Task_trigger";
				public const string Update = "SPXBMUpdR_Task_trigger";
				public const string Delete = "SPXBMDelR_Task_trigger";
				public const string AccCtrlInsert = "SPBMInsR_Task_trigger";
				public const string AccCtrlUpdate = "SPBMUpdR_Task_trigger";
				public const string AccCtrlDelete = "SPBMDelR_Task_trigger";
			}

		}
		
		/// <summary>
		/// Unit entry with four mandatory members: name, a VarChar 1000 description, a Float
		/// multiple and a one-character type code.
		/// </summary>
		public class CUnit
		{
			public const string Name = "CUnit";
			public const string ModelName = "Unit";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mDescription
			{
				public const string Name = "mDescription";
				public const string ModelName = "description";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 1000;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mMultiple
			{
				public const string Name = "mMultiple";
				public const string ModelName = "multiple";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CUnit".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CUnit";
			}
			
			/// <summary>
			/// "VXBMC_Unit" and "VBMC_Unit".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Unit";
				public const string AccCtrlName = "VBMC_Unit";
			}

			/// <summary>
			/// Procedure names with suffix "C_Unit".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Unit";
				public const string Update = "SPXBMUpdC_Unit";
				public const string Delete = "SPXBMDelC_Unit";
				public const string AccCtrlInsert = "SPBMInsC_Unit";
				public const string AccCtrlUpdate = "SPBMUpdC_Unit";
				public const string AccCtrlDelete = "SPBMDelC_Unit";
			}

		}
		
		/// <summary>
		/// Start-function entry: a mandatory name and one mandatory reference, rIndicates.
		/// </summary>
		public class CStartFunction
		{
			public const string Name = "CStartFunction";
			public const string ModelName = "StartFunction";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rIndicates
			{
				public const string Name = "rIndicates";
				public const string ModelName = "indicates";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CStartFunction".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CStartFunction";
			}
			
			/// <summary>
			/// "VXBMC_StartFunction" and "VBMC_StartFunction".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_StartFunction";
				public const string AccCtrlName = "VBMC_StartFunction";
			}

			/// <summary>
			/// Procedure names with suffix "C_StartFunction".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_StartFunction";
				public const string Update = "SPXBMUpdC_StartFunction";
				public const string Delete = "SPXBMDelC_StartFunction";
				public const string AccCtrlInsert = "SPBMInsC_StartFunction";
				public const string AccCtrlUpdate = "SPBMUpdC_StartFunction";
				public const string AccCtrlDelete = "SPBMDelC_StartFunction";
			}

		}
		
		/// <summary>
		/// Entry pairing an Image column with a mandatory rRecordingConcept reference; both members
		/// are required.
		/// </summary>
		public class CRecordingConceptImage
		{
			public const string Name = "CRecordingConceptImage";
			public const string ModelName = "RecordingConceptImage";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mImage
			{
				public const string Name = "mImage";
				public const string ModelName = "image";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Image;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRecordingConcept
			{
				public const string Name = "rRecordingConcept";
				public const string ModelName = "recordingConcept";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CRecordingConceptImage".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CRecordingConceptImage";
			}
			
			/// <summary>
			/// "VXBMC_RecordingConceptImage" and "VBMC_RecordingConceptImage".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_RecordingConceptImage";
				public const string AccCtrlName = "VBMC_RecordingConceptImage";
			}

			/// <summary>
			/// Procedure names with suffix "C_RecordingConceptImage".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_RecordingConceptImage";
				public const string Update = "SPXBMUpdC_RecordingConceptImage";
				public const string Delete = "SPXBMDelC_RecordingConceptImage";
				public const string AccCtrlInsert = "SPBMInsC_RecordingConceptImage";
				public const string AccCtrlUpdate = "SPBMUpdC_RecordingConceptImage";
				public const string AccCtrlDelete = "SPBMDelC_RecordingConceptImage";
			}

		}
		
		/// <summary>
		/// Recording-concept entry: mandatory name, description, type code and the
		/// mNChildren/mPath/mLevel trio, plus five optional references (rSupertype, rDateRange,
		/// rRealRange, rIntRange, rPhenomenonType).
		/// </summary>
		public class CRecordingConcept
		{
			public const string Name = "CRecordingConcept";
			public const string ModelName = "RecordingConcept";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mDescription
			{
				public const string Name = "mDescription";
				public const string ModelName = "description";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 1000;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mNChildren
			{
				public const string Name = "mNChildren";
				public const string ModelName = "nChildren";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// VarBinary 400, the same shape as CTask.mPath and CItem.mPath.
			/// </summary>
			public class mPath
			{
				public const string Name = "mPath";
				public const string ModelName = "path";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarBinary;
				public const int SSDBLength = 400;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mLevel
			{
				public const string Name = "mLevel";
				public const string ModelName = "level";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rSupertype
			{
				public const string Name = "rSupertype";
				public const string ModelName = "supertype";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// The three range references rDateRange, rRealRange and rIntRange are optional
			/// UniqueIdentifier values, so an entry may carry none of them.
			/// </summary>
			public class rDateRange
			{
				public const string Name = "rDateRange";
				public const string ModelName = "dateRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRealRange
			{
				public const string Name = "rRealRange";
				public const string ModelName = "realRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rIntRange
			{
				public const string Name = "rIntRange";
				public const string ModelName = "intRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rPhenomenonType
			{
				public const string Name = "rPhenomenonType";
				public const string ModelName = "phenomenonType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CRecordingConcept".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CRecordingConcept";
			}
			
			/// <summary>
			/// "VXBMC_RecordingConcept" and "VBMC_RecordingConcept".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_RecordingConcept";
				public const string AccCtrlName = "VBMC_RecordingConcept";
			}

			/// <summary>
			/// Procedure names with suffix "C_RecordingConcept".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_RecordingConcept";
				public const string Update = "SPXBMUpdC_RecordingConcept";
				public const string Delete = "SPXBMDelC_RecordingConcept";
				public const string AccCtrlInsert = "SPBMInsC_RecordingConcept";
				public const string AccCtrlUpdate = "SPBMUpdC_RecordingConcept";
				public const string AccCtrlDelete = "SPBMDelC_RecordingConcept";
			}

		}
		
		/// <summary>
		/// Range entry with two mandatory Float bounds; the descriptors record only type and size,
		/// and nothing here relates the upper bound to the lower.
		/// </summary>
		public class CRealRange
		{
			public const string Name = "CRealRange";
			public const string ModelName = "RealRange";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mUpperBound
			{
				public const string Name = "mUpperBound";
				public const string ModelName = "upperBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mLowerBound
			{
				public const string Name = "mLowerBound";
				public const string ModelName = "lowerBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CRealRange".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CRealRange";
			}
			
			/// <summary>
			/// "VXBMC_RealRange" and "VBMC_RealRange".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_RealRange";
				public const string AccCtrlName = "VBMC_RealRange";
			}

			/// <summary>
			/// Procedure names with suffix "C_RealRange".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_RealRange";
				public const string Update = "SPXBMUpdC_RealRange";
				public const string Delete = "SPXBMDelC_RealRange";
				public const string AccCtrlInsert = "SPBMInsC_RealRange";
				public const string AccCtrlUpdate = "SPBMUpdC_RealRange";
				public const string AccCtrlDelete = "SPBMDelC_RealRange";
			}

		}
		
		/// <summary>
		/// Same two bounds as CRealRange but typed Int; the shared stems mean identical parameter
		/// names, so the outer entry decides which type applies.
		/// </summary>
		public class CIntRange
		{
			public const string Name = "CIntRange";
			public const string ModelName = "IntRange";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mUpperBound
			{
				public const string Name = "mUpperBound";
				public const string ModelName = "upperBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mLowerBound
			{
				public const string Name = "mLowerBound";
				public const string ModelName = "lowerBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Int;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CIntRange".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CIntRange";
			}
			
			/// <summary>
			/// "VXBMC_IntRange" and "VBMC_IntRange".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_IntRange";
				public const string AccCtrlName = "VBMC_IntRange";
			}

			/// <summary>
			/// Procedure names with suffix "C_IntRange".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_IntRange";
				public const string Update = "SPXBMUpdC_IntRange";
				public const string Delete = "SPXBMDelC_IntRange";
				public const string AccCtrlInsert = "SPBMInsC_IntRange";
				public const string AccCtrlUpdate = "SPBMUpdC_IntRange";
				public const string AccCtrlDelete = "SPBMDelC_IntRange";
			}

		}
		
		/// <summary>
		/// Date range with two mandatory DateTime bounds; here the lower bound is declared before
		/// the upper, the reverse of CRealRange and CIntRange, which does not change any value.
		/// </summary>
		public class CDateRange
		{
			public const string Name = "CDateRange";
			public const string ModelName = "DateRange";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mLowerBound
			{
				public const string Name = "mLowerBound";
				public const string ModelName = "lowerBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mUpperBound
			{
				public const string Name = "mUpperBound";
				public const string ModelName = "upperBound";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.DateTime;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CDateRange".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CDateRange";
			}
			
			/// <summary>
			/// "VXBMC_DateRange" and "VBMC_DateRange".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_DateRange";
				public const string AccCtrlName = "VBMC_DateRange";
			}

			/// <summary>
			/// Procedure names with suffix "C_DateRange".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_DateRange";
				public const string Update = "SPXBMUpdC_DateRange";
				public const string Delete = "SPXBMDelC_DateRange";
				public const string AccCtrlInsert = "SPBMInsC_DateRange";
				public const string AccCtrlUpdate = "SPBMUpdC_DateRange";
				public const string AccCtrlDelete = "SPBMDelC_DateRange";
			}

		}
		
		/// <summary>
		/// Associative-function entry: mandatory name, type code and Bit mNc, a mandatory rProduct,
		/// and four optional references to ranges and a phenomenon type.
		/// </summary>
		public class CAssociativeFunction
		{
			public const string Name = "CAssociativeFunction";
			public const string ModelName = "AssociativeFunction";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mTypeCode
			{
				public const string Name = "mTypeCode";
				public const string ModelName = "typeCode";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Char;
				public const int SSDBLength = 1;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class mNc
			{
				public const string Name = "mNc";
				public const string ModelName = "nc";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Bit;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rIntRange
			{
				public const string Name = "rIntRange";
				public const string ModelName = "intRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rDateRange
			{
				public const string Name = "rDateRange";
				public const string ModelName = "dateRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rRealRange
			{
				public const string Name = "rRealRange";
				public const string ModelName = "realRange";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			/// <summary>
			/// The only mandatory reference in this entry, while CItem.rProduct is optional.
			/// </summary>
			public class rProduct
			{
				public const string Name = "rProduct";
				public const string ModelName = "product";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rPhenomenonType
			{
				public const string Name = "rPhenomenonType";
				public const string ModelName = "phenomenonType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CAssociativeFunction".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CAssociativeFunction";
			}
			
			/// <summary>
			/// "VXBMC_AssociativeFunction" and "VBMC_AssociativeFunction".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_AssociativeFunction";
				public const string AccCtrlName = "VBMC_AssociativeFunction";
			}

			/// <summary>
			/// Procedure names with suffix "C_AssociativeFunction".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_AssociativeFunction";
				public const string Update = "SPXBMUpdC_AssociativeFunction";
				public const string Delete = "SPXBMDelC_AssociativeFunction";
				public const string AccCtrlInsert = "SPBMInsC_AssociativeFunction";
				public const string AccCtrlUpdate = "SPBMUpdC_AssociativeFunction";
				public const string AccCtrlDelete = "SPBMDelC_AssociativeFunction";
			}

		}
		
		/// <summary>
		/// Phenomenon-type entry with a mandatory name and an optional unit reference.
		/// </summary>
		public class CPhenomenonType
		{
			public const string Name = "CPhenomenonType";
			public const string ModelName = "PhenomenonType";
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
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.VarChar;
				public const int SSDBLength = 80;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rUnit
			{
				public const string Name = "rUnit";
				public const string ModelName = "unit";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = false;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CPhenomenonType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CPhenomenonType";
			}
			
			/// <summary>
			/// "VXBMC_PhenomenonType" and "VBMC_PhenomenonType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_PhenomenonType";
				public const string AccCtrlName = "VBMC_PhenomenonType";
			}

			/// <summary>
			/// Procedure names with suffix "C_PhenomenonType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_PhenomenonType";
				public const string Update = "SPXBMUpdC_PhenomenonType";
				public const string Delete = "SPXBMDelC_PhenomenonType";
				public const string AccCtrlInsert = "SPBMInsC_PhenomenonType";
				public const string AccCtrlUpdate = "SPBMUpdC_PhenomenonType";
				public const string AccCtrlDelete = "SPBMDelC_PhenomenonType";
			}

		}
		
		/// <summary>
		/// Conversion-ratio entry: a mandatory Float mNumber and two mandatory unit references,
		/// rToUnit and rFromUnit.
		/// </summary>
		public class CConversionRatio
		{
			public const string Name = "CConversionRatio";
			public const string ModelName = "ConversionRatio";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class mNumber
			{
				public const string Name = "mNumber";
				public const string ModelName = "number";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.Float;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rToUnit
			{
				public const string Name = "rToUnit";
				public const string ModelName = "toUnit";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rFromUnit
			{
				public const string Name = "rFromUnit";
				public const string ModelName = "fromUnit";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CConversionRatio".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CConversionRatio";
			}
			
			/// <summary>
			/// "VXBMC_ConversionRatio" and "VBMC_ConversionRatio".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_ConversionRatio";
				public const string AccCtrlName = "VBMC_ConversionRatio";
			}

			/// <summary>
			/// Procedure names with suffix "C_ConversionRatio".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_ConversionRatio";
				public const string Update = "SPXBMUpdC_ConversionRatio";
				public const string Delete = "SPXBMDelC_ConversionRatio";
				public const string AccCtrlInsert = "SPBMInsC_ConversionRatio";
				public const string AccCtrlUpdate = "SPBMUpdC_ConversionRatio";
				public const string AccCtrlDelete = "SPBMDelC_ConversionRatio";
			}

		}
		
		/// <summary>
		/// Relation with ends rReferencedStartFunction and rRecordingConcept; the second end shares
		/// its stem with CRecording.rRecordingConcept and CRecordingConceptImage.rRecordingConcept,
		/// but here it has the New/Old shape.
		/// </summary>
		public class RStartFunction_recordingConcept
		{
			public const string Name = "RStartFunction_recordingConcept";
			public const string ModelName = "StartFunction_recordingConcept";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rReferencedStartFunction
			{
				public const string Name = "rReferencedStartFunction";
				public const string ModelName = "referencedStartFunction";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rRecordingConcept
			{
				public const string Name = "rRecordingConcept";
				public const string ModelName = "recordingConcept";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RStartFunction_recordingConcept".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RStartFunction_recordingConcept";
			}
			
			/// <summary>
			/// "VXBMR_StartFunction_recordingConcept" and "VBMR_StartFunction_recordingConcept".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_StartFunction_recordingConcept";
				public const string AccCtrlName = "VBMR_StartFunction_recordingConcept";
			}

			/// <summary>
			/// Procedure names with suffix "R_StartFunction_recordingConcept".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_StartFunction_recordingConcept";
				public const string Update = "SPXBMUpdR_StartFunction_recordingConcept";
				public const string Delete = "SPXBMDelR_StartFunction_recordingConcept";
				public const string AccCtrlInsert = "SPBMInsR_StartFunction_recordingConcept";
				public const string AccCtrlUpdate = "SPBMUpdR_StartFunction_recordingConcept";
				public const string AccCtrlDelete = "SPBMDelR_StartFunction_recordingConcept";
			}

		}
		
		public class RAssociativeFunction_arguments
		{
			public const string Name = "RAssociativeFunction_arguments";
			public const string ModelName = "AssociativeFunction_arguments";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rAssociativeFunction
			{
				public const string Name = "rAssociativeFunction";
				public const string ModelName = "associativeFunction";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rArguments
			{
				public const string Name = "rArguments";
				public const string ModelName = "arguments";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RAssociativeFunction_arguments".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RAssociativeFunction_arguments";
			}
			
			/// <summary>
			/// "VXBMR_AssociativeFunction_arguments" and "VBMR_AssociativeFunction_arguments".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_AssociativeFunction_arguments";
				public const string AccCtrlName = "VBMR_AssociativeFunction_arguments";
			}

			/// <summary>
			/// Procedure names with suffix "R_AssociativeFunction_arguments".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_AssociativeFunction_arguments";
				public const string Update = "SPXBMUpdR_AssociativeFunction_arguments";
				public const string Delete = "SPXBMDelR_AssociativeFunction_arguments";
				public const string AccCtrlInsert = "SPBMInsR_AssociativeFunction_arguments";
				public const string AccCtrlUpdate = "SPBMUpdR_AssociativeFunction_arguments";
				public const string AccCtrlDelete = "SPBMDelR_AssociativeFunction_arguments";
			}

		}
		
		/// <summary>
		/// Relation with ends rStartFunction and rItemType, both mandatory; the rItemType end
		/// matches ROperatingScope_itemType.rItemType in shape and names.
		/// </summary>
		public class RStartFunction_itemType
		{
			public const string Name = "RStartFunction_itemType";
			public const string ModelName = "StartFunction_itemType";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rStartFunction
			{
				public const string Name = "rStartFunction";
				public const string ModelName = "startFunction";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rItemType
			{
				public const string Name = "rItemType";
				public const string ModelName = "itemType";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RStartFunction_itemType".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RStartFunction_itemType";
			}
			
			/// <summary>
			/// "VXBMR_StartFunction_itemType" and "VBMR_StartFunction_itemType".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_StartFunction_itemType";
				public const string AccCtrlName = "VBMR_StartFunction_itemType";
			}

			/// <summary>
			/// Procedure names with suffix "R_StartFunction_itemType".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_StartFunction_itemType";
				public const string Update = "SPXBMUpdR_StartFunction_itemType";
				public const string Delete = "SPXBMDelR_StartFunction_itemType";
				public const string AccCtrlInsert = "SPBMInsR_StartFunction_itemType";
				public const string AccCtrlUpdate = "SPBMUpdR_StartFunction_itemType";
				public const string AccCtrlDelete = "SPBMDelR_StartFunction_itemType";
			}

		}
		
		public class RProtocol_possibleRecordingConcept
		{
			public const string Name = "RProtocol_possibleRecordingConcept";
			public const string ModelName = "Protocol_possibleRecordingConcept";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rProtocol
			{
				public const string Name = "rProtocol";
				public const string ModelName = "protocol";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rPossibleRecordingConcept
			{
				public const string Name = "rPossibleRecordingConcept";
				public const string ModelName = "possibleRecordingConcept";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RProtocol_possibleRecordingConcept".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RProtocol_possibleRecordingConcept";
			}
			
			/// <summary>
			/// "VXBMR_Protocol_possibleRecordingConcept" and
			/// "VBMR_Protocol_possibleRecordingConcept".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_Protocol_possibleRecordingConcept";
				public const string AccCtrlName = "VBMR_Protocol_possibleRecordingConcept";
			}

			/// <summary>
			/// Procedure names with suffix "R_Protocol_possibleRecordingConcept".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_Protocol_possibleRecordingConcept";
				public const string Update = "SPXBMUpdR_Protocol_possibleRecordingConcept";
				public const string Delete = "SPXBMDelR_Protocol_possibleRecordingConcept";
				public const string AccCtrlInsert = "SPBMInsR_Protocol_possibleRecordingConcept";
				public const string AccCtrlUpdate = "SPBMUpdR_Protocol_possibleRecordingConcept";
				public const string AccCtrlDelete = "SPBMDelR_Protocol_possibleRecordingConcept";
			}

		}
		
		public class CConnection
		{
			public const string Name = "CConnection";
			public const string ModelName = "Connection";
			public const bool IsAbstract = false;
			public const bool HasC_OID = true;
			public const bool HasC_UID = true;
			public const bool HasC_TStamp = true;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rConnectedToB
			{
				public const string Name = "rConnectedToB";
				public const string ModelName = "connectedToB";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}

			public class rConnectedToA
			{
				public const string Name = "rConnectedToA";
				public const string ModelName = "connectedToA";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const bool IsMandatory = true;
				public const string SSSPUpdateFlagName = "@UPD_" + Name;
			}
			
			/// <summary>
			/// Table name "CConnection".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "CConnection";
			}
			
			/// <summary>
			/// "VXBMC_Connection" and "VBMC_Connection".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMC_Connection";
				public const string AccCtrlName = "VBMC_Connection";
			}

			/// <summary>
			/// Procedure names with suffix "C_Connection".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsC_Connection";
				public const string Update = "SPXBMUpdC_Connection";
				public const string Delete = "SPXBMDelC_Connection";
				public const string AccCtrlInsert = "SPBMInsC_Connection";
				public const string AccCtrlUpdate = "SPBMUpdC_Connection";
				public const string AccCtrlDelete = "SPBMDelC_Connection";
			}

		}
		
		/// <summary>
		/// Last relation entry, with ends rTypeApprovedUse and rCertifiedComponent, following the
		/// same R shape with all Has flags false.
		/// </summary>
		public class RItem_certifiedComponent
		{
			public const string Name = "RItem_certifiedComponent";
			public const string ModelName = "Item_certifiedComponent";
			public const bool IsAbstract = false;
			public const bool HasC_OID = false;
			public const bool HasC_UID = false;
			public const bool HasC_TStamp = false;
			public const bool HasC_Type = false;
			public const bool HasC_ACL = false;

			public class rTypeApprovedUse
			{
				public const string Name = "rTypeApprovedUse";
				public const string ModelName = "typeApprovedUse";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}

			public class rCertifiedComponent
			{
				public const string Name = "rCertifiedComponent";
				public const string ModelName = "certifiedComponent";
				public const string IsReadOnly = "false";			
				public const SqlDbType SSDBType = SqlDbType.UniqueIdentifier;
				public const int SSDBLength = 0;
				public const string SSSPArgumentName = "@" + Name;			
				public const string SSSPNewArgumentName = "@New_" + Name;		
				public const string SSSPOldArgumentName = "@Old_" + Name;		
				public const bool IsMandatory = true;
			}
			
			/// <summary>
			/// Table name "RItem_certifiedComponent".
			/// </summary>
			public class DSDataTable
			{
				public const string Name = "RItem_certifiedComponent";
			}
			
			/// <summary>
			/// "VXBMR_Item_certifiedComponent" and "VBMR_Item_certifiedComponent".
			/// </summary>
			public class SSDBView
			{
				public const string Name = "VXBMR_Item_certifiedComponent";
				public const string AccCtrlName = "VBMR_Item_certifiedComponent";
			}

			/// <summary>
			/// Procedure names with suffix "R_Item_certifiedComponent"; e.g. AccCtrlInsert is
			/// "SPBMInsR_Item_certifiedComponent".
			/// </summary>
			public class SSDBStoredProcedures
			{
				public const string Insert = "SPXBMInsR_Item_certifiedComponent";
				public const string Update = "SPXBMUpdR_Item_certifiedComponent";
				public const string Delete = "SPXBMDelR_Item_certifiedComponent";
				public const string AccCtrlInsert = "SPBMInsR_Item_certifiedComponent";
				public const string AccCtrlUpdate = "SPBMUpdR_Item_certifiedComponent";
				public const string AccCtrlDelete = "SPBMDelR_Item_certifiedComponent";
			}

		}
		
		#endregion
	}
}
