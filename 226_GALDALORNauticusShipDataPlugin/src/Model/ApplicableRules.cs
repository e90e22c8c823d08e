/*
 * Keeps a ship's rule category, rule edition and class notations as properties, many of them
 * marked for scripting. Each property is backed by a column of the class-notation, principal-data
 * or ship-data row of a CsisShipData set. Assigning CsisShipData caches those three rows and loads
 * every column in a fixed order through the public setters, turning nulls into defaults; each
 * setter writes its normalised value back to the row, and the ship-type and notation setters also
 * recompute a large family of derived Is... flags. Rule-category switches run CheckShipType and
 * OnRuleCategoryChange, which passes the category on to the workspace, the vessel profile graphic,
 * the materials, registered browser nodes and static FrameTable flags. Edition changes raise
 * RuleSetChanged and publish a UI update, the offshore and standby notation setters merge two
 * choices into one stored additional-notation code, and CsisShipData must be assigned before any
 * setter that writes to a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
	/// <summary>
	/// Most public setters follow one pattern: write the value into a column of a cached row, then
	/// pass it to SetValue. The row write does not depend on whether the value changed, so a setter
	/// that receives the current value still rewrites its column. Derived Is... flags that have no
	/// column go only through SetValue, with an explicit property name.
	/// </summary>
	[ScriptingVisibleClass]
	public class ApplicableRules : WorkspaceObject, IApplicableRules
	{
		private AdditionalNotation _additionalNotation;
		private GasFuelTankType _gasFuelTankType;
		private double _ageAtConversion;
		private string _ballastHolds;
		private BulkClassNotation _bulkCarrier;
		private bool _conversion;
		private CsisShipData _csisShipData;
		private double _distanceAPfwdErBhd;
		private DryCargoNotation _dryCargo;
		private DryCargoStrengthNotation _dryCargoStrength;
		private EnhancedStrengthType _enhancedStrength;
		private string _frameNoOfAftTbhd;
		private string _frameNoOfFwdTbhd;
		private double _grab;
		private GrabLoadingIBxType _grab2007;
		private bool _useBetaRuleValue;
		/// <summary>
		/// Rule values for the four bottom beta factors, written by UpdateBetaRuleVales while
		/// UseBetaRuleValue is on. The two _OC constants replace the inner-bottom values when
		/// AdditionalNotation is OC_H or OC_M. The outer-bottom values have no OC variant.
		/// </summary>
		private const double _ruleValueBeta_ACI_InnerBottom = 0.8;
		private const double _ruleValueBeta_ACI_OuterBottom = 0.8;
		private const double _ruleValueBeta_ACII_InnerBottom = 0.9;
		private const double _ruleValueBeta_ACII_OuterBottom = 0.9;
		private const double _ruleValueBeta_ACI_InnerBottom_OC = 0.85;
		private const double _ruleValueBeta_ACII_InnerBottom_OC = 0.95;
		/// <summary>
		/// Lower bound for UserDefinedMaxHS. The setter raises smaller inputs to it and logs a
		/// warning. It is also the value used when service code HS is chosen while the stored
		/// height is null or smaller.
		/// </summary>
		public const double MinUserDefinedMaxHS = 0.001;
		/// <summary>
		/// Current bottom beta factors. The load reads them from the row, with null as 0, and
		/// UpdateBetaRuleVales overwrites them whenever the rule values are in use.
		/// </summary>
		private double _beta_ACI_InnerBottom;
		private double _beta_ACI_OuterBottom;
		private double _beta_ACII_InnerBottom;
		private double _beta_ACII_OuterBottom;
		private bool _hasEmptyHolds;
		private bool _isLongCentreCargoHold;
		private bool _hasLargeDeckOpenings;
		private double _heavyLiquid;
		private string _holds;
		private HslcType _hslc;
		private bool _ibPlus;
		private IceType _ice;
		private bool _isBarge;
		private bool _isContainerCarrier;
		private bool _isEsp;
		private bool _isSBC;
		private bool _isSPM;
		private bool _isNAABSA;
        private double _pNAABSA;
		private bool _isLFL;
		private bool _isSpecialOperationsApplicable;
		private bool _useDirectCalculatedWaveLoads;
		private bool _isHeavyLiquid;
		private bool _isLargeShip;
		private bool _isMaxCargoDensity;
		private bool _isOffshoreShip;
		private bool _isOreCarrier;
		private bool _isRescueActive;
		private bool _isSlenderShip;
		private bool _isSmallShip;
		private bool _isSupply;
		private bool _isHMONG;
        private bool _isWIV;
		private bool _isGammaDU;
        private double _gammaWH_V;
        private double _gammaWH_Alpha;
        private double _gammaDU;
        private double _massOf20FtContainer;
		private double _maxCargoDensity;
		private int _maxNumberOf20FtContainers;
		private double _maxStaticTorsionalMoment;
		private MaxStaticTorsionalMomentInputType _maxStaticTorsionalMomentInput;
		private bool _noMp;
		private bool _pwdk;
		private int _rescueZoneFrom;
		private int _rescueZoneTo;
		private RuleCategory _ruleCategory;
		/// <summary>
		/// Rule edition as last stored through RuleVersion. The load sets it to -1 just before it
		/// assigns RuleVersion, so that the setter's change test is not skipped because of a value
		/// left over from an earlier load.
		/// </summary>
		private int _ruleVersion;
		private RestrictedServiceType _serviceCode;
		private double _userDefinedMaxHS;
		private ShipTypeRv5 _shipTypeRv5;
		private bool _shipUnit1A1;
		private bool _steelCoilArrBetweenFloors;
		private double _steelCoilBreadthOfDunnage;
		private double _steelCoilDiameter;
		private int _steelCoilKeyLoc;
		private double _steelCoilLength;
		private double _steelCoilLlpDistOuterDunnages;
		private bool _steelCoilLoadActive;
		private double _steelCoilMass;
		private int _steelCoilNumDunnages;
		private double _steelCoilNumTiers;
		private TankerType _tanker;
		/// <summary>
		/// Offshore ship type, unit type and area are kept as raw ints. Null columns load as 0, and
		/// nothing checks the range of any of the three.
		/// </summary>
		private int _shipTypeObbeBexOffshore;
		private int _obbeBexOffshoreUnitType;
		private int _obbeBexOffshoreAreaOfOperation;

		//HSLC
		private NotationHSLC _notationHSLC;
		private NotationRUNAV _notationRUNAV;
		private NotationRUYACHT _notationRUYACHT;
		private HSLCHullTypeEnum _hSLCHullType;
		private HSLCShipTypeEnum _hSLCShipType;

		private HSLCRestrictedServiceType _hSLCServiceCode;

		private RUNAVRestrictedServiceType _rUNAVServiceCode;
		private RUYACHTRestrictedServiceType _rUYACHTServiceCode;
	    /// <summary>
	    /// Rows taken from CsisShipData when it is assigned. Every setter that keeps a value writes
	    /// to one of these, so they must be in place before such a setter runs; the parameterless
	    /// constructor leaves them null.
	    /// </summary>
	    private CVesselClassNotationsAttr _vesselClassNotationsAttr;
		private CVesselPrincipleDataAttr _vesselPrincipleDataAttr;
		private CVesselShipDataAttr _vesselShipDataAttr;
		private CorrosionAdditionType _corrosionAdditionType;
		private ShipOperationType _shipOperationType;
		private double _fVibLoaded;
		private double _fVibBallast;
		private double _fBeta;
		private double _fShear;
		private bool _isHGGross;
		private double _hGGrossPercentage;
		private double _newAllowableShearStress;
		private bool _useNewTscForShearForceCorrection;
        private bool _isBCLIQ;
        /// <summary>
        /// Starts at Cat2 until a load replaces it. The load itself turns a null category column
        /// into the enum value with code 2.
        /// </summary>
        private BcliqCategory _bcliqCategory = BcliqCategory.Cat2;
        private bool _isCombinationCarrier;
		/// <summary>
		/// Most of the flags from here to _isSpecialVessels mirror the ship type, the HSLC notation
		/// or the RU-YACHT notation. They have no column of their own and are recomputed by the
		/// load, by CheckShipType and by the CheckNotation... methods.
		/// </summary>
		private bool _isNoNotation;
		private bool _isDryCargo;
		private bool _isOilForProducts;
		private bool _isOilForTanker;
		private bool _isOil;
		private bool _isStandby;
		private bool _isOsv;
		private bool _isOsvStandby;
		private bool _isRoRos;
		private bool _isRoRo;
		private bool _isCarCarrier;
		private bool _isPassenger;
		private bool _isFerry;
		private bool _isPassengerOrFerry;
		private bool _isLC;
		private bool _isHSLC;
		private bool _isPassengerOrFerryCraft;
		private bool _isPassengerCraft;
		private bool _isFerryCraft;
		private bool _isCargoCraft;
		private bool _isPatrolCraft;
		private bool _isPatrolM;
		private bool _isPatrolS;
		private bool _isService;
		private bool _isCrew;
		private bool _isChemicals;
		private bool _isTankerForc;
		private bool _isTankerForChemicals;
		private bool _isLiquefieds;
		private bool _isCompressed;
		private bool _isTankerForC;
		private bool _isTankerForLiquefiedGas;
		private bool _isNonselfPropelled;
		private bool _isPontoon;
		private bool _isSternTrawler;
		private bool _isFishingVessel;
		private bool _isFishingVessels;
		private bool _isYacht;
		private bool _isMotorYacht;
		private bool _isSailingYacht;
		private bool _isYachts;
		private bool _isNaval;
		private bool _isNavalSupport;
		private bool _isLandingCraft;
		private bool _isNavals;
		private bool _isCraneVessel;
		private bool _isCableLayingVessel;
		private bool _isPipeLayingVessel;
		private bool _isSemiSubHeavyTransportVessel;
		private bool _isDivingSupportVessel;
		private bool _isSeismicVessel;
		private bool _isWellStimulationVessel;
		private bool _isFireFighter;
		private bool _isIceBreaker;
		private bool _isTug;
		private bool _isDredger;
		private bool _isPusher;
		private bool _isSpecialVessels;
		private bool _isIGCLoadsAllowed;

		/// <summary>
		/// Raised by the RuleVersion setter, before the UI message is published, whenever a
		/// positive edition differs from the stored one.
		/// </summary>
		public event EventHandler RuleSetChanged;
	    /// <summary>
	    /// Leaves all three cached rows null. CsisShipData has to be assigned before any setter
	    /// that writes to a row is used.
	    /// </summary>
	    public ApplicableRules()
		{
		}

		/// <summary>
		/// Goes through the CsisShipData setter, so constructing with data runs the full load,
		/// OnRuleCategoryChange included.
		/// </summary>
		public ApplicableRules(CsisShipData csisShipData)
		{
			this.CsisShipData = csisShipData;
		}

		/// <summary>
		/// Stored in the mIsSteelFendersFitted column. The load reads it back from that column and,
		/// when the column is null, derives it from the rescue zone bounds.
		/// </summary>
		public bool IsRescueActive
		{
			get { return _isRescueActive; }
			set
			{
				_vesselClassNotationsAttr.mIsSteelFendersFitted = value;
				SetValue(ref _isRescueActive, value);
			}
		}

		/// <summary>
		/// Zone bounds are plain ints, copied to the row with no check of their order. When the
		/// load derives IsRescueActive, it treats bounds of 0 and 0 as no zone.
		/// </summary>
		public int RescueZoneFrom
		{
			get { return _rescueZoneFrom; }
			set
			{
				_vesselClassNotationsAttr.mRescueZoneFrom = value;
				SetValue(ref _rescueZoneFrom, value);
			}
		}

		public int RescueZoneTo
		{
			get { return _rescueZoneTo; }
			set
			{
				_vesselClassNotationsAttr.mRescueZoneTo = value;
				SetValue(ref _rescueZoneTo, value);
			}
		}

		/// <summary>
		/// Assigning this property loads everything from the given data set, and the order of the
		/// steps matters. RuleCategory is set before ShipTypeRv5 because CheckShipType reads
		/// mRuleCategory from the row. Flags derived from several columns are computed after the
		/// properties they read.
		/// </summary>
		public CsisShipData CsisShipData
		{
			get { return _csisShipData; }
			set
			{
				// The value must not be null, since all three rows are read from it straight away.
				_csisShipData = value;
				_vesselClassNotationsAttr = _csisShipData.CVesselClassNotationsAttr;
				_vesselPrincipleDataAttr = _csisShipData.CVesselPrincipleDataAttr;
				_vesselShipDataAttr = _csisShipData.CVesselShipDataAttr;

				// Initialize stuff...
				if (_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.CSR_H &&
					_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.GALRETO &&
					_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_Offshore &&
					_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_HSLC &&
					_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_RUNAV &&
					_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_RUYACHT)
				{
					// Any stored category outside the six handled ones, including CSR_Tank,
					// CSR_Bulk and DNVmax, is replaced by GALRETO with edition 201601. The setters
					// write both values back to the rows.
					RuleCategory = RuleCategory.GALRETO;
					RuleVersion = 201601;
				}
				else
				{
					// Here the stored category is one of the six handled ones, so it is kept as it
					// is.
					RuleCategory = (RuleCategory)_vesselClassNotationsAttr.mRuleCategory;
					// Makes the RuleVersion setter's change test pass. Example: on a reload where
					// the row and the field both already hold the edition, the setter would
					// otherwise do nothing, and RuleSetChanged would not fire for the new data.
					_ruleVersion = -1;
					// VerifyValidRuleEdition keeps an edition that appears in the category's list
					// and otherwise moves it to the first or the last entry of that list.
					RuleVersion = VerifyValidRuleEdition(RuleCategory, _vesselPrincipleDataAttr.mRuleEdition);
				}
				// For boolean columns a null reads as false. Each setter writes its value back, so
				// after a load these columns are no longer null.
				IbPlus = (!_vesselClassNotationsAttr.IsmRuleRegisterNotIBPLUSNull() && _vesselClassNotationsAttr.mRuleRegisterNotIBPLUS);
				Conversion = (!_vesselShipDataAttr.IsmConversionNull() && _vesselShipDataAttr.mConversion);
				// This value lasts only until the ship type is applied. CheckShipType and the
				// later assignment both recompute IsOffshoreShip from ShipTypeRv5 and write it to
				// mOffshoreShip.
				IsOffshoreShip = !_csisShipData.CVesselClassNotationsAttr.IsmOffshoreShipNull() && _csisShipData.CVesselClassNotationsAttr.mOffshoreShip;
				// An mRuleClassCode of 1 gives a small ship and 2 a large one; any other code, or
				// null, makes both false. Setting either flag to false writes nothing, so the
				// stored code is left as it was.
				IsSmallShip = !_csisShipData.CVesselPrincipleDataAttr.IsmRuleClassCodeNull() && _csisShipData.CVesselPrincipleDataAttr.mRuleClassCode == 1;
				IsLargeShip = !_csisShipData.CVesselPrincipleDataAttr.IsmRuleClassCodeNull() && _csisShipData.CVesselPrincipleDataAttr.mRuleClassCode == 2;
				// Enum columns load null as code 0 and cast any other integer without checking
				// that it names a member.
				Tanker = (TankerType)(_vesselClassNotationsAttr.IsmTankerNull() ? 0 : _vesselClassNotationsAttr.mTanker);
				IsOreCarrier = (!_vesselClassNotationsAttr.IsmOreNull() && _vesselClassNotationsAttr.mOre);
				IsSupply = (!_vesselClassNotationsAttr.IsmSupplyNull() && _vesselClassNotationsAttr.mSupply);
				Hslc = (HslcType)(_vesselClassNotationsAttr.IsmHSLCNull() ? 0 : _vesselClassNotationsAttr.mHSLC);
				IsEsp = (!_vesselClassNotationsAttr.IsmEnhServiceProgramNull() && _vesselClassNotationsAttr.mEnhServiceProgram);
				IsSpecialOperationsApplicable = (!_vesselClassNotationsAttr.IsmSpecialOperationsApplicableNull() && _vesselClassNotationsAttr.mSpecialOperationsApplicable);
				UseDirectCalculatedWaveLoads = (!_vesselClassNotationsAttr.IsmDirectCalculatedLoadsNull() && _vesselClassNotationsAttr.mDirectCalculatedLoads);
				Pwdk = (!_vesselClassNotationsAttr.IsmRuleRegisterNotPWDKNull() && _vesselClassNotationsAttr.mRuleRegisterNotPWDK);
				// The ServiceCode setter runs before UserDefinedMaxHS is loaded. For HS it may
				// already raise a null or too small stored height to MinUserDefinedMaxHS.
				ServiceCode = (RestrictedServiceType)(_vesselClassNotationsAttr.IsmServiceCodeNull() ? 0 : _vesselClassNotationsAttr.mServiceCode);
				// The maximum wave height is loaded only with service code HS. With any other code
				// the field keeps whatever it held before, and its column is not written.
				if (IsUserDefinedMaxHS)
				{
					// A null column becomes the minimum directly. A stored value below the minimum
					// is raised by the setter, which also logs a warning.
					UserDefinedMaxHS = _vesselClassNotationsAttr.IsmUserDefinedMaxHsNull() ? MinUserDefinedMaxHS : _vesselClassNotationsAttr.mUserDefinedMaxHs;
				}
				Ice = (IceType)(_vesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _vesselClassNotationsAttr.mIceCode);
				EnhancedStrength = (EnhancedStrengthType)(_vesselClassNotationsAttr.IsmESNull() ? 0 : _vesselClassNotationsAttr.mES);
				IsHeavyLiquid = (!_vesselClassNotationsAttr.IsmRuleRegisterNotHLNull() && _vesselClassNotationsAttr.mRuleRegisterNotHL);
				HeavyLiquid = _vesselClassNotationsAttr.IsmRuleRegisterNotRONull() ? 0 : _vesselClassNotationsAttr.mRuleRegisterNotRO;
				// The Grab setter already adjusts Grab2007 from the stored loading type. The block
				// below assigns Grab2007 again, so the load keeps the result of that block.
				Grab = _vesselClassNotationsAttr.IsmGrabWeightNull() ? 0 : _vesselClassNotationsAttr.mGrabWeight;
		        // With a grab weight under GALRETO, a missing or zero loading type becomes Ib3. In
		        // every other case the stored value is copied as it is.
		        if (Grab > 0 && RuleCategory == RuleCategory.GALRETO)
		        {
		            if (_vesselClassNotationsAttr.IsmGrabLoadingIBxNull() || _vesselClassNotationsAttr.mGrabLoadingIBx == 0)
		            {
		                Grab2007 = GrabLoadingIBxType.Ib3;
		            }
		            else
		            {
		                Grab2007 = (GrabLoadingIBxType) _vesselClassNotationsAttr.mGrabLoadingIBx;
		            }
		        }
		        else
		        {
		            // This reads mGrabLoadingIBx after the Grab setter may have rewritten it.
		            // Example: with grab 0 and a stored type other than Undefined, that setter
		            // first writes Undefined, and Undefined is what is read back here.
		            Grab2007 = (GrabLoadingIBxType) _vesselClassNotationsAttr.mGrabLoadingIBx;
		        }
		        // Beta factors load with null as 0. When UseBetaRuleValue turns out to be true,
		        // they are overwritten at once.
		        Beta_ACI_InnerBottom = _vesselClassNotationsAttr.IsmBeta_ACI_InnerBottomNull() ? 0 : _vesselClassNotationsAttr.mBeta_ACI_InnerBottom;
				Beta_ACI_OuterBottom = _vesselClassNotationsAttr.IsmBeta_ACI_OuterBottomNull() ? 0 : _vesselClassNotationsAttr.mBeta_ACI_OuterBottom;
				Beta_ACII_InnerBottom = _vesselClassNotationsAttr.IsmBeta_ACII_InnerBottomNull() ? 0 : _vesselClassNotationsAttr.mBeta_ACII_InnerBottom;
				Beta_ACII_OuterBottom = _vesselClassNotationsAttr.IsmBeta_ACII_OuterBottomNull() ? 0 : _vesselClassNotationsAttr.mBeta_ACII_OuterBottom;
				// Unlike the other boolean columns, a null here means true. AdditionalNotation has
				// not been loaded yet, so UpdateBetaRuleVales picks the inner-bottom values from
				// the earlier AdditionalNotation, and the AdditionalNotation setter below may pick
				// them again.
				UseBetaRuleValue = _vesselClassNotationsAttr.IsmUseBetaRuleValueNull() || _vesselClassNotationsAttr.mUseBetaRuleValue;

				IsIGCLoadsAllowed = !_vesselClassNotationsAttr.IsmAllowIGCLoadsNull() && _vesselClassNotationsAttr.mAllowIGCLoads;

				// Replaced further down by the value derived from ShipTypeRv5, which is also
				// written to mContainer. CheckShipType sets it the same way when ShipTypeRv5 is
				// assigned.
				IsContainerCarrier = (!_vesselClassNotationsAttr.IsmContainerNull() && _vesselClassNotationsAttr.mContainer);
				// ShipUnit1A1, assigned just below, reads mOffshoreShip after the IsOffshoreShip
				// assignment above has rewritten it but before the ship type does, so it is the
				// negation of the stored offshore flag. It has no column and is not recomputed
				// later.
				IsSlenderShip = (!_vesselClassNotationsAttr.IsmCBLessThan07Null() && _vesselClassNotationsAttr.mCBLessThan07);

				// Additional notations (from rule register)
				ShipUnit1A1 = (_csisShipData.CVesselClassNotationsAttr.IsmOffshoreShipNull()
												 || !_csisShipData.CVesselClassNotationsAttr.mOffshoreShip);
				BulkCarrier = (BulkClassNotation)(_vesselClassNotationsAttr.IsmBulkCarrierNull() ? 0 : _vesselClassNotationsAttr.mBulkCarrier);
				// The ShipTypeRv5 setter runs CheckShipType, which rewrites mShipTypeNotation and
				// DryCargo. Outside RUNAV and RUYACHT it stores Undefined, and logs a warning, for
				// Naval, NavalSupport, LandingCraft and Yacht.
				ShipTypeRv5 = (ShipTypeRv5)(_vesselClassNotationsAttr.IsmShipTypeNotationNull() ? 0 : _vesselClassNotationsAttr.mShipTypeNotation);
				// The AdditionalNotation setter also sets DryCargoStrength for codes up to 12.
				// When UseBetaRuleValue is true, it resets the bottom betas for the new notation
				// as well.
				AdditionalNotation = (AdditionalNotation)(_vesselClassNotationsAttr.IsmAdditionalNotationNull() ? 0 : _vesselClassNotationsAttr.mAdditionalNotation);
				// A null gas fuel tank type becomes NotDefined rather than code 0.
				TankTypeForGasFuelTanks = (GasFuelTankType)(_vesselClassNotationsAttr.IsmGasFuelTankTypeNull() ? (int) GasFuelTankType.NotDefined : _vesselClassNotationsAttr.mGasFuelTankType);

                //ObbeBexOffshore
			    ShipTypeObbeBexOffshore = _vesselClassNotationsAttr.IsmObbeBexOffshoreShipTypeNull() ? (int) 0: _vesselClassNotationsAttr.mObbeBexOffshoreShipType;
                ObbeBexOffshoreUnitType = _vesselClassNotationsAttr.IsmObbeBexOffshoreUnitTypeNull() ? (int) 0: _vesselClassNotationsAttr.mObbeBexOffshoreUnitType;
                ObbeBexOffshoreAreaOfOperation = _vesselClassNotationsAttr.IsmObbeBexOffshoreAreaNull() ? (int) 0 : _vesselClassNotationsAttr.mObbeBexOffshoreArea;

				//HSLC, RUNAV and RUYACHT
			    AgeAtConversion = _vesselShipDataAttr.IsmAgeAtConversionNull() ? 0 : _vesselShipDataAttr.mAgeAtConversion;
				// Null HSLC, RU-NAV and RU-YACHT service codes load as code 10, and a null HSLC
				// ship type as code 1. The other HSLC values use 0.
				HSLCServiceCode = (HSLCRestrictedServiceType)(_vesselClassNotationsAttr.IsmHSLCServiceCodeNull() ? 10 : _vesselClassNotationsAttr.mHSLCServiceCode);
				HSLCShipType = (HSLCShipTypeEnum)(_vesselClassNotationsAttr.IsmHSLCShipTypeNull() ? 1 : _vesselClassNotationsAttr.mHSLCShipType);
				HSLCHullType = (HSLCHullTypeEnum)(_vesselClassNotationsAttr.IsmHSLCHullTypeNull() ? 0 : _vesselClassNotationsAttr.mHSLCHullType);
				// Each notation setter runs its CheckNotation... method, which writes the column
				// and sets flags including IsService. NotationRUYACHT is the last one run here,
				// and IsService is set once more from NotationHSLC further down.
				NotationHSLC = (NotationHSLC)(_vesselClassNotationsAttr.IsmNotationsHSLCNull() ? 0 : _vesselClassNotationsAttr.mNotationsHSLC);
				RUNAVServiceCode = (RUNAVRestrictedServiceType)(_vesselClassNotationsAttr.IsmRUNAVServiceCodeNull() ? 10 : _vesselClassNotationsAttr.mRUNAVServiceCode);
				RUYACHTServiceCode = (RUYACHTRestrictedServiceType)(_vesselClassNotationsAttr.IsmRUYACHTServiceCodeNull() ? 10 : _vesselClassNotationsAttr.mRUYACHTServiceCode);
				NotationRUYACHT = (NotationRUYACHT)(_vesselClassNotationsAttr.IsmNotationsRUYACHTNull() ? 0 : _vesselClassNotationsAttr.mNotationsRUYACHT);

				// By now the ShipTypeRv5 setter has written the dry-cargo notation derived from
				// the ship type into mDryCargo. This therefore reads that derived value back, not
				// the one first stored.
				DryCargo = (DryCargoNotation)(_vesselClassNotationsAttr.IsmDryCargoNull() ? 0 : _vesselClassNotationsAttr.mDryCargo);
				// The same holds for mDryCargoStrengthNotation when AdditionalNotation was 12 or
				// below: the value read here is the one the AdditionalNotation setter derived.
				DryCargoStrength = (DryCargoStrengthNotation)(_vesselClassNotationsAttr.IsmDryCargoStrengthNotationNull() ? 0 : _vesselClassNotationsAttr.mDryCargoStrengthNotation);
				// Empty-holds text and ballast-holds text load as empty strings when null.
				Holds = (_vesselClassNotationsAttr.IsmEmptyHoldsNull() ? "" : _vesselClassNotationsAttr.mEmptyHolds);
				HasEmptyHolds = (!_vesselClassNotationsAttr.IsmEmptyHoldsOptNull() && _vesselClassNotationsAttr.mEmptyHoldsOpt);
				BallastHolds = (!_vesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull() ? _vesselClassNotationsAttr.mWaterBallastHoldsSea : string.Empty);
				IsMaxCargoDensity = (!_vesselClassNotationsAttr.IsmUseMaxCargoDensityNull() && _vesselClassNotationsAttr.mUseMaxCargoDensity);
				MaxCargoDensity = _vesselClassNotationsAttr.IsmMaxCargoDensityNull() ? 0 : _vesselClassNotationsAttr.mMaxCargoDensity;
				IsLongCentreCargoHold = (!_vesselClassNotationsAttr.IsmLongCentreCargoHoldNull() && _vesselClassNotationsAttr.mLongCentreCargoHold);
				NoMp = _vesselClassNotationsAttr.mNoMP;
				// The tier, dunnage count, mass and key-location setters ignore negative values. A
				// negative stored value therefore leaves the field at its earlier value and stays
				// in the row. Example: a stored mass of -2 keeps the previous mass in memory.
				SteelCoilNumTiers = _vesselClassNotationsAttr.IsmSteelCoilNumTiersNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilNumTiers;
				SteelCoilNumDunnages = _vesselClassNotationsAttr.IsmSteelCoilNumDunnagesNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilNumDunnages;
				SteelCoilLength = _vesselClassNotationsAttr.IsmSteelCoilLength_mmNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilLength_mm;
				SteelCoilDiameter = _vesselClassNotationsAttr.IsmSteelCoilDiameter_mmNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilDiameter_mm;
				SteelCoilMass = _vesselClassNotationsAttr.IsmSteelCoilMass_tonnNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilMass_tonn;
				SteelCoilKeyLoc = _vesselClassNotationsAttr.IsmSteelCoilKeyLocNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilKeyLoc;
				SteelCoilLlpDistOuterDunnages = _vesselClassNotationsAttr.IsmSteelCoilLlpDistOuterDunnages_mmNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilLlpDistOuterDunnages_mm;
				SteelCoilBreadthOfDunnage = _vesselClassNotationsAttr.IsmSteelCoilBreadthOfDunnageNull() ? 0 : _vesselClassNotationsAttr.mSteelCoilBreadthOfDunnage;
				SteelCoilArrBetweenFloors = (!_vesselClassNotationsAttr.IsmSteelCoilArrBetweenFloorsNull() && _vesselClassNotationsAttr.mSteelCoilArrBetweenFloors);
                SteelCoilLoadActive = (!_vesselClassNotationsAttr.IsmSteelCoilLoadActiveNull() && _vesselClassNotationsAttr.mSteelCoilLoadActive);
                // Frame positions of the cylindrical cargo area are kept as text; null loads as an
                // empty string.
                FrameNoOfFwdTbhd = _vesselClassNotationsAttr.IsmCylindricalCargoAreaFwdNull() ? "" : _vesselClassNotationsAttr.mCylindricalCargoAreaFwd;
				FrameNoOfAftTbhd = _vesselClassNotationsAttr.IsmCylindricalCargoAreaAftNull() ? "" : _vesselClassNotationsAttr.mCylindricalCargoAreaAft;
				DistanceAPfwdERBhd = _vesselClassNotationsAttr.IsmDistanceAPfwdERBhdNull() ? 0 : _vesselClassNotationsAttr.mDistanceAPfwdERBhd;
				MaxStaticTorsionalMoment = (_vesselClassNotationsAttr.IsmMaxStaticTorsionalMomentNull() ? 0 : _vesselClassNotationsAttr.mMaxStaticTorsionalMoment);
                // Distance and torsional moment are assigned first because a null
                // large-deck-openings column is derived from them. Example: a null column with
                // distance 0 and moment 12.5 gives true; with both at 0 it gives false. A non-null
                // column is used as stored.
                HasLargeDeckOpenings = _vesselClassNotationsAttr.IsmLargeDeckOpeningsNull() ? Math.Abs(DistanceAPfwdERBhd) > 0 || Math.Abs(MaxStaticTorsionalMoment) > 0 : _vesselClassNotationsAttr.mLargeDeckOpenings;
                // A null input type defaults to MSTM_USER_INPUT_MANUAL.
                MaxStaticTorsionalMomentInput = (MaxStaticTorsionalMomentInputType)(_vesselClassNotationsAttr.IsmMaxStaticTorsionalMomentInputNull() ? (int)MaxStaticTorsionalMomentInputType.MSTM_USER_INPUT_MANUAL : _vesselClassNotationsAttr.mMaxStaticTorsionalMomentInput);
				MaxNumberOf20FtContainers = _vesselClassNotationsAttr.IsmMaxNumberOf20ftContainersNull() ? 0 : _vesselClassNotationsAttr.mMaxNumberOf20ftContainers;
				MassOf20FtContainer = _vesselClassNotationsAttr.IsmMassOf20ftContainerNull() ? 0 : _vesselClassNotationsAttr.mMassOf20ftContainer;
				RescueZoneFrom = _vesselClassNotationsAttr.IsmRescueZoneFromNull() ? 0 : _vesselClassNotationsAttr.mRescueZoneFrom;
				RescueZoneTo = _vesselClassNotationsAttr.IsmRescueZoneToNull() ? 0 : _vesselClassNotationsAttr.mRescueZoneTo;
				// The rescue state is kept in the fender column. Example: a null column with zone
				// 0 to 0 gives false, and with 0 to 5 gives true. The setter then writes the
				// result to that column.
				if (_vesselClassNotationsAttr.IsmIsSteelFendersFittedNull())
				{
					if (RescueZoneFrom == 0 && RescueZoneTo == 0)
						IsRescueActive = false;
					else
						IsRescueActive = true;
				}
				else
					IsRescueActive = _vesselClassNotationsAttr.mIsSteelFendersFitted;

				// For ease of use of these notations in engine and in GUI

				if (ShipTypeRv5 == ShipTypeRv5.DryCargoShip || ShipTypeRv5 == ShipTypeRv5.MPVShip || ShipTypeRv5 == ShipTypeRv5.BulkCarrier ||
					ShipTypeRv5 == ShipTypeRv5.OreCarrier || ShipTypeRv5 == ShipTypeRv5.Xcarrier || ShipTypeRv5 == ShipTypeRv5.GreatLakesBulk)
				{
					IsDryCargo = true;
				}
				else
				{
					IsDryCargo = false;

				}
                // pNAABSA loads null as 0; the flags around it load null as false.
                IsSBC = !_vesselClassNotationsAttr.IsmSBCNull() && _vesselClassNotationsAttr.mSBC;
			    IsSPM = !_vesselClassNotationsAttr.IsmSPMNull() && _vesselClassNotationsAttr.mSPM;
                IsNAABSA = !_vesselClassNotationsAttr.IsmNAABSANull() && _vesselClassNotationsAttr.mNAABSA;
                pNAABSA = _vesselClassNotationsAttr.IsmpNAABSANull() ? 0 : _vesselClassNotationsAttr.mpNAABSA;  
			    IsLFL = !_vesselClassNotationsAttr.IsmLFLNull() && _vesselClassNotationsAttr.mLFL;
                IsBCLIQ = !_vesselClassNotationsAttr.IsmBCLIQNull() && _vesselClassNotationsAttr.mBCLIQ;
                BCLIQCategory = (BcliqCategory)(_vesselClassNotationsAttr.IsmBCLIQCategoryNull() ? 2 : _vesselClassNotationsAttr.mBCLIQCategory);
                IsCombinationCarrier = !_vesselClassNotationsAttr.IsmCombinationCarrierNull() && _vesselClassNotationsAttr.mCombinationCarrier;
				// From here on, the ship-type flags are assigned again from the final ShipTypeRv5.
				// They match what CheckShipType set, with three exceptions: IsNaval and IsNavals
				// also take the rule category into account, the special-vessel flags are set only
				// here, and the block below adjusts the offshore and standby notations.
				IsNoNotation = ShipTypeRv5 == ShipTypeRv5.Undefined;
				IsBarge = ShipTypeRv5 == ShipTypeRv5.Barge;

				IsContainerCarrier = ShipTypeRv5 == ShipTypeRv5.ContainerShip || ShipTypeRv5 == ShipTypeRv5.ContainerShipWithoutS11A;
				IsContainerWithS11A = ShipTypeRv5 == ShipTypeRv5.ContainerShip;
				IsContainerWithoutS11A = ShipTypeRv5 == ShipTypeRv5.ContainerShipWithoutS11A;

				IsHMONG = !_vesselClassNotationsAttr.IsmHMONGNull() && _vesselClassNotationsAttr.mHMONG;
				IsWIV = !_vesselClassNotationsAttr.IsmWIVNull() && _vesselClassNotationsAttr.mWIV;
			    IsGammaDU = !_vesselClassNotationsAttr.IsmUseGammaDUNull() && _vesselClassNotationsAttr.mUseGammaDU;
			    GammaWH_V = _vesselClassNotationsAttr.IsmGammaWH_VNull() ? 0 : _vesselClassNotationsAttr.mGammaWH_V;
			    GammaWH_Alpha = _vesselClassNotationsAttr.IsmGammaWH_AlphaNull() ? 0 : _vesselClassNotationsAttr.mGammaWH_Alpha;
			    GammaDU = _vesselClassNotationsAttr.IsmGammaDUNull() ? 0 : _vesselClassNotationsAttr.mGammaDU;
			    IsCompressed = ShipTypeRv5 == ShipTypeRv5.CompressedGasTanker;
				IsOilForTanker = ShipTypeRv5 == ShipTypeRv5.TankerForOil;
				IsOilForProducts = ShipTypeRv5 == ShipTypeRv5.TankerForOilProducts;
				IsOil = ShipTypeRv5 == ShipTypeRv5.TankerForOil || ShipTypeRv5 == ShipTypeRv5.TankerForOilProducts;

				IsRoRo = ShipTypeRv5 == ShipTypeRv5.ROROShip;
				IsCarCarrier = ShipTypeRv5 == ShipTypeRv5.CarCarrier;
				IsRoRos = ShipTypeRv5 == ShipTypeRv5.ROROShip || ShipTypeRv5 == ShipTypeRv5.CarCarrier;
				IsOsv = ShipTypeRv5 == ShipTypeRv5.OffshoreServiceVessel;
				IsStandby = ShipTypeRv5 == ShipTypeRv5.StandbyVessel;
				// IsOffshoreShip is recomputed from the ship type and written to mOffshoreShip.
				// OffshoreService_Standby is added to it by the block below.
				IsOffshoreShip = ShipTypeRv5 == ShipTypeRv5.OffshoreServiceVessel || ShipTypeRv5 == ShipTypeRv5.StandbyVessel;
				IsOsvStandby = ShipTypeRv5 == ShipTypeRv5.OffshoreService_Standby;

				// For an offshore service vessel, the stored code goes through the
				// OffshoreNotation setter. Its OSV-only branch keeps Plus and writes 8 to the
				// column; for any other code it stores offshore None and writes 0, while
				// AdditionalNotation takes the code as given.
				if (IsOsv)
				{
					OffshoreNotation = (AdditionalNotation)_vesselClassNotationsAttr.mAdditionalNotation;
				}
				// For a standby vessel, the standby-only branch of the StandbyNotation setter
				// keeps S and writes the AdditionalNotationShip.Sc code. Any other code stores
				// None and writes 0.
				if (IsStandby)
				{
					StandbyNotation = (AdditionalNotation)_vesselClassNotationsAttr.mAdditionalNotation;
				}
				// For the combined type, both notations are derived from the stored code. Example:
				// 10 gives offshore None and standby S, 11 gives Plus and None, 12 gives Plus and
				// S, and 0 clears both; other codes change neither.
				if (IsOsvStandby)
				{
					// CheckShipType already set these for the combined type, but the single-type
					// assignments just above cleared them. They are set again before the notation
					// setters run, because those setters branch on them.
					IsOsv = true;
					IsOffshoreShip = true;
					IsStandby = true;
					// With both flags true, every setter call below takes the combined branch.
					// That branch rewrites mAdditionalNotation to an AdditionalNotationShip code
					// and stores the merged value (None_S, Plus_None or Plus_S) in
					// AdditionalNotation.
					if (_vesselClassNotationsAttr.mAdditionalNotation == 0)
					{
						if (OffshoreNotation != AdditionalNotation.None)
							OffshoreNotation = AdditionalNotation.None;
						if (StandbyNotation != AdditionalNotation.None)
							StandbyNotation = AdditionalNotation.None;
					}
					if (_vesselClassNotationsAttr.mAdditionalNotation == 10)
					{
						if (OffshoreNotation != AdditionalNotation.None)
							OffshoreNotation = AdditionalNotation.None;
						// With offshore None, setting S stores StandbyNotation S,
						// AdditionalNotation None_S and the AdditionalNotationShip.S code.
						StandbyNotation = AdditionalNotation.S;
					}
					else if (_vesselClassNotationsAttr.mAdditionalNotation == 11)
					{
						OffshoreNotation = AdditionalNotation.Plus;
						if (StandbyNotation != AdditionalNotation.None)
							StandbyNotation = AdditionalNotation.None;
					}
					else if (_vesselClassNotationsAttr.mAdditionalNotation == 12)
					{
						// Offshore Plus is set first, merged with whatever standby notation is
						// held. Setting S then merges with Plus into Plus_S and the PlusS code, so
						// the end result is Plus_S either way.
						OffshoreNotation = AdditionalNotation.Plus;
						StandbyNotation = AdditionalNotation.S;
					}
				}

				IsPassenger = ShipTypeRv5 == ShipTypeRv5.PassengerShip;
				IsFerry = ShipTypeRv5 == ShipTypeRv5.Ferry;
				IsPassengerOrFerry = ShipTypeRv5 == ShipTypeRv5.PassengerShip || ShipTypeRv5 == ShipTypeRv5.Ferry;

				IsTankerForc = ShipTypeRv5 == ShipTypeRv5.TankerForC_ChemicalTankers;
				IsTankerForChemicals = ShipTypeRv5 == ShipTypeRv5.TankerForChemicals;
				IsChemicals = ShipTypeRv5 == ShipTypeRv5.TankerForC_ChemicalTankers || ShipTypeRv5 == ShipTypeRv5.TankerForChemicals;

				IsTankerForC = ShipTypeRv5 == ShipTypeRv5.TankerForC_GAS;
				IsTankerForLiquefiedGas = ShipTypeRv5 == ShipTypeRv5.TankerForLiquefiedGas;
				IsLiquefieds = ShipTypeRv5 == ShipTypeRv5.TankerForC_GAS || ShipTypeRv5 == ShipTypeRv5.TankerForLiquefiedGas;

				IsBarge = ShipTypeRv5 == ShipTypeRv5.Barge;
				IsPontoon = ShipTypeRv5 == ShipTypeRv5.Pontoon;
				IsNonselfPropelled = ShipTypeRv5 == ShipTypeRv5.Barge || ShipTypeRv5 == ShipTypeRv5.Pontoon;

				IsFishingVessel = ShipTypeRv5 == ShipTypeRv5.FishingVessel;
				IsSternTrawler = ShipTypeRv5 == ShipTypeRv5.SternTrawler;
				IsFishingVessels = ShipTypeRv5 == ShipTypeRv5.FishingVessel || ShipTypeRv5 == ShipTypeRv5.SternTrawler;

				// Yacht and naval flags also come from the rule category, so IsNaval and IsNavals
				// are true under OBBEBEX_RUNAV whatever the ship type.
				IsYacht = _vesselClassNotationsAttr.mRuleCategory == (int)RuleCategory.OBBEBEX_RUYACHT;
				IsMotorYacht = NotationRUYACHT == NotationRUYACHT.MotorYacht;
				IsSailingYacht = NotationRUYACHT == NotationRUYACHT.SailingYacht;
				// IsYachts follows the ship type. IsYacht above follows the rule category, and
				// IsMotorYacht and IsSailingYacht follow the RU-YACHT notation.
				IsYachts = ShipTypeRv5 == ShipTypeRv5.Yacht;
				IsNaval = ShipTypeRv5 == ShipTypeRv5.Naval || _vesselClassNotationsAttr.mRuleCategory == (int)RuleCategory.OBBEBEX_RUNAV;
				IsNavalSupport = ShipTypeRv5 == ShipTypeRv5.NavalSupport;
				IsLandingCraft = ShipTypeRv5 == ShipTypeRv5.LandingCraft;
				IsNavals = ShipTypeRv5 == ShipTypeRv5.Naval || ShipTypeRv5 == ShipTypeRv5.NavalSupport || ShipTypeRv5 == ShipTypeRv5.LandingCraft || _vesselClassNotationsAttr.mRuleCategory == (int)RuleCategory.OBBEBEX_RUNAV;

				IsCraneVessel = ShipTypeRv5 == ShipTypeRv5.CraneVessel;
				IsCableLayingVessel = ShipTypeRv5 == ShipTypeRv5.CableLayingVessel;
				IsPipeLayingVessel = ShipTypeRv5 == ShipTypeRv5.PipeLayingVessel;
				IsSemiSubHeavyTransportVessel = ShipTypeRv5 == ShipTypeRv5.SemiSubmersibleHeavyTransportVessel;
				IsDivingSupportVessel = ShipTypeRv5 == ShipTypeRv5.DivingSupportVessel;
				IsSeismicVessel = ShipTypeRv5 == ShipTypeRv5.SeismicVessel;
				IsWellStimulationVessel = ShipTypeRv5 == ShipTypeRv5.WellStimulationVessel;
				IsFireFighter = ShipTypeRv5 == ShipTypeRv5.FireFighter;
				IsIceBreaker = ShipTypeRv5 == ShipTypeRv5.IceBreaker;
				IsTug = ShipTypeRv5 == ShipTypeRv5.Tug;
				IsDredger = ShipTypeRv5 == ShipTypeRv5.Dredger;
				IsPusher = ShipTypeRv5 == ShipTypeRv5.Pusher;
				// True for any of the twelve special vessel types listed. CheckShipType does not
				// set these flags, so they follow ShipTypeRv5 as it was when loaded here.
				IsSpecialVessels = ShipTypeRv5 == ShipTypeRv5.CraneVessel || ShipTypeRv5 == ShipTypeRv5.CableLayingVessel
						|| ShipTypeRv5 == ShipTypeRv5.PipeLayingVessel || ShipTypeRv5 == ShipTypeRv5.SemiSubmersibleHeavyTransportVessel
						|| ShipTypeRv5 == ShipTypeRv5.DivingSupportVessel || ShipTypeRv5 == ShipTypeRv5.SeismicVessel
						|| ShipTypeRv5 == ShipTypeRv5.WellStimulationVessel || ShipTypeRv5 == ShipTypeRv5.FireFighter
						|| ShipTypeRv5 == ShipTypeRv5.IceBreaker || ShipTypeRv5 == ShipTypeRv5.Tug || ShipTypeRv5 == ShipTypeRv5.Dredger
						|| ShipTypeRv5 == ShipTypeRv5.Pusher;

				// These craft flags get the same results CheckNotationHSLC gave when NotationHSLC
				// was assigned above.
				IsPassengerCraft = NotationHSLC == NotationHSLC.PassengerCraft;
				IsFerryCraft = NotationHSLC == NotationHSLC.FerryCraft;
				IsPassengerOrFerryCraft = NotationHSLC == NotationHSLC.PassengerCraft || NotationHSLC == NotationHSLC.FerryCraft;
				IsCargoCraft = NotationHSLC == NotationHSLC.CargoCraft;
				IsPatrolM = NotationHSLC == NotationHSLC.PatrolM;
				IsPatrolS = NotationHSLC == NotationHSLC.PatrolS;
				IsPatrolCraft = NotationHSLC == NotationHSLC.PatrolM || NotationHSLC == NotationHSLC.PatrolS;
				// IsService is taken from NotationHSLC here, replacing the value left by
				// CheckNotationRUYACHT when NotationRUYACHT was assigned.
				IsService = NotationHSLC == NotationHSLC.Service;
				IsCrew = NotationHSLC == NotationHSLC.Crew;

				if (RuleCategory == RuleCategory.CSR_H)
				{
					// The corrosion type is forced into the rule family. Under CSR_H a null or MelveNix
					// value becomes IACS; elsewhere a null or IACS value becomes MelveNix. Any other
					// stored value is kept.
					CorrosionAdditionType = (CorrosionAdditionType)(_vesselClassNotationsAttr.IsmCorrosionAdditionTypeNull() || _vesselClassNotationsAttr.mCorrosionAdditionType == (int)CorrosionAdditionType.MelveNix ? (int)CorrosionAdditionType.IACS : _vesselClassNotationsAttr.mCorrosionAdditionType);
				}
				else
				{
					CorrosionAdditionType = (CorrosionAdditionType)(_vesselClassNotationsAttr.IsmCorrosionAdditionTypeNull() || _vesselClassNotationsAttr.mCorrosionAdditionType == (int)CorrosionAdditionType.IACS ? (int)CorrosionAdditionType.MelveNix : _vesselClassNotationsAttr.mCorrosionAdditionType);
				}
				ShipOperationType = (ShipOperationType)(_vesselClassNotationsAttr.IsmShipOperationTypeNull() ? 0 : _vesselClassNotationsAttr.mShipOperationType);

				// Factor columns get fixed defaults when null: 1.0 for the two vibration factors
				// and for shear, 1.02 for FBeta.
				FVibLoaded = _vesselClassNotationsAttr.IsmFVibLoadedNull() ? 1.0 : _vesselClassNotationsAttr.mFVibLoaded;
				FVibBallast = _vesselClassNotationsAttr.IsmFVibBallastNull() ? 1.0 : _vesselClassNotationsAttr.mFVibBallast;
				FBeta = _vesselClassNotationsAttr.IsmFBetaNull() ? 1.02 : _vesselClassNotationsAttr.mFBeta;
				FShear = _vesselClassNotationsAttr.IsmFShearNull() ? 1.0 : _vesselClassNotationsAttr.mFShear;

				IsHGGross = (!_vesselClassNotationsAttr.IsmHGGrossNull() && _vesselClassNotationsAttr.mHGGross);
				HGGrossPercentage = _vesselClassNotationsAttr.IsmHGGrossPercentageNull() ? 0 : _vesselClassNotationsAttr.mHGGrossPercentage;

				// A null allowable shear stress loads as 130.
				NewAllowableShearStress = _vesselClassNotationsAttr.IsmNewAllowableShearStressNull() ? 130 : _vesselClassNotationsAttr.mNewAllowableShearStress;
				UseNewTscForShearForceCorrection = !_vesselClassNotationsAttr.IsmNewTscForShearForceCorrNull() && _vesselClassNotationsAttr.mNewTscForShearForceCorr;

				// Runs last, so the steps that depend on the category see fully loaded data.
				// During the load, only this call updates the workspace, the profile graphic, the
				// materials and the browser nodes.
				OnRuleCategoryChange();
			}
		}

	    /// <summary>
	    /// Clamps an edition to the list of one category. Enum.GetValues returns the members
	    /// ordered by their binary value, ascending for positive codes, so the first entry is the
	    /// lowest edition and the last the highest. Example with editions 10, 20, 30: 20 stays 20,
	    /// 5 becomes 10, and both 25 and 40 become 30, since an unlisted value above the lowest
	    /// always goes to the last.
	    /// </summary>
	    private int VerifyValidRuleEdition(RuleCategory ruleCategory, int ruleEdition)
		{
            if (ruleCategory == RuleCategory.GALRETO)
            {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
            if (ruleCategory == RuleCategory.CSR_H)
            {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsCSR_HEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
		    if (ruleCategory == RuleCategory.OBBEBEX_Offshore)
		    {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_OffshoreEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
		    if (ruleCategory == RuleCategory.OBBEBEX_HSLC)
		    {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_HSLCEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
		    if (ruleCategory == RuleCategory.OBBEBEX_RUNAV)
		    {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
		    if (ruleCategory == RuleCategory.OBBEBEX_RUYACHT)
		    {
                var ruleEditions = (int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum));
                if (ruleEditions.Contains(ruleEdition))
                    return ruleEdition;
                if (ruleEdition < ruleEditions[0])
                    return ruleEditions[0];
                return ruleEditions[ruleEditions.Length - 1];
            }
            // Every category other than the six handled above gives 0. The load calls this only
            // for one of those six.
            return 0;
        }

        public bool IbPlus
		{
			get { return _ibPlus; }
			set
			{
				_vesselClassNotationsAttr.mRuleRegisterNotIBPLUS = value;
				SetValue(ref _ibPlus, value);
			}
		}

	    public double DistanceAPfwdERBhd
		{
			get { return _distanceAPfwdErBhd; }
			set
			{
				_vesselClassNotationsAttr.mDistanceAPfwdERBhd = value;
				SetValue(ref _distanceAPfwdErBhd, value);
			}
		}

		public double MaxStaticTorsionalMoment
		{
			get { return _maxStaticTorsionalMoment; }
			set
			{
				_vesselClassNotationsAttr.mMaxStaticTorsionalMoment = value;
				SetValue(ref _maxStaticTorsionalMoment, value);
			}
		}

		public MaxStaticTorsionalMomentInputType MaxStaticTorsionalMomentInput
		{
			get { return _maxStaticTorsionalMomentInput; }
			set
			{
				_vesselClassNotationsAttr.mMaxStaticTorsionalMomentInput = (int)value;
				SetValue(ref _maxStaticTorsionalMomentInput, value);
			}
		}

		public int MaxNumberOf20FtContainers
		{
			get { return _maxNumberOf20FtContainers; }
			set
			{
				_vesselClassNotationsAttr.mMaxNumberOf20ftContainers = value;
				SetValue(ref _maxNumberOf20FtContainers, value);
			}
		}

		public double MassOf20FtContainer
		{
			get { return _massOf20FtContainer; }
			set
			{
				_vesselClassNotationsAttr.mMassOf20ftContainer = value;
				SetValue(ref _massOf20FtContainer, value);
			}
		}

		/// <summary>
		/// CheckShipType also sets this from the ship type, so a DryCargo chosen directly is
		/// replaced the next time a ship type is applied.
		/// </summary>
		public DryCargoNotation DryCargo
		{
			get { return _dryCargo; }
			set
			{
				_vesselClassNotationsAttr.mDryCargo = (int)value;
				SetValue(ref _dryCargo, value);
			}
		}

		/// <summary>
		/// Wrapped in its own undo scope. When reached from AdditionalNotation or the offshore and
		/// standby setters, it runs inside their scope.
		/// </summary>
		public DryCargoStrengthNotation DryCargoStrength
		{
			get { return _dryCargoStrength; }
			set
			{
				using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
				{
					_vesselClassNotationsAttr.mDryCargoStrengthNotation = (int)value;
					SetValue(ref _dryCargoStrength, value);
					undoTransactionScope.Complete();
				}
			}
		}

		/// <summary>
		/// Adjusts a ship type to the current rule category and applies it. It writes
		/// mShipTypeNotation, derives DryCargo through ShipTypeNotations and recomputes the
		/// ship-type flags. It returns the type that was applied, which the ShipTypeRv5 setter
		/// stores.
		/// </summary>
		private ShipTypeRv5 CheckShipType(ShipTypeRv5 rv5Type)
		{
			if (rv5Type == ShipTypeRv5.Naval || rv5Type == ShipTypeRv5.NavalSupport || rv5Type == ShipTypeRv5.LandingCraft || rv5Type == ShipTypeRv5.Yacht)
			{
				// The description provider is used only to build the warning text from the short
				// texts of the old type and of Undefined.
				var descirptionProvider = new EnumDescriptionProvider(typeof(ShipTypeRv5));
				var currentIndex = descirptionProvider.IndexOfEnum(rv5Type);
				var undefinedIndex = descirptionProvider.IndexOfEnum(ShipTypeRv5.Undefined);

				// Reads the category from the row, not from RuleCategory. A category setter
				// therefore has to run before this method for the new category to count.
				if (_vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_RUYACHT
					&& _vesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.OBBEBEX_RUNAV)
				{
					var message = "Shiptype \"" + descirptionProvider.ShortTextOfIndex(currentIndex) + "\" no longer supported in RendaFen, changed to \"" + descirptionProvider.ShortTextOfIndex(undefinedIndex) + "\"!";
					LogService.WarningMessage("Set ship type", message);
					// Outside RUNAV and RUYACHT the four types are replaced by Undefined; under
					// those two categories the type is kept.
					rv5Type = ShipTypeRv5.Undefined;
				}
			}
			// The column is written before DryCargo, so the stored type and the derived dry-cargo
			// notation always come from the same type, replaced or not.
			_vesselClassNotationsAttr.mShipTypeNotation = (int)rv5Type;
			DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)rv5Type);

			if (rv5Type == ShipTypeRv5.DryCargoShip || rv5Type == ShipTypeRv5.MPVShip || rv5Type == ShipTypeRv5.BulkCarrier ||
				rv5Type == ShipTypeRv5.OreCarrier || rv5Type == ShipTypeRv5.Xcarrier || rv5Type == ShipTypeRv5.GreatLakesBulk)
			{
				IsDryCargo = true;
			}
			else
			{
				IsDryCargo = false;
			}
			IsNoNotation = rv5Type == ShipTypeRv5.Undefined;
			IsContainerCarrier = rv5Type == ShipTypeRv5.ContainerShip || rv5Type == ShipTypeRv5.ContainerShipWithoutS11A;
			IsContainerWithS11A = rv5Type == ShipTypeRv5.ContainerShip;
			IsContainerWithoutS11A = rv5Type == ShipTypeRv5.ContainerShipWithoutS11A;

			IsCompressed = rv5Type == ShipTypeRv5.CompressedGasTanker;
			IsOilForTanker = rv5Type == ShipTypeRv5.TankerForOil;
			IsOilForProducts = rv5Type == ShipTypeRv5.TankerForOilProducts;
			IsOil = rv5Type == ShipTypeRv5.TankerForOil || rv5Type == ShipTypeRv5.TankerForOilProducts;

			IsRoRo = rv5Type == ShipTypeRv5.ROROShip;
			IsCarCarrier = rv5Type == ShipTypeRv5.CarCarrier;
			IsRoRos = rv5Type == ShipTypeRv5.ROROShip || rv5Type == ShipTypeRv5.CarCarrier;
			IsOsv = rv5Type == ShipTypeRv5.OffshoreServiceVessel;
			IsStandby = rv5Type == ShipTypeRv5.StandbyVessel;
			IsOffshoreShip = rv5Type == ShipTypeRv5.OffshoreServiceVessel || rv5Type == ShipTypeRv5.StandbyVessel;
			IsOsvStandby = rv5Type == ShipTypeRv5.OffshoreService_Standby;
			// The combined offshore-standby type also counts as OSV, standby and offshore.
			if (IsOsvStandby)
			{
				IsOsv = true;
				IsOffshoreShip = true;
				IsStandby = true;
			}

			IsPassenger = rv5Type == ShipTypeRv5.PassengerShip;
			IsFerry = rv5Type == ShipTypeRv5.Ferry;
			IsPassengerOrFerry = rv5Type == ShipTypeRv5.PassengerShip || rv5Type == ShipTypeRv5.Ferry;

			IsTankerForc = rv5Type == ShipTypeRv5.TankerForC_ChemicalTankers;
			IsTankerForChemicals = rv5Type == ShipTypeRv5.TankerForChemicals;
			IsChemicals = rv5Type == ShipTypeRv5.TankerForC_ChemicalTankers || rv5Type == ShipTypeRv5.TankerForChemicals;

			IsTankerForC = rv5Type == ShipTypeRv5.TankerForC_GAS;
			IsTankerForLiquefiedGas = rv5Type == ShipTypeRv5.TankerForLiquefiedGas;
			IsLiquefieds = rv5Type == ShipTypeRv5.TankerForC_GAS || rv5Type == ShipTypeRv5.TankerForLiquefiedGas;

			IsBarge = rv5Type == ShipTypeRv5.Barge;
			IsPontoon = rv5Type == ShipTypeRv5.Pontoon;
			IsNonselfPropelled = rv5Type == ShipTypeRv5.Barge || rv5Type == ShipTypeRv5.Pontoon;

			IsFishingVessel = rv5Type == ShipTypeRv5.FishingVessel;
			IsSternTrawler = rv5Type == ShipTypeRv5.SternTrawler;
			IsFishingVessels = rv5Type == ShipTypeRv5.FishingVessel || rv5Type == ShipTypeRv5.SternTrawler;

			// Here IsNaval and IsNavals depend on the type alone; only the load also sets them
			// from the OBBEBEX_RUNAV category.
			IsYacht = _vesselClassNotationsAttr.mRuleCategory == (int)RuleCategory.OBBEBEX_RUYACHT;
			IsYachts = rv5Type == ShipTypeRv5.Yacht;
			IsNaval = rv5Type == ShipTypeRv5.Naval;
			IsNavalSupport = rv5Type == ShipTypeRv5.NavalSupport;
			IsLandingCraft = rv5Type == ShipTypeRv5.LandingCraft;
			IsNavals = rv5Type == ShipTypeRv5.Naval || rv5Type == ShipTypeRv5.NavalSupport || rv5Type == ShipTypeRv5.LandingCraft;
			return rv5Type;
		}
	    /// <summary>
	    /// Writes the HSLC notation column and sets the craft flags. IsService is shared with the
	    /// RU-NAV and RU-YACHT notations, so whichever notation setter runs last decides it.
	    /// </summary>
	    private void CheckNotationHSLC(NotationHSLC NotationHSLCType)
		{
			_vesselClassNotationsAttr.mNotationsHSLC = (int)NotationHSLCType;

			IsPassengerCraft = NotationHSLCType == NotationHSLC.PassengerCraft;
			IsFerryCraft = NotationHSLCType == NotationHSLC.FerryCraft;
			IsPassengerOrFerryCraft = NotationHSLCType == NotationHSLC.PassengerCraft || NotationHSLCType == NotationHSLC.FerryCraft;
			IsCargoCraft = NotationHSLCType == NotationHSLC.CargoCraft;
			IsPatrolCraft = NotationHSLCType == NotationHSLC.PatrolM || NotationHSLCType == NotationHSLC.PatrolS;
			IsPatrolM = NotationHSLCType == NotationHSLC.PatrolM;
			IsPatrolS = NotationHSLCType == NotationHSLC.PatrolS;
			IsService = NotationHSLCType == NotationHSLC.Service;
			IsCrew = NotationHSLCType == NotationHSLC.Crew;
		}

	    /// <summary>
	    /// Of the derived flags, only IsService depends on the RU-NAV notation.
	    /// </summary>
	    private void CheckNotationRUNAV(NotationRUNAV NotationRUNAVType)
		{
			_vesselClassNotationsAttr.mNotationsRUNAV = (int)NotationRUNAVType;

			IsService = NotationRUNAVType == NotationRUNAV.Service;
		}

		private void CheckNotationRUYACHT(NotationRUYACHT NotationRUYACHTType)
		{
			_vesselClassNotationsAttr.mNotationsRUYACHT = (int)NotationRUYACHTType;
			IsMotorYacht = NotationRUYACHTType == NotationRUYACHT.MotorYacht;
			IsSailingYacht = NotationRUYACHTType == NotationRUYACHT.SailingYacht;
			IsService = NotationRUYACHTType == NotationRUYACHT.Service;
		}

		/// <summary>
		/// Stores the type returned by CheckShipType, not the one given. Example: Yacht set under
		/// GALRETO is stored as Undefined after a warning, while under OBBEBEX_RUYACHT it is kept.
		/// </summary>
		public ShipTypeRv5 ShipTypeRv5
		{
			get { return _shipTypeRv5; }
			set
			{
				ShipTypeRv5 rv5Type = CheckShipType(value);
				SetValue(ref _shipTypeRv5, rv5Type);
			}
		}

		/// <summary>
		/// CheckNotationHSLC runs before SetValue, so the craft flags already match the new
		/// notation when the property itself changes.
		/// </summary>
		public NotationHSLC NotationHSLC
		{
			get { return _notationHSLC; }
			set
			{
				CheckNotationHSLC(value);
				SetValue(ref _notationHSLC, value);
			}
		}

		public NotationRUNAV NotationRUNAV
		{
			get { return _notationRUNAV; }
			set
			{
				CheckNotationRUNAV(value);
				SetValue(ref _notationRUNAV, value);
			}
		}

		public NotationRUYACHT NotationRUYACHT
		{
			get { return _notationRUYACHT; }
			set
			{
				CheckNotationRUYACHT(value);
				SetValue(ref _notationRUYACHT, value);
			}
		}

		/// <summary>
		/// The column and the field are set first. Codes up to 12 then also drive DryCargoStrength
		/// through ShipTypeNotations and, when UseBetaRuleValue is on, reset the four bottom betas.
		/// All of these nested writes share this undo scope.
		/// </summary>
		public AdditionalNotation AdditionalNotation
		{
			get { return _additionalNotation; }
			set
			{
				using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
				{
					_vesselClassNotationsAttr.mAdditionalNotation = (int)value;
					SetValue(ref _additionalNotation, value);

					// Codes above 12 leave DryCargoStrength and the betas untouched.
					if ((int)value <= 12) //see additionalnotation
					{
						DryCargoStrength = (DryCargoStrengthNotation)ShipTypeNotations.GetDryCargoStrengthFromAdditionalNotations((int)value);
						if (UseBetaRuleValue)
						{
							// After the reset, the four beta notifications are raised explicitly,
							// in addition to whatever the individual beta setters raise.
							UpdateBetaRuleVales();
							RaisePropertyChanged(() => Beta_ACI_InnerBottom);
							RaisePropertyChanged(() => Beta_ACI_OuterBottom);
							RaisePropertyChanged(() => Beta_ACII_InnerBottom);
							RaisePropertyChanged(() => Beta_ACII_OuterBottom);
						}
					}
					undoTransactionScope.Complete();
					// The AdditionalNotation change is announced once more after the scope has
					// been completed.
					RaisePropertyChanged(() => AdditionalNotation);
				}
			}
		}

		public GasFuelTankType TankTypeForGasFuelTanks
		{
			get { return _gasFuelTankType; }
			set
			{
				using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
				{
					_vesselClassNotationsAttr.mGasFuelTankType = (int)value;
					SetValue(ref _gasFuelTankType, value);
					undoTransactionScope.Complete();
					RaisePropertyChanged(() => TankTypeForGasFuelTanks);
				}
			}
		}
        public int ShipTypeObbeBexOffshore
        {
            get { return _shipTypeObbeBexOffshore; }
            set
            {
                _vesselClassNotationsAttr.mObbeBexOffshoreShipType = value;
                SetValue(ref _shipTypeObbeBexOffshore, value);
            }
        }
        public int ObbeBexOffshoreUnitType
        {
            get { return _obbeBexOffshoreUnitType; }
            set
            {
                _vesselClassNotationsAttr.mObbeBexOffshoreUnitType = value;
                SetValue(ref _obbeBexOffshoreUnitType, value);
            }
        }
        public int ObbeBexOffshoreAreaOfOperation
        {
            get { return _obbeBexOffshoreAreaOfOperation; }
            set
            {
                _vesselClassNotationsAttr.mObbeBexOffshoreArea = value;
                SetValue(ref _obbeBexOffshoreAreaOfOperation, value);
            }
        }

		public bool HasEmptyHolds
		{
			get { return _hasEmptyHolds; }
			set
			{
				_vesselClassNotationsAttr.mEmptyHoldsOpt = value;
				SetValue(ref _hasEmptyHolds, value);
			}
		}

		public bool IsLongCentreCargoHold
		{
			get { return _isLongCentreCargoHold; }
			set
			{
				_vesselClassNotationsAttr.mLongCentreCargoHold = value;
				SetValue(ref _isLongCentreCargoHold, value);
			}
		}

		public BulkClassNotation BulkCarrier
		{
			get { return _bulkCarrier; }
			set
			{
				_vesselClassNotationsAttr.mBulkCarrier = (int)value;
				SetValue(ref _bulkCarrier, value);
			}
		}
		public string Holds
		{
			get { return _holds; }
			set
			{
				_vesselClassNotationsAttr.mEmptyHolds = value;
				SetValue(ref _holds, value);
			}
		}
		public string BallastHolds
		{
			get { return _ballastHolds; }
			set
			{
				_vesselClassNotationsAttr.mWaterBallastHoldsSea = value;
				SetValue(ref _ballastHolds, value);
			}
		}

		/// <summary>
		/// Besides storing the weight, keeps the loading type in line with it, reading a null type
		/// as 0. Example: weight 20 with an Undefined type sets Ib3, and weight 0 with Ib3 sets
		/// Undefined. Weight 0.00005 counts as positive, so with Undefined it becomes Ib3, and with
		/// any other type it becomes Undefined through the second test.
		/// </summary>
		public double Grab
		{
			get { return _grab; }
			set
			{
				_vesselClassNotationsAttr.mGrabWeight = value;
				SetValue(ref _grab, value);
				var tmp = _vesselClassNotationsAttr.IsmGrabLoadingIBxNull() ? 0 : _vesselClassNotationsAttr.mGrabLoadingIBx;
				if (_grab > 0 && tmp == (int)GrabLoadingIBxType.Undefined)
				{
					Grab2007 = GrabLoadingIBxType.Ib3;
				}
				else if (_grab <= 0.0001 && tmp != (int)GrabLoadingIBxType.Undefined)
				{
					Grab2007 = GrabLoadingIBxType.Undefined;
				}
			}
		}

		/// <summary>
		/// Turning rule values on replaces the four betas at once. Turning them off leaves the
		/// current betas in place, free to be edited.
		/// </summary>
		public bool UseBetaRuleValue
		{
			get { return _useBetaRuleValue; }
			set
			{
				_vesselClassNotationsAttr.mUseBetaRuleValue = value;
				SetValue(ref _useBetaRuleValue, value);
				if (value)
				{
					UpdateBetaRuleVales();
				}
			}
		}

		/// <summary>
		/// Picks the inner-bottom rule values by AdditionalNotation: OC_H and OC_M give 0.85 and
		/// 0.95, and every other notation gives 0.8 and 0.9. The outer-bottom values are always 0.8
		/// and 0.9. Each setter is called only when the value differs, so betas already at their
		/// rule value are not rewritten.
		/// </summary>
		private void UpdateBetaRuleVales()
		{
			if (AdditionalNotation == AdditionalNotation.OC_H || AdditionalNotation == AdditionalNotation.OC_M)
			{
				if (Beta_ACI_InnerBottom != _ruleValueBeta_ACI_InnerBottom_OC)
				{
					Beta_ACI_InnerBottom = _ruleValueBeta_ACI_InnerBottom_OC;
				}
				if (Beta_ACII_InnerBottom != _ruleValueBeta_ACII_InnerBottom_OC)
				{
					Beta_ACII_InnerBottom = _ruleValueBeta_ACII_InnerBottom_OC;
				}
			}
			else
			{
				if (Beta_ACI_InnerBottom != _ruleValueBeta_ACI_InnerBottom)
				{
					Beta_ACI_InnerBottom = _ruleValueBeta_ACI_InnerBottom;
				}
				if (Beta_ACII_InnerBottom != _ruleValueBeta_ACII_InnerBottom)
				{
					Beta_ACII_InnerBottom = _ruleValueBeta_ACII_InnerBottom;
				}
			}
			if (Beta_ACI_OuterBottom != _ruleValueBeta_ACI_OuterBottom)
			{
				Beta_ACI_OuterBottom = _ruleValueBeta_ACI_OuterBottom;
			}
			if (Beta_ACII_OuterBottom != _ruleValueBeta_ACII_OuterBottom)
			{
				Beta_ACII_OuterBottom = _ruleValueBeta_ACII_OuterBottom;
			}			
		}

		/// <summary>
		/// Each beta setter writes its own column. While UseBetaRuleValue is on, a hand-entered
		/// beta lasts only until the next reset, which happens on a load or when AdditionalNotation
		/// is set to a code up to 12.
		/// </summary>
		public double Beta_ACI_InnerBottom
		{
			get { return _beta_ACI_InnerBottom; }
			set
			{
				_vesselClassNotationsAttr.mBeta_ACI_InnerBottom = value;
				SetValue(ref _beta_ACI_InnerBottom, value);
			}
		}

		public double Beta_ACI_OuterBottom
		{
			get { return _beta_ACI_OuterBottom; }
			set
			{
				_vesselClassNotationsAttr.mBeta_ACI_OuterBottom = value;
				SetValue(ref _beta_ACI_OuterBottom, value);
			}
		}

		public double Beta_ACII_InnerBottom
		{
			get { return _beta_ACII_InnerBottom; }
			set
			{
				_vesselClassNotationsAttr.mBeta_ACII_InnerBottom = value;
				SetValue(ref _beta_ACII_InnerBottom, value);
			}
		}

		public double Beta_ACII_OuterBottom
		{
			get { return _beta_ACII_OuterBottom; }
			set
			{
				_vesselClassNotationsAttr.mBeta_ACII_OuterBottom = value;
				SetValue(ref _beta_ACII_OuterBottom, value);
			}
		}

		public bool IsMaxCargoDensity
		{
			get { return _isMaxCargoDensity; }
			set
			{
				_vesselClassNotationsAttr.mUseMaxCargoDensity = value;
				SetValue(ref _isMaxCargoDensity, value);
			}
		}
		public double MaxCargoDensity
		{
			get { return _maxCargoDensity; }
			set
			{
				_vesselClassNotationsAttr.mMaxCargoDensity = value;
				SetValue(ref _maxCargoDensity, value);
			}
		}
		public bool NoMp
		{
			get { return _noMp; }
			set
			{
				_vesselClassNotationsAttr.mNoMP = value;
				SetValue(ref _noMp, value);
			}
		}

		[ValidPosition(true, false, CanBeNull = true)]
		public string FrameNoOfFwdTbhd
		{
			get { return _frameNoOfFwdTbhd; }
			set
			{
				_vesselClassNotationsAttr.mCylindricalCargoAreaFwd = value;
				SetValue(ref _frameNoOfFwdTbhd, value);
			}
		}

		[ValidPosition(true, false, CanBeNull = true)]
		public string FrameNoOfAftTbhd
		{
			get { return _frameNoOfAftTbhd; }
			set
			{
				_vesselClassNotationsAttr.mCylindricalCargoAreaAft = value;
				SetValue(ref _frameNoOfAftTbhd, value);
			}
		}

		/// <summary>
		/// Stored in the ship-data row rather than the class-notation row, as AgeAtConversion is.
		/// </summary>
		public bool Conversion
		{
			get { return _conversion; }
			set
			{
				_vesselShipDataAttr.mConversion = value;
				SetValue(ref _conversion, value);
			}
		}

		/// <summary>
		/// Writes through _csisShipData instead of the cached row. The load and CheckShipType both
		/// set it.
		/// </summary>
		[ScriptingVisible]
		public bool IsOffshoreShip
		{
			get { return _isOffshoreShip; }
			set
			{
				_csisShipData.CVesselClassNotationsAttr.mOffshoreShip = value;
				SetValue(ref _isOffshoreShip, value);
			}
		}

		/// <summary>
		/// Setting true writes rule class code 1. Setting false writes nothing, so after
		/// IsLargeShip has been set true, setting IsSmallShip false keeps code 2.
		/// </summary>
		[ScriptingVisible]
		public bool IsSmallShip
		{
			get { return _isSmallShip; }
			set
			{
				if (value)
					_csisShipData.CVesselPrincipleDataAttr.mRuleClassCode = 1;
				SetValue(ref _isSmallShip, value);
			}
		}

		[ScriptingVisible]
		public bool IsLargeShip
		{
			get { return _isLargeShip; }
			set
			{
				if (value)
					_csisShipData.CVesselPrincipleDataAttr.mRuleClassCode = 2;
				SetValue(ref _isLargeShip, value);
			}
		}
		public TankerType Tanker
		{
			get { return _tanker; }
			set
			{
				_vesselClassNotationsAttr.mTanker = (int)value;
				SetValue(ref _tanker, value);
			}
		}

		[ScriptingVisible]
		public bool IsOreCarrier
		{
			get { return _isOreCarrier; }
			set
			{
				_vesselClassNotationsAttr.mOre = value;
				SetValue(ref _isOreCarrier, value);
			}
		}
		/// <summary>
		/// Writes mBarge, but the load derives IsBarge from the ship type and does not read mBarge.
		/// </summary>
		[ScriptingVisible]
		public bool IsBarge
		{
			get { return _isBarge; }
			set
			{
				_vesselClassNotationsAttr.mBarge = value;
				SetValue(ref _isBarge, value);
			}
		}
		[ScriptingVisible]
		public bool IsSupply
		{
			get { return _isSupply; }
			set
			{
				_vesselClassNotationsAttr.mSupply = value;
				SetValue(ref _isSupply, value);
			}
		}

        [ScriptingVisible]
        public bool IsHMONG
        {
            get { return _isHMONG; }
            set
            {
                _vesselClassNotationsAttr.mHMONG = value;
                SetValue(ref _isHMONG, value);
            }
        }

	    [ScriptingVisible]
	    public bool IsWIV
		{
	        get { return _isWIV; }
	        set
	        {
	            _vesselClassNotationsAttr.mWIV = value;
	            SetValue(ref _isWIV, value);
	        }
	    }

	    [ScriptingVisible]
	    public bool IsGammaDU
        {
	        get { return _isGammaDU; }
	        set
	        {
	            _vesselClassNotationsAttr.mUseGammaDU = value;
	            SetValue(ref _isGammaDU, value);
	        }
	    }

	    [ScriptingVisible]
		public double GammaWH_V
		{
	        get { return _gammaWH_V; }
	        set
	        {
	            _vesselClassNotationsAttr.mGammaWH_V = value;
	            SetValue(ref _gammaWH_V, value);
	        }
	    }

	    [ScriptingVisible]
	    public double GammaWH_Alpha
	    {
	        get { return _gammaWH_Alpha; }
	        set
	        {
	            _vesselClassNotationsAttr.mGammaWH_Alpha = value;
	            SetValue(ref _gammaWH_Alpha, value);
	        }
	    }

	    [ScriptingVisible]
	    public double GammaDU
	    {
	        get { return _gammaDU; }
	        set
	        {
	            _vesselClassNotationsAttr.mGammaDU = value;
	            SetValue(ref _gammaDU, value);
	        }
	    }

	    [ScriptingVisible]
		public HslcType Hslc
		{
			get { return _hslc; }
			set
			{
				_vesselClassNotationsAttr.mHSLC = (int)value;
				SetValue(ref _hslc, value);
			}
		}

		[ScriptingVisible]
		public bool IsEsp
		{
			get { return _isEsp; }
			set
			{
				_vesselClassNotationsAttr.mEnhServiceProgram = value;
				SetValue(ref _isEsp, value);
			}
		}

		[ScriptingVisible]
		public bool IsSBC
		{
			get { return _isSBC; }
			set
			{
				_vesselClassNotationsAttr.mSBC = value;
				SetValue(ref _isSBC, value);
			}
		}

		[ScriptingVisible]
		public bool IsSPM
		{
			get { return _isSPM; }
			set
			{
				_vesselClassNotationsAttr.mSPM = value;
				SetValue(ref _isSPM, value);
			}
		}

		[ScriptingVisible]
		public bool IsNAABSA
		{
			get { return _isNAABSA; }
			set
			{
				_vesselClassNotationsAttr.mNAABSA = value;
				SetValue(ref _isNAABSA, value);
			}
		}

        [ScriptingVisible]
        public double pNAABSA
        {
            get { return _pNAABSA; }
            set
            {
                _vesselClassNotationsAttr.mpNAABSA = value;
                SetValue(ref _pNAABSA, value);
            }
        }

	    [ScriptingVisible]
		public bool IsLFL
		{
			get { return _isLFL; }
			set
			{
				_vesselClassNotationsAttr.mLFL = value;
				SetValue(ref _isLFL, value);
			}
		}

        [ScriptingVisible]
        public bool IsBCLIQ
        {
            get { return _isBCLIQ; }
            set
            {
                _vesselClassNotationsAttr.mBCLIQ = value;
                SetValue(ref _isBCLIQ, value);
            }
        }
        [ScriptingVisible]
        public BcliqCategory BCLIQCategory
        {
            get { return _bcliqCategory; }
            set
            {
                _vesselClassNotationsAttr.mBCLIQCategory = (int)value;
                SetValue(ref _bcliqCategory, value);
            }
        }

        [ScriptingVisible]
        public bool IsCombinationCarrier
        {
            get { return _isCombinationCarrier; }
            set
            {
                _vesselClassNotationsAttr.mCombinationCarrier = value;
                SetValue(ref _isCombinationCarrier, value);
            }
        }

	    [ScriptingVisible]
		public bool IsSpecialOperationsApplicable
		{
			get { return _isSpecialOperationsApplicable; }
			set
			{
				_vesselClassNotationsAttr.mSpecialOperationsApplicable = value;
				SetValue(ref _isSpecialOperationsApplicable, value);
			}
		}
		public bool UseDirectCalculatedWaveLoads
		{
			get { return _useDirectCalculatedWaveLoads; }
			set
			{
				_vesselClassNotationsAttr.mDirectCalculatedLoads = value;
				SetValue(ref _useDirectCalculatedWaveLoads, value);
			}
		}

		[ScriptingVisible]
		public bool Pwdk
		{
			get { return _pwdk; }
			set
			{
				_vesselClassNotationsAttr.mRuleRegisterNotPWDK = value;
				SetValue(ref _pwdk, value);
			}
		}

		/// <summary>
		/// Writes the code and announces IsUserDefinedMaxHS, which depends on it. Choosing HS
		/// raises a null or too small stored height to MinUserDefinedMaxHS; since the value passed
		/// equals the minimum, no warning is logged. Other codes leave the height as it is.
		/// </summary>
		public RestrictedServiceType ServiceCode
		{
			get { return _serviceCode; }
			set
			{
				_vesselClassNotationsAttr.mServiceCode = (int)value;
				SetValue(ref _serviceCode, value);
				RaisePropertyChanged(() => IsUserDefinedMaxHS);
				if (value == RestrictedServiceType.HS)
				{
					var tmp = _vesselClassNotationsAttr.IsmUserDefinedMaxHsNull() ? 0 : _vesselClassNotationsAttr.mUserDefinedMaxHs;
					if (tmp < MinUserDefinedMaxHS)
						UserDefinedMaxHS = MinUserDefinedMaxHS;
				}
			}
		}

		public HSLCRestrictedServiceType HSLCServiceCode
		{
			get { return _hSLCServiceCode; }
			set
			{
				_vesselClassNotationsAttr.mHSLCServiceCode = (int)value;
				SetValue(ref _hSLCServiceCode, value);
			}
		}

		public RUNAVRestrictedServiceType RUNAVServiceCode
		{
			get { return _rUNAVServiceCode; }
			set
			{
				_vesselClassNotationsAttr.mRUNAVServiceCode = (int)value;
				SetValue(ref _rUNAVServiceCode, value);
			}
		}

		public RUYACHTRestrictedServiceType RUYACHTServiceCode
		{
			get { return _rUYACHTServiceCode; }
			set
			{
				_vesselClassNotationsAttr.mRUYACHTServiceCode = (int)value;
				SetValue(ref _rUYACHTServiceCode, value);
			}
		}

		/// <summary>
		/// Derived from ServiceCode, with no field or column of its own.
		/// </summary>
		public bool IsUserDefinedMaxHS
		{
			get { return ServiceCode == RestrictedServiceType.HS; }
		}

		/// <summary>
		/// Example: 0 or -1 logs a warning and stores 0.001; 0.001 and anything larger are stored
		/// unchanged.
		/// </summary>
		public double UserDefinedMaxHS
		{
			get { return _userDefinedMaxHS; }
			set
			{
				if (value < MinUserDefinedMaxHS)
				{
					LogService.WarningMessage("Invalid input", $"The maximum significant wave height must be at least {MinUserDefinedMaxHS} and was adjusted accordingly.");
					value = MinUserDefinedMaxHS;
				}
				_vesselClassNotationsAttr.mUserDefinedMaxHs = value;
				SetValue(ref _userDefinedMaxHS, value);
			}
		}

		public HSLCHullTypeEnum HSLCHullType
		{
			get { return _hSLCHullType; }
			set
			{
				_vesselClassNotationsAttr.mHSLCHullType = (int)value;
				SetValue(ref _hSLCHullType, value);
			}
		}

		public HSLCShipTypeEnum HSLCShipType
		{
			get { return _hSLCShipType; }
			set
			{
				_vesselClassNotationsAttr.mHSLCShipType = (int)value;
				SetValue(ref _hSLCShipType, value);
			}
		}
		

		public IceType Ice
		{
			get { return _ice; }
			set
			{
				_vesselClassNotationsAttr.mIceCode = (int)value;
				SetValue(ref _ice, value);
			}
		}
		/// <summary>
		/// Raises a change notification for Ice without changing its value.
		/// </summary>
		public void UpdateIce()
		{
			RaisePropertyChanged(() => Ice);
		}
		public EnhancedStrengthType EnhancedStrength
		{
			get { return _enhancedStrength; }
			set
			{
				_vesselClassNotationsAttr.mES = (int)value;
				SetValue(ref _enhancedStrength, value);
			}
		}

		[ScriptingVisible]
		public bool IsHeavyLiquid
		{
			get { return _isHeavyLiquid; }
			set
			{
				_vesselClassNotationsAttr.mRuleRegisterNotHL = value;
				SetValue(ref _isHeavyLiquid, value);
			}
		}
		public double HeavyLiquid
		{
			get { return _heavyLiquid; }
			set
			{
				_vesselClassNotationsAttr.mRuleRegisterNotRO = value;
				SetValue(ref _heavyLiquid, value);
			}
		}
		/// <summary>
		/// Set by the Grab setter and by the load as well as directly. The loading type is stored
		/// as its integer code.
		/// </summary>
		public GrabLoadingIBxType Grab2007
		{
			get { return _grab2007; }
			set
			{
				_vesselClassNotationsAttr.mGrabLoadingIBx = (int)value;
				SetValue(ref _grab2007, value);
			}
		}
		
        [ScriptingVisible]
        public bool IsContainerCarrier
        {
            get { return _isContainerCarrier; }
            set
            {
                using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
                {
                    _vesselClassNotationsAttr.mContainer = value;
                    SetValue(ref _isContainerCarrier, value);
                    undoTransactionScope.Complete();
                }
            }
        }
        public bool HasLargeDeckOpenings
		{
			get { return _hasLargeDeckOpenings; }
			set
			{
				_vesselClassNotationsAttr.mLargeDeckOpenings = value;
				SetValue(ref _hasLargeDeckOpenings, value);
			}
		}
		public bool IsSlenderShip
		{
			get { return _isSlenderShip; }
			set
			{
				_vesselClassNotationsAttr.mCBLessThan07 = value;
				SetValue(ref _isSlenderShip, value);
			}
		}
		public double AgeAtConversion
		{
			get { return _ageAtConversion; }
			set
			{
				_vesselShipDataAttr.mAgeAtConversion = value;
				SetValue(ref _ageAtConversion, value);
			}
		}

		/// <summary>
		/// Kept only in memory: no column is written, and the load is the only place in this class
		/// that sets it.
		/// </summary>
		public bool ShipUnit1A1
		{
			get { return _shipUnit1A1; }
			set
			{
				SetValue(ref _shipUnit1A1, value);
			}
		}

		/// <summary>
		/// Negative tier counts are ignored, so neither the field nor the row changes. Example: -1
		/// leaves the previous count in place, while 0 is stored.
		/// </summary>
		public double SteelCoilNumTiers
		{
			get { return _steelCoilNumTiers; }
			set
			{
				if (value >= 0)
				{
					_vesselClassNotationsAttr.mSteelCoilNumTiers = value;
					SetValue(ref _steelCoilNumTiers, value);
				}
			}
		}
		public int SteelCoilNumDunnages
		{
			get { return _steelCoilNumDunnages; }
			set
			{
				if (value >= 0)
				{
					_vesselClassNotationsAttr.mSteelCoilNumDunnages = value;
					SetValue(ref _steelCoilNumDunnages, value);
				}
			}
		}

		public double SteelCoilLength
		{
			get { return _steelCoilLength; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilLength_mm = value;
				SetValue(ref _steelCoilLength, value);
			}
		}

		public double SteelCoilDiameter
		{
			get { return _steelCoilDiameter; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilDiameter_mm = value;
				SetValue(ref _steelCoilDiameter, value);
			}
		}

		public double SteelCoilMass
		{
			get { return _steelCoilMass; }
			set
			{
				if (value >= 0)
				{
					_vesselClassNotationsAttr.mSteelCoilMass_tonn = value;
					SetValue(ref _steelCoilMass, value);
				}
			}
		}

		public int SteelCoilKeyLoc
		{
			get { return _steelCoilKeyLoc; }
			set
			{
				if (value >= 0)
				{
					_vesselClassNotationsAttr.mSteelCoilKeyLoc = value;
					SetValue(ref _steelCoilKeyLoc, value);
				}
			}
		}

		public double SteelCoilLlpDistOuterDunnages
		{
			get { return _steelCoilLlpDistOuterDunnages; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilLlpDistOuterDunnages_mm = value;
				SetValue(ref _steelCoilLlpDistOuterDunnages, value);
			}
		}

		public double SteelCoilBreadthOfDunnage
		{
			get { return _steelCoilBreadthOfDunnage; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilBreadthOfDunnage = value;
				SetValue(ref _steelCoilBreadthOfDunnage, value);
			}
		}

		public bool SteelCoilArrBetweenFloors
		{
			get { return _steelCoilArrBetweenFloors; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilArrBetweenFloors = value;
				SetValue(ref _steelCoilArrBetweenFloors, value);
			}
		}

		/// <summary>
		/// After SetValue, the change is announced once more.
		/// </summary>
		public bool SteelCoilLoadActive
		{
			get { return _steelCoilLoadActive; }
			set
			{
				_vesselClassNotationsAttr.mSteelCoilLoadActive = value;
				SetValue(ref _steelCoilLoadActive, value);
				RaisePropertyChanged(() => SteelCoilLoadActive);
			}
		}

		/// <summary>
		/// Acts only when the row or the field differs from the new edition. Because the load sets
		/// the field to -1 first, the test passes on a load even when the row already holds that
		/// edition.
		/// </summary>
		[ScriptingVisible]
		public int RuleVersion
		{
			get { return _ruleVersion; }
			set
			{
				if (_vesselPrincipleDataAttr.mRuleEdition != value || _ruleVersion != value)
				{
					_vesselPrincipleDataAttr.mRuleEdition = value;
					SetValue(ref _ruleVersion, value);
					// Editions of 0 or below are stored without raising RuleSetChanged and without
					// publishing the UI message.
					if (value > 0)
					{
						RuleSetChanged?.Invoke(this, EventArgs.Empty);
                        // The message text carries whether the category is GALRETO, OBBEBEX_Offshore
                        // or CSR_H. When no aggregator resolves, nothing is published.
                        ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new GALDALOR.Commons.Plugin.Messages.WorkspaceChangedUIUpdate(this, GALDALOR.Commons.Plugin.Messages.EventTargets.FrameTable, $"TrvBhd={(RuleCategory == RuleCategory.GALRETO || RuleCategory == RuleCategory.OBBEBEX_Offshore || RuleCategory == RuleCategory.CSR_H)}"));
					}
				}
			}
		}

		/// <summary>
		/// The load forces this value into the corrosion family of the category, but the setter
		/// itself stores any value; the next load applies that rule again.
		/// </summary>
		public CorrosionAdditionType CorrosionAdditionType
		{
			get { return _corrosionAdditionType; }
			set
			{
				_vesselClassNotationsAttr.mCorrosionAdditionType = (int)value;
				SetValue(ref _corrosionAdditionType, value);
			}
		}
		public ShipOperationType ShipOperationType
		{
			get { return _shipOperationType; }
			set
			{
				_vesselClassNotationsAttr.mShipOperationType = (int)value;
				SetValue(ref _shipOperationType, value);
			}
		}
		public double FVibLoaded
		{
			get { return _fVibLoaded; }
			set
			{
				_vesselClassNotationsAttr.mFVibLoaded = value;
				SetValue(ref _fVibLoaded, value);
			}
		}
		public double FVibBallast
		{
			get { return _fVibBallast; }
			set
			{
				_vesselClassNotationsAttr.mFVibBallast = value;
				SetValue(ref _fVibBallast, value);
			}
		}
		public double FBeta
		{
			get { return _fBeta; }
			set
			{
				_vesselClassNotationsAttr.mFBeta = value;
				SetValue(ref _fBeta, value);
			}
		}
		public double FShear
		{
			get { return _fShear; }
			set
			{
				_vesselClassNotationsAttr.mFShear = value;
				SetValue(ref _fShear, value);
			}
		}
		[ScriptingVisible]
		public bool IsHGGross
		{
			get { return _isHGGross; }
			set
			{
				_vesselClassNotationsAttr.mHGGross = value;
				SetValue(ref _isHGGross, value);
			}
		}
		public double HGGrossPercentage
		{
			get { return _hGGrossPercentage; }
			set
			{
				_vesselClassNotationsAttr.mHGGrossPercentage = value;
				SetValue(ref _hGGrossPercentage, value);
			}
		}
		[ScriptingVisible]
		public double NewAllowableShearStress
		{
			get { return _newAllowableShearStress; }
			set
			{
				_vesselClassNotationsAttr.mNewAllowableShearStress = value;
				SetValue(ref _newAllowableShearStress, value);
			}
		}
		[ScriptingVisible]
		public bool UseNewTscForShearForceCorrection
		{
			get { return _useNewTscForShearForceCorrection; }
			set
			{
				_vesselClassNotationsAttr.mNewTscForShearForceCorr = value;
				SetValue(ref _useNewTscForShearForceCorrection, value, () => UseNewTscForShearForceCorrection);
			}
		}

		/// <summary>
		/// When the row or the field differs, changes the category inside an undo scope and
		/// announces the nine category test properties. It runs neither CheckShipType nor
		/// OnRuleCategoryChange; the Is... category setters and the load add those steps.
		/// </summary>
		[ScriptingVisible]
		public RuleCategory RuleCategory
		{
			get { return _ruleCategory; }
			set
			{
				if (_vesselClassNotationsAttr.mRuleCategory != (int)value || _ruleCategory != value)
				{
					using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
					{
						_vesselClassNotationsAttr.mRuleCategory = (int)value;
						SetValue(ref _ruleCategory, value);
						RaisePropertyChanged(() => IsMelvenix);
						RaisePropertyChanged(() => IsGalreTo);
						RaisePropertyChanged(() => IsObbeBexOffshore);
						RaisePropertyChanged(() => IsObbeBexHSLC);
						RaisePropertyChanged(() => IsObbeBexRUNAV);
						RaisePropertyChanged(() => IsObbeBexRUYACHT);
						RaisePropertyChanged(() => IsCsrTank);
						RaisePropertyChanged(() => IsCsrH);
						RaisePropertyChanged(() => IsCsrBulk);
						undoTransactionScope.Complete();
					}
				}
			}
		}

		public bool IsMelvenix
		{
			// IsMelvenix, IsCsrTank and IsCsrBulk only set the category and run neither CheckShipType
			// nor OnRuleCategoryChange. Setting false does nothing.
			get { return RuleCategory == RuleCategory.DNVmax; }
			set
			{
				if (value)
					RuleCategory = RuleCategory.DNVmax;
			}
		}
		[ScriptingVisible]
		public bool IsCsrTank
		{
			get { return RuleCategory == RuleCategory.CSR_Tank; }
			set
			{
				if (value)
					RuleCategory = RuleCategory.CSR_Tank;
			}
		}
		/// <summary>
		/// Sets the category first, so that CheckShipType, which reads the row's category, applies
		/// the CSR_H rules to the current ship type. OnRuleCategoryChange then updates the
		/// workspace, the profile graphic and the browser nodes. Setting false does nothing.
		/// </summary>
		[ScriptingVisible]
		public bool IsCsrH
		{
			get { return RuleCategory == RuleCategory.CSR_H; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.CSR_H;
					CheckShipType(ShipTypeRv5);
					OnRuleCategoryChange();
				}
			}
		}
		[ScriptingVisible]
		public bool IsCsrHIACS2050
		{
            // The threshold edition differs per category: 205001 here, 205007 for GALRETO.
            get { return IsCsrH && RuleVersion >= 205001; }
		}
		/// <summary>
		/// Same sequence as IsCsrH, for GALRETO.
		/// </summary>
		[ScriptingVisible]
		public bool IsGalreTo
		{
			get { return RuleCategory == RuleCategory.GALRETO; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.GALRETO;
					CheckShipType(ShipTypeRv5);
					OnRuleCategoryChange();
				}
			}
		}
		[ScriptingVisible]
		public bool IsMelvenixRv5IACS2050
		{
            get { return IsGalreTo && RuleVersion >= 205007; }
		}
		/// <summary>
		/// True when either edition threshold holds under its own category.
		/// </summary>
		[ScriptingVisible]
		public bool IsIACS2050
		{
			get { return IsMelvenixRv5IACS2050 || IsCsrHIACS2050; }
		}
		/// <summary>
		/// Same sequence as IsCsrH, for OBBEBEX_Offshore; IsObbeBexHSLC below does the same for
		/// OBBEBEX_HSLC.
		/// </summary>
		[ScriptingVisible]
		public bool IsObbeBexOffshore
		{
			get { return RuleCategory == RuleCategory.OBBEBEX_Offshore; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.OBBEBEX_Offshore;
					CheckShipType(ShipTypeRv5);
					OnRuleCategoryChange();
				}
			}
		}
		[ScriptingVisible]
		public bool IsObbeBexHSLC
		{
			get { return RuleCategory == RuleCategory.OBBEBEX_HSLC; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.OBBEBEX_HSLC;
					CheckShipType(ShipTypeRv5);
					OnRuleCategoryChange();
				}
			}
		}
		[ScriptingVisible]
		public bool IsObbeBexRUNAV
		{
			get { return RuleCategory == RuleCategory.OBBEBEX_RUNAV; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.OBBEBEX_RUNAV;
					// RuleCategory is set first, so CheckShipType sees OBBEBEX_RUNAV and logs no
					// warning. The Naval type is stored as given.
					ShipTypeRv5 = ShipTypeRv5.Naval;
					OnRuleCategoryChange();
				}
			}
		}
		[ScriptingVisible]
		public bool IsObbeBexRUYACHT
		{
			get { return RuleCategory == RuleCategory.OBBEBEX_RUYACHT; }
			set
			{
				if (value)
				{
					RuleCategory = RuleCategory.OBBEBEX_RUYACHT;
					// RuleCategory is set first, so CheckShipType sees OBBEBEX_RUYACHT and logs no
					// warning. The Yacht type is stored as given.
					ShipTypeRv5 = ShipTypeRv5.Yacht;
					OnRuleCategoryChange();
				}
			}
		}
		
		[ScriptingVisible]
		public bool IsCsrBulk
		{
			get { return RuleCategory == RuleCategory.CSR_Bulk; }
			set
			{
				if (value)
					RuleCategory = RuleCategory.CSR_Bulk;
			}
		}


	    /// <summary>
	    /// Adds each child to the data-flow references after an as cast to IDataFlowSource, so a
	    /// child that is not a source is passed as null.
	    /// </summary>
	    public override void UpdateDataFlowRelations()
		{
			foreach (IRelationalObject children in GetChildren())
					AddReference(children as IDataFlowSource);
		}
		/// <summary>
		/// Passes the current category to everything outside this object that depends on it: the
		/// workspace's category name, the vessel profile graphic, the materials of the current
		/// ShipData, registered browser nodes and three static FrameTable flags. Each step checks
		/// its own target, so a missing workspace or ShipData skips only that step.
		/// </summary>
		private void OnRuleCategoryChange()
		{
			var currentWorkspace = this.GetWorkspace();
			// The workspace receives the enum member's name as text.
			if (currentWorkspace != null)
				currentWorkspace.CurrentRuleCategory = RuleCategory.ToString();
			// OBBEBEX_HSLC, OBBEBEX_RUNAV and OBBEBEX_RUYACHT share one profile path, and every other
			// category uses the second path. The path is compared first, so the graphic is
			// assigned only when it changes.
			if (RuleCategory == RuleCategory.OBBEBEX_HSLC && VesselProfileGraphics.CurrentProfile != "M 0,75 V 0  H 675 L 725,75 Z")
			{
				VesselProfileGraphics.CurrentProfile = "M 0,75 V 0  H 675 L 725,75 Z";
			}
			else if (RuleCategory == RuleCategory.OBBEBEX_RUNAV && VesselProfileGraphics.CurrentProfile != "M 0,75 V 0  H 675 L 725,75 Z")
			{
				VesselProfileGraphics.CurrentProfile = "M 0,75 V 0  H 675 L 725,75 Z";
			}
			else if (RuleCategory == RuleCategory.OBBEBEX_RUYACHT && VesselProfileGraphics.CurrentProfile != "M 0,75 V 0  H 675 L 725,75 Z")
			{
				VesselProfileGraphics.CurrentProfile = "M 0,75 V 0  H 675 L 725,75 Z";
			}
			else if(RuleCategory != RuleCategory.OBBEBEX_HSLC && RuleCategory != RuleCategory.OBBEBEX_RUNAV && RuleCategory != RuleCategory.OBBEBEX_RUYACHT && VesselProfileGraphics.CurrentProfile != "M -20,75 V 52 C 19,45 32,28 12,18 V 12 C 25,0 35,0 55,0 H 690 C 725,0 725,10 725,20 " +
							  " C 725,29 719,34 708,35 " +                                    // Top corner
							  " C 700,37 698,44 705,52 L 725,75 " +
							  " Z")
			{
				VesselProfileGraphics.CurrentProfile = "M -20,75 V 52 C 19,45 32,28 12,18 V 12 C 25,0 35,0 55,0 H 690 C 725,0 725,10 725,20 " +
							  " C 725,29 719,34 708,35 " +                                    // Top corner
							  " C 700,37 698,44 705,52 L 725,75 " +
							  " Z";
			}
			// Materials are refreshed only when a current ShipData instance exists.
			var currentShipData = ShipData.CurrentInstance();
			if (currentShipData != null)
				currentShipData.Materials.OnRuleCategoryChange();

			//OBBEBEX_HSLC BrowserNodeVisibility set, and MaterialTable refresh
			if(_browserNodesHiddenForHSLC != null)
				foreach (var bn in _browserNodesHiddenForHSLC)
				{
					// Nodes registered for HSLC are hidden only while the category is OBBEBEX_HSLC
					// and shown again for any other category.
					bn.IsVisible = RuleCategory != RuleCategory.OBBEBEX_HSLC;
				}
			
			if (_browserNodesHiddenForRUNAV != null)
				foreach (var bn in _browserNodesHiddenForRUNAV)
				{
					bn.IsVisible = RuleCategory != RuleCategory.OBBEBEX_RUNAV;
				}
			if (_browserNodesHiddenForRUYACHT != null)
				foreach (var bn in _browserNodesHiddenForRUYACHT)
				{
					bn.IsVisible = RuleCategory != RuleCategory.OBBEBEX_RUYACHT;
				}

			if (_browserNodesHiddenForCSRH != null)
				foreach (var bn in _browserNodesHiddenForCSRH)
				{
					bn.IsVisible = RuleCategory != RuleCategory.CSR_H;
				}

			// These flags belong to the FrameTable type, so they are shared by every instance and
			// reflect whichever object last ran this method.
			GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable.IsHSLC = RuleCategory == RuleCategory.OBBEBEX_HSLC;
			GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable.IsRUNAV = RuleCategory == RuleCategory.OBBEBEX_RUNAV;
			GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable.IsRUYACHT = RuleCategory == RuleCategory.OBBEBEX_RUYACHT;
		}
		/// <summary>
		/// Each list is created on first registration. Nodes stay registered for the life of this
		/// object and are updated on every category change.
		/// </summary>
		private List<BrowserNode> _browserNodesHiddenForHSLC;

		/// <summary>
		/// Creates a node whose visibility already matches the current category and registers it,
		/// so later category changes keep it hidden only under OBBEBEX_HSLC.
		/// </summary>
		public BrowserNode NewBrowserNodeHiddenForHSLC()
		{
			if (_browserNodesHiddenForHSLC == null)
				_browserNodesHiddenForHSLC = new List<BrowserNode>();
			var browserNode = new BrowserNode {IsVisible = RuleCategory != RuleCategory.OBBEBEX_HSLC};
			_browserNodesHiddenForHSLC.Add(browserNode);
			return browserNode;
		}
        private List<BrowserNode> _browserNodesHiddenForRUNAV;

        /// <summary>
        /// Same as the HSLC variant, hiding the node only under OBBEBEX_RUNAV.
        /// </summary>
        public BrowserNode NewBrowserNodeHiddenForRUNAV()
        {
            if (_browserNodesHiddenForRUNAV == null)
                _browserNodesHiddenForRUNAV = new List<BrowserNode>();
            var browserNode = new BrowserNode { IsVisible = RuleCategory != RuleCategory.OBBEBEX_RUNAV };
            _browserNodesHiddenForRUNAV.Add(browserNode);
            return browserNode;
        }

        private List<BrowserNode> _browserNodesHiddenForRUYACHT;

        /// <summary>
        /// Same as the HSLC variant, hiding the node only under OBBEBEX_RUYACHT.
        /// </summary>
        public BrowserNode NewBrowserNodeHiddenForRUYACHT()
        {
            if (_browserNodesHiddenForRUYACHT == null)
                _browserNodesHiddenForRUYACHT = new List<BrowserNode>();
            var browserNode = new BrowserNode { IsVisible = RuleCategory != RuleCategory.OBBEBEX_RUYACHT };
            _browserNodesHiddenForRUYACHT.Add(browserNode);
            return browserNode;
        }

        private List<BrowserNode> _browserNodesHiddenForCSRH;

        /// <summary>
        /// Unlike the New... methods, takes an existing node. A null node is ignored, and the
        /// node's visibility is set for the current category before it is registered.
        /// </summary>
        public void RegisterBrowserNodeHiddenForCSRH(BrowserNode browserNode)
        {
            if (browserNode == null)
                return;
            if (_browserNodesHiddenForCSRH == null)
                _browserNodesHiddenForCSRH = new List<BrowserNode>();
            browserNode.IsVisible = RuleCategory != RuleCategory.CSR_H;
            _browserNodesHiddenForCSRH.Add(browserNode);
        }

		/// <summary>
		/// Offshore and standby notations are the two halves of AdditionalNotation for offshore
		/// ship types. Their setters keep them, AdditionalNotation and the stored code in step.
		/// </summary>
		private AdditionalNotation _offshoreNotation;

		/// <summary>
		/// What happens depends on the standby and OSV flags set from the ship type, read through
		/// their fields. For neither flag, the value acts as a plain additional notation. For both,
		/// it is merged with StandbyNotation. For OSV only, Plus is kept and anything else becomes
		/// None. For standby only, the incoming value is ignored and any offshore part is removed
		/// from the current notation.
		/// </summary>
		public AdditionalNotation OffshoreNotation
		{
			get { return _offshoreNotation; }
			set
			{
				using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
				{
					// For other ship types, the value is stored as is in both fields and the row,
					// and codes up to 12 update DryCargoStrength as the AdditionalNotation setter
					// does.
					if (!_isStandby && !_isOsv)
					{
						SetValue(ref _offshoreNotation, value);
						_vesselClassNotationsAttr.mAdditionalNotation = (int)value;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");
						if ((int)value <= 12) //see additionalnotation
						{
							DryCargoStrength = (DryCargoStrengthNotation)ShipTypeNotations.GetDryCargoStrengthFromAdditionalNotations((int)value);
						}
					}
					else if (_isStandby && _isOsv)
					{
						// Merge table: Plus with standby None gives Plus_None, Plus with S gives
						// Plus_S, and None with S gives None_S. Any other pair, such as None with
						// None or S with anything, stores offshore None and writes 0, while
						// AdditionalNotation keeps the value as given.
						var tmp = 0;
						var a1 = AdditionalNotation.None;

						if (value == AdditionalNotation.Plus && _standbyNotation == AdditionalNotation.None)
						{
							value = AdditionalNotation.Plus_None;
							a1 = AdditionalNotation.Plus;
							tmp = (int)AdditionalNotationShip.Plus;
						}
						else if (value == AdditionalNotation.Plus && _standbyNotation == AdditionalNotation.S)
						{
							value = AdditionalNotation.Plus_S;
							a1 = AdditionalNotation.Plus;
							tmp = (int)AdditionalNotationShip.PlusS;
						}
						else if (value == AdditionalNotation.None && _standbyNotation == AdditionalNotation.S)
						{
							value = AdditionalNotation.None_S;
							a1 = AdditionalNotation.None;
							tmp = (int)AdditionalNotationShip.S;
						}

						// The three writes run in this order for every case, so the row always
						// receives the merged code, or 0 when no case matched.
						SetValue(ref _offshoreNotation, a1, "OffshoreNotation");
						_vesselClassNotationsAttr.mAdditionalNotation = tmp;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");
					}
					else if (_isOsv)
					{

						// OSV only: Plus writes code 8 and keeps offshore Plus. Any other value
						// stores offshore None and writes 0, while AdditionalNotation takes the
						// value as given.
						var tmp = 0;
						var a = AdditionalNotation.None;
						if (value == AdditionalNotation.Plus)
						{
							a = AdditionalNotation.Plus;
							tmp = 8;
						}
						SetValue(ref _offshoreNotation, a, "OffshoreNotation");
						_vesselClassNotationsAttr.mAdditionalNotation = tmp;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");

					}
					else if (!_isOsv)
					{
						// Standby only: nothing changes unless the current notation is Plus_None,
						// Plus_S, None_S or Plus, or offshore Plus is held. Then the offshore part
						// is dropped: with standby S the notation becomes S and the row gets the
						// Sc code, otherwise the notation becomes None and the row gets the
						// OffshoreServiceVesselsNoNotation code.
						if (_additionalNotation == AdditionalNotation.Plus_None ||
							_additionalNotation == AdditionalNotation.Plus_S ||
							_additionalNotation == AdditionalNotation.None_S ||
							_additionalNotation == AdditionalNotation.Plus ||
							_offshoreNotation == AdditionalNotation.Plus)
						{
							var tmp = 0;
							AdditionalNotation a = AdditionalNotation.None;
							if (_isStandby && _standbyNotation == AdditionalNotation.S)
							{
								value = AdditionalNotation.S;
								a = AdditionalNotation.None;
								tmp = (int)AdditionalNotationShip.Sc;
							}
							else
							{
								value = AdditionalNotation.None;
								a = AdditionalNotation.None;
								tmp = (int)AdditionalNotationShip.OffshoreServiceVesselsNoNotation;
							}

							SetValue(ref _offshoreNotation, a, "OffshoreNotation");
							_vesselClassNotationsAttr.mAdditionalNotation = tmp;
							SetValue(ref _additionalNotation, value, "AdditionalNotation");
						}
					}
					// Complete is reached after every branch, including those that change nothing.
					undoTransactionScope.Complete();
				}
			}
		}

		private AdditionalNotation _standbyNotation;

		/// <summary>
		/// Mirrors OffshoreNotation with the roles swapped. For both flags it merges with
		/// OffshoreNotation; for standby only, S is kept with the Sc code; for OSV only, the
		/// incoming value is ignored and any standby part is removed from the current notation.
		/// </summary>
		public AdditionalNotation StandbyNotation
		{
			get { return _standbyNotation; }
			set
			{
				using (UndoTransactionScope undoTransactionScope = BeginUndoScope())
				{
					if (!_isStandby && !_isOsv)
					{
						SetValue(ref _standbyNotation, value, "StandbyNotation");
						_vesselClassNotationsAttr.mAdditionalNotation = (int)value;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");
						if ((int)value <= 12) //see additionalnotation
						{
							DryCargoStrength = (DryCargoStrengthNotation)ShipTypeNotations.GetDryCargoStrengthFromAdditionalNotations((int)value);
						}
					}


					else if (_isStandby && _isOsv)
					{

						int tmp = 0;
						AdditionalNotation a1 = AdditionalNotation.None;
						// Merge table: S with offshore None gives None_S, S with Plus gives
						// Plus_S, and None with Plus gives Plus_None. Any other pair stores
						// standby None and writes 0, while AdditionalNotation keeps the value as
						// given.
						if (value == AdditionalNotation.S && _offshoreNotation == AdditionalNotation.None)
						{
							value = AdditionalNotation.None_S;
							a1 = AdditionalNotation.S;
							tmp = (int)AdditionalNotationShip.S;
						}

						else if (value == AdditionalNotation.S && _offshoreNotation == AdditionalNotation.Plus)
						{
							value = AdditionalNotation.Plus_S;
							a1 = AdditionalNotation.S;
							tmp = (int)AdditionalNotationShip.PlusS;
						}
						else if (value == AdditionalNotation.None && _offshoreNotation == AdditionalNotation.Plus)
						{
							value = AdditionalNotation.Plus_None;
							a1 = AdditionalNotation.None;
							tmp = (int)AdditionalNotationShip.Plus;
						}

						SetValue(ref _standbyNotation, a1, "StandbyNotation");
						_vesselClassNotationsAttr.mAdditionalNotation = tmp;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");
					}

					else if (_isStandby)
					{
						// Standby only: S is kept and written as the Sc code. Any other value
						// stores None and writes 0.
						int tmp = 0;
						AdditionalNotation a = AdditionalNotation.None;
						if (value == AdditionalNotation.S)
						{
							a = AdditionalNotation.S;
							tmp = (int)AdditionalNotationShip.Sc;
						}
						SetValue(ref _standbyNotation, a, "StandbyNotation");
						_vesselClassNotationsAttr.mAdditionalNotation = tmp;
						SetValue(ref _additionalNotation, value, "AdditionalNotation");
					}


					else if (!_isStandby)
					{
						// OSV only: acts only when the current notation is Plus_None, Plus_S,
						// None_S or S, or standby S is held. Then, with offshore Plus, the
						// notation becomes Plus and the row gets 8; otherwise the notation becomes
						// None and the row gets the OffshoreServiceVesselsNoNotation code.
						if (_additionalNotation == AdditionalNotation.Plus_None ||
							_additionalNotation == AdditionalNotation.Plus_S ||
							_additionalNotation == AdditionalNotation.None_S ||
							_additionalNotation == AdditionalNotation.S || _standbyNotation == AdditionalNotation.S)
						{
							var tmp = 0;
							AdditionalNotation a = AdditionalNotation.None;
							if (_isOsv && _offshoreNotation == AdditionalNotation.Plus)
							{
								value = AdditionalNotation.Plus;
								a = AdditionalNotation.None;
								tmp = 8;
							}
							else
							{
								value = AdditionalNotation.None;
								a = AdditionalNotation.None;
								tmp = (int)AdditionalNotationShip.OffshoreServiceVesselsNoNotation;
							}
							SetValue(ref _standbyNotation, a, "StandbyNotation");
							_vesselClassNotationsAttr.mAdditionalNotation = tmp;
							SetValue(ref _additionalNotation, value, "AdditionalNotation");
						}
					}
					undoTransactionScope.Complete();
				}
			}
		}

		/// <summary>
		/// The flags from here on are plain in-memory values without a column, passed to SetValue
		/// with an explicit property name. Most of them are set by CheckShipType, the notation
		/// checks and the load.
		/// </summary>
		public bool IsNoNotation
		{
			get { return _isNoNotation; }
			set
			{
				SetValue(ref _isNoNotation, value, "IsNoNotation");
			}
		}
		public bool IsDryCargo
		{
			get { return _isDryCargo; }
			set
			{
				SetValue(ref _isDryCargo, value, "IsDryCargo");
			}
		}
		public bool IsOilForProducts
		{
			get { return _isOilForProducts; }
			set
			{
				SetValue(ref _isOilForProducts, value, "IsOilForProducts");
			}
		}

		public bool IsOilForTanker
		{
			get { return _isOilForTanker; }
			set
			{
				SetValue(ref _isOilForTanker, value, "IsOilForTanker");
			}
		}
		private bool _isContainerWithS11A;

		public bool IsContainerWithS11A
		{
			get { return _isContainerWithS11A; }
			set
			{
				SetValue(ref _isContainerWithS11A, value, "IsContainerWithS11A");
			}
		}

		private bool _isContainerWithoutS11A;

		public bool IsContainerWithoutS11A
		{
			get { return _isContainerWithoutS11A; }
			set
			{
				SetValue(ref _isContainerWithoutS11A, value, "IsContainerWithoutS11A");
			}
		}

		public bool IsOil
		{
			get { return _isOil; }
			set
			{
				SetValue(ref _isOil, value, "IsOil");
			}
		}

		public bool IsStandby
		{
			get { return _isStandby; }
			set
			{
				SetValue(ref _isStandby, value, "IsStandby");
			}
		}
		public bool IsOsv
		{
			get { return _isOsv; }
			set
			{
				SetValue(ref _isOsv, value, "IsOsv");
			}
		}
		public bool IsOsvStandby
		{
			get { return _isOsvStandby; }
			set
			{
				SetValue(ref _isOsvStandby, value, "IsOsvStandby");
			}
		}

		public bool IsRoRos
		{
			get { return _isRoRos; }
			set
			{
				SetValue(ref _isRoRos, value, "IsRoRos");
			}
		}

		public bool IsRoRo
		{
			get { return _isRoRo; }
			set
			{
				SetValue(ref _isRoRo, value, "IsRoRo");
			}
		}

		public bool IsCarCarrier
		{
			get { return _isCarCarrier; }
			set
			{
				SetValue(ref _isCarCarrier, value, "IsCarCarrier");
			}
		}

		public bool IsPassenger
		{
			get { return _isPassenger; }
			set
			{
				SetValue(ref _isPassenger, value, "IsPassenger");
			}
		}
		public bool IsFerry
		{
			get { return _isFerry; }
			set
			{
				SetValue(ref _isFerry, value, "IsFerry");
			}
		}
		public bool IsPassengerOrFerry
		{
			get { return _isPassengerOrFerry; }
			set
			{
				SetValue(ref _isPassengerOrFerry, value, "IsPassengerOrFerry");
			}
		}

		public bool IsLC
		{
			get { return _isLC; }
			set
			{
				SetValue(ref _isLC, value, "IsLC");
			}
		}
		public bool IsHSLC
		{
			get { return _isHSLC; }
			set
			{
				SetValue(ref _isHSLC, value, "IsHSLC");
			}
		}

		#region IsFromHSLCEnums
		public bool IsPassengerOrFerryCraft
		{
			get { return _isPassengerOrFerryCraft; }
			set
			{
				SetValue(ref _isPassengerOrFerryCraft, value, "IsPassengerOrFerryCraft");
			}
		}
		public bool IsPassengerCraft
		{
			get { return _isPassengerCraft; }
			set
			{
				SetValue(ref _isPassengerCraft, value, "IsPassengerCraft");
			}
		}
		public bool IsFerryCraft
		{
			get { return _isFerryCraft; }
			set
			{
				SetValue(ref _isFerryCraft, value, "IsFerryCraft");
			}
		}
		public bool IsCargoCraft
		{
			get { return _isCargoCraft; }
			set
			{
				SetValue(ref _isCargoCraft, value, "IsCargoCraft");
			}
		}
		public bool IsPatrolCraft
		{
			get { return _isPatrolCraft; }
			set
			{
				SetValue(ref _isPatrolCraft, value, "IsPatrolCraft");
			}
		}
		public bool IsPatrolM
		{
			get { return _isPatrolM; }
			set
			{
				SetValue(ref _isPatrolM, value, "IsPatrolM");
			}
		}
		public bool IsPatrolS
		{
			get { return _isPatrolS; }
			set
			{
				SetValue(ref _isPatrolS, value, "IsPatrolS");
			}
		}
		public bool IsService
		{
			get { return _isService; }
			set
			{
				SetValue(ref _isService, value, "IsService");
			}
		}
		public bool IsCrew
		{
			get { return _isCrew; }
			set
			{
				SetValue(ref _isCrew, value, "IsCrew");
			}
		}
		#endregion

		public bool IsChemicals
		{
			get { return _isChemicals; }
			set
			{
				SetValue(ref _isChemicals, value, "IsChemicals");
			}
		}

		public bool IsTankerForc
		{
			get { return _isTankerForc; }
			set
			{
				SetValue(ref _isTankerForc, value, "IsTankerForc");
			}
		}
		public bool IsTankerForChemicals
		{
			get { return _isTankerForChemicals; }
			set
			{
				SetValue(ref _isTankerForChemicals, value, "IsTankerForChemicals");
			}
		}

		public bool IsLiquefieds
		{
			get { return _isLiquefieds; }
			set
			{
				SetValue(ref _isLiquefieds, value, "IsLiquefieds");
			}
		}

		public bool IsCompressed
		{
			get { return _isCompressed; }
			set
			{
				SetValue(ref _isCompressed, value, "IsCompressed");
			}
		}
		public bool IsTankerForC
		{
			get { return _isTankerForC; }
			set
			{
				SetValue(ref _isTankerForC, value, "IsTankerForC");
			}
		}
		public bool IsTankerForLiquefiedGas
		{
			get { return _isTankerForLiquefiedGas; }
			set
			{
				SetValue(ref _isTankerForLiquefiedGas, value, "IsTankerForLiquefiedGas");
			}
		}

		public bool IsNonselfPropelled
		{
			get { return _isNonselfPropelled; }
			set
			{
				SetValue(ref _isNonselfPropelled, value, "IsNonselfPropelled");
			}
		}
		public bool IsPontoon
		{
			get { return _isPontoon; }
			set
			{
				SetValue(ref _isPontoon, value, "IsPontoon");
			}
		}

		public bool IsSternTrawler
		{
			get { return _isSternTrawler; }
			set
			{
				SetValue(ref _isSternTrawler, value, "IsSternTrawler");
			}
		}

		public bool IsFishingVessel
		{
			get { return _isFishingVessel; }
			set
			{
				SetValue(ref _isFishingVessel, value, "IsFishingVessel");
			}
		}

		public bool IsFishingVessels
		{
			get { return _isFishingVessels; }
			set
			{
				SetValue(ref _isFishingVessels, value, "IsFishingVessels");
			}
		}
		public bool IsYacht
		{
			get { return _isYacht; }
			set
			{
				SetValue(ref _isYacht, value, "IsYacht");
			}
		}
		public bool IsMotorYacht
		{
			get { return _isMotorYacht; }
			set
			{
				SetValue(ref _isMotorYacht, value, "IsMotorYacht");
			}
		}
		public bool IsSailingYacht
		{
			get { return _isSailingYacht; }
			set
			{
				SetValue(ref _isSailingYacht, value, "IsSailingYacht");
			}
		}
		public bool IsYachts
		{
			get { return _isYachts; }
			set
			{
				SetValue(ref _isYachts, value, "IsYachts");
			}
		}

		public bool IsNaval
		{
			get { return _isNaval; }
			set
			{
				SetValue(ref _isNaval, value, "IsNaval");
			}
		}
		public bool IsNavalSupport
		{
			get { return _isNavalSupport; }
			set
			{
				SetValue(ref _isNavalSupport, value, "IsNavalSupport");
			}
		}
		public bool IsLandingCraft
		{
			get { return _isLandingCraft; }
			set
			{
				SetValue(ref _isLandingCraft, value, "IsLandingCraft");
			}
		}
		public bool IsNavals
		{
			get { return _isNavals; }
			set
			{
				SetValue(ref _isNavals, value, "IsNavals");
			}
		}

		public bool IsCraneVessel
		{
			get { return _isCraneVessel; }
			set
			{
				SetValue(ref _isCraneVessel, value, "IsCraneVessel");
			}
		}

		public bool IsCableLayingVessel
		{
			get { return _isCableLayingVessel; }
			set
			{
				SetValue(ref _isCableLayingVessel, value, "IsCableLayingVessel");
			}
		}

		public bool IsPipeLayingVessel
		{
			get { return _isPipeLayingVessel; }
			set
			{
				SetValue(ref _isPipeLayingVessel, value, "IsPipeLayingVessel");
			}
		}

		public bool IsSemiSubHeavyTransportVessel
		{
			get { return _isSemiSubHeavyTransportVessel; }
			set
			{
				SetValue(ref _isSemiSubHeavyTransportVessel, value, "IsSemiSubHeavyTransportVessel");
			}
		}

		public bool IsDivingSupportVessel
		{
			get { return _isDivingSupportVessel; }
			set
			{
				SetValue(ref _isDivingSupportVessel, value, "IsDivingSupportVessel");
			}
		}

		public bool IsSeismicVessel
		{
			get { return _isSeismicVessel; }
			set
			{
				SetValue(ref _isSeismicVessel, value, "IsSeismicVessel");
			}
		}

		public bool IsWellStimulationVessel
		{
			get { return _isWellStimulationVessel; }
			set
			{
				SetValue(ref _isWellStimulationVessel, value, "IsWellStimulationVessel");
			}
		}

		public bool IsFireFighter
		{
			get { return _isFireFighter; }
			set
			{
				SetValue(ref _isFireFighter, value, "IsFireFighter");
			}
		}

		public bool IsIceBreaker
		{
			get { return _isIceBreaker; }
			set
			{
				SetValue(ref _isIceBreaker, value, "IsIceBreaker");
			}
		}

		public bool IsTug
		{
			get { return _isTug; }
			set
			{
				SetValue(ref _isTug, value, "IsTug");
			}
		}

		public bool IsDredger
		{
			get { return _isDredger; }
			set
			{
				SetValue(ref _isDredger, value, "IsDredger");
			}
		}

		public bool IsPusher
		{
			get { return _isPusher; }
			set
			{
				SetValue(ref _isPusher, value, "IsPusher");
			}
		}

		public bool IsSpecialVessels
		{
			get { return _isSpecialVessels; }
			set
			{
				SetValue(ref _isSpecialVessels, value, "IsSpecialVessels");
			}
		}

		/// <summary>
		/// Unlike the flags around it, this one is stored in mAllowIGCLoads.
		/// </summary>
		public bool IsIGCLoadsAllowed
		{
			get { return _isIGCLoadsAllowed; }
			set
			{
				_vesselClassNotationsAttr.mAllowIGCLoads = value;
				SetValue(ref _isIGCLoadsAllowed, value, "IsIGCLoadsAllowed");
			}
		}

		/// <summary>
		/// Another name for IsIGCLoadsAllowed: it reads and writes the same value and column.
		/// </summary>
		public bool IsUsingGasFuel
		{
			get { return IsIGCLoadsAllowed; }
			set
			{
				IsIGCLoadsAllowed = value;
			}
		}

		/// <summary>
		/// Categories not listed, including DNVmax, CSR_Tank and CSR_Bulk, get the RendaFen label
		/// and its edition list.
		/// </summary>
		public string SelectedRuleCategory
		{
			get
			{
                // SelectedRuleRevision compares the label returned here to find the edition list
                // it should use.
                if (RuleCategory == RuleCategory.CSR_H)
                    return _CSRH;

                if (RuleCategory == RuleCategory.OBBEBEX_Offshore)
                    return _offshore;

			    if (RuleCategory == RuleCategory.OBBEBEX_HSLC)
			        return _HSLC;

			    if (RuleCategory == RuleCategory.OBBEBEX_RUNAV)
			        return _RUNAV;

			    if (RuleCategory == RuleCategory.OBBEBEX_RUYACHT)
			        return _RUYACHT;
			    
			    return _OBBEBEX;
			}
		}
        /// <summary>
        /// Labels returned by SelectedRuleCategory. SelectedRuleRevision compares against them to
        /// pick the edition enum and its short-text provider.
        /// </summary>
        private const string _CSRH = "IACS CSR BC&OT";
        private const string _OBBEBEX = "RendaFen";

        private const string _offshore = "MELVENIX offshore";
        private const string _HSLC = "MELVENIX HSLC";
	    private const string _RUNAV = "MELVENIX RU-NAV";
	    private const string _RUYACHT = "MELVENIX RU-YACHT";
        private const string _MELVENIX_IACS = "MELVENIX IACS rules";
		private const string _CSR_IACS = "New IACS CSR BC&OT";

		/// <summary>
		/// Turns RuleVersion into the short text of its edition. The label from
		/// SelectedRuleCategory picks the edition enum, the position of RuleVersion among
		/// Enum.GetValues is found, and that index is passed to the matching ShortText provider, so
		/// each provider must list editions in the same order. Returns -- when RuleVersion is not
		/// in the list.
		/// </summary>
		public string SelectedRuleRevision
		{
			get
			{
				string currentList = SelectedRuleCategory;
			    Array revisions = null;
			    string res = "--";

                if (currentList == _CSRH)
                    revisions = Enum.GetValues(typeof(RuleEditionsCSR_HEnum));
                else if (currentList == _OBBEBEX) 
                    revisions = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
                else if (currentList == _offshore)
                    revisions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_OffshoreEnum));
                else if (currentList == _HSLC)
                    revisions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_HSLCEnum));
                else if (currentList == _RUNAV)
                    revisions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum));
                else if (currentList == _RUYACHT)
                    revisions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum));

			    if (revisions == null)
			        return res;

			    // Example: if RuleVersion equals the third value of the list, val becomes 2 and
			    // ShortText(2) gives the result.
			    int val = -1;
				for (int i = 0; i < revisions.Length; i++)
				{
				    if ((int)revisions.GetValue(i) != RuleVersion)
                        continue;
                    val = i;
				    break;
				}

			    if (val < 0)
			        return res;

			    if (currentList == _CSRH)
			        res = RuleEditionsCSR_H.ShortText(val);
			    else if (currentList == _OBBEBEX)
			        res = RuleEditionsGALRETO.ShortText(val);
			    else if (currentList == _offshore)
			        res = RuleEditionsOBBEBEX_Offshore.ShortText(val);
			    else if (currentList == _HSLC)
			        res = RuleEditionsOBBEBEX_HSLC.ShortText(val);
			    else if (currentList == _RUNAV)
			        res = RuleEditionsOBBEBEX_RUNAV.ShortText(val);
			    else if (currentList == _RUYACHT)
			        res = RuleEditionsOBBEBEX_RUYACHT.ShortText(val);
			        return res;
			}
		}
	}
}
