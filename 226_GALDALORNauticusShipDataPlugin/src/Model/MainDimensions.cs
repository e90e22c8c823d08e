/*
 * Keeps a ship's main dimensions, as scriptable length parameters and plain coefficients, in step
 * with a CsisShipData record. Assigning CsisShipData copies the record's values into the
 * parameters, derives displacements and pushes several lengths into static FrameTable fields. Once
 * OnAttached registers the object on the "Geometry" data flow, edits to any referenced parameter
 * arrive in PerformAction. PerformAction writes the meter value back to the record and raises
 * change notifications for derived values. For HSLC ship data, the L_proxy and Bwl_proxy setters
 * also change dependent GeneralShipData parameters in one undoable multi-source data flow update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces;
using GALDALOR.Commons.ModelCore;


namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    [ScriptingVisibleClass]
    public class MainDimensions : WorkspaceObject, IMainDimensions
    {
        /// <summary>
        /// Record that supplies initial values and receives every write-back. It is null until the
        /// CsisShipData setter runs; PerformAction returns early and IsHSLC, DllEnabled and
        /// BwlEnabled give false while it is null.
        /// </summary>
        private CsisShipData csisShipData;
        /// <summary>
        /// Each RelationalProperty field stays null until its property getter first runs, which
        /// creates the parameter lazily.
        /// </summary>
        private RelationalProperty<LengthParameter> l;
        private RelationalProperty<LengthParameter> lbp;
        private RelationalProperty<LengthParameter> lll;
        private RelationalProperty<LengthParameter> fwdXofLll;
        private RelationalProperty<LengthParameter> b;
        private RelationalProperty<LengthParameter> bwl;
        private RelationalProperty<LengthParameter> bwl2;
        private RelationalProperty<LengthParameter> buw;
        private RelationalProperty<LengthParameter> lcg;
        private RelationalProperty<LengthParameter> d;
        private RelationalProperty<LengthParameter> t;
        /// <summary>
        /// Coefficients are plain doubles, not data flow parameters. OnAttached references no
        /// coefficient, so PerformAction never sees them; their setters write the record and bind
        /// scripting variables themselves.
        /// </summary>
        private double cb;
        private double cbHSLC;
        private double cwp;
            
        private RelationalProperty<LengthParameter> dll;
        /// <summary>
        /// Cached results. The Displacement getter recomputes on every read, and the
        /// DisplacementHSLC getter does so for HSLC and RUYACHT ship data, overwriting these
        /// fields.
        /// </summary>
        private double displacement;
        private double displacementHSLC;
       

        
        /// <summary>
        /// Returns the CsisShipData object.
        /// </summary>
        public CsisShipData CsisShipData
        {
            get
            {
                return csisShipData;
            }
            set
            {
                    csisShipData = value;
                    // The value is dereferenced at once, so assigning null throws a
                    // NullReferenceException. Any value the record marks as null becomes 0 rather
                    // than keeping the parameter's earlier value.
                    L.ValueInMeter  = (this.csisShipData.CVesselPrincipleDataAttr.IsmLruleNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mLrule;
                    this.Lbp.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmLppNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mLpp;
                    this.Lll.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmLllNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mLll;
                    this.FwdXofLll.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmFwdXofLllNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mFwdXofLll;
                    B.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmBNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mB;
                    Bwl.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmBwlNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mBwl;
                    this.Bwl2.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmBwl2Null()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mBwl2;
                    this.BUW.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmBUWNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mBUW;
                    this.LCG.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmLCGNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mLCG;
                    D.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmDNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mD;
                    T.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmTNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mT;
                    this.Dll.ValueInMeter = (this.csisShipData.CVesselPrincipleDataAttr.IsmDllNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mDll;
                    // These go through the Cb, CbHSLC and Cwp setters, not the fields. The setters
                    // write back into the record, recompute displacement and call BindVariable,
                    // which throws when no scripting service is reachable. This setter therefore
                    // needs the object to sit in a workspace with scripting.
                    this.Cb = (this.csisShipData.CVesselPrincipleDataAttr.IsmCbNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mCb;
                    this.CbHSLC = (this.csisShipData.CVesselPrincipleDataAttr.IsmCbHSLCNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mCbHSLC;
                    this.Cwp = (this.csisShipData.CVesselPrincipleDataAttr.IsmCwpNull()) ? 0 : this.csisShipData.CVesselPrincipleDataAttr.mCwp;

                    if (this.L != null && this.B != null && this.T != null)
                    {
                        // Example: L 100 m, B 20 m, T 5 m, Cb 0.6 gives 100 * 20 * 5 * 0.6 * 1.025
                        // = 6150.
                        this.Displacement = this.L.ValueInMeter * this.B.ValueInMeter * this.T.ValueInMeter * this.Cb * 1.025;
                    }
                    if (this.L != null && this.Bwl != null && this.T != null)
                    {
                        // Same product as Displacement, but with Bwl in place of B and CbHSLC in
                        // place of Cb.
                        this.DisplacementHSLC = this.L.ValueInMeter * this.Bwl.ValueInMeter * this.T.ValueInMeter * this.CbHSLC * 1.025;
                    }

                    
                    // EnableCwp is an auto-property that raises nothing itself, so each branch
                    // raises the notification by hand after changing it.
                    if (this.csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_RUYACHT)
                    {
                        EnableCwp = false;
                        RaisePropertyChanged("EnableCwp");
                    }
                    else
                    {
                        EnableCwp = true;
                        RaisePropertyChanged("EnableCwp");
                    }
                    
                    
                    // These assignments go to static members through the type name, so every
                    // MainDimensions instance writes to the same shared FrameTable values.
                    FrameTable.Plugin.Model.FrameTable.Lll = Lll.ValueInMeter;
                    FrameTable.Plugin.Model.FrameTable.Lbp = Lbp.ValueInMeter;
                    FrameTable.Plugin.Model.FrameTable.L = L.ValueInMeter;
                    FrameTable.Plugin.Model.FrameTable.FwdXofLll = FwdXofLll.ValueInMeter;

                    // The frame table service also gets Lbp here; PerformAction repeats this
                    // whenever Lbp changes later.
                    csisFrameTableDSF.ShipLbp = Lbp.ValueInMeter;
            }
        }

        /// <summary>
        /// Only "EnableCwp" is re-announced; any other name is ignored.
        /// </summary>
        public void UpdateFields(string variable)
        {
            if (variable == "EnableCwp")
                RaisePropertyChanged("EnableCwp");
        }



        #region Length Collection
        /// <summary>
        /// Returns the length.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter L
        {
            get
            {
                // First access creates the parameter through the LengthModelParameter factory,
                // sets its scripting name and raises a change for the property; later accesses
                // return the same parameter.
                if (l == null)
                {
                    this.l = new RelationalProperty<LengthParameter>(this, "L", CreateParameter<LengthModelParameter>);
                    this.l.Value.ScriptableName = "L";
                    this.RaisePropertyChanged("L");
                }
                return this.l.Value;
            }
        }

        /// <summary>
        /// String used for serialization of L.
        /// </summary>
        public String L_proxy
        {
            get
            {
                // Serialization works on the expression text, not the evaluated number, so
                // formulas survive a save and load.
                return this.L.Expression;
            }
            set
            {
                // Outside HSLC mode, L is set alone. In HSLC mode, L and its dependent
                // GeneralShipData parameters change together.
                if (IsHSLC == true)
                {
                    using (var tr = BeginUndoScope(null))
                    {
                        Dictionary<ParameterWithScriptingExpression, String> dict = new Dictionary<ParameterWithScriptingExpression, String>();
                        // The expression is parsed here to get meters now, because
                        // UpdateHSLC_fromL needs a number before the data flow has evaluated the
                        // new L.
                        var lengthValue = new LengthParameter(value); // we must convert for HSLC update. slow and awkard i know.
                        // The dictionary maps each parameter to its new expression; Dictionary.Add
                        // throws if a parameter is added twice.
                        dict.Add(L, value);
                        UpdateHSLC_fromL(lengthValue.ValueInMeter, dict);
                        // All entries are applied in a single "Geometry" update inside the undo
                        // scope, so dependents see the new L together.
                        ParameterWithScriptingExpression.StartDataFlowUpdateMultiSource(dict, "Geometry");
                        tr.Complete();
                    }
                    // Runs after the undo scope closes, so Cw is refreshed from the already
                    // updated values.
                    UpdateCw();
                }
                else
                {
                    this.L.Expression = value;
                }
            }
        }

        /// <summary>
        /// Returns the LBP.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter Lbp
        {
            get
            {
                if (lbp == null)
                {
                    this.lbp = new RelationalProperty<LengthParameter>(this, "Lbp", CreateParameter<LengthModelParameter>);
                    this.lbp.Value.ScriptableName = "Lbp";
                    this.RaisePropertyChanged("Lbp");
                }
                return this.lbp.Value;
            }
        }

        /// <summary>
        /// Returns the Lll.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter Lll
        {
            get
            {
                if (lll == null)
                {
                    this.lll = new RelationalProperty<LengthParameter>(this, "Lll", CreateParameter<LengthModelParameter>);
                    this.lll.Value.ScriptableName = "Lll";
                    this.RaisePropertyChanged("Lll");
                }
                return this.lll.Value;
            }
        }
        /// <summary>
        /// Returns the forward x position of the Lll.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter FwdXofLll
        {
            get
            {
                if (fwdXofLll == null)
                {
                    this.fwdXofLll = new RelationalProperty<LengthParameter>(this, "FwdXofLll", CreateParameter<LengthModelParameter>);
                    this.fwdXofLll.Value.ScriptableName = "FwdXofLll";
                    this.RaisePropertyChanged("FwdXofLll");
                }
                return this.fwdXofLll.Value;
            }
        }
        /// <summary>
        /// Returns the breadth moulded.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter B
        {
            get
            {
                if (b == null)
                {
                    this.b = new RelationalProperty<LengthParameter>(this, "B", CreateParameter<LengthModelParameter>);
                    this.b.Value.ScriptableName = "B";
                    this.RaisePropertyChanged("B");
                }
                return b.Value;
            }
        }
        public LengthParameter Bwl
        {
            get
            {
                if (bwl == null)
                {
                    this.bwl = new RelationalProperty<LengthParameter>(this, "Bwl", CreateParameter<LengthModelParameter>);
                    this.bwl.Value.ScriptableName = "Bwl";
                    this.RaisePropertyChanged("Bwl");
                }
                return bwl.Value;
            }
        }
        /// <summary>
        /// String used for serialization of Bwlproperty.
        /// </summary>
        public String Bwl_proxy
        {
            get
            {
                return this.Bwl.Expression;
            }
            set
            {
                if (this.IsHSLC == true)
                {
                    using (var tr = BeginUndoScope(null))
                    {
                        Dictionary<ParameterWithScriptingExpression, String> dict = new Dictionary<ParameterWithScriptingExpression, String>();
                        // As in L_proxy, the text is parsed to meters so the dependent breadths
                        // can be set in the same update as Bwl.
                        var bwlValue = new LengthParameter(value); // we must convert for HSLC update. slow and awkard i know.
                        dict.Add(Bwl, value);
                        UpdateHSLC_fromBwl(bwlValue.ValueInMeter, dict);
                        ParameterWithScriptingExpression.StartDataFlowUpdateMultiSource(dict, "Geometry");
                        tr.Complete();
                    }
                }
                else
                {
                    this.Bwl.Expression = value;
                }
            }
        }
        public LengthParameter Bwl2
        {
            get
            {
                if (bwl2 == null)
                {
                    this.bwl2 = new RelationalProperty<LengthParameter>(this, "Bwl2", CreateParameter<LengthModelParameter>);
                    this.bwl2.Value.ScriptableName = "Bwl2";
                    this.RaisePropertyChanged("Bwl2");
                }
                return bwl2.Value;
            }
        }
        public LengthParameter BUW
        {
            get
            {
                if (buw == null)
                {
                    // The relational and change-notification name is "buw" while scripts see
                    // "BUW"; listeners must use the lowercase name. LCG below follows the same
                    // pattern with "lcg".
                    this.buw = new RelationalProperty<LengthParameter>(this, "buw", CreateParameter<LengthModelParameter>);
                    this.buw.Value.ScriptableName = "BUW";
                    this.RaisePropertyChanged("buw");
                }
                return buw.Value;
            }
        }
        public LengthParameter LCG
        {
            get
            {
                if (lcg == null)
                {
                    this.lcg = new RelationalProperty<LengthParameter>(this, "lcg", CreateParameter<LengthModelParameter>);
                    this.lcg.Value.ScriptableName = "LCG";
                    this.RaisePropertyChanged("lcg");
                }
                return lcg.Value;
            }
        }
        /// <summary>
        /// Returns the depth moulded.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter D
        {
            get
            {
                if (d == null)
                {
                    this.d = new RelationalProperty<LengthParameter>(this, "D", CreateParameter<LengthModelParameter>);
                    this.d.Value.ScriptableName = "D";
                    this.RaisePropertyChanged("D");
                }
                return d.Value;
            }
        }
      
        /// <summary>
        /// Returns the mean draft moulded.
        /// </summary>
        [ScriptingVisible()]
        public LengthParameter T
        {
            get
            {
                if (t == null)
                {
                    this.t = new RelationalProperty<LengthParameter>(this, "T", CreateParameter<LengthModelParameter>);
                    this.t.Value.ScriptableName = "T";
                    this.RaisePropertyChanged("T");
                }
                return t.Value;
            }
        }

        public LengthParameter Dll
        {
            get
            {
                if (dll == null)
                {
                    this.dll = new RelationalProperty<LengthParameter>(this, "Dll", CreateParameter<LengthModelParameter>);
                    this.dll.Value.ScriptableName = "Dll";
                    this.RaisePropertyChanged("Dll");
                }
                return dll.Value;
            }
        }
       #endregion

        /// <summary>
        /// Returns the block coefficient.
        /// </summary>
        [ScriptingVisible()]
        public double Cb
        {
            get
            {
                return cb;
            }
            set
            {
                // The record is written before the field, so the record holds the new value even
                // if SetValue treats it as unchanged.
                csisShipData.CVesselPrincipleDataAttr.mCb = value;
                SetValue(ref cb, value, "Cb", PropertyChangedFlags.None);
                // Binds the script variable only when the name is not yet known to the scripting
                // service; later sets do not rebind it.
                this.BindVariable("Cb", cb);

                // Written straight to the field rather than through the Displacement setter, then
                // announced by hand. Any reader of Displacement recomputes anyway.
                this.displacement = this.L.ValueInMeter * this.B.ValueInMeter * this.T.ValueInMeter * cb * 1.025;
                RaisePropertyChanged("Displacement");
            }
        }
        /// <summary>
        /// HSLC
        /// </summary>
        public double CbHSLC
        {
            get
            {
                return cbHSLC;
            }
            set
            {
                csisShipData.CVesselPrincipleDataAttr.mCbHSLC = value;
                SetValue(ref cbHSLC, value, "CbHSLC", PropertyChangedFlags.None);
                this.BindVariable("CbHSLC", cbHSLC);

                // HSLC variant: uses Bwl and CbHSLC in place of B and Cb.
                this.displacementHSLC = this.L.ValueInMeter * this.Bwl.ValueInMeter * this.T.ValueInMeter * cbHSLC * 1.025;
                RaisePropertyChanged("DisplacementHSLC");
            }
        }
   

        /// <summary>
        /// Returns the water plane area coefficient.
        /// </summary>
        [ScriptingVisible()]
        public double Cwp
        {
            get
            {
                return cwp;
            }
            set
            {
                // Unlike Cb and CbHSLC, Cwp feeds no displacement, so nothing else is recomputed.
                csisShipData.CVesselPrincipleDataAttr.mCwp = value;
                SetValue(ref cwp, value, "Cwp", PropertyChangedFlags.None);
                this.BindVariable("Cwp", cwp);
            }
        }

        /// <summary>
        /// Set only by the CsisShipData setter: false for OBBEBEX_RUYACHT, true for every other
        /// rule category.
        /// </summary>
        public bool EnableCwp { get; set; }
        
        public bool DllEnabled
        {
            get
            {
                if (csisShipData == null)
                    return false;

                // Dll is editable only for these five rule categories; every other category, and
                // missing ship data, gives false.
                if (csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_RUYACHT || csisShipData.RuleCategoryEnum == RuleCategories.DNVRULE_HULL_GRP || csisShipData.RuleCategoryEnum == RuleCategories.DNVRULE_HSCHF || csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_HSLC || csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_RUNAV)
                    return true;

                return false;

            }
        }
        
        public bool BwlEnabled
        {
            get
            {
                if (csisShipData == null)
                    return false;

                // Bwl is editable only for DNVRULE_HSCHF and OBBEBEX_HSLC.
                if (csisShipData.RuleCategoryEnum == RuleCategories.DNVRULE_HSCHF)
                    return true;
                
                if (csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_HSLC)
                    return true;
                

                return false;

            }
        }


       
        [XmlIgnore]
        public double Displacement
        {
            get
            {
                    // Each read recomputes from the current L, B, T and Cb through the ship data
                    // service, so values stored by the setter or by Cb last only until the next
                    // read.
                    this.displacement = csisShipDataDSF.CalculateDisplacement(L.ValueInMeter, B.ValueInMeter, T.ValueInMeter, Cb);
                return this.displacement;
            }
            set
            {
                SetValue(ref displacement, value, "Displacement", PropertyChangedFlags.None);
            }
        }
        public double DisplacementHSLC
        {
            get
            {
                // For HSLC and RUYACHT ship data the value is recomputed on read; for other
                // categories the last stored value is returned.
                if (this.csisShipData.IsOBBEBEX_HSLC() || this.csisShipData.IsOBBEBEX_RUYACHT())
                {
                    this.displacementHSLC = csisShipDataDSF.CalculateDisplacement(L.ValueInMeter, Bwl.ValueInMeter, T.ValueInMeter, CbHSLC);
                }
                return this.displacementHSLC;
            }
            set
            {
                SetValue(ref displacementHSLC, value, "DisplacementHSLC", PropertyChangedFlags.None);
            }
        }
        #region Dataflow

        /// <summary>
        /// Called when this plugin model is attached to the main model tree.
        /// Registers with the data flow service and references all the dimension parameters.
        /// </summary>
        protected override void OnAttached()
        {
            // A fresh GUID is used as the registration key on each attach.
            DataFlowService.Service.Register("Geometry", Guid.NewGuid().ToString(), this);
            // Reading each property also creates the parameter if it does not exist yet.
            // Referencing it makes the data flow call PerformAction when it changes; the twelve
            // length parameters are referenced, and the coefficients are not.
            AddReference(this.L);
            AddReference(this.Lbp);
            AddReference(this.Lll);
            AddReference(this.FwdXofLll);
            AddReference(this.B);
            AddReference(this.Bwl);
            AddReference(this.Bwl2);
            AddReference(this.BUW);
            AddReference(this.LCG);
            AddReference(this.D);
            AddReference(this.Dll);
            AddReference(this.T);
        }
        /// <summary>
        /// Called when this plugin model is detached from the main tree.
        /// Clears the data flow references.
        /// </summary>
        protected override void OnDetached()
        {
            // Without a data flow entry there are no references to clear.
            if (DataFlowEntry != null)
            {
                this.DataFlowEntry.ClearReferences();
                this.DataFlowEntry.ClearTargetReferences();
            }
        }


        /// <summary>
        /// sourceArray holds every parameter changed in one update. Each check below is
        /// independent, so a multi-source update, like the one in L_proxy, runs several branches in
        /// one call.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            if (this.csisShipData == null)
            {
                return;
            }

            // Each branch copies the parameter's meter value back to the matching record field,
            // then mirrors it and notifies anything derived from it.
            if (sourceArray.Contains(this.L))
            {
                csisShipData.CVesselPrincipleDataAttr.mLrule = this.L.ValueInMeter;
                FrameTable.Plugin.Model.FrameTable.L = this.L.ValueInMeter;
                RaisePropertyChanged("Displacement");
                // Announces the expression-based proxy so bindings to L_proxy show the new text.
                RaisePropertyChanged("L_proxy");
                if (this.IsHSLC == true)
                {
                    RaisePropertyChanged("DisplacementHSLC");
                }
            }

            if (sourceArray.Contains(this.Lbp))
            {
                csisShipData.CVesselPrincipleDataAttr.mLpp = this.Lbp.ValueInMeter;
                // Lbp goes both to the frame table service and to the static FrameTable value.
                csisFrameTableDSF.ShipLbp = Lbp.ValueInMeter;
                FrameTable.Plugin.Model.FrameTable.Lbp = this.Lbp.ValueInMeter;
            }

            if (sourceArray.Contains(this.Lll))
            {
                csisShipData.CVesselPrincipleDataAttr.mLll = this.Lll.ValueInMeter;
                FrameTable.Plugin.Model.FrameTable.Lll = Lll.ValueInMeter;
            }
            if (sourceArray.Contains(this.FwdXofLll))
            {
                csisShipData.CVesselPrincipleDataAttr.mFwdXofLll = this.FwdXofLll.ValueInMeter;
                FrameTable.Plugin.Model.FrameTable.FwdXofLll = FwdXofLll.ValueInMeter;
            }

            // B only feeds Displacement, so the HSLC value is not re-announced here.
            if (sourceArray.Contains(this.B))
            {
                csisShipData.CVesselPrincipleDataAttr.mB = this.B.ValueInMeter;
                RaisePropertyChanged("Displacement");
            }

            if (sourceArray.Contains(this.D))
            {
                csisShipData.CVesselPrincipleDataAttr.mD = this.D.ValueInMeter;
            }

            if (sourceArray.Contains(this.Dll))
            {
                csisShipData.CVesselPrincipleDataAttr.mDll = this.Dll.ValueInMeter;
            }


            if (sourceArray.Contains(this.T))
            {
                csisShipData.CVesselPrincipleDataAttr.mT = this.T.ValueInMeter;
                RaisePropertyChanged("Displacement");
                if (this.IsHSLC == true)
                {
                    RaisePropertyChanged("DisplacementHSLC");
                }
            }
            // Bwl feeds DisplacementHSLC and its proxy, which are announced whatever the rule
            // category.
            if (sourceArray.Contains(this.Bwl))
            {
                csisShipData.CVesselPrincipleDataAttr.mBwl = this.Bwl.ValueInMeter;
                RaisePropertyChanged("DisplacementHSLC");
                RaisePropertyChanged("Bwl_proxy");
            }
            if (sourceArray.Contains(this.Bwl2))
            {
                csisShipData.CVesselPrincipleDataAttr.mBwl2 = this.Bwl2.ValueInMeter;
            }
            if (sourceArray.Contains(this.BUW))
            {
                csisShipData.CVesselPrincipleDataAttr.mBUW = this.BUW.ValueInMeter;
            }
            if (sourceArray.Contains(this.LCG))
            {
                csisShipData.CVesselPrincipleDataAttr.mLCG = this.LCG.ValueInMeter;
            }
        }
        #endregion


        private bool IsHSLC
        {
            // Null-safe, so it gives false before any ship data is assigned.
            get { return csisShipData?.IsOBBEBEX_HSLC() ?? false; }
        }

        /// <summary>
        /// Adds GeneralShipData entries to the caller's dictionary; when the parent is not
        /// ShipData, nothing is added and only the caller's own entry is applied.
        /// </summary>
        private void UpdateHSLC_fromL(double l_meter, Dictionary<ParameterWithScriptingExpression, String> dict)
        {
            var generalShipData = (this.GetParent() as ShipData)?.GeneralShipData;
            if (generalShipData == null)
                return;
                    
            if (generalShipData.IsSlammingSpeed(l_meter))
            {
                // Example: L of 40 m at slamming speed gives Ew "10 m". The invariant culture
                // keeps a decimal point, so 12.5 becomes "12.5 m", never "12,5 m".
                dict.Add(generalShipData.Ew, (l_meter * 0.25).ToString(CultureInfo.InvariantCulture) + " m");
                // The breadths take Bwl's expression text, not its number, so they follow Bwl's
                // formula.
                dict.Add(generalShipData.Bsfwd, this.Bwl.Expression);
                dict.Add(generalShipData.Bsmid, this.Bwl.Expression);
                dict.Add(generalShipData.Bsaft, this.Bwl.Expression);
            }
            else
            {
                // Below slamming speed, Ew and the three breadths are reset to zero.
                dict.Add(generalShipData.Ew, "0 m");
                dict.Add(generalShipData.Bsfwd, "0 m");
                dict.Add(generalShipData.Bsmid, "0 m");
                dict.Add(generalShipData.Bsaft, "0 m");
            }
        }

        private void UpdateHSLC_fromBwl(double bwl_meter, Dictionary<ParameterWithScriptingExpression, String> dict)
        {
            var generalShipData = (this.GetParent() as ShipData)?.GeneralShipData;
            if (generalShipData == null)
                return;

            // The slamming test uses the current L, not the new Bwl; only the breadths are
            // rewritten, and Ew is left as it is.
            if (generalShipData.IsSlammingSpeed(L.ValueInMeter))
            {
                dict.Add(generalShipData.Bsfwd, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
                dict.Add(generalShipData.Bsmid, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
                dict.Add(generalShipData.Bsaft, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
            }
            else
            {
                dict.Add(generalShipData.Bsfwd, "0 m");
                dict.Add(generalShipData.Bsmid, "0 m");
                dict.Add(generalShipData.Bsaft, "0 m");
            }
        }
        /// <summary>
        /// Helper method to update the water plane area coefficient.
        /// </summary>
        private void UpdateCw()
        {
            // When the parent is not ShipData or has no GeneralShipData, nothing is refreshed.
            var generalShipdata = (this.GetParent() as ShipData)?.GeneralShipData;
            if (generalShipdata == null)
                return;

            generalShipdata.UpdateCw();
        }

        //RUNAV
        
        private bool IsRUNAV
        {
            get { return csisShipData?.IsOBBEBEX_RUNAV() ?? false; }
        }
        
        //RUNAV

        private void UpdateRUNAV_fromL(double l_meter, Dictionary<ParameterWithScriptingExpression, String> dict)
        {
            var generalShipData = (this.GetParent() as ShipData)?.GeneralShipData;
            if (generalShipData == null)
                return;

            if (generalShipData.IsSlammingSpeed(l_meter))
            {
                dict.Add(generalShipData.Ew, (l_meter * 0.25).ToString(CultureInfo.InvariantCulture) + " m");
                dict.Add(generalShipData.Bsfwd, this.Bwl.Expression);
                dict.Add(generalShipData.Bsmid, this.Bwl.Expression);
                dict.Add(generalShipData.Bsaft, this.Bwl.Expression);
            }
            else
            {
                dict.Add(generalShipData.Ew, "0 m");
                dict.Add(generalShipData.Bsfwd, "0 m");
                dict.Add(generalShipData.Bsmid, "0 m");
                dict.Add(generalShipData.Bsaft, "0 m");
            }
        }

        private void UpdateRUNAV_fromBwl(double bwl_meter, Dictionary<ParameterWithScriptingExpression, String> dict)
        {
            var generalShipData = (this.GetParent() as ShipData)?.GeneralShipData;
            if (generalShipData == null)
                return;

            if (generalShipData.IsSlammingSpeed(L.ValueInMeter))
            {
                dict.Add(generalShipData.Bsfwd, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
                dict.Add(generalShipData.Bsmid, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
                dict.Add(generalShipData.Bsaft, bwl_meter.ToString(CultureInfo.InvariantCulture) + " m");
            }
            else
            {
                dict.Add(generalShipData.Bsfwd, "0 m");
                dict.Add(generalShipData.Bsmid, "0 m");
                dict.Add(generalShipData.Bsaft, "0 m");
            }
        }

        private void BindVariable(string name, object obj)
        {
            IScriptingService scriptService = this.GetScriptingService();
            if (scriptService == null)
            {
                // The two exceptions separate an object with no workspace from one whose workspace
                // has no scripting service.
                if (this.GetWorkspace() == null)
                {
                    throw new Exception("Workspace not found for MainDimensions.");
                }
                throw new Exception("Scripting service not found for MainDimensions.");
            }
            else
            {
                // The first bind wins: an existing variable of the same name is left in place.
                if (!scriptService.HasVariable(name))
                {
                    scriptService.BindVariable(name, obj);
                }
            }
        }
    }
}
