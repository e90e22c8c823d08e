/*
 * Holds the inputs and derived values of a C-type tank calculation as a bindable model, and turns
 * the rule engine's message log into lists and text for display. Ship-level values (Lpp, scantling
 * length, B, D, Cb, service speed) are read lazily and are taken from the ship's main data
 * whenever the stored value is zero. Tank geometry, pressures and accelerations are plain fields
 * whose setters also notify derived values such as P0, P0Check and the combined Ax, Ay and Az. A
 * refresh runs RefreshPre, which makes sure RulesEntryList exists, then RefreshPost, which feeds
 * messageLog through RuleSplitMessages, clears the log and builds RuleMessages from the warning,
 * error, debug and variable lists. Rule links are split by SplitRuleLink and turned by
 * GetRuleLinkText into a key for the gCh07_Dest_Title table, which RulesEntry uses for its display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Common;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model
{
    /// <summary>
    /// Property changes go through the base SetValue and RaisePropertyChanged, and members marked
    /// XmlIgnore are left out of XML serialization, including all sub-models and rule lists.
    /// </summary>
    [Serializable]
    public class CTypeTankData : GenericDataBaseModel 
    {
        /// <summary>
        ///     to build undo/redo
        /// </summary>
        private readonly IUndoRedoService _undoRedoService =
           ServiceContainer.Current.Resolve<IUndoRedoService>();

        #region CTypeTankData variables:
        /// <summary>
        /// Length inputs are wrapped in RelationalProperty objects that their getters create on
        /// first read, so these fields stay null until a property is accessed.
        /// </summary>
        private RelationalProperty<LengthParameter> _lpp;
        private RelationalProperty<LengthParameter> _scantLen;
        private RelationalProperty<LengthParameter> _b;
        /// <summary>
        /// _cb and _serviceSpeed use 0 to mean not set; their getters replace 0 with ship data.
        /// </summary>
        private double _cb;
        private RelationalProperty<LengthParameter> _d;
        private RelationalProperty<LengthParameter> _gM;
        private double _serviceSpeed;
        private double _tankShellK;
        private string _tankShellOption;
        private double _tankShellReH;
        private string _tankShellYield;
        /// <summary>
        /// _tankType decides whether the vacuum counts in P0 and whether piping is shown; only the
        /// value 4 enables both.
        /// </summary>
        private int _tankType;
        private int _endType;
        private double _v;
        private double _rho;
        private double _tankh;
        private double _tankb;
        private double _tankl;
        /// <summary>
        /// _p0Spec and _pvacuum are combined into P0 according to the tank type.
        /// </summary>
        private double _p0Spec;
        private double _pvacuum;
        private double _sigmaF;
        private double _sigmaB;
        private RelationalProperty<LengthParameter> _xG;
        private RelationalProperty<LengthParameter> _yG;
        private RelationalProperty<LengthParameter> _zG;
        /// <summary>
        /// Calculated and manually entered acceleration components; the public Ax, Ay and Az report
        /// the larger value of each pair.
        /// </summary>
        private double _ax_calc;
        private double _ay_calc;
        private double _az_calc;
        private double _ax_manu;
        private double _ay_manu;
        private double _az_manu;
        /// <summary>
        /// Both relational lists are created on first read of their properties, with this object as
        /// owner.
        /// </summary>
        private RelationalList<AccelerationEntry> _accelerationList;
        private double _deltaSigmaA;
        private double _p0Calc;
        private RelationalList<TankPressureEntry> _tankPressureList;
        /// <summary>
        /// Rule message text and rule entries are rebuilt by every refresh and are not serialized.
        /// </summary>
        private string _ruleMessages;
        private ObservableCollection<RulesEntry> _rulesEntryList;
        // list models
        private RulesInfoModel _rulesInfoModel;
        /// <summary>
        /// Sub-models for the separate views, each created on first access with this object passed
        /// in.
        /// </summary>
        private DesignModel _designModel;
        private ShellScantlingsIntModel _shellScantlingsIntModel;
        private ShellScantlingsExtModel _shellScantlingsExtModel;
        private ShellAttachmentsModel _shellAttachmentsModel;
        private OpeningsReinforcementsModel _openingsReinforcementsModel;
        private SloshingSwashBulkModel _sloshingSwashBulkModel;
        private GlobalForcesModel _globalForcesModel;
        #endregion

        #region Constructors for CTypeTankData:
        /// <summary>
        /// Parameterless constructor, reachable only from inside the class; like the public one it
        /// runs Reset.
        /// </summary>
        private CTypeTankData()
        {
            Reset();
        }


        /// <summary>
        /// Passes the parent concept and the name to the base model before Reset runs.
        /// </summary>
        public CTypeTankData(CompositeConcept parent, string name)
            : base(parent, name)
        {
            Reset();
        }

        private void Reset()
        {
            using (new InitializationScope(false, false))
            {
            }
        }        
        #endregion

        #region CTypeTankData properties:                
        // <summary> Length between perpendiculars </summary>
       public LengthParameter Lpp
       {
          get
          {
             // The wrapper is created on first read under the name "Lpp", with CreateParameter as
             // the factory for its LengthParameter.
             if (_lpp == null)
             {
                _lpp = new RelationalProperty<LengthParameter>(this, "Lpp", CreateParameter<LengthParameter>);
             }
             // A zero length falls back to the ship's main dimensions, so 0 cannot be
             // kept as a user value.
             if (_lpp.Value != null && _lpp.Value.ValueInMeter == 0)
             {
                 // Reading Lpp therefore writes the ship's Lbp into the stored parameter. For
                 // example, a stored 0 with an Lbp of 180 m returns 180 m and keeps that value.
                 _lpp.Value.ValueInMeter = GetShipData().MainDimensions.Lbp.ValueInMeter;                
             }
             return _lpp.Value;
            
          }
        }

        /// <summary>
        /// Reads and writes the expression text of the Lpp parameter. Going through Lpp first
        /// creates the wrapper and applies the zero fallback.
        /// </summary>
        public string LppExpression
        {
            get
            {
                return Lpp.Expression;
            }
            set
            {
                Lpp.Expression = value;

            }
        }

       
        // <summary> ScantlingLength </summary>
        public LengthParameter ScantLen
        {
            get
            {
                // Same lazy creation as Lpp, under the name "ScantLen".
                if (_scantLen == null)
                {
                    _scantLen = new RelationalProperty<LengthParameter>(this, "ScantLen", CreateParameter<LengthParameter>);
                }
                if (_scantLen.Value != null && _scantLen.Value.ValueInMeter == 0)
                {
                    // Falls back to MainDimensions.L rather than Lbp, so scantling length and Lpp
                    // can differ even when both start at zero.
                    _scantLen.Value.ValueInMeter = GetShipData().MainDimensions.L.ValueInMeter;
                }
                return _scantLen.Value;

            }
        }

        /// <summary>
        /// Expression text of the scantling length; reading it runs the ScantLen getter and its
        /// fallback.
        /// </summary>
        public string ScantLenExpression
        {
            get
            {
                return ScantLen.Expression;
            }
            set
            {
                ScantLen.Expression = value;

            }
        }

        
        // <summary> Breadth (moulded) </summary>
       public LengthParameter B
       {
          get
          {
             if (_b == null)
             {
                _b = new RelationalProperty<LengthParameter>(this, "B", CreateParameter<LengthParameter>);
             }
             if (_b.Value != null && _b.Value.ValueInMeter == 0)
             {
                 // A zero breadth is replaced by the ship's moulded breadth and stored in the
                 // parameter, so the getter changes state on its first read.
                 _b.Value.ValueInMeter = GetShipData().MainDimensions.B.ValueInMeter;                                
             }
             return _b.Value;
          }
        }

        public string BExpression
        {
            get
            {
                return B.Expression;
            }
            set
            {
                B.Expression = value;

            }
        }
        
        // <summary> Block coefficient </summary>
       public double Cb
       {
          get
          {
            // A zero block coefficient counts as unset and is filled through SetValue with the
            // ship's Cb. A value of 0 written later is replaced again on the next read.
            if (_cb == 0)
            {
              SetValue(ref _cb, GetShipData().MainDimensions.Cb, () => this.Cb);
            }
          return _cb;
          }
          set
          {
            // Equal values return early, so SetValue is not called and no change is raised.
            if (value.Equals(_cb))
            {
              return;
            }
           SetValue(ref _cb, value, () => this.Cb);
          }
        }

        // <summary> Depth (moulded) </summary>
       public LengthParameter D
       {
          get
          {
             if (_d == null)
             {
                _d = new RelationalProperty<LengthParameter>(this, "D", CreateParameter<LengthParameter>);
             }
             if (_d.Value != null && _d.Value.ValueInMeter == 0)
             {
                 // A zero depth is replaced by the ship's moulded depth, stored the same way as
                 // for B.
                 _d.Value.ValueInMeter = GetShipData().MainDimensions.D.ValueInMeter;                                               
             }
             return _d.Value;
          }
        }

        public string DExpression
        {
            get
            {
                return D.Expression;
            }
            set
            {
                D.Expression = value;

            }
        }
        
        // <summary> Transverse metacentric height. </summary>
       public LengthParameter GM
       {
          get
          {
             // GM has no fallback to ship data, unlike the other length parameters, so a zero
             // value is returned unchanged.
             if (_gM == null)
             {
                _gM = new RelationalProperty<LengthParameter>(this, "GM", CreateParameter<LengthParameter>);
             }             
             return _gM.Value;
          }
        }

        public string GMExpression
        {
            get
            {
                return GM.Expression;
            }
            set
            {
                GM.Expression = value;

            }
        }

        
        // <summary> Service speed </summary>
       public double ServiceSpeed
       {
          get
          {
            // Same zero rule as Cb: an unset speed is taken from the ship's general data on first
            // read.
            if (_serviceSpeed == 0)
            {
              SetValue(ref _serviceSpeed, GetShipData().GeneralShipData.ServiceSpeed, () => this.ServiceSpeed);
            }
          return _serviceSpeed;
          }
          set
          {
            if (value.Equals(_serviceSpeed))
            {
              return;
            }
           SetValue(ref _serviceSpeed, value, () => this.ServiceSpeed);
          }
        }
        
       /// <summary>
       /// TankShellK, TankShellOption, TankShellReH and TankShellYield are plain stored values; a
       /// change notifies only the property itself.
       /// </summary>
       public double TankShellK
       {
          get
          {
          return _tankShellK;
          }
          set
          {
            if (value.Equals(_tankShellK))
            {
              return;
            }
           SetValue(ref _tankShellK, value, () => this.TankShellK);
          }
        }
        
       public string TankShellOption
       {
          get
          {
          return _tankShellOption;
          }
          set
          {
            // String == compares ordinally, so a change that only differs in case still counts as
            // a new value.
            if (value == _tankShellOption)
            {
              return;
            }
           SetValue(ref _tankShellOption, value, () => this.TankShellOption);
          }
        }
        
       public double TankShellReH
       {
          get
          {
          return _tankShellReH;
          }
          set
          {
            if (value.Equals(_tankShellReH))
            {
              return;
            }
           SetValue(ref _tankShellReH, value, () => this.TankShellReH);
          }
        }
        
       public string TankShellYield
       {
          get
          {
          return _tankShellYield;
          }
          set
          {
            if (value == _tankShellYield)
            {
              return;
            }
           SetValue(ref _tankShellYield, value, () => this.TankShellYield);
          }
        }
        
        // <summary> Tank type </summary>
       public int TankType
       {
          get
          {
          return _tankType;
          }
          set
          {
            if (value == _tankType)
            {
              return;
            }
           // The new value is stored first, because P0, P0Check, PVacuumEnabled, PipingEnabled and
           // PipingVisibility all read TankType when bindings request them after these
           // notifications.
           SetValue(ref _tankType, value, () => this.TankType);
           // These derived properties have no setters of their own, so changing the tank type is
           // the only place their change is raised.
           RaisePropertyChanged(() => this.P0);
           RaisePropertyChanged(() => this.P0Check);
           RaisePropertyChanged(() => this.PVacuumEnabled);
           RaisePropertyChanged(() => this.PipingEnabled);
           RaisePropertyChanged(() => this.PipingVisibility);
          }
        }

        /// <summary>
        /// EndType only stores its value; no derived property is notified when it changes.
        /// </summary>
        public int EndType
        {
            get
            {
                return _endType;
            }
            set
            {
                if (value == _endType)
                {
                    return;
                }
                SetValue(ref _endType, value, () => this.EndType);
            }
        }        
        // <summary> Tank volume </summary>
       public double V
       {
          get
          {
          return _v;
          }
          set
          {
            // Like the other tank inputs, an equal value returns early without a notification.
            if (value.Equals(_v))
            {
              return;
            }
           SetValue(ref _v, value, () => this.V);
          }
        }
        
        // <summary> Density of cargo, F.P. considered if necessary </summary>
       public double Rho
       {
          get
          {
          return _rho;
          }
          set
          {
            if (value.Equals(_rho))
            {
              return;
            }
           SetValue(ref _rho, value, () => this.Rho);
          }
        }
        
        // <summary> Tank height </summary>
       public double TankH
       {
          get
          {
          return _tankh;
          }
          set
          {
            if (value.Equals(_tankh))
            {
              return;
            }
           SetValue(ref _tankh, value, () => this.TankH);
          }
        }
        
        // <summary> Tank width </summary>
       public double TankB
       {
          get
          {
          return _tankb;
          }
          set
          {
            if (value.Equals(_tankb))
            {
              return;
            }
           SetValue(ref _tankb, value, () => this.TankB);
          }
        }
        
        // <summary> Tank length </summary>
       public double TankL
       {
          get
          {
          return _tankl;
          }
          set
          {
            if (value.Equals(_tankl))
            {
              return;
            }
           SetValue(ref _tankl, value, () => this.TankL);
          }
        }
        
        // <summary> Set pressure in tank if requirement is not given in Ch.4 Sec.5. </summary>
       public double P0Spec
       {
          get
          {
          return _p0Spec;
          }
          set
          {
            if (value.Equals(_p0Spec))
            {
              return;
            }
           // P0 and P0Check both read _p0Spec, so both are raised again after it changes.
           SetValue(ref _p0Spec, value, () => this.P0Spec);
           RaisePropertyChanged(() => this.P0);
         RaisePropertyChanged(() => this.P0Check);
          }
        }
        
        // <summary> Set vacuum within the tank </summary>
       public double Pvacuum
       {
          get
          {
          return _pvacuum;
          }
          set
          {
            if (value.Equals(_pvacuum))
            {
              return;
            }
           // Pvacuum only counts in P0 when TankType is 4, but both dependants are raised on every
           // change so the view stays consistent if the type changes later.
           SetValue(ref _pvacuum, value, () => this.Pvacuum);
           RaisePropertyChanged(() => this.P0);
         RaisePropertyChanged(() => this.P0Check);
          }
        }
        
        // <summary> True if vacuum pressure in cargo tanks only in steady condition </summary>
       [XmlIgnore]
       public bool PVacuumEnabled
       {
          // Tank type 4 is the only value that adds the vacuum to P0.
          get { return (TankType == 4); }
        }

        // <summary> Total internal pressure at top of tank </summary>
       public double P0
       {
          get
          {
          // With TankType 4, P0Spec 0.25 and Pvacuum 0.05 give 0.30. With any other type the
          // result is 0.25 and Pvacuum is ignored. The fields are read directly, so no getter side
          // effects run.
          if (!PVacuumEnabled)
          {
             return _p0Spec;
          }
          else
          {
             return (_p0Spec + _pvacuum);
          }
          }
        }
        
       public double SigmaF
       {
          get
          {
          return _sigmaF;
          }
          set
          {
            if (value.Equals(_sigmaF))
            {
              return;
            }
           SetValue(ref _sigmaF, value, () => this.SigmaF);
          }
        }
        
       public double SigmaB
       {
          get
          {
          return _sigmaB;
          }
          set
          {
            if (value.Equals(_sigmaB))
            {
              return;
            }
           SetValue(ref _sigmaB, value, () =>this.SigmaB);
          }
        }

         /// <summary> x coordinate for tank gravity centre </summary>
        public LengthParameter XG
        {
            get
            {
                if (_xG == null)
                {
                    // The gravity-centre coordinates use the same lazy wrapper as the length
                    // inputs, with no fallback to ship data.
                    _xG = new RelationalProperty<LengthParameter>(this, "XG", CreateParameter<LengthParameter>);
                }
                return _xG.Value;
            }
        }

        /// <summary>
        /// Expression text for XG; the YG and ZG pairs below work the same way.
        /// </summary>
        public string XGExpression
        {
            get
            {
                return XG.Expression;
            }
            set
            {
                XG.Expression = value;

            }
        }

         /// <summary> y coordinate for tank gravity centre </summary>
         public LengthParameter YG
         {
             get
             {
                 if (_yG == null)
                 {
                     _yG = new RelationalProperty<LengthParameter>(this, "YG", CreateParameter<LengthParameter>);
                 }
                 return _yG.Value;
             }
         }

         public string YGExpression
         {
             get
             {
                 return YG.Expression;
             }
             set
             {
                 YG.Expression = value;

             }
         }

         /// <summary> z coordinate for tank gravity centre </summary>
         public LengthParameter ZG
         {
             get
             {
                 if (_zG == null)
                 {
                     _zG = new RelationalProperty<LengthParameter>(this, "ZG", CreateParameter<LengthParameter>);
                 }
                 return _zG.Value;
             }
         }

         public string ZGExpression
         {
             get
             {
                 return ZG.Expression;
             }
             set
             {
                 ZG.Expression = value;

             }
         }


         /// <summary> foreaft acceleration calc </summary>
         public double Ax_calc
         {
             get
             {
                 return _ax_calc;
             }
             set
             {
                 if (value.Equals(_ax_calc))
                 {
                     return;
                 }
                 // Ax depends on both Ax_calc and Ax_manu, so it is raised after either of them
                 // changes; Ay and Az follow the same pattern.
                 SetValue(ref _ax_calc, value, () => this.Ax_calc);
                 RaisePropertyChanged(() => this.Ax);
             }
         }

         /// <summary> Transverse acceleration calc </summary>
         public double Ay_calc
         {
             get
             {
                 return _ay_calc;
             }
             set
             {
                 if (value.Equals(_ay_calc))
                 {
                     return;
                 }
                 SetValue(ref _ay_calc, value, () => this.Ay_calc);
                 RaisePropertyChanged(() => this.Ay);
             }
         }

         /// <summary> Vertical acceleration calc </summary>
         public double Az_calc
         {
             get
             {
                 return _az_calc;
             }
             set
             {
                 if (value.Equals(_az_calc))
                 {
                     return;
                 }
                 SetValue(ref _az_calc, value, () => this.Az_calc);
                 RaisePropertyChanged(() => this.Az);
             }
         }

         /// <summary> External foreaft acceleration. </summary>
         public double Ax_manu
         {
             get
             {
                 return _ax_manu;
             }
             set
             {
                 if (value.Equals(_ax_manu))
                 {
                     return;
                 }
                 SetValue(ref _ax_manu, value, () => this.Ax_manu);
                 // A manual value can raise the effective acceleration above the calculated one
                 // but never lower it, since Ax takes the maximum.
                 RaisePropertyChanged(() => this.Ax);
             }
         }

         /// <summary> External transverse acceleration. </summary>
         public double Ay_manu
         {
             get
             {
                 return _ay_manu;
             }
             set
             {
                 if (value.Equals(_ay_manu))
                 {
                     return;
                 }
                 SetValue(ref _ay_manu, value, () => this.Ay_manu);
                 RaisePropertyChanged(() => this.Ay);
             }
         }

         /// <summary> External Vertical acceleration. </summary>
         public double Az_manu
         {
             get
             {
                 return _az_manu;
             }
             set
             {
                 if (value.Equals(_az_manu))
                 {
                     return;
                 }
                 SetValue(ref _az_manu, value, () => this.Az_manu);
                 RaisePropertyChanged(() => this.Az);
             }
         }

         /// <summary> Max of Ax_calcand ax_manu </summary>
         public double Ax
         {
             get
             {
                 // Returns the larger of the calculated and manual values. For example, Ax_calc
                 // 2.1 and Ax_manu 3.0 give 3.0, and a negative calculated value with a manual 0
                 // gives 0.
                 return Math.Max(Ax_calc, Ax_manu);
             }
         }

         /// <summary> Max of Ay_calcand ay_manu </summary>
         public double Ay
         {
             get
             {
                 return Math.Max(Ay_calc, Ay_manu);
             }
         }

         /// <summary> Max of Az_calcand az_manu </summary>
         public double Az
         {
             get
             {
                 return Math.Max(Az_calc, Az_manu);
             }
         }

         /// <summary> Accelerations </summary>
         public RelationalList<AccelerationEntry> AccelerationList
         {
             // Created on first read under the name "AccelerationList" and reused by every later
             // read.
             get { return _accelerationList ?? (_accelerationList = new RelationalList<AccelerationEntry>(this, "AccelerationList", true)); }
         }

         /// <summary> Modification of allowable stress for dynamic loads. </summary>
         public double DeltaSigmaA
         {
             get
             {
                 return _deltaSigmaA;
             }
             set
             {
                 if (value.Equals(_deltaSigmaA))
                 {
                     return;
                 }
                 SetValue(ref _deltaSigmaA, value, () => this.DeltaSigmaA);
             }
         }
         
         /// <summary> Calculated pressure at top of tank </summary>
         public double P0Calc
         {
             get
             {
                 return _p0Calc;
             }
             set
             {
                 if (value.Equals(_p0Calc))
                 {
                     return;
                 }
                 // P0 does not depend on P0Calc, so only the check is raised again after the new
                 // value is stored.
                 SetValue(ref _p0Calc, value, () => this.P0Calc);
                 RaisePropertyChanged(() => this.P0Check); //P0 >= P0calc
             }
         }         

         /// <summary> True if P0 is not less than P0Calc </summary>
         public bool P0Check
         {
             get
             {
                 // Equality counts as passing: P0 0.30 against P0Calc 0.30 gives true, and 0.29
                 // gives false. It is raised from the TankType, P0Spec, Pvacuum and P0Calc
                 // setters.
                 return (P0 >= P0Calc);
             }
         }

        /// <summary> Tank pressures </summary>
         public RelationalList<TankPressureEntry> TankPressureList
         {
             // Same lazy creation as AccelerationList, under the name "TankPressureList".
             get { return _tankPressureList ?? (_tankPressureList = new RelationalList<TankPressureEntry>(this, "TankPressureList", true)); }
         }                  

         #endregion

        #region CTypeTank calculation
         /// <summary>
         /// Return true if piping is enabled for the selected tank type
         /// </summary>
         public bool PipingEnabled
         {
             // Uses the same tank-type test as PVacuumEnabled, so vacuum and piping switch
             // together.
             get { return TankType == 4; }                           
         }

         /// <summary>
         /// Return visibility for column Piping depending selected tank type
         /// </summary>
         public Visibility PipingVisibility
         {
             get
             {
                 {
                     // Collapsed rather than Hidden, so the piping column takes no layout space
                     // for other tank types.
                     if (TankType != 4)
                     {
                         return Visibility.Collapsed;
                     }
                     return Visibility.Visible;
                 }
             }
         }        
         #endregion
        
        
        public override void InitDefaultValues()
        {
            // A new dictionary replaces any earlier one, so a repeated call does not make Add fail
            // on an existing key.
            DefaultValues = new Dictionary<string, string>();
            // DisplayRuleInfo is stored as the text "true" or "false", following the shared debug
            // flag of GenericDataControl.
            if (GenericDataControl.DebugFlag)
            {
                DefaultValues.Add("DisplayRuleInfo", "true");
            }
            else
            {
                DefaultValues.Add("DisplayRuleInfo", "false");
            }
        }

        /// <summary>
        /// Return title of the rule section from link
        /// </summary>
        /// <param name="iLink">Pt.3 Ch.7 Sec.1 [2.4.2]</param>
        /// <returns>Title of the rule section or empty</returns>
        private static string GetRuleLinkText(string iLink)
        {
            string result = "";
            string ruleBook;
            string subSection = "";
            string ch = "";
            // Chapter, section and appendix start at -1, so parts missing from the link fail the >
            // 0 tests below.
            int aChapter = -1;
            int aSection = -1;
            int aAppendix = -1;

            // ReSharper disable ImplicitlyCapturedClosure
            SplitRuleLink(iLink, out ruleBook, out aChapter, out aSection, out aAppendix, out subSection);
            
            // The chapter becomes a prefix with at least two digits: 7 gives "C07" and 12 gives
            // "C12". Without a chapter the prefix stays empty. The extra format arguments are not
            // used by the format strings.
            if (aChapter > 0)
            {                
                if (aChapter < 10)
                {
                    ch = string.Format("C0{0:0}", aChapter, aSection, subSection);
                }
                else
                {
                    ch = string.Format("C{0:0}", aChapter, aSection, subSection);
                }
            }

            // A section takes priority over an appendix. For "Pt.3 Ch.7 Sec.1 [2.4.2]", chapter 7,
            // section 1 and subsection "2_4_2" give the key "C07S01_2_4_2". With neither a section
            // nor an appendix the key stays empty.
            if (aSection > 0)
            {
                if (aSection < 10)
                {
                    result = string.Format("{0}S0{1:0}_{2}", ch, aSection, subSection);
                }
                else
                {
                    result = string.Format("{0}S{1:00}_{2}", ch, aSection, subSection);
                }

            }
            else if (aAppendix > 0)
            {
                // For an appendix link the section stays -1, so this branch runs. For example,
                // "Pt.3 Ch.7 App.A [1.2]" gives "C07A01_1_2".
                if (aSection < 10)
                {
                    result = string.Format("{0}A0{1:0}_{2}", ch, aAppendix, subSection);
                }
                else
                {
                    result = string.Format("{0}A{1:00}_{2}", ch, aSection, subSection);
                }

            }
            // The table has two columns, so Length / 2 is its row count. Row 0 holds the column
            // headers and is skipped. The first row whose key matches returns its title, and no
            // match returns an empty string.
            for (int i = 1; i < (gCh07_Dest_Title.Length / 2); i++)
            {
                if (result == gCh07_Dest_Title[i, 0])
                {
                    return gCh07_Dest_Title[i, 1];
                }
            }
            // ReSharper restore ImplicitlyCapturedClosure
            return "";
        }

        /// <summary>
        /// Replace message name in e&#160;g. MessageLog
        /// </summary>
        /// <param name="iType">Message type</param>
        /// <param name="iOldName">old name</param>
        /// <param name="iNewName">new name</param>
        private void MessageLogReplaceName(string iType, string iOldName, string iNewName)
        {
            // messageLog is the inherited log. Every entry of the given type whose description
            // equals the old name is renamed in place, not just the first one.
            foreach (Message item in messageLog)
            {
                if (item.Text.Equals(iType))
                {
                    if (item.Description == iOldName)
                    {
                        item.Description = iNewName;
                    }
                }
            }
        }



        /// <summary>
        /// Refresh all.
        /// </summary>
        public bool Refresh(CTypeTankBaseModel model)
        {                        
            bool result = false;
            
            // RefreshPre must run first, because it creates RulesEntryList, which
            // RuleSplitMessages clears during RefreshPost. Passing true asks the base class for a
            // full refresh.
            RefreshPre(true);
            RefreshPost();
            return result;
        }

        /// <summary>
        /// Executed before Refresh()
        /// </summary>
        /// <param name="iRefreshAll"></param>
        protected override void RefreshPre(bool iRefreshAll)
        {
            // The base preparation runs before the list check, so the list is ready when the base
            // refresh finishes.
            base.RefreshPre(iRefreshAll);
            // The collection is created only once; later refreshes keep the same instance, so
            // bindings to it stay attached.
            if (RulesEntryList == null)
            {
                RulesEntryList = new ObservableCollection<RulesEntry>();
            }
        }

        protected override void RefreshPost()
        {
            base.RefreshPost();
            // The log is split into the rule lists before it is cleared. Clearing it afterwards
            // keeps this run's messages from being processed again on the next refresh.
            RuleSplitMessages(messageLog);
            messageLog.Clear();

            // The sections follow in the order warnings, errors, debug entries, variables. Each
            // builder ends its lines with a newline, and one extra newline separates the sections.
            string text = RulesWngListToString();
            text += "\n";
            text += RulesErrListToString();
            text += "\n";
            text += RulesDbgListToString();
            text += "\n";
            text += RulesVarListToString();
            RuleMessages = text;
            // The lists were refilled in place and RulesEntryList's setter does not notify, so
            // bindings are told here.
            RaisePropertyChanged(() => RulesEntryList);
            RaisePropertyChanged(() => RulesMissingEntryList);
            RaisePropertyChanged(() => RulesErrorList);
        }

        #region RulesRuleXML properties
        /// <summary>
        /// Rule messages
        /// </summary>
        [XmlIgnore]
        public string RuleMessages
        {
            get
            {
                return _ruleMessages;
            }
            set
            {
                if (value == _ruleMessages)
                {
                    return;
                }
                SetValue(ref _ruleMessages, value, () => this.RuleMessages);
            }
        }

        /// <summary>
        /// Entries of all rule links
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesEntry> RulesEntryList
        {
            get
            {
                return _rulesEntryList;
            }
            set
            {
                // Assigns without a change notification; RefreshPost raises it after each refresh.
                _rulesEntryList = value;
            }
        }
        #endregion


        /// <summary>
        /// Create message istring for RulesErr List
        /// </summary>
        /// <returns>Message string</returns>
        public string RulesErrListToString()
        {
            // Each error line is the item text, five spaces, a colon, then the caption
            // CTypeTankDataElement finds for that text, or nothing when the caption is null.
            string result = "ERROR:\n";
            foreach (RulesErrEntry item in RulesErrList)
            {
                result += item.Text;
                result += "     : ";
                CTypeTankDataElement meme = new CTypeTankDataElement(this, item.Text);
                result += meme.Caption != null ? meme.Caption.ToString() : "";
                result += "\n";
            }
            return result;
        }


        #region RulesInfoModel

        /// <summary>
        /// Return true if info string for the rules should be displayed.
        /// </summary>
        [XmlIgnore]
        public bool RulesInfoModelIsEnabled
        {
            get
            {
                // Builds a new RulesInfoModel on every read instead of using the cached
                // RulesInfoModel property.
                RulesInfoModel model = new RulesInfoModel(this);
                return model.IsEnabled();
            }
        }

        // <summary> SplitRuleMessages </summary>
        public void RuleSplitMessages(MessageLog iMessageLog)
        {
            // Separates the parts of a rule description and the names inside ActualItemList.
            const string aSeperator = ";";
            // All six lists are emptied first, so each call rebuilds them from the given log
            // alone. RulesEntryList must already exist, which RefreshPre ensures.
            RulesEntryList.Clear();
            RulesMissingEntryList.Clear();
            RulesErrorList.Clear();
            RulesWngList.Clear();
            RulesDbgList.Clear();
            RulesVarList.Clear();

            // Messages are sorted by their Text into ERROR, RULE, WNG and DBG; any other type is
            // ignored.
            foreach (Message item in iMessageLog)
            {
                #region ERROR
                if (item.Text.Equals("ERROR"))
                {
                    string result = "";
                    RulesErrEntry entry = new RulesErrEntry("", item.Description);
                    // An error description already in RulesErrList is skipped, so each distinct
                    // error is resolved once per call.
                    if (!RulesErrList.Contains(entry))
                    {
                        RulesErrList.Add(entry);
                        string s = item.Description;
                        {
                            // A "%" is a placeholder tried with the digits 0 to 3. For "Xyz%" the
                            // code searches ActualItemList for "Xyz0;" and so on, and each hit
                            // adds "CTypeTankData.Xyz0" with the separator removed. Hits in this
                            // branch never create a RulesMissingEntry.
                            if (s.IndexOf("%") >= 0)
                            {
                                result = s.Replace("%", "0" + aSeperator);
                                if (ActualItemList.IndexOf(result) >= 0)
                                {
                                    result = result.Replace(aSeperator, "");
                                    RulesErrorList.Add(string.Format("CTypeTankData.{0}", result));
                                }
                                result = s.Replace("%", "1" + aSeperator);
                                if (ActualItemList.IndexOf(result) >= 0)
                                {
                                    result = result.Replace(aSeperator, "");
                                    RulesErrorList.Add(string.Format("CTypeTankData.{0}", result));
                                }
                                result = s.Replace("%", "2" + aSeperator);
                                if (ActualItemList.IndexOf(result) >= 0)
                                {
                                    result = result.Replace(aSeperator, "");
                                    RulesErrorList.Add(string.Format("CTypeTankData.{0}", result));
                                }
                                result = s.Replace("%", "3" + aSeperator);
                                if (ActualItemList.IndexOf(result) >= 0)
                                {
                                    result = result.Replace(aSeperator, "");
                                    RulesErrorList.Add(string.Format("CTypeTankData.{0}", result));
                                }
                            }
                            else
                            {
                                // Otherwise the name is first looked up as an alias written
                                // ";name->target" in ActualItemList.
                                s = aSeperator + item.Description + "->";
                                if (ActualItemList.IndexOf(s) >= 0)
                                {
                                    // Starting one character after the match drops the leading
                                    // separator. With ";Height->TankH;" and the description
                                    // Height, s starts "Height->TankH;", pos is 6, the separator
                                    // is at 13, len is 7, and Substring(8, 5) yields "TankH".
                                    // Without a later separator, IndexOf gives -1, len falls to 2
                                    // and the result is empty.
                                    s = ActualItemList.Substring(ActualItemList.IndexOf(s) + 1);
                                    int pos = s.IndexOf("->");
                                    int len = Math.Max(s.IndexOf(aSeperator) - pos, 2);
                                    result = s.Substring(pos + 2, len - 2);
                                    RulesErrorList.Add(string.Format("CTypeTankData.{0}", result));
                                }
                                else
                                {
                                    // Without an alias, the plain name must appear between
                                    // separators, for example ";TankH;", and is then used as it
                                    // is.
                                    s = aSeperator + item.Description + aSeperator;
                                    if (ActualItemList.IndexOf(s) >= 0)
                                    {
                                        RulesErrorList.Add(string.Format("CTypeTankData.{0}", item.Description));
                                        result = item.Description;
                                    }
                                }
                                
                                if (result == "")
                                {
                                    // These two names are accepted even when ActualItemList does
                                    // not contain them.
                                    if ((item.Description == "Corner") ||
                                        (item.Description == "GeometryCTypeTankList"))
                                    {
                                        result = item.Description;
                                    }
                                }

                                if (result != "")
                                {                                    
                                    
                                    // Looks up the display metadata and the current value of the
                                    // named property on this object.
                                    CTypeTankDataElement property = new CTypeTankDataElement(this, result);
                                    object value = null;
                                    // Any exception while reading the value is caught, and the
                                    // value is then shown as empty.
                                    try
                                    {
                                        if (property.PropertyName != null)
                                           value = property.PropertyValue;
                                    }
                                    catch
                                    {
                                        value = null;
                                    }

                                    s = "";
                                    if (value == null)
                                    {
                                        s = "";
                                    }
                                    else if (value is double)
                                    {
                                        // Doubles use the property's own format when it has one,
                                        // otherwise three decimals, so 12.5 becomes "12.500". Ints
                                        // and strings are shown as they are, and any other type
                                        // stays empty.
                                        if (property.StringFormat != null)
                                        {
                                            s = string.Format(property.StringFormat, Convert.ToDouble(value));
                                        }
                                        else
                                        {
                                            s = string.Format("{0:0.000}", Convert.ToDouble(value));
                                        }
                                    }
                                    else if (value is int)
                                    {
                                        s = Convert.ToInt32(value).ToString();
                                    }
                                    else if (value is string)
                                    {
                                        s = value.ToString();
                                    }

                                    // The caption falls back to the tooltip and then to the
                                    // property name itself; the literal text "null" also counts as
                                    // missing.
                                    string aCaption = "";
                                    if (property.Caption != null)
                                    {
                                        aCaption = property.Caption.ToString();
                                    }
                                    if ((aCaption == "") && (property.Tooltip != null))
                                    {
                                        aCaption = property.Tooltip.ToString();
                                    }

                                    if ((aCaption == null) || (aCaption == "") || (aCaption == "null"))
                                     {
                                         aCaption = result;
                                     }

                                    // A null symbol or unit becomes an empty string, so every row
                                    // has text in all columns.
                                    string aSymbol = "";
                                    if (property.Symbol != null)
                                    {
                                        aSymbol = property.Symbol.ToString();
                                    }

                                    string aUnit = "";
                                    if (property.PropertyUnit != null)
                                    {
                                        aUnit = string.Format("{0}", property.PropertyUnit.ToString());
                                    }
                                    // Each resolved error adds one row. Duplicates are held back
                                    // only by the RulesErrList check on the description, not by
                                    // the resolved property name.
                                    RulesMissingEntryList.Add(new RulesMissingEntry 
                                    { 
                                        MRCaption = aCaption, 
                                        MRSymbol=aSymbol, 
                                        MRUnit=aUnit,
                                        MRProperty=result,
                                        MRValue = s 
                                    });

                                }
                                                                                               
                            }
                        }
                    }
                }
            #endregion

            #region RULE
            else if (item.Text.Equals("RULE"))
                {
                    //'Pt.3 Ch.7 Sec.1 C6.2;'StructuralConceptAlternativeAReadonlyalternative_A;'
                    string[] strSplit = item.Description.Split(new[] { aSeperator }, StringSplitOptions.None);
                    // The first piece is the rule link. An empty text makes RulesEntry derive its
                    // display text from that link through GetRuleLinkText.
                    RulesEntry entry = new RulesEntry("", strSplit[0], "");
                    // Contains uses RulesEntry.Equals, so an entry with the same text, link text
                    // and link is added only once.
                    if (!RulesEntryList.Contains(entry))
                    {
                        RulesEntryList.Add(entry);
                    }
                    // StringSplitOptions.None keeps empty pieces, so a trailing separator, as in
                    // the sample above, adds a variable entry with an empty name.
                    for (int i = 1; i < strSplit.Length; i++)
                    {
                        // Each remaining piece is a variable name paired with the link, added
                        // unless RulesVarList already holds an equal entry.
                        RulesVarEntry entry2 = new RulesVarEntry(strSplit[i], strSplit[0]);
                        if (!RulesVarList.Contains(entry2))
                        {
                            RulesVarList.Add(entry2);
                        }
                    }
                }
            #endregion

            #region WNG
                else if (item.Text.Equals("WNG"))
                {
                    // Warnings are kept once per distinct entry, judged by RulesWngEntry equality.
                    RulesWngEntry entry = new RulesWngEntry(item.Text, item.Description);
                    if (!RulesWngList.Contains(entry))
                    {
                        RulesWngList.Add(entry);
                    }
                }
            #endregion

            #region DBG
                else if (item.Text.Equals("DBG"))
                {
                    // Debug messages are added without a duplicate check, so repeats all appear in
                    // the text.
                    RulesDbgList.Add(new RulesDbgEntry("DBG", "", item.Description, ""));
                }
            #endregion
            }
        }

        /// <summary>
        /// Create message istring for RulesVar List
        /// </summary>
        /// <returns>Message string</returns>
        public string RulesVarListToString()
        {
            // Each line is the variable name, five spaces, a colon, then the rule section it came
            // from.
            string result = "Variable and rule:\n";
            foreach (RulesVarEntry item in RulesVarList)
            {

                result += item.Name;
                result += "     : ";
                result += item.RuleSection;
                result += "\n";
            }
            return result;
        }

        /// <summary>
        /// Create message istring for RulesWng List
        /// </summary>
        /// <returns>Message string</returns>
        public string RulesWngListToString()
        {
            // One warning text per line under a WARNING header.
            string result = "WARNING:\n";
            foreach (RulesWngEntry item in RulesWngList)
            {
                result += item.Text;
                result += "\n";
            }
            return result;
        }        
        #endregion


        /// <summary>
        /// Split link into its parts
        /// </summary>
        /// <param name="iLink">Pt.3 Ch.7 Sec.1 [2.4.2]</param>
        /// <param name="oRuleBook">Rule book</param>
        /// <param name="oChapter">Chapter</param>
        /// <param name="oSection">Section</param>
        /// <param name="oAppendix">Appendix</param>
        /// <param name="oSubSection">SubSection or empty</param>
        private static void SplitRuleLink(string iLink, out string oRuleBook, out int oChapter, out int oSection, out int oAppendix, out string oSubSection)
        {
            int ch = -1;
            int ss = -1;
            string subSection = "";
            
            // The link is cut at single spaces, so book, chapter, section and subsection must each
            // be separated by one space. Extra spaces produce empty parts that match nothing.
            string []res = iLink.Split(' ');
            
            // Every output gets an empty or -1 value first, so all return paths leave them
            // assigned.
            oRuleBook = "";
            oChapter = -1;
            oSection = -1;
            oAppendix = -1;
            oSubSection = "";

            if (res.Length > 0)
            {
                // Only Pt.3, Pt.5 and Pt.6 are recognised. Any other book leaves oRuleBook empty
                // and skips all parsing below, so chapter, section and appendix come back as -1.
                if (res[0] == "Pt.3") { oRuleBook = "MELVENIX-RU-SHIP-Pt3"; }
                else if (res[0] == "Pt.5") { oRuleBook = "MELVENIX-RU-SHIP-Pt5"; }
                else if (res[0] == "Pt.6") { oRuleBook = "MELVENIX-RU-SHIP-Pt6"; }
            }
            
            if (oRuleBook.Length > 0)
            {
                //Ch.7
                if (res.Length > 1)
                {
                    // "Ch.7" splits into "Ch" and "7". TryParse sets its output to 0 on failure,
                    // so ch is set back to -1. A part like "Ch.7.1" has three pieces and leaves ch
                    // at -1.
                    if (res[1].IndexOf("Ch.") == 0)
                    {
                        string []ss2 = res[1].Split('.');
                        if (ss2.Length == 2 && !int.TryParse(ss2[1], out ch))
                        {
                            ch = -1;
                        }
                    }
                }

                //Sec.1
                if (res.Length > 2)
                {
                    // Same parsing for the section, for example "Sec.1" gives 1.
                    if (res[2].IndexOf("Sec.") == 0)
                    {
                        string[] ss2 = res[2].Split('.');
                        if (ss2.Length == 2 && !int.TryParse(ss2[1], out ss))
                        {
                            ss = -1;
                        }
                    }
                }

                //App.X
                if (res.Length > 2)
                {
                    // The third part holds either a section or an appendix. App.A maps to 1, App.B
                    // to 2, and any other letter to -1. oAppendix is written here directly, while
                    // chapter, section and subsection are copied out at the end.
                    if (res[2].IndexOf("App.") == 0)
                    {
                        string[] ss2 = res[2].Split('.');
                        if (ss2.Length == 2)
                        {
                            if (ss2[1] == "A")
                            {
                                oAppendix = 1;
                            }
                            else if (ss2[1] == "B")
                            {
                                oAppendix = 2;
                            }
                            else
                            {
                                oAppendix = -1;
                            }
                        }
                    }
                }

                //[2.4.2]
                if (res.Length > 3)
                {
                    // "[2.4.2]" gives pos1 0 and pos2 6, Substring(1, 5) is "2.4.2", and the dots
                    // become underscores, "2_4_2", the form GetRuleLinkText puts into its keys.
                    // "[]" leaves the subsection empty.
                    if (res[3].IndexOf("[") == 0 && res[3].IndexOf("]") > 0)
                    {
                        int pos1 = res[3].IndexOf("[");
                        int pos2 = res[3].IndexOf("]");                        
                        subSection = res[3].Substring(pos1 + 1, pos2 - pos1 - 1);
                        if (subSection.Length > 0)
                        {
                            subSection = subSection.Replace(".", "_");
                        }
                    }
                }
            }
            // The parsed chapter, section and subsection are copied out only here, after all parts
            // have been read.
            oChapter = ch;
            oSection = ss;
            oSubSection = subSection;
        }
        
        #region models
        /// <summary>
        /// The sub-model is created on first read with this object passed in. Assigning null makes
        /// the next read build a new one, and XmlIgnore keeps it out of XML.
        /// </summary>
        [XmlIgnore]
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
        /// <summary>
        /// The design model and the models below follow the same lazy pattern, each built from this
        /// object.
        /// </summary>
        [XmlIgnore]
        public DesignModel DesignModel
        {
            get
            {
                if (_designModel == null)
                {
                    _designModel = new DesignModel(this);
                }
                return _designModel;
            }
            set
            {
                _designModel = value;
            }
        }
        [XmlIgnore]
        public ShellScantlingsIntModel ShellScantlingsIntModel
        {
            get
            {
                if (_shellScantlingsIntModel == null)
                {
                    _shellScantlingsIntModel = new ShellScantlingsIntModel(this);
                }
                return _shellScantlingsIntModel;
            }
            set { _shellScantlingsIntModel = value; }
        }

        [XmlIgnore]
        public ShellScantlingsExtModel ShellScantlingsExtModel
        {
            get
            {
                if (_shellScantlingsExtModel == null)
                {
                    _shellScantlingsExtModel = new ShellScantlingsExtModel(this);
                }
                return _shellScantlingsExtModel;
            }
            set { _shellScantlingsExtModel = value; }
        }

        [XmlIgnore]
        public ShellAttachmentsModel ShellAttachmentsModel
        {
            get
            {
                if (_shellAttachmentsModel == null)
                {
                    _shellAttachmentsModel = new ShellAttachmentsModel(this);
                }
                return _shellAttachmentsModel;
            }
            set { _shellAttachmentsModel = value; }
        }

        [XmlIgnore]
        public OpeningsReinforcementsModel OpeningsReinforcementsModel
        {
            get
            {
                if (_openingsReinforcementsModel == null)
                {
                    _openingsReinforcementsModel = new OpeningsReinforcementsModel(this);
                }
                return _openingsReinforcementsModel;
            }
            set { _openingsReinforcementsModel = value; }
        }

        [XmlIgnore]
        public SloshingSwashBulkModel SloshingSwashBulkModel
        {
            get
            {
                if (_sloshingSwashBulkModel == null)
                {
                    _sloshingSwashBulkModel = new SloshingSwashBulkModel(this);
                }
                return _sloshingSwashBulkModel;
            }
            set { _sloshingSwashBulkModel = value; }
        }
        [XmlIgnore]
        public GlobalForcesModel GlobalForcesModel
        {
            get
            {
                if (_globalForcesModel == null)
                {
                    _globalForcesModel = new GlobalForcesModel(this);
                }
                return _globalForcesModel;
            }
            set { _globalForcesModel = value; }
        }
        #endregion        

        #region CTypeTank tables
        //'CTypeTank'
        [XmlIgnore]
        static string[,] gCh07_Dest_Title = new string[,]
        {
            {"Dest","Title"}
        };
        #endregion

        /// <summary>
        /// Display row for one rule link. It is nested so it can call the private GetRuleLinkText,
        /// and it implements equality so the collections can leave out duplicates.
        /// </summary>
        public class RulesEntry : WorkspaceObject, IEquatable<RulesEntry>
        {
            #region Constructors for RulesEntry:
            public RulesEntry(string text, string linkText, string link)
            {
                // An empty text means the display text is looked up from the link through the
                // section table. A null text throws on Length.
                if (text.Length == 0)
                {
                    Text = GetRuleLinkText(linkText);
                }
                else
                {
                    Text = text;
                }
                Link = link;
                LinkText = linkText;
            }
            #endregion

            #region RulesEntry variables:
            private string _text;
            private string _linkText;
            private string _link;
            #endregion

            #region RulesEntry properties:
            //<summary>
            //Displayed text
            //</summary>
            public string Text
            {
                get
                {
                    return _text;
                }
                set
                {
                    _text = value;
                    // The setters notify on every assignment, even when the value is unchanged.
                    RaisePropertyChanged(() => this.Text);
                }
            }

            //<summary>
            //Text of the rule link
            //</summary>
            public string LinkText
            {
                get
                {
                    return _linkText;
                }
                set
                {
                    _linkText = value;
                    RaisePropertyChanged(() => this.LinkText);
                }
            }

            //<summary>
            //Rule link
            //</summary>
            public string Link
            {
                get
                {
                    return _link;
                }
                set
                {
                    _link = value;
                    RaisePropertyChanged(() => this.Link);
                }
            }
            #endregion

            #region IEquatable implementation
            public bool Equals(RulesEntry other)
            {
                if (other != null)
                {                    
                    // Strings compare ordinally with ==, and a null field only matches another
                    // null field.
                    if ((Text == other.Text) &&
                        (LinkText == other.LinkText) &&
                        (Link == other.Link))
                    {
                        return true;
                    }

                }
                // A null other, or any differing field, makes the entries unequal.
                return false;
            }
            #endregion
        }
    }
}
