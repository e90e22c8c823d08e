/*
 * Holds the dimensions of a stiffener's upper and lower main-frame end brackets as twelve length
 * parameters and two boolean parameters, each driven by a text expression, plus two optional
 * corrosion additions. Each parameter is created lazily the first time its getter runs. Anything
 * that reads a getter therefore builds the parameter as a side effect: the string Expression
 * wrappers, CopyFrom, Equals and UpdateDataFlowRelations all do. UpdateDataFlowRelations registers
 * all fourteen parameters as data-flow references and attaches this object to a parent Stiffener
 * when there is one. The effective corrosion additions fall back from the stored per-bracket value
 * to whichever cross-section part is current in the workspace, and two static helpers accept
 * inputs of zero millimetres or more.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Main frame end brackets (if fitted) 
    /// </summary>
    public class StiffenerMainFrameEndBrackets : WorkspaceObject
    {

        /// <summary>
        /// Each RelationalProperty field below stays null until its public getter first runs; code
        /// inside this class should go through the getter, not the field, so the parameter exists.
        /// </summary>
        private RelationalProperty<LengthParameter> _upperBracketLa;
        
        private RelationalProperty<LengthParameter> _upperBracketLb;
        
        private RelationalProperty<BoolParameter> _calculateUpperBracketWebHeight;
        
        private RelationalProperty<LengthParameter> _upperBracketWebHeight;
        
        private RelationalProperty<LengthParameter> _upperBracketWebThickness;
        
        private RelationalProperty<LengthParameter> _upperBracketFlangeBreadth;
        
        private RelationalProperty<LengthParameter> _upperBracketFlangeT;
        
        /// <summary>
        /// Corrosion addition stored for the upper bracket; null means none is stored here, and
        /// CorrAddUBUserSpecified then falls back to the current cross-section part.
        /// </summary>
        private double? _corrAddUBUserSpecifiedMainFrame;
        


        /// <summary>
        /// Lower-bracket counterparts of the upper-bracket fields above, with the same lazy
        /// creation through their getters.
        /// </summary>
        private RelationalProperty<LengthParameter> _lowerBracketLa;
        
        private RelationalProperty<LengthParameter> _lowerBracketLb;
        
        private RelationalProperty<BoolParameter> _calculateLowerBracketWebHeight;
        
        private RelationalProperty<LengthParameter> _lowerBracketWebHeight;
        
        private RelationalProperty<LengthParameter> _lowerBracketWebThickness;
        
        private RelationalProperty<LengthParameter> _lowerBracketFlangeBreadth;
        
        private RelationalProperty<LengthParameter> _lowerBracketFlangeT;

        /// <summary>
        /// Corrosion addition stored for the lower bracket; null makes CorrAddLBUserSpecified fall
        /// back to the current cross-section part, just as the upper value does.
        /// </summary>
        private double? _corrAddLBUserSpecifiedMainFrame;
        

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public StiffenerMainFrameEndBrackets()
        {
            // This parameterless constructor MUST exist and MUST be public, 
            // in order to enable this class and its subclasses to be serialized!
        }
        /// <summary>
        /// Constructor with parent argument
        /// </summary>
        public StiffenerMainFrameEndBrackets(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        /// <summary>
        /// Looked up afresh on every read from the workspace's current item, not from this object's
        /// parent, so the result depends on what is current in the workspace at the time of the
        /// call.
        /// </summary>
        [XmlIgnore]
        private ICrossSectionPart csPart 
        { 
            get
            {
                // The shared workspace instance is asked again on each access; nothing is cached
                // in this object.
                var wks = GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance();
                
                // When the current item is not a cross-section part, null is returned, and the
                // corrosion fallbacks below then yield null.
                if (wks.CurrentItem is ICrossSectionPart)                
                    return wks.CurrentItem as ICrossSectionPart;                
                
                return null;
            }
        }
        
        /// <summary>
        /// Upper bracket - length parameter A. 
        /// </summary>
        public LengthParameter UpperBracketLa
        {
            get
            {
                // First access creates the parameter through CreateParameter and stores it, so
                // later reads return the same parameter. The name passed is the field name via
                // nameof, so renaming the field changes that string.
                if (_upperBracketLa == null)
                    _upperBracketLa =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketLa), CreateParameter<LengthParameter>);

                // Every read goes through the RelationalProperty's Value rather than a cached
                // parameter.
                return _upperBracketLa.Value;
            }
        }
        
        /// <summary>
        /// Upper bracket - length parameter B. 
        /// </summary>
        public LengthParameter UpperBracketLb
        {
            get
            {
                // Same lazy pattern as UpperBracketLa: built once on first read, then reused.
                if (_upperBracketLb == null)
                    _upperBracketLb =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketLb), CreateParameter<LengthParameter>);

                return _upperBracketLb.Value;
            }
        }

        /// <summary>
        /// The calculate upper bracket web height. 
        /// </summary>
        public BoolParameter CalculateUpperBracketWebHeight
        {
            get
            {
                // Unlike the length parameters, the name passed here is the public property name
                // rather than the field name.
                if (_calculateUpperBracketWebHeight == null)
                {
                    _calculateUpperBracketWebHeight =
                        new RelationalProperty<BoolParameter>(this, nameof(CalculateUpperBracketWebHeight),
                                                              CreateParameter<BoolParameter>);

                    // Runs only once, right after creation, because the field is non-null on every
                    // later read and this block is skipped.
                    _calculateUpperBracketWebHeight.Value.SetParameterUpdateCommand();
                }

                return _calculateUpperBracketWebHeight.Value;
            }
        }

        /// <summary>
        /// Web height of upper bracket.
        /// </summary>        
        public LengthParameter UpperBracketWebHeight
        {
            get
            {
                // Lazy creation keyed by the field name, as for the other length parameters.
                if (_upperBracketWebHeight == null)
                    _upperBracketWebHeight =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketWebHeight), CreateParameter<LengthParameter>);

                return _upperBracketWebHeight.Value;
            }
        }
        
        /// <summary>
        /// Web thickness of upper bracket.
        /// </summary>        
        public LengthParameter UpperBracketWebThickness
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_upperBracketWebThickness == null)
                    _upperBracketWebThickness =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketWebThickness), CreateParameter<LengthParameter>);

                return _upperBracketWebThickness.Value;
            }
        }
        
        /// <summary>
        /// Flange Breadth of upper bracket.
        /// </summary>        
        public LengthParameter UpperBracketFlangeBreadth
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_upperBracketFlangeBreadth == null)
                    _upperBracketFlangeBreadth =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketFlangeBreadth), CreateParameter<LengthParameter>);

                return _upperBracketFlangeBreadth.Value;
            }
        }
        
        /// <summary>
        /// Flange thickness of upper bracket.
        /// </summary>        
        public LengthParameter UpperBracketFlangeT
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_upperBracketFlangeT == null)
                    _upperBracketFlangeT =
                        new RelationalProperty<LengthParameter>(this, nameof(_upperBracketFlangeT), CreateParameter<LengthParameter>);

                return _upperBracketFlangeT.Value;
            }
        }
        
        /// <summary>
        /// Corrosion Addition at upper bracket
        /// </summary>        
        [ScriptingVisible]
        public double? CorrAddUBUserSpecifiedMainFrame
        {
            // Returns only the stored value, with no fallback; CorrAddUBUserSpecified is the form
            // with the fallback.
            get { return _corrAddUBUserSpecifiedMainFrame; }
            set
            {
                // After the base SetValue stores the value, a change notification for the same
                // property is raised explicitly, so listeners are notified on each assignment
                // through this setter.
                SetValue(ref _corrAddUBUserSpecifiedMainFrame, value, () => CorrAddUBUserSpecifiedMainFrame);
                RaisePropertyChanged(() => CorrAddUBUserSpecifiedMainFrame);
            }
        }
        /// <summary>
        /// Corrosion Addition at upper bracket
        /// </summary>        
        [ScriptingVisible]
        [XmlIgnore]
        public double? CorrAddUBUserSpecified
        {
            // The stored upper value wins when it is not null; otherwise the current cross-section
            // part's CorrAddUserSpecified is used; with no such part the result is null. For
            // example, stored null and a part value of 1.5 give 1.5, while stored 2.0 gives 2.0
            // whatever the part holds.
            get { return _corrAddUBUserSpecifiedMainFrame ?? csPart?.CorrAddUserSpecified ?? null; }
        }

        /// <summary>
        /// Lower bracket - length parameter A. 
        /// </summary>
        public LengthParameter LowerBracketLa
        {
            get
            {
                // Lower-bracket parameters follow the same lazy creation as their upper
                // counterparts.
                if (_lowerBracketLa == null)
                    _lowerBracketLa =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketLa), CreateParameter<LengthParameter>);

                return _lowerBracketLa.Value;
            }
        }
        
        /// <summary>
        /// Lower bracket - length parameter B. 
        /// </summary>
        public LengthParameter LowerBracketLb
        {
            get
            {
                // Built on first read through CreateParameter and reused afterwards.
                if (_lowerBracketLb == null)
                    _lowerBracketLb =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketLb), CreateParameter<LengthParameter>);

                return _lowerBracketLb.Value;
            }
        }

        /// <summary>
        /// The calculate lower bracket web height. 
        /// </summary>
        public BoolParameter CalculateLowerBracketWebHeight
        {
            get
            {
                // The name passed here is the public property name, matching the upper calculate
                // flag.
                if (_calculateLowerBracketWebHeight == null)
                {
                    _calculateLowerBracketWebHeight =
                        new RelationalProperty<BoolParameter>(this, nameof(CalculateLowerBracketWebHeight),
                                                              CreateParameter<BoolParameter>);

                    // Called only at creation, for the same reason as the upper flag's call.
                    _calculateLowerBracketWebHeight.Value.SetParameterUpdateCommand();
                }

                return _calculateLowerBracketWebHeight.Value;
            }
        }

        /// <summary>
        /// Web height of lower bracket.
        /// </summary>        
        public LengthParameter LowerBracketWebHeight
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_lowerBracketWebHeight == null)
                    _lowerBracketWebHeight =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketWebHeight), CreateParameter<LengthParameter>);

                return _lowerBracketWebHeight.Value;
            }
        }

        /// <summary>
        /// Web thickness of lower bracket.
        /// </summary>        
        public LengthParameter LowerBracketWebThickness
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_lowerBracketWebThickness == null)
                    _lowerBracketWebThickness =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketWebThickness), CreateParameter<LengthParameter>);

                return _lowerBracketWebThickness.Value;
            }
        }

        /// <summary>
        /// Flange Breadth of lower bracket.
        /// </summary>        
        public LengthParameter LowerBracketFlangeBreadth
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_lowerBracketFlangeBreadth == null)
                    _lowerBracketFlangeBreadth =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketFlangeBreadth), CreateParameter<LengthParameter>);

                return _lowerBracketFlangeBreadth.Value;
            }
        }

        /// <summary>
        /// Flange thickness of lower bracket.
        /// </summary>        
        public LengthParameter LowerBracketFlangeT
        {
            get
            {
                // Lazy creation on first read, as for the other length parameters.
                if (_lowerBracketFlangeT == null)
                    _lowerBracketFlangeT =
                        new RelationalProperty<LengthParameter>(this, nameof(_lowerBracketFlangeT), CreateParameter<LengthParameter>);

                return _lowerBracketFlangeT.Value;
            }
        }

        /// <summary>
        /// Corrosion Addition 
        /// </summary>        
        [ScriptingVisible]
        public double? CorrAddLBUserSpecifiedMainFrame
        {
            // Stored lower value only, with no fallback.
            get { return _corrAddLBUserSpecifiedMainFrame; }
            set
            {
                // Stores the value through the base class and then raises the change notification,
                // as the upper setter does.
                SetValue(ref _corrAddLBUserSpecifiedMainFrame, value, () => CorrAddLBUserSpecifiedMainFrame);
                RaisePropertyChanged(() => CorrAddLBUserSpecifiedMainFrame);
            }
        }
        /// <summary>
        /// Corrosion Addition 
        /// </summary>        
        [ScriptingVisible]
        [XmlIgnore]	
        public double? CorrAddLBUserSpecified
        {
            // Same fallback as the upper bracket and the same part value. With nothing stored for
            // either bracket, both effective values equal the current part's CorrAddUserSpecified.
            get { return _corrAddLBUserSpecifiedMainFrame ?? csPart?.CorrAddUserSpecified ?? null; }
        }

        /// <summary>
        /// Expression of upper bracket length parameter A.
        /// </summary>        
        public string UpperBracketLaExpression
        {
            // The string wrappers read and write the underlying parameter's Expression, so getting
            // or setting one also creates that parameter if it does not yet exist. As read/write
            // strings, these are the form XmlSerializer can handle, since the parameter properties
            // are get-only.
            get { return UpperBracketLa.Expression; }
            set { UpperBracketLa.Expression = value; }
        }
        /// <summary>
        /// Expression of upper bracket length parameter B.
        /// </summary>        
        public string UpperBracketLbExpression
        {
            // Delegates straight to the lazily created parameter's expression.
            get { return UpperBracketLb.Expression; }
            set { UpperBracketLb.Expression = value; }
        }
        /// <summary>
        /// The calculate upper bracket webheight expression.
        /// </summary>        
        public string CalculateUpperBracketWebHeightExpression
        {
            // The boolean flag is also exchanged as an expression string, not as a bool.
            get { return CalculateUpperBracketWebHeight.Expression; }
            set { CalculateUpperBracketWebHeight.Expression = value; }
        }

        /// <summary>
        /// Expression of upper bracket web height.
        /// </summary>        
        public string UpperBracketWebHeightExpression
        {
            // Delegates to the web-height parameter's expression.
            get { return UpperBracketWebHeight.Expression; }
            set { UpperBracketWebHeight.Expression = value; }
        }
        /// <summary>
        /// Expression of upper bracket web thickness.
        /// </summary>        
        public string UpperBracketWebThicknessExpression
        {
            // Delegates to the web-thickness parameter's expression.
            get { return UpperBracketWebThickness.Expression; }
            set { UpperBracketWebThickness.Expression = value; }
        }
        /// <summary>
        /// Expression of upper bracket flange breadth.
        /// </summary>        
        public string UpperBracketFlangeBreadthExpression
        {
            // Delegates to the flange-breadth parameter's expression.
            get { return UpperBracketFlangeBreadth.Expression; }
            set { UpperBracketFlangeBreadth.Expression = value; }
        }
        /// <summary>
        /// Expression of upper bracket flange thickness.
        /// </summary>        
        public string UpperBracketFlangeTExpression
        {
            // Delegates to the flange-thickness parameter's expression.
            get { return UpperBracketFlangeT.Expression; }
            set { UpperBracketFlangeT.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket length parameter A.
        /// </summary>        
        
        public string LowerBracketLaExpression
        {
            // Lower-bracket wrappers mirror the upper ones and likewise create the parameter on
            // first use.
            get { return LowerBracketLa.Expression; }
            set { LowerBracketLa.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket length parameter B.
        /// </summary>        
        public string LowerBracketLbExpression
        {
            // Delegates to the lower B-length parameter's expression.
            get { return LowerBracketLb.Expression; }
            set { LowerBracketLb.Expression = value; }
        }
        /// <summary>
        /// The calculate lower bracket webheight expression.
        /// </summary>        
        public string CalculateLowerBracketWebHeightExpression
        {
            // Lower calculate flag, exchanged as an expression string like the upper one.
            get { return CalculateLowerBracketWebHeight.Expression; }
            set { CalculateLowerBracketWebHeight.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket web height.
        /// </summary>        
        public string LowerBracketWebHeightExpression
        {
            // Delegates to the lower web-height parameter's expression.
            get { return LowerBracketWebHeight.Expression; }
            set { LowerBracketWebHeight.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket web thickness.
        /// </summary>        
        public string LowerBracketWebThicknessExpression
        {
            // Delegates to the lower web-thickness parameter's expression.
            get { return LowerBracketWebThickness.Expression; }
            set { LowerBracketWebThickness.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket flange breadth.
        /// </summary>        
        public string LowerBracketFlangeBreadthExpression
        {
            // Delegates to the lower flange-breadth parameter's expression.
            get { return LowerBracketFlangeBreadth.Expression; }
            set { LowerBracketFlangeBreadth.Expression = value; }
        }
        /// <summary>
        /// Expression of lower bracket flange thickness.
        /// </summary>        
        public string LowerBracketFlangeTExpression
        {
            // Delegates to the lower flange-thickness parameter's expression.
            get { return LowerBracketFlangeT.Expression; }
            set { LowerBracketFlangeT.Expression = value; }
        }





        /// <summary>
        /// Reading each getter here creates any parameter not yet built, so afterwards all fourteen
        /// exist and are registered. The parent is cast to Stiffener; when the parent is of another
        /// type, or GetParent returns null, no parent link is added.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            // The six upper-bracket length parameters are registered first.
            AddReference(UpperBracketLa);
            AddReference(UpperBracketLb);
            AddReference(UpperBracketWebHeight);
            AddReference(UpperBracketWebThickness);
            AddReference(UpperBracketFlangeBreadth);
            AddReference(UpperBracketFlangeT);

            // The six lower-bracket length parameters follow.
            AddReference(LowerBracketLa);
            AddReference(LowerBracketLb);
            AddReference(LowerBracketWebHeight);
            AddReference(LowerBracketWebThickness);
            AddReference(LowerBracketFlangeBreadth);
            AddReference(LowerBracketFlangeT);

            // The calculate flags come last, after which this object registers itself with a
            // Stiffener parent.
            AddReference(CalculateUpperBracketWebHeight);
            AddReference(CalculateLowerBracketWebHeight);

            (this.GetParent() as Stiffener)?.AddReference(this);
        }

        /// <summary>
        /// Empty: a change in a referenced source triggers no computation in this object.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// Create a deep copy of the supplied bracket.
        /// </summary>
        /// <param name="b">The bracket to copy.</param>
        public void CopyFrom(StiffenerMainFrameEndBrackets b)
        {
            // Copies expressions, not evaluated values, so each copied parameter re-evaluates its
            // own expression. Both objects' parameters get created by these reads; a null argument
            // throws on the first line.
            UpperBracketLa.Expression = b.UpperBracketLa.Expression;
            UpperBracketLb.Expression = b.UpperBracketLb.Expression;           
            UpperBracketWebHeight.Expression = b.UpperBracketWebHeight.Expression;
            UpperBracketWebThickness.Expression = b.UpperBracketWebThickness.Expression;
            UpperBracketFlangeBreadth.Expression = b.UpperBracketFlangeBreadth.Expression;
            UpperBracketFlangeT.Expression = b.UpperBracketFlangeT.Expression;

            // Lower-bracket expressions are copied in the same order as the upper ones.
            LowerBracketLa.Expression = b.LowerBracketLa.Expression;
            LowerBracketLb.Expression = b.LowerBracketLb.Expression;
            LowerBracketWebHeight.Expression = b.LowerBracketWebHeight.Expression;
            LowerBracketWebThickness.Expression = b.LowerBracketWebThickness.Expression;
            LowerBracketFlangeBreadth.Expression = b.LowerBracketFlangeBreadth.Expression;
            LowerBracketFlangeT.Expression = b.LowerBracketFlangeT.Expression;

            // The calculate flags are copied as expressions too.
            CalculateUpperBracketWebHeight.Expression = b.CalculateUpperBracketWebHeight.Expression;
            CalculateLowerBracketWebHeight.Expression = b.CalculateLowerBracketWebHeight.Expression;

            // Copies the stored corrosion values, not the effective ones with fallback, and goes
            // through the setters, so change notifications are raised on this object.
            CorrAddUBUserSpecifiedMainFrame = b.CorrAddUBUserSpecifiedMainFrame;
            CorrAddLBUserSpecifiedMainFrame = b.CorrAddLBUserSpecifiedMainFrame;            
        }

        /// <summary>
        /// Determines whether the specified bracket is equal to the current bracket.
        /// </summary>
        /// <param name="b">The bracket to comare with.</param>
        /// <returns>True if equal.</returns>
        public bool Equals(StiffenerMainFrameEndBrackets b)
        {
            //The check sequence is really related to speed
            if (UpperBracketLa.Value.Equals(b.UpperBracketLa.Value)
                && UpperBracketLb.Value.Equals(b.UpperBracketLb.Value)
                && UpperBracketWebHeight.Value.Equals(b.UpperBracketWebHeight.Value)
                && UpperBracketWebThickness.Value.Equals(b.UpperBracketWebThickness.Value)
                && UpperBracketFlangeBreadth.Value.Equals(b.UpperBracketFlangeBreadth.Value)
                && UpperBracketFlangeT.Value.Equals(b.UpperBracketFlangeT.Value)
                && LowerBracketLa.Value.Equals(b.LowerBracketLa.Value)
                && LowerBracketLb.Value.Equals(b.LowerBracketLb.Value)
                && LowerBracketWebHeight.Value.Equals(b.LowerBracketWebHeight.Value)
                && LowerBracketWebThickness.Value.Equals(b.LowerBracketWebThickness.Value)
                && LowerBracketFlangeBreadth.Value.Equals(b.LowerBracketFlangeBreadth.Value)
                && LowerBracketFlangeT.Value.Equals(b.LowerBracketFlangeT.Value)
                && CalculateUpperBracketWebHeight.Value.Equals(b.CalculateUpperBracketWebHeight.Value)
                && CalculateLowerBracketWebHeight.Value.Equals(b.CalculateLowerBracketWebHeight.Value))
                return true;
            // Reached when any of the fourteen parameter values differs. The && chain stops at the
            // first mismatch. Corrosion additions and expression text are not compared, so two
            // brackets that differ only in those count as equal here.
            return false;
        }

        /// <summary>
        /// Does the expression specify a value equal to or greater than zero? It 
        /// NOTE: Zero is allowed as input for all bracket parameters.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateExpression(string expression)
        {
            // The expression is evaluated by a new LengthParameter not attached to any workspace
            // object, and its value in millimetres is checked. An expression evaluating to -5 mm
            // fails, and 0 mm passes.
            var val = new LengthParameter(expression).ValueInMillimeter;

            return ValidateValue(val);
        }

        /// <summary>
        /// Does the value specify a value equal to or greater than zero? It 
        /// NOTE: Zero is allowed as input for all bracket parameters.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateValue(double value)
        {
            // Zero counts as valid. A NaN value fails, because any comparison with NaN is false.
            return value >= 0.0;
        }
    }
}
