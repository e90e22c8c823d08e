/*
 * A rule search predicate that reports whether a rule refers to a member by name. Matches looks in
 * the premise, then in each pre-action, then in each true-action, and stops at the first hit. The
 * Usage flags decide which places are searched and whether member expressions, method calls or
 * both count. Names are compared with ordinal, case-sensitive string equality.
 */
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules
{
    public class MemberUseInRulePredicate : SearchPredicate<Rule>
    {
        #region Constructor

        /// <summary>
        /// Usage is kept as given. A value of zero makes every match property false, so Matches
        /// returns false for any rule.
        /// </summary>
        public MemberUseInRulePredicate(string memberName, MemberUsage usage)
        {
            MemberName = memberName;
            Usage = usage;
        }

        public MemberUseInRulePredicate(string memberName)
            : this(memberName, MemberUsage.All)
        { }

        #endregion

        #region Properties
        public string MemberName { get; private set; }
        public MemberUsage Usage { get; private set; }

        public bool PropertyGetMatch
        {
            // True only when the PropertyGet bit is set; the double negative reads as (Usage &
            // PropertyGet) == PropertyGet.
            get { return !((Usage & MemberUsage.PropertyGet) != MemberUsage.PropertyGet); }
        }

        public bool PropertySetMatch
        {
            get { return !((Usage & MemberUsage.PropertySet) != MemberUsage.PropertySet); }
        }

        public bool PropertyAccessMatch
        {
            get
            {
                // Both bits must be present: Usage 2 (get only) gives false, while Usage 3 or 7
                // gives true.
                return !((Usage & MemberUsage.PropertyAccess) != MemberUsage.PropertyAccess);
            }
        }

        public bool MethodCallMatch
        {
            get { return !((Usage & MemberUsage.MethodCall) != MemberUsage.MethodCall); }
        }

        #endregion

        public override bool Matches(Rule rule)
        {
            bool retVal;

            // The premise is searched only for reads and calls. A set-only Usage (1) skips it and
            // looks only at actions.
            if (PropertyGetMatch || MethodCallMatch)
            {
                // Premises that do not implement IObjectInspect<IPredicate> are skipped rather
                // than failing.
                var b1 = rule.Premise as IObjectInspect<IPredicate>;
                if (b1 != null)
                {
                    retVal = b1.InspectObject(_SearchPremiseForMember);
                    if (retVal)
                        return true;
                }
            }

            // Pre-actions are checked before true-actions. Actions whose expression is not
            // inspectable are passed over.
            foreach (Action a in rule.PreActions)
            {
                var b = a.ActionExpression as IObjectInspect<Expressions.Element>;
                if (b != null)
                {
                    retVal = b.InspectObject(_SearchActionForMember);
                    if (retVal)
                        return true;
                }
            }

            foreach (Action a in rule.TrueActions)
            {
                var b = a.ActionExpression as IObjectInspect<Expressions.Element>;
                if (b != null)
                {
                    retVal = b.InspectObject(_SearchActionForMember);
                    if (retVal)
                        return true;
                }
            }

            return false;
        }

        #region Enums

        [System.Flags]
        public enum MemberUsage
        {
            /// <summary>
            /// The single bits combine: PropertyAccess is 3, MethodCall is 4 and All is 7.
            /// </summary>
            PropertySet    = 1 << 0,
            PropertyGet    = 1 << 1,
            PropertyAccess = PropertySet | PropertyGet,
            MethodCall     = 1 << 2,
            All            = PropertySet | PropertyGet | MethodCall
        }

        #endregion

        /// <summary>
        /// Passed to InspectObject as the test for action expressions. It looks only at the single
        /// element e it is given.
        /// </summary>
        private bool _SearchActionForMember(Expressions.Element e)
        {
            bool retVal = false;

            // Either get or set in Usage is enough to match member expressions in actions.
            if (PropertyGetMatch || PropertySetMatch)
            {
                // A name match counts whether the action reads or writes the member. A set-only
                // search therefore also finds reads of the member in actions.
                retVal = e is MemberExpression &&
                         ((MemberExpression) e).MemberName == MemberName;
                if (retVal)
                    return true;
            }

            if (MethodCallMatch)
            {
                retVal = e is MethodCallExpression &&
                         ((MethodCallExpression) e).Member.MemberName == MemberName;
                if (retVal)
                    return true;
            }

            return false;
        }

        private bool _SearchPremiseForMember(IPredicate p)
        {
            AtomicPredicate ap;
            JavaScriptExpression exp;

            // Only atomic predicates with JavaScript expressions are examined. Any other predicate
            // kind or expression type returns false.
            if (p is AtomicPredicate)
            {
                ap = p as AtomicPredicate;
                if (ap!=null && ap.Expression.ExpressionType == GALDALOR.BRIX.Rules.CodeGen.ExpressionType.JavaScript)
                {
                    exp = ap.Expression as JavaScriptExpression;
                    if (exp == null)
                        return false;

                    // Unlike actions, premises match member expressions only for PropertyGet, so a
                    // set-only search never matches the premise.
                    if (PropertyGetMatch)
                    {
                        var childLits = exp.FindElements(delegate(Expressions.Element e)
                                                         {
                                                             return (e is MemberExpression &&
                                                                 ((MemberExpression) e).MemberName == MemberName);
                                                         }
                                                         , false
                                           );

                        if (childLits.Count > 0)
                            return true;
                    }

                    if (MethodCallMatch)
                    {
                        var childLits = exp.FindElements(delegate(Expressions.Element e)
                                                         {
                                                             return (e is MethodCallExpression &&
                                                                 ((MethodCallExpression) e).Member.MemberName == MemberName);
                                                         }
                                                         , false
                                           );

                        if (childLits.Count > 0)
                            return true;
                    }
                }
            }

            return false;
        }


    }
}
