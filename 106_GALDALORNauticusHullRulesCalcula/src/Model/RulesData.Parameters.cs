/*
 * Holds a set of the RulesData model's bindable inputs and result tables for the rules
 * calculations. Each scalar property keeps a private field. Its setter returns early when the new
 * value Equals the stored one; otherwise it passes the field by reference, with a lambda naming
 * the property, to the base class's SetValue. Expression properties keep no field and read or
 * write the Expression text of a companion object. The enum properties are read-only casts of the
 * int fields. Table properties create their RelationalList on first read, owned by this instance
 * and named after the property, and the strength and fatigue flags share one field.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.Model;
using Microsoft.VisualBasic;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using System.Windows;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    /// <summary>
    /// Contains all the Rules data
    /// </summary>
    public partial class RulesData : GenericDataBaseModel
    {
        #region Rules Calculation Naval
    
        /// <summary>
        /// Read-only view of the integer _ruYacht_PillarType as an enum. The cast does no range
        /// check, so an int with no matching member comes back as an unnamed enum value instead of
        /// failing. Because this property is XmlIgnore, only the int form can reach XML.
        /// </summary>
        [XmlIgnore]
        public RuYachtPillarTypeClass.ERuYachtPillarType RuYacht_PillarTypeEnum
        { 
            get
            {
                return (RuYachtPillarTypeClass.ERuYachtPillarType)_ruYacht_PillarType;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this value out of XML serialization, so a saved file carries no value
        /// for it.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_PslPlate
        {
            get
            {
                return _ruYacht_PslPlate;
            }
            set
            {
                // double.Equals treats NaN as equal to NaN, so writing NaN over a stored NaN also
                // returns here without calling SetValue. It also treats +0.0 and -0.0 as equal, so
                // a change of sign alone is dropped.
                if (value.Equals(_ruYacht_PslPlate))
                    return;

                // The lambda identifies this property to SetValue, so it must name the property
                // being set whenever this pattern is copied to a new one.
                SetValue(ref _ruYacht_PslPlate, value, () => mRuYacht_PslPlate);
            }
        }

        /// <summary>
        /// Same store-on-change pattern as mRuYacht_PslPlate, and also XmlIgnore, so it is not
        /// written to XML.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_PslStiff
        {
            get
            {
                return _ruYacht_PslStiff;
            }
            set
            {
                if (value.Equals(_ruYacht_PslStiff))
                    return;

                SetValue(ref _ruYacht_PslStiff, value, () => mRuYacht_PslStiff);
            }
        }

        [XmlIgnore]
        public double mRuYacht_PslGirder
        {
            get
            {
                return _ruYacht_PslGirder;
            }
            set
            {
                if (value.Equals(_ruYacht_PslGirder))
                    return;

                SetValue(ref _ruYacht_PslGirder, value, () => mRuYacht_PslGirder);
            }
        }

        /// <summary>
        /// The Skin - Core Thickness Expression
        /// </summary>
        public string mRuYacht_SkinCoreTExpression
        {
            // Passes straight through to mRuYacht_SkinCoreT.Expression. This property holds no
            // field, so it returns whatever text that object currently has. It is not XmlIgnore,
            // so its XML form is the expression string.
            get
            {
                return mRuYacht_SkinCoreT.Expression;
            }

            // Unlike the numeric setters, there is no equality check here, and the setter calls
            // neither SetValue nor RaisePropertyChanged. The write goes directly to the companion
            // object.
            set
            {
                mRuYacht_SkinCoreT.Expression = value;
            }
        }

        /// <summary>
        /// The Stringer - Core Height Expression
        /// </summary>
        public string mRuYacht_StringerCoreHExpression
        {
            // Pass-through to the Expression text of mRuYacht_StringerCoreH, with no field or
            // change check in this class.
            get
            {
                return mRuYacht_StringerCoreH.Expression;
            }

            set
            {
                mRuYacht_StringerCoreH.Expression = value;
            }
        }

        /// <summary>
        /// The Stringer - Core Width Expression
        /// </summary>
        public string mRuYacht_StringerCoreWExpression
        {
            // Same pass-through, here to mRuYacht_StringerCoreW.Expression.
            get
            {
                return mRuYacht_StringerCoreW.Expression;
            }

            set
            {
                mRuYacht_StringerCoreW.Expression = value;
            }
        }

        /// <summary>
        /// This value has no XmlIgnore, so unlike the Psl group it is included when the model is
        /// serialized to XML.
        /// </summary>
        public double mRuYacht_s_SuppAreaPlate
        {
            get
            {
                return _ruYacht_s_SuppAreaPlate;
            }
            set
            {
                if (value.Equals(_ruYacht_s_SuppAreaPlate))
                    return;

                SetValue(ref _ruYacht_s_SuppAreaPlate, value, () => mRuYacht_s_SuppAreaPlate);
            }
        }

        public double mRuYacht_s_SuppAreaStiff
        {
            get
            {
                return _ruYacht_s_SuppAreaStiff;
            }
            set
            {
                if (value.Equals(_ruYacht_s_SuppAreaStiff))
                    return;

                SetValue(ref _ruYacht_s_SuppAreaStiff, value, () => mRuYacht_s_SuppAreaStiff);
            }
        }

        /// <summary>
        /// SFComb, SFRig and SFSlam use the same on-change pattern and are all serialized.
        /// Assigning the same number again is ignored by the Equals check, and the code places no
        /// bound on the value.
        /// </summary>
        public double mRuYacht_SFComb
        {
            get
            {
                return _ruYacht_SFComb;
            }
            set
            {
                if (value.Equals(_ruYacht_SFComb))
                    return;

                SetValue(ref _ruYacht_SFComb, value, () => mRuYacht_SFComb);
            }
        }

        public double mRuYacht_SFRig
        {
            get
            {
                return _ruYacht_SFRig;
            }
            set
            {
                if (value.Equals(_ruYacht_SFRig))
                    return;

                SetValue(ref _ruYacht_SFRig, value, () => mRuYacht_SFRig);
            }
        }

        public double mRuYacht_SFSlam
        {
            get
            {
                return _ruYacht_SFSlam;
            }
            set
            {
                if (value.Equals(_ruYacht_SFSlam))
                    return;

                SetValue(ref _ruYacht_SFSlam, value, () => mRuYacht_SFSlam);
            }
        }

        /// <summary>
        /// Stored as an int, so it serializes as a number, while RuYacht_ShapeTypeEnum exposes the
        /// same field as an enum. All writes go through this property, because the enum view has no
        /// setter.
        /// </summary>
        public int mRuYacht_ShapeType
        {
            get
            {
                return _ruYacht_ShapeType;
            }
            set
            {
                if (value.Equals(_ruYacht_ShapeType))
                    return;

                // SetValue is given only this property's name. RuYacht_ShapeTypeEnum reads the
                // same field, but this setter raises nothing for it.
                SetValue(ref _ruYacht_ShapeType, value, () => mRuYacht_ShapeType);

            }
        }

        /// <summary>
        /// The Strength ShapeType
        /// </summary>
        [XmlIgnore]
        public RuYachtShapeTypeClass.ERuYachtShapeType RuYacht_ShapeTypeEnum
        {
            // Casts _ruYacht_ShapeType without checking it; for example, a stored 0 yields
            // whichever member has value 0, or an unnamed value if none does.
            get
            {
                return (RuYachtShapeTypeClass.ERuYachtShapeType)_ruYacht_ShapeType;
            }
        }

        /// <summary>
        /// An integer with the same on-change pattern. Nothing here limits it, so zero or negative
        /// step counts are accepted as given.
        /// </summary>
        public int mRuYacht_SLSteps
        {
            get
            {
                return _ruYacht_SLSteps;
            }
            set
            {
                if (value.Equals(_ruYacht_SLSteps))
                    return;

                SetValue(ref _ruYacht_SLSteps, value, () => mRuYacht_SLSteps);

            }
        }

        /// <summary>
        /// Int backing field for RuYacht_StructureTypeEnum. As with the shape type, the enum view
        /// can only read it.
        /// </summary>
        public int mRuYacht_StructureType
        {
            get
            {
                return _ruYacht_StructureType;
            }
            set
            {
                if (value.Equals(_ruYacht_StructureType))
                    return;

                SetValue(ref _ruYacht_StructureType, value, () => mRuYacht_StructureType);

            }
        }

        /// <summary>
        /// The Structure Type
        /// </summary>
        [XmlIgnore]
        public RuYachtStructureTypeClass.ERuYachtStructureType RuYacht_StructureTypeEnum
        {
            get
            {
                // Unchecked cast of the stored int, the same as the pillar and shape views.
                return (RuYachtStructureTypeClass.ERuYachtStructureType)_ruYacht_StructureType;
            }
        }
		
		/// <summary>
        /// The Skin - Core Skin1 Thickness Expression
        /// </summary>
        public string mRuYacht_TExpression
        {
            // Pass-through to mRuYacht_T.Expression; no local state.
            get
            {
                return mRuYacht_T.Expression;
            }

            set
            {
                mRuYacht_T.Expression = value;
            }
        }

        /// <summary>
        /// The T Skin - Core Skin2 Thickness Expression
        /// </summary>
        public string mRuYacht_THExpression
        {
            // Pass-through to mRuYacht_TH.Expression; it is a separate object from mRuYacht_T, so
            // the two expressions are stored independently.
            get
            {
                return mRuYacht_TH.Expression;
            }

            set
            {
                mRuYacht_TH.Expression = value;
            }
        }

        /// <summary>
        /// Integer type selector with no enum view in this class, so the raw number is both stored
        /// and exposed.
        /// </summary>
        public int mRuYacht_TminElementType
        {
            get
            {
                return _ruYacht_TminElementType;
            }
            set
            {
                if (value.Equals(_ruYacht_TminElementType))
                    return;

                SetValue(ref _ruYacht_TminElementType, value, () => mRuYacht_TminElementType);

            }
        }
		
		/// <summary>
        /// The Unsuported Bottom Expression
        /// </summary>
        public string mRuYacht_UnsupportedLExpression
        {
            // Pass-through to mRuYacht_UnsupportedL.Expression.
            get
            {
                return mRuYacht_UnsupportedL.Expression;
            }

            set
            {
                mRuYacht_UnsupportedL.Expression = value;
            }
        }

        /// <summary>
        /// XmlIgnore, like the Psl values, so this value is not written to or read from XML.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_Vsl
        {
            get
            {
                return _ruYacht_Vsl;
            }
            set
            {
                if (value.Equals(_ruYacht_Vsl))
                    return;

                SetValue(ref _ruYacht_Vsl, value, () => mRuYacht_Vsl);
            }
        }

        /// <summary>
        /// The Web to Xbulk A Bonding Width Expression
        /// </summary>
        public string mRuYacht_WebBondingWExpression
        {
            // Pass-through to mRuYacht_WebBondingW.Expression.
            get
            {
                return mRuYacht_WebBondingW.Expression;
            }

            set
            {
                mRuYacht_WebBondingW.Expression = value;
            }
        }

        /// <summary>
        /// The Bending Length
        /// </summary>
        public string mTLCExpression
        {
            // Pass-through to mTLC.Expression; the property name drops the RuYacht prefix but
            // works the same way.
            get
            {
                return mTLC.Expression;
            }

            set
            {
                mTLC.Expression = value;
            }
        }

        /// <summary>
        /// The LC-suffixed doubles that start here, together with mfBL and mTr, use the same
        /// on-change pattern and are all serialized. Each has its own field, and nothing in these
        /// accessors ties one to another.
        /// </summary>
        public double mDisplLC
        {
            get
            {
                return _DisplLC;
            }
            set
            {
                if (value.Equals(_DisplLC))
                    return;

                SetValue(ref _DisplLC, value, () => mDisplLC);
            }
        }
        public double mAwLC
        {
            get
            {
                return _AwLC;
            }
            set
            {
                if (value.Equals(_AwLC))
                    return;

                SetValue(ref _AwLC, value, () => mAwLC);
            }
        }
        public double mKrLC
        {
            get
            {
                return _KrLC;
            }
            set
            {
                if (value.Equals(_KrLC))
                    return;

                SetValue(ref _KrLC, value, () => mKrLC);
            }
        }
        public double mGMLC
        {
            get
            {
                return _GMLC;
            }
            set
            {
                if (value.Equals(_GMLC))
                    return;

                SetValue(ref _GMLC, value, () => mGMLC);
            }
        }
        public double mCBLC
        {
            get
            {
                return _CBLC;
            }
            set
            {
                if (value.Equals(_CBLC))
                    return;

                SetValue(ref _CBLC, value, () => mCBLC);
            }
        }
         public double mCwpLC
        {
            get
            {
                return _CwpLC;
            }
            set
            {
                if (value.Equals(_CwpLC))
                    return;

                SetValue(ref _CwpLC, value, () => mCwpLC);
            }
        }
       
        /// <summary>
        /// Serialized double with the standard on-change check and no range limit.
        /// </summary>
        public double mfBL
        {
            get
            {
                return _fBL;
            }
            set
            {
                if (value.Equals(_fBL))
                    return;

                SetValue(ref _fBL, value, () => mfBL);
            }
        }
        public double mfTLLC
        {
            get
            {
                return _fTLLC;
            }
            set
            {
                if (value.Equals(_fTLLC))
                    return;

                SetValue(ref _fTLLC, value, () => mfTLLC);
            }
        }
        /// <summary>
        /// Last of this numeric group; same pattern as the ones above.
        /// </summary>
        public double mTr
        {
            get
            {
                return _Tr;
            }
            set
            {
                if (value.Equals(_Tr))
                    return;

                SetValue(ref _Tr, value, () => mTr);
            }
        }
		
		/// <summary>
        /// Strength Assessment for analisys 
        /// </summary>
        public bool mIsStrengthAssessment
        {
            // Returns the shared field directly. mIsFatigueAssessment returns its negation, so
            // exactly one of the two flags reads true at any time.
            get
            {
                return _isStrengthAssessment;

            }
            set
            {
                if (value.Equals(_isStrengthAssessment))
                    return;

                // SetValue is told only about this property. The following line announces the
                // fatigue flag as well, because it reads the same field and has just changed with
                // it.
                SetValue(ref _isStrengthAssessment, value, () => mIsStrengthAssessment);
                RaisePropertyChanged("mIsFatigueAssessment");

            }
        }

        /// <summary>
        /// Fatigue Assessment for analisys 
        /// </summary>
        public bool mIsFatigueAssessment
        {
            get
            {
                // Derived from the shared field. There is no separate fatigue field, so setting
                // either flag changes both.
                return !_isStrengthAssessment;
            }
            set
            {
                // Compares with the current fatigue value, which is the negated field, so
                // assigning the value this property already reports does nothing.
                if (value.Equals(!_isStrengthAssessment))
                    return;

                // Stores the inverse: setting true writes false into _isStrengthAssessment, after
                // which mIsStrengthAssessment reads false. SetValue is told about the fatigue flag
                // through the lambda, and the next line covers the strength flag.
                SetValue(ref _isStrengthAssessment, !value, () => mIsFatigueAssessment);
                RaisePropertyChanged("mIsStrengthAssessment");

            }
        }
        #endregion
        #region CSR

        /// <summary>
        /// The Load Combination Factor for Sagging
        /// </summary>
        public double mHSM1_LCF
        {
            // HSM1 and HSM2 factors are independent fields. Nothing here relates one to the other
            // or restricts their range.
            get
            {
                return _HSM1_LCF;
            }
            set
            {
                if (value.Equals(_HSM1_LCF))
                    return;

                SetValue(ref _HSM1_LCF, value, () => mHSM1_LCF);
            }
        }

        /// <summary>
        /// The Load Combination Factor for Hogging
        /// </summary>
        public double mHSM2_LCF
        {
            get
            {
                return _HSM2_LCF;
            }
            set
            {
                if (value.Equals(_HSM2_LCF))
                    return;

                SetValue(ref _HSM2_LCF, value, () => mHSM2_LCF);
            }
        }


        /// <summary>
        /// Type of EDW in short
        /// </summary>
        public int mIACS_EDW_ShortType
        {
            get
            {
                // A stored 0 is reported as 1, so a field left at its default reads as type 1. Any
                // other value, including a negative one, is returned unchanged.
                if (_IACS_EDW_ShortType == 0)
                    return 1;

                return _IACS_EDW_ShortType;

            }
            set
            {
                // Compares with the raw field, not the getter. With the field at 0, setting 1
                // stores 1 and calls SetValue even though the getter already showed 1. Setting 0
                // returns early, and the getter goes on showing 1.
                if (value.Equals(_IACS_EDW_ShortType))
                    return;

                SetValue(ref _IACS_EDW_ShortType, value, () => mIACS_EDW_ShortType);

            }
        }


        /// <summary>
        /// The Sea Condition type
        /// </summary>
        public int mIACS_CWVetcType
        {
            // Unlike the two short-type properties, there is no default substitution, so a stored
            // 0 reads back as 0.
            get
            {
                return _IACS_CWVetcType;
            }
            set
            {
                if (value.Equals(_IACS_CWVetcType))
                    return;
                SetValue(ref _IACS_CWVetcType, value, () => mIACS_CWVetcType);
            }
        }

        /// <summary>
        /// Type of LoadScenario in short
        /// </summary>
        public int mIACS_LoadScenario_ShortType
        {
            get
            {
                // Same 0-to-1 substitution as mIACS_EDW_ShortType: a default field reports
                // scenario type 1.
                if (_IACS_LoadScenario_ShortType == 0)
                    return 1;

                return _IACS_LoadScenario_ShortType;

            }
            set
            {
                // Also compares with the raw field. For example, field 0 and value 1 leads to a
                // store, while field 0 and value 0 returns, leaving the getter at 1.
                if (value.Equals(_IACS_LoadScenario_ShortType))
                    return;

                SetValue(ref _IACS_LoadScenario_ShortType, value, () => mIACS_LoadScenario_ShortType);

            }
        }

        /// <summary>
        /// Get/Set the Sag Hog Type
        /// </summary>
        public CSRHSagHogEnum mIACS_SagHogType
        {
            get
            {
                // Returns the stored enum value as it is, with no default mapping.
                return _IACS_SagHogType;
            }

            set
            {
                // Compares through the getter. The getter returns the field unchanged, so this
                // behaves the same as comparing with _IACS_SagHogType.
                if (value.Equals(this.mIACS_SagHogType))
                    return;

                SetValue(ref _IACS_SagHogType, value, () => mIACS_SagHogType);

            }
        }

        /// <summary>
        /// Rule Messages
        /// </summary>
        [XmlIgnore]
        public string RuleMessages
        {
            // XmlIgnore, so message text is not saved with the model.
            get
            {
                return _ruleMessages;
            }

            set
            {
                // String == compares contents, so an equal string, or null over null, returns
                // early. Null and the empty string are different, so switching between them goes
                // through to SetValue.
                if (value == _ruleMessages)
                    return;
                SetValue(ref _ruleMessages, value, () => RuleMessages);
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Whether the current Layer is out of range or not.
        /// </summary>
        [XmlIgnore]
        public bool IsLayerTableReadOnly
        {
            get
            {
                // True for any negative CurrentPly; for example, -1 gives true and 0 gives false.
                // The property has no field and no setter, so it is worked out again on each read.
                return CurrentPly < 0;
            }
        }
        #endregion

        #region Acceleration
        /// <summary>
        /// Acceleration graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<AccelerationGraphEntry> AccelerationGraph
        {
            get
            {
                // Created on the first read and kept in _accelerationGraph, so this getter never
                // returns null and later reads return the same instance. The constructor gets this
                // model, the property name as a string, and true.
                if (_accelerationGraph == null)
                    _accelerationGraph = new RelationalList<AccelerationGraphEntry>(this, "AccelerationGraph", true);

                return _accelerationGraph;
            }
        }

        /// <summary>
        /// Acceleration graphs
        /// </summary>
        public RelationalList<AccelerationEntry> AccelerationList
        {
            get
            {
                // Lazily created in the same way. Unlike the XmlIgnore graph headers, this list is
                // serialized, so its entries carry the acceleration data into XML.
                if (_accelerationList == null)
                    _accelerationList = new RelationalList<AccelerationEntry>(this, "AccelerationList", true);

                return _accelerationList;
            }
        }

        #endregion Acceleration

        #region Naval Bending Method - Moments
        /// <summary>
        /// Naval_Moments graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuNaval_MomentsGraphEntry> RuNaval_MomentsGraph
        {
            // Graph header list, XmlIgnore and lazily created like the acceleration graph. Its
            // serialized partner is RuNaval_MomentsList.
            get
            {
                if (_ruNaval_MomentsGraph == null)
                    _ruNaval_MomentsGraph = new RelationalList<RuNaval_MomentsGraphEntry>(this, "RuNaval_MomentsGraph", true);

                return _ruNaval_MomentsGraph;
            }
        }

        /// <summary>
        /// Naval_MomentsList graphs
        /// </summary>
        public RelationalList<RuNaval_MomentsEntry> RuNaval_MomentsList
        {
            get
            {
                // The first read creates the list with this model as owner; with no setter, the
                // same instance is exposed from then on.
                if (_ruNaval_MomentsList == null)
                    _ruNaval_MomentsList = new RelationalList<RuNaval_MomentsEntry>(this, "RuNaval_MomentsList", true);

                return _ruNaval_MomentsList;
            }
        }

        /// <summary>
        /// Vertical moments graph headers, XmlIgnore, with field and name string following the same
        /// naming as the other tables.
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuNaval_VerticalMomentsGraphEntry> RuNaval_VerticalMomentsGraph
        {
            get
            {
                if (_ruNaval_VerticalMomentsGraph == null)
                    _ruNaval_VerticalMomentsGraph = new RelationalList<RuNaval_VerticalMomentsGraphEntry>(this, "RuNaval_VerticalMomentsGraph", true);

                return _ruNaval_VerticalMomentsGraph;
            }
        }

        /// <summary>
        /// Naval_VerticalMomentsList graphs
        /// </summary>
        public RelationalList<RuNaval_VerticalMomentsEntry> RuNaval_VerticalMomentsList
        {
            get
            {
                // Serialized vertical moments entries, created lazily on first access.
                if (_ruNaval_VerticalMomentsList == null)
                    _ruNaval_VerticalMomentsList = new RelationalList<RuNaval_VerticalMomentsEntry>(this, "RuNaval_VerticalMomentsList", true);

                return _ruNaval_VerticalMomentsList;
            }
        }



        /// <summary>
        /// Naval_MT graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuNaval_MTGraphEntry> RuNaval_MTGraph
        {
            get
            {
                // MT graph headers are XmlIgnore, like the other header lists.
                if (_ruNaval_MTGraph == null)
                    _ruNaval_MTGraph = new RelationalList<RuNaval_MTGraphEntry>(this, "RuNaval_MTGraph", true);

                return _ruNaval_MTGraph;
            }
        }

        /// <summary>
        /// Naval_MTList graphs
        /// </summary>
        public RelationalList<RuNaval_MTEntry> RuNaval_MTList
        {
            get
            {
                // Serialized MT entries; the name string passed matches this property's name.
                if (_ruNaval_MTList == null)
                    _ruNaval_MTList = new RelationalList<RuNaval_MTEntry>(this, "RuNaval_MTList", true);

                return _ruNaval_MTList;
            }
        }
        #endregion Naval Bending Method - Moments
        

        #region Plus Table
        /// <summary>
        /// RSATable is XmlIgnore, so its rows are left out of XML output. It is created lazily with
        /// the same arguments as the other tables.
        /// </summary>
        [XmlIgnore]
        public RelationalList<RSAResult> RSATable
        {
            get
            {
                if (_rsaTable == null)
                    _rsaTable = new RelationalList<RSAResult>(this, "RSATable", true);

                return _rsaTable;
            }
        }


        #endregion


        #region Rules Calculation for Yachts
        /// <summary>
        /// Yacht Bending methods graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuYacht_BendingGraphEntry> RuYacht_BendingGraph
        {
            get
            {
                // Yacht bending graph headers, XmlIgnore, created on first read and kept in
                // _ruYacht_BendingGraph.
                if (_ruYacht_BendingGraph == null)
                    _ruYacht_BendingGraph = new RelationalList<RuYacht_BendingGraphEntry>(this, "RuYacht_BendingGraph", true);

                return _ruYacht_BendingGraph;
            }
        }

        /// <summary>
        /// RuYacht_BendingList  for Bending method
        /// </summary>
        public RelationalList<RuYacht_BendingEntry> RuYacht_BendingList
        {
            get
            {
                // Serialized yacht bending entries; the same lazy pattern ensures the getter never
                // yields null.
                if (_ruYacht_BendingList == null)
                    _ruYacht_BendingList = new RelationalList<RuYacht_BendingEntry>(this, "RuYacht_BendingList", true);

                return _ruYacht_BendingList;
            }
        }

        /// <summary>
        /// Yacht ShearForce methods graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuYacht_ShearForceGraphEntry> RuYacht_ShearForceGraph
        {
            get
            {
                // Shear force header list, XmlIgnore.
                if (_ruYacht_ShearForceGraph == null)
                    _ruYacht_ShearForceGraph = new RelationalList<RuYacht_ShearForceGraphEntry>(this, "RuYacht_ShearForceGraph", true);

                return _ruYacht_ShearForceGraph;
            }
        }

        /// <summary>
        /// RuYacht_ShearForceList  for Bending method
        /// </summary>
        public RelationalList<RuYacht_ShearForceEntry> RuYacht_ShearForceList
        {
            get
            {
                // Serialized shear force entries, lazily created.
                if (_ruYacht_ShearForceList == null)
                    _ruYacht_ShearForceList = new RelationalList<RuYacht_ShearForceEntry>(this, "RuYacht_ShearForceList", true);

                return _ruYacht_ShearForceList;
            }
        }

        /// <summary>
        /// Yacht Moments methods graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<RuYacht_MomentsGraphEntry> RuYacht_MomentsGraph
        {
            get
            {
                // Yacht moments header list, XmlIgnore.
                if (_ruYacht_MomentsGraph == null)
                    _ruYacht_MomentsGraph = new RelationalList<RuYacht_MomentsGraphEntry>(this, "RuYacht_MomentsGraph", true);

                return _ruYacht_MomentsGraph;
            }
        }

        /// <summary>
        /// RuYacht_MomentsList  for Bending method
        /// </summary>
        public RelationalList<RuYacht_MomentsEntry> RuYacht_MomentsList
        {
            get
            {
                // Serialized yacht moments entries, lazily created.
                if (_ruYacht_MomentsList == null)
                    _ruYacht_MomentsList = new RelationalList<RuYacht_MomentsEntry>(this, "RuYacht_MomentsList", true);

                return _ruYacht_MomentsList;
            }
        }


        [XmlIgnore]
        public RelationalList<RuYacht_VerticalMomentsGraphEntry> RuYacht_VerticalMomentsGraph
        {
            get
            {
                // Yacht vertical moments headers, XmlIgnore.
                if (_ruYacht_VerticalMomentsGraph == null)
                    _ruYacht_VerticalMomentsGraph = new RelationalList<RuYacht_VerticalMomentsGraphEntry>(this, "RuYacht_VerticalMomentsGraph", true);

                return _ruYacht_VerticalMomentsGraph;
            }
        }

        /// <summary>
        /// RuYacht_VerticalMomentsList  graphs
        /// </summary>
        public RelationalList<RuYacht_VerticalMomentsEntry> RuYacht_VerticalMomentsList
        {
            get
            {
                // Serialized yacht vertical moments entries, created on first access.
                if (_ruYacht_VerticalMomentsList == null)
                    _ruYacht_VerticalMomentsList = new RelationalList<RuYacht_VerticalMomentsEntry>(this, "RuYacht_VerticalMomentsList", true);

                return _ruYacht_VerticalMomentsList;
            }
        }




        public string HMaxExpression
        {
            // Pass-through to HMax.Expression. HMax and HMin are separate objects, and nothing
            // here checks how the two expressions relate to each other.
            get { return HMax.Expression; }
            set { HMax.Expression = value; }
        }
        public string HMinExpression
        {
            // Pass-through to HMin.Expression, with no local field or change check.
            get { return HMin.Expression; }
            set { HMin.Expression = value; }
        }

        /// <summary>
        /// mBMax
        /// </summary>
        public double MbMax
        {
            get
            {
                return _mbMax;
            }
            set
            {
                // Standard on-change check. MbMax is serialized and separate from the HMbMax
                // expression further down.
                if (value.Equals(_mbMax))
                    return;

                SetValue(ref _mbMax, value, () => MbMax);
            }
        }
        /// <summary>
        /// MCR1 and MCR2 are independent serialized doubles with the same pattern and no range
        /// limits.
        /// </summary>
        public double MCR1
        {
            get
            {
                return _mCR1;
            }
            set
            {
                if (value.Equals(_mCR1))
                    return;

                SetValue(ref _mCR1, value, () => MCR1);
            }
        }
        public double MCR2
        {
            get
            {
                return _mCR2;
            }
            set
            {
                if (value.Equals(_mCR2))
                    return;

                SetValue(ref _mCR2, value, () => MCR2);
            }
        }
        
        /// <summary>
        /// HMbMax
        /// </summary>
        public string HMbMaxExpression
        {
            // Pass-through to HMbMax.Expression; the getter and setter have no other logic.
            get { return HMbMax.Expression; }
            set { HMbMax.Expression = value; }
        }
        /// <summary>
        /// ASub
        /// </summary>
        public double ASub
        {
            get
            {
                return _aSub;
            }
            set
            {
                // Standard Equals check; ASub keeps its own numeric field, while LCoGASub is held
                // as an expression.
                if (value.Equals(_aSub))
                    return;

                SetValue(ref _aSub, value, () => ASub);
            }
        }
        /// <summary>
        /// Longitudinal location of center of area a sub in Yacht MomentDesign
        /// </summary>
        public string LCoGASubExpression
        {
            // Pass-through to LCoGASub.Expression, so the location is stored as expression text,
            // not as a number.
            get { return LCoGASub.Expression; }
            set { LCoGASub.Expression = value; }
        }
        /// <summary>
        /// Bending methods graph headers
        /// </summary>
        [XmlIgnore]
        public RelationalList<BendingGraphEntry> BendingGraph
        {
            get
            {
                // General bending graph headers, XmlIgnore, created on first read and kept in
                // _bendingGraph.
                if (_bendingGraph == null)
                    _bendingGraph = new RelationalList<BendingGraphEntry>(this, "BendingGraph", true);

                return _bendingGraph;
            }
        }

        /// <summary>
        /// Bending Moments ans Shear Forces
        /// </summary>
        public RelationalList<BendingEntry> BendingList
        {
            get
            {
                // Serialized bending entries, lazily created with this model as owner, so reads
                // never return null.
                if (_bendingList == null)
                    _bendingList = new RelationalList<BendingEntry>(this, "BendingList", true);

                return _bendingList;
            }
        }
        #endregion
    }
}
