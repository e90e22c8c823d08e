/*
 * Holds the private backing state of RudderData, a serializable model that keeps vessel inputs,
 * rudder geometry, component materials, required values, result tables and sub-model references as
 * plain fields. The fields come in repeating groups: many component blocks are copied under
 * numeric suffixes 0, 1, 2 and sometimes 3, and in others under Fwd/Aft, Mc/Ice or Req/Allowed
 * pairings. No constructor, property or method is declared here, and no field has an initializer,
 * so every field starts at its type's default value. Because the fields are private, only members
 * of RudderData can read or write them.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    [Serializable]
    public partial class RudderData : GenericDataBaseModel
    {
        #region Private properties

        /// <summary>
        /// Both flags start false, as every bool field in this class does until something sets it.
        /// </summary>
        private bool _is202107;
        private bool _is202407;
        /// <summary>
        /// These doubles, like every double field here, start at 0.0. C# floating-point division by
        /// 0.0 gives Infinity or NaN instead of throwing, so a value read before it is set produces
        /// a quietly wrong result rather than an exception.
        /// </summary>
        private double _vMcrInc;
        private double _vdFwdMc;
        private double _vdAftMc;
        private double _vdFwdIce;
        private double _vdAftIce;
        private double _mcr;
        private double _maxOutput;
        /// <summary>
        /// String fields start as null, not as text. Calling an instance member such as Length or
        /// Trim on one that was never assigned throws NullReferenceException.
        /// </summary>
        private string _vesselIdNo;
        private string _vesselIdText;
        private string _vesselComments;
        private string _vesselSign;
        private string _vesselDate;
        /// <summary>
        /// The five main dimensions in this group are held as
        /// RelationalProperty&lt;LengthParameter&gt; wrappers, while _vesselCb and _vesselVfwd next
        /// to them are plain doubles, so code reading the vessel block reaches some values through
        /// the wrapper type and some directly.
        /// </summary>
        private RelationalProperty<LengthParameter> _vesselLpp;
        private RelationalProperty<LengthParameter> _vesselLRule;
        private RelationalProperty<LengthParameter> _vesselB;
        private RelationalProperty<LengthParameter> _vesselD;
        private RelationalProperty<LengthParameter> _vesselT;
        private double _vesselCb;
        private double _vesselVfwd;
        /// <summary>
        /// _vesselIceCode and _vesselRuleEd are ints that default to 0. _iceCode further down is a
        /// separate int field, and nothing declared here keeps the two in step.
        /// </summary>
        private int _vesselIceCode;
        private int _vesselRuleEd;
        private int _rudderType;
        /// <summary>
        /// Forward and aft values are separate doubles, so setting _frdFwd leaves _frdAft
        /// unchanged.
        /// </summary>
        private double _frdFwd;
        private double _frdAft;
        private double _mtrd;
        private double _crMax;
        private double _mtrdFwd;
        private double _mtrdAft;
        /// <summary>
        /// The rudder height values _rh, _rh1, _rh2 and _hMeasured are length wrappers, while _ra
        /// and _hornA below are plain doubles, so this area group mixes both storage kinds.
        /// </summary>
        private RelationalProperty<LengthParameter> _rh;
        private RelationalProperty<LengthParameter> _rh1;
        private RelationalProperty<LengthParameter> _rh2;
        private RelationalProperty<LengthParameter> _hMeasured;
        private RelationalProperty<LengthParameter> _rb;
        private double _ra;
        private double _hornA;
        private RelationalProperty<LengthParameter> _raVcg;
        private RelationalProperty<LengthParameter> _raHcg;
        /// <summary>
        /// Each value here sits next to a sibling with a Rule or Rec suffix (_rAt/_rAtRule,
        /// _raBal/_raBalRec, _lBal/_lBalRec). They are independent doubles, so writing one never
        /// updates the other, and code comparing them must read both.
        /// </summary>
        private double _rAt;
        private double _rAtRule;
        private double _raBal;
        private double _raBalRec;
        private double _lBal;
        private double _lBalRec;
        private RelationalProperty<LengthParameter> _lBalH;
        /// <summary>
        /// Four int fields that all default to 0 until set.
        /// </summary>
        private int _rCoBf;
        private int _rCoBa;
        private int _rCoUf;
        private int _rCoUa;
        private RelationalList<CrossSectionDataHorn> _crossSectionDataHornList;
        /// <summary>
        /// The coefficient doubles here do not follow one layout: _k2AftHighLift has a Rule twin,
        /// while the Mc and Ice families each have their own k1, k2 and k3 entries. Pick the exact
        /// field rather than assuming a counterpart exists.
        /// </summary>
        private double _k2AftHighLift;
        private double _k2AftHighLiftRule;
        private double _k2FwdMc;
        private double _k3Coeff;
        private double _k1Ice;
        private double _k2FwdIce;
        private double _k2AftIce;
        private double _k3CoeffIce;
        private double _k1Mc;
        private double _k2AftMc;
        /// <summary>
        /// From _frFwdMc to _mtribAftIce the doubles come as six quartets (fr, mtr, frib, fria,
        /// mtria, mtrib), each with one field per Fwd/Aft and Mc/Ice combination, 24 fields in all.
        /// A value that applies to all four cases has to be written to each of the four fields of
        /// its quartet.
        /// </summary>
        private double _frFwdMc;
        private double _frAftMc;
        private double _frFwdIce;
        private double _frAftIce;
        private double _mtrFwdMc;
        private double _mtrAftMc;
        private double _mtrFwdIce;
        private double _mtrAftIce;
        private double _fribFwdMc;
        private double _fribAftMc;
        private double _fribFwdIce;
        private double _fribAftIce;
        private double _friaFwdMc;
        private double _friaAftMc;
        private double _friaFwdIce;
        private double _friaAftIce;
        private double _mtriaFwdMc;
        private double _mtriaAftMc;
        private double _mtriaFwdIce;
        private double _mtriaAftIce;
        private double _mtribFwdMc;
        private double _mtribAftMc;
        private double _mtribFwdIce;
        private double _mtribAftIce;
        /// <summary>
        /// The four xe lengths split Fwd/Aft for the ia and ib sides and are wrappers, while the
        /// six a-values that follow (_aia, _aib, _aifa, _aifb, _aiaa, _aiab) are plain doubles.
        /// </summary>
        private RelationalProperty<LengthParameter> _xeiaFwd;
        private RelationalProperty<LengthParameter> _xeiaAft;
        private RelationalProperty<LengthParameter> _xeibFwd;
        private RelationalProperty<LengthParameter> _xeibAft;
        private double _aia;
        private double _aib;
        private double _aifa;
        private double _aifb;
        private double _aiaa;
        private double _aiab;
        private RelationalProperty<LengthParameter> _bia;
        private RelationalProperty<LengthParameter> _bib;
        private RelationalProperty<LengthParameter> _xem;
        private RelationalProperty<LengthParameter> _xeFwd;
        private int _profileType;
        /// <summary>
        /// This quartet repeats the Fwd/Aft by Mc/Ice split, but it is declared in the order
        /// AftIce, AftMc, FwdIce, FwdMc, unlike the quartets above.
        /// </summary>
        private double _frXemAftIce;
        private double _frXemAftMc;
        private double _frXemFwdIce;
        private double _frXemFwdMc;
        private RelationalProperty<LengthParameter> _xeAft;
        private bool _coneKeyed3;
        private RelationalProperty<LengthParameter> _hornHt;
        private double _hornZa;
        private RelationalProperty<LengthParameter> _hornR;
        private RelationalProperty<LengthParameter> _hornS;
        private RelationalProperty<LengthParameter> _plateVspac;
        private RelationalProperty<LengthParameter> _plateHspac;
        private RelationalProperty<LengthParameter> _plateT;
        private double _plateF1;
        /// <summary>
        /// _coneOilInjection1 is not the same field as _oilInjection1 further down. Both are
        /// independent booleans, and setting one leaves the other at its own value.
        /// </summary>
        private bool _coneOilInjection1;
        private string _plateYield;
        private string _plateOption;
        private int _plateOptionTag;
        /// <summary>
        /// The Ok2Print flags are plain booleans defaulting to false. Each component block has its
        /// own flag, and indexed blocks have one per slot, for example _nutAndKeyOk2Print0 to
        /// _nutAndKeyOk2Print2.
        /// </summary>
        private bool _shaftOk2Print;
        private bool _plateOk2Print;
        private bool _stockOk2Print;
        private bool _soleOk2Print;
        private bool _hornOk2Print;
        /// <summary>
        /// The nut-and-key block is stored as three parallel slots, 0 to 2. Each slot has an id
        /// string and four lengths (Dm, Ds, Dt, Lt), so 15 fields describe the three slots, and
        /// updating one slot touches only the fields with its suffix.
        /// </summary>
        private string _nutAndKeyIdText0;
        private string _nutAndKeyIdText1;
        private string _nutAndKeyIdText2;
        private RelationalProperty<LengthParameter> _nutAndKeyDm0;
        private RelationalProperty<LengthParameter> _nutAndKeyDm1;
        private RelationalProperty<LengthParameter> _nutAndKeyDm2;
        private RelationalProperty<LengthParameter> _nutAndKeyDs0;
        private RelationalProperty<LengthParameter> _nutAndKeyDs1;
        private RelationalProperty<LengthParameter> _nutAndKeyDs2;
        private RelationalProperty<LengthParameter> _nutAndKeyDt0;
        private RelationalProperty<LengthParameter> _nutAndKeyDt1;
        private RelationalProperty<LengthParameter> _nutAndKeyDt2;
        private RelationalProperty<LengthParameter> _nutAndKeyLt0;
        private RelationalProperty<LengthParameter> _nutAndKeyLt1;
        private RelationalProperty<LengthParameter> _nutAndKeyLt2;
        private RelationalProperty<LengthParameter> _postDp;
        private double _postF1;
        private bool _postOk2Print;
        private string _postOption;
        private int _postOptionTag;
        private string _postYield;
        private bool _bendingOk2Print;
        /// <summary>
        /// Section counts such as _bendingNoSections are long, while option tags are int.
        /// Assignments between the two need an explicit cast in one direction.
        /// </summary>
        private long _bendingNoSections;
        private string _postFabCast;
        private bool _nutAndKeyOk2Print0;
        private bool _nutAndKeyOk2Print1;
        private bool _nutAndKeyOk2Print2;
        /// <summary>
        /// Key, coupling, gudgeon and sps material blocks share one layout per slot 0 to 2: an F1
        /// double, Yield and Option strings and an OptionTag int. The string and the tag are
        /// separate fields, so changing one does not change the other.
        /// </summary>
        private double _keyF10;
        private double _keyF11;
        private double _keyF12;
        private string _keyYield0;
        private string _keyYield1;
        private string _keyYield2;
        private string _keyOption0;
        private string _keyOption1;
        private string _keyOption2;
        private int _keyOptionTag0;
        private int _keyOptionTag1;
        private int _keyOptionTag2;
        private double _couplingF10;
        private double _couplingF11;
        private double _couplingF12;
        private string _couplingYield0;
        private string _couplingYield1;
        private string _couplingYield2;
        private string _couplingOption0;
        private string _couplingOption1;
        private string _couplingOption2;
        private int _couplingOptionTag0;
        private int _couplingOptionTag1;
        private int _couplingOptionTag2;
        /// <summary>
        /// The hydraulic block has twelve values repeated for slots 0 to 2: an id string, six
        /// lengths (Ds, Dt, Lt, Dgud, LPushupMin, LPushupMax plus Step) and the doubles Mtr, Mb,
        /// FricMom and FricPush. Slot n of every array-like name belongs together only by its
        /// suffix.
        /// </summary>
        private string _hydraulicIdText0;
        private string _hydraulicIdText1;
        private string _hydraulicIdText2;
        private RelationalProperty<LengthParameter> _hydraulicDs0;
        private RelationalProperty<LengthParameter> _hydraulicDs1;
        private RelationalProperty<LengthParameter> _hydraulicDs2;
        private RelationalProperty<LengthParameter> _hydraulicDt0;
        private RelationalProperty<LengthParameter> _hydraulicDt1;
        private RelationalProperty<LengthParameter> _hydraulicDt2;
        private RelationalProperty<LengthParameter> _hydraulicLt0;
        private RelationalProperty<LengthParameter> _hydraulicLt1;
        private RelationalProperty<LengthParameter> _hydraulicLt2;
        private double _hydraulicMtr0;
        private double _hydraulicMtr1;
        private double _hydraulicMtr2;
        private RelationalProperty<LengthParameter> _hydraulicDgud0;
        private RelationalProperty<LengthParameter> _hydraulicDgud1;
        private RelationalProperty<LengthParameter> _hydraulicDgud2;
        private double _hydraulicMb0;
        private double _hydraulicMb1;
        private double _hydraulicMb2;
        private double _hydraulicFricMom0;
        private double _hydraulicFricMom1;
        private double _hydraulicFricMom2;
        private double _hydraulicFricPush0;
        private double _hydraulicFricPush1;
        private double _hydraulicFricPush2;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMin0;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMin1;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMin2;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMax0;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMax1;
        private RelationalProperty<LengthParameter> _hydraulicLPushupMax2;
        private RelationalProperty<LengthParameter> _hydraulicStep0;
        private RelationalProperty<LengthParameter> _hydraulicStep1;
        private RelationalProperty<LengthParameter> _hydraulicStep2;
        private double _gudgeonF10;
        private double _gudgeonF11;
        private double _gudgeonF12;
        private string _gudgeonYield0;
        private string _gudgeonYield1;
        private string _gudgeonYield2;
        private string _gudgeonOption0;
        private string _gudgeonOption1;
        private string _gudgeonOption2;
        private int _gudgeonOptionTag0;
        private int _gudgeonOptionTag1;
        private int _gudgeonOptionTag2;
        private bool _hydraulicOk2Print0;
        private bool _hydraulicOk2Print1;
        private bool _hydraulicOk2Print2;
        private bool _flangeOk2Print;
        private bool _couplingOk2Print;
        private double _spsF10;
        private double _spsF11;
        private double _spsF12;
        private string _spsYield0;
        private string _spsYield1;
        private string _spsYield2;
        private string _spsOption0;
        private string _spsOption1;
        private string _spsOption2;
        private int _spsOptionTag0;
        private int _spsOptionTag1;
        private int _spsOptionTag2;
        private double _webF1;
        private string _webYield;
        private string _webOption;
        private int _webOptionTag;
        private bool _webplatesOk2Print;
        private long _webplatesNoSections;
        /// <summary>
        /// Each cone slot keeps its own elastic modulus, Poisson and roughness double, with one set
        /// for the stock and one per hub slot 0 to 3. All start at 0.0, so a computation that
        /// divides by an unset modulus gets Infinity or NaN.
        /// </summary>
        private double _coneStockF1;
        private string _coneStockYield;
        private string _coneStockOption;
        private int _coneStockOptionTag;
        private double _coneStockE;
        private double _coneStockPoisson;
        private double _coneStockRough;
        private double _coneHubE0;
        private double _coneHubPoisson0;
        private double _coneHubRough0;
        private double _hubK1;
        private string _hubYield1;
        private string _hubOption1;
        private int _hubOptionTag1;
        private double _coneHubE1;
        private double _coneHubPoisson1;
        private double _coneHubRough1;
        private double _coneKeyK1;
        private string _coneKeyYield1;
        private string _coneKeyOption1;
        private int _coneKeyOptionTag1;
        private bool _coneKeyed1;
        /// <summary>
        /// Slot 1 cone geometry: five lengths for the cone plus a hub length, all held as
        /// RelationalProperty&lt;LengthParameter&gt; wrappers.
        /// </summary>
        private RelationalProperty<LengthParameter> _coneDo1;
        private RelationalProperty<LengthParameter> _coneDm1;
        private RelationalProperty<LengthParameter> _coneDu1;
        private RelationalProperty<LengthParameter> _coneL1;
        private RelationalProperty<LengthParameter> _coneDi1;
        private RelationalProperty<LengthParameter> _hubD1;
        private double _coneTdes0;
        private double _coneTw0;
        private double _coneTdes1;
        private double _coneTw1;
        private double _coneMomCoeff1;
        private double _conePullCoeff1;
        private double _coneTorque1;
        /// <summary>
        /// Several values are paired with an int option: _coneTorque1 with _coneTorqueOpt1 and
        /// _coneMb1 with _coneMbOpt1. The option starts at 0 and is stored apart from the double it
        /// goes with.
        /// </summary>
        private int _coneTorqueOpt1;
        private RelationalProperty<LengthParameter> _pintleLa1;
        private double _coneMb1;
        private double _coneMb3;
        private int _coneMbOpt1;
        private double _coneHubE2;
        private double _coneHubE3;
        private double _coneHubPoisson2;
        private double _coneHubPoisson3;
        private double _coneHubRough2;
        private double _coneHubRough3;
        private RelationalProperty<LengthParameter> _coneDi3;
        private double _coneTdes2;
        private double _coneTw2;
        private double _coneTdes3;
        private double _coneTw3;
        private int _coneTorqueOpt3;
        private RelationalProperty<LengthParameter> _pintleLa3;
        private int _coneMbOpt3;
        private bool _coneOk2Print2;
        private bool _coneOk2Print3;
        private bool _coneOk2Print0;
        private bool _coneOk2Print1;
        private bool _pintOk2Print;
        private double _mTRBasis;
        /// <summary>
        /// _oilInjection0, _oilInjection1 and _oilInjection2 are declared out of numeric order.
        /// They have no slot 3 member, while _coneOilInjection3 exists further down as a separate
        /// field.
        /// </summary>
        private bool _oilInjection0;
        private bool _oilInjection2;
        private bool _oilInjection1;
        private double _L10;
        private double _L20;
        private double _PR10;
        private double _PR20;
        /// <summary>
        /// Held as an ObservableList of RudderDataElement. It is a reference field that starts
        /// unassigned.
        /// </summary>
        private ObservableList<RudderDataElement> _rudderPropertyList;
        private RelationalProperty<LengthParameter> _hMax;
        private RelationalProperty<LengthParameter> _hMin;
        private double _mbMax;
        private double _mCR1;
        private double _mCR2;
        private double _cR1;
        private double _cR2;
        private RelationalProperty<LengthParameter> _hMbMax;
        private double _aSub;
        /// <summary>
        /// These doubles differ only by suffix (_B1_, _B_, _BUpper, _BNeck, _BHorn, _BStern,
        /// _BHeel), and each is its own storage, so check the exact name before reading one.
        /// </summary>
        private double _B1_;
        private double _B_;
        private double _BUpper;
        private double _BNeck;
        private double _BHorn;
        private double _BStern;
        private double _BHeel;
        private RelationalProperty<LengthParameter> _lCoGASub;
        /// <summary>
        /// Tables are kept as a graph list and an entry list side by side, here _bendingGraph and
        /// _bendingList. The same pairing recurs for blade connections, horn, sole piece and rudder
        /// stock, and the two lists of a pair are separate objects that code has to fill and read
        /// separately.
        /// </summary>
        private RelationalList<BendingGraphEntry> _bendingGraph;
        private RelationalList<BendingEntry> _bendingList;
        private RelationalProperty<LengthParameter> _bladePlatingSmallestWidth;
        private RelationalProperty<LengthParameter> _bladePlatingGreatestWidth;
        private RelationalProperty<LengthParameter> _bladePlatingMinThick;
        private long _solid_NoSections;
        private double _bladePlatingREH;
        private string _bladePlatingYield;
        private string _bladePlatingOption;
        /// <summary>
        /// Stock-solid and pintle-solid data are parallel: each has an Opening flag, HE, SH and SV
        /// lengths and a diameter (_stockSolid_dc and _pintleSolid_dp). The bC_ and bCS_ thickness
        /// triples sit between them without the leading underscore used by the other fields.
        /// </summary>
        private RelationalProperty<LengthParameter> _solid_plate_tstock;
        private RelationalProperty<LengthParameter> _solid_plate_tpintle;
        private bool _stockSolid_Opening;
        private RelationalProperty<LengthParameter> _stockSolid_HE;
        private RelationalProperty<LengthParameter> bC_MinThickplate;
        private RelationalProperty<LengthParameter> bC_MinThickSidePlate;
        private RelationalProperty<LengthParameter> bC_MinThickWeb;
        private RelationalProperty<LengthParameter> _stockSolid_SH;
        private RelationalProperty<LengthParameter> _stockSolid_SV;
        private RelationalProperty<LengthParameter> _stockSolid_dc;
        private bool _pintleSolid_Opening;
        private RelationalProperty<LengthParameter> _pintleSolid_HE;
        private RelationalProperty<LengthParameter> bCS_MinThickplate;
        private RelationalProperty<LengthParameter> bCS_MinThickSidePlate;
        private RelationalProperty<LengthParameter> bCS_MinThickWeb;
        private RelationalProperty<LengthParameter> _pintleSolid_SH;
        private RelationalProperty<LengthParameter> _pintleSolid_SV;
        private RelationalProperty<LengthParameter> _pintleSolid_dp;
        /// <summary>
        /// The plating, stock and pintle solid-part materials each store F1, REH, Yield and Option,
        /// but no OptionTag, unlike most other material blocks in this class.
        /// </summary>
        private double _platingSolidF1;
        private double _platingSolidREH;
        private string _platingSolidYield;
        private string _platingSolidOption;
        private double _stockSolidF1;
        private double _stockSolidREH;
        private string _stockSolidYield;
        private string _stockSolidOption;
        private double _pintleSolidF1;
        private double _pintleSolidREH;
        private string _pintleSolidYield;
        private string _pintleSolidOption;
        private RelationalList<BladeConnectionsGraphEntry> _bladeConnectionsListGraph;
        private RelationalList<BladeConnectionsEntry> _bladeConnectionsList;
        private int _rudderArrang;
        private string _rudderId;
        private string _rudderDescription;
        /// <summary>
        /// Six rudder heights, each a length wrapper, followed by the rudder and horn geometry
        /// lists.
        /// </summary>
        private RelationalProperty<LengthParameter> _hu;
        private RelationalProperty<LengthParameter> _hc;
        private RelationalProperty<LengthParameter> _hn;
        private RelationalProperty<LengthParameter> _hh;
        private RelationalProperty<LengthParameter> _hd;
        private RelationalProperty<LengthParameter> _hs;
        private RelationalList<GeometryRudder> _geometryRudderList;
        private RelationalList<GeometryHorn> _geometryHornList;
        private double _TSC;
        private double _scantLen;
        private int _iceCode;
        /// <summary>
        /// Forward and astern speeds are stored twice, once as entered and once with an Applied
        /// suffix. They are four independent doubles, so the Applied values do not follow the plain
        /// ones unless code assigns them.
        /// </summary>
        private double _vForward;
        private double _vAstern;
        private double _vForwardApplied;
        private double _vAsternApplied;
        private string _iceStrengthening;
        private double _alfaAft;
        private double _alfaFwd;
        /// <summary>
        /// [XmlIgnore] tells XmlSerializer to skip this member. Runtime serialization under
        /// [Serializable] still includes it, because excluding it there needs [NonSerialized].
        /// </summary>
        [XmlIgnore] private string _ruleMessages;
        /// <summary>
        /// Every bearing block (heel, horn, neck, stern, upper) has the same layout: pintle Pm, P,
        /// Db, K, REH, Option, OptionTag and Yield; bearing K, REH, Option, OptionTag and Yield; an
        /// Ok2Print flag; and five Req doubles. Only heel and stern add a Dp double.
        /// </summary>
        private double _pintHeelPm;
        private double _pintHeelP;
        private RelationalProperty<LengthParameter> _pintHeelDb;
        private double _pintHeelK;
        private double _pintHeelREH;
        private string _pintHeelOption;
        private int _pintHeelOptionTag;
        private string _pintHeelYield;
        private double _bearingHeelK;
        private double _bearingHeelREH;
        private string _bearingHeelOption;
        /// <summary>
        /// Tag names in the bearing blocks are shortened (_beaHeelOptionTag, _pintSteOptionTag,
        /// _pintUppOptionTag, _beaUppOptionTag), so a text search for the full block name misses
        /// them.
        /// </summary>
        private int _beaHeelOptionTag;
        private string _bearingHeelYield;
        private bool _pintHeelOk2Print;
        private double _pintHeelReqAb;
        private double _pintHeelReqF;
        private double _pintHeelReqClearance;
        private double _pintHeelReqTv;
        private double _pintHeelReqTgr;
        private double _pintHeelDp;
        /// <summary>
        /// Slot 3 gathers its stock-pintle, hub and cone data in this run. It lacks some members
        /// that slots 0 to 2 have, such as a cone key factor, so code looping over slots cannot
        /// assume every suffix exists.
        /// </summary>
        private double _stockPintleK3;
        private double _stockPintleREH3;
        private string _stockPintleYield3;
        private string _stockPintleOpt3;
        private double _hubK3;
        private double _hubREH;
        private string _hubYield3;
        private string _hubOption3;
        private int _hubOptionTag3;
        private bool _coneOilInjection3;
        private RelationalProperty<LengthParameter> _coneDo3;
        private RelationalProperty<LengthParameter> _coneDm3;
        private RelationalProperty<LengthParameter> _coneDu3;
        private RelationalProperty<LengthParameter> _coneL3;
        private RelationalProperty<LengthParameter> _hubD3;
        /// <summary>
        /// _slugdg3 is a length wrapper, while the three required values after it are plain
        /// doubles.
        /// </summary>
        private RelationalProperty<LengthParameter> _slugdg3;
        private double _slugdgReq3;
        private double _slughnReq3;
        private double _slugdnReq3;
        private double _coneMomCoeff3;
        private double _conePullCoeff3;
        private double _qF3;
        private double _mb3;
        private double _qFPushUp3;
        private double _dtQF3;
        /// <summary>
        /// Required and allowed values are kept as separate doubles for push-up length and surface
        /// pressure. Nothing here relates them, so any check has to read both fields of a pair.
        /// </summary>
        private double _pushUpLengthReq3;
        private double _pushUpLengthAllowed3;
        private double _surfPresReq3;
        private double _surfPresAllowed3;
        private double _estPushForce3;
        /// <summary>
        /// The Req side of these ratios is a string while the matching measured value is a double
        /// (_ltToDsReq3 with _ltToDs3, _dToDsReq3 with _dToDs3), so comparing them means converting
        /// the string first. Both cone taper fields are strings.
        /// </summary>
        private string _ltToDsReq3;
        private double _ltToDs3;
        private string _dToDsReq3;
        private double _dToDs3;
        private double _coneDp3;
        private string _coneTaperReq3;
        private string _coneTaper3;
        /// <summary>
        /// Bolts, flange and stock-shaft materials each use the K, REH, Yield, Option and OptionTag
        /// layout.
        /// </summary>
        private double _boltsK;
        private double _boltsREH;
        private string _boltsYield;
        private string _boltsOption;
        private int _boltsOptionTag;
        private double _flangeK;
        private double _flangeREH;
        private string _flangeYield;
        private string _flangeOption;
        private int _flangeOptionTag;
        private double _stockShaftK;
        private double _stockShaftREH;
        private string _stockShaftYield;
        private string _stockShaftOption;
        private int _stockShaftOptionTag;
        private string _flangeIdText;
        private RelationalProperty<LengthParameter> _flangeDr;
        private RelationalProperty<LengthParameter> _flangeD;
        private RelationalProperty<LengthParameter> _flangeFilletStock;
        private RelationalProperty<LengthParameter> _flangeFilletRudder;
        /// <summary>
        /// The counts _flangeN and _boltsNMin are ints, while _boltsDMin and the other minima
        /// around them are doubles.
        /// </summary>
        private int _flangeN;
        private RelationalProperty<LengthParameter> _flangeE;
        private RelationalProperty<LengthParameter> _flangeA;
        private double _flangeMb;
        private RelationalProperty<LengthParameter> _flangeDs;
        private double _stockFlangeTMin;
        private double _rudderFlangeTMin;
        private int _boltsNMin;
        private double _boltsDMin;
        private double _boltsOutsideWidthMin;
        private double _stockFlangeRootTMin;
        private double _rudderFlangeRootTMin;
        private double _filletStockRfMin;
        private double _filletRudderRfMin;
        private string _hornYield;
        private double _hornF1;
        private double _hornREH;
        private int _hornOptionTag;
        private string _hornOption;
        private RelationalProperty<LengthParameter> _hornHeight;
        /// <summary>
        /// _b1AccordingRules is a separate flag from the values _hornB1 and _hornB1Calc. Both
        /// doubles are kept, so switching the flag does not copy one value into the other.
        /// </summary>
        private bool _b1AccordingRules;
        private double _hornB1;
        private double _hornB2;
        private double _hornB1Calc;
        private double _hornModulus;
        private bool _hornIs2Conjugate;
        private bool _hornWeldedButJointCondition;
        private RelationalProperty<LengthParameter> _hornLambda;
        private double _hornShear;
        private double _hornT;
        private double _hornZx;
        /// <summary>
        /// _hornList and _hornListGraph hold the horn table and its graph points as two separate
        /// lists.
        /// </summary>
        private RelationalList<HornEntry> _hornList;
        private RelationalList<HornGraphEntry> _hornListGraph;
        private double _pintHornPm;
        private double _pintHornP;
        /// <summary>
        /// The horn-pintle bearing uses the shared bearing layout but has no Dp field.
        /// </summary>
        private RelationalProperty<LengthParameter> _pintHornDb;
        private double _pintHornREH;
        private double _pintHornK;
        private string _pintHornOption;
        private int _pintHornOptionTag;
        private string _pintHornYield;
        private double _bearingHornREH;
        private double _bearingHornK;
        private string _bearingHornOption;
        private int _beaHornOptionTag;
        private string _bearingHornYield;
        private bool _pintHornOk2Print;
        private double _pintHornReqAb;
        private double _pintHornReqF;
        private double _pintHornReqClearance;
        private double _pintHornReqTv;
        private double _pintHornReqTgr;
        private RelationalProperty<LengthParameter> _coneDo2;
        /// <summary>
        /// Slot 1 stock-pintle and push-up results follow the same Req/Allowed and K/REH/Yield/Opt
        /// layout as slot 3.
        /// </summary>
        private double _stockPintleK1;
        private double _stockPintleREH1;
        private string _stockPintleYield1;
        private string _stockPintleOpt1;
        private double _mb1;
        private string _coneTaper1;
        private string _coneTaperReq1;
        private double _hubREH1;
        private double _pushUpLengthReq1;
        private double _pushUpLengthAllowed1;
        private double _estPushForce1;
        private double _surfPresReq1;
        private double _surfPresAllowed1;
        private double _coneDp1;
        private RelationalProperty<LengthParameter> _slugdg1;
        private double _slugdgReq1;
        private double _slughnReq1;
        private double _slugdnReq1;
        /// <summary>
        /// Slot 2 cone data. Its _coneDo2 length is declared apart from this run, higher up next to
        /// the horn bearing fields.
        /// </summary>
        private RelationalProperty<LengthParameter> _coneDm2;
        private RelationalProperty<LengthParameter> _coneDu2;
        private RelationalProperty<LengthParameter> _coneL2;
        private RelationalProperty<LengthParameter> _coneDi2;
        private RelationalProperty<LengthParameter> _hubD2;
        private bool _coneOilInjection2;
        private double _conePullCoeff2;
        private double _coneTorque2;
        private int _coneTorqueOpt2;
        private RelationalProperty<LengthParameter> _pintleLa2;
        private double _coneMb2;
        private int _coneMbOpt2;
        private double _stockPintleK2;
        private double _stockPintleREH2;
        private string _stockPintleYield2;
        private string _stockPintleOpt2;
        private double _hubK2;
        private double _hubREH2;
        private string _hubYield2;
        private string _hubOption2;
        private int _hubOptionTag2;
        private double _coneKeyK2;
        private string _coneKeyYield2;
        private string _coneKeyOption2;
        private int _coneKeyOptionTag2;
        private bool _coneKeyed2;
        /// <summary>
        /// Slot 2 result values: the required, allowed and estimated push-up data are plain
        /// doubles, the ratio and taper requirements are strings, and _slugdg2 is a length wrapper.
        /// </summary>
        private double _qF2;
        private double _mb2;
        private double _qFPushUp2;
        private double _dtQF2;
        private double _pushUpLengthReq2;
        private double _pushUpLengthAllowed2;
        private double _surfPresReq2;
        private double _surfPresAllowed2;
        private double _estPushForce2;
        private string _ltToDsReq2;
        private double _ltToDs2;
        private string _dToDsReq2;
        private double _dToDs2;
        private string _coneTaperReq2;
        private double _coneDp2;
        private string _coneTaper2;
        private RelationalProperty<LengthParameter> _slugdg2;
        private double _slugdgReq2;
        private double _slughnReq2;
        private double _slugdnReq2;
        /// <summary>
        /// Holds 24 sub-model references, one per model type. The two summary models, one with a
        /// GDC suffix, are different types kept in separate fields.
        /// </summary>
        private RudderDesignModel _rudderDesignModel;
        private SummaryInputDesignLoadsModel _summaryOfInputAndDesignLoadsModel;
        private SummaryInputDesignLoadsModelGDC _summaryOfInputAndDesignLoadsModelGDC;
        private RudderBendingModel _rudderBendingModel;
        private RudderStockModel _rudderStockModel;
        private RudderShaftModel _rudderShaftModel;
        private RudderPlatingGeneralModel _rudderPlatingGeneralModel;
        private ConnectionsWithSolidPartsModel _connectionsWithSolidPartsModel;
        private RudderStockToRudderCouplingModel _rudderStockToRudderCouplingModel;
        private RudderTrunkModel _rudderTrunkModel;
        private HornPintleCouplingModel _hornPintlePintleCouplingModel;
        private SternPintleCouplingModel _sternPintleCouplingModel;
        private HeelPintleCouplingModel _heelPintleCouplingModel;
        private HorizontalFlangeCouplingModel _horizontalFlangeCouplingModel;
        private NeckBearingModel _neckBearingModel;
        private UpperBearingModel _upperBearingModel;
        private SternPintleBearingModel _sternPintleBearingModel;
        private HornPintleBearingModel _hornPintleBearingModel;
        private HeelPintleBearingModel _heelPintleBearingModel;
        private RudderHornModel _rudderHornModel;
        private SolePieceModel _solePieceModel;
        private RulesInfoModel _rulesInfoModel;
        private RudderBladePlatingModel _rudderBladePlatingModel;
        private RudderBladeConnectionsModel _rudderBladeConnectionsModel;
        /// <summary>
        /// The neck bearing follows the shared bearing layout without a Dp field.
        /// </summary>
        private double _pintNeckPm;
        private double _pintNeckP;
        private RelationalProperty<LengthParameter> _pintNeckDb;
        private double _pintNeckK;
        private double _pintNeckREH;
        private string _pintNeckOption;
        private int _pintNeckOptionTag;
        private string _pintNeckYield;
        private double _bearingNeckK;
        private double _bearingNeckREH;
        private string _bearingNeckOption;
        private int _beaNeckOptionTag;
        private string _bearingNeckYield;
        private bool _pintNeckOk2Print;
        private double _pintNeckReqAb;
        private double _pintNeckReqF;
        private double _pintNeckReqClearance;
        private double _pintNeckReqTv;
        private double _pintNeckReqTgr;
        /// <summary>
        /// Slot 0 has members the other slots lack: _coneLc, _coneKeyREH0, _dta, _dt41, _keyAs,
        /// _keyAk and the lengths _dist_a, _dist_b and _length_l. Code written for slot 0 does not
        /// carry over to slots 1 to 3 unchanged.
        /// </summary>
        private RelationalProperty<LengthParameter> _coneDo0;
        private RelationalProperty<LengthParameter> _coneDm0;
        private RelationalProperty<LengthParameter> _coneDu0;
        private RelationalProperty<LengthParameter> _coneL0;
        private RelationalProperty<LengthParameter> _coneLc;
        private RelationalProperty<LengthParameter> _coneDi0;
        private RelationalProperty<LengthParameter> _hubD0;
        private bool _coneOilInjection0;
        private double _coneMomCoeff0;
        private double _conePullCoeff0;
        private double _coneTorque0;
        private int _coneTorqueOpt0;
        private double _coneMb0;
        private int _coneMbOpt0;
        private double _stockPintleK0;
        private double _stockPintleREH0;
        private string _stockPintleYield0;
        private string _stockPintleOpt0;
        private double _hubK0;
        private double _hubREH0;
        private string _hubYield0;
        private string _hubOption0;
        private int _hubOptionTag0;
        private double _coneKeyK0;
        private double _coneKeyREH0;
        private string _coneKeyYield0;
        private string _coneKeyOption0;
        private int _coneKeyOptionTag0;
        private bool _coneKeyed0;
        private double _qF0;
        private double _mb0;
        private double _qFPushUp0;
        private double _dta;
        private double _dtQF0;
        private double _dt41;
        private double _pushUpLengthReq0;
        private double _pushUpLengthAllowed0;
        private double _surfPresReq0;
        private double _surfPresAllowed0;
        private double _estPushForce0;
        private double _keyAs;
        private double _keyAk;
        private RelationalProperty<LengthParameter> _slugdg0;
        private double _slugdgReq0;
        private double _slughnReq0;
        private double _slugdnReq0;
        private RelationalProperty<LengthParameter> _dist_a;
        private RelationalProperty<LengthParameter> _dist_b;
        private RelationalProperty<LengthParameter> _length_l;
        private string _ltToDsReq0;
        private double _ltToDs0;
        private string _dToDsReq0;
        private double _dToDs0;
        private string _coneTaperReq0;
        private string _coneTaper0;

        /// <summary>
        /// ObservableCollection raises CollectionChanged on Add, Remove and Clear. Handlers are
        /// attached to the instance, so assigning a new collection to this field leaves them
        /// attached to the old one, and the field is null until it is assigned.
        /// </summary>
        private ObservableCollection<RulesEntry> _rulesEntryList;
        /// <summary>
        /// Thirteen double arrays with no size given here. Each is null until assigned, so indexing
        /// one first throws NullReferenceException, and once assigned an index outside its length
        /// throws IndexOutOfRangeException.
        /// </summary>
        private double[] Areas;
        private double[] Heights;
        private double[] Breadths;
        private double[] Cgs;
        private double[] K1;
        private double[] K2;
        private double[] K3;
        private double[] CR;
        private double[] Vd;
        private double[] Rmin;
        private double[] R;
        private double[] Qr;
        private double[] Qrmin;
        #endregion


        #region RudderPlatingGeneralModel

        /// <summary>
        /// Shaft material and geometry come first in this region: F1, REH, Yield, Option, OptionTag
        /// and five lengths.
        /// </summary>
        private double _shaftF1;
        private double _shaftREH;
        private string _shaftYield;
        private string _shaftOption;
        private int _shaftOptionTag;
        private RelationalProperty<LengthParameter> _shaftA;
        private RelationalProperty<LengthParameter> _shaftB;
        private RelationalProperty<LengthParameter> _shaftL;
        private RelationalProperty<LengthParameter> _shaftDl;
        private RelationalProperty<LengthParameter> _shaftDf;
        /// <summary>
        /// Sole piece data follows the shaft data: a free length, a weld condition flag, material
        /// values and the graph/entry list pair.
        /// </summary>
        private RelationalProperty<LengthParameter> _soleFreeLength;
        private bool _soleWeldedButJointCondition;
        private string _soleYield;
        private double _soleF1;
        private double _soleREH;
        private int _soleOptionTag;
        private string _soleOption;
        private RelationalList<SolePieceGraphEntry> _solePieceGraph;
        private RelationalList<SolePieceEntry> _solePieceList;

        #endregion

        #region SternPintleBearingModel

        /// <summary>
        /// The stern pintle bearing uses the shared bearing layout and, like the heel block, adds
        /// _pintSternDp.
        /// </summary>
        private double _pintSternPm;
        private double _pintSternP;
        private RelationalProperty<LengthParameter> _pintSternDb;
        private double _pintSternK;
        private double _pintSternREH;
        private string _pintSternOption;
        private int _pintSteOptionTag;
        private string _pintSternYield;
        private double _bearingSternK;
        private double _bearingSternREH;
        private string _bearingSternOption;
        private int _beaSternOptionTag;
        private string _bearingSternYield;
        private bool _pintSternOk2Print;
        private double _pintSternReqAb;
        private double _pintSternReqF;
        private double _pintSternReqClearance;
        private double _pintSternReqTv;
        private double _pintSternReqTgr;
        private double _pintSternDp;

        #endregion

        #region RudderStockModel

        /// <summary>
        /// Stock bending moments for upper, neck and coupling are three doubles stored next to
        /// _stockMbInputFlag. The flag is an independent boolean and sets none of the moments.
        /// </summary>
        private long _stockNoSections;
        private double _stockMbUpper;
        private double _stockMbNeck;
        private double _stockMbCoupling;
        private bool _stockMbInputFlag;
        private double _stockK;
        private double _stockREH;
        private string _stockYield;
        private string _stockOption;
        private int _stockOptionTag;
        /// <summary>
        /// The Rv group mixes eight length wrappers with three doubles (Radial, Net, Actuator) and
        /// two flags (RotaryVane, UseRules), each defaulting to false.
        /// </summary>
        private RelationalProperty<LengthParameter> _stockRvDiameter;
        private RelationalProperty<LengthParameter> _stockRvDeflectionA;
        private RelationalProperty<LengthParameter> _stockRvDeflectionB;
        private RelationalProperty<LengthParameter> _stockRvHub;
        private RelationalProperty<LengthParameter> _stockRvL;
        private RelationalProperty<LengthParameter> _stockRvBending;
        private RelationalProperty<LengthParameter> _stockRvDismetrical;
        private RelationalProperty<LengthParameter> _stockRvDistance;
        private double _stockRvRadial;
        private double _stockRvNet;
        private double _stockRvActuator;
        private bool _stockRvRotaryVane;
        private bool _stockRvUseRules;
        /// <summary>
        /// Rudder stock results are stored as a graph list and an entry list, matching the pairing
        /// used for bending, horn and sole piece.
        /// </summary>
        private RelationalList<RudderStockGraphEntry> _rudderStockGraph;
        private RelationalList<StockEntry> _stockList;

        #endregion

        #region UpperBearingModel
        /// <summary>
        /// The upper bearing block repeats the shared bearing layout, with shortened tag names
        /// _pintUppOptionTag and _beaUppOptionTag and no Dp field.
        /// </summary>
        private double _pintUpperPm;
        private double _pintUpperP;
        private RelationalProperty<LengthParameter> _pintUpperDb;
        private double _pintUpperK;
        private double _pintUpperREH;
        private string _pintUpperOption;
        private int _pintUppOptionTag;
        private string _pintUpperYield;
        private double _bearingUpperK;
        private double _bearingUpperREH;
        private string _bearingUpperOption;
        private int _beaUppOptionTag;
        private string _bearingUpperYield;
        private bool _pintUpperOk2Print;
        private double _pintUpperReqAb;
        private double _pintUpperReqF;
        private double _pintUpperReqClearance;
        private double _pintUpperReqTv;
        private double _pintUpperReqTgr;
        #endregion
    }
}
