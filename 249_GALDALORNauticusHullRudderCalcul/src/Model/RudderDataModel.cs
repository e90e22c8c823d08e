#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class RudderDataModel : System.ComponentModel.INotifyPropertyChanged {
        
        private object[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CheckList", typeof(RudderDataModelCheckList), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("DataDict", typeof(RudderDataModelDataDict), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("HornGeometry", typeof(RudderDataModelHornGeometry), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("RudGeometry", typeof(RudderDataModelRudGeometry), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("RudderHornCrossSectionData", typeof(RudderDataModelRudderHornCrossSectionData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RudderDataModelCheckList : System.ComponentModel.INotifyPropertyChanged {
        
        private string chk_itemField;
        
        private string chk_promptField;
        
        private string chk_adviceField;
        
        private byte[] chk_figField;
        
        private string chk_pg_verField;
        
        private string ans_answerField;
        
        private string ans_commentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string chk_item {
            get {
                return this.chk_itemField;
            }
            set {
                this.chk_itemField = value;
                this.RaisePropertyChanged("chk_item");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string chk_prompt {
            get {
                return this.chk_promptField;
            }
            set {
                this.chk_promptField = value;
                this.RaisePropertyChanged("chk_prompt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string chk_advice {
            get {
                return this.chk_adviceField;
            }
            set {
                this.chk_adviceField = value;
                this.RaisePropertyChanged("chk_advice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public byte[] chk_fig {
            get {
                return this.chk_figField;
            }
            set {
                this.chk_figField = value;
                this.RaisePropertyChanged("chk_fig");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string chk_pg_ver {
            get {
                return this.chk_pg_verField;
            }
            set {
                this.chk_pg_verField = value;
                this.RaisePropertyChanged("chk_pg_ver");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ans_answer {
            get {
                return this.ans_answerField;
            }
            set {
                this.ans_answerField = value;
                this.RaisePropertyChanged("ans_answer");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ans_comment {
            get {
                return this.ans_commentField;
            }
            set {
                this.ans_commentField = value;
                this.RaisePropertyChanged("ans_comment");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RudderDataModelDataDict : System.ComponentModel.INotifyPropertyChanged {
        
        private string iTM_NAMEField;
        
        private string iTM_PROMPTField;
        
        private string iTM_UNITField;
        
        private string iTM_GRPField;
        
        private string iTM_ORDField;
        
        private string iTM_FILTField;
        
        private string iTM_LOCField;
        
        private double aNS_ANSWERField;
        
        private bool aNS_ANSWERFieldSpecified;
        
        private string aNS_TEXTField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_NAME {
            get {
                return this.iTM_NAMEField;
            }
            set {
                this.iTM_NAMEField = value;
                this.RaisePropertyChanged("ITM_NAME");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_PROMPT {
            get {
                return this.iTM_PROMPTField;
            }
            set {
                this.iTM_PROMPTField = value;
                this.RaisePropertyChanged("ITM_PROMPT");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_UNIT {
            get {
                return this.iTM_UNITField;
            }
            set {
                this.iTM_UNITField = value;
                this.RaisePropertyChanged("ITM_UNIT");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_GRP {
            get {
                return this.iTM_GRPField;
            }
            set {
                this.iTM_GRPField = value;
                this.RaisePropertyChanged("ITM_GRP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_ORD {
            get {
                return this.iTM_ORDField;
            }
            set {
                this.iTM_ORDField = value;
                this.RaisePropertyChanged("ITM_ORD");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_FILT {
            get {
                return this.iTM_FILTField;
            }
            set {
                this.iTM_FILTField = value;
                this.RaisePropertyChanged("ITM_FILT");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_LOC {
            get {
                return this.iTM_LOCField;
            }
            set {
                this.iTM_LOCField = value;
                this.RaisePropertyChanged("ITM_LOC");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ANS_ANSWER {
            get {
                return this.aNS_ANSWERField;
            }
            set {
                this.aNS_ANSWERField = value;
                this.RaisePropertyChanged("ANS_ANSWER");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ANS_ANSWERSpecified {
            get {
                return this.aNS_ANSWERFieldSpecified;
            }
            set {
                this.aNS_ANSWERFieldSpecified = value;
                this.RaisePropertyChanged("ANS_ANSWERSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ANS_TEXT {
            get {
                return this.aNS_TEXTField;
            }
            set {
                this.aNS_TEXTField = value;
                this.RaisePropertyChanged("ANS_TEXT");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RudderDataModelHornGeometry : System.ComponentModel.INotifyPropertyChanged {
        
        private double hORN_XField;
        
        private bool hORN_XFieldSpecified;
        
        private double hORN_YField;
        
        private bool hORN_YFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double HORN_X {
            get {
                return this.hORN_XField;
            }
            set {
                this.hORN_XField = value;
                this.RaisePropertyChanged("HORN_X");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HORN_XSpecified {
            get {
                return this.hORN_XFieldSpecified;
            }
            set {
                this.hORN_XFieldSpecified = value;
                this.RaisePropertyChanged("HORN_XSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double HORN_Y {
            get {
                return this.hORN_YField;
            }
            set {
                this.hORN_YField = value;
                this.RaisePropertyChanged("HORN_Y");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HORN_YSpecified {
            get {
                return this.hORN_YFieldSpecified;
            }
            set {
                this.hORN_YFieldSpecified = value;
                this.RaisePropertyChanged("HORN_YSpecified");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RudderDataModelRudGeometry : System.ComponentModel.INotifyPropertyChanged {
        
        private double rUDDER_XField;
        
        private bool rUDDER_XFieldSpecified;
        
        private double rUDDER_YField;
        
        private bool rUDDER_YFieldSpecified;
        
        private bool cORNERField;
        
        private bool cORNERFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double RUDDER_X {
            get {
                return this.rUDDER_XField;
            }
            set {
                this.rUDDER_XField = value;
                this.RaisePropertyChanged("RUDDER_X");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RUDDER_XSpecified {
            get {
                return this.rUDDER_XFieldSpecified;
            }
            set {
                this.rUDDER_XFieldSpecified = value;
                this.RaisePropertyChanged("RUDDER_XSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double RUDDER_Y {
            get {
                return this.rUDDER_YField;
            }
            set {
                this.rUDDER_YField = value;
                this.RaisePropertyChanged("RUDDER_Y");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RUDDER_YSpecified {
            get {
                return this.rUDDER_YFieldSpecified;
            }
            set {
                this.rUDDER_YFieldSpecified = value;
                this.RaisePropertyChanged("RUDDER_YSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool CORNER {
            get {
                return this.cORNERField;
            }
            set {
                this.cORNERField = value;
                this.RaisePropertyChanged("CORNER");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CORNERSpecified {
            get {
                return this.cORNERFieldSpecified;
            }
            set {
                this.cORNERFieldSpecified = value;
                this.RaisePropertyChanged("CORNERSpecified");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RudderDataModelRudderHornCrossSectionData : System.ComponentModel.INotifyPropertyChanged {
        
        private double vert_Dist_lhField;
        
        private bool vert_Dist_lhFieldSpecified;
        
        private double enclosed_area_AsField;
        
        private bool enclosed_area_AsFieldSpecified;
        
        private double coG_for_AsField;
        
        private bool coG_for_AsFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Vert_Dist_lh {
            get {
                return this.vert_Dist_lhField;
            }
            set {
                this.vert_Dist_lhField = value;
                this.RaisePropertyChanged("Vert_Dist_lh");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Vert_Dist_lhSpecified {
            get {
                return this.vert_Dist_lhFieldSpecified;
            }
            set {
                this.vert_Dist_lhFieldSpecified = value;
                this.RaisePropertyChanged("Vert_Dist_lhSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Enclosed_area_As {
            get {
                return this.enclosed_area_AsField;
            }
            set {
                this.enclosed_area_AsField = value;
                this.RaisePropertyChanged("Enclosed_area_As");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Enclosed_area_AsSpecified {
            get {
                return this.enclosed_area_AsFieldSpecified;
            }
            set {
                this.enclosed_area_AsFieldSpecified = value;
                this.RaisePropertyChanged("Enclosed_area_AsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double CoG_for_As {
            get {
                return this.coG_for_AsField;
            }
            set {
                this.coG_for_AsField = value;
                this.RaisePropertyChanged("CoG_for_As");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CoG_for_AsSpecified {
            get {
                return this.coG_for_AsFieldSpecified;
            }
            set {
                this.coG_for_AsFieldSpecified = value;
                this.RaisePropertyChanged("CoG_for_AsSpecified");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
