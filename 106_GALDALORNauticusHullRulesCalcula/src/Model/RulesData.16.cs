/*
 * Holds part of a hull-rules calculation record as change-tracked properties. Each plain property
 * reads a private backing field, and its setter returns early when the new value equals the stored
 * one; only when the value differs does it pass the field, the value and a lambda naming the
 * property to the base model's SetValue. Choice lists are stored as int codes, each paired with an
 * XmlIgnore getter that casts the same field to an enum, so XmlSerializer writes only the number.
 * String properties ending in Expression have no field here; they read and write the Expression of
 * a companion member. The deck-load-type setter also raises change notices for five derived
 * boolean flags.
 */
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        /// <summary>
        /// Stored as a plain int so serialization writes a number; the enum view below reads the
        /// same field, so this setter is the only place here where the code can change.
        /// </summary>
        public int mRuNaval_ElementType
        {
            get { return _ruNaval_ElementType; }
            set
            {
                // Value.Equals on an int is a plain equality test, so writing 3 over a stored 3
                // returns here and SetValue is never called for it.
                if (value.Equals(_ruNaval_ElementType))
                    return;
                SetValue(ref _ruNaval_ElementType, value, () => mRuNaval_ElementType);
            }
        }

        /// <summary>
        /// XmlSerializer skips this getter, so only the int above is persisted. The cast does no
        /// validation: a stored code such as 99 with no matching member comes back as an unnamed
        /// enum value rather than throwing.
        /// </summary>
        [XmlIgnore]
        public RuNavalElementTypeClass.ERuNavalElementType RuNaval_ElementTypeEnum
        {
            get { return (RuNavalElementTypeClass.ERuNavalElementType)_ruNaval_ElementType; }
        }


        /// <summary>
        /// Same int-code pattern as the element type, with its enum view typed from the
        /// proportional-factor class declared just below.
        /// </summary>
        public int mRuNaval_fQSect5
        {
            get { return _ruNaval_fQSect5; }
            set
            {
                if (value.Equals(_ruNaval_fQSect5))
                    return;
                SetValue(ref _ruNaval_fQSect5, value, () => mRuNaval_fQSect5);
            }
        }

        [XmlIgnore]
        public RuNavalPropFactor5_2Class.ERuNavalPropFactor5_2Type RuNaval_fQSect5Enum
        {
            get { return (RuNavalPropFactor5_2Class.ERuNavalPropFactor5_2Type)_ruNaval_fQSect5; }
        }

        /// <summary>
        /// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so writing NaN over
        /// NaN, or -0.0 over 0.0, returns early without calling SetValue; the == operator would not
        /// treat NaN that way.
        /// </summary>
        public double mGamma
        {
            get { return _gamma; }
            set
            {
                if (value.Equals(_gamma))
                    return;
                SetValue(ref _gamma, value, () => mGamma);
            }
        }


        /// <summary>
        /// Uses the same guard-then-SetValue pattern as mGamma; no range check is made, so zero or
        /// negative values are stored exactly as given.
        /// </summary>
        public double mRuNaval_GammaLPillar
        {
            get { return _ruNaval_GammaLPillar; }
            set
            {
                if (value.Equals(_ruNaval_GammaLPillar))
                    return;
                SetValue(ref _ruNaval_GammaLPillar, value, () => mRuNaval_GammaLPillar);
            }
        }


        public double mRuNaval_GammaM
        {
            get { return _ruNaval_GammaM; }
            set
            {
                if (value.Equals(_ruNaval_GammaM))
                    return;
                SetValue(ref _ruNaval_GammaM, value, () => mRuNaval_GammaM);
            }
        }


        /// <summary>
        /// The two end flags are independent fields; either, both or neither may be set, and
        /// neither setter touches the other or the end values below.
        /// </summary>
        public bool mIsRestrainedAtA
        {
            get { return _isRestrainedAtA; }
            set
            {
                if (value.Equals(_isRestrainedAtA))
                    return;
                SetValue(ref _isRestrainedAtA, value, () => mIsRestrainedAtA);
            }
        }


        public bool mIsRestrainedAtB
        {
            get { return _isRestrainedAtB; }
            set
            {
                if (value.Equals(_isRestrainedAtB))
                    return;
                SetValue(ref _isRestrainedAtB, value, () => mIsRestrainedAtB);
            }
        }


        /// <summary>
        /// The public name mnk differs from the backing field _nk; with no XML attribute on it,
        /// XmlSerializer uses the property name mnk as the element name.
        /// </summary>
        public double mnk
        {
            get { return _nk; }
            set
            {
                if (value.Equals(_nk))
                    return;
                SetValue(ref _nk, value, () => mnk);
            }
        }


        /// <summary>
        /// The values at A and at B are kept in separate fields; nothing in these setters links
        /// them to each other or to the restraint flags.
        /// </summary>
        public double mPAtA
        {
            get { return _pAtA; }
            set
            {
                if (value.Equals(_pAtA))
                    return;
                SetValue(ref _pAtA, value, () => mPAtA);
            }
        }


        public double mPAtB
        {
            get { return _pAtB; }
            set
            {
                if (value.Equals(_pAtB))
                    return;
                SetValue(ref _pAtB, value, () => mPAtB);
            }
        }


        /// <summary>
        /// The pillar, shape and structure choices below all follow the int-plus-enum-view pattern,
        /// each casting its own field to its own enum type.
        /// </summary>
        public int mRuNaval_PillarType
        {
            get { return _ruNaval_PillarType; }
            set
            {
                if (value.Equals(_ruNaval_PillarType))
                    return;
                SetValue(ref _ruNaval_PillarType, value, () => mRuNaval_PillarType);
            }
        }

        /// <summary>
        /// A read-only cast of _ruNaval_PillarType; like the other enum views it cannot be set, so
        /// a caller changes it by writing mRuNaval_PillarType.
        /// </summary>
        [XmlIgnore]
        public RuNavalPillarTypeClass.ERuNavalPillarType RuNaval_PillarTypeEnum
        {
            get { return (RuNavalPillarTypeClass.ERuNavalPillarType)_ruNaval_PillarType; }
        }

        public int mRuNaval_ShapeType
        {
            get { return _ruNaval_ShapeType; }
            set
            {
                if (value.Equals(_ruNaval_ShapeType))
                    return;
                SetValue(ref _ruNaval_ShapeType, value, () => mRuNaval_ShapeType);
            }
        }

        [XmlIgnore]
        public RuNavalShapeTypeClass.ERuNavalShapeType RuNaval_ShapeTypeEnum
        {
            get { return (RuNavalShapeTypeClass.ERuNavalShapeType)_ruNaval_ShapeType; }
        }

        public int mRuNaval_StructureType
        {
            get { return _ruNaval_StructureType; }
            set
            {
                if (value.Equals(_ruNaval_StructureType))
                    return;
                SetValue(ref _ruNaval_StructureType, value, () => mRuNaval_StructureType);
            }
        }

        [XmlIgnore]
        public RuNavalStructureTypeClass.ERuNavalStructureType RuNaval_StructureTypeEnum
        {
            get { return (RuNavalStructureTypeClass.ERuNavalStructureType)_ruNaval_StructureType; }
        }

        /// <summary>
        /// No backing field here: get and set go straight to mRuNaval_T.Expression. There is no
        /// equality check or SetValue call, so any change handling for the text belongs to that
        /// member.
        /// </summary>
        public string mRuNaval_TExpression
        {
            get { return mRuNaval_T.Expression; }
            set { mRuNaval_T.Expression = value; }
        }


        /// <summary>
        /// Int code for the element type used for the minimum value, kept separate from
        /// mRuNaval_ElementType so the two choices can differ.
        /// </summary>
        public int mRuNaval_TminElementType
        {
            get { return _ruNaval_TminElementType; }
            set
            {
                if (value.Equals(_ruNaval_TminElementType))
                    return;
                SetValue(ref _ruNaval_TminElementType, value, () => mRuNaval_TminElementType);
            }
        }

        [XmlIgnore]
        public RuNavalTminElementTypeClass.ERuNavalTminElementType RuNaval_TminElementTypeEnum
        {
            get { return (RuNavalTminElementTypeClass.ERuNavalTminElementType)_ruNaval_TminElementType; }
        }


        /// <summary>
        /// The yacht-side doubles from here on use the same early-return guard; each field is
        /// independent and none is clamped.
        /// </summary>
        public double mRuYacht_Alpha
        {
            get { return _ruYacht_Alpha; }
            set
            {
                if (value.Equals(_ruYacht_Alpha))
                    return;
                SetValue(ref _ruYacht_Alpha, value, () => mRuYacht_Alpha);
            }
        }


        public double mRuYacht_AngleForestay
        {
            get { return _ruYacht_AngleForestay; }
            set
            {
                if (value.Equals(_ruYacht_AngleForestay))
                    return;
                SetValue(ref _ruYacht_AngleForestay, value, () => mRuYacht_AngleForestay);
            }
        }


        /// <summary>
        /// Forwards to mRuYacht_APMast.Expression, so the text is stored on that member rather than
        /// in a field of this class.
        /// </summary>
        public string mRuYacht_APMastExpression
        {
            get { return mRuYacht_APMast.Expression; }
            set { mRuYacht_APMast.Expression = value; }
        }

        /// <summary>
        /// Unlike most neighbouring doubles, XmlIgnore keeps this value out of both serialization
        /// and deserialization, so a loaded record does not get it back from the file; it keeps
        /// whatever the field holds until it is set again.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_Beff
        {
            get { return _ruYacht_Beff; }
            set
            {
                if (value.Equals(_ruYacht_Beff))
                    return;
                SetValue(ref _ruYacht_Beff, value, () => mRuYacht_Beff);
            }
        }


        public double mRuYacht_Beta
        {
            get { return _ruYacht_Beta; }
            set
            {
                if (value.Equals(_ruYacht_Beta))
                    return;
                SetValue(ref _ruYacht_Beta, value, () => mRuYacht_Beta);
            }
        }


        /// <summary>
        /// The combined, rig and slam values are three separate fields; setting one does not
        /// recompute or notify the others.
        /// </summary>
        public double mRuYacht_BMComb
        {
            get { return _ruYacht_BMComb; }
            set
            {
                if (value.Equals(_ruYacht_BMComb))
                    return;
                SetValue(ref _ruYacht_BMComb, value, () => mRuYacht_BMComb);
            }
        }


        public double mRuYacht_BMRig
        {
            get { return _ruYacht_BMRig; }
            set
            {
                if (value.Equals(_ruYacht_BMRig))
                    return;
                SetValue(ref _ruYacht_BMRig, value, () => mRuYacht_BMRig);
            }
        }


        public double mRuYacht_BMSlam
        {
            get { return _ruYacht_BMSlam; }
            set
            {
                if (value.Equals(_ruYacht_BMSlam))
                    return;
                SetValue(ref _ruYacht_BMSlam, value, () => mRuYacht_BMSlam);
            }
        }


        /// <summary>
        /// Forwards to mRuYacht_BW.Expression; reading it returns whatever text that member
        /// currently holds.
        /// </summary>
        public string mRuYacht_BWExpression
        {
            get { return mRuYacht_BW.Expression; }
            set { mRuYacht_BW.Expression = value; }
        }


        /// <summary>
        /// The public name mC0 maps to the field _ruYacht_C0, so the XML element is named mC0 while
        /// the code elsewhere refers to the prefixed field.
        /// </summary>
        public double mC0
        {
            get { return _ruYacht_C0; }
            set
            {
                if (value.Equals(_ruYacht_C0))
                    return;
                SetValue(ref _ruYacht_C0, value, () => mC0);
            }
        }


        /// <summary>
        /// Forwards to mRuYacht_CappingW.Expression in the same way as the other Expression
        /// properties.
        /// </summary>
        public string mRuYacht_CappingWExpression
        {
            get { return mRuYacht_CappingW.Expression; }
            set { mRuYacht_CappingW.Expression = value; }
        }


        /// <summary>
        /// The composite alpha, beta and gamma values form pairs (Beta1/Beta2, Gamma1/Gamma2) held
        /// in independent fields; no ordering between the members of a pair is enforced.
        /// </summary>
        public double mRuYacht_CompositeAlpha
        {
            get { return _ruYacht_CompositeAlpha; }
            set
            {
                if (value.Equals(_ruYacht_CompositeAlpha))
                    return;
                SetValue(ref _ruYacht_CompositeAlpha, value, () => mRuYacht_CompositeAlpha);
            }
        }


        public double mRuYacht_CompositeBeta1
        {
            get { return _ruYacht_CompositeBeta1; }
            set
            {
                if (value.Equals(_ruYacht_CompositeBeta1))
                    return;
                SetValue(ref _ruYacht_CompositeBeta1, value, () => mRuYacht_CompositeBeta1);
            }
        }


        public double mRuYacht_CompositeBeta2
        {
            get { return _ruYacht_CompositeBeta2; }
            set
            {
                if (value.Equals(_ruYacht_CompositeBeta2))
                    return;
                SetValue(ref _ruYacht_CompositeBeta2, value, () => mRuYacht_CompositeBeta2);
            }
        }


        public double mRuYacht_CompositeGamma1
        {
            get { return _ruYacht_CompositeGamma1; }
            set
            {
                if (value.Equals(_ruYacht_CompositeGamma1))
                    return;
                SetValue(ref _ruYacht_CompositeGamma1, value, () => mRuYacht_CompositeGamma1);
            }
        }


        public double mRuYacht_CompositeGamma2
        {
            get { return _ruYacht_CompositeGamma2; }
            set
            {
                if (value.Equals(_ruYacht_CompositeGamma2))
                    return;
                SetValue(ref _ruYacht_CompositeGamma2, value, () => mRuYacht_CompositeGamma2);
            }
        }


        public double mRuYacht_CompositePlateField
        {
            get { return _ruYacht_CompositePlateField; }
            set
            {
                if (value.Equals(_ruYacht_CompositePlateField))
                    return;
                SetValue(ref _ruYacht_CompositePlateField, value, () => mRuYacht_CompositePlateField);
            }
        }


        /// <summary>
        /// The Sx and Sy forwards each target their own member, so the two texts can be edited
        /// separately.
        /// </summary>
        public string mRuYacht_CompositeSxExpression
        {
            get { return mRuYacht_CompositeSx.Expression; }
            set { mRuYacht_CompositeSx.Expression = value; }
        }


        public string mRuYacht_CompositeSyExpression
        {
            get { return mRuYacht_CompositeSy.Expression; }
            set { mRuYacht_CompositeSy.Expression = value; }
        }


        /// <summary>
        /// Int code for the CP type, exposed as an enum through the getter below.
        /// </summary>
        public int mRuYacht_CPType
        {
            get { return _ruYacht_CPType; }
            set
            {
                if (value.Equals(_ruYacht_CPType))
                    return;
                SetValue(ref _ruYacht_CPType, value, () => mRuYacht_CPType);
            }
        }

        [XmlIgnore]
        public RuYachtCPTypeClass.ERuYachtCPType RuYacht_CPTypeEnum
        {
            get { return (RuYachtCPTypeClass.ERuYachtCPType)_ruYacht_CPType; }
        }

        public double mRuYacht_Cc
        {
            get { return _ruYacht_Cc; }
            set
            {
                if (value.Equals(_ruYacht_Cc))
                    return;
                SetValue(ref _ruYacht_Cc, value, () => mRuYacht_Cc);
            }
        }


        /// <summary>
        /// Named mCv but backed by _ruYacht_Cv, matching how mC0 maps to _ruYacht_C0.
        /// </summary>
        public double mCv
        {
            get { return _ruYacht_Cv; }
            set
            {
                if (value.Equals(_ruYacht_Cv))
                    return;
                SetValue(ref _ruYacht_Cv, value, () => mCv);
            }
        }


        /// <summary>
        /// Besides the usual guarded write, this setter keeps the derived load-kind flags below in
        /// step with the stored code.
        /// </summary>
        public int mRuYacht_DeckLoadType
        {
            get { return _ruYacht_DeckLoadType; }
            set
            {
                if (value.Equals(_ruYacht_DeckLoadType))
                    return;
                SetValue(ref _ruYacht_DeckLoadType, value, () => mRuYacht_DeckLoadType);
                // After SetValue, the property's own name is raised again, then the five flags,
                // because those flags are expression-bodied getters over this value and have no
                // setters that could raise their own notices. For example, switching to the
                // helicopter code makes IsRuYachtHelicopterLoad, IsRuYachtAxleOrHelicopterLoad and
                // IsRuYachtDistributedOrHelicopterLoad true and the other two false, and all five
                // names are announced.
                RaisePropertyChanged("mRuYacht_DeckLoadType");
                RaisePropertyChanged("IsRuYachtDistributedLoad");
                RaisePropertyChanged("IsRuYachtAxleLoad");
                RaisePropertyChanged("IsRuYachtHelicopterLoad");
                RaisePropertyChanged("IsRuYachtAxleOrHelicopterLoad");
                RaisePropertyChanged("IsRuYachtDistributedOrHelicopterLoad");
            }
        }

        [XmlIgnore]
        public RuYachtDeckLoadTypeClass.ERuYachtDeckLoadType RuYacht_DeckLoadTypeEnum
        {
            get { return (RuYachtDeckLoadTypeClass.ERuYachtDeckLoadType)_ruYacht_DeckLoadType; }
        }

        /// <summary>
        /// Each flag compares the stored int with one enum member cast to int, so a code that
        /// matches none of the three members leaves all five flags false.
        /// </summary>
        [XmlIgnore]
        public bool IsRuYachtDistributedLoad => mRuYacht_DeckLoadType == (int)(RuYachtDeckLoadTypeClass.ERuYachtDeckLoadType.Distributed);

        [XmlIgnore]
        public bool IsRuYachtAxleLoad => mRuYacht_DeckLoadType == (int)(RuYachtDeckLoadTypeClass.ERuYachtDeckLoadType.AxleLoad);

        [XmlIgnore]
        public bool IsRuYachtHelicopterLoad => mRuYacht_DeckLoadType == (int)(RuYachtDeckLoadTypeClass.ERuYachtDeckLoadType.HelicopterLoad);

        /// <summary>
        /// True for either of two kinds: with the axle code this is true and the helicopter flag is
        /// false; with the distributed code both are false.
        /// </summary>
        [XmlIgnore]
        public bool IsRuYachtAxleOrHelicopterLoad => IsRuYachtAxleLoad || IsRuYachtHelicopterLoad;

        /// <summary>
        /// Helicopter load is the case shared by both combined flags; with that code, this flag and
        /// the axle-or-helicopter flag are both true.
        /// </summary>
        [XmlIgnore]
        public bool IsRuYachtDistributedOrHelicopterLoad => IsRuYachtDistributedLoad || IsRuYachtHelicopterLoad;

        /// <summary>
        /// Int code for the deck type; unlike the load type, changing it raises no extra notices.
        /// </summary>
        public int mRuYacht_DeckType
        {
            get { return _ruYacht_DeckType; }
            set
            {
                if (value.Equals(_ruYacht_DeckType))
                    return;
                SetValue(ref _ruYacht_DeckType, value, () => mRuYacht_DeckType);
            }
        }

        [XmlIgnore]
        public RuYachtDeckTypeClass.ERuYachtDeckType RuYacht_DeckTypeEnum
        {
            get { return (RuYachtDeckTypeClass.ERuYachtDeckType)_ruYacht_DeckType; }
        }

        /// <summary>
        /// Int code for the core direction, stored and compared the same way as the other choice
        /// codes.
        /// </summary>
        public int mRuYacht_CoreDirection
        {
            get { return _ruYacht_CoreDirection; }
            set
            {
                if (value.Equals(_ruYacht_CoreDirection))
                    return;
                SetValue(ref _ruYacht_CoreDirection, value, () => mRuYacht_CoreDirection);
            }
        }

        [XmlIgnore]
        public RuYachtDeckTypeClass.ERuYachtDeckType RuYacht_CoreDirectionTypeEnum
        {
            get { return (RuYachtDeckTypeClass.ERuYachtDeckType)_ruYacht_CoreDirection; }
        }

        /// <summary>
        /// The two forestay-distance properties forward to separate members, one measured from the
        /// mast and one from FP, so each keeps its own text.
        /// </summary>
        public string mRuYacht_DistMasttoForestayExpression
        {
            get { return mRuYacht_DistMasttoForestay.Expression; }
            set { mRuYacht_DistMasttoForestay.Expression = value; }
        }


        public string mRuYacht_DistFPtoForestayExpression
        {
            get { return mRuYacht_DistFPtoForestay.Expression; }
            set { mRuYacht_DistFPtoForestay.Expression = value; }
        }


        /// <summary>
        /// Int code for the yacht element type, independent of mRuNaval_ElementType.
        /// </summary>
        public int mRuYacht_ElementType
        {
            get { return _ruYacht_ElementType; }
            set
            {
                if (value.Equals(_ruYacht_ElementType))
                    return;
                SetValue(ref _ruYacht_ElementType, value, () => mRuYacht_ElementType);
            }
        }

        [XmlIgnore]
        public RuYachtElementTypeClass.ERuYachtElementType RuYacht_ElementTypeEnum
        {
            get { return (RuYachtElementTypeClass.ERuYachtElementType)_ruYacht_ElementType; }
        }

        /// <summary>
        /// XmlIgnore keeps this mean value out of the saved XML, like mRuYacht_Beff.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_Emean
        {
            get { return _ruYacht_Emean; }
            set
            {
                if (value.Equals(_ruYacht_Emean))
                    return;
                SetValue(ref _ruYacht_Emean, value, () => mRuYacht_Emean);
            }
        }


        /// <summary>
        /// Stored and compared as a raw int like the other codes; it has no enum view beside it in
        /// this class part.
        /// </summary>
        public int mRuYacht_fQ
        {
            get { return _ruYacht_fQ; }
            set
            {
                if (value.Equals(_ruYacht_fQ))
                    return;
                SetValue(ref _ruYacht_fQ, value, () => mRuYacht_fQ);
            }
        }

        /// <summary>
        /// Both Fqmax values are XmlIgnore, so neither survives an XML round trip; each is set
        /// through its own guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_Fqmax
        {
            get { return _ruYacht_Fqmax; }
            set
            {
                if (value.Equals(_ruYacht_Fqmax))
                    return;
                SetValue(ref _ruYacht_Fqmax, value, () => mRuYacht_Fqmax);
            }
        }

        [XmlIgnore]
        public double mRuYacht_Fqmax2nd
        {
            get { return _ruYacht_Fqmax2nd; }
            set
            {
                if (value.Equals(_ruYacht_Fqmax2nd))
                    return;
                SetValue(ref _ruYacht_Fqmax2nd, value, () => mRuYacht_Fqmax2nd);
            }
        }


        /// <summary>
        /// Backstay and forestay values are stored independently; setting one has no effect on the
        /// other.
        /// </summary>
        public double mRuYacht_FzBackstay
        {
            get { return _ruYacht_FzBackstay; }
            set
            {
                if (value.Equals(_ruYacht_FzBackstay))
                    return;
                SetValue(ref _ruYacht_FzBackstay, value, () => mRuYacht_FzBackstay);
            }
        }


        public double mRuYacht_FzForestay
        {
            get { return _ruYacht_FzForestay; }
            set
            {
                if (value.Equals(_ruYacht_FzForestay))
                    return;
                SetValue(ref _ruYacht_FzForestay, value, () => mRuYacht_FzForestay);
            }
        }


        public double mRuYacht_Icorr
        {
            get { return _ruYacht_Icorr; }
            set
            {
                if (value.Equals(_ruYacht_Icorr))
                    return;
                SetValue(ref _ruYacht_Icorr, value, () => mRuYacht_Icorr);
            }
        }


        /// <summary>
        /// mCHS and mCLC map to _cHS and _cLC, which have no ruleset prefix, unlike the yacht
        /// fields around them.
        /// </summary>
        public double mCHS
        {
            get { return _cHS; }
            set
            {
                if (value.Equals(_cHS))
                    return;
                SetValue(ref _cHS, value, () => mCHS);
            }
        }


        public double mCLC
        {
            get { return _cLC; }
            set
            {
                if (value.Equals(_cLC))
                    return;
                SetValue(ref _cLC, value, () => mCLC);
            }
        }


        /// <summary>
        /// Forwards to mRuYacht_L1.Expression; no validation of the text happens here.
        /// </summary>
        public string mRuYacht_L1Expression
        {
            get { return mRuYacht_L1.Expression; }
            set { mRuYacht_L1.Expression = value; }
        }

        /// <summary>
        /// The property is mRuYacht_LoadForestay but the field is _ruYacht_loadForestay, with a
        /// lower-case l.
        /// </summary>
        public double mRuYacht_LoadForestay
        {
            get { return _ruYacht_loadForestay; }
            set
            {
                if (value.Equals(_ruYacht_loadForestay))
                    return;
                SetValue(ref _ruYacht_loadForestay, value, () => mRuYacht_LoadForestay);
            }
        }

        /// <summary>
        /// Forwards to mRuYacht_LoadWidth.Expression in the same way as the other Expression
        /// properties.
        /// </summary>
        public string mRuYacht_LoadWidthExpression
        {
            get { return mRuYacht_LoadWidth.Expression; }
            set { mRuYacht_LoadWidth.Expression = value; }
        }

        /// <summary>
        /// XmlIgnore excludes this value from the saved XML, matching the other excluded doubles.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_Mbmax
        {
            get { return _ruYacht_Mbmax; }
            set
            {
                if (value.Equals(_ruYacht_Mbmax))
                    return;
                SetValue(ref _ruYacht_Mbmax, value, () => mRuYacht_Mbmax);
            }
        }

        /// <summary>
        /// The three PH values (minimum, plate, stiffener) are all XmlIgnore and held in separate
        /// fields; none is compared with or limited by another.
        /// </summary>
        [XmlIgnore]
        public double mRuYacht_PHmin
        {
            get { return _ruYacht_PHmin; }
            set
            {
                if (value.Equals(_ruYacht_PHmin))
                    return;
                SetValue(ref _ruYacht_PHmin, value, () => mRuYacht_PHmin);
            }
        }

        [XmlIgnore]
        public double mRuYacht_PHplate
        {
            get { return _ruYacht_PHplate; }
            set
            {
                if (value.Equals(_ruYacht_PHplate))
                    return;
                SetValue(ref _ruYacht_PHplate, value, () => mRuYacht_PHplate);
            }
        }

        [XmlIgnore]
        public double mRuYacht_PHstiff
        {
            get { return _ruYacht_PHstiff; }
            set
            {
                if (value.Equals(_ruYacht_PHstiff))
                    return;
                SetValue(ref _ruYacht_PHstiff, value, () => mRuYacht_PHstiff);
            }
        }

        /// <summary>
        /// Stored and compared as a raw int by the same guard-then-SetValue pattern.
        /// </summary>
        public int mRuYacht_PillarType
        {
            get { return _ruYacht_PillarType; }
            set
            {
                if (value.Equals(_ruYacht_PillarType))
                    return;
                SetValue(ref _ruYacht_PillarType, value, () => mRuYacht_PillarType);
            }
        }
    }

}
