namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("CROSS_SECTION", Namespace="", IsNullable=false)]
    public partial class Section2DLX {

        private Section2DLXAdministrative administrativeField;

        private Section2DLXIDDATA iDDATAField;

        private Section2DLXPOSITION pOSITIONField;

        private Section2DLXMATERIAL mATERIALField;

        private GlobalElements globalDataField;

        private Section2DLXCONTMEMBER cONTMEMBERField;

        private Section2DLXMISC mISCField;

        private Section2DLXPANEL[] pANELField;

        /// <remarks/>
        public Section2DLXAdministrative administrative {
            get {
                return this.administrativeField;
            }
            set {
                this.administrativeField = value;
            }
        }

        /// <remarks/>
        public Section2DLXIDDATA IDDATA {
            get {
                return this.iDDATAField;
            }
            set {
                this.iDDATAField = value;
            }
        }

        /// <remarks/>
        public Section2DLXPOSITION POSITION {
            get {
                return this.pOSITIONField;
            }
            set {
                this.pOSITIONField = value;
            }
        }

        /// <remarks/>
        public Section2DLXMATERIAL MATERIAL {
            get {
                return this.mATERIALField;
            }
            set {
                this.mATERIALField = value;
            }
        }

        /// <remarks/>
        public GlobalElements GlobalData {
            get {
                return this.globalDataField;
            }
            set {
                this.globalDataField = value;
            }
        }

        /// <remarks/>
        public Section2DLXCONTMEMBER CONTMEMBER {
            get {
                return this.cONTMEMBERField;
            }
            set {
                this.cONTMEMBERField = value;
            }
        }

        /// <remarks/>
        public Section2DLXMISC MISC {
            get {
                return this.mISCField;
            }
            set {
                this.mISCField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PANEL")]
        public Section2DLXPANEL[] PANEL {
            get {
                return this.pANELField;
            }
            set {
                this.pANELField = value;
            }
        }

        /// <remarks/>
        public void Save(string file) {
            System.Xml.Serialization.XmlSerializer serializer;
            try {
                System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                this.administrative = new Section2DLXAdministrative();
                this.administrative.program = new Section2DLXAdministrativeProgram();
                this.administrative.program.name = assemblyName.Name;
                this.administrative.program.version = assemblyName.Version.ToString();
                this.administrative.session_info = new Section2DLXAdministrativeSession_info();
                this.administrative.session_info.date = System.DateTime.Now.ToString("dd-MMM-yyyy");
                this.administrative.session_info.time = System.DateTime.Now.ToString("HH:mm:ss");
                this.administrative.session_info.user = System.Environment.UserName;
            }
            catch {
                this.administrative = null;
            }
            serializer = new System.Xml.Serialization.XmlSerializer(typeof(Section2DLX));
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(file)) {
                serializer.Serialize(writer, this);
            }
        }

        /// <remarks/>
        public static Section2DLX Open(string fileName) {
            Section2DLX section = null;
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Section2DLX));
            using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open)) {
                section = (Section2DLX)serializer.Deserialize(stream);
            }
            return section;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Section2DLXAdministrative {

        private Section2DLXAdministrativeProgram programField;

        private Section2DLXAdministrativeSession_info session_infoField;

        /// <remarks/>
        public Section2DLXAdministrativeProgram program {
            get {
                return this.programField;
            }
            set {
                this.programField = value;
            }
        }

        /// <remarks/>
        public Section2DLXAdministrativeSession_info session_info {
            get {
                return this.session_infoField;
            }
            set {
                this.session_infoField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Section2DLXAdministrativeProgram {

        private string nameField;

        private string versionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

     
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CurveValues {

        private string mFrameField;

        private double mXAPField;

        private bool mXAPFieldSpecified;

        private double mkField;

        private bool mkFieldSpecified;

        private double mValueByRuleField;

        private bool mValueByRuleFieldSpecified;

        private double mValueByUserField;

        private bool mValueByUserFieldSpecified;

        private bool mIsUserDefinedField;

        private bool mIsUserDefinedFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mFrame {
            get {
                return this.mFrameField;
            }
            set {
                this.mFrameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mXAP {
            get {
                return this.mXAPField;
            }
            set {
                this.mXAPField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mXAPSpecified {
            get {
                return this.mXAPFieldSpecified;
            }
            set {
                this.mXAPFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mK {
            get {
                return this.mkField;
            }
            set {
                this.mkField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mKSpecified {
            get {
                return this.mkFieldSpecified;
            }
            set {
                this.mkFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mValueByRule {
            get {
                return this.mValueByRuleField;
            }
            set {
                this.mValueByRuleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mValueByRuleSpecified {
            get {
                return this.mValueByRuleFieldSpecified;
            }
            set {
                this.mValueByRuleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mValueByUser {
            get {
                return this.mValueByUserField;
            }
            set {
                this.mValueByUserField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mValueByUserSpecified {
            get {
                return this.mValueByUserFieldSpecified;
            }
            set {
                this.mValueByUserFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mIsUserDefined {
            get {
                return this.mIsUserDefinedField;
            }
            set {
                this.mIsUserDefinedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mIsUserDefinedSpecified {
            get {
                return this.mIsUserDefinedFieldSpecified;
            }
            set {
                this.mIsUserDefinedFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MomentAndShearForceCurves {

        private CurveValues[] curvesField;

        private string c_OIDField;

        private int mIndexField;

        private bool mIndexFieldSpecified;

        private bool mAllowUserCurveField;

        private bool mAllowUserCurveFieldSpecified;

        private string mCurveTypeField;

        private string mDescriptionField;

        private string mHogOrSagField;

        private string mConditionField;

        private string mStillWaterOrWaveField;

        private string mBendingOrShearField;

        private string mShipTypeField;

        private bool mAllowRuleCurveField;

        private bool mAllowRuleCurveFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Curves")]
        public CurveValues[] Curves {
            get {
                return this.curvesField;
            }
            set {
                this.curvesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string C_OID {
            get {
                return this.c_OIDField;
            }
            set {
                this.c_OIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mIndex {
            get {
                return this.mIndexField;
            }
            set {
                this.mIndexField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mIndexSpecified {
            get {
                return this.mIndexFieldSpecified;
            }
            set {
                this.mIndexFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mAllowUserCurve {
            get {
                return this.mAllowUserCurveField;
            }
            set {
                this.mAllowUserCurveField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mAllowUserCurveSpecified {
            get {
                return this.mAllowUserCurveFieldSpecified;
            }
            set {
                this.mAllowUserCurveFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mCurveType {
            get {
                return this.mCurveTypeField;
            }
            set {
                this.mCurveTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mDescription {
            get {
                return this.mDescriptionField;
            }
            set {
                this.mDescriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mHogOrSag {
            get {
                return this.mHogOrSagField;
            }
            set {
                this.mHogOrSagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mCondition {
            get {
                return this.mConditionField;
            }
            set {
                this.mConditionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mStillWaterOrWave {
            get {
                return this.mStillWaterOrWaveField;
            }
            set {
                this.mStillWaterOrWaveField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mBendingOrShear {
            get {
                return this.mBendingOrShearField;
            }
            set {
                this.mBendingOrShearField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mShipType {
            get {
                return this.mShipTypeField;
            }
            set {
                this.mShipTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mAllowRuleCurve {
            get {
                return this.mAllowRuleCurveField;
            }
            set {
                this.mAllowRuleCurveField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mAllowRuleCurveSpecified {
            get {
                return this.mAllowRuleCurveFieldSpecified;
            }
            set {
                this.mAllowRuleCurveFieldSpecified = value;
            }
        }
    }

  
     
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HighestPointsInHeel {

        private HighestPointsInHeelAftEnd aftEndField;

        private HighestPointsInHeelFwdEnd fwdEndField;

        /// <remarks/>
        public HighestPointsInHeelAftEnd AftEnd {
            get {
                return this.aftEndField;
            }
            set {
                this.aftEndField = value;
            }
        }

        /// <remarks/>
        public HighestPointsInHeelFwdEnd FwdEnd {
            get {
                return this.fwdEndField;
            }
            set {
                this.fwdEndField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HighestPointsInHeelAftEnd {

        private int xField;

        private int portYField;

        private int portZField;

        private int stbYField;

        private int stbZField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PortY {
            get {
                return this.portYField;
            }
            set {
                this.portYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PortZ {
            get {
                return this.portZField;
            }
            set {
                this.portZField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StbY {
            get {
                return this.stbYField;
            }
            set {
                this.stbYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StbZ {
            get {
                return this.stbZField;
            }
            set {
                this.stbZField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HighestPointsInHeelFwdEnd {

        private int xField;

        private int portYField;

        private int portZField;

        private int stbYField;

        private int stbZField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PortY {
            get {
                return this.portYField;
            }
            set {
                this.portYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PortZ {
            get {
                return this.portZField;
            }
            set {
                this.portZField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StbY {
            get {
                return this.stbYField;
            }
            set {
                this.stbYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StbZ {
            get {
                return this.stbZField;
            }
            set {
                this.stbZField = value;
            }
        }
    }

     

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BoundaryData {

        private double minXField;

        private double maxXField;

        private double minYField;

        private double maxYField;

        private double minZField;

        private double maxZField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinX {
            get {
                return this.minXField;
            }
            set {
                this.minXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxX {
            get {
                return this.maxXField;
            }
            set {
                this.maxXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinY {
            get {
                return this.minYField;
            }
            set {
                this.minYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxY {
            get {
                return this.maxYField;
            }
            set {
                this.maxYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinZ {
            get {
                return this.minZField;
            }
            set {
                this.minZField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxZ {
            get {
                return this.maxZField;
            }
            set {
                this.maxZField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HatchData {

        private double breadthField;

        private bool breadthFieldSpecified;

        private double lengthField;

        private bool lengthFieldSpecified;

        private double topOfHatchField;

        private bool topOfHatchFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Breadth {
            get {
                return this.breadthField;
            }
            set {
                this.breadthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BreadthSpecified {
            get {
                return this.breadthFieldSpecified;
            }
            set {
                this.breadthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LengthSpecified {
            get {
                return this.lengthFieldSpecified;
            }
            set {
                this.lengthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TopOfHatch {
            get {
                return this.topOfHatchField;
            }
            set {
                this.topOfHatchField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TopOfHatchSpecified {
            get {
                return this.topOfHatchFieldSpecified;
            }
            set {
                this.topOfHatchFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CSRH_CompartmentData {

        private SloshingData sloshingField;

        private double overPressureField;

        private bool overPressureFieldSpecified;

        private double mhField;

        private bool mhFieldSpecified;

        private double mhdField;

        private bool mhdFieldSpecified;

        private double volumeOfTransvStoolsField;

        private bool volumeOfTransvStoolsFieldSpecified;

        private bool isPrismaticHoldField;

        private bool isPrismaticHoldFieldSpecified;

        private int zstField;

        private bool zstFieldSpecified;

        private int distBetweenFloorsField;

        private bool distBetweenFloorsFieldSpecified;

        /// <remarks/>
        public SloshingData Sloshing {
            get {
                return this.sloshingField;
            }
            set {
                this.sloshingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OverPressure {
            get {
                return this.overPressureField;
            }
            set {
                this.overPressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverPressureSpecified {
            get {
                return this.overPressureFieldSpecified;
            }
            set {
                this.overPressureFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Mh {
            get {
                return this.mhField;
            }
            set {
                this.mhField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MhSpecified {
            get {
                return this.mhFieldSpecified;
            }
            set {
                this.mhFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Mhd {
            get {
                return this.mhdField;
            }
            set {
                this.mhdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MhdSpecified {
            get {
                return this.mhdFieldSpecified;
            }
            set {
                this.mhdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VolumeOfTransvStools {
            get {
                return this.volumeOfTransvStoolsField;
            }
            set {
                this.volumeOfTransvStoolsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeOfTransvStoolsSpecified {
            get {
                return this.volumeOfTransvStoolsFieldSpecified;
            }
            set {
                this.volumeOfTransvStoolsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsPrismaticHold {
            get {
                return this.isPrismaticHoldField;
            }
            set {
                this.isPrismaticHoldField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPrismaticHoldSpecified {
            get {
                return this.isPrismaticHoldFieldSpecified;
            }
            set {
                this.isPrismaticHoldFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Zst {
            get {
                return this.zstField;
            }
            set {
                this.zstField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZstSpecified {
            get {
                return this.zstFieldSpecified;
            }
            set {
                this.zstFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DistBetweenFloors {
            get {
                return this.distBetweenFloorsField;
            }
            set {
                this.distBetweenFloorsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DistBetweenFloorsSpecified {
            get {
                return this.distBetweenFloorsFieldSpecified;
            }
            set {
                this.distBetweenFloorsFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SloshingData {

        private double fillingHeightField;

        private bool fillingHeightFieldSpecified;

        private double breadthField;

        private bool breadthFieldSpecified;

        private double lengthField;

        private bool lengthFieldSpecified;

        private double densityField;

        private bool densityFieldSpecified;

        /// <remarks/>
         [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FillingHeight {
            get {
                return this.fillingHeightField;
            }
            set {
                this.fillingHeightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FillingHeightSpecified {
            get {
                return this.fillingHeightFieldSpecified;
            }
            set {
                this.fillingHeightFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Breadth {
            get {
                return this.breadthField;
            }
            set {
                this.breadthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BreadthSpecified {
            get {
                return this.breadthFieldSpecified;
            }
            set {
                this.breadthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LengthSpecified {
            get {
                return this.lengthFieldSpecified;
            }
            set {
                this.lengthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Density {
            get {
                return this.densityField;
            }
            set {
                this.densityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DensitySpecified {
            get {
                return this.densityFieldSpecified;
            }
            set {
                this.densityFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RV5_CompartmentData {

        private SloshingData sloshingField;

        private double overPressureField;

        private bool overPressureFieldSpecified;

        private double overPressureBWEField;

        private bool overPressureBWEFieldSpecified;

        private int numberOfFloorsField;

        private bool numberOfFloorsFieldSpecified;

        private double netShearAreaWashBhdField;

        private bool netShearAreaWashBhdFieldSpecified;

        private double netShearAreaTrvPSMField;

        private bool netShearAreaTrvPSMFieldSpecified;

        private double netMomentOfInertTrvPSMField;

        private bool netMomentOfInertTrvPSMFieldSpecified;

        private bool pressureValveFittedField;

        private bool pressureValveFittedFieldSpecified;

        private bool noBoundaryToSeaField;

        private bool noBoundaryToSeaFieldSpecified;

        /// <remarks/>
        public SloshingData Sloshing {
            get {
                return this.sloshingField;
            }
            set {
                this.sloshingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OverPressure {
            get {
                return this.overPressureField;
            }
            set {
                this.overPressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverPressureSpecified {
            get {
                return this.overPressureFieldSpecified;
            }
            set {
                this.overPressureFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OverPressureBWE {
            get {
                return this.overPressureBWEField;
            }
            set {
                this.overPressureBWEField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverPressureBWESpecified {
            get {
                return this.overPressureBWEFieldSpecified;
            }
            set {
                this.overPressureBWEFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfFloors {
            get {
                return this.numberOfFloorsField;
            }
            set {
                this.numberOfFloorsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfFloorsSpecified {
            get {
                return this.numberOfFloorsFieldSpecified;
            }
            set {
                this.numberOfFloorsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NetShearAreaWashBhd {
            get {
                return this.netShearAreaWashBhdField;
            }
            set {
                this.netShearAreaWashBhdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetShearAreaWashBhdSpecified {
            get {
                return this.netShearAreaWashBhdFieldSpecified;
            }
            set {
                this.netShearAreaWashBhdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NetShearAreaTrvPSM {
            get {
                return this.netShearAreaTrvPSMField;
            }
            set {
                this.netShearAreaTrvPSMField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetShearAreaTrvPSMSpecified {
            get {
                return this.netShearAreaTrvPSMFieldSpecified;
            }
            set {
                this.netShearAreaTrvPSMFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NetMomentOfInertTrvPSM {
            get {
                return this.netMomentOfInertTrvPSMField;
            }
            set {
                this.netMomentOfInertTrvPSMField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetMomentOfInertTrvPSMSpecified {
            get {
                return this.netMomentOfInertTrvPSMFieldSpecified;
            }
            set {
                this.netMomentOfInertTrvPSMFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PressureValveFitted {
            get {
                return this.pressureValveFittedField;
            }
            set {
                this.pressureValveFittedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressureValveFittedSpecified {
            get {
                return this.pressureValveFittedFieldSpecified;
            }
            set {
                this.pressureValveFittedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoBoundaryToSea {
            get {
                return this.noBoundaryToSeaField;
            }
            set {
                this.noBoundaryToSeaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoBoundaryToSeaSpecified {
            get {
                return this.noBoundaryToSeaFieldSpecified;
            }
            set {
                this.noBoundaryToSeaFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApplicableRulesMELVENIXType {

        private object itemField;

        private ClassNotationType classNotationOptionsField;

        private RuleSet ruleSetField;

        private int ruleEditionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(BulkOptionsType))]
        [System.Xml.Serialization.XmlElementAttribute("ContainerOptions", typeof(ContainerOptionsType))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(TankOptionsType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        /// <remarks/>
        public ClassNotationType ClassNotationOptions {
            get {
                return this.classNotationOptionsField;
            }
            set {
                this.classNotationOptionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RuleSet RuleSet {
            get {
                return this.ruleSetField;
            }
            set {
                this.ruleSetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RuleEdition {
            get {
                return this.ruleEditionField;
            }
            set {
                this.ruleEditionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BulkOptionsType {

        private BulkNotation notationField;

        private string emptyHoldsField;

        private string ballastHoldsField;

        private double maxCargoDensityField;

        private bool maxCargoDensityFieldSpecified;

        private bool noMpField;

        private bool noMpFieldSpecified;

        private double gRABField;

        private bool gRABFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BulkNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmptyHolds {
            get {
                return this.emptyHoldsField;
            }
            set {
                this.emptyHoldsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BallastHolds {
            get {
                return this.ballastHoldsField;
            }
            set {
                this.ballastHoldsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxCargoDensity {
            get {
                return this.maxCargoDensityField;
            }
            set {
                this.maxCargoDensityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCargoDensitySpecified {
            get {
                return this.maxCargoDensityFieldSpecified;
            }
            set {
                this.maxCargoDensityFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoMp {
            get {
                return this.noMpField;
            }
            set {
                this.noMpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoMpSpecified {
            get {
                return this.noMpFieldSpecified;
            }
            set {
                this.noMpFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GRAB {
            get {
                return this.gRABField;
            }
            set {
                this.gRABField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GRABSpecified {
            get {
                return this.gRABFieldSpecified;
            }
            set {
                this.gRABFieldSpecified = value;
            }
        }
    }
}
