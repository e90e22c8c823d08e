/*
 * Holds, in memory, one keyed table of party records. Each row has names, a number, location and
 * address fields, contact strings, a time zone, a historical flag, a Guid type reference, a
 * description and a type code, followed by the C_OID key, C_UID and C_TSTAMP. The constructor
 * creates the table and publishes it through a read-only property. Callers create a detached row
 * with NewCParty, set fields through the typed properties, add it with AddCParty, and later find
 * it by Guid with FindByC_OID. Reading any field that holds DBNull throws, so the Is...Null checks
 * come first.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set OrganisationData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class OrganisationData : DataSet {
        /// <summary>
        /// Runs once per instance. Because CPartyTable has no setter, any cached reference to the
        /// table keeps pointing at the table this set holds.
        /// </summary>
        public OrganisationData() {
            DataSetName = "OrganisationData";
            Tables.Add(CPartyTable = new CPartyDataTable());
        }

        public CPartyDataTable CPartyTable { get; }

        public class CPartyDataTable : TypedTable<CParty> {
            /// <summary>
            /// Every column except mIsHistorical, rType, C_OID and C_TSTAMP is a string, and the
            /// second argument names C_OID as the key column FindByC_OID depends on. The names
            /// listed here are the ones the accessors below look up. Renaming one means changing
            /// its column accessor, row property and Is/Set null pair together.
            /// </summary>
            public CPartyDataTable() : base("CParty", "C_OID", ("mName", typeof(string)), ("mName2", typeof(string)), ("mShortName", typeof(string)), ("mNumber", typeof(string)), ("mLocationName", typeof(string)), ("mRegion", typeof(string)), ("mCountry", typeof(string)), ("mCountryCode", typeof(string)), ("mDistrict", typeof(string)), ("mAddress1", typeof(string)), ("mAddress2", typeof(string)), ("mPhone", typeof(string)), ("mMail", typeof(string)), ("mFax", typeof(string)), ("mTimeZone", typeof(string)), ("mIsHistorical", typeof(bool)), ("rType", typeof(Guid)), ("mDescription", typeof(string)), ("mTypeCode", typeof(string)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow goes through this override, which lets NewCParty cast its result to
            /// CParty.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CParty(builder); }
            /// <summary>
            /// Each accessor looks the column up by name on every call. Columns returns null rather
            /// than throwing when the name is absent.
            /// </summary>
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mName2Column { get { return Columns["mName2"]; } }
            public DataColumn mShortNameColumn { get { return Columns["mShortName"]; } }
            public DataColumn mNumberColumn { get { return Columns["mNumber"]; } }
            public DataColumn mLocationNameColumn { get { return Columns["mLocationName"]; } }
            public DataColumn mRegionColumn { get { return Columns["mRegion"]; } }
            public DataColumn mCountryColumn { get { return Columns["mCountry"]; } }
            public DataColumn mCountryCodeColumn { get { return Columns["mCountryCode"]; } }
            public DataColumn mDistrictColumn { get { return Columns["mDistrict"]; } }
            public DataColumn mAddress1Column { get { return Columns["mAddress1"]; } }
            public DataColumn mAddress2Column { get { return Columns["mAddress2"]; } }
            public DataColumn mPhoneColumn { get { return Columns["mPhone"]; } }
            public DataColumn mMailColumn { get { return Columns["mMail"]; } }
            public DataColumn mFaxColumn { get { return Columns["mFax"]; } }
            public DataColumn mTimeZoneColumn { get { return Columns["mTimeZone"]; } }
            public DataColumn mIsHistoricalColumn { get { return Columns["mIsHistorical"]; } }
            public DataColumn rTypeColumn { get { return Columns["rType"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null for an unknown Guid. Rows.Find throws MissingPrimaryKeyException if no
            /// primary key is set on the table.
            /// </summary>
            public CParty FindByC_OID(Guid C_OID) { return (CParty)Rows.Find(C_OID); }
            /// <summary>
            /// The new row is detached: FindByC_OID does not see it until AddCParty is called.
            /// </summary>
            public CParty NewCParty() { return (CParty)NewRow(); }
            /// <summary>
            /// When C_OID is the primary key, adding a second row with a C_OID already present
            /// throws ConstraintException, and adding one whose C_OID is null throws
            /// NoNullAllowedException.
            /// </summary>
            public void AddCParty(CParty row) { Rows.Add(row); }
            /// <summary>
            /// Remove discards the row from the collection rather than marking it Deleted, so no
            /// pending deletion is left for a later save.
            /// </summary>
            public void RemoveCParty(CParty row) { Rows.Remove(row); }
        }

        public class CParty : DataRow {
            internal CParty(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// String getters cast the raw value, so an unset name column throws
            /// InvalidCastException instead of yielding null. Use IsmNameNull, and the other
            /// Is...Null checks, before reading optional fields such as mName2 or mShortName.
            /// </summary>
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mName2 { get { return (string)this["mName2"]; } set { this["mName2"] = value; } }
            public bool IsmName2Null() { return IsNull("mName2"); }
            public void SetmName2Null() { this["mName2"] = DBNull.Value; }
            public string mShortName { get { return (string)this["mShortName"]; } set { this["mShortName"] = value; } }
            public bool IsmShortNameNull() { return IsNull("mShortName"); }
            public void SetmShortNameNull() { this["mShortName"] = DBNull.Value; }
            public string mNumber { get { return (string)this["mNumber"]; } set { this["mNumber"] = value; } }
            public bool IsmNumberNull() { return IsNull("mNumber"); }
            public void SetmNumberNull() { this["mNumber"] = DBNull.Value; }
            public string mLocationName { get { return (string)this["mLocationName"]; } set { this["mLocationName"] = value; } }
            public bool IsmLocationNameNull() { return IsNull("mLocationName"); }
            public void SetmLocationNameNull() { this["mLocationName"] = DBNull.Value; }
            public string mRegion { get { return (string)this["mRegion"]; } set { this["mRegion"] = value; } }
            public bool IsmRegionNull() { return IsNull("mRegion"); }
            public void SetmRegionNull() { this["mRegion"] = DBNull.Value; }
            public string mCountry { get { return (string)this["mCountry"]; } set { this["mCountry"] = value; } }
            public bool IsmCountryNull() { return IsNull("mCountry"); }
            public void SetmCountryNull() { this["mCountry"] = DBNull.Value; }
            public string mCountryCode { get { return (string)this["mCountryCode"]; } set { this["mCountryCode"] = value; } }
            public bool IsmCountryCodeNull() { return IsNull("mCountryCode"); }
            public void SetmCountryCodeNull() { this["mCountryCode"] = DBNull.Value; }
            public string mDistrict { get { return (string)this["mDistrict"]; } set { this["mDistrict"] = value; } }
            public bool IsmDistrictNull() { return IsNull("mDistrict"); }
            public void SetmDistrictNull() { this["mDistrict"] = DBNull.Value; }
            /// <summary>
            /// The two address lines are separate columns, and each is set, read and cleared on its
            /// own.
            /// </summary>
            public string mAddress1 { get { return (string)this["mAddress1"]; } set { this["mAddress1"] = value; } }
            public bool IsmAddress1Null() { return IsNull("mAddress1"); }
            public void SetmAddress1Null() { this["mAddress1"] = DBNull.Value; }
            public string mAddress2 { get { return (string)this["mAddress2"]; } set { this["mAddress2"] = value; } }
            public bool IsmAddress2Null() { return IsNull("mAddress2"); }
            public void SetmAddress2Null() { this["mAddress2"] = DBNull.Value; }
            public string mPhone { get { return (string)this["mPhone"]; } set { this["mPhone"] = value; } }
            public bool IsmPhoneNull() { return IsNull("mPhone"); }
            public void SetmPhoneNull() { this["mPhone"] = DBNull.Value; }
            public string mMail { get { return (string)this["mMail"]; } set { this["mMail"] = value; } }
            public bool IsmMailNull() { return IsNull("mMail"); }
            public void SetmMailNull() { this["mMail"] = DBNull.Value; }
            public string mFax { get { return (string)this["mFax"]; } set { this["mFax"] = value; } }
            public bool IsmFaxNull() { return IsNull("mFax"); }
            public void SetmFaxNull() { this["mFax"] = DBNull.Value; }
            public string mTimeZone { get { return (string)this["mTimeZone"]; } set { this["mTimeZone"] = value; } }
            public bool IsmTimeZoneNull() { return IsNull("mTimeZone"); }
            public void SetmTimeZoneNull() { this["mTimeZone"] = DBNull.Value; }
            /// <summary>
            /// The historical flag has no default in this class: reading it while the column holds
            /// DBNull throws. Code that wants false for unset rows must test IsmIsHistoricalNull
            /// itself.
            /// </summary>
            public bool mIsHistorical { get { return (bool)this["mIsHistorical"]; } set { this["mIsHistorical"] = value; } }
            public bool IsmIsHistoricalNull() { return IsNull("mIsHistorical"); }
            public void SetmIsHistoricalNull() { this["mIsHistorical"] = DBNull.Value; }
            /// <summary>
            /// rType holds a Guid, but no relation is defined in this set, so its value is not
            /// checked against any table here.
            /// </summary>
            public Guid rType { get { return (Guid)this["rType"]; } set { this["rType"] = value; } }
            public bool IsrTypeNull() { return IsNull("rType"); }
            public void SetrTypeNull() { this["rType"] = DBNull.Value; }
            public string mDescription { get { return (string)this["mDescription"]; } set { this["mDescription"] = value; } }
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
            public void SetmDescriptionNull() { this["mDescription"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            /// <summary>
            /// Setting C_OID on a row already in the table changes its key. When C_OID is the
            /// primary key, the new value must still be unique among the rows, or
            /// ConstraintException is thrown.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            /// <summary>
            /// C_TSTAMP is stored and returned as a byte array; nothing in this class reads or
            /// compares its contents.
            /// </summary>
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
        }
    }
}
