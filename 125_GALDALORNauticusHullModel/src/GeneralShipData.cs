/*
 * Exposes a ship's general design data as typed properties over rows of the ship's data set:
 * speed, draughts, slamming and twin-hull dimensions, freeboard and deck flags, flare figures and
 * island count. Most getters read a column once, substitute a default when the row marks it null,
 * and keep the result in a nullable backing field so later reads skip the row. Setters update that
 * field and the row column together. Ship-data columns go through a row reference captured in the
 * constructor, while flare, trading, island and damage-provider values are reached through the
 * ship object. Derived members such as the Yes/No strings, the freeboard text, Tm, Tnb, Thb and
 * IsTwoIsland build on the cached properties rather than on the rows directly.
 */
using System;
using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Each cached property consults its row only while its backing field is null. No member resets
    /// a backing field to null, so after the first read or any set, changes made to the row by
    /// other code are not seen through this instance.
    /// </summary>
    [RuleInterfaceVisible("GeneralShipData", "GeneralShipData", false, "General ship data.")]
    public class GeneralShipData
    {
        #region private fields
        /// <summary>
        /// The ship whose data set is navigated for the flare, trading, island and damage-provider
        /// members. Members that read through it follow its ShipData at the time of the read, not
        /// at construction.
        /// </summary>
        private readonly CsisShip _csisShip;
        /// <summary>
        /// Ship-data row fetched once in the constructor. All speed, draught, slamming, twin-hull,
        /// deck and flag properties read and write this one row object for the life of this
        /// instance.
        /// </summary>
        private readonly CVesselShipDataAttr _generalShipData;
        /// <summary>
        /// Per-property caches: null means the column has not been read or set yet. Once filled
        /// they stay filled, and the getters cast them back to non-nullable values.
        /// </summary>
        private double? _V = null;
        private double? _deadriseAngle = null;
        private double? _designAcceleration = null;
        private double? _alat = null;
        private double? _bsfwd = null;
        private double? _bsaft = null;
        private double? _bsmid = null;
        private double? _ew = null;
        private double? _btn = null;
        private double? _zWet = null;
        private double? _zNeutral = null;
        private double? _bdist = null;
        private double? _fy = null;
        private double? _tma = null;
        private double? _tmf = null;
        private double? _tnba = null;
        private double? _tnbf = null;
        private double? _thba = null;
        private double? _thbf = null;
        private double? _td = null;
        private double? _tff = null;
        private double? _tfe = null;
        private double? _tOperational = null;
        private double? _hsOperational = null;
        private double? _hsSurvival = null;
        private double? _hsTransit = null;
        private double? _deepestEquilibriumWLDamaged = null;
        private bool? _deadWeightLessThan50000t = null;
        private int? _freeboardType = null;
        private bool? _bilgeKeel = null;
        private bool? _rollDamping = null;
        private int? _noDecksAbove07D = null;
        private bool? _gt3ContDecks = null;
        private bool? _bulkCargoLessThan1p78 = null;
        private double? _zBbulkheadDeck = null;
        private bool? _HasLargeFlare = null;
        private double? _caf = null;
        /// <summary>
        /// Unlike the other fields, this is a plain double with no column behind it. It starts at
        /// 0.0, is never read from or written to a row, and lives only in this instance.
        /// </summary>
        private double _cav;
        private double? _zDeckAtFP = null;
        private double? _awpFwd = null;
        private double? _adkFwd = null;
        /// <summary>
        /// Cache for the island count. Its getter fills it with 1 rather than 0 when the column is
        /// unset.
        /// </summary>
        private int? _numberOfIslands = null;
        #endregion

        /// <summary>
        /// Dereferences ship, its CsisShip and that ship's ShipData, so all three must be non-null
        /// or construction throws. No column values are read here; every property loads lazily on
        /// first access.
        /// </summary>
        public GeneralShipData(Ship ship)
        {
            _csisShip = ship.CsisShip;
            _generalShipData = ship.CsisShip.ShipData.CVesselShipDataAttr;
        }

        [RuleInterfaceVisible("V", "double", false, "Maximum service speed, V (in knots).")]
        public double V
        {
            get
            {
                // Lazy read: the first access checks the row's null flag and stores 0.0 for an
                // unset column, otherwise the stored speed. Callers cannot tell an unset column
                // from a stored 0.
                if(_V == null)
                    _V = _generalShipData.IsmVNull() ? 0.0 : _generalShipData.mV;
                // The cast cannot fail because the branch above has just filled the cache whenever
                // it was null.
                return (double)_V;
            }
            set
            {
                // Cache and row are written together, so the next get returns this value without
                // consulting the null flag. A later save of the row carries the new speed.
                _V = value;
                _generalShipData.mV = value;
            }
        }

        [RuleInterfaceVisible("DeadriseAngle", "double", false, "Deadrise angle at center of gravity [deg].")]
        public double DeadriseAngle
        {
            get
            {
                // Same lazy pattern as V, backed by mDeadriseAngle. An unset column reads as 0.0
                // degrees.
                if(_deadriseAngle == null)
                    _deadriseAngle = _generalShipData.IsmDeadriseAngleNull() ? 0.0 : _generalShipData.mDeadriseAngle;
                return (double)_deadriseAngle;
            }
            set
            {
                _deadriseAngle = value;
                _generalShipData.mDeadriseAngle = value;
            }
        }

        [RuleInterfaceVisible("Design Acceleration", "double", false, "Design Acceleration at center of gravity [deg].")]
        public double DesignAcceleration
        {
            get
            {
                // Returns the raw mDesignAcceleration column value, with no unit conversion
                // applied in either direction.
                if (_designAcceleration == null)
                    _designAcceleration = _generalShipData.IsmDesignAccelerationNull() ? 0.0 : _generalShipData.mDesignAcceleration;
                return (double)_designAcceleration;
            }
            set
            {
                _designAcceleration = value;
                _generalShipData.mDesignAcceleration = value;
            }
        }

        [RuleInterfaceVisible("Lateral projected area on a vertical plane of one hull [m^2]", "double", false, "Lateral projected area on a vertical plane of one hull [m^2]")]
        public double Alat
        {
            get
            {
                // Backed by mAlat. An unset column gives an area of 0.0.
                if (_alat == null)
                    _alat = _generalShipData.IsmAlatNull() ? 0.0 : _generalShipData.mAlat;
                return (double)_alat;
            }
            set
            {
                _alat = value;
                _generalShipData.mAlat = value;
            }
        }

        [RuleInterfaceVisible("Breadth of fwd slamming reference area [m]", "double", false, "Breadth of fwd slamming reference area [m]")]
        public double Bsfwd
        {
            get
            {
                // The three slamming breadths are independent columns. None is derived from
                // another, and each falls back to 0.0 on its own, so a row can have Bsfwd set
                // while Bsaft and Bsmid read 0.0.
                if (_bsfwd == null)
                    _bsfwd = _generalShipData.IsmBsfwdNull() ? 0.0 : _generalShipData.mBsfwd;
                return (double)_bsfwd;
            }
            set
            {
                _bsfwd = value;
                _generalShipData.mBsfwd = value;
            }
        }

        [RuleInterfaceVisible("Breadth of aft slamming reference area [m]", "double", false, "Breadth of aft slamming reference area [m]")]
        public double Bsaft
        {
            get
            {
                if (_bsaft == null)
                    _bsaft = _generalShipData.IsmBsaftNull() ? 0.0 : _generalShipData.mBsaft;
                return (double)_bsaft;
            }
            set
            {
                _bsaft = value;
                _generalShipData.mBsaft = value;
            }
        }

        [RuleInterfaceVisible("Breadth of midship slamming reference area [m]", "double", false, "Breadth of midship slamming reference area [m]")]
        public double Bsmid
        {
            get
            {
                if (_bsmid == null)
                    _bsmid = _generalShipData.IsmBsmidNull() ? 0.0 : _generalShipData.mBsmid;
                return (double)_bsmid;
            }
            set
            {
                _bsmid = value;
                _generalShipData.mBsmid = value;
            }
        }

        [RuleInterfaceVisible("Half of distance from LCG of the half bodies [m]", "double", false, "Half of distance from LCG of the half bodies [m]")]
        public double Ew
        {
            get
            {
                // Ew, Btn, ZWet, ZNeutral, Bdist and Fy each have a cache and a column of their
                // own. A row that leaves them unset reads 0.0 for every one of them.
                if (_ew == null)
                    _ew = _generalShipData.IsmEwNull() ? 0.0 : _generalShipData.mEw;
                return (double)_ew;
            }
            set
            {
                _ew = value;
                _generalShipData.mEw = value;
            }
        }

        [RuleInterfaceVisible("Breadth of cross structures (tunnel breadth) [m]", "double", false, "Breadth of cross structures(tunnel breadth) [m]")]
        public double Btn
        {
            get
            {
                if (_btn == null)
                    _btn = _generalShipData.IsmBtnNull() ? 0.0 : _generalShipData.mBtn;
                return (double)_btn;
            }
            set
            {
                _btn = value;
                _generalShipData.mBtn = value;
            }
        }

        [RuleInterfaceVisible("Height from base line to wet deck (top of tunnel) [m]", "double", false, "Height from base line to wet deck (top of tunnel) [m]")]
        public double ZWet
        {
            get
            {
                if (_zWet == null)
                    _zWet = _generalShipData.IsmZWetNull() ? 0.0 : _generalShipData.mZWet;
                return (double)_zWet;
            }
            set
            {
                _zWet = value;
                _generalShipData.mZWet = value;
            }
        }

        [RuleInterfaceVisible("Height from base line to neutral axis [m]", "double", false, "Height from base line to neutral axis [m]")]
        public double ZNeutral
        {
            get
            {
                if (_zNeutral == null)
                    _zNeutral = _generalShipData.IsmZNeutralNull() ? 0.0 : _generalShipData.mZNeutral;
                return (double)_zNeutral;
            }
            set
            {
                _zNeutral = value;
                _generalShipData.mZNeutral = value;
            }
        }

        [RuleInterfaceVisible("Transverse distance between the centrelines of the two hulls [m]", "double", false, "Transverse distance between the centrelines of the two hulls [m]")]
        public double Bdist
        {
            get
            {
                if (_bdist == null)
                    _bdist = _generalShipData.IsmBdistNull() ? 0.0 : _generalShipData.mBdist;
                return (double)_bdist;
            }
            set
            {
                _bdist = value;
                _generalShipData.mBdist = value;
            }
        }

        [RuleInterfaceVisible("Horizontal split force on immersed hull", "double", false, "Horizontal split force on immersed hull")]
        public double Fy
        {
            get
            {
                // Fy is stored and returned as given, with no unit or sign handling in this class.
                if (_fy == null)
                    _fy = _generalShipData.IsmFyNull() ? 0.0 : _generalShipData.mFy;
                return (double)_fy;
            }
            set
            {
                _fy = value;
                _generalShipData.mFy = value;
            }
        }

        [RuleInterfaceVisible("Tma", "double", false, "Minimum design draught at AP.")]
        public double Tma
        {
            get
            {
                // The draught pairs Tma/Tmf, Tnba/Tnbf and Thba/Thbf are separate aft and forward
                // columns. The combined Tm, Tnb and Thb further down return only the aft member of
                // each pair.
                if (_tma == null)
                    _tma = _generalShipData.IsmTmaNull() ? 0.0 : _generalShipData.mTma;
                return (double)_tma;
            }
            set
            {
                _tma = value;
                _generalShipData.mTma = value;
            }
        }

        [RuleInterfaceVisible("Tmf", "double", false, "Minimum design draught at FP.")]
        public double Tmf
        {
            get
            {
                // Forward counterpart of Tma. Nothing in this class reads it apart from this
                // property.
                if (_tmf == null)
                    _tmf = _generalShipData.IsmTmfNull() ? 0.0 : _generalShipData.mTmf;
                return (double)_tmf;
            }
            set
            {
                _tmf = value;
                _generalShipData.mTmf = value;
            }
        }

        [RuleInterfaceVisible("Tnba", "double", false, "Normal ballast draught at AP.")]
        public double Tnba
        {
            get
            {
                if (_tnba == null)
                    _tnba = _generalShipData.IsmTnbaNull() ? 0.0 : _generalShipData.mTnba;
                return (double)_tnba;
            }
            set
            {
                _tnba = value;
                _generalShipData.mTnba = value;
            }
        }

        [RuleInterfaceVisible("Tnbf", "double", false, "Normal ballast draught at FP.")]
        public double Tnbf
        {
            get 
            {
                if (_tnbf == null)
                    _tnbf = _generalShipData.IsmTnbfNull() ? 0.0 : _generalShipData.mTnbf; 
                return (double)_tnbf; 
            }
            set
            {
                _tnbf = value;
                _generalShipData.mTnbf = value;
            }
        }

        [RuleInterfaceVisible("Thba", "double", false, "Heavy ballast draught at AP.")]
        public double Thba
        {
            get
            {
                if (_thba == null)
                    _thba = _generalShipData.IsmThbaNull() ? 0.0 : _generalShipData.mThba;
                return (double)_thba;
            }
            set
            {
                _thba = value;
                _generalShipData.mThba = value;
            }
        }

        [RuleInterfaceVisible("Thbf", "double", false, "Heavy ballast draught at FP.")]
        public double Thbf
        {
            get
            {
                if (_thbf == null)
                    _thbf = _generalShipData.IsmThbfNull() ? 0.0 : _generalShipData.mThbf;
                return (double)_thbf;
            }
            set
            {
                _thbf = value;
                _generalShipData.mThbf = value;
            }
        }

        [RuleInterfaceVisible("Td", "double", false, "Design draught.")]
        public double Td
        {
            get
            {
                // Design draught from mTd. It is not derived from any of the aft or forward
                // draughts.
                if (_td == null)
                    _td = _generalShipData.IsmTdNull() ? 0.0 : _generalShipData.mTd;
                return (double)_td;
            }
            set
            {
                _td = value;
                _generalShipData.mTd = value;
            }
        }

        [RuleInterfaceVisible("T_Ff", "double", false, "Design slamming draught with full ballast. (m)")]
        public double T_Ff
        {
            get
            {
                // Backed by mT_Ff; T_Fe below uses the separate column mT_Fe. Both fall back to
                // 0.0 independently.
                if (_tff == null)
                    _tff = _generalShipData.IsmT_FfNull() ? 0.0 : _generalShipData.mT_Ff;
                return (double)_tff;
            }
            set
            {
                _tff = value;
                _generalShipData.mT_Ff = value;
            }
        }

        [RuleInterfaceVisible("T_Fe","double", false,"Design slamming draught with some empty ballast tanks. (m)")]
        public double T_Fe
        {
            get
            {
                if (_tfe == null)
                    _tfe = _generalShipData.IsmT_FeNull() ? 0.0 : _generalShipData.mT_Fe;
                return (double)_tfe;
            }
            set
            {
                _tfe = value;
                _generalShipData.mT_Fe = value;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, so the operational draught comes from mOperationalDraught
        /// once. It cannot be overridden through this class.
        /// </summary>
        public double T_Operational
        {
            get
            {
                if (_tOperational == null)
                    _tOperational = _generalShipData.IsmOperationalDraughtNull() ? 0.0 : _generalShipData.mOperationalDraught;
                return (double)_tOperational;
            }
        }

        public double Hs_Operational
        {
            get
            {
                // Reads the wave-height column paired with the operational draught. Like
                // Hs_Survival and Hs_Transit, it has no setter, and an unset column gives 0.0.
                if (_hsOperational == null)
                    _hsOperational = _generalShipData.IsmOperationalDraught_hsNull() ? 0.0 : _generalShipData.mOperationalDraught_hs;
                return (double)_hsOperational;
            }
        }

        public double Hs_Survival
        {
            get
            {
                if (_hsSurvival == null)
                    _hsSurvival = _generalShipData.IsmSurvivalDraught_hsNull() ? 0.0 : _generalShipData.mSurvivalDraught_hs;
                return (double)_hsSurvival;
            }
        }

        public double Hs_Transit
        {
            get
            {
                if (_hsTransit == null)
                    _hsTransit = _generalShipData.IsmTransitDraught_hsNull() ? 0.0 : _generalShipData.mTransitDraught_hs;
                return (double)_hsTransit;
            }
        }

        [RuleInterfaceVisible("deepestEquilibriumWLDamaged", "double", false, "Deepest equilibrium water line in damaged condition.")]
        public double deepestEquilibriumWLDamaged
        {
            get
            {
                // Backed by mDeepestEqWLDamaged. This stored number is separate from the
                // DeepestEqWLDamageProvider object exposed further down.
                if (_deepestEquilibriumWLDamaged == null)
                    _deepestEquilibriumWLDamaged = _generalShipData.IsmDeepestEqWLDamagedNull() ? 0.0 : _generalShipData.mDeepestEqWLDamaged;
                return (double)_deepestEquilibriumWLDamaged;
            }
            set
            {
                _deepestEquilibriumWLDamaged = value;
                _generalShipData.mDeepestEqWLDamaged = value;
            }
        }

        [RuleInterfaceVisible("deadWeightLessThan50000t", "bool", false, "Ship has deadweight less that 50000 t")]
        public bool deadWeightLessThan50000t
        {
            get
            {
                // Backed by the mDWFreeboard column. An unset column reads as false, meaning the
                // deadweight is not flagged as under 50000 t.
                if (_deadWeightLessThan50000t == null)
                    _deadWeightLessThan50000t = _generalShipData.IsmDWFreeboardNull() ? false : _generalShipData.mDWFreeboard;
                return (bool)_deadWeightLessThan50000t;
            }
            set
            {
                _deadWeightLessThan50000t = value;
                _generalShipData.mDWFreeboard = value;
            }
        }

        [RuleInterfaceVisible("freeboardType", "int", false, "Freeboard Type. A=1, B=2, B60=3, B100=4")]
        public int freeboardType
        {
            get
            {
                // Integer code from mBFreeboard, 0 when unset. The setter stores any int without a
                // range check, and freeboardType2Text maps codes outside 1 to 4 to "Unspecified".
                if (_freeboardType == null)
                    _freeboardType = _generalShipData.IsmBFreeboardNull() ? 0 : _generalShipData.mBFreeboard;
                return (int)_freeboardType;
            }
            set
            {
                _freeboardType = value;
                _generalShipData.mBFreeboard = value;
            }
        }

        [RuleInterfaceVisible("BilgeKeel", "bool", false, "Bilge keel is fitted.")]
        public bool BilgeKeel
        {
            get
            {
                // Backed by the mBilge column. BilgeKeelAsString reads through this getter, so it
                // shares the cache.
                if (_bilgeKeel == null)
                    _bilgeKeel = _generalShipData.IsmBilgeNull() ? false : _generalShipData.mBilge;
                return (bool)_bilgeKeel;
            }
            set
            {
                _bilgeKeel = value;
                _generalShipData.mBilge = value;
            }
        }

        [RuleInterfaceVisible("RollDamping", "bool", false, "Active roll damping facility.")]
        public bool RollDamping
        {
            get
            {
                // Backed by mRollDamping. An unset column reads as false, and RollDampingAsString
                // then gives "No".
                if (_rollDamping == null)
                    _rollDamping = _generalShipData.IsmRollDampingNull() ? false : _generalShipData.mRollDamping;
                return (bool)_rollDamping;
            }
            set
            {
                _rollDamping = value;
                _generalShipData.mRollDamping = value;
            }
        }

        [RuleInterfaceVisible("noDecksAbove07D", "int", false, "Number of decks above 0.7D from BL")]
        public int noDecksAbove07D
        {
            get
            {
                // Backed by the mDecks column. An unset column gives 0 decks.
                if (_noDecksAbove07D == null)
                    _noDecksAbove07D = _generalShipData.IsmDecksNull() ? 0 : _generalShipData.mDecks;
                return (int)_noDecksAbove07D;
            }
            set
            {
                _noDecksAbove07D = value;
                _generalShipData.mDecks = value;
            }
        }

        [RuleInterfaceVisible("gt3ContDecks", "bool", false, "Vessel is specified to have more than 3 continuous decks in total")]
        public bool gt3ContDecks
        {
            get
            {
                // Backed by mGT3ContDecks. notGt3ContDecks and gt3ContDecksAsString both read
                // through this getter, so setting it changes all three.
                if (_gt3ContDecks == null)
                    _gt3ContDecks = _generalShipData.IsmGT3ContDecksNull() ? false : _generalShipData.mGT3ContDecks;
                return (bool)_gt3ContDecks;
            }
            set
            {
                _gt3ContDecks = value;
                _generalShipData.mGT3ContDecks = value;
            }
        }

        [RuleInterfaceVisible("notGt3ContDecks", "bool", false, "Vessel is not specified to have more than 3 continuous decks in total")]
        public bool notGt3ContDecks
        {
            get
            {
                // Because this goes through the gt3ContDecks getter, an unset column yields false
                // there and therefore true here.
                return !gt3ContDecks;
            }
        }

        [RuleInterfaceVisible("gt3ContDecksAsString", "string", false, "Returns Yes or No")]
        public string gt3ContDecksAsString
        {
            get
            {
                // Example: with mGT3ContDecks stored as true the result is "Yes"; with the column
                // unset it is "No".
                return gt3ContDecks ? "Yes" : "No";
            }
        }

        [RuleInterfaceVisible("BulkCargoLessThan1p78", "bool", false, "Can carry cargoes with bulk density less tahn 1.78 t/m^3 in homogeneous condition")]
        public bool BulkCargoLessThan1p78
        {
            get
            {
                // Backed by mAlternateDensityLE1p78. An unset column reads as false.
                if (_bulkCargoLessThan1p78 == null)
                    _bulkCargoLessThan1p78 = _generalShipData.IsmAlternateDensityLE1p78Null() ? false : _generalShipData.mAlternateDensityLE1p78;
                return (bool)_bulkCargoLessThan1p78;
            }
            set
            {
                _bulkCargoLessThan1p78 = value;
                _generalShipData.mAlternateDensityLE1p78 = value;
            }
        }

        [RuleInterfaceVisible("ZBulkheadDeck", "double", false, "Z value of bulkhead deck [m]")]
        public double ZBulkheadDeck
        {
            get
            {
                // Backed by mZBulkheadDeck, with 0.0 for an unset column.
                if (_zBbulkheadDeck == null)
                    _zBbulkheadDeck = _generalShipData.IsmZBulkheadDeckNull() ? 0.0 : _generalShipData.mZBulkheadDeck;

                return (double)_zBbulkheadDeck;
            }
            set
            {
                _zBbulkheadDeck = value;
                _generalShipData.mZBulkheadDeck = value;
            }
        }

        public TradingEnum Trading
        {
            get
            {
                // No cache: every get re-reads the trading column through _csisShip. Changes made
                // to the row elsewhere are therefore seen at once, unlike with the cached
                // properties.
                TradingEnum trading = TradingEnum.NOT_SET;
                if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTradingNull())
                {
                    // The stored int is cast straight to the enum. C# allows values with no named
                    // member, so an unexpected number passes through as an unnamed TradingEnum
                    // value.
                    trading = (TradingEnum)_csisShip.ShipData.CVesselShipDataAttr.mTrading;
                }
                return trading;
            }
            set
            {
                // Stores the enum's underlying int. There is no cache to keep in step.
                _csisShip.ShipData.CVesselShipDataAttr.mTrading = (int)value;
            }
        }

        [RuleInterfaceVisible("HasLargeFlare", "bool", false, "Speed/flare factor")]
        public bool HasLargeFlare
        {
            get
            {
                // Flare values come from the CVesselFlareAttr row, reached through the ship on the
                // first read rather than through _generalShipData. An unset flag reads as false.
                if (_HasLargeFlare == null)
                    _HasLargeFlare = _csisShip.ShipData.CVesselFlareAttr.IsmHasLargeFlareNull() ? false :
                        _csisShip.ShipData.CVesselFlareAttr.mHasLargeFlare;
                return (bool)_HasLargeFlare;
            }
            set
            {
                _HasLargeFlare = value;
                _csisShip.ShipData.CVesselFlareAttr.mHasLargeFlare = value;
            }
        }

        [RuleInterfaceVisible("Caf", "double", false, "Speed/flare factor")]
        public double Caf
        {
            get
            {
                // Backed by mCaf in the flare row, with 0.0 when unset. Cav below has no row
                // column at all.
                if (_caf == null)
                    _caf = _csisShip.ShipData.CVesselFlareAttr.IsmCafNull() ? 0.0 :
                        _csisShip.ShipData.CVesselFlareAttr.mCaf;
                return (double)_caf;
            }
            set
            {
                _caf = value;
                _csisShip.ShipData.CVesselFlareAttr.mCaf = value;
            }
        }

        [RuleInterfaceVisible("Cav", "double", false, "Speed/flare factor2")]
        public double Cav
        {
            get
            {
                // Returns whatever was last assigned, or 0.0 if nothing was.
                return _cav;
            }
            set
            {
                _cav = value;
            }
        }

        [RuleInterfaceVisible("zDeckAtFP", "double", false, "Distance summer load waterline to deck line at FP [mm]")]
        public double zDeckAtFP
        {
            get
            {
                // Backed by mZDeckFP in the flare row. The value is returned as stored, with no
                // unit conversion in this class.
                if (_zDeckAtFP == null)
                    _zDeckAtFP = _csisShip.ShipData.CVesselFlareAttr.IsmZDeckFPNull() ? 0.0 :
                        _csisShip.ShipData.CVesselFlareAttr.mZDeckFP;
                return (double)_zDeckAtFP;
            }
            set
            {
                _zDeckAtFP = value;
                _csisShip.ShipData.CVesselFlareAttr.mZDeckFP = value;
            }
        }

        [RuleInterfaceVisible("AwpFwd", "double", false, "Area of waterplane fwd of 0.2L from FP [m2]")]
        public double AwpFwd
        {
            get
            {
                // Backed by the flare row's mWLArea column, while AdkFwd below uses mDeckArea.
                // Each falls back to 0.0 on its own.
                if (_awpFwd == null)
                    _awpFwd = _csisShip.ShipData.CVesselFlareAttr.IsmWLAreaNull() ? 0.0 :
                        _csisShip.ShipData.CVesselFlareAttr.mWLArea;
                return (double)_awpFwd;
            }
            set
            {
                _awpFwd = value;
                _csisShip.ShipData.CVesselFlareAttr.mWLArea = value;
            }
        }

        [RuleInterfaceVisible("AdkFwd", "double", false, "Projected deck area fwd of 0.2L from F.P. [m2]")]
        public double AdkFwd
        {
            get
            {
                if (_adkFwd == null)
                    _adkFwd = _csisShip.ShipData.CVesselFlareAttr.IsmDeckAreaNull() ? 0.0 :
                        _csisShip.ShipData.CVesselFlareAttr.mDeckArea;
                return (double)_adkFwd;
            }
            set
            {
                _adkFwd = value;
                _csisShip.ShipData.CVesselFlareAttr.mDeckArea = value;
            }
        }
        [RuleInterfaceVisible("RollDampingAsString", "string", false, "Returns Yes or No")]
        public string RollDampingAsString
        {
            get
            {
                // Reads through the cached RollDamping getter, so an unset column gives "No".
                return RollDamping ? "Yes" : "No";
            }
        }

        [RuleInterfaceVisible("BilgeKeelAsString", "string", false, "Returns Yes or No")]
        public string BilgeKeelAsString
        {
            get
            {
                return BilgeKeel ? "Yes" : "No";
            }
        }

        [RuleInterfaceVisible("freeboardAsString", "string", false, "Returns A, B, B-60, B-100 or Unspecified")]
        public string freeboardAsString
        {
            get
            {
                // Assignments are discarded, so the text changes only when freeboardType is
                // changed.
                return freeboardType2Text();
            }
            set
            { 
                //ignored 
            }
        }

        [RuleInterfaceVisible("Tm", "double", false, "Minimum design draught")]
        public double Tm
        {
            get
            {
                // Example: with Tma = 5.2 and Tmf = 4.8, Tm returns 5.2. The forward draught plays
                // no part.
                return getTm();
            }
        }

		[RuleInterfaceVisible("Thb", "double", false, "Heavy ballast draught")]
        public double Thb
        {
            get
            {
                // Returns Thba unchanged; Thbf is not consulted.
                return getThb();
            }
        }

        [RuleInterfaceVisible("Tnb", "double", false, "Normal ballast draught")]
        public double Tnb
        {
            get
            {
                // Returns Tnba unchanged; Tnbf is not consulted.
                return getTnb();
            }
        }

        private string freeboardType2Text()
        {
            // Example: an unset freeboard column gives freeboardType 0, which falls to the default
            // branch and yields "Unspecified"; a stored 3 yields "B-60".
            switch (freeboardType)
            {
                case 1:
                    return "A";
                case 2:
                    return "B";
                case 3:
                    return "B-60";
                case 4:
                    return "B-100";
                default:
                    return "Unspecified";
            }
        }
        /// <summary>
        /// The three helpers below each return the aft draught of their pair, which the Tm, Tnb and
        /// Thb properties expose.
        /// </summary>
        private double getTm()
        {
            return Tma;
        }

        private double getTnb()
        {
            return Tnba;
        }

        private double getThb()
        {
            return Thba;
        }

        public DeepestEqWLDamage DeepestEqWLDamageProvider
        {
            get
            {
                // Null-conditional access returns null, rather than throwing, when the ship or its
                // ShipData is missing. The provider is not cached, so each get fetches it again.
                return _csisShip?.ShipData?.DeepestEqWLDamageProvider;
            }
        }

        [RuleInterfaceVisible("NumberOfIslands", "int", false, "Number of islands")]
        public int NumberOfIslands
        {
            get 
            {
                // Reads the island count from the principal-data row, a different row from the
                // other ship-data members. An unset column defaults to 1.
                if (_numberOfIslands == null)
                    _numberOfIslands = _csisShip.ShipData.CVesselPrincipleDataAttr.IsmNumberOfIslandsNull() ? 1 : _csisShip.ShipData.CVesselPrincipleDataAttr.mNumberOfIslands;

                return (int)_numberOfIslands;
            }
            set
            {
                // The setter writes to the principal-data row, so the count is stored alongside
                // principal data rather than in _generalShipData.
                _numberOfIslands = value;
                _csisShip.ShipData.CVesselPrincipleDataAttr.mNumberOfIslands = value;
            }
        }

        [RuleInterfaceVisible("IsTwoIsland", "bool", false, "Has ship (at least) two islands")]
        public bool IsTwoIsland
        {
            get
            {
                // Example: with the island column unset, NumberOfIslands is 1 and this returns
                // false. A stored 2 or 3 returns true.
                return NumberOfIslands >= 2;
            }
        }
    }
}
