namespace GALDALOR.BRIX.Navigation.DS {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    internal partial class DSNavigation : global::System.Data.DataSet {

        #region Type Tables & Enums

        public delegate void CMenuChangeEventHandler(object sender, CMenuChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CMenuChangeEvent : global::System.EventArgs {
            
            private CMenu eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuChangeEvent(CMenu row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenu Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CMenuVariableChangeEventHandler(object sender, CMenuVariableChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CMenuVariableChangeEvent : global::System.EventArgs {
            
            private CMenuVariable eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuVariableChangeEvent(CMenuVariable row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuVariable Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CMenuParameterChangeEventHandler(object sender, CMenuParameterChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CMenuParameterChangeEvent : global::System.EventArgs {
            
            private CMenuParameter eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuParameterChangeEvent(CMenuParameter row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuParameter Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CToolChangeEventHandler(object sender, CToolChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CToolChangeEvent : global::System.EventArgs {
            
            private CTool eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CToolChangeEvent(CTool row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTool Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CToolParameterChangeEventHandler(object sender, CToolParameterChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CToolParameterChangeEvent : global::System.EventArgs {
            
            private CToolParameter eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CToolParameterChangeEvent(CToolParameter row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CToolParameter Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CMenuGroupChangeEventHandler(object sender, CMenuGroupChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CMenuGroupChangeEvent : global::System.EventArgs {
            
            private CMenuGroup eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuGroupChangeEvent(CMenuGroup row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuGroup Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CMenuElementChangeEventHandler(object sender, CMenuElementChangeEvent e);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CMenuElementChangeEvent : global::System.EventArgs {
            
            private CMenuElement eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElementChangeEvent(CMenuElement row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        internal partial class CMenuElement : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mInfoUrl {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mInfoUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mInfoUrl\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mInfoUrlColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProvider {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mProviderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProvider\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mProviderColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mTarget {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mTargetColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTarget\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mTargetColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mTargetUrl {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mTargetUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTargetUrl\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mTargetUrlColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mUrl {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mUrl\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mUrlColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExplicitResourceKeys {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mExplicitResourceKeysColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mExplicitResourceKeys\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mExplicitResourceKeysColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mImplicitResourceKey {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mImplicitResourceKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplicitResourceKey\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mImplicitResourceKeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCLRType {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mCLRTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCLRType\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mCLRTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConfig {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mConfig\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mConfigColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mIconKey {
                get {
                    try {
                        return ((string)(this[this.tableCMenuElementTable.mIconKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIconKey\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mIconKeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mOfflineAction {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mOfflineActionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mOfflineAction\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mOfflineActionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mToolType {
                get {
                    try {
                        return ((int)(this[this.tableCMenuElementTable.mToolTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mToolType\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.mToolTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuElementTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCMenuElementTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCMenuElementTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCMenuElementTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCMenuElementTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CMenuElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuElementTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_TYPE {
                get {
                    return ((string)(this[this.tableCMenuElementTable.C_TYPEColumn]));
                }
                set {
                    this[this.tableCMenuElementTable.C_TYPEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenu rCMenu {
                get {
                    return ((CMenu)(this.GetParentRow(this.Table.ParentRelations["CMenuElement_Menu"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuElement_Menu"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTool rCTool {
                get {
                    return ((CTool)(this.GetParentRow(this.Table.ParentRelations["CMenuElement_Tool"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuElement_Tool"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement rCParent {
                get {
                    return ((CMenuElement)(this.GetParentRow(this.Table.ParentRelations["CMenuElement_Parent"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CMenuElement_Parent"]);
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmAliasNull() {
                return this.IsNull(this.tableCMenuElementTable.mAliasColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmAliasNull() {
                this[this.tableCMenuElementTable.mAliasColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmHelpUrlNull() {
                return this.IsNull(this.tableCMenuElementTable.mHelpUrlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmHelpUrlNull() {
                this[this.tableCMenuElementTable.mHelpUrlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmMenuAliasNull() {
                return this.IsNull(this.tableCMenuElementTable.mMenuAliasColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmMenuAliasNull() {
                this[this.tableCMenuElementTable.mMenuAliasColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmNameNull() {
                return this.IsNull(this.tableCMenuElementTable.mNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmNameNull() {
                this[this.tableCMenuElementTable.mNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmNoAccessActionNull() {
                return this.IsNull(this.tableCMenuElementTable.mNoAccessActionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmNoAccessActionNull() {
                this[this.tableCMenuElementTable.mNoAccessActionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmOrderNull() {
                return this.IsNull(this.tableCMenuElementTable.mOrderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmOrderNull() {
                this[this.tableCMenuElementTable.mOrderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmServiceAliasNull() {
                return this.IsNull(this.tableCMenuElementTable.mServiceAliasColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmServiceAliasNull() {
                this[this.tableCMenuElementTable.mServiceAliasColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmStateNull() {
                return this.IsNull(this.tableCMenuElementTable.mStateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmStateNull() {
                this[this.tableCMenuElementTable.mStateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmToolTipNull() {
                return this.IsNull(this.tableCMenuElementTable.mToolTipColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmToolTipNull() {
                this[this.tableCMenuElementTable.mToolTipColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrParentNull() {
                return this.IsNull(this.tableCMenuElementTable.rParentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrParentNull() {
                this[this.tableCMenuElementTable.rParentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrToolNull() {
                return this.IsNull(this.tableCMenuElementTable.rToolColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrToolNull() {
                this[this.tableCMenuElementTable.rToolColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrMenuNull() {
                return this.IsNull(this.tableCMenuElementTable.rMenuColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrMenuNull() {
                this[this.tableCMenuElementTable.rMenuColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIconUrlNull() {
                return this.IsNull(this.tableCMenuElementTable.mIconUrlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIconUrlNull() {
                this[this.tableCMenuElementTable.mIconUrlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmInfoUrlNull() {
                return this.IsNull(this.tableCMenuElementTable.mInfoUrlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmInfoUrlNull() {
                this[this.tableCMenuElementTable.mInfoUrlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProviderNull() {
                return this.IsNull(this.tableCMenuElementTable.mProviderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProviderNull() {
                this[this.tableCMenuElementTable.mProviderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmTargetNull() {
                return this.IsNull(this.tableCMenuElementTable.mTargetColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmTargetNull() {
                this[this.tableCMenuElementTable.mTargetColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmTargetUrlNull() {
                return this.IsNull(this.tableCMenuElementTable.mTargetUrlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmTargetUrlNull() {
                this[this.tableCMenuElementTable.mTargetUrlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmUrlNull() {
                return this.IsNull(this.tableCMenuElementTable.mUrlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmUrlNull() {
                this[this.tableCMenuElementTable.mUrlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmExplicitResourceKeysNull() {
                return this.IsNull(this.tableCMenuElementTable.mExplicitResourceKeysColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmExplicitResourceKeysNull() {
                this[this.tableCMenuElementTable.mExplicitResourceKeysColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplicitResourceKeyNull() {
                return this.IsNull(this.tableCMenuElementTable.mImplicitResourceKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplicitResourceKeyNull() {
                this[this.tableCMenuElementTable.mImplicitResourceKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCLRTypeNull() {
                return this.IsNull(this.tableCMenuElementTable.mCLRTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCLRTypeNull() {
                this[this.tableCMenuElementTable.mCLRTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmConfigNull() {
                return this.IsNull(this.tableCMenuElementTable.mConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmConfigNull() {
                this[this.tableCMenuElementTable.mConfigColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIconKeyNull() {
                return this.IsNull(this.tableCMenuElementTable.mIconKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIconKeyNull() {
                this[this.tableCMenuElementTable.mIconKeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmOfflineActionNull() {
                return this.IsNull(this.tableCMenuElementTable.mOfflineActionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmOfflineActionNull() {
                this[this.tableCMenuElementTable.mOfflineActionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmToolTypeNull() {
                return this.IsNull(this.tableCMenuElementTable.mToolTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmToolTypeNull() {
                this[this.tableCMenuElementTable.mToolTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCMenuElementTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCMenuElementTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement[] rCChildSet() {
                return ((CMenuElement[])(this.GetChildRows(this.Table.ChildRelations["CMenuElement_Parent"])));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuParameter[] rCParameterSet() {
                return ((CMenuParameter[])(this.GetChildRows(this.Table.ChildRelations["CMenuParameter_Element"])));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenu[] rCMenu_RootElementSet() {
                return ((CMenu[])(this.GetChildRows(this.Table.ChildRelations["CMenu_RootElement"])));
            }
        }
        #endregion

    }
}
