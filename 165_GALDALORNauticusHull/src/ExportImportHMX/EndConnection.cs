namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EndConnection {
        
        private int mIdField;
        
        private bool mIdFieldSpecified;
        
        private string mNameField;
        
        private double mBracketLenghtAftField;
        
        private bool mBracketLenghtAftFieldSpecified;
        
        private double mBracketLenghtFwdField;
        
        private bool mBracketLenghtFwdFieldSpecified;
        
        private double mBracketRadiusAftField;
        
        private bool mBracketRadiusAftFieldSpecified;
        
        private double mBracketRadiusFwdField;
        
        private bool mBracketRadiusFwdFieldSpecified;
        
        private int mBracketTypeAftField;
        
        private bool mBracketTypeAftFieldSpecified;
        
        private int mBracketTypeFwdField;
        
        private bool mBracketTypeFwdFieldSpecified;
        
        private int mHeelTypeField;
        
        private bool mHeelTypeFieldSpecified;
        
        private double mSoftToeRadiusField;
        
        private bool mSoftToeRadiusFieldSpecified;
        
        private double mTriBracketBottomField;
        
        private bool mTriBracketBottomFieldSpecified;
        
        private double mTriBracketHeightField;
        
        private bool mTriBracketHeightFieldSpecified;
        
        private bool mTriBracketToeScallopField;
        
        private bool mTriBracketToeScallopFieldSpecified;
        
        private double mTriBracketTopField;
        
        private bool mTriBracketTopFieldSpecified;
        
        private double mSuppStiffHeightField;
        
        private bool mSuppStiffHeightFieldSpecified;
        
        private bool mDoubleSkinField;
        
        private int mSupportStiffenerField;
        
        private bool mSupportStiffenerFieldSpecified;
        
        private int mWeldedToField;
        
        private bool mWeldedToFieldSpecified;
        
        private double mh_HS_AftField;
        
        private bool mh_HS_AftFieldSpecified;
        
        private double mh_HS_FwdField;
        
        private bool mh_HS_FwdFieldSpecified;
        
        private double mDistStiffEdgeAndFaceEndField;
        
        private bool mDistStiffEdgeAndFaceEndFieldSpecified;
        
        private double mSoftToeLengthField;
        
        private bool mSoftToeLengthFieldSpecified;
        
        private double mSoftToeHeightField;
        
        private bool mSoftToeHeightFieldSpecified;
        
        private int mWebStiffenerMaterialField;
        
        private bool mWebStiffenerMaterialFieldSpecified;
        
        private double mWebStiffenerThicknessField;
        
        private bool mWebStiffenerThicknessFieldSpecified;
        
        private double mWebStiffenerRadiusHeelField;
        
        private bool mWebStiffenerRadiusHeelFieldSpecified;

        private double mWebStiffenerHeightHeelField;

        private bool mWebStiffenerHeightHeelFieldSpecified;
        
        private int mAftBracketMaterialField;
        
        private bool mAftBracketMaterialFieldSpecified;
        
        private double mAftBracketHeightField;
        
        private bool mAftBracketHeightFieldSpecified;
        
        private double mAftBracketThicknessField;
        
        private bool mAftBracketThicknessFieldSpecified;
        
        private double mAftBracketHeightToeField;
        
        private bool mAftBracketHeightToeFieldSpecified;
        
        private double mAftBracketRadiusHeelField;
        
        private bool mAftBracketRadiusHeelFieldSpecified;
        
        private double mAftBracketHeightHeelField;
        
        private bool mAftBracketHeightHeelFieldSpecified;
        
        private int mFwdBracketMaterialField;
        
        private bool mFwdBracketMaterialFieldSpecified;
        
        private double mFwdBracketHeightField;
        
        private bool mFwdBracketHeightFieldSpecified;
        
        private double mFwdBracketThicknessField;
        
        private bool mFwdBracketThicknessFieldSpecified;
        
        private double mFwdBracketHeightToeField;
        
        private bool mFwdBracketHeightToeFieldSpecified;
        
        private double mFwdBracketRadiusHeelField;
        
        private bool mFwdBracketRadiusHeelFieldSpecified;
        
        private double mFwdBracketHeightHeelField;
        
        private bool mFwdBracketHeightHeelFieldSpecified;
        
        private bool mHasCollarPlateField;
        
        private double mdwAftField;
        
        private bool mdwAftFieldSpecified;
        
        private double mdwFwdField;
        
        private bool mdwFwdFieldSpecified;
        
        private double mdwcAftField;
        
        private bool mdwcAftFieldSpecified;
        
        private double mdwcFwdField;
        
        private bool mdwcFwdFieldSpecified;
        
        private double mKa1Field;
        
        private bool mKa1FieldSpecified;
        
        private double mKb1Field;
        
        private bool mKb1FieldSpecified;
        
        private double mKa2Field;
        
        private bool mKa2FieldSpecified;
        
        private double mKb2Field;
        
        private bool mKb2FieldSpecified;
        
        private int mTypeField;

		public EndConnection() {
			this.mDoubleSkinField = true;
			this.mHasCollarPlateField = false;
			this.mTypeField = ((int)(0));
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mId {
			get {
				return this.mIdField;
			}
			set {
				this.mIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mIdSpecified {
			get {
				return this.mIdFieldSpecified;
			}
			set {
				this.mIdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string mName {
			get {
				return this.mNameField;
			}
			set {
				this.mNameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mBracketLenghtAft {
			get {
				return this.mBracketLenghtAftField;
			}
			set {
				this.mBracketLenghtAftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketLenghtAftSpecified {
			get {
				return this.mBracketLenghtAftFieldSpecified;
			}
			set {
				this.mBracketLenghtAftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mBracketLenghtFwd {
			get {
				return this.mBracketLenghtFwdField;
			}
			set {
				this.mBracketLenghtFwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketLenghtFwdSpecified {
			get {
				return this.mBracketLenghtFwdFieldSpecified;
			}
			set {
				this.mBracketLenghtFwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mBracketRadiusAft {
			get {
				return this.mBracketRadiusAftField;
			}
			set {
				this.mBracketRadiusAftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketRadiusAftSpecified {
			get {
				return this.mBracketRadiusAftFieldSpecified;
			}
			set {
				this.mBracketRadiusAftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mBracketRadiusFwd {
			get {
				return this.mBracketRadiusFwdField;
			}
			set {
				this.mBracketRadiusFwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketRadiusFwdSpecified {
			get {
				return this.mBracketRadiusFwdFieldSpecified;
			}
			set {
				this.mBracketRadiusFwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mBracketTypeAft {
			get {
				return this.mBracketTypeAftField;
			}
			set {
				this.mBracketTypeAftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketTypeAftSpecified {
			get {
				return this.mBracketTypeAftFieldSpecified;
			}
			set {
				this.mBracketTypeAftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mBracketTypeFwd {
			get {
				return this.mBracketTypeFwdField;
			}
			set {
				this.mBracketTypeFwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mBracketTypeFwdSpecified {
			get {
				return this.mBracketTypeFwdFieldSpecified;
			}
			set {
				this.mBracketTypeFwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mHeelType {
			get {
				return this.mHeelTypeField;
			}
			set {
				this.mHeelTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mHeelTypeSpecified {
			get {
				return this.mHeelTypeFieldSpecified;
			}
			set {
				this.mHeelTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mSoftToeRadius {
			get {
				return this.mSoftToeRadiusField;
			}
			set {
				this.mSoftToeRadiusField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mSoftToeRadiusSpecified {
			get {
				return this.mSoftToeRadiusFieldSpecified;
			}
			set {
				this.mSoftToeRadiusFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mTriBracketBottom {
			get {
				return this.mTriBracketBottomField;
			}
			set {
				this.mTriBracketBottomField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mTriBracketBottomSpecified {
			get {
				return this.mTriBracketBottomFieldSpecified;
			}
			set {
				this.mTriBracketBottomFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mTriBracketHeight {
			get {
				return this.mTriBracketHeightField;
			}
			set {
				this.mTriBracketHeightField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mTriBracketHeightSpecified {
			get {
				return this.mTriBracketHeightFieldSpecified;
			}
			set {
				this.mTriBracketHeightFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool mTriBracketToeScallop {
			get {
				return this.mTriBracketToeScallopField;
			}
			set {
				this.mTriBracketToeScallopField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mTriBracketToeScallopSpecified {
			get {
				return this.mTriBracketToeScallopFieldSpecified;
			}
			set {
				this.mTriBracketToeScallopFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mTriBracketTop {
			get {
				return this.mTriBracketTopField;
			}
			set {
				this.mTriBracketTopField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mTriBracketTopSpecified {
			get {
				return this.mTriBracketTopFieldSpecified;
			}
			set {
				this.mTriBracketTopFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mSuppStiffHeight {
			get {
				return this.mSuppStiffHeightField;
			}
			set {
				this.mSuppStiffHeightField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mSuppStiffHeightSpecified {
			get {
				return this.mSuppStiffHeightFieldSpecified;
			}
			set {
				this.mSuppStiffHeightFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		public bool mDoubleSkin {
			get {
				return this.mDoubleSkinField;
			}
			set {
				this.mDoubleSkinField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mSupportStiffener {
			get {
				return this.mSupportStiffenerField;
			}
			set {
				this.mSupportStiffenerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mSupportStiffenerSpecified {
			get {
				return this.mSupportStiffenerFieldSpecified;
			}
			set {
				this.mSupportStiffenerFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mWeldedTo {
			get {
				return this.mWeldedToField;
			}
			set {
				this.mWeldedToField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mWeldedToSpecified {
			get {
				return this.mWeldedToFieldSpecified;
			}
			set {
				this.mWeldedToFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mh_HS_Aft {
			get {
				return this.mh_HS_AftField;
			}
			set {
				this.mh_HS_AftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mh_HS_AftSpecified {
			get {
				return this.mh_HS_AftFieldSpecified;
			}
			set {
				this.mh_HS_AftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mh_HS_Fwd {
			get {
				return this.mh_HS_FwdField;
			}
			set {
				this.mh_HS_FwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mh_HS_FwdSpecified {
			get {
				return this.mh_HS_FwdFieldSpecified;
			}
			set {
				this.mh_HS_FwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mDistStiffEdgeAndFaceEnd {
			get {
				return this.mDistStiffEdgeAndFaceEndField;
			}
			set {
				this.mDistStiffEdgeAndFaceEndField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mDistStiffEdgeAndFaceEndSpecified {
			get {
				return this.mDistStiffEdgeAndFaceEndFieldSpecified;
			}
			set {
				this.mDistStiffEdgeAndFaceEndFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mSoftToeLength {
			get {
				return this.mSoftToeLengthField;
			}
			set {
				this.mSoftToeLengthField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mSoftToeLengthSpecified {
			get {
				return this.mSoftToeLengthFieldSpecified;
			}
			set {
				this.mSoftToeLengthFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mSoftToeHeight {
			get {
				return this.mSoftToeHeightField;
			}
			set {
				this.mSoftToeHeightField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mSoftToeHeightSpecified {
			get {
				return this.mSoftToeHeightFieldSpecified;
			}
			set {
				this.mSoftToeHeightFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mWebStiffenerMaterial {
			get {
				return this.mWebStiffenerMaterialField;
			}
			set {
				this.mWebStiffenerMaterialField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mWebStiffenerMaterialSpecified {
			get {
				return this.mWebStiffenerMaterialFieldSpecified;
			}
			set {
				this.mWebStiffenerMaterialFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mWebStiffenerThickness {
			get {
				return this.mWebStiffenerThicknessField;
			}
			set {
				this.mWebStiffenerThicknessField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mWebStiffenerThicknessSpecified {
			get {
				return this.mWebStiffenerThicknessFieldSpecified;
			}
			set {
				this.mWebStiffenerThicknessFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mWebStiffenerRadiusHeel {
			get {
				return this.mWebStiffenerRadiusHeelField;
			}
			set {
				this.mWebStiffenerRadiusHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mWebStiffenerRadiusHeelSpecified {
			get {
				return this.mWebStiffenerRadiusHeelFieldSpecified;
			}
			set {
				this.mWebStiffenerRadiusHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mWebStiffenerHeightHeel {
			get {
				return this.mWebStiffenerHeightHeelField;
			}
			set {
				this.mWebStiffenerHeightHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mWebStiffenerHeightHeelSpecified {
			get {
				return this.mWebStiffenerHeightHeelFieldSpecified;
			}
			set {
				this.mWebStiffenerHeightHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mAftBracketMaterial {
			get {
				return this.mAftBracketMaterialField;
			}
			set {
				this.mAftBracketMaterialField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketMaterialSpecified {
			get {
				return this.mAftBracketMaterialFieldSpecified;
			}
			set {
				this.mAftBracketMaterialFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mAftBracketHeight {
			get {
				return this.mAftBracketHeightField;
			}
			set {
				this.mAftBracketHeightField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketHeightSpecified {
			get {
				return this.mAftBracketHeightFieldSpecified;
			}
			set {
				this.mAftBracketHeightFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mAftBracketThickness {
			get {
				return this.mAftBracketThicknessField;
			}
			set {
				this.mAftBracketThicknessField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketThicknessSpecified {
			get {
				return this.mAftBracketThicknessFieldSpecified;
			}
			set {
				this.mAftBracketThicknessFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mAftBracketHeightToe {
			get {
				return this.mAftBracketHeightToeField;
			}
			set {
				this.mAftBracketHeightToeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketHeightToeSpecified {
			get {
				return this.mAftBracketHeightToeFieldSpecified;
			}
			set {
				this.mAftBracketHeightToeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mAftBracketRadiusHeel {
			get {
				return this.mAftBracketRadiusHeelField;
			}
			set {
				this.mAftBracketRadiusHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketRadiusHeelSpecified {
			get {
				return this.mAftBracketRadiusHeelFieldSpecified;
			}
			set {
				this.mAftBracketRadiusHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mAftBracketHeightHeel {
			get {
				return this.mAftBracketHeightHeelField;
			}
			set {
				this.mAftBracketHeightHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mAftBracketHeightHeelSpecified {
			get {
				return this.mAftBracketHeightHeelFieldSpecified;
			}
			set {
				this.mAftBracketHeightHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int mFwdBracketMaterial {
			get {
				return this.mFwdBracketMaterialField;
			}
			set {
				this.mFwdBracketMaterialField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketMaterialSpecified {
			get {
				return this.mFwdBracketMaterialFieldSpecified;
			}
			set {
				this.mFwdBracketMaterialFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mFwdBracketHeight {
			get {
				return this.mFwdBracketHeightField;
			}
			set {
				this.mFwdBracketHeightField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketHeightSpecified {
			get {
				return this.mFwdBracketHeightFieldSpecified;
			}
			set {
				this.mFwdBracketHeightFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mFwdBracketThickness {
			get {
				return this.mFwdBracketThicknessField;
			}
			set {
				this.mFwdBracketThicknessField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketThicknessSpecified {
			get {
				return this.mFwdBracketThicknessFieldSpecified;
			}
			set {
				this.mFwdBracketThicknessFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mFwdBracketHeightToe {
			get {
				return this.mFwdBracketHeightToeField;
			}
			set {
				this.mFwdBracketHeightToeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketHeightToeSpecified {
			get {
				return this.mFwdBracketHeightToeFieldSpecified;
			}
			set {
				this.mFwdBracketHeightToeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mFwdBracketRadiusHeel {
			get {
				return this.mFwdBracketRadiusHeelField;
			}
			set {
				this.mFwdBracketRadiusHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketRadiusHeelSpecified {
			get {
				return this.mFwdBracketRadiusHeelFieldSpecified;
			}
			set {
				this.mFwdBracketRadiusHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mFwdBracketHeightHeel {
			get {
				return this.mFwdBracketHeightHeelField;
			}
			set {
				this.mFwdBracketHeightHeelField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mFwdBracketHeightHeelSpecified {
			get {
				return this.mFwdBracketHeightHeelFieldSpecified;
			}
			set {
				this.mFwdBracketHeightHeelFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool mHasCollarPlate {
			get {
				return this.mHasCollarPlateField;
			}
			set {
				this.mHasCollarPlateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mdwAft {
			get {
				return this.mdwAftField;
			}
			set {
				this.mdwAftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mdwAftSpecified {
			get {
				return this.mdwAftFieldSpecified;
			}
			set {
				this.mdwAftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mdwFwd {
			get {
				return this.mdwFwdField;
			}
			set {
				this.mdwFwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mdwFwdSpecified {
			get {
				return this.mdwFwdFieldSpecified;
			}
			set {
				this.mdwFwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mdwcAft {
			get {
				return this.mdwcAftField;
			}
			set {
				this.mdwcAftField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mdwcAftSpecified {
			get {
				return this.mdwcAftFieldSpecified;
			}
			set {
				this.mdwcAftFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mdwcFwd {
			get {
				return this.mdwcFwdField;
			}
			set {
				this.mdwcFwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mdwcFwdSpecified {
			get {
				return this.mdwcFwdFieldSpecified;
			}
			set {
				this.mdwcFwdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mKa1 {
			get {
				return this.mKa1Field;
			}
			set {
				this.mKa1Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mKa1Specified {
			get {
				return this.mKa1FieldSpecified;
			}
			set {
				this.mKa1FieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mKb1 {
			get {
				return this.mKb1Field;
			}
			set {
				this.mKb1Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mKb1Specified {
			get {
				return this.mKb1FieldSpecified;
			}
			set {
				this.mKb1FieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mKa2 {
			get {
				return this.mKa2Field;
			}
			set {
				this.mKa2Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mKa2Specified {
			get {
				return this.mKa2FieldSpecified;
			}
			set {
				this.mKa2FieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public double mKb2 {
			get {
				return this.mKb2Field;
			}
			set {
				this.mKb2Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool mKb2Specified {
			get {
				return this.mKb2FieldSpecified;
			}
			set {
				this.mKb2FieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int mType {
			get {
				return this.mTypeField;
			}
			set {
				this.mTypeField = value;
			}
		}
	}
}
