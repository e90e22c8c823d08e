/*
 * Captures a rule execution event's rulebase, rule, consequent, result, time and execution point
 * into serializable fields, tagged with a caller-chosen reference type. The raw event is kept only
 * in a non-serialized field, so only the copied values travel with serialization.
 * UpdateDataReferences later reads that event to build an expanded tree: a rule root with
 * Parameters, LocalVariables and Result children. Call it only on instances made by the event
 * constructor.
 */
using System;
using System.Linq;
using System.Reflection;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.ShipRules.Common
{
    [Serializable]
    public class RuleEventReference
    {
        public RuleEventReference()
        { }

        /// <summary>
        /// Each instance gets a fresh identifier when created, before any constructor body runs;
        /// the setter lets a caller replace it.
        /// </summary>
        private Guid _oid = Guid.NewGuid();
        public Guid Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        /// <summary>
        /// Copies the event's values into the fields at once, so the properties below reflect the
        /// event as it was at construction; the event itself is also kept for UpdateDataReferences.
        /// </summary>
        public RuleEventReference(RuleExecutionEvent e, EnumEventReferenceType eventRefType)
        {
            _e = e;
            _ruleBaseName = e.RulebaseName;
            _ruleName = e.RuleName;
            _consequentName = e.ConsequentName;
            _returnValue = e.Result;
            _dateTime = e.Time;
            _executionPoint = e.ExecutionPoint;
            _eventType = eventRefType;
        }

        private string _ruleBaseName;
        public string RuleBaseName
        {
            get { return _ruleBaseName; }
            set { _ruleBaseName = value; }
        }

        private string _ruleName;
        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        private string _consequentName;
        public string ConsequentName
        {
            get { return _consequentName; }
            set { _consequentName = value; }
        }

        private bool? _returnValue;
        public bool? ReturnValue
        {
            get { return _returnValue; }
            set { _returnValue = value; }
        }
        /// <summary>
        /// Three-way text for the nullable result: no value gives "-", otherwise "True" or "False".
        /// </summary>
        public string ReturnString
        {
            get
            {
                if (_returnValue == null)
                {
                    return "-";
                }
                else
                {
                    return _returnValue == true ? "True" : "False";
                }
            }
        }

        private DateTime _dateTime;
        /// <summary>
        /// Exposes the raw timestamp, since the DateTime property of the same name returns only
        /// formatted text.
        /// </summary>
        public DateTime GetDateTime()
        {
            return _dateTime;
        }
        public string DateTime
        {
            get
            {
                // Fields are not zero-padded and the date is dropped: 09:05:03.007 becomes
                // "9:5:3-7".
                return _dateTime.Hour.ToString() + ":" + _dateTime.Minute.ToString() + ":" + _dateTime.Second.ToString() + "-" + _dateTime.Millisecond.ToString();
            }
        }

        private string _executionPoint;
        public string ExecutionPoint
        {
            get { return _executionPoint; }
            set { _executionPoint = value; }
        }

        private EnumEventReferenceType _eventType;
        public EnumEventReferenceType EventType
        {
            get
            {
                return _eventType;
            }
            set
            {
                _eventType = value;
            }
        }

        /// <summary>
        /// Excluded from serialization, so a deserialized copy keeps the captured values but not
        /// the event that UpdateDataReferences reads.
        /// </summary>
        [NonSerialized]
        readonly RuleExecutionEvent _e;

        private DataObjectReference _ruleDataRoot;

        public DataObjectReference RuleDataRoot
        {
            get { return _ruleDataRoot; }
            set { _ruleDataRoot = value; }
        }

        /// <summary>
        /// Rebuilds RuleDataRoot from scratch on each call, replacing any earlier tree, with three
        /// children in order: Parameters, LocalVariables, Result. Needs an instance made with the
        /// event constructor, since the parameterless one leaves the event unset.
        /// </summary>
        public void UpdateDataReferences()
        {
            _ruleDataRoot = new DataObjectReference()
            {
                IsItemExpanded = true,
                Name = _e.RuleName,
                Type = "Rule"
            };

            DataObjectReference paramsRoot = new DataObjectReference()
            {
                IsItemExpanded = true,
                Name = "Parameters"
            };
            _ruleDataRoot.Children.Add(paramsRoot);
            //add params //
            MethodBase rulemethod = _e.RuleMethod;
            // Parameters come from the rule method's reflection metadata, and the value for
            // position i is taken from the event's Arguments at the same index, so the two must
            // line up.
            ParameterInfo[] ps = rulemethod.GetParameters();
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo parameterInfo = ps[i];
                DataObjectReference c = new DataObjectReference()
                {
                    IsItemExpanded = true,
                    Name = parameterInfo.Name,
                    Type = parameterInfo.ParameterType.ToString(),
                };
                object paramObj = _e.Arguments[i];
                if (paramObj != null)
                {
                    c.Value = paramObj.ToString();
                    c.VarObject = paramObj;
                    // Non-null arguments get their child properties expanded by the shared client
                    // helper; the visibility check on the runtime type is passed along, and
                    // nodeCount starts at zero for that walk.
                    bool isVisible = RuleServiceClient.IsRuleInterfaceVisible(c.VarObject.GetType());
                    int nodeCount = 0;
                    RuleServiceClient.CopyChildPropertyRecursive(isVisible, c, 0, ref nodeCount);
                }
                else
                {
                    // A null argument keeps its declared parameter type but shows "<null>" as its
                    // value and gets no children.
                    c.Value = "<null>";
                }
                paramsRoot.Children.Add(c);
            }

            DataObjectReference localVarRoot = new DataObjectReference()
            {
                IsItemExpanded = true,
                Name = "LocalVariables"
            };
            _ruleDataRoot.Children.Add(localVarRoot);
            //add local variables
            if (_e.LocalVariableNames != null && _e.LocalVariableValues != null)
            {
                // Names and values are parallel lists indexed by iN; a local variable is shown
                // only if no parameter has exactly the same name.
                for (int iN = 0; iN < _e.LocalVariableNames.Count(); iN++)
                {
                    string name = _e.LocalVariableNames[iN];
                    bool found = false;
                    for (int p = 0; p < ps.Length; p++)
                    {
                        if (ps[p].Name == name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)     // to stop duplicates with the parameters above //
                    {
                        object obj = _e.LocalVariableValues[iN];

                        DataObjectReference d = new DataObjectReference()
                        {
                            IsItemExpanded = true,
                            Name = name
                        };
                        if (obj == null)
                        {
                            // Null locals have no runtime type to report, so both type and value
                            // show "<null>".
                            d.Type = "<null>";
                            d.Value = "<null>";
                        }
                        else
                        {
                            d.Type = obj.GetType().ToString();
                            d.Value = obj.ToString();
                        }
                        localVarRoot.Children.Add(d);
                    }
                }
            }
            //add result //
            DataObjectReference dResult = new DataObjectReference()
            {
                Name = "Result",
                Type = "bool",
                Value = _e.Result.ToString()
            };
            // Appended last, reading the event's Result directly rather than ReturnString, so a
            // missing result is not shown as "-" here.
            _ruleDataRoot.Children.Add(dResult);
        }
    }

}
