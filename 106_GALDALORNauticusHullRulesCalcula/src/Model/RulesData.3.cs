/*
 * Part of RulesData that loads ship particulars from the plugin workspace into the
 * rule-calculation fields, tracks which rule set entry is selected, and hands out lazily built
 * sub-models for each rule section. GetCsisData finds the first ShipData in the current workspace
 * and copies dimensions, service codes, class-notation flags and a displacement into this
 * instance. It then replaces ShipHM with a new Ship built from the same data. The rule-set members
 * share three fields: _ruleSetEntry, _comboRuleSetEntry and _oldRuleSetEntry. Each public setter
 * keeps the current and combo fields in step, while the "Without" methods write the fields without
 * the property-change path. Every model property builds its model from this instance on first
 * read, caches it, and is excluded from XML serialization by XmlIgnore.
 */
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        /// <summary>
        ///     Retrieves the latest ShipData from the current workspace and propagates it to this class's attributes
        /// </summary>
        public void GetCsisData()
        {
            // The cast runs before the null check, so a missing workspace raises the
            // NullReferenceException below. A workspace that is not a CompositeConcept fails at
            // the cast instead.
            var workspace = (CompositeConcept)GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance() ?? throw new NullReferenceException("Workspace not found.");
            // Only the first ShipData child is used and any others are ignored. If there is none,
            // the method throws rather than returning.
            var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault() ?? throw new NullReferenceException("Ship Data not found in Workspace");

            // Quit here if csis ship data is null or nullref will happen. (ex: when Ship Data plugin has not been opened)
            if (shipData.CsisShipData == null)
                return;

            // The rule scantling length comes from mLrule. The single draught mT is then copied
            // into four fields (mTSC, mRuYacht_TH, mRuYacht_T, mRuNaval_T), so all four hold the
            // same value after this call.
            this.mScantLen.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mLrule;
            this.mTSC.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mT;
            this.mRuYacht_TH.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mT;
            this.mRuYacht_T.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mT;
            this.mRuNaval_T.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mT;
            // A zero mLpp is filled in on the shared ship data object itself, not on this class.
            // For example, with mLrule 80 and mLpp 0, mLpp becomes 80 for every other reader of
            // that ShipData.
            if (shipData.CsisShipData.CVesselPrincipleDataAttr.mLpp == 0)
            {
                shipData.CsisShipData.CVesselPrincipleDataAttr.mLpp = this.mScantLen.ValueInMeter;
            }
            // Breadth falls back to 0 when the source flags mBwl as null. mRuYacht_BW is copied
            // from mBreadth afterwards, so it gets the resolved value, including that 0.
            this.mBreadth.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.IsmBwlNull() ? 0 : shipData.CsisShipData.CVesselPrincipleDataAttr.mBwl;
            this.mRuYacht_BW.ValueInMeter = this.mBreadth.ValueInMeter;
            // mCB is needed before the displacement block below, where it enters the fallback
            // product.
            this.mCB = shipData.CsisShipData.CVesselPrincipleDataAttr.mCbHSLC;
            this.mDepth.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mD;
            // Depth and height both take mD, so they are equal after loading.
            this.mHeight.ValueInMeter = shipData.CsisShipData.CVesselPrincipleDataAttr.mD;
            this.mV0 = shipData.CsisShipData.CVesselShipDataAttr.mV;
            // The yacht check decides which enum interprets the service code. mRSA stores the enum
            // name as text; a code with no matching enum member turns into its number as text.
            if (shipData.CsisShipData.IsOBBEBEX_RUYACHT())
            {
                this.mRSA = ((RUYACHTRestrictedServiceType)shipData.CsisShipData.CVesselClassNotationsAttr.mRUYACHTServiceCode).ToString();
            }
            else
            {
                this.mRSA = ((RUNAVRestrictedServiceType)shipData.CsisShipData.CVesselClassNotationsAttr.mRUNAVServiceCode).ToString();
            }
            // The HSLC service code is stored as text on its own and does not depend on the yacht
            // check above.
            this.mRSAHSLC = shipData.CsisShipData.HSLCServiceCode.ToString();
            this.mIsBilgeKeel = shipData.CsisShipData.CVesselShipDataAttr.mBilge;
            this.mGZ.ValueInMeter = shipData.CsisShipData.CVesselShipDataAttr.mGm;
            // The cast to int drops any fraction, so a design life of 25.7 becomes 25.
            this.mN_years = (int)shipData.CsisShipData.CVesselShipDataAttr.mFatDesignlife;
            // mDelta is only rewritten when it differs from its target value. The target is the
            // source displacement when that is non-zero, and the product L·T·B·CB·1.025 when the
            // source is zero. If mDelta already equals its target it is left as it is, so either
            // way it ends up equal to the target.
            if ((shipData.CsisShipData.CVesselShipDataAttr.mDisplacementHSLC != 0d && this.mDelta != shipData.CsisShipData.CVesselShipDataAttr.mDisplacementHSLC)
                || (shipData.CsisShipData.CVesselShipDataAttr.mDisplacementHSLC == 0d && this.mDelta != (this.mScantLen.ValueInMeter * this.mTSC.ValueInMeter * this.mBreadth.ValueInMeter * this.mCB * 1.025)))
            {
                // When the source value is zero, this first sets mDelta to 0. The branch below
                // then replaces that 0 with the computed product.
                this.mDelta = shipData.CsisShipData.CVesselShipDataAttr.mDisplacementHSLC;
                if (this.mDelta == 0d)
                {
                    // Worked example: scantling length 100, draught 5, breadth 20 and CB 0.6 give
                    // 100·5·20·0.6 = 6000, and 6000·1.025 = 6150. A zero breadth, for example from
                    // a null mBwl, makes the result 0.
                    this.mDelta = this.mScantLen.ValueInMeter * this.mTSC.ValueInMeter * this.mBreadth.ValueInMeter * this.mCB * 1.025;
                }
            }
            // A notation flag that the source marks as null is read as false rather than as the
            // stored boolean. mCN_HMONG and mWIV_UseGammaDU follow the same rule.
            this.mCN_WIV = !shipData.CsisShipData.CVesselClassNotationsAttr.IsmWIVNull() && shipData.CsisShipData.CVesselClassNotationsAttr.mWIV;
            this.mCN_HMONG = !shipData.CsisShipData.CVesselClassNotationsAttr.IsmHMONGNull() && shipData.CsisShipData.CVesselClassNotationsAttr.mHMONG;
            // These numeric WIV values are copied without a null-flag check, unlike the boolean
            // flags around them.
            this.mWIV_V = shipData.CsisShipData.CVesselClassNotationsAttr.mGammaWH_V;
            this.mWIV_Alpha = shipData.CsisShipData.CVesselClassNotationsAttr.mGammaWH_Alpha;
            this.mWIV_UseGammaDU = !shipData.CsisShipData.CVesselClassNotationsAttr.IsmUseGammaDUNull() && shipData.CsisShipData.CVesselClassNotationsAttr.mUseGammaDU;
            this.mWIV_GammaDU = shipData.CsisShipData.CVesselClassNotationsAttr.mGammaDU;

            // Create/update Ship class with csisShipData
            var csisShip = new Hull.CsisModel.CsisShip(shipData.CsisShipData.VesselId);
            // The CsisShip is keyed by VesselId and filled from the same CsisShipData that was
            // read above.
            csisShip.SetShipData(shipData.CsisShipData);
            // Each successful call drops the previous ShipHM and builds a new Ship. Init runs only
            // after CsisShip has been assigned.
            this.ShipHM = new Ship();
            this.ShipHM.CsisShip = csisShip;
            this.ShipHM.Init();
        }

        /// <summary>
        /// Bindable flag backed by _isRuleSetDelete. The setter writes the field and then routes
        /// the value through the base SetValue helper, using an expression that names this
        /// property.
        /// </summary>
        public bool IsRuleSetDelete
        {
            get => _isRuleSetDelete;
            set
            {
                _isRuleSetDelete = value;
                SetValue(ref _isRuleSetDelete, value, () => IsRuleSetDelete);
            }
        }

        /// <summary>
        /// Same pattern as IsRuleSetDelete, backed by _isRuleSetSort.
        /// </summary>
        public bool IsRuleSetSort
        {
            get => _isRuleSetSort;
            set
            {
                _isRuleSetSort = value;
                SetValue(ref _isRuleSetSort, value, () => IsRuleSetSort);
            }
        }

        /// <summary>
        /// Same pattern as IsRuleSetDelete, backed by _isRuleSetCreate.
        /// </summary>
        public bool IsRuleSetCreate
        {
            get => _isRuleSetCreate;
            set
            {
                _isRuleSetCreate = value;
                SetValue(ref _isRuleSetCreate, value, () => IsRuleSetCreate);
            }
        }

        /// <summary>
        /// Same pattern as IsRuleSetDelete, backed by _isRuleSetChange.
        /// </summary>
        public bool IsRuleSetChange
        {
            get => _isRuleSetChange;
            set
            {
                _isRuleSetChange = value;
                SetValue(ref _isRuleSetChange, value, () => IsRuleSetChange);
            }
        }

        /// <summary>
        /// There is no setter. Callers change the list in place, and the getter always returns the
        /// same instance once it has been created.
        /// </summary>
        public ObservableCollection<RuleSetEntry> RuleSetEntryList
        {
            get
            {
                // The collection is created on first read, so reading through this property never
                // yields null.
                if (_ruleSetEntryList == null)
                {
                    _ruleSetEntryList = new ObservableCollection<RuleSetEntry>();
                }

                return _ruleSetEntryList;
            }
        }

        /// <summary>
        /// Returns the previously selected entry only while it is still in the rule set list;
        /// otherwise it clears that record and returns null. This method reads the backing field
        /// _ruleSetEntryList directly and does not go through the lazy RuleSetEntryList getter.
        /// </summary>
        public RuleSetEntry GetOldRuleSetEntry()
        {
            // For example, if the old entry is A and the list is [A, B], A is returned. Once A has
            // been removed from the list, the old record is cleared and null is returned.
            if (!_ruleSetEntryList.Contains(this._oldRuleSetEntry))
            {
                this._oldRuleSetEntry = null;
            }
            else if (this._oldRuleSetEntry == null)
            {
                // This branch is reached only when the list contains a null element and the old
                // record is null. In that case the current entry becomes the old record.
                this._oldRuleSetEntry = this._ruleSetEntry;
            }

            return _oldRuleSetEntry;
        }

        /// <summary>
        /// Used for Rule Set Combo Box only. (Do not use with other purposes)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuleSetEntry ComboRuleSetEntry
        {
            get => _comboRuleSetEntry;
            set
            {
                // The combo field is stored and notified first. The check below then compares the
                // new value with the current entry.
                SetValue(ref _comboRuleSetEntry, value, () => ComboRuleSetEntry);

                // When the value differs, it is assigned through the RuleSetEntry property, so the
                // old entry is recorded and that property's change is raised. The RuleSetEntry
                // setter writes _comboRuleSetEntry directly, so the two setters do not call each
                // other in a loop.
                if (_ruleSetEntry != value)
                {
                    RuleSetEntry = _comboRuleSetEntry;
                }
            }
        }

        /// <summary>
        /// Changes only the combo selection. _ruleSetEntry and _oldRuleSetEntry stay as they were,
        /// so the combo and the current entry can differ afterwards.
        /// </summary>
        public void SetComboRuleSetEntryWithoutRuleSetEntry(RuleSetEntry value)
        {
            SetValue(ref _comboRuleSetEntry, value, () => ComboRuleSetEntry);
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuleSetEntry RuleSetEntry
        {
            get => _ruleSetEntry;
            set
            {
                // The old entry is recorded whenever a current entry exists, even if the new value
                // is the same. For example, assigning A while A is current sets the old record to
                // A.
                if (_ruleSetEntry != null)
                {
                    this._oldRuleSetEntry = _ruleSetEntry;
                }

                // SetValue, and so the change path, runs only on a real change. The combo field is
                // then synced directly, without raising ComboRuleSetEntry.
                if (_ruleSetEntry != value)
                {
                    SetValue(ref _ruleSetEntry, value, () => RuleSetEntry);
                    _comboRuleSetEntry = _ruleSetEntry;
                }
            }
        }

        /// <summary>
        /// Use this method if you do not want to have RuleSetEntry changed method invoked.
        /// </summary>
        public void SetRuleSetEntryWithoutRefresh(RuleSetEntry value)
        {
            // The old entry is recorded the same way as in the RuleSetEntry setter.
            if (_ruleSetEntry != null)
            {
                _oldRuleSetEntry = _ruleSetEntry;
            }

            // Both fields are written directly, so neither RuleSetEntry nor ComboRuleSetEntry goes
            // through SetValue.
            _ruleSetEntry = value;
            _comboRuleSetEntry = _ruleSetEntry;
        }

        public void SetRuleSetEntryNull()
        {
            // Clears the current and combo fields without going through SetValue. _oldRuleSetEntry
            // is kept, so GetOldRuleSetEntry can still return the previous entry while it remains
            // in the list.
            this._ruleSetEntry = null;
            this._comboRuleSetEntry = null;
        }

        /// <summary>
        /// The design model is built on first read with this RulesData passed to its constructor,
        /// then cached in _rulesDesignModel. Assigning null makes the next read build a fresh one.
        /// Every model property below follows this pattern.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RulesDesignModel RulesDesignModel
        {
            get
            {
                // This null check runs on each read, but a model is constructed only once per
                // RulesData unless the setter clears or replaces it.
                if (_rulesDesignModel == null)
                {
                    _rulesDesignModel = new RulesDesignModel(this);
                }
                return _rulesDesignModel;
            }
            set
            {
                _rulesDesignModel = value;
            }
        }

        /// <summary>
        /// Lazily built bending model, cached in _rulesBendingModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RulesBendingModel RulesBendingModel
        {
            get
            {
                if (_rulesBendingModel == null)
                {
                    _rulesBendingModel = new RulesBendingModel(this);
                }
                return _rulesBendingModel;
            }
            set
            {
                _rulesBendingModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RulesS11AIyModel RulesS11AIyModel
        {
            get
            {
                if (_rulesS11AIyModel == null)
                {
                    _rulesS11AIyModel = new RulesS11AIyModel(this);
                }
                return _rulesS11AIyModel;
            }
            set
            {
                _rulesS11AIyModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RulesS11ASigPermModel RulesS11ASigPermModel
        {
            get
            {
                if (_rulesS11ASigPermModel == null)
                {
                    _rulesS11ASigPermModel = new RulesS11ASigPermModel(this);
                }
                return _rulesS11ASigPermModel;
            }
            set
            {
                _rulesS11ASigPermModel = value;
            }
        }

        /// <summary>
        /// The backing field here is named _rulesPt5Ch2HGUS rather than after the property. Code
        /// that touches the field directly must use that name.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RulesPt5Ch2Model RulesPt5Ch2Model
        {
            get
            {
                if (_rulesPt5Ch2HGUS == null)
                {
                    _rulesPt5Ch2HGUS = new RulesPt5Ch2Model(this);
                }
                return _rulesPt5Ch2HGUS;
            }
            set
            {
                _rulesPt5Ch2HGUS = value;
            }
        }

        /// <summary>
        /// Lazily built load-factor model, cached in _IACSLoadCalculationFactorsModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IACSLoadCalculationFactorsModel IACSLoadCalculationFactorsModel
        {
            get
            {
                if (_IACSLoadCalculationFactorsModel == null)
                {
                    _IACSLoadCalculationFactorsModel = new IACSLoadCalculationFactorsModel(this);
                }
                return _IACSLoadCalculationFactorsModel;
            }
            set
            {
                _IACSLoadCalculationFactorsModel = value;
            }
        }

        /// <summary>
        /// Lazily built pressures model, cached in _IACSPressuresModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IACSPressuresModel IACSPressuresModel
        {
            get
            {
                if (_IACSPressuresModel == null)
                {
                    _IACSPressuresModel = new IACSPressuresModel(this);
                }
                return _IACSPressuresModel;
            }
            set
            {
                _IACSPressuresModel = value;
            }
        }

        /// <summary>
        /// Lazily built info model, cached in _rulesInfoModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RulesInfoModel RulesInfoModel
        {
            get
            {
                if (_rulesInfoModel == null)
                {
                    _rulesInfoModel = new RulesInfoModel(this);
                }
                return _rulesInfoModel;
            }
            set
            {
                _rulesInfoModel = value;
            }
        }

        #region OBBEBEX_RUNAVAL

        /// <summary>
        /// First of the RuNaval section models. Like the models above, each one is built from this
        /// instance on first read and skipped by the XML serializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1GeneralDataModel RuNavalPt3Ch1GeneralDataModel
        {
            get
            {
                if (_ruNavalPt3Ch1GeneralDataModel == null)
                {
                    _ruNavalPt3Ch1GeneralDataModel = new RuNavalPt3Ch1GeneralDataModel(this);
                }
                return _ruNavalPt3Ch1GeneralDataModel;
            }
            set
            {
                _ruNavalPt3Ch1GeneralDataModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1StiffenerAsWelModel RuNavalPt3Ch1StiffenerAsWelModel
        {
            get
            {
                if (_ruNavalPt3Ch1StiffenerAsWelModel == null)
                {
                    _ruNavalPt3Ch1StiffenerAsWelModel = new RuNavalPt3Ch1StiffenerAsWelModel(this);
                }
                return _ruNavalPt3Ch1StiffenerAsWelModel;
            }
            set
            {
                _ruNavalPt3Ch1StiffenerAsWelModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1GirderAsWelModel RuNavalPt3Ch1GirderAsWelModel
        {
            get
            {
                if (_ruNavalPt3Ch1GirderAsWelModel == null)
                {
                    _ruNavalPt3Ch1GirderAsWelModel = new RuNavalPt3Ch1GirderAsWelModel(this);
                }
                return _ruNavalPt3Ch1GirderAsWelModel;
            }
            set
            {
                _ruNavalPt3Ch1GirderAsWelModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1PillarsModel RuNavalPt3Ch1PillarsModel
        {
            get
            {
                if (_ruNavalPt3Ch1PillarsModel == null)
                {
                    _ruNavalPt3Ch1PillarsModel = new RuNavalPt3Ch1PillarsModel(this);
                }
                return _ruNavalPt3Ch1PillarsModel;
            }
            set
            {
                _ruNavalPt3Ch1PillarsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1AccelerationModel RuNavalPt3Ch1AccelerationModel
        {
            get
            {
                if (_ruNavalPt3Ch1AccelerationModel == null)
                {
                    _ruNavalPt3Ch1AccelerationModel = new RuNavalPt3Ch1AccelerationModel(this);
                }
                return _ruNavalPt3Ch1AccelerationModel;
            }
            set
            {
                _ruNavalPt3Ch1AccelerationModel = value;
            }
        }

        /// <summary>
        /// Lazily built sea loads model, cached in _ruNavalPt3Ch1SeaLoadsModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1SeaLoadsModel RuNavalPt3Ch1SeaLoadsModel
        {
            get
            {
                if (_ruNavalPt3Ch1SeaLoadsModel == null)
                {
                    _ruNavalPt3Ch1SeaLoadsModel = new RuNavalPt3Ch1SeaLoadsModel(this);
                }
                return _ruNavalPt3Ch1SeaLoadsModel;
            }
            set
            {
                _ruNavalPt3Ch1SeaLoadsModel = value;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1DeckLoadsModel RuNavalPt3Ch1DeckLoadsModel
        {
            get
            {
                if (_ruNavalPt3Ch1DeckLoadsModel == null)
                {
                    _ruNavalPt3Ch1DeckLoadsModel = new RuNavalPt3Ch1DeckLoadsModel(this);
                }
                return _ruNavalPt3Ch1DeckLoadsModel;
            }
            set
            {
                _ruNavalPt3Ch1DeckLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1TankLoadsModel RuNavalPt3Ch1TankLoadsModel
        {
            get
            {
                if (_ruNavalPt3Ch1TankLoadsModel == null)
                {
                    _ruNavalPt3Ch1TankLoadsModel = new RuNavalPt3Ch1TankLoadsModel(this);
                }
                return _ruNavalPt3Ch1TankLoadsModel;
            }
            set
            {
                _ruNavalPt3Ch1TankLoadsModel = value;
            }
        }


        /// <summary>
        /// Lazily built hull girder loads model, cached in _ruNavalPt3Ch1HullGirderLoadsModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1HullGirderLoadsModel RuNavalPt3Ch1HullGirderLoadsModel
        {
            get
            {
                if (_ruNavalPt3Ch1HullGirderLoadsModel == null)
                {
                    _ruNavalPt3Ch1HullGirderLoadsModel = new RuNavalPt3Ch1HullGirderLoadsModel(this);
                }
                return _ruNavalPt3Ch1HullGirderLoadsModel;
            }
            set
            {
                _ruNavalPt3Ch1HullGirderLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1UltimateLoadsModel RuNavalPt3Ch1UltimateLoadsModel
        {
            get
            {
                if (_ruNavalPt3Ch1UltimateLoadsModel == null)
                {
                    _ruNavalPt3Ch1UltimateLoadsModel = new RuNavalPt3Ch1UltimateLoadsModel(this);
                }
                return _ruNavalPt3Ch1UltimateLoadsModel;
            }
            set
            {
                _ruNavalPt3Ch1UltimateLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1HGStressModel RuNavalPt3Ch1HGStressModel
        {
            get
            {
                if (_ruNavalPt3Ch1HGStressModel == null)
                {
                    _ruNavalPt3Ch1HGStressModel = new RuNavalPt3Ch1HGStressModel(this);
                }
                return _ruNavalPt3Ch1HGStressModel;
            }
            set
            {
                _ruNavalPt3Ch1HGStressModel = value;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1MinThicknessModel RuNavalPt3Ch1MinThicknessModel
        {
            get
            {
                if (_ruNavalPt3Ch1MinThicknessModel == null)
                {
                    _ruNavalPt3Ch1MinThicknessModel = new RuNavalPt3Ch1MinThicknessModel(this);
                }
                return _ruNavalPt3Ch1MinThicknessModel;
            }
            set
            {
                _ruNavalPt3Ch1MinThicknessModel = value;
            }
        }

        /// <summary>
        /// Last RuNaval model. It follows the same cache-on-first-read pattern, backed by
        /// _ruNavalPt3Ch1PlateThicknessModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuNavalPt3Ch1PlateThicknessModel RuNavalPt3Ch1PlateThicknessModel
        {
            get
            {
                if (_ruNavalPt3Ch1PlateThicknessModel == null)
                {
                    _ruNavalPt3Ch1PlateThicknessModel = new RuNavalPt3Ch1PlateThicknessModel(this);
                }
                return _ruNavalPt3Ch1PlateThicknessModel;
            }
            set
            {
                _ruNavalPt3Ch1PlateThicknessModel = value;
            }
        }
        #endregion

        #region OBBEBEX_RUYACHT
        /// <summary>
        /// First of the RuYacht section models. Each one is cached in its own field and rebuilt
        /// only after the setter stores null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect2HullGirderLoadsModel RuYachtPt3Ch3Sect2HullGirderLoadsModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect2HullGirderLoadsModel == null)
                {
                    _ruYachtPt3Ch3Sect2HullGirderLoadsModel = new RuYachtPt3Ch3Sect2HullGirderLoadsModel(this);
                }
                return _ruYachtPt3Ch3Sect2HullGirderLoadsModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect2HullGirderLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect2SeaPressuresModel RuYachtPt3Ch3Sect2SeaPressuresModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect2SeaPressuresModel == null)
                {
                    _ruYachtPt3Ch3Sect2SeaPressuresModel = new RuYachtPt3Ch3Sect2SeaPressuresModel(this);
                }
                return _ruYachtPt3Ch3Sect2SeaPressuresModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect2SeaPressuresModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect2DeckLoadsModel RuYachtPt3Ch3Sect2DeckLoadsModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect2DeckLoadsModel == null)
                {
                    _ruYachtPt3Ch3Sect2DeckLoadsModel = new RuYachtPt3Ch3Sect2DeckLoadsModel(this);
                }
                return _ruYachtPt3Ch3Sect2DeckLoadsModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect2DeckLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect2TankPressuresModel RuYachtPt3Ch3Sect2TankPressuresModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect2TankPressuresModel == null)
                {
                    _ruYachtPt3Ch3Sect2TankPressuresModel = new RuYachtPt3Ch3Sect2TankPressuresModel(this);
                }
                return _ruYachtPt3Ch3Sect2TankPressuresModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect2TankPressuresModel = value;
            }
        }

        /// <summary>
        /// Lazily built general data model, cached in _ruYachtPt3Ch3Sect3GeneralDataModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3GeneralDataModel RuYachtPt3Ch3Sect3GeneralDataModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3GeneralDataModel == null)
                {
                    _ruYachtPt3Ch3Sect3GeneralDataModel = new RuYachtPt3Ch3Sect3GeneralDataModel(this);
                }
                return _ruYachtPt3Ch3Sect3GeneralDataModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3GeneralDataModel = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3AccelerationModel RuYachtPt3Ch3Sect3AccelerationModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3AccelerationModel == null)
                {
                    _ruYachtPt3Ch3Sect3AccelerationModel = new RuYachtPt3Ch3Sect3AccelerationModel(this);
                }
                return _ruYachtPt3Ch3Sect3AccelerationModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3AccelerationModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3HullGirderLoadsModel RuYachtPt3Ch3Sect3HullGirderLoadsModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3HullGirderLoadsModel == null)
                {
                    _ruYachtPt3Ch3Sect3HullGirderLoadsModel = new RuYachtPt3Ch3Sect3HullGirderLoadsModel(this);
                }
                return _ruYachtPt3Ch3Sect3HullGirderLoadsModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3HullGirderLoadsModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3SeaPressuresModel RuYachtPt3Ch3Sect3SeaPressuresModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3SeaPressuresModel == null)
                {
                    _ruYachtPt3Ch3Sect3SeaPressuresModel = new RuYachtPt3Ch3Sect3SeaPressuresModel(this);
                }
                return _ruYachtPt3Ch3Sect3SeaPressuresModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3SeaPressuresModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3TankPressuresModel RuYachtPt3Ch3Sect3TankPressuresModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3TankPressuresModel == null)
                {
                    _ruYachtPt3Ch3Sect3TankPressuresModel = new RuYachtPt3Ch3Sect3TankPressuresModel(this);
                }
                return _ruYachtPt3Ch3Sect3TankPressuresModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3TankPressuresModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch3Sect3DeckLoadsModel RuYachtPt3Ch3Sect3DeckLoadsModel
        {
            get
            {
                if (_ruYachtPt3Ch3Sect3DeckLoadsModel == null)
                {
                    _ruYachtPt3Ch3Sect3DeckLoadsModel = new RuYachtPt3Ch3Sect3DeckLoadsModel(this);
                }
                return _ruYachtPt3Ch3Sect3DeckLoadsModel;
            }
            set
            {
                _ruYachtPt3Ch3Sect3DeckLoadsModel = value;
            }
        }
        /// <summary>
        /// Lazily built plate thickness model, cached in _ruYachtPt3Ch4Sect3PlateThicknessModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch4Sect3PlateThicknessModel RuYachtPt3Ch4Sect3PlateThicknessModel
        {
            get
            {
                if (_ruYachtPt3Ch4Sect3PlateThicknessModel == null)
                {
                    _ruYachtPt3Ch4Sect3PlateThicknessModel = new RuYachtPt3Ch4Sect3PlateThicknessModel(this);
                }
                return _ruYachtPt3Ch4Sect3PlateThicknessModel;
            }
            set
            {
                _ruYachtPt3Ch4Sect3PlateThicknessModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch4Sect3StiffenerAshrWelModel RuYachtPt3Ch4Sect3StiffenerAshrWelModel
        {
            get
            {
                if (_ruYachtPt3Ch4Sect3StiffenerAshrWelModel == null)
                {
                    _ruYachtPt3Ch4Sect3StiffenerAshrWelModel = new RuYachtPt3Ch4Sect3StiffenerAshrWelModel(this);
                }
                return _ruYachtPt3Ch4Sect3StiffenerAshrWelModel;
            }
            set
            {
                _ruYachtPt3Ch4Sect3StiffenerAshrWelModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch4Sect3GirderAshrWelModel RuYachtPt3Ch4Sect3GirderAshrWelModel
        {
            get
            {
                if (_ruYachtPt3Ch4Sect3GirderAshrWelModel == null)
                {
                    _ruYachtPt3Ch4Sect3GirderAshrWelModel = new RuYachtPt3Ch4Sect3GirderAshrWelModel(this);
                }
                return _ruYachtPt3Ch4Sect3GirderAshrWelModel;
            }
            set
            {
                _ruYachtPt3Ch4Sect3GirderAshrWelModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch4Sect3PillarsModel RuYachtPt3Ch4Sect3PillarsModel
        {
            get
            {
                if (_ruYachtPt3Ch4Sect3PillarsModel == null)
                {
                    _ruYachtPt3Ch4Sect3PillarsModel = new RuYachtPt3Ch4Sect3PillarsModel(this);
                }
                return _ruYachtPt3Ch4Sect3PillarsModel;
            }
            set
            {
                _ruYachtPt3Ch4Sect3PillarsModel = value;
            }
        }

        /// <summary>
        /// Lazily built fibre matrix model, cached in _ruYachtPt3Ch5Sect6FibreMatrixModel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch5Sect6FibreMatrixModel RuYachtPt3Ch5Sect6FibreMatrixModel
        {
            get
            {
                if (_ruYachtPt3Ch5Sect6FibreMatrixModel == null)
                {
                    _ruYachtPt3Ch5Sect6FibreMatrixModel = new RuYachtPt3Ch5Sect6FibreMatrixModel(this);
                }
                return _ruYachtPt3Ch5Sect6FibreMatrixModel;
            }
            set
            {
                _ruYachtPt3Ch5Sect6FibreMatrixModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch5Sect6PlyModel RuYachtPt3Ch5Sect6PlyModel
        {
            get
            {
                if (_ruYachtPt3Ch5Sect6PlyModel == null)
                {
                    _ruYachtPt3Ch5Sect6PlyModel = new RuYachtPt3Ch5Sect6PlyModel(this);
                }
                return _ruYachtPt3Ch5Sect6PlyModel;
            }
            set
            {
                _ruYachtPt3Ch5Sect6PlyModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch5Sect6CoreModel RuYachtPt3Ch5Sect6CoreModel
        {
            get
            {
                if (_ruYachtPt3Ch5Sect6CoreModel == null)
                {
                    _ruYachtPt3Ch5Sect6CoreModel = new RuYachtPt3Ch5Sect6CoreModel(this);
                }
                return _ruYachtPt3Ch5Sect6CoreModel;
            }
            set
            {
                _ruYachtPt3Ch5Sect6CoreModel = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch5Sect6PanelBendingModel RuYachtPt3Ch5Sect6PanelBendingModel
        {
            get
            {
                if (_ruYachtPt3Ch5Sect6PanelBendingModel == null)
                {
                    _ruYachtPt3Ch5Sect6PanelBendingModel = new RuYachtPt3Ch5Sect6PanelBendingModel(this);
                }
                return _ruYachtPt3Ch5Sect6PanelBendingModel;
            }
            set
            {
                _ruYachtPt3Ch5Sect6PanelBendingModel = value;
            }
        }

        /// <summary>
        /// Last model in the class. It is created from this instance on first read and cached in
        /// _ruYachtPt3Ch5Sect6BeamBendingModel until replaced through the setter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuYachtPt3Ch5Sect6BeamBendingModel RuYachtPt3Ch5Sect6BeamBendingModel
        {
            get
            {
                if (_ruYachtPt3Ch5Sect6BeamBendingModel == null)
                {
                    _ruYachtPt3Ch5Sect6BeamBendingModel = new RuYachtPt3Ch5Sect6BeamBendingModel(this);
                }
                return _ruYachtPt3Ch5Sect6BeamBendingModel;
            }
            set
            {
                _ruYachtPt3Ch5Sect6BeamBendingModel = value;
            }
        }
        #endregion
    }
}
