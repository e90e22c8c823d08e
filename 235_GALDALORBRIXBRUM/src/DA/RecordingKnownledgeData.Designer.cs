namespace GALDALOR.BRIX.BRUM.DA {
    using System;
    
    
    public partial class RecordingKnownledgeData : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CRecordingConcept : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIntLowerBoundNull() {
                this[this.tableCRecordingConceptTable.mIntLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIntUpperBoundNull() {
                return this.IsNull(this.tableCRecordingConceptTable.mIntUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIntUpperBoundNull() {
                this[this.tableCRecordingConceptTable.mIntUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDateLowerBoundNull() {
                return this.IsNull(this.tableCRecordingConceptTable.mDateLowerBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDateLowerBoundNull() {
                this[this.tableCRecordingConceptTable.mDateLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDateUpperBoundNull() {
                return this.IsNull(this.tableCRecordingConceptTable.mDateUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDateUpperBoundNull() {
                this[this.tableCRecordingConceptTable.mDateUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRealLowerBoundNull() {
                return this.IsNull(this.tableCRecordingConceptTable.mRealLowerBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRealLowerBoundNull() {
                this[this.tableCRecordingConceptTable.mRealLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRealUpperBoundNull() {
                return this.IsNull(this.tableCRecordingConceptTable.mRealUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRealUpperBoundNull() {
                this[this.tableCRecordingConceptTable.mRealUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrPhenomenonTypeNull() {
                return this.IsNull(this.tableCRecordingConceptTable.rPhenomenonTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrPhenomenonTypeNull() {
                this[this.tableCRecordingConceptTable.rPhenomenonTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCRecordingConceptTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCRecordingConceptTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class R_PartyType_protocols : global::System.Data.DataRow {
            
            private R_PartyType_protocolsDataTable tableR_PartyType_protocolsTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal R_PartyType_protocols(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableR_PartyType_protocolsTable = ((R_PartyType_protocolsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rResponsible {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableR_PartyType_protocolsTable.rResponsibleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rResponsible\' in table \'R_PartyType_protocols\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableR_PartyType_protocolsTable.rResponsibleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProtocol {
                get {
                    return ((global::System.Guid)(this[this.tableR_PartyType_protocolsTable.rProtocolColumn]));
                }
                set {
                    this[this.tableR_PartyType_protocolsTable.rProtocolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProtocolTypeCode {
                get {
                    try {
                        return ((string)(this[this.tableR_PartyType_protocolsTable.mProtocolTypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProtocolTypeCode\' in table \'R_PartyType_protocols\' is D" +
                                "BNull.", e);
                    }
                }
                set {
                    this[this.tableR_PartyType_protocolsTable.mProtocolTypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrResponsibleNull() {
                return this.IsNull(this.tableR_PartyType_protocolsTable.rResponsibleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrResponsibleNull() {
                this[this.tableR_PartyType_protocolsTable.rResponsibleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProtocolTypeCodeNull() {
                return this.IsNull(this.tableR_PartyType_protocolsTable.mProtocolTypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProtocolTypeCodeNull() {
                this[this.tableR_PartyType_protocolsTable.mProtocolTypeCodeColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CAssociativeFunction : global::System.Data.DataRow {
            
            private CAssociativeFunctionDataTable tableCAssociativeFunctionTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAssociativeFunction(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCAssociativeFunctionTable = ((CAssociativeFunctionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCAssociativeFunctionTable.mNameColumn]));
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTypeCode {
                get {
                    return ((string)(this[this.tableCAssociativeFunctionTable.mTypeCodeColumn]));
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mTypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mNc {
                get {
                    try {
                        return ((bool)(this[this.tableCAssociativeFunctionTable.mNcColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mNc\' in table \'CAssociativeFunction\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mNcColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mIntLowerBound {
                get {
                    try {
                        return ((int)(this[this.tableCAssociativeFunctionTable.mIntLowerBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIntLowerBound\' in table \'CAssociativeFunction\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mIntLowerBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mIntUpperBound {
                get {
                    try {
                        return ((int)(this[this.tableCAssociativeFunctionTable.mIntUpperBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIntUpperBound\' in table \'CAssociativeFunction\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mIntUpperBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mDateLowerBound {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAssociativeFunctionTable.mDateLowerBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mDateLowerBound\' in table \'CAssociativeFunction\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mDateLowerBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mDateUpperBound {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAssociativeFunctionTable.mDateUpperBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mDateUpperBound\' in table \'CAssociativeFunction\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mDateUpperBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mRealLowerBound {
                get {
                    try {
                        return ((decimal)(this[this.tableCAssociativeFunctionTable.mRealLowerBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mRealLowerBound\' in table \'CAssociativeFunction\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mRealLowerBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mRealUpperBound {
                get {
                    try {
                        return ((decimal)(this[this.tableCAssociativeFunctionTable.mRealUpperBoundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mRealUpperBound\' in table \'CAssociativeFunction\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.mRealUpperBoundColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rPhenomenonType {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCAssociativeFunctionTable.rPhenomenonTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rPhenomenonType\' in table \'CAssociativeFunction\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.rPhenomenonTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProduct {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCAssociativeFunctionTable.rProductColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProduct\' in table \'CAssociativeFunction\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.rProductColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCAssociativeFunctionTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCAssociativeFunctionTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCAssociativeFunctionTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCAssociativeFunctionTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCAssociativeFunctionTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CAssociativeFunction\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAssociativeFunctionTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmNcNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mNcColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmNcNull() {
                this[this.tableCAssociativeFunctionTable.mNcColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIntLowerBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mIntLowerBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIntLowerBoundNull() {
                this[this.tableCAssociativeFunctionTable.mIntLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIntUpperBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mIntUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIntUpperBoundNull() {
                this[this.tableCAssociativeFunctionTable.mIntUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDateLowerBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mDateLowerBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDateLowerBoundNull() {
                this[this.tableCAssociativeFunctionTable.mDateLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDateUpperBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mDateUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDateUpperBoundNull() {
                this[this.tableCAssociativeFunctionTable.mDateUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRealLowerBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mRealLowerBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRealLowerBoundNull() {
                this[this.tableCAssociativeFunctionTable.mRealLowerBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRealUpperBoundNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.mRealUpperBoundColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRealUpperBoundNull() {
                this[this.tableCAssociativeFunctionTable.mRealUpperBoundColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrPhenomenonTypeNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.rPhenomenonTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrPhenomenonTypeNull() {
                this[this.tableCAssociativeFunctionTable.rPhenomenonTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProductNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.rProductColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProductNull() {
                this[this.tableCAssociativeFunctionTable.rProductColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCAssociativeFunctionTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCAssociativeFunctionTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CPhenomenonType : global::System.Data.DataRow {
            
            private CPhenomenonTypeDataTable tableCPhenomenonTypeTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CPhenomenonType(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCPhenomenonTypeTable = ((CPhenomenonTypeDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCPhenomenonTypeTable.mNameColumn]));
                }
                set {
                    this[this.tableCPhenomenonTypeTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rUnit {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCPhenomenonTypeTable.rUnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rUnit\' in table \'CPhenomenonType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCPhenomenonTypeTable.rUnitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCPhenomenonTypeTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCPhenomenonTypeTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCPhenomenonTypeTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCPhenomenonTypeTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCPhenomenonTypeTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CPhenomenonType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCPhenomenonTypeTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCode {
                get {
                    try {
                        return ((string)(this[this.tableCPhenomenonTypeTable.mCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCode\' in table \'CPhenomenonType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCPhenomenonTypeTable.mCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrUnitNull() {
                return this.IsNull(this.tableCPhenomenonTypeTable.rUnitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrUnitNull() {
                this[this.tableCPhenomenonTypeTable.rUnitColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCPhenomenonTypeTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCPhenomenonTypeTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCodeNull() {
                return this.IsNull(this.tableCPhenomenonTypeTable.mCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCodeNull() {
                this[this.tableCPhenomenonTypeTable.mCodeColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CUnit : global::System.Data.DataRow {
            
            private CUnitDataTable tableCUnitTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CUnit(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCUnitTable = ((CUnitDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCUnitTable.mNameColumn]));
                }
                set {
                    this[this.tableCUnitTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCUnitTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCUnitTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTypeCode {
                get {
                    return ((string)(this[this.tableCUnitTable.mTypeCodeColumn]));
                }
                set {
                    this[this.tableCUnitTable.mTypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mMultiple {
                get {
                    return ((decimal)(this[this.tableCUnitTable.mMultipleColumn]));
                }
                set {
                    this[this.tableCUnitTable.mMultipleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCUnitTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCUnitTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCUnitTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCUnitTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCUnitTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CUnit\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCUnitTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCode {
                get {
                    try {
                        return ((string)(this[this.tableCUnitTable.mCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCode\' in table \'CUnit\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCUnitTable.mCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCUnitTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCUnitTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCodeNull() {
                return this.IsNull(this.tableCUnitTable.mCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCodeNull() {
                this[this.tableCUnitTable.mCodeColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CConversionRatio : global::System.Data.DataRow {
            
            private CConversionRatioDataTable tableCConversionRatioTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CConversionRatio(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCConversionRatioTable = ((CConversionRatioDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mNumber {
                get {
                    return ((double)(this[this.tableCConversionRatioTable.mNumberColumn]));
                }
                set {
                    this[this.tableCConversionRatioTable.mNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rToUnit {
                get {
                    return ((global::System.Guid)(this[this.tableCConversionRatioTable.rToUnitColumn]));
                }
                set {
                    this[this.tableCConversionRatioTable.rToUnitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rFromUnit {
                get {
                    return ((global::System.Guid)(this[this.tableCConversionRatioTable.rFromUnitColumn]));
                }
                set {
                    this[this.tableCConversionRatioTable.rFromUnitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCConversionRatioTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCConversionRatioTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCConversionRatioTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCConversionRatioTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCConversionRatioTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CConversionRatio\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCConversionRatioTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCConversionRatioTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCConversionRatioTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CRecordingProtocol : global::System.Data.DataRow {
            
            private CRecordingProtocolDataTable tableCRecordingProtocolTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CRecordingProtocol(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCRecordingProtocolTable = ((CRecordingProtocolDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.mNameColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCode {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCode\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTypeCode {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.mTypeCodeColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mTypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProtocol {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCRecordingProtocolTable.rProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProtocol\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.rProtocolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rPossibleRecordingConcept {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCRecordingProtocolTable.rPossibleRecordingConceptColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rPossibleRecordingConcept\' in table \'CRecordingProtocol\'" +
                                " is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.rPossibleRecordingConceptColumn] = value;
                }
            }
        }
    }
}
