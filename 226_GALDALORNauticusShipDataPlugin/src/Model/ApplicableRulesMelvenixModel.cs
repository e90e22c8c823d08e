/*
 * Turns the rule-related settings of a CsisShipData into bound values that can be read and written
 * one by one. The constructor caches the class-notation, principal-data and ship-data attribute
 * objects and then builds the bindings in one pass. Most bindings map a single property by
 * expression; hand-written setter and initializer lambdas cover settings that drive two fields,
 * two flags that share one rule code, and a flag derived from another setting. Grab is the only
 * member not stored in a property, being rebuilt on every read.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class ApplicableRulesMelvenixModel : PluginModelBase, IApplicableRulesMelvenixModel
    {
        /// <summary>
        /// Kept so that some bindings reach attribute objects through the ship data on each call
        /// rather than through the cached fields below.
        /// </summary>
        private readonly CsisShipData _csisShipData;
        private readonly ShipDataDS.CVesselClassNotationsAttr _vesselClassNotationsAttr;
        private readonly ShipDataDS.CVesselPrincipleDataAttr _vesselPrincipleDataAttr;
        private readonly ShipDataDS.CVesselShipDataAttr _vesselShipDataAttr;

        public ApplicableRulesMelvenixModel(CsisShipData csisShipData)
        {
            // Checked first, since every field and binding below dereferences it.
            if (csisShipData == null)
            {
                throw new ArgumentNullException("csisShipData");
            }
            _csisShipData = csisShipData;
            _vesselClassNotationsAttr = _csisShipData.CVesselClassNotationsAttr;
            _vesselPrincipleDataAttr = _csisShipData.CVesselPrincipleDataAttr;
            _vesselShipDataAttr = _csisShipData.CVesselShipDataAttr;

            // Runs last because the binding lambdas capture the fields assigned above.
            BindClassPropertiesToShipData();
        }

        public BooleanBoundValue IbPlus { get; private set; }

        public BooleanBoundValue Conversion { get; private set; }

        public BooleanBoundValue Offshore { get; private set; }

        public BooleanBoundValue SmallShips { get; private set; }

        public BooleanBoundValue LargeShips { get; private set; }

        public BoundValueWithSelection<Tankers.Types> Tanker { get; private set; }

        public BooleanBoundValue Ore { get; private set; }

        public BooleanBoundValue Barge { get; private set; }

        public BooleanBoundValue Supply { get; private set; }

        public BoundValueWithSelection<HSLCTypes.Types> Hslc { get; private set; }

        public BooleanBoundValue Esp { get; private set; }

        public BooleanBoundValue Pwdk { get; private set; }

        public BoundValueWithSelection<RestrictedServiceTypes> ServiceRestrictions { get; private set; }

        public BoundValueWithSelection<IceClass.Types> Ice { get; private set; }

        public BoundValueWithSelection<EnhancedStrength.Types> EnhancedStrength { get; private set; }

        public BoundValueWithSelection<double> HeavyLiquid { get; private set; }

        public BoundValueWithSelection<GrabLoadingIBxTypes.Types> Grab2007 { get; private set; }

        public BooleanBoundValue ContainerCarrier { get; private set; }

        public BooleanBoundValue LargeDeckOpenings { get; private set; }

        public BooleanBoundValue SlenderShip { get; private set; }

        public BoundValue<double> AgeAtConversion { get; private set; }

        public BooleanBoundValue ShipUnit1A1 { get; private set; }

        public BoundValueWithSelection<int> BulkCarrier { get; private set; }

        public BoundValueWithSelection<string> Holds { get; private set; }

        public BoundValue<string> BallastHolds { get; private set; }

        public BoundValueWithSelection<double> Grab
        {
            get
            {
                // Each read constructs a new instance from null setter and initializer actions, so
                // this model keeps no grab value and callers never receive the same object twice.
                return new BoundValueWithSelection<double>((Action<double>)null, (Action<BoundValue<double>>)null);
            }
        }

        public BoundValueWithSelection<double> MaxCargoDensity { get; private set; }

        public BooleanBoundValue NoMp { get; private set; }

        private void BindClassPropertiesToShipData()
        {
            // SmallShips and LargeShips share mRuleClassCode: code 1 selects small, code 2 selects
            // large, and any other code leaves both false. Setting either flag to false writes
            // nothing, so clearing one leaves the code unchanged; only setting the other flag to
            // true moves it.
            SmallShips = new BooleanBoundValue(
                (bool val) =>
                {
                    if(val)
                    {
                        _csisShipData.CVesselPrincipleDataAttr.mRuleClassCode = 1;
                    }
                },
                (val) => val.Value = _vesselPrincipleDataAttr.mRuleClassCode == 1);

            LargeShips = new BooleanBoundValue(
                (bool val) =>
                {
                    if (val)
                    {
                        _csisShipData.CVesselPrincipleDataAttr.mRuleClassCode = 2;
                    }
                },
                (val) => val.Value = _vesselPrincipleDataAttr.mRuleClassCode == 2);
            
            // The setter action ignores writes, and the value is the inverse of mOffshoreShip
            // taken at reset, for example an offshore ship gives false. It does not follow later
            // changes made through Offshore until ResetValue runs again.
            ShipUnit1A1 = new BooleanBoundValue((val) => { },
                                                (val) => val.Value = !_csisShipData.CVesselClassNotationsAttr.mOffshoreShip);

            // The BooleanBoundValue bindings built from property expressions read their property
            // at construction and write the same value straight back to it.
            Offshore = new BooleanBoundValue(_csisShipData.CVesselClassNotationsAttr, () => _csisShipData.CVesselClassNotationsAttr.mOffshoreShip);
            Tanker = new BoundValueWithSelection<Tankers.Types>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mTanker, 0, (Tankers.Types)1);
            Ore = new BooleanBoundValue(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mOre);
            Barge = new BooleanBoundValue(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mBarge);
            Supply = new BooleanBoundValue(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mSupply);
            BallastHolds = new BoundValue<string>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mWaterBallastHoldsSea);
            BulkCarrier = new BoundValueWithSelection<int>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mBulkCarrier, 0, 13);

            EnhancedStrength = new BoundValueWithSelection<EnhancedStrength.Types>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mES, 0, (EnhancedStrength.Types)1);
            Esp = new BooleanBoundValue(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mEnhServiceProgram);
            Conversion = new BooleanBoundValue(_vesselShipDataAttr, () => _vesselShipDataAttr.mConversion);
            // The property value is unboxed to double, so the property must be exactly that type
            // or an InvalidCastException is thrown during construction.
            AgeAtConversion = new BoundValue<double>(_vesselShipDataAttr, () => _vesselShipDataAttr.mAgeAtConversion);

            Grab2007 = new BoundValueWithSelection<GrabLoadingIBxTypes.Types>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mGrabLoadingIBx, 0, (GrabLoadingIBxTypes.Types)3);
            // One value drives two fields: mRuleRegisterNotRO takes the number and
            // mRuleRegisterNotHL is set when it is non-zero, so 1.8 sets the flag and 0 clears it.
            // Loading reads only mRuleRegisterNotRO.
            HeavyLiquid = new BoundValueWithSelection<double>(
                (val) =>
                {
                    _vesselClassNotationsAttr.mRuleRegisterNotRO = val;
                    _vesselClassNotationsAttr.mRuleRegisterNotHL = val != 0;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mRuleRegisterNotRO);

           
            // mEmptyHolds takes the text, and mEmptyHoldsOpt follows whether any text is present:
            // "2,4" makes it true, while null or an empty string makes it false. Loading reads
            // only mEmptyHolds.
            Holds = new BoundValueWithSelection<string>(
                (val) =>
                {
                    _vesselClassNotationsAttr.mEmptyHolds = val;
                    _vesselClassNotationsAttr.mEmptyHoldsOpt = String.IsNullOrEmpty(val) == false;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mEmptyHolds, string.Empty, string.Empty);
            
            Hslc = new BoundValueWithSelection<HSLCTypes.Types>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mHSLC, 0, (HSLCTypes.Types)1);
            Ice = new BoundValueWithSelection<IceClass.Types>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mIceCode, 0, (IceClass.Types)6);
            // These flags use explicit lambdas instead of property expressions; each one writes
            // and reads a single class-notation field, and construction writes the loaded value
            // back to that field.
            ContainerCarrier = new BooleanBoundValue(
                (val) =>
                {
                    _vesselClassNotationsAttr.mContainer = val;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mContainer);
            LargeDeckOpenings = new BooleanBoundValue(
                (val) =>
                {
                    _vesselClassNotationsAttr.mLargeDeckOpenings = val;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mLargeDeckOpenings);
            NoMp = new BooleanBoundValue(
                (val) =>
                {
                    _vesselClassNotationsAttr.mNoMP = val;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mNoMP);
            Pwdk = new BooleanBoundValue(
                (val) =>
                {
                    _vesselClassNotationsAttr.mRuleRegisterNotPWDK = val;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mRuleRegisterNotPWDK);
            SlenderShip = new BooleanBoundValue(
                (val) =>
                {
                    _vesselClassNotationsAttr.mCBLessThan07 = val;
                },
                (val) => val.Value = _vesselClassNotationsAttr.mCBLessThan07);
            // Works like HeavyLiquid: mUseMaxCargoDensity is true only for a non-zero density, so
            // writing 0 clears it while mMaxCargoDensity still stores 0.
            MaxCargoDensity = new BoundValueWithSelection<double>(
                (val) =>
                    {
                        _vesselClassNotationsAttr.mMaxCargoDensity = val;
                        _vesselClassNotationsAttr.mUseMaxCargoDensity = val != 0;
                    },
                (val) => val.Value = _vesselClassNotationsAttr.mMaxCargoDensity);
            ServiceRestrictions = new BoundValueWithSelection<RestrictedServiceTypes>(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mServiceCode, 0, (RestrictedServiceTypes)10);
            IbPlus = new BooleanBoundValue(_vesselClassNotationsAttr, () => _vesselClassNotationsAttr.mRuleRegisterNotIBPLUS);
        }
    }
}
