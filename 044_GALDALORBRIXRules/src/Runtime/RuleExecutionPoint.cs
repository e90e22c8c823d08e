using System;


namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// Represents a rule execution point for the debugger.
    /// </summary>
    [Serializable]
    public class RuleExecutionPoint
    {
        string _id;

        internal RuleExecutionPoint(string rulebaseName, string ruleName, string executionPoint, string description)
        {
            this.RulebaseName = rulebaseName;
            this.RuleName = ruleName;
            this.ExecutionPoint = executionPoint;
            this.Description = description;
            // The Id is built once from the three names joined by "@", so "rb", "r" and "p" give
            // "rb@r@p". The names cannot change later.
            this._id = string.Format("{0}@{1}@{2}", this.RulebaseName, this.RuleName, this.ExecutionPoint);
        }

        /// <summary>
        /// The name of the rulebase, the rule is defined in.
        /// </summary>
        public string RulebaseName
        {
            get;
            private set;
        }

        /// <summary>
        /// The name of the rule.
        /// </summary>
        public string RuleName
        {
            get;
            private set;
        }

        /// <summary>
        /// The execution point in the completion sequence of the rule.
        /// </summary>
        public string ExecutionPoint
        {
            get;
            private set;
        }

        /// <summary>
        /// A description of the execution point.
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// An ID built from the rulebase, rule and execution point names.
        /// </summary>
        public string Id
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// A custom tag.
        /// </summary>
        public object Tag
        {
            get;
            set;
        }

        #region Object Members

        /// <summary>
        /// Equality compares the three names rather than the Id string, but it matches the hash for
        /// the same names.
        /// </summary>
        public override bool Equals(object obj)
        {
            // NOTE: Since rulebases have location independent identities, an execution point is unique by a combination of rulebase name, rule name and point.
            if (!(obj is RuleExecutionPoint))
            {
                return false;
            }
            RuleExecutionPoint otherPoint = obj as RuleExecutionPoint;
            // Throws if a name on this point is null.
            return this.RulebaseName.Equals(otherPoint.RulebaseName) && this.RuleName.Equals(otherPoint.RuleName) && this.ExecutionPoint.Equals(otherPoint.ExecutionPoint);
        }

        public override int GetHashCode()
        {
            // The hash comes from the Id, so points equal by their three names hash alike and work
            // as dictionary keys.
            return this._id.GetHashCode();
        }

        public override string ToString()
        {
            return this._id;
        }

        #endregion
    }
}
