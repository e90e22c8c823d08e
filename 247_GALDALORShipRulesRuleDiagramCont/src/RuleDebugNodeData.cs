/*
 * Node data for a GoXam graph-links model in which each node wraps a Rule and points to a parent
 * node. It also records begin and end rule event references and values, breakpoint flags, and
 * display state. Every instance gets a fresh GUID key through Init. Name, Consequent, Rulebase and
 * Tooltip read through the wrapped Rule, while Color, ColorBorder, StrokeThickness and IsExpanded
 * raise model property-change notifications.
 */
using System;
using System.ComponentModel;
using System.Windows;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Extends the GraphLinksModelNodeData from which node data classes are derived with a custom property for the name of the node.
    /// </summary>
    public class RuleDebugNodeData : GraphLinksModelNodeData<string>, INotifyPropertyChanged
    {
        #region Constructors

        public RuleDebugNodeData()
        {
            Init();
        }

        /// <summary>
        /// Init runs first so the key and flags are set before the rule and parent are attached.
        /// </summary>
        public RuleDebugNodeData(RuleDebugNodeData parent, Rule rule)
        {
            Init();
            Rule = rule;
            Parent = parent;
        }
        
        #endregion

        #region properties
        public Rule Rule { get; set; }

        private RuleEventReference _ruleEventBegin;
        public RuleEventReference RuleEventBegin
        {
            get { return _ruleEventBegin; }
            set { _ruleEventBegin = value; }
        }

        private RuleEventReference _ruleEventEnd;
        public RuleEventReference RuleEventEnd
        {
            get { return _ruleEventEnd; }
            set { _ruleEventEnd = value; }
        }

        private string _valueBegin = "";
        public string ValueBegin
        {
            get { return _valueBegin; }
            set { _valueBegin = value; }
        }

        private string _valueEnd = "";
        public string ValueEnd
        {
            get { return _valueEnd; }
            set { _valueEnd = value; }
        }

        /// <summary>
        /// Assigns a new GUID as the model key, giving each node a distinct key. It also clears the
        /// root and breakpoint flags. Calling it again replaces the key.
        /// </summary>
        public void Init()
        {
            Key = System.Guid.NewGuid().ToString();
            IsRootNode = false;
            HasBreakpointBefore = false;
            HasBreakpointAfter = false;
        }

        public RuleDebugNodeData Parent { get; set; }
        public bool HasBreakpointBefore { get; set; }
        public bool HasBreakpointAfter { get; set; }
        public bool IsRootNode { get; set; }
       
        #region Bound properties
        /// <summary>
        /// These bound properties dereference Rule, so Rule must be set before they are read. The
        /// parameterless constructor leaves it null. The setter renames the wrapped rule itself.
        /// </summary>
        public string Name
        {
            get { return Rule.RuleName; }
            set { Rule.RuleName = value; }

        }

        public string Consequent
        {
            get { return Rule.Consequent.Name; }
        }

        public string Rulebase
        {
            get { return Rule.Rulebase.Name; }
        }

        public string Public { get; set; }

        public string Tooltip
        {
            get { return Rule.Description; }
        }

        private string _color = "White";
        public string Color
        {
            get { return _color; }
            set
            {
                // Color and ColorBorder notify only on a real change, passing the old and new
                // values.
                if (_color != value)
                {
                    var temp = _color;
                    _color = value;
                    RaisePropertyChanged("Color", temp, value);
                }
            }
        }

        private string _colorBorder = "Black";
        public string ColorBorder
        {
            get { return _colorBorder; }
            set
            {
                if (_colorBorder != value)
                {
                    var temp = _colorBorder;
                    _colorBorder = value;
                    RaisePropertyChanged("ColorBorder", temp, value);
                }
            }
        }

        private double _strokeThickness = 1;
        public double StrokeThickness
        {
            get { return _strokeThickness; }
            set
            {
                // Notifies on every assignment, even when the value is the same.
                var temp = _strokeThickness;
                _strokeThickness = value;
                RaisePropertyChanged("StrokeThickness", temp, value);
            }
        }
  
        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Notifies "Visible" rather than "IsExpanded", because Visible is derived from
                // this flag. For example, setting it from false to true reports Visible going from
                // Visible to Hidden.
                var temp = Visible;
                _isExpanded = value;
                RaisePropertyChanged("Visible", temp, Visible);
            }
        }

        public Visibility Visible
        {
            // An expanded node reports Hidden rather than Collapsed, so its element stays
            // invisible but keeps its layout space.
            get { return (_isExpanded) ? Visibility.Hidden : Visibility.Visible; }
        }
        #endregion

        #endregion
    }
}
