namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Slot {
        
        private int mIdNoField;
        
        private bool mIdNoFieldSpecified;
        
        private string mItemField;
        
        private string mProfileTypeField;
        
        private double mRTopField;
        
        private bool mRTopFieldSpecified;
        
        private double mRBotField;
        
        private bool mRBotFieldSpecified;
        
        private bool mPos1ConnField;
        
        private bool mPos1ConnFieldSpecified;
        
        private bool mPos2ConnField;
        
        private bool mPos2ConnFieldSpecified;
        
        private bool mPos1CollarPlateField;
        
        private bool mPos1CollarPlateFieldSpecified;
        
        private bool mPos2CollarPlateField;
        
        private bool mPos2CollarPlateFieldSpecified;
        
        private double mPos1HTopField;
        
        private bool mPos1HTopFieldSpecified;
        
        private double mPos1HBotField;
        
        private bool mPos1HBotFieldSpecified;
        
        private double mPos2HTopField;
        
        private bool mPos2HTopFieldSpecified;
        
        private double mPos2HBotField;
        
        private bool mPos2HBotFieldSpecified;
        
        private int mMat1Field;
        
        private bool mMat1FieldSpecified;
        
        private int mMat2Field;
        
        private bool mMat2FieldSpecified;
        
        private bool mFlangeField;
        
        private bool mFlangeFieldSpecified;
        
        private double mPos1OffsetField;
        
        private bool mPos1OffsetFieldSpecified;
        
        private double mPos2OffsetField;
        
        private bool mPos2OffsetFieldSpecified;
        
        private double mPos1ThicknessField;
        
        private bool mPos1ThicknessFieldSpecified;
        
        private double mPos2ThicknessField;
        
        private bool mPos2ThicknessFieldSpecified;
        
        private double mFlangeThicknessField;
        
        private bool mFlangeThicknessFieldSpecified;
        
        private int mMatFlangeField;
        
        private bool mMatFlangeFieldSpecified;
        
        private double mWidthCollarPlateField;
        
        private bool mWidthCollarPlateFieldSpecified;
        
        private string mSlotTypeField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mIdNo {
            get {
                return this.mIdNoField;
            }
            set {
                this.mIdNoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mIdNoSpecified {
            get {
                return this.mIdNoFieldSpecified;
            }
            set {
                this.mIdNoFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mItem {
            get {
                return this.mItemField;
            }
            set {
                this.mItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mProfileType {
            get {
                return this.mProfileTypeField;
            }
            set {
                this.mProfileTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mRTop {
            get {
                return this.mRTopField;
            }
            set {
                this.mRTopField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mRTopSpecified {
            get {
                return this.mRTopFieldSpecified;
            }
            set {
                this.mRTopFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mRBot {
            get {
                return this.mRBotField;
            }
            set {
                this.mRBotField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mRBotSpecified {
            get {
                return this.mRBotFieldSpecified;
            }
            set {
                this.mRBotFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mPos1Conn {
            get {
                return this.mPos1ConnField;
            }
            set {
                this.mPos1ConnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1ConnSpecified {
            get {
                return this.mPos1ConnFieldSpecified;
            }
            set {
                this.mPos1ConnFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mPos2Conn {
            get {
                return this.mPos2ConnField;
            }
            set {
                this.mPos2ConnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2ConnSpecified {
            get {
                return this.mPos2ConnFieldSpecified;
            }
            set {
                this.mPos2ConnFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mPos1CollarPlate {
            get {
                return this.mPos1CollarPlateField;
            }
            set {
                this.mPos1CollarPlateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1CollarPlateSpecified {
            get {
                return this.mPos1CollarPlateFieldSpecified;
            }
            set {
                this.mPos1CollarPlateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mPos2CollarPlate {
            get {
                return this.mPos2CollarPlateField;
            }
            set {
                this.mPos2CollarPlateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2CollarPlateSpecified {
            get {
                return this.mPos2CollarPlateFieldSpecified;
            }
            set {
                this.mPos2CollarPlateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos1HTop {
            get {
                return this.mPos1HTopField;
            }
            set {
                this.mPos1HTopField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1HTopSpecified {
            get {
                return this.mPos1HTopFieldSpecified;
            }
            set {
                this.mPos1HTopFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos1HBot {
            get {
                return this.mPos1HBotField;
            }
            set {
                this.mPos1HBotField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1HBotSpecified {
            get {
                return this.mPos1HBotFieldSpecified;
            }
            set {
                this.mPos1HBotFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos2HTop {
            get {
                return this.mPos2HTopField;
            }
            set {
                this.mPos2HTopField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2HTopSpecified {
            get {
                return this.mPos2HTopFieldSpecified;
            }
            set {
                this.mPos2HTopFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos2HBot {
            get {
                return this.mPos2HBotField;
            }
            set {
                this.mPos2HBotField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2HBotSpecified {
            get {
                return this.mPos2HBotFieldSpecified;
            }
            set {
                this.mPos2HBotFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mMat1 {
            get {
                return this.mMat1Field;
            }
            set {
                this.mMat1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mMat1Specified {
            get {
                return this.mMat1FieldSpecified;
            }
            set {
                this.mMat1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mMat2 {
            get {
                return this.mMat2Field;
            }
            set {
                this.mMat2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mMat2Specified {
            get {
                return this.mMat2FieldSpecified;
            }
            set {
                this.mMat2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mFlange {
            get {
                return this.mFlangeField;
            }
            set {
                this.mFlangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mFlangeSpecified {
            get {
                return this.mFlangeFieldSpecified;
            }
            set {
                this.mFlangeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos1Offset {
            get {
                return this.mPos1OffsetField;
            }
            set {
                this.mPos1OffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1OffsetSpecified {
            get {
                return this.mPos1OffsetFieldSpecified;
            }
            set {
                this.mPos1OffsetFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos2Offset {
            get {
                return this.mPos2OffsetField;
            }
            set {
                this.mPos2OffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2OffsetSpecified {
            get {
                return this.mPos2OffsetFieldSpecified;
            }
            set {
                this.mPos2OffsetFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos1Thickness {
            get {
                return this.mPos1ThicknessField;
            }
            set {
                this.mPos1ThicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos1ThicknessSpecified {
            get {
                return this.mPos1ThicknessFieldSpecified;
            }
            set {
                this.mPos1ThicknessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mPos2Thickness {
            get {
                return this.mPos2ThicknessField;
            }
            set {
                this.mPos2ThicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPos2ThicknessSpecified {
            get {
                return this.mPos2ThicknessFieldSpecified;
            }
            set {
                this.mPos2ThicknessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mFlangeThickness {
            get {
                return this.mFlangeThicknessField;
            }
            set {
                this.mFlangeThicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mFlangeThicknessSpecified {
            get {
                return this.mFlangeThicknessFieldSpecified;
            }
            set {
                this.mFlangeThicknessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mMatFlange {
            get {
                return this.mMatFlangeField;
            }
            set {
                this.mMatFlangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mMatFlangeSpecified {
            get {
                return this.mMatFlangeFieldSpecified;
            }
            set {
                this.mMatFlangeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mWidthCollarPlate {
            get {
                return this.mWidthCollarPlateField;
            }
            set {
                this.mWidthCollarPlateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mWidthCollarPlateSpecified {
            get {
                return this.mWidthCollarPlateFieldSpecified;
            }
            set {
                this.mWidthCollarPlateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mSlotType {
            get {
                return this.mSlotTypeField;
            }
            set {
                this.mSlotTypeField = value;
            }
        }
    }
}
