namespace GALDALOR.BRIX.BRUM.DA {
    public partial class RecordingKnownledgeData : global::System.Data.DataSet {

        public partial class CRecordingProtocol : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rPossiblePhenomenonType {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCRecordingProtocolTable.rPossiblePhenomenonTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rPossiblePhenomenonType\' in table \'CRecordingProtocol\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.rPossiblePhenomenonTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCRecordingProtocolTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.C_OIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.C_UIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCRecordingProtocolTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.C_TSTAMPColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mOccurence {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mOccurenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mOccurence\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mOccurenceColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName2 {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.mName2Column]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mName2Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName3 {
                get {
                    return ((string)(this[this.tableCRecordingProtocolTable.mName3Column]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mName3Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mSetExpression {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mSetExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSetExpression\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mSetExpressionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mGetExpression {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mGetExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mGetExpression\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mGetExpressionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mActivationRule {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mActivationRuleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mActivationRule\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mActivationRuleColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsAttribute {
                get {
                    try {
                        return ((bool)(this[this.tableCRecordingProtocolTable.mIsAttributeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsAttribute\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mIsAttributeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsNested {
                get {
                    try {
                        return ((bool)(this[this.tableCRecordingProtocolTable.mIsNestedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsNested\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mIsNestedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsTopProtocol {
                get {
                    try {
                        return ((bool)(this[this.tableCRecordingProtocolTable.mIsTopProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsTopProtocol\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mIsTopProtocolColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mSimpleProperties {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mSimplePropertiesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSimpleProperties\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mSimplePropertiesColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rExtendsProtocol {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCRecordingProtocolTable.rExtendsProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rExtendsProtocol\' in table \'CRecordingProtocol\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.rExtendsProtocolColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mVersionNo {
                get {
                    return ((int)(this[this.tableCRecordingProtocolTable.mVersionNoColumn]));
                }
                set {
                    this[this.tableCRecordingProtocolTable.mVersionNoColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mVersionCreated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCRecordingProtocolTable.mVersionCreatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mVersionCreated\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mVersionCreatedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mVersionModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCRecordingProtocolTable.mVersionModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mVersionModified\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mVersionModifiedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mVersionCheckedIn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCRecordingProtocolTable.mVersionCheckedInColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mVersionCheckedIn\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mVersionCheckedInColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsOpenForEditing {
                get {
                    try {
                        return ((bool)(this[this.tableCRecordingProtocolTable.mIsOpenForEditingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsOpenForEditing\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mIsOpenForEditingColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mMaturityLevel {
                get {
                    try {
                        return ((int)(this[this.tableCRecordingProtocolTable.mMaturityLevelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mMaturityLevel\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mMaturityLevelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mVersionLabel {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mVersionLabelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mVersionLabel\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mVersionLabelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mRecordingType {
                get {
                    try {
                        return ((string)(this[this.tableCRecordingProtocolTable.mRecordingTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mRecordingType\' in table \'CRecordingProtocol\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRecordingProtocolTable.mRecordingTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCodeNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mCodeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCodeNull() {
                this[this.tableCRecordingProtocolTable.mCodeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProtocolNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.rProtocolColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProtocolNull() {
                this[this.tableCRecordingProtocolTable.rProtocolColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrPossibleRecordingConceptNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.rPossibleRecordingConceptColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrPossibleRecordingConceptNull() {
                this[this.tableCRecordingProtocolTable.rPossibleRecordingConceptColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrPossiblePhenomenonTypeNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.rPossiblePhenomenonTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrPossiblePhenomenonTypeNull() {
                this[this.tableCRecordingProtocolTable.rPossiblePhenomenonTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCRecordingProtocolTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmOccurenceNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mOccurenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmOccurenceNull() {
                this[this.tableCRecordingProtocolTable.mOccurenceColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmSetExpressionNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mSetExpressionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmSetExpressionNull() {
                this[this.tableCRecordingProtocolTable.mSetExpressionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmGetExpressionNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mGetExpressionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmGetExpressionNull() {
                this[this.tableCRecordingProtocolTable.mGetExpressionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmActivationRuleNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mActivationRuleColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmActivationRuleNull() {
                this[this.tableCRecordingProtocolTable.mActivationRuleColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsAttributeNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mIsAttributeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsAttributeNull() {
                this[this.tableCRecordingProtocolTable.mIsAttributeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsNestedNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mIsNestedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsNestedNull() {
                this[this.tableCRecordingProtocolTable.mIsNestedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsTopProtocolNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mIsTopProtocolColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsTopProtocolNull() {
                this[this.tableCRecordingProtocolTable.mIsTopProtocolColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmSimplePropertiesNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mSimplePropertiesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmSimplePropertiesNull() {
                this[this.tableCRecordingProtocolTable.mSimplePropertiesColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrExtendsProtocolNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.rExtendsProtocolColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrExtendsProtocolNull() {
                this[this.tableCRecordingProtocolTable.rExtendsProtocolColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmVersionCreatedNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mVersionCreatedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmVersionCreatedNull() {
                this[this.tableCRecordingProtocolTable.mVersionCreatedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmVersionModifiedNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mVersionModifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmVersionModifiedNull() {
                this[this.tableCRecordingProtocolTable.mVersionModifiedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmVersionCheckedInNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mVersionCheckedInColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmVersionCheckedInNull() {
                this[this.tableCRecordingProtocolTable.mVersionCheckedInColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsOpenForEditingNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mIsOpenForEditingColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsOpenForEditingNull() {
                this[this.tableCRecordingProtocolTable.mIsOpenForEditingColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmMaturityLevelNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mMaturityLevelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmMaturityLevelNull() {
                this[this.tableCRecordingProtocolTable.mMaturityLevelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmVersionLabelNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mVersionLabelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmVersionLabelNull() {
                this[this.tableCRecordingProtocolTable.mVersionLabelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRecordingTypeNull() {
                return this.IsNull(this.tableCRecordingProtocolTable.mRecordingTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRecordingTypeNull() {
                this[this.tableCRecordingProtocolTable.mRecordingTypeColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RRecordingConcept_superType : global::System.Data.DataRow {

            private RRecordingConcept_superTypeDataTable tableRRecordingConcept_superTypeTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RRecordingConcept_superType(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRRecordingConcept_superTypeTable = ((RRecordingConcept_superTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rSubType {
                get {
                    return ((global::System.Guid)(this[this.tableRRecordingConcept_superTypeTable.rSubTypeColumn]));
                }
                set {
                    this[this.tableRRecordingConcept_superTypeTable.rSubTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rSuperType {
                get {
                    return ((global::System.Guid)(this[this.tableRRecordingConcept_superTypeTable.rSuperTypeColumn]));
                }
                set {
                    this[this.tableRRecordingConcept_superTypeTable.rSuperTypeColumn] = value;
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RQualitativeRecordingProtocol_possibleRecordingConcept : global::System.Data.DataRow {
            
            private RQualitativeRecordingProtocol_possibleRecordingConceptDataTable tableRQualitativeRecordingProtocol_possibleRecordingConceptTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RQualitativeRecordingProtocol_possibleRecordingConcept(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRQualitativeRecordingProtocol_possibleRecordingConceptTable = ((RQualitativeRecordingProtocol_possibleRecordingConceptDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rQualitativeRecordingProtocol {
                get {
                    return ((global::System.Guid)(this[this.tableRQualitativeRecordingProtocol_possibleRecordingConceptTable.rQualitativeRecordingProtocolColumn]));
                }
                set {
                    this[this.tableRQualitativeRecordingProtocol_possibleRecordingConceptTable.rQualitativeRecordingProtocolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rPossibleRecordingConcept {
                get {
                    return ((global::System.Guid)(this[this.tableRQualitativeRecordingProtocol_possibleRecordingConceptTable.rPossibleRecordingConceptColumn]));
                }
                set {
                    this[this.tableRQualitativeRecordingProtocol_possibleRecordingConceptTable.rPossibleRecordingConceptColumn] = value;
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RTypeRecordingProtocol_possibleTypesRow : global::System.Data.DataRow {
            
            private RTypeRecordingProtocol_possibleTypesDataTable tableRTypeRecordingProtocol_possibleTypes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RTypeRecordingProtocol_possibleTypesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRTypeRecordingProtocol_possibleTypes = ((RTypeRecordingProtocol_possibleTypesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rTypeRecordingProtocol {
                get {
                    return ((global::System.Guid)(this[this.tableRTypeRecordingProtocol_possibleTypes.rTypeRecordingProtocolColumn]));
                }
                set {
                    this[this.tableRTypeRecordingProtocol_possibleTypes.rTypeRecordingProtocolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rPossibleTypes {
                get {
                    return ((global::System.Guid)(this[this.tableRTypeRecordingProtocol_possibleTypes.rPossibleTypesColumn]));
                }
                set {
                    this[this.tableRTypeRecordingProtocol_possibleTypes.rPossibleTypesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTypeCode {
                get {
                    return ((string)(this[this.tableRTypeRecordingProtocol_possibleTypes.mTypeCodeColumn]));
                }
                set {
                    this[this.tableRTypeRecordingProtocol_possibleTypes.mTypeCodeColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RAssociativeFunction_arguments : global::System.Data.DataRow {
            
            private RAssociativeFunction_argumentsDataTable tableRAssociativeFunction_argumentsTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RAssociativeFunction_arguments(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRAssociativeFunction_argumentsTable = ((RAssociativeFunction_argumentsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rAssociativeFunction {
                get {
                    return ((global::System.Guid)(this[this.tableRAssociativeFunction_argumentsTable.rAssociativeFunctionColumn]));
                }
                set {
                    this[this.tableRAssociativeFunction_argumentsTable.rAssociativeFunctionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rArguments {
                get {
                    return ((global::System.Guid)(this[this.tableRAssociativeFunction_argumentsTable.rArgumentsColumn]));
                }
                set {
                    this[this.tableRAssociativeFunction_argumentsTable.rArgumentsColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CProtocolReference : global::System.Data.DataRow {

            private CProtocolReferenceDataTable tableCProtocolReferenceTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CProtocolReference(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCProtocolReferenceTable = ((CProtocolReferenceDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rParent {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCProtocolReferenceTable.rParentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rParent\' in table \'CProtocolReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCProtocolReferenceTable.rParentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid rReferredProtocol {
                get {
                    return ((global::System.Guid)(this[this.tableCProtocolReferenceTable.rReferredProtocolColumn]));
                }
                set {
                    this[this.tableCProtocolReferenceTable.rReferredProtocolColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCProtocolReferenceTable.mTypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTypeCode\' in table \'CProtocolReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCProtocolReferenceTable.mTypeCodeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCProtocolReferenceTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCProtocolReferenceTable.C_OIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCProtocolReferenceTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCProtocolReferenceTable.C_UIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCProtocolReferenceTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CProtocolReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCProtocolReferenceTable.C_TSTAMPColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mParentVersionNo {
                get {
                    try {
                        return ((int)(this[this.tableCProtocolReferenceTable.mParentVersionNoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mParentVersionNo\' in table \'CProtocolReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCProtocolReferenceTable.mParentVersionNoColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrParentNull() {
                return this.IsNull(this.tableCProtocolReferenceTable.rParentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrParentNull() {
                this[this.tableCProtocolReferenceTable.rParentColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmTypeCodeNull() {
                return this.IsNull(this.tableCProtocolReferenceTable.mTypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmTypeCodeNull() {
                this[this.tableCProtocolReferenceTable.mTypeCodeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCProtocolReferenceTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCProtocolReferenceTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmParentVersionNoNull() {
                return this.IsNull(this.tableCProtocolReferenceTable.mParentVersionNoColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmParentVersionNoNull() {
                this[this.tableCProtocolReferenceTable.mParentVersionNoColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CRecordingConceptChangeEvent : global::System.EventArgs {
            
            private CRecordingConcept eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CRecordingConceptChangeEvent(CRecordingConcept row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
        }
    }
}

#pragma warning restore 1591
