using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    /// <summary>
    /// The data of one window calculation, the first child of its WindowPart: the ship values it overrides, the windows
    /// of the calculation, the named rule sets (each holding the whole calculation as a stored string) and the rule
    /// messages of the last refresh. Its models (example, calculation, rules info) are the pages of the part.
    /// </summary>
    public class WindowData : GenericDataBaseModel
    {
        private string _windowId;
        private double _scantLen;
        private double _lll;
        private double _cbll;
        private double _hN;
        private double _cb;
        private double _b;
        private double _d;
        private double _t;
        private int _iVesselType;
        private int _iServiceCode;
        private string _ruleMessages;
        private bool _isRuleSetDelete = true;
        private bool _isRuleSetSort = true;
        private bool _isRuleSetCreate = true;
        private bool _isRuleSetChange = true;
        private RelationalList<WindowCalcData> _windowCalcDataList;
        private ObservableCollection<RuleSetEntry> _ruleSetEntryList;
        private RuleSetEntry _ruleSetEntry;
        private RuleSetEntry _oldRuleSetEntry;
        private RuleSetEntry _comboRuleSetEntry;
        private ObservableCollection<RulesMissingEntry> _rulesGeneralShipDataList = new ObservableCollection<RulesMissingEntry>();
        private CalcModel _calcModel;
        private ExampleModel _exampleModel;
        private RulesInfoModel _rulesInfoModel;

        public WindowData()
        {
            InitDefaultValues();
        }

        public WindowData(CompositeConcept parent, string name) : base(parent, name)
        {
            InitDefaultValues();
            WindowId = name;
            // a new calculation is the rule set "Default", which is never deleted and stays first
            RuleSetEntryList.Add(new RuleSetEntry { Name = "Default", Description = "Default" });
            SetRuleSetEntryWithoutRefresh(RuleSetEntryList[0]);
        }

        /// <summary>Off while a stored rule set is loaded into the calculation, so its values are taken unchecked.</summary>
        [XmlIgnore]
        public bool IsPerformValidation { get; set; } = true;

        public string WindowId
        {
            get => _windowId;
            set => SetValue(ref _windowId, value, () => WindowId);
        }

        #region Ship data (the ship data's value beside the one used here)

        [XmlIgnore]
        public GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData ShipData => GetShipData();

        public double ScantLen
        {
            get => _scantLen;
            set => SetValue(ref _scantLen, value, () => ScantLen);
        }

        public double Lll
        {
            get => _lll;
            set => SetValue(ref _lll, value, () => Lll);
        }

        public double Cbll
        {
            get => _cbll;
            set => SetValue(ref _cbll, value, () => Cbll);
        }

        public double HN
        {
            get => _hN;
            set => SetValue(ref _hN, value, () => HN);
        }

        public double Cb
        {
            get => _cb;
            set => SetValue(ref _cb, value, () => Cb);
        }

        public double B
        {
            get => _b;
            set => SetValue(ref _b, value, () => B);
        }

        public double D
        {
            get => _d;
            set => SetValue(ref _d, value, () => D);
        }

        public double T
        {
            get => _t;
            set => SetValue(ref _t, value, () => T);
        }

        /// <summary>Integer backing value of VesselType, the form kept in the XML.</summary>
        public int IVesselType
        {
            get => _iVesselType;
            set
            {
                SetValue(ref _iVesselType, value, () => IVesselType);
                RaisePropertyChanged(() => VesselType);
            }
        }

        [XmlIgnore]
        public VesselType VesselType
        {
            get => VesselType.GetVesselTypeFromList(new VesselType((VesselType.EVesselType)_iVesselType).Value);
            set => IVesselType = (int)value.Value;
        }

        /// <summary>The vessel type the ship data's notation gives.</summary>
        [XmlIgnore]
        public string VesselTypeShip
        {
            get
            {
                var rules = ShipData?.ApplicableRules;
                if (rules == null)
                    return null;
                return VesselType.GetVesselTypeFromList(rules.IsPassenger ? VesselType.EVesselType.PassengerVessel : VesselType.EVesselType.CargoVessel).Name;
            }
        }

        /// <summary>Integer backing value of ServiceCode, the form kept in the XML.</summary>
        public int IServiceCode
        {
            get => _iServiceCode;
            set
            {
                SetValue(ref _iServiceCode, value, () => IServiceCode);
                RaisePropertyChanged(() => ServiceCode);
            }
        }

        [XmlIgnore]
        public ServiceCode ServiceCode
        {
            get => ServiceCode.GetServiceCodeFromList(new ServiceCode((RestrictedServiceType)_iServiceCode).Value);
            set => IServiceCode = (int)value.Value;
        }

        /// <summary>
        /// Takes the main dimensions, the block coefficient and the service code from the ship data of the workspace;
        /// nothing is taken while the workspace holds no ship data.
        /// </summary>
        public void GetCsisData()
        {
            var shipData = ShipData;
            if (shipData == null)
                return;

            var dimensions = shipData.MainDimensions;
            ScantLen = dimensions.L.ValueInMeter;
            Lll = dimensions.Lll.ValueInMeter;
            B = dimensions.B.ValueInMeter;
            D = dimensions.D.ValueInMeter;
            T = dimensions.T.ValueInMeter;
            Cb = dimensions.Cb;
            IServiceCode = (int)shipData.ApplicableRules.ServiceCode;
            RaisePropertyChanged(() => VesselTypeShip);
        }

        #endregion

        /// <summary>The windows of the calculation, one row each.</summary>
        public RelationalList<WindowCalcData> WindowCalcDataList =>
            _windowCalcDataList ?? (_windowCalcDataList = new RelationalList<WindowCalcData>(this, "WindowCalcDataList", true));

        #region Rule sets

        public bool IsRuleSetDelete
        {
            get => _isRuleSetDelete;
            set => SetValue(ref _isRuleSetDelete, value, () => IsRuleSetDelete);
        }

        public bool IsRuleSetSort
        {
            get => _isRuleSetSort;
            set => SetValue(ref _isRuleSetSort, value, () => IsRuleSetSort);
        }

        public bool IsRuleSetCreate
        {
            get => _isRuleSetCreate;
            set => SetValue(ref _isRuleSetCreate, value, () => IsRuleSetCreate);
        }

        public bool IsRuleSetChange
        {
            get => _isRuleSetChange;
            set => SetValue(ref _isRuleSetChange, value, () => IsRuleSetChange);
        }

        public ObservableCollection<RuleSetEntry> RuleSetEntryList =>
            _ruleSetEntryList ?? (_ruleSetEntryList = new ObservableCollection<RuleSetEntry>());

        /// <summary>
        /// The rule set shown; the one shown before is remembered, so that a switch can store the calculation in it
        /// before the new one is loaded.
        /// </summary>
        [XmlIgnore]
        public RuleSetEntry RuleSetEntry
        {
            get => _ruleSetEntry;
            set
            {
                if (_ruleSetEntry != null)
                    _oldRuleSetEntry = _ruleSetEntry;
                if (_ruleSetEntry == value)
                    return;
                SetValue(ref _ruleSetEntry, value, () => RuleSetEntry);
                _comboRuleSetEntry = _ruleSetEntry;
            }
        }

        /// <summary>The rule set shown before; null once it is no longer in the list.</summary>
        public RuleSetEntry GetOldRuleSetEntry()
        {
            if (!RuleSetEntryList.Contains(_oldRuleSetEntry))
                _oldRuleSetEntry = null;
            else if (_oldRuleSetEntry == null)
                _oldRuleSetEntry = _ruleSetEntry;
            return _oldRuleSetEntry;
        }

        /// <summary>The selection of the rule set combo; choosing another entry switches the rule set.</summary>
        [XmlIgnore]
        public RuleSetEntry ComboRuleSetEntry
        {
            get => _comboRuleSetEntry;
            set
            {
                SetValue(ref _comboRuleSetEntry, value, () => ComboRuleSetEntry);
                if (_ruleSetEntry != value)
                    RuleSetEntry = _comboRuleSetEntry;
            }
        }

        public void SetComboRuleSetEntryWithoutRuleSetEntry(RuleSetEntry value)
        {
            SetValue(ref _comboRuleSetEntry, value, () => ComboRuleSetEntry);
        }

        /// <summary>As setting RuleSetEntry, without telling anyone.</summary>
        public void SetRuleSetEntryWithoutRefresh(RuleSetEntry value)
        {
            if (_ruleSetEntry != null)
                _oldRuleSetEntry = _ruleSetEntry;
            _ruleSetEntry = value;
            _comboRuleSetEntry = _ruleSetEntry;
        }

        /// <summary>
        /// Copies each public stored (not XmlIgnore) property of another window data onto this one, but for those
        /// named in ignoreList; refreshing stays suppressed meanwhile.
        /// </summary>
        public void SetRulesData(WindowData newRulesData, string[] ignoreList)
        {
            var newProperties = newRulesData.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => !p.IsDefined(typeof(XmlIgnoreAttribute)))
                .Where(p => ignoreList == null || !ignoreList.Contains(p.Name));

            GenericBaseViewModelHelper.IsSuppressRefresh = true;
            foreach (var property in newProperties)
            {
                var target = GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (target != null && target.CanWrite && property.CanRead && target.GetIndexParameters().Length == 0)
                    target.SetValue(this, property.GetValue(newRulesData, null));
            }
            // the windows are a list without setter: its rows are taken over
            WindowCalcDataList.Clear();
            foreach (var window in newRulesData.WindowCalcDataList.ToList())
            {
                newRulesData.WindowCalcDataList.Remove(window);
                WindowCalcDataList.Add(window);
            }
            GenericBaseViewModelHelper.IsSuppressRefresh = false;
        }

        #endregion

        #region Rule messages

        /// <summary>The window calculation has no default inputs: a new one starts at zero.</summary>
        public override void InitDefaultValues()
        {
            DefaultValues = new Dictionary<string, string>();
        }

        /// <summary>Refreshes the rule messages after a change of the given model's data; true when refreshed.</summary>
        public bool Refresh(object model, string propertyName)
        {
            RefreshPre(true);
            RefreshPost();
            return true;
        }

        protected override void RefreshPre(bool iRefreshAll)
        {
            base.RefreshPre(iRefreshAll);
            if (RulesEntryList == null)
                RulesEntryList = new ObservableCollection<RulesEntry>();
        }

        protected override void RefreshPost()
        {
            base.RefreshPost();
            messageLog.Clear();
            RuleMessages = RulesWngListToString() + "\n" + RulesErrListToString() + "\n" + RulesDbgListToString() + "\n" + RulesVarListToString();
            RaisePropertyChanged(() => RulesEntryList);
            RaisePropertyChanged(() => RulesMissingEntryList);
            RaisePropertyChanged(() => RulesErrorList);
        }

        [XmlIgnore]
        public string RuleMessages
        {
            get => _ruleMessages;
            set => SetValue(ref _ruleMessages, value, () => RuleMessages);
        }

        /// <summary>The rule sections used, with their links.</summary>
        [XmlIgnore]
        public ObservableCollection<RulesEntry> RulesEntryList { get; set; }

        /// <summary>The ship data the calculation used, one row each (caption, symbol, value, unit).</summary>
        [XmlIgnore]
        public ObservableCollection<RulesMissingEntry> RulesGeneralShipDataList
        {
            get => _rulesGeneralShipDataList;
            set => _rulesGeneralShipDataList = value;
        }

        public string RulesListToString()
        {
            string result = "Used rule sections\n";
            foreach (var entry in RulesEntryList ?? new ObservableCollection<RulesEntry>())
                result += entry.LinkText + " " + entry.Text + "\n";
            return result;
        }

        public string RulesErrListToString()
        {
            string result = "ERROR:\n";
            foreach (RulesErrEntry item in RulesErrList)
                result += item.Text + "     : " + new WindowDataElement(this, item.Text).Caption + "\n";
            return result;
        }

        public string RulesWngListToString()
        {
            string result = "WARNING:\n";
            foreach (RulesWngEntry item in RulesWngList)
                result += item.Text + "\n";
            return result;
        }

        /// <summary>A rule section used by the calculation: its text and its link into the rule book.</summary>
        public class RulesEntry : WorkspaceObject
        {
            public RulesEntry(string text, string linkText, string link)
            {
                Text = text;
                LinkText = linkText;
                Link = link;
            }

            public string Text { get; set; }
            public string LinkText { get; set; }
            public string Link { get; set; }
        }

        #endregion

        #region Models (the pages of the part)

        [XmlIgnore]
        public CalcModel CalcModel
        {
            get => _calcModel ?? (_calcModel = new CalcModel(this));
            set => _calcModel = value;
        }

        [XmlIgnore]
        public ExampleModel ExampleModel
        {
            get => _exampleModel ?? (_exampleModel = new ExampleModel(this));
            set => _exampleModel = value;
        }

        [XmlIgnore]
        public RulesInfoModel RulesInfoModel
        {
            get => _rulesInfoModel ?? (_rulesInfoModel = new RulesInfoModel(this));
            set => _rulesInfoModel = value;
        }

        #endregion
    }
}
