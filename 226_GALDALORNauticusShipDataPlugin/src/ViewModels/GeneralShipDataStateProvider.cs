/*
 * Holds one observable ControlState for each ship-particulars input field and rebuilds all of them
 * whenever a ruleset is selected. ApplySelection is the single entry point. It swaps every control
 * state for a fresh instance by reflection, restores the default labels, and hands off by rule
 * category to one handler that hides, disables, enables or relabels fields. Finally it makes sure
 * at least one freeboard type is ticked in the ship data model. The handlers only change the
 * instances made by the reset, so they must run after it. Within a handler, a later call on the
 * same field overrides an earlier one. Categories with no case in the switch keep the reset state
 * and default labels.
 */
using System;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Annotations;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    /// <summary>
    /// This is a 'state machine' that controls the visibility.enablement and text on the fields related the ship particulars for a particular ruleset.
    /// </summary>
    public class GeneralShipDataStateProvider : GALDALOR.Commons.Plugin.Model.Observable
    {
        /// <summary>
        /// Each backing field holds the current ControlState instance. Assigning through the
        /// property raises a change notification, so swapping the instance, as ResetControlStates
        /// does, is what tells observers to pick up new state. The handlers then change that
        /// instance in place rather than assigning a new one.
        /// </summary>
        private ControlState<double> _figureDimensions;
        /// <summary>
        /// Hidden by the HSLC and RUNAV handlers and, inside ApplySelectionForRv5, for RUYACHT
        /// motor or sailing yachts; every other path leaves it as the reset made it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> FigureDimensions
        {
            get => _figureDimensions;
            private set
            {
                _figureDimensions = value;
                RaisePropertyChanged();
            }

        }

        private ControlState<double> _figureDimensionsHSLC;
        /// <summary>
        /// Hidden by the RV5, Offshore, CSR_H and CSR_Bulk handlers and disabled by CSR_Tank. The
        /// HSLC and DNVmax handlers leave it untouched, so it keeps its reset state there.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> FigureDimensionsHSLC
        {
            get => _figureDimensionsHSLC;
            private set
            {
                _figureDimensionsHSLC = value;
                RaisePropertyChanged();
            }
        }
        private ControlState<double> _b;
        /// <summary>
        /// Only the yacht and naval branch of ApplySelectionForRv5 touches this: it disables it,
        /// and naval rules then also hide it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> B
        {
            get => _b;
            private set
            {
                _b = value;
                RaisePropertyChanged();
            }
        }
        private ControlState<double> _tsc;
        /// <summary>
        /// Every handler method sets this label. Only the yacht and naval branch of
        /// ApplySelectionForRv5 picks a text other than TscTextString: the sailing-yacht text for
        /// RUYACHT sailing yachts and the plain yacht text otherwise.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tsc
        {
            get => _tsc;
            private set
            {
                _tsc = value;
                RaisePropertyChanged();
            }
        }
        private ControlState<double> _breadthAtWaterline;
        /// <summary>
        /// In ApplySelectionForRv5 it is hidden unless the rules are RUNAV or RUYACHT with a motor
        /// or sailing yacht, and the yacht and naval branch enables it again. It is hidden by
        /// Offshore and CSR_H, hidden and disabled by CSR_Bulk, disabled by DNVmax and CSR_Tank,
        /// and untouched by HSLC.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> BreadthAtWaterline
        {
            get => _breadthAtWaterline;
            private set
            {
                _breadthAtWaterline = value;
                RaisePropertyChanged();
            }
        }
        
        private ControlState<double> _breadthAtWaterline2;
        /// <summary>
        /// Hidden by the RV5, Offshore and CSR_H handlers, hidden and then disabled by CSR_Bulk,
        /// disabled by DNVmax and CSR_Tank, and left alone by the HSLC handler.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> BreadthAtWaterline2
        {
            get => _breadthAtWaterline2;
            private set
            {
                _breadthAtWaterline2 = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _buw;
        /// <summary>
        /// Hidden by most handlers, disabled only under DNVmax and CSR_Tank, and left alone by
        /// ApplySelectionForObbeBexRUNAV. For naval rules ApplySelectionForRv5 first hides it, then
        /// shows and enables it again near the end, so those later calls decide its state.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> BUW
        {
            get => _buw;
            private set
            {
                _buw = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _lcg;
        /// <summary>
        /// Follows the same pattern as BUW in every handler: hidden in most, disabled under DNVmax
        /// and CSR_Tank, and shown and enabled again for naval rules in ApplySelectionForRv5.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> LCG
        {
            get => _lcg;
            private set
            {
                _lcg = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _cbHSLC;
        /// <summary>
        /// ApplySelectionForRv5 hides it unless the rules are RUNAV or RUYACHT. Its yacht and naval
        /// branch enables it. Cb is hidden there instead, so only one block-coefficient field is
        /// offered.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> CbHSLC
        {
            get => _cbHSLC;
            private set
            {
                _cbHSLC = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _lbp;
        /// <summary>
        /// Explicitly enabled at the start of ApplySelectionForRv5 and hidden by the HSLC and RUNAV
        /// handlers; no other handler touches it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Lbp
        {
            get => _lbp;
            private set
            {
                _lbp = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backing fields for FreeboardDimensions and the four freeboard-type states. Their
        /// properties are declared further down, but they behave like every other state property.
        /// </summary>
        private ControlState<double> _freeboardDimensions;
        private ControlState<bool> _freeboardA;
        private ControlState<bool> _freeboardB;
        private ControlState<bool> _freeboardB100;
        private ControlState<bool> _freeboardB60;

        private ControlState<double> _noOfDecks;
        /// <summary>
        /// Disabled by CSR_H and the yacht and naval branch of ApplySelectionForRv5, hidden by the
        /// HSLC and RUNAV handlers.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> NoOfDecks
        {
            get => _noOfDecks;
            private set
            {
                _noOfDecks = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<bool> _gT3ContDecks;
        /// <summary>
        /// Disabled by CSR_H and the yacht and naval branch, hidden by the HSLC and RUNAV handlers;
        /// a bool state, so it backs a check box rather than a number.
        /// </summary>
        [UsedImplicitly]
        public ControlState<bool> GT3ContDecks
        {
            get => _gT3ContDecks;
            private set
            {
                _gT3ContDecks = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _rollDampingFactor;
        /// <summary>
        /// Hidden by the RV5, CSR_H, Offshore and HSLC handlers, disabled by CSR_Bulk and CSR_Tank,
        /// and untouched under DNVmax.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> RollDampingFactor
        {
            get => _rollDampingFactor;
            private set
            {
                _rollDampingFactor = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _td;
        /// <summary>
        /// Disabled by DNVmax and ApplySelectionForRv5 unless the ship is a container carrier. It
        /// is disabled unconditionally by CSR_H, CSR_Tank, CSR_Bulk and Offshore, and hidden by the
        /// HSLC handler and for naval rules.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Td
        {
            get => _td;
            private set
            {
                _td = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tfe;
        /// <summary>
        /// Disabled by DNVmax, CSR_Bulk, CSR_Tank and the yacht and naval branch of
        /// ApplySelectionForRv5, and hidden for naval rules.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tfe
        {
            get => _tfe;
            private set
            {
                _tfe = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tff;
        /// <summary>
        /// Same as Tfe, and additionally hidden by the HSLC and RUNAV handlers.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tff
        {
            get => _tff;
            private set
            {
                _tff = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _thba;
        /// <summary>
        /// ResetSpecificLabels labels it as the heavy ballast draught, and CSR_Bulk relabels it "at
        /// AP". In RV5 and Offshore the dry-cargo notation has the last word on whether it is
        /// enabled. CSR_H disables it unless a bulk-carrier notation is set. DNVmax and CSR_Tank
        /// always disable it, and the HSLC handler and naval rules hide it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Thba
        {
            get => _thba;
            private set
            {
                _thba = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _thbf;
        [UsedImplicitly]
        public ControlState<double> Thbf
        {
            get => _thbf;
            private set
            {
                _thbf = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tma;
        /// <summary>
        /// The reset gives it the minimum midship ballast draught label. DNVmax and CSR_Bulk
        /// relabel it as the minimum design draught at AP, and CSR_Tank as the minimum design
        /// draught. It is disabled for yacht and naval rules, and hidden for naval rules and by the
        /// HSLC handler.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tma
        {
            get => _tma;
            private set
            {
                _tma = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tmf;
        /// <summary>
        /// Hidden by the RV5, CSR_H, Offshore and HSLC handlers and disabled by CSR_Tank. In RV5
        /// the yacht and naval branch disables it after it was hidden.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tmf
        {
            get => _tmf;
            private set
            {
                _tmf = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tnba;
        /// <summary>
        /// Hidden by CSR_H and ApplySelectionForObbeBexRUNAV, and disabled by DNVmax and CSR_Bulk.
        /// The HSLC handler leaves it alone, which is one of the differences between the two
        /// HSLC-style handlers.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Tnba
        {
            get => _tnba;
            private set
            {
                _tnba = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _tnbf;
        [UsedImplicitly]
        public ControlState<double> Tnbf
        {
            get => _tnbf;
            private set
            {
                _tnbf = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _bilgekeel;
        [UsedImplicitly]
        public ControlState<double> Bilgekeel
        {
            get => _bilgekeel;
            private set
            {
                _bilgekeel = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _zBulkheadDeck;
        /// <summary>
        /// ApplySelectionForRv5 disables it unless the ship is a passenger ship, and the yacht and
        /// naval branch then hides it. DNVmax disables it, CSR_Bulk, CSR_Tank, CSR_H and Offshore
        /// hide it, and the HSLC-style handlers leave it untouched.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> ZBulkheadDeck
        {
            get => _zBulkheadDeck;
            private set
            {
                _zBulkheadDeck = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _hasLargeFlare;
        [UsedImplicitly]
        public ControlState<double> HasLargeFlare
        {
            get => _hasLargeFlare;
            private set
            {
                _hasLargeFlare = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _projectedArea;
        [UsedImplicitly]
        public ControlState<double> ProjectedArea
        {
            get => _projectedArea;
            private set
            {
                _projectedArea = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _areaOfWaterplane;
        [UsedImplicitly]
        public ControlState<double> AreaOfWaterplane
        {
            get => _areaOfWaterplane;
            private set
            {
                _areaOfWaterplane = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _areaOfWaterplaneContainer;
        /// <summary>
        /// In RV5 it is disabled for ships without a container notation unless
        /// IsMelvenixRv5IACS2050 is set. CSR_H disables it unless IsCsrHIACS2050 is set. Offshore
        /// disables it, the HSLC handler hides it, and yacht and naval rules disable and then, for
        /// naval, hide it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> AreaOfWaterplaneContainer
        {
            get => _areaOfWaterplaneContainer;
            private set
            {
                _areaOfWaterplaneContainer = value;
                RaisePropertyChanged();
            }
        }
        [UsedImplicitly]
        public ControlState<double> FreeboardDimensions
        {
            get => _freeboardDimensions;
            private set
            {
                _freeboardDimensions = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _cb;
        /// <summary>
        /// Hidden in the yacht and naval branch of ApplySelectionForRv5, where CbHSLC is enabled
        /// instead, and hidden by the HSLC handler.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Cb
        {
            get => _cb;
            private set
            {
                _cb = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _cw;
        [UsedImplicitly]
        public ControlState<double> Cw
        {
            get => _cw;
            private set
            {
                _cw = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _dWFreeboard;
        /// <summary>
        /// Disabled in the yacht and naval branch, where it is disabled twice with the same effect,
        /// and hidden for naval rules and by the HSLC handler.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> DWFreeboard
        {
            get => _dWFreeboard;
            private set
            {
                _dWFreeboard = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _vertDistFromBLtoDL;
        [UsedImplicitly]
        public ControlState<double> VertDistBLtoDL
        {
            get => _vertDistFromBLtoDL;
            private set
            {
                _vertDistFromBLtoDL = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _serviceSpeed;
        /// <summary>
        /// Only hidden for RUYACHT sailing yachts; every other path leaves it in its reset state.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> ServiceSpeed
        {
            get => _serviceSpeed;
            private set
            {
                _serviceSpeed = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _speedFactor;
        [UsedImplicitly]
        public ControlState<double> SpeedFactor
        {
            get => _speedFactor;
            private set
            {
                _speedFactor = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _lifeTime;
        /// <summary>
        /// Hidden by most handlers and disabled under DNVmax. In RV5 it is hidden except for RUNAV
        /// and RUYACHT motor yachts, and the yacht and naval branch enables it again.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> LifeTime
        {
            get => _lifeTime;
            private set
            {
                _lifeTime = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _deadriseAngle;
        [UsedImplicitly]
        public ControlState<double> DeadriseAngle
        {
            get => _deadriseAngle;
            private set
            {
                _deadriseAngle = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _displacementHSLC;
        /// <summary>
        /// The reset labels it "Displacement", and RUYACHT motor or sailing yachts get the yacht
        /// displacement text. It is hidden in RV5 unless the rules are RUNAV or RUYACHT motor
        /// yacht, disabled in the yacht and naval branch and by the HSLC handler, and hidden by
        /// CSR_H and Offshore.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> DisplacementHSLC
        {
            get => _displacementHSLC;
            private set
            {
                _displacementHSLC = value;
                RaisePropertyChanged();
            }
        }
        

        private ControlState<double> _designAcceleration;
        [UsedImplicitly]
        public ControlState<double> DesignAcceleration
        {
            get => _designAcceleration;
            private set
            {
                _designAcceleration = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _bsfwd;
        [UsedImplicitly]
        public ControlState<double> Bsfwd
        {
            get => _bsfwd;
            private set
            {
                _bsfwd = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _bsaft;
        [UsedImplicitly]
        public ControlState<double> Bsaft
        {
            get => _bsaft;
            private set
            {
                _bsaft = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _bsmid;
        [UsedImplicitly]
        public ControlState<double> Bsmid
        {
            get => _bsmid;
            private set
            {
                _bsmid = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _ew;
        [UsedImplicitly]
        public ControlState<double> Ew
        {
            get => _ew;
            private set
            {
                _ew = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _Btn;
        /// <summary>
        /// Btn, ZWet, Fy, Bdist and ZNeutral form the group that the HSLC-style handlers hide for
        /// monohulls; for other hull types they stay as reset. Every non-HSLC handler hides or
        /// disables them.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Btn
        {
            get => _Btn;
            private set
            {
                _Btn = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _zWet;
        [UsedImplicitly]
        public ControlState<double> ZWet
        {
            get => _zWet;
            private set
            {
                _zWet = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _bdist;
        [UsedImplicitly]
        public ControlState<double> Bdist
        {
            get => _bdist;
            private set
            {
                _bdist = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _fy;
        [UsedImplicitly]
        public ControlState<double> Fy
        {
            get => _fy;
            private set
            {
                _fy = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _zNeutral;
        [UsedImplicitly]
        public ControlState<double> ZNeutral
        {
            get => _zNeutral;
            private set
            {
                _zNeutral = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _alat;
        /// <summary>
        /// The HSLC-style handlers keep it only for SWATH hulls; all other hull types hide it, as
        /// do the RV5, Offshore, CSR_H and CSR_Bulk handlers.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Alat
        {
            get => _alat;
            private set
            {
                _alat = value;
                RaisePropertyChanged();
            }
        }
        
        private ControlState<double> _displacement;
        /// <summary>
        /// Every handler disables or hides it. In ApplySelectionForRv5 both outcomes of the
        /// dry-cargo test disable it, and the yacht and naval branch then hides it.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Displacement
        {
            get => _displacement;
            private set
            {
                _displacement = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _gmDefault;
        /// <summary>
        /// In RV5 it stays only for RUNAV and RUYACHT motor or sailing yachts, and the yacht and
        /// naval branch enables it. CSR_Bulk, CSR_Tank, CSR_H, Offshore and the HSLC handler hide
        /// it, and DNVmax leaves it untouched.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> GmDefault
        {
            get => _gmDefault;
            private set
            {
                _gmDefault = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _hasLargeDeckOpenings;
        [UsedImplicitly]
        public ControlState<double> HasLargeDeckOpenings
        {
            get => _hasLargeDeckOpenings;
            private set
            {
                _hasLargeDeckOpenings = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _distanceAPfwdERBhd;
        [UsedImplicitly]
        public ControlState<double> DistanceAPfwdERBhd
        {
            get => _distanceAPfwdERBhd;
            private set
            {
                _distanceAPfwdERBhd = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _numberOfIslands;
        [UsedImplicitly]
        public ControlState<double> NumberOfIslands
        {
            get => _numberOfIslands;
            private set
            {
                _numberOfIslands = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// These four bool states back the freeboard-type check boxes. They are separate from the
        /// FreeboardA to FreeboardB100 flags on GeneralShipData that
        /// AdjustFreeboardInGeneralShipData inspects and may change.
        /// </summary>
        [UsedImplicitly]
        public ControlState<bool> FreeboardA
        {
            get => _freeboardA;
            private set
            {
                _freeboardA = value;
                RaisePropertyChanged();
            }
        }
        [UsedImplicitly]
        public ControlState<bool> FreeboardB
        {
            get => _freeboardB;
            private set
            {
                _freeboardB = value;
                RaisePropertyChanged();
            }
        }
        [UsedImplicitly]
        public ControlState<bool> FreeboardB60
        {
            get => _freeboardB60;
            private set
            {
                _freeboardB60 = value;
                RaisePropertyChanged();
            }
        }
        [UsedImplicitly]
        public ControlState<bool> FreeboardB100
        {
            get => _freeboardB100;
            private set
            {
                _freeboardB100 = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _maxStaticTorsionalMoment;
        [UsedImplicitly]
        public ControlState<double> MaxStaticTorsionalMoment
        {
            get => _maxStaticTorsionalMoment;
            private set
            {
                _maxStaticTorsionalMoment = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _gammaWH_V;
        /// <summary>
        /// GammaWH_V, GammaWH_Alpha, UseGammaDU and GammaDU are hidden by every handler, except in
        /// ApplySelectionForRv5 when the ship has a container notation with or without S11A.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> GammaWH_V
        {
            get => _gammaWH_V;
            private set
            {
                _gammaWH_V = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _gammaWH_Alpha;
        [UsedImplicitly]
        public ControlState<double> GammaWH_Alpha
        {
            get => _gammaWH_Alpha;
            private set
            {
                _gammaWH_Alpha = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<bool> _useGammaDU;
        [UsedImplicitly]
        public ControlState<bool> UseGammaDU
        {
            get => _useGammaDU;
            private set
            {
                _useGammaDU = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _gammaDU;
        [UsedImplicitly]
        public ControlState<double> GammaDU
        {
            get => _gammaDU;
            private set
            {
                _gammaDU = value;
                RaisePropertyChanged();
            }
        }

        private ControlState<double> _depth;
        /// <summary>
        /// Only its label changes: the reset sets the ship depth text, and RUYACHT motor or sailing
        /// yachts switch to the yacht depth text.
        /// </summary>
        [UsedImplicitly]
        public ControlState<double> Depth
        {
            get => _depth;
            private set
            {
                _depth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The symbol states differ from the others: they have public setters and no UsedImplicitly
        /// mark. They still implement the same control-state type, so ResetControlStates replaces
        /// them too.
        /// </summary>
        private ControlState<string> _ruleLengthSymbol;
        public ControlState<string> RuleLengthSymbol { get => _ruleLengthSymbol; set { _ruleLengthSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _depthSymbol;
        public ControlState<string> DepthSymbol { get => _depthSymbol; set { _depthSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _lcgSymbol;
        public ControlState<string> LCGSymbol { get => _lcgSymbol; set { _lcgSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _tscSymbol;
        public ControlState<string> TscSymbol { get => _tscSymbol; set { _tscSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _breadthAtWaterlineSymbol;
        public ControlState<string> BreadthAtWaterlineSymbol { get => _breadthAtWaterlineSymbol; set { _breadthAtWaterlineSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _displacementSymbol;
        public ControlState<string> DisplacementSymbol { get => _displacementSymbol; set { _displacementSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _tmaSymbol;
        public ControlState<string> TmaSymbol { get => _tmaSymbol; set { _tmaSymbol = value; RaisePropertyChanged(); } }
        private ControlState<string> _thbaSymbol;
        public ControlState<string> ThbaSymbol { get => _thbaSymbol; set { _thbaSymbol = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Label texts handed to SetLabel. The plain variants are applied by ResetSpecificLabels,
        /// and the yacht, sailing-yacht and naval variants only by the yacht and naval branch of
        /// ApplySelectionForRv5.
        /// </summary>
        private const string MinimumNormalBallastDraughtText = "Ballast draught (minimum midship)";
        private const string MinimumDesignDraughtAtApText = "Minimum design draught at AP";
        private const string HeavyBallastDraughtString = "Heavy ballast draught";
        private const string MinimumDesignDraughtString = "Minimum design draught";
        private const string HeavyBallastDraughtAtApString = "Heavy ballast draught at AP";
        private const string DisplacementTextString = "Displacement";
        private const string YachtDisplacementTextString = "Displacement of the yacht at draught T or TH ,respectively";
        private const string DepthTextString = "Moulded depth of ship";
        private const string YachtDepthTextString = "Moulded depth of yacht";
        private const string DepthSymbolString = "D";
        private const string YachtDepthSymbolString = "H";
        private const string TscTextString = "Scantling draught";
        private const string YachtTscTextString = "Max. draught";
        private const string SailingYachtTscTextString = "Max. draught of the canoe body";
        /// <summary>
        /// The Tsc symbol and the waterline-breadth symbol each have three variants: merchant,
        /// yacht and sailing-yacht for Tsc, and merchant, yacht and naval for breadth. They are
        /// chosen in the same branch as the matching text labels.
        /// </summary>
        private const string TscSymbolString = "T<l SC/>";
        private const string YachtTscSymbolString = "T";
        private const string SailingYachtTscSymbolString = "T<l H/>";
        /// <summary>
        /// Both rule-length symbols hold the same text, so the rule-length symbol reads the same
        /// whichever branch sets it.
        /// </summary>
        private const string RuleLengthSymbolString = "L";
        private const string YachtRuleLengthSymbolString = "L";
        private const string BreadthAtWaterlineSymbolString = "B<l WL/>";
        private const string YachtBreadthAtWaterlineSymbolString = "B<l W/>";
        private const string NavalBreadthAtWaterlineSymbolString = "B";



        /// <summary>
        /// Rebuilds the whole field state for the given rules. The steps run in a fixed order:
        /// reset states, reset labels, category handler, then the freeboard check on the model.
        /// generalShipData is only modified by the final step.
        /// </summary>
        public void ApplySelection(ApplicableRules applicableRules, GeneralShipData generalShipData)
        {
            // Must come first. The reset creates new instances, so any Hide, Disable or SetLabel
            // done before it would be thrown away with the old instances.
            ResetControlStates();
            // Runs after the reset so the fresh instances get the default texts. Handlers that
            // relabel Tma, Thba, Tsc and the symbols then override these.
            ResetSpecificLabels();
            // Exactly one handler runs for each listed category. A category without a case gets no
            // handler, so every field stays as the two reset steps left it.
            switch (applicableRules.RuleCategory)
            {
                case RuleCategory.GALRETO:
                    ApplySelectionForRv5(applicableRules);
                    break;
                case RuleCategory.OBBEBEX_Offshore:
                    ApplySelectionForObbeBexOffshore(applicableRules);
                    break;
                case RuleCategory.OBBEBEX_HSLC:
                    ApplySelectionForObbeBexHSLC(applicableRules);
                    break;
                // OBBEBEX_RUNAV and OBBEBEX_RUYACHT share the RV5 handling. The differences for naval
                // and yacht rules come from the flags tested inside ApplySelectionForRv5.
                // ApplySelectionForObbeBexRUNAV is not called from this switch.
                case RuleCategory.OBBEBEX_RUNAV:
                    ApplySelectionForRv5(applicableRules);
                    break;
                case RuleCategory.OBBEBEX_RUYACHT:
                    ApplySelectionForRv5(applicableRules);
                    break;
                case RuleCategory.CSR_H:
                    ApplySelectionForCsrH(applicableRules);
                    break;
                case RuleCategory.CSR_Tank:
                    ApplySelectionForCsrTank(applicableRules);
                    break;
                case RuleCategory.CSR_Bulk:
                    ApplySelectionForCsrBulk(generalShipData);
                    break;
                case RuleCategory.DNVmax:
                    ApplySelectionForRendaFen(applicableRules);
                    break;
            }

            // Runs for every category, including those whose handler hides or disables the
            // freeboard check boxes.
            AdjustFreeboardInGeneralShipData(applicableRules, generalShipData);

        }

        /// <summary>
        /// Guarantees the model never ends up with no freeboard type selected. It only ever sets
        /// FreeboardA, and only when all four flags are false. It never clears a flag that is
        /// already set.
        /// </summary>
        private static void AdjustFreeboardInGeneralShipData(ApplicableRules applicableRules, GeneralShipData generalShipData)
        {
            // Example: with A, B, B60 and B100 all false, FreeboardA becomes true. With only B60
            // true, nothing changes and A stays false.
            if (!generalShipData.FreeboardA && !generalShipData.FreeboardB && !generalShipData.FreeboardB60 && !generalShipData.FreeboardB100)
            {
                generalShipData.FreeboardA = true;
            }
        }

        /// <summary>
        /// DNVmax handling. The gamma fields are hidden, and most HSLC, multihull and
        /// ballast-draught fields are disabled rather than hidden. Tma gets the
        /// design-draught-at-AP label.
        /// </summary>
        private void ApplySelectionForRendaFen(ApplicableRules applicableRules)
        {
            // Td stays enabled only for container carriers.
            if (!applicableRules.IsContainerCarrier)
            {
                Td.Disable();
            }

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            Tfe.Disable();
            Tff.Disable();
            Displacement.Disable();
            Tma.SetLabel(MinimumDesignDraughtAtApText);
            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);
            ZBulkheadDeck.Disable();
            Thba.Disable();
            ThbaSymbol.Disable();
            Thbf.Disable();
            Tnba.Disable();
            Tnbf.Disable();
            DeadriseAngle.Disable();
            DesignAcceleration.Disable();
            DisplacementHSLC.Disable();
            BreadthAtWaterline.Disable();
            BreadthAtWaterline2.Disable();
            BUW.Disable();
            LCG.Disable();
            CbHSLC.Disable();
            Cw.Disable();
            Bsaft.Disable();
            Bsmid.Disable();
            Bsfwd.Disable();
            Ew.Disable();
            Btn.Disable();
            ZWet.Disable();
            Bdist.Disable();
            Alat.Disable();
            ZNeutral.Disable();
            Displacement.Disable();
            Fy.Disable();
            LifeTime.Disable();
        }

        /// <summary>
        /// CSR_Bulk handling. Many fields are hidden here and then disabled further down. The later
        /// Disable calls do not bring a hidden field back, since nothing calls Show.
        /// </summary>
        private void ApplySelectionForCsrBulk(GeneralShipData generalShipData)
        {
            //HIDE
            BreadthAtWaterline.Hide();
            BreadthAtWaterlineSymbol.Hide();
            BreadthAtWaterline2.Hide();
            BUW.Hide();
            LCG.Hide();
            Cw.Hide();
            CbHSLC.Hide();
            Bsaft.Hide();
            Bsmid.Hide();
            Bsfwd.Hide();
            Ew.Hide();
            Btn.Hide();
            ZWet.Hide();
            Fy.Hide();
            Bdist.Hide();
            Alat.Hide();
            ZNeutral.Hide();
            FigureDimensionsHSLC.Hide();
            Td.Disable();
            Tfe.Disable();
            Tff.Disable();
            Displacement.Disable();
            DisplacementHSLC.Disable();
            LifeTime.Hide();
            GmDefault.Hide();

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            Tma.SetLabel(MinimumDesignDraughtAtApText);
            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);
            ZBulkheadDeck.Hide();
            // Only the control is disabled. If all four model flags are false,
            // AdjustFreeboardInGeneralShipData will still set the model's FreeboardA to true after
            // this handler returns.
            FreeboardA.Disable();
            // Replaces the default heavy ballast label with the "at AP" variant. Thba itself is
            // neither hidden nor disabled under CSR_Bulk.
            Thba.SetLabel(HeavyBallastDraughtAtApString);
            Tnba.Disable();
            Tnbf.Disable();
            DeadriseAngle.Disable();
            DesignAcceleration.Disable();
            DisplacementHSLC.Disable();
            FigureDimensionsHSLC.Disable();
            Displacement.Disable();
            Bsaft.Disable();
            Bsmid.Disable();
            Bsfwd.Disable();
            Ew.Disable();
            Btn.Disable();
            ZWet.Disable();
            Fy.Disable();
            Bdist.Disable();
            Alat.Disable();
            ZNeutral.Disable();
            Cw.Disable();
            CbHSLC.Disable();
            BreadthAtWaterline.Disable();
            BreadthAtWaterline2.Disable();
            BUW.Disable();
            LCG.Disable();
            RollDampingFactor.Disable();

        }

        /// <summary>
        /// CSR_Tank handling. It relabels Tma as the minimum design draught and disables
        /// ballast-draught, HSLC and multihull fields instead of hiding most of them.
        /// </summary>
        private void ApplySelectionForCsrTank(ApplicableRules applicableRules)
        {
            Td.Disable();
            Tfe.Disable();
            Tff.Disable();
            Displacement.Disable();
            LifeTime.Hide();
            GmDefault.Hide();

            Tma.SetLabel(MinimumDesignDraughtString);
            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);
            Tmf.Disable();
            // With IsCsrTank set, only FreeboardA is left as reset among the freeboard-type
            // controls, so A is the only type the user can choose.
            if (applicableRules.IsCsrTank)
            {
                FreeboardB.Disable();
                FreeboardB60.Disable();
                FreeboardB100.Disable();
            }

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            ZBulkheadDeck.Hide();
            Thba.Disable();
            ThbaSymbol.Disable();
            Thbf.Disable();
            Tnbf.Disable();
            FigureDimensionsHSLC.Disable();
            DeadriseAngle.Disable();
            DesignAcceleration.Disable();
            DisplacementHSLC.Disable();
            Displacement.Disable();
            BreadthAtWaterline.Disable();
            BreadthAtWaterline2.Disable();
            BUW.Disable();
            LCG.Disable();
            Cw.Disable();
            CbHSLC.Disable();
            Bsaft.Disable();
            Bsmid.Disable();
            Bsfwd.Disable();
            Ew.Disable();
            Btn.Disable();
            ZWet.Disable();
            Fy.Disable();
            Bdist.Disable();
            ZNeutral.Disable();
            RollDampingFactor.Disable();
        }

        /// <summary>
        /// CSR_H handling. It hides the HSLC, yacht and multihull fields and the forward draughts,
        /// disables deck and area inputs, and leaves Thba enabled only for ships with a
        /// bulk-carrier notation.
        /// </summary>
        private void ApplySelectionForCsrH(ApplicableRules applicableRules)
        {
            Tmf.Hide();
            Thbf.Hide();
            Tnba.Hide();
            Tnbf.Hide();
            RollDampingFactor.Hide();

            LifeTime.Hide();
            GmDefault.Hide();
            FigureDimensionsHSLC.Hide();
            DeadriseAngle.Hide();
            DesignAcceleration.Hide();
            DisplacementHSLC.Hide();
            DisplacementSymbol.Hide();
            BreadthAtWaterline.Hide();
            BreadthAtWaterlineSymbol.Hide();
            BreadthAtWaterline2.Hide();
            BUW.Hide();
            LCG.Hide();
            Cw.Hide();
            CbHSLC.Hide();
            Bsaft.Hide();
            Bsmid.Hide();
            Bsfwd.Hide();
            Ew.Hide();
            Btn.Hide();
            ZWet.Hide();
            Bdist.Hide();
            ZNeutral.Hide();
            Fy.Hide();
            Alat.Hide();

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            Td.Disable();
            NoOfDecks.Disable();
            GT3ContDecks.Disable();
            HasLargeFlare.Disable();
            ProjectedArea.Disable();
            AreaOfWaterplane.Disable();
            // AreaOfWaterplaneContainer stays enabled only when IsCsrHIACS2050 is set.
            if (!applicableRules.IsCsrHIACS2050)
            {
                AreaOfWaterplaneContainer.Disable();
            }
            
            VertDistBLtoDL.Disable();
            SpeedFactor.Disable();

            Displacement.Disable();

            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);

            // Displacement is already disabled above, so this block only decides Thba and
            // ThbaSymbol.
            if (!applicableRules.BulkCarrier.IsSet())
            {
                Thba.Disable();
                ThbaSymbol.Disable();
                Displacement.Disable();
            }

            ZBulkheadDeck.Hide();
        }


        /// <summary>
        /// Shared handling for GALRETO, OBBEBEX_RUNAV and OBBEBEX_RUYACHT. Later blocks overwrite
        /// earlier ones. For example, Thba is decided by the bulk-carrier block and then decided
        /// again by the dry-cargo block, so the dry-cargo result is the one that counts. The yacht
        /// and naval block at the end overrides most of what comes before it.
        /// </summary>
        private void ApplySelectionForRv5(ApplicableRules applicableRules)
        {
            // Fields that no RV5-family ruleset uses are hidden up front. Lbp is enabled
            // explicitly even though it is fresh from the reset.
            Tmf.Hide();
            Thbf.Hide();
            Tnbf.Hide();
            RollDampingFactor.Hide();
            Lbp.Enable();
            FigureDimensionsHSLC.Hide();
            DeadriseAngle.Hide();
            DesignAcceleration.Hide();

            // Decides which yacht fields survive. For RUNAV the block is skipped. For a RUYACHT
            // motor yacht nothing here is hidden. For a RUYACHT sailing yacht only
            // DisplacementHSLC, DisplacementSymbol and LifeTime are hidden. Under GALRETO all
            // seven fields are hidden.
            if (!applicableRules.IsObbeBexRUNAV)
            {
                if (!applicableRules.IsObbeBexRUYACHT || !applicableRules.IsMotorYacht)
                {
                    DisplacementHSLC.Hide();
                    DisplacementSymbol.Hide();
                    if (!applicableRules.IsObbeBexRUYACHT || !applicableRules.IsSailingYacht)
                    {
                        BreadthAtWaterline.Hide();
                        BreadthAtWaterlineSymbol.Hide();
                        GmDefault.Hide();
                    }
                    
                    LifeTime.Hide();
                }
            }

            // CbHSLC survives only for RUNAV and RUYACHT, and the yacht and naval branch below
            // then enables it.
            if (!applicableRules.IsObbeBexRUNAV && !applicableRules.IsObbeBexRUYACHT)
            {
                CbHSLC.Hide();
            }

            BreadthAtWaterline2.Hide();
            BUW.Hide();
            LCG.Hide();
            Cw.Hide();
            Bsaft.Hide();
            Bsmid.Hide();
            Bsfwd.Hide();
            Ew.Hide();
            Btn.Hide();
            ZWet.Hide();
            Fy.Hide();
            Bdist.Hide();
            ZNeutral.Hide();
            Alat.Hide();

            // Td and Displacement stay enabled here only for container carriers. The dry-cargo
            // block below disables Displacement in both of its branches.
            if (!applicableRules.IsContainerCarrier)
            {
                Td.Disable();
                Displacement.Disable();
            }

            // The gamma fields stay only for ships with a container notation, with or without
            // S11A. For those ships HasLargeFlare is disabled instead. AreaOfWaterplaneContainer
            // is disabled for non-container ships unless IsMelvenixRv5IACS2050 is set.
            if (!applicableRules.IsContainerWithS11A && !applicableRules.IsContainerWithoutS11A)
            {
                GammaWH_V.Hide();
                GammaWH_Alpha.Hide();
                UseGammaDU.Hide();
                GammaDU.Hide();

                if (!applicableRules.IsMelvenixRv5IACS2050)
                {
                    AreaOfWaterplaneContainer.Disable();
                }

            }
            else
            {
                HasLargeFlare.Disable();
            }

            // The bulkhead deck height stays enabled only for passenger ships. The yacht and naval
            // branch below hides it anyway.
            if (!applicableRules.IsPassenger)
            {
                ZBulkheadDeck.Disable();
            }

            // This Thba decision is always overwritten by the dry-cargo block that follows. For
            // example, bulk carrier set and dry cargo not set ends with Thba disabled.
            if (!applicableRules.BulkCarrier.IsSet())
            {
                Thba.Disable();
                ThbaSymbol.Disable();
            }
            else if (applicableRules.BulkCarrier.IsSet())
            {
                Thba.Enable();
                ThbaSymbol.Enable();
            }

            // Dry cargo set leaves Thba and ThbaSymbol enabled, otherwise disabled. Displacement
            // is disabled either way.
            if (!applicableRules.DryCargo.IsSet())
            {
                Thba.Disable();
                ThbaSymbol.Disable();
                Displacement.Disable();
            }
            else if (applicableRules.DryCargo.IsSet())
            {
                Thba.Enable();
                ThbaSymbol.Enable();
                Displacement.Disable();
            }

            // Yacht and naval branch, reached under GALRETO when IsYacht or IsNavals is set, and
            // always for RUNAV and RUYACHT. It re-enables the yacht fields, swaps Cb for CbHSLC,
            // and disables the merchant-ship draught, freeboard and area inputs.
            if(applicableRules.IsYacht || applicableRules.IsNavals || applicableRules.IsObbeBexRUNAV || applicableRules.IsObbeBexRUYACHT)
            {
                BreadthAtWaterline.Enable();
                LifeTime.Enable();
                GmDefault.Enable();
                Cb.Hide();
                CbHSLC.Enable();
                Displacement.Hide();
                B.Disable();
                DWFreeboard.Disable();
                Tfe.Disable();
                Tff.Disable();
                Tma.Disable();
                TmaSymbol.Disable();
                Tmf.Disable();
                NoOfDecks.Disable();
                GT3ContDecks.Disable();
                ZBulkheadDeck.Hide();
                ProjectedArea.Disable();
                AreaOfWaterplane.Disable();
                VertDistBLtoDL.Disable();
                AreaOfWaterplaneContainer.Disable();
                DWFreeboard.Disable();
                FreeboardA.Disable();
                FreeboardB.Disable();
                FreeboardB60.Disable();
                FreeboardB100.Disable();
                FreeboardDimensions.Disable();
                HasLargeDeckOpenings.Disable();
                DistanceAPfwdERBhd.Disable();
                MaxStaticTorsionalMoment.Disable();
                NumberOfIslands.Disable();
                DisplacementHSLC.Disable();

                // Naval rules go further and hide the merchant-ship inputs that the lines above
                // only disabled.
                if (applicableRules.IsNavals || applicableRules.IsObbeBexRUNAV)
                {
                    B.Hide();
                    FreeboardDimensions.Hide();
                    Tfe.Hide();
                    Tff.Hide();
                    Tma.Hide();
                    TmaSymbol.Hide();
                    Tmf.Hide();
                    Td.Hide();
                    Thba.Hide();
                    ThbaSymbol.Hide();
                    HasLargeFlare.Hide();
                    ProjectedArea.Hide();
                    AreaOfWaterplane.Hide();
                    VertDistBLtoDL.Hide();
                    AreaOfWaterplaneContainer.Hide();
                    DWFreeboard.Hide();
                    FreeboardA.Hide();
                    FreeboardB.Hide();
                    FreeboardB60.Hide();
                    FreeboardB100.Hide();
                    HasLargeDeckOpenings.Hide();
                    DistanceAPfwdERBhd.Hide();
                    MaxStaticTorsionalMoment.Hide();
                }

                // Only RUYACHT yachts of motor or sailing type get the yacht labels and lose
                // FigureDimensions. Other RUYACHT ships keep the reset labels for these fields.
                if (applicableRules.IsObbeBexRUYACHT)
                {
                    if (applicableRules.IsMotorYacht || applicableRules.IsSailingYacht)
                    {
                        FigureDimensions.Hide();
                        RuleLengthSymbol.SetLabel(YachtRuleLengthSymbolString);
                        Depth.SetLabel(YachtDepthTextString);
                        BreadthAtWaterlineSymbol.SetLabel(YachtBreadthAtWaterlineSymbolString);
                        DisplacementHSLC.SetLabel(YachtDisplacementTextString);
                    }
                }
                // Applied to every ship in this branch, naval ones included, while the depth text
                // label stays as reset unless the yacht block above changed it.
                DepthSymbol.SetLabel(YachtDepthSymbolString);
                // Naval rules restore BUW and LCG, which were hidden earlier in this method. They
                // also set the naval breadth symbol, overriding the yacht symbol when both flags
                // apply.
                if (applicableRules.IsNavals || applicableRules.IsObbeBexRUNAV)
                {
                    RuleLengthSymbol.SetLabel(RuleLengthSymbolString);
                    BreadthAtWaterlineSymbol.SetLabel(NavalBreadthAtWaterlineSymbolString);
                    BUW.Show();
                    BUW.Enable();
                    LCG.Show();
                    LCG.Enable();
                }
                // Only RUYACHT sailing yachts get the canoe-body draught label and lose
                // ServiceSpeed. Every other ship in this branch, naval included, gets the plain
                // yacht draught label.
                if (applicableRules.IsObbeBexRUYACHT && applicableRules.IsSailingYacht)
                {
                    Tsc.SetLabel(SailingYachtTscTextString);
                    TscSymbol.SetLabel(SailingYachtTscSymbolString);
                    ServiceSpeed.Hide();
                }
                else
                {
                    Tsc.SetLabel(YachtTscTextString);
                    TscSymbol.SetLabel(YachtTscSymbolString);
                }
            }
            else
            {
                // This test is the negation of the branch condition, so it holds whenever the else
                // runs. The labels it sets equal the values ResetSpecificLabels already applied.
                if (!applicableRules.IsYacht && !applicableRules.IsNavals && !applicableRules.IsObbeBexRUNAV && !applicableRules.IsObbeBexRUYACHT)
                {
                    Depth.SetLabel(DepthTextString);
                    DepthSymbol.SetLabel(DepthSymbolString);

                    RuleLengthSymbol.SetLabel(RuleLengthSymbolString);
                    BreadthAtWaterlineSymbol.SetLabel(BreadthAtWaterlineSymbolString);
                    DisplacementHSLC.SetLabel(DisplacementTextString);
                    Tsc.SetLabel(TscTextString);
                    TscSymbol.SetLabel(TscSymbolString);
                }
            }
        }

        /// <summary>
        /// Handling for OBBEBEX_Offshore. HSLC, yacht and multihull fields are hidden. Thba is
        /// decided by the bulk-carrier notation and then again by the dry-cargo notation, and the
        /// dry-cargo result is the one that counts.
        /// </summary>
        private void ApplySelectionForObbeBexOffshore(ApplicableRules applicableRules)
        {
            Tmf.Hide();
            Thbf.Hide();
            Tnbf.Hide();
            RollDampingFactor.Hide();
            LifeTime.Hide();
            GmDefault.Hide();

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            ZBulkheadDeck.Hide();
            FigureDimensionsHSLC.Hide();
            DeadriseAngle.Hide();
            DesignAcceleration.Hide();
            DisplacementHSLC.Hide();
            DisplacementSymbol.Hide();
            BreadthAtWaterline.Hide();
            BreadthAtWaterlineSymbol.Hide();
            BreadthAtWaterline2.Hide();
            BUW.Hide();
            LCG.Hide();
            Cw.Hide();
            CbHSLC.Hide();
            Bsaft.Hide();
            Bsmid.Hide();
            Ew.Hide();
            Bsfwd.Hide();
            Btn.Hide();
            ZWet.Hide();
            Fy.Hide();
            Bdist.Hide();
            ZNeutral.Hide();
            Alat.Hide();
            Td.Disable();
            AreaOfWaterplaneContainer.Disable();
            Displacement.Disable();

            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);


            // As in ApplySelectionForRv5, this bulk-carrier decision is replaced by the dry-cargo
            // block. Thba ends up enabled exactly when a dry-cargo notation is set.
            if (!applicableRules.BulkCarrier.IsSet())
            {
                Thba.Disable();
                ThbaSymbol.Disable();
            }
            else if (applicableRules.BulkCarrier.IsSet())
            {
                Thba.Enable();
                ThbaSymbol.Enable();
            }

            if (!applicableRules.DryCargo.IsSet())
            {
                Thba.Disable();
                ThbaSymbol.Disable();
                // The return ends the method with Thba disabled. Otherwise the next block
                // re-enables it for dry cargo.
                return;
            }

            if (applicableRules.DryCargo.IsSet())
            {
                Thba.Enable();
                ThbaSymbol.Enable();
            }
        }


        /// <summary>
        /// Handling for OBBEBEX_HSLC. Merchant-ship and freeboard fields are hidden. Which multihull
        /// and SWATH fields stay visible depends on the hull type.
        /// </summary>
        private void ApplySelectionForObbeBexHSLC(ApplicableRules applicableRules)
        {
            // Hides all merchant-ship draught, freeboard, deck and area inputs. It keeps the HSLC
            // displacement and Cw, disabled, and leaves the multihull fields to the hull-type
            // checks at the end.
            Tmf.Hide();
            Thbf.Hide();
            Tnbf.Hide();
            RollDampingFactor.Hide();

            FigureDimensions.Hide();
            Lbp.Hide();

            BUW.Hide();
            LCG.Hide();
            AreaOfWaterplaneContainer.Hide();
            Tff.Hide();
            Td.Hide();
            Thba.Hide();
            ThbaSymbol.Hide();
            Tma.Hide();
            TmaSymbol.Hide();
            Tff.Hide();
            Cb.Hide();
            Displacement.Hide();
            ProjectedArea.Hide();
            AreaOfWaterplane.Hide();
            AreaOfWaterplaneContainer.Hide();
            DWFreeboard.Hide();
            NoOfDecks.Hide();
            GT3ContDecks.Hide();
            Bilgekeel.Hide();
            FreeboardA.Hide();
            FreeboardB.Hide();
            FreeboardB100.Hide();
            FreeboardB60.Hide();
            FreeboardDimensions.Hide();
            HasLargeDeckOpenings.Hide();
            DistanceAPfwdERBhd.Hide();
            MaxStaticTorsionalMoment.Hide();
            NumberOfIslands.Hide();
            HasLargeFlare.Hide();
            VertDistBLtoDL.Hide();
            LifeTime.Hide();
            GmDefault.Hide();

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            DisplacementHSLC.Disable();
            Cw.Disable();

            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);

            // Monohulls lose the multihull group. Catamaran-type and SWATH hulls keep it as reset.
            if (applicableRules.HSLCHullType == HSLCHullTypeEnum.Monohull)
            {
                Btn.Hide();
                ZWet.Hide();
                Fy.Hide();
                Bdist.Hide();
                ZNeutral.Hide();
            }

            // Alat is kept only for SWATH hulls.
            if (applicableRules.HSLCHullType != HSLCHullTypeEnum.SWATH)
            {
                Alat.Hide();
            }
        }

        /// <summary>
        /// Performs the same sequence as ApplySelectionForObbeBexHSLC, with two differences: it
        /// also hides Tnba, and it leaves BUW and LCG as reset instead of hiding them.
        /// </summary>
        private void ApplySelectionForObbeBexRUNAV(ApplicableRules applicableRules)
        {
            Tmf.Hide();
            Thbf.Hide();
            Tnba.Hide();
            Tnbf.Hide();
            RollDampingFactor.Hide();

            FigureDimensions.Hide();
            Lbp.Hide();
            AreaOfWaterplaneContainer.Hide();
            Tff.Hide();
            Td.Hide();
            Thba.Hide();
            ThbaSymbol.Hide();
            Tma.Hide();
            TmaSymbol.Hide();
            Tff.Hide();
            Cb.Hide();
            Displacement.Hide();
            ProjectedArea.Hide();
            AreaOfWaterplane.Hide();
            AreaOfWaterplaneContainer.Hide();
            DWFreeboard.Hide();
            NoOfDecks.Hide();
            GT3ContDecks.Hide();
            Bilgekeel.Hide();
            FreeboardA.Hide();
            FreeboardB.Hide();
            FreeboardB100.Hide();
            FreeboardB60.Hide();
            FreeboardDimensions.Hide();
            HasLargeDeckOpenings.Hide();
            DistanceAPfwdERBhd.Hide();
            MaxStaticTorsionalMoment.Hide();
            NumberOfIslands.Hide();
            HasLargeFlare.Hide();
            VertDistBLtoDL.Hide();
            LifeTime.Hide();
            GmDefault.Hide();

            GammaWH_V.Hide();
            GammaWH_Alpha.Hide();
            UseGammaDU.Hide();
            GammaDU.Hide();

            DisplacementHSLC.Disable();
            Cw.Disable();

            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);

            if (applicableRules.HSLCHullType == HSLCHullTypeEnum.Monohull)
            {
                Btn.Hide();
                ZWet.Hide();
                Fy.Hide();
                Bdist.Hide();
                ZNeutral.Hide();
            }

            if (applicableRules.HSLCHullType != HSLCHullTypeEnum.SWATH)
            {
                Alat.Hide();
            }
        }


        /// <summary>
        /// Reset all control states to defaults (Visiblity.Visible, bool.IsEnabled = True)
        /// </summary>
        private void ResetControlStates()
        {
            // Enumerates the public properties of the runtime type, which covers every state
            // property above, the symbol states included.
            foreach (var propertyInfo in GetType().GetProperties())
            {
                // Matches by interface name only, so any public property whose type implements an
                // interface with that simple name is reset.
                if (propertyInfo.PropertyType.GetInterface(typeof(IControlState).Name) != null)
                {
                    // Calls the property's setter with a new instance, which raises its change
                    // notification. Activator.CreateInstance needs a public parameterless
                    // constructor on the state type and throws if there is none.
                    propertyInfo.SetValue(this, Activator.CreateInstance(propertyInfo.PropertyType));
                }
            }
        }

        /// <summary>
        /// Sets the default texts for every label that some handler may change. This keeps a label
        /// from one ruleset from carrying over to the next, even though the reset already made new
        /// instances.
        /// </summary>
        private void ResetSpecificLabels()
        {
            Tma.SetLabel(MinimumNormalBallastDraughtText);
            Thba.SetLabel(HeavyBallastDraughtString);
            DisplacementHSLC.SetLabel(DisplacementTextString);
            Depth.SetLabel(DepthTextString);
            DepthSymbol.SetLabel(DepthSymbolString);
            Tsc.SetLabel(TscTextString);
            TscSymbol.SetLabel(TscSymbolString);
            RuleLengthSymbol.SetLabel(RuleLengthSymbolString);
            BreadthAtWaterlineSymbol.SetLabel(BreadthAtWaterlineSymbolString);
        }

    }
}
