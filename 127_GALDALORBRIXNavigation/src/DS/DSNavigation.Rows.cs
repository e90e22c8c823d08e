/*
 * Typed row classes give each column of the DSNavigation tables a property that casts the stored
 * object to a .NET type and writes values back through the DataRow indexer. CMenuVariable,
 * CMenuParameter, CTool, CToolParameter, CMenuGroup and CMenuElement each cache their typed table
 * in the constructor, so properties reach columns through DataColumn objects instead of by name.
 * Row-to-row navigation goes through DataRelations looked up by name: parent properties call
 * GetParentRow or SetParentRow, and the ...Set methods call GetChildRows. The relation names link
 * CMenuGroup to CTool, CMenuVariable and CMenu; CTool to CMenuElement, CToolParameter and
 * CMenuVariable; CMenuVariable and CMenuElement to CMenuParameter; and CMenu and CMenuElement to
 * each other. Some getters turn the InvalidCastException that DBNull causes into
 * StrongTypingException, and Is...Null / Set...Null methods let callers test or clear those
 * columns first.
 */
namespace GALDALOR.BRIX.Navigation.DS {
    internal partial class DSNavigation : global::System.Data.DataSet {
        
        internal partial class CMenu : global::System.Data.DataRow {

            /// <summary>
            /// The relation "CMenu_Group" is looked up by name on every call. The getter returns
            /// the CMenuGroup whose key matches this menu's relation columns, or null when no group
            /// row matches. The setter copies the given group's key values into this row's relation
            /// columns, so assigning another group moves the menu under it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuGroup rCGroup {
                get {
                    return ((CMenuGroup)(this.GetParentRow(this.Table.ParentRelations["CMenu_Group"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenu_Group"]);
                }
            }
            
            /// <summary>
            /// CMenuElement is the parent here through "CMenu_RootElement". Through
            /// "CMenuElement_Menu", used by rCElementSet below, CMenu is the parent. The two tables
            /// therefore reference each other in both directions, and changing one link does not
            /// update the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement rCRootElement {
                get {
                    return ((CMenuElement)(this.GetParentRow(this.Table.ParentRelations["CMenu_RootElement"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenu_RootElement"]);
                }
            }
            
            /// <summary>
            /// Tests C_TSTAMP through the column object held by tableCMenuTable. Callers should
            /// check it before reading C_TSTAMP, because casting DBNull to byte[] fails, while this
            /// method simply returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCMenuTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                // Convert.DBNull is DBNull.Value. After this assignment IsC_TSTAMPNull returns
                // true until a byte array is written back.
                this[this.tableCMenuTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the rows whose relation columns match this menu under "CMenuElement_Menu".
            /// The result is an empty array when there are none. The cast succeeds only if the
            /// child table hands back an array typed as CMenuElement[]; otherwise it throws
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement[] rCElementSet() {
                return ((CMenuElement[])(this.GetChildRows(this.Table.ChildRelations["CMenuElement_Menu"])));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal class CMenuVariable : global::System.Data.DataRow {
            
            /// <summary>
            /// Set once in the constructor and read by every property below. It keeps column access
            /// to a field read plus an indexer call on a DataColumn.
            /// </summary>
            private CMenuVariableDataTable tableCMenuVariableTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenuVariable(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The DataRowBuilder comes from the table that creates the row. Casting Table to
                // CMenuVariableDataTable throws InvalidCastException if this row type is built for
                // any other table, which ties CMenuVariable rows to that table.
                this.tableCMenuVariableTable = ((CMenuVariableDataTable)(this.Table));
            }
            
            /// <summary>
            /// This getter has no try block. A DBNull in mAlias makes the (string) cast throw a
            /// plain InvalidCastException rather than the StrongTypingException that the rTool
            /// getter produces.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCMenuVariableTable.mAliasColumn]));
                }
                set {
                    // Writing through the DataRow indexer raises the table's ColumnChanging and
                    // ColumnChanged events. Inside BeginEdit the value goes into the proposed
                    // version, so it becomes current only after EndEdit.
                    this[this.tableCMenuVariableTable.mAliasColumn] = value;
                }
            }
            
            /// <summary>
            /// Like mAlias, this is read without a DBNull guard. Reading a row whose mDescription
            /// was never filled throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCMenuVariableTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.mDescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// The string is returned as stored in the row. No trimming or conversion happens
            /// between the column and the caller.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCMenuVariableTable.mNameColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// This is a string column like mName. The getter only casts, so any non-string value
            /// stored in the column fails the cast.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mValue {
                get {
                    return ((string)(this[this.tableCMenuVariableTable.mValueColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.mValueColumn] = value;
                }
            }
            
            /// <summary>
            /// Guid is a value type and cannot hold null, so the null state of rTool is exposed
            /// through IsrToolNull and SetrToolNull instead. For example, after SetrToolNull,
            /// reading this property throws StrongTypingException with the original
            /// InvalidCastException as its inner exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rTool {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCMenuVariableTable.rToolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // The message names both column and table, so a caller catching
                        // StrongTypingException can tell which of the several rTool columns in
                        // this DataSet was empty.
                        throw new global::System.Data.StrongTypingException("The value for column \'rTool\' in table \'CMenuVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuVariableTable.rToolColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike rTool, this getter has no catch and this class has no IsrGroupNull. A DBNull
            /// here surfaces as InvalidCastException from unboxing to Guid.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rGroup {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuVariableTable.rGroupColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.rGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// The stored object is unboxed straight to Guid. Any other stored type, including
            /// DBNull, throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuVariableTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.C_OIDColumn] = value;
                }
            }
            
            /// <summary>
            /// C_UID is typed as a string, while C_OID above is a Guid. The two are separate
            /// columns, and neither property reads the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCMenuVariableTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCMenuVariableTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Wrapped like rTool. An empty C_TSTAMP throws StrongTypingException, so test with
            /// IsC_TSTAMPNull before reading.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCMenuVariableTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CMenuVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuVariableTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            /// The relation is "CMenuVariable_Group". The getter returns null when no CMenuGroup
            /// row matches, so callers must check for null before using the result.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuGroup rCGroup {
                get {
                    return ((CMenuGroup)(this.GetParentRow(this.Table.ParentRelations["CMenuVariable_Group"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuVariable_Group"]);
                }
            }
            
            /// <summary>
            /// The relation is "CMenuVariable_Tool", the same relation CTool.rCVariableSet walks
            /// from the other side. A variable with no matching tool gives null here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTool rCTool {
                get {
                    return ((CTool)(this.GetParentRow(this.Table.ParentRelations["CMenuVariable_Tool"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuVariable_Tool"]);
                }
            }
            
            /// <summary>
            /// Returns true when rTool holds DBNull. It is the only way to test rTool without
            /// risking the StrongTypingException from its getter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrToolNull() {
                return this.IsNull(this.tableCMenuVariableTable.rToolColumn);
            }
            
            /// <summary>
            /// Clears rTool by storing DBNull.Value, which is different from storing Guid.Empty.
            /// Afterwards IsrToolNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrToolNull() {
                this[this.tableCMenuVariableTable.rToolColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Same check as CMenu.IsC_TSTAMPNull, but against the CMenuVariable table's own
            /// C_TSTAMP column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCMenuVariableTable.C_TSTAMPColumn);
            }
            
            /// <summary>
            /// Writes DBNull into this table's C_TSTAMP column. Later reads of C_TSTAMP then throw
            /// until a byte array is assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCMenuVariableTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Follows "CMenuParameter_Variable" downward. A variable with two parameter rows
            /// yields an array of length 2, and one with none yields an empty array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuParameter[] rCParameterSet() {
                return ((CMenuParameter[])(this.GetChildRows(this.Table.ChildRelations["CMenuParameter_Variable"])));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal class CMenuParameter : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed handle on the owning CMenuParameterDataTable, assigned in the constructor.
            /// Every column access in this class goes through it.
            /// </summary>
            private CMenuParameterDataTable tableCMenuParameterTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenuParameter(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast fails with InvalidCastException unless the builder's table is a
                // CMenuParameterDataTable.
                this.tableCMenuParameterTable = ((CMenuParameterDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCMenuParameterTable.mAliasColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCMenuParameterTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCMenuParameterTable.mNameColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// The int is unboxed from the column. Unboxing DBNull or a differently typed number
            /// (for example a long) throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mOrder {
                get {
                    return ((int)(this[this.tableCMenuParameterTable.mOrderColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mOrderColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to bool. A DBNull here throws InvalidCastException, since this getter has no
            /// StrongTypingException wrapper.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mUsedBySiteMap {
                get {
                    return ((bool)(this[this.tableCMenuParameterTable.mUsedBySiteMapColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mUsedBySiteMapColumn] = value;
                }
            }
            
            /// <summary>
            /// Plain string column. The getter only casts, with no default for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mValue {
                get {
                    return ((string)(this[this.tableCMenuParameterTable.mValueColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.mValueColumn] = value;
                }
            }
            
            /// <summary>
            /// Read without a catch, unlike rVariable just below. Within this class rElement has no
            /// Is/Set null pair, whereas rVariable has one.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rElement {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuParameterTable.rElementColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.rElementColumn] = value;
                }
            }
            
            /// <summary>
            /// The catch converts the DBNull failure into StrongTypingException. IsrVariableNull
            /// lets callers avoid it, and SetrVariableNull produces the DBNull state.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rVariable {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCMenuParameterTable.rVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rVariable\' in table \'CMenuParameter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuParameterTable.rVariableColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed directly to Guid. This getter does not wrap DBNull failures in
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuParameterTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCMenuParameterTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCMenuParameterTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Same guarded pattern as the other C_TSTAMP getters. The message names table
            /// CMenuParameter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCMenuParameterTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CMenuParameter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuParameterTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            /// A CMenuParameter has two parents: a CMenuVariable through "CMenuParameter_Variable"
            /// and a CMenuElement through "CMenuParameter_Element". Setting one leaves the other
            /// link unchanged.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuVariable rCVariable {
                get {
                    return ((CMenuVariable)(this.GetParentRow(this.Table.ParentRelations["CMenuParameter_Variable"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuParameter_Variable"]);
                }
            }
            
            /// <summary>
            /// Returns null when no CMenuElement matches. The setter rewrites only the relation
            /// columns of "CMenuParameter_Element".
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement rCElement {
                get {
                    return ((CMenuElement)(this.GetParentRow(this.Table.ParentRelations["CMenuParameter_Element"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuParameter_Element"]);
                }
            }
            
            /// <summary>
            /// Reports whether rVariable holds DBNull. Check this before reading the Guid to avoid
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrVariableNull() {
                return this.IsNull(this.tableCMenuParameterTable.rVariableColumn);
            }
            
            /// <summary>
            /// Stores DBNull.Value in rVariable. A following IsrVariableNull call then returns
            /// true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrVariableNull() {
                this[this.tableCMenuParameterTable.rVariableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                // Checks C_TSTAMP on the CMenuParameter table for DBNull.
                return this.IsNull(this.tableCMenuParameterTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                // Writes DBNull.Value into this table's C_TSTAMP column, so later reads of
                // C_TSTAMP throw until a byte array is assigned.
                this[this.tableCMenuParameterTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal class CTool : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached CToolDataTable that every CTool property below uses to find its DataColumn.
            /// </summary>
            private CToolDataTable tableCToolTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTool(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to CToolDataTable. The cast throws if the row was built by another
                // table type.
                this.tableCToolTable = ((CToolDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCToolTable.mAliasColumn]));
                }
                set {
                    this[this.tableCToolTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCToolTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCToolTable.mDescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// String column with no DBNull guard. An empty value throws InvalidCastException on
            /// read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mFileName {
                get {
                    return ((string)(this[this.tableCToolTable.mFileNameColumn]));
                }
                set {
                    this[this.tableCToolTable.mFileNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCToolTable.mNameColumn]));
                }
                set {
                    this[this.tableCToolTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// Guid read by unboxing, with no null guard. CTool also exposes its group as a row
            /// through rCGroup, which goes through the "CTool_Group" relation rather than through
            /// this property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rGroup {
                get {
                    return ((global::System.Guid)(this[this.tableCToolTable.rGroupColumn]));
                }
                set {
                    this[this.tableCToolTable.rGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to Guid with no guard against DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCToolTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCToolTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCToolTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCToolTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded read. A DBNull becomes StrongTypingException whose message names table
            /// CTool.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCToolTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CTool\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCToolTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent CMenuGroup through "CTool_Group", the same relation CMenuGroup.rCToolSet
            /// walks downward. Null means no matching group row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuGroup rCGroup {
                get {
                    return ((CMenuGroup)(this.GetParentRow(this.Table.ParentRelations["CTool_Group"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CTool_Group"]);
                }
            }
            
            /// <summary>
            /// True when this tool row's C_TSTAMP column holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCToolTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                // Stores DBNull.Value in C_TSTAMP for this tool row.
                this[this.tableCToolTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// CTool is parent in three relations. Here "CMenuElement_Tool" returns the elements
            /// whose relation columns match this tool, or an empty array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement[] rCElementSet() {
                return ((CMenuElement[])(this.GetChildRows(this.Table.ChildRelations["CMenuElement_Tool"])));
            }
            
            /// <summary>
            /// Second child relation, "CToolParameter_Tool". Each CToolParameter in the result
            /// reports this same row through its rCTool property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CToolParameter[] rCParameterSet() {
                return ((CToolParameter[])(this.GetChildRows(this.Table.ChildRelations["CToolParameter_Tool"])));
            }
            
            /// <summary>
            /// Third child relation, "CMenuVariable_Tool". A variable whose relation columns match
            /// no tool does not appear under any CTool.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuVariable[] rCVariableSet() {
                return ((CMenuVariable[])(this.GetChildRows(this.Table.ChildRelations["CMenuVariable_Tool"])));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal class CToolParameter : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed reference to CToolParameterDataTable, set in the constructor and used by each
            /// column property.
            /// </summary>
            private CToolParameterDataTable tableCToolParameterTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CToolParameter(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast requires the row to belong to a CToolParameterDataTable; otherwise it
                // throws InvalidCastException.
                this.tableCToolParameterTable = ((CToolParameterDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCToolParameterTable.mAliasColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCToolParameterTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCToolParameterTable.mNameColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to int. DBNull or a non-int stored value throws InvalidCastException, with
            /// no StrongTypingException wrapper.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mOrder {
                get {
                    return ((int)(this[this.tableCToolParameterTable.mOrderColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.mOrderColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike CMenuVariable.rTool, this rTool has no catch and no Is/Set null pair, so a
            /// DBNull surfaces as InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rTool {
                get {
                    return ((global::System.Guid)(this[this.tableCToolParameterTable.rToolColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.rToolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCToolParameterTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCToolParameterTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCToolParameterTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded like the other C_TSTAMP getters. The message names table CToolParameter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCToolParameterTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CToolParameter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCToolParameterTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent CTool through "CToolParameter_Tool". The setter copies that tool's key into
            /// this row's relation columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTool rCTool {
                get {
                    return ((CTool)(this.GetParentRow(this.Table.ParentRelations["CToolParameter_Tool"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CToolParameter_Tool"]);
                }
            }
            
            /// <summary>
            /// Checks this row's C_TSTAMP column for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCToolParameterTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                // Sets C_TSTAMP to DBNull.Value, after which the C_TSTAMP getter throws
                // StrongTypingException.
                this[this.tableCToolParameterTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal class CMenuGroup : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached CMenuGroupDataTable. CMenuGroup is parent in three relations and has no
            /// parent relation among the properties here.
            /// </summary>
            private CMenuGroupDataTable tableCMenuGroupTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenuGroup(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast throws InvalidCastException unless the creating table is a
                // CMenuGroupDataTable.
                this.tableCMenuGroupTable = ((CMenuGroupDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCMenuGroupTable.mAliasColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCMenuGroupTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.mDescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to int with no DBNull guard. No meaning of its values is applied here; the
            /// number is passed through as stored.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mEnvironment {
                get {
                    return ((int)(this[this.tableCMenuGroupTable.mEnvironmentColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.mEnvironmentColumn] = value;
                }
            }
            
            /// <summary>
            /// String read directly. DBNull throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mInfrastructureAlias {
                get {
                    return ((string)(this[this.tableCMenuGroupTable.mInfrastructureAliasColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.mInfrastructureAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCMenuGroupTable.mNameColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to Guid with no catch, so DBNull throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuGroupTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCMenuGroupTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCMenuGroupTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded read. DBNull becomes StrongTypingException naming table CMenuGroup.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCMenuGroupTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CMenuGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuGroupTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCMenuGroupTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCMenuGroupTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Children through "CTool_Group". A group with three tools returns a CTool[] of length
            /// 3, and a group with none returns an empty array, never null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTool[] rCToolSet() {
                return ((CTool[])(this.GetChildRows(this.Table.ChildRelations["CTool_Group"])));
            }
            
            /// <summary>
            /// Children through "CMenuVariable_Group". Pairs with CMenuVariable.rCGroup on the
            /// child side.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuVariable[] rCVariableSet() {
                return ((CMenuVariable[])(this.GetChildRows(this.Table.ChildRelations["CMenuVariable_Group"])));
            }
            
            /// <summary>
            /// Children through "CMenu_Group". Each returned CMenu reports this row through its
            /// rCGroup property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenu[] rCMenuSet() {
                return ((CMenu[])(this.GetChildRows(this.Table.ChildRelations["CMenu_Group"])));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal partial class CMenuElement : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed table reference for CMenuElement, assigned in the constructor and used by all
            /// properties below.
            /// </summary>
            private CMenuElementDataTable tableCMenuElementTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenuElement(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Ties the row to CMenuElementDataTable. Any other table type makes this cast
                // throw.
                this.tableCMenuElementTable = ((CMenuElementDataTable)(this.Table));
            }
            
            /// <summary>
            /// In CMenuElement each value column getter catches InvalidCastException. An empty
            /// mAlias here therefore throws StrongTypingException, whereas the same name in
            /// CMenuVariable throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mAlias\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mAliasColumn] = value;
                }
            }
            
            /// <summary>
            /// String read with a guard. DBNull becomes StrongTypingException naming column
            /// mHelpUrl.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mHelpUrl {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mHelpUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mHelpUrl\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mHelpUrlColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded string read. The exception message names column mMenuAlias in table
            /// CMenuElement.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mMenuAlias {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mMenuAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mMenuAlias\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mMenuAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mName\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxed to int inside the guard. DBNull is reported as StrongTypingException, and
            /// the number itself is returned without interpretation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mNoAccessAction {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mNoAccessActionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mNoAccessAction\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mNoAccessActionColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded int read. A stored DBNull throws StrongTypingException, so there is no
            /// default of 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mOrder {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mOrder\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mOrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mServiceAlias {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mServiceAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mServiceAlias\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mServiceAliasColumn] = value;
                }
            }
            
            /// <summary>
            /// Returned as the raw int from the column. The getter does not check the value against
            /// any set of allowed states.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mState {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mStateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mState\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mStateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mToolTip {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mToolTipColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mToolTip\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mToolTipColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded Guid read. A DBNull rParent throws StrongTypingException rather than
            /// returning Guid.Empty.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rParent {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCMenuElementTable.rParentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rParent\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.rParentColumn] = value;
                }
            }
            
            /// <summary>
            /// Same guarded pattern as CMenuVariable.rTool, with the message naming table
            /// CMenuElement.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rTool {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCMenuElementTable.rToolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rTool\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.rToolColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded Guid read. The value is read from this row's own column, without going
            /// through any relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rMenu {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCMenuElementTable.rMenuColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rMenu\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.rMenuColumn] = value;
                }
            }
            
            /// <summary>
            /// Guarded string read. DBNull raises StrongTypingException naming column mIconUrl.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mIconUrl {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mIconUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIconUrl\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mIconUrlColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
