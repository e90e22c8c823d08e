/*
 * Wraps one CEndConnections row of the current ship data as a bindable model. Init copies each
 * column into a private field and reads an empty column as a default. Each setter writes the row
 * before updating its field through SetValue, so row and fields agree as long as changes go
 * through the properties. The Ka, Kb, dw and dwc entries, the toe scallop type and the Has flags
 * are read from the row on each get. The rule Ka and Kb live only in the model. The heel flags and
 * the flip flag are views that change mHeelType and EndConType.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Model representation of an end connection of the ship data's library: one CEndConnections row, whose
    /// values each property writes through before it changes.
    /// </summary>
    public class EndConnection : CompositeConcept
    {
        /// <summary>
        /// Every write-through setter and every row-backed getter dereferences this row, and both
        /// constructors set it before Init runs.
        /// </summary>
        private ShipDataDS.CEndConnectionsRow _row;
        /// <summary>
        /// Cached form of the row's mType column. It is Unknown only when that column is empty.
        /// </summary>
        private EndConTypes _endConType;
        private int _mId;
        private string _mName;
        private double _mBracketLengthAft;
        private double _mBracketLengthFwd;
        private double _mBracketRadiusAft;
        private double _mBracketRadiusFwd;
        private int _mBracketTypeAft;
        private int _mBracketTypeFwd;
        private int _mHeelType;
        private double _mSoftToeRadius;
        private double _mTriBracketBottom;
        private double _mTriBracketHeight;
        private bool _mTriBracketToeScallop;
        private double _mTriBracketTop;
        private double _mSuppStiffHeight;
        private bool _mDoubleSkin;
        private int _mSupportStiffener;
        private int _mWeldedTo;
        private double _mMh_HS_Aft;
        private double _mMh_HS_Fwd;
        private double _mDistStiffEdgeAndFaceEnd;
        private double _mSoftToeLength;
        private double _mSoftToeHeight;
        private int _mWebStiffenerMaterial;
        private double _mWebStiffenerThickness;
        private double _mWebStiffenerRadiusHeel;
        private double _mWebStiffenerHeightHeel;
        private int _mAftBracketMaterial;
        private double _mAftBracketHeight;
        private double _mAftBracketThickness;
        private double _mAftBracketHeightToe;
        private double _mAftBracketRadiusHeel;
        private double _mAftBracketHeightHeel;
        private int _mFwdBracketMaterial;
        private double _mFwdBracketHeight;
        private double _mFwdBracketThickness;
        private double _mFwdBracketHeightToe;
        private double _mFwdBracketRadiusHeel;
        private double _mFwdBracketHeightHeel;
        private bool _mCollarPlate;
        /// <summary>
        /// The four rule fields have no row column. Init does not load them and their setters do
        /// not write the row, so each keeps the last value set, or zero until then.
        /// </summary>
        private double _mKaPointA_Rule;
        private double _mKbPointA_Rule;
        private double _mKaPointB_Rule;
        private double _mKbPointB_Rule;
        private WebStiffenerType _mWebStiffenerType;

        /// <summary>
        /// A new end connection of the current ship data, on a row not yet in the table (the library adds it), with the
        /// next free id.
        /// </summary>
        public EndConnection()
        {
            var table = ShipData.CurrentInstance().CsisShipData.DataSet.CEndConnections;
            // NewCEndConnectionsRow creates a detached row with the table's schema. The row is not
            // part of the table, and is not counted in table.Count, until it is added.
            _row = table.NewCEndConnectionsRow();
            // The id is one above the largest id already in the table, or 1 when the table is
            // empty. For example, with ids 1, 4 and 7 present the new row gets 8. Only rows
            // already added count, so two end connections built before either is added get the
            // same id.
            _row.mId = table.Count == 0 ? 1 : table.Max(r => r.mId) + 1;
            // Init runs after the id is assigned so that _mId picks it up. Columns with no value
            // yet load as the defaults Init uses.
            Init();
        }

        public EndConnection(ShipDataDS.CEndConnectionsRow row)
        {
            // The row is taken as given. Init reads it at once, so a null row throws here.
            _row = row;
            Init();
        }

        /// <summary>
        /// Assigning a row here does not call Init, so the model fields keep their values until Init is called.
        /// </summary>
        public ShipDataDS.CEndConnectionsRow dataRow
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// Loads the model fields from the row; empty values read as zero (an empty double skin and tripping
        /// bracket toe scallop as set).
        /// </summary>
        public void Init()
        {
            // Fields are assigned directly rather than through the properties, so Init raises no
            // property change and writes nothing back to the row.
            _mId = _row.mId;
            // An empty name loads as string.Empty, never as null.
            _mName = _row.IsmNameNull() ? string.Empty : _row.mName;
            _mBracketLengthAft = _row.IsmBracketLenghtAftNull() ? 0 : _row.mBracketLenghtAft;
            _mBracketLengthFwd = _row.IsmBracketLenghtFwdNull() ? 0 : _row.mBracketLenghtFwd;
            _mBracketRadiusAft = _row.IsmBracketRadiusAftNull() ? 0 : _row.mBracketRadiusAft;
            _mBracketRadiusFwd = _row.IsmBracketRadiusFwdNull() ? 0 : _row.mBracketRadiusFwd;
            _mBracketTypeAft = _row.IsmBracketTypeAftNull() ? 0 : _row.mBracketTypeAft;
            _mBracketTypeFwd = _row.IsmBracketTypeFwdNull() ? 0 : _row.mBracketTypeFwd;
            _mHeelType = _row.IsmHeelTypeNull() ? 0 : _row.mHeelType;
            _mSoftToeRadius = _row.IsmSoftToeRadiusNull() ? 0 : _row.mSoftToeRadius;
            _mTriBracketBottom = _row.IsmTriBracketBottomNull() ? 0 : _row.mTriBracketBottom;
            _mTriBracketHeight = _row.IsmTriBracketHeightNull() ? 0 : _row.mTriBracketHeight;
            _mTriBracketToeScallop = _row.IsmTriBracketToeScallopNull() ? true : _row.mTriBracketToeScallop;
            _mTriBracketTop = _row.IsmTriBracketTopNull() ? 0 : _row.mTriBracketTop;
            _mSuppStiffHeight = _row.IsmSuppStiffHeightNull() ? 0 : _row.mSuppStiffHeight;
            _mDoubleSkin = _row.IsmDoubleSkinNull() ? true : _row.mDoubleSkin;
            _mSupportStiffener = _row.IsmSupportStiffenerNull() ? 0 : _row.mSupportStiffener;
            _mWeldedTo = _row.IsmWeldedToNull() ? 0 : _row.mWeldedTo;
            _mMh_HS_Aft = _row.Ismh_HS_AftNull() ? 0 : _row.mh_HS_Aft;
            _mMh_HS_Fwd = _row.Ismh_HS_FwdNull() ? 0 : _row.mh_HS_Fwd;
            _mDistStiffEdgeAndFaceEnd = _row.IsmDistStiffEdgeAndFaceEndNull() ? 0 : _row.mDistStiffEdgeAndFaceEnd;
            _mSoftToeLength = _row.IsmSoftToeLengthNull() ? 0 : _row.mSoftToeLength;
            _mSoftToeHeight = _row.IsmSoftToeHeightNull() ? 0 : _row.mSoftToeHeight;
            _mWebStiffenerMaterial = _row.IsmWebStiffenerMaterialNull() ? 0 : _row.mWebStiffenerMaterial;
            _mWebStiffenerThickness = _row.IsmWebStiffenerThicknessNull() ? 0 : _row.mWebStiffenerThickness;
            _mWebStiffenerRadiusHeel = _row.IsmWebStiffenerRadiusHeelNull() ? 0 : _row.mWebStiffenerRadiusHeel;
            _mWebStiffenerHeightHeel = _row.IsmWebStiffenerHeightHeelNull() ? 0 : _row.mWebStiffenerHeightHeel;
            _mAftBracketMaterial = _row.IsmAftBracketMaterialNull() ? 0 : _row.mAftBracketMaterial;
            _mAftBracketHeight = _row.IsmAftBracketHeightNull() ? 0 : _row.mAftBracketHeight;
            _mAftBracketThickness = _row.IsmAftBracketThicknessNull() ? 0 : _row.mAftBracketThickness;
            _mAftBracketHeightToe = _row.IsmAftBracketHeightToeNull() ? 0 : _row.mAftBracketHeightToe;
            _mAftBracketRadiusHeel = _row.IsmAftBracketRadiusHeelNull() ? 0 : _row.mAftBracketRadiusHeel;
            _mAftBracketHeightHeel = _row.IsmAftBracketHeightHeelNull() ? 0 : _row.mAftBracketHeightHeel;
            _mFwdBracketMaterial = _row.IsmFwdBracketMaterialNull() ? 0 : _row.mFwdBracketMaterial;
            _mFwdBracketHeight = _row.IsmFwdBracketHeightNull() ? 0 : _row.mFwdBracketHeight;
            _mFwdBracketThickness = _row.IsmFwdBracketThicknessNull() ? 0 : _row.mFwdBracketThickness;
            _mFwdBracketHeightToe = _row.IsmFwdBracketHeightToeNull() ? 0 : _row.mFwdBracketHeightToe;
            _mFwdBracketRadiusHeel = _row.IsmFwdBracketRadiusHeelNull() ? 0 : _row.mFwdBracketRadiusHeel;
            _mFwdBracketHeightHeel = _row.IsmFwdBracketHeightHeelNull() ? 0 : _row.mFwdBracketHeightHeel;
            // An empty collar plate column loads as false, unlike the two flags named in the
            // summary.
            _mCollarPlate = _row.IsmHasCollarPlateNull() ? false : _row.mHasCollarPlate;
            // mType is cast straight to the enum, so a stored number with no named member keeps
            // that number rather than becoming Unknown. Only an empty column gives Unknown.
            _endConType = _row.IsmTypeNull() ? EndConTypes.Unknown : (EndConTypes)_row.mType;
            // An empty column gives 0, which is Web, the first member of WebStiffenerType.
            _mWebStiffenerType = _row.IsmWebStiffenerTypeNull() ? 0 : (WebStiffenerType)_row.mWebStiffenerType;
        }

        /// <summary>
        /// Deletes the backing row.
        /// </summary>
        internal void OnRemove()
        {
            // The null-conditional call skips the delete when no row is set. The model fields keep
            // their values either way.
            _row?.Delete();
        }

        /// <summary>
        /// The proposed name, or the first of name_1, name_2 ... that no end connection of the current ship data uses.
        /// </summary>
        public string GetUniqueName(string proposed)
        {
            // Names come from the current ship data's end connection list. With no current
            // instance the list is empty and proposed comes back unchanged. The match is exact and
            // case-sensitive.
            var used = ShipData.CurrentInstance()?.EndConnections.EndConnectionList.Select(x => x.mName).ToArray() ?? new string[0];
            string ret = proposed;
            int count = 1;
            while (used.Contains(ret))
            {
                // Each try appends the counter to the original proposal, not to the previous try.
                // For example, with EC and EC_1 used, proposed EC is tried as EC, then EC_1, then
                // EC_2, and EC_2 is returned.
                ret = proposed + "_" + count++;
            }
            return ret;
        }

        public EndConTypes EndConType
        {
            get { return _endConType; }
            set
            {
                // The row's mType is written first and the field second. EndConnectionFlipped
                // changes the type through this setter, so a flip also reaches the row.
                _row.mType = (int)value;
                SetValue(ref _endConType, value, nameof(EndConType));
            }
        }

        /// <summary>The type as listed in the library, for example "ID12F".</summary>
        public string EndConTypeShortString => EndConType.ToString();

        public double SoftToeRadius
        {
            // This is the same value as mSoftToeRadius under a second name. Setting either one
            // writes the row column and raises the change for mSoftToeRadius only.
            get { return mSoftToeRadius; }
            set { mSoftToeRadius = value; }
        }

        /// <summary>
        /// The Has flags have no field and are read from the row on every get, so they follow the
        /// row even before Init runs again.
        /// </summary>
        public bool HasSoftToe => _row.HasSoftToe;

        public bool HasScallop => _row.HasScallop;

        public bool HasBracketAft => _row.HasBracketAft;

        public bool HasBracketFwd => _row.HasBracketFwd;

        public int mId
        {
            get { return _mId; }
            set
            {
                _row.mId = value;
                SetValue(ref _mId, value, nameof(mId));
            }
        }

        public string mName
        {
            get { return _mName; }
            set
            {
                // No uniqueness check is made here. GetUniqueName gives a free name to pass in.
                _row.mName = value;
                SetValue(ref _mName, value, nameof(mName));
            }
        }

        public double mBracketLengthAft
        {
            get { return _mBracketLengthAft; }
            set
            {
                // This setter, like those after it, writes the row column before the field. Code
                // reacting to the change therefore already finds the new value in dataRow.
                _row.mBracketLenghtAft = value;
                SetValue(ref _mBracketLengthAft, value, nameof(mBracketLengthAft));
            }
        }

        public double mBracketLengthFwd
        {
            get { return _mBracketLengthFwd; }
            set
            {
                _row.mBracketLenghtFwd = value;
                SetValue(ref _mBracketLengthFwd, value, nameof(mBracketLengthFwd));
            }
        }

        public double mBracketRadiusAft
        {
            get { return _mBracketRadiusAft; }
            set
            {
                _row.mBracketRadiusAft = value;
                SetValue(ref _mBracketRadiusAft, value, nameof(mBracketRadiusAft));
            }
        }

        public double mBracketRadiusFwd
        {
            get { return _mBracketRadiusFwd; }
            set
            {
                _row.mBracketRadiusFwd = value;
                SetValue(ref _mBracketRadiusFwd, value, nameof(mBracketRadiusFwd));
            }
        }

        public int mBracketTypeAft
        {
            get { return _mBracketTypeAft; }
            set
            {
                _row.mBracketTypeAft = value;
                SetValue(ref _mBracketTypeAft, value, nameof(mBracketTypeAft));
            }
        }

        public int mBracketTypeFwd
        {
            get { return _mBracketTypeFwd; }
            set
            {
                _row.mBracketTypeFwd = value;
                SetValue(ref _mBracketTypeFwd, value, nameof(mBracketTypeFwd));
            }
        }

        public int mHeelType
        {
            get { return _mHeelType; }
            set
            {
                _row.mHeelType = value;
                SetValue(ref _mHeelType, value, nameof(mHeelType));
            }
        }

        public double mSoftToeRadius
        {
            get { return _mSoftToeRadius; }
            set
            {
                _row.mSoftToeRadius = value;
                SetValue(ref _mSoftToeRadius, value, nameof(mSoftToeRadius));
            }
        }

        public double mTriBracketBottom
        {
            get { return _mTriBracketBottom; }
            set
            {
                _row.mTriBracketBottom = value;
                SetValue(ref _mTriBracketBottom, value, nameof(mTriBracketBottom));
            }
        }

        public double mTriBracketHeight
        {
            get { return _mTriBracketHeight; }
            set
            {
                _row.mTriBracketHeight = value;
                SetValue(ref _mTriBracketHeight, value, nameof(mTriBracketHeight));
            }
        }

        public bool mTriBracketToeScallop
        {
            get { return _mTriBracketToeScallop; }
            set
            {
                _row.mTriBracketToeScallop = value;
                SetValue(ref _mTriBracketToeScallop, value, nameof(mTriBracketToeScallop));
            }
        }

        public double mTriBracketTop
        {
            get { return _mTriBracketTop; }
            set
            {
                _row.mTriBracketTop = value;
                SetValue(ref _mTriBracketTop, value, nameof(mTriBracketTop));
            }
        }

        public double mSuppStiffHeight
        {
            get { return _mSuppStiffHeight; }
            set
            {
                _row.mSuppStiffHeight = value;
                SetValue(ref _mSuppStiffHeight, value, nameof(mSuppStiffHeight));
            }
        }

        public bool mDoubleSkin
        {
            get { return _mDoubleSkin; }
            set
            {
                _row.mDoubleSkin = value;
                SetValue(ref _mDoubleSkin, value, nameof(mDoubleSkin));
            }
        }

        public int mSupportStiffener
        {
            get { return _mSupportStiffener; }
            set
            {
                _row.mSupportStiffener = value;
                SetValue(ref _mSupportStiffener, value, nameof(mSupportStiffener));
            }
        }

        public int mWeldedTo
        {
            get { return _mWeldedTo; }
            set
            {
                _row.mWeldedTo = value;
                SetValue(ref _mWeldedTo, value, nameof(mWeldedTo));
            }
        }

        public double mMh_HS_Aft
        {
            get { return _mMh_HS_Aft; }
            set
            {
                _row.mh_HS_Aft = value;
                SetValue(ref _mMh_HS_Aft, value, nameof(mMh_HS_Aft));
            }
        }

        public double mMh_HS_Fwd
        {
            get { return _mMh_HS_Fwd; }
            set
            {
                _row.mh_HS_Fwd = value;
                SetValue(ref _mMh_HS_Fwd, value, nameof(mMh_HS_Fwd));
            }
        }

        public double mDistStiffEdgeAndFaceEnd
        {
            get { return _mDistStiffEdgeAndFaceEnd; }
            set
            {
                _row.mDistStiffEdgeAndFaceEnd = value;
                SetValue(ref _mDistStiffEdgeAndFaceEnd, value, nameof(mDistStiffEdgeAndFaceEnd));
            }
        }

        public double mSoftToeLength
        {
            get { return _mSoftToeLength; }
            set
            {
                _row.mSoftToeLength = value;
                SetValue(ref _mSoftToeLength, value, nameof(mSoftToeLength));
            }
        }

        public double mSoftToeHeight
        {
            get { return _mSoftToeHeight; }
            set
            {
                _row.mSoftToeHeight = value;
                SetValue(ref _mSoftToeHeight, value, nameof(mSoftToeHeight));
            }
        }

        public int mWebStiffenerMaterial
        {
            get { return _mWebStiffenerMaterial; }
            set
            {
                _row.mWebStiffenerMaterial = value;
                SetValue(ref _mWebStiffenerMaterial, value, nameof(mWebStiffenerMaterial));
            }
        }

        public double mWebStiffenerThickness
        {
            get { return _mWebStiffenerThickness; }
            set
            {
                _row.mWebStiffenerThickness = value;
                SetValue(ref _mWebStiffenerThickness, value, nameof(mWebStiffenerThickness));
            }
        }

        public double mWebStiffenerRadiusHeel
        {
            get { return _mWebStiffenerRadiusHeel; }
            set
            {
                _row.mWebStiffenerRadiusHeel = value;
                SetValue(ref _mWebStiffenerRadiusHeel, value, nameof(mWebStiffenerRadiusHeel));
            }
        }

        public double mWebStiffenerHeightHeel
        {
            get { return _mWebStiffenerHeightHeel; }
            set
            {
                _row.mWebStiffenerHeightHeel = value;
                SetValue(ref _mWebStiffenerHeightHeel, value, nameof(mWebStiffenerHeightHeel));
            }
        }

        public int mAftBracketMaterial
        {
            get { return _mAftBracketMaterial; }
            set
            {
                _row.mAftBracketMaterial = value;
                SetValue(ref _mAftBracketMaterial, value, nameof(mAftBracketMaterial));
            }
        }

        public double mAftBracketHeight
        {
            get { return _mAftBracketHeight; }
            set
            {
                _row.mAftBracketHeight = value;
                SetValue(ref _mAftBracketHeight, value, nameof(mAftBracketHeight));
            }
        }

        public double mAftBracketThickness
        {
            get { return _mAftBracketThickness; }
            set
            {
                _row.mAftBracketThickness = value;
                SetValue(ref _mAftBracketThickness, value, nameof(mAftBracketThickness));
            }
        }

        public double mAftBracketHeightToe
        {
            get { return _mAftBracketHeightToe; }
            set
            {
                _row.mAftBracketHeightToe = value;
                SetValue(ref _mAftBracketHeightToe, value, nameof(mAftBracketHeightToe));
            }
        }

        public double mAftBracketRadiusHeel
        {
            get { return _mAftBracketRadiusHeel; }
            set
            {
                _row.mAftBracketRadiusHeel = value;
                SetValue(ref _mAftBracketRadiusHeel, value, nameof(mAftBracketRadiusHeel));
            }
        }

        public double mAftBracketHeightHeel
        {
            get { return _mAftBracketHeightHeel; }
            set
            {
                _row.mAftBracketHeightHeel = value;
                SetValue(ref _mAftBracketHeightHeel, value, nameof(mAftBracketHeightHeel));
            }
        }

        public int mFwdBracketMaterial
        {
            get { return _mFwdBracketMaterial; }
            set
            {
                _row.mFwdBracketMaterial = value;
                SetValue(ref _mFwdBracketMaterial, value, nameof(mFwdBracketMaterial));
            }
        }

        public double mFwdBracketHeight
        {
            get { return _mFwdBracketHeight; }
            set
            {
                _row.mFwdBracketHeight = value;
                SetValue(ref _mFwdBracketHeight, value, nameof(mFwdBracketHeight));
            }
        }

        public double mFwdBracketThickness
        {
            get { return _mFwdBracketThickness; }
            set
            {
                _row.mFwdBracketThickness = value;
                SetValue(ref _mFwdBracketThickness, value, nameof(mFwdBracketThickness));
            }
        }

        public double mFwdBracketHeightToe
        {
            get { return _mFwdBracketHeightToe; }
            set
            {
                _row.mFwdBracketHeightToe = value;
                SetValue(ref _mFwdBracketHeightToe, value, nameof(mFwdBracketHeightToe));
            }
        }

        public double mFwdBracketRadiusHeel
        {
            get { return _mFwdBracketRadiusHeel; }
            set
            {
                _row.mFwdBracketRadiusHeel = value;
                SetValue(ref _mFwdBracketRadiusHeel, value, nameof(mFwdBracketRadiusHeel));
            }
        }

        public double mFwdBracketHeightHeel
        {
            get { return _mFwdBracketHeightHeel; }
            set
            {
                _row.mFwdBracketHeightHeel = value;
                SetValue(ref _mFwdBracketHeightHeel, value, nameof(mFwdBracketHeightHeel));
            }
        }

        public bool mCollarPlate
        {
            get { return _mCollarPlate; }
            set
            {
                // The value is stored in the row column mHasCollarPlate.
                _row.mHasCollarPlate = value;
                SetValue(ref _mCollarPlate, value, nameof(mCollarPlate));
            }
        }

        /// <summary>The Ka and Kb the rules give (see UpdateKaKbRuleValues); given values are mKaPointA and so on.</summary>
        public double mKaPointA_Rule
        {
            get { return _mKaPointA_Rule; }
            set
            {
                // Only the field changes. There is no row column for it, and Init leaves it alone,
                // so reloading the row keeps the last rule value.
                SetValue(ref _mKaPointA_Rule, value, nameof(mKaPointA_Rule));
            }
        }

        /// <summary>
        /// Same as mKaPointA_Rule: the value is held only in the model.
        /// </summary>
        public double mKbPointA_Rule
        {
            get { return _mKbPointA_Rule; }
            set
            {
                SetValue(ref _mKbPointA_Rule, value, nameof(mKbPointA_Rule));
            }
        }

        public double mKaPointB_Rule
        {
            get { return _mKaPointB_Rule; }
            set
            {
                SetValue(ref _mKaPointB_Rule, value, nameof(mKaPointB_Rule));
            }
        }

        public double mKbPointB_Rule
        {
            get { return _mKbPointB_Rule; }
            set
            {
                SetValue(ref _mKbPointB_Rule, value, nameof(mKbPointB_Rule));
            }
        }

        /// <summary>
        /// What the web stiffener of the end connection is: the kinds the libraries plugin draws (web, bulkhead web, side
        /// girder web, tripping bracket) and those its flip command turns into the support stiffener code.
        /// </summary>
        public enum WebStiffenerType { Web, BulkHeadWeb, SideGirderWeb, TrippingBracket, TB, SH, IFBEAM, JBEAM }

        /// <summary>Toe of a tripping bracket (mTriBracketToeScallopType).</summary>
        public enum ToeType { NoScallop, Plain, ScallopAllRound }

        public ToeType mTriBracketToeScallopType
        {
            // No field backs the scallop type, so each get reads the row. An empty column reads as
            // NoScallop. The stored int is cast straight to ToeType, so the member order of
            // ToeType fixes what each stored number means.
            get { return _row.IsmTriBracketToeScallopTypeNull() ? ToeType.NoScallop : (ToeType)_row.mTriBracketToeScallopType; }
            set
            {
                _row.mTriBracketToeScallopType = (int)value;
                // The change is raised by name because there is no field to pass to SetValue.
                RaisePropertyChanged(nameof(mTriBracketToeScallopType));
            }
        }

        /// <summary>The heel (mHeelType) as its kind; a collar plate is stored as a tight collar.</summary>
        public ShipDataDS.EHeelType mHeelTypeEnumValue => (ShipDataDS.EHeelType)mHeelType;

        /// <summary>Which heel the end connection has; setting one makes it the heel, clearing one changes nothing.</summary>
        public bool ConventionalHeel
        {
            // Each heel flag compares mHeelType with one EHeelType code, so at most one flag is
            // true. None is true when mHeelType holds some other code.
            get { return mHeelType == (int)ShipDataDS.EHeelType.CONVENTIONAL; }
            // Setting true goes through mHeelType, so the row column is written and a change is
            // raised for mHeelType. No change is raised under this flag's own name.
            set { if (value) mHeelType = (int)ShipDataDS.EHeelType.CONVENTIONAL; }
        }

        public bool SoftHeel
        {
            get { return mHeelType == (int)ShipDataDS.EHeelType.SOFTHEEL; }
            set { if (value) mHeelType = (int)ShipDataDS.EHeelType.SOFTHEEL; }
        }

        public bool TightCollar
        {
            get { return mHeelType == (int)ShipDataDS.EHeelType.TIGHTCOLLAR; }
            set { if (value) mHeelType = (int)ShipDataDS.EHeelType.TIGHTCOLLAR; }
        }

        /// <summary>
        /// Whether the type is a flipped one (ID1F to ID32F, 32 above its unflipped form); flipping an end connection of
        /// a known type moves it between the two forms.
        /// </summary>
        public bool EndConnectionFlipped
        {
            // The comparison relies on every flipped member of EndConTypes coming after every
            // unflipped one.
            get { return EndConType >= EndConTypes.ID1F; }
            set
            {
                // Nothing happens when the requested state already holds or when the type is
                // Unknown.
                if (value != EndConnectionFlipped && EndConType != EndConTypes.Unknown)
                {
                    // The type moves through EndConType's setter, so the row's mType follows. For
                    // example, flipping ID1 on gives ID1F, and flipping ID1F off gives ID1 again.
                    EndConType += value ? 32 : -32;
                }
            }
        }

        /// <summary>The given Ka and Kb at points A and B (mKa1, mKb1, mKa2, mKb2); null where none is given.</summary>
        public double? mKaPointA
        {
            // The row's mKa1 is read on each get. An empty column reads as null rather than zero.
            get { return _row.IsmKa1Null() ? null : _row.mKa1; }
            // Setting null empties the column with SetmKa1Null, so it reads back as null. Any
            // number, zero included, is stored as given.
            set { if (value.HasValue) _row.mKa1 = value.Value; else _row.SetmKa1Null(); RaisePropertyChanged(nameof(mKaPointA)); }
        }

        public double? mKbPointA
        {
            get { return _row.IsmKb1Null() ? null : _row.mKb1; }
            // Same pattern as mKaPointA, backed by mKb1.
            set { if (value.HasValue) _row.mKb1 = value.Value; else _row.SetmKb1Null(); RaisePropertyChanged(nameof(mKbPointA)); }
        }

        public double? mKaPointB
        {
            get { return _row.IsmKa2Null() ? null : _row.mKa2; }
            // Same pattern, backed by mKa2.
            set { if (value.HasValue) _row.mKa2 = value.Value; else _row.SetmKa2Null(); RaisePropertyChanged(nameof(mKaPointB)); }
        }

        public double? mKbPointB
        {
            get { return _row.IsmKb2Null() ? null : _row.mKb2; }
            // Same pattern, backed by mKb2.
            set { if (value.HasValue) _row.mKb2 = value.Value; else _row.SetmKb2Null(); RaisePropertyChanged(nameof(mKbPointB)); }
        }

        /// <summary>The given dw and dwc at the aft and forward ends; null where none is given.</summary>
        public double? mDwAft
        {
            get { return _row.IsmdwAftNull() ? null : _row.mdwAft; }
            // The setter passes the value, null included, to the row's DwAft property, while the
            // getter reads the mdwAft column and its null flag directly.
            set { _row.DwAft = value; RaisePropertyChanged(nameof(mDwAft)); }
        }

        public double? mDwFwd
        {
            get { return _row.IsmdwFwdNull() ? null : _row.mdwFwd; }
            set { _row.DwFwd = value; RaisePropertyChanged(nameof(mDwFwd)); }
        }

        public double? mDwcAft
        {
            get { return _row.IsmdwcAftNull() ? null : _row.mdwcAft; }
            set { _row.DwcAft = value; RaisePropertyChanged(nameof(mDwcAft)); }
        }

        public double? mDwcFwd
        {
            get { return _row.IsmdwcFwdNull() ? null : _row.mdwcFwd; }
            set { _row.DwcFwd = value; RaisePropertyChanged(nameof(mDwcFwd)); }
        }

        /// <summary>The dw and dwc the end connection's shape gives, used where none is given.</summary>
        public double mDwAftRule => _row.GetdwAft();

        /// <summary>
        /// Read from the row on each get, as with mDwAftRule.
        /// </summary>
        public double mDwFwdRule => _row.GetdwFwd();

        public double mDwcAftRule => _row.GetdwcAft();

        public double mDwcFwdRule => _row.GetdwcFwd();

        /// <summary>Works out the rule Ka and Kb of the end connection under the ship's rules.</summary>
        public void UpdateKaKbRuleValues()
        {
            // A new RulePropertiesCalculator is built around this end connection on every call, so
            // nothing is kept between calls.
            new Utils.RulePropertiesCalculator(this).SetRuleProperties();
        }

        /// <summary>Names the end connection and reloads its fields from its row.</summary>
        public void SetmNameAndInit(string name)
        {
            // The name goes straight to the row, bypassing mName's setter. Init then reloads every
            // field from the row, so other changes made to the row are picked up too, and no
            // property change is raised.
            _row.mName = name;
            Init();
        }

        public WebStiffenerType mWebStiffenerType
        {
            get { return _mWebStiffenerType; }
            set
            {
                // The enum is stored as its int, and Init casts it back. The member order of
                // WebStiffenerType therefore fixes what each stored number means.
                _row.mWebStiffenerType = (int)value;
                SetValue(ref _mWebStiffenerType, value, nameof(mWebStiffenerType));
            }
        }
    }
}
