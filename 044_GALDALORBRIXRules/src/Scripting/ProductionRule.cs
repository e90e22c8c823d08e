/*
 * Defines a rule with a JavaScript If premise, a Then action and one typed input variable. Every
 * instance takes the next number from a static counter, which supplies default names and the p/a
 * identifiers. Setting VarName and VarType, in either order, builds or updates the consequent's
 * first argument and registers it as a rule variable once both are present. Validate checks that
 * type, premise and action are present, warning or throwing as described there.
 */
using System;
using System.Text;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.Brix.Rules.Production;
using GALDALOR.BRIX.Rules.Production;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Scripting
{
    public class ProductionRule : Rule
    {

        /// <summary>
        /// Shared by all instances; each constructor increments it and copies the new value into
        /// _ruleId. Both constructors consume a number, so the first rule gets 1 and the second 2.
        /// </summary>
        private static int _ruleCount = 0;
        private int _ruleId;
        private Type _dataType;
        private string _varName;

        public ProductionRule()
            : base("")
        {
            _ruleCount++;
            _ruleId = _ruleCount;
            // The default name comes from the id: if a named rule was created first, the next
            // unnamed rule becomes Rule2.
            Name = string.Format("Rule{0}", _ruleId);
            // The consequent carries the rule's name and is made public; _BindVariable later adds
            // its input argument.
            AddNamedConsequent(new NamedConsequent(Name));
            Consequent.IsPublic = true;
        }

        public ProductionRule(string name)
            : base(name)
        {
            _ruleCount++;
            _ruleId = _ruleCount;
            AddNamedConsequent(new NamedConsequent(Name));
            Consequent.IsPublic = true;
        }


        internal FunctionalObject PremiseRule
        {
            get;
            set;
        }

        internal FunctionalObject ActionRule
        {
            get;
            set;
        }


        /// <summary>
        /// Shortcut to setting the Premise of a ProductionRule
        /// </summary>
        public string If
        {
            get
            {
                return Premise.PredicateText;
            }
            set
            {
                SetPremise(new AtomicPredicate(value, ExpressionType.JavaScript));
            }
        }

        /// <summary>
        /// Shortcut to setting actions of a ProductionRule
        /// </summary>
        public string Then
        {
            get
            {
                // Joins the expression of each entry in Actions, each followed by a line break, so
                // one assigned script reads back with a trailing newline and no actions read back
                // as an empty string.
                var sb = new StringBuilder();
                foreach (var rule in Actions)
                {
                    sb.AppendLine(rule.Expression);
                }

                return sb.ToString();
            }
            set
            {
                // Assigning Then replaces any earlier actions with a single JavaScript action, so
                // setting it twice keeps only the last text.
                if (TrueActions.Count > 0)
                    RemoveAllTrueActions();
                TrueActions
                    .Add(new Action(value, ExpressionType.JavaScript));
            }
        }

        public string PremiseId
        {
            get
            {
                // For rule id 7, PremiseId is p7 and ActionId is a7.
                return string.Format("p{0}", _ruleId);
            }
        }

        public string ActionId
        {
            get
            {
                return string.Format("a{0}", _ruleId);
            }
        }
        
        public string VarName
        {
            get { return _varName; }
            set 
            { 
                _varName = value;
                // Both setters call _BindVariable, which does nothing until name and type are both
                // set, so they can be assigned in either order.
                _BindVariable();
            }
        }

        public Type VarType
        {
            get { return _dataType; }
            set 
            {
                _dataType = value;
                _BindVariable();
            }
        }


        /// <summary>
        /// Depending on if the varName and vartype has been assigned, this method creates the argument to the RuleConsequent
        /// and declares it as a variable of the rule.
        /// </summary>
        private void _BindVariable()
        {
            if (string.IsNullOrEmpty(_varName))
                return;
            if (_dataType == null)
                return;
            Vardec vardec = null;
            // The first bind creates an In argument typed by the type's full name, e.g.
            // System.String. Later binds reuse argument 0 and change only its type name.
            if (Consequent.Arguments.Count == 0)
            {
                string typeName = _dataType.FullName;

                vardec = new Vardec(_varName, typeName);
                vardec.Attributes = ParameterAttributes.In;
                Consequent.AddArg(vardec);
            }
            else
            {
                vardec = Consequent.Arguments[0];
                vardec.VarTypeName = _dataType.FullName;
            }
            // The declaration is added as a rule variable only if no variable with the current
            // name exists yet.
            if (!HasVariable(_varName))
            {
                AddVariable(vardec);
            }
        }

        public void Validate()
        {
            // A missing type is only logged as a warning. Missing premise or action text, when no
            // FunctionalObject is set in its place, is logged and thrown as
            // InvalidOperationException.
            if (VarType == null)
            {

                var error = "Incomplete production rule: variable type not set";
                LogUtility.Log(error, System.Diagnostics.TraceLevel.Warning, this, GALDALOR.BRIX.Rules.Runtime.LogEventTypes.RulebaseEvent);
            }
            if (PremiseRule == null && string.IsNullOrEmpty(If))
            {
                var error = "Unable to bind production rule: Incomplete premise set";
                LogUtility.Error(error, this, GALDALOR.BRIX.Rules.Runtime.LogEventTypes.RulebaseEvent);
                throw new InvalidOperationException(error);
            }
            if (ActionRule == null && string.IsNullOrEmpty(Then))
            {
                var error = "Unable to bind production rule: Incomplete action set";
                LogUtility.Error(error, this, GALDALOR.BRIX.Rules.Runtime.LogEventTypes.RulebaseEvent);
                throw new InvalidOperationException(error);
            }
        }
    }
}
