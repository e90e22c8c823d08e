/*
 * Holds one rule calculation's inputs and results as change-notifying properties, and keeps a
 * sorted, reflection-built list of RulesDataElement wrappers over those properties. Both
 * constructors go through Reset, which loads defaults and then builds PropertyList inside an
 * InitializationScope. SetRulesData copies public, non-XmlIgnore properties from another instance
 * by name while GenericBaseViewModelHelper.IsSuppressRefresh is held true. Most value properties
 * skip SetValue when the new value equals the field, and the *Expression properties read and write
 * the Expression of another member. IsNavals and IsYachts read flags from the first ShipData child
 * of the current plugin workspace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
  public partial class RulesData : GenericDataBaseModel
  {
    /// <summary>
    /// Marked XmlIgnore, so it is neither serialized nor copied by SetRulesData; it starts true.
    /// </summary>
    [XmlIgnore] public bool IsPerformValidation { get; set; } = true;
    private bool _isRuleSetDelete = true;
    private bool _isRuleSetSort = true;
    private bool _isRuleSetCreate = true;
    private bool _isRuleSetChange = true;

    private int _currentPly = -1;

    /// <summary>
    /// Maps a string key to a delegate that takes the target RulesData and a boxed value; it starts
    /// empty.
    /// </summary>
    private Dictionary<string, System.Action<RulesData, object>> propdict = new Dictionary<string, System.Action<RulesData, object>>();
    private bool _isStrengthAssessment = true;

    /// <summary>
    /// The sag/hog type starts as upright.
    /// </summary>
    private CSRHSagHogEnum _IACS_SagHogType = CSRHSagHogEnum.upright;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; both constructors call Reset, so an
    /// instance made either way starts from the same defaults and a fresh property list.
    /// </summary>
    public RulesData()
    {
      Reset();
    }

    public RulesData(CompositeConcept parent, string name) : base(parent, name)
    {
      Reset();
    }

    /// <summary>
    /// The property list is generated after both default steps, so the RulesDataElement wrappers
    /// are created against an initialized object; ActualItemList is cleared last.
    /// </summary>
    private void Reset()
    {
      using (new InitializationScope(false, false))
      {
        InitDefaultValues();
        SetDefaultValues();
        GeneratePropertyList();
        ActualItemList = "";
      }
    }

    /// <summary>
    /// Copies the values of matching public properties from newRulesData onto this instance. A
    /// property is skipped when it carries XmlIgnore or its name is in ignoreList; a null
    /// ignoreList skips none. For example, with ignoreList {"VesselIdNo"}, VesselIdNo keeps its old
    /// value, PropertyList is never copied, and VesselLppExpression is copied, which writes through
    /// to VesselLpp.Expression.
    /// </summary>
    public void SetRulesData(RulesData newRulesData, string[] ignoreList)
    {
      // get the list of properties for the new data object 
      // (anonymous predicate function: selects everything except properties with the ignore list attribute) 
      System.Reflection.PropertyInfo[] NewProperties = System.Array.FindAll(newRulesData.GetType().GetProperties(System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty), p =>
          (p.GetCustomAttributes(typeof(XmlIgnoreAttribute)).Count() <= 0) && ((ignoreList == null) || (!System.Array.Exists(ignoreList, element => element == p.Name))));

      // get the list of writeable properties for the old data object
      System.Reflection.PropertyInfo[] OldProperties = this.GetType().GetProperties(System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.SetProperty);

      // update writeable properties
      GenericBaseViewModelHelper.IsSuppressRefresh = true;
      // Counts every property visited, whether or not it was copied.
      int copyCount = 0;  
      foreach (var property in NewProperties)
      {
        // Matches by name only; a source property with no writable namesake here is passed over.
        System.Reflection.PropertyInfo oldProperty = System.Array.Find(OldProperties, x => (x.Name == property.Name));
        if ((oldProperty != null) && oldProperty.CanWrite)
        {
          if ((ignoreList ==  null) || (!System.Array.Exists(ignoreList, element => element == property.Name)))
          {
            // Setters run in reflection order, and each one applies its own equality check, so
            // values that are already equal cause no SetValue call.
            object val = property.GetValue(newRulesData, null);
            oldProperty.SetValue(this, val);  
          }
        }
        copyCount++;
      }
      GenericBaseViewModelHelper.IsSuppressRefresh = false;
    }


    /// <summary>
    /// Overrides the base hook with an empty body and does not call base, so nothing runs here
    /// after deserialization.
    /// </summary>
    protected override void OnDeserialized()
    {
    }

    /// <summary>
    /// Overrides the serializing hook with an empty body and does not call base.
    /// </summary>
    protected override void OnSerializing()
    {
    }

    /// <summary>
    /// Each numeric setter returns early when the value equals the field, so SetValue runs only on
    /// a real change. double.Equals treats NaN as equal to NaN, so assigning NaN twice reaches
    /// SetValue only once.
    /// </summary>
    public double VMcrInc
    {
      get { return _vMcrInc; }
      set
      {
        if (value.Equals(_vMcrInc))
          return;
        SetValue(ref _vMcrInc, value, () => VMcrInc);
      }
    }

    public double VdFwdMc
    {
      get { return _vdFwdMc; }
      set
      {
        if (value.Equals(_vdFwdMc))
          return;
        SetValue(ref _vdFwdMc, value, () => VdFwdMc);
      }
    }

    public double VdAftMc
    {
      get { return _vdAftMc; }
      set
      {
        if (value.Equals(_vdAftMc))
          return;
        SetValue(ref _vdAftMc, value, () => VdAftMc);
      }
    }

    public double VdFwdIce
    {
      get { return _vdFwdIce; }
      set
      {
        if (value.Equals(_vdFwdIce))
          return;
        SetValue(ref _vdFwdIce, value, () => VdFwdIce);
      }
    }

    public double VdAftIce
    {
      get { return _vdAftIce; }
      set
      {
        if (value.Equals(_vdAftIce))
          return;
        SetValue(ref _vdAftIce, value, () => VdAftIce);
      }
    }

    public double Mcr
    {
      get { return _mcr; }
      set
      {
        if (value.Equals(_mcr))
          return;
        SetValue(ref _mcr, value, () => Mcr);
      }
    }

    public double MaxOutput
    {
      get { return _maxOutput; }
      set
      {
        if (value.Equals(_maxOutput))
          return;
        SetValue(ref _maxOutput, value, () => MaxOutput);
      }
    }

    /// <summary>
    /// The string == comparison compares contents, and two nulls also count as equal, so assigning
    /// null over null returns early.
    /// </summary>
    public string VesselIdNo
    {
      get { return _vesselIdNo; }
      set
      {
        if (value == _vesselIdNo)
          return;
        SetValue(ref _vesselIdNo, value, () => VesselIdNo);
      }
    }

    public string VesselIdText
    {
      get { return _vesselIdText; }
      set
      {
        if (value == _vesselIdText)
          return;
        SetValue(ref _vesselIdText, value, () => VesselIdText);
      }
    }

    public string VesselComments
    {
      get { return _vesselComments; }
      set
      {
        if (value == _vesselComments)
          return;
        SetValue(ref _vesselComments, value, () => VesselComments);
      }
    }

    public string VesselSign
    {
      get { return _vesselSign; }
      set
      {
        if (value == _vesselSign)
          return;
        SetValue(ref _vesselSign, value, () => VesselSign);
      }
    }

    /// <summary>
    /// Unlike its neighbours, this setter writes the field directly, with no equality check and no
    /// SetValue call.
    /// </summary>
    public string VesselDate
    {
      get { return _vesselDate; }
      set
      {
        _vesselDate = value;
      }
    }

    /// <summary>
    /// Reads and writes the Expression of VesselLpp, so VesselLpp must be non-null or either
    /// accessor throws NullReferenceException. Being public and not XmlIgnore, this string form is
    /// what SetRulesData copies between instances; the same holds for the other *Expression
    /// properties.
    /// </summary>
    public string VesselLppExpression
    {
      get { return this.VesselLpp.Expression; }
      set { this.VesselLpp.Expression = value; }
    }

    public string VesselLRuleExpression
    {
      get { return this.VesselLRule.Expression; }
      set { this.VesselLRule.Expression = value; }
    }

    public string VesselBExpression
    {
      get { return this.VesselB.Expression; }
      set { this.VesselB.Expression = value; }
    }

    public string VesselDExpression
    {
      get { return this.VesselD.Expression; }
      set { this.VesselD.Expression = value; }
    }

    public string VesselTExpression
    {
      get { return this.VesselT.Expression; }
      set { this.VesselT.Expression = value; }
    }

    public double VesselCb
    {
      get { return _vesselCb; }
      set
      {
        if (value.Equals(_vesselCb))
          return;
        SetValue(ref _vesselCb, value, () => VesselCb);
      }
    }

    public double VesselVfwd
    {
      get { return _vesselVfwd; }
      set
      {
        if (value.Equals(_vesselVfwd))
          return;
        SetValue(ref _vesselVfwd, value, () => VesselVfwd);
      }
    }

    public int VesselIceCode
    {
      get { return _vesselIceCode; }
      set
      {
        if (value.Equals(_vesselIceCode))
          return;
        SetValue(ref _vesselIceCode, value, () => VesselIceCode);
      }
    }

    public int VesselRuleEd
    {
      get { return _vesselRuleEd; }
      set
      {
        if (value.Equals(_vesselRuleEd))
          return;
        SetValue(ref _vesselRuleEd, value, () => VesselRuleEd);
      }
    }

    /// <summary>
    /// Uses == on the int instead of Equals, with the same early-return effect.
    /// </summary>
    public int RulesType
    {
      get { return _rulesType; }
      set
      {
        if (value == _rulesType)
          return;
        SetValue(ref _rulesType, value, () => RulesType);
      }
    }

    public double FrdFwd
    {
      get { return _frdFwd; }
      set
      {
        if (value.Equals(_frdFwd))
          return;
        SetValue(ref _frdFwd, value, () => FrdFwd);
      }
    }

    public double FrdAft
    {
      get { return _frdAft; }
      set
      {
        if (value.Equals(_frdAft))
          return;
        SetValue(ref _frdAft, value, () => FrdAft);
      }
    }

    public double CrMax
    {
      get { return _crMax; }
      set
      {
        if (value.Equals(_crMax))
          return;
        SetValue(ref _crMax, value, () => CrMax);
      }
    }
    public double Mtrd
    {
      get { return _mtrd; }
      set
      {
        if (value.Equals(_mtrd))
          return;
        SetValue(ref _mtrd, value, () => Mtrd);
      }
    }

    public double MtrdFwd
    {
      get { return _mtrdFwd; }
      set
      {
        if (value.Equals(_mtrdFwd))
          return;
        SetValue(ref _mtrdFwd, value, () => MtrdFwd);
      }
    }

    public double MtrdAft
    {
      get { return _mtrdAft; }
      set
      {
        if (value.Equals(_mtrdAft))
          return;
        SetValue(ref _mtrdAft, value, () => MtrdAft);
      }
    }

    /// <summary>
    /// The RH, RH1, RH2, HMeasured and RB expression properties forward to those members in the
    /// same way and need them to be non-null.
    /// </summary>
    public string RHExpression
    {
      get { return this.RH.Expression; }
      set { this.RH.Expression = value; }
    }

    public string RH1Expression
    {
      get { return this.RH1.Expression; }
      set { this.RH1.Expression = value; }
    }

    public string RH2Expression
    {
      get { return this.RH2.Expression; }
      set { this.RH2.Expression = value; }
    }

    public string HMeasuredExpression
    {
      get { return this.HMeasured.Expression; }
      set { this.HMeasured.Expression = value; }
    }
    
    public string RBExpression
    {
      get { return this.RB.Expression; }
      set { this.RB.Expression = value; }
    }

    public double RA
    {
      get { return _ra; }
      set
      {
        if (value.Equals(_ra))
          return;
        SetValue(ref _ra, value, () => RA);
      }
    }


    public double HornA
    {
      get { return _hornA; }
      set
      {
        if (value.Equals(_hornA))
          return;
        SetValue(ref _hornA, value, () => HornA);
      }
    }


    /// <summary>
    /// Forwards to RaVcg.Expression; RaVcg must be non-null.
    /// </summary>
    public string RaVcgExpression
    {
      get { return this.RaVcg.Expression; }
      set { this.RaVcg.Expression = value; }
    }

    public string RaHcgExpression
    {
      get { return this.RaHcg.Expression; }
      set { this.RaHcg.Expression = value; }
    }

    public double RAt
    {
      get { return _rAt; }
      set
      {
        if (value.Equals(_rAt))
          return;
        SetValue(ref _rAt, value, () => RAt);
      }
    }

    public double RAtRule
    {
      get { return _rAtRule; }
      set
      {
        if (value.Equals(_rAtRule))
          return;
        SetValue(ref _rAtRule, value, () => RAtRule);
      }
    }

    public double RaBal
    {
      get { return _raBal; }
      set
      {
        if (value.Equals(_raBal))
          return;
        SetValue(ref _raBal, value, () => RaBal);
      }
    }

    public double RaBalRec
    {
      get { return _raBalRec; }
      set
      {
        if (value.Equals(_raBalRec))
          return;
        SetValue(ref _raBalRec, value, () => RaBalRec);
      }
    }

    public double LBal
    {
      get { return _lBal; }
      set
      {
        if (value.Equals(_lBal))
          return;
        SetValue(ref _lBal, value, () => LBal);
      }
    }

    public double LBalRec
    {
      get { return _lBalRec; }
      set
      {
        if (value.Equals(_lBalRec))
          return;
        SetValue(ref _lBalRec, value, () => LBalRec);
      }
    }

    /// <summary>
    /// Forwards to LBalH.Expression in the same way as the other expression properties.
    /// </summary>
    public string LBalHExpression
    {
      get { return this.LBalH.Expression; }
      set { this.LBalH.Expression = value; }
    }

    /// <summary>
    /// The four RCo integers follow the same equal-value early return as the doubles.
    /// </summary>
    public int RCoBf
    {
      get { return _rCoBf; }
      set
      {
        if (value.Equals(_rCoBf))
          return;
        SetValue(ref _rCoBf, value, () => RCoBf);
      }
    }

    public int RCoBa
    {
      get { return _rCoBa; }
      set
      {
        if (value.Equals(_rCoBa))
          return;
        SetValue(ref _rCoBa, value, () => RCoBa);
      }
    }

    public int RCoUf
    {
      get { return _rCoUf; }
      set
      {
        if (value.Equals(_rCoUf))
          return;
        SetValue(ref _rCoUf, value, () => RCoUf);
      }
    }

    public int RCoUa
    {
      get { return _rCoUa; }
      set
      {
        if (value.Equals(_rCoUa))
          return;
        SetValue(ref _rCoUa, value, () => RCoUa);
      }
    }

    public bool BendingOk2Print
    {
      get { return _bendingOk2Print; }
      set
      {
        if (value.Equals(_bendingOk2Print))
          return;
        SetValue(ref _bendingOk2Print, value, () => BendingOk2Print);
      }
    }

    /// <summary>
    /// Stored as a long; Equals compares the boxed long value, so only a changed count reaches
    /// SetValue.
    /// </summary>
    public long BendingNoSections
    {
      get { return _bendingNoSections; }
      set
      {
        if (value.Equals(_bendingNoSections))
          return;
        SetValue(ref _bendingNoSections, value, () => BendingNoSections);
      }
    }
    /// <summary>
    /// These four always return an empty string and discard any assignment, so SetRulesData's copy
    /// of them has no effect.
    /// </summary>
    public string GH1 { get { return ""; } set { } }
    public string GH2 { get { return ""; } set { } }
    public string GH3 { get { return ""; } set { } }
    public string GH4 { get { return ""; } set { } }

    /// <summary>
    /// XmlIgnore keeps the list out of serialization and out of SetRulesData's copy.
    /// </summary>
    [XmlIgnore]
    public ObservableList<RulesDataElement> PropertyList
    {
      get { return _propertyList; }
      set { _propertyList = value; }
    }

    /// <summary>
    /// GeneratePropertyList assigns this to the same list instance as PropertyList, not to a
    /// separate copy.
    /// </summary>
    [XmlIgnore]
    public ObservableList<RulesDataElement> PropertyListCopy
    {
      get { return _propertyListCopy; }
      set { _propertyListCopy = value; }
    }

    /// <summary>
    /// The existing list is cleared in place rather than replaced, so any holder of the reference
    /// sees the rebuilt contents.
    /// </summary>
    public void GeneratePropertyList()
    {
      if (_propertyList != null)
        _propertyList.Clear();
      else
        _propertyList = new ObservableList<RulesDataElement>();
      // Includes non-public instance properties, so the private _shipHM property is offered to
      // RulesDataElement too.
      System.Reflection.PropertyInfo[] properties = typeof(RulesData).GetProperties(System.Reflection.BindingFlags.Instance |
                       System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

      foreach (var property in properties)
      {
        {
          RulesDataElement rule = new RulesDataElement(this, property.Name);
          // Only properties whose wrapper comes back with a non-null PropertyName are kept.
          if (rule.PropertyName != null)
            _propertyList.Add(rule);
        }
      }
      // Sorts on the concatenation of Group and Index as one string, so the order is textual: for
      // group "A", index 10 gives "A10", which sorts before "A2".
      _propertyList.Sort((a, b) => (a.Group + a.Index).CompareTo(b.Group + b.Index));
      PropertyListCopy = _propertyList;
    }

    /// <summary>
    /// Writes Filter, Group, Index and Caption to the console, skipping entries whose Group is the
    /// empty string; a null Group is not equal to "" and is still printed.
    /// </summary>
    public void DumpPropertyList()
    {
      if (_propertyList != null)
      {
        for (int i = 0; i < _propertyList.Count(); i++)
        {
          if (_propertyList[i].Group != "")
            System.Console.WriteLine(_propertyList[i].Filter + " - " + _propertyList[i].Group + " - " + _propertyList[i].Index  + " - " + _propertyList[i].Caption);
        }
      }
    }

    /// <summary>
    /// Returns false when there is no list, when the name yields no PropertyName, or when no
    /// element matches. Because the probe is a fresh instance, a match depends on
    /// RulesDataElement's own equality. PropertyChanged for PropertyList is raised only when an
    /// element was actually removed.
    /// </summary>
    public bool RemovePropertyListElement(string ElementName)
    {
      if (_propertyList == null)
       return false;
      bool found = false;
      RulesDataElement rule = new RulesDataElement(this, ElementName);
      if (rule.PropertyName != null)
      {
        found = _propertyList.Remove(rule);
        if (found == true)
          RaisePropertyChanged("PropertyList");
      }
      return found;
    }

    /// <summary>
    /// A private auto-property, not a field, so the NonPublic scan in GeneratePropertyList also
    /// picks it up.
    /// </summary>
    private Ship _shipHM { get; set; }

    /// <summary>
    /// XmlIgnore keeps the ship out of serialization and out of SetRulesData's copy.
    /// </summary>
    [XmlIgnore]
    public Ship ShipHM
    {
      get { return _shipHM; }
      set { _shipHM = value; }
    }

    /// <summary>
    /// FirstOrDefault returns null when the workspace has no ShipData child, and reading
    /// ApplicableRules then throws NullReferenceException; IsYachts behaves the same way.
    /// </summary>
    public bool IsNavals()
    {
      return  PluginWorkspace.CurrentInstance().Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault().ApplicableRules.IsNavals;
    }
    public bool IsYachts()
    {
      return PluginWorkspace.CurrentInstance().Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault().ApplicableRules.IsYachts;
    }
  }
}
